/*
 * Holds settings for the whole program in mutable static fields that any code can read or assign.
 * They include flags named for areas to skip, run options such as test mode and wizard use, two
 * paths, a list of NetworkDetective.MyNdt entries, and flags for checked states and loaded
 * settings. The class has no methods.
 */
using System.Collections.Generic;

namespace DataCollectorGui
{
    public static class NdSettings
    {
      public static bool  skipAd=false;
      public static bool skipAdComputers = false;
      public static bool skipLogonEvents = false;
      public static bool skipNetwork = false;
      public static bool skipSqlServers = false;
      public static bool skipEventlogs = false;
      public static bool skipInternet = false;
      public static bool skipSpeedChecks = false;
      public static bool skipIdAgent = false;
      public static bool skipWhoIs = false;
      public static bool skipDhcp = false;
      public static bool skipVMware = false;




        public static bool ignoreScanHost = false;
        public static bool testmode = false;
        /// <summary>
        /// Both paths start empty until other code assigns them.
        /// </summary>
        public static string cwd="";
        public static string workDir = "";
        public static bool forWizard = false;
        /// <summary>
        /// The list is created once, when the type is initialized, so every caller adds to the same
        /// instance.
        /// </summary>
        public static List<NetworkDetective.MyNdt> ndtServers = new List<NetworkDetective.MyNdt>();

        // Advanced Settings

        public static bool skipSdfPorts = false;
        public static bool skipSdfUrls = false;
        public static bool skipSdfWifi = false;
        public static bool skipSdfRsop = false;
        public static bool skipSdfScreenSaver = false;
        public static bool skipSdfUsb = false;
        public static bool skipSdfInternet = false;

        public static bool ndfChecked = false;
        public static bool ldfChecked = false;
        public static bool sdfChecked = false;
        public static bool sdfNetChecked = false;
        /// <summary>
        /// It starts false, like every flag here, and nothing in this class changes it.
        /// </summary>
        public static bool settingLoaded = false;
    }
}
