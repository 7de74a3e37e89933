/*
 * Shows one consumable item package and sells it for gold. Start builds the title from the item
 * type and its bonus percentage, then sets the price and amount labels. Update rewrites the owned
 * count every frame from GameData. OnTriggered spends the unit price times the bunch size and adds
 * that many items. If the player cannot pay, it plays a failure sound and opens the Gold tab.
 */
using System;
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class MarketItemsPackageController : MonoBehaviour
{
	#region Constants.
	/// <summary>
	/// This is the number of items bought per purchase; it scales both the shown price and the
	/// items granted, so with 1 the price equals the unit price.
	/// </summary>
	static readonly int sPurchaseBunchSize = 1;
	#endregion
	#region Inspector.
	[SerializeField] ItemType mItemType;
	[SerializeField] Text mTitleText;
	[SerializeField] Text mPriceText;
	[SerializeField] Text mAmountText;
	[SerializeField] Text mOwnedText;

	[SerializeField] AudioClip mNoGoldSound;
	[SerializeField] AudioClip mPurchaseSuccessfulSound;
	#endregion

	void Start()
	{
		if(mItemType == ItemType.ShipRepair)
		{
			mTitleText.text = LanguageManager.Instance.GetTextValue("MarketItemRepairTitle").ToUpper() + "\n+" + 15 + "%";
		}
		else
		if(mItemType == ItemType.SpeedIncrease)
		{
			mTitleText.text = LanguageManager.Instance.GetTextValue("MarketItemSpeedIncrease").ToUpper() + "\n+" + 25 + "%";
		}
		else
		if(mItemType == ItemType.Extinguisher)
		{
			mTitleText.text = LanguageManager.Instance.GetTextValue("MarketItemExtinguisher").ToUpper() + "\n+" + 25 + "%";
		}
		else
		{
			// Item types other than the three handled here are reported through
			// CSLog.ThrowException.
			CSLog.ThrowException("Unknown item type:"+mItemType);
		}

		string goldLabel = LanguageManager.Instance.GetTextValue("Gold").ToUpper();
		int price = ItemTypeMethods.UnitPrice(mItemType) * sPurchaseBunchSize;
		mPriceText.text = "<color=#EAEAEAFF>"+StringUtils.GetFormatedInt(price)+"</color> <size=20>"+goldLabel+"</size>";
		mAmountText.text = "+" + sPurchaseBunchSize.ToString();
	}

	void Update()
	{
		mOwnedText.text = LanguageManager.Instance.GetTextValue("Owned").ToUpper()+":"+GameData.Instance.GetItems().ItemsCount(mItemType);
	}

	public void OnTriggered()
	{
		int price = ItemTypeMethods.UnitPrice(mItemType) * sPurchaseBunchSize;
		// No positive-price check is made here, unlike the dollars package; having exactly the
		// price is enough.
		if(price <= GameData.Instance.GetCurrency().Gold())
		{
			GameData.Instance.GetCurrency().SpendGold(price);
			GameData.Instance.GetItems().EarnItems(mItemType, sPurchaseBunchSize);
			AnalyticsManager.Instance.OneParameterEvent("item_package_purchased", "item_type", mItemType.AsString());
			Sound2DManager.Instance.PlaySFX(mPurchaseSuccessfulSound);
			mOwnedText.text = LanguageManager.Instance.GetTextValue("Owned").ToUpper()+":"+GameData.Instance.GetItems().ItemsCount(mItemType);
		}
		else
		{
			Sound2DManager.Instance.PlaySFX(mNoGoldSound);
			MarketTabs.SetCurrentTab(MarketTabs.Tab.Gold);
		}
	}
}
