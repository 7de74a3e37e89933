/*
 * Shows the torpedo bomber totals from GamePlayStatistics once, in Start. Launched, lost, threw,
 * hits, kills and damage appear as formatted integers, plus an accuracy percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LevelEndStatisticsTorpedoBombers : MonoBehaviour 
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
        StatisticsTorpedoBombers statisticsTorpedoBombers = GamePlayStatistics.Instance.GetStatisticsTorpedoBombers();
        // Accuracy divides hits by bombers launched, with both truncated to int, and is 0 when
        // none launched. For example, 6 hits from 8 launched gives 75.
        float hitRatio = ((int)statisticsTorpedoBombers.mLaunched == 0)? 0 : ((int)statisticsTorpedoBombers.mHits / (float)(int)statisticsTorpedoBombers.mLaunched) * 100;
        
        mLaunched.text = StringUtils.GetFormatedInt((int)statisticsTorpedoBombers.mLaunched);
        mLost.text = StringUtils.GetFormatedInt((int)statisticsTorpedoBombers.mLost);
        mThrew.text = StringUtils.GetFormatedInt((int)statisticsTorpedoBombers.mThrew);
        mHits.text = StringUtils.GetFormatedInt((int)statisticsTorpedoBombers.mHits);
        mAccuracy.text = StringUtils.GetFormatetFloat(hitRatio) + "%";
        mKills.text = StringUtils.GetFormatedInt((int)statisticsTorpedoBombers.mKills);
        mDamage.text = StringUtils.GetFormatedInt((int)statisticsTorpedoBombers.mDamage);
    }
}
