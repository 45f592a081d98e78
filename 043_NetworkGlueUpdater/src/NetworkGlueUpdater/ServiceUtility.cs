/*
 * Wrappers around ServiceController and the service's registry key. ServiceStart and ServiceStop
 * return an empty string on success or the exception message on failure, including when the wait
 * for the target state times out; ServiceRestart reports nothing. ServiceStatus turns the status
 * into text. EnableService and ServiceIsDisabled write or read the Start value under
 * HKLM\SYSTEM\CurrentControlSet\Services\<name>.
 */
using System;

using System.ServiceProcess;
using Microsoft.Win32;

namespace NetworkGlueUpdater
{
    public static class ServiceUtility
    {
        public static string ServiceStart(string serviceName, int timeoutMilliseconds)
        {
            ServiceController service = new ServiceController(serviceName);

            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                service.Start();
                // WaitForStatus throws when the timeout passes before the state is reached, and
                // that lands in the catch below.
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch (Exception e)
            {
                return e.Message;
            }

            return "";
        }

        public static string ServiceStop(string serviceName, int timeoutMilliseconds)
        {
            ServiceController service = new ServiceController(serviceName);

            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            }
            catch (Exception e)
            {
                return e.Message;
            }

            return "";
        }

        public static void ServiceRestart(string serviceName, int timeoutMilliseconds)
        {
            ServiceController service = new ServiceController(serviceName);

            try
            {
                // Stop and start share one timeout budget, measured with TickCount.
                int millisec1 = Environment.TickCount;
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);

                // count the rest of the timeout
                int millisec2 = Environment.TickCount;
                // Worked example: with 10000 ms and a stop taking 3500 ms, the start gets 6500 ms.
                // Unchecked int subtraction keeps the elapsed time right even if TickCount wraps
                // between the two reads.
                timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds - (millisec2 - millisec1));

                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch
            {
            }
        }

        public static string ServiceStatus(string serviceName)
        {
            // The result is one of the status texts, "unknown" if no branch matched, or an empty
            // string when the service cannot be queried, for example because it does not exist.
            string status = "unknown";

            try
            {
                ServiceController service = new ServiceController(serviceName);
                if (service.Status == ServiceControllerStatus.ContinuePending)
                    status = "Continue Pending";
                else if (service.Status == ServiceControllerStatus.Paused)
                    status = "Paused";
                else if (service.Status == ServiceControllerStatus.PausePending)
                    status = "Pause Pending";
                else if (service.Status == ServiceControllerStatus.Running)
                    status = "Running";
                else if (service.Status == ServiceControllerStatus.StartPending)
                    status = "Start Pending";
                else if (service.Status == ServiceControllerStatus.Stopped)
                    status = "Stopped";
                else if (service.Status == ServiceControllerStatus.StopPending)
                    status = "Stop Pending";
            }
            catch
            {
                status = "";
            }

            return status;
        }


        public static string EnableService(string serviceName, bool enabled)
        {
            string result = "";
            try
            {
                // These are Windows Start values: 2 is automatic and 4 is disabled; manual (3) is
                // never written here.
                int startValue = 0x02;
                if (enabled == false)
                    startValue = 0x04;

                RegistryKey startKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\" + serviceName, true);
                // If the service key is missing, OpenSubKey returns null, this call throws, and
                // the message is returned instead.
                startKey.SetValue("Start", startValue);
            }
            catch(Exception e)
            {
                result = e.Message;
            }
            return result;
        }

        public static bool ServiceIsDisabled(string serviceName)
        {
            try
            {
                RegistryKey startKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\" + serviceName, true);
                if (startKey == null)
                    return false;

                object rawStart = startKey.GetValue("Start");
                // A missing or non-integer Start value makes this cast throw, which yields false.
                int start = (int)rawStart;
                if (start == 0x04)
                    return true;
            }
            catch{}

            return false;
        }
    }
}
