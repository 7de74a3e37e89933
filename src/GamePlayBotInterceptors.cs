/*
 * Lets a bot ship launch interceptors against planes its radar sees. The constructor caches the
 * ship's radar and interceptor manager and sets the check interval from the difficulty level.
 * ManualUpdate, driven by its owner, periodically sets a flag when enemies in range exceed twice
 * the interceptors in the air. While that flag holds, it launches one ready interceptor per
 * randomized delay.
 */
using UnityEngine;

public class GamePlayBotInterceptors  {

	//===================================
	//Parts
	//===================================

	Ship mShip;

	GamePlayBotDifficultyLevel mBotLevel;

	//===================================
	//Another components
	//===================================

	AirSpaceRadar mRadar;
	InterceptorWarplanesManager mInterceptors;

	//===================================
	//Parameters
	//===================================

	//Interval between checking of target
	float mTargetCheckInterval;

	//===================================
	//Service
	//===================================

	float mNextTargetCheckTime;

	/// <summary>
	/// This starts at 0, so the first launch can happen as soon as the flag is set.
	/// </summary>
	float mNextInterceptorTime;

	//Variable shows that we need to start interceptors
	bool mNeedToStartInterceptors;

	//===========================
    //Constructor
    //===========================

    public GamePlayBotInterceptors(Ship ship, GamePlayBotDifficultyLevel botLevel)
    {

		mShip = ship;

		mBotLevel = botLevel;


		mRadar = mShip.GetAirSpaceRadar();
		mInterceptors = mShip.GetInterceptorWarplanesManager();


		//Init parameters
		if (mBotLevel == GamePlayBotDifficultyLevel.Dumb)
		{

			mTargetCheckInterval = 2F;
		
		}
		else if (mBotLevel == GamePlayBotDifficultyLevel.Beginner)
		{
		
			mTargetCheckInterval = 1.5F;
		
		}
		else if (mBotLevel == GamePlayBotDifficultyLevel.Experienced)
		{
		
			mTargetCheckInterval = 1F;
		
		}
		else if (mBotLevel == GamePlayBotDifficultyLevel.Pro)
		{
			
			mTargetCheckInterval = 0.5F;
		
		}
		else
		{
		
			CSLog.ThrowException("Unknown bot level:" + mBotLevel);
		
		}
		
		//Init service
		mNextTargetCheckTime = Time.time + MyMath.GetRandomFloat(0F, mTargetCheckInterval);
    
	}

	public void ManualUpdate()
	{

		float time = Time.time;


		//==============================
		//Check enemies
		//==============================

		if (time > mNextTargetCheckTime)
		{
		
			// Adds one interval rather than restarting from now, so after a long gap consecutive
			// calls each run a check until the schedule catches up.
			mNextTargetCheckTime += mTargetCheckInterval;

			// With 5 enemies and 2 in the air, 5 > 4, so interceptors launch; with 4 enemies the
			// result is false. The flag persists until the next check, so several launches can
			// fall within one interval.
			mNeedToStartInterceptors = mRadar.EnemiesInRange() > (mInterceptors.GetInAirCount() * 2);
		
		}

		if (mNeedToStartInterceptors && time > mNextInterceptorTime)
		{
		
			if (mInterceptors.GetInterceptorsReady() > 0)
			{
			
				// The delay is set only when an interceptor is ready; with none ready, every call
				// retries.
				mNextInterceptorTime = GetNextStartTime();

				int interceptorID = mInterceptors.GetNextWarplaneID();


				int index = mInterceptors.GetBestSpotIndex();

				mInterceptors.StartInterceptor(interceptorID, index, GamePlaySyncronizedTimer.GetTime());
			
			}
		
		}
		
	}

	float GetNextStartTime()
	{
	
		if (mBotLevel == GamePlayBotDifficultyLevel.Dumb)
		{
		
			return Time.time + MyMath.GetRandomFloat(1.5F, 2F);
		
		}
		else if (mBotLevel == GamePlayBotDifficultyLevel.Beginner)
		{
		
			return Time.time + MyMath.GetRandomFloat(1F, 1.5F);
		
		}
		 else if (mBotLevel == GamePlayBotDifficultyLevel.Experienced)
		{
		
			return Time.time + MyMath.GetRandomFloat(0.6F, 0.9F);
		
		}
		else if (mBotLevel == GamePlayBotDifficultyLevel.Pro)
		{
		
			return Time.time + MyMath.GetRandomFloat(0.3F, 0.5F);
		
		}
		else
		{
		
			CSLog.ThrowException("Unknown bot level:" + mBotLevel);
			
			return 0F;
		
		}

	}

}
