/*
 * Entry point for the remote data collector executable. It either runs a one-shot command chosen
 * by a command-line flag or starts the long-running collection work. Main tests the flags in a
 * fixed order, and each matching branch does its job and exits, so only one command runs per
 * launch. The service commands first call ServiceCheck to see whether the service named by
 * serviceName is registered. With no command flag, Main sets the Work overrides and then either
 * hands a MyService to the service control manager or runs Work in the console, and any exception
 * from the try block is written to a text file.
 */
using NetworkDetectiveInspector;
using System;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using Utility;
using MyUtility = Utility.MyUtility;
using Version = NetworkDetectiveInspector.Version;
using ServiceInstaller = NetworkDetectiveInspector.ServiceInstaller;

namespace RemoteDataCollector
{
    class Program
    {
        /// <summary>
        /// Joined with applicationPath to form the executable path that -install registers with the
        /// service control manager.
        /// </summary>
        private static string applicationName = AppDomain.CurrentDomain.FriendlyName;
        public static string applicationPath = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);

        static string serviceDisplayName = "Network Detective Remote Data Collector";
        /// <summary>
        /// Key used for every lookup, install, removal and control call; serviceDisplayName is only
        /// the label given at install time.
        /// </summary>
        static string serviceName = "NDRDC";

        static void Main(string[] args)
        {
            // Makes the relative file names used below, such as the error file, resolve in the
            // executable's folder instead of whatever directory the process was started from.
            Directory.SetCurrentDirectory(applicationPath);

            string processName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;

            try
            {
                // Removes the error file from an earlier run, so any such file found afterwards
                // comes from this launch.
                if (File.Exists("serviceExceptionError.txt"))
                { MyUtility.FileDelete("serviceExceptionError.txt"); }


                // Flags are substring tests on the whole command line, not exact argument matches.
                // Because each branch ends with Environment.Exit(0), only the first flag matched
                // in this order is acted on.
                if (Environment.CommandLine.Contains("-v"))
                {
                    Console.WriteLine(Version.version);
                    Environment.Exit(0);
                }

                if (Environment.CommandLine.Contains("-testbackend"))
                {
                    Work.TestBackend(args);
                    Environment.Exit(0);
                }

                if (Environment.CommandLine.Contains("-getdomains"))
                {
                    RunGetDomains(args);
                    Environment.Exit(0);
                }

                if (Environment.CommandLine.Contains("-id2file"))
                {
                    Id2File(args);
                    Environment.Exit(0);
                }

                if (Environment.CommandLine.Contains("-install"))
                {
                    if (ServiceCheck() == false)
                    {
                        // The executable path is wrapped in quotes so a folder containing spaces
                        // is read as one path. Recovery options are applied right after the
                        // service is created.
                        ServiceInstaller.InstallService("\"" + applicationPath + "\\" + applicationName + "\"", serviceName, serviceDisplayName, true, false);
                        MyUtility.SetServiceRecoveryOptions(serviceName);
                        Console.WriteLine("Service installed successfully.");
                    }
                    else { Console.WriteLine("Service already installed."); }
                    Environment.Exit(0);
                }
                if (Environment.CommandLine.Contains("-remove") ||
                    Environment.CommandLine.Contains("-uninstall"))
                {
                    if (ServiceCheck())
                    {
                        ServiceController SC = new ServiceController(serviceName);
                        // A running service is asked to stop before it is uninstalled.
                        if (SC.Status == ServiceControllerStatus.Running) SC.Stop();

                        ServiceInstaller.UnInstallService(serviceName);
                        Console.WriteLine("Service removed successfully.");
                    }
                    else { Console.WriteLine("Service already removed."); }
                    Environment.Exit(0);
                }
                if (Environment.CommandLine.Contains("-start"))
                {
                    if (ServiceCheck() == false)
                    {
                        Console.WriteLine("Service is not installed.");
                    }
                    else
                    {
                        ServiceUtility.ServiceStart(serviceName, 10000);
                        Console.WriteLine("Service started.");
                    }
                    Environment.Exit(0);
                }
                if (Environment.CommandLine.Contains("-stop"))
                {
                    if (ServiceCheck() == false)
                    {
                        Console.WriteLine("Service is not installed.");
                    }
                    else
                    {
                        ServiceUtility.ServiceStop(serviceName, 10000);
                        Console.WriteLine("Service stopped.");
                    }
                    Environment.Exit(0);
                }
                if (Environment.CommandLine.Contains("-restart"))
                {
                    if (ServiceCheck() == false)
                    {
                        Console.WriteLine("Service is not installed.");
                    }
                    else
                    {
                        ServiceUtility.ServiceRestart(serviceName, 10000);
                        Console.WriteLine("Service restarted.");
                    }
                    Environment.Exit(0);
                }
                if (Environment.CommandLine.Contains("-status"))
                {
                    if (ServiceCheck() == false)
                    {
                        Console.WriteLine("Service is not installed.");
                    }
                    else
                    {
                        string status = ServiceUtility.ServiceStatus(serviceName);
                        Console.WriteLine(status);
                    }
                    Environment.Exit(0);
                }

                if (Environment.CommandLine.Contains("-testproxy"))
                {
                    Utility.Network.Proxy.TestProxy(args);
                    Environment.Exit(0);
                }
                if (Environment.CommandLine.Contains("-unregister"))
                {
                    UnregisterRdc();
                    Environment.Exit(0);
                }

                // Reached only when no command flag matched. The overrides default to empty
                // strings and are set before either run mode, so both service and console runs see
                // them.
                Work.deviceIdOverride = MyUtility.ArgGetString(args, "-deviceid", "");
                Work.registrationCodeOverride = MyUtility.ArgGetString(args, "-regcode", "");
                Work.forRemoteDataCollector = true;

                // UserInteractive is false when the service control manager launches the process,
                // and ServiceBase.Run then blocks until the service stops. An interactive launch
                // instead runs Work directly in the console.
                if (Environment.UserInteractive == false)
                {
                    MyUtility.SetServiceRecoveryOptions(serviceName);

                    ServiceBase[] ServicesToRun;
                    ServicesToRun = new ServiceBase[]
                    {
                        new MyService()
                    };
                    ServiceBase.Run(ServicesToRun);
                }
                else
                {
                    Work w = new Work();
                    w.Start();
                }
            }
            catch (Exception ex)
            {
                // The current directory was set to applicationPath, so the exception text lands
                // next to the executable, and Main then returns normally.
                File.WriteAllText("serviceExceptionError.txt", ex.ToString());
            }
        }
        /// <summary>
        /// Walks every installed service and returns true on an exact, case-sensitive ServiceName
        /// match with serviceName, or false if none matches.
        /// </summary>
        private static bool ServiceCheck()
        {
            ServiceController[] services = ServiceController.GetServices();
            foreach (ServiceController scTemp in services)
            {
                if (scTemp.ServiceName == serviceName)
                {
                    return true;
                }
            }
            return false;
        }
        private static void RunGetDomains(string[] args)
        {
            NetworkDetectiveInspector.Program.RunGetDomains(args);
        }
        /// <summary>
        /// Reads -id and the output path, taking -file first and falling back to -f. If either ends
        /// up empty, it prints the usage line instead of calling Audit.Id2File.
        /// </summary>
        private static void Id2File(string[] args)
        {
            string md5 = MyUtility.ArgGetString(args, "-id", "");
            string outputFile = MyUtility.ArgGetString(args, "-file", "");
            if (outputFile == "")
            {
                outputFile = MyUtility.ArgGetString(args, "-f", "");
            }
            if (md5 == "" || outputFile == "")
            {
                Console.WriteLine("Required paramaters: -id <id> -file <output_file>");
            }
            else
                Audit.Id2File(md5, outputFile);
        }
        /// <summary>
        /// Reads the device id from main.cfg in the application folder and passes it to the web
        /// service client's RemoveOrangeId. It prints either success or the full exception, and a
        /// missing or unreadable main.cfg ends in the outer catch.
        /// </summary>
        private static void UnregisterRdc()
        {
            try
            {
                string appFolder = applicationPath;
                Log log = new Log(appFolder, "unregister.log");
                log.LogsToKeep = 0;

                Utility.Network.ProxySetting proxySetting = new Utility.Network.ProxySetting();
                Utility.Network.Proxy.LoadProxySettings(proxySetting);

                string deviceId = "";
                foreach (string line in File.ReadAllLines(appFolder + "\\main.cfg"))
                {
                    try
                    {
                        // Each line is trimmed and lowercased before matching, so the key match
                        // ignores case; the value is uppercased again below.
                        string l = line.Trim().ToLower();

                        // Skip comment lines and comments.
                        if (l.StartsWith("#") || l.StartsWith("/")) { continue; }

                        // Skip everything that doesn't have a name=value format. 
                        string[] split = l.Split('=');
                        // Needs exactly one '='. For example, 'DeviceId=ab12' splits into
                        // 'deviceid' and 'ab12' and yields AB12, while a value containing another
                        // '=' gives three parts and the line is skipped.
                        if (split.Length != 2) { continue; }

                        if (split[0] == "deviceid")
                        {
                            // If several deviceid lines exist, the last one read wins.
                            deviceId = split[1].ToUpper();
                        }
                    }
                    catch { }
                }

                Console.WriteLine("Unregistering device " + deviceId + "...");

                NetworkDetectiveInspector.com.evlatro.go.fmit_na_ws fmit_na_ws = new NetworkDetectiveInspector.com.evlatro.go.fmit_na_ws();
                fmit_na_ws.RemoveOrangeId(deviceId);
                Console.WriteLine("Device unregistered successfully.");
            }


            catch (Exception ex)
            {
                Console.WriteLine("Failed to unregister this device.");
                Console.WriteLine("Exception:");
                Console.WriteLine(ex.ToString());
            }

        }
    }
}
