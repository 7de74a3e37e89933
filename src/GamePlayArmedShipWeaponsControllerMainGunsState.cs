/*
 * Drives the main-gun panel. Each frame it scans every main-gun turret of the player ship, counts
 * the ready and reloaded ones and finds the turret nearest to finishing its reload. That turret's
 * values feed the fill, the timer and the ready count, and the colours flash once shooting becomes
 * possible. OnTriggered fires the first turret able to shoot and charges the shells both to the
 * ship's in-battle shell manager and to the GameData shell stock. Init builds the turret list
 * once, in the same option-then-spot order that OnTriggered walks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class GamePlayArmedShipWeaponsControllerMainGunsState : MonoBehaviour
{
	[SerializeField]
	private Button mCenterButton;
	[SerializeField]
	private Image mCenterButtonFill;
	[SerializeField]
	private Image mFillImage;
	[SerializeField]
	private Text mTurretsReadyText;
	[SerializeField]
	private Text mMinTimeText;
	[SerializeField]
	private Color mCanShotColor;
	[SerializeField]
	private Color mHaveReloadedGunsColor;
	[SerializeField]
	private Color mZeroReloadedGunsColor;
	[SerializeField]
	private Color mLoadedFlashingColor;
	[SerializeField]
	private GamePlayShellsChangerController mShellsChangerController;

	private bool mInited;
	private List<TurretInstance> mTurrets;
	private bool mNeedFlashing;
	private float mFlashTimeElapsed;
	private int mLastTurretsReady = -1;
	private int mLastTimer = -1;

	void Start()
	{
		mCenterButton.interactable = false;
		mFillImage.fillAmount = mCenterButtonFill.fillAmount = 0.0f;
		mTurretsReadyText.enabled = false;
		mMinTimeText.enabled = false;
	}

	void Update()
	{
		if (!Init())
			return;

		Ship ship = GamePlayShipsManager.Instance.GetPlayerShip();
		ShipShellsManager shellManager = ship.GetShipShellsManager();

		// These defaults hold when no turret is reloading: a zero timer and a full fill.
		float minTurretTimeRemained = 0.0f;
		float minTurretReloadRate = 1.0f;
		bool firstPassed = true;
		int turretsReady = 0;
		int reloadedTurretsCount = 0;
		int extremesHittedNumber = 0;

		for (int i = 0; i < mTurrets.Count; i++)
		{
			// A turret only counts as ready while at least one active shell remains, so with no
			// shells a reloaded turret is still not ready.
			bool canShot = mTurrets[i].CanShotNow() && shellManager.GetActiveShellsCount() > 0;
			bool isReloaded = mTurrets[i].IsReloaded();
			bool didHitExtremes = mTurrets[i].DidHitExtremes();

			if (canShot)
				turretsReady++;
			if (isReloaded)
				reloadedTurretsCount++;
			if (didHitExtremes)
				extremesHittedNumber ++;

			// Only turrets still reloading take part, and the one with the least time left
			// supplies both timer and fill. With 2.5 s and 1.2 s left, the timer shows 1.2 s and
			// the fill shows that turret's progress.
			if (!isReloaded)
			{
				float turretTimeRemained = mTurrets[i].GetReloadTimeRemained();

				if (firstPassed)
				{
					firstPassed = false;
					minTurretTimeRemained = turretTimeRemained;
					minTurretReloadRate = mTurrets[i].GetReloadProgress();
				}
				else
				{
					if (turretTimeRemained < minTurretTimeRemained)
					{
						minTurretTimeRemained = turretTimeRemained;
						minTurretReloadRate = mTurrets[i].GetReloadProgress();
					}
				}
			}
		}

		// Any ready turret overrides the search: the timer shows zero and the fill is full.
		if (turretsReady > 0)
		{
			minTurretTimeRemained = 0.0f;
			minTurretReloadRate = 1.0f;
		}

		mFillImage.fillAmount = mCenterButtonFill.fillAmount = minTurretReloadRate;

		mCenterButton.interactable = turretsReady > 0;

		// The timer is rounded through MyMath.LastDivisible on milliseconds with step 100, and the
		// text is rebuilt only when that value changes.
		int lastDiv = MyMath.LastDivisible((int)(minTurretTimeRemained * 1000.0f), 100);

		if (lastDiv != mLastTimer)
		{
			mLastTimer = lastDiv;
			mMinTimeText.text = GamePlayStringsPool.Instance.GetTimer(mLastTimer);
		}

		if (turretsReady != mLastTurretsReady)
		{
			mLastTurretsReady = turretsReady;
			mTurretsReadyText.text = mLastTurretsReady.ToString();
		}

		// Flashing uses the same 0.3 s blink as the other weapon panels and restarts each time
		// readiness flips.
		bool needFlashingNow = turretsReady > 0;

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
			// With no turret ready, the colour tells "all reloading" apart from "some reloaded but
			// unable to shoot", as happens when no active shells remain.
			mFillImage.color = mCenterButtonFill.color = (reloadedTurretsCount == 0) ? mZeroReloadedGunsColor : mHaveReloadedGunsColor;
		}

		mFlashTimeElapsed += Time.deltaTime;
	}

	public void SetActive(bool state)
	{
		gameObject.SetActive(state);
		mCenterButtonFill.fillAmount = mFillImage.fillAmount = 0.0f;
		mLastTurretsReady = -1;
		mLastTimer = -1;
		mNeedFlashing = false;
		mFlashTimeElapsed = 0.0f;

		// The shell changer is shown and hidden with this panel; it may already have destroyed
		// itself when the ship has no main guns.
		if (mShellsChangerController)
			mShellsChangerController.gameObject.SetActive(state);
	}

	public void OnTriggered()
	{
		if (!gameObject.activeSelf || !Init())
			return;

		Ship ship = GamePlayShipsManager.Instance.GetPlayerShip();
		ShipData shipData = ship.GetShipData();
		ShipShellsManager shellManager = ship.GetShipShellsManager();
		int optionsCount = shipData.WeaponClassOptionsCount(ShipWeaponType.MainGun);

		for (int i = 0; i < optionsCount; i ++)
		{
			int spotsCount = shipData.GetWeaponClassOptions(ShipWeaponType.MainGun, i).SpotsCount();

			for (int j = 0; j < spotsCount; j ++)
			{
				ShipWeaponSpot spot = shipData.GetWeaponClassOptions(ShipWeaponType.MainGun, i).GetSpot(j);
				// Each main-gun spot's weapon is cast to TurretInstance, which throws if it is
				// another type.
				TurretInstance turret = (TurretInstance)spot.GetCurretWeapon();

				if (turret.CanShotNow() && shellManager.GetActiveShellsCount() > 0)
				{
					// The whole active shell count is offered to the turret, but only up to its
					// EndsCount is charged: 5 active shells and 3 ends spend 3.
					int shotsNumber = shellManager.GetActiveShellsCount();

					turret.AntiShipShot(shellManager.ActiveShellType(), shotsNumber);

					int endExpendedCount = Mathf.Min(shotsNumber, turret.EndsCount());
					shellManager.SpendActiveShells(endExpendedCount);
					GameData.Instance.GetShells().SpendShells(PlayerShipsState.Instance.GetCurrentInUseShip(), shellManager.ActiveShellType(), endExpendedCount);
					// Once the active shells run out, main-gun reloading is switched off.
					if (shellManager.GetActiveShellsCount() <= 0)
					{
						shellManager.SetTurretsReloadActive(ShipWeaponType.MainGun, false);
					}

					// Only one turret fires per press.
					return;
				}
			}
		}
	}

	private bool Init()
	{
		if (mInited)
			return true;

		Ship ship = GamePlayShipsManager.Instance.GetPlayerShip();

		if (ship == null)
			return false;

		ShipData shipData = ship.GetShipData();
		int optionsCount = shipData.WeaponClassOptionsCount(ShipWeaponType.MainGun);

		mTurrets = new List<TurretInstance>();

		for (int i = 0; i < optionsCount; i++)
		{
			int spotsCount = shipData.GetWeaponClassOptions(ShipWeaponType.MainGun, i).SpotsCount();

			for (int j = 0; j < spotsCount; j++)
			{
				// Same option and spot order as in OnTriggered, so both walk the turrets
				// identically.
				mTurrets.Add((TurretInstance)shipData.GetWeaponClassOptions(ShipWeaponType.MainGun, i).GetSpot(j).GetCurretWeapon());
			}
		}

		mTurretsReadyText.enabled = true;
		mMinTimeText.enabled = true;

		mInited = true;
		return true;
	}
}
