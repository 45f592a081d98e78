/*
 * Static settings shared by the inspector and converter: the version string, which the updater
 * prints for -v and logs when its worker starts, plus public boolean switches and fixed
 * marker-file paths whose defaults are set when the type is first used.
 */
using System;

namespace NetworkDetectiveInspector //for both inspector and converter
{
    public static class Version
    {
        /// <summary>
        /// Printed as-is by the -v command-line switch and written to the worker log at the start
        /// of each run.
        /// </summary>
        public static string version = "2026.10.23.01";
        
        
        /// <summary>
        /// These are plain public static fields, so any code in the process can change them at run
        /// time.
        /// </summary>
        public static bool allowEuroZoning = true;
        
        public static bool useSdsOverride = false;
        public static bool useDev = false;
        public static bool useStaging = false;
        public static string internalFile = @"c:\rfshare\useinternal.txt";

        public static string supportFile = @"c:\rfshare\usesupport.txt";

        public static string alphaFile = @"c:\rfshare\usealpha.txt"; //#18 - alpha channel

        public static string betaFile = @"c:\rfshare\usebeta.txt";

        public static string internalWsFile = @"c:\rfshare\usewsinternal.txt";

        public static string torlatixFile = @"c:\rfshare\userftdc.txt";
        public static bool useTorlatix = false;

        public static string farmReportServerFile = @"c:\rfshare\farm-report-server.txt";
        public static bool isFarmReportServer = false;
        public static bool isBetaFarmReportServer = false;

        public static string gvm10File = @"c:\rfshare\usegvm10.txt";
        public static bool useGvm10 = false;

        public static bool useRegistration = true; //Saving these settings in the version file
    }
}
