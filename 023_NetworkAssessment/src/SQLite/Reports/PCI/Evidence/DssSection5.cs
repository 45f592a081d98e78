/*
 * Writes section 2.5 of a PCI DSS evidence Word report, on protection against malicious software.
 * DssSection5 adds its bookmark, heading and bordered requirement and guidance block, then calls
 * DssSection5_1, DssSection5_2 and DssSection5_3 in that order, with empty paragraphs between
 * them. DssSection5_1 adds its own requirement block and a legend, then builds one antivirus and
 * antispyware table per domain that has computers, and one more table for computers outside any
 * domain. After the tables come a page break and subsections 5.1.1 and 5.1.2. Every call appends
 * to the end of the document body, so the order of calls is the order of content in the report.
 */
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Properties;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public static class DssSection5
    {
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na, string[] savedServices)
        {
            // The bookmark named Section2.5 is added just before the heading text it marks.
            OfficeApiUtil.AddBookmark("Section2.5", doc);
            OfficeApiUtil.AddParagraph(doc, "2.5 Protection against Malicious Software", "Heading21", PciEvidence._defaultFontName);

            // The requirement and guidance paragraphs are collected first and then written
            // together as one bordered block. The bare Paragraph between them gives a blank line
            // inside the border.
            List<Paragraph> paras = new List<Paragraph>();
            Paragraph reqParagraph = OfficeApiUtil.GetPCiDssRequirementParagraph("5",
                "Protect all systems against malware and regularly update anti-virus software or programs.", 
                PciEvidence._defaultFontName,
                22);
            Paragraph guidanceParagraph = OfficeApiUtil.GetPCiDssGuidanceParagraph("Malicious software, commonly referred to as \"malware\"-including viruses, worms, " +
                "and Trojans- enters the network during many business-approved activities including employee e-mail and use of " +
                "the Internet, mobile computers, and storage devices, resulting in the exploitation of system vulnerabilities. " +
                "Anti-virus software must be used on all systems commonly affected by malware to protect systems from current " +
                "and evolving malicious software threats. Additional anti-malware solutions may be considered as a supplement " +
                "to the anti-virus software; however, such additional solutions do not replace the need for anti-virus software " +
                "to be in place.",
                PciEvidence._defaultFontName,
                22);

            paras.Add(reqParagraph);
            paras.Add(new Paragraph());
            paras.Add(guidanceParagraph);

            OfficeApiUtil.AddBorderedTextBlock(doc, paras);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // Only 5.1 receives savedServices, and 5.3 receives only the surveys. An empty
            // paragraph separates each subsection from the next.
            DssSection5_1.AddReportSection(doc, surveys, na, savedServices);
            OfficeApiUtil.AddEmptyParagraph(doc);
            DssSection5_2.AddReportSection(doc, surveys, na);
            OfficeApiUtil.AddEmptyParagraph(doc);
            DssSection5_3.AddReportSection(doc, surveys);
        }
    }

    /// <summary>
    /// Writes requirement 5.1: a bordered requirement, a legend explaining the icons and marks, the
    /// per-domain tables, and then subsections 5.1.1 and 5.1.2, each starting on a new page.
    /// </summary>
    public static class DssSection5_1
    {
        /// <summary>
        /// These icons are shared by the legend and the table cells. In the tables, imageSc marks
        /// products whose source is "sc" and imageSv marks every other source.
        /// </summary>
        public static System.Drawing.Bitmap imageSc = Resources.seccenter;
        public static System.Drawing.Bitmap imageSv = Resources.wservices2;

        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData na, string[] savedServices)
        {
            OfficeApiUtil.AddBookmark("Section2.5.1", doc);
            OfficeApiUtil.AddParagraph(doc, "2.5.1 Deploy anti-virus software on all systems affected by malicious software", "Heading31", PciEvidence._defaultFontName);

            List<Paragraph> paras = new List<Paragraph>();
            Paragraph reqParagraph = OfficeApiUtil.GetPCiDssRequirementParagraph("5.1",
                "Deploy anti-virus software on all systems commonly affected by malicious software (particularly personal computers and servers).",
                PciEvidence._defaultFontName,
                22);

            paras.Add(reqParagraph);
            OfficeApiUtil.AddBorderedTextBlock(doc, paras);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // The legend is built from separate runs so the two 15 by 15 icons sit inline, each
            // next to the source name it stands for.
            Paragraph p = new Paragraph();
            p.Add(OfficeApiUtil.CreateRun("This section contains a list of Antivirus and Antispyware as detected through ", PciEvidence._defaultFontName, 22, false, false, false));
            p.Add(OfficeApiUtil.GetRunFromImage(imageSc, 15, 15));
            p.Add(OfficeApiUtil.CreateRun(" Security Center", PciEvidence._defaultFontName, 22, false, true, true));
            p.Add(OfficeApiUtil.CreateRun(" and/or ", PciEvidence._defaultFontName, 22, false, false, false));
            p.Add(OfficeApiUtil.GetRunFromImage(imageSv, 15, 15));
            p.Add(OfficeApiUtil.CreateRun(" Installed Services", PciEvidence._defaultFontName, 22, false, true, true));
            p.Add(OfficeApiUtil.CreateRun(" for major vendors. This list is categorized by domain or workgroup membership.", PciEvidence._defaultFontName, 22, false, false, false));
            doc.Body.Add(p);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // This second legend describes what the table cells can show: a red None, an empty
            // name, a check mark, an X, or an empty status.
            Paragraph p2 = new Paragraph();
            p2.Add(OfficeApiUtil.CreateRun("The \"Name\" column contains either the name of the product, ", PciEvidence._defaultFontName, 22, false, false, false));
            p2.Add(OfficeApiUtil.CreateRun("None", PciEvidence._defaultFontName, 22, false, false, false, OfficeApiUtil.redRunColor));
            p2.Add(OfficeApiUtil.CreateRun(" indicating the machine returned information but no product was found, or <empty> indicating information was not obtainable. Further, a status of ", PciEvidence._defaultFontName, 22, false, false, false));
            p2.Add(OfficeApiUtil.CreateCheckmark(28, true, "DarkGreen"));
            p2.Add(OfficeApiUtil.CreateRun(" indicates \"yes\", ", PciEvidence._defaultFontName, 22, false, false, false));
            p2.Add(OfficeApiUtil.CreateX(28, true, "Red"));
            p2.Add(OfficeApiUtil.CreateRun(" indicates \"no\", or <empty> indicates that a status was not available.", PciEvidence._defaultFontName, 22, false, false, false));
            doc.Body.Add(p2);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // The tables come before the page break, so subsection 5.1.1 always starts on a fresh
            // page.
            AddSecurityAndBackupSection(doc, na, savedServices);
            OfficeApiUtil.AddPageBreak(doc);

            DssSection5_1_1.AddReportSection(doc, surveys);
            OfficeApiUtil.AddPageBreak(doc);
            DssSection5_1_2.AddReportSection(doc, surveys);
        }

        /// <summary>
        /// Builds the detect-by-service list from savedServices, writes the tables, and clears that
        /// list once the last table is done. firstTable stays true until a table has actually been
        /// written. So only the second and later tables get a leading empty paragraph, and a domain
        /// with no computers changes nothing.
        /// </summary>
        public static void AddSecurityAndBackupSection(WordDocument assessmentDoc, AssessmentData data, string[] savedServices)
        {
            data.BuildDetectByServiceList(savedServices);

            bool firstTable = true;
            foreach (SqlDomain domain in data.domains)
            {
                // Maps each computer name to its id in the computers table. Because the map is a
                // SortedDictionary, the rows of each table come out in name order.
                SortedDictionary<string, int> computerDict = data.GetSortedComputersForDomainSectionBeforeNoDomainSection(domain.id);
                if (computerDict.Count > 0)
                {
                    AddAvAndAsTable(assessmentDoc, data, domain.name.ToUpper(), computerDict, firstTable, savedServices);
                    firstTable = false;
                }
            }

            // Computers with no domain always get the last table, titled "No Domain". The table is
            // skipped if there are none.
            SortedDictionary<string, int> noDomainComputerDict = data.GetSortedNoDomainComputers();
            if (noDomainComputerDict.Count > 0)
            {
                AddAvAndAsTable(assessmentDoc, data, "No Domain", noDomainComputerDict, firstTable, savedServices);
            }
            // Clearing the list here means the next call starts with a list rebuilt from its own
            // savedServices.
            data.detectByServiceList.Clear();
        }


        /// <summary>
        /// Builds one table for a single domain. Two heading rows repeat on each page. Each
        /// computer then gets as many rows as its longest product list, and the text of a
        /// computer's rows turns gray when its last logon is more than 30 days before the run date.
        /// </summary>
        public static void AddAvAndAsTable(WordDocument assessmentDoc, AssessmentData data, string domainName, SortedDictionary<string, int> list, bool firstTable, string[] savedServices)
        {
            int fontSize = 18;
            int heading2FontSize = 24;
            // grayRed is the RGB gray 180,180,180 used for stale computers. tableColor is the text
            // color of the first-row placeholder when WMI did not work.
            System.Drawing.Color grayRed = System.Drawing.Color.FromArgb(180, 180, 180);
            Independentsoft.Office.Word.Color tableColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
            if (!firstTable)
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc);
            OfficeApiUtil.AddParagraph(assessmentDoc, domainName, HorizontalAlignmentType.Center, PciEvidence._defaultFontName, heading2FontSize, false, true, new Independentsoft.Office.Word.Color("555555"));
            Table table = new Table(Independentsoft.Office.Word.StandardBorderStyle.TableGrid);
            table.Width = new Width(TableWidthUnit.Percent, 100);
            table.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            table.Layout = TableLayout.Fixed;

            // The first heading row has Computer Name, then Antivirus and Antispyware, each
            // spanning three grid columns. That gives seven columns, matching the seven cells of
            // the second heading row and of every body row.
            Row row0 = new Row();
            Cell cellName1 = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart) };
            Cell cellName2 = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart), GridSpan = 3 };
            Cell cellName3 = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart), GridSpan = 3 };
            cellName1.Add(OfficeApiUtil.CreateParagraph("Computer Name", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 22, true, false));
            cellName2.Add(OfficeApiUtil.CreateParagraph("Antivirus", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 22, true, false));
            cellName3.Add(OfficeApiUtil.CreateParagraph("Antispyware", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 22, true, false));
            OfficeApiUtil.AddTableCellBorder(cellName1, 1, 1, 1, 20);
            OfficeApiUtil.AddTableCellBorder(cellName2, 1, 1, 1, 20);
            row0.Add(cellName1);
            row0.Add(cellName2);
            row0.Add(cellName3);


            // The column widths are 26, 23, 5, 9, 23, 5 and 9 percent, which add up to 100 and
            // fill the fixed-layout table.
            Row row = new Row();
            Cell cell0 = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None), Width = new Width(TableWidthUnit.Percent, 26) };
            Cell cell1 = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart), Width = new Width(TableWidthUnit.Percent, 23) };
            Cell cell2 = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart), Width = new Width(TableWidthUnit.Percent, 5) };
            Cell cell3 = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart), Width = new Width(TableWidthUnit.Percent, 9) };
            Cell cell4 = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart), Width = new Width(TableWidthUnit.Percent, 23) };
            Cell cell5 = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart), Width = new Width(TableWidthUnit.Percent, 5) };
            Cell cell6 = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart), Width = new Width(TableWidthUnit.Percent, 9) };

            cell0.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 22, false, false));
            cell1.Add(OfficeApiUtil.CreateParagraph("Name", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 22, false, false));
            cell2.Add(OfficeApiUtil.CreateParagraph("On", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 22, false, false));
            cell3.Add(OfficeApiUtil.CreateParagraph("Current", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 22, false, false));
            cell4.Add(OfficeApiUtil.CreateParagraph("Name", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 22, false, false));
            cell5.Add(OfficeApiUtil.CreateParagraph("On", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 22, false, false));
            cell6.Add(OfficeApiUtil.CreateParagraph("Current", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 22, false, false));

            // The same border call is made on cell0 and cell3 here and on cells 0 and 3 of every
            // body row, so the column edges line up from top to bottom.
            OfficeApiUtil.AddTableCellBorder(cell0, 1, 1, 1, 20);
            OfficeApiUtil.AddTableCellBorder(cell3, 1, 1, 1, 20);

            row.Add(cell0);
            row.Add(cell1);
            row.Add(cell2);
            row.Add(cell3);
            row.Add(cell4);
            row.Add(cell5);
            row.Add(cell6);

            // Both heading rows are marked to repeat, so a table that runs over several pages
            // keeps its column titles.
            OfficeApiUtil.AddTableHeadingRowRepeat(row0);
            OfficeApiUtil.AddTableHeadingRowRepeat(row);

            table.Add(row0);
            table.Add(row);

            foreach (System.Collections.Generic.KeyValuePair<string, int> entry in list)
            {
                string cname = entry.Key;
                int computerRow = entry.Value;

                List<SecurityCenter> av = new List<SecurityCenter>();
                List<SecurityCenter> disabledAv = new List<SecurityCenter>();
                List<SecurityCenter> asware = new List<SecurityCenter>();
                List<SecurityCenter> disabledAsware = new List<SecurityCenter>();

                // Fills four lists for this computer. The left group of columns shows the av
                // entries and the right group, headed Antispyware, shows the disabledAv entries.
                // asware and disabledAsware only affect the row count.
                data.GetEndpointSoftware(computerRow, ref av, ref disabledAv, ref asware, ref disabledAsware, savedServices);

                // The row count is the largest of the four list sizes, but at least 1. For
                // example, with av at 2, disabledAv at 0, asware at 3 and disabledAsware at 0,
                // rows is 3. Rows 2 and 3 then have no left-group product, and the right group is
                // filled only on row 1, with its placeholder.
                int rows = 1;
                rows = System.Math.Max(disabledAv.Count, av.Count);
                rows = System.Math.Max(rows, asware.Count);
                rows = System.Math.Max(rows, disabledAsware.Count);
                rows = System.Math.Max(rows, 1);

                // If the computers row has wmiWorks equal to "true" in any letter case, a missing
                // product shows "None" in red. Otherwise, including when the lookup leaves attr
                // empty, the placeholder is empty text in tableColor. These match the legend's
                // "None" and <empty> meanings.
                string wmiWorksText = "";
                Independentsoft.Office.Word.Color wmiColor = tableColor;
                string attr = "";
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + computerRow.ToString(), ref attr);
                bool wmiWorks = false;
                if (attr.ToLower() == "true")
                {
                    wmiWorksText = "None";
                    wmiColor = new Independentsoft.Office.Word.Color("Red");
                    wmiWorks = true;
                }

                // i indexes into av and disabledAv together, so each row pairs the i-th entry of
                // each list.
                for (int i = 0; i < rows; i++)
                {
                    Row r = new Row();
                    Cell[] cells = new Cell[7];

                    for (int j = 0; j < cells.Length; j++)
                        cells[j] = new Cell();

                    SecurityCenter sc = null;
                    SecurityCenter sv = null;

                    try
                    {
                        if (i < av.Count)
                            sc = av[i];
                    }
                    catch { }
                    try
                    {
                        if (i < disabledAv.Count)
                            sv = disabledAv[i];
                    }
                    catch { }

                    // Only the first row of a computer shows its name. Later rows get an empty
                    // first cell with merge type None.
                    if (i == 0)
                    {
                        cells[0].Add(OfficeApiUtil.CreateParagraph(cname, HorizontalAlignmentType.Center, PciEvidence._defaultFontName, fontSize, false, false));
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    }
                    else
                    {
                        OfficeApiUtil.AddEmptyParagraph(cells[0]);
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                    }

                    // The placeholder name and the two N/A statuses appear only on the first row.
                    // Later rows with no entry stay blank, so a computer with one product and
                    // several rows does not repeat N/A.
                    if (sc == null)
                    {
                        if (i == 0)
                        {
                            // wmiWorks is passed as the fifth flag, so the placeholder styling
                            // differs depending on whether WMI answered.
                            cells[1].Add(OfficeApiUtil.CreateParagraph(wmiWorksText, HorizontalAlignmentType.Center, PciEvidence._defaultFontName, fontSize, wmiWorks, false, wmiColor));
                            cells[2].Add(OfficeApiUtil.GetYesNoNaParagraph("N/A"));
                            cells[3].Add(OfficeApiUtil.GetYesNoNaParagraph("N/A"));
                        }
                        else
                        {
                            OfficeApiUtil.AddEmptyParagraph(cells[1]);
                            OfficeApiUtil.AddEmptyParagraph(cells[2]);
                            OfficeApiUtil.AddEmptyParagraph(cells[3]);
                            cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                            cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                            cells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                        }
                    }
                    else
                    {
                        // Entries not sourced from "sc" get the service icon, and their Current
                        // column shows "n/a" instead of sc.UpToDate. The On column uses IsEnabled
                        // whatever the source.
                        bool na = false;
                        System.Drawing.Image siImage = imageSc;
                        if (sc.from != "sc")
                        {
                            siImage = imageSv;
                            na = true;
                        }
                        
                        cells[1].Add(OfficeApiUtil.GetDecoratedParagraphWithImage(siImage, sc.Name, fontSize));
                        cells[2].Add(OfficeApiUtil.GetYesNoNaParagraph(sc.IsEnabled));
                        if (na)
                            cells[3].Add(OfficeApiUtil.GetYesNoNaParagraph("n/a"));
                        else
                            cells[3].Add(OfficeApiUtil.GetYesNoNaParagraph(sc.UpToDate));
                    }

                    if (sv == null)
                    {
                        if (i == 0)
                        {
                            cells[4].Add(OfficeApiUtil.CreateParagraph(wmiWorksText, HorizontalAlignmentType.Center, PciEvidence._defaultFontName, fontSize, wmiWorks, false, wmiColor));
                            cells[5].Add(OfficeApiUtil.GetYesNoNaParagraph("N/A"));
                            cells[6].Add(OfficeApiUtil.GetYesNoNaParagraph("N/A"));
                        }
                        else
                        {
                            OfficeApiUtil.AddEmptyParagraph(cells[4]);
                            OfficeApiUtil.AddEmptyParagraph(cells[5]);
                            OfficeApiUtil.AddEmptyParagraph(cells[6]);
                            cells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                            cells[5].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                            cells[6].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                        }
                    }
                    else
                    {
                        // Mirrors the left group for the right-hand columns, using the disabledAv
                        // entry in sv.
                        bool na = false;
                        System.Drawing.Image siImage = imageSc;
                        if (sv.from != "sc")
                        {
                            siImage = imageSv;
                            na = true;
                        }
                        
                        cells[4].Add(OfficeApiUtil.GetDecoratedParagraphWithImage(siImage, sv.Name, fontSize));
                        cells[5].Add(OfficeApiUtil.GetYesNoNaParagraph(sv.IsEnabled));
                        if (na)
                            cells[6].Add(OfficeApiUtil.GetYesNoNaParagraph("n/a"));
                        else
                            cells[6].Add(OfficeApiUtil.GetYesNoNaParagraph(sv.UpToDate));
                    }

                    OfficeApiUtil.AddTableCellBorder(cells[0], 1, 1, 1, 20);
                    OfficeApiUtil.AddTableCellBorder(cells[3], 1, 1, 1, 20);
                    for (int j = 0; j < cells.Length; j++)
                    {
                        r.Add(cells[j]);
                    }

                    // Looks up lastLogon and lastLogonTimestamp again for each row of the
                    // computer, so every row of a stale computer gets the same gray text.
                    System.Data.DataTable computerTable = new System.Data.DataTable();
                    data.db.GetDataTable("select lastLogon, lastLogonTimestamp from computers where id = " + computerRow.ToString(), ref computerTable);
                    if (computerTable.Rows.Count > 0)
                    {
                        System.Data.DataRow drow = computerTable.Rows[0];

                        string lastLogon = SQLiteDatabase.GetStringFromDataRow(drow, 0);
                        string lastLogonTimestamp = SQLiteDatabase.GetStringFromDataRow(drow, 1);
                        string dateUsed = "";

                        // GetBestDateTime chooses a date from the two logon fields. The row turns
                        // gray only when the run date is strictly later than that date plus 30
                        // days. For example, a last use 40 days before the run date grays the row,
                        // while exactly 30 days does not.
                        System.DateTime lastUsed = AssessmentData.GetBestDateTime(lastLogon, lastLogonTimestamp, ref dateUsed);
                        // If this comparison throws, the exception is swallowed and the row keeps
                        // its normal text color.
                        try
                        {
                            System.DateTime sd = data.runDate;
                            if (sd > lastUsed.AddDays(30))
                                OfficeApiUtil.SetRowTextColor(r, grayRed);
                        }
                        catch { }
                    }

                    // A row is added only after all its cells and its text color are set.
                    table.Add(r);
                }
            }
            // The table is added to the body only once all computer rows are built, and the blue
            // style is applied after it is added.
            assessmentDoc.Body.Add(table);
            PciEvidence.ApplyBlueTableStyle(table, 2);
        }
    }
}
