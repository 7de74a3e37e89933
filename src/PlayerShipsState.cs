using System;
using UnityEngine;

/// <summary>
/// The player's own state of every ship, kept in SavedData under the SaveKeys.GetShip_* keys:
/// the ship in use, purchase and rent, durability, specification and weapon option levels with
/// their timed upgrades, and the weapon and customization options chosen and bought.
/// A level is the last completed one (0 is the base level). A saved upgrade start time means the
/// next level is being built; the "Checked" getters complete it once its time has passed, the
/// "Unchecked" ones read the saved values as they are.
/// </summary>
public class PlayerShipsState
{
    private const int sMaxDurability = 100;

    /// <summary>
    /// A damaged ship is repaired for free this long after its durability last changed.
    /// </summary>
    private static readonly TimeSpan sDurabilityAutoRestoreTime = TimeSpan.FromHours(3);

    private static PlayerShipsState sInstance;

    public static PlayerShipsState Instance
    {
        get
        {
            if (sInstance == null)
                sInstance = new PlayerShipsState();
            return sInstance;
        }
    }

    /// <summary>
    /// Keeps the ship in use valid: when it is no longer acquired (a rent ran out, or the save
    /// names no known ship) the default ship is used, or else the first acquired one.
    /// </summary>
    public void Check()
    {
        if (IsAcquired(GetCurrentInUseShip()))
            return;

        string ship = Ships.sDefaultShip;
        if (!IsAcquired(ship))
        {
            foreach (string shipName in Ships.sShipsName)
            {
                if (IsAcquired(shipName))
                {
                    ship = shipName;
                    break;
                }
            }
        }

        SetCurrentInUseShip(ship);
    }

    // Ship in use, purchase and rent.
    public string GetCurrentInUseShip()
    {
        return SavedData.Instance.GetString(SaveKeys.GetShip_CurrentInUseShipsKey(), Ships.sDefaultShip);
    }

    public void SetCurrentInUseShip(string ship)
    {
        SavedData.Instance.SetString(SaveKeys.GetShip_CurrentInUseShipsKey(), ship);
    }

    public bool IsPurchased(string ship)
    {
        ShipData shipData = ShipsData.Instance.GetShipData(ship);
        return (shipData != null && shipData.IsPurchasedByDefault()) || SavedData.Instance.GetBool(SaveKeys.GetShip_PurchasedStateKey(ship), false);
    }

    public void SetPurchased(string ship, bool purchased)
    {
        SavedData.Instance.SetBool(SaveKeys.GetShip_PurchasedStateKey(ship), purchased);
    }

    public bool IsRented(string ship)
    {
        return SavedData.Instance.GetDateTime(SaveKeys.GetShip_RentExpireTimeKey(ship)) > UnbiasedTime.Instance.Now();
    }

    public bool IsAcquired(string ship)
    {
        return IsPurchased(ship) || IsRented(ship);
    }

    /// <summary>
    /// Renting again while a rent runs adds the days to its end.
    /// </summary>
    public void Rent(string ship, int days)
    {
        string key = SaveKeys.GetShip_RentExpireTimeKey(ship);
        DateTime now = UnbiasedTime.Instance.Now();
        DateTime expireTime = SavedData.Instance.GetDateTime(key);
        SavedData.Instance.SetDateTime(key, (expireTime > now ? expireTime : now).AddDays(days));
    }

    public TimeSpan GetRentTimeRemained(string ship)
    {
        TimeSpan remained = SavedData.Instance.GetDateTime(SaveKeys.GetShip_RentExpireTimeKey(ship)) - UnbiasedTime.Instance.Now();
        return remained > TimeSpan.Zero ? remained : TimeSpan.Zero;
    }

    public bool IsUnlockedByLevel(string ship)
    {
        return GameData.Instance.GetPlayerData().CurrentLevel() >= ShipsData.Instance.GetShipData(ship).GetMinimumLevelToUnlock();
    }

    /// <summary>
    /// True when the store would offer the ship for sale: not owned, not a daily reward or chest
    /// prize, and the player's level is high enough.
    /// </summary>
    public bool IsPossibleToPurchase(string ship)
    {
        ShipData shipData = ShipsData.Instance.GetShipData(ship);
        return !IsAcquired(ship)
            && shipData.GetShipWeekInDailyReward() == ShipWeekInDailyReward.NotDailyRewardPrize
            && !shipData.IsChestOnly()
            && IsUnlockedByLevel(ship);
    }

    // Durability, 0 to 100.
    public int GetDurability(string ship)
    {
        if (GetTimeToAutoRestoreDurability(ship) == TimeSpan.Zero)
            return sMaxDurability;

        return SavedData.Instance.GetInt(SaveKeys.GetShip_DurabilityKey(ship), sMaxDurability);
    }

    /// <summary>
    /// Saves the value with the time of the change, which restarts the auto-restore wait.
    /// </summary>
    public void SetDurability(string ship, int durability)
    {
        SavedData.Instance.SetInt(SaveKeys.GetShip_DurabilityKey(ship), durability);
        SavedData.Instance.SetDateTime(SaveKeys.GetShip_DurabilityLastChangedTimeKey(ship), UnbiasedTime.Instance.Now());
    }

    /// <summary>
    /// Zero when the ship is whole or the free repair is due. A change time in the future (the
    /// clock was set back) counts as now.
    /// </summary>
    public TimeSpan GetTimeToAutoRestoreDurability(string ship)
    {
        if (SavedData.Instance.GetInt(SaveKeys.GetShip_DurabilityKey(ship), sMaxDurability) >= sMaxDurability)
            return TimeSpan.Zero;

        TimeSpan elapsed = UnbiasedTime.Instance.Now() - SavedData.Instance.GetDateTime(SaveKeys.GetShip_DurabilityLastChangedTimeKey(ship));
        if (elapsed < TimeSpan.Zero)
            elapsed = TimeSpan.Zero;

        TimeSpan remained = sDurabilityAutoRestoreTime - elapsed;
        return remained > TimeSpan.Zero ? remained : TimeSpan.Zero;
    }

    // Specification levels.
    public int GetSpecificationLevelUnchecked(string ship, ShipSpecificationType specificationType)
    {
        return SavedData.Instance.GetInt(SaveKeys.GetShip_SpecificationLevelKey(ship, specificationType), 0);
    }

    public int GetSpecificationLevelChecked(string ship, ShipSpecificationType specificationType, out bool upgrading, out TimeSpan remained, out float progress)
    {
        return GetLevelChecked(SaveKeys.GetShip_SpecificationLevelKey(ship, specificationType),
                               SaveKeys.GetShip_SpecificationLevelUpgradeStartTimeKey(ship, specificationType),
                               level => ShipData.GetSpecificationUpgradingTime(specificationType, level),
                               out upgrading, out remained, out progress);
    }

    public int GetSpecificationLevelCheckedSimple(string ship, ShipSpecificationType specificationType)
    {
        bool upgrading;
        TimeSpan remained;
        float progress;
        return GetSpecificationLevelChecked(ship, specificationType, out upgrading, out remained, out progress);
    }

    public bool IsSpecificationLevelUpgradingUnchecked(string ship, ShipSpecificationType specificationType)
    {
        return SavedData.Instance.HasKey(SaveKeys.GetShip_SpecificationLevelUpgradeStartTimeKey(ship, specificationType));
    }

    public bool IsSpecificationLevelUpgradingChecked(string ship, ShipSpecificationType specificationType)
    {
        bool upgrading;
        TimeSpan remained;
        float progress;
        GetSpecificationLevelChecked(ship, specificationType, out upgrading, out remained, out progress);
        return upgrading;
    }

    /// <summary>
    /// Starts building the next level now; the caller has already paid for it.
    /// </summary>
    public void UpgradeSpecificationLevel(string ship, ShipSpecificationType specificationType)
    {
        SavedData.Instance.SetDateTime(SaveKeys.GetShip_SpecificationLevelUpgradeStartTimeKey(ship, specificationType), UnbiasedTime.Instance.Now());
    }

    /// <summary>
    /// Completes a running upgrade at once; the caller has already paid the gold.
    /// </summary>
    public void SkipSpecificationLevelUpgrading(string ship, ShipSpecificationType specificationType)
    {
        SkipUpgrading(SaveKeys.GetShip_SpecificationLevelKey(ship, specificationType),
                      SaveKeys.GetShip_SpecificationLevelUpgradeStartTimeKey(ship, specificationType));
    }

    // Weapon class options; an option is named by ShipWeaponData.GetName().
    /// <summary>
    /// The option mounted in a weapon class: the one chosen, or the class's option owned by
    /// default.
    /// </summary>
    public string GetWeaponClassOption(string ship, ShipWeaponType weaponType, int classIndex)
    {
        string key = SaveKeys.GetShip_WeaponClassOptionCurrentOptionKey(ship, weaponType, classIndex);
        if (SavedData.Instance.HasKey(key))
            return SavedData.Instance.GetString(key, string.Empty);

        return ShipsData.Instance.GetShipData(ship).GetWeaponClassOptions(weaponType, classIndex).GetDefaultPurchasedOption().GetName();
    }

    public void SetWeaponClassOption(string ship, ShipWeaponType weaponType, int classIndex, string option)
    {
        SavedData.Instance.SetString(SaveKeys.GetShip_WeaponClassOptionCurrentOptionKey(ship, weaponType, classIndex), option);
    }

    public bool GetWeaponClassOptionPurchased(string ship, ShipWeaponType weaponType, int classIndex, string option)
    {
        ShipWeaponData optionData = ShipsData.Instance.GetShipData(ship).GetWeaponClassOptions(weaponType, classIndex).GetOption(option);
        return (optionData != null && optionData.IsPurchasedByDefault())
            || SavedData.Instance.GetBool(SaveKeys.GetShip_WeaponClassOption_OptionPurchasedStateKey(ship, weaponType, classIndex, option), false);
    }

    public void SetWeaponClassOptionPurchased(string ship, ShipWeaponType weaponType, int classIndex, string option, bool purchased)
    {
        SavedData.Instance.SetBool(SaveKeys.GetShip_WeaponClassOption_OptionPurchasedStateKey(ship, weaponType, classIndex, option), purchased);
    }

    public int GetWeaponClassOptionLevelUnchecked(string ship, ShipWeaponType weaponType, int classIndex, string option)
    {
        return SavedData.Instance.GetInt(SaveKeys.GetShip_WeaponClassOption_OptionLevelKey(ship, weaponType, classIndex, option), 0);
    }

    public int GetWeaponClassOptionLevelChecked(string ship, ShipWeaponType weaponType, int classIndex, string option, out bool upgrading, out TimeSpan remained, out float progress)
    {
        return GetLevelChecked(SaveKeys.GetShip_WeaponClassOption_OptionLevelKey(ship, weaponType, classIndex, option),
                               SaveKeys.GetShip_WeaponClassOption_OptionLevelUpgradeStartTimeKey(ship, weaponType, classIndex, option),
                               level => ShipData.GetWeaponUpgradeTime(weaponType, level),
                               out upgrading, out remained, out progress);
    }

    public int GetWeaponClassOptionLevelCheckedSimple(string ship, ShipWeaponType weaponType, int classIndex, string option)
    {
        bool upgrading;
        TimeSpan remained;
        float progress;
        return GetWeaponClassOptionLevelChecked(ship, weaponType, classIndex, option, out upgrading, out remained, out progress);
    }

    public bool IsWeaponClassOptionLevelUpgradingUnchecked(string ship, ShipWeaponType weaponType, int classIndex, string option)
    {
        return SavedData.Instance.HasKey(SaveKeys.GetShip_WeaponClassOption_OptionLevelUpgradeStartTimeKey(ship, weaponType, classIndex, option));
    }

    public bool IsWeaponClassOptionLevelUpgradingChecked(string ship, ShipWeaponType weaponType, int classIndex, string option)
    {
        bool upgrading;
        TimeSpan remained;
        float progress;
        GetWeaponClassOptionLevelChecked(ship, weaponType, classIndex, option, out upgrading, out remained, out progress);
        return upgrading;
    }

    public void UpgradeWeaponClassOptionLevel(string ship, ShipWeaponType weaponType, int classIndex, string option)
    {
        SavedData.Instance.SetDateTime(SaveKeys.GetShip_WeaponClassOption_OptionLevelUpgradeStartTimeKey(ship, weaponType, classIndex, option), UnbiasedTime.Instance.Now());
    }

    public void SkipWeaponClassOptionLevelUpgrading(string ship, ShipWeaponType weaponType, int classIndex, string option)
    {
        SkipUpgrading(SaveKeys.GetShip_WeaponClassOption_OptionLevelKey(ship, weaponType, classIndex, option),
                      SaveKeys.GetShip_WeaponClassOption_OptionLevelUpgradeStartTimeKey(ship, weaponType, classIndex, option));
    }

    // Customization.
    /// <summary>
    /// Constants.sDefault when nothing was chosen; the option lookups fall back to the default
    /// option for a name they do not know.
    /// </summary>
    public string GetCustomizeClassOption(string ship, ShipCustomizationType customizationType)
    {
        return SavedData.Instance.GetString(SaveKeys.GetShip_CustomizeOptionCurrentOptionKey(ship, customizationType), Constants.sDefault);
    }

    public void SetCustomizeClassOption(string ship, ShipCustomizationType customizationType, string option)
    {
        SavedData.Instance.SetString(SaveKeys.GetShip_CustomizeOptionCurrentOptionKey(ship, customizationType), option);
    }

    public void SetCustomizationClassOptionPurchased(string ship, ShipCustomizationType customizationType, string option, bool purchased)
    {
        SavedData.Instance.SetBool(SaveKeys.GetShip_CustomizeClassOption_OptionPurchasedStateKey(ship, customizationType, option), purchased);
    }

    /// <summary>
    /// Reads a level and completes its running upgrade when the upgrading time of the next level
    /// has passed. progress is the elapsed share of that time, 0 to 1.
    /// </summary>
    private int GetLevelChecked(string levelKey, string upgradeStartTimeKey, Func<int, int> upgradingSeconds, out bool upgrading, out TimeSpan remained, out float progress)
    {
        SavedData savedData = SavedData.Instance;
        int level = savedData.GetInt(levelKey, 0);

        upgrading = false;
        remained = TimeSpan.Zero;
        progress = 0.0f;

        if (savedData.HasKey(upgradeStartTimeKey))
        {
            TimeSpan upgradingTime = TimeSpan.FromSeconds(upgradingSeconds(level + 1));
            TimeSpan elapsed = UnbiasedTime.Instance.Now() - savedData.GetDateTime(upgradeStartTimeKey);

            if (elapsed >= upgradingTime)
            {
                level++;
                savedData.SetInt(levelKey, level);
                savedData.DeleteKey(upgradeStartTimeKey);
            }
            else
            {
                upgrading = true;
                remained = upgradingTime - elapsed;
                progress = Mathf.Clamp01((float)(elapsed.TotalSeconds / upgradingTime.TotalSeconds));
            }
        }

        return level;
    }

    /// <summary>
    /// Only a running upgrade is completed, so a skip that comes after the upgrade already ended
    /// does not add a second level.
    /// </summary>
    private void SkipUpgrading(string levelKey, string upgradeStartTimeKey)
    {
        SavedData savedData = SavedData.Instance;
        if (!savedData.HasKey(upgradeStartTimeKey))
            return;

        savedData.SetInt(levelKey, savedData.GetInt(levelKey, 0) + 1);
        savedData.DeleteKey(upgradeStartTimeKey);
    }
}
