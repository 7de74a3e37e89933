/*
 * Decides when a bot ship uses consumable items, keeping its own count for each item. Every item
 * type starts with the same random count. Each ManualUpdate checks fire first, then flooding, then
 * low health, and acts on at most one of them. Fire and flooding must last a random 5 to 15
 * seconds of accumulated time before the matching item is used; the low-health case acts at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayBotItemsManager
{
    private const float sItemActivationMinDelay = 5f;
    private const float sItemActivationMaxDelay = 15f;

    private Ship					mShip;
	private float					mFireTimeActive;
	private float					mFloodTimeActive;
    /// <summary>
    /// Keyed by (int)ItemType and filled for every item by SetItemsLeft; the indexers in
    /// ManualUpdate depend on the Extinguisher and ShipRepair entries existing.
    /// </summary>
    private Dictionary<int, int>    mItemsLeft = new Dictionary<int, int>();
    private float nextFireActivationDelay = MyMath.GetRandomFloat(sItemActivationMinDelay, sItemActivationMaxDelay);
    private float nextFloodActivationDelay = MyMath.GetRandomFloat(sItemActivationMinDelay, sItemActivationMaxDelay);

    public GamePlayBotItemsManager(Ship ship, GamePlayBotDifficultyLevel botLevel)
	{
		mShip = ship;

		int itemCount = 0;
		if (botLevel == GamePlayBotDifficultyLevel.Dumb)
		{
			itemCount = 1;
		}
		else if (botLevel == GamePlayBotDifficultyLevel.Beginner || botLevel == GamePlayBotDifficultyLevel.Experienced)
		{
			itemCount = 2;
		}
		else
		{
			itemCount = 3;
		}
        // Higher levels get a larger upper bound for the random count, and the same count goes to
        // every item type.
        SetItemsLeft(MyMath.GetRandomInt(0, itemCount));
	}

    public void ManualUpdate()
	{
        // Because this is an else-if chain, while a fire burns and extinguishers remain, the
        // flooding and low-health branches are not checked in that call.
        if (mItemsLeft[(int)ItemType.Extinguisher] > 0
            && mShip.GetInfluenceManger().HasActiveInfluence(ShipInfluenceType.Fire))
        {
            mFireTimeActive += Time.deltaTime;
            // The timer resets only when an item is used, so time from an earlier fire still
            // counts toward a later one.
            if (mFireTimeActive > nextFireActivationDelay
                    && !GamePlayItemsManager.Instance.HasActiveItem(mShip, ItemType.Extinguisher))
				{
                mFireTimeActive = 0f;
                nextFireActivationDelay = MyMath.GetRandomFloat(sItemActivationMinDelay, sItemActivationMaxDelay);
                --mItemsLeft[(int)ItemType.Extinguisher];
                GamePlayItemsManager.Instance.OnItemActivated(mShip, ItemType.Extinguisher);
				}
        }
        else if (mItemsLeft[(int)ItemType.ShipRepair] > 0
                 && mShip.GetInfluenceManger().HasActiveInfluence(ShipInfluenceType.Flooding))
        {
            mFloodTimeActive += Time.deltaTime;
            if (mFloodTimeActive > nextFloodActivationDelay
                    && !GamePlayItemsManager.Instance.HasActiveItem(mShip, ItemType.ShipRepair))
				{
                mFloodTimeActive = 0f;
                nextFloodActivationDelay = MyMath.GetRandomFloat(sItemActivationMinDelay, sItemActivationMaxDelay);
                --mItemsLeft[(int)ItemType.ShipRepair];
                GamePlayItemsManager.Instance.OnItemActivated(mShip, ItemType.ShipRepair);
				}
			}
        else if (mItemsLeft[(int)ItemType.ShipRepair] > 0
               && mShip.GetCurrentHP() < (mShip.GetTotalHP() * 0.3f)
               && !GamePlayItemsManager.Instance.HasActiveItem(mShip, ItemType.ShipRepair))
			{
            --mItemsLeft[(int)ItemType.ShipRepair];
            GamePlayItemsManager.Instance.OnItemActivated(mShip, ItemType.ShipRepair);
			}
		}

    private void SetItemsLeft(int count)
    {
        foreach (ItemType item in ItemTypeMethods.GetAllItems())
    {
            mItemsLeft[(int)item] = count;
        }
    }
}
