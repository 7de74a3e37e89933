/*
 * A single buff: which stat it changes and by how much.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using CodeStage.AntiCheat.ObscuredTypes;


[Serializable]
public class ShipSpecificationBuff
{
	public ShipBuffType mType;
	public ObscuredInt mValue;
}
