/*
 * Repairs a ship by 15% of its total HP, spread over 30 seconds. Once the ship is found, it clears
 * flooding and computes the per-second amount. Each update pays at most one whole second's share
 * and carries the fraction in mAccumulator. At 30 seconds it pays every second not yet given plus
 * the leftover fraction, then finishes. The running values are held in the anti-cheat library's
 * obscured types.
 */
#define USE_CODE_STAGE_ANTI_CHEAT

using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GamePlayShipRepairItemManager : GamePlayItemManager {
  private int mShipID;
  private Ship mShip;
  private ObscuredFloat mPerSecond;
  private ObscuredFloat mAccumulator;
  private ObscuredInt mSecondsGave;

  public GamePlayShipRepairItemManager(int shipID, int startTime) : base(startTime) {
    this.mShipID = shipID;
  }

  public override void ManualUpdate() {
    if (this.mIsDone) {
      return;
    }
    if (!this.mShip) {
      Ship ship = GamePlayShipsManager.Instance.GetShipByInGameID(this.mShipID);
      if (!!ship) {
        this.mShip = ship;

        this.mShip.RemoveInfluency(ShipInfluenceType.Flooding);
        // For example, 2000 total HP gives 2000 * 0.15 / 30 = 10 HP per second.
        this.mPerSecond = this.mShip.GetTotalHP() * 0.15f / 30f;
      } else {
        return;
      }
    }

    if (this.mShip.GetState() == ShipState.Dead) {
      this.mIsDone = true;
      return;
    }

    this.mTimer.UpdateTime();
    float timeElapsed = this.mTimer.TimeElapsed();
    if (timeElapsed >= 30f) {
      // For example, at 5 HP per second with 28 seconds given and no leftover, RoundToInt(2 * 5) =
      // 10 is added and paid.
      this.mAccumulator += Mathf.RoundToInt((30 - (int)this.mSecondsGave) * (float)this.mPerSecond);
      this.mShip.AddHP((int)(float)this.mAccumulator);
      this.mIsDone = true;
    } else {
      int intTimeElapsed = (int)timeElapsed;
      int timesPerSecond = intTimeElapsed - (int)this.mSecondsGave;
      // Only one second is credited per call, even if several whole seconds have passed; any
      // seconds left over are covered by the final payout at 30 seconds.
      if (timesPerSecond >= 1f) {
        this.mSecondsGave++;
        this.mAccumulator += (float)this.mPerSecond;
        int hpGive = (int)(float)this.mAccumulator;
        this.mAccumulator -= hpGive;//hpGive == floor(mAccumulator);
        this.mShip.AddHP(hpGive);
      }
    }
  }

  public override float TimeRemained() {
    if (this.mIsDone) {
      return 0f;
    }
    return 30f - this.mTimer.TimeElapsed();
  }

  public override float TimeToAct() {
    return 30f;
  }

  public override Ship GetShip() {
    return this.mShip;
  }

  public override ItemType GetItemType() {
    return ItemType.ShipRepair;
  }
}
