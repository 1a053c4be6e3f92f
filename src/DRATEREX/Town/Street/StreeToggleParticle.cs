using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    /// <summary>
    /// Switches its particle effect on or off at each Toggle.
    /// </summary>
    public class StreeToggleParticle : MonoBehaviour
    {
        [SerializeField]
        private EffectController effect;

        public void Toggle()
        {
            if (effect.isPlaying())
            {
                effect.Stop();
            }
            else
            {
                effect.Play();
            }
        }
    }
}
