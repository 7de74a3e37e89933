/*
 * Drives the game from the main menu into the admiral scene and checks what that scene shows and
 * does. Each test starts at the main menu through the base class helpers, prepares saved data
 * first when needed, then opens the scene with OpenAdmiral. It reads the screen through the
 * "texts" command, inspects private button and panel fields, and ends by checking that the engine
 * recorded no exceptions.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.StandIn;
using Xunit;

/// <summary>Admiral, opened by the main menu's admiral button.</summary>
public class AdmiralTests : GameTest
{
    /// <summary>
    /// Clicks the menu handler, runs 60 frames, then waits at most 300 more frames for the scene
    /// name. It then runs 3 frames before any test reads the screen.
    /// </summary>
    private void OpenAdmiral()
    {
        Run("click MainMenuSceneController.OnAdmiralTriggered", "frames 60");
        RunUntil(() => Scene == "ADMIRAL_SCENE", 300);
        Program.Frames(3);
    }

    [Fact]
    public void CareerStatisticsShowTheSavedCounts()
    {
        StartToMainMenu();
        PlayerData player = GameData.Instance.GetPlayerData();
        // The rank for level 3 is earned and the main gun counts are saved before the scene opens,
        // so the scene finds them when it loads; the test expects "BigRank: 3" from this.
        player.EarnRank(player.GetLevelRank(3));
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsMainGuns_Shots(), 1234);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsMainGuns_Kills(), 7);
        OpenAdmiral();
        string texts = Run("texts");
        Assert.Contains("BigRank: 3", texts);
        // The saved 1234 shots appear with a space as the thousands separator.
        Assert.Contains("Shots: 1 234", texts);
        Assert.Contains("PlayerName: " + player.PlayerName(), texts);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BackAndEscapeReturnToTheMenu()
    {
        StartToMainMenu();
        OpenAdmiral();
        Run("click AdmiralSceneController.OnBackTriggered", "frames 60");
        Assert.Equal("MAIN_MENU_SCENE", Scene);
        OpenAdmiral();
        Run("key Escape", "frames 60");
        Assert.Equal("MAIN_MENU_SCENE", Scene);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALeaderboardTabIsSelectedAndShowsNotSignedIn()
    {
        StartToMainMenu();
        OpenAdmiral();
        // After By Kills and Show All are clicked, the selected tab's button is no longer
        // interactable while the other tabs stay pressable. With no sign-in, the list's
        // not-connected panel is active.
        Run("click AdmiralSceneLeaderboardsButtons.OnByKillsTriggered", "click AdmiralSceneLeaderboardsButtons.OnShowAllTriggered", "frames 2");
        AdmiralSceneLeaderboardsButtons tabs = Find<AdmiralSceneLeaderboardsButtons>();
        Assert.False(Field<Button>(tabs, "mByKillsButton").interactable);
        Assert.True(Field<Button>(tabs, "mByDamageButton").interactable);
        Assert.True(Field<GameObject>(Find<AdmiralSceneLeaderboardList>(), "mNotConnected").activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnAdmiralSkillLevelIsSavedUpToItsMaximum()
    {
        StartToMainMenu();
        AdmiralSkill skill = GameData.Instance.GetAdmiralSkills().GetSkill(AdmiralSkillType.IncreaseItemDrop);
        // The level is raised until IsMaxed. A new AdmiralSkills then reads the level back, and it
        // must equal LevelsCount, which shows that every step was saved.
        while (!skill.IsMaxed())
        {
            skill.IncreaseLevel();
        }
        Assert.Equal(skill.LevelsCount(), new AdmiralSkills().GetSkill(AdmiralSkillType.IncreaseItemDrop).CurrentLevel());
    }
}
