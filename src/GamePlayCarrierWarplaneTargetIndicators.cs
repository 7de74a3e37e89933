/*
 * Draws progress markers for carrier warplane targets as one mesh, rebuilt every frame from the
 * MeshFilter's mesh. Spawn, mission-complete and death events edit a list of indicator objects.
 * Update then resets the write cursors, and CreateTargets writes two quads per entry into arrays
 * that only grow. Leftover triangle indices from a longer previous frame are zeroed before the
 * arrays are pushed to the mesh. Each marker is a background quad in the unfilled color plus a
 * filled quad whose length follows the plane's outbound progress.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamePlayCarrierWarplaneTargetIndicators : MonoBehaviour
{
    [SerializeField] private Color mFilledColor;
    [SerializeField] private Color mUnfilledColor;
    private Mesh mMesh;
    private Vector3[] mVertices;
    private Vector2[] mUVs;
    private Color[] mColors;
    private int[] mTriangles;
    private int mLastTriangleIndex;
    private int mVertexIndex;
    private int mTriangleIndex;
    private List<GamePlayCarrierWarplaneTargetIndicator> mTargets;

    private void Start()
    {
        mMesh = GetComponent<MeshFilter>().mesh;
        mVertices = new Vector3[0];
        mUVs = new Vector2[0];
        mColors = new Color[0];
        mTriangles = new int[0];
        // The event methods read mTargets, so they depend on Start having run first.
        mTargets = new List<GamePlayCarrierWarplaneTargetIndicator>();
    }

    private void Update()
    {
        mVertexIndex = 0;
        mTriangleIndex = 0;

        CreateTargets();

        // The arrays never shrink, so indices between this frame's end and last frame's end are
        // set to 0, which turns the old triangles into degenerate ones at vertex 0. For example, 3
        // markers last frame (36 indices) and 2 now (24) clear indices 24 to 35.
        for(int i = mTriangleIndex; i < mLastTriangleIndex; i ++)
        {
            mTriangles[i] = 0;
        }
        mLastTriangleIndex = mTriangleIndex;

        mMesh.vertices = mVertices;
        mMesh.uv = mUVs;
        mMesh.colors = mColors;
        mMesh.triangles = mTriangles;
        mMesh.RecalculateBounds();
    }

    public void OnCarrierWarplaneSpawned(InAirCarrierWarplaneInstance instance)
    {
        var target = new GamePlayCarrierWarplaneTargetIndicator();
        target.Init(instance);
        mTargets.Add(target);
    }

    /// <summary>
    /// Drops the first entry for this plane at once, with no fade; a plane with no entry is
    /// ignored.
    /// </summary>
    public void OnCarrierWarplaneMissionComplete(InAirCarrierWarplaneInstance instance)
    {
        int numTargets = mTargets.Count;
        for(int i = 0; i < numTargets; i ++)
        {
            if(mTargets[i].mInstance == instance)
            {
                mTargets.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// The entry is kept here so that CreateTargets can drain its fill and fade it out.
    /// </summary>
    public void OnCarrierWarplaneDie(InAirCarrierWarplaneInstance instance)
    {
        int numTargets = mTargets.Count;
        for(int i = 0; i < numTargets; i ++)
        {
            if(mTargets[i].mInstance == instance)
            {
                mTargets[i].OnDie();
                return;
            }
        }
    }

    private void CreateTargets()
    {
        // The cursors are 0 here, so this reserves 8 vertices and 12 indices per marker, two quads
        // each; for example, 5 markers need 40 vertices and 60 indices.
        CheckVertexBuffer(mTargets.Count * 4 * 2);
        CheckTriangleBuffer(mTargets.Count  * 6 * 2);
        float targetSize = 7;
        for(int i = 0; i < mTargets.Count; i ++)
        {
            GamePlayCarrierWarplaneTargetIndicator target = mTargets[i];
            Color filledIconColor = mFilledColor;
            Color unfilledIconColor = mUnfilledColor;
            if(target.mIsDead)
            {
                // A dead marker's fill drains at 2 per second, so 0.8 reaches 0 in 0.4 s. Its
                // alpha stays full until 1.5 s after mDieTime and then fades over 0.5 s: at 1.75 s
                // t is 0.5 and alpha is halved, and at 2 s the entry is removed.
                target.mLastRate = Mathf.Max(0f, target.mLastRate - Time.deltaTime * 2f);
                float t = Mathf.Max(0f, (Time.time - target.mDieTime - 1.5f) / 0.5f);
                if(t >= 1)
                {
                    // Stepping i back keeps the entry that slid into this slot from being skipped
                    // after RemoveAt.
                    mTargets.RemoveAt(i);
                    i --;
                    continue;
                }
                filledIconColor.a = mFilledColor.a * (1 - t);
                unfilledIconColor.a = mUnfilledColor.a * (1 - t);
            }
            else
            {
                target.mLastRate = target.mInstance.GetFlyingToTargetRate();
            }
            // Each quad spans 7 times mTargetDir and mTargetRight on either side of mTargetPos.
            // Vertices 0 and 1 form the far edge and 2 and 3 the near edge, and triangles (0,1,3)
            // and (0,3,2) cover the quad.
            Vector3 targetSideDir = target.mTargetDir * targetSize;
            Vector3 targetRight = target.mTargetRight * targetSize;
            // The filled quad is lifted 0.1 on Y so it sits just above the background quad lying
            // in the same place.
            Vector3 targetErrorForZ = new Vector3(0, 0.1f, 0);
            mVertices[mVertexIndex] = target.mTargetPos + targetSideDir - targetRight;
            mVertices[mVertexIndex + 1] = target.mTargetPos + targetSideDir + targetRight;
            mVertices[mVertexIndex + 2] = target.mTargetPos - targetSideDir - targetRight;
            mVertices[mVertexIndex + 3] = target.mTargetPos - targetSideDir + targetRight;

            mUVs[mVertexIndex] = new Vector2(0, 1);
            mUVs[mVertexIndex + 1] = new Vector2(1, 1);
            mUVs[mVertexIndex + 2] = new Vector2(0, 0);
            mUVs[mVertexIndex + 3] = new Vector2(1, 0);

            mColors[mVertexIndex] = unfilledIconColor;
            mColors[mVertexIndex + 1] = unfilledIconColor;
            mColors[mVertexIndex + 2] = unfilledIconColor;
            mColors[mVertexIndex + 3] = unfilledIconColor;

            mTriangles[mTriangleIndex] = mVertexIndex;
            mTriangles[mTriangleIndex + 1] = mVertexIndex + 1;
            mTriangles[mTriangleIndex + 2] = mVertexIndex + 3;
            mTriangles[mTriangleIndex + 3] = mVertexIndex;
            mTriangles[mTriangleIndex + 4] = mVertexIndex + 3;
            mTriangles[mTriangleIndex + 5] = mVertexIndex + 2;

            mVertexIndex += 4;
            mTriangleIndex += 6;

            // The filled quad starts at the near edge, and its far edge lies 2 × rate × side
            // beyond it. For example, rate 0.25 covers a quarter of the 14-unit length, 3.5 units.
            // V runs from 0 to rate, so the texture is cut off rather than squeezed.
            mVertices[mVertexIndex] = target.mTargetPos - targetSideDir + targetSideDir * 2f * target.mLastRate - targetRight + targetErrorForZ;
            mVertices[mVertexIndex + 1] = target.mTargetPos - targetSideDir + targetSideDir * 2f * target.mLastRate + targetRight + targetErrorForZ;
            mVertices[mVertexIndex + 2] = target.mTargetPos - targetSideDir - targetRight + targetErrorForZ;
            mVertices[mVertexIndex + 3] = target.mTargetPos - targetSideDir + targetRight + targetErrorForZ;

            mUVs[mVertexIndex] = new Vector2(0, target.mLastRate);
            mUVs[mVertexIndex + 1] = new Vector2(1, target.mLastRate);
            mUVs[mVertexIndex + 2] = new Vector2(0, 0);
            mUVs[mVertexIndex + 3] = new Vector2(1, 0);

            mColors[mVertexIndex] = filledIconColor;
            mColors[mVertexIndex + 1] = filledIconColor;
            mColors[mVertexIndex + 2] = filledIconColor;
            mColors[mVertexIndex + 3] = filledIconColor;

            mTriangles[mTriangleIndex] = mVertexIndex;
            mTriangles[mTriangleIndex + 1] = mVertexIndex + 1;
            mTriangles[mTriangleIndex + 2] = mVertexIndex + 3;
            mTriangles[mTriangleIndex + 3] = mVertexIndex;
            mTriangles[mTriangleIndex + 4] = mVertexIndex + 3;
            mTriangles[mTriangleIndex + 5] = mVertexIndex + 2;

            mVertexIndex += 4;
            mTriangleIndex += 6;
        }
    }

    /// <summary>
    /// The vertex, UV and color arrays grow together so they keep equal length, and they never
    /// shrink.
    /// </summary>
    private void CheckVertexBuffer(int needed)
    {
        if(mVertexIndex + needed > mVertices.Length)
        {
            int size = mVertexIndex + needed;
            System.Array.Resize(ref mVertices, size);
            System.Array.Resize(ref mUVs, size);
            System.Array.Resize(ref mColors, size);
        }
    }

    private void CheckTriangleBuffer(int needed)
    {
        if(mTriangleIndex + needed > mTriangles.Length)
        {
            System.Array.Resize(ref mTriangles, mTriangleIndex + needed);
        }
    }
}
