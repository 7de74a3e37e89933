/*
 * Holds one shared set of game subsystem objects (currency, items, quests, ports and the rest)
 * behind a lazily created static instance, and hands each one out through a getter. The private
 * constructor registers itself as the instance before building the parts. Instance creates the set
 * on first use, and Recreate swaps in a fresh set.
 */
using UnityEngine;

public class GameData
{
    /// <summary>
    /// Set only by the constructor; null until Instance or Recreate first runs.
    /// </summary>
    private static GameData sInstance;

    private Currency mCurrency;
    private Items mItems;
    private Shells mShells;
    private Torpedoes mTorpedoes;
    private PlayerData mPlayerData;
    private Settings mSettings;
    private AdmiralSkills mAdmiralSkills;
    private Quests mQuests;
    private DailyReward mDailyReward;
    private GoldCard mGoldCard;
    private Premium mPremium;
    private Statistics mStatistics;
    private ChestBonus mChestBonus;
    private PortsManager mPortsManager;
    private Save mTemp;

    private GameData()
    {
        // Assigned first so that the new object becomes the instance even though callers discard
        // the constructor's result; the parts are built afterwards.
        sInstance = this;
        mCurrency = new Currency();
        mItems = new Items();
        mShells = new Shells();
        mTorpedoes = new Torpedoes();
        mPlayerData = new PlayerData();
        mSettings = new Settings();
        mAdmiralSkills = new AdmiralSkills();
        mQuests = new Quests();
        mDailyReward = new DailyReward();
        mGoldCard = new GoldCard();
        mPremium = new Premium();
        mStatistics = new Statistics();
        mChestBonus = new ChestBonus();
        mPortsManager = new PortsManager();
        mTemp = new Save();
    }

    public static GameData Instance
    {
        get { 
            if (sInstance == null)
                new GameData();
            return sInstance;
        }
    }

    /// <summary>
    /// Replaces every component with a new object; references that callers got from earlier getters
    /// still point at the old ones.
    /// </summary>
    public static void Recreate()
    {
        new GameData();
    }

    public Currency GetCurrency() { return mCurrency; }
    public ChestBonus GetChestBonus() { return mChestBonus; }
    public Items GetItems() { return mItems; }
    public Shells GetShells() { return mShells; }
    public Torpedoes GetTorpedoes() { return mTorpedoes; }
    public PlayerData GetPlayerData() { return mPlayerData; }
    public Settings GetSettings() { return mSettings; }
    public AdmiralSkills GetAdmiralSkills() { return mAdmiralSkills; }
    public Quests GetQuests() { return mQuests; }
    public DailyReward GetDailyReward() { return mDailyReward; }
    public GoldCard GetGoldCard() { return mGoldCard; }
    public Premium GetPremium() { return mPremium; }
    public Statistics GetStatistics() { return mStatistics; }
    public PortsManager GetPortsManager() { return mPortsManager; }
    public Save GetTemp() { return mTemp; }

}
