using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The signal flags a ship can hoist, on the ship data node "Customization/Signals": one
/// ShipSignalCustomizationOption on each child, in child order. The option named
/// Constants.sDefault is the plain one every ship has. The lookups keep the flag names the
/// callers use.
/// </summary>
public class ShipSignalCustomization : MonoBehaviour
{
    private List<ShipSignalCustomizationOption> mOptions = null;

    public List<ShipSignalCustomizationOption> GetCustomizationList()
    {
        if (mOptions == null)
        {
            mOptions = new List<ShipSignalCustomizationOption>();
            for (int i = 0; i < transform.childCount; i++)
            {
                ShipSignalCustomizationOption option = transform.GetChild(i).GetComponent<ShipSignalCustomizationOption>();
                if (option)
                    mOptions.Add(option);
            }
        }
        return mOptions;
    }

    /// <summary>
    /// Null when the ship has no signal of that name.
    /// </summary>
    public ShipSignalCustomizationOption GetFlagByName(string signalName)
    {
        foreach (ShipSignalCustomizationOption option in GetCustomizationList())
        {
            if (option.GetName() == signalName)
                return option;
        }
        return null;
    }

    public ShipSignalCustomizationOption GetDefaultFlag()
    {
        return GetFlagByName(Constants.sDefault);
    }
}
