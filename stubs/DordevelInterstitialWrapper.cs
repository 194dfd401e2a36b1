// Stand-in for the ad SDK's interstitial wrapper, an ad service that is not rebuilt here: an ad counts
// as loaded when the queue holds a network, and showing it writes which network showed it to the log.
using System.Collections.Generic;
using SoltaVel;
using UnityEngine;

public class DordevelInterstitialWrapper
{
    readonly List<AdNetwork> queue;

    public DordevelInterstitialWrapper(List<AdNetwork> queue)
    {
        this.queue = queue;
    }

    public bool IsLoaded { get; private set; }

    public void Load()
    {
        IsLoaded = queue.Count > 0;
        Debug.Log(IsLoaded ? "DordevelInterstitialWrapper: loaded from " + queue[0] : "DordevelInterstitialWrapper: no network to load from");
    }

    public void Show()
    {
        Debug.Log("DordevelInterstitialWrapper: interstitial shown by " + queue[0]);
        Load();
    }
}
