/*
 * Computes the end-of-level gold, platinum, dollars and rank rewards for the local player's ship
 * as whole numbers. Each of the four totals sums a per-ship bonus over every ship the player
 * killed and adds a share of damage done. It then adds half of its absolute value on victory, and
 * again with premium, before rounding. Dollars and rank also apply a signal and camouflage
 * percentage between the victory and premium steps. Every total is 0 when there is no player ship,
 * and the methods keep no state, reading current game-play data on each call.
 */
using UnityEngine;

public class LevelEndRewardCalculator
{
    public static float GetGoldBonusForShip(Ship ship)
    {
        // Example: a killed ship of importance 2 is worth 5 + 2 × 3 = 11 gold.
        return 5f + (Ships.Instance.GetShipImportance(ship.GetName()) * 3f);
    }

    public static int GetGoldBonus(bool isVictory, bool withPremium)
    {
        var playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        if (!playerShip)
        {
            return 0;
        }
        var playerShipGameData = playerShip.GetShipGamePlayData();

        float goldBonus = 0;
        for (int i = 0; i < playerShipGameData.KilledShips(); i++)
        {
            goldBonus += GetGoldBonusForShip(playerShipGameData.GetKilledShip(i));
        }
        // Damage adds 0.0000675 gold per point, so 100,000 damage adds 6.75.
        goldBonus += playerShipGameData.GetDamageDone() * 0.0000675f;

        if (isVictory)
        {
            // Adding half of the absolute value makes a positive total 1.5 times larger. For
            // example, 20 becomes 30 on victory and then 45 with premium.
            goldBonus += Mathf.Abs(goldBonus) * 0.5f;
        }

        if (withPremium)
        {
            goldBonus += Mathf.Abs(goldBonus) * 0.5f;
        }

        // Mathf.RoundToInt returns the even integer for halves, so 6.5 becomes 6 and 7.5 becomes
        // 8.
        return Mathf.RoundToInt(goldBonus);
    }

    public static float GetPlatinumBonusForShip(Ship ship)
    {
        // Platinum per kill starts at 1 rather than 5, so importance 2 gives 1 + 6 = 7.
        return 1f + (Ships.Instance.GetShipImportance(ship.GetName()) * 3f);
    }

    public static int GetPlatinumBonus(bool isVictory, bool withPremium)
    {
        var playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        if (!playerShip)
        {
            return 0;
        }
        var playerShipGameData = playerShip.GetShipGamePlayData();

        float platinumBonus = 0;
        for (int i = 0; i < playerShipGameData.KilledShips(); i++)
        {
            platinumBonus += GetPlatinumBonusForShip(playerShipGameData.GetKilledShip(i));
        }
        platinumBonus += playerShipGameData.GetDamageDone() * 0.00003f;

        if (isVictory)
        {
            platinumBonus += Mathf.Abs(platinumBonus) * 0.5f;
        }

        if (withPremium)
        {
            platinumBonus += Mathf.Abs(platinumBonus) * 0.5f;
        }

        return Mathf.RoundToInt(platinumBonus);
    }

    public static float GetDollarsBonusForShip(Ship ship)
    {
        // Importance 2 gives 7500 + 2 × 3750 = 15,000 dollars per kill.
        return 7500 + (Ships.Instance.GetShipImportance(ship.GetName()) * 3750);
    }

    public static int GetDollarsBonus(bool isVictory, bool withPremium)
    {
        float dollarsBonus = 0;

        var playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        if (!playerShip)
        {
            return 0;
        }
        var playerShipGameData = playerShip.GetShipGamePlayData();

        for (int i = 0; i < playerShipGameData.KilledShips(); i++)
        {
            dollarsBonus += GetDollarsBonusForShip(playerShipGameData.GetKilledShip(i));
        }
        // At 0.1875 dollars per point, 100,000 damage adds 18,750.
        dollarsBonus += playerShipGameData.GetDamageDone() * 0.1875f;

        if (isVictory)
        {
            dollarsBonus += Mathf.Abs(dollarsBonus) * 0.5f;
        }

        // Reads the same player ship again to reach its customization and ship data.
        var playerShipPrefab = GamePlayShipsManager.Instance.GetPlayerShip();
        string signalName = playerShipPrefab.GetShipCustomizationData().GetSignalName();
        string camouflageName = playerShipPrefab.GetShipCustomizationData().GetCamouflageName();
        int bonusSignal = playerShipPrefab.GetShipData().GetSignalAddition(ShipBuffType.MoneyIncome, signalName);
        int bonusCamouflage = playerShipPrefab.GetShipData().GetCamouflateAdditional(ShipBuffType.MoneyIncome, camouflageName);
        // The signal and camouflage additions are integer percents, summed and applied after the
        // victory step. For example, 10 and 5 on a total of 30,000 add 4,500, giving 34,500.
        float bonusWithSignalAndCamouflage = dollarsBonus * ((bonusSignal + bonusCamouflage) / 100f);
        dollarsBonus += bonusWithSignalAndCamouflage;

        // Premium comes last, so its half also multiplies the signal and camouflage share.
        if (withPremium)
        {
            dollarsBonus += Mathf.Abs(dollarsBonus) * 0.5f;
        }

        return Mathf.RoundToInt(dollarsBonus);
    }

    public static float GetRankBonusForShip(Ship ship)
    {
        // Importance 2 gives 10 + 2 × 10 = 30 rank per kill.
        return 10 + (Ships.Instance.GetShipImportance(ship.GetName()) * 10);
    }

    public static int GetRankBonus(bool isVictory, bool withPremium)
    {
        float rankBonus = 0;

        var playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        if (!playerShip)
        {
            return 0;
        }
        var playerShipGameData = playerShip.GetShipGamePlayData();

        for (int i = 0; i < playerShipGameData.KilledShips(); i++)
        {
            rankBonus += GetRankBonusForShip(playerShipGameData.GetKilledShip(i));
        }
        rankBonus += playerShipGameData.GetDamageDone() * 0.0002f;

        if (isVictory)
        {
            rankBonus += Mathf.Abs(rankBonus) * 0.5f;
        }

        var playerShipPrefab = GamePlayShipsManager.Instance.GetPlayerShip();
        string signalName = playerShipPrefab.GetShipCustomizationData().GetSignalName();
        string camouflageName = playerShipPrefab.GetShipCustomizationData().GetCamouflageName();
        // Uses the EXPIncome buff where dollars use MoneyIncome; otherwise the steps match the
        // dollars calculation.
        int bonusSignal = playerShipPrefab.GetShipData().GetSignalAddition(ShipBuffType.EXPIncome, signalName);
        int bonusCamouflage = playerShipPrefab.GetShipData().GetCamouflateAdditional(ShipBuffType.EXPIncome, camouflageName);
        float bonusWithSignalAndCamouflage = rankBonus * ((bonusSignal + bonusCamouflage) / 100f);
        rankBonus += bonusWithSignalAndCamouflage;

        if (withPremium)
        {
            rankBonus += Mathf.Abs(rankBonus) * 0.5f;
        }

        return Mathf.RoundToInt(rankBonus);
    }
}
