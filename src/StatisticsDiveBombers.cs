/*
 * Counts dive bomber launches, losses, bombs thrown, hits, kills and damage in six ObscuredInt
 * fields. Load reads each field from SavedData with a default of 0, and Save writes each back
 * under the same SaveKeys key, so a save followed by a load restores the values. Add folds another
 * instance's six counters into this one.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class StatisticsDiveBombers
{
    public ObscuredInt mLaunched;
    public ObscuredInt mLost;
    public ObscuredInt mThrew;
    public ObscuredInt mHits;
    public ObscuredInt mKills;
    public ObscuredInt mDamage;

    public StatisticsDiveBombers()
    {
    }

    public void Load()
    {
        // Each GetInt passes 0, so a fresh save starts every counter at zero.
        mLaunched = SavedData.Instance.GetInt(SaveKeys.GetStatisticsDiveBombers_Launched(), 0);
        mLost = SavedData.Instance.GetInt(SaveKeys.GetStatisticsDiveBombers_Lost(), 0);
        mThrew = SavedData.Instance.GetInt(SaveKeys.GetStatisticsDiveBombers_Threw(), 0);
        mHits = SavedData.Instance.GetInt(SaveKeys.GetStatisticsDiveBombers_Hits(), 0);
        mKills = SavedData.Instance.GetInt(SaveKeys.GetStatisticsDiveBombers_Kills(), 0);
        mDamage = SavedData.Instance.GetInt(SaveKeys.GetStatisticsDiveBombers_Damage(), 0);
    }

    public void Save()
    {
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsDiveBombers_Launched(), mLaunched);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsDiveBombers_Lost(), mLost);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsDiveBombers_Threw(), mThrew);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsDiveBombers_Hits(), mHits);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsDiveBombers_Kills(), mKills);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsDiveBombers_Damage(), mDamage);
    }

    public void Add(StatisticsDiveBombers other)
    {
        // A null other throws NullReferenceException on the first field, before anything is added.
        mLaunched += other.mLaunched;
        mLost += other.mLost;
        mThrew += other.mThrew;
        mHits += other.mHits;
        mKills += other.mKills;
        mDamage += other.mDamage;
    }
}
