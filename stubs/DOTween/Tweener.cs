// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens one value: when it starts it reads the start value and gets a setter over the eased 0..1 position.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly Func<Action<float>> begin;
        private Action<float> apply;

        internal Tweener(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            DOTween.Add(this);
        }

        internal override void Begin()
        {
            apply = begin();
        }

        internal override void Render(float k, int loop)
        {
            apply(Evaluate(ease, k));
        }
    }
}
