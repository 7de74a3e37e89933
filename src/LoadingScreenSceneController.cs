/*
 * Shows a splash and progress bar while preloading, one per frame, the Resources assets the next
 * scene needs, then loads that scene asynchronously. Callers pick the target with
 * SetNextSceneToLoad before opening this scene, as GPSManager does when a cloud save arrives.
 * Loaded assets are kept referenced by a holder object that survives the scene change and is
 * cleared when the main menu or gameplay is entered. The first instance after app start also runs
 * the one-time startup of the game's services and reads the store version from the store page in a
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using SmartLocalization.LanguageSpecific;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using UnityEngine.Networking;
using System.Linq;

public class LoadingScreenSceneController : MonoBehaviour
{
    /// <summary>
    /// Filled from the store page by WaitForWWWRequest; stays null if the page could not be fetched
    /// or parsed.
    /// </summary>
    public static string sStoreVersionName;

    //следующая сцена, которая будет загружена
    private static Scenes sNextSceneToLoad = Scenes.MAIN_MENU_SCENE;

    /// <summary>
    /// Static, so it counts every loading screen shown since the process started; only the value 1
    /// runs startup.
    /// </summary>
    private static int sInstancesCounter; // Works one time after app starts

    [SerializeField]
    private string[] mSplashes;

    [SerializeField]
    private Image mSplashImage;
    [SerializeField]
    private Text mGameVersion;
    [SerializeField]
    private Image mProgressFill;
    [SerializeField]
    private GameObject miOSHapticPrefab;
    [SerializeField]
    private GameObject miOSUninstallPrefab;

    private AsyncOperation mSceneLoadingRequest;
    private ResourceRequest mCurrentResourceRequest;
    private List<string> mResources;
    /// <summary>
    /// -1 before loading starts; each Update that has no request pending moves it forward, and
    /// reaching mResources.Count starts the scene load.
    /// </summary>
    private int mCurrentRequeIndex;

    /// <summary>
    /// One holder for the whole app, created on the first Awake and kept across scene loads.
    /// </summary>
    private static LoadingScreenAssetsHolder sAssetsHolder;
    //счетчик кадров, для того, чтобы можно было запланировать (2 кадр)  инстанциирование AmplifyColorPreInit
    private int mFrameCounter;
    //объект, в котором hookup скрипт AmplifyColorPreInit (2 кадр)
    private GameObject mAmplifyColor;

    //для того, чтобы указать какую сцену загружать - сцену главного меню(если перешли из геймплея), либо сцену геймплея(если зашли с главного меню)
    public static void SetNextSceneToLoad(Scenes scene)
    {
        sNextSceneToLoad = scene;
    }

    public static void OnMainMenuEntered()
    {
        // The unity null check also skips a holder whose object has been destroyed.
        if (sAssetsHolder)
        {
            sAssetsHolder.Clear();
        }        
    }

    public static void OnGamePlayEntered()
    {
        if (sAssetsHolder)
        {
            sAssetsHolder.Clear();
        }        
    }

    //инициализация ресурсов, которые будут нужны для следующей сцены
    private void Awake()
    {
        sInstancesCounter++;
        // Later loading screens show a random splash; the first one after start replaces it with
        // the first entry.
        string currentSplash = mSplashes[MyMath.GetRandomInt(0, mSplashes.Length - 1)];

        if (sInstancesCounter == 1)
        {
            AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
            AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
            AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");

            string key = SaveKeys.GetSessionsCountKey();
            // GetInt returns 0 for a missing key, so the first session stores 1.
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);       
            
            HackChecker.Init();           
            // These services are initialized before GameData settings and ship state are read
            // below, and before the resource list is built.
            SavedData.Init();
            InAppManager.Init();
            AdsManager.Init();
            FPSCalculator.Init();
            SocialBridge.Init();
            PopupsManager.Init();                      
            GameData.Instance.GetSettings().ApplyCurrentSettings();
            PlayerShipsState.Instance.Check();
            
            string url = "https://play.google.com/store/apps/details?id=com.FenneRo.BattleOfWarships&hl=en";
            StartCoroutine(WaitForWWWRequest(new WWW(url)));

            currentSplash = mSplashes[0];
        }

        mSplashImage.sprite = Resources.Load<Sprite>("Splashes/" + currentSplash);      
        mGameVersion.text = LanguageManager.Instance.GetTextValue("Version").ToUpper() + " " + Application.version;       
        mProgressFill.fillAmount = 0f;

        if (!sAssetsHolder)
        {
            GameObject go = new GameObject("LoadingScreenAssetsHolder");
            sAssetsHolder = go.AddComponent<LoadingScreenAssetsHolder>();
            DontDestroyOnLoad(go);
        }

        // Clearing here drops assets held from the previous loading pass before the new list is
        // loaded.
        sAssetsHolder.Clear();

        //инициализация ресурсов для следующей сцены
        mResources = new List<string>();

        if (sNextSceneToLoad == Scenes.MAIN_MENU_SCENE)
        {
            string playerShipName = PlayerShipsState.Instance.GetCurrentInUseShip();
            AddShipResources(playerShipName);

            Port currentPort = GameData.Instance.GetPortsManager().GetCurrentPort();
            mResources.Add("Ports/" + PortMethods.GetResourceName(currentPort));
        }
        else if (sNextSceneToLoad == Scenes.GAME_PLAY_SCENE)
        {
            Map currentMap = MapsManager.Instance.GetCurrentMap();
            mResources.Add("Maps/Instances/" + MapMethods.GetResourceName(currentMap));

            //пампим корабли
            List<string> addedShips = new List<string>();
            // Online, the ships come from every Photon player's custom properties; offline, from
            // the player's own ship plus the offline opponents. Duplicates are dropped in both
            // cases, e.g. own ship A with offline ships A, B, A gives A, B, so each ship prefab is
            // loaded once.
            if (GamePlaySceneController.IsOnline())
            {//проходимся по ПХ, загружаем корабли, если такого корабля еще не загружали
                PhotonPlayer[] playerList = PhotonNetwork.playerList;
                for (int i = 0; i < playerList.Length; i++)
                {
                    string ship = PhotonPlayerPropertiesHelper.GetShipName(playerList[i].CustomProperties);
                    if (!addedShips.Exists(x => x == ship))
                    {
                        addedShips.Add(ship);
                    }
                }
            }
            else
            {
                addedShips.Add(PlayerShipsState.Instance.GetCurrentInUseShip());

                for (int i = 0; i < GamePlaySceneController.OfflineShipsCount(); i++)
                {
                    string ship = GamePlaySceneController.GetOfflineShip(i);
                    if (!addedShips.Exists(x => x == ship))
                    {
                        addedShips.Add(ship);
                    }
                }
            }

            for (int i = 0; i < addedShips.Count; i++)
            {
                AddShipResources(addedShips[i]);
            }            
        }
        else
        {
            CSLog.ThrowException("Unknown scene to load");
        }

        //начинаем загружать ресурсы через первый доступный update
        mCurrentRequeIndex = -1;
        // The scene manager is told the target scene before any loading starts.
        MySceneManager.OnManuallyLoadedScene(sNextSceneToLoad);
    }

    //загрузка ресурсов, кадр за кадром, не фризит поток прилки на время загрузки
    private void Update()
    {
        mFrameCounter++;
        if (mFrameCounter == 2 && mAmplifyColor == null)
        {
            // Created on the second Update rather than in Awake; the null check keeps it to one
            // instance.
            mAmplifyColor = (GameObject)Instantiate(Resources.Load("AmplifyColorPreInit"));
        }

        // Assets load first and the scene only after all of them, so the first half of the bar
        // tracks assets and the second half the scene.
        if (mSceneLoadingRequest == null)
        {//ресурсы грузим

            if (mCurrentResourceRequest == null)//ресурсы грузить еще не начал
            {
                mCurrentRequeIndex++;
                if (mCurrentRequeIndex >= mResources.Count)
                {
                    mSceneLoadingRequest = SceneManager.LoadSceneAsync(ScenesMethods.AsString(sNextSceneToLoad));                            
                }
                else
                {
                    mCurrentResourceRequest = Resources.LoadAsync(mResources[mCurrentRequeIndex]);
                }
            }
            else//ресурс грузится
            {
                // A request whose asset is null is logged, reported to analytics and dropped, so
                // the next Update moves on to the next path without storing anything.
                if (mCurrentResourceRequest.asset == null)
                {
                    CSLog.LogWarning("Asset null:" + mResources[mCurrentRequeIndex]);
                    AnalyticsManager.Instance.OneParameterEvent("asset_null", "name", mResources[mCurrentRequeIndex]);
                    mCurrentResourceRequest = null;
                }
                else if (mCurrentResourceRequest.isDone)
                {//ресурс загружен
                    sAssetsHolder.Add(mCurrentResourceRequest.asset);
                    mCurrentResourceRequest = null;
                    // Uses the index of the finished asset, e.g. with 4 assets the bar shows 0,
                    // 0.125, 0.25 and 0.375, then jumps to 0.5 once the scene load begins.
                    mProgressFill.fillAmount = (float)mCurrentRequeIndex / (float)mResources.Count * 0.5f;                   
                }
            }
        }
        else
        {//сцена грузится
            // Multiplying by 1.111 makes a progress of 0.9 fill the bar, e.g. progress 0.45 gives
            // 0.5 + 0.5 × 0.5 = 0.75.
            mProgressFill.fillAmount = 0.5f + mSceneLoadingRequest.progress * 1.111111111f * 0.5f;
        }       
    }

    private void AddShipResources(string shipName)
    {
        mResources.Add("Ships/Instances/" + shipName);
    }

    private IEnumerator WaitForWWWRequest(WWW www)
    {
        yield return www;
        
        if (www.error == null)
        {
            string html = www.text;

            // update version
            string pattern = "itemprop=\"softwareVersion\">";
            // The last match is used, and the text right after it must begin with the version
            // after trimming.
            int index = html.LastIndexOf(pattern);
            if (index == -1)
            {
                AnalyticsManager.Instance.SimpletEvent("cant_get_app_ver_index");
            }
            else
            {
                index += pattern.Length;
                string ver = html.Substring(index).Trim();
                
                // Keeps only the leading digits and dots, e.g. "1.2.3 </div>" becomes "1.2.3".
                IEnumerable<char> verStr = ver.TakeWhile(c => char.IsDigit(c) || c == '.');
                sStoreVersionName = string.Empty;
                foreach (char c in verStr)
                {
                    sStoreVersionName += c;
                }                
            }
        }
        else
        {
            AnalyticsManager.Instance.SimpletEvent("cant_get_app_ver");
        }
    }
}
