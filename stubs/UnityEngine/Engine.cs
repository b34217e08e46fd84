// Stand-in for Unity's engine core: the player loop internals (object registry, lifecycle messages, destruction, builds).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class Build
        {
            public bool asset;
            public readonly List<Component> placed = new List<Component>();
            public readonly List<GameObject> created = new List<GameObject>();
        }

        static readonly Stack<Build> builds = new Stack<Build>();
        static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> live = new List<Component>();
        static readonly List<Component> startQueue = new List<Component>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> timedDestroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static Build Current { get { return builds.Count > 0 ? builds.Peek() : null; } }

        internal static Build RunBuild(bool asset, Action build)
        {
            var b = new Build { asset = asset };
            builds.Push(b);
            try
            {
                build();
                Serialization.Fill(b.placed.ToArray());
            }
            finally { builds.Pop(); }
            return b;
        }

        internal static void ActivateBuilt(Build b)
        {
            foreach (var g in b.created) g.building = false;
            var made = new HashSet<GameObject>(b.created);
            foreach (var g in b.created.ToArray())
                if (!g.isDead && (g.transform.parentField == null || !made.Contains(g.transform.parentField.go))) SyncTree(g);
        }

        internal static void Created(GameObject g)
        {
            var b = Current;
            g.isAsset = b != null && b.asset;
            g.building = b != null;
            if (b != null) b.created.Add(g);
            if (!g.isAsset) roots.Add(g);
        }

        internal static void Added(Component c)
        {
            var b = Current;
            if (b != null) b.placed.Add(c);
            Sync(c);
        }

        static bool Dormant(GameObject g) { return g == null || g.isDead || g.isAsset || g.building; }

        internal static void Sync(Component c)
        {
            var g = c.go;
            if (c.isDead || Dormant(g)) return;
            if (g.activeInHierarchy && !c.awoken)
            {
                c.awoken = true;
                live.Add(c);
                Call(c, "Awake");
            }
            bool enabled = c.awoken && !c.isDead && !g.isDead && g.activeInHierarchy && c.EnabledFlag;
            if (enabled && !c.onEnabled)
            {
                c.onEnabled = true;
                if (!c.started && !c.startQueued) { c.startQueued = true; startQueue.Add(c); }
                Call(c, "OnEnable");
            }
            else if (!enabled && c.onEnabled)
            {
                c.onEnabled = false;
                Call(c, "OnDisable");
            }
            if (c is MonoBehaviour mb && !g.activeInHierarchy) Coroutines.StopAll(mb);
        }

        internal static void SyncTree(GameObject g)
        {
            if (Dormant(g)) return;
            foreach (var c in g.comps.ToArray()) Sync(c);
            foreach (var t in g.transform.children.ToArray()) SyncTree(t.go);
        }

        internal static void Reparented(GameObject g, Transform oldParent)
        {
            if (g.isAsset) return;
            if (oldParent == null) roots.Remove(g);
            if (g.transform.parentField == null) roots.Add(g);
        }

        internal static List<GameObject> RootList(GameObject g)
        {
            return g.isAsset ? new List<GameObject> { g } : roots;
        }

        /// <summary>
        /// Keep marks the root of the given object's hierarchy as kept, so DestroyScene spares that
        /// whole tree even when a child or a component on a child was passed; Unity's
        /// DontDestroyOnLoad acts only on root objects and only warns for others.
        /// </summary>
        internal static void Keep(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.go;
            if (g != null) g.transform.root.go.kept = true;
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (var r in roots.ToArray())
                if (!r.isDead)
                    foreach (var g in r.Tree(true)) yield return g;
        }

        internal static string PathOf(GameObject g)
        {
            return g.transform.parentField == null ? g.name : PathOf(g.transform.parentField.go) + "/" + g.name;
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (var g in LiveObjects())
            {
                if (g.building || !(includeInactive || g.activeInHierarchy)) continue;
                // Asking for Object or GameObject yields only the GameObjects here, never their
                // components, whereas Unity's FindObjectsOfType with Object also returns
                // components.
                if (type == typeof(GameObject) || type == typeof(Object)) { yield return g; continue; }
                foreach (var c in g.comps) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
            methods[key] = m;
            return m;
        }

        internal static void Call(Component c, string name, params object[] args)
        {
            var m = FindMethod(c.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                var r = m.Invoke(c, args);
                // Any message whose method returns an IEnumerator is started as a coroutine, Awake
                // and Update included; Unity allows this only for some messages such as Start and
                // reports an error for an Update written as a coroutine.
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { LogException(e); }
        }

        internal static void LogException(Exception e)
        {
            // Exceptions from messages and coroutines are written straight to standard error, not
            // through Unity's log, so log handlers and Debug.unityLogger.logEnabled have no effect
            // on them.
            Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void SendToAll(GameObject g, string name, params object[] args)
        {
            foreach (var c in g.comps.ToArray()) if (!c.isDead) Call(c, name, args);
        }

        internal static void RunStarts()
        {
            var batch = startQueue.ToArray();
            startQueue.Clear();
            foreach (var c in batch)
            {
                c.startQueued = false;
                if (c.isDead || c.started || !c.onEnabled || Doomed(c)) continue;
                c.started = true;
                Call(c, "Start");
            }
        }

        static bool Doomed(Component c)
        {
            if (c.destroyQueued) return true;
            for (var t = c.go.transform; t != null; t = t.parentField) if (t.go.destroyQueued) return true;
            return false;
        }

        internal static void Broadcast(string name)
        {
            foreach (var c in live.ToArray())
                if (!c.isDead && c.onEnabled && c.started && FindMethod(c.GetType(), name, 0) != null) Call(c, name);
        }

        internal static void BroadcastAll(string name, params object[] args)
        {
            foreach (var c in live.ToArray())
                if (!c.isDead && c.go.activeInHierarchy) Call(c, name, args);
        }

        internal static void Destroy(Object o, float t)
        {
            if (o == null) return;
            if (o is GameObject g && g.isAsset || o is Component c && c.go != null && c.go.isAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (t > 0) timedDestroys.Add(new KeyValuePair<Object, double>(o, Time.clock + t));
            else if (!o.destroyQueued) { o.destroyQueued = true; pendingDestroys.Add(o); }
        }

        internal static void EndOfFrame()
        {
            for (int i = 0; i < timedDestroys.Count; i++)
                if (timedDestroys[i].Value <= Time.clock + 1e-6) { Destroy(timedDestroys[i].Key, 0); timedDestroys.RemoveAt(i--); }
            while (pendingDestroys.Count > 0)
            {
                var batch = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (var o in batch) DestroyNow(o, true);
            }
            live.RemoveAll(c => c.isDead);
        }

        internal static void DestroyNow(Object o, bool callbacks)
        {
            if ((object)o == null || o.isDead) return;
            if (o is GameObject g)
            {
                DestroyTree(g, callbacks);
                var p = g.transform.parentField;
                if (p != null) p.children.Remove(g.transform); else roots.Remove(g);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                DestroyComponent(c, callbacks);
                c.go?.comps.Remove(c);
            }
            else o.isDead = true;
        }

        static void DestroyTree(GameObject g, bool callbacks)
        {
            foreach (var c in g.comps.ToArray()) DestroyComponent(c, callbacks);
            foreach (var t in g.transform.children.ToArray()) DestroyTree(t.go, callbacks);
            g.isDead = true;
        }

        static void DestroyComponent(Component c, bool callbacks)
        {
            if (c.isDead) return;
            if (callbacks && c.onEnabled) { c.onEnabled = false; Call(c, "OnDisable"); }
            c.onEnabled = false;
            if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            if (callbacks && c.awoken) Call(c, "OnDestroy");
            c.isDead = true;
        }

        internal static void DestroyScene()
        {
            foreach (var r in roots.ToArray()) if (!r.kept) Destroy(r, 0f);
        }

        internal static void Clear()
        {
            foreach (var r in roots.ToArray()) DestroyNow(r, false);
            roots.Clear();
            live.Clear();
            startQueue.Clear();
            pendingDestroys.Clear();
            timedDestroys.Clear();
            builds.Clear();
        }
    }
}
