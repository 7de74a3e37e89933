/*
 * Shows the in-progress state of the selected specification or weapon option upgrade: remaining
 * time, a progress fill, and the gold price to finish it now. Update reads the upgrade state each
 * frame through PlayerShipsState's checked getters. It plays the completion sound when an upgrade
 * of the same selection stops between two frames. OnTriggered spends gold to skip the remaining
 * time, removes the pending notification and calls WorkShopProgresses.OnUpgraded. When gold is
 * short, it opens the gold market instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class WorkShopUpgradingButton : MonoBehaviour 
{
	[SerializeField] private GameObject mContent;

	[SerializeField] private Text mTimerText;
	[SerializeField] private Text mPriceText;
	[SerializeField] private Image mProgressFill;

	[SerializeField] private AudioClip mNoMoneySound;
	[SerializeField] private AudioClip mUpgradeSound;

	[SerializeField] private WorkShopSceneController mWorkShopController;
	[SerializeField] private WorkShopProgresses mWorkShopProgresses;
	
	/// <summary>
	/// Together with mLastSpecification and mLastWeapon, this remembers the previous frame, so a
	/// finished upgrade can be told apart from a change of selection.
	/// </summary>
	private bool mUpgradingInLastFrame = false;

	private WorkShopSpecificationButton mLastSpecification;
	private WorkShopWeaponButton mLastWeapon;

	private int mLastPrice = int.MaxValue;
	private int mLastTimer = int.MaxValue;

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

		string name = ship.GetName();
		ShipData shipData = ship.GetShipData();

		bool active = false;
		int price = 0;
		bool upgrading = false;
		TimeSpan timer = TimeSpan.Zero;
		float timeFromStart = 0.0f;

		if(specificationButton)
		{
			int level = PlayerShipsState.Instance.GetSpecificationLevelChecked(name, specificationButton.GetSpecificationType(), out upgrading, out timer, out timeFromStart);

			if(upgrading)
			{
				active = true;
				// The skip price depends on the target level and on the remaining time, truncated
				// to whole seconds.
				price = ShipData.GetSpecificationUpgradingPrice(specificationButton.GetSpecificationType(), level + 1, (int)timer.TotalSeconds);
			}
		}
		else if(weaponButton && shipData.WeaponClassOptionsCount(weaponButton.GetWeaponType()) > 0)
		{
			ShipWeaponData option = shipData.GetWeaponClassOptions(weaponButton.GetWeaponType(), weaponButton.GetClass()).GetCurrentOption();

			bool purchased = PlayerShipsState.Instance.GetWeaponClassOptionPurchased(name, weaponButton.GetWeaponType(), weaponButton.GetClass(), option.GetName());
			int level = PlayerShipsState.Instance.GetWeaponClassOptionLevelChecked(name, weaponButton.GetWeaponType(), weaponButton.GetClass(), option.GetName(), out upgrading, out timer, out timeFromStart);

			if(purchased && upgrading)
			{
				active = true;
				price = ShipData.GetWeaponUpgradePrice(weaponButton.GetWeaponType(), level + 1, (int)timer.TotalSeconds);
			}
		}

		if(active)
		{
			if(price != mLastPrice)
			{
				mLastPrice = price;
				mPriceText.text = StringUtils.GetFormatedInt(price);
			}

			// Comparing whole seconds refreshes the timer text at most once per second; for
			// example, 59.9 and 59.2 seconds both give 59.
			int newTimer = (int)timer.TotalSeconds;
			if(newTimer != mLastTimer)
			{
				mLastTimer = newTimer;
				mTimerText.text = StringUtils.GetFullFormatedTimeSpanWithDays(timer);
			}

			// timeFromStart is passed straight to fillAmount, which Unity clamps to the range 0 to
			// 1.
			mProgressFill.fillAmount = timeFromStart;
		}

		mContent.SetActive(active);

		//Play upgraded sound
		if(!active && !upgrading)
		{
			if(mUpgradingInLastFrame)
			{
				if((specificationButton != null && mLastSpecification == specificationButton) || 
				   (weaponButton != null && mLastWeapon == weaponButton))
				{
					Sound2DManager.Instance.PlaySFX(mUpgradeSound);
					mWorkShopProgresses.OnUpgraded();
				}
			}
		}

		// These are stored after the check, so the next frame compares against this frame.
		mUpgradingInLastFrame = upgrading;
		mLastSpecification = specificationButton;
		mLastWeapon = weaponButton;
	}

	/// <summary>
	/// Recomputes the skip price at click time from the current remaining seconds rather than
	/// reusing the displayed value.
	/// </summary>
	public void OnTriggered()
	{
		WorkShopSpecificationButton specificationButton = mWorkShopController.GetCurrentSpecificationButton();
		WorkShopWeaponButton weaponButton = mWorkShopController.GetCurrentWeaponButton();

		Ship ship = MenuShipController.Instance.GetCurrentShip();
		string name = ship.GetName();
		ShipData shipData = ship.GetShipData();

		int price = 0;
		int level = 0;
		bool upgrading = false;
		TimeSpan timer = TimeSpan.Zero;
		float timeFromStart = 0.0f;

		if(specificationButton)
		{
			level = PlayerShipsState.Instance.GetSpecificationLevelChecked(name, specificationButton.GetSpecificationType(), out upgrading, out timer, out timeFromStart);
			price = ShipData.GetSpecificationUpgradingPrice(specificationButton.GetSpecificationType(), level + 1, (int)timer.TotalSeconds);
		}
		else
		{
			ShipWeaponData option = shipData.GetWeaponClassOptions(weaponButton.GetWeaponType(), weaponButton.GetClass()).GetCurrentOption();
			level = PlayerShipsState.Instance.GetWeaponClassOptionLevelChecked(name, weaponButton.GetWeaponType(), weaponButton.GetClass(), option.GetName(), out upgrading, out timer, out timeFromStart);
			price = ShipData.GetWeaponUpgradePrice(weaponButton.GetWeaponType(), level + 1, (int)timer.TotalSeconds);
		}

		// Skipping is always paid in gold, whatever currency the upgrade itself cost.
		if(price <= GameData.Instance.GetCurrency().Gold())
		{
			GameData.Instance.GetCurrency().SpendGold(price);

			if(specificationButton)
			{
				LocalNotificationsManager.Instance.RemoveSpecificationLevelUpgradeNotification(name, specificationButton.GetSpecificationType());
				PlayerShipsState.Instance.SkipSpecificationLevelUpgrading(name, specificationButton.GetSpecificationType());

				AnalyticsManager.Instance.ThreeParameterEvent("specification_upgrade_skip", "ship_name", name, "specification_type", specificationButton.GetSpecificationType(), "to_level", level + 1);
			}
			else
			{
				ShipWeaponData option = shipData.GetWeaponClassOptions(weaponButton.GetWeaponType(), weaponButton.GetClass()).GetCurrentOption();
				LocalNotificationsManager.Instance.RemoveWeaponClassOptionLevelUpgradeNotification(name, weaponButton.GetWeaponType(), weaponButton.GetClass(), option.GetName());
				PlayerShipsState.Instance.SkipWeaponClassOptionLevelUpgrading(name, weaponButton.GetWeaponType(), weaponButton.GetClass(), option.GetName());

				AnalyticsManager.Instance.FiveParameterEvent("weapon_upgrade_skip", "ship_name", name, "weapon_type", weaponButton.GetWeaponType(), "class_index", weaponButton.GetClass(), "weapon_name", option.GetName(), "to_level", level + 1);
			}

			mWorkShopProgresses.OnUpgraded();
		}
		else
		{
			Sound2DManager.Instance.PlaySFX(mNoMoneySound);
			MarketTabs.SetCurrentTab(MarketTabs.Tab.Gold);
			MySceneManager.PushScene(Scenes.MARKET_SCENE);
		}
	}
}
