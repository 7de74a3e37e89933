/*
 * Holds the ordered upgrade levels of one main-gun option and derives summary levels from them.
 * GetLevel clamps the requested index into range, while GetMaxLevelsData and GetMinLevelsData fold
 * every level into a new ShipMainGunLevel. Clear, ClearAllButFirst and AddLevel rebuild the array.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShipMainGunData : ShipWeaponData
{
	[SerializeField]
	ShipMainGunLevel[] mLevels;
	[SerializeField]
	float mDamageMultiplier = 1;
	
	public float GetDamageMultiplier()
	{
		return mDamageMultiplier;
	}
	
	public ShipMainGunLevel GetLevel(int level)
	{
		// Out-of-range levels clamp to an end: with 5 levels, 7 reads index 4 and -1 reads index
		// 0; at least one level is needed.
		level = Mathf.Clamp(level, 0, mLevels.Length - 1);
		return mLevels[level];
	}
	
	/// <summary>
	/// Each stat is taken separately: damages 100, 150, 120 with reloads 300, 250, 280 give damage
	/// 150 and reload 300, a pair no single level has; the price is not copied.
	/// </summary>
	public ShipMainGunLevel GetMaxLevelsData()
	{
		ShipMainGunLevel level = new ShipMainGunLevel();
		level.InitFromOther(mLevels[0]);
		
		for (int i = 1; i < mLevels.Length; ++i)
		{
			level.SetMaxFromTwo(mLevels[i]);
		}
		
		return level;
	}
	
	public ShipMainGunLevel GetMinLevelsData()
	{
		ShipMainGunLevel level = new ShipMainGunLevel();
		level.InitFromOther(mLevels[0]);
		
		for (int i = 1; i < mLevels.Length; ++i)
		{
			level.SetMinFromTwo(mLevels[i]);
		}
		
		return level;
	}
	
	public override int LevelsCount()
	{
		return mLevels.Length;
	}
	
	public override ShipWeaponType GetWeaponType()
	{
		return ShipWeaponType.MainGun;
	}
	
	public void Clear()
	{
		mLevels = new ShipMainGunLevel[0];
	}
	
	public void ClearAllButFirst()
	{
		// Needs at least one level to keep.
		ShipMainGunLevel firstLevel = mLevels[0];
		mLevels = new ShipMainGunLevel[1];
		mLevels[0] = firstLevel;
	}
	
	public void AddLevel(ShipMainGunLevel level)
	{
		// Copies into an array one slot longer, then appends the new level last.
		ShipMainGunLevel[] levels = new ShipMainGunLevel[mLevels.Length + 1];
		
		for (int i = 0; i < mLevels.Length; ++i)
		{
			levels[i] = mLevels[i];
		}
		
		levels[levels.Length - 1] = level;
		mLevels = levels;
	}
}
