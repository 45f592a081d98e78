/*
 * Runs a background loop that decides whether the appliance should request an automatic update,
 * and reports update status to the backend. Start launches StartThread on its own thread.
 * StartThread opens the log, creates auto-update.txt from appliance.lic if the file is missing,
 * and then loops. Each pass runs a version check and then waits 12 or 24 hours. During the wait it
 * polls once a second for a per-run disable file and for the static forceCheck flag; forceCheck
 * sends changed update info to the backend. Stop clears running and aborts the thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using Utility;
using NetworkDetectiveInspector.Threads.CommandRunner.Commands;

namespace NetworkDetectiveInspector.Threads.AutoUpdater
{
    public class AutoUpdaterThread
    {
        /// <summary>
        /// Created by Start. Stop aborts it, and the abort is what ends a wait that is in progress,
        /// because the wait loop does not test running.
        /// </summary>
        Thread thread; //main monitors thread

        /// <summary>
        /// Tested only at the top of the outer loop. Clearing it alone takes effect only after the
        /// current wait ends.
        /// </summary>
        public bool running = true;

        /// <summary>
        /// Created and opened inside StartThread on the worker thread, so it is null until that
        /// thread has started.
        /// </summary>
        Log log;


        //every 12 hours we check version availability
        int timeToCheckMinutes = 720;
        /// <summary>
        /// Tracks whether the one-day interval is in effect. It is used only so each switch on or
        /// off is logged once.
        /// </summary>
        bool slowChecking = false;



        /// <summary>
        /// Set when disable-auto-update.txt is seen. Nothing in this class clears it, and while it
        /// is true the wait loop's condition is false.
        /// </summary>
        bool disableForRun = false;

        /// <summary>
        /// Holds the last values sent to the backend, starting from UpdateInfo defaults. Each
        /// forced check compares fresh values against it.
        /// </summary>
        UpdateInfo updateInfo = new UpdateInfo();

        /// <summary>
        /// Culture used by ParseExact in GetDateTimeFromVersion. It is assigned in StartThread
        /// before any version check runs.
        /// </summary>
        System.Globalization.CultureInfo provider;


        /// <summary>
        /// Logs the request, clears running and aborts the thread. Every exception is swallowed,
        /// including one from a null log or thread when Stop runs before StartThread has set them
        /// up.
        /// </summary>
        public void Stop()
        {
            try
            {

                log.Write("Asked to stop running.");

                running = false;
                thread.Abort();

            }
            catch
            {
            }
        }

        /// <summary>
        /// Each call creates and starts a new thread and overwrites the stored reference.
        /// </summary>
        public void Start()
        {
            thread = new Thread(new ThreadStart(StartThread));
            thread.Start();
        }

        public void StartThread()
        {

            // The log is opened on the worker thread before anything else, because every later
            // step writes to it.
            log = new Log(Program.applicationPath + "\\log", "autoupdater.dbg");
            log.PreviousDirectory = Program.applicationPath + "\\log\\previous";
            log.LogsToKeep = Work.config.logsToKeep;
            log.Open();


            log.Write("Version: " + Version.version);
            log.Write("Device ID: " + Work.deviceId);
            log.Write("Entering main flow...");


            provider = System.Globalization.CultureInfo.InvariantCulture;



            // Starts false, so a setup without a license file or without an autoupdate line writes
            // "False".
            bool updateEnabled = false;
            bool updateSettingMsgShowned = false;



            //restore disabled state
            try
            {
                // Relative file names resolve against the process's current directory. If this
                // block fails, the file may stay missing; then each pass's read throws and the
                // check is skipped.
                if (!File.Exists("auto-update.txt")) //if the file doesn't exist, we create it and initialize it based on api lic flag, or false if no lic.
                {
                    if (File.Exists("appliance.lic")) //if no license, then we should just leave it as disabled
                    {
                        byte[] fileB = File.ReadAllBytes("appliance.lic");
                        // GetString turns each pair of bytes into one UTF-16 character, so the
                        // license text reads correctly only if it was stored in that encoding.
                        string fileT = GetString(fileB);

                        // Takes the value after "autoupdate:" up to the next newline and trims it.
                        // Only "true", in any letter case, enables updates.
                        string line = MyUtility.GetStringBetween(fileT, "autoupdate:", "\n").Trim();

                        if (line.ToLower() == "true")
                        {
                            updateEnabled = true;
                        }
                    }

                    // bool.ToString writes "True" or "False". The loop's lower-cased comparison
                    // reads either one back correctly.
                    File.WriteAllText("auto-update.txt", updateEnabled.ToString());
                }
            }
            catch { }




            while (running)
            {

                //inside loop so we can change between runs with no restart
                try
                {
                    // Any content other than "true" after trimming disables updates. A missing
                    // file throws into the catch at the end of this block, skipping the check for
                    // this pass.
                    string txt = File.ReadAllText("auto-update.txt").Trim();
                    if (txt.ToLower() == "true")
                    {
                        updateEnabled = true;
                    }
                    else
                    {
                        updateEnabled = false;
                    }

                    if (!updateEnabled)
                    {
                        // The flag is never reset, so the disabled message is logged at most once
                        // per run.
                        if (updateSettingMsgShowned == false)
                        {
                            log.Write("Auto-update is disabled.");
                        }
                        updateSettingMsgShowned = true;
                    }
                    else
                    {
                        // A running version whose name contains "beta", in any letter case, is
                        // never checked for updates.
                        if (Version.version.ToLower().Contains("beta"))
                        {
                            log.Write("BETA versions do not get auto updated.");
                        }
                        else
                        {
                            log.Write("Getting latest version chksum...");

                            try
                            {
                                UpdateInfo newUpdateInfo = new UpdateInfo();
                                // Fills newUpdateInfo with the backend's view, including
                                // availableVersion.
                                Work.GetStatusUpdateInfo(newUpdateInfo);

                                // An empty version or "N/A" means no usable answer, and the pass
                                // logs "Check failed." instead.
                                if (newUpdateInfo.availableVersion != "" && 
                                    newUpdateInfo.availableVersion != "N/A")
                                {
                                    log.Write("  Current version: " + Version.version);
                                    log.Write("  Latest version:  " + newUpdateInfo.availableVersion);

                                    // Versions are compared as plain strings. Any difference at
                                    // all moves on to the release-age check.
                                    if (Version.version != newUpdateInfo.availableVersion)
                                    {
                                        if (newUpdateInfo.availableVersion.ToLower().Contains("beta"))
                                        {
                                            //Silent behavior of beta is diff from release.
                                            log.Write("  BETA versions do not get auto updated.");
                                        }
                                        else
                                        {
                                            //Only auto update if past stability threshold
                                            DateTime currentDate = DateTime.Now;
                                            // Starts at now, so a version that cannot be parsed
                                            // gives an age of 0 days. An update is then requested
                                            // only if daysBeforeAutoUpdate is 0 or less.
                                            DateTime nextUpdateNeededDate = currentDate;
                                            GetDateTimeFromVersion(newUpdateInfo.availableVersion, ref nextUpdateNeededDate);

                                            log.Write("  Current Date: " + currentDate.ToString());
                                            log.Write("  Latest Date:  " + nextUpdateNeededDate.ToString());

                                            // The parsed release date is midnight, and
                                            // TimeSpan.Days drops partial days. With
                                            // daysBeforeAutoUpdate = 7, an age of 6 days 23 hours
                                            // gives 6 and no request; the request comes on the
                                            // first pass after 7 full days.
                                            if ((currentDate - nextUpdateNeededDate).Days >= Work.config.daysBeforeAutoUpdate)
                                            {
                                                log.Write("  Current date >= " + Work.config.daysBeforeAutoUpdate.ToString() + " days of release. An auto update has been requested.");
                                                
                                                // Creating or emptying this file is the whole
                                                // request; this thread does nothing more toward the
                                                // update.
                                                File.WriteAllText(UpdateAppliance.updateRequestedFile, "");
                                            }
                                            else
                                            {
                                                log.Write("  Current date within " + Work.config.daysBeforeAutoUpdate.ToString() + " days of release. No auto update needed at this time.");
                                            }
                                            
                                        }
                                    }
                                    else
                                    {
                                        log.Write("  Already up-to-date. No auto update needed at this time.");
                                    }
                                }
                                else
                                {
                                    log.Write("  Check failed.");
                                }

                            }
                            catch (Exception exc)
                            {
                                log.Write("  " + exc.Message);
                            }
                            

                            log.Write("Check completed.");
                        }
                    }
                }
                catch { }



                //manual check interval
                try
                {

                    // The file's presence alone selects the one-day interval. It is re-tested on
                    // every pass, so deleting the file restores 12 hours.
                    if (File.Exists(UpdateAppliance.updateSlowCheckingFile))
                    {
                        if (!slowChecking)
                        {
                            log.Write("TOO MANY FAILED UPDATES. TURNING ON SLOW CHECKING.");
                        }

                        timeToCheckMinutes = 1440; //once per day;
                        slowChecking = true;
                    }
                    else
                    {
                        if (slowChecking)
                        {
                            log.Write("UPDATE SUCCESSFUL AFTER TOO MANY FAILED UPDATES. TURNING OFF SLOW CHECKING.");
                        }
                        timeToCheckMinutes = 12 * 60; //every 12hrs;
                        slowChecking = false;
                    }

                }
                catch { }


                // The deadline uses UTC, so local clock changes such as daylight saving do not
                // shorten or stretch the wait.
                DateTime whenToCheck = DateTime.UtcNow.Add(new TimeSpan(0, timeToCheckMinutes, 0));





                // Leaves the wait when the deadline passes or disableForRun is set, whichever
                // comes first.
                while (DateTime.UtcNow < whenToCheck && !disableForRun)
                {

                    
                    try
                    {
                        // The file is deleted once it has been seen, so it acts only once. The
                        // effect lives only in disableForRun.
                        if (File.Exists("disable-auto-update.txt"))
                        {
                            log.Write("Asked to disable auto-update for current run. This will be reset on the next service restart.");
                            disableForRun = true;
                            MyUtility.FileDelete("disable-auto-update.txt");
                        }
                        else
                        {
                            // The lock makes the test and clear of forceCheck a single step, so
                            // one request is handled once.
                            lock (updateCheckLock)
                            {
                                if (forceCheck)
                                {
                                    // Cleared before the backend fetch. A request that arrives
                                    // during the fetch sets the flag again and is handled on the
                                    // next one-second tick.
                                    forceCheck = false;

                                    log.Write("Asked to check up-to-date data...");

                                    UpdateInfo newUpdateInfo = new UpdateInfo();
                                    Work.GetStatusUpdateInfo(newUpdateInfo);


                                    // Only a change in one of these four fields leads to a send.
                                    // An unchanged result just logs "Done."
                                    if (newUpdateInfo.availableVersion != updateInfo.availableVersion ||
                                        newUpdateInfo.upToDate != updateInfo.upToDate ||
                                        newUpdateInfo.updateSite != updateInfo.updateSite ||
                                        newUpdateInfo.autoUpdateEnabled != updateInfo.autoUpdateEnabled)
                                    {
                                        log.Write("  Data changed, sending to backend...");
                                        // Each of these lines prints the fresh value before the
                                        // arrow and the stored value after it.
                                        log.Write("  Available Version: " + newUpdateInfo.availableVersion + " --> " + updateInfo.availableVersion);
                                        log.Write("  Up-to-date: " + newUpdateInfo.upToDate + " --> " + updateInfo.upToDate);
                                        log.Write("  Update Site: " + newUpdateInfo.updateSite + " --> " + updateInfo.updateSite);
                                        log.Write("  Auto Update Enabled: " + newUpdateInfo.autoUpdateEnabled + " --> " + updateInfo.autoUpdateEnabled);

                                        // The stored copy is updated before the send. If the send
                                        // fails, it is not retried until a later check sees
                                        // different values.
                                        updateInfo.availableVersion = newUpdateInfo.availableVersion;
                                        updateInfo.upToDate = newUpdateInfo.upToDate;
                                        updateInfo.updateSite = newUpdateInfo.updateSite;
                                        updateInfo.autoUpdateEnabled = newUpdateInfo.autoUpdateEnabled;


                                        try
                                        {
                                            var wsWrapper = Work.GetFmitNaWs();

                                            List<com.evlatro.go.CommandParameter> orangeParams = new List<com.evlatro.go.CommandParameter>();

                                            com.evlatro.go.CommandParameter orangeParam0 = new com.evlatro.go.CommandParameter();
                                            orangeParam0.Name = "VERSION_AVAIL";
                                            orangeParam0.Value = newUpdateInfo.availableVersion;
                                            orangeParams.Add(orangeParam0);

                                            com.evlatro.go.CommandParameter orangeParam1 = new com.evlatro.go.CommandParameter();
                                            orangeParam1.Name = "UP_TO_DATE";
                                            orangeParam1.Value = newUpdateInfo.upToDate;
                                            orangeParams.Add(orangeParam1);

                                            com.evlatro.go.CommandParameter orangeParam2 = new com.evlatro.go.CommandParameter();
                                            orangeParam2.Name = "UPDATE_SITE";
                                            orangeParam2.Value = newUpdateInfo.updateSite;
                                            orangeParams.Add(orangeParam2);

                                            com.evlatro.go.CommandParameter orangeParam3 = new com.evlatro.go.CommandParameter();
                                            orangeParam3.Name = "AUTO_UPDATE";
                                            orangeParam3.Value = newUpdateInfo.autoUpdateEnabled;
                                            orangeParams.Add(orangeParam3);

                                            // Sends all four parameters in one call, keyed by this
                                            // device's id.
                                            wsWrapper.SaveOrangeParameters(Work.deviceId, orangeParams.ToArray());

                                            log.Write("  Success.");
                                        }
                                        catch (Exception e)
                                        {
                                            log.Write("  FAILED. " + e.Message);
                                        }

                                    }


                                    log.Write("Done.");

                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        log.Write("FAILED. " + exc.Message);
                    }



                    // Sets the one-second polling rate for the disable file and forceCheck.
                    Thread.Sleep(1000);
                }
            }
        }


        /// <summary>
        /// Drops everything from the last dot onward and removes the remaining dots; the result
        /// must be eight digits in yyyyMMdd form. For "A.B.C.D" the parsed text is "ABC". If there
        /// is no dot or parsing fails, the exception is swallowed and date keeps the caller's
        /// value.
        /// </summary>
        void GetDateTimeFromVersion(string version, ref DateTime date)
        {
            try
            {
                int lastIndex = version.LastIndexOf(".");
                string onlyDateOfVersion = version.Substring(0, lastIndex);

                DateTime parsedDate = DateTime.ParseExact(onlyDateOfVersion.Replace(".", ""), "yyyyMMdd", provider);
                date = parsedDate;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies the string's UTF-16 code units into a byte array two bytes per character.
        /// GetString reverses this.
        /// </summary>
        public static Byte[] GetBytes(String str)
        {
            Byte[] bytes = new Byte[str.Length * 2];
            Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);

            return bytes;
        }

        /// <summary>
        /// The byte array length is halved to size the char array, and the raw bytes are copied
        /// straight into it without any decoding.
        /// </summary>
        public static String GetString(Byte[] bytes)
        {
            Char[] chars = new Char[bytes.Length / 2];
            Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);

            return new String(chars);
        }

        /// <summary>
        /// Starts true, so the first wait loop fetches update info and sends it once. Any code can
        /// set it true to ask for another fetch within about a second.
        /// </summary>
        public static bool forceCheck = true;
        /// <summary>
        /// Static and shared by every instance. It guards the test-and-clear of forceCheck.
        /// </summary>
        static object updateCheckLock = new object();

    }

}
