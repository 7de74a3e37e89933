/// <summary>
/// One signal of a ship, a child of its ShipSignalCustomization; the GameObject name is the signal
/// name. Price, rarity, stars and buffs are set by the ShipSignalsSetter tool and serialized.
/// </summary>
public class ShipSignalCustomizationOption : ShipBuffCustomizationOption
{
    protected override ShipCustomizationType GetCustomizationType()
    {
        return ShipCustomizationType.Signals;
    }
}
