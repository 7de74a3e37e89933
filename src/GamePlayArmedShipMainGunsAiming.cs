/*
 * Drives the main-gun reticle and aims the player ship's main guns. ManualUpdate first builds one
 * marker per main-gun turret through Init. It then projects the world camera's view onto the water
 * plane to get an aiming point and aims the guns there, even when another weapon is active. Only
 * with main guns active does it go on to update the no-ammo warning, reticle position, turret
 * markers, aimed-color flicker and range horizon lines. Update only sets the canvas alpha, and
 * GetLastAimingPoint returns the point stored by the latest ManualUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayArmedShipMainGunsAiming : MonoBehaviour {

    [SerializeField] RectTransform mContent;
    [SerializeField] GameObject mWarningWindow;
    [SerializeField] Text mWarningText;
    [SerializeField] Image mAim;
    [SerializeField] Image mLeftHorizonLine;
    [SerializeField] Image mRightHorizonLine;
    [SerializeField] Color mAimedColor;
    [SerializeField] Color mDefaultColor;
    [SerializeField] GamePlayArmedShipTurretAim mTurretAimPrefab;

    RectTransform mRectTransform;
    CanvasGroup mCanvasGroup;

    bool mInited;

    /// <summary>
    /// Zero until the first CalculateAimingPoint; set on each ManualUpdate that gets past the alive
    /// and battle checks.
    /// </summary>
    Vector3 mAimingPoint;

    System.Collections.Generic.List<GamePlayArmedShipTurretAim> mTurretAims;
    // Shot triggering variables.
    bool mCanShot;
    /// <summary>
    /// mCanShot is true while some turret marker reports aimed. This timer counts from the moment
    /// it became true and drives the flicker below.
    /// </summary>
    float mTimeElapsedSinceCanShot;

    Camera mWorldCamera;

    void Awake() {
        mRectTransform = GetComponent<RectTransform>();
        mCanvasGroup = GetComponent<CanvasGroup>();
        // Cached once, so GamePlayGlobalData.Instance must already exist when this Awake runs.
        mWorldCamera = GamePlayGlobalData.Instance.GetWorldCamera();
    }
    void Start() {
        mWarningText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("NoShellsWarningMessage").ToUpper();

    }

    public Vector3 GetLastAimingPoint() {
        return mAimingPoint;
    }

    public void Update() {
        float targetAlpha = GamePlayArmedShipWeaponsController.Instance.GetActiveWeapon() == GamePlayArmedShipActiveWeapon.MainGuns ? 1 : 0;
        if (mCanvasGroup.alpha != targetAlpha)
            mCanvasGroup.alpha = targetAlpha;
    }

    public void ManualUpdate() {
        if (Init() == false)
            return;
        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        // Kill the update if no need.
        if (playerShip.GetState() == ShipState.Dead || GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState()) == false)
            return;
        // Calculate aiming vector and aiming it with ship weapon.
        CalculateAimingPoint();
        // Comes before the weapon check below, so the guns keep tracking the camera's aiming point
        // while torpedoes or interceptors are selected.
        playerShip.GetShipData().AimMainGuns(mAimingPoint, false);
        if (GamePlayArmedShipWeaponsController.Instance.GetActiveWeapon() != GamePlayArmedShipActiveWeapon.MainGuns)
            return;
        // Draw ammogauge.
        bool noAmmo = playerShip.GetShipShellsManager().GetActiveShellsCount() <= 0;
        // The warning and the reticle content are always toggled opposite to each other.
        // activeSelf is compared first to avoid redundant SetActive calls.
        if (mWarningWindow.activeSelf != noAmmo)
            mWarningWindow.SetActive(noAmmo);
        if (mContent.gameObject.activeSelf == noAmmo)
            mContent.gameObject.SetActive(noAmmo == false);
        if (noAmmo)
            return;
        Vector3 viewPortpoint = mWorldCamera.WorldToViewportPoint(mAimingPoint);
        // Maps viewport 0..1 to an offset from the rect's center. For example, width 1920 and x
        // 0.75 give 0.75*1920 - 960 = 480.
        mContent.anchoredPosition = new Vector2(viewPortpoint.x * mRectTransform.rect.width - mRectTransform.rect.width * 0.5f, viewPortpoint.y * mRectTransform.rect.height - mRectTransform.rect.height * 0.5f);
        // Check turrets aiming.
        if (mTurretAims.Count > 0) {
            // Each marker gets 60% of the rect width as its radius, e.g. 600 for a width of 1000.
            float circleRadius = mRectTransform.rect.width;
            int priorityTurretIndex = 0;
            int targetTurretIndex = -1;
            for (int i = 0; i < mTurretAims.Count; i++) {
                mTurretAims[i].ManualUpdate(circleRadius * 0.6f);
                // Tracks the marker with the highest sibling index, which UI draws on top.
                if (i > 0 && mTurretAims[i].transform.GetSiblingIndex() > mTurretAims[priorityTurretIndex].transform.GetSiblingIndex())
                    priorityTurretIndex = i;
                // Records the first aimed marker in list order.
                if (targetTurretIndex == -1 && mTurretAims[i].IsAimed())
                    targetTurretIndex = i;
            }
            // If the top-drawn marker is not aimed but another one is, that aimed marker is moved
            // to draw above the rest.
            if (targetTurretIndex > -1 && mTurretAims[priorityTurretIndex].IsAimed() == false)
                mTurretAims[targetTurretIndex].transform.SetAsLastSibling();
            // Only the rising edge resets the timer. With no turret markers this block is skipped
            // and mCanShot keeps its value.
            if (targetTurretIndex > -1 && mCanShot == false) {
                mCanShot = true;
                mTimeElapsedSinceCanShot = 0f;
            } else if (targetTurretIndex == -1 && mCanShot) {
                mCanShot = false;
            }
        }
        // Sprite changing.
        Color color = Color.black;
        if (mCanShot) {
            mTimeElapsedSinceCanShot += Time.deltaTime;
            // The flicker lasts 0.2 s: at param 1 or more the color stays aimed. Before that, the
            // eased value times 3 is rounded, and even results show the default color while odd
            // ones show the aimed color.
            float param = mTimeElapsedSinceCanShot / 0.2f;
            if (param >= 1f)
                color = mAimedColor;
            else {
                color = Mathf.RoundToInt(Easing.Quadratic.In(param) * 3) % 2 == 0 ? mDefaultColor : mAimedColor;
            }
        } else {
            color = mDefaultColor;
        }
        // Each graphic is written only when its color differs, so unchanged frames do not touch
        // it.
        if (mAim.color != color)
            mAim.color = color;
        if (mLeftHorizonLine.color != color)
            mLeftHorizonLine.color = color;
        if (mRightHorizonLine.color != color)
            mRightHorizonLine.color = color;
        // Horizon lines.
        float distance = Vector3.Distance(playerShip.transform.position, mAimingPoint);
        // 5000 is the same range cap used in CalculateAimingPoint, so the lines fill as the aim
        // nears maximum range. Eased values below 0.1 are zeroed, hiding the lines for close
        // shots.
        float percent = Easing.Cubic.In(distance / 5000f);
        if (percent < 0.1) percent = 0;
        if (mLeftHorizonLine.fillAmount != percent)
            mLeftHorizonLine.fillAmount = percent;
        if (mRightHorizonLine.fillAmount != percent)
            mRightHorizonLine.fillAmount = percent;
    }

    void CalculateAimingPoint() {
        Ship ship = GamePlayShipsManager.Instance.GetPlayerShip();
        Vector3 shipPosition = ship.transform.position;
        // Scales the ship's bounds extents by 8 across, 0 vertically and 5 lengthwise. Extents
        // (10, 5, 60) give an ellipse of (80, 0, 300) around the ship that the aim is pushed out
        // of.
        Vector3 cameraAimingLimit = Vector3.Scale(ship.GetBounds().extents, new Vector3(8f, 0f, 5f));
        Transform cameraTransform = mWorldCamera.transform;
        Vector3 cameraPosition = cameraTransform.position;
        Vector3 cameraForward = cameraTransform.forward;

        // Both positions are dropped to y = 0 so that all distances are measured on the water
        // plane.
        Vector3 shipPositionOnPlane = Vector3.Scale(shipPosition, new Vector3(1, 0, 1));
        Vector3 cameraPositionOnPlane = Vector3.Scale(cameraPosition, new Vector3(1, 0, 1));

        // Prevent a division by zero
        if (cameraForward.y >= 0) cameraForward.y = -0.001f;

        // Pretendent A.
        Vector3 aimingPoint = cameraPosition + cameraForward * (cameraPosition.y / -cameraForward.y);
        // The camera ray meets y = 0 after cameraPosition.y / -forward.y units. Camera height 50
        // with forward.y -0.1 gives 500 units. The clamped -0.001 puts the hit 1000 times the
        // height away, which the range cap below then cuts.
        aimingPoint.y = 0;
        // If this point is out of range sphere - we should cut it.
        if (Vector3.Distance(shipPositionOnPlane, aimingPoint) > 5000f) {
            // Sphere: |x - c|^2 = r^2, Line: P = dt + l
            Vector3 d = aimingPoint - cameraPositionOnPlane;
            Vector3 f = cameraPositionOnPlane - shipPositionOnPlane;
            float a = Vector3.Dot(d, d);
            float b = 2 * Vector3.Dot(f, d);
            float c = Vector3.Dot(f, f) - 5000f * 5000f;
            float D = b * b - 4 * a * c;
            // With the camera's ground point inside the circle, c is negative, so D is positive
            // and the + root gives the forward crossing with t between 0 and 1.
            float t = (-b + Mathf.Sqrt(D)) / (2 * a);
            aimingPoint = cameraPositionOnPlane + d * t;
        } else {
            // Builds a yaw-only frame at the ship. Stretching x by z/x turns the aiming ellipse
            // into a circle of radius z: with limits (80, 0, 300) the ratio is 3.75, so local x 40
            // becomes 150.
            Matrix4x4 shipToWorld = new Matrix4x4();
            shipToWorld.SetTRS(shipPositionOnPlane, Quaternion.Euler(0, ship.transform.eulerAngles.y, 0), Vector3.one);
            Matrix4x4 worldToShip = shipToWorld.inverse;
            float aspectRatio = cameraAimingLimit.z / cameraAimingLimit.x;
            Vector3 pointInShipSpace = worldToShip.MultiplyPoint(aimingPoint);
            pointInShipSpace.x *= aspectRatio;
            // Points inside the ellipse are pushed out to its edge, along the camera's heading.
            if (pointInShipSpace.magnitude < cameraAimingLimit.z) {
                cameraForward.y = -0.00001f;
                // A nearly flat forward still lands exactly on y = 0, about 100000 times the
                // camera height ahead, and so gives a far point in the camera's horizontal
                // direction.
                Vector3 cameraPositionOnPlane2 = cameraPosition + cameraForward * (cameraPosition.y / -cameraForward.y);
                Vector3 d = worldToShip.MultiplyPoint(cameraPositionOnPlane2);
                d.x *= aspectRatio;
                Vector3 f = d - pointInShipSpace;
                float a = Vector3.Dot(f, f);
                float b = 2 * Vector3.Dot(f, pointInShipSpace);
                float c = Vector3.Dot(pointInShipSpace, pointInShipSpace) - cameraAimingLimit.z * cameraAimingLimit.z;
                float D = b * b - 4 * a * c;
                // c is negative because the point lies inside the circle, so the + root is the
                // positive step to the edge. The edge point is then un-stretched and moved back to
                // world space.
                float t = (-b + Mathf.Sqrt(D)) / (2 * a);
                Vector3 dnewInShipSpace = pointInShipSpace + f * t;
                dnewInShipSpace.x /= aspectRatio;
                aimingPoint = shipToWorld.MultiplyPoint(dnewInShipSpace);
            }
        }

        mAimingPoint = aimingPoint;
    }

    bool Init() {
        if (mInited)
            return true;
        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        // Returns false until a player ship exists, so ManualUpdate does nothing until then.
        if (playerShip == null)
            return false;
        ShipData shipData = playerShip.GetShipData();
        mTurretAims = new System.Collections.Generic.List<GamePlayArmedShipTurretAim>();
        {
            int weaponClassOptionsCount = shipData.WeaponClassOptionsCount(ShipWeaponType.MainGun);
            for (int i = 0; i < weaponClassOptionsCount; i++) {
                ShipWeaponClassOptions classWeaponOptions = shipData.GetWeaponClassOptions(ShipWeaponType.MainGun, i);
                for (int j = 0; j < classWeaponOptions.SpotsCount(); j++) {
                    GamePlayArmedShipTurretAim turretAim = Instantiate<GamePlayArmedShipTurretAim>(mTurretAimPrefab);
                    // Passing false keeps the prefab's local layout under mContent.
                    turretAim.transform.SetParent(mContent.transform, false);
                    turretAim.SetTurretToFollow((TurretInstance)shipData.GetWeaponClassOptions(ShipWeaponType.MainGun, i).GetSpot(j).GetCurretWeapon());
                    mTurretAims.Add(turretAim);
                }
            }
        }
        // The template is destroyed after cloning, so the body must not run twice; mInited ensures
        // it does not.
        DestroyImmediate(mTurretAimPrefab.gameObject);

        mInited = true;
        return true;
    }
}
