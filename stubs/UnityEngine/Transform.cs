// Stands in for Unity's engine: UnityEngine.Transform (the hierarchy and its local/world position, rotation, scale).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform mParent;
        [NonSerialized] internal List<Transform> mChildren = new List<Transform>();
        Vector3 mLocalPosition = Vector3.zero;
        Quaternion mLocalRotation = Quaternion.identity;
        Vector3 mLocalScale = Vector3.one;

        public bool hasChanged { get; set; } = true;

        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; hasChanged = true; } }

        public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; hasChanged = true; } }

        public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; hasChanged = true; } }

        public Vector3 localEulerAngles { get { return mLocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return ReferenceEquals(mParent, null) ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { localPosition = ReferenceEquals(mParent, null) ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(mParent, null) ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { localRotation = ReferenceEquals(mParent, null) ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale { get { return ReferenceEquals(mParent, null) ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

        public Vector3 up { get { return rotation * Vector3.up; } }

        // Local point -> parent space, then up the chain.
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = mLocalRotation * Vector3.Scale(mLocalScale, p) + mLocalPosition;
            return ReferenceEquals(mParent, null) ? q : mParent.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = ReferenceEquals(mParent, null) ? p : mParent.InverseTransformPoint(p);
            return DivScale(Quaternion.Inverse(mLocalRotation) * (q - mLocalPosition), mLocalScale);
        }

        public Vector3 TransformVector(Vector3 v)
        {
            Vector3 q = mLocalRotation * Vector3.Scale(mLocalScale, v);
            return ReferenceEquals(mParent, null) ? q : mParent.TransformVector(q);
        }

        public Vector3 InverseTransformVector(Vector3 v)
        {
            Vector3 q = ReferenceEquals(mParent, null) ? v : mParent.InverseTransformVector(v);
            return DivScale(Quaternion.Inverse(mLocalRotation) * q, mLocalScale);
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        static Vector3 DivScale(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        public void Rotate(Vector3 axis, float angle) { localRotation = mLocalRotation * Quaternion.AngleAxis(angle, axis); }

        // ---- hierarchy ----

        public Transform parent { get { return mParent; } set { SetParent(value, true); } }

        public Transform root { get { Transform t = this; while (!ReferenceEquals(t.mParent, null)) t = t.mParent; return t; } }

        public int childCount { get { return mChildren.Count; } }

        public Transform GetChild(int index) { return mChildren[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, mParent)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (!ReferenceEquals(mParent, null)) Loop.RemoveRef(mParent.mChildren, this);
            mParent = p;
            if (!ReferenceEquals(p, null)) p.mChildren.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = ReferenceEquals(p, null) ? scale : DivScale(scale, p.lossyScale);
            }
            hasChanged = true;
            if (!mGameObject.mAsset) Loop.RefreshTree(mGameObject);
        }

        /// <summary>
        /// Here a transform with no parent reports index 0. Unity gives its place among the scene's
        /// root objects.
        /// </summary>
        public int GetSiblingIndex() { return ReferenceEquals(mParent, null) ? 0 : Loop.IndexRef(mParent.mChildren, this); }

        public void SetSiblingIndex(int index)
        {
            // Here a root transform stays where it is. Unity moves it among the scene's root
            // objects.
            if (ReferenceEquals(mParent, null)) return;
            List<Transform> list = mParent.mChildren;
            Loop.RemoveRef(list, this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.mChildren) if (c.mGameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

        // Unity turns a Transform into a RectTransform in place when one is added.
        internal void ReplaceWith(Transform t)
        {
            t.mLocalPosition = mLocalPosition; t.mLocalRotation = mLocalRotation; t.mLocalScale = mLocalScale;
            t.mParent = mParent;
            if (!ReferenceEquals(mParent, null)) mParent.mChildren[Loop.IndexRef(mParent.mChildren, this)] = t;
            t.mChildren = mChildren;
            foreach (Transform c in mChildren) c.mParent = t;
            mGameObject.SetTransform(t);
            mDestroyed = true;
        }
    }
}
