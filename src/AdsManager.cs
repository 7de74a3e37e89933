/*
 * Shows video ads from Unity Ads and falls back to Chartboost, reporting each outcome as an
 * analytics event. Instance lazily builds one persistent GameObject, starts Chartboost and caches
 * an interstitial and a rewarded video. ShowSkipable and ShowRewarded try the Unity zone first and
 * use Chartboost only when the saved session count is above 1. ShowRewarded stores the caller's
 * callback and sets a started flag; either network's completion handler clears that flag before
 * calling the callback.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using ChartboostSDK;

public class AdsManager : MonoBehaviour
{
	//Singleton
	private static AdsManager sInstance = null;
	
	public static AdsManager Instance
	{
		get { Init(); return sInstance; }
	}
	
	public static void Init()
	{
		if (sInstance == null)
		{
			GameObject go = new GameObject(typeof(AdsManager).Name);
			sInstance = go.AddComponent<AdsManager>();
			
			// Chartboost errors are swallowed, so the component is still created and kept across
			// scene loads.
			try
			{
				Chartboost.Create();
				Chartboost.didCompleteRewardedVideo += sInstance.ChartBoostRewardingAdsComplete;
				
				Chartboost.cacheInterstitial(CBLocation.Default);
				Chartboost.cacheRewardedVideo(CBLocation.Default);
			}
			catch
			{
			}
			
			DontDestroyOnLoad(go);
		}
	}
	
	
	//Members
	
	public delegate void OnRewarding();
	
	private OnRewarding mOnRewardingDelegate;
	/// <summary>
	/// Set when a rewarded ad is shown and cleared by a completion handler; completions that arrive
	/// while it is false are ignored.
	/// </summary>
	private bool mRewardingAdsStarted = false;
	
	private string mUnityVideoAdsZone = "video";
	private string mUnityRewardingAdsZone = "rewardedVideo";
	
	
	//Public methods
	
	public void ShowSkipable()
	{
		if (Advertisement.IsReady(mUnityVideoAdsZone))
		{
			AnalyticsManager.Instance.SimpletEvent("unity_skipable_ads_started");
			Advertisement.Show(mUnityVideoAdsZone);
		}
		else if (PlayerPrefs.GetInt(SaveKeys.GetSessionsCountKey()) > 1)
		{
			// This branch runs from the second session on; if Chartboost has no cached
			// interstitial or throws, control falls through to the no_skipable_ads event.
			try
			{
				if (Chartboost.hasInterstitial(CBLocation.Default))
				{
					AnalyticsManager.Instance.SimpletEvent("cb_skipable_ads_started");
					Chartboost.showInterstitial(CBLocation.Default);
					return;
				}
			}
			catch
			{
			}
			
			AnalyticsManager.Instance.SimpletEvent("no_skipable_ads");
		}
		else
		{
			AnalyticsManager.Instance.SimpletEvent("skipable_ads_session");
		}
	}
	
	public bool ShowRewarded(OnRewarding onRewarding)
	{
		if (Advertisement.IsReady(mUnityRewardingAdsZone))
		{
			AnalyticsManager.Instance.SimpletEvent("unity_rewarding_ads_started");
			mRewardingAdsStarted = true;
			mOnRewardingDelegate = onRewarding;
			
			ShowOptions opt = new ShowOptions();
			opt.resultCallback = UnityRewardingAdsComplete;
			Advertisement.Show(mUnityRewardingAdsZone, opt);
			// True means an ad was started, not that the reward was earned.
			return true;
		}
		else if (PlayerPrefs.GetInt(SaveKeys.GetSessionsCountKey()) > 1)
		{
			try
			{
				if (Chartboost.hasRewardedVideo(CBLocation.Default))
				{
					AnalyticsManager.Instance.SimpletEvent("cb_rewarding_ads_started");
					mRewardingAdsStarted = true;
					mOnRewardingDelegate = onRewarding;
					Chartboost.showRewardedVideo(CBLocation.Default);
					return true;
				}
			}
			catch
			{
			}
		}
		else
		{
			AnalyticsManager.Instance.SimpletEvent("rewarding_ads_session");
			return false;
		}
		
		AnalyticsManager.Instance.SimpletEvent("no_rewarding_ads");
		return false;
	}
	
	public bool IsPlayingRewardingAds()
	{
		return mRewardingAdsStarted;
	}
	
	
	//Private methods
	
	private void UnityRewardingAdsComplete(ShowResult result)
	{
		if (mRewardingAdsStarted)
		{
			mRewardingAdsStarted = false;
			
			// A skipped or failed Unity view clears the flag without calling the callback.
			if (result == ShowResult.Finished)
			{
				mOnRewardingDelegate();
			}
		}
	}
	
	private void ChartBoostRewardingAdsComplete(CBLocation location, int reward)
	{
		if (mRewardingAdsStarted)
		{
			mRewardingAdsStarted = false;
			// Chartboost completion pays out without looking at the location or the reward amount.
			mOnRewardingDelegate();
		}
	}
}
