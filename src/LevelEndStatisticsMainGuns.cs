/*
 * Shows the main gun totals from GamePlayStatistics once, in Start. Shots, hits, kills and damage
 * appear as formatted integers, plus accuracy as a percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LevelEndStatisticsMainGuns : MonoBehaviour 
{
    [SerializeField]private Text mShots = null;
    [SerializeField]private Text mHits = null;
    [SerializeField]private Text mAccuracy = null;
    [SerializeField]private Text mKills = null;
    [SerializeField]private Text mDamage = null;

    void Start()
    {
        StatisticsMainGuns statisticsMainGuns = GamePlayStatistics.Instance.GetStatisticsMainGuns();
        // Hits over shots times 100, with both truncated to int, and 0 when no shot was fired. For
        // example, 30 hits from 120 shots gives 25.
        float hitRatio = ((int)statisticsMainGuns.mShots == 0)? 0 : ((int)statisticsMainGuns.mHits / (float)(int)statisticsMainGuns.mShots) * 100;

        mShots.text = StringUtils.GetFormatedInt((int)statisticsMainGuns.mShots);
        mHits.text = StringUtils.GetFormatedInt((int)statisticsMainGuns.mHits);
        mAccuracy.text = StringUtils.GetFormatetFloat(hitRatio) + "%";
        mKills.text = StringUtils.GetFormatedInt((int)statisticsMainGuns.mKills);
        mDamage.text = StringUtils.GetFormatedInt((int)statisticsMainGuns.mDamage);
    }
}
