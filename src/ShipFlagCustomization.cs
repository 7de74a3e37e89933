using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The flags a ship can fly, on the ship data node "Customization/Flags": one
/// ShipFlagCustomizationOption on each child, in child order. The option named Constants.sDefault
/// is the plain flag every ship has.
/// </summary>
public class ShipFlagCustomization : MonoBehaviour
{
    private List<ShipFlagCustomizationOption> mOptions = null;

    public List<ShipFlagCustomizationOption> GetCustomizationList()
    {
        // Collected on first use, so the list does not depend on the order Awake runs in.
        if (mOptions == null)
        {
            mOptions = new List<ShipFlagCustomizationOption>();
            for (int i = 0; i < transform.childCount; i++)
            {
                ShipFlagCustomizationOption option = transform.GetChild(i).GetComponent<ShipFlagCustomizationOption>();
                if (option)
                    mOptions.Add(option);
            }
        }
        return mOptions;
    }

    /// <summary>
    /// Null when the ship has no flag of that name.
    /// </summary>
    public ShipFlagCustomizationOption GetFlagByName(string flagName)
    {
        foreach (ShipFlagCustomizationOption option in GetCustomizationList())
        {
            if (option.GetName() == flagName)
                return option;
        }
        return null;
    }

    public ShipFlagCustomizationOption GetDefaultFlag()
    {
        return GetFlagByName(Constants.sDefault);
    }
}
