using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NetworkDetectiveInspector.SignedFileValidator;
using NetworkDetectiveInspector.SignedFileValidator.Interfaces;
using Utility;

namespace NetworkDetectiveInspector.Threads.Monitor
{
    /// <summary>
    /// Runs the compliance monitor executable with scan, getbenchmark, clear or -v arguments and
    /// waits for it to finish.
    /// </summary>
    public class MonitorPlugInWorker : IMonitorPlugInWorker
    {
        private const string monitorProcessName = "ComplianceMonitor.exe";
        private readonly Log log;
        private readonly string baseUrl;
        private readonly string applianceId;
        public string MonitorExe { get; set; } = "";
        public string WorkBase { get; set; } = "";
        public int TimeoutMins { get; set; } = 30;

        public MonitorPlugInWorker(Log log, string applianceId, string baseUrl)
        {
            this.log = log;
            this.applianceId = applianceId;
            this.baseUrl = baseUrl;
        }

        /// <summary>
        /// Waits for Windows updates to complete, terminates orphan monitor processes
        /// and then starts the monitoring task.
        /// </summary>
        /// <param name="benchmarkType"></param>
        public virtual void TriggerMonitoringTask(string benchmarkType)
        {
            // Keeps the waiting message to one log line, however long the update script keeps
            // running.
            var doesNotExistMessage = true;

            // Polls every 5 seconds with no upper bound, so a long update run delays the scan for
            // as long as it lasts.
            while (IsWindowsUpdatesRunning())
            {
                if (doesNotExistMessage)
                {
                    log.Write($"Windows is in the process of checking/installing updates, waiting for it to complete...");
                    doesNotExistMessage = false;
                }

                Delay(5000);
            }

            try
            {
                // Leftover monitor processes are killed first so that only the run started below
                // is active.
                TerminateOrphanProcesses();

                // perform hourly compliance monitoring
                RunMonitoring(benchmarkType);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, and the scan result is discarded here.
                log.Write($"INNER FLOW EXCEPTION: {ex.Message}");
            }
        }

        public virtual MonitorOperationResult ClearMonitorData()
        {
            var result = RunMonitorCommand(MonitorExe, CreateClearingMonitorParameters());

            return result;
        }

        public virtual string CreateClearingMonitorParameters()
        {
            var params_ = new StringBuilder();

            params_.Append(" -workdir \"" + WorkBase + "\"");
            params_.Append(" -applianceId \"" + applianceId + "\"");
            params_.Append(" -command \"clear\"");

            return params_.ToString();
        }

        public virtual MonitorOperationResult RunMonitorCommand(string executablePath, string complianceMonitorLaunchParameters)
        {
            // The signature is checked on MonitorExe, not on executablePath. Every caller in this
            // class passes MonitorExe. A failure returns -7 without starting anything.
            if (!IsSigningSatisfied(MonitorExe))
            {
                return new MonitorOperationResult
                {
                    ErrorMessage = "The monitor exe did not meet the required signing requirements.",
                    ResultCode = -7
                };
            }

            // Result codes: -1 default, -2 empty parameters, -3 exception while starting or
            // waiting, -5 timeout, -7 signing; otherwise the process exit code.
            var inProcess = true;
            var startDateTime = DateTime.Now;
            var result = new MonitorOperationResult
            {
                ResultCode = -1,
                ErrorMessage = "Error by Default"
            };

            if (string.IsNullOrEmpty(complianceMonitorLaunchParameters))
            {
                log.Write($"Compliance monitor parameters are not defined");
                return new MonitorOperationResult
                {
                    ResultCode = -2,
                    ErrorMessage = "Compliance monitor parameters are not defined"
                };
            }
            try
            {
                var process = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        CreateNoWindow = true,
                        FileName = executablePath,
                        Arguments = complianceMonitorLaunchParameters
                    }
                };

                process.Exited += delegate
                {
                    inProcess = false;
                    log.Write($"Monitoring task was finished. Exit time: {process.ExitTime}; Exit code: {process.ExitCode}");
                    result = new MonitorOperationResult
                    {
                        ResultCode = process.ExitCode,
                        ErrorMessage = (process.ExitCode == 0) ? "Done" : "The process internal error",
                    };
                };

                process.Start();
                // Polls once a second until the process exits or TimeoutMins pass since
                // startDateTime. For example, with 30 minutes and a start at 10:00, the process is
                // killed just after 10:30.
                while (inProcess)
                {
                    process.Refresh();
                    Thread.Sleep(1000);

                    if (process.HasExited)
                    {
                        inProcess = false;
                    }

                    if (startDateTime.AddMinutes(TimeoutMins) < DateTime.Now)
                    {
                        // Kill is followed by an immediate -5 return, so the timeout result is
                        // never replaced by an exit code.
                        process.Kill();
                        inProcess = false;
                        log.Write($"Monitoring task was killed by timeout at {DateTime.Now}");

                        result = new MonitorOperationResult
                        {
                            ResultCode = -5,
                            ErrorMessage = "The task was killed by timeout"
                        };

                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers start failures such as a missing executable, as well as a failing Kill.
                log.Write("Start monitor exception: " + ex.Message);

                result = new MonitorOperationResult
                {
                    ResultCode = -3,
                    ErrorMessage = "Start monitor exception: " + ex.Message
                };
            }
            return result;
        }

        public virtual string CreateScanArguments(string benchmarkType)
        {
            return CreateComplianceMonitorArguments(benchmarkType, "scan");
        }

        public virtual string CreateGetBenchmarkArguments(string benchmarkType)
        {
            return CreateComplianceMonitorArguments(benchmarkType, "getbenchmark");
        }

        /// <summary>
        /// Each part starts with a space and has its value in double quotes, e.g. ` -command "scan"
        /// -workdir "W" -benchmarkType "B" -baseUrl "U" -applianceId "A"`.
        /// </summary>
        public virtual string CreateComplianceMonitorArguments(string benchmarkType, string command)
        {
            var params_ = new StringBuilder();

            params_.Append(" -command \"" + command + "\"");
            params_.Append(" -workdir \"" + WorkBase + "\"");
            params_.Append(" -benchmarkType \"" + benchmarkType + "\"");
            params_.Append(" -baseUrl \"" + baseUrl + "\"");
            params_.Append(" -applianceId \"" + applianceId + "\"");

            return params_.ToString();
        }

        /// <summary>
        /// We need to see if the windows update process is running at the same time as our process to make sure we don't clobber or otherwise
        /// interfere with critical
        /// To do this we need to check each powershell.exe processes to see if it is running the windows update powershell.exe.
        /// </summary>
        /// <returns></returns>
        public virtual bool IsWindowsUpdatesRunning()
        {	
            try
            {
                // Only powershell.exe command lines are queried. The update run is recognized by
                // the script name in its command line.
                string WMIQuery = string.Format("select CommandLine from Win32_Process where Name='powershell.exe'");
                ManagementObjectSearcher Search = new ManagementObjectSearcher(WMIQuery);
                ManagementObjectCollection Processes = Search.Get();

                foreach (ManagementObject process in Processes)
                {
                    try
                    {
                        // The brackets make a null CommandLine format as "[]" instead of failing
                        // on Contains.
                        string cl = string.Format("[{0}]", process["CommandLine"]);

                        if (cl.Contains("install-windows-updates.ps1"))
                        {
                            return true;
                        }
                    }
                    catch { /* Intentionally Left Empty */ }
                }
            }
            // Some exception that is about to trip the process but doesn't necessarily mean we're watching Windows update.
            catch { /* Intentionally Left Empty */ }

            // Query or per-process errors count as "not running", so a failing WMI query never
            // blocks the monitor run.
            return false;
        }

        public virtual void Delay(int millisecondsDelay)
        {
            // Blocks the calling thread. It is virtual so tests can skip the wait.
            Task.Delay(millisecondsDelay).Wait();
        }
        
        public virtual bool IsSigningSatisfied(string programName)
        {
            IX509CertificateProvider certificateProvider = new X509CertificateProvider();
            var signedFileHelper = new SignedFileHelper(certificateProvider);

            // Validation rules live in SignedFileHelper. A false result stops every monitor
            // command before a process is created.
            if (!signedFileHelper.ValidateSignedFileForAgent(programName))
            {
                log.Write("MONITOR ISSUE: The monitor exe did not meet the required signing requirements. Skipping monitor run.");
                return false;
            }
            return true;
        }

        public virtual void TerminateOrphanProcesses()
        {
            // GetProcessesByName takes the name without ".exe". Every process named
            // ComplianceMonitor is killed, whoever started it. Each failure is logged and the loop
            // continues.
            foreach (Process p in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(monitorProcessName)))
            {
                try
                {
                    p.Kill();
                    log.Write($"The orphan process {p.Id} {p.ProcessName} was killed");
                }
                catch (Exception ex)
                {
                    log.Write($"The orphan process {p.Id} {p.ProcessName} was not killed: {ex.Message}");
                }
            }
        }

        public MonitorOperationResult RunGetBenchmark(string benchmarkType)
        {
            var result = RunMonitorCommand(MonitorExe, CreateGetBenchmarkArguments(benchmarkType));

            return result;
        }

        public MonitorOperationResult RunMonitoring(string benchmarkType)
        {
            var result = RunMonitorCommand(MonitorExe, CreateScanArguments(benchmarkType));

            return result;
        }

        /// <summary>
        /// Must run before any command, because MonitorExe and WorkBase default to empty strings.
        /// </summary>
        public void Init(string monitorExe, string workBase)
        {
            MonitorExe = monitorExe;
            WorkBase = workBase;
        }

        public string GetVersion()
        {
            // The output is returned untrimmed. VersionCheck compares it as text.
            Process process = CreateProcessInstance(MonitorExe, "-v");

            // So, wait until process has exited with a max delay of 1 second
            process.Start();
            process.WaitForExit(1000);
            // the output should be readable quickly / 1 second is a generous limit
            string output = process.StandardOutput.ReadToEnd();
            
            return output;
        }

        // region: private

        /// <summary>
        /// Creates and instance of a Process with the provided values.
        /// </summary>
        /// <param name="executablePath">The path/file to use as the ProcessStartInfo's FileName.</param>
        /// <param name="complianceMonitorLaunchParameters">The string of arguments to use as the ProcessStartInfo's Arguments.</param>
        /// <returns>The created Process instance with the properties set.</returns>
        private Process CreateProcessInstance(string executablePath, string complianceMonitorLaunchParameters)
        {
            // Used only by GetVersion, with the same start settings as RunMonitorCommand.
            Process process = new Process();

            // intentionaly not using the win api which is ShellExecuteEx() since there is no point in this case.
            process.StartInfo.UseShellExecute = false; // this modifies how the 'FileName' property is interpretted

            // Read std out and err so that we can read them so we can better understand if an error occurred on the child process.
            process.StartInfo.RedirectStandardOutput = true; // we will need to read output to get the version
            process.StartInfo.RedirectStandardError = true; // we will not use this probably...

            process.StartInfo.CreateNoWindow = true;

            process.StartInfo.FileName = executablePath; // if this is known to be the full intended path good. If this is just ComplianceMonitor.exe we get undesired results.
            process.StartInfo.Arguments = complianceMonitorLaunchParameters; // command line *arguments* after the executable to invoke it... not a typo

            return process;
        }

        // endregion: private
    }
}
