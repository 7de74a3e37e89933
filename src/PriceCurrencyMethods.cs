public static class PriceCurrencyMethods
{
    /// <summary>
    /// Rich text color of a currency, the same as PremiumShopProductTypeMethods.AsColorHex uses
    /// for it; Free is white.
    /// </summary>
    public static string GetHexColor(this PriceCurrency currency)
    {
        switch (currency)
        {
            case PriceCurrency.Dollars:     return "#c0c0c0ff";
            case PriceCurrency.Gold:        return "#ffa500ff";
            case PriceCurrency.Premium:     return "#ffff00ff";
            case PriceCurrency.Free:        return "#ffffffff";
            case PriceCurrency.Platinum:    return "#00ABFFFF";
            default:
                CSLog.ThrowException("Unknown currency:" + (int)currency);
                return null;
        }
    }
}
