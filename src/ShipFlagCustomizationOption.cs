/// <summary>
/// One flag of a ship, a child of its ShipFlagCustomization; the GameObject name is the flag
/// name. Price, rarity, stars and buffs are set by the ShipFlagSetter tool and serialized.
/// </summary>
public class ShipFlagCustomizationOption : ShipBuffCustomizationOption
{
    protected override ShipCustomizationType GetCustomizationType()
    {
        return ShipCustomizationType.Flags;
    }
}
