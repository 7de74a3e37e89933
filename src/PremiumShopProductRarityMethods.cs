/*
 * Maps an offer rarity to a translucent tint, and returns white for any rarity not listed.
 */
using UnityEngine;

public static class PremiumShopProductRarityMethods
{
    public static Color GetColor(this PremiumShopProductRarity type)
    {
        Color color = Color.white;

        switch (type)
        {
            case PremiumShopProductRarity.Standart:
                color = new Color(0.26f, 0.50f, 0.525f, 0.55f);
                break;
            case PremiumShopProductRarity.Premium:
                // Dividing a Color halves all four channels, alpha included, which gives (0.5,
                // 0.46, 0.008, 0.275).
                color = new Color(1, 0.92f, 0.016f, 0.55f) / 2f;
                break;
            case PremiumShopProductRarity.Unique:
                // This keeps magenta's color channels and sets alpha to 0.3.
                color = new Color(Color.magenta.r, Color.magenta.g, Color.magenta.b, 0.3f);
                break;
            case PremiumShopProductRarity.Special:
                color = new Color(0.35f, 1, 0, 0.55f)/2f;
                break;
        }

        return color;
    }
}
