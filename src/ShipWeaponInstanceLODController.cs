/*
 * Turns a weapon's mesh renderers on or off by distance from the world camera, checked every half
 * second. The owner drives it through ManualUpdate. A state set by SetForcedState overrides the
 * distance check on every ManualUpdate until DisableForcedState is called.
 */
using UnityEngine;

public class ShipWeaponInstanceLODController {
  private const float sCheckInterval = 0.5f;

  private GamePlayGlobalData mGamePlayGlobalData;

  private Transform mWeaponTransform;
  private MeshRenderer[] mMeshRenderers;
  
  private float mSize;
  private float mNextCheckTime;
  private bool mEnabled;

  private bool mForcedStateActive = false;
  private bool mForcedState;


  public ShipWeaponInstanceLODController(Transform transform, MeshRenderer[] meshRenderers, float size) {
    this.mGamePlayGlobalData = GamePlayGlobalData.Instance;
    this.mWeaponTransform = transform;
    this.mMeshRenderers = meshRenderers;
    this.mSize = size;
    // A random first check time spreads weapons across the interval so they don't all check on the
    // same frame.
    this.mNextCheckTime = Time.time + MyMath.GetRandomFloat(0f, sCheckInterval);
    this.mEnabled = true;
    foreach (MeshRenderer mr in this.mMeshRenderers) {
      mr.enabled = this.mEnabled;
    }
  }

  public void ManualUpdate() {
    if (this.mForcedStateActive) {
      if (this.mEnabled != this.mForcedState) {
        this.mEnabled = this.mForcedState;
        foreach (MeshRenderer mr in this.mMeshRenderers) {
          mr.enabled = this.mEnabled;
        }
      }
      return;
    }
    float currentTime = this.mGamePlayGlobalData.GetTime();
    float diff = currentTime - this.mNextCheckTime;
    if (diff >= 0f) {
      // If the check has fallen a whole interval behind, it is rescheduled from now with a new
      // random offset; otherwise it keeps a steady 0.5-second step.
      if (diff >= sCheckInterval) {
        this.mNextCheckTime = currentTime + MyMath.GetRandomFloat(0f, sCheckInterval);
      } else {
        this.mNextCheckTime += sCheckInterval;
      }

      float fovScale = this.mGamePlayGlobalData.GetWorldCameraFOV() / 60f;
      float distance = Vector3.Distance(this.mGamePlayGlobalData.GetWorldCameraPos(), this.mWeaponTransform.position);
      // The weapon is visible while distance squared times (FOV / 60) cubed times 0.0005 stays
      // below size. For example, at FOV 60 and size 50, the cutoff is sqrt(100000), about 316
      // units.
      bool enabled = distance * distance * fovScale * fovScale * fovScale * 0.0005f < this.mSize;

      // Renderers are only touched when the visibility actually changes.
      if (this.mEnabled != enabled) {
        this.mEnabled = enabled;
        foreach (MeshRenderer mr in this.mMeshRenderers) {
          mr.enabled = this.mEnabled;
        }
      }
    }
  }

  public void SetForcedState(bool state) {
    this.mForcedStateActive = true;
    this.mForcedState = state;
  }

  public void DisableForcedState() {
    this.mForcedStateActive = false;
  }
}
