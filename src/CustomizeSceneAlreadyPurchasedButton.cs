/*
 * Each frame, shows mContent only when the scroller has a selected option, a current ship exists,
 * and that option is purchased for the ship's name; in every other case it is hidden.
 */
using SmartLocalization;
using UnityEngine;

public class CustomizeSceneAlreadyPurchasedButton : MonoBehaviour {
    [SerializeField]
    private GameObject                  mContent;
    [SerializeField]
    private CustomizeSceneScroller      mCustomizeSceneScroller;

    void Update() {
        bool enabled = false;
        Ship ship = MenuShipController.Instance.GetCurrentShip();
        CustomizeSceneCustomizeOptionButton selected = mCustomizeSceneScroller.GetSelectedButton();
        if (selected != null && ship != null) {
            IShipCustomizationOption option = selected.GetOption();
            enabled = option.IsPurchased(ship.GetName());
        }
        mContent.gameObject.SetActive(enabled);
    }
}
