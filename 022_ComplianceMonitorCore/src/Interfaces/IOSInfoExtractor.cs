using ComplianceMonitor.Core.Models;

namespace ComplianceMonitor.Core.Interfaces
{
    /// <summary>
    /// Defines the contract for extracting OS information based on version, configuration, and edition details.
    /// </summary>
    public interface IOSInfoExtractor
    {
        /// <summary>
        /// Gets the OS information based on the provided parameters.
        /// </summary>
        /// <param name="osVersion">The version of the operating system (e.g., "10.0.17763").</param>
        /// <param name="osConfig">The configuration of the operating system (e.g., "MemberWorkstation").</param>
        /// <param name="osEdition">The edition of the operating system (e.g., "Core").</param>
        /// <returns>An instance of ApplianceServiceOSProductInfo containing the OS information.</returns>
        ApplianceServiceOSProductInfo? GetOSInfo(string osVersion, string osConfig, string osEdition);
    }
}
