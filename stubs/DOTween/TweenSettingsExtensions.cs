// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.

namespace DG.Tweening
{
    /// <summary>
    /// Settings of a tween (chainable) and the building of sequences.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>
        /// Number of loops; -1 loops until killed.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>
        /// Called once when the tween starts, after its delay.
        /// </summary>
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            return s.Add(t, false);
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            return s.Add(t, true);
        }
    }
}
