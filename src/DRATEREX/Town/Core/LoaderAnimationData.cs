using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class LoaderAnimationData
    {
        public SVGImporter.SVGAsset[] MainAnimation;
        public SVGImporter.SVGAsset[] SecondryAnimation;
        public AnimationClip Clip;
    }
}
