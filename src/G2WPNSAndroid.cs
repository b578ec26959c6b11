/*
 * Registers the device for Android push notifications and reacts to incoming ones. Start asks the
 * messaging plugin to check for pending notifications and to register. The result comes back
 * through the manager events, which OnEnable subscribes and OnDisable removes. A successful
 * registration builds a query string into regURL and starts a coroutine that posts it to the push
 * host. A failure at either stage ends in a log line. Incoming notifications are logged to
 * analytics, and their open_url is opened only while the shared isPNSURLOpened flag is clear;
 * opening it sets the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Mimic.Net.Http;
using System.Text;

public class G2WPNSAndroid : MonoBehaviour
{
    //Android Push Configuration
    private string regURL;
    const string host = "pns.example/android_devices/add";
    const string pnsEnvironment = "production";
    const float pnsAppVersion = 1.0f;
    private string pnsID = RALVENIXGameConstants.PNSID;
    private string message = string.Empty;

    // Use this for initialization
    void Start()
    {
        Prime31.GoogleCloudMessaging.checkForNotifications();
        Prime31.GoogleCloudMessaging.register("YOUR_GCM_SENDER_ID");
    }

    void OnEnable()
    {
        Prime31.GoogleCloudMessagingManager.registrationSucceededEvent += onRegistrationReceived;
        Prime31.GoogleCloudMessagingManager.notificationReceivedEvent += onNotificationReceived;
        Prime31.GoogleCloudMessagingManager.registrationFailedEvent += onRegFailed;
    }

    void OnDisable()
    {
        //Unsubscribe existing subscriptions
        Prime31.GoogleCloudMessagingManager.notificationReceivedEvent -= onNotificationReceived;
        Prime31.GoogleCloudMessagingManager.registrationSucceededEvent -= onRegistrationReceived;
        Prime31.GoogleCloudMessagingManager.registrationFailedEvent -= onRegFailed;
    }

    void OnApplicationFocus(bool focus)
    {
        // Removing each handler before adding it again leaves exactly one subscription per event,
        // whether or not it was already attached, because removing an absent delegate does
        // nothing.
        if (!focus)
        {
            Prime31.GoogleCloudMessagingManager.registrationSucceededEvent -= onRegistrationReceived;
            Prime31.GoogleCloudMessagingManager.notificationReceivedEvent -= onNotificationReceived;
            Prime31.GoogleCloudMessagingManager.registrationFailedEvent -= onRegFailed;
            Prime31.GoogleCloudMessagingManager.registrationSucceededEvent += onRegistrationReceived;
            Prime31.GoogleCloudMessagingManager.notificationReceivedEvent += onNotificationReceived;
            Prime31.GoogleCloudMessagingManager.registrationFailedEvent += onRegFailed;
        }
    }

    void onNotificationReceived(Dictionary<string, object> jsonDict)
    {
        GAHelper.LogEvent("App Open PNS", "D -" + DateMaster.instance.returnDays().ToString(), "Level " + RALVENIXGameConstants.lastUnlockedLevel);
        Debug.Log("JSONDict: " + jsonDict.ToString());
        // The dictionary indexer throws if badge, message or open_url is missing, and int.Parse
        // throws if badge is not an integer string.
        int ins_badge = int.Parse(jsonDict["badge"].ToString());
        message = jsonDict["message"].ToString();
        string open_url = jsonDict["open_url"].ToString();
        Debug.Log("Badge: " + ins_badge + " URL: " + open_url);
        if (!string.IsNullOrEmpty(open_url))
        {
            if (!RALVENIXGameConstants.isPNSURLOpened)
            {
                // The flag is set before the URL opens, so later notifications open nothing for as
                // long as it stays true.
                RALVENIXGameConstants.isPNSURLOpened = true;
                Application.OpenURL(open_url);
            }
        }
        ins_badge = 0;
        open_url = string.Empty;
    }

    void onRegistrationReceived(string regID)
    {
        Debug.Log("Registration Recieved "+regID);
        StringBuilder regBuilder = new StringBuilder();
        // Example: regID abc gives ?registration_id=abc&app_id= followed by the escaped pnsID,
        // then &app_version=1&apns_env=production, since 1.0f prints as 1.
        regBuilder.AppendFormat("?registration_id={0}", WWW.EscapeURL(regID));
        regBuilder.AppendFormat("&app_id={0}", WWW.EscapeURL(pnsID));
        regBuilder.AppendFormat("&app_version={0}", WWW.EscapeURL(pnsAppVersion.ToString()));
        regBuilder.AppendFormat("&apns_env={0}", WWW.EscapeURL(pnsEnvironment));
        regURL = regBuilder.ToString();
        StartCoroutine(RegDeviceForPush());
    }

    void onRegFailed(string error)
    {
        Debug.Log("Register Failed: " + error);
    }

    IEnumerator RegDeviceForPush()
    {
        // Passing a body makes WWW send a POST, so the same query string travels both in the URL
        // and as the UTF-8 body.
        WWW w = new WWW("http://" + host + regURL, Encoding.UTF8.GetBytes(regURL));
        yield return w;
        // Any transport or HTTP error is routed to onRegFailed, which only logs it.
        if (w.error == null)
            Debug.Log("Credentials: " + regURL + " ");
        else
            onRegFailed(w.error);
    }
}
