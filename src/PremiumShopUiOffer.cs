/*
 * Fills one premium shop offer slot and reacts to clicks on it. InstallOffer clears the slot, then
 * copies the name, description, icon, rarity glow, prices, discount, buy button, timer, sale end
 * date and stars from a PremiumShopOffer. A null offer leaves the slot cleared. OnClick hands the
 * stored offer to the shared popup, which either shows details or buys at once. SetPrefix must run
 * before InstallOffer for the prefix to appear in the name.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class PremiumShopUiOffer : MonoBehaviour
{
    #region Indsectors

    /// <summary>
    /// A name element fo offer.
    /// </summary>
    [SerializeField]
    public Text mOfferName;

    /// <summary>
    /// A description element of offer.
    /// </summary>
    [SerializeField]
    public Text mOfferDescription;

    /// <summary>
    /// An element represented rarity of offer.
    /// </summary>
    [SerializeField]
    public Image mOfferRatiryGlow;

    /// <summary>
    /// Special offer frame.
    /// </summary>
    [SerializeField]
    public Image mOfferSpecialFrame;

    /// <summary>
    /// An ico picture of the offer.
    /// </summary>
    [SerializeField]
    public Image mOfferIcon;

    /// <summary>
    /// Text represent the price of offer.
    /// </summary>
    [SerializeField]
    public Text mOfferPrice;

    /// <summary>
    /// Text represent the old price of offer.
    /// </summary>
    [SerializeField]
    public Text mOfferOldPrice;

    /// <summary>
    /// Text represent the discount in percents value of offer.
    /// </summary>
    [SerializeField]
    public Text mOfferSaleValue;

    /// <summary>
    /// Parent of all components of BUY button.
    /// </summary>
    [SerializeField]
    public RectTransform mBuyWidget;

    /// <summary>
    /// Parent of all components of stars widget.
    /// </summary>
    [SerializeField]
    public RectTransform mStarsWidget;

    /// <summary>
    /// This is used without a null check, unlike mDates and mBuyWidget.
    /// </summary>
    [SerializeField]
    private PremiumShopOfferTimer mTimer;

    [SerializeField]
    private PremiumShopOfferExpiresDate mDates;

    /// <summary>
    /// The offer last installed; it stays null until InstallOffer receives one, and OnClick refuses
    /// to act while it is null.
    /// </summary>
    private PremiumShopOffer mOffer;

    [SerializeField]
    private PremiumShopUiOfferPopup mOfferPopup;

    /// <summary>
    /// The localized, uppercased prefix from SetPrefix; when it is empty, the name gets no prefix
    /// and no separating space.
    /// </summary>
    private string mPrefix = null;

    #endregion

    #region

    void Start()
    {
    }

    void Update()
    {
    }
    #endregion
    /// <summary>
    /// Hides and empties the slot's widgets. The description object, the special frame and the
    /// stars keep their previous active state until an offer sets them.
    /// </summary>
    void ClearSlot()
    {
        var language = SmartLocalization.LanguageManager.Instance;

        mOfferName.text = string.Empty;
        mOfferDescription.text = string.Empty;
        mOfferIcon.gameObject.SetActive(false);
        mOfferRatiryGlow.gameObject.SetActive(false);

        mOfferPrice.text = string.Empty;
        mOfferOldPrice.text = string.Empty;
        mOfferSaleValue.text = string.Empty;


        mOfferPrice.gameObject.SetActive(false);
        if (mBuyWidget != null && mBuyWidget.gameObject != null)
        {
            mBuyWidget.gameObject.SetActive(false);
        }
        mTimer.gameObject.SetActive(false);
        if (mDates != null)
        {
            mDates.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Method responsible for applying all parameters to offer element
    /// </summary>
    /// <param name="product"> Represent the offer.</param>
    public void InstallOffer(PremiumShopOffer product)
    {
        ClearSlot();

        mOffer = product;
        if (mOffer == null)
        {
            return;
        }

        // With prefix "SALE" and name "FRIGATE", this gives "SALE FRIGATE".
        mOfferName.text = ((string.IsNullOrEmpty(mPrefix) ? string.Empty : mPrefix + " ") + mOffer.GetLocalizedName());

        mOfferDescription.text = mOffer.GetLocalizedDescription();
        mOfferDescription.gameObject.SetActive(mOffer.EnableDiscription());
        
        Sprite iconImage = mOffer.GetIcon();
        mOfferIcon.sprite = iconImage;
        mOfferIcon.gameObject.SetActive(iconImage != null);

        Color color = mOffer.GetRarity().GetColor();
        mOfferRatiryGlow.color = color;
        mOfferRatiryGlow.gameObject.SetActive(true);

        mOfferPrice.text = mOffer.GetPrice();
        mOfferOldPrice.text = mOffer.GetOldPrice();
        // The old price is shown only when the discount is positive.
        mOfferOldPrice.gameObject.SetActive(mOffer.GetDiscountValue() > 0.0);

        bool isSpecial = mOffer.GetRarity() == PremiumShopProductRarity.Special;
        if (mOfferSpecialFrame != null)
        {
            mOfferSpecialFrame.gameObject.SetActive(isSpecial);
        }
			

        mOfferSaleValue.text = mOffer.GetDiscount(true);
        mOfferPrice.gameObject.SetActive(true);

        if (mBuyWidget != null)
        {
            mBuyWidget.gameObject.SetActive(mOffer.EnableBuyButton());
        }

        bool useTimer = product.EnableTimer();
        mTimer.gameObject.SetActive(useTimer);

        // The timer counts down the offer's unbiased timer value, in seconds from now.
        if (useTimer)
        {
            int secondsToAdd = product.GetUnbiasedTimerValue();
            mTimer.StartTimer(secondsToAdd);
        }

        if (mDates != null)
        {
            // The end date is filled in only when the offer belongs to the sale and an active sale
            // exists.
            var sale = PremiumShop.Instance.GetActiveSale();
            bool show = PremiumShop.Instance.OfferIsPartOfSale(mOffer);
            mDates.gameObject.SetActive(show);
            if(show && sale != null)
            {
                mDates.SetDate(sale.GetEndDate());
            }
        }
        int starsC = 0;
        if (mStarsWidget != null)
        {
            int startsCount = mStarsWidget.childCount;
            // Stars fill in child order. With 5 children and mStartCount 3, the first three are
            // white and the last two half-transparent; with 5 of 5, all five turn orange.
            int activeStarCount = mOffer.mStartCount;

            for (int i = 0; i <= startsCount - 1; i++)
            {
                ++starsC;
                Image image = (mStarsWidget.transform.GetChild(i)).GetComponent<Image>();
                var state = (starsC <= activeStarCount ? (activeStarCount == startsCount ? new Color(1f, 0.65f, 0f) : Color.white) : new Color(1f, 1f, 1f, 0.5f));
                image.color = state;
            }

            // The whole stars widget is hidden when the offer has no stars.
            mStarsWidget.gameObject.SetActive(activeStarCount > 0);
        }
    }

    public void OnClick()
    {
        if(mOffer == null)
        {
            CSLog.LogError("Offer isnt initialized");
            return;
        }

        mOfferPopup.SetOffer(mOffer);

        // Offers that disable the detail popup skip showing it and go straight to the popup's
        // BuyClick.
        if(mOffer.EnableDetailPopup())
        {
            mOfferPopup.gameObject.SetActive(true);
            mOfferPopup.GenerateInfo();
        }
        else
        {
            mOfferPopup.BuyClick();
        }
    }

    public void SetPrefix(string prefix)
    {
        // The argument is a localization key; its text is stored uppercased and used by the next
        // InstallOffer.
        this.mPrefix = SmartLocalization.LanguageManager.Instance.GetTextValue(prefix).ToUpper();
    }
}
