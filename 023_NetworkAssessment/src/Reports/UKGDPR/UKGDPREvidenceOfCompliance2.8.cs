/*
 * Builds section 14 of a Word compliance report: the physical and environmental security heading,
 * the site walkthrough results (14.1) and the screen lock settings (14.2). Each subsection adds a
 * bookmark, a light blue title and a bordered list of ISO 27001 mandates. It then asks
 * isISO27001IssueMitigated to fill issue and mitigation lists, which MakeCCWResolvedList turns
 * into compensating-control entries. Entries marked resolved are shown in the "ccw" colour with an
 * asterisk and listed again under a "Compensating Control" heading with a footnote. All paragraphs
 * are appended to doc.Body in order, so the sequence of calls sets the layout of the section.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Enums;
using Independentsoft.Office.Word.Tables;
using Ionic.Zlib;
using MindFusion.Charting;
using MindFusion.Common;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace NetworkAssessment.Reports.UKGDPR
{
    public partial class UKGDPREvidenceOfCompliance2
    {
        /// <summary>
        /// Appends section 14 to doc in place and returns nothing. The walkthrough part needs a
        /// survey titled with the site walkthrough checklist constant that has at least one
        /// category. savedServices and the two scan lists are only passed through to the issue
        /// check.
        /// </summary>
        public static void Security(WordDocument doc, AssessmentData ad,
            SecurityAssessment sa,
            List<Survey.Model.Survey> surveys,
                                IReportStyle reportStyle, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList,
            string[] savedServices)
        {

            // Bookmark - Access Control
            OfficeWordAPIUtil.AddBookmark("PhysicalAndEnvironment", doc);
            // Section text goes through IL8NHelper with a key and an English fallback, so the
            // literal shown is used when no translation is found.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "14 - " + IL8NHelper._getstring(category, "S127"
                , "PHYSICAL AND ENVIRONMENTAL SECURITY"), "Heading 1");

            AddEmptyPara(doc);

            // Bookmark - Site Walkthrough Result
            OfficeWordAPIUtil.AddBookmark("FacilityWalkthrough", doc);
            // The bookmark added just above marks where this subsection starts in the document.
            AddLightBlueTitle(doc, "14.1 - " + IL8NHelper._getstring(category, "S384", "PHYSICAL FACILITY WALKTHROUGH RESULTS"));

            // These mandate strings are drawn as one bordered paragraph below the subsection
            // title.
            List<string> mandates9 = new List<string>() {
                IL8NHelper._getstring(category, "S385", "ISO 27001 - 2013 (8.3.1): Management of removable media"),
                IL8NHelper._getstring(category, "S386", "ISO 27001 - 2013 (8.3.2): Disposal of media"),
                IL8NHelper._getstring(category, "S387", "ISO 27001 - 2013 (11): Physical and environmental security")
            };
            doc.Body.Add(CreateBorderParagraph(mandates9));

            List<string> issuesList = new List<string>();
            // Uses the first survey whose title matches the site walkthrough checklist. The next
            // line reads its first category by the id of Categories[0].
            Survey.Model.Survey survey = surveys.GetSurveysWithTitle(GdprConstants.TITLE_SITEWALKTHROUGHCHECKLIST).FirstOrDefault(); ;


            // GetCategoryWithId returns a collection, and only its first match is read.
            var category1 = survey.GetCategoryWithId(survey.Categories[0].Id)[0];
            foreach (var topic in category1.Topics)
            {
                var informTable = topic.Table;
                var rows = informTable.Rows;

                foreach (var row in rows)
                {
                    // Column 0 holds a checkbox value compared as the text "True", and column 1
                    // holds the issue text. A null cell becomes an empty string, so it never
                    // matches "True".
                    string status = (row.Cells[0].Value == null) ? "" : row.Cells[0].Value.ToString(); //True or False
                    string text = (row.Cells[1].Value == null) ? "" : row.Cells[1].Value.ToString();
                    // Each checked row adds its text, so a topic with three checked rows adds
                    // three entries to issuesList.
                    if (status == "True")
                    {
                        issuesList.Add(text);
                    }
                }
            }

            if (issuesList.Count < 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S388"
                , "A physical walkthrough and inspection of the physical facility was performed.")
                    , HorizontalAlignmentType.Left, false);
            }
            else
            {
                // generate CCW list
                ISO27001IssueDetail id = new ISO27001IssueDetail();
                // The issue type and the string passed to isISO27001IssueMitigated both name the
                // walkthrough check, which keeps the lookup and the later CCW matching on the same
                // category.
                id.IssueType = Issue.ISO27001IssueDetailType.ISO27001WalkThrought;
                List<string> tempIssues = new List<string>();
                List<string> tempMitigations = new List<string>(); 
                // tempIssues and tempMitigations go in empty, and MakeCCWResolvedList reads them
                // right after this call returns.
                bool issueFound = isISO27001IssueMitigated("ISO27001WalkThrought", ref id, ad, sa,
                surveys, reportStyle, externalScanList, internalScanList, savedServices, tempIssues, tempMitigations);

                // Each CCW entry has issueText, a resolved flag and a mitigation string. These
                // drive the list colouring below.
                var ccwList = MakeCCWResolvedList(tempIssues, tempMitigations, surveys, "ISO27001WalkThrought");
                // The boolean from GDPR_Resovled decides whether the Compensating Control block is
                // written after the issue list.
                var anyresolved = GDPRCCWHelper.GDPR_Resovled(ccwList);

                Paragraph p1 = new Paragraph();
                Run p1r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S388", "A physical walkthrough and inspection of the physical facility was performed."), false, false, false);
                Run p1r2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S389", " The following issues were found and documented in the "), false, false, false);
                Run p1r3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S390", "Site Walkthrough Checklist"), false, false, true);
                p1.Add(p1r1);
                p1.Add(p1r2);
                p1.Add(p1r3);
                // periodRun closes the sentence after the checklist name, which is set in the
                // third run.
                p1.Add(periodRun);
                OfficeWordAPIUtil.SetParagraphTextColor(p1, "red");
                // A bold superscript " *" is added after each resolved issue so it links to the
                // compensating control footnote.
                Run starRun = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
                starRun.VerticalAlignment = VerticalAlignment.Superscript;

                // With no CCW entries the intro paragraph p1 is never added. The "no issues
                // identified" wording in the else branch is written instead.
                if (ccwList.Count > 0)
                {
                    // This overrides the red set just above, so the intro paragraph is shown in
                    // the ccw colour whenever it is written.
                    OfficeWordAPIUtil.SetParagraphTextColor(p1, "ccw");
                    doc.Body.Add(p1);
                    AddEmptyPara(doc);
                    foreach (var one in ccwList)
                    {
                        // Resolved entries become ccw-coloured list items with the star.
                        // Unresolved ones use the default list paragraph with plain text.
                        if (one.resolved)
                        {
                            Paragraph tempPara = new Paragraph();
                            Run tempRun = OfficeWordAPIUtil.CreateRun(one.issueText, false, false, false);
                            tempPara.Add(tempRun);
                            tempPara.Add(starRun);
                            OfficeWordAPIUtil.AddListParagraph(doc, tempPara, 0, "ccw");
                        }
                        else
                            OfficeWordAPIUtil.AddListParagraph(doc, one.issueText);
                    }
                    // The same ccwList is walked a second time here, so only resolved entries show
                    // up under the Compensating Control heading.
                    if (anyresolved)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        foreach (var resolvedOne in ccwList)
                        {
                            if (resolvedOne.resolved)
                            {
                                // Each mitigation line reads "issue: mitigation". The issue part
                                // is bold, and both runs are forced to black so they do not pick
                                // up the ccw colour.
                                Paragraph mitigationPara = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");

                                Run issueRun = OfficeWordAPIUtil.CreateRun(resolvedOne.issueText + ": ", true, false, false);
                                issueRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                Run mitigationRun = OfficeWordAPIUtil.CreateRun(resolvedOne.mitigation, false, false, false);
                                mitigationRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                                mitigationPara.Add(issueRun);
                                mitigationPara.Add(mitigationRun);
                                doc.Body.Add(mitigationPara);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // The footnote number 1 matches the single star used on the resolved items
                        // above.
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S435", "Issues Found During Walk-Through Of Physical Environment")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }
                else
                {
                    // Two paragraphs are built: one says no issues were found, and one points to
                    // the checklist supporting document. Both name the checklist in a
                    // third-argument run, matching p1r3.
                    Paragraph p2 = new Paragraph();

                    Run p2r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S459", "During the site environment's physical inspection, no security issues associated with the ISO 27001 controls referenced within the "), false, false, false);
                    Run p2r2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S390", "Site Walkthrough Checklist"), false, false, true);
                    Run p2r3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S460", " were identified."), false, false, false);
                    p2.Add(p2r1);
                    p2.Add(p2r2);
                    p2.Add(p2r3);

                    Paragraph p3 = new Paragraph();

                    Run p3r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S461", "For more information, see the "), false, false, false);
                    Run p3r2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S390", "Site Walkthrough Checklist"), false, false, true);
                    Run p3r3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S462", " supporting document."), false, false, false);
                    p3.Add(p3r1);
                    p3.Add(p3r2);
                    p3.Add(p3r3);

                    // The order is statement, spacer, reference, spacer, and it ends just before
                    // the shared spacer after the branch.
                    doc.Body.Add(p2);
                    AddEmptyPara(doc);
                    doc.Body.Add(p3);
                    AddEmptyPara(doc);
                }
            }

            AddEmptyPara(doc);

            // Bookmark - Screen Lock Settings
            OfficeWordAPIUtil.AddBookmark("ScreenLockSettings", doc);
            // The screen lock subsection follows the same pattern of bookmark, title and mandates
            // as 14.1.
            AddLightBlueTitle(doc, "14.2 - " + IL8NHelper._getstring(category, "S128", "SCREEN LOCK SETTINGS"));

            List<string> mandates11 = new List<string>()
            {
                IL8NHelper._getstring(category, "S129", "ISO 27001 (11.2.8):  Unattended user equipment")
            };
            doc.Body.Add(CreateBorderParagraph(mandates11));

            // each category = a table
            Table t;
            // The modernized and classic table builders get the same arguments. Either result is
            // added to doc.Body and then edited in place below.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                t = ComplianceHelper.LockoutTimeTableReportModernization(doc, sa, Survey.Model.Survey.InFormModule.GDPR, null);
            }
            else
            {
                t = ComplianceHelper.LockoutTimeTable(doc, sa, Survey.Model.Survey.InFormModule.GDPR, null);
            }
            doc.Body.Add(t);

            // This star is not bold, unlike the walkthrough star, and it is reused for each "Not
            // Enabled" cell rewritten below.
            Run starRun1 = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            starRun1.VerticalAlignment = VerticalAlignment.Superscript;


            // CCW
            ISO27001IssueDetail id1 = new ISO27001IssueDetail();
            // The screen lockout check is run the same way as the walkthrough check, with its own
            // fresh lists.
            id1.IssueType = Issue.ISO27001IssueDetailType.ISO27001ScreenLockoutTurnedOff;
            List<string> tempIssues1 = new List<string>();
            List<string> tempMitigations1 = new List<string>(); 
            bool issueFound1 = isISO27001IssueMitigated("ISO27001ScreenLockoutTurnedOff", ref id1, ad, sa,
            surveys, reportStyle, externalScanList, internalScanList, savedServices, tempIssues1, tempMitigations1);

            var ccwList1 = MakeCCWResolvedList(tempIssues1, tempMitigations1, surveys, "ISO27001ScreenLockoutTurnedOff");
            var anyresolved1 = GDPRCCWHelper.GDPR_Resovled(ccwList1);
            // The table is recoloured only when at least one lockout issue has a compensating
            // control. Otherwise it stays as the builder produced it.
            if(anyresolved1)
            {

                // Every row is visited, and the casts below assume each row starts with a cell
                // whose first paragraph begins with a run. A row of another shape would throw an
                // InvalidCastException.
                foreach (var row in t.Content)
                {
                    var firstCell = (Cell)row.Content[0];
                    var para1 = (Paragraph)firstCell.Content[0];
                    var run1 = (Run)para1.Content[0];
                    foreach(var elem in run1.GetContentElements())
                    {
                        var type = elem.GetType().ToString();
                        if(elem is Independentsoft.Office.Word.Text)
                        {
                            var text = (Independentsoft.Office.Word.Text) elem;
                            var value = text.Value;
                            // Only the exact English text "Not Enabled" triggers the rewrite. A
                            // translated or differently cased value leaves the row unchanged.
                            if(value == "Not Enabled")
                            {
                                // The bold "Not Enabled" text plus the star replaces the first
                                // paragraph of cell 0. The whole paragraph is set to the ccw
                                // colour.
                                Paragraph p11 = new Paragraph();
                                Run p1r11 = OfficeWordAPIUtil.CreateRun(value, true, false, false);
                                p11.Add(p1r11);
                                p11.Add(starRun1);
                                OfficeWordAPIUtil.ChangeParagraphTextColor(p11, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                firstCell.Content[0] = p11;

                                // The screen lock issue title comes from a different string
                                // category than the section text. It is matched exactly against
                                // the CCW issueText values.
                                var mainIssueText = IL8NHelper._getstring("GDPR Issus Titile Strings", "S60", "Automatic screen lock not turned on");
                                var issueScreenLock = ccwList1.Where(r=>r.issueText == mainIssueText).FirstOrDefault();
                                // If the overall screen lock issue is resolved, cells 1 and 2 are
                                // simply recoloured. Otherwise each computer listed in cell 2 is
                                // checked one by one.
                                if(issueScreenLock!=null && issueScreenLock.resolved==true)
                                {
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[2], "ccw");
                                }
                                else
                                {
                                    // Cell 2 is expected to hold a comma separated list of
                                    // computer names in the first run of its first paragraph.
                                    var tcell2 = (Cell)row.Content[2];
                                    var para2 = (Paragraph)tcell2.Content[0];
                                    var run2 = (Run)para2.Content[0];
                                    foreach (var elem1 in run2.GetContentElements())
                                    {
                                        if (elem1 is Independentsoft.Office.Word.Text)
                                        {
                                            var text1 = (Independentsoft.Office.Word.Text)elem1;
                                            var value1 = text1.Value;
                                            // For example, "PC1, PC2" splits into "PC1" and "
                                            // PC2", which are trimmed before lookup. If only PC2
                                            // has a resolved CCW entry, the rebuilt text is "PC1,
                                            // PC2*".
                                            var splitted = value1.Split(new Char[] { ',' });
                                            StringBuilder stringBuilder = new StringBuilder();
                                            for (int i = 0; i < splitted.Length; i++)
                                            {
                                                var computer = splitted[i].Trim();
                                                stringBuilder.Append(computer);
                                                var issue = ccwList1.Where(r => r.issueText == computer).FirstOrDefault();
                                                if(issue!=null && issue.resolved == true)
                                                {
                                                    stringBuilder.Append("*");
                                                }
                                                // A separator is added only between items, so no
                                                // trailing ", " follows the last name.
                                                if(  i < splitted.Length - 1)
                                                {
                                                    stringBuilder.Append(", ");
                                                }
                                            }
                                            // The helper takes the starred list and builds the
                                            // replacement paragraph for cell 2, split into red and
                                            // ccw text by the asterisks.
                                            Paragraph p11_new = OfficeWordAPIUtil.GetRedAndCCWParagraphFromCommaSeparatedStringWithAsterisks(stringBuilder.ToString());
                                            tcell2.Content[0] = p11_new;
                                        }
                                    } 
                                    // Cell 1 is recoloured only when every CCW entry is resolved.
                                    // A single unresolved entry leaves it as it is.
                                    var anyUnresolved = ccwList1.Any(r => r.resolved == false);
                                    if(anyUnresolved==false)
                                    {
                                        OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "ccw");
                                    }
                                }
                            }
                        }
                    }
                }


                // The Compensating Control block appears only inside the anyresolved1 branch, so
                // it is written only when a screen lock issue is resolved.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true,"black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Only resolved entries are listed, each in black as "issue: mitigation", in the
                // same format as the walkthrough block.
                foreach (var one in ccwList1)
                {
                    if (one.resolved)
                    {
                        Paragraph p2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");

                        Run r1 = OfficeWordAPIUtil.CreateRun(one.issueText + ": ", true, false, false);
                        r1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run r2 = OfficeWordAPIUtil.CreateRun(one.mitigation, false, false, false);
                        r2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                        p2.Add(r1);
                        p2.Add(r2);
                        doc.Body.Add(p2);

                    }
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // The footnote again uses number 1 and refers back to the stars placed in the
                // table cells.
                doc.Body.Add(CCWFootNote(1,IL8NHelper._getstring(category, "S436", "Automatic Screen Lock Not Turned On")));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // The page break after both subsections makes the next report section begin on a new
            // page.
            OfficeWordAPIUtil.AddPageBreak(doc);

        }

    }
}
