// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// Plays its tweens on one timeline: each appended after the previous ones, each joined beside the last one added.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> parts = new List<Tween>();
        private readonly List<float> starts = new List<float>();
        private float lastStart;
        private int lastLoop;

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Add(this);
        }

        /// <summary>
        /// Takes a tween out of the frame loop and places it at the end of the timeline, or beside the last one.
        /// </summary>
        internal Sequence Add(Tween tween, bool join)
        {
            DOTween.Live.Remove(tween);
            lastStart = join ? lastStart : duration;
            parts.Add(tween);
            starts.Add(lastStart);
            duration = Math.Max(duration, lastStart + tween.FullDuration);
            return this;
        }

        internal override void Render(float k, int loop)
        {
            if (loop != lastLoop)
            {
                foreach (Tween part in parts)
                {
                    part.Goto(float.PositiveInfinity);
                    part.completed = false;
                }
                lastLoop = loop;
            }
            for (int i = 0; i < parts.Count; i++)
            {
                parts[i].Goto(k * duration - starts[i]);
            }
        }
    }
}
