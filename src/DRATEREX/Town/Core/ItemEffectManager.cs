using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The effects an item shows on itself: dripping water and steam (a cooked item steams);
    /// an item may have either.
    /// </summary>
    public class ItemEffectManager : MonoBehaviour
    {
        [SerializeField]
        private EffectController drippingEffect;
        [SerializeField]
        private EffectController steamingEffect;

        public void StopDrippingEffect()
        {
            if (drippingEffect != null)
            {
                drippingEffect.Stop();
            }
        }

        public void PlaySteamingEffect()
        {
            if (steamingEffect != null)
            {
                steamingEffect.Play();
            }
        }

        public void StopSteamingEffect()
        {
            if (steamingEffect != null)
            {
                steamingEffect.Stop();
            }
        }
    }
}
