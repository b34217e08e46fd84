// Stand-in for Unity's engine core: UnityEngine.Object (identity, "destroyed == null", Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool isDead;
        internal bool destroyQueued;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public int GetInstanceID() { return id; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other is Object o && this == o) || (other == null && isDead); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return (object)o == null || o.isDead; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        /// <summary>
        /// Used by Instantiate for anything but GameObjects and components: reference fields stay
        /// shared with the original, while Unity copies serialized data.
        /// </summary>
        internal Object ShallowClone() { var c = (Object)MemberwiseClone(); c.id = ++nextId; return c; }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
        public static void DontDestroyOnLoad(Object target) { Engine.Keep(target); }

        public static Object Instantiate(Object original) { return Serialization.Instantiate(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Serialization.Instantiate(original, parent, false, null, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindAll(typeof(T), false).Cast<T>().ToArray(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)Engine.FindAll(typeof(T), false).FirstOrDefault(); }
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object { return (T)Engine.FindAll(typeof(T), includeInactive).FirstOrDefault(); }
    }
}
