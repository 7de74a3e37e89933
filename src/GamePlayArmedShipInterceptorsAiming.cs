/*
 * Shows a warning about the player ship's interceptors, only while interceptors are the active
 * weapon. Update sets the canvas group fully visible or hidden every frame, based on the active
 * weapon. ManualUpdate is not a Unity message, so it runs only when a caller invokes it. It picks
 * one of three warning states from the player ship's interceptor manager and passes it to
 * SetWarning. mLastWarning is the state the two methods share, so the text is rebuilt only when
 * the state changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayArmedShipInterceptorsAiming : MonoBehaviour {

    [SerializeField] GameObject mWarningWindow;
    [SerializeField] Text mWarningText;

    CanvasGroup mCanvasGroup;

    enum Warning { NoWarning, ShipHaveNoInterceptors, NoInterceptorsLeft }

    /// <summary>
    /// Starts as NoWarning, the enum's default, so a first NoWarning call changes nothing and the
    /// window keeps its scene state.
    /// </summary>
    Warning mLastWarning;

    void Awake() {
        mCanvasGroup = GetComponent<CanvasGroup>();
    }

    public void Update() {
        // Alpha jumps between 0 and 1 with no fade; comparing first avoids writing the same value
        // every frame.
        float targetAlpha = GamePlayArmedShipWeaponsController.Instance.GetActiveWeapon() == GamePlayArmedShipActiveWeapon.Interceptors ? 1 : 0;
        if (mCanvasGroup.alpha != targetAlpha)
            mCanvasGroup.alpha = targetAlpha;
    }

    public void ManualUpdate() {
        if (GamePlayArmedShipWeaponsController.Instance.GetActiveWeapon() != GamePlayArmedShipActiveWeapon.Interceptors)
            return;
        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        // Kill the update if no need.
        if (playerShip.GetState() == ShipState.Dead || GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState()) == false)
            return;
        
        InterceptorWarplanesManager interceptorManager = playerShip.GetInterceptorWarplanesManager();
        // Check has interceptors and are there any left.
        if (interceptorManager == false) {
            SetWarning(Warning.ShipHaveNoInterceptors);
        } else if (interceptorManager.GetInterceptorsLeft() == 0) {
            SetWarning(Warning.NoInterceptorsLeft);
        } else
            SetWarning(Warning.NoWarning);
    }

    void SetWarning(Warning warning) {
        // Repeated states return here, so localization lookup and string formatting run only on a
        // change.
        if (warning == mLastWarning)
            return;
        mLastWarning = warning;
        if (warning == Warning.NoWarning) {
            mWarningWindow.SetActive(false);
            return;
        }
        if (warning == Warning.ShipHaveNoInterceptors) {
            string curShipName = PlayerShipsState.Instance.GetCurrentInUseShip();
            ShipData curShipData = ShipsData.Instance.GetShipData(curShipName);
            string warningBody = SmartLocalization.LanguageManager.Instance.GetTextValue("HasNoInterceptors");
            // The ship name is wrapped in a rich-text color tag before the whole string is
            // upper-cased.
            mWarningText.text = string.Format("<color=#EEEEEEFF>{0}</color> {1}", curShipData.GetTranslatedFullName(), warningBody).ToUpper();
        } else if (warning == Warning.NoInterceptorsLeft)
            mWarningText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("NoInterceptorsLeft").ToUpper();
        else
            CSLog.ThrowException("Wrong warning:" + (int)warning);
        mWarningWindow.SetActive(true);
    }

}
