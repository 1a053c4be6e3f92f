// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public AnimationClip clip { get { return null; } }
        public bool isPlaying { get { return false; } }
        public AnimationState this[string name] { get { return null; } }
        public bool Play() { return false; }
        public bool Play(string animation) { return false; }
        public void Stop() { }
        public void Rewind() { }
        public void Sample() { }
        public void CrossFade(string animation, float fadeLength) { }
    }
}
