// Stands in for Android Native's Google Play billing client (AndroidInAppPurchaseManager, BillingResult,
// GoogleInventory, GoogleProductTemplate, GooglePurchaseTemplate). It connects and lists the store's products
// (Resources "Billing/Products": a JSON array of {"SKU", "Price", "PriceCurrencyCode", "LocalizedPrice"});
// every purchase fails as cancelled by the user. Only a test may set TestAnswersPaid; the purchase it then
// reports carries the test's OriginalJson and Signature (this stand-in signs nothing).
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class AndroidInAppPurchaseManager
{
    public const int cResponseOk = 0;
    public const int cResponseItemNotOwned = 8;
    public const int cResponseUserCancelled = -1005;

    /// <summary>Tests only: nothing in the game or the host sets these.</summary>
    public static bool TestAnswersPaid;
    public static string TestOriginalJson = string.Empty;
    public static string TestSignature = string.Empty;

    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;

    private static AndroidInAppPurchaseManager sClient;

    private readonly GoogleInventory mInventory = new GoogleInventory();

    public static AndroidInAppPurchaseManager Client
    {
        get { return sClient ?? (sClient = new AndroidInAppPurchaseManager()); }
    }

    public GoogleInventory Inventory { get { return mInventory; } }

    /// <summary>
    /// This stub succeeds at once and raises the setup event inside this call, while the real
    /// client waits for Google Play billing to connect and answers later.
    /// </summary>
    public void Connect()
    {
        Raise(ActionBillingSetupFinished, new BillingResult(cResponseOk, "Setup successful", null));
    }

    /// <summary>
    /// No store is queried here, and success is raised even when the file is missing and the
    /// product list is left empty.
    /// </summary>
    public void RetrieveProducDetails()
    {
        TextAsset file = Resources.Load<TextAsset>("Billing/Products");
        mInventory.Products.Clear();
        if (file != null)
        {
            mInventory.Products.AddRange(JsonConvert.DeserializeObject<List<GoogleProductTemplate>>(file.text));
        }
        Raise(ActionRetrieveProducsFinished, new BillingResult(cResponseOk, "Inventory refresh successful", null));
    }

    public void Purchase(string sku)
    {
        if (!TestAnswersPaid)
        {
            Raise(ActionProductPurchased, new BillingResult(cResponseUserCancelled, "User cancelled", null));
            return;
        }
        GooglePurchaseTemplate purchase = new GooglePurchaseTemplate { SKU = sku, OriginalJson = TestOriginalJson, Signature = TestSignature };
        mInventory.mPurchases.Add(purchase);
        Raise(ActionProductPurchased, new BillingResult(cResponseOk, "Purchased", purchase));
    }

    /// <summary>
    /// Consuming here only removes the purchase from this in-memory inventory, and nothing reaches
    /// a store.
    /// </summary>
    public void Consume(string sku)
    {
        GooglePurchaseTemplate purchase = mInventory.mPurchases.Find(p => p.SKU == sku);
        if (purchase == null)
        {
            Raise(ActionProductConsumed, new BillingResult(cResponseItemNotOwned, "Item not owned", null));
            return;
        }
        mInventory.mPurchases.Remove(purchase);
        Raise(ActionProductConsumed, new BillingResult(cResponseOk, "Consumed", purchase));
    }

    private static void Raise(Action<BillingResult> handler, BillingResult result)
    {
        Debug.Log("Billing: " + result.Message + " (" + result.Response + ")");
        if (handler != null)
        {
            handler(result);
        }
    }
}

public class BillingResult
{
    private readonly int mResponse;
    private readonly string mMessage;
    private readonly GooglePurchaseTemplate mPurchase;

    public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
    {
        mResponse = response;
        mMessage = message;
        mPurchase = purchase;
    }

    public bool IsSuccess { get { return mResponse == AndroidInAppPurchaseManager.cResponseOk; } }
    public int Response { get { return mResponse; } }
    public string Message { get { return mMessage; } }
    public GooglePurchaseTemplate Purchase { get { return mPurchase; } }
}

public class GoogleInventory
{
    internal readonly List<GooglePurchaseTemplate> mPurchases = new List<GooglePurchaseTemplate>();
    private readonly List<GoogleProductTemplate> mProducts = new List<GoogleProductTemplate>();

    public List<GoogleProductTemplate> Products { get { return mProducts; } }

    public bool IsProductPurchased(string sku)
    {
        return mPurchases.Exists(p => p.SKU == sku);
    }
}

public class GoogleProductTemplate
{
    public string SKU { get; set; }
    public float Price { get; set; }
    public string PriceCurrencyCode { get; set; }
    public string LocalizedPrice { get; set; }
}

public class GooglePurchaseTemplate
{
    public string SKU { get; set; }
    public string OriginalJson { get; set; }
    public string Signature { get; set; }
}
