/*
 * Contract for resolving report storage sub-paths, either by type or all at once.
 */
using System.Collections.Generic;

namespace ComplianceMonitor.Core.Interfaces
{
    public interface ICMoReportPathProvider
    {
        string GetReportSubPath(CMoReportType reportType);

        List<string> GetAllReportPaths();
    }
}
