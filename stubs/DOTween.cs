// Stand-in for DOTween (DG.Tweening): sequences of linear tweens over game time, advanced once a frame
// by the engine loop. Append plays steps one after another, Join and Insert alongside; OnStart fires
// as a step begins, OnComplete as it ends. A sequence takes steps only until it starts playing, on the
// next frame; once killed, or done with its steps, it is dead and ignores any step added to it.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;

        /// <summary>
        /// Takes the start value when the step begins.
        /// </summary>
        internal Action Begin;

        internal Action<float> Apply;
    }

    public class Tweener : Tween
    {
        internal static T Make<T, TValue>(T tweener, Func<TValue> getter, Action<TValue> setter, TValue endValue, float duration,
            Func<TValue, TValue, float, TValue> lerp) where T : Tweener
        {
            TValue startValue = default;
            tweener.duration = duration;
            tweener.Begin = () => startValue = getter();
            tweener.Apply = progress => setter(progress >= 1f ? endValue : lerp(startValue, endValue, progress));
            return tweener;
        }
    }

    public sealed class Sequence
    {
        class Step
        {
            public float start;
            public Tween tween;
            public bool started;
        }

        readonly List<Step> steps = new List<Step>();
        float elapsed;
        float end;
        float lastStart;
        bool locked;

        Sequence Add(float start, Tween tween)
        {
            if (locked)
            {
                return this;
            }

            steps.Add(new Step { start = start, tween = tween });
            lastStart = start;
            end = Math.Max(end, start + tween.duration);
            return this;
        }

        public Sequence Append(Tween tween) => Add(end, tween);

        public Sequence Join(Tween tween) => Add(lastStart, tween);

        public Sequence Insert(float atPosition, Tween tween) => Add(atPosition, tween);

        public Sequence Play() => this;

        public void Kill(bool complete = false)
        {
            locked = true;
            steps.Clear();
        }

        /// <summary>
        /// False once nothing is left to play.
        /// </summary>
        internal bool Tick(float deltaTime)
        {
            locked = true;
            elapsed += deltaTime;
            foreach (Step step in steps.ToArray())
            {
                if (!steps.Contains(step) || elapsed < step.start)
                {
                    continue;
                }

                if (!step.started)
                {
                    step.started = true;
                    step.tween.Begin();
                    step.tween.onStart?.Invoke();
                }

                float progress = step.tween.duration <= 0f ? 1f : Mathf.Clamp01((elapsed - step.start) / step.tween.duration);
                step.tween.Apply(progress);
                if (progress >= 1f && steps.Remove(step))
                {
                    step.tween.onComplete?.Invoke();
                }
            }
            return steps.Count > 0;
        }
    }

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public static class DOTween
    {
        static readonly List<Sequence> playing = new List<Sequence>();

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            playing.Add(sequence);
            return sequence;
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            Tweener.Make(new TweenerCore<Vector3, Vector3, VectorOptions>(), () => getter(), v => setter(v), endValue, duration, Vector3.LerpUnclamped);

        internal static void Tick(float deltaTime)
        {
            foreach (Sequence sequence in playing.ToArray())
            {
                if (!sequence.Tick(deltaTime))
                {
                    playing.Remove(sequence);
                }
            }
        }

        internal static void Clear() => playing.Clear();
    }

    public static class TweenSettingsExtensions
    {
        public static T OnStart<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onStart = action;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Make(new Tweener(), () => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.LerpUnclamped);

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            Tweener.Make(new Tweener(), () => target.rotation, q => target.rotation = q, endValue, duration, Quaternion.SlerpUnclamped);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Make(new Tweener(), () => target.localRotation, q => target.localRotation = q, Quaternion.Euler(endValue), duration, Quaternion.SlerpUnclamped);

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration) =>
            Tweener.Make(new Tweener(), () => target.fieldOfView, f => target.fieldOfView = f, endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Tweener DOFade(this AudioSource target, float endValue, float duration) =>
            Tweener.Make(new Tweener(), () => target.volume, f => target.volume = f, endValue, duration, (a, b, t) => a + (b - a) * t);
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct { }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
}
