/// <summary>
/// Gold, dollars and platinum. Each is kept as two running totals, earned and spent, that only
/// grow; the balance is their difference. A cloud merge keeps the larger of each total.
/// </summary>
public class Currency
{
    public int Gold()
    {
        return Balance(SaveKeys.GetGoldEarnedKey(), SaveKeys.GetGoldSpentKey());
    }

    public void EarnGold(int amount)
    {
        Add(SaveKeys.GetGoldEarnedKey(), amount);
    }

    public void SpendGold(int amount)
    {
        Add(SaveKeys.GetGoldSpentKey(), amount);
    }

    public int Dollars()
    {
        return Balance(SaveKeys.GetDollarsEarnedKey(), SaveKeys.GetDollarsSpentKey());
    }

    public void EarnDollars(int amount)
    {
        Add(SaveKeys.GetDollarsEarnedKey(), amount);
    }

    public void SpendDollars(int amount)
    {
        Add(SaveKeys.GetDollarsSpentKey(), amount);
    }

    public int Platinum()
    {
        return Balance(SaveKeys.GetPlatinumEarnedKey(), SaveKeys.GetPlatinumSpentKey());
    }

    public void EarnPlatinum(int amount)
    {
        Add(SaveKeys.GetPlatinumEarnedKey(), amount);
    }

    public void SpendPlatinum(int amount)
    {
        Add(SaveKeys.GetPlatinumSpentKey(), amount);
    }

    private void Add(string key, int amount)
    {
        SavedData.Instance.SetInt(key, SavedData.Instance.GetInt(key, 0) + amount);
    }

    /// <summary>
    /// Nothing clamps the result; callers compare a price with it before spending.
    /// </summary>
    private int Balance(string earnedKey, string spentKey)
    {
        return SavedData.Instance.GetInt(earnedKey, 0) - SavedData.Instance.GetInt(spentKey, 0);
    }
}
