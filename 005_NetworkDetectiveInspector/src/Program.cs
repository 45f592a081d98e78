/*
 * Entry point that either performs a one-shot command-line action or runs the long-lived Work
 * loop. Main checks the command line for each switch in a fixed order, and the first match runs
 * and exits. With no match, it applies the device, registration and farm overrides to Work, then
 * runs Work inside a Windows service when not interactive, or directly on the console thread
 * otherwise. MyService is the ServiceBase wrapper that runs Work on its own thread. Any exception
 * escaping Main is written to serviceExceptionError.txt beside the executable.
 */
using System;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using Utility;

namespace NetworkDetectiveInspector
{
    public class Program
    {
        /// <summary>
        /// Executable file name, combined with applicationPath to form the service's binary path on
        /// -install.
        /// </summary>
        static string applicationName = AppDomain.CurrentDomain.FriendlyName;
        public static string applicationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// Used as both the service name and the display name, and it is the name every service
        /// lookup here matches on.
        /// </summary>
        static string applicationTitle = "Network Detective Inspector";
        static void Main(string[] args)
        {
            // Makes relative paths such as serviceExceptionError.txt resolve next to the
            // executable, since a service process does not start in its own folder.
            Directory.SetCurrentDirectory(applicationPath);

            string processName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;

            try
            {
                // Deleting the previous error file at startup means the file only ever shows a
                // failure from the latest run.
                if (File.Exists("serviceExceptionError.txt"))
                {
                    MyUtility.FileDelete("serviceExceptionError.txt");
                }
                // Switches are substring tests on the whole command line, not on args, so the
                // first matching check in this order wins. For example, a command line containing
                // both -install and -start only installs.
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
                    // Installs with auto start but without starting now, then sets recovery
                    // options. The binary path is quoted so a folder containing spaces still
                    // works.
                    if (ServiceCheck() == false)
                    {
                        ServiceInstaller.InstallService("\"" + applicationPath + "\\" + applicationName + "\"", applicationTitle, applicationTitle, true, false);
                        MyUtility.SetServiceRecoveryOptions(applicationTitle);
                        Console.WriteLine("Service installed successfully.");
                    }
                    else
                    {
                        Console.WriteLine("Service already installed.");
                    }
                    Environment.Exit(0);
                }
                if (Environment.CommandLine.Contains("-remove") || Environment.CommandLine.Contains("-uninstall"))
                {
                    if (ServiceCheck() == true)
                    {
                        ServiceController sc = new ServiceController(applicationTitle);
                        // A running service is asked to stop first; the stop is requested but not
                        // waited for before the uninstall call.
                        if (sc.Status == ServiceControllerStatus.Running) sc.Stop();
                        ServiceInstaller.UnInstallService(applicationTitle);
                        Console.WriteLine("Service removed successfully.");
                    }
                    else
                    {
                        Console.WriteLine("Service already removed.");
                    }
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
                        // Start, stop and restart each wait up to 10,000 ms for the target state.
                        ServiceUtility.ServiceStart(applicationTitle, 10000);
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
                        ServiceUtility.ServiceStop(applicationTitle, 10000);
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
                        ServiceUtility.ServiceRestart(applicationTitle, 10000);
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
                        string result = ServiceUtility.ServiceStatus(applicationTitle);
                        Console.WriteLine(result);
                    }
                    Environment.Exit(0);
                }
                if (Environment.CommandLine.Contains("-testproxy"))
                {
                    Utility.Network.Proxy.TestProxy(args);
                    Environment.Exit(0);
                }


                // Overrides are read only on the main run paths, after every one-shot switch has
                // had its chance to exit. Absent options give empty strings and false.
                Work.deviceIdOverride = MyUtility.ArgGetString(args, "-deviceid", "");
                Work.registrationCodeOverride = MyUtility.ArgGetString(args, "-regcode", "");
                Work.forFarmOverride = MyUtility.ArgHave(args, "-forfarm");

                // When started by the service control manager there is no interactive session, so
                // the process hands itself to ServiceBase.Run. From a console, Work.Start runs on
                // this thread instead.
                if (!Environment.UserInteractive)
                {
                    MyUtility.SetServiceRecoveryOptions(applicationTitle);
                    ServiceBase[] ServicesToRun;
                    ServicesToRun = new ServiceBase[] { new MyService() };
                    ServiceBase.Run(ServicesToRun);
                }
                else
                {
                    Work work = new Work();
                    work.Start();
                }
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, replaces any existing file
                // content.
                File.WriteAllText("serviceExceptionError.txt", ex.ToString());
            }
        }

        /// <summary>
        /// Exact, case-sensitive match of applicationTitle against the name of every installed
        /// service.
        /// </summary>
        private static bool ServiceCheck()
        {
            ServiceController[] services = ServiceController.GetServices();
            foreach (ServiceController service in services)
            {
                if (service.ServiceName == applicationTitle)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads -u, -p and -d, then prints each domain followed by its OUs indented three spaces.
        /// Errors print only the exception message.
        /// </summary>
        public static void RunGetDomains(string[] args)
        {

            string username = MyUtility.ArgGetString(args, "-u", "");
            string password = MyUtility.ArgGetString(args, "-p", "");
            string host = MyUtility.ArgGetString(args, "-d", "");

            try
            {
                foreach (Utility.DomainController.DcDomain domain in Utility.DomainController.DcUtilities.GetDomainsAndOus(username, password, host, false, true))
                {
                    Console.WriteLine(domain.domainName);
                    foreach (string ou in domain.ouList)
                        Console.WriteLine("   " + ou);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// -file takes precedence over -f. Both an id and a file name are required before
        /// Audit.Id2File runs.
        /// </summary>
        private static void Id2File(string[] args)
        {

            string id = MyUtility.ArgGetString(args, "-id", "");
            string filename = MyUtility.ArgGetString(args, "-file", "");
            if (filename == "")
            {
                filename = MyUtility.ArgGetString(args, "-f", "");
            }

            if (id == "" || filename == "")
            {
                Console.WriteLine("Required paramaters: -id <id> -file <output_file>");
            }
            else
                Audit.Id2File(id, filename);

        }
    }


    /// <summary>
    /// Service wrapper whose OnStart launches Work on a new thread, so OnStart can return to the
    /// service control manager while Work keeps running.
    /// </summary>
    public class MyService : ServiceBase
    {

        Work w;

        private bool m_bIsService;
        protected bool IsService
        {
            get
            {
                return m_bIsService;
            }
            set
            {
                m_bIsService = value;
            }
        }

        protected override void OnStart(string[] args)
        {
            w = new Work();
            System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(w.Start));
            t.Start();
            base.OnStart(args);
        }

        protected override void OnStop()
        {
            try
            {
                // Exceptions from Stop, including w being null if OnStart never ran, are swallowed
                // so base.OnStop still runs.
                w.Stop();
            }
            catch { }
            base.OnStop();
        }


    }




}
