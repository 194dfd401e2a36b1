/*
 * Exercises the analytics and ads code through a running TestGame. Each test starts a game and
 * drives it with button clicks, EngineLoop time, or direct calls on AdsManager and the Dordevel
 * plugin. It then asserts on game.Log, where every call to a network shows up as one text line
 * with its payload. Each TestGame is disposed by its using declaration when its test ends. One
 * test rewrites the shipped DordevelTokens.json and puts it back in a finally block, because
 * SettingsSDK builds its ad queues from that file and other tests read the same copy.
 */
using System;
using System.IO;
using System.Linq;
using SoltaVel;
using UnityEngine;
using Xunit;

public class AnalyticsAdsTests
{
    // Each event reaches each network under its own keys; user properties reach Amplitude.
    [Fact]
    public void EventsReachEveryNetwork()
    {
        using var game = new TestGame();
        game.Start();

        TestGame.Click("Play");
        // Three seconds after Play with no taps is enough for the car to crash, as FlowTests also
        // shows. That is why level_finished with one passed segment and the gameover_count
        // property are already logged.
        EngineLoop.RunSeconds(3);

        Assert.Contains("Amplitude.logEvent: session_start", game.Log);
        Assert.Contains("FB.LogAppEvent: session_start 0 {}", game.Log);
        Assert.Contains("DordevelAds.SendEvent: session_start", game.Log);
        // The session length depends on timing, so only its digits are matched. Amplitude and FB
        // log the keys in braces, while DordevelAds logs them joined by "; " with a trailing
        // separator.
        Assert.Matches(@"Amplitude.logEvent: level_finished \{sessionLenght: [\d.]+, passedSegments: 1, segmentId: L0\}", game.Log);
        Assert.Matches(@"FB.LogAppEvent: level_finished 0 \{sessionLenght: [\d.]+, passedSegments: 1, segmentId: L0\}", game.Log);
        Assert.Matches(@"DordevelAds.SendEvent: level_finished, sessionLenght: [\d.]+; passedSegments: 1; segmentId: L0; ", game.Log);
        Assert.Contains("Amplitude.setUserProperty: gameover_count = 1", game.Log);
    }

    // Amplitude is opted out while personalized ads may not be shown.
    [Fact]
    public void AmplitudeOptOutFollowsConsent()
    {
        using var game = new TestGame();
        game.Start();
        var plugin = DordevelLocator.getPlugin();
        var amplitude = AnalyticsFactory.GetWrapperFor(AnalyticsNetwork.Amplitude);

        // After each consent change, Init is called again before an event is sent, so the wrapper
        // is set up under the new flag.
        GameScene.Set(plugin, "canShowPersonalizedAds", false);
        amplitude.Init();
        plugin.SendEvent("hidden_event");
        GameScene.Set(plugin, "canShowPersonalizedAds", true);
        amplitude.Init();
        plugin.SendEvent("shown_event");

        Assert.DoesNotContain("Amplitude.logEvent: hidden_event", game.Log);
        // FB still gets the hidden event, so the consent flag silences Amplitude alone.
        Assert.Contains("FB.LogAppEvent: hidden_event", game.Log);
        Assert.Contains("Amplitude.logEvent: shown_event", game.Log);
    }

    // An interstitial after its random count of game overs, reported to Amplitude only.
    [Fact]
    public void InterstitialAfterSomeGameOvers()
    {
        using var game = new TestGame();
        game.Start();
        var wrapper = UnityEngine.Object.FindObjectOfType<ShowAdsWrapper>();
        // TestGame.Field reads the wrapper's private target count.
        int target = (int)TestGame.Field(wrapper, "targetValue");
        Assert.InRange(target, 2, 5);

        // Each round is one game over. The check at the top of round k runs after k-1 game overs.
        // With a target of 3, there is no ad after 1 or 2 game overs, and after the loop exactly
        // one has been shown.
        for (int gameOver = 1; gameOver <= target; gameOver++)
        {
            Assert.DoesNotContain("interstitial shown", game.Log);
            TestGame.Click("Play");
            EngineLoop.RunSeconds(3);
            TestGame.Click("Continue");
        }

        Assert.Single(game.Log.Split('\n'), l => l == "DordevelInterstitialWrapper: interstitial shown by Dordevel");
        Assert.Contains("Amplitude.logEvent: showing_ads", game.Log);
        Assert.DoesNotContain("FB.LogAppEvent: showing_ads", game.Log);
        Assert.DoesNotContain("DordevelAds.SendEvent: showing_ads", game.Log);
    }

    // No second interstitial within the minimal delay; disabled until SetValues.
    [Fact]
    public void InterstitialKeepsItsDelayAndCanBeDisabled()
    {
        using var game = new TestGame();
        game.Start();
        var ads = new AdsManager(5, 20);
        // Counts log lines, so every interstitial shown so far, from any source, is included.
        int Shown() => game.Log.Split('\n').Count(l => l.Contains("interstitial shown"));

        EngineLoop.RunSeconds(1);
        ads.ShowInterstitial();
        EngineLoop.RunSeconds(1);
        ads.ShowInterstitial();
        // The second request, one second after the first, is refused.
        Assert.Equal(1, Shown());

        EngineLoop.RunSeconds(5);
        ads.DisableInterstitialAds();
        // Seven seconds have passed by now, so the refusal here comes from the disable call and
        // not from the delay.
        ads.ShowInterstitial();
        Assert.False(ads.IsInterstitialLoaded);
        Assert.Equal(1, Shown());

        // SetValues turns interstitials back on, and the next request is shown right away.
        ads.SetValues(5, 20);
        ads.ShowInterstitial();
        Assert.Equal(2, Shown());
    }

    // A loaded rewarded video is shown, then completed and closed.
    [Fact]
    public void RewardedVideoCallsBothCallbacks()
    {
        using var game = new TestGame();
        game.Start();
        var ads = new AdsManager(5, 20);
        bool completed = false, closed = false;

        Assert.True(ads.IsRewardedVideoLoaded);
        // The close callback records whether completion had already happened. So closed ends true
        // only if completion fires before closing.
        ads.ShowRewarded(() => completed = true, () => closed = closed || completed);
        Assert.True(ads.IsRewardedVideoShowing);
        // One OnUpdate is enough to run the shown video to its end.
        ads.OnUpdate();

        Assert.True(completed);
        Assert.True(closed);
        Assert.False(ads.IsRewardedVideoShowing);
    }

    // A queue token's unknown network names are skipped.
    [Fact]
    public void QueueSkipsUnknownNetworks()
    {
        string tokens = Path.Combine(AppContext.BaseDirectory, "Resources", "DordevelTokens.json");
        string shipped = File.ReadAllText(tokens);
        try
        {
            // The value mixes spaces and an unknown name. The expected queue keeps the known names
            // in their written order.
            File.WriteAllText(tokens, "{\"Items\":[{\"Name\":\"Queue_rewarded\",\"Value\":\"AdMob, Nowhere,Vungle\"}]}");

            Assert.Equal(new[] { AdNetwork.AdMob, AdNetwork.Vungle }, SettingsSDK.GetAdsNetworksQueue(SettingsSDK.AdTypes.Rewarded));
            // With no Queue_interstitial entry in the file, the interstitial queue is empty.
            Assert.Empty(SettingsSDK.GetAdsNetworksQueue(SettingsSDK.AdTypes.Interstitial));
        }
        finally
        {
            File.WriteAllText(tokens, shipped);
        }
    }
}
