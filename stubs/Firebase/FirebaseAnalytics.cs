// Stand-in for Firebase Analytics (Firebase.Analytics), a service not rebuilt here: it prints
// each event and keeps it.
using System;
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventSelectContent = "select_content";
        public static readonly List<string> Events = new List<string>();

        public static void LogEvent(string name, string parameterName, string parameterValue) => Keep($"{name} {parameterName}={parameterValue}");
        public static void LogEvent(string name, string parameterName, int parameterValue) => Keep($"{name} {parameterName}={parameterValue}");

        static void Keep(string line)
        {
            Events.Add(line);
            Console.WriteLine("[analytics] " + line);
        }
    }
}
