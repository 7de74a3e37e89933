/*
 * Quest to buy one chosen ship, with all its state kept in SavedData under two keys: an active
 * flag and the target ship name. Activate picks the ship and writes both keys, GetAchieved checks
 * whether that ship is purchased, and Delete removes the keys. The single gold reward grows with
 * the ship's importance.
 */
using UnityEngine;
using SmartLocalization;

public class QuestBuyAShip : QuestTypeBase {

	public override string QuestName()
    {
        return "QuestBuyAShip";
    }

	public override string GetDescription(Color keyTextColor)
    {
        // With no stored name the lookup uses an empty name; the translated ship name and the key
        // colour as hex fill the localized template.
        string shipName = SavedData.Instance.GetString(SaveKeys.GetQuestBuyAShip_ShipToBuyKey(), string.Empty);
        return string.Format(LanguageManager.Instance.GetTextValue("QuestBuyAShip"), ShipsData.Instance.GetShipData(shipName).GetTranslatedFullName(), Utils.ColorToRGBAHex(keyTextColor));
    }

	public override bool IsStillValid()
	{
		bool isStillValid = SavedData.Instance.GetBool(SaveKeys.GetQuestBuyAShip_ActiveKey());
        if (!isStillValid)
        {
            return false;
        }

		string shipName = SavedData.Instance.GetString(SaveKeys.GetQuestBuyAShip_ShipToBuyKey());
		// A ship that has become a daily-reward prize no longer counts, so the quest is dropped.
		return ShipsData.Instance.GetShipData(shipName).GetShipWeekInDailyReward() == ShipWeekInDailyReward.NotDailyRewardPrize;
	}

	public override bool Activate()
	{
		// Scans in sShipsName order and takes the first ship that is purchasable, not premium and
		// not hidden; if none qualify, nothing is saved and false is returned.
		for (int i = 0; i != Ships.sShipsName.Length; ++i)
		{
			if (PlayerShipsState.Instance.IsPossibleToPurchase(Ships.sShipsName[i]) 
			    && !ShipsData.Instance.GetShipData(Ships.sShipsName[i]).IsPremium() 
			    && !ShipsData.Instance.GetShipData(Ships.sShipsName[i]).IsHidden()
			    )
			{
				SavedData.Instance.SetBool(SaveKeys.GetQuestBuyAShip_ActiveKey(), true);
				SavedData.Instance.SetString(SaveKeys.GetQuestBuyAShip_ShipToBuyKey(), Ships.sShipsName[i]);
				// CalculateRewards reads the ship name back from SavedData, so both keys must be
				// written first.
				CalculateRewards();
				return true;
			}
		}
		return false;
	}

	public override void Delete()
	{
		SavedData.Instance.DeleteKey(SaveKeys.GetQuestBuyAShip_ActiveKey());
		SavedData.Instance.DeleteKey(SaveKeys.GetQuestBuyAShip_ShipToBuyKey());
	}

	public override int GetGoal()
	{
		return 1;
	}
	
	public override int GetAchieved()
	{
		string shipName = SavedData.Instance.GetString(SaveKeys.GetQuestBuyAShip_ShipToBuyKey());
		// Goal is 1, so buying the target ship alone completes the quest.
		return PlayerShipsState.Instance.IsPurchased(shipName) ? 1 : 0;
	}

	protected override void CalculateRewards()
    {
        string shipName = SavedData.Instance.GetString(SaveKeys.GetQuestBuyAShip_ShipToBuyKey());
		// For example, importance 0.5 gives round(15 + 15) = 30 gold, and importance 0 gives 15.
		int rewardAmount = Mathf.RoundToInt(15f + 30f * Ships.Instance.GetShipImportance(shipName));
        mRewards.Clear();
        mRewards.AddReward(new QuestReward(RewardType.Gold, rewardAmount));
    }
}
