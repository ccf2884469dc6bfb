// Stand-in for Firebase.Analytics.FirebaseAnalytics (Firebase Analytics): records each event as "name param=value ..." and logs it.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        private static readonly List<string> s_Events = new List<string>();

        // Stub-own: events logged since the last EngineLoop.Reset, e.g. "level_complete level=3".
        public static IReadOnlyList<string> loggedEvents
        {
            get { return s_Events.AsReadOnly(); }
        }

        static FirebaseAnalytics()
        {
            EngineLoop.ResetState += s_Events.Clear;
        }

        public static void LogEvent(string name)
        {
            LogEvent(name, new Parameter[0]);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            string text = name;
            foreach (Parameter parameter in parameters)
            {
                text += " " + parameter;
            }
            s_Events.Add(text);
            Debug.Log("Firebase: " + text);
        }
    }
}
