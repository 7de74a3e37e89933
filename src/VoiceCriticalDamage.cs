/*
 * Plays a critical-damage voice line when the player ship loses at least 25% of its total HP
 * within two seconds. It waits until the player ship exists, then opens a window at the first HP
 * drop. The window ends when the threshold is reached or two seconds pass, and the current HP then
 * becomes the new baseline.
 */
using UnityEngine;

public class VoiceCriticalDamage : MonoBehaviour {
  private bool mInited;
  private int mLastHP;
  private bool mIsTracking;
  private float mStartTime;
  private int mStartHP;

  void Update() {
    if (!Init()) {
      return;
    }

    Ship ship = GamePlayShipsManager.Instance.GetPlayerShip();
    if (ship.GetCurrentHP() < this.mLastHP && !this.mIsTracking) {
      this.mIsTracking = true;
      this.mStartTime = Time.time;
      this.mStartHP = this.mLastHP;

    } else if (this.mIsTracking) {
      // For example, with 2000 total HP, a window started at 1800 fires once HP reaches 1300 or
      // lower.
      if (this.mStartHP - ship.GetCurrentHP() >= ship.GetTotalHP() * 0.25f) {
        this.mIsTracking = false;
        this.mLastHP = ship.GetCurrentHP();
        GamePlayVoiceManager.Instance.OnCriticalDamage();

      } else if (Time.time - this.mStartTime > 2f) {
        this.mIsTracking = false;
        this.mLastHP = ship.GetCurrentHP();
      }
    }
  }

  private bool Init() {
    if (this.mInited) {
      return true;
    }
    Ship ship = GamePlayShipsManager.Instance.GetPlayerShip();
    if (ship == null) {
      return false;
    }
    this.mLastHP = ship.GetCurrentHP();
    this.mInited = true;
    return true;
  }
}
