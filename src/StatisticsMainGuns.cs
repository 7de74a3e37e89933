/*
 * Stores main gun shots, hits, kills and damage in ObscuredInt fields. Load and Save pair each
 * field with its own SaveKeys key in SavedData, and Add merges another instance's counts into this
 * one.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class StatisticsMainGuns
{
    public ObscuredInt mShots;
    public ObscuredInt mHits;
    public ObscuredInt mKills;
    public ObscuredInt mDamage;

    public StatisticsMainGuns()
    {
    }

    public void Load()
    {
        // Passing 0 as the default makes a missing key read as zero.
        mShots = SavedData.Instance.GetInt(SaveKeys.GetStatisticsMainGuns_Shots(), 0);
        mHits = SavedData.Instance.GetInt(SaveKeys.GetStatisticsMainGuns_Hits(), 0);
        mKills = SavedData.Instance.GetInt(SaveKeys.GetStatisticsMainGuns_Kills(), 0);
        mDamage = SavedData.Instance.GetInt(SaveKeys.GetStatisticsMainGuns_Damage(), 0);
    }

    public void Save()
    {
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsMainGuns_Shots(), mShots);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsMainGuns_Hits(), mHits);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsMainGuns_Kills(), mKills);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsMainGuns_Damage(), mDamage);
    }

    public void Add(StatisticsMainGuns other)
    {
        // Only this instance changes; other is only read.
        mShots += other.mShots;
        mHits += other.mHits;
        mKills += other.mKills;
        mDamage += other.mDamage;
    }
}
