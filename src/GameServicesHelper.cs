/*
 * Handles Google Play Games sign-in and achievements. authenticate runs only online, only when not
 * signed in, and only while HasBeenAskedToLogin is false, which it then sets. Both sign-in paths
 * attach the success and failure handlers, and each handler detaches both, so a pair lives for one
 * attempt. shouldShowAchievement carries a Trophy tap across a pending sign-in, so the achievement
 * list opens once sign-in succeeds.
 */
using Prime31;
using System;
using UnityEngine;

public class GameServicesHelper : MonoBehaviour {

    static public bool shouldShowAchievement=false;

    //called form Start
    public static void authenticate()
    {
        if (RALVENIXGameConstants.IsInternetAvailable() && !PlayGameServices.isSignedIn() && !RALVENIXGameConstants.HasBeenAskedToLogin)
        {
            RALVENIXGameConstants.HasBeenAskedToLogin = true;
            PlayGameServices.authenticate();
            GPGManager.authenticationSucceededEvent += AuthenticationSucceededEvent;
            GPGManager.authenticationFailedEvent += AuthenticationFailedEvent;
        }
    }

    static void AuthenticationSucceededEvent(string param)
    {
        //Called when player login to play services
        //and wants to open achievement listview
        if (shouldShowAchievement)
        {
            // Cleared before showing, so a later sign-in that was not started from the Trophy
            // button does not reopen the list.
            shouldShowAchievement = false;
            GameServicesHelper.ShowAchievementsUI();
        }
        GPGManager.authenticationSucceededEvent -= AuthenticationSucceededEvent;
        GPGManager.authenticationFailedEvent -= AuthenticationFailedEvent;
    }

    static void AuthenticationFailedEvent(string error)
    {
        GPGManager.authenticationSucceededEvent -= AuthenticationSucceededEvent;
        GPGManager.authenticationFailedEvent -= AuthenticationFailedEvent;
        // Only this error code gets a user-facing alert; other failures end silently after the
        // handlers detach.
        if (error.Contains("SERVICE_VERSION_UPDATE_REQUIRED"))
        {
            EtceteraAndroid.showAlert("Update Google Play Services", "Unfortunately your Google Play Services App is not updated. Please update it with the latest version and restart the game.", "Update Now");
        }
        
    }

    //For unlocking achievements
    //Called when required
    public static void UnlockAchievements(string id)
    {
        // The achievement id doubles as a PlayerPrefs key marking it as reported, so each id is
        // unlocked at most once on this device. When the player is not signed in, nothing is
        // stored and a later call tries again.
        if (!PlayerPrefs.HasKey(id))
        {
            if (PlayGameServices.isSignedIn())
            {
                PlayGameServices.unlockAchievement(id, true);
                PlayerPrefs.SetInt(id, 1);
                PlayerPrefs.Save();
            }
        }
    }

    //Called to show achievement UI - calken on Trophy Button tap
    public static void ShowAchievementsUI()
    {
        if (RALVENIXGameConstants.IsInternetAvailable())
        {
            if (PlayGameServices.isSignedIn())
            {
                PlayGameServices.showAchievements();
            }
            else
            {
                // Remembered so AuthenticationSucceededEvent opens the list once sign-in
                // completes.
                shouldShowAchievement = true;
                PlayGameServices.authenticate();
                GPGManager.authenticationSucceededEvent += AuthenticationSucceededEvent;
                GPGManager.authenticationFailedEvent += AuthenticationFailedEvent;
            }
        }
        else
        {
            EventManager.NoInternetEvent.Invoke(true, RALVENIXGameConstants.NoInternetText);
        }
    }
}
