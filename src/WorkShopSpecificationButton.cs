/*
 * Drives one specification tab in the workshop. It hides itself if the in-use ship lacks that
 * specification, polls the upgrade timer to show a watch icon and fill bar, and swaps its normal
 * and selected visuals to match the selection in WorkShopSceneController. The ship is read once in
 * Start and then used on each poll.
 */
using UnityEngine;
using UnityEngine.UI;

using SmartLocalization;

public class WorkShopSpecificationButton : MonoBehaviour
{
	#region Inspector Properties

	[SerializeField]
	private ShipSpecificationType	mSpecificationType = default(ShipSpecificationType);
	[SerializeField]
	private GameObject				mNormalState = null;
	[SerializeField]
	private GameObject				mSelectedState = null;
	[SerializeField]
	private GameObject				mWatchIcon = null;
	[SerializeField]
	private GameObject				mProgress = null;
	[SerializeField]
	private Image					mProgressFill = null;
	[SerializeField]
	private WorkShopSceneController	mWorkShopController = null;

	#endregion

	#region Private Variables

	private Button					mButton = null;

	private string					mShipName = null;
	private ShipData				mShipData = null;

	/// <summary>
	/// Countdown between upgrade polls. Starting at 0 makes the first Update poll at once.
	/// </summary>
	private int						mCheckFrames = 0;

	#endregion

	#region	Unity Methods

	private void		Start							()
	{
		mShipName																= PlayerShipsState.Instance.GetCurrentInUseShip();
		mShipData																= ShipsData.Instance.GetShipData(mShipName);
		// The ship is fixed at Start. If the in-use ship changes later, this button still reads
		// the old one.
		if (!mShipData.IsValidSpecification(mSpecificationType))
		{
			gameObject.SetActive(false);
		}
		mButton																	= GetComponent<Button>();
	}
	private void		Update							()
	{
		if (mCheckFrames <= 0)
		{
			// Resetting to 60 and counting down to 0 means a poll every 61 frames: one polling
			// frame, then 60 frames of decrementing.
			mCheckFrames														= 60;

			bool	stillUpgrading												= false;
			System.TimeSpan time												= System.TimeSpan.Zero;
			float	progress													= 0.0f;
			PlayerShipsState.Instance.GetSpecificationLevelChecked
				(
					mShipData.GetName(),
					mSpecificationType,
					out stillUpgrading,
					out time,
					out progress
				);
			// The fill amount only changes while an upgrade is running, so the last value stays
			// when the bar is hidden.
			if (stillUpgrading)
			{
				mProgressFill.fillAmount										= progress;
			}
			if (mWatchIcon.activeSelf != stillUpgrading)
			{
				mWatchIcon.SetActive(stillUpgrading);
			}
			if (mProgress.activeSelf != stillUpgrading)
			{
				mProgress.SetActive(stillUpgrading);
			}
		}
		else
		{
			--mCheckFrames;
		}

		bool	selected					= (mWorkShopController.GetCurrentSpecificationButton() == this);
		// The normal state is the inverse of selection, so it is toggled when it equals selected.
		if (mNormalState.activeSelf == selected)
		{
			mNormalState.SetActive(!selected);
		}
		if (mSelectedState.activeSelf != selected)
		{
			mSelectedState.SetActive(selected);
		}

		// The selected tab is not clickable, so tapping it again does nothing.
		mButton.interactable			= !selected;
	}

	#endregion

	#region Public Methods

	public ShipSpecificationType	GetSpecificationType	()
	{
		return mSpecificationType;
	}

	#endregion
}
