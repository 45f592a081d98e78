/*
 * Fills a DataExplore Dashboard with the scan date, its culture and time zone, and builds the
 * management-plan lists for the network, security, Exchange, GDPR and HIPAA parts of the report.
 * PopulateScanDateAndCulture trusts the network assessment's date first, and only if that leaves
 * the date or culture empty does it compare the other scan sources and keep the newest one. The
 * management-plan methods share one pattern: they get issue details from the matching issue
 * utility, append survey issues, turn each issue into a ManagementPlanDetails through
 * GetIssueDetails, usually sort by risk score, and store the list on explore.ManagementPlans. The
 * Dashboard passed in is the only state these methods share, and each writes its own slot on it.
 */
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.ExchangeAssessmentReports.Util;
using NetworkAssessment.Reports.GDPR;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.Portal.DataExplore;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dashboard = NetworkAssessment.Reports.Portal.DataExplore.Dashboard;

namespace NetworkAssessment.Reports.Portal
{
    using Survey = NetworkAssessment.Survey.Model.Survey;

    public partial class DataExploreReport
    {
        /// <summary>
        /// Sets ScanDate, ScanCulture, SourceOfScanDate, ScanDateIso8601 and ScanDateTimeZone on
        /// explore. Each source is read inside its own try block, so a failure in one source is
        /// logged and the remaining sources are still tried.
        /// </summary>
        private void PopulateScanDateAndCulture(Dashboard explore, NetworkAssessment.SQLite.Data.AssessmentData networkData, SecurityAssessment securityData, ExchangeAssessment2 exchangeData, SqlServer sqlServerData, NetworkAssessment.SQLite.Data.CloudData cloudData, NetworkAssessment.SQLite.Data.AwsData awsData, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, bool hasNDPro)
        {
            DebugLog("ScanDate ScanCulture started.");
            string scanDateSource = "";
            DateTime scanDate = DateTime.MinValue;
            TimeZoneInfo timeZone = null;
            // TimeSpan.MinValue means that no explicit UTC offset is known. At the end it is
            // turned into a null offset for the ISO string, unless a time zone supplies a real
            // offset.
            TimeSpan utcOffset = TimeSpan.MinValue;
            // Network data wins outright when it parses. If an exception stops this block part way
            // through, the explore fields it has not reached stay empty, and the fallback below
            // takes over.
            if (networkData != null)
            {
                try
                {
                    // GetCultureInfo throws for a null or unknown culture name. That lands in the
                    // catch, so a bad culture string sends control to the fallback sources.
                    CultureInfo culture = CultureInfo.GetCultureInfo(networkData.culture);
                    // runDate is turned into a string and parsed back under the data's own
                    // culture, so scanDate holds the value that is later used for the ISO string
                    // and the time-zone offset.
                    scanDate = DateTime.Parse(networkData.runDate.ToString(), culture);
                    explore.ScanDate = scanDate.ToString(culture);
                    scanDateSource = "NAM Scan Date";
                    explore.ScanCulture = networkData.culture;
                    timeZone = networkData.GetDataTimeZoneInfo();
                }
                catch (Exception e)
                {
                    ReportLogger.Log(e.Message);
                }
            }

            // The fallback runs when the network block left either field empty, because the
            // network data was null or because it threw before both fields were set.
            if (string.IsNullOrEmpty(explore.ScanDate) || string.IsNullOrEmpty(explore.ScanCulture))
            {
                // Each source below replaces newScanDate only if its date is strictly later, so
                // the newest date wins. On equal dates the source checked first is kept. The order
                // is security, external OpenVAS, internal scans, Exchange, then SQL, MS cloud and
                // AWS when hasNDPro is set. Example: a security run on 2 March and an external
                // scan on 5 March give the external date, with culture en-US and time zone UTC.
                DateTime newScanDate = DateTime.MinValue;
                string newScanCulture = "";
                if (securityData != null)
                {
                    try
                    {
                        // The date and culture are assigned before the time-zone lookup. If
                        // FindSystemTimeZoneById throws for an unknown or null id, the SAM date is
                        // kept and timeZone keeps its earlier value.
                        if (securityData.RunDate > newScanDate)
                        {
                            newScanDate = securityData.RunDate;
                            newScanCulture = securityData.Culture;
                            scanDateSource = "SAM Scan Date";
                            timeZone = TimeZoneInfo.FindSystemTimeZoneById(securityData.RunDateTimezone);
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e.Message);
                    }
                }

                if (openVasBuilder != null)
                {
                    try
                    {
                        if (openVasBuilder.HasScans())
                        {
                            DateTime runDate = openVasBuilder.GetNewestScanDate();
                            if (runDate > newScanDate)
                            {
                                newScanDate = runDate;
                                // OpenVAS dates carry no culture of their own, so en-US is
                                // recorded and the time zone is taken as UTC.
                                string tempUs = "en-US";
                                CultureInfo culture = new CultureInfo(tempUs);
                                newScanCulture = tempUs;
                                scanDateSource = "Ext Vul Scan Date";
                                timeZone = TimeZoneInfo.Utc;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e.Message);
                    }
                }

                if (internalScans != null)
                {
                    if (internalScans.Count > 0)
                    {
                        // The internal scans are reduced to their single latest runDate, which
                        // then competes with the other sources as one candidate.
                        DateTime internalVulnScanDate = DateTime.MinValue;
                        try
                        {
                            foreach (OpenVas7Scan scan in internalScans)
                            {
                                if (scan.runDate > internalVulnScanDate)
                                {
                                    internalVulnScanDate = scan.runDate;
                                }
                            }
                        }
                        catch
                        {
                            //Ignore
                        }

                        try
                        {
                            if (internalVulnScanDate > newScanDate)
                            {
                                newScanDate = internalVulnScanDate;
                                string tempUs = "en-US";
                                CultureInfo culture = new CultureInfo(tempUs);
                                newScanCulture = tempUs;
                                scanDateSource = "Int Vul Scan Date";
                                timeZone = TimeZoneInfo.Utc;
                            }
                        }
                        catch (Exception e)
                        {
                            ReportLogger.Log(e.Message);
                        }
                    }
                }

                if (exchangeData != null)
                {
                    try
                    {
                        String exchangeCulture = exchangeData.Culture;
                        String exchangeScandate = exchangeData.runDate;
                        // Exchange stores its run date as a string. An empty string skips
                        // Exchange, and a string that fails to parse under its culture ends up in
                        // the catch.
                        if (!string.IsNullOrEmpty(exchangeScandate))
                        {
                            CultureInfo culture = new CultureInfo(exchangeCulture);
                            DateTime exchangeNewScandate = DateTime.MinValue;
                            exchangeNewScandate = DateTime.Parse(exchangeScandate, culture);
                            if (exchangeNewScandate > newScanDate)
                            {
                                newScanDate = exchangeNewScandate;
                                newScanCulture = exchangeCulture;
                                scanDateSource = "Exchange Scan Date";
                                // Exchange sets an explicit offset and clears the time zone, so
                                // the later time-zone step does not overwrite the offset from
                                // CalculateUtcOffset.
                                timeZone = null;
                                utcOffset = DateTimeUtils.CalculateUtcOffset(exchangeData.runDate, exchangeData.runDateFormattedUtc, "en-US");
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e.Message);
                    }
                }
                // SQL Server, MS cloud and AWS dates are considered only when hasNDPro is true.
                // Otherwise the choice is limited to the sources above.
                if (hasNDPro)
                {

                    if (sqlServerData != null)
                    {
                        try
                        {
                            DateTime runDate = sqlServerData.RunDate;
                            if (runDate > newScanDate)
                            {
                                newScanDate = runDate;
                                string tempUs = "en-US";
                                CultureInfo culture = new CultureInfo(tempUs);
                                newScanCulture = tempUs;
                                scanDateSource = "SQL Scan Date";
                                // SQL dates have neither a time zone nor an offset, so a SQL
                                // winner produces an ISO string without an offset. Resetting
                                // utcOffset also drops any offset left by an earlier Exchange
                                // winner.
                                timeZone = null;
                                utcOffset = TimeSpan.MinValue;
                            }
                        }
                        catch (Exception e)
                        {
                            ReportLogger.Log(e.Message);
                        }
                    }
                    if (cloudData != null)
                    {
                        try
                        {
                            if (cloudData.runDate > newScanDate)
                            {
                                newScanDate = cloudData.runDate;
                                string temp = cloudData.culture;
                                CultureInfo culture = new CultureInfo(temp);
                                newScanCulture = temp;
                                scanDateSource = "MS Cloud Scan Date";
                                timeZone = cloudData.GetDataTimeZoneInfo();
                                // Cloud and AWS winners rely on their own time zone, so the offset
                                // is reset and later recomputed from that time zone.
                                utcOffset = TimeSpan.MinValue;
                            }
                        }
                        catch (Exception e)
                        {
                            ReportLogger.Log(e.Message);
                        }
                    }
                    if (awsData != null)
                    {
                        try
                        {
                            if (awsData.runDate > newScanDate)
                            {
                                newScanDate = awsData.runDate;
                                string temp = awsData.culture;
                                CultureInfo culture = new CultureInfo(temp);
                                newScanCulture = temp;
                                scanDateSource = "AWS Scan Date";
                                timeZone = awsData.GetDataTimeZoneInfo();
                                utcOffset = TimeSpan.MinValue;
                            }
                        }
                        catch (Exception e)
                        {
                            ReportLogger.Log(e.Message);
                        }
                    }
                }

                // The winner is committed only when some source gave a date later than MinValue
                // and a non-empty culture.
                if (newScanDate > DateTime.MinValue && !string.IsNullOrEmpty(newScanCulture))
                {
                    try
                    {
                        CultureInfo culture = CultureInfo.GetCultureInfo(newScanCulture);
                        scanDate = newScanDate;
                        explore.ScanDate = scanDate.ToString(culture);
                        explore.ScanCulture = newScanCulture;
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e.Message);
                    }
                }
                else
                {
                    // This branch writes placeholder values. scanDate is not changed here, so the
                    // ISO string is still built from scanDate as it stands: DateTime.MinValue,
                    // unless the network parse succeeded before failing.
                    explore.ScanDate = "1/1/1600"; //If this happens something went really wrong!
                    explore.ScanCulture = "en-GB";
                    scanDateSource = "N/A";
                }
            }
            // This is written on every path, including when the network data supplied the date,
            // and it stays empty if network parsing set both fields without error.
            explore.SourceOfScanDate = scanDateSource;
            if (timeZone != null)
            {
                // The offset is looked up at scanDate itself, so daylight saving is applied as it
                // stood on the scan date. A time zone always overrides an Exchange-style offset,
                // but Exchange clears timeZone when it wins.
                utcOffset = timeZone.GetUtcOffset(scanDate);
            }

            // The MinValue sentinel becomes null, so GetISODateString is called without an offset.
            explore.ScanDateIso8601 = DateTimeUtils.GetISODateString(scanDate, utcOffset != TimeSpan.MinValue ? utcOffset : (TimeSpan?)null);
            // This is empty when no time zone was chosen, for example when the Exchange or SQL
            // date won.
            explore.ScanDateTimeZone = timeZone?.Id ?? "";
        }

        /// <summary>
        /// Produces one ManagementPlanDetails per issue, in input order. An empty list gives an
        /// empty result, and a null list throws in the foreach.
        /// </summary>
        private static List<ManagementPlanDetails> ManagementPlanScan(List<IssueDetail> issueList)
        {
            List<ManagementPlanDetails> managementPlanList = new List<ManagementPlanDetails>();

            foreach (var issue in issueList)
            {
                ManagementPlanDetails managementPlan = GetIssueDetails(issue);
                managementPlanList.Add(managementPlan);
            }

            return managementPlanList;
        }

        /// <summary>
        /// Builds its result from issueList exactly as ManagementPlanScan does, one entry per issue
        /// in input order.
        /// </summary>
        private static List<ManagementPlanDetails> ManagementPlanOldScan(List<IssueDetail> issueList, List<IssueDetail> oldIssueList, string oldAdRunDate)
        {
            List<ManagementPlanDetails> managementPlanList = new List<ManagementPlanDetails>();

            foreach (var issue in issueList)
            {
                ManagementPlanDetails managementPlan = GetIssueDetails(issue);
                managementPlanList.Add(managementPlan);
            }

            return managementPlanList;
        }

        /// <summary>
        /// A null survey list returns null, not an empty list. Otherwise every survey's issues are
        /// flattened into one list, and each SurveyIssueDetail is cast to its IssueDetail base
        /// type.
        /// </summary>
        public static List<IssueDetail> GetSurveyIssues(List<Survey> surveys)
        {
            if (surveys == null)
                return null;            

            List<SurveyIssueDetail> surveyIssueDetails = surveys.SelectMany(a => SurveyHelper.GetSurveyIssues(a)).ToList();            
            return surveyIssueDetails.Cast<IssueDetail>().ToList();
        }

        /// <summary>
        /// Builds the network management plan and marks the network categories as covered on
        /// explore. The old data's issues are gathered with the old exception survey and no
        /// surveys, while the current issues receive the full survey list.
        /// </summary>
        private static void NetworkManagementPlan(NetworkAssessment.SQLite.Data.AssessmentData networkData, NetworkAssessment.SQLite.Data.AssessmentData oldnetworkData, Survey issueExceptionSurvey, Survey oldIssueExceptionSurvey, List<IssueDetail> networkSurveyIssues, List<IssueDetail> networkOldSurveyIssues, IReportStyle reportStyle, Dashboard explore, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, List<Survey> surveys, bool isAGNIST)
        {
            List<IssueDetail> issueDetails = null;
            List<IssueDetail> old_issueDetails = null;
            List<ManagementPlanDetails> managementPlanList = new List<ManagementPlanDetails>();
            
            if (oldnetworkData != null)
            {
                old_issueDetails = NetworkIssueUtil.GetIssueDetails(oldnetworkData, null, null, null, oldIssueExceptionSurvey, null, savedServices, reportParameterCollection, isAGNIST);
                if (networkOldSurveyIssues != null)
                {
                    old_issueDetails.AddRange(networkOldSurveyIssues);
                }
            }
            issueDetails = NetworkIssueUtil.GetIssueDetails(networkData, null, null, surveys, issueExceptionSurvey, null, savedServices, reportParameterCollection, isAGNIST);
            // Scored issues are sorted before the survey issues are appended, so survey issues
            // come last until the final sort by RiskScore. Because OrderByDescending is stable,
            // entries with equal RiskScore keep this order.
            issueDetails = issueDetails.OrderByDescending(x => x.Score).ToList();
            if (networkSurveyIssues != null)
            {
                issueDetails.AddRange(networkSurveyIssues);
            }

            if (oldnetworkData != null)
            {
                // The old run date is passed as a string, formatted with the current culture.
                managementPlanList = ManagementPlanOldScan(issueDetails, old_issueDetails, oldnetworkData.runDate.ToString());
            }
            else
            {
                managementPlanList = ManagementPlanScan(issueDetails);
            }

            managementPlanList = managementPlanList.OrderByDescending(x => x.RiskScore).ToList();
            explore.ManagementPlans.NetworkManagementPlan = managementPlanList;
            ManagementPlanCategoryMappings.SetNetworkCovered(explore);
        }

        /// <summary>
        /// Builds the security management plan in the same way as the network plan, except that the
        /// old issue details are also passed into the current GetIssueDetails call. The current run
        /// uses ccw as its only survey, and the old run uses the old exception survey.
        /// </summary>
        private static void SecurityManagementPlan(SecurityAssessment securityData, Issue.ReportParameterCollection reportParameterCollection, List<WifiScan> wifiScans, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans,List<OpenVas7Scan> oldInternalScans, SecurityAssessment oldSecurityData, List<WifiScan> oldWifiscans, OpenVasBuilder oldOpenVasBuilder, List<IssueDetail> securitySurveyIssues, List<IssueDetail> securityOldSurveyIssues, Survey issueExceptionSurvey, Survey oldIssueExceptionSurvey, Dashboard explore,Survey ccw)
        {
            List<IssueDetail> issueDetails = null;
            List<IssueDetail> old_issueDetails = null;
            List<ManagementPlanDetails> managementPlanList = new List<ManagementPlanDetails>();
            if (oldSecurityData != null)
            {
                old_issueDetails = SecurityIssueUtil.GetIssueDetails(oldSecurityData, reportParameterCollection, oldWifiscans, null, new List<Survey>() { oldIssueExceptionSurvey }, oldIssueExceptionSurvey, oldOpenVasBuilder, oldInternalScans, false, null, null);
                if (securityOldSurveyIssues != null)
                {
                    old_issueDetails.AddRange(securityOldSurveyIssues);
                }
            }

            issueDetails = SecurityIssueUtil.GetIssueDetails(securityData, reportParameterCollection, wifiScans, old_issueDetails, new List<Survey>() { ccw }, issueExceptionSurvey, openVasBuilder, internalScans, false, null, null);
            // No RiskScore sort follows, so the stored security plan keeps this order: scored
            // issues by Score descending, followed by the survey issues in their given order.
            issueDetails = issueDetails.OrderByDescending(x => x.Score).ToList();
            if (securitySurveyIssues != null)
            {
                issueDetails.AddRange(securitySurveyIssues);
            }

            if (oldSecurityData != null)
            {
                managementPlanList = ManagementPlanOldScan(issueDetails, old_issueDetails, oldSecurityData.RunDate.ToString());
            }
            else
            {
                managementPlanList = ManagementPlanScan(issueDetails);
            }
            explore.ManagementPlans.SecurityManagementPlan = managementPlanList;
            // Marks the security categories as covered after the plan is stored.
            ManagementPlanCategoryMappings.SetSecurityCovered(explore);
        }

        /// <summary>
        /// Exchange variant of the same pattern. The old issue details are handed to the current
        /// GetIssueDetails call, and the old run date is already a string, so it is passed through
        /// unchanged.
        /// </summary>
        private static void ExchangeManagementPlan(ExchangeAssessment2 exchangeData, ExchangeAssessment2 oldExchangeData, List<IssueDetail> exchangeSurveyIssues, List<IssueDetail> exchangeOldSurveyIssues, Survey issueExceptionSurvey, Survey oldIssueExceptionSurvey, Dashboard explore, Issue.ReportParameterCollection reportParameterCollection)
        {
            List<IssueDetail> issueDetails = null;
            List<IssueDetail> old_issueDetails = null;
            List<ManagementPlanDetails> managementPlanList = new List<ManagementPlanDetails>();

            if (oldExchangeData != null)
            {
                old_issueDetails = ExchangeIssueUtil.GetIssueDetails(oldExchangeData, oldIssueExceptionSurvey, null, reportParameterCollection);
                if (exchangeOldSurveyIssues != null)
                {
                    old_issueDetails.AddRange(exchangeOldSurveyIssues);
                }
            }

            issueDetails = ExchangeIssueUtil.GetIssueDetails(exchangeData, issueExceptionSurvey, old_issueDetails, reportParameterCollection);
            issueDetails = issueDetails.OrderByDescending(x => x.Score).ToList();
            if (exchangeSurveyIssues != null)
            {
                issueDetails.AddRange(exchangeSurveyIssues);
            }

            if (oldExchangeData != null)
            {
                managementPlanList = ManagementPlanOldScan(issueDetails, old_issueDetails, oldExchangeData.runDate);
            }
            else
            {
                managementPlanList = ManagementPlanScan(issueDetails);
            }

            managementPlanList = managementPlanList.OrderByDescending(x => x.RiskScore).ToList();
            explore.ManagementPlans.ExchangeManagementPlan = managementPlanList;
            ManagementPlanCategoryMappings.SetExchangeCovered(explore);
        }    

        /// <summary>
        /// Builds the GDPR risk-treatment list from the data-protection impact issues. Unlike the
        /// other plans, no survey issues are appended and no covered-categories mapping is updated.
        /// </summary>
        private static void GDPRRiskTreatment(List<Survey> surveys, SecurityAssessment securityData, NetworkAssessment.SQLite.Data.AssessmentData networkData, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, IReportStyle reportStyle, Dashboard explore, string[] savedServices)
        {
            List<IssueDetail> issueDetails = null;
            List<ManagementPlanDetails> managementPlanList = new List<ManagementPlanDetails>();

            issueDetails = DataProtectionImpactAssessment.GetGDPRIssueDetails(surveys, securityData, networkData, internalScanList, externalScansList, reportStyle, savedServices, false);
            // Mitigation reasons are applied to the issues before they are converted into plan
            // entries.
            issueDetails = GetMitigationReason(issueDetails);
            managementPlanList = ManagementPlanScan(issueDetails);

            managementPlanList = managementPlanList.OrderByDescending(x => x.RiskScore).ToList();
            explore.ManagementPlans.GDPRRiskTreatment = managementPlanList;
        }

        /// <summary>
        /// Builds the HIPAA plan only when all six HIPAA surveys are present and wifiScans is not
        /// null. If either condition fails, explore.ManagementPlans.HIPAAManagementPlan is left
        /// untouched.
        /// </summary>
        private static void HIPAAManagementPlan(SecurityAssessment securityData, NetworkAssessment.SQLite.Data.AssessmentData networkData, List<Survey> currentSurveys, List<WifiScan> wifiScans, Survey exceptionWorksheet, OpenVasBuilder externalScansList, Dashboard explore, string[] savedServices)
        {
            List<Survey> surveys = new List<Survey>();
            List<ManagementPlanDetails> managementPlanList = new List<ManagementPlanDetails>();

            Survey onSiteSurvey = null;
            Survey securityException = null;
            Survey userIdentification = null;
            Survey networkIdentification = null;
            Survey computerIdentification = null;
            Survey inactiveComputersIdentification = null;

            // If any lookup throws, the remaining surveys are not collected. The count check below
            // then fails and the HIPAA plan is skipped.
            try
            {
                SurveyHelper.SetAndAddSurveyIfItExists(ref onSiteSurvey, currentSurveys, HipaaConstants.TITLE_ONSITESURVEY, surveys);
                SurveyHelper.SetAndAddSurveyIfItExists(ref securityException, currentSurveys, HipaaConstants.TITLE_SECURITYEXCEPTION, surveys);
                SurveyHelper.SetAndAddSurveyIfItExists(ref userIdentification, currentSurveys, HipaaConstants.TITLE_USERIDENTIFICATION, surveys);
                SurveyHelper.SetAndAddSurveyIfItExists(ref networkIdentification, currentSurveys, HipaaConstants.TITLE_NETWORKIDENTIFICATION, surveys);
                SurveyHelper.SetAndAddSurveyIfItExists(ref computerIdentification, currentSurveys, HipaaConstants.TITLE_COMPUTERIDENTIFICATION, surveys);
                SurveyHelper.SetAndAddSurveyIfItExists(ref inactiveComputersIdentification, currentSurveys, HipaaConstants.TITLE_INACTIVECOMPUTERIDENTIFICATION, surveys);
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error generating document: " + ex);
            }

            // The surveys list is used here only as a presence check, since HIPAAIssueUtil
            // receives currentSurveys directly. Six entries must have been added by the lookups
            // above.
            if (surveys.Count == 6 && wifiScans != null)
            {
                var issueDetails = HIPAAIssueUtil.GetIssueDetails(networkData, securityData, wifiScans, null, currentSurveys, exceptionWorksheet, externalScansList, savedServices, false);
                managementPlanList = ManagementPlanScan(issueDetails);
                managementPlanList = managementPlanList.OrderByDescending(x => x.RiskScore).ToList();
                explore.ManagementPlans.HIPAAManagementPlan = managementPlanList;
            }
        }
    }
}
