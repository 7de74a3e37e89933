/*
 * Fills the popup from the amounts given to SetRewards. Each of the five counted rewards has a row
 * object and a label, and the row shows only for a positive amount. A ship row takes its icon and
 * upper-cased name from ShipsData. The OK button and the back button both end in Close.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown after the daily reward is collected; only the rewards received are shown.
/// </summary>
public class RewardsCollectedPopup : PopupBase
{
	[SerializeField] private GameObject mGold;
	[SerializeField] private Text mGoldText;
	[SerializeField] private GameObject mDollars;
	[SerializeField] private Text mDollarsText;
	[SerializeField] private GameObject mShipRepairs;
	[SerializeField] private Text mShipRepairsText;
	[SerializeField] private GameObject mSpeedIncreases;
	[SerializeField] private Text mSpeedIncreasesText;
	[SerializeField] private GameObject mExtinguishers;
	[SerializeField] private Text mExtinguishersText;
	[SerializeField] private GameObject mShip;
	[SerializeField] private Image mShipIcon;
	[SerializeField] private Text mShipName;

	/// <summary>
	/// shipName is null when no ship was received.
	/// </summary>
	public void SetRewards(int gold, int dollars, int shipRepairs, int speedIncreases, int extinguishers, string shipName)
	{
		SetReward(mGold, mGoldText, gold);
		SetReward(mDollars, mDollarsText, dollars);
		SetReward(mShipRepairs, mShipRepairsText, shipRepairs);
		SetReward(mSpeedIncreases, mSpeedIncreasesText, speedIncreases);
		SetReward(mExtinguishers, mExtinguishersText, extinguishers);

		// Any non-null name, even an empty one, shows the ship row and is looked up in ShipsData.
		mShip.SetActive(shipName != null);
		if (shipName != null)
		{
			ShipData ship = ShipsData.Instance.GetShipData(shipName);
			mShipIcon.sprite = ship.GetShipThumbnailIcon();
			mShipName.text = ship.GetTranslatedFullName().ToUpper();
		}
	}

	private void SetReward(GameObject reward, Text text, int amount)
	{
		// A zero or negative amount hides the row, but its label is still written.
		reward.SetActive(amount > 0);
		text.text = "+" + StringUtils.GetFormatedInt(amount);
	}

	public void OnOkTriggered()
	{
		Close();
	}

	public override void OnBackButton()
	{
		// The base back handling runs first, then the popup closes the same way as OK.
		base.OnBackButton();
		OnOkTriggered();
	}
}
