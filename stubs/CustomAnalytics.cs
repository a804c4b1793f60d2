// Stand-in for the game's analytics service: each design event is logged.
using UnityEngine;

public static class CustomAnalytics
{
    public static void logDesignEvent(string eventName) => Debug.Log("Analytics " + eventName);
}
