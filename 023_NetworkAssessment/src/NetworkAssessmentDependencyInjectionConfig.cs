/*
 * Registers the assessment's report, parser, survey, scan and export services with an Autofac
 * container builder, so consumers resolve them by interface. Parser and report services share one
 * instance per request lifetime scope. Excel exports, the cell formatter, the PowerPoint builder
 * and the file system get a new instance on every resolution. The PowerPoint registration is a
 * factory that picks a profiling decorator or the plain builder each time it is resolved.
 * RegisterTypes must run on the builder before the container is built.
 */
using Autofac;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.Reports.ComplianceMonitor;
using NetworkAssessment.Reports.ComplianceMonitor.Interfaces;
using NetworkAssessment.Reports.ComplianceMonitor.Util;
using NetworkAssessment.ReportSecurityAssessment.Interfaces;
using NetworkAssessment.ReportSecurityAssessment;
using NetworkAssessment.NdSecurityAssessment.Interfaces;
using NetworkAssessment.NdSecurityAssessment;
using NetworkAssessment.Survey.Util;

using System.IO.Abstractions;
using NetworkAssessment.Reports.ExchangeAssessmentReports.Services.Interfaces;
using NetworkAssessment.Reports.ExchangeAssessmentReports.Services;
using NetworkAssessment.Reports.ExchangeAssessmentReports.Data.Services.Interfaces;
using NetworkAssessment.Reports.ExchangeAssessmentReports.Data.Services;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.Services;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.Services.Interfaces;
using NetworkAssessment.OpenPorts.Utils;
using NetworkAssessment.OpenPorts.Utils.Interfaces;
using NetworkAssessment.OpenPorts;
using NetworkAssessment.OpenPorts.Interfaces;
using NetworkAssessment.Reports.ComplianceManagerGRC;
using NetworkAssessment.Reports.ComplianceManagerGRC.Interfaces;
using NetworkAssessment.Reports.NetworkAssessmentReports.Decorators;
using NetworkAssessment.Reports.NetworkAssessmentReports.Services;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using Utility.Profiling;
using Utility.Profiling.Interfaces;

namespace NetworkAssessment
{
    /// <summary>
    /// Holds no state, so calling RegisterTypes twice on one builder registers each mapping twice,
    /// and Autofac resolves the last registration of an interface.
    /// </summary>
    public static class NetworkAssessmentDependencyInjectionConfig
    {
        /// <summary>
        /// Adds every mapping to the given builder and builds nothing itself; the caller builds the
        /// container afterwards.
        /// </summary>
        public static void RegisterTypes(ContainerBuilder builder)
        {
            // InstancePerRequest shares one instance inside a request lifetime scope, so resolving
            // these services from the root container or an untagged scope fails.
            builder.RegisterType<ExchangeAssessmentParserService>()
			.As<IExchangeAssessmentParserService>().InstancePerRequest();
			builder.RegisterType<ExchangeRiskReportService>()
			.As<IExchangeRiskReportService>().InstancePerRequest();
			builder.RegisterType<NetworkClientRiskReportService>()
			.As<INetworkClientRiskReportService>().InstancePerRequest();
			builder.RegisterType<ReportSecurityAssessmentClientRiskService>()
			.As<IReportSecurityAssessmentClientRiskService>().InstancePerRequest();
			builder.RegisterType<SecurityAssessmentParserService>()
			.As<ISecurityAssessmentParserService>().InstancePerRequest();
			builder.RegisterType<SurveyService>()
			.As<ISurveyService>().InstancePerRequest();
			builder.RegisterType<MicrosoftCloudIssueService>()
			.As<IMicrosoftCloudIssueService>().InstancePerRequest();
			builder.RegisterType<ZipFileUtil>()
			.As<IZipFileUtil>().InstancePerRequest();
			builder.RegisterType<HostNameFinderService>()
			.As<IHostNameFinderService>().InstancePerRequest();
			builder.RegisterType<MacAddressFinderService>()
			.As<IMacAddressFinderService>().InstancePerRequest();
			builder.RegisterType<OpenPortsFinderService>()
			.As<IOpenPortsFinderService>().InstancePerRequest();
			builder.RegisterType<OpenPortsParserService>()
			.As<IOpenPortsParserService>().InstancePerRequest();
			builder.RegisterType<ScanDataService>()
			.As<IScanDataService>().InstancePerRequest();
			builder.RegisterType<CollectionDetailService>()
			.As<ICollectionDetailService>().InstancePerRequest();
            // InstancePerDependency creates a new object on every resolve, so these exporters and
            // the formatter never share state between callers.
            builder.RegisterType<BenchmarkExcelExport>().As<IBenchmarkExcelExport>().InstancePerDependency();
            builder.RegisterType<CMoReportCellFormatter>().As<ICMoReportCellFormatter>().InstancePerDependency();
            builder.RegisterType<DeviceDetailsExcelExport>().As<IDeviceDetailsExcelExport>().InstancePerDependency();
            builder.RegisterType<VendorAssessmentStatusSummaryExcel>().As<IVendorAssessmentStatusSummaryExcel>().InstancePerDependency();
            builder.RegisterType<EmployeePolicyAcceptanceSummaryExcel>().As<IEmployeePolicyAcceptanceSummaryExcel>().InstancePerDependency();
            builder.RegisterType<EmployeeTrainingDetailsExcel>().As<IEmployeeTrainingDetailsExcel>().InstancePerDependency();
            builder.RegisterType<EmployeeTrainingStatusReportExcel>().As<IEmployeeTrainingStatusReportExcel>().InstancePerDependency();
            // The lambda runs on every resolution of INAMPowerPoint and creates a new
            // ProfilerLogger each time instead of reusing one.
            builder.Register<NAMPowerPoint>(c =>
            {                
                // The enabled flag and log path come from NAMPowerPoint's static members at
                // resolve time, so changing them affects only later resolutions.
                ProfilerLogger profilerLogger = new ProfilerLogger(NAMPowerPoint.Profiler_Enabled,NAMPowerPoint.Profiler_LogPath);
                if (profilerLogger.IsEnabled)
                {
                    // When profiling is on, callers of INAMPowerPoint receive the decorator, which
                    // is given the same logger.
                    return new NAMPowerPointProfilerDecorator(profilerLogger);
                }
                else
                {
                    // Otherwise the plain builder receives the logger typed as IProfilerLogger,
                    // and the cast decides which constructor overload is chosen.
                    return new NAMPowerPoint((IProfilerLogger)profilerLogger);
                }
            }).As<INAMPowerPoint>().InstancePerDependency();

            // Puts disk access behind IFileSystem, so consumers can be given a substitute file
            // system.
            builder.RegisterType<FileSystem>().As<IFileSystem>().InstancePerDependency();
        }
    }
}
