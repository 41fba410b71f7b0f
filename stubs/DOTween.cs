// Stand-in for DOTween: tweens that advance with the engine's frames. Not the DOTween library; only
// the members the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
        OutQuart
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public abstract class Tween
    {
        internal Component target;
        internal float duration;
        internal double elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onUpdate, onComplete;
        internal Action begin;
        internal Action<float> apply;
        internal bool started, paused, killed;

        internal static float Evaluate(Ease ease, float t) => ease switch
        {
            Ease.Linear => t,
            Ease.OutQuart => 1 - (float)Math.Pow(1 - t, 4),
            _ => 1 - (1 - t) * (1 - t)
        };
    }

    public abstract class Tweener : Tween
    {
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween, Component target, float duration, Action begin, Action<float> apply) where T : Tween
        {
            tween.target = target;
            tween.duration = duration;
            tween.begin = begin;
            tween.apply = apply;
            tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// One frame: each live tween takes its start value on its first step, moves on by the frame's
        /// time, calls OnUpdate, and at its end OnComplete. A destroyed target's tweens die.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (Tween tween in tweens.ToList())
            {
                if (tween.killed || tween.paused)
                    continue;
                if (Engine.IsDestroyed(tween.target))
                {
                    tween.killed = true;
                    continue;
                }
                if (!tween.started)
                {
                    tween.started = true;
                    tween.begin?.Invoke();
                }
                tween.elapsed += deltaTime;
                bool done = tween.elapsed >= tween.duration - 1e-6;
                tween.apply(Tween.Evaluate(tween.ease, done ? 1f : (float)(tween.elapsed / tween.duration)));
                tween.onUpdate?.Invoke();
                if (done && !tween.killed)
                {
                    tween.killed = true;
                    tween.onComplete?.Invoke();
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static int Pause(Component target)
        {
            List<Tween> paused = tweens.Where(t => t.target == target && !t.killed).ToList();
            paused.ForEach(t => t.paused = true);
            return paused.Count;
        }

        internal static void KillAll() => tweens.Clear();
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween where it is; complete is false in every call.</summary>
        public static void Kill(this Tween t, bool complete = false) => t.killed = true;
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<float, float, FloatOptions> DOValue(this Slider target, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Add(new TweenerCore<float, float, FloatOptions>(), target, duration, () => from = target.value, k => target.value = from + (endValue - from) * k);
        }

        /// <summary>FastBeyond360 turns through the whole difference; Fast takes the short way round.</summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            float from = 0, by = 0;
            return DOTween.Add(new TweenerCore<Quaternion, Vector3, QuaternionOptions>(), target, duration, () =>
            {
                from = target.localEulerAngles.z;
                by = mode == RotateMode.FastBeyond360 ? endValue.z - from : Mathf.DeltaAngle(from, endValue.z);
            }, k => target.localEulerAngles = new Vector3(0, 0, from + by * k));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
            => Vector(target, duration, () => target.localScale, v => target.localScale = v, v => endValue);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
            => Vector(target, duration, () => target.localScale, v => target.localScale = v, v => new Vector3(v.x, endValue, v.z));

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
            => Vector(target, duration, () => target.position, v => target.position = v, v => endValue);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration)
            => Vector(target, duration, () => target.position, v => target.position = v, v => new Vector3(endValue, v.y, v.z));

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration)
            => Vector(target, duration, () => target.position, v => target.position = v, v => new Vector3(v.x, endValue, v.z));

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration)
            => Vector(target, duration, () => target.localPosition, v => target.localPosition = v, v => new Vector3(endValue, v.y, v.z));

        /// <summary>Moves by the offset, adding to whatever else moves the target at the same time.</summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            Vector3 done = Vector3.zero;
            return DOTween.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration, null, k =>
            {
                target.position += byValue * k - done;
                done = byValue * k;
            });
        }

        public static int DOPause(this Component target) => DOTween.Pause(target);

        private static TweenerCore<Vector3, Vector3, VectorOptions> Vector(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            Vector3 from = Vector3.zero, to = Vector3.zero;
            return DOTween.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration, () =>
            {
                from = get();
                to = end(from);
            }, k => set(Vector3.LerpUnclamped(from, to, k)));
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct QuaternionOptions
    {
    }
}
