/*
 * Main-menu entry for the fleet admiral offer. Every 60 frames it toggles its content from the
 * saved enabled flag, sets the prices a single time after the in-app manager initialises, and
 * updates the timer while enabled. OnTriggered shows the popup only when no popup is active and
 * the saved flag is still true.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuFleetAdmiralPackage : MonoBehaviour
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
	private GameObject mFleetAdmiralPackagePopup;
	
	private bool mInited = false;

	private int mCheckFrames;

	void Update()
	{
		if (mCheckFrames <= 0)
		{
			// Resetting to 60 means the saved flag, prices and timer are checked roughly once per
			// 60 frames, not every frame.
			mCheckFrames = 60;
			
			bool enabled = SavedData.Instance.GetBool (SaveKeys.GetFleetAdmiralOfferEnabledKey (), false);
			if (mConent.activeSelf != enabled)
			{
				mConent.SetActive (enabled);
			}
			
			if (enabled)
			{
				if (!mInited && InAppManager.Instance.IsInited ())
				{
					mInited = true;
					
					float rawPrice = InAppManager.Instance.GetRawPrice(InAppManager.fleet_admiral_offer);
					string currency = InAppManager.Instance.GetPriceCurrency (InAppManager.fleet_admiral_offer);
					// The old price is four times the raw price, e.g. 5.00 shows as 20.00.
					mOldPrice.text = StringUtils.GetFormatetPrice (rawPrice * 4.0f, currency);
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
		
		bool enabled = SavedData.Instance.GetBool (SaveKeys.GetFleetAdmiralOfferEnabledKey (), false);
		if (!enabled)
		{
			return;
		}
		
		PopupsManager.Instance.ShowPopup (mFleetAdmiralPackagePopup);
	}
}
