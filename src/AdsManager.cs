/*
 * Owns one interstitial and one rewarded ad wrapper, each built from an ordered list of ad
 * networks and told to load as soon as it is created. The constructors and SetValues take these
 * lists either from SettingsSDK or from the caller. An interstitial is shown only after a minimum
 * number of seconds has passed since the last one actually shown. A rewarded ad is shown whenever
 * one is loaded, with the caller's completion and close callbacks passed through, and OnUpdate
 * must be called regularly to drive the rewarded wrapper.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SoltaVel;

public class AdsManager : AbstractAdsManager
{
    /// <summary>
    /// Time.time of the last interstitial shown; zero means none yet.
    /// </summary>
    private float _lastTimeInterstitialShown = 0f;

    private float InterstitialMinimalDelay = 5;
    private int NativeMinimalShowRate = 20;

    private DordevelInterstitialWrapper _interstitial;
    private DordevelRewardedWrapper _rewarded;
    private DordevelBannerWrapper _banner;
    private DordevelNativeWrapper _native;
    
    private DordevelAds _dordevelAds;

    public bool IsInterstitialLoaded
    {
        get { return _interstitial != null && _interstitial.IsLoaded; }
    }

    public override bool IsInterstitialLoadedMethod()
    {
        return _interstitial != null && _interstitial.IsLoaded;
    }

    public bool IsRewardedVideoLoaded
    {
        get { return _rewarded != null && _rewarded.IsLoaded; }
    }

    public override bool IsRewardedVideoLoadedMethod()
    {
        return _rewarded != null && _rewarded.IsLoaded;
    }

    public bool IsRewardedVideoShowing
    {
        get { return _rewarded != null && _rewarded.IsShowing; }
    }

    public override bool IsRewardedVideoShowingMethod()
    {
        return _rewarded != null && _rewarded.IsShowing;
    }

    public override void DisableInterstitialAds()
    {
        // With the wrapper gone, both interstitial loaded checks return false and ShowInterstitial
        // does nothing until SetValues builds a new wrapper.
        _interstitial = null;
    }

    public AdsManager() : base() 
    {
        initDordevelAds();

        _interstitial = new DordevelInterstitialWrapper(SettingsSDK.GetAdsNetworksQueue(SettingsSDK.AdTypes.Interstitial));
        _interstitial.Load();

        _rewarded = new DordevelRewardedWrapper(SettingsSDK.GetAdsNetworksQueue(SettingsSDK.AdTypes.Rewarded));
        _rewarded.Load();
    }

    public AdsManager(float InterstitialMinimalDelay, int NativeMinimalShowRate) : base()
    {
        this.InterstitialMinimalDelay = InterstitialMinimalDelay;
        this.NativeMinimalShowRate = NativeMinimalShowRate;

        initDordevelAds();

        _interstitial = new DordevelInterstitialWrapper(SettingsSDK.GetAdsNetworksQueue(SettingsSDK.AdTypes.Interstitial));
        _interstitial.Load();

        _rewarded = new DordevelRewardedWrapper(SettingsSDK.GetAdsNetworksQueue(SettingsSDK.AdTypes.Rewarded));
        _rewarded.Load();
    }

    public AdsManager(float InterstitialMinimalDelay, int NativeMinimalShowRate, List<AdNetwork> interstitialQueue, List<AdNetwork> rewardedQueue) : base()
    {
        this.InterstitialMinimalDelay = InterstitialMinimalDelay;
        this.NativeMinimalShowRate = NativeMinimalShowRate;

        initDordevelAds();

        _interstitial = new DordevelInterstitialWrapper(interstitialQueue);
        _interstitial.Load();

        _rewarded = new DordevelRewardedWrapper(rewardedQueue);
        _rewarded.Load();
    }

    /// <summary>
    /// Attaches DordevelAds to the object that holds DordevelPlugin if it is not there yet. With no
    /// plugin in the scene, _dordevelAds stays null.
    /// </summary>
    private void initDordevelAds()
    {
        var plugin = GameObject.FindObjectOfType<DordevelPlugin>();
        var pluginObject = plugin != null ? plugin.gameObject : null;
        if (pluginObject != null)
        {
            _dordevelAds = pluginObject.GetComponent<DordevelAds>();
            if (_dordevelAds == null)
            {
                _dordevelAds = pluginObject.AddComponent<DordevelAds>();
            }
        }
    }

    public override void SetValues(float InterstitialMinimalDelay, int NativeMinimalShowRate)
    {
        this.InterstitialMinimalDelay = InterstitialMinimalDelay;
        this.NativeMinimalShowRate = NativeMinimalShowRate;

        // Unlike the constructors, this does not call initDordevelAds. It replaces any existing
        // wrappers, including one cleared by DisableInterstitialAds.
        _interstitial = new DordevelInterstitialWrapper(SettingsSDK.GetAdsNetworksQueue(SettingsSDK.AdTypes.Interstitial));
        _interstitial.Load();

        _rewarded = new DordevelRewardedWrapper(SettingsSDK.GetAdsNetworksQueue(SettingsSDK.AdTypes.Rewarded));
        _rewarded.Load();
    }

    public override void ShowInterstitial()
    {
        if (!CheckInterstitialDelay())
        {
            return;
        }

        if (_interstitial != null && _interstitial.IsLoaded)
        {
            _interstitial.Show();
            // The time is recorded only when an ad was actually shown, so asking before one has
            // loaded does not restart the delay.
            SetInterstitialShownTime();
        }
    }

    public override void ShowRewarded(Action onComplete, Action onClose)
    {
        if (_rewarded != null && _rewarded.IsLoaded)
        {
            // If nothing is loaded, neither callback is invoked.
            _rewarded.Show(onComplete, onClose);
        }
    }

    bool CheckInterstitialDelay()
    {
        // Values below 0.5 count as never shown. Otherwise, with a 5 second delay and the last ad
        // at 10 s, a call at 14 s gives 10 < 9, false, and a call at 15.1 s gives 10 < 10.1, true.
        // A call at exactly 15 s is still blocked.
        if (_lastTimeInterstitialShown < 0.5f || (_lastTimeInterstitialShown < Time.time - InterstitialMinimalDelay))
        {
            return true;
        }

        return false;
    }

    void SetInterstitialShownTime()
    {
        _lastTimeInterstitialShown = Time.time;
    }

    public override void OnUpdate()
    {
        // Only the rewarded wrapper is ticked; the interstitial gets no per-frame call here.
        if (_rewarded != null)
        {
            _rewarded.OnUpdate();
        }
    }
}
