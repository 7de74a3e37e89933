// Stands in for Unity's engine: UnityEngine.Object (destroyed objects compare equal to null, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        static int sNextId;
        [NonSerialized] internal bool mDestroyed;
        [NonSerialized] internal int mId = ++sNextId;
        [NonSerialized] string mName = "";

        public virtual string name { get { return mName; } set { mName = value; } }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            Object o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode() { return mId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal Object CloneSelf()
        {
            Object c = (Object)MemberwiseClone();
            c.mId = ++sNextId;
            c.mDestroyed = false;
            return c;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, false, null, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Instantiate(original, parent, false, null, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Instantiate(original, null, false, position, rotation); }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null, null); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { Loop.QueueDestroy(obj, t); }

        public static void DestroyImmediate(Object obj) { Loop.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (IsNull(go)) return;
            go.transform.root.gameObject.mKeepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Find(typeof(T))) return (T)o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Find(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        static IEnumerable<Object> Find(Type type)
        {
            foreach (GameObject go in Loop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                // When T is GameObject or a base of it such as Object, only the active GameObjects
                // are returned and their components are skipped, while Unity's
                // FindObjectsOfType<Object>() also returns components.
                if (type.IsAssignableFrom(typeof(GameObject))) { yield return go; continue; }
                foreach (Component c in go.mComponents.ToArray())
                    if (type.IsInstanceOfType(c) && !c.mDestroyed) yield return c;
            }
        }
    }
}
