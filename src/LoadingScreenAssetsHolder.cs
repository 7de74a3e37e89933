/*
 * Keeps a reference to each added object in a list until Clear is called; duplicates are kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingScreenAssetsHolder : MonoBehaviour
{
	List<Object> mObjects = new List<Object>();

	public void Clear()
	{
		mObjects.Clear();
	}

	public void Add(Object obj)
	{
		mObjects.Add(obj);
	}
}
