/*
 * Runs a tap-driven board that drops, tries to generate an item into its attach area, then rises
 * again. A hint shows only when the board is idle and the area is empty. Taps are ignored while
 * moving is set: MoveDown sets it, and the completion of the rise clears it, so each cycle
 * finishes before another can start. The hint is re-evaluated on initialize, on placement and
 * detach, and after the board returns.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
    public class PetsParkMechworkBlue : SaveableObjectStatic
    {
		[SerializeField]
		private ActionAreaAttach boardArea;
		[SerializeField]
		private DPTapChecker tapChecker;
        [SerializeField]
        private PetsParkHint hint;
        [SerializeField]
		private ItemGenerator generator;
		[SerializeField]
		private Transform board;

		/// <summary>
		/// Rest height captured at initialize. The drop goes 5 units below it and the rise returns
		/// to it, so a rest height of 2 dips to -3.
		/// </summary>
		private float boardOriginalY;
		private bool moving = false;

        #region Initialization
        public override void Initialize()
        {
			base.Initialize();

            if (Application.isPlaying)
            {
                tapChecker.OnTap += HandleOnTap;
                boardOriginalY = board.localPosition.y;
                CheckHint();
            }
        }
        #endregion

        #region Item in position/detached
        protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemInPositionInOwnedArea(area, item);
            CheckHint();
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);
            CheckHint();
        }
        #endregion

        #region Tap and fire
        private void HandleOnTap(TapInfo tap)
        {
            if (!moving)
            {
                ToggleHint(false);
                MoveDown();
            }
        }

		private void MoveDown()
		{
			moving = true;
			// Generation happens at the bottom of the one-second drop, and the rise starts from
			// the same callback, so a full cycle takes about two seconds.
			board.DOLocalMoveY(boardOriginalY - 5, 1).OnComplete(() =>
            {
				TryGenerateItem();
				MoveUp();
			});

            LocalSceneManager.Instance.SoundPlayer.Play("General_Cupboard_Close", transform);
		}

        private void TryGenerateItem()
        {
			// When the area is full nothing is generated, but the board still rises.
			if (boardArea.IsAreaFull())
				return;

			ItemDraggable item;

			// If DoGenerate returns false, nothing is attached.
			if (generator.DoGenerate(out item))
			{
				boardArea.TriggerAction(item, true);
			}
        }

		private void MoveUp()
        {
			board.DOLocalMoveY(boardOriginalY, 1).OnComplete(() =>
		   {
			   moving = false;
			   CheckHint();
		   });
            LocalSceneManager.Instance.SoundPlayer.Play("General_Cupboard_Open", transform);
        }
        #endregion

        #region Handle hint
        private void CheckHint()
		{
            // The hint is shown only when the board is at rest and the area holds no objects.
            ToggleHint(!moving && boardArea.PossessedObjects.Count == 0);
		}

        private void ToggleHint(bool on)
        {
            hint.ToggleHint(on, 0.5f);
        }
        #endregion
    }
}
