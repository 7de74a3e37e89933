/*
 * Shows which gold card was bought. SetState(days) accepts 10, 20 or 30, activates the matching
 * card object, hides the other two and writes localized rich-text labels. All three duration
 * labels are written, but only the active card's amount and footer. OK and back both close the
 * popup.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.SocialPlatforms;
using SmartLocalization;

public class GoldCardBoughtPopupController : PopupBase
{
	[SerializeField] private GameObject m10DaysCard;
	[SerializeField] private GameObject m20DaysCard;
	[SerializeField] private GameObject m30DaysCard;

	[SerializeField] private Text m10DaysCardAmountText;
	[SerializeField] private Text m10DaysCardDurationText;
	[SerializeField] private Text m10DaysCardFooterText;
	[SerializeField] private Text m20DaysCardAmountText;
	[SerializeField] private Text m20DaysCardDurationText;
	[SerializeField] private Text m20DaysCardFooterText;
	[SerializeField] private Text m30DaysCardAmountText;
	[SerializeField] private Text m30DaysCardDurationText;
	[SerializeField] private Text m30DaysCardFooterText;

	public void SetState(int days)
	{
		// Any other value is reported through CSLog.ThrowException; if that call returns, the
		// SetActive lines below hide all three cards.
		if (days != 10 && days != 20 && days != 30)
		{
			CSLog.ThrowException("Invalid days:" + days);
		}
		
		m10DaysCard.SetActive(days == 10);
		m20DaysCard.SetActive(days == 20);
		m30DaysCard.SetActive(days == 30);

		string dayText = LanguageManager.Instance.GetTextValue("Days").ToUpper();
		// Unity rich text: the number is tinted and the localized word drawn at size 18, giving
		// e.g. "10 DAYS".
		m10DaysCardDurationText.text = "<color=#E8E8E8FF>10</color> <size=18>" + dayText + "</size>";
		m20DaysCardDurationText.text = "<color=#E8E8E8FF>20</color> <size=18>" + dayText + "</size>";
		m30DaysCardDurationText.text = "<color=#E8E8E8FF>30</color> <size=18>" + dayText + "</size>";

		string goldText = LanguageManager.Instance.GetTextValue("Gold").ToUpper();
		string dayText2 = LanguageManager.Instance.GetTextValue("Day").ToUpper();
		// Only {0} is a placeholder; the gold and day words are already joined into the string, so
		// the extra string.Format arguments are not referenced by it.
		string footerText = "{0} <color=#FFC300FF><size=16>" + goldText + "</size></color> / <color=#FFC300FF><size=16>" + dayText2 + "</size></color>";

		if (days == 10)
		{
			// Total gold is the per-day amount cast to int times the day count; a per-day value of
			// 50 would show 500.
			m10DaysCardAmountText.text = StringUtils.GetFormatedInt(((int) GoldCard.c10DaysGoldPerDay) * 10);
			// The footer shows the per-day amount in {0}, e.g. "50 GOLD / DAY".
			m10DaysCardFooterText.text = string.Format(footerText, StringUtils.GetFormatedInt(((int) GoldCard.c10DaysGoldPerDay)), goldText, dayText2);
		}
		else if (days == 20)
		{
			m20DaysCardAmountText.text = StringUtils.GetFormatedInt(((int) GoldCard.c20DaysGoldPerDay) * 20);
			m20DaysCardFooterText.text = string.Format(footerText, StringUtils.GetFormatedInt(((int) GoldCard.c20DaysGoldPerDay)), goldText, dayText2);
		}
		else if (days == 30)
		{
			m30DaysCardAmountText.text = StringUtils.GetFormatedInt(((int) GoldCard.c30DaysGoldPerDay) * 30);
			m30DaysCardFooterText.text = string.Format(footerText, StringUtils.GetFormatedInt(((int) GoldCard.c30DaysGoldPerDay)), goldText, dayText2);
		}
		else
		{
			CSLog.ThrowException("Invalid days:" + days);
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
