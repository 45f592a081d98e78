/*
 * Chooses between managing the NDSU Windows service from the command line and running the update
 * worker. Main makes the executable's folder the working directory, clears the last error file,
 * then tests the command line for management switches in a fixed order; each prints a result and
 * exits. Otherwise it reads -deviceid and either hands a MyService to the service control manager,
 * which runs Work on its own thread, or runs Work directly in an interactive session.
 * ServiceInstaller creates and deletes the service through advapi32, and ServiceUtility drives it
 * through ServiceController and its registry key.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.ServiceProcess;

using Utility;

namespace NetworkDetectiveServiceUpdater
{
    class Program
    {
        /// <summary>
        /// Used as the executable file name when the install switch builds the service binary path.
        /// </summary>
        private static string applicationName = AppDomain.CurrentDomain.FriendlyName;
        /// <summary>
        /// Folder of the entry executable; Main makes it the working directory, and Work builds its
        /// log and manual-update paths from it.
        /// </summary>
        public static string applicationPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

        private static string serviceDisplayName = "Network Detective Service Updater";
        /// <summary>
        /// Every management switch and ServiceCheck look the service up by this short name, not by
        /// the display name.
        /// </summary>
        private static string serviceName = "NDSU";

        /// <summary>
        /// Set in Main from the -deviceid argument, with empty as the fallback, before any worker
        /// starts.
        /// </summary>
        public static string deviceIdOverride = "";

        static void Main(string[] args)
        {
            // Relative paths used here and in Work (error file, update bundle, ..\bin markers)
            // must resolve against the executable's folder, not the directory the process was
            // started in.
            Directory.SetCurrentDirectory(applicationPath);

            string curProc = Process.GetCurrentProcess().ProcessName;

            try
            {
                //2022.11.03.01 - added delete of error file at beginning
                if (File.Exists("serviceExceptionError.txt"))
                {
                    // Removed on each start so the file only ever holds the exception from the
                    // latest run.
                    MyUtility.FileDelete("serviceExceptionError.txt");
                }

                // Each switch test is a substring search over the whole command line, including
                // the executable path, so the order of these checks decides which one wins; every
                // management branch ends the process with exit code 0.
                if (Environment.CommandLine.Contains("-v"))
                {
                    Console.WriteLine(NetworkDetectiveInspector.Version.version);
                    Environment.Exit(0);
                }
                
                if (Environment.CommandLine.Contains("-install"))
                {
                    // Installs only when no service with this name exists yet; the binary path is
                    // wrapped in quotes so a folder containing spaces stays one argument.
                    if (!ServiceCheck())
                    {
                        // Registered to start automatically with Windows but not started now
                        // (autoStart true, startNow false).
                        ServiceInstaller.InstallService("\"" + applicationPath + "\\" + applicationName + "\"", serviceName, serviceDisplayName, true, false);
                        MyUtility.SetServiceRecoveryOptions(serviceName);
                        Console.WriteLine("Service installed successfully.");
                    } else
                    {
                        Console.WriteLine("Service already installed.");
                    }
                    Environment.Exit(0);
                }
                if (Environment.CommandLine.Contains("-remove") || Environment.CommandLine.Contains("-uninstall"))
                {
                    if (ServiceCheck())
                    {
                        ServiceController sc = new ServiceController(serviceName);
                        // Stop is only requested for a running service and is not waited for
                        // before the delete call.
                        if (sc.Status == ServiceControllerStatus.Running) sc.Stop();
                        ServiceInstaller.UnInstallService(serviceName);
                        Console.WriteLine("Service removed successfully.");
                    } else
                    {
                        Console.WriteLine("Service already removed.");
                    }
                    Environment.Exit(0);
                }
                if (Environment.CommandLine.Contains("-start"))
                {
                    if (!ServiceCheck())
                    {
                        Console.WriteLine("Service is not installed.");
                    }
                    else
                    {
                        // Each control call waits up to 10 seconds; ServiceUtility turns failures
                        // into returned text instead of throwing.
                        ServiceUtility.ServiceStart(serviceName, 10000);
                        Console.WriteLine("Service started.");
                    }
                    Environment.Exit(0);
                }
                if (Environment.CommandLine.Contains("-stop"))
                {
                    if (!ServiceCheck())
                    {
                        Console.WriteLine("Service is not installed.");
                    } else
                    {
                        ServiceUtility.ServiceStop(serviceName, 10000);
                        Console.WriteLine("Service stopped.");
                    }
                    Environment.Exit(0);
                }
                if (Environment.CommandLine.Contains("-restart"))
                {
                    if (!ServiceCheck())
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
                    if (!ServiceCheck())
                    {
                        Console.WriteLine("Service is not installed.");
                    }
                    else
                    {
                        // Prints the status label, or an empty line when the service could not be
                        // queried.
                        string status = ServiceUtility.ServiceStatus(serviceName);
                        Console.WriteLine(status);
                    }
                    Environment.Exit(0);
                }

                deviceIdOverride = MyUtility.ArgGetString(args, "-deviceid", "");

                // UserInteractive is false when the service control manager launched the process,
                // so that branch runs as a service; from a console the worker loop runs on this
                // thread and blocks until the process ends.
                if (!Environment.UserInteractive)
                {
                    // Recovery options are reapplied at every service launch, not only at install
                    // time.
                    MyUtility.SetServiceRecoveryOptions(serviceName);
                    ServiceBase[] ServicesToRun = new ServiceBase[] { new MyService() };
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
                // Written to the current directory, which is the executable folder once the first
                // line of Main has run.
                File.WriteAllText("serviceExceptionError.txt", ex.ToString());
            }
        }

        /// <summary>
        /// Exact, case-sensitive match of the service name against every installed service; each
        /// management switch calls it before acting.
        /// </summary>
        private static bool ServiceCheck()
        {
            ServiceController[] services = ServiceController.GetServices();
            foreach (ServiceController service in services)
            {
                if (service.ServiceName == serviceName)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Service wrapper that keeps its one Work instance and thread in static fields.
    /// </summary>
    public class MyService : ServiceBase
    {
        static Thread _startupThread;
        static Work w;

        private bool m_bIsService;
        protected bool IsService
        {
            get { return m_bIsService; }
            set { m_bIsService = value; }
        }

        /// <summary>
        /// OnStart must return promptly, so the endless Work.Start loop runs on a separate thread.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            w = new Work();
            _startupThread = new Thread(w.Start);
            _startupThread.Start();
        }

        /// <summary>
        /// Only asks the loop to end; the thread is not joined, and any exception is swallowed so
        /// the service can still report stopped.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                w.Stop();
            }
            catch { }
        }
    }

    /// <summary>
    /// Thin wrapper over the service control manager's native API; handles come back as IntPtr and
    /// zero means failure.
    /// </summary>
    public class ServiceInstaller
    {
        [DllImport("advapi32.dll")]
        private static extern IntPtr OpenSCManager(string lpMachineName, string lpSCDB, int scParameter);
        [DllImport("Advapi32.dll")]
        private static extern IntPtr CreateService(IntPtr SC_HANDLE, string lpSvcName, string lpDisplayName,
        int dwDesiredAccess, int dwServiceType, int dwStartType, int dwErrorControl, string lpPathName,
        string lpLoadOrderGroup, int lpdwTagId, string lpDependencies, string lpServiceStartName, string lpPassword);
        [DllImport("advapi32.dll")]
        private static extern void CloseServiceHandle(IntPtr SCHANDLE);
        [DllImport("advapi32.dll")]
        private static extern int StartService(IntPtr SVHANDLE, int dwNumServiceArgs, string lpServiceArgVectors);
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern IntPtr OpenService(IntPtr SCHANDLE, string lpSvcName, int dwNumServiceArgs);
        [DllImport("advapi32.dll")]
        private static extern int DeleteService(IntPtr SVHANDLE);
        [DllImport("kernel32.dll")]
        private static extern int GetLastError();
        [DllImport("Kernel32")]
        private static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Opens the service control manager, creates the service and optionally starts it; returns
        /// true only when creation, and a start if one was asked for, succeeded.
        /// </summary>
        public static bool InstallService(string svcPath, string svcName, string svcDispName, bool autoStart, bool startNow)
        {
            int GENERIC_WRITE = 0x2;
            int SERVICE_WIN32_OWN_PROCESS = 0x00000010;
            int SERVICE_DEMAND_START = 0x00000003;
            int SERVICE_ERROR_NORMAL = 0x00000001;
            // STANDARD_RIGHTS_REQUIRED = 0xF0000
            // SERVICE_QUERY_CONFIG = 0x1
            // SERVICE_CHANGE_CONFIG = 0x2
            // SERVICE_QUERY_STATUS = 0x4
            // SERVICE_ENUMERATE_DEPENDENTS = 0x8
            // SERVICE_START = 0x10
            // SERVICE_STOP = 0x20
            // SERVICE_PAUSE_CONTINUE = 0x40
            // SERVICE_INTERROGATE = 0x80
            // SERVICE_USER_DEFINED_CONTROL = 0x100
            int STANDARD_RIGHTS_REQUIRED = 0xF0000;
            int SERVICE_QUERY_CONFIG = 0x1;
            int SERVICE_CHANGE_CONFIG = 0x2;
            int SERVICE_QUERY_STATUS = 0x4;
            int SERVICE_ENUMERATE_DEPENDENTS = 0x8;
            int SERVICE_START = 0x10;
            int SERVICE_STOP = 0x20;
            int SERVICE_PAUSE_CONTINUE = 0x40;
            int SERVICE_INTERROGATE = 0x80;
            int SERVICE_USER_DEFINED_CONTROL = 0x100;
            // Combined value: 0xF0000 | 0x1FF = 0xF01FF, full rights on the new service handle.
            int SERVICE_ALL_ACCESS = (STANDARD_RIGHTS_REQUIRED | SERVICE_QUERY_CONFIG | SERVICE_CHANGE_CONFIG |
            SERVICE_QUERY_STATUS | SERVICE_ENUMERATE_DEPENDENTS | SERVICE_START | SERVICE_STOP |
            SERVICE_PAUSE_CONTINUE | SERVICE_INTERROGATE | SERVICE_USER_DEFINED_CONTROL);
            int SERVICE_AUTO_START = 0x00000002;
            int SERVICE_INTERACTIVE_PROCESS = 0x00000100;
            try
            {
                // autoStart selects start type 2 (automatic); otherwise 3 (manual, on demand).
                int svcFlag = SERVICE_AUTO_START;
                if (!autoStart) svcFlag = SERVICE_DEMAND_START;

                // Access mask 0x2 on the manager is the create-service right, which CreateService
                // needs.
                IntPtr sc_handle = OpenSCManager(null, null, GENERIC_WRITE);

                if (sc_handle.ToInt64() != 0)
                {
                    // Own-process service with normal error control and no load-order group,
                    // dependencies or account name, so it runs under the LocalSystem account.
                    IntPtr sv_handle = CreateService(sc_handle, svcName, svcDispName, SERVICE_ALL_ACCESS, SERVICE_WIN32_OWN_PROCESS,
                    svcFlag, SERVICE_ERROR_NORMAL, svcPath, null, 0, null, null, null);


                    // A zero handle means creation failed, for example because the name is already
                    // registered.
                    if (sv_handle.ToInt64() == 0)
                    {
                        CloseServiceHandle(sc_handle);
                        return false;
                    }
                    else
                    {
                        if (startNow)
                        {
                            //start service if user wants. 
                            int intRet = StartService(sv_handle, 0, null);
                            // StartService returns zero on failure.
                            if (intRet == 0) {
                                return false;
                            }
                        }
                        else
                        {
                            CloseServiceHandle(sc_handle);
                            CloseServiceHandle(sv_handle);
                            return true;
                        }

                        //close all handles properly then return success
                        CloseServiceHandle(sc_handle);
                        CloseServiceHandle(sv_handle);
                        return true;
                    }
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Deletes the named service; returns false if the manager or the service cannot be opened
        /// or the delete call fails.
        /// </summary>
        public static bool UnInstallService(string svcName)
        {
            //GENERIC_WRITE= 0x40000000
            int GENERIC_WRITE = 0x40000000;
            IntPtr sc_hndl = OpenSCManager(null, null, GENERIC_WRITE);
            if (sc_hndl.ToInt64() != 0)
            {
                int DELETE = 0x10000;
                // The third argument is the desired access on the service; DELETE (0x10000) is the
                // only right DeleteService needs.
                IntPtr svc_hndl = OpenService(sc_hndl, svcName, DELETE);
                if (svc_hndl.ToInt64() != 0)
                {
                    int retVal = DeleteService(svc_hndl);
                    if (retVal != 0)
                    {
                        CloseServiceHandle(sc_hndl);
                        CloseServiceHandle(svc_hndl);
                        return true;
                    }
                    else
                    {
                        CloseServiceHandle(sc_hndl);
                        CloseServiceHandle(svc_hndl);
                        return false;
                    }
                }
                else
                    return false;
            }
            else
                return false;
        }
    }

    /// <summary>
    /// Service control through ServiceController and the registry; methods that return a string use
    /// empty for success and the exception message otherwise.
    /// </summary>
    public static class ServiceUtility
    {
        public static string ServiceStart(string serviceName, int timeoutMilliseconds)
        {
            ServiceController svc = new ServiceController(serviceName);
            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                svc.Start();
                // WaitForStatus throws once the timeout passes, and the catch turns that into the
                // returned message.
                svc.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return "";
        }

        public static string ServiceStop(string serviceName, int timeoutMilliseconds)
        {
            ServiceController svc = new ServiceController(serviceName);
            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                // Stop throws if the service is not running, which also comes back as the returned
                // message.
                svc.Stop();
                svc.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            }
            catch(Exception ex)
            {
                return ex.Message;
            }

            return "";
        }

        public static void ServiceRestart(string serviceName, int timeoutMilliseconds)
        {
            ServiceController svc = new ServiceController(serviceName);
            try
            {
                // The start phase only gets what the stop phase left of the budget: with 10000 ms
                // and a stop that took 3200 ms, the start waits up to 6800 ms.
                int millisec1 = Environment.TickCount;
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                // If the service is not running, Stop throws and the empty catch ends the method
                // before Start is reached.
                svc.Stop();
                svc.WaitForStatus(ServiceControllerStatus.Stopped, timeout);

                // count the rest of the timeout
                int millisec2 = Environment.TickCount;
                timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds - (millisec2 - millisec1));

                svc.Start();
                svc.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch (Exception ex)
            {
                
            }
        }

        public static string ServiceStatus(string serviceName)
        {
            string retVal = "unknown";
            try
            {
                ServiceController svc = new ServiceController(serviceName);

                // Each of the seven ServiceControllerStatus values maps to a label; an exception,
                // such as for a service that does not exist, yields an empty string instead.
                if (svc.Status == ServiceControllerStatus.ContinuePending) retVal = "Continue Pending";
                else if (svc.Status == ServiceControllerStatus.Paused) retVal = "Paused";
                else if (svc.Status == ServiceControllerStatus.PausePending) retVal = "Pause Pending";
                else if (svc.Status == ServiceControllerStatus.Running) retVal = "Running";
                else if (svc.Status == ServiceControllerStatus.StartPending) retVal = "Start Pending";
                else if (svc.Status == ServiceControllerStatus.Stopped) retVal = "Stopped";
                else if (svc.Status == ServiceControllerStatus.StopPending) retVal = "Stop Pending";
            }
            catch
            {
                retVal = "";
            }

            return retVal;
        }

        public static string EnableService(string serviceName, bool enabled)
        {
            string result = "";

            try
            {
                // These are the service key's Start values: 2 for automatic, 4 for disabled.
                int startType = 2;// Auto
                if (!enabled) startType = 4; // Disabled

                // OpenSubKey returns null for an unknown service, so SetValue then throws and the
                // catch returns that message; writing under HKLM needs administrator rights.
                RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                    @"SYSTEM\CurrentControlSet\Services\" + serviceName, true);

                key.SetValue("Start", startType);
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }


            return result;
        }

        /// <summary>
        /// Reads the same Start value; a missing key, a missing value or a value that does not cast
        /// to int all give false.
        /// </summary>
        public static bool ServiceIsDisabled(string serviceName)
        {
            try
            {
                RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                    @"SYSTEM\CurrentControlSet\Services\" + serviceName, true);
                if (key == null) return false;
                object startVal = key.GetValue("Start");
                int startType = (int)startVal;

                // Disabled
                if (startType == 4) return true;
            }
            catch { }

            return false;
        }
    }
}
