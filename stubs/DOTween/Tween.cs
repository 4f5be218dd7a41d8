// A small working replacement for the DOTween library (only what this game calls); it is not DOTween itself.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween also has an Incremental loop type, which is absent here.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// Only two curves exist here, where DOTween has many; OutQuad is the default in both.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    public abstract class Tween
    {
        internal bool isPlaying = true;    // plays on creation unless paused
        internal bool isStarted;           // start value taken
        internal bool isComplete;
        internal bool isKilled;
        internal bool inSequence;
        internal bool autoKill = true;
        internal int loops = 1;            // -1 = forever
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal float duration;           // one loop
        internal float position;           // played time, all loops

        internal float FullDuration
        {
            get { return loops == -1 ? float.PositiveInfinity : duration * loops; }
        }

        internal abstract void Startup();
        internal abstract void Goto(float time);   // time inside one loop, 0..duration
        internal virtual bool TargetGone { get { return false; } }

        // Called by the driver every frame for top-level tweens.
        internal void Step(float dt)
        {
            if (isKilled || isComplete || !isPlaying) return;
            if (TargetGone) { Kill(); return; }
            position += dt;
            GotoFull(position);
            if (isComplete && autoKill) Kill();
        }

        // Puts the tween at a point of its whole play time, loops included.
        internal void GotoFull(float p)
        {
            if (!isStarted) { isStarted = true; Startup(); }
            float full = FullDuration;
            if (p > full) p = full;
            float t = p;
            if (duration > 0)
            {
                int loop = (int)(p / duration);
                t = p - loop * duration;
                if (p >= full && loop > 0 && t <= 0) { loop--; t = duration; }
                if (loopType == LoopType.Yoyo && loop % 2 == 1) t = duration - t;
            }
            Goto(t);
            if (p >= full)
            {
                if (!isComplete)
                {
                    isComplete = true;
                    if (onComplete != null) onComplete();
                }
            }
            else
            {
                isComplete = false;
            }
        }

        internal void Kill()
        {
            isKilled = true;
            DOTweenComponent.Remove(this);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Linear) return t;
            return -t * (t - 2);
        }
    }

    public class Tweener : Tween
    {
        internal UnityEngine.Object target;
        internal Action startup;
        internal Action<float> apply;   // takes the eased factor 0..1

        internal override bool TargetGone { get { return target == null; } }

        internal override void Startup()
        {
            if (target == null) return;
            startup();
        }

        internal override void Goto(float time)
        {
            if (target == null) return;
            float f = duration > 0 ? Evaluate(ease, time / duration) : 1f;
            apply(f);
        }
    }

    public class Sequence : Tween
    {
        // Each item is a tween, or an interval when tween is null.
        internal class Item
        {
            public Tween tween;
            public float interval;
            public float Length { get { return tween != null ? tween.FullDuration : interval; } }
        }

        internal List<Item> items = new List<Item>();

        internal override bool TargetGone
        {
            get
            {
                foreach (Item item in items)
                {
                    if (item.tween != null && item.tween.TargetGone) return true;
                }
                return false;
            }
        }

        internal void Add(Item item)
        {
            items.Add(item);
            duration += item.Length;
        }

        internal override void Startup()
        {
        }

        internal override void Goto(float time)
        {
            // Tweens reached are put at their point, in order.
            float start = 0;
            foreach (Item item in items)
            {
                if (time < start) break;
                if (item.tween != null) item.tween.GotoFull(Mathf.Min(time - start, item.Length));
                start += item.Length;
            }
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            DOTweenComponent.Add(s);
            return s;
        }

        /// <summary>
        /// Internal and built on start and apply actions, unlike DOTween's public To, which takes a
        /// getter, a setter, an end value and a duration.
        /// </summary>
        internal static Tweener To(UnityEngine.Object target, Action startup, Action<float> apply, float duration)
        {
            Tweener t = new Tweener();
            t.target = target;
            t.startup = startup;
            t.apply = apply;
            t.duration = duration;
            DOTweenComponent.Add(t);
            return t;
        }
    }

    // Lives on the hidden "[DOTween]" object and moves every live top-level tween each frame.
    internal class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                instance = go.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            if (instance != null) instance.tweens.Remove(t);
        }

        void Update()
        {
            float dt = Time.deltaTime;
            Tween[] list = tweens.ToArray();
            foreach (Tween t in list)
            {
                if (!t.isKilled) t.Step(dt);
            }
        }
    }
}
