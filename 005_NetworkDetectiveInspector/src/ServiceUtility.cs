/*
 * Installs, removes and controls a Windows service. ServiceInstaller calls the Win32 service
 * control manager directly through advapi32: InstallService opens the manager, creates an
 * own-process service and optionally starts it, and UnInstallService opens the service with delete
 * access and deletes it. ServiceUtility wraps ServiceController for start, stop, restart and
 * status with timeouts, and reads or writes the service's Start value in the registry to enable or
 * disable it. Most methods report failure through a bool, an error-message string or a fallback
 * value instead of throwing.
 */
using System;
using System.ServiceProcess;
using Microsoft.Win32;

namespace NetworkDetectiveInspector
{
    public class ServiceInstaller
    {

        /// <summary>
        /// Handles from these calls are IntPtr values where zero means failure, which is what every
        /// ToInt64 comparison with 0 below tests.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.dll")]
        private static extern IntPtr OpenSCManager(string lpMachineName, string lpSCDB, int scParameter);
        [System.Runtime.InteropServices.DllImport("Advapi32.dll")]
        private static extern IntPtr CreateService(IntPtr SC_HANDLE, string lpSvcName, string lpDisplayName,
        int dwDesiredAccess, int dwServiceType, int dwStartType, int dwErrorControl, string lpPathName,
        string lpLoadOrderGroup, int lpdwTagId, string lpDependencies, string lpServiceStartName, string lpPassword);

        [System.Runtime.InteropServices.DllImport("advapi32.dll")]
        private static extern void CloseServiceHandle(IntPtr SCHANDLE);
        [System.Runtime.InteropServices.DllImport("advapi32.dll")]
        private static extern int StartService(IntPtr SVHANDLE, int dwNumServiceArgs, string lpServiceArgVectors);

        [System.Runtime.InteropServices.DllImport("advapi32.dll", SetLastError = true)]
        private static extern IntPtr OpenService(IntPtr SCHANDLE, string lpSvcName, int dwNumServiceArgs);
        [System.Runtime.InteropServices.DllImport("advapi32.dll")]
        private static extern int DeleteService(IntPtr SVHANDLE);

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern int GetLastError();
        [System.Runtime.InteropServices.DllImport("Kernel32")]
        private extern static Boolean CloseHandle(IntPtr handle);

        /// <summary>
        /// Returns false when the manager can't be opened, the service can't be created, or
        /// startNow is set and the start fails; otherwise it returns true. autoStart selects auto
        /// start over demand start.
        /// </summary>
        public static bool InstallService(string svcPath, string svcName, string svcDispName, bool autoStart, bool startNow)
        {
            // ServiceType
            int SERVICE_WIN32_OWN_PROCESS = 0x00000010;
            // ServicesStartType
            int SERVICE_AUTO_START = 0x00000002;
            int SERVICE_DEMAND_START = 0x00000003;
            // ServiceErrorControl
            int SERVICE_ERROR_NORMAL = 0x00000001;

            int STANDARD_RIGHTS_REQUIRED = 0xF0000;
            // Service Control Manager object specific access types
            int SC_MANAGER_CONNECT = 0x00001;
            int SC_MANAGER_CREATE_SERVICE = 0x00002;
            int SC_MANAGER_ENUMERATE_SERVICE = 0x00004;
            int SC_MANAGER_LOCK = 0x00008;
            int SC_MANAGER_QUERY_LOCK_STATUS = 0x00010;
            int SC_MANAGER_MODIFY_BOOT_CONFIG = 0x00020;
            // Service object specific access types
            int SERVICE_PAUSE_CONTINUE = 0x00040;
            int SERVICE_INTERROGATE = 0x00080;
            int SERVICE_USER_DEFINED_CONTROL = 0x00100;
            // Combined access mask requested on the new service handle, so the same handle can
            // then be passed to StartService.
            int SC_MANAGER_ALL_ACCESS = STANDARD_RIGHTS_REQUIRED | SC_MANAGER_CONNECT | SC_MANAGER_CREATE_SERVICE |
            SC_MANAGER_ENUMERATE_SERVICE | SC_MANAGER_LOCK | SC_MANAGER_QUERY_LOCK_STATUS | SC_MANAGER_MODIFY_BOOT_CONFIG |
            SERVICE_PAUSE_CONTINUE | SERVICE_INTERROGATE | SERVICE_USER_DEFINED_CONTROL;

            try
            {
                int intAutoStart = SERVICE_AUTO_START;
                if (autoStart == false) intAutoStart = SERVICE_DEMAND_START;

                // Only create-service access is requested, which is what CreateService needs from
                // the manager handle.
                IntPtr sc_handle = OpenSCManager(null, null, SC_MANAGER_CREATE_SERVICE);

                if (sc_handle.ToInt64() != 0)
                {

                    // The null account and password make the service run as LocalSystem; the load
                    // order group, tag and dependencies are left empty.
                    IntPtr sv_handle = CreateService(sc_handle, svcName, svcDispName, SC_MANAGER_ALL_ACCESS, SERVICE_WIN32_OWN_PROCESS, intAutoStart, SERVICE_ERROR_NORMAL, svcPath, null, 0, null, null, null);

                    if (sv_handle.ToInt64() == 0)
                    {
                        CloseServiceHandle(sc_handle);
                        return false;
                    }
                    else
                    {

                        //now trying to start the service
                        if (startNow)
                        {
                            // StartService returns nonzero on success; with no arguments, the
                            // service receives an empty argument list.
                            int i = StartService(sv_handle, 0, null);
                            // If the value i is 0, then service can't be started.
                            if (i == 0)
                            {
                                return false;
                            }
                            else
                            {
                                CloseServiceHandle(sc_handle);
                                CloseServiceHandle(sv_handle);
                                return true;
                            }
                        }
                        else
                        {
                            CloseServiceHandle(sc_handle);
                            CloseServiceHandle(sv_handle);
                            return true;
                        }
                    }
                }
                else return false;
            }
            catch (Exception e)
            {
                // Our code that creates the service threw an exception,
                // because we didn't have Administrative privileges for instance.
                throw e;
            }
        }

        /// <summary>
        /// Returns true only when both handles open and DeleteService reports success. The manager
        /// is opened with generic write access and the service with the DELETE right.
        /// </summary>
        public static bool UnInstallService(string svcName)
        {
            int GENERIC_WRITE = 0x40000000;
            IntPtr sc_hndl = OpenSCManager(null, null, GENERIC_WRITE);

            if (sc_hndl.ToInt64() != 0)
            {
                int DELETE = 0x10000;

                IntPtr svc_hndl = OpenService(sc_hndl, svcName, DELETE);

                if (svc_hndl.ToInt64() != 0)
                {

                    // DeleteService marks the service for deletion; the entry goes away once the
                    // service is stopped and its handles are closed, which the calls below do.
                    int i = DeleteService(svc_hndl);

                    if (i != 0)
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

    public static class ServiceUtility
    {
        /// <summary>
        /// Returns an empty string on success, or the exception message when starting fails or
        /// Running isn't reached within the timeout.
        /// </summary>
        public static string ServiceStart(string serviceName, int timeoutMilliseconds)
        {
            ServiceController service = new ServiceController(serviceName);
            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "";
        }

        /// <summary>
        /// Same contract as ServiceStart, but it waits for Stopped.
        /// </summary>
        public static string ServiceStop(string serviceName, int timeoutMilliseconds)
        {
            ServiceController service = new ServiceController(serviceName);
            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "";
        }

        /// <summary>
        /// Stop and start share one timeout budget. With 10000 ms, if stopping takes 3200 ms, the
        /// start wait gets 10000 - 3200 = 6800 ms. Failures at any step are swallowed, and nothing
        /// is returned.
        /// </summary>
        public static void ServiceRestart(string serviceName, int timeoutMilliseconds)
        {
            ServiceController service = new ServiceController(serviceName);
            try
            {
                int millisec1 = Environment.TickCount;
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);

                // count the rest of the timeout
                int millisec2 = Environment.TickCount;
                timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds - (millisec2 - millisec1));

                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Maps the controller status to display text. It gives "unknown" when no branch matches,
        /// and an empty string when reading the status throws, such as for a service that isn't
        /// installed.
        /// </summary>
        public static string ServiceStatus(string serviceName)
        {
            string result = "unknown";

            try
            {
                ServiceController service = new ServiceController(serviceName);
                if (service.Status == ServiceControllerStatus.ContinuePending) result = "Continue Pending";
                else if (service.Status == ServiceControllerStatus.Paused) result = "Paused";
                else if (service.Status == ServiceControllerStatus.PausePending) result = "Pause Pending";
                else if (service.Status == ServiceControllerStatus.Running) result = "Running";
                else if (service.Status == ServiceControllerStatus.StartPending) result = "Start Pending";
                else if (service.Status == ServiceControllerStatus.Stopped) result = "Stopped";
                else if (service.Status == ServiceControllerStatus.StopPending) result = "Stop Pending";
            }
            catch { result = ""; }

            return result;
        }

        /// <summary>
        /// Writes the Start value under the service's registry key: Automatic when enabled and
        /// Disabled otherwise, so enabled false stores 4. This needs write access to HKLM. A
        /// missing key makes SetValue fail on null and the message is returned; an empty result
        /// means success.
        /// </summary>
        public static string EnableService(string serviceName, bool enabled)
        {
            string result = "";
            try
            {
                int startType = (int)ServiceStartMode.Automatic;
                if (!enabled) startType = (int)ServiceStartMode.Disabled;
                RegistryKey cameraService = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + serviceName, true);
                cameraService.SetValue("Start", startType);
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// True only when the Start value equals Disabled. A missing key, a missing or non-integer
        /// value, or a failure to open the key for writing all give false.
        /// </summary>
        public static bool ServiceIsDisabled(string serviceName)
        {
            try
            {
                RegistryKey cameraService = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + serviceName, true);
                if (cameraService == null) return false;
                object verObject = cameraService.GetValue("Start");
                int result = (int)verObject;
                if (result == (int)ServiceStartMode.Disabled) return true;
            }
            catch { }

            return false;
        }



    }
}
