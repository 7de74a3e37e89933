/*
 * Holds torpedo launch, hit, kill and damage counters as ObscuredInt values. Load and Save carry
 * all four through SavedData under one SaveKeys key per field, and Add sums another instance's
 * counters into this one.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class StatisticsTorpedoes
{
    public ObscuredInt mLaunched;
    public ObscuredInt mHits;
    public ObscuredInt mKills;
    public ObscuredInt mDamage;

    public StatisticsTorpedoes()
    {
    }

    public void Load()
    {
        // The 0 argument is the value used when the key is absent.
        mLaunched = SavedData.Instance.GetInt(SaveKeys.GetStatisticsTorpedoes_Launched(), 0);
        mHits = SavedData.Instance.GetInt(SaveKeys.GetStatisticsTorpedoes_Hits(), 0);
        mKills = SavedData.Instance.GetInt(SaveKeys.GetStatisticsTorpedoes_Kills(), 0);
        mDamage = SavedData.Instance.GetInt(SaveKeys.GetStatisticsTorpedoes_Damage(), 0);
    }

    public void Save()
    {
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsTorpedoes_Launched(), mLaunched);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsTorpedoes_Hits(), mHits);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsTorpedoes_Kills(), mKills);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsTorpedoes_Damage(), mDamage);
    }

    public void Add(StatisticsTorpedoes other)
    {
        // Other is only read, so the same instance can be added to several totals.
        mLaunched += other.mLaunched;
        mHits += other.mHits;
        mKills += other.mKills;
        mDamage += other.mDamage;
    }
}
