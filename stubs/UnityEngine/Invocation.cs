// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A pending MonoBehaviour.Invoke / InvokeRepeating; the frame step calls the due ones.
    /// </summary>
    internal class Invocation
    {
        private static readonly List<Invocation> pending = new List<Invocation>();

        private MonoBehaviour owner;
        private string methodName;
        private double due;
        private float repeatRate;

        internal static void Add(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            pending.Add(new Invocation { owner = owner, methodName = methodName, due = EngineHost.clock + time, repeatRate = repeatRate });
        }

        internal static void Cancel(MonoBehaviour owner, string methodName)
        {
            pending.RemoveAll(i => ReferenceEquals(i.owner, owner) && (methodName == null || i.methodName == methodName));
        }

        internal static bool Pending(MonoBehaviour owner, string methodName)
        {
            return pending.Exists(i => ReferenceEquals(i.owner, owner) && (methodName == null || i.methodName == methodName));
        }

        internal static void Clear()
        {
            pending.Clear();
        }

        /// <summary>Calls every due invocation once; repeating ones are rescheduled, others dropped.</summary>
        internal static void RunDue()
        {
            foreach (Invocation invocation in pending.ToArray())
            {
                if (!pending.Contains(invocation) || invocation.due > EngineHost.clock + EngineHost.TimeEpsilon)
                {
                    continue;
                }
                if (invocation.owner.destroyed || invocation.repeatRate <= 0f)
                {
                    pending.Remove(invocation);
                }
                else
                {
                    invocation.due += invocation.repeatRate;
                }
                if (!invocation.owner.destroyed)
                {
                    invocation.owner.Send(invocation.methodName);
                }
            }
        }
    }
}
