/*
 * Gathers operating system facts from WMI, the registry and PowerShell into public string fields,
 * and passes CommandParameter values on to the caltero_na_ws service. GetRobotParameterData must
 * run before osVersion, osConfig, osEditionId or psVersion are read; a lookup that throws is
 * logged and leaves its field unchanged, "" on a new instance. The edition and PowerShell lookups
 * sit inside the domain role try block, so an exception from the domain role query skips both. The
 * single-item SendParameterToRobotParameters wraps its parameter in an array and calls the array
 * overload, which validates and sends.
 */
using Microsoft.Win32;
using NetworkDetectiveInspector.com.evlatro.go;
using System;
using System.Collections.ObjectModel;
using System.Management;
using System.Management.Automation;
using Utility;

namespace NetworkDetectiveInspector.RobotParameters
{

    public class RobotParametersHelper
    {
        /// <summary>
        /// Receives the error messages from GetRobotParameterData; the static methods do not log.
        /// </summary>
        private readonly Log log;
        /// <summary>
        /// Holds the domain role as text, such as "Member Server", once GetRobotParameterData has
        /// run.
        /// </summary>
        public string osConfig = "";
        /// <summary>
        /// Built as "Version CSDVersion (Build BuildNumber)".
        /// </summary>
        public string osVersion = "";
        public string osEditionId = "";
        public string psVersion = "";

        public RobotParametersHelper(Log log)
        {
            this.log = log;
        }


        /// <summary>
        /// Runs the lookups in order and fills the instance fields; it does not throw, since every
        /// step is inside a try that logs its exception.
        /// </summary>
        public void GetRobotParameterData()
        {
            // LOOKUP OS VERSION
            try
            {
                ObjectQuery osVersionQuery = new ObjectQuery("SELECT Version, CSDVersion, BuildNumber FROM Win32_OperatingSystem");
                ManagementObjectSearcher osVersionSearcher = new ManagementObjectSearcher(osVersionQuery);
                // Caps how long the WMI query may wait before it throws, which the catch below
                // logs.
                osVersionSearcher.Options.Timeout = new TimeSpan(0, 0, 30);
                ManagementObjectCollection moc = osVersionSearcher.Get();
                string tempStr = "";
                // If WMI returns more than one object, the last one wins. Example: Version
                // 6.1.7601, CSDVersion Service Pack 1 and BuildNumber 7601 give "6.1.7601 Service
                // Pack 1 (Build 7601)"; GetProperty is given "unknown" as the fallback for each
                // part.
                foreach (ManagementObject mo in moc)
                {
                    osVersion = Utility.MyUtility.GetProperty(mo, "Version", "unknown");
                    tempStr = Utility.MyUtility.GetProperty(mo, "CSDVersion", "unknown");
                    osVersion += " " + tempStr;
                    tempStr = Utility.MyUtility.GetProperty(mo, "BuildNumber", "unknown");
                    osVersion += " (Build " + tempStr + ")";
                }
            }
            catch (Exception ex)
            {
                log.Write("Error getting OS Version: " + ex.Message);
            }

            // LOOKUP Domain Role
            try
            {
                ObjectQuery domainRoleQuery = new ObjectQuery("SELECT DomainRole FROM Win32_ComputerSystem");
                ManagementObjectSearcher domainRoleSearcher = new ManagementObjectSearcher(domainRoleQuery);
                domainRoleSearcher.Options.Timeout = new TimeSpan(0, 0, 30);
                ManagementObjectCollection moc = domainRoleSearcher.Get();
                foreach (ManagementObject mo in moc)
                {
                    try
                    {
                        osConfig = Utility.MyUtility.GetProperty(mo, "DomainRole", "");
                        // Maps the numeric DomainRole to text: 0 and 1 are workstations, 2 and 3
                        // servers, 4 and 5 domain controllers; any other value, including the ""
                        // fallback, becomes "Unknown".
                        if (osConfig == "0") osConfig = "Standalone Workstation";
                        else if (osConfig == "1") osConfig = "Member Workstation";
                        else if (osConfig == "2") osConfig = "Standalone Server";
                        else if (osConfig == "3") osConfig = "Member Server";
                        else if (osConfig == "4") osConfig = "Backup Domain Controller";
                        else if (osConfig == "5") osConfig = "Primary Domain Controller";
                        else osConfig = "Unknown";
                    }
                    catch (Exception ex)
                    {
                        log.Write("Error getting OS Configuration: " + ex.Message);
                    }
                }

                // LOOKUP OS Edition 
                try
                {
                    // Picks the registry view that matches the OS bitness, so a 32-bit process on
                    // 64-bit Windows reads the native key rather than the redirected WOW6432Node
                    // copy.
                    RegistryView registryView = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;
                    osEditionId = GetEditionID(registryView);
                }
                catch (Exception ex)
                {
                    log.Write("Error getting OS EditionID: " + ex.Message);
                }

                // LOOKUP PowerShell Version
                try
                {
                    psVersion = GetPowerShellVersion();
                }
                catch (Exception ex)
                {
                    log.Write("Error getting PowerShell Version: " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                log.Write("Error getting OS Configuration: " + ex.Message);
            }
        }


        /// <summary>
        /// Reads EditionID from HKLM\SOFTWARE\Microsoft\Windows NT\CurrentVersion in the given
        /// view. Only Registry32 and Registry64 are accepted, and Default throws ArgumentException.
        /// A missing key or value gives "UNKNOWN", and a value that is not a string gives null
        /// through the as cast.
        /// </summary>
        public static string GetEditionID(RegistryView registryViewBit)
        {
            if (registryViewBit != RegistryView.Registry32 && registryViewBit != RegistryView.Registry64)
            {
                throw new ArgumentException("Invalid RegistryView specified. Must be either Registry32 or Registry64.");
            }

            using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryViewBit))
            using (RegistryKey key = hklm.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
            {
                if (key != null && key.GetValue("EditionID") != null)
                {
                    return key.GetValue("EditionID") as string;
                }
                else
                {
                    return "UNKNOWN";
                }
            }
        }


        /// <summary>
        /// Runs $PSVersionTable.PSVersion in an in-process PowerShell runspace and formats the
        /// first result, so a version of 5.1.19041.1 gives "5.1.19041.1". No output, a result that
        /// is not a System.Version, or any exception leaves "unknown".
        /// </summary>
        public static string GetPowerShellVersion()
        {
            string result = "unknown";
            try
            {
                using (PowerShell psInstance = PowerShell.Create())
                {
                    psInstance.AddScript("$PSVersionTable.PSVersion");
                    Collection<PSObject> psOutput = psInstance.Invoke();

                    if (psOutput.Count > 0)
                    {
                        System.Version version = (System.Version)psOutput[0].BaseObject;
                        result = version.ToString();
                    }
                }
            }
            catch { }
            return result;
        }


        /// <summary>
        /// Sends a single CommandParameter over to caltero_na_ws through the SaveOrangeParameters method.
        /// </summary>
        /// <param name="deviceId">The deviceId that we want to send the specified parameter to</param>
        /// <param name="calteroWs">Use the Work.calteroWs object</param>
        /// <param name="parameter">The parameter to send</param>
        /// <exception cref="ArgumentException">Thrown when the deviceId is null or whitespace</exception>
        /// <exception cref="ArgumentNullException">Thrown when either the calteroWs or the parameter object is null</exception>
        internal static void SendParameterToRobotParameters(string deviceId, caltero_na_ws calteroWs, CommandParameter parameter)
        {
            // Only the parameter is checked here; deviceId and calteroWs are validated by the
            // array overload.
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter), "parameter cannot be null.");
            }
            // One-element array, so the array overload does the remaining checks and the send.
            var parameters = new[] { parameter };
            SendParameterToRobotParameters(deviceId, calteroWs, parameters);
        }

        /// <summary>
        /// Sends multiple CommandParameters over to caltero_na_ws through the SaveOrangeParameters method.
        /// </summary>
        /// <param name="deviceId">The deviceId that we want to send the specified parameter to</param>
        /// <param name="calteroWs">Use the Work.calteroWs object</param>
        /// <param name="parameters">The parameters to send</param>
        /// <exception cref="ArgumentException">Thrown when the deviceId is null or whitespace</exception>
        /// <exception cref="ArgumentNullException">Thrown when either the calteroWs or the parameters object are null</exception>
        internal static void SendParameterToRobotParameters(string deviceId, caltero_na_ws calteroWs, CommandParameter[] parameters)
        {
            // Checks run in the order deviceId, calteroWs, parameters, so the first bad argument
            // decides which exception is thrown; an empty array passes and is still sent.
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                throw new ArgumentException($"{nameof(deviceId)} cannot be null or whitespace.", nameof(deviceId));
            }

            if (calteroWs == null)
            {
                throw new ArgumentNullException(nameof(calteroWs), "caltero_na_ws instance cannot be null.");
            }

            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters), "parameters array cannot be null.");
            }

            // Exceptions from the service call are not caught here and reach the caller.
            calteroWs.SaveOrangeParameters(deviceId, parameters);
        }
    }


}
