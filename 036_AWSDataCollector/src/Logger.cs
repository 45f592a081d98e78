/*
 * Writes run messages to the configured log file through one static Log. Init must run before
 * anything is recorded, because Write and Close do nothing while no Log exists.
 */
using System;
using Utility;

namespace AWSDataCollector
{
    public static class Logger
    {
        static Log log;

        public static void Init(AWSConfig config)
        {
            log = new Log(config.logfile);
            log.Open();
            Write("Version: " + AWSDataCollector.Version.version);
            Write("Machine Name: " + System.Environment.MachineName);
            Write("Collector: " + System.AppDomain.CurrentDomain.FriendlyName);
            Write(".NET CLR Version running this app: " + System.Environment.Version.ToString());
            Write("Culture: " + System.Globalization.CultureInfo.CurrentCulture.Name);

            // Issues from ParseCommandLine are logged after the header lines and then end the
            // process with exit code 0, so no scan runs.
            if (config.parsingIssues.Count > 0)
            {
                Write("The following issues were found when parsing the command line and -file options:" + Environment.NewLine + String.Join(Environment.NewLine, config.parsingIssues));
                Environment.Exit(0);
            }
        }

        public static void Write(string msg)
        {
            if (log == null) { }
            else log.Write(msg);
        }

        public static void Close()
        {
            if (log == null) { }
            else log.Close();
        }
    }
}
