using System;
using DPCommon;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// The big cake that wakes the giant; once the giant has eaten it, it is unlocked and the
    /// giant's mouth no longer takes it.
    /// </summary>
    public class FairytaleRideBigCake : ItemDraggable
    {
        /// <summary>
        /// Raised with true when a big cake starts being dragged, false when it is released.
        /// </summary>
        public static event Action<bool> OnDragStateChange;

        [SerializeField]
        private bool isUnlocked;

        public bool IsUnlocked { get { return isUnlocked; } }

        /// <summary>
        /// Listens after the base, so a release is reported once the item has been attached.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            OnItemDragStart += HandleDragStart;
            GetComponent<DPDrag2D>().OnDragEnd += HandleDragEnd;
        }

        public void UnlockCake()
        {
            isUnlocked = true;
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
