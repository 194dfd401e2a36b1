// Stand-in for the Facebook SDK (Facebook.Unity.FB), an analytics service that is not rebuilt here:
// each call writes one line to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            Debug.Log("FB.Init");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Debug.Log("FB.ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
            Debug.LogFormat("FB.LogAppEvent: {0} {1} {{{2}}}", logEvent, valueToSum,
                parameters == null ? string.Empty : string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value)));
        }
    }
}
