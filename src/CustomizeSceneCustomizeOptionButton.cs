/*
 * Drives a single option tile in the customization scroller. Init links the tile to its option,
 * scroller and controller, sets the thumbnail and background colour, and runs Update once so the
 * tile is right before its first frame. After that, Update shows the purchase state (dimming and
 * lock icons), whether the scroller has this tile selected (frame), and whether the current ship
 * uses the option (check icons). OnTriggered makes the tile the scroller's selection. It saves the
 * option for the active category only when it is purchased, and always previews it on the ship
 * model through TriggerVisually.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CustomizeSceneCustomizeOptionButton : MonoBehaviour {
    [SerializeField]
    private CanvasGroup mContent;
    [SerializeField]
    private Color mPremiumBackgroundColor;
    [SerializeField]
    private Color mStandartBackgroundColor;
    [SerializeField]
    private Color mUnlockedLevelColor;
    [SerializeField]
    private Color mLockedLevelColor;
    [SerializeField]
    private Image mBackground;
    [SerializeField]
    private Image mThumbnail;
    [SerializeField]
    private Image mLockIconShadow;
    [SerializeField]
    private Image mLockIcon;
    [SerializeField]
    private Image mCheckIconShadow;
    [SerializeField]
    private Image mCheckIcon;
    [SerializeField]
    private Image mSelectedFrame;

    private CustomizeSceneScroller          mScroller;
    private IShipCustomizationOption        mOption;
    private CustomizeSceneController    mWorkShopController;

    /// <summary>
    /// Assumes Init has run and a current ship exists, because mOption, mScroller and ship are
    /// dereferenced without checks.
    /// </summary>
    void Update() {
        Ship ship = MenuShipController.Instance.GetCurrentShip();
        string shipName = ship.GetName();
        bool purchased = mOption.IsPurchased(shipName);
        bool selectedByUser = mScroller.GetSelectedButton() == this;
        bool used = mOption.IsUsed(shipName);

        mSelectedFrame.gameObject.SetActive(selectedByUser);
        // For example, an unpurchased option is drawn at alpha 0.5 with both lock images shown.
        mContent.alpha = purchased ? 1.0f : 0.5f;

        mLockIconShadow.gameObject.SetActive(!purchased);
        mLockIcon.gameObject.SetActive(!purchased);

        mCheckIcon.gameObject.SetActive(used);
        mCheckIconShadow.gameObject.SetActive(used);
    }

    /// <summary>
    /// The category comes from the controller's current tab, so the same option button always acts
    /// on whichever category the scroller was built for.
    /// </summary>
    public void OnTriggered() {
        CustomizeSpecificationButton specificationButton = mWorkShopController.GetCurrentSpecificationButton();
        ShipCustomizationType specificationType = specificationButton.GetSpecificationType();

        Ship ship = MenuShipController.Instance.GetCurrentShip();
        ShipData data = ship.GetShipData();
        string shipName = ship.GetName();
        String optionName = mOption.GetName();

        // Selecting first makes GetSelectedButton below return this button, so the preview uses
        // this option's name.
        mScroller.OnSelected(this);

        // Only purchased options are written to PlayerShipsState; an unpurchased one is still
        // previewed on the model below, and the scroller's RevertLastSelection later re-applies
        // the used option when the category changes.
        if (mOption.IsPurchased(shipName)) {
            PlayerShipsState.Instance.SetCustomizeClassOption(shipName, specificationType, optionName);
        }

        ShipCustomization customize  = ship.GetComponent<ShipCustomization>();
        TriggerVisually(specificationType, customize, mScroller.GetSelectedButton().GetOption().GetName());
    }

    /// <summary>
    /// Maps the category to the matching ShipCustomization setter; any other enum value applies
    /// nothing and only logs an error.
    /// </summary>
    public void TriggerVisually(ShipCustomizationType scpecificationType, ShipCustomization shipCustomization, string optionName) {
        switch (scpecificationType) {
        case ShipCustomizationType.Flags:
            shipCustomization.SetFlag(optionName);
            break;
        case ShipCustomizationType.Signals:
            shipCustomization.SetSignal(optionName);
            break;
        case ShipCustomizationType.Camouflage:
            shipCustomization.SetCamouflage(optionName);
            break;
        default:
            CSLog.LogError("no specification for instance: " + scpecificationType.AsString());
            break;
        }
    }

    /// <summary>
    /// The fields must be assigned before the Update call below, since Update reads mOption and
    /// mScroller; the GameObject is also renamed to the option's name.
    /// </summary>
    public void Init(IShipCustomizationOption initOption, CustomizeSceneScroller scroll, CustomizeSceneController controller) {
        mScroller               = scroll;
        mOption                 = initOption;
        mWorkShopController     = controller;
        name                    = mOption.GetName();

        mThumbnail.sprite = mOption.GetIcon();

        // Called directly so alpha, icons and frame are correct immediately, not one frame after
        // the scroller activates the clone.
        Update();

        Debug.Log(mOption.GetName());
        Debug.Log(mOption.GetPrice().GetValue());
        Debug.Log(mOption.GetPrice().GetCurrency());
        Debug.Log("---");

        // Premium currency picks the premium colour; any other currency keeps the standard one.
        Color backColor = mStandartBackgroundColor;
        if (mOption.GetPrice().GetCurrency() == PriceCurrency.Premium) {
            backColor = mPremiumBackgroundColor;
        }
        mBackground.color = backColor;
    }

    public IShipCustomizationOption GetOption() {
        return mOption;
    }


}
