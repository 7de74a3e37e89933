/*
 * Controls a bot's torpedo launchers: each launcher keeps its own target, the nearest fighting
 * enemy by the distance to its lead point. A single shared cooldown lets only one launcher throw
 * at a time. Every launcher is re-targeted on a fixed schedule set by difficulty. Throws aim at
 * the lead point plus a random angle error, and the launcher's CanThrowNow decides whether a throw
 * happens. Spread type is set to narrow once at construction.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayBotTorpedoes
{
    private Ship mShip;
	private GamePlayBotDifficultyLevel	mBotLevel;
    private List<Ship> mEnemies;
    private List<TorpedoInstance> mLaunchers;
	private float mTargetCheckInterval;
	private float mNextTargetCheckTime;
    private float mNextThrowTime;
    /// <summary>
    /// Runs in parallel with mLaunchers, one entry per launcher by index; null means the launcher
    /// has no target.
    /// </summary>
    private List<Ship> mTargets;

    public GamePlayBotTorpedoes(Ship ship, GamePlayBotDifficultyLevel botLevel)
	{
		mShip = ship;
		mBotLevel = botLevel;
		
		// always narrow
		mShip.GetShipTorpedoesManager().SetActiveSpreadType(TorpedoSpreadType.Narrow);
		
		//cached enemies
		mEnemies = new List<Ship>();
		ShipTeam enemyTeam = ShipTeamMethods.GetOther(mShip.GetShipGamePlayData().GetTeam());
		GamePlayShipsManager shipsManager = GamePlayShipsManager.Instance;
        int enemiesCount = shipsManager.TeamShipsCount(enemyTeam);
        for (int i = 0; i < enemiesCount; ++i)
		{
            mEnemies.Add(shipsManager.GetTeamShip(enemyTeam, i));
		}
		
		//cached launchers
		mLaunchers = new List<TorpedoInstance>();
        mTargets = new List<Ship>();
		ShipData shipData = mShip.GetShipData();

        int optionsCount = shipData.WeaponClassOptionsCount(ShipWeaponType.Torpedo);
        for (int i = 0; i < optionsCount; ++i)
		{
            int spotsCount = shipData.GetWeaponClassOptions(ShipWeaponType.Torpedo, i).SpotsCount();
            for (int j = 0; j < spotsCount; ++j)
			{
                ShipWeaponSpot spot = shipData.GetWeaponClassOptions(ShipWeaponType.Torpedo, i).GetSpot(j);
                TorpedoInstance launcher = (TorpedoInstance)spot.GetCurretWeapon();
				mLaunchers.Add(launcher);
                mTargets.Add(null);
			}
		}

		//level data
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
		mNextTargetCheckTime = Time.time + MyMath.GetRandomFloat(0f, mTargetCheckInterval);
	}

    public void ManualUpdate()
    {
        float currentTime = Time.time;

        if (currentTime > mNextTargetCheckTime)
		{
            mNextTargetCheckTime += mTargetCheckInterval;
            for (int i = 0; i < mLaunchers.Count; ++i)
            {
                mTargets[i] = GetTarget(mLaunchers[i]);
            }
        }

        // The throw cooldown is shared by all launchers, so at most one torpedo salvo is thrown
        // per cooldown.
        if (currentTime <= mNextThrowTime)
        {
            return;
        }

        for (int i = 0; i < mLaunchers.Count; ++i)
            {
            if (mTargets[i] == null)
			{
                continue;
            }

            if (mTargets[i].GetState() != ShipState.Fighting)
            {
                mTargets[i] = null;
                // A dead or inactive target also pushes the next re-check for every launcher a
                // full interval away.
                mNextTargetCheckTime = currentTime + mTargetCheckInterval;
                continue;
			}

            Vector3 from = mLaunchers[i].transform.position;
            Vector3 to = GetPointToAimTorpedo(mLaunchers[i], mTargets[i]);

            // Yaw toward the lead point plus a difficulty error; for example, Dumb can be off by
            // up to 10 degrees either way.
            float angle = Quaternion.LookRotation(to - from, Vector3.up).eulerAngles.y;
            angle += GetAngleError();

            if (!mLaunchers[i].CanThrowNow(angle))
            {
                continue;
            }

            mNextThrowTime = GetNextThrowTime();
            mLaunchers[i].Throw(angle, mShip.GetShipTorpedoesManager().ActiveSpreadType());
            break;
        }
    }
	
    /// <summary>
    /// Returns the nearest fighting enemy whose lead point this launcher can aim at with a valid
    /// angle, measured from launcher to lead point, or null if there is none.
    /// </summary>
    private Ship GetTarget(TorpedoInstance launcher)
    {
        Vector3 startPos = launcher.transform.position;
        Ship result = null;
        float bestDistance = 0f;
        for (int i = 0; i < mEnemies.Count; ++i)
        {
            if (mEnemies[i].GetState() != ShipState.Fighting)
			{
				continue;
			}

            Vector3 shipToAim = GetPointToAimTorpedo(launcher, mEnemies[i]);
			Vector3 targetPos = Vector3.zero;
			// Lower levels test reach to the enemy's current position, and higher levels to its
			// lead point, so a lower-level bot can pick a target whose lead point is out of reach.
			if (mBotLevel == GamePlayBotDifficultyLevel.Dumb || mBotLevel == GamePlayBotDifficultyLevel.Beginner)
			{
				targetPos = mEnemies[i].transform.position;
			}
			else if (mBotLevel == GamePlayBotDifficultyLevel.Experienced || mBotLevel == GamePlayBotDifficultyLevel.Pro)
			{
				targetPos = shipToAim;
			}
			else
			{
				CSLog.ThrowException("Unknown bot level:" + mBotLevel);				
			}
			if (!GamePlayTorpedoesManager.Instance.TorpedoCanReachPosition(startPos, targetPos))
			{
				continue;
			}

            Vector3 launcherToAim = shipToAim - startPos;
            float angle = Quaternion.LookRotation(launcherToAim, Vector3.up).eulerAngles.y;

            // The angle is checked without the random error, which is added only when throwing.
            if (!launcher.IsValidAngle(angle))
            {
                continue;
            }

            float distance = Vector3.Distance(shipToAim, startPos);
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
    /// Lead point computed with the torpedo speed from the launcher's level.
    /// </summary>
    private Vector3 GetPointToAimTorpedo(TorpedoInstance launcher, Ship targetShip)
	{
		return MyMath.GetPointToAimOnFloor(targetShip.transform.position,
										   targetShip.transform.forward,
		                                   targetShip.GetShipPhysics().GetCurrentSpeed().z,
		                                   launcher.transform.position,
		                                   launcher.GetLevel().GetSpeed());
	}

    /// <summary>
    /// Random yaw error in degrees: Dumb ±10, Beginner ±5, Experienced ±3, Pro none.
    /// </summary>
    private float GetAngleError()
    {
        if (mBotLevel == GamePlayBotDifficultyLevel.Dumb)
        {
            return MyMath.GetRandomFloat(-10.0f, 10.0f);
        }

        if (mBotLevel == GamePlayBotDifficultyLevel.Beginner)
        {
            return MyMath.GetRandomFloat(-5.0f, 5.0f);
        }

        if (mBotLevel == GamePlayBotDifficultyLevel.Experienced)
        {
            return MyMath.GetRandomFloat(-3.0f, 3.0f);
        }

        if (mBotLevel == GamePlayBotDifficultyLevel.Pro)
        {
            return 0.0f;
        }
        CSLog.ThrowException("Unknown bot level:" + mBotLevel);
        return 0f;
    }

	/// <summary>
	/// Shared cooldown until the next throw: Dumb 5 to 8 seconds, Beginner 3 to 5, Experienced 1.5
	/// to 3, Pro 1 to 1.5.
	/// </summary>
	private float GetNextThrowTime()
	{
		if (mBotLevel == GamePlayBotDifficultyLevel.Dumb)
			{
            return Time.time + MyMath.GetRandomFloat(5.0f, 8.0f);
			}
			else if (mBotLevel == GamePlayBotDifficultyLevel.Beginner)
			{
            return Time.time + MyMath.GetRandomFloat(3.0f, 5.0f);
			}
			else if (mBotLevel == GamePlayBotDifficultyLevel.Experienced)
			{
            return Time.time + MyMath.GetRandomFloat(1.5f, 3.0f);
			}
			else if (mBotLevel == GamePlayBotDifficultyLevel.Pro)
			{
            return Time.time + MyMath.GetRandomFloat(1.0f, 1.5f);
			}
			else
			{
				CSLog.ThrowException("Unknown bot level:" + mBotLevel);
			}
        return 0.0f;
	}
}
