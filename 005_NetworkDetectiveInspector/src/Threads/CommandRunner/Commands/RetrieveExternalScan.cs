/*
 * Requests an external vulnerability scan. Run cleans up the IP list and builds a Scan record,
 * then registers it with the web service, retrying up to ten times. After a successful
 * registration it sends a "Scan Started" admin message and writes a key=value config file into the
 * queue folder. The whole registration and queue write runs under
 * ExternalScansThread.externalScansLocker. On failure, a reworded message from SanitizeError goes
 * to the admin message and the raw message goes to errorList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System.Net.Mail;
using System.Threading;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NetworkDetectiveInspector;
using NetworkDetectiveInspector.Threads.ExternalScans;

using Utility;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    public static class RetrieveExternalScan
    {
        /// <summary>
        /// This is a relative path, so it resolves against the current directory; each queued
        /// request is stored as &lt;command id&gt;.config.
        /// </summary>
        private static string externalScansQueue = "tmp\\externalscans\\queue";

        public static void Run(Cmd cmd, Log log)
        {
            string errors = "";

            string siteName = "";
            try
            {
                com.evlatro.go.fmit_na_ws ws = Work.GetFmitNaWs();

                string iprange = "";
                if (cmd.parameters.ContainsKey("iprange")) { iprange = cmd.parameters["iprange"]; }
                try
                {
                    List<string> newAddressList = new List<string>();
                    foreach (string address in iprange.Split(','))
                    {
                        if (address.Trim() != "")
                        {
                            if (MyUtility.IsValidIP(address.Trim()))
                            {
                                MyUtility.AddToUniqueList(newAddressList, address.Trim());
                            }
                        }
                    }
                    if (newAddressList.Count > 0)
                    {
                        iprange = string.Join(",", newAddressList.ToArray());
                    }
                }
                catch { }

                if (cmd.parameters.ContainsKey("sitename")) { siteName = cmd.parameters["sitename"]; }

                string accountId = "";
                if (cmd.parameters.ContainsKey("accountid")) { accountId = cmd.parameters["accountid"]; }

                string flags = "";
                if (cmd.parameters.ContainsKey("flags")) { flags = cmd.parameters["flags"]; }

                string taskid = "";
                if (cmd.parameters.ContainsKey("taskid")) { taskid = cmd.parameters["taskid"]; }

                string extVulnGuid = "";
                if (cmd.parameters.ContainsKey("extvulnguid")) { extVulnGuid = cmd.parameters["extvulnguid"].Trim(); }

                // The lock is held through the whole retry loop, which can sleep up to 90 seconds,
                // and code waiting on the same lock waits that long.
                lock (ExternalScansThread.externalScansLocker)
                {
                    if (!Directory.Exists(externalScansQueue))
                    {
                        MyUtility.CreateDir(externalScansQueue, 2000);
                    }

                    // guid identifies the Scan record; when no extvulnguid parameter is given, it
                    // is used for that value too.
                    string guid = (Guid.NewGuid()).ToString() ?? "";
                    if (extVulnGuid == "")
                    {
                        extVulnGuid = guid;
                    }

                    com.evlatro.go.Scan data = new com.evlatro.go.Scan();
                    data.StartDate = DateTime.UtcNow;
                    data.RequestDate = data.StartDate;
                    data.Status = "Requested";
                    data.Targets = iprange;
                    data.Guid = guid;
                    data.AccountId = accountId;
                    data.SiteName = siteName;

                    // When Version.useGvm10 is set, the status is "Queued10" instead of
                    // "Requested", and the command result gets a "(gvm10)" suffix below.
                    if (Version.useGvm10)
                    {
                        log.Write("GVM10 is enabled.");
                        data.Status = "Queued10";
                    }

                    // flags is split on spaces, and the value after "-email" becomes the
                    // notification address ("" if it is absent).
                    data.EmailAddress = MyUtility.ArgGetString(flags.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), "-email", "").Trim();

                    // There are ten attempts with a 10-second sleep before each retry. errors is
                    // reset at the start of each attempt, so only the last failure is kept. If the
                    // admin message throws after SetScan succeeded, the attempt counts as failed
                    // and SetScan is called again.
                    for (int i = 1; i <= 10; i++)
                    {
                        if (i != 1) { Thread.Sleep(10000); }
                        try
                        {
                            errors = "";

                            ws.SetScan(data);

                            string message = string.Format("{0}-External Vulnerability Scan Collection (ref #{1})", Work.deviceId, cmd.id);
                            AdminMessages.AdminMessageWrapper(cmd.id.ToString() ?? "", siteName, "ovas", "Scan Started", message, log, accountId);

                            break;
                        }
                        catch (Exception ex)
                        {
                            errors = ex.Message;
                        }
                    }

                    if (errors == "")
                    {
                        // For command id 7, this writes tmp\externalscans\queue\7.config, whose
                        // first line is "id=7", followed by one key=value line for each value.
                        string outputFile = externalScansQueue + "\\" + cmd.id.ToString() + ".config";
                        string outputFileData = "id=" + cmd.id.ToString() + Environment.NewLine;
                        outputFileData += "guid=" + guid + Environment.NewLine;
                        outputFileData += "iprange=" + iprange + Environment.NewLine;
                        outputFileData += "accountid=" + accountId + Environment.NewLine;
                        outputFileData += "sitename=" + siteName + Environment.NewLine;
                        outputFileData += "flags=" + flags + Environment.NewLine;
                        outputFileData += "taskid=" + taskid + Environment.NewLine;
                        outputFileData += "extvulnguid=" + extVulnGuid + Environment.NewLine;
                        File.WriteAllText(outputFile, outputFileData);

                        cmd.result = "Requested";
                        if (Version.useGvm10)
                        {
                            cmd.result = "Requested (gvm10)";
                        }
                    }
                    else
                    {
                        // After ten failed attempts, the result holds the last exception message,
                        // which is also added to errorList below.
                        cmd.result = errors;
                    }
                }
            }
            catch (Exception ex)
            {
                errors = ex.Message;
            }

            // The admin message is sent only if WantScanAdminMsg allows it, and any failure in
            // sending it is ignored, so errorList still receives the raw error.
            if (errors != "")
            {
                try
                {
                    if (AdminMessages.WantScanAdminMsg(cmd))
                    {
                        AdminMsg sm = AdminMessages.CreateAdminMsg("", cmd.id.ToString() ?? "", siteName, "vul", "Error launching external vulnerability scan", SanitizeError(errors));
                        AdminMessages.AdminMessageWrapper(sm, log);
                    }
                }
                catch { }

                cmd.errorList.Add(errors);
                
            }
        }

        public static string SanitizeError(string error)
        {
            string result = "An error has occurred.";

            if (error.Contains("A scan for the same IP range is already pending"))
            {
                result = "A scan for the same IP range is already pending. Multiple simultaneous scans of the same addresses are not allowed.";
            }
            else if (error.Contains("has been blacklisted from External Vulnerability Scans"))
            {
                Match theMatch = Regex.Match(error, "The IP address '[0-9.]*' has been blacklisted from External Vulnerability Scans\\.");
                if (theMatch.Success)
                {
                    result = theMatch.Value;
                }
            }
            else if (error.Contains("private and non-routable"))
            {
                // The pattern accepts both "address is" and "addresses are", followed by a list of
                // digits, dots, commas and spaces.
                Match theMatch = Regex.Match(error, "The IP address(es)? [0-9,. ]* (is|are) private and non-routable\\.");
                if (theMatch.Success)
                {
                    result = theMatch.Value;
                }
            }

            return result;
        }
    }
}
