using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The animations the town loader shows while a scene loads; each load picks one at random.
    /// </summary>
    public class TownLoaderAnimation : ScriptableObject
    {
        [SerializeField]
        private LoaderAnimationData[] animations = new LoaderAnimationData[0];

        /// <summary>
        /// The animation for the next load.
        /// </summary>
        public LoaderAnimationData GetAnimation()
        {
            return GetRandomAnimation();
        }

        protected virtual LoaderAnimationData GetRandomAnimation()
        {
            return animations[Random.Range(0, animations.Length)];
        }
    }
}
