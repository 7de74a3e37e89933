/*
 * Main-menu entry for the supreme commander offer. About once every 60 frames it applies the saved
 * enabled flag to its content, fills the prices once the in-app manager is initialised, and
 * updates the timer while enabled. A tap opens the popup only when no popup is active and the
 * offer is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuSupremeCommanderPackage : MonoBehaviour
{
	[SerializeField]
	private GameObject mConent;
	[SerializeField]
	private Text mTimer;
	[SerializeField]
	private Text mOldPrice;
	[SerializeField]
	private Text mNewPrice;
	[SerializeField]
	private GameObject mSupremeCommanderPackagePopup;
	
	private bool mInited = false;

	/// <summary>
	/// Frame countdown between checks; at 0 a check runs and the count resets to 60.
	/// </summary>
	private int mCheckFrames;

	void Update()
	{
		if (mCheckFrames <= 0)
		{
			mCheckFrames = 60;
			
			bool enabled = SavedData.Instance.GetBool (SaveKeys.GetSupremeCommanderOfferEnabledKey(), false);
			if (mConent.activeSelf != enabled)
			{
				mConent.SetActive (enabled);
			}
			
			if (enabled)
			{
				// mInited stops the prices from being reloaded once set; before the in-app manager
				// is ready, the next check retries.
				if (!mInited && InAppManager.Instance.IsInited ())
				{
					mInited = true;
					
					float rawPrice = InAppManager.Instance.GetRawPrice(InAppManager.supreme_commander_offer);
					string currency = InAppManager.Instance.GetPriceCurrency (InAppManager.supreme_commander_offer);
					// Unlike the other offers, the old price here is six times the raw price, e.g.
					// 10.00 shows 60.00.
					mOldPrice.text = StringUtils.GetFormatetPrice (rawPrice * 6.0f, currency);
					mNewPrice.text = StringUtils.GetFormatetPrice (rawPrice, currency);
				}
				
				Utils.UpdatePackageTimer (mTimer, false);
			}
		}
		else
		{
			--mCheckFrames;
		}
	}
	
	public void OnTriggered()
	{
		if (PopupsManager.Instance.ActivePopups () != 0)
		{
			return;
		}
		
		bool enabled = SavedData.Instance.GetBool (SaveKeys.GetSupremeCommanderOfferEnabledKey(), false);
		if (!enabled)
		{
			return;
		}
		
		PopupsManager.Instance.ShowPopup (mSupremeCommanderPackagePopup);
	}
}
