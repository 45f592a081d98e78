/*
 * Writes the physical and environmental security chapter (section 14) of the GDPR
 * evidence-of-compliance Word report into doc. Security runs top to bottom: a bookmark and
 * heading, then the 14.1 facility walkthrough with its ISO 27001 reference box, then the 14.2
 * screen lock table, then a page break. Both subsections pull compensating-control entries from
 * surveyHelper.Compensating by a fixed issue title through GDPRCCWHelper.GDPR_Issue. Resolved
 * items are marked with a superscript asterisk in the ccw color. When GDPR_Resovled reports true,
 * a Compensating Control list and a CCWFootNote follow. Fixed text goes through
 * IL8NHelper._getstring with an English fallback, while data values are written as stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Independentsoft.Office.Word;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey;
using Independentsoft.Office.Word.Tables;
using Document = Independentsoft.Office.Word.Document;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Table = Independentsoft.Office.Word.Tables.Table;
using Cell = Independentsoft.Office.Word.Tables.Cell;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance2
    {
        //#################################################################################################################################################################################
        //#################################################################################################################################################################################
        //#################################################################################################################################################################################
        //### SECURITY
        //#################################################################################################################################################################################

        public static void Security(WordDocument doc, GDPRSurveyHelper surveyHelper, SecurityAssessment securityData)
        {

            // The bookmark is added just before its heading, so it sits at the chapter title; each
            // subsection below repeats this bookmark-then-title order.
            OfficeWordAPIUtil.AddBookmark("PhysicalAndEnvironment", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "14 - " + IL8NHelper._getstring(category, "S127", "PHYSICAL AND ENVIRONMENTAL SECURITY"), "Heading 1");
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("FacilityWalkthrough", doc, null, null);
            AddLightBlueTitle(doc, "14.1 - " + IL8NHelper._getstring(category, "S384", "PHYSICAL FACILITY WALKTHROUGH RESULTS"));

            // These are the reference lines shown in the bordered box under the 14.1 title, each a
            // localized ISO 27001 control citation.
            List<string> aRefs = new List<string>() { IL8NHelper._getstring(category, "S385", "ISO 27001 - 2013 (8.3.1): Management of removable media"), IL8NHelper._getstring(category, "S386", "ISO 27001 - 2013 (8.3.2): Disposal of media"), IL8NHelper._getstring(category, "S387", "ISO 27001 - 2013 (11): Physical and environmental security") };

            doc.Body.Add(CreateBorderParagraph(aRefs));

            // Only the count of this output is consulted below; its entries are not written into
            // the document by this method.
            List<string> checklist = surveyHelper.Walkthrough_Checklist_Output();

            if (checklist.Count < 0)
            {
                // This branch writes the performed statement on its own, with no issue list and no
                // compensating block.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S388", "A physical walkthrough and inspection of the physical facility was performed."), HorizontalAlignmentType.Left);
            }
            else
            {
                // The title key is passed as a fixed English string rather than through
                // IL8NHelper, so the lookup does not depend on the report language.
                List<CCWResolved> wtIssues = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "ISSUES FOUND DURING WALK-THROUGH OF PHYSICAL ENVIRONMENT");
                bool wtIssuesResolved = GDPRCCWHelper.GDPR_Resovled(wtIssues);
                                                            
                Paragraph p = new Paragraph();
                // The lead-in sentence is split into three runs so that only the checklist name,
                // the third run, differs in its last formatting flag.
                Run run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S388", "A physical walkthrough and inspection of the physical facility was performed."), false, false, false);
                Run run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S389", " The following issues were found and documented in the "), false, false, false);
                Run run3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S390", "Site Walkthrough Checklist"), false, false, true);
                p.Add(run1);
                p.Add(run2);
                p.Add(run3);
                OfficeWordAPIUtil.SetParagraphTextColor(p, "red");

                // A single superscript asterisk run is created here and appended both to the
                // lead-in paragraph and to each resolved issue line, tying them to the footnote
                // added later.
                Run ccwRun = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
                ccwRun.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment.Superscript;


                // With at least one matching entry the issues are listed; with none, the else
                // branch writes a no-issues statement instead and p is never added.
                if (wtIssues.Count > 0)
                {
                    p.Add(ccwRun);
                    // The ccw color is applied after the asterisk is appended and is the last
                    // color set on p before it is added, following the red set above.
                    OfficeWordAPIUtil.SetParagraphTextColor(p, "ccw");
                    doc.Body.Add(p);
                    AddEmptyPara(doc);
                    foreach (var issue in wtIssues)
                    {
                        // Resolved issues get their text plus the asterisk in the ccw color;
                        // unresolved ones are listed as plain text in red. Both go in at list
                        // level 0.
                        if (issue.resolved)
                        {
                            Paragraph ccwPara = new Paragraph();
                            Run issueText = OfficeWordAPIUtil.CreateRun(issue.issueText, false, false, false);
                            ccwPara.Add(issueText);
                            ccwPara.Add(ccwRun);
                            OfficeWordAPIUtil.AddListParagraph(doc, ccwPara, 0, "ccw");
                        }
                        else 
                        { 
                            OfficeWordAPIUtil.AddListParagraph(doc, issue.issueText, 0, false, "red"); 
                       }
                        
                    }

                    // The Compensating Control block is written only when GDPR_Resovled returns
                    // true for the whole list; the per-entry resolved flag then decides which
                    // entries appear in it.
                    if (wtIssuesResolved)
                    {
           
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        foreach (var issue in wtIssues)
                        {
                            if (issue.resolved)
                            {

                                // Each entry shows the issue title passed through
                                // RiskTreatment.Translations, then a colon and the mitigation
                                // text, with both runs forced to black regardless of the
                                // surrounding colors.
                                string reason = RiskTreatment.Translations(issue.issueText);


                                Paragraph p2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");
                                Run issueText2 = OfficeWordAPIUtil.CreateRun(reason + ": ", true, false, false);
                                issueText2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                Run mitigationText2 = OfficeWordAPIUtil.CreateRun(issue.mitigation, false, false, false);
                                mitigationText2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                p2.Add(issueText2);
                                p2.Add(mitigationText2);
                                doc.Body.Add(p2);
                            }
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // Footnote number 1 matches the single asterisk used in this subsection;
                        // the screen lock subsection below also numbers its footnote 1.
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S435", "Issues Found During Walk-Through Of Physical Environment")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    }
                }
                else
                {

                    // With no walkthrough issues, two paragraphs are written, each naming the Site
                    // Walkthrough Checklist in its own differently flagged run and each followed
                    // by an empty paragraph.
                    Paragraph p2 = new Paragraph();
                    Run p2run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S459", "During the site environment's physical inspection, no security issues associated with the ISO 27001 controls referenced within the "), false, false, false);
                    Run p2run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S390", "Site Walkthrough Checklist"), false, false, true);
                    Run p2run3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S460", " were identified."), false, false, false);
                    p2.Add(p2run1);
                    p2.Add(p2run2);
                    p2.Add(p2run3);

                    Paragraph p3 = new Paragraph();
                    Run p3run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S461", "For more information, see the "), false, false, false);
                    Run p3run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S390", "Site Walkthrough Checklist"), false, false, true);
                    Run p3run3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S462", " supporting document."), false, false, false);
                    p3.Add(p3run1);
                    p3.Add(p3run2);
                    p3.Add(p3run3);


                    doc.Body.Add(p2);
                    AddEmptyPara(doc);
                    doc.Body.Add(p3);
                    AddEmptyPara(doc);
                }
            }




            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("ScreenLockSettings", doc, null, null);
            AddLightBlueTitle(doc, "14.2 - " + IL8NHelper._getstring(category, "S128", "SCREEN LOCK SETTINGS"));

            List<string> refs = new List<string>() { IL8NHelper._getstring(category, "S129", "ISO 27001 (11.2.8):  Unattended user equipment") };


            doc.Body.Add(CreateBorderParagraph(refs));


            Table table;

            // A global flag chooses between the modernized and classic table builders. The loop
            // below indexes cells 0 to 2 of Not Enabled rows, so rows from either builder need
            // that layout.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                table = ComplianceHelper.LockoutTimeTableReportModernization(doc, securityData, Survey.Model.Survey.InFormModule.GDPR, null);
            }
            else
            {
                table = ComplianceHelper.LockoutTimeTable(doc, securityData, Survey.Model.Survey.InFormModule.GDPR, null);
            }

            doc.Body.Add(table);

            // This asterisk is created with its first flag false, unlike the walkthrough one, and
            // is appended to every Not Enabled status cell the loop rewrites.
            Run ccwRun2 = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            ccwRun2.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment.Superscript;

            List<CCWResolved> wtIssues2 = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "AUTOMATIC SCREEN LOCK NOT TURNED ON");
            bool wtIssuesResolved2 = GDPRCCWHelper.GDPR_Resovled(wtIssues2);


            // All table rewriting and the Compensating Control list happen only when GDPR_Resovled
            // reports true; otherwise the table stays as the builder produced it.
            if (wtIssuesResolved2)
            {
                // Every row, including any header row, is cast down to the first run of the first
                // paragraph of its first cell. A row whose first items are not a Cell, Paragraph
                // and Run throws InvalidCastException.
                foreach (Independentsoft.Office.Word.Tables.Row row in table.Content)
                {
                    Cell cell1 = (Cell)row.Content[0];
                    Paragraph cellParagraph = (Paragraph)cell1.Content[0];
                    Run cellRun = (Run)cellParagraph.Content[0];

                    foreach (Independentsoft.Office.IContentElement element in cellRun.GetContentElements())
                    {
                        if (element is Independentsoft.Office.Word.Text cellText)
                        {
                            string text = cellText.Value;
                            switch (text)
                            {
                                // Only the exact text Not Enabled triggers rewriting; any other
                                // status value falls to default and the row is left unchanged.
                                case "Not Enabled":
                                                                       
                                    Paragraph ccwPara = new Paragraph();
                                    Run ccwRun = OfficeWordAPIUtil.CreateRun(text, true, false, false);
                                    ccwPara.Add(ccwRun);
                                    ccwPara.Add(ccwRun2);

                                    OfficeWordAPIUtil.ChangeParagraphTextColor(ccwPara, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));

                                    // Replacing the cell's first paragraph does not disturb this
                                    // enumeration, which walks the run captured before the swap.
                                    cell1.Content[0] = ccwPara;

                                    // The row-level entry is found by its localized title. If that
                                    // entry exists and is resolved, the whole row counts as
                                    // compensated and cells 1 and 2 are colored ccw.
                                    string mainIssueText = IL8NHelper._getstring("GDPR Issus Titile Strings", "S60", "Automatic screen lock not turned on");
                                    var matchedIssue = wtIssues2.Where(r => r.issueText == mainIssueText).FirstOrDefault();

                                    if (matchedIssue != null && matchedIssue.resolved)
                                    {
                                        OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "ccw");
                                        OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[2], "ccw");
                                    }
                                    else
                                    {
                                        // Otherwise cell 2 is read as a comma-separated list of
                                        // computer names and rebuilt name by name, starring each
                                        // name that matches a resolved entry.
                                        Cell cell3 = (Cell)row.Content[2];
                                        Paragraph cell3Para = (Paragraph)cell3.Content[0];
                                        Run cell3Run = (Run)cell3Para.Content[0];
                                        foreach (Independentsoft.Office.IContentElement cell3Element in cell3Run.GetContentElements())
                                        {
                                            if (cell3Element is Independentsoft.Office.Word.Text cell3txt)
                                            {
                                                string cell3ElementText = cell3txt.Value;

                                                // For example, with cell text PC1,PC2 and a resolved
                                                // entry whose issueText is PC2, the rebuilt string
                                                // is PC1, PC2*. Trimming each part means spacing
                                                // around commas does not affect matching.
                                                string[] cell3ElementAry = cell3ElementText.Split(new char[] { ',' });

                                                StringBuilder cell3SB = new StringBuilder();
                                                for (int j = 0; j < cell3ElementAry.Length; j++)
                                                {
                                                    var computer = cell3ElementAry[j].Trim();
                                                    cell3SB.Append(computer);

                                                    var matchedComputer = wtIssues2.Where(r => r.issueText == computer).FirstOrDefault();
                                                    if (matchedComputer != null && matchedComputer.resolved)
                                                    {
                                                        cell3SB.Append("*");
                                                    }
                                                    // The separator is written only between names, so
                                                    // the rebuilt string has no trailing comma.
                                                    if (j < cell3ElementAry.Length - 1)
                                                    {
                                                        cell3SB.Append(", ");
                                                    }
                                                }
                                                // The starred string is turned into a new paragraph
                                                // that replaces the first paragraph of cell 2.
                                                var cell3paragraph = OfficeWordAPIUtil.GetRedAndCCWParagraphFromCommaSeparatedStringWithAsterisks(cell3SB.ToString());
                                                cell3.Content[0] = cell3paragraph;
                                            }
                                        }

                                        // If no entry in the list is unresolved, cell 1 is also
                                        // colored ccw; cell 2 keeps the per-name paragraph built
                                        // above.
                                        var redComputers = wtIssues2.Where(r => r.resolved == false);
                                        if (!redComputers.Any())
                                        {
                                            OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "ccw");
                                        }
                                    }

                                    break;
                                default:
                                    break;
                            }
                        }


                    }
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Unlike section 14.1, issue titles here are printed as stored, without
                // RiskTreatment.Translations, followed by the mitigation in black.
                foreach (var issue in wtIssues2)
                {
                    if (issue.resolved)
                    {

                        Paragraph p2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");
                        Run issueText2 = OfficeWordAPIUtil.CreateRun(issue.issueText + ": ", true, false, false);
                        issueText2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run mitigationText2 = OfficeWordAPIUtil.CreateRun(issue.mitigation, false, false, false);
                        mitigationText2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        p2.Add(issueText2);
                        p2.Add(mitigationText2);
                        doc.Body.Add(p2);
                    }
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S436", "Automatic Screen Lock Not Turned On")));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

            }

            // The page break closes the chapter whether or not either compensating block was
            // written.
            OfficeWordAPIUtil.AddPageBreak(doc);





        }

    }
}
