using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// One loader animation: the main and secondary frames and the clip that moves them.
    /// </summary>
    public class LoaderAnimationData
    {
        public SVGAsset[] MainAnimation;
        public SVGAsset[] SecondryAnimation;
        public AnimationClip Clip;
    }
}
