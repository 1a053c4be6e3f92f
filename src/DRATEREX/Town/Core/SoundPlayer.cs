using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    // Name invented: only reached as LocalSceneManager.Instance.SoundPlayer.
    public class SoundPlayer
    {
        public int Play(string name) { return 0; }
        public int Play(string name, Transform parent) { return 0; }
        public int Play(string name, Vector3 position) { return 0; }
        public void Stop(int id) { }
        public void Stop(int id, float fadeTime) { }
        public void Stop(string name) { }
        public bool IsSoundPlaying(int id) { return false; }
        public bool IsSoundPlaying(string name) { return false; }
        public void SetPitch(int id, float pitch) { }
        public void SetVolume(int id, float volume) { }
        public float GetNormalizedTime(int id) { return 0; }
        public void SetNormalizedTime(int id, float time) { }
    }
}
