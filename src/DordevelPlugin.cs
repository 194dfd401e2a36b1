using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Routes every analytics event to the wrappers of its networks and asks the ads manager for ads.
/// </summary>
public class DordevelPlugin : MonoBehaviour
{
    [Header("Ads settings")]
    [SerializeField]
    private float interstitialMinimalDelay = 5;
    [SerializeField]
    private int nativeMinimalShowRate = 20;

    [Header("Analytics settings")]
    [SerializeField]
    private List<AnalyticsNetwork> analyticsNetworks = new List<AnalyticsNetwork> { AnalyticsNetwork.Amplitude, AnalyticsNetwork.Facebook, AnalyticsNetwork.Dordevel };

    [SerializeField]
    private bool canShowPersonalizedAds = true;

    private AbstractAdsManager adsManager;
    private List<AbstractAnalytics> wrappers = new List<AbstractAnalytics>();

    public bool CanShowPersonalizedAds => canShowPersonalizedAds;

    void Awake()
    {
        adsManager = new AdsManager(interstitialMinimalDelay, nativeMinimalShowRate);

        foreach (var network in analyticsNetworks)
        {
            var wrapper = AnalyticsFactory.GetWrapperFor(network);
            if (wrapper == null)
            {
                continue;
            }

            wrapper.Init();
            wrappers.Add(wrapper);
        }
    }

    void Update()
    {
        adsManager.OnUpdate();
    }

    public void SendEvent(string eventName)
    {
        foreach (var wrapper in wrappers)
        {
            wrapper.SendEvent(eventName);
        }
    }

    public void SendEvent(string eventName, Dictionary<string, object> properties)
    {
        foreach (var wrapper in wrappers)
        {
            wrapper.SendEvent(eventName, properties);
        }
    }

    /// <summary>
    /// Sends to that network only.
    /// </summary>
    public void SendEvent(string eventName, AnalyticsNetwork network)
    {
        AnalyticsFactory.GetWrapperFor(network)?.SendEvent(eventName);
    }

    public void ShowInterstitial()
    {
        adsManager.ShowInterstitial();
    }
}
