/*
 * Draws one animated stat bar with a text label. SetValues stores the target baseline, current and
 * end values, plus the global min and max used as the scale. Each Update moves three ValueLerp
 * instances toward those targets and turns the results into fill amounts for four images and a
 * formatted label. Higher-is-better values fill in proportion to the global max, lower-is-better
 * ones against a floor 20% beyond it, and the label shows the baseline plus a green increment.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreProgress : MonoBehaviour
{
    [SerializeField]
    private Image mLine;

    [SerializeField]
    private Image mBottomMaxFill;

    [SerializeField]
    private Image mBottomFill;

    [SerializeField]
    private Image mTopFill;

    [SerializeField]
    private Text mValue;

    private string mMeasurementUnits;
    private ValueLerp mStartLerp;
    private ValueLerp mCurrentLerp;
    private ValueLerp mMaxLerp;
    private bool mLowerIsBetter;
    private float mValueMultiplier;
    private int mTargetStart;
    private int mTargetCurrent;
    private int mTargetEnd;
    private int mAllMin;
    private int mAllMax;
    /// <summary>
    /// Set to int.MaxValue so that the first Update always differs and writes the label.
    /// </summary>
    private float mLastStartValue = int.MaxValue;
    private float mLastIncrementedValue = int.MaxValue;

    void Awake()
    {
        mStartLerp = new ValueLerp(0, 0.5f);
        mCurrentLerp = new ValueLerp(0, 0.5f);
        mMaxLerp = new ValueLerp(0, 0.5f);
    }

    void Update()
    {
        // Each target goes through its own ValueLerp, and the returned values drive the fills and
        // label below.
        float startValue = mStartLerp.Update(mTargetStart);
        float currentValue = mCurrentLerp.Update(mTargetCurrent);
        float maxValue = mMaxLerp.Update(mTargetEnd);

        if (mLowerIsBetter)
        {
            // The scale floor sits 20% past the worst value. With allMin 2 and allMax 10, bot is
            // 12: a value of 10 fills (10-12)/(2-12) = 0.2, and a value of 2 fills 1.0.
            float bot = mAllMax + mAllMax * 0.2f;
            // mLine covers the part of the track beyond the end value, which is the complement of
            // mBottomMaxFill.
            mLine.fillAmount = 1 - (maxValue - bot) / (mAllMin - bot);
            mBottomMaxFill.fillAmount = (maxValue - bot) / (mAllMin - bot);
            mBottomFill.fillAmount = (currentValue - bot) / (mAllMin - bot);
            mTopFill.fillAmount = (startValue - bot) / (mAllMin - bot);

            // Values are rounded to ints before comparing, so the label is rewritten only when a
            // shown whole number changes, and this branch never shows decimals.
            int iStartValue = Mathf.RoundToInt(startValue * mValueMultiplier);
            int iIncrementedValue = Mathf.RoundToInt((currentValue - startValue) * mValueMultiplier);
            if (iStartValue != mLastStartValue || iIncrementedValue != mLastIncrementedValue)
            {
                mLastStartValue = iStartValue;
                mLastIncrementedValue = iIncrementedValue;
                mValue.text = GetValueText(iStartValue, iIncrementedValue);
            }
        }
        else
        {
            // Fill is the value over the global max: an end value of 50 against an allMax of 200
            // fills 0.25.
            mLine.fillAmount = 1 - maxValue / mAllMax;
            mBottomMaxFill.fillAmount = maxValue / mAllMax;
            mBottomFill.fillAmount = currentValue / mAllMax;
            mTopFill.fillAmount = startValue / mAllMax;

            float fStartValue = startValue * mValueMultiplier;
            float fIncrementedValue = (currentValue - startValue) * mValueMultiplier;
            if (fStartValue != mLastStartValue || fIncrementedValue != mLastIncrementedValue)
            {
                mLastStartValue = fStartValue;
                mLastIncrementedValue = fIncrementedValue;
                // A multiplier of 1 prints whole numbers; any other multiplier prints one decimal.
                if (mValueMultiplier == 1)
                {
                    mValue.text = GetValueText(fStartValue, fIncrementedValue);
                }
                else
                {
                    mValue.text = GetValueTextWithDecimals(fStartValue, fIncrementedValue);
                }
            }
        }
    }

    public void SetMeasurementUnit(string measurementUnit)
    {
        mMeasurementUnits = measurementUnit;
    }

    public void SetValues(bool lowerIsBetter,
                          float valueMultiplier,
                          int start,
                          int current,
                          int end,
                          int allMin,
                          int allMax)
    {
        mLowerIsBetter = lowerIsBetter;
        mValueMultiplier = valueMultiplier;
        mTargetStart = start;
        mTargetCurrent = current;
        mTargetEnd = end;
        mAllMin = allMin;
        mAllMax = allMax;
    }

    private string GetValueText(float initialValue, float incrementedValue)
    {
        // Example: an initial value of 120 and an increment of -15 give 120 followed by a green "
        // - 15", with each number followed by the unit.
        string ret = StringUtils.GetFormatedInt(Mathf.RoundToInt(initialValue)) + mMeasurementUnits;

        if (incrementedValue != 0)
        {
            ret += "<color=#00FF00FF>";
            if (incrementedValue > 0)
            {
                ret += " + " + StringUtils.GetFormatedInt(Mathf.RoundToInt(incrementedValue)) + mMeasurementUnits;
            }
            else
            {
                ret += " - " + StringUtils.GetFormatedInt(Mathf.RoundToInt(-incrementedValue)) + mMeasurementUnits;
            }
            ret += "</color>";
        }

        return ret;
    }

    private string GetValueTextWithDecimals(float initialValue, float incrementedValue)
    {
        // N1 formats with one decimal and the current culture's group separators.
        string ret = string.Format("{0,0:N1}", initialValue) + mMeasurementUnits;

        if (incrementedValue != 0)
        {
            ret += "<color=#00FF00FF>";
            if (incrementedValue > 0)
            {
                ret += " + " + string.Format("{0,0:N1}", incrementedValue) + mMeasurementUnits;
            }
            else
            {
                ret += " - " + string.Format("{0,0:N1}", -incrementedValue) + mMeasurementUnits;
            }
            ret += "</color>";
        }

        return ret;
    }
}
