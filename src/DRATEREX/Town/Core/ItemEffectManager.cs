using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    // Name invented: only reached as ItemDraggable.EffectManager.
    public class ItemEffectManager : MonoBehaviour
    {
        public void StopDrippingEffect() { }
        public void StopSteamingEffect() { }
    }
}
