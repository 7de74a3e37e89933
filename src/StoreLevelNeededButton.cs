/*
 * Shows the level a locked ship needs. Update rewrites the label every frame from the scroller's
 * current ship, and OnTriggered opens a notification comparing that level with the player's.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreLevelNeededButton : MonoBehaviour {

	[SerializeField] StoreShipsScroller mShipsScroller = null;
	[SerializeField] Text mLevelNeededText = null;

	void Update() {
		ShipData ship = ShipsData.Instance.GetShipData(mShipsScroller.GetCurrentShip());
		mLevelNeededText.text = ship.GetMinimumLevelToUnlock().ToString();
	}

	public void OnTriggered() {
		ShipData ship = ShipsData.Instance.GetShipData(mShipsScroller.GetCurrentShip());
		string messageTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("LevelNeededNotificationTitle").ToUpper();
		// The localized message is a format string taking the required level as {0} and the
		// player's current level as {1}.
		string messageText = (string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("LevelNeededNotificationMessage"),
			ship.GetMinimumLevelToUnlock(),
			GameData.Instance.GetPlayerData().CurrentLevel())).ToUpper();
		PopupsManager.Instance.ShowDefaultOkNotification(messageTitle, messageText);
	}
}
