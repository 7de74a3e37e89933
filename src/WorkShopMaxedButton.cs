/*
 * Shows a marker when the upgrade picked in the workshop is already at its last level, and opens a
 * notice popup when the marker is tapped. Each frame it reads the current ship from
 * MenuShipController and the selected specification or weapon button from the workshop controller.
 * It then compares the player's stored level with that upgrade's level count, and the result
 * drives whether mContent is shown.
 */
using UnityEngine;

using SmartLocalization;

public class WorkShopMaxedButton : MonoBehaviour
{
	#region Inspector Variables

	[SerializeField]
	private GameObject				mContent = null;
	[SerializeField]
	private WorkShopSceneController	mWorkShopController = null;

	#endregion

	#region Unity Methods

	private void	Update							()
	{
		Ship		currentShip							= MenuShipController.Instance.GetCurrentShip();
		// With no ship in use the marker is hidden and no button or level data is read.
		if (currentShip == null)
		{
			mContent.SetActive(false);
			return;
		}

		WorkShopSpecificationButton		workShopSpecificationButton		= mWorkShopController.GetCurrentSpecificationButton();
		WorkShopWeaponButton			workShopWeaponButton			= mWorkShopController.GetCurrentWeaponButton();

		string		shipName									= currentShip.GetName();
		ShipData	shipData									= currentShip.GetShipData();
		bool		maxed										= false;
		if (workShopSpecificationButton != null)
		{
			int			playerSpecificationLevel				= PlayerShipsState.Instance.GetSpecificationLevelUnchecked(shipName, workShopSpecificationButton.GetSpecificationType());
			int			maxSpecificationLevel					= shipData.GetSpecification(workShopSpecificationButton.GetSpecificationType()).LevelsCount();
			// Levels are indexed from zero, so with LevelsCount() of 5 the last level is 4, and a
			// player level of 4 sets maxed to true.
			maxed												= (playerSpecificationLevel >= maxSpecificationLevel - 1);
		}
		else if (workShopWeaponButton != null && shipData.WeaponClassOptionsCount(workShopWeaponButton.GetWeaponType()) > 0)
		{
			ShipWeaponData	currentOption							= shipData.GetWeaponClassOptions(workShopWeaponButton.GetWeaponType(), workShopWeaponButton.GetClass()).GetCurrentOption();
			bool			purchased								= PlayerShipsState.Instance.GetWeaponClassOptionPurchased(shipName, workShopWeaponButton.GetWeaponType(), workShopWeaponButton.GetClass(), currentOption.GetName());
			int				playerLevel								= PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked(shipName, workShopWeaponButton.GetWeaponType(), workShopWeaponButton.GetClass(), currentOption.GetName());
			int				maxLevel								= currentOption.LevelsCount();
			// An option that has not been bought never counts as maxed, whatever level is stored
			// for it.
			maxed													= (purchased && playerLevel >= maxLevel - 1);
		}

		// When neither button is selected, maxed stays false and the marker is hidden.
		mContent.SetActive											(maxed);
	}

	#endregion

	#region Public Methods

	public void		OnTriggered				()
	{
		// Both texts are uppercased before display, and the popup gets no callback.
		string	title			= LanguageManager.Instance.GetTextValue("WorkshopMaxedPopupTitle").ToUpper();
		string	message			= LanguageManager.Instance.GetTextValue("WorkshopMaxedPopupMessage").ToUpper();
		PopupsManager.Instance.ShowDefaultOkNotification(title, message, null);
	}

	#endregion
}
