// Stand-ins for the outside services the game calls: Flurry analytics, the ad networks and Unibill
// billing, each a log line a call. No ad is drawn; the incentive video ends watched, heard by the
// game as the ad plugin's message VideoWatchedComplete. Billing answers unpaid and grants nothing.
// Prime31 is the plugins' namespace that NGUIManager imports; nothing of it is called.
using UnityEngine;

namespace Prime31
{
}

public class FlurryAgent
{
    public static readonly FlurryAgent Instance = new FlurryAgent();

    public void onStartSession(string apiKey)
    {
        Debug.Log("Flurry: session started");
    }

    public void logEvent(string eventName)
    {
        Debug.Log("Flurry: event " + eventName);
    }

    public void onEndSession()
    {
        Debug.Log("Flurry: session ended");
    }
}

public class AdsAPI
{
    public static readonly AdsAPI Instance = new AdsAPI();

    public void ShowAllAds(string placement)
    {
        Debug.Log("Ads: " + placement);
    }

    public void UpsightShowAd(string placement)
    {
        Debug.Log("Upsight: " + placement);
    }

    public bool VungleIsVideoAvailable()
    {
        return true;
    }

    public void VungleShowIncentiveVideo()
    {
        Debug.Log("Vungle: incentive video watched");
        NGUIManager.Instance.gameObject.SendMessage("VideoWatchedComplete");
    }
}

public class UnibillAPI
{
    public static readonly UnibillAPI Instance = new UnibillAPI();

    public void PurchaseItem(string productId)
    {
        Debug.Log("Unibill: " + productId + " not paid, nothing granted");
    }

    public void RestoreAllItems()
    {
        Debug.Log("Unibill: no purchase on record, nothing restored");
    }
}
