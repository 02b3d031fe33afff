// Stand-in for DOTween's core (DG.Tweening: Tween, Tweener, DOTween, TweenCallback, Ease, LoopType, PathType,
// PathMode): a tween moves its value to the end over its duration (after its delay), one step per frame, driven by
// one hidden runner object (made at first use, kept across scenes) with Time.deltaTime; at the end it sets the end
// value and calls OnComplete once. Loops: a finite count completes after its loops, -1 never completes. Eases are
// not applied (linear). A tween whose target object was destroyed is dropped without completing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InCirc,
        OutCirc,
        InOutCirc,
        InExpo,
        OutExpo,
        InOutExpo,
        InBack,
        OutBack,
        InOutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum PathMode
    {
        Ignore,
        Full3D,
        TopDown2D,
        Sidescroller2D
    }

    public abstract class Tween
    {
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.Unset;
        internal TweenCallback onComplete;
        internal bool isPaused;

        /// <summary>The object the tween works on; when it is destroyed the tween is dropped.</summary>
        internal UnityEngine.Object target;
        private readonly bool hasTarget;

        private bool started;
        private float elapsed;

        internal Tween(UnityEngine.Object target, float duration)
        {
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
            this.duration = duration;
            DOTween.Add(this);
        }

        /// <summary>Reads the start value (when the delay is over).</summary>
        internal abstract void Startup();

        /// <summary>Sets the value at a position 0..1 between start and end.</summary>
        internal abstract void Apply(float position);

        /// <summary>One frame; false once the tween is over (completed or dropped).</summary>
        internal bool Advance(float dt)
        {
            if (hasTarget && target == null)
            {
                return false;
            }
            if (isPaused)
            {
                return true;
            }
            elapsed += dt;
            if (elapsed < delay)
            {
                return true;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            float time = elapsed - delay;
            bool done = loops >= 0 && (duration <= 0f || time >= duration * loops);
            if (done)
            {
                bool backwards = loopType == LoopType.Yoyo && loops % 2 == 0;
                Apply(backwards ? 0f : 1f);
                if (onComplete != null)
                {
                    onComplete();
                }
                return false;
            }
            int loop = duration > 0f ? (int)(time / duration) : 0;
            float position = duration > 0f ? time / duration - loop : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                position = 1f - position;
            }
            Apply(position);
            return true;
        }
    }

    /// <summary>A tween between a start value read when it starts and an end value.</summary>
    public class Tweener : Tween
    {
        private readonly Action startup;
        private readonly Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
            : base(target, duration)
        {
            this.startup = startup;
            this.apply = apply;
        }

        internal override void Startup()
        {
            startup();
        }

        internal override void Apply(float position)
        {
            apply(position);
        }
    }

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public static class DOTween
    {
        private static readonly List<Tween> live = new List<Tween>();

        private static DOTweenComponent runner;

        internal static void Add(Tween tween)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            live.Add(tween);
        }

        /// <summary>Advances every live tween by one frame (the runner's Update).</summary>
        internal static void Step(float dt)
        {
            foreach (Tween tween in live.ToArray())
            {
                bool running;
                try
                {
                    running = tween.Advance(dt);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    running = false;
                }
                if (!running)
                {
                    live.Remove(tween);
                }
            }
        }

        /// <summary>Pauses every live tween; returns how many.</summary>
        public static int PauseAll()
        {
            int count = 0;
            foreach (Tween tween in live)
            {
                if (!tween.isPaused)
                {
                    tween.isPaused = true;
                    count++;
                }
            }
            return count;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(TargetOf(setter), duration, () => start = getter(), p => setter(start + (endValue - start) * p));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(TargetOf(setter), duration, () => start = getter(), p => setter(start + (endValue - start) * p));
        }

        /// <summary>The script or object a setter lambda belongs to, if any: the tween goes with it.</summary>
        private static UnityEngine.Object TargetOf(Delegate setter)
        {
            return setter.Target as UnityEngine.Object;
        }
    }

    /// <summary>The hidden runner: its Update advances the tweens.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }
}
