/*
 * One minimap marker. Init tags it with an in-team ID and a side, then colors it as friend or foe.
 * SetData, called when a player fills the spot, sets the ship-type icon and recolors it; the local
 * player's color takes priority over the enemy and teammate colors.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitingRoomMapShip : MonoBehaviour
{
    [SerializeField] Color mPlayerColor;
    [SerializeField] Color mPlayerTeamColor;
    [SerializeField] Color mEnemyTeamColor;
    [SerializeField] Color mNoShipColor;

    Image mImage;
    int mInTeamID;
    MapSpotTeam mSpotTeam;

    #region Unity
    void Awake()
    {
        // Awake runs inside Instantiate for an active object, so mImage is ready before Init is
        // called.
        mImage = GetComponent<Image>();
        mImage.color = mNoShipColor;
    }
    #endregion

    #region Public methods
    public void Init(int id, MapSpotTeam team, MapSpotTeam playerTeam)
    {
        mInTeamID = id;
        mSpotTeam = team;

        if (playerTeam == team)
        {
            mImage.color = mPlayerTeamColor;
        }
        else
        {
            mImage.color = mEnemyTeamColor;
        }
    }

    public bool IsThisPlayer(int id, MapSpotTeam team)
    {
        return (mInTeamID == id && mSpotTeam == team);
    }

    public void SetData(bool isLocalPlayer, bool isEnemy, ShipType shipType)
    {
        mImage.sprite = ShipTypeMethods.GetIcon(shipType);
        if (isLocalPlayer)
        {
            mImage.color = mPlayerColor;
        }
        else if (isEnemy)
        {
            mImage.color = mEnemyTeamColor;
        }
        else
        {
            mImage.color = mPlayerTeamColor;
        }
    }
    #endregion
}
