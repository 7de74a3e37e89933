/*
 * Spawns water impact effects only near and in front of the world camera. It reuses any finished
 * effect before instantiating a new one.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayWaterImpactManager : MonoBehaviour {

  private static GamePlayWaterImpactManager sInstance;

  [SerializeField]
  private WaterImpactController mWaterImpactPrefab;

  private List<WaterImpactController> mInstances = new List<WaterImpactController>();


  public static GamePlayWaterImpactManager Instance {
    get {
      return sInstance;
    }
  }


  void Awake() {
    sInstance = this;
  }
	
  public void InstantiateWaterImpact(Vector3 pos, float scale = 1f) {
    float distance = Vector3.Distance(pos, GamePlayGlobalData.Instance.GetWorldCameraPos());
    // Scaling by FOV over 60 makes a narrower view count splashes as nearer. For example, 4000
    // units at FOV 30 becomes 2000, which passes the 3000 limit.
    distance *= GamePlayGlobalData.Instance.GetWorldCameraFOV() / 60f;
    if (distance < 3000f) {
      Vector3 viewportPos = GamePlayGlobalData.Instance.GetWorldCamera().WorldToViewportPoint(pos);
      // The z > 0 test rejects points behind the camera.
      if (viewportPos.z > 0f && MyMath.IsInUnitRectangle(viewportPos)) {
        // This is a linear scan for the first finished effect. The list only grows, and every
        // effect stays in it for reuse.
        foreach (WaterImpactController instance in mInstances) {
          if (instance.IsDone()) {
            instance.OnRespwaned(pos, scale);
            return;
          }
        }
        WaterImpactController waterImpactController = GameObject.Instantiate(mWaterImpactPrefab);
        mInstances.Add(waterImpactController);
        waterImpactController.OnRespwaned(pos, scale);
      }
    }
  }
}
