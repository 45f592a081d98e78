using System;
using System.Linq;

namespace NetworkDetectiveHelper
{
    /// <summary>Rules shared by the scan readers: which accounts are the system's own, and the best text for a computer's OS.</summary>
    public static partial class NdHelper
    {
        /// <summary>Name prefixes (upper case) of accounts that Windows, Exchange and Azure AD Connect create for themselves.</summary>
        public static readonly string[] SYSTEM_USER_PREFIXES = { "HEALTHMAILBOX", "SM_", "IUSR_", "IWAM_", "SUPPORT_", "MSOL_", "AAD_", "DWM-", "UMFD-" };

        /// <summary>Domains (upper case) that only hold built-in principals.</summary>
        private static readonly string[] SYSTEM_DOMAINS = { "NT AUTHORITY", "NT SERVICE", "BUILTIN", "WINDOW MANAGER", "FONT DRIVER HOST", "IIS APPPOOL", "NT VIRTUAL MACHINE" };

        public static bool IsSystemUser(string userName)
        {
            return IsSystemUser(userName, "");
        }

        /// <summary>True for an account of a built-in domain, or whose name (with or without a DOMAIN\ part) starts with a system prefix.</summary>
        public static bool IsSystemUser(string userName, string domain)
        {
            if (!string.IsNullOrEmpty(domain) && SYSTEM_DOMAINS.Contains(domain.Trim().ToUpperInvariant()))
                return true;
            if (string.IsNullOrEmpty(userName))
                return false;
            string name = userName.Trim().ToUpperInvariant();
            int slash = name.LastIndexOf('\\');
            if (slash >= 0)
            {
                if (SYSTEM_DOMAINS.Contains(name.Substring(0, slash)))
                    return true;
                name = name.Substring(slash + 1);
            }
            return SYSTEM_USER_PREFIXES.Any(p => name.StartsWith(p, StringComparison.Ordinal));
        }

        /// <summary>The OS text without its feature-update version: the caption, else the registry name, else the scanned name.</summary>
        public static string GetBestComputerOsOldFormat(string operatingSystems, string osFromRegistry, string osCaption)
        {
            foreach (string candidate in new[] { osCaption, osFromRegistry, operatingSystems })
            {
                if (!string.IsNullOrWhiteSpace(candidate))
                    return candidate.Trim();
            }
            return "";
        }

        /// <summary>The OS text with its feature-update version (display version, else release id), e.g. "Microsoft Windows 10 Pro 22H2".</summary>
        public static string GetBestComputerOs(string operatingSystems, string osFromRegistry, string osCaption, string osReleaseId, string displayVersion)
        {
            string os = GetBestComputerOsOldFormat(operatingSystems, osFromRegistry, osCaption);
            string version = !string.IsNullOrWhiteSpace(displayVersion) ? displayVersion.Trim() : (osReleaseId ?? "").Trim();
            if (os.Length == 0 || version.Length == 0 || os.IndexOf(version, StringComparison.OrdinalIgnoreCase) >= 0)
                return os;
            return os + " " + version;
        }
    }
}
