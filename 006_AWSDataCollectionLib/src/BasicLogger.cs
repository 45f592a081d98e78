/*
 * Appends timestamped, severity-tagged lines to the single text file named at construction.
 * LogInformation and LogError differ only in the tag they write.
 */
using System;

namespace AWSDataCollectionLib
{
    public class BasicLogger
    {
        readonly string _logfile;

        public BasicLogger(string filename)
        {
            _logfile = filename;
        }

        public void LogInformation(string input)
        {
            WriteToFileWithType(input, "INFO");
        }

        public void LogError(string input)
        {
            WriteToFileWithType(input, "ERROR");
        }

        private void WriteToFileWithType(string input, string LogType)
        {
            var now = DateTime.UtcNow;
            var type = LogType;

            // Each line reads like "[ERROR] [UTC-yyyy-MM-ddTHH:mm:ss] - message", with the time
            // taken in UTC to whole seconds.
            WriteToFile(string.Format("[{0}] [UTC-{1:yyyy-MM-ddTHH:mm:ss}] - {2}", type, now, input));
        }

        private void WriteToFile(string msg)
        {
            using (var w = System.IO.File.AppendText(_logfile))
            {
                w.WriteLine(msg);
            }
        }

    }
}
