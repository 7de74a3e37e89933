/*
 * Counts torpedo bomber launches, losses, torpedoes thrown, hits, kills and damage as six
 * ObscuredInt fields. Load fills them from SavedData with each defaulting to 0, Save writes them
 * back under the same SaveKeys keys, and Add sums another instance's fields into this one.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class StatisticsTorpedoBombers
{
    public ObscuredInt mLaunched;
    public ObscuredInt mLost;
    public ObscuredInt mThrew;
    public ObscuredInt mHits;
    public ObscuredInt mKills;
    public ObscuredInt mDamage;

    public StatisticsTorpedoBombers()
    {
    }

    public void Load()
    {
        // A key that was never written reads as 0, so a new save starts with all six counters at
        // zero.
        mLaunched = SavedData.Instance.GetInt(SaveKeys.GetStatisticsTorpedoBombers_Launched(), 0);
        mLost = SavedData.Instance.GetInt(SaveKeys.GetStatisticsTorpedoBombers_Lost(), 0);
        mThrew = SavedData.Instance.GetInt(SaveKeys.GetStatisticsTorpedoBombers_Threw(), 0);
        mHits = SavedData.Instance.GetInt(SaveKeys.GetStatisticsTorpedoBombers_Hits(), 0);
        mKills = SavedData.Instance.GetInt(SaveKeys.GetStatisticsTorpedoBombers_Kills(), 0);
        mDamage = SavedData.Instance.GetInt(SaveKeys.GetStatisticsTorpedoBombers_Damage(), 0);
    }

    public void Save()
    {
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsTorpedoBombers_Launched(), mLaunched);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsTorpedoBombers_Lost(), mLost);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsTorpedoBombers_Threw(), mThrew);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsTorpedoBombers_Hits(), mHits);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsTorpedoBombers_Kills(), mKills);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsTorpedoBombers_Damage(), mDamage);
    }

    public void Add(StatisticsTorpedoBombers other)
    {
        // Each field adds independently; for example, 4 launched here and 6 in other give 10.
        mLaunched += other.mLaunched;
        mLost += other.mLost;
        mThrew += other.mThrew;
        mHits += other.mHits;
        mKills += other.mKills;
        mDamage += other.mDamage;
    }
}
