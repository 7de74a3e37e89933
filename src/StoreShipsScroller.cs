/*
 * Builds one store button per name in Ships.sShipsName, deactivating ships marked hidden. It then
 * scrolls so the player's in-use ship is in view. The component holds the selected ship name:
 * SetCurrentShip changes it and shows that ship's model, while other components poll
 * GetCurrentShip.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class StoreShipsScroller : MonoBehaviour
{
    [SerializeField] private HorizontalLayoutGroup  mScrollerPanelLayout;
    [SerializeField] private StoreShipButton        mStoreShipButtonPrefab;
    [SerializeField] private Transform              mButtonsPanel;

    private string                                  mCurrentShip;


	void Awake()
    {
        // The initial selection is the ship already in use, and its model is shown before any
        // button is pressed.
        this.mCurrentShip = PlayerShipsState.Instance.GetCurrentInUseShip();
		
        MenuShipController.Instance.InstantiateCurrentInUseShip();

        int count = Ships.sShipsName.Length;
        int initializedPosition = 0;

        for (int i = 0; i < count; i++)
        {
            string shipName = Ships.sShipsName[i];

            StoreShipButton button = Instantiate(this.mStoreShipButtonPrefab);
            button.name = shipName;
            button.SetShip(this, shipName);
            // SetParent keeps the world transform by default, so local scale is reset to one right
            // after.
            button.transform.SetParent(this.mButtonsPanel);
            button.transform.localScale = Vector3.one;

            if (ShipsData.Instance.GetShipData(shipName).IsHidden())
            {
                button.gameObject.SetActive(false);
            }
            
            if (shipName == this.mCurrentShip)
            {
                initializedPosition = i;
            }
        }

        ScrollRect  scrollRect      = base.GetComponent<ScrollRect>();
        float       buttonWidth     = this.mStoreShipButtonPrefab.GetComponent<LayoutElement>().preferredWidth;
        float       buttonSpacing   = this.mScrollerPanelLayout.spacing;
        // This is the scrollable length: total content width minus the viewport. Example: buttons
        // 200 wide with 20 spacing, 10 ships and a 600-wide view give 220 × 10 - 20 - 600 = 1580.
        float       panelLenght     = (buttonWidth + buttonSpacing) * count - buttonSpacing - scrollRect.GetComponent<RectTransform>().rect.width;
        float       buttonPos       = (buttonWidth + buttonSpacing) * initializedPosition;

        // Continuing the example, the ship at index 3 sits at 660, so the normalized position is
        // 660 / 1580 ≈ 0.42.
        scrollRect.horizontalNormalizedPosition = buttonPos / panelLenght;
    }

    public void SetCurrentShip(string ship)
    {
        // Changing the name here is what StoreAntiAircraftGuns picks up on its next Update.
        this.mCurrentShip = ship;
        MenuShipController.Instance.InstantiateShip(ship);
    }

    public string GetCurrentShip()
    {
        return this.mCurrentShip;
    }
}
