/*
 * Base for a timed item effect on a ship: its timer is reset to the given synchronized start time,
 * and IsDone reports mIsDone.
 */
using UnityEngine;

public abstract class GamePlayItemManager {

	
	//Synchronizes timer
	protected GamePlaySyncronizedTimer mTimer = new GamePlaySyncronizedTimer();

	protected bool mIsDone;

	public GamePlayItemManager(int startTime)
	{
	
		mTimer.Reset(startTime);
	
	}

	public abstract void ManualUpdate();

	public abstract float TimeRemained();

	public abstract float TimeToAct();

	public abstract Ship GetShip();

	public abstract ItemType GetItemType();

	public bool IsDone()
	{
	
		return mIsDone;
	
	}

}
