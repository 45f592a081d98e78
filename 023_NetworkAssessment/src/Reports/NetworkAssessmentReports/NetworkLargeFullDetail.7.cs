/*
 * Builds three parts of the full-detail Word report: network shares grouped by domain, an MBSA
 * account and password assessment table, and patch or update tables for Windows, Linux and macOS.
 * AddNetworkSharesSection walks the domains in sorted order and calls AddNetworkSharesTable, or
 * the macOS shared-folder table, once per domain. It holds the "No Domain" group back until every
 * named domain is done. Each table method fills a basic table and hands it to
 * AddTableMultiOrSingleCountingColumns together with the shared PageChunkManager. When
 * data.onlySummary is set, each table method follows its table with a count of the rows left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.macos;
using NetworkAssessment.Reports.Util;
using static NetworkAssessment.Survey.Model.Survey;
using NetworkAssessment.linux;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail
    {
        public static void AddNetworkSharesSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm, 
            NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            // Windows shares come back as a sorted map from domain name to the computers that host
            // shares, so named domains print in key order.
            SortedDictionary<string, List<SqlComputer>> shares = data.GetNetworkShares(true);
            var macOsSharesByDomain = data.HasMacDataTables() ? data.GetMacShareDataByDomain() : new Dictionary<string, Dictionary<string, List<string>>>();
            // add some placeholders to ensure a single Other domain is properly merged with a no domain domain
            foreach (var key in macOsSharesByDomain.Keys.Where(k => !shares.ContainsKey(k)))
            {
                // An empty Windows list is added for each domain that has only macOS shares, so
                // that domain still gets a turn in the sorted loop below. Its Windows table is
                // skipped because the list is empty.
                shares.Add(key, new List<SqlComputer>());
            }
            // Stays true until the first table of the section is written. It is passed to each
            // table call as its firstTable flag, and it is also checked at the end to tell whether
            // anything was printed at all.
            bool addPageBreak = true;
            foreach (KeyValuePair<string, List<SqlComputer>> entry in shares)
            {
                string key = entry.Key;
                // The key is compared exactly, so "No Domain" is the only key skipped here. That
                // group is printed after the loop under its own label.
                if (key == "No Domain")
                {   // the no domain section is printed after all other domains
                    continue;
                }
                var computers = entry.Value;
                // Records whether this domain already got a Windows table and therefore a heading.
                // The macOS table then gets an empty title, so the domain name is not repeated.
                bool foundWindows = false;
                if (computers.Count > 0)
                {
                    AddNetworkSharesTable(ref assessmentDoc, data, key.ToUpper(), computers, addPageBreak, pcm);
                    addPageBreak = false;
                    foundWindows = true;
                }
                if (macOsSharesByDomain.ContainsKey(key))
                {
                    // use empty for the 2nd+ table only for windows shares using the existing empty paragraph function
                    NetworkLargeFullDetail2.AddMacOsSharedFoldersTable(ref assessmentDoc, data, foundWindows ? "" : key.ToUpper(), macOsSharesByDomain[key],
                        addPageBreak, pcm);
                    addPageBreak = false;
                }
            }

            bool hasWindows = false;

            // Printing the "No Domain" group last keeps it after every named domain, whatever its
            // sort position would be.
            if (shares.ContainsKey("No Domain"))
            {
                // The heading text for this group comes from GetOtherOrNoDomainString, and which
                // label it returns depends on the rename setting read from the report variables.
                var renameNoDomain = NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables);
                AddNetworkSharesTable(ref assessmentDoc, data, NetworkLargeFullDetail2.GetOtherOrNoDomainString(renameNoDomain),
                    shares["No Domain"], addPageBreak, pcm);
                addPageBreak = false;
                hasWindows = true;
            }

            // The macOS table follows the Windows one. Its title is blanked only when a Windows
            // "No Domain" table was already printed above it.
            if (macOsSharesByDomain.ContainsKey("No Domain"))
            {
                var renameNoDomain = NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables);
                // use empty for the 2nd+ table only for windows shares using the existing empty paragraph function
                NetworkLargeFullDetail2.AddMacOsSharedFoldersTable(ref assessmentDoc, data, hasWindows ? "" : NetworkLargeFullDetail2.GetOtherOrNoDomainString(renameNoDomain), macOsSharesByDomain["No Domain"],
                    addPageBreak, pcm);
                addPageBreak = false;
            }

            // If addPageBreak is still true here, no Windows or macOS share table was written, so
            // a single fallback paragraph takes the place of the section body.
            if (addPageBreak)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S356", "No Hyper-V Servers were discovered."), HorizontalAlignmentType.Left, false, true);
            }

            Profiler.Trace("End");
        }



        /// <summary>
        /// Writes one domain's shares as a two-column table: the hosting computer and a
        /// comma-joined list of its share names. The caller's list is sorted in place first.
        /// </summary>
        public static void AddNetworkSharesTable(ref WordDocument assessmentDoc, AssessmentData data, string domainName, List<SqlComputer> list, bool firstTable, PageChunkManager pcm)
        {
            SqlComputerComparer comparer = new SqlComputerComparer();
            // List.Sort reorders the caller's list itself, so the dictionary entry passed in by
            // AddNetworkSharesSection is left in SqlComputerComparer order.
            list.Sort(comparer);

            // Every table after the first gets one extra empty paragraph, which puts space between
            // consecutive domain tables.
            if (!firstTable) OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);    // this puts some space between the tables

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            Table table = OfficeWordAPIUtil.BasicTable();
            int[] widths = { 26, 64 };

            Paragraph[] headerCells = new Paragraph[2];
            headerCells[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S377", "Hosted By"), HorizontalAlignmentType.Left);
            headerCells[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S378", "Share UNC"), HorizontalAlignmentType.Left);

            OfficeWordAPIUtil.CreateHeaderRow(headerCells, widths, "", table);

            // The row cap comes from ComplianceHelper and depends on whether only a summary is
            // being produced.
            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, list.Count);
            // The counter starts at 1 and the loop breaks once it passes maxRows, so at most
            // maxRows rows are written. For example, with maxRows 10 and 25 computers, rows 1 to
            // 10 are written and the loop stops on the eleventh.
            int countSoFar = 1;
            for (int i = 0; i < list.Count; ++i)
            {
                if (countSoFar > maxRows)
                {
                    break;
                }
                SqlComputer item = list[i];
                Row row = new Row();

                Cell cell1 = new Cell();
                Cell cell2 = new Cell();

                Paragraph p1 = new Paragraph();
                p1.Add(new Run(item.name));
                cell1.Add(p1);

                // Share names are joined with ", ". For example, shares C$ and Data give "C$,
                // Data". A computer with no shares gets an empty second cell.
                string shares = "";
                foreach (SqlShare share in item.networkShares)
                {
                    if (shares == "") shares = share.name;
                    else shares = shares + ", " + share.name;
                }

                Paragraph p2 = new Paragraph();
                Run shr = new Run(shares);

                p2.Add(shr);
                cell2.Add(p2);

                row.Add(cell1);
                row.Add(cell2);
                OfficeWordAPIUtil.AddRowToTable(table, row, 1);
                countSoFar++;
            }

            #region Table Stuff

            OfficeWordAPIUtil.TableTextSize(table);
         

            // The finished table goes into the document through the PageChunkManager rather than
            // being appended directly.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

            #endregion

            // In summary mode a line reports how many computers were left out. With 25 computers
            // and a cap of 10, it reads 15 followed by the localized phrase, with HasS deciding
            // the plural suffix.
            if (data.onlySummary)
            {

                int additionalRecords = list.Count - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc, additionalRecords.ToString()
                    + " " + IL8NHelper._getstring("Full Detail Report", "S379", "additional Network Share")
                    + ComplianceHelper.HasS(additionalRecords, global::NetworkAssessment.Survey.Model.Survey.InFormModule.NA)
                    + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Left, _defaultFontName, 20, false, true);
            }

            Profiler.Trace("End");
        }



        /// <summary>
        /// Writes the MBSA table with three columns: IP address, computer name and assessment.
        /// Under each assessment it lists the admin accounts that have password, lockout or
        /// disabled flags.
        /// </summary>
        public static void AddMsbaRangesTable(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            List<Msba> mbsaDataList = data.GetMbsaPasswordOutput();

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S52", "MBSA"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            Table table = OfficeWordAPIUtil.BasicTable();
            // These three widths line up with the three header cells below, in the same order.
            int[] widths = { 33, 16, 51 };

            Paragraph[] headerCells = new Paragraph[3];
            headerCells[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S154", "IP Address"), HorizontalAlignmentType.Left);
            headerCells[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S162", "Computer Name"), HorizontalAlignmentType.Left);
            headerCells[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S386", "Assessment"), HorizontalAlignmentType.Left);

            OfficeWordAPIUtil.CreateHeaderRow(headerCells, widths, "", table);

            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, mbsaDataList.Count);
            int severeCount = 0;
            foreach (var mbsaData in mbsaDataList)
            {
                string assessmentValue = mbsaData.Assessment;
                var passwordExpirations = new List<string>();
                // For each admin account, the non-empty flag values other than "-" are joined into
                // one line per account. Accounts with no such flags add nothing.
                foreach (var account in mbsaData.Admin.AccountList)
                {
                    var issueBldr = new System.Text.StringBuilder();
                    if (!string.IsNullOrEmpty(account.WeakPassword) && account.WeakPassword.Trim() != "-")
                    {
                        issueBldr.Append(account.WeakPassword).Append(", ");
                    }
                    if (!string.IsNullOrEmpty(account.LockedOut) && account.LockedOut.Trim() != "-")
                    {
                        issueBldr.Append(account.LockedOut).Append(", ");
                    }
                    if (!string.IsNullOrEmpty(account.Disabled) && account.Disabled.Trim() != "-")
                    {
                        issueBldr.Append(account.Disabled).Append(", ");
                    }
                    if (issueBldr.Length > 0)
                    {
                        // Removes the trailing ", " left by the last append. For example,
                        // WeakPassword "Weak" and Disabled "Disabled" build "Weak, Disabled, ",
                        // which becomes "admin - Weak, Disabled" for user admin.
                        issueBldr.Length -= 2;
                        passwordExpirations.Add(account.User + " - " + issueBldr);
                    }
                }

                Row row = new Row();

                Cell cell1 = new Cell();
                Cell cell2 = new Cell();
                Cell cell3 = new Cell();

                row.Add(cell1);
                row.Add(cell2);
                row.Add(cell3);

                OfficeWordAPIUtil.AddRowToTable(table, row, 1);

                Paragraph para1 = new Paragraph();
                Paragraph para2 = new Paragraph();
                Paragraph para3 = new Paragraph();

                Run sCom = new Run();
                Run sIp = new Run();
                Run sAss = new Run();

                // The match is case-insensitive and looks for the word anywhere in the text. A
                // "SEVERE" assessment turns the computer, IP and assessment text red.
                if (mbsaData.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                {
                    // A run holding a space and a break ends the assessment line, so the account
                    // lines added later start on a new line.
                    Run sAssBreak = OfficeWordAPIUtil.CreateRun(" ");
                    sAssBreak.Add(new Break());

                    sCom = OfficeWordAPIUtil.CreateRunColor(mbsaData.Computer, false, false, false, "red");
                    para1 = OfficeWordAPIUtil.CreateParagraph("",HorizontalAlignmentType.Left);
                    para1.Add(sCom);

                    sIp = OfficeWordAPIUtil.CreateRunColor(mbsaData.Ip, false, false, false, "red");
                    para2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                    para2.Add(sIp);

                    sAss = OfficeWordAPIUtil.CreateRunColor(mbsaData.Assessment, false, false, false, "red");
                    para3 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                    para3.Add(sAss);
                    para3.Add(sAssBreak);
                    ++severeCount;
                }
                else if (mbsaData.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                {
                    Run sAssBreak = OfficeWordAPIUtil.CreateRun(" ");
                    sAssBreak.Add(new Break());

                    sCom = OfficeWordAPIUtil.CreateRunColor(mbsaData.Computer, false, false, false, "red");
                    para1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                    para1.Add(sCom);

                    sIp = OfficeWordAPIUtil.CreateRunColor(mbsaData.Ip, false, false, false, "red");
                    para2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                    para2.Add(sIp);

                    sAss = OfficeWordAPIUtil.CreateRunColor(mbsaData.Assessment, false, false, false, "red");
                    para3 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                    para3.Add(sAss);
                    para3.Add(sAssBreak);
                    ++severeCount;
                }
                else
                {
                    // Any other assessment is written in the plain "tabletext" style. A non-empty
                    // assessment gets a trailing space.
                    para1 = OfficeWordAPIUtil.CreateParagraph(mbsaData.Computer, HorizontalAlignmentType.Left, false, false, false, "tabletext");
                    para2 = OfficeWordAPIUtil.CreateParagraph(mbsaData.Ip, HorizontalAlignmentType.Left, false, false, false, "tabletext");
                    if (!string.IsNullOrEmpty(mbsaData.Assessment))
                    {
                        para3 = OfficeWordAPIUtil.CreateParagraph(mbsaData.Assessment + " ", HorizontalAlignmentType.Left, false, false, false, "tabletext");
                    }
                    else
                        para3 = OfficeWordAPIUtil.CreateParagraph(mbsaData.Assessment, HorizontalAlignmentType.Left, false, false, false, "tabletext");
                }

                // para2 holds the IP and para1 the computer name, so they are placed crosswise
                // here to match the header order of IP Address first, then Computer Name.
                cell1.Add(para2);
                cell2.Add(para1);
                cell3.Add(para3);

                foreach (string passwords in passwordExpirations)
                {
                    Run para = new Run();
                    Run breakPara = OfficeWordAPIUtil.CreateRun("");
                    breakPara.Add(new Break());


                    // Account lines that mention "Disabled" are written as plain text followed by
                    // a line break. All other account lines are red and are added with no break
                    // after them.
                    if (passwords.Contains("Disabled"))
                    {
                        para.AddText(passwords);
                        para3.Add(para);
                        para3.Add(breakPara);
                    }
                    else
                    {
                        para = OfficeWordAPIUtil.CreateRunColor(passwords, false, false, false, "red");
                        para3.Add(para);
                    }
                }
            }

            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
          

            if (data.onlySummary)
            {

                // The omitted count is the number of MBSA rows minus the cap. It is only written
                // in summary mode.
                int additionalRecords = mbsaDataList.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, additionalRecords.ToString()
                    + " " + IL8NHelper._getstring("Full Detail Report", "S199", "additional MBSA row")
                    + ComplianceHelper.HasS(additionalRecords, InFormModule.NA)
                    + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Left, false, true);
            }

            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes up to four patch tables, each under its own heading and only when its source
        /// returns rows: MBSA updates, Windows Updates, Linux updates and macOS updates. All four
        /// share AddPatchRangesTable.
        /// </summary>
        public static void AddPatchRangesSection(ref WordDocument assessmentDoc, AssessmentData data, bool isHipaa,
            PageChunkManager pcm)
        {
            // Marks that the MBSA table was written, so the Windows Updates heading gets one extra
            // empty paragraph to separate it from that table.
            var windowsHasData = false;
            var mbsaDataList = data.GetMbsaUpdatesOutput();
            if (mbsaDataList.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S52", "MBSA"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                AddPatchRangesTable(ref assessmentDoc, data, mbsaDataList, isHipaa, pcm);
                windowsHasData = true;
            }

            // The same variable is reused for the second Windows source. The MBSA list above has
            // already been consumed by then.
            mbsaDataList = data.GetMbsaPatchSummaryFromWindowsUpdates();
            if (mbsaDataList.Count > 0)
            {
                if (windowsHasData)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S455", "Windows Updates"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                AddPatchRangesTable(ref assessmentDoc, data, mbsaDataList, isHipaa, pcm);


            }

            if (data.HasLinuxDataTables())
            {
                // extra patch data fields from lpatch are added and summarized for this report/survey section
                var linuxPatchData = data.GetLinuxPatches();
                // The Linux patch rows are converted into the Msba shape so the shared patch table
                // method can print them unchanged.
                var linuxMbsaDataList = LinuxCompPkgPatchDataAdapter.ToMsbaCollection(linuxPatchData);
                if (linuxMbsaDataList.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S599", "Linux Updates"), "Heading 2");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                    AddPatchRangesTable(ref assessmentDoc, data, linuxMbsaDataList, isHipaa, pcm);
                }
            }

            if (data.HasMacDataTables())
            {
                var macPatchData = data.GetMacPatches();
                // macOS patch data goes through its own adapter into the same Msba shape. Its
                // table is written only when the conversion yields at least one row.
                var macMbsaDataList = MacPatchDataAdapter.ToMsbaCollection(macPatchData);
                if (macMbsaDataList.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S611", "MacOS Updates"), "Heading 2");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                    AddPatchRangesTable(ref assessmentDoc, data, macMbsaDataList, isHipaa, pcm);
                }
            }

            // Marks the end of the section for the profiler, as the other methods here also do.
            Profiler.Trace("End");
        }
    }
}
