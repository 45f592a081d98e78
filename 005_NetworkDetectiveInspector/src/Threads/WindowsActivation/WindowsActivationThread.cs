/*
 * Runs a background thread that waits for Windows to be activated. If it is not, the thread
 * applies a product key fetched from the web service once the appliance is 25 days old. Each pass,
 * one minute apart, rechecks activation through WMI and reads the install age from the creation
 * time of install-date.txt. Once the appliance is old enough, the pass fetches and applies the
 * key. The loop ends when Windows is activated, when the install-date file is missing, or on Stop.
 * Unless stopped, the thread then reports the final activation state to the web service, retrying
 * each minute until that succeeds.
 */
using System;
using System.IO;
using System.Management;
using System.Text.RegularExpressions;
using System.Threading;
using NetworkDetectiveInspector.com.evlatro.go;
using Utility;

namespace NetworkDetectiveInspector.Threads.WindowsActivation
{
    class WindowsActivationThread
    {
        bool running = true;
        private Thread thread;
        private Log log;
        /// <summary>
        /// Client used for the key request; the final report creates its own client.
        /// </summary>
        fmit_na_ws ws = null;

        public void Stop()
        {
            try
            {
                running = false;
                thread.Abort();
            }
            catch { }
        }

        public void Start()
        {
            thread = new Thread(new ThreadStart(StartThread));
            thread.Start();
        }

        public void StartThread()
        {
            log = new Utility.Log(Program.applicationPath + "\\log", "windowsactivation.dbg");
            log.PreviousDirectory = Program.applicationPath + "\\log\\previous";
            log.LogsToKeep = Work.config.logsToKeep;
            log.Open();
            log.Write("Version: " + Version.version);
            log.Write("Device ID: " + Work.deviceId);
            log.Write("Entering main flow...");

            ws = Work.GetFmitNaWs();

            // firstLoop and lastKnownDays stop repeated passes from logging the same status every
            // minute.
            bool firstLoop = true;
            int lastKnownDays = -1;
            // Once this key is non-empty, later passes skip the key branch and only recheck
            // activation, so a key is fetched and applied at most once.
            string windowsKeyRetrievedFromGateKeeper = "";
            bool isActivated = false;

            while (running)
            {
                try
                {
                    // Activation is checked first on every pass, so activation by the applied key
                    // or by hand ends the loop on the next pass.
                    isActivated = IsWindowsActivated();
                    if (isActivated)
                    {
                        //Windows is activated, no need to do anything
                        log.Write("Windows is activated.");
                        break;
                    }

                    if (windowsKeyRetrievedFromGateKeeper == "")
                    {
                        if (firstLoop)
                        {
                            log.Write("Windows is not activated.");
                        }

                        //Get the install date
                        if (File.Exists("install-date.txt") == false)
                        {
                            // Without the file there is no install date, so the loop ends and the
                            // not-activated state is reported.
                            log.Write("Missing install date file, automatic activation is disabled.");
                            break;
                        }

                        // The file's creation time, not its contents, is used as the install date.
                        FileInfo installDateFile = new FileInfo("install-date.txt");
                        if (firstLoop)
                        {
                            log.Write("Appliance Install Date: " + installDateFile.CreationTimeUtc.ToString());
                        }

                        // Counts whole days since install. For example, a file created 30 days and
                        // 5 hours ago gives Days = 30, which is at least 25, so the key is
                        // fetched.
                        TimeSpan delta = DateTime.UtcNow.Subtract(installDateFile.CreationTimeUtc);
                        if (delta.Days >= 25)
                        {
                            log.Write(delta.Days.ToString() + " day(s) have passed since the appliance was installed. 25+ days so getting a Windows Key...");

                            //retrieve the windows key from gatekeeper
                            while (running)
                            {
                                try
                                {
                                    // Retries every minute until the call returns. If Stop
                                    // interrupts, the key stays empty, fails the format check
                                    // below, and nothing is applied.
                                    windowsKeyRetrievedFromGateKeeper = ws.GetApplianceKey(Work.deviceId);
                                    break;
                                }
                                catch (Exception e1)
                                {
                                    log.Write(e1.ToString());
                                }

                                // Sleeps in one-second steps so Stop is noticed within about a
                                // second rather than after a full minute.
                                for (int i = 0; i < 60; i++)
                                {
                                    if (running == false)
                                    {
                                        break;
                                    }

                                    Thread.Sleep(1000);
                                }
                            }

                            log.Write("Applying Windows Key...");

                            //apply the win key using slmgr
                            while (true)
                            {
                                // Accepts only five groups of five letters or digits joined by
                                // hyphens, 29 characters in all. A null key is treated as empty
                                // and rejected.
                                if (!Regex.IsMatch(windowsKeyRetrievedFromGateKeeper ?? "", "^[A-Za-z0-9]{5}(-[A-Za-z0-9]{5}){4}$"))
                                {
                                    log.Write("Windows Key has an unexpected format, not applying it.");
                                    break;
                                }

                                try
                                {
                                    using (var process = new System.Diagnostics.Process())
                                    {
                                        process.StartInfo.UseShellExecute = false;
                                        process.StartInfo.RedirectStandardOutput = true;
                                        process.StartInfo.RedirectStandardError = false;
                                        process.StartInfo.CreateNoWindow = true;
                                        process.StartInfo.FileName = "cscript.exe";
                                        // The key goes straight onto the command line; the format
                                        // check above limits it to letters, digits and hyphens.
                                        process.StartInfo.Arguments = "c:\\windows\\system32\\slmgr.vbs /ipk " + windowsKeyRetrievedFromGateKeeper;
                                        process.StartInfo.Verb = "runas";
                                        process.Start();
                                        // Reads all output before the process is disposed. If the
                                        // process fails to start, it is retried after a minute.
                                        string results = process.StandardOutput.ReadToEnd().Trim();
                                        log.Write(results);
                                    }
                                    break;
                                }
                                catch (Exception e2)
                                {
                                    log.Write(e2.ToString());
                                }

                                for (int i = 0; i < 60; i++)
                                {
                                    if (running == false)
                                    {
                                        break;
                                    }

                                    Thread.Sleep(1000);
                                }
                            }
                        }
                        else
                        {
                            // Logs only on the first pass or when the day count changes, so the
                            // wait is reported about once a day.
                            if (firstLoop == true || lastKnownDays != delta.Days)
                            {
                                log.Write(delta.Days.ToString() + " day(s) have passed since the appliance was installed. Waiting until 25 have passed.");
                                lastKnownDays = delta.Days;
                            }
                        }
                    }
                }
                catch (Exception e3)
                {
                    log.Write(e3.ToString());
                }

                firstLoop = false;

                for (int i = 0; i < 60; i++)
                {
                    if (running == false)
                    {
                        break;
                    }

                    Thread.Sleep(1000);
                }
            }

            // A stop skips the report. The report is sent only when the loop ended by itself,
            // either because Windows is activated or because the install-date file is missing.
            if (running == true)
            {
                //Update the server that we checked and why
                try
                {
                    log.Write("Updating Windows Activation settting on backend, value: " + isActivated.ToString());
                    while (running)
                    {
                        try
                        {
                            fmit_na_ws ws = Work.GetFmitNaWs();
                            ws.SetApplianceLicenseSuccess(Work.deviceId, isActivated);
                            log.Write("Success.");
                            break;
                        }
                        catch (Exception e4)
                        {
                            log.Write("Failed: " + e4.Message);
                        }

                        for (int i = 0; i < 60; i++)
                        {
                            if (running == false)
                            {
                                break;
                            }

                            Thread.Sleep(1000);
                        }
                    }
                }
                catch (Exception e5)
                {
                    log.Write("Failed: " + e5.Message);
                }
            }

            log.Write("End of thread.");
        }

        /// <summary>
        /// Scans the SoftwareLicensingProduct instances and returns true at the first one whose
        /// LicenseStatus is 1 and whose Name starts with "Windows". A WMI error, or a null Name on
        /// a licensed product, ends the scan and returns false.
        /// </summary>
        private bool IsWindowsActivated()
        {
            try
            {
                ManagementClass managementClass = new ManagementClass("root\\CIMV2:SoftwareLicensingProduct");

                ManagementObjectCollection objMOC = managementClass.GetInstances();

                foreach (ManagementObject mbo1 in objMOC)
                {
                    object o = mbo1.GetPropertyValue("licensestatus");
                    if (o != null)
                    {
                        int licenseStatus = Convert.ToInt32(o.ToString());
                        if (licenseStatus == 1)
                        {
                            //Check if it's for Windows
                            string name = mbo1.GetPropertyValue("name").ToString();
                            if (name.StartsWith("Windows"))
                            {
                                //Windows is activated
                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {
                //Consider it not activated
            }

            //Must not be activated
            return false;
        }
    }
}
