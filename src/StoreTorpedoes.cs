/*
 * Shows torpedo stats for the store's current ship as four progress rows, recomputed only when the
 * selected ship changes. Awake caches the localized units, the global torpedo min and max level
 * data and the maximum rounds, which serve as shared scale bounds for every ship. Ships without
 * torpedo class options hide the section. Ships with one show base, current-level and per-ship
 * best values, and any other count throws.
 */
using UnityEngine;

public class StoreTorpedoes : MonoBehaviour {

	[SerializeField] StoreShipsScroller mShipsScroller = null;
	[SerializeField] GameObject mSpace = null;
	[SerializeField] GameObject mCaption = null;
	[SerializeField] GameObject mData = null;
	[SerializeField] StoreProgress mDamage = null;
	[SerializeField] StoreProgress mSpeed = null;
	[SerializeField] StoreProgress mRounds = null;
	[SerializeField] StoreProgress mReloadTime = null;

	string mCurrentShip;
	ShipTorpedoLevel mMaxLevel;
	ShipTorpedoLevel mMinLevel;
	/// <summary>
	/// Global maximum torpedo rounds from WeaponsData, the upper bound of the rounds row, whose
	/// lower bound is 0.
	/// </summary>
	int mMaxRounds;

	void Awake () {
		string speedMeasureUnit = SmartLocalization.LanguageManager.Instance.GetTextValue("SpeedMeasureUnit");
		string timeMeasurementUnit = SmartLocalization.LanguageManager.Instance.GetTextValue("TimeMeasureUnit");
		mSpeed.SetMeasurementUnit(speedMeasureUnit);
		mReloadTime.SetMeasurementUnit(timeMeasurementUnit);
		mMaxLevel = WeaponsData.Instance.GetTorpedoMaxLevelData();
		mMinLevel = WeaponsData.Instance.GetTorpedoMinLevelData();
		mMaxRounds = WeaponsData.Instance.GetMaxTorpedoesRounds();
	}

	void Update() {
		string ship = mShipsScroller.GetCurrentShip();
		if (ship != mCurrentShip) {
			mCurrentShip = ship;
			ShipData shipData = ShipsData.Instance.GetShipData(ship);
			int numberOfClassOptions = shipData.WeaponClassOptionsCount(ShipWeaponType.Torpedo);
			mSpace.SetActive(numberOfClassOptions > 0);
			mCaption.SetActive(numberOfClassOptions > 0);
			mData.SetActive(numberOfClassOptions > 0);
			if (numberOfClassOptions == 0) {
				// Nothing
			} else if (numberOfClassOptions == 1) {
				ShipWeaponClassOptions classOptions = shipData.GetWeaponClassOptions(ShipWeaponType.Torpedo, 0);
				// The player's chosen class and its upgrade level pick the ShipTorpedoData and
				// level for the current values; GetLevel clamps that level into range.
				string currentClass = PlayerShipsState.Instance.GetWeaponClassOption(shipData.GetName(), ShipWeaponType.Torpedo, 0);
				int currentLevel = PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked(
					shipData.GetName(),
					ShipWeaponType.Torpedo,
					0,
					currentClass);
				ShipTorpedoData torpedoData = (ShipTorpedoData)classOptions.GetOption(currentClass);
				ShipTorpedoLevel baseLevel = torpedoData.GetLevel(0);
				ShipTorpedoLevel currentLevelData = torpedoData.GetLevel(currentLevel);
				ShipTorpedoLevel maxLevel = WeaponsData.Instance.GetTorpedoMaxLevelData(shipData.GetName(), 0);
				ShipTorpedoLevel minLevel = WeaponsData.Instance.GetTorpedoMinLevelData(shipData.GetName(), 0);
				mDamage.SetValues(
					false,
					1.0f,
					baseLevel.GetDamage(),
					currentLevelData.GetDamage(),
					maxLevel.GetDamage(),
					mMinLevel.GetDamage(),
					mMaxLevel.GetDamage());
				mSpeed.SetValues(
					false,
					1.0f,
					baseLevel.GetSpeed(),
					currentLevelData.GetSpeed(),
					maxLevel.GetSpeed(),
					mMinLevel.GetSpeed(),
					mMaxLevel.GetSpeed());
				// Rounds are multiplied by SpotsCount, e.g. 2 rounds on 3 spots show as 6.
				mRounds.SetValues(
					false,
					1.0f,
					baseLevel.GetRounds() * classOptions.SpotsCount(),
					currentLevelData.GetRounds() * classOptions.SpotsCount(),
					maxLevel.GetRounds() * classOptions.SpotsCount(),
					0,
					mMaxRounds);
				// Reload time passes true as the first argument. It also passes the per-ship
				// minimum level where the other rows pass the per-ship maximum.
				mReloadTime.SetValues(
					true,
					1.0f,
					baseLevel.GetReloadTime(),
					currentLevelData.GetReloadTime(),
					minLevel.GetReloadTime(),
					mMinLevel.GetReloadTime(),
					mMaxLevel.GetReloadTime());
			} else {
				CSLog.ThrowException("Unknown classes count: " + numberOfClassOptions);
			}
		}
	}
}
