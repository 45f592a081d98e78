/*
 * Builds the per-computer sections of a Word assessment report: a two-column system profile for
 * Windows or macOS, an endpoint security table, and a license key table. The profile methods fill
 * a table handed in by the caller. They append it to the document body only when some core
 * hardware field is present, and otherwise write a "None Detected" paragraph.
 * AddSecurityCenterTable builds a header row and loads four software lists from AssessmentData. It
 * then calls AddSecurityCenterSectionRows once per list in a fixed order, passing a row counter by
 * ref. AddLicenseKeysTable returns the table it adds, or null when it writes a message paragraph
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkAssetDetailReport
    {
        /// <summary>
        /// Every row is appended to profileTable before the emptiness test at the end, so the table
        /// is filled even when only "None Detected" ends up in the document.
        /// </summary>
        public static void AddSystemProfileWindows(WordDocument assessmentDoc, Independentsoft.Office.Word.Tables.Table profileTable, Computer computer, string[] savedServices)
        {
            // Label and value column widths in percent, giving an even 50/50 split that every row
            // of this table reuses.
            int[] cellWidths = new int[] { 50, 50 };
            OfficeApiUtil.AddRowToTable(profileTable, new string[] { IL8NHelper._getstring(category, "S113", "OS"), computer.Os.Caption }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, false, false, cellWidths, ShadingPattern.Clear);
            OfficeApiUtil.AddRowToTable(profileTable, new string[] { IL8NHelper._getstring(category, "S114", "Windows Key"), computer.WindowsKey }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, false, false, cellWidths, ShadingPattern.Clear);
            OfficeApiUtil.AddRowToTable(profileTable, new string[] { IL8NHelper._getstring(category, "S115", "Manufacturer"), computer.MakeModel }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, false, false, cellWidths, ShadingPattern.Clear);
            OfficeApiUtil.AddRowToTable(profileTable, new string[] { IL8NHelper._getstring(category, "S116", "Service Tag"), computer.ServiceTag }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, false, false, cellWidths, ShadingPattern.Clear);
            // The CPU text goes through RemoveExtraSpaces before it is placed in the row; the
            // other fields are shown as stored.
            string cpuValue = RemoveExtraSpaces(computer.Cpu);
            OfficeApiUtil.AddRowToTable(profileTable, new string[] { IL8NHelper._getstring(category, "S117", "CPU"), cpuValue }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, false, false, cellWidths, ShadingPattern.Clear);
            // The localized MB unit is appended to the raw RAM value, so "8192" is shown as "8192
            // MB" and an empty value as " MB".
            OfficeApiUtil.AddRowToTable(profileTable, new string[] { IL8NHelper._getstring(category, "S118", "RAM"), computer.Ram + " " + IL8NHelper._getstring(category, "S119", "MB") }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, false, false, cellWidths, ShadingPattern.Clear);
            foreach (MemoryBank membank in computer.MemoryBanks)
            {
                // When both Size and Speed are empty or null, the concatenation is exactly ", ",
                // and that case is cleared to an empty cell. With only one part missing, e.g. Size
                // "4096" and Speed "", the text stays "4096, ".
                string membankValue = membank.Size + ", " + membank.Speed;
                if (membankValue == ", ")
                {
                    membankValue = string.Empty;
                }
                // bool.Parse accepts only "True" or "False" (case-insensitive, surrounding
                // whitespace allowed) and throws on any other text or on null, so Available must
                // hold one of those. A label looks like "Memory Bank: DIMM0 (In Use)".
                OfficeApiUtil.AddRowToTable(profileTable, new string[] { IL8NHelper._getstring(category, "S120", "Memory Bank:") + " " + membank.Name + " (" + ((bool.Parse(membank.Available)) ? IL8NHelper._getstring(category, "S23", "Available") : IL8NHelper._getstring(category, "S121", "In Use")) + ")", membankValue }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, false, false, cellWidths, ShadingPattern.Clear);
            }
            foreach (Disk disk in computer.Disks)
            {
                // One row per disk, e.g. label "Disk (C:) Size" and value "500 GB", with Total
                // printed as stored.
                OfficeApiUtil.AddRowToTable(profileTable, new string[] { IL8NHelper._getstring(category, "S122", "Disk") + " (" + disk.Drive + ") " + IL8NHelper._getstring(category, "S123", "Size"), disk.Total + " " + IL8NHelper._getstring(category, "S25", "GB") }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, false, false, cellWidths, ShadingPattern.Clear);
            }

            // Called after the last row is added, so the shading pass sees the complete table
            // including memory bank and disk rows.
            SetColumnColor(profileTable, 0, System.Drawing.Color.WhiteSmoke);
            // The table is shown if any of Cpu, Os.Caption or MakeModel is non-empty, or if Ram is
            // non-empty and not "0". Windows key, service tag, memory banks and disks do not count
            // toward this test.
            if (string.IsNullOrEmpty(computer.Cpu) && string.IsNullOrEmpty(computer.Os.Caption) && string.IsNullOrEmpty(computer.MakeModel) && (string.IsNullOrEmpty(computer.Ram) || computer.Ram == "0"))
            {
                // This message uses a fixed size of 20 rather than tableFontSize, with the last
                // flag set.
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }
            else
            {
                assessmentDoc.Body.Add(profileTable);
            }
        }

        /// <summary>
        /// Same layout as the Windows profile, but without the Windows Key and Service Tag rows. It
        /// ends with a Miscellaneous row filled from computer.macComputer. That object and its
        /// hardware, software, diagnostics and firewall members are dereferenced directly, so each
        /// must be non-null.
        /// </summary>
        public static void AddSystemProfileMacOs(WordDocument assessmentDoc, Independentsoft.Office.Word.Tables.Table profileTable, Computer computer)
        {
            int[] cellWidths = new int[] { 50, 50 };
            MacComputer mac = computer.macComputer;
            OfficeApiUtil.AddRowToTable(profileTable, new string[] { IL8NHelper._getstring(category, "S113", "OS"), computer.Os.Caption }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, false, false, cellWidths, ShadingPattern.Clear);
            OfficeApiUtil.AddRowToTable(profileTable, new string[] { IL8NHelper._getstring(category, "S115", "Manufacturer"), computer.MakeModel }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, false, false, cellWidths, ShadingPattern.Clear);
            // The CPU row comes from the Mac processor name and speed joined by a space, not from
            // computer.Cpu. Even so, the emptiness check at the end still tests computer.Cpu.
            string cpuValue = RemoveExtraSpaces(mac.hardware.processorName + " " + computer.macComputer.hardware.processorSpeed);
            OfficeApiUtil.AddRowToTable(profileTable, new string[] { IL8NHelper._getstring(category, "S117", "CPU"), cpuValue }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, false, false, cellWidths, ShadingPattern.Clear);
            OfficeApiUtil.AddRowToTable(profileTable, new string[] { IL8NHelper._getstring(category, "S118", "RAM"), computer.Ram + " " + IL8NHelper._getstring(category, "S119", "MB") }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, false, false, cellWidths, ShadingPattern.Clear);
            foreach (MemoryBank membank in computer.MemoryBanks)
            {
                string membankValue = membank.Size + ", " + membank.Speed;
                if (membankValue == ", ")
                {
                    membankValue = string.Empty;
                }
                OfficeApiUtil.AddRowToTable(profileTable, new string[] { IL8NHelper._getstring(category, "S120", "Memory Bank:") + " " + membank.Name + " (" + ((bool.Parse(membank.Available)) ? IL8NHelper._getstring(category, "S23", "Available") : IL8NHelper._getstring(category, "S121", "In Use")) + ")", membankValue }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, false, false, cellWidths, ShadingPattern.Clear);
            }
            foreach (Disk disk in computer.Disks)
            {
                OfficeApiUtil.AddRowToTable(profileTable, new string[] { IL8NHelper._getstring(category, "S122", "Disk") + " (" + disk.Drive + ") " + IL8NHelper._getstring(category, "S123", "Size"), disk.Total + " " + IL8NHelper._getstring(category, "S25", "GB") }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, false, false, cellWidths, ShadingPattern.Clear);
            }

            // The Miscellaneous row is assembled by hand because its value cell takes an array of
            // lines through AddParagraphToCell rather than a single string.
            Row r = new Row();
            Cell c = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S125", "Miscellaneous"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, false, false, cellWidths[0], ShadingPattern.Clear);
            r.Add(c);

            Cell c1 = new Cell();
            // The value cell is given the same percent width as cellWidths[1] so it lines up with
            // the 50/50 rows above it.
            c1.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, cellWidths[1]);
            c1.Shading = new Shading(ShadingPattern.Clear);
            // Section titles (Hardware, Software, Power On Self-Test, Firewall) are unindented,
            // and their fields are prefixed with three spaces. Each field is its localized label,
            // a space and the raw value, so a missing value leaves the label alone.
            string[] cellDetail = new string[]
                                      {
                                          IL8NHelper._getstring(category, "S126", "Mac OS Specific:") + " ",
                                          IL8NHelper._getstring(category, "S127", "Hardware Overview"), 
                                          "   " + IL8NHelper._getstring(category, "S128", "Model Name:") + " " + mac.hardware.modelName,
                                          "   " + IL8NHelper._getstring(category, "S129", "Model Identifier:") + " " + mac.hardware.modelIdentifier,
                                          "   " + IL8NHelper._getstring(category, "S130", "Processor Name:") + " " + mac.hardware.processorName,
                                          "   " + IL8NHelper._getstring(category, "S131", "Processor Speed:") + " " + mac.hardware.processorSpeed,
                                          "   " + IL8NHelper._getstring(category, "S132", "Number Of Processors:") + " " + mac.hardware.numberOfProcessors,
                                          "   " + IL8NHelper._getstring(category, "S133", "Total Number Of Cores:") + " " + mac.hardware.totalNumberOfCores,
                                          "   " + IL8NHelper._getstring(category, "S134", "L2 Cache:") + " " + mac.hardware.l2Cach,
                                          "   " + IL8NHelper._getstring(category, "S135", "Memory:") + " " + mac.hardware.memory,
                                          "   " + IL8NHelper._getstring(category, "S136", "Bus Speed:") + " " + mac.hardware.busSpeed,
                                          "   " + IL8NHelper._getstring(category, "S137", "Boot ROM Version:") + " " + mac.hardware.bootROMVersion,
                                          "   " + IL8NHelper._getstring(category, "S138", "SMC Version (system):") + " " + mac.hardware.smcVersion,
                                          "   " + IL8NHelper._getstring(category, "S139", "Serial Number (system):") + " " + mac.hardware.serialNumber,
                                          "   " + IL8NHelper._getstring(category, "S140", "Hardware UUID:") + " " + mac.hardware.hardwareUUID,
                                          IL8NHelper._getstring(category, "S141", "Software Overview"), 
                                          "   " + IL8NHelper._getstring(category, "S142", "System Version:") + " " + mac.software.systemVersion,
                                          "   " + IL8NHelper._getstring(category, "S143", "Kernel Version:") + " " + mac.software.kernelVersion,
                                          "   " + IL8NHelper._getstring(category, "S144", "Boot Volume:") + " " + mac.software.bootVolume,
                                          "   " + IL8NHelper._getstring(category, "S145", "Boot Mode:") + " " + mac.software.bootMode,
                                          "   " + IL8NHelper._getstring(category, "S146", "Secure Virtual Memory:") + " " + mac.software.secureVirtualMemory,
                                         "   " + IL8NHelper._getstring(category, "S147", "64-bit Kernel and Extensions:") + " " + mac.software.sixtyFourBitKernelAndExtensions,
                                          IL8NHelper._getstring(category, "S148", "Power On Self-Test"), 
                                          "   " + IL8NHelper._getstring(category, "S149", "Last Run:") + " " + mac.diagnostics.lastRun,
                                          "   " + IL8NHelper._getstring(category, "S150", "Result:") + " " + mac.diagnostics.result,
                                          IL8NHelper._getstring(category, "S151", "Firewall Settings"), 
                                          "   " + IL8NHelper._getstring(category, "S152", "Mode:") + " " + mac.firewall.mode,
                                         "   " + IL8NHelper._getstring(category, "S153", "Firewall Logging:") + " " + mac.firewall.firewallLogging,
                                         "   " + IL8NHelper._getstring(category, "S154", "Stealth Mode:") + " " + mac.firewall.stealthMode
                                      };
            OfficeApiUtil.AddParagraphToCell(c1, cellDetail, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, false, false);
            r.Add(c1);
            // Added after the memory bank and disk rows, so Miscellaneous is always the last row
            // of the Mac profile.
            profileTable.Add(r);

            SetColumnColor(profileTable, 0, System.Drawing.Color.WhiteSmoke);
            // Unlike the Windows check, a RAM value of "0" counts as present here, so the table is
            // still added in that case.
            if (string.IsNullOrEmpty(computer.Cpu) && string.IsNullOrEmpty(computer.Os.Caption) && string.IsNullOrEmpty(computer.MakeModel) && string.IsNullOrEmpty(computer.Ram))
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }
            else
            {
                assessmentDoc.Body.Add(profileTable);
            }
        }

        /// <summary>
        /// Builds a three-column table at 50% of the page width: name, enabled mark and up-to-date
        /// mark. Below the header it has one block of rows per category.
        /// </summary>
        public static void AddSecurityCenterTable(WordDocument assessmentDoc, int computerId, NetworkAssessment.SQLite.Data.AssessmentData data, bool isHipaa, string[] savedServices)
        {
            Independentsoft.Office.Word.Tables.Table table = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.SingleLine);
            table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 50);

            Row headerRow = new Row();
            // Header = True makes Word repeat this row at the top of each page the table spans,
            // and CantSplit = False lets rows break across a page.
            headerRow.Header = ExtendedBoolean.True;
            headerRow.CantSplit = ExtendedBoolean.False;
            Cell nameCell = new Cell();
            // The three header cells are bold, and their widths of 75, 10 and 15 percent add up to
            // the full table width.
            nameCell.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);
            nameCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S104", "Name"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, true, false));
            nameCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 75);
            Cell onCell = new Cell();
            onCell.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);
            onCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S105", "On"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, true, false));
            onCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 10);
            Cell upToDateCell = new Cell();
            upToDateCell.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);
            upToDateCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S106", "Current"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, true, false));
            upToDateCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 15);
            headerRow.Add(nameCell);
            headerRow.Add(onCell);
            headerRow.Add(upToDateCell);
            table.Add(headerRow);

            // The lists are created empty here and filled by GetEndpointSoftware through ref; the
            // savedServices array is passed along to that query.
            List<SecurityCenter> av = new List<SecurityCenter>();
            List<SecurityCenter> spyware = new List<SecurityCenter>();
            List<SecurityCenter> firewall = new List<SecurityCenter>();
            List<SecurityCenter> backup = new List<SecurityCenter>();
            data.GetEndpointSoftware(computerId, ref av, ref spyware, ref firewall, ref backup, savedServices);

            // The counter starts at 1 for the header row. Each section call adds one per entry
            // row, or one for a "None" row, but nothing for its heading row; e.g. two antivirus
            // entries take it from 1 to 3.
            int currentRow = 1;
            // Sections are emitted in this fixed order: antivirus, antispyware, firewall, backup.
            AddSecurityCenterSectionRows(table, IL8NHelper._getstring(category, "S101", "Antivirus"), av, ref currentRow, isHipaa);
            AddSecurityCenterSectionRows(table, IL8NHelper._getstring(category, "S102", "Antispyware"), spyware, ref currentRow, isHipaa);
            AddSecurityCenterSectionRows(table, IL8NHelper._getstring(category, "S155", "Firewall"), firewall, ref currentRow, isHipaa);
            AddSecurityCenterSectionRows(table, IL8NHelper._getstring(category, "S124", "Backup"), backup, ref currentRow, isHipaa);
            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Writes a heading row spanning all three columns, followed by either a single "None" row
        /// or one row per SecurityCenter entry. currentRow grows by the number of those rows.
        /// </summary>
        public static void AddSecurityCenterSectionRows(Independentsoft.Office.Word.Tables.Table table, string name, List<SecurityCenter> list, ref int currentRow, bool isHipaa)
        {
            // Entry rows use a fixed size of 18, while the heading row uses tableFontSize.
            int fontSize = 18;
            Row sectionRow = new Row();
            sectionRow.CantSplit = ExtendedBoolean.False;
            Cell mergedCell = new Cell();
            mergedCell.Add(OfficeApiUtil.CreateParagraph(name, HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, true, false));
            mergedCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 75);
            mergedCell.GridSpan = 3;
            sectionRow.Add(mergedCell);
            table.Add(sectionRow);

            System.Drawing.Image image = null;
            int imageSize = (int)(14);
            // With an empty list, one "None" cell spans all three columns. It is red unless
            // isHipaa is set, in which case the default color is used.
            if (list.Count < 1)
            {
                Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
                Independentsoft.Office.Word.Tables.Cell cell = new Independentsoft.Office.Word.Tables.Cell();
                if (isHipaa)
                {
                    cell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S156", "None"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false));
                }
                else
                {
                    cell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S156", "None"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, new Independentsoft.Office.Word.Color("red")));
                }
                cell.GridSpan = 3;
                row.Add(cell);
                table.Add(row);
                currentRow++;
            }
            else
            {
                foreach (SecurityCenter ss in list)
                {
                    Row row = new Row();
                    Cell[] cells = new Cell[3];
                    for (int i = 0; i < cells.Length; i++) cells[i] = new Cell();
                    bool isServerData = false;
                    // Entries whose from value is exactly "sc" get imageSc; every other value gets
                    // imageSv and is treated as server data, which hides the up-to-date mark.
                    if (ss.from == "sc") image = imageSc; else { image = imageSv; isServerData = true; }
                    cells[0].Add(OfficeApiUtil.CreateParagraphWithImage(image, imageSize, imageSize, ss.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false));
                    // IsEnabled is lowercased and compared to "true", so "True" or "TRUE" shows a
                    // checkmark and any other text shows an x. The template paragraphs are cloned
                    // so each cell gets its own instance.
                    cells[1].Add((ss.IsEnabled.ToLower() == "true") ? checkmarkParagraph.Clone() : xParagraph.Clone());
                    // The third cell is a blank gray paragraph for server data, or when the
                    // section name equals the literal "Firewall" or "Backup". The comparison uses
                    // the name text passed in, which with the English defaults covers those two
                    // sections.
                    if (((name == "Firewall" || name == "Backup")) | isServerData)
                        cells[2].Add(OfficeApiUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, fontSize, false, false, new Independentsoft.Office.Word.Color("gray")));
                    else
                        cells[2].Add((ss.UpToDate.ToLower() == "true") ? checkmarkParagraph.Clone() : xParagraph.Clone());
                    // Cells are added in index order to match the header: name with icon, enabled,
                    // up to date.
                    for (int i = 0; i < cells.Length; i++) row.Add(cells[i]);
                    row.CantSplit = ExtendedBoolean.False;
                    table.Add(row);
                    currentRow++;
                }
            }
        }

        /// <summary>
        /// Returns the table after adding it to the document, or null after writing a centered
        /// message when there is nothing to list. This section uses the OfficeWordAPIUtil helpers
        /// rather than OfficeApiUtil.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table AddLicenseKeysTable(WordDocument assessmentDoc, Computer computer, NetworkAssessment.SQLite.Data.AssessmentData data)
        {
            // Keys are queried by the computer's database id before the WMI check, so the query
            // runs even when the result is discarded.
            List<ProductSerialKey> serialKeys = data.GetProductSerialKeysForComputer(computer.dbId);

            // The WMI check comes first, so "Unable to scan" is written even if stored keys exist.
            if (!computer.WmiWorks)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Center, false, true, false);
                return null;
            }

            // With WMI working but no keys, "None Detected" is written and no table is built.
            if (serialKeys.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Center, false, true, false);
                return null;
            }

            Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
            int[] cellWidths = new int[] { 50, 50 };

            Paragraph[] headers = new Paragraph[2];
            headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S37", "Application Name"), HorizontalAlignmentType.Center, true, false, false);
            headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S160", "License Key"), HorizontalAlignmentType.Center, true, false, false);
            // The header row uses the same 50/50 widths as the data rows below it.
            OfficeWordAPIUtil.CreateHeaderRow(headers, cellWidths, "", table);

            foreach (ProductSerialKey key in serialKeys)
            {
                string serial = key.serial;
                // A non-empty key is appended in parentheses, e.g. serial "ABC" and key "XYZ" give
                // "ABC (XYZ)", while an empty key leaves "ABC". A null key also passes the test
                // and gives "ABC ()".
                if (key.key != "") serial = serial + " (" + key.key + ")";
                // The application column reads "publisher - productName".
                string productIdString = key.publisher + " - " + key.productName;
                Paragraph[] rows = new Paragraph[2];
                rows[0] = OfficeWordAPIUtil.CreateParagraph(productIdString, HorizontalAlignmentType.Center, false, false, false);
                rows[1] = OfficeWordAPIUtil.CreateParagraph(serial, HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.CreateRow(rows, cellWidths, table, "");
            }

            // Text sizing is applied once after all rows exist, just before the table is appended
            // to the document body.
            OfficeWordAPIUtil.TableTextSize(table);
            assessmentDoc.Body.Add(table);
            return table;
        }
    }
}
