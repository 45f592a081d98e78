/*
 * Collects Windows security policy data and packs it into an XML document. GetData runs auditpol
 * and secedit exports through RunCommand, fills the Default Domain Policy and Default Domain
 * Controllers Policy reports through a cscript helper when they are still empty, then drives
 * secpol.msc through MMC automation on a background thread that exports each local policy list to
 * a tab-delimited file in the work directory. Results are held in static string fields and
 * temporary files; AddXml later copies the fields and those files into CDATA sections, deleting
 * the files, and closes the log that GetData or GetData2 opened, so one of those must run first.
 * Hangs are bounded by a kill timer, event waits with timeouts, killing newly started mmc
 * processes and posting Enter key presses to MMC windows.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using System.Collections.Generic;
using Microsoft.GroupPolicy;
using System.Linq;
using Microsoft.Win32;
using System.Timers;

namespace SecurityDetective
{
    /// <summary>
    /// All state is static and shared by every method, so the methods assume a single collection
    /// run is in progress at a time.
    /// </summary>
    internal static class PoliciesDetection
    {
        /// <summary>
        /// Message and virtual-key values that SetActiveViewWithTimeout posts to simulate pressing
        /// Enter in MMC windows.
        /// </summary>
        const int WM_KEYDOWN = 256;
        const int VK_RETURN = 13;

        const int MOUSEEVENTF_LEFTDOWN = 0x02;
        const int MOUSEEVENTF_LEFTUP = 0x04;
        const int MOUSEEVENTF_RIGHTDOWN = 0x08;
        const int MOUSEEVENTF_RIGHTUP = 0x10;

        /// <summary>
        /// Process most recently started by RunCommand; OnTimedEvent kills it when the timer fires.
        /// GetData and GetLocalPolicies declare their own locals named p that hide this field.
        /// </summary>
        private static Process p;
        /// <summary>
        /// Reset to false at the start of each RunCommand and set only by OnTimedEvent, so callers
        /// read it right after RunCommand returns to learn whether that command was killed.
        /// </summary>
        private static bool _timedOut;
        /// <summary>
        /// Created only in GetData or GetData2; every other method writes to it without a null
        /// check.
        /// </summary>
        private static Utility.Log log;

        /// <summary>
        /// Callback type for EnumThreadWindows; returning true keeps the enumeration going.
        /// </summary>
        private delegate bool EnumThreadDelegate(IntPtr hWnd, IntPtr lParam);

        /// <summary>
        /// Used by GetChildren, together with IsWindowVisible and GetWindowText, to list the
        /// visible titled windows of a process.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool EnumThreadWindows(int dwThreadId, EnumThreadDelegate lpfn, IntPtr lParam);

        [DllImport("user32.dll")]
        static extern bool IsWindowVisible(int hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int GetWindowText(int hWnd, StringBuilder title, int size);

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        static extern int FindWindow(string sClass, string sWindow);
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("User32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int uMsg, int wParam, string lParam);

        /// <summary>
        /// PostMessage queues the message and returns without waiting, so a window that is stuck
        /// cannot block the calling thread.
        /// </summary>
        [DllImport("User32.Dll")]
        public static extern int PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern void mouse_event(long dwFlags, long dx, long dy, long cButtons, long dwExtraInfo);

        /// <summary>
        /// Collected results; an empty string means not collected, and GetData tests the two report
        /// fields for "" to decide whether to run the script fallback.
        /// </summary>
        public static string auditpolOutput = "";
        public static string seceditOutput = "";
        public static string ddpOutput = "";
        public static string ddcpOutput = "";
        public static string ddpOutputXml = "";
        public static string ddcpOutputXml = "";
        /// <summary>
        /// One timer shared by every RunCommand call; RunCommand sets AutoReset to false so it
        /// fires once per arming.
        /// </summary>
        private static System.Timers.Timer _timer = new System.Timers.Timer();

        /// <summary>
        /// Signaled by GetLocalPolicies through DataCollection.SafeSet on each of its exit paths;
        /// GetData polls it and then closes it.
        /// </summary>
        private static System.Threading.ManualResetEvent _localPoliciesDoneEvent = new System.Threading.ManualResetEvent(false);

        private static void GetGroupPolicies()
        {
            log.Write("Getting group policies...");

            try
            {
                GPDomain gpDomain = new GPDomain();
                GpoCollection allGpos = gpDomain.GetAllGpos();
                foreach (Gpo gpo in allGpos)
                {
                    try
                    {
                        // Default Domain Policy
                        if (gpo.DisplayName == "Default Domain Policy")
                        {
                            RegistryPolicy regPol = gpo.Computer.Policy.GetRegistry(true);

                            ddpOutput = gpo.GenerateReport(ReportType.Html);
                            ddpOutput = Utility.MyUtility.GetStringAfter(ddpOutput, "class=\"gposummary\">");

                            ddpOutputXml = gpo.GenerateReport(ReportType.Xml);
                            ddpOutputXml = Utility.MyUtility.GetStringAfter(ddpOutputXml, "class=\"gposummary\">");
                        }
                        // Default Domain Controllers Policy
                        else if (gpo.DisplayName == "Default Domain Controllers Policy")
                        {
                            RegistryPolicy regPol = gpo.Computer.Policy.GetRegistry(true);

                            ddcpOutput = gpo.GenerateReport(ReportType.Html);
                            ddcpOutput = Utility.MyUtility.GetStringAfter(ddcpOutput, "class=\"gposummary\">");

                            ddcpOutputXml = gpo.GenerateReport(ReportType.Xml);
                            ddcpOutputXml = Utility.MyUtility.GetStringAfter(ddcpOutputXml, "class=\"gposummary\">");
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Write("GPO EXCEPTION: " + ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                log.Write("GetGroupPolicies EXCEPTION: " + ex.ToString());
            }
        }

        /// <summary>
        /// Runs GetReportsForGPO.wsf under cscript for one GPO name and reads back the files
        /// "&lt;name&gt;.html" and "&lt;name&gt;.xml", resolved against the current directory. For
        /// "Default Domain Policy" it reads "Default Domain Policy.html" and "Default Domain
        /// Policy.xml". A ref argument keeps its value when its file is absent, and every exception
        /// is swallowed.
        /// </summary>
        public static void GetGpoViaWsfScript(string gpo, ref string htmlData, ref string xmlData)
        {
            try
            {
                string htmlOutFile = gpo + ".html";
                string xmlOutFile = gpo + ".xml";
                // Deletes leftover files first so that a run in which the script writes nothing
                // cannot pick up reports from an earlier run.
                Utility.MyUtility.FileDelete(htmlOutFile);
                Utility.MyUtility.FileDelete(xmlOutFile);

                int maxTimeMs = 300000; // 5 minutes
                string stdErr = "";
                // Both names are quoted because GPO names contain spaces. Stdout and stderr are
                // ignored; the result comes only from the files the script writes.
                string stdOut = RunCommand("cscript.exe", "/nologo GetReportsForGPO.wsf \"" + gpo + "\" \"" + DataCollection.cwd + "\"", maxTimeMs, ref stdErr);

                if (File.Exists(htmlOutFile))
                {
                    htmlData = File.ReadAllText(htmlOutFile);
                    Utility.MyUtility.FileDelete(htmlOutFile);
                }
                if (File.Exists(xmlOutFile))
                {
                    xmlData = File.ReadAllText(xmlOutFile);
                    Utility.MyUtility.FileDelete(xmlOutFile);
                }
            }
            catch { }
        }

        /// <summary>
        /// Entry point for policy collection. It opens the log, clears old output files, runs
        /// auditpol and secedit, tries the script fallback for each missing GPO report, and then
        /// runs the MMC local policy export on a worker thread that is abandoned after about two
        /// minutes.
        /// </summary>
        public static void GetData()
        {
            log = new Utility.Log(DataCollection.workdir, "securityDetectivePolicies", "log");
            log.Open();
            log.Write("Start of Log");

            try
            {
                // Removes exports from a previous run, so that AddCdataFromFile emits empty
                // sections instead of stale data when this run's MMC export fails.
                Utility.MyUtility.FileDelete(DataCollection.workdir + "\\SD-PasswordPolicy.txt");
                Utility.MyUtility.FileDelete(DataCollection.workdir + "\\SD-AccountLockoutPolicy.txt");
                Utility.MyUtility.FileDelete(DataCollection.workdir + "\\SD-AuditPolicy.txt");
                Utility.MyUtility.FileDelete(DataCollection.workdir + "\\SD-UserRightsAssignment.txt");
                Utility.MyUtility.FileDelete(DataCollection.workdir + "\\SD-SecurityOptions.txt");
                Utility.MyUtility.FileDelete(DataCollection.workdir + "\\auditpol.txt");
                Utility.MyUtility.FileDelete(DataCollection.workdir + "\\secedit.txt");
            }
            catch { }

            GetAuditPol();
            GetSecedit();

            // ddpOutput is still "" here unless an earlier step filled it, in which case the
            // script fallback is skipped.
            if (ddpOutput == "")
            {
                log.Write("Default Domain Policy GPO not detected, trying alternate way...");
                GetGpoViaWsfScript("Default Domain Policy", ref ddpOutput, ref ddpOutputXml);
            }
            if (ddcpOutput == "")
            {
                log.Write("Default Domain Controllers Policy GPO not detected, trying alternate way...");
                GetGpoViaWsfScript("Default Domain Controllers Policy", ref ddcpOutput, ref ddcpOutputXml);
            }

            // Local policies
            Thread pnt = new Thread(GetLocalPolicies);
            // IsBackground lets the process exit even while the worker thread is blocked inside
            // MMC automation.
            pnt.IsBackground = true;
            pnt.Start();
            // Snapshot of running mmc PIDs, later subtracted from a fresh list to find an mmc
            // process that appeared since.
            List<int> prevMmcPids = Utility.MyUtility.GetPidsByProcessByName("mmc");

            // Wait for local policies thread to complete. Otherwise it could be blocked and we don't want SD to hang. Need to kill it if it doesn't finish.
            bool compPoliciesDone = false;
            DateTime startTime = DateTime.UtcNow;
            // Polls in 250 ms slices so that DataCollection.cancelCollection is noticed quickly.
            // The loop ends when the event is signaled, on cancellation, or after two minutes.
            while (!compPoliciesDone && !DataCollection.cancelCollection)
            {
                compPoliciesDone = _localPoliciesDoneEvent.WaitOne(250, false);

                TimeSpan ts = DateTime.UtcNow.Subtract(startTime);
                // On timeout it kills the first mmc process not in the snapshot, ending the MMC
                // session the worker is blocked on. Example: snapshot {100}, now {100, 240} gives
                // mmcPids {240}, so process 240 is killed.
                if (ts.TotalMinutes > 2)
                {
                    List<int> mmcPids = Utility.MyUtility.GetPidsByProcessByName("mmc");

                    foreach (int pid in prevMmcPids)
                    {
                        mmcPids.Remove(pid);
                    }

                    if (mmcPids.Count > 0)
                    {
                        Process p = Process.GetProcessById(mmcPids[0]);
                        try
                        {
                            p.Kill();
                        }
                        catch { }
                    }
                    log.Write("GetLocalPolicies timed out.");
                    break;
                }
            }
            _localPoliciesDoneEvent.Close();

            // Gives the worker a short moment to finish after its mmc process was killed, before
            // falling back to Abort.
            Thread.Sleep(250);

            if (pnt.IsAlive)
            {
                try
                {
                    // Any exception from Abort is swallowed, so collection carries on whether or
                    // not the thread could be stopped.
                    pnt.Abort();
                }
                catch{}
            }
            log.Write("Finished.");
        }

        // Old method of collecting policy data via external script. Keeping until new method is tested in the wild.
        public static void GetData2()
        {
            try
            {
                int maxTimeMs = 300000; // 5 min
                string stdErr = "";
                string stdOut = "";

                log = new Utility.Log(DataCollection.workdir, "securityDetectivePolicies", "log");
                log.Open();
                log.Write("Start of Log");

                log.Write("Running secedit...");
                stdOut = RunCommand("secedit.exe", "/export /cfg \"" + DataCollection.workdir + "\\secedit.txt\"", maxTimeMs, ref stdErr);
                if (_timedOut)
                {
                    log.Write("Timed out running secedit.");
                }
                if (stdErr == "")
                    seceditOutput = SafeFileRead("secedit.txt");
                else
                    log.Write(stdErr);
                
                log.Write("Running getPolicies...");
                // stdErr carries over from the secedit call and is overwritten only when this
                // RunCommand succeeds.
                stdOut = RunCommand("getPolicies.bat", Environment.CurrentDirectory, maxTimeMs, ref stdErr);

                if (_timedOut)
                {
                    log.Write("Timed out running getPolicies.");
                }

                if (stdErr == "")
                {
                    ddpOutput = SafeFileRead("Default Domain Policy.html");
                    ddcpOutput = SafeFileRead("Default Domain Controllers Policy.html");
                }
                else
                    log.Write(stdErr);

                log.Write("Finished.");
            }
            catch (Exception ex)
            {
                log.Write("EXCEPTION: " + ex.ToString());
            }
        }

        /// <summary>
        /// Starts cmd with its working directory set to the current directory, no window and both
        /// output streams redirected. It returns stdout trimmed and sets stdErr to stderr trimmed.
        /// The shared timer kills the process after timeoutMs, which ends the blocking reads. If an
        /// exception occurs it is logged, "" is returned and stdErr is left unchanged.
        /// </summary>
        public static string RunCommand(string cmd, string args, int timeoutMs, ref string stdErr)
        {
            string ret = "";
            try
            {
                // The timer is armed before the process starts so that a hang anywhere in start-up
                // or reading is still bounded. AutoReset false means it fires at most once.
                _timedOut = false;
                _timer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
                _timer.Interval = timeoutMs;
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
                // ReadToEnd blocks until the child closes stdout, normally when it exits or is
                // killed by the timer; stderr is read only after that.
                ret = (p.StandardOutput.ReadToEnd()).Trim();
                stdErr = (p.StandardError.ReadToEnd()).Trim();
                // The timer is disarmed only when the reads complete, so a command that finishes
                // early does not get killed later by this arming.
                _timer.Enabled = false;
            }
            catch (Exception ex)
            {
                log.Write("RunCommand Exception: " + cmd + " " + args + ": " + ex.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Runs on a thread-pool thread when the timeout elapses. It marks the run as timed out and
        /// kills the current process; if the process has already exited, the exception is
        /// swallowed.
        /// </summary>
        private static void OnTimedEvent(object source, ElapsedEventArgs e)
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
        /// Returns the whole file text, or "" when the file is missing or cannot be read. Relative
        /// names resolve against the current directory.
        /// </summary>
        public static string SafeFileRead(string filename)
        {
            try
            {
                if (File.Exists(filename)) return File.ReadAllText(filename);
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Treats the last view that doc.Views enumerates as the newest one; returns null when
        /// there are no views.
        /// </summary>
        static Interop.MMC30.View GetNewestView(Interop.MMC30.Document doc)
        {
            Interop.MMC30.View retView = null;

            foreach(Interop.MMC30.View v in doc.Views)
                retView = v;

            return retView;
        }

        static Interop.MMC30.View NewView(Interop.MMC30.Document doc, Interop.MMC30.View parentView, string nodeName)
        {
            Interop.MMC30.View retView = null;
            try
            {
                foreach(Interop.MMC30.Node n in parentView.ListItems)
                {
                    if (n.Name == nodeName)
                    {
                        parentView.Select(n);
                        Interop.MMC30.ContextMenu cm = parentView.SelectionContextMenu;

                        System.Collections.IEnumerator en = cm.GetEnumerator();
                        while (en.MoveNext())
                        {
                            Interop.MMC30.MenuItem mmci = (Interop.MMC30.MenuItem)en.Current;
                            if (mmci.Path == "New Window from Here")
                            {
                                mmci.Execute();
                                Thread.Sleep(250);
                                retView = GetNewestView(doc);
                                if (!retView.Memento.Contains("\"" + nodeName + "\""))
                                    retView = null;
                                break;
                            }
                        }
                    }
                }
            }
            catch { }
            return retView;
        }

        /// <summary>
        /// Appends a &lt;policies&gt; element to parentNode with one CDATA child per collected
        /// string, in a fixed order: the six static fields, then the five local policy exports. Any
        /// exception is logged, and the log is closed either way, which ends the log for this
        /// collection.
        /// </summary>
        public static void AddXml(ref XmlDocument xmlDoc, XmlElement parentNode)
        {
            try
            {
                XmlElement xel = xmlDoc.CreateElement("policies");
                parentNode.AppendChild(xel);

                XmlElement cel = xmlDoc.CreateElement("auditpolOutput");
                xel.AppendChild(cel);
                XmlCDataSection cdata = xmlDoc.CreateCDataSection(auditpolOutput);
                cel.AppendChild(cdata);

                cel = xmlDoc.CreateElement("seceditOutput");
                xel.AppendChild(cel);
                cdata = xmlDoc.CreateCDataSection(seceditOutput);
                cel.AppendChild(cdata);

                cel = xmlDoc.CreateElement("ddpOutput");
                xel.AppendChild(cel);
                cdata = xmlDoc.CreateCDataSection(ddpOutput);
                cel.AppendChild(cdata);

                cel = xmlDoc.CreateElement("ddcpOutput");
                xel.AppendChild(cel);
                cdata = xmlDoc.CreateCDataSection(ddcpOutput);
                cel.AppendChild(cdata);

                cel = xmlDoc.CreateElement("ddpOutputXml");
                xel.AppendChild(cel);
                cdata = xmlDoc.CreateCDataSection(ddpOutputXml);
                cel.AppendChild(cdata);

                cel = xmlDoc.CreateElement("ddcpOutputXml");
                xel.AppendChild(cel);
                cdata = xmlDoc.CreateCDataSection(ddcpOutputXml);
                cel.AppendChild(cdata);

                // Local Policies
                AddCdataFromFile(ref xmlDoc, xel, DataCollection.workdir + "\\SD-PasswordPolicy.txt", "PasswordPolicy");
                AddCdataFromFile(ref xmlDoc, xel, DataCollection.workdir + "\\SD-AccountLockoutPolicy.txt", "AccountLockoutPolicy");
                AddCdataFromFile(ref xmlDoc, xel, DataCollection.workdir + "\\SD-AuditPolicy.txt", "AuditPolicy");
                AddCdataFromFile(ref xmlDoc, xel, DataCollection.workdir + "\\SD-UserRightsAssignment.txt", "UserRightsAssignment");
                AddCdataFromFile(ref xmlDoc, xel, DataCollection.workdir + "\\SD-SecurityOptions.txt", "SecurityOptions");
            }
            catch (Exception ex)
            {
                log.Write(ex.ToString());
            }
            log.Close();
        }

        /// <summary>
        /// Reads and deletes the file if it exists, then always appends a &lt;section&gt; element.
        /// The CDATA is empty when the file is missing or a read or delete fails.
        /// </summary>
        private static void AddCdataFromFile(ref XmlDocument xmlDoc, XmlElement parentNode, string filename, string section)
        {
            string data = "";

            try
            {
                if (File.Exists(filename))
                {
                    data = File.ReadAllText(filename);
                    File.Delete(filename);
                }
            }
            catch { }

            XmlElement el = xmlDoc.CreateElement(section);
            parentNode.AppendChild(el);
            XmlCDataSection cdata = xmlDoc.CreateCDataSection(data);
            el.AppendChild(cdata);
        }

        /// <summary>
        /// Runs "secedit /export /cfg" into workdir\secedit.txt with a five-minute limit and reads
        /// the file only when stderr is empty. The file is deleted afterwards in every case.
        /// </summary>
        private static void GetSecedit()
        {
            int maxTimeMs = 300000; // 5 mins
            string stdErr = "";
            string stdOut = "";

            string outFile = DataCollection.workdir + "\\secedit.txt";

            log.Write("Running secedit...");
            stdOut = RunCommand("secedit.exe", "/export /cfg \"" + outFile + "\"", maxTimeMs, ref stdErr);

            // A timeout is only logged; the file is still read if stderr stayed empty.
            if (_timedOut)
            {
                log.Write("Timed out running secedit.");
            }

            if (stdErr == "")
                seceditOutput = SafeFileRead(outFile);
            else
                log.Write(stdErr);

            Utility.MyUtility.FileDelete(outFile);
        }

        // Return error msg
        private static string GetAppAndProcess(ref Interop.MMC30.Application app, ref Process process)
        {
            try
            {
                string mmcMsc = "secpol.msc";
                if (!File.Exists(Environment.SystemDirectory + "\\" + mmcMsc))
                {
                    return mmcMsc + " does not exist in the Windows system directory.";
                }
                List<int> prevMmcPids = Utility.MyUtility.GetPidsByProcessByName("mmc");
                // Creates the MMC application through COM by its class ID, which starts the mmc
                // process detected below.
                app = (Interop.MMC30.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("49B2791A-B1AE-4C90-9B8E-E860BA07F889")));
                app.Load(mmcMsc);

                List<int> mmcPids = Utility.MyUtility.GetPidsByProcessByName("mmc");

                foreach (int pid in prevMmcPids)
                {
                    mmcPids.Remove(pid);
                }

                if (mmcPids.Count > 0)
                {
                    process = Process.GetProcessById(mmcPids[0]);
                }

                // process is null here only when no new mmc PID was seen.
                if (process == null)
                {
                    return "Failed to get PID for MMC process.";
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return "";
        }

        // This is run as it's own thread because it can hang and we need to timeout
        private static void GetLocalPolicies()
        {
            // Every return path signals _localPoliciesDoneEvent, because GetData waits on it for
            // up to two minutes.
            log.Write("Getting local policies...");

            Process p = null;
            
            try
            {
                Interop.MMC30.Application app = null;
                string msg = GetAppAndProcess(ref app, ref p);
                if (msg != "")
                {
                    log.Write(msg);
                    DataCollection.SafeSet(_localPoliciesDoneEvent);
                    return;
                }

                // Gets doc with scope and view
                Interop.MMC30.Document doc = app.Document;
                doc.Mode = Interop.MMC30.DocumentMode.DocumentMode_User_SDI;

                // Gets scope with tree node
                Interop.MMC30.ScopeNamespace scope = doc.ScopeNamespace;

                // Security Settings is the node whose result pane lists Account Policies and Local
                // Policies, so every later lookup starts from it.
                Interop.MMC30.Node nRoot = GetRootNode(doc);

                if (nRoot == null)
                {
                    log.Write("Could not get root view from secpol.msc.");
                    DataCollection.SafeSet(_localPoliciesDoneEvent);
                    return;
                }

                // Gets handle of current View to be used later, which is that of the right hand pane.
                Interop.MMC30.View rootView = null;

                // Takes the last view, the same choice GetNewestView makes. All later navigation
                // and ExportList calls go through this one view.
                foreach (Interop.MMC30.View v in doc.Views)
                    rootView = v;

                // Get the Account Policies folder
                SetActiveViewWithTimeout(rootView, nRoot, p);

                Interop.MMC30.Node n, n2;
                n = GetNodeByName(doc, rootView, "Account Policies");

                if (n != null)
                {
                    // Expands the folder in the scope tree before its subfolders are selected.
                    scope.Expand(n);

                    SetActiveViewWithTimeout(rootView, n, p);

                    // Password Policy
                    Interop.MMC30.Node tempn = GetNodeByName(doc, rootView, "Password Policy");
                    if (tempn != null)
                    {
                        SetActiveViewWithTimeout(rootView, tempn, p);
                        // ExportList writes the rows currently shown in the view's result pane, so
                        // the matching node must be active first.
                        rootView.ExportList(DataCollection.workdir + "\\SD-PasswordPolicy.txt", Interop.MMC30.ExportListOptions.ExportListOptions_TabDelimited);
                    }

                    // Returns to Account Policies so that its result pane again lists the
                    // subfolders for the next GetNodeByName.
                    SetActiveViewWithTimeout(rootView, n, p);

                    // Account Lockout Policy
                    tempn = GetNodeByName(doc, rootView, "Account Lockout Policy");
                    if (tempn != null)
                    {
                        SetActiveViewWithTimeout(rootView, tempn, p);
                        rootView.ExportList(DataCollection.workdir + "\\SD-AccountLockoutPolicy.txt", Interop.MMC30.ExportListOptions.ExportListOptions_TabDelimited);
                    }
                }
                // Back to the root so that "Local Policies" appears in the result pane.
                SetActiveViewWithTimeout(rootView, nRoot, p);

                // Get the Local Policies folder
                n2 = GetNodeByName(doc, rootView, "Local Policies");

                if (n2 != null)
                {
                    scope.Expand(n2);

                    SetActiveViewWithTimeout(rootView, n2, p);

                    // Audit Policy
                    Interop.MMC30.Node tempn = GetNodeByName(doc, rootView, "Audit Policy");
                    if (tempn != null)
                    {
                        SetActiveViewWithTimeout(rootView, tempn, p);
                        rootView.ExportList(DataCollection.workdir + "\\SD-AuditPolicy.txt", Interop.MMC30.ExportListOptions.ExportListOptions_TabDelimited);
                    }

                    SetActiveViewWithTimeout(rootView, n2, p);

                    // User Rights Assignment
                    tempn = GetNodeByName(doc, rootView, "User Rights Assignment");
                    if (tempn != null)
                    {
                        SetActiveViewWithTimeout(rootView, tempn, p);
                        rootView.ExportList(DataCollection.workdir + "\\SD-UserRightsAssignment.txt", Interop.MMC30.ExportListOptions.ExportListOptions_TabDelimited);
                    }

                    SetActiveViewWithTimeout(rootView, n2, p);

                    // Security Options
                    tempn = GetNodeByName(doc, rootView, "Security Options");
                    if (tempn != null)
                    {
                        SetActiveViewWithTimeout(rootView, tempn, p);
                        rootView.ExportList(DataCollection.workdir + "\\SD-SecurityOptions.txt", Interop.MMC30.ExportListOptions.ExportListOptions_TabDelimited);
                    }
                }
                SetActiveViewWithTimeout(rootView, nRoot, p);

                // Quit ends the automation session; the mmc process is then killed below in any
                // case.
                app.Quit();
            }
            catch (Exception ex)
            {
                log.Write("GetLocalPolicies EXCEPTION: " + ex.ToString());
            }

            // Also reached after an exception, so the mmc process started by GetAppAndProcess does
            // not outlive this thread.
            if (p != null)
            {
                try
                {
                    p.Kill();
                }
                catch { }
            }

            DataCollection.SafeSet(_localPoliciesDoneEvent);
        }

        // Document doesn't have a get parent method, the scope namespace does.
        private static Interop.MMC30.Node GetRootNode(Interop.MMC30.Document doc)
        {
            try
            {
                Interop.MMC30.ScopeNamespace sn = doc.ScopeNamespace;

                Interop.MMC30.View v = GetNewestView(doc);

                Interop.MMC30.Node n = v.ActiveScopeNode;

                Interop.MMC30.Node nRoot = v.ActiveScopeNode;

                try
                {
                    while (nRoot.Name != "Security Settings")
                        nRoot = sn.GetParent(nRoot);

                    if (nRoot.Name != "Security Settings")
                        return null;
                    sn.Expand(nRoot);

                    return nRoot;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }
            catch (Exception exx)
            {
                Console.WriteLine(exx.ToString());
            }
            return null;
        }

        /// <summary>
        /// Linear, case-sensitive search of the view's result pane. It finds a child only when
        /// parentView is currently showing the parent folder, and returns the first match, or null
        /// when nothing matches or enumeration throws.
        /// </summary>
        private static Interop.MMC30.Node GetNodeByName(Interop.MMC30.Document doc, Interop.MMC30.View parentView, string nodeName)
        {
            try
            {
                foreach (Interop.MMC30.Node n in parentView.ListItems)
                {
                    if (n.Name == nodeName)
                    {
                        return n;
                    }
                }
            }
            catch{}
            return null;
        }

        /// <summary>
        /// Lists every visible, non-empty-titled top-level window of each thread of p, keyed by
        /// window handle. The 256-character buffer limits titles to 255 characters. If an exception
        /// occurs, such as the process exiting, it returns whatever was collected so far.
        /// </summary>
        public static Dictionary<IntPtr, string> GetChildren(Process p)
        {
            Dictionary<IntPtr, string> vals = new Dictionary<IntPtr, string>();

            try
            {
                foreach (ProcessThread pt in p.Threads)
                {
                    // The callback returns true in every case, so enumeration covers all windows
                    // of the thread.
                    EnumThreadWindows(pt.Id, (hWnd, lParam) =>
                    {
                        if (!IsWindowVisible((int)hWnd))
                            return true;

                        StringBuilder sb = new StringBuilder(256);
                        GetWindowText((int)hWnd, sb, 256);
                        if (sb.Length == 0)
                            return true;

                        vals.Add(hWnd, sb.ToString());

                        return true;
                    }, IntPtr.Zero);
                }
            }
            catch { }
            return vals;
        }

        /// <summary>
        /// Sets view.ActiveScopeNode on a separate background thread and waits up to two seconds.
        /// On timeout it aborts that thread and posts an Enter key-down to every visible titled
        /// window of the MMC process other than its main window, to push past whatever dialog is
        /// blocking. It returns true in both branches.
        /// </summary>
        private static bool SetActiveViewWithTimeout(Interop.MMC30.View view, Interop.MMC30.Node node, Process process)
        {
            // Each call uses a new parameter object with its own unsignaled event, so a late Set
            // from an earlier abandoned thread cannot satisfy this wait.
            MMC2ActiveViewObject mmc2ActiveViewObj = new MMC2ActiveViewObject();
            mmc2ActiveViewObj.view = view;
            mmc2ActiveViewObj.node = node;

            Thread setViewThread = new Thread(SetActiveView);
            setViewThread.IsBackground = true;
            setViewThread.Start(mmc2ActiveViewObj);

            // Wait for the set view thread to complete. Otherwise it could be blocked and we don't want SD to hang. Need to kill it if it doesn't finish.
            if (mmc2ActiveViewObj.doneEvent.WaitOne(2000, false))
            {
                return true;
            }
            else
            {
                try
                {
                    setViewThread.Abort();
                }
                catch { }

                // Hack / workaround: try to dismiss any events without a title. Something long running is happening behind the scenes.
                Dictionary<IntPtr, string> k = GetChildren(process);
                // The main window is skipped so that Enter goes only to secondary windows such as
                // dialogs.
                foreach (KeyValuePair<IntPtr, string> kvp in k)
                {
                    if (kvp.Key == process.MainWindowHandle)
                        continue;
                    try
                    {
                        // wParam is VK_RETURN (13) and lParam 0; the post does not wait for the
                        // window to handle it.
                        PostMessage(kvp.Key, WM_KEYDOWN, VK_RETURN, 0);
                    }
                    catch { }
                }
                return true;
            }
        }

        /// <summary>
        /// Thread entry for SetActiveViewWithTimeout. The event is set only after the assignment
        /// succeeds, so an exception leaves it unsignaled and the caller takes the two-second
        /// timeout path.
        /// </summary>
        public static void SetActiveView(object o)
        {
            try
            {
                MMC2ActiveViewObject mmc2ActiveViewObj = o as MMC2ActiveViewObject;

                mmc2ActiveViewObj.view.ActiveScopeNode = mmc2ActiveViewObj.node;

                mmc2ActiveViewObj.doneEvent.Set();
            } catch { }
        }

        /// <summary>
        /// Runs "auditpol /backup /file" into workdir\auditpol.txt with a five-minute limit and
        /// reads the file only when stderr is empty. The file is deleted afterwards in every case.
        /// </summary>
        private static void GetAuditPol()
        {
            int maxTimeMs = 300000; // 5 mins
            string stdErr = "";
            string stdOut = "";

            string outFile = DataCollection.workdir + "\\auditpol.txt";

            log.Write("Running auditpol...");
            stdOut = RunCommand("auditpol.exe", "/backup /file:\""+ outFile +"\"", maxTimeMs, ref stdErr);

            if (_timedOut)
            {
                log.Write("Timed out running auditpol.");
            }

            if (stdErr == "")
                auditpolOutput = SafeFileRead(outFile);
            else
                log.Write(stdErr);

            Utility.MyUtility.FileDelete(outFile);
        }
    }

    /// <summary>
    /// Single object handed to the SetActiveView thread, carrying the view, the target node and a
    /// per-call event that starts unsignaled.
    /// </summary>
    public class MMC2ActiveViewObject
    {
        public Interop.MMC30.View view;
        public Interop.MMC30.Node node;
        public ManualResetEvent doneEvent = new ManualResetEvent(false);
    }
}
