/*
 * Muddies items placed in the pool: each item that reaches position in poolArea and implements
 * IMudVisual gets LetItemMud called. The handler is attached only at play time and detached on
 * destroy.
 */
using UnityEngine;

using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class PetResortMudPool : SaveableObjectStatic
	{
		[SerializeField]
		private ActionAreaAttach poolArea;
		public override void Initialize()
		{
			base.Initialize();
			if(Application.isPlaying)
			{
				this.poolArea.OnItemInPosition += this.OnItemInPosition;
			}
		}
		private void OnDestroy()
		{
			this.poolArea.OnItemInPosition -= this.OnItemInPosition;
		}
		
		private void OnItemInPosition(ActionAreaAttach area, ItemDraggable item)
		{
            IMudVisual mudVisual = item as IMudVisual;
            if (mudVisual != null)
            {
                mudVisual.LetItemMud();
            }
        }
	}
}
