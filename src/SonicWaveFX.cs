/*
 * Draws an expanding ring that is rebuilt every frame. After an optional delay, animation curves
 * sampled at elapsed time over scaled lifetime give the ring's alpha, thickness and inner radius,
 * and each of mSides segments adds an inner and an outer vertex. When the lifetime ends, a
 * poolable instance deactivates and reports done; other instances are destroyed. OnRespwaned
 * rewinds the delay and elapsed time for reuse.
 */
using UnityEngine;

public class SonicWaveFX : FXBase
{

    [SerializeField]
    private int mSides = 32;
    [SerializeField]
    private float mTimeToLive = 1;
    [SerializeField]
    private float mTimeToLiveScale = 1;
    [SerializeField]
    private float mDelay;

    [SerializeField]
    private AnimationCurve mThicknessOverLifeTime;
    [SerializeField]
    private float mThicknessScale = 1;
    [SerializeField]
    private AnimationCurve mInnerRadiusOverLifeTime;
    [SerializeField]
    private float mInnerRadiusScale = 1;

    [SerializeField]
    private AnimationCurve mAlphaOverLifeTime;

    [SerializeField]
    private Transform mTargetToFace;

    [SerializeField]
    private float mTextureHeightOverWidth = 1f;

    private Mesh mMesh;
    private Vector3[] mVertices;
    private Vector2[] mUVs;
    private Vector2[] mAlphas;
    private int[] mTriangles;

    private float mTimeElapsed = 0f;
    /// <summary>
    /// Starts at 0, so the first Update allocates the buffers; changing mSides later reallocates
    /// them.
    /// </summary>
    private int mLastSides;

    private float mStartDelay;

    private float mStartTimeToLive;
    private bool mPoolable;
    private bool mIsDone;

    private void Awake()
    {
        mMesh = GetComponent<MeshFilter>().mesh;
        mStartDelay = mDelay;
    }

    private void Update()
    {
        if (mLastSides != mSides)
        {
            mLastSides = mSides;
            // 32 sides give 64 vertices and 192 triangle indices, two triangles per side.
            mVertices = new Vector3[mSides * 2];
            mUVs = new Vector2[mVertices.Length];
            mAlphas = new Vector2[mVertices.Length];
            mTriangles = new int[mSides * 6];
        }

        // Keeps counting below zero once passed; only OnRespwaned restores it.
        mDelay -= Time.deltaTime;
        if(mDelay > 0)
        {
            return;
        }

        // With lifetime 1 and scale 2, the ratio at 0.5 s is 0.25.
        float currentTimeOverLifeTimeRatio = mTimeElapsed / (mTimeToLive * mTimeToLiveScale);
        float alpha = mAlphaOverLifeTime.Evaluate(currentTimeOverLifeTimeRatio);
        float thickness = mThicknessOverLifeTime.Evaluate(currentTimeOverLifeTimeRatio) * mThicknessScale;
        float innerRadius = mInnerRadiusOverLifeTime.Evaluate(currentTimeOverLifeTimeRatio) * mInnerRadiusScale;
        float outerRadius = innerRadius + thickness;
        int uvIndex = 0;
        int triangleIndex = 0;
        for (int i = 0; i < mSides; i++)
        {
            float normalizedAngle = (float)i / (float)mSides;
            float angle = normalizedAngle * Mathf.PI * 2f;

            // U grows with arc length at the outer radius divided by strip height, so the texture
            // tiles along the ring and keeps its height-to-width ratio.
            float arc = Mathf.PI * 2f * outerRadius * normalizedAngle;
            float height = thickness * mTextureHeightOverWidth;

            Vector3 circleFace = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);

            mVertices[uvIndex] = circleFace * innerRadius;
            mVertices[uvIndex + 1] = circleFace * outerRadius;
            mUVs[uvIndex] = new Vector2(arc / height, 0);
            mUVs[uvIndex + 1] = new Vector2(arc / height, 1);
            // Alpha goes in the uv2 X channel and is equal for every vertex this frame.
            mAlphas[uvIndex] = new Vector2(alpha, 0);
            mAlphas[uvIndex + 1] = new Vector2(alpha, 0);

            // The first segment closes the ring by joining pair 0/1 to the last pair, which is
            // 62/63 with 32 sides.
            if(i == 0)
            {
                mTriangles[triangleIndex] = 1;
                mTriangles[triangleIndex + 1] = 0;
                mTriangles[triangleIndex + 2] = (mSides * 2) - 2;

                mTriangles[triangleIndex + 3] = 1;
                mTriangles[triangleIndex + 4] = (mSides * 2) - 2;
                mTriangles[triangleIndex + 5] = (mSides * 2) - 1;
            }
            else
            {
                // Each later segment joins its pair to the previous one.
                mTriangles[triangleIndex] = uvIndex + 1;
                mTriangles[triangleIndex + 1] = uvIndex;
                mTriangles[triangleIndex + 2] = uvIndex - 2;

                mTriangles[triangleIndex + 3] = uvIndex + 1;
                mTriangles[triangleIndex + 4] = uvIndex - 2;
                mTriangles[triangleIndex + 5] = uvIndex - 1;
            }

            uvIndex += 2;
            triangleIndex += 6;
        }

        mMesh.vertices = mVertices;
        mMesh.uv = mUVs;
        mMesh.uv2 = mAlphas;
        mMesh.triangles = mTriangles;
        // Bounds follow the changing radius, so culling uses the current size.
        mMesh.RecalculateBounds();

        if(mTargetToFace)
        {
            transform.LookAt(mTargetToFace);
        }

        mTimeElapsed += Time.deltaTime;
        // Measured against the current scale, so changing the scale mid-life moves the end point.
        if(mTimeElapsed >= mTimeToLive * mTimeToLiveScale)
        {
            if (mPoolable)
            {
                mIsDone = true;
                gameObject.SetActive(false);
            }
            else
            {
                GameObject.DestroyImmediate(gameObject);
            }
        }
    }

    public void SetTimeToLive(float value)
    {
        mTimeToLive = value;
    }

    public void SetTimeToLiveScale(float value)
    {
        mTimeToLiveScale = value;
    }

    public void SetThicknessScale(float value)
    {
        mThicknessScale = value;
    }

    public void SetInnerRadiusScale(float value)
    {
        mInnerRadiusScale = value;
    }

    public void SetTargetToFace(Transform target)
    {
        mTargetToFace = target;
    }

    public void SetPoolable(bool state)
    {
        mPoolable = state;
    }

    /// <summary>
    /// Does not restore the lifetime or the scales; callers set those after respawn, as the turret
    /// shot does.
    /// </summary>
    public void OnRespwaned(Vector3 pos)
    {
        mIsDone = false;
        mDelay = mStartDelay;
        mTimeElapsed = 0f;
        gameObject.SetActive(true);

        transform.position = pos;
    }

    public bool IsDone()
    {
        return mIsDone;
    }
}
