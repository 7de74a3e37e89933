using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One gold package of the market, bought for real money through InAppManager. The gold is granted
/// by InAppManager once the purchase is verified.
/// </summary>
public class MarketGoldPackageController : MonoBehaviour
{
	#region Inspector.
	/// <summary>
	/// 0-based; gold_package_3 is mId 2.
	/// </summary>
	[SerializeField] int mId;
	[SerializeField] Text mPriceText;
	[SerializeField] Text mAmountText;

	[SerializeField] AudioClip mPurchaseSuccessfulSound;
	#endregion
	#region Private members.
	/// <summary>
	/// Package n gives the gold that dollars package n of the market costs.
	/// </summary>
	static readonly CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] mAmount = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] { 250, 650, 2000, 5600, 18500 };

	bool mPriceShown;
	#endregion

	public static int GetAmount(int id)
	{
		return (int)mAmount[id];
	}

	void Start()
	{
		mAmountText.text = StringUtils.GetFormatedInt(GetAmount(mId));
	}

	void Update()
	{
		// The store price is known once billing has loaded the products.
		if (!mPriceShown && InAppManager.Instance.IsInited())
		{
			mPriceShown = true;
			mPriceText.text = InAppManager.Instance.GetPrice(GetProductId());
		}
	}

	public void OnTriggered()
	{
		InAppManager.Instance.Purchase(GetProductId(), delegate()
		{
			Sound2DManager.Instance.PlaySFX(mPurchaseSuccessfulSound);
		});
	}

	string GetProductId()
	{
		switch (mId)
		{
			case 0: return InAppManager.gold_package_1;
			case 1: return InAppManager.gold_package_2;
			case 2: return InAppManager.gold_package_3;
			case 3: return InAppManager.gold_package_4;
			case 4: return InAppManager.gold_package_5;
			default:
				CSLog.ThrowException("Unknown gold package:" + mId);
				return null;
		}
	}
}
