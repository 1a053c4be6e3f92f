// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Legacy animation player over blank clips: Play starts a state whose time advances each frame step;
    /// a Default clip stops (and rewinds) at its end, Loop and PingPong go on, ClampForever holds the end.
    /// With playAutomatically it plays its default clip when enabled.
    /// </summary>
    public class Animation : Behaviour
    {
        private List<AnimationState> states = new List<AnimationState>();
        private AnimationClip defaultClip;

        /// <summary>The default clip; setting it also adds it under its own name.</summary>
        public AnimationClip clip
        {
            get { return defaultClip; }
            set
            {
                defaultClip = value;
                if (value != null && this[value.name] == null)
                {
                    AddClip(value, value.name);
                }
            }
        }

        public bool playAutomatically { get; set; } = true;

        public bool isPlaying
        {
            get { return states.Exists(s => s.enabled); }
        }

        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(clip, newName));
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.enabled;
        }

        /// <summary>Plays the default clip, stopping the others (a state already playing is not rewound).</summary>
        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (AnimationState other in states)
            {
                if (other != state)
                {
                    other.enabled = false;
                    other.time = 0f;
                }
            }
            state.enabled = true;
            return true;
        }

        /// <summary>Plays the named clip at once (nothing is blended).</summary>
        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState state in states)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public void Rewind()
        {
            foreach (AnimationState state in states)
            {
                state.time = 0f;
            }
        }

        /// <summary>Applies the current states to the object: blank clips pose nothing.</summary>
        public void Sample()
        {
        }

        internal override void AfterClone()
        {
            List<AnimationState> source = states;
            states = new List<AnimationState>();
            foreach (AnimationState s in source)
            {
                AddClip(s.clip, s.name);
            }
        }

        private void OnEnable()
        {
            if (playAutomatically)
            {
                Play();
            }
        }

        private void Update()
        {
            foreach (AnimationState state in states)
            {
                if (!state.enabled)
                {
                    continue;
                }
                state.time += Time.deltaTime * state.speed;
                bool atEnd = state.speed >= 0f ? state.time >= state.length : state.time <= 0f;
                WrapMode mode = state.wrapMode;
                if (atEnd && mode == WrapMode.ClampForever)
                {
                    state.time = Mathf.Clamp(state.time, 0f, state.length);
                }
                else if (atEnd && mode != WrapMode.Loop && mode != WrapMode.PingPong)
                {
                    state.enabled = false;
                    state.time = 0f;
                }
            }
        }
    }
}
