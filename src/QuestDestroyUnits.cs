/*
 * Quest to destroy a random number of units, measured against the global destroyed-units counter.
 * Activate stores a snapshot of that counter and a target count, progress is the counter minus the
 * snapshot, and Delete clears the active flag, snapshot and target.
 */
using UnityEngine;
using SmartLocalization;

public class QuestDestroyUnits : QuestTypeBase
{
	public override string QuestName()
    {
        return "QuestDestroyUnits";
    }

	public override string GetDescription(Color keyTextColor)
    {
        // The stored target count fills the first placeholder of the localized text.
        return string.Format(LanguageManager.Instance.GetTextValue("QuestDestroyUnits"), SavedData.Instance.GetInt(SaveKeys.GetQuestDestroyUnits_DifficultyKey()), Utils.ColorToRGBAHex(keyTextColor));
    }

	public override bool IsStillValid()
	{
		if (!SavedData.Instance.GetBool(SaveKeys.GetQuestDestroyUnits_ActiveKey()))
        {
            return false;
        }
        // Stays valid while the global counter is not below the snapshot; if the counter falls
        // below it, the quest is dropped.
        return SavedData.Instance.GetInt(SaveKeys.GetUnitsDestroyedKey(), 0) >= SavedData.Instance.GetInt(SaveKeys.GetQuestDestroyUnits_UnitsDestroyedOnStartKey(), 0);
	}

	public override bool Activate()
	{
		SavedData.Instance.SetBool(SaveKeys.GetQuestDestroyUnits_ActiveKey(), true);
        // Snapshot taken so only units destroyed after activation count toward the goal.
        SavedData.Instance.SetInt(SaveKeys.GetQuestDestroyUnits_UnitsDestroyedOnStartKey(), SavedData.Instance.GetInt(SaveKeys.GetUnitsDestroyedKey(), 0));
        // Target count drawn by MyMath.GetRandomInt with bounds 3 and 15.
        SavedData.Instance.SetInt(SaveKeys.GetQuestDestroyUnits_DifficultyKey(), MyMath.GetRandomInt(3, 15));
		// Called after the target is saved, because CalculateRewards reads it back.
		CalculateRewards();
        return true;
	}

	public override void Delete()
	{
		SavedData.Instance.DeleteKey(SaveKeys.GetQuestDestroyUnits_ActiveKey());
        SavedData.Instance.DeleteKey(SaveKeys.GetQuestDestroyUnits_UnitsDestroyedOnStartKey());
        SavedData.Instance.DeleteKey(SaveKeys.GetQuestDestroyUnits_DifficultyKey());
	}

	public override int GetGoal()
	{
		return SavedData.Instance.GetInt(SaveKeys.GetQuestDestroyUnits_DifficultyKey());
	}

	public override int GetAchieved()
	{
		// For example, snapshot 120 and counter 127 give 7 achieved.
		return SavedData.Instance.GetInt(SaveKeys.GetUnitsDestroyedKey()) - SavedData.Instance.GetInt(SaveKeys.GetQuestDestroyUnits_UnitsDestroyedOnStartKey());
	}

	protected override void CalculateRewards()
    {
        mRewards.Clear();
        int difficulty = SavedData.Instance.GetInt(SaveKeys.GetQuestDestroyUnits_DifficultyKey());
        // For example, difficulty 6 gives 16000 dollars and 5 + round(2) = 7 gold; difficulty 4
        // gives 14000 dollars and 5 + round(1.33) = 6 gold.
        mRewards.AddReward(new QuestReward(RewardType.Dollars, 10000 + 1000 * difficulty));
        mRewards.AddReward(new QuestReward(RewardType.Gold, 5 + Mathf.RoundToInt(difficulty / 3f)));
    }
}
