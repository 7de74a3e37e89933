using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown after a ship is bought, with the ship's card.
/// </summary>
public class ShipBoughtPopupController : PopupBase
{
	[SerializeField] private Image mShipIcon;
	[SerializeField] private Text mShipName;
	[SerializeField] private Image mShipType;
	[SerializeField] private Image mShipFlag;
	[SerializeField] private GameObject mPremiumIcon;
	[SerializeField] private Transform mShipStars;

	/// <summary>
	/// Call it once per instance, because repeated calls append more star clones.
	/// </summary>
	public void SetState(string shipName)
	{
		ShipData ship = ShipsData.Instance.GetShipData(shipName);
		mShipIcon.sprite = ship.GetShipThumbnailIcon();
		mShipName.text = ship.GetTranslatedFullName().ToUpper();
		mShipType.sprite = ShipTypeMethods.GetIcon(ship.GetShipType());
		mShipFlag.sprite = ShipFlagMethods.GetIcon(ship.GetShipFlag());
		mPremiumIcon.SetActive(ship.IsPremium());

		// Child 0 is the first star and the template of the others.
		for (int i = 1; i < ship.GetStarsCount(); i++)
		{
			Instantiate(mShipStars.GetChild(0)).SetParent(mShipStars, false);
		}
	}

	public void OnOkTriggered()
	{
		Close();
	}

	public override void OnBackButton()
	{
		base.OnBackButton();
		OnOkTriggered();
	}
}
