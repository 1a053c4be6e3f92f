using System;
using DPCommon;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// A piece of big cake; dragging one wakes the giant as the whole cake does.
    /// </summary>
    public class FairytaleRideBigCakePiece : ItemDraggable
    {
        /// <summary>
        /// Raised with true when a piece starts being dragged, false when it is released.
        /// </summary>
        public static event Action<bool> OnDragStateChange;

        /// <summary>
        /// Listens after the base, so a release is reported once the item has been attached.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            OnItemDragStart += HandleDragStart;
            GetComponent<DPDrag2D>().OnDragEnd += HandleDragEnd;
        }

        private void HandleDragStart(ItemDraggable item)
        {
            if (OnDragStateChange != null)
            {
                OnDragStateChange(true);
            }
        }

        private void HandleDragEnd(DPDrag drag)
        {
            if (OnDragStateChange != null)
            {
                OnDragStateChange(false);
            }
        }
    }
}
