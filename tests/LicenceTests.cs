using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SmartLocalization;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class LicenceTests : GameTest
{

    private static Transform Popup(string message)
    {
        Text text = Engine.Objects.SelectMany(o => o.GetComponents<Text>()).FirstOrDefault(t => t.gameObject.name == "Message" && t.text.StartsWith(message));
        return text == null ? null : text.transform.parent;
    }

    // A buy button's purchase stops at the native token check, even when the store would answer paid.
    [Fact]
    public void APurchaseIsRefusedByTheTokenCheckEvenIfTheStorePays()
    {
        StartToMainMenu();
        AndroidInAppPurchaseManager.TestAnswersPaid = true;
        bool granted = false;
        string log = Log(() => InAppManager.Instance.Purchase(InAppManager.gold_package_1, () => granted = true));
        Program.Frames(2);
        Assert.Contains("Analytics event: purchase_ref", log);
        Assert.DoesNotContain("purchase_call", log);
        Assert.DoesNotContain("Billing: Purchased", log);
        Assert.False(granted);
        Assert.Equal(0, Money.Gold());
    }

    // A purchase the store reports with a forged, empty or malformed signature is not granted: error popup.
    [Fact]
    public void AReceiptThatIsNotSignedByTheStoreKeyIsRefused()
    {
        StartToMainMenu();
        AndroidInAppPurchaseManager.TestAnswersPaid = true;
        AndroidInAppPurchaseManager.TestOriginalJson = "{\"orderId\":\"1\",\"productId\":\"gold_package_1\",\"purchaseState\":0}";
        byte[] forged = new byte[256];
        new System.Random(1).NextBytes(forged);
        foreach (string signature in new[] { Convert.ToBase64String(forged), string.Empty, "not base64", null })
        {
            AndroidInAppPurchaseManager.TestSignature = signature;
            int popups = PopupsManager.Instance.ActivePopups();
            string log = Log(() => AndroidInAppPurchaseManager.Client.Purchase(InAppManager.gold_package_1));
            Assert.Contains("Analytics event: pub_key_verify ", log);
            Assert.Equal(popups + 1, PopupsManager.Instance.ActivePopups());
            Assert.NotNull(Popup(Text("PurchaseFailedPublicKey")));
            Assert.Equal(0, Money.Gold());
            Assert.False(PurchaseVerify.Verify(AndroidInAppPurchaseManager.TestOriginalJson, signature));
        }
    }

    // The store's own answer (unpaid: cancelled by the user) grants nothing and shows no error.
    [Fact]
    public void ACancelledPurchaseGrantsNothingSilently()
    {
        StartToMainMenu();
        int popups = PopupsManager.Instance.ActivePopups();
        string log = Log(() => AndroidInAppPurchaseManager.Client.Purchase(InAppManager.premium_10_days));
        Assert.Contains("Billing: User cancelled", log);
        Assert.DoesNotContain("purchase_failed", log);
        Assert.Equal(popups, PopupsManager.Instance.ActivePopups());
        Assert.False(GameData.Instance.GetPremium().IsActive());
    }

    // The cheat watch starts once, with the first loading screen, and stays across scenes.
    [Fact]
    public void TheCheatWatchStartsOnce()
    {
        StartToMainMenu();
        HackChecker checker = Find<HackChecker>();
        Assert.NotNull(checker);
        MySceneManager.InstantPushScene(Scenes.LOADING_SCREEN_SCENE);
        RunUntil(() => Scene == "MAIN_MENU_SCENE", 900);
        Assert.Same(checker, Find<HackChecker>());
        Assert.Single(Engine.Objects.Where(o => o.name == "HackChecker"));
    }

    // The installation check refuses here (no store installer, bad signature, debuggable): popup, then quit.
    [Fact]
    public void TheInstallationCheckRefusesAndQuitsAfterThePopup()
    {
        StartToMainMenu();
        bool passed = true;
        string log = Log(() => passed = APKIntegrityCheck.Check());
        Assert.False(passed);
        Assert.Contains("Analytics event: tamper", log);
        Assert.Contains("Analytics event: wild {id=}", log);
        Assert.Contains("Analytics event: debug", log);
        Transform popup = Popup(Text("APKCheckError") + "\nCode:7");
        Assert.NotNull(popup);
        Assert.False(Engine.QuitRequested);
        popup.Find("OkButton").GetComponent<Button>().onClick.Invoke();
        Assert.True(Engine.QuitRequested);
    }

    // TailAdd renames its object to the first four letters plus the native code; a shorter name stays.
    [Fact]
    public void TailAddRenamesItsObjectWithTheNativeCode()
    {
        string log = Log(StartToMainMenu);
        Assert.Contains("Analytics event: main_event_b {data=" + FenneRoNative.GetFuncB() + "}", log);
        foreach (string name in new[] { "Version_1_2", "V1" })
        {
            GameObject target = new GameObject(name);
            GameObject holder = new GameObject("TailAdd");
            holder.SetActive(false);
            TailAdd tail = holder.AddComponent<TailAdd>();
            typeof(TailAdd).GetField("mObject", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tail, target);
            holder.SetActive(true);
            Assert.Equal(name.Length < 4 ? name : name.Substring(0, 4) + FenneRoNative.GetFuncG(), target.name);
        }
    }

    // Times saved in the future (the clock was moved back) restart the daily reward and offer timers.
    [Fact]
    public void AClockMovedBackRestartsTheTimers()
    {
        Save save = new Save();
        save.SetDateTime(SaveKeys.GetDailyRewardLastRewardedTimeKey(), DateTime.Now.AddDays(3));
        save.SetDateTime(SaveKeys.GetPackagesStartTimeKey(), DateTime.Now.AddHours(5));
        File.WriteAllBytes(Path.Combine(FenneRoNative.GetDirectory("storage"), "rtti_routines.dat"), save.Serialize());
        StartToMainMenu();
        Assert.True(SavedData.Instance.GetDateTime(SaveKeys.GetDailyRewardLastRewardedTimeKey()) <= DateTime.Now);
        Assert.True(SavedData.Instance.GetDateTime(SaveKeys.GetPackagesStartTimeKey()) <= DateTime.Now);
        Assert.Contains("Timer: 23:59:5", Run("frames 60", "texts"));
    }

    // In an online battle a local clock that runs more than 2 s off the server's gets the player out, once.
    [Fact]
    public void TimeCheatingInAnOnlineBattleForcesTheLeave()
    {
        StartToMainMenu();
        PhotonNetwork.ConnectUsingSettings("1");
        RunUntil(() => PhotonNetwork.connectionState == ConnectionState.Connected, 30);
        PhotonNetwork.CreateRoom("battle", null, null);
        RunUntil(() => PhotonNetwork.inRoom, 30);
        GamePlaySceneController.SetIsOnline(true);
        // The battle's controller (Awake only: the rest of the battle scene is not part of this rule).
        GameObject battle = new GameObject("GamePlaySceneController");
        battle.SetActive(false);
        battle.AddComponent<GamePlaySceneController>().enabled = false;
        battle.SetActive(true);
        new GameObject("GamePlayTimeCheatingCheck").AddComponent<GamePlayTimeCheatingCheck>();

        // The server's clock (the host's frames) keeps up with the local one: nothing happens.
        string log = Log(() => Program.Frames(30));
        Assert.DoesNotContain("gameplay_time_cheating", log);
        Assert.True(PhotonNetwork.inRoom);

        // Frames of 1 s run in far less real time: the local clock falls more than 2 s behind the server's.
        Engine.FrameTime = 1f;
        log = Log(() => Program.Frames(5));
        Assert.Single(log.Split('\n').Where(l => l.StartsWith("Analytics event: gameplay_time_cheating")));
        Assert.False(PhotonNetwork.inRoom);
    }
}
