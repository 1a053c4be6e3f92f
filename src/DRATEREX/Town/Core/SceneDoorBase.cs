using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A door to another scene: it opens and closes (the scene wires ToggleDoor to its tap), and
    /// SwitchScene takes items through it to the target scene.
    /// </summary>
    public class SceneDoorBase : SaveableObjectStatic
    {
        [SerializeField]
        private string targetScene;

        /// <summary>
        /// Shown while the door is open; optional.
        /// </summary>
        [SerializeField]
        private GameObject openVisual;

        /// <summary>
        /// Shown while the door is closed; optional.
        /// </summary>
        [SerializeField]
        private GameObject closedVisual;

        private bool isOpen;

        /// <summary>
        /// Raised with true when the door opens, false when it closes.
        /// </summary>
        public event Action<bool> OnDoorToggle;

        internal string TargetScene { get { return targetScene; } }

        /// <summary>
        /// Opens the closed door or closes the open one.
        /// </summary>
        public void ToggleDoor()
        {
            isOpen = !isOpen;
            ToggleDoorVisual(isOpen);
            if (OnDoorToggle != null)
            {
                OnDoorToggle(isOpen);
            }
        }

        /// <summary>
        /// Shows the door open or closed.
        /// </summary>
        protected virtual void ToggleDoorVisual(bool on)
        {
            if (openVisual != null)
            {
                openVisual.SetActive(on);
            }
            if (closedVisual != null)
            {
                closedVisual.SetActive(!on);
            }
        }

        /// <summary>
        /// Goes to the target scene with the item and the second item (either may be null).
        /// </summary>
        protected void SwitchScene(ItemDraggable item, ItemDraggable secondItem)
        {
            List<ItemDraggable> items = new List<ItemDraggable>();
            if (item != null)
            {
                items.Add(item);
            }
            if (secondItem != null)
            {
                items.Add(secondItem);
            }
            TownLoader.SwitchScene(targetScene, items);
        }
    }
}
