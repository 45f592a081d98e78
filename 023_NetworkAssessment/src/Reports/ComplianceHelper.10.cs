/*
 * Builds the Word report sections for compliance output: a per-domain table of each computer's
 * Security Center and installed-service entries with enabled marks, time server tables grouped by
 * domain, and queries that gather non-domain Linux computers with their listening ports. Each
 * method picks its localized strings by module, from either the "Full Detail Report" or the "GDPR
 * Evidence Of Compliance" resource set. Tables go through ReportModernUtil or the classic
 * OfficeWordAPIUtil calls according to the static ReportModernizationEnabled flag. That flag is
 * read again at each header, row and style step, so it must not change while one table is being
 * built. Summary-only reports cap rows through GetMaxRows and then add a paragraph counting the
 * rows left out. GetNonADLinuxComputers yields four-string lists, which match the four columns
 * that AddRowToDocNonADServersTable expects.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.NetworkAssessmentReports;

namespace NetworkAssessment.Reports
{
    public partial class ComplianceHelper
    {
        /// <summary>
        /// Writes a domain heading and a three-column table (computer, entry name, enabled mark),
        /// adds it to the document body and returns it. The list maps computer name to computer id
        /// and is enumerated in sorted name order. Decommissioned ids are skipped, and
        /// savedServices is passed through to GetEndpointSoftware to shape the entry list for each
        /// computer.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table AddSecurityAndBackupTableNameBackupOnly(
            Independentsoft.Office.Word.WordDocument assessmentDoc,
            AssessmentData data,
            string domainName,
            SortedDictionary<string, int> list,
            bool firstTable,
            List<int> decommissionedComputerIds,
            bool isHipaa,
            global::NetworkAssessment.Survey.Model.Survey.InFormModule module,
            string[] savedServices)
        {
            // The Full Detail Report strings are loaded first as defaults, so a module other than
            // NA or GDPR still gets every heading.
            string resourcePath = "Full Detail Report";
            string domainSheading = IL8NHelper._getstring(resourcePath, "S7", "Domain");
            string computerNameSheading = IL8NHelper._getstring(resourcePath, "S162", "Computer Name");
            string companyBackupSheading = IL8NHelper._getstring(resourcePath, "S393", "Backup");
            string currentSheading = IL8NHelper._getstring(resourcePath, "S395", "Current");
            string nameSheading = IL8NHelper._getstring(resourcePath, "S359", "Name");
            string noneTheString = IL8NHelper._getstring(resourcePath, "S94", "None");
            string onTheString = IL8NHelper._getstring(resourcePath, "S17", "On");
            string additionalSecurityCenterEntriesString = IL8NHelper._getstring(resourcePath, "S396", "additional Security Center entries with Full Report.");

            // NA reloads the same keys from the same resource set, which leaves the defaults
            // unchanged.
            if (module == global::NetworkAssessment.Survey.Model.Survey.InFormModule.NA)
            {
                resourcePath = "Full Detail Report";
                domainSheading = IL8NHelper._getstring(resourcePath, "S7", "Domain");
                computerNameSheading = IL8NHelper._getstring(resourcePath, "S162", "Computer Name");
                companyBackupSheading = IL8NHelper._getstring(resourcePath, "S393", "Backup");
                currentSheading = IL8NHelper._getstring(resourcePath, "S395", "Current");
                nameSheading = IL8NHelper._getstring(resourcePath, "S359", "Name");
                noneTheString = IL8NHelper._getstring(resourcePath, "S94", "None");
                onTheString = IL8NHelper._getstring(resourcePath, "S17", "On");
                additionalSecurityCenterEntriesString = IL8NHelper._getstring(resourcePath, "S396", "additional Security Center entries with Full Report.");
            }
            else if (module == global::NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR)
            {
                // The GDPR resource set uses different keys for the same headings, for example
                // S292 instead of S393 for "Backup".
                resourcePath = "GDPR Evidence Of Compliance";
                domainSheading = IL8NHelper._getstring(resourcePath, "S291", "Domain");
                computerNameSheading = IL8NHelper._getstring(resourcePath, "S151", "Computer Name");
                companyBackupSheading = IL8NHelper._getstring(resourcePath, "S292", "Backup");
                currentSheading = IL8NHelper._getstring(resourcePath, "S156", "Current");
                nameSheading = IL8NHelper._getstring(resourcePath, "S154", "Name");
                noneTheString = IL8NHelper._getstring(resourcePath, "S157", "None");
                onTheString = IL8NHelper._getstring(resourcePath, "S155", "On");
                additionalSecurityCenterEntriesString = IL8NHelper._getstring(resourcePath, "S293", "additional Security Center entries with Full Report.");
            }

            // A non-first table gets one extra blank paragraph, which separates it from the
            // previous domain's table.
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // The choice between the modern and classic table here must match the header and row
            // calls below, which branch on the same flag.
            Independentsoft.Office.Word.Tables.Table table;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            }
            else
            {
                table = OfficeWordAPIUtil.BasicTable();
            }

            // The header has two rows. Row one has a Computer Name cell that starts a vertical
            // merge and a Backup heading spanning two grid columns. Row two continues that merge
            // and places the two sub-headings under the span.
            Row row1 = new Row();
            // This white single bottom border is attached to the spanning Backup heading once both
            // header rows are in the table.
            BottomBorder bottomBorder = new BottomBorder();
            bottomBorder.Style = StandardBorderStyle.Single;
            bottomBorder.Color = OfficeWordAPIUtil.WhiteTextColor;
            Cell domainNameCell = OfficeWordAPIUtil.CreateCell(computerNameSheading, Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 18, "center");
            domainNameCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            Cell nameBackupCell = OfficeWordAPIUtil.CreateCell(companyBackupSheading, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 20, "center");
            nameBackupCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            // With GridSpan 2, row one's two cells cover three grid columns, which lines them up
            // with row two's three cells and the three cells of each data row.
            nameBackupCell.GridSpan = 2;
            row1.Add(domainNameCell);
            row1.Add(nameBackupCell);

            Row row2 = new Row();
            Cell domainNameCell2 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 18, "");
            domainNameCell2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            Cell securityCenterCell = OfficeWordAPIUtil.CreateCell(currentSheading, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 10, "");
            securityCenterCell.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignmentType.Center;
            Cell backupCell = OfficeWordAPIUtil.CreateCell(nameSheading, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 10, "");
            backupCell.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignmentType.Center;
            row2.Add(domainNameCell2);
            // Name is added before Current, so the sub-headings sit over cells[1] (entry name) and
            // cells[2] (enabled mark) in the data rows.
            row2.Add(backupCell);
            row2.Add(securityCenterCell);

            if (OfficeWordAPIUtil.ReportModernizationEnabled) {
                ReportModernUtil.AddHeaderRowToTableReportModernization(table, row1, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                ReportModernUtil.AddHeaderRowToTableReportModernization(table, row2, 0, OfficeWordAPIUtil.ReportModernizationTableType);
            } else {
                OfficeWordAPIUtil.AddHeaderRowToTable(table, row1, 0);
                OfficeWordAPIUtil.AddHeaderRowToTable(table, row2, 0);
            }

            // Both header rows are marked to repeat, so the two-row header appears again at the
            // top of each page the table crosses.
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(row1);
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(row2);
            nameBackupCell.BottomBorder = bottomBorder;

            // rows counts every entry, including those past the cap and those decommissioned, so
            // after the loop it equals list.Count. For example, if GetMaxRows gave 10 for 25
            // entries, the summary footer would report 15.
            int maxRows = GetMaxRows(data.onlySummary, list.Count);
            int rows = 0;

            int domainCount = 1;
            foreach (KeyValuePair<string, int> entry in list)
            {
                rows++;
                // Uses continue rather than break, so rows keeps counting the rest of the entries
                // for the footer. The cap is checked before the decommission check, so
                // decommissioned computers within the first maxRows still take a slot.
                if (rows > maxRows)
                {
                    continue;
                }
                string computerName = entry.Key;
                int computerId = entry.Value;

                if (decommissionedComputerIds != null && decommissionedComputerIds.Contains(computerId))
                {
                    continue;
                }

                // GetEndpointSoftware fills all four lists by ref, but this table reads only
                // securityCenters.
                List<SecurityCenter> installedServices6 = new List<SecurityCenter>();
                List<SecurityCenter> installedServices32 = new List<SecurityCenter>();
                List<SecurityCenter> installedServicesNonStandard = new List<SecurityCenter>();
                List<SecurityCenter> securityCenters = new List<SecurityCenter>();
                data.GetEndpointSoftware(computerId, ref installedServices6, ref installedServices32, ref installedServicesNonStandard, ref securityCenters, savedServices);

                // Each computer gets at least one row. With no entries it gets one placeholder
                // row; with three entries it gets three rows, and the first of them carries the
                // computer name.
                int securityCenterCount = 0;
                if (securityCenters.Count == 0) securityCenterCount = 1;
                else securityCenterCount = securityCenters.Count;

                if (securityCenterCount > 0) domainCount++;

                // The backup text and color come from the computers.wmiWorks value. A
                // case-insensitive "true" gives the localized None string, in table text color for
                // HIPAA and red otherwise. Any other value, including an empty result, gives the
                // literal "None" in red. These values appear only in the placeholder row.
                string localBackupText = "";
                string localTextColor = "tabletext";
                String backup = "";
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + computerId.ToString(),
                    ref backup);
                if (backup.ToLower() == "true")
                {
                    localBackupText = noneTheString;
                    if (!isHipaa)
                    {
                        localTextColor = "red";
                    }
                }
                else
                {
                    localBackupText = "None";
                    localTextColor = "red";
                }

                // Each row is attached to the table while its three cells are still empty, and the
                // cells are filled afterwards through the cells array.
                for (int i = 0; i < securityCenterCount; i++)
                {
                    Row row = new Row();
                    Independentsoft.Office.Word.Tables.Cell[] cells = new Cell[3];
                    for (int j = 0; j < cells.Length; j++)
                        cells[j] = new Independentsoft.Office.Word.Tables.Cell();

                    for (int j = 0; j < cells.Length; j++)
                        row.Add(cells[j]);
                    if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    {
                        ReportModernUtil.AddRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddRowToTable(table, row);
                    }

                    // center stays null when i is past the end of securityCenters, which happens
                    // for the single placeholder row when the list is empty.
                    SecurityCenter center = null;
                    try
                    {
                        if( i < securityCenters.Count ) center = securityCenters[i];
                    }
                    catch { }

                    // The first row of a computer shows its name. In modern mode it starts a
                    // vertical merge, and later rows continue that merge with an empty paragraph,
                    // so the name covers all of the computer's rows.
                    if (i == 0)
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(computerName, Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false, false, false, "tabletext"));

                        if (OfficeWordAPIUtil.ReportModernizationEnabled) {
                            cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                        }
                    }
                    else
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false, false, false, "tabletext"));
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }

                    // Only the classic layout draws a single right border after the computer
                    // column.
                    if (!OfficeWordAPIUtil.ReportModernizationEnabled) {
                        cells[0].RightBorder = new Independentsoft.Office.Word.RightBorder(StandardBorderStyle.Single);
                    }

                    if (center == null)
                    {
                        // The placeholder row pairs the backup text with a "false" mark in the
                        // third column.
                        if (i == 0)
                        {
                            cells[1].Add(OfficeWordAPIUtil.CreateParagraph(localBackupText,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false, false, false, localTextColor));

                            cells[2].Add(OfficeWordAPIUtil.GetMark("false"));
                        }
                        else
                        {
                            cells[1].Add(OfficeWordAPIUtil.CreateParagraph(
                            "",
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false, false, false));

                            cells[2].Add(OfficeWordAPIUtil.CreateParagraph(
                            "",
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false, false, false));

                            cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                            cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        }
                    }
                    else
                    {
                        // Entries whose from value is "sc" get the Security Center logo, and all
                        // others get the installed-services logo. The entry name is then appended
                        // to the same run after a space.
                        Run icon = OfficeWordAPIUtil.SecurityCenter_Logo();
                        if (center.from != "sc")
                        {
                            icon = OfficeWordAPIUtil.InstalledServices_Logo();
                        }
                        icon.AddText(" " + center.Name);
                        global::Independentsoft.Office.Word.Paragraph serviceP =
                            OfficeWordAPIUtil.CreateParagraph("",
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false, false, false, "tabletext");
                        serviceP.Add(icon);
                        OfficeWordAPIUtil.SetParagraphTextColor(serviceP, "tabletext");

                        cells[1].Add(serviceP);

                        // The mark in the third column reflects the entry's IsEnabled value.
                        cells[2].Add(OfficeWordAPIUtil.GetMark(center.IsEnabled));
                    }

                    // The logon columns are queried for every row of the computer, and every query
                    // returns the same result. GetBestDateTime chooses between lastLogon and
                    // lastLogonTimestamp. If the run date is more than 30 days after that choice,
                    // the whole row is shown in the "disabled" color: 31 days greys it, exactly 30
                    // does not.
                    DataTable dtDateCompare = new DataTable();
                    data.db.GetDataTable("select lastLogon, lastLogonTimestamp from computers where id = " + computerId.ToString(), ref dtDateCompare);
                    if (dtDateCompare.Rows.Count > 0)
                    {
                        DataRow dr = dtDateCompare.Rows[0];
                        string computerLastLogon = SQLiteDatabase.GetStringFromDataRow(dr, 0);
                        string computerLastLogonTimestamp = SQLiteDatabase.GetStringFromDataRow(dr, 1);
                        string computerBestLogonSource = "";

                        DateTime computerRealDateTime = AssessmentData.GetBestDateTime(computerLastLogon, computerLastLogonTimestamp, ref computerBestLogonSource);
                        // AddDays throws ArgumentOutOfRangeException when the chosen date is
                        // within 30 days of DateTime.MaxValue. The empty catch then leaves the
                        // row's color as it is.
                        try
                        {
                            DateTime reportDate = data.runDate;
                            if (reportDate > computerRealDateTime.AddDays(30))
                                OfficeWordAPIUtil.SetRowTextColor(row, "disabled");
                        }
                        catch
                        {

                        }
                    }
                }
            }

            // Only the modern layout applies a table style. Text sizing applies in both modes, and
            // the table goes straight into the body, not through a page chunk manager.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ApplyTableStyle(table, 2, false, 1);
            }
            OfficeWordAPIUtil.TableTextSize(table);
            assessmentDoc.Body.Add(table);
            // In summary mode the footer gives rows minus maxRows, followed by the localized
            // "additional Security Center entries" text.
            if (data.onlySummary)
            {
                int remaining = rows - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, remaining.ToString() + " " + additionalSecurityCenterEntriesString, HorizontalAlignmentType.Center, false, true);
            }
            return table;
        }



        /// <summary>
        /// Writes one time-server table per domain, in the sorted key order of GetTimeServers, and
        /// then the group keyed "No Domain" last. If no table was written, it adds a single
        /// centered message instead. forCm2 is checked first, so it overrides the module when
        /// choosing strings.
        /// </summary>
        public static void AddTimeServersSection(ref Independentsoft.Office.Word.WordDocument assessmentDoc, AssessmentData data, Survey.Model.Survey.InFormModule module, PageChunkManager pcm = null, bool forCm2 = false, bool renameNoDomainToOther = false)
        {
            string resourcePath = "Full Detail Report";
            string noDomain = IL8NHelper._getstring(resourcePath, "S342", "No Domain");
            string noTSString = IL8NHelper._getstring(resourcePath, "S257", "No Time Servers were discovered.");

            if (forCm2)
            {
                resourcePath = "Full Detail Report";
                noDomain = IL8NHelper._getstring(resourcePath, "S342", "No Domain");
                noTSString = IL8NHelper._getstring(resourcePath, "S257", "No Time Servers were discovered.");
            }
            else if (module == global::NetworkAssessment.Survey.Model.Survey.InFormModule.NA)
            {
                resourcePath = "Full Detail Report";
                // In the NA and GDPR branches, the heading for domainless servers comes from
                // GetOtherOrNoDomainString, which depends on renameNoDomainToOther.
                noDomain = NetworkLargeFullDetail2.GetOtherOrNoDomainString(renameNoDomainToOther);
                noTSString = IL8NHelper._getstring(resourcePath, "S257", "No Time Servers were discovered.");
            }
            else if (module == global::NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR)
            {
                resourcePath = "GDPR Evidence Of Compliance";
                noDomain = NetworkLargeFullDetail2.GetOtherOrNoDomainString(renameNoDomainToOther);
                noTSString = IL8NHelper._getstring(resourcePath, "S294", "No Time Servers were discovered.");
            }

            SortedDictionary<string, List<TimeServer>> timeServerList = data.GetTimeServers(renameNoDomainToOther);
            bool firstTable = true;

            //first output servers with domains
            foreach (KeyValuePair<string, List<TimeServer>> Entry in timeServerList)
            {
                string domain = (string)Entry.Key;
                // The "No Domain" group is held back here so that it prints after every named
                // domain, under the noDomain heading instead of its key.
                if (domain == "No Domain")
                {
                    continue;
                }

                List<TimeServer> servers = (List<TimeServer>)Entry.Value;
                // A domain with an empty server list writes no table and leaves firstTable
                // unchanged.
                if (servers.Count > 0)
                {
                    AddTimeServersTable(ref assessmentDoc, data, domain, servers, firstTable, module, pcm);
                    firstTable = false;
                }
            }
            //Then print servers w/o domains
            if (timeServerList.ContainsKey("No Domain"))
            {
                AddTimeServersTable(ref assessmentDoc, data, noDomain, timeServerList["No Domain"], firstTable, module, pcm);
                firstTable = false;
            }

            //If no tables were able to be output then that means no servers were discovered
            if (firstTable)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, noTSString, HorizontalAlignmentType.Center, false, true);
            }
        }


        /// <summary>
        /// Add's a table of servers that belong to the same domain
        /// </summary>
        /// <param name="assessmentDoc"></param>
        /// <param name="data"></param>
        /// <param name="domainName"></param>
        /// <param name="servers"></param>
        /// <param name="firstTable"></param>
        public static void AddTimeServersTable(ref Independentsoft.Office.Word.WordDocument assessmentDoc, AssessmentData data, string domainName, List<TimeServer> servers, bool firstTable, Survey.Model.Survey.InFormModule module, PageChunkManager pcm)
        {
            // Writes a heading and a two-column table (name, IP address) for one domain's servers,
            // capped in summary mode. The table is placed through the page chunk manager helper,
            // which receives pcm as given.
            string resourcePath = "Full Detail Report";
            string domainSheading = IL8NHelper._getstring(resourcePath, "S7", "Domain");
            string computerNameSheading = IL8NHelper._getstring(resourcePath, "S264", "Time Server Name");
            string ipAddressSheading = IL8NHelper._getstring(resourcePath, "S154", "IP Address");
            string additionalTimeServerString = IL8NHelper._getstring(resourcePath, "S304", "additional Time Server");
            string withFullReportString = IL8NHelper._getstring(resourcePath, "S157", "with Full Report.");

            if (module == global::NetworkAssessment.Survey.Model.Survey.InFormModule.NA)
            {
                resourcePath = "Full Detail Report";
                domainSheading = IL8NHelper._getstring(resourcePath, "S7", "Domain");
                computerNameSheading = IL8NHelper._getstring(resourcePath, "S264", "Time Server Name");
                ipAddressSheading = IL8NHelper._getstring(resourcePath, "S154", "IP Address");
                additionalTimeServerString = IL8NHelper._getstring(resourcePath, "S304", "additional Time Server");
                withFullReportString = IL8NHelper._getstring(resourcePath, "S157", "with Full Report.");
            }
            else if (module == global::NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR)
            {
                resourcePath = "GDPR Evidence Of Compliance";
                domainSheading = IL8NHelper._getstring(resourcePath, "S291", "Domain");
                computerNameSheading = IL8NHelper._getstring(resourcePath, "S295", "Time Server Name");
                ipAddressSheading = IL8NHelper._getstring(resourcePath, "S234", "IP Address");
                additionalTimeServerString = IL8NHelper._getstring(resourcePath, "S296", "additional Time Server");
                withFullReportString = IL8NHelper._getstring(resourcePath, "S297", "with Full Report.");
            }

            // For a non-first table, a blank centered paragraph separates it from the previous
            // domain's table.
            if (!firstTable)
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, "", HorizontalAlignmentType.Center, false, true);

            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // The classic table is always built first and is replaced when modernization is on.
            Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            }
            // The two columns get equal width values, and the same array is passed to the header
            // and to every data row.
            int[] columnWidths = { 50, 50 };

            //Header Row
            Independentsoft.Office.Word.Paragraph[] compParagraphs = { OfficeWordAPIUtil.CreateParagraph(computerNameSheading, Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false),
                                                       OfficeWordAPIUtil.CreateParagraph(ipAddressSheading, Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false),
            };
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.CreateHeaderRowReportModernization(compParagraphs, columnWidths, "bottom", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
            }
            else
            {
                OfficeWordAPIUtil.CreateHeaderRow(compParagraphs, columnWidths, "bottom", table);
            }
            // domainRows starts at 1 and is checked before each row is written, so at most maxRows
            // rows appear. For example, with maxRows 3 and 5 servers, rows for i = 0..2 are
            // written and the loop stops at i = 3, when domainRows is 4.
            int maxRows = GetMaxRows(data.onlySummary, servers.Count);

            int domainRows = 1;
            for (int i = 0; i < servers.Count; i++)
            {
                TimeServer ts = servers[i];

                if (domainRows > maxRows)
                {
                    break;
                }
                Independentsoft.Office.Word.Paragraph[] paragraphs = { OfficeWordAPIUtil.CreateParagraph(ts.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false),
                                                                       OfficeWordAPIUtil.CreateParagraph(ts.Ipaddress, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false),
                };
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    ReportModernUtil.CreateRowReportModernization(paragraphs, columnWidths, table, "", 1);
                }
                else
                {
                    OfficeWordAPIUtil.CreateRow(paragraphs, columnWidths, table, "", 1);
                }
                domainRows++;
            }

            OfficeWordAPIUtil.TableTextSize(table);
            // The table is added through docBodyAddTableMultiOrSingle with the caller's pcm, which
            // AddTimeServersSection passes through and which defaults to null there.
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref assessmentDoc, pcm, table, 1);
            if (data.onlySummary)
            {
                // The footer joins the remaining count, the localized noun, the suffix from HasS
                // for that count and module, and the "with Full Report" text, with spaces between
                // them.
                int remaining = servers.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, remaining.ToString() + " " + additionalTimeServerString + HasS(remaining, module) + " " + withFullReportString, HorizontalAlignmentType.Center, false, true);
            }

        }

        /// <summary>
        /// Gets a comma separated list of the local listening ports of a computer
        /// </summary>
        /// <param name="data"></param>
        /// <param name="computerId"></param>
        /// <returns></returns>
        private static string GetNonADListeningPortsListForComputer(AssessmentData data, string computerId)
        {
            // Text that does not parse as a long returns "" without running a query. Numeric text
            // is put into the SQL from the parsed value, so "12" queries computer 12.
            long parsedComputerId;
            if (!long.TryParse(computerId, out parsedComputerId))
            {
                return "";
            }

            DataTable dt = new DataTable();
            string queryText = "select * from listeningPortsLocal where computerId  = " + parsedComputerId.ToString();

            data.db.GetDataTable(queryText, ref dt);
            string lsPortList = "";
            // Column index 2 of each listening-port row is joined with ", ", and the trailing
            // separator is then removed. Ports 80 and 443 give "80, 443, " and then "80, 443". No
            // rows gives "", and the length check skips the Remove.
            foreach (DataRow dr in dt.Rows)
            {
                lsPortList = lsPortList + SQLiteDatabase.GetStringFromDataRow(dr, 2) + ", ";
            }
            if (lsPortList.Length >= 2)
            {
                lsPortList = lsPortList.Remove(lsPortList.Length - 2, 2);
            }
            return lsPortList;
        }

        /// <summary>
        /// Returns a dictionary containing a list of Computer Name, operating system, listening ports(if could be found), and manufacturer
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Dictionary<string, System.Collections.Generic.List<string>> GetNonADLinuxComputers(AssessmentData data)
        {
            // Results are keyed by computer name. Dictionary.Add throws ArgumentException if two
            // matching rows share a name.
            Dictionary<string, List<string>> rows = new Dictionary<string, List<string>>();

            DataTable nonADComputerInfo = new DataTable();

            String searchText = NetworkLargeFullDetail2.MakeSearchTextForLinuxComputerList();

            // Only computers with domainId -1 are selected, further filtered by the search text
            // from MakeSearchTextForLinuxComputerList.
            string queryText = "select * from computers where domainId = -1 and " + searchText;

            data.db.GetDataTable(queryText, ref nonADComputerInfo);
            foreach (DataRow dr in nonADComputerInfo.Rows)
            {
                // Columns 1, 3 and 4 are read by position and manufacturer by name. The value from
                // column 1 is used as the id for the port lookup.
                string computerId = SQLiteDatabase.GetStringFromDataRow(dr, 1);
                string operatingSystem = SQLiteDatabase.GetStringFromDataRow(dr, 3);
                string computerName = SQLiteDatabase.GetStringFromDataRow(dr, 4);
                string lsPortList = GetNonADListeningPortsListForComputer(data, computerId);
                string manufacturer = SQLiteDatabase.GetStringFromDataRow(dr, "manufacturer");
                // Each value list is ordered name, operating system, port list, manufacturer,
                // which is the column order AddRowToDocNonADServersTable writes.
                rows.Add(computerName, new List<string>() { computerName, operatingSystem, lsPortList, manufacturer });
            }
            return rows;
        }

        /// <summary>
        /// Adds one centered four-column row to a non-domain servers table, using the modern or
        /// classic row builder according to the flag.
        /// </summary>
        private static void AddRowToDocNonADServersTable(List<string> columns, int[] pctWidth, Independentsoft.Office.Word.Tables.Table table)
        {
            // A list with fewer than four values adds nothing, and any values after the fourth are
            // ignored.
            if (columns.Count < 4)
                return;

            Independentsoft.Office.Word.Paragraph[] paragraphs = { OfficeWordAPIUtil.CreateParagraph(columns[0], Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false),
                                                       OfficeWordAPIUtil.CreateParagraph(columns[1], Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false),
                                                       OfficeWordAPIUtil.CreateParagraph(columns[2], Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false),
                                                       OfficeWordAPIUtil.CreateParagraph(columns[3], Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false),
            };
            // The classic call uses the CreateRow overload without the style string that the
            // modern call receives.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.CreateRowReportModernization(paragraphs, pctWidth, table, "", 1);
            }
            else
            {
                OfficeWordAPIUtil.CreateRow(paragraphs, pctWidth, table, 1);
            }
        }
    }
}
