// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens of a Transform (target = that transform), and DOKill of a component's tweens.
    /// </summary>
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Kills the live tweens whose target is this component (complete first sends them to their end);
        /// returns how many.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            int killed = 0;
            foreach (Tween tween in DOTween.Live.ToArray())
            {
                if (ReferenceEquals(tween.target, target) && tween.active)
                {
                    tween.Despawn(complete);
                    killed++;
                }
            }
            return killed;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return k => target.position = from + (endValue - from) * k;
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.position.y;
                return k =>
                {
                    Vector3 p = target.position;
                    p.y = from + (endValue - from) * k;
                    target.position = p;
                };
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return k => target.localPosition = from + (endValue - from) * k;
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.x;
                return k =>
                {
                    Vector3 p = target.localPosition;
                    p.x = from + (endValue - from) * k;
                    target.localPosition = p;
                };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.y;
                return k =>
                {
                    Vector3 p = target.localPosition;
                    p.y = from + (endValue - from) * k;
                    target.localPosition = p;
                };
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotate(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, RotateMode.Fast);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, mode);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return k => target.localScale = from + (endValue - from) * k;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Moves to endValue in a straight line (linear) while hopping numJumps times (at least once)
        /// jumpPower high; a sequence targeting the transform.
        /// </summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // The snapping argument is ignored in this stub, so the position is never rounded,
            // unlike DOTween, where snapping set to true rounds the tweened values to whole
            // numbers.
            int jumps = Math.Max(numJumps, 1);
            Tweener move = new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return k =>
                {
                    float hop = k * jumps % 1f;
                    target.position = from + (endValue - from) * k + new Vector3(0f, jumpPower * 4f * hop * (1f - hop), 0f);
                };
            }).SetEase(Ease.Linear);
            Sequence jump = DOTween.Sequence().Append(move);
            jump.target = target;
            return jump;
        }

        /// <summary>
        /// Moves along a Catmull-Rom curve from the current position through the path's points.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode)
        {
            return new Tweener(target, duration, () =>
            {
                List<Vector3> points = new List<Vector3> { target.position };
                points.AddRange(path);
                return k => target.position = CatmullRom(points, k);
            });
        }

        private static Tweener Rotate(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, RotateMode mode)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = get();
                Vector3 delta = mode == RotateMode.LocalAxisAdd ? endValue : endValue - from;
                if (mode == RotateMode.Fast)
                {
                    delta = new Vector3(Shortest(delta.x), Shortest(delta.y), Shortest(delta.z));
                }
                return k => set(from + delta * k);
            });
        }

        /// <summary>
        /// An angle difference brought into -180..180.
        /// </summary>
        private static float Shortest(float angle)
        {
            angle %= 360f;
            return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
        }

        private static Vector3 CatmullRom(List<Vector3> p, float k)
        {
            int last = p.Count - 1;
            // Time is split evenly by point index: with the start and three path points (last =
            // 3), k = 0.5 gives s = 1.5, so segment 1 at u = 0.5. Each segment therefore takes a
            // third of the duration however long it is, and the speed changes between segments,
            // unlike DOTween, which by default moves at an even speed along the whole path.
            float s = k * last;
            int i = Math.Min((int)s, last - 1);
            float u = s - i;
            Vector3 a = p[Math.Max(i - 1, 0)], b = p[i], c = p[i + 1], d = p[Math.Min(i + 2, last)];
            return (b * 2f + (c - a) * u + (a * 2f - b * 5f + c * 4f - d) * (u * u) + (b * 3f - a - c * 3f + d) * (u * u * u)) * 0.5f;
        }
    }
}
