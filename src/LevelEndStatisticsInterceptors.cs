/*
 * Shows how many interceptors were launched and how many kills they made, read once in Start from
 * GamePlayStatistics and truncated to int before formatting.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LevelEndStatisticsInterceptors : MonoBehaviour 
{
    [SerializeField]private Text mLaunched = null;
    [SerializeField]private Text mKills = null;

    void Start()
    {
        StatisticsInterceptors statisticsInterceptors = GamePlayStatistics.Instance.GetStatisticsInterceptors();

        mLaunched.text = StringUtils.GetFormatedInt((int)statisticsInterceptors.mLaunched);
        mKills.text = StringUtils.GetFormatedInt((int)statisticsInterceptors.mKills);
    }
}
