using System;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An area that fires OnLinkTriggered when an item is dropped on it and hands the item on to
    /// linkedArea; without one it keeps nothing, so the item goes to the area below.
    /// </summary>
    public class ActionAreaLink : ActionArea
    {
        [SerializeField]
        private ActionArea linkedArea;

        public event Action OnLinkTriggered;

        public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            if (OnLinkTriggered != null)
            {
                OnLinkTriggered();
            }
            return linkedArea != null && linkedArea.CanItemTriggerArea(item) && linkedArea.TriggerAction(item, useTween, desiredPosition);
        }
    }
}
