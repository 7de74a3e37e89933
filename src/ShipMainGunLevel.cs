/*
 * One main-gun upgrade level: damage and reload time in ObscuredInt fields, which convert
 * implicitly to and from int, plus the level's price. InitFromOther, SetMaxFromTwo and
 * SetMinFromTwo let ShipMainGunData fold several levels into a stat-by-stat maximum or minimum.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class ShipMainGunLevel
{
	[SerializeField] ObscuredInt mObscuredDamage;
	[SerializeField] ObscuredInt mObscuredReloadTime;
	[SerializeField] Price mPrice;
	
	public void SetDamage(int value)
	{
		mObscuredDamage = value;
	}
	
	public int GetDamage()
	{
		return mObscuredDamage;
	}
	
	public void SetReloadTime(int value)
	{
		mObscuredReloadTime = value;
	}
	
	public int GetReloadTime()
	{
		return mObscuredReloadTime;
	}
	
	public void SetPrice(Price price)
	{
		mPrice = price;
	}
	
	public Price GetPrice()
	{
		return mPrice;
	}

	/// <summary>
	/// Copies only damage and reload time; the price keeps whatever it held.
	/// </summary>
	public void InitFromOther(ShipMainGunLevel other)
	{
		mObscuredDamage = other.mObscuredDamage;
		mObscuredReloadTime = other.mObscuredReloadTime;
	}

	public void SetMaxFromTwo(ShipMainGunLevel other)
	{
		mObscuredDamage = Mathf.Max(mObscuredDamage, other.mObscuredDamage);
		mObscuredReloadTime = Mathf.Max(mObscuredReloadTime, other.mObscuredReloadTime);
	}

	public void SetMinFromTwo(ShipMainGunLevel other)
	{
		mObscuredDamage = Mathf.Min(mObscuredDamage, other.mObscuredDamage);
		mObscuredReloadTime = Mathf.Min(mObscuredReloadTime, other.mObscuredReloadTime);
	}
}
