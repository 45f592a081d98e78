/*
 * Decides which sections of a consolidated report have enough data, then builds the issue lists
 * for those sections. The availability checks combine null tests, non-empty collection tests and
 * counts of required worksheets. Worksheets are found by title through
 * SurveyHelper.SetAndAddSurveyIfItExists, and an exception during lookup is logged and turned into
 * false rather than thrown. Each issue builder walks every value of one issue-type enum and makes
 * a fresh detail for it. It seeds the detail with a mitigation note from the exception worksheet
 * via IssuesExceptions, hands it the matching detail from a previous report when one exists, and
 * keeps it only if Issue.HasIssue accepts it. The class holds no fields, so each result depends
 * only on the arguments and the helpers it calls.
 */
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.ComplianceMonitor.Util;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.SQLite;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.BDR;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using MindFusion.Diagramming;
using System;
using System.Collections.Generic;
using System.Linq;
using static NetworkAssessment.Reports.Consolidated.Util.ConsolidatedUtil;
using Ionic.Zip;

namespace NetworkAssessment.Reports.Consolidated.Util
{
    /// <summary>
    /// A collection of static utility methods used by both the consolidated scribe, or composition.
    /// </summary>
	public class ConsolidatedUtil
	{
        #region main data collection availability
        /// <summary>
        /// Checks that current network scan data exists.
        /// </summary>
        /// <param name="currentNetworkData"></param>
        /// <returns></returns>
        public static bool HasCurrentNetworkScanData(AssessmentData currentNetworkData)
        {
            // Only a null test is made, so any non-null AssessmentData yields true, however little
            // it holds. The compliance checks below use this as their first gate, and the
            // previous-data checks call it too.
            bool has_data = false;
            if(currentNetworkData != null)
                has_data = true;
            return has_data;
        }

        /// <summary>
        /// Checks whether the list holds any of the BDR issue surveys.
        /// </summary>
        /// <param name="surveys"></param>
        /// <returns></returns>
        public static bool ListHasBdrIssueSurveys(List<Survey.Model.Survey> surveys)
        {
            // Each BDR survey is looked up by its exact title. Only the first match per title is
            // taken and then only tested for null, so duplicate surveys with the same title make
            // no difference here.
            NetworkAssessment.Survey.Model.Survey critical = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_CRITICALSYSTEMS);
            NetworkAssessment.Survey.Model.Survey backupset = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_EXISTINGBACKUP);
            NetworkAssessment.Survey.Model.Survey needs = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_BDRNEEDS);
            // When no survey carries the standard needs title, a survey with the alternate needs
            // title constant is accepted for the needs slot. Either variant therefore counts.
            if (needs == null)
            {
                needs = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_UNITRENDSBDRNEEDS);
            }
            // One survey out of the three is enough. With only the critical-systems survey present
            // the result is true; with all three lookups returning null it is false.
            bool has_bdrissue_surveys = critical != null || backupset != null || needs != null;

            return has_bdrissue_surveys;
        }

        /// <summary>
        /// Checks whether any of the given BDR issue surveys exists.
        /// </summary>
        /// <param name="criticalSurvey"></param>
        /// <param name="backupsetSurvey"></param>
        /// <param name="needsSurvey"></param>
        /// <returns></returns>
        public static bool HasBdrIssueSurveys(NetworkAssessment.Survey.Model.Survey criticalSurvey, NetworkAssessment.Survey.Model.Survey backupsetSurvey, NetworkAssessment.Survey.Model.Survey needsSurvey)
        {
            // Uses the same any-of-three rule as ListHasBdrIssueSurveys, but for surveys the
            // caller has already resolved. No alternate needs title is tried here, so that
            // fallback has to happen before the call if it is wanted.
            bool has_bdrissue_surveys = criticalSurvey != null || backupsetSurvey != null || needsSurvey != null;

            return has_bdrissue_surveys;
        }

        /// <summary>
        /// Checks that current security data or compliance monitor data exists.
        /// </summary>
        /// <param name="currentSecurityData"></param>
        /// <param name="cMoDeviceComplianceData"></param>
        /// <returns></returns>
        public static bool HasCurrentSecurityData(SecurityAssessment currentSecurityData, CMoDeviceComplianceData cMoDeviceComplianceData = null)
        {
            bool has_data = false;
            // Compliance monitor data takes priority when it has at least one device report and at
            // least one standard. In that case the security assessment is never examined, even if
            // it is null. Example: compliance data with 3 device reports but 0 standards falls
            // through to the assessment test, and a null assessment then gives false.
            if (cMoDeviceComplianceData != null && cMoDeviceComplianceData.DeviceReports.Count > 0 && cMoDeviceComplianceData.Standards.Count > 0)
            {
                return true;
            }
            else if (currentSecurityData != null && currentSecurityData.ComputerList.Count > 0)
                has_data = true;
            return has_data;
        }

        /// <summary>
        /// Checks that the current openvas builder exists and has scans.
        /// </summary>
        /// <param name="currentOpenVasBuilder"></param>
        /// <returns></returns>
        public static bool HasCurrentOpenVasBuilder(OpenVasBuilder currentOpenVasBuilder)
        {
            // Both a builder and at least one scan, as reported by HasScans, are required. The &&
            // stops before HasScans is called on a null builder.
            bool has_data = currentOpenVasBuilder != null && currentOpenVasBuilder.HasScans();
            return has_data;
        }

        /// <summary>
        /// Checks that the previous openvas builder exists and has scans.
        /// </summary>
        /// <param name="previousOpenVasBuilder"></param>
        /// <returns></returns>
        public static bool HasPreviousOpenVasBuilder(OpenVasBuilder previousOpenVasBuilder)
        {
            // Same test as HasCurrentOpenVasBuilder, applied to the previous period. The
            // compliance checks further down test builders only for null and do not call either of
            // these methods.
            bool has_data = previousOpenVasBuilder != null && previousOpenVasBuilder.HasScans();
            return has_data;
        }

        /// <summary>
        /// Checks current internal scans
        /// </summary>
        /// <param name="internalScans"></param>
        /// <returns></returns>
        public static bool HasCurrentInternalScans(List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans)
        {
            // Only null is tested, so an empty scan list still counts as available. The wifi
            // checks differ: they also require at least one entry.
            bool has_data = false;
            if (internalScans != null)
                has_data = true;

            return has_data;
        }

        /// <summary>
        /// Checks previous internal scans
        /// </summary>
        /// <param name="oldInternalScans"></param>
        /// <returns></returns>
        public static bool HasPreviousInternalScans(List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> oldInternalScans)
        {
            bool has_data = false;
            // As with the current list, an empty but non-null previous list yields true.
            if (oldInternalScans != null)
                has_data = true;

            return has_data;
        }

        /// <summary>
        /// Checks that current wifi scans is over 0
        /// </summary>
        /// <param name="wifiScans"></param>
        /// <returns></returns>
        public static bool HasCurrentWifiScans(List<WifiScan> wifiScans)
        {
            // Both null and an empty list give false; a single scan is enough for true.
            return wifiScans != null && wifiScans.Count > 0;
        }

        /// <summary>
        /// Checks that previous wifi scans have at least one entry
        /// </summary>
        /// <param name="oldWifiScans"></param>
        /// <returns></returns>
        public static bool HasPreviousWifiScans(List<WifiScan> oldWifiScans)
        {
            // Null and empty both give false, matching the current wifi check.
            return oldWifiScans != null && oldWifiScans.Count > 0;
        }

        /// <summary>
        /// Checks that current security data or one of the following exist: Openvas data, locally derived internal scans, wifi scans
        /// </summary>
        /// <param name="currentSecurityData"></param>
        /// <param name="currentOpenVasBuilder"></param>
        /// <param name="internalScans"></param>
        /// <param name="wifiScans"></param>
        /// <returns></returns>
        public static bool HasCurrentSecurityDataOrOpenVasBuilderOrInternalScansOrWifiScans(SecurityAssessment currentSecurityData, OpenVasBuilder currentOpenVasBuilder, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans, List<WifiScan> wifiScans)
        {
            // The negated conjunction reduces to: security data, or a builder with scans, or a
            // non-null internal scan list, or at least one wifi scan. Security data is tested with
            // no compliance monitor data, so only the computer list counts. Example: no security
            // data, a null builder and an empty internal scan list give true, because the empty
            // list is non-null. Replace that list with null and the result depends on the wifi
            // scans alone.
            return !(!HasCurrentSecurityData(currentSecurityData, null) && !HasCurrentOpenVasBuilder(currentOpenVasBuilder) && !HasCurrentInternalScans(internalScans)) || HasCurrentWifiScans(wifiScans);
        }

        /// <summary>
        /// Checks that previous security data or one of the following exist: Openvas data, locally derived internal scans, wifi scans
        /// </summary>
        /// <param name="previousSecurityData"></param>
        /// <param name="previousOpenVasBuilder"></param>
        /// <param name="oldInternalScans"></param>
        /// <param name="oldWifiScans"></param>
        /// <returns></returns>
        public static bool HasPreviousSecurityDataOrOpenVasBuilderOrInternalScansOrWifiScans(SecurityAssessment previousSecurityData, OpenVasBuilder previousOpenVasBuilder, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> oldInternalScans, List<WifiScan> oldWifiScans)
        {
            // Same reduction as the current version, with security data tested through
            // HasPreviousSecurityData, which also requires a non-empty computer list. Any one of
            // the four sources makes the result true.
            return !(!HasPreviousSecurityData(previousSecurityData) && !HasPreviousOpenVasBuilder(previousOpenVasBuilder) && !HasPreviousInternalScans(oldInternalScans)) || HasPreviousWifiScans(oldWifiScans);
        }

        /// <summary>
        /// Checks that current network scan data or a sensitive data worksheet exists.
        /// </summary>
        /// <param name="currentNetworkData"></param>
        /// <param name="surveys"></param>
        /// <returns></returns>
        public static bool HasDataSecurityData(AssessmentData currentNetworkData, List<Survey.Model.Survey> surveys)
        {
            // Starts false, so a null survey list with null network data leaves the answer false.
            bool has_data = false;

            if (surveys != null)
            {
                // Survey names are compared exactly and case-sensitively against six worksheet
                // titles. Intersect drops duplicates and Any stops at the first hit, so a single
                // matching worksheet is enough to set the flag.
                var sensitivedata_found = surveys.Select(s => s.Name).Intersect(new string[] { "Sensitive Data Assessment Worksheet", "Asset Inventory Worksheet", "User Access Review Worksheet", "Local Computer User Access Review Worksheet", "File Share Identification Worksheet", "Obvenia Workplace Sensitive Data Assessment Worksheet" }).Any();
                has_data = sensitivedata_found;
            }

            // Network scan data overrides the survey result. A non-null AssessmentData makes the
            // answer true whether or not any worksheet matched, so the survey scan only matters
            // when there is no network data.
            if (currentNetworkData != null)
                has_data = true;
            return has_data;
        }

        /// <summary>
        /// Checks that current exchange data exists.
        /// </summary>
        /// <param name="currentExchangeData"></param>
        /// <returns></returns>
        public static bool HasCurrentExchangeData(ExchangeAssessment2 currentExchangeData)
        {
            // Null test only; the exchange assessment's contents are not examined.
            bool has_data = false;
            if (currentExchangeData != null)
                has_data = true;
            return has_data;
        }
        #endregion

        #region compliance base availablity
        /// <summary>
        /// Checks that current data exists, for HIPAA data.
        /// </summary>
        /// <param name="currentNetworkData"></param>
        /// <param name="currentSecurityData"></param>
        /// <param name="currentSurveys"></param>
        /// <param name="currentWiFiScans"></param>
        /// <returns></returns>
        public static bool HasCurrentHIPAAData(AssessmentData currentNetworkData, SecurityAssessment currentSecurityData, List<Survey.Model.Survey> currentSurveys, List<WifiScan> currentWiFiScans)
        {
            // Network scan data and security data must both be present before any worksheet is
            // looked up. The security test here passes no compliance monitor data, so the
            // assessment needs at least one computer.
            if (HasCurrentNetworkScanData(currentNetworkData) && HasCurrentSecurityData(currentSecurityData))
            {
                // SATSurvey collects each worksheet that SetAndAddSurveyIfItExists finds, and its
                // final count decides the result. The ref locals receive the found surveys but are
                // not read again in this method.
                List<Survey.Model.Survey> SATSurvey = new List<Survey.Model.Survey>();
                Survey.Model.Survey onsitesurvey = null;
                Survey.Model.Survey securityexceptionworksheet = null;
                Survey.Model.Survey useridentificationworksheet = null;
                Survey.Model.Survey networkworksheet = null;
                Survey.Model.Survey computeridentificationworksheet = null;
                Survey.Model.Survey inactivecomputersworksheet = null;
                try
                {
                    // The lookups run on whatever survey list was passed. Any exception raised
                    // while resolving the six titles is logged and reported as false instead of
                    // being propagated.
                    SurveyHelper.SetAndAddSurveyIfItExists(ref onsitesurvey, currentSurveys, HipaaConstants.TITLE_ONSITESURVEY, SATSurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref securityexceptionworksheet, currentSurveys, HipaaConstants.TITLE_SECURITYEXCEPTION, SATSurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref useridentificationworksheet, currentSurveys, HipaaConstants.TITLE_USERIDENTIFICATION, SATSurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref networkworksheet, currentSurveys, HipaaConstants.TITLE_NETWORKIDENTIFICATION, SATSurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref computeridentificationworksheet, currentSurveys, HipaaConstants.TITLE_COMPUTERIDENTIFICATION, SATSurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref inactivecomputersworksheet, currentSurveys, HipaaConstants.TITLE_INACTIVECOMPUTERIDENTIFICATION, SATSurvey);
                }
                catch (Exception e)
                {
                    ReportLogger.Log("Error generating document: " + e);

                    return false;
                }
                // All six worksheets must have been added and the wifi scan list must be non-null;
                // an empty wifi list is accepted. Example: five of six worksheets found gives a
                // count of 5 and false, even when wifi scans exist.
                if (SATSurvey.Count == 6 && currentWiFiScans != null)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Checks that current data exists, for PCI data.
        /// </summary>
        /// <param name="currentNetworkData"></param>
        /// <param name="currentSecurityData"></param>
        /// <param name="currentSurveys"></param>
        /// <param name="currentWiFiScans"></param>
        /// <returns></returns>
        public static bool HasCurrentPCIData(AssessmentData currentNetworkData, SecurityAssessment currentSecurityData, List<Survey.Model.Survey> currentSurveys, List<WifiScan> currentWiFiScans)
        {
            // Same gate as the HIPAA check: non-null network data plus a security assessment with
            // at least one computer.
            if (HasCurrentNetworkScanData(currentNetworkData) && HasCurrentSecurityData(currentSecurityData))
            {
                // Fourteen worksheet titles are resolved into PCISurvey, and the count test below
                // is tied to that number. Adding or removing a lookup means changing the 14 as
                // well, here and in HasPreviousPCIData.
                List<Survey.Model.Survey> PCISurvey = new List<Survey.Model.Survey>();
                Survey.Model.Survey CDE = null;
                Survey.Model.Survey CDENecessaryServices = null;
                Survey.Model.Survey nessus_preQ = null;
                Survey.Model.Survey nessus_postQ = null;
                Survey.Model.Survey ExternalPort = null;
                Survey.Model.Survey ServerFunction = null;
                Survey.Model.Survey Antivirus = null;
                Survey.Model.Survey verifyQ = null;
                Survey.Model.Survey userIDW = null;
                Survey.Model.Survey CompensatingControls = null;
                Survey.Model.Survey PAN = null;
                Survey.Model.Survey Gate1 = null;
                Survey.Model.Survey Gate2 = null;
                Survey.Model.Survey detailedscrendected = null;
                // A null survey list skips every lookup and leaves the count at 0. The method then
                // returns false without calling the helper.
                if (currentSurveys != null)
                {
                    // An exception from any of the fourteen lookups is logged and ends the check
                    // with false. Worksheets resolved before it are discarded.
                    try
                    {
                        SurveyHelper.SetAndAddSurveyIfItExists(ref CDE, currentSurveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENT, PCISurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref CDENecessaryServices, currentSurveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENTNECESSARYSERVICES, PCISurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref nessus_preQ, currentSurveys, PciConstants.TITLE_PRESQ, PCISurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref nessus_postQ, currentSurveys, PciConstants.TITLE_POSTQ, PCISurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref ExternalPort, currentSurveys, PciConstants.TITLE_EXTERNALPORTSECURITYWORKSHEET, PCISurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref ServerFunction, currentSurveys, PciConstants.TITLE_SERVERFUNCTIONIDWORKSHEET, PCISurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref Antivirus, currentSurveys, PciConstants.TITLE_ANTIVIRUSCAPABILITYWORKSHEET, PCISurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref verifyQ, currentSurveys, PciConstants.TITLE_VERIFYQ, PCISurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref userIDW, currentSurveys, PciConstants.TITLE_USERIDWORKSHEET, PCISurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref CompensatingControls, currentSurveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET, PCISurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref PAN, currentSurveys, PciConstants.TITLE_PANSCANVERIFICATIONWORKSHEET, PCISurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref Gate1, currentSurveys, PciConstants.TITLE_GATE1, PCISurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref Gate2, currentSurveys, PciConstants.TITLE_GATE2, PCISurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref detailedscrendected, currentSurveys, PciConstants.TITLE_DETAILEDSCANSELECTION, PCISurvey);
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error generating document: " + e);

                        return false;
                    }
                }
                // All fourteen must be found and the wifi list must be non-null. Example: 13 of 14
                // worksheets gives false whatever the wifi scans hold.
                if (PCISurvey.Count == 14 && currentWiFiScans != null)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Checks that current data exists, for cyber liability data.
        /// </summary>
        /// <param name="currentSurveys"></param>
        /// <param name="currentNetworkData"></param>
        /// <param name="currentSecurityData"></param>
        /// <param name="currentOpenVasBuilder"></param>
        /// <returns></returns>
        public static bool HasCurrentCLData(List<Survey.Model.Survey> currentSurveys, AssessmentData currentNetworkData, SecurityAssessment currentSecurityData, OpenVasBuilder currentOpenVasBuilder)
        {
            // The OpenVAS builder only has to be non-null here; HasScans is not consulted. A
            // builder with no scans therefore still passes this gate, unlike in
            // HasCurrentOpenVasBuilder.
            if (HasCurrentNetworkScanData(currentNetworkData) && HasCurrentSecurityData(currentSecurityData) && currentOpenVasBuilder != null)
            {
                // Eight cyber liability worksheets are resolved by their constant titles, and the
                // result needs every one of them.
                List<Survey.Model.Survey> CLSurvey = new List<Survey.Model.Survey>();
                Survey.Model.Survey CLWorksheet = null;
                Survey.Model.Survey INSELWorksheet = null;
                Survey.Model.Survey USERWorksheet = null;
                Survey.Model.Survey COMPWorksheet = null;
                Survey.Model.Survey VERANTIWorksheet = null;
                Survey.Model.Survey FILESCANSELWorksheet = null;
                Survey.Model.Survey FILESCANVERWorksheet = null;
                Survey.Model.Survey EXTPRTWorksheet = null;
                // A null survey list skips the lookups, so the count stays at 0 and the method
                // returns false.
                if (currentSurveys != null)
                {
                    try
                    {
                        SurveyHelper.SetAndAddSurveyIfItExists(ref CLWorksheet, currentSurveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET, CLSurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref INSELWorksheet, currentSurveys, CyberLiabilityConstants.TITLE_INSURANCE_SELECTION_WORKSHEET, CLSurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref USERWorksheet, currentSurveys, CyberLiabilityConstants.TITLE_USER_REVIEW_WORKSHEET, CLSurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref COMPWorksheet, currentSurveys, CyberLiabilityConstants.TITLE_COMPENSATINGWORKSHEET, CLSurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref VERANTIWorksheet, currentSurveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET, CLSurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref FILESCANSELWorksheet, currentSurveys, CyberLiabilityConstants.TITLE_FILE_SCAN_SELECTION_WORKSHEET, CLSurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref FILESCANVERWorksheet, currentSurveys, CyberLiabilityConstants.TITLE_FILE_SCAN_VALIDATION_WORKSHEET, CLSurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref EXTPRTWorksheet, currentSurveys, CyberLiabilityConstants.TITLE_EXTERNALPORTUSEWORKSHEET, CLSurvey);
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error generating document: " + e);

                        return false;
                    }
                }
                // Unlike HIPAA and PCI, no wifi scan list is required; the count of 8 alone
                // decides. Seven found worksheets give false.
                if (CLSurvey.Count == 8)
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Checks that current data exists, for NIST data.
        /// </summary>
        /// <param name="currentSurveys"></param>
        /// <param name="currentNetworkData"></param>
        /// <param name="currentSecurityData"></param>
        /// <param name="currentOpenVasBuilder"></param>
        /// <returns></returns>
        public static bool HasCurrentNISTData(List<Survey.Model.Survey> currentSurveys, AssessmentData currentNetworkData, SecurityAssessment currentSecurityData, OpenVasBuilder currentOpenVasBuilder)
        {
            // Same three-part gate as the cyber liability check: network data, a security
            // assessment with computers, and a non-null builder.
            if (HasCurrentNetworkScanData(currentNetworkData) && HasCurrentSecurityData(currentSecurityData) && currentOpenVasBuilder != null)
            {
                // The eleven NIST titles are literal strings rather than constants. A change to
                // any worksheet title has to be made here and in HasPreviousNISTData to keep the
                // two checks in step.
                List<Survey.Model.Survey> NISTSurveys = new List<Survey.Model.Survey>();
                Survey.Model.Survey ASSETWorkSheet = null;
                Survey.Model.Survey APPWorkSheet = null;
                Survey.Model.Survey USRACCWorkSheet = null;
                Survey.Model.Survey EXTERNWorkSheet = null;
                Survey.Model.Survey IDCSFWorkSheet = null;
                Survey.Model.Survey PRTCSFWorkSheet = null;
                Survey.Model.Survey DETCSFWorkSheet = null;
                Survey.Model.Survey RESCSFWorkSheet = null;
                Survey.Model.Survey RECCSFWorkSheet = null;
                Survey.Model.Survey ANTIVIRWorkSheet = null;
                Survey.Model.Survey COMPWorkSheet = null;
                if (currentSurveys != null)
                {
                    try
                    {
                        SurveyHelper.SetAndAddSurveyIfItExists(ref ASSETWorkSheet, currentSurveys, "NIST Asset Inventory Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref APPWorkSheet, currentSurveys, "NIST Application Inventory Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref USRACCWorkSheet, currentSurveys, "NIST User Access Review Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref EXTERNWorkSheet, currentSurveys, "NIST External Information System Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref IDCSFWorkSheet, currentSurveys, "NIST CSF Identify Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref PRTCSFWorkSheet, currentSurveys, "NIST CSF Protect Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref DETCSFWorkSheet, currentSurveys, "NIST CSF Detect Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref RESCSFWorkSheet, currentSurveys, "NIST CSF Respond Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref RECCSFWorkSheet, currentSurveys, "NIST CSF Recover Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref ANTIVIRWorkSheet, currentSurveys, "NIST Antivirus Verification Worksheet", NISTSurveys);
                        // The compensating control title is the same literal that the CMMC checks
                        // look up. One such worksheet therefore counts toward both assessments.
                        SurveyHelper.SetAndAddSurveyIfItExists(ref COMPWorkSheet, currentSurveys, "Compensating Control Worksheet", NISTSurveys);
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error generating document: " + e);

                        return false;
                    }
                }
                // With eleven lookups, a count below 11 means at least one title was not found, so
                // every NIST worksheet is required. Example: ten found gives false; all eleven
                // give true.
                if (NISTSurveys.Count < 11)
                    return false;
                else
                    return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Checks that current data exists, for CMMC data.
        /// </summary>
        /// <param name="currentSurveys"></param>
        /// <param name="currentNetworkData"></param>
        /// <param name="currentSecurityData"></param>
        /// <param name="currentOpenVasBuilder"></param>
        /// <returns></returns>
        public static bool HasCurrentCMMCData(List<Survey.Model.Survey> currentSurveys, AssessmentData currentNetworkData, SecurityAssessment currentSecurityData, OpenVasBuilder currentOpenVasBuilder)
        {
            // Same gate as the NIST check, including the null-only test on the builder.
            if (HasCurrentNetworkScanData(currentNetworkData) && HasCurrentSecurityData(currentSecurityData) && currentOpenVasBuilder != null)
            {
                // Twenty-four titles are attempted. They include general worksheets also used
                // elsewhere, such as the asset inventory, application inventory and user access
                // review worksheets, alongside the CMMC domain worksheets.
                List<Survey.Model.Survey> CMMCSurveys = new List<Survey.Model.Survey>();
                Survey.Model.Survey ANTIVIRWorkSheet = null;
                Survey.Model.Survey USRACCWorkSheet = null;
                Survey.Model.Survey ASSETWorkSheet = null;
                Survey.Model.Survey APPWorkSheet = null;
                Survey.Model.Survey EXTERNWorkSheet = null;
                Survey.Model.Survey EXTPTWorkSheet = null;
                Survey.Model.Survey ACCESSWorkSheet = null;
                Survey.Model.Survey ASSETMGTWorkSheet = null;
                Survey.Model.Survey AUDACCWorkSheet = null;
                Survey.Model.Survey AWARENESSWorkSheet = null;
                Survey.Model.Survey CMWorkSheet = null;
                Survey.Model.Survey IDAUTHWorkSheet = null;
                Survey.Model.Survey INRESPWorkSheet = null;
                Survey.Model.Survey MTWorkSheet = null;
                Survey.Model.Survey MPWorkSheet = null;
                Survey.Model.Survey PSWorkSheet = null;
                Survey.Model.Survey PPWorkSheet = null;
                Survey.Model.Survey RCVWorkSheet = null;
                Survey.Model.Survey RMWorkSheet = null;
                Survey.Model.Survey SASWorkSheet = null;
                Survey.Model.Survey SAWWorkSheet = null;
                Survey.Model.Survey SCPWorkSheet = null;
                Survey.Model.Survey SIIWorkSheet = null;
                Survey.Model.Survey COMPWorkSheet = null;
                // A null survey list leaves the count at 0, which falls below the threshold and
                // gives false.
                if (currentSurveys != null)
                {
                    try
                    {
                        SurveyHelper.SetAndAddSurveyIfItExists(ref ANTIVIRWorkSheet, currentSurveys, "Antivirus Verification Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref USRACCWorkSheet, currentSurveys, "User Access Review Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref ASSETWorkSheet, currentSurveys, "Asset Inventory Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref APPWorkSheet, currentSurveys, "Application Inventory Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref EXTERNWorkSheet, currentSurveys, "External Information System Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref EXTPTWorkSheet, currentSurveys, "External Port Use Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref ACCESSWorkSheet, currentSurveys, "CMMC Access Control Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref ASSETMGTWorkSheet, currentSurveys, "CMMC Asset Management Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref AUDACCWorkSheet, currentSurveys, "CMMC Audit and Accountability Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref AWARENESSWorkSheet, currentSurveys, "CMMC Awareness and Training Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref CMWorkSheet, currentSurveys, "CMMC Configuration Management Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref IDAUTHWorkSheet, currentSurveys, "CMMC Identification and Authentication Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref INRESPWorkSheet, currentSurveys, "CMMC Incident Response Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref MTWorkSheet, currentSurveys, "CMMC Maintenance Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref MPWorkSheet, currentSurveys, "CMMC Media Protection Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref PSWorkSheet, currentSurveys, "CMMC Personnel Security Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref PPWorkSheet, currentSurveys, "CMMC Physical Protection Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref RCVWorkSheet, currentSurveys, "CMMC Recovery Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref RMWorkSheet, currentSurveys, "CMMC Risk Management Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref SASWorkSheet, currentSurveys, "CMMC Security Assessment Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref SAWWorkSheet, currentSurveys, "CMMC Situational Awareness Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref SCPWorkSheet, currentSurveys, "CMMC System and Communications Protection Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref SIIWorkSheet, currentSurveys, "CMMC System and Information Integrity Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref COMPWorkSheet, currentSurveys, "Compensating Control Worksheet", CMMCSurveys);
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error generating document: " + e);

                        return false;
                    }
                }
                // The threshold is 11 entries out of 24 lookups, so a partly completed set passes.
                // Example: the six general worksheets plus five CMMC domain worksheets make 11 and
                // give true; ten entries give false.
                if (CMMCSurveys.Count < 11)
                {
                    return false;
                }
                else
                    return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Checks whether current network data exists.
        /// </summary>
        /// <param name="currentNetworkData"></param>
        /// <returns></returns>
        public static bool HasCurrentDeepScanData(AssessmentData currentNetworkData)
        {
            // Same null test as HasCurrentNetworkScanData, written as a single expression.
            return currentNetworkData != null;
        }
        #endregion

        #region previous data availability
        /// <summary>
        /// Checks whether network scan data for previous data exists.
        /// </summary>
        /// <param name="previousNetworkData"></param>
        /// <returns></returns>
        public static bool HasPreviousNetworkScanData(AssessmentData previousNetworkData)
        {            
            // Null test only, so an empty previous assessment counts as present.
            bool has_data = false;
            if (previousNetworkData != null)
                has_data = true;
            return has_data;
        }

        /// <summary>
        /// Checks whether security data for previous data exists.
        /// </summary>
        /// <param name="previousSecurityData"></param>
        /// <returns></returns>
        public static bool HasPreviousSecurityData(SecurityAssessment previousSecurityData)
        {
            bool has_data = false;
            // Requires a non-null previous assessment with at least one computer. There is no
            // compliance monitor alternative for previous data, unlike HasCurrentSecurityData.
            if (previousSecurityData != null && previousSecurityData.ComputerList.Count > 0)
                has_data = true;
            return has_data;
        }

        /// <summary>
        /// Checks whether exchange data for previous data exists.
        /// </summary>
        /// <param name="previousExchangeData"></param>
        /// <returns></returns>
        public static bool HasPreviousExchangeData(ExchangeAssessment2 previousExchangeData)
        {
            bool has_data = false;
            // Null test only.
            if (previousExchangeData != null)
                has_data = true;
            return has_data;
        }
        #endregion

        #region compliance base availability previous data
        /// <summary>
        /// Checks whether previous data exists, for HIPAA data.
        /// </summary>
        /// <param name="previousNetworkScanData"></param>
        /// <param name="previousSecurityDataSet"></param>
        /// <param name="previousSurveys"></param>
        /// <param name="previousWiFiScans"></param>
        /// <returns></returns>
        public static bool HasPreviousHIPAAData(AssessmentData previousNetworkScanData, SecurityAssessment previousSecurityDataSet, List<Survey.Model.Survey> previousSurveys, List<WifiScan> previousWiFiScans)
        {
            // The previous-period data goes through the current-data predicates. Because
            // compliance monitor data is left null, those predicates test only for null and for a
            // non-empty computer list, the same as HasPreviousNetworkScanData and
            // HasPreviousSecurityData would.
            if (HasCurrentNetworkScanData(previousNetworkScanData) && HasCurrentSecurityData(previousSecurityDataSet))
            {
                // The same six HIPAA worksheet titles as in HasCurrentHIPAAData, resolved from the
                // previous survey list.
                List<Survey.Model.Survey> SATSurvey = new List<Survey.Model.Survey>();
                Survey.Model.Survey onsitesurvey = null;
                Survey.Model.Survey securityexceptionworksheet = null;
                Survey.Model.Survey useridentificationworksheet = null;
                Survey.Model.Survey networkworksheet = null;
                Survey.Model.Survey computeridentificationworksheet = null;
                Survey.Model.Survey inactivecomputersworksheet = null;
                // Any exception while resolving the previous worksheets is logged and reported as
                // false.
                try
                {
                    SurveyHelper.SetAndAddSurveyIfItExists(ref onsitesurvey, previousSurveys, HipaaConstants.TITLE_ONSITESURVEY, SATSurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref securityexceptionworksheet, previousSurveys, HipaaConstants.TITLE_SECURITYEXCEPTION, SATSurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref useridentificationworksheet, previousSurveys, HipaaConstants.TITLE_USERIDENTIFICATION, SATSurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref networkworksheet, previousSurveys, HipaaConstants.TITLE_NETWORKIDENTIFICATION, SATSurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref computeridentificationworksheet, previousSurveys, HipaaConstants.TITLE_COMPUTERIDENTIFICATION, SATSurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref inactivecomputersworksheet, previousSurveys, HipaaConstants.TITLE_INACTIVECOMPUTERIDENTIFICATION, SATSurvey);
                }
                catch (Exception e)
                {
                    ReportLogger.Log("Error generating document: " + e);

                    return false;
                }
                // Same rule as the current check: all six worksheets and a non-null previous wifi
                // list, with an empty wifi list accepted.
                if (SATSurvey.Count == 6 && previousWiFiScans != null)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Checks whether previous data exists, for PCI data.
        /// </summary>
        /// <param name="previousNetworkScanData"></param>
        /// <param name="previousSecurityDataSet"></param>
        /// <param name="previousSurveys"></param>
        /// <param name="previousWiFiScans"></param>
        /// <returns></returns>
        public static bool HasPreviousPCIData(AssessmentData previousNetworkScanData, SecurityAssessment previousSecurityDataSet, List<Survey.Model.Survey> previousSurveys, List<WifiScan> previousWiFiScans)
        {
            // As in HasPreviousHIPAAData, the current-data predicates give the same result here as
            // the previous-data ones would.
            if (HasCurrentNetworkScanData(previousNetworkScanData) && HasCurrentSecurityData(previousSecurityDataSet))
            {
                List<Survey.Model.Survey> PCISurvey = new List<Survey.Model.Survey>();
                Survey.Model.Survey CDE = null;
                Survey.Model.Survey CDENecessaryServices = null;
                Survey.Model.Survey nessus_preQ = null;
                Survey.Model.Survey nessus_postQ = null;
                Survey.Model.Survey ExternalPort = null;
                Survey.Model.Survey ServerFunction = null;
                Survey.Model.Survey Antivirus = null;
                Survey.Model.Survey verifyQ = null;
                Survey.Model.Survey userIDW = null;
                Survey.Model.Survey CompensatingControls = null;
                Survey.Model.Survey PAN = null;
                Survey.Model.Survey Gate1 = null;
                Survey.Model.Survey Gate2 = null;
                Survey.Model.Survey detailedscrendected = null;
                // These lookups run without first testing the previous survey list for null,
                // whereas the current PCI check skips them on null. How a null list is handled
                // therefore depends on SetAndAddSurveyIfItExists, and any exception it raises is
                // logged and yields false.
                try
                {
                    SurveyHelper.SetAndAddSurveyIfItExists(ref CDE, previousSurveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENT, PCISurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref CDENecessaryServices, previousSurveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENTNECESSARYSERVICES, PCISurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref nessus_preQ, previousSurveys, PciConstants.TITLE_PRESQ, PCISurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref nessus_postQ, previousSurveys, PciConstants.TITLE_POSTQ, PCISurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref ExternalPort, previousSurveys, PciConstants.TITLE_EXTERNALPORTSECURITYWORKSHEET, PCISurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref ServerFunction, previousSurveys, PciConstants.TITLE_SERVERFUNCTIONIDWORKSHEET, PCISurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref Antivirus, previousSurveys, PciConstants.TITLE_ANTIVIRUSCAPABILITYWORKSHEET, PCISurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref verifyQ, previousSurveys, PciConstants.TITLE_VERIFYQ, PCISurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref userIDW, previousSurveys, PciConstants.TITLE_USERIDWORKSHEET, PCISurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref CompensatingControls, previousSurveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET, PCISurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref PAN, previousSurveys, PciConstants.TITLE_PANSCANVERIFICATIONWORKSHEET, PCISurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref Gate1, previousSurveys, PciConstants.TITLE_GATE1, PCISurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref Gate2, previousSurveys, PciConstants.TITLE_GATE2, PCISurvey);
                    SurveyHelper.SetAndAddSurveyIfItExists(ref detailedscrendected, previousSurveys, PciConstants.TITLE_DETAILEDSCANSELECTION, PCISurvey);
                }
                catch (Exception e)
                {
                    ReportLogger.Log("Error generating document: " + e);

                    return false;
                }
                // All fourteen worksheets plus a non-null previous wifi list are required, as in
                // HasCurrentPCIData.
                if (PCISurvey.Count == 14 && previousWiFiScans != null)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Checks whether previous data exists, for cyber liability data.
        /// </summary>
        /// <param name="previousSurveys"></param>
        /// <param name="previousSecurityDataSet"></param>
        /// <param name="previousNetworkScanData"></param>
        /// <returns></returns>
        public static bool HasPreviousCLData(List<Survey.Model.Survey> previousSurveys, AssessmentData previousNetworkScanData, SecurityAssessment previousSecurityDataSet)
        {
            // No OpenVAS builder is taken for previous cyber liability data. Only network data,
            // security data and the eight worksheets decide the result, whereas HasCurrentCLData
            // also requires a non-null builder.
            if (HasCurrentNetworkScanData(previousNetworkScanData) && HasCurrentSecurityData(previousSecurityDataSet))
            {
                List<Survey.Model.Survey> CLSurvey = new List<Survey.Model.Survey>();
                Survey.Model.Survey CLWorksheet = null;
                Survey.Model.Survey INSELWorksheet = null;
                Survey.Model.Survey USERWorksheet = null;
                Survey.Model.Survey COMPWorksheet = null;
                Survey.Model.Survey VERANTIWorksheet = null;
                Survey.Model.Survey FILESCANSELWorksheet = null;
                Survey.Model.Survey FILESCANVERWorksheet = null;
                Survey.Model.Survey EXTPRTWorksheet = null;
                // A null previous survey list skips all lookups and gives false through the count
                // test.
                if (previousSurveys != null)
                {
                    try
                    {
                        SurveyHelper.SetAndAddSurveyIfItExists(ref CLWorksheet, previousSurveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET, CLSurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref INSELWorksheet, previousSurveys, CyberLiabilityConstants.TITLE_INSURANCE_SELECTION_WORKSHEET, CLSurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref USERWorksheet, previousSurveys, CyberLiabilityConstants.TITLE_USER_REVIEW_WORKSHEET, CLSurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref COMPWorksheet, previousSurveys, CyberLiabilityConstants.TITLE_COMPENSATINGWORKSHEET, CLSurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref VERANTIWorksheet, previousSurveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET, CLSurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref FILESCANSELWorksheet, previousSurveys, CyberLiabilityConstants.TITLE_FILE_SCAN_SELECTION_WORKSHEET, CLSurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref FILESCANVERWorksheet, previousSurveys, CyberLiabilityConstants.TITLE_FILE_SCAN_VALIDATION_WORKSHEET, CLSurvey);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref EXTPRTWorksheet, previousSurveys, CyberLiabilityConstants.TITLE_EXTERNALPORTUSEWORKSHEET, CLSurvey);
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error generating document: " + e);

                        return false;
                    }
                }
                // Every one of the eight worksheets must be found; no wifi data is involved.
                if (CLSurvey.Count == 8)
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Checks whether previous data exists, for NIST data.
        /// </summary>
        /// <param name="previousSurveys"></param>
        /// <param name="previousNetworkData"></param>
        /// <param name="previousSecurityData"></param>
        /// <param name="previousOpenVasBuilder"></param>
        /// <returns></returns>
        public static bool HasPreviousNISTData(List<Survey.Model.Survey> previousSurveys, AssessmentData previousNetworkData, SecurityAssessment previousSecurityData, OpenVasBuilder previousOpenVasBuilder)
        {
            // Previous NIST data uses the previous-data predicates, and the builder is again
            // tested only for null, not for scans.
            if ((HasPreviousNetworkScanData(previousNetworkData) && HasPreviousSecurityData(previousSecurityData)) && previousOpenVasBuilder != null)
            {
                // Same eleven literal titles as HasCurrentNISTData, in the same order.
                List<Survey.Model.Survey> NISTSurveys = new List<Survey.Model.Survey>();
                Survey.Model.Survey ASSETWorkSheet = null;
                Survey.Model.Survey APPWorkSheet = null;
                Survey.Model.Survey USRACCWorkSheet = null;
                Survey.Model.Survey EXTERNWorkSheet = null;
                Survey.Model.Survey IDCSFWorkSheet = null;
                Survey.Model.Survey PRTCSFWorkSheet = null;
                Survey.Model.Survey DETCSFWorkSheet = null;
                Survey.Model.Survey RESCSFWorkSheet = null;
                Survey.Model.Survey RECCSFWorkSheet = null;
                Survey.Model.Survey ANTIVIRWorkSheet = null;
                Survey.Model.Survey COMPWorkSheet = null;
                if (previousSurveys != null)
                {
                    try
                    {
                        SurveyHelper.SetAndAddSurveyIfItExists(ref ASSETWorkSheet, previousSurveys, "NIST Asset Inventory Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref APPWorkSheet, previousSurveys, "NIST Application Inventory Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref USRACCWorkSheet, previousSurveys, "NIST User Access Review Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref EXTERNWorkSheet, previousSurveys, "NIST External Information System Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref IDCSFWorkSheet, previousSurveys, "NIST CSF Identify Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref PRTCSFWorkSheet, previousSurveys, "NIST CSF Protect Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref DETCSFWorkSheet, previousSurveys, "NIST CSF Detect Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref RESCSFWorkSheet, previousSurveys, "NIST CSF Respond Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref RECCSFWorkSheet, previousSurveys, "NIST CSF Recover Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref ANTIVIRWorkSheet, previousSurveys, "NIST Antivirus Verification Worksheet", NISTSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref COMPWorkSheet, previousSurveys, "Compensating Control Worksheet", NISTSurveys);
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error generating document: " + e);

                        return false;
                    }
                }
                // All eleven are required, as in the current check.
                if (NISTSurveys.Count < 11)
                    return false;
                else
                    return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Checks whether previous data exists, for CMMC data.
        /// </summary>
        /// <param name="previousSurveys"></param>
        /// <param name="previousNetworkData"></param>
        /// <param name="previousSecurityData"></param>
        /// <param name="previousOpenVasBuilder"></param>
        /// <returns></returns>
        public static bool HasPreviousCMMCData(List<Survey.Model.Survey> previousSurveys, AssessmentData previousNetworkData, SecurityAssessment previousSecurityData, OpenVasBuilder previousOpenVasBuilder)
        {
            // Same gate as HasPreviousNISTData.
            if ((HasPreviousNetworkScanData(previousNetworkData) && HasPreviousSecurityData(previousSecurityData)) && previousOpenVasBuilder != null)
            {
                // Same twenty-four titles as HasCurrentCMMCData, resolved from the previous survey
                // list.
                List<Survey.Model.Survey> CMMCSurveys = new List<Survey.Model.Survey>();
                Survey.Model.Survey ANTIVIRWorkSheet = null;
                Survey.Model.Survey USRACCWorkSheet = null;
                Survey.Model.Survey ASSETWorkSheet = null;
                Survey.Model.Survey APPWorkSheet = null;
                Survey.Model.Survey EXTERNWorkSheet = null;
                Survey.Model.Survey EXTPTWorkSheet = null;
                Survey.Model.Survey ACCESSWorkSheet = null;
                Survey.Model.Survey ASSETMGTWorkSheet = null;
                Survey.Model.Survey AUDACCWorkSheet = null;
                Survey.Model.Survey AWARENESSWorkSheet = null;
                Survey.Model.Survey CMWorkSheet = null;
                Survey.Model.Survey IDAUTHWorkSheet = null;
                Survey.Model.Survey INRESPWorkSheet = null;
                Survey.Model.Survey MTWorkSheet = null;
                Survey.Model.Survey MPWorkSheet = null;
                Survey.Model.Survey PSWorkSheet = null;
                Survey.Model.Survey PPWorkSheet = null;
                Survey.Model.Survey RCVWorkSheet = null;
                Survey.Model.Survey RMWorkSheet = null;
                Survey.Model.Survey SASWorkSheet = null;
                Survey.Model.Survey SAWWorkSheet = null;
                Survey.Model.Survey SCPWorkSheet = null;
                Survey.Model.Survey SIIWorkSheet = null;
                Survey.Model.Survey COMPWorkSheet = null;
                if (previousSurveys != null)
                {
                    try
                    {
                        SurveyHelper.SetAndAddSurveyIfItExists(ref ANTIVIRWorkSheet, previousSurveys, "Antivirus Verification Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref USRACCWorkSheet, previousSurveys, "User Access Review Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref ASSETWorkSheet, previousSurveys, "Asset Inventory Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref APPWorkSheet, previousSurveys, "Application Inventory Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref EXTERNWorkSheet, previousSurveys, "External Information System Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref EXTPTWorkSheet, previousSurveys, "External Port Use Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref ACCESSWorkSheet, previousSurveys, "CMMC Access Control Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref ASSETMGTWorkSheet, previousSurveys, "CMMC Asset Management Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref AUDACCWorkSheet, previousSurveys, "CMMC Audit and Accountability Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref AWARENESSWorkSheet, previousSurveys, "CMMC Awareness and Training Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref CMWorkSheet, previousSurveys, "CMMC Configuration Management Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref IDAUTHWorkSheet, previousSurveys, "CMMC Identification and Authentication Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref INRESPWorkSheet, previousSurveys, "CMMC Incident Response Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref MTWorkSheet, previousSurveys, "CMMC Maintenance Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref MPWorkSheet, previousSurveys, "CMMC Media Protection Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref PSWorkSheet, previousSurveys, "CMMC Personnel Security Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref PPWorkSheet, previousSurveys, "CMMC Physical Protection Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref RCVWorkSheet, previousSurveys, "CMMC Recovery Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref RMWorkSheet, previousSurveys, "CMMC Risk Management Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref SASWorkSheet, previousSurveys, "CMMC Security Assessment Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref SAWWorkSheet, previousSurveys, "CMMC Situational Awareness Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref SCPWorkSheet, previousSurveys, "CMMC System and Communications Protection Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref SIIWorkSheet, previousSurveys, "CMMC System and Information Integrity Worksheet", CMMCSurveys);
                        SurveyHelper.SetAndAddSurveyIfItExists(ref COMPWorkSheet, previousSurveys, "Compensating Control Worksheet", CMMCSurveys);
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error generating document: " + e);

                        return false;
                    }
                }
                // Same threshold as the current check: at least 11 entries from the 24 lookups.
                if (CMMCSurveys.Count < 11)
                {
                    return false;
                }
                else
                    return true;
            }
            else
                return false;
        }
        #endregion

        #region ms cloud
        /// <summary>
        /// Checks that current ms cloud data exists.
        /// </summary>
        /// <param name="currentMsCloudData"></param>
        /// <returns></returns>
        public static bool HasCurrentMsCloudData(CloudData currentMsCloudData)
        {
            // Null test only; the cloud data's contents are not examined.
            return currentMsCloudData != null;
        } // end HasCurrentMsCloudData

        /// <summary>
        /// Checks that previous ms cloud data exists.
        /// </summary>
        /// <param name="previousMsCloudData"></param>
        /// <returns></returns>
        public static bool HasPreviousMsCloudData(CloudData previousMsCloudData)
        {
            // Null test only, mirroring HasCurrentMsCloudData.
            return previousMsCloudData != null;
        } // end HasPreviousMsCloudData
        #endregion

        #region issue detail generators
        /// <summary>
        /// Computes this report's network issue list.
        /// </summary>
        /// <param name="exceptionWorksheet"></param>
        /// <param name="networkData"></param>
        /// <param name="currentSurveys"></param>
        /// <param name="previousIssueList"></param>
        /// <param name="reportStyle"></param>
        /// <param name="savedServices"></param>
        /// <param name="reportParameterCollection"></param>
        /// <returns></returns>
        public static List<IssueDetail> GetNetworkIssueDetails(NetworkAssessment.Survey.Model.Survey exceptionWorksheet, AssessmentData networkData, List<Survey.Model.Survey> currentSurveys, List<IssueDetail> previousIssueList, style.IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection)
        {
            // issueList first receives the enum-driven network issues in the order Enum.GetValues
            // returns them (sorted by underlying value). The survey issues follow, so detected
            // issues always precede worksheet issues in the result.
            var issueList = new List<IssueDetail>();
            // Mitigation notes come only from the exception worksheet category named exactly
            // "Network Assessment". A null worksheet gives an empty dictionary, so no detail
            // receives a note.
            Dictionary<string, string> IssuesExceptions = ConsolidatedUtil.IssuesExceptions(exceptionWorksheet, "Network Assessment");

            // Indexes the previous report's details by issue type, so each new detail can be
            // paired with its earlier counterpart by a single lookup.
            Dictionary<Issue.NetworkIssueType, NetworkIssueDetail> existing_dictionary = new Dictionary<Issue.NetworkIssueType, NetworkIssueDetail>();
            if (previousIssueList != null)
            {
                // foreach casts every element to NetworkIssueDetail, so the previous list must
                // hold only network details. An element of another type would raise an
                // InvalidCastException here.
                foreach (NetworkIssueDetail issue_detail in previousIssueList)
                {
                    // When the previous list repeats an issue type, the first occurrence is kept
                    // and later ones are ignored. A bare Add would throw on the duplicate key.
                    if (!existing_dictionary.ContainsKey(issue_detail.IssueType))
                    {
                        existing_dictionary.Add(issue_detail.IssueType, issue_detail);
                    }
                }
            }

            // A fresh detail is built for every network issue type, whether or not that type
            // appeared in the previous report.
            foreach (Issue.NetworkIssueType ni in Enum.GetValues(typeof(Issue.NetworkIssueType)))
            {

                NetworkIssueDetail detail = new NetworkIssueDetail();
                detail.IssueType = ni;

                // Exception notes are keyed by the enum member's name as returned by ToString, so
                // a worksheet tag must spell the member name exactly to attach a mitigation
                // reason. The note is already on the detail when HasIssue receives it.
                if (IssuesExceptions.ContainsKey(detail.IssueType.ToString()))
                    detail.MitigationReason = IssuesExceptions[detail.IssueType.ToString()];

                NetworkIssueDetail existing_issue = null;
                if (existing_dictionary.ContainsKey(detail.IssueType))
                    existing_issue = existing_dictionary[detail.IssueType];


                // HasIssue decides whether the issue applies, using the network data, the matching
                // previous detail (null when none exists), the saved services and the report
                // parameters. The detail is passed by ref, so the object added is whatever detail
                // holds when HasIssue returns true.
                if (Issue.HasIssue(ref detail, networkData, existing_issue, savedServices, reportParameterCollection))
                    issueList.Add(detail);
            }

            List<IssueDetail> issueDetailList = new List<IssueDetail>();

            // Survey issues are appended only from surveys whose module is NA; surveys tagged SA
            // and EA feed the security and exchange builders instead. A null survey list adds
            // nothing.
            if (currentSurveys != null)
            {
                foreach (Survey.Model.Survey survey in currentSurveys)
                {
                    if (survey.Module == Survey.Model.Survey.InFormModule.NA)
                        issueDetailList.AddRange(SurveyHelper.GetSurveyIssues(survey).ToList());
                }
                issueList.AddRange(issueDetailList);
            }

            return issueList;
        } // end GetNetworkIssueDetails
        /// <summary>
        /// Computes this report's BDR issue list.
        /// </summary>
        /// <param name="networkData"></param>
        /// <param name="currentSurveys"></param>
        /// <param name="previousIssueList"></param>
        /// <param name="reportParameterCollection"></param>
        /// <returns></returns>
        public static List<IssueDetail> GetBdrIssueDetails(AssessmentData networkData, List<Survey.Model.Survey> currentSurveys, List<IssueDetail> previousIssueList, Issue.ReportParameterCollection reportParameterCollection)
        {
            // Unlike the network builder, no exception worksheet is consulted, so BDR details
            // never get a mitigation note here. No survey-derived issues are appended afterwards
            // either.
            var issueList = new List<IssueDetail>();

            Dictionary<Issue.BdrIssueType, BdrIssueDetail> existing_dictionary = new Dictionary<Issue.BdrIssueType, BdrIssueDetail>();
            if (previousIssueList != null)
            {
                // Every entry of the previous list must be a BdrIssueDetail for the foreach cast
                // to succeed, and the first detail of a repeated type wins.
                foreach (BdrIssueDetail issue_detail in previousIssueList)
                {
                    if (!existing_dictionary.ContainsKey(issue_detail.IssueType))
                    {
                        existing_dictionary.Add(issue_detail.IssueType, issue_detail);
                    }
                }
            }
            // One detail is tried for every BDR issue type, in Enum.GetValues order.
            foreach (Issue.BdrIssueType ni in Enum.GetValues(typeof(Issue.BdrIssueType)))
            {

                BdrIssueDetail detail = new BdrIssueDetail();
                detail.IssueType = ni;

                BdrIssueDetail existing_issue = null;
                if (existing_dictionary.ContainsKey(detail.IssueType))
                    existing_issue = existing_dictionary[detail.IssueType];


                // The survey list goes into HasIssue itself rather than being turned into extra
                // details, and the same constant false argument is passed for every type.
                if (Issue.HasIssue(ref detail, networkData, currentSurveys, existing_issue, false, reportParameterCollection))
                    issueList.Add(detail);
            }

            return issueList;
        } // end GetBdrIssueDetails

        /// <summary>
        /// Computes this report's Security issue list.
        /// </summary>
        /// <param name="exceptionWorksheet"></param>
        /// <param name="securityData"></param>
        /// <param name="reportParameterCollection"></param>
        /// <param name="openVasBuilder">Could be null</param>
        /// <param name="internalScans"></param>
        /// <param name="wifiScans"></param>
        /// <param name="currentSurveys"></param>
        /// <param name="previousIssueList"></param>
        /// <returns></returns>
        public static List<IssueDetail> GetSecurityIssueDetails(NetworkAssessment.Survey.Model.Survey exceptionWorksheet, SecurityAssessment securityData, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder openVasBuilder, List<Openvas.OpenVas7.OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> currentSurveys, List<IssueDetail> previousIssueList = null)
        {
            // The result again holds enum-driven security issues first, then worksheet issues from
            // SA-module surveys.
            var issueList = new List<IssueDetail>();
            // Mitigation notes come from the "Security Assessment" category of the exception
            // worksheet, matched by exact name.
            Dictionary<string, string> IssuesExceptions = ConsolidatedUtil.IssuesExceptions(exceptionWorksheet, "Security Assessment");

            Dictionary<Issue.SecurityIssueType, SecurityIssueDetail> existing_dictionary = new Dictionary<Issue.SecurityIssueType, SecurityIssueDetail>();
            // The previous list defaults to null, in which case every HasIssue call gets a null
            // previous detail.
            if (previousIssueList != null)
            {
                // When a previous list is given, every entry must be a SecurityIssueDetail for the
                // foreach cast, and the first detail per type is kept.
                foreach (SecurityIssueDetail issue_detail in previousIssueList)
                {
                    if (!existing_dictionary.ContainsKey(issue_detail.IssueType))
                    {
                        existing_dictionary.Add(issue_detail.IssueType, issue_detail);
                    }
                }
            }

            foreach (Issue.SecurityIssueType ni in Enum.GetValues(typeof(Issue.SecurityIssueType)))
            {

                SecurityIssueDetail detail = new SecurityIssueDetail();
                detail.IssueType = ni;

                // As in the network builder, the enum member name is the lookup key for the
                // mitigation note.
                if (IssuesExceptions.ContainsKey(detail.IssueType.ToString()))
                    detail.MitigationReason = IssuesExceptions[detail.IssueType.ToString()];

                SecurityIssueDetail existing_issue = null;
                if (existing_dictionary.ContainsKey(detail.IssueType))
                    existing_issue = existing_dictionary[detail.IssueType];


                // Each security type is checked against the security data, the report parameters,
                // the OpenVAS builder, the internal scans and the wifi scans. The builder is
                // forwarded as is, including when it is null, and the same constant false argument
                // is passed for every type.
                if (Issue.HasIssue(ref detail, securityData, reportParameterCollection, openVasBuilder, internalScans, wifiScans, existing_issue, false))
                    issueList.Add(detail);
            }

            List<IssueDetail> issueDetailList = new List<IssueDetail>();

            if (currentSurveys != null)
            {
                foreach (Survey.Model.Survey survey in currentSurveys)
                {
                    // Only SA-module surveys contribute worksheet issues to the security list.
                    if (survey.Module == Survey.Model.Survey.InFormModule.SA)
                        issueDetailList.AddRange(SurveyHelper.GetSurveyIssues(survey).ToList());
                }
                issueList.AddRange(issueDetailList);
            }

            return issueList;
        } // end GetSecurityIssueDetails

        /// <summary>
        /// Computes this report's Exchange issue list.
        /// </summary>
        /// <param name="exceptionWorksheet"></param>
        /// <param name="exchangeData"></param>
        /// <param name="currentSurveys"></param>
        /// <param name="previousIssueList"></param>
        /// <param name="reportParameterCollection"></param>
        /// <returns></returns>
        public static List<IssueDetail> GetExchangeIssueDetails(NetworkAssessment.Survey.Model.Survey exceptionWorksheet, ExchangeAssessment2 exchangeData, List<Survey.Model.Survey> currentSurveys, List<IssueDetail> previousIssueList, Issue.ReportParameterCollection reportParameterCollection)
        {
            var issueList = new List<IssueDetail>();
            // Mitigation notes come from the "Exchange Assessment" category of the exception
            // worksheet.
            Dictionary<string, string> IssuesExceptions = ConsolidatedUtil.IssuesExceptions(exceptionWorksheet, "Exchange Assessment");

            Dictionary<Issue.ExchangeIssueType, ExchangeIssueDetail> existing_dictionary = new Dictionary<Issue.ExchangeIssueType, ExchangeIssueDetail>();
            if (previousIssueList != null)
            {
                // Every previous entry must be an ExchangeIssueDetail for the foreach cast, and
                // duplicates of a type keep the first detail.
                foreach (ExchangeIssueDetail issue_detail in previousIssueList)
                {
                    if (!existing_dictionary.ContainsKey(issue_detail.IssueType))
                    {
                        existing_dictionary.Add(issue_detail.IssueType, issue_detail);
                    }
                }
            }

            foreach (Issue.ExchangeIssueType ni in Enum.GetValues(typeof(Issue.ExchangeIssueType)))
            {

                ExchangeIssueDetail detail = new ExchangeIssueDetail();
                detail.IssueType = ni;

                if (IssuesExceptions.ContainsKey(detail.IssueType.ToString()))
                    detail.MitigationReason = IssuesExceptions[detail.IssueType.ToString()];

                ExchangeIssueDetail existing_issue = null;
                if (existing_dictionary.ContainsKey(detail.IssueType))
                    existing_issue = existing_dictionary[detail.IssueType];


                // Each exchange type is tested against the exchange data, its previous counterpart
                // and the report parameters; only accepted details are kept.
                if (Issue.HasIssue(ref detail, exchangeData, existing_issue, reportParameterCollection))
                    issueList.Add(detail);
            }

            List<IssueDetail> issueDetailList = new List<IssueDetail>();

            if (currentSurveys != null)
            {
                foreach (Survey.Model.Survey survey in currentSurveys)
                {
                    // EA-module surveys supply the exchange worksheet issues.
                    if (survey.Module == Survey.Model.Survey.InFormModule.EA)
                        issueDetailList.AddRange(SurveyHelper.GetSurveyIssues(survey).ToList());
                }
            }

            // This AddRange sits outside the null test, but with a null survey list
            // issueDetailList is empty, so nothing is added.
            issueList.AddRange(issueDetailList);

            return issueList;
        } // end GetExchangeIssueDetails

        /// <summary>
        /// Computes this report's HIPAA issue list.
        /// </summary>
        /// <param name="exceptionWorksheet"></param>
        /// <param name="networkData"></param>
        /// <param name="securityData"></param>
        /// <param name="HIPPASurveys"></param>
        /// <param name="wifiScans"></param>
        /// <param name="openVasScan"></param>
        /// <param name="savedServices"></param>
        /// <returns></returns>
        public static List<IssueDetail> GetHIPPAIssueDetails(NetworkAssessment.Survey.Model.Survey exceptionWorksheet, AssessmentData networkData, SecurityAssessment securityData, List<Survey.Model.Survey> HIPPASurveys, List<WifiScan> wifiScans, OpenVasBuilder openVasScan, string[] savedServices)
        {
            // HIPAA has no previous-issue pairing. Each type is tested against network and
            // security data, six worksheets, wifi scans, the OpenVAS builder and the saved
            // services.
            var issueList = new List<IssueDetail>();
            // Mitigation notes come from the "HIPAA Compliance" category of the exception
            // worksheet.
            Dictionary<string, string> IssuesExceptions = ConsolidatedUtil.IssuesExceptions(exceptionWorksheet, "HIPAA Compliance");
            Survey.Model.Survey securityexceptionworksheet = null;
            Survey.Model.Survey onsitesurveyworksheet = null;
            Survey.Model.Survey useridentificationworksheet = null;
            Survey.Model.Survey networkworksheet = null;
            Survey.Model.Survey computeridentificationworksheet = null;
            Survey.Model.Survey inactivecomputersworksheet = null;
            try
            {
                // Each worksheet is the first survey with its title, and indexing [0] into an
                // empty result throws, which the catch logs. The assignments stop at the first
                // failure. A missing on-site survey leaves all six worksheets null, while a
                // missing inactive computers worksheet leaves only that one null.
                onsitesurveyworksheet = SurveyHelper.GetSurveysWithTitle(HIPPASurveys, HipaaConstants.TITLE_ONSITESURVEY)[0];
                securityexceptionworksheet = SurveyHelper.GetSurveysWithTitle(HIPPASurveys, HipaaConstants.TITLE_SECURITYEXCEPTION)[0];
                useridentificationworksheet = SurveyHelper.GetSurveysWithTitle(HIPPASurveys, HipaaConstants.TITLE_USERIDENTIFICATION)[0];
                networkworksheet = SurveyHelper.GetSurveysWithTitle(HIPPASurveys, HipaaConstants.TITLE_NETWORKIDENTIFICATION)[0];
                computeridentificationworksheet = SurveyHelper.GetSurveysWithTitle(HIPPASurveys, HipaaConstants.TITLE_COMPUTERIDENTIFICATION)[0];
                inactivecomputersworksheet = SurveyHelper.GetSurveysWithTitle(HIPPASurveys, HipaaConstants.TITLE_INACTIVECOMPUTERIDENTIFICATION)[0];
            }
            catch (Exception e)
            {
                // The failure is only logged. Issue detection still runs below with whichever
                // worksheets were resolved before the exception, and the rest passed as null.
                ReportLogger.Log("Error generating document: " + e);
            }

            foreach (Issue.HipaaIssueType ni in Enum.GetValues(typeof(Issue.HipaaIssueType)))
            {
                HipaaIssueDetail detail = new HipaaIssueDetail();
                detail.IssueType = ni;
                if (IssuesExceptions.ContainsKey(detail.IssueType.ToString()))
                    detail.MitigationReason = IssuesExceptions[detail.IssueType.ToString()];
                // The worksheets are passed in a different order from the one in which they were
                // fetched: on-site, security exception, computer identification, inactive
                // computers, network, then user identification. Keep this order aligned with the
                // HasIssue parameters when editing.
                if (Issue.HasIssue(ref detail, networkData, securityData, onsitesurveyworksheet, securityexceptionworksheet, computeridentificationworksheet, inactivecomputersworksheet, networkworksheet, useridentificationworksheet, wifiScans, openVasScan, savedServices))
                    issueList.Add(detail);
            }

            // When the security exception worksheet was found, GetHIPAACCWIssues turns it into
            // HIPAACCW records against the detected issues. HIPAAIssueConsolidation then merges
            // the two, and its result replaces issueList as the return value. Without that
            // worksheet, the raw detected list is returned.
            if (securityexceptionworksheet != null)
            {
                List<HIPAAIssueUtil.HIPAACCW> ccw_list = HIPAAIssueUtil.GetHIPAACCWIssues(new List<Survey.Model.Survey>() { securityexceptionworksheet }, issueList, false, false);
                List<IssueDetail> issues = HIPAAIssueUtil.HIPAAIssueConsolidation(issueList, ccw_list);
                return issues;
            }
            else
                return issueList;
        } // end GetHIPPAIssueDetails
        /// <summary>
        /// Computes this report's PCI issue list.
        /// </summary>
        /// <param name="exceptionWorksheet"></param>
        /// <param name="networkData"></param>
        /// <param name="securityData"></param>
        /// <param name="PCISurveys"></param>
        /// <param name="wifiScans"></param>
        /// <param name="externalScans"></param>
        /// <param name="savedServices"></param>
        /// <param name="internalScans"></param>
        /// <returns></returns>
        public static List<IssueDetail> GetPCIIssueDetails(NetworkAssessment.Survey.Model.Survey exceptionWorksheet, AssessmentData networkData, SecurityAssessment securityData, List<Survey.Model.Survey> PCISurveys, List<WifiScan> wifiScans, List<OpenVas7Scan> externalScans, string[] savedServices, List<Openvas.OpenVas7.OpenVas7Scan> internalScans)
        {
            // PCI details get no previous-issue pairing and no appended survey issues. The PCI
            // worksheets go to HasIssue directly, together with both the external and internal
            // OpenVAS scan lists.
            var issueList = new List<IssueDetail>();
            // Mitigation notes come from the "PCI Compliance" category of the exception worksheet.
            Dictionary<string, string> IssuesExceptions = ConsolidatedUtil.IssuesExceptions(exceptionWorksheet, "PCI Compliance");

            foreach (Issue.PciIssueType ni in Enum.GetValues(typeof(Issue.PciIssueType)))
            {

                PciIssueDetail detail = new PciIssueDetail();
                detail.IssueType = ni;

                if (IssuesExceptions.ContainsKey(detail.IssueType.ToString()))
                    detail.MitigationReason = IssuesExceptions[detail.IssueType.ToString()];

                // Only details that HasIssue accepts are kept, in Enum.GetValues order, and they
                // form the whole result.
                if (Issue.HasIssue(ref detail, networkData, securityData, wifiScans, externalScans, PCISurveys, savedServices, internalScans))
                    issueList.Add(detail);
            }

            return issueList;
        } // end GetPCIIssueDetails
        #endregion

        #region dictionaries and helpers

        /// <summary>
        /// Creates a dictionary of the issue exception tags and corresponding notes.
        /// </summary>
        /// <param name="issueExceptionWorksheet"></param>
        /// <param name="module"></param>
        /// <returns></returns>
        public static Dictionary<string, string> IssuesExceptions(Survey.Model.Survey issueExceptionWorksheet, string module)
        {
            // Builds a tag-to-note map from one category of the exception worksheet. The issue
            // builders look up enum member names in it, so the map is empty for a null worksheet
            // or an unmatched module.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            if (issueExceptionWorksheet != null)
            {
                foreach (var category in issueExceptionWorksheet.Categories)
                {
                    // Category names are compared exactly and case-sensitively with the module
                    // string. Every category with that name is scanned, so two same-named
                    // categories are merged into one map.
                    if (category.Name == module)
                    {
                        foreach (Topic topic in category.Topics)
                        {
                            // A topic counts only if it has at least one tag and a non-empty note.
                            // Tagged topics with no note are skipped, so they never mark an issue
                            // as mitigated.
                            if (topic.Tags.Count() > 0 && !string.IsNullOrEmpty(topic.GetNote()))
                            {
                                // Only the first tag names the issue; any further tags on the same
                                // topic are ignored. Example: a topic tagged with two issue names
                                // and one note maps only the first name to that note.
                                string tag = topic.Tags[0];
                                // When two topics share a first tag, the earlier topic's note is
                                // kept and the later one is dropped.
                                if (!dictionary.ContainsKey(tag))
                                {
                                    dictionary.Add(tag, topic.GetNote());
                                }
                            }
                        }
                    }
                }
            }
            return dictionary;
        } // end IssuesExceptions
        #endregion
    }
}
