using UnityEngine;

/// <summary>
/// Caches one wrapper per network for the life of the app.
/// </summary>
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
                // Wrappers are made with new instead of AddComponent, so they are not attached to
                // any GameObject.
                return instanceAmplitudeAnalytics ?? (instanceAmplitudeAnalytics = new AmplitudeAnalytics());

            case AnalyticsNetwork.Facebook:
                return instanceFacebookAnalytics ?? (instanceFacebookAnalytics = new FacebookAnalytics());

            case AnalyticsNetwork.Dordevel:
                return instanceDordevelAnalytics ?? (instanceDordevelAnalytics = new DordevelAnalytics());
            default:
                // Networks that are not handled here return null, so callers must check.
                return GetDummy();
        }
    }

    public static AbstractAnalytics GetDummy()
    {
        return null;
    }
}
