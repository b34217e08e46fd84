// Stand-in for Unity's engine core: Animator (host-given clips per trigger, state length/normalizedTime, animation events on the game clock).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public float speed { get; internal set; }
    }

    public sealed class Animator : Behaviour
    {
        sealed class Clip
        {
            public float length;
            public (float time, string method)[] events;
        }

        readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state;
        Clip current;
        double elapsed;
        bool fresh;

        public float speed { get; set; } = 1f;

        /// <summary>
        /// Not a Unity method: clips keyed by trigger name stand in for an animator controller, and
        /// the clip under the empty name plays on enable.
        /// </summary>
        public void AddClip(string trigger, float length, params (float time, string method)[] events)
        {
            clips[trigger ?? ""] = new Clip { length = length, events = events.OrderBy(e => e.time).ToArray() };
            if (trigger == "" && onEnabled && current == null) PlayState("");
        }

        void OnEnable()
        {
            parameters.Clear();
            current = null;
            state = null;
            PlayState("");
        }

        void PlayState(string name)
        {
            if (!clips.TryGetValue(name, out var clip)) return;
            state = name;
            current = clip;
            elapsed = 0;
            fresh = true;
        }

        public void SetTrigger(string name)
        {
            if (!onEnabled) return;
            parameters[name] = true;
            if (clips.ContainsKey(name)) { parameters.Remove(name); PlayState(name); }
        }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (current == null) return new AnimatorStateInfo { name = "", length = 1f, speed = 1f };
            return new AnimatorStateInfo
            {
                name = state, length = current.length, speed = 1f,
                normalizedTime = current.length > 0 ? (float)(elapsed / current.length) : 1f,
            };
        }

        internal static void AdvanceAll(float dt)
        {
            foreach (var c in Engine.live.ToArray())
                if (c is Animator a && !a.isDead && a.onEnabled) a.Advance(dt * a.speed);
        }

        void Advance(float dt)
        {
            var clip = current;
            if (clip == null) return;
            double lo = fresh ? double.NegativeInfinity : elapsed;
            fresh = false;
            // elapsed is never wrapped, so a clip does not loop and each of its events fires at
            // most once per start.
            elapsed += dt;
            foreach (var e in clip.events)
            {
                if (e.time <= lo + 1e-6 || e.time > elapsed + 1e-6) continue;
                Engine.SendToAll(go, e.method);
                if (current != clip || isDead || !onEnabled) return;
            }
        }
    }
}
