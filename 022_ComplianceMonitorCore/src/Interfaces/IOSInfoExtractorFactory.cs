namespace ComplianceMonitor.Core.Interfaces
{
    /// <summary>
    /// Defines the contract for creating OS information extractors based on the operating system type.
    /// </summary>
    public interface IOSInfoExtractorFactory
    {
        /// <summary>
        /// Gets the OS information extractor for the specified operating system type.
        /// </summary>
        /// <param name="osType">The type of operating system (e.g., "Windows").</param>
        /// <returns>An instance of an OS information extractor for the specified OS type.</returns>
        IOSInfoExtractor? GetExtractor(string osType);
    }
}
