/*
 * Runs one extinguisher effect for the ship with the given in-game ID. On the first update where
 * that ship exists, it removes the fire influence once. It then advances the timer until 30
 * seconds pass or the ship dies, and either one marks the item done.
 */
#define USE_CODE_STAGE_ANTI_CHEAT

using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GamePlayExtinguisherItemManager : GamePlayItemManager {
  private int mShipID;
  private Ship mShip;

  public GamePlayExtinguisherItemManager(int shipID, int startTime) : base(startTime) {
    this.mShipID = shipID;
  }

  public override void ManualUpdate() {
    if (this.mIsDone) {
      return;
    }
    // The ship is looked up again on each update until it appears, and UpdateTime is not called
    // before then.
    if (!this.mShip) {
      Ship ship = GamePlayShipsManager.Instance.GetShipByInGameID(this.mShipID);
      if (!!ship) {
        this.mShip = ship;
        this.mShip.RemoveInfluency(ShipInfluenceType.Fire);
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
      this.mIsDone = true;
    }
  }

  public override float TimeRemained() {
    if (this.mIsDone) {
      return 0f;
    }
    return 30f - this.mTimer.TimeElapsed();
  }

  public override float TimeToAct() {
    return 30;
  }

  public override Ship GetShip() {
    return this.mShip;
  }

  public override ItemType GetItemType() {
    return ItemType.Extinguisher;
  }
}
