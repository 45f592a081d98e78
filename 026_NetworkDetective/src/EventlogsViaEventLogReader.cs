/*
 * Reads a computer's event logs through EventLogReader for two purposes: counting logon events
 * from the Security log and collecting log-clear events from the System and Security logs. The
 * constructor fixes the computer name that every session uses. GetEventLogLogonEntries builds an
 * XPath from logonEventIds and daysBack, reads newest first, and parses the rendered message text
 * into EventlogLogon records grouped in a caller-owned dictionary. The two clear-event methods
 * query fixed IDs over the last 30 days with DataCollection's credentials. They pass each record
 * to ProcessClearedRecord, which checks it and appends an EventlogClearEvent to the caller's list.
 */
using System;
using System.Diagnostics.Eventing.Reader;
using System.Security;
using System.Collections.Generic;
using System.Xml;
using Utility;
using System.DirectoryServices.ActiveDirectory;
using System.DirectoryServices;
using System.Diagnostics;

namespace NetworkDetective
{
    public class EventlogsViaEventLogReader
    {
        // For use in GetEventLogLogonEntries
        List<int> logonEventIds = new List<int>() { 528, 540, 4624, 529, 530, 531, 532, 533, 534, 535, 536, 537, 539, 548, 549, 4625 };
        /// <summary>
        /// A value of 0 or less drops the time condition from the query, so the whole log is read
        /// for these IDs.
        /// </summary>
        int daysBack = 30;
        /// <summary>
        /// Target machine name, set by the constructor and passed to every EventLogSession.
        /// </summary>
        string computer = "";
        public EventlogsViaEventLogReader(string Computer)
        {
            computer = Computer;
        }

        /// <summary>
        /// Adds to or updates entries in eventlogLogons without clearing it. Every exception is
        /// caught, including session or query failures, so after an error the dictionary holds only
        /// what was added before it.
        /// </summary>
        public void GetEventLogLogonEntries(
       Dictionary<string, EventlogLogon> eventlogLogons)
        {
            try
            {
                string logname = "Security";
                string userName = "";
                string passwd = "";
                string domain = "";
                EventLogSession logSession = null;
              // With an empty user name the session uses the current process identity; otherwise
              // the given user, domain and password are used.
              if (userName != "")
                {
                    SecureString ss = MyUtility.GetSecureString(passwd);

                    logSession = new EventLogSession(
                      computer,
                      domain,
                      userName,
                      ss,
                      SessionAuthentication.Default);

                    ss.Dispose();
                }
                else
                {
                    logSession = new EventLogSession(computer);
                }

                // Joins the IDs with " or " and no trailing separator, for example "EventID=528 or
                // EventID=540 or ...".
                string logonIds = "EventID=" + logonEventIds[0].ToString();
                for (int i = 1; i < logonEventIds.Count; i++)
                {
                    logonIds += " or EventID=" + logonEventIds[i].ToString();
                }
                string xpath = "*[System[(" + logonIds + ")]]";
                if (daysBack > 0 )
                {
                    var startDate = DateTime.Now.AddDays(-daysBack);
                    string startDateStr = startDate.ToUniversalTime().ToString("o");
                    xpath = "*[System[(" + logonIds + ") and TimeCreated[@SystemTime >= '" + startDateStr + "']]]";
                }
                EventLogQuery query = new EventLogQuery(logname, PathType.LogName, xpath);
                // Newest events come first, so the first record seen for a key sets newestTime.
                // Each later, older match overwrites oldestTime, which therefore ends as the
                // oldest one.
                query.ReverseDirection = true;
                query.Session = logSession;

                EventLogReader logReader = null;
                try
                {
                     logReader = new EventLogReader(query);
                    // An event counts for the last day if it falls after local midnight yesterday,
                    // and for the last week if after local midnight seven days ago.
                    var oneDayBack = DateTime.Today.AddDays(-1);
                    var oneWeekBack = DateTime.Today.AddDays(-7);

                    int cnt = 0;
                    for (EventRecord eventdetail = logReader.ReadEvent();
                        eventdetail != null;
                        eventdetail = logReader.ReadEvent())
                    {

                        // A failure on one record skips only that record.
                        try
                        {
                            cnt++;
                            string logmsg = GetEventLogMessage(eventdetail);
                            string logeventId = eventdetail.Id.ToString() ?? "";

                            // When TimeCreated is null the time stays DateTime.MinValue, so the
                            // event adds to count but never to countLastDay or countLastWeek.
                            DateTime eventDateTime = new DateTime();
                            if (eventdetail.TimeCreated != null)
                            {
                                eventDateTime = (DateTime)eventdetail.TimeCreated;
                            }

                            // For these two IDs, fields are read from the text GetStringAfter
                            // returns for "Logon ID:", so labels such as "Account Name:" are
                            // looked up there rather than in the earlier part of the message. Each
                            // value comes from GetStringBetween with its label and a newline, then
                            // is trimmed.
                            if (logeventId == "4624" || logeventId == "4625")
                            {
                                string logondata = Utility.MyUtility.GetStringAfter(logmsg, "Logon ID:").Trim();
                                string logonType = Utility.MyUtility.GetStringBetween(logondata, "Logon Type:", "\n").Trim();
                                string accountDomain = Utility.MyUtility.GetStringBetween(logondata, "Account Domain:", "\n").Trim();
                                string accountName = Utility.MyUtility.GetStringBetween(logondata, "Account Name:", "\n").Trim();
                                string sourceAddress = Utility.MyUtility.GetStringBetween(logondata, "Network Address:", "\n").Trim();
                                // An empty logon type is stored as "empty", giving keys such as
                                // "4625empty-dom-user1". ID and type are joined with no separator,
                                // so ID 4624 with type 10 gives "462410-dom-user1".
                                if (logonType == "") logonType = "empty";
                                string logonkey = logeventId + logonType + "-" + accountDomain + "-" + accountName;
                                logonkey = logonkey.ToLower();

                                EventlogLogon eventlogLogon = new EventlogLogon();
                                if (!eventlogLogons.ContainsKey(logonkey))
                                {
                                    eventlogLogon.eventId = logeventId;
                                    eventlogLogon.count = 1;
                                    eventlogLogon.accountDomain = accountDomain;
                                    eventlogLogon.accountName = accountName;
                                    eventlogLogon.logonType = logonType;
                                    eventlogLogon.authPackage = Utility.MyUtility.GetStringBetween(logondata, "Authentication Package:", "\n").Trim();
                                    eventlogLogon.logonProcess = Utility.MyUtility.GetStringBetween(logondata, "Logon Process:", "\n").Trim();
                                    eventlogLogon.processName = Utility.MyUtility.GetStringBetween(logondata, "Process Name:", "\n").Trim();
                                    eventlogLogon.sourceAddress = sourceAddress;
                                    eventlogLogon.newestTime = eventDateTime.ToString() ?? "";
                                    eventlogLogon.oldestTime = eventDateTime.ToString() ?? "";
                                    eventlogLogon.message = logmsg;
                                    if (eventDateTime > oneDayBack)
                                        eventlogLogon.countLastDay++;
                                    if (eventDateTime > oneWeekBack)
                                        eventlogLogon.countLastWeek++;

                                    eventlogLogons.Add(logonkey, eventlogLogon);
                                }
                                else
                                {
                                    // For an existing entry only the counters and oldestTime
                                    // change; the fields set on first sight are kept.
                                    eventlogLogons[logonkey].count++;
                                    eventlogLogons[logonkey].oldestTime = eventDateTime.ToString() ?? "";
                                    if (eventDateTime > oneDayBack)
                                        eventlogLogons[logonkey].countLastDay++;
                                    if (eventDateTime > oneWeekBack)
                                        eventlogLogons[logonkey].countLastWeek++;

                                }
                            }
                            else
                            {
                                // Other IDs use the whole message and the labels "Domain:", "User
                                // Name:" and "Source Network Address:", with the same key layout
                                // and counting as above.
                                string logondata = logmsg;
                                string logonType = Utility.MyUtility.GetStringBetween(logondata, "Logon Type:", "\n").Trim();
                                string logonDomain = Utility.MyUtility.GetStringBetween(logondata, "Domain:", "\n").Trim();
                                string username = Utility.MyUtility.GetStringBetween(logondata, "User Name:", "\n").Trim();
                                if (logonType == "") logonType = "empty";
                                string logonkey = logeventId + logonType + "-" + logonDomain + "-" + username;
                                logonkey = logonkey.ToLower();
                                EventlogLogon eventlogLogon = new EventlogLogon();
                                if (!eventlogLogons.ContainsKey(logonkey))
                                {
                                    eventlogLogon.eventId = logeventId;
                                    eventlogLogon.count = 1;
                                    eventlogLogon.accountDomain = logonDomain;
                                    eventlogLogon.accountName = username;
                                    eventlogLogon.logonType = logonType;
                                    eventlogLogon.authPackage = Utility.MyUtility.GetStringBetween(logondata, "Authentication Package:", "\n").Trim();
                                    eventlogLogon.logonProcess = Utility.MyUtility.GetStringBetween(logondata, "Logon Process:", "\n").Trim();
                                    eventlogLogon.processName = Utility.MyUtility.GetStringBetween(logondata, "Process Name:", "\n").Trim();
                                    eventlogLogon.sourceAddress = Utility.MyUtility.GetStringBetween(logondata, "Source Network Address:", "\n").Trim();
                                    eventlogLogon.newestTime = eventDateTime.ToString() ?? "";
                                    eventlogLogon.oldestTime = eventDateTime.ToString() ?? "";
                                    eventlogLogon.message = logmsg;
                                    if (eventDateTime > oneDayBack)
                                        eventlogLogon.countLastDay++;
                                    if (eventDateTime > oneWeekBack)
                                        eventlogLogon.countLastWeek++;

                                    eventlogLogons.Add(logonkey, eventlogLogon);
                                }
                                else
                                {
                                    eventlogLogons[logonkey].count++;
                                    eventlogLogons[logonkey].oldestTime = eventDateTime.ToString() ?? "";
                                    if (eventDateTime > oneDayBack)
                                        eventlogLogons[logonkey].countLastDay++;
                                    if (eventDateTime > oneWeekBack)
                                        eventlogLogons[logonkey].countLastWeek++;


                                }
                            }


                        }
                        catch { }
           }
                }
                catch { }
                finally
                {
                    // The reader is disposed even after an error, and a failure while disposing is
                    // ignored.
                    if (logReader != null)
                    {
                        try { logReader.Dispose(); } catch { }
                    }
                }
          }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the formatted message text, or an empty string when formatting throws. Callers
        /// parse this text, so an empty result leaves every parsed field empty.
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
        /// Appends matching System-log events from the last 30 days, newest first, to
        /// eventlogClearEvents. Errors go to the main log with the computer name and marker 2 when
        /// the reader throws an EventLogException, or 1 otherwise. The method then returns, keeping
        /// whatever was appended so far.
        /// </summary>
        public void GetClearedEventLogEntriesFromSystem(
                List<EventlogClearEvent> eventlogClearEvents)
        {
            try
            {
                EventLogSession logSession = null;
                // A non-empty stored user name switches to an authenticated session using
                // credsDomain and the fully qualified credsUserFq. The SecureString is disposed
                // right after the session is built.
                if (DataCollection.credsUser != "")
                {
                    SecureString ss = MyUtility.GetSecureString(DataCollection.credsPwd);

                    logSession = new EventLogSession(
                        computer,
                        DataCollection.credsDomain,
                        DataCollection.credsUserFq,
                        ss,
                        SessionAuthentication.Default);

                    ss.Dispose();
                }
                else
                {
                    logSession = new EventLogSession(computer);
                }

                string xpath = "*";
                {
                    var startDate = DateTime.Now.AddDays(-30);
                    string startDateStr = startDate.ToUniversalTime().ToString("o");
                    xpath = "*[System[(EventID=104) and TimeCreated[@SystemTime >= '" + startDateStr + "']]]";
                }
                EventLogQuery query = new EventLogQuery("System", PathType.LogName, xpath);
                query.ReverseDirection = true;
                query.Session = logSession;

                try
                {
                  EventLogReader logReader = new EventLogReader(query);

                    for (EventRecord eventdetail = logReader.ReadEvent();
                        eventdetail != null;
                        eventdetail = logReader.ReadEvent())
                    {
                        // Each record goes to ProcessClearedRecord with the log name, which
                        // selects the message phrase the record must contain.
                        ProcessClearedRecord(eventdetail, eventlogClearEvents, "System");
                    }
                }
                catch (EventLogException ex)
                {
                    DataCollection.WriteToMainLog(computer + ": GetClearedEventLogEntriesFromSystemLog 2: " + ex.ToString());
                    return;
                }

            }
            catch (Exception ex)
            {
                DataCollection.WriteToMainLog(computer + ": GetClearedEventLogEntriesFromSystemLog 1: " + ex.ToString());
                return;
            }
        }

        /// <summary>
        /// Works like GetClearedEventLogEntriesFromSystem, but on the Security log with IDs 517 and
        /// 1102. It passes "Security" as the log name, which selects a different message check.
        /// </summary>
        public void GetClearedEventLogEntriesFromSecuritystem(
       List<EventlogClearEvent> eventlogClearEvents)
        {
            try
            {
                EventLogSession logSession = null;
                if (DataCollection.credsUser != "")
                {
                    SecureString ss = MyUtility.GetSecureString(DataCollection.credsPwd);

                    logSession = new EventLogSession(
                        computer,
                        DataCollection.credsDomain,
                        DataCollection.credsUserFq,
                        ss,
                        SessionAuthentication.Default);

                    ss.Dispose();
                }
                else
                {
                    logSession = new EventLogSession(computer);
                }

                string xpath = "*";
                {
                    var startDate = DateTime.Now.AddDays(-30);
                    string startDateStr = startDate.ToUniversalTime().ToString("o");
                    xpath = "*[System[(EventID=517 or EventID=1102) and TimeCreated[@SystemTime >= '" + startDateStr + "']]]";
                }
                EventLogQuery query = new EventLogQuery("Security", PathType.LogName, xpath);
                query.ReverseDirection = true;
                query.Session = logSession;

                try
                {
                    EventLogReader logReader = new EventLogReader(query);

                    for (EventRecord eventdetail = logReader.ReadEvent();
                        eventdetail != null;
                        eventdetail = logReader.ReadEvent())
                    {
                        ProcessClearedRecord(eventdetail, eventlogClearEvents, "Security");
                    }
                }
                catch (EventLogException ex)
                {
                    DataCollection.WriteToMainLog(computer + ": GetClearedEventLogEntriesFromSecuritystem 2: " + ex.ToString());
                    return;
                }

            }
            catch (Exception ex)
            {
                DataCollection.WriteToMainLog(computer + ": GetClearedEventLogEntriesFromSecuritystem 1: " + ex.ToString());
                return;
            }
        }

        /// <summary>
        /// Builds an EventlogClearEvent from one record and appends it, unless the raw XML lacks
        /// "LogFileCleared" or a non-empty message lacks the lower-case phrase for its log name. An
        /// empty or null message passes the phrase check. Only EventLogException is caught here;
        /// other exceptions, such as from FormatDescription or XML loading, reach the caller, whose
        /// outer catch logs them and stops reading that log.
        /// </summary>
        public void ProcessClearedRecord(
            EventRecord er
        , List<EventlogClearEvent> eventlogClearEvents
        , string logname
        )
        {
            try
            {
                string eventxml = er.ToXml();
                if (!eventxml.Contains("LogFileCleared"))
                {
                    return;
                }
                EventlogClearEvent et = new EventlogClearEvent();
                et.eventId = er.Id.ToString() ?? "";
                et.msg = er.FormatDescription();
                if (!string.IsNullOrEmpty(et.msg))
                {
                    if ((logname == "System" && !et.msg.ToLower().Contains("the system log file was cleared"))
                    || (logname == "Security" && !et.msg.ToLower().Contains("the audit log was cleared")))
                    {
                        return;
                    }
                }
                et.timeCreatedUtc = "";
                string xmltime = "";
                XmlDocument xdoc = new XmlDocument();
                xdoc.LoadXml(eventxml);
                string ns = xdoc.DocumentElement.Attributes["xmlns"].Value;
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xdoc.NameTable);
                nsmgr.AddNamespace("Me", ns);
                // Binds a second prefix, "Me2", to a namespace made from the event namespace by
                // replacing "schemas." with "manifests." and "/events/event" with
                // "/windows/eventlog". The LogFileCleared element under UserData is matched in
                // that namespace.
                nsmgr.AddNamespace("Me2", ns.Replace("schemas.", "manifests.").Replace("/events/event", "/windows/eventlog"));
                DateTime eventtime = new DateTime();
                // timeCreatedUtc stays empty if TimeCreated is missing or unparsable; otherwise it
                // holds the UTC time as yyyy-MM-dd HH:mm:ss.
                try
                {
                    XmlNode enode = xdoc.SelectSingleNode("/Me:Event/Me:System/Me:TimeCreated", nsmgr);
                    if (enode != null)
                    {
                        xmltime = enode.Attributes[0].Value;
                        eventtime = DateTime.Parse(xmltime).ToUniversalTime();
                        et.timeCreatedUtc = eventtime.ToString("yyyy-MM-dd HH:mm:ss") ?? "";

                    }
                }
                catch
                { }

                Dictionary<string, string> data = new Dictionary<string, string>();

                // Each child of every LogFileCleared element is stored under its element name with
                // its trimmed text; a repeated name keeps the first value.
                XmlNodeList scriptnodes = xdoc.SelectNodes("/Me:Event/Me:UserData/Me2:LogFileCleared", nsmgr);
                foreach (XmlNode n in scriptnodes)
                {
                    try
                    {
                        foreach (XmlNode cn in n.ChildNodes)
                        {
                            try
                            {
                                var key = cn.Name;
                                var val = cn.InnerText.Trim();
                                data.Add(key, val);
                            }
                            catch { }
                        }
                    }
                    catch { }
                }
                // Missing subject fields become empty strings.
                et.username = Utility.MyUtility.GetDictionaryValue(data, "SubjectUserName", "");
                et.userdomain = Utility.MyUtility.GetDictionaryValue(data, "SubjectDomainName", "");
                et.logName = logname;
                eventlogClearEvents.Add(et);
            }
            catch (EventLogException ex)
            {
                DataCollection.WriteToMainLog(computer + ": ProcessClearedRecord: " + ex.ToString());
            }
        }

    }
}
