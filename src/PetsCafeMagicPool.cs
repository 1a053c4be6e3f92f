/*
 * Pool attach area that turns its effects and sprites on while it holds at least one item and off
 * once it is empty. It rechecks after every trigger and interruption. The pool sound plays on
 * trigger except while the town is loading, and an item implementing IMudVisual has its mud
 * cleaned when it is positioned.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Pets
{
	public class PetsCafeMagicPool : ActionAreaAttach
	{
		[SerializeField]
		private EffectController[] effects;
		[SerializeField]
		private SVGRenderer[] svgs;
		
		protected override void OnActionTriggered(ItemDraggable itemDraggable)
		{
			base.OnActionTriggered(itemDraggable);
			CheckEffect();
			// Items placed while the town is loading still switch the effects on but play no
			// sound.
			if(!TownLoader.IsLoading())
			{
				LocalSceneManager.Instance.SoundPlayer.Play("EnchantedCafe_Egg_Pool", transform);
			}
		}
		protected override void OnActionInterrupted(ItemDraggable itemDraggable)
		{
			base.OnActionInterrupted(itemDraggable);
			CheckEffect();
		}
		protected override void OnItemPositioned(ItemDraggable itemDraggable)
		{
			base.OnItemPositioned(itemDraggable);
			IMudVisual mudVisual = itemDraggable as IMudVisual;
			if(mudVisual != null)
			{
				mudVisual.CleanItemMud();
			}
		}
		
		void CheckEffect()
		{
			ToggleEffect(HasItems());
		}

		bool HasItems()
		{
			// Reads the count after the base call has updated the possessed list.
			return PossessedObjects.Count > 0;
		}
		
		void ToggleEffect(bool on)
		{
			if(on)
			{
				for(int i = 0;i < effects.Length;i++)
				{
					effects[i].Play(0f);
				}
			}
			else
			{
				for(int i = 0;i < effects.Length;i++)
				{
					effects[i].Stop();
				}
			}

			for(int i = 0;i < svgs.Length;i++)
			{
				svgs[i].enabled = on;
			}
		}
	}
}
