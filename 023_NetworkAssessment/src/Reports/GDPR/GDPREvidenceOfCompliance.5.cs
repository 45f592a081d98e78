/*
 * Writes section 14 (physical and environmental security) of the GDPR evidence-of-compliance Word
 * document. It has two subsections: the facility walkthrough results and the screen lock settings.
 * For each subsection, issue records are pulled from the survey's compensating-control data by
 * issue title. Issues marked resolved get a superscript asterisk, the "ccw" colour and a
 * "Compensating Control" block that lists their mitigations, followed by a footnote. Content is
 * appended to doc.Body in call order, so the order of the calls in Security is the order in the
 * document.
 */
using Ionic.Zip;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using LumenWorks.Framework.IO.Csv;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using static NetworkAssessment.Survey.Model.Survey;
using Table = Independentsoft.Office.Word.Tables.Table;
using Run = Independentsoft.Office.Word.Run;
using VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment;
using System.Text;
using System.Data;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance
    {
        /// <summary>
        /// Appends the whole section to the end of doc. securityData supplies the lockout table,
        /// and surveyHelper supplies the walkthrough checklist and the compensating-control issues.
        /// </summary>
        public static void Security(WordDocument doc, GDPRSurveyHelper surveyHelper, SecurityAssessment securityData)
        {
            // The bookmark is added just before the heading, so that a link to
            // "PhysicalAndEnvironment" lands on the section title.
            OfficeWordAPIUtil.AddBookmark("PhysicalAndEnvironment", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "14 - " + IL8NHelper._getstring(category, "S127", "PHYSICAL AND ENVIRONMENTAL SECURITY"), "Heading 1");
            AddEmptyPara(doc);

            /* Physical Facility Walkthrough Results */
            OfficeWordAPIUtil.AddBookmark("FacilityWalkthrough", doc);
            // Each subsection uses the same order: a bookmark, a light blue numbered title, then a
            // bordered box that cites the related ISO 27001 controls.
            AddLightBlueTitle(doc, "14.1 - " + IL8NHelper._getstring(category, "S384", "PHYSICAL FACILITY WALKTHROUGH RESULTS"));

            var mainLastParagraph = new List<string>
            {
                IL8NHelper._getstring(category, "S385", "ISO 27001 - 2013 (8.3.1): Management of removable media"),
                IL8NHelper._getstring(category, "S386", "ISO 27001 - 2013 (8.3.2): Disposal of media"),
                IL8NHelper._getstring(category, "S387", "ISO 27001 - 2013 (11): Physical and environmental security")
            };

            doc.Body.Add(CreateBorderParagraph(mainLastParagraph));

            //The Site Walkthrough Checklist
            List<string> physicalLists = surveyHelper.Walkthrough_Checklist_Output();
            if (physicalLists.Count < 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S388", "A physical walkthrough and inspection of the physical facility was performed."), HorizontalAlignmentType.Left);
            }
            else
            {
                // Returns the compensating-control records filed under the walkthrough issue
                // title. Each record is later read for resolved, issueText and mitigation.
                var physicalResolveds = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "ISSUES FOUND DURING WALK-THROUGH OF PHYSICAL ENVIRONMENT");
                // True when the helper judges the records resolved. This flag alone decides
                // whether the Compensating Control block below is written, separately from the
                // asterisks placed on individual items.
                bool physical_resolved = GDPRCCWHelper.GDPR_Resovled(physicalResolveds);
                Paragraph paraFound = new Paragraph();
                Run runS388 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S388", "A physical walkthrough and inspection of the physical facility was performed."));
                Run runS389 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S389", " The following issues were found and documented in the "));
                Run runS390 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S390", "Site Walkthrough Checklist"), false, false, true);
                paraFound.Add(runS388);
                paraFound.Add(runS389);
                paraFound.Add(runS390);
                // The red colour is set before the asterisk run exists. When there are issues, the
                // "ccw" colour is applied again at 70 after the asterisk is appended, so the
                // asterisk picks up that colour too.
                OfficeWordAPIUtil.SetParagraphTextColor(paraFound, "red");
                // This single Run instance is added to paraFound and to every resolved list item
                // below. It differs from sr2 in the screen lock part only in its second flag.
                Run sr = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
                sr.VerticalAlignment = VerticalAlignment.Superscript;
                // If the helper returns no walkthrough issues, paraFound is dropped. The else
                // branch writes a "no issues" statement instead.
                if (physicalResolveds.Count > 0)
                {
                    paraFound.Add(sr);
                    OfficeWordAPIUtil.SetParagraphTextColor(paraFound, "ccw");
                    doc.Body.Add(paraFound);
                    AddEmptyPara(doc);
                    // Builds one level-0 list entry per issue. Resolved issues get the asterisk
                    // and the "ccw" list style, and unresolved ones are listed as plain text.
                    foreach (var p in physicalResolveds)
                    {
                        if (p.resolved)
                        {
                            Paragraph paraPhysical = new Paragraph();
                            Run runPhysical = OfficeWordAPIUtil.CreateRun(p.issueText);
                            paraPhysical.Add(runPhysical);
                            paraPhysical.Add(sr);
                            OfficeWordAPIUtil.AddListParagraph(doc, paraPhysical, 0, "ccw");
                        }
                        else
                            OfficeWordAPIUtil.AddListParagraph(doc, p.issueText, 0);
                    }
                    if (physical_resolved)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // Only resolved issues appear here, each as "issue: mitigation" in black,
                        // so the mitigations stand apart from the coloured list above.
                        foreach (var p in physicalResolveds)
                        {
                            if (p.resolved)
                            {
                                // Issue text is passed through RiskTreatment.Translations only in
                                // this walkthrough block. The screen lock block at 232 prints
                                // issueText unchanged.
                                string filter_issueText = RiskTreatment.Translations(p.issueText);
                                Paragraph paraPhysical = OfficeWordAPIUtil.CreateParagraph("");
                                Run runPhysical = OfficeWordAPIUtil.CreateRun(filter_issueText + ": ", true);
                                runPhysical.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                Run runPhysicalMdt = OfficeWordAPIUtil.CreateRun(p.mitigation);
                                runPhysicalMdt.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                paraPhysical.Add(runPhysical);
                                paraPhysical.Add(runPhysicalMdt);
                                doc.Body.Add(paraPhysical);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // The footnote numbered 1 explains the asterisk and names the walkthrough
                        // issue category.
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S435", "Issues Found During Walk-Through Of Physical Environment")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }
                else
                {
                    // Written when no walkthrough issues are returned. It is two paragraphs: one
                    // stating that nothing was found, and one pointing to the checklist document.
                    // The checklist name uses the same run flags as runS390.
                    Paragraph paraNotMatch= new Paragraph();
                    Run runMatch1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category,"S459", "During the site environment's physical inspection, no security issues associated with the ISO 27001 controls referenced within the "));
                    Run runMatch2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S390", "Site Walkthrough Checklist"), false, false, true);
                    Run runMatch3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S460", " were identified."));
                    paraNotMatch.Add(runMatch1);
                    paraNotMatch.Add(runMatch2);
                    paraNotMatch.Add(runMatch3);

                    Paragraph paraMatch = new Paragraph();
                    Run runMatch_1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S461", "For more information, see the "));
                    Run runMatch_2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S390", "Site Walkthrough Checklist"), false, false, true);
                    Run runMatch_3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S462", " supporting document."));
                    paraMatch.Add(runMatch_1);
                    paraMatch.Add(runMatch_2);
                    paraMatch.Add(runMatch_3);
                    doc.Body.Add(paraNotMatch);
                    AddEmptyPara(doc);
                    doc.Body.Add(paraMatch);
                    AddEmptyPara(doc);
                }
            }

            // This spacer runs on every path, so the walkthrough part always ends with at least
            // one blank paragraph before 14.2.
            AddEmptyPara(doc);

            /* 14.2 - Screen Lock Settings */
            OfficeWordAPIUtil.AddBookmark("ScreenLockSettings", doc);
            AddLightBlueTitle(doc, "14.2 - " + IL8NHelper._getstring(category, "S128", "SCREEN LOCK SETTINGS"));

            var mainParagraph = new List<string>
            {
                IL8NHelper._getstring(category, "S129", "ISO 27001 (11.2.8):  Unattended user equipment")
            };

            doc.Body.Add(CreateBorderParagraph(mainParagraph));
            // The table is built for the GDPR module. The loop below assumes every row has at
            // least three cells, each starting with a paragraph whose first run carries the text.
            Table lockoutTimeTable = ComplianceHelper.LockoutTimeTable(doc, securityData, Survey.Model.Survey.InFormModule.GDPR);
            doc.Body.Add(lockoutTimeTable);
            Run sr2 = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            sr2.VerticalAlignment = VerticalAlignment.Superscript;
            // Screen lock records are fetched by their own title. Besides the main issue, the list
            // can hold entries whose issueText is a computer name; these are matched against
            // column 2 below.
            var screenLockIssues = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "AUTOMATIC SCREEN LOCK NOT TURNED ON");
            bool screenLock_resolved = GDPRCCWHelper.GDPR_Resovled(screenLockIssues);
            // Without a resolved result the table stays as ComplianceHelper built it, and no
            // Compensating Control block or footnote is added.
            if (screenLock_resolved)
            {
                foreach (Row row in lockoutTimeTable.Content)
                {
                    Cell c1 = (Cell)row.Content[0];
                    Paragraph p1 = (Paragraph)c1.Content[0];
                    Run r1 = (Run)p1.Content[0];
                    foreach (IContentElement cc in r1.GetContentElements())
                    {
                        if (cc is Text)
                        {
                            Text text = (Text)cc;
                            string text_value = text.Value;
                            // This is an exact, case-sensitive match. Rows with any other status,
                            // including a header row, are left untouched.
                            if (text_value != "Not Enabled")
                            {
                                continue;
                            }
                            Paragraph para = new Paragraph();
                            Run runN4 = OfficeWordAPIUtil.CreateRun(text_value, true);
                            para.Add(runN4);
                            para.Add(sr2);
                            OfficeWordAPIUtil.ChangeParagraphTextColor(para, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                            // Replaces the cell's first paragraph with the same status text, now
                            // followed by the asterisk and coloured "ccw".
                            c1.Content[0] = para;

                            // The main issue title is read from the "GDPR Issus Titile Strings"
                            // category, not from category. It is compared with issueText after
                            // translation, so both must resolve to the same string.
                            string mainIssueText = IL8NHelper._getstring("GDPR Issus Titile Strings", "S60", "Automatic screen lock not turned on");
                            var mainIssue = screenLockIssues.Where(r => r.issueText == mainIssueText).FirstOrDefault();
                            // When the main issue is resolved, the whole row is treated as
                            // compensated, and columns 1 and 2 are simply recoloured.
                            if (mainIssue != null && mainIssue.resolved)
                            {
                                OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[2], "ccw");
                            }
                            else
                            {
                                // Otherwise the asterisks are placed per computer. Column 2 holds
                                // the affected computer names as one comma-separated string.
                                Cell c2 = (Cell)row.Content[2];
                                Paragraph p2 = (Paragraph)c2.Content[0];
                                Run r2 = (Run)p2.Content[0];
                                foreach (IContentElement cc2 in r2.GetContentElements())
                                {
                                    if (cc2 is Text)
                                    {
                                        Text text2 = (Text)cc2;
                                        string text_value2 = text2.Value;
                                        string[] computerNames = text_value2.Split(',');
                                        var sbComputerNames = new StringBuilder();
                                        // Example: the cell reads "PC1,  PC2" and only the PC2
                                        // record is resolved. The names are trimmed and rejoined
                                        // as "PC1, PC2*", since the separator is written only
                                        // between names and not after the last one.
                                        for (int i = 0; i < computerNames.Length; i++)
                                        {
                                            string computerName = computerNames[i].Trim();
                                            sbComputerNames.Append(computerName);

                                            var computerIssue = screenLockIssues.Where(r => r.issueText == computerName).FirstOrDefault();
                                            if (computerIssue != null && computerIssue.resolved)
                                            {
                                                sbComputerNames.Append("*");
                                            }
                                            if (i < computerNames.Length - 1)
                                            {
                                                sbComputerNames.Append(", ");
                                            }
                                        }
                                        // The rebuilt string, with its asterisks, is turned into a
                                        // new paragraph by the helper. That paragraph replaces the
                                        // first paragraph of column 2.
                                        Paragraph p3 = OfficeWordAPIUtil.GetRedAndCCWParagraphFromCommaSeparatedStringWithAsterisks(sbComputerNames.ToString());
                                        c2.Content[0] = p3;
                                    }
                                }
                                // Column 1 is recoloured only when no screen lock record in the
                                // list is unresolved. The check covers the main issue as well as
                                // every computer entry.
                                if (!screenLockIssues.Any(r => r.resolved == false))
                                {
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "ccw");
                                }
                            }
                        }
                    }
                }
                // Uses the same layout as the walkthrough Compensating Control block: a heading,
                // one black "issue: mitigation" line per resolved record, then a footnote.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                foreach (var p in screenLockIssues)
                {
                    if (p.resolved)
                    {
                        Paragraph paraPhysical = OfficeWordAPIUtil.CreateParagraph("");
                        Run runPhysical = OfficeWordAPIUtil.CreateRun(p.issueText + ": ", true);
                        runPhysical.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run runPhysicalMdt = OfficeWordAPIUtil.CreateRun(p.mitigation);
                        runPhysicalMdt.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        paraPhysical.Add(runPhysical);
                        paraPhysical.Add(runPhysicalMdt);
                        doc.Body.Add(paraPhysical);
                    }
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // The footnote again uses number 1, now naming the screen lock issue, so each
                // subsection's asterisk refers to its own note.
                doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S436", "Automatic Screen Lock Not Turned On")));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // The page break ends the section, so the next section appended to doc starts on a new
            // page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
