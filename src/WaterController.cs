/*
 * Keeps one water object as a child of this object, loaded from the resource path for the current
 * water-quality setting. Each frame it reloads the water when none exists or the quality has
 * changed, destroying the old copy first. During gameplay an existing water object is left as it
 * is, so quality changes take effect only outside that scene.
 */
using UnityEngine;

public class WaterController : MonoBehaviour
{
  [SerializeField]
  private string mLowResourcePath;

  [SerializeField]
  private string mMediumResourcePath;

  [SerializeField]
  private string mMaxResourcePath;

  private GameObject mCurrentWater;

  private WaterQuality mLastWaterQuality;

  void Start()
  {
    // Calling Update here creates the water before the first frame is drawn.
    Update();
  }

  void Update()
  {
    if (MySceneManager.ActiveScene() == Scenes.GAME_PLAY_SCENE && mCurrentWater)
    {
      return;
    }
    WaterQuality waterQuality = GameData.Instance.GetSettings().CurrentWaterQuality();
    if (!mCurrentWater || waterQuality != mLastWaterQuality)
    {
      if (mCurrentWater)
      {
        Destroy(mCurrentWater);
      }
      // The new quality is recorded before loading so the next frame compares against it.
      mLastWaterQuality = waterQuality;
      string resourcePath = null;
      if (waterQuality == WaterQuality.Low)
      {
        resourcePath = mLowResourcePath;
      }
      else if (waterQuality == WaterQuality.Medium)
      {
        resourcePath = mMediumResourcePath;
      }
      else if (waterQuality == WaterQuality.Max)
      {
        resourcePath = mMaxResourcePath;
      }
      else
      {
        // Any quality other than the three known levels is reported here.
        CSLog.ThrowException("Unknown water quality:" + (int)waterQuality);
      }
      mCurrentWater = Instantiate(Resources.Load<GameObject>(resourcePath));
      // As a child, the water moves with this object's transform.
      mCurrentWater.transform.SetParent(transform);
    }
  }
}
