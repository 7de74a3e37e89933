/*
 * Shows the gold card's daily reward popup: a header with the card's length, a calendar with one
 * cell per day, a stacked progress bar, texts for gold got and lost so far, and a button that
 * claims today's amount. Start reads the current day once into mCurrentDay. OnOkTriggered later
 * uses that same value to credit gold and mark the day rewarded.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using CodeStage.AntiCheat.ObscuredTypes;

public class GoldCardGetRewardPopupController : PopupBase {

	[SerializeField] Text mHeaderText;
	[SerializeField] GridLayoutGroup mCalendarGrid;

	[SerializeField] Image mTodaysGoldFill;
	[SerializeField] Image mLostGoldFill;
	[SerializeField] Image mGotGoldFill;

	[SerializeField] Text mProgressTopText;
	[SerializeField] Text mProgressBottomText;

	[SerializeField] Text mButtonAmountText;

	[SerializeField] AudioClip mRewardedSound;

	[SerializeField] GoldCardCalendarDayController mGoldCardCalendarDayController;

	/// <summary>
	/// Held as the anti-cheat library's obscured int so the day index is masked in memory; written
	/// once in Start.
	/// </summary>
	ObscuredInt mCurrentDay;

	protected override void Start () {
		base.Start();

		GoldCard goldCard = GameData.Instance.GetGoldCard();

		mCurrentDay = goldCard.GetCurrentDay();
		int duration = goldCard.GetDuration();

		int rewardAmount = GameData.Instance.GetGoldCard().GetRewardAmount();

		string goldCardString = LanguageManager.Instance.GetTextValue("GoldCard").ToUpper();
		string days = LanguageManager.Instance.GetTextValue("Days").ToUpper();

		string headerText = "{0} {1} <color=#F2C712FF>{2}</color>!";

		mHeaderText.text = string.Format(headerText, duration, days, goldCardString);
		mButtonAmountText.text = StringUtils.GetFormatedInt(rewardAmount);

		// The total is the whole card's value; only days strictly before today count toward got or
		// lost, and today's amount is added to the bar separately.
		int totalAmount = rewardAmount *duration;
		int gotAmount = 0;
		int lostAmount = 0;

		for(int i = 0; i < duration; i++) {
			// Each pass clones the cell prefab under the grid; passing false to SetParent keeps
			// local layout values so the grid group places the cell.
			GoldCardCalendarDayController cell = Instantiate(mGoldCardCalendarDayController);
			cell.transform.SetParent(mCalendarGrid.transform, false);
			cell.SetState(i, mCurrentDay);

			if(i < mCurrentDay) {
				if(goldCard.DayIsRewarded(i)) {
					gotAmount += rewardAmount;
				} else {
					lostAmount += rewardAmount;
				}
			}
		}

		// The three fills stack cumulatively: got, then got plus lost, then plus today. E.g.
		// reward 100, duration 10, current day 4, days 0, 1 and 3 rewarded: total 1000, fills 0.3,
		// 0.4 and 0.5. With duration 0 the total is 0 and these float divisions give NaN instead
		// of throwing.
		float fillVal = (float)gotAmount / totalAmount;
		mGotGoldFill.fillAmount = fillVal;

		fillVal += (float)lostAmount / totalAmount;
		mLostGoldFill.fillAmount = fillVal;

		fillVal += (float)rewardAmount / totalAmount;
		mTodaysGoldFill.fillAmount = fillVal;

		string lost = LanguageManager.Instance.GetTextValue("Lost").ToUpper();
		string got = LanguageManager.Instance.GetTextValue("Got").ToUpper();
		string of = LanguageManager.Instance.GetTextValue("Of").ToUpper();
		string progressTopTextFormat;
		string progressBottomTextFormat;

		progressTopTextFormat = "<SIZE=18><color=#F2C712FF>{0}</color></SIZE> {1} <SIZE=18><color=#F2C712FF>{2}</color></SIZE> {3}";
		progressBottomTextFormat = "<SIZE=18><color=#F24712FF>{0}</color></SIZE> {1}";

		mProgressTopText.text = string.Format(progressTopTextFormat,
			got, StringUtils.GetFormatedInt(gotAmount),
			of, StringUtils.GetFormatedInt(totalAmount)
		);
		mProgressBottomText.text = string.Format(progressBottomTextFormat,
			lost, StringUtils.GetFormatedInt(lostAmount)
		);
	}

	#region Events
	public void OnCloseTriggered () {
		Close();
	}

	public override void OnBackButton() {
		base.OnBackButton();
		OnCloseTriggered();
	}

	public void OnOkTriggered () {
		// Gold is credited before the day is marked rewarded, and only while today is not yet
		// claimed, so a second OK before the popup is gone pays nothing.
		if(!GameData.Instance.GetGoldCard().DayIsRewarded(mCurrentDay))
			GameData.Instance.GetCurrency().EarnGold(GameData.Instance.GetGoldCard().GetRewardAmount());
		// The sound plays and the day is marked rewarded on every press, whether or not gold was
		// paid.
		Sound2DManager.Instance.PlaySFX(mRewardedSound);
		GameData.Instance.GetGoldCard().OnRewarded(mCurrentDay);

		Close();
	}
	#endregion Events
}
