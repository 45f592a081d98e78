using System;
using System.Collections.Concurrent;

namespace NetworkAssessment.Util
{
    /// <summary>An in-memory log that any thread may write to: entries are kept in order, oldest dropped first by TrimLog.</summary>
    public class ThreadsafeLogger
    {
        /// <summary>The number of entries TrimLog keeps.</summary>
        public const int MaxEntries = 10000;

        private readonly ConcurrentQueue<string> _messages = new ConcurrentQueue<string>();

        /// <summary>Adds the message with the time it was logged.</summary>
        public void Log(string msg)
        {
            EnqueueMessage(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + msg);
        }

        /// <summary>Adds the message as it is.</summary>
        public void EnqueueMessage(string msg)
        {
            _messages.Enqueue(msg ?? string.Empty);
        }

        public void TrimLog()
        {
            string dropped;
            while (_messages.Count > MaxEntries && _messages.TryDequeue(out dropped))
            {
            }
        }

        public string GetLogs()
        {
            return string.Join(Environment.NewLine, _messages.ToArray());
        }

        public bool TryGetLogs(out string logs)
        {
            logs = GetLogs();
            return HasLogs();
        }

        public bool HasLogs()
        {
            return !_messages.IsEmpty;
        }

        public void ClearLogs()
        {
            string dropped;
            while (_messages.TryDequeue(out dropped))
            {
            }
        }
    }
}
