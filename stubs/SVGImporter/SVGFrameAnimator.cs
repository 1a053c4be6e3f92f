// Stand-in for the SVGImporter renderer: it holds what it is told and draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SVGImporter
{
    public class SVGFrameAnimator : MonoBehaviour
    {
        public int frameIndex;
    }
}
