namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An area that only hears hovering: it raises OnItemIsHovering every frame a dragged item it
    /// accepts is over it, and takes no drop, so a released item goes to the area below.
    /// </summary>
    public class ActionAreaAttachHover : ActionAreaAttach
    {
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return false;
        }
    }
}
