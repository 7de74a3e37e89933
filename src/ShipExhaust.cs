/*
 * Gathers the ParticleSystem on each direct child in Awake and turns off emission on all of them
 * when the ship dies; every child needs one.
 */
using UnityEngine;

public class ShipExhaust : MonoBehaviour 
{
	private ParticleSystem[] mExhausts;

	private void Awake ()
	{
		mExhausts = new ParticleSystem[transform.childCount];

		for (int i = 0; i < transform.childCount; i++)
		{
			mExhausts [i] = transform.GetChild (i).GetComponent<ParticleSystem> ();
		}
	}

	public void OnShipDie ()
	{
		for (int i = 0; i < mExhausts.Length; i++)
		{
			var emission = mExhausts[i].emission;
			emission.enabled = false;
		}
	}
}
