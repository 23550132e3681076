// Stand-in for DOTween's entry point (Demigiant DOTween): DOTween.Init / Sequence / To / Kill, the
// ease, path and rotation enums and the callback delegates. Tweens run on the engine stand-in's
// simulated clock: the Engine calls Update once a frame (after Update and the coroutines) and Reset
// kills them all.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only ten eases exist in this stub; DOTween's Ease also has Unset, InOutSine, the other In,
    /// Out and InOut curves and the Flash types.
    /// </summary>
    public enum Ease
    {
        Linear,
        InSine,
        OutQuad,
        InCubic,
        OutCubic,
        InExpo,
        OutExpo,
        InBack,
        OutBack,
        OutBounce
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum PathMode
    {
        Full3D,
        TopDown2D
    }

    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd and LocalAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public static class DOTween
    {
        // The running top-level tweens (those nested in a sequence are driven by it).
        private static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.TweenUpdate = Update;
            Engine.TweenReset = Clear;
        }

        /// <summary>
        /// Does nothing and returns nothing in this stub; DOTween's Init sets up its tween engine
        /// and returns an object for further settings.
        /// </summary>
        public static void Init()
        {
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return To<float, FloatOptions>(null, getter, setter, duration, start => f => start + (endValue - start) * f);
        }

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return To<int, NoOptions>(null, getter, setter, duration, start => f => (int)Math.Round(start + (endValue - start) * f));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return To<Vector2, VectorOptions>(null, getter, setter, duration, start => f => start + (endValue - start) * f);
        }

        /// <summary>Kills the running tweens whose id or target is targetOrId (completing them first if asked); returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            List<Tween> matching = tweens.Where(t => t.active && (Equals(t.id, targetOrId) || Equals(t.target, targetOrId))).ToList();
            foreach (Tween t in matching)
            {
                if (complete)
                {
                    t.Complete();
                }
                t.active = false;
            }
            tweens.RemoveAll(t => !t.active);
            return matching.Count;
        }

        internal static TweenerCore<T, T, TOptions> To<T, TOptions>(object target, DOGetter<T> getter, DOSetter<T> setter, float duration, Func<T, Func<float, T>> from)
        {
            return new TweenerCore<T, T, TOptions>(target, getter, setter, duration, from);
        }

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        private static void Update()
        {
            foreach (Tween t in tweens.ToList())
            {
                if (!t.active || t.parent != null)
                {
                    continue;
                }
                try
                {
                    t.Advance((t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime) * t.timeScale);
                }
                catch (Exception e)
                {
                    t.active = false;
                    Engine.LogException(e);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        private static void Clear()
        {
            foreach (Tween t in tweens)
            {
                t.active = false;
            }
            tweens.Clear();
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
            }
        }

        // The usual ease curves over 0..1; both ends are exact.
        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f || t >= 1f)
            {
                return t <= 0f ? 0f : 1f;
            }
            const float back = 1.70158f;
            float u = 1f - t;
            switch (ease)
            {
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutQuad:
                    return 1f - u * u;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return 1f - u * u * u;
                case Ease.InExpo:
                    return (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo:
                    return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InBack:
                    return t * t * ((back + 1f) * t - back);
                case Ease.OutBack:
                    return 1f - u * u * ((back + 1f) * u - back);
                case Ease.OutBounce:
                    return Bounce(t);
                default:
                    return t;
            }
        }

        private static float Bounce(float t)
        {
            if (t < 1f / 2.75f)
            {
                return 7.5625f * t * t;
            }
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
