/*
 * Runs the agent update loop until Stop clears running. Start sets process-wide TLS and
 * certificate rules, opens the log, picks a PowerShell executable and loads proxy settings, then
 * every two seconds runs a web update check, deletes the request file and checks for a manually
 * dropped bundle. A web update, triggered by updating.txt, downloads AgentUpdate.zip and a
 * checksum list from a channel chosen by marker files in ..\bin, verifies the bundle's HMAC-SHA512
 * for the version it declares and runs agent-update.ps1 from the extracted folder. Progress goes
 * to main.dbg and update.log through ConsoleAndLog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Diagnostics;

using Utility;

namespace NetworkDetectiveServiceUpdater
{
    class Work
    {
        /// <summary>
        /// Read at the top of each loop pass; Stop clears it from the service thread, so the loop
        /// ends after the pass in progress.
        /// </summary>
        bool running = true;
        /// <summary>
        /// Relative to the current directory, which Main sets to the executable folder; both update
        /// paths extract this file.
        /// </summary>
        string updateFile = "AgentUpdate.zip";
        /// <summary>
        /// Its presence starts a web update; Start deletes it after every pass, so each request
        /// gets one attempt.
        /// </summary>
        string updateRequestedFile = "updating.txt";
        /// <summary>
        /// Default location, replaced in Start when this file does not exist.
        /// </summary>
        string psExe = @"C:\Windows\System32\WindowsPowerShell\v1.0\powershell.exe";
        
        /// <summary>
        /// Marker written after consecutiveFailuresMax failed passes in a row and deleted on the
        /// next success or at startup.
        /// </summary>
        string updateSlowCheckingFile = "slowchecking.txt";
        /// <summary>
        /// Counts failed passes in a row, is not raised while slowChecking is on, and resets on any
        /// pass that returns no error.
        /// </summary>
        int consecutiveFailures = 0;
        int consecutiveFailuresMax = 10;
        bool slowChecking = false;

        /// <summary>
        /// Download attempts per request; each failure is followed by a wait of
        /// timeBetweenChecksMs, so three failures take about three minutes plus download time.
        /// </summary>
        int maxRetries = 3;
        int timeBetweenChecksMs = 60000;

        /// <summary>
        /// Relative to the executable folder; GetDeviceId reads the device id from it.
        /// </summary>
        string mainCfg = @"..\bin\main.cfg";
        /// <summary>
        /// Name of the checksum list on the server; it is saved locally as update.hmacsha512.
        /// </summary>
        string chksumFile = "AgentUpdate.hmacsha512";

        /// <summary>
        /// Created in Start; Stop, ConsoleAndLog and LoadProxySettings all use it, so they must not
        /// run before Start.
        /// </summary>
        Log log;

        public void Stop()
        {
            try
            {
                // Both steps share one try, so running is cleared only if log.Close returns
                // normally.
                log.Close();
                running = false;
            }
            catch { }
        }

        public void Start()
        {
            // Process-wide: a server certificate is accepted only when there are no SSL policy
            // errors, and ServicePointManager connections such as WebClient downloads use TLS 1.2.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            MyUtility.CreateDir("log", 2000);
            MyUtility.CreateDir("manual-update", 2000);
            log = new Utility.Log(Program.applicationPath + @"\log", "main.dbg");
            log.PreviousDirectory = Program.applicationPath + @"\log\previous";
            log.LogsToKeep = 2;
            log.Open();

            //Delete it if it's there - a Version 20.1 artifact
            MyUtility.FileDelete("md5sum.exe");
            MyUtility.FileDelete("md5sum.exe.config");

            log.Write("Version: " + NetworkDetectiveInspector.Version.version);

            // Asks MyUtility for another PowerShell path only when the default is missing; an
            // empty answer keeps the default.
            if (!File.Exists(psExe))
            {
                string psTest = MyUtility.GetPowershellExe();
                if (psTest != "")
                {
                    psExe = psTest;
                }
            }
            log.Write("PowerShell Exe: " + psExe);

            // Loaded once here and again before every web download so edits to proxy.settings take
            // effect.
            LoadProxySettings();

            // The failure counter starts at zero each run, so a leftover marker from an earlier
            // run is cleared.
            MyUtility.FileDelete(updateSlowCheckingFile);

            while(running)
            {
                try
                {
                    // CheckForUpdate also returns empty when nothing was requested, so idle passes
                    // count as successes and reset the counter.
                    string error = CheckForUpdate();
                    if (error == "")
                    {
                        consecutiveFailures = 0;
                        if (slowChecking)
                        {
                            ConsoleAndLog("UPDATE SUCCESSFUL AFTER TOO MANY FAILED UPDATES. TURNING OFF SLOW CHECKING.");
                            slowChecking = false;
                            MyUtility.FileDelete(updateSlowCheckingFile);
                        }
                    }
                    else
                    {
                        try
                        {
                            ConsoleAndLog(error);
                            if (!slowChecking)
                            {
                                consecutiveFailures++;
                                // On the tenth failed pass in a row (0 to 10 with
                                // consecutiveFailuresMax 10) slow checking turns on and the marker
                                // is written.
                                if (consecutiveFailures >= consecutiveFailuresMax)
                                {
                                    ConsoleAndLog("TOO MANY FAILED UPDATES. TURNING ON SLOW CHECKING.");
                                    slowChecking = true;
                                    File.WriteAllText(updateSlowCheckingFile, "");
                                }
                            }
                        } catch(Exception ex)
                        {
                            Console.WriteLine(ex.ToString());
                        }
                    }
                }
                catch { }

                try
                {
                    // The request file is removed whether the update worked or not, so a failed
                    // web update is not retried until a new request file appears.
                    if(File.Exists(updateRequestedFile))
                    {
                        ConsoleAndLog("Removing request file...");
                        File.Delete(updateRequestedFile);
                    }
                }
                catch { }
                try
                {
                    // Runs after the web check on every pass; its own errors are swallowed here.
                    CheckForManualUpdate();
                }
                catch { }

                Thread.Sleep(2000);
            }
        }

        public string CheckForUpdate()
        {
            try
            {
                //Ups to false after first message
                bool restartFile = true;

                string error = ""; //used to hold the exception message

                // The download only happens while a request file exists.
                if (File.Exists(updateRequestedFile))
                {
                    //Check for proxy in case it's been updated

                    LoadProxySettings();

                    string basePath = "https://download.northwind.example/updates/inspector";

                    // Channel precedence: beta, then alpha, then support, then internal; the first
                    // marker found in ..\bin wins, otherwise the default path is used.
                    if (File.Exists(@"..\bin\usebeta.txt"))
                    {
                        ConsoleAndLog("Use beta has been requested, changing update URL...", restartFile);
                        basePath = "https://download.northwind.example/beta";
                    }
                    else if (File.Exists(@"..\bin\usealpha.txt"))
                    {
                        ConsoleAndLog("Use alpha has been requested, changing update URL...", restartFile);
                        basePath = "https://download.northwind.example/alpha";
                    }
                    else if (File.Exists(@"..\bin\usesupport.txt"))
                    {
                        ConsoleAndLog("Use support has been requested, changing update URL...", restartFile);
                        basePath = "https://download.northwind.example/support";
                    }
                    else if (File.Exists(@"..\bin\useinternal.txt"))
                    {
                        ConsoleAndLog("Use internal has been requested, changing update URL...", restartFile);
                        basePath = "https://download.northwind.example/internal";
                    }


                    // A request containing "USB" (case-sensitive) skips the download, and the
                    // install step below then uses whatever AgentUpdate.zip is already in the
                    // folder.
                    string reqContents = File.ReadAllText(updateRequestedFile);
                    if (!reqContents.Contains("USB"))
                    {
                        ConsoleAndLog("Network Detective RDC Update via Web was requested. Downloading update...", restartFile);

                        string urlLoc = BuildUrlLocation(basePath, updateFile);
                        ConsoleAndLog("URL: " + urlLoc, restartFile);
                        int fails = 0;
                        // Example: fail, fail, succeed waits two minutes before the third try
                        // succeeds; after three failures the loop ends with error still empty, and
                        // the install step below depends only on whether the zip exists.
                        while (fails < maxRetries)
                        {
                            try
                            {
                                // Cleared before the first attempt so every later message appends
                                // to update.log.
                                restartFile = false;

                                WebClient client = new WebClient();
                                client.DownloadFile(urlLoc, updateFile);
                                error = "";
                                break; //no need to try downloading the file again
                            }
                            catch (Exception ex)
                            {
                                ConsoleAndLog(ex.Message, restartFile);
                            }

                            ConsoleAndLog("Trying download again in 1 minute (try " + (fails + 1) + "). ", restartFile);
                            Thread.Sleep(timeBetweenChecksMs);
                            fails++;
                        }
                    }
                }

                // Installation needs both the request file and the zip; the zip can come from the
                // download above or already be present.
                if (File.Exists(updateRequestedFile) && File.Exists(updateFile))
                {
                    ConsoleAndLog("Start of Network Detective RDC Update...", restartFile);

                    ConsoleAndLog("Removing tmp folder...");
                    // The extract folder is emptied first so files from an earlier bundle cannot
                    // mix with this one.
                    MyUtility.DeleteDir("tmp\\update", 2000);

                    ConsoleAndLog("Creating tmp folder...");
                    MyUtility.CreateDir("tmp\\update", 2000);

                    // The same channel rules as the download, so the checksum list comes from the
                    // same channel as the bundle.
                    string basePath = "https://download.northwind.example/updates/inspector";

                    if (File.Exists(@"..\bin\usebeta.txt"))
                    {
                        ConsoleAndLog("Use beta has been requested, changing update URL...", restartFile);
                        basePath = "https://download.northwind.example/beta";
                    }
                    else if (File.Exists(@"..\bin\usealpha.txt"))
                    {
                        ConsoleAndLog("Use alpha has been requested, changing update URL...", restartFile);
                        basePath = "https://download.northwind.example/alpha";
                    }
                    else if (File.Exists(@"..\bin\usesupport.txt"))
                    {
                        ConsoleAndLog("Use support has been requested, changing update URL...", restartFile);
                        basePath = "https://download.northwind.example/support";
                    }
                    else if (File.Exists(@"..\bin\useinternal.txt"))
                    {
                        ConsoleAndLog("Use internal has been requested, changing update URL...", restartFile);
                        basePath = "https://download.northwind.example/internal";
                    }

                    string chksumLoc = BuildUrlLocation(basePath, chksumFile);
                    ConsoleAndLog("URL: " + chksumLoc);

                    ConsoleAndLog("Downloading chksum file...");
                    try
                    {
                        WebClient client = new WebClient();
                        client.DownloadFile(chksumLoc, "update.hmacsha512");
                    }
                    catch (Exception ex)
                    {
                        // Returning here skips extraction and counts as a failed pass; the
                        // downloaded zip stays in place.
                        return "Failed to download chksum file. " + ex.Message;
                    }

                    ConsoleAndLog("Unzipping update file to tmp folder...");
                    Zip.Extract(updateFile, "tmp\\update");

                    ConsoleAndLog("Getting update version...");
                    // A missing version.txt throws, and the outer catch returns the full exception
                    // text as the error.
                    string uVer = File.ReadAllText(@"tmp\update\version.txt");
                    uVer = uVer.Trim();
                    if (uVer == "") return "Update Failed. Could not determine update version.";

                    ConsoleAndLog("Getting downloaded chksum for version " + uVer + "...");
                    // Each line is expected as version and checksum separated by one space; lines
                    // that do not split into exactly two parts are skipped, the version compares
                    // case-insensitively and the first match wins, so a line "v1 abc123" gives
                    // abc123 for bundle version v1.
                    string[] lines = File.ReadAllLines("update.hmacsha512");
                    string wantedChksum = "";
                    foreach(string l in lines)
                    {
                        string t = l.Trim();
                        string[] x = t.Split(' ');

                        if (x.Length != 2)
                        {
                            continue;
                        }

                        if (uVer.ToLower() == x[0].ToLower())
                        {
                            wantedChksum = x[1];
                            break;
                        }
                    }

                    if(wantedChksum == "") return "Update Failed. Chksum for version not found.";

                    ConsoleAndLog("Calculating update chksum (can take a few minutes)...");
                    string uChecksum = MyUtility.CalculateHMACSHA512FromFile(updateFile, "");
                    if(uChecksum == "") return "Update Failed. Could not calculate update chksum." + error;

                    string u1 = "";
                    // Only the text before the first space of the computed result is compared.
                    string[] parts = uChecksum.Split(' ');
                    u1 = parts[0];
                    
                    ConsoleAndLog("Comparing chksums...");
                    ConsoleAndLog("Update Chksum: " + u1);
                    ConsoleAndLog("Wanted Chksum: " + wantedChksum);
                    // Exact, case-sensitive string comparison, so the list must use the same
                    // letter case as the computed checksum.
                    if (u1 != wantedChksum) return "Update Failed. Chksums do not match.";
                    
                    ConsoleAndLog("Running update script...");
                    string args = "-NoLogo -OutputFormat Text -NonInteractive -ExecutionPolicy ByPass ; .\\agent-update.ps1";
                    if (proxyFile != "")
                    {
                        args += " -ProxyFile " + proxyFile;
                    }
                    // Part of the PowerShell command, merging the script's error stream into its
                    // output so those messages reach the stdout reader in RunCommand.
                    args += " 2>&1";
                    
                    // A non-empty result is only logged; the pass still counts as successful.
                    error = RunCommand(psExe, args, @"tmp\update", true);
                    if (error != "")
                    {
                        ConsoleAndLog(error);
                    }


                    ConsoleAndLog("Deleting update bundle...");
                    // Removing the bundle stops a later pass that uses a local bundle from
                    // reinstalling this one.
                    MyUtility.FileDelete(updateFile);

                    ConsoleAndLog("Update Finished.");

                    //We're done, clean up and let the return end the method propertly.
                    MyUtility.FileDelete(updateFile);
                }
            }
            catch(Exception ex)
            {
                return ex.ToString();
            }

            return "";
        }

        /// <summary>
        /// Starts the process with both streams redirected and working directory at the current
        /// folder plus startFolder, logs each stdout line, then returns the collected stderr lines
        /// joined by newlines, or the exception message, or empty; it returns once both streams
        /// close without waiting for the process to exit.
        /// </summary>
        public string RunCommand(string cmd, string args, string startFolder, bool forPs)
        {
            string stdOutString = "";
            try
            {
                System.Diagnostics.Process pProcess = new System.Diagnostics.Process();
                pProcess.StartInfo.UseShellExecute = false;
                pProcess.StartInfo.RedirectStandardOutput = true;
                pProcess.StartInfo.RedirectStandardError = true;
                pProcess.StartInfo.CreateNoWindow = true;
                pProcess.StartInfo.FileName = cmd;
                pProcess.StartInfo.Arguments = args;

                pProcess.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
                if (startFolder != "")
                {
                    pProcess.StartInfo.WorkingDirectory = pProcess.StartInfo.WorkingDirectory + @"\" + startFolder;
                }

                pProcess.Start();


                string line = "";
                while ((line = pProcess.StandardOutput.ReadLine()) != null)
                {
                    try
                    {
                        //Good place for log messages
                        if(forPs)
                        {
                            //Strip off the timestamp
                            string t = "";
                            // For PowerShell output the first two space-separated tokens are
                            // treated as a timestamp and dropped: "A B copying files" logs
                            // "copying files", while a line with two or fewer tokens logs an empty
                            // message.
                            string[] tParts = line.Split(' ');
                            if (tParts.Length > 2)
                            {
                                t = tParts[2];
                                for (int i = 3; i < tParts.Length; i++) t = t + " " + tParts[i];
                            }
                            ConsoleAndLog(t);
                        }
                        else
                        {
                            ConsoleAndLog(line);
                        }
                    }
                    catch { }
                }

                // Stderr is read only after stdout has closed.
                List<string> lstErrors = new List<string>();
                while ((line = pProcess.StandardError.ReadLine()) != null)
                {
                    lstErrors.Add(line);
                }

                if (lstErrors.Count > 0)
                {
                    return String.Join(Environment.NewLine, lstErrors.ToArray());
                }
            }
            catch (Exception ex)
            {
                stdOutString = ex.Message;
            }

            return stdOutString;
        }

        public void ConsoleAndLog(string msg)
        {
            ConsoleAndLog(msg, false);
        }


        /// <summary>
        /// Prefixes the current time, writes to the debug log and to update.log in the current
        /// folder, overwriting update.log when restartFile is true; failures are swallowed so
        /// logging never stops an update.
        /// </summary>
        public void ConsoleAndLog(string msg, bool restartFile)
        {
            try
            {
                string m1 = DateTime.Now.ToString() + " " + msg + Environment.NewLine;
                log.Write(m1);
                if (restartFile)
                {
                    File.WriteAllText("update.log", m1);
                }
                else
                {
                    File.AppendAllText("update.log", m1);
                }
            }
            catch { }
        }

        /// <summary>
        /// Same process setup as RunCommand but without a start folder; returns trimmed stdout and
        /// passes trimmed stderr, or the exception message, back through stdErr.
        /// </summary>
        public static string RunCommandGetOutput(string cmd, string args, ref string stdErr)
        {
            string stdOutString = "";
            try
            {
                Process pProcess = new System.Diagnostics.Process();
                pProcess.StartInfo.UseShellExecute = false;
                pProcess.StartInfo.RedirectStandardOutput = true;
                pProcess.StartInfo.RedirectStandardError = true;
                pProcess.StartInfo.CreateNoWindow = true;
                pProcess.StartInfo.FileName = cmd;
                pProcess.StartInfo.Arguments = args;
                pProcess.StartInfo.WorkingDirectory = Environment.CurrentDirectory;

                pProcess.Start();
                stdOutString = pProcess.StandardOutput.ReadToEnd();
                stdOutString = stdOutString.Trim();

                stdErr = pProcess.StandardError.ReadToEnd();
                stdErr = stdErr.Trim();
            }
            catch (Exception ex)
            {
                stdErr = ex.Message;
            }

            return stdOutString;
        }


        /// <summary>
        /// Empty unless a proxy was enabled; then holds the settings path that is passed to the
        /// update script as -ProxyFile.
        /// </summary>
        public string proxyFile = "";

        public void LoadProxySettings()
        {
            try
            {
                 // Reset first so a removed or invalid settings file stops -ProxyFile from being
                 // passed.
                 proxyFile = "";

                //This checks for a proxy.settings file. If found, it loads the settings. The config file need the following keys:
                // Host, Port, User, Pwd OR EPwd

                //Check for proxy.settings file
                string proxySettingsFile = @"..\bin\proxy.settings";
                log.Write("Checking for proxy settings file...");
                if (File.Exists(proxySettingsFile))
                {
                    log.Write("Proxy settings file exists. Loading settings...");
                    string host = "";
                    string port = "";
                    string user = "";
                    string pwd = "";
                    foreach (string line in File.ReadAllLines(proxySettingsFile))
                    {
                        try
                        {
                            string t = line.Trim();
                            // Lines are key=value split at "=" by the MyUtility helpers; keys are
                            // case-insensitive and a later duplicate key overwrites an earlier
                            // one.
                            string k = MyUtility.GetStringBefore(t, "=").ToLower();
                            string v = MyUtility.GetStringAfter(t, "=");
                            if (k == "host")
                            {
                                host = v;
                            }
                            else if (k == "port")
                            {
                                port = v;
                            }
                            else if (k == "user")
                            {
                                user = v;
                            }
                            else if (k == "pwd")
                            {
                                // Pwd holds the password as written and EPwd is decrypted with
                                // EncryptionUtil; whichever appears later in the file wins.
                                pwd = v;

                                string x = EncryptionUtil.Encrypt(v);
                            }
                            else if (k == "epwd")
                            {
                                pwd = EncryptionUtil.Decrypt(v);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A bad line is logged and skipped; the rest of the file still loads.
                            log.Write("Invalid line: " + line);
                            log.Write("Reason: " + ex.Message);
                        }
                    }

                    log.Write("Proxy Settings:");
                    log.Write("  Host: " + host);
                    log.Write("  Port: " + port);
                    // The password is deliberately left out of the logged settings.
                    log.Write("  User: " + user);

                    int iPort = 0;
                    // Example: "Port=8080" gives 8080; a missing or non-numeric port returns
                    // before any proxy or proxyFile is set.
                    if (!int.TryParse(port, out iPort))
                    {
                        log.Write("Port is not a valid integer. Proxy not being enabled.");
                        return;
                    }

                    System.Net.WebProxy webProxy = new System.Net.WebProxy(host, iPort);

                    // Credentials are attached only when a user name is given.
                    if (user != "")
                    {
                        log.Write("Creating credentials with user '" + user + "'...");
                        webProxy.Credentials = new System.Net.NetworkCredential(user, pwd);
                    }

                    log.Write("Enabling proxy...");
                    // Becomes the default proxy for later WebClient downloads in this process.
                    WebRequest.DefaultWebProxy = webProxy;
                    log.Write("Proxy enabled.");

                    proxyFile = proxySettingsFile;
                }
                else
                {
                    log.Write("Proxy settings file does not exists.");
                }
            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Installs a bundle dropped as manual-update\AgentUpdate.zip under the executable folder,
        /// running the same script without the version and checksum steps of CheckForUpdate.
        /// </summary>
        private void CheckForManualUpdate()
        {
            // This local path is the dropped bundle, not the updating.txt request file.
            string updateRequestedFile = Path.Combine(Program.applicationPath, "manual-update", updateFile);
            try
            {
                if (!File.Exists(updateRequestedFile))
                {
                    return;
                }

                bool restartFile = true;

                // Overwrites update.log so it only covers this manual update.
                ConsoleAndLog("Update via Manual mode has been requested...", restartFile);

                restartFile = false;

                ConsoleAndLog("Start of Northwind Server Update...", restartFile);

                ConsoleAndLog("Removing tmp folder...");
                MyUtility.DeleteDir("tmp\\update", 2000);

                ConsoleAndLog("Creating tmp folder...");
                MyUtility.CreateDir("tmp\\update", 2000);

                ConsoleAndLog("Copying update file into update location...");
                // The bundle is copied to the working name so extraction and cleanup use the same
                // file as the web path.
                MyUtility.CopyFile(updateRequestedFile, updateFile);
                Thread.Sleep(2000); //wait to make sure everything is in templace

                ConsoleAndLog("Unzipping update file to tmp folder...");
                Zip.Extract(updateFile, "tmp\\update");

                Thread.Sleep(2000); //wait to make sure everything is in templace

                ConsoleAndLog("Running update script...");

                string args = "-NoLogo -OutputFormat Text -NonInteractive -ExecutionPolicy ByPass ; .\\agent-update.ps1";
                if (proxyFile != "")
                {
                    args += " -ProxyFile " + proxyFile;
                }
                args += " 2>&1";
                
                string error = RunCommand(psExe, args, @"tmp\update", true);
                if (error != "")
                {
                    ConsoleAndLog(error);
                }

                ConsoleAndLog("Update Finished.");

                ConsoleAndLog("Deleting update files...");
                // Deleting the dropped file ends the request; if any earlier step throws, the
                // catch skips these deletes and the bundle is tried again on the next pass.
                MyUtility.FileDelete(updateFile);
                MyUtility.FileDelete(updateRequestedFile);

                //We're done, clean up and let the return end the method propertly.
                ConsoleAndLog("Done.");
            }
            catch { }
        }

        /// <summary>
        /// Returns the text between "deviceid=" and a carriage return in main.cfg, trimmed and
        /// upper-cased; any read failure is logged and gives an empty id.
        /// </summary>
        private string GetDeviceId()
        {
            try
            {
                string mainFileContents = File.ReadAllText(mainCfg);
                string tDevId = MyUtility.GetStringBetween(mainFileContents, "deviceid=", "\r").Trim().ToUpper();
                return tDevId;
            }
            catch (Exception ex)
            {
                ConsoleAndLog(ex.ToString());
            }

            return "";
        }

        private string BuildUrlLocation(string urlBase, string filename)
        {
            try
            {
                string tDevId = GetDeviceId();

                string devId = String.Format("{0}/{1}", urlBase, filename);

                ConsoleAndLog("Device ID: " + tDevId);

                if (tDevId != "")
                {
                    devId = String.Format("{0}?id={1}&src=us", devId, tDevId);
                }
                return devId;
            }
            catch (Exception ex)
            {
                ConsoleAndLog(ex.ToString());
            }

            return "";
        }
    }
}
