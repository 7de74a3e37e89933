using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A sale on given dates (for example a holiday) whose offers replace the daily sale's. Dates are
/// "yyyy-MM-dd"; the end date is the last day of the sale and is shown as written.
/// </summary>
[Serializable]
public class PremiumShopSpecialDateSale
{
    [SerializeField] private string mStartDate;
    [SerializeField] private string mEndDate;
    [SerializeField] private List<string> mOfferList = new List<string>();

    public List<string> GetOfferList()
    {
        return mOfferList;
    }

    public string GetEndDate()
    {
        return mEndDate;
    }

    public bool IsActive(DateTime now)
    {
        DateTime start;
        DateTime end;
        if (!DateTime.TryParseExact(mStartDate, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out start) ||
            !DateTime.TryParseExact(mEndDate, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out end))
        {
            return false;
        }
        return now.Date >= start && now.Date <= end;
    }
}
