/// <summary>
/// Keeps each item's count in SavedData as two running totals, earned and spent, and reports their
/// difference. The constructor seeds the earned total with the type's default count whenever that
/// key is missing.
/// </summary>
public class Items
{
    public Items()
    {
        // Init
        foreach (ItemType itemType in ItemTypeMethods.GetAllItems())
        {
            // The earned key doubles as the marker that defaults were granted, so each type gets
            // its default only once.
            if (!SavedData.Instance.HasKey(SaveKeys.GetItemsEarnedKey(itemType)))
            {
                EarnItems(itemType, ItemTypeMethods.GetDefaultCount(itemType));
            }
        }
    }

    public void EarnItems(ItemType itemType, int amount)
    {
        string key = SaveKeys.GetItemsEarnedKey(itemType);
        SavedData.Instance.SetInt(key, SavedData.Instance.GetInt(key, 0) + amount);
    }

    public void SpendItems(ItemType itemType, int amount)
    {
        string key = SaveKeys.GetItemsSpentKey(itemType);
        SavedData.Instance.SetInt(key, SavedData.Instance.GetInt(key, 0) + amount);
    }

    public int ItemsCount(ItemType itemType)
    {
        string earnedKey = SaveKeys.GetItemsEarnedKey(itemType);
        string spentKey = SaveKeys.GetItemsSpentKey(itemType);
        return SavedData.Instance.GetInt(earnedKey, 0) - SavedData.Instance.GetInt(spentKey, 0);
    }
}
