/*
 * Base for effect components; Spawn is an empty virtual hook for subclasses.
 */
using UnityEngine;

public class FXBase : MonoBehaviour
{

	public virtual void Spawn(Vector3 position , Quaternion rotation , Vector3 scale)
	{

	}

}
