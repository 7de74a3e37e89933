/*
 * Runs the pre-battle overlay in three phases: a spinning loading indicator while waiting, a
 * three-second countdown that averages the device accelerometer, then a short fade before the
 * object destroys itself. mState moves one way through WAIT_FOR_ALL, CALIBRATION, FADE_OUT and
 * DONE. Only StartCalibration leaves the first state, and it acts only from that state. The
 * averaged tilt goes to GamePlaySceneController.OnCalibrationDone when the countdown ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayTiltCalibration : MonoBehaviour {

	private enum State { WAIT_FOR_ALL, CALIBRATION, FADE_OUT, DONE };

	#region Variables

	private static GamePlayTiltCalibration sInstance;

	[SerializeField]
	private GameObject mContent;
	
	[SerializeField]
	private CanvasGroup mContentCanvasGroup;

	[SerializeField]
	private AudioClip mSecondTickSound;

	[SerializeField]
	private AudioClip mBattleBeginSound;

    [SerializeField]
    private GameObject mLoadingState;

    [SerializeField]
    private GameObject mTimerState;

    [SerializeField]
    private Transform mLoadingCircle;

    [SerializeField]
    private Text mLoadingTimerText;

	[SerializeField]
	private Text mTimerText;
	
	private State mState;
	
	private int mSecondsPlayed;
	
	private static float mLevelBeginTime = 3.0f;
	private float mTimeElapsed;
	private float mTotalTimeElapsed;

	/// <summary>
	/// A rounded-up positive remainder is never -1, so the first countdown frame always writes the
	/// timer text.
	/// </summary>
	private int mLastTimer = -1;

    private int mLastLoadingTimer = int.MaxValue;

	private Vector3 mCalibrationDataSum;
	private int mCalibrationFrames;
	
	#endregion
    #region Properties

	public static GamePlayTiltCalibration Instance {
		get {
			return sInstance;
		}
	}

	#endregion
    #region Unity Methods

	private void Awake() {
		sInstance = this;

		mContent.SetActive(true);
        mLoadingState.SetActive(true);
        mTimerState.SetActive(false);
        mLoadingTimerText.text = "00:00";
	}
	
	private void Update() {
        // Rotates by -720 degrees per second of Time.time, which is two turns per second, in every
        // state.
        mLoadingCircle.localEulerAngles = new Vector3(0.0f, 0.0f, -Time.time * 720.0f);

        if (mState == State.WAIT_FOR_ALL) {
            if (GamePlaySceneController.IsOnline()) {
                int seconds = GamePlayShipsManager.Instance.GetSecondsRemained();

                // The text is rebuilt only when the whole-second value changes, not on every
                // frame.
                if (seconds != mLastLoadingTimer) {
                    mLastLoadingTimer = seconds;
                    mLoadingTimerText.text = StringUtils.GetFullFormatedTimeSpan(new System.TimeSpan(0, 0, mLastLoadingTimer));
                }
            }
        }
        else
        if (mState == State.CALIBRATION) {
			float remainingTime = mLevelBeginTime - mTimeElapsed;

			if(remainingTime <= 0.0f) {
				mState = State.FADE_OUT;
				mTimeElapsed = 0.0f;
				mTimerText.text = "0.0";

				// The mean tilt is the summed Input.acceleration divided by the number of frames
				// sampled during the countdown.
				GamePlaySceneController.Instance.OnCalibrationDone(mCalibrationDataSum * (1.0f / mCalibrationFrames));
			}
			else {
				// Tenths are rounded up: with 2.34 s left this gives 24, which is shown as 2.4.
				int tenthSeconds = Mathf.CeilToInt(remainingTime * 10.0f);

				if(tenthSeconds != mLastTimer) {
					mLastTimer = tenthSeconds;
					mTimerText.text = StringUtils.GetFormatetFloat(mLastTimer / 10.0f);
				}
			
				mCalibrationDataSum += Input.acceleration;
				mCalibrationFrames += 1;

				// Ticks as elapsed time passes 1 s and then 2 s. Together with the tick in
				// StartCalibration, that makes three ticks before the switch to FADE_OUT at 3 s.
				if(mTimeElapsed - mSecondsPlayed >= 1.0f) {
					mSecondsPlayed += 1;

					Sound2DManager.Instance.PlaySFX(mSecondTickSound);
				}
			}
		}
		else
		if (mState == State.FADE_OUT) {
			// The fade lasts 0.2 s, and alpha falls from 1 to 0 along a quadratic ease.
			float animationT = mTimeElapsed / 0.2f; 
			
			if (animationT >= 1.0f) {
				mState = State.DONE;

				Sound2DManager.Instance.PlaySFX(mBattleBeginSound);

				Destroy(gameObject);
			}
			else {
				mContentCanvasGroup.alpha = 
					1.0f - Easing.Quadratic.InOut(Mathf.Clamp01(animationT));
			}
		}
		
		// Time advances after the state logic, so each newly entered state sees 0 on its first
		// frame. Time also accumulates while waiting, which is why StartCalibration resets it.
		mTimeElapsed += Time.deltaTime;
		mTotalTimeElapsed += Time.deltaTime;
	}

	#endregion
	#region Public Methods

	public void StartCalibration() {
		// Calls after the first are ignored, so the countdown cannot restart.
		if (mState != State.WAIT_FOR_ALL) {
			return;
		}

		mState = State.CALIBRATION;
		mTimeElapsed = 0.0f;
		
        mLoadingState.SetActive(false);
        mTimerState.SetActive(true);

		Sound2DManager.Instance.PlaySFX(mSecondTickSound);
	}

	#endregion
}
