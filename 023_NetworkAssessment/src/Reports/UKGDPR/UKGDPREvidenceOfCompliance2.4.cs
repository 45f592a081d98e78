/*
 * Writes three sections of a UK GDPR evidence-of-compliance Word report: the privacy policy
 * review, processors and sub-processors, and ISO 27001 controls. Each section opens with a
 * bookmark, a numbered Heading 1 and a bordered box of article references, and each ends with a
 * page break. The first two sections read questionnaire answers from the compliance worksheet
 * survey. They ask isUKGDPRIssueMitigated and MakeCCWResolvedList which findings are covered by
 * compensating controls, pick plain, starred or red wording to match, and then list the resolved
 * mitigations above a footnote. The third section only asks ISOAuditorChecklist whether any issue
 * exists. Each method appends to doc as it runs, so the order of sections in the report is the
 * order in which a caller invokes them.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System.Collections.Generic;
using System.Linq;

using static NetworkAssessment.Issue;
namespace NetworkAssessment.Reports.UKGDPR
{
    public partial class UKGDPREvidenceOfCompliance2
    {
        #region Policy Review
        /// <summary>
        /// Section 8. The ukgdpr6 answers decide the Article 13 wording, the thirteenth answer
        /// decides the Article 14 wording, and the two compensating-control results decide whether
        /// a mitigation listing and footnote follow.
        /// </summary>
        public static void PolicyReview(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, IReportStyle reportStyle, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, string[] savedServices)
        {
            // FirstOrDefault yields null when no survey has the compliance worksheet title.
            var selectedSurvey = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_UKCOMPLIANCEWORKSHEET).FirstOrDefault();

            // The bookmark is added before the heading, so it marks the start of the section.
            OfficeWordAPIUtil.AddBookmark("PrivacyPolicyReview", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, $"8 - {IL8NHelper._getstring(category, "S47", "PRIVACY POLICY REVIEW")}", "Heading 1");
            // Each string is one article reference shown in the bordered box under the heading.
            List<string> refLinks = new List<string>()
            {
                IL8NHelper._getstring(category, "S48", "UK GDPR - Chapter 3 Article 13:  Information to be provided where personal data are collected from the data subject"),
                IL8NHelper._getstring(category, "S49", "UK GDPR - Chapter 3 Article 14:  Information to be provided where personal data have not been obtained from the data subject")
            };
            doc.Body.Add(CreateBorderParagraph(refLinks));

            // Maps the item wording in cell 1 to the checkbox state in cell 0, both as strings.
            // Dictionary.Add throws if the same item wording appears twice across all topics.
            Dictionary<string, string> answer = new Dictionary<string, string>();
            var categories1 = SurveyHelper.GetCategoryWithId(selectedSurvey, "ukgdpr6");
            // If the category is absent, answer stays empty.
            if (categories1.Count > 0)
            {
                var category1 = categories1[0];

                foreach (var top in category1.Topics)
                {
                    var table1 = top.Table.Rows;

                    foreach (var row in table1)
                    {
                        // A null cell becomes the empty string, which later matches neither "True"
                        // nor "False".
                        var value1 = row.Cells[0].Value == null ? "" : row.Cells[0].Value.ToString();
                        var value2 = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
                        answer.Add(value2, value1);
                    }
                }
            }

            // resolvedCCW governs the Article 13 paragraph, and hasCCW governs the Article 14
            // paragraph further down.
            bool hasCCW = false;
            bool resolvedCCW = false;
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S50", "To ensure the rights of the data subject as laid out in UK GDPR (Chapter 3 - Rights of the data subject), we have conducted a review of the company's privacy policy."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Collects the items answered exactly "False". For example, {"Contact
            // details":"True","Retention period":"False","DPO":""} gives ["Retention period"],
            // because the empty answer is not counted.
            var unchecked1 = new List<string>();
            foreach (KeyValuePair<string, string> kvp in answer)
            {
                if (kvp.Value == "False") { unchecked1.Add(kvp.Key.ToString()); }
            }

            // The issue detail is typed UKPrivacyPolicyMissing and passed by ref. The issues and
            // mitigation lists go to isUKGDPRIssueMitigated and then, as it left them, to
            // MakeCCWResolvedList.
            UKGDPRIssueDetail item = new UKGDPRIssueDetail();
            item.IssueType = UKGDPRIssueDetailType.UKPrivacyPolicyMissing;
            List<string> issues = new List<string>();
            List<string> mitigation = new List<string>();
            var isIssueMitigated = isUKGDPRIssueMitigated("UKPrivacyPolicyMissing", ref item, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, issues, mitigation);
            var resolvedList = MakeCCWResolvedList(issues, mitigation, surveys, "UKPrivacyPolicyMissing", false);
            resolvedCCW = GDPRCCWHelper.GDPR_Resovled(resolvedList);
            // A resolved blanket entry for the whole policy finding stars every unchecked item
            // below, not only the items with their own resolved entry.
            var certified1 = resolvedList.Any(x => x.issueText == "Privacy policy missing required elements" && x.resolved);

            // Three outcomes follow: every item ticked gives the plain affirmation, some unticked
            // but compensated gives "with some exceptions" plus a list, and some unticked without
            // compensation gives a red statement and a red list.
            if (unchecked1.Count == 0)
            {
                Paragraph paraBorder4 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false);
                Run borderRun6 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S51", "Our review indicates that our privacy policy, provided to the data subject at time of consent, clearly identifies the rights of the data subject as laid out in UK GDPR Chapter 3 Article 13/14. Details on the review can be found in the "), false, false, false);
                Run borderRun7 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S345", "UK GDPR Compliance Questionnaire"), false, false, true);
                Run borderRun8 = OfficeWordAPIUtil.CreateRun(".", false, false, false);
                paraBorder4.Add(borderRun6);
                paraBorder4.Add(borderRun7);
                paraBorder4.Add(borderRun8);
                doc.Body.Add(paraBorder4);
            }
            else
            {
                // The CCW-resolved branch still lists every unticked item. Only the styling
                // differs per item.
                if (resolvedCCW)
                {
                    Paragraph paraBorder4 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false);
                    Run borderRun6 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S52", "Our review indicates that our privacy policy, provided to the data subject at time of consent, clearly identifies the rights of the data subject as laid out in UK GDPR Chapter 3 Article 13/14.  Details on the review can be found in the "), false, false, false);
                    Run borderRun7 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S345", "UK GDPR Compliance Questionnaire"), false, false, true);
                    Run borderRun8 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S344", " with some exceptions noted in the "), false, false, false);
                    Run borderRun9 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S342", "Compensating Control Worksheet"), false, false, true);
                    Run borderRun10 = OfficeWordAPIUtil.CreateRun(".", false, false, false);
                    paraBorder4.Add(borderRun6);
                    paraBorder4.Add(borderRun7);
                    paraBorder4.Add(borderRun8);
                    paraBorder4.Add(borderRun9);
                    paraBorder4.Add(borderRun10);
                    doc.Body.Add(paraBorder4);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // A bold superscript asterisk links each compensated item to the footnote
                    // added at the end of the section.
                    var star4 = OfficeWordAPIUtil.CreateRun(" *", bold: true);
                    star4.VerticalAlignment = VerticalAlignment.Superscript;

                    foreach (var text in unchecked1)
                    {
                        var issue = text;

                        // Example: if the unticked items are "Retention period" and "DPO" and only
                        // "Retention period" has a resolved entry, that item is starred in ccw
                        // style and "DPO" stays red, unless certified1 is true, in which case both
                        // are starred.
                        if (certified1 || resolvedList.Any(x => x.issueText == text && x.resolved))
                        {
                            var par = new Paragraph();
                            var run = OfficeWordAPIUtil.CreateRun(issue);
                            par.Add(run);
                            par.Add(star4);
                            OfficeWordAPIUtil.AddListParagraph(doc, par , 0, "ccw");
                        }
                        else
                            OfficeWordAPIUtil.AddListParagraph(doc, issue, 0, false, "red", false, false, false);
                    }
                }
                else
                {
                    // With no compensating control, a red bold sentence states the policy falls
                    // short, followed by every unticked item in red.
                    OfficeWordAPIUtil.AddParagraphRed(doc, IL8NHelper._getstring(category, "S53", "Our review indicates that our privacy policy, provided to the data subject at time of consent, does not clearly identify the rights of the data subject as laid out in UK GDPR Chapter 3 Article 13/24 for the following items:"), HorizontalAlignmentType.Justify, true, false, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    foreach (var item1 in unchecked1)
                    {
                        var strs = item1;
                        OfficeWordAPIUtil.AddListParagraph(doc, strs, 0, false, "red", false, false, false);
                    }
                }
            }
            AddEmptyPara(doc);
            // Second part: the Article 14 question about data not obtained from the data subject,
            // checked against the compensating control worksheet.
            var selectedSurvey1 = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_COMPENSATINGWORKSHEET).FirstOrDefault();
            var cat1 = SurveyHelper.GetCategoryWithId(selectedSurvey1, "UKPrivacyPolicyMissing");
            // Unlike resolvedList, this list is built directly from worksheet topics rather than
            // through MakeCCWResolvedList.
            List<CCWResolved> resolvedList1 = new List<CCWResolved>(); 
            foreach (var c in cat1)
            {
                foreach (var top in c.Topics)
                {
                    // ElementAt(12) takes the thirteenth entry in answer's enumeration and throws
                    // ArgumentOutOfRangeException when fewer than 13 answers were read. Only the
                    // worksheet topic whose name equals that entry's item wording is considered.
                    if (answer.ElementAt(12).Key == top.Name)
                    {
                        GDPRCCWHelper.AddResolved(resolvedList1, top);
                    }
                }
            }
            hasCCW = GDPRCCWHelper.GDPR_Resovled( resolvedList1);

            bool certified = true;
            // Only the exact string "True" certifies the Article 14 statement. "False", the empty
            // string or any other value falls through to the compensating-control check.
            var check = answer.ElementAt(12).Value;
            if (check != "True")
            {
                certified = false;
            }
            if (certified)
            {
                AddPara(doc, IL8NHelper._getstring(category, "S54", "In cases where information is not directly obtained from the data subject, we affirm that such data collection also conforms to the provisions laid out in UK GDPR Chapter 3 Article 13/14. "));
            }
            else
            {
                if (hasCCW)
                {
                    Paragraph paraBorder4 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false);
                    Run borderRun6 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S55", "In cases where information is not directly obtained from the data subject, we affirm that such data collection also conforms to the provisions laid out in UK GDPR Chapter 3 Article 13/14 with some exceptions noted in the "), false, false, false);
                    Run borderRun7 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S342", "Compensating Control Worksheet"), false, false, true);
                    Run borderRun8 = OfficeWordAPIUtil.CreateRun(".", false, false, false);
                    paraBorder4.Add(borderRun6);
                    paraBorder4.Add(borderRun7);
                    paraBorder4.Add(borderRun8);
                    doc.Body.Add(paraBorder4);
                }
                else
                {
                    AddParaRedBold(doc, IL8NHelper._getstring(category, "S56", "In cases where information is not directly obtained from the data subject, a notice that such data also conforms to the provisions laid out in UK GDPR Chapter 3 Article 13/14 is not present."));
                }
            }
            // Either part having a resolved control triggers the listing. The non-short-circuit |
            // behaves like || here, because both operands are already computed bools.
            if (resolvedCCW | hasCCW)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Justify, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Resolved entries from the Article 13 list print first, then those from the
                // Article 14 list. Unresolved entries are skipped in both.
                foreach (var item1 in resolvedList)
                {
                    if (item1.resolved)
                    {
                        var strs = item1.issueText;
                        Paragraph par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false, "black");
                        // Periods in the issue text become colons so the bold label reads as a
                        // lead-in. For example, "Item 3. Retention" becomes "Item 3: Retention "
                        // before the mitigation text.
                        var run = OfficeWordAPIUtil.CreateRun(strs.Replace('.', ':') + " ", true);
                        run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        var r2 = OfficeWordAPIUtil.CreateRun(item1.mitigation);
                        r2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        par.Add(run);
                        par.Add(r2);
                        doc.Body.Add(par);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }
                foreach (var item1 in resolvedList1)
                {
                    if (item1.resolved)
                    {
                        var strs = item1.issueText;
                        Paragraph par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false, "black");
                        var run = OfficeWordAPIUtil.CreateRun(strs.Replace('.', ':') + " ", true);
                        run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        var r2 = OfficeWordAPIUtil.CreateRun(item1.mitigation);
                        r2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        par.Add(run);
                        par.Add(r2);
                        doc.Body.Add(par);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Footnote number 1 corresponds to the asterisks placed on starred items above.
                doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S417", "Privacy Policy Missing Required Elements")));
            }

            OfficeWordAPIUtil.AddPageBreak(doc);
        }
        #endregion

        #region Get Processor
        /// <summary>
        /// Section 9. The section shows a two-column table of processors and their contractual
        /// answers, with compensated rows starred, followed by the mitigations when any control is
        /// resolved.
        /// </summary>
        public static void Processor(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, IReportStyle reportStyle, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, string[] savedServices)
        {
            OfficeWordAPIUtil.AddBookmark("ProcessorOrSubprocessor", doc);

            OfficeWordAPIUtil.AddParagraphStyle(doc, $"9 - {IL8NHelper._getstring(category, "S57", "PROCESSOR OR SUB-PROCESSOR")}", "Heading 1");
            List<string> refLinks = new List<string>()
            {
                IL8NHelper._getstring(category, "S58", "UK GDPR - Chapter 4 Article 28:  Processor"),
                IL8NHelper._getstring(category, "S59", "UK GDPR - Chapter 4 Article 30:  Records of processing activities")
            };
            doc.Body.Add(CreateBorderParagraph(refLinks));

            AddPara(doc, IL8NHelper._getstring(category, "S60", "For all processors or sub-processors involved in the processing of personal data for natural persons from the United Kingdom, we have reviewed the contracts with those organisations to ensure they agree to comply with the principles and standards for data protection of UK GDPR. The list of those processors/sub-processors are found in the table below along with our findings."));
            AddEmptyPara(doc);
            // The topic may be null, in which case no table is written. The compensating control
            // part below can still appear.
            Survey.Model.Topic UKGDPR_PROCESSOR = GetSurveyCategoryTopic(GdprConstants.TITLE_UKCOMPLIANCEWORKSHEET, "ukgdpr8", "UK_GDPR_PROCESSOR", surveys);
            
            Independentsoft.Office.Word.Tables.Table UKGDPR_PROCESSOR_Table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            UKGDPRIssueDetail item = new UKGDPRIssueDetail();
            item.IssueType = UKGDPRIssueDetailType.UKInfoOfProcessor;
            List<string> issues = new List<string>();
            List<string> mitigation = new List<string>();
            // Mitigation is evaluated whether or not the processor topic was found.
            var isIssueMitigated = isUKGDPRIssueMitigated("UKInfoOfProcessor", ref item, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, issues, mitigation);
            var resolvedList = MakeCCWResolvedList(issues, mitigation, surveys, "UKInfoOfProcessor", false);
            var resolvedCCW = GDPRCCWHelper.GDPR_Resovled(resolvedList);
            if (UKGDPR_PROCESSOR != null)
            {
                // The two columns, processor and agreement, share the width equally.
                int[] UKGDPR_PROCESSOR_Widths = new int[2] { 50, 50 };

                Paragraph[] header0 = new Paragraph[2];

                header0[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S418", "Name and Contact Information of Processor"), boldTitle: true);
                header0[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S419", "Contractually agrees to abide by UK GDPR"), boldTitle: true);
                ReportModernUtil.CreateHeaderRowReportModernization(header0, UKGDPR_PROCESSOR_Widths, "center", UKGDPR_PROCESSOR_Table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
                // Cell 0 holds the processor name and contact details, and cell 1 holds the
                // agreement answer. Both values must be non-null, because ToString is called on
                // them directly.
                foreach (Survey.Model.InformTableRow row in UKGDPR_PROCESSOR.Table.Rows)
                {
                    string rowDataName1 = row.Cells[0].Value.ToString();
                    string rowDataName2 = row.Cells[1].Value.ToString();

                    Paragraph[] inRow0 = new Paragraph[2];
                    inRow0[0] = OfficeWordAPIUtil.CreateParagraph(rowDataName1);
                    // Rows are matched to compensating controls by processor name. For example, a
                    // resolved entry with issueText "Acme Ltd" stars that row's answer in ccw
                    // colour, whatever the answer is.
                    if (resolvedCCW && resolvedList.Any(x => x.issueText == rowDataName1 && x.resolved))
                    {
                        Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false, "ccw");
                        var text = new Run(" *");
                        text.VerticalAlignment = VerticalAlignment.Superscript;
                        text.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        var run = new Run(rowDataName2);
                        run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        p.Add(run);
                        
                        p.Add(text);
                        inRow0[1] = p;

                    }
                    else
                    {
                        // Both branches give the same result: a "No" answer is red and anything
                        // else uses the default colour.
                        if(OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            if (rowDataName2 == "No")
                            {
                                inRow0[1] = OfficeWordAPIUtil.CreateParagraph(rowDataName2, color: rowDataName2 == "No" ? "red" : "");

                            } else
                            {
                                inRow0[1] = OfficeWordAPIUtil.CreateParagraph(rowDataName2);
                            }
                        } 
                        else
                        {
                            inRow0[1] = OfficeWordAPIUtil.CreateParagraph(rowDataName2, color: rowDataName2 == "No" ? "red" : "");
                        }
                       
                    }
                    ReportModernUtil.CreateRowReportModernization(inRow0, UKGDPR_PROCESSOR_Widths, UKGDPR_PROCESSOR_Table, "", 1);
                }
                // Called after every data row has been added, just before the table goes into the
                // document.
                ReportModernUtil.GDPRAddRowToTableNoEntries(UKGDPR_PROCESSOR_Table, OfficeWordAPIUtil.DefaultTableFontSize);
                
                doc.Body.Add(UKGDPR_PROCESSOR_Table);
            }

            // Unlike PolicyReview, only the mitigation text is printed here, without a bold issue
            // label.
            if (resolvedCCW)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Justify, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                
                foreach (var item1 in resolvedList)
                {
                    if (item1.resolved)
                    {
                        Paragraph par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false, "black");
                        var r2 = OfficeWordAPIUtil.CreateRun(item1.mitigation);
                        r2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        par.Add(r2);
                        doc.Body.Add(par);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }
                // The footnote explains the asterisks placed in the agreement column.
                doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S420", "Processors or Sub-Processors Not Contractually Bound to Abide by UK GDPR")));
             }
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
        #endregion

        #region IOC
        /// <summary>
        /// Section 10. The section states reliance on ISO 27001 controls and adds a red pointer to
        /// other report sections only when the auditor checklist reports issues.
        /// </summary>
        public static void ImplementationOfControls(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, IReportStyle reportStyle, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, string[] savedServices)
        {
            OfficeWordAPIUtil.AddBookmark("ImplementationOfControls", doc);

            OfficeWordAPIUtil.AddParagraphStyle(doc, $"10 - {IL8NHelper._getstring(category, "S61", "IMPLEMENTATION OF CONTROLS FROM ISO 27001")}", "Heading 1");
            List<string> refLinks = new List<string>()
            {
                IL8NHelper._getstring(category, "S62", "UK GDPR - Chapter 4 Article 24:  Responsibility of the controller"), 
                IL8NHelper._getstring(category, "S63", "UK GDPR - Chapter 4 Article 25:  Data protection by design and by default"), 
                IL8NHelper._getstring(category, "S64", "UK GDPR - Chapter 4 Article 32:  Security of processing"), 
                IL8NHelper._getstring(category, "S65", "UK GDPR - Chapter 4 Article 35:  Data protection impact assessment")
            };
            doc.Body.Add(CreateBorderParagraph(refLinks));

            AddPara(doc, IL8NHelper._getstring(category, "S66", "To comply with UK GDPR's requirements for data protection and security, we have implemented and adhere to various controls from ISO 27001.  Much of the requirements of compliance of ISO 27001 and UK GDPR are addressed by our Information Security Policy and Procedures.  Where relevant, the following sections of the Evidence of Compliance contains findings that pertain to various controls of ISO 27001."));

            // The red note below appears only when getSumOfIssue returns true. Otherwise the
            // section ends after the introductory paragraph.
            bool noneField = ISOAuditorChecklist.getSumOfIssue(ad, surveys, sa, internalScanList, externalScanList, reportStyle, savedServices);
            if (noneField)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Every run is bold and red, and the two section names are additionally passed
                // true for the third style flag, as section references are elsewhere in this code.
                Run border7 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S347", "Some aspects of ISO 27001 were found to not be in compliance. Refer to the "), true, false, false, "red");
                Run border8 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S361", "ISO 27001 Auditor Checklist"), true, false, true, "red");
                Run border9 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S350", "and"), true, false, false, "red");
                Run border10 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S349", "Risk Treatment Plan"), true, false, true, "red");
                Run border11 = OfficeWordAPIUtil.CreateRunColor(".", true, false, false, "red");
                // The paragraph is built with new Paragraph() instead of CreateParagraph, so it
                // receives none of the alignment arguments the other paragraphs pass.
                Paragraph par2 = new Paragraph();
                par2.Add(border7);
                par2.Add(border8);
                par2.Add(border9);
                par2.Add(border10);
                par2.Add(border11);
                doc.Body.Add(par2);
            }
            // Every section ends with a page break, so the next section starts on a fresh page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
        #endregion
    }
}
