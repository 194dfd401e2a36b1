/*
 * Unit checks for small helpers: the JSON array wrapper, ObjectRotator, array Concat, Vector3
 * rounding, the behind-target test and ScrollRect snapping. Tests that create GameObjects first
 * open a TestGame and dispose it when they end.
 */
using Dordevel;
using Dordevel.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each helper computes what its doc comment says.
public class HelperTests
{
    [Fact]
    public void JsonArrayUtilityRoundTripsAndReadsEmptyInput()
    {
        var levels = new[] { new LevelProgress { LevelId = 1, StarsEarned = 3 }, new LevelProgress { LevelId = 2 } };

        string json = JsonArrayUtility.ToJson(levels);
        var read = JsonArrayUtility.FromJson<LevelProgress>(json);

        // The array is wrapped in an object under Items, and the default StarsEarned of 0 is still
        // written.
        Assert.Equal("{\"Items\":[{\"LevelId\":1,\"StarsEarned\":3},{\"LevelId\":2,\"StarsEarned\":0}]}", json);
        Assert.Equal(new[] { 1, 2 }, System.Array.ConvertAll(read, l => l.LevelId));
        Assert.Equal(3, read[0].StarsEarned);
        // An empty string, an object without Items, and cut-off JSON all read as an empty array.
        Assert.Empty(JsonArrayUtility.FromJson<LevelProgress>(""));
        Assert.Empty(JsonArrayUtility.FromJson<LevelProgress>("{}"));
        Assert.Empty(JsonArrayUtility.FromJson<LevelProgress>("{\"Items\":["));
    }

    [Fact]
    public void ObjectRotatorTurnsEachFrame()
    {
        using var game = new TestGame();
        var rotator = new GameObject("Rotator").AddComponent<ObjectRotator>();

        EngineLoop.RunFrames(4);

        // After four frames the total turn is 6 degrees about x, only on that axis.
        Assert.Equal(new Vector3(6, 0, 0), rotator.transform.localEulerAngles);
    }

    [Fact]
    public void ArrayConcatJoinsWithoutChangingTheFirst()
    {
        int[] x = { 1, 2 };

        Assert.Equal(new[] { 1, 2, 3 }, x.Concat(new[] { 3 }));
        Assert.Equal(new[] { 1, 2 }, x);
        // An empty tail returns the very same array instance rather than a copy. This shows Concat
        // here is the project's extension and not LINQ, which System.Linq's absence from the
        // usings also bears out.
        Assert.Same(x, x.Concat(new int[0]));
        Assert.Throws<System.ArgumentNullException>(() => x.Concat(null));
    }

    [Fact]
    public void Vector3RoundUsesBankersRounding()
    {
        // Halves go to the even neighbour: 2.5 becomes 2 and 3.5 becomes 4, while -1.6 becomes -2.
        // Round(2) keeps two decimals, so 1.254 becomes 1.25.
        Assert.Equal(new Vector3(2, 4, -2), new Vector3(2.5f, 3.5f, -1.6f).Round());
        Assert.Equal(new Vector3(1.25f, 0, 0), new Vector3(1.254f, 0, 0).Round(2));
    }

    [Fact]
    public void TargetBehindIsMoreThanNinetyDegreesFromForward()
    {
        using var game = new TestGame();
        var self = new GameObject("Self").transform;
        var target = new GameObject("Target").transform;

        // Self stays at the origin facing +z. The target at (1, 0, -1) is 135 degrees off forward,
        // so it is behind. At (1, 0, 1) it is 45 degrees off, and a target on self itself also
        // counts as not behind.
        target.position = new Vector3(1, 0, -1);
        Assert.True(self.IsTargetTransformBehind(target));
        target.position = new Vector3(1, 0, 1);
        Assert.False(self.IsTargetTransformBehind(target));
        target.position = Vector3.zero;
        Assert.False(self.IsTargetTransformBehind(target));
    }

    [Fact]
    public void ScrollRectSnapsTheChildToTheOrigin()
    {
        using var game = new TestGame();
        var scroll = new GameObject("Scroll").AddComponent<ScrollRect>();
        scroll.gameObject.AddComponent<RectTransform>();
        scroll.viewport = new GameObject("Viewport").AddComponent<RectTransform>();
        scroll.content = new GameObject("Content").AddComponent<RectTransform>();
        var item = new GameObject("Item").AddComponent<RectTransform>();
        scroll.viewport.localPosition = new Vector3(10, 20, 0);
        item.localPosition = new Vector3(5, 5, 0);

        scroll.SetItemAsActive(item);

        // The content moves to minus the sum of the viewport and item positions: -(10 + 5, 20 + 5)
        // gives (-15, -25).
        Assert.Equal(new Vector3(-15, -25, 0), scroll.content.localPosition);
    }
}
