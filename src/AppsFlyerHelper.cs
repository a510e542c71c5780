/*
 * Wraps AppsFlyer tracking. Init registers the key and app identifier and starts the SDK, naming
 * this GameObject as the receiver of its callbacks. Purchase reports one purchase event. The
 * remaining public methods are those callbacks, and they only log what the SDK reports. The object
 * persists across scene loads, so the callbacks keep a receiver.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppsFlyerHelper : ViewBase
{
    private string developerKey = "YOUR_APPSFLYER_DEV_KEY";
    private string iosAppId = "YOUR_IOS_APP_ID";
    private string androidPackageName = "com.example.slots";

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    public void Init()
    {
        Debug.LogError("AppsFlyer初始化中");
        AppsFlyer.setAppsFlyerKey(developerKey);
        AppsFlyer.setAppID(androidPackageName);
        // The second argument is the receiver's GameObject name, which must match the name SDKCtrl
        // gives this object.
        AppsFlyer.init(developerKey, "AppsFlyerHelper");
    }

    public void Purchase(string revenue, string purchaseId)
    {
        Debug.Log("AppsFlyer track Purchase ...");
        // Revenue is passed through as text without parsing, and the currency is fixed to USD.
        Dictionary<string, string> values = new Dictionary<string, string>();
        values.Add("af_revenue", revenue);
        values.Add("af_content_id", purchaseId);
        values.Add("af_currency", "USD");
        AppsFlyer.trackRichEvent("af_purchase", values);
    }

    public void didReceiveConversionData(string conversionData)
    {
        // Any payload containing the text Non is logged as non-organic, and everything else counts
        // as organic.
        if (conversionData.Contains("Non"))
        {
            Debug.Log("Non-Organic Install");
        }
        else
        {
            Debug.Log("Organic Install");
        }
    }

    public void didReceiveConversionDataWithError(string error)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: got conversion data error = " + error);
    }

    public void onAppOpenAttribution(string validateResult)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: got onAppOpenAttribution  = " + validateResult);
    }

    public void onAppOpenAttributionFailure(string error)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: got onAppOpenAttributionFailure error = " + error);
    }
}
