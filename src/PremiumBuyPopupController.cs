/*
 * Premium purchase popup: Start writes a fixed bonus text into four reward labels and the store
 * price for two products. Its buy handlers start a purchase with OnCloseTriggered as the callback,
 * so the popup closes when the purchase manager invokes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PremiumBuyPopupController : PopupBase {

	[SerializeField] Text mGoldRewardPercents;
	[SerializeField] Text mPlatinumRewardPercents;
	[SerializeField] Text mDollarsRewardPercents;
	[SerializeField] Text mRankRewardPercents;

	[SerializeField] Text m10DaysPrice;
	[SerializeField] Text m20DaysPrice;
	[SerializeField] Text m30DaysPrice;

	protected override void Start () {
		// Concatenation yields "+50%", and the same string goes to all four labels.
		string percents = "+" + 50 + "%";
		mGoldRewardPercents.text = percents;
		mPlatinumRewardPercents.text = percents;
		mDollarsRewardPercents.text = percents;
		mRankRewardPercents.text = percents;

		m10DaysPrice.text = InAppManager.Instance.GetPrice(InAppManager.premium_10_days);

		m30DaysPrice.text = InAppManager.Instance.GetPrice(InAppManager.premium_30_days);
	}

	#region Events
	public void OnCloseTriggered () {
		Close();
	}

	public override void OnBackButton() {
		base.OnBackButton();
		OnCloseTriggered();
	}

	public void On10DaysBuyTriggered () {
		InAppManager.Instance.Purchase(InAppManager.premium_10_days, OnCloseTriggered);
	}

	public void On20DaysBuyTriggered () {
	}

	public void On30DaysBuyTriggered () {
		InAppManager.Instance.Purchase(InAppManager.premium_30_days, OnCloseTriggered);
	}
	#endregion Events
}
