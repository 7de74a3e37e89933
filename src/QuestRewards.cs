/*
 * Holds a quest's rewards and pays them out. QuestRewards is an ordered list that quests clear and
 * refill in CalculateRewards. Collect hands every QuestReward the same multiplier, and each reward
 * credits dollars or gold to the player's currency.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;
using CodeStage.AntiCheat.ObscuredTypes;

public class QuestRewards
{
	public void Clear()
	{
		mRewards.Clear();
	}

	public void AddReward(QuestReward reward)
	{
		mRewards.Add(reward);
	}

	public int RewardsCount()
	{
		return mRewards.Count;
	}

	public QuestReward GetReward(int index)
	{
		return mRewards[index];
	}

	/// <summary>
	/// Returns the first reward of that type, or null when none matches.
	/// </summary>
	public QuestReward GetRewardByType(RewardType type)
	{
		foreach (QuestReward reward in mRewards)
		{
			if (reward.GetRewardType() == type)
			{
				return reward;
			}
		}
		return null;
	}

	public void Collect(int multiplier)
	{
		foreach (QuestReward reward in mRewards)
		{
			reward.Collect(multiplier);
		}
	}

	private List<QuestReward> mRewards = new List<QuestReward>();
}

public class QuestReward
{
	public QuestReward(RewardType rewardType, int rewardAmount)
	{
		mRewardType = rewardType;
		mRewardAmount = rewardAmount;
	}

	public RewardType GetRewardType()
	{
		return mRewardType;
	}

	public int GetRewardAmount()
	{
		return mRewardAmount;
	}

	public void Collect(int multiplier)
	{
		switch (mRewardType)
		{
			case RewardType.Dollars:
			{
				// Credits amount times multiplier, so 21000 with multiplier 2 gives 42000; the
				// product is plain int arithmetic.
				GameData.Instance.GetCurrency().EarnDollars(mRewardAmount * multiplier);
			}
			break;

			case RewardType.Gold:
			{
				GameData.Instance.GetCurrency().EarnGold(mRewardAmount * multiplier);
			}
			break;

			default:
			{
				CSLog.ThrowException("Unknown reward type:" + mRewardType);
			}
			break;


		}
	}

	private RewardType					mRewardType;
	/// <summary>
	/// Kept as an ObscuredInt from the anti-cheat library, so the amount is not held as a plain int
	/// in memory.
	/// </summary>
	private ObscuredInt					mRewardAmount;
}
