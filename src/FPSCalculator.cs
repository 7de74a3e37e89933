/*
 * Measures frame rate through a lazily created singleton that survives scene loads. Update counts
 * frames, and when the real-time clock passes the end of a 0.5-second window, the count divided by
 * 0.5 becomes the current FPS. That value also feeds per-scene min, max and a running sum for the
 * average. A change of the active scene's build index resets everything and skips counting that
 * frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FPSCalculator : MonoBehaviour
{
	private static FPSCalculator sInstance;
	private const float sFPSMeasurePeriod = 0.5f;
	private int mFPSAccumulator;
	private float mFPSNextPeriod;
	private float mCurrentFPS;

	private int mSceneFPSMeasurements = 0;
	private float mSceneFPSSum = 0.0f;
	/// <summary>
	/// -1 marks "no sample yet", so the first closed window sets both min and max.
	/// </summary>
	private float mSceneMinFPS = -1.0f;
	private float mSceneMaxFPS = -1.0f;

	private int mLastScene = -1;

	public static FPSCalculator Instance {
		get {
			Init ();
			return sInstance;
		}
	}

	public static void Init ()
	{
		if (sInstance == null) {
			GameObject go = new GameObject (typeof(FPSCalculator).Name);
			sInstance = go.AddComponent<FPSCalculator> ();
			sInstance.mFPSNextPeriod = Time.realtimeSinceStartup + sFPSMeasurePeriod;
			DontDestroyOnLoad (go);
		}
	}

	private void Update ()
	{
		var currentScene = SceneManager.GetActiveScene ().buildIndex;
		if (currentScene != mLastScene) {
			mLastScene = currentScene;
			mFPSAccumulator = 0;
			mFPSNextPeriod = Time.realtimeSinceStartup + sFPSMeasurePeriod;
			mCurrentFPS = 0.0f;
			mSceneMinFPS = -1.0f;
			mSceneMaxFPS = -1.0f;
			mSceneFPSMeasurements = 0;
			mSceneFPSSum = 0.0f;
			return;
		}

		++mFPSAccumulator;
		if (Time.realtimeSinceStartup > mFPSNextPeriod) {
			// Example: 31 frames in one window gives 31 / 0.5 = 62 FPS.
			mCurrentFPS = mFPSAccumulator / sFPSMeasurePeriod;
			mFPSAccumulator = 0;
			// The next deadline is advanced from the previous one rather than from now, so windows
			// stay evenly spaced when a frame overshoots.
			mFPSNextPeriod += sFPSMeasurePeriod;

			if (mSceneMinFPS < 0.0f || mCurrentFPS < mSceneMinFPS) {
				mSceneMinFPS = mCurrentFPS;
			}
			if (mSceneMaxFPS < 0.0f || mCurrentFPS > mSceneMaxFPS) {
				mSceneMaxFPS = mCurrentFPS;
			}

			++mSceneFPSMeasurements;
			mSceneFPSSum += mCurrentFPS;
		}
	}

	public float GetCurrentFPS ()
	{
		return mCurrentFPS;
	}

	public int GetCurrentIntFPS ()
	{
		return Mathf.RoundToInt (mCurrentFPS);
	}

	public float GetSceneMinFPS ()
	{
		return mSceneMinFPS;
	}

	public float GetSceneMaxFPS ()
	{
		return mSceneMaxFPS;
	}

	public float GetSceneAverageFPS ()
	{
		// Until the first window closes in a scene there are no samples, so 0 is returned instead
		// of dividing by zero.
		if (mSceneFPSMeasurements == 0) {
			return 0.0f;
		}
		return mSceneFPSSum / mSceneFPSMeasurements;
	}
}
