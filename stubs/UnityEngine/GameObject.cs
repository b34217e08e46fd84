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
            transformField = new RectTransform();
            Attach(transformField);
            Engine.Created(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get { return transformField; } }
        public GameObject gameObject { get { return this; } }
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
        public Component GetComponent(string type) { return comps.FirstOrDefault(c => c.GetType().Name == type); }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return comps.Where(type.IsInstanceOfType).ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(comps.OfType<T>()); }

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transformField.children.ToArray())
                foreach (var g in child.go.Tree(includeInactive)) yield return g;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return Tree(includeInactive).SelectMany(g => g.comps).FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Tree(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray(); }
        public T GetComponentInParent<T>() { return GetComponentsInParent<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = transformField; t != null; t = t.parentField)
                if (includeInactive || t.go.activeInHierarchy) list.AddRange(t.go.comps.OfType<T>());
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            foreach (var g in Engine.LiveObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (name.Contains("/") ? Engine.PathOf(g).EndsWith(name.TrimStart('/')) && (!name.StartsWith("/") || Engine.PathOf(g) == name.Substring(1)) : g.name == name) return g;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.tagField == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.LiveObjects().Where(g => g.activeInHierarchy && g.tagField == tag).ToArray(); }
    }
}
