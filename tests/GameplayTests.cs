using System.Collections.Generic;
using System.Linq;
using Dordevel;
using Dordevel.Environments;
using Dordevel.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class GameplayTests
{
    // Taps switch the heading only after the first segment, with the turn sound.
    [Fact]
    public void TapsSteerOnlyAfterTheFirstSegment()
    {
        using var game = new TestGame();
        game.Start();
        var body = TestGame.Get<Rigidbody>("Player");

        TestGame.Click("Play");
        EngineLoop.Tap();
        EngineLoop.RunFrames(1);
        Assert.Equal(new Vector3(GameScene.CarSpeed, 0, -GameScene.CarSpeed), body.velocity);

        EngineLoop.RunSeconds(0.3f);
        EngineLoop.Tap();
        EngineLoop.RunFrames(1);
        Assert.Equal(new Vector3(-GameScene.CarSpeed, 0, -GameScene.CarSpeed), body.velocity);
        Assert.True(TestGame.Get<AudioSource>("TurnSound").isPlaying);
    }

    // A star scores 5 and a passed segment 1; the star goes into the collectibles pool,
    // its effect comes from the effects pool and goes back when done; the progress is shown.
    [Fact]
    public void StarsAndSegmentsScore()
    {
        using var game = new TestGame();
        game.Start();
        var state = Singleton<GameState>.Instance;

        TestGame.PlayOnBeat(1.45f);
        Assert.Equal(1, state.StarsCollected);
        Assert.Equal(1, state.SegmentsPassed);
        Assert.Equal(6, state.TotalGameScore);
        var star = EngineLoop.Objects.Single(o => o.GetComponent<MeshRenderer>()?.enabled == false && o.transform.parent == TestGame.Find("Collectibles").transform);
        Assert.False(star.activeSelf);
        var sparkles = EngineLoop.Objects.Single(o => o.name == "Sparkles(Clone)" && o.activeSelf);
        Assert.Equal(30f, sparkles.transform.position.x, 0.01f);
        Assert.Null(sparkles.transform.parent);

        EngineLoop.RunSeconds(0.05f);
        EngineLoop.Tap();
        EngineLoop.RunSeconds(0.4f);
        Assert.Equal(3, state.SegmentsPassed);
        Assert.Equal(8, state.TotalGameScore);
        Assert.Equal("19%", TestGame.Get<TextMeshPro>("Progress").text);

        EngineLoop.RunSeconds(0.6f);
        Assert.False(sparkles.activeSelf);
        Assert.Equal(TestGame.Find("StarEffects").transform, sparkles.transform.parent);
    }

    // A tap while the car is inside a tap zone shows that zone and plays its animation.
    [Fact]
    public void TapZoneShowsOnlyTheZoneTheCarIsIn()
    {
        using var game = new TestGame();
        game.Start();

        TestGame.PlayOnBeat(1.6f);

        var zones = EngineLoop.Objects.Where(o => o.activeInHierarchy && o.name == "TapZone").ToArray();
        var shown = zones.Where(z => z.GetComponent<MeshRenderer>().enabled).ToArray();
        Assert.Single(shown);
        Assert.Equal(30f, shown[0].transform.position.x, 0.01f);
        Assert.Equal(new[] { "tPlay" }, shown[0].GetComponent<Animator>().triggers);
        Assert.All(zones.Except(shown), z => Assert.Empty(z.GetComponent<Animator>().triggers));
    }

    // The REPLACE checkpoint sets the follower's offset, the ADD one adds to it; the camera
    // then settles at the offset from the car.
    [Fact]
    public void CheckpointsSetAndAddCameraOffsets()
    {
        using var game = new TestGame();
        game.Start();
        var follower = TestGame.Get<TargetFollower>("GameplayCamera");

        TestGame.PlayOnBeat(0.35f);
        Assert.Equal(new Vector3(-12, 25, 8), follower.MainPositionOffset);
        Assert.Equal(Vector3.zero, TestGame.Field(follower, "additionalOffsetValue"));

        EngineLoop.RunSeconds(0.3f);
        Assert.Equal(new Vector3(0, 3, 0), TestGame.Field(follower, "additionalOffsetValue"));
        Assert.Equal(new Vector3(5, 0, 0), TestGame.Field(TestGame.Get<TargetFollowerRotation>("GameplayCamera"), "additionalOffsetValue"));

        EngineLoop.RunSeconds(9);
        Vector3 goal = TestGame.Find("Player").transform.position + follower.MainPositionOffset;
        Assert.Equal(goal.x, follower.transform.position.x, 0.5f);
        Assert.Equal(goal.z, follower.transform.position.z, 0.5f);
    }

    // Once respawnAfterCount tiles are passed, the first passed tile moves past the last one.
    [Fact]
    public void PassedGroundTilesMoveToTheFarEnd()
    {
        using var game = new TestGame();
        game.Start();

        TestGame.PlayOnBeat(4.5f);

        var tiles = (List<EnvironmentSegment>)TestGame.Field(UnityEngine.Object.FindObjectOfType<EnvironmentsManager>(), "environmentsList");
        Assert.Equal(10, tiles.Count);
        Assert.Equal(10f - 20 * 10, tiles[0].transform.position.z, 0.01f);
        Assert.Equal(10f - 20, tiles[1].transform.position.z, 0.01f);
    }

    // A drag turns the pivot, the pitch stays within its clamp either way, geometry pulls the
    // camera in.
    [Fact]
    public void DragTurnsTheMenuCamera()
    {
        using var game = new TestGame();
        game.Start();
        var drag = TestGame.Get<HungarCamera>("MenuDrag");
        var pivot = TestGame.Find("CameraPivot").transform;
        var position = TestGame.Find("MenuCameraPosition").transform;
        EngineLoop.RunSeconds(1.5f);
        float yaw = pivot.localEulerAngles.y;

        drag.OnPointerDown(new PointerEventData());
        drag.OnDrag(new PointerEventData { delta = new Vector2(100000, 0) });
        drag.OnDrag(new PointerEventData { delta = new Vector2(0, -300000) });
        drag.OnDrag(new PointerEventData { delta = new Vector2(0, -300000) });
        drag.OnPointerUp(new PointerEventData());
        Assert.InRange(pivot.localEulerAngles.y - yaw, 5f, 20f);
        Assert.Equal(20f, pivot.localEulerAngles.x, 0.01f);
        drag.OnDrag(new PointerEventData { delta = new Vector2(0, 216000) });
        drag.OnDrag(new PointerEventData { delta = new Vector2(0, 108000) });
        Assert.Equal(350f, pivot.localEulerAngles.x, 0.01f);

        // A preset nearer than the first view: the pull-in measures from it.
        var center = ((HungarCamera.CameraPositionParams[])TestGame.Field(drag, "positions"))[0];
        center.CameraPosition = new Vector3(0, 3, 7);
        drag.MovePosition(HungarCamera.CameraPositionType.Center);
        EngineLoop.RunSeconds(1.5f);
        float distance = center.CameraPosition.magnitude;
        var wall = new GameObject("Wall");
        wall.AddComponent<BoxCollider>().size = new Vector3(30, 30, 1);
        wall.transform.position = pivot.TransformPoint(position.localPosition * 0.5f);
        EngineLoop.RunFrames(1);
        Assert.InRange(position.localPosition.magnitude, 2f, distance * 0.6f);
    }

    // The link button opens its URL; with none it only logs an error.
    [Fact]
    public void LinkButtonOpensItsUrl()
    {
        using var game = new TestGame();
        game.Start();

        TestGame.Click("Link");
        Assert.Contains("Application.OpenURL: https://example.org/privacy", game.Log);

        GameScene.Set(TestGame.Get<OpenUrl>("Link"), "targetUrl", "");
        TestGame.Click("Link");
        Assert.Contains("Error: TargetUrl is null in: Link", game.Log);
        Assert.Single(game.Log.Split('\n'), l => l.StartsWith("Application.OpenURL"));
    }
}
