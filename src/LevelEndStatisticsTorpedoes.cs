/*
 * Shows the torpedo totals from GamePlayStatistics once, in Start. Launched, hits, kills and
 * damage appear as formatted integers, plus an accuracy percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LevelEndStatisticsTorpedoes : MonoBehaviour 
{
    [SerializeField]private Text mLaunched = null;
    [SerializeField]private Text mHits = null;
    [SerializeField]private Text mAccuracy = null;
    [SerializeField]private Text mKills = null;
    [SerializeField]private Text mDamage = null;

    void Start()
    {
        StatisticsTorpedoes statisticsTorpedoes = GamePlayStatistics.Instance.GetStatisticsTorpedoes();
        // Hits over torpedoes launched times 100, with both truncated to int, and 0 when none were
        // launched. For example, 2 hits from 10 gives 20.
        float hitRatio = ((int)statisticsTorpedoes.mLaunched == 0)? 0 : ((int)statisticsTorpedoes.mHits / (float)(int)statisticsTorpedoes.mLaunched) * 100;

        mLaunched.text = StringUtils.GetFormatedInt((int)statisticsTorpedoes.mLaunched);
        mHits.text = StringUtils.GetFormatedInt((int)statisticsTorpedoes.mHits);
        mAccuracy.text = StringUtils.GetFormatetFloat(hitRatio) + "%";
        mKills.text = StringUtils.GetFormatedInt((int)statisticsTorpedoes.mKills);
        mDamage.text = StringUtils.GetFormatedInt((int)statisticsTorpedoes.mDamage);
    }
}
