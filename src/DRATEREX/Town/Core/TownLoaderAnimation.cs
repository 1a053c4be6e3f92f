using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class TownLoaderAnimation : ScriptableObject
    {
        protected virtual LoaderAnimationData GetRandomAnimation() { return null; }
    }
}
