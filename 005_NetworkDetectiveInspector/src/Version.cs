/*
 * Holds process-wide settings as public static mutable fields: a version string, boolean switches
 * with their default values, and absolute paths of text files under c:\rfshare.
 */
using System;

namespace NetworkDetectiveInspector
{
    public static class Version
    {
        public static string version = "2026.10.23.01";
        public static bool allowEuroZoning = true;
        public static bool useSdsOverride = false;
        public static bool useDev = false;
        public static bool useStaging = false;
        /// <summary>
        /// These paths are absolute and do not depend on the current directory, unlike the relative
        /// schtasks paths used by TaskScheduler.
        /// </summary>
        public static string internalFile = @"c:\rfshare\useinternal.txt";
        public static string supportFile = @"c:\rfshare\usesupport.txt";
        public static string alphaFile = @"c:\rfshare\usealpha.txt";
        public static string betaFile = @"c:\rfshare\usebeta.txt";
        public static string internalWsFile = @"c:\rfshare\usewsinternal.txt";
        public static string torlatixFile = @"c:\rfshare\userftdc.txt";
        public static bool useTorlatix = false;
        public static string farmReportServerFile = @"c:\rfshare\farm-report-server.txt";
        public static bool isFarmReportServer = false;
        public static bool isBetaFarmReportServer = false;
        public static string gvm10File = @"c:\rfshare\usegvm10.txt";
        public static bool useGvm10 = false;
        public static bool useRegistration = true; //for ms365 - should be false if MS365 is using any feature not requiring registration
    }
}
