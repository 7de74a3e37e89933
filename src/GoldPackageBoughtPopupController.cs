using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown after a gold package is bought: the package's art and the gold received.
/// </summary>
public class GoldPackageBoughtPopupController : PopupBase
{
	/// <summary>
	/// One art object per package, in package order.
	/// </summary>
	[SerializeField] private GameObject[] mPackages;
	[SerializeField] private Text mAmountText;

	/// <summary>
	/// packageId is 0-based, as in MarketGoldPackageController.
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
