/*
 * Fills the management-plan lists of a Dashboard, one list per assessment kind. Each static method
 * gathers issue details from that kind's issue utility or report class and turns them into
 * ManagementPlanDetails through ManagementPlanScan. It then sorts the result in descending order
 * of RiskScore and stores it on the matching property of explore.ManagementPlans. The framework
 * plans (CL, NIST, CMMC, UK GDPR) are built only when their survey set or level check passes;
 * otherwise the Dashboard property is left as it was. The lower helpers copy one IssueDetail into
 * a ManagementPlanDetails and read its Word runs, which are treated as groups of three.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Openvas;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.Issue;
using NetworkAssessment.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Reports.Portal.DataExplore;

namespace NetworkAssessment.Reports.Portal
{
    public partial class DataExploreReport
    {

        

        /// <summary>
        /// Builds the CL plan from the network and security issue lists, which are worked out first
        /// and handed to the CL issue utility. Both lists are computed even when the gate below
        /// then skips the plan.
        /// </summary>
        static void CLManagementPlan(SecurityAssessment securityData, AssessmentData networkData, List<Survey.Model.Survey> currentSurveys, List<WifiScan> wifiScans, Survey.Model.Survey exceptionWorksheet, OpenVasBuilder externalScansList, List<OpenVas7Scan> internalScans, Dashboard explore, string[] savedServices, ReportParameterCollection reportParameterCollection)
        {
            // A null is passed in the fourth argument here and in the other issue-utility calls in
            // this file.
            List<IssueDetail> networkIssueReport2 = Reports.NetworkAssessmentReports.Util.NetworkIssueUtil.GetIssueDetails(networkData, wifiScans, null, currentSurveys, exceptionWorksheet, externalScansList, savedServices, reportParameterCollection);
            List<global::NetworkAssessment.Util.IssueDetail> securityIssueUtil = Reports.SecurityAssessmentReports.Util.SecurityIssueUtil.GetIssueDetails(securityData, reportParameterCollection, wifiScans, null, currentSurveys, exceptionWorksheet, externalScansList, internalScans);

            List<Survey.Model.Survey> currentCL = Reports.Consolidated.ConsolidatedRiskReport.SetCLSurveys(currentSurveys);
            List<ManagementPlanDetails> clIssuesDetailList = new List<ManagementPlanDetails>();
            // The plan is built only when SetCLSurveys yields exactly eight surveys and wifi scans
            // are present. With seven surveys, or with a null wifiScans, CLManagementPlan keeps
            // its earlier value.
            if (currentCL.Count == 8 && wifiScans != null)
            {
                List<global::NetworkAssessment.Util.IssueDetail> clReport = Reports.CyberLiabilityInsuranceReports.Util.CyberInsuranceIssueUtil.GetIssueDetails(networkData, securityData, currentSurveys, 
                    exceptionWorksheet, externalScansList, networkIssueReport2, securityIssueUtil);
                clIssuesDetailList = ManagementPlanScan(clReport);
                clIssuesDetailList = clIssuesDetailList.OrderByDescending(x => x.RiskScore).ToList();
                explore.ManagementPlans.CLManagementPlan = clIssuesDetailList;
            }
        }
    

        /// <summary>
        /// Builds the NIST plan the same way as the CL plan, but it passes an extra true to both
        /// the network and the security issue utility. Its gate is a lower bound rather than an
        /// exact count.
        /// </summary>
        static void NistManagementPlan(SecurityAssessment securityData, ReportParameterCollection reportParameterCollection, AssessmentData networkData, List<Survey.Model.Survey> currentSurveys, List<WifiScan> wifiScans, Survey.Model.Survey exceptionWorksheet, OpenVasBuilder externalScansList, List<OpenVas7Scan> internalScans, Dashboard explore, string[] savedServices)
        {
            List<global::NetworkAssessment.Util.IssueDetail> networkIssueReport3 = Reports.NetworkAssessmentReports.Util.NetworkIssueUtil.GetIssueDetails(networkData, wifiScans, null, currentSurveys, exceptionWorksheet, externalScansList, savedServices, reportParameterCollection, true);
            List<global::NetworkAssessment.Util.IssueDetail> securityIssueUtil = Reports.SecurityAssessmentReports.Util.SecurityIssueUtil.GetIssueDetails(securityData, reportParameterCollection, wifiScans, null, currentSurveys, exceptionWorksheet, externalScansList, internalScans,true);


            List<Survey.Model.Survey> currentNist = Reports.Consolidated.ConsolidatedRiskReport.SetNistSurveys(currentSurveys);
            List<ManagementPlanDetails> nistIssuesDetailList = new List<ManagementPlanDetails>();
            // Any count of eleven or more passes, so twelve NIST surveys still produce a plan; ten
            // do not.
            if (currentNist.Count >= 11 && wifiScans != null)
            {
                List<global::NetworkAssessment.Util.IssueDetail> nistReport = Reports.NIST.Util.NistIssueUtil.GetIssueDetails(networkData, securityData, currentSurveys, exceptionWorksheet, externalScansList, networkIssueReport3, securityIssueUtil);
                nistIssuesDetailList = ManagementPlanScan(nistReport);
                nistIssuesDetailList = nistIssuesDetailList.OrderByDescending(x => x.RiskScore).ToList();
                explore.ManagementPlans.NistManagementPlan = nistIssuesDetailList;
            }
        }

        /// <summary>
        /// Builds the CMMC plan for the level given as a string. Higher levels add their issues on
        /// top of the lower ones.
        /// </summary>
        static void CmmcManagementPlan(SecurityAssessment securityData, AssessmentData networkData, List<Survey.Model.Survey> currentSurveys, List<WifiScan> wifiScans, 
            Survey.Model.Survey exceptionWorksheet, OpenVasBuilder externalScansList, List<OpenVas7Scan> internalScans, Dashboard explore, string[] savedServices,
            ReportParameterCollection reportParameterCollection, string cmmcLevel)
        {
            List<IssueDetail> networkIssueUtil = Reports.NetworkAssessmentReports.Util.NetworkIssueUtil.GetIssueDetails(networkData, wifiScans, null, currentSurveys, exceptionWorksheet, 
                externalScansList, savedServices, reportParameterCollection);
            List<IssueDetail> securityIssueUtil = Reports.SecurityAssessmentReports.Util.SecurityIssueUtil.GetIssueDetails(securityData, reportParameterCollection, wifiScans, null, currentSurveys, exceptionWorksheet, externalScansList, internalScans);

            List<Survey.Model.Survey> currentCmmc = Reports.Consolidated.ConsolidatedRiskReport.SetCmmcSurveys(currentSurveys, cmmcLevel);
            List<ManagementPlanDetails> cmmcIssuesDetailList = new List<ManagementPlanDetails>();
            List<IssueDetail> cmmcIssueDetailList = new List<IssueDetail>();
            // Only the exact strings "1", "2" and "3" are accepted; any other value, such as "4"
            // or null, leaves CmmcManagementPlan unchanged.
            if (cmmcLevel == "1" || cmmcLevel == "2" || cmmcLevel == "3")
            {
                // Issues are appended in level order before scanning. For cmmcLevel "2" the list
                // holds the level-1 issues followed by the level-2 issues, and the sort below then
                // reorders them by RiskScore.
                cmmcIssueDetailList.AddRange(Reports.CMMC.Util.CmmcIssueUtil.GetIssueDetailsLevel1(networkData, securityData, wifiScans, currentSurveys,
                     exceptionWorksheet, externalScansList, networkIssueUtil, securityIssueUtil, savedServices));
                if (cmmcLevel == "2" || cmmcLevel == "3")
                {
                    cmmcIssueDetailList.AddRange(Reports.CMMC.Util.CmmcIssueUtil.GetIssueDetailsLevel2(networkData, securityData, wifiScans, currentSurveys,
                                                                exceptionWorksheet, externalScansList, networkIssueUtil, securityIssueUtil));
                }
                if (cmmcLevel == "3")
                {
                    cmmcIssueDetailList.AddRange(Reports.CMMC.Util.CmmcIssueUtil.GetIssueDetailsLevel3(networkData, securityData, wifiScans, currentSurveys,
                                                                exceptionWorksheet, externalScansList, networkIssueUtil, securityIssueUtil));
                }
                
                cmmcIssuesDetailList = ManagementPlanScan(cmmcIssueDetailList);
                cmmcIssuesDetailList = cmmcIssuesDetailList.OrderByDescending(x => x.RiskScore).ToList();
                explore.ManagementPlans.CmmcManagementPlan = cmmcIssuesDetailList;
            }
            
        }

        /// <summary>
        /// Builds the UK GDPR risk-treatment plan from eight worksheets looked up by title. It
        /// needs all eight to be collected in ukgdpr before anything is stored on explore.
        /// </summary>
        static void UKGDPRRiskTreatment(List<Survey.Model.Survey> surveys, SecurityAssessment securityData, AssessmentData networkData, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, IReportStyle reportStyle, Dashboard explore, string[] savedServices)
        {
            List<Survey.Model.Survey> ukgdpr = new List<Survey.Model.Survey>();
            List<IssueDetail> ukgdprIssueDetails = null;
            List<ManagementPlanDetails> rtIssueDetailsList = new List<ManagementPlanDetails>();
            var ukComplianceSurvey = (Survey.Model.Survey)null;
            var iso27001ComplianceSurvey = (Survey.Model.Survey)null;
            var assetInventorySurvey = (Survey.Model.Survey)null;
            var userAccessReviewSurvey = (Survey.Model.Survey)null;
            var siteWalkthroughSurvey = (Survey.Model.Survey)null;
            var compensatingSurvey = (Survey.Model.Survey)null;
            var extPortUseSurvey = (Survey.Model.Survey)null;
            var personalDataScanSelectionSurvey = (Survey.Model.Survey)null;
            // Holds the title of the lookup in progress, so the catch block can report which
            // survey was being fetched when a lookup threw.
            var currentSurveyName = "";
            try
            {
                // Each title is recorded just before its lookup. The ArgumentException thrown
                // below therefore names the survey whose lookup failed, while the first
                // exception's message goes only to the log.
                currentSurveyName = Survey.Builders.GDPR.GdprConstants.TITLE_UKCOMPLIANCEWORKSHEET;
                SurveyHelper.SetAndAddSurveyIfItExists(ref ukComplianceSurvey, surveys, Survey.Builders.GDPR.GdprConstants.TITLE_UKCOMPLIANCEWORKSHEET, ukgdpr);
                
                currentSurveyName = Survey.Builders.GDPR.GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE;
                SurveyHelper.SetAndAddSurveyIfItExists(ref iso27001ComplianceSurvey, surveys, Survey.Builders.GDPR.GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE, ukgdpr);
                
                currentSurveyName = Survey.Builders.GDPR.GdprConstants.TITLE_ASSETINVENTORYWORKSHEET;
                SurveyHelper.SetAndAddSurveyIfItExists(ref assetInventorySurvey, surveys, Survey.Builders.GDPR.GdprConstants.TITLE_ASSETINVENTORYWORKSHEET, ukgdpr);
                
                currentSurveyName = Survey.Builders.GDPR.GdprConstants.TITLE_USERACCESSREVIEWWORKSHEET;
                SurveyHelper.SetAndAddSurveyIfItExists(ref userAccessReviewSurvey, surveys, Survey.Builders.GDPR.GdprConstants.TITLE_USERACCESSREVIEWWORKSHEET, ukgdpr);
                
                currentSurveyName = Survey.Builders.GDPR.GdprConstants.TITLE_SITEWALKTHROUGHCHECKLIST;
                SurveyHelper.SetAndAddSurveyIfItExists(ref siteWalkthroughSurvey, surveys, Survey.Builders.GDPR.GdprConstants.TITLE_SITEWALKTHROUGHCHECKLIST, ukgdpr);
                
                currentSurveyName = Survey.Builders.GDPR.GdprConstants.TITLE_COMPENSATINGWORKSHEET;
                SurveyHelper.SetAndAddSurveyIfItExists(ref compensatingSurvey, surveys, Survey.Builders.GDPR.GdprConstants.TITLE_COMPENSATINGWORKSHEET, ukgdpr);
                
                currentSurveyName = Survey.Builders.GDPR.GdprConstants.TITLE_EXTERNALPORTUSEWORKSHEET;
                SurveyHelper.SetAndAddSurveyIfItExists(ref extPortUseSurvey, surveys, Survey.Builders.GDPR.GdprConstants.TITLE_EXTERNALPORTUSEWORKSHEET, ukgdpr);
                
                currentSurveyName = Survey.Builders.GDPR.GdprConstants.TITLE_PERSONALDATASCANSYSTEMSELECTIONWORKSHEET;
                SurveyHelper.SetAndAddSurveyIfItExists(ref personalDataScanSelectionSurvey, surveys, Survey.Builders.GDPR.GdprConstants.TITLE_PERSONALDATASCANSYSTEMSELECTIONWORKSHEET, ukgdpr);
            }
            catch (Exception ex)
            {
                ReportLogger.Log(ex.Message);
                throw new ArgumentException("Missing Survey: " + currentSurveyName);
            }


            // Eight is the number of lookups above; with fewer collected surveys the plan is
            // skipped. Once the gate passes, the full survey list, not just the eight, is passed
            // on to GetUKGDPRIssueDetails.
            if (ukgdpr.Count == 8)
            {
                ukgdprIssueDetails = Reports.UKGDPR.DataProtectionImpactAssessment2.GetUKGDPRIssueDetails(surveys, securityData, networkData, internalScanList, externalScansList,savedServices, reportStyle);
                // GetMitigationReason runs between collecting the issues and scanning them; only
                // this plan goes through it.
                ukgdprIssueDetails = GetMitigationReason(ukgdprIssueDetails);
                rtIssueDetailsList = ManagementPlanScan(ukgdprIssueDetails);
                rtIssueDetailsList = rtIssueDetailsList.OrderByDescending(x => x.RiskScore).ToList();
                explore.ManagementPlans.UKGDPRRiskTreatment = rtIssueDetailsList;
            }
        }

        /// <summary>
        /// Builds the SQL Server plan with no gate: the property is always replaced, even with an
        /// empty list.
        /// </summary>
        static void SQLManagementPlan(SqlServer sqlData, ReportParameterCollection reportParameterCollection, IReportStyle reportStyle, Dashboard explore)
        {
            List<IssueDetail> sqlIssueDetails = SQLServerAssessmentReports.SqlServerHealthReport2.GetIssueDetails(sqlData, reportParameterCollection, reportStyle );
            List<ManagementPlanDetails> issuesDetailList = new List<ManagementPlanDetails>();

            issuesDetailList = ManagementPlanScan(sqlIssueDetails);
            issuesDetailList = issuesDetailList.OrderByDescending(x => x.RiskScore).ToList();

            explore.ManagementPlans.SQLManagementPlan = issuesDetailList;

            // Called only after SQLManagementPlan has been assigned, and with the same Dashboard.
            ManagementPlanCategoryMappings.SetSqlCovered(explore);

        }


        /// <summary>
        /// Builds the backup and disaster recovery plan with no gate. It passes false as the third
        /// argument to the needs-analysis report's issue collection.
        /// </summary>
        static void BDRManagementPlan(List<Survey.Model.Survey> surveys, AssessmentData networkData, ReportParameterCollection reportParameterCollection, Dashboard explore)
        {
            List<IssueDetail> bdrIssueDetails = BdrAssessmentReports.BdrNeedsAnalysisReport2.GetIssueDetails(networkData, surveys, false ,reportParameterCollection);
            List<ManagementPlanDetails> issuesDetailList = new List<ManagementPlanDetails>();

            issuesDetailList = ManagementPlanScan(bdrIssueDetails);
            issuesDetailList = issuesDetailList.OrderByDescending(x => x.RiskScore).ToList();

            explore.ManagementPlans.BDRManagementPlan = issuesDetailList;
        }

        /// <summary>
        /// Builds the Microsoft cloud plan with no gate. The category mapping is then updated on
        /// the same Dashboard once the plan is stored.
        /// </summary>
        static void MCAManagementPlan(List<Survey.Model.Survey> surveys, CloudData cloudData, ReportParameterCollection reportParameterCollection, Dashboard explore)
        {
            List<IssueDetail> mcaIssueDetails = MicrosoftCloudAssessmentReports.Util.MicrosoftCloudIssueUtil.GetIssueDetails(cloudData, surveys, null, reportParameterCollection);
            List<ManagementPlanDetails> issuesDetailList = new List<ManagementPlanDetails>();

            issuesDetailList = ManagementPlanScan(mcaIssueDetails);
            issuesDetailList = issuesDetailList.OrderByDescending(x => x.RiskScore).ToList();

            explore.ManagementPlans.MCAMManagementPlan = issuesDetailList;

            ManagementPlanCategoryMappings.SetMcamCovered(explore);
        }

        /// <summary>
        /// Builds the TELBEVAN plan from issues that its utility returns grouped by category.
        /// </summary>
        static void TELBEVANManagementPlan(AssessmentData ad, SecurityAssessment security, string[] savedServices, OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, 
            ReportParameterCollection reportParameterCollection, Dashboard explore)
        {
            // DataCollection bundles every input the TELBEVAN utility reads, so it can be passed
            // as a single argument.
            NetworkAssessment.Util.Issues.TELBEVAN.TELBEVANIssueUtil.DataCollection data = new NetworkAssessment.Util.Issues.TELBEVAN.TELBEVANIssueUtil.DataCollection(ad, security, savedServices, openVasBuilder, wifiScans, reportParameterCollection);
            // Flattens the per-category groups, found in Values, into one list. Category grouping
            // is lost here, and the final order comes from the RiskScore sort.
            List<TELBEVANIssueDetail> telbevanIssueDetails = NetworkAssessment.Util.Issues.TELBEVAN.TELBEVANIssueUtil.GetAllTelbevanIssuesByCategory(data).Values.SelectMany(v=> v).ToList();
            List<IssueDetail> issues = new List<IssueDetail>();

            // Copies each issue into a List<IssueDetail>, because List<TELBEVANIssueDetail> cannot be
            // passed where List<IssueDetail> is expected.
            foreach (TELBEVANIssueDetail issue in telbevanIssueDetails)
            {
                issues.Add(issue);
            }

            List<ManagementPlanDetails> issuesDetailList = new List<ManagementPlanDetails>();

            issuesDetailList = ManagementPlanScan(issues);
            issuesDetailList = issuesDetailList.OrderByDescending(x => x.RiskScore).ToList();

            explore.ManagementPlans.TELBEVANManagementPlan = issuesDetailList;
        }



        /// <summary>
        /// Copies one IssueDetail into a ManagementPlanDetails. Score, Severity and Probability
        /// become strings, and the optional text fields are set only when they are present.
        /// </summary>
        static ManagementPlanDetails GetIssueDetails(IssueDetail issue)
        {
            ManagementPlanDetails issueReport = new ManagementPlanDetails();

            issueReport.IssueCodeId = issue.IssueCodeId;
            // RiskScore is the string form of Score, so the OrderByDescending calls in this file
            // compare these strings.
            issueReport.RiskScore = issue.Score.ToString();
            issueReport.Recommendation = issue.Recommendation;
            issueReport.Severity = issue.Severity.ToString();
            issueReport.Probability = issue.Probability.ToString();
            // Title and Issue are converted without a null check, unlike the optional fields
            // below.
            issueReport.Title = issue.Title.ToString();
            issueReport.Issue = issue.Issue.ToString();
            issueReport.Categories = issue.Categories;
            // Starts as an empty list, so a caller gets an empty IssueData rather than null when
            // the issue has no runs.
            issueReport.IssueData = new List<Reports.Portal.DataExplore.IssueData>();

            if (issue.AdditionalInformation != null)
            {
                issueReport.AdditionalInformation = issue.AdditionalInformation.ToString();
            }

            // When Cfr, AdditionalInformation or MitigationReason is null, the matching property
            // keeps its default value.
            if (issue.Cfr != null)
            {
                issueReport.Cfr = issue.Cfr.ToString();
            }

            if (issue.MitigationReason != null)
            {
                issueReport.MitigationReason = issue.MitigationReason.ToString();
            }

            // The runs are read only when present; GetIsssueData walks them in groups of three.
            if (issue.AdditionalInformationRuns != null)
            {
                issueReport.IssueData = GetIsssueData(issue);
            }
            return issueReport;
        }

        /// <summary>
        /// Walks each issue's AdditionalInformationRuns three at a time, checking the second run of
        /// each group for strikethrough. It hands back the same list instance it was given.
        /// </summary>
        static List<IssueDetail> GetMitigationReason(List<IssueDetail> issueList)
        {
       
            // The runs are read without a null check here; an issue whose
            // AdditionalInformationRuns is null would throw at the Count below.
            foreach (IssueDetail issue in issueList)
            {
                var counter = 0;
                var enSpace = 3;
                // Integer division, so 7 runs give 2.
                var arrayCount = (issue.AdditionalInformationRuns.Count / enSpace);
                // The counter cycles 0, 1, 2, so runs at positions 1, 4, 7 and so on are
                // inspected. For each issue, the loop stops at the first of these that is not
                // single-struck-through.
                foreach (Independentsoft.Office.Word.Run run in issue.AdditionalInformationRuns)
                {
                    if (counter == 1)
                    {
                        if (run.SingleStrikethrough == Independentsoft.Office.ExtendedBoolean.False)
                        {
                            break;
                        }
                    }
                    else if (counter == 2)
                    {
                        // The counter is reset without being incremented, so the next run is
                        // treated as position 0 of a new group.
                        counter = 0;
                        continue;
                    }
                    counter++;
                }
            }
            return issueList;
        }

        /// <summary>
        /// Builds one IssueData for the second run of every group of three runs in the issue's
        /// additional information. For runs at positions 0 to 5, the entries come from positions 1
        /// and 4.
        /// </summary>
        public static List<IssueData> GetIsssueData(IssueDetail issue)
        {
            
            
            List<IssueData> issueDataList = new List<IssueData>();
            var counter = 0;
            foreach (Independentsoft.Office.Word.Run run in issue.AdditionalInformationRuns)
            {
                // Only position 1 of each group produces an entry; positions 0 and 2 only move the
                // counter.
                if (counter == 1)
                {
                    IssueData issueData = new IssueData();

                    // When a run holds several Text elements, each one overwrites InfoString, so
                    // the last Text element's value is kept. With no Text element, InfoString is
                    // never set.
                    foreach (Independentsoft.Office.IContentElement element in run.GetContentElements())
                    {
                        var type = element.GetType().ToString();
                        Independentsoft.Office.Word.Text text = element as Independentsoft.Office.Word.Text;
                        if (element is Independentsoft.Office.Word.Text)
                        {
                            issueData.InfoString = text.Value;
                            
                        }


                    }
                    // The entry counts as mitigated when its run is not single-struck-through, or
                    // when the issue carries any non-empty MitigationReason. In the second case
                    // every entry of that issue is marked mitigated.
                    if (run.SingleStrikethrough == Independentsoft.Office.ExtendedBoolean.False || !string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        issueData.IsMitigated = true;
                    }
                    else
                    {
                        issueData.IsMitigated = false;
                    }

                    issueDataList.Add(issueData);
                    
                }
                else if (counter == 2)
                {
                    // Resetting without incrementing makes the following run position 0 of the
                    // next group, matching GetMitigationReason's walk.
                    counter = 0;
                    continue;
                }
                
                counter++;
                

            }
            return issueDataList;

        }
        /// <summary>
        /// Returns the assessment's domains, plus a "No Domain" workgroup entry with id -1 when
        /// there are no domains or some computers belong to none.
        /// </summary>
        static List<SqlDomain> GetDomainsOrNoDomain(AssessmentData data)
        {
            List<SqlDomain> domains = new List<SqlDomain>();

            // With a null data the list stays empty. The empty-count test below is then true
            // before GetNoDomainComputerCount is reached, so the result is a list holding only the
            // "No Domain" entry.
            if (data != null)
            {
                domains = data.GetDomains();
            }

            // Example: two domains and three computers without a domain give three entries, the
            // last being the workgroup. Two domains and zero such computers give the two domains
            // unchanged.
            if (domains == null || domains.Count == 0 || data.GetNoDomainComputerCount() > 0)
            {
                // GetDomains may return null; a new list replaces it so the workgroup entry can be
                // added.
                if (domains == null)
                    domains = new List<SqlDomain>();

                // The entry is added to the list that GetDomains returned, not to a copy made
                // here.
                domains.Add(new SqlDomain
                {
                    id = -1,
                    IsWorkgroup = true,
                    Name = "No Domain"
                });
            }

            return domains;
        }
    }
}
