using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class StreetSVGAnimator : MonoBehaviour
    {
        public UnityEngine.Events.UnityEvent<StreetSVGAnimator> OnComplete;
        public UnityEngine.Events.UnityEvent<StreetSVGAnimator, int> OnFrameChange;
        public bool direction;
        public int loops;
        public float progress;
        public WrapMode wrapMode;
        public float FramePerSecond { set { } }
        public SVGImporter.SVGAsset[] Frames { get { return null; } }
        public float Duration { get { return 0; } }
        public bool isPlaying { get { return false; } }
        public SVGImporter.SVGRenderer SvgRender { get { return null; } }
        public void Play() { }
        public void Pause() { }
        public void Stop() { }
        public void Restart() { }
        public void ResetFrame() { }
        public void LastFrame() { }
        public void UpdateFrame(int index) { }
        public void UpdateMesh() { }
    }
}
