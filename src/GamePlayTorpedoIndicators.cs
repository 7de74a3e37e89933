/*
 * Keeps a pool of indicators, one for every spawned underwater torpedo whatever its owner.
 * Spawning reuses the last pooled indicator or instantiates a new child here. A dying torpedo is
 * passed to its bound child, which later returns through OnIndicatorDone to be deactivated and
 * pooled. Instance holds the object that last ran Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayTorpedoIndicators : MonoBehaviour {

  private static GamePlayTorpedoIndicators sInstance;

  [SerializeField]
  private GamePlayTorpedoIndicator mGamePlayTorpedoIndicator;

  private List<GamePlayTorpedoIndicator> mPool;
  

  public static GamePlayTorpedoIndicators Instance {
    get {
      return sInstance;
    }
  }


  void Awake() {
    sInstance = this;
    mPool = new List<GamePlayTorpedoIndicator>();
  }

  public void OnIndicatorDone(GamePlayTorpedoIndicator instance) {
    mPool.Add(instance);
    instance.gameObject.SetActive(false);
  }

  public void OnUnderwaterTorpedoInstanceSpawned(UnderwaterTorpedoInstance instance) {
    GamePlayTorpedoIndicator indicator = null;
    if (mPool.Count > 0) {
      indicator = mPool[mPool.Count - 1];
      mPool.RemoveAt(mPool.Count - 1);
      indicator.gameObject.SetActive(true);
    } else {
      indicator = GameObject.Instantiate(mGamePlayTorpedoIndicator);
      indicator.transform.SetParent(this.transform, false);
    }
    indicator.SetUnderwaterTorpedoInstance(instance);
  }

  public void OnUnderwaterTorpedoInstanceDie(UnderwaterTorpedoInstance instance) {

    // This searches all children, including pooled inactive ones, and stops at the first match.
    foreach (Transform cur in this.transform) {
      GamePlayTorpedoIndicator indicator = cur.GetComponent<GamePlayTorpedoIndicator>();
      if (indicator.GetUnderwaterTorpedoInstance() == instance) {
        indicator.OnUnderwaterTorpedoInstanceDie();
        return;
      }
    }
  }
}
