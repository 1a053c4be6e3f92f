using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class ScenePortal : SaveableObjectStatic
    {
        protected void SwitchScene(ActionAreaDoorPortal.PortalData data) { }
        protected void SwitchScene(List<ActionAreaDoorPortal.PortalData> data) { }
        protected ActionAreaDoorPortal.PortalData GetPortalData(ItemDraggable item) { return null; }
    }
}
