/*
 * Maps a customization rarity to its text colour: Premium gives a yellow, Unique magenta, and
 * every other rarity white.
 */
using UnityEngine;

public static class ShipCustomizationRarityTypeMethods
{
    public static Color GetColor(this ShipCustomizationRarityType customizationType)
    {
        Color textColor = Color.white;

        switch (customizationType)
        {
            case ShipCustomizationRarityType.Premium:
                textColor = new Color(1.0f, 0.92f, 0.016f);
                break;
            case ShipCustomizationRarityType.Unique:
                textColor = Color.magenta;
                break;
        }

        return textColor;
    }
}
