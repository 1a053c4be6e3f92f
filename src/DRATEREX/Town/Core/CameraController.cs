using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    // Name invented: only reached as LocalSceneManager.Instance.CameraController.
    public class CameraController
    {
        public Camera MainCamera { get { return null; } }
    }
}
