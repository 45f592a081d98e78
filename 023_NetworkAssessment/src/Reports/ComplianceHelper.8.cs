/*
 * Builds one Word table that lists, for each computer in a domain, its antivirus and antispyware
 * products with enabled and up-to-date marks, and appends the table to the report body. Header
 * labels come from one of two localized string sections, chosen by the compliance module. A
 * heading and two header rows are written first. Then, for each computer, endpoint software is
 * read from the assessment data and emitted as one or more rows, with the computer name merged
 * vertically across them. Rows for computers whose last logon is more than 30 days before the run
 * date are greyed out, and the finished, styled table is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

using NetworkAssessment.IL8N;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Reports
{
    public partial class ComplianceHelper
    {
        /// <summary>
        /// list maps computer names to database IDs, and the SortedDictionary yields them in key
        /// order, so rows appear sorted by computer name; firstTable only decides whether a spacer
        /// paragraph precedes the heading, and savedServices is passed straight through to
        /// GetEndpointSoftware.
        /// </summary>
        public static Table AddAvAndAsTable(WordDocument assessmentDoc, AssessmentData data, string domainName, SortedDictionary<string, int> list, bool firstTable, NetworkAssessment.Survey.Model.Survey.InFormModule module, string[] savedServices)
        {

            // These Section5_1 labels serve every module except GDPR; the PCI branch below repeats
            // the same section and keys, so PCI and the default produce identical text.
            string section = "Section5_1";

            string sDomain = IL8NHelper._getstring(section, "S19", "Domain");
            string sComputerName = IL8NHelper._getstring(section, "S13", "Computer Name");
            string sAntivirus = IL8NHelper._getstring(section, "S14", "Antivirus");
            string sAntispyware = IL8NHelper._getstring(section, "S15", "Antispyware");
            string sName = IL8NHelper._getstring(section, "S16", "Name");
            string sOn = IL8NHelper._getstring(section, "S17", "On");
            string sCurrent = IL8NHelper._getstring(section, "S18", "Current");
            string sNone = IL8NHelper._getstring(section, "S22", "None");

            if (module == NetworkAssessment.Survey.Model.Survey.InFormModule.PCI)
            {
                section = "Section5_1";
                sDomain = IL8NHelper._getstring(section, "S19", "Domain");
                sComputerName = IL8NHelper._getstring(section, "S13", "Computer Name");
                sAntivirus = IL8NHelper._getstring(section, "S14", "Antivirus");
                sAntispyware = IL8NHelper._getstring(section, "S15", "Antispyware");
                sName = IL8NHelper._getstring(section, "S16", "Name");
                sOn = IL8NHelper._getstring(section, "S17", "On");
                sCurrent = IL8NHelper._getstring(section, "S18", "Current");
                sNone = IL8NHelper._getstring(section, "S22", "None");
            }
            else if (module == NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR)
            {
                // GDPR reads the same eight labels from its own section under a different key set.
                section = "GDPR Evidence Of Compliance";
                sDomain = IL8NHelper._getstring(section, "S291", "Domain");
                sComputerName = IL8NHelper._getstring(section, "S151", "Computer Name");
                sAntivirus = IL8NHelper._getstring(section, "S152", "Antivirus");
                sAntispyware = IL8NHelper._getstring(section, "S153", "Antispyware");
                sName = IL8NHelper._getstring(section, "S154", "Name");
                sOn = IL8NHelper._getstring(section, "S155", "On");
                sCurrent = IL8NHelper._getstring(section, "S156", "Current");
                sNone = IL8NHelper._getstring(section, "S157", "None");
            }

            // Only tables after the first get a blank paragraph, so consecutive domain tables are
            // separated without a gap before the first one.
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            Table table = OfficeWordAPIUtil.BasicTable();

            // These four thick borders use the white text colour and are shared by several header
            // cells to draw the divisions between the antivirus and antispyware groups.
            BottomBorder border1 = new BottomBorder();
            border1.Style = StandardBorderStyle.Thick;
            border1.Color = OfficeWordAPIUtil.WhiteTextColor;

            LeftBorder border2 = new LeftBorder();
            border2.Style = StandardBorderStyle.Thick;
            border2.Color = OfficeWordAPIUtil.WhiteTextColor;

            RightBorder border3 = new RightBorder();
            border3.Style = StandardBorderStyle.Thick;
            border3.Color = OfficeWordAPIUtil.WhiteTextColor;

            TopBorder border4 = new TopBorder();
            border4.Style = StandardBorderStyle.Thick;
            border4.Color = OfficeWordAPIUtil.WhiteTextColor;

            // Header row one has three cells spanning 1 + 3 + 3 = 7 grid columns. The
            // computer-name cell starts a vertical merge that row two's first cell continues, so
            // that label covers both header rows.
            Row row = new Row();
            Cell mergeCell = new Cell();
            mergeCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            Cell mergeCell2 = new Cell();
            mergeCell2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            // A span of 3 matches the Name, On and Current sub-columns under each product group in
            // row two.
            mergeCell2.GridSpan = 3;
            Cell mergeCell3 = new Cell();
            mergeCell3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            mergeCell3.GridSpan = 3;
            mergeCell.Add(OfficeWordAPIUtil.CreateParagraph(sComputerName, HorizontalAlignmentType.Center, true, false, false));
            mergeCell.VerticalAlignment = VerticalAlignmentType.Bottom;
            mergeCell2.Add(OfficeWordAPIUtil.CreateParagraph(sAntivirus, HorizontalAlignmentType.Left, true, false, false));
            mergeCell3.Add(OfficeWordAPIUtil.CreateParagraph(sAntispyware, HorizontalAlignmentType.Left, true, false, false));
            row.Add(mergeCell);
            row.Add(mergeCell2);
            row.Add(mergeCell3);

            Row row2 = new Row();

            // Continues the merge from the Computer Name cell above, so it gets an empty paragraph
            // instead of its own label. The seven widths here and below are 26, 23, 5, 9, 23, 5
            // and 9, which sum to 100.
            Cell AVcContent = new Cell();
            AVcContent.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            AVcContent.Width = new Width(TableWidthUnit.Autofit, 26);
            AVcContent.VerticalAlignment = VerticalAlignmentType.Center;

            Cell AVcName = new Cell();
            AVcName.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            AVcName.Width = new Width(TableWidthUnit.Autofit, 23);
            AVcName.VerticalAlignment = VerticalAlignmentType.Center;

            Cell AVcInstalled = new Cell();
            AVcInstalled.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            AVcInstalled.Width = new Width(TableWidthUnit.Autofit, 5);
            AVcInstalled.VerticalAlignment = VerticalAlignmentType.Center;

            Cell AVcCurrent = new Cell();
            AVcCurrent.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            AVcCurrent.Width = new Width(TableWidthUnit.Autofit, 9);
            AVcCurrent.VerticalAlignment = VerticalAlignmentType.Center;

            Cell ACcName = new Cell();
            ACcName.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            ACcName.Width = new Width(TableWidthUnit.Autofit, 23);
            ACcName.VerticalAlignment = VerticalAlignmentType.Center;

            Cell ACcInstalled = new Cell();
            ACcInstalled.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            ACcInstalled.Width = new Width(TableWidthUnit.Autofit, 5);
            ACcInstalled.VerticalAlignment = VerticalAlignmentType.Center;

            Cell ACcCurrent = new Cell();
            ACcCurrent.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            ACcCurrent.Width = new Width(TableWidthUnit.Autofit, 9);
            ACcCurrent.VerticalAlignment = VerticalAlignmentType.Center;

            AVcContent.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
            AVcName.Add(OfficeWordAPIUtil.CreateParagraph(sName, HorizontalAlignmentType.Center, false, false, false));
            AVcInstalled.Add(OfficeWordAPIUtil.CreateParagraph(sOn, HorizontalAlignmentType.Center, false, false, false));
            AVcCurrent.Add(OfficeWordAPIUtil.CreateParagraph(sCurrent, HorizontalAlignmentType.Center, false, false, false));
            ACcName.Add(OfficeWordAPIUtil.CreateParagraph(sName, HorizontalAlignmentType.Center, false, false, false));
            ACcInstalled.Add(OfficeWordAPIUtil.CreateParagraph(sOn, HorizontalAlignmentType.Center, false, false, false));
            ACcCurrent.Add(OfficeWordAPIUtil.CreateParagraph(sCurrent, HorizontalAlignmentType.Center, false, false, false));
            row2.Add(AVcContent);
            row2.Add(AVcName);
            row2.Add(AVcInstalled);
            row2.Add(AVcCurrent);
            row2.Add(ACcName);
            row2.Add(ACcInstalled);
            row2.Add(ACcCurrent);

            // Both rows go in as header rows before any data row is added. Data rows are added
            // with the separate AddRowToTable helper.
            OfficeWordAPIUtil.AddHeaderRowToTable(table, row, 0);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, row2, 0);


            // The white borders mark the bottom of each group header and the edge between the two
            // groups. In row two they mark the top of the sub-headers and the right edge of each
            // Current column.
            mergeCell2.BottomBorder = border1;
            mergeCell2.RightBorder = border3;

            mergeCell3.BottomBorder = border1;
            mergeCell3.LeftBorder = border2;

            AVcContent.TopBorder = border4;
            AVcInstalled.TopBorder = border4;
            AVcCurrent.TopBorder = border4;
            AVcCurrent.RightBorder = border3;

            ACcName.TopBorder = border4;
            ACcInstalled.TopBorder = border4;
            ACcCurrent.TopBorder = border4;
            ACcCurrent.RightBorder = border3;

            // Each computer is handled independently and contributes at least one data row.
            foreach (KeyValuePair<string, int> entry in list)
            {
                string computerName = entry.Key;
                int computerID = entry.Value;

                // Get the AV and AS from the computer
                List<SecurityCenter> antivirus = new List<SecurityCenter>();
                List<SecurityCenter> antispyware = new List<SecurityCenter>();
                List<SecurityCenter> firewall = new List<SecurityCenter>();
                List<SecurityCenter> patch = new List<SecurityCenter>();

                // All four lists are filled, but only antivirus and antispyware are printed.
                // Firewall and patch counts only affect how many rows the computer gets.
                data.GetEndpointSoftware(computerID, ref antivirus, ref antispyware, ref firewall, ref patch, savedServices);

                // The row count is the longest of the four lists, with a floor of 1. For example,
                // 2 antivirus, 1 antispyware, 3 firewall and 0 patch entries give 3 rows. Row 0
                // shows both products, row 1 shows the second antivirus, and row 2 shows only
                // merge continuations.
                int max = Math.Max(antispyware.Count, antivirus.Count);
                max = Math.Max(max, firewall.Count);
                max = Math.Max(max, patch.Count);
                max = Math.Max(max, 1);

                // A missing product shows blank text by default. When the computer's wmiWorks
                // value equals "true" (case-insensitive), it shows the localized None label
                // instead. So None in red with false marks means software was queried and nothing
                // was found, and a blank cell means it was not.
                string noWMI = "";
                string noWMIColor = "red";
                string noWMIValue = "";
                // The integer ID is concatenated into the filter text. An absent value leaves
                // noWMIValue empty, which falls into the blank case.
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + computerID.ToString(), ref noWMIValue);
                bool noWMIBold = false;
                if (noWMIValue.ToLower() == "true")
                {
                    noWMI = sNone;
                    noWMIColor = "";
                    noWMIBold = false;
                }

                for (int i = 0; i < max; i++)
                {
                    Row nRow = new Row();

                    // The seven cells line up with the header grid: 0 is the computer, 1 to 3 are
                    // antivirus Name/On/Current, and 4 to 6 are the same for antispyware.
                    Cell[] cells = new Cell[7];
                    for (int j = 0; j < cells.Length; j++)
                        cells[j] = new Cell();
                    for (int j = 0; j < cells.Length; j++)
                        nRow.Add(cells[j]);
                    OfficeWordAPIUtil.AddRowToTable(table, nRow, 1);

                    SecurityCenter av = null;
                    SecurityCenter ac = null;

                    try
                    {
                        // The index check leaves av null once i passes the end of the antivirus
                        // list. That null is what drives the empty or merged cells below.
                        if (i < antivirus.Count)
                            av = antivirus[i];
                    }
                    catch { }

                    try
                    {
                        if (i < antispyware.Count)
                            ac = antispyware[i];
                    }
                    catch { }


                    // Only the first row carries the computer name and starts the merge. Later
                    // rows continue it, so the name spans all of that computer's rows.
                    if (i == 0)
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(computerName, HorizontalAlignmentType.Center, false, false, false));
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                    }
                    else
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }

                    // With no antivirus entry on the first row, the product cell shows the noWMI
                    // text, coloured red only when that text is the None label. The On and Current
                    // columns get false marks only in the None case.
                    if (av == null)
                    {
                        if (i == 0)
                        {
                            cells[1].Add(OfficeWordAPIUtil.CreateParagraph(noWMI, HorizontalAlignmentType.Center, noWMIBold, false, false, noWMI == sNone ? "red" : ""));
                            if (noWMI == sNone)
                            {
                                cells[2].Add(OfficeWordAPIUtil.GetMark("false"));
                                cells[3].Add(OfficeWordAPIUtil.GetMark("false"));
                            }
                        }
                        else
                        {
                            // On later rows the three antivirus cells continue the vertical merge
                            // from the row above. The last listed product, or the None cell,
                            // therefore stretches down over the computer's remaining rows.
                            cells[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            cells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            cells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                            cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                            cells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        }
                    }
                    else
                    {

                        // Left cell
                        bool ossoftware = false;
                        // Entries whose source is "sc" get the SecurityCenter logo. Any other
                        // source gets the installed-services logo and is flagged as OS software.
                        Paragraph p = new Paragraph();
                        Run r = OfficeWordAPIUtil.SecurityCenter_Logo();
                        if (av.from != "sc")
                        {
                            r = OfficeWordAPIUtil.InstalledServices_Logo();
                            ossoftware = true;
                        }
                        p.Add(r);

                        // The leading space separates the name from the logo run in the same
                        // paragraph.
                        Run r2 = OfficeWordAPIUtil.CreateRun(" " + av.Name, false, false, false);
                        OfficeWordAPIUtil.CreateRunColor(r2, "tabletext");
                        p.Add(r2);

                        cells[1].Add(p);

                        cells[2].Add(OfficeWordAPIUtil.GetMark(av.IsEnabled));
                        // Up-to-date status is read from the entry only for "sc" entries. Others
                        // always show a false Current mark, whatever their UpToDate value.
                        if (ossoftware)
                            cells[3].Add(OfficeWordAPIUtil.GetMark("false"));
                        else
                            cells[3].Add(OfficeWordAPIUtil.GetMark(av.UpToDate));
                    }

                    // The antispyware columns 4 to 6 follow exactly the same rules as the
                    // antivirus columns, using the antispyware entry for this row index.
                    if (ac == null)
                    {
                        if (i == 0)
                        {
                            cells[4].Add(OfficeWordAPIUtil.CreateParagraph(noWMI, HorizontalAlignmentType.Center, noWMIBold, false, false, noWMI == sNone ? "red" : ""));
                            if (noWMI == sNone)
                            {
                                cells[5].Add(OfficeWordAPIUtil.GetMark("false"));
                                cells[6].Add(OfficeWordAPIUtil.GetMark("false"));
                            }
                        }
                        else
                        {
                            cells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            cells[5].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            cells[6].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            cells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                            cells[5].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                            cells[6].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        }
                    }
                    else
                    {
                        // Right cell
                        bool ossoftware = false;
                        Paragraph p = new Paragraph();
                        Run r = OfficeWordAPIUtil.SecurityCenter_Logo();
                        // The same source test as the antivirus side picks the logo and forces a
                        // false Current mark for entries not from "sc".
                        if (ac.from != "sc")
                        {
                            r = OfficeWordAPIUtil.InstalledServices_Logo();
                            ossoftware = true;
                        }
                        p.Add(r);

                        Run r2 = OfficeWordAPIUtil.CreateRun(" " + ac.Name, false, false, false);
                        OfficeWordAPIUtil.CreateRunColor(r2, "tabletext");
                        p.Add(r2);

                        cells[4].Add(p);

                        cells[5].Add(OfficeWordAPIUtil.GetMark(ac.IsEnabled));
                        if (ossoftware)
                            cells[6].Add(OfficeWordAPIUtil.GetMark("false"));
                        else
                            cells[6].Add(OfficeWordAPIUtil.GetMark(ac.UpToDate));
                    }

                    // Grey out computers whose last logon is more than 30 days before the run date
                    DataTable dt = new DataTable();
                    // This lookup runs inside the per-row loop, so a computer with three rows is
                    // queried three times. Each of its rows is coloured separately.
                    data.db.GetDataTable("select lastLogon, lastLogonTimestamp from computers where id = " + computerID.ToString(), ref dt);
                    if (dt.Rows.Count > 0)
                    {
                        DataRow row3 = dt.Rows[0];
                        string lastLogonTimeStamp = SQLiteDatabase.GetStringFromDataRow(row3, 0);
                        string lastLogonString = SQLiteDatabase.GetStringFromDataRow(row3, 1);

                        string lastLogonConverted = "";
                        // GetBestDateTime turns the two stored logon values into a single DateTime
                        // that is compared against the run date. The converted text it fills in is
                        // not used here.
                        DateTime lastLogon = AssessmentData.GetBestDateTime(lastLogonTimeStamp, lastLogonString, ref lastLogonConverted);

                        try
                        {
                            DateTime currentDate = data.runDate;
                            // The comparison is strict. A last logon 31 days before runDate greys
                            // the row, while exactly 30 days does not. If the date arithmetic
                            // throws, the catch leaves the row uncoloured, and a computer with no
                            // database row is never greyed.
                            if (currentDate > lastLogon.AddDays(30.0))
                            {
                                OfficeWordAPIUtil.ColorRowText(nRow, "disabled");
                            }
                        }
                        catch { }
                    }
                }

            }
            // Text size and table style are applied only after every row exists, so they reach
            // header and data rows alike.
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.ApplyTableStyle(table, 2, true, 0);
            // The table is added to the body here, and the same instance is returned so the caller
            // can still change it.
            assessmentDoc.Body.Add(table);


            return table;
        }
    }
}
