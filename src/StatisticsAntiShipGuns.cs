/*
 * Tracks anti-ship gun shots, hits, kills and damage as ObscuredInt counters. Load and Save move
 * all four through SavedData using one SaveKeys getter per field, and Add accumulates another
 * instance's counters into this one.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class StatisticsAntiShipGuns
{
    public ObscuredInt mShots;
    public ObscuredInt mHits;
    public ObscuredInt mKills;
    public ObscuredInt mDamage;

    public StatisticsAntiShipGuns()
    {
    }

    public void Load()
    {
        mShots = SavedData.Instance.GetInt(SaveKeys.GetStatisticsAntiShipGuns_Shots(), 0);
        mHits = SavedData.Instance.GetInt(SaveKeys.GetStatisticsAntiShipGuns_Hits(), 0);
        mKills = SavedData.Instance.GetInt(SaveKeys.GetStatisticsAntiShipGuns_Kills(), 0);
        mDamage = SavedData.Instance.GetInt(SaveKeys.GetStatisticsAntiShipGuns_Damage(), 0);
    }

    public void Save()
    {
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsAntiShipGuns_Shots(), mShots);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsAntiShipGuns_Hits(), mHits);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsAntiShipGuns_Kills(), mKills);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsAntiShipGuns_Damage(), mDamage);
    }

    public void Add(StatisticsAntiShipGuns other)
    {
        // Sums field by field and leaves other unchanged; for example, 10 shots here plus 4 in
        // other gives 14.
        mShots += other.mShots;
        mHits += other.mHits;
        mKills += other.mKills;
        mDamage += other.mDamage;
    }
}
