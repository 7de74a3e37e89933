/*
 * Drives the torpedo panel. Each frame it totals the torpedoes left across all launchers and
 * counts those usable on the side the aiming component faces. For that side it shows ready
 * launchers, the shortest reload and a flashing fill once a throw is possible. When the faced side
 * is empty it hides the ready and timer texts and keeps the button clickable, so OnTriggered plays
 * the no-torpedoes sound; otherwise OnTriggered hands the throw to the aiming component. SetActive
 * resets cached values and shows or hides the spread changer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayArmedShipWeaponsControllerTorpedoesState : MonoBehaviour
{
	[SerializeField]
	private Button mCenterButton;
	[SerializeField]
	private Image mCenterButtonFill;
	[SerializeField]
	private Image mFillImage;
	[SerializeField]
	private Text mTorpedoesReadyText;
	[SerializeField]
	private Text mMinTimeText;
	[SerializeField]
	private Text mTorpedoesLeftText;
	[SerializeField]
	private Color mCanShotColor;
	[SerializeField]
	private Color mHaveReloadedGunsColor;
	[SerializeField]
	private Color mZeroReloadedGunsColor;
	[SerializeField]
	private Color mLoadedFlashingColor;
	[SerializeField]
	private AudioClip mNoTorpedoesSound;
	[SerializeField]
	private GamePlayTorpedoSpreadChangerController mTorpedoSpreadChangerController;

	private bool mInited;
	private List<TorpedoInstance> mLaunchers;
	private bool mNeedFlashing;
	private float mFlashTimeElapsed;
	private int mLastLauncherReady = -1;
	private int mLastTimer = -1;
	private int mLastTorpedoesLeft = -1;
	/// <summary>
	/// Rounds left on the faced side; -1 forces the empty-side check to run on the first Update.
	/// </summary>
	private int mLastTorpedoesLeftPerSide = -1;

	void Awake()
	{
		// Empty until Init replaces it with the ship's launchers.
		mLaunchers = new List<TorpedoInstance>();
	}

	void Start()
	{
		mCenterButton.interactable = false;
		mFillImage.fillAmount = mCenterButtonFill.fillAmount = 0.0f;
		mTorpedoesReadyText.enabled = false;
		mMinTimeText.enabled = false;
		mTorpedoesLeftText.enabled = false;
	}

	void Update()
	{
		if (!Init())
			return;

		int torpedoesLeft = GetTorpedoesLeft();

		if (torpedoesLeft != mLastTorpedoesLeft)
		{
			mLastTorpedoesLeft = torpedoesLeft;
			mTorpedoesLeftText.text = mLastTorpedoesLeft.ToString();
		}

		int currentSide = GamePlayArmedShipTorpedoesAiming.Instance.GetCurrentSide();
		int torpedoesLeftPerSide = GetGetTorpedoesLeftPerSide(currentSide);

		if (torpedoesLeftPerSide != mLastTorpedoesLeftPerSide)
		{
			mLastTorpedoesLeftPerSide = torpedoesLeftPerSide;

			// Texts are hidden only on the frame the faced-side count turns zero; while it stays
			// zero, the early return below keeps them hidden.
			if (mLastTorpedoesLeftPerSide == 0)
			{
				mCenterButton.interactable = true;
				mCenterButtonFill.fillAmount = mFillImage.fillAmount = 0.0f;
				mTorpedoesReadyText.enabled = false;
				mMinTimeText.enabled = false;
			}
		}

		if (mLastTorpedoesLeftPerSide == 0)
			return;

		// Re-enabled every frame, so they return as soon as the faced side has torpedoes again,
		// for example after the aim switches sides.
		mTorpedoesReadyText.enabled = true;
		mMinTimeText.enabled = true;

		float minLauncherTimeRemained = 0.0f;
		float minLauncherReloadRate = 1.0f;
		bool firstPassed = true;
		int launchersReady = 0;
		int reloadedLaunchersCount = 0;
		int hittedLimitsNumber = 0;

		// The current aiming angle decides, per launcher, both whether it can throw and whether
		// the angle is outside its limits.
		float heightAngle = GamePlayArmedShipTorpedoesAiming.Instance.GetCurrentAngle();

		for (int i = 0; i < mLaunchers.Count; i++)
		{
			bool canThrow = mLaunchers[i].CanThrowNow(heightAngle);
			bool isReloaded = mLaunchers[i].IsReloaded();
			bool angleInvalid = !mLaunchers[i].IsValidAngle(heightAngle);

			if (canThrow)
				launchersReady++;
			if (isReloaded)
				reloadedLaunchersCount++;
			if (angleInvalid)
				hittedLimitsNumber++;

			// Only launchers still reloading compete; the one with the least time left supplies
			// timer and fill. Launchers at 4 s and 1.5 s give a 1.5 s timer.
			if (!isReloaded)
			{
				float launcherTimeRemained = mLaunchers[i].GetReloadTimeRemained();

				if (firstPassed)
				{
					firstPassed = false;
					minLauncherTimeRemained = launcherTimeRemained;
					minLauncherReloadRate = mLaunchers[i].GetReloadProgress();
				}
				else
				{
					if (launcherTimeRemained < minLauncherTimeRemained)
					{
						minLauncherTimeRemained = launcherTimeRemained;
						minLauncherReloadRate = mLaunchers[i].GetReloadProgress();
					}
				}
			}
		}

		// Any launcher able to throw overrides this: the timer shows zero and the fill is full.
		if (launchersReady > 0)
		{
			minLauncherTimeRemained = 0.0f;
			minLauncherReloadRate = 1.0f;
		}

		mFillImage.fillAmount = mCenterButtonFill.fillAmount = minLauncherReloadRate;

		mCenterButton.interactable = launchersReady > 0;

		int lastDiv = MyMath.LastDivisible((int)(minLauncherTimeRemained * 1000.0f), 100);

		if (lastDiv != mLastTimer)
		{
			mLastTimer = lastDiv;
			mMinTimeText.text = GamePlayStringsPool.Instance.GetTimer(mLastTimer);
		}

		if (launchersReady != mLastLauncherReady)
		{
			mLastLauncherReady = launchersReady;
			mTorpedoesReadyText.text = mLastLauncherReady.ToString();
		}

		bool needFlashingNow = launchersReady > 0;

		if (mNeedFlashing != needFlashingNow)
		{
			mNeedFlashing = needFlashingNow;
			mFlashTimeElapsed = 0;
		}

		if (mNeedFlashing)
		{
			float Coef = mFlashTimeElapsed / 0.3f;

			if (Coef >= 1.0f)
			{
				mFillImage.color = mCenterButtonFill.color = mCanShotColor;
			}
			else
			{
				mFillImage.color = ((Mathf.RoundToInt(Coef * 4.0f) % 2) == 0) ? mLoadedFlashingColor : mCanShotColor;
				mCenterButtonFill.color = ((Mathf.RoundToInt(Coef * 4.0f) % 2) == 0) ? mCanShotColor : mLoadedFlashingColor;
			}
		}
		else
		{
			// With nothing able to throw, the colour tells "all reloading" apart from "some
			// reloaded but blocked", for example by the angle.
			mFillImage.color = mCenterButtonFill.color = (reloadedLaunchersCount == 0) ? mZeroReloadedGunsColor : mHaveReloadedGunsColor;
		}

		mFlashTimeElapsed += Time.deltaTime;
	}

	public void SetActive(bool state)
	{
		gameObject.SetActive(state);
		mCenterButtonFill.fillAmount = mFillImage.fillAmount = 0.0f;
		mLastLauncherReady = -1;
		mLastTimer = -1;
		mLastTorpedoesLeft = -1;
		mLastTorpedoesLeftPerSide = -1;
		mNeedFlashing = false;
		mFlashTimeElapsed = 0.0f;

		if (mTorpedoSpreadChangerController)
			mTorpedoSpreadChangerController.gameObject.SetActive(state);
	}

	public void OnTriggered()
	{
		if (!gameObject.activeSelf || !Init())
			return;

		int sideToFire = GamePlayArmedShipTorpedoesAiming.Instance.GetCurrentSide();

		// Uses the side at the moment of the press, not the value Update cached.
		if (GetGetTorpedoesLeftPerSide(sideToFire) == 0)
		{
			Sound2DManager.Instance.PlaySFX(mNoTorpedoesSound);
			return;
		}

		// The launch itself, including which launchers fire, is left to the aiming component.
		GamePlayArmedShipTorpedoesAiming.Instance.OnThrowTriggered();
	}

	#region HELPERS

	private int GetTorpedoesLeft ()
	{
		int torpedoesLeft = 0;

		for (int i = 0; i < mLaunchers.Count; i++)
		{
			// Sums every launcher regardless of side.
			torpedoesLeft += mLaunchers[i].RoundsLeft();
		}

		return torpedoesLeft;
	}

	private int GetGetTorpedoesLeftPerSide (int side)
	{
		int torpedoesLeft = 0;

		for (int i = 0; i < mLaunchers.Count; i++)
		{
			if (IsValidSide(mLaunchers[i], side))
			{
				torpedoesLeft += mLaunchers[i].RoundsLeft();
			}
		}

		return torpedoesLeft;
	}

	private bool IsValidSide (TorpedoInstance launcher, int side)
	{
		TorpedoSpotActiveSide torpedoSpotActiveSide = launcher.GetActiveSide();

		// Side -1 is left and 1 is right, and launchers set to All match either. A Left launcher
		// checked with side 1 returns false; any other side value matches only All launchers.
		return torpedoSpotActiveSide == TorpedoSpotActiveSide.All ||
			torpedoSpotActiveSide == TorpedoSpotActiveSide.Left && side == -1 ||
			torpedoSpotActiveSide == TorpedoSpotActiveSide.Right && side == 1;
	}

	#endregion

	private bool Init()
	{
		if (mInited)
			return true;

		Ship ship = GamePlayShipsManager.Instance.GetPlayerShip();

		if (ship == null)
			return false;

		ShipData shipData = ship.GetShipData();
		int optionsCount = shipData.WeaponClassOptionsCount (ShipWeaponType.Torpedo);

		mLaunchers = new List<TorpedoInstance>();

		for (int i = 0; i < optionsCount; i ++)
		{
			int spotsCount = shipData.GetWeaponClassOptions(ShipWeaponType.Torpedo, i).SpotsCount();

			for (int j = 0; j < spotsCount; j++)
			{
				// Each torpedo spot's weapon is cast to TorpedoInstance, which throws if it is
				// another type.
				mLaunchers.Add((TorpedoInstance)shipData.GetWeaponClassOptions(ShipWeaponType.Torpedo, i).GetSpot(j).GetCurretWeapon());
			}
		}

		// Only the total text is enabled here; Update enables the ready and timer texts once the
		// faced side has torpedoes.
		mTorpedoesLeftText.enabled = true;

		mInited = true;
		return true;
	}
}
