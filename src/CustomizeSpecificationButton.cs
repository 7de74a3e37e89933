/*
 * Acts as a category tab. Each frame it shows its selected or normal state according to whether
 * the controller's current specification button is this one, and turns off its Button while
 * selected. The watch icon and progress objects are kept inactive with a zero fill.
 * GetSpecificationType supplies the category that the scroller and option buttons act on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CustomizeSpecificationButton : MonoBehaviour {
    [SerializeField]
    private ShipCustomizationType   mSpecificationType;
    [SerializeField]
    private GameObject              mNormalState;
    [SerializeField]
    private GameObject              mSelectedState;
    [SerializeField]
    private GameObject              mWatchIcon;
    [SerializeField]
    private GameObject              mProgress;
    [SerializeField]
    private Image                   mProgressFill;
    [SerializeField]
    private CustomizeSceneController    mWorkShopController;

    private Button                  mButton;

    /// <summary>
    /// Unity runs Start before the first Update, so mButton is set before Update uses it.
    /// </summary>
    void Start() {
        mButton                 = GetComponent<Button>();
    }

    void Update() {
        string shipName = PlayerShipsState.Instance.GetCurrentInUseShip();
        ShipData data = ShipsData.Instance.GetShipData(shipName);

        bool needTimeUnlock = false;

        TimeSpan timer          = TimeSpan.Zero;
        float progress = 0;

        mWatchIcon.SetActive(needTimeUnlock);
        mProgress.SetActive(needTimeUnlock);
        mProgressFill.fillAmount = progress;

        bool selected = mWorkShopController.GetCurrentSpecificationButton() == this;
        mNormalState.SetActive(!selected);
        mSelectedState.SetActive(selected);
        // A selected tab cannot be tapped again; the other tabs stay interactable.
        mButton.interactable = !selected;
    }

    public ShipCustomizationType GetSpecificationType() {
        return mSpecificationType;
    }
}
