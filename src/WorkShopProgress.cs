/*
 * Animates one stat bar that shows a current value and a preview of the next one, with the top
 * fill for the current value and the bottom fill for the next. Each Set method enables the bar,
 * stores its labels and scale, takes the previous targets as the new start values, sets new
 * targets and restarts the timer. Update then plays the change over about 0.3 s and stops.
 * SetSpecificationHigherBetter and SetSpecificationLowerBetter take their icon, title, units and
 * multiplier from ShipSpecificationMethods, while SetWeapon takes them as arguments.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class WorkShopProgress : MonoBehaviour
{
	[SerializeField]
	Image mIcon;
	[SerializeField]
	Image mIconShadow;
	[SerializeField]
	Text mTitleText;
	[SerializeField]
	Text mValueText;
	[SerializeField]
	Image mBottomFill;
	[SerializeField]
	Image mTopFill;

	/// <summary>
	/// Read in Awake, so the GameObject must carry a CanvasGroup before SetEnabled is used.
	/// </summary>
	CanvasGroup mCanvasGroup;

	/// <summary>
	/// Start values are the previous targets, so the numbers animate from what was shown before.
	/// </summary>
	ObscuredInt mStartCurrentValue;
	ObscuredInt mStartNextValue;
	float mStartCurrentFillValue;
	float mStartNextFillValue;

	ObscuredInt mEndCurrentValue;
	ObscuredInt mEndNextValue;
	float mEndCurrentFillValue;
	float mEndNextFillValue;

	bool mIsSpecification;
	ShipSpecificationType mSpecificationType;
	string mMeasurementUnits;
	/// <summary>
	/// A value of 1 shows whole numbers; any other value scales the numbers and shows one decimal.
	/// </summary>
	float mValueMultiplier;
	/// <summary>
	/// When true, the bottom fill keeps its old amount until the second phase starts.
	/// </summary>
	bool mUpgraded;

	float mTimeElapsed;
	bool mUpdateActive;
	
	void Awake()
	{
		mCanvasGroup = GetComponent<CanvasGroup>();
	}

	void Update()
	{
		if (!mUpdateActive)
		{
			return;
		}

		// Two phases: t1 runs over the first 0.1 s for the current value and top fill, and t2
		// starts at 0.2 s and runs 0.1 s for the next value and bottom fill; at 0.05 s t1 = 0.5
		// and t2 = -1.5, and at 0.25 s t1 = 1 and t2 = 0.5.
		float time1 = 0.1f;
		float time2 = 0.1f;
		float t1 = (mTimeElapsed / time1);
		float t2 = ((mTimeElapsed - time1 * 2) / time2);

		if (t1 >= 1 && t2 >= 1)
		{
			mUpdateActive = false;
		}

		t1 = Mathf.Min(t1, 1);
		t2 = Mathf.Min(t2, 1);

		int cv = (int)Mathf.Lerp(mStartCurrentValue, mEndCurrentValue, t1);
		int nv = (int)Mathf.Lerp(mStartNextValue, mEndNextValue, t2);

		float cfv = Mathf.Lerp(mStartCurrentFillValue, mEndCurrentFillValue, t1);
		float nfv = Mathf.Lerp(mStartNextFillValue, mEndNextFillValue, t2);

		// Before the second phase, or when there is no change, next follows current so no
		// difference is shown.
		if (t2 < 0 || (int)mEndCurrentValue == (int)mEndNextValue)
		{
			nv = cv;
			nfv = cfv;
		}

		// The last frame writes the exact targets, so truncation by the int casts cannot leave the
		// text short.
		if (!mUpdateActive)
		{
			cv = mEndCurrentValue;
			nv = mEndNextValue;
			cfv = mEndCurrentFillValue;
			nfv = mEndNextFillValue;
		}

		// The text shows the current value and the difference to the next one: 30 and 35 give 30 +
		// 5 with the units.
		mValueText.text = GetValueText(cv, nv - cv);
		mTopFill.fillAmount = cfv;
		
		if (t2 >= 0 || !mUpgraded)
		{
			mBottomFill.fillAmount = nfv;
		}

		// Advanced after drawing, so the first frame after a Set draws at time 0.
		mTimeElapsed += Time.deltaTime;
	}

	/// <summary>
	/// Alpha 0 hides the bar while it stays active; disabling also stops the animation.
	/// </summary>
	public void SetEnabled(bool active)
	{
		mCanvasGroup.alpha = active ? 1 : 0;
		mUpdateActive = active;
	}

	public void SetSpecificationHigherBetter(ShipSpecificationType specificationType, int current, int next, int max, bool upgraded)
	{
		SetEnabled(true);

		mIsSpecification = true;
		mSpecificationType = specificationType;
		mMeasurementUnits = ShipSpecificationMethods.GetMeasureUnits(specificationType);
		mValueMultiplier = ShipSpecificationMethods.GetValueMultiplier(specificationType);
		mUpgraded = upgraded;

		mUpdateActive = true;
		mTimeElapsed = 0;

		mIcon.sprite = ShipSpecificationMethods.GetIcon(specificationType);
		mIconShadow.sprite = ShipSpecificationMethods.GetIcon(specificationType);
		mTitleText.text = ShipSpecificationMethods.GetTranslatedName(specificationType).ToUpper();
		
		// The top fill starts from whatever is on screen, and the bottom fill starts at the
		// current value's fill and moves to the next value's fill.
		mStartCurrentFillValue = mTopFill.fillAmount;
		// The fill is value / max with no minimum: current 30 with a max of 60 fills half.
		mStartNextFillValue = GetHigherBetterFill(current, max);
		mEndCurrentFillValue = GetHigherBetterFill(current, max);
		mEndNextFillValue = GetHigherBetterFill(next, max);
		
		mStartCurrentValue = mEndCurrentValue;
		mStartNextValue = mEndNextValue;

		mEndCurrentValue = current;
		mEndNextValue = next;
	}

	public void SetSpecificationLowerBetter(ShipSpecificationType specificationType, int current, int next, int min, int max, bool upgraded)
	{
		SetEnabled(true);
		
		mIsSpecification = true;
		mSpecificationType = specificationType;
		mMeasurementUnits = ShipSpecificationMethods.GetMeasureUnits(specificationType);
		mValueMultiplier = ShipSpecificationMethods.GetValueMultiplier(specificationType);
		mUpgraded = upgraded;

		mUpdateActive = true;
		mTimeElapsed = 0;
		
		// Max is raised by 20% with truncation, so a value at the original max still leaves some
		// fill: max 50 becomes 60, and with min 10, current 30 fills 1 - 20/50 = 0.6.
		max += (int)(max * 0.2f);

		mIcon.sprite = ShipSpecificationMethods.GetIcon(specificationType);
		mIconShadow.sprite = ShipSpecificationMethods.GetIcon(specificationType);
		mTitleText.text = ShipSpecificationMethods.GetTranslatedName(specificationType).ToUpper();

		mStartCurrentFillValue = mTopFill.fillAmount;
		mStartNextFillValue = GetLowerBetterFill(current, min, max);
		mEndCurrentFillValue = GetLowerBetterFill(current, min, max);
		mEndNextFillValue = GetLowerBetterFill(next, min, max);

		mStartCurrentValue = mEndCurrentValue;
		mStartNextValue = mEndNextValue;
		
		mEndCurrentValue = current;
		mEndNextValue = next;
	}

	/// <summary>
	/// The callers in CustomizeSceneProgresses pass 1 as valueMultiplier, so weapon text shows
	/// whole numbers.
	/// </summary>
	public void SetWeapon(float valueMultiplier, bool lowerIsBetter, int current, int next, int min, int max, Sprite icon, string title, string measureUnits, bool upgraded)
	{
		SetEnabled(true);
		
		mIsSpecification = false;
		mMeasurementUnits = measureUnits;
		mValueMultiplier = valueMultiplier;
		mUpgraded = upgraded;

		mUpdateActive = true;
		mTimeElapsed = 0;

		if (lowerIsBetter)
		{
			max += (int)(max * 0.2f);
		}

		mIcon.sprite = icon;
		mIconShadow.sprite = icon;
		mTitleText.text = title;

		mStartCurrentFillValue = mTopFill.fillAmount;

		if (lowerIsBetter)
		{
			mStartNextFillValue = GetLowerBetterFill(current, min, max);
			mEndCurrentFillValue = GetLowerBetterFill(current, min, max);
			mEndNextFillValue = GetLowerBetterFill(next, min, max);
		}
		else
		{
			mStartNextFillValue = GetHigherBetterFill(current, max);
			mEndCurrentFillValue = GetHigherBetterFill(current, max);
			mEndNextFillValue = GetHigherBetterFill(next, max);
		}

		mStartCurrentValue = mEndCurrentValue;
		mStartNextValue = mEndNextValue;
		
		mEndCurrentValue = current;
		mEndNextValue = next;
	}

	float GetHigherBetterFill(float value, float max)
	{
		return value / max;
	}

	float GetLowerBetterFill(float value, float min, float max)
	{
		// Inverted scale: min fills fully and max empties the bar.
		return 1 - (value - min) / (max - min);
	}

	string GetValueText(float initialValue, float incrementedValue)
	{
		// Exact comparison: only a multiplier of exactly 1 skips the decimals.
		if (mValueMultiplier == 1)
		{
			return GetValueTextWithoutDecimals(initialValue, incrementedValue);
		}
		else
		{
			return GetValueTextWithDecimals(initialValue, incrementedValue);
		}
	}

	string GetValueTextWithoutDecimals(float initialValue, float incrementedValue)
	{
		// The difference is wrapped in a rich-text color tag and its sign is written out, so a
		// negative difference prints as " - " followed by its absolute value.
		string text = StringUtils.GetFormatedInt(Mathf.RoundToInt(initialValue)) + mMeasurementUnits;

		if (incrementedValue != 0)
		{
			text += "<color=#00FF00FF>";

			if (incrementedValue > 0)
			{
				text += " + " + StringUtils.GetFormatedInt(Mathf.RoundToInt(incrementedValue)) + mMeasurementUnits;
			}
			else
			{
				text += " - " + StringUtils.GetFormatedInt(Mathf.RoundToInt(-incrementedValue)) + mMeasurementUnits;
			}

			text += "</color>";
		}

		return text;
	}

	string GetValueTextWithDecimals(float initialValue, float incrementedValue)
	{
		// Both values are scaled before N1 formatting, which gives one decimal with group
		// separators: a multiplier of 0.1, value 125 and difference 10 show 12.5 + 1.0 with the
		// units.
		initialValue *= mValueMultiplier;
		incrementedValue *= mValueMultiplier;

		string text = string.Format("{0,0:N1}", initialValue) + mMeasurementUnits;
			
		if (incrementedValue != 0)
		{
			text += "<color=#00FF00FF>";

			if (incrementedValue > 0)
			{
				text += " + " + string.Format("{0,0:N1}", incrementedValue) + mMeasurementUnits;
			}
			else
			{
				text += " - " + string.Format("{0,0:N1}", -incrementedValue) + mMeasurementUnits;
			}

			text += "</color>";
		}

		return text;
	}
}
