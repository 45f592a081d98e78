/*
 * Builds report sections: a VMware host table listing each host's guests, and per-domain tables of
 * macOS database servers, Linux database servers and Linux mail servers. Each section method gets
 * a domain-keyed dictionary from AssessmentData and writes one table per named domain, skipping
 * keys that IsOtherOrNoDomainKey flags. It then writes the "No Domain" bucket last, or a localized
 * notice when the dictionary is empty. Each table method writes a Heading 3 with the domain and
 * builds the table, either by hand with two header rows and per-host shading, or declaratively
 * through DataTableBuilder. The finished table and the PageChunkManager then go to
 * OfficeWordAPIUtil for placement in the document.
 */
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.ComplianceManagerGRC;
using NetworkAssessment.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Data;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.TableBuilders;
using NetworkAssessment.SQLite;
using Utility.Profiling;
using NetworkAssessment.macos;
using NetworkAssessment.linux;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class TechnicalAssessment
    {
        //Vmware hosts section
        public static void AddVMwareServerTable(ref WordDocument assessmentDoc,
            AssessmentData data, String domainName,
            List<SqlVMwareServer> list, bool firstTable, PageChunkManager pcm)
        {

            // Only tables after the first get a spacer paragraph, so a sequence of domain tables
            // is separated while the first one starts directly.
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            SqlVMwareServerComparer vmwareServerComparer = new SqlVMwareServerComparer();
            // Sorts the caller's list in place, so the caller sees the new order too. In summary
            // mode the first entries of this sorted order are the ones rendered.
            list.Sort(vmwareServerComparer);

            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            Table vmTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType,
                                        10,
                                        10);

            // The widths sum to 100. The spanning header cell below gets 100 - 25 = 75, which
            // matches the four guest columns (22 + 7 + 21 + 25 = 75).
            int[] tableColumnWidths = new int[] { 25, 22, 7, 21, 25 };
            //first header line 
            Row header = new Row();

            // First header row has only two cells: "Host" over column 0 and a wide caption over
            // the remaining four columns.
            Cell host = OfficeWordAPIUtil.CreateCell(
                    IL8NHelper._getstring(category, "S357", "Host"),
                HorizontalAlignmentType.Center, true, false, false, tableColumnWidths[0], "center");
            Cell vmInformation = OfficeWordAPIUtil.CreateCell(
                    IL8NHelper._getstring(category, "S358", "Hyper-V Guest Information"),
                    HorizontalAlignmentType.Center, true, false, false, 100 - tableColumnWidths[0], "");
            // GridSpan 4 lets this single cell cover the Name, State, Operating System and Notes
            // columns, so both header rows fill the same five-column grid.
            vmInformation.GridSpan = 4;
            host.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Previous);
            vmInformation.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Previous);
            header.Add(host);
            header.Add(vmInformation);

            //second header line
            Row vmGuestHeader = new Row();
            // Blank placeholder under the Host column, so the second header row has five cells
            // aligned with tableColumnWidths.
            Cell dummy = OfficeWordAPIUtil.CreateCell(
                        "", HorizontalAlignmentType.Center, false, false, false, tableColumnWidths[0], "");
            Cell name = OfficeWordAPIUtil.CreateCell(
                    IL8NHelper._getstring(category, "S359", "Name"),
                    HorizontalAlignmentType.Center, false, false, false, tableColumnWidths[1], "");
            Cell state = OfficeWordAPIUtil.CreateCell(
                    IL8NHelper._getstring(category, "S360", "State"),
                    HorizontalAlignmentType.Center, false, false, false, tableColumnWidths[2], "");
            Cell os = OfficeWordAPIUtil.CreateCell(
                    IL8NHelper._getstring(category, "S165", "Operating System"),
                    HorizontalAlignmentType.Center, false, false, false, tableColumnWidths[3], "");
            Cell note = OfficeWordAPIUtil.CreateCell(
                    IL8NHelper._getstring(category, "S361", "Notes"),
                    HorizontalAlignmentType.Center, false, false, false, tableColumnWidths[4], "");
            // In the second header row only the placeholder under Host uses MergeCellType.None;
            // the four label cells use Previous, as the host cells in the first header row do.
            dummy.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
            name.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Previous);
            state.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Previous);
            os.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Previous);
            note.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Previous);

            vmGuestHeader.Add(dummy);
            vmGuestHeader.Add(name);
            vmGuestHeader.Add(state);
            vmGuestHeader.Add(os);
            vmGuestHeader.Add(note);

            // Header rows go in this order: spanning caption first, then the per-column labels.
            // Both are added with the same arguments.
            ReportModernUtil.AddHeaderRowToTableReportModernization(vmTable, header, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);
            ReportModernUtil.AddHeaderRowToTableReportModernization(vmTable, vmGuestHeader, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);
            // rowIndex is the number of hosts rendered, taken from GetMaxRows using
            // data.onlySummary and the host count. The loop indexes list[i] directly, so this
            // value must not exceed list.Count.
            int rowIndex = ComplianceHelper.GetMaxRows(data.onlySummary, list.Count);
            // rowOffset counts hosts, not table rows, so shading alternates per host. For example,
            // host 0 with three guests gives three unshaded rows, and host 1's rows are all
            // shaded.
            int rowOffset = 0;
            for (int i = 0; i < rowIndex; ++i)
            {
                SqlVMwareServer argument = list[i];
                // A host without guest rows still gets exactly one row, with a placeholder in the
                // Name column.
                if (argument.vmwareGuestRows.Count == 0)
                {

                    Row row = new Row();
                    Cell[] cells = new Cell[5];
                    for (int cellIndex = 0; cellIndex < cells.Length; ++cellIndex)
                    {
                        cells[cellIndex] = new Cell();
                    }
                    // First cell is host
                    cells[0].Add(OfficeWordAPIUtil.CreateParagraph(argument.name,
                        HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    // The version is shown in parentheses as a second paragraph in the host cell
                    // only when it is non-empty; version "X" appears as "(X)".
                    if (argument.version != "")
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + argument.version + ")",
                            HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    }
                    cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Previous);
                    // not vm detected
                    string Name = "No VMs detected";
                    string ram = "";
                    string notes = "";
                    string vms = "";
                    cells[1].Add(OfficeWordAPIUtil.CreateParagraph(Name, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    cells[2].Add(OfficeWordAPIUtil.CreateParagraph(vms, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    cells[3].Add(OfficeWordAPIUtil.CreateParagraph(ram, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    cells[4].Add(OfficeWordAPIUtil.CreateParagraph(notes, HorizontalAlignmentType.Left, false, false, false, "tabletext"));

                    for (int ci = 0; ci < cells.Length; ci++)
                    {
                        // Shades every cell of the row when the host's position is odd, giving
                        // alternating host bands.
                        if (rowOffset % 2 == 1)
                            OfficeWordAPIUtil.SetCellShade(cells[ci]);
                        row.Add(cells[ci]);
                    }
                    // This no-guest row goes in through vmTable.Add, while guest rows below go
                    // through AddRowToTableReportModernization.
                    vmTable.Add(row);
                }
                else
                {
                    //num vms
                    for (int vmIndex = 0; vmIndex < argument.vmwareGuestRows.Count; vmIndex++)
                    {
                        DataRow vm = argument.vmwareGuestRows[vmIndex];
                        Row row = new Row();
                        Cell[] cells = new Cell[5];
                        for (int cellIndex = 0; cellIndex < cells.Length; ++cellIndex)
                        {
                            cells[cellIndex] = new Cell();
                        }
                        // Only the first guest row carries the host name and version. Later rows
                        // of the same host get an empty paragraph in cell 0 with
                        // MergeCellType.None.
                        if (vmIndex == 0)
                        {
                            // First cell is host
                            cells[0].Add(OfficeWordAPIUtil.CreateParagraph(argument.name,
                                HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            if (argument.version != "")
                            {
                                cells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + argument.version + ")",
                                    HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            }
                            cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Previous);
                        }
                        else
                        {
                            OfficeApiUtil.AddEmptyParagraph(cells[0]);
                            cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                        }

                        // Guest fields are read from the DataRow by column name through
                        // GetStringFromDataRow: name, operatingSystem, notes and state.
                        string vmName = SQLiteDatabase.GetStringFromDataRow(vm, "name");
                        string vmOS = SQLiteDatabase.GetStringFromDataRow(vm, "operatingSystem");
                        string notes = SQLiteDatabase.GetStringFromDataRow(vm, "notes");
                        string vmState = SQLiteDatabase.GetStringFromDataRow(vm, "state");
                        cells[1].Add(OfficeWordAPIUtil.CreateParagraph(vmName, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        cells[2].Add(OfficeWordAPIUtil.CreateParagraph(vmState, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        cells[3].Add(OfficeWordAPIUtil.CreateParagraph(vmOS, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        cells[4].Add(OfficeWordAPIUtil.CreateParagraph(notes, HorizontalAlignmentType.Left, false, false, false, "tabletext"));

                        for (int ci = 0; ci < cells.Length; ci++)
                        {
                            if (rowOffset % 2 == 1)
                                OfficeWordAPIUtil.SetCellShade(cells[ci]);
                            row.Add(cells[ci]);
                        }
                        ReportModernUtil.AddRowToTableReportModernization(vmTable, row, 0, OfficeWordAPIUtil.ReportModernizationTableType, 10, 10, false, -1, "");
                    }
                }
                // Advanced once per host, after all of that host's rows, which is what keeps the
                // shading per host rather than per row.
                rowOffset++;
            }
            // Text size is applied once to the finished table after all rows are in, then the
            // table is placed in the document with the PageChunkManager.
            OfficeWordAPIUtil.TableTextSize(vmTable);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, vmTable);
            if (data.onlySummary)
            {
                // Number of hosts left out by the summary cap. For example, 12 hosts with rowIndex
                // 10 gives "2 additional ... with Full Report.", with HasS choosing the suffix
                // from the count.
                int additional = list.Count - rowIndex;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, additional.ToString() + " " +
                    IL8NHelper._getstring(category, "S362", "additional Hyper-V Server") + ComplianceHelper.HasS(additional, Survey.Model.Survey.InFormModule.NA) + " " +
                    IL8NHelper._getstring(category, "S157", "with Full Report."),
                    HorizontalAlignmentType.Left, false, true, false);
            }
        }

        public static void AddMacDatabaseServerSection(ref WordDocument doc, AssessmentData data, PageChunkManager pcm)
        {
            // Start and End traces bracket the whole section, including every table it writes.
            Profiler.Trace("Start");
            Dictionary<string, List<MacDatabase>> macDatabasesByDomain = data.GetMacDatabasesByDomain();
            // Named domains come first, with the heading upper-cased. Keys flagged by
            // IsOtherOrNoDomainKey are skipped here.
            foreach (string domain in macDatabasesByDomain.Keys)
            {
                if (AssessmentData.IsOtherOrNoDomainKey(domain))
                {
                    continue;
                }
                List<MacDatabase> dbs = macDatabasesByDomain[domain];
                AddMacDatabaseTable(ref doc, domain.ToUpper(), dbs, pcm);
            }
            // The "No Domain" bucket is written after all named domains, under a localized heading
            // instead of the raw key.
            if (macDatabasesByDomain.ContainsKey("No Domain"))
            {
                List<MacDatabase> dbs = macDatabasesByDomain["No Domain"];
                AddMacDatabaseTable(ref doc, IL8NHelper._getstring(category, "S342", "No Domain"), dbs, pcm);
            }

            // The notice appears only when the dictionary has no keys at all. A dictionary holding
            // only skipped keys other than "No Domain" produces neither a table nor the notice.
            if (!macDatabasesByDomain.Any())
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S637", "No macOS Database Servers were discovered."),
                    HorizontalAlignmentType.Left, false, true, false);
            }

            Profiler.Trace("End");
        }

        /// <summary>
        /// Same flow as the macOS section: named domains, then "No Domain", then the notice when no
        /// Linux database servers are grouped at all.
        /// </summary>
        public static void AddLinuxDatabaseServerSection(ref WordDocument doc, AssessmentData data, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            Dictionary<string, List<LinuxDatabase>> linuxDatabasesByDomain = data.GetLinuxDatabasesByDomain();
            foreach (string domain in linuxDatabasesByDomain.Keys)
            {
                if (AssessmentData.IsOtherOrNoDomainKey(domain))
                {
                    continue;
                }
                List<LinuxDatabase> dbs = linuxDatabasesByDomain[domain];
                AddLinuxDatabaseTable(ref doc, domain.ToUpper(), dbs, pcm);
            }
            // Lookup uses the literal key "No Domain", while the heading text comes through
            // IL8NHelper.
            if (linuxDatabasesByDomain.ContainsKey("No Domain"))
            {
                List<LinuxDatabase> dbs = linuxDatabasesByDomain["No Domain"];
                AddLinuxDatabaseTable(ref doc, IL8NHelper._getstring(category, "S342", "No Domain"), dbs, pcm);
            }

            if (!linuxDatabasesByDomain.Any())
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S638001", "No Linux Database Servers were discovered."),
                    HorizontalAlignmentType.Left, false, true, false);
            }

            Profiler.Trace("End");
        }


        /// <summary>
        /// Same domain ordering and empty-notice rule as the database sections, applied to Linux
        /// mail servers.
        /// </summary>
        public static void AddLinuxMailServerSection(ref WordDocument doc, AssessmentData data, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            Dictionary<string, List<LinuxMailServer>> linuxMailServersByDomain = data.GetLinuxMailServersByDomain();
            foreach (string domain in linuxMailServersByDomain.Keys)
            {
                if (AssessmentData.IsOtherOrNoDomainKey(domain))
                {
                    continue;
                }
                List<LinuxMailServer> mailServers = linuxMailServersByDomain[domain];
                AddLinuxMailServerTable(ref doc, domain.ToUpper(), mailServers, pcm);
            }
            // The bucket skipped in the loop above is written here, last, so it always follows the
            // named domains.
            if (linuxMailServersByDomain.ContainsKey("No Domain"))
            {
                List<LinuxMailServer> mailServers = linuxMailServersByDomain["No Domain"];
                AddLinuxMailServerTable(ref doc, IL8NHelper._getstring(category, "S342", "No Domain"), mailServers, pcm);
            }

            if (!linuxMailServersByDomain.Any())
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S638007", "No Linux Mail Servers were found."),
                    HorizontalAlignmentType.Left, false, true, false);
            }

            Profiler.Trace("End");
        }

        public static void AddLinuxDatabaseTable(ref WordDocument doc, string domain, List<LinuxDatabase> databases, PageChunkManager pcm)
        {
            // Each domain table starts with a spacer, a Heading 3 with the domain text, and
            // another empty paragraph before the table.
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, domain, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Column widths 15 + 25 + 25 + 35 sum to 100. Each column pairs a localized header
            // with a lambda that turns one LinuxDatabase into cell text, and WithData attaches the
            // rows.
            DataTableBuilder<LinuxDatabase> dbTableBuilder = new DataTableBuilder<LinuxDatabase>()
                .WithColumn(15, IL8NHelper._getstring(category, "S154", "IP Address"), (db) => db.IpAddress, HorizontalAlignmentType.Left)
                .WithColumn(25, IL8NHelper._getstring(category, "S353", "Server Name"), (db) => db.ComputerName, HorizontalAlignmentType.Left)
                .WithColumn(25, IL8NHelper._getstring(category, "S636", "Database Name"), (db) => db.DatabaseName, HorizontalAlignmentType.Left)
                .WithColumn(35, IL8NHelper._getstring(category, "S346", "Version"), (db) => db.Version, HorizontalAlignmentType.Center)
                .WithData(databases);
            // The builder, not a finished Table, is handed over along with pcm, so row creation
            // and any splitting across pages happen in AddTableChunkable.
            OfficeWordAPIUtil.AddTableChunkable(ref doc, dbTableBuilder, pcm);
        }

        public static void AddLinuxMailServerTable(ref WordDocument doc, string domain, List<LinuxMailServer> mailServers, PageChunkManager pcm)
        {
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, domain, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Same width split as the database tables. The fourth column shows IsActive as
            // localized Yes/No text instead of a raw boolean.
            DataTableBuilder<LinuxMailServer> mailServerTableBuilder = new DataTableBuilder<LinuxMailServer>()
                .WithColumn(15, IL8NHelper._getstring(category, "S154", "IP Address"), (mailServer) => mailServer.IpAddress, HorizontalAlignmentType.Left)
                .WithColumn(25, IL8NHelper._getstring(category, "S353", "Server Name"), (mailServer) => mailServer.ComputerName, HorizontalAlignmentType.Left)
                .WithColumn(25, IL8NHelper._getstring(category, "S638011", "Mail Server Name"), (mailServer) => mailServer.MailServerName, HorizontalAlignmentType.Left)
                .WithColumn(35, IL8NHelper._getstring(category, "S638008", "Is Active"), (mailServer) => GetYesNoStringFromBoolean(mailServer.IsActive), HorizontalAlignmentType.Center)
                .WithData(mailServers);
            OfficeWordAPIUtil.AddTableChunkable(ref doc, mailServerTableBuilder, pcm);
        }

        /// <summary>
        /// Maps a boolean to localized "Yes" or "No" text, so report cells never show true or
        /// false.
        /// </summary>
        public static string GetYesNoStringFromBoolean(bool isTrue)
        {
            if (isTrue)
            {
                return IL8NHelper._getstring(category, "S638009", "Yes");
            }
            else
            {
                return IL8NHelper._getstring(category, "S638010", "No");
            }
        }

        public static void AddMacDatabaseTable(ref WordDocument doc, string domain, List<MacDatabase> databases, PageChunkManager pcm)
        {
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, domain, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Differs from the Linux database table only in the element type and in reading the
            // database name from Name rather than DatabaseName.
            DataTableBuilder<MacDatabase> dbTableBuilder = new DataTableBuilder<MacDatabase>()
                .WithColumn(15, IL8NHelper._getstring(category, "S154", "IP Address"), (db) => db.IpAddress, HorizontalAlignmentType.Left)
                .WithColumn(25, IL8NHelper._getstring(category, "S353", "Server Name"), (db) => db.ComputerName, HorizontalAlignmentType.Left)
                .WithColumn(25, IL8NHelper._getstring(category, "S636", "Database Name"), (db) => db.Name, HorizontalAlignmentType.Left)
                .WithColumn(35, IL8NHelper._getstring(category, "S346", "Version"), (db) => db.Version, HorizontalAlignmentType.Center)
                .WithData(databases);
            OfficeWordAPIUtil.AddTableChunkable(ref doc, dbTableBuilder, pcm);
        }

        /// <summary>
        /// Builds a numbering prefix such as "3.2 - ". Optional parts left at -1 (or any negative
        /// value) are omitted.
        /// </summary>
        public static string NumDots(int count, int count2 = -1, int count3 = -1)
        {
            string ans = count.ToString() ?? "";
            // Each optional part is checked on its own, so NumDots(1, -1, 4) yields "1.4 - "
            // rather than leaving a gap.
            if (count2 > -1)
            {
                ans = ans + "." + count2.ToString();
            }
            if (count3 > -1)
            {
                ans = ans + "." + count3.ToString();
            }
            // The trailing " - " is always appended, so NumDots(5) returns "5 - ".
            ans = ans + " - ";
            return ans;
        }

    }
}
