/*
 * Tracks kills, deaths, damage and time as ObscuredInt totals, persisted field by field through
 * SavedData with SaveKeys keys and 0 as the load default. Add accumulates another instance's
 * totals into this one.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class StatisticsSkill
{
    public ObscuredInt mKills;
    public ObscuredInt mDeaths;
    public ObscuredInt mDamage;
    public ObscuredInt mTime;

    public StatisticsSkill()
    {
    }

    public void Load()
    {
        mKills = SavedData.Instance.GetInt(SaveKeys.GetStatisticsSkill_Kills(), 0);
        mDeaths = SavedData.Instance.GetInt(SaveKeys.GetStatisticsSkill_Deaths(), 0);
        mDamage = SavedData.Instance.GetInt(SaveKeys.GetStatisticsSkill_Damage(), 0);
        mTime = SavedData.Instance.GetInt(SaveKeys.GetStatisticsSkill_Time(), 0);
    }

    public void Save()
    {
        // Each value goes under the key Load reads it from, so a save and load round-trips all
        // four fields.
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsSkill_Kills(), mKills);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsSkill_Deaths(), mDeaths);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsSkill_Damage(), mDamage);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsSkill_Time(), mTime);
    }

    public void Add(StatisticsSkill other)
    {
        mKills += other.mKills;
        mDeaths += other.mDeaths;
        mDamage += other.mDamage;
        mTime += other.mTime;
    }
}
