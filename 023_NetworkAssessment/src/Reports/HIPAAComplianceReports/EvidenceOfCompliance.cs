/*
 * Builds a Word document of HIPAA compliance evidence from assessment data, security and Exchange
 * results, OpenVAS and Wi-Fi scans, and survey answers, and writes it to a stream or returns it as
 * bytes. GenerateAssessmentDocument sets the thread culture and configures the static
 * _reportStyle. It then creates the page setup and cover, finds the needed surveys by title and
 * builds the issue list. Next it writes each report section in a fixed order, separated by page
 * breaks, and restores the original culture at the end. Sections 1–9 are always written; up to
 * three survey-driven sections follow, numbered from 10. Every step runs inside one catch that
 * logs failures instead of throwing, so a failed run simply produces no saved document.
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.IL8N;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System.IO;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Enums;
using Independentsoft.Office.Word.Sections;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {

        /// <summary>
        /// Static counters with default zero; being static, their values are shared by every call
        /// and every thread in the process, not kept per report.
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
        /// Renders the full report into memory and returns the buffer. Generation errors are logged
        /// inside GenerateAssessmentDocument, not thrown. If a failure happens before the document
        /// is saved, this returns an empty array rather than raising an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment sa,
                ExchangeAssessment2 exchangeData, bool makeReadOnly, OpenVasBuilder ovb, List<NetworkAssessment.Survey.Model.Survey> survey, List<WifiScan> wifiScans, string[] savedServices)
        {
            // ToArray returns the whole buffer regardless of stream position, so the stream does
            // not need to be rewound after Save.
            MemoryStream outStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, outStream, data, sa, exchangeData, makeReadOnly, ovb, survey, wifiScans, savedServices);
            return outStream.ToArray();
        }

        /// <summary>
        /// Holds the style for the report being built. Because it is a single static, each call to
        /// GenerateAssessmentDocument replaces the value set by the previous call.
        /// </summary>
        private static IReportStyle _reportStyle;

        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data, SecurityAssessment sa,
                ExchangeAssessment2 exchangeData, bool makeReadOnly, OpenVasBuilder ovb, List<NetworkAssessment.Survey.Model.Survey> surveys, List<WifiScan> wifiScans, string[] savedServices)
        {
            // Captured so the caller's culture can be put back after the run; the restore comes
            // after the catch, so it happens whether generation succeeds or fails.
            System.Globalization.CultureInfo origCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;

            // Runs before the try block, so an exception here reaches the caller directly, unlike
            // failures in the rest of the generation.
            data.BuildDetectByServiceList(savedServices);

            try
            {
                // An empty or null culture falls back to en-US. An unknown culture name throws
                // inside the try; the run is logged as failed and nothing is saved.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // Portrait layout and header padding are set on the shared style before the page
                // size and headers below read from it.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil oau = new OfficeWordAPIUtil(theme);

                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();
                Independentsoft.Office.Word.Sections.PageMargins pageMargins = OfficeWordAPIUtil.Margins;

                Independentsoft.Office.Word.Sections.Section section1 = new Independentsoft.Office.Word.Sections.Section();
                //We are ignoring the PageMargin in reportStyle because it uses doubles and each double will have a changing width. Changing widths equals missed data
                section1.PageMargins = pageMargins;
                section1.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section1;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(doc);
                // Header and footer text come from localized keys S1 and S2, with the English text
                // as the fallback when no translation exists.
                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(EvidenceOfCompliance._category, "S1", "Evidence of HIPAA Policy Compliance"), IL8NHelper._getstring(EvidenceOfCompliance._category, "S2", "HIPAA ASSESSMENT"));
                //add cover page
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(EvidenceOfCompliance._category, "S3", "HIPAA Assessment"), IL8NHelper._getstring(EvidenceOfCompliance._category, "S1", "Evidence of HIPAA Policy Compliance") };
                // The cover table is added after ReportName is assigned on the line above, and
                // before the first page break.
                _reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // +-----------------------+
                // | Get necessary surveys |
                // +-----------------------+

                NetworkAssessment.Survey.Model.Survey siteInterviewSurvey = null;
                // Each survey stays null when no survey with its title is supplied; the section
                // methods receive these nulls as they are.
                NetworkAssessment.Survey.Model.Survey securityExceptionSurvey = null;
                NetworkAssessment.Survey.Model.Survey userIdentificationSurvey = null;
                NetworkAssessment.Survey.Model.Survey networkIdentificationSurvey = null;
                NetworkAssessment.Survey.Model.Survey computerIdentificationSurvey = null;
                NetworkAssessment.Survey.Model.Survey inactiveComputerIdentificationSurvey = null;
                NetworkAssessment.Survey.Model.Survey siteInterviewOrCommentsSurvey = null;
                NetworkAssessment.Survey.Model.Survey policyProceduresVerificationSurvey = null;
                NetworkAssessment.Survey.Model.Survey privacyRulesSurvey = null;
                NetworkAssessment.Survey.Model.Survey breachNotificationRuleSurvey = null;
                NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet = null;
                bool policyProceduresVerification = false;
                bool contingencyPlanTesting = false;
                try
                {
                    // The same pattern repeats for every title: search by title and, if at least
                    // one match exists, keep the first. When several surveys share a title, only
                    // the first one is used.
                    List<NetworkAssessment.Survey.Model.Survey> surveysWithOnsiteTitle = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_ONSITESURVEY);
                    if (surveysWithOnsiteTitle.Count > 0)
                    {
                        siteInterviewSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_ONSITESURVEY)[0];
                    }
                    List<NetworkAssessment.Survey.Model.Survey> surveysWithSecurityTitle = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_SECURITYEXCEPTION);
                    if (surveysWithSecurityTitle.Count > 0)
                    {
                        securityExceptionSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_SECURITYEXCEPTION)[0];
                    }

                    List<NetworkAssessment.Survey.Model.Survey> surveysWithUserIdentificationTitle = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_USERIDENTIFICATION);
                    if (surveysWithUserIdentificationTitle.Count > 0)
                    {
                        userIdentificationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_USERIDENTIFICATION)[0];
                    }
                    List<NetworkAssessment.Survey.Model.Survey> surveysWithNetworkIdentificationTitle = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_NETWORKIDENTIFICATION);
                    if (surveysWithNetworkIdentificationTitle.Count > 0)
                    {
                        networkIdentificationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_NETWORKIDENTIFICATION)[0];
                    }
                    List<NetworkAssessment.Survey.Model.Survey> surveysWithComputerIdentificationTitle = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_COMPUTERIDENTIFICATION);
                    if (surveysWithComputerIdentificationTitle.Count > 0)
                    {
                        computerIdentificationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_COMPUTERIDENTIFICATION)[0];
                    }
                    List<NetworkAssessment.Survey.Model.Survey> surveysWithInactiveComputerTitle = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_INACTIVECOMPUTERIDENTIFICATION);
                    if (surveysWithInactiveComputerTitle.Count > 0)
                    {
                        inactiveComputerIdentificationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_INACTIVECOMPUTERIDENTIFICATION)[0];
                    }

                    List<NetworkAssessment.Survey.Model.Survey> surveysWithSiteInterviewTitle = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_SITEINTERVIEW);
                    if (surveysWithSiteInterviewTitle.Count > 0)
                    {
                        siteInterviewOrCommentsSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_SITEINTERVIEW)[0];
                    }

                    List<NetworkAssessment.Survey.Model.Survey> surveysWithPolicyProceduresVerificationTitle = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_POLICYANDPROCEDUREVERIFICATION);
                    if (surveysWithPolicyProceduresVerificationTitle.Count > 0)
                    {
                        policyProceduresVerificationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_POLICYANDPROCEDUREVERIFICATION)[0];
                        // Finding this survey is what turns on the policy flag, so the flag is
                        // true exactly when policyProceduresVerificationSurvey is not null.
                        policyProceduresVerification = true;
                        // Topic pp1t7 must exist and have a response. If the list is empty or the
                        // response is null, the exception is caught below and the whole report
                        // fails.
                        var pp1t7 = SurveyHelper.GetTopicOrFollowupTopicWithId(policyProceduresVerificationSurvey, "pp1t7");
                        // The comparison ignores case, so "yes", "Yes" and "YES" all enable the
                        // contingency-plan-testing subsection.
                        if (pp1t7[0].Response.ToUpper().Equals("YES"))
                            contingencyPlanTesting = true;
                    }

                    List<NetworkAssessment.Survey.Model.Survey> surveysWithPrivacyRulesTitle = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_PRIVACYRULE);
                    if (surveysWithPrivacyRulesTitle.Count > 0)
                    {
                        privacyRulesSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_PRIVACYRULE)[0];
                    }

                    List<NetworkAssessment.Survey.Model.Survey> surveysWithBreachNotificationsTitle = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_BREACHNOTIFICATIONRULE);
                    if (surveysWithBreachNotificationsTitle.Count > 0)
                    {
                        breachNotificationRuleSurvey = SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_BREACHNOTIFICATIONRULE)[0];
                    }

                    // This worksheet is matched by a literal title string instead of a
                    // HipaaConstants value, so the text must match the survey title exactly.
                    List<NetworkAssessment.Survey.Model.Survey> issueExceptionSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "Issue Exception Worksheet");
                    if (issueExceptionSurvey.Count > 0)
                    {
                        issueExceptionWorksheet = SurveyHelper.GetSurveysWithTitle(surveys, "Issue Exception Worksheet")[0];
                    }

                }
                catch (Exception ex)
                {
                    // The full exception is logged here, but the replacement exception carries
                    // only a generic message and no inner exception. The outer catch then logs it
                    // and skips saving.
                    ReportLogger.Log("Not all necessary surveys are available: " + ex);
                    throw new Exception("Not all necessary surveys are available.");
                }

                // +--------------------+
                // | Get necessary data |
                // +--------------------+
                List<HIPAAIssueUtil.HIPAACCW> issues = null;
                // Computed once and reused: it feeds the issue list below and is passed directly
                // to several section writers.
                List<IssueDetail> issueDetails = HIPAAIssueUtil.GetIssueDetails(data, sa, wifiScans, null, surveys, issueExceptionWorksheet, ovb, savedServices);
                try
                {
                    // Any exception from the survey-based lookup switches to the older builder.
                    // That builder uses the security exception survey and the issue worksheet, and
                    // either of them may be null.
                    issues = HIPAAIssueUtil.GetHIPAACCWIssues(surveys, issueDetails);
                }
                catch
                {
                    issues = HIPAAIssueUtil.BackwardCompatibility(securityExceptionSurvey, issueExceptionWorksheet, issueDetails);
                }
                // Runs after the issue list exists and before any section is written, so every
                // section sees the list in its post-call state.
                EvidenceOfCompliance2.GetSelectedChoiceForTopicWithId(siteInterviewSurvey, issues);

                // The table of contents receives the same flags and surveys that decide which
                // optional sections are written later, so its entries match the sections actually
                // present.
                TableOfContents(doc, policyProceduresVerification, contingencyPlanTesting, privacyRulesSurvey, breachNotificationRuleSurvey);

                OfficeWordAPIUtil.AddPageBreak(doc);
                Overview(doc, surveys, policyProceduresVerification);

                OfficeWordAPIUtil.AddPageBreak(doc);
                // Sections are separated by page breaks, and the order of these calls is the order
                // of the numbered sections 1 through 9.
                OverallRisk(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);
                PhysicalEnvironment(doc, siteInterviewSurvey, issues);

                OfficeWordAPIUtil.AddPageBreak(doc);
                Users(doc, data, sa, userIdentificationSurvey, networkIdentificationSurvey,
                    siteInterviewSurvey, computerIdentificationSurvey, issues);

                OfficeWordAPIUtil.AddPageBreak(doc);
                ServersAndLocalComputers(doc, data, siteInterviewSurvey, inactiveComputerIdentificationSurvey, issues, issueDetails, savedServices);
                List<OpenVas5Scan> openVas5ScanList = new List<OpenVas5Scan>();
                // The Firewall section follows the servers section directly, with no page break
                // between them.
                Firewall(doc, data, siteInterviewSurvey, ovb, issues);

                OfficeWordAPIUtil.AddPageBreak(doc);
                Email(doc, data, siteInterviewSurvey, exchangeData, computerIdentificationSurvey);

                OfficeWordAPIUtil.AddPageBreak(doc);
                Wireless(doc, siteInterviewOrCommentsSurvey, siteInterviewSurvey, wifiScans, issues);

                OfficeWordAPIUtil.AddPageBreak(doc);
                Business(doc, data, siteInterviewSurvey, computerIdentificationSurvey, inactiveComputerIdentificationSurvey, issues);

                // Sections 1–9 are fixed, and each optional section takes the next number only if
                // its survey is present. For example, with no policy survey but with privacy and
                // breach surveys, privacy becomes section 10 and breach section 11.
                int count = 9;
                if (policyProceduresVerificationSurvey != null)
                {
                    count++;
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    PolicyAndProceduresVerification(doc, policyProceduresVerificationSurvey, issues, issueDetails,
                        contingencyPlanTesting, count);
                }

                if (privacyRulesSurvey != null)
                {
                    count++;
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    PrivacyRules(doc, privacyRulesSurvey, issues, issueDetails, count);
                }
                if (breachNotificationRuleSurvey != null)
                {
                    count++;
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    BreachNotificationRules(doc, breachNotificationRuleSurvey, issues, issueDetails, count);
                }
                // Saving happens only when every earlier step succeeded. The stream is not closed
                // here; the caller keeps ownership of it.
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                // All failures end here and are only logged, so the caller cannot tell a failed
                // run from a successful one except by an empty or partial stream.
                ReportLogger.Log(ex);
            }
            // Restores the culture captured at the start, so the thread's formatting settings do
            // not leak out of report generation.
            System.Threading.Thread.CurrentThread.CurrentCulture = origCulture;
        }
        #region TOC #1

        public static void TableOfContents(WordDocument doc, bool policyProceduresVerification, bool contingencyPlanTestingSubsection, NetworkAssessment.Survey.Model.Survey privacyRulesSurvey, NetworkAssessment.Survey.Model.Survey breachNotificationRuleSurvey)
        {
            // Only forwards to EvidenceOfCompliance2; the flags and surveys reach it unchanged.
            EvidenceOfCompliance2.TableOfContentsNonmodernized(doc, policyProceduresVerification, contingencyPlanTestingSubsection, privacyRulesSurvey, breachNotificationRuleSurvey);
        }

        #endregion
        #region Overview #2

        /// <summary>
        /// Writes section 1: a bookmark, fixed localized paragraphs, and the security officer's
        /// name and contact details taken from survey topics.
        /// </summary>
        public static void Overview(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, bool policyProceduresVerification = false)
        {
            OfficeWordAPIUtil.AddBookmark("Overview", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S43", "1 - Overview"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // With the policy survey present, the opening paragraph refers to Section 10, which
            // matches the numbering used when that survey is present.
            if (policyProceduresVerification)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S581", "Our organization has adopted written Policies & Procedures referenced in Section 10 – Administrative, Physical, and Technical Safeguard Policies and Procedures that describe in detail the tasks that we have committed to undertake to fulfill our HIPAA compliance reporting requirements."), HorizontalAlignmentType.Justify, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S44", "Our organization has adopted written Policies & Procedures that describe in detail the tasks that we have committed to undertake to fulfill our HIPAA compliance reporting requirements."), HorizontalAlignmentType.Justify, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S45", "We start by performing a periodic Risk Analysis to identify threats and vulnerabilities to ePHI and the security of our networks and systems, in general. We then create a Risk Management Plan to prioritize remediation and ensure resolution of the issues identified in the Risk Analysis."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S46", "This document supplements the Risk Analysis and Risk Management Plan and offers substantiation and verification of policy compliance by providing confirmation of timely performance of recommendations detailed in the Risk Management Plan."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S47", "Security Officer"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            string secOffNameTopic = string.Empty;
            string secOffInfoTopic = string.Empty;
            // Searches all surveys by topic ID. If several topics match, the last note wins; if
            // none match, the name stays empty and an empty indented paragraph is written.
            foreach (NetworkAssessment.Survey.Model.Topic topic in SurveyHelper.GetTopicWithId(surveys, "SI_SECOFF_NAME"))
            {
                secOffNameTopic = topic.GetNote();
            }
            foreach (NetworkAssessment.Survey.Model.Topic topic in SurveyHelper.GetTopicWithId(surveys, "SI_SECOFF_CONTACT"))
            {
                secOffInfoTopic = topic.GetNote();
            }
            Paragraph text = new Paragraph();
            // The label and the name are separate paragraphs so that only the name carries the
            // indentation applied below.
            var r = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S48", "Name of Security Officer:"), false, true);
            text.Add(r);
            doc.Body.Add(text);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Paragraph text2 = new Paragraph();
            var r2 = OfficeWordAPIUtil.CreateRun(secOffNameTopic, false);
            text2.Add(r2);
            OfficeWordAPIUtil.ParagraphIndentation(text2, 1);
            doc.Body.Add(text2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S49", "Contact Information for Security Officer:"), HorizontalAlignmentType.Justify, false, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Splitting on CR and LF separately turns "A\r\nB" into "A", "", "B". The empty
            // entries are skipped, so Windows and Unix line endings both give one indented
            // paragraph per line of text.
            string[] splitSecOffInfoTopic = secOffInfoTopic.Split(new char[] { '\r', '\n' });
            foreach (string line in splitSecOffInfoTopic)
            {
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }
                Paragraph text3 = new Paragraph();
                var r3 = OfficeWordAPIUtil.CreateRun(line, false, false, false);
                text3.Add(r3);
                OfficeWordAPIUtil.ParagraphIndentation(text3, 1);
                doc.Body.Add(text3);
            }
        }

        #endregion
        #region OverallRisk3

        /// <summary>
        /// Writes section 2 from fixed localized text only; it reads no assessment data.
        /// </summary>
        static void OverallRisk(WordDocument doc)
        {
            OfficeWordAPIUtil.AddBookmark("OverallRisk", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S50", "2 - Overall Risk"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddBookmark("ConductRiskAssessment", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S51", "2.1 - Overall Risk"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // One sentence is built from three runs so the lead-in, the document title and the
            // trailing word can use different run flags inside a single paragraph.
            var r = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S52", "We have performed a Risk Assessment as part of our routine HIPAA compliance review. " +
                "See the attached "), false);
            var r2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S53", "HIPAA Risk Analysis and Management Plan"), false, false, true);
            // The separating space is added outside the localized string, so translations of S54
            // do not need to include a leading space.
            var r3 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(_category, "S54", "documents."), false, false, true);
            Paragraph text = new Paragraph();
            text.Add(r);
            text.Add(r2);
            text.Add(r3);
            doc.Body.Add(text);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S55", "The Risk Analysis is designed to accurately and thoroughly " +
                "identify vulnerabilities and threats that impact electronic Protected Health Information (ePHI). The report is " +
                "then used to assess the potential risks to the confidentiality, integrity and availability of ePHI located or " +
                "held at our office."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S56", "The Risk Analysis follows industry best practice standards as " +
                "described by HHS, NIST, ISACA, HIMSS or AHIMA organizations and performed no less than one time a year or after " +
                "successful implementation of any major system change including an office relocation, replacement of EHR system " +
                "containing PHI, etc."), HorizontalAlignmentType.Justify, false, false, false);
        }

        #endregion
    }
}
