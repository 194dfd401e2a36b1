/*
 * Turns game-state events into analytics. A session start is reported once per instance, and each
 * gameplay restart sends level_started with the session number. Each game over sends
 * level_finished with session length, passed segments and last segment name, then increases the
 * stored game-over count. Events arrive only while the component is enabled, because the handlers
 * are attached in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using SoltaVel;
using System.Collections.Generic;
using Dordevel;

[RequireComponent(typeof(GameInstance))]
public class AcceptAnalytics : Singleton<AcceptAnalytics>
{
    [Header("Debug Info:")]
    [SerializeField]
    private bool sessionStartAccepted = false;

    public bool SessionStartAccepted { get { return sessionStartAccepted; } }

    protected override void Awake()
    {
        // Reset before base.Awake, which may destroy this object if another instance already
        // exists.
        sessionStartAccepted = false;
        base.Awake();
    }

    void OnEnable()
    {
        GameState.RestartGameProccessEvent += GameState_BeginGameplayEvent;
        GameState.GameOverEvent += GameState_GameOverEvent;
    }

    void OnDisable()
    {
        GameState.RestartGameProccessEvent -= GameState_BeginGameplayEvent;
        GameState.GameOverEvent -= GameState_GameOverEvent;
    }

    public void SessionStart()
    {
        // The flag is read through Instance, so a repeated call on the shared instance returns
        // without sending the event or incrementing the session number again.
        if (Instance.SessionStartAccepted) return;

        DordevelLocator.getPlugin().SendEvent("session_start");

        PlayerProfile.Instance.UserProperties.IncrementSessionNumber();

        sessionStartAccepted = true;
    }

    private void GameState_GameOverEvent(object aSender)
    {
        GameState lGameState = (GameState)aSender;
        // A null sender ends the handler before anything is sent or counted.
        if (lGameState == null) return;

        Dictionary<string, object> lProperties = new Dictionary<string, object>();
        lProperties.Add("sessionLenght", lGameState.TotalSessionLenght);
        lProperties.Add("passedSegments", lGameState.SegmentsPassed);
        lProperties.Add("segmentId", lGameState.LastSegmentName);
        DordevelLocator.getPlugin().SendEvent("level_finished", lProperties);

        PlayerProfile.Instance.UserProperties.IncrementGameoverCount();

        UnityEngine.Debug.LogFormat("AcceptAnalytics: Gameover: sessionLenght = {0}, passedSegments = {1}, segmentId = {2}", lGameState.TotalSessionLenght, lGameState.SegmentsPassed, lGameState.LastSegmentName);
    }

    private void GameState_BeginGameplayEvent(object aSender)
    {
        if ((GameState)aSender == null) return;

        Dictionary<string, object> lProperties = new Dictionary<string, object>();
        lProperties.Add("sessionNumber", PlayerProfile.Instance.UserProperties.SessionNumber);
        DordevelLocator.getPlugin().SendEvent("level_started", lProperties);

        UnityEngine.Debug.LogFormat("AcceptAnalytics: level_started: sessionNumber = {0}", PlayerProfile.Instance.UserProperties.SessionNumber);
    }

    public void ConfirmPurchase()
    {
        Debug.Log("Here we track in-app-purchase");
    }

    public void ConfirmAds()
    {
        // The network value goes to the plugin together with the event name; no properties are
        // attached.
        DordevelLocator.getPlugin().SendEvent("showing_ads", AnalyticsNetwork.Amplitude);

        Debug.LogFormat("ConfirmAds: {0}", "showing_ads");
    }
}
