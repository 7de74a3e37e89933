using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown after a platinum package is bought: the package's art and the platinum received.
/// </summary>
public class PlatinumPackageBoughtPopupController : PopupBase
{
	/// <summary>
	/// One art object per package, in package order.
	/// </summary>
	[SerializeField] private GameObject[] mPackages;
	[SerializeField] private Text mAmountText;

	/// <summary>
	/// packageId is 0-based, as in MarketPlatinumPackageController.
	/// </summary>
	public void SetState(int packageId, int amount)
	{
		for (int i = 0; i < mPackages.Length; i++)
		{
			mPackages[i].SetActive(i == packageId);
		}
		mAmountText.text = "+" + StringUtils.GetFormatedInt(amount);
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
