/*
 * Writes the HIPAA "Protection from Malicious Software" section into a Word document: a bookmark,
 * headings, a bordered regulation citation, and explanatory text with inline logos and status
 * marks. It then gets the per-domain endpoint security tables from
 * NetworkFullDetail2.AddSecurityAndBackupSection and walks their rows. In each row it checks the
 * computer name against six antivirus and antispyware issue codes in the supplied CCW issue list,
 * and recolours and stars each computer that carries a matching exception. It then hands off to
 * ProtectionAgainstMaliciousSoftwareAvAsOutput for the assessment text. When Windows Update or
 * MBSA data exists, it adds a patch summary table and red counts of unscanned and unpatched
 * computers, starring the patch line when a patch exception applies. Everything is appended to doc
 * in call order, so the order of the statements below is the order of the report.
 */
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using MindFusion.Diagramming.Layout;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using MindFusion.Gauges;
using OfficeWordAPIUtil = NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using IL8N = NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {
        /// <summary>
        /// Appends the whole section to doc. ad supplies scan data and ccwIssue the recorded
        /// exceptions, which may be null; the worksheet and savedServices are passed on to the
        /// table builder. issueList only reaches the assessment helper. The method returns nothing;
        /// all output goes into doc.Body through the utility calls and direct Add calls.
        /// </summary>
        public static void ProtectionAgainstMaliciousSoftware(WordDocument doc,
                                                              AssessmentData ad,
                                                              Survey.Model.Survey inactiveComputerIdentificationWorksheet,
                                                              List<HIPAAIssueUtil.HIPAACCW> ccwIssue,
                                                              List<IssueDetail> issueList,
                                                              string[] savedServices)
        {
            // Places the "Servers1" bookmark ahead of the heading, so a link to that bookmark
            // lands at the start of this section.
            OfficeWordAPIUtil.AddBookmark("Servers1", doc, null, null);

            // Each text goes through _getstring with a string key and an English fallback, so the
            // report follows the active language while the fallback shows the default wording.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(_category, "S241", "5.1 - Protection from Malicious Software"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph section1Point21Point1Paragraph = new Paragraph();
            // The citation run is bold and is fetched with _getstringSectional instead of
            // _getstring; the description run that follows it is plain.
            Run section1Point21Point1_1Run = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstringSectional(_category, "S242", "§164.308(a)(5)(ii)(b): "), true, false, false);
            Run section1Point21Point1_2Run = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(_category, "S243", "Protection from Malicious Software - Procedures for guarding against, detecting, and reporting malicious software."), false, false, false);
            section1Point21Point1Paragraph.Add(section1Point21Point1_1Run);
            section1Point21Point1Paragraph.Add(section1Point21Point1_2Run);
            // Wraps the single citation paragraph in a bordered block instead of adding it to the
            // body directly.
            ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Independentsoft.Office.Word.Paragraph>() { section1Point21Point1Paragraph });
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(_category, "S244", "Endpoint Security Summary"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


            // The description is assembled from separate runs so that the Security Center and
            // Installed Services logos can sit inline between text fragments; the runs must be
            // added in the order shown below.
            Run endpointSecurityDescriptionPart1Run = new Run(IL8N.IL8NHelper._getstring(_category, "S245", "This section contains a listing of detected Antivirus, Antispyware, Firewall, and Backup information as detected through "));

            Run securityCenterText = OfficeWordAPIUtil.SecurityCenter_Logo();

            // The leading space separates the label from the logo run added just before it; the
            // three flags differ from the plain runs used elsewhere in this paragraph.
            Run securityCenterRun = OfficeWordAPIUtil.CreateRun(" " + IL8N.IL8NHelper._getstring(_category, "S246", "Security Center"), false, true, true);

            Run DescriptionAndRun = new Run(IL8N.IL8NHelper._getstring(_category, "S247", " and/or "));

            Run installedServicesText = OfficeWordAPIUtil.InstalledServices_Logo();
            Run installedServicesRun = OfficeWordAPIUtil.CreateRun(" " + IL8N.IL8NHelper._getstring(_category, "S248", "Installed Services"), false, true, true);

            Run endpointSecurityDescriptionPart2Run = new Run(IL8N.IL8NHelper._getstring(_category, "S249", " for major vendors. This list is categorized by domain membership."));
            Paragraph endpointSecurityDescriptionSRef = new Paragraph();

            endpointSecurityDescriptionSRef.Add(endpointSecurityDescriptionPart1Run);
            endpointSecurityDescriptionSRef.Add(securityCenterText);
            endpointSecurityDescriptionSRef.Add(securityCenterRun);
            endpointSecurityDescriptionSRef.Add(DescriptionAndRun);
            endpointSecurityDescriptionSRef.Add(installedServicesText);
            endpointSecurityDescriptionSRef.Add(installedServicesRun);
            endpointSecurityDescriptionSRef.Add(endpointSecurityDescriptionPart2Run);
            // AfterLines = 0 removes paragraph spacing; the gap after this paragraph comes only
            // from the explicit empty paragraph that follows.
            endpointSecurityDescriptionSRef.Spacing = new Spacing() { AfterLines = 0 };
            doc.Body.Add(endpointSecurityDescriptionSRef);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Builds the legend for the tables: a red "None", a check mark meaning yes and an X
            // mark meaning no, with the plain connecting text in separate runs between them.
            Run p1r1_ = new Run(IL8N.IL8NHelper._getstring(_category, "S250", "The 'Name' column contains either the name of the product, "));
            Run p1r9 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(_category, "S251", "None"), false, false, false, "red");
            Run p1r10_ = new Run(IL8N.IL8NHelper._getstring(_category, "S252", " indicating the machine returned information but no product was found, or <empty> indicating information was not obtainable. Further, a status of "));
            Run p1r11 = OfficeWordAPIUtil.Check_MarkRun();
            Run p1r11_ = new Run(IL8N.IL8NHelper._getstring(_category, "S253", " indicates 'yes', "));
            Run p1r12 = OfficeWordAPIUtil.X_MarkRun();
            Run p1r12_ = new Run(IL8N.IL8NHelper._getstring(_category, "S254", " indicates 'no', or <empty> indicates that a status was not available."));

            Paragraph p1 = new Paragraph();
            p1.Add(p1r1_);
            p1.Add(p1r9);
            p1.Add(p1r10_);
            p1.Add(p1r11);
            p1.Add(p1r11_);
            p1.Add(p1r12);
            p1.Add(p1r12_);
            p1.Spacing = new Spacing() { AfterLines = 0 };
            doc.Body.Add(p1);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // One superscript " *" run is created here and added both to each flagged computer
            // cell and to the patch sentence further down; it ties those entries to the exception
            // worksheet footnote.
            Run starRun = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            starRun.VerticalAlignment = VerticalAlignment.Superscript;

            // Collect the names of starred computers by category: not-installed matches go to the
            // first list, not-enabled to the second, not-up-to-date to the third. A computer can
            // appear in more than one list.
            List<string> unpatchedWithCCW = new List<string>();
            List<string> officeMissingCCW = new List<string>();
            List<string> acrobatMissingCCW = new List<string>();

            // These six flags record only whether each issue code exists anywhere in ccwIssue.
            // When ccwIssue is null they all stay false, so no per-computer lookup runs and no
            // table cell is changed.
            bool avNotInstalledCCW = false;
            bool avNotEnabledCCW = false;
            bool avNotUpToDateCCW = false;
            bool aspyNotInstalledCCW = false;
            bool aspyNotEnabledCCW = false;
            bool aspyNotUpToDateCCW = false;

            if (ccwIssue != null)
            {
                avNotInstalledCCW = ccwIssue.Exists(x => x.issueCodeId == "AntiVirusNotInstalled");
                avNotEnabledCCW = ccwIssue.Exists(x => x.issueCodeId == "AntiVirusNotEnabled");
                avNotUpToDateCCW = ccwIssue.Exists(x => x.issueCodeId == "AntiVirusNotUpToDate");
                aspyNotInstalledCCW = ccwIssue.Exists(x => x.issueCodeId == "AntiSpywareNotInstalled");
                aspyNotEnabledCCW = ccwIssue.Exists(x => x.issueCodeId == "AntiSpywareNotEnabled");
                aspyNotUpToDateCCW = ccwIssue.Exists(x => x.issueCodeId == "AntiSpywareNotUpToDate");
            }


            // The tables returned here are then edited cell by cell, so the CCW marking depends on
            // the row layout this builder produces.
            List<Independentsoft.Office.Word.Tables.Table> tables = NetworkFullDetail2.AddSecurityAndBackupSection(doc,
                                                                                                                    ad,
                                                                                                                    inactiveComputerIdentificationWorksheet,
                                                                                                                    false,
                                                                                                                    savedServices);

            foreach (Independentsoft.Office.Word.Tables.Table t in tables)
            {
                foreach (Independentsoft.Office.Word.Tables.Row tr in t.Content)
                {
                    // Only the first cell of each row is examined, and the code expects its first
                    // content to be a Paragraph whose first content is a Run; any other content
                    // type makes these casts throw.
                    Independentsoft.Office.Word.Tables.Cell tc = ((Independentsoft.Office.Word.Tables.Cell)tr.Content[0]);
                    Paragraph p = ((Paragraph)tc.Content[0]);
                    Run run = ((Run)p.Content[0]);
                    foreach (IContentElement ice in run.GetContentElements())
                    {
                        if (ice is Independentsoft.Office.Word.Text)
                        {
                            Independentsoft.Office.Word.Text t_ = ((Independentsoft.Office.Word.Text)ice);
                            string cellText = t_.Value;
                            // Skips the header row, whose first cell reads "Computer Name", and
                            // empty cells, so only real computer names are matched against the
                            // issues.
                            if (cellText == "Computer Name" || cellText == "")
                                continue;

                            // Flags are reset for every cell, so a computer is starred only
                            // because of its own matches and never because of a previous row.
                            bool avNotInstalled = false, avNotEnabled = false, avNotUpToDate = false, aspyNotInstalled = false, aspyNotEnabled = false, aspyNotUpToDate = false;


                            if (avNotInstalledCCW)
                            {
                                HIPAAIssueUtil.HIPAACCW issue;
                                issue = ccwIssue.Find(x => x.issueCodeId == "AntiVirusNotInstalled");
                                avNotInstalled = issue.subItems.Exists(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == ("Computer: " + cellText)));
                                // Fetches the same matching sub-item so that its mitigation text
                                // can be checked below; it uses the same predicate as the Exists
                                // call above.
                                HIPAAIssueUtil.HIPAAMitigates hipaaMitigatesItem = issue.subItems.Find(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == ("Computer: " + cellText)));

                                // For a listed computer the flag stays true when the whole issue
                                // is resolved or has blanket text. Otherwise it is true only if
                                // that computer's own sub-item has mitigation text, and false if
                                // it has none.
                                if ((issue.resolved || issue.blanketText != null) && avNotInstalled)
                                {
                                    avNotInstalled = true;
                                }
                                else if (hipaaMitigatesItem.mitigatesText != null)
                                {
                                    avNotInstalled = true;
                                }
                                else if (hipaaMitigatesItem.mitigatesText == null)
                                {
                                    avNotInstalled = false;
                                }
                            }

                            if (avNotEnabledCCW)
                            {
                                HIPAAIssueUtil.HIPAACCW issue;
                                issue = ccwIssue.Find(x => x.issueCodeId == "AntiVirusNotEnabled");
                                // Same rule as for the antivirus not-installed code, applied to
                                // the "AntiVirusNotEnabled" issue for this computer.
                                avNotEnabled = issue.subItems.Exists(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == ("Computer: " + cellText)));
                                HIPAAIssueUtil.HIPAAMitigates hipaaMitigatesItem = issue.subItems.Find(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == ("Computer: " + cellText)));

                                if ((issue.resolved || issue.blanketText != null) && avNotEnabled)
                                {
                                    avNotEnabled = true;
                                }
                                else if (hipaaMitigatesItem.mitigatesText != null)
                                {
                                    avNotEnabled = true;
                                }
                                else if (hipaaMitigatesItem.mitigatesText == null)
                                {
                                    avNotEnabled = false;
                                }

                            }

                            if (avNotUpToDateCCW)
                            {
                                HIPAAIssueUtil.HIPAACCW issue;
                                issue = ccwIssue.Find(x => x.issueCodeId == "AntiVirusNotUpToDate");
                                // Same matching and resolution rule, applied to the
                                // "AntiVirusNotUpToDate" issue.
                                avNotUpToDate = issue.subItems.Exists(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == ("Computer: " + cellText)));
                                HIPAAIssueUtil.HIPAAMitigates hipaaMitigatesItem = issue.subItems.Find(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == ("Computer: " + cellText)));

                                if ((issue.resolved || issue.blanketText != null) && avNotUpToDate)
                                {
                                    avNotUpToDate = true;
                                }
                                else if (hipaaMitigatesItem.mitigatesText != null)
                                {
                                    avNotUpToDate = true;
                                }
                                else if (hipaaMitigatesItem.mitigatesText == null)
                                {
                                    avNotUpToDate = false;
                                }

                            }

                            if (aspyNotInstalledCCW)
                            {
                                HIPAAIssueUtil.HIPAACCW issue;
                                issue = ccwIssue.Find(x => x.issueCodeId == "AntiSpywareNotInstalled");
                                // Same rule again for the antispyware codes; this block and the
                                // two after it mirror the three antivirus blocks.
                                aspyNotInstalled = issue.subItems.Exists(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == ("Computer: " + cellText)));
                                HIPAAIssueUtil.HIPAAMitigates hipaaMitigatesItem = issue.subItems.Find(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == ("Computer: " + cellText)));

                                if ((issue.resolved || issue.blanketText != null) && aspyNotInstalled)
                                {
                                    aspyNotInstalled = true;
                                }
                                else if (hipaaMitigatesItem.mitigatesText != null)
                                {
                                    aspyNotInstalled = true;
                                }
                                else if (hipaaMitigatesItem.mitigatesText == null)
                                {
                                    aspyNotInstalled = false;
                                }

                            }

                            if (aspyNotEnabledCCW)
                            {
                                HIPAAIssueUtil.HIPAACCW issue;
                                issue = ccwIssue.Find(x => x.issueCodeId == "AntiSpywareNotEnabled");
                                // Antispyware not-enabled check, using the same line-exact
                                // "Computer: " match and the same resolved, blanket or mitigation
                                // test.
                                aspyNotEnabled = issue.subItems.Exists(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == ("Computer: " + cellText)));
                                HIPAAIssueUtil.HIPAAMitigates hipaaMitigatesItem = issue.subItems.Find(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == ("Computer: " + cellText)));

                                if ((issue.resolved || issue.blanketText != null) && aspyNotEnabled)
                                {
                                    aspyNotEnabled = true;
                                }
                                else if (hipaaMitigatesItem.mitigatesText != null)
                                {
                                    aspyNotEnabled = true;
                                }
                                else if (hipaaMitigatesItem.mitigatesText == null)
                                {
                                    aspyNotEnabled = false;
                                }

                            }
                            if (aspyNotUpToDateCCW)
                            {
                                HIPAAIssueUtil.HIPAACCW issue;
                                issue = ccwIssue.Find(x => x.issueCodeId == "AntiSpywareNotUpToDate");
                                // Antispyware not-up-to-date check; its result feeds the third
                                // category list together with the antivirus up-to-date flag.
                                aspyNotUpToDate = issue.subItems.Exists(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == ("Computer: " + cellText)));
                                HIPAAIssueUtil.HIPAAMitigates hipaaMitigatesItem = issue.subItems.Find(x => x.subItem.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList().Any(z => z == ("Computer: " + cellText)));

                                if ((issue.resolved || issue.blanketText != null) && aspyNotUpToDate)
                                {
                                    aspyNotUpToDate = true;
                                }
                                else if (hipaaMitigatesItem.mitigatesText != null)
                                {
                                    aspyNotUpToDate = true;
                                }
                                else if (hipaaMitigatesItem.mitigatesText == null)
                                {
                                    aspyNotUpToDate = false;
                                }
                            }

                            // Any one of the six flags is enough to mark the computer. Example:
                            // only aspyNotEnabled true still stars the cell and adds the name to
                            // the second list alone.
                            if (avNotInstalled || avNotEnabled || avNotUpToDate || aspyNotInstalled || aspyNotEnabled || aspyNotUpToDate)
                            {
                                // Rebuilds the cell's first paragraph as the bold computer name at
                                // the table font size followed by the superscript star, then
                                // replaces the original paragraph in the cell's content.
                                Paragraph pNew = new Paragraph();
                                Run runText = OfficeWordAPIUtil.CreateRun(cellText, true, false, false);
                                runText.FontSize = OfficeWordAPIUtil.DefaultTableFontSize;
                                pNew.Add(runText);
                                pNew.Add(starRun);

                                tc.Content[0] = pNew;
                                // Applies the "ccw" text colour to the whole first cell after its
                                // paragraph has been replaced, so the new runs pick up the colour
                                // too.
                                OfficeWordAPIUtil.SetCellTextColor((Cell)tr.Content[0], "ccw");
                                if (avNotInstalled || aspyNotInstalled)
                                    unpatchedWithCCW.Add(cellText);

                                if (avNotEnabled || aspyNotEnabled)
                                    officeMissingCCW.Add(cellText);

                                if (avNotUpToDate || aspyNotUpToDate)
                                    acrobatMissingCCW.Add(cellText);
                            }

                        }
                    }
                }
            }
            // The assessment heading follows the tables. The AV/AS assessment output is written
            // under it by ProtectionAgainstMaliciousSoftwareAvAsOutput using the saved services,
            // the issue list and the scan data.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(_category, "S255", "Endpoint Security Assessment"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            ProtectionAgainstMaliciousSoftwareAvAsOutput(doc, savedServices, issueList, ad);

            #region Missing Security Patches by Vendor
            // The whole patch part is written only when MBSA updates were run or the Windows
            // Update list has values; otherwise the section ends after the endpoint assessment.
            if (ad.WasMBSAUpdatesRun() || ad.MbsaWindowsUpdateListHasValues())
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S261", "Security Patch Summary"), HorizontalAlignmentType.Left, true, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S262", "This section contains the patching status of computers using Windows Updates to determine need. Computers with missing patches are highlighted in red."), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // The patch ranges table also receives ccwIssue, so it can apply the exception
                // list itself.
                AddPatchRangesTable(doc, ad, ccwIssue);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S263", "Security Patch Assessment"), HorizontalAlignmentType.Left, true, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


                List<string> noResults = new List<string>();
                List<string> missingPatch = new List<string>();

                // Merges MBSA update results with patch summaries derived from Windows Update data
                // into one list before classifying computers.
                List<Msba> mba = ad.GetMbsaUpdatesOutput();
                mba.AddRange(ad.GetMbsaPatchSummaryFromWindowsUpdates(-1));
                // Fills noResults with computers whose scan could not be completed and
                // missingPatch with computers lacking patches; both lists start empty and are only
                // read after this call.
                SetUnableToScanIpsAndIpsMissingPatches(ad, mba, ref noResults, ref missingPatch);

                if (noResults.Count > 0)
                {
                    Paragraph p1np = new Paragraph();
                    Run p1np_2r = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(_category, "S264", "Automated detection was unable to be completed on "), true, false, false, "red");
                    Run p1np_3r = new Run();
                    // Picks singular or plural wording from the count: 1 gives "1 computer" and 3
                    // gives "3 computers". The count text is built here directly and not fetched
                    // through _getstring.
                    if (noResults.Count > 1)
                        p1np_3r = OfficeWordAPIUtil.CreateRunColor(noResults.Count.ToString() + " computers", true, false, true, "red");
                    else
                        p1np_3r = OfficeWordAPIUtil.CreateRunColor(noResults.Count.ToString() + " computer", true, false, true, "red");
                    Run p1np_4r = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(_category, "S265", ". The computers should be investigated to assure the latest patches have been applied."), true, false, false, "red");
                    p1np.Add(p1np_2r);
                    p1np.Add(p1np_3r);
                    p1np.Add(p1np_4r);
                    doc.Body.Add(p1np);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }

                // When no computer is missing patches, the else branch writes a single "No missing
                // security patches" line instead of the red warning.
                if (missingPatch.Count > 0)
                {
                    // p2 is added to the body before the CCW check below, which may later append
                    // the star to it and recolour it.
                    Paragraph p2 = new Paragraph();
                    Run p2_1r = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(_category, "S266", "Critical security patches are missing on "), true, false, false, "red");

                    Run p2_2r = new Run();
                    if (missingPatch.Count > 1)
                        p2_2r = OfficeWordAPIUtil.CreateRunColor(missingPatch.Count.ToString() + " computers", true, false, true, "red");
                    else
                        p2_2r = OfficeWordAPIUtil.CreateRunColor(missingPatch.Count.ToString() + " computer", true, false, true, "red");

                    Run p2_3r = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(_category, "S267", ". These patches should be applied as soon as possible to prevent or restrict the spread of malicious software."), true, false, false, "red");
                    p2.Add(p2_1r);
                    p2.Add(p2_2r);
                    p2.Add(p2_3r);
                    doc.Body.Add(p2);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    // These two flags decide whether the missing-patch sentence is starred. Both
                    // stay false when ccwIssue is null.
                    bool mustFixNoMitigationsCCW = false;
                    bool fewMissingMitigationsCCW = false;

                    if (ccwIssue != null)
                    {
                        // "LotsSecurityPatches" counts as excepted when any of its sub-items has
                        // mitigation text or the issue has blanket text. Unlike the per-computer
                        // checks above, it does not look at which computers are listed.
                        bool manyMissigCCW = ccwIssue.Exists(x => x.issueCodeId == "LotsSecurityPatches");

                        if (manyMissigCCW)
                        {
                            HIPAAIssueUtil.HIPAACCW issue;
                            issue = ccwIssue.Find(x => x.issueCodeId == "LotsSecurityPatches");
                            mustFixNoMitigationsCCW = issue.subItems.Exists(x => x.mitigatesText != null);

                            if ((issue.blanketText != null) || mustFixNoMitigationsCCW)
                                mustFixNoMitigationsCCW = true;
                        }

                        // "FewSecurityPatches" is evaluated by the same rule, independently, so
                        // either issue alone is enough to star the sentence.
                        bool fewMigMitigationCCW = ccwIssue.Exists(x => x.issueCodeId == "FewSecurityPatches");

                        if (fewMigMitigationCCW)
                        {
                            HIPAAIssueUtil.HIPAACCW issue;
                            issue = ccwIssue.Find(x => x.issueCodeId == "FewSecurityPatches");
                            fewMissingMitigationsCCW = issue.subItems.Exists(x => x.mitigatesText != null);

                            if ((issue.blanketText != null) || fewMissingMitigationsCCW)
                                fewMissingMitigationsCCW = true;
                        }

                    }

                    // Appends the shared star run to p2, switches p2 to the "ccw" colour and adds
                    // the "* See Security Exception Worksheet" footnote in that colour right after
                    // it.
                    if (mustFixNoMitigationsCCW || fewMissingMitigationsCCW)
                    {
                        p2.Add(starRun);
                        OfficeWordAPIUtil.SetParagraphTextColor(p2, "ccw");
                        OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Left, false, false, false, "ccw", true);
                    }
                }
                else
                {
                    // Written only when the earlier classification found no computer missing
                    // patches, even if some computers could not be scanned.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S268", "No missing security patches"), HorizontalAlignmentType.Left, false, true, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
            }
            #endregion
        }
    }
}
