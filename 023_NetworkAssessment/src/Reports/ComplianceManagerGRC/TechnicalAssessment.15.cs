/*
 * Builds two report sections of a Word assessment document. AddSecurityAndBackupTable writes a
 * domain heading and then a table of anti-virus, anti-spyware, firewall and backup products for
 * each computer. The table has two header rows that split eleven grid columns into groups. Each
 * computer then gets as many body rows as its longest product list. Unused slots are left blank or
 * marked to continue a vertical merge, and rows are greyed when the last logon is more than 30
 * days before the run date. AddListeningPortsSection groups scan records by domain, calls
 * AddListeningPortsTable once per domain with the "No Domain" group last, and writes a notice when
 * no table was produced.
 */
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class TechnicalAssessment
    {
        /// <summary>
        /// Adds a section showing security and backup stuff.
        /// Returns the created table.
        /// </summary>
        public static Table AddSecurityAndBackupTable(ref WordDocument assessmentDoc,
            AssessmentData data,
            string domainName,
            SortedDictionary<string, Computer> list,
            bool firstTable,
            List<int> decommissionedComputerIds,
            bool isHipaa,
            string[] savedServices,
            PageChunkManager pcm)
        {
            // Every table after the first gets one more blank paragraph before its heading, so
            // consecutive domain tables are spaced apart; the first table has only the blank
            // paragraph written just below.
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // the ad domain name
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // Create a table
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);

            // The first header row holds five cells whose grid spans add up to eleven columns (1 +
            // 3 + 3 + 2 + 2). This matches the eleven cells of the second header row and of every
            // body row.
            Row r = new Row();
            Cell computername = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S162", "Computer Name"),
                HorizontalAlignmentType.Left, true, false, false, 18, "center");
            // The computer name header starts a vertical merge that the empty first cell of the
            // second header row continues, so this label spans both header rows.
            computername.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Cell av = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S390", "Anti-virus"),
                HorizontalAlignmentType.Center, true, false, false, 24, "center");
            av.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            // Anti-virus spans the Name, On and Current sub-columns beneath it.
            av.GridSpan = 3;

            Cell spyware = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S391", "Anti-spyware"),
                HorizontalAlignmentType.Center, true, false, false, 24, "center");
            spyware.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            // Anti-spyware covers the same three sub-columns as anti-virus.
            spyware.GridSpan = 3;

            Cell firewall = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S392", "Firewall"),
                HorizontalAlignmentType.Center, true, false, false, 14, "center");
            firewall.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            // Firewall spans only Name and On, because its body rows carry no up-to-date mark.
            firewall.GridSpan = 2;

            Cell backup = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S393", "Backup"),
                HorizontalAlignmentType.Center, true, false, false, 20, "center");
            backup.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            // Backup spans two sub-columns; in body rows the second one receives the product's
            // IsEnabled mark.
            backup.GridSpan = 2;

            r.Add(computername);
            r.Add(av);
            r.Add(spyware);
            r.Add(firewall);
            r.Add(backup);

            // The second header row supplies the sub-column labels; its first cell is empty and
            // only continues the computer name merge.
            Row r2 = new Row();
            Cell cemptyname = OfficeWordAPIUtil.CreateCell(
                "", HorizontalAlignmentType.Center,
                true, false, false, 18, "");
            cemptyname.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);

            // anti-virus
            Cell cname = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S359", "Name"),
                HorizontalAlignmentType.Left,
                false, false, false, 10, "");
            // Each sub-column label starts its own vertical merge, so it stays a separate cell
            // under the group label rather than joining it.
            cname.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            Cell cenabled = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S394", "On"),
                HorizontalAlignmentType.Center,
                false, false, false, 5, "");
            cenabled.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            Cell cuptodate = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S395", "Current"),
                HorizontalAlignmentType.Center,
                false, false, false, 9, "");
            cuptodate.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            // spyware
            Cell csname = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S359", "Name"),
                HorizontalAlignmentType.Left,
                false, false, false, 10, "");
            csname.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            Cell csenabled = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S394", "On"),
                HorizontalAlignmentType.Center,
                false, false, false, 5, "");
            csenabled.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            Cell csuptodate = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S395", "Current"),
                HorizontalAlignmentType.Center,
                false, false, false, 9, "");
            csuptodate.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            // firewall
            Cell cfwname = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S359", "Name"),
                HorizontalAlignmentType.Left,
                false, false, false, 10, "");
            cfwname.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            Cell cfwenabled = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S394", "On"),
                HorizontalAlignmentType.Center,
                false, false, false, 5, "");
            csenabled.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            // backup
            Cell cbakname = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S359", "Name"),
                HorizontalAlignmentType.Left,
                false, false, false, 10, "");
            cfwname.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            Cell cbaked = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S395", "Current"),
                HorizontalAlignmentType.Center,
                false, false, false, 10, "");
            csuptodate.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            // add all the cells to the second header row
            r2.Add(cemptyname);
            // The order of these adds fixes the column indexes the body rows use: 0 for the
            // computer name, 1-3 anti-virus, 4-6 anti-spyware, 7-8 firewall and 9-10 backup.
            r2.Add(cname);
            r2.Add(cenabled);
            r2.Add(cuptodate);
            r2.Add(csname);
            r2.Add(csenabled);
            r2.Add(csuptodate);
            r2.Add(cfwname);
            r2.Add(cfwenabled);
            r2.Add(cbakname);
            r2.Add(cbaked);

            ReportModernUtil.AddHeaderRowToTableReportModernization(t, r, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);
            ReportModernUtil.AddHeaderRowToTableReportModernization(t, r2, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);

            // Both header rows are flagged to repeat, so the two-level heading appears again at
            // the top of every page the table crosses.
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(r);
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(r2);

            // rowtot caps how many entries of the list are considered; it depends on
            // data.onlySummary and the list size, and in summary mode the remainder is reported
            // under the table.
            int rowtot = ComplianceHelper.GetMaxRows(data.onlySummary, list.Count);

            // dtRowCnt counts every computer in the list, including those skipped for being over
            // the cap or decommissioned, so after the loop it equals list.Count.
            int dtRowCnt = 0;
            // display the table using computer name as the key
            foreach (KeyValuePair<string, Computer> pair in list)
            {
                dtRowCnt++;
                // Once the cap is passed, the loop keeps going only to finish counting and writes
                // no rows. Decommissioned computers within the cap still use up a slot, so fewer
                // than rowtot computers may appear.
                if (dtRowCnt > rowtot)
                    continue;

                string computerName = pair.Key;
                int computerId = pair.Value.Id;

                // Decommissioned computers are left out of the table; a null id list excludes
                // none.
                if (decommissionedComputerIds != null && decommissionedComputerIds.Contains(computerId))
                    continue;

                // get the services for this computer
                List<SecurityCenter> av_list = new List<SecurityCenter>();
                List<SecurityCenter> spy_list = new List<SecurityCenter>();
                List<SecurityCenter> fw_list = new List<SecurityCenter>();
                List<SecurityCenter> bak_list = new List<SecurityCenter>();

                // GetEndpointSoftware fills the four lists for this computer using the saved
                // services; each list feeds one column group.
                data.GetEndpointSoftware(computerId,
                    ref av_list, ref spy_list, ref fw_list, ref bak_list, savedServices);

                // find the max number of rows we will need for this computer
                int maxrows = Math.Max(spy_list.Count, av_list.Count);
                maxrows = Math.Max(maxrows, fw_list.Count);
                maxrows = Math.Max(maxrows, bak_list.Count);
                // A computer gets one body row per entry of its longest list, and at least one row
                // so it still appears with no products. For example, lists of 2, 0, 1 and 0
                // entries give two rows.
                maxrows = Math.Max(maxrows, 1);

                // Placeholder text for an empty slot in the first row. It stays blank unless the
                // computers table records wmiWorks as true for this computer, in which case it
                // becomes the localized "None".
                string nodataText = "";
                string cellcolor = "tabletext";

                string wmiStatus = "";
                // wmiWorks is read as a string for this computer id and compared with "true" after
                // lower-casing. Any other value, including an empty result, keeps the blank
                // placeholder and normal text colour.
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + computerId.ToString(), ref wmiStatus);
                if (wmiStatus.ToLower() == "true")
                {
                    nodataText = IL8NHelper._getstring(category, "S94", "None");
                    // Outside HIPAA reports a missing product is highlighted in red; HIPAA reports
                    // keep the normal table text colour.
                    if (!isHipaa) {
                        cellcolor = "red";
                    }
                }

                for (int i = 0; i < maxrows; i++)
                {
                    Row row = new Row();
                    // Eleven fresh cells, one per grid column, are created and added before any
                    // content, so indexes 0-10 line up with the header columns.
                    Cell[] cells = new Cell[11];
                    for (int j = 0; j < cells.Length; j++)
                        cells[j] = new Cell();
                    for (int j = 0; j < cells.Length; j++)
                        row.Add(cells[j]);

                    // The row is attached to the table first, and its cells are filled afterwards
                    // through the cells array.
                    ReportModernUtil.AddRowToTableReportModernization(t, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, 10, 10, false, -1, "");

                    SecurityCenter sc_av = null;
                    SecurityCenter sc_spy = null;
                    SecurityCenter sc_fw = null;
                    SecurityCenter sc_bak = null;
                    // Slot i of each list is taken only while i is below that list's count.
                    // Shorter lists leave the slot null and fall into the placeholder branches
                    // below.
                    try { if (i < av_list.Count) sc_av = av_list[i]; }
                    catch
                    { }

                    try { if (i < spy_list.Count) sc_spy = spy_list[i]; }
                    catch
                    { }

                    try { if (i < fw_list.Count) sc_fw = fw_list[i]; }
                    catch
                    { }

                    try { if (i < bak_list.Count) sc_bak = bak_list[i]; }
                    catch
                    { }

                    // The computer name is written only in the computer's first row. Later rows
                    // get an empty paragraph and are marked to continue the vertical merge of
                    // column 0.
                    if (i == 0)
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(computerName, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    }
                    else
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }

                    // create the drawing object
                    DrawingObject security_obj = OfficeWordAPIUtil.SecurityCenter_LogoDrawingObject();
                    // Two logos are built for each row: the Security Center logo for entries whose
                    // from value is "sc", and the installed-services logo for every other entry.
                    DrawingObject installedSoftware_obj = OfficeWordAPIUtil.InstalledServices_LogoDrawingObject();

                    // create a cell to store the image
                    if (sc_av == null)
                    {
                        // An empty slot in the first row shows the placeholder in the Name cell
                        // and leaves On and Current blank. Empty slots in later rows are blank and
                        // marked to continue the vertical merge of the cells above. With two
                        // anti-virus entries and no spyware, the second row's spyware cells take
                        // the continue branch.
                        if (0 == i)
                        {
                            Run shutdownRun = OfficeWordAPIUtil.CreateRunColor(nodataText, false, false, false, cellcolor);
                            Paragraph newPar = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            newPar.Add(shutdownRun);
                            cells[1].Add(newPar);
                            cells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                            cells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                        }
                        else
                        {
                            cells[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                            cells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                            cells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                            cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                            cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                            cells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        }
                    }
                    else
                    {
                        // installedservice records that the entry did not come from Security
                        // Center. Such entries show N/A in Current instead of an up-to-date mark.
                        bool installedservice = false;
                        Run sc_av_Run = new Run();

                        // use the correct image
                        if (sc_av.from != "sc")
                        {
                            sc_av_Run.Add(installedSoftware_obj);
                            installedservice = true;
                        }
                        else
                            sc_av_Run.Add(security_obj);

                        // The logo and the space-prefixed product name share one run inside the
                        // Name cell.
                        sc_av_Run.AddText(" " + sc_av.Name);
                        Paragraph av_par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext");
                        av_par.Add(sc_av_Run);
                        OfficeWordAPIUtil.SetParagraphTextColor(av_par, "tabletext");
                        cells[1].Add(av_par);
                        // GetMark turns the enabled flag into the mark shown in the On column.
                        cells[2].Add(OfficeWordAPIUtil.GetMark(sc_av.IsEnabled));

                        if (installedservice)
                            cells[3].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S492", "N/A"), HorizontalAlignmentType.Center, false, false, false));
                        else
                            cells[3].Add(OfficeWordAPIUtil.GetMark(sc_av.UpToDate));
                    }

                    // Anti-spyware columns 4-6 follow the anti-virus pattern: a placeholder in the
                    // first row, merge continuation in later empty slots, logo plus name, an
                    // enabled mark, and N/A or an up-to-date mark depending on the source.
                    if (sc_spy == null)
                    {
                        if (0 == i)
                        {
                            Run shutdownRun = OfficeWordAPIUtil.CreateRunColor(nodataText, false, false, false, cellcolor);
                            Paragraph newPar = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            newPar.Add(shutdownRun);
                            cells[4].Add(newPar);
                            cells[5].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                            cells[6].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                        }
                        else
                        {
                            cells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                            cells[5].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                            cells[6].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                            cells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                            cells[5].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                            cells[6].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        }
                    }
                    else
                    {
                        bool installedservice = false;
                        Run sc_spy_Run = new Run();
                        if (sc_spy.from != "sc")
                        {
                            sc_spy_Run.Add(installedSoftware_obj);
                            installedservice = true;
                        }
                        else
                            sc_spy_Run.Add(security_obj);

                        sc_spy_Run.AddText(" " + sc_spy.Name);
                        Paragraph spy_par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext");
                        spy_par.Add(sc_spy_Run);
                        OfficeWordAPIUtil.SetParagraphTextColor(spy_par, "tabletext");
                        cells[4].Add(spy_par);
                        cells[5].Add(OfficeWordAPIUtil.GetMark(sc_spy.IsEnabled));

                        if (installedservice)
                            cells[6].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S492", "N/A"), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        else
                            cells[6].Add(OfficeWordAPIUtil.GetMark(sc_spy.UpToDate));
                    }

                    // Firewall uses only columns 7 and 8: an entry shows its logo, name and
                    // enabled mark, and its source only selects the logo.
                    if (sc_fw == null)
                    {
                        if (0 == i)
                        {
                            Run shutdownRun = OfficeWordAPIUtil.CreateRunColor(nodataText, false, false, false, cellcolor);
                            Paragraph newPar = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            newPar.Add(shutdownRun);
                            cells[7].Add(newPar);
                            cells[8].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        }
                        else
                        {
                            cells[7].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                            cells[8].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                            cells[7].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                            cells[8].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        }
                    }
                    else
                    {
                        Run sc_fw_Run = new Run();
                        if (sc_fw.from != "sc")
                        {
                            sc_fw_Run.Add(installedSoftware_obj);
                        }
                        else
                            sc_fw_Run.Add(security_obj);

                        sc_fw_Run.AddText(" " + sc_fw.Name);
                        Paragraph fw_par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                        fw_par.Add(sc_fw_Run);
                        OfficeWordAPIUtil.SetParagraphTextColor(fw_par, "tabletext");
                        cells[7].Add(fw_par);
                        cells[8].Add(OfficeWordAPIUtil.GetMark(sc_fw.IsEnabled));
                    }

                    // Backup fills columns 9 and 10 the same way as the firewall, with the
                    // IsEnabled mark in column 10.
                    if (sc_bak == null)
                    {
                        if (0 == i)
                        {
                            Run shutdownRun = OfficeWordAPIUtil.CreateRunColor(nodataText, false, false, false, cellcolor);
                            Paragraph newPar = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext");
                            newPar.Add(shutdownRun);
                            cells[9].Add(newPar);
                            cells[10].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        }
                        else
                        {
                            cells[9].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                            cells[10].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                            cells[9].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                            cells[10].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        }
                    }
                    else
                    {
                        Run sc_bak_Run = new Run();
                        if (sc_bak.from != "sc")
                        {
                            sc_bak_Run.Add(installedSoftware_obj);
                        }
                        else
                            sc_bak_Run.Add(security_obj);

                        sc_bak_Run.AddText(" " + sc_bak.Name);
                        Paragraph bak_par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext");
                        bak_par.Add(sc_bak_Run);
                        OfficeWordAPIUtil.SetParagraphTextColor(bak_par, "tabletext");
                        cells[9].Add(bak_par);
                        cells[10].Add(OfficeWordAPIUtil.GetMark(sc_bak.IsEnabled));
                    }

                    // grey out rows with old Logon information
                    DataTable dt = new DataTable();
                    // Logon data is queried again for each body row of the computer, and each row
                    // is greyed on its own.
                    data.db.GetDataTable("select lastLogon, lastLogonTimestamp from computers where id = " + computerId.ToString(), ref dt);
                    if (dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        string lastLogon = SQLiteDatabase.GetStringFromDataRow(dr, 0);
                        string lastLogonTimestamp = SQLiteDatabase.GetStringFromDataRow(dr, 1);
                        string warning = "";
                        // GetBestDateTime picks one date from lastLogon and lastLogonTimestamp;
                        // warning receives any message it produces and is not used here.
                        DateTime dMostRecent = AssessmentData.GetBestDateTime(lastLogon, lastLogonTimestamp, ref warning);

                        try
                        {
                            // A row takes the disabled colour when the run date is more than 30
                            // days after that date: a run 45 days later greys it, and one 20 days
                            // later does not. Any exception in the comparison is swallowed and the
                            // row keeps its colours.
                            DateTime tDate = data.runDate;
                            // if assessment date is more than 30 days from last logon, show the row as disabled
                            if (tDate > dMostRecent.AddDays(30))
                                OfficeWordAPIUtil.SetRowTextColor(row, "disabled");
                        }
                        catch
                        { }
                    }
                    // With the alternating-rows style, or with modernization off, the table style
                    // is reapplied after every added row so it covers all rows written so far.
                    if (OfficeWordAPIUtil.ReportModernizationTableType == "header color alternating rows" || !OfficeWordAPIUtil.ReportModernizationEnabled)
                    {
                        OfficeWordAPIUtil.ApplyTableStyle(t, 2, false, 0);
                    }
                }
            }

            // add to the document
            OfficeWordAPIUtil.TableTextSize(t);

            // Text sizing is applied once all rows exist. The table and the page chunk manager are
            // then handed to the helper that places the table in the document body.
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref assessmentDoc, pcm, t, 10);

            if (data.onlySummary)
            {
                // In summary mode the note counts entries beyond the cap. With 25 computers and a
                // rowtot of 10, dtRowCnt ends at 25 and the note reads "15 additional ...".
                int numrows = dtRowCnt - rowtot;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                    numrows.ToString() + " " + IL8NHelper._getstring(category, "S396", "additional Security Center entries with Full Report."),
                    HorizontalAlignmentType.Left, false, true, false);
            }
            // The same table that was placed in the document is returned to the caller.
            return t;
        }



        ///////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Adds a section showing open ports grouped by ad domain.
        /// </summary>
        public static void AddListeningPortsSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            // Profiler traces mark the start and end of this section.
            Profiler.Trace("Start");

            bool firstTable = true;
            // Scan records and local TCP listening ports arrive keyed by AD domain name, with "No
            // Domain" as the key for records that have no domain.
            Dictionary<string, List<SqlScanRecord>> scan_records = data.GetAllScanRecordAndLocalTcpListeningPorts();

            // for each ad_domain
            foreach (KeyValuePair<string, List<SqlScanRecord>> pair in scan_records)
            {
                string ad = pair.Key;
                // The "No Domain" group is skipped here so that it is written after all named
                // domains.
                if (ad == "No Domain")
                    continue;

                // records for this ad_domain
                AddListeningPortsTable(ref assessmentDoc, data, ad.ToUpper(), pair.Value, firstTable, pcm);
                // AddListeningPortsTable receives firstTable, and the flag is cleared after the
                // first call so every later call sees false; named domains are passed upper-cased
                // as the table heading.
                firstTable = false;
            }

            if (scan_records.ContainsKey("No Domain"))
            {
                string generalTableHeading = IL8NHelper._getstring(category, "S342", "No Domain");
                if (data != null)
                {
                    // When the domains table is empty, the ungrouped table is titled "Scanned
                    // Endpoints" instead of "No Domain".
                    if (data.DomainsTableIsEmpty())
                    {
                        generalTableHeading = IL8NHelper._getstring(category, "S495002", "Scanned Endpoints");
                    }
                }
                // records for this ad_domain
                AddListeningPortsTable(ref assessmentDoc, data, generalTableHeading, scan_records["No Domain"], firstTable, pcm);
                firstTable = false;
            }

            // If firstTable is still true, neither the domain loop nor the No Domain branch
            // produced a table, so a single notice is written instead.
            if (firstTable)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                    IL8NHelper._getstring(category, "S397", "No listening ports were discovered."), HorizontalAlignmentType.Left, false, true, false);
            }

            Profiler.Trace("End");
        }
    }
}
