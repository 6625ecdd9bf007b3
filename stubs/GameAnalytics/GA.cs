// Stand-in for the GameAnalytics service (analytics, not rebuilt): a design event is only logged.
using UnityEngine;

public static class GA
{
    public static class API
    {
        public static class Design
        {
            public static void NewEvent(string eventName, float eventValue)
            {
                Debug.Log("GA event " + eventName + " " + eventValue);
            }
        }
    }
}
