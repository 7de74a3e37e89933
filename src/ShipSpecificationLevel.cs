/*
 * One step of a ship specification: the price to reach it and the stat value it gives, both
 * serialized.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class ShipSpecificationLevel
{
	[SerializeField] Price mPrice;
	[SerializeField] ObscuredInt mObscuredValue;
	
	public void SetPrice(Price price)
	{
		mPrice = price;
	}
	
	public Price GetPrice()
	{
		return mPrice;
	}
	
	public void SetValue(int value)
	{
		mObscuredValue = value;
	}
	
	public int GetValue()
	{
		return mObscuredValue;
	}
}
