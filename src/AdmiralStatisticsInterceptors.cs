/*
 * Loads the stored interceptor statistics once in Start and writes the launched and kill counts,
 * cast to int, into two Text fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdmiralStatisticsInterceptors : MonoBehaviour {
	[SerializeField] private Text	mLaunched;
	[SerializeField] private Text	mKills;

	private void	Start() {
		var stats = new StatisticsInterceptors();
		stats.Load();

		mLaunched.text = StringUtils.GetFormatedInt((int)stats.mLaunched);
		mKills.text = StringUtils.GetFormatedInt((int)stats.mKills);
	}
}
