/*
 * Tests that TrackManager builds path segments from beat times, and that GameSettings applies and
 * saves the sound switch. Each test owns a TestGame in a using declaration, so it is disposed when
 * the test ends.
 */
using System.Linq;
using System.Reflection;
using Dordevel;
using UnityEngine;
using Xunit;

public class TrackAndSettingsTests
{
    // One corner a beat along the zig-zag, straights between them, the finish straight ahead.
    [Fact]
    public void TrackIsLaidFromBeatTimes()
    {
        using var game = new TestGame();
        // Starting with three beat times builds the track that the assertions then read.
        game.Start(beats: new[] { 1.5f, 2f, 2.5f });
        var track = Object.FindObjectOfType<TrackManager>();
        var segments = track.GetComponentsInChildren<PathSegment>();

        // SegmentsCount is 6, yet seven PathSegment children exist; the seventh, S0, shares the
        // Finish position.
        Assert.Equal(6, track.SegmentsCount);
        Assert.Equal(new[] { "L0", "R1", "L2", "S3", "S4", "S5", "S0" }, segments.Select(s => s.SegmentName));
        Assert.Equal(new Vector3(30, 0.1f, -30), segments[0].transform.position);
        Assert.Equal(new Vector3(20, 0.1f, -40), segments[1].transform.position);
        Assert.Equal(new Vector3(30, 0.1f, -50), segments[2].transform.position);
        Assert.Equal(new Vector3(25, 0.1f, -35), segments[4].transform.position);
        Assert.Equal(new Vector3(-35, 0.05f, 35), segments[3].transform.position);
        // S4 is turned 315 degrees about Y and its x-scale is sqrt(2) - 1, about 0.414.
        Assert.Equal(new Vector3(0, 315, 0), segments[4].transform.eulerAngles);
        Assert.Equal(new Vector3(System.MathF.Sqrt(2) - 1, 1, 1), segments[4].transform.localScale);
        Assert.Equal(new Vector3(-20, 0.1f, -100), TestGame.Find("Finish").transform.position);
        Assert.Equal(segments[6].transform.position, TestGame.Find("Finish").transform.position);
        Assert.Equal(new[] { 1.5f, 2f, 2.5f }, track.TimeSpikes);

        // Without a finish the segments still count, and a rebuild removes the old ones (the finish
        // object stays).
        typeof(TrackManager).GetField("finishTransform", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(track, null);
        track.Init(new[] { 1.5f, 2f }, 120);
        track.Init(new[] { 1.5f, 2f }, 120);
        // Two beats give 4 counted segments after the second Init, and 4 + 1 children show the
        // first build's segments were not kept.
        Assert.Equal(4, track.SegmentsCount);
        Assert.Equal(4 + 1, track.GetComponentsInChildren<PathSegment>().Length);
    }

    // The sound switch sets the listener's volume and is loaded back.
    [Fact]
    public void SoundSettingIsAppliedAndSaved()
    {
        using var game = new TestGame();
        var settings = new GameSettings();
        settings.Init();
        // After a fresh Init with sound still on, the listener volume is 1.
        Assert.Equal(1f, AudioListener.volume);

        settings.SoundsAreEnabled = false;
        Assert.Equal(0f, AudioListener.volume);

        // The volume is reset by hand, so the 0 after loading can only come from the saved
        // setting.
        AudioListener.volume = 1f;
        var loaded = new GameSettings();
        loaded.Init();
        Assert.False(loaded.SoundsAreEnabled);
        Assert.Equal(0f, AudioListener.volume);
    }
}
