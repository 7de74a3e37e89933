/*
 * Splits the room's players into blue and red teams. Each player's team, game-wide ID and in-team
 * ID go into Photon custom properties. BallanceTeams routes to NoBallance, which splits the
 * GetPlayersToPlay order in half. Ballance instead uses GetBallanceMask, a brute-force search over
 * every bit assignment for equal team sizes, per-type counts within one, and the smallest power
 * gap. The mask and the ints from GetMaskShips share the bit layout that WaitingRoomMap decodes.
 */
using System;
using UnityEngine;
using ExitGames.Client.Photon;
using System.Collections.Generic;

public class TeamBallancer
{
    #region Public methods
    public void BallanceTeams(int neededPlayers)
    {
        NoBallance(neededPlayers);
    }
    #endregion

    #region Private methods
    void NoBallance(int neededPlayers)
    {
        List<PhotonPlayer> players = GetPlayersToPlay(neededPlayers);
        for (int i = 0; i < players.Count; ++i)
        {
            Hashtable properties = new Hashtable();
            properties[PhotonPlayerPropertiesHelper.GetPlayerInGameIDKey()] = i;
            // The first half goes blue and the rest red, with red in-team IDs restarting at 0.
            // With 6 players, indices 0-2 are blue 0-2 and 3-5 are red 0-2; with 5 players (5/2 =
            // 2), red gets three.
            if (i >= neededPlayers / 2)
            {
                players[i].SetTeam(PunTeams.Team.red);
                properties[PhotonPlayerPropertiesHelper.GetPlayerInTeamIDKey()] = i - neededPlayers / 2;
            }
            else
            {
                players[i].SetTeam(PunTeams.Team.blue);
                properties[PhotonPlayerPropertiesHelper.GetPlayerInTeamIDKey()] = i;
            }
            players[i].SetCustomProperties(properties);
        }
    }

    void Ballance(int neededPlayers)
    {
        List<PhotonPlayer> players = GetPlayersToPlay(neededPlayers);

        int mask = GetBallanceMask(GetShipsList(players));

        int blueTeamID = 0;
        int redTeamID = 0;

        for (int i = 0; i < players.Count; ++i)
        {
            Hashtable properties = new Hashtable();
            properties[PhotonPlayerPropertiesHelper.GetPlayerInGameIDKey()] = i;
            // Bit i set in the mask puts player i in red. In-team IDs count up separately for each
            // team, in list order.
            if ((mask & (1 << i)) == 0)
            {
                players[i].SetTeam(PunTeams.Team.blue);
                properties[PhotonPlayerPropertiesHelper.GetPlayerInTeamIDKey()] = blueTeamID;
                ++blueTeamID;
            }
            else
            {
                players[i].SetTeam(PunTeams.Team.red);
                properties[PhotonPlayerPropertiesHelper.GetPlayerInTeamIDKey()] = redTeamID;
                ++redTeamID;
            }
            players[i].SetCustomProperties(properties);
        }
    }

    // true - red
    // false - blue
    public int GetBallanceMask(List<string> ships)
    {
        // Odd counts allow a one-player gap in team size; even counts require equal sizes.
        bool shipsCountIsEven = (ships.Count & 1) == 0;

        List<int> blueTeam = new List<int>();
        List<int> redTeam = new List<int>();

        int bestPowerDifference = int.MaxValue;
        int bestMask = 0;
        // Tries all 2^n assignments, so the cost doubles with each ship. Four ships give masks 0
        // to 15, and only the 6 with two bits set pass the size check.
        int maxMask = Mathf.RoundToInt(Mathf.Pow(2, ships.Count) - 1);
        for (int i = 0; i <= maxMask; ++i)
        {
            blueTeam.Clear();
            redTeam.Clear();

            for (int j = 0; j < ships.Count; ++j)
            {
                if ((i & (1 << j)) == 0)
                {
                    blueTeam.Add(j);
                }
                else
                {
                    redTeam.Add(j);
                }
            }

            if ((shipsCountIsEven && blueTeam.Count == redTeam.Count)
                || (!shipsCountIsEven && Mathf.Abs(blueTeam.Count - redTeam.Count) == 1))
            {
                // Each ship type must differ by at most one between the teams.
                bool status1 = Mathf.Abs(CountShipsByType(ships, blueTeam, ShipType.Destroyer) - CountShipsByType(ships, redTeam, ShipType.Destroyer)) <= 1;
                bool status2 = Mathf.Abs(CountShipsByType(ships, blueTeam, ShipType.Cruiser) - CountShipsByType(ships, redTeam, ShipType.Cruiser)) <= 1;
                bool status3 = Mathf.Abs(CountShipsByType(ships, blueTeam, ShipType.Battleship) - CountShipsByType(ships, redTeam, ShipType.Battleship)) <= 1;
                bool status4 = Mathf.Abs(CountShipsByType(ships, blueTeam, ShipType.AircraftCarrier) - CountShipsByType(ships, redTeam, ShipType.AircraftCarrier)) <= 1;
                bool ballanced = status1 && status2 && status3 && status4;

                if (ballanced)
                {
                    int powerDifference = Mathf.Abs(GetTeamPower(ships, blueTeam) - GetTeamPower(ships, redTeam));
                    // The strict comparison keeps the lowest mask among ties. If no mask passes, 0
                    // (all blue) is returned.
                    if (powerDifference < bestPowerDifference)
                    {
                        bestPowerDifference = powerDifference;
                        bestMask = i;
                    }
                }
            }
        }

        return bestMask;
    }

    public int[] GetMaskShips(List<PhotonPlayer> players)
    {
        int[] shipsMasks = new int[players.Count];
        for (int i = 0; i < players.Count; ++i)
        {
            string shipName = PhotonPlayerPropertiesHelper.GetShipName(players[i].CustomProperties);
            int shipType = (int)ShipsData.Instance.GetShipData(shipName).GetShipType();

            // The low 16 bits hold the ship type and the bits above hold the player ID; for
            // example, type 2 with ID 3 gives 2 | (3 << 16) = 196610.
            shipsMasks[i] = shipType | (players[i].ID << 16);
        }
        return shipsMasks;
    }

    /// <summary>
    /// Returns the local player first, then other players in playerList order, skipping the local
    /// one, until neededPlayers entries are collected. Index 0, and so in-game ID 0, is always the
    /// local player.
    /// </summary>
    public List<PhotonPlayer> GetPlayersToPlay(int neededPlayers)
    {
        PhotonPlayer[] players = PhotonNetwork.playerList;

        List<PhotonPlayer> playersToPlay = new List<PhotonPlayer>();
        playersToPlay.Add(PhotonNetwork.player);
        int playerIndex = 0;
        while (playersToPlay.Count < neededPlayers)
        {
            if (players[playerIndex].ID != PhotonNetwork.player.ID)
            {
                playersToPlay.Add(players[playerIndex]);
            }
            ++playerIndex;
        }

        return playersToPlay;
    }

    public List<string> GetShipsList(List<PhotonPlayer> players)
    {
        List<string> ships = new List<string>();
        foreach (PhotonPlayer pp in players)
        {
            ships.Add(PhotonPlayerPropertiesHelper.GetShipName(pp.CustomProperties));
        }
        return ships;
    }

    int CountShipsByType(List<string> ships, List<int> indices, ShipType shipType)
    {
        int count = 0;
        foreach (int i in indices)
        {
            if (ShipsData.Instance.GetShipData(ships[i]).GetShipType() == shipType)
            {
                ++count;
            }
        }

        return count;
    }

    /// <summary>
    /// Sums the ShipsData balancer power of the ships at the given indices.
    /// </summary>
    int GetTeamPower(List<string> ships, List<int> indices)
    {
        int power = 0;
        foreach (int i in indices)
        {
            power += ShipsData.Instance.GetShipData(ships[i]).GetBallancerPower();
        }

        return power;
    }
    #endregion
}
