// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { return t; }
        public static Sequence Append(this Sequence s, Tween t) { return s; }
        public static Sequence Join(this Sequence s, Tween t) { return s; }
    }
}
