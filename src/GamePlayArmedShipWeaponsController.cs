/*
 * Drives the weapon selector for armed ships: the centre slot holds the active weapon and two
 * corner buttons hold the others, and pressing a corner exchanges its weapon with the centre.
 * UpdateStates then refreshes the corner icons and enables only the state panel matching the
 * centre weapon. A static Instance is set in Awake and cleared in Start when the ship in use is an
 * aircraft carrier, whose selector object is destroyed instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayArmedShipWeaponsController : MonoBehaviour {
    static private GamePlayArmedShipWeaponsController sInstance = null;

    [SerializeField]
    private GameObject mContent = null;
    [SerializeField]
    private Sprite mMainGunsSprite = null;
    [SerializeField]
    private Sprite mTorpedoesSprite = null;
    [SerializeField]
    private Sprite mInterceptorSprite = null;
    [SerializeField]
    private Image mTopLeftIcon = null;
    [SerializeField]
    private Image mBottomLeftIcon = null;

    [SerializeField]
    private GamePlayArmedShipWeaponsControllerMainGunsState mMainGunsState = null;
    [SerializeField]
    private GamePlayArmedShipWeaponsControllerTorpedoesState mTorpedoesState = null;
    [SerializeField]
    private GamePlayArmedShipWeaponsControllerInterceptorsState mInterceptorsState = null;

    [SerializeField]
    private AudioSource mAudioSource = null;

    /// <summary>
    /// Starting layout: main guns active, torpedoes top-left, interceptors bottom-left.
    /// </summary>
    private GamePlayArmedShipActiveWeapon mCenterWeapon = GamePlayArmedShipActiveWeapon.MainGuns;
    private GamePlayArmedShipActiveWeapon mTopLeftWeapon = GamePlayArmedShipActiveWeapon.Torpedoes;
    private GamePlayArmedShipActiveWeapon mBottomLeftWeapon = GamePlayArmedShipActiveWeapon.Interceptors;

    /// <summary>
    /// Null before Awake and after Start has destroyed the selector for a carrier, so callers must
    /// check it.
    /// </summary>
    public static GamePlayArmedShipWeaponsController Instance {
        get { return sInstance; }
    }

    private void Awake() {
        sInstance = this;
    }

    private void Start() {
        string inUseShip = PlayerShipsState.Instance.GetCurrentInUseShip();
        ShipData sd = ShipsData.Instance.GetShipData(inUseShip);
        if(sd.GetShipType() != ShipType.AircraftCarrier) {
            mContent.SetActive(true);
            UpdateStates();
        } else {
            Destroy(gameObject);
            sInstance = null;
        }
    }

    public GamePlayArmedShipActiveWeapon GetActiveWeapon() {
        return mCenterWeapon;
    }

    public void OnTopLeftButtonTriggered() {
        // Trades the corner slot with the centre, then refreshes icons and panels so both reflect
        // the new layout.
        Utils.Swap(ref mTopLeftWeapon, ref mCenterWeapon);
        UpdateStates();
    }

    public void OnBottomLeftButtonTriggered() {
        Utils.Swap(ref mBottomLeftWeapon, ref mCenterWeapon);
        UpdateStates();
    }

    public AudioSource GetAudioSource() {
        return mAudioSource;
    }

    private void UpdateStates() {
        mTopLeftIcon.sprite = GetSprite(mTopLeftWeapon);
        mBottomLeftIcon.sprite = GetSprite(mBottomLeftWeapon);

        // Each panel is enabled only when its weapon is the centre one.
        mMainGunsState.SetActive(mCenterWeapon == GamePlayArmedShipActiveWeapon.MainGuns);
        mTorpedoesState.SetActive(mCenterWeapon == GamePlayArmedShipActiveWeapon.Torpedoes);
        mInterceptorsState.SetActive(mCenterWeapon == GamePlayArmedShipActiveWeapon.Interceptors);
    }

    private Sprite GetSprite(GamePlayArmedShipActiveWeapon weapon) {
        if(weapon == GamePlayArmedShipActiveWeapon.MainGuns) {
            return mMainGunsSprite;
        } else if(weapon == GamePlayArmedShipActiveWeapon.Torpedoes) {
            return mTorpedoesSprite;
        } else if(weapon == GamePlayArmedShipActiveWeapon.Interceptors) {
            return mInterceptorSprite;
        } else {
            CSLog.ThrowException("Unknown weapon:" + weapon);
            // The compiler requires a return value after the call, even though the branch reports
            // an unknown weapon.
            return null;
        }
    }
}
