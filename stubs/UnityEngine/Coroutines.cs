// Stand-in for Unity's engine core: coroutines and yield instructions (Coroutine, WaitForSeconds, CustomYieldInstruction, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly List<IEnumerator> stack = new List<IEnumerator>();
        internal object waitFor;
        internal double until = double.NegativeInfinity;
        internal int frameReady;
        internal bool done, endOfFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool doneField;
        public virtual bool isDone { get { return doneField; } }
        public virtual float progress { get; protected internal set; }
        public virtual bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Handlers added to completed after SetDone has run are never called here, whereas Unity
        /// calls a handler at once when it is added to an operation that has already completed.
        /// </summary>
        public event Action<AsyncOperation> completed;
        protected internal void SetDone()
        {
            if (doneField) return;
            doneField = true;
            progress = 1f;
            completed?.Invoke(this);
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.go == null || !owner.go.activeInHierarchy || owner.isDead || owner.go.isAsset || owner.go.building)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Add(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co) { if (co != null && co.owner == owner) co.done = true; }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in running) if (ReferenceEquals(co.owner, owner)) co.done = true;
        }
        internal static void Clear() { foreach (var co in running) co.done = true; running.Clear(); }

        static void Advance(Coroutine co)
        {
            co.waitFor = null;
            co.until = double.NegativeInfinity;
            co.endOfFrame = false;
            while (!co.done)
            {
                var top = co.stack[co.stack.Count - 1];
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Engine.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.RemoveAt(co.stack.Count - 1);
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object y = top.Current;
                switch (y)
                {
                    case WaitForSeconds w: co.until = Time.clock + w.seconds; co.frameReady = Time.frameCount + 1; return;
                    case WaitForEndOfFrame _: co.endOfFrame = true; return;
                    case Coroutine c: if (c.done) continue; co.waitFor = c; return;
                    case CustomYieldInstruction cy: if (!cy.keepWaiting) continue; co.waitFor = cy; return;
                    case AsyncOperation op: co.waitFor = op; return;
                    case IEnumerator e: co.stack.Add(e); continue;
                    default: co.frameReady = Time.frameCount + 1; return;
                }
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.endOfFrame) return false;
            switch (co.waitFor)
            {
                case Coroutine c: return c.done;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case AsyncOperation op: return op.isDone;
            }
            return Time.clock + 1e-6 >= co.until && Time.frameCount >= co.frameReady;
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (var co in running.ToArray())
            {
                if (co.done) continue;
                if (co.owner.isDead || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (endOfFrame ? co.endOfFrame : Ready(co)) Advance(co);
            }
            running.RemoveAll(co => co.done);
        }
    }
}
