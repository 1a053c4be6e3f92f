using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public class PetsMusicPlayer : MonoBehaviour
    {
        public static PetsMusicPlayer Instance { get { return null; } }
        public void PlayFairytaleHarpBackgroundSound() { }
        public void PlayLoadedSceneMusic() { }
    }
}
