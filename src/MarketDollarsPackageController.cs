/*
 * Shows one gold-for-dollars package chosen by mId and sells it when triggered. Start fills the
 * price and amount labels once. OnTriggered checks the player's gold through GameData, then spends
 * the gold and credits the dollars. If the player cannot pay, it plays a failure sound and
 * switches the market to the Gold tab.
 */
using System;
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class MarketDollarsPackageController : MonoBehaviour
{
	#region Inspector.
	[SerializeField] int mId;
	[SerializeField] Text mPriceText;
	[SerializeField] Text mAmountText;

	[SerializeField] AudioClip mNoGoldSound;
	[SerializeField] AudioClip mPurchaseSuccessfulSound;
	#endregion
	#region Private members.
	/// <summary>
	/// These are parallel tables indexed by mId: package 1 costs 650 gold and grants 1,500,000
	/// dollars.
	/// </summary>
	static readonly CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] mPrice = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] { 250, 650, 2000, 5600, 18500 };
	static readonly CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] mAmount = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] { 500000, 1500000, 5000000, 15000000, 50000000 };
	#endregion

	void Start()
	{
		string goldLabel = LanguageManager.Instance.GetTextValue("Gold").ToUpper();

		mPriceText.text = "<color=#EAEAEAFF>"+StringUtils.GetFormatedInt(GetPrice())+"</color> <size=20>"+goldLabel+"</size>";
		mAmountText.text = StringUtils.GetFormatedInt(GetAmount());
	}

	public void OnTriggered()
	{
		int price = GetPrice();

		// A purchase needs a positive price no larger than the current gold; having exactly the
		// price is enough.
		if(price > 0 && price <= GameData.Instance.GetCurrency().Gold())
		{
			GameData.Instance.GetCurrency().SpendGold(GetPrice());
			GameData.Instance.GetCurrency().EarnDollars(GetAmount());
			AnalyticsManager.Instance.OneParameterEvent("dollars_package_purchased", "package_id", mId);
			Sound2DManager.Instance.PlaySFX(mPurchaseSuccessfulSound);
		}
		else
		{
			Sound2DManager.Instance.PlaySFX(mNoGoldSound);
			MarketTabs.SetCurrentTab(MarketTabs.Tab.Gold);
		}
	}

	int GetPrice()
	{
		return (int)mPrice[mId];
	}

	int GetAmount()
	{
		return Mathf.CeilToInt(mAmount[mId]);
	}
}
