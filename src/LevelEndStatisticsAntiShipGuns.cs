/*
 * Shows the anti-ship gun totals from GamePlayStatistics once, in Start. Shots, hits, kills and
 * damage appear as formatted integers, plus accuracy as a percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LevelEndStatisticsAntiShipGuns : MonoBehaviour 
{
    [SerializeField]private Text mShots = null;
    [SerializeField]private Text mHits = null;
    [SerializeField]private Text mAccuracy = null;
    [SerializeField]private Text mKills = null;
    [SerializeField]private Text mDamage = null;

    void Start()
    {
        StatisticsAntiShipGuns statisticsAntiShipGuns = GamePlayStatistics.Instance.GetStatisticsAntiShipGuns();
        // Accuracy is hits over shots times 100, with both truncated to int first, and 0 when
        // there were no shots. For example, 45 hits from 60 shots gives 75.
        float hitRatio = ((int)statisticsAntiShipGuns.mShots == 0)? 0 : ((int)statisticsAntiShipGuns.mHits / (float)(int)statisticsAntiShipGuns.mShots) * 100;
        
        mShots.text = StringUtils.GetFormatedInt((int)statisticsAntiShipGuns.mShots);
        mHits.text = StringUtils.GetFormatedInt((int)statisticsAntiShipGuns.mHits);
        mAccuracy.text = StringUtils.GetFormatetFloat(hitRatio) + "%";
        mKills.text = StringUtils.GetFormatedInt((int)statisticsAntiShipGuns.mKills);
        mDamage.text = StringUtils.GetFormatedInt((int)statisticsAntiShipGuns.mDamage);
    }
}
