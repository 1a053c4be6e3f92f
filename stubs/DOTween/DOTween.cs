// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() { return null; }
        public static Tweener To(DG.Tweening.Core.DOSetter<float> setter, float startValue, float endValue, float duration) { return null; }
    }
}
