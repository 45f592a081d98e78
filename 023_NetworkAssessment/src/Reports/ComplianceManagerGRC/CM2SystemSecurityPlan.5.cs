/*
 * Builds parts of a Word system security plan report and supplies the small heading, paragraph,
 * bookmark and hyperlink helpers that other parts of the report use. AddInternalControls writes an
 * "Internal Controls" heading and then a five-column table with one row per control of a
 * requirement. Each row's status column comes from GetImplementationStatus, which weighs the
 * control's own response against a matching issue in the plan of action. Each heading helper drops
 * a bookmark named from its text before writing the styled paragraph. The bookmark hyperlink
 * helpers link to those targets by deriving the id the same way.
 * GetSpecialFormattingParagraphAddPeriod builds one paragraph from several runs, formatting each
 * run by matching its text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using System.Web;
using Docs = Independentsoft.Office.Document;
using MindFusion.Diagramming;
using Independentsoft.Office.Word.Tables;
using Utility;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class CM2SystemSecurityPlan
    {
        /// <summary>
        /// Nothing is written to the body until the loop ends: first an empty paragraph, then the
        /// heading, then the finished table. The three text arguments are caller-supplied labels:
        /// one for an empty comment, one for the uploaded-exhibit list and one for the list of
        /// linked documents.
        /// </summary>
        private static void AddInternalControls(WordDocument doc, AssessmentRequirementsItem req, SSPAssessmentVariables reportVariables, string noCommentText, string exhibitText, string itGluetext)
        {
            AddEmptyPara(doc);
            Table tableControlTemplate = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // These are relative widths for the five columns in header order: Control,
            // Description, Comment, Implementation Status and Assessed by.
            int[] tableControlColumnWidths = { 20, 20, 20, 25, 15 };

            Paragraph[] headerControlRow = new Paragraph[5] {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S483", "Control"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S484", "Description"), HorizontalAlignmentType.Justified, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S485", "Comment"), HorizontalAlignmentType.Justified, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S486", "Implementation Status"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S487", "Assessed by"), HorizontalAlignmentType.Center, true)
            };
            ReportModernUtil.CreateHeaderRowReportModernization(headerControlRow, tableControlColumnWidths, "", tableControlTemplate);

            foreach (AssessmentControlItem control in req.Controls)
            {
                // The fifth cell, despite its name, is the "Assessed by" cell holding the assignee
                // list.
                Row controlRow = new Row();
                Cell controlIdCell = new Cell();
                Cell controlDescCell = new Cell();
                Cell controlCommentCell = new Cell();
                Cell controlResponseCell = new Cell();
                Cell controlResponseTextRow = new Cell();

                // Short and long descriptions are looked up by the report's language key, so a
                // control must have text for that key.
                controlIdCell.Add(OfficeWordAPIUtil.CreateParagraph((control.ControlObj.ControlId + " - " + control.ControlObj.ShortDesc.LocalizedText[reportVariables.iso]), HorizontalAlignmentType.Justified));
                controlDescCell.Add(OfficeWordAPIUtil.CreateParagraph(control.ControlObj.LongDesc.LocalizedText[reportVariables.iso], HorizontalAlignmentType.Justified));
                if (!string.IsNullOrEmpty(control.Comment))
                {
                    controlCommentCell.Add(OfficeWordAPIUtil.CreateParagraph((control.Comment).ToString(), HorizontalAlignmentType.Justified));
                }
                else
                {
                    controlCommentCell.Add(OfficeWordAPIUtil.CreateParagraph(noCommentText, HorizontalAlignmentType.Justified));
                }

                // Attachments are split by whether their Id contains the host substring tested
                // below. Other attachments are listed under the exhibit label, and matching ones
                // under the second label. For example, with three attachments of which one
                // matches, two names appear under the exhibit label and one "name - id" line
                // appears under the second label.
                if (control.Attachments.Count > 0)
                {
                    int numITGlueAttachments = 0;
                    foreach (var IdCheck in control.Attachments)
                    {
                        if (IdCheck.Id.Contains("itglue.com"))
                        {
                            numITGlueAttachments += 1;
                        }
                    }

                    // The exhibit section is written only when at least one attachment does not
                    // match.
                    if (numITGlueAttachments != control.Attachments.Count)
                    {
                        controlCommentCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified));
                        controlCommentCell.Add(OfficeWordAPIUtil.CreateParagraph(exhibitText, HorizontalAlignmentType.Justified, true));
                        controlCommentCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified));
                        foreach (var att in control.Attachments)
                        {
                            if (!att.Id.Contains("itglue.com"))
                            {
                                // Uploaded attachment names are stored URL-encoded, so they are
                                // decoded here for display. Linked entries below are printed as
                                // stored.
                                controlCommentCell.Add(OfficeWordAPIUtil.CreateParagraph(HttpUtility.UrlDecode(att.Name), HorizontalAlignmentType.Justified));
                            }
                        }
                    }

                    if (numITGlueAttachments > 0)
                    {
                        controlCommentCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified));
                        controlCommentCell.Add(OfficeWordAPIUtil.CreateParagraph(itGluetext, HorizontalAlignmentType.Justified, true));
                        controlCommentCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified));
                        foreach (var att in control.Attachments)
                        {
                            if (att.Id.Contains("itglue.com"))
                            {
                                controlCommentCell.Add(OfficeWordAPIUtil.CreateParagraph(att.Name + " - " + att.Id, HorizontalAlignmentType.Justified));
                            }
                        }
                    }
                }

                // The derived status is translated for display and also picks the cell colour.
                // GetImplementationStatus is evaluated once for each of these uses.
                controlResponseCell.Add(OfficeWordAPIUtil.CreateParagraph(CMGRCUtil.TranslateControlResponse("CM2StandardsAssessment", GetImplementationStatus(control, reportVariables.poam)), HorizontalAlignmentType.Center, false, false, false, CMGRCUtil.GetControlResponseColor(GetImplementationStatus(control, reportVariables.poam))));

                Paragraph controlResponseText = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified);
                // The missing list is replaced on the control itself, and the sort below reorders
                // the caller's list in place.
                if (control.AssignedTo == null)
                {
                    control.AssignedTo = new List<string>();
                }
                control.AssignedTo.Sort();
                bool isFirstViewer = true;
                // Assignees are joined as "A, B, C" by prefixing every name after the first with a
                // comma. An empty list leaves the cell with one empty paragraph.
                foreach (string UserName in control.AssignedTo)
                {
                    if (isFirstViewer)
                    {
                        Run viewerRun = OfficeWordAPIUtil.CreateRun(UserName);
                        controlResponseText.Add(OfficeWordAPIUtil.CreateRunColor(viewerRun, ""));
                        isFirstViewer = false;
                    }
                    else
                    {
                        Run viewerRun = OfficeWordAPIUtil.CreateRun((", " + UserName));
                        controlResponseText.Add(OfficeWordAPIUtil.CreateRunColor(viewerRun, ""));
                    }
                }
                controlResponseTextRow.Add(controlResponseText);

                controlRow.Add(controlIdCell);
                controlRow.Add(controlDescCell);
                controlRow.Add(controlCommentCell);
                controlRow.Add(controlResponseCell);
                controlRow.Add(controlResponseTextRow);

                ReportModernUtil.AddRowToTableReportModernization(tableControlTemplate, controlRow);
            }

            // The heading is added before the table, so it comes first in the document even though
            // the table was built first.
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S488", "Internal Controls"), HorizontalAlignmentType.Justified, false, false, true);
            doc.Body.Add(tableControlTemplate);
        }
        /// <summary>
        /// Writes "The issue is noted in the Plan of Action and Milestones Report." Both fragments
        /// are italic, only the report name is underlined, and the period is appended by the
        /// helper. The bold list holds only an empty string, which matches neither fragment.
        /// </summary>
        public static void TheIssueIsNotedInThePlanOfActionAndMilestonesReport(WordDocument doc)
        {
            string Text1 = IL8NHelper._getstring(category, "S173", "The issue is noted in the ");
            string Text2 = IL8NHelper._getstring(category, "S174", "Plan of Action and Milestones Report");
            doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string>() {
                Text1,Text2
                },
                new List<string>() { Text2 },
                new List<string>() { Text1, Text2 },
                new List<string>() { "" }
                ));
        }
        /// <summary>
        /// The checks run in a fixed order, and the first match wins. A control whose response is
        /// already "Yes, Fully" keeps it. If the plan has no issue list, the control's response is
        /// returned. Otherwise, the issue with Id equal to control.Control decides the result:
        /// "Complete" gives "Yes, Fully"; "Planned" or any scheduled completion date gives
        /// "Planned"; "Partially Implemented" gives "Yes, Partially". Anything else falls back to
        /// the response. For example, a "Partially Implemented" issue that also has a date yields
        /// "Planned", because the date test comes first.
        /// </summary>
        public static string GetImplementationStatus(AssessmentControlItem control, POAM poam)
        {
            //if Yes, Fully, return "Yes, Fully"
            if (control.Response != "Yes, Fully")
            {
                //else, find the corresponding ControlIssue in the poam
                if (poam.ControlIssues != null)
                {
                    ControlIssue foundIssue = poam.ControlIssues.Where(x => x.Id == control.Control).FirstOrDefault();
                    // With no matching issue, a fresh ControlIssue is tested instead, so the
                    // checks below run against its initial values rather than a null.
                    if (foundIssue == null) foundIssue = new ControlIssue();

                    // if complete, return "Yes, Fully"
                    if (foundIssue.ImplementationStatus == "Complete")
                        return "Yes, Fully";

                    // if planned or has a scheduled completion date, return "Planned"
                    if (foundIssue.ImplementationStatus == "Planned" || foundIssue.ScheduledCompletionDate.HasValue)
                        return "Planned";

                    // if partially complete, return "Yes, Partially"
                    if (foundIssue.ImplementationStatus == "Partially Implemented")
                        return "Yes, Partially";
                }
                else
                {
                    return control.Response;
                }
            }
            return control.Response;

        }

        /// <summary>
        /// The bookmark is placed just before the heading, named by SurveyResults.GetBookmarkId
        /// from the same text, so hyperlinks built from that text land on the heading. AddH2, AddH3
        /// and AddH4 follow the same pattern.
        /// </summary>
        public static void AddH1(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        public static void AddH2(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        public static void AddH3(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        public static void AddPara(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justified, false, false, false);
        }

        public static void AddParaRedBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Justified, true, false, false);
        }
        /// <summary>
        /// This helper builds the paragraph itself and recolours its text before adding it, because
        /// it has no single OfficeWordAPIUtil call to rely on.
        /// </summary>
        public static void AddParaOrangeBold(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            Paragraph P = OfficeWordAPIUtil.CreateParagraph(text, HorizontalAlignmentType.Justified, true);
            OfficeWordAPIUtil.ChangeParagraphTextColor(P, new RunContentColor(OfficeWordAPIUtil.SetColor("orange")));
            doc.Body.Add(P);
        }

        public static void AddParaCCWBold(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphCCW(doc, text, HorizontalAlignmentType.Justified, true, false, false);
        }

        public static void AddParaBold(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justified, true, false, false);
        }

        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }


        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            string bmName = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(bmName, hyperlinkText, nonBMText, doc, indent);
        }
        /// <summary>
        /// The target id is built from "num - text". For example, num 3 and text "Scope" link to
        /// the bookmark made from "3 - Scope". That bookmark exists only if a heading was added
        /// with exactly that string.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, int num, string hyperlinkText, List<KeyValuePair<string, string>> subsections = null)
        {
            string bmName = SurveyResults.GetBookmarkId(num.ToString() + " - " + hyperlinkText);
            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(bmName, hyperlinkText, num, doc, subsections);
        }
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc, null, null);
        }

        /// <summary>
        /// Each string in allRuns becomes one run in order. Formatting is chosen by text equality
        /// against the other lists, so repeated strings all get the same formatting. A null list
        /// turns that style off. A non-empty textColor colours every run. For example, with allRuns
        /// {"A","B"}, italicRuns {"A"} and addPeriod true, the result is italic "A", plain "B",
        /// then periodRun.
        /// </summary>
        public static Paragraph GetSpecialFormattingParagraphAddPeriod(List<string> allRuns, List<string> underlineRuns = null, List<string> italicRuns = null, List<string> boldRuns = null, string textColor = null, bool addPeriod = true)
        {
            Color wColor = null;
            RunContentColor wColorC = null;
            // The colour object is created once and shared by every run, rather than being built
            // again inside the loop.
            if (!string.IsNullOrEmpty(textColor))
            {
                wColor = OfficeWordAPIUtil.SetColor(textColor);
                wColorC = new RunContentColor(wColor);
            }

            Paragraph p = new Paragraph();
            foreach (string s in allRuns)
            {
                Run r = new Run(s);
                if (underlineRuns != null) { if (underlineRuns.Contains(s)) { r.Underline = singleUnderline; } }
                if (italicRuns != null) { if (italicRuns.Contains(s)) { r.Italic = italicOn; } }
                if (boldRuns != null) { if (boldRuns.Contains(s)) { r.Bold = italicOn; } }
                if (!string.IsNullOrEmpty(textColor)) { r.Color = wColorC; }
                p.Add(r);
            }
            if (addPeriod)
            {
                p.Add(periodRun);
            }
            return p;
        }
        public static void AddH4(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 4");
        }
    }
}
