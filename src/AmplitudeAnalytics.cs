using UnityEngine;
using System.Collections.Generic;
using Dordevel.IDChecker;

public class AmplitudeAnalytics : AbstractAnalytics
{
    /// <summary>
    /// Hides the base field, so a network type set through an AbstractAnalytics reference is not
    /// the one read here.
    /// </summary>
    public AnalyticsNetwork type;

    public new bool isInited { get; private set; }

    public override void Init()
    {
        // Without a token nothing is set up and isInited stays false.
        if(!string.IsNullOrEmpty(DordevelIDChecker.GetTokenByType(TokenType.Amplitude)))
        {
            try
            {
                // Opt-out is set before init and follows the plugin's personalized-ads consent.
                Amplitude.Instance.setOptOut(!DordevelLocator.getPlugin().CanShowPersonalizedAds);
                Amplitude.Instance.logging = false;
                Amplitude.Instance.init(DordevelIDChecker.GetTokenByType(TokenType.Amplitude));

                isInited = true;
            }
            catch (System.Exception)
            {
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

    public override void SendEvent(string p1/*eventName*/)
    {
        Amplitude.Instance.logEvent(p1);
    }

    public override void SendEvent(string p1/*eventName*/, Dictionary<string, object> properties)
    {
        Amplitude.Instance.logEvent(p1, properties);
    }

    public override void SendEvent(string p1, string p2)
    {
        // Positional values go under fixed keys numbered from "parameter 1", and p1 is the event
        // name.
        Amplitude.Instance.logEvent(p1, new Dictionary<string, object> { { "parameter 1", p2 } });
    }

    public override void SendEvent(string p1, string p2, string p3)
    {
        Amplitude.Instance.logEvent(p1, new Dictionary<string, object> { { "parameter 1", p2 }, { "parameter 2", p3 } });
    }

    public override void SendEvent(string p1, string p2, string p3, string p4)
    {
        Amplitude.Instance.logEvent(p1, new Dictionary<string, object> { { "parameter 1", p2 }, { "parameter 2", p3 }, { "parameter 3", p4 } });
    }

    public override void SendEvent(string p1, string p2, string p3, string p4, string p5)
    {
        Amplitude.Instance.logEvent(p1, new Dictionary<string, object> { { "parameter 1", p2 }, { "parameter 2", p3 }, { "parameter 3", p4 }, { "parameter 4", p5 } });
    }
}
