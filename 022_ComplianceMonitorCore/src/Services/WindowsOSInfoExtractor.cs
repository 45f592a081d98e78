/*
 * Turns raw Windows version, configuration and edition strings into an
 * ApplianceServiceOSProductInfo. GetOSInfo parses the configuration into a domain role, then
 * GetWindowsVersionAndTypeDetailed pulls a build number from the version string and classifies it
 * as a desktop or server release for that role, using the build bounds below. An exact build match
 * in a lookup table adds a release label to the detailed name. Input that can't be classified
 * still yields an object, with Unknown or Unsupported text in place of a release.
 */
using ComplianceMonitor.Core.Interfaces;
using ComplianceMonitor.Core.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

namespace ComplianceMonitor.Core.Services
{
    public class WindowsOSInfoExtractor : IOSInfoExtractor
    {
        /// <summary>
        /// Each MinVersion bound is inclusive for its release and each Max bound is exclusive,
        /// matching the &lt; comparisons in GetWindowsVersionAndTypeDetailed.
        /// </summary>
        private const int MinSupportedServerVersion = 14393;
        private const int Server2019MinVersion = 17763;
        private const int Server2022MinVersion = 20348;
        private const int Server2025MinVersion = 26100;
        private const int MaxServer2025Version = 27100;
        private const int Windows11MinVersion = 22000;
        private const int MaxWindows11Version = 27000;
        private const string Windows = "Windows";
        private const string WindowsServer = "Windows Server";
        private const string Unknown = "Unknown";
        private const string UnknownWindows = "Unknown Windows";
        private const string Unsupported = "Unsupported";
        private const string UnsupportedWindows = "Unsupported Windows";
        private const string UnsupportedWindowsServer = "Unsupported Windows Server";

        /// <summary>
        /// Maps a desktop build number to the label appended after " Version ". Builds not listed
        /// are still classified but get a detailed name without a label.
        /// </summary>
        private static readonly ReadOnlyDictionary<int, string> desktopVersions = new ReadOnlyDictionary<int, string>(new Dictionary<int, string>
        {
            { 10586, "1511" },
            { 14393, "1607" },
            { 15063, "1703" },
            { 16299, "1709" },
            { 17134, "1803" },
            { 17763, "1809" },
            { 18362, "1903" },
            { 18363, "1909" },
            { 19041, "2004" },
            { 19042, "20H2" },
            { 19043, "21H1" },
            { 19044, "21H2" },
            { 19045, "22H2" },
            { 22000, "21H2" },
            { 22621, "22H2" },
            { 22631, "23H2" },
            { 26100, "24H2" }
        });

        /// <summary>
        /// Server counterpart, used for every server year, so 25398, which is below
        /// Server2025MinVersion, is reported as Server 2022 with label 23H2.
        /// </summary>
        private static readonly ReadOnlyDictionary<int, string> serverVersions = new ReadOnlyDictionary<int, string>(new Dictionary<int, string>
        {
            { 14393, "1607" },
            { 16299, "1709" },
            { 17134, "1803" },
            { 17763, "1809" },
            { 18362, "1903" },
            { 18363, "1909" },
            { 19041, "2004" },
            { 19042, "20H2" },
            { 20348, "21H2" },
            { 25398, "23H2" },
            { 26100, "24H2" }
        });

        /// <summary>
        /// Returns null only when osVersion or osConfig is null, and osEdition may be null. For
        /// example, ("10.0.17763", "MemberServer", null) gives Name "Windows Server", Version
        /// "2019", ExtendedName "Windows Server 2019" and DetailedName "Windows Server 2019 Version
        /// 1809".
        /// </summary>
        public ApplianceServiceOSProductInfo? GetOSInfo(string osVersion, string osConfig, string osEdition)
        {
            if (osVersion == null || osConfig == null)
            {
                return null;
            }

            var domainRole = GetDomainRole(osConfig);
            var (windowsType, windowsVersion, detailedName) = GetWindowsVersionAndTypeDetailed(osVersion, domainRole, osEdition);
            // ExtendedName joins name and version with a space, so rejected input gives
            // "Unsupported Windows Unsupported".
            ApplianceServiceOSProductInfo serviceApli = new ApplianceServiceOSProductInfo()
            {
                ExtendedName = windowsType + " " + windowsVersion,
                Name = windowsType,
                Version = windowsVersion,
                DomainRole = domainRole,
                DetailedName = detailedName,
            };
            return serviceApli;
        }

        /// <summary>
        /// Checks run in a fixed order. No build found gives Unknown. A build of 9999 or below, or
        /// an Unknown role, gives Unsupported. A listed edition, compared case-insensitively, gives
        /// Unsupported, while a null edition passes. Only then are the build ranges applied by
        /// role.
        /// </summary>
        internal (string Name, string Version, string DetailedName) GetWindowsVersionAndTypeDetailed(string osVersion, ActiveDirectoryDomainRole domainRole, string? osEdition)
        {
            // Both parses always run. For example, "6.3 9600" has no third dotted part, so the
            // space-preceded 9600 is used and then rejected as 9999 or below.
            int versionInfoL = GetWindowsInfoLeftSideVersion(osVersion);
            int versionInfoR = GetWindowsInfoRightSideVersion(osVersion);

            var versionToCheck = versionInfoL > -1 ? versionInfoL : versionInfoR; //  if the left version is not found, use the right version to continue
            if (versionToCheck == -1)
            {
                return (UnknownWindows, Unknown, UnknownWindows);
            }

            if (versionToCheck <= 9999 || domainRole == ActiveDirectoryDomainRole.Unknown)
            {
                return (UnsupportedWindows, Unsupported, UnsupportedWindows);
            }

            // Edition validation
            if (osEdition?.Equals("ServerRdsh", StringComparison.InvariantCultureIgnoreCase) == true ||
                osEdition?.Equals("IoTCore", StringComparison.InvariantCultureIgnoreCase) == true ||
                osEdition?.Equals("Mobile", StringComparison.InvariantCultureIgnoreCase) == true ||
                osEdition?.Equals("EnterpriseMobile", StringComparison.InvariantCultureIgnoreCase) == true ||
                osEdition?.Equals("UNKNOWN", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                return (UnsupportedWindows, Unsupported, UnsupportedWindows);
            }

            // Only the two workstation roles take the desktop branch. Every other known role,
            // including standalone server and both domain controllers, takes the server branch.
            if (domainRole == ActiveDirectoryDomainRole.StandaloneWorkstation ||
                domainRole == ActiveDirectoryDomainRole.MemberWorkstation)
            {
                // Desktop ranges: 10240 or below is unsupported, 10241–21999 is Windows 10,
                // 22000–26999 is Windows 11, and 27000 or above is unsupported. For example, 22631
                // gives "Windows 11 Version 23H2".
                if (versionToCheck <= 10240)
                {
                    return (UnsupportedWindows, Unsupported, UnsupportedWindows);
                }
                else if (versionToCheck < Windows11MinVersion)
                {
                    return GetVersionInfoForDesktop(versionToCheck, "10", Windows);
                }
                else if (versionToCheck < MaxWindows11Version)
                {
                    return GetVersionInfoForDesktop(versionToCheck, "11", Windows);
                }
                else
                {
                    return (UnsupportedWindows, Unsupported, UnsupportedWindows);
                }
            }
            else
            {
                // Server ranges: below 14393 is unsupported, then 2016, 2019 and 2022 run up to
                // 26099, and 26100–27099 is the 2025 range.
                if (versionToCheck < MinSupportedServerVersion)
                {
                    return (UnsupportedWindowsServer, Unsupported, UnsupportedWindowsServer);
                }
                else if (versionToCheck < Server2019MinVersion)
                {
                    return GetVersionInfo(versionToCheck, "2016", WindowsServer);
                }
                else if (versionToCheck < Server2022MinVersion)  // Check for Server 2019
                {
                    return GetVersionInfo(versionToCheck, "2019", WindowsServer);
                }
                else if (versionToCheck < Server2025MinVersion)  // Check for Server 2022
                {
                    return GetVersionInfo(versionToCheck, "2022", WindowsServer);
                }
                else if (versionToCheck < MaxServer2025Version)  // Check for Server 2025
                {
                    // In the 2025 range only domain-controller roles get a result. Member and
                    // standalone servers there, and any build of 27100 or more, fall through to
                    // the unsupported return below.
                    if (domainRole == ActiveDirectoryDomainRole.PrimaryDomainController
                        || domainRole == ActiveDirectoryDomainRole.BackupDomainController)
                        return GetVersionInfo(versionToCheck, "2025", WindowsServer);
                }
                return (UnsupportedWindowsServer, Unsupported, UnsupportedWindowsServer);
            }
        }

        /// <summary>
        /// serverName becomes Name and serverYear becomes Version. The detailed name gains "
        /// Version " plus the table label only on an exact build match, so 20348 gives "Windows
        /// Server 2022 Version 21H2" and 20349 gives "Windows Server 2022".
        /// </summary>
        internal (string Name, string Version, string DetailedName) GetVersionInfo(int versionToCheck, string serverYear, string serverName)
        {
            if (serverVersions.TryGetValue(versionToCheck, out string? detailedVersion))
            {
                return (serverName, serverYear, serverName + " " + serverYear + " Version " + detailedVersion);
            }
            else
            {
                return (serverName, serverYear, serverName + " " + serverYear);
            }
        }

        /// <summary>
        /// Desktop counterpart of GetVersionInfo, using the desktop table, so 19045 with "10" gives
        /// "Windows 10 Version 22H2".
        /// </summary>
        internal (string Name, string Version, string DetailedName) GetVersionInfoForDesktop(int versionToCheck, string windowsVersion, string windowsName)
        {
            if (desktopVersions.TryGetValue(versionToCheck, out string? detailedVersion))
            {
                return (windowsName, windowsVersion, windowsName + " " + windowsVersion + " Version " + detailedVersion);
            }
            else
            {
                return (windowsName, windowsVersion, windowsName + " " + windowsVersion);
            }
        }

        /// <summary>
        /// Trims, removes inner spaces and uppercases before matching, so "Member Server" and
        /// "memberserver" both give MemberServer. Anything else, including an empty string, gives
        /// Unknown.
        /// </summary>
        internal ActiveDirectoryDomainRole GetDomainRole(string osConfig)
        {
            osConfig = osConfig.Trim().Replace(" ", string.Empty).ToUpper();

            switch (osConfig)
            {
                case "STANDALONEWORKSTATION":
                    return ActiveDirectoryDomainRole.StandaloneWorkstation;
                case "MEMBERWORKSTATION":
                    return ActiveDirectoryDomainRole.MemberWorkstation;
                case "STANDALONESERVER":
                    return ActiveDirectoryDomainRole.StandaloneServer;
                case "MEMBERSERVER":
                    return ActiveDirectoryDomainRole.MemberServer;
                case "BACKUPDOMAINCONTROLLER":
                    return ActiveDirectoryDomainRole.BackupDomainController;
                case "PRIMARYDOMAINCONTROLLER":
                    return ActiveDirectoryDomainRole.PrimaryDomainController;
                default:
                    return ActiveDirectoryDomainRole.Unknown;
            }
        }


        /// <summary>
        /// Takes the first run of digits that follows two dot-separated numbers, so
        /// "10.0.17763.1234" gives 17763. Returns -1 when there is no such run, or when the run
        /// overflows int and TryParse fails.
        /// </summary>
        internal int GetWindowsInfoLeftSideVersion(string osVersion)
        {
            string pattern = @"(?<=\d+\.\d+\.)\d+";
            string match = Regex.Match(osVersion, pattern).Value;

            if (int.TryParse(match, out int versionToCheck))
            {
                return versionToCheck;
            }

            return -1;
        }

        /// <summary>
        /// Takes the first run of digits directly after a space, so "Build 19045" gives 19045,
        /// though any earlier space-preceded number wins. Returns -1 when none is found or parsing
        /// fails.
        /// </summary>
        internal int GetWindowsInfoRightSideVersion(string osVersion)
        {
            string pattern = @"(?<= )\d+";
            string match = Regex.Match(osVersion, pattern).Value;

            if (int.TryParse(match, out int versionToCheck))
            {
                return versionToCheck;
            }

            return -1;
        }
    }
}
