/*
 * Shows an "upgrading" label and indicator on the workshop button while any specification, or any
 * weapon class option in any slot, of the ship in use is being upgraded. The check runs about once
 * every 60 frames.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenuWorkShopButton : MonoBehaviour
{
	[SerializeField]
	private GameObject mUpgradingText;
	[SerializeField]
	private GameObject mUpgradingIndicator;
	
	private List<ShipSpecificationType> mAllSpecifications;
	private List<ShipWeaponType> mAllWeaponsType;

	private int mCheckFrames = 0;

	void Awake()
	{
		// Both lists are built once and reused for every check.
		mAllSpecifications = ShipSpecificationMethods.GetAllSpecifications ();
		mAllWeaponsType = ShipWeaponTypeMethods.GetAllWeaponsTypes ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (mCheckFrames <= 0)
		{
			mCheckFrames = 60;

			UpdateButtonState ();
		}
		else
		{
			--mCheckFrames;
		}
	}
	
	private void UpdateButtonState()
	{
		string shipName = PlayerShipsState.Instance.GetCurrentInUseShip ();
		ShipData shipData = ShipsData.Instance.GetShipData (shipName);

		bool isUpgrades = false;

		// Every loop condition includes !isUpgrades, so the search stops at the first upgrade
		// found.
		for (int i = 0; !isUpgrades && i < mAllSpecifications.Count; ++i)
		{
			isUpgrades = PlayerShipsState.Instance.IsSpecificationLevelUpgradingChecked(shipName,
			                                                        mAllSpecifications[i]);
		}

		for (int i = 0; !isUpgrades && i < mAllWeaponsType.Count; ++i)
		{
			int weaponsSlotsCount = shipData.WeaponClassOptionsCount(mAllWeaponsType[i]);
			for (int j = 0; !isUpgrades && j < weaponsSlotsCount; ++j)
			{
				ShipWeaponClassOptions options = shipData.GetWeaponClassOptions(mAllWeaponsType[i], j);

				ShipWeaponData option = options.GetFirstOption();
				// Walks every option of the slot: it starts from the first one and follows
				// GetNextOption by name until that returns null.
				do
				{
					isUpgrades = PlayerShipsState.Instance.IsWeaponClassOptionLevelUpgradingChecked(shipName, 
						                                                     mAllWeaponsType[i], j, option.GetName ());
					if (isUpgrades)
					{
						// The break leaves only the do-while; the outer loops then stop through
						// their !isUpgrades conditions.
						break;
					}

					option = options.GetNextOption(option.GetName());
				}
				while (option != null);
			}
		}

		// The label and indicator are set only when their state differs, so SetActive is not
		// called on every check.
		if (mUpgradingText.activeSelf != isUpgrades)
		{
			mUpgradingText.SetActive(isUpgrades);
		}

		if (mUpgradingIndicator.activeSelf != isUpgrades)
		{
			mUpgradingIndicator.SetActive(isUpgrades);
		}
	}
}
