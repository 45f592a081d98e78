using System;
using System.Management;

namespace NetworkDetective
{
    /// <summary>Looks up Hyper-V objects in the root\virtualization namespace of a host.</summary>
    public static class HyperVUtility
    {
        /// <summary>The Msvm_ComputerSystem of the virtual machine named vmName, or null.</summary>
        public static ManagementObject GetTargetComputer(string vmName, ManagementScope scope)
        {
            string query = "SELECT * FROM Msvm_ComputerSystem WHERE ElementName = '" + vmName.Replace("'", "\\'") + "'";
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, new ObjectQuery(query)))
            {
                foreach (ManagementObject computer in searcher.Get())
                {
                    return computer;
                }
            }
            return null;
        }

        /// <summary>The (single) instance of a Hyper-V service class, such as Msvm_VirtualSystemManagementService, or null.</summary>
        public static ManagementObject GetServiceObject(ManagementScope scope, string serviceName)
        {
            scope.Connect();
            using (ManagementClass serviceClass = new ManagementClass(scope, new ManagementPath(serviceName), null))
            {
                foreach (ManagementObject service in serviceClass.GetInstances())
                {
                    return service;
                }
            }
            return null;
        }
    }
}
