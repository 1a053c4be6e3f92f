/*
 * Animates a spring board that bounces up one unit with an elastic ease and then settles back. A
 * bounce is triggered by a tap or by the child TownBounceSlot's OnBounce event. Each bounce first
 * kills any running tween and snaps the board to its rest height, so a bounce started mid-motion
 * begins cleanly. The hint hides when a bounce starts and shows again when the return finishes.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;
using System.Collections.Generic;

namespace DRATEREX.Town.Pets
{
    public class PetsParkMechworkGreen : SaveableObjectStatic
    {
        [SerializeField]
        private Transform bounceBoard;
        [SerializeField]
        private PetsParkHint hint;
		[SerializeField]
		private DPTapChecker tapChecker;

		/// <summary>
		/// Rest height read at initialize; every bounce starts from it and returns to it.
		/// </summary>
		private float originalY;
		/// <summary>
		/// Refers to whichever leg of the bounce is running; the rise's completion replaces it with
		/// the return tween.
		/// </summary>
		private Tweener bounceTweener;

		private Dictionary<ItemDraggable, Transform> itemRotateDictionary = new Dictionary<ItemDraggable, Transform>();

        #region Initialization
        public override void Initialize()
        {
			base.Initialize();

			originalY = bounceBoard.localPosition.y;

			// Slot bounces skip the IsTweening check that taps use, so they can interrupt a
			// running bounce.
			GetComponentInChildren<TownBounceSlot>().OnBounce += Bounce;

			tapChecker.OnTap += OnTap;

            ToggleHint(true);
        }
        #endregion

        #region Event listener
		private void OnTap(TapInfo info)
		{
			if (IsTweening())
				return;

			Bounce();
		}
        #endregion

		private void Bounce()
		{
			ToggleHint(false);
			KillTween();
			Vector3 position = bounceBoard.localPosition;
			position.y = originalY;
			bounceBoard.localPosition = position;
			bounceTweener = bounceBoard.DOLocalMoveY(originalY + 1f, 0.5f).SetEase(Ease.OutElastic).OnComplete(() =>
			{
				bounceTweener = bounceBoard.DOLocalMoveY(originalY, 0.5f).OnComplete(() =>
				{
					ToggleHint(true);
				});
			});

            LocalSceneManager.Instance.SoundPlayer.Play("General_SpringRider", transform);
		}

		#region Kill tween
        private void OnDestroy()
		{
			KillTween();
		}

        private void KillTween()
		{
			if (IsTweening())
			{
				// Kill(false) stops without completing, so the pending completion callbacks,
				// including the hint re-show, are skipped.
				bounceTweener.Kill(false);
			}
		}

		private bool IsTweening()
		{
			return bounceTweener != null && bounceTweener.IsPlaying();
		}
		#endregion

		#region Handle hint
        private void ToggleHint(bool on)
        {
            hint.ToggleHint(on, 0.5f);
        }
        #endregion
    }
}
