using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Declares what a customization option exposes: name, product id, star count, icon, rarity, price,
/// buffs, and purchased and used checks that take a ship name.
/// </summary>
public interface IShipCustomizationOption
{
    int GetStarsCount();
	string GetName();
	string GetProductId();
	bool IsPurchased(string shipName);
	bool IsUsed(string shipName);
	Sprite GetIcon();
	ShipCustomizationRarityType GetRarity();
    Price GetPrice();

    System.Collections.Generic.List<ShipSpecificationBuff> GetBuffList();
}
