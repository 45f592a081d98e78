/*
 * Contract for normalizing OS display names and deriving a device-type label from OS product info.
 */
using ComplianceMonitor.Core.Models;

namespace ComplianceMonitor.Core.Interfaces
{
    public interface ICMoOsInfoFormattingServices
    {
        string CorrectOsName(string osName);
        
        string ExtractDeviceType(string os, ApplianceServiceOSProductInfo applianceOsInfo);
    }
}
