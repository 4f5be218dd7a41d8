// A small working replacement for the DOTween library (only what this game calls); it is not DOTween itself.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Unlike DOTween's DOLocalMoveY, DOMoveX and DOMoveY, these three take no optional
        /// snapping argument.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Move(target, endValue, duration, () => target.localPosition, p => target.localPosition = p, false);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Move(target, endValue, duration, () => target.position, p => target.position = p, true);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Move(target, endValue, duration, () => target.position, p => target.position = p, false);
        }

        // Moves one axis of a position, x or y, from where it is when the tween starts.
        static Tweener Move(Transform target, float endValue, float duration, Func<Vector3> get, Action<Vector3> set, bool x)
        {
            float start = 0;
            return DOTween.To(target,
                () => start = x ? get().x : get().y,
                f =>
                {
                    Vector3 p = get();
                    if (x) p.x = start + (endValue - start) * f;
                    else p.y = start + (endValue - start) * f;
                    set(p);
                },
                duration);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color start = Color.white;
            return DOTween.To(target,
                () => start = target.color,
                f => target.color = Color.Lerp(start, endValue, f),
                duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null) return t;
            if (loops < -1) loops = -1;
            if (loops == 0) loops = 1;
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && !t.isKilled) t.isPlaying = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && !t.isKilled) t.isPlaying = true;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s == null || s.isKilled || t == null || t.isKilled || t.inSequence) return s;
            DOTweenComponent.Remove(t);
            t.inSequence = true;
            if (t.loops == -1) t.loops = 1;
            s.Add(new Sequence.Item { tween = t });
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s == null || s.isKilled) return s;
            s.Add(new Sequence.Item { interval = interval });
            return s;
        }
    }
}
