/*
 * Lets the player stamp a pattern on the egg in eggArea by touching one of several pattern
 * triggers, and also acts as an egg-guide target with a glow hint. Initialize connects every
 * trigger to OnTriggerTouch. A touch while any trigger is animating only plays a busy hint on idle
 * triggers. Otherwise the touched trigger animates, the pattern is set after 0.5 seconds, and the
 * guide listener is told at the 1-second mark. The hint glow is disabled while an item sits in an
 * owned area.
 */
using System.Collections;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
	public class PetsHatchPatternSelector : SaveableObjectStatic, IEggGuideInteract
	{
		System.Action<IEggGuideInteract> InteractDelegate;

		[Header("Patterns")]
		[SerializeField]
		private PetsHatchPatternTrigger[] triggers;
		[SerializeField]
		private ActionAreaAttach eggArea;
		const float SET_PATTERN_DURATION = 1f;
		
		[Header("Egg guide helper")]
		[SerializeField]
		private Transform guideReference;
		[SerializeField]
		private PetsCafeGlow glow;
		
		Vector3 IEggGuideInteract.GetPosition()
		{
			return guideReference.position;
		}
		
		void IEggGuideInteract.ListenToInteract(System.Action<IEggGuideInteract> callback)
		{
			InteractDelegate = callback;
		}

		void IEggGuideInteract.ToggleHint(bool on)
		{
			glow.ToggleGlow(on);
		}
		
		public override void Initialize()
		{
			base.Initialize();
			
			for(int i = 0;i < triggers.Length;i++)
			{
				triggers[i].Setup(OnTriggerTouch);
			}
		}

		void OnTriggerTouch(PetsHatchPatternTrigger trigger)
		{
			if(IsBusy())
			{
				// A trigger that is animating itself gets no hint; only idle triggers play the
				// busy animation.
				if(!trigger.IsBusy())
				{
					trigger.PlayBusyHintAnimation();
				}
			}
			else
			{
				trigger.PlayAnimation();
				// ListenToInteract must have been called before a touch completes, because this
				// callback invokes InteractDelegate directly.
				TrySetPattern(trigger.Pattern, 0.5f, () => InteractDelegate(this));
			}
		}

		bool IsBusy()
		{
			bool isBusy = false;
			for(int i = 0;i < triggers.Length;i++)
			{
				if(triggers[i].IsBusy())
				{
					isBusy = true;
					break;
				}
			}
			return isBusy;
		}

		void TrySetPattern(PetPattern pattern, float delay = 0f, System.Action callback = null)
		{
			StartCoroutine(SetPatternCoroutine(pattern, delay, callback));
		}

		IEnumerator SetPatternCoroutine(PetPattern pattern, float delay = 0f, System.Action callback = null)
		{
			yield return new WaitForSeconds(delay);
			
			if(eggArea.PossessedObjects.Count > 0)
			{
				HatchableEgg hatchableEgg = eggArea.PossessedObjects[0] as HatchableEgg;
				if(hatchableEgg != null)
				{
					hatchableEgg.SetPattern(pattern);
				}
			}
			
			// Pads the total wait to SET_PATTERN_DURATION. With a delay of 0.5, the second wait is
			// 0.5; any delay of 1 or more gives zero.
			float leftTime = Mathf.Clamp(SET_PATTERN_DURATION - delay, 0f, SET_PATTERN_DURATION);
			yield return new WaitForSeconds(leftTime);
			
			if(callback != null)
			{
				callback();
			}
		}
		
		protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
		{
			base.OnItemAttachedToOwnedArea(area, item);
			glow.ToggleEnableGlow(false);
		}
		
		protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
		{
			base.OnItemDetachedFromOwnedArea(area, item);
			glow.ToggleEnableGlow(true);
		}
	}
}
