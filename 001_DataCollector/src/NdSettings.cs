/*
 * Holds process-wide static switches, all false by default, that skip individual collection steps
 * or turn on test mode, plus a working directory string and flags for wizard use and for whether
 * settings were loaded.
 */
namespace DataCollector
{
    public static class NdSettings
    {
        public static bool skipAd = false;
        public static bool skipAdComputers = false;
        public static bool skipLogonEvents = false;
        public static bool skipNetwork = false;
        public static bool skipSqlServers = false;
        public static bool skipEventlogs = false;
        public static bool skipInternet = false;
        public static bool skipSpeedChecks = false;
        public static bool skipWhoIs = false;
        public static bool skipDhcp = false;
        public static bool testmode = false;

        public static string cwd = "";
        public static bool forWizard = false;
        public static bool settingLoaded = false;
    }
}
