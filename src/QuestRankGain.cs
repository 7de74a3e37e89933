/*
 * Quest to raise the player's rank by a random amount, with all its state kept in SavedData so it
 * outlives the session. Activate records the rank at start and a difficulty, then builds the
 * rewards. Goal, progress and rewards are all derived from those two saved values, and Delete
 * removes them.
 */
using UnityEngine;
using SmartLocalization;

public class QuestRankGain : QuestTypeBase
{
	public override string QuestName()
	{
		return "QuestRankGain";
	}

	public override string GetDescription(Color keyTextColor)
	{
		return string.Format(LanguageManager.Instance.GetTextValue("QuestRankGain"),
							 GetRankToGain(), Utils.ColorToRGBAHex(keyTextColor));
	}

	public override bool IsStillValid()
	{
		if (!SavedData.Instance.GetBool(SaveKeys.GetQuestRankGain_ActiveKey(), false))
		{
			return false;
		}

		// Valid while the quest is active and the rank has not fallen below the rank recorded at
		// start.
		return GameData.Instance.GetPlayerData().Rank() >= SavedData.Instance.GetInt(SaveKeys.GetQuestRankGain_RankOnStartKey(), 0);
	}

	public override bool Activate()
	{
		SavedData.Instance.SetBool(SaveKeys.GetQuestRankGain_ActiveKey(), true);
		SavedData.Instance.SetInt(SaveKeys.GetQuestRankGain_RankOnStartKey(), GameData.Instance.GetPlayerData().Rank());
		// Difficulty scales both the goal and the rewards. It must be saved before
		// CalculateRewards runs, because that method reads it back.
		SavedData.Instance.SetInt(SaveKeys.GetQuestRankGain_DifficultyKey(), MyMath.GetRandomInt(1, 5));
		CalculateRewards();
		return true;
	}

	public override void Delete()
	{
		SavedData.Instance.DeleteKey(SaveKeys.GetQuestRankGain_ActiveKey());
		SavedData.Instance.DeleteKey(SaveKeys.GetQuestRankGain_RankOnStartKey());
		SavedData.Instance.DeleteKey(SaveKeys.GetQuestRankGain_DifficultyKey());
	}

	public override int GetGoal()
	{
		return GetRankToGain();
	}

	public override int GetAchieved()
	{
		// Progress is measured from the saved starting rank, not from zero.
		return GameData.Instance.GetPlayerData().Rank() - SavedData.Instance.GetInt(SaveKeys.GetQuestRankGain_RankOnStartKey(), 0);
	}

	protected override void CalculateRewards()
	{
		mRewards.Clear();

		int difficulty = SavedData.Instance.GetInt(SaveKeys.GetQuestRankGain_DifficultyKey(), 0);
		// With difficulty 3 this gives 21000 dollars and 8 gold, for a goal of 450 rank.
		mRewards.AddReward(new QuestReward(RewardType.Dollars, 15000 + 2000 * difficulty));

		mRewards.AddReward(new QuestReward(RewardType.Gold, 5 + difficulty));
	}

	private int GetRankToGain()
	{
		return 150 * SavedData.Instance.GetInt(SaveKeys.GetQuestRankGain_DifficultyKey(), 0);
	}
}
