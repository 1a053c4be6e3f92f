using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The game's sound bookkeeping. The audio device is not here, so nothing is heard: each sound
    /// played is recorded in Records (name, place, pitch, volume, start and end time) for the host
    /// and the tests to read. Clips are blank placeholders of one second: a sound whose name
    /// contains "Loop" plays until stopped, any other ends one second after it starts (Time.time).
    /// </summary>
    public class SoundPlayer
    {
        public const float ClipLength = 1f;

        private int lastId;

        /// <summary>
        /// Every sound played in the scene, in order.
        /// </summary>
        public List<Sound> Records { get; } = new List<Sound>();

        public int Play(string name)
        {
            return Record(name, null, Vector3.zero);
        }

        public int Play(string name, Transform parent)
        {
            return Record(name, parent, parent.position);
        }

        public int Play(string name, Vector3 position)
        {
            return Record(name, null, position);
        }

        /// <summary>
        /// Stops the sound at once; -1 (no sound) is ignored.
        /// </summary>
        public void Stop(int id)
        {
            Stop(id, 0f);
        }

        /// <summary>
        /// Stops the sound after fading out for fadeTime seconds (at once when not positive).
        /// </summary>
        public void Stop(int id, float fadeTime)
        {
            Sound sound = Find(id);
            if (sound != null)
            {
                sound.EndTime = Mathf.Min(sound.EndTime, Time.time + Mathf.Max(0f, fadeTime));
            }
        }

        /// <summary>
        /// Stops every playing sound of that name.
        /// </summary>
        public void Stop(string name)
        {
            foreach (Sound sound in Records)
            {
                if (sound.Name == name && sound.IsPlaying)
                {
                    sound.EndTime = Time.time;
                }
            }
        }

        public bool IsSoundPlaying(int id)
        {
            Sound sound = Find(id);
            return sound != null && sound.IsPlaying;
        }

        public bool IsSoundPlaying(string name)
        {
            return Records.Exists(s => s.Name == name && s.IsPlaying);
        }

        public void SetPitch(int id, float pitch)
        {
            Sound sound = Find(id);
            if (sound != null)
            {
                sound.Pitch = pitch;
            }
        }

        public void SetVolume(int id, float volume)
        {
            Sound sound = Find(id);
            if (sound != null)
            {
                sound.Volume = volume;
            }
        }

        /// <summary>
        /// How far the clip has played, 0 to 1 (a loop's current round); 0 for an unknown id.
        /// </summary>
        public float GetNormalizedTime(int id)
        {
            Sound sound = Find(id);
            if (sound == null)
            {
                return 0f;
            }
            float played = (Mathf.Min(Time.time, sound.EndTime) - sound.StartTime) / ClipLength;
            return sound.IsLoop ? played - Mathf.Floor(played) : Mathf.Clamp01(played);
        }

        /// <summary>
        /// Moves the playing clip to that point (0 to 1); a clip that is not a loop ends sooner.
        /// </summary>
        public void SetNormalizedTime(int id, float time)
        {
            Sound sound = Find(id);
            if (sound != null && sound.IsPlaying)
            {
                sound.StartTime = Time.time - time * ClipLength;
                if (!sound.IsLoop)
                {
                    sound.EndTime = sound.StartTime + ClipLength;
                }
            }
        }

        private int Record(string name, Transform parent, Vector3 position)
        {
            lastId++;
            Sound sound = new Sound { Id = lastId, Name = name, Parent = parent, Position = position, StartTime = Time.time };
            sound.EndTime = sound.IsLoop ? float.PositiveInfinity : sound.StartTime + ClipLength;
            Records.Add(sound);
            return lastId;
        }

        private Sound Find(int id)
        {
            return Records.Find(s => s.Id == id);
        }

        /// <summary>
        /// One sound played: its id, name, where (the transform it follows, or a world position),
        /// pitch, volume, and when it started and ends.
        /// </summary>
        public sealed class Sound
        {
            public int Id;
            public string Name;
            public Transform Parent;
            public Vector3 Position;
            public float Pitch = 1f;
            public float Volume = 1f;
            public float StartTime;
            public float EndTime;

            public bool IsLoop { get { return Name.Contains("Loop"); } }

            public bool IsPlaying { get { return Time.time < EndTime; } }
        }
    }
}
