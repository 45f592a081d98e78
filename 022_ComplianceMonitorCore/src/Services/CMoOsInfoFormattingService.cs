/*
 * Formats OS details for reports by adding the vendor prefix to Windows names and turning a
 * Windows domain role into a readable device type.
 */
using ComplianceMonitor.Core.Interfaces;
using ComplianceMonitor.Core.Models;
using System;

namespace ComplianceMonitor.Core.Services
{
    public class CMoOsInfoFormattingService : ICMoOsInfoFormattingServices
    {
        public string CorrectOsName(string osName)
        {
            // The check is case-sensitive and Replace changes every occurrence, so "Windows Server
            // 2019" becomes "Microsoft Windows Server 2019", while a name that already holds
            // "Microsoft Windows" comes back unchanged.
            if (osName.Contains("Windows") && !osName.Contains("Microsoft Windows"))
            {
                return osName.Replace("Windows", "Microsoft Windows");
            }

            return osName;
        }

        public string ExtractDeviceType(string os, ApplianceServiceOSProductInfo applianceOsInfo)
        {
            string deviceType = "";

            // Only Windows OS strings get a label, and any other OS returns the empty string.
            // applianceOsInfo must be non-null when os contains "windows". Both controller roles
            // share one label, and Unknown falls to the default.
            if (os.ToLower().Contains("windows"))
            {
                switch (applianceOsInfo.DomainRole)
                {
                    case ActiveDirectoryDomainRole.MemberWorkstation: deviceType = "Member Workstation"; break;
                    case ActiveDirectoryDomainRole.MemberServer: deviceType = "Member Server"; break;
                    case ActiveDirectoryDomainRole.StandaloneWorkstation: deviceType = "Standalone Workstation"; break;
                    case ActiveDirectoryDomainRole.StandaloneServer: deviceType = "Standalone Server"; break;
                    case ActiveDirectoryDomainRole.PrimaryDomainController: deviceType = "Domain Controller"; break;
                    case ActiveDirectoryDomainRole.BackupDomainController: deviceType = "Domain Controller"; break;
                    default: deviceType = "Unknown"; break;
                }
            }

            return deviceType;
        }
    }
}
