/*
 * Severity levels, stored as the first byte of each serialized LogEntry.
 */
namespace GalneLin.Logger
{
    public enum LogLevel : byte
    {
        Trace,
        Debug,
        Information,
        Warning,
        Error,
        Critical,
        None
    }
}
