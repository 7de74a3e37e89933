/*
 * Rebuilds the upgrade data of every ship in the shared ShipsData catalog from the per-ship tables
 * below, then creates the flag, signal and camouflage setters; none of this runs on a mobile
 * platform. Start calls BallanceShips, which for each name in Ships.sShipsName sets rent and shell
 * prices and rebuilds the HP, Speed, Turn and Radar ladders, the interceptor and carrier-plane
 * count ladders and the level lists of every weapon option, then sets a balancer power. All level
 * prices scale from GetUniversalPrice. Every builder except CopySpecification reads a list's
 * current level count before clearing it, so the ship data decides how many levels exist and these
 * tables decide their values.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// The tables are instance dictionaries keyed by ship name; a ship whose weapons or specifications
/// need a table that lacks its name makes the lookup throw KeyNotFoundException partway through
/// Start.
/// </summary>
public class ShipsPowerBalancing : MonoBehaviour
{
	/// <summary>
	/// Prefab reference that Start clones only after all ships are balanced; it is not otherwise
	/// used here.
	/// </summary>
	[SerializeField]
	private ShipFlagSetter
		mShipFlagSetter;
	[SerializeField]
	private ShipSignalsSetter
		mShipSignalsSetter;
	[SerializeField]
	private ShipCamoSetter
		mShipCamoSetter;
	private const int mWeaponMinLevels = 10;
	private const int mWeaponMaxLevels = 13;
	/// <summary>
	/// Level-0 HP per ship for InitSpecification; the Yamato row also serves as the 100-point
	/// reference in InitBallancingPower, so changing it shifts every ship's balancer power.
	/// </summary>
	private Dictionary<string, int> mHPSpecs = new Dictionary<string,int>()
	{ 
		{"Type1936ClassDestroyer", 72150},
		{"Fletcher", 74600},
		{"Yukikaze", 88050},
		{"Leningrad", 83050},
		{"Mahan", 96200},
		{"Shimakaze", 101000},
		{"Repulse", 110010},
		{"Deutschland", 114900},
		{"Hipper", 128250},
		{"Brooklyn", 140550},
		{"SanDiego", 138550},
		{"Atago", 141550},
		{"DesMoines", 147100},
		{"Sangamon", 135540},
		{"Akagi", 141400},
		{"Kaga", 151600},
		{"Hornet", 152700},
		{"Enterprise", 148900},
		{"GrafZeppelin", 159040},
		{"Midway", 171000},
		{"Majestic", 103600},
		{"RoyalSovereign", 112500},
		{"Arkansas", 143030},
		{"Texas", 147350},
		{"Grosser", 155350},
		{"Dunkerque", 161350},
		{"Rodney", 172150},
		{"Fuso", 174150},
		{"Nagato", 173000},
		{"Kongo", 182150},
		{"Scharnhrst", 165800},
		{"Tirpitz", 190970},
		{"Bismarck", 188970},
		{"SouthDakota", 175220},
		{"Yamato", 202550},
		{"Musashi", 201200},
		{"NewJersey", 189250},
		{"Iowa", 187250},
		{"Missouri", 189550},
		{"Montana", 200550}
	};
	/// <summary>
	/// Level-0 speed per ship; with 1% growth a row of 365 gives a base step of 3.65 per level
	/// before the level-importance bonus.
	/// </summary>
	private Dictionary<string, int> mSpeedSpecs = new Dictionary<string,int>()
	{ 
		{"Type1936ClassDestroyer", 360},
		{"Fletcher", 365},
		{"Yukikaze", 350},
		{"Leningrad", 400},
		{"Mahan", 370},
		{"Shimakaze", 409},
		{"Repulse", 315},
		{"Deutschland", 280},
		{"Hipper", 320},
		{"Brooklyn", 325},
		{"SanDiego", 355},
		{"Atago", 355},
		{"DesMoines", 330},
		{"Sangamon", 220},
		{"Akagi", 315},
		{"Kaga", 280},
		{"Hornet", 338},
		{"Enterprise", 355},
		{"GrafZeppelin", 338},
		{"Midway", 330},
		{"Majestic", 210},
		{"RoyalSovereign", 290},
		{"Arkansas", 255},
		{"Texas", 270},
		{"Grosser", 220},
		{"Dunkerque", 295},
		{"Rodney", 230},
		{"Fuso", 230},
		{"Nagato", 265},
		{"Kongo", 300},
		{"Scharnhrst", 310},
		{"Tirpitz", 300},
		{"Bismarck", 300},
		{"SouthDakota", 278},
		{"Yamato", 270},
		{"Musashi", 274},
		{"NewJersey", 330},
		{"Iowa", 330},
		{"Missouri", 327},
		{"Montana", 280}
	};
	/// <summary>
	/// Level-0 turn values; growth is -1%, so values fall with each level, and since every row is
	/// below 100 the step is under 1 in size and gets clamped to -1.
	/// </summary>
	private Dictionary<string, int> mTurnSpecs = new Dictionary<string,int>()
	{ 
		{"Type1936ClassDestroyer", 24},
		{"Fletcher", 22},
		{"Yukikaze", 23},
		{"Leningrad", 21},
		{"Mahan", 19},
		{"Shimakaze", 21},
		{"Repulse", 40},
		{"Deutschland", 38},
		{"Hipper", 38},
		{"Brooklyn", 34},
		{"SanDiego", 28},
		{"Atago", 31},
		{"DesMoines", 38},
		{"Sangamon", 47},
		{"Akagi", 45},
		{"Kaga", 43},
		{"Hornet", 40},
		{"Enterprise", 43},
		{"GrafZeppelin", 40},
		{"Midway", 40},
		{"Majestic", 30},
		{"RoyalSovereign", 36},
		{"Arkansas", 46},
		{"Texas", 46},
		{"Grosser", 39},
		{"Dunkerque", 39},
		{"Rodney", 38},
		{"Fuso", 36},
		{"Nagato", 36},
		{"Kongo", 37},
		{"Scharnhrst", 43},
		{"Tirpitz", 43},
		{"Bismarck", 43},
		{"SouthDakota", 41},
		{"Yamato", 45},
		{"Musashi", 44},
		{"NewJersey", 40},
		{"Iowa", 40},
		{"Missouri", 39},
		{"Montana", 39}
	};
	/// <summary>
	/// All-zero start values: the -1% growth yields a zero step, so InitSpecification logs its
	/// growth warning for every ship and uses a step of -1.
	/// </summary>
	private Dictionary<string, int> mRadarSpecs = new Dictionary<string,int>()
	{ 
		{"Type1936ClassDestroyer", 0},
		{"Fletcher", 0},
		{"Yukikaze", 0},
		{"Leningrad", 0},
		{"Mahan", 0},
		{"Shimakaze", 0},
		{"Repulse", 0},
		{"Deutschland", 0},
		{"Hipper", 0},
		{"Brooklyn", 0},
		{"SanDiego", 0},
		{"Atago", 0},
		{"DesMoines", 0},
		{"Sangamon", 0},
		{"Akagi", 0},
		{"Kaga", 0},
		{"Hornet", 0},
		{"Enterprise", 0},
		{"GrafZeppelin", 0},
		{"Midway", 0},
		{"Majestic", 0},
		{"RoyalSovereign", 0},
		{"Arkansas", 0},
		{"Texas", 0},
		{"Grosser", 0},
		{"Dunkerque", 0},
		{"Rodney", 0},
		{"Fuso", 0},
		{"Nagato", 0},
		{"Kongo", 0},
		{"Scharnhrst", 0},
		{"Tirpitz", 0},
		{"Bismarck", 0},
		{"SouthDakota", 0},
		{"Yamato", 0},
		{"Musashi", 0},
		{"NewJersey", 0},
		{"Iowa", 0},
		{"Missouri", 0},
		{"Montana", 0}
	};
	/// <summary>
	/// Each array element becomes one CarrierWarplanesCount level in order, so the array length,
	/// not the ship's existing level count, sets how many levels there are; read only for ships
	/// whose specification is valid.
	/// </summary>
	private Dictionary<string, int[]> mCarrierWarplanesCountSpecsFull = new Dictionary<string,int[]>()
	{ 
		{"Sangamon", new int[] {13, 15, 17, 19, 21}},
		{"Akagi", new int [] {25, 27, 29, 31, 33}},
		{"Kaga", new int [] {27, 29, 31, 33, 35, 37, 39}},
		{"Hornet", new int [] {31, 33, 35, 37, 39, 41, 43}},
		{"Enterprise", new int [] {30, 32, 34, 36, 38, 40}},
		{"GrafZeppelin", new int [] {36, 38, 40, 42, 44, 46, 48, 50}},
		{"Midway", new int [] {42, 46, 50, 54, 58, 62, 66, 70}}
	};
	/// <summary>
	/// Same shape as the carrier count table, for InterceptorsCount levels; a ship with a valid
	/// InterceptorsCount specification but no row here throws.
	/// </summary>
	private Dictionary<string, int[]> mInterceptorsCountSpecsFull = new Dictionary<string, int[]>()
	{ 
		{"Repulse", new int[] {2, 3}},
		{"Hipper", new int[] {2, 3}},
		{"Brooklyn", new int [] {2, 3, 4}},
		{"Atago", new int [] {2, 3, 4}},
		{"Fuso", new int [] {3, 4, 5}},
		{"Nagato", new int [] {3, 4, 5}},
		{"Kongo", new int [] {3, 4, 5, 6}},
		{"Dunkerque", new int [] {3, 4, 5}},
		{"Scharnhrst", new int [] {1, 2, 3}},
		{"Tirpitz", new int [] {2, 3, 4, 5}},
		{"Bismarck", new int [] {2, 3, 4, 5}},
		{"SouthDakota", new int [] {2, 3, 4, 5}},
		{"Yamato", new int [] {2, 3, 4, 5, 6}},
		{"Musashi", new int [] {2, 3, 4, 5, 6}},
		{"Iowa", new int [] {2, 3, 4, 5}},
		{"Missouri", new int [] {2, 3, 4, 5, 6}},
		{"Montana", new int [] {2, 3, 4, 5, 6}}
	};
	/// <summary>
	/// Also read by InitShellsPrice, which prices shells from the ratio of these two columns.
	/// </summary>
	private Dictionary<string, int[]> mMainGuns = new Dictionary<string, int[]>()
	{ // HP per shell and OneShellReloadTime in seconds
		{"Type1936ClassDestroyer", new int[] {3232, 4}},
		{"Fletcher", new int[] {4170, 5}},
		{"Yukikaze", new int[] {6832, 6}},
		{"Leningrad", new int[] {4057, 4}},
		{"Mahan", new int[] {4620, 5}},
		{"Shimakaze", new int[] {9120, 7}},
		{"Repulse", new int[] {10575, 9}},
		{"Deutschland", new int[] {14137, 10}},
		{"Hipper", new int[] {14355, 9}},
		{"Brooklyn", new int[] {21922, 13}},
		{"SanDiego", new int[] {19785, 10}},
		{"Atago", new int[] {24930, 13}},
		{"DesMoines", new int[] {21285, 13}},
		{"Majestic", new int[] {10725, 10}},
		{"RoyalSovereign", new int[] {10275, 11}},
		{"Arkansas", new int[] {15892, 12}},
		{"Texas", new int[] {16635, 12}},
		{"Grosser", new int[] {20895, 14}},
		{"Dunkerque", new int[] {25050, 17}},
		{"Rodney", new int[] {26400, 17}},
		{"Fuso", new int[] {29550, 17}},
		{"Nagato", new int[] {30075, 17}},
		{"Kongo", new int[] {32400, 17}},
		{"Scharnhrst", new int[] {24615, 15}},
		{"Tirpitz", new int[] {33097, 16}},
		{"Bismarck", new int[] {32272, 16}},
		{"SouthDakota", new int[] {28327, 15}},
		{"Yamato", new int[] {40087, 19}},
		{"Musashi", new int[] {39487, 19}},
		{"NewJersey", new int[] {37237, 19}},
		{"Iowa", new int[] {36337, 19}},
		{"Missouri", new int[] {39337, 19}},
		{"Montana", new int[] {41385, 19}}
	};
	/// <summary>
	/// Read only for options of type AntiShip; each column gets its own per-level growth in
	/// InitAntiShipGuns.
	/// </summary>
	private Dictionary<string, int[]> mAntiShipGuns = new Dictionary<string, int[]>()
	{ // HP per shell, Range(values), ReloadTime in seconds
		{"Repulse", new int[] {4830, 810, 8}},
		{"Deutschland", new int[] {5355, 820, 8}},
		{"Brooklyn", new int[] {6069, 860, 9}},
		{"DesMoines", new int[] {8469, 930, 11}},
		{"Akagi", new int[] {5610, 760, 9}},
		{"Kaga", new int[] {8010, 760, 9}},
		{"Hornet", new int[] {10080, 850, 12}},
		{"Enterprise", new int[] {6654, 785, 9}},
		{"GrafZeppelin", new int[] {9369, 950, 12}},
		{"Midway", new int[] {12969, 1060, 12}},
		{"Majestic", new int[] {8010, 760, 9}},
		{"RoyalSovereign", new int[] {5610, 760, 9}},
		{"Arkansas", new int[] {6357, 780, 9}},
		{"Texas", new int[] {6654, 785, 9}},
		{"Grosser", new int[] {6984, 800, 9}},
		{"Fuso", new int[] {7260, 830, 9}},
		{"Nagato", new int[] {7920, 850, 9}},
		{"Kongo", new int[] {7530, 860, 9}},
		{"Dunkerque", new int[] {5454, 1120, 12}},
		{"Rodney", new int[] {7554, 1020, 12}},
		{"Scharnhrst", new int[] {9546, 930, 12}},
		{"Tirpitz", new int[] {9438, 960, 12}},
		{"Bismarck", new int[] {9369, 950, 12}},
		{"SouthDakota", new int[] {9831, 930, 11}},
		{"NewJersey", new int[] {9933, 1000, 11}},
		{"Iowa", new int[] {10026, 990, 11}},
		{"Missouri", new int[] {10281, 1050, 11}},
		{"Montana", new int[] {10881, 1070, 11}}
	};
	/// <summary>
	/// Multiplies every anti-aircraft table entry before the per-position bonus, so a row value of
	/// 86 starts at 344.
	/// </summary>
	private float mAntiAircraftGunsDamageMultiplier = 4.0f;
	/// <summary>
	/// Positional: entry N feeds the Nth anti-aircraft slot of the ship, so a row must hold at
	/// least as many entries as the ship has anti-aircraft slots.
	/// </summary>
	private Dictionary<string, int[]> mAntiAircraftGuns = new Dictionary<string, int[]>()
	{ // HP per shell for every gun type
		{"Type1936ClassDestroyer", new int[] {82, 52}},
		{"Fletcher", new int[] {86, 62}},
		{"Yukikaze", new int[] {82, 84}},
		{"Leningrad", new int[] {121, 56}},
		{"Mahan", new int[] {91, 76}},
		{"Shimakaze", new int[] {82, 75}},
		{"Repulse", new int[] {57, 92}},
		{"Deutschland", new int[] {59, 91}},
		{"Hipper", new int[] {88, 44, 28}},
		{"Brooklyn", new int[] {177}},
		{"SanDiego", new int[] {116, 56}},
		{"Atago", new int[] {90, 71}},
		{"DesMoines", new int[] {120, 50}},
		{"Sangamon", new int[] {68, 88}},
		{"Akagi", new int[] {145}},
		{"Kaga", new int[] {42, 68, 75}},
		{"Hornet", new int[] {156, 41}},
		{"Enterprise", new int[] {78, 72}},
		{"GrafZeppelin", new int[] {77, 63, 47}},
		{"Midway", new int[] {160, 98}},
		{"Majestic", new int[] {131}},
		{"RoyalSovereign", new int[] {112, 39}},
		{"Arkansas", new int[] {145}},
		{"Texas", new int[] {127, 33}},
		{"Grosser", new int[] {132}},
		{"Dunkerque", new int[] {108, 81}},
		{"Rodney", new int[] {116, 60}},
		{"Fuso", new int[] {48, 70, 70}},
		{"Nagato", new int[] {85, 75}},
		{"Kongo", new int[] {90, 120}},
		{"Scharnhrst", new int[] {136, 46}},
		{"Tirpitz", new int[] {120, 67}},
		{"Bismarck", new int[] {115, 63}},
		{"SouthDakota", new int[] {106, 110}},
		{"Yamato", new int[] {97, 32, 32, 41}},
		{"Musashi", new int[] {80, 92, 32}},
		{"NewJersey", new int[] {95}},
		{"Iowa", new int[] {168}},
		{"Missouri", new int[] {155, 41}},
		{"Montana", new int[] {175, 81}}
	};
	/// <summary>
	/// Columns as read by InitTorpedoes: damage, speed, rounds and reload time.
	/// </summary>
	private Dictionary<string, int[]> mTorpedoes = new Dictionary<string, int[]>()
	{
		{"Type1936ClassDestroyer", new int[] {8923, 57, 6, 76}},
		{"Fletcher", new int[] {9787, 57, 7, 72}},
		{"Yukikaze", new int[] {10394, 60, 8, 65}},
		{"Leningrad", new int[] {11839, 68, 6, 68}},
		{"Mahan", new int[] {12775, 66, 6, 70}},
		{"Shimakaze", new int[] {8257, 60, 5, 75}},
		{"Repulse", new int[] {7784, 55, 5, 92}},
		{"Deutschland", new int[] {8612, 57, 6, 79}},
		{"Hipper", new int[] {9467, 57, 4, 75}},
		{"SanDiego", new int[] {10444, 58, 4, 86}},
		{"Atago", new int[] {12244, 61, 4, 80}},
		{"Scharnhrst", new int[] {8594, 57, 5, 80}},
		{"Tirpitz", new int[] {9494, 60, 5, 76}}
	};
	/// <summary>
	/// Only the two damage columns get the 15% per-position bonus; HP and reload start from the
	/// same row values for every option in a chain.
	/// </summary>
	private Dictionary<string, int[]> mCarrierWarplanes = new Dictionary<string, int[]>()
	{ // HP per warplane, torpedo damage, bomb damage and reload time
		{"Sangamon", new int[] {385, 13698, 26200, 16}},
		{"Akagi", new int[] {410, 14952, 27920, 15}},
		{"Kaga", new int[] {476, 19152, 32920, 13}},
		{"Hornet", new int[] {453, 18552, 31920, 13}},
		{"Enterprise", new int[] {433, 17220, 29010, 14}},
		{"GrafZeppelin", new int[] {482, 20034, 34990, 12}},
		{"Midway", new int[] {500, 21324, 35310, 11}}
	};
	/// <summary>
	/// Unlike the carrier table, all three columns get the 15% per-position bonus.
	/// </summary>
	private Dictionary<string, int[]> mInterceptorWarplanes = new Dictionary<string, int[]>()
	{ // HP per warplane, speed and damage
		{"Repulse", new int[] {390, 150, 120}},
		{"Hipper", new int[] {400, 175, 135}},
		{"Brooklyn", new int[] {405, 185, 150}},
		{"Atago", new int[] {420, 190, 150}},
		{"Dunkerque", new int[] {427, 175, 140}},
		{"Fuso", new int[] {410, 172, 140}},
		{"Nagato", new int[] {410, 175, 140}},
		{"Kongo", new int[] {420, 175, 140}},
		{"Scharnhrst", new int[] {415, 170, 140}},
		{"Tirpitz", new int[] {450, 180, 145}},
		{"Bismarck", new int[] {445, 180, 145}},
		{"SouthDakota", new int[] {460, 190, 160}},
		{"Yamato", new int[] {500, 200, 180}},
		{"Musashi", new int[] {510, 200, 180}},
		{"Iowa", new int[] {463, 190, 160}},
		{"Missouri", new int[] {482, 190, 175}},
		{"Montana", new int[] {482, 190, 175}}
	};

	// Constructors -------------------------------------------------
	public ShipsPowerBalancing()
	{
	}

	// Protected, internal methods ----------------------------------
	private void Start()
	{
		// On mobile the method reports through CSLog and returns, so neither balancing nor the
		// three setters run there.
		if(Application.isMobilePlatform)
		{
			CSLog.ThrowException("ShipsPowerBalancing on mobile");
			return;
		}

		// Balancing finishes for all ships before any setter is created.
		BallanceShips();

		Instantiate(mShipFlagSetter);
		Instantiate(mShipSignalsSetter);
		Instantiate(mShipCamoSetter);
	}

	// Private methods ----------------------------------------------
	private void BallanceShips()
	{
		ShipsData shipsData = ShipsData.Instance;
		for(int i = 0; i < Ships.sShipsName.Length; ++i)
		{
			string shipName = Ships.sShipsName[i];
			ShipData shipData = ShipsData.Instance.GetShipData(shipName);

			InitRentingPrices(shipData);
			InitShellsPrice(shipData);
			// With 1% growth and 0.2 level importance, a start of 74600 gives 74600, 75346 and
			// 76241 after truncation; each level price starts at 1.7% of the universal price and
			// grows 15% per level.
			InitSpecification(shipData, ShipSpecificationType.HP, mHPSpecs, 12, 15,
			                  0.2f, 0.01f, 1.15f, 0.017f);
			InitSpecification(shipData, ShipSpecificationType.Speed, mSpeedSpecs, 12, 15,
			                  0.1f, 0.01f, 1.153f, 0.017f);
			// Turn uses level importance 0.1 with the clamped step of -1, so a start of 22 gives
			// 22, 21, then 19 (from 19.9 after truncation).
			InitSpecification(shipData, ShipSpecificationType.Turn, mTurnSpecs, 6, 6,
			                  0.1f, -0.01f, 1.19f, 0.03f);
			InitSpecification(shipData, ShipSpecificationType.Radar, mRadarSpecs, 1, 1,
			                  0.1f, -0.01f, 1.1f, 0.017f);

			// The count ladders are rebuilt only when the ship's specification is valid, which is
			// also the only case where the ship's name must appear in the matching count table.
			if(shipData.IsValidSpecification(ShipSpecificationType.InterceptorsCount))
			{
				CopySpecification(shipData, ShipSpecificationType.InterceptorsCount, mInterceptorsCountSpecsFull,
				                  1.5f, 0.03f);
			}
			if(shipData.IsValidSpecification(ShipSpecificationType.CarrierWarplanesCount))
			{
				CopySpecification(shipData, ShipSpecificationType.CarrierWarplanesCount, mCarrierWarplanesCountSpecsFull,
				                  1.4f, 0.02f);
			}

			InitMainGuns(shipData);
			InitAntiShipGuns(shipData);
			InitAntiAircraftGuns(shipData);
			InitTorpedoes(shipData);
			InitCarrierWarplane(shipData);
			InitInterceptors(shipData);
			// Runs last but reads only mHPSpecs, none of the values written above.
			InitBallancingPower(shipData);
		}
	}
	private void InitRentingPrices(ShipData shipData)
	{
		Price price1Day = shipData.GetRentFor1DayPrice();
		Price price7Days = shipData.GetRentFor7DaysPrice();
		Price price30Days = shipData.GetRentFor30DaysPrice();

		// Premium ships cannot be rented for dollars or gold: all three rents become zero-valued
		// premium-currency prices.
		if(shipData.IsPremium())
		{
			price1Day.SetCurrency(PriceCurrency.Premium);
			price7Days.SetCurrency(PriceCurrency.Premium);
			price30Days.SetCurrency(PriceCurrency.Premium);
			
			price1Day.SetValue(0);
			price7Days.SetValue(0);
			price30Days.SetValue(0);
		}
		else
		{
			float price = shipData.GetPurchasePrice().GetValue();
			
			price1Day.SetCurrency(PriceCurrency.Dollars);
			price7Days.SetCurrency(PriceCurrency.Dollars);
			price30Days.SetCurrency(PriceCurrency.Gold);
			
			// Rents use the raw purchase price, not GetUniversalPrice: a price of 100000 gives
			// 7000 and 30000 dollars for 1 and 7 days and 30 gold for 30 days, each truncated and
			// then passed to MyMath.NextDivisible with steps 50, 50 and 5.
			price1Day.SetValue(MyMath.NextDivisible((int)(price * 0.07f), 50));
			price7Days.SetValue(MyMath.NextDivisible((int)(price * 0.3f), 50));
			price30Days.SetValue(MyMath.NextDivisible((int)(price * 0.6f / 2000.0f), 5));
		}
	}
	/// <summary>
	/// Shell prices follow the main gun's damage per second of reload: a row of 4170 and 5 gives
	/// 834, so armor-piercing costs 133 and high-explosive 183 dollars after truncation. Ships with
	/// no main gun slot get 0 for both and need no mMainGuns row.
	/// </summary>
	private void InitShellsPrice(ShipData shipData)
	{
		if(shipData.WeaponClassOptionsCount(ShipWeaponType.MainGun) > 0)
		{
			int shellHP = mMainGuns[shipData.GetName()][0];
			int shellReloadSeconds = mMainGuns[shipData.GetName()][1];
			float shellRate = (float)shellHP / (float)shellReloadSeconds;
			
			shipData.SetShellDollarsPrice(ShellType.ArmorPiercing, (int)(shellRate * 0.16f));
			shipData.SetShellDollarsPrice(ShellType.HiExplosive, (int)(shellRate * 0.22f));
		}
		else
		{
			shipData.SetShellDollarsPrice(ShellType.ArmorPiercing, 0);
			shipData.SetShellDollarsPrice(ShellType.HiExplosive, 0);
		}
	}
	/// <summary>
	/// Rebuilds one specification ladder with as many levels as it held before Clear, since the
	/// count is read first. Each step adds valueDelta times (1 + i × levelImportance) and values
	/// are stored truncated to int, while prices start at priceScale times the universal price and
	/// multiply by priceGrowth per level.
	/// </summary>
	private void InitSpecification(ShipData shipData, ShipSpecificationType specification, Dictionary<string, int> startData,
	                               int minLevels, int maxLevels,
	                               float levelImportance,
	                               float valueGrowth, float priceGrowth,
	                               float priceScale)
	{
		ShipSpecification specificationType = shipData.GetSpecification(specification);
		int levels = specificationType.LevelsCount();
		specificationType.Clear();
		
		float value = startData[shipData.GetName()];
		float valueDelta = value * valueGrowth;
		float price = GetUniversalPrice(shipData) * priceScale;
		
		// Without this, a step under 1 in size could repeat the same int value across levels, so
		// it is logged and forced to 1 or -1 by sign; an exact zero step takes the negative branch
		// and becomes -1.
		if(Mathf.Abs(valueDelta) < 1.0f)
		{
			CSLog.LogWarning("Growth less than 1:" + valueDelta + ",  " + specification + ",  " + shipData.GetName());
			if(valueDelta > 0)
			{
				valueDelta = 1.0f;
			}
			else
			{
				valueDelta = -1.0f;
			}
		}

		for(int i = 0; i < levels; ++i)
		{
			Price specificationLevelPrice = new Price();
			specificationLevelPrice.SetCurrency(PriceCurrency.Dollars);
			// Each level price is rounded, then passed to MyMath.NextDivisible with 50.
			specificationLevelPrice.SetValue(MyMath.NextDivisible(Mathf.RoundToInt(price), 50));
			
			ShipSpecificationLevel specificationLevel = new ShipSpecificationLevel();
			specificationLevel.SetValue((int)value);
			specificationLevel.SetPrice(specificationLevelPrice);
			specificationType.AddLevel(specificationLevel);

			// The step grows with the index: with valueDelta 746 and importance 0.2, step i adds
			// 746 + 149.2 × i.
			value += valueDelta + valueDelta * i * levelImportance;
			price *= priceGrowth;
		}
	}
	/// <summary>
	/// Builds levels straight from the table array, so the level count equals the array length.
	/// Example: priceScale 0.03 on a universal price of 1000000 gives 30000, then 45000 and 67500
	/// with growth 1.5, each before NextDivisible.
	/// </summary>
	private void CopySpecification(ShipData shipData, ShipSpecificationType specification, Dictionary<string, int[]> specs,
	                               float priceGrowth, float priceScale)
	{
		ShipSpecification specificationType = shipData.GetSpecification(specification);
		specificationType.Clear();
		
		float price = GetUniversalPrice(shipData) * priceScale;
		int[] values = specs[shipData.GetName()];
		
		for(int i = 0; i < values.Length; ++i)
		{
			Price specificationLevelPrice = new Price();
			specificationLevelPrice.SetCurrency(PriceCurrency.Dollars);
			specificationLevelPrice.SetValue(MyMath.NextDivisible(Mathf.RoundToInt(price), 50));
			
			ShipSpecificationLevel specificationLevel = new ShipSpecificationLevel();
			specificationLevel.SetValue(values[i]);
			specificationLevel.SetPrice(specificationLevelPrice);
			specificationType.AddLevel(specificationLevel);
			
			price *= priceGrowth;
		}
	}
	/// <summary>
	/// Expresses the ship's HP start value as a percentage of Yamato's, rounded: 74600 / 202550 ×
	/// 100 is about 36.8, giving 37.
	/// </summary>
	private void InitBallancingPower(ShipData shipData)
	{
		int goldHP = mHPSpecs["Yamato"];
		int shipHP = mHPSpecs[shipData.GetName()];
		int ballancerPower = Mathf.RoundToInt((float)shipHP / (float)goldHP * 100.0f);

		shipData.SetBallancerPower(ballancerPower);
	}
	/// <summary>
	/// For each main gun slot, walks its option chain from GetFirstOption through GetNextOption
	/// until null; minGunTypeLevel is the option's position in the chain, 0 for the first. Every
	/// option reads the same ship row and keeps its own current level count.
	/// </summary>
	private void InitMainGuns(ShipData shipData)
	{
		int universalPrice = GetUniversalPrice(shipData);

		for(int j = 0; j < shipData.WeaponClassOptionsCount(ShipWeaponType.MainGun); ++j)
		{
			ShipWeaponClassOptions mainGunTurret = shipData.GetWeaponClassOptions(ShipWeaponType.MainGun, j);
			// The first option is used without a null check, so each slot needs at least one; an
			// option of another type in a main gun chain makes the cast throw
			// InvalidCastException.
			ShipMainGunData mainGunType = (ShipMainGunData)mainGunTurret.GetFirstOption();
			int minGunTypeLevel = 0;
			
			do
			{
				int maxGunLevels = mainGunType.LevelsCount();
				mainGunType.Clear();
				
				int[] values = mMainGuns[shipData.GetName()];
				float damage = values[0];
				float reloadTime = values[1];
				
				float price = universalPrice * 0.017f;
				
				// Later options get 15% more base damage per position before the option's own
				// multiplier: a 4170 row becomes 4795.5 at position 1.
				damage += damage * 0.15f * minGunTypeLevel;
				damage *= mainGunType.GetDamageMultiplier();
				float damageDelta1 = damage;
				float reloadTimeDelta = reloadTime;

				for(int i = 0; i < maxGunLevels; ++i)
				{
					Price gunLevelPrice = new Price();
					gunLevelPrice.SetCurrency(PriceCurrency.Dollars);
					
					// Level 0 is free for options purchased by default; otherwise it costs
					// universalPrice × (0.15 + (position − 1) × 0.05), that is 10%, 15% and 20% at
					// positions 0, 1 and 2.
					if(i == 0)
					{
						if(mainGunType.IsPurchasedByDefault())
						{
							gunLevelPrice.SetValue(0);
						}
						else
						{
							gunLevelPrice.SetValue(Mathf.RoundToInt(universalPrice * (0.15f + (minGunTypeLevel - 1) * 0.05f)));
						}
					}
					else
					{
						gunLevelPrice.SetValue(Mathf.RoundToInt(price));
					}

					ShipMainGunLevel gunLevel = new ShipMainGunLevel();
					gunLevel.SetDamage(Mathf.RoundToInt(damage));
					gunLevel.SetReloadTime(Mathf.RoundToInt(reloadTime));
					gunLevel.SetPrice(gunLevelPrice);
					mainGunType.AddLevel(gunLevel);

					// price is multiplied only after index 1 or later is built, so level 1 costs
					// exactly 1.7% of the universal price and level i ≥ 1 costs that times
					// 1.1^(i−1).
					if(i > 0)
					{
						price *= 1.1f;
					}
					// Damage gains 1% of the base plus 0.3% × i per step: a base of 4170 gives
					// 4170, 4212 and 4266 after rounding. Reload falls by 2% of its base per level
					// and is floored at 2 seconds.
					damage += damageDelta1 * 0.01f + damageDelta1 * i * 0.003f;
					reloadTime -= reloadTimeDelta * 0.02f;
					if(reloadTime < 2.0f)
					{
						reloadTime = 2.0f;
					}
				}

				minGunTypeLevel++;
				mainGunType = (ShipMainGunData)mainGunTurret.GetNextOption(mainGunType.GetName());
			}
			while(mainGunType != null);
		}
	}
	/// <summary>
	/// Same chain walk as InitMainGuns, but only AntiShip options are rebuilt and only they advance
	/// minGunTypeLevel, so the position counts anti-ship options alone and other types in the chain
	/// are left untouched here.
	/// </summary>
	private void InitAntiShipGuns(ShipData shipData)
	{
		int universalPrice = GetUniversalPrice(shipData);

		for(int j = 0; j < shipData.WeaponClassOptionsCount(ShipWeaponType.SecondGun); ++j)
		{
			ShipWeaponClassOptions secondGunTurret = shipData.GetWeaponClassOptions(ShipWeaponType.SecondGun, j);
			ShipSecondGunData secondGunType = (ShipSecondGunData)secondGunTurret.GetFirstOption();
			int minGunTypeLevel = 0;
			
			do
			{
				if(secondGunType.GetGunType() == ShipSecondGunType.AntiShip)
				{
					int maxGunLevels = secondGunType.LevelsCount();
					secondGunType.Clear();
					
					int[] values = mAntiShipGuns[shipData.GetName()];
					float damage = values[0];
					float range = values[1];
					float reloadTime = values[2];
					
					float price = universalPrice * 0.014f;
					
					damage += damage * 0.15f * minGunTypeLevel;
					damage *= secondGunType.GetDamageMultiplier();
					float damageDelta1 = damage;
					float rangeDelta = range;
					float reloadTimeDelta = reloadTime;
					
					for(int i = 0; i < maxGunLevels; ++i)
					{
						Price gunLevelPrice = new Price();
						gunLevelPrice.SetCurrency(PriceCurrency.Dollars);

						if(i == 0)
						{
							if(secondGunType.IsPurchasedByDefault())
							{
								gunLevelPrice.SetValue(0);
							}
							else
							{
								// A non-default option's level 0 therefore costs 4.5%, 9.5% or
								// 14.5% of the universal price at positions 0, 1 and 2; later
								// levels start at 1.4% and grow 6% each.
								gunLevelPrice.SetValue(Mathf.RoundToInt(universalPrice * (0.095f + (minGunTypeLevel - 1) * 0.05f)));
							}
						}
						else
						{
							gunLevelPrice.SetValue(Mathf.RoundToInt(price));
						}

						ShipSecondGunLevel gunLevel = new ShipSecondGunLevel();
						gunLevel.SetDamage(Mathf.RoundToInt(damage));
						gunLevel.SetRange(Mathf.RoundToInt(range));
						gunLevel.SetReloadTime(Mathf.RoundToInt(reloadTime));
						gunLevel.SetPrice(gunLevelPrice);
						secondGunType.AddLevel(gunLevel);
						
						if(i > 0)
						{
							price *= 1.06f;
						}
						// Damage and range gain 1% of base plus 0.15% × i per step; reload drops
						// 2.5% of base per level with a 5 second floor, so a 12 second base
						// reaches 11.1 by index 3, rounding to 11.
						damage += damageDelta1 * 0.01f + damageDelta1 * i * 0.0015f;
						range += rangeDelta * 0.01f + rangeDelta * i * 0.0015f;
						reloadTime -= reloadTimeDelta * 0.025f;
						if(reloadTime < 5.0f)
						{
							reloadTime = 5.0f;
						}
					}
					minGunTypeLevel++;
				}
				
				secondGunType = (ShipSecondGunData)secondGunTurret.GetNextOption(secondGunType.GetName());
			}
			while(secondGunType != null);
		}
	}
	/// <summary>
	/// Rebuilds every AntiAircraft option of every secondary slot; damage comes from the slot's
	/// positional entry times mAntiAircraftGunsDamageMultiplier plus 10% per anti-aircraft
	/// position, and range and reload are written as 0.
	/// </summary>
	private void InitAntiAircraftGuns(ShipData shipData)
	{
		int universalPrice = GetUniversalPrice(shipData);
		
		// This counts anti-aircraft turret slots so that the Nth slot reads the Nth entry of the
		// ship's mAntiAircraftGuns row. The count rises once per slot, at the first
		// anti-aircraft option in its chain. A ship with more anti-aircraft slots than entries throws
		// IndexOutOfRangeException.
		int antiAircraftGunIndex = -1;
		for(int j = 0; j < shipData.WeaponClassOptionsCount(ShipWeaponType.SecondGun); ++j)
		{
			ShipWeaponClassOptions secondGunTurret = shipData.GetWeaponClassOptions(ShipWeaponType.SecondGun, j);
			ShipSecondGunData secondGunType = (ShipSecondGunData)secondGunTurret.GetFirstOption();
			bool antiAircraftSlotCounted = false;
			int minGunTypeLevel = 0;
			
			do
			{
				if(secondGunType.GetGunType() == ShipSecondGunType.AntiAircraft)
				{
					int maxGunLevels = secondGunType.LevelsCount();
					secondGunType.Clear();
					
					if(!antiAircraftSlotCounted)
					{
						antiAircraftGunIndex++;
						antiAircraftSlotCounted = true;
					}
					int[] values = mAntiAircraftGuns[shipData.GetName()];
					float damage = values[antiAircraftGunIndex] * mAntiAircraftGunsDamageMultiplier;
					// For example, entry 86 at position 1 gives 344 + 34.4 = 378.4, stored as 378
					// for level 0.
					damage += damage * 0.1f * minGunTypeLevel;
					float damageDelta = damage;
					
					float price = universalPrice * 0.011f;
					
					for(int i = 0; i < maxGunLevels; ++i)
					{
						Price gunLevelPrice = new Price();
						gunLevelPrice.SetCurrency(PriceCurrency.Dollars);

						if(i == 0)
						{
							if(secondGunType.IsPurchasedByDefault())
							{
								gunLevelPrice.SetValue(0);
							}
							else
							{
								// A non-default option's level 0 costs 3%, 8% or 13% of the
								// universal price at positions 0, 1 and 2; later levels start at
								// 1.1% and grow 8% each.
								gunLevelPrice.SetValue(Mathf.RoundToInt(universalPrice * (0.08f + (minGunTypeLevel - 1) * 0.05f)));
							}
						}
						else
						{
							gunLevelPrice.SetValue(Mathf.RoundToInt(price));
						}

						ShipSecondGunLevel gunLevel = new ShipSecondGunLevel();
						gunLevel.SetDamage(Mathf.RoundToInt(damage));
						gunLevel.SetRange(0);
						gunLevel.SetReloadTime(0);
						gunLevel.SetPrice(gunLevelPrice);
						secondGunType.AddLevel(gunLevel);
						
						if(i > 0)
						{
							price *= 1.08f;
						}
						// Step i adds 1% plus 0.28% × i of the level-0 damage.
						damage += damageDelta * 0.01f + damageDelta * i *0.0028f;
					}
					minGunTypeLevel++;
				}
				
				secondGunType = (ShipSecondGunData)secondGunTurret.GetNextOption(secondGunType.GetName());
			}
			while(secondGunType != null);
		}
	}
	/// <summary>
	/// Same chain walk as InitMainGuns over torpedo slots; torpedo damage gets the 15% per-position
	/// bonus but no per-option multiplier.
	/// </summary>
	private void InitTorpedoes(ShipData shipData)
	{
		int universalPrice = GetUniversalPrice(shipData);
		
		for(int j = 0; j < shipData.WeaponClassOptionsCount(ShipWeaponType.Torpedo); ++j)
		{
			ShipWeaponClassOptions torpedoTurret = shipData.GetWeaponClassOptions(ShipWeaponType.Torpedo, j);
			ShipTorpedoData torpedoType = (ShipTorpedoData)torpedoTurret.GetFirstOption();
			int minGunTypeLevel = 0;
			
			do
			{
				int maxGunLevels = torpedoType.LevelsCount();
				torpedoType.Clear();
				
				int[] values = mTorpedoes[shipData.GetName()];
				float damage = values[0];
				float speed = values[1];
				float rounds = values[2];
				float reloadTime = values[3];
				
				float price = universalPrice * 0.015f;
				
				damage += damage * 0.15f * minGunTypeLevel;
				float damageDelta1 = damage;
				float speedDelta = speed;
				float roundsDelta = rounds;
				float reloadTimeDelta = reloadTime;

				for(int i = 0; i < maxGunLevels; ++i)
				{
					Price torpedoLevelPrice = new Price();
					torpedoLevelPrice.SetCurrency(PriceCurrency.Dollars);
					
					if(i == 0)
					{
						if(torpedoType.IsPurchasedByDefault())
						{
							torpedoLevelPrice.SetValue(0);
						}
						else
						{
							// A non-default option's level 0 costs 9%, 14% or 19% of the universal
							// price at positions 0, 1 and 2; the carrier and interceptor builders
							// use the same rates.
							torpedoLevelPrice.SetValue(Mathf.RoundToInt(universalPrice * (0.14f + (minGunTypeLevel - 1) * 0.05f)));
						}
					}
					else
					{
						torpedoLevelPrice.SetValue(Mathf.RoundToInt(price));
					}

					ShipTorpedoLevel torpedoLevel = new ShipTorpedoLevel();
					torpedoLevel.SetDamage(Mathf.RoundToInt(damage));
					torpedoLevel.SetSpeed(Mathf.RoundToInt(speed));
					torpedoLevel.SetRounds(Mathf.RoundToInt(rounds));
					torpedoLevel.SetReloadTime(Mathf.RoundToInt(reloadTime));
					torpedoLevel.SetPrice(torpedoLevelPrice);
					torpedoType.AddLevel(torpedoLevel);
					
					if(i > 0)
					{
						price *= 1.1f;
					}
					damage += damageDelta1 * 0.01f + damageDelta1 * i * 0.0028f;
					speed += speedDelta * 0.01f + speedDelta * i * 0.001f;
					// Rounds grow slowly: a base of 6 is 6.42 at index 5, still rounding to 6, and
					// 6.54 at index 6, the first level to round to 7.
					rounds += roundsDelta * 0.01f + roundsDelta * i * 0.002f;
					// Reload drops 2% of its base per level with a 2 second floor; speed gains 1%
					// plus 0.1% × i of its base per step.
					reloadTime -= reloadTimeDelta * 0.02f;
					if(reloadTime < 2.0f)
					{
						reloadTime = 2.0f;
					}
				}
				
				minGunTypeLevel++;
				torpedoType = (ShipTorpedoData)torpedoTurret.GetNextOption(torpedoType.GetName());
			}
			while(torpedoType != null);
		}
	}
	/// <summary>
	/// Same chain walk over carrier warplane slots; only torpedo and bomb damage get the
	/// per-position bonus.
	/// </summary>
	private void InitCarrierWarplane(ShipData shipData)
	{
		int universalPrice = GetUniversalPrice(shipData);
		
		for(int j = 0; j < shipData.WeaponClassOptionsCount(ShipWeaponType.CarrierWarplane); ++j)
		{
			ShipWeaponClassOptions carrierWarplanesTurret = shipData.GetWeaponClassOptions(ShipWeaponType.CarrierWarplane, j);
			ShipCarrierWarplaneData carrierWarplaneType = (ShipCarrierWarplaneData)carrierWarplanesTurret.GetFirstOption();
			int minGunTypeLevel = 0;
			
			do
			{
				int maxGunLevels = carrierWarplaneType.LevelsCount();
				carrierWarplaneType.Clear();
				
				int[] values = mCarrierWarplanes[shipData.GetName()];
				float hp = values[0];
				float torpedoDamage = values[1];
				float bombDamage = values[2];
				float reloadTime = values[3];
				
				float price = universalPrice * 0.015f;
				
				torpedoDamage += torpedoDamage * 0.15f * minGunTypeLevel;
				bombDamage += bombDamage * 0.15f * minGunTypeLevel;
				float hpDelta = hp;
				float torpedoDamageDelta = torpedoDamage;
				float bombDamageDelta = bombDamage;
				float reloadTimeDelta = reloadTime;
				
				for(int i = 0; i < maxGunLevels; ++i)
				{
					Price warplaneLevelPrice = new Price();
					warplaneLevelPrice.SetCurrency(PriceCurrency.Dollars);
					
					if(i == 0)
					{
						if(carrierWarplaneType.IsPurchasedByDefault())
						{
							warplaneLevelPrice.SetValue(0);
						}
						else
						{
							warplaneLevelPrice.SetValue(Mathf.RoundToInt(universalPrice * (0.14f + (minGunTypeLevel - 1) * 0.05f)));
						}
					}
					else
					{
						warplaneLevelPrice.SetValue(Mathf.RoundToInt(price));
					}
					
					ShipCarrierWarplaneLevel warplaneLevel = new ShipCarrierWarplaneLevel();
					warplaneLevel.SetHP(Mathf.RoundToInt(hp));
					warplaneLevel.SetTorpedoDamage(Mathf.RoundToInt(torpedoDamage));
					warplaneLevel.SetBombDamage(Mathf.RoundToInt(bombDamage));
					warplaneLevel.SetReloadTime(Mathf.RoundToInt(reloadTime));
					warplaneLevel.SetPrice(warplaneLevelPrice);
					carrierWarplaneType.AddLevel(warplaneLevel);

					if(i > 0)
					{
						price *= 1.1f;
					}
					// HP gains 1% plus 0.28% × i of its base per step, both damages 1% plus 0.1% ×
					// i; reload drops 2% of base per level with an 8 second floor.
					hp += hpDelta * 0.01f + hpDelta * i * 0.0028f;
					torpedoDamage += torpedoDamageDelta * 0.01f + torpedoDamageDelta * i * 0.001f;
					bombDamage += bombDamageDelta * 0.01f + bombDamageDelta * i * 0.001f;
					reloadTime -= reloadTimeDelta * 0.02f;
					if(reloadTime < 8.0f)
					{
						reloadTime = 8.0f;
					}
				}

				minGunTypeLevel++;
				carrierWarplaneType = (ShipCarrierWarplaneData)carrierWarplanesTurret.GetNextOption(carrierWarplaneType.GetName());
			}
			while(carrierWarplaneType != null);
		}
	}
	/// <summary>
	/// Same chain walk over interceptor slots; HP, speed and damage all start 15% higher per chain
	/// position, and no reload time is set.
	/// </summary>
	private void InitInterceptors(ShipData shipData)
	{
		int universalPrice = GetUniversalPrice(shipData);

		for(int j = 0; j < shipData.WeaponClassOptionsCount(ShipWeaponType.Interceptor); ++j)
		{
			ShipWeaponClassOptions interceptorsTurret = shipData.GetWeaponClassOptions(ShipWeaponType.Interceptor, j);
			ShipInterceptorData interceptorType = (ShipInterceptorData)interceptorsTurret.GetFirstOption();
			int minGunTypeLevel = 0;
			
			do
			{
				int maxGunLevels = interceptorType.LevelsCount();
				interceptorType.Clear();
				
				int[] values = mInterceptorWarplanes[shipData.GetName()];
				float hp = values[0];
				float speed = values[1];
				float damage = values[2];
				
				float price = universalPrice * 0.015f;
				
				hp += hp * 0.15f * minGunTypeLevel;
				speed += speed * 0.15f * minGunTypeLevel;
				damage += damage * 0.15f * minGunTypeLevel;
				float hpDelta = hp;
				float speedDelta = speed;
				float damageDelta = damage;

				for(int i = 0; i < maxGunLevels; ++i)
				{
					Price interceptorLevelPrice = new Price();
					interceptorLevelPrice.SetCurrency(PriceCurrency.Dollars);
					
					if(i == 0)
					{
						if(interceptorType.IsPurchasedByDefault())
						{
							interceptorLevelPrice.SetValue(0);
						}
						else
						{
							interceptorLevelPrice.SetValue(Mathf.RoundToInt(universalPrice * (0.14f + (minGunTypeLevel - 1) * 0.05f)));
						}
					}
					else
					{
						interceptorLevelPrice.SetValue(Mathf.RoundToInt(price));
					}
					
					ShipInterceptorLevel interceptorLevel = new ShipInterceptorLevel();
					interceptorLevel.SetHP(Mathf.RoundToInt(hp));
					interceptorLevel.SetSpeed(Mathf.RoundToInt(speed));
					interceptorLevel.SetDamage(Mathf.RoundToInt(damage));
					interceptorLevel.SetPrice(interceptorLevelPrice);
					interceptorType.AddLevel(interceptorLevel);
					
					if(i > 0)
					{
						price *= 1.1f;
					}
					// HP grows by 1% plus 0.28% × i, speed and damage by 1% plus 0.1% × i, each of
					// the position-adjusted base.
					hp += hpDelta * 0.01f + hpDelta * i * 0.0028f;
					speed += speedDelta * 0.01f + speedDelta * i * 0.001f;
					damage += damageDelta * 0.01f + damageDelta * i * 0.001f;
				}
				
				minGunTypeLevel++;
				interceptorType = (ShipInterceptorData)interceptorsTurret.GetNextOption(interceptorType.GetName());
			}
			while(interceptorType != null);
		}
	}
	/// <summary>
	/// Scale for all level prices: the purchase price, multiplied by 9000 and truncated for premium
	/// ships, so a premium price of 50 acts as 450000.
	/// </summary>
	private int GetUniversalPrice(ShipData shipData)
	{
		int universalPrice = shipData.GetPurchasePrice().GetValue();
		if(shipData.IsPremium())
		{
			universalPrice = (int)(universalPrice * 9000.0f);
		}

		return universalPrice;
	}
}
