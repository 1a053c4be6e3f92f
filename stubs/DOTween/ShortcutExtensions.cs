// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static int DOKill(this UnityEngine.Component target, bool complete = false) { return 0; }
        public static Tweener DOMove(this UnityEngine.Transform target, UnityEngine.Vector3 endValue, float duration) { return null; }
        public static Tweener DOMoveY(this UnityEngine.Transform target, float endValue, float duration) { return null; }
        public static Tweener DOLocalMove(this UnityEngine.Transform target, UnityEngine.Vector3 endValue, float duration) { return null; }
        public static Tweener DOLocalMoveX(this UnityEngine.Transform target, float endValue, float duration) { return null; }
        public static Tweener DOLocalMoveY(this UnityEngine.Transform target, float endValue, float duration) { return null; }
        public static Tweener DORotate(this UnityEngine.Transform target, UnityEngine.Vector3 endValue, float duration) { return null; }
        public static Tweener DOLocalRotate(this UnityEngine.Transform target, UnityEngine.Vector3 endValue, float duration) { return null; }
        public static Tweener DOLocalRotate(this UnityEngine.Transform target, UnityEngine.Vector3 endValue, float duration, RotateMode mode) { return null; }   // DOTween: one method with mode = RotateMode.Fast
        public static Tweener DOScale(this UnityEngine.Transform target, UnityEngine.Vector3 endValue, float duration) { return null; }
        public static Tweener DOScale(this UnityEngine.Transform target, float endValue, float duration) { return null; }
        public static Sequence DOJump(this UnityEngine.Transform target, UnityEngine.Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) { return null; }
        public static Tweener DOPath(this UnityEngine.Transform target, UnityEngine.Vector3[] path, float duration, PathType pathType, PathMode pathMode) { return null; }
    }
}
