/*
 * Drives the aircraft-carrier weapons panel, which has two modes. In Idle it shows reload
 * progress, ready and available plane counts, timers and zoom buttons. In Placing the player picks
 * torpedoes or bombs, sets up to sMaxWaypoints waypoints on GamePlayAircraftCarrierRoutes and
 * launches a plane along the current route. Update polls the player ship's
 * CarrierWarplanesManager, which Init fetches lazily, and rewrites texts only when a value
 * changes. The public On* handlers switch mode, and UpdateUI then toggles the matching widget
 * sets.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GamePlayAircraftCarrierShipWeaponsController : MonoBehaviour {

	public const int sMaxWaypoints = 3;

	static GamePlayAircraftCarrierShipWeaponsController sInstance;
	public static GamePlayAircraftCarrierShipWeaponsController Instance { get{return sInstance;} }
	
	[SerializeField] GameObject mContent;

	[SerializeField] GameObject mIdleBg;
	[SerializeField] GameObject mPlacingBg;
	[SerializeField] GameObject mZoomingBg;
	[SerializeField] GameObject mPlacingCancelBg;

	[SerializeField] GameObject mIdleState;
	[SerializeField] GameObject mPlacingState;

	[SerializeField] GameObject mZoomingIcons;
	[SerializeField] GameObject mPlacingCancelIcon;

	[SerializeField] GameObject mZoomInButton;
	[SerializeField] GameObject mZoomOutButton;
	[SerializeField] GameObject mPlacingCancelButton;
	[SerializeField] GameObject mSetWaypointButton;
	[SerializeField] Button mFinalizeButton;

	[SerializeField] Image mIdleHexFill;
	[SerializeField] Text mIdleAircraftsReady;
	[SerializeField] Text mIdleTimer;
	[SerializeField] Text mIdleTotalTimer;
	[SerializeField] Text mIdleAircraftsInAir;

	[SerializeField] GameObject mTorpedoesIcon;
	[SerializeField] GameObject mBombsIcon;
	[SerializeField] Text mPlacingAircraftsReady;
	[SerializeField] Text mPlacingTimer;
	[SerializeField] Text mPlacingWaypointsCounter;

	[SerializeField] GamePlayAircraftCarrierRoutes mRoutes;

	[SerializeField] AudioSource mTakingOffSound;


	/// <summary>
	/// Only OnTorpedoesTriggered and OnBombsTriggered set Placing, and only the cancel and death
	/// handlers set Idle again.
	/// </summary>
	State mState = State.Idle;
	CarrierWarplaneTargetWeapon mSelectedWeapon;

	bool mInited = false;
	CarrierWarplanesManager mCarrierWarplanesManager;

	/// <summary>
	/// Starting at -1, which no count or timer yields, makes the first Update write every text.
	/// </summary>
	int mLastAvailable = -1;
	int mLastReady = -1;
	int mLastTimer = -1;
	int mLastTotalTimer = -1;
	int mLastInAirWarplanes = -1;

	/// <summary>
	/// Counts waypoints placed in the current Placing session and is reset whenever the mode
	/// returns to Idle.
	/// </summary>
	ObscuredInt mUsedWaypoints = 0;


	void Awake() {
		sInstance = this;
	}

	/// <summary>
	/// For ships other than carriers, the panel and its routes object are destroyed and sInstance
	/// is cleared, so callers of Instance get null afterwards.
	/// </summary>
	void Start() {
		string shipName = PlayerShipsState.Instance.GetCurrentInUseShip();
		ShipData shipData = ShipsData.Instance.GetShipData(shipName);
		
		if (shipData.GetShipType() == ShipType.AircraftCarrier) {
			mContent.SetActive(true);
			UpdateUI();
		} else {
			Destroy(mRoutes.gameObject);
			Destroy(gameObject);
			sInstance = null;
			return;
		}
		mRoutes.gameObject.SetActive(false);

		// This placeholder lasts until the first Update with a manager, since mLastAvailable and
		// mLastReady start at -1.
		mIdleAircraftsReady.text = "0<color=#56E185C8>/</color>0";
	}

	void Update() {
		// Nothing runs until the player ship exists and the manager has been fetched.
		if (!Init()) {
			return;
		}

		Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
		if (playerShip.GetState() == ShipState.Dead) {
			mRoutes.gameObject.SetActive(false);
			return;
		}

		int available = mCarrierWarplanesManager.GetAvailableCount();
		int ready = mCarrierWarplanesManager.GetReadyCount();
		if (available != mLastAvailable || ready != mLastReady) {
			// The placing label shows only the ready count, so it is rewritten only when that
			// count changes, while the idle label shows both counts.
			if (ready != mLastReady) {
				mPlacingAircraftsReady.text = ready.ToString();
			}
			mLastAvailable = available;
			mLastReady = ready;
			mIdleAircraftsReady.text = mLastReady + "<color=#56E185C8>/</color>" + mLastAvailable;
		}

		// The remaining reload time is turned into whole milliseconds before MyMath.LastDivisible
		// with 100, and the text is rebuilt only when that result changes.
		int timer = MyMath.LastDivisible((int)(mCarrierWarplanesManager.GetCurrentWarplaneReloadingRemained() * 1000), 100);
		if (timer != mLastTimer) {
			mLastTimer = timer;
			string timerStr = GamePlayStringsPool.Instance.GetTimer(mLastTimer);
			mIdleTimer.text = timerStr;
			mPlacingTimer.text = timerStr;
		}
		
		// Rounds up, so 12.3 seconds left shows as a 13-second span and reaches zero only when no
		// time remains.
		int totalTimer = Mathf.CeilToInt(mCarrierWarplanesManager.GetTotalTimeRemained());
		if (totalTimer != mLastTotalTimer) {
			mLastTotalTimer = totalTimer;
			mIdleTotalTimer.text = StringUtils.GetFormatedTimeSpan(new TimeSpan(0, 0, mLastTotalTimer));
		}

		mIdleHexFill.fillAmount = mCarrierWarplanesManager.GetCurrentWarplaneReloadingProgress();

		int inAirWarplanes = mCarrierWarplanesManager.GetInAirCount();
		if (inAirWarplanes != mLastInAirWarplanes) {
			mLastInAirWarplanes = inAirWarplanes;
			mIdleAircraftsInAir.text = mLastInAirWarplanes.ToString();
		}

		// This is refreshed every frame, even in Idle, so the button is already correct when
		// Placing shows it.
		mFinalizeButton.interactable = mCarrierWarplanesManager.CanStartPlaneNow();
		if (!GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState())) {
			mRoutes.gameObject.SetActive(false);
		}
	}

	public bool IsPlacing() {
		return mState == State.Placing;
	}

	public void OnPlayerShipDie() {
		if (mState == State.Idle) {
			return;
		}
		
		mState = State.Idle;
		mSelectedWeapon = CarrierWarplaneTargetWeapon.None;
		mUsedWaypoints = 0;

		UpdateUI();

		mRoutes.gameObject.SetActive(false);
	}

	public void OnTorpedoesTriggered() {
		// Entering Placing needs the orbiting camera and starts from cleared routes. When already
		// placing, only the weapon changes and routes and the waypoint count are kept.
		if (mState != State.Placing) {
			if (GamePlayCameraLook.Instance.GetState() != CameraState.ORBITING) {
				return;
			}

			mRoutes.Clear();
			mRoutes.gameObject.SetActive(true);
		}

		mState = State.Placing;
		mSelectedWeapon = CarrierWarplaneTargetWeapon.Torpedoes;

		UpdateUI();

		// Turn direction is set to zero before the camera switches to route placing.
		GamePlayShipsManager.Instance.GetPlayerShip().SetTurnDirection(0);
		GamePlayCameraLook.Instance.StartCarrierRoutePlacing();
		mRoutes.SetWeapon(CarrierWarplaneTargetWeapon.Torpedoes);
	}

	public void OnBombsTriggered() {
		if (mState != State.Placing) {
			if (GamePlayCameraLook.Instance.GetState() != CameraState.ORBITING) {
				return;
			}

			mRoutes.Clear();
			mRoutes.gameObject.SetActive(true);
		}

		mState = State.Placing;
		mSelectedWeapon = CarrierWarplaneTargetWeapon.Bombs;

		UpdateUI();

		GamePlayShipsManager.Instance.GetPlayerShip().SetTurnDirection(0);
		GamePlayCameraLook.Instance.StartCarrierRoutePlacing();
		mRoutes.SetWeapon(CarrierWarplaneTargetWeapon.Bombs);
	}


	public void OnFinalizeTriggered() {
		if (!Init()) {
			return;
		}

		if (mCarrierWarplanesManager.CanStartPlaneNow()) {
			// A clone of the route is handed to the manager, so the route object that placing
			// keeps editing is not the one passed in. The mode stays Placing after a launch.
			mCarrierWarplanesManager.StartWarplane(mRoutes.GetCurrentRoute().Clone(), mCarrierWarplanesManager.GetNextWarplaneID(), GamePlaySyncronizedTimer.GetTime());
			// Random pitch between 0.7 and 1.2 makes repeated take-offs sound different.
			mTakingOffSound.pitch = MyMath.GetRandomFloat(0.7f, 1.2f);
			mTakingOffSound.Play();
		}
	}

	public void OnSetWaypointTriggered() {
		// Once three waypoints are placed, further presses do nothing until the count is reset.
		if (mUsedWaypoints < GamePlayAircraftCarrierShipWeaponsController.sMaxWaypoints) {
			mUsedWaypoints++;
			mRoutes.PlaceWaypoint();
			UpdateWaypointsText();
		}
	}

	public void OnPlacingCancelTriggered() {
		mState = State.Idle;
		mSelectedWeapon = CarrierWarplaneTargetWeapon.None;
		mUsedWaypoints = 0;

		UpdateUI();

		GamePlayCameraLook.Instance.EndCarrierRoutePlacing();
		mRoutes.gameObject.SetActive(false);
	}

	/// <summary>
	/// The two branches are exact opposites: zoom controls belong to Idle, while cancel, waypoint
	/// and finalize controls and the weapon icon belong to Placing.
	/// </summary>
	void UpdateUI() {
		if (mState == State.Idle) {
			mIdleBg.SetActive(true);
			mPlacingBg.SetActive(false);
			mZoomingBg.SetActive(true);
			mPlacingCancelBg.SetActive(false);

			mIdleState.SetActive(true);
			mPlacingState.SetActive(false);

			mZoomingIcons.SetActive(true);
			mPlacingCancelIcon.SetActive(false);

			mZoomInButton.SetActive(true);
			mZoomOutButton.SetActive(true);
			mPlacingCancelButton.SetActive(false);
			mSetWaypointButton.SetActive(false);

			mFinalizeButton.gameObject.SetActive(false);
		} else if (mState == State.Placing) {
			mIdleBg.SetActive(false);
			mPlacingBg.SetActive(true);
			mZoomingBg.SetActive(false);
			mPlacingCancelBg.SetActive(true);
			
			mIdleState.SetActive(false);
			mPlacingState.SetActive(true);
			
			mZoomingIcons.SetActive(false);
			mPlacingCancelIcon.SetActive(true);
			
			mZoomInButton.SetActive(false);
			mZoomOutButton.SetActive(false);
			mPlacingCancelButton.SetActive(true);
			mSetWaypointButton.SetActive(true);
			mFinalizeButton.gameObject.SetActive(true);
			
			mTorpedoesIcon.SetActive(mSelectedWeapon == CarrierWarplaneTargetWeapon.Torpedoes);
			mBombsIcon.SetActive(mSelectedWeapon == CarrierWarplaneTargetWeapon.Bombs);
			UpdateWaypointsText();
		} else {
			// Any state outside the enum's two values is passed to CSLog.ThrowException.
			CSLog.ThrowException("Unknown state:" + mState);
		}
	}

	void UpdateWaypointsText() {
		mPlacingWaypointsCounter.text = mUsedWaypoints + "/" + GamePlayAircraftCarrierShipWeaponsController.sMaxWaypoints;
	}

	bool Init() {
		if (mInited) {
			return true;
		}

		Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
		// Uses Unity's object-to-bool conversion, which is false for null and for destroyed
		// objects.
		if (!playerShip) {
			return false;
		}

		mCarrierWarplanesManager = playerShip.GetCarrierWarplanesManager();

		mInited = true;
		return true;
	}

	enum State {
		Idle,
		Placing
	}

}
