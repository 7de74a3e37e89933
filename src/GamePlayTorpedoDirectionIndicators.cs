/*
 * Keeps a pool of direction indicators for underwater torpedoes not fired by the player's own
 * ship. A spawned torpedo takes the last pooled indicator, or else a newly instantiated child of
 * this object. A dying torpedo is passed to the child bound to it, and that indicator returns
 * through OnIndicatorDone to be deactivated and pooled. Instance holds the object that last ran
 * Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayTorpedoDirectionIndicators : MonoBehaviour {

  private static GamePlayTorpedoDirectionIndicators sInstance;

  [SerializeField]
  private GamePlayTorpedoDirectionIndicator mTorpedoDirectionIndicator;

  private List<GamePlayTorpedoDirectionIndicator> mPool;
  

  public static GamePlayTorpedoDirectionIndicators Instance {
    get {
      return sInstance;
    }
  }


  void Awake() {
    sInstance = this;
    mPool = new List<GamePlayTorpedoDirectionIndicator>();
  }

  public void OnIndicatorDone(GamePlayTorpedoDirectionIndicator instance) {
    mPool.Add(instance);
    instance.gameObject.SetActive(false);
  }

  public void OnUnderwaterTorpedoInstanceSpawned(UnderwaterTorpedoInstance instance) {
    Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
    // No indicator is made while the player ship is missing or dead.
    if (!playerShip || playerShip.GetState() == ShipState.Dead) {
      return;
    }
    if (instance.mOwnerShip != GamePlayShipsManager.Instance.GetPlayerShip()) {
      GamePlayTorpedoDirectionIndicator indicator = null;
      if (mPool.Count > 0) {
        // Taking from the end of the list avoids shifting the remaining elements.
        indicator = mPool[mPool.Count - 1];
        mPool.RemoveAt(mPool.Count - 1);
        indicator.gameObject.SetActive(true);
      } else {
        indicator = GameObject.Instantiate(mTorpedoDirectionIndicator);
        indicator.transform.SetParent(this.transform, false);
      }
      indicator.SetUnderwaterTorpedoInstance(instance);
    }
  }

  public void OnUnderwaterTorpedoInstanceDie(UnderwaterTorpedoInstance instance) {

    // This walks every child, active or pooled, and stops at the first one bound to this torpedo.
    foreach (Transform cur in this.transform) {
      GamePlayTorpedoDirectionIndicator indicator = cur.GetComponent<GamePlayTorpedoDirectionIndicator>();
      if (indicator.GetUnderwaterTorpedoInstance() == instance) {
        indicator.OnUnderwaterTorpedoInstanceDie();
        return;
      }
    }
  }
}
