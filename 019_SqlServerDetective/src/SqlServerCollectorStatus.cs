/*
 * Plain data holders for collector progress: a database count plus separate lists of status and
 * error events. Each event carries a time, message, id and percentage.
 */
using System;
using System.Collections.Generic;

namespace SqlServerDetective
{
    public class SqlServerCollectorStatus
    {
        public int DatabaseCount { get; set; }
        public List<StatusEvent> StatusEvents { get; set; }
        public List<StatusEvent> ErrorEvents { get; set; }

        /// <summary>
        /// Both lists start empty, so callers can add events without null checks.
        /// </summary>
        public SqlServerCollectorStatus()
        {
            StatusEvents = new List<StatusEvent>();
            ErrorEvents = new List<StatusEvent>();
        }

    }

    public class StatusEvent
    {
        public System.DateTime EventDate { get; set; }
        public string Message { get; set; }
        public int Id { get; set; }
        public int Percentage { get; set; }

        public StatusEvent()
        {
        }
    }
}
