// Stand-in for Fabric's Fabric.Crashlytics.Crashlytics (crash reporting): log lines go to the console; the user's
// id and name are kept only to label those lines.
using System;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        private static string _userIdentifier;
        private static string _userName;

        public static void Log(string message)
        {
            Console.WriteLine("[Crashlytics] " + (_userIdentifier ?? "-") + " " + (_userName ?? "-") + ": " + message);
        }

        public static void SetUserIdentifier(string identifier)
        {
            _userIdentifier = identifier;
        }

        public static void SetUserName(string name)
        {
            _userName = name;
        }
    }
}
