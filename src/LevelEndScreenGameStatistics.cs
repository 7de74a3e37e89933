/*
 * Fills the end-screen summary for the local player's ship once, in Start: the player's name, ship
 * class icon, ship name, kills and formatted damage. If the game data names a killer ship, a
 * killer panel shows that ship's player name, class icon and ship name, with the local player's
 * name as the victim. The killer's name takes the player-team color when both share a team, and
 * the enemy color otherwise. With no player ship, nothing is filled.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LevelEndScreenGameStatistics : MonoBehaviour 
{
    [SerializeField] private Text mPlayerName;
    [SerializeField] private Image mPlayerShipClass;
    [SerializeField] private Text mPlayerShipName;
    [SerializeField] private GameObject mKiller;
    [SerializeField] private Text mKillerName;
    [SerializeField] private Text mKillerKiledPlayerName;
    [SerializeField] private Image mKillerShipClass;
    [SerializeField] private Text mKillerShipName;
    [SerializeField] private Text mKills;
    [SerializeField] private Text mDamageDone;
    [SerializeField] private Color mPlayerTeamColor;
    [SerializeField] private Color mEnemyTeamColor;

    void Start()
    {
        var shipsManager = GamePlayShipsManager.Instance;
        Ship playerShip = shipsManager.GetPlayerShip();

        if (playerShip == null)
        {
            return;
        }

        var playerShipGameData = playerShip.GetShipGamePlayData();

        mPlayerName.text = playerShipGameData.GetPlayerName();
        mPlayerShipClass.sprite = ShipTypeMethods.GetIcon(playerShip.GetShipData().GetShipType());
        mPlayerShipName.text = playerShip.GetShipData().GetTranslatedFullName().ToUpper();

        Ship killer = playerShipGameData.GetKiller();

        // A null killer hides only the killer panel; kills and damage below are still filled.
        if (killer == null)
        {
            mKiller.SetActive(false);
        }
        else
        {
            mKiller.SetActive(true);

            var killerGameData = killer.GetShipGamePlayData();
            mKillerName.text = killerGameData.GetPlayerName();
            // Comparing teams lets a kill by a teammate show in the player-team color rather than
            // the enemy one.
            mKillerName.color = (killerGameData.GetTeam() == playerShipGameData.GetTeam()) ? mPlayerTeamColor : mEnemyTeamColor;
            mKillerKiledPlayerName.text = playerShipGameData.GetPlayerName();
            mKillerShipClass.sprite = ShipTypeMethods.GetIcon(killer.GetShipData().GetShipType());
            mKillerShipName.text = killer.GetShipData().GetTranslatedFullName().ToUpper();
        }

        mKills.text = playerShipGameData.KilledShips().ToString();
        // Damage goes through StringUtils formatting, while kills use a plain ToString.
        mDamageDone.text = StringUtils.GetFormatedInt(playerShipGameData.GetDamageDone());
    }
}
