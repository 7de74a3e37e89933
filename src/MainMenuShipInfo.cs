/*
 * Main-menu panel for the ship in use. It shows the ship's name, star count, type icon, icons and
 * stats, plus an animated durability percentage. Update compares the current ship with the last
 * one seen and rebuilds the static info only when it changes. Durability is redrawn only when its
 * rounded value changes. A tap opens the durability restore popup when no other popup is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuShipInfo : MonoBehaviour
{
	[SerializeField]
	private Text mShipNameText;
	[SerializeField]
	private Transform mShipStars;
	[SerializeField]
	private Image mShipTypeIcon;

	[SerializeField]
	private Image mShipIconStroke;
	[SerializeField]
	private Image mShipIconBg;
	[SerializeField]
	private Image mShipIconFill;

	[SerializeField]
	private Text mDurabilityPercentsText;
	[SerializeField]
	private Image mDurabilityProgressFill;
	[SerializeField]
	private Animator mDurabilityIconAnimator;
	[SerializeField]
	private GameObject mRestoreDurabilityPopup;

	[SerializeField]
	private GameObject mCarrierWarplanesCountSpecification;
	[SerializeField]
	private GameObject mInterceptorsCountSpecification;

	[SerializeField]
	private Text mHPValue;
	[SerializeField]
	private Text mSpeedValue;
	[SerializeField]
	private Text mTurnValue;
	[SerializeField]
	private Text mCarrierWarplanesCountValue;
	[SerializeField]
	private Text mInterceptorsCountValue;

	/// <summary>
	/// Smooths the shown durability toward the real value across frames, so the percentage counts
	/// rather than jumps.
	/// </summary>
	private ValueLerp mDurabilityValueLerp;
	/// <summary>
	/// Starts null, so the first Update always builds the ship info.
	/// </summary>
	private string mLastShip;
	/// <summary>
	/// Starts at -1, so a first rounded value such as 0 still counts as a change and draws the
	/// bars.
	/// </summary>
	private int mLastDurabilityPercents = -1;

	// Use this for initialization
	void Start ()
	{
		mDurabilityValueLerp = new ValueLerp (0.0f, 0.5f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		string currentShip = PlayerShipsState.Instance.GetCurrentInUseShip ();
		if (currentShip != mLastShip)
		{
			mLastShip = currentShip;
			// Static info is rebuilt only on a ship change, but durability below is checked every
			// frame.
			UpdateShipInfo( currentShip );
		}
		
		UpdateDurabilityPercents ( currentShip );
	}

	public void OnTriggered()
	{
		if (PopupsManager.Instance.ActivePopups () != 0)
		{
			return;
		}

		PopupsManager.Instance.ShowPopup (mRestoreDurabilityPopup);
	}

	private void UpdateShipInfo(string shipName)
	{
		ShipData shipData = ShipsData.Instance.GetShipData(shipName);
		
		mShipNameText.text = shipData.GetTranslatedFullName().ToUpper();
		
		int stars = shipData.GetStarsCount ();
		// Exactly five star children are expected under mShipStars; with 3 stars, children 0 to 2
		// are shown and 3 and 4 are hidden.
		for (int i = 0; i < 5; ++i)
		{
			mShipStars.GetChild(i).gameObject.SetActive( i < stars );
		}
		
		mShipTypeIcon.sprite = ShipTypeMethods.GetIcon (shipData.GetShipType ());
		
		mShipIconStroke.sprite = shipData.GetShipStrokeIcon();
		mShipIconFill.sprite = shipData.GetShipFillIcon ();
		// The background uses the fill sprite too, while only mShipIconFill gets the durability
		// fillAmount, so the background shows the unfilled part.
		mShipIconBg.sprite = shipData.GetShipFillIcon();

		// The Flags customization option selects which flag bonus GetFlagAddition adds to each
		// stat below.
		string classOption = PlayerShipsState.Instance.GetCustomizeClassOption (shipName, ShipCustomizationType.Flags);
		
		// Each stat is the base value at the player's upgrade level plus the flag addition for the
		// chosen option. For example, level HP 500 with a flag addition of 50 shows 550 followed
		// by the HP units.
		int hpLevel = PlayerShipsState.Instance.GetSpecificationLevelUnchecked (shipName, ShipSpecificationType.HP);
		int hpValue = shipData.GetSpecification (ShipSpecificationType.HP)
			.GetLevel (hpLevel).GetValue ();
		int hpAddition = shipData.GetFlagAddition (ShipBuffType.HP, classOption);
		mHPValue.text = ShipSpecificationMethods.GetValueAsText (ShipSpecificationType.HP, hpValue + hpAddition)
			+ ShipSpecificationMethods.GetMeasureUnits (ShipSpecificationType.HP);

		int speedLevel = PlayerShipsState.Instance.GetSpecificationLevelUnchecked (shipName, ShipSpecificationType.Speed);
		int speedValue = shipData.GetSpecification (ShipSpecificationType.Speed)
			.GetLevel (speedLevel).GetValue ();
		int speedAddition = shipData.GetFlagAddition (ShipBuffType.Speed, classOption);
		mSpeedValue.text = ShipSpecificationMethods.GetValueAsText (ShipSpecificationType.Speed, speedValue + speedAddition)
			+ ShipSpecificationMethods.GetMeasureUnits (ShipSpecificationType.Speed);
		
		int turnLevel = PlayerShipsState.Instance.GetSpecificationLevelUnchecked (shipName, ShipSpecificationType.Turn);
		int turnValue = shipData.GetSpecification (ShipSpecificationType.Turn)
			.GetLevel (turnLevel).GetValue ();
		int turnAddition = shipData.GetFlagAddition (ShipBuffType.Turn, classOption);
		// Turn subtracts the flag addition instead of adding it, so a base of 10 with an addition
		// of 2 shows 8.
		mTurnValue.text = ShipSpecificationMethods.GetValueAsText (ShipSpecificationType.Turn, turnValue - turnAddition)
			+ ShipSpecificationMethods.GetMeasureUnits (ShipSpecificationType.Turn);
		
		// Carrier warplanes and interceptors rows appear only for ships with those specifications;
		// otherwise the rows are hidden so no stale values from a previous ship remain.
		if (shipData.IsValidSpecification (ShipSpecificationType.CarrierWarplanesCount))
		{
			mCarrierWarplanesCountSpecification.SetActive(true);
			
			int carrierPlanesLevel = PlayerShipsState.Instance.GetSpecificationLevelUnchecked (shipName, ShipSpecificationType.CarrierWarplanesCount);
			int carrierPlanesValue = shipData.GetSpecification (ShipSpecificationType.CarrierWarplanesCount)
				.GetLevel (carrierPlanesLevel).GetValue ();
			int carrierPlanesAddition = shipData.GetFlagAddition (ShipBuffType.CarrierWarplanesCount, classOption);
			mCarrierWarplanesCountValue.text = ShipSpecificationMethods.GetValueAsText (
				ShipSpecificationType.CarrierWarplanesCount, carrierPlanesValue + carrierPlanesAddition)
				+ ShipSpecificationMethods.GetMeasureUnits (ShipSpecificationType.CarrierWarplanesCount);
		}
		else
		{
			mCarrierWarplanesCountSpecification.SetActive(false);
		}
		
		if (shipData.IsValidSpecification (ShipSpecificationType.InterceptorsCount))
		{
			mInterceptorsCountSpecification.SetActive(true);
			
			int interceptorsCountLevel = PlayerShipsState.Instance.GetSpecificationLevelUnchecked (shipName, ShipSpecificationType.InterceptorsCount);
			int interceptorsCountValue = shipData.GetSpecification (ShipSpecificationType.InterceptorsCount)
				.GetLevel (interceptorsCountLevel).GetValue ();
			int interceptorsCountAddition = shipData.GetFlagAddition (ShipBuffType.InterceptorsCount, classOption);
			mInterceptorsCountValue.text = ShipSpecificationMethods.GetValueAsText (
				ShipSpecificationType.InterceptorsCount, interceptorsCountValue + interceptorsCountAddition)
				+ ShipSpecificationMethods.GetMeasureUnits (ShipSpecificationType.InterceptorsCount);
		}
		else
		{
			mInterceptorsCountSpecification.SetActive(false);
		}
	}

	private void UpdateDurabilityPercents(string shipName)
	{
		// The smoothed durability is rounded, so redraws happen only when the whole-percent value
		// changes.
		int durabilityPercents = Mathf.RoundToInt(mDurabilityValueLerp.Update (
			PlayerShipsState.Instance.GetDurability (shipName)));
		if (mLastDurabilityPercents != durabilityPercents)
		{
			mLastDurabilityPercents = durabilityPercents;

			// The percentage maps to a 0 to 1 fill, e.g. 73 gives 0.73 for both the progress bar
			// and the ship icon.
			float fillAmount = (float)durabilityPercents / 100.0f;
			mDurabilityProgressFill.fillAmount = fillAmount;
			mShipIconFill.fillAmount = fillAmount;

			mDurabilityPercentsText.text = durabilityPercents + "%";
			// The icon animation runs while durability is 20 percent or less.
			mDurabilityIconAnimator.SetBool ("running", durabilityPercents <= 20);
		}
	}
}
