// Stand-in for the ironSource SDK's event hub: the rewarded-video events the game subscribes to, raised by the IronSource stand-in, and the interstitial events it subscribes to.
#pragma warning disable CS0067
using System;

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    /// <summary>
    /// Nothing here raises this event or those below it, so availability never changes and the
    /// interstitial events never fire, unlike the SDK.
    /// </summary>
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClosedEvent;

    internal static void RaiseRewardedVideoAdOpened()
    {
        if (onRewardedVideoAdOpenedEvent != null)
        {
            onRewardedVideoAdOpenedEvent();
        }
    }

    internal static void RaiseRewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        if (onRewardedVideoAdRewardedEvent != null)
        {
            onRewardedVideoAdRewardedEvent(placement);
        }
    }

    internal static void RaiseRewardedVideoAdClosed()
    {
        if (onRewardedVideoAdClosedEvent != null)
        {
            onRewardedVideoAdClosedEvent();
        }
    }
}
