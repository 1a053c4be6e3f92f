using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A springy slot: an item that lands on it is bounced back out (TriggerBounce) and lands on
    /// the area under its landing point, or stays free.
    /// </summary>
    public class TownBounceSlot : ActionAreaAttachSlot
    {
        /// <summary>
        /// Where a bounced item lands, relative to where it was thrown from.
        /// </summary>
        [SerializeField]
        private Vector2 bounceOffset = new Vector2(2f, 0f);

        public event Action OnBounce;

        protected override void OnItemPositioned(ItemDraggable item)
        {
            base.OnItemPositioned(item);
            TriggerBounce(item);
        }

        /// <summary>
        /// Throws the item out in a hop, usable again; it cannot land on a slot of this type.
        /// </summary>
        protected virtual void TriggerBounce(ItemDraggable item)
        {
            InterruptAction(item);
            item.ToggleObject(ObjectState.Active, true);
            Vector3 landing = item.transform.position + (Vector3)bounceOffset;
            List<Type> ignored = new List<Type> { GetType() };
            item.transform.DOJump(landing, 1.5f, 1, 0.6f).OnComplete(() => item.TryToAttach(ignored, null, true));
            if (OnBounce != null)
            {
                OnBounce();
            }
        }
    }
}
