/*
 * Colours a ship-type icon by ownership. SetShip picks the sprite from the ship type and the
 * colour by local player, player team or enemy team. OnShipDie switches it to the dead colour.
 * GetShip lets the owning list find and sort icons by their ship.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayShipTypeIcon : MonoBehaviour 
{
    [SerializeField]
    private Color mPlayerColor;
    [SerializeField]
    private Color mPlayerTeamColor;
    [SerializeField]
    private Color mEnemyTeamColor;
    [SerializeField]
    private Color mDeadColor;

    private Ship mShip;
    private Image mImage;

    void Awake()
    {
        // The Image is cached here, so SetShip only works once Awake has run. Instantiate on an
        // active prefab runs Awake before it returns.
        mImage = GetComponent<Image>();
    }

    public void SetShip(Ship ship)
    {
        mShip = ship;
        ShipData shipData = mShip.GetShipData();
        mImage.sprite = ShipTypeMethods.GetIcon(shipData.GetShipType());

        // The local-player check comes first so that your own ship gets mPlayerColor rather than
        // the team colour.
        if (mShip.GetShipGamePlayData().IsLocalPlayer())
        {
            mImage.color = mPlayerColor;   
        }
        else if (mShip.GetShipGamePlayData().GetTeam() == ShipTeam.PlayerTeam)
        {
            mImage.color = mPlayerTeamColor;   
        }
        else if (mShip.GetShipGamePlayData().GetTeam() == ShipTeam.EnemyTeam)
        {
            mImage.color = mEnemyTeamColor;   
        }
        else
        {
            CSLog.ThrowException("Wrong ship");
        }
    }

    public Ship GetShip()
    {
        return mShip;
    }

    public void OnShipDie()
    {
        mImage.color = mDeadColor;
    }
}
