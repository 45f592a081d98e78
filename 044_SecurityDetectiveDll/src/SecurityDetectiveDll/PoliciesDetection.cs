/*
 * Collects security policy data for a report. secedit.exe exports the local security configuration
 * to secedit.txt. The Group Policy API, with a cscript fallback, produces HTML reports of the two
 * default domain GPOs. secpol.msc is driven through MMC automation to export local policy lists to
 * tab-delimited SD-*.txt files. Results stay in static fields and files until AddXml wraps them in
 * CDATA elements. GetData or GetData2 must run before AddXml, because they create the log that
 * AddXml writes to and closes.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using MMC20;
using Utility;
using SecurityDetectiveDll;
using Microsoft.GroupPolicy;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Timers;
using ManagedWifi;

namespace SecurityDetectiveDll
{
    static class PoliciesDetection
    {
        /// <summary>
        /// Win32 mouse_event button flags, passed in dwFlags.
        /// </summary>
        private const int MOUSEEVENTF_LEFTDOWN = 0x02;
        private const int MOUSEEVENTF_LEFTUP = 0x04;
        private const int MOUSEEVENTF_RIGHTDOWN = 0x08;
        private const int MOUSEEVENTF_RIGHTUP = 0x10;
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern void mouse_event(long dwFlags, long dx, long dy, long cButtons, long dwExtraInfo);
        /// <summary>
        /// Raw text of secedit's exported configuration; it stays empty if secedit wrote anything
        /// to stderr or secedit.txt could not be read.
        /// </summary>
        public static string seceditOutput = "";
        /// <summary>
        /// HTML report of the Default Domain Policy GPO; GetData treats an empty string as not
        /// found and retries through the wsf script.
        /// </summary>
        public static string ddpOutput = "";
        /// <summary>
        /// HTML report of the Default Domain Controllers Policy GPO, with the same
        /// empty-means-missing rule as ddpOutput.
        /// </summary>
        public static string ddcpOutput = "";

        /// <summary>
        /// Process started by the latest RunCommand call, kept static so the timer callback can
        /// reach it and kill it.
        /// </summary>
        static Process p;
        /// <summary>
        /// Set to true by OnTimedEvent when a command runs past its timeout; callers check it after
        /// RunCommand to log the timeout.
        /// </summary>
        static bool _timedOut = false;
        /// <summary>
        /// One-shot timer shared by every RunCommand call.
        /// </summary>
        private static System.Timers.Timer _timer = new System.Timers.Timer();
        /// <summary>
        /// Created in GetData or GetData2 and closed in AddXml; every other method here writes to
        /// it, so one of those two must run first.
        /// </summary>
        static Log log;

        /// <summary>
        /// Enumerates every GPO in the current domain and stores the HTML report of the two default
        /// GPOs, matched by display name. A failure on one GPO is logged and the loop moves on. A
        /// failure to reach the domain is logged once and leaves both outputs as they were.
        /// </summary>
        private static void GetGroupPolicies()
        {
            log.Write("Getting group policies...", 0, true, true);
            //
            // GPO version of Default Domain Policy:
            //
            try
            {
                GPDomain domain = new GPDomain();
                GpoCollection gpos = domain.GetAllGpos();
                foreach (Gpo gpo in gpos)
                {
                    try
                    {
                        // The comparison is exact and case-sensitive, so a renamed default GPO is
                        // not caught here and is left for the script fallback in GetData.
                        if (gpo.DisplayName == "Default Domain Policy")
                        {
                            RegistryPolicy root = gpo.Computer.Policy.GetRegistry(true);
                            ddpOutput = gpo.GenerateReport(ReportType.Html);
                        }
                        else if (gpo.DisplayName == "Default Domain Controllers Policy")
                        {
                            RegistryPolicy root = gpo.Computer.Policy.GetRegistry(true);
                            ddcpOutput = gpo.GenerateReport(ReportType.Html);
                        }
                    }
                    catch (Exception e)
                    {
                        log.Write("GPO EXCEPTION: " + e.ToString(), 0, true, true);
                    }
                }
            }
            catch (Exception e)
            {
                log.Write("GetGroupPolicies EXCEPTION: " + e.ToString(), 0, true, true);
            }
        }

        //
        // Purpose: if the odd occasions when Microsoft.GroupPolicy doesn't extract policies from GPO, we can do it here via a secondary script file
        //
        public static string GetGpoViaWsfScript(string gpo)
        {
            try
            {
                // The script is expected to write "<gpo name>.html" into the current directory.
                // Deleting that file first keeps a report from an earlier run from being read back
                // as this run's result.
                string htmlFile = gpo + ".html";
                MyUtility.FileDelete(htmlFile);
                // 300000 ms is five minutes before the timer kills cscript.
                int pauseTime = 300000;
                string stdErr = ""; //we will assume cscript.exe handles stdErr for us and ignore 'out error' parameter here
                // The GPO name and SecurityDetective.cwd are each wrapped in double quotes because
                // names such as "Default Domain Policy" contain spaces.
                string output = RunCommand("cscript.exe", "/nologo GetReportsForGPO.wsf \"" + gpo + "\" \"" + SecurityDetective.cwd + "\"", pauseTime, ref stdErr);
                // Success is judged only by the HTML file appearing; neither output nor stdErr is
                // inspected.
                if (File.Exists(htmlFile))
                {
                    return File.ReadAllText(htmlFile);
                }
            }
            catch (Exception e)
            {
            }
            // An empty string means no report, whether the file was missing or a step threw;
            // GetData stores it as it is.
            return "";
        }

        /// <summary>
        /// Full collection pass. It opens the log and deletes SD-*.txt files from a previous run so
        /// stale exports are not reported. It then runs secedit, optionally queries GPOs through
        /// the API, and falls back to the script for any default GPO still missing. Last, it
        /// exports local policies through secpol.msc.
        /// </summary>
        public static void GetData()
        {
            // The log goes to SecurityDetective.workdir, while the SD-*.txt exports go to
            // SecurityDetective.cwd.
            log = new Log(SecurityDetective.workdir, "securityDetectivePolicies", "log");
            log.Open();
            log.Write("Start of Log", 0, true, true);

            try
            {
                // Delete previous files if present.
                MyUtility.FileDelete(SecurityDetective.cwd + "\\SD-PasswordPolicy.txt");
                MyUtility.FileDelete(SecurityDetective.cwd + "\\SD-AccountLockoutPolicy.txt");
                MyUtility.FileDelete(SecurityDetective.cwd + "\\SD-AuditPolicy.txt");
                MyUtility.FileDelete(SecurityDetective.cwd + "\\SD-UserRightsAssignment.txt");
                MyUtility.FileDelete(SecurityDetective.cwd + "\\SD-SecurityOptions.txt");
            }
            catch
            { }

            GetSecedit();

            try
            {
                // When getGpos is false, the API is skipped, so each output still empty takes the
                // script fallback below.
                if (SecurityDetective.getGpos)
                    GetGroupPolicies();

            }
            catch (Exception e)
            {
                log.Write("GetGroupPolicies (from pd): " + e.ToString(), 0, true, true);
            }

            // Empty is the not-found signal, so a GPO whose API report came back empty is also
            // retried.
            if (ddpOutput == "")
            {
                log.Write("Default Domain Policy GPO not detected, trying alternate way...", 0, true, true);
                ddpOutput = GetGpoViaWsfScript("Default Domain Policy");
            }
            if (ddcpOutput == "")
            {
                log.Write("Default Domain Controllers Policy GPO not detected, trying alternate way...", 0, true, true);
                ddcpOutput = GetGpoViaWsfScript("Default Domain Controllers Policy");
            }


            // Runs last. Its exports recreate the SD-*.txt files deleted above, which AddXml later
            // reads.
            GetLocalPolicies();

            log.Write("Finished.", 0, true, true);
        }
        //
        // Purpose: creating ddpOutput, ddcpOutput are the most time-consuming part
        //          we will do this in an external batch file, then read that result here
        //
        public static void GetData2()
        {
            // Alternative to GetData that skips the GPO API and secpol.msc. secedit fills
            // seceditOutput, and getPolicies.bat is expected to leave both GPO HTML reports in the
            // current directory. The SD-*.txt files are neither cleared nor produced here, so
            // AddXml reports whichever of them already exist.
            try
            {
                int pauseTime = 300000; //5 mins
                string stdErr = "";
                string output = "";

                log = new Log(SecurityDetective.workdir, "securityDetectivePolicies", "log");
                log.Open();
                log.Write("Start of Log", 0, true, true);

                log.Write("Running secedit...", 0, true, true);
                // Same secedit export as GetSecedit; secedit.txt lands in the process's current
                // directory, which RunCommand also uses as the command's working directory.
                output = PoliciesDetection.RunCommand("secedit.exe", "/export /cfg secedit.txt", pauseTime, ref stdErr);
                if (_timedOut) log.Write("Timed out running secedit.", 0, true, true);
                // Any stderr text counts as failure, and the export file is then not read even if
                // secedit wrote it.
                if (stdErr == "")
                {
                    seceditOutput = PoliciesDetection.SafeFileRead("secedit.txt");
                }
                else
                    log.Write(stdErr, 0, true, true);

                log.Write("Running getPolicies...", 0, true, true);
                // The current directory is passed to the batch file as its only argument.
                output = PoliciesDetection.RunCommand("getPolicies.bat", Environment.CurrentDirectory, pauseTime, ref stdErr);
                if (_timedOut) log.Write("Timed out running getPolicies.", 0, true, true);
                if (stdErr == "")
                {
                    // SafeFileRead returns empty for a missing file, so a report the batch did not
                    // produce stays empty.
                    ddpOutput = PoliciesDetection.SafeFileRead("Default Domain Policy.html");
                    ddcpOutput = PoliciesDetection.SafeFileRead("Default Domain Controllers Policy.html");
                }
                else
                    log.Write(stdErr, 0, true, true);

                log.Write("Finished.", 0, true, true);
            }
            catch (Exception e)
            {
                log.Write("EXCEPTION: " + e.ToString(), 0, true, true);
            }
        }

        /// <summary>
        /// Starts cmd hidden, in the current directory, and returns its trimmed standard output;
        /// trimmed standard error goes into stdErr. If the process outlives timeoutMs, the shared
        /// timer kills it through OnTimedEvent. On an exception the error is logged and stdErr
        /// keeps its incoming value. output is returned as far as it was assigned, which is empty
        /// if the exception came before stdout was read.
        /// </summary>
        public static string RunCommand(string cmd, string args, int timeoutMs, ref string stdErr)
        {
            string output = "";
            try
            {
                _timer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
                // The interval is in milliseconds, so 300000 gives five minutes.
                _timer.Interval = (double)timeoutMs;
                _timer.Enabled = true;
                _timer.AutoReset = false;

                p = new Process();
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.FileName = cmd;
                p.StartInfo.Arguments = args;
                p.StartInfo.WorkingDirectory = Environment.CurrentDirectory;

                p.Start();
                // ReadToEnd blocks until the process closes stdout, which happens when it exits or
                // when the timer kills it.
                output = p.StandardOutput.ReadToEnd().Trim();
                stdErr = p.StandardError.ReadToEnd().Trim();
                // Disarming the timer once both streams are drained keeps a late elapse from
                // trying to kill a finished process.
                _timer.Enabled = false;
            }
            catch (Exception e)
            {
                log.Write("RunCommand Exception: " + cmd + " " + args + ": " + e.ToString(), 0, true, true);
            }

            return output;
        }

        /// <summary>
        /// Runs when the timer elapses. It marks the timeout and kills the process in p; a Kill
        /// that throws, for example on an already exited process, is swallowed.
        /// </summary>
        private static void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            _timer.Enabled = false;
            _timedOut = true;
            try
            {
                p.Kill();
            }
            catch { }
        }

        /// <summary>
        /// Returns the file's full text, or empty if the file does not exist or reading throws, so
        /// callers cannot tell a missing file from an empty one.
        /// </summary>
        public static string SafeFileRead(string filename)
        {
            try
            {
                if (!File.Exists(filename)) return "";
                else
                {
                    return File.ReadAllText(filename);
                }
            }
            catch { }
            return "";
        }


        /// <summary>
        /// Get the most recently added View of a document
        /// </summary>
        /// <param name="doc">The MMC document</param>
        /// <returns>The last View in the document's view list</returns>
        private static MMC20.View GetNewestView(MMC20.Document doc)
        {
            // Walks every view and keeps the last one; it returns null when Views is empty.
            MMC20.View view = null;
            foreach (MMC20.View v in doc.Views)
            {
                view = v;
            }

            return view;
        }

        //
        // Creates a new view based on an existing view
        // 
        private static MMC20.View NewView(MMC20.Document doc, MMC20.View parentView, string nodeName)
        {
            // Finds the list item named nodeName in parentView, selects it, and runs its "New
            // Window from Here" context menu command. The newest view is then taken as the new
            // window. That view is kept only if its Memento contains the quoted node name;
            // otherwise, or on any exception, null is returned.
            MMC20.View view = null;
            try
            {
                foreach (MMC20.Node node in parentView.ListItems)
                {
                    if (node.Name == nodeName)
                    {
                        parentView.Select(node);
                        MMC20.ContextMenu menu = parentView.SelectionContextMenu;
                        foreach (MMC20.MenuItem newWin in menu)
                        {
                            if (newWin.Path == "New Window from Here")
                            {
                                newWin.Execute();
                                // Gives MMC 250 ms to create the window before the newest view is
                                // looked up.
                                System.Threading.Thread.Sleep(250); // just to be sure
                                view = GetNewestView(doc);
                                if (!view.Memento.Contains("\"" + nodeName + "\""))
                                    view = null;
                                // Stops scanning menu items at the first match; the outer loop
                                // still goes on through any further list items.
                                break;
                            }
                        }
                    }
                }
            }
            catch
            { }
            return view;
        }



        /// <summary>
        /// Appends a policies element to parentNode holding the three in-memory outputs and the
        /// five SD-*.txt exports, each as CDATA so HTML and tab-delimited text go in without
        /// escaping. It then closes the log, so it must come after every call that logs.
        /// </summary>
        public static void AddXml(ref XmlDocument xmlDoc, XmlElement parentNode)
        {
            try
            {
                XmlElement rootnode = xmlDoc.CreateElement("policies");
                parentNode.AppendChild(rootnode);

                XmlElement nodeEl = xmlDoc.CreateElement("seceditOutput");
                rootnode.AppendChild(nodeEl);
                XmlCDataSection cdoutput = xmlDoc.CreateCDataSection(seceditOutput);
                nodeEl.AppendChild(cdoutput);

                nodeEl = xmlDoc.CreateElement("ddpOutput");
                rootnode.AppendChild(nodeEl);
                cdoutput = xmlDoc.CreateCDataSection(ddpOutput);
                nodeEl.AppendChild(cdoutput);

                nodeEl = xmlDoc.CreateElement("ddcpOutput");
                rootnode.AppendChild(nodeEl);
                cdoutput = xmlDoc.CreateCDataSection(ddcpOutput);
                nodeEl.AppendChild(cdoutput);

                // A missing or unreadable file still yields its element with empty CDATA, so the
                // set of elements does not depend on which exports succeeded.
                AddCdataFromFile(ref xmlDoc, rootnode, SecurityDetective.cwd + "\\SD-PasswordPolicy.txt", "PasswordPolicy");
                AddCdataFromFile(ref xmlDoc, rootnode, SecurityDetective.cwd + "\\SD-AccountLockoutPolicy.txt", "AccountLockoutPolicy");
                AddCdataFromFile(ref xmlDoc, rootnode, SecurityDetective.cwd + "\\SD-AuditPolicy.txt", "AuditPolicy");
                AddCdataFromFile(ref xmlDoc, rootnode, SecurityDetective.cwd + "\\SD-UserRightsAssignment.txt", "UserRightsAssignment");
                AddCdataFromFile(ref xmlDoc, rootnode, SecurityDetective.cwd + "\\SD-SecurityOptions.txt", "SecurityOptions");

            }

            catch (Exception e)
            {
                log.Write(e.ToString(), 0, true, true);
            }

            // Reached whether or not building the XML threw, since the catch above does not
            // rethrow.
            log.Close();
        }

        /// <summary>
        /// Reads filename if it exists and appends an element named section with that text as
        /// CDATA. Read failures are swallowed and produce an empty section.
        /// </summary>
        private static void AddCdataFromFile(ref XmlDocument xmlDoc, XmlElement parentNode, string filename, string section)
        {
            string sfile = "";
            try
            {
                if (File.Exists(filename))
                {
                    sfile = File.ReadAllText(filename);
                }
            }
            catch
            {
            }
            XmlElement nodeEl = xmlDoc.CreateElement(section);
            parentNode.AppendChild(nodeEl);
            XmlCDataSection cd = xmlDoc.CreateCDataSection(sfile);
            nodeEl.AppendChild(cd);
        }

        /// <summary>
        /// Exports the local security configuration with secedit to secedit.txt in the current
        /// directory and loads it into seceditOutput. If secedit writes anything to stderr, that
        /// text is logged and seceditOutput is left unchanged.
        /// </summary>
        private static void GetSecedit()
        {
            int pauseTime = 300000; //5 mins
            string stdErr = "";
            string output = "";

            log.Write("Running secedit...", 0, true, true);
            output = PoliciesDetection.RunCommand("secedit.exe", "/export /cfg secedit.txt", pauseTime, ref stdErr);
            if (_timedOut) log.Write("Timed out running secedit.", 0, true, true);
            if (stdErr == "")
            {
                seceditOutput = PoliciesDetection.SafeFileRead("secedit.txt");
            }
            else
                log.Write(stdErr, 0, true, true);
        }

        /// <summary>
        /// Opens secpol.msc through MMC automation and walks from Security Settings down to five
        /// policy lists, exporting each as a tab-delimited SD-*.txt file. Each list is reached by
        /// making its parent the active scope node, finding the child by name in the result list,
        /// then activating the child before ExportList. A missing node skips only its own exports.
        /// Afterwards every mmc process that was not running at the start is killed.
        /// </summary>
        private static void GetLocalPolicies()
        {
            log.Write("Getting local policies...", 0, true, true);
            //request a list of open mmc.exe pids
            //so we can clean up any new ones later
            List<int> listToIgnore = MyUtility.GetPidsByProcessByName("mmc");

            try
            {
                string s = "secpol.msc";
                
                //
                // detection: check if the secpol.msc file really exists in the system directory
                //
                if (!File.Exists(Environment.SystemDirectory + "\\" + s))
                {
                    log.Write(s + " does not exist in the Windows system directory.", 0, true, true);
                    // No MMC has been started yet at this point, so the pid cleanup below is not
                    // reached and not needed.
                    return;
                }
                // The local named Console hides System.Console for the rest of this method.
                Application Console = new Application();
                Console.Load(s);

                MMC20.Document doc = Console.Document;
                doc.Mode = MMC20.DocumentMode.DocumentMode_User_SDI;
                MMC20.ScopeNamespace scopeNamespace = doc.ScopeNamespace;

                // GetRootNode climbs from the snap-in's active node up to "Security Settings"; the
                // child names looked up below only appear in its result list.
                MMC20.Node rootNode = GetRootNode(doc);
                if (rootNode == null)
                {
                    log.Write("Could not get root view from secpol.msc.", 0, true, true);
                    return;
                }


                MMC20.View view = null;

                // Takes the last view, as GetNewestView does; if there are none, view stays null
                // and the next line throws into the catch below.
                foreach (MMC20.View v in doc.Views)
                {
                    view = v;
                }

                view.ActiveScopeNode = rootNode;

                // GetNodeByName searches the view's result list, so the parent must be the active
                // scope node first. For that reason the parent is made active again before each
                // child lookup.
                Node node = GetNodeByName(doc, view, "Account Policies");
                if (node != null)
                {
                    scopeNamespace.Expand(node);
                    view.ActiveScopeNode = node;


                    Node childNode;
                    childNode = GetNodeByName(doc, view, "Password Policy");
                    if (childNode != null)
                    {
                        view.ActiveScopeNode = childNode;
                        // ExportList writes the child's result list, tab-delimited, to the path
                        // that GetData cleared earlier and AddXml reads.
                        view.ExportList(SecurityDetective.cwd + "\\SD-PasswordPolicy.txt", MMC20.ExportListOptions.ExportListOptions_TabDelimited);
                    }
                    view.ActiveScopeNode = node;
                    childNode = GetNodeByName(doc, view, "Account Lockout Policy");
                    if (childNode != null)
                    {
                        view.ActiveScopeNode = childNode;
                        view.ExportList(SecurityDetective.cwd + "\\SD-AccountLockoutPolicy.txt", MMC20.ExportListOptions.ExportListOptions_TabDelimited);
                    }

                }

                // Back to Security Settings so "Local Policies" shows up in the result list.
                view.ActiveScopeNode = rootNode;

                Node node2 = GetNodeByName(doc, view, "Local Policies");
                if (node2 != null)
                {
                    scopeNamespace.Expand(node2);
                    view.ActiveScopeNode = node2;


                    Node childNode;
                    childNode = GetNodeByName(doc, view, "Audit Policy");
                    if (childNode != null)
                    {
                        view.ActiveScopeNode = childNode;
                        view.ExportList(SecurityDetective.cwd + "\\SD-AuditPolicy.txt", MMC20.ExportListOptions.ExportListOptions_TabDelimited);
                    }
                    view.ActiveScopeNode = node2;
                    childNode = GetNodeByName(doc, view, "User Rights Assignment");
                    if (childNode != null)
                    {
                        view.ActiveScopeNode = childNode;
                        view.ExportList(SecurityDetective.cwd + "\\SD-UserRightsAssignment.txt", MMC20.ExportListOptions.ExportListOptions_TabDelimited);
                    }
                    view.ActiveScopeNode = node2;
                    childNode = GetNodeByName(doc, view, "Security Options");
                    if (childNode != null)
                    {
                        view.ActiveScopeNode = childNode;
                        view.ExportList(SecurityDetective.cwd + "\\SD-SecurityOptions.txt", MMC20.ExportListOptions.ExportListOptions_TabDelimited);
                    }
                }
                view.ActiveScopeNode = rootNode;

                // Quit runs only on success; after an exception the MMC process is left to the pid
                // cleanup below.
                Console.Quit();
            }
            catch (Exception e)
            {
                log.Write("GetLocalPolicies EXCEPTION: " + e.ToString(), 0, true, true);
            }

            //get a new list of running mmc.exe instances
            List<int> newList = MyUtility.GetPidsByProcessByName("mmc");

            //kill any that didn't exist before
            foreach (int pid in newList)
            {
                // Only pids missing from the starting snapshot are killed, so MMC windows that
                // were already open stay running.
                if (!listToIgnore.Contains(pid))
                    MyUtility.KillProcessByPid(pid);
            }
        }

        /// <summary>
        /// Starts at the newest view's active scope node and walks up through parents until it
        /// finds a node named "Security Settings", then expands and returns it. If any MMC call in
        /// the walk throws, the exception is printed to the console and null is returned;
        /// GetLocalPolicies then logs this and stops.
        /// </summary>
        private static MMC20.Node GetRootNode(MMC20.Document doc)
        {
            try
            {
                MMC20.ScopeNamespace scopeNamespace = doc.ScopeNamespace;

                MMC20.View view = GetNewestView(doc);
                MMC20.Node rootNode = view.ActiveScopeNode;

                MMC20.Node node = view.ActiveScopeNode;
                try
                {
                    while (node.Name != "Security Settings")
                        node = scopeNamespace.GetParent(node);

                    if (node.Name != "Security Settings") return null;

                    scopeNamespace.Expand(node);
                    return node;
                }
                catch (Exception e) { Console.WriteLine(e.ToString()); }

            }
            catch (Exception e) { Console.WriteLine(e.ToString()); }

            return null;
        }

        /// <summary>
        /// Returns the first item in parentView's result list whose Name exactly equals nodeName.
        /// It returns null when nothing matches or when enumeration throws.
        /// </summary>
        private static MMC20.Node GetNodeByName(MMC20.Document doc, MMC20.View parentView, string nodeName)
        {
            try
            {
                foreach (MMC20.Node node in parentView.ListItems)
                {
                    if (node.Name == nodeName)
                    {
                        return node;
                    }
                }
            }
            catch
            { }
            return null;
        }
    }

}
