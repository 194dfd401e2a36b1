/*
 * Reports events to the Facebook SDK as app events with a value of zero. It makes sure the SDK is
 * initialised and logs the app activation both on Init and whenever the application resumes from
 * pause. Session start, user properties and status are accepted but do nothing.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;

public class FacebookAnalytics : AbstractAnalytics
{
    public new bool isInited { get; private set; }

    public override void Init()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            // ActivateApp is deferred to the init callback, so it runs only once the SDK reports
            // that it is ready.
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

    public override void SendEvent(string eventName)
    {
        FB.LogAppEvent(eventName, 0f, null);
    }

    public override void SendEvent(string eventName, Dictionary<string, object> properties)
    {
        FB.LogAppEvent(eventName, 0f, properties);
    }

    public override void SendEvent(string eventName, string parameter1)
    {
        // The first positional parameter goes under "value", and later ones go under "value 2"
        // through "value 4".
        FB.LogAppEvent(eventName, 0f, new Dictionary<string, object> { { "value", parameter1 } });
    }

    public override void SendEvent(string eventName, string parameter1, string parameter2)
    {
        FB.LogAppEvent(eventName, 0f, new Dictionary<string, object> { { "value", parameter1 }, { "value 2", parameter2 } });
    }

    public override void SendEvent(string eventName, string parameter1, string parameter2, string parameter3)
    {
        FB.LogAppEvent(eventName, 0f, new Dictionary<string, object> { { "value", parameter1 }, { "value 2", parameter2 }, { "value 3", parameter3 } });
    }

    public override void SendEvent(string eventName, string parameter1, string parameter2, string parameter3, string parameter4)
    {
        FB.LogAppEvent(eventName, 0f, new Dictionary<string, object> { { "value", parameter1 }, { "value 2", parameter2 }, { "value 3", parameter3 }, { "value 4", parameter4 } });
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Only a resume, with pauseStatus false, triggers activation; going into pause does
        // nothing.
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
