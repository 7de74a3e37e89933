/*
 * Shows the in-battle exit overlay and hides it again with a short alpha fade, and picks which of
 * its two panels to show. Show sets the flags, zeroes the alpha and runs Update at once. From then
 * on each Update fades the content in or out by mVisible. The trigger methods only clear mVisible
 * and set mFading, so the fade-out and final deactivation happen in later Updates. While the
 * overlay is updating, the player ship's state picks the in-battle or end-battle panel, and Escape
 * closes it the same way the fight or spectate buttons do.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayExitNotification : MonoBehaviour 
{
    private static GamePlayExitNotification sInstance;
    [SerializeField]
    private GameObject mContent;
    [SerializeField]
    private CanvasGroup mContentCanvasGroup;
    [SerializeField]
    private GameObject mInBattleState;
    [SerializeField]
    private GameObject mEndBattleState;

    /// <summary>
    /// mVisible is the fade direction, mUpdateActive gates all of Update, and mFading is true until
    /// a fade-in reaches full alpha or a fade-out finishes.
    /// </summary>
    private bool mVisible = false;
    private bool mUpdateActive = false;
    private bool mFading = false;

    public static GamePlayExitNotification Instance
    {
        get { return sInstance; }
    }
	
    void Awake () 
    {
        sInstance = this;
        mContent.SetActive(false);
	}

    /// <summary>
    /// mUpdateActive stays true after the fade-in completes, so panel switching and the Escape key
    /// keep working while the overlay is open.
    /// </summary>
    void Update()
    {
        if(!mUpdateActive)
        {
            return;
        }
        //Anim
        if(mVisible)
        {
            mContent.SetActive(true);
            // At 5 alpha per second a full fade takes about 0.2 s. At 60 fps each frame adds about
            // 0.083, so full alpha is reached in roughly 12 frames.
            mContentCanvasGroup.alpha += Time.deltaTime * 5.0f;
            if (mContentCanvasGroup.alpha >= 1.0f)
            {
                mFading = false;
            }
        }
        else
        {
            mContentCanvasGroup.alpha -= Time.deltaTime * 5.0f;
            // Only when a fade-out reaches zero does Update stop running and the content get
            // deactivated. The early return skips the panel logic for that frame.
            if(mContentCanvasGroup.alpha <= 0.0f)
            {
                mFading = false;
                mUpdateActive = false;
                mContent.SetActive(false);
                return;
            }
        }
        //Switch panels
        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        if(playerShip != null)
        {
            bool isDead = playerShip.GetState() == ShipState.Dead;
            mInBattleState.SetActive(!isDead);
            mEndBattleState.SetActive(isDead);
            //Keybinding
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape is ignored while any popup is open or a fade is in progress. This stops
                // one key press from both closing a popup and this overlay, or from retriggering
                // during the fade-out.
                if(PopupsManager.Instance.ActivePopups() == 0 &&
                   IsFading() == false)
                {
                    if(isDead == true)
                    {
                        OnSpectateTriggered();
                    }
                    else
                    {
                        OnFightTriggered();
                    }
                }
            }
        }
        else
        {
            // Without a player ship only the end-battle panel is shown, and Escape is not handled.
            mInBattleState.SetActive(false);
            mEndBattleState.SetActive(true);
        }
    }

    public bool IsFading()
    {
        return mFading;
    }

    public void Show()
    {
        mVisible = true;
        mUpdateActive = true;
        mFading = true;
        mContentCanvasGroup.alpha = 0.0f;
        // Calling Update directly activates the content and picks the right panel in the same
        // frame, before the first rendered frame of the fade-in.
        Update();
        // The aiming instance is null-checked because it may be absent, while the info indicators
        // are assumed to exist. OnFightTriggered and OnSpectateTriggered show both again.
        if(GamePlayArmedShipAiming.Instance)
        {
            GamePlayArmedShipAiming.Instance.Hide();
        }
        GamePlayShipInfoIndicators.Instance.Hide();
    }

    /// <summary>
    /// Logs the battle context to analytics and then leaves the game. The fade-out relies on
    /// mUpdateActive still being true from Show, because otherwise Update returns early and the
    /// alpha never changes.
    /// </summary>
    public void OnSurrenderTriggered()
    {
        GamePlayShipsManager shipsManager = GamePlayShipsManager.Instance;
        AnalyticsManager.Instance.FourParameterEvent("surrender",
                                                     "is_online",       GamePlaySceneController.IsOnline(),
                                                     "time_in_battle",  GamePlaySceneController.Instance.SecondsInBattle(),
                                                     "player_team_size",shipsManager.PlayerTeamShipsCount(),
                                                     "enemy_team_size", shipsManager.EnemyTeamShipsCount());
        GamePlaySceneController.Instance.LeaveGame();
        mVisible = false;
        mFading = true;
    }

    public void OnFightTriggered()
    {
        mVisible = false;
        mFading = true;
        if(GamePlayArmedShipAiming.Instance)
        {
            GamePlayArmedShipAiming.Instance.Show();
        }
        GamePlayShipInfoIndicators.Instance.Show();
    }

    public void OnToMenuTriggered()
    {
        GamePlayShipsManager shipsManager = GamePlayShipsManager.Instance;
        AnalyticsManager.Instance.FourParameterEvent("end_spectate",
                                                     "is_online",       GamePlaySceneController.IsOnline(),
                                                     "time_in_battle",  GamePlaySceneController.Instance.SecondsInBattle(),
                                                     "player_team_size",shipsManager.PlayerTeamShipsCount(),
                                                     "enemy_team_size", shipsManager.EnemyTeamShipsCount());
        GamePlaySceneController.Instance.LeaveGame();
        mVisible = false;
        mFading = true;
    }

    public void OnSpectateTriggered()
    {
        mVisible = false;
        mFading = true;
        if(GamePlayArmedShipAiming.Instance)
        {
            GamePlayArmedShipAiming.Instance.Show();
        }
        GamePlayShipInfoIndicators.Instance.Show();
    }
}
