/*
 * Fills the customize screen's stat bars with the effects of the flag, signal or camouflage option
 * being viewed. Each frame Update asks the controller which customization tab is active and, for
 * those three tabs, calls SetFlagsProgress. That method picks the option (the scroller's selected
 * button, else the ship's saved choice), turns each of its buffs into a current value, a next
 * value and a scale, and hands them to up to four WorkShopProgress bars. mLastFlag holds the name
 * of the option last drawn, so unchanged frames return early. OnBought and OnUpgraded clear it to
 * force a redraw, and OnUpgraded also sets mUpgraded, which the next redraw passes to the bars;
 * every Update clears it at the end. SetSignalsProgress draws secondary-gun stats for a weapon
 * class and uses the same name cache.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using SmartLocalization;


public class CustomizeSceneProgresses : MonoBehaviour
{
	[SerializeField] CustomizeSceneController mWorkShopController;
	/// <summary>
	/// Shown when one or more bars are in use; mRightProgresses is shown only when three or more
	/// are.
	/// </summary>
	[SerializeField] GameObject mLeftProgresses;
	[SerializeField] GameObject mRightProgresses;
	/// <summary>
	/// The four bar slots, filled in buff order: the first buff goes to mProgress1, the second to
	/// mProgress2, and so on.
	/// </summary>
	[SerializeField] WorkShopProgress mProgress1;
	[SerializeField] WorkShopProgress mProgress2;
	[SerializeField] WorkShopProgress mProgress3;
	[SerializeField] WorkShopProgress mProgress4;
	/// <summary>
	/// Icons for stats that have no ShipSpecificationType; specification stats take their icon from
	/// ShipSpecificationMethods instead.
	/// </summary>
	[SerializeField] Sprite mWeaponHPIcon;
	[SerializeField] Sprite mWeaponRangeIcon;
	[SerializeField] Sprite mWeaponDamageIcon;
	[SerializeField] Sprite mWeaponReloadTimeIcon;
	[SerializeField] Sprite mWeaponDPSIcon;
	[SerializeField] Sprite mWeaponAccuracyIcon;
	[SerializeField] Sprite mWeaponSpeedIcon;
	[SerializeField] Sprite mWeaponCountIcon;
	[SerializeField] Sprite mIncomeBonusIcon;
	[SerializeField] Sprite mRankBonusIcon;
	/// <summary>
	/// Supplies the option the player has selected in the list; when nothing is selected, the
	/// ship's saved choice is shown.
	/// </summary>
	[SerializeField] CustomizeSceneScroller scroller;
	
	string mLastSpecification;
	/// <summary>
	/// Name of the option or gun last drawn; OnBought and OnUpgraded set it to empty to force a
	/// rebuild on the next frame.
	/// </summary>
	string mLastFlag;
	/// <summary>
	/// True from OnUpgraded until the end of the next Update; on that one redraw it makes the bars
	/// hold their bottom fill until the second animation phase.
	/// </summary>
	bool mUpgraded;

	void Update()
	{
		// Polled every frame; the early return in SetFlagsProgress keeps the bars from being
		// restarted, and their animation timer reset, on every frame.
		CustomizeSpecificationButton button = mWorkShopController.GetCurrentSpecificationButton();
		if (button.GetSpecificationType() == ShipCustomizationType.Flags ||
		    button.GetSpecificationType() == ShipCustomizationType.Signals ||
		    button.GetSpecificationType() == ShipCustomizationType.Camouflage)
		{
			SetFlagsProgress();
		}
		else
		{
			// Any other tab type is reported through CSLog with the type's value in the message.
			CSLog.ThrowException("Unknown weapon type:" + button.GetSpecificationType());
		}

		// Cleared after the redraw so only the first rebuild after OnUpgraded passes upgraded =
		// true to the bars.
		mUpgraded = false;
	}

	/// <summary>
	/// Called after a purchase; clearing the cache makes the next Update redraw with the new state.
	/// </summary>
	public void OnBought()
	{
		mLastSpecification = null;
		mLastFlag = string.Empty;
	}
	
	public void OnUpgraded()
	{
		mLastSpecification = null;
		mLastFlag = string.Empty;
		mUpgraded = true;
	}

	void SetFlagsProgress()
	{
		Ship currentShip = MenuShipController.Instance.GetCurrentShip();
		LanguageManager lm = LanguageManager.Instance;
		
		string shipName = currentShip.GetName();
		
		// Saved option name for this ship and the active tab; it is used only when the scroller
		// has no selected button.
		string currentChosenFlagName = PlayerShipsState.Instance.GetCustomizeClassOption(shipName,
		                                                                                 mWorkShopController.GetCurrentSpecificationButton().GetSpecificationType());

		ShipData shipData = currentShip.GetShipData();
		ShipFlagCustomization titleCustomization = shipData.GetShipFlagCustomization();
		
		CustomizeSceneCustomizeOptionButton selectedButton = scroller.GetSelectedButton();
		IShipCustomizationOption option = selectedButton != null ? selectedButton.GetOption() :
		titleCustomization.GetFlagByName(currentChosenFlagName);
		
		int level = 0;
		
		List<ShipSpecificationBuff> bonuses = option.GetBuffList();
		
		// Skips the rebuild while the same option is still shown, so bars already animating are
		// not restarted.
		if (mLastFlag == option.GetName())
		{
			return;
		}
		
		int index = 0;
		foreach (ShipSpecificationBuff bonus in bonuses)
		{
			// Defaults for values a case doesn't set: HP buffs keep sst = HP, and a buff type
			// matched by no case keeps zeros and empty text.
			ShipSpecificationType sst = ShipSpecificationType.HP;
			Sprite icon = null;
			string title = string.Empty;
			string measureUnits = string.Empty;
			int min = 0;
			int max = 0;
			int current = 0;
			int next = 0;
			bool lowerIsBetter = false;
			
			switch(bonus.mType)
			{
			case ShipBuffType.HP:
			case ShipBuffType.Speed:
			case ShipBuffType.Turn:
			case ShipBuffType.Radar:
			case ShipBuffType.CarrierWarplanesCount:
			{
				// HP needs no branch because sst already defaults to HP.
				if (bonus.mType == ShipBuffType.Speed)
				{
					sst = ShipSpecificationType.Speed;
				}
				else if (bonus.mType == ShipBuffType.Turn)
				{
					sst = ShipSpecificationType.Turn;
				}
				else if (bonus.mType == ShipBuffType.Radar)
				{
					sst = ShipSpecificationType.Radar;
				}
				else if (bonus.mType == ShipBuffType.CarrierWarplanesCount)
				{
					sst = ShipSpecificationType.CarrierWarplanesCount;
				}
				
				ShipSpecification specification = shipData.GetSpecification(sst);
				// current is the value at the ship's own level of this specification, while min
				// and max come from ShipsData for the whole specification type.
				level = PlayerShipsState.Instance.GetSpecificationLevelUnchecked(shipName, sst);
				icon = ShipSpecificationMethods.GetIcon(sst);
				title = ShipSpecificationMethods.GetTranslatedName(sst).ToUpper();
				measureUnits = ShipSpecificationMethods.GetMeasureUnits(sst).ToLower();
				lowerIsBetter = ShipSpecificationMethods.LowerIsBetter(sst);
				max = ShipsData.Instance.GetMaxSpecification(sst);
				min = ShipsData.Instance.GetMinSpecification(sst);
				
				current = specification.GetLevel(level).GetValue();
				int value = (int)bonus.mValue;
				// The buff moves the value toward better: current 30 with a buff of 5 gives next
				// 25 when lower is better, and 35 otherwise.
				if (lowerIsBetter)
				{
					next = current - value;
				}
				else
				{
					next = current + value;
				}
				break;
			}

			case ShipBuffType.ReloadTime:
			{
				// Uses the ship's main gun at weapon class 0 in its current option; its reload
				// time is compared against the range of main-gun levels from WeaponsData.
				ShipMainGunData shipGunData = (ShipMainGunData)shipData.GetWeaponClassOptions(ShipWeaponType.MainGun, 0).GetCurrentOption();
				level = PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked(shipName, ShipWeaponType.MainGun, 0, shipGunData.GetName());
				
				ShipMainGunLevel shipGunLevel = shipGunData.GetLevel(level);
				icon = mWeaponReloadTimeIcon;
				title = lm.GetTextValue("ReloadTime").ToUpper();
				measureUnits = lm.GetTextValue("TimeMeasureUnit").ToLower();
				lowerIsBetter = true;
				max = WeaponsData.Instance.GetMainGunMaxLevelData().GetReloadTime();
				min = WeaponsData.Instance.GetMainGunMinLevelData().GetReloadTime();
				current = shipGunLevel.GetReloadTime();
				// Reload buffs always shorten the time: a reload of 300 with a buff of 20 gives
				// next 280.
				next = current - (int)bonus.mValue;
				break;
			}

			case ShipBuffType.Damage:
			{
				ShipMainGunData shipGunData = (ShipMainGunData)shipData.GetWeaponClassOptions(ShipWeaponType.MainGun, 0).GetCurrentOption();
				level = PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked(shipName, ShipWeaponType.MainGun, 0, shipGunData.GetName());

				// Damage buff must be:
				// Max Damage + enhancer damage
				// Min Damage
				// PlayerState Damage
				// Damage Buff

				int maximalZeroLevelInitialWeaponDamage = 0;
				foreach (string shipNameFiltered in Ships.sShipsName)
				{
					maximalZeroLevelInitialWeaponDamage = Mathf.Max(maximalZeroLevelInitialWeaponDamage, WeaponsData.Instance.GetZeroLevelFirstOptionMainGunsDamage(shipNameFiltered));
				}

				// Max is widened by a share of the strongest starting main gun: if the largest
				// zero-level damage is 500, enhancerDamage is (int)(500 * 0.18) = 90, so a
				// max-level damage of 1200 gives a scale of 1290.
				int enhancerDamage = (int)(maximalZeroLevelInitialWeaponDamage * 0.18f);

				max = WeaponsData.Instance.GetMainGunMaxLevelData().GetDamage() + enhancerDamage;
				min = WeaponsData.Instance.GetMainGunMinLevelData().GetDamage();
				// current comes from WeaponsData for the ship, not from the gun level read above;
				// measureUnits stays empty for damage.
				current = WeaponsData.Instance.GetCurrentMainGunsDamage(shipData.GetName());
				next = current + (int)bonus.mValue;
				mLastSpecification = null;
				mLastFlag = shipGunData.GetName();
				icon = mWeaponDamageIcon;
				title = lm.GetTextValue("Damage").ToUpper();
				lowerIsBetter = false;
				break;
			}

			case ShipBuffType.EXPIncome:
			case ShipBuffType.MoneyIncome:
			{
				// Income buffs use a fixed 0 to 200 scale with 100 as the base, so a buff of 15
				// shows 100 rising to 115, and the fill goes from 0.5 to 0.575.
				max = 200;
				min = 0;
				current = 100;
				next = current + (int)bonus.mValue;
				mLastSpecification = null;

				if (bonus.mType == ShipBuffType.EXPIncome)
				{
					icon = mRankBonusIcon;
				}
				else
				{
					icon = mIncomeBonusIcon;
				}

				title = lm.GetTextValue(bonus.mType == ShipBuffType.MoneyIncome ? "MoneyIncome" : "ExpIncome").ToUpper();
				measureUnits = lm.GetTextValue("ProcentMeasureUnit").ToLower();
				lowerIsBetter = false;
				break;
			}
			}
			
			// All four bars are hidden and then the first index + 1 are shown again, so after the
			// loop, for up to four buffs, just the bars that were drawn stay active.
			mProgress1.gameObject.SetActive(false);
			mProgress2.gameObject.SetActive(false);
			mProgress3.gameObject.SetActive(false);
			mProgress4.gameObject.SetActive(false);
			
			// index picks the bar slot, and every case routes the same way: Speed, Radar and
			// CarrierWarplanesCount use the specification bar with a fill of value / max, Turn
			// uses the lower-is-better bar, and HP, reload, damage and income buffs go through
			// SetWeapon with the icon, title and units gathered above and a multiplier of 1.
			switch(index)
			{
			case 0:
				mProgress1.gameObject.SetActive(true);

				if (bonus.mType == ShipBuffType.Speed || bonus.mType == ShipBuffType.Radar || bonus.mType == ShipBuffType.CarrierWarplanesCount)
				{
					mProgress1.SetSpecificationHigherBetter(sst, current, next, max, mUpgraded);
				}
				else if (bonus.mType == ShipBuffType.Turn)
				{
					mProgress1.SetSpecificationLowerBetter(sst, current, next, min, max, mUpgraded);
				}
				else
				{
					mProgress1.SetWeapon(1f, lowerIsBetter, current, next, min, max, icon, title, measureUnits, mUpgraded);
				}

				break;
				
			case 1:
				mProgress1.gameObject.SetActive(true);
				mProgress2.gameObject.SetActive(true);
				
				if (bonus.mType == ShipBuffType.Speed || bonus.mType == ShipBuffType.Radar || bonus.mType == ShipBuffType.CarrierWarplanesCount)
				{
					mProgress2.SetSpecificationHigherBetter(sst, current, next, max, mUpgraded);
				}
				else if (bonus.mType == ShipBuffType.Turn)
				{
					mProgress2.SetSpecificationLowerBetter(sst, current, next, min, max, mUpgraded);
				}
				else
				{
					mProgress2.SetWeapon(1f, lowerIsBetter, current, next, min, max, icon, title, measureUnits, mUpgraded);
				}

				break;
				
			case 2:
				mProgress1.gameObject.SetActive(true);
				mProgress2.gameObject.SetActive(true);
				mProgress3.gameObject.SetActive(true);
				
				if (bonus.mType == ShipBuffType.Speed || bonus.mType == ShipBuffType.Radar || bonus.mType == ShipBuffType.CarrierWarplanesCount)
				{
					mProgress3.SetSpecificationHigherBetter(sst, current, next, max, mUpgraded);
				}
				else if (bonus.mType == ShipBuffType.Turn)
				{
					mProgress3.SetSpecificationLowerBetter(sst, current, next, min, max, mUpgraded);
				}
				else
				{
					mProgress3.SetWeapon(1f, lowerIsBetter, current, next, min, max, icon, title, measureUnits, mUpgraded);
				}

				break;
				
			case 3:
				mProgress1.gameObject.SetActive(true);
				mProgress2.gameObject.SetActive(true);
				mProgress3.gameObject.SetActive(true);
				mProgress4.gameObject.SetActive(true);
				
				if (bonus.mType == ShipBuffType.Speed || bonus.mType == ShipBuffType.Radar || bonus.mType == ShipBuffType.CarrierWarplanesCount)
				{
					mProgress4.SetSpecificationHigherBetter(sst, current, next, max, mUpgraded);
				}
				else if (bonus.mType == ShipBuffType.Turn)
				{
					mProgress4.SetSpecificationLowerBetter(sst, current, next, min, max, mUpgraded);
				}
				else
				{
					mProgress4.SetWeapon(1f, lowerIsBetter, current, next, min, max, icon, title, measureUnits, mUpgraded);
				}

				break;
			}
			
			++index;
		}
		
		// One or two bars need only the left group, three or four need both, and an option with no
		// buffs hides both.
		if (index > 0 && index <= 2)
		{
			mLeftProgresses.SetActive(true);
			mRightProgresses.SetActive(false);
		}
		else if (index > 2)
		{
			mLeftProgresses.SetActive(true);
			mRightProgresses.SetActive(true);
		}
		else
		{
			mLeftProgresses.SetActive(false);
			mRightProgresses.SetActive(false);
		}

		// Stored after drawing so the following frames return early until the option changes or
		// the cache is cleared.
		mLastFlag = option.GetName();
	}
	
	/// <summary>
	/// Draws the secondary gun of the given weapon class: range, damage and reload for anti-ship
	/// guns, and one damage bar under the DPS title for anti-aircraft guns.
	/// </summary>
	void SetSignalsProgress(int weaponClass)
	{
		Ship currentShip = MenuShipController.Instance.GetCurrentShip();
		ShipData shipData = currentShip.GetShipData();
		
		// A ship with no secondary-gun options shows no bars at all.
		if (shipData.WeaponClassOptionsCount(ShipWeaponType.SecondGun) == 0)
		{
			mLeftProgresses.SetActive(false);
			mRightProgresses.SetActive(false);
			return;
		}
		
		string shipName = currentShip.GetName();
		
		ShipSecondGunData shipGunData = (ShipSecondGunData)shipData.GetWeaponClassOptions(ShipWeaponType.SecondGun, weaponClass).GetCurrentOption();
		
		// Same name cache as the flag bars: while the gun is unchanged, the bars are left alone.
		if (mLastFlag == shipGunData.GetName())
		{
			return;
		}
		
		mLastSpecification = null;
		mLastFlag = shipGunData.GetName();
		
		
		int level = PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked(shipName, ShipWeaponType.SecondGun, weaponClass, shipGunData.GetName());
		bool bought = PlayerShipsState.Instance.GetWeaponClassOptionPurchased(shipName, ShipWeaponType.SecondGun, weaponClass, shipGunData.GetName());
		
		ShipSecondGunLevel shipGunLevel = shipGunData.GetLevel(level);
		ShipSecondGunLevel nextShipGunLevel = shipGunLevel;
		
		ShipSecondGunLevel maxShipGunLevel = null;
		ShipSecondGunLevel minShipGunLevel = null;
		
		// The scales come from the global min and max levels of the matching gun type; any other
		// gun type is reported through CSLog and leaves them null.
		if (shipGunData.GetGunType() == ShipSecondGunType.AntiShip)
		{
			maxShipGunLevel = WeaponsData.Instance.GetSecondGunAntiShipMaxLevelData();
			minShipGunLevel = WeaponsData.Instance.GetSecondGunAntiShipMinLevelData();
		}
		else if (shipGunData.GetGunType() == ShipSecondGunType.AntiAircraft)
		{
			maxShipGunLevel = WeaponsData.Instance.GetSecondGunAntiAircraftMaxLevelData();
			minShipGunLevel = WeaponsData.Instance.GetSecondGunAntiAircraftMinLevelData();
		}
		else
		{
			CSLog.ThrowException("Unknown second gun type:" + (int)shipGunData.GetGunType());
		}
		
		LanguageManager lm = LanguageManager.Instance;
		
		// The next column previews the following level only for a bought gun below its last level,
		// and otherwise equals current so no change is shown; a bought gun at level 2 of 5
		// previews level 3, while a gun at level 4 of 5 previews itself.
		if (bought && level < shipGunData.LevelsCount() - 1)
		{
			nextShipGunLevel = shipGunData.GetLevel(level + 1);
		}
		
		// Anti-aircraft guns show only damage, in the first bar, with the left group alone.
		if (shipGunData.GetGunType() == ShipSecondGunType.AntiAircraft)
		{
			string singleTitle = lm.GetTextValue("DPS").ToUpper();
			
			mProgress1.SetWeapon(1f, false, shipGunLevel.GetDamage(), nextShipGunLevel.GetDamage(), minShipGunLevel.GetDamage(),
			                     maxShipGunLevel.GetDamage(), mWeaponDamageIcon, singleTitle, string.Empty, mUpgraded);
			mProgress2.SetEnabled(false);
			
			mLeftProgresses.SetActive(true);
			mRightProgresses.SetActive(false);
		}
		else
		{
			string damageTitle = lm.GetTextValue("Damage").ToUpper();
			
			string rangeTitle = lm.GetTextValue("Range").ToUpper();
			string reloadTimeTitle = lm.GetTextValue("ReloadTime").ToUpper();
			
			string rangeUnits = lm.GetTextValue("RangeMeasureUnit");
			string reloadTimeUnits = lm.GetTextValue("TimeMeasureUnit");
			
			mProgress1.SetWeapon(1f, false, shipGunLevel.GetRange(), nextShipGunLevel.GetRange(), minShipGunLevel.GetRange(),
			                     maxShipGunLevel.GetRange(), mWeaponRangeIcon, rangeTitle, rangeUnits, mUpgraded);
			mProgress2.SetWeapon(1f, false, shipGunLevel.GetDamage(), nextShipGunLevel.GetDamage(), minShipGunLevel.GetDamage(),
			                     maxShipGunLevel.GetDamage(), mWeaponDamageIcon, damageTitle, string.Empty, mUpgraded);
			// Reload is the only lower-is-better bar here, so SetWeapon raises its scale's max by
			// 20%.
			mProgress3.SetWeapon(1f, true, shipGunLevel.GetReloadTime(), nextShipGunLevel.GetReloadTime(), minShipGunLevel.GetReloadTime(),
			                     maxShipGunLevel.GetReloadTime(), mWeaponReloadTimeIcon, reloadTimeTitle, reloadTimeUnits, mUpgraded);
			
			// The fourth bar is faded out through SetEnabled rather than deactivated.
			mProgress4.SetEnabled(false);
			
			mLeftProgresses.SetActive(true);
			mRightProgresses.SetActive(true);
		}
		
	}
}
