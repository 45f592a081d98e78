using NetworkDetectiveInspector.RobotParameters;
using NetworkDetectiveInspector.Tools;
using Utility;
using Registry = Microsoft.Win32.RegistryHive;
using Fmit = NetworkDetectiveInspector.com.evlatro.go.fmit_na_ws;
using CmdParam = NetworkDetectiveInspector.com.evlatro.go.CommandParameter;
using System;

namespace NetworkDetectiveInspector.Threads.Monitor
{
    /// <summary>
    /// Reads the remote-management DeviceID from the local machine registry and forwards it to the
    /// server as a robot parameter.
    /// </summary>
    internal static class MonitorDrmmHelper
    {
        private const string CentraStageRegistryPath = @"SOFTWARE\CentraStage";
        private const string DeviceIdValueName = @"DeviceID";
        private const string DrmmDeviceIdParameterName = "DRMM_DeviceID";

        internal static string GetDRMMDeviceId(out string error)
        {
            error = null;

            try
            {
                var drmmDeviceId = WindowsRegistryHelper.GetRegistryValue<string>(Registry.LocalMachine, CentraStageRegistryPath, DeviceIdValueName);
                // A blank or whitespace value leaves error null and falls through to string.Empty,
                // so callers get neither an ID nor an error.
                if (!string.IsNullOrWhiteSpace(drmmDeviceId))
                {
                    return drmmDeviceId;
                }
            }
            catch(InvalidOperationException)
            {
                // InvalidOperationException is reported as not found. Any other exception carries
                // its own message.
                error = "DRMM DeviceID not found.";
            }
            catch (Exception e)
            {
                error = "Error getting DRMM DeviceID: " + e.Message;
            }
            return string.Empty;
        }


        /// <summary>
        /// Retrieves the DRMM DeviceID registry value and sends it to the server to Robot Parameters (SetParameters) to store it as a Custom Field.
        /// </summary>
        /// <param name="log"> The Log Object to log messages with.</param>
        /// <param name="deviceId"> The Device ID of the SNA Appliance looking for DRMM Device ID info.</param>
        /// <param name="fmitWs"> The retieved Web Service Object.</param>
        /// <exception cref="ArgumentNullException"></exception>
        internal static void GetDRMMDeviceIdAndSendToParameters(Utility.Log log, string deviceId, Fmit fmitWs)
        {
            if(log == null){ throw new ArgumentNullException(nameof(log)); }
            if(fmitWs == null){ throw new ArgumentNullException(nameof(fmitWs)); }

            // Only a null error leads to sending, so a blank ID with no error is still logged and
            // sent as an empty value.
            var drmmDeviceId = GetDRMMDeviceId(out var error);
            if (error != null)
            {
                log.Write($@"DRMM Device: {error}");
            }
            else
            {
                log.Write($@"DRMM Device: {drmmDeviceId}");
                try
                {
                    RobotParametersHelper.SendParameterToRobotParameters(
                        deviceId, fmitWs, new CmdParam{Name = DrmmDeviceIdParameterName, Value = drmmDeviceId}
                        );
                }
                catch (Exception e)
                {
                    // Send failures are logged and not rethrown, so the caller's flow continues.
                    log.Write("Error sending DRMM DeviceID to Robot Parameters: " + e.Message);
                }
            }
        }
    }
}
