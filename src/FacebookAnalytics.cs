using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;

public class FacebookAnalytics : AbstractAnalytics
{
    /// <summary>
    /// Never set here, so it always stays false.
    /// </summary>
    public new bool isInited { get; private set; }

    /// <summary>
    /// Starting up and activating the app happen as one step: when the SDK is not ready yet,
    /// activation waits for the init callback.
    /// </summary>
    public override void Init()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            FB.Init(delegate { FB.ActivateApp(); });
        }
    }

    public override void GetStatus()
    {

    }

    public override void SessionStart(Dictionary<string, object> dict)
    {

    }

    public override void SetUserProperties(Dictionary<string, object> dict)
    {

    }

    public override void SendEvent(string p1/*eventName*/)
    {
        // Value sum 0, so only the count and the parameters mean anything.
        FB.LogAppEvent(p1, 0f, null);
    }

    public override void SendEvent(string p1/*eventName*/, Dictionary<string, object> properties)
    {
        FB.LogAppEvent(p1, 0f, properties);
    }

    public override void SendEvent(string p1, string p2)
    {
        // This wrapper uses the "value" keys, which differ from the Amplitude keys, so the same
        // call lands under different property names per service.
        FB.LogAppEvent(p1, 0f, new Dictionary<string, object> { { "value", p2 } });
    }

    public override void SendEvent(string p1, string p2, string p3)
    {
        FB.LogAppEvent(p1, 0f, new Dictionary<string, object> { { "value", p2 }, { "value 2", p3 } });
    }

    public override void SendEvent(string p1, string p2, string p3, string p4)
    {
        FB.LogAppEvent(p1, 0f, new Dictionary<string, object> { { "value", p2 }, { "value 2", p3 }, { "value 3", p4 } });
    }

    public override void SendEvent(string p1, string p2, string p3, string p4, string p5)
    {
        FB.LogAppEvent(p1, 0f, new Dictionary<string, object> { { "value", p2 }, { "value 2", p3 }, { "value 3", p4 }, { "value 4", p5 } });
    }

    /// <summary>
    /// Runs again on resume from pause, so each return to the app is reported.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                FB.Init(delegate { FB.ActivateApp(); });
            }
        }
    }
}
