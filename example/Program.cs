using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: plays the host's part. It builds the scene, then runs the engine's frame loop driven
/// by commands, one a line, from the file named or from standard input.
/// </summary>
public static class Program
{
    static bool started;
    static float clock;
    static int bpm = 120;
    static float[] beats = GameScene.DefaultBeats;

    public static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string url = new Uri(Path.Combine(AppContext.BaseDirectory, "experiments.json")).AbsoluteUri;
        string file = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--experiments" && i + 1 < args.Length) url = args[++i];
            else file = args[i];
        }

        GameScene.Build(url);
        TextReader input = file == null ? Console.In : File.OpenText(file);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Split('#')[0].Trim();
            if (line.Length == 0)
            {
                continue;
            }

            Console.WriteLine("> " + line);
            try
            {
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (FormatException)
            {
                Console.WriteLine("Error: bad number in: " + line);
            }
        }
        return 0;
    }

    static void Run(string[] words)
    {
        if (words[0] == "track")
        {
            if (started || words.Length < 3)
            {
                Console.WriteLine("Error: track takes BPM and beat times, before time first runs");
                return;
            }
            bpm = int.Parse(words[1]);
            beats = words.Skip(2).Select(float.Parse).ToArray();
            return;
        }

        if (!started)
        {
            // Time runs for the first time: the track is laid, then the scripts start.
            started = true;
            GameScene.LayTrack(bpm, beats);
            EngineLoop.RunFrames(1);
            clock = Time.time;
        }

        switch (words[0])
        {
            case "wait" when words.Length == 2:
                // Waits add up, so the frames that taps and drags take do not push later taps off the beat.
                clock += float.Parse(words[1]);
                EngineLoop.RunSeconds(clock - Time.time);
                break;
            case "tap":
                EngineLoop.Tap();
                break;
            case "click" when words.Length == 2:
                var button = Find(words[1])?.GetComponent<Button>();
                if (button == null) Console.WriteLine("Error: no active button " + words[1]);
                else button.onClick.Invoke();
                break;
            case "drag" when words.Length == 3:
                Drag(float.Parse(words[1]), float.Parse(words[2]));
                break;
            case "screen":
                Screen();
                break;
            case "inspect" when words.Length == 2:
                Inspect(words[1]);
                break;
            default:
                Console.WriteLine("Error: unknown command: " + string.Join(" ", words));
                break;
        }
    }

    static GameObject Find(string name) => EngineLoop.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

    /// <summary>
    /// Pointer down on the menu camera, the drag over ten frames, pointer up.
    /// </summary>
    static void Drag(float dx, float dy)
    {
        var camera = Find("MenuDrag")?.GetComponent<HungarCamera>();
        if (camera == null)
        {
            Console.WriteLine("Error: the menu camera is not on screen");
            return;
        }

        camera.OnPointerDown(new PointerEventData());
        for (int i = 0; i < 10; i++)
        {
            camera.OnDrag(new PointerEventData { delta = new Vector2(dx / 10, dy / 10) });
            EngineLoop.RunFrames(1);
            clock = Time.time;
        }
        camera.OnPointerUp(new PointerEventData());
    }

    static void Screen()
    {
        var active = EngineLoop.Objects.Where(o => o.activeInHierarchy).ToArray();
        Console.WriteLine("  panels: " + string.Join(", ", active.Where(o => o.transform.parent != null
            && o.transform.parent.GetComponent<Canvas>() != null && o.GetComponent<Text>() == null).Select(o => o.name)));
        foreach (GameObject o in active)
        {
            string text = o.GetComponent<Text>()?.text ?? o.GetComponent<TextMeshPro>()?.text;
            if (!string.IsNullOrEmpty(text)) Console.WriteLine("  text {0}: {1}", o.name, text);
        }
        Console.WriteLine("  car: " + string.Join(", ", active.Where(o => o.transform.parent?.GetComponent<Dordevel.CarSelectionController>() != null).Select(o => o.name)));
        foreach (Camera camera in active.Select(o => o.GetComponent<Camera>()).Where(c => c != null && c.enabled))
        {
            Console.WriteLine("  camera: {0} at {1}", camera.name, camera.transform.position);
        }
        var music = UnityEngine.Object.FindObjectOfType<MusicBox>().GetComponent<AudioSource>();
        Console.WriteLine("  music: {0}, volume {1:0.00}; sound volume {2}", music.clip?.name ?? "none", music.volume, AudioListener.volume);
    }

    static void Inspect(string name)
    {
        var found = EngineLoop.Objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
        if (found == null)
        {
            Console.WriteLine("Error: no object " + name);
            return;
        }

        Console.WriteLine("  {0} (active {1}) at {2}, rotation {3}", found.name, found.activeInHierarchy, found.transform.position, found.transform.eulerAngles);
        foreach (Component component in found.components.Where(c => !(c is Transform)))
        {
            Console.WriteLine("  {0} {1}", component.GetType().Name, JsonUtility.ToJson(component, true).Replace("\n", "\n  "));
        }
    }
}
