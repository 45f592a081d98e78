/*
 * Maps report types to storage sub-paths under the shared report base folder. GetAllReportPaths
 * takes every CMoReportType except All and resolves each one through GetReportSubPath, so an enum
 * member without a case here makes GetAllReportPaths throw NotImplementedException.
 */
using ComplianceMonitor.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComplianceMonitor.Core
{
    public class CMoReportPathProvider : ICMoReportPathProvider
    {
        /// <summary>
        /// Joins the two constants with a forward slash, so DeviceAlignment gives
        /// "CMo_reports/DeviceAlignmentStatus".
        /// </summary>
        public string GetReportSubPath(CMoReportType reportType)
        {
            switch (reportType)
            {
                case CMoReportType.All:
                    throw new ArgumentException("Cannot get a single report path for CMoReportType.All. Use GetAllReportPaths() instead.", nameof(reportType));
                case CMoReportType.DeviceAlignment:
                    return CMoReportConstants.CmoReportBasePath + "/" + CMoReportConstants.DeviceAlignmentStatusReportPath;
                default:
                    throw new NotImplementedException($"Report path for {reportType} is not implemented.");
            }
        }

        public List<string> GetAllReportPaths()
        {
            return Enum.GetValues(typeof(CMoReportType))
                       .Cast<CMoReportType>()
                       .Where(x => x != CMoReportType.All)
                       .Select(x => GetReportSubPath(x))
                       .ToList();
        }
    }
}
