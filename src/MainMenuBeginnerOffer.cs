/*
 * Main-menu entry for the beginner offer, driven by a saved "disabled" flag rather than an enabled
 * one. Every 60 frames it shows its content unless disabled, loads the prices once the in-app
 * manager is ready and refreshes the timer. A tap opens the popup only when no other popup is
 * open.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuBeginnerOffer : MonoBehaviour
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
	private GameObject mBeginnersPackagePopup;
	
	private bool mInited = false;

	private int mCheckFrames;

	void Update()
	{
		if (mCheckFrames <= 0)
		{
			mCheckFrames = 60;
			
			bool disabled = SavedData.Instance.GetBool (SaveKeys.GetBeginnerOfferDisabledKey(), false);
			// Content should be active exactly when not disabled, so it needs switching only when
			// its active state equals the disabled flag.
			if (mConent.activeSelf == disabled)
			{
				mConent.SetActive (!disabled);
			}
			
			if (!disabled)
			{
				// mInited keeps the price text from loading more than once; until the in-app
				// manager reports ready, loading is retried on each check.
				if (!mInited && InAppManager.Instance.IsInited ())
				{
					mInited = true;
					
					float rawPrice = InAppManager.Instance.GetRawPrice(InAppManager.beginner_offer);
					string currency = InAppManager.Instance.GetPriceCurrency (InAppManager.beginner_offer);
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

		bool disabled = SavedData.Instance.GetBool (SaveKeys.GetBeginnerOfferDisabledKey(), false);
		if (disabled)
		{
			return;
		}

		PopupsManager.Instance.ShowPopup (mBeginnersPackagePopup);
	}
}
