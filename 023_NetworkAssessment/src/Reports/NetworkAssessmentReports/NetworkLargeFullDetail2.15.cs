/*
 * Builds the security-and-backup and listening-ports parts of a Word assessment report.
 * AddSecurityAndBackupSection hands the whole security section to NetworkLargeFullDetail.
 * AddSecurityAndBackupTable writes one domain's computers as one or more tables. Each table starts
 * with a two-row repeating header and gives each computer one or more rows for its anti-virus,
 * anti-spyware, firewall and backup entries. It reads no more list entries than a
 * summary-dependent limit and starts a new table every SPLIT_TABLE_AT_ROW_COUNT written computers.
 * AddListeningPortsSection groups listening ports by domain, writes named domains first and the
 * no-domain group last through AddListeningPortsTable, and adds a notice when no named domain
 * produced a table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export.Visio;
using MindFusion.Charting.WinForms;
using MindFusion.Charting;
using MindFusion.Charting.Volatile;
using MindFusion.Charting.Data;
using System.Data.Common;
using System.Data.SQLite;
using MindFusion.Charting.Axes;
using MindFusion.Charting.LabelPresenters;
using MindFusion.Charting.Labeling;
using MindFusion.Drawing;
using MindFusion.Charting.Simple;
using MindFusion.Charting.CustomMarkers;
using Ionic.Zip;
using NetworkAssessment.IL8N;
using Newtonsoft.Json;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// Network Large - Full Detail
    /// </summary>
    public partial class NetworkLargeFullDetail2
    {
        public static List<Table> AddSecurityAndBackupSection(ref WordDocument assessmentDoc, AssessmentData data, Survey.Model.Survey inactiveComputerIdentificationWorksheet,
            bool isHipaa, string[] savedServices, PageChunkManager pcm, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            // The section is built entirely by NetworkLargeFullDetail.AddSecurityAndBackupSection;
            // this overload passes every argument through unchanged, including the
            // NetworkLargeFullDetail2Variables object, and returns that method's list of tables.
            return NetworkLargeFullDetail.AddSecurityAndBackupSection(ref assessmentDoc, data, inactiveComputerIdentificationWorksheet, isHipaa, savedServices, pcm, networkLargeFullDetail2Variables);
        }

        /// <summary>
        /// Creates the security and backup information for the assessment document.
        /// </summary>
        /// <param name="assessmentDoc"></param>
        /// <param name="data"></param>
        /// <param name="domainName"></param>
        /// <param name="computerDict"></param>
        /// <returns></returns>
        public static Table AddSecurityAndBackupTable(ref WordDocument assessmentDoc, AssessmentData data, string domainName,
            SortedDictionary<string, Computer> computerDict, bool firstTable, List<int> decommissionedComputerIds, bool isHipaa, string[] savedServices, PageChunkManager pcm)
        {
            // add blank before each table
            if (firstTable == false)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // Every call writes a blank line, the domain name as Heading 2 and another blank line,
            // even when computerDict is empty; calls with firstTable false add one extra blank
            // line first to separate this domain from the previous table.
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);


            // convert computer dict to a list, so we can split across multiple tables
            List<KeyValuePair<string, Computer>> computerList = computerDict.ToList();

            // Institute row count
            int maxRows;
            // maxRows caps how many list entries this call reads in total across all of its
            // tables, based on data.onlySummary and the computer count; decommissioned computers
            // also use up this budget even though they produce no row.
            maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, computerList.Count);


            // count of total rows processed
            int totalRowCount = 0;
            // Stays null when the outer loop never runs (empty computerDict or maxRows below 1),
            // so callers can receive null; otherwise it ends up holding the last table built.
            Table table = null;


            // Each pass builds one new table with its own header rows and fills it until
            // SPLIT_TABLE_AT_ROW_COUNT computers are written, the list runs out or maxRows is
            // reached; the next pass continues from where totalRowCount stopped.
            while (totalRowCount < computerList.Count)
            {
                // break out if we reach max rows
                if (totalRowCount + 1 > maxRows)
                {
                    // exit the loop
                    break;
                }
                // add the table
                table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType,
                    10, 10);

                // create the head row
                Row headRow = new Row();

                // Computer Name
                Cell computerNameCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S162", "Computer Name"), HorizontalAlignmentType.Justified,
                    true, false, false, 18, "center");
                // The header covers 11 grid columns: computer name (1), anti-virus (3),
                // anti-spyware (3), firewall (2) and backup (2), matching the 11 sub-row cells and
                // the 11 cells of every data row; changing a GridSpan means changing those cell
                // counts too.
                computerNameCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

               // cells to combine together
                Cell secCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S390", "Anti-virus"), HorizontalAlignmentType.Left,
                    true, false, false, 24, "center");
                secCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                // Spans the three anti-virus sub-columns n1 to n3 (Name, On, Current).
                secCell.GridSpan = 3;
                Cell spyCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S391", "Anti-spyware"), HorizontalAlignmentType.Left,
                    true, false, false, 24, "center");
                spyCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                // Spans the three anti-spyware sub-columns n4 to n6.
                spyCell.GridSpan = 3;
                Cell fwCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S392", "Firewall"), HorizontalAlignmentType.Left,
                    true, false, false, 14, "center");
                fwCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                // Firewall spans only n7 and n8 (Name, On); firewall data rows carry no up-to-date
                // mark.
                fwCell.GridSpan = 2;
                Cell bkCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S393", "Backup"), HorizontalAlignmentType.Left,
                    true, false, false, 20, "center");
                bkCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                // Backup spans n9 and n10, which data rows fill with the entry name and its
                // IsEnabled mark.
                bkCell.GridSpan = 2;

                headRow.Add(computerNameCell);
              
               
                headRow.Add(secCell);
                headRow.Add(spyCell);
                headRow.Add(fwCell);
                headRow.Add(bkCell);

                // secondary row
                Row subRow = new Row();

                // n0 sits under the Computer Name heading and stays empty so the sub-row still has
                // one cell per grid column.
                Cell n0 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left,
                    true, false, false, 18, "");
                n0.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);

                Cell n1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S359", "Name"), HorizontalAlignmentType.Justified,
                    false, false, false, 10, "");
                n1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                Cell n2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S394", "On"), HorizontalAlignmentType.Left,
                    false, false, false, 5, "");
                n2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                Cell n3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S395", "Current"), HorizontalAlignmentType.Left,
                    false, false, false, 9, "");
                n3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);


                Cell n4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S359", "Name"), HorizontalAlignmentType.Justified,
                    false, false, false, 10, "");
                n4.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                Cell n5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S394", "On"), HorizontalAlignmentType.Left,
                    false, false, false, 5, "");
                n5.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                Cell n6 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S395", "Current"), HorizontalAlignmentType.Left,
                    false, false, false, 9, "");
                n6.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);


                Cell n7 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S359", "Name"), HorizontalAlignmentType.Justified,
                    false, false, false, 10, "");
                n7.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                Cell n8 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S394", "On"), HorizontalAlignmentType.Left,
                    false, false, false, 5, "");
                n5.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);


                Cell n9 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S359", "Name"), HorizontalAlignmentType.Justified,
                    false, false, false, 10, "");
                n7.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                Cell n10 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S395", "Current"), HorizontalAlignmentType.Left,
                    false, false, false, 10, "");
                n6.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                // This add order fixes the column layout that the cardCells indexes below depend
                // on: 0 computer name, 1 to 3 anti-virus, 4 to 6 anti-spyware, 7 and 8 firewall, 9
                // and 10 backup.
                subRow.Add(n0);
                subRow.Add(n1);
                subRow.Add(n2);
                subRow.Add(n3);
                subRow.Add(n4);
                subRow.Add(n5);
                subRow.Add(n6);
                subRow.Add(n7);
                subRow.Add(n8);
                subRow.Add(n9);
                subRow.Add(n10);

                // repeat header
                ReportModernUtil.AddHeaderRowToTableReportModernization(table, headRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10,10, true);
                // Both rows go in as header rows in this order, so the category headings sit above
                // their sub-headings.
                ReportModernUtil.AddHeaderRowToTableReportModernization(table, subRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10,10, true);

                // Marking both rows as repeating heading rows makes Word show the full two-row
                // header again on each page the table continues onto.
                OfficeWordAPIUtil.AddTableHeadingRowRepeat(headRow);
                OfficeWordAPIUtil.AddTableHeadingRowRepeat(subRow);

                // files already includes, now just keep track of current table
                int processedRowsInTable = 1;
                // Counts computers actually written into this table; decommissioned computers are
                // skipped without incrementing it, so they do not bring the table split closer.
                int processedComputersInTable = 0;

                // A table is closed after SPLIT_TABLE_AT_ROW_COUNT written computers, not Word
                // rows, so computers with several entries make a table longer than that count.
                while (totalRowCount < computerList.Count &&
                    processedComputersInTable < SPLIT_TABLE_AT_ROW_COUNT)
                {

                    // break out if we reach max rows
                    if (totalRowCount + 1 > maxRows)
                    {
                        // exit the loop
                        break;
                    }

                    // totalRowCount moves forward before the decommission check, so a skipped
                    // computer is still consumed, counts toward maxRows and is not part of the
                    // remainder printed in summary mode.
                    KeyValuePair<string, Computer> kp = computerList[totalRowCount];
                    totalRowCount++;

                    string computerName = kp.Key;
                    int computerId = kp.Value.Id;
                    // A null decommissionedComputerIds list means no computer is excluded.
                    if (decommissionedComputerIds != null && decommissionedComputerIds.Contains(computerId))
                    {
                        // this computer is decommissioned - DO NOT include it in any compliance area.
                    }
                    else
                    {
                        // description for anti virus and firewalls  
                        List<SecurityCenter> av = new List<SecurityCenter>();
                        List<SecurityCenter> spy = new List<SecurityCenter>();
                        List<SecurityCenter> fw = new List<SecurityCenter>();
                        List<SecurityCenter> ot = new List<SecurityCenter>();
                        // Fills the four lists for this computer using savedServices; av, spy, fw
                        // and ot feed the anti-virus, anti-spyware, firewall and backup columns
                        // respectively.
                        data.GetEndpointSoftware(computerId, ref av, ref spy, ref fw, ref ot, savedServices);

                        // The computer gets one Word row per entry of its longest list, and at
                        // least one so its name always appears. Example: 2 anti-virus, 1
                        // anti-spyware, 0 firewall and 3 backup entries give 3 rows; row 0 holds
                        // the first entry of each list, row 2 only the third backup entry.
                        int maxRowsNeeded = Math.Max(spy.Count, av.Count);
                        maxRowsNeeded = Math.Max(maxRowsNeeded, fw.Count);
                        maxRowsNeeded = Math.Max(maxRowsNeeded, ot.Count);
                        maxRowsNeeded = Math.Max(maxRowsNeeded, 1);


                        // After the Math.Max with 1 above, maxRowsNeeded is always at least 1, so
                        // this increments once per written computer.
                        if (maxRowsNeeded > 0)
                            processedRowsInTable++;


                        // noneString and noneColor decide what an empty category shows in the
                        // computer's first row; they stay empty text in the normal table colour
                        // unless the computer's wmiWorks value is true.
                        string noneString = "";
                        string noneColor = "tabletext";
                        string wmiWorks = "";

                        // Reads the wmiWorks column of this computer's row; the ToLower comparison
                        // accepts any casing of "true", and any other value leaves empty
                        // categories blank instead of showing None.
                        data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + computerId, ref wmiWorks);
                        if (wmiWorks.ToLower() == "true")
                        {
                            // let the user know that they identified no security software, but we may have not been able to check for it
                            noneString = IL8NHelper._getstring("Full Detail Report", "S94", "None");
                            // HIPAA reports show None in the normal table colour instead of red.
                            if (!isHipaa)
                                noneColor = "red";
                        }


                        // Each pass builds one Word row for this computer from entry j of each of
                        // the four lists.
                        for (int j = 0; j < maxRowsNeeded; j++)
                        {
                            Row cardRow = new Row();

                            // create cells
                            Cell[] cardCells = new Cell[11];

                            // All 11 cells are created and put in the row before any content is
                            // set, so every row matches the header grid even when a category has
                            // nothing at this index.
                            for (int i = 0; i < cardCells.Length; i++)
                                cardCells[i] = new Cell();


                            for (int i = 0; i < cardCells.Length; i++)
                                cardRow.Add(cardCells[i]);

                            // The row is appended to the table first; its cells receive their
                            // paragraphs in the steps below.
                            ReportModernUtil.AddRowToTableReportModernization(table, cardRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);
                            SecurityCenter avrec = null;
                            SecurityCenter spyrec = null;
                            SecurityCenter fwrec = null;
                            SecurityCenter otherec = null;

                            //
                            // ADD ROW DETAILS
                            //
                            try
                            {
                                // Indexing past the end of a shorter list throws, and the empty
                                // catch leaves the record null; a null record is rendered as None
                                // in the first row or as blank cells in later rows.
                                avrec = av[j];
                            }
                            catch
                            { }
                            try
                            {
                                spyrec = spy[j];
                            }
                            catch
                            { }
                            try
                            {
                                fwrec = fw[j];
                            }
                            catch
                            { }
                            try
                            {
                                otherec = ot[j];
                            }
                            catch
                            { }

                            // take the name off and only list it for the first row.
                            if (j == 0)
                            {
                                // Only the computer's first row carries its name.
                                cardCells[0].Add(OfficeWordAPIUtil.CreateParagraph(computerName, HorizontalAlignmentType.Justified, false, false, false, "tabletext"));
                            }
                            else
                            {
                                cardCells[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false, "tabletext"));
                                // Continuation rows put an empty paragraph in the name column and
                                // set its vertical merge to None.
                                cardCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                            }
                            // Fresh logo objects are created for each row; a name run gets the
                            // Security Center logo when the record's from field is "sc" and the
                            // installed-services logo otherwise.
                            DrawingObject securitycenter = OfficeWordAPIUtil.SecurityCenter_LogoDrawingObject();
                            DrawingObject installedservices = OfficeWordAPIUtil.InstalledServices_LogoDrawingObject();

                            if (avrec == null)
                            {
                                // In the first row a missing anti-virus entry shows noneString in
                                // noneColor with the On and Current cells empty; later rows leave
                                // all three cells empty with merge type None.
                                if (j == 0)
                                {
                                    Run n = OfficeWordAPIUtil.CreateRunColor(noneString, false, false, false, noneColor);
                                    Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
                                    p.Add(n);
                                    cardCells[1].Add(p);
                                    cardCells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false));
                                    cardCells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false));
                                }
                                else
                                {
                                    cardCells[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false));
                                    cardCells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false));
                                    cardCells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false));
                                    cardCells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                                    cardCells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                                    cardCells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                                }
                            }
                            else
                            {
                                bool isbsa = false;
                                Run avName = new Run();
                                // Records not from "sc" are flagged isbsa, and for them the
                                // Current column shows N/A instead of an UpToDate mark.
                                if (avrec.from != "sc")
                                {
                                    avName.Add(installedservices);
                                    isbsa = true;
                                }
                                else
                                {
                                    avName.Add(securitycenter);
                                }
                                // A leading space separates the logo from the product name within
                                // the same run.
                                avName.AddText(" " + avrec.Name);
                                Paragraph avp = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false, "tabletext");
                                avp.Add(avName);
                                OfficeWordAPIUtil.SetParagraphTextColor(avp, "tabletext");
                                cardCells[1].Add(avp);
                                // GetMark turns IsEnabled into the content of the On column.
                                cardCells[2].Add(OfficeWordAPIUtil.GetMark(avrec.IsEnabled));
                                if (isbsa)
                                    cardCells[3].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S492", "N/A"), HorizontalAlignmentType.Left, false, false, false));
                                else
                                    cardCells[3].Add(OfficeWordAPIUtil.GetMark(avrec.UpToDate));
                            }
                            // Anti-spyware cells 4 to 6 follow the same rules as the anti-virus
                            // cells, using spyrec.
                            if (spyrec == null)
                            {
                                if (j == 0)
                                {
                                    Run n = OfficeWordAPIUtil.CreateRunColor(noneString, false, false, false, noneColor);
                                    Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
                                    p.Add(n);
                                    cardCells[4].Add(p);
                                    cardCells[5].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false));
                                    cardCells[6].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false));
                                }
                                else
                                {
                                    cardCells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false));
                                    cardCells[5].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false));
                                    cardCells[6].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false));
                                    cardCells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                                    cardCells[5].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                                    cardCells[6].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                                }
                            }
                            else
                            {
                                bool isbsa = false;
                                Run spyName = new Run();
                                if (spyrec.from != "sc")
                                {
                                    spyName.Add(installedservices);
                                    isbsa = true;
                                }
                                else
                                {
                                    spyName.Add(securitycenter);
                                }
                                spyName.AddText(" " + spyrec.Name);
                                Paragraph spyp = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false, "tabletext");
                                spyp.Add(spyName);
                                OfficeWordAPIUtil.SetParagraphTextColor(spyp, "tabletext");
                                cardCells[4].Add(spyp);
                                cardCells[5].Add(OfficeWordAPIUtil.GetMark(spyrec.IsEnabled));
                                if (isbsa)
                                    cardCells[6].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S492", "N/A"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                                else
                                    cardCells[6].Add(OfficeWordAPIUtil.GetMark(spyrec.UpToDate));
                            }

                            //
                            // Firewalls
                            //
                            if (fwrec == null)
                            {
                                // Firewall entries fill only cells 7 and 8 (name and IsEnabled),
                                // so there is no N/A or UpToDate handling here.
                                if (j == 0)
                                {
                                    Run n = OfficeWordAPIUtil.CreateRunColor(noneString, false, false, false, noneColor);
                                    Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
                                    p.Add(n);
                                    cardCells[7].Add(p);
                                    cardCells[8].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false, "tabletext"));
                                }
                                else
                                {
                                    cardCells[7].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false));
                                    cardCells[8].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false));
                                    cardCells[7].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                                    cardCells[8].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                                }
                            }
                            else
                            {
                                Run fwname = new Run();
                                if (fwrec.from != "sc")
                                {
                                    fwname.Add(installedservices);
                                }
                                else
                                {
                                    fwname.Add(securitycenter);
                                }
                                fwname.AddText(" " + fwrec.Name);
                                Paragraph fwp = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
                                fwp.Add(fwname);
                                OfficeWordAPIUtil.SetParagraphTextColor(fwp, "tabletext");
                                cardCells[7].Add(fwp);
                                cardCells[8].Add(OfficeWordAPIUtil.GetMark(fwrec.IsEnabled));
                            }

                            //
                            // Backup Services
                            //
                            if (otherec == null)
                            {
                                // Backup entries come from the ot list; a missing one follows the
                                // same first-row None and later-row blank rules as the other
                                // categories.
                                if (j == 0)
                                {
                                    Run n = OfficeWordAPIUtil.CreateRunColor(noneString, false, false, false, noneColor);
                                    Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false, "tabletext");
                                    p.Add(n);
                                    cardCells[9].Add(p);
                                    cardCells[10].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false, "tabletext"));
                                }
                                else
                                {
                                    cardCells[9].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false));
                                    cardCells[10].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false));
                                    cardCells[9].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                                    cardCells[10].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                                }
                            }
                            else
                            {
                                Run otherName = new Run();
                                if (otherec.from != "sc")
                                {
                                    otherName.Add(installedservices);
                                }
                                else
                                {
                                    otherName.Add(securitycenter);
                                }
                                otherName.AddText(" " + otherec.Name);
                                Paragraph otherp = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false, "tabletext");
                                otherp.Add(otherName);
                                OfficeWordAPIUtil.SetParagraphTextColor(otherp, "tabletext");
                                cardCells[9].Add(otherp);
                                // Column 10 receives the backup entry's IsEnabled mark.
                                cardCells[10].Add(OfficeWordAPIUtil.GetMark(otherec.IsEnabled));
                            }
                            
                            string so = kp.Value.BestLastLogin;
                            // The last-login time comes from AssessmentData.GetBestDateTime, given
                            // LastLogin, LastLoginTimestamp and BestLastLogin, the last passed by
                            // ref.
                            DateTime dt = AssessmentData.GetBestDateTime(kp.Value.LastLogin, kp.Value.LastLoginTimestamp, ref so);
                            // Any exception in the comparison, such as AddDays overflowing near
                            // DateTime.MaxValue, is swallowed and the row keeps its normal colour.
                            try
                            {
                                DateTime now =data.runDate;
                                // Rows for a computer whose last login is more than 30 days before
                                // the assessment run date get the disabled colour; for example, a
                                // login 45 days before runDate greys the row and one 20 days
                                // before does not. The check runs for every row of the computer,
                                // so all its rows change together.
                                if (now > dt.AddDays(30))
                                    OfficeWordAPIUtil.SetRowTextColor (cardRow, "disabled" );
                            }
                            catch
                            {
                            }

                            

                            // With the alternating-rows table type, or when modernization is off,
                            // ApplyTableStyle runs after every data row rather than once per
                            // table.
                            if (OfficeWordAPIUtil.ReportModernizationTableType == "header color alternating rows"
                                || OfficeWordAPIUtil.ReportModernizationEnabled == false)
                            {
                                OfficeWordAPIUtil.ApplyTableStyle(table, 2, false, 0);
                            }
                        }
                        // Counted once per written computer, after all of its rows, toward the
                        // SPLIT_TABLE_AT_ROW_COUNT limit.
                        processedComputersInTable++;
                    }
                }

                // Once its computers are written, the table gets its text size and is handed to
                // the document through pcm; each pass of the outer loop adds its own table this
                // way.
                OfficeWordAPIUtil.TableTextSize(table);
                OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref assessmentDoc, pcm, table, 40);
            }

            // In summary mode the entries not read because of maxRows are reported as a count; for
            // example, 120 computers with a maxRows of 50 print 70 additional entries, and 0 is
            // printed when every computer fit.
            if (data.onlySummary)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, (computerList.Count - totalRowCount) + " " +
                        IL8NHelper._getstring("Full Detail Report", "S396", "additional Security Center entries with Full Report."),
                    HorizontalAlignmentType.Justified, false, true, false);
            }

            // Only the last table built is returned, or null when none was built.
            return table;
        }

        /// <summary>
        /// Adds the listening ports section to the assessment document.
        /// </summary>
        /// <param name="assessmentDoc"></param>
        /// <param name="data"></param>
        /// <param name="pcm"></param>
        /// <param name="networkLargeFullDetail2Variables"></param>
        public static void AddListeningPortsSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm, 
            NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            // actually add the content
            bool isFirstTable = true;
            // GetAllListeningPorts groups scan records by domain name; the "No Domain" key is
            // skipped in the loop so that group is written after all named domains.
            Dictionary<string, List<SqlScanRecord>> listen = data.GetAllListeningPorts();

            foreach (KeyValuePair<string, List<SqlScanRecord>> kvp in listen)
            {
                string domainName = kvp.Key;

                if (domainName == "No Domain")
                {
                    continue;
                }

                // Named domains are written in the dictionary's enumeration order with upper-cased
                // headings, and only the first gets isFirstTable set to true.
                AddListeningPortsTable(ref assessmentDoc, data, domainName.ToUpper(), kvp.Value, isFirstTable, pcm);
                isFirstTable = false;
            }
            // ones with no domain at the end
            if (listen.ContainsKey("No Domain"))
                AddListeningPortsTable(ref assessmentDoc, data, GetOtherOrNoDomainString(GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), listen["No Domain"], isFirstTable, pcm);

            // isFirstTable is cleared only by named-domain tables, so the no-ports notice is added
            // whenever no named domain had entries; otherwise a profiler trace marks the end of
            // the section.
            if (isFirstTable)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                    IL8NHelper._getstring("Full Detail Report", "S397", "No listening ports were discovered."),
                    HorizontalAlignmentType.Justified, false, true, false);
            } else
                Profiler.Trace("End");
        }
    }
}
