/*
 * Counts game overs. After a randomly chosen number of them, it reports the ad to analytics, asks
 * the plugin for an interstitial and draws a new target.
 */
using UnityEngine;
using SoltaVel;
using Dordevel;

public class ShowAdsWrapper : MonoBehaviour
{
    [Header("General settings")]
    [SerializeField]
    private IntRange showingAdsInRange = new IntRange() { min = 2, max = 5 };

    [Header("Debug info:")]
    [SerializeField]
    private int targetValue;

    [SerializeField]
    private int currentValue;

    private void Awake()
    {
        Init();
    }

    private void OnEnable()
    {
        GameState.GameOverEvent += GameState_GameOverEvent;
    }

    private void OnDisable()
    {
        GameState.GameOverEvent -= GameState_GameOverEvent;
    }

    private void Init()
    {
        currentValue = 0;
        // Integer Random.Range excludes its maximum, hence the +1: min 2 and max 5 give 2 to 5
        // inclusive.
        targetValue = Random.Range(showingAdsInRange.min, showingAdsInRange.max + 1);
    }

    private void GameState_GameOverEvent(object aSender)
    {
        currentValue++;

        if (IsTimeToShowAds())
        {
            if(AcceptAnalytics.Instance != null)
            {
                AcceptAnalytics.Instance.ConfirmAds();
            }

            DordevelLocator.getPlugin().ShowInterstitial();
            // The counter restarts after the request, whatever its outcome.
            Init();
        }
    }

    private bool IsTimeToShowAds()
    {
        return currentValue >= targetValue;
    }
}
