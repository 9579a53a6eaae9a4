// Stand-in for the ad network's manager, as LevelManager calls it through Singleton<AdsManager>. No ad is
// fetched: an "ad" prints a line and reports that it was watched.
using UnityEngine;
using UnityEngine.Events;

public class AdsManager : MonoBehaviour
{
    public enum AdType
    {
        REWARDED_VIDEO,
        INTERSTATIAL,
    }

    // Whether the network has an ad ready; the host switches it (ads on / ads off).
    public static bool AdReady = true;

    public bool IsAdAvailable(AdType type)
    {
        return AdReady;
    }

    public void ShowAd(AdType type, UnityAction<bool> callback)
    {
        Debug.Log("ad: " + type + " played");
        callback(true);
    }

    public void HideBanner()
    {
        Debug.Log("ad: banner hidden");
    }
}
