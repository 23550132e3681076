// Stand-in for DOTween's tweens (Demigiant DOTween): Tween (time, ease, loops, id, callbacks),
// Tweener / TweenerCore (a value moved from its value at start to an end value along the ease),
// Sequence (a timeline of nested tweens, intervals and callbacks), the path a DOPath tween follows
// and the plugin option types that appear in the tweens' types.
using System;
using System.Collections.Generic;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        private const float Epsilon = 1e-4f;

        public float timeScale = 1f;

        internal object id;
        internal object target;
        internal Ease ease;
        internal int loops = 1;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal Sequence parent;
        internal bool active = true;
        internal float duration;
        private float elapsed;
        private int completedLoops;
        private bool started;

        protected Tween(Ease ease)
        {
            this.ease = ease;
            DOTween.Add(this);
        }

        internal Tween Root
        {
            get { return parent == null ? this : parent.Root; }
        }

        /// <summary>A top-level tween moves on by dt: loops restart, the last one completes it.</summary>
        internal void Advance(float dt)
        {
            elapsed += dt;
            while (active)
            {
                bool loopEnds = elapsed >= duration - Epsilon;
                Goto(loopEnds ? duration : elapsed);
                if (!active || !loopEnds)
                {
                    return;
                }
                completedLoops++;
                if ((loops >= 0 && completedLoops >= loops) || duration <= 0f)
                {
                    DOTween.Call(onComplete);
                    active = false;
                    return;
                }
                elapsed -= duration;
                Rewind();
            }
        }

        /// <summary>Goes to the end at once, firing what lies on the way and OnComplete.</summary>
        internal void Complete()
        {
            if (active)
            {
                Goto(duration);
                DOTween.Call(onComplete);
            }
        }

        /// <summary>Puts the tween at the given time of its loop; the first time, it takes its start values.</summary>
        internal void Goto(float time)
        {
            if (target is UnityEngine.Object o && !o)
            {
                Root.active = false;
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            Apply(duration > 0f ? DOTween.Evaluate(ease, time / duration) : 1f);
            if (Root.active)
            {
                DOTween.Call(onUpdate);
            }
        }

        internal static bool Reached(float time, float end)
        {
            return time >= end - Epsilon;
        }

        protected virtual void Startup()
        {
        }

        protected abstract void Apply(float easedFraction);

        internal virtual void Rewind()
        {
        }
    }

    public abstract class Tweener : Tween
    {
        /// <summary>
        /// Every tweener starts with OutQuad here, fixed in code; real DOTween gives a new tweener
        /// the current value of DOTween.defaultEaseType, which is OutQuad unless the game changes
        /// it.
        /// </summary>
        protected Tweener() : base(Ease.OutQuad)
        {
        }
    }

    public class Sequence : Tween
    {
        private class Entry
        {
            public float time;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        private readonly List<Entry> entries = new List<Entry>();
        private float lastPosition = -1f;

        internal Sequence() : base(Ease.Linear)
        {
        }

        internal void Add(float time, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                DOTween.Remove(tween);
                tween.parent = this;
            }
            var entry = new Entry { time = time, tween = tween, callback = callback };
            entries.Insert(entries.FindLastIndex(e => e.time <= time) + 1, entry);
            duration = Math.Max(duration, time + (tween != null ? tween.duration : 0f));
        }

        protected override void Apply(float easedFraction)
        {
            float position = easedFraction * duration;
            foreach (Entry e in entries)
            {
                if (e.callback != null)
                {
                    if (!Reached(lastPosition, e.time) && Reached(position, e.time))
                    {
                        DOTween.Call(e.callback);
                    }
                }
                else if (!e.done && Reached(position, e.time))
                {
                    float local = Math.Max(0f, position - e.time);
                    e.done = Reached(local, e.tween.duration);
                    e.tween.Goto(e.done ? e.tween.duration : local);
                    if (e.done && Root.active)
                    {
                        DOTween.Call(e.tween.onComplete);
                    }
                }
                if (!Root.active)
                {
                    return;
                }
            }
            lastPosition = position;
        }

        internal override void Rewind()
        {
            lastPosition = -1f;
            foreach (Entry e in entries)
            {
                e.done = false;
                e.tween?.Rewind();
            }
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>
    /// T2 and TPlugOptions only shape the type here: no start, end or change value and no
    /// plugOptions are kept, and the whole motion comes from the from function, whereas DOTween's
    /// TweenerCore exposes startValue, endValue, changeValue and plugOptions as public fields.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        private readonly DOGetter<T1> getter;
        private readonly DOSetter<T1> setter;
        private readonly Func<T1, Func<float, T1>> from;
        private Func<float, T1> valueAt;

        // from: given the value at start, the value at each eased fraction of the way.
        internal TweenerCore(object target, DOGetter<T1> getter, DOSetter<T1> setter, float duration, Func<T1, Func<float, T1>> from)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.duration = duration;
            this.from = from;
        }

        protected override void Startup()
        {
            valueAt = from(getter());
        }

        protected override void Apply(float easedFraction)
        {
            setter(valueAt(easedFraction));
        }
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>The waypoints of a DOPath tween, from the position at start; followed in straight
    /// segments at even speed (a CatmullRom path is taken as its polyline).</summary>
    public class Path
    {
        private readonly List<Vector3> points = new List<Vector3>();
        private readonly List<float> distances = new List<float>();

        internal Path(Vector3 start, Vector3[] waypoints)
        {
            points.Add(start);
            points.AddRange(waypoints);
            float total = 0f;
            distances.Add(0f);
            for (int i = 1; i < points.Count; i++)
            {
                total += (points[i] - points[i - 1]).magnitude;
                distances.Add(total);
            }
        }

        internal Vector3 PointAt(float fraction)
        {
            float total = distances[distances.Count - 1];
            float d = Mathf.Clamp01(fraction) * total;
            for (int i = 1; i < points.Count; i++)
            {
                float length = distances[i] - distances[i - 1];
                if (d <= distances[i] && length > 0f)
                {
                    return points[i - 1] + (points[i] - points[i - 1]) * ((d - distances[i - 1]) / length);
                }
            }
            return points[points.Count - 1];
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// FloatOptions, VectorOptions, ColorOptions, QuaternionOptions and PathOptions are empty here,
    /// while DOTween's carry settings such as snapping, axis constraints, alpha only, rotate mode
    /// and path options; NoOptions is empty in both.
    /// </summary>
    public struct FloatOptions
    {
    }

    public struct NoOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct ColorOptions
    {
    }

    public struct QuaternionOptions
    {
    }

    public struct PathOptions
    {
    }
}
