// Stand-in for the analytics service: logs each event.
using UnityEngine;

public class AnalyticsManager
{
    public static readonly AnalyticsManager Instance = new AnalyticsManager();

    public void pSetEventStr(string eventName)
    {
        Debug.Log("Analytics event: " + eventName);
    }

    public void pSetEventKeyVal(string eventName, string value)
    {
        Debug.Log("Analytics event: " + eventName + " = " + value);
    }
}
