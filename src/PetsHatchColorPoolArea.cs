/*
 * Flower slot that dyes a hatchable egg with its configured color. Setup stores the callback fired
 * one second after coloring and, once the scene is initialized, checks a default egg holder. If
 * that holder starts with an egg that has a pet, this pool opens, glows and refuses triggers until
 * that egg is dragged. Dropping an egg swaps the open animation for the attach animation, colors
 * the first held object and turns hover checking off.
 */
using System;
using System.Collections;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
	public class PetsHatchColorPoolArea : PetsInteractFlowerSlot
	{
		[Header("Color pool")]
		[SerializeField]
		private PetColor color;
		[SerializeField]
		private StreetSVGAnimator attachAnimator;
		[SerializeField]
		private EffectController glowEffet;
		[SerializeField]
		private EffectController attachEffect;

		[Header("Default egg holder")]
		[SerializeField]
		private ActionAreaAttach defaultEggHolder;
		private Action EggReadyDelegate;
		private bool defaultEggHolderHasEgg;

		public void Setup(Action eggReadyCallback)
		{
			EggReadyDelegate = eggReadyCallback;
			LocalSceneManager.Instance.OnSceneInitialized += CheckDefaultEggHolder;
		}

		void TrySetEggColor(bool moveToNextArea = true)
		{
			// Only the first possessed object is colored, and only if it is a HatchableEgg.
			if(PossessedObjects.Count > 0)
			{
				HatchableEgg hatchableEgg = PossessedObjects[0] as HatchableEgg;
				if(hatchableEgg != null)
				{
					hatchableEgg.SetColor(color);
				}
			}
		}
		
		protected override void DoInteract(ItemDraggable item)
		{
			// Nothing happens until Setup has supplied a callback, because the coroutine calls it
			// without a null check.
			if(item is HatchableEgg && EggReadyDelegate != null)
			{
				ToggleOpenAnimatorRenders(false);
				attachAnimator.SvgRender.enabled = true;
				attachAnimator.Restart();

				StartCoroutine(SetEggColor());
				
				ToggleEffect(true);
				// Stops hovering from reopening or auto-closing the flower until the base class
				// re-enables hover checking 1.5 seconds after an interruption.
				checkHovering = false;
			}
		}

		protected override void OnOpenAnimatorToggle(bool open)
		{
			attachAnimator.SvgRender.enabled = false;
		}
		
		protected override void OnActionInterrupted(ItemDraggable itemDraggable)
		{
			base.OnActionInterrupted(itemDraggable);
			ToggleEffect(false);
			CloseFlower();
		}

		IEnumerator SetEggColor()
		{
			TrySetEggColor();
			
			// The ready callback fires one second after the color is applied.
			yield return new WaitForSeconds(1f);
			EggReadyDelegate();
		}
		
		void ToggleEffect(bool on)
		{
			if(on)
			{
				glowEffet.gameObject.SetActive(true);
				glowEffet.Play(0f);
				attachEffect.Play(0f);
			}
			else
			{
				glowEffet.Stop();
				glowEffet.gameObject.SetActive(false);
			}
		}

		void CheckDefaultEggHolder()
		{
			// Unsubscribes first, so each Setup runs the check only once.
			LocalSceneManager.Instance.OnSceneInitialized -= CheckDefaultEggHolder;

			if(defaultEggHolder != null && defaultEggHolder.PossessedObjects.Count > 0)
			{
				HatchableEgg hatchableEgg = defaultEggHolder.PossessedObjects[0] as HatchableEgg;
				if(hatchableEgg != null && hatchableEgg.HasPet())
				{
					defaultEggHolderHasEgg = true;

					ToggleAnimation(true, null);
					ToggleEffect(true);

					hatchableEgg.OnItemDragStart += HandleOnItemDragStart;
				}
			}
		}
		
		void HandleOnItemDragStart (ItemDraggable item)
		{
			// This is a one-shot handler: after the default egg is first dragged, the glow stops
			// and the pool accepts triggers again.
			item.OnItemDragStart -= HandleOnItemDragStart;

			ToggleEffect(false);
			defaultEggHolderHasEgg = false;
		}
		
		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus)
		{
			// Both trigger checks fail while the default egg is still in place, so no other egg
			// can use the pool.
			return !defaultEggHolderHasEgg && base.CanItemTriggerArea(item, ignoreActiveStatus);
		}
		
		public override bool CanItemTriggerHooverArea(ItemDraggable item)
		{
			return !defaultEggHolderHasEgg && base.CanItemTriggerHooverArea(item);
		}
		
	}
}
