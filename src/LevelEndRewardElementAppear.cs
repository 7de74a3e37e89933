/*
 * Fades this object's CanvasGroup in from alpha 0. Once the serialized mDelay counts down, alpha
 * follows an exponential ease-in-out over 0.3 seconds, then holds its final value.
 */
using UnityEngine;

public class LevelEndRewardElementAppear : MonoBehaviour 
{
    [SerializeField]private float mDelay = 0;

    const float TotalShowTime = 0.3f;
    float mTimeElapsed;
    CanvasGroup mCanvasGroup;

    void Awake()
    {
        mCanvasGroup = GetComponent<CanvasGroup>();
        mCanvasGroup.alpha = 0;
    }

    void Update()
    {
        float dt = Time.deltaTime;

        mDelay -= dt;
        if (mDelay <= 0)
        {
            mTimeElapsed += dt;
            float key = Mathf.Clamp01(mTimeElapsed / TotalShowTime);
            mCanvasGroup.alpha = Easing.Exponential.InOut(key);
        }
    }
}
