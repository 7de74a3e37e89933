/*
 * OnHit takes a Text from the pool, or instantiates one under the points parent when the pool is
 * empty, writes the damage with a leading minus and starts a FloatingPoint for it. Update moves
 * every live point each frame and hands expired ones back to mPool. Update reads the world camera
 * from GamePlayGlobalData, so that instance must exist before the first frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Damage numbers over the points the local player hits: each follows its world point on screen,
/// rises and fades over a second, then goes back to the pool.
/// </summary>
public class GamePlayDamageFloatingPointsManager : MonoBehaviour
{
    private const float sLifeTime = 1f;
    private const float sRiseHeight = 40f;

    private static GamePlayDamageFloatingPointsManager sInstance;

    [SerializeField]
    private RectTransform mPointsParent;
    [SerializeField]
    private Text mFloatingPointPrefab;

    /// <summary>
    /// Live numbers, oldest first since OnHit appends; mPool holds deactivated Texts ready for
    /// reuse.
    /// </summary>
    private List<FloatingPoint> mPoints = new List<FloatingPoint>();
    private List<Text> mPool = new List<Text>();

    private class FloatingPoint
    {
        public Text mText;
        public RectTransform mRectTransform;
        public Vector3 mWorldPoint;
        public float mStartTime;
    }

    public static GamePlayDamageFloatingPointsManager Instance
    {
        get { return sInstance; }
    }

    void Awake()
    {
        sInstance = this;
    }

    void Update()
    {
        Camera worldCamera = GamePlayGlobalData.Instance.GetWorldCamera();
        Rect area = mPointsParent.rect;
        for (int i = 0; i < mPoints.Count; i++)
        {
            FloatingPoint point = mPoints[i];
            // Fraction of the life used: 0.25 s after the hit t is 0.25, so the number sits 10
            // units above its point with alpha 0.75.
            float t = (Time.time - point.mStartTime) / sLifeTime;
            if (t >= 1f)
            {
                point.mText.gameObject.SetActive(false);
                mPool.Add(point.mText);
                mPoints.RemoveAt(i);
                // RemoveAt shifts the later points down one place; stepping i back keeps the next
                // one from being skipped.
                i--;
                continue;
            }

            Vector3 viewport = worldCamera.WorldToViewportPoint(point.mWorldPoint);
            // Behind the camera nothing is drawn.
            point.mText.enabled = viewport.z > 0f;
            // Viewport (0.5, 0.5) maps to (0, 0); viewport x 0.75 in an 800-wide area gives x 200.
            point.mRectTransform.anchoredPosition = new Vector2((viewport.x - 0.5f) * area.width,
                                                                (viewport.y - 0.5f) * area.height + t * sRiseHeight);
            Color color = point.mText.color;
            color.a = 1f - t;
            point.mText.color = color;
        }
    }

    public void OnHit(Vector3 worldHitPoint, int damage)
    {
        Text text;
        if (mPool.Count > 0)
        {
            text = mPool[mPool.Count - 1];
            mPool.RemoveAt(mPool.Count - 1);
        }
        else
        {
            text = Instantiate(mFloatingPointPrefab);
            text.transform.SetParent(mPointsParent, false);
        }
        text.gameObject.SetActive(true);
        text.text = "-" + StringUtils.GetFormatedInt(damage);

        FloatingPoint point = new FloatingPoint();
        point.mText = text;
        point.mRectTransform = text.GetComponent<RectTransform>();
        point.mWorldPoint = worldHitPoint;
        point.mStartTime = Time.time;
        mPoints.Add(point);
    }
}
