
/*
 * Exposes one process-wide ThreadsafeLogger through static methods. The private constructor keeps
 * callers from creating instances, so every caller writes to the same log. Most methods forward
 * directly to that logger.
 */
namespace NetworkAssessment.Util
{
  public class ReportLogger
  {
    private static readonly ThreadsafeLogger _threadsafeLogger = new ThreadsafeLogger();
    private ReportLogger()
    {
    }

    public static void Log(string msg) => _threadsafeLogger.Log(msg);
    public static void TrimLog() => _threadsafeLogger.TrimLog();
    public static string GetLogs() => _threadsafeLogger.GetLogs();
    public static bool TryGetLogs(out string logs) => _threadsafeLogger.TryGetLogs(out logs);
    public static bool HasLogs() => _threadsafeLogger.HasLogs();
    public static void ClearLogs() => _threadsafeLogger.ClearLogs();
    /// <summary>
    /// An exception is queued as two entries, its message and then its stack trace, which is empty
    /// when there is none. A null exception queues a single placeholder line.
    /// </summary>
    public static void Log(System.Exception e)
    {
      if (e == null)
      {
        _threadsafeLogger.EnqueueMessage("Exception: null");
      }
      else
      {
        _threadsafeLogger.EnqueueMessage(e.Message);
        _threadsafeLogger.EnqueueMessage(e.StackTrace ?? string.Empty);
      }
    }

  }
}
