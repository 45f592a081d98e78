/*
 * Entry point that either performs one administrative command against the Windows service and
 * exits, or runs the update loop in Work. Switches are found by substring search over the whole
 * command line in a fixed order, so the first match wins; for example, a command line holding both
 * -start and -status only starts the service. When the service control manager launches the
 * process, MyService runs Work.Start on its own thread; from a console, Work.Start runs on the
 * main thread. Any exception escaping Main is written to serviceExceptionError.txt in the
 * application folder, which each launch deletes first.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.ServiceProcess;
using System.Threading;
using Utility;

namespace NetworkGlueUpdater
{
    class Program
    {
        /// <summary>
        /// Used as the executable's file name when building the service binary path at install.
        /// </summary>
        static string applicationName = AppDomain.CurrentDomain.FriendlyName;
        /// <summary>
        /// Serves as service name and display name, and is the key that ServiceCheck and every
        /// ServiceController lookup compare against.
        /// </summary>
        static string applicationTitle = "Network Glue Updater";
        /// <summary>
        /// Folder of the entry assembly; Work builds its log and manual-update paths from it.
        /// </summary>
        public static string applicationPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

        static void Main(string[] args)
        {
            // Relative file names here and in Work resolve against the application folder only
            // because of this call; a service would otherwise start in another working directory.
            Directory.SetCurrentDirectory(applicationPath);

            try
            {
                // Deleting the previous error file means it only ever describes the latest failed
                // launch.
                if (File.Exists("serviceExceptionError.txt"))
                {
                    MyUtility.FileDelete("serviceExceptionError.txt");
                }

                if (Environment.CommandLine.Contains("-v"))
                {
                    Console.WriteLine(NetworkDetectiveInspector.Version.version);
                    Environment.Exit(0);
                }

                if (Environment.CommandLine.Contains("-install"))
                {
                    if (ServiceCheck() == false)
                    {
                        // The path is quoted so a folder with spaces still forms one command; the
                        // service is set to start automatically at boot but is not started now.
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
                        // A running service is asked to stop before deletion; Stop does not wait
                        // here for the Stopped state.
                        var sc = new ServiceController(applicationTitle);

                        if (sc.Status == ServiceControllerStatus.Running)
                            sc.Stop();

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
                        // Each control command gives the service up to 10000 ms to reach the
                        // target state.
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
                        string status = ServiceUtility.ServiceStatus(applicationTitle);
                        Console.WriteLine(status);
                    }

                    Environment.Exit(0);
                }
                
                if (Environment.CommandLine.Contains("-encrypt"))
                {
                    // The value comes from args through MyUtility with an empty default; the
                    // result is printed and the process exits.
                    string toEncrypt = MyUtility.ArgGetString(args, "-encrypt", "");
                    string encrypted = EncryptionUtil.Encrypt(toEncrypt);
                    Console.WriteLine(encrypted);
                    Environment.Exit(0);
                }
                
                if (Environment.CommandLine.Contains("-decrypt"))
                {
                    // Any decryption failure is swallowed, so bad input prints nothing and still
                    // exits normally.
                    try
                    {
                        string toDecrypt = MyUtility.ArgGetString(args, "-decrypt", "");
                        string decrypted = EncryptionUtil.Decrypt(toDecrypt);
                        Console.WriteLine(decrypted);
                    }
                    catch {}

                    Environment.Exit(0);
                }

                // UserInteractive is false when the service control manager started the process,
                // so this branch hands control to ServiceBase.Run.
                if (Environment.UserInteractive == false)
                {
                    MyUtility.SetServiceRecoveryOptions(applicationTitle);
                    ServiceBase[] ServicesToRun = new ServiceBase[] { new MyService() };
                    ServiceBase.Run(ServicesToRun);
                }
                else
                {
                    // In console mode, Start loops on this thread until its running flag is
                    // cleared.
                    Work w = new Work();
                    w.Start();
                }
            }
            catch (Exception e)
            {
                File.WriteAllText("serviceExceptionError.txt", e.ToString());
            }
        }

        /// <summary>
        /// Scans every installed service and reports whether one has exactly applicationTitle as
        /// its ServiceName; the comparison is case-sensitive.
        /// </summary>
        private static bool ServiceCheck()
        {
            ServiceController[] scServices;
            scServices = ServiceController.GetServices();

            foreach (ServiceController scTemp in scServices)
            {
                if (scTemp.ServiceName == applicationTitle)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Bridges the service control manager to a single Work instance held in static fields.
    /// </summary>
    public class MyService : ServiceBase
    {
        private static Thread _startupThread;
        private static Work w;

        bool m_bIsService = false;
        protected bool IsService
        {
            get { return m_bIsService; }
            set { m_bIsService = value; }
        }

        /// <summary>
        /// OnStart must return promptly, so the endless loop in Work.Start runs on a new foreground
        /// thread.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            w = new Work();
            _startupThread = new Thread(new ThreadStart(w.Start));
            _startupThread.Start();
        }

        protected override void OnStop()
        {
           try
           {
               // Stop closes the log and clears the flag, but the loop ends only when it next
               // reaches its top, which can be minutes later during download retries. Errors are
               // ignored so OnStop always returns.
               w.Stop();
           }
           catch{}
        }
    }
}
