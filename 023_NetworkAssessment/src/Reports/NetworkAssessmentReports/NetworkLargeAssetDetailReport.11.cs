/*
 * Writes the macOS-specific sections of a per-computer asset detail report into a Word document.
 * Each method looks up a section title and optional intro text from the custom report template,
 * writes them as a Heading 3 block, and then adds either a table or a centered "None Detected"
 * paragraph. The system, hardware, self-test, firewall and memory sections read from the
 * computer's macComputer object. The patch, database, web server and share sections query
 * AssessmentData. Every method appends to doc.Body in the order it is called, so the caller's call
 * sequence sets the section order in the report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System.IO;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.macos;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport
    {
        /// <summary>
        /// Writes the system software section: heading and optional template text, then a
        /// two-column label/value table filled from macComputer.software. Each of the six fields
        /// goes through AddRowIfNotEmpty, and text sizing is applied before the finished table is
        /// appended to the body.
        /// </summary>
        public static void AddMacOsSystemProfileSection(WordDocument doc, Computer computer, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            // Title and text start as empty strings so they are definitely assigned before being
            // passed by ref to the template lookup, which receives the fixed key "System Software
            // Profile" and a localized default title.
            string title = "";
            string text = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref title, ref text, "System Software Profile", IL8NHelper._getstring(category, "S192", "System Software Profile"));
            OfficeWordAPIUtil.AddParagraphStyle(doc, title, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, text);

            Table table = OfficeWordAPIUtil.BasicTable();
            // Thirty for the label column and seventy for the value column. The same array goes to
            // the header and to every row, so all cells line up.
            int[] colWidth = { 30, 70 };

            // The header row puts the section name, bold, in the first cell and leaves the second
            // cell empty, so the table carries its own caption above the label/value rows.
            Paragraph[] cp = {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S192", "System Software Profile"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false)
            };
            OfficeWordAPIUtil.CreateHeaderRow(cp, colWidth, "", table);

            // mc and its software object are dereferenced without a check, so the caller must
            // supply a computer whose macComputer data is populated.
            MacComputer mc = computer.macComputer;
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S237", "System Version"), mc.software.systemVersion, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S238", "Kernel Version"), mc.software.kernelVersion, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S239", "Boot Volume"), mc.software.bootVolume, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S240", "Boot Mode"), mc.software.bootMode, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S241", "Secure Virtual Memory"), mc.software.secureVirtualMemory, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S242", "64-bit Kernel and Extensions"), mc.software.sixtyFourBitKernelAndExtensions, colWidth);

            // Text sizing runs after all rows exist, so it can cover the header and every data row
            // before the table joins the document.
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes the hardware section in the same two-column layout as the system profile. It adds
        /// thirteen label/value rows from macComputer.hardware, covering model, processor, cache,
        /// memory, bus, firmware, serial and UUID fields, each through AddRowIfNotEmpty.
        /// </summary>
        public static void AddMacOsHardwareProfileSection(WordDocument doc, Computer computer, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string title = "";
            string text = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref title, ref text, "Hardware Profile", IL8NHelper._getstring(category, "S193", "Hardware Profile"));
            OfficeWordAPIUtil.AddParagraphStyle(doc, title, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, text);

            Table table = OfficeWordAPIUtil.BasicTable();
            int[] colWidth = { 30, 70 };

            Paragraph[] cp = {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S193", "Hardware Profile"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false)
            };
            OfficeWordAPIUtil.CreateHeaderRow(cp, colWidth, "", table);
            // The hardware object is read without a null check, so it must be populated before
            // this section is requested.
            MacComputer mc = computer.macComputer;
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S243", "Model Name"), mc.hardware.modelName, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S244", "Model Identifier"), mc.hardware.modelIdentifier, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S245", "Processor Name"), mc.hardware.processorName, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S246", "Processor Speed"), mc.hardware.processorSpeed, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S247", "Number Of Processors"), mc.hardware.numberOfProcessors, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S248", "Total Number Of Cores"), mc.hardware.totalNumberOfCores, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S249", "L2 Cache"), mc.hardware.l2Cach, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S250", "Memory"), mc.hardware.memory, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S251", "Bus Speed"), mc.hardware.busSpeed, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S252", "Boot ROM Version"), mc.hardware.bootROMVersion, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S253", "SMC Version (system)"), mc.hardware.smcVersion, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S254", "Serial Number (system)"), mc.hardware.serialNumber, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S255", "Hardware UUID"), mc.hardware.hardwareUUID, colWidth);

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes the power-on self-test section as a two-row label/value table built from
        /// macComputer.diagnostics: last run and result.
        /// </summary>
        public static void AddMacOsSelfTestSection(WordDocument doc, Computer computer, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string title = "";
            string text = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref title, ref text, "Power On Self-Test", IL8NHelper._getstring(category, "S194", "Power On Self-Test"));
            OfficeWordAPIUtil.AddParagraphStyle(doc, title, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, text);

            Table table = OfficeWordAPIUtil.BasicTable();
            int[] colWidth = { 30, 70 };

            // This header cell passes false for the third flag, where the sibling profile headers
            // pass true.
            Paragraph[] cp = {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S194", "Power On Self-Test"), HorizontalAlignmentType.Center, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false)
            };
            OfficeWordAPIUtil.CreateHeaderRow(cp, colWidth, "", table);

            MacComputer mc = computer.macComputer;
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S256", "Last Run"), mc.diagnostics.lastRun, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S257", "Result"), mc.diagnostics.result, colWidth);

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes the firewall section as a label/value table of mode, logging and stealth mode,
        /// taken from macComputer.firewall.
        /// </summary>
        public static void AddMacOsFirewallSection(WordDocument doc, Computer computer, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string title = "";
            string text = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref title, ref text, "Firewall Settings", IL8NHelper._getstring(category, "S195", "Firewall Settings"));
            OfficeWordAPIUtil.AddParagraphStyle(doc, title, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, text);

            Table table = OfficeWordAPIUtil.BasicTable();
            int[] colWidth = { 30, 70 };

            // The table caption uses key S258, separate from the section title key S195, so the
            // two strings can be localized independently.
            Paragraph[] cp = {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S258", "Firewall Settings"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false)
            };
            OfficeWordAPIUtil.CreateHeaderRow(cp, colWidth, "", table);

            MacComputer mc = computer.macComputer;
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S259", "Mode"), mc.firewall.mode, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S260", "Firewall Logging"), mc.firewall.firewallLogging, colWidth);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S261", "Stealth Mode"), mc.firewall.stealthMode, colWidth);

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }


        /// <summary>
        /// Writes the patch status section as a three-column table of application name, installed
        /// version and recommendation. It uses one row per patch returned for this computer.
        /// </summary>
        public static void AddMacOsPatchSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string title = "";
            string text = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref title, ref text, "Patch Status", IL8NHelper._getstring(category, "S27", "Patch Status"));
            OfficeWordAPIUtil.AddParagraphStyle(doc, title, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, text);

            // Patches are looked up by computer.dbId. The list is iterated with no count check, so
            // an empty result still produces a table holding only the header row.
            List<MacPatch> patches = data.GetMacPatches(computer.dbId);
            Table table = OfficeWordAPIUtil.BasicTable();
            // Three columns of forty, thirty and thirty, matching the three header paragraphs and
            // the three cells built per patch.
            int[] colWidth = { 40, 30, 30 };

            Paragraph[] cp = {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S37", "Application Name"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S38", "Version"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S308", "Recommended"), HorizontalAlignmentType.Center, true, false, false)
            };
            OfficeWordAPIUtil.CreateHeaderRow(cp, colWidth, "", table);
            foreach (var patch in patches)
            {
                // The Recommended cell is colored "red" when its text equals "yes" ignoring case,
                // for example "Yes" or "YES". With a null Recommend the null-conditional yields
                // null, which does not equal "yes", so the cell gets no color.
                Paragraph[] cpData = {
                    OfficeWordAPIUtil.CreateParagraph(patch.AppName, HorizontalAlignmentType.Center, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph(patch.Version, HorizontalAlignmentType.Center, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph(patch.Recommend, HorizontalAlignmentType.Center, false, false, false, (patch.Recommend?.ToLower() == "yes") ? "red" : "")
                };
                OfficeWordAPIUtil.CreateRow(cpData, colWidth, table, "1", 1);
            }
            // This section appends the table without calling TableTextSize. It ends with
            // AddEmptyParagraph(doc, 1) rather than the AddEmptyPara call used by the server and
            // share sections.
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Writes the database servers section. It lists each detected database with its type,
        /// version and a localized Yes/No active flag, or prints "None Detected" when the query
        /// returns nothing.
        /// </summary>
        public static void AddMacOsDatabaseSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string title = "";
            string text = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref title, ref text, "Database Servers", IL8NHelper._getstring(category, "S301", "Database Servers"));
            OfficeWordAPIUtil.AddParagraphStyle(doc, title, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, text);

            // Databases are fetched by computer.Id, whereas the patch and share sections use
            // computer.dbId.
            List<MacDatabase> databases = data.GetMacDatabases(computer.Id);
            // An empty result skips the table entirely and writes a centered "None Detected"
            // paragraph instead. Both branches end with the same trailing empty paragraph.
            if (databases.Count > 0)
            {
                string[] header = {
                IL8NHelper._getstring(category, "S172", "Type"),
                IL8NHelper._getstring(category, "S265", "Version"),
                IL8NHelper._getstring(category, "S302", "Active")
            };
                // The widths are thirty, forty and forty, one per header entry and per cell
                // produced by the mapping lambda below.
                int[] colWidth = { 30, 40, 40 };

                // AddLinuxServerTable is reused for Mac data through its type parameter. The
                // lambda maps each database to three cells in header order: Name, Version, and
                // localized Yes or No from IsActive.
                AddLinuxServerTable<MacDatabase>(doc, colWidth, header, databases,
                                         d => new[] { d.Name, d.Version, d.IsActive ? IL8NHelper._getstring(category, "S85", "Yes") : IL8NHelper._getstring(category, "S86", "No") }
                                         );
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Center, false, true, false);
            }
            OfficeWordAPIUtil.AddEmptyPara(doc);
        }

        /// <summary>
        /// Writes the web servers section. It follows the same pattern as the database section,
        /// with service name, listening ports and an active flag per server, or "None Detected" for
        /// an empty list.
        /// </summary>
        public static void AddMacOsWebServerSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string title = "";
            string text = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref title, ref text, "Web Servers", IL8NHelper._getstring(category, "S303", "Web Servers"));
            OfficeWordAPIUtil.AddParagraphStyle(doc, title, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, text);

            List<MacServer> databases = data.GetMacWebServers(computer.Id);
            if (databases.Count > 0)
            {
                string[] header = {
                IL8NHelper._getstring(category, "S172", "Type"),
                IL8NHelper._getstring(category, "S304", "Listening Ports"),
                IL8NHelper._getstring(category, "S302", "Active")
            };
                int[] colWidth = { 30, 40, 40 };

                // Active shows Yes only when ProcessRunning and Serving are both true. A process
                // that runs but is not serving, or a Serving flag without a running process, shows
                // No.
                AddLinuxServerTable<MacServer>(doc, colWidth, header, databases,
                                         d => new[] { d.ServiceName, d.Ports, (d.ProcessRunning && d.Serving) ? IL8NHelper._getstring(category, "S85", "Yes") : IL8NHelper._getstring(category, "S86", "No") }
                                         );
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Center, false, true, false);
            }
            OfficeWordAPIUtil.AddEmptyPara(doc);
        }
        /// <summary>
        /// Writes the network shares section as a single-column table with one share directory per
        /// row, or "None Detected" when the list is empty.
        /// </summary>
        public static void AddMacOsSharesSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string title = "";
            string text = "";
            // The template lookup uses the key "Mac Shares", while the localized default heading
            // reads "Network Shares".
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref title, ref text, "Mac Shares", IL8NHelper._getstring(category, "S309", "Network Shares"));
            OfficeWordAPIUtil.AddParagraphStyle(doc, title, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, text);

            // Share directories come back as plain strings keyed by computer.dbId. Each string
            // becomes one row in a single column of width one hundred.
            List<string> shares = data.GetMacSharePointDirectories(computer.dbId);
            if (shares.Count > 0)
            {
                Table table = OfficeWordAPIUtil.BasicTable();
                int[] colWidth = { 100 };

                Paragraph[] cp = {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S307", "Share Directory"), HorizontalAlignmentType.Center, true, false, false)
                    
                };
                OfficeWordAPIUtil.CreateHeaderRow(cp, colWidth, "", table);
                foreach (string share in shares)
                {
                    Paragraph[] cpData = {
                    OfficeWordAPIUtil.CreateParagraph(share, HorizontalAlignmentType.Center, false, false, false)
                };
                    OfficeWordAPIUtil.CreateRow(cpData, colWidth, table);
                }
                doc.Body.Add(table);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Center, false, true, false);
            }
            OfficeWordAPIUtil.AddEmptyPara(doc);
        }

        /// <summary>
        /// Writes the system memory section. It shows the total RAM row and then one row per memory
        /// bank, combining the bank's size (normalized to MB where possible), type, speed and
        /// serial into a single description cell.
        /// </summary>
        public static void AddMacOsSystemMemorySection(WordDocument doc, Computer computer, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string title = "";
            string text = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref title, ref text, "System Memory", IL8NHelper._getstring(category, "S166", "System Memory"));
            OfficeWordAPIUtil.AddParagraphStyle(doc, title, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, text);

            Table table = OfficeWordAPIUtil.BasicTable();
            // The widths are reversed from the profile sections: seventy for the bank description
            // and thirty for its details.
            int[] colWidth = { 70, 30 };

            Paragraph[] cp = {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S204", "Memory"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false)
            };
            // The header row is built before the RAM check, so in the "0" branch the table and its
            // header are never added to the document and only the paragraph appears.
            OfficeWordAPIUtil.CreateHeaderRow(cp, colWidth, "", table);
         
            // Ram is compared as the string "0". Any other value takes the table branch and is
            // shown with " MB" appended, so "8192" becomes "8192 MB".
            if(computer.Ram == "0")
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Center, false, true, false);
            }
            else
            {
                MacComputer mac = computer.macComputer;
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S217", "Total Memory"), computer.Ram + " MB", colWidth);
                // Each bank adds one row. The row's second cell collects only the parts whose
                // source strings are non-empty.
                foreach (MacMemoryBank memory in mac.memoryBankList)
                {
                    List<string> memoryData = new List<string>();
                    //size
                    if (memory.size != "")
                    {
                        string size2 = memory.size;
                        // Converts a size such as "8 GB" to "8192 MB": the text is split on
                        // spaces, the first piece is parsed as an integer, and the result is
                        // multiplied by 1024. "8GB" (no space) and "1.5 GB" fail the integer
                        // parse, and "0 GB" is skipped by the zero check, so those keep their
                        // original text. Any exception here is swallowed and size2 keeps its
                        // current value.
                        try
                        {
                            
                            if (size2.ToLower().Contains("gb"))
                            {
                                string[] gbSplit = size2.Split(new char[] { ' ' });
                                int size = 0;
                                if (int.TryParse(gbSplit[0], out size))
                                {
                                    if (size != 0)
                                    {
                                        size = size * 1024;
                                        size2 = size.ToString() + " MB";
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        if (memory.type != "")
                        {
                            // Replace rewrites only the exact spelling "Mb". The type follows
                            // after a space, giving for example "8192 MB DDR4".
                            memoryData.Add(size2.Replace("Mb", "MB") + " " + memory.type);
                        }
                        else
                        {
                            memoryData.Add(size2.Replace("Mb", "MB"));
                        }
                    }
                    //speed
                    if (memory.speed != "")
                    {
                        memoryData.Add(memory.speed);
                    }
                    //serial
                    if (memory.serialNumber != "")
                    {
                        // The serial appears with a localized "serial number" label in front of
                        // the value, separating it from the size and speed parts.
                        memoryData.Add(IL8NHelper._getstring(category, "S262", "serial number") + " " + memory.serialNumber);
                    }

                    // The first cell reads for example "Memory Bank: DIMM0 (In Use)", with
                    // Available or In Use chosen by the available flag. The paragraph is then
                    // indented one level so bank rows sit under the total memory row.
                    Paragraph bankParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Bank:") + " " + memory.name + " (" + (memory.available ? IL8NHelper._getstring(category, "S23", "Available") : IL8NHelper._getstring(category, "S121", "In Use")) + ")", HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.ParagraphIndentation(bankParagraph, 1);
                    // The second cell joins the collected parts with ", ". A fully populated bank
                    // gives "8192 MB DDR4, 2400 MHz, serial number" followed by its serial, and a
                    // bank with none of those fields gives an empty cell.
                    Paragraph[] cpData = {
                    bankParagraph,
                    OfficeWordAPIUtil.CreateParagraph(String.Join(", ", memoryData), HorizontalAlignmentType.Center, false, false, false)
                };
                    OfficeWordAPIUtil.CreateRow(cpData, colWidth, table);
                }

                // Text sizing and the append happen only in the non-zero branch, after every bank
                // row has been added.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
        }
    }
    
}
