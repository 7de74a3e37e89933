// Stands in for Unity's engine: coroutines and what they can wait for (Coroutine, YieldInstruction, WaitForSeconds,
// WaitForEndOfFrame, AsyncOperation, ResourceRequest).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal object mWait;
        internal int mWaitFrame;
        internal float mWaitUntil;
        internal bool mDone;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Here progress jumps from 0 to 1 when isDone is set, while Unity reports values in
        /// between as the operation runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object mAsset;
        public Object asset { get { return mAsset; } }
    }
}

namespace UnityEngine.StandIn
{
    internal static class Coroutines
    {
        static readonly List<Coroutine> sAll = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { mOwner = owner };
            if (routine == null) { c.mDone = true; return c; }
            if (!owner.mGameObject.activeInHierarchy || owner.mDestroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c.mDone = true;
                return c;
            }
            c.mStack.Push(routine);
            sAll.Add(c);
            Step(c);
            return c;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in sAll) if (ReferenceEquals(c.mOwner, owner)) c.mDone = true;
            sAll.RemoveAll(c => c.mDone);
        }

        internal static void Clear() { sAll.Clear(); }

        // Runs the coroutine until its next yield, nested IEnumerators included.
        static void Step(Coroutine c)
        {
            while (!c.mDone)
            {
                IEnumerator top = c.mStack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Engine.LogException(e); c.mDone = true; break; }
                if (!moved)
                {
                    c.mStack.Pop();
                    if (c.mStack.Count == 0) c.mDone = true;
                    continue;
                }
                object w = top.Current;
                if (w is IEnumerator) { c.mStack.Push((IEnumerator)w); continue; }
                c.mWait = w;
                c.mWaitFrame = Time.frameCount;
                if (w is WaitForSeconds) c.mWaitUntil = Time.time + ((WaitForSeconds)w).mSeconds;
                return;
            }
            sAll.Remove(c);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.mWait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is Coroutine) return ((Coroutine)w).mDone;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is WWW) return ((WWW)w).isDone;
            if (c.mWaitFrame >= Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time >= c.mWaitUntil;
            return true;
        }

        // After Update (endOfFrame false) and at the end of the frame (true).
        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine c in sAll.ToArray())
            {
                if (c.mDone) continue;
                MonoBehaviour o = c.mOwner;
                if (o.mDestroyed || !o.mGameObject.activeInHierarchy) { c.mDone = true; sAll.Remove(c); continue; }
                if (Ready(c, endOfFrame)) Step(c);
            }
        }
    }
}
