/*
 * Runs a background loop that checks the working directory for request files every two seconds and
 * answers them. getdiag.txt triggers a connectivity and status check written to diagresults.txt.
 * getversion.txt runs the Info command and writes its result to versionresults.txt. getlogs.txt
 * builds a log zip under tmp. Each trigger file and any old result are deleted before the work
 * starts, so a request is handled once even if it fails. StartThread sets the static web-service
 * client that TestRfWs uses, so TestRfWs called before it returns a failure message.
 */
using System;
using System.IO;
using System.Threading;
using NetworkDetectiveInspector.com.evlatro.go;
using Utility;
using static Utility.MyUtility;

namespace NetworkDetectiveInspector.Threads.WebServiceConnector
{
    public class IisConnectorThread
    {
        bool running = true;
        private Thread thread;
        private Log log;
        /// <summary>
        /// Static field, assigned in StartThread and read by TestRfWs.
        /// </summary>
        static private fmit_na_ws ws;

        public void Stop()
        {
            try
            {
                running = false;
                // Setting running to false ends the loop at its next check. Abort also interrupts
                // a sleep or a call in progress, and any exception it raises is swallowed.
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
            log = new Utility.Log(Program.applicationPath + "\\log", "iisconnector.dbg");
            log.PreviousDirectory = Program.applicationPath + "\\log\\previous";
            log.LogsToKeep = Work.config.logsToKeep;
            log.Open();
            log.Write("Version: " + Version.version);
            ws = Work.GetFmitNaWs();

            while (running)
            {
                try
                {
                    if (File.Exists("getdiag.txt") == true)
                    {
                        try
                        {
                            log.Write("Get diag requested.");
                            Utility.MyUtility.FileDelete("diagresults.txt");
                            Utility.MyUtility.FileDelete("getdiag.txt");
                            string phpResults = IisConnectorThread.TestPhpPage();
                            string webServiceResults = IisConnectorThread.TestRfWs();
                            string applianceType = CommandRunner.Commands.Info.GetApplianceType();
                            string applianceRole = CommandRunner.Commands.Info.GetApplianceRole();
                            string heartbeatSeconds = IisConnectorThread.GetLastLinuxHeartbeatSeconds();
                            string externalIp = "";
                            try
                            {
                                // This block creates its own local client and does not use the
                                // static ws field.
                                var ws = Work.GetFmitNaWs();
                                externalIp = ws.GetRequestorIp();
                            }
                            catch { }
                            // The results are key=value lines, such as "php=Success." followed by
                            // "ws=...". On any exception the file holds only the exception message
                            // instead.
                            string results = "php=" + phpResults + Environment.NewLine;
                            results += "ws=" + webServiceResults + Environment.NewLine;
                            results += "type=" + applianceType + Environment.NewLine;
                            results += "role=" + applianceRole + Environment.NewLine;
                            results += "hbsecs=" + heartbeatSeconds + Environment.NewLine;
                            results += "externalip=" + externalIp + Environment.NewLine;
                            File.WriteAllText("diagresults.txt", results);
                            log.Write("Get diag results: " + results);
                        }
                        catch (Exception e)
                        {
                            File.WriteAllText("diagresults.txt", e.Message);
                            log.Write(e.Message);
                        }
                    }

                    if (File.Exists("getversion.txt") == true)
                    {
                        try
                        {
                            log.Write("Get version requested.");
                            Utility.MyUtility.FileDelete("versionresults.txt");
                            Utility.MyUtility.FileDelete("getversion.txt");
                            CommandRunner.Cmd cmd = new CommandRunner.Cmd();
                            CommandRunner.Commands.Info.Run(cmd);
                            string results = cmd.result;
                            File.WriteAllText("versionresults.txt", cmd.result);
                            log.Write("Get version results: " + results);
                        }
                        catch (Exception e)
                        {
                            File.WriteAllText("versionresults.txt", e.Message);
                            log.Write(e.Message);
                        }
                    }

                    if (File.Exists("getlogs.txt") == true)
                    {
                        try
                        {
                            log.Write("Get logs requested.");
                            Utility.MyUtility.FileDelete("getlogs.txt");
                            string zipPath = "tmp\\" + Work.deviceId + "-logs.zip";
                            string workingFolder = "tmp\\getlogs-iis";
                            // This request writes no results file, only the zip at zipPath.
                            NetworkDetectiveInspector.Threads.CommandRunner.Commands.GetLogs.BuildGetLogsZip(zipPath, workingFolder);
                        }
                        catch (Exception e)
                        {
                            log.Write(e.Message);
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Write(e.Message);
                }

                // The loop polls every two seconds, so a trigger file waits about two seconds plus
                // the time spent on earlier requests.
                Thread.Sleep(2000);
            }
        }

        public static string TestPhpPage()
        {
            string url = "https://gatekeeper.evlatro.com/dalbetro/getcmdts.php?rid=test";
            string results = "";
            string testResults = "Failed. Unknown reason.";
            int count = 0;

            // Makes up to three attempts with one-second pauses. Any fetch that returns true ends
            // the method at once, whatever the content.
            while (count < 3)
            {
                try
                {
                    if (MyUtility.GetUrl(url, 10000, ref results) == true)
                    {
                        // The page body must contain the FMIT_WS marker; a reply without it is
                        // reported as filtered.
                        if (results.Contains("FMIT_WS"))
                        {
                            return "Success.";
                        }

                        return "Failed.  Connection was succesful but results indicate outbound filtering is blocking PHP Page.";
                    }
                }
                catch (Exception e)
                {
                    testResults = "Failed. " + e.Message;
                }

                Thread.Sleep(1000);
                count++;
            }

            // Holds the message of the latest attempt that threw, or the default text if no
            // attempt threw.
            return testResults;
        }

        public static string TestRfWs()
        {
            try
            {
                // If CanConnect returns false, the code falls through to the unknown-reason
                // message.
                if (ws.CanConnect())
                    return "Success.";
            }
            catch (Exception e)
            {
                return "Failed. " + e.Message;
            }

            return "Failed. Unknown reason.";
        }

        public static string GetLastLinuxHeartbeatSeconds()
        {
            try
            {
                string heartbeatFile = Work.rfshareBase + "heartbeat.txt";
                if (File.Exists(heartbeatFile))
                {
                    var fi1 = new FileInfo(heartbeatFile);
                    // Age in seconds of the heartbeat file's last write, with both times in local
                    // time.
                    TimeSpan diffTime = DateTime.Now.Subtract(fi1.LastWriteTime);
                    // Keeps the text before the decimal point, so 12.75 seconds gives "12".
                    return MyUtility.GetStringBefore(diffTime.TotalSeconds.ToString() ?? "", ".");
                }
                else
                {
                    return "<heartbeat file not present>";
                }
            }
            catch { }

            return "<unknown>";
        }
    }
}
