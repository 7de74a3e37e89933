using UnityEngine;

/// <summary>
/// The spectator overlay, faded in once the local ship is lost and the camera starts spectating.
/// </summary>
public class GamePlaySpectator : MonoBehaviour
{
    private static GamePlaySpectator sInstance;

    [SerializeField]
    private CanvasGroup mContent;

    private bool mSpectating;

    public static GamePlaySpectator Instance
    {
        get { return sInstance; }
    }

    void Awake()
    {
        sInstance = this;
        mContent.alpha = 0f;
    }

    void Update()
    {
        // Shown only while spectating: it fades in over half a second and out again when the
        // battle ends.
        bool visible = mSpectating && GamePlaySceneController.Instance.GetGamePlayState() == GamePlayState.Spectating;
        float target = visible ? 1f : 0f;
        if (mContent.alpha != target)
        {
            mContent.alpha = Mathf.Clamp01(mContent.alpha + (visible ? 2f : -2f) * Time.deltaTime);
        }
    }

    public void StartSpectating()
    {
        mSpectating = true;
    }
}
