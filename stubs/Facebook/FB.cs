// Stand-in for the Facebook SDK's FB (Facebook.Unity): init and app events, kept in a list and logged instead of sent.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public class AppEvent
        {
            public string Name;
            public float? ValueToSum;
            public Dictionary<string, object> Parameters;
        }

        // Stand-in only: every logged event, in order (the SDK would drop those sent before Init).
        public static List<AppEvent> LoggedEvents = new List<AppEvent>();

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            LoggedEvents.Add(new AppEvent { Name = logEvent, ValueToSum = valueToSum, Parameters = parameters });
            string args = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Debug.Log("FB.LogAppEvent " + logEvent + " value=" + (valueToSum.HasValue ? valueToSum.Value.ToString(CultureInfo.InvariantCulture) : "null") + " {" + args + "}");
        }

        // Stand-in only (tests): not initialized, no events.
        public static void Reset()
        {
            IsInitialized = false;
            LoggedEvents.Clear();
        }
    }
}
