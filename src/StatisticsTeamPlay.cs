/*
 * Keeps team play victory and defeat counts as ObscuredInt fields. Load and Save move them through
 * SavedData under SaveKeys keys, with 0 as the load default, and Add adds another instance's
 * counts to these.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class StatisticsTeamPlay
{
    public ObscuredInt mVictories;
    public ObscuredInt mDefeats;

    public StatisticsTeamPlay()
    {
    }

    public void Load()
    {
        mVictories = SavedData.Instance.GetInt(SaveKeys.GetStatisticsTeamPlay_Victories(), 0);
        mDefeats = SavedData.Instance.GetInt(SaveKeys.GetStatisticsTeamPlay_Defeats(), 0);
    }

    public void Save()
    {
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsTeamPlay_Victories(), mVictories);
        SavedData.Instance.SetInt(SaveKeys.GetStatisticsTeamPlay_Defeats(), mDefeats);
    }

    public void Add(StatisticsTeamPlay other)
    {
        mVictories += other.mVictories;
        mDefeats += other.mDefeats;
    }
}
