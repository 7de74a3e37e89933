/*
 * Keeps the game's key-value progress in one Save, held by a singleton that is created on first
 * use and survives scene loads, and mirrors it to a local file and to a Google Play Games cloud
 * slot. Callers read and write values through the typed accessors, which only forward to the
 * current Save. Update then notices changes, adds the play time counted since the last save,
 * writes the file and asks for a cloud write. Cloud writes are refused until OnGPSConnected has
 * led to a successful cloud read, and are refused again after any application pause until the next
 * connection. Whenever two saves meet, after a cloud read or in a cloud conflict, the one with
 * more recorded play time becomes the base and Merge folds the other's progress into it key by
 * key.
 */
using UnityEngine;
using System.IO;
using System;

public class SavedData : MonoBehaviour {
	/// <summary>
	/// Starts with an empty handler, so OnSavedGameDataRead can raise it with no subscribers and no
	/// null check; it fires only when a cloud save replaces the current one.
	/// </summary>
	public event Action OnCloudLoaded = () => {};
	
	/// <summary>
	/// When false, Update neither saves nor retries cloud writes, but play time keeps accumulating
	/// in mUnsavedTime and is added at the next save.
	/// </summary>
	private bool mAutoSaving = true;
	static private SavedData sInstance;
	/// <summary>
	/// Time.time of the last cloud write actually started; refused attempts leave it unchanged.
	/// </summary>
	private float mLastCloudSaveTime;
	private const float sCloudSaveInterval = 2f; // seconds
	/// <summary>
	/// Set by every refused SaveToCloud and cleared when a write starts; Update polls it to retry.
	/// </summary>
	private bool mLastCloudSaveDenied;
	/// <summary>
	/// Becomes true only after a successful cloud read, so the cloud copy is merged before anything
	/// is written over it; OnGPSConnected resets it.
	/// </summary>
	private bool mCloudSaveResultKnown = false;
	/// <summary>
	/// Set by any application pause and cleared by OnGPSConnected; while true, SaveToCloud refuses.
	/// </summary>
	private bool mCloudSaveDenied = false;
	
	/// <summary>
	/// Replaced wholesale by LoadLocal and by a cloud read with more play time, so a reference
	/// obtained earlier from GetCurrentSave can stop being the current save.
	/// </summary>
	private Save mCurrentSave;
	private static readonly string sInGameTimeElapsedKey = SaveKeys.GetInGameTimeElapsedKey();
	
	/// <summary>
	/// Seconds of unscaled time counted on frames that do not save; added to the stored elapsed
	/// time on the next save and then reset to zero.
	/// </summary>
	private float mUnsavedTime;
	private const string sLocalSaveFile = "rtti_routines.dat";

    public static SavedData Instance
    {
		get { 
			// Init runs on every access, so the first use of Instance creates the object and loads
			// the local file.
			Init();
			return sInstance; 
		}
    }

	/// <summary>
	/// Creates the singleton once: a new GameObject carrying this component, kept across scene
	/// loads so its Update keeps running, with an empty Save that LoadLocal replaces if a readable
	/// file exists.
	/// </summary>
	public static void Init() {
	    if (sInstance == null) {
	        GameObject go = new GameObject(typeof(SavedData).Name);
            sInstance = go.AddComponent<SavedData>();

			DontDestroyOnLoad(go);

			// The empty Save is set before loading, so a missing or unreadable file still leaves a
			// usable save.
			sInstance.mCurrentSave = new Save();
			sInstance.LoadLocal();
	    }
	}
	
	/// <summary>
	/// Returns the held Save itself, so writes through it go into the same data the accessors use.
	/// </summary>
	public Save GetCurrentSave() {
		return mCurrentSave;
	}
	
	/// <summary>
	/// These accessors only forward to whichever Save is current, so after a cloud swap they act on
	/// the new one.
	/// </summary>
	public void DeleteAll() {
		mCurrentSave.DeleteAll();
	}
	
	public void DeleteKey(string key) {
		mCurrentSave.DeleteKey(key);
	}
	
	public bool HasKey(string key) {
		return mCurrentSave.HasKey(key);
	}
	
	public void SetString(string key, string value) {
		mCurrentSave.SetString(key, value);
	}
	
	public string GetString(string key, string defaultValue = "") {
		return mCurrentSave.GetString(key, defaultValue);
	}
	
	public void SetInt(string key, int value) {
		mCurrentSave.SetInt(key, value);
	}
	
	public int GetInt(string key, int defaultValue = 0) {
		return mCurrentSave.GetInt(key, defaultValue);
	}
	
	public void SetFloat(string key, float value) {
		mCurrentSave.SetFloat(key, value);
	}
	
	public float GetFloat(string key, float defaultValue = 0.0f) {
		return mCurrentSave.GetFloat(key, defaultValue);
	}
	
	public void SetBool(string key, bool value) {
		mCurrentSave.SetBool(key, value);
	}
	
	public bool GetBool(string key, bool defaultValue = false) {
		return mCurrentSave.GetBool(key, defaultValue);
	}
	
	public void SetDateTime(string key, DateTime value) {
		mCurrentSave.SetDateTime(key, value);
	}
	
	/// <summary>
	/// The default argument is DateTime.MinValue.
	/// </summary>
	public DateTime GetDateTime(string key, DateTime defaultValue = new DateTime()) {
		return mCurrentSave.GetDateTime(key, defaultValue);
	}

    void Update()
    {
		// The elapsed time is written before Validate and serialization so the file and the cloud
		// copy both carry it; for example, a stored 300 s plus 2.5 s unsaved becomes 302.5 s.
		if (mAutoSaving && mCurrentSave.Changed()) {
			mCurrentSave.SetFloat(sInGameTimeElapsedKey, mCurrentSave.GetFloat(sInGameTimeElapsedKey, 0) + mUnsavedTime);
			mCurrentSave.Validate();
			SaveLocal();
			SaveToCloud();
			mUnsavedTime = 0;
		} else {
			// Only frames without a save add their delta; the frame that saves does not add its
			// own.
			mUnsavedTime += Time.unscaledDeltaTime;
		}

		// Retries a refused cloud write once the interval since the last started write has passed;
		// for example, after a write at 10.0 s, retries begin when Time.time passes 12.0 s.
		// Because refusals never move mLastCloudSaveTime, a save that stays refused is retried on
		// each later frame.
		if (mAutoSaving && mLastCloudSaveDenied) {
			if ((Time.time - mLastCloudSaveTime) > sCloudSaveInterval) {
				SaveToCloud();
			}
		}
    }
	
	/// <summary>
	/// Runs on both pause and resume, since paused is not checked; either way it writes the file
	/// and blocks cloud writes until OnGPSConnected runs again.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		SaveLocal();
		mCloudSaveDenied = true;
	}
	
	/// <summary>
	/// Only the local file is written on quit; no cloud write is requested.
	/// </summary>
	void OnApplicationQuit()
	{
		SaveLocal();
	}
	
	public void OnGPSConnected() {
		// Both flags are cleared before the read is requested, so cloud writes stay refused until
		// that read succeeds.
		mCloudSaveResultKnown = false;
		mCloudSaveDenied = false;
		GooglePlayGames.PlayGamesPlatform.Instance.SavedGame.OpenWithManualConflictResolution(GetPlayerSaveName(), GooglePlayGames.BasicApi.DataSource.ReadNetworkOnly, true, ConflictCallback, GameSaveOpenedForReading);
	}
	
	public void SetAutoSaving(bool state) {
		mAutoSaving = state;
	}

	/// <summary>
	/// Reads and writes open this same fixed slot name.
	/// </summary>
	private string GetPlayerSaveName() {
		return "save_v1";
	}

	/// <summary>
	/// Prefers the file in the native storage directory and falls back to
	/// Application.persistentDataPath; if neither exists, the current save is kept.
	/// </summary>
	private void LoadLocal() {
		CSLog.Log("SavedData::LoadLocal");
		try{
			
		Save newSave = new Save();
		string filePath = FenneRoNative.GetDirectory("storage");
		if (File.Exists(filePath + "/" + sLocalSaveFile)){
			using (FileStream file = File.Open(filePath + "/" + sLocalSaveFile, FileMode.Open)) {
				byte[] data = new byte[file.Length];
				// The whole file is read in one call, with its length cast to int.
				file.Read(data, 0, (int)file.Length);
				newSave.Deserialize(data);
				// Assigned only after Deserialize returns, so a throwing Deserialize leaves the
				// current save unchanged and only the analytics event below records it.
				mCurrentSave = newSave;
			}
		} else if (File.Exists(Application.persistentDataPath +  "/" + sLocalSaveFile)) {
			using (FileStream file = File.Open(Application.persistentDataPath +  "/" + sLocalSaveFile, FileMode.Open)) {
				byte[] data = new byte[file.Length];
				file.Read(data, 0, (int)file.Length);
				newSave.Deserialize(data);
				mCurrentSave = newSave;
			}
		}
		
		}catch{
			
			AnalyticsManager.Instance.SimpletEvent("local_load_exc");
		}
	}

	/// <summary>
	/// Overwrites the file, since File.Create truncates it, in the native storage directory when
	/// that path is non-empty, or else in persistentDataPath; any exception is sent to analytics
	/// and swallowed.
	/// </summary>
	private void SaveLocal() {
		CSLog.Log("SavedData::SaveLocal");
		try{
		byte[] data = mCurrentSave.Serialize();
		string filePath = FenneRoNative.GetDirectory("storage");
		if (filePath != string.Empty) {
			using (FileStream file = File.Create(filePath + "/" + sLocalSaveFile)) {
				file.Write(data, 0, data.Length);
			}
		} else {
			using (FileStream file = File.Create(Application.persistentDataPath +  "/" + sLocalSaveFile)) {
				file.Write(data, 0, data.Length);
			}
		}
		
		}catch
		{
			
			
			AnalyticsManager.Instance.SimpletEvent("local_save_exc");
		}
	}

	/// <summary>
	/// Refuses in this order: no successful cloud read yet, paused since the last connection,
	/// social layer disconnected, or less than 2 s since the last started write. Each refusal marks
	/// the attempt so Update retries it.
	/// </summary>
	private void SaveToCloud() {
		if (!mCloudSaveResultKnown) {
			mLastCloudSaveDenied = true;
		} else if (mCloudSaveDenied) {
			mLastCloudSaveDenied = true;
		} else if (!SocialBridge.Instance.IsConnected()) {
			mLastCloudSaveDenied = true;
		} else if ((Time.time - mLastCloudSaveTime) > sCloudSaveInterval) {
			CSLog.Log ("SavedData::SaveToCloud");
			// Recorded before the asynchronous open completes, so the 2 s interval counts from the
			// request.
			mLastCloudSaveTime = Time.time;
			mLastCloudSaveDenied = false;
			// A write is an open followed by CommitUpdate in GameSaveOpenedForWriting; a conflict
			// found during the open goes through ConflictCallback first.
			GooglePlayGames.PlayGamesPlatform.Instance.SavedGame.OpenWithManualConflictResolution(GetPlayerSaveName(), GooglePlayGames.BasicApi.DataSource.ReadNetworkOnly, true, ConflictCallback, GameSaveOpenedForWriting);
		} else {
			mLastCloudSaveDenied = true;
		}
	}
	
	void GameSaveOpenedForReading(GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus result, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata metadata) {
		// A failed open is dropped silently; mCloudSaveResultKnown stays false and cloud writes
		// stay refused until the next OnGPSConnected.
		if (result == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success) {
			GooglePlayGames.PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(metadata, OnSavedGameDataRead);
		}
	}
	
	void GameSaveOpenedForWriting(GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus result, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata metadata) {
		if (result == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success) {
			float totalPlayedTimeSeconds = mCurrentSave.GetFloat(SaveKeys.GetInGameTimeElapsedKey());
			GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate.Builder metadataUpdateBuilder
				= new GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate.Builder();
			// Stored seconds become the played-time metadata; for example, 125.5 s becomes 125500
			// ms, with the cast to long dropping any fraction of a millisecond.
			metadataUpdateBuilder = metadataUpdateBuilder.WithUpdatedPlayedTime(
				TimeSpan.FromMilliseconds((long)(totalPlayedTimeSeconds * 1000f)));
				
			// Serializes the current save at commit time, so changes made while the open was
			// pending are included.
			GooglePlayGames.PlayGamesPlatform.Instance.SavedGame.CommitUpdate(metadata, metadataUpdateBuilder.Build(), mCurrentSave.Serialize(), OnSavedGameWritten);
		}
	}

	void OnSavedGameDataRead (GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus status, byte[] data) {
		if (status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success) {
			// Marked known before the comparison, so the next SaveToCloud may write.
			mCloudSaveResultKnown = true;
			Save cloudSave = new Save(data);
			string lastPlayedTimeKey = SaveKeys.GetInGameTimeElapsedKey();
			// Only a cloud save with more recorded play time replaces the local one; a tie or a
			// smaller value keeps the local save, with the cloud progress merged into it. The local
			// save was already merged in before the swap, so its progress is not lost.
			if (cloudSave.GetFloat(lastPlayedTimeKey, 0) > mCurrentSave.GetFloat(lastPlayedTimeKey, 0)) {
				Merge(cloudSave, mCurrentSave);
				mCurrentSave = cloudSave;
				// Raised after the swap, so handlers see the cloud-based save through the
				// accessors.
				OnCloudLoaded();
			} else {
				// The local save stays current and gains the cloud's progress; no event is raised.
				Merge(mCurrentSave, cloudSave);
			}
		}
	}

	/// <summary>
	/// The commit result is ignored; a failed write is neither retried here nor reported.
	/// </summary>
	void OnSavedGameWritten (GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus status, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata game) {
	}
	
	void ConflictCallback (GooglePlayGames.BasicApi.SavedGame.IConflictResolver resolver, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata original, byte[] originalData, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata unmerged, byte[] unmergedData) {
		// Both conflicting versions are parsed into Saves; a tie in play time keeps the original
		// as the base.
		Save original_save = new Save(originalData);
		Save unmerged_save = new Save(unmergedData);
		
		string lastPlayedTimeKey = SaveKeys.GetInGameTimeElapsedKey();
		
		// The save with more play time is taken as the base and the other is merged into it. When
		// unmerged wins, the merged bytes are written; otherwise unmerged is folded into the
		// original and those merged bytes are written.
		if (unmerged_save.GetFloat(lastPlayedTimeKey, 0) > original_save.GetFloat(lastPlayedTimeKey, 0)) {
			Merge(unmerged_save, original_save);
			// Passes a default metadata update together with the merged bytes.
			resolver.ResolveConflict(unmerged, default(GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate), unmerged_save.Serialize());
		} else {
			Merge(original_save, unmerged_save);
			resolver.ResolveConflict(original, default(GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate), original_save.Serialize());
		}
	}
	
	/// <summary>
	/// Changes a in place and only reads b. Flags combine by OR and never turn false, while
	/// counters and statistics take the larger value. Grouped values, such as the daily reward,
	/// gold card, premium, durability and upgrade levels, move together from whichever side is
	/// newer or higher, so a's related keys are never mixed with b's. Missing keys read as 0, false
	/// or DateTime.MinValue.
	/// </summary>
	void Merge(Save a, Save b) {
		// Save A - принятое
		// Save B - то к чему хотим привести А.
		
		SelectTrue(a, b, SaveKeys.GetAdsDisabledKey());

		foreach (AdmiralSkillType skill in AdmiralSkillTypeMethods.GetAllSkills()) {
			// One level key per skill returned by GetAllSkills, each merged by max.
			SelectMaxInt(a, b, SaveKeys.GetAdmiralSkillCurrentLevelKey(skill));
		}

		SelectMaxInt(a, b, SaveKeys.GetGoldEarnedKey());
		SelectMaxInt(a, b, SaveKeys.GetGoldSpentKey());
		SelectMaxInt(a, b, SaveKeys.GetDollarsEarnedKey());
		SelectMaxInt(a, b, SaveKeys.GetDollarsSpentKey());
		SelectMaxInt(a, b, SaveKeys.GetPlatinumEarnedKey());
		SelectMaxInt(a, b, SaveKeys.GetPlatinumSpentKey());
		SelectMaxInt(a, b, SaveKeys.GetChestBonusKey());
		SelectMaxInt(a, b, SaveKeys.GetUnitsDestroyedKey());
		SelectMaxInt(a, b, SaveKeys.GetRewardingAdsWatchedKey());

		SelectTrue(a, b, SaveKeys.GetBeginnerOfferDisabledKey());
		SelectTrue(a, b, SaveKeys.GetCaptainOfferEnabledKey());
		SelectTrue(a, b, SaveKeys.GetAdmiralOfferEnabledKey());
		SelectTrue(a, b, SaveKeys.GetFleetAdmiralOfferEnabledKey());
		SelectTrue(a, b, SaveKeys.GetSupremeCommanderOfferEnabledKey());


		// Ranks.
		SelectMaxInt(a, b, SaveKeys.GetRankEarnedKey());
		SelectMaxInt(a, b, SaveKeys.GetRankSpentKey());

		// Daily reward.
		string lastRewardedDayKey = SaveKeys.GetDailyRewardLastRewardedDayKey();
		// Day count and reward time move together, and a tie keeps a's time; for example, a at day
		// 4 and b at day 5 gives a day 5 with b's time.
		if (b.GetInt(lastRewardedDayKey, 0) > a.GetInt(lastRewardedDayKey, 0)) {
			string lastRewardedTimeKey = SaveKeys.GetDailyRewardLastRewardedTimeKey();
			a.SetInt(lastRewardedDayKey, b.GetInt(lastRewardedDayKey, 0));
			a.SetDateTime(lastRewardedTimeKey, b.GetDateTime(lastRewardedTimeKey, new DateTime()));
		}
		
		
		// Gold card purchase.
		string goldCardPurchaseTimeKey = SaveKeys.GetGoldCardPurchaseTimeKey();
		// B's gold card wins if only b has a purchase time, or if both have one and b's is later;
		// duration and reward bit mask are copied with it, as 0 when b lacks them. If only a has
		// one, a keeps it.
		if (!a.HasKey(goldCardPurchaseTimeKey) && b.HasKey(goldCardPurchaseTimeKey) || 
			a.HasKey(goldCardPurchaseTimeKey) && b.HasKey(goldCardPurchaseTimeKey) && a.GetDateTime(goldCardPurchaseTimeKey, new DateTime()) < b.GetDateTime(goldCardPurchaseTimeKey, new DateTime())) {
			string goldCardDurationKey = SaveKeys.GetGoldCardDurationKey();
			string goldCardRewardBitMask = SaveKeys.GetGoldCardRewardBitMaskKey();
			
			a.SetDateTime(goldCardPurchaseTimeKey, b.GetDateTime(goldCardPurchaseTimeKey, new DateTime()));
			a.SetInt(goldCardDurationKey, b.GetInt(goldCardDurationKey, 0));
			a.SetInt(goldCardRewardBitMask, b.GetInt(goldCardRewardBitMask, 0));
		}
		
		
		// Premium purchase.
		string premiumPurchaseTimeKey = SaveKeys.GetPremiumPurchaseTimeKey();
		// Same rule as the gold card: a newer or only-in-b purchase time brings b's duration
		// along.
		if (!a.HasKey(premiumPurchaseTimeKey) && b.HasKey(premiumPurchaseTimeKey) || 
			a.HasKey(premiumPurchaseTimeKey) && b.HasKey(premiumPurchaseTimeKey) && a.GetDateTime(premiumPurchaseTimeKey, new DateTime()) < b.GetDateTime(premiumPurchaseTimeKey, new DateTime())) {
			string premiumDurationKey = SaveKeys.GetPremiumDurationKey();
			a.SetDateTime(premiumPurchaseTimeKey, b.GetDateTime(premiumPurchaseTimeKey, new DateTime()));
			a.SetInt(premiumDurationKey, b.GetInt(premiumDurationKey, 0));
		}

		foreach (string shipName in Ships.sShipsName) {
			// Supplies this ship's weapon class option counts and customization lists for the
			// loops below.
			ShipData data = ShipsData.Instance.GetShipData(shipName);
			
			SelectTrue(a, b, SaveKeys.GetShip_PurchasedStateKey(shipName));
			// The later rental expiry wins.
			SelectMaxDateTime(a, b, SaveKeys.GetShip_RentExpireTimeKey(shipName));
			
			// Durability.
			string durabilityLastChangedTimeKey = SaveKeys.GetShip_DurabilityLastChangedTimeKey(shipName);
			// Durability follows whichever side changed it last, together with that change time.
			if (b.GetDateTime(durabilityLastChangedTimeKey, new DateTime()) > a.GetDateTime(durabilityLastChangedTimeKey, new DateTime())) {
				string durabilityKey = SaveKeys.GetShip_DurabilityKey(shipName);
				a.SetDateTime(durabilityLastChangedTimeKey, b.GetDateTime(durabilityLastChangedTimeKey, new DateTime()));
				a.SetInt(durabilityKey, b.GetInt(durabilityKey, 0));
			}
	
	
			// Specification.
			foreach (ShipSpecificationType specification in ShipSpecificationMethods.GetAllSpecifications()) {
				string specificationLevelKey = SaveKeys.GetShip_SpecificationLevelKey(shipName, specification);
				string specificationLevelUpgradeKey = SaveKeys.GetShip_SpecificationLevelUpgradeStartTimeKey(shipName, specification);
				// A higher level in b wins together with b's upgrade start time, or a's start time
				// is deleted when b has none, so a start time always matches the level it came
				// with.
				if (b.GetInt(specificationLevelKey, 0) > a.GetInt(specificationLevelKey, 0)) {
					a.SetInt(specificationLevelKey, b.GetInt(specificationLevelKey, 0));
					if (b.HasKey(specificationLevelUpgradeKey)) {
						a.SetDateTime(specificationLevelUpgradeKey, b.GetDateTime(specificationLevelUpgradeKey, new DateTime()));
					} else {
						a.DeleteKey(specificationLevelUpgradeKey);
					}
				} else if (a.GetInt(specificationLevelKey, 0) == b.GetInt(specificationLevelKey, 0)) {
					// For equal levels, when both have an upgrade running the earlier start wins.
					// Both keys are checked first because SelectMinDateTime reads a missing key as
					// DateTime.MinValue, which would win. If only a has one, it is kept.
					if (a.HasKey(specificationLevelUpgradeKey) && b.HasKey(specificationLevelUpgradeKey)) {
						SelectMinDateTime(a, b, specificationLevelUpgradeKey);
					} else if (b.HasKey(specificationLevelUpgradeKey)) {
						a.SetDateTime(specificationLevelUpgradeKey, b.GetDateTime(specificationLevelUpgradeKey, new DateTime()));
					}
				}
			}
	
	
			// Weapons options.
			foreach (ShipWeaponType weaponType in ShipWeaponTypeMethods.GetAllWeaponsTypes()) {
				// Weapon class indices run from 0 to this ship's option count for the type.
				for (int weapon = 0; weapon < data.WeaponClassOptionsCount(weaponType); ++weapon) {
					ShipWeaponClassOptions weaponClassOptions = data.GetWeaponClassOptions(weaponType, weapon);
					ShipWeaponData weaponOption = weaponClassOptions.GetFirstOption();
					
					// The do-while handles the first option before testing and ends when
					// GetNextOption returns a value that tests false.
					do {
						SelectTrue(a, b, SaveKeys.GetShip_WeaponClassOption_OptionPurchasedStateKey(shipName, weaponType, weapon, weaponOption.GetName()));
	
						string optionLevelKey = SaveKeys.GetShip_WeaponClassOption_OptionLevelKey(shipName, weaponType, weapon, weaponOption.GetName());
						string optionLevelUpgradeKey = SaveKeys.GetShip_WeaponClassOption_OptionLevelUpgradeStartTimeKey(shipName, weaponType, weapon, weaponOption.GetName());
						// Same level and start-time rules as for specifications.
						if (b.GetInt(optionLevelKey, 0) > a.GetInt(optionLevelKey, 0)) {
							a.SetInt(optionLevelKey, b.GetInt(optionLevelKey, 0));
							if (b.HasKey(optionLevelUpgradeKey)) {
								a.SetDateTime(optionLevelUpgradeKey, b.GetDateTime(optionLevelUpgradeKey, new DateTime()));
							} else {
								a.DeleteKey(optionLevelUpgradeKey);
							}
						} else if (a.GetInt(optionLevelKey, 0) == b.GetInt(optionLevelKey, 0)) {
							if (a.HasKey(optionLevelUpgradeKey) && b.HasKey(optionLevelUpgradeKey)) {
								SelectMinDateTime(a, b, optionLevelUpgradeKey);
							} else if (b.HasKey(optionLevelUpgradeKey)) {
								a.SetDateTime(optionLevelUpgradeKey, b.GetDateTime(optionLevelUpgradeKey, new DateTime()));
							}
						}
						
						weaponOption = weaponClassOptions.GetNextOption(weaponOption.GetName());
					} while (weaponOption);
				}
			}
	
	
			// Customization.
			foreach (ShipFlagCustomizationOption option in data.GetShipFlagCustomization().GetCustomizationList()) {
				// Customization purchases for flags, signals and camouflage each combine by OR.
				SelectTrue(a, b, SaveKeys.GetShip_CustomizeClassOption_OptionPurchasedStateKey(shipName, ShipCustomizationType.Flags, option.GetName()));
			}
			
			foreach (ShipSignalCustomizationOption option in data.GetShipSignalCustomization().GetCustomizationList()) {
				SelectTrue(a, b, SaveKeys.GetShip_CustomizeClassOption_OptionPurchasedStateKey(shipName, ShipCustomizationType.Signals, option.GetName()));
			}
			
			foreach (ShipCamouflageCustomizationOption option in data.GetShipCamouflageCustomization().GetCustomizationList()) {
				SelectTrue(a, b, SaveKeys.GetShip_CustomizeClassOption_OptionPurchasedStateKey(shipName, ShipCustomizationType.Camouflage, option.GetName()));
			}
		}
		
		// Statistics.
		SelectMaxInt(a, b, SaveKeys.GetStatisticsSkill_Kills());
		// Statistics are merged by max, not summed; for example, 40 kills locally and 55 in the
		// cloud merge to 55.
		SelectMaxInt(a, b, SaveKeys.GetStatisticsSkill_Deaths());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsSkill_Damage());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsSkill_Time());
		
		SelectMaxInt(a, b, SaveKeys.GetStatisticsTeamPlay_Victories());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsTeamPlay_Defeats());
		
		SelectMaxInt(a, b, SaveKeys.GetStatisticsMainGuns_Shots());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsMainGuns_Hits());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsMainGuns_Kills());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsMainGuns_Damage());
		
		SelectMaxInt(a, b, SaveKeys.GetStatisticsAntiShipGuns_Shots());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsAntiShipGuns_Hits());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsAntiShipGuns_Kills());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsAntiShipGuns_Damage());
		
		SelectMaxInt(a, b, SaveKeys.GetStatisticsAntiAircraftGuns_Kills());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsAntiAircraftGuns_Damage());
		
		SelectMaxInt(a, b, SaveKeys.GetStatisticsTorpedoes_Launched());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsTorpedoes_Hits());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsTorpedoes_Kills());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsTorpedoes_Damage());
		
		SelectMaxInt(a, b, SaveKeys.GetStatisticsInterceptors_Launched());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsInterceptors_Damage());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsInterceptors_Kills());
		
		SelectMaxInt(a, b, SaveKeys.GetStatisticsTorpedoBombers_Launched());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsTorpedoBombers_Lost());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsTorpedoBombers_Threw());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsTorpedoBombers_Hits());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsTorpedoBombers_Kills());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsTorpedoBombers_Damage());
		
		SelectMaxInt(a, b, SaveKeys.GetStatisticsDiveBombers_Launched());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsDiveBombers_Lost());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsDiveBombers_Threw());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsDiveBombers_Hits());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsDiveBombers_Kills());
		SelectMaxInt(a, b, SaveKeys.GetStatisticsDiveBombers_Damage());
	}
	
	void SelectTrue(Save a, Save b, string key) {
		// Only ever sets true; false or missing in b leaves a unchanged.
		if (b.GetBool(key)) {
			a.SetBool(key, true);
		}
	}
	
	void SelectMaxInt(Save a, Save b, string key) {
		// A missing key counts as 0; for example, a 7 and b 12 gives a 12, while a 12 and b 7
		// leaves a unchanged.
		if (b.GetInt(key, 0) > a.GetInt(key, 0)) {
			a.SetInt(key, b.GetInt(key, 0));
		}
	}
	
	void SelectMaxDateTime(Save a, Save b, string key) {
		// A missing key in b reads as DateTime.MinValue and so never overwrites a.
		if (b.GetDateTime(key, new DateTime()) > a.GetDateTime(key, new DateTime())) {
			a.SetDateTime(key, b.GetDateTime(key, new DateTime()));
		}
	}
	
	void SelectMinDateTime(Save a, Save b, string key) {
		// A missing key in b reads as DateTime.MinValue and would win here, which is why callers
		// check that both keys exist first.
		if (b.GetDateTime(key, new DateTime()) < a.GetDateTime(key, new DateTime())) {
			a.SetDateTime(key, b.GetDateTime(key, new DateTime()));
		}
	}
}
