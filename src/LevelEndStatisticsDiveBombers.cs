/*
 * Shows the dive bomber totals from GamePlayStatistics once, in Start. Launched, lost, threw,
 * hits, kills and damage appear as formatted integers, plus an accuracy percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LevelEndStatisticsDiveBombers : MonoBehaviour 
{
    [SerializeField]private Text mLaunched = null;
    [SerializeField]private Text mLost = null;
    [SerializeField]private Text mThrew = null;
    [SerializeField]private Text mHits = null;
    [SerializeField]private Text mAccuracy = null;
    [SerializeField]private Text mKills = null;
    [SerializeField]private Text mDamage = null;

    void Start()
    {
        StatisticsDiveBombers statisticsDiveBombers = GamePlayStatistics.Instance.GetStatisticsDiveBombers();
        // Accuracy here divides hits by bombers launched, with both truncated to int, and is 0
        // when none launched. For example, 3 hits from 12 launched gives 25.
        float hitRatio = ((int)statisticsDiveBombers.mLaunched == 0)? 0 : ((int)statisticsDiveBombers.mHits / (float)(int)statisticsDiveBombers.mLaunched) * 100;

        mLaunched.text = StringUtils.GetFormatedInt((int)statisticsDiveBombers.mLaunched);
        mLost.text = StringUtils.GetFormatedInt((int)statisticsDiveBombers.mLost);
        mThrew.text = StringUtils.GetFormatedInt((int)statisticsDiveBombers.mThrew);
        mHits.text = StringUtils.GetFormatedInt((int)statisticsDiveBombers.mHits);
        mAccuracy.text = StringUtils.GetFormatetFloat(hitRatio) + "%";
        mKills.text = StringUtils.GetFormatedInt((int)statisticsDiveBombers.mKills);
        mDamage.text = StringUtils.GetFormatedInt((int)statisticsDiveBombers.mDamage);
    }
}
