/*
 * Extension methods that give each product type a display name and a rich-text color hex.
 */
#region AdminPanelAdditional

public static class PremiumShopProductTypeMethods
{
    /// <summary>
    /// Names are fixed English strings and are not localized; Money maps to "Dollars".
    /// </summary>
    public static string AsString(this PremiumShopProductType productType)
    {
        switch (productType)
        {
            case PremiumShopProductType.Ship: return "Ship";
            case PremiumShopProductType.Money: return "Dollars";
            case PremiumShopProductType.Platinum: return "Platinum";
            case PremiumShopProductType.Gold: return "Gold";
            case PremiumShopProductType.PremiumAccount: return "PremiumAccount";
            case PremiumShopProductType.Items: return "Items";

            default:
                // For an unknown type the error goes through CSLog.ThrowException, and null is
                // returned only if that call returns.
                CSLog.ThrowException("Unknown product type:"+productType);
                return null;
        }
    }

    public static string AsColorHex(this PremiumShopProductType productType)
    {
        // Types without a case keep the empty string; Ship and Gold share the same color.
        string typeColor = string.Empty;

        switch (productType)
        {
            case PremiumShopProductType.Ship: typeColor = "#ffa500ff"; break;
            case PremiumShopProductType.Money: typeColor = "#c0c0c0ff"; break;
            case PremiumShopProductType.Gold: typeColor = "#ffa500ff"; break;
            case PremiumShopProductType.Platinum: typeColor = "#00ABFFFF"; break;
            case PremiumShopProductType.PremiumAccount: typeColor = "#ffff00ff"; break;
            case PremiumShopProductType.Items: typeColor = "#ffffffff"; break;
        }

        return typeColor;
    }
}

#endregion
