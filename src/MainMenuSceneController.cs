/*
 * Sets up the main menu each time its scene starts and routes menu buttons to other scenes and
 * popups. Start restores shared services and runs first-entry work (an update notice or offer
 * popup, plus analytics). It then normalizes the saved offer flags and shows a lost-connection
 * notice or an ad depending on two public static flags. Finally it drops any Photon connection.
 * Update handles Escape-to-quit and spawns a level-up screen once per new level, and battle entry
 * checks ship durability and shells before pushing the waiting room.
 */
using UnityEngine;
using SmartLocalization;

public class MainMenuSceneController : MonoBehaviour {

	#region Variables

    /// <summary>
    /// One-shot flags read in Start, and each is reset to false when acted on. If both are set,
    /// sForcedGoToMenu wins and the ad flag stays set for a later entry.
    /// </summary>
    public static bool sNeedToShowAds = false;
    public static bool sForcedGoToMenu = false;

    /// <summary>
    /// Static, so it counts Start calls across scene reloads. A value of 1 marks the first menu
    /// entry of the process.
    /// </summary>
    private static int sInstancesCount = 0;

	[SerializeField]
	private Transform mLevelUpParent;

	[SerializeField]
	private AudioClip mMenuSoundtrack;

    [SerializeField]
    private GameObject mBeginnerOffer;

    [SerializeField]
    private GameObject mCaptainOffer;

    [SerializeField]
    private GameObject mAdmiralOffer;

    [SerializeField]
    private GameObject mFleetAdmiralOffer;

    [SerializeField]
    private GameObject mSupremeCommanderOffer;

    [SerializeField]
    private GameObject mRestoreDurabilityPopup;

    [SerializeField]
    private AudioClip mToBattleSound;

	[SerializeField]
	private GameObject mPortChangerPopup;

	[SerializeField]
	private GameObject mGoldCardBuyPopup;

	[SerializeField]
	private GameObject mGoldCardGetRewardPopup;

	[SerializeField]
	private GameObject mRewardsCollectedPopup;

	#endregion
    #region Unity Methods

	private void Start() {
        sInstancesCount++;

        SavedData.Instance.SetAutoSaving(true);

		PlayerShipsState.Instance.Check ();
		LoadingScreenSceneController.OnMainMenuEntered ();
        MenuEvironmentContent.Load();
        MenuShipController.Instance.InstantiateCurrentInUseShip();

        // The music restarts only if this clip is not already playing, so coming back from another
        // scene does not interrupt it.
        if (!Sound2DManager.Instance.MusicIsPlaying(mMenuSoundtrack))
            Sound2DManager.Instance.PlayMusic(mMenuSoundtrack);

        if (sInstancesCount == 1) {
            SocialBridge.Instance.FirstConnect();

            // If the store version is known and differs from the running build, an update notice
            // appears whose OK opens the store page. Otherwise the offer popup may show, so the
            // two never appear together.
            if (LoadingScreenSceneController.sStoreVersionName != null && Application.version != LoadingScreenSceneController.sStoreVersionName) {
                string title = LanguageManager.Instance.GetTextValue("NewVersionPopupTitle").ToUpper();
                string message = LanguageManager.Instance.GetTextValue("NewVersionPopupMessage").ToUpper();

                PopupsManager.Instance.ShowDefaultOkNotification(title, message, () => {
                    Application.OpenURL("market://details?id=com.FenneRo.BattleOfWarships");
                });
            }
            else
                HandleOffersAutoShow();

            AnalyticsManager.Instance.OneParameterEvent("main_event_b", "data", FenneRoNative.GetFuncB());
        }

        // Runs on every entry, after HandleOffersAutoShow, so the first entry's offer popup uses
        // the flags as they were saved before this pass.
        HandleOffersState();

        if (sForcedGoToMenu) {
            sForcedGoToMenu = false;

            string title = LanguageManager.Instance.GetTextValue("Error").ToUpper();
            string message = LanguageManager.Instance.GetTextValue("ConnectionLostPopupMessage").ToUpper();

            PopupsManager.Instance.ShowDefaultOkNotification(title, message, null);
        }
        else
        if (sNeedToShowAds && !SavedData.Instance.GetBool(SaveKeys.GetAdsDisabledKey(), false)) {
            sNeedToShowAds = false;

            AdsManager.Instance.ShowSkipable();
        }

        // Any live Photon connection is closed on every menu entry.
        if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
            PhotonNetwork.Disconnect();
	}

	private void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(PopupsManager.Instance.ActivePopups() == 0) {
                // The exit prompt is skipped while a level-up screen exists.
                if (!LevelUpController.Instance) {
					string title = LanguageManager.Instance.GetTextValue("ExitGameTitle").ToUpper();
					string message = LanguageManager.Instance.GetTextValue("ExitGameMessage").ToUpper();

                    PopupsManager.Instance.ShowDefaultYesNoCloseNotification(title, message,
							() => {
							Application.Quit();
						},
						null,
						null);
				}
			}
		}

		int currentLevel = GameData.Instance.GetPlayerData().CurrentLevel();
		int lastLevelShowedUp = SavedData.Instance.GetInt(SaveKeys.GetLastLevelUpShowedKey());

		// The shown level is saved before spawning, so the next frame no longer matches. For
		// example, at level 5 with 4 saved, one screen appears and 5 is stored. Level 1 never
		// triggers it.
		if(currentLevel > 1 && currentLevel > lastLevelShowedUp) {
			SavedData.Instance.SetInt(SaveKeys.GetLastLevelUpShowedKey(), currentLevel);

			GameObject levelUpScreen = GameObject.Instantiate (Resources.Load<GameObject>("LevelUp"));
			levelUpScreen.transform.SetParent (mLevelUpParent, false);
		}
	}
	#endregion
	#region Public Methods

	public void OnPortChangerTriggered() {
		PopupsManager.Instance.ShowPopup (mPortChangerPopup);
	}

	public void OnWorkShopTriggered() {
        MySceneManager.PushScene(Scenes.WORK_SHOP_SCENE, null);
	}

	public void OnStoreTriggered() {
        MySceneManager.PushScene(Scenes.STORE_SCENE, null);
	}

	public void OnCustomizeTriggered() {
        MySceneManager.PushScene(Scenes.CUSTOMIZE_SCENE, null);
	}

	public void OnSettingsTriggered() {
        MySceneManager.PushScene(Scenes.SETTINGS_SCENE, null);
	}

	public void OnMarketTriggered() {
        MySceneManager.PushScene(Scenes.MARKET_SCENE, null);
	}

	public void OnAdmiralTriggered() {
        MySceneManager.PushScene(Scenes.ADMIRAL_SCENE, null);
	}

	/// <summary>
	/// A running card with today unclaimed offers the claim; with no running card, the purchase.
	/// Once today is claimed the button shows nothing until the next day.
	/// </summary>
	public void OnGoldCardTriggered() {
		GoldCard goldCard = GameData.Instance.GetGoldCard();
		int day = goldCard.GetCurrentDay();

		if(day >= goldCard.GetDuration())
			PopupsManager.Instance.ShowPopup(mGoldCardBuyPopup);
		else if(!goldCard.DayIsRewarded(day))
			PopupsManager.Instance.ShowPopup(mGoldCardGetRewardPopup);
	}

	/// <summary>
	/// Collects the awaiting day, if any, at the single rate.
	/// </summary>
	public void OnDailyRewardTriggered() {
		DailyReward dailyReward = GameData.Instance.GetDailyReward();

		if(dailyReward.CanCollect())
			dailyReward.Collect(1, mRewardsCollectedPopup);
	}

	public void OnBattleTriggered() {
		string currentShip = PlayerShipsState.Instance.GetCurrentInUseShip();
		int durability = PlayerShipsState.Instance.GetDurability(currentShip);
		
		// Below 25 durability the battle is blocked and the restore popup opens instead.
		if(durability < 25) {
			PopupsManager.Instance.ShowPopup(mRestoreDurabilityPopup);
		}
		else {
            // Aircraft carriers skip the shell check entirely.
            if (ShipsData.Instance.GetShipData(currentShip).GetShipType() == ShipType.AircraftCarrier) {
               EnterBattle();
            }
            else {
				int maxShellsCount = 0;

				// Takes the largest count over all shell types, not the sum. Counts of 30 and 10
				// give 30, which falls in the low-shells warning.
				foreach(ShellType shell in ShellTypeMethods.GetAllShellTypes()) {
					maxShellsCount = Mathf.Max(maxShellsCount, 
							GameData.Instance.GetShells().ShellsCount(currentShip, shell));
				}

				if(maxShellsCount <= 0) {
					string title = LanguageManager.Instance.GetTextValue("NoShellsPopupTitle").ToUpper();
					string message = LanguageManager.Instance.GetTextValue("NoShellsPopupMessage").ToUpper();
					
					PopupsManager.Instance.ShowDefaultOkNotification(title, message, () => {
						MySceneManager.PushScene(Scenes.WORK_SHOP_SCENE, null);
					});
				}
                else
                if (maxShellsCount <= 50) {
                    string title = LanguageManager.Instance.GetTextValue("FewShellsPopupTitle").ToUpper();
                    string message = LanguageManager.Instance.GetTextValue("FewShellsPopupMessage").ToUpper();
                    
                    PopupsManager.Instance.ShowDefaultYesNoCloseNotification(title, message,
                        () => {
                            MySceneManager.PushScene(Scenes.WORK_SHOP_SCENE, null);
                        },
                        () => {
                            EnterBattle();
                        },
                        () => {
                            EnterBattle();
                        });
                }
				else {
					EnterBattle();
				}
			}
		}
	}
	#endregion
	#region Private Methods

	private void EnterBattle() {
        Sound2DManager.Instance.PlayExclusiveSound(mToBattleSound);

        // Music stops and the menu environment unloads in the callback passed to PushScene, not
        // before the push.
        MySceneManager.PushScene(Scenes.WAITING_ROOM, () => {
            Sound2DManager.Instance.StopMusic();
            MenuEvironmentContent.Unload();
        });
	}

    private void HandleOffersAutoShow() {
        if (PopupsManager.Instance.ActivePopups() == 0) {
            // PlayerPrefs returns 0 for a missing key, so with no saved count the even branch
            // runs. Odd counts show no offer.
            int sessionsCount = PlayerPrefs.GetInt(SaveKeys.GetSessionsCountKey());

            if ((sessionsCount % 2) == 0) {
                // Only the first match is shown: the beginner offer until it is disabled, then the
                // first enabled tier from captain up to supreme commander.
                if (!SavedData.Instance.GetBool(SaveKeys.GetBeginnerOfferDisabledKey(), false))
                    PopupsManager.Instance.ShowPopup(mBeginnerOffer);
                else if (SavedData.Instance.GetBool(SaveKeys.GetCaptainOfferEnabledKey(), false))
                    PopupsManager.Instance.ShowPopup(mCaptainOffer);
                else if (SavedData.Instance.GetBool(SaveKeys.GetAdmiralOfferEnabledKey(), false))
                    PopupsManager.Instance.ShowPopup(mAdmiralOffer);
                else if (SavedData.Instance.GetBool(SaveKeys.GetFleetAdmiralOfferEnabledKey(), false))
                    PopupsManager.Instance.ShowPopup(mFleetAdmiralOffer);
                else if (SavedData.Instance.GetBool(SaveKeys.GetSupremeCommanderOfferEnabledKey(), false))
                    PopupsManager.Instance.ShowPopup(mSupremeCommanderOffer);
            }
        }
    }

    private void HandleOffersState() {
        // If the beginner offer is disabled and no later tier has ever been saved, the captain
        // tier is enabled.
        if (SavedData.Instance.GetBool(SaveKeys.GetBeginnerOfferDisabledKey(), false) &&
           !SavedData.Instance.HasKey(SaveKeys.GetCaptainOfferEnabledKey()) &&
           !SavedData.Instance.HasKey(SaveKeys.GetAdmiralOfferEnabledKey()) &&
           !SavedData.Instance.HasKey(SaveKeys.GetFleetAdmiralOfferEnabledKey()) &&
           !SavedData.Instance.HasKey(SaveKeys.GetSupremeCommanderOfferEnabledKey()))
            SavedData.Instance.SetBool(SaveKeys.GetCaptainOfferEnabledKey(), true);

        // The supreme commander tier is enabled under these conditions: the beginner offer is
        // disabled, captain, admiral and fleet admiral were all saved as false, and supreme
        // commander has never been saved.
        if (SavedData.Instance.HasKey(SaveKeys.GetBeginnerOfferDisabledKey()) &&
           SavedData.Instance.HasKey(SaveKeys.GetCaptainOfferEnabledKey()) &&
           SavedData.Instance.HasKey(SaveKeys.GetAdmiralOfferEnabledKey()) &&
           SavedData.Instance.HasKey(SaveKeys.GetFleetAdmiralOfferEnabledKey()) &&
           SavedData.Instance.GetBool(SaveKeys.GetBeginnerOfferDisabledKey(), false) &&
           !SavedData.Instance.GetBool(SaveKeys.GetCaptainOfferEnabledKey(), false) &&
           !SavedData.Instance.GetBool(SaveKeys.GetAdmiralOfferEnabledKey(), false) &&
           !SavedData.Instance.GetBool(SaveKeys.GetFleetAdmiralOfferEnabledKey(), false) &&
           !SavedData.Instance.HasKey(SaveKeys.GetSupremeCommanderOfferEnabledKey()))
            SavedData.Instance.SetBool(SaveKeys.GetSupremeCommanderOfferEnabledKey(), true);

        // The highest enabled tier clears every lower tier and disables the beginner offer.
        // Afterwards at most one of captain, admiral, fleet admiral and supreme commander stays
        // enabled.
        if (SavedData.Instance.GetBool(SaveKeys.GetSupremeCommanderOfferEnabledKey(), false)) {
            SavedData.Instance.SetBool(SaveKeys.GetBeginnerOfferDisabledKey(), true);
            SavedData.Instance.SetBool(SaveKeys.GetCaptainOfferEnabledKey(), false);
            SavedData.Instance.SetBool(SaveKeys.GetAdmiralOfferEnabledKey(), false);
            SavedData.Instance.SetBool(SaveKeys.GetFleetAdmiralOfferEnabledKey(), false);
        }
        else
        if (SavedData.Instance.GetBool(SaveKeys.GetFleetAdmiralOfferEnabledKey(), false)) {
            SavedData.Instance.SetBool(SaveKeys.GetBeginnerOfferDisabledKey(), true);
            SavedData.Instance.SetBool(SaveKeys.GetCaptainOfferEnabledKey(), false);
            SavedData.Instance.SetBool(SaveKeys.GetAdmiralOfferEnabledKey(), false);
        }
        else
        if (SavedData.Instance.GetBool(SaveKeys.GetAdmiralOfferEnabledKey(), false)) {
            SavedData.Instance.SetBool(SaveKeys.GetBeginnerOfferDisabledKey(), true);
            SavedData.Instance.SetBool(SaveKeys.GetCaptainOfferEnabledKey(), false);
        }
        else
        if (SavedData.Instance.GetBool(SaveKeys.GetCaptainOfferEnabledKey(), false)) {
            SavedData.Instance.SetBool(SaveKeys.GetBeginnerOfferDisabledKey(), true);
        }
    }
    #endregion
}
