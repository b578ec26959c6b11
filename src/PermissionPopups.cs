using UnityEngine;

/// <summary>
/// Holds the consent popup and the terms and privacy link handlers; the last instance to wake is
/// kept in instance.
/// </summary>
public class PermissionPopups : MonoBehaviour
{
    public GameObject RALVENIXConsentPopUp;

    private bool isMopubConsentDialogLoaded;

    public static PermissionPopups instance;

    void Awake()
    {
        // Intro reaches the popup through this field, so this object must be awake before Intro
        // touches it.
        instance = this;
    }

    // Called with Tos button click event
    public void ShowTermsOfService()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string[] btns = { "OK" };
            Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
        else
        {
            GAHelper.LogEvent("screen_button_tap", "terms_of_service", "intro_screen", 1);
            Application.OpenURL("http://www.publisher.example/corporate/terms-of-service.asp");
        }
    }

    // Called with Privacy Policy button click event
    public void ShowPrivacyPolicy()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string[] btns = { "OK" };
            Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
        else
        {
            GAHelper.LogEvent("screen_button_tap", "privacy_policy", "intro_screen", 1);
            Application.OpenURL("http://www.publisher.example/corporate/privacy-policy.asp");
        }
    }

    // Checks whether the consent popups have to be shown
    public bool ShouldShowConsentPopups()
    {
        // Returns true only when the SDK is initialised and consent is either not required or
        // already given. The popup starts hidden here and is shown again only in the GDPR branch
        // where consent is still missing.
        RALVENIXConsentPopUp.SetActive(false);
        Debug.Log("Showing Consent Popup");

        // Mopub SDK already initialised
        if (MoPubAndroid.IsSdkInitialized)
        {
            Debug.Log("Mopub SDK initialised");

            // Mopub https://developers.mopub.com/publishers/sdk/best-practices/gdpr/
            // If SDK initalized and  shouldShowConsentDialog is true then only inside gdpr countries consent popups will fire off.
            // https://developers.mopub.com/publishers/sdk/android/gdpr/
            if (MoPubAndroid.ShouldShowConsentDialog)
            {
                Debug.Log("in GDPR region: Consent Status " + MoPubAndroid.CurrentConsentStatus.ToString());

                if (MoPubAndroid.CurrentConsentStatus != MoPubBase.Consent.Status.Consented)
                {
                    Debug.Log("Showing Consent Popups");
                    GAHelper.LogEvent("gdpr_popup", "Tapped");

                    // Show RALVENIX popup.
                    // Mopub popup will be shown with RALVENIX popup close button
                    RALVENIXConsentPopUp.SetActive(true);
                    MoPubAndroid.LoadConsentDialog();

                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        // SDK is not initialised yet
        return false;
    }
}
