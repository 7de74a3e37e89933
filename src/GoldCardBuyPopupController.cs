/*
 * Fills a purchase popup for two gold card offers and starts store purchases from its buttons.
 * Start writes each card's total gold (daily rate times day count), a localized duration label, a
 * per-day footer built from one shared rich-text format, and the store price string for each
 * product. The buy handlers pass the product constant to the purchase manager with
 * OnCloseTriggered as the callback, so the popup closes when the purchase manager invokes it.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using System;

public class GoldCardBuyPopupController : PopupBase {

	[SerializeField] Text m10DaysCardAmountText;
	[SerializeField] Text m10DaysCardDurationText;
	[SerializeField] Text m10DaysCardFooterText;
	[SerializeField] Text m10DaysBuyButtonText;

	[SerializeField] Text m20DaysCardAmountText;
	[SerializeField] Text m20DaysCardDurationText;
	[SerializeField] Text m20DaysCardFooterText;
	[SerializeField] Text m20DaysBuyButtonText;

	[SerializeField] Text m30DaysCardAmountText;
	[SerializeField] Text m30DaysCardDurationText;
	[SerializeField] Text m30DaysCardFooterText;
	[SerializeField] Text m30DaysBuyButtonText;

	protected override void Start () {
		base.Start();

		// The cast to int happens before multiplying, so a fractional daily rate is truncated
		// first; e.g. a rate of 150.7 gives 150 * 10 = 1500.
		m10DaysCardAmountText.text = StringUtils.GetFormatedInt((int)GoldCard.c10DaysGoldPerDay  *10);
		m30DaysCardAmountText.text = StringUtils.GetFormatedInt((int)GoldCard.c30DaysGoldPerDay  *30);

		string days = LanguageManager.Instance.GetTextValue("Days").ToUpper();
		m10DaysCardDurationText.text = "<color=#E8E8E8FF>10</color> <size=17>" + days + "</size>";
		m30DaysCardDurationText.text = "<color=#E8E8E8FF>30</color> <size=17>" + days + "</size>";

		string gold = LanguageManager.Instance.GetTextValue("Gold").ToUpper();
		string day = LanguageManager.Instance.GetTextValue("Day").ToUpper();

		// {0} is the only placeholder; the localized words are built into the format once and
		// reused for both cards' footers.
		string footerFormat = "{0} <color=#FFC300FF><size=16>" + gold + "</size></color> / <color=#FFC300FF><size=16>" + day + "</size></color>";

		m10DaysCardFooterText.text = string.Format(footerFormat, StringUtils.GetFormatedInt((int)GoldCard.c10DaysGoldPerDay));
		m30DaysCardFooterText.text = string.Format(footerFormat, StringUtils.GetFormatedInt((int)GoldCard.c30DaysGoldPerDay));

		m10DaysBuyButtonText.text = InAppManager.Instance.GetPrice(InAppManager.gold_card_10_days);
		m30DaysBuyButtonText.text = InAppManager.Instance.GetPrice(InAppManager.gold_card_30_days);
	}

	#region Events
	public void OnCloseTriggered () {
		Close();
	}

	public override void OnBackButton() {
		base.OnBackButton();
		OnCloseTriggered();
	}

	public void On10DaysCardBuyTriggered () {
		// The popup stays open during the purchase flow and closes only when the purchase manager
		// calls the callback.
		InAppManager.Instance.Purchase(InAppManager.gold_card_10_days, OnCloseTriggered);
	}

	public void On20DaysCardBuyTriggered () {
	}

	public void On30DaysCardBuyTriggered () {
		InAppManager.Instance.Purchase(InAppManager.gold_card_30_days, OnCloseTriggered);
	}
	#endregion Events
}
