// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.

namespace DG.Tweening
{
    /// <summary>
    /// Control of a tween: kill, state, play and pause.
    /// </summary>
    public static class TweenExtensions
    {
        /// <summary>
        /// Kills the tween (nothing for null); complete first sends a finite one to its end and calls OnComplete.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null && t.active)
            {
                t.Despawn(complete);
            }
        }

        public static bool IsActive(this Tween t)
        {
            return t.active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t.active && t.playing && !t.completed;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }
    }
}
