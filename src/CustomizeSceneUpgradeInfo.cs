/*
 * Shows the title, description and rarity stars of whichever customization option is selected in
 * the scroller, and rebuilds them only when that selection changes. Each frame Update asks the
 * scroller for the selected button, compares its option with the one shown last, and on a change
 * rebuilds the text and the star icons. The localization key is built from a prefix chosen by the
 * controller's current customization type plus the option's name.
 */
using UnityEngine;

public class CustomizeSceneUpgradeInfo : MonoBehaviour
{
    [SerializeField]
    private CustomizeSceneController mCustomizeController;

    [SerializeField]
    private CustomizeSceneScroller mCustomizeSceneScroller;

    [SerializeField]
    private UnityEngine.UI.Text mTitle;

    [SerializeField]
    private UnityEngine.UI.Text mDescription;

    [SerializeField]
    private UnityEngine.UI.Image mStarReference;

    [SerializeField]
    private RectTransform mStarsRectTransfrom;

    private System.Collections.Generic.List<UnityEngine.UI.Image> mStarsList;

    private IShipCustomizationOption mLastOption;

    private void Start ()
    {
        if (mStarsList == null)
        {
            mStarsList = new System.Collections.Generic.List<UnityEngine.UI.Image>();
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        CustomizeSceneCustomizeOptionButton button = mCustomizeSceneScroller.GetSelectedButton();

        IShipCustomizationOption option = (button == null) ? null : button.GetOption();

        // Reference comparison against the cached option keeps the rebuild off most frames; a
        // change to or from no selection (null) also counts as a change.
        if (mLastOption != option)
        {
            var manager = SmartLocalization.LanguageManager.Instance;

            bool showDescraption = false;
            string title = string.Empty;
            string descraption = string.Empty;
            Color textColor = Color.white;

            ShipCustomizationType currentScrollType = mCustomizeController.GetCurrentSpecificationButton().GetSpecificationType();

            string keyPrefix = string.Empty;

            // Types not listed keep an empty prefix, so the key is the bare option name. Example:
            // a Signals option named "Red" looks up "SignalRed" and "SignalRedDesc".
            switch (currentScrollType)
            {
                case ShipCustomizationType.Flags:
                    keyPrefix = "Flag";
                    break;
                case ShipCustomizationType.Signals:
                    keyPrefix = "Signal";
                    break;
                case ShipCustomizationType.Camouflage:
                    keyPrefix = "Camouflage";
                    break;
            }

            mLastOption = option;

            // Clears the previous stars before new ones are built; the null check skips images
            // already destroyed.
            foreach (UnityEngine.UI.Image star in mStarsList)
            {
                if (star != null)
                {
                    Destroy(star.gameObject);
                }
            }

            if (option != null)
            {
                textColor = option.GetRarity().GetColor();
                title = manager.GetTextValue(keyPrefix + option.GetName());

                // Only Signals options get a description; for other types the description object
                // is hidden and its text set empty.
                showDescraption = (currentScrollType == ShipCustomizationType.Signals);
                if (showDescraption)
                {
                    descraption = manager.GetTextValue(keyPrefix + option.GetName() + "Desc");
                }

                for (int i = 0; i < option.GetStarsCount(); ++i)
                {
                    GameObject instance = Instantiate(mStarReference.gameObject, mStarsRectTransfrom.transform);
                    // Re-parenting with worldPositionStays false keeps the clone's local layout
                    // values under the star container.
                    instance.transform.SetParent(mStarsRectTransfrom, false);

                    UnityEngine.UI.Image image = instance.gameObject.GetComponent<UnityEngine.UI.Image>();
                    mStarsList.Add(image);
                    // The clones start from the star template, so each is switched on here.
                    instance.gameObject.SetActive(true);
                }
            }
            else
            {
                title = string.Empty;
            }

            // Upper-cases the localized title; empty titles skip the conversion.
            if (!string.IsNullOrEmpty(title))
            {
                title = title.ToUpper();
            }
            mTitle.text = title;
            mDescription.text = descraption;
            mDescription.gameObject.SetActive(showDescraption);
            mTitle.color = textColor;
        }
    }
}
