/*
 * Tap-toggled shower flower that cycles through idle, start, looping play, end and back to idle
 * sprite stages. Each toggle hides idle and play, then runs start or end with a completion
 * callback that hands over to the next stage. Turning on starts the particles and shower sound
 * once start finishes; turning off stops both immediately. Taps are ignored while start or end is
 * playing.
 */
using System;
using DRATEREX.Town.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.Town.Pets
{
	public class PetsHatchShowerFlower : MonoBehaviour, IInitializeable
	{
		[SerializeField]
		private DPTapChecker tap;
		[SerializeField]
		private StreetSVGAnimator idleAnimator;
		[SerializeField]
		private StreetSVGAnimator startAnimator;
		[SerializeField]
		private StreetSVGAnimator playAnimatior;
		[SerializeField]
		private StreetSVGAnimator endAnimator;
		[SerializeField]
		private EffectController showerParticle;

		private bool showerOn;
		private System.Action animationCallback;
		private int? soundId;
		
		public void Initialize()
		{
			// The guard keeps initialization outside play mode from subscribing to taps or
			// changing renderers.
			if(Application.isPlaying)
			{
				tap.OnTap += OnTap;
				DisableAllAnimatorRender();
				ToggleAnimator(idleAnimator, true);
			}
		}
		
		void OnTap(TapInfo info)
		{
			if(CanToggle())
			{
				// The flag flips only when the toggle is accepted, so it always matches the last
				// stage that was started.
				showerOn = !showerOn;
				ToggleShower(showerOn);
			}
		}

		bool CanToggle()
		{
			return !startAnimator.isPlaying && !endAnimator.isPlaying;
		}
		
		void ToggleShower(bool on)
		{
			ToggleAnimator(idleAnimator, false);
			ToggleAnimator(playAnimatior, false);
			
			if(on)
			{
				ToggleAnimator(startAnimator, true, () =>
				{
					ToggleAnimatorRender(startAnimator, false);
					ToggleAnimator(playAnimatior, true);
					showerParticle.Play(0f);
					// The id check stops a second start from playing a second looping sound.
					if(!soundId.HasValue)
					{
						soundId = LocalSceneManager.Instance.SoundPlayer.Play("EnchantedCafe_Flower_Shower", transform);
					}
				});
			}
			else
			{
				showerParticle.Stop();
				if(soundId.HasValue)
				{
					LocalSceneManager.Instance.SoundPlayer.Stop(soundId.Value);
					soundId = null;
				}
				ToggleAnimator(endAnimator, true, () =>
				{
					ToggleAnimatorRender(endAnimator, false);
					ToggleAnimator(idleAnimator, true);
				});
			}
		}
		
		void ToggleAnimator(StreetSVGAnimator animator, bool on, System.Action callback = null)
		{
			// A callback that is still pending runs before it is replaced, so a stage handover is
			// never skipped.
			if(callback != null && animationCallback != null)
			{
				TriggerAnimationCallback();
			}

			ToggleAnimatorRender(animator, on);
			
			if(on)
			{
				if(callback != null)
				{
					animationCallback = callback;
					// OnAnimatorFinish removes this listener on completion, so each callback fires
					// at most once.
					animator.OnComplete.AddListener(OnAnimatorFinish);
				}

				animator.Restart();
				animator.UpdateMesh();
			}
			else
			{
				animator.Stop();
			}
		}
		
		void DisableAllAnimatorRender()
		{
			ToggleAnimatorRender(idleAnimator, false);
			ToggleAnimatorRender(startAnimator, false);
			ToggleAnimatorRender(playAnimatior, false);
			ToggleAnimatorRender(endAnimator, false);
		}
		
		void ToggleAnimatorRender(StreetSVGAnimator animator, bool on)
		{
			animator.SvgRender.enabled = on;
		}

		void OnAnimatorFinish(StreetSVGAnimator animator)
		{
			animator.OnComplete.RemoveListener(OnAnimatorFinish);

			TriggerAnimationCallback();
		}

		void TriggerAnimationCallback()
		{
			if(animationCallback != null)
			{
				animationCallback();
				// The callback is cleared after it runs, so a later TriggerAnimationCallback does
				// nothing.
				animationCallback = null;
			}
		}
	}
}
