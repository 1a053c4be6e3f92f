/*
 * Shows glow sprites and an optional effect, either when code calls ToggleGlow or in response to
 * the egg drag events, depending on the serialized trigger type. Blinking on pulses every glow
 * renderer's alpha between 0 and 1 forever after startDelay and starts the glow sound once.
 * Blinking off fades the alpha to 0 and stops that sound. ToggleEnableGlow(false) forces the glow
 * off and then blocks later requests to turn it on, while requests to turn it off still go
 * through.
 */
using SVGImporter;
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
	public class PetsCafeGlow : MonoBehaviour
	{
		enum TriggerType {
			ByCode,
			OnEggDrag,
			NoEggDragged,
		}
		[SerializeField]
		private TriggerType type;
		[SerializeField]
		private EffectController effect;
		[SerializeField]
		private SVGRenderer[] glowRenders;
		[SerializeField]
		private float startDelay;
		
		private Tweener blinkTweener;
		private int? soundID;
		private bool enableGlow = true;

		void Start()
		{
			if(type != TriggerType.ByCode)
			{
				HatchableEgg.OnEggDrag += OnEggDrag;
				HatchableEgg.OnNoEggDragged += OnNoEggDragged;
			}
		}
		
		void OnDestroy()
		{
			KillBlinkTween();
			if(type != TriggerType.ByCode)
			{
				HatchableEgg.OnEggDrag -= OnEggDrag;
				HatchableEgg.OnNoEggDragged -= OnNoEggDragged;
			}
		}

		public void ToggleGlow(bool on, bool blink = true)
		{
			_ToggleGlow(on, blink);
		}
		
		void _ToggleGlow(bool on, bool blink)
		{
			// While disabled, only requests to turn the glow on are refused.
			if(!enableGlow)
			{
				if(on)
				{
					return;
				}
			}
			
			if(effect != null)
			{
				if(on)
				{
					effect.Play(0f);
				}
				else
				{
					effect.Stop();
				}
			}

			for(int i = 0;i < glowRenders.Length;i++)
			{
				// Renderers stay enabled on a blinking off so the fade-out can be seen; only a
				// non-blinking off hides them at once.
				glowRenders[i].enabled = on || blink;
			}
			
			if(blink)
			{
				KillBlinkTween();
				if(on)
				{
					SetAlpha(0f);
					blinkTweener = DOTween.To(SetAlpha, 0f, 1f, 1f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetDelay(startDelay).OnStart(()=>{
						// OnStart can fire again after a restart, so the id check keeps the sound
						// from being started twice.
						if(!soundID.HasValue)
						{
							soundID = LocalSceneManager.Instance.SoundPlayer.Play("EnchantedCafe_Egg_Glow", transform);
						}
					});
				}
				else
				{
					float currentAlpha = glowRenders.Length > 0? glowRenders[0].color.a : 0;
					// The fade-out lasts as many seconds as the current alpha, so from 0.6 it
					// takes 0.6 seconds. The first renderer speaks for all of them because
					// SetAlpha gives each one the same colour.
					blinkTweener = DOTween.To(SetAlpha, currentAlpha, 0f, currentAlpha);
					if(soundID.HasValue)
					{
						LocalSceneManager.Instance.SoundPlayer.Stop(soundID.Value);
						soundID = null;
					}
				}
			}
		}

		void KillBlinkTween()
		{
			if (blinkTweener != null && blinkTweener.IsPlaying())
			{
				blinkTweener.Kill();
			}
		}
		void SetAlpha(float alpha)
		{
			// The colour is rebuilt from white, so any tint set on the renderers is replaced.
			Color color = Color.white;
			color.a = alpha;

			for(int i = 0;i < glowRenders.Length;i++)
			{
				glowRenders[i].color = color;	
			}
		}
		public void ToggleEnableGlow(bool enable)
		{
			if(!enable)
			{
				_ToggleGlow(false, true);
			}
			enableGlow = enable;
		}

		void OnEggDrag()
		{
			// Each drag event sets the glow: on when the trigger type matches the event, off
			// otherwise.
			_ToggleGlow(type == TriggerType.OnEggDrag, true);
		}
		
		void OnNoEggDragged()
		{
			_ToggleGlow(type == TriggerType.NoEggDragged, true);
		}
		
	}
}
