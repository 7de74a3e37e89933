/*
 * Forwards custom and transaction events to Unity Analytics, logging each one through CSLog before
 * sending. Instance lazily creates one persistent GameObject that holds the component. The one- to
 * five-parameter helpers clear a single static dictionary, fill it with the given name/value pairs
 * and send it, so no dictionary is allocated per call but its contents describe only the latest
 * event. OnProductPurchased asks InAppManager for the product's price and currency and reports a
 * transaction.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class AnalyticsManager : MonoBehaviour
{
    //Singleton
    private static AnalyticsManager sInstance = null;

    public static AnalyticsManager Instance
    {
        // Every read goes through Init, so the first access creates the object.
        get { Init(); return sInstance; }
    }

    public static void Init()
    {
        if (sInstance == null)
        {
            GameObject go = new GameObject(typeof(AnalyticsManager).Name);
            sInstance = go.AddComponent<AnalyticsManager>();
            DontDestroyOnLoad(go);
        }
    }

	public AnalyticsResult SimpletEvent(string eventName)
	{
		CSLog.Log("Analytics::SimpletEvent: " + eventName);

		// Returns the result code from Unity Analytics unchanged.
		return Analytics.CustomEvent(eventName);
	}

    // Custom event API
    public AnalyticsResult CustomEvent(string eventName, IDictionary<string, object> data)
    {
		CSLog.Log("Analytics::CustomEvent: " + eventName);

        // Unlike the helpers, this sends the caller's own dictionary, not the shared one.
        AnalyticsResult result = Analytics.CustomEvent(eventName, data);
        return result;
    }

    public AnalyticsResult OneParameterEvent(string eventName,
        string pName, object pValue)
    {
        // This initial value is always replaced by the CustomEvent result before returning.
        AnalyticsResult result = AnalyticsResult.UnsupportedPlatform;

		CSLog.Log("Analytics::OneParameterEvent: " + eventName);
        
		// Add custom data
        mHelperDictionary.Clear();
        // A null pName makes the dictionary indexer throw ArgumentNullException, so nothing is
        // sent.
        mHelperDictionary[pName] = pValue;
        // Send event with custom data
        result = Analytics.CustomEvent(eventName, mHelperDictionary);
        return result;
    }

    public AnalyticsResult TwoParameterEvent(string eventName,
        string p1Name, object p1Value,
        string p2Name, object p2Value)
    {
        AnalyticsResult result = AnalyticsResult.UnsupportedPlatform;
        
		CSLog.Log("Analytics::TwoParameterEvent: " + eventName);
        
		// Add custom data
        mHelperDictionary.Clear();
        mHelperDictionary[p1Name] = p1Value;
        // If p2Name equals p1Name, the indexer overwrites instead of throwing, so the event
        // carries a single entry holding p2Value.
        mHelperDictionary[p2Name] = p2Value;
        // Send event with custom data
        result = Analytics.CustomEvent(eventName, mHelperDictionary);
        return result;
    }

    public AnalyticsResult ThreeParameterEvent(string eventName,
        string p1Name, object p1Value,
        string p2Name, object p2Value,
        string p3Name, object p3Value)
    {
        AnalyticsResult result = AnalyticsResult.UnsupportedPlatform;
        
		CSLog.Log("Analytics::ThreeParameterEvent: " + eventName);
        
		// Add custom data
        mHelperDictionary.Clear();
        mHelperDictionary[p1Name] = p1Value;
        mHelperDictionary[p2Name] = p2Value;
        // Entries are added in argument order; when names repeat, the later value wins, as in
        // every helper here.
        mHelperDictionary[p3Name] = p3Value;
        // Send event with custom data
        result = Analytics.CustomEvent(eventName, mHelperDictionary);
        return result;
    }
    
	public AnalyticsResult FourParameterEvent(string eventName,
		string p1Name, object p1Value,
		string p2Name, object p2Value,
		string p3Name, object p3Value,
		string p4Name, object p4Value)
	{
		AnalyticsResult result = AnalyticsResult.UnsupportedPlatform;
		
		CSLog.Log("Analytics::FourParameterEvent: " + eventName);
		
		// Add custom data
		mHelperDictionary.Clear();
		mHelperDictionary[p1Name] = p1Value;
		mHelperDictionary[p2Name] = p2Value;
		mHelperDictionary[p3Name] = p3Value;
		mHelperDictionary[p4Name] = p4Value;
		// Send event with custom data
		result = Analytics.CustomEvent(eventName, mHelperDictionary);
		return result;
	}
	
	public AnalyticsResult FiveParameterEvent(string eventName,
		string p1Name, object p1Value,
		string p2Name, object p2Value,
		string p3Name, object p3Value,
		string p4Name, object p4Value,
		string p5Name, object p5Value)
	{
		AnalyticsResult result = AnalyticsResult.UnsupportedPlatform;
		
		CSLog.Log("Analytics::FiveParameterEvent: " + eventName);
		
		// Add custom data
		mHelperDictionary.Clear();
		mHelperDictionary[p1Name] = p1Value;
		mHelperDictionary[p2Name] = p2Value;
		mHelperDictionary[p3Name] = p3Value;
		mHelperDictionary[p4Name] = p4Value;
		mHelperDictionary[p5Name] = p5Value;
		// Send event with custom data
		result = Analytics.CustomEvent(eventName, mHelperDictionary);
		return result;
	}
	
	// Transaction event API
	
	public AnalyticsResult OnProductPurchased(string productId)
	{
		CSLog.Log("Analytics::OnProductPurchased: " + productId);
		
		// Price and currency are both looked up in InAppManager by the same productId.
		float price = InAppManager.Instance.GetRawPrice(productId);
		string currency = InAppManager.Instance.GetPriceCurrency(productId);
		
		// Transaction takes a decimal amount, so the float price is converted here.
		return Analytics.Transaction(productId, (decimal)price, currency);
	}

    //Members

    private static Dictionary<string, object> mHelperDictionary = new Dictionary<string, object>();
}
