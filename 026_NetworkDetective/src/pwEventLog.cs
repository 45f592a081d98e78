using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    /// <summary>The entries of one event log, alike entries counted once.</summary>
    public class pwEventLog
    {
        public string logName = "";
        public Dictionary<string, Entry> entriesDictionary = new Dictionary<string, Entry>();

        public class Entry
        {
            public string type = "";
            public string date = "";
            public string time = "";
            public string source = "";
            public string eventId = "";
            public string message = "";
            public int count = 0;
        }
    }
}
