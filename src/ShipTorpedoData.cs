/*
 * Holds a torpedo weapon's per-level data as a serialized array and answers level lookups. It also
 * builds field-wise maximum and minimum summaries across all levels; the editor helpers replace
 * the array rather than resizing it.
 */
using UnityEngine;

public class ShipTorpedoData : ShipWeaponData {

	[SerializeField] ShipTorpedoLevel[] mLevels = null;

	public ShipTorpedoLevel GetLevel(int level) {
		// Out-of-range levels are clamped, so with 3 levels a request for 5 reads index 2 and -1
		// reads index 0; with an empty array the index is out of range either way.
		level = Mathf.Clamp(level, 0, mLevels.Length - 1);
		return mLevels[level];
	}

	public ShipTorpedoLevel GetMaxLevelsData() {
		// Seeds a new ShipTorpedoLevel from level 0 via InitFromOther, then folds in each later
		// level with SetMaxFromTwo; needs at least one level.
		ShipTorpedoLevel maxLevelsData = new ShipTorpedoLevel();
		maxLevelsData.InitFromOther(mLevels[0]);
		for (int i = 1; i < mLevels.Length; ++i) {
			maxLevelsData.SetMaxFromTwo(mLevels[i]);
		}
		return maxLevelsData;
	}

	public ShipTorpedoLevel GetMinLevelsData() {
		ShipTorpedoLevel minLevelsData = new ShipTorpedoLevel();
		minLevelsData.InitFromOther(mLevels[0]);
		for (int i = 1; i < mLevels.Length; ++i) {
			minLevelsData.SetMinFromTwo(mLevels[i]);
		}
		return minLevelsData;
	}

	// ShipWeaponData
	public override int LevelsCount() {
		return mLevels.Length;
	}

	public override ShipWeaponType GetWeaponType() {
		return ShipWeaponType.Torpedo;
	}

	// Editor funcitions
	public void Clear() {
		mLevels = new ShipTorpedoLevel[0];
	}

	public void ClearAllButFirst() {
		ShipTorpedoLevel firstLevel = mLevels[0];
		mLevels = new ShipTorpedoLevel[1];
		mLevels[0] = firstLevel;
	}

	public void AddLevel(ShipTorpedoLevel level) {
		ShipTorpedoLevel[] currentValues = new ShipTorpedoLevel[mLevels.Length + 1];
		for (int i = 0; i < mLevels.Length; ++i) {
			currentValues[i] = mLevels[i];
		}
		currentValues[currentValues.Length - 1] = level;
		mLevels = currentValues;
	}
}
