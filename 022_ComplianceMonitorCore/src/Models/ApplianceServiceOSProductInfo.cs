namespace ComplianceMonitor.Core.Models
{
    /// <summary>
    /// Represents OS product information retrieved from the appliance service.
    /// </summary>
    public class ApplianceServiceOSProductInfo
    {
        /// <summary>
        /// Gets or sets the name of the operating system.
        /// </summary>
        public string? Name { get; set; }

        /// <summary>
        /// Gets or sets the version of the operating system.
        /// </summary>
        public string? Version { get; set; }

        /// <summary>
        /// Gets or sets the extended name of the operating system (e.g., "Windows 10").
        /// </summary>
        public string? ExtendedName { get; set; }

        /// <summary>
        /// Gets or sets the detailed name of the operating system (e.g., "Windows 10 Version 1607").
        /// </summary>
        public string? DetailedName { get; set; }

        /// <summary>
        /// Gets or sets the domain role of the appliance (e.g., MemberServer, PrimaryDomainController).
        /// </summary>
        public ActiveDirectoryDomainRole DomainRole { get; set; }
    }
}
