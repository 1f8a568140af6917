// Stand-in for the Google Analytics v4 Unity plug-in: a component on the scene object "GAv4" that
// prints each hit with its fields instead of sending it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour {
    public void LogTiming(TimingHitBuilder builder) {
        Debug.Log("GA timing " + builder);
    }

    public void LogEvent(EventHitBuilder builder) {
        Debug.Log("GA event " + builder);
    }
}

public class HitBuilder<T> where T : HitBuilder<T> {
    readonly List<string> fields = new List<string>();

    protected T Set(string field, object value) {
        fields.Add(field + "=" + value);
        return (T)this;
    }

    public T SetCampaignSource(string source) => Set("campaignSource", source);
    public T SetCampaignMedium(string medium) => Set("campaignMedium", medium);
    public T SetCampaignContent(string content) => Set("campaignContent", content);
    public T SetCampaignName(string name) => Set("campaignName", name);

    public override string ToString() => string.Join(", ", fields);
}

public class TimingHitBuilder : HitBuilder<TimingHitBuilder> {
    public TimingHitBuilder SetTimingCategory(string category) => Set("timingCategory", category);
    public TimingHitBuilder SetTimingInterval(long interval) => Set("timingInterval", interval);
}

public class EventHitBuilder : HitBuilder<EventHitBuilder> {
    public EventHitBuilder SetEventCategory(string category) => Set("eventCategory", category);
    public EventHitBuilder SetEventAction(string action) => Set("eventAction", action);
}
