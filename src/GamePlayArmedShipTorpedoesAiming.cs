/*
 * Drives torpedo aiming and firing for the player ship, and exposes a static Instance set in
 * Awake. ManualUpdate runs only while torpedoes are active and the ship is alive in an ongoing
 * battle. It checks launchers and rounds and reports problems through SetWarning. Otherwise it has
 * SelectLauncher pick a launcher on the camera's side, orients mTorpedoAimHelper at that launcher
 * with an enemy lead angle from GetAimPredictionAngle, and places the distance and time readouts.
 * OnThrowTriggered fires mLauncher, the launcher picked by the latest ManualUpdate, at the
 * camera's yaw. Side is 1 for right and -1 for left.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayArmedShipTorpedoesAiming : MonoBehaviour {

    /// <summary>
    /// Upper bound for the distance returned by CalculateLookingDistance.
    /// </summary>
    public const int sTorpedoRange = 3000;

    /// <summary>
    /// Assigned in Awake, so the most recent instance to wake is the one returned.
    /// </summary>
    static GamePlayArmedShipTorpedoesAiming sInstance;

    [SerializeField] GamePlayArmedShipTorpedoAimHelper mTorpedoAimHelper;
    [SerializeField] RectTransform mContent;
    [SerializeField] GameObject mWarningWindow;
    [SerializeField] Text mWarningText;
    [SerializeField] Image mLeftHorizonLine;
    [SerializeField] Image mRightHorizonLine;
    [SerializeField] Text mTime;
    [SerializeField] Text mDistance;
    [SerializeField] Color mValidColor;
    [SerializeField] Color mInvalidColor;
    [SerializeField] AudioClip mTorpedoThrowSound;

    bool mInited;

    RectTransform mRectTransform;
    CanvasGroup mCanvasGroup;

    enum Warning { NoWarning, ShipHaveNoLaunchers, NoLaunchersOnThisSide, NoTorpedoesLeft }

    System.Collections.Generic.List<TorpedoInstance> mLaunchers;
    /// <summary>
    /// Null until the first SelectLauncher; OnThrowTriggered checks it before use.
    /// </summary>
    TorpedoInstance mLauncher;

    int mLastDistance;
    /// <summary>
    /// mLastDistance and mLastDelay cache the shown values so the texts are rebuilt only on change.
    /// Both start at 0, so a first value of 0 leaves the text as authored.
    /// </summary>
    int mLastDelay;
    Warning mLastWarning;

    // Global.
    Camera mWorldCamera;

    public static GamePlayArmedShipTorpedoesAiming Instance {
        get { return sInstance; }
    }
    void Awake() {
        sInstance = this;
        mRectTransform = GetComponent<RectTransform>();
        mCanvasGroup = GetComponent<CanvasGroup>();
        mWorldCamera = GamePlayGlobalData.Instance.GetWorldCamera();
    }
    void Start() {
        string shipName = PlayerShipsState.Instance.GetCurrentInUseShip();
        ShipData shipData = ShipsData.Instance.GetShipData(shipName);
        // The helper stays hidden until a valid aim exists. For aircraft carriers its object is
        // destroyed.
        mTorpedoAimHelper.gameObject.SetActive(false);
        if (shipData.GetShipType() == ShipType.AircraftCarrier)
            Destroy(mTorpedoAimHelper.gameObject, 0f);
    }

    public void Update() {
        float targetAlpha = GamePlayArmedShipWeaponsController.Instance.GetActiveWeapon() == GamePlayArmedShipActiveWeapon.Torpedoes ? 1 : 0;
        if (mCanvasGroup.alpha != targetAlpha)
            mCanvasGroup.alpha = targetAlpha;
    }

    public void ManualUpdate() {
        // Short-circuit means Init first runs only once torpedoes become the active weapon, so
        // mLaunchers stays null until then.
        if (GamePlayArmedShipWeaponsController.Instance.GetActiveWeapon() != GamePlayArmedShipActiveWeapon.Torpedoes || Init() == false) {
            if (mTorpedoAimHelper.gameObject.activeSelf)
                mTorpedoAimHelper.gameObject.SetActive(false);
            return;
        }
        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        // Kill the update if no need.
        if (playerShip.GetState() == ShipState.Dead || GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState()) == false) {
            if (mTorpedoAimHelper.gameObject.activeSelf)
                mTorpedoAimHelper.gameObject.SetActive(false);
            return;
        }
        // Check has torpedo launchers and are there any rounds left.
        if (mLaunchers.Count == 0) {
            SetWarning(Warning.ShipHaveNoLaunchers);
            if (mTorpedoAimHelper.gameObject.activeSelf)
                mTorpedoAimHelper.gameObject.SetActive(false);
            return;
        } else if (GetRoundsLeft() == 0) {
            SetWarning(Warning.NoTorpedoesLeft);
            if (mTorpedoAimHelper.gameObject.activeSelf)
                mTorpedoAimHelper.gameObject.SetActive(false);
            return;
        }
        // Check if there is torpedo launchers on aiming side.
        int side = GetCurrentSide();
        // A side whose launchers hold no rounds also gets this warning.
        if (GetGetRoundsLeftPerSide(side) == 0) {
            SetWarning(Warning.NoLaunchersOnThisSide);
            if (mTorpedoAimHelper.gameObject.activeSelf)
                mTorpedoAimHelper.gameObject.SetActive(false);
            return;
        } else
            SetWarning(Warning.NoWarning);

        // Get the launcher for aiming.
        float currentAngle = GetCurrentAngle();
        // A signed angle from the ship's heading to the camera's yaw. Positive means the right
        // side, matching GetCurrentSide.
        float angle = MyMath.GetLookAngle(playerShip.transform.eulerAngles.y, currentAngle);
        // Rounds on this side guarantee at least one launcher passes IsValidSide, so the last pass
        // of SelectLauncher always leaves mLauncher set here.
        SelectLauncher(currentAngle, side);

        TorpedoSpotActiveSide activeSide = mLauncher.GetActiveSide();
        float shipAngle = playerShip.transform.eulerAngles.y;
        float lookAngle = 0f;
        float worldRotationAngle = 0f;
        float predictionAngle = 0f;
        bool hasAimPrediction = GetAimPredictionAngle(mLauncher, side, out predictionAngle);


        // Rotates the helper to face the beam and makes both angles relative to it, so lookAngle
        // and predictionAngle equal the raw relative angle minus 90 on the right and plus 90 on
        // the left. For example, right at 120 gives a lookAngle of 30, and left at -60 gives 30.
        if (activeSide == TorpedoSpotActiveSide.All) {
            if (angle > 0) {
                worldRotationAngle = shipAngle + 90f;
                lookAngle = angle - 90f;
                predictionAngle -= 90f;
            } else {
                angle = -angle;
                worldRotationAngle = shipAngle - 90f;
                lookAngle = 90f - angle;
                predictionAngle += 90f;
            }
        } else if (activeSide == TorpedoSpotActiveSide.Left) {
            angle = -angle;
            worldRotationAngle = shipAngle - 90f;
            lookAngle = 90f - angle;
            predictionAngle += 90f;
        } else if (activeSide == TorpedoSpotActiveSide.Right) {
            worldRotationAngle = shipAngle + 90f;
            lookAngle = angle - 90f;
            predictionAngle -= 90f;
        }
        // Uses the camera yaw as the throw angle and drives both the helper state and the horizon
        // line colors.
        bool isReloaded = mLauncher.CanThrowNow(currentAngle);
        // Actual updates.
        {
            mTorpedoAimHelper.gameObject.SetActive(true);
            mTorpedoAimHelper.ManualUpdate(lookAngle, hasAimPrediction, predictionAngle, mLauncher.GetAngleRange(), playerShip.GetShipTorpedoesManager().ActiveSpreadType(), isReloaded);
            mTorpedoAimHelper.transform.rotation = Quaternion.Euler(0f, worldRotationAngle, 0f);
            // The helper sits at the launcher's position on the water plane.
            mTorpedoAimHelper.transform.position = Vector3.Scale(mLauncher.transform.position, new Vector3(1, 0, 1));

            float distance = CalculateLookingDistance();
            Vector3 waterPointInWorldSpace = mTorpedoAimHelper.GetLookingDistanceWorldPoint(distance);
            Vector3 pointInViewPort = mWorldCamera.WorldToViewportPoint(waterPointInWorldSpace);
            // The viewport is scaled to the rect size without centering. For example, (0.5, 0.5)
            // on 1920x1080 gives (960, 540).
            mContent.anchoredPosition = new Vector2(pointInViewPort.x * mRectTransform.rect.width, pointInViewPort.y * mRectTransform.rect.height);
            mLeftHorizonLine.color = mRightHorizonLine.color = isReloaded ? mValidColor : mInvalidColor;

            // The rounded distance goes through MyMath.LastDivisible with 100, and the label is
            // rebuilt only when that result changes.
            int lastDivisible = MyMath.LastDivisible(Mathf.RoundToInt(distance), 100);
            if (lastDivisible != mLastDistance) {
                mLastDistance = lastDivisible;
                mDistance.text = GamePlayStringsPool.Instance.GetDistance(mLastDistance);
            }

            // Travel time in whole seconds; 1500 units at speed 50 gives 30.
            int delay = Mathf.RoundToInt(distance / mLauncher.GetLevel().GetSpeed());
            if (delay != mLastDelay) {
                mLastDelay = delay;
                mTime.text = GamePlayStringsPool.Instance.GetWholeSecondDelay(mLastDelay);
            }
        }
    }

    /// <summary>
    /// Uses the launcher picked by the last ManualUpdate and checks it again against the current
    /// camera yaw before throwing.
    /// </summary>
    public void OnThrowTriggered() {
        if (mLauncher) {
            Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
            if (playerShip) {
                float currentAngle = GetCurrentAngle();
                if (mLauncher.CanThrowNow(currentAngle)) {
                    TorpedoSpreadType spreadType = playerShip.GetShipTorpedoesManager().ActiveSpreadType();
                    mLauncher.Throw(currentAngle, spreadType);
                    AudioSource audioSource = GamePlayArmedShipWeaponsController.Instance.GetAudioSource();
                    // The AudioSource is shared, so this pitch stays set for later sounds played
                    // through it.
                    audioSource.pitch = MyMath.GetRandomFloat(0.9f, 1f);
                    audioSource.PlayOneShot(mTorpedoThrowSound);
                }
            }
        }
    }

    public float GetCurrentAngle() {
        return mWorldCamera.transform.eulerAngles.y;
    }

    public int GetCurrentSide() {
        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        // A zero angle counts as the left side (-1).
        return MyMath.GetLookAngle(playerShip.transform.eulerAngles.y, GetCurrentAngle()) > 0 ? 1 : -1;
    }

    bool Init() {
        if (mInited)
            return true;

        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        if (playerShip == null)
            return false;
        ShipData shipData = playerShip.GetShipData();
        int weaponClassOptionsCount = shipData.WeaponClassOptionsCount(ShipWeaponType.Torpedo);
        mLaunchers = new System.Collections.Generic.List<TorpedoInstance>();
        for (int i = 0; i < weaponClassOptionsCount; i++) {
            int slotsCount = shipData.GetWeaponClassOptions(ShipWeaponType.Torpedo, i).SpotsCount();
            for (int j = 0; j < slotsCount; j++) {
                // Flattens every torpedo spot of every weapon class into one list. The cast
                // expects each spot's current weapon to be a TorpedoInstance.
                mLaunchers.Add((TorpedoInstance)shipData.GetWeaponClassOptions(ShipWeaponType.Torpedo, i).GetSpot(j).GetCurretWeapon());
            }
        }
        // Reticle content is shown only when the ship has launchers.
        mContent.gameObject.SetActive(mLaunchers.Count > 0);
        mInited = true;
        return true;
    }

    /// <summary>
    /// Four passes, each less strict: can throw now at this angle, reloaded, angle valid, then any
    /// launcher on the side. A later pass runs only if the earlier ones found nothing.
    /// </summary>
    void SelectLauncher(float angle, int side) {
        TorpedoInstance result = null;
        foreach (TorpedoInstance launcher in mLaunchers) {
            if (IsValidSide(launcher, side) && launcher.CanThrowNow(angle))
                result = SelecteBestByAngle(result, launcher);
        }
        if (result == false) {
            foreach (TorpedoInstance launcher in mLaunchers) {
                if (IsValidSide(launcher, side) && launcher.IsReloaded())
                    result = SelecteBestByAngle(result, launcher);
            }
        }
        if (result == false) {
            foreach (TorpedoInstance launcher in mLaunchers) {
                if (IsValidSide(launcher, side) && launcher.IsValidAngle(angle))
                    result = SelecteBestByAngle(result, launcher);
            }
        }
        if (result == false) {
            foreach (TorpedoInstance launcher in mLaunchers) {
                if (IsValidSide(launcher, side))
                    result = SelecteBestByAngle(result, launcher);
            }
        }
        mLauncher = result;
    }

    /// <summary>
    /// Among living enemies, finds a lead point from each one's heading, forward speed and this
    /// launcher's torpedo speed. It keeps only reachable points on the requested side and picks the
    /// enemy nearest the player ship before lead. The angle is measured from the ship's position
    /// and heading. It returns false with angle 0 when no enemy qualifies.
    /// </summary>
    bool GetAimPredictionAngle(TorpedoInstance launcher, int side, out float predictionAngle) {
        predictionAngle = 0f;
        GamePlayShipsManager shipsManager = GamePlayShipsManager.Instance;
        Ship playerShip = shipsManager.GetPlayerShip();
        Vector3 playerShipPos = playerShip.transform.position;
        Vector3 launcherPos = launcher.transform.position;
        playerShipPos.y = launcherPos.y = 0f;
        bool hasAimPrediction = false;
        float minDistance = float.MaxValue;
        for (int i = 0; i < shipsManager.EnemyTeamShipsCount(); i++) {
            Ship enemyShip = shipsManager.GetEnemyTeamShip(i);
            if (enemyShip.GetState() == ShipState.Dead)
                continue;
            Vector3 pos = enemyShip.transform.position;
            pos.y = 0f;
            float distanceFromPlayer = Vector3.Distance(playerShipPos, pos);
            pos = MyMath.GetPointToAimOnFloor(pos, enemyShip.transform.forward, enemyShip.GetShipPhysics().GetCurrentSpeed().z, launcherPos, launcher.GetLevel().GetSpeed());
            if (GamePlayTorpedoesManager.Instance.TorpedoCanReachPosition(launcherPos, pos)) {
                Quaternion q = Quaternion.LookRotation(pos - playerShipPos);
                float angleDelta = MyMath.GetLookAngle(playerShip.transform.eulerAngles.y, q.eulerAngles.y);
                // A delta of exactly 0 is accepted only for side 1.
                if ((side == 1 && angleDelta >= 0) || (side == -1 && angleDelta < 0)) {
                    if (distanceFromPlayer < minDistance) {
                        minDistance = distanceFromPlayer;
                        predictionAngle = angleDelta;
                        hasAimPrediction = true;
                    }
                }
            }
        }
        return hasAimPrediction;
    }

    int GetRoundsLeft() {
        int result = 0;
        for (int i = 0; i < mLaunchers.Count; i++)
            result += mLaunchers[i].RoundsLeft();
        return result;
    }
    /// <summary>
    /// Sums rounds only over launchers that IsValidSide accepts, so launchers active on all sides
    /// count for both.
    /// </summary>
    int GetGetRoundsLeftPerSide(int side) {
        int result = 0;
        for (int i = 0; i < mLaunchers.Count; i++)
            if (IsValidSide(mLaunchers[i], side))
                result += mLaunchers[i].RoundsLeft();
        return result;
    }
    bool IsValidSide(TorpedoInstance launcher, int side) {
        TorpedoSpotActiveSide activeSide = launcher.GetActiveSide();
        return (activeSide == TorpedoSpotActiveSide.All)
            || (activeSide == TorpedoSpotActiveSide.Left && side == -1)
            || (activeSide == TorpedoSpotActiveSide.Right && side == 1);
    }
    /// <summary>
    /// The wider angle range wins; on a tie the current one is kept, so the earliest in mLaunchers
    /// stays.
    /// </summary>
    TorpedoInstance SelecteBestByAngle(TorpedoInstance currentLauncher, TorpedoInstance newLauncher) {
        if (!currentLauncher)
            return newLauncher;
        return currentLauncher.GetAngleRange() >= newLauncher.GetAngleRange() ? currentLauncher : newLauncher;
    }

    /// <summary>
    /// Uses the same camera-ray-to-water projection as the main guns. It measures from the
    /// launcher's ground position and clamps the result to 0..3000.
    /// </summary>
    float CalculateLookingDistance() {
        Transform cameraTransform = mWorldCamera.transform;
        Vector3 cameraPosition = cameraTransform.position;
        Vector3 cameraForward = cameraTransform.forward;

        Vector3 launcherPositionInPlane = Vector3.Scale(mLauncher.transform.position, new Vector3(1, 0, 1));

        // Prevent a division by zero.
        if (cameraForward.y >= 0) cameraForward.y = -0.001f;

        // Pretendent A.
        Vector3 aimingPoint = cameraPosition + cameraForward * (cameraPosition.y / -cameraForward.y);
        aimingPoint.y = 0;

        return Mathf.Clamp(Vector3.Distance(launcherPositionInPlane, aimingPoint), 0f, sTorpedoRange);
    }

    /// <summary>
    /// Also hides the reticle content while any warning shows and restores it on NoWarning. Calls
    /// with the same state as last time return before any change.
    /// </summary>
    void SetWarning(Warning warning) {
        if (warning == mLastWarning)
            return;
        mLastWarning = warning;
        if (warning == Warning.NoWarning) {
            mWarningWindow.SetActive(false);
            mContent.gameObject.SetActive(true);
            return;
        }
        if (warning == Warning.ShipHaveNoLaunchers) {
            string curShipName = PlayerShipsState.Instance.GetCurrentInUseShip();
            ShipData curShipData = ShipsData.Instance.GetShipData(curShipName);
            string warningBody = SmartLocalization.LanguageManager.Instance.GetTextValue("HasNoTorpedoLaunchers");
            mWarningText.text = string.Format("<color=#EEEEEEFF>{0}</color> {1}", curShipData.GetTranslatedFullName(), warningBody).ToUpper();
        } else if (warning == Warning.NoLaunchersOnThisSide)
            mWarningText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("NoAvailableLaunchersOnThisSide").ToUpper();
        else if (warning == Warning.NoTorpedoesLeft)
            mWarningText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("NoTorpedoesLeft").ToUpper();
        else
            CSLog.ThrowException("Wrong warning:" + (int)warning);
        mWarningWindow.SetActive(true);
        mContent.gameObject.SetActive(false);
    }

}
