/*
 * Wraps one run log file for the whole process. Init must be called after ParseCommandLine. It
 * opens config.logfile, writes version, machine, process, runtime and culture lines, and ends the
 * process if parsing reported issues.
 */
using System;
using System.Globalization;

using Utility;

namespace MSCloudDataCollector
{
    public static class Logger
    {
        private static Log log;

        public static void Init(AzureConfig config)
        {
            log = new Log(config.logfile);
            log.Open();
            Write("Version: " + Version.version);
            Write("Machine Name: " + System.Environment.MachineName);
            Write("Collector: " + AppDomain.CurrentDomain.FriendlyName);
            Write(".NET CLR Version running this app: " + Environment.Version.ToString());
            Write("Culture: " + CultureInfo.CurrentCulture.Name);

            if (config.parsingIssues.Count > 0)
            {
                Write("The following issues were found when parsing the command line and -file options:" + Environment.NewLine + string.Join(Environment.NewLine, config.parsingIssues));
                Environment.Exit(0);
            }
        }

        public static void Write(string msg)
        {
            // Messages written before Init are dropped without error.
            if (log == null) return;
            log.Write(msg);
        }

        public static void Close()
        {
            if (log == null) return;
            log.Close();
        }
    }
}
