/*
 * Fire on a stricken ship. Awake builds a unit quad for the glow, and Update turns it toward the
 * camera and flickers its alpha by lerping to random targets. Once the parent tilts more than 30
 * degrees from upright, emission stops, the glow fades over 0.3 s, and the object is destroyed
 * after the last particle dies.
 */
using UnityEngine;

public class ShipFireFX : MonoBehaviour {

    [SerializeField]
    private Transform mGlow;
    [SerializeField]
    private Color mGlowColor;

    private Mesh mGlowMesh;
    private Color[] mColors;
    private ParticleSystem mParticleSystem;

    private float mCurrentGlowAlpha;
    private float mTargetGlowAlpha;
    private float mTimeElapsed;
    private float mTransitionTime;

    private bool mReachedCriticalAngle = false;
    private float mTimeSinceReachedCriticalAngle;
    /// <summary>
    /// Also used as the first flicker target in Awake.
    /// </summary>
    private const float mTimeToDissappear = 0.3f;

    private void Awake()
    {
        mParticleSystem = GetComponent<ParticleSystem>();
        Vector3[] vertices = new Vector3[4];
        Vector2[] uvs = new Vector2[4];
        int[] triangles = new int[6];
        // All four colours start at zero alpha, so the glow stays invisible until Update writes
        // them.
        mColors = new Color[4];

        vertices[0] = new Vector3(-0.5f, -0.5f, 0);
        vertices[1] = new Vector3(-0.5f, 0.5f, 0);
        vertices[2] = new Vector3(0.5f, 0.5f, 0);
        vertices[3] = new Vector3(0.5f, -0.5f, 0);
        uvs[0] = new Vector2(0, 0);
        uvs[1] = new Vector2(0, 1);
        uvs[2] = new Vector2(1, 1);
        uvs[3] = new Vector2(1, 0);
        triangles[0] = 0;
        triangles[1] = 1;
        triangles[2] = 2;
        triangles[3] = 0;
        triangles[4] = 2;
        triangles[5] = 3;

        mGlowMesh = mGlow.GetComponent<MeshFilter>().mesh;
        mGlowMesh.vertices = vertices;
        mGlowMesh.uv = uvs;
        mGlowMesh.colors = mColors;
        mGlowMesh.triangles = triangles;

        mCurrentGlowAlpha = 0;
        mTargetGlowAlpha = mTimeToDissappear;
        // The first transition ramps alpha from 0 to 0.3 over 2 s; later ones are far shorter.
        mTransitionTime = 2f;
    }

    private void Update()
    {
        mGlow.LookAt(GamePlayGlobalData.Instance.GetWorldCamera().transform);

        float timeRatio = mTimeElapsed / mTransitionTime;
        float alpha = Mathf.Lerp(mCurrentGlowAlpha, mTargetGlowAlpha, timeRatio);

        if (mReachedCriticalAngle)
        {
            // 0.15 s after tilting, the ratio is 0.5, which halves the flicker alpha.
            float distanceFadingRatio = mTimeSinceReachedCriticalAngle / mTimeToDissappear;
            if (distanceFadingRatio >= 1)
            {
                distanceFadingRatio = 1f;
                // Destroyed only when the fade is complete and no particles remain; until then the
                // glow keeps rendering at alpha 0.
                if (!mParticleSystem.IsAlive())
                {
                    Destroy(gameObject);
                }
            }
            alpha *= (1.0f - distanceFadingRatio);

            for (int i = 0; i < 4; i++)
            {
                mColors[i] = new Color(mGlowColor.r, mGlowColor.g, mGlowColor.b, alpha);
            }
            mGlowMesh.colors = mColors;
            mTimeSinceReachedCriticalAngle += Time.deltaTime;
        }
        else
        {
            if (timeRatio >= 1)
            {
                mCurrentGlowAlpha = mTargetGlowAlpha;
                // New flicker step of 0.2 to 0.5 alpha over 0.05 to 0.2 s. It starts from the
                // previous target, so alpha does not jump.
                mTargetGlowAlpha = MyMath.GetRandomFloat(0.2f, 0.5f);
                mTransitionTime = MyMath.GetRandomFloat(0.05f, 0.2f);
                mTimeElapsed = 0;
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    mColors[i] = new Color(mGlowColor.r, mGlowColor.g, mGlowColor.b, alpha);
                }
                mGlowMesh.colors = mColors;
                mTimeElapsed += Time.deltaTime;
            }

            if(Vector3.Angle(Vector3.up, transform.parent.up) > 30)
            {
                mReachedCriticalAngle = true;
                ParticleSystem.EmissionModule module = mParticleSystem.emission;
                module.enabled = false;
                // With looping off and emission disabled, IsAlive eventually turns false, which
                // the fade branch waits for. The tilt flag is never cleared.
                mParticleSystem.loop = false;
            }
        }
    }

    public void SetScale(float value)
    {
        transform.localScale = Vector3.one * value;
    }
}
