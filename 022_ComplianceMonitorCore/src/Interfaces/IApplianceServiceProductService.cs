using ComplianceMonitor.Core.Models;

namespace ComplianceMonitor.Core.Interfaces
{
    /// <summary>
    /// Defines the contract for retrieving OS information for appliances.
    /// </summary>
    public interface IApplianceServiceProductService
    {
        /// <summary>
        /// Retrieves OS information for the specified appliance.
        /// </summary>
        /// <param name="osType">The type of operating system (e.g., "Windows").</param>
        /// <param name="osVersion">The version of the operating system (e.g., "6.3.9200").</param>
        /// <param name="osConfig">The configuration of the operating system (e.g., "MemberWorkstation").</param>
        /// <param name="osEdition">The edition of the operating system (e.g., "Core").</param>
        /// <returns>The OS product information, or <c>null</c> if unavailable.</returns>
        ApplianceServiceOSProductInfo GetOSInfo(string osType, string osVersion, string osConfig, string osEdition);
    }
}
