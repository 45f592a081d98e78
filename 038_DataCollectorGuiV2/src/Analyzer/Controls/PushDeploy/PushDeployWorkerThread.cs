using System;
using System.Management;
using System.Threading;
using DataCollectorGuiV2.Analyzer.PushDeploy;
using Utility;

namespace DataCollectorGuiV2.Analyzer.Controls.PushDeploy
{
    public class PushDeployWorkerThread
    {
        #region Public members

        public ManualResetEvent DoneEvent
        {
            get { return _doneEvent; }
            set { _doneEvent = value; }
        }

        #endregion

        #region Private and internal members

        private PushDeployComputer computer;
        private string _adminDollar = "";

        private int _threadId;
        private ManualResetEvent _doneEvent;

        private bool _stopWork = false;
        public Thread myThread;

        #endregion

        public PushDeployWorkerThread(int threadId)
        {
            _threadId = threadId;
            _doneEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Runs until StopWork is called, even while the queue is empty: a null computer just waits
        /// 250 ms and asks again. The done event is set only after the loop exits.
        /// </summary>
        public void DoWork()
        {
            bool keepGoing = true;

            while (true)
            {
                computer = PushDeployControl.GetNextComputer();

                if (computer != null)
                {
                    Thread workThread;
                    try
                    {
                        // Each computer is processed on its own background thread so this loop can
                        // keep polling the stop flag every 200 ms. It can abandon a hung remote
                        // call instead of waiting for it.
                        workThread = new Thread(PerformWork);
                        workThread.IsBackground = true;
                        workThread.Start();

                        while (workThread.IsAlive)
                        {
                            if (_stopWork) break;
                            Thread.Sleep(200);
                        }
                        // Still alive here only if the stop flag broke the wait.
                        if (workThread.IsAlive)
                        {
                            try { workThread.Abort(); }
                            catch { }
                        }
                    }
                    catch
                    {
                    }
                }

                lock (this)
                {
                    if (_stopWork) keepGoing = false;
                }
                if (!keepGoing) break;

                Thread.Sleep(250);
            }
            _doneEvent.Set();
        }

        public void StopWork()
        {
            // The lock pairs with the read in DoWork. PerformWork also reads the flag directly
            // between steps.
            lock (this)
            {
                _stopWork = true;
            }
        }

        private void PerformWork()
        {
            if (computer.canceleStatus != "")
            {
                computer.complete = true;
            }

            if (!computer.complete && computer.status == "Queued")
            {
                computer.status = "Accessing WMI...";
                computer.wmiAccess = "?";
                PushDeployControl.UpdateComputer(computer);
            }

            // DNS must run before the ADMIN$ path is built, because DoDnsCheck replaces an
            // IP-address name with the resolved host name.
            if (!computer.complete && !computer.dnsChecked) DoDnsCheck();

            _adminDollar = @"\\" + computer.name + @"\admin$";

            // An early return on stop leaves running and nextStatusCheck unchanged and sends no
            // update.
            if (_stopWork) return;

            // Each check runs only while its field is still "?", so a later pass resumes at the
            // first unfinished check.
            if (!computer.complete && computer.wmiAccess == "?") WmiTest();

            if (_stopWork) return;

            if (!computer.complete && computer.adminAccess == "?") DoAdminDollarAndDotNetCheck();

            if (computer.complete)
            {
                PushDeployControl.DoCleanup(computer);
                computer.complete = true;

                // Success requires .NET to be found. A computer that finished through a WMI or
                // ADMIN$ failure stays unsuccessful.
                if (computer.dotNetInstalled == "yes") computer.success = true;
            }

            // Schedules the next status check in epoch seconds, for example 1000 + an interval of
            // 30 gives 1030.
            computer.nextStatusCheck = MyUtility.GetEpochTime() + PushDeployControl.statusInterval;
            computer.running = false;
            PushDeployControl.UpdateComputer(computer);
        }

        /// <summary>
        /// Returns an empty string on success and an error message otherwise. pid is set only when
        /// the process started.
        /// </summary>
        private string RunRemoteCommandWithWmi(string computer, string cmd, string startDir, int msSleepBetweenRunChecks, ref int pid)
        {
            string result = "";

            try
            {
                ConnectionOptions co = null;
                ManagementScope ms = null;

                bool ok = GetWmiScope(@"\\" + computer + @"\root\cimv2", ref ms, ref co, ref result);
                if (result != "")
                {
                    return result;
                }

                //Setup Startup Info
                ManagementClass spClass = new ManagementClass("WIN32_ProcessStartup");
                spClass.Scope = ms;
                // Zero hides the window of the started process.
                spClass["ShowWindow"] = 0;

                // Setup process info
                ManagementClass miClass = new ManagementClass(ms, new ManagementPath("Win32_Process"), new ObjectGetOptions());

                // Bind in parameters
                ManagementBaseObject miParams = miClass.GetMethodParameters("Create");
                miParams["CommandLine"] = cmd;
                miParams["CurrentDirectory"] = startDir;
                miParams["ProcessStartupInformation"] = spClass;

                ManagementBaseObject outParams = miClass.InvokeMethod("Create", miParams, null);
                string remoteResult = outParams["ReturnValue"].ToString();
                // Win32_Process.Create reports success with a return value of 0. Any other code is
                // passed back in the error text.
                if (remoteResult == "0")
                {
                    uint procID = (uint)outParams["processId"];
                    pid = (int)procID;

                    // A wait of zero or less returns as soon as the process starts, without
                    // waiting for it to exit.
                    if (msSleepBetweenRunChecks > 0)
                    {
                        while (true)
                        {
                            // Any result other than "no", including a WMI error message, keeps the
                            // polling going.
                            string isRunningResult = IsProcessRunning(computer, pid);
                            if (isRunningResult == "no") break;
                            Thread.Sleep(msSleepBetweenRunChecks);
                        }
                    }

                    return "";
                }
                else
                {
                    result = "Remote Command failed to start. Error code: " + remoteResult;
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return result;
        }

        private void DoDnsCheck()
        {
            string outIp = "";
            string outHostname = "";

            MyUtility.GetIpAndHostname(computer.name, ref outIp, ref outHostname, false);

            // When the queued name was an IP address, the resolved host name becomes the name.
            // Otherwise the resolved address fills ip.
            if (MyUtility.IsValidIP(computer.name))
            {
                computer.name = outHostname.ToUpper();
            }
            else
            {
                computer.ip = outIp;
            }

            // Directory membership matches on either the address or the name. A miss leaves inAd
            // untouched.
            if ((NetworkDetective.DataCollection.adComputers.Contains(computer.ip)) ||
                NetworkDetective.DataCollection.adComputers.Contains(computer.name))
            {
                computer.inAd = "yes";
            }

            computer.dnsChecked = true;
            PushDeployControl.UpdateComputer(computer);
        }

        private void DoAdminDollarAndDotNetCheck()
        {
            string res = "";
            for (int i = 0; i < 5; i++)
            {
                res = "";
                try
                {
                    res = Utility.Network.RemoteIO.CopyFile(
                        PushDeployControl.cwd + "\\" + PushDeployControl.testFile,
                        _adminDollar,
                        PushDeployControl.remoteWorkDir,
                        PushDeployControl.testFile,
                        AnalyzerForm.credsUser,
                        AnalyzerForm.credsPwd);
                }
                catch (Exception ex)
                {
                    // Only a file-in-use error is retried, 5 s apart, for at most 5 attempts. Any
                    // other error ends the loop at once with that message.
                    res = ex.Message;
                    if (res.Contains("by another process"))
                    {
                        System.Threading.Thread.Sleep(5000);
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }
                // An empty result from CopyFile counts as success and ends the retries.
                break;
            }

            if (res == "")
            {
                try
                {
                    computer.adminAccess = "yes";
                    computer.dotNetInstalled = "?";
                    computer.status = "Checking for .NET v3.5 or above...";
                    PushDeployControl.UpdateComputer(computer);

                    bool ok = false;
                    try
                    {
                        string[] dirs = Utility.Network.RemoteIO.GetDirectories(_adminDollar, @"Microsoft.NET\Framework",
                            AnalyzerForm.credsUser, AnalyzerForm.credsPwd);

                        foreach (string dir in dirs)
                        {
                            if (dir.Contains(@"\v3.5"))
                            {
                                // dir is a full path under the share, so cutting the share path
                                // plus its separator gives a share-relative path. For example,
                                // "\\PC1\admin$" is 12 characters, so
                                // "\\PC1\admin$\Microsoft.NET\Framework\v3.5" becomes
                                // "Microsoft.NET\Framework\v3.5".
                                string relDir = dir.Substring(_adminDollar.Length + 1);
                                // The framework counts as installed only if its folder holds
                                // csc.exe. The folder's presence alone is not enough.
                                if (Utility.Network.RemoteIO.FileExists(_adminDollar, relDir + @"\csc.exe", AnalyzerForm.credsUser, AnalyzerForm.credsPwd))
                                {
                                    ok = true;
                                    break;
                                }
                            }
                            else if (dir.Contains(@"\v4.0.30319"))
                            {
                                string relDir = dir.Substring(_adminDollar.Length + 1);
                                if (Utility.Network.RemoteIO.FileExists(_adminDollar, relDir + @"\csc.exe", AnalyzerForm.credsUser, AnalyzerForm.credsPwd))
                                {
                                    ok = true;
                                    break;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    if (ok)
                    {
                        computer.dotNetInstalled = "yes";
                        computer.status = "";
                        computer.complete = true;
                    }
                    else
                    {
                        computer.status = ".NET version 3.5 or above was not detected on the remote machine.";
                        computer.dotNetInstalled = "no";
                        computer.complete = true;
                    }
                }
                catch (Exception ex)
                {
                    computer.adminAccess = "no";
                    computer.status = ex.Message;
                    computer.complete = true;
                }
            }
            else
            {
                computer.adminAccess = "no";
                computer.status = res;
                computer.complete = true;
            }
        }

        /// <summary>
        /// Credentials are attached only when a user name is configured and the caller doesn't ask
        /// to skip them.
        /// </summary>
        public static ConnectionOptions GetConnectionOptionsForWmi(bool forceSkipCreds)
        {
            ConnectionOptions co = new ConnectionOptions();
            co.Timeout = new TimeSpan(0, 0, AnalyzerForm.wmiTimeoutSecs);
            co.Impersonation = ImpersonationLevel.Impersonate;
            co.EnablePrivileges = true;
            // Packet privacy encrypts the WMI traffic, including the credentials set below.
            co.Authentication = AuthenticationLevel.PacketPrivacy;

            if (AnalyzerForm.credsUser != "" && !forceSkipCreds)
            {
                co.Username = AnalyzerForm.credsUser;
                co.Password = AnalyzerForm.credsPwd;
            }
            return co;
        }

        public static bool GetWmiScope(string path, ref ManagementScope ms, ref ConnectionOptions co, ref string errMsg)
        {
            bool retriedWithoutCreds = false;
            bool ok = false;

            errMsg = "";
            try
            {
                co = GetConnectionOptionsForWmi(false);
                ms = new ManagementScope(path, co);
                ms.Connect();
                ok = true;
            }
            catch (Exception ex)
            {
                // WMI rejects user credentials on a connection to the local machine. That specific
                // error triggers a second attempt with the current user's identity, and any other
                // error is returned as is.
                if (ex.Message.ToLower().Contains("for local connections"))
                    retriedWithoutCreds = true;
                else
                    errMsg = ex.Message;
            }

            if (retriedWithoutCreds)
            {
                try
                {
                    co = GetConnectionOptionsForWmi(true);
                    ms = new ManagementScope(path, co);
                    ms.Connect();
                    ok = true;
                }
                catch (Exception ex)
                {
                    errMsg = "After retrying without creds since on local machine, error: " + ex.Message;
                }
            }

            // errMsg is empty whenever the return value is true, which is why callers test the
            // message instead.
            return ok;
        }

        /// <summary>
        /// Returns "yes", "no", or the WMI error message, so callers must compare against "no"
        /// rather than "yes".
        /// </summary>
        private string IsProcessRunning(string computer, int pid)
        {
            try
            {
                ConnectionOptions co = null;
                ManagementScope ms = null;

                string errMsg = "";
                GetWmiScope(@"\\" + computer + @"\root\cimv2", ref ms, ref co, ref errMsg);
                if (errMsg != "") return errMsg;

                ObjectQuery oq = new ObjectQuery("Select * from Win32_Process Where ProcessID = " + pid);
                ManagementObjectSearcher mngmntSearcher = new ManagementObjectSearcher(ms, oq);
                ManagementObjectCollection queryCollection = mngmntSearcher.Get();

                // Any matching row means the process still exists.
                foreach (ManagementObject mo in queryCollection)
                {
                    return "yes";
                }
                return "no";
            }
            catch (Exception ex) { return ex.Message; }
        }

        /// <summary>
        /// A successful connect sets wmiAccess to "yes" and adminAccess to "?", which lets the
        /// ADMIN$ check run. Any failure completes the computer with wmiAccess "no".
        /// </summary>
        private void WmiTest()
        {
            string result = "";
            bool portIsOpen = true;

            if (portIsOpen)
            {
                try
                {
                    ConnectionOptions co = null;
                    ManagementScope ms = null;

                    bool ok = GetWmiScope(@"\\" + computer.name + @"\root\cimv2", ref ms, ref co, ref result);
                    if (result == "")
                    {
                        computer.wmiAccess = "yes";
                        computer.status = "Accessing ADMIN$...";
                        computer.adminAccess = "?";
                        PushDeployControl.UpdateComputer(computer);
                    }
                }
                catch (Exception ex)
                {
                    result = ex.Message;
                }
            }
            else
            {
                result = "Could not connect to port 135.";
            }

            if (result != "")
            {
                computer.status = "WMI failed. " + result;
                computer.wmiAccess = "no";
                computer.complete = true;
            }
        }
    }
}
