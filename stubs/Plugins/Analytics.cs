// Stand-in for the analytics service: each event is printed as "Analytics: <event>" instead of sent.
using UnityEngine;

public static class CustomAnalytics
{
    public static void logDesignEvent(string eventName)
    {
        Log(eventName);
    }

    public static void logLevelStarted(string chapter, string kind, string level)
    {
        Log("Level started " + chapter + ":" + kind + ":" + level);
    }

    public static void logLevelFailed(string chapter, string kind, string level)
    {
        Log("Level failed " + chapter + ":" + kind + ":" + level);
    }

    public static void logLevelCompleted(string chapter, string kind, string level)
    {
        Log("Level completed " + chapter + ":" + kind + ":" + level);
    }

    static void Log(string text)
    {
        Debug.Log("Analytics: " + text);
    }
}
