/*
 * Writes the session's anti-aircraft gun kills and damage from GamePlayStatistics into two texts
 * once, in Start. Each value is truncated to an int before formatting.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LevelEndStatisticsAntiAircraftsGuns : MonoBehaviour 
{
    [SerializeField]private Text mKills = null;
    [SerializeField]private Text mDamage = null;

    void Start()
    {
        StatisticsAntiAircraftGuns statisticsAntiAircraftGuns = GamePlayStatistics.Instance.GetStatisticsAntiAircraftGuns();

        mKills.text = StringUtils.GetFormatedInt((int)statisticsAntiAircraftGuns.mKills);
        mDamage.text = StringUtils.GetFormatedInt((int)statisticsAntiAircraftGuns.mDamage);
    }
}
