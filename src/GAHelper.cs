/*
 * Static wrappers over GoogleAnalyticsV4.instance for sessions, events, screens and timings. Each
 * call does nothing when no instance exists, so callers can log at any time without their own null
 * check.
 */
using System.Collections.Generic;
using UnityEngine;

public class GAHelper
{
    public static void StartSession()
    {
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.StartSession();
        }
    }

    public static void LogEvent(string eventCategory, string eventAction = "Tapped")
    {
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
                .SetEventCategory(eventCategory)
                .SetEventAction(eventAction));
        }
    }

    /// <summary>
    /// eventValue defaults to 1 when a caller passes only category, action and label.
    /// </summary>
    public static void LogEvent(string eventCategory, string eventAction, string eventLabel, long eventValue = 1)
    {
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
                .SetEventCategory(eventCategory)
                .SetEventAction(eventAction)
                .SetEventLabel(eventLabel)
                .SetEventValue(eventValue));
        }
    }

    public static void LogScreen(string screenTitle)
    {
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogScreen(screenTitle);
        }
    }

    public static void LogTiming(string timingCategory, long timing, string name, string label)
    {
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogTiming(timingCategory, timing, name, label);
        }
    }

    public static void LogRichEvent(string eventName, params string[] properties)
    {
        Dictionary<string, string> eventProperties = new Dictionary<string, string>();
        // Properties are read as key, value pairs: (a, 1, b, 2) maps a to 1 and b to 2. An odd
        // count throws IndexOutOfRangeException on the last key, and a repeated key makes Add
        // throw.
        for (int i = 0; i < properties.Length; i += 2)
        {
            eventProperties.Add(properties[i], properties[i + 1]);
        }
    }
}
