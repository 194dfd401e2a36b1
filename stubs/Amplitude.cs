// Stand-in for the Amplitude SDK, an analytics service that is not rebuilt here: each call writes one
// line to the log, and nothing is logged while opted out.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Amplitude
{
    static Amplitude instance;

    bool optOut;

    public bool logging;

    public static Amplitude Instance => instance ?? (instance = new Amplitude());

    public void setOptOut(bool enabled)
    {
        optOut = enabled;
    }

    public void init(string apiKey) => Log("init", apiKey);

    public void logEvent(string evt) => Log("logEvent", evt);

    public void logEvent(string evt, IDictionary<string, object> properties) => Log("logEvent", evt + " " + Format(properties));

    public void setUserProperties(IDictionary<string, object> properties) => Log("setUserProperties", Format(properties));

    public void setUserProperty(string property, object value) => Log("setUserProperty", property + " = " + value);

    static string Format(IDictionary<string, object> properties) =>
        "{" + (properties == null ? string.Empty : string.Join(", ", properties.Select(p => p.Key + ": " + p.Value))) + "}";

    void Log(string call, string values)
    {
        if (!optOut)
        {
            Debug.LogFormat("Amplitude.{0}: {1}", call, values);
        }
    }
}
