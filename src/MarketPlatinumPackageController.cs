using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One platinum package, bought for real money through InAppManager. The platinum is granted by
/// InAppManager once the purchase is verified.
/// </summary>
public class MarketPlatinumPackageController : MonoBehaviour
{
	#region Inspector.
	/// <summary>
	/// 0-based; platinum_package_2 is mId 1.
	/// </summary>
	[SerializeField] int mId;
	[SerializeField] Text mPriceText;
	[SerializeField] Text mAmountText;

	[SerializeField] AudioClip mPurchaseSuccessfulSound;
	#endregion
	#region Private members.
	static readonly CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] mAmount = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] { 100, 300, 1000 };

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
			case 0: return InAppManager.platinum_package_1;
			case 1: return InAppManager.platinum_package_2;
			case 2: return InAppManager.platinum_package_3;
			default:
				CSLog.ThrowException("Unknown platinum package:" + mId);
				return null;
		}
	}
}
