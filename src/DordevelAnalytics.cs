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

    public override void SendEvent(string p1/*eventName*/)
    {
        _dordevelAdsObject.SendEvent(p1);
    }

    public override void SendEvent(string p1/*eventName*/, Dictionary<string, object> properties)
    {
        // Turns the dictionary into a single string such as "a: 1; b: x; " and sends it as one
        // value; a null value becomes empty text.
        var parameters = string.Empty;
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

        SendEvent(p1, parameters);
    }

    public override void SendEvent(string p1, string p2)
    {
        _dordevelAdsObject.SendEvent(p1, p2);
    }

    public override void SendEvent(string p1, string p2, string p3)
    {
        _dordevelAdsObject.SendEvent(p1, p2, p3);
    }

    public override void SendEvent(string p1, string p2, string p3, string p4)
    {
        _dordevelAdsObject.SendEvent(p1, p2, p3, p4);
    }

    public override void SendEvent(string p1, string p2, string p3, string p4, string p5)
    {
        _dordevelAdsObject.SendEvent(p1, p2, p3, p4, p5);
    }
}
