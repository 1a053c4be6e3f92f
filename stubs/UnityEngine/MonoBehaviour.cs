// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of the game's scripts: delayed calls by name (Invoke) and coroutines, run by the frame step.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield, then on with the frame steps; refused (null) on an inactive object, as in Unity.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartRoutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = FindMethod(GetType(), methodName);
            return StartRoutine((IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null), methodName);
        }

        private Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutine.Stop(c => ReferenceEquals(c.owner, this) && c.methodName == methodName);
        }

        /// <summary>Calls the method of that name (no parameters) after the given seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            Invocation.Add(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Invocation.Add(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            Invocation.Cancel(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Invocation.Pending(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
