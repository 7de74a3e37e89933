// Stands in for Unity's engine: the player loop (MonoBehaviour messages, deferred Destroy, scene loads) and the host's handle on it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    /// <summary>
    /// Each Frame call runs work queued for the frame, pending Starts, one FixedUpdate pass,
    /// physics, Update, coroutines, LateUpdate, end-of-frame coroutines, then due Destroys and
    /// end-of-frame work. Unlike Unity, FixedUpdate runs exactly once per frame whatever the step.
    /// Time also advances by the fixed FrameTime, not by measured frame time.
    /// </summary>
    public static class Engine
    {
        public static float FrameTime = 1f / 30f;
        public static Action<string> SceneBuilder;
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested;

        static readonly HashSet<KeyCode> sPressed = new HashSet<KeyCode>();

        public static IEnumerable<GameObject> Objects { get { return Loop.SceneObjects(); } }

        public static void PressKey(KeyCode key) { sPressed.Add(key); }

        public static void Frame()
        {
            Input.sKeysUp.Clear(); Input.sKeysUp.UnionWith(Input.sKeysDown);
            Input.sKeysDown.Clear(); Input.sKeysDown.UnionWith(sPressed); sPressed.Clear();
            Loop.InFrame = true;
            try
            {
                Loop.StartOfFrame();
                Loop.RunStarts();
                Loop.Send(Loop.Msg.FixedUpdate);
                Rigidbody.Simulate(FrameTime);
                Loop.Send(Loop.Msg.Update);
                Coroutines.Run(false);
                Loop.Send(Loop.Msg.LateUpdate);
                // End-of-frame coroutines resume here, before EndOfFrame carries out the due
                // Destroys, so a coroutine whose object was destroyed this frame still runs. In
                // Unity, destruction completes before rendering and WaitForEndOfFrame resumes
                // after it, so that coroutine would already be stopped.
                Coroutines.Run(true);
                Loop.EndOfFrame();
            }
            finally { Loop.InFrame = false; }
            Time.Advance(FrameTime);
        }

        // Sends OnApplicationQuit to every enabled behaviour (as Unity does before it exits).
        public static void Quit() { Loop.SendAll("OnApplicationQuit", null); }

        // Sends OnApplicationPause(paused) to every enabled behaviour.
        public static void Pause(bool paused) { Loop.SendAll("OnApplicationPause", new object[] { paused }); }

        public static void Reset()
        {
            foreach (GameObject go in Loop.SceneObjects())
                if (ReferenceEquals(go.transform.mParent, null)) Loop.DestroyNow(go);
            Loop.Clear();
            Coroutines.Clear();
            Exceptions.Clear();
            sPressed.Clear(); Input.sKeysDown.Clear(); Input.sKeysUp.Clear();
            PlayerPrefs.Forget();
            QuitRequested = false;
            Time.Reset();
            SceneManagement.SceneManager.Reset();
            Resources.Clear();
            BoxCollider.sAll.Clear();
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Exceptions.Add(e);
            Debug.LogException(e);
        }
    }

    internal static class Loop
    {
        internal enum Msg { Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy }

        internal static bool InFrame;
        static readonly List<GameObject> sObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> sEnabled = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> sStarts = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Action> sNextFrame = new List<Action>();
        static readonly List<Action> sEndFrame = new List<Action>();
        static readonly Dictionary<Type, MethodInfo[]> sMessages = new Dictionary<Type, MethodInfo[]>();

        internal static void Register(GameObject go) { sObjects.Add(go); }

        // Destroyed objects compare equal to each other, so lists of them are searched by reference.
        internal static int IndexRef<T>(List<T> list, T item) where T : class { return list.FindIndex(e => ReferenceEquals(e, item)); }

        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = IndexRef(list, item);
            if (i >= 0) list.RemoveAt(i);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in sObjects.ToArray()) if (!go.mDestroyed) yield return go;
        }

        internal static void Clear()
        {
            sObjects.Clear(); sEnabled.Clear(); sStarts.Clear(); sDestroys.Clear(); sNextFrame.Clear(); sEndFrame.Clear();
        }

        // Work queued for the start of the next frame (LoadSceneAsync, Resources.LoadAsync).
        internal static void AtNextFrame(Action a) { sNextFrame.Add(a); }

        // Work queued for the end of this frame, or for the start of the next one when no frame runs (SceneManager.LoadScene).
        internal static void AtEndOfFrame(Action a) { if (InFrame) sEndFrame.Add(a); else sNextFrame.Add(a); }

        static MethodInfo[] MessagesOf(Type type)
        {
            MethodInfo[] ms;
            if (sMessages.TryGetValue(type, out ms)) return ms;
            string[] names = Enum.GetNames(typeof(Msg));
            ms = new MethodInfo[names.Length];
            for (int i = 0; i < names.Length; i++) ms[i] = Find(type, names[i], Type.EmptyTypes);
            return sMessages[type] = ms;
        }

        // The most derived declaration, private ones included (a virtual override is still found once).
        static MethodInfo Find(Type type, string name, Type[] args)
        {
            for (Type t = type; !ReferenceEquals(t, null) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                if (m != null) return m;
            }
            return null;
        }

        static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (Exception e) { Engine.LogException(e); return null; }
        }

        // Messages are bound once per behaviour as delegates (a thrown exception then keeps the game's own stack).
        static object Call(MonoBehaviour mb, Msg msg)
        {
            MethodInfo m = MessagesOf(mb.GetType())[(int)msg];
            if (m == null) return null;
            if (mb.mCalls == null) mb.mCalls = new Delegate[Enum.GetValues(typeof(Msg)).Length];
            Delegate d = mb.mCalls[(int)msg];
            if (d == null)
            {
                if (m.ReturnType == typeof(void)) d = Delegate.CreateDelegate(typeof(Action), mb, m);
                else if (m.ReturnType == typeof(System.Collections.IEnumerator)) d = Delegate.CreateDelegate(typeof(Func<System.Collections.IEnumerator>), mb, m);
                else return Call(mb, m, null);
                mb.mCalls[(int)msg] = d;
            }
            try
            {
                Action a = d as Action;
                if (a != null) { a(); return null; }
                return ((Func<System.Collections.IEnumerator>)d)();
            }
            catch (Exception e) { Engine.LogException(e); return null; }
        }

        internal static void SendAll(string name, object[] args)
        {
            Type[] types = args == null ? Type.EmptyTypes : new[] { typeof(bool) };
            foreach (MonoBehaviour mb in sEnabled.ToArray())
                if (mb.mOnEnabled) Call(mb, Find(mb.GetType(), name, types), args);
        }

        // A behaviour whose Destroy is due this frame (itself or an object above it) gets no more updates.
        internal static void Send(Msg msg)
        {
            HashSet<Object> due = new HashSet<Object>();
            foreach (var d in sDestroys) if (d.Value <= Time.time) due.Add(d.Key);
            foreach (MonoBehaviour mb in sEnabled.ToArray())
                if (mb.mOnEnabled && mb.mStarted && !Doomed(mb, due)) Call(mb, msg);
        }

        static bool Doomed(MonoBehaviour mb, HashSet<Object> due)
        {
            if (due.Count == 0) return false;
            if (due.Contains(mb)) return true;
            for (Transform t = mb.transform; !ReferenceEquals(t, null); t = t.mParent)
                if (due.Contains(t.mGameObject)) return true;
            return false;
        }

        internal static void RunStarts()
        {
            while (sStarts.Count > 0)
            {
                MonoBehaviour[] list = sStarts.ToArray();
                sStarts.Clear();
                foreach (MonoBehaviour mb in list)
                {
                    mb.mStartQueued = false;
                    if (!mb.mOnEnabled || mb.mStarted) continue;
                    mb.mStarted = true;
                    object r = Call(mb, Msg.Start);
                    if (r is System.Collections.IEnumerator) mb.StartCoroutine((System.Collections.IEnumerator)r);
                }
            }
        }

        // Awake/OnEnable/OnDisable for the behaviours of one object, after its state changed.
        internal static void RefreshObject(GameObject go)
        {
            if (go.mAsset || go.mDestroyed) return;
            foreach (Component c in go.mComponents.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (ReferenceEquals(mb, null) || mb.mDestroyed) continue;
                if (!mb.mAwoken && go.activeInHierarchy)
                {
                    mb.mAwoken = true;
                    Call(mb, Msg.Awake);
                }
                bool want = !mb.mDestroyed && mb.mAwoken && mb.enabled && go.activeInHierarchy;
                if (want && !mb.mOnEnabled)
                {
                    mb.mOnEnabled = true;
                    sEnabled.Add(mb);
                    if (!mb.mStarted && !mb.mStartQueued) { mb.mStartQueued = true; sStarts.Add(mb); }
                    Call(mb, Msg.OnEnable);
                }
                else if (!want && mb.mOnEnabled)
                {
                    Disable(mb);
                }
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            mb.mOnEnabled = false;
            RemoveRef(sEnabled, mb);
            if (!mb.mGameObject.activeInHierarchy || mb.mDestroyed) Coroutines.StopAll(mb);
            Call(mb, Msg.OnDisable);
        }

        internal static void RefreshTree(GameObject go)
        {
            if (go.mAsset || go.mDestroyed) return;
            RefreshObject(go);
            foreach (Transform child in go.transform.mChildren.ToArray()) RefreshTree(child.mGameObject);
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            sDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if ((!ReferenceEquals(go, null) && go.mAsset) || (!ReferenceEquals(comp, null) && comp.mGameObject.mAsset))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (!ReferenceEquals(go, null)) DestroyTree(go);
            else if (comp is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (!ReferenceEquals(comp, null))
            {
                MonoBehaviour mb = comp as MonoBehaviour;
                comp.mDestroyed = true;
                if (!ReferenceEquals(mb, null))
                {
                    if (mb.mOnEnabled) Disable(mb);
                    Coroutines.StopAll(mb);
                    if (mb.mAwoken) Call(mb, Msg.OnDestroy);
                }
                RemoveRef(comp.mGameObject.mComponents, comp);
            }
            else obj.mDestroyed = true;
        }

        static void DestroyTree(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            Collect(root, all);
            foreach (GameObject g in all) g.mDestroyed = true;
            foreach (GameObject g in all)
                foreach (Component c in g.mComponents.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    c.mDestroyed = true;
                    if (ReferenceEquals(mb, null)) continue;
                    if (mb.mOnEnabled) Disable(mb);
                    Coroutines.StopAll(mb);
                }
            foreach (GameObject g in all)
                foreach (Component c in g.mComponents.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (!ReferenceEquals(mb, null) && mb.mAwoken) Call(mb, Msg.OnDestroy);
                }
            Transform p = root.transform.mParent;
            if (!ReferenceEquals(p, null)) RemoveRef(p.mChildren, root.transform);
            sObjects.RemoveAll(g => g.mDestroyed);
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform c in go.transform.mChildren) Collect(c.mGameObject, all);
        }

        internal static void StartOfFrame()
        {
            Action[] todo = sNextFrame.ToArray();
            sNextFrame.Clear();
            foreach (Action a in todo) Run(a);
        }

        internal static void EndOfFrame()
        {
            for (int i = 0; i < sDestroys.Count; i++)
            {
                if (sDestroys[i].Value > Time.time) continue;
                Object o = sDestroys[i].Key;
                sDestroys.RemoveAt(i--);
                DestroyNow(o);
            }
            while (sEndFrame.Count > 0)
            {
                Action a = sEndFrame[0];
                sEndFrame.RemoveAt(0);
                Run(a);
            }
        }

        static void Run(Action a)
        {
            try { a(); }
            catch (Exception e) { Engine.LogException(e); }
        }

        // SceneManager: every object not kept by DontDestroyOnLoad goes, then the host builds the scene.
        internal static void ReplaceScene(string name)
        {
            foreach (GameObject go in SceneObjects())
                if (ReferenceEquals(go.transform.mParent, null) && !go.mKeepOnLoad) DestroyNow(go);
            if (Engine.SceneBuilder != null) Engine.SceneBuilder(name);
        }
    }
}
