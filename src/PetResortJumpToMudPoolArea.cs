/*
 * Makes an item dive into the mud pool: when it is positioned in this slot it is parented under a
 * jump animation, the board animates and a sound plays. After the clip's length the item is
 * released from this area and tries to attach elsewhere, skipping the listed area types;
 * interrupting the action stops the clip and cancels that pending attach.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using DRATEREX.Town.Core;
using DRATEREX.Town.General;

namespace DRATEREX.Town.Pets
{
	public class PetResortJumpToMudPoolArea : ActionAreaAttachSlot
	{		
        [SerializeField]
        private Transform jumpRoot;
        [SerializeField]
        private Animation jumpAnimation;
		[SerializeField]
		private StreetSVGAnimator boardAnimation;
		
		/// <summary>
		/// Handle of the delayed TryAttachArea call, kept so OnActionInterrupted can cancel it.
		/// </summary>
		private IEnumerator cacheEnumerator;

        private string animationName = "MudPoolJump";

        private List<Type> ignoredAreaTypes = new List<Type>()
        {
            typeof(ActionAreaRedirect),
            typeof(ActionAreaAttachSlot),
            typeof(ActionAreaAttach),
        };

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            // A random sideways offset between -0.9 and -0.2 local units varies the jump's start
            // point each time.
            this.jumpRoot.localPosition = new Vector3(UnityEngine.Random.Range(-0.9f, -0.2f), 0, 0);
            this.PlayAnimation(itemDraggable);
			
			LocalSceneManager.Instance.SoundPlayer.Play("PoolDeck_Pool_DivingBoard", this.transform);
			this.boardAnimation.enabled = true;
			this.boardAnimation.Restart();
        }
        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            this.jumpAnimation.Stop();
            
            InvokeHelper.CancelInvoke(this.cacheEnumerator);
            this.cacheEnumerator = null;
        }
		
        private void PlayAnimation(ItemDraggable item)
        {
            // Parenting to the animated transform lets the clip carry the item; its local position
            // is zeroed so it starts at the animation origin.
            item.transform.parent = this.jumpAnimation.transform;
            item.transform.localPosition = Vector2.zero;
            this.jumpAnimation[this.animationName].time = 0f;
            this.jumpAnimation.Play(this.animationName);

            float delayTime = this.jumpAnimation[this.animationName].length;
            this.cacheEnumerator = InvokeHelper.Invoke<ItemDraggable>(this.TryAttachArea, item, delayTime);
        }
        private void TryAttachArea(ItemDraggable item)
        {
            item.transform.localScale = Vector3.one;
            this.InterruptAction(item);
            item.TryToAttach(ignoredAreaTypes, null, true);
        }
    }
}
