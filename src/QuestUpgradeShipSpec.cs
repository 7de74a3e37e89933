/*
 * Quest to upgrade one specification of one purchased ship to a randomly chosen higher level.
 * Activate picks the ship and specification at random. It then saves the ship name, the
 * specification as its AsString text, the target level and the starting level; every other method
 * reads these back from SavedData. Levels are stored as 0-based indexes, and GetGoal and
 * GetAchieved add 1 for display.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using SmartLocalization;

public class QuestUpgradeShipSpec : QuestTypeBase
{
	public override string QuestName()
	{
		return "QuestUpgradeShipSpec";
	}

	public override string GetDescription(Color keyTextColor)
	{
		// Format arguments are the specification name, the ship's full name, the key color hex and
		// the 1-based goal level.
		return string.Format(LanguageManager.Instance.GetTextValue("QuestUpgradeShipSpec"),
							 GetSpecificationToUpgrade().GetTranslatedName(),
							 ShipsData.Instance.GetShipData(GetShipToUpgrade()).GetTranslatedFullName(),
							 Utils.ColorToRGBAHex(keyTextColor), GetGoal());
	}

	public override bool IsStillValid()
	{
		if (!SavedData.Instance.GetBool(SaveKeys.GetQuestUpgradeShipSpec_ActiveKey(), false))
		{
			return false;
		}

		string shipToUpgrade = SavedData.Instance.GetString(SaveKeys.GetQuestUpgradeShipSpec_ShipToUpgradeKey(), string.Empty);
		ShipSpecificationType specificationToUpgrade = ShipSpecificationMethods.FromString(SavedData.Instance.GetString(SaveKeys.GetQuestUpgradeShipSpec_SpecificationToUpgradeKey(), string.Empty));
		// A saved Radar specification makes the quest invalid.
		if (specificationToUpgrade == ShipSpecificationType.Radar)
		{
			return false;
		}

		int targetLevel = SavedData.Instance.GetInt(SaveKeys.GetQuestUpgradeShipSpec_TargetLevelKey(), 0);
		int levelOnStart = SavedData.Instance.GetInt(SaveKeys.GetQuestUpgradeShipSpec_LevelOnStartKey(), 0);

		ShipData shipData = ShipsData.Instance.GetShipData(shipToUpgrade);
		// Valid while the target is still an existing level index and the ship has not dropped
		// below its starting level.
		return targetLevel < shipData.GetSpecification(specificationToUpgrade).LevelsCount()
			   && levelOnStart <= PlayerShipsState.Instance.GetSpecificationLevelUnchecked(shipToUpgrade, specificationToUpgrade);
	}

	public override bool Activate()
	{
		List<string> purchasedShips = new List<string>();
		for (int i = 0; i < Ships.sShipsName.Length; ++i)
		{
			if (PlayerShipsState.Instance.IsPurchased(Ships.sShipsName[i]))
			{
				purchasedShips.Add(Ships.sShipsName[i]);
			}
		}
		if (purchasedShips.Count == 0)
		{
			return false;
		}
			
		// Shuffling both lists and taking the first workable pair picks a random ship and
		// specification in one pass.
		purchasedShips.Shuffle();
		List<ShipSpecificationType> specificationsTypes = ShipSpecificationMethods.GetAllSpecifications();
		specificationsTypes.Shuffle();
		for (int i = 0; i < purchasedShips.Count; ++i)
		{
			for (int j = 0; j < specificationsTypes.Count; ++j)
			{
				// Skips specifications that this ship does not have.
				if (ShipsData.Instance.GetShipData(purchasedShips[i]).IsValidSpecification(specificationsTypes[j]))
				{
					int maxLevel = ShipsData.Instance.GetShipData(purchasedShips[i]).GetSpecification(specificationsTypes[j]).LevelsCount();
					int currentLevel = PlayerShipsState.Instance.GetSpecificationLevelUnchecked(purchasedShips[i], specificationsTypes[j]);
					// Requires at least one level above the current one. With 5 levels, current
					// levels 0 to 3 qualify, and the target is drawn by MyMath.GetRandomInt
					// between current + 1 and 4.
					if (currentLevel < maxLevel - 1)
					{
						SavedData.Instance.SetBool(SaveKeys.GetQuestUpgradeShipSpec_ActiveKey(), true);
						SavedData.Instance.SetString(SaveKeys.GetQuestUpgradeShipSpec_ShipToUpgradeKey(), purchasedShips[i]);
						SavedData.Instance.SetString(SaveKeys.GetQuestUpgradeShipSpec_SpecificationToUpgradeKey(), specificationsTypes[j].AsString());
						SavedData.Instance.SetInt(SaveKeys.GetQuestUpgradeShipSpec_TargetLevelKey(), MyMath.GetRandomInt(currentLevel + 1, maxLevel - 1));
						// The starting level must be saved before CalculateRewards, which uses it
						// for the level delta.
						SavedData.Instance.SetInt(SaveKeys.GetQuestUpgradeShipSpec_LevelOnStartKey(), currentLevel);
						CalculateRewards();
						return true;
					}
				}
			}
		}
		// Reached when no purchased ship has a valid specification below its top level.
		return false;
	}

	public override void Delete()
	{
		SavedData.Instance.DeleteKey(SaveKeys.GetQuestUpgradeShipSpec_ActiveKey());
		SavedData.Instance.DeleteKey(SaveKeys.GetQuestUpgradeShipSpec_ShipToUpgradeKey());
		SavedData.Instance.DeleteKey(SaveKeys.GetQuestUpgradeShipSpec_SpecificationToUpgradeKey());
		SavedData.Instance.DeleteKey(SaveKeys.GetQuestUpgradeShipSpec_TargetLevelKey());
		SavedData.Instance.DeleteKey(SaveKeys.GetQuestUpgradeShipSpec_LevelOnStartKey());
	}

	public override int GetGoal()
	{
		// The saved target is a 0-based index, so target 4 shows as goal 5.
		return SavedData.Instance.GetInt(SaveKeys.GetQuestUpgradeShipSpec_TargetLevelKey(), 0) + 1;
	}

	public override int GetAchieved()
	{
		// Same +1 as GetGoal, so the two values compare directly.
		return PlayerShipsState.Instance.GetSpecificationLevelUnchecked(GetShipToUpgrade(), GetSpecificationToUpgrade()) + 1;
	}

	protected override void CalculateRewards()
	{
		mRewards.Clear();

		int deltaLevels = SavedData.Instance.GetInt(SaveKeys.GetQuestUpgradeShipSpec_TargetLevelKey(), 0)
						  - SavedData.Instance.GetInt(SaveKeys.GetQuestUpgradeShipSpec_LevelOnStartKey(), 0);

		// Gold grows with the number of levels asked for: start 2 and target 4 give 7 gold.
		mRewards.AddReward(new QuestReward(RewardType.Gold, 5 + deltaLevels));
	}

	public string GetShipToUpgrade()
	{
		return SavedData.Instance.GetString(SaveKeys.GetQuestUpgradeShipSpec_ShipToUpgradeKey(), string.Empty);
	}


	public ShipSpecificationType GetSpecificationToUpgrade()
	{
		// Reads the specification back through FromString, so it must have been saved with
		// AsString.
		return ShipSpecificationMethods.FromString(SavedData.Instance.GetString(SaveKeys.GetQuestUpgradeShipSpec_SpecificationToUpgradeKey(), string.Empty));
	}

}
