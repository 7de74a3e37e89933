/*
 * Applies a 1.25 acceleration boost to a ship for 120 seconds. The boost is set when the ship is
 * first found by in-game ID and reset to 1 when the time runs out. If the ship dies first, the
 * item is marked done without that reset.
 */
using UnityEngine;

public class GamePlaySpeedIncreaseItemManager : GamePlayItemManager {
  private int mShipID;
  private Ship mShip;

  public GamePlaySpeedIncreaseItemManager(int shipID, int startTime) : base(startTime) {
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

        this.mShip.GetShipPhysics().SetAcceleratingBoost(1.25f);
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
    // The boost ends only once more than 120 seconds have elapsed; at exactly 120 it is still
    // active.
    if (timeElapsed > 120f) {
      this.mIsDone = true;
      this.mShip.GetShipPhysics().SetAcceleratingBoost(1f);
    }
  }

  public override float TimeRemained() {
    if (this.mIsDone) {
      return 0f;
    }
    return 120f - this.mTimer.TimeElapsed();
  }

  public override float TimeToAct() {
    return 120f;
  }

  public override Ship GetShip() {
    return this.mShip;
  }

  public override ItemType GetItemType() {
    return ItemType.SpeedIncrease;
  }
}
