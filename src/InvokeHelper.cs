using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Delayed calls from anywhere: each runs as a coroutine of a hidden runner object of the scene
/// (made when first needed) and returns a handle that CancelInvoke takes.
/// </summary>
public static class InvokeHelper
{
    private static MonoBehaviour runner;

    public static IEnumerator Invoke(Action action, float delay)
    {
        DelayedCall call = new DelayedCall(action, delay);
        Runner().StartCoroutine(call);
        return call;
    }

    public static IEnumerator Invoke<T>(Action<T> action, T arg, float delay)
    {
        return Invoke(() => action(arg), delay);
    }

    /// <summary>
    /// Stops the call from running; a null handle or one already run is ignored.
    /// </summary>
    public static void CancelInvoke(IEnumerator invoke)
    {
        if (invoke is DelayedCall call)
        {
            call.Cancelled = true;
        }
    }

    private static MonoBehaviour Runner()
    {
        if (!runner)
        {
            runner = new GameObject("InvokeHelper").AddComponent<InvokeRunner>();
        }
        return runner;
    }

    /// <summary>
    /// Waits the delay, then calls the action unless cancelled.
    /// </summary>
    private sealed class DelayedCall : IEnumerator
    {
        private readonly Action action;
        private readonly float delay;
        private bool waited;

        public DelayedCall(Action action, float delay)
        {
            this.action = action;
            this.delay = delay;
        }

        public bool Cancelled { get; set; }

        public object Current { get; private set; }

        public bool MoveNext()
        {
            if (Cancelled)
            {
                return false;
            }
            if (!waited)
            {
                waited = true;
                Current = new WaitForSeconds(delay);
                return true;
            }
            action();
            return false;
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// The hidden behaviour the delayed calls run on.
    /// </summary>
    private sealed class InvokeRunner : MonoBehaviour
    {
    }
}
