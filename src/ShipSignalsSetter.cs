/*
 * At Start on non-mobile platforms, visits each ship in Ships.sShipsName and overwrites the price,
 * rarity, stars and buffs of every signal option. The values come from mSignalsData, keyed by
 * signal name. Pricing follows the same percent-of-ship-price rule as flags: premium currency for
 * Unique and dollars otherwise. Unlike flag buffs, the values are copied as they stand rather than
 * scaled by ship stats, and only MoneyIncome and EXPIncome are accepted.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShipSignalsSetter : MonoBehaviour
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
			InitSignals(shipData);
		}
	}

	private void InitSignals(ShipData shipData)
	{
		foreach(ShipSignalCustomizationOption signal in shipData.GetShipSignalCustomization().GetCustomizationList())
		{
			// The indexer throws KeyNotFoundException if a ship has a signal name that is not in
			// mSignalsData.
			SignalData data = mSignalsData[signal.GetName()];

			signal.SetPrice(GetSignalPrice(data, shipData));
			signal.SetRarity(data.rarity);
			signal.SetStarsCount(data.stars);
			// This GetFlagBuffs takes only the signal data, so every ship gets the same buff
			// values for a given signal.
			signal.SetBuffList(GetFlagBuffs(data));
		}
	}

	private Price GetSignalPrice(SignalData data, ShipData shipData)
	{
		int universalPrice = GetUniversalPrice(shipData);
		Price price = new Price();

		if(data.rarity == ShipCustomizationRarityType.Unique)
		{
			price.SetCurrency(PriceCurrency.Premium);
			// Example: Victor's 60 percent on a universal price of 100000 gives 100000 * 0.6 /
			// 2000 = 30, which then goes to MyMath.NextDivisible with step 50.
			price.SetValue(MyMath.NextDivisible(Mathf.RoundToInt((float)universalPrice * (data.price/100f)/2000f), 50));
		}
		else
		{
			price.SetCurrency(PriceCurrency.Dollars);
			price.SetValue(MyMath.NextDivisible(Mathf.RoundToInt((float)universalPrice * (data.price/100f)), 50));
		}

		return price;
	}

	//---------------------
	// SIGNAL BUFFS :
	//---------------------

	private List<ShipSpecificationBuff> GetFlagBuffs(SignalData data)
	{
		List<ShipSpecificationBuff> buffs = new List<ShipSpecificationBuff>();

		foreach(ShipBuffType type in data.buffs.Keys)
		{
			ShipSpecificationBuff buff = new ShipSpecificationBuff();
			buff.mType = type;
			// The value is stored as it is, such as 20 for Bravo's MoneyIncome, and is not
			// converted against any ship stat.
			buff.mValue = data.buffs[type];

			// Any other type is reported; if execution continues, the buff is still added to the
			// list.
			if(type != ShipBuffType.MoneyIncome && type != ShipBuffType.EXPIncome)
			{
				CSLog.ThrowException("Unknown buff");
			}

			buffs.Add(buff);
		}

		return buffs;
	}

	//---------------------
	// SERVICE METHODS :
	//---------------------

	private int GetUniversalPrice(ShipData shipData)
	{
		int price = shipData.GetPurchasePrice().GetValue();

		if(shipData.IsPremium())
		{
			price = (int)(price * 9000f);
		}

		return price;
	}


	//---------------------
	// PRIVATE ClASSES :
	//---------------------

	private class SignalData
	{
		public int price;
		public int stars;
		public ShipCustomizationRarityType rarity;
		public Dictionary<ShipBuffType, int> buffs;

		public SignalData(int _price, int _stars, ShipCustomizationRarityType _rarity, Dictionary<ShipBuffType, int> _buffs)
		{
			price = _price;
			stars = _stars;
			rarity = _rarity;
			buffs = _buffs;
		}
	}

	/// <summary>
	/// Victor is the only Unique signal and the only one carrying two buffs.
	/// </summary>
	private Dictionary<string, SignalData> mSignalsData = new Dictionary<string, SignalData>()
	{
		{"Default",	new SignalData(0, 1, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{})},
		{"Bravo",	new SignalData(40, 3, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{{ShipBuffType.MoneyIncome, 20}})},
		{"Oscar",	new SignalData(40, 3, ShipCustomizationRarityType.Standart, new Dictionary<ShipBuffType, int>{{ShipBuffType.EXPIncome, 20}})},
		{"Victor",	new SignalData(60, 5, ShipCustomizationRarityType.Unique, new Dictionary<ShipBuffType, int>{{ShipBuffType.MoneyIncome, 20}, {ShipBuffType.EXPIncome, 20}})}
	};


}
