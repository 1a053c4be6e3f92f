using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// One loader animation: the main and secondary frames and the clip that moves them.
    /// </summary>
    public class LoaderAnimationData
    {
        public SVGImporter.SVGAsset[] MainAnimation;
        public SVGImporter.SVGAsset[] SecondryAnimation;
        public AnimationClip Clip;
    }
}
