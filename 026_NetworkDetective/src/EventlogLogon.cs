using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    /// <summary>Logon events (4624/4625) of one account, logon type and source, counted.</summary>
    public class EventlogLogon
    {
        public string eventId = "";
        public int count = 0;
        public int countLastDay = 0;
        public int countLastWeek = 0;
        public string accountDomain = "";
        public string accountName = "";
        public string logonType = "";
        public string authPackage = "";
        public string logonProcess = "";
        public string processName = "";
        public string sourceAddress = "";
        public string newestTime = "";
        public string oldestTime = "";
        public string message = "";
    }
}
