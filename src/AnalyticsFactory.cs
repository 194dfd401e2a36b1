/*
 * Hands out one shared analytics wrapper per supported network. Each wrapper is created on its
 * first request and cached in a static field for later calls. A network without a case gets
 * GetDummy, which returns null, so callers must check the result. The factory never calls Init on
 * the wrappers it returns.
 */
using UnityEngine;

public class AnalyticsFactory : MonoBehaviour
{
    static DummyNetwork instanceDummyNetwork = null;
    static AmplitudeAnalytics instanceAmplitudeAnalytics = null;
    static FacebookAnalytics instanceFacebookAnalytics = null;
    static DordevelAnalytics instanceDordevelAnalytics = null;

    public static AbstractAnalytics GetWrapperFor(AnalyticsNetwork network)
    {
        switch (network)
        {
            case AnalyticsNetwork.Amplitude:
                // Each wrapper is added to a GameObject of its own that survives scene loads; a
                // component made with new would count as null.
                return instanceAmplitudeAnalytics ?? (instanceAmplitudeAnalytics = CreateWrapper<AmplitudeAnalytics>());

            case AnalyticsNetwork.Facebook:
                return instanceFacebookAnalytics ?? (instanceFacebookAnalytics = CreateWrapper<FacebookAnalytics>());

            case AnalyticsNetwork.Dordevel:
                return instanceDordevelAnalytics ?? (instanceDordevelAnalytics = CreateWrapper<DordevelAnalytics>());
            default:
                return GetDummy();
        }
    }

    private static T CreateWrapper<T>() where T : AbstractAnalytics
    {
        // The GameObject is named after the wrapper type and kept across scene loads.
        var wrapperObject = new GameObject(typeof(T).Name);
        DontDestroyOnLoad(wrapperObject);
        return wrapperObject.AddComponent<T>();
    }

    public static AbstractAnalytics GetDummy()
    {
        return null;
    }
}
