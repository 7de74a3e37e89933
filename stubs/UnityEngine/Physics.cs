// Stands in for Unity's engine: colliders, layers and the physics queries src makes. Only BoxColliders are hit
// (a ray against the oriented box); nothing else collides.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        internal static readonly List<BoxCollider> sAll = new List<BoxCollider>();

        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public BoxCollider() { sAll.Add(this); }

        // Slab test in the box's own space; false when the ray starts inside.
        internal bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(origin) - center, d = t.InverseTransformVector(dir);
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-12f)
                {
                    if (Math.Abs(os[i]) > hs[i]) return false;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                float s = -1f;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
            }
            if (axis < 0 || tmin > tmax || tmin < 0f || tmin > maxDistance) return false;
            Vector3 n = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
            hit.distance = tmin;
            hit.point = origin + dir * tmin;
            hit.normal = t.TransformDirection(n).normalized;
            hit.collider = this;
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }

    public struct LayerMask
    {
        static readonly string[] sNames = new string[32];

        static LayerMask()
        {
            string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
                "Reflection", "ReflectionAndRender", "ShipHullCollider", "TerrainProjectileCollider", "TerrainBorderCollider",
                "LensFlare", "Navigation", "ShipDeckAndTowerCollider" };
            builtIn.CopyTo(sNames, 0);
        }

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }

        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }

        public static int NameToLayer(string layerName) { return Array.IndexOf(sNames, layerName); }

        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? sNames[layer] ?? "" : ""; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>
        /// queryTriggerInteraction is passed along but never read, and these colliders have no
        /// trigger setting. In Unity the argument decides whether trigger colliders are hit.
        /// </summary>
        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            int n = 0;
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return 0;
            BoxCollider.sAll.RemoveAll(c => c.mDestroyed);
            foreach (BoxCollider c in BoxCollider.sAll.ToArray())
            {
                if (n >= results.Length) break;
                GameObject go = c.gameObject;
                if (go == null || go.mAsset || !c.enabled || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                RaycastHit hit;
                if (c.Raycast(origin, dir, maxDistance, out hit)) results[n++] = hit;
            }
            return n;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RaycastNonAlloc(start, end - start, new RaycastHit[1], (end - start).magnitude, layerMask, queryTriggerInteraction) > 0;
        }
    }
}
