/*
 * Rebuilds the panel of weapon option buttons whenever the workshop controller's selected weapon
 * button changes, and empties the panel when no weapon button is selected. Update polls the
 * controller every frame and compares the result with mLastWeaponButton, so buttons are destroyed
 * and re-created only when the selection actually changes.
 */
using UnityEngine;

public class WorkShopScroller : MonoBehaviour
{
	[SerializeField] private WorkShopSceneController mWorkShopController;

	[SerializeField] private WorkShopWeaponOptionButton mWeaponOptionButtonPrefab;
	[SerializeField] private GameObject mButtonsPanel;

	private WorkShopWeaponButton mLastWeaponButton;

	void Update()
	{
		WorkShopWeaponButton weaponButton = mWorkShopController.GetCurrentWeaponButton();

		string shipName = PlayerShipsState.Instance.GetCurrentInUseShip();
		ShipData shipData = ShipsData.Instance.GetShipData(shipName);

		// Comparing references means a rebuild happens once per selection change, not once per
		// frame.
		if(weaponButton && weaponButton != mLastWeaponButton)
		{
			mLastWeaponButton = weaponButton;

			//Clear old buttons
			foreach(Transform child in mButtonsPanel.transform)
			{
				Destroy(child.gameObject);
			}

			//Create new ones
			if(shipData.WeaponClassOptionsCount(weaponButton.GetWeaponType()) > 0)
			{
				ShipWeaponClassOptions weaponClass = shipData.GetWeaponClassOptions(weaponButton.GetWeaponType(), weaponButton.GetClass());
				ShipWeaponData option = weaponClass.GetFirstOption();

				// The first option is used before any test, so at least one button is built. The
				// loop stops when GetNextOption returns a value that tests false.
				do
				{
					WorkShopWeaponOptionButton button = (WorkShopWeaponOptionButton)Instantiate(mWeaponOptionButtonPrefab);
					button.Init(weaponButton.GetWeaponType(), weaponButton.GetClass(), option.GetName());
					button.transform.SetParent(mButtonsPanel.transform, false);

					option = weaponClass.GetNextOption(option.GetName());
				}
				while(option);
			}
		}
		else if(!weaponButton)
		{
			mLastWeaponButton = null;

			//Clear old buttons
			foreach(Transform child in mButtonsPanel.transform)
			{
				Destroy(child.gameObject);
			}
		}
	}
}
