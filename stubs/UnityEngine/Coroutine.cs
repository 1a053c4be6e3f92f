// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested), advanced by the frame step.
    /// yield null waits one frame, WaitForSeconds its time, a yielded Coroutine until that one ends.
    /// </summary>
    public class Coroutine
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private double resumeAt;
        private Coroutine waitFor;
        private int lastFrame;
        private bool done;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            running.Add(c);
            c.Advance();
            return c;
        }

        internal static void Stop(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running.FindAll(match))
            {
                c.done = true;
                running.Remove(c);
            }
        }

        internal static void StopAll(Behaviour owner)
        {
            Stop(c => ReferenceEquals(c.owner, owner));
        }

        internal static void Clear()
        {
            running.Clear();
        }

        /// <summary>Resumes every coroutine whose wait is over (each at most once a frame).</summary>
        internal static void RunDue()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done || c.lastFrame == Time.frameCount)
                {
                    continue;
                }
                if (c.owner.destroyed)
                {
                    Stop(x => x == c);
                }
                else if ((c.waitFor == null || c.waitFor.done) && c.resumeAt <= EngineHost.clock + EngineHost.TimeEpsilon)
                {
                    c.waitFor = null;
                    c.Advance();
                }
            }
        }

        private void Advance()
        {
            lastFrame = Time.frameCount;
            while (stack.Count > 0 && !done)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (yielded is WaitForSeconds wait)
                {
                    resumeAt = EngineHost.clock + wait.seconds;
                }
                waitFor = yielded as Coroutine;
                return;
            }
            done = true;
            running.Remove(this);
        }
    }
}
