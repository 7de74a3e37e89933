/*
 * At Start on non-mobile platforms, walks every name in Ships.sShipsName, fetches its ShipData and
 * rewrites the price and product id of each camouflage option. Both are chosen by rarity. Default
 * camos are free in gold and Unique ones cost zero premium. Any other camo is priced in gold from
 * the ship's purchase price. Only Unique camos get a product id, mapped from the product id of the
 * ship's Pirate flag.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShipCamoSetter : MonoBehaviour
{
	private List<string> mPremiumCamouflages = new List<string>() { "Arabica", "Blazing", "BlueTiger", "GreenStripes", "Hexagon" };

	private void Start()
	{
		if(Application.isMobilePlatform)
		{
			CSLog.ThrowException("ShipCamoSetter on mobile");
			return;
		}

		ShipsData data = ShipsData.Instance;

		for(int i = 0; i < Ships.sShipsName.Length; ++i)
		{
			string shipName = Ships.sShipsName[i];
			ShipData shipData = ShipsData.Instance.GetShipData(shipName);
			InitCamo(shipData);
		}
	}

	private void InitCamo(ShipData shipData)
	{
		foreach(ShipCamouflageCustomizationOption camo in shipData.GetShipCamouflageCustomization().GetCustomizationList())
		{
			camo.SetPrice(GetCamoPrice(camo, shipData));

			string productId = GetCamoProductID(camo, shipData);
			camo.SetProductId(productId);
			CSLog.Log("Camo ID: " + shipData.GetName() + " - " + productId);
		}
	}

	private Price GetCamoPrice(ShipCamouflageCustomizationOption camo, ShipData shipData)
	{
		// A rarity outside these three is reported through CSLog.ThrowException and gets a null
		// price.
		if(camo.GetRarity() != ShipCustomizationRarityType.Standart && camo.GetRarity() != ShipCustomizationRarityType.Premium && camo.GetRarity() != ShipCustomizationRarityType.Unique)
		{
			CSLog.ThrowException("Case not handled: " + shipData.GetName());
			return null;
		}

		Price price = new Price();

		// IsDefault is tested before rarity, so a default camo is free gold even if its rarity is
		// Unique.
		if(camo.IsDefault())
		{
			price.SetCurrency(PriceCurrency.Gold);
			price.SetValue(0);
		}
		else if(camo.GetRarity() == ShipCustomizationRarityType.Unique)
		{
			price.SetCurrency(PriceCurrency.Premium);
			price.SetValue(0);
		}
		else
		{
			int shipPrice = GetUniversalShipPrice(shipData);

			price.SetCurrency(PriceCurrency.Gold);
			// Example: a ship price of 100000 gives 100000 * 0.0005 * 0.4 = 20, which is then
			// passed to MyMath.NextDivisible with step 5.
			price.SetValue(MyMath.NextDivisible(Mathf.RoundToInt((float)shipPrice * 0.0005f * 0.4f), 5));
		}

		return price;
	}

	private string GetCamoProductID(ShipCamouflageCustomizationOption camo, ShipData shipData)
	{
		if(camo.GetRarity() != ShipCustomizationRarityType.Standart && camo.GetRarity() != ShipCustomizationRarityType.Premium && camo.GetRarity() != ShipCustomizationRarityType.Unique)
		{
			CSLog.ThrowException("Case not handled: " + shipData.GetName());
			return null;
		}

		if(camo.GetRarity() == ShipCustomizationRarityType.Unique)
		{
			// The Pirate flag's product id selects the tier: flag_pirate_1 maps to camo_tier_3,
			// flag_pirate_2 to camo_tier_2, and flag_pirate_3 to camo_tier_1.
			ShipFlagCustomizationOption unique = shipData.GetShipFlagCustomization().GetFlagByName("Pirate");

			if(unique.GetProductId() == InAppManager.flag_pirate_1)
			{
				return InAppManager.camo_tier_3;
			}
			else if(unique.GetProductId() == InAppManager.flag_pirate_2)
			{
				return InAppManager.camo_tier_2;
			}
			else if(unique.GetProductId() == InAppManager.flag_pirate_3)
			{
				return InAppManager.camo_tier_1;
			}
		}

		// Non-unique camos get an empty product id, as do unique ones whose Pirate flag id matches
		// none of the three.
		return string.Empty;
	}

	//---------------------
	// SERVICE METHODS :
	//---------------------

	private int GetUniversalShipPrice(ShipData shipData)
	{
		int price = shipData.GetPurchasePrice().GetValue();

		// Premium ship prices are multiplied by 9000 and truncated by the int cast, so a purchase
		// value of 5 becomes 45000.
		if(shipData.IsPremium())
		{
			price = (int)(price * 9000f);
		}

		return price;
	}
}
