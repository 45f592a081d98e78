/*
 * Queries a computer's Security event log for a fixed set of logon-related event IDs from the last
 * 30 days and folds the results into a caller-owned dictionary of EventlogLogon records. GetData
 * opens the session, using DataCollection's stored credentials when a user name is set, and hands
 * the reader to ProcessEventLogs. ProcessEventLogs turns each record into XML, pulls the EventData
 * name/value pairs and groups events by event ID, logon type, domain and user. Helpers read XPath
 * values, format messages with an empty-string fallback, and convert between DateTime and Unix
 * seconds. Per-record failures are swallowed, so a bad event is skipped rather than ending the
 * scan.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading.Tasks;
using System.Xml;
using Utility;
using System.Diagnostics.Eventing.Reader;
using System.Diagnostics;

namespace NetworkDetective
{
    public static class EventlogLogonEventsXmlStyle
    {
        /// <summary>
        /// Nothing is returned: results land in eventlogLogons, which may already hold entries and
        /// is only added to. An EventLogException while opening or reading ends the call quietly,
        /// keeping whatever was added before the failure.
        /// </summary>
        public static void GetData(string name, ref Dictionary<string, EventlogLogon> eventlogLogons)
        {
            EventLogSession session = null;
            if (DataCollection.credsUser != "")
            {
                SecureString ss = MyUtility.GetSecureString(DataCollection.credsPwd);
                session = new EventLogSession(name, DataCollection.credsDomain, DataCollection.credsUser
                   , ss, SessionAuthentication.Default);
                // The SecureString is disposed right after the session is built and is not used
                // again in this method.
                ss.Dispose();
            }
            else
            {
                session = new EventLogSession(name);
            }
            string xpath = "*";
            var startDate = DateTime.Now.AddDays(-30);
            string startDateStr = startDate.ToUniversalTime().ToString("o");
            // Limits the query to the listed IDs and to events whose SystemTime is at or after 30
            // days before now. The start time is written in round-trip UTC form ending in Z, so it
            // lines up with the log's UTC timestamps.
            xpath = "*[System[(EventID=528 or EventID=540 or EventID=4624 or EventID=529 or EventID=530 or EventID=531 or EventID=532 or EventID=533 or EventID=534 or EventID=535 or EventID=536 or EventID=537 or EventID=539 or EventID=548 or EventID=549 or EventID=4625) and TimeCreated[@SystemTime >= '" + startDateStr + "']]]";
            EventLogQuery uLogQuery = new EventLogQuery("Security", PathType.LogName, xpath);
            uLogQuery.Session = session;
            try
            {
                EventLogReader eventLogReader = new EventLogReader(uLogQuery);
                ProcessEventLogs(eventLogReader, ref eventlogLogons);
            }
            catch (System.Diagnostics.Eventing.Reader.EventLogException)
            {
                return;
            }
        }

        /// <summary>
        /// Reads records until ReadEvent returns null. Each event's key is event ID + logon type +
        /// "-" + domain + "-" + user, lowercased; for example, 4624 with type 3, domain DOM and
        /// user User1 gives "46243-dom-user1". The first event for a key fills every field, while
        /// later ones only raise the counters and overwrite oldestTime. As a result, oldestTime
        /// ends as the time of the last matching record read.
        /// </summary>
        public static void ProcessEventLogs(EventLogReader logReader, ref Dictionary<string, EventlogLogon> eventlogLogons)
        {
            // Thresholds are local midnight today minus one day and minus seven days, so at 15:00
            // the one-day window reaches back 39 hours.
            var oneDayBackSql = DateTime.Today.AddDays(-1);
            var oneWeekBackSql = DateTime.Today.AddDays(-7);

            Dictionary<string, string> timestats = new Dictionary<string, string>();
            for (EventRecord eventdetail = logReader.ReadEvent();
                eventdetail != null;
                eventdetail = logReader.ReadEvent())
            {

                try
                {
                    string eventxml = eventdetail.ToXml();

                    Dictionary<string, string> data = new Dictionary<string, string>();
                    string xmltime = "";
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.LoadXml(eventxml);
                    // Event XML puts its elements in a default namespace, which XPath cannot match
                    // without a prefix, so the root's xmlns value is bound to "Me". A root without
                    // xmlns throws here, and the outer catch skips the record.
                    string ns = xdoc.DocumentElement.Attributes["xmlns"].Value;
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(xdoc.NameTable);
                    nsmgr.AddNamespace("Me", ns);

                    //EVENT/System
                    //System/EventID
                    //System/Task
                    //System/EventRecordID
                    //System/Computer
                    //System/Channel
                    //System/TimeCreated

                    //EVENT/UserData
                    //EVENT/EventData
                    System.DateTime eventtime = new System.DateTime();
                    // If TimeCreated is missing or its first attribute fails to parse, eventtime
                    // stays DateTime.MinValue. That value is below both thresholds, so the event
                    // counts only in the total.
                    try
                    {
                        XmlNode enode = xdoc.SelectSingleNode("/Me:Event/Me:System/Me:TimeCreated", nsmgr);
                        if (enode != null)
                        {
                            xmltime = enode.Attributes[0].Value;
                            eventtime = System.DateTime.Parse(xmltime).ToUniversalTime();
                        }
                    }
                    catch
                    { }
                    AddToDataFromXpath(xdoc, nsmgr, "/Me:Event/Me:System/Me:EventID", "eventid", timestats);
                    AddToDataFromXpath(xdoc, nsmgr, "/Me:Event/Me:System/Me:Task", "category", timestats);

                    // Each Data element's first attribute becomes the key and its trimmed text the
                    // value. Elements without attributes are skipped, and for a repeated key the
                    // first value is kept.
                    XmlNodeList scriptnodes = xdoc.SelectNodes("/Me:Event/Me:EventData/Me:Data", nsmgr);
                    foreach (XmlNode n in scriptnodes)
                    {
                        try
                        {
                            var key = n.Attributes[0].Value;
                            var val = n.InnerText.Trim();
                            data.Add(key, val);
                        }
                        catch { }
                    }
                    string username = GetDictionaryValue(data, "TargetUserName", "");
                    string domain = GetDictionaryValue(data, "TargetDomainName", "");
                    string logonType = GetDictionaryValue(data, "LogonType", "");
                    string ipAddress = GetDictionaryValue(data, "IpAddress", "");
                    string logonProcName = GetDictionaryValue(data, "LogonProcessName", "");
                    string authPackageName = GetDictionaryValue(data, "AuthenticationPackageName", "");
                    string processName = GetDictionaryValue(data, "ProcessName", "");
                    string eventId = eventdetail.Id.ToString() ?? "";
                    string logonkey = eventId + logonType + "-" + domain + "-" + username;
                    logonkey = logonkey.ToLower();
                    if (!eventlogLogons.ContainsKey(logonkey))
                    {
                        EventlogLogon eventlogLogon = new EventlogLogon();
                        eventlogLogon.eventId = eventId;
                        eventlogLogon.count = 1;
                        eventlogLogon.accountDomain = domain;
                        eventlogLogon.accountName = username;
                        eventlogLogon.logonType = logonType;
                        eventlogLogon.authPackage = authPackageName;
                        eventlogLogon.logonProcess = logonProcName;
                        eventlogLogon.processName = processName;
                        eventlogLogon.sourceAddress = ipAddress;
                        eventlogLogon.newestTime = eventtime.ToString() ?? "";
                        eventlogLogon.oldestTime = eventtime.ToString() ?? "";
                        eventlogLogon.message = GetEventLogMessage(eventdetail);
                        if (eventtime > oneDayBackSql)
                            eventlogLogon.countLastDay++;
                        if (eventtime > oneWeekBackSql)
                            eventlogLogon.countLastWeek++;

                        eventlogLogons.Add(logonkey, eventlogLogon);
                    }
                    else
                    {
                        eventlogLogons[logonkey].count++;
                        eventlogLogons[logonkey].oldestTime = eventtime.ToString() ?? "";
                        if (eventtime > oneDayBackSql)
                            eventlogLogons[logonkey].countLastDay++;
                        if (eventtime > oneWeekBackSql)
                            eventlogLogons[logonkey].countLastWeek++;

                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Adds the node's text under dataKey, or an empty string when the XPath finds nothing. If
        /// dataKey is already present, Add throws and the error is swallowed, leaving the old
        /// value.
        /// </summary>
        public static void AddToDataFromXpath(XmlDocument xdoc, XmlNamespaceManager nsmgr, string xpath, string dataKey, Dictionary<string, string> data)
        {
            try
            {
                XmlNode node = xdoc.SelectSingleNode(xpath, nsmgr);
                if (node != null)
                {
                    data.Add(dataKey, node.InnerText);
                }
                else
                {
                    data.Add(dataKey, "");
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the formatted message, or an empty string when formatting throws.
        /// </summary>
        public static string GetEventLogMessage(EventRecord e)
        {
            try
            {
                return e.FormatDescription();

            }
            catch
            {

            }
            return "";
        }

        /// <summary>
        /// Returns defVal when key is absent; defVal is passed back exactly as given, even if null.
        /// </summary>
        public static string GetDictionaryValue(Dictionary<string, string> data, string key, string defVal)
        {
            if (data.ContainsKey(key))
            {
                return data[key];
            }
            else
                return defVal;
        }

        /// <summary>
        /// Converts seconds since 1970-01-01 UTC to a UTC DateTime; for example, 86400 gives
        /// midnight at the start of 1970-01-02.
        /// </summary>
        public static DateTime FromUnixTime(long unixTime)
        {
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return epoch.AddSeconds(unixTime);
        }

        /// <summary>
        /// Subtraction ignores DateTimeKind, so a local date is measured as if it were UTC.
        /// Convert.ToInt64 rounds to even, so 1.5 seconds becomes 2 and 2.5 becomes 2.
        /// </summary>
        public static long ToUnixTime(DateTime date)
        {
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            return Convert.ToInt64((date - epoch).TotalSeconds);
        }

        /// <summary>
        /// Writes the display name of each event log on the local machine to the local log; a name
        /// that fails to write is skipped.
        /// </summary>
        public static void LogEventLogNames()
        {
            EventLog[] logs = EventLog.GetEventLogs();
            foreach (EventLog log in logs)
            {
                try
                {
                    DataCollection.WriteToLocalLog("EventLog Name: " + log.LogDisplayName);
                }
                catch { }
        }
        }
    }
}
