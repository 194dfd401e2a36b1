/*
 * Sends analytics through the DordevelAds component found in the scene, passing event names and up
 * to four string parameters straight through. A property dictionary is flattened into a single
 * string parameter. Session start, user properties and status are accepted but do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class DordevelAnalytics : AbstractAnalytics
{
    private DordevelAds _dordevelAdsObject;

    public new bool isInited { get; private set; }

    public override void Init()
    {
        // The lookup is done once. If no DordevelAds exists at Init, SendEvent calls will throw
        // until Init runs again.
        if (_dordevelAdsObject == null)
        {
            _dordevelAdsObject = GameObject.FindObjectOfType<DordevelAds>();
        }
    }

    public override void GetStatus()
    {

    }

    public override void SetUserProperties(Dictionary<string, object> dict)
    {

    }

    public override void SessionStart(Dictionary<string, object> dict)
    {

    }

    public override void SendEvent(string eventName)
    {
        _dordevelAdsObject.SendEvent(eventName);
    }

    public override void SendEvent(string eventName, Dictionary<string, object> properties)
    {
        var parameters = string.Empty;
        // properties must not be null. Each pair becomes key, colon, value and a semicolon, in
        // dictionary enumeration order: {a: 1, b: null} gives "a: 1; b: ; ". An empty dictionary
        // sends an empty string as the only parameter.
        if (properties.Count > 0)
        {
            foreach (var key in properties.Keys)
            {
                object obj = null;
                properties.TryGetValue(key, out obj);

                parameters += key + ": " + (obj == null ? "" : obj.ToString());
                parameters += "; ";
            }
        }

        // Goes through the one-parameter overload, so the flattened text reaches DordevelAds as
        // parameter1.
        SendEvent(eventName, parameters);
    }

    public override void SendEvent(string eventName, string parameter1)
    {
        _dordevelAdsObject.SendEvent(eventName, parameter1);
    }

    public override void SendEvent(string eventName, string parameter1, string parameter2)
    {
        _dordevelAdsObject.SendEvent(eventName, parameter1, parameter2);
    }

    public override void SendEvent(string eventName, string parameter1, string parameter2, string parameter3)
    {
        _dordevelAdsObject.SendEvent(eventName, parameter1, parameter2, parameter3);
    }

    public override void SendEvent(string eventName, string parameter1, string parameter2, string parameter3, string parameter4)
    {
        _dordevelAdsObject.SendEvent(eventName, parameter1, parameter2, parameter3, parameter4);
    }
}
