using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The scene's lighting: lights switched off darken it, switched on brighten it again.
    /// </summary>
    public class LightController : MonoBehaviour
    {
        /// <summary>
        /// How dark the scene is: 0 fully lit, 1 black.
        /// </summary>
        public float Darkness { get; private set; }

        public void Light(float value)
        {
            Darkness = Mathf.Clamp01(Darkness - value);
        }

        public void Dark(float value)
        {
            Darkness = Mathf.Clamp01(Darkness + value);
        }
    }
}
