// Stand-in for the Flurry Analytics Unity plug-in: prints each event with its parameters instead
// of sending it, and keeps the timed events that it has running.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryAnalytics {
    static FlurryAnalytics instance;
    readonly HashSet<string> running = new HashSet<string>();

    public static FlurryAnalytics Instance() {
        return instance ?? (instance = new FlurryAnalytics());
    }

    public void LogEvent(string eventName) {
        LogEvent(eventName, null, false);
    }

    public void LogEvent(string eventName, Dictionary<string, string> parameters, bool timed) {
        if (timed) running.Add(eventName);
        Debug.Log("Flurry " + (timed ? "timed event " : "event ") + eventName + Describe(parameters));
    }

    public void LogTimedEvent(string eventName) {
        LogEvent(eventName, null, true);
    }

    public void LogTimedEvent(string eventName, Dictionary<string, string> parameters) {
        LogEvent(eventName, parameters, true);
    }

    public void EndTimedEvent(string eventName) {
        EndTimedEvent(eventName, null);
    }

    public void EndTimedEvent(string eventName, Dictionary<string, string> parameters) {
        Debug.Log(running.Remove(eventName)
            ? "Flurry end timed event " + eventName + Describe(parameters)
            : "Flurry end timed event " + eventName + ": no event of that name was started");
    }

    static string Describe(Dictionary<string, string> parameters) {
        return parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
    }
}
