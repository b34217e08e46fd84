// Stand-in for Unity's engine core: serialized-field rules, Instantiate's deep clone, and the filling of blank scene references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> copied = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static bool IsSerializableType(Type t, bool element = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return !element && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), true);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return !element && IsSerializableType(t.GetGenericArguments()[0], true);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsSerializable;
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields)) yield return f;
        }

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (serialized.TryGetValue(type, out var r)) return r;
            return serialized[type] = AllFields(type).Where(f => !f.IsInitOnly && !f.IsNotSerialized
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType)).ToArray();
        }

        static FieldInfo[] CopiedFields(Type type)
        {
            if (copied.TryGetValue(type, out var r)) return r;
            var s = SerializedFields(type);
            return copied[type] = AllFields(type).Where(f => f.DeclaringType.Assembly == engine || s.Contains(f)).ToArray();
        }

        internal static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            var t = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (t.IsValueType || v is string || v is Type || v is MemberInfo) return v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                if (a.Rank != 1) return a.Clone();
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var x in (IList)v) nl.Add(Copy(x, map));
                return nl;
            }
            if (v is IDictionary dict && t.IsGenericType)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry kv in dict) nd[Copy(kv.Key, map)] = Copy(kv.Value, map);
                return nd;
            }
            if (v is Delegate d)
            {
                Delegate r = null;
                foreach (var part in d.GetInvocationList())
                    r = Delegate.Combine(r, part.Target is Object target && map.TryGetValue(target, out var nt) ? Delegate.CreateDelegate(t, nt, part.Method) : part);
                return r;
            }
            if (t.Assembly == engine || IsSerializableType(t))
            {
                var n = New(t);
                map[v] = n;
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in CopiedFields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                // Objects not on a GameObject get a MemberwiseClone, so list, array and class
                // fields stay shared with the original; Unity copies such an object's serialized
                // data, giving the clone its own lists and arrays.
                var c = original.ShallowClone();
                c.name = original.name + "(Clone)";
                return c;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var made = new List<GameObject>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CloneTree(src, map, made, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            root.name = src.name + "(Clone)";
            var t = root.transform;
            if (parent != null) t.SetParent(parent, worldStays);
            else if (src.transform.parentField != null) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            bool building = Engine.Current != null;
            foreach (var g in made) g.building = building;
            if (!building) Engine.SyncTree(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<GameObject> made, List<KeyValuePair<Component, Component>> pairs)
        {
            var g = new GameObject(src.name);
            g.building = true;
            made.Add(g);
            g.tag = src.tag;
            g.layer = src.layer;
            g.activeField = src.activeField;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.CopyFrom(src.transform);
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (var child in src.transform.children)
                CloneTree(child.go, map, made, pairs).transform.SetParent(g.transform, false);
            return g;
        }

        /// <summary>
        /// Nesting stops at four levels here; Unity's serializer allows up to ten.
        /// </summary>
        const int MaxDepth = 4;

        internal static void Fill(Component[] placed)
        {
            foreach (var c in placed) if (!c.isDead) FillComponent(c, 0, new List<Type>());
        }

        static void FillComponent(Component c, int depth, List<Type> path)
        {
            path.Add(c.GetType());
            foreach (var f in SerializedFields(c.GetType()))
            {
                var ft = f.FieldType;
                bool isRef = ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft);
                if (!isRef) { FillPlain(c, f, depth); continue; }
                if ((object)f.GetValue(c) != null || depth >= MaxDepth || ft.IsAbstract || path.Contains(ft)) continue;
                if (ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour)) continue;
                // Unity leaves an unassigned GameObject or component reference null; this stub
                // instead creates a child GameObject named after the field, parents it under the
                // component, and fills the field with it, its transform or a newly added component
                // of the field's type.
                var child = new GameObject(f.Name);
                child.transform.SetParent(c.transform, false);
                if (ft == typeof(GameObject)) { f.SetValue(c, child); continue; }
                if (typeof(Transform).IsAssignableFrom(ft)) { f.SetValue(c, child.transform); continue; }
                var nc = child.AddComponent(ft);
                f.SetValue(c, nc);
                FillComponent(nc, depth + 1, path);
            }
            path.RemoveAt(path.Count - 1);
        }

        static void FillPlain(object target, FieldInfo f, int depth)
        {
            var ft = f.FieldType;
            object v = f.GetValue(target);
            if (v != null)
            {
                if (!ft.IsValueType && ft.Assembly != engine && depth < MaxDepth && !(v is string) && !(v is IEnumerable))
                    foreach (var pf in SerializedFields(v.GetType())) if (!typeof(Object).IsAssignableFrom(pf.FieldType)) FillPlain(v, pf, depth + 1);
                return;
            }
            if (ft == typeof(string)) v = "";
            else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
            else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
            else if (typeof(Object).IsAssignableFrom(ft) || ft.IsValueType || depth >= MaxDepth) return;
            else
            {
                v = New(ft);
                foreach (var pf in SerializedFields(ft)) if (!typeof(Object).IsAssignableFrom(pf.FieldType)) FillPlain(v, pf, depth + 1);
            }
            f.SetValue(target, v);
        }
    }
}
