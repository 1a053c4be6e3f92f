using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class LightController : MonoBehaviour
    {
        public void Light(float value) { }
        public void Dark(float value) { }
    }
}
