/*
 * Singleton MonoBehaviour that forwards social calls, such as connecting, the player name and
 * leaderboards, to an ISocial backend. Init or the Instance getter creates it on first use: they
 * build a new GameObject, bind GPSManager.Instance as the backend and keep the object across scene
 * loads. Every public method passes straight through to that backend.
 */
using System.Collections.Generic;
using UnityEngine;

public class SocialBridge : MonoBehaviour {
	private static SocialBridge sInstance;
	private ISocial mSocialInstance;

	public static SocialBridge Instance
	{
		get
		{
			// Each access runs Init, so Instance is created on the first call instead of needing
			// setup first.
			Init();
			return sInstance;
		}
	}

	public static void Init()
	{
		if (sInstance == null)
		{
			GameObject go = new GameObject(typeof(SocialBridge).Name);
			sInstance = go.AddComponent<SocialBridge>();
			// The backend is captured once here, and all forwarding methods use this reference.
			sInstance.mSocialInstance = GPSManager.Instance;

			// Keeps the bridge alive across scene changes so the singleton stays valid.
			DontDestroyOnLoad(go);
		}
	}

	public void FirstConnect()
	{
		mSocialInstance.FirstConnect();
	}

	public void Connect()
	{
		mSocialInstance.Connect();
	}

	public void Disconnect()
	{
		mSocialInstance.Disconnect();
	}

	public bool IsConnected()
	{
		return mSocialInstance.IsConnected();
	}

	public string GetPlayerName()
	{
		return mSocialInstance.GetPlayerName();
	}

	public void SubmitLeaderboardScore(LeaderboardType leaderboard, long score)
	{
		mSocialInstance.SubmitLeaderboardScore(leaderboard, score);
	}

	public void LoadLeaderboard(LeaderboardType leaderboard)
	{
		mSocialInstance.LoadLeaderboard(leaderboard);
	}
		
	public bool HasLeaderboardData(LeaderboardType leaderboard)
	{
		return mSocialInstance.HasLeaderboardData(leaderboard);
	}

	public List<LeaderboardData> GetLeaderboardData(LeaderboardType leaderboard)
	{
		return mSocialInstance.GetLeaderboardData(leaderboard);
	}

	public void InvalidateLeaderboardsData()
	{
		mSocialInstance.InvalidateLeaderboardsData();
	}

	public void ShowLeaderboard(LeaderboardType leaderboard)
	{
		mSocialInstance.ShowLeaderboard(leaderboard);
	}
}
