// Stand-in for Unity's engine core: GameObject (components, hierarchical activity, tags, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeField = true, isAsset, kept, building;
        readonly Transform transformField;
        string tagField = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every GameObject gets a RectTransform as its transform, and AddComponent of
            // Transform or RectTransform hands back this same one; in Unity a plain GameObject has
            // a Transform, and only UI objects have a RectTransform.
            transformField = new RectTransform();
            Attach(transformField);
            Engine.Created(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get { return transformField; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any tag string is stored, and CompareTag is a plain string comparison; Unity reports an
        /// error for a tag that is not defined in the project.
        /// </summary>
        public string tag { get { return tagField; } set { tagField = value ?? "Untagged"; } }
        public int layer { get; set; }
        public bool activeSelf { get { return activeField; } }
        public bool activeInHierarchy
        {
            get { for (var t = transformField; t != null; t = t.parentField) if (!t.go.activeField) return false; return true; }
        }
        public bool CompareTag(string tag) { return tagField == tag; }

        public void SetActive(bool value)
        {
            if (activeField == value) return;
            activeField = value;
            Engine.SyncTree(this);
        }

        internal void Attach(Component c) { c.go = this; comps.Add(c); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return transformField;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transformField.children.ToArray())
                foreach (var g in child.go.Tree(includeInactive)) yield return g;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Tree(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray(); }

        public static GameObject Find(string name)
        {
            foreach (var g in Engine.LiveObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (name.Contains("/") ? Engine.PathOf(g).EndsWith(name.TrimStart('/')) && (!name.StartsWith("/") || Engine.PathOf(g) == name.Substring(1)) : g.name == name) return g;
            }
            return null;
        }
    }
}
