// Stand-in for DOTween's extension methods: ShortcutExtensions (Transform moves, scales, rotations, path and
// shakes; a shake ends back at its start value) and TweenSettingsExtensions (OnComplete, SetEase, SetDelay,
// SetLoops).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static readonly System.Random shakeRandom = new System.Random();

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, 0, endValue, () => target.localPosition, v => target.localPosition = v);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, 1, endValue, () => target.localPosition, v => target.localPosition = v);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Move(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, 0, endValue, () => target.localScale, v => target.localScale = v);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, 1, endValue, () => target.localScale, v => target.localScale = v);
        }

        /// <summary>Turns to the Euler angles the shortest way round each axis.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            Vector3 change = Vector3.zero;
            return new Tweener(target, duration,
                () =>
                {
                    start = target.rotation.eulerAngles;
                    change = new Vector3(Turn(endValue.x - start.x), Turn(endValue.y - start.y), Turn(endValue.z - start.z));
                },
                p =>
                {
                    Vector3 e = start + change * p;
                    target.rotation = Quaternion.Euler(e.x, e.y, e.z);
                });
        }

        /// <summary>Moves through the waypoints in straight lines, at an even speed, from where the object is.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            Vector3[] points = null;
            float[] lengths = null;
            float total = 0f;
            return new Tweener(target, duration,
                () =>
                {
                    points = new Vector3[path.Length + 1];
                    points[0] = target.position;
                    Array.Copy(path, 0, points, 1, path.Length);
                    lengths = new float[path.Length];
                    for (int i = 0; i < path.Length; i++)
                    {
                        lengths[i] = Vector3.Distance(points[i], points[i + 1]);
                        total += lengths[i];
                    }
                },
                p =>
                {
                    float along = p * total;
                    for (int i = 0; i < lengths.Length; i++)
                    {
                        if (along <= lengths[i] || i == lengths.Length - 1)
                        {
                            float f = lengths[i] > 0f ? Mathf.Clamp(along / lengths[i], 0f, 1f) : 1f;
                            target.position = points[i] + (points[i + 1] - points[i]) * f;
                            return;
                        }
                        along -= lengths[i];
                    }
                });
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f)
        {
            return DOShakeRotation(target, duration, new Vector3(strength, strength, strength), vibrato, randomness);
        }

        /// <summary>Random turns that fade out; it ends at the start rotation.</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration,
                () => start = target.localEulerAngles,
                p => target.localEulerAngles = p >= 1f ? start : start + Shake(strength, 1f - p));
        }

        /// <summary>Random scale changes that fade out; it ends at the start scale.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f)
        {
            Vector3 start = Vector3.one;
            return new Tweener(target, duration,
                () => start = target.localScale,
                p => target.localScale = p >= 1f ? start : start + Shake(new Vector3(strength, strength, strength), 1f - p));
        }

        private static Vector3 Shake(Vector3 strength, float amount)
        {
            return new Vector3(
                strength.x * amount * (float)(shakeRandom.NextDouble() * 2 - 1),
                strength.y * amount * (float)(shakeRandom.NextDouble() * 2 - 1),
                strength.z * amount * (float)(shakeRandom.NextDouble() * 2 - 1));
        }

        private static float Turn(float degrees)
        {
            degrees %= 360f;
            return degrees > 180f ? degrees - 360f : degrees < -180f ? degrees + 360f : degrees;
        }

        private static Tweener Move(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = get(), p => set(start + (end - start) * p));
        }

        /// <summary>Tweens one axis (0 x, 1 y) of a vector, leaving the others as they are at each step.</summary>
        private static Tweener Axis(Transform target, float duration, int axis, float end, Func<Vector3> get, Action<Vector3> set)
        {
            float start = 0f;
            return new Tweener(target, duration,
                () => start = axis == 0 ? get().x : get().y,
                p =>
                {
                    Vector3 v = get();
                    float value = start + (end - start) * p;
                    if (axis == 0)
                    {
                        v.x = value;
                    }
                    else
                    {
                        v.y = value;
                    }
                    set(v);
                });
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Called once when the tween completes.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Kept, not applied: tweens move linearly.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>How many times to play (-1: forever, never completing) and how each loop runs.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
    }
}
