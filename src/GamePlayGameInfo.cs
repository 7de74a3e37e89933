/*
 * Drives the compact battle HUD: remaining time, alive ships per team, and the local player's
 * damage and kills. Each Update reads the current values and rewrites a Text only when its value
 * differs from the cached mLast field. Holding a press on the panel opens the match-state overlay,
 * and releasing closes it. The first press also turns off the glowing background for good through
 * a saved flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayGameInfo : MonoBehaviour
{
    private static GamePlayGameInfo sInstance;
    [SerializeField]
    private GameObject mGlowingBg;
    [SerializeField]
    private Text mTimer;
    [SerializeField]
    private Text mPlayerTeamSize;
    [SerializeField]
    private Text mEnemyTeamSize;
    [SerializeField]
    private Text mDamage;
    [SerializeField]
    private Text mKills;
    [SerializeField]
    private Transform mPlayerTeamShipsIconParent;
    [SerializeField]
    private Transform mEnemyTeamShipsIconParent;
    [SerializeField]
    private GamePlayShipTypeIcon mGamePlayShipTypeIconPrefab;
    [SerializeField]
    private GamePlayMatchState mGamePlayMatchState;

    /// <summary>
    /// The caches are seeded with int.MaxValue so that the first Update writes every text.
    /// </summary>
    private int mLastTimer = int.MaxValue;
    private int mLastPlayerTeamSize = int.MaxValue;
    private int mLastEnemyTeamSize = int.MaxValue;
    private int mLastDamage = int.MaxValue;
    private int mLastKills = int.MaxValue;

    public static GamePlayGameInfo Instance
    {
        get { return sInstance; }
    }

    void Awake()
    {
        sInstance = this;
    }

    void Start()
    {
        // The glow shows until the saved flag is set by the first press in OnPointerDown.
        mGlowingBg.SetActive(!SavedData.Instance.GetBool(SaveKeys.GetGamePlayGameInfoGlowingDisabled(), false));

        // These placeholders stand until a player ship exists. The MaxValue caches then make the
        // first real values overwrite them.
        mDamage.text = "0";
        mKills.text = "0";
    }
	
	void Update () 
    {
        // Time
        int battleSecondsRemained = GamePlaySceneController.Instance.GetBattleSecondsRemained();
        if (battleSecondsRemained != mLastTimer)
        {
            mLastTimer = battleSecondsRemained;
            // The remaining time is converted to a TimeSpan for formatting. For example, 125
            // becomes 2 minutes 5 seconds.
            TimeSpan timeSpan = new TimeSpan(0, 0, mLastTimer);
           
            mTimer.text = StringUtils.GetFormatedTimeSpan(timeSpan);
        }

        // Sizes of the teams
        int playerTeamSize = GamePlayShipsManager.Instance.TeamAlivePlayers(ShipTeam.PlayerTeam);
        if (playerTeamSize != mLastPlayerTeamSize)
        {
            mLastPlayerTeamSize = playerTeamSize;
            mPlayerTeamSize.text = mLastPlayerTeamSize.ToString();
        }

        int enemyTeamSize = GamePlayShipsManager.Instance.TeamAlivePlayers(ShipTeam.EnemyTeam);
        if (enemyTeamSize != mLastEnemyTeamSize)
        {
            mLastEnemyTeamSize = enemyTeamSize;
            mEnemyTeamSize.text = mLastEnemyTeamSize.ToString();
        }

        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        // Without a player ship, the damage and kills texts keep their last values.
        if (playerShip)
        {
            // Damage
            int damage = playerShip.GetShipGamePlayData().GetDamageDone();
            if (damage != mLastDamage)
            {
                mLastDamage = damage;
                mDamage.text = StringUtils.GetFormatedInt(mLastDamage);
            }

            // Kills
            int kills = playerShip.GetShipGamePlayData().KilledShips();
            if (kills != mLastKills)
            {
                mLastKills = kills;

                mKills.text = mLastKills.ToString();
            }
        }
	}

    public void OnPointerDown()
    {
        mGamePlayMatchState.Show();
        // The flag is saved, so later scenes start with the glow already off.
        SavedData.Instance.SetBool(SaveKeys.GetGamePlayGameInfoGlowingDisabled(), true);
        mGlowingBg.SetActive(false);
    }

    public void OnPointerUp()
    {
        mGamePlayMatchState.Hide();
    }
}
