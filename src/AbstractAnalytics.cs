/*
 * Base component for analytics back ends. Each subclass implements initialisation, status, session
 * start, user properties and a family of SendEvent overloads that take either a property
 * dictionary or up to four positional strings, so callers can hold any network behind one
 * AbstractAnalytics reference.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AbstractAnalytics : MonoBehaviour
{
    public AnalyticsNetwork type;

    public bool isInited { get; private set; }

    public abstract void Init();
    public abstract void GetStatus();

    public abstract void SessionStart(Dictionary<string, object> dict);

    public abstract void SetUserProperties(Dictionary<string, object> dict);

    public abstract void SendEvent(string eventName);

    public abstract void SendEvent(string eventName, Dictionary<string, object> properties);

    public abstract void SendEvent(string eventName, string parameter1);

    public abstract void SendEvent(string eventName, string parameter1, string parameter2);

    public abstract void SendEvent(string eventName, string parameter1, string parameter2, string parameter3);

    public abstract void SendEvent(string eventName, string parameter1, string parameter2, string parameter3, string parameter4);
}
