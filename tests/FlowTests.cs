/*
 * Runs whole player flows through a TestGame: menu, play, crash or finish, result and back, plus
 * car choice, experiment fetch and the frame rate display. Tests advance the game with
 * EngineLoop.RunSeconds or RunFrames and check scene objects, GameState, PlayerProfile,
 * PlayerPrefs and game.Log. Calling game.Start again inside one test reloads the scene while saved
 * settings carry over. That is how the car choice, the kept experiment and the growing session
 * number are checked.
 */
using System;
using System.IO;
using System.Linq;
using Dordevel;
using Dordevel.Environments;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlowTests
{
    // Play, crash into the first corner's barrier, the result, back to the menu;
    // in a scene loaded a second time, so the first one's scripts must no longer answer.
    [Fact]
    public void PlayCrashAndContinue()
    {
        using var game = new TestGame();
        game.Start();
        // The second Start reloads the scene. Any script left from the first load that still
        // answered would break the single-run state checked below.
        game.Start();
        var state = Singleton<GameState>.Instance;
        var music = TestGame.Get<AudioSource>("Music");
        // After 3.5 seconds the menu music is expected at full volume. The same wait is used after
        // Continue.
        EngineLoop.RunSeconds(3.5f);
        Assert.Equal(1f, music.volume);

        TestGame.Click("Play");
        Assert.True(state.IsGameCyrcleInProcess);
        Assert.True(TestGame.Find("Gameplay").activeSelf);
        Assert.Contains("Amplitude.logEvent: level_started {sessionNumber: 3}", game.Log);
        Assert.True(TestGame.Get<Camera>("GameplayCamera").enabled);
        // Play spawns one active StarCollectible per entry of GameScene.DefaultBeats.
        Assert.Equal(GameScene.DefaultBeats.Length, EngineLoop.Objects.Count(o => o.activeInHierarchy && o.GetComponent<StarCollectible>() != null));
        EngineLoop.RunSeconds(1);
        // One second into play the volume sits strictly between 0.1 and 0.9, at neither end of its
        // range.
        Assert.InRange(music.volume, 0.1f, 0.9f);

        // With no taps the car has crashed by three seconds of play, so the run ends lost.
        EngineLoop.RunSeconds(2);
        Assert.False(state.IsGameCyrcleInProcess);
        Assert.False(state.IsPlayerWon);
        Assert.True(TestGame.Find("Result").activeSelf);
        Assert.Equal(state.TotalGameScore.ToString(), TestGame.Get<Text>("Score").text);
        // On this first finished run, the best score equals the run's score.
        Assert.Equal(state.TotalGameScore.ToString(), TestGame.Get<Text>("Best").text);
        Assert.True(TestGame.Get<Light>("Spotlight").enabled);
        Assert.DoesNotContain(new[] { "RedCar", "BlueCar", "YellowCar" }, n => TestGame.Find(n).activeSelf);
        Assert.Contains("AudioSource.PlayClipAtPoint: thump", game.Log);
        // The game-over count is saved as JSON under the UserProperty key in PlayerPrefs.
        Assert.Contains("\"gameoverCount\":1", PlayerPrefs.GetString("UserProperty"));

        TestGame.Click("Continue");
        EngineLoop.RunSeconds(3.5f);
        Assert.Equal("menu-theme", music.clip.name);
        Assert.Equal(1f, music.volume);
        TestGame.Get<MusicBox>("Music").SetMusicEnabled(false);
        // Disabling music stops playback at once; no extra frame is run before this check.
        Assert.False(music.isPlaying);
        Assert.True(TestGame.Find("MainMenu").activeSelf);
        // Returning to the menu puts the player back at the origin.
        Assert.Equal(Vector3.zero, TestGame.Find("Player").transform.position);
        Assert.True(TestGame.Get<Camera>("MenuCamera").enabled);
        Assert.False(TestGame.Get<Camera>("GameplayCamera").enabled);
    }

    // A tap at each beat keeps the car on the track up to the finish; the music fades out.
    [Fact]
    public void TapsOnTheBeatWin()
    {
        using var game = new TestGame();
        game.Start();

        TestGame.PlayOnBeat(9);

        Assert.Contains("SUCCESS!", game.Log);
        var music = TestGame.Get<AudioSource>("Music");
        Assert.Equal("track-theme", music.clip.name);
        Assert.InRange(music.volume, 0.1f, 0.9f);
        Assert.True(Singleton<GameState>.Instance.IsPlayerWon);
        Assert.True(TestGame.Find("Result").activeSelf);
        // The first active renderer named Mesh is taken as the ground. A texture offset other than
        // zero shows its texture was scrolled during the run.
        var ground = EngineLoop.Objects.Select(o => o.GetComponent<MeshRenderer>()).First(r => r != null && r.name == "Mesh" && r.gameObject.activeInHierarchy);
        Assert.NotEqual(Vector2.zero, ground.material.mainTextureOffset);
    }

    // Next and previous wrap round, one car shown, the choice saved and restored.
    [Fact]
    public void CarChoiceWrapsAndIsRestored()
    {
        using var game = new TestGame();
        game.Start();
        string[] cars = { "RedCar", "BlueCar", "YellowCar" };
        // Single throws unless exactly one car model is active.
        string Shown() => cars.Single(n => TestGame.Find(n).activeSelf);

        Assert.Equal("BlueCar", Shown());
        // The order is Red, Blue, Yellow. Two Next clicks from BlueCar go to YellowCar, then wrap
        // to RedCar. Previous from RedCar wraps back to YellowCar.
        TestGame.Click("Next");
        TestGame.Click("Next");
        Assert.Equal("RedCar", Shown());
        TestGame.Click("Previous");
        Assert.Equal("YellowCar", Shown());
        // The saved ID 2 matches YellowCar's place in the cars array.
        Assert.Equal(2, new GameSettings().Load().SelectedCarID);

        game.Start();
        Assert.Equal("YellowCar", Shown());
    }

    // An experiment is picked and applied; a second start with the same version keeps it.
    [Fact]
    public void ExperimentIsFetchedOnceAndApplied()
    {
        using var game = new TestGame();
        // A file URI to the experiments.json in the output folder serves as the experiment source.
        string url = new Uri(Path.Combine(AppContext.BaseDirectory, "experiments.json")).AbsoluteUri;
        game.Start(url);
        // Two frames are run before checking, so the fetched experiment has been applied first.
        EngineLoop.RunFrames(2);

        var profile = PlayerProfile.Instance;
        Assert.Contains(profile.UserProperties.ActiveExperiment, new[] { "BlueCarFirst", "QuietYellowCar" });
        bool quiet = profile.UserProperties.ActiveExperiment == "QuietYellowCar";
        // QuietYellowCar gives sounds off and car 2. BlueCarFirst gives sounds on and car 1.
        Assert.Equal(!quiet, profile.CurrentSettings.SoundsAreEnabled);
        Assert.Equal(quiet ? 2 : 1, profile.CurrentSettings.SelectedCarID);
        Assert.Equal(Application.version, profile.CurrentSettings.CurrentVersion);
        Assert.Contains("DordevelAds.SendEvent: session_start", game.Log);
        Assert.Equal(1, profile.UserProperties.SessionNumber);

        string experiment = profile.UserProperties.ActiveExperiment;
        // The second start uses a URL that cannot be read. The saved experiment must stay in
        // place, while the session count still goes from 1 to 2.
        game.Start("file:///nowhere/experiments.json");
        EngineLoop.RunFrames(2);
        Assert.Single(game.Log.Split('\n'), l => l.StartsWith("The Player without experiment"));
        Assert.Equal(experiment, PlayerProfile.Instance.UserProperties.ActiveExperiment);
        Assert.Equal(2, PlayerProfile.Instance.UserProperties.SessionNumber);
    }

    // An empty url or a failed request takes the default settings' name.
    [Theory]
    [InlineData("")]
    [InlineData("file:///nowhere/experiments.json")]
    public void NoExperimentAnswerTakesTheDefault(string url)
    {
        using var game = new TestGame();
        game.Start(url);
        EngineLoop.RunFrames(2);

        // Both an empty URL and a failed request end with the DefaultSettings name, and
        // session_start is still logged.
        Assert.Equal("DefaultSettings", PlayerProfile.Instance.UserProperties.ActiveExperiment);
        Assert.Contains("Amplitude.logEvent: session_start", game.Log);
    }

    // The frame cap and the frame rate text in its colour.
    [Fact]
    public void FrameRateIsCappedAndShown()
    {
        using var game = new TestGame();
        game.Start();
        EngineLoop.RunFrames(3);

        Assert.Equal(30, Application.targetFrameRate);
        var text = TestGame.Get<Text>("FPS");
        // The text shows a whole number followed by " fps".
        Assert.Matches(@"^\d+ fps$", text.text);
        Assert.Equal(Color.green, text.color);
    }
}
