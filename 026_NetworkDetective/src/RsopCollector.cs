/*
 * Gathers Resultant Set of Policy text by running gpresult.exe once per user profile found through
 * WMI, then wraps it with WMI account data into one marked-up text block that
 * RsopComputer.ParseFromString consumes. GetData drives the run: GetUserProfiles resolves profile
 * SIDs to account names, GetRsopForUser runs the command through RunCommand, and GeAccountData
 * supplies the "sid:" lines. All state is static: log is created in GetData and used by every
 * other method, so those methods expect GetData to have opened it first. p and _timer are shared
 * by RunCommand and OnTimedEvent, so only one command can be running at a time.
 * GeAccountDataNewTest instead scans .gpresult files in the work directory for SIDs.
 */
using NetworkDetectiveHelper.RSOP;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Timers;
using Utility;

namespace NetworkDetective
{
    public class RsopCollector
    {
        /// <summary>
        /// Created and opened only in GetData; the other methods write to it without checking it.
        /// </summary>
        private static Log log;
        /// <summary>
        /// The process currently started by RunCommand, kept static so the timer callback can kill
        /// it.
        /// </summary>
        private static System.Diagnostics.Process p;
        /// <summary>
        /// One-shot watchdog shared by all RunCommand calls; when it fires, OnTimedEvent kills p.
        /// </summary>
        private static System.Timers.Timer _timer = new System.Timers.Timer();
        /// <summary>
        /// Set by OnTimedEvent when the watchdog fires.
        /// </summary>
        private static bool _timedOut = false;

        public static void GetData(RsopComputer rsopComputerData)
        {
            // Holds gpresult stdout for each user whose output passed the "COMPUTER SETTINGS"
            // check.
            List<string> rsopData = new List<string>();
            try
            {
                log = new Utility.Log(DataCollection.workdir, "rsop", "log");
                log.Open();
                log.Write("Start of Log");
                log.Write("Getting local user profiles...");
                List<string> profiles = GetUserProfiles();
                log.Write("Done, profile count: " + profiles.Count);

                log.Write("Getting data per user...");
                foreach (string profile in profiles)
                {
                    // If we want to make this multithreaded we should have some throttling.
                    GetRsopForUser(profile, rsopData);
                }
                log.Write("End of Log");
            }
            catch (Exception ex)
            {
                log.Write("EXCEPTION: " + ex.ToString());
            }

            // Append the rsop data as well as the local account data
            try
            {
                // With no usable gpresult output, nothing is parsed and rsopComputerData is left
                // untouched.
                if (rsopData.Count > 0)
                {
                    // Joins the five account fields, e.g. "sid: S-1-5-18|||…|||…|||…|||…", so the
                    // parser can split each line on "|||".
                    string delim = "|||";
                    log.Write("Had at least 1 rsop output file, getting account data to append to rsop files...");
                    List<RsopAccountData> accountData = GeAccountData();
                    // Layout handed to the parser: a header section with version, UTC time and one
                    // "sid:" line per account, closed by "## END", then one "## RSOP" … "## END"
                    // section per user.
                    string toAppend = "## NETWORK DETECTIVE" + Environment.NewLine;
                    toAppend += "Version: " + DataCollection.version + Environment.NewLine;
                    toAppend += "UTC Collection Date: " + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine;
                    foreach (RsopAccountData aData in accountData)
                    {
                        try
                        {
                            toAppend += "sid: " + aData.sid + delim + aData.sidType + delim + aData.name + delim + aData.domain + delim + aData.localAccount + Environment.NewLine;
                        }
                        catch { }
                    }
                    toAppend += "## END" + Environment.NewLine + Environment.NewLine;
                    foreach (string rsopText in rsopData)
                    {
                        try
                        {
                            toAppend += "## RSOP" + Environment.NewLine;
                            toAppend += rsopText;
                            toAppend += Environment.NewLine + "## END" + Environment.NewLine + Environment.NewLine;
                        }
                        catch { }
                    }

                    // The whole block is parsed in a single call, only after every section has
                    // been appended.
                    rsopComputerData.ParseFromString(toAppend);
                    log.Write("Done.");
                }
            }
            catch (Exception ex)
            {
                log.Write("EXCEPTION: " + ex.ToString());
            }

            // Runs after both try blocks, so the log is closed even when one of them failed.
            log.Close();
        }

        public static List<string> GetUserProfiles()
        {
            List<string> output = new List<string>();

            // Win32_UserProfile does not contain AccountType - doesn't work on builtin accounts.
            ObjectQuery query = new ObjectQuery("SELECT SID FROM Win32_UserProfile");
            // The 30-second timeout stops the WMI enumeration from blocking collection
            // indefinitely.
            ManagementObjectSearcher objSearcher = new ManagementObjectSearcher(query);
            objSearcher.Options.Timeout = new TimeSpan(0, 0, 30);
            ManagementObjectCollection objCollection = objSearcher.Get();
            foreach (ManagementObject profile in objCollection)
            {
                try
                {
                    string sid = MyUtility.GetProperty(profile, "SID", "");
                    // SecurityIdentifier.Translate throws when the SID maps to no account; that
                    // profile is then logged and skipped. Names are upper-cased so that the prefix
                    // checks below match whatever casing was returned.
                    string user = new SecurityIdentifier(sid).Translate(typeof(NTAccount)).ToString().ToUpper();
                    // We wouldn't want to include the built-in service accounts, since "/user" will not work with those
                    // We would want to include the builtin accounts: local\administrator, local\guest
                    if (user.StartsWith("NT AUTHORITY") || user.StartsWith("SYSTEM"))
                        continue;
                    // Returns names in DOMAIN\USER form, because gpresult /user does not take a
                    // SID.
                    output.Add(user);
                }
                catch (Exception ex)
                {
                    log.Write("EXCEPTION: " + ex.ToString());
                }
            }
            return output;
        }

        /// <summary>
        /// Example: "PC1\ADMIN" gives /user "PC1\ADMIN" /v, which is gpresult's verbose report for
        /// that user.
        /// </summary>
        public static string GetRsopArgs(string user)
        {
            // User cannot be SID
            return "/user \"" + user + "\" /v";
        }

        public static void GetRsopForUser(string user, List<string> rsopData)
        {
            try
            {
                // Backslashes become dashes to form a file name, e.g. "PC1\ADMIN" gives
                // workdir\PC1-ADMIN.gpresult.
                string outfile = DataCollection.workdir + "\\" + user.Replace("\\", "-") + ".gpresult";
                MyUtility.FileDelete(outfile);
                // 5 × 60 × 1000 = 300000 ms, after which the watchdog kills gpresult.
                int timeoutMs = 5 * 60 * 1000; // 5 minutes
                string stdErr = "";
                // stdErr is collected but not inspected here; only stdout decides whether the user
                // counts.
                string stdOut = RunCommand("gpresult.exe", GetRsopArgs(user), timeoutMs, ref stdErr);
                // Only add ones that have valid data (i.e. users that never logged on just throw an error)
                if (stdOut.Contains("COMPUTER SETTINGS"))
                {
                    rsopData.Add(stdOut);
                }
            }
            catch (Exception ex)
            {
                log.Write("EXCEPTION: " + ex.ToString());
            }
        }

        /// <summary>
        /// Returns trimmed stdout, or an empty string if starting or reading the process throws;
        /// stdErr keeps its incoming value in that case.
        /// </summary>
        public static string RunCommand(string cmd, string args, int timeoutMs, ref string stdErr)
        {
            string output = "";
            try
            {
                // The one-shot timer is armed before the process starts, so the timeout also
                // covers process start-up.
                _timer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
                _timer.Interval = timeoutMs; // e.g. 15000 = 15 seconds (has to be in milliseconds)
                _timer.Enabled = true;
                _timer.AutoReset = false;

                p = new System.Diagnostics.Process();
                // Redirecting output requires UseShellExecute to be false.
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.FileName = cmd;
                p.StartInfo.Arguments = args;
                p.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
                p.Start();
                // ReadToEnd blocks until the process closes stdout, either by exiting or by being
                // killed by the watchdog.
                output = p.StandardOutput.ReadToEnd().Trim();
                stdErr = p.StandardError.ReadToEnd().Trim();
                // Disarms the watchdog once both streams are drained, so it cannot fire against a
                // finished command.
                _timer.Enabled = false;
            }
            catch (Exception ex)
            {
                log.Write("RunCommand Exception: " + cmd + " " + args + ": " + ex.ToString());
            }
            return output;
        }

        /// <summary>
        /// Runs on a thread-pool thread when the interval elapses.
        /// </summary>
        private static void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            _timer.Enabled = false;
            _timedOut = true;
            // Kill throws if the process has already exited; that exception is swallowed.
            try { p.Kill(); } catch { } // already killed.
        }

        public static List<RsopAccountData> GeAccountData()
        {
            List<RsopAccountData> accountData = new List<RsopAccountData>();
            // One entry per Win32_Account instance, covering both local and domain accounts known
            // to the machine, with the same 30-second WMI timeout.
            ObjectQuery query = new ObjectQuery("SELECT name, sid, sidType, localAccount, domain FROM Win32_Account");
            ManagementObjectSearcher objSearcher = new ManagementObjectSearcher(query);
            objSearcher.Options.Timeout = new TimeSpan(0, 0, 30);
            ManagementObjectCollection objCollection = objSearcher.Get();
            foreach (ManagementObject mbo in objCollection)
            {
                try
                {
                    RsopAccountData data = new RsopAccountData();
                    // Each property is read through MyUtility.GetProperty with "" passed as the
                    // default.
                    data.name = MyUtility.GetProperty(mbo, "name", "");
                    data.sid = MyUtility.GetProperty(mbo, "sid", "");
                    data.sidType = MyUtility.GetProperty(mbo, "sidType", "");
                    data.localAccount = MyUtility.GetProperty(mbo, "localAccount", "");
                    data.domain = MyUtility.GetProperty(mbo, "domain", "");
                    accountData.Add(data);
                }
                catch (Exception ex)
                {
                    log.Write("EXCEPTION: " + ex.ToString());
                }
            }
            return accountData;
        }

        /// <summary>
        /// Returns the account name resolved by Translate, or "" when the SID cannot be parsed or
        /// mapped; only the exception message is logged.
        /// </summary>
        public static string GetUsernameFromSID(string sid)
        {
            try
            {
                SecurityIdentifier secId = new SecurityIdentifier(sid);
                return secId.Translate(typeof(NTAccount)).Value;
            }
            catch (Exception ex)
            {
                log.Write("  EX: " + ex.Message);
            } 
            return "";
        }

        public static List<RsopAccountData> GeAccountDataNewTest()
        {
            List<RsopAccountData> accountData = new List<RsopAccountData>();
            // Matches "S-", one digit, 1–14 "digits-" groups and a final number, e.g. S-1-5-18 or
            // S-1-5-21-…-500.
            Regex regEx = new Regex("S-\\d-(\\d+-){1,14}\\d+");

            try
            {
                foreach (string filename in Directory.GetFiles(DataCollection.workdir, "*.gpresult"))
                {
                    try
                    {
                        log.Write("FILE: " + filename);
                        string fileText = File.ReadAllText(filename);
                        MatchCollection matches = regEx.Matches(fileText);
                        // Every match adds an entry, so a SID appearing several times in one or
                        // more files yields several entries.
                        foreach (Match m in matches)
                        {
                            log.Write("  SID: " + m.Value);
                            RsopAccountData data = new RsopAccountData();
                            // Try to get account details.
                            string name = "";
                            string domain = "";
                            string userdomain = GetUsernameFromSID(m.Value);
                            log.Write("  UN: " + userdomain);
                            // An empty result means the SID did not resolve, and name and domain
                            // stay empty.
                            if (userdomain != "")
                            {
                                name = userdomain;
                                domain = "";
                                // Only translated names containing a backslash are split; the text
                                // before it goes to name and the text after it goes to domain.
                                if (userdomain.Contains("\\"))
                                {
                                    name = MyUtility.GetStringBefore(userdomain, "\\").Trim();
                                    domain = MyUtility.GetStringAfter(userdomain, "\\").Trim();
                                }
                            }

                            data.sid = m.Value;
                            data.domain = domain;
                            data.name = name;

                            accountData.Add(data);
                        }
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                log.Write("EXCEPTION: " + ex.ToString());
            }

            return accountData;
        }


    }
}
