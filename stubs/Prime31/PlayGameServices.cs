// Stand-in for Prime31's Play Game Services plug-in: sign-in succeeds on the next frame and, as the device's account does, lasts for the
// install (a file in the data folder); achievements print a line.
#pragma warning disable CS0067
using System;
using System.IO;
using UnityEngine;

namespace Prime31
{
    public static class PlayGameServices
    {
        private static string SignedInFile
        {
            get { return Path.Combine(Application.DataFolder, "playgameservices-signedin"); }
        }

        public static bool isSignedIn()
        {
            return File.Exists(SignedInFile);
        }

        public static void authenticate()
        {
            Debug.Log("PlayGameServices: authenticate");
            StandInRunner.NextFrame(() =>
            {
                File.WriteAllText(SignedInFile, "player");
                GPGManager.RaiseAuthenticationSucceeded("player");
            });
        }

        public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
        {
            Debug.Log("PlayGameServices: unlockAchievement " + achievementId);
        }

        public static void showAchievements()
        {
            Debug.Log("PlayGameServices: showAchievements");
        }
    }

    public static class GPGManager
    {
        public static event Action<string> authenticationSucceededEvent;
        public static event Action<string> authenticationFailedEvent;

        internal static void RaiseAuthenticationSucceeded(string playerName)
        {
            if (authenticationSucceededEvent != null)
            {
                authenticationSucceededEvent(playerName);
            }
        }
    }
}
