using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class EffectController : MonoBehaviour
    {
        public void Play(float delay = 0f) { }
        public void Play(Color color) { }
        public void Stop() { }
        public bool isPlaying() { return false; }
        public void SetColor(Color color) { }
    }
}
