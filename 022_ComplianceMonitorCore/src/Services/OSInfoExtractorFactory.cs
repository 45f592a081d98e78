/*
 * Chooses an OS info extractor by OS type name. It returns a new WindowsOSInfoExtractor on each
 * call for Windows and null for anything else.
 */
using ComplianceMonitor.Core.Interfaces;
using System;

namespace ComplianceMonitor.Core.Services
{
    public class OSInfoExtractorFactory : IOSInfoExtractorFactory
    {
        public IOSInfoExtractor? GetExtractor(string osType)
        {
            if (string.IsNullOrEmpty(osType))
            {
                return null;
            }

            // Trimming and lowercasing let " Windows " match, while whitespace-only input trims to
            // empty and falls to the default.
            osType = osType.Trim().ToLower();

            switch (osType)
            {
                case "windows":
                    return new WindowsOSInfoExtractor();
                default:
                    return null;
            }
        }
    }
}
