/*
 * Quest to watch one rewarding ad, measured against a snapshot of the saved rewarding-ads counter.
 * Activate stores the counter's current value. Progress is the live counter minus that snapshot,
 * and the goal is fixed at 1.
 */
using UnityEngine;
using SmartLocalization;

public class QuestWatchAnAd : QuestTypeBase
{
	public override string QuestName()
	{
		return "QuestWatchAnAd";
	}

	public override string GetDescription(Color keyTextColor)
	{
		return string.Format(LanguageManager.Instance.GetTextValue("QuestWatchAnAd"),
		                     Utils.ColorToRGBAHex(keyTextColor));
	}

	public override bool IsStillValid()
	{
		if (!SavedData.Instance.GetBool(SaveKeys.GetQuestWatchAnAd_ActiveKey(), false))
		{
			return false;
		}

		// Valid while the live counter is not below the snapshot taken at activation.
		return SavedData.Instance.GetInt(SaveKeys.GetQuestWatchAnAd_AdsWatchedOnStartKey(), 0) <= SavedData.Instance.GetInt(SaveKeys.GetRewardingAdsWatchedKey(), 0);
	}

	public override bool Activate()
	{
		SavedData.Instance.SetBool(SaveKeys.GetQuestWatchAnAd_ActiveKey(), true);
		// A missing counter is read as 0, so the snapshot is 0 and any later ad counts.
		SavedData.Instance.SetInt(SaveKeys.GetQuestWatchAnAd_AdsWatchedOnStartKey(), SavedData.Instance.GetInt(SaveKeys.GetRewardingAdsWatchedKey(), 0));
		CalculateRewards();
		return true;
	}

	public override void Delete()
	{
		SavedData.Instance.DeleteKey(SaveKeys.GetQuestWatchAnAd_ActiveKey());
		SavedData.Instance.DeleteKey(SaveKeys.GetQuestWatchAnAd_AdsWatchedOnStartKey());
	}

	public override int GetGoal()
	{
		return 1;
	}

	public override int GetAchieved()
	{
		return SavedData.Instance.GetInt(SaveKeys.GetRewardingAdsWatchedKey(), 0) - SavedData.Instance.GetInt(SaveKeys.GetQuestWatchAnAd_AdsWatchedOnStartKey(), 0);
	}

	protected override void CalculateRewards()
	{
		mRewards.Clear();
		// A flat reward of 10000 dollars, independent of any saved value.
		mRewards.AddReward(new QuestReward(RewardType.Dollars, 10000));
	}
}
