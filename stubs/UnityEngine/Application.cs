// Stand-in for UnityEngine's Application, Debug, PlayerPrefs and Resources: the log goes to standard
// output, saves to a file in the working folder, resources are files shipped beside the binaries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Application
    {
        public static string version => "1.0";

        public static bool isEditor => false;

        /// <summary>
        /// Decides the length of a frame; -1 is the default 60 frames a second.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));

        public static void LogWarning(object message) => Log("Warning: " + message);

        public static void LogError(object message) => Log("Error: " + message);

        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }

    /// <summary>
    /// Kept in PlayerPrefs.json in the working folder, so a second start sees what
    /// the first one saved.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(loadedFrom))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static void SetString(string key, string value) => Values[key] = value;

        public static string GetString(string key) => Values.TryGetValue(key, out string value) ? value : string.Empty;

        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads a file shipped under Resources beside the binaries, with any extension.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
            if (file == null || typeof(T) != typeof(TextAsset))
            {
                return null;
            }
            return (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }
}
