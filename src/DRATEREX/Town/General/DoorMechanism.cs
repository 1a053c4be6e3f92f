using System;
using System.Collections;
using System.Collections.Generic;

namespace DRATEREX.Town.General
{
    public class DoorMechanism : UnityEngine.MonoBehaviour
    {
        public bool IsOpen { get { return false; } }
        public void ToggleDoor(bool open, bool playSound) { }
    }
}
