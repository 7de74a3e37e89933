/*
 * UI-driven tests for the ship customize scene on the default ship. Each test enters the scene
 * from the main menu, switches categories and presses option buttons found among active scene
 * objects. The tests then check the equipped option in PlayerShipsState, the purchase flag in
 * SavedData, the money balances and the ship shown in the menu. Between steps, frames are run so
 * the scene can react.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Customize on the default ship: categories, preview and equip, buying options.
/// </summary>
public class CustomizeTests : GameTest
{
    private void EnterCustomize()
    {
        StartToMainMenu();
        // Ten frames give the scene switch time to finish before the scene name is checked.
        Run("click MainMenuSceneController.OnCustomizeTriggered", "frames 10");
        Assert.Equal("CUSTOMIZE_SCENE", Scene);
    }

    /// <summary>Presses a category button: the scene's #0, #1, #2 are Flags, Signals, Camouflage.</summary>
    private static void Category(ShipCustomizationType type)
    {
        // The enum's integer value picks the matching button suffix.
        Run("click CustomizeSceneController.OnSpecificationTriggered CustomizeSpecificationButton#" + (int)type, "frames 2");
    }

    /// <summary>The option buttons now listed, in their order.</summary>
    private static string[] Options()
    {
        // Only active objects are searched, so buttons of a category that is not shown are left
        // out; the order follows Engine.Objects.
        return Engine.Objects.Where(o => o.activeInHierarchy)
            .Select(o => o.GetComponent<CustomizeSceneCustomizeOptionButton>()).Where(b => b != null)
            .Select(b => b.GetOption().GetName()).ToArray();
    }

    private static void Press(string option)
    {
        Engine.Objects.Where(o => o.activeInHierarchy)
            .Select(o => o.GetComponent<CustomizeSceneCustomizeOptionButton>())
            .First(b => b != null && b.GetOption().GetName() == option).OnTriggered();
        Run("frames 2");
    }

    private static string Used(ShipCustomizationType type)
    {
        // This is the equipped option, which can differ from the one only previewed.
        return PlayerShipsState.Instance.GetCustomizeClassOption(Ships.sDefaultShip, type);
    }

    private static bool Owned(string option, ShipCustomizationType type)
    {
        // With no saved entry this reads false, meaning not owned.
        return SavedData.Instance.GetBool(SaveKeys.GetShip_CustomizeClassOption_OptionPurchasedStateKey(Ships.sDefaultShip, type, option), false);
    }

    /// <summary>The flag the menu ship flies; null for none.</summary>
    private static Texture ShownFlag()
    {
        // Only a child whose name starts with "ShipFlag" counts; when none exists this returns
        // null.
        ShipFlagInstance flag = MenuShipController.Instance.GetCurrentShip().GetComponentsInChildren<ShipFlagInstance>()
            .FirstOrDefault(f => f.name.StartsWith("ShipFlag"));
        return flag == null ? null : flag.GetFlagTexture();
    }

    private static MarketTabs.Tab MarketTab
    {
        // The field is private and static, so it is read by reflection with a null target.
        get { return (MarketTabs.Tab)typeof(MarketTabs).GetField("sCurrentTab", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null); }
    }

    [Fact]
    public void CategoriesListTheirOptionsByRarityAndAimTheCamera()
    {
        EnterCustomize();
        Assert.Equal(new[] { "Default", "English", "Portuguese", "Spanish", "Sweden", "Pirate" }, Options());
        // The scene opens on the Flags category, as the list above shows.
        Assert.Contains("Title: NO FLAG", Run("texts"));

        Category(ShipCustomizationType.Signals);
        Assert.Equal(new[] { "Default", "Bravo", "Oscar", "Victor" }, Options());
        ShipData data = MenuShipController.Instance.GetCurrentShip().GetShipData();
        // Signals aims the menu camera at the ship's signal object; Camouflage below clears the
        // focus.
        Assert.Same(data.GetShipSignalCustomization().transform, MenuShipController.Instance.mCameraFocusPoint);

        Category(ShipCustomizationType.Camouflage);
        Assert.Equal(new[] { "Default", "Hexagon", "Blazing" }, Options());
        Assert.Null(MenuShipController.Instance.mCameraFocusPoint);
        Assert.Empty(Engine.Exceptions);
        Run("click CustomizeSceneController.OnBackTriggered", "frames 10");
        Assert.Equal("MAIN_MENU_SCENE", Scene);
    }

    [Fact]
    public void AnUnownedOptionIsOnlyPreviewedAndRevertedOnLeavingTheCategory()
    {
        EnterCustomize();
        Press("English");

        Assert.Equal("English", ShownFlag().name);
        Assert.Equal(Constants.sDefault, Used(ShipCustomizationType.Flags));
        // The buy button's active "Content" child shows that a purchase is offered for the
        // previewed option.
        Assert.True(Find<CustomizeBuyForeverButton>().transform.Cast<Transform>().First(t => t.name == "Content").gameObject.activeSelf);

        Category(ShipCustomizationType.Signals);
        // Leaving the category drops the preview, and no flag is shown.
        Assert.Null(ShownFlag());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EachBuffOfAnOptionShowsOnItsOwnBar()
    {
        EnterCustomize();
        Press("Pirate");
        string texts = Run("frames 30", "texts");
        // Each asserted bonus is about 15% of its base, for example 112 500 × 0.15 = 16 875 and
        // 29.0 × 0.15 ≈ 4.4; reload time is shown as a decrease.
        Assert.Contains("TitleText: HP\nValueText: 112 500<color=#00FF00FF> + 16 875</color>", texts);
        Assert.Contains("TitleText: SPEED\nValueText: 29.0kn<color=#00FF00FF> + 4.4kn</color>", texts);
        Assert.Contains("TitleText: DAMAGE\nValueText: 10 275<color=#00FF00FF> + 1 541</color>", texts);
        Assert.Contains("TitleText: RELOAD TIME\nValueText: 11s<color=#00FF00FF> - 2s</color>", texts);
    }

    [Fact]
    public void BuyingAnOptionPaysAndEquipsItAndAnOwnedOneIsEquippedByPressingIt()
    {
        EnterCustomize();
        // The zero balance asserted after the purchase expects this sum to be spent exactly.
        Money.EarnDollars(60500);
        Press("English");

        Run("click CustomizeBuyForeverButton.OnTriggered", "frames 2");

        Assert.Equal(0, Money.Dollars());
        Assert.True(Owned("English", ShipCustomizationType.Flags));
        Assert.Equal("English", Used(ShipCustomizationType.Flags));

        // An owned option is equipped on press, with no further payment.
        Press("Default");
        Assert.Equal(Constants.sDefault, Used(ShipCustomizationType.Flags));
        Press("English");
        Assert.Equal("English", Used(ShipCustomizationType.Flags));
        Assert.Equal(0, Money.Dollars());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BuyingShortOfGoldGetsNothingAndOpensTheGoldMarket()
    {
        EnterCustomize();
        // Twenty-four gold is too little for Hexagon, so the purchase is refused.
        Money.EarnGold(24);
        Category(ShipCustomizationType.Camouflage);
        Press("Hexagon");

        Run("click CustomizeBuyForeverButton.OnTriggered", "frames 10");

        Assert.Equal(24, Money.Gold());
        Assert.False(Owned("Hexagon", ShipCustomizationType.Camouflage));
        Assert.Equal(Constants.sDefault, Used(ShipCustomizationType.Camouflage));
        Assert.Equal("MARKET_SCENE", Scene);
        // A failed gold purchase opens the market on its Gold tab.
        Assert.Equal(MarketTabs.Tab.Gold, MarketTab);
    }

    [Fact]
    public void APremiumOptionForRealMoneyStaysRefused()
    {
        // This static switch makes the purchase manager answer as paid. The finally block resets
        // it so other tests are not affected.
        AndroidInAppPurchaseManager.TestAnswersPaid = true;
        try
        {
            EnterCustomize();
            Category(ShipCustomizationType.Signals);
            Press("Victor");

            Run("click CustomizeBuyForeverButton.OnTriggered", "frames 30");

            Assert.False(Owned("Victor", ShipCustomizationType.Signals));
            Assert.Equal(Constants.sDefault, Used(ShipCustomizationType.Signals));
            // The ads-disabled flag must stay unset as well.
            Assert.False(SavedData.Instance.GetBool(SaveKeys.GetAdsDisabledKey(), false));
        }
        finally
        {
            AndroidInAppPurchaseManager.TestAnswersPaid = false;
        }
    }
}
