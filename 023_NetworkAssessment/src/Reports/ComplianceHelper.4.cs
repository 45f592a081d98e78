/*
 * Holds two static report helpers for compliance modules, and they share no state.
 * RemoveCompensatedNvts reads a compensating-controls worksheet survey for PCI or GDPR and maps
 * each NVT name to the scan IPs it was compensated on. It then strips matching NVTs from each
 * OpenVAS scan in place, keeps only scans that still have findings and recomputes their severity
 * totals. LockoutTimeTable writes an intro paragraph into a Word document and groups the
 * assessment's computers into screen-lockout buckets. It returns a table with one row per bucket,
 * colouring the over-15-minute and not-enabled rows red or in the CCW colour according to the
 * supplied CCW issues.
 */
using Ionic.Zip;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Article;
using Independentsoft.Office.Word.Tables;
using LumenWorks.Framework.IO.Csv;
using MindFusion.Diagramming.Export.Visio;
using MindFusion.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.GDPR;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkDetectiveHelper;
using NLog;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;

using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports
{
    public partial class ComplianceHelper
    {
        /// <summary>
        /// Returns the scans that still have findings after removing each NVT the worksheet marks
        /// as compensated for that scan's IP. The module picks the worksheet (PCI or GDPR), and
        /// isInternal picks which topic inside it is read. The NVT lists of the passed scans are
        /// edited in place, so anyone holding those scan objects sees the removals too.
        /// </summary>
        public static OpenVas7Scan[] RemoveCompensatedNvts(List<OpenVas7Scan> scans, List<Survey.Model.Survey> surveys, bool isInternal, Survey.Model.Survey.InFormModule module)
        {
            // Gathers only scans that keep at least one NVT; the totals loop further down runs
            // over this list alone.
            List<OpenVas7Scan> scansFiltered = new List<OpenVas7Scan>();

            // Stays null for any module other than PCI or GDPR; the worksheet is looked up by its
            // title constant from the matching builder namespace.
            Survey.Model.Survey ccwSurvey = null;
            if (module == Survey.Model.Survey.InFormModule.PCI)
            {
                ccwSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, NetworkAssessment.Survey.Builders.PCI.PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                ccwSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, NetworkAssessment.Survey.Builders.GDPR.GdprConstants.TITLE_COMPENSATINGWORKSHEET);
            }

            if (ccwSurvey != null)
            {
                // The topic id depends on module and scan side: PCI uses ids ending _INT and _EXT,
                // GDPR uses CCW18 for internal and CCW17 for external.
                List<Topic> ccwTopic = null;
                if (module == Survey.Model.Survey.InFormModule.PCI)
                {
                    if (isInternal)
                    {
                        ccwTopic = SurveyHelper.GetTopicWithId(ccwSurvey, "CCW_11_2_3_INT");
                    }
                    else
                    {
                        ccwTopic = SurveyHelper.GetTopicWithId(ccwSurvey, "CCW_11_2_3_EXT");
                    }
                }
                else if (module == Survey.Model.Survey.InFormModule.GDPR)
                {
                    if (isInternal)
                    {
                        ccwTopic = SurveyHelper.GetTopicWithId(ccwSurvey, "CCW18");
                    }
                    else
                    {
                        ccwTopic = SurveyHelper.GetTopicWithId(ccwSurvey, "CCW17");
                    }
                }


                if (ccwTopic != null)
                {
                    // Maps an NVT name to the IPs on which it is compensated. A topic counts only
                    // if it has a non-empty response and at least two tags: tag 0 is the NVT name,
                    // later tags are IPs. Tags ["N1", "hostA", "hostB"] give the entry N1 ->
                    // [hostA, hostB].
                    Dictionary<string, List<string>> compensatedNvts = new Dictionary<string, List<string>>();
                    foreach (Topic topic in ccwTopic)
                    {
                        if (!string.IsNullOrEmpty(topic.Response) && topic.Tags.Count > 1)
                        {
                            String oidString = topic.Tags[0];

                            String ipString = oidString;

                            // Several answered topics may share the same first tag; their IP tags
                            // are appended to one list instead of adding a second key, which
                            // Dictionary.Add would reject.
                            if (!compensatedNvts.ContainsKey(ipString))
                            {
                                compensatedNvts.Add(oidString, new List<string>());
                            }

                            // Starts at 1 because tag 0 is the NVT name, not an IP.
                            for (int r = 1; r < topic.Tags.Count; r++)
                            {
                                compensatedNvts[oidString].Add(topic.Tags[r]);
                            }
                        }
                    }


                    // Matches are gathered first and removed afterwards, because removing from
                    // nvtList while the inner foreach walks it would make the enumerator throw.
                    foreach (OpenVas7Scan scan in scans)
                    {
                        List<OpenVas7Nvt> nvtsCompensate = new List<OpenVas7Nvt>();
                        foreach (OpenVas7Nvt nvt in scan.nvtList)
                        {
                            string nvtName = nvt.nvtName;
                            // An NVT is dropped only when its name is mapped and this scan's ip is
                            // in that name's list; the same NVT on an unlisted host stays.
                            if (compensatedNvts.ContainsKey(nvtName) && compensatedNvts[nvtName].Contains(scan.ip))
                            {
                                nvtsCompensate.Add(nvt);
                            }
                        }

                        foreach (OpenVas7Nvt toRemove in nvtsCompensate)
                        {
                            scan.nvtList.Remove(toRemove);
                        }

                        // Scans whose every NVT was compensated are left out of the result
                        // entirely.
                        if (scan.nvtList.Count > 0)
                        {
                            scansFiltered.Add(scan);
                        }
                    }

                }
            }

            // Recalculate totals.
            foreach (OpenVas7Scan scan in scansFiltered)
            {
                // Totals are rebuilt from the surviving NVTs so removed ones no longer count. Two
                // remaining NVTs with 2 and 1 high issues give totalIssuesHigh 3, whatever the
                // stored value was before.
                scan.totalIssuesHigh = 0;                
                scan.totalIssuesMedium = 0;                
                scan.totalIssuesLow = 0;                
                scan.totalIssuesFalsePositive = 0;
                foreach (OpenVas7Nvt nvt in scan.nvtList)
                {
                    scan.totalIssuesHigh += nvt.issuesHigh;
                    scan.totalIssuesMedium += nvt.issuesMedium;
                    scan.totalIssuesLow += nvt.issuesLow;
                    scan.totalIssuesFalsePositive += nvt.issuesFalsePositive;
                }
            }

            // ToArray copies the list, but the scan objects in it are the same instances that were
            // passed in and modified above.
            return scansFiltered.ToArray();
        }

        //hipaa remediation specif addition
        public static global::Independentsoft.Office.Word.Tables.Table LockoutTimeTable(global::Independentsoft.Office.Word.WordDocument doc, SecurityAssessment sa, global::NetworkAssessment.Survey.Model.Survey.InFormModule module, List<HIPAAIssueUtil.HIPAACCW> ccwIssue = null)
        {
            // The HIPAA wording and keys S80 to S84 are the defaults, so any module other than
            // GDPR gets the HIPAA text. The heading also serves as the section name handed to
            // IL8NHelper._getstring along with each key and its default text.
            string heading = "Evidence of HIPAA Policy Compliance";
            string contentOne = IL8NHelper._getstring(heading, "S80", "Automatic log off or lockout is required to be set on all computers. Lockout time should always be less than 15 minutes. In some circumstances, such as nearly publicly accessible or viewable computers, lockout time should be minimized as much as feasible.");
            string column_1 = IL8NHelper._getstring(heading, "S81", "Lockout Time (minutes)");
            string column_2 = IL8NHelper._getstring(heading, "S82", "# Computers");
            string column_3 = IL8NHelper._getstring(heading, "S83", "Computers");
            string website = IL8NHelper._getstring(heading, "S84", "Not Enabled");
            if (module == Survey.Model.Survey.InFormModule.HIPAA)
            {
                heading = "Evidence of HIPAA Policy Compliance";
                contentOne = IL8NHelper._getstring(heading, "S80", "Automatic log off or lockout is required to be set on all computers. Lockout time should always be less than 15 minutes. In some circumstances, such as nearly publicly accessible or viewable computers, lockout time should be minimized as much as feasible.");
                column_1 = IL8NHelper._getstring(heading, "S81", "Lockout Time (minutes)");
                column_2 = IL8NHelper._getstring(heading, "S82", "# Computers");
                column_3 = IL8NHelper._getstring(heading, "S83", "Computers");
                website = IL8NHelper._getstring(heading, "S84", "Not Enabled");
            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                // GDPR swaps both the heading used for lookup and the keys (S264 to S268), while
                // the default texts stay the same as HIPAA's.
                heading = "GDPR Evidence Of Compliance";
                contentOne = IL8NHelper._getstring(heading, "S264", "Automatic log off or lockout is required to be set on all computers. Lockout time should always be less than 15 minutes. In some circumstances, such as nearly publicly accessible or viewable computers, lockout time should be minimized as much as feasible.");
                column_1 = IL8NHelper._getstring(heading, "S265", "Lockout Time (minutes)");
                column_2 = IL8NHelper._getstring(heading, "S266", "# Computers");
                column_3 = IL8NHelper._getstring(heading, "S267", "Computers");
                website = IL8NHelper._getstring(heading, "S268", "Not Enabled");
            }




            // The intro paragraph goes straight into doc. The table built below is only returned
            // and is never added to doc in this method.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, contentOne, HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Keys are bucket markers, not exact minutes. SortedDictionary iterates keys in
            // ascending order, so rows come out as 5, 10, 15, 16 and then 99, putting the
            // not-enabled row last whatever the insertion order.
            SortedDictionary<int, List<string>> computerScreenerLockoutResults = new SortedDictionary<int, List<string>>();
            computerScreenerLockoutResults.Add(99, new List<string>()); //no timer or locking off/off
            computerScreenerLockoutResults.Add(5, new List<string>()); //<=5 minutes
            computerScreenerLockoutResults.Add(10, new List<string>()); //<=10 minutes
            computerScreenerLockoutResults.Add(15, new List<string>()); //<=15 minutes
            computerScreenerLockoutResults.Add(16, new List<string>()); //>15 minutes

            // Superscript asterisk placed after the label of the over-15 or not-enabled row when a
            // CCW issue covers that row.
            Run takesPrecedenceBegin = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            takesPrecedenceBegin.VerticalAlignment = VerticalAlignment.Superscript;

            global::Independentsoft.Office.Word.Tables.Table time_table;
            int[] columns;

            global::Independentsoft.Office.Word.Tables.Cell cell_1;
            global::Independentsoft.Office.Word.Tables.Cell cell_2;
            global::Independentsoft.Office.Word.Tables.Cell cell_3;
            global::Independentsoft.Office.Word.Tables.Row table_row_header;


            //ccw handling
            bool screenLockoutTurnedOffIssuePresent = false;
            // Both flags stay false when no CCW issues are passed. That sends the 16 and 99 rows
            // down their plain red or uncoloured paths.
            if (ccwIssue != null)
            {
                // Only the presence of each issue code is recorded here; the issue record itself
                // is fetched again with Find when its row is drawn.
                screenLockoutTurnedOffIssuePresent = ccwIssue.Exists(x => x.issueCodeId == "ScreenLockoutTurnedOff");
            }
            bool screenLockoutOff15PlusIssuePresent = false;
            if (ccwIssue != null)
            {
                screenLockoutOff15PlusIssuePresent = ccwIssue.Exists(x => x.issueCodeId == "ScreenLockoutTooLong");
            }

            // The mitigated strings for each issue code are turned into element lists using a
            // backslash separator. Those lists are what the asterisk-marking helper later compares
            // against the joined computer names.
            List<string> turnedOffIssuePresentComputerNames = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "ScreenLockoutTurnedOff");
            List<string> mitigatedElementsFromTurnedOffIssue = new List<string>();
            mitigatedElementsFromTurnedOffIssue = HIPAAIssueUtil.GetMitigatedElementsFromMitigatedStrings(turnedOffIssuePresentComputerNames, "\\");

            List<string> lockOutTimeIssuePresentComputerNames = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "ScreenLockoutTooLong");
            List<string> mitigatedElementsFromLockOutTimeIssue = new List<string>();
            mitigatedElementsFromLockOutTimeIssue = HIPAAIssueUtil.GetMitigatedElementsFromMitigatedStrings(lockOutTimeIssuePresentComputerNames, "\\");

            // Each computer lands in exactly one bucket. A computer counts as locked only when
            // isScreenSaverSecure is true and the timeout is positive; anything else, including a
            // zero timeout, goes to 99. The timeout is compared with 300, 600 and 900, so 420 goes
            // to bucket 10, 900 to bucket 15 and 901 to bucket 16.
            foreach (ComputerSecurityAssessment computerAssessment in sa.ComputerList)
            {
                if (computerAssessment.isScreenSaverSecure && computerAssessment.screenSaverTimeout > 0)
                {
                    if (computerAssessment.screenSaverTimeout <= (5 * 60))
                    {
                        computerScreenerLockoutResults[5].Add(computerAssessment.computerName);
                        continue;
                    }
                    else if (computerAssessment.screenSaverTimeout <= (5 * 60 + 5 * 60))
                    {
                        computerScreenerLockoutResults[10].Add(computerAssessment.computerName);
                        continue;
                    }
                    else if (computerAssessment.screenSaverTimeout <= (5 * 60 + 5 * 60 + 5 * 60))
                    {
                        computerScreenerLockoutResults[15].Add(computerAssessment.computerName);
                        continue;
                    }
                    else
                    {
                        //Values higher than 15 minutes
                        computerScreenerLockoutResults[16].Add(computerAssessment.computerName);
                        continue;
                    }
                }
                else
                {
                    computerScreenerLockoutResults[99].Add(computerAssessment.computerName);
                    continue;
                }
            }

            // Column widths 20/20/60 match the widths passed to each header cell and each plain
            // data cell.
            time_table = OfficeWordAPIUtil.BasicTable();
            columns = new int[] { 20, 20, 60 };

            cell_1 = OfficeWordAPIUtil.CreateCell(column_1, HorizontalAlignmentType.Left, true, false, false, 20, "center");
            cell_2 = OfficeWordAPIUtil.CreateCell(column_2, HorizontalAlignmentType.Left, true, false, false, 20, "center");
            cell_3 = OfficeWordAPIUtil.CreateCell(column_3, HorizontalAlignmentType.Left, true, false, false, 60, "center");
            table_row_header = new Row();
            table_row_header.Add(cell_1);
            table_row_header.Add(cell_2);
            table_row_header.Add(cell_3);

            OfficeWordAPIUtil.AddHeaderRowToTable(time_table, table_row_header);


            //Create rows
            foreach (int key in computerScreenerLockoutResults.Keys)
            {
                // Names are joined with ", " and the trailing separator is cut off: [PC1, PC2]
                // gives "PC1, PC2". An empty bucket leaves the builder empty, so the length check
                // skips the trim and the names cell is blank.
                List<string> computerWithScreenLockoutTime = computerScreenerLockoutResults[key];
                StringBuilder computerNamesString = new StringBuilder();
                foreach (String computerName in computerWithScreenLockoutTime)
                {
                    computerNamesString.Append(computerName).Append(", ");
                }
                if (computerNamesString.Length > 1)
                {
                    computerNamesString.Length -= 2;
                }

                // Buckets 5, 10 and 15 always get a plain row with no colour call, even when
                // empty; the first cell reads " <= 5", " <= 10" or " <= 15".
                if (key <= 15)
                {
                    global::Independentsoft.Office.Word.Tables.Cell normalCell_1 = OfficeWordAPIUtil.CreateCell(" <= " + key, HorizontalAlignmentType.Left, false, false, false, 20, "");
                    global::Independentsoft.Office.Word.Tables.Cell normalCell_2 = OfficeWordAPIUtil.CreateCell(computerWithScreenLockoutTime.Count.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, 20, "");
                    global::Independentsoft.Office.Word.Tables.Cell normalCell_3 = OfficeWordAPIUtil.CreateCell(computerNamesString.ToString(), HorizontalAlignmentType.Left, false, false, false, 60, "");
                    global::Independentsoft.Office.Word.Tables.Row normalRow = new Row();
                    normalRow.Add(normalCell_1);
                    normalRow.Add(normalCell_2);
                    normalRow.Add(normalCell_3);
                    OfficeWordAPIUtil.AddRowToTable(time_table, normalRow);
                }
                else if (key == 16)
                {
                    // Cells start empty and are filled by whichever branch below applies, so the
                    // row always has three cells.
                    global::Independentsoft.Office.Word.Tables.Cell cell16_1 = new Cell();
                    global::Independentsoft.Office.Word.Tables.Cell cell16_2 = new Cell();
                    global::Independentsoft.Office.Word.Tables.Cell cell16_3 = new Cell();
                    global::Independentsoft.Office.Word.Tables.Row row_16 = new Row();
                    row_16.Add(cell16_1);
                    row_16.Add(cell16_2);
                    row_16.Add(cell16_3);

                    // When the bucket has computers and a ScreenLockoutTooLong issue exists, there
                    // are three outcomes. A resolved issue or one with blanket text colours the
                    // whole row as CCW; otherwise named mitigations mark individual computers;
                    // otherwise the row is red. Find cannot return null here because Exists
                    // already found a match.
                    if (computerWithScreenLockoutTime.Count > 0 & screenLockoutOff15PlusIssuePresent)
                    {
                        var foundIssue = ccwIssue.Find(x => x.issueCodeId == "ScreenLockoutTooLong");
                        // A non-null blanketText is enough on its own, even when resolved is
                        // false.
                        if (foundIssue.resolved || foundIssue.blanketText != null)
                        {
                            Paragraph normalResolvedParaCell_1 = new Paragraph();
                            Run normalResolvedParaCell_1_run = OfficeWordAPIUtil.CreateRun(" >15 ", true, false, false);
                            normalResolvedParaCell_1.Add(normalResolvedParaCell_1_run);
                            normalResolvedParaCell_1.Add(takesPrecedenceBegin);
                            normalResolvedParaCell_1.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                            cell16_1.Add(normalResolvedParaCell_1);

                            Paragraph normalResolvedParaCell_2 = OfficeWordAPIUtil.CreateParagraph(computerWithScreenLockoutTime.Count.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                            Paragraph normalResolvedParaCell_3 = OfficeWordAPIUtil.CreateParagraph(computerNamesString.ToString(), HorizontalAlignmentType.Left, false, false, false);

                            cell16_2.Add(normalResolvedParaCell_2);
                            cell16_3.Add(normalResolvedParaCell_3);


                            OfficeWordAPIUtil.ColorRowText(row_16, "ccw");
                            OfficeWordAPIUtil.AddRowToTable(time_table, row_16);
                        }
                        else if (lockOutTimeIssuePresentComputerNames.Count > 0)
                        {
                            string computerNamesString_asString16 = computerNamesString.ToString();
                            // Computers named in the mitigated elements get an asterisk in the
                            // joined string. That asterisked string is what
                            // GetRedAndCCWParagraphFromCommaSeparatedStringWithAsterisks turns
                            // into the names cell below.
                            string computerNamesWithAsterisksAddedWhereMitigated_asString16 = OfficeWordAPIUtil.AddAsterisksToMitigatedItemsInThisUnmitigatedItemsString(computerNamesString_asString16, mitigatedElementsFromLockOutTimeIssue);

                            Paragraph mitigatedParaCell_1 = new Paragraph();
                            Run mitigatedParaCell_1_run = OfficeWordAPIUtil.CreateRun(website, true, false, false);
                            mitigatedParaCell_1.Add(mitigatedParaCell_1_run);
                            mitigatedParaCell_1.Add(takesPrecedenceBegin);
                            mitigatedParaCell_1.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                            OfficeWordAPIUtil.SetParagraphTextColor(mitigatedParaCell_1, "ccw");
                            cell16_1.Add(mitigatedParaCell_1);

                            Paragraph mitigatedParaCell_2 = OfficeWordAPIUtil.CreateParagraph(computerWithScreenLockoutTime.Count.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                            // The count turns red when there are fewer mitigated names than
                            // computers in the bucket: 3 computers with 2 mitigated entries stays
                            // red, 2 with 2 becomes CCW. Only the counts are compared, not which
                            // names match.
                            if (lockOutTimeIssuePresentComputerNames.Count < computerWithScreenLockoutTime.Count)
                            {
                                OfficeWordAPIUtil.SetParagraphTextColor(mitigatedParaCell_2, "red");
                            }
                            else
                            {
                                OfficeWordAPIUtil.SetParagraphTextColor(mitigatedParaCell_2, "ccw");
                            }

                            Paragraph mitigatedParaCell_3 = OfficeWordAPIUtil.GetRedAndCCWParagraphFromCommaSeparatedStringWithAsterisks(computerNamesWithAsterisksAddedWhereMitigated_asString16);

                            cell16_2.Add(mitigatedParaCell_2);
                            cell16_3.Add(mitigatedParaCell_3);
                            OfficeWordAPIUtil.AddRowToTable(time_table, row_16);
                        }
                        else
                        {
                            Paragraph normalParaCell_1 = new Paragraph();
                            Run normalParaCell_1_run = OfficeWordAPIUtil.CreateRun(" >15 ", true, false, false);
                            normalParaCell_1.Add(normalParaCell_1_run);
                            normalParaCell_1.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                            cell16_1.Add(normalParaCell_1);

                            Paragraph normalParaCell_2 = OfficeWordAPIUtil.CreateParagraph(computerWithScreenLockoutTime.Count.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                            Paragraph normalParaCell_3 = OfficeWordAPIUtil.CreateParagraph(computerNamesString.ToString(), HorizontalAlignmentType.Left, false, false, false);

                            cell16_2.Add(normalParaCell_2);
                            cell16_3.Add(normalParaCell_3);


                            OfficeWordAPIUtil.ColorRowText(row_16, "red");
                            OfficeWordAPIUtil.AddRowToTable(time_table, row_16);
                        }
                    }
                    else if (computerWithScreenLockoutTime.Count > 0)
                    {
                        // Computers over 15 minutes with no CCW issue at all give a red row with
                        // the plain label.
                        Paragraph normalParaCell_1 = OfficeWordAPIUtil.CreateParagraph(" >15 ", HorizontalAlignmentType.Left, false, false, false);
                        Paragraph normalParaCell_2 = OfficeWordAPIUtil.CreateParagraph(computerWithScreenLockoutTime.Count.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                        Paragraph normalParaCell_3 = OfficeWordAPIUtil.CreateParagraph(computerNamesString.ToString(), HorizontalAlignmentType.Left, false, false, false);

                        cell16_1.Add(normalParaCell_1);
                        cell16_2.Add(normalParaCell_2);
                        cell16_3.Add(normalParaCell_3);


                        OfficeWordAPIUtil.ColorRowText(row_16, "red");
                        OfficeWordAPIUtil.AddRowToTable(time_table, row_16);
                    }
                    else
                    {
                        // Empty bucket: the row is still emitted, with a count of 0, no names and
                        // an empty colour name.
                        Paragraph normalParaCell_1 = OfficeWordAPIUtil.CreateParagraph(" >15 ", HorizontalAlignmentType.Left, false, false, false);
                        Paragraph normalParaCell_2 = OfficeWordAPIUtil.CreateParagraph(computerWithScreenLockoutTime.Count.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                        Paragraph normalParaCell_3 = OfficeWordAPIUtil.CreateParagraph(computerNamesString.ToString(), HorizontalAlignmentType.Left, false, false, false);

                        cell16_1.Add(normalParaCell_1);
                        cell16_2.Add(normalParaCell_2);
                        cell16_3.Add(normalParaCell_3);


                        OfficeWordAPIUtil.ColorRowText(row_16, "");
                        OfficeWordAPIUtil.AddRowToTable(time_table, row_16);
                    }
                }
                //Show Ones with Not Enabled Locks
                else if (key == 99)
                {
                    // The not-enabled row follows the same branching as the over-15 row, keyed on
                    // the ScreenLockoutTurnedOff issue and its own mitigated lists. Its first cell
                    // always carries the localized Not Enabled text held in website.
                    global::Independentsoft.Office.Word.Tables.Cell cell99_1 = new Cell();
                    global::Independentsoft.Office.Word.Tables.Cell cell99_2 = new Cell();
                    global::Independentsoft.Office.Word.Tables.Cell cell99_3 = new Cell();
                    global::Independentsoft.Office.Word.Tables.Row row_turnedOff = new Row();
                    row_turnedOff.Add(cell99_1);
                    row_turnedOff.Add(cell99_2);
                    row_turnedOff.Add(cell99_3);

                    // As with bucket 16, Exists has already confirmed a match, so the Find below
                    // returns a record.
                    if (computerWithScreenLockoutTime.Count > 0 & screenLockoutTurnedOffIssuePresent)
                    {
                        var foundIssue = ccwIssue.Find(x => x.issueCodeId == "ScreenLockoutTurnedOff");
                        if (foundIssue.resolved || foundIssue.blanketText != null)
                        {
                            Paragraph normalResolvedParaCell_1 = new Paragraph();
                            Run normalResolvedParaCell_1_run = OfficeWordAPIUtil.CreateRun(website, true, false, false);
                            normalResolvedParaCell_1.Add(normalResolvedParaCell_1_run);
                            normalResolvedParaCell_1.Add(takesPrecedenceBegin);
                            normalResolvedParaCell_1.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                            cell99_1.Add(normalResolvedParaCell_1);

                            Paragraph normalResolvedParaCell_2 = OfficeWordAPIUtil.CreateParagraph(computerWithScreenLockoutTime.Count.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                            Paragraph normalResolvedParaCell_3 = OfficeWordAPIUtil.CreateParagraph(computerNamesString.ToString(), HorizontalAlignmentType.Left, false, false, false);

                            cell99_2.Add(normalResolvedParaCell_2);
                            cell99_3.Add(normalResolvedParaCell_3);

                            // A resolved or blanket-covered turned-off issue draws the whole row
                            // in the CCW colour, with the asterisk after the label.
                            OfficeWordAPIUtil.ColorRowText(row_turnedOff, "ccw");
                            OfficeWordAPIUtil.AddRowToTable(time_table, row_turnedOff);
                        }
                        else if (turnedOffIssuePresentComputerNames.Count > 0)
                        {
                            string computerNamesString_asString99 = computerNamesString.ToString();
                            // Marks each mitigated computer in the joined names so the names cell
                            // can show covered and uncovered machines differently.
                            string computerNamesWithAsterisksAddedWhereMitigated_asString99 = OfficeWordAPIUtil.AddAsterisksToMitigatedItemsInThisUnmitigatedItemsString(computerNamesString_asString99, mitigatedElementsFromTurnedOffIssue);

                            Paragraph mitigatedParaCell_1 = new Paragraph();
                            Run mitigatedParaCell_1_run = OfficeWordAPIUtil.CreateRun(website, true, false, false);
                            mitigatedParaCell_1.Add(mitigatedParaCell_1_run);
                            mitigatedParaCell_1.Add(takesPrecedenceBegin);
                            mitigatedParaCell_1.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                            OfficeWordAPIUtil.SetParagraphTextColor(mitigatedParaCell_1, "ccw");
                            cell99_1.Add(mitigatedParaCell_1);

                            Paragraph mitigatedParaCell_2 = OfficeWordAPIUtil.CreateParagraph(computerWithScreenLockoutTime.Count.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                            // Same count rule as the over-15 row: fewer mitigated names than
                            // computers keeps the count red.
                            if (turnedOffIssuePresentComputerNames.Count < computerWithScreenLockoutTime.Count)
                            {
                                OfficeWordAPIUtil.SetParagraphTextColor(mitigatedParaCell_2, "red");
                            }
                            else
                            {
                                OfficeWordAPIUtil.SetParagraphTextColor(mitigatedParaCell_2, "ccw");
                            }

                            Paragraph mitigatedParaCell_3 = OfficeWordAPIUtil.GetRedAndCCWParagraphFromCommaSeparatedStringWithAsterisks(computerNamesWithAsterisksAddedWhereMitigated_asString99);

                            cell99_2.Add(mitigatedParaCell_2);
                            cell99_3.Add(mitigatedParaCell_3);
                            OfficeWordAPIUtil.AddRowToTable(time_table, row_turnedOff);
                        }
                        else
                        {
                            Paragraph normalParaCell_1 = new Paragraph();
                            Run normalParaCell_1_run = OfficeWordAPIUtil.CreateRun(website, true, false, false);
                            normalParaCell_1.Add(normalParaCell_1_run);
                            normalParaCell_1.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                            cell99_1.Add(normalParaCell_1);

                            Paragraph normalParaCell_2 = OfficeWordAPIUtil.CreateParagraph(computerWithScreenLockoutTime.Count.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                            Paragraph normalParaCell_3 = OfficeWordAPIUtil.CreateParagraph(computerNamesString.ToString(), HorizontalAlignmentType.Left, false, false, false);

                            cell99_2.Add(normalParaCell_2);
                            cell99_3.Add(normalParaCell_3);

                            // The issue exists but is neither resolved nor blanket-covered and
                            // names no computers, so the whole row is red, though the label still
                            // gets no asterisk.
                            OfficeWordAPIUtil.ColorRowText(row_turnedOff, "red");
                            OfficeWordAPIUtil.AddRowToTable(time_table, row_turnedOff);
                        }
                    }
                    else if (computerWithScreenLockoutTime.Count > 0)
                    {
                        // Computers with no working lockout and no CCW issue give a red row with a
                        // left-aligned label.
                        Paragraph normalParaCell_1 = OfficeWordAPIUtil.CreateParagraph(website, HorizontalAlignmentType.Left, false, false, false);
                        Paragraph normalParaCell_2 = OfficeWordAPIUtil.CreateParagraph(computerWithScreenLockoutTime.Count.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                        Paragraph normalParaCell_3 = OfficeWordAPIUtil.CreateParagraph(computerNamesString.ToString(), HorizontalAlignmentType.Left, false, false, false);

                        cell99_1.Add(normalParaCell_1);
                        cell99_2.Add(normalParaCell_2);
                        cell99_3.Add(normalParaCell_3);


                        OfficeWordAPIUtil.ColorRowText(row_turnedOff, "red");
                        OfficeWordAPIUtil.AddRowToTable(time_table, row_turnedOff);
                    }
                    else
                    {
                        // In this empty-bucket branch the label is centred, unlike the
                        // left-aligned label in the other branches.
                        Paragraph normalParaCell_1 = OfficeWordAPIUtil.CreateParagraph(website, HorizontalAlignmentType.Center, false, false, false);
                        Paragraph normalParaCell_2 = OfficeWordAPIUtil.CreateParagraph(computerWithScreenLockoutTime.Count.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                        Paragraph normalParaCell_3 = OfficeWordAPIUtil.CreateParagraph(computerNamesString.ToString(), HorizontalAlignmentType.Left, false, false, false);

                        cell99_1.Add(normalParaCell_1);
                        cell99_2.Add(normalParaCell_2);
                        cell99_3.Add(normalParaCell_3);


                        OfficeWordAPIUtil.ColorRowText(row_turnedOff, "");
                        OfficeWordAPIUtil.AddRowToTable(time_table, row_turnedOff);
                    }
                }
            }
            // Text sizing runs only after every row is added, and CheckForEmptyTable is also
            // handed the module before the table is returned.
            OfficeWordAPIUtil.TableTextSize(time_table);
            CheckForEmptyTable(time_table, module);
            global::Independentsoft.Office.Word.Tables.Table all = time_table;
            return all;
        }

    }
}
