/*
 * A button that selects one shell type for the player ship's main guns and shows how many shells
 * of that type are left. Update fades a description in after a switch and out a second later. It
 * also finds the player ship lazily, refreshes the count text only when the count changes, and
 * drives the Animator bools when the active type changes. OnTriggered switches the active type,
 * stores the choice in GameData, reloads the main guns, and plays a voice line and a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayShellsChangerButton : MonoBehaviour {
    [SerializeField]
    private ShellType mShellType;
    [SerializeField]
    private Text mShellsCountText;
    [SerializeField]
    private CanvasGroup mDescription;
    [SerializeField]
    private AudioClip mChangeSound;

    private Animator mAnimator;
    private Ship mShip;
    private ShellType mLastActiveShellType = ShellType.ArmorPiercing;
    private int mLastShellsCount = -1;
    /// <summary>
    /// Starts far in the past, so at startup t is large and the description stays fully
    /// transparent.
    /// </summary>
    private float mLastChangeTime = -100;

	void Start () {
        mAnimator = GetComponent<Animator>();
        mDescription.alpha = 0.0f;
	}
	
	void Update () {
        // The description fades in over 0.3 seconds and stays unchanged until 1 second. It then
        // fades out over the next 0.5 seconds. For example, at t = 1.25 the alpha is 1 minus
        // Cubic.Out(0.5).
        float t = Time.time - mLastChangeTime;
        if (t < 0.3f) {
            mDescription.alpha = Easing.Cubic.In(t / 0.3f);
        } else if (t > 1f) {
            t -= 1;
            if (t < 0.5f)
                mDescription.alpha = 1 - Easing.Cubic.Out(t / 0.5f);
            else
                mDescription.alpha = 0;
        }
	
        if (!mShip){
            mShip = GamePlayShipsManager.Instance.GetPlayerShip();
            if (!mShip)
                return;
            mLastActiveShellType = mShip.GetShipShellsManager().ActiveShellType();
            // On the first frame the ship is found, this sets the button for the already active
            // type to not maximized.
            if (mLastActiveShellType == mShellType)
            {
                mAnimator.SetBool("isMaximized", false);
                mAnimator.SetBool("wasChanged", true);
            }

        }

        int currentShellsCount = (mShip.GetShipShellsManager().GetShellsCount(mShellType));
        if (currentShellsCount != mLastShellsCount) {
            mLastShellsCount = currentShellsCount;
            mShellsCountText.text = StringUtils.GetFormatedInt(currentShellsCount);
        }

        ShellType currentActiveShellType = mShip.GetShipShellsManager().ActiveShellType();
        // When the active type changes, every button updates: only the one for the newly active
        // type is set to not maximized.
        if (currentActiveShellType != mLastActiveShellType) {
            mLastActiveShellType = currentActiveShellType;
            if (mLastActiveShellType == mShellType) {
                mAnimator.SetBool("isMaximized", false);
                mAnimator.SetBool("wasChanged", true);
            } else {
                mAnimator.SetBool("isMaximized", true);
                mAnimator.SetBool("wasChanged", true);
            }
        }
	}

    public void OnTriggered() {
        if (!mShip)
            return;

        ShipShellsManager shells = mShip.GetShipShellsManager();
        ShellType currentActiveShellType = shells.ActiveShellType();
        if (currentActiveShellType != mShellType) {
            // The choice is stored per ship name before the shell manager itself is switched.
            GameData.Instance.GetShells().SetActiveShellType(mShip.GetName(), mShellType);
            shells.SetActiveShellType(mShellType);
            shells.ReloadTurrets(ShipWeaponType.MainGun);
            // Main gun reloading stays active only if the new type still has shells.
            shells.SetTurretsReloadActive(ShipWeaponType.MainGun, shells.GetActiveShellsCount() > 0);

            if (mShellType == ShellType.ArmorPiercing) {
                GamePlayVoiceManager.Instance.OnArmorPiercingShells();
            } else if (mShellType == ShellType.HiExplosive) {
                GamePlayVoiceManager.Instance.OnHighExplosiveShells();
            }

            mLastChangeTime = Time.time;
            Sound2DManager.Instance.PlaySFX(mChangeSound);
        }
    }
}
