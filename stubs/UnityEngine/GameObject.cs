// Stands in for Unity's engine: UnityEngine.GameObject (components, active state, layer, tag).
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> mComponents = new List<Component>();
        [NonSerialized] internal bool mActiveSelf = true;
        [NonSerialized] internal bool mAsset;        // a loaded prefab asset: never in the player loop
        [NonSerialized] internal bool mKeepOnLoad;   // DontDestroyOnLoad (on the root)
        [NonSerialized] Transform mTransform;

        /// <summary>
        /// Any int is stored here, while Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag not defined in its tag
        /// manager is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            mAsset = asset;
            SetTransform(new Transform());
            if (!asset) Loop.Register(this);
        }

        internal void SetTransform(Transform t)
        {
            t.mGameObject = this;
            if (mComponents.Count > 0 && mComponents[0] is Transform) mComponents[0] = t;
            else mComponents.Insert(0, t);
            mTransform = t;
        }

        public Transform transform { get { return mTransform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return mActiveSelf; } }

        // Unity's scene of the object: "DontDestroyOnLoad" when its root is kept across loads, else the active scene.
        public SceneManagement.Scene scene
        {
            get { return transform.root.gameObject.mKeepOnLoad ? new SceneManagement.Scene { mName = "DontDestroyOnLoad", mIndex = -1 } : SceneManagement.SceneManager.GetActiveScene(); }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (mDestroyed) return false;
                for (Transform t = mTransform; !ReferenceEquals(t, null); t = t.mParent)
                    if (!t.mGameObject.mActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            mActiveSelf = value;
            Loop.RefreshTree(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return mTransform;
            if (type == typeof(RectTransform))
            {
                if (!(mTransform is RectTransform)) mTransform.ReplaceWith(new RectTransform());
                return mTransform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type rt in new[] { req.m_Type0, req.m_Type1 })
                    if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            mComponents.Add(c);
            if (!mAsset) Loop.RefreshObject(this);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
                if (type.IsInstanceOfType(c) && !c.mDestroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in mComponents)
                if (c is T && !c.mDestroyed) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(mTransform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.mGameObject.activeInHierarchy) return;
            foreach (Component c in t.mGameObject.mComponents)
                if (c is T && !c.mDestroyed) list.Add((T)(object)c);
            foreach (Transform child in t.mChildren) Collect(child, includeInactive, list);
        }

        /// <summary>
        /// An undefined tag just gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Loop.SceneObjects())
                if (go.tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            // Only the cube gets a collider here, while Unity gives every primitive a collider.
            if (type == PrimitiveType.Cube) go.AddComponent<BoxCollider>();
            return go;
        }
    }
}
