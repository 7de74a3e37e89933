/*
 * Base for quests whose state lives in saved data. Subclasses supply the description, saved state,
 * goal, progress and rewards, and this class holds the reward list and combines them. Activate
 * starts a quest, Restore reloads a saved one, and Collect pays out and then deletes it.
 */
using UnityEngine;

public abstract class QuestTypeBase {
	protected QuestRewards mRewards = new QuestRewards();

	public abstract string QuestName();
	public abstract string GetDescription(Color keyTextColor);
	public QuestRewards GetRewards()
    {
        return mRewards;
    }

	/// <summary>
	/// Rewards are kept only in memory, so after loading they are rebuilt from saved state; an
	/// invalid quest returns false and is not rebuilt.
	/// </summary>
	public bool Restore()
	{
		if (!IsStillValid())
        {
            return false;
        }
        CalculateRewards();
        return true;
	}

	public bool IsComplete()
	{
		// For example, goal 7 with 9 achieved counts as complete.
		return GetAchieved() >= GetGoal();
	}

	public void Collect(int multiplier)
	{
		// Rewards are paid before Delete removes the quest's saved keys.
		mRewards.Collect(multiplier);
		Delete();
	}
	public abstract bool IsStillValid();
	public abstract bool Activate();
	public abstract void Delete();
	public abstract int GetGoal();
	public abstract int GetAchieved();
	protected abstract void CalculateRewards();
}
