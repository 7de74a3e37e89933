/*
 * Drives the upgrade button for the workshop's selected specification or weapon option. Update
 * decides each frame whether a next level can be bought, and shows its price, its duration and its
 * currency icon. OnTriggered either pays for the upgrade or sends the player to the market. In
 * every method a selected specification button takes precedence over a weapon button, and the
 * target level is the stored level plus one. After payment, DoUpgrade rereads the same selection
 * and level. It then schedules a notification, starts the upgrade in PlayerShipsState and sends an
 * analytics event.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class WorkShopUpgradeButton : MonoBehaviour
{	
	[SerializeField] private GameObject mContent;

	[SerializeField] private Text mTimeToUpgrade;
	[SerializeField] private Text mPriceText;

	[SerializeField] private Image mGoldCurrencyIcon;
	[SerializeField] private Image mDollarsCurrencyIcon;

	[SerializeField] private AudioClip mNoMoneySound;
	[SerializeField] private AudioClip mUpdateSuccessfulSound;

	[SerializeField] private WorkShopSceneController mWorkShopController;

	private string mShipName;
	private ShipData mShipData;

	/// <summary>
	/// Both sentinels start at their maximum, so the first real price and duration differ from the
	/// cached values and fill the labels.
	/// </summary>
	private TimeSpan mLastTimeSpan = TimeSpan.MaxValue;
	private int mLastPrice = int.MaxValue;
	
	void Update()
	{
		Ship ship = MenuShipController.Instance.GetCurrentShip();
		if(!ship)
		{
			mContent.SetActive(false);
			return;
		}

		WorkShopSpecificationButton specificationButton = mWorkShopController.GetCurrentSpecificationButton();
		WorkShopWeaponButton weaponButton = mWorkShopController.GetCurrentWeaponButton();

		// Ship name and data are cached on the first frame that has a ship and are not refreshed
		// afterwards. OnTriggered and DoUpgrade read the current ship again instead.
		if(!mShipData)
		{
			mShipName = ship.GetName();
			mShipData = ship.GetShipData();
		}

		bool active = false;

		Price price = null;
		int timeInSeconds = 0;

		if(specificationButton)
		{
			ShipSpecification specification = mShipData.GetSpecification(specificationButton.GetSpecificationType());

			int specificationLevel = PlayerShipsState.Instance.GetSpecificationLevelUnchecked(mShipName, specificationButton.GetSpecificationType());
			bool isUpgrading = PlayerShipsState.Instance.IsSpecificationLevelUpgradingUnchecked(mShipName, specificationButton.GetSpecificationType());

			// Levels are zero-based. With LevelsCount 4, level 2 can move to level 3, while level
			// 3 is the last and leaves the button hidden; a running upgrade also hides it.
			if(specificationLevel < (specification.LevelsCount() - 1) && !isUpgrading)
			{
				active = true;
				price = specification.GetLevel(specificationLevel + 1).GetPrice();
				timeInSeconds = ShipData.GetSpecificationUpgradingTime(specificationButton.GetSpecificationType(), specificationLevel + 1);
			}
		}
		else if(weaponButton && mShipData.WeaponClassOptionsCount(weaponButton.GetWeaponType()) > 0)
		{
			ShipWeaponData option = mShipData.GetWeaponClassOptions(weaponButton.GetWeaponType(), weaponButton.GetClass()).GetCurrentOption();

			bool purchased = PlayerShipsState.Instance.GetWeaponClassOptionPurchased(mShipName, weaponButton.GetWeaponType(), weaponButton.GetClass(), option.GetName());
			int optionLevel = PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked(mShipName, weaponButton.GetWeaponType(), weaponButton.GetClass(), option.GetName());
			bool isUpgrading = PlayerShipsState.Instance.IsWeaponClassOptionLevelUpgradingUnchecked(mShipName, weaponButton.GetWeaponType(), weaponButton.GetClass(), option.GetName());

			// Only a purchased option that is below its last level and not already upgrading
			// offers an upgrade.
			if(purchased && optionLevel < (option.LevelsCount() - 1) && !isUpgrading)
			{
				active = true;
				price = option.GetLevelPrice(optionLevel + 1);
				timeInSeconds = ShipData.GetWeaponUpgradeTime(weaponButton.GetWeaponType(), optionLevel + 1);
			}
		}

		if(active)
		{
			// The label is rewritten only when the value changes, so the string is not reformatted
			// every frame.
			if(price.GetValue() != mLastPrice)
			{
				mLastPrice = price.GetValue();
				mPriceText.text = StringUtils.GetFormatedInt(mLastPrice);
			}

			// TimeSpan(0, 0, seconds) normalises the total; for example, 90000 seconds becomes 1
			// day and 1 hour.
			TimeSpan timeSpan = new TimeSpan(0, 0, timeInSeconds);
			if(timeSpan != mLastTimeSpan)
			{
				mLastTimeSpan = timeSpan;
				mTimeToUpgrade.text = StringUtils.GetFullFormatedTimeSpanWithDays(mLastTimeSpan);
			}

			// Each icon is toggled only when its state differs. A currency other than gold or
			// dollars leaves both icons hidden.
			bool goldActive = price.GetCurrency() == PriceCurrency.Gold;
			bool dollarsActive = price.GetCurrency() == PriceCurrency.Dollars;

			if(mGoldCurrencyIcon.gameObject.activeSelf != goldActive)
			{
				mGoldCurrencyIcon.gameObject.SetActive(goldActive);
			}
			if(mDollarsCurrencyIcon.gameObject.activeSelf != dollarsActive)
			{
				mDollarsCurrencyIcon.gameObject.SetActive(dollarsActive);
			}
		}

		if(mContent.activeSelf != active)
		{
			mContent.SetActive(active);
		}
	}

	/// <summary>
	/// Unlike Update, this does not check the last level, the purchase state or a running upgrade.
	/// It takes the price of the stored level plus one directly.
	/// </summary>
	public void OnTriggered()
	{
		WorkShopSpecificationButton specificationButton = mWorkShopController.GetCurrentSpecificationButton();
		WorkShopWeaponButton weaponButton = mWorkShopController.GetCurrentWeaponButton();
		
		Ship ship = MenuShipController.Instance.GetCurrentShip();
		string name = ship.GetName();
		ShipData shipData = ship.GetShipData();

		Price price = null;
		if(specificationButton)
		{
			int specificationLevel = PlayerShipsState.Instance.GetSpecificationLevelUnchecked(name, specificationButton.GetSpecificationType());
			price = shipData.GetSpecification(specificationButton.GetSpecificationType()).GetLevel(specificationLevel + 1).GetPrice();
		}
		else
		{
			ShipWeaponData option = shipData.GetWeaponClassOptions(weaponButton.GetWeaponType(), weaponButton.GetClass()).GetCurrentOption();
			int optionLevel = PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked(name, weaponButton.GetWeaponType(), weaponButton.GetClass(), option.GetName());
			price = option.GetLevelPrice(optionLevel + 1);
		}

		switch(price.GetCurrency())
		{
			case PriceCurrency.Dollars:
			{
				// When the balance covers the price, for example 500 against 800 dollars, the
				// dollars are spent before DoUpgrade runs. Otherwise a failure sound plays and the
				// market opens on the dollars tab.
				if(price.GetValue() <= GameData.Instance.GetCurrency().Dollars())
				{
					GameData.Instance.GetCurrency().SpendDollars(price.GetValue());
					DoUpgrade();
					return;
				}

				Sound2DManager.Instance.PlaySFX(mNoMoneySound);
				MarketTabs.SetCurrentTab(MarketTabs.Tab.Dollars);
				MySceneManager.PushScene(Scenes.MARKET_SCENE);
				return;
			}
			case PriceCurrency.Gold:
			{
				if(price.GetValue() <= GameData.Instance.GetCurrency().Gold())
				{
					GameData.Instance.GetCurrency().SpendGold(price.GetValue());
					DoUpgrade();
					return;
				}
				
				Sound2DManager.Instance.PlaySFX(mNoMoneySound);
				MarketTabs.SetCurrentTab(MarketTabs.Tab.Gold);
				MySceneManager.PushScene(Scenes.MARKET_SCENE);
				return;
			}
		}

		// Both currency cases return, so this is reached only for any other currency.
		CSLog.ThrowException("Unknown currency:" + (int)price.GetCurrency());
	}

	/// <summary>
	/// Reads each level before upgrading it, so the notification time and the analytics to_level
	/// both refer to that level plus one.
	/// </summary>
	private void DoUpgrade()
	{
		Sound2DManager.Instance.PlaySFX(mUpdateSuccessfulSound);
		
		WorkShopSpecificationButton specificationButton = mWorkShopController.GetCurrentSpecificationButton();
		WorkShopWeaponButton weaponButton = mWorkShopController.GetCurrentWeaponButton();
		
		Ship ship = MenuShipController.Instance.GetCurrentShip();
		string name = ship.GetName();
		ShipData shipData = ship.GetShipData();

		if(specificationButton)
		{
			int specificationLevel = PlayerShipsState.Instance.GetSpecificationLevelUnchecked(name, specificationButton.GetSpecificationType());
			int timeToUpgrade = ShipData.GetSpecificationUpgradingTime(specificationButton.GetSpecificationType(), specificationLevel + 1);
			
			// The notification is registered with the upgrade duration in seconds before the level
			// upgrade starts in PlayerShipsState.
			LocalNotificationsManager.Instance.RegisterSpecificationLevelUpgradeNotification(name, specificationButton.GetSpecificationType(), timeToUpgrade);
			PlayerShipsState.Instance.UpgradeSpecificationLevel(name, specificationButton.GetSpecificationType());
			
			AnalyticsManager.Instance.ThreeParameterEvent("specification_upgrade", "ship_name", name, "specification_type", specificationButton.GetSpecificationType(), "to_level", specificationLevel + 1);
		}
		else
		{
			ShipWeaponData option = shipData.GetWeaponClassOptions(weaponButton.GetWeaponType(), weaponButton.GetClass()).GetCurrentOption();
			int optionLevel = PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked(name, weaponButton.GetWeaponType(), weaponButton.GetClass(), option.GetName());
			int timeToUpgrade = ShipData.GetWeaponUpgradeTime(weaponButton.GetWeaponType(), optionLevel + 1);
			
			LocalNotificationsManager.Instance.RegisterWeaponClassOptionLevelUpgradeNotification(name, weaponButton.GetWeaponType(), weaponButton.GetClass(), option.GetName(), timeToUpgrade);
			PlayerShipsState.Instance.UpgradeWeaponClassOptionLevel(name, weaponButton.GetWeaponType(), weaponButton.GetClass(), option.GetName());
			
			AnalyticsManager.Instance.FiveParameterEvent("weapon_upgrade", "ship_name", name, "weapon_type", weaponButton.GetWeaponType(), "class_index", weaponButton.GetClass(), "weapon_name", option.GetName(), "to_level", optionLevel + 1);
		}
	}
}
