using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A spot on a patient where a treatment (the drip head) attaches.
    /// </summary>
    public class ActionAreaForTreatment : ActionAreaAttachSlot
    {
        /// <summary>
        /// Whether a treatment may attach here.
        /// </summary>
        [SerializeField]
        private bool isSlot = true;

        public bool IsSlot { get { return isSlot; } }

        public Transform AttachPoint { get { return slotAttachPoint != null ? slotAttachPoint : transform; } }

        /// <summary>
        /// The patient the spot belongs to.
        /// </summary>
        public ItemDraggable Parent { get { return GetComponentInParent<ItemDraggable>(true); } }
    }
}
