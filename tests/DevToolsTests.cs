using System;
using System.IO;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class DevToolsTests : GameTest
{

    // N2: the data check finds no hard error in the game's ship and weapon data.
    [Fact]
    public void TheDataCheckRunsCleanOnTheGameData()
    {
        StartToMainMenu();
        new Testing();
    }

    // N1: the translation export writes the keys, and one file per language with one value per key of that language.
    [Fact]
    public void TheTranslationExportWritesEveryLanguage()
    {
        StartToMainMenu();
        int keys = LanguageManager.Instance.GetAllKeys().Count;
        new GameObject("TranslationExporter").AddComponent<TranslationExporter>();
        Program.Frames(1);
        Assert.Equal(keys, File.ReadAllLines(Path.Combine(mDataPath, "trans_keys.txt")).Length);
        foreach (SmartCultureInfo language in LanguageManager.Instance.GetSupportedLanguages())
        {
            string[] values = File.ReadAllLines(Path.Combine(mDataPath, "trans_" + language.languageCode + ".txt"));
            LanguageManager.Instance.ChangeLanguage(language.languageCode);
            Assert.Equal(LanguageManager.Instance.GetAllKeys().Select(k => LanguageManager.Instance.GetTextValue(k) + ";+"), values);
        }
    }

    // N3: the weapon-use report names the ships offering the listed gun; the listed warplane is no ship's interceptor
    // (Hornet carries it as a bomber, which the report does not look at).
    [Fact]
    public void TheWeaponUseReportNamesTheShipsUsingAWeapon()
    {
        StartToMainMenu();
        string log = Log(DevelopementFunctions.FindAllWeaponUses);
        Assert.Contains("Main Guns in ship: Grosser", log);
        Assert.DoesNotContain("Interceptors in ship", log);
    }

    // N4: the balancing tool refuses to run on a phone and changes no ship data.
    [Fact]
    public void TheBalancingToolRefusesOnAPhone()
    {
        StartToMainMenu();
        ShipData fletcher = ShipsData.Instance.GetShipData("Fletcher");
        float rent = fletcher.GetRentFor1DayPrice().GetValue();
        new GameObject("ShipsPowerBalancing").AddComponent<ShipsPowerBalancing>();
        Program.Frames(1);
        Assert.Contains(Engine.Exceptions, e => e.Message == "ShipsPowerBalancing on mobile");
        Assert.Equal(rent, fletcher.GetRentFor1DayPrice().GetValue());
    }
}
