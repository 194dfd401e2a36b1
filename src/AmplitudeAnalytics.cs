/*
 * Forwards analytics to the Amplitude SDK singleton and initialises it only when a token for
 * Amplitude is available. The event overloads map straight onto logEvent, wrapping positional
 * strings in a dictionary, and a session start is sent as an ordinary Session_Start event.
 */
using UnityEngine;
using System.Collections.Generic;
using Dordevel.IDChecker;

public class AmplitudeAnalytics : AbstractAnalytics
{
    /// <summary>
    /// Hides the inherited type field; code holding an AbstractAnalytics reference reads the base
    /// field, not this one.
    /// </summary>
    public AnalyticsNetwork type;

    /// <summary>
    /// Also hides the base isInited, which is the one seen through an AbstractAnalytics reference.
    /// </summary>
    public new bool isInited { get; private set; }

    public override void Init()
    {
        if(!string.IsNullOrEmpty(DordevelIDChecker.GetTokenByType(TokenType.Amplitude)))
        {
            try
            {
                // Opt-out is the inverse of the plugin's personalised-ads consent, and it is set
                // before init.
                Amplitude.Instance.setOptOut(!DordevelLocator.getPlugin().CanShowPersonalizedAds);
                Amplitude.Instance.logging = false;
                Amplitude.Instance.init(DordevelIDChecker.GetTokenByType(TokenType.Amplitude));

                isInited = true;
            }
            catch (System.Exception)
            {
                // An exception from any of the three SDK calls leaves the flag false. With no
                // token the method does nothing, and the flag keeps its earlier value.
                isInited = false;
            }
        }
    }

    public override void GetStatus()
    {

    }

    public override void SetUserProperties(Dictionary<string, object> dict)
    {
        Amplitude.Instance.setUserProperties(dict);
    }

    public override void SessionStart(Dictionary<string, object> dict)
    {
        SendEvent("Session_Start", dict);
    }

    public override void SendEvent(string eventName)
    {
        // None of the send methods check isInited; they call the SDK directly.
        Amplitude.Instance.logEvent(eventName);
    }

    public override void SendEvent(string eventName, Dictionary<string, object> properties)
    {
        Amplitude.Instance.logEvent(eventName, properties);
    }

    public override void SendEvent(string eventName, string parameter1)
    {
        // Positional values go under fixed keys numbered from "parameter 1".
        Amplitude.Instance.logEvent(eventName, new Dictionary<string, object> { { "parameter 1", parameter1 } });
    }

    public override void SendEvent(string eventName, string parameter1, string parameter2)
    {
        Amplitude.Instance.logEvent(eventName, new Dictionary<string, object> { { "parameter 1", parameter1 }, { "parameter 2", parameter2 } });
    }

    public override void SendEvent(string eventName, string parameter1, string parameter2, string parameter3)
    {
        Amplitude.Instance.logEvent(eventName, new Dictionary<string, object> { { "parameter 1", parameter1 }, { "parameter 2", parameter2 }, { "parameter 3", parameter3 } });
    }

    public override void SendEvent(string eventName, string parameter1, string parameter2, string parameter3, string parameter4)
    {
        Amplitude.Instance.logEvent(eventName, new Dictionary<string, object> { { "parameter 1", parameter1 }, { "parameter 2", parameter2 }, { "parameter 3", parameter3 }, { "parameter 4", parameter4 } });
    }
}
