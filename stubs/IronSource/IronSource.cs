// Stand-in for the ironSource SDK (ads): interstitials print a line; a rewarded video is always available and, when shown, opens, rewards and closes on the next frames.
using System.Collections;
using UnityEngine;

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    private IronSource()
    {
    }

    public void setUserId(string userId)
    {
        Debug.Log("IronSource: setUserId " + userId);
    }

    public void init(string appKey, params string[] adUnits)
    {
        Debug.Log("IronSource: init " + appKey + " " + string.Join(", ", adUnits));
    }

    public void validateIntegration()
    {
        Debug.Log("IronSource: validateIntegration");
    }

    public void onApplicationPause(bool isPaused)
    {
        Debug.Log("IronSource: onApplicationPause " + isPaused);
    }

    public bool isRewardedVideoAvailable()
    {
        return true;
    }

    public void showRewardedVideo(string placementName = "DefaultRewardedVideo")
    {
        Debug.Log("IronSource: showRewardedVideo " + placementName);
        StandInRunner.Run(PlayRewardedVideo(placementName));
    }

    public void loadInterstitial()
    {
        Debug.Log("IronSource: loadInterstitial");
    }

    public bool isInterstitialReady()
    {
        // Always true here, even before loadInterstitial, while the SDK reports ready only once an
        // interstitial has loaded.
        return true;
    }

    public void showInterstitial()
    {
        Debug.Log("IronSource: showInterstitial");
    }

    private static IEnumerator PlayRewardedVideo(string placementName)
    {
        yield return null;
        IronSourceEvents.RaiseRewardedVideoAdOpened();
        yield return null;
        IronSourceEvents.RaiseRewardedVideoAdRewarded(new IronSourcePlacement(placementName));
        yield return null;
        IronSourceEvents.RaiseRewardedVideoAdClosed();
    }
}
