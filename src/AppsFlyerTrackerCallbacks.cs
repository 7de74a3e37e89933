/*
 * Receives AppsFlyer SDK callbacks on a persistent GameObject that Init creates once. Only receipt
 * validation does any work. It reads the product id from the result JSON, looks up that product's
 * price and currency in InAppManager, and reports an af_purchase rich event with quantity 1. The
 * other callbacks are empty.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyerTrackerCallbacks : MonoBehaviour
{
    private static AppsFlyerTrackerCallbacks sInstance;

    public void didFinishValidateReceipt(string validateResult)
    {
        JSONObject obj2 = JSONObject.Parse(validateResult);
        // The JSON value's string form carries surrounding double quotes. These are removed before
        // the id is used as the key for the price and currency lookups.
        string str = obj2["product_id"].ToString().Replace('"'.ToString(), string.Empty).Trim();
        float rawPrice = InAppManager.Instance.GetRawPrice(str);
        string priceCurrency = InAppManager.Instance.GetPriceCurrency(str);
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_product", str);
        eventValues.Add("af_currency", priceCurrency);
        eventValues.Add("af_revenue", rawPrice.ToString());
        eventValues.Add("af_quantity", "1");
        AppsFlyer.trackRichEvent("af_purchase", eventValues);
        CSLog.Log("iOS purchase validated - " + str + "  " + rawPrice + "  " + priceCurrency);
    }

    public void didFinishValidateReceiptWithError(string error)
    {
    }

    public void didReceiveConversionData(string conversionData)
    {
    }

    public void didReceiveConversionDataWithError(string error)
    {
    }

    /// <summary>
    /// Repeated calls do nothing once the instance exists. DontDestroyOnLoad keeps the receiver
    /// alive across scene loads.
    /// </summary>
    public static void Init()
    {
        if (sInstance == null)
        {
            GameObject target = new GameObject(typeof(AppsFlyerTrackerCallbacks).Name);
            sInstance = target.AddComponent<AppsFlyerTrackerCallbacks>();
            UnityEngine.Object.DontDestroyOnLoad(target);
        }
    }

    public void onAppOpenAttribution(string validateResult)
    {
    }

    public void onAppOpenAttributionFailure(string error)
    {
    }

    public void onInAppBillingFailure(string error)
    {
    }

    public void onInAppBillingSuccess()
    {
    }
}
