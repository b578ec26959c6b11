// Stand-in for the Google Analytics v4 Unity plug-in: each hit prints a line.
using UnityEngine;

public class GoogleAnalyticsV4
{
    /// <summary>
    /// Filled when the class loads, so it is never null here, unlike the plug-in, whose instance is
    /// set by its component when that wakes.
    /// </summary>
    public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    public void StartSession()
    {
        Debug.Log("GoogleAnalytics: StartSession");
    }

    public void LogEvent(EventHitBuilder builder)
    {
        Debug.Log("GoogleAnalytics: event " + builder);
    }

    public void LogScreen(string title)
    {
        Debug.Log("GoogleAnalytics: screen " + title);
    }

    public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
    {
        Debug.Log("GoogleAnalytics: timing " + timingCategory + " " + timingInterval + " " + timingName + " " + timingLabel);
    }
}

public class EventHitBuilder
{
    private string category = "";
    private string action = "";
    private string label = "";
    private long value;

    public EventHitBuilder SetEventCategory(string eventCategory)
    {
        category = eventCategory;
        return this;
    }

    public EventHitBuilder SetEventAction(string eventAction)
    {
        action = eventAction;
        return this;
    }

    public EventHitBuilder SetEventLabel(string eventLabel)
    {
        label = eventLabel;
        return this;
    }

    public EventHitBuilder SetEventValue(long eventValue)
    {
        value = eventValue;
        return this;
    }

    public override string ToString()
    {
        return category + " / " + action + " / " + label + " / " + value;
    }
}
