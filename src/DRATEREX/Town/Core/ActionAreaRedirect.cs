using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An area that passes the items dropped on it to its target area.
    /// </summary>
    public class ActionAreaRedirect : ActionAreaAttach
    {
        [SerializeField]
        private ActionArea target;

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return base.CanItemTriggerArea(item, ignoreActiveStatus) && target.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            return target.TriggerAction(item, useTween, desiredPosition);
        }
    }
}
