// Stand-in for Prime31's Google Cloud Messaging plug-in (push): registration succeeds on the next frame; a notification arrives when the device delivers one (the host's push command).
#pragma warning disable CS0067
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class GoogleCloudMessaging
    {
        public static void checkForNotifications()
        {
            Debug.Log("GoogleCloudMessaging: checkForNotifications -> none");
        }

        public static void register(string gcmSenderId)
        {
            Debug.Log("GoogleCloudMessaging: register " + gcmSenderId);
            StandInRunner.NextFrame(() => GoogleCloudMessagingManager.RaiseRegistrationSucceeded("registration-id"));
        }

        // A push notification the device delivers: it reaches the game on the next frame.
        public static void Receive(Dictionary<string, object> notification)
        {
            StandInRunner.NextFrame(() => GoogleCloudMessagingManager.RaiseNotificationReceived(notification));
        }
    }

    public static class GoogleCloudMessagingManager
    {
        public static event Action<string> registrationSucceededEvent;
        public static event Action<string> registrationFailedEvent;
        public static event Action<Dictionary<string, object>> notificationReceivedEvent;

        internal static void RaiseRegistrationSucceeded(string registrationId)
        {
            if (registrationSucceededEvent != null)
            {
                registrationSucceededEvent(registrationId);
            }
        }

        internal static void RaiseNotificationReceived(Dictionary<string, object> notification)
        {
            if (notificationReceivedEvent != null)
            {
                notificationReceivedEvent(notification);
            }
        }
    }
}
