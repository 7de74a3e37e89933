/*
 * Tests the game's saving through the running program. Each test writes or damages a save file
 * under the storage directory before StartToMainMenu, runs frames, and reads the file back with
 * Save to see what reached disk. Cloud reads and conflicts are driven by invoking SavedData's
 * non-public callbacks by reflection on the live singleton, and Resolver records what the merge
 * chose and produced. Key strings always come from SaveKeys, so the tests and the game use the
 * same names. Later tests cover weapon keys renamed on load, a failed sign-in, and the signed-out
 * player name and rank.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using GooglePlayGames.BasicApi.SavedGame;
using SmartLocalization;
using UnityEngine.StandIn;
using Xunit;

public class SaveTests : GameTest
{
    /// <summary>
    /// Built on each access from the storage directory. The tests that write this file before
    /// StartToMainMenu rely on the game reading this same path at start.
    /// </summary>
    private static string SaveFile { get { return Path.Combine(FenneRoNative.GetDirectory("storage"), "rtti_routines.dat"); } }

    /// <summary>
    /// Reads the whole file into a new Save on each call, so it sees only what the game has flushed
    /// to disk, not values held in memory. File.ReadAllBytes throws if the file has not been
    /// written yet.
    /// </summary>
    private static Save SavedFile() { return new Save(File.ReadAllBytes(SaveFile)); }

    /// <summary>What the save platform calls back with (the stand-in platform is signed out, so it never does).</summary>
    private static void Callback(string method, params object[] args)
    {
        // Looks up the method by name among non-public instance members only and invokes it on the
        // live singleton with args in order. A wrong name makes GetMethod return null and the call
        // fail, and args must match the method's parameter types.
        typeof(SavedData).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(SavedData.Instance, args);
    }

    /// <summary>
    /// A conflict resolver that records instead of acting: the merge under test calls one of its
    /// two methods, and the test then reads which metadata was chosen and, through ResolveConflict,
    /// the merged bytes.
    /// </summary>
    private sealed class Resolver : IConflictResolver
    {
        /// <summary>
        /// Stays null if only ChooseMetadata is called; the conflict test builds a Save from it, so
        /// it expects ResolveConflict to be the call made.
        /// </summary>
        public byte[] Data;
        public ISavedGameMetadata Chosen;
        public void ResolveConflict(ISavedGameMetadata chosen, SavedGameMetadataUpdate update, byte[] data) { Chosen = chosen; Data = data; }
        public void ChooseMetadata(ISavedGameMetadata chosen) { Chosen = chosen; }
    }

    /// <summary>
    /// Carries no data; the conflict test tells the two sides apart only by reference, with
    /// Assert.Same.
    /// </summary>
    private sealed class Metadata : ISavedGameMetadata { }

    // The save file is read at start and written back when something changes, with the play time added.
    [Fact]
    public void ProgressIsLoadedFromTheFileAndSavedBack()
    {
        // A fresh Save with only gold earned set is written before start-up, so the 500 the menu
        // reports can only come from this file.
        Save save = new Save();
        save.SetInt(SaveKeys.GetGoldEarnedKey(), 500);
        File.WriteAllBytes(SaveFile, save.Serialize());
        StartToMainMenu();
        Assert.Equal(500, Money.Gold());
        // Raising gold from 500 to 525 marks the save as changed.
        Money.EarnGold(25);
        // A quest clearing a key it never set leaves the change still to be written.
        SavedData.Instance.DeleteKey(SaveKeys.GetQuestRankGain_ActiveKey());
        // One frame is enough for the pending change to be written: the file then holds 500 + 25 =
        // 525 and a play time above zero.
        Program.Frames(1);
        Save saved = SavedFile();
        Assert.Equal(525, saved.GetInt(SaveKeys.GetGoldEarnedKey()));
        Assert.True(saved.GetFloat(SaveKeys.GetInGameTimeElapsedKey()) > 0);
    }

    // A damaged file is reported; the game starts from a fresh save and writes a good file over it.
    [Fact]
    public void ADamagedSaveFileGivesAFreshStart()
    {
        // Five bytes that do not form a serialized save; loading them fails, and the captured log
        // shows the local_load_exc analytics event.
        File.WriteAllBytes(SaveFile, new byte[] { 1, 2, 3, 4, 5 });
        string log = Log(StartToMainMenu);
        Assert.Contains("Analytics event: local_load_exc", log);
        // Gold 0 shows that nothing was taken from the bad bytes. After earning 7 and one frame,
        // SavedFile can parse the file and reads 7, so a good save replaced the damaged one.
        Assert.Equal(0, Money.Gold());
        Money.EarnGold(7);
        Program.Frames(1);
        Assert.Equal(7, SavedFile().GetInt(SaveKeys.GetGoldEarnedKey()));
    }

    // With auto-save off (in battle) nothing is written until the app is paused.
    [Fact]
    public void WithAutoSaveOffOnlyAPauseWrites()
    {
        StartToMainMenu();
        // Auto-save is turned off after start-up, so the file at this point holds the start-up
        // state with no gold earned.
        SavedData.Instance.SetAutoSaving(false);
        Money.EarnGold(40);
        Program.Frames(3);
        // Three frames pass with 40 gold pending and the file still reads 0, so the per-frame
        // write is held back by the flag.
        Assert.Equal(0, SavedFile().GetInt(SaveKeys.GetGoldEarnedKey()));
        // Pausing writes at once: the file shows 40 with no further frame run.
        Engine.Pause(true);
        Assert.Equal(40, SavedFile().GetInt(SaveKeys.GetGoldEarnedKey()));
    }

    // A cloud save with more play time wins, takes the local progress in, and the game reloads with it.
    [Fact]
    public void ACloudSaveWithMorePlayTimeIsMergedAndTheGameReloads()
    {
        StartToMainMenu();
        SavedData local = SavedData.Instance;
        DateTime now = DateTime.Now;
        // Local play time 10 against the cloud's 20 makes the cloud the base. Each other local
        // value is chosen so the merge rule for its key can be read from the result.
        local.SetFloat(SaveKeys.GetInGameTimeElapsedKey(), 10);
        local.SetInt(SaveKeys.GetGoldEarnedKey(), 100);
        local.SetInt(SaveKeys.GetGoldSpentKey(), 50);
        local.SetBool(SaveKeys.GetAdsDisabledKey(), true);
        local.SetDateTime(SaveKeys.GetGoldCardPurchaseTimeKey(), now.AddDays(-5));
        local.SetInt(SaveKeys.GetGoldCardDurationKey(), 10);
        local.SetDateTime(SaveKeys.GetPremiumPurchaseTimeKey(), now.AddDays(-1));
        local.SetInt(SaveKeys.GetPremiumDurationKey(), 30);
        local.SetInt(SaveKeys.GetShip_SpecificationLevelKey("Fletcher", ShipSpecificationType.HP), 3);

        Save cloud = new Save();
        cloud.SetFloat(SaveKeys.GetInGameTimeElapsedKey(), 20);
        cloud.SetInt(SaveKeys.GetGoldEarnedKey(), 80);
        cloud.SetInt(SaveKeys.GetGoldSpentKey(), 70);
        // The cloud's gold card was bought later (2 days ago, length 30) than the local one (5
        // days ago, length 10), and the merged save keeps the cloud's pair.
        cloud.SetDateTime(SaveKeys.GetGoldCardPurchaseTimeKey(), now.AddDays(-2));
        cloud.SetInt(SaveKeys.GetGoldCardDurationKey(), 30);
        cloud.SetInt(SaveKeys.GetShip_SpecificationLevelKey("Fletcher", ShipSpecificationType.HP), 1);
        cloud.SetBool(SaveKeys.GetShip_PurchasedStateKey("Fletcher"), true);

        // Hands the serialized cloud save to the read callback as a successful request; the
        // callback takes the status first, then the bytes.
        Callback("OnSavedGameDataRead", SavedGameRequestStatus.Success, cloud.Serialize());
        Program.Frames(1);
        // A cloud base with more play time switches to the loading screen within one frame, and
        // the menu returns within 900 frames.
        Assert.Equal("LOADING_SCREEN_SCENE", Scene);
        RunUntil(() => Scene == "MAIN_MENU_SCENE", 900);

        // Gold earned keeps the higher local 100 and gold spent keeps the higher cloud 70, so the
        // balance is 100 - 70 = 30. A flag set on either side stays set.
        Assert.Equal(100, local.GetInt(SaveKeys.GetGoldEarnedKey()));
        Assert.Equal(70, local.GetInt(SaveKeys.GetGoldSpentKey()));
        Assert.Equal(30, Money.Gold());
        Assert.True(local.GetBool(SaveKeys.GetAdsDisabledKey()));
        Assert.True(local.GetBool(SaveKeys.GetShip_PurchasedStateKey("Fletcher")));
        Assert.Equal(now.AddDays(-2), local.GetDateTime(SaveKeys.GetGoldCardPurchaseTimeKey()));
        Assert.Equal(30, local.GetInt(SaveKeys.GetGoldCardDurationKey()));
        Assert.Equal(now.AddDays(-1), local.GetDateTime(SaveKeys.GetPremiumPurchaseTimeKey()));
        // Premium exists only on the local side: bought a day ago with a length of 30, it is still
        // active after the merge.
        Assert.True(GameData.Instance.GetPremium().IsActive());
        // The specification level keeps the higher local 3 over the cloud's 1, and play time is at
        // least the cloud's 20.
        Assert.Equal(3, local.GetInt(SaveKeys.GetShip_SpecificationLevelKey("Fletcher", ShipSpecificationType.HP)));
        Assert.True(local.GetFloat(SaveKeys.GetInGameTimeElapsedKey()) >= 20f);
    }

    // A cloud save with no more play time than the local one is merged into it, with no reload.
    [Fact]
    public void ACloudSaveWithLessPlayTimeIsMergedIntoTheLocalOne()
    {
        StartToMainMenu();
        // Both sides have the same play time of 50. A tie keeps the local save as the base and
        // does not reload.
        SavedData.Instance.SetFloat(SaveKeys.GetInGameTimeElapsedKey(), 50);
        Save cloud = new Save();
        cloud.SetFloat(SaveKeys.GetInGameTimeElapsedKey(), 50);
        cloud.SetInt(SaveKeys.GetGoldEarnedKey(), 900);
        // The current save object is captured before the callback, so Assert.Same below shows the
        // cloud data was merged into it and the object was not replaced.
        Save local = SavedData.Instance.GetCurrentSave();
        Callback("OnSavedGameDataRead", SavedGameRequestStatus.Success, cloud.Serialize());
        Program.Frames(2);
        Assert.Equal("MAIN_MENU_SCENE", Scene);
        Assert.Same(local, SavedData.Instance.GetCurrentSave());
        // The cloud's gold earned of 900 is taken into the local save, so the balance becomes 900.
        Assert.Equal(900, Money.Gold());
    }

    // In a conflict the side with more play time is the base, either way round; the other's higher levels and flags join it.
    [Fact]
    public void AConflictKeepsTheSideWithMorePlayTime()
    {
        StartToMainMenu();
        // Option level and upgrade start time for one weapon slot, and the same pair for a ship
        // specification: the pairs the merge handles together.
        string level = SaveKeys.GetShip_WeaponClassOption_OptionLevelKey("Yamato", ShipWeaponType.MainGun, 0, "Turret100");
        string upgrade = SaveKeys.GetShip_WeaponClassOption_OptionLevelUpgradeStartTimeKey("Yamato", ShipWeaponType.MainGun, 0, "Turret100");
        string spec = SaveKeys.GetShip_SpecificationLevelKey("Yamato", ShipSpecificationType.Speed);
        string specUpgrade = SaveKeys.GetShip_SpecificationLevelUpgradeStartTimeKey("Yamato", ShipSpecificationType.Speed);
        // original has 5 of play time and unmerged has 6, so unmerged is the base. original
        // carries the higher option level 4, a flag and 12 kills, which must join the base.
        Save original = new Save();
        original.SetFloat(SaveKeys.GetInGameTimeElapsedKey(), 5);
        original.SetInt(level, 4);
        original.SetInt(spec, 2);
        original.SetDateTime(specUpgrade, new DateTime(2020, 1, 1));
        original.SetBool(SaveKeys.GetBeginnerOfferDisabledKey(), true);
        original.SetInt(SaveKeys.GetStatisticsSkill_Kills(), 12);
        Save unmerged = new Save();
        unmerged.SetFloat(SaveKeys.GetInGameTimeElapsedKey(), 6);
        unmerged.SetInt(level, 2);
        // unmerged has an upgrade running from level 2. Once original's level 4 replaces that
        // level, the upgrade start time is dropped from the merged save.
        unmerged.SetDateTime(upgrade, new DateTime(2020, 1, 1));
        unmerged.SetInt(spec, 2);
        // Both sides are at specification level 2, and the merged save keeps original's earlier
        // start time, not unmerged's later one.
        unmerged.SetDateTime(specUpgrade, new DateTime(2020, 2, 1));
        unmerged.SetInt(SaveKeys.GetStatisticsSkill_Kills(), 3);

        Resolver resolver = new Resolver();
        Metadata originalMeta = new Metadata(), unmergedMeta = new Metadata();
        // Arguments follow the callback's order: the resolver, then each side's metadata followed
        // by its bytes.
        Callback("ConflictCallback", resolver, originalMeta, original.Serialize(), unmergedMeta, unmerged.Serialize());
        // The side with more play time is chosen, and its merged bytes come back through
        // ResolveConflict.
        Assert.Same(unmergedMeta, resolver.Chosen);
        Save merged = new Save(resolver.Data);
        Assert.Equal(6f, merged.GetFloat(SaveKeys.GetInGameTimeElapsedKey()));
        Assert.Equal(4, merged.GetInt(level));
        Assert.False(merged.HasKey(upgrade));
        Assert.Equal(new DateTime(2020, 1, 1), merged.GetDateTime(specUpgrade));
        Assert.True(merged.GetBool(SaveKeys.GetBeginnerOfferDisabledKey()));
        // Kills keep the higher 12 over the base's 3.
        Assert.Equal(12, merged.GetInt(SaveKeys.GetStatisticsSkill_Kills()));

        resolver = new Resolver();
        // With the two sides swapped, unmerged is still chosen and level 4 is still kept, so the
        // outcome follows play time, not argument order.
        Callback("ConflictCallback", resolver, unmergedMeta, unmerged.Serialize(), originalMeta, original.Serialize());
        Assert.Same(unmergedMeta, resolver.Chosen);
        Assert.Equal(4, new Save(resolver.Data).GetInt(level));
    }

    // A save with the renamed weapon options moves their level, upgrade and purchase to the new names.
    [Fact]
    public void OldWeaponKeysMoveToTheirNewNames()
    {
        Save old = new Save();
        DateTime started = new DateTime(2021, 3, 4);
        // Each option is written under its old name; no game start is needed, because the move
        // happens when a Save is built from the bytes.
        old.SetInt(SaveKeys.GetShip_WeaponClassOption_OptionLevelKey("Yamato", ShipWeaponType.MainGun, 0, "Turret49"), 5);
        old.SetDateTime(SaveKeys.GetShip_WeaponClassOption_OptionLevelUpgradeStartTimeKey("Yamato", ShipWeaponType.SecondGun, 2, "Turret52"), started);
        old.SetBool(SaveKeys.GetShip_WeaponClassOption_OptionPurchasedStateKey("Musashi", ShipWeaponType.Interceptor, 0, "Warplane6"), true);
        // The selected-option string that names an old option is removed entirely, not renamed.
        old.SetString(SaveKeys.GetShip_WeaponClassOptionCurrentOptionKey("Yamato", ShipWeaponType.MainGun, 0), "Turret49");
        // The same old option name on another ship is left as it is, so the rename depends on
        // ship, weapon type and slot.
        old.SetInt(SaveKeys.GetShip_WeaponClassOption_OptionLevelKey("Tirpitz", ShipWeaponType.MainGun, 0, "Turret49"), 2);

        // Deserializing is where the move happens: level, upgrade start time and purchase state
        // reach the new option names, and the old keys are gone.
        Save loaded = new Save(old.Serialize());
        Assert.Equal(5, loaded.GetInt(SaveKeys.GetShip_WeaponClassOption_OptionLevelKey("Yamato", ShipWeaponType.MainGun, 0, "Turret100")));
        Assert.False(loaded.HasKey(SaveKeys.GetShip_WeaponClassOption_OptionLevelKey("Yamato", ShipWeaponType.MainGun, 0, "Turret49")));
        Assert.Equal(started, loaded.GetDateTime(SaveKeys.GetShip_WeaponClassOption_OptionLevelUpgradeStartTimeKey("Yamato", ShipWeaponType.SecondGun, 2, "Turret105")));
        Assert.True(loaded.GetBool(SaveKeys.GetShip_WeaponClassOption_OptionPurchasedStateKey("Musashi", ShipWeaponType.Interceptor, 0, "Warplane11")));
        Assert.False(loaded.HasKey(SaveKeys.GetShip_WeaponClassOptionCurrentOptionKey("Yamato", ShipWeaponType.MainGun, 0)));
        Assert.Equal(2, loaded.GetInt(SaveKeys.GetShip_WeaponClassOption_OptionLevelKey("Tirpitz", ShipWeaponType.MainGun, 0, "Turret49")));
    }

    // The first menu entry signs in; it fails here: an error popup, and auto sign-in is turned off.
    [Fact]
    public void AFailedSignInShowsAPopupAndTurnsOffAutoSignIn()
    {
        StartToMainMenu();
        // The menu's texts show the localized sign-in failure message in upper case.
        Assert.Contains(LanguageManager.Instance.GetTextValue("GPSConnectFailed").ToUpper(), Run("texts"));
        // The stored result is read with a default of true, so false here proves the failure was
        // written.
        Assert.False(SavedData.Instance.GetBool(SaveKeys.GetLastGPSConnectionResultKey(), true));
        Assert.False(SocialBridge.Instance.IsConnected());
    }

    // After a failed sign-in the next launch does not try again.
    [Fact]
    public void AfterAFailureTheNextLaunchDoesNotSignIn()
    {
        Save save = new Save();
        // A stored false result before start-up disables the automatic attempt, so neither the
        // failure line in the log nor the popup appears.
        save.SetBool(SaveKeys.GetLastGPSConnectionResultKey(), false);
        File.WriteAllBytes(SaveFile, save.Serialize());
        string log = Log(StartToMainMenu);
        Assert.DoesNotContain("sign-in failed", log);
        Assert.DoesNotContain(LanguageManager.Instance.GetTextValue("GPSConnectFailed").ToUpper(), Run("texts"));
    }

    // Signed out, the player's name is a saved random one; earned rank is saved (no leaderboard to send to).
    [Fact]
    public void ThePlayerNameIsASavedRandomNameAndRankIsKept()
    {
        StartToMainMenu();
        PlayerData player = GameData.Instance.GetPlayerData();
        string name = player.PlayerName();
        // The generated name is the localized Player text, an underscore, then seven letters or
        // digits.
        Assert.Matches(new Regex("^" + LanguageManager.Instance.GetTextValue("Player") + "_[A-Za-z0-9]{7}$"), name);
        // Asking again returns the same name, and that name is also stored under the player name
        // key.
        Assert.Equal(name, player.PlayerName());
        Assert.Equal(name, SavedData.Instance.GetString(SaveKeys.GetPlayerNameKey()));

        // Earning 60 and spending 5 leaves 60 earned in the save but a rank of 55, which is level
        // 2.
        player.EarnRank(60);
        player.SpendRank(5);
        Assert.Equal(60, SavedData.Instance.GetInt(SaveKeys.GetRankEarnedKey()));
        Assert.Equal(55, player.Rank());
        Assert.Equal(2, player.CurrentLevel());
    }
}
