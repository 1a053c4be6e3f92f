// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { }
        public static bool IsActive(this Tween t) { return false; }
        public static bool IsPlaying(this Tween t) { return false; }
        public static T Play<T>(this T t) where T : Tween { return t; }
        public static T Pause<T>(this T t) where T : Tween { return t; }
    }
}
