/*
 * Shows one ship as a row of the end-of-level player table. SetShip fills the row's texts, rank
 * icon, class icon, destroyed marker and name colors, and GetShip returns the ship last set.
 * Update recolors the five background images whenever the row's sibling index changes. The
 * background takes the team color with an alpha that strongly marks the local player's row and
 * stripes the other rows by even and odd index. Reordering rows therefore restripes them on the
 * next frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the player table. Update reads mShip, so a row that never gets one (the template of a
/// team with zero ships) keeps its background.
/// </summary>
public class LevelEndScreenTableEntry : MonoBehaviour 
{
    [SerializeField]private Image mLevelBg = null;
    [SerializeField]private Image mPlayerNameBg = null;
    [SerializeField]private Image mKillsBg = null;
    [SerializeField]private Image mDamageDoneBg = null;
    [SerializeField]private Image mShipClassBg = null;
    [SerializeField]private Text mLevel = null;
    [SerializeField]private RankIconController mRankIcon = null;
    [SerializeField]private Text mPlayerName = null;
    [SerializeField]private GameObject mDestroyedIcon = null;
    [SerializeField]private Image mShipClass = null;
    [SerializeField]private Text mShipName = null;
    [SerializeField]private Text mKills = null;
    [SerializeField]private Text mDamageDone = null;
    [SerializeField]private Color mPlayerColor;
    [SerializeField]private Color mPlayerTeamColor;
    [SerializeField]private Color mEnemyTeamColor;

    private Ship mShip;
    /// <summary>
    /// -1 is never a real sibling index, so the first Update after SetShip always paints the
    /// background.
    /// </summary>
    private int mLastSiblingIndex = -1;
    
    void Update()
    {
        int siblingIndex = transform.GetSiblingIndex();
        
        // The index is stored only while a ship is set, so a row that receives its ship late is
        // still painted.
        if (siblingIndex != mLastSiblingIndex && mShip)
        {
            mLastSiblingIndex = siblingIndex;
            
            Color col = Color.black;
            ShipTeam team = mShip.GetShipGamePlayData().GetTeam();
            
            switch (team)
            {
            case ShipTeam.PlayerTeam:
                col = mPlayerTeamColor;
                break;
                
            case ShipTeam.EnemyTeam:
                col = mEnemyTeamColor;
                break;
                
            // Any team other than the two handled goes to CSLog.ThrowException; col stays black if
            // that call returns.
            default:
                CSLog.ThrowException("Wrong team:" + team);
                break;
            }
            
            if (mShip.GetShipGamePlayData().IsLocalPlayer())
            {
                // Alpha is out of 255: the local player's row uses 100, even indices 25 and odd
                // indices 10. For example, index 4 gets 25/255 ≈ 0.098.
                col.a = 100/255.0f;
            }
            else if (transform.GetSiblingIndex() % 2 == 0)
            {
                col.a = 25/255.0f;
            }
            else
            {
                col.a = 10/255.0f;
            }
            
            mLevelBg.color = col;
            mPlayerNameBg.color = col;
            mKillsBg.color = col;
            mDamageDoneBg.color = col;
            mShipClassBg.color = col;
        }
    }
    
    public void SetShip(Ship ship)
    {
        mShip = ship;
        
        ShipTeam team = mShip.GetShipGamePlayData().GetTeam();
        
        // For the name and class icon, the local player's own color takes precedence over either
        // team color.
        if (mShip.GetShipGamePlayData().IsLocalPlayer())
        {
            mPlayerName.color = mPlayerColor;
            mShipClass.color = mPlayerColor;
        }
        else
        {
            switch (team)
            {
            case ShipTeam.PlayerTeam:
                mPlayerName.color = mPlayerTeamColor;
                mShipClass.color = mPlayerTeamColor;
                break;
                
            case ShipTeam.EnemyTeam:
                mPlayerName.color = mEnemyTeamColor;
                mShipClass.color = mEnemyTeamColor;

                break;
                
            default:
                CSLog.ThrowException("Wrong team:" + team);
                break;
            }
        }
        
        ShipGamePlayData gameData = mShip.GetShipGamePlayData();
        
        mLevel.text = gameData.GetPlayerLevel().ToString();
        mRankIcon.SetLevel(gameData.GetPlayerLevel());
        mPlayerName.text = gameData.GetPlayerName();
        mKills.text = gameData.KilledShips().ToString();
        mDamageDone.text = StringUtils.GetFormatedInt(gameData.GetDamageDone());
        mShipClass.sprite = ShipTypeMethods.GetIcon(ship.GetShipData().GetShipType());
        mShipName.text = ship.GetShipData().GetTranslatedFullName().ToUpper();
        // The destroyed icon reflects whether the state is Dead when SetShip runs; Update does not
        // refresh it.
        mDestroyedIcon.SetActive(ship.GetState() == ShipState.Dead);
    }
    
    public Ship GetShip()
    {
        return mShip;
    }
}
