/*
 * Builds the "Evidence of HIPAA Policy Compliance" Word document from assessment data, scan
 * results and HIPAA survey answers, writing it to a stream or returning it as a byte array.
 * GenerateAssessmentDocument switches the thread culture and then sets up a portrait page, styles,
 * headers and a cover. It takes the first survey matching each HIPAA title and builds the issue
 * list and its exception mapping from them. It then appends the fixed sections in order, followed
 * by up to three optional sections, and saves the document only at the very end. The report style
 * lives in a static field for the length of a call.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {
        /// <summary>
        /// Being static, these counters are shared by every call and keep their values from one
        /// report to the next.
        /// </summary>
        public static int _inactiveUsers;
        public static int _inactiveComputers;
        public static int _populatedOuCount;
        public static int _offlineDcCount;
        public static int _onlineDcCount;
        public static int _adminCount;
        public static int _domainAdminCount;
        public static int _potentialRiskCount;
        public static int _severeRiskCount;
        public static int _insecurePorts;
        public static int _osSupportedCount;
        public static int _osExtendedSupportCount;
        public static int _osNotSupportedCount;
        public static int _dhcpErrorCount;
        public static int _computersMissingCriticalPatchCount;

        /// <summary>
        /// Holds the style passed to the current GenerateAssessmentDocument call, assigned at its
        /// start.
        /// </summary>
        private static IReportStyle _reportStyle;

        /// <summary>
        /// Renders into an in-memory stream and returns its contents. Because
        /// GenerateAssessmentDocument logs failures instead of throwing them, a failure before the
        /// save returns an empty array rather than an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment sa, ExchangeAssessment2 exchangeData, bool makeReadOnly, OpenVasBuilder ovb, List<NetworkAssessment.Survey.Model.Survey> survey, List<WifiScan> wifiScans, string[] savedServices)
        {
            // The stream is not disposed here; ToArray copies its buffer before the method
            // returns.
            MemoryStream stream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, stream, data, sa, exchangeData, makeReadOnly, ovb, survey, wifiScans, savedServices);
            return stream.ToArray();
        }

        /// <summary>
        /// Writes nothing to outStream unless every step succeeds, because doc.Save is the last
        /// action inside the try. Any exception inside the try is logged and swallowed, and the
        /// thread culture is then restored.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data, SecurityAssessment sa, ExchangeAssessment2 exchangeData, bool makeReadOnly, OpenVasBuilder ovb, List<NetworkAssessment.Survey.Model.Survey> surveys, List<WifiScan> wifiScans, string[] savedServices)
        {
            // The caller's culture is captured so it can be restored at the end, after the catch,
            // whether or not generation succeeded.
            var savedCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // This runs before the try, so its exceptions reach the caller, and the culture has
            // not been changed yet at that point.
            data.BuildDetectByServiceList(savedServices);
            try
            {
                // An empty or null culture on the data falls back to en-US; any other value is
                // passed to CultureInfo as given.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // Portrait mode and header padding are set on the style object before its portrait
                // page size is read for the section below.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                var officeWordApiUtil = new OfficeWordAPIUtil(theme);
                var chartsAndGraphs = new ChartsAndGraphs(theme);

                // The document has a single section with the shared margins and a portrait page
                // size.
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section s1 = new Section();
                s1.PageMargins = margins;
                s1.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = s1;

                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                OfficeWordAPIUtil.CreateListStyle(doc);
                _reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(_category, "S1", "Evidence of HIPAA Policy Compliance"), IL8NHelper._getstring(_category, "S2", "HIPAA ASSESSMENT"), reportStyle, theme, "");
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(_category, "S3", "HIPAA Assessment"), IL8NHelper._getstring(_category, "S1", "Evidence of HIPAA Policy Compliance") };
                _reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                NetworkAssessment.Survey.Model.Survey onSiteSurvey = null;
                NetworkAssessment.Survey.Model.Survey securityException = null;
                NetworkAssessment.Survey.Model.Survey userIdentificationSurvey = null;
                NetworkAssessment.Survey.Model.Survey networkIdentificationSurvey = null;
                NetworkAssessment.Survey.Model.Survey computerIdentificationSurvey = null;
                NetworkAssessment.Survey.Model.Survey inactiveComputerIdentificationSurvey = null;
                NetworkAssessment.Survey.Model.Survey siteInterviewSurvey = null;
                NetworkAssessment.Survey.Model.Survey policyAndProcedureVerificationSurvey = null;
                NetworkAssessment.Survey.Model.Survey privacyRuleSurvey = null;
                NetworkAssessment.Survey.Model.Survey breachNotificationSurvey = null;
                NetworkAssessment.Survey.Model.Survey exceptionWorksheetSurvey = null;

                // policyVerficationExisting becomes true exactly when the policy-and-procedure
                // survey is found, so it matches the null check that later adds that section.
                bool policyVerficationExisting = false;
                bool policyAgreementTopicExisting = false;
                try
                {
                    // Each lookup below keeps only the first survey with the given title; a
                    // missing title leaves its variable null rather than failing.
                    var onSiteSurveys = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_ONSITESURVEY);
                    if (onSiteSurveys.Count > 0)
                    {
                        onSiteSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_ONSITESURVEY)[0];
                    }

                    var securityExceptionSurveys = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_SECURITYEXCEPTION);
                    if (securityExceptionSurveys.Count > 0)
                    {
                        securityException = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_SECURITYEXCEPTION)[0];
                    }


                    var userIdentificationSurveys = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_USERIDENTIFICATION);
                    if (userIdentificationSurveys.Count > 0)
                    {
                        userIdentificationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_USERIDENTIFICATION)[0];
                    }

                    var networkIdentificationSurveys = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_NETWORKIDENTIFICATION);
                    if (networkIdentificationSurveys.Count > 0)
                    {
                        networkIdentificationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_NETWORKIDENTIFICATION)[0];
                    }

                    var computerIdentificationSurveys = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_COMPUTERIDENTIFICATION);
                    if (computerIdentificationSurveys.Count > 0)
                    {
                        computerIdentificationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_COMPUTERIDENTIFICATION)[0];
                    }

                    var inactiveComputerIdentificationSurveys = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_INACTIVECOMPUTERIDENTIFICATION);
                    if (inactiveComputerIdentificationSurveys.Count > 0)
                    {
                        inactiveComputerIdentificationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_INACTIVECOMPUTERIDENTIFICATION)[0];
                    }

                    var siteInterviewSurveys = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_SITEINTERVIEW);
                    if (siteInterviewSurveys.Count > 0)
                    {
                        siteInterviewSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_SITEINTERVIEW)[0];
                    }

                    var policyAndProcedureVerificationSurveys = SurveyHelper.GetSurveysWithTitle(surveys,
                        HipaaConstants.TITLE_POLICYANDPROCEDUREVERIFICATION);
                    if (policyAndProcedureVerificationSurveys.Count > 0)
                    {
                        policyAndProcedureVerificationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_POLICYANDPROCEDUREVERIFICATION)[0];
                        policyVerficationExisting = true;

                        // The agreement flag is set only when topic "pp1t7" answers "YES" in any
                        // letter case. If no such topic is returned, topics[0] throws, and the
                        // catch below turns that into the generic survey error.
                        var topics = SurveyHelper.GetTopicOrFollowupTopicWithId(policyAndProcedureVerificationSurvey, "pp1t7");
                        if (topics[0].Response.ToUpper().Equals("YES")) policyAgreementTopicExisting = true;
                    }

                    var privacyRuleSurveys = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_PRIVACYRULE);
                    if (privacyRuleSurveys.Count > 0)
                    {
                        privacyRuleSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_PRIVACYRULE)[0];
                    }

                    var breachNotificationSurveys = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_BREACHNOTIFICATIONRULE);
                    if (breachNotificationSurveys.Count > 0)
                    {
                        breachNotificationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_BREACHNOTIFICATIONRULE)[0];
                    }

                    // The exception worksheet is matched by a literal title rather than a
                    // HipaaConstants value.
                    var exceptionWorksheetSurveys = SurveyHelper.GetSurveysWithTitle(surveys, "Issue Exception Worksheet");
                    if (exceptionWorksheetSurveys.Count > 0)
                    {
                        exceptionWorksheetSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "Issue Exception Worksheet")[0];
                    }


                }
                catch (Exception ex)
                {
                    // The detailed cause is logged and replaced with a generic exception. The
                    // outer catch then logs that too, so the report is abandoned and nothing is
                    // saved.
                    ReportLogger.Log("Not all necessary surveys are available: " + ex);
                    throw new Exception("Not all necessary surveys are available.");
                }

                List<HIPAAIssueUtil.HIPAACCW> hipaaccw = null;
                // Issues are computed once and shared by the exception mapping and by several
                // section builders below.
                var issues = HIPAAIssueUtil.GetIssueDetails(data, sa, wifiScans, null, surveys, exceptionWorksheetSurvey, ovb, savedServices, false);
                try
                {
                    // If building the exception mapping from the surveys throws for any reason,
                    // the fallback builds it from the security-exception and exception-worksheet
                    // surveys instead. Either of these may be null at this point.
                    hipaaccw = HIPAAIssueUtil.GetHIPAACCWIssues(surveys, issues, true, false);
                }
                catch (Exception)
                {
                    hipaaccw = HIPAAIssueUtil.BackwardCompatibility(securityException, exceptionWorksheetSurvey, issues);
                }

                GetSelectedChoiceForTopicWithId(onSiteSurvey, hipaaccw);
                // The contents receive the same flags and optional surveys that decide below
                // whether the last three sections are added.
                TableOfContents(doc, policyVerficationExisting, policyAgreementTopicExisting, privacyRuleSurvey, breachNotificationSurvey);

                // Every section from here on is preceded by a page break, except Firewall, which
                // follows Servers and Local Computers on the same flow.
                OfficeWordAPIUtil.AddPageBreak(doc);
                Overview(doc, surveys, policyVerficationExisting);

                OfficeWordAPIUtil.AddPageBreak(doc);
                OverallRisk(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);
                PhysicalEnvironment(doc, onSiteSurvey, hipaaccw);

                OfficeWordAPIUtil.AddPageBreak(doc);
                Users(doc, data, sa, userIdentificationSurvey, networkIdentificationSurvey, onSiteSurvey, computerIdentificationSurvey, hipaaccw);

                OfficeWordAPIUtil.AddPageBreak(doc);
                ServersAndLocalComputers(doc, data, onSiteSurvey, inactiveComputerIdentificationSurvey, hipaaccw, issues, savedServices);

                List<OpenVas5Scan> openVas5Scans = new List<OpenVas5Scan>();
                Firewall(doc, data, onSiteSurvey, ovb, hipaaccw);

                OfficeWordAPIUtil.AddPageBreak(doc);
                Email(doc, data, onSiteSurvey, exchangeData, computerIdentificationSurvey);

                OfficeWordAPIUtil.AddPageBreak(doc);
                Wireless(doc, siteInterviewSurvey, onSiteSurvey, wifiScans, hipaaccw);

                OfficeWordAPIUtil.AddPageBreak(doc);
                Business(doc, data, onSiteSurvey, computerIdentificationSurvey, inactiveComputerIdentificationSurvey, hipaaccw);

                // Nine is the base number the optional sections count up from. Each section that
                // is present first increments it and then receives the new value. With all three
                // surveys present they are numbered 10, 11 and 12; with only the
                // breach-notification survey present, that section gets 10.
                var count = 9;

                if (policyAndProcedureVerificationSurvey != null)
                {
                    count += 1;
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    PolicyAndProceduresVerification(doc, policyAndProcedureVerificationSurvey, hipaaccw, issues, policyAgreementTopicExisting, count);
                }

                if (privacyRuleSurvey != null)
                {
                    count += 1;
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    PrivacyRules(doc, privacyRuleSurvey, hipaaccw, issues, count);
                }
                if (breachNotificationSurvey != null)
                {
                    count += 1;
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    BreachNotificationRules(doc, breachNotificationSurvey, hipaaccw, issues, count);
                }

                // Saving happens only after every section has been built, so a failure in any
                // section leaves outStream untouched.
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                ReportLogger.Log(ex);
            }

            // The restore sits after the try/catch so the original culture comes back after both
            // successful and failed generation.
            Thread.CurrentThread.CurrentCulture = savedCulture;
        }
    }
}
