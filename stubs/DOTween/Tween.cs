// Stand-in for the DOTween tweening library: tweens run on the engine's game clock.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal const float Eps = 1e-4f;
        public object target;
        internal Sequence parent;
        internal bool active = true, playing = true, started, delayDone;
        internal float delay, position;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.Unset;
        internal TweenCallback onComplete, onUpdate, onKill, onStart;

        internal abstract float Duration { get; }
        internal float NestedDuration { get { return Duration * Math.Max(1, loops); } }
        internal abstract void Goto(float pos, int loop);
        internal virtual void Rewind() {}

        internal bool TargetDead
        {
            get { var o = target as UnityEngine.Object; return !ReferenceEquals(o, null) && o == null; }
        }

        internal void Step(float dt)
        {
            if (!playing) return;
            if (TargetDead) { active = false; return; }
            if (!delayDone)
            {
                delay -= dt;
                if (delay > Eps) return;
                dt = Math.Max(0, -delay);
                delayDone = true;
            }
            Advance(dt);
        }

        internal void Advance(float dt)
        {
            float d = Duration;
            while (active)
            {
                if (!started) { started = true; DOTween.Fire(onStart); }
                float adv = Math.Min(d - position, dt);
                position += adv;
                dt -= adv;
                if (d - position <= Eps) position = d;
                Goto(position, completedLoops);
                if (!active) return;
                DOTween.Fire(onUpdate);
                if (position < d) return;
                completedLoops++;
                if (loops >= 0 && completedLoops >= Math.Max(1, loops)) { Finish(); return; }
                if (d <= 0) return;
                position = 0;
                if (loopType == LoopType.Restart) Rewind();
                if (dt <= Eps) return;
            }
        }

        internal void Seek(float t)
        {
            float d = Duration;
            int loop = d > 0 ? (int)(t / d) : 0;
            if (t >= NestedDuration - Eps) { loop = Math.Max(1, loops) - 1; t = d; }
            else t -= loop * d;
            Goto(t, loop);
        }

        private void Finish()
        {
            active = false;
            DOTween.Fire(onComplete);
            DOTween.Fire(onKill);
        }

        internal void DoKill(bool complete)
        {
            if (!active || parent != null) return;
            if (complete)
            {
                delayDone = true;
                if (loops >= 0) { Advance(float.MaxValue); return; }
                Goto(Duration, completedLoops);
            }
            active = false;
            DOTween.Fire(onKill);
        }
    }

    public abstract class Tweener : Tween {}

    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly float duration;
        private T start, end;
        private bool captured;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter; this.setter = setter; this.end = end; this.duration = duration; this.lerp = lerp;
        }

        internal override float Duration { get { return duration; } }

        internal override void Goto(float pos, int loop)
        {
            if (!captured) { captured = true; start = getter(); }
            float u = duration > 0 ? Math.Min(1f, pos / duration) : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) u = 1f - u;
            setter(lerp(start, end, DOTween.Evaluate(ease == Ease.Unset ? DOTween.defaultEaseType : ease, u)));
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item { public float pos; public Tween tween; public TweenCallback callback; public bool done; }
        private readonly List<Item> items = new List<Item>();
        private float duration, lastPos;

        internal Sequence() { ease = Ease.Linear; }

        internal override float Duration { get { return duration; } }

        public Sequence Append(Tween t) { return Insert(duration, t); }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) { return InsertCallback(duration, callback); }

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null || t.parent != null) return this;
            t.parent = this;
            DOTween.tweens.Remove(t);
            items.Add(new Item { pos = atPosition, tween = t });
            lastPos = atPosition;
            duration = Math.Max(duration, atPosition + t.NestedDuration);
            return this;
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            items.Add(new Item { pos = atPosition, callback = callback });
            duration = Math.Max(duration, atPosition);
            return this;
        }

        /// <summary>
        /// The Sequence passes its own position straight to its items and ignores the loop number,
        /// so in this stub SetEase on a Sequence has no effect and Yoyo loops replay it forward
        /// each time. DOTween eases a whole Sequence's timeline and plays Yoyo loops of a Sequence
        /// backward.
        /// </summary>
        internal override void Goto(float pos, int loop)
        {
            foreach (var it in items)
            {
                if (!active) return;
                if (it.done || pos < it.pos - Eps) continue;
                if (it.callback != null) { it.done = true; DOTween.Fire(it.callback); continue; }
                var t = it.tween;
                if (!t.active || t.TargetDead) { it.done = true; continue; }
                float local = pos - it.pos, full = t.NestedDuration;
                try { t.Seek(Math.Min(local, full)); }
                catch (Exception e) { Console.Error.WriteLine("DOTween: tween error: " + e); it.done = true; continue; }
                if (local >= full - Eps) { it.done = true; DOTween.Fire(t.onComplete); }
            }
        }

        internal override void Rewind()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                var it = items[i];
                it.done = false;
                if (it.tween != null && it.tween.active && !it.tween.TargetDead)
                {
                    try { it.tween.Seek(0); } catch (Exception) {}
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null) { t.loops = loops; t.loopType = loopType; }
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { if (t != null) t.DoKill(complete); }
    }
}
