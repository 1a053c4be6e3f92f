using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A way to another scene (a train, a gate) that can take several items along.
    /// </summary>
    public class ScenePortal : SaveableObjectStatic
    {
        [SerializeField]
        private string targetScene;

        internal string TargetScene { get { return targetScene; } }

        protected void SwitchScene(ActionAreaDoorPortal.PortalData data)
        {
            SwitchScene(new List<ActionAreaDoorPortal.PortalData> { data });
        }

        /// <summary>
        /// Goes to the scene the first data names (the portal's own target when it names none) with
        /// the items of all the data.
        /// </summary>
        protected void SwitchScene(List<ActionAreaDoorPortal.PortalData> data)
        {
            List<ItemDraggable> items = new List<ItemDraggable>();
            foreach (ActionAreaDoorPortal.PortalData d in data)
            {
                if (d.Item != null)
                {
                    items.Add(d.Item);
                }
            }
            TownLoader.SwitchScene(string.IsNullOrEmpty(data[0].SceneName) ? targetScene : data[0].SceneName, items);
        }

        /// <summary>
        /// The data that sends the item to this portal's target scene.
        /// </summary>
        protected ActionAreaDoorPortal.PortalData GetPortalData(ItemDraggable item)
        {
            return new ActionAreaDoorPortal.PortalData { SceneName = targetScene, Item = item };
        }
    }
}
