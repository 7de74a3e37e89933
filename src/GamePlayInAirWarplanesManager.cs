/*
 * Tracks every warplane in the air, split by team relative to the player's ship, and pools landed
 * or downed planes for reuse. StartCarrierWarplane and StartInterceptorWarplane take an idle
 * instance with a matching name, or else load and instantiate a prefab from Resources. They then
 * reset and place it and add it to the all-list and one team list. The landing and fell-in-water
 * callbacks deactivate a plane and move it from those lists to its type's idle list. Both adding
 * and removing choose the team list by comparing the owner's team with the player ship's team, so
 * that answer must not change while a plane flies.
 */
using System.Collections.Generic;
using UnityEngine;


public class GamePlayInAirWarplanesManager: MonoBehaviour
{
    private static GamePlayInAirWarplanesManager sInstance;

    /// <summary>
    /// Every airborne plane of both teams; each entry is also in exactly one of the two team lists.
    /// </summary>
    private List<InAirWarplaneInstance> mInAirAllWarplanes;

    private List<InAirWarplaneInstance> mInAirPlayerTeamWarplanes;

    private List<InAirWarplaneInstance> mInAirEnemyTeamWarplanes;

    /// <summary>
    /// Deactivated planes waiting for reuse, matched to a request by name.
    /// </summary>
    private List<InAirCarrierWarplaneInstance> mIdleCarrierWarplanes;

    private List<InAirInterceptorWarplaneInstance> mIdleInterceptorWarplanes;

    public static GamePlayInAirWarplanesManager Instance
    {
        get { return sInstance; }
    }

    private void Awake()
    {
        sInstance = this;
        mInAirAllWarplanes = new List<InAirWarplaneInstance>();
        mInAirPlayerTeamWarplanes = new List<InAirWarplaneInstance>();
        mInAirEnemyTeamWarplanes = new List<InAirWarplaneInstance>();
        mIdleCarrierWarplanes = new List<InAirCarrierWarplaneInstance>();
        mIdleInterceptorWarplanes = new List<InAirInterceptorWarplaneInstance>();
    }

    /// <summary>
    /// Uses the current option and level of the ship's first carrier slot (index 0). The prefab
    /// name is "InAirCarrier" plus the weapon name, and the same string is given to a new instance
    /// so a later idle search can match it.
    /// </summary>
    public void StartCarrierWarplane(Ship ship, GamePlayCarrierWarplaneRoute route, int id, Transform takeoffStart, Transform takeoffEnd, Transform landingStart, Transform landingEnd, int startTime)
    {
        ShipWeaponClassOptions weaponOptions = ship.GetShipData().GetWeaponClassOptions(ShipWeaponType.CarrierWarplane, 0);
        ShipWeaponData warplane =  weaponOptions.GetCurrentOption();
        // The cast requires the current option to be carrier warplane data; GetLevel clamps the
        // level into the defined range.
        ShipCarrierWarplaneLevel warplaneLevelData = ((ShipCarrierWarplaneData)warplane).GetLevel(weaponOptions.GetCurrentLevel());
        string warplaneName = "InAirCarrier" + warplane.GetName();
        InAirCarrierWarplaneInstance idleWarplane = null;
        // search first idle one
        for (int i = 0; i < mIdleCarrierWarplanes.Count; ++i)
        {
            if (mIdleCarrierWarplanes[i].GetName() == warplaneName)
            {
                idleWarplane = mIdleCarrierWarplanes[i];
                // The plane leaves the idle list before use, so it cannot be handed out twice; the
                // break ends the loop right after the removal.
                mIdleCarrierWarplanes.RemoveAt(i);
                idleWarplane.gameObject.SetActive(true);
                break;
            }
        }
        // Unity's object null check, true when no idle plane had the wanted name.
        if (!idleWarplane)
        {
            InAirCarrierWarplaneInstance prefab = Resources.Load<InAirCarrierWarplaneInstance>(warplaneName);
            idleWarplane = Instantiate(prefab);
            idleWarplane.name = warplaneName;
        }
        idleWarplane.Reset(ship, warplaneLevelData, route, id, takeoffStart, takeoffEnd, landingStart, landingEnd, startTime);
        idleWarplane.transform.position = takeoffStart.position;
        idleWarplane.transform.rotation = takeoffStart.rotation;
        // Weapon scale times the scale of spot 0; for example 1.5 and 0.8 give 1.2 on every axis.
        idleWarplane.transform.localScale = Vector3.one * warplane.GetScale() * weaponOptions.GetSpot(0).GetScale();
        mInAirAllWarplanes.Add(idleWarplane);
        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        if (ship.GetShipGamePlayData().GetTeam() == playerShip.GetShipGamePlayData().GetTeam())
        {
            mInAirPlayerTeamWarplanes.Add(idleWarplane);
        }
        else
        {
            mInAirEnemyTeamWarplanes.Add(idleWarplane);
        }
    }

    /// <summary>
    /// Takes the ship's first interceptor slot. The plane copies position, rotation and scale from
    /// the weapon currently mounted at spotId, so it appears where that weapon sits.
    /// </summary>
    public void StartInterceptorWarplane(Ship ship, int id, int spotId, int startTime)
    {
        ShipWeaponClassOptions weaponOptions = ship.GetShipData().GetWeaponClassOptions(ShipWeaponType.Interceptor, 0);
        ShipWeaponData warplane = weaponOptions.GetCurrentOption();
        string warplaneName = "InAirInterceptor" + warplane.GetName();
        InAirInterceptorWarplaneInstance idleWarplane = null;
        // search first idle one
        for (int i = 0; i < mIdleInterceptorWarplanes.Count; ++i)
        {
            if (mIdleInterceptorWarplanes[i].GetName() == warplaneName)
            {
                idleWarplane = mIdleInterceptorWarplanes[i];
                mIdleInterceptorWarplanes.RemoveAt(i);
                idleWarplane.gameObject.SetActive(true);
                break;
            }
        }
        if (!idleWarplane)
        {
            InAirInterceptorWarplaneInstance prefab = Resources.Load<InAirInterceptorWarplaneInstance>(warplaneName);
            idleWarplane = Instantiate(prefab);
            idleWarplane.name = warplaneName;
        }
        // Unlike carrier planes, no level data is passed to Reset.
        idleWarplane.Reset(ship, id, spotId, startTime);
        Transform weapon = weaponOptions.GetSpot(spotId).GetCurretWeapon().transform;
        idleWarplane.transform.position = weapon.position;
        idleWarplane.transform.rotation = weapon.rotation;
        idleWarplane.transform.localScale = weapon.localScale;
        mInAirAllWarplanes.Add(idleWarplane);
        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        if (ship.GetShipGamePlayData().GetTeam() == playerShip.GetShipGamePlayData().GetTeam())
        {
            mInAirPlayerTeamWarplanes.Add(idleWarplane);
        }
        else
        {
            mInAirEnemyTeamWarplanes.Add(idleWarplane);
        }
    }

    public void OnCarrierWarplaneLanded(InAirCarrierWarplaneInstance instance)
    {
        SendCarrierWarplaneToIdle(instance);
    }

    public void OnCarrierWarplaneFellInWater(InAirCarrierWarplaneInstance instance)
    {
        SendCarrierWarplaneToIdle(instance);
    }

    public void OnInterceptorWarplaneFellInWater(InAirInterceptorWarplaneInstance instance)
    {
        SendInterceptorWarplaneToIdle(instance);
    }

    /// <summary>
    /// Only notifies the dying ship's airborne planes; they stay in the lists until a landing or
    /// fell-in-water callback returns them to idle.
    /// </summary>
    public void OnShipDie(Ship ship, ShipDieReason reason)
    {
        for (int i = 0; i < mInAirAllWarplanes.Count; ++i)
        {
            if (mInAirAllWarplanes[i].GetOwner() == ship)
            {
                mInAirAllWarplanes[i].OnShipDie(reason);
            }
        }
    }

    public int WarplanesCount()
    {
        return mInAirAllWarplanes.Count;
    }

    /// <summary>
    /// Indices shift whenever a plane returns to idle, because RemoveAt moves later entries down,
    /// so an index is good only until then.
    /// </summary>
    public InAirWarplaneInstance GetWarplane(int index)
    {
        return mInAirAllWarplanes[index];
    }

    public int PlayerTeamWarplanesCount()
    {
        return mInAirPlayerTeamWarplanes.Count;
    }

    public InAirWarplaneInstance GetPlayerWarplane(int index)
    {
        return mInAirPlayerTeamWarplanes[index];
    }

    public int EnemyTeamWarplanesCount()
    {
        return mInAirEnemyTeamWarplanes.Count;
    }

    public InAirWarplaneInstance GetEnemyWarplane(int index)
    {
        return mInAirEnemyTeamWarplanes[index];
    }

    /// <summary>
    /// Any team other than PlayerTeam or EnemyTeam goes to CSLog.ThrowException; the final return 0
    /// is reached only if that call returns.
    /// </summary>
    public int WarplanesCountByTeam(ShipTeam team)
    {
        switch (team)
        {
            case ShipTeam.PlayerTeam:
                return mInAirPlayerTeamWarplanes.Count;
            case ShipTeam.EnemyTeam:
                return mInAirEnemyTeamWarplanes.Count;
            default:
                CSLog.ThrowException("Unknown team:" + team);
                break;
        }
        return 0;
    }

    /// <summary>
    /// Same team dispatch as WarplanesCountByTeam; null is returned only if the exception call
    /// returns.
    /// </summary>
    public InAirWarplaneInstance GetWarplaneByTeam(ShipTeam team, int index)
    {
        switch (team)
        {
            case ShipTeam.PlayerTeam:
                return mInAirPlayerTeamWarplanes[index];
            case ShipTeam.EnemyTeam:
                return mInAirEnemyTeamWarplanes[index];
            default:
                CSLog.ThrowException("Unknown team:" + team);
                break;
        }
        return null;
    }

    /// <summary>
    /// Deactivates the plane, then removes it from the all-list and from the team list picked by
    /// the same team comparison used at start. IndexOf gives -1 for a plane that is not listed, and
    /// RemoveAt(-1) throws, so a plane must be returned only once per flight.
    /// </summary>
    private void SendCarrierWarplaneToIdle(InAirCarrierWarplaneInstance instance)
    {
        instance.gameObject.SetActive(false);
        mInAirAllWarplanes.RemoveAt(mInAirAllWarplanes.IndexOf(instance));
        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        if (instance.GetOwner().GetShipGamePlayData().GetTeam() == playerShip.GetShipGamePlayData().GetTeam())
        {
            mInAirPlayerTeamWarplanes.RemoveAt(mInAirPlayerTeamWarplanes.IndexOf(instance));
        }
        else
        {
            mInAirEnemyTeamWarplanes.RemoveAt(mInAirEnemyTeamWarplanes.IndexOf(instance));
        }
        mIdleCarrierWarplanes.Add(instance);
    }

    /// <summary>
    /// Same steps as SendCarrierWarplaneToIdle, ending in the interceptor idle list.
    /// </summary>
    private void SendInterceptorWarplaneToIdle(InAirInterceptorWarplaneInstance instance)
    {
        instance.gameObject.SetActive(false);
        mInAirAllWarplanes.RemoveAt(mInAirAllWarplanes.IndexOf(instance));
        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        if (instance.GetOwner().GetShipGamePlayData().GetTeam() == playerShip.GetShipGamePlayData().GetTeam())
        {
            mInAirPlayerTeamWarplanes.RemoveAt(mInAirPlayerTeamWarplanes.IndexOf(instance));
        }
        else
        {
            mInAirEnemyTeamWarplanes.RemoveAt(mInAirEnemyTeamWarplanes.IndexOf(instance));
        }
        mIdleInterceptorWarplanes.Add(instance);
    }
}
