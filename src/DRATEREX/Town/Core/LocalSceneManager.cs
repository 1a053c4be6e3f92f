using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class LocalSceneManager : MonoBehaviour
    {
        public static LocalSceneManager Instance { get { return null; } }
        public event Action OnSceneInitialized;
        public event Action OnScenePreparingSave;
        public SoundPlayer SoundPlayer { get { return null; } }
        public CameraController CameraController { get { return null; } }
        public void NotifyOrphanItem(ItemDraggable item, bool flag = true) { }   // called with (item) and (item, false)
    }
}
