using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The top 30 of the chosen leaderboard, loaded through SocialBridge. Each row is a clone of a
/// hidden template with the children Place, Name, Score (Text) and Icon (RawImage).
/// </summary>
public class AdmiralSceneLeaderboardList : MonoBehaviour
{
    [SerializeField] private GameObject mRowTemplate;
    [SerializeField] private Transform mRowsParent;
    /// <summary>
    /// Shown while the scores load.
    /// </summary>
    [SerializeField] private GameObject mLoading;
    /// <summary>
    /// Shown when not signed in.
    /// </summary>
    [SerializeField] private GameObject mNotConnected;

    private LeaderboardType mLeaderboard;
    private bool mWaitingForData;
    private List<GameObject> mRows = new List<GameObject>();

    public void ShowLeaderboard(LeaderboardType type)
    {
        mLeaderboard = type;
        foreach (GameObject row in mRows)
        {
            Destroy(row);
        }
        mRows.Clear();
        mRowTemplate.SetActive(false);

        bool connected = SocialBridge.Instance.IsConnected();
        mNotConnected.SetActive(!connected);
        mLoading.SetActive(connected);
        mWaitingForData = connected;
        // Loaded scores are kept by SocialBridge, so a tab is loaded once.
        if (connected && !SocialBridge.Instance.HasLeaderboardData(type))
        {
            SocialBridge.Instance.LoadLeaderboard(type);
        }
    }

    private void Update()
    {
        if (!mWaitingForData || !SocialBridge.Instance.HasLeaderboardData(mLeaderboard))
        {
            return;
        }

        mWaitingForData = false;
        mLoading.SetActive(false);

        List<LeaderboardData> scores = SocialBridge.Instance.GetLeaderboardData(mLeaderboard);
        for (int i = 0; i < scores.Count && i < 30; i++)
        {
            GameObject row = Instantiate(mRowTemplate);
            row.transform.SetParent(mRowsParent, false);
            row.SetActive(true);
            mRows.Add(row);

            SetText(row, "Place", (i + 1).ToString());
            SetText(row, "Name", scores[i].playerName);
            SetText(row, "Score", mLeaderboard == LeaderboardType.ByTime ? StringUtils.GetFormatedTimeSpan(scores[i].timeScore) : StringUtils.GetFormatedLong(scores[i].score));
            Transform icon = row.transform.Find("Icon");
            if (icon != null)
            {
                icon.GetComponent<RawImage>().texture = scores[i].icon;
            }
        }
    }

    private void SetText(GameObject row, string childName, string text)
    {
        Transform child = row.transform.Find(childName);
        if (child != null)
        {
            child.GetComponent<Text>().text = text;
        }
    }
}
