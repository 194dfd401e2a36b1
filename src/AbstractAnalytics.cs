using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Common surface for each tracking service. Every SendEvent overload forwards a name plus up to
/// four string values.
/// </summary>
public abstract class AbstractAnalytics : MonoBehaviour
{
    public AnalyticsNetwork type;

    /// <summary>
    /// Subclasses hide this with their own new property, so code that reads it through the base
    /// type always sees false.
    /// </summary>
    public bool isInited { get; private set; }

    public abstract void Init();
    public abstract void GetStatus();

    public abstract void SessionStart(Dictionary<string, object> dict);

    public abstract void SetUserProperties(Dictionary<string, object> dict);

    public abstract void SendEvent(string p1);

    public abstract void SendEvent(string p1, Dictionary<string, object> properties);

    public abstract void SendEvent(string p1, string p2);

    public abstract void SendEvent(string p1, string p2, string p3);

    public abstract void SendEvent(string p1, string p2, string p3, string p4);

    public abstract void SendEvent(string p1, string p2, string p3, string p4, string p5);
}
