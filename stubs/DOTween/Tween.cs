// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// A timeline of duration seconds, played after its delay for its loops, rendered by the subclass.
    /// Top-level tweens advance in the frame loop; a tween added to a sequence is driven by it.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;
        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool completed;

        /// <summary>
        /// Seconds a top-level tween has played, its delay included.
        /// </summary>
        internal float elapsed;

        /// <summary>
        /// Delay plus all loops (infinite for endless loops).
        /// </summary>
        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : delay + duration * Math.Max(loops, 1); }
        }

        /// <summary>
        /// Moves the tween to a time since its start (delay included): reads its start values when the
        /// delay has passed, renders the loop it is in, and completes after the last loop.
        /// </summary>
        internal void Goto(float time)
        {
            if (completed || !active)
            {
                return;
            }
            if (target is UnityEngine.Object unityTarget && !unityTarget)
            {
                active = false;
                return;
            }
            float t = time - delay;
            if (t < 0f)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Begin();
                onStart?.Invoke();
            }
            int count = loops < 0 ? int.MaxValue : Math.Max(loops, 1);
            completed = loops >= 0 && t >= duration * count;
            int loop = duration > 0f ? (int)Math.Min((double)t / duration, count - 1) : 0;
            float k = completed || duration <= 0f ? 1f : t / duration - loop;
            Render(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - k : k, loop);
            if (completed)
            {
                onComplete?.Invoke();
            }
        }

        /// <summary>
        /// Kills the tween, first sending a finite one to its end (with OnComplete) when complete is true.
        /// </summary>
        internal void Despawn(bool complete)
        {
            if (complete && loops >= 0)
            {
                Goto(float.PositiveInfinity);
            }
            active = false;
            DOTween.Live.Remove(this);
        }

        internal virtual void Begin()
        {
        }

        /// <summary>
        /// Shows the timeline at k (0 start, 1 end) of the given loop.
        /// </summary>
        internal abstract void Render(float k, int loop);

        internal static float Evaluate(Ease ease, float k)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return k;
                case Ease.InOutQuad:
                    return k < 0.5f ? 2f * k * k : 1f - 2f * (1f - k) * (1f - k);
                case Ease.OutElastic:
                    return k <= 0f || k >= 1f ? k : (float)(Math.Pow(2, -10 * k) * Math.Sin((k * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                default:
                    return 1f - (1f - k) * (1f - k);
            }
        }
    }
}
