/*
 * Splashes and washes items dropped in any swimming area: each positioned item has its mud cleaned
 * if it implements IMudVisual, and a coroutine plays a splash effect when the item falls low
 * enough.
 */
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;
using System.Collections;
using DRATEREX.Town.Holiday;

namespace DRATEREX.Town.Pets
{
	public class PetResortSwimmingPool : SaveableObjectStatic
	{
		[SerializeField]
		private ActionAreaAttach[] swimmingArea;
		[SerializeField]
		private HolidaySplashEffect effect;
		public override void Initialize()
		{
			base.Initialize();
			if(Application.isPlaying)
			{
				for (int i = 0; i < this.swimmingArea.Length; i++) {
					this.swimmingArea[i].OnItemInPosition += this.OnItemInPosition;
				}
			}
		}
		private void OnDestroy()
		{
			for (int i = 0; i < this.swimmingArea.Length; i++) {
				this.swimmingArea[i].OnItemInPosition -= this.OnItemInPosition;
			}
		}
		
		private void OnItemInPosition(ActionAreaAttach area, ItemDraggable item)
		{
			StartCoroutine (this.StartCheckHeight (item, area.transform));
            IMudVisual mudVisual = item as IMudVisual;
            if (mudVisual != null)
            {
                mudVisual.CleanItemMud();
            }
        }

        /// <summary>
        /// The threshold is 1.5 above the area, e.g. y 3.5 for an area at y 2; if the item stays
        /// above it for 0.5 s of frames, no splash plays, otherwise the first frame at or below it
        /// plays one splash.
        /// </summary>
        private IEnumerator StartCheckHeight(ItemDraggable item, Transform heightPoint)
		{
			Transform itemTransform = item.transform;
			float checkHeight = heightPoint.position.y + 1.5f;
			float countdown = 0.5f;
			while(countdown > 0)
			{
				if(itemTransform.position.y > checkHeight)
				{
					countdown -= Time.deltaTime;
					yield return null;
				}
				else
				{
					this.PlayParticle(item);
					countdown = 0;
				}
			}
			yield return null;
		}
		
		private void PlayParticle(ItemDraggable item)
		{
			// The splash appears one unit above the item, on the sorting layer at this object's
			// layer index and one order in front of it.
			this.effect.PlayEffect(item.transform.position + Vector3.up, this.transform, SortingLayer.layers[GetSortingLayerValue()].id, GetOrderInLayer() + 1);
		}
	}
}
