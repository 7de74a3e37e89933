using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SmartLocalization;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class DevToolsTests : GameTest
{

    // The data check finds no hard error in the game's ship and weapon data.
    [Fact]
    public void TheDataCheckRunsCleanOnTheGameData()
    {
        StartToMainMenu();
        new Testing();
    }

    // The translation export writes the keys, and one file per language with one value per key of that language.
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

    // The weapon-use report names the ships offering the listed gun; the listed warplane is no ship's interceptor
    // (Hornet carries it as a bomber, which the report does not look at).
    [Fact]
    public void TheWeaponUseReportNamesTheShipsUsingAWeapon()
    {
        StartToMainMenu();
        string log = Log(DevelopementFunctions.FindAllWeaponUses);
        Assert.Contains("Main Guns in ship: Grosser", log);
        Assert.DoesNotContain("Interceptors in ship", log);
    }

    // The balancing tool refuses to run on a phone and changes no ship data.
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

    /// <summary>
    /// Runs a thumbnail tool as its editor scene holds it (a camera and an output texture) for the frames given, and
    /// counts the PNG files it writes with the prefix given. Its Windows output path is a file name here, in the
    /// test's folder.
    /// </summary>
    private int RenderThumbnails<T>(int frames, string prefix) where T : MonoBehaviour
    {
        T tool = new GameObject(typeof(T).Name).AddComponent<T>();
        typeof(T).GetField("mRenderCamera", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tool, new GameObject("Camera").AddComponent<Camera>());
        typeof(T).GetField("mOutputTexture", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tool, new RenderTexture(512, 512, 24));
        string cwd = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(mDataPath);
        try { Program.Frames(frames); } finally { Directory.SetCurrentDirectory(cwd); }
        return Directory.GetFiles(mDataPath, "*" + prefix + "*").Length;
    }

    // The ship thumbnail tools render every ship, the last one too.
    [Fact]
    public void TheShipThumbnailToolsRenderEveryShip()
    {
        StartToMainMenu();
        Assert.Equal(40, RenderThumbnails<ShipThumbnailRenderer>(90, "shipThumbnail_"));
        Assert.Equal(40, RenderThumbnails<ShipOutlineThumbnailRenderer>(90, "shipOutline_"));
        Assert.Empty(Engine.Exceptions);
    }

    // The weapon thumbnail tool loads and renders each torpedo, warplane and turret it names.
    [Fact]
    public void TheWeaponThumbnailToolRendersEveryWeapon()
    {
        StartToMainMenu();
        Assert.Equal(9 + 14 + 131, RenderThumbnails<WeponThumbnailRenderer>(1, "weaponThumbnail_"));
        Assert.Empty(Engine.Exceptions);
    }
}
