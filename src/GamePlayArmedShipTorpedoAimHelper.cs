/*
 * Builds and updates the torpedo aiming overlay: a ruler mesh along local +Z, a fan for the
 * allowed turning limits, a narrower fan for the torpedo spread, and an optional second spread fan
 * for a predicted direction. Awake sizes reusable buffers, Start builds the ruler once, and
 * ManualUpdate, called by the owner each frame, rebuilds a fan only when its angle changes,
 * rotates the two parents and swaps valid or invalid materials. CreateLimit and CreateBar write
 * into caller-supplied arrays at fixed offsets, so each array length must match its segment or bar
 * count.
 */
using UnityEngine;

public class GamePlayArmedShipTorpedoAimHelper : MonoBehaviour {
    /// <summary>
    /// Distance in world units between ruler ticks; ticks at multiples of sMilestepLen are drawn
    /// twice as long.
    /// </summary>
    private const int sGradationStepLen = 100;
    private const int sMilestepLen = 500;
    private const int sLimitsSegments = 24;
    private const int sSpreadSegments = 12;

    [SerializeField]
    private Transform mTrajectoryParent = null;
    [SerializeField]
    private Transform mPredictionParent = null;
    [SerializeField]
    private Transform mTrajectory = null;
    [SerializeField]
    private MeshFilter mTrajectoryMeshFilter = null;
    [SerializeField]
    private MeshRenderer mTrajectoryMeshRenderer = null;
    [SerializeField]
    private MeshRenderer mLimitsMeshRenderer = null;
    [SerializeField]
    private MeshFilter mLimitsMeshFilter = null;
    [SerializeField]
    private MeshRenderer mSpreadMeshRenderer = null;
    [SerializeField]
    private MeshFilter mSpreadMeshFilter = null;
    [SerializeField]
    private MeshFilter mPredictionMeshRenderer = null;
    [SerializeField]
    private MeshFilter mPredictionMeshFilter = null;

    [SerializeField]
    private Material mLimitsValidMaterial = null;
    [SerializeField]
    private Material mLimitsInvalidMaterial = null;
    [SerializeField]
    private Material mSpreadValidMaterial = null;
    [SerializeField]
    private Material mSpreadInvalidMaterial = null;
    [SerializeField]
    private Material mTrajectoryValidMaterial = null;
    [SerializeField]
    private Material mTrajectoryInvalidMaterial = null;

    /// <summary>
    /// Allocated once in Awake with (segments + 1) * 2 vertices and segments * 6 indices, e.g. 50
    /// and 144 for 24 segments, then overwritten in place.
    /// </summary>
    private Vector3[] mLimitsVertices = null;
    private int[] mLimitsTriangles = null;
    private Vector3[] mSpreadVertices = null;
    private int[] mSpreadTriangles = null;
    private Vector3[] mPredictionVertices = null;
    private int[] mPredictionTriangles = null;

    private float mLastLimitsAngle = 0f;
    private float mLastSpreadAngle = 0f;

    private void Awake() {
        mLimitsVertices = new Vector3[(sLimitsSegments + 1) * 2];
        mLimitsTriangles = new int[sLimitsSegments * 6];
        mSpreadVertices = new Vector3[(sSpreadSegments + 1) * 2];
        mSpreadTriangles = new int[sSpreadSegments * 6];
        mPredictionVertices = new Vector3[(sSpreadSegments + 1) * 2];
        mPredictionTriangles = new int[sSpreadSegments * 6];
    }

    private void Start() {
        CreateTrajectory();
    }

    public void ManualUpdate(float angle, bool hasPrediction, float predictionAngle, 
        float limits, TorpedoSpreadType spreadType, bool valid) {
        float spreadFullAngle = TorpedoSpreadTypeMethods.GetAngle(spreadType);
        bool rebuildPrediction = false;
        
        if(!MyMath.Aprox(mLastSpreadAngle, spreadFullAngle, 0.01f)) {
            mLastSpreadAngle = spreadFullAngle;
            rebuildPrediction = true;
            CreateLimit(spreadFullAngle * 0.5f, sSpreadSegments, mSpreadVertices, mSpreadTriangles, mSpreadMeshFilter);
            if(hasPrediction) {
                CreateLimit(spreadFullAngle * 0.5f, sSpreadSegments, mPredictionVertices, mPredictionTriangles, mPredictionMeshFilter);
            }
        }

        // The limits fan is widened by half the spread, e.g. limits 40 and spread 20 give a
        // half-angle of 50 degrees; because it depends on the spread, a spread change forces a
        // rebuild too.
        if(!MyMath.Aprox(mLastLimitsAngle, limits, 0.01f) || rebuildPrediction) {
            mLastLimitsAngle = limits;
            CreateLimit(limits + spreadFullAngle * 0.5f, sLimitsSegments, mLimitsVertices, mLimitsTriangles, mLimitsMeshFilter);
        }

        mTrajectoryParent.localEulerAngles = new Vector3(0f, angle, 0f);
        mPredictionParent.localEulerAngles = new Vector3(0f, predictionAngle, 0f);
        
        // Toggling the prediction rebuilds its fan, since a spread change while hasPrediction was
        // false skipped it.
        if(mPredictionMeshRenderer.gameObject.activeSelf != hasPrediction) {
            mPredictionMeshRenderer.gameObject.SetActive(hasPrediction);
            CreateLimit(spreadFullAngle * 0.5f, sSpreadSegments, mPredictionVertices, mPredictionTriangles, mPredictionMeshFilter);
        }

        if(valid) {
            mTrajectoryMeshRenderer.material = mTrajectoryValidMaterial;
            mLimitsMeshRenderer.material = mLimitsValidMaterial;
            mSpreadMeshRenderer.material = mSpreadValidMaterial;
        } else {
            mTrajectoryMeshRenderer.material = mTrajectoryInvalidMaterial;
            mLimitsMeshRenderer.material = mLimitsInvalidMaterial;
            mSpreadMeshRenderer.material = mSpreadInvalidMaterial;
        }
    }

    /// <summary>
    /// Follows both the ruler's own offset and its parent's rotation when converting a distance
    /// along local +Z to world space.
    /// </summary>
    public Vector3 GetLookingDistanceWorldPoint(float lookingDistance) {
        return mTrajectory.TransformPoint(new Vector3(0f, 0f, lookingDistance));
    }

    private void CreateTrajectory() {
        int maxRange = 3000;
        if(maxRange % sGradationStepLen != 0 || maxRange % sMilestepLen != 0) {
            CSLog.ThrowException("Range not divisible by step");
        }
        // 3000 / 100 = 30 ticks plus the spine gives 31 bars of 8 vertices and 18 indices: 248
        // vertices and 558 indices.
        Vector3[] vertices = new Vector3[(maxRange / sGradationStepLen + 1) * 8];
        Vector2[] UVs = new Vector2[vertices.Length];
        int[] triangles = new int[(maxRange / sGradationStepLen + 1) * 18];
        // The spine is 1 unit wide and centred at z = 1500, so it spans z = 0 to 3000 and takes
        // the first bar slot.
        CreateBar(vertices, UVs, triangles, 0, 0, maxRange, 1f, 0f, maxRange / 2);

        int vi = 8;
        int ti = 18;
        for(int i = sGradationStepLen; i <= 3000; i += sGradationStepLen) {
            // Ticks are 3 wide and turned 90 degrees to lie across the spine at z = i; z = 500
            // gets a 12-long tick, z = 600 a 6-long one.
            CreateBar(vertices, UVs, triangles, vi, ti, (i % sMilestepLen == 0) ? 12 : 6, 3f, 90f, i);
            vi += 8;
            ti += 18;
        }

        Mesh m = mTrajectoryMeshFilter.mesh;
        m.vertices = vertices;
        m.uv = UVs;
        m.triangles = triangles;
        m.RecalculateBounds();
    }

    private void CreateLimit(float angle, int segments, Vector3[] vertices, int[] triangles, MeshFilter meshFilter) {
        int vi = 0;
        int ti = 0;
        // Takes segments + 1 evenly spaced directions from -angle to +angle; angle 15 with 12
        // segments steps 2.5 degrees, 0 pointing along +Z.
        for(int i = 0; i <= segments; i++) {
            float fi = (float)i / segments;
            float rad = (-angle + fi * angle * 2) * Mathf.Deg2Rad;
            Vector3 dir = new Vector3(Mathf.Sin(rad), 0f, Mathf.Cos(rad));
            // The outer edge reaches the ruler's end (3000 plus its local Z offset) and the inner
            // edge radius 45; both shift back 45 on Z, so the inner arc touches the origin at 0
            // degrees.
            vertices[vi] = dir * (3000f + mTrajectory.transform.localPosition.z) - 
                new Vector3(0f, 0f, 45f);
            vertices[vi + 1] = dir * 45f - 
                new Vector3(0f, 0f, 45f);
            // The first direction only adds vertices; each later one closes a quad with the
            // previous outer and inner pair, so exactly segments quads fill the index array.
            if(vi >= 2) {
                triangles[ti] = vi - 1;
                triangles[ti + 1] = vi - 2;
                triangles[ti + 2] = vi;
                triangles[ti + 3] = vi - 1;
                triangles[ti + 4] = vi;
                triangles[ti + 5] = vi + 1;
                ti += 6;
            }
            vi += 2;
        }
        Mesh m = meshFilter.mesh;
        m.vertices = vertices;
        m.triangles = triangles;
        m.RecalculateBounds();
    }

    private void CreateBar(Vector3[] vertices, Vector2[] UVs, int[] triangles, int vi, int ti,
        float len, float width, float angle, float z) {
        angle *= Mathf.Deg2Rad;
        Vector3 a = new Vector3(Mathf.Sin(angle), 0f, Mathf.Cos(angle)) * len * 0.5f + new Vector3(0f, 0f, z);
        Vector3 b = new Vector3(Mathf.Sin(angle + Mathf.PI), 0f, Mathf.Cos(angle + Mathf.PI)) * len * 0.5f + new Vector3(0f, 0f, z);

        Vector3 dir = b - a;
        Vector3 perp = new Vector3(-dir.z, 0f, dir.x).normalized * width * 0.5f;

        // Cuts at 0, w/2/len, 1 - w/2/len and 1 give two caps half the width long and a middle
        // strip; a 6-long, 3-wide tick cuts at 0, 0.25, 0.75 and 1.
        vertices[vi] = Vector3.Lerp(a, b, 0) + perp;
        vertices[vi + 1] = Vector3.Lerp(a, b, 0) - perp;
        vertices[vi + 2] = Vector3.Lerp(a, b, width * 0.5f / len) + perp;
        vertices[vi + 3] = Vector3.Lerp(a, b, width * 0.5f / len) - perp;
        vertices[vi + 4] = Vector3.Lerp(a, b, 1 - width * 0.5f / len) + perp;
        vertices[vi + 5] = Vector3.Lerp(a, b, 1 - width * 0.5f / len) - perp;
        vertices[vi + 6] = Vector3.Lerp(a, b, 1) + perp;
        vertices[vi + 7] = Vector3.Lerp(a, b, 1) - perp;

        // V covers 0 to 0.5 on the first cap and 0.5 to 1 on the last while the middle stays at
        // 0.5, so the texture's halves land on the ends whatever the length.
        UVs[vi] = new Vector2(0, 0);
        UVs[vi + 1] = new Vector2(1, 0);
        UVs[vi + 2] = new Vector2(0, 0.5f);
        UVs[vi + 3] = new Vector2(1, 0.5f);
        UVs[vi + 4] = new Vector2(0, 0.5f);
        UVs[vi + 5] = new Vector2(1, 0.5f);
        UVs[vi + 6] = new Vector2(0, 1);
        UVs[vi + 7] = new Vector2(1, 1);

        triangles[ti] = vi;
        triangles[ti + 1] = vi + 2;
        triangles[ti + 2] = vi + 3;
        triangles[ti + 3] = vi;
        triangles[ti + 4] = vi + 3;
        triangles[ti + 5] = vi + 1;
        triangles[ti + 6] = vi + 2;
        triangles[ti + 7] = vi + 4;
        triangles[ti + 8] = vi + 5;
        triangles[ti + 9] = vi + 2;
        triangles[ti + 10] = vi + 5;
        triangles[ti + 11] = vi + 3;
        triangles[ti + 12] = vi + 4;
        triangles[ti + 13] = vi + 6;
        triangles[ti + 14] = vi + 7;
        triangles[ti + 15] = vi + 4;
        triangles[ti + 16] = vi + 7;
        triangles[ti + 17] = vi + 5;
    }
}
