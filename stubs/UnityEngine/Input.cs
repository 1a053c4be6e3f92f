// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The touch screen: fingers pressed, moved and lifted by the host (EngineHost.PressFinger ...) are read
    /// in the following frame steps. A press shows as Began, then Moved or Stationary each frame; a lift shows
    /// as Ended in the frame after the press was seen at the latest.
    /// </summary>
    public static class Input
    {
        private class Finger
        {
            public int id;
            public Vector2 position;
            public Vector2 lastPosition;
            public bool seen;
            public bool lifted;
        }

        private static readonly List<Finger> fingers = new List<Finger>();
        private static Touch[] current = new Touch[0];

        public static int touchCount { get { return current.Length; } }

        public static Touch GetTouch(int index)
        {
            return current[index];
        }

        internal static void Press(int fingerId, Vector2 position)
        {
            fingers.Add(new Finger { id = fingerId, position = position, lastPosition = position });
        }

        internal static void Move(int fingerId, Vector2 position)
        {
            fingers.FindLast(f => f.id == fingerId).position = position;
        }

        internal static void Lift(int fingerId)
        {
            fingers.FindLast(f => f.id == fingerId).lifted = true;
        }

        internal static void Clear()
        {
            fingers.Clear();
            current = new Touch[0];
        }

        /// <summary>Makes this frame's touches from the fingers' state.</summary>
        internal static void Update()
        {
            List<Touch> touches = new List<Touch>();
            foreach (Finger f in fingers.ToArray())
            {
                TouchPhase phase;
                if (!f.seen)
                {
                    f.seen = true;
                    phase = TouchPhase.Began;
                }
                else if (f.lifted)
                {
                    fingers.Remove(f);
                    phase = TouchPhase.Ended;
                }
                else
                {
                    phase = f.position == f.lastPosition ? TouchPhase.Stationary : TouchPhase.Moved;
                }
                touches.Add(new Touch { fingerId = f.id, position = f.position, deltaPosition = f.position - f.lastPosition, phase = phase });
                f.lastPosition = f.position;
            }
            current = touches.ToArray();
        }
    }
}
