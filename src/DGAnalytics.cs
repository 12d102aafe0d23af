/*
 * Forwards custom analytics events, with or without a parameter dictionary, straight to Unity
 * Analytics and discards its result.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
using LitJson;


#pragma warning disable 282
public class DGAnalytics
{

    public static void CustomEvent(string customEventName)
    {
        Analytics.CustomEvent(customEventName);
    }

    public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
    {
        Analytics.CustomEvent(customEventName, eventData);
    }

}

#pragma warning restore 282
