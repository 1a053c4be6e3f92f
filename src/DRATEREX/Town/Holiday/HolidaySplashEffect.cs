using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Holiday
{
    public class HolidaySplashEffect : MonoBehaviour
    {
        public void PlayEffect(Vector3 position, Transform parent, int sortingLayerId, int sortingOrder) { }
    }
}
