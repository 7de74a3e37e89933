using System;

/// <summary>
/// The premium account: active for a number of days from its purchase time.
/// </summary>
public class Premium
{
    public bool IsActive()
    {
        string purchaseTimeKey = SaveKeys.GetPremiumPurchaseTimeKey();
        if (!SavedData.Instance.HasKey(purchaseTimeKey))
            return false;

        DateTime expireTime = SavedData.Instance.GetDateTime(purchaseTimeKey).AddDays(SavedData.Instance.GetInt(SaveKeys.GetPremiumDurationKey(), 0));
        return UnbiasedTime.Instance.Now() < expireTime;
    }

    /// <summary>
    /// Buying while active adds the days to the running account; otherwise a new one starts now.
    /// </summary>
    public void OnPurchase(int days)
    {
        string durationKey = SaveKeys.GetPremiumDurationKey();
        if (IsActive())
        {
            SavedData.Instance.SetInt(durationKey, SavedData.Instance.GetInt(durationKey, 0) + days);
        }
        else
        {
            SavedData.Instance.SetDateTime(SaveKeys.GetPremiumPurchaseTimeKey(), UnbiasedTime.Instance.Now());
            SavedData.Instance.SetInt(durationKey, days);
        }
    }
}
