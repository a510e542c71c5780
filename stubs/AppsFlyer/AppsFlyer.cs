// Stand-in for the AppsFlyer SDK for Unity (the legacy static AppsFlyer class, global
// namespace). No network: init answers at once with conversion data, sent like the native SDK
// does, by SendMessage("didReceiveConversionData", json) to the GameObject named by init's
// second argument (nothing is sent when no such object exists). Setting (environment variable):
//   SLOTS_AF_STATUS  the conversion data's af_status, "Organic" (default) or "Non-organic"
// Test hooks: TrackedEvents, LastConversionData, AppsFlyerKey, AppId.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class AppsFlyer
{
    /// <summary>One trackRichEvent call.</summary>
    public sealed class TrackedEvent
    {
        public TrackedEvent(string name, Dictionary<string, string> values)
        {
            Name = name;
            Values = values;
        }

        public string Name { get; private set; }
        public Dictionary<string, string> Values { get; private set; }
    }

    /// <summary>Test hook: every trackRichEvent call, oldest first.</summary>
    public static readonly List<TrackedEvent> TrackedEvents = new List<TrackedEvent>();

    private static int s_InitCalls;

    /// <summary>Test hook: the key given to setAppsFlyerKey.</summary>
    public static string AppsFlyerKey { get; private set; }

    /// <summary>Test hook: the id given to setAppID.</summary>
    public static string AppId { get; private set; }

    /// <summary>Test hook: the conversion data init sent last (null before init), whether or not
    /// a callback object received it.</summary>
    public static string LastConversionData { get; private set; }

    public static void setAppsFlyerKey(string key)
    {
        AppsFlyerKey = key;
        Console.WriteLine("[appsflyer] key " + key);
    }

    public static void setAppID(string appleAppId)
    {
        AppId = appleAppId;
        Console.WriteLine("[appsflyer] app id " + appleAppId);
    }

    public static void init(string devKey, string callbackObject)
    {
        s_InitCalls++;
        string status = Environment.GetEnvironmentVariable("SLOTS_AF_STATUS");
        if (string.IsNullOrEmpty(status))
        {
            status = "Organic";
        }
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["af_status"] = status;
        data["af_message"] = status.ToLowerInvariant() + " install";
        data["is_first_launch"] = s_InitCalls == 1 ? "true" : "false";
        data["install_time"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff");
        string json = JsonSerializer.Serialize(data);
        LastConversionData = json;

        GameObject target = GameObject.Find(callbackObject);
        Console.WriteLine("[appsflyer] init " + devKey + ": conversion data " + json
            + (target == null ? " (no GameObject \"" + callbackObject + "\" to receive it)" : " -> " + callbackObject));
        if (target != null)
        {
            target.SendMessage("didReceiveConversionData", json);
        }
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Dictionary<string, string> copy = eventValues == null ? new Dictionary<string, string>() : new Dictionary<string, string>(eventValues);
        TrackedEvents.Add(new TrackedEvent(eventName, copy));
        Console.WriteLine("[appsflyer] event " + eventName + " " + JsonSerializer.Serialize(copy));
    }
}
