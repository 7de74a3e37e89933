/*
 * Main-menu entry for the admiral offer. About once every 60 frames it reads the saved enabled
 * flag and shows or hides its content. Once the in-app manager is ready it fills the prices, a
 * single time only, and it refreshes the timer on each check. A tap opens the offer popup only
 * when no popup is open and the offer is still enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuAdmiralPackage : MonoBehaviour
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
	private GameObject mAdmiralPackagePopup;
	
	private bool mInited = false;

	/// <summary>
	/// Frames left until the next check; it starts at 0, so the first Update checks at once.
	/// </summary>
	private int mCheckFrames;

	void Update()
	{
		if (mCheckFrames <= 0)
		{
			mCheckFrames = 60;
			
			bool enabled = SavedData.Instance.GetBool (SaveKeys.GetAdmiralOfferEnabledKey (), false);
			if (mConent.activeSelf != enabled)
			{
				mConent.SetActive (enabled);
			}
			
			if (enabled)
			{
				if (!mInited && InAppManager.Instance.IsInited ())
				{
					mInited = true;
					
					float rawPrice = InAppManager.Instance.GetRawPrice(InAppManager.admiral_offer);
					string currency = InAppManager.Instance.GetPriceCurrency (InAppManager.admiral_offer);
					// The old price is shown as four times the real one, e.g. a raw price of 2.50
					// shows 10.00 crossed against 2.50.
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

		bool enabled = SavedData.Instance.GetBool (SaveKeys.GetAdmiralOfferEnabledKey (), false);
		if (!enabled)
		{
			return;
		}

		PopupsManager.Instance.ShowPopup (mAdmiralPackagePopup);
	}
}
