/*
 * Lazily created singleton that, on first access, loads one ShipData asset per name in
 * Ships.sShipsName from Resources and keeps inactive copies under itself. It also computes each
 * specification's global min and max across ships, widened by the largest flag bonus. Name lookup,
 * spec bounds and daily reward ship choice all read this state afterwards. The Instance getter
 * ensures Init has run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipsData : MonoBehaviour
{
    private static ShipsData sInstance;

    private ShipData[] mShipsData;

    // Global min and max for every specification
    private Dictionary<ShipSpecificationType, int> mMaxSpecification = new Dictionary<ShipSpecificationType, int>();
    private Dictionary<ShipSpecificationType, int> mMinSpecification = new Dictionary<ShipSpecificationType, int>();

    public static ShipsData Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject gameObject = new GameObject(typeof(ShipsData).Name);
                sInstance = gameObject.AddComponent<ShipsData>();
                // Init runs before the instance is returned, so the first caller already sees
                // loaded ships and computed bounds.
                sInstance.Init();
                DontDestroyOnLoad(gameObject);
            }

            return sInstance;
        }
    }

    private void Init()
    {
        mShipsData = new ShipData[Ships.sShipsName.Length];
        for (int i = 0; i < mShipsData.Length; i++)
        {
            ShipData shipData = Resources.Load<ShipData>("Ships/ShipsData/" + Ships.sShipsName[i]);
            mShipsData[i] = Instantiate(shipData);
            mShipsData[i].name = shipData.name; // Remove Clone suffix

            mShipsData[i].transform.SetParent(transform, false);
            // The copies are parented under the singleton, so they persist with it across scenes,
            // and are deactivated so they serve only as data.
            mShipsData[i].gameObject.SetActive(false);
        }

        var shipSpecs = ShipSpecificationMethods.GetAllSpecifications();
        foreach (var spec in shipSpecs)
        {
            for (int j = 0; j < mShipsData.Length; j++)
            {
                // Ships without this spec are skipped. A spec that no ship has gets no entry, and
                // GetMaxSpecification or GetMinSpecification would then throw
                // KeyNotFoundException.
                if (mShipsData[j].IsValidSpecification(spec))
                {
                    ShipSpecification shipSpec = mShipsData[j].GetSpecification(spec);
                    ShipFlagCustomization shipFlags = mShipsData[j].GetShipFlagCustomization();
                    var flagCustomizations = shipFlags.GetCustomizationList();
                    int flagBonus = 0;

                    // Keeps the largest addition any single flag option gives. Starting from 0
                    // means a negative addition never narrows the range.
                    foreach (var flagOption in flagCustomizations)
                    {
                        int bonusAdditionalSpec = mShipsData[j].GetFlagAddition(ShipBuffTypeMethods.ShipSpecToBuff(spec), flagOption.GetName());
                        flagBonus = Mathf.Max(flagBonus, bonusAdditionalSpec);
                    }

                    //workaround for the flag specs
                    int max = shipSpec.GetMaxLevelValue();
                    int min = shipSpec.GetMinLevelValue();
                    // Only the better end is widened. A lower-is-better spec with min 10 and flag
                    // bonus 3 gets min 7; otherwise a max of 50 becomes 53.
                    if (ShipSpecificationMethods.LowerIsBetter(spec))
                    {//min
                        min -= flagBonus;
                    }
                    else {//max
                        max += flagBonus;
                    }
                    // The first ship with this spec seeds both bounds, and each later ship can
                    // only widen them.
                    if (!mMaxSpecification.ContainsKey(spec))
                    {
                        mMaxSpecification[spec] = max;
                    }
                    else
                    {
                        mMaxSpecification[spec] = Mathf.Max(mMaxSpecification[spec], max);
                    }
                    if (!mMinSpecification.ContainsKey(spec))
                    {
                        mMinSpecification[spec] = min;
                    }
                    else
                    {
                        mMinSpecification[spec] = Mathf.Min(mMinSpecification[spec], min);
                    }
                }
            }
        }
    }

    public ShipData GetShipData(string ship)
    {
        for (int i = 0; i < mShipsData.Length; i++)
        {
            if (mShipsData[i].GetName() == ship)
                return mShipsData[i];
        }

        return null;
    }

    public int GetMaxSpecification(ShipSpecificationType spec)
    {
        return mMaxSpecification[spec];
    }

    public int GetMinSpecification(ShipSpecificationType spec)
    {
        return mMinSpecification[spec];
    }

    public string GetShipForDailyReward(int week)
    {
        foreach (ShipData shipData in mShipsData)
        {
            // Maps week 0 to 3 onto Week1 to Week4. The first ship in sShipsName order that
            // matches wins. A week outside 0 to 3, or no match, returns null.
            if ((shipData.GetShipWeekInDailyReward() == ShipWeekInDailyReward.Week1 && week == 0) ||
                (shipData.GetShipWeekInDailyReward() == ShipWeekInDailyReward.Week2 && week == 1) ||
                (shipData.GetShipWeekInDailyReward() == ShipWeekInDailyReward.Week3 && week == 2) ||
                (shipData.GetShipWeekInDailyReward() == ShipWeekInDailyReward.Week4 && week == 3))
            {
                return shipData.GetName();
            }
        }

        return null;
    }
}
