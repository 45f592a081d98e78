/*
 * Writes requirement sections 9, 10 and 11 of a GDPR evidence-of-compliance Word report by
 * appending content to doc.Body, so the order in which the three static methods are called is the
 * order the sections appear. Each section starts with a bookmark, a numbered heading, a bordered
 * box citing the GDPR articles or ISO 27001 clauses involved, and a localized intro, and ends with
 * a page break. Processor and SecurityPolicies look up compensating-control entries for a named
 * issue; when those are resolved, the finding is recolored "ccw", given a superscript asterisk,
 * and followed by the mitigation texts and footnote 1. ImplementationOfControls adds only a red
 * warning, driven by the ISO auditor checklist result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Reports.GDPR.Util;

using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;

using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance2
    {


        // *****************************************************************
        // Requirement: 9
        // *****************************************************************
        public static void Processor(WordDocument doc, GDPRSurveyHelper surveyHelper)
        {
            OfficeWordAPIUtil.AddBookmark("ProcessorOrSubprocessor", doc);
            // The heading text is the requirement number "9 - " followed by the string looked up
            // under key S57 in the shared category, paired with its English wording.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "9 - " + IL8NHelper._getstring(category, "S57", "PROCESSOR OR SUB-PROCESSOR"));

            // Each entry becomes one line inside the bordered box, naming an article this section
            // answers.
            var borderLines = new List<string>() {
                IL8NHelper._getstring(category, "S58", "GDPR - Chapter 4 Article 28:  Processor"),
                IL8NHelper._getstring(category, "S59", "GDPR - Chapter 4 Article 30:  Records of processing activities")
            };
            doc.Body.Add(CreateBorderParagraph(borderLines));

            AddPara(doc, IL8NHelper._getstring(category, "S60", "For all processors or sub-processors involved in the processing of personal data for natural persons from the European Union, we have reviewed the contracts with those organisations to ensure they agree to comply with the principles and standards for data protection of GDPR. The list of those processors/sub-processors are found in the table below along with our findings."));

            AddEmptyPara(doc);

            // When the questionnaire has no processor topic this returns null, and no table is
            // written; the compensating-control block below can still appear.
            Topic processorTopic = surveyHelper.GDPRComplianceQuestionnaire_ProcessorTopic();
            // The table is built before the null check but is only added to the document inside
            // it.
            var processorTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Collects the compensating-control entries filed under this exact issue title; the
            // resolved flag derived from them gates both the row highlighting and the Compensating
            // Control block.
            var ccw = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "PROCESSORS OR SUB-PROCESSORS NOT CONTRACTUALLY BOUND TO ABIDE BY GDPR");
            var resolved = GDPRCCWHelper.GDPR_Resovled(ccw);

            if (processorTopic != null)
            {
                // Two equal-width columns: processor name and contact, then whether it
                // contractually agrees to GDPR.
                var columnWidths = new int[] { 50, 50 };
                var paras = new Paragraph[2];
                paras[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S418", "Name and Contact Information of Processor"), HorizontalAlignmentType.Center, true, false, false);
                paras[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S419", "Contractually agrees to abide by GDPR"), HorizontalAlignmentType.Center, true, false, false);
                ReportModernUtil.CreateHeaderRowReportModernization(paras, columnWidths, "center", processorTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1);

                // The first cell is read as the processor and the second as the answer; ToString()
                // is called on both values, so a row with a null cell value would throw here.
                foreach (InformTableRow row in processorTopic.Table.Rows)
                {
                    var rowDataName1 = row.Cells[0].Value.ToString();
                    var rowDataName2 = row.Cells[1].Value.ToString();

                    var paras2 = new Paragraph[2];
                    paras2[0] = OfficeWordAPIUtil.CreateParagraph(rowDataName1, HorizontalAlignmentType.Center, false, false, false);

                    // A row is highlighted only when the overall flag is set and some resolved
                    // entry's issueText equals the row's first cell exactly; an entry whose text
                    // differs by case or spacing leaves the row in normal styling.
                    if (resolved && ccw.Any(x => x.issueText == rowDataName1 && x.resolved))
                    {
                        // The answer text and a superscript " *" are added as separate runs, both
                        // in the "ccw" color, so the asterisk follows the answer and points to
                        // footnote 1 written at the end of the section.
                        var para2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "ccw");
                        var footnoteRun2 = new Run(" *");
                        footnoteRun2.VerticalAlignment = VerticalAlignment.Superscript;
                        footnoteRun2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        var runtext2 = new Run(rowDataName2);
                        runtext2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));

                        para2.Add(runtext2);
                        para2.Add(footnoteRun2);
                        paras2[1] = para2;
                    } // Color CCW
                    else
                    {
                        // Both modes give the same result: an answer of exactly "No" gets the
                        // "red" color and any other answer, including a localized equivalent of
                        // "No", uses the default color.
                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            if (rowDataName2 == "No")
                            {
                                paras2[1] = OfficeWordAPIUtil.CreateParagraph(rowDataName2, HorizontalAlignmentType.Center, false, false, false, rowDataName2 == "No" ? "red" : "");
                            }
                            else
                            {
                                paras2[1] = OfficeWordAPIUtil.CreateParagraph(rowDataName2, HorizontalAlignmentType.Center, false, false, false);
                            }
                        }
                        else
                        {
                            paras2[1] = OfficeWordAPIUtil.CreateParagraph(rowDataName2, HorizontalAlignmentType.Center, false, false, false, rowDataName2 == "No" ? "red" : "");
                        }
                    }

                    ReportModernUtil.CreateRowReportModernization(paras2, columnWidths, processorTable, "");
                }
                // Runs after every data row has been added, so it receives the finished table
                // together with the default table font size.
                ReportModernUtil.GDPRAddRowToTableNoEntries(processorTable, OfficeWordAPIUtil.DefaultTableFontSize);
                doc.Body.Add(processorTable);
            }

            // Depends only on the compensating-control lookup, so this block can appear even when
            // the processor topic is null and no table was written.
            if (resolved)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), align: HorizontalAlignmentType.Center, bold: false, italics: false, underline: true, color: "black", caps: true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Only resolved entries contribute; each mitigation gets its own centered black
                // paragraph followed by a blank line.
                foreach (var ccwr in ccw)
                {
                    if (ccwr.resolved)
                    {
                        Paragraph compensatingPara = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
                        var run = OfficeWordAPIUtil.CreateRun(ccwr.mitigation, false, false, false);
                        run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        compensatingPara.Add(run);
                        doc.Body.Add(compensatingPara);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }
                // Footnote 1 matches the asterisk placed on highlighted answers.
                doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S420", "Processors or Sub-Processors Not Contractually Bound to Abide by GDPR")));
            }
            // Ends the section so the next requirement starts on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        // *****************************************************************
        // Requirement: 10
        // *****************************************************************
        public static void ImplementationOfControls(WordDocument doc, GDPRSurveyHelper surveyHelper, NetworkAssessment.style.IReportStyle reportStyle, string[] savedServices)
        {
            OfficeWordAPIUtil.AddBookmark("ImplementationOfControls", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "10 - " + IL8NHelper._getstring(category, "S61", "IMPLEMENTATION OF CONTROLS FROM ISO 27001"));

            var borderLines = new List<string>() {
                IL8NHelper._getstring(category, "S62", "GDPR - Chapter 4 Article 24:  Responsibility of the controller"),
                IL8NHelper._getstring(category, "S63", "GDPR - Chapter 4 Article 25:  Data protection by design and by default"),
                IL8NHelper._getstring(category, "S64", "GDPR - Chapter 4 Article 32:  Security of processing"),
                IL8NHelper._getstring(category, "S65", "GDPR - Chapter 4 Article 35:  Data protection impact assessment")
            };
            doc.Body.Add(CreateBorderParagraph(borderLines));

            AddPara(doc, IL8NHelper._getstring(category, "S66", "To comply with GDPR's requirements for data protection and security, we have implemented and adhere to various controls from ISO 27001.  Much of the requirements of compliance of ISO 27001 and GDPR are addressed by our Information Security Policy and Procedures.  Where relevant, the following sections of the Evidence of Compliance contains findings that pertain to various controls of ISO 27001."));

            // Despite its name this yields a bool: true when the ISO 27001 auditor checklist,
            // evaluated with the given report style and saved services, contains an issue.
            bool ISOAuditChecklistContainsIssue = ISOAuditorChecklist.getSumOfIssue(surveyHelper, reportStyle, savedServices);

            if (ISOAuditChecklistContainsIssue)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // The warning is split into five red bold runs so that the two referenced document
                // names can be underlined while the joining text is not.
                Run textRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S347", "Some aspects of ISO 27001 were found to not be in compliance. Refer to the "), bold: true, italic: false, underline: false, "red");
                Run auditorChecklistRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S361", "ISO 27001 Auditor Checklist"), bold: true, italic: false, underline: true, "red");
                Run andRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S350", "and"), bold: true, italic: false, underline: false, "red");
                Run riskTreatmentRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S349", "Risk Treatment Plan"), bold: true, italic: false, underline: true, "red");
                Run periodRun = OfficeWordAPIUtil.CreateRunColor(".", bold: true, italic: false, underline: false, "red");

                // The runs are added in reading order: lead-in, checklist name, "and", plan name,
                // period.
                Paragraph para1 = new Paragraph();
                para1.Add(textRun);
                para1.Add(auditorChecklistRun);
                para1.Add(andRun);
                para1.Add(riskTreatmentRun);
                para1.Add(periodRun);
                doc.Body.Add(para1);
            }

            // Added whether or not the warning was written.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }  

        // *****************************************************************
        // Requirement: 11
        // *****************************************************************
        public static void SecurityPolicies(WordDocument doc, GDPRSurveyHelper surveyHelper)
        {
            OfficeWordAPIUtil.AddBookmark("InformationSecurityPolicies", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "11 - " + IL8NHelper._getstring(category, "S67", "INFORMATION SECURITY POLICIES"));

            var borderLines = new List<string>() {
                IL8NHelper._getstring(category, "S68", "ISO 27001 (5.1.2):  Review of the policies for information security"),
            };
            doc.Body.Add(CreateBorderParagraph(borderLines));

            AddPara(doc, IL8NHelper._getstring(category, "S69", "ISO 27001 states that the policies for information security should be reviewed at regular intervals or if significant changes occur."));

            AddEmptyPara(doc);

            // Holds the policy-last-reviewed topic; when it is null the section contains only its
            // intro and the page break.
            var seconds = surveyHelper.ISOCompliancePolicyLastReviewedTopic();
            if (seconds != null)
            {
                // The response is compared with the localized "Less than a year ago" string using
                // ordinal Equals; any other response, including an empty one, takes the red
                // branch, and a null Response would throw.
                if (seconds.Response.Equals(IL8NHelper._getstring(category, "S209", "Less than a year ago")))
                {
                    Paragraph para1 = new Paragraph();
                    Run text1 = new Run(IL8NHelper._getstring(category, "S70", "Our policies were reviewed "));
                    Run text2 = new Run(IL8NHelper._getstring(category, "S7000", "less than one year ago"));
                    // Only the duration phrase is underlined, and the shared period run closes the
                    // sentence.
                    text2.Underline = singleUnderline;

                    para1.Add(text1);
                    para1.Add(text2);
                    para1.Add(periodRun);

                    doc.Body.Add(para1);
                }
                else
                {
                    Paragraph para1 = new Paragraph();
                    // The over-a-year finding is built from three bold red runs with only the
                    // duration underlined, mirroring the layout of the passing sentence.
                    Run text1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S70", "Our policies were reviewed "), bold: true, italic: false, underline: false, "red");
                    Run text2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S71", "over one year ago"), bold: true, italic: false, underline: true, "red");
                    Run text3 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S7100", " and should be reviewed as soon as possible."), bold: true, italic: false, underline: false, "red");

                    para1.Add(text1);
                    para1.Add(text2);
                    para1.Add(text3);
                    // Sets the whole paragraph red; the resolved branch below recolors it to
                    // "ccw", replacing this.
                    OfficeWordAPIUtil.SetParagraphTextColor(para1, "red");

                    // The compensating-control lookup happens only for an overdue review, so a
                    // passing answer never shows a Compensating Control block.
                    var ccw = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "POLICY LAST REVIEWED LONGER THAN ONE YEAR AGO");
                    var resolved = GDPRCCWHelper.GDPR_Resovled(ccw);

                    // Created on every pass through this branch but only added to the paragraph
                    // when the finding is resolved.
                    var superScriptCCW = OfficeWordAPIUtil.CreateRun(" *", bold: true, italic: false, underline: false);
                    superScriptCCW.VerticalAlignment = VerticalAlignment.Superscript;

                    if (resolved)
                    {
                        para1.Add(superScriptCCW);
                        // Recoloring after the asterisk is added makes the whole finding, asterisk
                        // included, use the "ccw" color.
                        OfficeWordAPIUtil.SetParagraphTextColor(para1, "ccw");
                        doc.Body.Add(para1);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                     
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), align: HorizontalAlignmentType.Center, bold: false, italics: false, underline: true, color: "black", caps: true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // Each resolved entry adds its mitigation as a centered black paragraph;
                        // unlike section 9, no blank line follows each one.
                        foreach (var ccwr in ccw)
                        {
                            if (ccwr.resolved)
                            {
                                Paragraph compensatingPara = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
                                var run = OfficeWordAPIUtil.CreateRun(ccwr.mitigation, false, false, false);
                                run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                compensatingPara.Add(run);
                                doc.Body.Add(compensatingPara);

                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // Footnote 1 explains the asterisk appended to the finding above.
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S421", "Policy Last Reviewed Longer than One Year Ago")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                    else
                    {
                        // With no resolved compensating control, the finding stays red and has no
                        // asterisk or mitigation list.
                        doc.Body.Add(para1);
                    }
                }
            }
            // Closes the section on its own page regardless of which branch ran.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
