/*
 * Quest to reach the level one above the player's current level, with the target kept in
 * SavedData. Activate stores the target and builds rewards from it. GetGoal and GetAchieved
 * compare absolute levels rather than progress made since the start.
 */
using UnityEngine;
using SmartLocalization;

public class QuestReachLevel : QuestTypeBase
{
	public override string QuestName()
	{
		return "QuestReachLevel";
	}

	public override string GetDescription(Color keyTextColor)
	{
		int levelToReach = SavedData.Instance.GetInt(SaveKeys.GetQuestReachLevel_LevelToReachKey(), 0);
		return string.Format(LanguageManager.Instance.GetTextValue("QuestReachLevel"),
							 levelToReach, Utils.ColorToRGBAHex(keyTextColor));
	}

	public override bool IsStillValid()
	{
		if (!SavedData.Instance.GetBool(SaveKeys.GetQuestReachLevel_ActiveKey(), false))
		{
			return false;
		}

		// A gap of at most 1 between target and current level means the player is still at or
		// above the starting level; with target 6 the quest stays valid at level 5 or higher.
		return SavedData.Instance.GetInt(SaveKeys.GetQuestReachLevel_LevelToReachKey(), 0) - GameData.Instance.GetPlayerData().CurrentLevel() <= 1;
	}

	public override bool Activate()
	{
		SavedData.Instance.SetBool(SaveKeys.GetQuestReachLevel_ActiveKey(), true);
		// The target must be saved before CalculateRewards, which reads it back.
		SavedData.Instance.SetInt(SaveKeys.GetQuestReachLevel_LevelToReachKey(), GameData.Instance.GetPlayerData().CurrentLevel() + 1);
		CalculateRewards();
		return true;
	}

	public override void Delete()
	{
		SavedData.Instance.DeleteKey(SaveKeys.GetQuestReachLevel_ActiveKey());
		SavedData.Instance.DeleteKey(SaveKeys.GetQuestReachLevel_LevelToReachKey());
	}

	public override int GetGoal()
	{
		return SavedData.Instance.GetInt(SaveKeys.GetQuestReachLevel_LevelToReachKey(), 0);
	}

	public override int GetAchieved()
	{
		return GameData.Instance.GetPlayerData().CurrentLevel();
	}

	protected override void CalculateRewards()
	{
		mRewards.Clear();

		int levelToReach = SavedData.Instance.GetInt(SaveKeys.GetQuestReachLevel_LevelToReachKey(), 0);
		// Rewards grow with the target level: target 6 gives 27000 dollars and 16 gold.
		mRewards.AddReward(new QuestReward(RewardType.Dollars, 15000 + 2000 * levelToReach));

		mRewards.AddReward(new QuestReward(RewardType.Gold, 10 + levelToReach));
	}
}
