// Stand-in for the MoPub Android SDK (ads): banners print a line; interstitials always fill; GDPR does not apply.
using System.Collections;
using UnityEngine;

public static class MoPubAndroid
{
    public static bool IsSdkInitialized { get; private set; }
    public static bool? IsGdprApplicable { get; private set; } = false;
    /// <summary>
    /// Stays false here, so a consent dialog is never asked for, while the SDK sets it when GDPR
    /// applies and consent is still unknown.
    /// </summary>
    public static bool ShouldShowConsentDialog { get; private set; }
    public static MoPubBase.Consent.Status CurrentConsentStatus { get; private set; }

    public static void InitializeSdk(string adUnitId)
    {
        Debug.Log("MoPub: InitializeSdk " + adUnitId);
        IsSdkInitialized = true;
        StandInRunner.NextFrame(() => MoPubManager.RaiseSdkInitialized(adUnitId));
    }

    public static void LoadBannerPluginsForAdUnits(string[] adUnitIds)
    {
        Debug.Log("MoPub: LoadBannerPluginsForAdUnits " + string.Join(", ", adUnitIds));
    }

    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds)
    {
        Debug.Log("MoPub: LoadInterstitialPluginsForAdUnits " + string.Join(", ", adUnitIds));
    }

    public static void CreateBanner(string adUnitId, MoPubBase.AdPosition position)
    {
        Debug.Log("MoPub: CreateBanner " + adUnitId + " at " + position);
    }

    public static void ShowBanner(string adUnitId, bool shouldShow)
    {
        Debug.Log("MoPub: ShowBanner " + adUnitId + " " + shouldShow);
    }

    public static void DestroyBanner(string adUnitId)
    {
        Debug.Log("MoPub: DestroyBanner " + adUnitId);
    }

    public static void RequestInterstitialAd(string adUnitId, string keywords, string userDataKeywords)
    {
        Debug.Log("MoPub: RequestInterstitialAd " + adUnitId);
        StandInRunner.NextFrame(() => MoPubManager.RaiseInterstitialLoaded(adUnitId));
    }

    public static void ShowInterstitialAd(string adUnitId)
    {
        Debug.Log("MoPub: ShowInterstitialAd " + adUnitId);
        StandInRunner.Run(ShowInterstitial(adUnitId));
    }

    public static void LoadConsentDialog()
    {
        Debug.Log("MoPub: LoadConsentDialog");
    }

    public static void ShowConsentDialog()
    {
        Debug.Log("MoPub: ShowConsentDialog -> consented");
        StandInRunner.NextFrame(() =>
        {
            MoPubBase.Consent.Status oldStatus = CurrentConsentStatus;
            CurrentConsentStatus = MoPubBase.Consent.Status.Consented;
            MoPubManager.RaiseConsentStatusChanged(oldStatus, CurrentConsentStatus, true);
        });
    }

    private static IEnumerator ShowInterstitial(string adUnitId)
    {
        yield return null;
        MoPubManager.RaiseInterstitialShown(adUnitId);
        yield return null;
        MoPubManager.RaiseInterstitialDismissed(adUnitId);
    }
}
