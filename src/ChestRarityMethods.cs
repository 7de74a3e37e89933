/*
 * Maps each of the five chest rarities to the name ending its text key and to a halved display
 * colour; any other value is logged as an error and thrown through CSLog.
 */
using UnityEngine;

public static class ChestRarityMethods
{
    /// <summary>
    /// The name that ends the rarity's text key ("ChestRariry" + name).
    /// </summary>
    public static string GetName(this ChestRarity rarity)
    {
        switch (rarity)
        {
            case ChestRarity.Standart:  return "Standart";
            case ChestRarity.Premium:   return "Premium";
            case ChestRarity.Legendary: return "Legendary";
            case ChestRarity.Epic:      return "Epic";
            case ChestRarity.Exclusive: return "Exclusive";
            default:
                // The message carries the rarity's integer value, and the null return is reached
                // only if the exception is caught further up.
                CSLog.ThrowException("Unknown chest rarity:" + (int)rarity);
                return null;
        }
    }

    /// <summary>
    /// Halved colors, like PremiumShopProductRarityMethods: the chest window doubles them and
    /// sets alpha to 1.
    /// </summary>
    public static Color GetColor(this ChestRarity rarity)
    {
        switch (rarity)
        {
            case ChestRarity.Standart:  return new Color(1f, 1f, 1f, 1f) / 2f;
            // Division by 2 halves alpha too, so Premium becomes (0.5, 0.46, 0.008, 0.5) until the
            // chest window doubles it.
            case ChestRarity.Premium:   return new Color(1f, 0.92f, 0.016f, 1f) / 2f;
            case ChestRarity.Legendary: return new Color(1f, 0.5f, 0f, 1f) / 2f;
            case ChestRarity.Epic:      return new Color(0.64f, 0.21f, 0.93f, 1f) / 2f;
            case ChestRarity.Exclusive: return new Color(0.35f, 1f, 0f, 1f) / 2f;
            default:
                CSLog.ThrowException("Unknown chest rarity:" + (int)rarity);
                return Color.white;
        }
    }
}
