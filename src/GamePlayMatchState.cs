/*
 * Runs the full scoreboard overlay: map, server region, timer, alive counts, and one sorted table
 * per team with its top player. Init builds the table rows and static texts once. Show calls Init
 * and starts a fade-in. Hide only clears mVisible, and Update then fades the content out. Once the
 * alpha falls below 0.01, Update scales the content to zero and stops. While it is updating,
 * Update refreshes the timer and counts, re-sorts both tables and reads the first row of each as
 * the best player.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class GamePlayMatchState : MonoBehaviour
{
    private static GamePlayMatchState sInstance;

    [SerializeField]
    private RectTransform mContent;
    [SerializeField]
    private CanvasGroup mContentCanvasGroup;
    [SerializeField]
    private RawImage mMapIcon;
    [SerializeField]
    private Text mMapText;
    [SerializeField]
    private Text mTimer;
    [SerializeField]
    private Text mServer;
    [SerializeField]
    private Text mPlayerTeamBestPlayer;
    [SerializeField]
    private Text mPlayerTeamAlivePlayers;
    [SerializeField]
    private Text mEnemyTeamBestPlayer;
    [SerializeField]
    private Text mEnemyTeamAlivePlayers;
    [SerializeField]
    private Transform mPlayerTeamTable;
    [SerializeField]
    private Transform mEnemyTeamTable;

    [SerializeField]
    private GamePlayMatchStateTableEntry mGamePlayMatchStateTableEntryPrefab;

    /// <summary>
    /// This makes Init run once, so repeated Shows never duplicate rows.
    /// </summary>
    private bool mInited = false;
    private bool mVisible = false;
    private bool mUpdateActive = false;
    /// <summary>
    /// The caches are seeded with -1 so that the first active Update writes the texts.
    /// </summary>
    private int mLastTimer = -1;
    private int mLastPlayerTeamAlivePlayers = -1;
    private int mLastEnemyTeamAlivePlayers = -1;
    private Ship mLastPlayerTeamBestPlayer;
    private Ship mLastEnemyTeamBestPlayer;

    public static GamePlayMatchState Instance
    {
        get { return sInstance; }
    }

    void Awake()
    {
        sInstance = this;
    }

    void Update()
    {
        if(!mUpdateActive)
        {
            return;
        }
        //Anim
        if(mVisible)
        {
            // Hiding collapses the content to zero scale instead of deactivating it, so the scale
            // is restored here whenever it is visible.
            if(mContent.localScale != Vector3.one)
            {
                mContent.localScale = Vector3.one;
            }
            float alpha = mContentCanvasGroup.alpha;
            if (alpha < 1.0f)
            {
                mContentCanvasGroup.alpha = Mathf.Min(alpha + Time.deltaTime * 5.0f, 1.0f);
            }
        }
        else
        {
            mContentCanvasGroup.alpha -= Time.deltaTime * 5.0f;

            // The fade ends below 0.01 rather than at exactly zero. The return skips the table
            // refresh while hidden.
            if(mContentCanvasGroup.alpha < 0.01f)
            {
                mUpdateActive = false;
                if(mContent.localScale != Vector3.zero)
                {
                    mContent.localScale = Vector3.zero;
                }
                return;
            }
        }

        int battleSecondsRemained = GamePlaySceneController.Instance.GetBattleSecondsRemained();
        if (battleSecondsRemained != mLastTimer)
        {
            mLastTimer = battleSecondsRemained;
            TimeSpan timeSpan = new TimeSpan(0, 0, mLastTimer);

            mTimer.text = StringUtils.GetFormatedTimeSpan(timeSpan);
        }

        // Sizes of the teams
        int playerTeamSize = GamePlayShipsManager.Instance.TeamAlivePlayers(ShipTeam.PlayerTeam);
        if (playerTeamSize != mLastPlayerTeamAlivePlayers)
        {
            mLastPlayerTeamAlivePlayers = playerTeamSize;
            mPlayerTeamAlivePlayers.text = mLastPlayerTeamAlivePlayers.ToString();
        }

        int enemyTeamSize = GamePlayShipsManager.Instance.TeamAlivePlayers(ShipTeam.EnemyTeam);
        if (enemyTeamSize != mLastEnemyTeamAlivePlayers)
        {
            mLastEnemyTeamAlivePlayers = enemyTeamSize;
            mEnemyTeamAlivePlayers.text = mLastEnemyTeamAlivePlayers.ToString();
        }

        // Scores change during the battle, so both tables are re-sorted on every active frame.
        Sort(mPlayerTeamTable);
        Sort(mEnemyTeamTable);

        if(mPlayerTeamTable.childCount > 0)
        {   
            // The first row after sorting counts as the best player, so the comparator's order
            // alone decides what "best" means. The name is rewritten only when a different ship
            // takes the top row.
            Ship bestPlayer = mPlayerTeamTable.GetChild(0).GetComponent<GamePlayMatchStateTableEntry>().GetShip();
            if(bestPlayer != mLastPlayerTeamBestPlayer)
            {
                mLastPlayerTeamBestPlayer = bestPlayer;
                mPlayerTeamBestPlayer.text = bestPlayer.GetShipGamePlayData().GetPlayerName();
            }
        }
        else
        {
            mPlayerTeamBestPlayer.text = string.Empty;
        }

        if(mEnemyTeamTable.childCount > 0)
        {   
            Ship bestPlayer = mEnemyTeamTable.GetChild(0).GetComponent<GamePlayMatchStateTableEntry>().GetShip();
            if(bestPlayer != mLastEnemyTeamBestPlayer)
            {
                mLastEnemyTeamBestPlayer = bestPlayer;
                mEnemyTeamBestPlayer.text = bestPlayer.GetShipGamePlayData().GetPlayerName();
            }
        }
        else
        {
            mEnemyTeamBestPlayer.text = string.Empty;
        }
    }

    public void Init()
    {
        if(mInited)
        {
            return;
        }
        mInited = true;
        GamePlayShipsManager shipsManager = GamePlayShipsManager.Instance;
        //Instantiate entries
        for(int i = 0; i < shipsManager.PlayerTeamShipsCount(); ++i)
        {
            GamePlayMatchStateTableEntry entry = Instantiate(mGamePlayMatchStateTableEntryPrefab);
            entry.transform.SetParent(mPlayerTeamTable, false);
            entry.SetShip(shipsManager.GetPlayerTeamShip(i));
        }
        for(int i = 0; i < shipsManager.EnemyTeamShipsCount(); ++i)
        {
            GamePlayMatchStateTableEntry entry = Instantiate(mGamePlayMatchStateTableEntryPrefab);
            entry.transform.SetParent(mEnemyTeamTable, false);
            entry.SetShip(shipsManager.GetEnemyTeamShip(i));
        }
        //Map name
        string mapText = LanguageManager.Instance.GetTextValue("Map").ToUpper();
        string mapName = MapMethods.GetTranslatedName(MapsManager.Instance.GetCurrentMap()).ToUpper();
        // This is rich-text markup: the label in size 18 above the map name in a near-white
        // colour.
        mMapText.text = "<size=18>" + mapText + "</size>\n<color=#F2F2F2FF>" + mapName + "</color>";
        //Map thumbnail
        MapsManager mapsManager = MapsManager.Instance;
        mMapIcon.texture = mapsManager.GetMapThumbnail(mapsManager.GetCurrentMap());
        //Server region
        CloudRegionCode region = GamePlaySceneController.IsOnline() == true ? PhotonNetwork.networkingPeer.CloudRegion : 
                                                                              CloudRegionCode.none;
        mServer.text = "<size=18>" + LanguageManager.Instance.GetTextValue("Server").ToUpper() + "</size>\n<color=#F2F2F2FF>" + Utils.GetLocalizedRegion(region).ToUpper() + "</color>";
    }

    public void Show()
    {
        // Init runs before the flags are set so that the tables exist for the immediate Update
        // below.
        Init();
        mVisible = true;
        mUpdateActive = true;
        // The alpha is reset so that every Show fades in from transparent, even when re-shown
        // mid-fade.
        mContentCanvasGroup.alpha = 0.0f;
        if(GamePlayArmedShipAiming.Instance)
        {
            GamePlayArmedShipAiming.Instance.Hide();
        }
        GamePlayShipInfoIndicators.Instance.Hide();
        // Calling Update directly fills the texts and sorts the tables in the same frame the
        // overlay opens.
        Update();
    }

    /// <summary>
    /// Only the direction changes here. mUpdateActive stays true, so the next Updates run the
    /// fade-out.
    /// </summary>
    public void Hide()
    {
        mVisible = false;
        if(GamePlayArmedShipAiming.Instance)
        {
            GamePlayArmedShipAiming.Instance.Show();
        }
        GamePlayShipInfoIndicators.Instance.Show();
    }

    /// <summary>
    /// Bubble-style sort over sibling order. An out-of-order pair is fixed by moving the later
    /// entry to the earlier entry's index, which pushes the earlier one down by one. For example,
    /// children [B, A] with Compare(B, A) &gt; 0 become [A, B]. Passes repeat until one makes no
    /// move.
    /// </summary>
    private void Sort(Transform entries)
    {
        int entriesCount = entries.childCount;
        bool swap;
        do
        {
            swap = false;
            for (int i = 1; i < entriesCount; ++i)
            {
                GamePlayMatchStateTableEntry entry0 = entries.GetChild(i-1).GetComponent<GamePlayMatchStateTableEntry>();
                GamePlayMatchStateTableEntry entry1 = entries.GetChild(i).GetComponent<GamePlayMatchStateTableEntry>();
                Ship ship0 = entry0.GetShip();
                Ship ship1 = entry1.GetShip();

                if (ShipsComparator.Compare(ship0, ship1) > 0)
                {
                    entry1.transform.SetSiblingIndex(entry0.transform.GetSiblingIndex());
                    swap = true;
                }
            }
        }
        while (swap);
    }
}
