/*
 * Drives one anti-ship secondary turret during a battle. About once per second, and only when this
 * ship is the controlling ship, it scans the enemy team for the nearest living ship that is within
 * range and that the turret can aim at. It reports a change of target through the ship's Photon
 * logic when MustSendData allows. Every frame it aims at the current target, drops it once it dies
 * or leaves range, and tries a shot at most every half second. A static per-ship timestamp spaces
 * the shots of all turrets of one ship by a random 0.2 to 0.5 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class AntiShipTurretController : MonoBehaviour
{
    private TurretInstance mTurretInstance;
    private Ship mShip;
    private ShipWeaponSpot mSpot;
    private ShipWeaponClassOptions mWeaponClassOptions;
    private float mRange;
    /// <summary>
    /// Seconds between target scans. Start adds a random phase of up to one interval, so turrets
    /// created together do not all scan on the same frame.
    /// </summary>
    private static readonly float sCheckInterval = 1f;
    private float mNextCheckTime;
    private Ship mCurrentTarget;
    /// <summary>
    /// Kept in step with mCurrentTarget: it is true exactly when a target is held, as SetTarget and
    /// the drop branch in Update maintain.
    /// </summary>
    private bool mCurrentTargetExists;
    private float mLastShotCheckTime;
    /// <summary>
    /// This turret's own required gap after the ship's last anti-ship shot. It is redrawn after
    /// each shot this turret fires.
    /// </summary>
    private float mNextRandomDelay;
    /// <summary>
    /// Shared by every turret. It maps a ship to the Time.time of the most recent shot by any of
    /// that ship's anti-ship turrets, so the turrets of one ship take turns.
    /// </summary>
    private static Dictionary<Ship, float> sTurretsLastShotTime = new Dictionary<Ship, float>();
    private GamePlaySceneController mGamePlayControllerInstance;
    private bool mIsGamePlay;
    private bool mInited;
    private bool mTurretInstanceSet;

    private void Start()
    {
        this.mNextCheckTime = Time.time + MyMath.GetRandomFloat(0f, sCheckInterval);
        this.mNextRandomDelay = MyMath.GetRandomFloat(0.2f, 0.5f);
    }

    private void Update()
    {
        // Resolved once. mIsGamePlay uses Unity's object-to-bool conversion, so it is false when
        // no GamePlaySceneController exists on the first Update, and it stays false afterwards.
        if (!this.mInited)
        {
            this.mInited = true;
            this.mGamePlayControllerInstance = GamePlaySceneController.Instance;
            this.mIsGamePlay = this.mGamePlayControllerInstance;
        }
        if (!this.mIsGamePlay || !GamePlayStateMethods.BattleGoesOn(this.mGamePlayControllerInstance.GetGamePlayState()))
        {
            return;
        }
        // Done on the first Update during a battle rather than in Start, so the TurretInstance on
        // this GameObject must already have its spot and gun level by then.
        if (!this.mTurretInstanceSet)
        {
            this.mTurretInstanceSet = true;
            this.mTurretInstance = base.GetComponent<TurretInstance>();
            this.mSpot = this.mTurretInstance.GetSpot();
            this.mWeaponClassOptions = this.mSpot.GetShipWeaponClassOptions();
            this.mShip = this.mWeaponClassOptions.GetShipData().GetShip();
            this.mRange = this.mTurretInstance.GetSecondGunLevel().GetRange();
        }
        if (this.mShip.GetState() == ShipState.Dead)
        {
            return;
        }
        float time = Time.time;
        // Keeps a steady cadence when slightly late and re-randomizes after a long gap. With
        // mNextCheckTime at 10, a check at time 10.3 sets the next one to 11. A check at 12.5 is
        // overdue by 2.5, so the next one becomes 12.5 plus a random 0 to 1.
        float overdueTime = time - this.mNextCheckTime;
        if (overdueTime >= 0f)
        {
            if (overdueTime >= sCheckInterval)
            {
                this.mNextCheckTime = time + MyMath.GetRandomFloat(0f, sCheckInterval);
            }
            else
            {
                this.mNextCheckTime += sCheckInterval;
            }
            // Only the controlling ship searches; elsewhere mCurrentTarget changes only through
            // SetTarget.
            if (this.mShip.IsControllingShip())
            {
                Ship nearestShip = null;
                bool targetFound = false;
                float nearestDistance = 0f;
                float angleToTurn = 0f;
                GamePlayShipsManager instance = GamePlayShipsManager.Instance;
                ShipTeam otherTeam = ShipTeamMethods.GetOther(this.mShip.GetShipGamePlayData().GetTeam());
                int enemyShipsCount = instance.TeamShipsCount(otherTeam);
                for (int index = 0; index < enemyShipsCount; index++)
                {
                    Ship teamShip = instance.GetTeamShip(otherTeam, index);
                    float distance = Vector3.Distance(this.mTurretInstance.transform.position, teamShip.transform.position);
                    // A candidate must be alive, strictly closer than mRange, and aimable
                    // according to TestAim.
                    if ((teamShip.GetState() != ShipState.Dead) && (distance < this.mRange) && this.mTurretInstance.TestAim(teamShip.transform.position, out angleToTurn))
                    {
                        // targetFound marks the first valid candidate so that nearestDistance need not
                        // start at a large value.
                        if (!targetFound || (distance < nearestDistance))
                        {
                            nearestShip = teamShip;
                            targetFound = true;
                            nearestDistance = distance;
                        }
                    }
                }
                // When no candidate qualifies, the previous target is kept here. It is cleared
                // only below, when it dies or leaves range.
                if (targetFound)
                {
                    // Sends only when the nearest ship differs from the held one, so repeated
                    // scans that pick the same ship produce no network call.
                    if ((nearestShip != this.mCurrentTarget) && this.mShip.MustSendData())
                    {
                        this.mShip.GetPhotonShipLogic().OnAntiShipTurretChangedTarget(this.mWeaponClassOptions.GetIndex(), this.mSpot.GetIndex(), nearestShip);
                    }
                    this.mCurrentTarget = nearestShip;
                    this.mCurrentTargetExists = true;
                }
            }
        }
        if (this.mCurrentTargetExists)
        {
            // Checked every frame, not only on scans, so a dead or distant target is released at
            // once.
            if ((this.mCurrentTarget.GetState() == ShipState.Dead) || (Vector3.Distance(this.mTurretInstance.transform.position, this.mCurrentTarget.transform.position) > this.mRange))
            {
                this.mCurrentTarget = null;
                this.mCurrentTargetExists = false;
            }
            else
            {
                this.mTurretInstance.AimAntiShipGuns(this.mCurrentTarget.transform.position, false);
                // Aiming runs each frame, but shot attempts are limited to one per 0.5 seconds.
                if ((Time.time - this.mLastShotCheckTime) > 0.5f)
                {
                    this.mLastShotCheckTime = Time.time;
                    // All three must hold: the projectile manager allows the shot against this
                    // target, this is the controlling ship, and the turret reports it can shoot
                    // now.
                    if ((ProjectilesManager.Instance.SecondaryCanShot(this.mTurretInstance, this.mShip, this.mCurrentTarget) && this.mShip.IsControllingShip()) && this.mTurretInstance.CanShotNow())
                    {
                        float lastShotTime = 0f;
                        // Fires when the ship has no recorded shot yet or its last shot is older
                        // than this turret's delay. With the last shot at 20.0 and a delay of 0.3,
                        // firing is allowed from 20.3 on. A new delay is then drawn for this
                        // turret's next shot.
                        if (!sTurretsLastShotTime.TryGetValue(this.mShip, out lastShotTime) || ((Time.time - lastShotTime) > this.mNextRandomDelay))
                        {
                            this.mNextRandomDelay = MyMath.GetRandomFloat(0.2f, 0.5f);
                            sTurretsLastShotTime[this.mShip] = Time.time;
                            this.mTurretInstance.AntiShipShot(ShellType.ArmorPiercing, this.mTurretInstance.EndsCount());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the target reference and mCurrentTargetExists to match it.
    /// </summary>
    public void SetTarget(Ship ship)
    {
        this.mCurrentTarget = ship;
        this.mCurrentTargetExists = ship != null;
    }
}
