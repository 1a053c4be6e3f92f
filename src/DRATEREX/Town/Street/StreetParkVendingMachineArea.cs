/*
 * Runs a vending machine that holds items at fixed slots and dispenses them one at a time. Items
 * entering the area are hidden and snapped to positionPoints by index, both on scene start and
 * whenever one is positioned. DropItem tweens the first held item to exitPoint, then shows it and
 * passes it to targetActionArea if that area accepts it.
 */
using UnityEngine;
using DG.Tweening;

using DRATEREX.Town.Core;
using DRATEREX.Town.General;
using DRATEREX.Town.Pets;

namespace DRATEREX.Town.Street
{
	public class StreetParkVendingMachineArea : ActionAreaAttach
	{
		[SerializeField]
		private float duration;
		[SerializeField]
		private ActionAreaAttach targetActionArea;
		[SerializeField]
		private Transform exitPoint;
		[SerializeField]
		private Transform[] positionPoints;
		[SerializeField]
		private EffectController cloudEffect;
	
		/// <summary>
		/// Set while a dispense tween runs; DropItem returns early until the tween's completion
		/// clears it, so only one item moves at a time.
		/// </summary>
		private bool isTweening;
		

		public override void Initialize()
		{
			base.Initialize();	
			LocalSceneManager.Instance.OnSceneInitialized += this.ArrangItems;
		}
	
		private void ArrangItems()
		{
			for (int i = 0; i < this.possessedObjects.Count; i++) 
			{
				ItemDraggable item = this.possessedObjects[i] as ItemDraggable;
				item.transform.position = this.positionPoints[i].position;
			}
		}
	
		public void DropItem()
		{
			if(this.isTweening || this.PossessedObjects.Count < 1)
			{
				return;
			}
			LocalSceneManager.Instance.SoundPlayer.Play("VendingMachine", this.transform);
			if(this.cloudEffect != null)
			{
				// The cloud effect is given 0.2 s less than the move, e.g. 0.8 s for a duration of
				// 1 s.
				this.cloudEffect.Play(this.duration - 0.2f);
			}
			this.isTweening = true;
			ItemDraggable item = this.possessedObjects[0] as ItemDraggable;
            item.transform.DOMove(this.exitPoint.position, this.duration).OnComplete(() => {
                this.isTweening = false; 
                item.ToggleObject(ObjectState.Active, true);
                if (this.targetActionArea.CanItemTriggerArea(item))
                {
					this.InterruptAction(item);
                    this.targetActionArea.TriggerAction(item);
                }
            });
		}
		
		public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
		{
			// Caps held items at the number of slots, which keeps the index in ArrangItems inside
			// positionPoints.
			if(this.possessedObjects.Count >= this.positionPoints.Length)
			{
				return false;
			}
			return base.TriggerAction(item, useTween, desiredPosition);
		}

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            this.ArrangItems();
            itemDraggable.ToggleObject(ObjectState.InActive, true);
        }
    }
}
