using System;
using System.Diagnostics;
using System.IO;
using Utility.Profiling.Interfaces;

namespace Utility.Profiling
{
    /// <summary>
    /// Timing trace of a report: when enabled, each Trace appends a line with the time and the
    /// milliseconds since the logger was made to the log file. Disabled, Trace does nothing.
    /// </summary>
    public class ProfilerLogger : IProfilerLogger
    {
        private readonly bool _enabled;
        private readonly string _logPath;
        private readonly Stopwatch _watch = Stopwatch.StartNew();
        private readonly object _locker = new object();

        public bool IsEnabled { get { return _enabled && !String.IsNullOrEmpty(_logPath); } }

        public ProfilerLogger(bool enabled, string logPath)
        {
            _enabled = enabled;
            _logPath = logPath;
        }

        /// <summary>A disabled logger named for the type, as the reports make their own.</summary>
        public static ProfilerLogger GetProfilerLogger(Type type)
        {
            return new ProfilerLogger(false, Path.Combine(Path.GetTempPath(), type.Name + "ProfileLog.txt"));
        }

        public void Trace(string message)
        {
            if (!IsEnabled) return;
            lock (_locker)
            {
                try
                {
                    File.AppendAllText(_logPath, DateTime.Now.ToString("HH:mm:ss.fff") + " +" + _watch.ElapsedMilliseconds + "ms: " + message + Environment.NewLine);
                }
                catch { }
            }
        }
    }
}
