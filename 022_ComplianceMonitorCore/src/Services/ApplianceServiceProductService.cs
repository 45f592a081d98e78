using ComplianceMonitor.Core.Interfaces;
using ComplianceMonitor.Core.Models;

namespace ComplianceMonitor.Core.Services
{
    /// <summary>
    /// Service responsible for retrieving OS information for appliances.
    /// </summary>
    public class ApplianceServiceProductService : IApplianceServiceProductService
    {
        private readonly IOSInfoExtractorFactory _extractorFactory;

        public ApplianceServiceProductService(IOSInfoExtractorFactory extractorFactory)
        {
            _extractorFactory = extractorFactory;
        }

        /// <summary>
        /// Retrieves OS information for the specified OS type.
        /// </summary>
        public ApplianceServiceOSProductInfo? GetOSInfo(string osType, string osVersion, string osConfig, string osEdition)
        {
            var extractor = _extractorFactory.GetExtractor(osType);

            if (extractor == null)
            {
                return null;
            }

            return extractor.GetOSInfo(osVersion, osConfig, osEdition);
        }
    }
}
