/*
 * Shows one ship specification, chosen in the inspector, as a StoreProgress bar. Awake caches that
 * specification's min and max across ships and its unit. On each change of the scroller's ship,
 * Update hides the row from the layout when the ship lacks that specification. Otherwise it sends
 * the level-0 value, the player's level value and the last level's value to the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreSpecification : MonoBehaviour
{
    [SerializeField]
    private ShipSpecificationType mSpecificationType;

    [SerializeField]
    private StoreShipsScroller mShipsScroller;

    [SerializeField]
    private GameObject mContent;

    [SerializeField]
    private StoreProgress mProgress;

    private LayoutElement mLayoutElement;
    private string mCurrentShip;
    private int mMaxValue;
    private int mMinValue;

    void Awake()
    {
        // Expects a LayoutElement on the same GameObject, since Update writes ignoreLayout on it.
        mLayoutElement = GetComponent<LayoutElement>();
        mMaxValue = ShipsData.Instance.GetMaxSpecification(mSpecificationType);
        mMinValue = ShipsData.Instance.GetMinSpecification(mSpecificationType);
        mProgress.SetMeasurementUnit(ShipSpecificationMethods.GetMeasureUnits(mSpecificationType));
    }

    void Update()
    {
        string currentShip = mShipsScroller.GetCurrentShip();
        if (currentShip != mCurrentShip)
        {
            mCurrentShip = currentShip;
            ShipData shipData = ShipsData.Instance.GetShipData(currentShip);
            bool valid = shipData.IsValidSpecification(mSpecificationType);
            // ignoreLayout removes the row from its layout group, so hidden rows leave no gap.
            mLayoutElement.ignoreLayout = !valid;
            mContent.SetActive(valid);
            if (valid)
            {
                ShipSpecification specification = shipData.GetSpecification(mSpecificationType);

                int currentLevel = PlayerShipsState.Instance.GetSpecificationLevelUnchecked(mCurrentShip, mSpecificationType);
                int start = specification.GetLevel(0).GetValue();
                int current = specification.GetLevel(currentLevel).GetValue();
                // The last level's value is the full-upgrade end of the bar.
                int upgrade = specification.GetLevel(specification.LevelsCount() - 1).GetValue();
                mProgress.SetValues(ShipSpecificationMethods.LowerIsBetter(mSpecificationType),
                                    ShipSpecificationMethods.GetValueMultiplier(mSpecificationType),
                                    start,
                                    current,
                                    upgrade,
                                    mMinValue,
                                    mMaxValue);
            }
        }
    }
}
