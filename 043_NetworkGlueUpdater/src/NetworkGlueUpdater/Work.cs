using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using System.Timers;

using Utility;

namespace NetworkGlueUpdater
{
    class Work
    {
        /// <summary>
        /// Cleared by Stop and tested only at the top of each loop pass.
        /// </summary>
        bool running = true;
        /// <summary>
        /// Relative to the current directory; the same name is looked for inside manual-update.
        /// </summary>
        string updateFile = "NetworkGlueCollectorUpdate.zip";
        /// <summary>
        /// Remote name of the checksum list; it is saved locally as update.chksum.
        /// </summary>
        string chksumFile = "NetworkGlueCollectorUpdate.chksum";
        string updatePs1 = "ngc-update.ps1";
        /// <summary>
        /// Its presence requests a web update; text containing USB skips the download.
        /// </summary>
        string updateRequestedFile = "updating.txt";
        /// <summary>
        /// Replaced in Start by Locate7zipExe, which can return an empty string.
        /// </summary>
        string zipExe = "C:\\Program Files\\7-Zip\\7z.exe";
        string psExe = "C:\\Windows\\System32\\WindowsPowerShell\\v1.0\\powershell.exe";
        string updateSlowCheckingFile = "slowchecking.txt";

        int consecutiveFailures = 0;
        /// <summary>
        /// Ten failed passes in a row switch on slow checking; that sets only the flag and the
        /// marker file, and the loop's two-second pause stays the same.
        /// </summary>
        int consecutiveFailuresMax = 10;
        bool slowChecking = false;

        /// <summary>
        /// Three download tries per request, each failed try followed by a wait of
        /// timeBetweenChecksMs (60 s).
        /// </summary>
        int maxRetries = 3;
        int timeBetweenChecksMs = 60000;

        Log log;

        /// <summary>
        /// Path of the proxy settings file while a proxy is active, else empty; it is passed to the
        /// update script as -ProxyFile.
        /// </summary>
        public string proxyFile = "";

        public void Stop()
        {
            try
            {
                log.Close();
                running = false;
            }
            catch
            {
            }
        }

        public void Start()
        {
            // Process-wide: a server certificate is accepted only when there are no policy errors,
            // and only TLS 1.2 is offered.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            MyUtility.CreateDir("log", 2000);

            MyUtility.CreateDir("manual-update", 2000);

            // The log is created before anything calls log.Write; LoadProxySettings catches its
            // own errors, so a missing log would silently skip proxy setup.
            log = new Utility.Log(Program.applicationPath + "\\log", "main.dbg");
            log.PreviousDirectory = Program.applicationPath + "\\log\\previous";
            log.LogsToKeep = 2;
            log.Open();

            log.Write("Version: " + NetworkDetectiveInspector.Version.version);
            log.Write("PowerShell Exe: " + psExe);
            // If 7-Zip is not found, zipExe is empty, Process.Start fails in RunCommand, and web
            // updates stop at the unzip step; manual updates do not use it.
            zipExe = Locate7zipExe();
            log.Write("7zip Exe: " + zipExe);

            LoadProxySettings();

            // slowChecking starts false, so a marker left by an earlier run is removed to keep
            // file and flag in step.
            MyUtility.FileDelete(updateSlowCheckingFile);

            MyUtility.FileDelete("md5sum.exe");
            MyUtility.FileDelete("md5sum.exe.config");

            while (running)
            {
                try
                {
                    string updateResult = CheckForUpdate();
                    // An empty result means success or no request, and it resets the counter.
                    // Because the request file is deleted after every pass, the next idle pass
                    // also returns empty, so ten failures are counted only if a new request is
                    // present on each following pass.
                    if (updateResult == "")
                    {
                        consecutiveFailures = 0;
                        if (slowChecking == true)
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
                            ConsoleAndLog(updateResult);

                            //check if too many consecutive fails
                            if (slowChecking == false)
                            {
                                consecutiveFailures++;
                                // Worked example: ten failing results in a row raise
                                // consecutiveFailures from 0 to 10 and turn slow checking on;
                                // while it is on, the counter no longer grows.
                                if (consecutiveFailures >= consecutiveFailuresMax)
                                {
                                    ConsoleAndLog("TOO MANY FAILED UPDATES. TURNING ON SLOW CHECKING.");
                                    slowChecking = true;
                                    File.WriteAllText(updateSlowCheckingFile, "");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.ToString());
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    // Each request gets one attempt: the file is removed whether the update
                    // succeeded, failed or was skipped for USB.
                    if (File.Exists(updateRequestedFile))
                    {
                        ConsoleAndLog("Removing request file...");
                        File.Delete(updateRequestedFile);
                    }
                }
                catch
                {
                }

                try
                {
                    CheckForManualUpdate();
                }
                catch
                {
                }

                Thread.Sleep(2000);
            }
        }

        public string CheckForUpdate()
        {      
            try
            {
                // The first messages of a request call ConsoleAndLog with true, which truncates
                // update.log so it holds only this run.
                bool firstLog = true;
                string err = "";

                if (File.Exists(updateRequestedFile))
                {
                    // Reloaded on every request so changes to the proxy file apply without a
                    // restart.
                    LoadProxySettings();

                    string url = "https://updates.example/networkdetective/updates/inspector";

                    // Marker files in the sibling bin folder choose the channel, tested in the
                    // order beta, alpha, internal; the first one found wins.
                    if (File.Exists("..\\bin\\usebeta.txt"))
                    {
                        ConsoleAndLog("Use beta has been requested, changing update URL...", firstLog);
                        url = "https://updates.example/networkdetective/beta";
                    }
                    else if (File.Exists("..\\bin\\usealpha.txt"))
                    {
                        ConsoleAndLog("Use alpha has been requested, changing update URL...", firstLog);
                        url = "https://updates.example/networkdetective/alpha";
                    }
                    else if (File.Exists("..\\bin\\useinternal.txt"))
                    {
                        ConsoleAndLog("Use internal has been requested, changing update URL...", firstLog);
                        url = "https://updates.example/networkdetective/internal";
                    }

                    //download the new ndcollector update

                    int outerRetries = 0;
                    // Up to 11 passes (0 to 10) with 10-second pauses, repeated only when reading
                    // the request file throws; any pass that reads it breaks out, whatever the
                    // download result.
                    while (outerRetries <= 10)
                    {
                        try
                        {
                            string req = File.ReadAllText(updateRequestedFile);
                            // With USB in the request nothing is downloaded, and the install below
                            // runs only if an update zip is already in the folder.
                            if(req.Contains("USB") == false)
                            {
                                ConsoleAndLog("Network Detective Inspector Update via Web was requested. Downloading update...", firstLog);
                                // Worked example: three failed tries each end with a 60 s sleep,
                                // about three minutes in all. If no try succeeds and no zip
                                // exists, the install block is skipped and the method returns an
                                // empty string.
                                for (int i = 0; i < maxRetries; i++)
                                {
                                    try
                                    {
                                        firstLog = false;
                                        WebClient webClient = new WebClient();
                                        ConsoleAndLog("URL: " + url + "/" + updateFile, firstLog);
                                        webClient.DownloadFile(url + "/" + updateFile, updateFile);
                                        err = "";
                                        break;
                                    }
                                    catch (Exception e)
                                    {
                                        ConsoleAndLog(e.Message, firstLog);
                                    }

                                    ConsoleAndLog("Trying download again in 1 minute (try " + (i + 1) + "). ", firstLog);
                                    System.Threading.Thread.Sleep(timeBetweenChecksMs);
                                }
                            }
                            break;
                        }
                        catch
                        {
                        }

                        Thread.Sleep(10000);
                        outerRetries++;
                    }

                    if (File.Exists(updateRequestedFile) && File.Exists(updateFile))
                    {
                        ConsoleAndLog("Start of Network Detective Inspector Update...", firstLog);

                        //delete the update bin folder and recreate
                        ConsoleAndLog("Removing tmp folder...");
                        MyUtility.DeleteDir("tmp\\update", 2000);
                        ConsoleAndLog("Creating tmp folder...");
                        MyUtility.CreateDir("tmp\\update", 2000);

                        //download the chksum file for the file we just downloaded
                        ConsoleAndLog("Downloading chksum file...");
                        try
                        {
                            WebClient webClient = new WebClient();
                            // The checksum list comes from the same channel URL as the bundle.
                            webClient.DownloadFile(url + "/" + chksumFile, "update.chksum");
                        }
                        catch(Exception ex)
                        {
                            return "Failed to download chksum file. " + ex.Message;
                        }

                        //unzip the file to the tmp/update folder
                        ConsoleAndLog("Unzipping update file to tmp folder...");
                        // 7-Zip's e command extracts without folder paths, -o sets the output
                        // folder and -y answers yes to prompts; any text on standard error counts
                        // as failure.
                        string exeArgs = "e -tzip " + updateFile + @" -otmp\update -y";
                        err = RunCommand(zipExe, exeArgs, "", false);
                        if (err != "")
                            return "Unzip Error: " + err;

                        //find the chksum that matches the version they are downloading
                        ConsoleAndLog("Getting update version...");
                        // version.txt must exist after extraction; if not, ReadAllText throws and
                        // the outer catch returns the exception text.
                        string version = File.ReadAllText(@"tmp\update\version.txt");
                        version = version.Trim();

                        if(version == "")
                            return "Update Failed. Could not determine update version.";

                        ConsoleAndLog("Getting downloaded chksum for version " + version + "...");
                        // Each line is "version checksum" with one space: for version V and a line
                        // "V H", wantedChksum becomes H. Lines that do not split into exactly two
                        // parts, such as ones with a double space, are skipped; versions compare
                        // case-insensitively and the first match wins.
                        string[] chksumLines = File.ReadAllLines("update.chksum");
                        string wantedChksum = "";
                        foreach (string chksumLineRaw in chksumLines)
                        {
                            string chksumLine = chksumLineRaw.Trim();
                            string[] parts = chksumLine.Split(new char[] { ' ' });
                            if (parts.Length != 2)
                            {
                                continue;
                            }

                            if (version.ToLower() == parts[0].ToLower()) //version
                            {
                                wantedChksum = parts[1];
                                break;
                            }
                        }

                        if (wantedChksum == "")
                            return "Update Failed. Chksum for version not found.";

                        //check chksum of update file
                        ConsoleAndLog("Calculating update chksum (can take a few minutes)...");

                        // Only the first space-separated token of this result is compared.
                        string result = MyUtility.CalculateMD5(updateFile);

                        if (result == "")
                            return "Update Failed. Could not calculate update chksum." + err;

                        string updateChksum = "";
                        string[] resultParts = result.Split(new char[] { ' ' });
                        updateChksum = resultParts[0];

                        ConsoleAndLog("Comparing chksums...");
                        ConsoleAndLog("Update Chksum: " + updateChksum);
                        ConsoleAndLog("Wanted Chksum: " + wantedChksum);
                        // The comparison is exact and case-sensitive, so the list must use the
                        // same letter case as the output of CalculateMD5.
                        if(updateChksum != wantedChksum)
                            return "Update Failed. Chksums do not match.";


                        ConsoleAndLog("Running update script...");

                        exeArgs = "-NoLogo -OutputFormat Text -NonInteractive -ExecutionPolicy ByPass ; ." + "\\" + updatePs1; //-OutputFormat Text used to make sure all output is in the error stream. Also -NonInteractive just in case
                        if (proxyFile != "")
                        {
                            exeArgs += " -ProxyFile " + proxyFile;
                        }
                        // With 2>&1 the script's error output reaches standard output and is
                        // logged line by line; error text from RunCommand is logged but does not
                        // stop the install.
                        exeArgs += " 2>&1";//send all output streams to the stdout if windows 2003 or above
                        err = RunCommand(psExe, exeArgs, "tmp\\update", true);
                        if (err != "")
                        {
                            ConsoleAndLog(err);
                        }

                        ConsoleAndLog("Deleting update bundle...");
                        MyUtility.FileDelete(updateFile);

                        ConsoleAndLog("Update Finished.");

                        MyUtility.FileDelete(updateFile);
                    }
                }

                // An empty string signals success or nothing to do; any exception below becomes
                // its text, which Start counts as a failure.
                return "";
            }
            catch(Exception e)
            {
                return e.ToString();
            }
        }

        /// <summary>
        /// Starts cmd hidden with both streams redirected, logs every standard output line, then
        /// collects standard error. Returns the error lines joined by newlines, the exception
        /// message if the process could not be run, or an empty string; the exit code is not
        /// examined.
        /// </summary>
        public string RunCommand(string cmd, string args, string startFolder, bool forPs)
        {
            string err = "";
            try
            {
                Process p = new Process();

                p.StartInfo.UseShellExecute = false;

                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;

                p.StartInfo.FileName = cmd;
                p.StartInfo.Arguments = args;
                p.StartInfo.WorkingDirectory = Environment.CurrentDirectory;

                if (startFolder != "")
                {
                    // startFolder is taken relative to the current directory.
                    p.StartInfo.WorkingDirectory += "\\" + startFolder;
                }

                p.Start();

                string line = "";
                while ((line = p.StandardOutput.ReadLine()) != null)
                {
                    try
                    {
                        if (forPs == true)
                        {
                            //this is an update, we need to parse the powershell logging

                            string toLog = "";
                            // For PowerShell output the first two space-separated tokens are
                            // dropped: "A B copy done" is logged as "copy done", and a line of two
                            // tokens or fewer logs an empty message.
                            string[] lineSplit = line.Split(new char[] { ' ' });
                            if (lineSplit.Length > 2)
                            {
                                toLog = lineSplit[2];
                                for (int i = 3; i < lineSplit.Length; i++)
                                    toLog += " " + lineSplit[i];
                            }

                            ConsoleAndLog(toLog);
                        }
                        else
                        {
                            //we are just written into the update log
                            ConsoleAndLog(line);
                        }
                    }
                    catch
                    { }

                }

                List<string> errs = new List<string>();
                while ((line = p.StandardError.ReadLine()) != null)
                {
                    errs.Add(line);
                }

                if (errs.Count > 0)
                {
                    return string.Join(Environment.NewLine, errs.ToArray());
                }
            }
            catch (Exception e)
            {
                err = e.Message;
            }

            return err;
        }

        public void ConsoleAndLog(string msg)
        {
            ConsoleAndLog(msg, false);
        }

        /// <summary>
        /// Each message gets a local timestamp and goes both to the main log and to update.log in
        /// the current directory; restartFile truncates update.log first. Write errors are ignored.
        /// </summary>
        public void ConsoleAndLog(string msg, bool restartFile)
        {
            try
            {
                string writeMsg = DateTime.Now + " " + msg + "" + Environment.NewLine;
                log.Write(writeMsg);
                
                //write to the console update log. Do not use the log class because we need the update log to reset itself every run
                if (restartFile)
                {
                    File.WriteAllText("update.log", writeMsg);
                }
                else
                {
                    File.AppendAllText("update.log", writeMsg);
                }
            }
            catch
            {}
        }

        /// <summary>
        /// Static variant that returns the trimmed standard output and hands trimmed standard error
        /// back through stdErr, or the exception message if starting fails; output is read to the
        /// end before error.
        /// </summary>
        public static string RunCommandGetOutput(string cmd, string args, ref string stdErr)
        {
            string output = "";
            try
            {
                Process p = new Process();

                p.StartInfo.UseShellExecute = false;

                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;

                p.StartInfo.FileName = cmd;
                p.StartInfo.Arguments = args;
                p.StartInfo.WorkingDirectory = Environment.CurrentDirectory;

                p.Start();

                output = p.StandardOutput.ReadToEnd().Trim();
                stdErr = p.StandardError.ReadToEnd().Trim();
            }
            catch (Exception ex)
            {
                stdErr = ex.Message;
            }

            return output;
        }

        /// <summary>
        /// Reads key=value lines from a fixed file and, when the port parses, installs
        /// WebRequest.DefaultWebProxy, which later WebClient downloads use. proxyFile is reset
        /// first and set again only when a proxy is enabled.
        /// </summary>
        public void LoadProxySettings()
        {
            try
            {
                proxyFile = "";

                string settingsFile = @"c:\inspector\proxy.settings";
                log.Write("Checking for proxy settings file...");
                if (File.Exists(settingsFile))
                {
                    log.Write("Proxy settings file exists. Loading settings...");

                    string host = "";
                    string portStr = "";
                    string user = "";
                    string pwd = "";

                    string[] allLines = File.ReadAllLines(settingsFile);
                    foreach (string allLine in allLines)
                    {
                        try
                        {
                            string line = allLine.Trim();
                            // Keys compare case-insensitively; unknown keys are ignored, and a
                            // later line overrides an earlier one with the same key.
                            string key = MyUtility.GetStringBefore(line, "=").ToLower();
                            string value = MyUtility.GetStringAfter(line, "=");

                            if (key == "host")
                            {
                                host = value;
                            }
                            else if (key == "port")
                            {
                                portStr = value;
                            }
                            else if (key == "user")
                            {
                                user = value;
                            }
                            else if (key == "pwd")
                            {
                                pwd = value;
                                string encryptedPwd = EncryptionUtil.Encrypt(value);
                            }
                            else if (key == "epwd")
                            {
                                // epwd holds an encrypted password, decrypted with EncryptionUtil;
                                // a line that fails to parse is logged and skipped.
                                pwd = EncryptionUtil.Decrypt(value);
                            }

                        }
                        catch(Exception e)
                        {
                            log.Write("Invalid line: " + allLine);
                            log.Write("Reason: " + e.Message);
                        }
                    }

                    log.Write("Proxy Settings:");
                    log.Write("  Host: " + host);
                    log.Write("  Port: " + portStr);
                    log.Write("  User: " + user);

                    int portInt = 0;
                    // Worked example: port=8080 enables the proxy, while port=abc or no port line
                    // returns here with proxyFile still empty; a proxy set by an earlier call
                    // stays the default.
                    if (Int32.TryParse(portStr, out portInt) == false)
                    {
                        log.Write("Port is not a valid integer. Proxy not being enabled.");
                        return;
                    }

                    WebProxy myProxy = new WebProxy(host, portInt);

                    // Credentials are attached only when a user name is given.
                    if (user != "")
                    {
                        log.Write("Creating credentials with user '" + user + "'...");
                        myProxy.Credentials = new NetworkCredential(user, pwd);
                    }

                    log.Write("Enabling proxy...");
                    WebRequest.DefaultWebProxy = myProxy;
                    log.Write("Proxy enabled.");

                    this.proxyFile = settingsFile;
                }
                else
                {
                    log.Write("Proxy settings file does not exists.");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Looks first for a copy in ..\3rdParty\7zip relative to the current directory, then the
        /// 64-bit and 32-bit Program Files installs; returns an empty string when none exists.
        /// </summary>
        private string Locate7zipExe()
        {
            try
            {
                string path = @"..\3rdParty\7zip\7z.exe";
                if (File.Exists(path))
                {
                    return path;
                }

                path = @"C:\Program Files\7-Zip\7z.exe";
                if (File.Exists(path))
                {
                    return path;
                }

                //for 32 bit 7zip installed on 64 bit windows
                path = @"C:\Program Files (x86)\7-Zip\7z.exe";
                if (File.Exists(path))
                {
                    return path;
                }
            }
            catch
            {}

            return "";
            
        }

        private void CheckForManualUpdate()
        {
            // Absolute path under the application folder, checked on every loop pass.
            string updatePath = Path.Combine(Program.applicationPath, "manual-update", updateFile);

            try
            {
                if (File.Exists(updatePath) == false)
                {
                    return;
                }

                bool firstLog = true;
                ConsoleAndLog("Update via Manual mode has been requested...", firstLog);

                firstLog = false;
                ConsoleAndLog("Start of DalbeTro Tool Server Update...", firstLog);

                //delete the update bin folder and recreate
                ConsoleAndLog("Removing tmp folder...");
                MyUtility.DeleteDir("tmp\\update", 2000);
                ConsoleAndLog("Creating tmp folder...");
                MyUtility.CreateDir("tmp\\update", 2000);

                ConsoleAndLog("Copying update file into update location...");
                // The bundle is copied to the working file name, so extraction and cleanup match
                // the web path.
                MyUtility.CopyFile(updatePath, updateFile);

                System.Threading.Thread.Sleep(2000);

                //unzip the file to the tmp/update folder
                ConsoleAndLog("Unzipping update file to tmp folder...");
                // Extraction uses Utility.Zip, not 7-Zip, so this path works even when
                // Locate7zipExe found nothing.
                Utility.Zip.Extract(updateFile, "tmp\\update");

                System.Threading.Thread.Sleep(2000);

                ConsoleAndLog("Running update script...");
                string exeArgs = "-NoLogo -OutputFormat Text -NonInteractive -ExecutionPolicy ByPass ; ." + "\\" + updatePs1; //-OutputFormat Text used to make sure all output is in the error stream. Also -NonInteractive just in case
                if (proxyFile != "")
                {
                    exeArgs += " -ProxyFile " + proxyFile;
                }
                exeArgs += " 2>&1"; //send all output streams to the stdout if windows 2003 or above
                string err = RunCommand(psExe, exeArgs, "tmp\\update", true);
                if (err != "")
                {
                    ConsoleAndLog(err);
                }

                ConsoleAndLog("Update Finished.");

                ConsoleAndLog("Deleting update files...");
                MyUtility.FileDelete(updateFile);
                // Removing the source stops a repeat install; if any step above throws, the file
                // stays and the whole update is tried again on the next pass.
                MyUtility.FileDelete(updatePath);
                ConsoleAndLog("Done.");

            }
            catch
            {
            }
        }
    }
}
