/*
 * Points the flare batch at the camera assigned in the inspector, or else at the world camera in
 * the gameplay scene and the main camera elsewhere. On Low graphics, Start switches the whole
 * object off.
 */
using UnityEngine;

public class LensFlareController : MonoBehaviour {

    public static LensFlareController Instance;
    [SerializeField]
    private ProFlareBatch mBatch;
    [SerializeField]
    private Camera  mGameCamera;

    private void Awake()
    {
        SetupCamera();
    }

    private void Start()
    {
        if (GameData.Instance.GetSettings().CurrentGraphicsLevel() == GraphicsLevel.Low)
        {
            gameObject.SetActive(false);
        }
    }

    private void SetupCamera()
    {
        if(mGameCamera == null)
        {
            if(MySceneManager.ActiveScene() == Scenes.GAME_PLAY_SCENE)
            {
                mGameCamera = GamePlayGlobalData.Instance.GetWorldCamera();
            }
            else
            {
                mGameCamera = Camera.main;
            }
        }
        mBatch.GameCamera = mGameCamera;
    }
}
