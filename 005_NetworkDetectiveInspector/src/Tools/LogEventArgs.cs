using System;

namespace NetworkDetectiveInspector.Tools
{
    /// <summary>One line written to a text log, as AgentLogger.Register receives it.</summary>
    public class LogEventArgs : EventArgs
    {
        public string Message { get; set; }
        public string LoggerBaseName { get; set; }
    }
}
