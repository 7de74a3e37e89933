/*
 * Builds and manages the row of option buttons for the category tab the controller currently has
 * selected. Update polls that tab each frame and rebuilds only when it changes. A rebuild first
 * reverts the ship model to the used option of the old category. It then destroys the old buttons
 * and clones the prefab once per option, sorted by rarity. Finally it selects the option the ship
 * uses and scrolls to it. The selected button lives here; option buttons set it through OnSelected
 * and read it through GetSelectedButton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CustomizeSceneScroller : MonoBehaviour {
    [SerializeField]
    private CustomizeSceneController   mWorkShopController;
    [SerializeField]
    private CustomizeSceneCustomizeOptionButton   mOptionButtonPrefab;
    [SerializeField]
    private RectTransform   mButtonsPanel;
    [SerializeField]
    private ScrollRect      mScrollRect;
    [SerializeField]
    private Scrollbar       mScrollBar;
    [SerializeField]
    private HorizontalLayoutGroup   mScrollerPanelLayout;

    /// <summary>
    /// Holds the buttons in the order they were created and displayed; GetElementIndex relies on
    /// this order for scroll positions.
    /// </summary>
    List<CustomizeSceneCustomizeOptionButton>   mOptions;
    /// <summary>
    /// The tab whose options are shown; null until the first build, so RevertLastSelection does
    /// nothing on that first build.
    /// </summary>
    private CustomizeSpecificationButton    mLastButton;
    private CustomizeSceneCustomizeOptionButton mSelectedCustomizationButton;

    /// <summary>
    /// The rebuild destroys only active children of mButtonsPanel, so an inactive template placed
    /// there survives every rebuild; clones copy this inactive state and are activated explicitly.
    /// </summary>
    void Awake() {
        mOptions = new List<CustomizeSceneCustomizeOptionButton>();

        if (mOptionButtonPrefab.isActiveAndEnabled) {
            mOptionButtonPrefab.gameObject.SetActive(false);
        }
    }

    void Update() {
        CustomizeSpecificationButton currentSpecification = mWorkShopController.GetCurrentSpecificationButton();

        // Option data and IsUsed checks use the in-use ship name from PlayerShipsState, whereas
        // the option buttons use MenuShipController's current ship.
        string shipName = PlayerShipsState.Instance.GetCurrentInUseShip();
        ShipData data = ShipsData.Instance.GetShipData(shipName);

        // Unity's bool conversion of a component is false for null or destroyed objects, so
        // nothing is built until the controller reports a tab.
        if (currentSpecification && currentSpecification != mLastButton) {
            // Must run before mLastButton and mOptions are replaced, because it needs the old
            // tab's type and the old buttons.
            RevertLastSelection(mLastButton);
            mLastButton = currentSpecification;

            // mSelectedCustomizationButton is cleared here, so a button from the previous category
            // never stays selected after it is destroyed.
            mOptions.Clear();
            mSelectedCustomizationButton = null;

            // Destroy takes effect at the end of the frame, so old children stay in the hierarchy
            // until then.
            foreach (RectTransform child in mButtonsPanel) {
                if (!child.gameObject.activeSelf) {
                    continue;
                }
                Destroy(child.gameObject);
            }

            switch (currentSpecification.GetSpecificationType()) {
                case ShipCustomizationType.Flags:
                    ShipFlagCustomization flags = data.GetShipFlagCustomization();
                    List<ShipFlagCustomizationOption> customizationListFlags = flags.GetCustomizationList();
                    // OrderBy sorts ascending by rarity and is stable, so options of equal rarity
                    // keep their list order.
                    customizationListFlags = customizationListFlags.OrderBy( go => go.GetRarity()).ToList();

                    foreach (ShipFlagCustomizationOption option  in customizationListFlags) {
                        // SetParent with worldPositionStays false keeps local values, leaving
                        // placement to the panel's HorizontalLayoutGroup.
                        GameObject buttonRes = GameObject.Instantiate(mOptionButtonPrefab.gameObject, mButtonsPanel.transform.position, mButtonsPanel.transform.rotation) as GameObject;
                        buttonRes.transform.SetParent(mButtonsPanel.transform, false);
                        CustomizeSceneCustomizeOptionButton buttonScript = buttonRes.GetComponent<CustomizeSceneCustomizeOptionButton>();
                        buttonScript.Init(option, this, mWorkShopController);
                        mOptions.Add(buttonScript);
                        buttonRes.gameObject.SetActive(true);

                        // If several options report used, the last one wins; if none does, the
                        // selection stays null.
                        if (option.IsUsed(shipName)) {
                            mSelectedCustomizationButton = buttonScript;
                        }
                    }
                    break;
                case ShipCustomizationType.Signals:
                    ShipSignalCustomization signals = data.GetShipSignalCustomization();
                    List<ShipSignalCustomizationOption> customizationListSignals = signals.GetCustomizationList();
                    customizationListSignals = customizationListSignals.OrderBy( go => go.GetRarity()).ToList();

                    foreach (ShipSignalCustomizationOption option  in customizationListSignals) {
                        GameObject buttonRes = GameObject.Instantiate(mOptionButtonPrefab.gameObject, mButtonsPanel.transform.position, mButtonsPanel.transform.rotation) as GameObject;
                        buttonRes.transform.SetParent(mButtonsPanel.transform, false);
                        CustomizeSceneCustomizeOptionButton buttonScript = buttonRes.GetComponent<CustomizeSceneCustomizeOptionButton>();
                        buttonScript.Init(option, this, mWorkShopController);
                        mOptions.Add(buttonScript);
                        buttonRes.gameObject.SetActive(true);

                        if (option.IsUsed(shipName)) {
                            mSelectedCustomizationButton = buttonScript;
                        }
                    }
                    break;
                case ShipCustomizationType.Camouflage:
                    ShipCamouflageCustomization camouflages = data.GetShipCamouflageCustomization();
                    // A ship without camouflage data gets no buttons, and the null selection makes
                    // UpdateScrollbar reset the bar.
                    if (camouflages == null) { break; }
                    List<ShipCamouflageCustomizationOption> customizationListCamouflages = camouflages.GetCustomizationList();
                    customizationListCamouflages = customizationListCamouflages.OrderBy( go => go.GetRarity()).ToList();

                    foreach (ShipCamouflageCustomizationOption option in customizationListCamouflages) {
                        GameObject buttonRes = GameObject.Instantiate(mOptionButtonPrefab.gameObject, mButtonsPanel.transform.position, mButtonsPanel.transform.rotation) as GameObject;
                        buttonRes.transform.SetParent(mButtonsPanel.transform, false);
                        CustomizeSceneCustomizeOptionButton buttonScript = buttonRes.GetComponent<CustomizeSceneCustomizeOptionButton>();
                        buttonScript.Init(option, this, mWorkShopController);
                        mOptions.Add(buttonScript);
                        buttonRes.gameObject.SetActive(true);

                        if (option.IsUsed(shipName)) {
                            mSelectedCustomizationButton = buttonScript;
                        }
                    }
                    break;
            }

            UpdateScrollbar();
        }

    }

    /// <summary>
    /// Linear search by RectTransform; an unknown object returns 0, the same as the first button.
    /// </summary>
    private int GetElementIndex(RectTransform obj) {
        int index = 0;
        foreach(CustomizeSceneCustomizeOptionButton editorButton in mOptions) {
            if (editorButton.GetComponent<RectTransform>() == obj) {
                return index;
            }
            index += 1;
        }
            
        return 0;
    }

    /// <summary>
    /// Assumes every button has the prefab's preferred width. For example, with width 100, spacing
    /// 10, 8 buttons and a 400-wide viewport, total = 110*8 - 10 - 400 = 470; the button at index 3
    /// gives cur = 330, so the position is 330/470 ≈ 0.70.
    /// </summary>
    public void CenterToItem(RectTransform obj) {
        float width = mOptionButtonPrefab.GetComponent<LayoutElement>().preferredWidth;
        float spacing = mScrollerPanelLayout.spacing;
        // When the content fits inside the viewport, total is zero or negative, so the strip
        // stays at its start.
        float total = (width + spacing) * mOptions.Count - spacing - mScrollRect.GetComponent<RectTransform>().rect.width;
        float cur = (width + spacing) * GetElementIndex(obj);
        mScrollRect.horizontalNormalizedPosition = total > 0 ? cur / total : 0;
    }


    /// <summary>
    /// Re-applies the stored used option of the previous tab to the ship model, which undoes any
    /// preview left from tapping an unpurchased option; it stops at the first used option found.
    /// </summary>
    private void RevertLastSelection(CustomizeSpecificationButton lastButton) {
        if (lastButton == null) {
            return;
        }

        string shipName = PlayerShipsState.Instance.GetCurrentInUseShip();
        Ship ship = MenuShipController.Instance.GetCurrentShip();
        ShipCustomization customization = ship.GetComponent<ShipCustomization>();

        foreach (CustomizeSceneCustomizeOptionButton button in mOptions) {
            // Unity's equality treats destroyed buttons as null, so those entries are skipped.
            if (button == null) {
                continue;
            }
            IShipCustomizationOption option = button.GetOption();
            if (option == null) {
                continue;
            }

            if (option.IsUsed(shipName)) {
                button.TriggerVisually(lastButton.GetSpecificationType(), customization, option.GetName());
                break;
            }
        }

    }

    /// <summary>
    /// Called by option buttons when tapped; it only stores the selection and does not scroll.
    /// </summary>
    public void OnSelected(CustomizeSceneCustomizeOptionButton selected) {
        mSelectedCustomizationButton = selected;
    }

    public CustomizeSceneCustomizeOptionButton GetSelectedButton() {
        return mSelectedCustomizationButton;
    }

    /// <summary>
    /// With a selection, it centres at once; CenterToItem computes from the prefab width and button
    /// count, not from laid-out positions.
    /// </summary>
    private void UpdateScrollbar() {
        if (mSelectedCustomizationButton != null) {
            CenterToItem(mSelectedCustomizationButton.GetComponent<RectTransform>());
        } else {
            StartCoroutine(UpdateScrollEnumerator());
        }
    }

    /// <summary>
    /// Waits for three end-of-frame points so the scrollbar value of 0 is written after the rebuilt
    /// content has gone through later frames.
    /// </summary>
    private IEnumerator UpdateScrollEnumerator() {

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        mScrollBar.value = 0;
    }

}
