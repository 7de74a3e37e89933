/*
 * Keeps anti-aircraft gun kill and damage totals as ObscuredInt fields. Load and Save move them
 * through SavedData under keys from SaveKeys, with Load passing 0 as the default, and Add sums
 * another instance's totals into this one.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class StatisticsAntiAircraftGuns
{
    public ObscuredInt mKills;
    public ObscuredInt mDamage;

    public StatisticsAntiAircraftGuns()
    {
    }

    public void Load()
    {
        mKills = SavedData.Instance.GetInt(SaveKeys.GetStatisticsAntiAircraftGuns_Kills(), 0);
        mDamage = SavedData.Instance.GetInt(SaveKeys.GetStatisticsAntiAircraftGuns_Damage(), 0);
    }

    public void Save()
    {
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsAntiAircraftGuns_Kills(), mKills);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsAntiAircraftGuns_Damage(), mDamage);
    }

    public void Add(StatisticsAntiAircraftGuns other)
    {
        mKills += other.mKills;
        mDamage += other.mDamage;
    }
}
