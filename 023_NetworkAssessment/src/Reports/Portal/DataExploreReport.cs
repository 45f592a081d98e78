/*
 * Builds a Dashboard object for the data-explore portal report from network, security, Exchange,
 * SQL, cloud, AWS, Wi-Fi, vulnerability-scan and survey inputs, and serializes it with
 * protobuf-net. It can either return the result as a byte array or hand it to a PageChunkManager.
 * GetDashboard first runs PopulateManagementPlans and then fills each explore section in turn.
 * Each section runs inside its own try/catch that logs the exception message, so one failing
 * section leaves the others intact. It then sets scan date and culture, the publication
 * timestamps, and finally the yes/no availability flags. Both entry points capture the thread
 * culture before building and put it back once the dashboard has been written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using ICSharpCode.SharpZipLib.Core;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Survey.Util;
using System.Data.SqlClient;
using NetworkAssessment;
using System.Globalization;
using System.Threading;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Portal.DataExplore;
using System.Security.Cryptography;

using Dashboard = NetworkAssessment.Reports.Portal.DataExplore.Dashboard;

namespace NetworkAssessment.Reports.Portal
{
    public partial class DataExploreReport
    {
        /// <summary>
        /// Compile-time switch for DebugLog; while it is false, DebugLog returns without touching
        /// the file system.
        /// </summary>
        public const bool DEBUG_OUTPUT_LOG = false;
        /// <summary>
        /// File that DebugLog appends to when the switch above is on.
        /// </summary>
        public const string DEBUG_OUTPUT_LOG_PATH = "C:\\temp\\DataExploreReportLog.txt";

        public const bool ENABLE_NetworkManagementPlan = true;
        public const bool ENABLE_SecurityManagementPlan = true;
        public const bool ENABLE_ExchangeManagementPlan = true;
        public const bool ENABLE_GDPRRiskTreatment = true;
        public const bool ENABLE_HIPAAManagementPlan = true;
        public const bool ENABLE_CLManagementPlan = true;
        public const bool ENABLE_NistManagementPlan = true;
        public const bool ENABLE_CmmcManagementPlan = true;
        public const bool ENABLE_UKGDPRRiskTreatment = true;
        public const bool ENABLE_hasNDPro = true;

        public const bool ENABLE_SQLManagementPlan = true;
        public const bool ENABLE_BDRManagementPlan = true;
        public const bool ENABLE_MCAManagementPlan = true;
        public const bool ENABLE_TELBEVANManagementPlan = true;

        public const bool ENABLE_DisplayComputers = true;
        public const bool ENABLE_DisplayUsers = true;
        public const bool ENABLE_DisplayLocalAccounts = true;
        public const bool ENABLE_DisplayDatabase = true;
        public const bool ENABLE_DisplayExchange = true;
        public const bool ENABLE_DisplayApplications = true;
        public const bool ENABLE_GetSSID = true;
        public const bool ENABLE_GetSecurityGroupDetails = true;
        public const bool ENABLE_GetSummaryInformation = true;
        public const bool ENABLE_GetNonADDetails = true;
        public const bool ENABLE_GetPrintersDetails = true;
        public const bool ENABLE_GetDNSDetails = true;
        public const bool ENABLE_DisplayDomains = true;

        /// <summary>
        /// Appends one line holding the text, the local time, and UTC shifted by
        /// TimeZoneCfg.DifferenceInHours. Any exception from opening or writing the file is caught
        /// and dropped, so diagnostic logging can never interrupt report generation.
        /// </summary>
        public static void DebugLog(string logtext)
        {
            if (DataExploreReport.DEBUG_OUTPUT_LOG)
            {
                string fileName = DataExploreReport.DEBUG_OUTPUT_LOG_PATH;
                try
                {
                    // File.AppendText creates the file if it does not exist and appends otherwise;
                    // the using block closes the file after every line.
                    using (StreamWriter w = File.AppendText(fileName))
                    {
                        // The offset is built as whole hours. For example, with DifferenceInHours
                        // = -5 and UTC at 15:00, the third value reads 10:00 while the second
                        // shows the machine's own local time.
                        w.WriteLine(logtext + " " + DateTime.Now.ToString() + " " + (DateTime.UtcNow + new TimeSpan(NetworkAssessment.Util.TimeZoneCfg.DifferenceInHours, 0, 0)).ToString());

                        // Update the underlying file.
                        w.Flush();
                    }
                }
                catch (Exception ex) { }
            }
        }

        /// <summary>
        /// Static convenience entry point. It creates a fresh instance, has the private stream
        /// overload serialize the dashboard into memory, and returns those bytes. Every argument is
        /// passed through unchanged, with the output stream inserted after oldExceptionWorksheet.
        /// Exceptions from the build reach the caller.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme,
                                                             NetworkAssessment.style.IReportStyle reportStyle,
                                                             AssessmentData networkData,
                                                             SecurityAssessment securityData,
                                                             ExchangeAssessment2 exchangeData,
                                                             SqlServer sqlServerData,
                                                             CloudData cloudData,
                                                             AwsData awsData,
                                                             bool isAGHIPAA, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<NetworkAssessment.Survey.Model.Survey> surveys,
                                                             List<WifiScan> wifiScans, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList,
                                                             NetworkAssessment.Survey.Model.Survey exceptionWorksheet,
                                                             NetworkAssessment.Survey.Model.Survey oldExceptionWorksheet, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection,
                                                             bool isAGCL, bool isAGGDPR, bool hasNetwork, bool hasSecurity,
                                                             bool isAGNIST, bool isAGCMMC, string cmmcLevel, bool isAGUKGDPR, bool hasNDPro)
        {
            // In-memory target for the protobuf output; it grows as the serializer writes.
            var ms = new MemoryStream();

            new DataExploreReport().GenerateAssessmentDocument(theme,
                                                                reportStyle,
                                                                networkData,
                                                                securityData,
                                                                exchangeData,
                                                                sqlServerData,
                                                                cloudData,
                                                                awsData,
                                                                isAGHIPAA, openVasBuilder, internalScans, oldInternalScans, surveys,
                                                                wifiScans, internalScanList, externalScansList,
                                                                exceptionWorksheet,
                                                                oldExceptionWorksheet,
                                                                ms,
                                                                savedServices,
                                                                reportParameterCollection,
                                                                isAGCL, isAGGDPR, hasNetwork, hasSecurity,
                                                                isAGNIST, isAGCMMC, cmmcLevel, isAGUKGDPR, hasNDPro);

            // ToArray copies the whole written content regardless of the stream's Position, so no
            // rewind is needed after serializing.
            return ms.ToArray();
        }

        /// <summary>
        /// Public overload that stores the dashboard through a PageChunkManager instead of a
        /// stream. The dashboard itself is built on a new DataExploreReport instance, not on this
        /// one.
        /// </summary>
        public void GenerateAssessmentDocument(PageChunkManager pcm,
                                                               ReportTheme theme,
                                                               NetworkAssessment.style.IReportStyle reportStyle,
                                                               AssessmentData networkData,
                                                               SecurityAssessment securityData,
                                                               ExchangeAssessment2 exchangeData,
                                                               SqlServer sqlServerData,
                                                                CloudData cloudData,
                                                                AwsData awsData,
                                                               bool isAGHIPAA, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<NetworkAssessment.Survey.Model.Survey> surveys,
                                                               List<WifiScan> wifiScans, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList,
                                                               NetworkAssessment.Survey.Model.Survey exceptionWorksheet,
                                                               NetworkAssessment.Survey.Model.Survey oldExceptionWorksheet, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection,
                                                               bool isAGCL, bool isAGGDPR, bool hasNetwork, bool hasSecurity, bool isAGNIST, bool isAGCMMC, string cmmcLevel, bool isAGUKGDPR, bool hasNDPro)
        {
            // Captured so the thread culture can be set back after the build, keeping any culture
            // change made while building off the calling thread.
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;

            var section = reportStyle;
            try
            {
                // The style is set to portrait with header padding 80 before building. The same
                // style object is then passed into GetDashboard, so the plan builders see these
                // values.
                section.IsLandscape = false;
                section.HeaderPadding = 80;

                Dashboard dashboard = new DataExploreReport().GetDashboard(theme, reportStyle, networkData, securityData, exchangeData, sqlServerData, cloudData, awsData, isAGHIPAA, openVasBuilder, internalScans, oldInternalScans, surveys, wifiScans, internalScanList, externalScansList, exceptionWorksheet, oldExceptionWorksheet, savedServices, reportParameterCollection, isAGCL, isAGGDPR, hasNetwork, hasSecurity, isAGNIST, isAGCMMC, cmmcLevel, isAGUKGDPR, hasNDPro);
                // Hands the finished dashboard to the chunk manager, which does the protobuf
                // persistence.
                pcm.SaveChunkToProtobuf(dashboard);
            }
            catch (Exception e)
            {
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
            // Puts back the culture captured at the start of the method.
            Thread.CurrentThread.CurrentCulture = currentCulture;
        }

        /// <summary>
        /// Stream variant used by GenerateAssessmentDocumentBytes. It follows the same steps as the
        /// chunk-manager overload but calls GetDashboard on this instance and serializes straight
        /// into outStream.
        /// </summary>
        private void GenerateAssessmentDocument(ReportTheme theme,
                                                               NetworkAssessment.style.IReportStyle reportStyle,
                                                               AssessmentData networkData,
                                                               SecurityAssessment securityData,
                                                               ExchangeAssessment2 exchangeData,
                                                               SqlServer sqlServerData,
                                                               CloudData cloudData,
                                                                AwsData awsData,
                                                               bool isAGHIPAA, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<NetworkAssessment.Survey.Model.Survey> surveys,
                                                               List<WifiScan> wifiScans, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList,
                                                               NetworkAssessment.Survey.Model.Survey exceptionWorksheet,
                                                               NetworkAssessment.Survey.Model.Survey oldExceptionWorksheet, MemoryStream outStream, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection,
                                                               bool isAGCL, bool isAGGDPR, bool hasNetwork, bool hasSecurity, bool isAGNIST, bool isAGCMMC, string cmmcLevel, bool isAGUKGDPR, bool hasNDPro)
        {
            // Saved here and restored at the end so the caller's culture survives the build.
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;

            var section = reportStyle;
            try
            {
                // Same portrait orientation and header padding as the public overload, applied
                // before any plan reads the style.
                section.IsLandscape = false;
                section.HeaderPadding = 80;

                Dashboard dashboard = GetDashboard(theme, reportStyle, networkData, securityData, exchangeData, sqlServerData, cloudData, awsData, isAGHIPAA, openVasBuilder, internalScans, oldInternalScans, surveys, wifiScans, internalScanList, externalScansList, exceptionWorksheet, oldExceptionWorksheet, savedServices, reportParameterCollection, isAGCL, isAGGDPR, hasNetwork, hasSecurity, isAGNIST, isAGCMMC, cmmcLevel, isAGUKGDPR, hasNDPro);

                // Marks the start of serialization in the debug log, which helps separate build
                // time from write time.
                DebugLog("Dashboard bin Write started.");
                // protobuf-net writes the Dashboard graph into outStream starting at its current
                // position. The stream is left open so the caller can read the bytes back.
                ProtoBuf.Serializer.Serialize(outStream, dashboard);
            }
            catch (Exception e)
            {
                // Rethrows without wrapping so callers see the original exception type.
                throw;
            }
            Thread.CurrentThread.CurrentCulture = currentCulture;
        }

        /// <summary>
        /// Assembles the Dashboard. Management plans come first, then the per-area sections in
        /// fixed order, then scan date and culture, publication timestamps and availability flags.
        /// A single NewSummaryInformation is built partway through and shared by GetNonADDetails
        /// and DisplayDomains, so its construction must stay ahead of both.
        /// </summary>
        private Dashboard GetDashboard(ReportTheme theme,
                                                                NetworkAssessment.style.IReportStyle reportStyle,
                                                               AssessmentData networkData,
                                                               SecurityAssessment securityData,
                                                               ExchangeAssessment2 exchangeData,
                                                               SqlServer sqlServerData,
                                                                CloudData cloudData,
                                                                AwsData awsData,
                                                               bool isAGHIPAA, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<NetworkAssessment.Survey.Model.Survey> surveys,
                                                               List<WifiScan> wifiScans, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList,
                                                               NetworkAssessment.Survey.Model.Survey exceptionWorksheet,
                                                               NetworkAssessment.Survey.Model.Survey oldExceptionWorksheet, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection,
                                                               bool isAGCL, bool isAGGDPR, bool hasNetwork, bool hasSecurity, bool isAGNIST, bool isAGCMMC, string cmmcLevel
                                                                , bool isAGUKGDPR, bool hasNDPro)
        {
            // The single accumulator that every step below writes into, either through a passed
            // reference or by property assignment.
            var explore = new Dashboard();

            // Plans run before the explore sections, so a plan failure is logged inside
            // PopulateManagementPlans and never stops the sections.
            PopulateManagementPlans(explore, reportStyle, networkData, securityData, exchangeData, sqlServerData, cloudData, awsData,
                                                    openVasBuilder, internalScans, oldInternalScans, surveys, wifiScans, internalScanList, externalScansList, exceptionWorksheet, oldExceptionWorksheet, savedServices, reportParameterCollection, isAGHIPAA, isAGCL, isAGGDPR, hasNetwork, hasSecurity, isAGNIST, isAGCMMC, cmmcLevel, isAGUKGDPR, hasNDPro);

            NewSummaryInformation summaryInfo;
            DateTime publishedDateUtc;

            #region Hidden Comment
            // Each block below follows one pattern: log the start, skip when its source data is
            // null, and catch any exception, logging only its message. A failing section therefore
            // leaves its Dashboard property at whatever value it already had, and the later
            // sections still run.
            bool DebugDisplayComputers = true;
            DebugLog("DisplayComputers started.");
            try
            {
                if (networkData != null)
                {
                    // DisplayComputers writes into explore directly instead of returning a value;
                    // savedServices is passed on to it.
                    DisplayComputers(networkData, explore, savedServices);
                }
            }
            catch (System.Exception systemException)
            {
                ReportLogger.Log(systemException.Message);
            }
            bool DebugDisplayUsers = true;
            DebugLog("DisplayUsers started.");
            try
            {
                if (networkData != null)
                {
                    // Fills user data on explore in place, like DisplayComputers.
                    DisplayUsers(networkData, explore);
                }
            }
            catch (System.Exception systemException)
            {
                ReportLogger.Log(systemException.Message);
            }
            bool DebugDisplayLocalAccounts = true;
            DebugLog("DisplayLocalAccounts started.");
            try
            {
                if (networkData != null)
                {
                    // Local account data is also written into explore in place.
                    DisplayLocalAccounts(networkData, explore);
                }
            }
            catch (System.Exception systemException)
            {
                ReportLogger.Log(systemException.Message);
            }
            bool DebugDisplayDatabase = true;
            DebugLog("DisplayDatabase started.");
            try
            {
                if (networkData != null)
                {
                    // Assigned only after DisplayDatabase returns, so an exception leaves
                    // explore.Databases unset.
                    explore.Databases = DisplayDatabase(networkData);
                }
            }
            catch (System.Exception systemException)
            {
                ReportLogger.Log(systemException.Message);
            }
            bool DebugDisplayExchange = true;
            DebugLog("DisplayExchange started.");
            try
            {
                if (networkData != null)
                {
                    // Same pattern for Exchange data taken from networkData; this is separate from
                    // the exceptionData-driven Exchange plan.
                    explore.Exchanges = DisplayExchange(networkData);
                }
            }
            catch (System.Exception systemException)
            {
                ReportLogger.Log(systemException.Message);
            }
            bool DebugDisplayApplications = true;
            DebugLog("DisplayApplications started.");
            try
            {
                if (networkData != null)
                {
                    // One method is called three times with the platform keys "windows", "macos"
                    // and "linux", and each result goes to its own property. Because all three
                    // share one try block, an exception on the Windows call also skips the macOS
                    // and Linux lists.
                    explore.Applications = DisplayApplications(networkData, "windows");
                    explore.MacOSApplications = DisplayApplications(networkData, "macos");
                    explore.LinuxApplications = DisplayApplications(networkData, "linux");
                }
            }
            catch (System.Exception systemException)
            {
                ReportLogger.Log(systemException.Message);
            }

            bool DebugGetSSID = true;
            DebugLog("GetSSID started.");
            try
            {
                // This block is gated on wifiScans rather than networkData, so an empty list still
                // calls GetSSID.
                if (wifiScans != null)
                {
                    explore.SSIDs = GetSSID(wifiScans);
                }
            }
            catch (System.Exception systemException)
            {
                ReportLogger.Log(systemException.Message);
            }

            bool DebugGetSecurityGroupDetails = true;
            DebugLog("GetSecurityGroupDetails started.");
            try
            {
                if (networkData != null)
                {
                    // Security group details come from networkData only; securityData is not
                    // consulted here.
                    explore.SecurityGroupDetails = GetSecurityGroupDetails(networkData);

                }
            }
            catch (System.Exception systemException)
            {
                ReportLogger.Log(systemException.Message);
            }

            // Reset to null so the consumers below receive null when networkData is missing or
            // construction throws.
            summaryInfo = null;
            bool DebugGetSummaryInformation = true;
            DebugLog("GetSummaryInformation started.");
            try
            {
                if (networkData != null)
                {
                    // Built once here because both GetNonADDetails and DisplayDomains take it as
                    // an argument.
                    summaryInfo = new NewSummaryInformation(networkData);
                }
            }
            catch (System.Exception systemException)
            {
                ReportLogger.Log(systemException.Message);
            }

            bool DebugGetNonADDetails = true;
            DebugLog("GetNonADDetails started.");
            try
            {
                if (networkData != null)
                {
                    // May receive a null summaryInfo when the constructor above threw but
                    // networkData is present.
                    explore.NonADDetails = GetNonADDetails(networkData, summaryInfo);
                }
            }
            catch (System.Exception systemException)
            {
                ReportLogger.Log(systemException.Message);
            }
            bool DebugGetPrintersDetails = true;
            DebugLog("GetPrintersDetails started.");
            try
            {
                if (networkData != null)
                {
                    // Printer details are assigned only after a successful return, like the other
                    // returning sections.
                    explore.Printers = GetPrintersDetails(networkData);
                }
            }
            catch (System.Exception systemException)
            {
                ReportLogger.Log(systemException.Message);
            }
            bool DebugGetDNSDetails = true;
            DebugLog("GetDNSDetails started.");
            try
            {
                if (networkData != null)
                {
                    // DNS details follow the same null-gate and catch pattern.
                    explore.DNSDetails = GetDNSDetails(networkData);
                }
            }
            catch (System.Exception systemException)
            {
                ReportLogger.Log(systemException.Message);
            }
            bool DebugDisplayDomains = true;
            DebugLog("DisplayDomains started.");
            try
            {
                if (networkData != null)
                {
                    // DisplayDomains also gets the OpenVAS builder and the report theme, and
                    // writes into explore in place using the shared summary.
                    DisplayDomains(networkData, openVasBuilder, explore, theme, summaryInfo);
                }
            }
            catch (System.Exception systemException)
            {
                ReportLogger.Log(systemException.Message);
            }
            #endregion

            // Runs outside any try block, so an exception here escapes GetDashboard and reaches
            // the caller through the rethrowing entry points.
            PopulateScanDateAndCulture(explore, networkData, securityData, exchangeData, sqlServerData, cloudData, awsData, openVasBuilder, internalScans, oldInternalScans, hasNDPro);

            // One UtcNow reading is taken so both published-date strings describe the same
            // instant.
            publishedDateUtc = DateTime.UtcNow;

            // DateTime.ToString() formats with the current thread culture, so this string can
            // differ between cultures; the ISO form beside it is produced by DateTimeUtils.
            explore.PublishedDate = publishedDateUtc.ToString();
            explore.PublishDateIso8601 = DateTimeUtils.GetISODateString(publishedDateUtc);
            // Runs last so that the yes/no flags are set from the raw inputs after all sections
            // are filled.
            PopulateHasValues(explore, networkData, securityData, exchangeData, sqlServerData, cloudData, awsData, openVasBuilder, internalScans, oldInternalScans, wifiScans, hasNDPro);

            return explore;
        }

        /// <summary>
        /// Runs each management plan whose gate passes, writing results into explore. Every plan
        /// call sits in its own try/catch that logs the message, so the plans are independent and
        /// one failure never blocks the rest. The gates mix data presence with assessment flags;
        /// NDPro-only plans sit inside the hasNDPro block at the end.
        /// </summary>
        private void PopulateManagementPlans(Dashboard explore, NetworkAssessment.style.IReportStyle reportStyle, AssessmentData networkData, SecurityAssessment securityData, ExchangeAssessment2 exchangeData,
                                                           SqlServer sqlServerData, CloudData cloudData, AwsData awsData, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans,
                                                           List<OpenVas7Scan> oldInternalScans, List<NetworkAssessment.Survey.Model.Survey> surveys, List<WifiScan> wifiScans,
                                                           List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, NetworkAssessment.Survey.Model.Survey exceptionWorksheet, NetworkAssessment.Survey.Model.Survey oldExceptionWorksheet, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection,
                                                           bool isAGHIPAA, bool isAGCL, bool isAGGDPR, bool hasNetwork, bool hasSecurity, bool isAGNIST, bool isAGCMMC, string cmmcLevel
                                                            , bool isAGUKGDPR, bool hasNDPro)
        {
            bool DebugNetworkManagementPlan = true;
            DebugLog("NetworkManagementPlan started.");
            NetworkAssessment.Survey.Model.Survey compensatingControlWorksheet;
            // The network plan needs networkData plus at least one of hasNetwork, isAGCL or
            // isAGHIPAA. For example, with networkData present, hasNetwork false and isAGHIPAA
            // true, the plan still runs.
            if (networkData != null && (hasNetwork || isAGCL || isAGHIPAA))
            {
                compensatingControlWorksheet = null;
                if (isAGCL)
                {
                    // Picks the first survey whose title equals the cyber-liability compensating
                    // worksheet title.
                    compensatingControlWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, NetworkAssessment.Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_COMPENSATINGWORKSHEET);
                }

                try
                {
                    // GetSurveyIssues(surveys) is evaluated inside the try, so an exception while
                    // collecting survey issues is logged like a plan failure.
                    NetworkManagementPlan(networkData, null, exceptionWorksheet, oldExceptionWorksheet, GetSurveyIssues(surveys), null, reportStyle, explore, savedServices, reportParameterCollection, surveys, isAGNIST);
                }
                catch (Exception ex)
                {
                    ReportLogger.Log(ex.Message);
                }
            }

            bool DebugSecurityManagementPlan = true;
            DebugLog("SecurityManagementPlan started.");
            // The security plan uses the same three-way flag gate as the network plan, but
            // requires securityData instead of networkData.
            if (securityData != null && (hasNetwork || isAGCL || isAGHIPAA))
            {
                // Reset so the worksheet is only passed for cyber-liability assessments; otherwise
                // SecurityManagementPlan receives null.
                compensatingControlWorksheet = null;
                if (isAGCL)
                {
                    compensatingControlWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, NetworkAssessment.Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_COMPENSATINGWORKSHEET);
                }
                try
                {
                    // The compensating worksheet found above is passed as the last argument.
                    SecurityManagementPlan(securityData, reportParameterCollection, wifiScans, openVasBuilder, internalScans, oldInternalScans, null, null, null, null, null, exceptionWorksheet, oldExceptionWorksheet, explore, compensatingControlWorksheet);

                }
                catch (Exception ex)
                {
                    ReportLogger.Log(ex.Message);
                }
            }

            bool DebugExchangeManagementPlan = true;
            DebugLog("ExchangeManagementPlan started.");
            if (exchangeData != null)
            {
                // The Exchange plan needs a non-empty runDate. PopulateHasValues uses the same
                // test for HasExchangeData, so the plan and the flag agree.
                if (!string.IsNullOrEmpty(exchangeData.runDate))
                {
                    try
                    {
                        ExchangeManagementPlan(exchangeData, null, null, null, exceptionWorksheet, oldExceptionWorksheet, explore, reportParameterCollection);
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex.Message);
                    }
                }
            }
            bool DebugGDPRRiskTreatment = true;
            DebugLog("GDPRRiskTreatment started.");
            // The GDPR plan is gated only by its flag; securityData and networkData may be null
            // when it is called.
            if (isAGGDPR)
            {
                try
                {
                    GDPRRiskTreatment(surveys, securityData, networkData, internalScanList, externalScansList, reportStyle, explore, savedServices);

                }
                catch (Exception ex)
                {
                    ReportLogger.Log(ex.Message);
                }
            }
            bool DebugHIPAAManagementPlan = true;
            DebugLog("HIPAAManagementPlan started.");
            if (isAGHIPAA)
            {
                try
                {
                    // The HIPAA plan receives the exception worksheet and OpenVAS builder, but not
                    // the internal scan lists.
                    HIPAAManagementPlan(securityData, networkData, surveys, wifiScans, exceptionWorksheet, openVasBuilder, explore, savedServices);
                }
                catch (Exception ex)
                {
                    ReportLogger.Log(ex.Message);
                }
            }
            bool DebugCLManagementPlan = true;
            DebugLog("CLManagementPlan started.");
            if (isAGCL)
            {
                try
                {
                    // The cyber-liability plan additionally receives the internal scans and the
                    // report parameters.
                    CLManagementPlan(securityData, networkData, surveys, wifiScans, exceptionWorksheet, openVasBuilder, internalScans, explore, savedServices, reportParameterCollection);
                }
                catch (Exception ex)
                {
                    ReportLogger.Log(ex.Message);
                }
            }
            bool DebugNistManagementPlan = true;
            DebugLog("NistManagementPlan started.");
            if (isAGNIST)
            {
                try
                {
                    // The NIST plan gets report parameters second, unlike the others, and then the
                    // network, survey and scan inputs.
                    NistManagementPlan(securityData, reportParameterCollection, networkData, surveys, wifiScans, exceptionWorksheet, openVasBuilder, internalScans, explore, savedServices);
                }
                catch (Exception ex)
                {
                    ReportLogger.Log(ex.Message);
                }
            }

            bool DebugCmmcManagementPlan = true;
            // Logs the flag and the level together, since the level string is what the CMMC plan
            // is built for.
            DebugLog("CmmcManagementPlan started. isAGCMMC: " + isAGCMMC + " cmmc level: " + cmmcLevel);
            if (isAGCMMC)
            {
                try
                {
                    // cmmcLevel is passed through as given, with no check here for a null or empty
                    // value.
                    CmmcManagementPlan(securityData, networkData, surveys, wifiScans, exceptionWorksheet, openVasBuilder, internalScans, explore, savedServices, reportParameterCollection, cmmcLevel);
                }
                catch (Exception ex)
                {
                    ReportLogger.Log(ex.Message);
                }
            }

            bool DebugUKGDPRRiskTreatment = true;
            DebugLog("UKGDPRRiskTreatment started.");
            if (isAGUKGDPR)
            {
                try
                {
                    // The UK GDPR plan takes the same arguments, in the same order, as the GDPR
                    // plan above.
                    UKGDPRRiskTreatment(surveys, securityData, networkData, internalScanList, externalScansList, reportStyle, explore, savedServices);

                }
                catch (Exception ex)
                {
                    ReportLogger.Log(ex.Message);
                }
            }

            // Everything below runs only for NDPro assessments. Each plan inside still adds its
            // own data checks.
            if (hasNDPro)
            {
                DebugLog("hasNDPro started.");

                bool DebugSQLManagementPlan = true;
                DebugLog("SQLManagementPlan started.");
                // The SQL plan also needs sqlServerData to be present.
                if (sqlServerData != null && hasNDPro)
                {
                    try
                    {
                        SQLManagementPlan(sqlServerData, reportParameterCollection, reportStyle, explore);
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex.Message);
                    }
                }

                bool DebugBDRManagementPlan = true;
                DebugLog("BDRManagementPlan started.");
                if (hasNDPro)
                {
                    try
                    {
                        // The BDR plan is gated by the NDPro flag alone, so networkData may be
                        // null when it is called.
                        BDRManagementPlan(surveys, networkData, reportParameterCollection, explore);
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex.Message);
                    }
                }

                bool DebugMCAManagementPlan = true;
                DebugLog("MCAManagementPlan started.");
                // The MCA plan also needs cloudData to be present.
                if (cloudData != null && hasNDPro)
                {
                    try
                    {
                        MCAManagementPlan(surveys, cloudData, reportParameterCollection, explore);
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex.Message);
                    }
                }

                // The && short-circuits, so HasTELBEVANScannedComputer is never called on a null
                // networkData. The plan runs only when that method returns true.
                if (networkData != null && networkData.HasTELBEVANScannedComputer())
                {
                    DebugLog("TELBEVANManagementPlan started.");
                    try
                    {
                        TELBEVANManagementPlan(networkData, securityData, savedServices, openVasBuilder, wifiScans, reportParameterCollection, explore);
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Dashboard's availability flags as the strings "yes" or "no". Each flag is first
        /// set to "no" and upgraded only when its input is present and, for lists, non-empty.
        /// </summary>
        private void PopulateHasValues(Dashboard explore, AssessmentData networkData, SecurityAssessment securityData, ExchangeAssessment2 exchangeData,
                                                    SqlServer sqlServerData, CloudData cloudData, AwsData awsData, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans,
                                                    List<OpenVas7Scan> oldInternalScans, List<WifiScan> wifiScans, bool hasNDPro)
        {
            DebugLog("HasValues started.");
            string yes = "yes";
            string no = "no";
            explore.HasNetworkData = no;
            if (networkData != null)
            {
                explore.HasNetworkData = yes;
            }

            explore.HasSecurityData = no;
            if (securityData != null)
            {
                explore.HasSecurityData = yes;
            }

            explore.HasWifiScans = no;
            // A null list and an empty list both leave "no". For example, zero Wi-Fi scans give
            // HasWifiScans = "no" even though GetSSID still ran.
            if (wifiScans != null)
            {
                if (wifiScans.Count > 0)
                {
                    explore.HasWifiScans = yes;
                }
            }

            explore.HasExternalVulScans = no;
            if (openVasBuilder != null)
            {
                try
                {
                    // An exception from HasScans is caught without logging and leaves
                    // HasExternalVulScans as "no".
                    if (openVasBuilder.HasScans())
                    {
                        explore.HasExternalVulScans = yes;
                    }
                }
                catch (Exception ex)
                {

                }
            }

            explore.HasInternalVulScans = no;
            if (internalScans != null)
            {
                if (internalScans.Count > 0)
                {
                    explore.HasInternalVulScans = yes;
                }
            }

            // Previous internal scans are judged on their own, so a report can show previous scans
            // without current ones.
            explore.HasPreviousInternalVulScans = no;
            if (oldInternalScans != null)
            {
                if (oldInternalScans.Count > 0)
                {
                    explore.HasPreviousInternalVulScans = yes;
                }
            }

            explore.HasExchangeData = no;
            if (exchangeData != null)
            {
                // Same runDate test that gates the Exchange management plan.
                if (!String.IsNullOrEmpty(exchangeData.runDate))
                {
                    explore.HasExchangeData = yes;
                }
            }

            explore.HasNdPro = no;
            if (hasNDPro)
            {
                explore.HasNdPro = yes;
            }



            // Builds a summary from networkData under the same try/catch pattern used in
            // GetDashboard; on failure the message is logged and summaryInfo stays null.
            NewSummaryInformation summaryInfo = null;
            bool DebugGetSummaryInformation = true;
            DebugLog("GetSummaryInformation started.");
            try
            {
                if (networkData != null)
                {
                    summaryInfo = new NewSummaryInformation(networkData);
                }
            }
            catch (System.Exception systemException)
            {
                ReportLogger.Log(systemException.Message);
            }

            // Each of the SQL, cloud and AWS flags needs hasNDPro plus its data object. For
            // example, cloudData present with hasNDPro false leaves HasCloudDataAndNDPro as "no".
            explore.HasCloudDataAndNDPro = no;
            explore.HasAwsDataAndNDPro = no;
            if (hasNDPro)
            {
                if (sqlServerData != null)
                {
                    // When SQL data is present, summaryInfo is replaced with a parameterless
                    // NewSummaryInformation.
                    summaryInfo = new NewSummaryInformation();
                    explore.HasSqlServerDataAndNDPro = yes;
                }
                if (cloudData != null)
                {
                    explore.HasCloudDataAndNDPro = yes;
                }
                if (awsData != null)
                {
                    explore.HasAwsDataAndNDPro = yes;
                }
            }
        }

    }
}
