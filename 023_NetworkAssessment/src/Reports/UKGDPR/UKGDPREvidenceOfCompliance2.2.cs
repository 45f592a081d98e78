/*
 * Builds section 5, "Personal Data", of the UK GDPR evidence-of-compliance Word report by
 * appending paragraphs and tables to doc.Body in order, so the order of calls is the order of the
 * document. The first part reads the personal-data-use topic of the UK compliance worksheet into a
 * five-column table. Four issue checks, each run through isUKGDPRIssueMitigated,
 * MakeCCWResolvedList and GDPRCCWHelper.GDPR_Resovled, decide which cells are drawn in the "ccw"
 * colour with one to four superscript stars, and which numbered footnotes follow. Subsection 5.1
 * then lists the systems chosen for the personal data scan, for each domain and for a "No Domain"
 * workgroup topic. A single flag, shared across both lists, tracks whether any system was left
 * unselected and decides whether a red closing footnote is added before the page break.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.UKGDPR
{
    public partial class UKGDPREvidenceOfCompliance2
    {
        /// <summary>
        /// Appends the whole Personal Data section to doc. The ad, sa, reportStyle, scan lists and
        /// savedServices arguments feed only the issue checks, except that ad.domains also drives
        /// the 5.1 domain loop. surveys is used for every topic lookup, and isWorkGroup decides
        /// whether the "No Domain" scan-selection topic is read.
        /// </summary>
        public static void PersonalData(WordDocument doc, AssessmentData ad, SecurityAssessment sa,
            List<Survey.Model.Survey> surveys, IReportStyle reportStyle, List<Openvas.OpenVas7.OpenVas7Scan> externalScanList, List<Openvas.OpenVas7.OpenVas7Scan> internalScanList, string[] savedServices, bool isWorkGroup)
        {
            // this survey title can be different for a different version of the ukdsworksheet, but titles in those don't change, categories and topics do, so that is why I'm setting it this way to find the "desired" version of the topic if it exists
            Survey.Model.Survey UKComplianceWorksheetSurvey = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, Survey.Builders.GDPR.GdprConstants.TITLE_UKCOMPLIANCEWORKSHEET).FirstOrDefault();

            // The bookmark is added before the heading, so it marks the start of section 5 in the
            // document flow.
            OfficeWordAPIUtil.AddBookmark("PersonalData", doc);
            // The section number "5 - " is a fixed prefix; only the title after it comes through
            // IL8NHelper._getstring, which takes the category, a string key and English text.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "5 - " + IL8NHelper._getstring(category, "S25", "PERSONAL DATA"), "Heading 1");

            // Both article titles go into one bordered box built by CreateBorderParagraph, in the
            // order listed here.
            List<string> borderedParagraphTexts = new List<string>()
            {
                IL8NHelper._getstring(category, "S26", "UK GDPR - Chapter 2 Article 6:  Lawfulness of processing"),
                IL8NHelper._getstring(category, "S27", "UK GDPR - Chapter 2 Article 7:  Conditions for consent"),
            };


            // section is in question order and matching up with sections as the order they are in the ukdsworksheet
            doc.Body.Add(CreateBorderParagraph(borderedParagraphTexts));

            // The intro sentence is built from three runs so that only the words "RED BOLD" take a
            // different colour; the shared periodRun closes the sentence.
            Paragraph p = new Paragraph();
            Run run = new Run(IL8NHelper._getstring(category, "S28", "The following table lists personal data collected from persons and whether the data collection is the minimum necessary to achieve processing goals. Further, the table indicates if consent is given and through what means. Any issues are highlighted in "));
            Run redBoldRun = new Run(IL8NHelper._getstring(category, "S29", "RED BOLD"));
            // Colours the phrase with redRunContentColor, so the words appear in the colour they
            // describe.
            redBoldRun.Color = redRunContentColor;
            redBoldRun.Bold = ExtendedBoolean.False;

            // Runs are added in reading order: sentence, coloured phrase, period.
            p.Add(run);
            p.Add(redBoldRun);
            p.Add(periodRun);
            doc.Body.Add(p);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Looks up the topic by worksheet title, category "ukgdpr3" and topic
            // "UK_GDPR_PERSONAL_USE". When it is null, the table, the issue checks and the
            // footnotes are all skipped, and the section goes straight on to 5.1.
            Survey.Model.Topic personalDataUseTopic = GetSurveyCategoryTopic(Survey.Builders.GDPR.GdprConstants.TITLE_UKCOMPLIANCEWORKSHEET, "ukgdpr3", "UK_GDPR_PERSONAL_USE", surveys);
            // The table is created even when the topic is missing, but it is only added to doc
            // inside the branch below.
            Table compliance1Table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            if (personalDataUseTopic != null)
            {
                // GDPR II D-1 - Is it known what personal data is collected
                UKGDPRIssueDetail issueDetail1 = new UKGDPRIssueDetail();
                // Each of the four checks follows the same steps. It sets IssueType, passes two
                // empty lists that isUKGDPRIssueMitigated fills with issue and remediation text,
                // pairs those lists into CCWResolved entries with MakeCCWResolvedList, and reduces
                // the entries to one bool with GDPR_Resovled. The string key passed to both calls
                // matches the IssueType name, so rename both together.
                issueDetail1.IssueType = Issue.UKGDPRIssueDetailType.UKDesPersonalDataPP;
                List<string> issueWithOutcomeText_CCWPasswordPP = new List<string>();
                List<string> remediationText_CCWPasswordPP = new List<string>();
                bool ReceivingReasonablyResolved_CCWPasswordPP = isUKGDPRIssueMitigated("UKDesPersonalDataPP", ref issueDetail1, ad, sa, surveys, reportStyle,
                        externalScanList, internalScanList, savedServices, issueWithOutcomeText_CCWPasswordPP, remediationText_CCWPasswordPP);
                List<CCWResolved> CCWResolvedList_CCWPasswordPP = MakeCCWResolvedList(issueWithOutcomeText_CCWPasswordPP, remediationText_CCWPasswordPP, surveys, "UKDesPersonalDataPP", false);
                // This bool gates two things: the star marking in column 1 for each row, and
                // footnote 1 after the table.
                bool CCWResolvedBool_CCWPasswordPP = GDPRCCWHelper.GDPR_Resovled(CCWResolvedList_CCWPasswordPP);

                // GDPR II D-2 - Are all of the personal data collected the minimum necessary to achieve processing goals?
                UKGDPRIssueDetail issueDetail2 = new UKGDPRIssueDetail();
                // Second check, for whether the data collected is the minimum necessary; its
                // results drive column 2, "**" and footnote 2.
                issueDetail2.IssueType = Issue.UKGDPRIssueDetailType.UKDesPersonalDataIsMin;
                List<string> issueWithOutcomeText_CCWPasswordMin = new List<string>();
                List<string> remediationText_CCWPasswordMin = new List<string>();
                bool ReceivingReasonablyResolved_CCWPasswordMin = isUKGDPRIssueMitigated("UKDesPersonalDataIsMin", ref issueDetail2, ad, sa, surveys, reportStyle,
                        externalScanList, internalScanList, savedServices, issueWithOutcomeText_CCWPasswordMin, remediationText_CCWPasswordMin);
                List<CCWResolved> CCWResolvedList_CCWPasswordMin = MakeCCWResolvedList(issueWithOutcomeText_CCWPasswordMin, remediationText_CCWPasswordMin, surveys, "UKDesPersonalDataIsMin", false);
                bool CCWResolvedBool_CCWPasswordMin = GDPRCCWHelper.GDPR_Resovled(CCWResolvedList_CCWPasswordMin);

                // GDPR II D-3 - Has consent been given by the owner of personal data for its collection and use?
                UKGDPRIssueDetail issueDetail3 = new UKGDPRIssueDetail();
                // Third check, for whether consent was given; its results drive column 3, "***"
                // and footnote 3.
                issueDetail3.IssueType = Issue.UKGDPRIssueDetailType.UKDesPersonalDataIsCon;
                List<string> issueWithOutcomeText_CCWPasswordCon = new List<string>();
                List<string> remediationText_CCWPasswordCon = new List<string>();
                bool ReceivingReasonablyResolved_CCWPasswordCon = isUKGDPRIssueMitigated("UKDesPersonalDataIsCon", ref issueDetail3, ad, sa, surveys, reportStyle,
                        externalScanList, internalScanList, savedServices, issueWithOutcomeText_CCWPasswordCon, remediationText_CCWPasswordCon);
                List<CCWResolved> CCWResolvedList_CCWPasswordCon = MakeCCWResolvedList(issueWithOutcomeText_CCWPasswordCon, remediationText_CCWPasswordCon, surveys, "UKDesPersonalDataIsCon", false);
                bool CCWResolvedBool_CCWPasswordCon = GDPRCCWHelper.GDPR_Resovled(CCWResolvedList_CCWPasswordCon);

                // GDPR II D-4 - How was consent acquired?
                UKGDPRIssueDetail issueDetail4 = new UKGDPRIssueDetail();
                // Fourth check, for how consent was acquired; its results drive column 4, "****"
                // and footnote 4.
                issueDetail4.IssueType = Issue.UKGDPRIssueDetailType.UKDesPersonalDataHow;
                List<string> issueWithOutcomeText_CCWPasswordHow = new List<string>();
                List<string> remediationText_CCWPasswordHow = new List<string>();
                bool ReceivingReasonablyResolved_CCWPasswordHow = isUKGDPRIssueMitigated("UKDesPersonalDataHow", ref issueDetail4, ad, sa, surveys, reportStyle,
                        externalScanList, internalScanList, savedServices, issueWithOutcomeText_CCWPasswordHow, remediationText_CCWPasswordHow);
                List<CCWResolved> CCWResolvedList_CCWPasswordHow = MakeCCWResolvedList(issueWithOutcomeText_CCWPasswordHow, remediationText_CCWPasswordHow, surveys, "UKDesPersonalDataHow", false);
                bool CCWResolvedBool_CCWPasswordHow = GDPRCCWHelper.GDPR_Resovled(CCWResolvedList_CCWPasswordHow);


                // table creation 
                int[] columnWidths = { 20, 20, 20, 20, 20 };

                // The header cells are bold. The two text columns are left-aligned and the three
                // answer columns are centred.
                Paragraph[] ps = new Paragraph[5];
                ps[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S410", "Description of Personal Data"), HorizontalAlignmentType.Left, true, false, false);
                ps[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S411", "Processing Purpose"), HorizontalAlignmentType.Left, true, false, false);
                ps[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S412", "Minimum Necessary?"), HorizontalAlignmentType.Center, true, false, false);
                ps[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S413", "Is consent provided?"), HorizontalAlignmentType.Center, true, false, false);
                ps[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S414", "How?"), HorizontalAlignmentType.Center, true, false, false);


                ReportModernUtil.CreateHeaderRowReportModernization(ps, columnWidths, "center", compliance1Table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                // Each worksheet row becomes one table row. Cells are read by position: 0 is the
                // data description, 1 the processing purpose, 2 minimum necessary, 3 consent and 4
                // how. A null value becomes an empty string.
                foreach (Survey.Model.InformTableRow row in personalDataUseTopic.Table.Rows)
                {
                    Paragraph[] cd = new Paragraph[5];
                    // The description in cell 0 is the key that all four checks use to match
                    // CCWResolved entries to this row.
                    string rowDataName = row.Cells[0].Value == null ? "" : row.Cells[0].Value.ToString();
                    cd[0] = OfficeWordAPIUtil.CreateParagraph(rowDataName, HorizontalAlignmentType.Left, false, false, false);

                    string issueWithRowData = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();

                    // GDPR II D-1
                    if (CCWResolvedBool_CCWPasswordPP && CCWResolvedList_CCWPasswordPP.Any(x => x.issueText == rowDataName && x.resolved == true))
                    {
                        // The paragraph starts empty, then the text run and the star run are
                        // added, so the star always follows the text.
                        Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "ccw");
                        Run star = new Run(" *");
                        star.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        star.VerticalAlignment = VerticalAlignment.Superscript;

                        Run run1 = new Run(issueWithRowData);
                        run1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        paragraph.Add(run1);
                        paragraph.Add(star);
                        cd[1] = paragraph;
                    }
                    else
                    {
                        cd[1] = OfficeWordAPIUtil.CreateParagraph(issueWithRowData, HorizontalAlignmentType.Left, false, false, false);
                    }

                    string isMinMinimumNecessaryText = row.Cells[2].Value == null ? "" : row.Cells[2].Value.ToString();

                    // GDPR II D-2
                    if (CCWResolvedBool_CCWPasswordMin && CCWResolvedList_CCWPasswordMin.Any(x => x.issueText == rowDataName && x.resolved == true))
                    {
                        Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "ccw");
                        Run starDoubleCCW = new Run(" **");
                        starDoubleCCW.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        starDoubleCCW.VerticalAlignment = VerticalAlignment.Superscript;

                        Run run1 = new Run(isMinMinimumNecessaryText);
                        run1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        paragraph.Add(run1);
                        paragraph.Add(starDoubleCCW);
                        cd[2] = paragraph;
                    }
                    else
                    {
                        // For unmarked cells, an exact "No" is highlighted. With modernization on,
                        // "No" is bold with colour "red" and anything else is plain. The legacy
                        // branch reaches the same result inline: "No" gives bold true and "red",
                        // while "Yes" gives bold false and "". The comparison is case-sensitive,
                        // so "no" stays plain.
                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            if (isMinMinimumNecessaryText == "No")
                                cd[2] = OfficeWordAPIUtil.CreateParagraph(isMinMinimumNecessaryText, HorizontalAlignmentType.Left, true, false, false, (isMinMinimumNecessaryText == "No") ? "red" : "");
                            else cd[2] = OfficeWordAPIUtil.CreateParagraph(isMinMinimumNecessaryText, HorizontalAlignmentType.Left, false, false, false);
                        }
                        else cd[2] = OfficeWordAPIUtil.CreateParagraph(isMinMinimumNecessaryText, HorizontalAlignmentType.Left, (isMinMinimumNecessaryText == "No"), false, false, (isMinMinimumNecessaryText == "No") ? "red" : "");
                    }

                    // Cell 3 holds the consent answer that is compared with "No" below.
                    string isConYesNoText = row.Cells[3].Value == null ? "" : row.Cells[3].Value.ToString();

                    // GDPR II D-3
                    if (CCWResolvedBool_CCWPasswordCon && CCWResolvedList_CCWPasswordCon.Any(x => x.issueText == rowDataName && x.resolved == true))
                    {
                        Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "ccw");
                        Run starTripleCCW = new Run(" ***");
                        starTripleCCW.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        starTripleCCW.VerticalAlignment = VerticalAlignment.Superscript;

                        Run run1 = new Run(isConYesNoText);
                        run1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));

                        paragraph.Add(run1);
                        paragraph.Add(starTripleCCW);
                        cd[3] = paragraph;
                    }
                    else
                    {
                        // The same "No" highlighting rule as column 2, applied to the consent
                        // answer.
                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            if (isConYesNoText == "No")
                                cd[3] = OfficeWordAPIUtil.CreateParagraph(isConYesNoText, HorizontalAlignmentType.Left, true, false, false, (isConYesNoText == "No") ? "red" : "");
                            else cd[3] = OfficeWordAPIUtil.CreateParagraph(isConYesNoText, HorizontalAlignmentType.Left, false, false, false);
                        }
                        else cd[3] = OfficeWordAPIUtil.CreateParagraph(isConYesNoText, HorizontalAlignmentType.Left, (isConYesNoText == "No"), false, false, (isConYesNoText == "No") ? "red" : "");
                    }

                    // Cell 4 holds the consent method. Unlike columns 2 and 3, it is never
                    // highlighted red when it is not marked.
                    string paymentText = row.Cells[4].Value == null ? "" : row.Cells[4].Value.ToString();

                    // GDPR II D-4
                    if (CCWResolvedBool_CCWPasswordHow && CCWResolvedList_CCWPasswordHow.Any(x => x.issueText == rowDataName && x.resolved == true))
                    {
                        Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "ccw");
                        Run starQuadCCW = new Run(" ****");
                        starQuadCCW.VerticalAlignment = VerticalAlignment.Superscript;
                        starQuadCCW.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));

                        Run run1 = new Run(paymentText);
                        run1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));

                        paragraph.Add(run1);
                        paragraph.Add(starQuadCCW);
                        cd[4] = paragraph;
                    }
                    else cd[4] = OfficeWordAPIUtil.CreateParagraph(paymentText, HorizontalAlignmentType.Left, false, false, false);

                    // Each row is appended to the table in worksheet order.
                    ReportModernUtil.CreateRowReportModernization(cd, columnWidths, compliance1Table, "", 1);
                }
                // The header row is always present, so Count > 1 means the topic had at least one
                // row. Otherwise a single message row goes in the first cell, followed by a red
                // bold note explaining that an empty list does not mean no personal data is held.
                if (compliance1Table.Content.Count > 1) doc.Body.Add(compliance1Table);
                else
                {
                    Paragraph[] psItem = new Paragraph[5];
                    psItem[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S468", "No entries for Personal Data Use documented in the UK GDPR Compliance Questionnaire"), HorizontalAlignmentType.Left, false, false, false);
                    ReportModernUtil.CreateRowReportModernization(psItem, columnWidths, compliance1Table, "", 1);
                    doc.Body.Add(compliance1Table);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraphRed(doc, IL8NHelper._getstring(category, "S366", "NOTE: If personal data from a UK citizen is not collected from external sources, it does not mean that your organisation does not collect personal data.  Most organisations collect data about customers, employees, and third-party suppliers."),
                        HorizontalAlignmentType.Left, true, false, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // message explaining CCW
                if (CCWResolvedBool_CCWPasswordPP)
                {
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S454", "Processing Purpose Not Provided")));
                }
                if (CCWResolvedBool_CCWPasswordMin)
                {
                    doc.Body.Add(CCWFootNote(2, IL8NHelper._getstring(category, "S455", "Non-Minimal Processing of Personal Data")));
                }
                if (CCWResolvedBool_CCWPasswordCon)
                {
                    doc.Body.Add(CCWFootNote(3, IL8NHelper._getstring(category, "S456", "Consent Not Provided for the Use of Personal Data")));
                }
                if (CCWResolvedBool_CCWPasswordHow)
                {
                    doc.Body.Add(CCWFootNote(4, IL8NHelper._getstring(category, "S457", "Method of Consent Not Provided for the Use of Personal Data")));
                }
            }
            // Runs whether or not the topic was found, to separate section 5 from 5.1.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // The bookmark is placed before the light blue 5.1 title, just as section 5 places its
            // bookmark before its heading.
            OfficeWordAPIUtil.AddBookmark("AutomatedScanForPersonalData", doc);
            AddLightBlueTitle(doc, "5.1 - " + IL8NHelper._getstring(category, "S30", "AUTOMATED SCAN FOR PERSONAL DATA"));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The sentence is assembled from three runs so that only the worksheet name, in the
            // middle, carries singleUnderline.
            Paragraph para = new Paragraph();
            Run run2 = new Run(IL8NHelper._getstring(category, "S31", "A systematic scan for personal data was also performed along with verification.  See the " +
                ""));
            Run personalDataValidation = new Run(IL8NHelper._getstring(category, "S32", "Personal Data Validation Worksheet"));
            personalDataValidation.Underline = singleUnderline;
            Run run3 = new Run(IL8NHelper._getstring(category, "S33", " for additional details."));
            para.Add(run2);
            para.Add(personalDataValidation);
            para.Add(run3);
            doc.Body.Add(para);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S34", "The following systems were scanned:"), HorizontalAlignmentType.Left, false);

            // do scan systems
            bool scanSystemsAllBool = true;
            // Each domain looks up its own topic, with category "SCAN_SELECTION_" plus the domain
            // name; for example, domain "CORP" gives "SCAN_SELECTION_CORP". A domain without a
            // topic adds only the empty paragraph at the end of the loop body.
            foreach (SqlDomain dom in ad.domains)
            {
                Survey.Model.Topic personalDataScanSystemSelectionTopic = GetSurveyCategoryTopic(Survey.Builders.GDPR.GdprConstants.TITLE_PERSONALDATASCANSYSTEMSELECTIONWORKSHEET, "SCAN_SELECTION_" + dom.Name, "SCAN_SELECTION_TABLE", surveys);
                if (personalDataScanSystemSelectionTopic != null)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // The heading label depends on dom.IsWorkgroup, choosing between "Domain" and
                    // "Workgroup" before the name.
                    if (!dom.IsWorkgroup)
                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S228", "Domain") + ": " + dom.Name, "Heading 4");
                    else OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S458", "Workgroup") + ": " + dom.Name, "Heading 4");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    if (personalDataScanSystemSelectionTopic.Table.Rows.Capacity > 0)
                    {
                        foreach (Survey.Model.InformTableRow row in personalDataScanSystemSelectionTopic.Table.Rows)
                        {
                            // translate row 11 and turn red if "No"
                            string scanSelectionText = ComplianceHelper.TranslationsExteral(row.Cells[11].Value.ToString(), category);
                            if (scanSelectionText == IL8NHelper._getstring(category, "S207", "Yes"))
                            {
                                // A selected system becomes a plain level-0 list item.
                                OfficeWordAPIUtil.AddListParagraph(doc, row.Cells[0].Value?.ToString() ?? "", 0, false, "", false, false, false);
                            }
                            else
                            {
                                // An unselected system clears the shared flag and becomes a
                                // level-0 list item in "red", with its name followed by a
                                // superscript "*" that points to the closing footnote.
                                scanSystemsAllBool = false;
                                Run item = new Run();
                                Run item1 = OfficeWordAPIUtil.CreateRun("*", false, false, false);
                                item1.VerticalAlignment = VerticalAlignment.Superscript;
                                item.AddText(row.Cells[0].Value.ToString());
                                Paragraph starredParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                starredParagraph.Add(item);//text still red run
                                starredParagraph.Add(item1);//star
                                OfficeWordAPIUtil.AddListParagraph(doc, starredParagraph, 0, "red");
                            }
                        }
                    }
                    else OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S369", "No systems were scanned in this domain"), HorizontalAlignmentType.Left, false);
                }
                // Runs for every domain, even one with no topic, so each domain adds at least one
                // empty paragraph.
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            // Only the No Domain block is inside this try. An exception there is logged through
            // ReportLogger, and the footnote and page break below are still added; failures
            // earlier in the method are not caught here.
            try
            {
                // do workgroup noDomain systems
                Survey.Model.Topic personalDataScanSystemSelectionTopic = null;
                // The workgroup topic uses the fixed category "SCAN_SELECTION_No Domain" under the
                // same worksheet title and table topic as the domain loop.
                if (isWorkGroup)
                {
                    personalDataScanSystemSelectionTopic = GetSurveyCategoryTopic(Survey.Builders.GDPR.GdprConstants.TITLE_PERSONALDATASCANSYSTEMSELECTIONWORKSHEET, "SCAN_SELECTION_No Domain", "SCAN_SELECTION_TABLE", surveys);
                    if (personalDataScanSystemSelectionTopic != null)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S271", "No Domain"), "Heading 4");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        if (personalDataScanSystemSelectionTopic.Table.Rows.Capacity > 0)
                        {
                            foreach (Survey.Model.InformTableRow row in personalDataScanSystemSelectionTopic.Table.Rows)
                            {
                                // This block compares the raw cell 11 value, without the
                                // TranslationsExteral step, against the translated "Yes" using
                                // Equals. Otherwise it follows the same rendering rules as the
                                // domain loop.
                                if (row.Cells[11].Value.Equals(IL8NHelper._getstring(category, "S207", "Yes")))
                                {
                                    OfficeWordAPIUtil.AddListParagraph(doc, row.Cells[0].Value?.ToString() ?? "", 0, false, "", false, false, false);
                                }
                                else
                                {
                                    scanSystemsAllBool = false;
                                    Run item = new Run();
                                    Run item1 = OfficeWordAPIUtil.CreateRun("*", false, false, false);
                                    item1.VerticalAlignment = VerticalAlignment.Superscript;
                                    item.AddText(row.Cells[0].Value.ToString());
                                    Paragraph starredParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    starredParagraph.Add(item);//text still red run
                                    starredParagraph.Add(item1);//star
                                    OfficeWordAPIUtil.AddListParagraph(doc, starredParagraph, 0, "red");
                                }
                            }
                        }
                        else OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S369", "No systems were scanned in this domain"), HorizontalAlignmentType.Left, false);
                    }
                    // This spacing sits inside the isWorkGroup branch, so it is added only when
                    // the workgroup topic is looked up.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }
            catch (Exception E) { ReportLogger.Log("Error adding section: " + E.ToString()); }

            // The footnote is added at most once, after both lists, whenever any system in any
            // domain or the No Domain block was unselected.
            if (!scanSystemsAllBool)
            {
                // One bold paragraph is built from runs in this order: superscript star, warning,
                // "See the", worksheet name, period. SetFooterColor then makes the whole paragraph
                // red, matching the red list items.
                Paragraph footnote = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true, false, false);
                Run star = OfficeWordAPIUtil.CreateRun("* ", true, false, false);
                star.VerticalAlignment = VerticalAlignment.Superscript;
                Run redWarning = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S353", "The systems listed in red text were not selected to be scanned for personal data."), true, false, false);
                Run downVerticalRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S355", "See the "), true, false, false);
                Run worksheet = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S354", "Personal Data Scan System Selection Worksheet"), true, false, true);
                Run period = OfficeWordAPIUtil.CreateRun(".", true, false, false);
                footnote.Add(star);
                footnote.Add(redWarning);
                footnote.Add(downVerticalRun);
                footnote.Add(worksheet);
                footnote.Add(period);
                OfficeWordAPIUtil.SetFooterColor(footnote, "red");


                doc.Body.Add(footnote);
            }

            // The page break closes section 5, so whatever is appended next starts on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
