/*
 * Reads Windows event log records over WMI from Win32_NTLogEvent through a caller-supplied
 * ManagementScope, using hand-built WQL queries limited to the last daysBack days. The logon
 * methods turn Security log logon and failed-logon events into EventlogLogon records in a
 * caller-owned dictionary. Keys are built from event ID, logon type, domain and account, so
 * repeated calls on one dictionary keep adding to existing counts. The other methods return recent
 * error entries as text, fill a pwEventLog through EventLogs.AddEntry, or append log-cleared
 * events to a list. Message text is parsed by label lookups through MyUtility, and a record that
 * fails to parse is skipped silently.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Management;
using System.IO;
using System.Threading;
using System.Diagnostics;
using Utility;


namespace NetworkDetective
{
    internal static class EventlogsViaWmi
    {
        /// <summary>
        /// Look-back window stored as a negative offset, so DateTime.Now.AddDays(daysBack) lands 30
        /// days in the past. The chunked logon scan uses its absolute value as the number of
        /// one-day slices.
        /// </summary>
        static int daysBack = -30;

        /// <summary>
        /// Prepares a value for a single-quoted WQL literal. Backslashes are doubled first, then
        /// each single quote gets a backslash, so a'b becomes a\'b. Escaping quotes first would
        /// have their new backslashes doubled again. Null is returned unchanged.
        /// </summary>
        private static string EscapeWql(string value)
        {
            if (value == null) return value;
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// Runs the logon scan without echoing each record to the console.
        /// </summary>
        public static void GetEventLogLogonEntries(ManagementScope wmiScopeCimv2, ref Dictionary<string, EventlogLogon> eventlogLogons)
        {
            GetEventLogLogonEntries(wmiScopeCimv2, ref eventlogLogons, false);
        }

        /// <summary>
        /// Runs one query for logon-related Security events of the last 30 days and folds each
        /// result into eventlogLogons. Existing entries are updated rather than replaced. A failing
        /// query or enumeration is not caught here and reaches the caller. If the dictionary is
        /// null, every record fails inside the per-record try and nothing is stored.
        /// </summary>
        public static void GetEventLogLogonEntries(ManagementScope wmiScopeCimv2, ref Dictionary<string, EventlogLogon> eventlogLogons, bool withDebug)
        {
            // Lower time bound as a DMTF datetime string, the form WQL compares TimeWritten
            // against.
            string testHowOld = ManagementDateTimeConverter.ToDmtfDateTime(DateTime.Now.AddDays(daysBack));

            // not the whole log... only 10 day oder so... when outside ca. 2014
            string wmiQuery = "Select EventIdentifier,TimeWritten,Message from Win32_NTLogEvent Where Logfile = 'Security' and ";
            // Selects only the three properties read below and restricts results to a fixed list
            // of logon-related event IDs, written as quoted values.
            wmiQuery = wmiQuery + "TimeWritten >= '" + testHowOld + "' and (";
            wmiQuery += "EventIdentifier = '528' or EventIdentifier = '540' or EventIdentifier = '4624' or ";
            wmiQuery += "EventIdentifier = '529' or EventIdentifier = '530' or EventIdentifier = '531' or ";
            wmiQuery += "EventIdentifier = '532' or EventIdentifier = '533' or EventIdentifier = '534' or ";
            wmiQuery += "EventIdentifier = '535' or EventIdentifier = '536' or EventIdentifier = '537' or ";
            wmiQuery += "EventIdentifier = '539' or EventIdentifier = '548' or EventIdentifier = '549' or ";
            wmiQuery += "EventIdentifier = '4625'";
            wmiQuery += ")";

            ObjectQuery wmiObject = new ObjectQuery(wmiQuery);
            ManagementObjectSearcher wmiSearcher = new ManagementObjectSearcher(wmiScopeCimv2, wmiObject);
            // TimeSpan(0, 300, 0) is hours, minutes, seconds, so the searcher waits up to five
            // hours.
            wmiSearcher.Options.Timeout = new TimeSpan(0, 300, 0); // 300 minutes
            ManagementObjectCollection wmiResults = wmiSearcher.Get();

            // Both windows start at midnight, not at the current time. Run at 15:00, dtOneDayAgo
            // is yesterday 00:00, so an event from yesterday 09:00 still counts toward
            // countLastDay. countLastWeek covers today plus the seven previous calendar days.
            DateTime dtOneDayAgo = DateTime.Today.AddDays(-1);
            DateTime dtOneWeekAgo = DateTime.Today.AddDays(-7);

            foreach (ManagementObject wmiObj in wmiResults)
            {
                try
                {
                    // Each property is read with an empty-string default and trimmed. A
                    // TimeWritten that ManagementDateTimeConverter cannot convert throws, and the
                    // catch below drops the record.
                    string finalString = MyUtility.GetProperty(wmiObj, "Message", "").Trim();
                    string eventId = MyUtility.GetProperty(wmiObj, "EventIdentifier", "").Trim();
                    string timeWritten = MyUtility.GetProperty(wmiObj, "TimeWritten", "").Trim();
                    DateTime dt = ManagementDateTimeConverter.ToDateTime(timeWritten);

                    if (withDebug)
                    {
                        Console.WriteLine(eventId + " | " + timeWritten + " | " + finalString);
                    }

                    // Events 4624 and 4625 use the 'Account Domain:' and 'Account Name:' labels.
                    // Every other ID goes through the 'Domain:' and 'User Name:' parsing in the
                    // else branch.
                    if (eventId == "4624" || eventId == "4625")
                    {
                        // 4624 wars probably 528
                        string logonId = MyUtility.GetStringAfter(finalString, "Logon ID:").Trim();

                        // logonId holds the message text after the first 'Logon ID:' marker. Each
                        // lookup here reads up to the next newline, and it finds the first
                        // matching label after that marker rather than one earlier in the message.
                        string logonType = MyUtility.GetStringBetween(logonId, "Logon Type:", "\n").Trim();
                        string accountDomain = MyUtility.GetStringBetween(logonId, "Account Domain:", "\n").Trim();
                        string accountName = MyUtility.GetStringBetween(logonId, "Account Name:", "\n").Trim();
                        string networkAddresse = MyUtility.GetStringBetween(logonId, "Network Address:", "\n").Trim();

                        // A missing logon type becomes the literal 'empty', so the key part is
                        // never blank.
                        if (logonType == "") logonType = "empty";

                        // Event ID and logon type are run together, then domain and account, all
                        // lower-cased. For example, event 4624, type 3, domain DOM and account
                        // User give 46243-dom-user, so case variants of one account share an
                        // entry.
                        string key = eventId + logonType + "-" + accountDomain + "-" + accountName;
                        key = key.ToLower();

                        // A new object is built for every record, but it is only stored when the
                        // key is new.
                        EventlogLogon eventLog = new EventlogLogon();
                        if (!eventlogLogons.ContainsKey(key))
                        {
                            eventLog.eventId = eventId;
                            eventLog.count = 1;
                            eventLog.accountDomain = accountDomain;
                            eventLog.accountName = accountName;
                            eventLog.logonType = logonType;
                            eventLog.authPackage = MyUtility.GetStringBetween(logonId, "Authentication Package:", "\n").Trim();
                            eventLog.logonProcess = MyUtility.GetStringBetween(logonId, "Logon Process:", "\n").Trim();
                            eventLog.processName = MyUtility.GetStringBetween(logonId, "Process Name:", "\n").Trim();
                            eventLog.sourceAddress = networkAddresse;
                            // On the first sighting, both time bounds are set to this record's
                            // local time string. Later matches only move oldestTime.
                            eventLog.newestTime = dt.ToString() ?? "";
                            eventLog.oldestTime = dt.ToString() ?? "";
                            eventLog.message = finalString;
                            if (dt > dtOneDayAgo) eventLog.countLastDay++;
                            if (dt > dtOneWeekAgo) eventLog.countLastWeek++;

                            eventlogLogons.Add(key, eventLog);
                        }
                        else // override
                        {
                            // For a repeated key, count and the window counters grow, and
                            // oldestTime is overwritten. After the loop, oldestTime holds the time
                            // of the last record enumerated for that key and newestTime the first.
                            // Message, process and address fields keep the values of the first
                            // record.
                            eventlogLogons[key].count += 1;
                            eventlogLogons[key].oldestTime = dt.ToString() ?? "";
                            if (dt > dtOneDayAgo) eventlogLogons[key].countLastDay++;
                            if (dt > dtOneWeekAgo) eventlogLogons[key].countLastWeek++;
                        }
                    }
                    else
                    {
                        // This layout is parsed over the whole message, without the 'Logon ID:'
                        // cut.
                        string logonId = finalString;

                        string logonType = MyUtility.GetStringBetween(logonId, "Logon Type:", "\n").Trim();
                        // Domain and account come from the 'Domain:' and 'User Name:' labels. The
                        // source address below comes from 'Source Network Address:'.
                        string accountDomain = MyUtility.GetStringBetween(logonId, "Domain:", "\n").Trim();
                        string accountName = MyUtility.GetStringBetween(logonId, "User Name:", "\n").Trim();
                        if (logonType == "") logonType = "empty";

                        // Same key scheme as the other branch, so both layouts share the
                        // dictionary. The event ID prefix keeps them apart.
                        string key = eventId + logonType + "-" + accountDomain + "-" + accountName;
                        key = key.ToLower();

                        EventlogLogon eventLog = new EventlogLogon();
                        if (!eventlogLogons.ContainsKey(key))
                        {
                            eventLog.eventId = eventId;
                            eventLog.count = 1;
                            eventLog.accountDomain = accountDomain;
                            eventLog.accountName = accountName;
                            eventLog.logonType = logonType;
                            eventLog.authPackage = MyUtility.GetStringBetween(logonId, "Authentication Package:", "\n").Trim();
                            eventLog.logonProcess = MyUtility.GetStringBetween(logonId, "Logon Process:", "\n").Trim();
                            eventLog.processName = MyUtility.GetStringBetween(logonId, "Process Name:", "\n").Trim();
                            eventLog.sourceAddress = MyUtility.GetStringBetween(logonId, "Source Network Address:", "\n").Trim();
                            eventLog.newestTime = dt.ToString() ?? "";
                            eventLog.oldestTime = dt.ToString() ?? "";
                            eventLog.message = finalString;
                            if (dt > dtOneDayAgo) eventLog.countLastDay++;
                            if (dt > dtOneWeekAgo) eventLog.countLastWeek++;

                            eventlogLogons.Add(key, eventLog);
                        }
                        else // override
                        {
                            // Repeated key in this layout is handled the same way: counts grow and
                            // oldestTime takes this record's time.
                            eventlogLogons[key].count += 1;
                            eventlogLogons[key].oldestTime = dt.ToString() ?? "";
                            if (dt > dtOneDayAgo) eventlogLogons[key].countLastDay++;
                            if (dt > dtOneWeekAgo) eventlogLogons[key].countLastWeek++;
                        }
                    }
                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// Parses and stores records exactly as GetEventLogLogonEntries does, but it queries the
        /// 30-day window one day at a time. Slice i starts i days before now and is capped by the
        /// previous slice's lower bound. So i=1 covers the last 24 hours with no upper limit, and
        /// i=2 covers from 48 to 24 hours ago. An exception in one slice is swallowed and the loop
        /// moves on to the next.
        /// </summary>
        public static void GetEventLogLogonEntriesChunked(ManagementScope wmiScopeCimv2, ref Dictionary<string, EventlogLogon> eventlogLogons, bool withDebug)
        {
            DateTime dtOneDayAgo = DateTime.Today.AddDays(-1);
            DateTime dtOneWeekAgo = DateTime.Today.AddDays(-7);

            // Holds the previous slice's lower bound. It is empty before the first pass, so day 1
            // has no upper limit.
            string lastWmiTime = "";

            ObjectQuery wmiObject = null;
            ManagementObjectSearcher wmiSearcher = null;
            ManagementObjectCollection wmiResults = null;

            // Runs Math.Abs(daysBack) times, which is 30 with the current setting.
            for(int i=1; i<= Math.Abs(daysBack); i++) // 30 days = one month
            {
                try
                {
                    // Collects one 'TimeWritten -- RecordNumber' line per record of this slice. It
                    // is written to a numbered text file after the slice is read.
                    StringBuilder sb = new StringBuilder();

                    // Computed from DateTime.Now on each pass, so every slice is measured from the
                    // moment its iteration starts.
                    string testHowOld = ManagementDateTimeConverter.ToDmtfDateTime(DateTime.Now.AddDays(-i));

                    // not the whole log... only 10 day oder so... when outside ca. 2014
                    string wmiQuery = "Select RecordNumber,EventIdentifier,TimeWritten,Message from Win32_NTLogEvent Where Logfile = 'Security' and TimeWritten >= '" + testHowOld + "' ";
                    // From the second pass on, the previous lower bound caps this query. Both
                    // comparisons include the boundary.
                    if (lastWmiTime != "")
                    {
                        wmiQuery = wmiQuery + "and TimeWritten <= '" + lastWmiTime + "' ";
                    }
                    wmiQuery += "and (";
                    wmiQuery += "EventIdentifier = '528' or EventIdentifier = '540' or EventIdentifier = '4624' or ";
                    wmiQuery += "EventIdentifier = '529' or EventIdentifier = '530' or EventIdentifier = '531' or ";
                    wmiQuery += "EventIdentifier = '532' or EventIdentifier = '533' or EventIdentifier = '534' or ";
                    wmiQuery += "EventIdentifier = '535' or EventIdentifier = '536' or EventIdentifier = '537' or ";
                    wmiQuery += "EventIdentifier = '539' or EventIdentifier = '548' or EventIdentifier = '549' or ";
                    wmiQuery += "EventIdentifier = '4625'";
                    wmiQuery += ")";

                    wmiObject = new ObjectQuery(wmiQuery);
                    wmiSearcher = new ManagementObjectSearcher(wmiScopeCimv2, wmiObject);
                    // TimeSpan(0, 900, 0) is fifteen hours.
                    wmiSearcher.Options.Timeout = new TimeSpan(0, 900, 0); // 900 minutes
                    // BlockSize 1 fetches results one object per block. Rewindable false gives a
                    // forward-only collection that can be enumerated only once.
                    wmiSearcher.Options.BlockSize = 1;
                    wmiSearcher.Options.Rewindable = false;
                    wmiResults = wmiSearcher.Get();

                    foreach (ManagementObject wmiObj in wmiResults)
                    {
                        try
                        {
                            string finalString = MyUtility.GetProperty(wmiObj, "Message", "").Trim();
                            string eventId = MyUtility.GetProperty(wmiObj, "EventIdentifier", "").Trim();
                            string timeWritten = MyUtility.GetProperty(wmiObj, "TimeWritten", "").Trim();
                            // RecordNumber is used only for the per-slice text in sb.
                            string recordId = MyUtility.GetProperty(wmiObj, "RecordNumber", "").Trim();
                            sb.AppendLine(String.Format("{0} -- {1}", timeWritten, recordId));
                            DateTime dt = ManagementDateTimeConverter.ToDateTime(timeWritten);
                            if (withDebug)
                            {
                                Console.WriteLine(eventId + " | " + timeWritten + " | " + finalString);
                            }

                            // Same two-layout split and labels as in GetEventLogLogonEntries.
                            if (eventId == "4624" || eventId == "4625")
                            {
                                // 4624 wars probably 528
                                string logonId = MyUtility.GetStringAfter(finalString, "Logon ID:").Trim();

                                // These lookups search only the text after the first 'Logon ID:'
                                // marker.
                                string logonType = MyUtility.GetStringBetween(logonId, "Logon Type:", "\n").Trim();
                                string accountDomain = MyUtility.GetStringBetween(logonId, "Account Domain:", "\n").Trim();
                                string accountName = MyUtility.GetStringBetween(logonId, "Account Name:", "\n").Trim();
                                string networkAddresse = MyUtility.GetStringBetween(logonId, "Network Address:", "\n").Trim();

                                if (logonType == "") logonType = "empty";

                                // Keys match those of GetEventLogLogonEntries, so either method
                                // can add to the same dictionary.
                                string key = eventId + logonType + "-" + accountDomain + "-" + accountName;
                                key = key.ToLower();

                                EventlogLogon eventLog = new EventlogLogon();
                                if (!eventlogLogons.ContainsKey(key))
                                {
                                    eventLog.eventId = eventId;
                                    eventLog.count = 1;
                                    eventLog.accountDomain = accountDomain;
                                    eventLog.accountName = accountName;
                                    eventLog.logonType = logonType;
                                    eventLog.authPackage = MyUtility.GetStringBetween(logonId, "Authentication Package:", "\n").Trim();
                                    eventLog.logonProcess = MyUtility.GetStringBetween(logonId, "Logon Process:", "\n").Trim();
                                    eventLog.processName = MyUtility.GetStringBetween(logonId, "Process Name:", "\n").Trim();
                                    eventLog.sourceAddress = networkAddresse;
                                    eventLog.newestTime = dt.ToString() ?? "";
                                    eventLog.oldestTime = dt.ToString() ?? "";
                                    eventLog.message = finalString;
                                    if (dt > dtOneDayAgo) eventLog.countLastDay++;
                                    if (dt > dtOneWeekAgo) eventLog.countLastWeek++;

                                    eventlogLogons.Add(key, eventLog);
                                }
                                else // override
                                {
                                    // On a repeated key, count and the window counters grow and
                                    // oldestTime takes this record's time.
                                    eventlogLogons[key].count += 1;
                                    eventlogLogons[key].oldestTime = dt.ToString() ?? "";
                                    if (dt > dtOneDayAgo) eventlogLogons[key].countLastDay++;
                                    if (dt > dtOneWeekAgo) eventlogLogons[key].countLastWeek++;
                                }
                            }
                            else
                            {
                                string logonId = finalString;

                                // This layout is parsed over the whole message with the 'Domain:'
                                // and 'User Name:' labels.
                                string logonType = MyUtility.GetStringBetween(logonId, "Logon Type:", "\n").Trim();
                                string accountDomain = MyUtility.GetStringBetween(logonId, "Domain:", "\n").Trim();
                                string accountName = MyUtility.GetStringBetween(logonId, "User Name:", "\n").Trim();
                                if (logonType == "") logonType = "empty";

                                string key = eventId + logonType + "-" + accountDomain + "-" + accountName;
                                key = key.ToLower();

                                EventlogLogon eventLog = new EventlogLogon();
                                if (!eventlogLogons.ContainsKey(key))
                                {
                                    eventLog.eventId = eventId;
                                    eventLog.count = 1;
                                    eventLog.accountDomain = accountDomain;
                                    eventLog.accountName = accountName;
                                    eventLog.logonType = logonType;
                                    eventLog.authPackage = MyUtility.GetStringBetween(logonId, "Authentication Package:", "\n").Trim();
                                    eventLog.logonProcess = MyUtility.GetStringBetween(logonId, "Logon Process:", "\n").Trim();
                                    eventLog.processName = MyUtility.GetStringBetween(logonId, "Process Name:", "\n").Trim();
                                    eventLog.sourceAddress = MyUtility.GetStringBetween(logonId, "Source Network Address:", "\n").Trim();
                                    eventLog.newestTime = dt.ToString() ?? "";
                                    eventLog.oldestTime = dt.ToString() ?? "";
                                    eventLog.message = finalString;
                                    if (dt > dtOneDayAgo) eventLog.countLastDay++;
                                    if (dt > dtOneWeekAgo) eventLog.countLastWeek++;

                                    eventlogLogons.Add(key, eventLog);
                                }
                                else // override
                                {
                                    eventlogLogons[key].count += 1;
                                    eventlogLogons[key].oldestTime = dt.ToString() ?? "";
                                    if (dt > dtOneDayAgo) eventlogLogons[key].countLastDay++;
                                    if (dt > dtOneWeekAgo) eventlogLogons[key].countLastWeek++;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    // The bound advances only after a slice has been read. If a slice's query
                    // throws, the old bound stays, and the next pass covers both days.
                    lastWmiTime = testHowOld;

                    // Writes one file per slice, named with the day index i, into a fixed local
                    // folder. If this write fails, the outer catch takes it after lastWmiTime has
                    // already advanced.
                    System.IO.File.WriteAllText(@"c:\download\mptest" + i.ToString() + ".txt", sb.ToString());
                }
                catch
                {
                }
                finally
                {
                    // The searcher and result collection are disposed after every slice, including
                    // one that threw.
                    if (wmiSearcher != null) wmiSearcher.Dispose();
                    if (wmiResults != null) wmiResults.Dispose();
                }
            }
        }


        /// <summary>
        /// Returns up to howMany error entries from the named log written in the last 30 days, in
        /// the order WMI returns them. Each entry is one line of date, time, event ID and message,
        /// with line breaks in the message flattened to spaces. A query failure is logged and
        /// whatever was built so far is returned. A howMany of zero or less returns an empty
        /// string.
        /// </summary>
        public static string GetEventLogEntriesLastErrors(ManagementScope wmiScopeCimv2, string logname, int howMany)
        {
            string result = "";

            string testHowOld = ManagementDateTimeConverter.ToDmtfDateTime(DateTime.Now.AddDays(daysBack));


            // EntryType = 'Information' or EntryType = 'Error' or EntryType = 0 or EntryType = 1 - throws exceptions
            string wmiQuery = "Select EventType,EventIdentifier,TimeWritten,Type,SourceName,Message from Win32_NTLogEvent Where Logfile = '";
            // The log name is escaped before it goes inside the quoted Logfile literal.
            wmiQuery = wmiQuery + EscapeWql(logname) + "' and ";
            wmiQuery = wmiQuery + "TimeWritten >= '" + testHowOld + "' and ";
            // In Win32_NTLogEvent, EventType 1 is the error type.
            wmiQuery += "EventType = '1' ";

            ObjectQuery wmiObject = new ObjectQuery(wmiQuery);
            ManagementObjectSearcher wmiSearcher = new ManagementObjectSearcher(wmiScopeCimv2, wmiObject);
            wmiSearcher.Options.Timeout = new TimeSpan(0, 20, 0); // 20 minutes
            try
            {
                ManagementObjectCollection wmiResults = wmiSearcher.Get();

                int counter = 0;
                foreach (ManagementObject wmiObj in wmiResults)
                {
                    try
                    {
                        {

                            // The limit is checked before a record is processed, so with howMany 3
                            // the fourth result breaks the loop. A record that throws is not
                            // counted, which leaves room for a later one.
                            if (counter >= howMany)
                            {
                                break;
                            }

                            string finalString = MyUtility.GetProperty(wmiObj, "Message", "").Trim();
                            string eventId = MyUtility.GetProperty(wmiObj, "EventIdentifier", "").Trim();
                            string timeWritten = MyUtility.GetProperty(wmiObj, "TimeWritten", "".Trim());
                            DateTime dt = ManagementDateTimeConverter.ToDateTime(timeWritten);

                            // The date follows the current culture, with slashes turned into
                            // dashes, so M/d/yyyy becomes M-d-yyyy.
                            string dateString = dt.ToShortDateString();
                            dateString = dateString.Replace('/', '-');
                            string timeString = dt.ToLongTimeString();

                            string temp = finalString;
                            temp = temp.Replace('\r', ' ');
                            temp = temp.Replace('\n', ' ');

                            // Each entry becomes one line ending in \n.
                            result = result + dateString + " " +
                                timeString + " " + eventId + " " +
                                temp + "\n";

                            counter++;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception e)
            {
                // Only the exception message is logged, without the server name.
                DataCollection.WriteToMainLog(e.Message);
            }

            return result;
        }



        /// <summary>
        /// Calls the full version with no extra WHERE condition.
        /// </summary>
        public static void GetEventLogEntriesLastDays(ManagementScope wmiScopeCimv2, ref pwEventLog eventLog, string logname, int minusDays)
        {
            GetEventLogEntriesLastDays(wmiScopeCimv2, ref eventLog, logname, minusDays, "");
        }


        /// <summary>
        /// if eventLog is given... fill the data
        /// extraWhereClause e.g. 'SourceName = 'Microsoft-Windows-GroupPolicy''
        /// </summary>
        /// <param name="wmiScopeCimv2"></param>
        /// <param name="eventLog"></param>
        /// <param name="logname"></param>
        /// <param name="minusDays"></param>
        /// <param name="extraWhereClause"></param>
        public static void GetEventLogEntriesLastDays(ManagementScope wmiScopeCimv2, ref pwEventLog eventLog, string logname, int minusDays, string extraWhereClause)
        {
            // A null eventLog is replaced by a new pwEventLog that the caller receives through
            // ref. An existing one has its entries cleared, so each call replaces its contents
            // rather than appending to them.
            if (eventLog == null) eventLog = new pwEventLog();
            eventLog.entriesDictionary.Clear();
            eventLog.logName = logname;

            // The window starts daysBack days before now, the same 30-day bound the other queries
            // use.
            string testHowOld = ManagementDateTimeConverter.ToDmtfDateTime(DateTime.Now.AddDays(daysBack));

            // EntryType = 'Information' or EntryType = 'Error' or EntryType = 0 or EntryType = 1 - throws exceptions
            string wmiQuery = "Select EventType,EventIdentifier,TimeWritten,Type,SourceName,Message from Win32_NTLogEvent Where Logfile = '";
            wmiQuery = wmiQuery + EscapeWql(logname) + "' and ";
            wmiQuery = wmiQuery + "TimeWritten >= '" + testHowOld + "'";
            // extraWhereClause is appended to the query text as given. An empty string adds
            // nothing.
            if (extraWhereClause != "") wmiQuery = wmiQuery + " and " + extraWhereClause;

            ObjectQuery wmiObject = new ObjectQuery(wmiQuery);
            ManagementObjectSearcher wmiSearcher = new ManagementObjectSearcher(wmiScopeCimv2, wmiObject);
            wmiSearcher.Options.Timeout = new TimeSpan(0, 20, 0); // 20 minutes
            try
            {
                ManagementObjectCollection wmiResults = wmiSearcher.Get();

                foreach (ManagementObject wmiObj in wmiResults)
                {
                    try
                    {
                        string finalString = MyUtility.GetProperty(wmiObj, "Message", "").Trim();
                        string eventId = MyUtility.GetProperty(wmiObj, "EventIdentifier", "").Trim();
                        string timeWritten = MyUtility.GetProperty(wmiObj, "TimeWritten", "".Trim());

                        // Type is the textual event type, unlike the numeric EventType used in the
                        // error query. It and SourceName go to AddEntry as returned.
                        string eventType = MyUtility.GetProperty(wmiObj, "Type", "".Trim());
                        string sourceName = MyUtility.GetProperty(wmiObj, "SourceName", "".Trim());

                        DateTime dt = ManagementDateTimeConverter.ToDateTime(timeWritten);

                        // Date and time become culture-dependent strings, as in
                        // GetEventLogEntriesLastErrors.
                        string dateString = dt.ToShortDateString();
                        dateString = dateString.Replace('/', '-');
                        string timeString = dt.ToLongTimeString();

                        string temp = finalString;
                        temp = temp.Replace('\r', ' ');
                        temp = temp.Replace('\n', ' ');

                        // AddEntry receives the message with its line breaks intact.
                        EventLogs.AddEntry(eventLog, eventType, dateString, timeString, sourceName, eventId, finalString);

                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception e)
            {
                // Query failures are logged with the server name and the full exception text.
                DataCollection.WriteToMainLog(wmiScopeCimv2.Path.Server + ": GetEventLogEntriesLastDays (wmi): " + e.ToString(), 0, true, true);
            }
        }

        /// <summary>
        /// Appends Security log clear events (IDs 517 and 1102) from the last 30 days to the
        /// caller's list, which is not emptied first. Each entry gets the event ID, the message,
        /// the UTC creation time, and the user and domain parsed from the message.
        /// </summary>
        public static void GetClearedEventLogEntriesFromSecurityLog(ManagementScope wmiScopeCimv2, List<EventlogClearEvent> eventlogClearEvents)
        {
            try
            {
                string testHowOld = ManagementDateTimeConverter.ToDmtfDateTime(DateTime.Now.AddDays(daysBack));

                // EntryType = 'Information' or EntryType = 'Error' or EntryType = 0 or EntryType = 1 - throws exceptions
                string wmiQuery = "Select EventIdentifier,TimeGenerated,TimeWritten,Message from Win32_NTLogEvent Where Logfile = 'Security' and ";
                wmiQuery = wmiQuery + "TimeWritten >= '" + testHowOld + "' and (";
                wmiQuery += "EventIdentifier = '517' or EventIdentifier = '1102'";
                wmiQuery += ")";

                ObjectQuery wmiObject = new ObjectQuery(wmiQuery);
                ManagementObjectSearcher wmiSearcher = new ManagementObjectSearcher(wmiScopeCimv2, wmiObject);
                // TimeSpan(0, 5, 0) is five minutes.
                wmiSearcher.Options.Timeout = new TimeSpan(0, 5, 0); // minutes
                {
                    ManagementObjectCollection wmiResults = wmiSearcher.Get();

                    foreach (ManagementObject wmiObj in wmiResults)
                    {
                        try
                        {
                            EventlogClearEvent ec = new EventlogClearEvent();
                            ec.logName = "Security";

                            string msg = MyUtility.GetProperty(wmiObj, "Message", "").Trim();
                            // A non-empty message must contain 'the audit log was cleared', in any
                            // case, to be kept. An empty message passes this check.
                            if (!string.IsNullOrEmpty(msg) && !msg.ToLower().Contains("the audit log was cleared"))
                            {
                                continue;
                            }
                            ec.eventId = MyUtility.GetProperty(wmiObj, "EventIdentifier", "").Trim();
                            string timeGenerated = MyUtility.GetProperty(wmiObj, "TimeGenerated", "").Trim();
                            ec.msg = msg;
                            // The stored time comes from TimeGenerated rather than TimeWritten. It
                            // is converted to UTC and formatted as yyyy-MM-dd HH:mm:ss, so entries
                            // sort correctly as text.
                            DateTime dt = ManagementDateTimeConverter.ToDateTime(timeGenerated);
                            dt = dt.ToUniversalTime();
                            ec.timeCreatedUtc = dt.ToString("yyyy-MM-dd HH:mm:ss") ?? "";
                            // Event 517 names the clearing account with 'Client User Name:' and
                            // 'Client Domain:'. Event 1102 uses 'Account Name:' and 'Domain
                            // Name:'.
                            if (ec.eventId == "517")
                            {
                                ec.username = MyUtility.GetStringBetween(msg, "Client User Name:", "\n").Trim();
                                ec.userdomain = MyUtility.GetStringBetween(msg, "Client Domain:", "\n").Trim();
                            }
                            else
                            {
                                ec.username = MyUtility.GetStringBetween(msg, "Account Name:", "\n").Trim();
                                ec.userdomain = MyUtility.GetStringBetween(msg, "Domain Name:", "\n").Trim();
                            }
                            // The check runs after parsing, but a matching message still never
                            // reaches the list.
                            if (!string.IsNullOrEmpty(ec.msg) && ec.msg.ToLower().Contains("federation service"))
                            {
                                // block ADFS msg.
                                continue;
                            }
                            eventlogClearEvents.Add(ec);

                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DataCollection.WriteToMainLog(wmiScopeCimv2.Path.Server + ": GetClearedEventLogEntriesFromSecurityLog (wmi): " + e.ToString(), 0, true, true);
            }
        }

        /// <summary>
        /// Appends System log event 104 entries with Category 104 and EventType 3 whose message
        /// reports the system log being cleared. User and domain are taken from InsertionStrings
        /// rather than from the message text. Entries are added to the caller's list, and query
        /// failures are logged with the server name.
        /// </summary>
        public static void GetClearedEventLogEntriesFromSystemLog(ManagementScope wmiScopeCimv2, List<EventlogClearEvent> eventlogClearEvents)
        {
            try
            {
                string testHowOld = ManagementDateTimeConverter.ToDmtfDateTime(DateTime.Now.AddDays(daysBack));

                // EntryType = 'Information' or EntryType = 'Error' or EntryType = 0 or EntryType = 1 - throws exceptions
                string wmiQuery = "Select EventIdentifier,TimeGenerated,TimeWritten,Message,InsertionStrings from Win32_NTLogEvent Where Logfile = 'System' and ";
                // EventType 3 is the information type. Category and EventType are compared as
                // numbers, while EventIdentifier is quoted.
                wmiQuery += "Category = 104 and EventType = 3 and ";
                wmiQuery = wmiQuery + "TimeWritten >= '" + testHowOld + "' and (";
                wmiQuery += "EventIdentifier = '104'";
                wmiQuery += ")";

                ObjectQuery wmiObject = new ObjectQuery(wmiQuery);
                ManagementObjectSearcher wmiSearcher = new ManagementObjectSearcher(wmiScopeCimv2, wmiObject);
                wmiSearcher.Options.Timeout = new TimeSpan(0, 5, 0); // minutes
                {
                    ManagementObjectCollection wmiResults = wmiSearcher.Get();

                    foreach (ManagementObject wmiObj in wmiResults)
                    {
                        try
                        {
                            EventlogClearEvent ec = new EventlogClearEvent();

                            string msg = MyUtility.GetProperty(wmiObj, "Message", "").Trim();
                            // A non-empty message must contain 'the system log file was cleared',
                            // in any case. An empty one passes.
                            if (!string.IsNullOrEmpty(msg) && !msg.ToLower().Contains("the system log file was cleared"))
                            {
                                continue;
                            }
                            ec.eventId = MyUtility.GetProperty(wmiObj, "EventIdentifier", "").Trim();
                            string timeGenerated = MyUtility.GetProperty(wmiObj, "TimeGenerated", "").Trim();
                            ec.msg = msg;
                            DateTime dt = ManagementDateTimeConverter.ToDateTime(timeGenerated);
                            dt = dt.ToUniversalTime();
                            ec.timeCreatedUtc = dt.ToString("yyyy-MM-dd HH:mm:ss") ?? "";
                            try // extract Userdata
                            {
                                // The string GetProperty returns is split on commas, dropping
                                // empty pieces. The first piece becomes username and the second
                                // userdomain. With only one piece, username is set and the index
                                // error leaves userdomain untouched. With none, both stay as they
                                // were.
                                string ins = MyUtility.GetProperty(wmiObj, "InsertionStrings", "").Trim();
                                string[] inss = ins.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                ec.username = inss[0].Trim();
                                ec.userdomain = inss[1].Trim();
                            }
                            catch
                            {

                            }
                            // Set after the insertion-string step, so it is filled even when that
                            // step fails.
                            ec.logName = "System";
                            eventlogClearEvents.Add(ec);

                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch (Exception e)
            {
                DataCollection.WriteToMainLog(wmiScopeCimv2.Path.Server + ": GetClearedEventLogEntriesFromSystemLogRemotely (wmi): " + e.ToString(), 0, true, true);
            }
        }
    }
}
