/*
 * Syrup flower that plays its squeeze animation when tapped. When an unwrapped ice-cream ball
 * enters its trigger, it also gives that ball its flavor. Initialize must run first, because it
 * registers this object as the trigger's holder and subscribes to taps.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
	public class PetsCafeSyrupFlower : MonoBehaviour, IInitializeable, ITownTriggerListener, ITownTriggerHolder
	{
		[SerializeField]
		private SyrupFlavor flaovr;
		[SerializeField]
		private Animation squeezeAnimation;
		[SerializeField]
		private EffectController effect;

		public void Initialize()
		{
			GetComponentInChildren<TownTrigger>().SetHolder(this);
			GetComponentInChildren<DPTapChecker>().OnTap += OnTap;
		}

		void ITownTriggerListener.OnTriggerEnter(ITownTriggerHolder contactHolder)
		{
			CafeIcecreamBall ball = contactHolder as CafeIcecreamBall;
			// Wrapped balls and other trigger holders are ignored.
			if(ball != null && !ball.IsWrapped())
			{
				SqueezeSyrup(ball);
			}
		}

		void ITownTriggerListener.OnTriggerExit(ITownTriggerHolder contactHolder)
		{
			
		}

		void OnTap(TapInfo info)
		{
			PlayAnimation();
		}
		
		void SqueezeSyrup(CafeIcecreamBall ball)
		{
			PlayAnimation();
			// The effect and the bubble sound start only while the effect is idle, so rapid
			// contacts do not stack them. The flavor is still applied on every contact.
			if(!effect.isPlaying()) {
				effect.Play();
				LocalSceneManager.Instance.SoundPlayer.Play("General_Bubble_Pop");
			}
			ball.SetFlavor(flaovr);
		}

		void PlayAnimation()
		{
			squeezeAnimation.Play();
		}
	}
}
