namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The area of a way to another scene.
    /// </summary>
    public class ActionAreaDoorPortal : ActionArea
    {
        /// <summary>
        /// A trip to another scene: the scene (none: the portal's own target) and the item that
        /// goes (none: nothing is taken along).
        /// </summary>
        public class PortalData
        {
            public string SceneName;
            public ItemDraggable Item;
        }
    }
}
