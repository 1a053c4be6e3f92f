using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    // Name invented: only reached as Animal.AnimalVisual.
    public class AnimalVisual : MonoBehaviour
    {
        public bool IsChild { get { return false; } }
        public void SetFace(AnimalFaceType face, float duration) { }
    }
}
