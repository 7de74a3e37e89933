/*
 * Holds a head ID and a scale, default 1, set in the inspector and read through two getters.
 */
using UnityEngine;

public class TurretProjectileData : MonoBehaviour 
{
	[SerializeField]
	private int mHeadId;
	[SerializeField]
	private float mScale = 1;

	public int GetHeadID()
	{
		return mHeadId;
	}

	public float GetScale()
	{
		return mScale;
	}
}
