/*
 * In online games only, compares the local tick time elapsed since Start with the server time
 * elapsed over the same span. If they drift apart by more than two seconds while in a room and
 * before the match ends, it logs an analytics event, forces the player out and stops checking.
 */
using System;
using UnityEngine;

public class GamePlayTimeCheatingCheck : MonoBehaviour
{
	private float mLastFetchTime;
	private float mStartLocalTime;
	private int mStartServerTime;
	private int mFramesElapsed;
	private bool mIsCheater;

	private void Start ()
	{
		if (GamePlaySceneController.IsOnline ()) {
			mLastFetchTime = Time.time;
			mStartLocalTime = Environment.TickCount;
			mStartServerTime = PhotonNetwork.ServerTimestamp;
		}
	}

	private void Update ()
	{
		if (!mIsCheater) {
			if (GamePlaySceneController.IsOnline () && PhotonNetwork.inRoom &&
			    GamePlayStateMethods.IsNotEnded (GamePlaySceneController.Instance.GetGamePlayState ())) {
				var currentLocalTime = Environment.TickCount;
				var timeElapsedInLocal = currentLocalTime - mStartLocalTime;
				var timeElapsedFromServer = PhotonNetwork.ServerTimestamp - mStartServerTime;
				// Both clocks count milliseconds, so 2e3 means two seconds of drift.
				if (Mathf.Abs (timeElapsedInLocal - timeElapsedFromServer) > 2e3f) {
					mIsCheater = true;
					AnalyticsManager.Instance.SimpletEvent ("gameplay_time_cheating");
					GamePlaySceneController.Instance.ForcedLeaveGame ();
					return;
				}

				++mFramesElapsed;
				// The server timestamp is refreshed every 3 s or 180 frames, whichever comes
				// first.
				if (Time.time - mLastFetchTime > 3.0f || mFramesElapsed > 180) {
					mLastFetchTime = Time.time;
					mFramesElapsed = 0;
					PhotonNetwork.FetchServerTimestamp ();
				}
			}
		}
	}
}
