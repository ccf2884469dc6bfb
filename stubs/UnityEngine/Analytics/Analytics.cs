// Stand-in for UnityEngine.Analytics.Analytics (Unity Analytics): records each custom event and logs it.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        // Stub-own: one sent custom event.
        public class RecordedEvent
        {
            public string name;
            public Dictionary<string, object> data;
        }

        private static readonly List<RecordedEvent> s_Events = new List<RecordedEvent>();

        // Stub-own: every event sent since the last EngineLoop.Reset, in order.
        public static IReadOnlyList<RecordedEvent> recordedEvents
        {
            get { return s_Events.AsReadOnly(); }
        }

        static Analytics()
        {
            EngineLoop.ResetState += s_Events.Clear;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            s_Events.Add(new RecordedEvent { name = customEventName, data = data });
            Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ",
                data.Select(kv => kv.Key + "=" + System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture))) + "}");
            return AnalyticsResult.Ok;
        }
    }
}
