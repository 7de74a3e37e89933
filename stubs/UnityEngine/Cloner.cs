// Stands in for Unity's engine: Object.Instantiate, a copy of the object tree and of each component's serialized
// fields, with references inside the copied tree pointing to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace UnityEngine.StandIn
{
    internal static class Cloner
    {
        sealed class RefEq : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        const BindingFlags cFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly sEngine = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if (ReferenceEquals(src, null) && original is Component) src = ((Component)original).mGameObject;
            if (ReferenceEquals(src, null))
            {
                Object copy = original.CloneSelf();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(new RefEq());
            List<GameObject> made = new List<GameObject>();
            GameObject root = CloneTree(src, map, made);
            foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
                if (kv.Key is Component) CopyFields(kv.Key, kv.Value, kv.Key.GetType(), map, 0);
            root.name = src.name + "(Clone)";

            Transform rt = root.transform, st = src.transform;
            if (!ReferenceEquals(parent, null))
            {
                rt.SetParent(parent, false);
                if (worldStays) { rt.position = st.position; rt.rotation = st.rotation; }
            }
            else if (!ReferenceEquals(st.mParent, null))
            {
                rt.localPosition = st.position; rt.localRotation = st.rotation; rt.localScale = st.lossyScale;
            }
            if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }

            foreach (GameObject g in made) { g.mAsset = false; Loop.Register(g); }
            Loop.RefreshTree(root);
            return original is GameObject ? root : (Object)map[original];
        }

        // Made as assets first, so that nothing runs before every field is copied.
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<GameObject> made)
        {
            GameObject g = new GameObject(src.name, true);
            made.Add(g);
            g.mActiveSelf = src.mActiveSelf;
            g.layer = src.layer;
            g.tag = src.tag;
            map[src] = g;
            if (src.transform is RectTransform) g.SetTransform(new RectTransform());
            foreach (Component c in src.mComponents)
            {
                if (c.mDestroyed) continue;
                if (c is Transform) { map[c] = g.transform; continue; }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.mGameObject = g;
                g.mComponents.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.mChildren)
            {
                Transform ct = CloneTree(child.mGameObject, map, made).transform;
                ct.mParent = g.transform;
                g.transform.mChildren.Add(ct);
            }
            return g;
        }

        // A script's own fields: public or [SerializeField]; inside a [Serializable] value: every field of a serializable type.
        static bool Copied(FieldInfo f, bool top)
        {
            if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.DeclaringType.Assembly == sEngine) return true;
            return !f.IsInitOnly && (!top || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType);
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; !ReferenceEquals(t, null) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(cFields))
                    if (Copied(f, depth == 0))
                        f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, depth + 1, t.Assembly != sEngine));
        }

        // Unity never leaves a serialized array, list or [Serializable] object null; the prefab loader does the same.
        internal static void FillNulls(Component c)
        {
            for (Type t = c.GetType(); t.Assembly != sEngine; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(cFields))
                    if (Copied(f, true) && f.GetValue(c) == null) f.SetValue(c, Empty(f.FieldType));
        }

        static object Empty(Type declared)
        {
            if (declared.IsArray) return Array.CreateInstance(declared.GetElementType(), 0);
            if (declared == typeof(string) || typeof(Object).IsAssignableFrom(declared) || declared.IsAbstract) return null;
            if (declared.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            return Activator.CreateInstance(declared, true);
        }

        static bool IsBcl(Type t) { return t.Assembly == typeof(object).Assembly || t.Namespace != null && t.Namespace.StartsWith("System"); }

        // What Unity serializes in a script's field.
        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            // Unity serializes no list or array of lists, but here a nested List<List<T>>, or a
            // List<T>[] through the array check, counts as serializable.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !t.IsSealed || IsBcl(t)) return false;
            return t.IsValueType && t.Assembly == sEngine || t.IsSerializable || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Copy(object v, Type declared, Dictionary<object, object> map, int depth, bool unityRules)
        {
            if (v == null)
            {
                return !unityRules || depth > 7 ? null : Empty(declared);
            }
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            Type t = v.GetType();
            // Past depth 7 the original reference is shared with the clone instead of copied, and
            // a null stays null. Unity's own serializer has a nesting limit of 10 levels.
            if (t.IsValueType || v is string || depth > 7) return v;
            if (t.IsArray)
            {
                Array a = (Array)v;
                if (a.Rank != 1) return v;
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), t.GetElementType(), map, depth + 1, unityRules), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList r = (IList)Activator.CreateInstance(t);
                Type et = t.GetGenericArguments()[0];
                foreach (object e in (IList)v) r.Add(Copy(e, et, map, depth + 1, unityRules));
                return r;
            }
            if (IsBcl(t) || !(t.Assembly == sEngine || Serializable(t))) return v;
            // The copy keeps the value's runtime type. Unity, without [SerializeReference],
            // rebuilds such a value as the field's declared type and loses a derived class's extra
            // data.
            object copy = New(t);
            CopyFields(v, copy, t, map, depth);
            return copy;
        }

        internal static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return FormatterServices.GetUninitializedObject(t);
        }
    }
}
