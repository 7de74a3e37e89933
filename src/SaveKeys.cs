/*
 * Returns the string keys under which SavedData stores persisted values, so every reader and
 * writer of a value asks this class rather than spelling the key itself. Fixed keys are plain
 * literals. Per-entity keys are built by joining a ship name, an option string, a class index or
 * an enum's AsString with a suffix naming the field. Saved values are found only by exact string,
 * so changing any returned text leaves values written under the old text unread.
 */
using System;

public class SaveKeys
{
    // System
    public static string GetSessionsCountKey()
    {
        return "SessionsCount";
    }

    /// <summary>
    /// Like every fixed key here, this takes no arguments and returns the same literal on each
    /// call.
    /// </summary>
    public static string GetLastGPSConnectionResultKey()
    {
        return "LastGPSConnectionResult";
    }

    public static string GetCurrentPortKey()
    {
        // A single key with no parameter, so only one current value is stored under it at a time.
        return "CurrentPort";
    }

    // Game data
    public static string GetPlayerNameKey()
    {
        return "PlayerName";
    }

    public static string GetInGameTimeElapsedKey()
    {
        return "InGameTimeElapsed";
    }

    public static string GetAdsDisabledKey()
    {
        return "AdsDisabled";
    }

    // Admiral skills
    public static string GetAdmiralSkillCurrentLevelKey(AdmiralSkillType skillType)
    {
        // Built from the skill's AsString, so IncreaseDollarReward gives
        // AdmiralSkillIncreaseDollarReward_CurrentLevel. Each of the four skill types gets its own
        // key, and an unknown type makes AsString report an error before any key is returned.
        return skillType.AsString() + "_CurrentLevel";
    }

    // Currency
    public static string GetGoldEarnedKey()
    {
        // Gold, dollars and platinum each keep an earned key and a spent key. This matches the
        // two-total layout Items uses, where the held count is earned minus spent.
        return "GoldEarned";
    }

    public static string GetGoldSpentKey()
    {
        return "GoldSpent";
    }

    public static string GetDollarsEarnedKey()
    {
        return "DollarsEarned";
    }

    public static string GetDollarsSpentKey()
    {
        return "DollarsSpent";
    }

    public static string GetPlatinumEarnedKey()
    {
        return "PlatinumEarned";
    }

    public static string GetPlatinumSpentKey()
    {
        return "PlatinumSpent";
    }

    public static string GetChestBonusKey()
    {
        // ChestBonus sits with the currency keys but is a single fixed key with no earned or spent
        // partner.
        return "ChestBonus";
    }
    
    public static string GetUnitsDestroyedKey()
    {
        return "UnitsDestroyed";
    }

    public static string GetRewardingAdsWatchedKey()
    {
        return "RewardingAdsWatched";
    }

    public static string GetFreeGoldLastTimeWatchedKey()
    {
        return "FreeGoldLastTimeWatched";
    }

    public static string GetChestsLastOpenKey()
    {
        // The stored literal is ChestLastOpen, singular, while the method name says Chests. Saved
        // data is keyed by the literal, so that text is what must stay stable.
        return "ChestLastOpen";
    }

    public static string GetPackagesStartTimeKey()
    {
        return "PackagesStartTime";
    }

    public static string GetBeginnerOfferDisabledKey()
    {
        return "BeginnerOfferDisabled";
    }

    public static string GetCaptainOfferEnabledKey()
    {
        // Beginner's key is named Disabled while the other offer keys are named Enabled, so code
        // reading them must keep each key's own sense.
        return "CaptainOfferEnabled";
    }

    public static string GetAdmiralOfferEnabledKey()
    {
        return "AdmiralOfferEnabled";
    }

    public static string GetFleetAdmiralOfferEnabledKey()
    {
        return "FleetAdmiralOfferEnabled";
    }

    public static string GetSupremeCommanderOfferEnabledKey()
    {
        return "SupremeCommanderOfferEnabled";
    }

    // Items
    public static string GetItemsEarnedKey(ItemType itemType)
    {
        // Item keys append _Earned to ItemType.AsString. Items reads this key as the earned total,
        // and its constructor also treats it as the marker that default counts were already
        // granted.
        return itemType.AsString() + "_Earned";
    }

    public static string GetItemsSpentKey(ItemType itemType)
    {
        // The _Spent partner of the key above. Items.ItemsCount subtracts this value from the
        // earned total, reading each with a default of 0.
        return itemType.AsString() + "_Spent";
    }

    // Progress
    public static string GetRankEarnedKey()
    {
        // Rank uses the same earned and spent pair of fixed keys as the currencies.
        return "RankEarned";
    }

    public static string GetRankSpentKey()
    {
        return "RankSpent";
    }

    public static string GetLastLevelUpShowedKey()
    {
        return "LastLevelUpShowed";
    }

    // Daily reward
    public static string GetDailyRewardLastRewardedDayKey()
    {
        // DailyReward stores the last claimed calendar day index here as an int and reads -1 when
        // the key is absent.
        return "DailyRewardLastRewardedDay";
    }

    public static string GetDailyRewardLastRewardedTimeKey()
    {
        // Holds the last claim time, written with SetDateTime. DailyReward also writes it on first
        // run, and checks whether this key exists to decide if initialization already happened.
        return "DailyRewardLastRewardedTime";
    }

    // Gold card
    public static string GetGoldCardPurchaseTimeKey()
    {
        return "GoldCardPurchaseTime";
    }

    public static string GetGoldCardDurationKey()
    {
        // The gold card and premium keys are fixed literals, so only one purchase time and one
        // duration are kept for each.
        return "GoldCardDuration";
    }

    public static string GetGoldCardRewardBitMaskKey()
    {
        return "GoldCardRewardBitMask";
    }

    // Premium
    public static string GetPremiumPurchaseTimeKey()
    {
        return "PremiumPurchaseTime";
    }

    public static string GetPremiumDurationKey()
    {
        return "PremiumDuration";
    }

    // Quests
    public static string GetQuestWatchAnAd_ActiveKey()
    {
        // Quest keys follow the pattern Quest<Name>_<Field>, with each quest's _Active key beside
        // the fields that quest uses. Six quests are named here.
        return "QuestWatchAnAd_Active";
    }

    public static string GetQuestWatchAnAd_AdsWatchedOnStartKey()
    {
        return "QuestWatchAnAd_AdsWatchedOnStart";
    }

    public static string GetQuestUpgradeShipSpec_ActiveKey()
    {
        return "QuestUpgradeShipSpec_Active";
    }

    public static string GetQuestUpgradeShipSpec_ShipToUpgradeKey()
    {
        return "QuestUpgradeShipSpec_ShipToUpgrade";
    }

    public static string GetQuestUpgradeShipSpec_SpecificationToUpgradeKey()
    {
        return "QuestUpgradeShipSpec_SpecificationToUpgrade";
    }
    
    public static string GetQuestUpgradeShipSpec_LevelOnStartKey()
    {
        return "QuestUpgradeShipSpec_LevelOnStart";
    }
    
    public static string GetQuestUpgradeShipSpec_TargetLevelKey()
    {
        return "QuestUpgradeShipSpec_TargetLevel";
    }

    public static string GetQuestReachLevel_ActiveKey()
    {
        return "QuestReachLevel_Active";
    }

    public static string GetQuestReachLevel_LevelToReachKey()
    {
        return "QuestReachLevel_LevelToReach";
    }

    public static string GetQuestRankGain_ActiveKey()
    {
        return "QuestRankGain_Active";
    }

    public static string GetQuestRankGain_RankOnStartKey()
    {
        return "QuestRankGain_RankOnStart";
    }

    public static string GetQuestRankGain_DifficultyKey()
    {
        return "QuestRankGain_Difficulty";
    }

    public static string GetQuestDestroyUnits_ActiveKey()
    {
        return "QuestDestroyUnits_Active";
    }

    public static string GetQuestDestroyUnits_UnitsDestroyedOnStartKey()
    {
        return "QuestDestroyUnits_UnitsDestroyedOnStart";
    }

    public static string GetQuestDestroyUnits_DifficultyKey()
    {
        return "QuestDestroyUnits_Difficulty";
    }

    public static string GetQuestBuyAShip_ActiveKey()
    {
        return "QuestBuyAShip_Active";
    }

    public static string GetQuestBuyAShip_ShipToBuyKey()
    {
        return "QuestBuyAShip_ShipToBuy";
    }

    // Settings
    public static string GetSFXVolumeKey()
    {
        return "SFXVolume";
    }

    public static string GetBGMVolumeKey()
    {
        return "BGMVolume";
    }

    public static string GetSensitivityKey()
    {
        return "Sensitivity";
    }

    public static string GetGraphicsLevelKey()
    {
        return "GraphicsLevel";
    }

    public static string GetWaterQualityKey()
    {
        return "WaterQuality";
    }

    public static string GetReflectionsKey()
    {
        return "Reflections";
    }

    public static string GetPostProcessingKey()
    {
        // The literal ends in Enable, not Enabled as in FogEnabled below. It must keep this
        // spelling so existing saved settings are still found.
        return "PostProcessingEnable";
    }

    public static string GetFogEnabledKey()
    {
        return "FogEnabled";
    }

    public static string GetLanguageKey()
    {
        return "Language";
    }

    public static string GetControlTypeKey()
    {
        return "ControlType";
    }

    // Ships
    public static string GetShip_CurrentInUseShipsKey()
    {
        // The returned literal says Ship, singular, and carries no ship name. It is one global
        // key, unlike the per-ship keys that follow.
        return "Ship_CurrentInUseShip";
    }

    public static string GetShip_PurchasedStateKey(string shipName)
    {
        // Per-ship keys all start with Ship_ followed by the ship name; for a ship named A this
        // returns Ship_A_Purchased.
        return "Ship_" + shipName + "_Purchased";
    }

    public static string GetShip_RentExpireTimeKey(string shipName)
    {
        return "Ship_" + shipName + "_RentExpireTime";
    }

    public static string GetShip_DurabilityKey(string shipName)
    {
        return "Ship_" + shipName + "_Durability";
    }

    public static string GetShip_DurabilityLastChangedTimeKey(string shipName)
    {
        return "Ship_" + shipName + "_DurabilityLastChangedTime";
    }

    public static string GetShip_ActiveSpreadTypeKey(string shipName)
    {
        return "Ship_" + shipName + "_ActiveSpreadType";
    }

    public static string GetShip_ActiveShellTypeKey(string shipName)
    {
        return "Ship_" + shipName + "_ActiveShellType";
    }

    public static string GetShip_ShellsEarnedKey(string shipName, ShellType shellType)
    {
        // Shell stock per ship and shell type uses an earned and spent pair, here
        // Ship_<name>_<shell AsString>_Earned.
        return "Ship_" + shipName + "_" + shellType.AsString() + "_Earned";
    }

    public static string GetShip_ShellsSpentKey(string shipName, ShellType shellType)
    {
        return "Ship_" + shipName + "_" + shellType.AsString() + "_Spent";
    }

    public static string GetShip_SpecificationLevelKey(string shipName, ShipSpecificationType specificationType)
    {
        // Specification level keys add the specification's AsString after the ship name. The
        // upgrade start time key below shares that prefix and differs only in its suffix.
        return "Ship_" + shipName + "_" + specificationType.AsString() + "_Level";
    }

    public static string GetShip_SpecificationLevelUpgradeStartTimeKey(string shipName, ShipSpecificationType specificationType)
    {
        return "Ship_" + shipName + "_" + specificationType.AsString() + "_LevelUpgradeStartTime";
    }

    public static string GetShip_WeaponClassOptionCurrentOptionKey(string shipName, ShipWeaponType weaponType, int classIndex)
    {
        // The class index is appended as decimal text, so class 2 yields a key ending
        // _2_CurrentOption, after the weapon's AsString.
        return "Ship_" + shipName + "_" + weaponType.AsString() + "_" + classIndex + "_CurrentOption";
    }

    public static string GetShip_WeaponClassOption_OptionLevelKey(string shipName, ShipWeaponType weaponType, int classIndex, string option)
    {
        // Per-option keys add the option string after the class index. The level, upgrade start
        // time and purchase state of one option differ only in their last segment.
        return "Ship_" + shipName + "_" + weaponType.AsString() + "_" + classIndex + "_" + option + "_Level";
    }

    public static string GetShip_WeaponClassOption_OptionLevelUpgradeStartTimeKey(string shipName, ShipWeaponType weaponType, int classIndex, string option)
    {
        return "Ship_" + shipName + "_" + weaponType.AsString() + "_" + classIndex + "_" + option + "_LevelUpgradeStartTime";
    }

    public static string GetShip_WeaponClassOption_OptionPurchasedStateKey(string shipName, ShipWeaponType weaponType, int classIndex, string option)
    {
        return "Ship_" + shipName + "_" + weaponType.AsString() + "_" + classIndex + "_" + option + "_Purchased";
    }

    public static string GetShip_CustomizeOptionCurrentOptionKey(string shipName, ShipCustomizationType customizationType)
    {
        // Customization keys have no class index: Ship_<name>_<customization
        // AsString>_CurrentOption. The purchase key below adds the option string.
        return "Ship_" + shipName + "_" + customizationType.AsString() + "_CurrentOption";
    }

    public static string GetShip_CustomizeClassOption_OptionPurchasedStateKey(string shipName, ShipCustomizationType customizationType, string option)
    {
        return "Ship_" + shipName + "_" + customizationType.AsString() + "_" + option + "_Purchased";
    }

    // Settings
    public static string GetGamePlayGameInfoGlowingDisabled()
    {
        // Unlike most methods here, this name has no Key suffix, and neither do the statistics
        // methods below. Each still returns only a key string.
        return "GamePlayGameInfoGlowingDisabled";
    }

    // Statistics
    public static string GetStatisticsSkill_Kills()
    {
        // Statistics keys follow Statistics<Category>_<Field>, with one fixed key per pair. They
        // take no ship name, so they are not kept per ship.
        return "StatisticsSkill_Kills";
    }

    public static string GetStatisticsSkill_Deaths()
    {
        return "StatisticsSkill_Deaths";
    }

    public static string GetStatisticsSkill_Damage()
    {
        return "StatisticsSkill_Damage";
    }

    public static string GetStatisticsSkill_Time()
    {
        return "StatisticsSkill_Time";
    }

    public static string GetStatisticsTeamPlay_Victories()
    {
        return "StatisticsTeamPlay_Victories";
    }

    public static string GetStatisticsTeamPlay_Defeats()
    {
        return "StatisticsTeamPlay_Defeats";
    }

    public static string GetStatisticsMainGuns_Shots()
    {
        return "StatisticsMainGuns_Shots";
    }

    public static string GetStatisticsMainGuns_Hits()
    {
        return "StatisticsMainGuns_Hits";
    }

    public static string GetStatisticsMainGuns_Kills()
    {
        return "StatisticsMainGuns_Kills";
    }

    public static string GetStatisticsMainGuns_Damage()
    {
        return "StatisticsMainGuns_Damage";
    }

    public static string GetStatisticsAntiShipGuns_Shots()
    {
        return "StatisticsAntiShipGuns_Shots";
    }

    public static string GetStatisticsAntiShipGuns_Hits()
    {
        return "StatisticsAntiShipGuns_Hits";
    }

    public static string GetStatisticsAntiShipGuns_Kills()
    {
        return "StatisticsAntiShipGuns_Kills";
    }

    public static string GetStatisticsAntiShipGuns_Damage()
    {
        return "StatisticsAntiShipGuns_Damage";
    }

    public static string GetStatisticsAntiAircraftGuns_Kills()
    {
        return "StatisticsAntiAircraftGuns_Kills";
    }

    public static string GetStatisticsAntiAircraftGuns_Damage()
    {
        return "StatisticsAntiAircraftGuns_Damage";
    }

    public static string GetStatisticsTorpedoes_Launched()
    {
        return "StatisticsTorpedoes_Launched";
    }

    public static string GetStatisticsTorpedoes_Hits()
    {
        return "StatisticsTorpedoes_Hits";
    }

    public static string GetStatisticsTorpedoes_Kills()
    {
        return "StatisticsTorpedoes_Kills";
    }

    public static string GetStatisticsTorpedoes_Damage()
    {
        return "StatisticsTorpedoes_Damage";
    }

    public static string GetStatisticsInterceptors_Launched()
    {
        return "StatisticsInterceptors_Launched";
    }

    public static string GetStatisticsInterceptors_Damage()
    {
        return "StatisticsInterceptors_Damage";
    }

    public static string GetStatisticsInterceptors_Kills()
    {
        return "StatisticsInterceptors_Kills";
    }

    public static string GetStatisticsTorpedoBombers_Launched()
    {
        return "StatisticsTorpedoBombers_Launched";
    }

    public static string GetStatisticsTorpedoBombers_Lost()
    {
        return "StatisticsTorpedoBombers_Lost";
    }

    public static string GetStatisticsTorpedoBombers_Threw()
    {
        return "StatisticsTorpedoBombers_Threw";
    }

    public static string GetStatisticsTorpedoBombers_Hits()
    {
        return "StatisticsTorpedoBombers_Hits";
    }

    public static string GetStatisticsTorpedoBombers_Kills()
    {
        return "StatisticsTorpedoBombers_Kills";
    }

    public static string GetStatisticsTorpedoBombers_Damage()
    {
        return "StatisticsTorpedoBombers_Damage";
    }

    public static string GetStatisticsDiveBombers_Launched()
    {
        return "StatisticsDiveBombers_Launched";
    }

    public static string GetStatisticsDiveBombers_Lost()
    {
        return "StatisticsDiveBombers_Lost";
    }

    public static string GetStatisticsDiveBombers_Threw()
    {
        return "StatisticsDiveBombers_Threw";
    }

    public static string GetStatisticsDiveBombers_Hits()
    {
        return "StatisticsDiveBombers_Hits";
    }

    public static string GetStatisticsDiveBombers_Kills()
    {
        return "StatisticsDiveBombers_Kills";
    }

    public static string GetStatisticsDiveBombers_Damage()
    {
        return "StatisticsDiveBombers_Damage";
    }

    public static string GetPremiumShopOfferAquireKey( string offerName )
    {
        // Premium shop keys place the offer name between PremiumShop_Offer_ and a suffix.
        // Purchased and Timer are the two keys kept for each offer.
        return "PremiumShop_Offer_" + offerName + "_Purchased";
    }

    public static string GetPremiumShopTimerStampKey( string offerName )
    {
        return "PremiumShop_Offer_" + offerName + "_Timer";
    }

    public static string GetPremiumShopDialySalyDay( )
    {
        // The literal reads DialySaleDay while the method says DialySaly. The stored text is what
        // locates saved data, and the key below adds Real to form a second, distinct key.
        return "PremiumShop_DialySaleDay";
    }

    public static string GetPremiumShopDialySalyDayReal( )
    {
        return "PremiumShop_DialySaleDayReal";
    }
}
