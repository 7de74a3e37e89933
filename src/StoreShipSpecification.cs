/*
 * Shows one ship specification, chosen by mSpecificationType, for the store's current ship as a
 * value label and two fill bars. If the new ship lacks that specification, the row drops out of
 * layout and stops updating. Otherwise it animates over 0.3 s from the previous valid ship's
 * numbers to the new ship's. Values add the bonus of the ship's chosen flag to its upgraded level,
 * and the bars scale against ShipsData's extremes for the specification.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreShipSpecification : MonoBehaviour {

	[SerializeField] StoreShipsScroller mShipsScroller = null;
	[SerializeField] GameObject mContent = null;
	[SerializeField] ShipSpecificationType mSpecificationType = ShipSpecificationType.HP;
	[SerializeField] Text mValueText = null;
	[SerializeField] Image mBottomFill = null;
	[SerializeField] Image mTopFill = null;

	const float iPerkAnimationTime = 0.3f;
	LayoutElement mLayoutElement;
	/// <summary>
	/// Last ship that had this specification; the animation starts from it, so ships without the
	/// specification are skipped over.
	/// </summary>
	string mLastValidShip;
	string mLastShip;
	string mCurrentShip;
	float mTimeElapsed;
	/// <summary>
	/// Set when the animation ends or the ship lacks the specification, so later frames return
	/// early until the ship changes.
	/// </summary>
	bool mStopUpdating;

	void Awake() {
		mLayoutElement = GetComponent<LayoutElement>();
	}

	void Update() {
		ShipsData shipData = ShipsData.Instance;
		string currentShip = mShipsScroller.GetCurrentShip();
		if (currentShip != mCurrentShip) {
			mCurrentShip = currentShip;
			bool isValidSpecification = shipData.GetShipData(currentShip).IsValidSpecification(mSpecificationType);
			mLayoutElement.ignoreLayout = !isValidSpecification;
			mContent.SetActive(isValidSpecification);
			if (isValidSpecification == false) {
				mStopUpdating = true;
				return;
			}
			// The first valid ship has no predecessor, so it animates from itself and its values
			// show at once.
			mLastShip = mLastValidShip == null ? mCurrentShip : mLastValidShip;
			mLastValidShip = mCurrentShip;
			mTimeElapsed = 0.0f;
			mStopUpdating = false;
		} else if (mStopUpdating == true) {
			return;
		}

		// Despite the names, minSpecification takes ShipsData's maximum and maxSpecification its
		// minimum; the fill math below uses them as assigned.
		float minSpecification = shipData.GetMaxSpecification(mSpecificationType);
		float maxSpecification = shipData.GetMinSpecification(mSpecificationType);
		ShipData lastShip = shipData.GetShipData(mLastShip);
		ShipData currentShipData = shipData.GetShipData(mCurrentShip);
		ShipSpecification currentSpecification = currentShipData.GetSpecification(mSpecificationType);
		ShipSpecification lastSpecification = lastShip.GetSpecification(mSpecificationType);

		string lastFlag = PlayerShipsState.Instance.GetCustomizeClassOption(mLastShip, ShipCustomizationType.Flags);
		string currentFlag = PlayerShipsState.Instance.GetCustomizeClassOption(mCurrentShip, ShipCustomizationType.Flags);
		int lastSpecificationCurrentLevel = PlayerShipsState.Instance.GetSpecificationLevelUnchecked(mLastShip, mSpecificationType);
		int currentSpecificationCurrentLevel = PlayerShipsState.Instance.GetSpecificationLevelUnchecked(mCurrentShip, mSpecificationType);

		int lastFlagBonus = lastShip.GetFlagAddition(ShipBuffTypeMethods.ShipSpecToBuff(mSpecificationType), lastFlag);
		int lastSpecificationBaseValue = lastSpecification.GetLevel(0).GetValue();
		int lastSpecificationCurrentValue = lastSpecification.GetLevel(lastSpecificationCurrentLevel).GetValue();
		// For lower-is-better specifications the flag bonus is subtracted. E.g. a level value of
		// 10 with a bonus of 2 becomes 8, an increment of -2 against a level-0 value of 10.
		if (ShipSpecificationMethods.LowerIsBetter(mSpecificationType)) {
			lastSpecificationCurrentValue -= lastFlagBonus;
		} else {
			lastSpecificationCurrentValue += lastFlagBonus;
		}
		// The increment is the flag-adjusted upgraded value minus the level-0 value; the label
		// shows it after a plus or minus sign.
		int lastSpecificationIncrement = lastSpecificationCurrentValue - lastSpecificationBaseValue;

		int currentFlagBonus = currentShipData.GetFlagAddition(ShipBuffTypeMethods.ShipSpecToBuff(mSpecificationType), currentFlag);
		int currentSpecificationBaseValue = currentSpecification.GetLevel(0).GetValue();
		int currentSpecificationCurrentValue = currentSpecification.GetLevel(currentSpecificationCurrentLevel).GetValue();
		if (ShipSpecificationMethods.LowerIsBetter(mSpecificationType)) {
			currentSpecificationCurrentValue -= currentFlagBonus;
		} else {
			currentSpecificationCurrentValue += currentFlagBonus;
		}
		int currentSpecificationIncrement = currentSpecificationCurrentValue - currentSpecificationBaseValue;

		// Progress runs from 0 to 1: 0.15 s after a change it is 0.5, and past 0.3 s it is clamped
		// and updating stops.
		float lerpValue = mTimeElapsed / iPerkAnimationTime;
		if (lerpValue > 1.0f) {
			lerpValue = 1.0f;
			mStopUpdating = true;
		}
		int baseValueDisplay = (int)Mathf.Lerp(lastSpecificationBaseValue, currentSpecificationBaseValue, lerpValue);
		int incrementedValueDisplay = (int)Mathf.Lerp(lastSpecificationIncrement, currentSpecificationIncrement, lerpValue);
		float topFill = Mathf.Lerp(lastSpecificationBaseValue, currentSpecificationBaseValue, lerpValue);
		float bottomFill = Mathf.Lerp(lastSpecificationCurrentValue, currentSpecificationCurrentValue, lerpValue);
		if (mStopUpdating == true) {
			baseValueDisplay = currentSpecificationBaseValue;
			incrementedValueDisplay = currentSpecificationIncrement;
			topFill = currentSpecificationBaseValue;
			bottomFill = currentSpecificationCurrentValue;
		}
		mValueText.text = GetValueText(mSpecificationType, baseValueDisplay, incrementedValueDisplay, ShipSpecificationMethods.GetMeasureUnits(mSpecificationType));
		// Lower-is-better bars widen the range by 20% of minSpecification and fill by position
		// within it. E.g. with 100 and 50 the range becomes 120 to 50, and a value of 85 fills
		// (85-120)/(50-120) = 0.5.
		if (ShipSpecificationMethods.LowerIsBetter(mSpecificationType)) {
			minSpecification += minSpecification * 0.2f;
			mBottomFill.fillAmount = (bottomFill - minSpecification) / (maxSpecification - minSpecification);
			mTopFill.fillAmount = (topFill - minSpecification) / (maxSpecification - minSpecification);
		} else {
			// Otherwise the fill is value over minSpecification, e.g. 300 against 600 fills half.
			mBottomFill.fillAmount = bottomFill / minSpecification;
			mTopFill.fillAmount = topFill / minSpecification;
		}

		mTimeElapsed += Time.deltaTime;
	}

	/// <summary>
	/// Formats the base value with units, then appends a non-zero increment in green with an
	/// explicit sign. E.g. base 100 with increment -20 appends " - " and the text for 20.
	/// </summary>
	string GetValueText(ShipSpecificationType specificationType, int initialValue, int incrementedValue, string units) {
		string valueText = ShipSpecificationMethods.GetValueAsText(specificationType, initialValue) + units;
		if (incrementedValue != 0) {
			valueText += "<color=#00FF00FF>";
			if (incrementedValue > 0) {
				valueText += " + " + ShipSpecificationMethods.GetValueAsText(specificationType, incrementedValue) + units;
			} else {
				valueText += " - " + ShipSpecificationMethods.GetValueAsText(specificationType, -incrementedValue) + units;
			}
			valueText += "</color>";
		}
		return valueText;
	}
}
