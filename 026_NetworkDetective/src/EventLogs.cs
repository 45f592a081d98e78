using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    public static class EventLogs
    {
        /// <summary>
        /// Adds an entry to the log; an entry of the same type, source, event id and message only
        /// raises the count of the first one (whose date and time stay).
        /// </summary>
        public static void AddEntry(pwEventLog eventLog, string type, string date, string time, string source, string eventId, string message)
        {
            string key = type + Globals.delim + source + Globals.delim + eventId + Globals.delim + message;
            pwEventLog.Entry entry;
            if (!eventLog.entriesDictionary.TryGetValue(key, out entry))
            {
                entry = new pwEventLog.Entry();
                entry.type = type;
                entry.date = date;
                entry.time = time;
                entry.source = source;
                entry.eventId = eventId;
                entry.message = message;
                eventLog.entriesDictionary.Add(key, entry);
            }
            entry.count++;
        }
    }
}
