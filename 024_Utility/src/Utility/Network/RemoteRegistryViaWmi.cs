using System;
using System.Management;

namespace Utility.Network
{
    /// <summary>The registry of a remote Windows host through WMI's StdRegProv.</summary>
    public static class RemoteRegistryViaWmi
    {
        /// <summary>
        /// Connects to root\default on computer and binds StdRegProv into managementClass; returns
        /// "" or the error. Empty user connects as the current user.
        /// </summary>
        public static string GetManagementClass(string computer, ref ManagementClass managementClass, string user, string pwd)
        {
            try
            {
                ConnectionOptions options = new ConnectionOptions();
                options.Impersonation = ImpersonationLevel.Impersonate;
                options.EnablePrivileges = true;
                if (!String.IsNullOrEmpty(user))
                {
                    options.Username = user;
                    options.Password = pwd;
                }
                ManagementScope scope = new ManagementScope(@"\\" + computer + @"\root\default", options);
                scope.Connect();
                managementClass = new ManagementClass(scope, new ManagementPath("StdRegProv"), null);
                managementClass.Get();
                return "";
            }
            catch (Exception e)
            {
                managementClass = null;
                return e.Message;
            }
        }
    }
}
