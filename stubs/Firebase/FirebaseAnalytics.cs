// Stand-in for Firebase's Firebase.Analytics.FirebaseAnalytics: events and the user id are dropped (nothing is sent).
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
        }
    }
}
