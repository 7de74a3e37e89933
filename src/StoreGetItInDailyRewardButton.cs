/*
 * Shows an OK notification with the localized daily-reward title and message, both converted to
 * upper case.
 */
using UnityEngine;

public class StoreGetItInDailyRewardButton : MonoBehaviour {

	public void OnTriggered() {
		string messageTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("GetItInDailyRewardNotificationTitle").ToUpper();
		string messageText = SmartLocalization.LanguageManager.Instance.GetTextValue("GetItInDailyRewardNotificationMessage").ToUpper();
		PopupsManager.Instance.ShowDefaultOkNotification(messageTitle, messageText);
	}
}
