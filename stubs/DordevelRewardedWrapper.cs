// Stand-in for the ad SDK's rewarded video wrapper, an ad service that is not rebuilt here: an ad
// counts as loaded when the queue holds a network; once shown it is showing until the next OnUpdate,
// which completes and closes it.
using System;
using System.Collections.Generic;
using SoltaVel;
using UnityEngine;

public class DordevelRewardedWrapper
{
    readonly List<AdNetwork> queue;
    Action completed;
    Action closed;

    public DordevelRewardedWrapper(List<AdNetwork> queue)
    {
        this.queue = queue;
    }

    public bool IsLoaded { get; private set; }

    public bool IsShowing { get; private set; }

    public void Load()
    {
        IsLoaded = queue.Count > 0;
        Debug.Log(IsLoaded ? "DordevelRewardedWrapper: loaded from " + queue[0] : "DordevelRewardedWrapper: no network to load from");
    }

    public void Show(Action onComplete, Action onClose)
    {
        Debug.Log("DordevelRewardedWrapper: rewarded video shown by " + queue[0]);
        IsShowing = true;
        completed = onComplete;
        closed = onClose;
    }

    public void OnUpdate()
    {
        if (!IsShowing)
        {
            return;
        }

        IsShowing = false;
        Debug.Log("DordevelRewardedWrapper: rewarded video completed and closed");
        completed?.Invoke();
        closed?.Invoke();
        Load();
    }
}
