/*
 * Shows an unavailable overlay when the selected weapon button's type has no class options on the
 * ship in use. On click it shows an OK popup with a localized, upper-cased title and message. With
 * no weapon button selected, the overlay stays hidden.
 */
using UnityEngine;
using SmartLocalization;

public class WorkShopWeaponUnavailableButton : MonoBehaviour 
{
	[SerializeField] private GameObject mContent;
	
	[SerializeField] private WorkShopSceneController mWorkShopController;

	void Update()
	{
		WorkShopWeaponButton button = mWorkShopController.GetCurrentWeaponButton();

		if(button)
		{
			ShipData shipData = ShipsData.Instance.GetShipData(PlayerShipsState.Instance.GetCurrentInUseShip());
			mContent.SetActive(shipData.WeaponClassOptionsCount(button.GetWeaponType()) == 0);
		}
		else
		{
			mContent.SetActive(false);
		}
	}

	public void OnTriggered()
	{
		string title = LanguageManager.Instance.GetTextValue("WeaponUnavailablePopupTitle").ToUpper();
		string message = LanguageManager.Instance.GetTextValue("WeaponUnavailablePopupMessage").ToUpper();
		PopupsManager.Instance.ShowDefaultOkNotification(title, message);
	}
}
