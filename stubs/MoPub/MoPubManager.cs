// Stand-in for the MoPub SDK's event hub: the events the game subscribes to, raised by the MoPubAndroid stand-in.
#pragma warning disable CS0067
using System;

public static class MoPubManager
{
    public static event Action<string> OnSdkInitalizedEvent;
    public static event Action<MoPubBase.Consent.Status, MoPubBase.Consent.Status, bool> OnConsentStatusChangedEvent;

    /// <summary>
    /// No code here raises the banner events or the interstitial failed, clicked and expired
    /// events, so their subscribers are never called, unlike with the SDK.
    /// </summary>
    public static event Action<string, float> OnAdLoadedEvent;
    public static event Action<string, string> OnAdFailedEvent;
    public static event Action<string> OnAdClickedEvent;
    public static event Action<string> OnAdExpandedEvent;
    public static event Action<string> OnAdCollapsedEvent;

    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialShownEvent;
    public static event Action<string> OnInterstitialClickedEvent;
    public static event Action<string> OnInterstitialDismissedEvent;
    public static event Action<string> OnInterstitialExpiredEvent;

    internal static void RaiseSdkInitialized(string adUnitId)
    {
        if (OnSdkInitalizedEvent != null)
        {
            OnSdkInitalizedEvent(adUnitId);
        }
    }

    internal static void RaiseConsentStatusChanged(MoPubBase.Consent.Status oldStatus, MoPubBase.Consent.Status newStatus, bool canCollectPersonalInfo)
    {
        if (OnConsentStatusChangedEvent != null)
        {
            OnConsentStatusChangedEvent(oldStatus, newStatus, canCollectPersonalInfo);
        }
    }

    internal static void RaiseInterstitialLoaded(string adUnitId)
    {
        if (OnInterstitialLoadedEvent != null)
        {
            OnInterstitialLoadedEvent(adUnitId);
        }
    }

    internal static void RaiseInterstitialShown(string adUnitId)
    {
        if (OnInterstitialShownEvent != null)
        {
            OnInterstitialShownEvent(adUnitId);
        }
    }

    internal static void RaiseInterstitialDismissed(string adUnitId)
    {
        if (OnInterstitialDismissedEvent != null)
        {
            OnInterstitialDismissedEvent(adUnitId);
        }
    }
}
