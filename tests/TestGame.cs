using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Dordevel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the game for each test: saves in a new temporary folder, the log captured, the
/// start's own scene built and its first frame run.
/// </summary>
public class TestGame : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string saves = Directory.CreateTempSubdirectory("game-test").FullName;

    public TestGame()
    {
        Directory.SetCurrentDirectory(saves);
        Console.SetOut(log);
    }

    public string Log => log.ToString();

    /// <summary>
    /// Unloads the last scene, as loading this one would.
    /// </summary>
    public void Start(string experimentsUrl = "", float[] beats = null)
    {
        EngineLoop.UnloadAll();
        GameScene.Build(experimentsUrl);
        GameScene.LayTrack(120, beats ?? GameScene.DefaultBeats);
        EngineLoop.RunFrames(1);
    }

    public static GameObject Find(string name) => EngineLoop.Objects.FirstOrDefault(o => o.name == name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    public static object Field(object target, string name)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (field != null) return field.GetValue(target);
        }
        throw new MissingFieldException(name);
    }

    public static void Click(string name) => Get<Button>(name).onClick.Invoke();

    /// <summary>
    /// Plays a run with a tap at each beat up to the given time after Play.
    /// </summary>
    public static void PlayOnBeat(float until, float[] beats = null)
    {
        Click("Play");
        float start = Time.time;
        foreach (float beat in (beats ?? GameScene.DefaultBeats).Where(b => b < until))
        {
            EngineLoop.RunSeconds(start + beat - Time.time);
            EngineLoop.Tap();
        }
        EngineLoop.RunSeconds(start + until - Time.time);
    }

    public void Dispose()
    {
        EngineLoop.UnloadAll();
        Console.SetOut(console);
        Directory.SetCurrentDirectory(Path.GetTempPath());
        Directory.Delete(saves, true);
    }
}
