// Stand-in for DOTween's extension methods (Demigiant DOTween): the settings and sequence-building
// calls on tweens, and the shortcuts that tween the engine stand-in's own properties (transforms,
// cameras, rigidbodies, sprite renderers, UI graphics, canvas groups, rect transforms, layout elements).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetId<T>(this T t, object objectId) where T : Tween
        {
            t.id = objectId;
            return t;
        }

        /// <summary>Plays the tween this many times (-1: forever), each time from its start.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        /// <summary>True: the tween runs on unscaled time (it goes on while Time.timeScale is 0).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.duration, t, null);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(s.duration, null, callback);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t, null);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            s.Add(atPosition, null, callback);
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        #region Transform

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To<Vector3, VectorOptions>(target, () => target.position,
                v => target.position = new Vector3(v.x, target.position.y, target.position.z), duration,
                start => f => new Vector3(start.x + (endValue - start.x) * f, start.y, start.z));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To<Vector3, VectorOptions>(target, () => target.localPosition,
                v => target.localPosition = new Vector3(v.x, target.localPosition.y, target.localPosition.z), duration,
                start => f => new Vector3(start.x + (endValue - start.x) * f, start.y, start.z));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To<Vector3, VectorOptions>(target, () => target.localPosition,
                v => target.localPosition = new Vector3(target.localPosition.x, v.y, target.localPosition.z), duration,
                start => f => new Vector3(start.x, start.y + (endValue - start.y) * f, start.z));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotation(target, () => target.rotation, q => target.rotation = q, endValue, duration, mode);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotation(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, RotateMode.Fast);
        }

        /// <summary>Moves through the waypoints from the position at start (see Path).</summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution = 10)
        {
            // pathType, pathMode and resolution are not used by this stub. In DOTween, pathType
            // chooses straight segments (Linear) or a curve through the waypoints (CatmullRom),
            // and resolution sets how finely that curve is sampled.
            Vector3[] waypoints = (Vector3[])path.Clone();
            return new TweenerCore<Vector3, Path, PathOptions>(target, () => target.position, v => target.position = v, duration,
                start =>
                {
                    var p = new Path(start, waypoints);
                    return p.PointAt;
                });
        }

        /// <summary>The scale swings towards punch and back, vibrato times, fading out to the scale at start.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            // elasticity is not used here, so the swing always goes past the start scale in the
            // opposite direction too. DOTween does that only with elasticity 1; with 0 it swings
            // only between the start and the punch.
            return DOTween.To<Vector3, VectorOptions>(target, () => target.localScale, v => target.localScale = v, duration,
                start => f => start + punch * ((float)Math.Sin(f * vibrato * Math.PI) * (1f - f)));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        #endregion

        #region Camera, Rigidbody2D, SpriteRenderer

        public static TweenerCore<float, float, FloatOptions> DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return DOTween.To<float, FloatOptions>(target, () => target.orthographicSize, x => target.orthographicSize = x, duration,
                start => f => start + (endValue - start) * f);
        }

        /// <summary>The camera's position shakes around its position at start by up to strength, fading out.</summary>
        public static Tweener DOShakePosition(this Camera target, float duration, float strength, int vibrato, float randomness)
        {
            Transform t = target.transform;
            // randomness is not used here, so every shake follows the same sine and cosine path in
            // x and y. DOTween shakes in random directions spread by up to randomness degrees.
            return DOTween.To<Vector3, VectorOptions>(target, () => t.localPosition, v => t.localPosition = v, duration,
                start => f =>
                {
                    double angle = f * vibrato * 2 * Math.PI;
                    return start + new Vector3((float)Math.Sin(angle), (float)Math.Cos(angle * 0.7), 0f) * (strength * (1f - f));
                });
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOMove(this Rigidbody2D target, Vector2 endValue, float duration)
        {
            // Writes position directly in this stub, where DOTween moves the body with
            // Rigidbody2D.MovePosition.
            return Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.To<Color, ColorOptions>(target, () => target.color, c => target.color = c, duration,
                start => f => Lerp(start, endValue, f));
        }

        #endregion

        #region UI

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To<float, FloatOptions>(target, () => target.alpha, x => target.alpha = x, duration,
                start => f => start + (endValue - start) * f);
        }

        /// <summary>Only the alpha of the graphic's colour moves.</summary>
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To<Color, ColorOptions>(target, () => target.color,
                c => target.color = new Color(target.color.r, target.color.g, target.color.b, c.a), duration,
                start => f => new Color(start.r, start.g, start.b, start.a + (endValue - start.a) * f));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            // snapping is not used here; in DOTween, true rounds the tweened values to whole
            // numbers.
            return Vector(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return Vector(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOPreferredSize(this LayoutElement target, Vector2 endValue, float duration)
        {
            return Vector(target, () => new Vector2(target.preferredWidth, target.preferredHeight),
                v =>
                {
                    target.preferredWidth = v.x;
                    target.preferredHeight = v.y;
                }, endValue, duration);
        }

        #endregion

        private static TweenerCore<Vector3, Vector3, VectorOptions> Vector(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return DOTween.To<Vector3, VectorOptions>(target, getter, setter, duration, start => f => start + (endValue - start) * f);
        }

        private static TweenerCore<Vector2, Vector2, VectorOptions> Vector(object target, DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return DOTween.To<Vector2, VectorOptions>(target, getter, setter, duration, start => f => start + (endValue - start) * f);
        }

        // Euler angles from the rotation at start to endValue; Fast takes each angle's shortest way round.
        private static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotation(object target, DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, getter, setter, duration,
                start =>
                {
                    Vector3 from = start.eulerAngles;
                    Vector3 by = endValue - from;
                    if (mode == RotateMode.Fast)
                    {
                        by = new Vector3(Shortest(by.x), Shortest(by.y), Shortest(by.z));
                    }
                    return f =>
                    {
                        Vector3 v = from + by * f;
                        return Quaternion.Euler(v.x, v.y, v.z);
                    };
                });
        }

        private static float Shortest(float degrees)
        {
            degrees %= 360f;
            return degrees > 180f ? degrees - 360f : degrees < -180f ? degrees + 360f : degrees;
        }

        private static Color Lerp(Color a, Color b, float f)
        {
            return new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
        }
    }
}
