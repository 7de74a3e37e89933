/*
 * Owns the carrier-warplane markers as children of its own transform and recycles them. A spawn
 * reactivates the last pooled marker, or instantiates the prefab and parents it here, then binds
 * it to the plane. Die, threw-weapon and landed events reach the right marker by scanning children
 * for the one bound to that plane. Finished markers come back through OnIndicatorDone, which
 * deactivates them and adds them to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamePlayCarrierWarplaneIndicators : MonoBehaviour
{
	private static GamePlayCarrierWarplaneIndicators sInstance;

	[SerializeField]
	private GamePlayCarrierWarplaneIndicator mCarrierWarplaneIndicator;

	private List<GamePlayCarrierWarplaneIndicator> mPool;

	public static GamePlayCarrierWarplaneIndicators Instance {
		get {
			return sInstance;
		}
	}

	private void Awake ()
	{
		// The instance is only set here, never created on demand, so Instance is null until this
		// object has awakened.
		sInstance = this;
		mPool = new List<GamePlayCarrierWarplaneIndicator> ();
	}

	public void OnIndicatorDone (GamePlayCarrierWarplaneIndicator instance)
	{
		mPool.Add (instance);
		instance.gameObject.SetActive (false);
	}

	public void OnCarrierWarplaneSpawned (InAirCarrierWarplaneInstance instance)
	{
		GamePlayCarrierWarplaneIndicator indicator = null;
		if (mPool.Count > 0) {
			// Taking from the end of the list avoids shifting the remaining entries.
			indicator = mPool [mPool.Count - 1];
			mPool.RemoveAt (mPool.Count - 1);
			indicator.gameObject.SetActive (true);
		} else {
			indicator = Instantiate (mCarrierWarplaneIndicator);
			// Passing false keeps the prefab's local layout rather than its world position.
			indicator.transform.SetParent (transform, false);
		}
		indicator.SetCarrierWarplaneInstance (instance);
	}

	public void OnCarrierWarplaneInstanceDie (InAirCarrierWarplaneInstance instance)
	{
		foreach (Transform child in transform) {
			// Inactive pooled markers are still children and are scanned too; their plane
			// reference was cleared when they finished. Only the first match is notified.
			var indicator = child.GetComponent< GamePlayCarrierWarplaneIndicator > ();
			if (indicator.GetCarrierWarplaneInstance () == instance) {
				indicator.OnCarrierWarplaneInstanceDie ();
				break;
			}
		}
	}

	public void OnCarrierWarplaneInstanceThrewWeapon (InAirCarrierWarplaneInstance instance)
	{
		foreach (Transform child in transform) {
			var indicator = child.GetComponent< GamePlayCarrierWarplaneIndicator > ();
			if (indicator.GetCarrierWarplaneInstance () == instance) {
				indicator.OnCarrierWarplaneInstanceThrewWeapon ();
				break;
			}
		}
	}

	public void OnCarrierWarplaneInstanceLanded (InAirCarrierWarplaneInstance instance)
	{
		foreach (Transform child in transform) {
			var indicator = child.GetComponent< GamePlayCarrierWarplaneIndicator > ();
			if (indicator.GetCarrierWarplaneInstance () == instance) {
				indicator.OnCarrierWarplaneInstanceLanded ();
				break;
			}
		}
	}
}
