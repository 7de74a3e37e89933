/*
 * Controls a bot's main guns: it chooses the nearest fighting enemy that shells can reach, aims
 * every frame, and fires one turret at a time. Target checks, aim error and fire rate all depend
 * on difficulty. Shell type is picked at random once at construction, and the turrets are then
 * reloaded. A target is dropped when it stops fighting or reaches 5000 units away, and reselection
 * then waits a full interval.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayBotMainGuns
{
    private Ship mShip;
	private GamePlayBotDifficultyLevel	mBotLevel;
    private List<Ship> mEnemies;
    /// <summary>
    /// Holds the current weapon of every spot of every main-gun option, cast to TurretInstance.
    /// </summary>
    private List<TurretInstance> mTurrets;
	private float mTargetCheckInterval;
	private float mNextTargetCheckTime;
    private float mNextShotTime;
	private Ship mTarget;

    public GamePlayBotMainGuns(Ship ship, GamePlayBotDifficultyLevel botLevel)
	{
		mShip = ship;
		mBotLevel = botLevel;

		mEnemies = new List<Ship>();

		ShipTeam enemyTeam = ShipTeamMethods.GetOther(mShip.GetShipGamePlayData().GetTeam());
		GamePlayShipsManager shipsManager = GamePlayShipsManager.Instance;
        int enemiesCount = shipsManager.TeamShipsCount(enemyTeam);
        for (int i = 0; i < enemiesCount; ++i)
		{
            mEnemies.Add(shipsManager.GetTeamShip(enemyTeam, i));
		}

		mTurrets = new List<TurretInstance>();
		ShipData shipData = mShip.GetShipData();
        int optionsCount = shipData.WeaponClassOptionsCount(ShipWeaponType.MainGun);
        for (int i = 0; i < optionsCount; ++i)
		{
            int spotsCount = shipData.GetWeaponClassOptions(ShipWeaponType.MainGun, i).SpotsCount();
            for (int j = 0; j < spotsCount; ++j)
			{
                ShipWeaponSpot spot = shipData.GetWeaponClassOptions(ShipWeaponType.MainGun, i).GetSpot(j);
                TurretInstance turret = (TurretInstance)spot.GetCurretWeapon();
				mTurrets.Add(turret);
			}
		}

		if (mBotLevel == GamePlayBotDifficultyLevel.Dumb)
		{
			mTargetCheckInterval = 8f;
		}
		else if (mBotLevel == GamePlayBotDifficultyLevel.Beginner)
		{
			mTargetCheckInterval = 4f;
		}
		else if (mBotLevel == GamePlayBotDifficultyLevel.Experienced)
		{
			mTargetCheckInterval = 2f;
		}
		else if (mBotLevel == GamePlayBotDifficultyLevel.Pro)
		{
			mTargetCheckInterval = 0.5f;
		}
		else
		{
			CSLog.ThrowException("Unknown bot level:" + mBotLevel);
		}
		// A random first-check offset staggers bots that were created together.
		mNextTargetCheckTime = Time.time + MyMath.GetRandomFloat(0f, mTargetCheckInterval);
		
		// choose shells
		if (MyMath.GetRandomFloat() < 0.4f)
		{
			mShip.GetShipShellsManager().SetActiveShellType(ShellType.HiExplosive);
		}
		else
		{
			mShip.GetShipShellsManager().SetActiveShellType(ShellType.ArmorPiercing);
		}
		
		mShip.GetShipShellsManager().ReloadTurrets(ShipWeaponType.MainGun);
    }

    public void ManualUpdate()
    {
        float currentTime = Time.time;

        if (currentTime > mNextTargetCheckTime)
        {
            mNextTargetCheckTime += mTargetCheckInterval;
            mTarget = GetTarget();
        }

        if (mTarget == null)
        {
            return;
        }

        if (mTarget.GetState() != ShipState.Fighting)
            {
                mTarget = null;
                mNextTargetCheckTime = currentTime + mTargetCheckInterval;
                return;
            }

        // Targets at 5000 units or more are dropped; 5000 is also the distance that scales the aim
        // wobble to full size.
        if (Vector3.Distance(mShip.transform.position, mTarget.transform.position) >= 5000f)
            {
                mTarget = null;
                mNextTargetCheckTime = currentTime + mTargetCheckInterval;
            return;
            }

        // Aiming runs every frame, even while waiting for the next shot.
        mShip.GetShipData().AimMainGuns(GetAimingPoint(mTarget), false);

        if (currentTime <= mNextShotTime)
        {
            return;
        }

        // Only the first turret in list order that can shoot fires; the difficulty cooldown then
        // blocks all turrets until it expires.
        for (int i = 0; i < mTurrets.Count; ++i)
        {
            if (mTurrets[i].CanShotNow())
            {
                mNextShotTime = GetNextShotTime();
                ShipShellsManager shellsManager = mShip.GetShipShellsManager();
                mTurrets[i].AntiShipShot(shellsManager.ActiveShellType(), shellsManager.GetActiveShellsCount());
                break;
            }
        }
    }

    /// <summary>
    /// Returns the nearest fighting enemy for which ProjectileCanReachPosition succeeds, or null if
    /// there is none.
    /// </summary>
    private Ship GetTarget()
    {
        Vector3 startPos = mShip.transform.position;
        Ship result = null;
        float	bestDistance = 0f;

		for (int i = 0; i < mEnemies.Count; ++i)
			{
            if (mEnemies[i].GetState() != ShipState.Fighting)
            {
                continue;
            }
            Vector3 enemyPos = mEnemies[i].transform.position;
				if (!ProjectilesManager.Instance.ProjectileCanReachPosition(startPos, enemyPos))
				{
					continue;
				}

				float distance = Vector3.Distance(startPos, enemyPos);
            if (result != null && distance >= bestDistance)
            {
                continue;
            }

            result = mEnemies[i];
            bestDistance = distance;
        }
        return result;
    }

	/// <summary>
	/// Blends the target's position toward a lead point by perfectRatio, then raises the aim 5
	/// units plus a sine wobble whose size grows with distance. For example, a Beginner at 2500
	/// units gets amplitude 20 × 0.5 = 10, aims 30% of the way to the lead point, and moves between
	/// 5 units below and 15 above the target at a period of about 0.63 seconds.
	/// </summary>
	private Vector3 GetAimingPoint(Ship target)
	{
        float oscillationAmplitude = 0f;
        float perfectRatio = 0f;

			if (mBotLevel == GamePlayBotDifficultyLevel.Dumb)
            {
            oscillationAmplitude = 40f;
                    perfectRatio = 0f;
				}
				else if (mBotLevel == GamePlayBotDifficultyLevel.Beginner)
				{
            oscillationAmplitude = 20f;
                    perfectRatio = 0.3f;
				}
				else if (mBotLevel == GamePlayBotDifficultyLevel.Experienced)
				{
            oscillationAmplitude = 10f;
                    perfectRatio = 0.6f;
				}
				else if (mBotLevel == GamePlayBotDifficultyLevel.Pro)
				{
            oscillationAmplitude = 0f;
                    perfectRatio = 1f;
				}
				else
				{
					CSLog.ThrowException("Unknown bot level:" + mBotLevel);
				}

        Vector3 targetPosition = mTarget.transform.position;
        Vector3 shipPosition = mShip.transform.position;
        // Lead point computed with a shell speed of 800.
        Vector3 currentAiming = MyMath.GetPointToAimOnFloor(targetPosition, mTarget.transform.forward,
                                    mTarget.GetShipPhysics().GetCurrentSpeed().z, shipPosition, 800f);

        oscillationAmplitude *= Vector3.Distance(shipPosition, targetPosition) / 5000f;
        return targetPosition
                            + (currentAiming - targetPosition) * perfectRatio
                            + Vector3.up * (5f + (Mathf.Sin(Time.time * 10f) * oscillationAmplitude));
        }

        /// <summary>
        /// Cooldown until the next shot: Dumb 1.5 to 2.5 seconds, Beginner 0.6 to 1.0, Experienced
        /// 0.2 to 0.4, Pro 0.1 to 0.2.
        /// </summary>
        private float GetNextShotTime()
        {
			if (mBotLevel == GamePlayBotDifficultyLevel.Dumb)
            {
            return Time.time + MyMath.GetRandomFloat(1.5f, 2.5f);
				}
				else if (mBotLevel == GamePlayBotDifficultyLevel.Beginner)
				{
            return Time.time + MyMath.GetRandomFloat(0.6f, 1.0f);
				}
				else if (mBotLevel == GamePlayBotDifficultyLevel.Experienced)
				{
            return Time.time + MyMath.GetRandomFloat(0.2f, 0.4f);
				}
				else if (mBotLevel == GamePlayBotDifficultyLevel.Pro)
				{
            return Time.time + MyMath.GetRandomFloat(0.1f, 0.2f);
				}
				else
				{
					CSLog.ThrowException("Unknown bot level:" + mBotLevel);
				}
            return 0.0f;
	}
}
