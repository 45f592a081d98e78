/*
 * Builds the Word section that gives HIPAA evidence of protection from malicious software. It
 * writes the heading, the rule text and an explanation of the endpoint security legend. It then
 * takes the security and backup tables from NetworkFullDetail.AddSecurityAndBackupSection and
 * marks, in place, the computer-name cells covered by an antivirus or antispyware exception in the
 * ccwIssue list. Next it hands off to ProtectionAgainstMaliciousSoftwareAvAsOutput for the
 * assessment part. Only when patch data exists does it add a patch summary table and red warnings
 * about unscanned computers and missing critical patches, with an exception footnote when a patch
 * issue is mitigated.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using Paragraph = Independentsoft.Office.Word.Paragraph;

using Table = Independentsoft.Office.Word.Tables.Table;
using static NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {
        /// <summary>
        /// ccwIssue may be null, and then no exception marks are added anywhere. savedServices is
        /// passed on unchanged to the table builder and to the assessment output. issueList goes
        /// only to ProtectionAgainstMaliciousSoftwareAvAsOutput.
        /// </summary>
        public static void ProtectionAgainstMaliciousSoftware(WordDocument doc, AssessmentData ad, Survey.Model.Survey inactiveComputerIdentificationWorksheet, List<HIPAACCW> ccwIssue, List<IssueDetail> issueList, string[] savedServices)
        {
            // The bookmark is added before the heading, so a link to "Servers1" lands at the start
            // of this section.
            OfficeWordAPIUtil.AddBookmark("Servers1", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S241", "5.1 - Protection from Malicious Software"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Paragraph p1 = new Paragraph();
            // The citation run is bold and the description run is plain, so both sit in one
            // paragraph with different weights.
            Run p1r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S242", "§164.308(a)(5)(ii)(b): "), true, false, false);
            Run p1r2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S243", "Protection from Malicious Software - Procedures for guarding against, detecting, and reporting malicious software."), false, false, false);
            p1.Add(p1r1);
            p1.Add(p1r2);
            // The citation paragraph is wrapped in a bordered block rather than added to the body
            // directly.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { p1 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S244", "Endpoint Security Summary"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            
            // The legend sentence is built from seven runs: text, the Security Center logo and
            // label, a connector, the Installed Services logo and label, and a closing clause.
            // They must be added in this order to read as one sentence.
            Run r1m1 = new Run(IL8NHelper._getstring(_category, "S245", "This section contains a listing of detected Antivirus, Antispyware, Firewall, and Backup information as detected through "));
            Run r1m2 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.SecurityCenter_Logo();
            Run r1m3 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(_category, "S246", "Security Center"), false, true, true);
            Run r1m4 = new Run(IL8NHelper._getstring(_category, "S247", " and/or "));
            Run r1m5 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.InstalledServices_Logo();
            Run r1m6 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(_category, "S248", "Installed Services"), false, true, true);
            Run r1m7 = new Run(IL8NHelper._getstring(_category, "S249", " for major vendors. This list is categorized by domain membership."));            
            Paragraph p2 = new Paragraph();
            p2.Add(r1m1);
            p2.Add(r1m2);
            p2.Add(r1m3);
            p2.Add(r1m4);
            p2.Add(r1m5);
            p2.Add(r1m6);
            p2.Add(r1m7);
            // AfterLines is set to 0 so the explicit empty paragraph below sets the gap instead of
            // paragraph spacing.
            p2.Spacing = new Spacing { AfterLines = 0 };
            doc.Body.Add(p2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            
            // This sentence explains the cell legend: a red "None" means no product was found, a
            // check mark means yes and an X mark means no. It mixes text runs with the mark runs
            // from OfficeWordAPIUtil.
            Run r2m1 = new Run(IL8NHelper._getstring(_category, "S250", "The 'Name' column contains either the name of the product, "));
            Run r2m2 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S251", "None"), false, false, false, "red");
            Run r2m3 = new Run(IL8NHelper._getstring(_category, "S252", " indicating the machine returned information but no product was found, or <empty> indicating information was not obtainable. Further, a status of "));
            Run r2m4 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Check_MarkRun();
            Run r2m5 = new Run(IL8NHelper._getstring(_category, "S253", " indicates 'yes', "));
            Run r2m6 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.X_MarkRun();
            Run r2m7 = new Run(IL8NHelper._getstring(_category, "S254", " indicates 'no', or <empty> indicates that a status was not available."));
            
            Paragraph p3 = new Paragraph();
            p3.Add(r2m1);
            p3.Add(r2m2);
            p3.Add(r2m3);
            p3.Add(r2m4);
            p3.Add(r2m5);
            p3.Add(r2m6);
            p3.Add(r2m7);
            p3.Spacing = new Spacing { AfterLines = 0 };
            doc.Body.Add(p3);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            
            // This single superscript " *" run is the footnote marker. It is appended to every
            // flagged computer-name cell and to the missing-patch warning.
            Run add2 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            add2.VerticalAlignment = VerticalAlignment.Superscript;

            // Each flag records whether the exception list holds an issue with that code. The
            // per-cell checks below call ccwIssue.Find only when the matching flag is true, so
            // with a null ccwIssue no lookups run.
            bool AVNotInstalled = false;
            bool AVNotEnabled = false;
            bool AVNotUpToDate = false;
            bool ASNotInstalled = false;
            bool ASNotEnabled = false;
            bool ASNotUpToDate = false;

            if (ccwIssue != null)
            {
                AVNotInstalled = ccwIssue.Exists(x => x.issueCodeId == "AntiVirusNotInstalled");
                AVNotEnabled = ccwIssue.Exists(x => x.issueCodeId == "AntiVirusNotEnabled");
                AVNotUpToDate = ccwIssue.Exists(x => x.issueCodeId == "AntiVirusNotUpToDate");
                ASNotInstalled = ccwIssue.Exists(x => x.issueCodeId == "AntiSpywareNotInstalled");
                ASNotEnabled = ccwIssue.Exists(x => x.issueCodeId == "AntiSpywareNotEnabled");
                ASNotUpToDate = ccwIssue.Exists(x => x.issueCodeId == "AntiSpywareNotUpToDate");
            }

            // The returned tables are the ones changed below. Their rows are expected to hold the
            // computer name in the first cell.
            List<Table> tables = NetworkFullDetail.AddSecurityAndBackupSection(doc, ad, inactiveComputerIdentificationWorksheet, false, savedServices);

            foreach (Table tab in tables)
            {
                // Every row is visited, including the header row. The header is filtered out below
                // by its text.
                foreach (Row row in tab.Content)
                {
                    //first try for cells in the computer name column
                    Cell cell = ((Cell)row.Content[0]);
                    // The cell's content is assumed to be a paragraph whose first element is a
                    // run. Only that first run's text elements are checked for the computer name.
                    Paragraph p = (Paragraph)cell.Content[0];
                    Run r = (Run)p.Content[0];
                    // A run can hold several content elements. Only Text elements are used, and
                    // each one is checked on its own as a candidate computer name.
                    foreach (IContentElement runContent in r.GetContentElements())
                    {
                        if (runContent is Text text)
                        {
                            string cellText = text.Value;
                            // Cells reading exactly "Computer Name" or an empty string are
                            // skipped, so header and blank cells are never flagged.
                            if (cellText == "Computer Name" || cellText == "") continue;
                            
                            // The six flags are reset for each text element. A flag set for one
                            // computer therefore never carries over to the next row.
                            bool AVIResolved = false;
                            bool AVEResolved = false;
                            bool AVDResolved = false;
                            bool ASIResolved = false;
                            bool ASEResolved = false;
                            bool ASDResolved = false;

                            if (AVNotInstalled)
                            {
                                // This Find is safe from returning an issue-less result only
                                // because AVNotInstalled was true, which means an element with
                                // this code exists.
                                HIPAAIssueUtil.HIPAACCW ccwAVInstalled = ccwIssue.Find(x => x.issueCodeId == "AntiVirusNotInstalled");
                                // A sub-item matches when one of its lines, split on
                                // Environment.NewLine, equals "Computer: " plus the cell text
                                // exactly. For example, the cell "PC01" matches the line
                                // "Computer: PC01" but not "Computer: PC012".
                                AVIResolved = (ccwAVInstalled.subItems.Exists(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == "Computer: " + cellText)));
                                // This fetches the first matching sub-item, whose own mitigation
                                // text is checked below.
                                var mitigatesList = ccwAVInstalled.subItems.Find(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == "Computer: " + cellText));
                                // The first branch needs both a computer match and an issue-wide
                                // resolution, either the resolved flag or blanket text. Otherwise
                                // the matching sub-item's mitigatesText decides: non-null marks
                                // the computer resolved, null leaves it unresolved.
                                if ((ccwAVInstalled.resolved || ccwAVInstalled.blanketText != null) && AVIResolved)
                                {
                                    AVIResolved = true;
                                }
                                else if (mitigatesList.mitigatesText != null)
                                {
                                    AVIResolved = true;
                                }
                                else if (mitigatesList.mitigatesText == null)
                                {
                                    AVIResolved = false;
                                }
                            }
                            // Same matching and resolution rules as the not-installed check,
                            // applied to the "AntiVirusNotEnabled" issue.
                            if (AVNotEnabled)
                            {
                                HIPAAIssueUtil.HIPAACCW ccwAVEnabled = ccwIssue.Find(x => x.issueCodeId == "AntiVirusNotEnabled");
                                AVEResolved = (ccwAVEnabled.subItems.Exists(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == "Computer: " + cellText)));
                                var mitigatesList = ccwAVEnabled.subItems.Find(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == "Computer: " + cellText));
                                if ((ccwAVEnabled.resolved || ccwAVEnabled.blanketText != null) && AVEResolved)
                                {
                                    AVEResolved = true;
                                }
                                else if (mitigatesList.mitigatesText != null)
                                {
                                    AVEResolved = true;
                                }
                                else if (mitigatesList.mitigatesText == null)
                                {
                                    AVEResolved = false;
                                }
                            }
                            // Same rules for "AntiVirusNotUpToDate". Each issue is resolved on its
                            // own, so a computer can be covered by one issue and not another.
                            if (AVNotUpToDate)
                            {
                                HIPAAIssueUtil.HIPAACCW ccwAVDefUpdated = ccwIssue.Find(x => x.issueCodeId == "AntiVirusNotUpToDate");
                                AVDResolved = (ccwAVDefUpdated.subItems.Exists(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == "Computer: " + cellText)));
                                var mitigatesList = ccwAVDefUpdated.subItems.Find(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == "Computer: " + cellText));
                                if ((ccwAVDefUpdated.resolved || ccwAVDefUpdated.blanketText != null) && AVDResolved)
                                {
                                    AVDResolved = true;
                                }
                                else if (mitigatesList.mitigatesText != null)
                                {
                                    AVDResolved = true;
                                }
                                else if (mitigatesList.mitigatesText == null)
                                {
                                    AVDResolved = false;
                                }
                            }
                            // The three antispyware checks repeat the antivirus logic against the
                            // "AntiSpyware…" issue codes.
                            if (ASNotInstalled)
                            {
                                HIPAAIssueUtil.HIPAACCW ccwASInstalled = ccwIssue.Find(x => x.issueCodeId == "AntiSpywareNotInstalled");
                                ASIResolved = (ccwASInstalled.subItems.Exists(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == "Computer: " + cellText)));
                                var mitigatesList = ccwASInstalled.subItems.Find(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == "Computer: " + cellText));
                                if ((ccwASInstalled.resolved || ccwASInstalled.blanketText != null) && ASIResolved)
                                {
                                    ASIResolved = true;
                                }
                                else if (mitigatesList.mitigatesText != null)
                                {
                                    ASIResolved = true;
                                }
                                else if (mitigatesList.mitigatesText == null)
                                {
                                    ASIResolved = false;
                                }
                            }
                            // Same rules applied to "AntiSpywareNotEnabled".
                            if (ASNotEnabled)
                            {
                                HIPAAIssueUtil.HIPAACCW ccwASEnabled = ccwIssue.Find(x => x.issueCodeId == "AntiSpywareNotEnabled");
                                ASEResolved = (ccwASEnabled.subItems.Exists(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == "Computer: " + cellText)));
                                var mitigatesList = ccwASEnabled.subItems.Find(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == "Computer: " + cellText));
                                if ((ccwASEnabled.resolved || ccwASEnabled.blanketText != null) && ASEResolved)
                                {
                                    ASEResolved = true;
                                }
                                else if (mitigatesList.mitigatesText != null)
                                {
                                    ASEResolved = true;
                                }
                                else if (mitigatesList.mitigatesText == null)
                                {
                                    ASEResolved = false;
                                }
                            }
                            // Same rules applied to "AntiSpywareNotUpToDate".
                            if (ASNotUpToDate)
                            {
                                HIPAAIssueUtil.HIPAACCW ccwASDefUpdated = ccwIssue.Find(x => x.issueCodeId == "AntiSpywareNotUpToDate");
                                ASDResolved = (ccwASDefUpdated.subItems.Exists(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == "Computer: " + cellText)));
                                var mitigatesList = ccwASDefUpdated.subItems.Find(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == "Computer: " + cellText));
                                if ((ccwASDefUpdated.resolved || ccwASDefUpdated.blanketText != null) && ASDResolved)
                                {
                                    ASDResolved = true;
                                }
                                else if (mitigatesList.mitigatesText != null)
                                {
                                    ASDResolved = true;
                                }
                                else if (mitigatesList.mitigatesText == null)
                                {
                                    ASDResolved = false;
                                }
                            }

                            // One resolved issue out of the six is enough to mark the cell. For
                            // example, a computer covered only by an "AntiSpywareNotUpToDate"
                            // mitigation still gets the asterisk.
                            if (AVIResolved || AVEResolved || AVDResolved || ASIResolved || ASEResolved || ASDResolved)
                            {
                                Paragraph newCell = new Paragraph();
                                // The rebuilt name is bold and is sized to the default table font,
                                // so it matches the other table cells.
                                Run cellTextRun = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(cellText, true, false, false);                                
                                cellTextRun.FontSize = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.DefaultTableFontSize;
                                newCell.Add(cellTextRun);
                                // The shared superscript run follows the name to tie the cell to
                                // the exception footnote.
                                newCell.Add(add2);
                                // The cell's first paragraph is replaced outright, which discards
                                // the original run and any formatting it had.
                                cell.Content[0] = newCell;

                                // The whole first cell is recoloured with the "ccw" colour used
                                // for exception-worksheet items.
                                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[0], "ccw");
                            }
                        }
                    }
                }
            }

            // Two empty paragraphs separate the marked tables from the assessment heading.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S255", "Endpoint Security Assessment"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            
            
            // The antivirus and antispyware assessment text comes from the companion method,
            // placed under the "Endpoint Security Assessment" heading.
            ProtectionAgainstMaliciousSoftwareAvAsOutput(doc, savedServices, issueList, ad);
            
            // The patch part appears only when MBSA updates were run or the MBSA Windows Update
            // list has values. Otherwise the section ends after the endpoint assessment.
            if (ad.WasMBSAUpdatesRun() || ad.MbsaWindowsUpdateListHasValues())
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S261", "Security Patch Summary"), HorizontalAlignmentType.Center, true, true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S262", "This section contains the patching status of computers using Windows Updates to determine need. Computers with missing patches are highlighted in red."), HorizontalAlignmentType.Center);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // The patch ranges table also receives ccwIssue, so exceptions can affect how it
                // is drawn.
                AddPatchRangesTable(doc, ad, ccwIssue);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S263", "Security Patch Assessment"), HorizontalAlignmentType.Center, true, true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                //Check Missing Patch Issues
                List<string> compName1 = new List<string>();
                // compName1 and compName2 start empty. They are filled only by the call below, and
                // only their counts are used here.
                List<string> compName2 = new List<string>();
                List<Msba> sumList = ad.GetMbsaUpdatesOutput();
                // Results from the Windows Update summary are appended to the MBSA updates output,
                // so the classification sees both sources in one list.
                sumList.AddRange(ad.GetMbsaPatchSummaryFromWindowsUpdates(-1));


                
                // Going by the messages that follow, compName1 drives the "unable to complete
                // detection" warning and compName2 drives the "critical patches missing" warning.
                EvidenceOfCompliance2.SetUnableToScanIpsAndIpsMissingPatches(ad, sumList, ref compName1, ref compName2);

                // No warning is written when every computer could be scanned.
                if (compName1.Count > 0)
                {
                    Paragraph paru1 = new Paragraph();
                    Run paru1r1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S264", "Automated detection was unable to be completed on "), true, false, false, "red");
                    Run paru1r2 = new Run();
                    // The count chooses the noun form: 1 gives "1 computer", 3 gives "3
                    // computers".
                    if (compName1.Count > 1)
                        paru1r2 = OfficeWordAPIUtil.CreateRunColor(compName1.Count + " computers", true, false, true, "red");
                    else
                        paru1r2 = OfficeWordAPIUtil.CreateRunColor(compName1.Count + " computer", true, false, true, "red");
                    Run paru1r3 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S265", ". The computers should be investigated to assure the latest patches have been applied."), true, false, false, "red");
                    paru1.Add(paru1r1);
                    paru1.Add(paru1r2);
                    paru1.Add(paru1r3);
                    doc.Body.Add(paru1);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }

                // When compName2 is empty, the else branch writes "No missing security patches"
                // instead.
                if (compName2.Count > 0)
                {
                    Paragraph paru1 = new Paragraph();
                    Run paru1r1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S266", "Critical security patches are missing on "), true, false, false, "red");
                    Run paru1r2 = new Run();
                    if (compName2.Count > 1)
                        paru1r2 = OfficeWordAPIUtil.CreateRunColor(compName2.Count + " computers", true, false, true, "red");
                    else
                        paru1r2 = OfficeWordAPIUtil.CreateRunColor(compName2.Count + " computer", true, false, true, "red");
                    Run paru1r3 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S267", ". These patches should be applied as soon as possible to prevent or restrict the spread of malicious software."), true, false, false, "red");
                    paru1.Add(paru1r1);
                    paru1.Add(paru1r2);
                    paru1.Add(paru1r3);
                    doc.Body.Add(paru1);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    // Each flag becomes true when its patch issue has any sub-item with mitigation
                    // text, or when the issue carries blanket text.
                    bool lotsMitigated = false;
                    bool fewMitigated = false;
                    if (ccwIssue != null)
                    {
                        // "LotsSecurityPatches" and "FewSecurityPatches" are checked on their own.
                        // Either one being mitigated is enough to add the footnote.
                        bool lotsPatches = ccwIssue.Exists(x => x.issueCodeId == "LotsSecurityPatches");
                        if (lotsPatches)
                        {
                            HIPAAIssueUtil.HIPAACCW ccwLotsPatches = ccwIssue.Find(x => x.issueCodeId == "LotsSecurityPatches");
                            // Any single mitigated sub-item counts. No computer matching is done
                            // here, unlike the endpoint table.
                            lotsMitigated = ccwLotsPatches.subItems.Exists(x => x.mitigatesText != null);
                            // Both operands are plain bools, so the non-short-circuit | gives the
                            // same result as ||.
                            if (ccwLotsPatches.blanketText != null | lotsMitigated) lotsMitigated = true;
                        }

                        bool fewPatches = ccwIssue.Exists(x => x.issueCodeId == "FewSecurityPatches");
                        if (fewPatches)
                        {
                            HIPAAIssueUtil.HIPAACCW ccwFewPatches = ccwIssue.Find(x => x.issueCodeId == "FewSecurityPatches");
                            fewMitigated = ccwFewPatches.subItems.Exists(x => x.mitigatesText != null);
                            if (ccwFewPatches.blanketText != null | fewMitigated) fewMitigated = true;
                        }
                    }

                    // The footnote is added only when at least one patch issue is mitigated. It is
                    // not added merely because the issue exists.
                    if (lotsMitigated | fewMitigated)
                    {
                        // The asterisk is appended to the same paragraph object that was added to
                        // the body above.
                        paru1.Add(add2);
                        // The "ccw" colour is applied to the warning paragraph so it matches the
                        // marked table cells.
                        OfficeWordAPIUtil.SetParagraphTextColor(paru1, "ccw");
                        // The footnote line is centred and uses the "ccw" colour, pointing readers
                        // to the Security Exception Worksheet for the marked items.
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Center, false, false, false, "ccw", true);
                    }

                }

                else
                {
                    // This runs when compName2 is empty, even if compName1 listed computers that
                    // could not be scanned.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S268", "No missing security patches"), HorizontalAlignmentType.Center, false, true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
            }
        }
    }
}
