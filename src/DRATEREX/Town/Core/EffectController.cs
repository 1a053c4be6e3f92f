using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A particle effect (particles are not drawn), in its colour: a play lasts the seconds given,
    /// else the effect's own length (0: it loops until stopped).
    /// </summary>
    public class EffectController : MonoBehaviour
    {
        /// <summary>
        /// How long one play lasts, in seconds, as a particle system's duration; 0 loops until Stop().
        /// </summary>
        [SerializeField]
        private float duration;

        /// <summary>
        /// When the current play ends (0: stopped, infinity: until stopped).
        /// </summary>
        private float endTime;

        /// <summary>
        /// The colour of the particles.
        /// </summary>
        public Color ParticleColor { get; private set; }

        /// <summary>
        /// Starts the effect now; it plays for seconds when they are above 0, else for its own length.
        /// </summary>
        public void Play(float seconds = 0f)
        {
            float length = seconds > 0f ? seconds : duration;
            endTime = length > 0f ? Time.time + length : float.PositiveInfinity;
        }

        public void Play(Color color)
        {
            SetColor(color);
            Play();
        }

        public void Stop()
        {
            endTime = 0f;
        }

        /// <summary>
        /// Whether it has started and neither ended nor been stopped.
        /// </summary>
        public bool isPlaying()
        {
            return Time.time < endTime;
        }

        public void SetColor(Color color)
        {
            ParticleColor = color;
        }
    }
}
