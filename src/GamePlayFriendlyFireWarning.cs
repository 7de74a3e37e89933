/*
 * Warns about friendly fire by playing a sound and blinking a canvas group. OnFriendlyFire records
 * the time of the last accepted report, at most one every 2 seconds. Update derives the blink from
 * the time elapsed since that report.
 */
using UnityEngine;

public class GamePlayFriendlyFireWarning : MonoBehaviour
{
    private static GamePlayFriendlyFireWarning sInstance;

    [SerializeField]
    private CanvasGroup mContent;
    [SerializeField]
    private AudioClip mWarningSound;

    /// <summary>
    /// Starting at -99 makes the first report pass the 2-second check and keeps the overlay hidden
    /// until a report arrives.
    /// </summary>
    private float mLastFriendlyFire = -99.0f;

    public static GamePlayFriendlyFireWarning Instance
    {
        get { return sInstance; }
    }

    void Awake()
    {
        sInstance = this;
    }

    void Update()
    {
        // Outside an active battle the warning fades out at 4 alpha per second instead of
        // blinking.
        if (!GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState()))
        {
            if(mContent.alpha > 0.0f)
            {
                mContent.alpha -= Time.deltaTime * 4.0f;
            }
            
            return;
        }
        
        // This normalizes the time since the last report so that the blink window spans 3 seconds,
        // mapped to 0..1.
        float diff = (Time.time - mLastFriendlyFire) / 3.0f;
        if (diff >= 1.0f)
        {
            if(mContent.alpha > 0.0f)
            {
                mContent.alpha = 0.0f;
            }
        }
        else
        {
            // Taking |sin(diff·5π)| gives five full blinks over the 3 seconds. For example, diff
            // 0.1 gives sin(0.5π) = 1, a peak, and diff 0.2 gives 0, dark.
            mContent.alpha = Mathf.Abs(Mathf.Sin(diff * Mathf.PI * 5.0f));
        }
    }

    public void OnFriendlyFire()
    {
        if (Time.time - mLastFriendlyFire > 2.0f)
        {
            Sound2DManager.Instance.PlaySFX(mWarningSound);
            mLastFriendlyFire = Time.time;
        }
    }
}
