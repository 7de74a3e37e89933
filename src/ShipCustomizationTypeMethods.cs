public static class ShipCustomizationTypeMethods
{
    /// <summary>
    /// These strings are part of saved keys (SaveKeys), named like the ShipWeaponType ones;
    /// changing them orphans the saved customization choices.
    /// </summary>
    public static string AsString(this ShipCustomizationType customizationType)
    {
        switch (customizationType)
        {
            case ShipCustomizationType.Flags:       return "ShipCustomizationTypeFlags";
            case ShipCustomizationType.Signals:     return "ShipCustomizationTypeSignals";
            case ShipCustomizationType.Camouflage:  return "ShipCustomizationTypeCamouflage";
            default:
                CSLog.ThrowException("Unknown customization type:" + (int)customizationType);
                return null;
        }
    }
}
