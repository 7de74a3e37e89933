/*
 * Runs the game's Google Play in-app billing as a lazily created singleton and grants whatever the
 * player bought. Init loads the prefab, keeps it across scenes, subscribes to the billing events
 * and connects. Once setup succeeds it retrieves product details, marks billing ready and consumes
 * any product still owned. A purchase runs Purchase, then the store, then
 * AndroidOnProductPurchased, which consumes the product, then AndroidOnProductConsumed, which
 * checks the signature (skipped in the editor) before HandleProduct grants it. HandleProduct
 * reports analytics, routes the product ID to a grant method, then invokes the one callback stored
 * by the latest Purchase call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;

public class InAppManager : MonoBehaviour 
{
	/// <summary>
	/// Product IDs sent to the store and matched against incoming SKUs in HandleProduct; each value
	/// equals its field name, and HandleProduct picks the grant by comparing the SKU string with
	/// these fields.
	/// </summary>
	public static ObscuredString gold_card_30_days = "gold_card_30_days";
	public static ObscuredString gold_card_10_days = "gold_card_10_days";
	public static ObscuredString premium_30_days = "premium_30_days";
	public static ObscuredString premium_10_days = "premium_10_days";
	public static ObscuredString beginner_offer = "beginner_offer";
	public static ObscuredString captain_offer = "captain_offer";
	public static ObscuredString admiral_offer = "admiral_offer";
	public static ObscuredString fleet_admiral_offer = "fleet_admiral_offer";
	public static ObscuredString supreme_commander_offer = "supreme_commander_offer";
	public static ObscuredString gold_package_1 = "gold_package_1";
	public static ObscuredString gold_package_2 = "gold_package_2";
	public static ObscuredString gold_package_3 = "gold_package_3";
	public static ObscuredString gold_package_4 = "gold_package_4";
	public static ObscuredString gold_package_5 = "gold_package_5";
	public static ObscuredString platinum_package_1 = "platinum_package_1";
	public static ObscuredString platinum_package_2 = "platinum_package_2";
	public static ObscuredString platinum_package_3 = "platinum_package_3";
	public static ObscuredString flag_pirate_1 = "flag_pirate_1";
    public static ObscuredString flag_pirate_2 = "flag_pirate_2";
    public static ObscuredString flag_pirate_3 = "flag_pirate_3";
    public static ObscuredString signal_victor_1 = "signal_victor_1";
    public static ObscuredString signal_victor_2 = "signal_victor_2";
    public static ObscuredString signal_victor_3 = "signal_victor_3";
    public static ObscuredString camo_tier_1 = "camo_tier_1";
    public static ObscuredString camo_tier_2 = "camo_tier_2";
    public static ObscuredString camo_tier_3 = "camo_tier_3";
    /// <summary>
    /// IDs from here to montana are single ships; HandleProduct maps each to the name BuyShip
    /// stores, for example sandiego becomes "SanDiego".
    /// </summary>
    public static ObscuredString dunkerque = "dunkerque";
    public static ObscuredString mahan = "mahan";
    public static ObscuredString shimakaze = "shimakaze";
    public static ObscuredString atago = "atago";
    public static ObscuredString brooklyn = "brooklyn";
    public static ObscuredString sandiego = "sandiego";
    public static ObscuredString graf_zeppelin = "graf_zeppelin";
    public static ObscuredString tirpitz = "tirpitz";
    public static ObscuredString yamato = "yamato";
    public static ObscuredString missouri = "missouri";
    public static ObscuredString montana = "montana";
    /// <summary>
    /// The offer_ IDs are all routed to BuyOffer, which looks the same string up in PremiumShop to
    /// find the offer's contents.
    /// </summary>
    public static ObscuredString offer_dunkerque = "offer_dunkerque";
    public static ObscuredString offer_sandiego = "offer_sandiego";
    public static ObscuredString offer_missouri = "offer_missouri";
    public static ObscuredString offer_akagi = "offer_akagi";
    public static ObscuredString offer_bismarck = "offer_bismarck";
    public static ObscuredString offer_brooklyn = "offer_brooklyn";
    public static ObscuredString offer_enterprise = "offer_enterprise";
    public static ObscuredString offer_fletcher = "offer_fletcher";
    public static ObscuredString offer_leningrad = "offer_leningrad";
    public static ObscuredString offer_grafzeppelin = "offer_grafzeppelin";
    public static ObscuredString offer_hipper = "offer_hipper";
    public static ObscuredString offer_kaga = "offer_kaga";
    public static ObscuredString offer_hornet = "offer_hornet";
    public static ObscuredString offer_mahan = "offer_mahan";
    public static ObscuredString offer_repulse = "offer_repulse";
    public static ObscuredString offer_scharnhrst = "offer_scharnhrst";
    public static ObscuredString offer_southdakota = "offer_southdakota";
    public static ObscuredString offer_texas = "offer_texas";
    public static ObscuredString offer_yamato = "offer_yamato";
    public static ObscuredString offer_montana = "offer_montana";
    public static ObscuredString offer_tirpitz = "offer_tirpitz";
    public static ObscuredString offer_iowa = "offer_iowa";
    public static ObscuredString offer_newjersey = "offer_newjersey";
    public static ObscuredString offer_majestic = "offer_majestic";
    public static ObscuredString offer_grosser = "offer_grosser";
    public static ObscuredString offer_standartgold = "offer_standartgold";
    public static ObscuredString offer_advancedgold = "offer_advancedgold";
    public static ObscuredString offer_supergold = "offer_supergold";
    public static ObscuredString offer_standartdollars = "offer_standartdollars";
    public static ObscuredString offer_advanceddollars = "offer_advanceddollars";
    public static ObscuredString offer_superdollars = "offer_superdollars";
    public static ObscuredString offer_consumables = "offer_consumables";
    public static ObscuredString offer_standartplatinum = "offer_standartplatinum";
    public static ObscuredString offer_advancedplatinum = "offer_advancedplatinum";
    public static ObscuredString offer_superplatinum = "offer_superplatinum";
    public static ObscuredString offer_spring = "offer_spring";
    public static ObscuredString offer_japannavy = "offer_japannavy";

    /// <summary>
    /// Set only by Init; the Instance getter creates it on first access.
    /// </summary>
    private static InAppManager sInstance;

    /// <summary>
    /// Popup prefabs assigned in the inspector; each grant method passes one to
    /// PopupsManager.ShowPopup and configures the returned instance.
    /// </summary>
    [SerializeField]
    private GameObject mBeginnerOfferBoughtPopup;
    [SerializeField]
    private GameObject mCaptainOfferBoughtPopup;
    [SerializeField]
    private GameObject mAdmiralOfferBoughtPopup;
    [SerializeField]
    private GameObject mFleetAdmiralOfferBoughtPopup;
    [SerializeField]
    private GameObject mSupremeCommanderOfferBoughtPopup;
    [SerializeField]
    private GameObject mGoldPackageBoughtPopup;
    [SerializeField]
    private GameObject mPlatinumPackageBoughtPopup;
    /// <summary>
    /// Not shown by this class; it is only handed out through GetPlatinumPopup.
    /// </summary>
    [SerializeField]
    private GameObject mPlatinumPackageBuyPopup;
    [SerializeField]
    private GameObject mOfferPackageBoughtPopup;
    [SerializeField]
    private GameObject mGoldCardBoughtPopup;
    [SerializeField]
    private GameObject mPremiumBoughtPopup;
    [SerializeField]
    private GameObject mShipBoughtPopup;

    /// <summary>
    /// Becomes true only after both billing setup and product retrieval succeed, and nothing here
    /// sets it back to false; Purchase refuses to start while it is false.
    /// </summary>
    private bool mBillingInited = false;
    /// <summary>
    /// Holds the success callback of the latest Purchase call; Purchase clears it before adding the
    /// new one, so an earlier pending purchase loses its callback if another is started first.
    /// </summary>
    private UnityEvent mOnSuccess = new UnityEvent();

    /// <summary>
    /// Reading Instance triggers Init, so any caller gets a connected manager without setting one
    /// up first.
    /// </summary>
    public static InAppManager Instance
    {
        get
        {
            Init();
            return sInstance;
        }
    }

    /// <summary>
    /// Creates the manager only when sInstance is null, so the billing event handlers are
    /// subscribed once and repeated calls do nothing.
    /// </summary>
    public static void Init()
    {
        if (sInstance == null)
        {
            InAppManager prefab = Resources.Load<InAppManager>("InAppManager");
            sInstance = Instantiate<InAppManager>(prefab);
            sInstance.name = prefab.name;
            // Keeps the manager alive across scene loads so the billing callbacks, which arrive
            // asynchronously, still have a live target.
            DontDestroyOnLoad(sInstance.gameObject);

            AndroidInAppPurchaseManager.ActionProductPurchased += sInstance.AndroidOnProductPurchased;
            AndroidInAppPurchaseManager.ActionProductConsumed += sInstance.AndroidOnProductConsumed;
            // This handler unsubscribes itself on its first call, so only the first setup result
            // is acted on.
            AndroidInAppPurchaseManager.ActionBillingSetupFinished += sInstance.AndroidOnBillingConnected;  
            // Connect only starts the connection; billing stays unusable until
            // AndroidOnRetrieveProductsFinished succeeds.
            AndroidInAppPurchaseManager.Client.Connect();
        }
    }

    /// <summary>
    /// Callers can use this to hide or disable buying until product details are loaded.
    /// </summary>
    public bool IsInited()
    {
        return mBillingInited;
    }

    /// <summary>
    /// Starts a store purchase and remembers onSuccess for HandleProduct; when billing is not ready
    /// it only records an analytics event and onSuccess is never called.
    /// </summary>
    public void Purchase(string productID, UnityAction onSuccess)
    {
        if (mBillingInited)
        {
            // The purchase is refused, and the mismatching value reported, unless
            // FenneRoNative.GetFuncH equals the value stored in RuntimeData under 17.
            if (FenneRoNative.GetFuncH() != RuntimeData.Instance.GetData(17))
            {
                AnalyticsManager.Instance.OneParameterEvent("purchase_ref", "data", FenneRoNative.GetFuncH());
                return;
            }
            // The result does not come back from this method; it arrives later through the
            // ActionProductPurchased and ActionProductConsumed events.
            AnalyticsManager.Instance.OneParameterEvent("purchase_call", "product_id", productID);
            // Clearing first keeps exactly one callback, so a completed purchase runs only the
            // callback of the Purchase call that came last.
            mOnSuccess.RemoveAllListeners();
            mOnSuccess.AddListener(onSuccess);
            AndroidInAppPurchaseManager.Client.Purchase(productID);
        }
        else
        {
            AnalyticsManager.Instance.SimpletEvent("inapp_unitialized");
        }
    }

    /// <summary>
    /// Linear search of the retrieved inventory by SKU; returns an empty string when the ID is
    /// unknown or product details have not been retrieved.
    /// </summary>
    public string GetPriceCurrency(string productID)
    {
        GoogleInventory inventory = AndroidInAppPurchaseManager.Client.Inventory;
        List<GoogleProductTemplate> products = inventory.Products;

        foreach (var product in products)
        {
            if (product.SKU == productID)
            {
                return product.PriceCurrencyCode;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Same search as GetPriceCurrency but returns the numeric price, with -1 when no product
    /// matches; HandleProduct sends this value as revenue, so an unmatched ID reports "-1".
    /// </summary>
    public float GetRawPrice(string productID)
    {
        GoogleInventory inventory = AndroidInAppPurchaseManager.Client.Inventory;
        List<GoogleProductTemplate> products = inventory.Products;

        foreach (var product in products)
        {
            if (product.SKU == productID)
            {
                return product.Price;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns the store's localized price text for display, or an empty string when the SKU is not
    /// in the inventory.
    /// </summary>
    public string GetPrice(string productID)
    {
        GoogleInventory inventory = AndroidInAppPurchaseManager.Client.Inventory;
        List<GoogleProductTemplate> products = inventory.Products;

        foreach (var product in products)
        {
            if (product.SKU == productID)
            {
                return product.LocalizedPrice;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Handles the first billing setup result; on failure billing simply stays uninitialised, since
    /// nothing here reconnects.
    /// </summary>
    void AndroidOnBillingConnected(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= AndroidOnBillingConnected;
        if (result.IsSuccess)
        {
            // Subscribes before requesting details so the completion event cannot be missed.
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += AndroidOnRetrieveProductsFinished;
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
        }
    }

    /// <summary>
    /// Marks billing ready, then consumes every retrieved product the inventory still reports as
    /// purchased; each consume raises ActionProductConsumed, so such a product is granted through
    /// the normal AndroidOnProductConsumed path.
    /// </summary>
    void AndroidOnRetrieveProductsFinished(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= AndroidOnRetrieveProductsFinished;
        if (result.IsSuccess)
        {
            mBillingInited = true;
            GoogleInventory inventory = AndroidInAppPurchaseManager.Client.Inventory;
            List<GoogleProductTemplate> products = inventory.Products;

            foreach (var product in products)
            {
                // Only products whose details were retrieved are checked here, so an owned SKU
                // missing from the retrieved list is not consumed.
                if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(product.SKU))
                {
                    AnalyticsManager.Instance.OneParameterEvent("product_not_consumed", "product_id", product.SKU);
                    AndroidInAppPurchaseManager.Client.Consume(product.SKU);
                }
            }
        }
    }

    /// <summary>
    /// A successful purchase is not granted here; it is consumed first and granted only when
    /// consumption succeeds.
    /// </summary>
    void AndroidOnProductPurchased(BillingResult result)
    {
        if (result.IsSuccess)
        {
            AndroidInAppPurchaseManager.Client.Consume(result.Purchase.SKU);
        }
        else if (result.Response != -1005)
        {
            AnalyticsManager.Instance.TwoParameterEvent("purchase_failed", "reason", result.Message, "response", result.Response);

            string title = LanguageManager.Instance.GetTextValue("Error").ToUpper();
            // The localized PurchaseFailed text is a format template with the store message
            // inserted at its placeholder; only the template is uppercased, the message keeps its
            // own case.
            string content = string.Format(LanguageManager.Instance.GetTextValue("PurchaseFailed").ToUpper(), result.Message);
            
            PopupsManager.Instance.ShowDefaultOkNotification(title, content);
        }
    }

    /// <summary>
    /// Grants the product only after consumption succeeds, so every successful consume, whether
    /// from a new purchase or from startup cleanup, leads to exactly one HandleProduct call.
    /// </summary>
    void AndroidOnProductConsumed(BillingResult result)
    {
        
        if (result.IsSuccess)
        {
            // PurchaseVerify checks the purchase's original JSON against its signature; in the
            // editor the check is skipped and the grant goes ahead.
            if (Application.isEditor || PurchaseVerify.Verify(result.Purchase.OriginalJson, result.Purchase.Signature))
            {
                HandleProduct(result.Purchase.SKU);
            }
            else
            {
                // On a failed check the product has already been consumed but nothing is granted;
                // the SKU, the FenneRoNative.GetFuncB value and the signature are sent to
                // analytics and an error popup is shown.
                AnalyticsManager.Instance.TwoParameterEvent("pub_key_verify", "id", result.Purchase.SKU, "b", FenneRoNative.GetFuncB());
                AnalyticsManager.Instance.OneParameterEvent("pub_key_verify_2", "sig", result.Purchase.Signature);
                string title = LanguageManager.Instance.GetTextValue("Error").ToUpper();
                string content = LanguageManager.Instance.GetTextValue("PurchaseFailedPublicKey").ToUpper();

                PopupsManager.Instance.ShowDefaultOkNotification(title, content);
            }
        }
        else
        {
            // A failed consume grants nothing and shows nothing to the player; it only records the
            // store's message and response code.
            AnalyticsManager.Instance.TwoParameterEvent("product_failed_to_consume_v2", "reason", result.Message, "response", result.Response);
        }
    }

    /// <summary>
    /// Reports the purchase, grants the product and runs the pending success callback; the only
    /// call in this class passes no restored argument, so restored is false there and the analytics
    /// and callback both run.
    /// </summary>
    private void HandleProduct(string productID, bool restored = false)
    {
        if (!restored)
        {
            // The empty catch keeps any exception from analytics or AppsFlyer reporting from
            // stopping the grant below.
            try
            {
                AnalyticsManager.Instance.OnProductPurchased(productID);
                AnalyticsManager.Instance.OneParameterEvent("product_consumed", "product_id", productID);
                float rawPrice = GetRawPrice(productID);
                string currency = GetPriceCurrency(productID);
                AnalyticsManager.Instance.OneParameterEvent("product_consumed_b", "data", FenneRoNative.GetFuncB());

                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("af_product", productID);
                dic.Add("af_currency", currency);
                // The price is formatted with the current culture, so 4.99 becomes "4.99" or
                // "4,99" depending on device locale.
                dic.Add("af_revenue", rawPrice.ToString());
                dic.Add("af_quantity", "1");

                AppsFlyer.trackRichEvent("af_purchase", dic);
            }
            catch
            {

            }
        }

        // Compares productID with each ObscuredString field in turn; an ID matching none of them
        // grants nothing, yet the success callback at the end still runs.
        if (productID == gold_card_30_days)
        {
            BuyGoldCard(30, restored);
        }
        else if (productID == gold_card_10_days)
        {
            BuyGoldCard(10, restored);
        }
        else if (productID == premium_30_days)
        {
            BuyPremium(30, restored);
        }
        else if (productID == premium_10_days)
        {
            BuyPremium(10, restored);
        }
        else if (productID == beginner_offer)
        {
            BuyBeginnerOffer(restored);
        }
        else if (productID == captain_offer)
        {
            BuyCaptainOffer(restored);
        }
        else if (productID == admiral_offer)
        {
            BuyAdmiralOffer(restored);
        }
        else if (productID == fleet_admiral_offer)
        {
            BuyFleetAdmiralOffer(restored);
        }
        else if (productID == supreme_commander_offer)
        {
            BuySupremeCommanderOffer(restored);
        }
        else if (productID == gold_package_1)
        {
            // Package numbers are one-based in the IDs and zero-based for BuyGoldPackage, so
            // gold_package_3 passes index 2.
            BuyGoldPackage(0, restored);
        }
        else if (productID == gold_package_2)
        {
            BuyGoldPackage(1, restored);
        }
        else if (productID == gold_package_3)
        {
            BuyGoldPackage(2, restored);
        }
        else if (productID == gold_package_4)
        {
            BuyGoldPackage(3, restored);
        }
        else if (productID == gold_package_5)
        {
            BuyGoldPackage(4, restored);
        }
        else if (productID == platinum_package_1)
        {
            // As with gold, platinum_package_1 to _3 map to indices 0 to 2.
            BuyPlatinumPackage(0, restored);
        }
        else if (productID == platinum_package_2)
        {
            BuyPlatinumPackage(1, restored);
        }
        else if (productID == platinum_package_3)
        {
            BuyPlatinumPackage(2, restored);
        }
        else if (productID == dunkerque)
        {
            // The string passed is the ship name PlayerShipsState uses, not the product ID, so the
            // spelling here must match that name exactly.
            BuyShip("Dunkerque", restored);
        }
        else if (productID == mahan)
        {
            BuyShip("Mahan", restored);
        }
        else if (productID == shimakaze)
        {
            BuyShip("Shimakaze", restored);
        }
        else if (productID == atago)
        {
            BuyShip("Atago", restored);
        }
        else if (productID == brooklyn)
        {
            BuyShip("Brooklyn", restored);
        }
        else if (productID == sandiego)
        {
            BuyShip("SanDiego", restored);
        }
        else if (productID == graf_zeppelin)
        {
            BuyShip("GrafZeppelin", restored);
        }
        else if (productID == tirpitz)
        {
            BuyShip("Tirpitz", restored);
        }
        else if (productID == yamato)
        {
            BuyShip("Yamato", restored);
        }
        else if (productID == missouri)
        {
            BuyShip("Missouri", restored);
        }
        else if (productID == montana)
        {
            BuyShip("Montana", restored);
        }
        else if (productID == flag_pirate_1)
        {
            // Flags and camos are routed by their own IDs; their grant methods only disable ads.
            BuyFlag(flag_pirate_1, restored);
        }
        else if (productID == flag_pirate_2)
        {
            BuyFlag(flag_pirate_2, restored);
        }
        else if (productID == flag_pirate_3)
        {
            BuyFlag(flag_pirate_3, restored);
        }
        else if (productID == signal_victor_1)
        {
            BuyFlag(signal_victor_1, restored);
        }
        else if (productID == signal_victor_2)
        {
            BuyFlag(signal_victor_2, restored);
        }
        else if (productID == signal_victor_3)
        {
            BuyFlag(signal_victor_3, restored);
        }
        else if (productID == camo_tier_1)
        {
            BuyCamo(camo_tier_1, restored);
        }
        else if (productID == camo_tier_2)
        {
            BuyCamo(camo_tier_2, restored);
        }
        else if (productID == camo_tier_3)
        {
            BuyCamo(camo_tier_3, restored);
        }
        else if (productID == offer_sandiego)
        {
            BuyOffer(offer_sandiego, restored);
        }
        else if (productID == offer_missouri)
        {
            BuyOffer(offer_missouri, restored);
        }
        else if (productID == offer_akagi)
        {
            BuyOffer(offer_akagi, restored);
        }
        else if (productID == offer_bismarck)
        {
            BuyOffer(offer_bismarck, restored);
        }
        else if (productID == offer_brooklyn)
        {
            BuyOffer(offer_brooklyn, restored);
        }
        else if (productID == offer_enterprise)
        {
            BuyOffer(offer_enterprise, restored);
        }
        else if (productID == offer_fletcher)
        {
            BuyOffer(offer_fletcher, restored);
        }
        else if (productID == offer_leningrad)
        {
            BuyOffer(offer_leningrad, restored);
        }
        else if (productID == offer_grafzeppelin)
        {
            BuyOffer(offer_grafzeppelin, restored);
        }
        else if (productID == offer_hipper)
        {
            BuyOffer(offer_hipper, restored);
        }
        else if (productID == offer_kaga)
        {
            BuyOffer(offer_kaga, restored);
        }
        else if (productID == offer_hornet)
        {
            BuyOffer(offer_hornet, restored);
        }
        else if (productID == offer_mahan)
        {
            BuyOffer(offer_mahan, restored);
        }
        else if (productID == offer_repulse)
        {
            BuyOffer(offer_repulse, restored);
        }
        else if (productID == offer_scharnhrst)
        {
            BuyOffer(offer_scharnhrst, restored);
        }
        else if (productID == offer_southdakota)
        {
            BuyOffer(offer_southdakota, restored);
        }
        else if (productID == offer_texas)
        {
            BuyOffer(offer_texas, restored);
        }
        else if (productID == offer_yamato)
        {
            BuyOffer(offer_yamato, restored);
        }
        else if (productID == offer_montana)
        {
            BuyOffer(offer_montana, restored);
        }
        else if (productID == offer_tirpitz)
        {
            BuyOffer(offer_tirpitz, restored);
        }
        else if (productID == offer_iowa)
        {
            BuyOffer(offer_iowa, restored);
        }
        else if (productID == offer_newjersey)
        {
            BuyOffer(offer_newjersey, restored);
        }
        else if (productID == offer_majestic)
        {
            BuyOffer(offer_majestic, restored);
        }
        else if (productID == offer_grosser)
        {
            BuyOffer(offer_grosser, restored);
        }
        else if (productID == offer_dunkerque)
        {
            BuyOffer(offer_dunkerque, restored);
        }
        else if (productID == offer_standartgold)
        {
            BuyOffer(offer_standartgold, restored);
        }
        else if (productID == offer_advancedgold)
        {
            BuyOffer(offer_advancedgold, restored);
        }
        else if (productID == offer_supergold)
        {
            BuyOffer(offer_supergold, restored);
        }
        else if (productID == offer_standartdollars)
        {
            BuyOffer(offer_standartdollars, restored);
        }
        else if (productID == offer_advanceddollars)
        {
            BuyOffer(offer_advanceddollars, restored);
        }
        else if (productID == offer_superdollars)
        {
            BuyOffer(offer_superdollars, restored);
        }
        else if (productID == offer_consumables)
        {
            BuyOffer(offer_consumables, restored);
        }
        else if (productID == offer_standartplatinum)
        {
            BuyOffer(offer_standartplatinum, restored);
        }
        else if (productID == offer_advancedplatinum)
        {
            BuyOffer(offer_advancedplatinum, restored);
        }
        else if (productID == offer_superplatinum)
        {
            BuyOffer(offer_superplatinum, restored);
        }
        else if (productID == offer_spring)
        {
            BuyOffer(offer_spring, restored);
        }
        else if (productID == offer_japannavy)
        {
            BuyOffer(offer_japannavy, restored);
        }

        // Runs after the grant so the caller's callback sees updated currency, items and ships.
        if (!restored)
        {
            mOnSuccess.Invoke();
        }
    }

	/// <summary>
	/// Turns off ads, extends the gold card by the given number of days and shows a popup stating
	/// those days; restored is not used.
	/// </summary>
	private void BuyGoldCard(int days, bool restored)
    {
        SavedData.Instance.SetBool(SaveKeys.GetAdsDisabledKey(), true);
		GameData.Instance.GetGoldCard().OnPurchase(days);

        GameObject popup = PopupsManager.Instance.ShowPopup(mGoldCardBoughtPopup);
		popup.GetComponent<GoldCardBoughtPopupController>().SetState(days);
	}

	/// <summary>
	/// Same pattern as BuyGoldCard but for the premium account, with 10 or 30 days.
	/// </summary>
	private void BuyPremium(int days, bool restored)
    {
        SavedData.Instance.SetBool(SaveKeys.GetAdsDisabledKey(), true);
		GameData.Instance.GetPremium().OnPurchase(days);

        GameObject popup = PopupsManager.Instance.ShowPopup(mPremiumBoughtPopup);
		popup.GetComponent<PremiumBoughtPopup>().SetState(days);
	}

	/// <summary>
	/// Grants the beginner bundle using the counts held as constants on
	/// BeginnersPackagePopupController, so the popup and the grant share one source of numbers.
	/// </summary>
	private void BuyBeginnerOffer(bool restored)
    {
		GameData.Instance.GetCurrency().EarnGold(BeginnersPackagePopupController.cGoldCount);
		GameData.Instance.GetCurrency().EarnDollars(BeginnersPackagePopupController.cDollarsCount);
		GameData.Instance.GetItems().EarnItems(ItemType.ShipRepair, BeginnersPackagePopupController.cShipRepairCount);
		GameData.Instance.GetItems().EarnItems(ItemType.SpeedIncrease, BeginnersPackagePopupController.cAcceleratorCount);
		PlayerShipsState.Instance.SetPurchased(BeginnersPackagePopupController.cShip, true);
        SavedData.Instance.SetBool(SaveKeys.GetAdsDisabledKey(), true);
        // The tiered offers form a chain, beginner then captain then admiral then fleet admiral
        // then supreme commander; each purchase disables its own offer, enables the next and
        // resets the shared packages start time to UnbiasedTime's now.
        SavedData.Instance.SetBool(SaveKeys.GetBeginnerOfferDisabledKey(), true);
        SavedData.Instance.SetBool(SaveKeys.GetCaptainOfferEnabledKey(), true);
        SavedData.Instance.SetDateTime(SaveKeys.GetPackagesStartTimeKey(), UnbiasedTime.Instance.Now());

        GameObject popup = PopupsManager.Instance.ShowPopup(mBeginnerOfferBoughtPopup);
        popup.GetComponent<BeginnersOfferBoughtPopupController>().SetState();

        // Switching to the bundled ship and rebuilding the menu ship happens only for a fresh
        // purchase, not a restored one.
        if (!restored)
        {
            PlayerShipsState.Instance.SetCurrentInUseShip(BeginnersPackagePopupController.cShip);
            MenuShipController.Instance.InstantiateCurrentInUseShip();
        }
	}

	/// <summary>
	/// Captain tier of the chain: gold, dollars and the bundled ship, then disables the captain
	/// offer and enables the admiral offer.
	/// </summary>
	private void BuyCaptainOffer(bool restored)
    {
		GameData.Instance.GetCurrency().EarnGold(CaptainPackagePopupController.cGoldCount);
		GameData.Instance.GetCurrency().EarnDollars(CaptainPackagePopupController.cDollarsCount);
		PlayerShipsState.Instance.SetPurchased(CaptainPackagePopupController.cShip, true);
        SavedData.Instance.SetBool(SaveKeys.GetAdsDisabledKey(), true);
        SavedData.Instance.SetBool(SaveKeys.GetCaptainOfferEnabledKey(), false);
        SavedData.Instance.SetBool(SaveKeys.GetAdmiralOfferEnabledKey(), true);
        SavedData.Instance.SetDateTime(SaveKeys.GetPackagesStartTimeKey(), UnbiasedTime.Instance.Now());

        GameObject popup = PopupsManager.Instance.ShowPopup(mCaptainOfferBoughtPopup);
        popup.GetComponent<CaptainOfferBoughtPopupController>().SetState();

        if (!restored)
        {
            PlayerShipsState.Instance.SetCurrentInUseShip(CaptainPackagePopupController.cShip);
            MenuShipController.Instance.InstantiateCurrentInUseShip();
        }
	}

	/// <summary>
	/// Admiral tier: repair items, dollars and the bundled ship; it grants no gold, unlike the
	/// tiers on either side.
	/// </summary>
	private void BuyAdmiralOffer(bool restored)
    {
		GameData.Instance.GetItems().EarnItems(ItemType.ShipRepair, AdmiralPackagePopupController.cShipRepairCount);
		GameData.Instance.GetCurrency().EarnDollars(AdmiralPackagePopupController.cDollarsCount);
		PlayerShipsState.Instance.SetPurchased(AdmiralPackagePopupController.cShip, true);
        SavedData.Instance.SetBool(SaveKeys.GetAdsDisabledKey(), true);
        SavedData.Instance.SetBool(SaveKeys.GetAdmiralOfferEnabledKey(), false);
        SavedData.Instance.SetBool(SaveKeys.GetFleetAdmiralOfferEnabledKey(), true);
        SavedData.Instance.SetDateTime(SaveKeys.GetPackagesStartTimeKey(), UnbiasedTime.Instance.Now());

        GameObject popup = PopupsManager.Instance.ShowPopup(mAdmiralOfferBoughtPopup);
        popup.GetComponent<AdmiralOfferBoughtPopupController>().SetState();

        if (!restored)
        {
            PlayerShipsState.Instance.SetCurrentInUseShip(AdmiralPackagePopupController.cShip);
            MenuShipController.Instance.InstantiateCurrentInUseShip();
        }
	}

	/// <summary>
	/// Fleet admiral tier: gold, dollars, repair and speed items and the ship, then enables the
	/// supreme commander offer.
	/// </summary>
	private void BuyFleetAdmiralOffer(bool restored)
    {
		GameData.Instance.GetCurrency().EarnGold(FleetAdmiralPackagePopupController.cGoldCount);
		GameData.Instance.GetCurrency().EarnDollars(FleetAdmiralPackagePopupController.cDollarsCount);
		GameData.Instance.GetItems().EarnItems(ItemType.ShipRepair, FleetAdmiralPackagePopupController.cShipRepairCount);
		GameData.Instance.GetItems().EarnItems(ItemType.SpeedIncrease, FleetAdmiralPackagePopupController.cAcceleratorCount);
		PlayerShipsState.Instance.SetPurchased(FleetAdmiralPackagePopupController.cShip, true);
        SavedData.Instance.SetBool(SaveKeys.GetAdsDisabledKey(), true);
        SavedData.Instance.SetBool(SaveKeys.GetFleetAdmiralOfferEnabledKey(), false);
        SavedData.Instance.SetBool(SaveKeys.GetSupremeCommanderOfferEnabledKey(), true);
        SavedData.Instance.SetDateTime(SaveKeys.GetPackagesStartTimeKey(), UnbiasedTime.Instance.Now());

        GameObject popup = PopupsManager.Instance.ShowPopup(mFleetAdmiralOfferBoughtPopup);
        popup.GetComponent<FleetAdmiralOfferBoughtPopupController>().SetState();

        if (!restored)
        {
            PlayerShipsState.Instance.SetCurrentInUseShip(FleetAdmiralPackagePopupController.cShip);
            MenuShipController.Instance.InstantiateCurrentInUseShip();
        }
	}

	/// <summary>
	/// Last tier of the chain: it disables its own offer but enables none after it.
	/// </summary>
	private void BuySupremeCommanderOffer(bool restored)
    {
		GameData.Instance.GetCurrency().EarnGold(SupremeCommanderPackagePopupController.cGoldCount);
		GameData.Instance.GetCurrency().EarnDollars(SupremeCommanderPackagePopupController.cDollarsCount);
		GameData.Instance.GetCurrency().EarnPlatinum(SupremeCommanderPackagePopupController.cPlatinumCount);
		GameData.Instance.GetItems().EarnItems(ItemType.ShipRepair, SupremeCommanderPackagePopupController.cShipRepairCount);
		GameData.Instance.GetItems().EarnItems(ItemType.SpeedIncrease, SupremeCommanderPackagePopupController.cAcceleratorCount);
		GameData.Instance.GetItems().EarnItems(ItemType.Extinguisher, SupremeCommanderPackagePopupController.cExtinguisherCount);
		PlayerShipsState.Instance.SetPurchased(SupremeCommanderPackagePopupController.cShip, true);
        SavedData.Instance.SetBool(SaveKeys.GetAdsDisabledKey(), true);
        SavedData.Instance.SetBool(SaveKeys.GetSupremeCommanderOfferEnabledKey(), false);
        SavedData.Instance.SetDateTime(SaveKeys.GetPackagesStartTimeKey(), UnbiasedTime.Instance.Now());

        GameObject popup = PopupsManager.Instance.ShowPopup(mSupremeCommanderOfferBoughtPopup);
        popup.GetComponent<SupremeCommanderOfferBoughtPopupController>().SetState();

        if (!restored)
        {
            PlayerShipsState.Instance.SetCurrentInUseShip(SupremeCommanderPackagePopupController.cShip);
            MenuShipController.Instance.InstantiateCurrentInUseShip();
        }
	}

	/// <summary>
	/// Looks up the amount by zero-based index, for example gold_package_3 gives id 2, then credits
	/// that gold and shows both index and amount in the popup.
	/// </summary>
	private void BuyGoldPackage(int id, bool restored)
    {
		int amount = MarketGoldPackageController.GetAmount(id);
		GameData.Instance.GetCurrency().EarnGold(amount);
        SavedData.Instance.SetBool(SaveKeys.GetAdsDisabledKey(), true);

        GameObject popup = PopupsManager.Instance.ShowPopup(mGoldPackageBoughtPopup);
		popup.GetComponent<GoldPackageBoughtPopupController>().SetState(id, amount);
	}

	/// <summary>
	/// Same as BuyGoldPackage but credits platinum from MarketPlatinumPackageController's amount
	/// for the index.
	/// </summary>
	private void BuyPlatinumPackage(int id, bool restored)
    {
		int amount = MarketPlatinumPackageController.GetAmount(id);
		GameData.Instance.GetCurrency().EarnPlatinum(amount);
        SavedData.Instance.SetBool(SaveKeys.GetAdsDisabledKey(), true);

        GameObject popup = PopupsManager.Instance.ShowPopup(mPlatinumPackageBoughtPopup);
        popup.GetComponent<PlatinumPackageBoughtPopupController>().SetState(id, amount);
	}

	/// <summary>
	/// Marks the ship owned and always makes it the current ship, restored or not, but does not
	/// re-instantiate the menu ship as the tiered offers do.
	/// </summary>
	private void BuyShip(string shipName, bool restored)
    {
        SavedData.Instance.SetBool(SaveKeys.GetAdsDisabledKey(), true);
		PlayerShipsState.Instance.SetPurchased(shipName, true);
		PlayerShipsState.Instance.SetCurrentInUseShip(shipName);

        GameObject popup = PopupsManager.Instance.ShowPopup(mShipBoughtPopup);
		popup.GetComponent<ShipBoughtPopupController>().SetState(shipName);
	}

	/// <summary>
	/// Only turns off ads; flagName and restored are not used.
	/// </summary>
	private void BuyFlag(string flagName, bool restored)
    {
        SavedData.Instance.SetBool(SaveKeys.GetAdsDisabledKey(), true);
    }

	/// <summary>
	/// Only turns off ads; camoName and restored are not used.
	/// </summary>
	private void BuyCamo(string camoName, bool restored)
    {
        SavedData.Instance.SetBool(SaveKeys.GetAdsDisabledKey(), true);
    }
	
	/// <summary>
	/// Grants a PremiumShop offer by its product ID; an ID the shop does not know returns before
	/// any grant, ads flag or popup, though HandleProduct still runs the success callback.
	/// </summary>
	private void BuyOffer(string offerName, bool restored)
    {
		PremiumShop shop = PremiumShop.Instance;
		PremiumShopOffer offer = shop.GetOfferByProductId(offerName);
		if (offer == null)
		{
			return;
		}

		// Each placement names a product and a count; the product's type decides which balance or
		// state the count goes to.
		foreach (PremiumShopProductPlacement placement in offer.GetProductPlacements())
		{
			PremiumShopProduct product = shop.GetProduct(placement.GetProductName());
			PremiumShopProductType type = product.GetProductType();
			int amount = placement.GetCount();

			switch (type)
			{
			// Ship placements ignore the count and make the ship owned and current; with several
			// ships in one offer the last one processed stays current.
			case PremiumShopProductType.Ship:
				string shipName = product.GetName();
				PlayerShipsState.Instance.SetPurchased(shipName, true);
				PlayerShipsState.Instance.SetCurrentInUseShip(shipName);
				break;

			case PremiumShopProductType.Money:
				GameData.Instance.GetCurrency().EarnDollars(amount);
				break;

			case PremiumShopProductType.Gold:
				GameData.Instance.GetCurrency().EarnGold(amount);
				break;

			case PremiumShopProductType.Platinum:
				GameData.Instance.GetCurrency().EarnPlatinum(amount);
				break;

			// The placement count is passed to the premium account's OnPurchase, the same call
			// BuyPremium makes with its day count.
			case PremiumShopProductType.PremiumAccount:
				GameData.Instance.GetPremium().OnPurchase(placement.GetCount());
				break;

			case PremiumShopProductType.Items:
				// Item names other than the three below fall back to ShipRepair, since itemType
				// starts with that value.
				ItemType itemType = ItemType.ShipRepair;
				switch (product.GetName())
				{
				case "ShipRepair":
					itemType = ItemType.ShipRepair;
					break;

				case "SpeedIncrease":
					itemType = ItemType.SpeedIncrease;
					break;

				case "Extinguisher":
					itemType = ItemType.Extinguisher;
					break;
				}
				GameData.Instance.GetItems().EarnItems(itemType, placement.GetCount());
				break;

			// Unknown product types are logged and skipped, and the loop goes on with the
			// remaining placements.
			default:
				CSLog.LogError("Unknown product type! " + type);
				break;
			}
		}

		// The offer's own commands run after all placements are granted and before the popup is
		// shown.
		offer.ExecuteCommands();
        SavedData.Instance.SetBool(SaveKeys.GetAdsDisabledKey(), true);

        GameObject popup = PopupsManager.Instance.ShowPopup(mOfferPackageBoughtPopup);
        popup.GetComponent<OfferBoughtPopupController>().SetState(offer);
	}

    /// <summary>
    /// Returns the prefab reference from the inspector, not a shown instance; callers must pass it
    /// to PopupsManager to display it.
    /// </summary>
    public GameObject GetPlatinumPopup()
    {
        return mPlatinumPackageBuyPopup;
    }
}
