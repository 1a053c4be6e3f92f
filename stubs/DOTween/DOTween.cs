// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Creates tweens and sequences and keeps the live ones, advanced by a hidden TweenRunner object.
    /// </summary>
    public static class DOTween
    {
        internal static readonly List<Tween> Live = new List<Tween>();
        private static TweenRunner runner;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(null, duration, () => k => setter(startValue + (endValue - startValue) * k));
        }

        /// <summary>
        /// Registers a new tween; (re)creates the runner object when there is none (first use, or after
        /// the host destroyed everything, which also ends the tweens of before).
        /// </summary>
        internal static void Add(Tween tween)
        {
            if (!runner)
            {
                Live.Clear();
                GameObject host = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(host);
                runner = host.AddComponent<TweenRunner>();
            }
            Live.Add(tween);
        }
    }
}
