/*
 * Builds the UK GDPR evidence-of-compliance Word report and returns it as a byte array.
 * GenerateDocumentBytes sets up a portrait section, styles, headers, footers and a cover page,
 * then calls the section builders in a fixed order. Each builder appends its bookmark, numbered
 * heading, reference box and body to the same WordDocument, so reordering the calls reorders the
 * report. The builders read answers from the UK compliance worksheet survey by category id and
 * topic name. Where the answers show a gap, they ask isUKGDPRIssueMitigated and render
 * compensating-control text, colouring unresolved items red. The class-level _reportStyle,
 * redRunContentColor and periodRedBoldRun are assigned at the start of generation, before any
 * builder runs.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Headers.Page;
using Independentsoft.Office.Word.Paragraphs;
using Independentsoft.Office.Word.Sections;
using Newtonsoft.Json;
using NetworkAssessment.IL8N;
using static NetworkAssessment.Issue;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.UKGDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export;

namespace NetworkAssessment.Reports.UKGDPR
{
    public partial class UKGDPREvidenceOfCompliance2
    {
        /// <summary>
        /// Passed as the first argument of every IL8NHelper._getstring call here, so all report
        /// strings are looked up under this one key together with their S-number ids and English
        /// defaults.
        /// </summary>
        public const string category = "UK GDPR Evidence Of Compliance";

        /// <summary>
        /// Assembles the whole report in memory and returns the saved bytes. The section builders
        /// share one WordDocument and run in sequence, so a failure in any of them stops the later
        /// sections, but the content written so far is still returned.
        /// </summary>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, NetworkAssessmentModel data, List<NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData s3dbData, SecurityAssessment securityData, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, string[] savedServices)
        {
            // This stream receives the saved document on both the success path and the failure
            // path.
            MemoryStream memoryStream = new MemoryStream();

            var current = Thread.CurrentThread.CurrentCulture;

            //Helper Variables
            _reportStyle = reportStyle;
            // The report is forced to portrait here, which matches the portrait page size applied
            // to the section below.
            _reportStyle.IsLandscape = false;

            OfficeWordAPIUtil _officeWord = new OfficeWordAPIUtil(theme);
            ChartsAndGraphs _charts = new ChartsAndGraphs(theme);
            WordDocument doc = new WordDocument();
            PageMargins sectionMargin = OfficeWordAPIUtil.Margins;
            Section section = new Section
            {
                PageMargins = sectionMargin,
            };

            section.PageSize = _reportStyle.GetPortraitPageSize();

            doc.Body.Section = section;

            doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateListStyle(doc);

            var UKGDPR_INITIAL_ASSESSMENT_TEXT = IL8NHelper._getstring(category, "S381", "Evidence of Compliance");

            //Header and Footer
            _reportStyle.HeaderPadding = 80;
            // HeaderPadding is set on the shared style before this call, so the headers and
            // footers built here use the new padding.
            _reportStyle.SetHeadersAndFootersReportModernization(doc, UKGDPR_INITIAL_ASSESSMENT_TEXT, IL8NHelper._getstring(category, "S1", "UK GDPR ASSESSMENT"), reportStyle, theme);

            //Cover Page
            _reportStyle.ReportName = new List<string>()
            {
                IL8NHelper._getstring(category, "S2", "UK GDPR Assessment"),
                UKGDPR_INITIAL_ASSESSMENT_TEXT,
            };

            // The cover table is built from the style, so ReportName has to be filled in first.
            _reportStyle.AddCoverTable(doc);

            //Page Break
            OfficeWordAPIUtil.AddPageBreak(doc);

            //Run Formatting
            redRunContentColor = new RunContentColor(OfficeWordAPIUtil.SetColor("red"));
            // These run settings are stored on the class rather than passed as arguments, so they
            // must be set here before any section builder uses them.
            periodRedBoldRun.Color = redRunContentColor;
            periodRedBoldRun.Bold = ExtendedBoolean.False;

            //Spell Check
            doc.Settings.HideSpellingErrors = ExtendedBoolean.False;
            // Spelling and grammar marks are left visible in Word.
            doc.Settings.HideGrammaticalErrors = ExtendedBoolean.False;
            // The proof state is marked clean so Word starts with no pending proofing results.
            doc.Settings.ProofState = new ProofState() { SpellCheckingState = ProofStateType.Clean, GrammaticalCheckingState = ProofStateType.Clean };

            try
            {
                // Takes the first survey with the UK compliance worksheet title; FirstOrDefault
                // yields null when no survey has that title.
                var UKGDPRComplianceQuestionnaire = NetworkAssessment.Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_UKCOMPLIANCEWORKSHEET).FirstOrDefault();

                // The workgroup flag is computed once and passed to the table of contents and to
                // the three sections whose content depends on it.
                bool isWG = UKGDPRUtils.IsWorkGroup(s3dbData);

                //Table of Contents
                TableOfContents(doc, isWG);

                //Build Document
                ApplicableLaw(doc, surveys);
                DataProtectionOfficer(doc, UKGDPRComplianceQuestionnaire);
                RepresentativeOfController(doc, s3dbData, securityData, surveys, reportStyle, externalScansList, internalScanList, savedServices);
                PrinciplesRelating(doc, s3dbData, securityData, surveys, reportStyle, externalScansList, internalScanList, savedServices);
                PersonalData(doc, s3dbData, securityData, surveys, reportStyle, externalScansList, internalScanList, savedServices, isWG);
                ChildConsent(doc, s3dbData, securityData, surveys, reportStyle, externalScansList, internalScanList, savedServices);
                SpecialCategories(doc, s3dbData, securityData, surveys, reportStyle, externalScansList, internalScanList, savedServices);
                PolicyReview(doc, s3dbData, securityData, surveys, reportStyle, externalScansList, internalScanList, savedServices);
                Processor(doc, s3dbData, securityData, surveys, reportStyle, externalScansList, internalScanList, savedServices);
                ImplementationOfControls(doc, s3dbData, securityData, surveys, reportStyle, externalScansList, internalScanList, savedServices);
                SecurityPolicies(doc, s3dbData, securityData, surveys, reportStyle, externalScansList, internalScanList, savedServices);
                OrganisationOfInformation(doc, s3dbData, securityData, surveys, reportStyle, externalScansList, internalScanList, savedServices);
                UserAccess(doc, s3dbData, securityData, surveys, reportStyle, externalScansList, internalScanList, savedServices, isWG);
                Security(doc, s3dbData, securityData, surveys, reportStyle, externalScansList, internalScanList, savedServices);
                OperationsSecurity(doc, s3dbData, securityData, surveys, reportStyle, externalScansList, internalScanList, savedServices);
                CommunicationSecurity(doc, s3dbData, securityData, surveys, reportStyle, externalScansList, internalScanList, savedServices, isWG);
                SystemAcquisition(doc, s3dbData, securityData, surveys, reportStyle, externalScansList, internalScanList, savedServices);

                // Success path: the complete document is serialised and its bytes returned.
                doc.Save(memoryStream);
                return memoryStream.ToArray();
            }
            catch (Exception e)
            {
                doc.Save(memoryStream); //Save the document with whatever we have even if we fail at some point
                // After logging, control falls through to the return below, so the caller receives
                // the partial document bytes instead of an exception.
                ReportLogger.Log("Error generating document: " + e);
            }

            return memoryStream.ToArray();
        }

        /// <summary>
        /// Writes section 1: a bookmark, a heading, the ISO 27001 18.1.1 reference box and a
        /// bulleted list of the applicable laws taken from the ISO 27001 questionnaire, with UK
        /// GDPR always listed first.
        /// </summary>
        public static void ApplicableLaw(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys)
        {
            OfficeWordAPIUtil.AddBookmark("ApplicableLaw", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S5", "APPLICABLE LAW"), "Heading 1");

            var secRefConfig = new List<string>() {
                IL8NHelper._getstring(category, "S6", "ISO 27001 (18.1.1): Identification of applicable legislation and contractual requirements"),
            };

            doc.Body.Add(CreateBorderParagraph(secRefConfig));

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S7", "We have identified the following laws, regulations and standards as being applicable to our business."));
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "These include:"));
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<string> topicColumn2List = new List<string>();

            // Reads topic ISO27001_A18.1.1 in category ISO27001_A18 of the ISO 27001 compliance
            // questionnaire, whose free-text response lists one law per line.
            var ukApplicableLaws = GetSurveyCategoryTopic(GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE, "ISO27001_A18", "ISO27001_A18.1.1", surveys);
            if (!String.IsNullOrWhiteSpace(ukApplicableLaws.Response))
            {
                // "\r\n" is listed first so a Windows line break counts as one separator.
                // StringSplitOptions.None keeps empty entries, so blank lines become empty
                // bullets. For example, "DPA 2018\r\nPECR" gives ["DPA 2018", "PECR"].
                topicColumn2List = ukApplicableLaws.Response.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None).ToList();
            }

            // UK GDPR is inserted at index 0 whether or not the response was blank. The example
            // above becomes three bullets, and an empty response becomes a one-item list.
            topicColumn2List.Insert(0, IL8NHelper._getstring(category, "S204", "UK General Data Protection Regulation (UK GDPR)"));

            if (topicColumn2List != null)
            {
                foreach (var law in topicColumn2List)
                {
                    OfficeWordAPIUtil.AddListParagraph(doc, law);
                }
            }
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S10", "This document is designed to provide evidence of compliance specifically as it relates to UK GDPR through the implementation of controls ISO 27001-2013 where applicable.  This document should be reviewed and kept for compliance purposes."));

            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Writes section 2, naming the data protection officer and their contact lines from
        /// category ukgdpr1. A red prompt to complete the questionnaire is shown in place of any
        /// missing answer.
        /// </summary>
        public static void DataProtectionOfficer(WordDocument doc, NetworkAssessment.Survey.Model.Survey UKGDPRComplianceQuestionnaire)
        {
            OfficeWordAPIUtil.AddBookmark("DataProtectionOfficer", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "2 - " + IL8NHelper._getstring(category, "S11", "DATA PROTECTION OFFICER"), "Heading 1");

            var secRefConfig = new List<string>() {
                IL8NHelper._getstring(category, "S12", "UK GDPR - Chapter 4 Article 37:  Designation of the data protection officer"),
            };

            doc.Body.Add(CreateBorderParagraph(secRefConfig));

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S13", "UK GDPR requires that each organisation designate a Data Protection Officer whose duties include informing and advising the organisation on their obligations pursuant to the Regulation and act as the point of contact for the supervisory authority."));

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Dictionary<string, string> answers = new Dictionary<string, string>();
            // Uses the first category whose id is ukgdpr1; indexing [0] throws if the lookup
            // returns an empty list.
            var surveyCategory = NetworkAssessment.Survey.Util.SurveyHelper.GetCategoryWithId(UKGDPRComplianceQuestionnaire, "ukgdpr1")[0];
            foreach (var topic in surveyCategory.Topics)
            {
                // The dictionary is keyed by topic name, so two topics with the same name make Add
                // throw. The exception ends up in the catch in GenerateDocumentBytes.
                answers.Add(topic.Name, topic.Response);
            }

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S14", "This organisation has designated: "));

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Direct indexing requires a topic named exactly "DPO Name"; if it is absent, a
            // KeyNotFoundException stops the report at this point.
            if (!String.IsNullOrEmpty(answers["DPO Name"]))
            {
                OfficeWordAPIUtil.AddParagraph(doc, "\t" + answers["DPO Name"]);
            }
            else
            {
                // A red placeholder is shown when the name is null or empty.
                OfficeWordAPIUtil.AddParagraph(doc, "\t" + IL8NHelper._getstring(category, "S368", "Please fill out the GDPR Compliance Questionnaire"), HorizontalAlignmentType.Left, false, false, false, "red", false);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S15", "This person can be contacted at:"));

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (!String.IsNullOrEmpty(answers["DPO Contact"]))
            {
                // The contact text is split on line feeds only, and each piece is written as its
                // own tab-indented paragraph.
                List<string> lineList = answers["DPO Contact"].Split(Convert.ToChar("\n")).ToList();
                foreach (string l in lineList)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, "\t" + l);
                }
            }
            else
            {   
                // Both placeholders use the same S368 key, so the text shown is whatever the IL8N
                // lookup returns for that id.
                OfficeWordAPIUtil.AddParagraph(doc, "\t" + IL8NHelper._getstring(category, "S368", "Please fill out the UK GDPR Compliance Questionnaire"), HorizontalAlignmentType.Left, false, false, false, "red", false);
            }

            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Writes section 3. It states whether the organisation is established in the UK. If it is
        /// not, it prints the designated UK representative's lines, or, when none is given, a
        /// compensating-control note if the issue is mitigated.
        /// </summary>
        public static void RepresentativeOfController(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<NetworkAssessment.Survey.Model.Survey> surveys, IReportStyle reportStyle, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, string[] savedServices)
        {
            var UKGDPRComplianceQuestionnaire = NetworkAssessment.Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_UKCOMPLIANCEWORKSHEET).FirstOrDefault();

            OfficeWordAPIUtil.AddBookmark("RepresentativeOfController", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "3 - " + IL8NHelper._getstring(category, "S16", "REPRESENTATIVE OF CONTROLLER OR PROCESSORS NOT ESTABLISHED IN THE UNITED KINGDOM"), "Heading 1");

            var secRefConfig = new List<string>() {
                IL8NHelper._getstring(category, "S17", "UK GDPR - Chapter 4 Article 27:  Representative of controller or processors not established in the United Kingdom"),
            };

            doc.Body.Add(CreateBorderParagraph(secRefConfig));

            // Defaults to a UK organisation; only an exact, case-sensitive "Yes" in the first
            // ukgdpr7 answer switches to the non-UK wording.
            bool ukOrganisation = true;

            Dictionary<string, string> answers = new Dictionary<string, string>();
            var surveyCategory = NetworkAssessment.Survey.Util.SurveyHelper.GetCategoryWithId(UKGDPRComplianceQuestionnaire, "ukgdpr7")[0];
            foreach (var topic in surveyCategory.Topics)
            {
                answers.Add(topic.Name, topic.Response);
            }
            // ElementAt(0) takes the first entry the dictionary enumerates from category ukgdpr7.
            if (answers.ElementAt(0).Value == "Yes")
            {
                ukOrganisation = false;
            }

            if (ukOrganisation)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S18", "Our organisation is established in the United Kingdom."));
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S19", "Our organisation is not established in the United Kingdom.  We have designated the following UK representative as required by UK GDPR:"));

                // Topic UK_GDPR_REP_2 of category ukgdpr7 holds the representative's details as
                // multi-line text.
                var ukAppointedRep = GetSurveyCategoryTopic(GdprConstants.TITLE_UKCOMPLIANCEWORKSHEET, "ukgdpr7", "UK_GDPR_REP_2", surveys);
                if (!String.IsNullOrWhiteSpace(ukAppointedRep.Response))
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // Split on line feeds only, and each line is written tab-indented, like the
                    // DPO contact above.
                    List<string> lineList = ukAppointedRep.Response.Split(Convert.ToChar("\n")).ToList();
                    foreach(string l in lineList)
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, "\t" + l);
                    }
                }
                else
                {
                    UKGDPRIssueDetail issue = new UKGDPRIssueDetail();
                    issue.IssueType = UKGDPRIssueDetailType.UKDesignatedUKRep;
                    List<string> notAssessed = new List<string>();
                    List<string> uniqueUnresolvedIssueNames = new List<string>();
                    // The two lists start empty and are handed to the mitigation check; this
                    // section does not read them afterwards.
                    bool mitigated = isUKGDPRIssueMitigated(UKGDPRIssueDetailType.UKDesignatedUKRep.ToString(), ref issue, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, notAssessed, uniqueUnresolvedIssueNames);
                    // When the missing representative is not mitigated, nothing follows the non-UK
                    // statement except the page break.
                    if (mitigated)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S452", "Designated UK Representative Not Provided")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }
            }
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        #region Principles relating to processing of personal data
        /// <summary>
        /// Writes section 4. It checks every answer in category ukgdpr2. If all are yes, one
        /// compliance sentence is written. Otherwise it lists each principle not adhered to,
        /// coloured by whether a compensating control resolves it, and follows with a
        /// compensating-control table of the resolved ones.
        /// </summary>
        public static void PrinciplesRelating(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<NetworkAssessment.Survey.Model.Survey> surveys, IReportStyle reportStyle, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, string[] savedServices)
        {
            var UKGDPRComplianceQuestionnaire = NetworkAssessment.Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_UKCOMPLIANCEWORKSHEET).FirstOrDefault();

            OfficeWordAPIUtil.AddBookmark("PrinciplesRelating", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "4 - " + IL8NHelper._getstring(category, "S20", "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA"), "Heading 1");

            var secRefConfig = new List<string>() {
                IL8NHelper._getstring(category, "S21", "UK GDPR - Chapter 2 Article 5:  Principles relating to processing of personal data"),
            };

            doc.Body.Add(CreateBorderParagraph(secRefConfig));

            var surveyCategory = NetworkAssessment.Survey.Util.SurveyHelper.GetCategoryWithId(UKGDPRComplianceQuestionnaire, "ukgdpr2")[0];

            Dictionary<string, string> answers = new Dictionary<string, string>();
            bool compliantWithAll = true;
            // The check is case-insensitive ("yes", "Yes" and "YES" all pass) and stops at the
            // first other answer. A category with no topics counts as compliant with all.
            foreach (var topic in surveyCategory.Topics)
            {
                if (topic.Response.ToUpper() != "YES")
                {
                    compliantWithAll = false;
                    break;
                }
            }

            if (compliantWithAll)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S22", "Our organisation has reviewed and agrees to follow all the principles relating to the processing of personal data as laid out in UK GDPR - Chapter 2 Article 5."));
            }
            else
            {
                UKGDPRIssueDetail issue = new UKGDPRIssueDetail();
                issue.IssueType = UKGDPRIssueDetailType.UKNoncomplianceWithPrinciples;
                List<string> notAssessed = new List<string>();
                List<string> uniqueUnresolvedIssueNames = new List<string>();
                // The mitigation check fills notAssessed and uniqueUnresolvedIssueNames.
                // MakeCCWResolvedList then turns them into per-issue entries carrying issueText,
                // resolved and mitigation.
                bool mitigated = isUKGDPRIssueMitigated(UKGDPRIssueDetailType.UKNoncomplianceWithPrinciples.ToString(), ref issue, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, notAssessed, uniqueUnresolvedIssueNames);
                List<CCWResolved> ccwResolvedList = MakeCCWResolvedList(notAssessed, uniqueUnresolvedIssueNames, surveys, "UKNoncomplianceWithPrinciples", false);

                // With nothing left in notAssessed, only the "exceptions noted in the Compensating
                // Control Worksheet" sentence is written and no itemised list follows.
                if (notAssessed.Count == 0)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S23", "Our organisation has reviewed and agrees to follow all the principles relating to the processing of personal data as laid out in (UK GDPR Chapter 2 Article 5) with some exceptions noted in the Compensating Control Worksheet."));
                }
                else
                {
                    Paragraph firstPara = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "Our organisation has reviewed the principles relating to the processing of personal data as laid out in UK GDPR - Chapter 2 Article 5 and does not believe we adhere the following principles:"), HorizontalAlignmentType.Left, true, false, false);
                    // ccwPresent decides the colour of the intro paragraph and whether the
                    // Compensating Control block is written at the end.
                    bool ccwPresent = GDPRCCWHelper.GDPR_Resovled(ccwResolvedList);
                    // The superscript bold asterisk marks text covered by a compensating control.
                    // This one Run is appended to the intro and to every marked list item.
                    Run periodRun = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
                    periodRun.VerticalAlignment = VerticalAlignment.Superscript;
                    // With no compensating control present, the intro is red and carries no
                    // asterisk.
                    if (!ccwPresent)
                    {
                        OfficeWordAPIUtil.SetParagraphTextColor(firstPara, "red");
                        doc.Body.Add(firstPara);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                    else
                    {
                        firstPara.Add(periodRun);
                        OfficeWordAPIUtil.SetParagraphTextColor(firstPara, "ccw");
                        doc.Body.Add(firstPara);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }

                    bool hasUnassesed = false;
                    // hasUnassesed is set when the general non-compliance issue is among the
                    // unresolved names, and it changes how every list item is drawn.
                    if (uniqueUnresolvedIssueNames.Contains("Non-compliance with principles relating to processing of personal data")) hasUnassesed = true;

                    foreach (CCWResolved ccwResolved in ccwResolvedList)
                    {
                        string ccwResolvedIssueString = ccwResolved.issueText;
                        // In that case the general issue itself is not listed, so only the
                        // specific principles appear.
                        if (hasUnassesed && ccwResolvedIssueString == "Non-compliance with principles relating to processing of personal data")
                        {
                            continue;
                        }
                        // Items are drawn in ccw colour with an asterisk when resolved or when
                        // hasUnassesed is set, and in red otherwise. For example, [A resolved, B
                        // unresolved] gives A with an asterisk and B in red; with hasUnassesed
                        // set, both get the asterisk.
                        if (ccwResolved.resolved || hasUnassesed)
                        {
                            Paragraph customIssueWithPeriodRun = new Paragraph();
                            Run customIssueString = OfficeWordAPIUtil.CreateRun(ccwResolvedIssueString);
                            customIssueWithPeriodRun.Add(customIssueString);
                            customIssueWithPeriodRun.Add(periodRun);
                            OfficeWordAPIUtil.AddListParagraph(doc, customIssueWithPeriodRun, color: "ccw");
                        }
                        else
                        {
                            OfficeWordAPIUtil.AddListParagraph(doc, ccwResolvedIssueString, 0, false, "red", false, false, false);
                        }
                    }

                    // The worksheet block is written only when a compensating control is present,
                    // and it is followed by footnote 1 naming this issue.
                    if (ccwPresent)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // Only resolved entries appear here, each as a bold "issue: " followed by
                        // its mitigation text, both forced to black.
                        foreach (CCWResolved ccwResolved in ccwResolvedList)
                        {
                            if (ccwResolved.resolved)
                            {
                                string text = ccwResolved.issueText;
                                Paragraph tempPara = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");
                                Run text1 = OfficeWordAPIUtil.CreateRun(text + ": ", true, false, false);
                                text1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                Run text2 = OfficeWordAPIUtil.CreateRun(ccwResolved.mitigation);
                                text2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                tempPara.Add(text1);
                                tempPara.Add(text2);
                                doc.Body.Add(tempPara);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S453", "Non-Compliance with Principles Relating to Processing of Personal Data")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }
            }
            // Every section ends with a page break, so the next builder starts on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
        #endregion
    }
}
