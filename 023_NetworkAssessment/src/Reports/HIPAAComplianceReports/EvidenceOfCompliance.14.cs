/*
 * Writes three parts of a Word compliance report from onsite-survey answers: the section 5
 * "Servers and Local Computers" wrapper, subsection 6.1 on firewall and intrusion prevention, and
 * subsection 6.2 on firewall malware filtering. Each writer appends to the shared WordDocument in
 * call order. It adds a bookmark, a localized heading and a bordered block quoting the regulation,
 * then findings chosen from yes/no survey answers. A finding that shows a gap is colored red,
 * unless a matching CCW entry is resolved or has blanket text. In that case the paragraph gets a
 * superscript asterisk, the "ccw" color and a footnote pointing to the Security Exception
 * Worksheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using Table = Independentsoft.Office.Word.Tables.Table;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    /// <summary>
    /// Evidence of Compliance Report
    /// </summary>
    public partial class EvidenceOfCompliance
    {
        /// <summary>
        /// Servers and Local Computers
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="ad"></param>
        /// <param name="onsiteSurvey"></param>
        /// <param name="inactiveComputerIdentificationWorksheet"></param>
        /// <param name="ccwIssue"></param>
        /// <param name="issueList"></param>
        /// <param name="savedServices"></param>
        private static void ServersAndLocalComputers(WordDocument doc, AssessmentData ad, global::NetworkAssessment.Survey.Model.Survey onsiteSurvey, global::NetworkAssessment.Survey.Model.Survey inactiveComputerIdentificationWorksheet, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, List<IssueDetail> issueList, String[] savedServices)
        {
            // The bookmark goes in before the Heading 1 paragraph, so it marks the start of
            // section 5 rather than its first finding.
            OfficeWordAPIUtil.AddBookmark("Servers", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S316", "5 - Servers and Local Computers"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            //Protection from Malicious Software
            ProtectionAgainstMaliciousSoftware(doc, ad, inactiveComputerIdentificationWorksheet, ccwIssue, issueList, savedServices);
            // A page break separates the malicious-software findings from the application
            // analysis, and the second one closes section 5 so whatever is written next starts on
            // a fresh page.
            OfficeWordAPIUtil.AddPageBreak(doc);
            //Application Analysis
            ApplicationAnalysis(doc, ad, onsiteSurvey, ccwIssue);
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Access Authorization
        /// </summary>
        /// <param name="onsiteSurvey"></param>
        /// <param name="doc"></param>
        private static void AccessAuthorization(WordDocument doc, global::NetworkAssessment.Survey.Model.Survey onsiteSurvey, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            // Bookmark "Firewall1" anchors subsection 6.1. This method writes only a Heading 2, so
            // it adds no section-level heading of its own.
            OfficeWordAPIUtil.AddBookmark("Firewall1", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S317", "6.1 - Access Authorization"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The citation is one paragraph of two runs, the section reference followed by the
            // requirement text, passed to AddBorderedTextBlock as a single-item list.
            Independentsoft.Office.Word.Paragraph p = new Independentsoft.Office.Word.Paragraph();
            Run SectionHeader = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S318", "§164.308(a)(4)(ii)(B): "), true, false, false);
            Run ParmText = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S319", "Implement policies and procedures for granting access to electronic protected health information, for example, through access to a workstation, transaction, program, process, or other mechanism."), false, false, false);
            p.Add(SectionHeader); p.Add(ParmText);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { p });

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Each flag becomes true only when the upper-cased survey answer equals "YES". For
            // example "yes" becomes "YES" and sets the flag, while "Yes " with a trailing space or
            // an empty answer leaves it false.
            bool firewall = false;
            bool ips = false;
            bool mf = false;

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1000").ToUpper() == "YES")
                firewall = true;
            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1001").ToUpper() == "YES")
                ips = true;
            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1002").ToUpper() == "YES")
                mf = true;

            //Firewall
            if (firewall == false)
            {
                // With no firewall only this red statement is written and the models table is
                // skipped, but the IPS paragraph further down is still written.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S320", "We currently do not have an external firewall."), HorizontalAlignmentType.Justified, true, false, false, "red");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S321", "We employ an external firewall to prevent external attacks."), HorizontalAlignmentType.Justified, true, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                //external firewall value
                string firewallModel = String.Empty;
                // The model answer can hold several models separated by '\n' characters.
                firewallModel = SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1005");

                Independentsoft.Office.Word.Paragraph mycell = new Independentsoft.Office.Word.Paragraph();
                if (!(string.IsNullOrEmpty(firewallModel)))
                {
                    // Each line becomes its own run, and the break run goes after every line but
                    // the last, tracked by counting count down. With "A\nB\nC" count starts at 3:
                    // A, break (count 2), B, break (count 1), C, no break. For a null or empty
                    // answer mycell stays empty and the table still gets a blank model cell.
                    List<string> lines = firewallModel.Split('\n').ToList();
                    Run breakrun = new Run();
                    breakrun.Add(new Break());
                    int count = lines.Count();
                    foreach (String s in lines)
                    {
                        Run run = OfficeWordAPIUtil.CreateRun(s, false, false, false);
                        mycell.Add(run);
                        if (count != 1)
                        {
                            mycell.Add(breakrun); count--;
                        }
                    }
                }
                // The table has one row of two cells: the localized "Models: " label at width 30
                // and the model paragraph at width 70, the same split noted in columnWidths.
                Table models = OfficeWordAPIUtil.BasicTable();
                int[] columnWidths = { 30, 70 }; //percentage
                Independentsoft.Office.Word.Tables.Row r = new Independentsoft.Office.Word.Tables.Row();
                Independentsoft.Office.Word.Tables.Cell cell_1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S322", "Models: "), HorizontalAlignmentType.Justified, false, false, false, 30, "");
                Independentsoft.Office.Word.Tables.Cell fwType = OfficeWordAPIUtil.CreateCell(mycell, 70);
                r.Content.Add(cell_1); r.Content.Add(fwType);

                OfficeWordAPIUtil.AddRowToTable(models, r, 1);

                // Text sizing is applied after the row is in the table and before the table is
                // appended to the document body.
                OfficeWordAPIUtil.TableTextSize(models);
                doc.Body.Add(models);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            #region CCW
            // hasccw only records whether a "FirewallIps" entry exists; a null ccwIssue list is
            // treated the same as having no entries. The asterisk run is created here whether or
            // not any branch uses it.
            var hasccw = false;
            if (ccwIssue != null)
            {
                hasccw = ccwIssue.Exists(x => x.issueCodeId == "FirewallIps");
            }
            Run run1 = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            run1.VerticalAlignment = VerticalAlignment.Superscript;
            #endregion CCW
            //IPS
            if (ips == false)
            {
                // pp is built without adding it to the document, so its color can be set and the
                // asterisk appended before it is placed in the body.
                Paragraph pp = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S323", "The external firewall does not have an Intrusion Prevention System. The firewall may not be a commercial grade firewall and should be upgraded."),
                    HorizontalAlignmentType.Justified, true, false, false);
                #region CCW
                // There are CCW issues active 
                if (hasccw)
                {
                    // Exists has already confirmed a match, so Find returns the first entry with
                    // that code.
                    HIPAAIssueUtil.HIPAACCW firewallips = ccwIssue.Find(x => x.issueCodeId == "FirewallIps");
                    // The gap counts as covered when the entry is resolved or carries any non-null
                    // blanket text; an empty blanketText string still passes this test.
                    if (firewallips.resolved || firewallips.blanketText != null)
                    {
                        pp.Add(run1);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(pp, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                        // Add this paragraph to the doc
                        doc.Body.Add(pp);
                        // The empty paragraph separates the finding from the ccw-colored footnote
                        // that follows it.
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // Add ccw footnote
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Justified, false, false, false, "ccw", true);
                    }
                    // highlit the text red because CCW not yet completed
                    else
                    {
                        // An entry exists but is neither resolved nor backed by blanket text, so
                        // the finding is shown red with no asterisk or footnote.
                        OfficeWordAPIUtil.ChangeParagraphTextColor(pp, new RunContentColor(OfficeWordAPIUtil.SetColor("red")));
                        // Add this paragraph to the doc
                        doc.Body.Add(pp);
                    }
                }
                else
                {
                    // Without any FirewallIps entry the finding is simply written in red.
                    OfficeWordAPIUtil.ChangeParagraphTextColor(pp, new RunContentColor(OfficeWordAPIUtil.SetColor("red")));
                    // Add this paragraph to the doc
                    doc.Body.Add(pp);
                }
                #endregion CCW
            }
            else
            {
                // mf is only consulted when an IPS is present, and it picks between the red "not
                // turned on" text and the plain "turned on" text. Neither of these branches looks
                // at CCW entries.
                if (mf == false)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S324", "The external firewall does have an Intrusion Prevention System; however, it is not turned on."), HorizontalAlignmentType.Justified, true, false, false, "red");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S325", "The external firewall does have Intrusion Prevention System and it is turned on."), HorizontalAlignmentType.Justified, true, false, false);
                }
            }
        }

        /// <summary>
        /// Protection from Malicious Software
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="onsiteSurvey"></param>
        /// <param name="ccwIssue"></param>
        private static void FirewallProtectionAgainstMaliciousSoftware(WordDocument doc, global::NetworkAssessment.Survey.Model.Survey onsiteSurvey, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            // Bookmark "Firewall2" anchors subsection 6.2. Two empty paragraphs follow this
            // heading, where 6.1 uses one.
            OfficeWordAPIUtil.AddBookmark("Firewall2", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S326", "6.2 - Protection from Malicious Software"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            Independentsoft.Office.Word.Paragraph p = new Independentsoft.Office.Word.Paragraph();
            Run SectionHeader = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S242", "§164.308(a)(5)(ii)(b): "), true, false, false);
            Run ParmText = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S243", "Protection from Malicious Software - Procedures for guarding against, detecting, and reporting malicious software."), false, false, false);
            p.Add(SectionHeader); p.Add(ParmText);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { p });
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            #region CCW
            
            // As in 6.1, the superscript asterisk run is prepared up front, and the CCW lookup
            // here uses the code "FirewallMalwareFiltering".
            Run run1 = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            run1.VerticalAlignment = VerticalAlignment.Superscript;
            bool hasccw = false;
            if (ccwIssue != null)
            {
                hasccw = ccwIssue.Exists(x => x.issueCodeId == "FirewallMalwareFiltering");
            }
            #endregion CCW


            // Both flags use the same exact "YES" test. The OSS_FW1004 answer only matters when
            // OSS_FW1003 says filtering is present.
            bool malwarefiltering = false;
            bool malwarefilter = false;
            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1003").ToUpper() == "YES")
                malwarefiltering = true;
            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1004").ToUpper() == "YES")
                malwarefilter = true;

            //Malware Filtering
            if (malwarefiltering == false)
            {
                // p2 is built off-document so the CCW branch can recolor it and append the
                // asterisk before adding it to the body.
                Paragraph p2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S329", "The external firewall does not have Malware Filtering. The firewall may not be a commercial grade firewall and should be upgraded."),
                            HorizontalAlignmentType.Justified, true, false, false);
                #region CCW
                // There are CCW issues active 
                if (hasccw)
                {
                    HIPAAIssueUtil.HIPAACCW fwmalware = ccwIssue.Find(x => x.issueCodeId == "FirewallMalwareFiltering");
                    // The same rule as for IPS applies: resolved, or any non-null blanket text,
                    // turns the red finding into a ccw-colored one with asterisk and footnote.
                    if (fwmalware.resolved || fwmalware.blanketText != null)
                    {
                        p2.Add(run1);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(p2, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                        // Add this paragraph to the doc
                        doc.Body.Add(p2);
                        // The footnote uses the same S363 string as subsection 6.1, so each
                        // covered finding gets its own copy of the note directly below it.
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // Add ccw footnote
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Justified, false, false, false, "ccw", true);
                    }
                    // highlit the text red because CCW not yet completed
                    else
                    {
                        // The CCW entry exists but is incomplete, so p2 is shown red without the
                        // asterisk or footnote.
                        OfficeWordAPIUtil.ChangeParagraphTextColor(p2, new RunContentColor(OfficeWordAPIUtil.SetColor("red")));
                        // Add this paragraph to the doc
                        doc.Body.Add(p2);
                    }
                }
                else
                {
                    // Without a matching CCW entry, this branch writes the S329 text in red
                    // through AddParagraph instead of adding p2.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S329", "The external firewall does not have Malware Filtering. The firewall may not be a commercial grade firewall and should be upgraded."),
                            HorizontalAlignmentType.Justified, true, false, false, "red");
                }
                #endregion CCW
            }
            else
            {
                // With filtering present, a false malwarefilter yields the red "subscription is
                // not current" text and a true one the plain "current" text, independent of CCW
                // entries.
                if (malwarefilter == false)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S330", "The external firewall does have Malware Filter; however, the subscription is not current."), HorizontalAlignmentType.Justified, true, false, false, "red");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S331", "The external firewall does have Malware Filtering and the subscription is current."), HorizontalAlignmentType.Justified, true, false, false);
                }
            }
        }
    }
}
