/*
 * One pattern button. Setup subscribes to touches on the child raycast receiver and forwards each
 * touch, together with this trigger, to the given callback. PlayAnimation restarts the optional
 * animator and effect and plays a spray sound. IsBusy follows that animator, so a trigger without
 * an animator is never busy.
 */
using System;
using DRATEREX.Town.Core;
using DPCommon;
using DRATEREX.Town.Mall;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
	public class PetsHatchPatternTrigger : MonoBehaviour
	{
		[SerializeField]
		private PetPattern pattern;
		[SerializeField]
		private StreetSVGAnimator animator;
		[SerializeField]
		private EffectController effect;
		[SerializeField]
		private Animation busyAnimation;

		private Action<PetsHatchPatternTrigger> OnTouch;
		
		public PetPattern Pattern {
			get {
				return pattern;
			}
		}

		public void Setup(Action<PetsHatchPatternTrigger> touchCallback)
		{
			// Setup should run only once, because each call adds another touch subscription.
			GetComponentInChildren<DPRaycastReceiver>().OnTouch += HandleOnTouch;
			OnTouch	= touchCallback;
		}

		public void PlayAnimation()
		{
			if(animator != null)
			{
				animator.Restart();
			}

			if(effect !=  null)
			{
				effect.Play();
			}
			
			LocalSceneManager.Instance.SoundPlayer.Play("EnchantedCafe_Egg_Spray", transform);
		}

		public bool IsBusy()
		{
			return animator != null && animator.isPlaying;
		}

		public void PlayBusyHintAnimation()
		{
			// busyAnimation has no null check, unlike the animator and effect.
			busyAnimation.Play();
		}
		
		void HandleOnTouch(DPRaycastHit touch)
		{
			OnTouch(this);
		}
	}
}
