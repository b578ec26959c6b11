// Stand-in for Prime31's Etcetera Android plug-in (alerts, toasts, progress dialog, review prompt, permissions): prints each request; an alert answers with its button.
using System;
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static void showAlert(string title, string message, string positiveButton)
        {
            Debug.Log("EtceteraAndroid: alert \"" + title + "\": " + message + " [" + positiveButton + "]");
            StandInRunner.NextFrame(() => EtceteraAndroidManager.RaiseAlertButtonClicked(positiveButton));
        }

        public static void showToast(string text, bool useShortDuration)
        {
            Debug.Log("EtceteraAndroid: toast \"" + text + "\"");
        }

        public static void showProgressDialog(string title, string message)
        {
            Debug.Log("EtceteraAndroid: progress dialog \"" + title + "\": " + message);
        }

        public static void hideProgressDialog()
        {
            Debug.Log("EtceteraAndroid: hide progress dialog");
        }

        public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isCustomLayout)
        {
            Debug.Log("EtceteraAndroid: review prompt \"" + title + "\": " + message);
        }

        /// <summary>
        /// Always false here, so every permission reads as not granted, while the plug-in reports
        /// whether Android has granted it.
        /// </summary>
        public static bool checkSelfPermission(string permission)
        {
            return false;
        }

        public static bool shouldShowRequestPermissionRationale(string permission)
        {
            return false;
        }

        /// <summary>
        /// No answer is sent back here, while the plug-in reports the user's choice through an
        /// event.
        /// </summary>
        public static void requestPermissions(string[] permissions, int requestCode)
        {
            Debug.Log("EtceteraAndroid: requestPermissions " + string.Join(", ", permissions) + " (" + requestCode + ")");
        }
    }

    public static class EtceteraAndroidManager
    {
        public static event Action<string> alertButtonClickedEvent;

        internal static void RaiseAlertButtonClicked(string buttonText)
        {
            if (alertButtonClickedEvent != null)
            {
                alertButtonClickedEvent(buttonText);
            }
        }
    }
}
