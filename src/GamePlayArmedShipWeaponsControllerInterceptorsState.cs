/*
 * Drives the interceptor panel of the player's ship HUD from the ship's interceptor manager. Each
 * frame it copies the ready count, the count left, the shortest spot reload time and the reload
 * rate into texts, fill images and the centre button. OnTriggered launches one interceptor, or
 * plays a refusal sound when none is ready. Init binds to the player ship lazily, from both Update
 * and OnTriggered, so nothing is shown until a ship exists. Cached last-shown values keep texts
 * from being rebuilt every frame, and SetActive clears them so the next Update repaints
 * everything.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayArmedShipWeaponsControllerInterceptorsState : MonoBehaviour
{
	[SerializeField]
	private Button mCenterButton;
	[SerializeField]
	private Image mCenterButtonFill;
	[SerializeField]
	private Image mFillImage;
	[SerializeField]
	private Text mInterceptorsReadyText;
	[SerializeField]
	private Text mMinReloadTimeText;
	[SerializeField]
	private Text mInterceptorsLeftText;
	[SerializeField]
	private Color mCanStartInterceptorColor;
	[SerializeField]
	private Color mZeroInterceptorsColor;
	[SerializeField]
	private Color mLoadedFlashingColor;
	[SerializeField]
	private AudioClip mStartInterceptorSound;
	[SerializeField]
	private AudioClip mNoWarplanesSound;

	private bool mInited;
	private InterceptorWarplanesManager mInterceptorWarplanesManager;
	private bool mNeedFlashing;
	private float mFlashTimeElapsed;
	/// <summary>
	/// -1 never equals a real count or timer value, so the first Update after start or SetActive
	/// always writes the texts.
	/// </summary>
	private int mLastInterceptorsReady = -1;
	private int mLastTimer = -1;
	private int mLastInterceptorsLeft = -1;

	void Start()
	{
		mCenterButton.interactable = false;
		mFillImage.fillAmount = mCenterButtonFill.fillAmount = 0.0f;
		mInterceptorsReadyText.enabled = false;
		mMinReloadTimeText.enabled = false;
		mInterceptorsLeftText.enabled = false;
	}

	void Update()
	{
		if (!Init())
			return;

		// Init succeeded but the ship gave no interceptor manager: the panel shows zero and the
		// button stays clickable, so a press reaches the no-warplanes sound in OnTriggered.
		if (mInterceptorWarplanesManager == null)
		{
			if (mLastInterceptorsReady != 0)
			{
				mLastInterceptorsReady = 0;
				mInterceptorsReadyText.text = "0";
				mInterceptorsLeftText.enabled = false;
				mMinReloadTimeText.enabled = false;
			}

			mCenterButton.interactable = true;

			return;
		}

		int interceptorsReady = mInterceptorWarplanesManager.GetInterceptorsReady();

		if (interceptorsReady != mLastInterceptorsReady)
		{
			mLastInterceptorsReady = interceptorsReady;
			mInterceptorsReadyText.text = mLastInterceptorsReady.ToString();
		}

		int interceptorsLeft = mInterceptorWarplanesManager.GetInterceptorsLeft();

		if (interceptorsLeft != mLastInterceptorsLeft)
		{
			mLastInterceptorsLeft = interceptorsLeft;
			mInterceptorsLeftText.text = mLastInterceptorsLeft.ToString();
		}

		// Seconds become whole milliseconds passed through MyMath.LastDivisible with 100; the
		// timer text is only rebuilt when that result changes.
		int lastDiv = MyMath.LastDivisible((int)(mInterceptorWarplanesManager.GetMinSpotTimeRemained() * 1000.0f), 100);

		if (lastDiv != mLastTimer)
		{
			mLastTimer = lastDiv;
			mMinReloadTimeText.text = GamePlayStringsPool.Instance.GetTimer(mLastTimer);
		}

		mFillImage.fillAmount = mCenterButtonFill.fillAmount = mInterceptorWarplanesManager.GetMinSpotRate();

		mCenterButton.interactable = mLastInterceptorsReady > 0;

		bool needFlashingNow = mLastInterceptorsReady > 0;

		// Flashing restarts from zero whenever readiness flips, so the blink plays once per change
		// to having interceptors ready.
		if (mNeedFlashing != needFlashingNow)
		{
			mNeedFlashing = needFlashingNow;
			mFlashTimeElapsed = 0;
		}

		if (mNeedFlashing)
		{
			// Coef runs from 0 to 1 over the first 0.3 s and the parity of RoundToInt(Coef*4)
			// swaps the two colours. At 0.1 s Coef is about 0.33 and 1.33 rounds to 1, which is
			// odd, so the fill gets the can-start colour and the centre fill the flashing colour.
			// After 0.3 s both hold the can-start colour.
			float Coef = mFlashTimeElapsed / 0.3f;

			if (Coef >= 1.0f)
			{
				mFillImage.color = mCenterButtonFill.color = mCanStartInterceptorColor;
			}
			else
			{
				mFillImage.color = ((Mathf.RoundToInt(Coef * 4.0f) % 2) == 0) ? mLoadedFlashingColor : mCanStartInterceptorColor;
				mCenterButtonFill.color = ((Mathf.RoundToInt(Coef * 4.0f) % 2) == 0) ? mCanStartInterceptorColor : mLoadedFlashingColor;
			}
		}
		else
		{
			mFillImage.color = mCenterButtonFill.color = mZeroInterceptorsColor;
		}

		// Keeps counting while not flashing; it is zeroed again at the next readiness change.
		mFlashTimeElapsed += Time.deltaTime;
	}

	public void SetActive(bool state)
	{
		gameObject.SetActive(state);
		mCenterButtonFill.fillAmount = mFillImage.fillAmount = 0.0f;
		mLastInterceptorsReady = -1;
		mLastTimer = -1;
		mLastInterceptorsLeft = -1;
		mNeedFlashing = false;
		mFlashTimeElapsed = 0.0f;
	}

	public void OnTriggered()
	{
		// Ignored while the panel is hidden or before a player ship exists.
		if (!gameObject.activeSelf || !Init())
			return;

		if (mInterceptorWarplanesManager && mInterceptorWarplanesManager.GetInterceptorsReady() > 0)
		{
			AudioSource audioSource = GamePlayArmedShipWeaponsController.Instance.GetAudioSource();
			// A random pitch between 0.7 and 1.2 varies repeated launch sounds.
			audioSource.pitch = MyMath.GetRandomFloat(0.7f, 1.2f);
			audioSource.volume = GameData.Instance.GetSettings().CurrentSFXVolume();
			audioSource.PlayOneShot(mStartInterceptorSound);

			int warplaneID = mInterceptorWarplanesManager.GetNextWarplaneID();
			int spotIndex = mInterceptorWarplanesManager.GetBestSpotIndex();

			// The launch is stamped with the synchronized game time rather than local time.
			mInterceptorWarplanesManager.
				StartInterceptor(warplaneID, spotIndex, GamePlaySyncronizedTimer.GetTime());
		}
		else
		{
			Sound2DManager.Instance.PlaySFX(mNoWarplanesSound);
		}
	}

	private bool Init()
	{
		if (mInited)
			return true;

		Ship ship = GamePlayShipsManager.Instance.GetPlayerShip();

		if (ship == null)
			return false;

		// Once mInited is set this is never re-read, so a null manager stays null for the rest of
		// the panel's life.
		mInterceptorWarplanesManager = ship.GetInterceptorWarplanesManager();

		mInterceptorsReadyText.enabled = true;
		mMinReloadTimeText.enabled = true;
		mInterceptorsLeftText.enabled = true;

		mInited = true;
		return true;
	}	
}
