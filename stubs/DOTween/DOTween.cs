// Stand-in for the DOTween tweening library: tweens run on the engine's game clock.
using System;
using System.Collections.Generic;

namespace DG.Tweening.Core { internal static class CoreMarker {} }
namespace DG.Tweening.Plugins.Options { internal static class OptionsMarker {} }

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    /// <summary>
    /// This stub's Ease has only these members. DOTween's also has the Quart, Quint, Expo, Circ,
    /// Elastic and Flash families.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        internal static readonly List<Tween> tweens = new List<Tween>();

        private sealed class Init_ : IDOTweenInit
        {
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; }
        }

        /// <summary>
        /// The arguments are ignored here, and SetCapacity does nothing. In DOTween, Init applies
        /// these settings, and SetCapacity sizes its tweener and sequence pools.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            return new Init_();
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }

        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && t.parent == null && ReferenceEquals(t.target, target)) { t.DoKill(complete); n++; }
            return n;
        }

        /// <summary>
        /// This always returns 0, unlike DOTween, which returns the number of tweens killed.
        /// </summary>
        public static int KillAll(bool complete = false)
        {
            foreach (var t in tweens.ToArray()) t.DoKill(complete);
            tweens.Clear();
            return 0;
        }

        // Called by the engine stand-in once a frame with the game clock's step.
        internal static void Tick(float dt)
        {
            if (tweens.Count == 0) return;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                try { t.Step(dt); }
                catch (Exception e) { Console.Error.WriteLine("DOTween: tween error: " + e); t.active = false; }
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }

        internal static void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Console.Error.WriteLine("DOTween: callback error: " + e); }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f, s2 = s * 1.525f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.InOutBack:
                    t *= 2;
                    if (t < 1) return 0.5f * (t * t * ((s2 + 1) * t - s2));
                    t -= 2; return 0.5f * (t * t * ((s2 + 1) * t + s2) + 2);
                case Ease.InBounce: return 1 - Bounce(1 - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) * 0.5f : Bounce(2 * t - 1) * 0.5f + 0.5f;
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        private static float Bounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }
    }
}
