/*
 * Lights a floor block when its child tap checker is tapped or when the linked action area fires.
 * Each time, it plays the bell sound, fades the light renderer's alpha up to 1, then waits 3
 * seconds and fades it back to 0. Fade time depends on how far the alpha has to move.
 */
using DRATEREX.Town.Core;
using DG.Tweening;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
	public class PetsCafeFloorBlock : MonoBehaviour
	{
		[SerializeField]
		private SVGRenderer lightRender;
		[SerializeField]
		private ActionAreaLink linkToTrigger;
		[SerializeField]
		private string soundName = "EnchantedCafe_Road_Bell";
		private Tweener colorTweener;

		void Start()
		{
			// The light starts invisible, so only an interaction can show it.
			SetAlpha(0f);

			GetComponentInChildren<DPTapChecker>().OnTap += OnTap;
			if(linkToTrigger != null)
			{
				linkToTrigger.OnLinkTriggered += OnLinkTriggered;
			}
		}
		
		void OnDestroy()
		{
			KillAlphaTween();
		}

		void OnTap(TapInfo info)
		{
			PlayInteract();
		}

		private void OnLinkTriggered()
		{
			PlayInteract();
		}

		private void PlayInteract()
		{
			LocalSceneManager.Instance.SoundPlayer.Play(soundName, transform);

			// A running fade is stopped first so that a repeated tap restarts from the current
			// alpha instead of leaving two tweens writing to the same colour.
			KillAlphaTween();

			StartAlphaTweenTo(1f, 0f, () =>
			{
				StartAlphaTweenTo(0f, 3f, null);
			});
		}
		
		void StartAlphaTweenTo(float targetAlpha, float delay, System.Action callback)
		{
			float currentAlpha = lightRender.color.a;
			// Half a second per full unit of alpha: fading from 0.4 to 1 takes 0.3 seconds, and a
			// light already at its target gets a zero-length tween.
			float tweenTime = Mathf.Abs(currentAlpha - targetAlpha) * 0.5f;
			colorTweener = DOTween.To(SetAlpha, currentAlpha, targetAlpha, tweenTime).SetEase(Ease.Linear).SetDelay(delay).OnComplete(() =>
			{
				if (callback != null)
				{
					callback();
				}
			});
		}

		void KillAlphaTween()
		{
			if (colorTweener != null && colorTweener.IsPlaying())
			{
				colorTweener.Kill();
			}
		}
		
		void SetAlpha(float alpha)
		{
			Color color = lightRender.color;
			color.a = alpha;
			lightRender.color = color;
		}
	}
}
