/*
 * Builds two parts of a compliance Word report. The first is a lockout-time table: it sorts every
 * scanned computer into screen-saver timeout buckets and colours each row by whether the matching
 * issue is open, mitigated, resolved or covered by blanket text. The second is a set of per-domain
 * application sections. The table method writes its introductory paragraph straight into the
 * document but returns the table, so the caller decides where the table is placed. The application
 * methods walk each domain in the assessment data and then one extra pass with id -1 for computers
 * outside any domain. For each, a caller-supplied delegate provides the applications, and a
 * heading and table are added only when it returns any. A by-ref flag is cleared whenever any pass
 * produced output, so the caller can tell that nothing was discovered.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.IO.Abstractions;
using System.Linq;
using System.Text;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Reports
{
    public partial class ComplianceHelper
    {

        /// <summary>
        /// Returns a three-column table of lockout time, computer count and computer names, with
        /// one header row and exactly five data rows: "&lt;= 5", "&lt;= 10", "&lt;= 15", "&gt;15"
        /// and the not-enabled label. Every bucket adds a row even when it is empty. Only the
        /// "&gt;15" and not-enabled rows get colour and asterisks, driven by the
        /// ScreenLockoutTooLong and ScreenLockoutTurnedOff entries in ccwIssue. The intro paragraph
        /// is appended to doc as a side effect before the table is built.
        /// </summary>
        public static Table LockoutTimeTableReportModernization(WordDocument doc, SecurityAssessment sa, Survey.Model.Survey.InFormModule module, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            // The defaults are the HIPAA strings, so any module other than HIPAA or GDPR also gets
            // the HIPAA title, text and column labels.
            string titleLocID = "Evidence of HIPAA Policy Compliance";
            string paraLocID = "S80";
            string paraText = IL8NHelper._getstring(titleLocID, paraLocID, "Automatic log off or lockout is required to be set on all computers. Lockout time should always be less than 15 minutes. In some circumstances, such as nearly publicly accessible or viewable computers, lockout time should be minimized as much as feasible.");
            string subtitleLoc1 = "S81";
            string subtitlePlace1 = IL8NHelper._getstring(titleLocID, subtitleLoc1, "Lockout Time (minutes)");
            string subtitleLoc2 = "S82";
            string subtitlePlace2 = IL8NHelper._getstring(titleLocID, subtitleLoc2, "# Computers");
            string subtitleLoc3 = "S83";
            string subtitlePlace3 = IL8NHelper._getstring(titleLocID, subtitleLoc3, "Computers");
            string neverPlace = IL8NHelper._getstring(titleLocID, "S84", "Not Enabled");
            // The HIPAA branch reassigns the same keys and fallbacks as the defaults. Only the
            // GDPR branch changes anything: it switches to the GDPR title and the S264 to S268
            // keys.
            if (module == Survey.Model.Survey.InFormModule.HIPAA)
            {
                titleLocID = "Evidence of HIPAA Policy Compliance";
                paraLocID = "S80";
                paraText = IL8NHelper._getstring(titleLocID, paraLocID, "Automatic log off or lockout is required to be set on all computers. Lockout time should always be less than 15 minutes. In some circumstances, such as nearly publicly accessible or viewable computers, lockout time should be minimized as much as feasible.");
                subtitleLoc1 = "S81";
                subtitlePlace1 = IL8NHelper._getstring(titleLocID, subtitleLoc1, "Lockout Time (minutes)");
                subtitleLoc2 = "S82";
                subtitlePlace2 = IL8NHelper._getstring(titleLocID, subtitleLoc2, "# Computers");
                subtitleLoc3 = "S83";
                subtitlePlace3 = IL8NHelper._getstring(titleLocID, subtitleLoc3, "Computers");
                neverPlace = IL8NHelper._getstring(titleLocID, "S84", "Not Enabled");
            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                titleLocID = "GDPR Evidence Of Compliance";
                paraLocID = "S264";
                paraText = IL8NHelper._getstring(titleLocID, paraLocID, "Automatic log off or lockout is required to be set on all computers. Lockout time should always be less than 15 minutes. In some circumstances, such as nearly publicly accessible or viewable computers, lockout time should be minimized as much as feasible.");
                subtitleLoc1 = "S265";
                subtitlePlace1 = IL8NHelper._getstring(titleLocID, subtitleLoc1, "Lockout Time (minutes)");
                subtitleLoc2 = "S266";
                subtitlePlace2 = IL8NHelper._getstring(titleLocID, subtitleLoc2, "# Computers");
                subtitleLoc3 = "S267";
                subtitlePlace3 = IL8NHelper._getstring(titleLocID, subtitleLoc3, "Computers");
                neverPlace = IL8NHelper._getstring(titleLocID, "S268", "Not Enabled");
            }
            // The paragraph, padded by one empty paragraph on each side, goes into the document
            // immediately. It therefore lands before wherever the caller later inserts the
            // returned table.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, paraText, HorizontalAlignmentType.Left, italic: false, underline: false, bold: false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // Keys are minute labels, and 16 and 99 are sentinels: 16 means longer than 15 minutes
            // and 99 means lockout not enabled. A SortedDictionary enumerates by key, so rows come
            // out as 5, 10, 15, 16, 99 even though 99 is inserted first. All five keys must be
            // pre-added because the loop below indexes them directly.
            SortedDictionary<int, List<string>> timeoutGroups = new SortedDictionary<int, List<string>>();
            timeoutGroups.Add(99, new List<string>());
            timeoutGroups.Add(5, new List<string>());
            timeoutGroups.Add(10, new List<string>());
            timeoutGroups.Add(15, new List<string>());
            timeoutGroups.Add(16, new List<string>());
            // A single superscript " *" run is created once and appended to every paragraph that
            // needs an asterisk, in both the ">15" row and the not-enabled row.
            Run asteriskRun = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            asteriskRun.VerticalAlignment = VerticalAlignment.Superscript;

            // Both flags stay false when ccwIssue is null. The later ccwIssue.Find calls run only
            // when a flag is true, so they never see a null list.
            bool existsScreenLockoutTurnedOff = false;
            bool existsScreenLockoutTooLong = false;
            if (ccwIssue != null)
            {
                existsScreenLockoutTurnedOff = ccwIssue.Exists(x => x.issueCodeId == "ScreenLockoutTurnedOff");
                existsScreenLockoutTooLong = ccwIssue.Exists(x => x.issueCodeId == "ScreenLockoutTooLong");
            }
            //get "* Mitigated" strings turned off
            List<string> mitigatedStringsScreenLockoutTurnedOff = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "ScreenLockoutTurnedOff");
            //get array of each mitigated element from each string
            List<string> mitigatedElementsScreenLockoutTurnedOff = new List<string>();
            // The element lists produced here are what
            // AddAsterisksToMitigatedItemsInThisUnmitigatedItemsString checks computer names
            // against when it marks mitigated computers. They are built from the mitigated strings
            // using a backslash separator argument and index 0.
            mitigatedElementsScreenLockoutTurnedOff = HIPAAIssueUtil.GetMitigatedElementsFromMitigatedStrings(mitigatedStringsScreenLockoutTurnedOff, "\\", 0);
            //get "* Mitigated" strings too long
            List<string> mitigatedStringsScreenLockoutTooLong = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "ScreenLockoutTooLong");
            //get array of each mitigated element from each string
            List<string> mitigatedElementsScreenLockoutTooLong = new List<string>();
            mitigatedElementsScreenLockoutTooLong = HIPAAIssueUtil.GetMitigatedElementsFromMitigatedStrings(mitigatedStringsScreenLockoutTooLong, "\\", 0);
            // Bucketing works in seconds, with the thresholds equal to the bucket key times 60:
            // 300 for 5, 600 for 10 and 900 for 15. For example, a secure saver with timeout 420
            // fails the 300 test and passes the 600 test, so it lands in bucket 10; a timeout of
            // 1000 lands in 16.
            foreach (ComputerSecurityAssessment csa in sa.ComputerList)
            {
                // A computer counts as enabled only if the secure flag is set and the timeout is
                // positive. An insecure saver, or one with a timeout of 0 or less, goes to the
                // not-enabled bucket whatever its timeout value.
                if (csa.isScreenSaverSecure && csa.screenSaverTimeout > 0)
                {
                    if (csa.screenSaverTimeout <= 300)
                    {
                        timeoutGroups[5].Add(csa.computerName);                       
                    }
                    else if (csa.screenSaverTimeout <= 600)
                    {
                        timeoutGroups[10].Add(csa.computerName);
                    }
                    else if (csa.screenSaverTimeout <= 900)
                    {
                        timeoutGroups[15].Add(csa.computerName);
                    }
                    else
                    {
                        timeoutGroups[16].Add(csa.computerName);
                    }
                }
                else
                {
                    timeoutGroups[99].Add(csa.computerName);
                }
            }

            // The table starts empty. The header goes in at index 0, and every data row below is
            // added at index 1.
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] columnWidths = new int[] { 20, 20, 60 };

            //header
            Cell c1 = OfficeWordAPIUtil.CreateCell(subtitlePlace1, HorizontalAlignmentType.Left, bold: true, italic: false, underline: false, width: 20, align: "center");
            Cell c2 = OfficeWordAPIUtil.CreateCell(subtitlePlace2, HorizontalAlignmentType.Left, bold: true, italic: false, underline: false, width: 20, align: "center");
            Cell c3 = OfficeWordAPIUtil.CreateCell(subtitlePlace3, HorizontalAlignmentType.Left, bold: true, italic: false, underline: false, width: 60, align: "center");

            Row headerRow = new Row();
            headerRow.Add(c1);
            headerRow.Add(c2);
            headerRow.Add(c3);
            // The header has to exist before any data rows are added, because those rows are added
            // with index 1.
            ReportModernUtil.AddHeaderRowToTableReportModernization(t, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false);

            //add content row after header row!
            foreach (int timeout in timeoutGroups.Keys)
            {
                // Computer names are joined in the order they were added, which is the order of
                // sa.ComputerList.
                List<string> computerList = timeoutGroups[timeout];
                StringBuilder sb = new StringBuilder();
                foreach (string computerName in computerList)
                {
                    sb.Append(computerName).Append(", ");
                }
                // Drops the trailing ", " left by the loop: "PC1, PC2, " becomes "PC1, PC2". An
                // empty bucket leaves the builder at length 0 and nothing is trimmed.
                if (sb.Length > 1)
                {
                    sb.Length = sb.Length - 2;
                }
                // Buckets 5, 10 and 15 are always plain rows. Issue data never colours them or
                // adds asterisks.
                if (timeout <= 15)
                {
                    //Normal fonts - Time Before Lockout is less than or equal to 15 minutes
                    Cell cell1 = OfficeWordAPIUtil.CreateCell(" <= " + timeout, HorizontalAlignmentType.Left, bold: false, italic: false, underline: false, width: 20);
                    Cell cell2 = OfficeWordAPIUtil.CreateCell((computerList.Count + ""), HorizontalAlignmentType.Center, bold: false, italic: false, underline: false, width: 20);
                    Cell cell3 = OfficeWordAPIUtil.CreateCell(sb.ToString(), HorizontalAlignmentType.Left, bold: false, italic: false, underline: false, width: 60);
                    Row row = new Row();
                    row.Add(cell1);
                    row.Add(cell2);
                    row.Add(cell3);

                    ReportModernUtil.AddRowToTableReportModernization(t, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, red: false);
                }
                else
                {
                    // In the ">15" row the colour depends on the ScreenLockoutTooLong issue. If
                    // that issue is resolved or has blanket text, the row is all ccw. If it has
                    // mitigations, the row mixes red and ccw. Otherwise the row is red when it has
                    // computers and uncoloured when empty.
                    if (timeout == 16)
                    {
                        //-settings to sometimes display red fonts
                        Cell cell1 = new Cell();
                        Cell cell2 = new Cell();
                        Cell cell3 = new Cell();
                        Row row = new Row();
                        row.Add(cell1);
                        row.Add(cell2);
                        row.Add(cell3);
                        // Both conditions must hold. An empty bucket skips the issue handling
                        // entirely and falls to the uncoloured branch, even when the issue exists.
                        if (computerList.Count > 0 & existsScreenLockoutTooLong)
                        {
                            // Find cannot come back empty-handed here because Exists already
                            // matched the same issueCodeId on a non-null list. When several
                            // entries share the id, the first one decides.
                            HIPAAIssueUtil.HIPAACCW ccw = ccwIssue.Find(x => x.issueCodeId == "ScreenLockoutTooLong");
                            // A resolved issue or one with blanket text covers every computer in
                            // the row. The whole row is tinted ccw, and the label carries the
                            // asterisk. This branch adds the row with
                            // OfficeWordAPIUtil.AddRowToTable, while every other data row goes
                            // through ReportModernUtil.AddRowToTableReportModernization.
                            if (ccw.resolved || ccw.blanketText != null)
                            {
                                //>15 ccw field
                                Paragraph cc1Paragraph = new Paragraph();
                                Run cc1Run = OfficeWordAPIUtil.CreateRun(" >15 ", true, false, false);
                                cc1Paragraph.Add(cc1Run);
                                cc1Paragraph.Add(asteriskRun);
                                cc1Paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;

                                //apply asterisk
                                cell1.Add(cc1Paragraph);
                                Paragraph cc2Paragraph = OfficeWordAPIUtil.CreateParagraph((computerList.Count + ""), HorizontalAlignmentType.Center, false, false, false);
                                Paragraph cc3Paragraph = OfficeWordAPIUtil.CreateParagraph(sb.ToString(), HorizontalAlignmentType.Left, false, false, false);
                                cell2.Add(cc2Paragraph);
                                cell3.Add(cc3Paragraph);
                                OfficeWordAPIUtil.ColorRowText(row, "ccw");
                                OfficeWordAPIUtil.AddRowToTable(t, row, 1);
                            }
                            else if (mitigatedStringsScreenLockoutTooLong.Count > 0)
                            {

                                // When only some computers are mitigated, asterisks are added to
                                // the mitigated names in the comma-separated list. That marked
                                // string is then turned into a single paragraph that mixes red
                                // (unmitigated) and ccw (mitigated) text.
                                string csvWithAsterisks = sb.ToString();

                                //-set asterisks on mitigated
                                string redUnmitigatedCCWMitigatedString = OfficeWordAPIUtil.AddAsterisksToMitigatedItemsInThisUnmitigatedItemsString(csvWithAsterisks, mitigatedElementsScreenLockoutTooLong);

                                //>15 ccw field
                                Paragraph cc1Paragraph = new Paragraph();
                                Run cc1Run = OfficeWordAPIUtil.CreateRun(" >15 ", true, false, false);
                                cc1Paragraph.Add(cc1Run);
                                cc1Paragraph.Add(asteriskRun);
                                cc1Paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                                OfficeWordAPIUtil.SetParagraphTextColor(cc1Paragraph, "ccw");
                                cell1.Add(cc1Paragraph);
                                Paragraph cc2Paragraph = OfficeWordAPIUtil.CreateParagraph((computerList.Count + ""), HorizontalAlignmentType.Center, false, false, false);
                                // The count turns red when there are fewer mitigated strings than
                                // computers in the bucket; otherwise it is ccw. For example, 4
                                // computers with 1 mitigated string gives red, and 4 with 4 gives
                                // ccw. The comparison uses the number of mitigated strings, not
                                // the number of extracted elements.
                                if (mitigatedStringsScreenLockoutTooLong.Count < computerList.Count)
                                {
                                    OfficeWordAPIUtil.SetParagraphTextColor(cc2Paragraph, "red");
                                }
                                else
                                {
                                    OfficeWordAPIUtil.SetParagraphTextColor(cc2Paragraph, "ccw");
                                }
                                Paragraph cc3Paragraph = OfficeWordAPIUtil.GetRedAndCCWParagraphFromCommaSeparatedStringWithAsterisks(redUnmitigatedCCWMitigatedString);
                                cell2.Add(cc2Paragraph);
                                cell3.Add(cc3Paragraph);

                                ReportModernUtil.AddRowToTableReportModernization(t, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, red: false);
                            }
                            else
                            {

                                // The issue is recorded but neither resolved, blanket-covered nor
                                // mitigated. The row is fully red and the label has no asterisk.
                                Paragraph cc1Paragraph = new Paragraph();
                                Run cc1Run = OfficeWordAPIUtil.CreateRun(" >15 ", true, false, false);
                                cc1Paragraph.Add(cc1Run);
                                cc1Paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                                cell1.Add(cc1Paragraph);
                                Paragraph cc2Paragraph = OfficeWordAPIUtil.CreateParagraph((computerList.Count + ""), HorizontalAlignmentType.Center, false, false, false);
                                Paragraph cc3Paragraph = OfficeWordAPIUtil.CreateParagraph(sb.ToString(), HorizontalAlignmentType.Left, false, false, false);
                                cell2.Add(cc2Paragraph);
                                cell3.Add(cc3Paragraph);

                                OfficeWordAPIUtil.ColorRowText(row, "red");
                                ReportModernUtil.AddRowToTableReportModernization(t, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, red: false);
                            }
                        }
                        else if (computerList.Count > 0)
                        {
                            // There are computers over 15 minutes but no ScreenLockoutTooLong
                            // entry, including when ccwIssue is null, so the whole row is red.
                            Paragraph cc1Paragraph = OfficeWordAPIUtil.CreateParagraph(" >15 ", HorizontalAlignmentType.Left, false, false, false);
                            Paragraph cc2Paragraph = OfficeWordAPIUtil.CreateParagraph((computerList.Count + ""), HorizontalAlignmentType.Center, false, false, false);
                            Paragraph cc3Paragraph = OfficeWordAPIUtil.CreateParagraph(sb.ToString(), HorizontalAlignmentType.Left, false, false, false);
                            cell1.Add(cc1Paragraph);
                            cell2.Add(cc2Paragraph);
                            cell3.Add(cc3Paragraph);

                            OfficeWordAPIUtil.ColorRowText(row, "red");
                            ReportModernUtil.AddRowToTableReportModernization(t, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, red: false);
                        }
                        else
                        {
                            // An empty ">15" bucket still produces a row, with count "0" and an
                            // empty name cell. ColorRowText receives an empty colour name for this
                            // row.
                            Paragraph cc1Paragraph = OfficeWordAPIUtil.CreateParagraph(" >15 ", HorizontalAlignmentType.Left, false, false, false);
                            Paragraph cc2Paragraph = OfficeWordAPIUtil.CreateParagraph((computerList.Count + ""), HorizontalAlignmentType.Center, false, false, false);
                            Paragraph cc3Paragraph = OfficeWordAPIUtil.CreateParagraph(sb.ToString(), HorizontalAlignmentType.Left, false, false, false);
                            cell1.Add(cc1Paragraph);
                            cell2.Add(cc2Paragraph);
                            cell3.Add(cc3Paragraph);

                            OfficeWordAPIUtil.ColorRowText(row, "");
                            ReportModernUtil.AddRowToTableReportModernization(t, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, red: false);
                        }
                    }
                    else if (timeout == 99)
                    {
                        //-Settings to sometimes display red fonts
                        Cell cell1 = new Cell();
                        Cell cell2 = new Cell();
                        Cell cell3 = new Cell();
                        Row row = new Row();
                        row.Add(cell1);
                        row.Add(cell2);
                        row.Add(cell3);
                        if (computerList.Count > 0 & existsScreenLockoutTurnedOff)
                        {
                            HIPAAIssueUtil.HIPAACCW ccw = ccwIssue.Find(x => x.issueCodeId == "ScreenLockoutTurnedOff");
                            // Resolved or blanket-covered: every not-enabled computer is treated
                            // as addressed. The row is ccw with an asterisk on the label.
                            if (ccw.resolved || ccw.blanketText != null)
                            {
                                //None ccw field on resolved or blanket text
                                Paragraph cc1Paragraph = new Paragraph();
                                Run cc1Run = OfficeWordAPIUtil.CreateRun(neverPlace, true, false, false);
                                cc1Paragraph.Add(cc1Run);
                                cc1Paragraph.Add(asteriskRun);
                                cc1Paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;

                                cell1.Add(cc1Paragraph);
                                Paragraph cc2Paragraph = OfficeWordAPIUtil.CreateParagraph((computerList.Count + ""), HorizontalAlignmentType.Center, false, false, false);
                                Paragraph cc3Paragraph = OfficeWordAPIUtil.CreateParagraph(sb.ToString(), HorizontalAlignmentType.Left, false, false, false);
                                cell2.Add(cc2Paragraph);
                                cell3.Add(cc3Paragraph);
                                OfficeWordAPIUtil.ColorRowText(row, "ccw");
                                ReportModernUtil.AddRowToTableReportModernization(t, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, red: false);
                            }
                            else if (mitigatedStringsScreenLockoutTurnedOff.Count > 0)
                            {

                                string csvWithAsterisks = sb.ToString();

                                //-set asterisks on mitigated
                                string redUnmitigatedCCWMitigatedString = OfficeWordAPIUtil.AddAsterisksToMitigatedItemsInThisUnmitigatedItemsString(csvWithAsterisks, mitigatedElementsScreenLockoutTurnedOff);

                                //None ccw field
                                Paragraph cc1Paragraph = new Paragraph();
                                Run cc1Run = OfficeWordAPIUtil.CreateRun(neverPlace, true, false, false);
                                cc1Paragraph.Add(cc1Run);
                                cc1Paragraph.Add(asteriskRun);
                                cc1Paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                                OfficeWordAPIUtil.SetParagraphTextColor(cc1Paragraph, "ccw");
                                cell1.Add(cc1Paragraph);
                                Paragraph cc2Paragraph = OfficeWordAPIUtil.CreateParagraph((computerList.Count + ""), HorizontalAlignmentType.Center, false, false, false);
                                // As in the ">15" row, the count stays red while mitigated strings
                                // number fewer than the computers listed. For example, 2 strings
                                // for 5 computers gives red.
                                if (mitigatedStringsScreenLockoutTurnedOff.Count < computerList.Count)
                                {
                                    OfficeWordAPIUtil.SetParagraphTextColor(cc2Paragraph, "red");
                                }
                                else
                                {
                                    OfficeWordAPIUtil.SetParagraphTextColor(cc2Paragraph, "ccw");
                                }
                                Paragraph cc3Paragraph = OfficeWordAPIUtil.GetRedAndCCWParagraphFromCommaSeparatedStringWithAsterisks(redUnmitigatedCCWMitigatedString);
                                cell2.Add(cc2Paragraph);
                                cell3.Add(cc3Paragraph);

                                ReportModernUtil.AddRowToTableReportModernization(t, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, red: false);
                            }
                            else
                            {

                                // The issue exists without resolution, blanket text or mitigation,
                                // so the row is red and the label has no asterisk.
                                Paragraph cc1Paragraph = new Paragraph();
                                Run cc1Run = OfficeWordAPIUtil.CreateRun(neverPlace, true, false, false);
                                cc1Paragraph.Add(cc1Run);
                                cc1Paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                                cell1.Add(cc1Paragraph);
                                Paragraph cc2Paragraph = OfficeWordAPIUtil.CreateParagraph((computerList.Count + ""), HorizontalAlignmentType.Center, false, false, false);
                                Paragraph cc3Paragraph = OfficeWordAPIUtil.CreateParagraph(sb.ToString(), HorizontalAlignmentType.Left, false, false, false);
                                cell2.Add(cc2Paragraph);
                                cell3.Add(cc3Paragraph);

                                OfficeWordAPIUtil.ColorRowText(row, "red");
                                ReportModernUtil.AddRowToTableReportModernization(t, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, red: false);
                            }
                        }
                        else if (computerList.Count > 0)
                        {
                            // There are computers without lockout but no ScreenLockoutTurnedOff
                            // entry (or a null ccwIssue), so the row is red.
                            Paragraph cc1Paragraph = OfficeWordAPIUtil.CreateParagraph(neverPlace, HorizontalAlignmentType.Left, false, false, false);
                            Paragraph cc2Paragraph = OfficeWordAPIUtil.CreateParagraph((computerList.Count + ""), HorizontalAlignmentType.Center, false, false, false);
                            Paragraph cc3Paragraph = OfficeWordAPIUtil.CreateParagraph(sb.ToString(), HorizontalAlignmentType.Left, false, false, false);
                            cell1.Add(cc1Paragraph);
                            cell2.Add(cc2Paragraph);
                            cell3.Add(cc3Paragraph);

                            OfficeWordAPIUtil.ColorRowText(row, "red");
                            ReportModernUtil.AddRowToTableReportModernization(t, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, red: false);
                        }
                        else
                        {
                            // An empty not-enabled bucket centres its label, whereas every other
                            // first-column label in the table is left-aligned.
                            Paragraph cc1Paragraph = OfficeWordAPIUtil.CreateParagraph(neverPlace, HorizontalAlignmentType.Center, false, false, false);
                            Paragraph cc2Paragraph = OfficeWordAPIUtil.CreateParagraph((computerList.Count + ""), HorizontalAlignmentType.Center, false, false, false);
                            Paragraph cc3Paragraph = OfficeWordAPIUtil.CreateParagraph(sb.ToString(), HorizontalAlignmentType.Left, false, false, false);
                            cell1.Add(cc1Paragraph);
                            cell2.Add(cc2Paragraph);
                            cell3.Add(cc3Paragraph);

                            OfficeWordAPIUtil.ColorRowText(row, "");
                            ReportModernUtil.AddRowToTableReportModernization(t, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, red: false);
                        }
                    }
                }
            }
            // Text sizing runs once after every row is in place, so it covers the header and all
            // five data rows. The table then goes through CheckForEmptyTable with the module
            // before it is returned.
            OfficeWordAPIUtil.TableTextSize(t);
            CheckForEmptyTable(t, module);
            return t;
        }

        /// <summary>
        /// Adds one domain's section: two empty paragraphs, a Heading 4 title and an applications
        /// table. The section is written only when the delegate returns at least one application
        /// for domainId. When the delegate returns an empty dictionary, the method writes nothing
        /// and leaves the flag unchanged.
        /// </summary>
        private static void AddMajorApplicationDataForDomain(
            ref WordDocument assessmentDocx,
            AssessmentData data,
            string interDomain,
            String domainName,
            String interOs,
            int domainId,
            bool isHipaa,
            Survey.Model.Survey.InFormModule module,
            PageChunkManager pcm,
            ref bool noMajorApplicationsWereDiscovered,
            Func<int, Dictionary<String, Application>> GetGenericOsMajorForDomain, bool forCm2TechnicalAssessmentDocx)
        {
            // The delegate is invoked once per call. Its result is both the emptiness test and the
            // data passed to AddApplicationsTableForOs.
            var appsDict = GetGenericOsMajorForDomain.Invoke(domainId);
            if (appsDict.Count > 0)
            {
                //Spacing
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDocx, 2);
                // The heading defaults to the domain name passed in. For the no-domain pass that
                // is the caller's interNoDomain string, not a real domain name.
                string finalDomainNameForText = domainName; //first we set this to the domain name...

                // The heading becomes the localized "Scanned Endpoints" label only when all three
                // hold: a CM2 technical document is being built, data is present, and its domains
                // table is empty.
                if (forCm2TechnicalAssessmentDocx)
                {
                    if (data != null)
                    {
                        if (data.DomainsTableIsEmpty())
                        {
                            finalDomainNameForText = IL8NHelper._getstring("Technical Assessment", "S495002", "Scanned Endpoints");
                        }
                    }
                }

                //Proxy for Domain
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDocx, finalDomainNameForText, "Heading 4");

                //Generic OS apps
                AddApplicationsTableForOs(ref assessmentDocx, data, appsDict, interOs, isHipaa, module, pcm);
                // The flag is only ever cleared here, never set. It reports "nothing discovered"
                // only if the caller starts it as true and no domain pass returned applications.
                noMajorApplicationsWereDiscovered = false;
            }
        }


        /// <summary>
        /// Runs AddMajorApplicationDataForDomain once for every entry in data.domains, in list
        /// order. It then runs it one final time with domain id -1 and interNoDomain as the
        /// heading, so computers without a domain appear last. The same flag reference is threaded
        /// through every call, so any single domain with applications clears it.
        /// </summary>
        private static void AddGenericOsAppsInfoToDocument(
            ref WordDocument assessmentDocx, AssessmentData data, bool isHipaa, Survey.Model.Survey.InFormModule module, PageChunkManager pcm,
            string interNoDomain, string interDomain, string interGenericOs, ref bool noMajorApplicationsWereDiscovered, Func<int, Dictionary<String, Application>> GetGenericOsMajorForDomain, bool forCm2TechnicalAssessmentDocx)
        {
            // data.domains is read directly here, so data must be non-null for this method, and a
            // null domains list would fail. An empty list still leaves the trailing no-domain
            // pass.
            foreach (SqlDomain domain in data.domains)
            {
                AddMajorApplicationDataForDomain(ref assessmentDocx, data, interDomain, domain.name, interGenericOs, domain.id, isHipaa, module, pcm, ref noMajorApplicationsWereDiscovered, GetGenericOsMajorForDomain, forCm2TechnicalAssessmentDocx);
            }

            //no domain
            AddMajorApplicationDataForDomain(ref assessmentDocx, data, interDomain, interNoDomain, interGenericOs, -1, isHipaa, module, pcm, ref noMajorApplicationsWereDiscovered, GetGenericOsMajorForDomain, forCm2TechnicalAssessmentDocx);
        }
    }
}
