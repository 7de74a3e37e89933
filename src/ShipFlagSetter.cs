/*
 * At Start on non-mobile platforms, visits each ship in Ships.sShipsName and overwrites the price,
 * rarity, star count and buff list of every flag option. The values come from mFlagsData, which
 * the constructor fills and which is keyed by flag name. A price is a percent of the ship's
 * purchase price, with premium ships first multiplied by 9000. Unique flags are charged in premium
 * currency at a further 1/2000, and all others in dollars. Buffs are percentages turned into
 * absolute amounts against level 0 of the ship's own stats, with a separate buff table for
 * aircraft carriers.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShipFlagSetter : MonoBehaviour
{
	private void Start()
	{
		if(Application.isMobilePlatform)
		{
			CSLog.ThrowException("ShipFlagAndSignalsSetter on mobile");
			return;
		}

		ShipsData data = ShipsData.Instance;

		for(int i = 0; i < Ships.sShipsName.Length; ++i)
		{
			string shipName = Ships.sShipsName[i];
			ShipData shipData = ShipsData.Instance.GetShipData(shipName);
			InitFlags(shipData);
		}
	}

	private void InitFlags(ShipData shipData)
	{
		foreach(ShipFlagCustomizationOption flag in shipData.GetShipFlagCustomization().GetCustomizationList())
		{
			// The dictionary indexer throws KeyNotFoundException for a flag name missing from
			// mFlagsData, so every flag name in the ship data needs an entry.
			FlagData data = mFlagsData[flag.GetName()];

			flag.SetPrice(GetFlagPrice(data, shipData));
			flag.SetRarity(data.rarity);
			flag.SetStarsCount(data.stars);
			// A new buff list is built for each ship, because the amounts depend on that ship's
			// stats.
			flag.SetBuffList(GetFlagBuffs(shipData, data));
		}
	}

	private Price GetFlagPrice(FlagData data, ShipData shipData)
	{
		int universalPrice = GetUniversalPrice(shipData);
		Price price = new Price();

		if(data.rarity == ShipCustomizationRarityType.Unique)
		{
			price.SetCurrency(PriceCurrency.Premium);
			// Example: a universal price of 45000 and Pirate's 105 percent give 45000 * 1.05 /
			// 2000 = 23.625. This rounds to 24 before MyMath.NextDivisible with step 50.
			price.SetValue(MyMath.NextDivisible(Mathf.RoundToInt((float)universalPrice * (data.price/100f)/2000f), 50));
		}
		else
		{
			price.SetCurrency(PriceCurrency.Dollars);
			// Example: a purchase price of 1000 and Canada's 60 percent give 600, which then goes
			// to MyMath.NextDivisible with step 50.
			price.SetValue(MyMath.NextDivisible(Mathf.RoundToInt((float)universalPrice * (data.price/100f)), 50));
		}

		return price;
	}

	//---------------------
	// FLAG BUFFS :
	//---------------------

	private List<ShipSpecificationBuff> GetFlagBuffs(ShipData shipData, FlagData data)
	{
		List<ShipSpecificationBuff> buffs = new List<ShipSpecificationBuff>();

		// Carriers read buffsCarriers and other ships read buffs. The branches accept different
		// types: CarrierWarplanesCount only for carriers, and InterceptorsCount, Damage and
		// ReloadTime only for other ships.
		if(shipData.GetShipType() == ShipType.AircraftCarrier)
		{
			foreach(ShipBuffType type in data.buffsCarriers.Keys)
			{
				int value = data.buffsCarriers[type];
				ShipSpecificationBuff buff = new ShipSpecificationBuff();
				buff.mType = type;

				// Each buff is its percent of the level 0 value of the matching specification; for
				// example, 15 percent of an HP of 2000 gives 300.
				if(type == ShipBuffType.HP)
				{
					buff.mValue = GetFractionValue(shipData.GetSpecification(ShipSpecificationType.HP).GetLevel(0).GetValue(), value);
				}
				else if(type == ShipBuffType.Speed)
				{
					buff.mValue = GetFractionValue(shipData.GetSpecification(ShipSpecificationType.Speed).GetLevel(0).GetValue(), value);
				}
				else if(type == ShipBuffType.Turn)
				{
					buff.mValue = GetFractionValue(shipData.GetSpecification(ShipSpecificationType.Turn).GetLevel(0).GetValue(), value);
				}
				else if(type == ShipBuffType.Radar)
				{
					buff.mValue = GetFractionValue(shipData.GetSpecification(ShipSpecificationType.Radar).GetLevel(0).GetValue(), value);
				}
				else if(type == ShipBuffType.CarrierWarplanesCount)
				{
					buff.mValue = GetFractionValue(shipData.GetSpecification(ShipSpecificationType.CarrierWarplanesCount).GetLevel(0).GetValue(), value);
				}
				else
				{
					// An unlisted type is reported here; if execution continues, the buff is still
					// added with mValue left unassigned.
					CSLog.ThrowException("Unknown buff");
				}

				buffs.Add(buff);
			}
		}
		else
		{
			foreach(ShipBuffType type in data.buffs.Keys)
			{
				int value = data.buffs[type];
				ShipSpecificationBuff buff = new ShipSpecificationBuff();
				buff.mType = type;

				if(type == ShipBuffType.HP)
				{
					buff.mValue = GetFractionValue(shipData.GetSpecification(ShipSpecificationType.HP).GetLevel(0).GetValue(), value);
				}
				else if(type == ShipBuffType.Speed)
				{
					buff.mValue = GetFractionValue(shipData.GetSpecification(ShipSpecificationType.Speed).GetLevel(0).GetValue(), value);
				}
				else if(type == ShipBuffType.Turn)
				{
					buff.mValue = GetFractionValue(shipData.GetSpecification(ShipSpecificationType.Turn).GetLevel(0).GetValue(), value);
				}
				else if(type == ShipBuffType.Radar)
				{
					buff.mValue = GetFractionValue(shipData.GetSpecification(ShipSpecificationType.Radar).GetLevel(0).GetValue(), value);
				}
				else if(type == ShipBuffType.InterceptorsCount)
				{
					buff.mValue = GetFractionValue(shipData.GetSpecification(ShipSpecificationType.InterceptorsCount).GetLevel(0).GetValue(), value);
				}
				else if(type == ShipBuffType.Damage)
				{
					// Damage is measured against the level 0 damage of the first main gun option,
					// looked up in WeaponsData by ship name.
					int firstMainGunDamage = WeaponsData.Instance.GetZeroLevelFirstOptionMainGunsDamage(shipData.GetName());
					buff.mValue = GetFractionValue(firstMainGunDamage, value);
				}
				else if(type == ShipBuffType.ReloadTime)
				{
					// ReloadTime uses the level 0 reload time of the first option in main gun slot
					// 0. The cast throws InvalidCastException if that option is not a
					// ShipMainGunData.
					ShipMainGunData mainGunData = (ShipMainGunData)shipData.GetWeaponClassOptions(ShipWeaponType.MainGun, 0).GetFirstOption();
					buff.mValue = GetFractionValue(mainGunData.GetLevel(0).GetReloadTime(), value);
				}
				else
				{
					CSLog.ThrowException("Unknown buff");
				}

				buffs.Add(buff);
			}
		}

		return buffs;
	}

	//---------------------
	// SERVICE METHODS :
	//---------------------

	private int GetFractionValue(int total, int percents)
	{
		// Mathf.RoundToInt sends exact halves to the even integer, so 50 percent of 5, which is
		// 2.5, gives 2.
		return Mathf.RoundToInt((float)total * (percents/100f));
	}

	private int GetUniversalPrice(ShipData shipData)
	{
		int price = shipData.GetPurchasePrice().GetValue();

		if(shipData.IsPremium())
		{
			// This premium scaling matches the camo and signal setters: the purchase value is
			// multiplied by 9000 and truncated by the int cast.
			price = (int)(price * 9000f);
		}

		return price;
	}


	//---------------------
	// PRIVATE ClASSES :
	//---------------------

	private class FlagData
	{
		/// <summary>
		/// Price as a percent of the ship's universal price, so 100 means the full price and 105 a
		/// little more.
		/// </summary>
		public int price;
		public int stars;
		public ShipCustomizationRarityType rarity;
		/// <summary>
		/// Maps each buff type to a percent of the ship's base stat; used for every ship type
		/// except aircraft carriers.
		/// </summary>
		public Dictionary<ShipBuffType, int> buffs;
		/// <summary>
		/// Buff percents used only when the ship is an aircraft carrier.
		/// </summary>
		public Dictionary<ShipBuffType, int> buffsCarriers;

		public FlagData(int _price, int _stars, ShipCustomizationRarityType _rarity, Dictionary<ShipBuffType, int> _buffs, Dictionary<ShipBuffType, int> _buffsCarriers)
		{
			price = _price;
			stars = _stars;
			rarity = _rarity;
			buffs = _buffs;
			buffsCarriers = _buffsCarriers;
		}
	}

	/// <summary>
	/// Filled once by the constructor. Lookups use flag option names and, with the default
	/// comparer, are case-sensitive.
	/// </summary>
	private Dictionary<string, FlagData> mFlagsData;
	public ShipFlagSetter()
	{
		Dictionary<string, FlagData> flags = new Dictionary<string, FlagData>();

		// Default has a 0 percent price and no buffs in either table, so its price is 0 before
		// MyMath.NextDivisible.
		flags.Add("Default", new FlagData(0, 1, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{}, new Dictionary<ShipBuffType, int>{}));
		flags.Add("Canada", new FlagData(60, 4, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{{ShipBuffType.HP, 15},{ShipBuffType.Speed, 15}}, new Dictionary<ShipBuffType, int>{{ShipBuffType.HP, 15},{ShipBuffType.Speed, 15}}));
		// An entry can give carriers a different buff: China gives ReloadTime to other ships but
		// CarrierWarplanesCount to carriers.
		flags.Add("China", new FlagData(37, 2, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{{ShipBuffType.ReloadTime, 15}}, new Dictionary<ShipBuffType, int>{{ShipBuffType.CarrierWarplanesCount, 15}}));
		flags.Add("English", new FlagData(55, 4, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{{ShipBuffType.HP, 12},{ShipBuffType.Damage, 15}}, new Dictionary<ShipBuffType, int>{{ShipBuffType.HP, 12},{ShipBuffType.CarrierWarplanesCount, 15}}));
		flags.Add("French", new FlagData(49, 3, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{{ShipBuffType.Damage, 10},{ShipBuffType.Turn, 13}}, new Dictionary<ShipBuffType, int>{{ShipBuffType.CarrierWarplanesCount, 10},{ShipBuffType.Turn, 13}}));
		flags.Add("Germany", new FlagData(61, 4, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{{ShipBuffType.HP, 15},{ShipBuffType.ReloadTime, 16}}, new Dictionary<ShipBuffType, int>{{ShipBuffType.HP, 15},{ShipBuffType.Speed, 16}}));
		flags.Add("Japan", new FlagData(57, 4, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{{ShipBuffType.Damage, 18},{ShipBuffType.Turn, 10}}, new Dictionary<ShipBuffType, int>{{ShipBuffType.CarrierWarplanesCount, 18},{ShipBuffType.Speed, 10}}));
		flags.Add("Korean", new FlagData(33, 2, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{{ShipBuffType.Turn, 12}}, new Dictionary<ShipBuffType, int>{{ShipBuffType.Turn, 12}}));
		flags.Add("Norwegian", new FlagData(37, 2, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{{ShipBuffType.HP, 15}}, new Dictionary<ShipBuffType, int>{{ShipBuffType.HP, 15}}));
		// Pirate is the only Unique entry, so it alone is priced in premium currency;
		// ShipCamoSetter also looks this flag up by the name Pirate.
		flags.Add("Pirate", new FlagData(105, 5, ShipCustomizationRarityType.Unique, new Dictionary<ShipBuffType, int>{{ShipBuffType.HP, 15},{ShipBuffType.Speed, 15},{ShipBuffType.Damage, 15},{ShipBuffType.ReloadTime, 15}}, new Dictionary<ShipBuffType, int>{{ShipBuffType.HP, 15},{ShipBuffType.Speed, 15},{ShipBuffType.Turn, 15},{ShipBuffType.CarrierWarplanesCount, 15}}));
		flags.Add("Portuguese", new FlagData(49, 3, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{{ShipBuffType.Damage, 10},{ShipBuffType.Speed, 13}}, new Dictionary<ShipBuffType, int>{{ShipBuffType.HP, 10},{ShipBuffType.Speed, 13}}));
		flags.Add("Russian", new FlagData(65, 3, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{{ShipBuffType.Damage, 20}}, new Dictionary<ShipBuffType, int>{{ShipBuffType.Turn, 17}}));
		flags.Add("Spanish", new FlagData(57, 3, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{{ShipBuffType.HP, 8},{ShipBuffType.Turn, 10},{ShipBuffType.Speed, 10}}, new Dictionary<ShipBuffType, int>{{ShipBuffType.HP, 8},{ShipBuffType.Turn, 10},{ShipBuffType.Speed, 10}}));
		flags.Add("Sweden", new FlagData(42, 3, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{{ShipBuffType.Speed, 18}}, new Dictionary<ShipBuffType, int>{{ShipBuffType.Speed, 18}}));
		flags.Add("USA", new FlagData(63, 4, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{{ShipBuffType.Damage, 17},{ShipBuffType.ReloadTime, 15}}, new Dictionary<ShipBuffType, int>{{ShipBuffType.Speed, 17},{ShipBuffType.Turn, 15}}));
		flags.Add("India", new FlagData(34, 3, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{{ShipBuffType.Speed, 15}}, new Dictionary<ShipBuffType, int>{{ShipBuffType.Speed, 15}}));

		mFlagsData = flags;
	}
}
