/*
 * Holds interceptor launch, damage and kill counters as ObscuredInt values, loaded from and saved
 * to SavedData under per-field SaveKeys keys, with Add summing another instance into this one.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class StatisticsInterceptors {
    public ObscuredInt mLaunched;
    public ObscuredInt mDamage;
    public ObscuredInt mKills;

    public StatisticsInterceptors()
    {
    }

    public void Load()
    {
        mLaunched = SavedData.Instance.GetInt(SaveKeys.GetStatisticsInterceptors_Launched(), 0);
        mDamage = SavedData.Instance.GetInt(SaveKeys.GetStatisticsInterceptors_Damage(), 0);
        mKills = SavedData.Instance.GetInt(SaveKeys.GetStatisticsInterceptors_Kills(), 0);
    }

    public void Save()
    {
        // Writes the same three keys that Load reads, in the same order.
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsInterceptors_Launched(), mLaunched);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsInterceptors_Damage(), mDamage);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsInterceptors_Kills(), mKills);
    }

    public void Add(StatisticsInterceptors other)
    {
        // For example, 2 launches here and 3 in other leave 5 here.
        mLaunched += other.mLaunched;
        mDamage += other.mDamage;
        mKills += other.mKills;
    }
}
