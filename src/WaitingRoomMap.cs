/*
 * Draws the room's map spots on the waiting-room minimap. UpdateShips clears old markers and reads
 * the map from the room properties. It spawns one marker for every SpotA and SpotB spot, placed by
 * InitPositionOnMap. It then walks the packed ships array: mask bit i clear sends ship i to SpotA
 * and set sends it to SpotB, filling markers by in-team ID in order. Colors depend on the local
 * player's side, found by GetPlayerTeam.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaitingRoomMap : MonoBehaviour
{
    [SerializeField] RectTransform mShipsParent;
    [SerializeField] WaitingRoomMapShip mMapShip;

    #region Public methods
    public void UpdateShips(int mask, int[] ships)
    {
        // Destroy takes effect at the end of the frame, but the lookups below use the new points
        // list, so old markers never match.
        for (int i = 0; i < mShipsParent.childCount; ++i)
        {
            Destroy(mShipsParent.GetChild(i).gameObject);
        }

        Room room = PhotonNetwork.room;
        if (room == null)
        {
            return;
        }

        Map map = Map.GreenHills;
        Weather weather = Weather.Sunny;
        PhotonRoomPropertiesHelper.GetMapAndWeather(room.CustomProperties, out map, out weather);

        MapSpots mapSpots = MapsManager.Instance.GetMapSpots(map);
        int mapSize = MapsManager.Instance.GetMapData(map).GetSize();
        int minimapSize = (int)mShipsParent.rect.width;

        List<WaitingRoomMapShip> points = new List<WaitingRoomMapShip>();

        MapSpotTeam localPlayerTeam = GetPlayerTeam(mask, ships);

        for (int i = 0; i < mapSpots.TeamSpotsCount(); ++i)
        {
            WaitingRoomMapShip point = Instantiate(mMapShip) as WaitingRoomMapShip;
            point.transform.SetParent(mShipsParent, false);
            point.Init(i, MapSpotTeam.SpotA, localPlayerTeam);
            InitPositionOnMap(point.GetComponent<RectTransform>(), mapSpots.GetSpotA(i), mapSize, minimapSize);
            points.Add(point);
        }

        for (int i = 0; i < mapSpots.TeamSpotsCount(); ++i)
        {
            WaitingRoomMapShip point = Instantiate(mMapShip) as WaitingRoomMapShip;
            point.transform.SetParent(mShipsParent, false);
            point.Init(i, MapSpotTeam.SpotB, localPlayerTeam);
            InitPositionOnMap(point.GetComponent<RectTransform>(), mapSpots.GetSpotB(i), mapSize, minimapSize);
            points.Add(point);
        }

        int inTeamIDSpotA = 0;
        int inTeamIDSpotB = 0;
        // Entries use the GetMaskShips layout: the low 16 bits are the ship type and the higher
        // bits the player ID.
        for (int i = 0; i < ships.Length; ++i)
        {
            ShipType shipType = (ShipType)(ships[i] & 0xFFFF);
            int playerID = ships[i] >> 16;
            if ((mask & (1 << i)) == 0)
            {
                // Each team needs at least as many spots as ships, since GetPoint yields null when
                // no marker has that ID.
                GetPoint(points, inTeamIDSpotA, MapSpotTeam.SpotA).SetData(PhotonNetwork.player.ID == playerID,
                                                                           localPlayerTeam != MapSpotTeam.SpotA,
                                                                           shipType);
                ++inTeamIDSpotA;
            }
            else
            {
                GetPoint(points, inTeamIDSpotB, MapSpotTeam.SpotB).SetData(PhotonNetwork.player.ID == playerID,
                                                                           localPlayerTeam != MapSpotTeam.SpotB,
                                                                           shipType);
                ++inTeamIDSpotB;
            }
        }
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Finds the local player's entry by its packed ID and maps its mask bit to a side. Falls back
    /// to SpotA if the player isn't listed.
    /// </summary>
    MapSpotTeam GetPlayerTeam(int mask, int[] ships)
    {
        for (int i = 0; i < ships.Length; ++i)
        {
            int playerID = ships[i] >> 16;
            if (PhotonNetwork.player.ID == playerID)
            {
                if ((mask & (1 << i)) == 0)
                {
                    return MapSpotTeam.SpotA;
                }
                else
                {
                    return MapSpotTeam.SpotB;
                }
            }
        }

        return MapSpotTeam.SpotA;
    }

    WaitingRoomMapShip GetPoint(List<WaitingRoomMapShip> points, int inTeamID, MapSpotTeam team)
    {
        foreach (WaitingRoomMapShip point in points)
        {
            if (point.IsThisPlayer(inTeamID, team))
            {
                return point;
            }
        }
        return null;
    }

    void InitPositionOnMap(RectTransform ship, Transform spot, int mapSize, int minimapSize)
    {
        Vector3 spotPos = spot.transform.position;
        Vector3 spotRot = spot.transform.eulerAngles;

        // World x and z are scaled to minimap units and clamped 12 units inside each edge. For
        // example, map 1000 and minimap 200 turn x = 600 into 120, which clamps to 88.
        float x = (spotPos.x / mapSize) * minimapSize;
        float y = (spotPos.z / mapSize) * minimapSize;

        x = Mathf.Clamp(x, -minimapSize * 0.5f + 12, minimapSize * 0.5f - 12);
        y = Mathf.Clamp(y, -minimapSize * 0.5f + 12, minimapSize * 0.5f - 12);

        ship.anchoredPosition = new Vector2(x, y);
        // The UI rotation is 90 minus the spot's world yaw, so yaw 0 points the marker at 90
        // degrees.
        ship.localRotation = Quaternion.Euler(0, 0, -spotRot.y + 90);
    }
    #endregion
}
