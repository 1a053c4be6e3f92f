using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A particle effect (particles are not drawn): plays, after a delay if given, until stopped, in its colour.
    /// </summary>
    public class EffectController : MonoBehaviour
    {
        private bool playing;
        private float startTime;

        /// <summary>
        /// The colour of the particles.
        /// </summary>
        public Color ParticleColor { get; private set; }

        /// <summary>
        /// Starts the effect; it is playing once delay seconds have passed.
        /// </summary>
        public void Play(float delay = 0f)
        {
            playing = true;
            startTime = Time.time + delay;
        }

        public void Play(Color color)
        {
            SetColor(color);
            Play();
        }

        public void Stop()
        {
            playing = false;
        }

        public bool isPlaying()
        {
            return playing && Time.time >= startTime;
        }

        public void SetColor(Color color)
        {
            ParticleColor = color;
        }
    }
}
