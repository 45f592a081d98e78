using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using NetworkDetectiveInspector.Threads.CommandRunner;
using Utility;
using Task = NetworkDetectiveInspector.Threads.Tasks.Task;

namespace NetworkDetectiveInspector
{
    /// <summary>One admin message (scan started/completed/failed, report notices) of a task.</summary>
    public class AdminMsg
    {
        public string file = "";
        public string id = "";
        public string siteName = "";
        public string source = "";
        public string msg = "";
        public string details = "";
        public string accountId = "";
    }

    /// <summary>
    /// Admin messages of a site: each is kept as repository\&lt;site&gt;\admin-msgs\&lt;id&gt;\admin-msg.txt
    /// (getnotifications hands these folders to the portal) and is sent to the back end's audit.
    /// </summary>
    public static class AdminMessages
    {
        /// <summary>
        /// Scans of a detector level (Cyber Hawk levels) report through FailedScan and the scan
        /// timeout instead; every other scan and command wants admin messages.
        /// </summary>
        public static bool WantScanAdminMsg(Task task)
        {
            return !(task.forDetector && task.detectorLevel != -1);
        }

        public static bool WantScanAdminMsg(Cmd cmd)
        {
            return true;
        }

        /// <summary>Builds the message and, when file is given, writes it there (it then travels with the scan).</summary>
        public static AdminMsg CreateAdminMsg(string file, string id, string siteName, string source, string msg, string details)
        {
            AdminMsg m = new AdminMsg { file = file, id = id, siteName = siteName, source = source, msg = msg, details = details };
            if (!string.IsNullOrEmpty(file))
            {
                try { File.WriteAllText(file, ToText(m)); } catch { }
            }
            return m;
        }

        static string ToText(AdminMsg m)
        {
            return "id=" + m.id + Environment.NewLine + "site=" + m.siteName + Environment.NewLine + "source=" + m.source + Environment.NewLine +
                "utc=" + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine + "msg=" + m.msg + Environment.NewLine + "details=" + m.details + Environment.NewLine;
        }

        public static void AdminMessageWrapper(string id, string siteName, string source, string msg, string details, Log log)
        {
            AdminMessageWrapper(id, siteName, source, msg, details, log, "");
        }

        public static void AdminMessageWrapper(string id, string siteName, string source, string msg, string details, Log log, string accountId)
        {
            AdminMessageWrapper(new AdminMsg { id = id, siteName = siteName, source = source, msg = msg, details = details, accountId = accountId }, log);
        }

        public static void AdminMessageWrapper(AdminMsg m, Log log)
        {
            try
            {
                log?.Write("Admin message (" + m.source + "): " + m.msg);
                if (!string.IsNullOrEmpty(m.siteName))
                {
                    string folder = Work.repositoryBase + m.siteName + @"\admin-msgs\" + m.id;
                    MyUtility.CreateDir(folder);
                    File.WriteAllText(folder + @"\admin-msg.txt", ToText(m));
                }
            }
            catch (Exception ex)
            {
                log?.Write("Failed to store admin message: " + ex.Message);
            }
            try
            {
                Work.GetFmitNaWs().Audit2(m.accountId, Work.deviceId, m.source, m.msg, m.details);
            }
            catch (Exception ex)
            {
                log?.Write("Failed to send admin message: " + ex.Message);
            }
        }

        /// <summary>A failed detector-level scan: the level stands as the message's source.</summary>
        public static void FailedScan(Task task, string msg, string level, Log log, bool forSds)
        {
            if (forSds)
                AdminMessagesForSds.AdminMessageWrapper(task.id.ToString(), task.siteName, level, "Scan Failed", msg, log);
            else
                AdminMessageWrapper(task.id.ToString(), task.siteName, level, "Scan Failed", msg, log, "");
        }

        /// <summary>
        /// Report e-mails that could not be sent: an admin message for the site and, when admin
        /// notices are configured, a notice mail listing the recipients and the errors.
        /// </summary>
        public static void NotificationError(string siteName, string dbid, SmtpSettings smtpSettings, AdminMessageSettings settings, Log log, Dictionary<string, string> problems, string reportFolder)
        {
            string details = "";
            foreach (KeyValuePair<string, string> p in problems) details += p.Key + ": " + p.Value + Environment.NewLine;
            AdminMessageWrapper(dbid, siteName, "Report Delivery", "Report e-mail could not be sent", details + "Reports: " + reportFolder, log, "");
            if (settings != null && settings.emails.Count > 0)
            {
                SmtpHelper.SendEmailWrapper(smtpSettings.adminNoticeFrom, settings.emails, new List<string>(), new List<string>(), "Report delivery failed (" + siteName + ")", details, null, null, "    ", smtpSettings, log, smtpSettings.adminNoticeFromDisplayname);
            }
        }
    }

    /// <summary>Admin messages of SDS (security detective server) tasks: kept and sent as the others, marked SDS.</summary>
    public static class AdminMessagesForSds
    {
        public static void AdminMessageWrapper(string id, string siteName, string source, string msg, string details, Log log)
        {
            AdminMessages.AdminMessageWrapper(id, siteName, "SDS " + source, msg, details, log, "");
        }
    }

    /// <summary>Where a report job's admin notices go (the job's AdminNoticeEmails, ';' separated).</summary>
    public class AdminMessageSettings
    {
        public List<string> emails = new List<string>();

        public void Load(XElement root)
        {
            emails = MyUtility.CleanupEmailToList(MyUtility.GetXnodeValue(root.Element("AdminNoticeEmails")).Replace(',', ';'));
        }
    }

    /// <summary>Version, update and address facts of the appliance (info, healthcheck, auto-update).</summary>
    public class UpdateInfo
    {
        public string applianceVersion = "";
        public string availableVersion = "";
        public string upToDate = "";
        public string autoUpdateEnabled = "";
        public string updateSite = "";
        public string os = "";
        public string applianceType = "";
        public string applianceRole = "";
        public string internalIp = "";
        public string externalIp = "";
        public string cpuInfo = "";
        public string memInfo = "";
        public string dotNet4Version = "";
        /// <summary>Results of TestAllCommunication, one line per test.</summary>
        public string communication = "";
    }
}
