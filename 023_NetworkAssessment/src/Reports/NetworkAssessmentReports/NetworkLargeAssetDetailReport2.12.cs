/*
 * Builds the macOS part of a per-computer asset detail Word report, with one static method per
 * report section. Each section method first asks CustomReportHelperNA for a title and optional
 * intro text from the custom report template, passing a localized default title. It writes those
 * as a Heading 3, a blank paragraph and the text, and then adds a table. The system, hardware,
 * self-test, firewall and memory sections read fields of computer.macComputer into two-column
 * label/value tables. The patch, database, web server and share sections fetch row lists from
 * AssessmentData, and all but the patch section write a "None Detected" line when the list is
 * empty. Content is added to the document in call order, so the order in which a caller invokes
 * these methods sets the order of the sections.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using MindFusion.Diagramming;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using NetworkAssessment.Util.CustomReports;
using static NetworkAssessment.Reports.Util.ReportModernUtil;
using Newtonsoft.Json;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport2
    {
        #region MacOS System (/Computer/macos) Section

        /// <summary>
        /// Add the Macintosh OS System Profile section
        /// </summary>
        /// <param name="doc">The Word document to add the table to</param>
        /// <param name="computer">The Mac set of report info gathered by the agents</param>
        public static void AddMacOsSystemProfileSection(WordDocument doc, Computer computer, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            // Both start empty and are filled through ref by GetSectionTitleAndText: sectionTitle
            // becomes the heading below, and parsedText becomes the optional intro text.
            string sectionTitle = "";
            string parsedText = "";
            // The literal "System Software Profile" is the key looked up in the template, and the
            // localized string is passed as the default title for that lookup.
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref parsedText, "System Software Profile", IL8NHelper._getstring(category, "S192", "System Software Profile"));

            // The heading, a blank paragraph and then the intro text (added only when it is not
            // null or empty) come first, so the table that follows sits under them.
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, parsedText);

            // The table is built in memory here and only becomes part of the document when
            // doc.Body.Add runs at the end.
            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Two columns at 30 and 70, for the label and the value. The same array goes to the
            // header and to every AddRowIfNotEmpty call so their cells line up.
            var columnWidthsTable1 = new int[] { 30, 70 };
            var headerValuesTable1 = new Paragraph[]
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S192", "System Software Profile"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false),
            };
            // The second header cell is an empty paragraph, so the section name appears only over
            // the label column.
            ReportModernUtil.CreateHeaderRowReportModernization(headerValuesTable1, columnWidthsTable1, "", table);

            // Every row pairs a localized label with one field of the software profile, in this
            // fixed order.
            var msc = computer.macComputer;
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S237", "System Version"), msc.software.systemVersion, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S238", "Kernel Version"), msc.software.kernelVersion, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S239", "Boot Volume"), msc.software.bootVolume, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S240", "Boot Mode"), msc.software.bootMode, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S241", "Secure Virtual Memory"), msc.software.secureVirtualMemory, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S242", "64-bit Kernel and Extensions"), msc.software.sixtyFourBitKernelAndExtensions, columnWidthsTable1);

            // Text size is applied after all rows have been added, so it can reach each of them.
            // The table is then added after the heading and intro text.
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Add the Macintosh OS Hardware Profile section
        /// </summary>
        /// <param name="doc">The Word document to add the table to</param>
        /// <param name="computer">The Mac set of report info gathered by the agents</param>
        public static void AddMacOsHardwareProfileSection(WordDocument doc, Computer computer, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string parsedText = "";
            // Same title lookup as the system section, keyed by "Hardware Profile".
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref parsedText, "Hardware Profile", IL8NHelper._getstring(category, "S193", "Hardware Profile"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, parsedText);

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Same 30/70 label and value layout as the other profile tables.
            var columnWidthsTable1 = new int[] { 30, 70 };
            var headerValuesTable1 = new Paragraph[]
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S193", "Hardware Profile"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false),
            };
            ReportModernUtil.CreateHeaderRowReportModernization(headerValuesTable1, columnWidthsTable1, "", table);

            // Thirteen hardware fields follow, one call each, with labels from keys S243 to S255.
            var msc = computer.macComputer;
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S243", "Model Name"), msc.hardware.modelName, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S244", "Model Identifier"), msc.hardware.modelIdentifier, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S245", "Processor Name"), msc.hardware.processorName, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S246", "Processor Speed"), msc.hardware.processorSpeed, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S247", "Number Of Processors"), msc.hardware.numberOfProcessors, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S248", "Total Number Of Cores"), msc.hardware.totalNumberOfCores, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S249", "L2 Cache"), msc.hardware.l2Cach, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S250", "Memory"), msc.hardware.memory, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S251", "Bus Speed"), msc.hardware.busSpeed, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S252", "Boot ROM Version"), msc.hardware.bootROMVersion, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S253", "SMC Version (system)"), msc.hardware.smcVersion, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S254", "Serial Number (system)"), msc.hardware.serialNumber, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S255", "Hardware UUID"), msc.hardware.hardwareUUID, columnWidthsTable1);

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Add the Macintosh OS Power On Self-Test section
        /// </summary>
        /// <param name="doc">The Word document to add the table to</param>
        /// <param name="computer">The Mac set of report info gathered by the agents</param>
        public static void AddMacOsSelfTestSection(WordDocument doc, Computer computer, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string parsedText = "";
            // Heading key and default title are both "Power On Self-Test".
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref parsedText, "Power On Self-Test", IL8NHelper._getstring(category, "S194", "Power On Self-Test"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, parsedText);

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var columnWidthsTable1 = new int[] { 30, 70 };
            // The title cell here is created with the bold flag set to false, while the other
            // profile headers pass true.
            var headerValuesTable1 = new Paragraph[]
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S194", "Power On Self-Test"), HorizontalAlignmentType.Center, false, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false),
            };
            ReportModernUtil.CreateHeaderRowReportModernization(headerValuesTable1, columnWidthsTable1, "", table);

            // The diagnostics table has only two rows, for the last run and its result.
            var msc = computer.macComputer;
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S256", "Last Run"), msc.diagnostics.lastRun, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S257", "Result"), msc.diagnostics.result, columnWidthsTable1);

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Add the Macintosh OS Firewall Settings section
        /// </summary>
        /// <param name="doc">The Word document to add the table to</param>
        /// <param name="computer">The Mac set of report info gathered by the agents</param>
        public static void AddMacOsFirewallSection(WordDocument doc, Computer computer, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string parsedText = "";
            // The heading comes from key S195, while the header cell below uses S258. Both default
            // to "Firewall Settings".
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref parsedText, "Firewall Settings", IL8NHelper._getstring(category, "S195", "Firewall Settings"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, parsedText);

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var columnWidthsTable1 = new int[] { 30, 70 };
            var headerValuesTable1 = new Paragraph[]
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S258", "Firewall Settings"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false),
            };
            ReportModernUtil.CreateHeaderRowReportModernization(headerValuesTable1, columnWidthsTable1, "", table);

            // Three firewall rows follow: mode, logging and stealth mode.
            var msc = computer.macComputer;
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S259", "Mode"), msc.firewall.mode, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S260", "Firewall Logging"), msc.firewall.firewallLogging, columnWidthsTable1);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S261", "Stealth Mode"), msc.firewall.stealthMode, columnWidthsTable1);

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Add the Mac Patch table to the Word document. It may span multiple pages.
        /// </summary>
        /// <param name="doc">The Word document to add the table to</param>
        /// <param name="computer">The Mac set of report info gathered by the agents</param>
        public static void AddMacOsPatchSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string parsedText = "";
            // The template key is "Patch Status", and the localized default comes from key S27.
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref parsedText, "Patch Status", IL8NHelper._getstring(category, "S27", "Patch Status"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, parsedText);

            #region Mac Os Patches

            // Fetches the patch records stored for this computer's dbId. There is no empty-list
            // branch here, so with no patches the table still appears with only its header row.
            List<NetworkAssessment.macos.MacPatch> MacPatches = data.GetMacPatches(computer.dbId);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Three columns at 40/30/30 for application name, version and recommendation. The
            // header and every row use this array.
            int[] columnWidthsTable3 = new int[] { 40, 30, 30 };
            Paragraph[] headerValues = new Paragraph[3];
            headerValues[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S37", "Application Name"), HorizontalAlignmentType.Center, true, false, false);    // Application Name
            headerValues[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S38", "Version"), HorizontalAlignmentType.Center, true, false, false);        // Version
            headerValues[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S308", "Recommended"), HorizontalAlignmentType.Center, true, false, false);   // Recommended
            ReportModernUtil.CreateHeaderRowReportModernization(headerValues, columnWidthsTable3, "", table);

            //writing a loop to process through items and adding to document.
            foreach (var mp in MacPatches)
            {
                Paragraph[] rowValues = new Paragraph[3];
                rowValues[0] = OfficeWordAPIUtil.CreateParagraph(mp.AppName, HorizontalAlignmentType.Center, false, false, false);    // Application Name                
                rowValues[1] = OfficeWordAPIUtil.CreateParagraph(mp.Version, HorizontalAlignmentType.Center, false, false, false);  // Version
                // The third cell is colored red when Recommend equals "yes" in any letter case,
                // e.g. "Yes" or "YES". For a null Recommend, ?. gives null, the comparison is
                // false and the color is the empty string.
                rowValues[2] = OfficeWordAPIUtil.CreateParagraph(mp.Recommend, HorizontalAlignmentType.Center, false, false, false, (mp.Recommend?.ToLower() == "yes") ? "red" : "");
                // This is called unqualified through the using static import of ReportModernUtil,
                // and adds one row per patch in list order.
                CreateRowReportModernization(rowValues, columnWidthsTable3, table, "1", 1);
            }
            // No TableTextSize call is made for this table. One empty paragraph follows it to
            // separate it from the next section.
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            #endregion
        }

        /// <summary>
        /// Add the Macintosh OS Data base  section
        /// </summary>
        /// <param name="doc">The Word document to add the table to</param>
        /// <param name="computer">The Mac set of report info gathered by the agents</param>
        public static void AddMacOsDatabaseSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string parsedText = "";
            // Keyed by "Database Servers", with the localized default from S301.
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref parsedText, "Database Servers", IL8NHelper._getstring(category, "S301", "Database Servers"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, parsedText);

            // Records are fetched by computer.Id. A list with no entries skips the table and
            // writes a centered "None Detected" line instead.
            var databasesTable = data.GetMacDatabases(computer.Id);
            if (databasesTable.Count > 0)
            {
                // The header order must match the order of the three strings the lambda returns
                // for each record: Type, Version, Active.
                var headerValues = new string[] {
                    IL8NHelper._getstring(category, "S172", "Type"),
                    IL8NHelper._getstring(category, "S265", "Version"),
                    IL8NHelper._getstring(category, "S302", "Active")
                };
                var widths = new int[] { 30, 40, 40 };
                // AddLinuxServerTable receives the widths, headers, records and a lambda that
                // turns each record into three cells, with IsActive shown as a localized Yes or
                // No.
                AddLinuxServerTable(doc, widths, headerValues, databasesTable, (m) => new[] {
                                    m.Name,
                                    m.Version,
                                    m.IsActive ? IL8NHelper._getstring(category, "S85", "Yes") : IL8NHelper._getstring(category, "S86", "No")
                });
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Center, false, true, false);
            }

            // The trailing empty paragraph is written in both branches, after the table or the
            // "None Detected" line.
            OfficeWordAPIUtil.AddEmptyPara(doc);
        }

        /// <summary>
        /// Add the Mac Web Server section table to the Word document. It may span multiple pages.
        /// </summary>
        /// <param name="doc">The Word document to add the table to</param>
        /// <param name="computer">The Mac set of report info gathered by the agents</param>
        public static void AddMacOsWebServerSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string parsedText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref parsedText, "Web Servers", IL8NHelper._getstring(category, "S303", "Web Servers"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, parsedText);

            // Web server records are fetched by computer.Id. An empty list leads to the "None
            // Detected" branch below.
            var webserverTable = data.GetMacWebServers(computer.Id);
            if (webserverTable.Count > 0)
            {
                // The column order is service name, listening ports and active, which matches the
                // lambda's output order.
                var headerValues = new string[] {
                    IL8NHelper._getstring(category, "S172", "Type"),
                    IL8NHelper._getstring(category, "S304", "Listening Ports"),
                    IL8NHelper._getstring(category, "S302", "Active")
                };
                var widths = new int[] { 30, 40, 40 };
                // Active reads Yes only when ProcessRunning and Serving are both true. A process
                // that is running but not serving shows No.
                AddLinuxServerTable(doc, widths, headerValues, webserverTable, (m) => new[] {
                                    m.ServiceName,
                                    m.Ports,
                                    m.ProcessRunning && m.Serving ? IL8NHelper._getstring(category, "S85", "Yes") : IL8NHelper._getstring(category, "S86", "No")
                });
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Center, false, true, false);
            }
            OfficeWordAPIUtil.AddEmptyPara(doc);
        }

        /// <summary>
        /// Add the Mac shares section table to the Word document.
        /// </summary>
        /// <param name="doc">The Word document to add the table to</param>
        /// <param name="computer">The Mac set of report info gathered by the agents</param>
        public static void AddMacOsSharesSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string parsedText = "";
            // The template key is "Mac Shares", while the default title is the localized "Network
            // Shares" from S309.
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref parsedText, "Mac Shares", IL8NHelper._getstring(category, "S309", "Network Shares"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, parsedText);

            // Each string is one shared directory, found by the computer's dbId, and becomes one
            // row.
            List<string> dirsTable = data.GetMacSharePointDirectories(computer.dbId);

            if (dirsTable.Count > 0)
            {
                var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // A single-column table whose width comes from everyTh. The header row and every
                // directory row use it.
                var systemColumnWidths = new int[] { everyTh };
                var headerValues = new Paragraph[]
                {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S307", "Share Directory"), HorizontalAlignmentType.Center, true, false, false)
                };
                ReportModernUtil.CreateHeaderRowReportModernization(headerValues, systemColumnWidths, "", table);

                foreach (string dir in dirsTable)
                {
                    var row = new Paragraph[]
                    {
                        OfficeWordAPIUtil.CreateParagraph(dir, HorizontalAlignmentType.Center, false, false, false)
                    };
                    // Each directory is written centered in its own row, in list order.
                    ReportModernUtil.CreateRowReportModernization(row, systemColumnWidths, table, "", 1);
                }
                doc.Body.Add(table);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Center, false, true, false);
            }
            // The spacing paragraph follows both the table and the "None Detected" line.
            OfficeWordAPIUtil.AddEmptyPara(doc);

        }

        /// <summary>
        /// Add the Macintosh OS System Memory section
        /// </summary>
        /// <param name="doc">The Word document to add the table to</param>
        /// <param name="computer">The Mac set of report info gathered by the agents</param>
        public static void AddMacOsSystemMemorySection(WordDocument doc, Computer computer, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string parsedText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref parsedText, "System Memory", IL8NHelper._getstring(category, "S166", "System Memory"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, parsedText);

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // The column widths are reversed compared with the profile tables: 70 for the bank
            // label and 30 for its details.
            var columnWidthsTable1 = new int[] { 70, 30 };
            var headerValuesTable1 = new Paragraph[]
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S204", "Memory"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false),
            };
            ReportModernUtil.CreateHeaderRowReportModernization(headerValuesTable1, columnWidthsTable1, "", table);

            // Ram is compared as text, so only the exact string "0" counts as no memory. In that
            // case only the "None Detected" paragraph is written, in place of the table.
            if (computer.Ram == "0")
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Center, false, true, false);
            }
            else
            {
                var msc = computer.macComputer;
                // The computer-level Ram value gets an " MB" suffix, e.g. "8192" becomes "8192
                // MB".
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S217", "Total Memory"), computer.Ram + " MB", columnWidthsTable1);

                // Each memory bank gets one row. Its detail cell joins size and type, speed and
                // serial number with commas, leaving out any that are empty strings.
                foreach (MacMemoryBank m in msc.memoryBankList)
                {
                    List<string> memoryList = new List<string>();

                    if (m.size != "")
                    {
                        // tempString keeps the raw size unless the GB conversion below succeeds.
                        string tempString = m.size;

                        try
                        {
                            //some cases have (1 GB)
                            if (tempString.ToLower().Contains("gb"))
                            {
                                // Only the first space-separated token is parsed. For example, "2
                                // GB" gives 2, which becomes 2048 and is rewritten as "2048 MB". A
                                // token that is not a whole number, such as "1.5", leaves the text
                                // unchanged.
                                string[] words = tempString.Split(' ');
                                int tempInt = 0;
                                if (Int32.TryParse(words[0], out tempInt))
                                {
                                    // A parsed zero is left as written rather than turned into "0
                                    // MB".
                                    if (tempInt != 0)
                                    {
                                        tempInt = tempInt * 1024;       //from GBytes to MB
                                        tempString = tempInt.ToString() + " MB";
                                    }
                                }
                            }
                        }
                        catch { }

                        // Size and type share one piece of the cell, e.g. "2048 MB DDR3". Replace
                        // changes a "Mb" spelling of the unit to "MB" in both branches.
                        if (m.type != "")
                        {
                            memoryList.Add(tempString.Replace("Mb", "MB") + " " + m.type);
                        }
                        else
                        {
                            memoryList.Add(tempString.Replace("Mb", "MB"));
                        }
                    }

                    // Speed is added unchanged, as its own comma-separated piece.
                    if (m.speed != "")
                    {
                        memoryList.Add(m.speed);
                    }

                    if (m.serialNumber != "")
                    {
                        // The serial number gets a localized "serial number" prefix so it can be
                        // told apart in the joined text.
                        memoryList.Add(IL8NHelper._getstring(category, "S262", "serial number") + " " + m.serialNumber);
                    }

                    Paragraph[] displayRow = new Paragraph[2];
                    // The label reads "Memory Bank: <name> (Available)" or "(In Use)" depending on
                    // m.available, and is then indented one level.
                    Paragraph name = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Bank:") + " " + m.name + " (" + (m.available ? IL8NHelper._getstring(category, "S23", "Available") : IL8NHelper._getstring(category, "S121", "In Use")) + ")", HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.ParagraphIndentation(name, 1);
                    displayRow[0] = name;
                    // With all three details present, the cell reads e.g. "2048 MB DDR3, 1600 MHz,
                    // serial number X". With none of them, it is an empty string.
                    displayRow[1] = OfficeWordAPIUtil.CreateParagraph(string.Join(", ", memoryList), HorizontalAlignmentType.Center, false, false, false);
                    ReportModernUtil.CreateRowReportModernization(displayRow, columnWidthsTable1, table, "", 1);
                }
                // Text size and the add to the body happen once, after the last bank row, and only
                // in the non-zero Ram branch.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
        }
        #endregion
    }
}
