using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The camouflages of a ship, on the optional ship data node "Customization/Camouflage": one
/// ShipCamouflageCustomizationOption on each child, in child order. The default one is the
/// option that the ship's ShipData names.
/// </summary>
public class ShipCamouflageCustomization : MonoBehaviour
{
    private List<ShipCamouflageCustomizationOption> mOptions = null;

    public List<ShipCamouflageCustomizationOption> GetCustomizationList()
    {
        if (mOptions == null)
        {
            mOptions = new List<ShipCamouflageCustomizationOption>();
            for (int i = 0; i < transform.childCount; i++)
            {
                ShipCamouflageCustomizationOption option = transform.GetChild(i).GetComponent<ShipCamouflageCustomizationOption>();
                if (option)
                    mOptions.Add(option);
            }
        }
        return mOptions;
    }

    /// <summary>
    /// Null when the ship has no camouflage of that name.
    /// </summary>
    public ShipCamouflageCustomizationOption GetCamouflageByName(string camouflageName)
    {
        foreach (ShipCamouflageCustomizationOption option in GetCustomizationList())
        {
            if (option.GetName() == camouflageName)
                return option;
        }
        return null;
    }

    public ShipCamouflageCustomizationOption GetDefaultCamouflage()
    {
        return GetCamouflageByName(GetShipData().GetDefaultCamouflage());
    }

    /// <summary>
    /// ShipData sits on the root, two levels up ("Customization/Camouflage").
    /// </summary>
    private ShipData GetShipData()
    {
        return transform.parent.parent.GetComponent<ShipData>();
    }
}
