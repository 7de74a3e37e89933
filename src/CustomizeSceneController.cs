/*
 * Sets up the ship customization scene and steers the menu camera. Awake loads the menu
 * environment, instantiates the ship in use and hands over the camera override transform. Update
 * then points the camera focus at the ship's flag or signal customization object, matching the
 * selected specification button. It also handles Escape as Back when no popups are open. The
 * stored button is replaced through OnSpecificationTriggered and read by other components through
 * GetCurrentSpecificationButton.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CustomizeSceneController : MonoBehaviour {
    [SerializeField] private CustomizeSpecificationButton mSpecificationButton;
    [SerializeField] private UnityEngine.Transform mOverrideCameraTransform;

    private void Awake() {
        MenuEvironmentContent.Load();

        // The ship is instantiated here so that GetCurrentShip in Update has a ship to return.
        MenuShipController.Instance.InstantiateCurrentInUseShip();
        MenuShipController.Instance.mOverrideCameraTransform = mOverrideCameraTransform;
    }

    private void Update() {
        Ship ship = MenuShipController.Instance.GetCurrentShip();
        // shipData is read only when a ship is present.
        ShipData shipData = ship != null ? ship.GetShipData() : null;

        // Focus is only updated while a ship exists. With no ship, the previous focus point is
        // left as it was.
        if (ship != null) {
            Transform focusTransform = null;
            switch (mSpecificationButton.GetSpecificationType()) {
            case ShipCustomizationType.Flags:
                ShipFlagCustomization flags = shipData.GetShipFlagCustomization();
                focusTransform = flags.transform;
                break;
            case ShipCustomizationType.Signals:
                ShipSignalCustomization signals = shipData.GetShipSignalCustomization();
                focusTransform = signals.transform;
                break;
            default:
                // Camouflage and every other type clear the focus point.
                focusTransform = null;
                break;
            }
            MenuShipController.Instance.mCameraFocusPoint = focusTransform;
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            // While any popup is open, Escape does not leave the scene.
            if (PopupsManager.Instance.ActivePopups() == 0) {
                OnBackTriggered();
            }
        }
    }

    public void OnSpecificationTriggered(CustomizeSpecificationButton button) {
        // Player weapons are re-instantiated on the current ship each time a specification is
        // chosen, before the new button is stored.
        Ships.Instance.InstantiatePlayerWeapons(MenuShipController.Instance.GetCurrentShip());
        mSpecificationButton = button;
    }

    public void OnBackTriggered() {
        // Back pops this scene off the scene stack instead of loading a named scene.
        MySceneManager.PopScene();
    }

    public CustomizeSpecificationButton GetCurrentSpecificationButton() {
        return mSpecificationButton;
    }
}
