// Stand-in for TORVONO.FlurryAnalytics, the wrapper around the Flurry analytics service. The
// service is not rebuilt: each event is written as one log line through UnityEngine.Debug.Log,
// "[Flurry] " followed by the event, its parameters or the error.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TORVONO
{
    public class FlurryAnalytics : SingletonCrossSceneAutoCreate<FlurryAnalytics>
    {
        public void LogEvent(string eventName)
        {
            Debug.Log("[Flurry] event " + eventName);
        }

        public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
        {
            string text = parameters == null ? string.Empty
                : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Debug.Log("[Flurry] event " + eventName + " {" + text + "}");
        }

        public void LogError(string message)
        {
            Debug.Log("[Flurry] error " + message);
        }
    }
}
