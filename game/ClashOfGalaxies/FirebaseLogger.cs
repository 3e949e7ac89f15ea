/*
 * Sends level completion and failure events to Firebase Analytics.
 */
using Firebase.Analytics;

namespace ClashOfGalaxies
{
    /// <summary>
    /// The level events sent to analytics.
    /// </summary>
    public static class FirebaseLogger
    {
        public static void LogLevelComplete(int stage)
        {
            FirebaseAnalytics.LogEvent("level_complete", "level", stage);
        }

        public static void LogLevelFail(int stage, string info)
        {
            // Here the stage goes into the parameter name, unlike completion. Stage 4 gives a
            // parameter "level_4" whose value is the info string.
            FirebaseAnalytics.LogEvent("level_fail", "level_" + stage, info);
        }
    }
}
