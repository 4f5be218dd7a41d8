// A small working replacement for the DOTween library (only what this game calls); it is not DOTween itself.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = 0;
            return DOTween.To(target,
                () => start = target.localPosition.y,
                f => { Vector3 p = target.localPosition; p.y = start + (endValue - start) * f; target.localPosition = p; },
                duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            float start = 0;
            return DOTween.To(target,
                () => start = target.position.x,
                f => { Vector3 p = target.position; p.x = start + (endValue - start) * f; target.position = p; },
                duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float start = 0;
            return DOTween.To(target,
                () => start = target.position.y,
                f => { Vector3 p = target.position; p.y = start + (endValue - start) * f; target.position = p; },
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
