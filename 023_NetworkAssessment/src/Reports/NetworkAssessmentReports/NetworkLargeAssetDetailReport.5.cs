/*
 * Writes the per-computer detail part of a Word network assessment report. For each computer of
 * one domain it adds a bookmark, a numbered heading and an operating system and IP table, then the
 * Mac, Linux or Windows set of sections that the custom report template includes.
 * AddComputersTable forwards to AddComputersTableOver100, which loads each computer's details and
 * scan record from AssessmentData and passes them to the per-section writer methods of this
 * partial class. Page breaks and document chunking depend on counters kept on the shared
 * NetworkLargeAssetDetailReportVariables object; this code advances them once per computer and
 * never resets them, so they carry across calls for successive domains. AddLicenseKeysTable builds
 * a two-column application and license key table or writes a one-line status instead, and
 * SetRowColor recolors every run of text in one table row.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using MindFusion.Diagramming;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using Independentsoft.Office.Word.Headers_footers;
using Independentsoft.Office.Word.Colors;
using Independentsoft.Office.Word.Lists;
using System.Security.Policy;
using System.Reflection.Emit;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport
    {
        /// <summary>
        /// Recolors the text of one row by giving every run in every paragraph of that row the same
        /// color. rowIndex indexes table.Content directly and the element there is cast to Row, so
        /// the index must point at a row. The loops also cast each cell item to Paragraph and each
        /// paragraph item to Run, so the row is expected to hold only those kinds of content.
        /// </summary>
        private static void SetRowColor(Table table, int rowIndex, String colorText)
        {
            // The color text is converted once, and that single Color value is wrapped in a fresh
            // RunContentColor for each run below.
            Independentsoft.Office.Word.Color color = OfficeWordAPIUtil.SetColor(colorText);

            Row row = (Row)table.Content[rowIndex];
            foreach (Cell cell in row.Content)
            {
                // Cells with no content are skipped rather than treated as an error, so sparse or
                // empty rows can be recolored without a check by the caller.
                if (cell == null || cell.Content == null)
                {
                    continue;
                }

                foreach (Paragraph paragraph in cell.Content)
                {
                    // Paragraphs with no content are skipped the same way, so blank cell
                    // paragraphs leave the loop untouched.
                    if (paragraph == null || paragraph.Content == null)
                    {
                        continue;
                    }

                    foreach (Run run in paragraph.Content)
                    {
                        // Each run gets its own RunContentColor instance, while all of them wrap
                        // the same converted color.
                        run.Color = new RunContentColor(color);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the license keys for one computer, either as a table or as a single status
        /// paragraph, and returns the table it added or null when it wrote only a status line.
        /// Callers must check for null before using the result. The table is added to the document
        /// body here, so the returned reference is for further styling, not for adding it again.
        /// </summary>
        public static Table AddLicenseKeysTable(WordDocument assessmentDoc,
            Computer computer, AssessmentData data, PageChunkManager pcm)
        {
            // The keys are read before the WMI check, but the result is used only when WMI worked
            // on this computer.
            List<ProductSerialKey> pskList = data.GetProductSerialKeysForComputer(computer.dbId);
            // A failed WMI scan takes precedence over the key list: even if keys were stored, the
            // reader sees "Unable to scan" and no table.
            if (!computer.WmiWorks)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Left, false, true);
                return null;
            }
            // An empty list gives the "None Detected" paragraph instead of a table with a header
            // and no rows.
            if (pskList.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Left, false, true);
                return null;
            }

            Table table = OfficeWordAPIUtil.BasicTable();
            // Two equal columns; the width array must have one entry per paragraph in each row,
            // here two.
            int[] cellWidths = new int[] { 50, 50 };
            Paragraph[] pTexts = new Paragraph[2];
            pTexts[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S37", "Application Name"), HorizontalAlignmentType.Left, true);
            pTexts[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S160", "License Key"), HorizontalAlignmentType.Left, true);
            // The bold header row goes in first so the data rows added in the loop follow it in
            // table order.
            OfficeWordAPIUtil.CreateHeaderRow(pTexts, cellWidths, "", table);

            int cnt = 1;

            foreach (ProductSerialKey psk in pskList)
            {
                string keyText = psk.serial;
                // The key is shown in parentheses after the serial only when it is not the empty
                // string; for example serial S with key K gives "S (K)", while serial S with an
                // empty key stays "S".
                if (psk.key != "") keyText += " (" + psk.key + ")";

                // The left cell joins publisher and product name with " - ", so a product lists as
                // "publisher - product".
                String str1 = psk.publisher + " - " + psk.productName;

                Paragraph[] phrases = new Paragraph[2];
                phrases[0] = OfficeWordAPIUtil.CreateParagraph(str1, HorizontalAlignmentType.Left);
                phrases[1] = OfficeWordAPIUtil.CreateParagraph(keyText , HorizontalAlignmentType.Left);
                // One row is added per serial key record, in the order the data layer returned
                // them.
                OfficeWordAPIUtil.CreateRow(phrases, cellWidths, table, "", 1);

                cnt++;
            }

            // Text sizing is applied once, after all rows are built and before the table is placed
            // in the body.
            OfficeWordAPIUtil.TableTextSize(table);
            assessmentDoc.Body.Add(table);

            return table;
        }

        /// <summary>
        /// Writes the full detail block for each computer in computersDictionary, whose keys are
        /// computer names and values are database ids. For every computer it fetches details, adds
        /// a page break when needed, a bookmark, a heading and the OS and IP table, then picks the
        /// Mac, Linux or Windows section set. After each computer it may start a new document chunk
        /// and advances the shared counters. assessmentDoc is passed by ref so that any
        /// reassignment made by AddChunkIfNumberth reaches the caller.
        /// </summary>
        public static void AddComputersTableOver100(ref WordDocument assessmentDoc, string domainName, Dictionary<string, int> computersDictionary, AssessmentData data, int domainCount, bool isHipaa, List<IssueDetail> issueList, IReportStyle reportStyle, string[] savedServices, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables, ReportTheme theme)
        {
            int totalComputersCount = computersDictionary.Count;
            #region computers section

            // Per-domain computer number; it is pre-incremented in the bookmark call, so the first
            // computer is number 1 and the page-break test below still sees 0 for it.
            int i = 0;
            Dictionary<int, TimeSpan> cacheTime = new Dictionary<int, TimeSpan>();

            // Computers are handled in the dictionary's enumeration order, and that order fixes
            // their numbers in bookmarks and headings.
            foreach (var computerName in computersDictionary.Keys)
            {
                // Tick timestamps like this one mark the start and end of each step; in the
                // Windows branch they are turned into the TimeSpan differences of the benchmark
                // region.
                long startTimestampForCurrentComputer = DateTime.Now.Ticks;

                int computerId = computersDictionary[computerName];

                // The first computer of a domain never gets a leading page break, so it follows
                // directly after whatever the document already holds.
                if (i > 0)
                {
                    bool cond = false;
                    // The break is added whenever the chunk counter is at most everyTh, or above
                    // it and not one past a multiple of it. Only counts above everyTh with a
                    // remainder of 1 skip the break. With everyTh of 10, counts 5 and 12 add a
                    // break while 11 and 21 do not. Those skipped counts are the ones right after
                    // the previous iteration passed a multiple of everyTh to AddChunkIfNumberth.
                    if (!(networkLargeAssetDetailReportVariables.computerNumForChunk > everyTh))
                    {
                        cond = true;
                    }
                    else
                    {
                        // The first half of this test repeats the else condition and always holds
                        // here, so only the remainder decides.
                        if (networkLargeAssetDetailReportVariables.computerNumForChunk > everyTh && (networkLargeAssetDetailReportVariables.computerNumForChunk % everyTh != 1))
                        {
                            cond = true;
                        }
                    }

                    if (cond)
                    {
                        OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
                    }
                }

                // The bookmark name is the localized "Computers." prefix plus domainCount and the
                // computer number, for example domainCount 2 and the third computer give a suffix
                // of "2.3". The ++i here must stay before the heading line so both use the same
                // number.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Computers.")+ domainCount + "." + (++i), assessmentDoc);

                long start_getComputerDetails = DateTime.Now.Ticks;
                // All parts of the computer record are requested because the sections below read
                // hardware, network, OS and platform data from this one object.
                Computer computer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.All);
                long end_getComputerDetails = DateTime.Now.Ticks;

                // The heading is numbered like the bookmark and shows DOMAIN\COMPUTER in upper
                // case, for example "2.3 - DOMAIN\PC01".
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainCount + "." + i + " - " + domainName.ToUpper() + "\\" + computer.Name.ToUpper(), "Heading 2");

                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

                // The scan record is looked up by the computer's Id as a string and is used only
                // by the listening ports section in every branch.
                SqlScanRecord sr = data.GetScanRecordForComputerId(computer.Id.ToString() ?? "");
                long end_scanrecords = DateTime.Now.Ticks;

                // GetOnlyIpV4Addresses yields a comma-separated string that the OS and IP table
                // splits back into one line per address.
                string ipAddr = AssessmentData.GetOnlyIpV4Addresses(computer.IpAddresses); ;

                long end_OnlyIpV4Addresses = DateTime.Now.Ticks;


                //add OS, and IP address
                if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Operating System and IP Address"))
                {
                    // Title and text start empty and are filled by ref from the custom template,
                    // with the localized section name as the default title and an empty default
                    // text.
                    string title = "";
                    string text = "";

                    CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref title, ref text, "Operating System and IP Address", IL8NHelper._getstring(category, "S295", "Operating System and IP Address"), "");

                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, title, "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    // The custom text and a newline are written only when the template supplies
                    // non-empty text, so a default section shows only its heading and table.
                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(assessmentDoc, text);



                    Table tB3 = OfficeWordAPIUtil.BasicTable();
                    int[] tB3_CellWidths = new int[] { 80, 20 };  // length must match the Cells count for row below
                    Paragraph[] tB3_Phrases = new Paragraph[2];
                    // The left header reads "Computer", but the data cell under it holds the
                    // detailed operating system value.
                    tB3_Phrases[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S206", "Computer"), HorizontalAlignmentType.Left, true);
                    tB3_Phrases[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S207", "IP address"), HorizontalAlignmentType.Right, true);
                    OfficeWordAPIUtil.CreateHeaderRow(tB3_Phrases, tB3_CellWidths, "", tB3);

                    // Split keeps every piece as it is, so an empty address string gives one empty
                    // entry and the cell still gets a single blank line.
                    string[] ipStrs = ipAddr.Split(',');


                    Paragraph[] tB3_Phrases2 = new Paragraph[2];
                    tB3_Phrases2[0] = OfficeWordAPIUtil.CreateParagraph(computer.osDetailedValue, HorizontalAlignmentType.Left);
                    // The right cell starts as an empty paragraph and receives the addresses as
                    // separate runs below.
                    tB3_Phrases2[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right);
                    // Each address is followed by its own "\r\n" run, so two comma-separated
                    // addresses appear on two stacked lines in the same cell, with a trailing line
                    // break after the last one.
                    for (int ipCnt = 0; ipCnt <= ipStrs.Length - 1; ipCnt++)
                    {
                        Run r = OfficeWordAPIUtil.CreateRun(ipStrs[ipCnt], false);
                        tB3_Phrases2[1].Add(r);

                        Run r1 = OfficeWordAPIUtil.CreateRun("\r\n", false);
                        tB3_Phrases2[1].Add(r1);
                    }

                    // The table holds exactly one data row per computer, the OS text beside all of
                    // its IPv4 addresses.
                    OfficeWordAPIUtil.CreateRow(tB3_Phrases2, tB3_CellWidths, tB3, "", 1);

                    OfficeWordAPIUtil.TableTextSize(tB3);
                    assessmentDoc.Body.Add(tB3);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                }




                #region MS or MD assessment
                // The platform is chosen by which detail object is set: Mac first, then Linux,
                // with Windows as the fallback. A computer carrying both Mac and Linux data is
                // reported as Mac.
                if (computer.macComputer != null)
                {
                    //add the issues section
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Risk Section"))
                    {
                        // In the Mac branch every section that is written directly is followed by
                        // one empty paragraph for spacing.
                        AddComputerRiskSection(assessmentDoc, computer, data, issueList, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "System Software Profile"))
                    {
                        AddMacOsSystemProfileSection(assessmentDoc, computer, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Hardware Profile"))
                    {
                        AddMacOsHardwareProfileSection(assessmentDoc, computer, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "System Memory"))
                    {
                        AddMacOsSystemMemorySection(assessmentDoc, computer, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Disk Space Utilization"))
                    {
                        AddMacOsDiskSpaceUtilizationSection(assessmentDoc, computer, isHipaa, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }

                    // The NICs section needs the Mac data tables in the assessment data, so it is
                    // left out whenever they are absent even if the template includes it.
                    if (data.HasMacDataTables())
                    {
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "MacOs NICs"))
                        {
                            AddMacOsNICsSection(assessmentDoc, computer, reportStyle, pcm, networkLargeAssetDetailReportVariables);
                            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                        }
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Power On Self-Test"))
                    {
                        AddMacOsSelfTestSection(assessmentDoc, computer, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Firewall Settings"))
                    {
                        AddMacOsFirewallSection(assessmentDoc, computer, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }

                    // Patch, database, web server and share sections also depend on the Mac data
                    // tables; unlike the sections above, they are not followed by an empty
                    // paragraph here.
                    if (data.HasMacDataTables())
                    {
                        #region macPatch
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Patch Status"))
                        {
                            AddMacOsPatchSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                        #endregion
                        #region macDatabase
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Database Servers"))
                        {
                            AddMacOsDatabaseSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                        #endregion
                        #region macWebserver
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Web Servers"))
                        {
                            AddMacOsWebServerSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                        #endregion
                        #region macShare
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Mac Shares"))
                        {
                            AddMacOsSharesSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                        #endregion
                    }
                    #region macApplications
                    // Installed applications and listening ports sit outside the Mac data table
                    // check, so they are written whenever the template includes them.
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Installed Applications"))
                    {
                        AddAppsSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }
                    #endregion
                    #region macOpenPorts
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Common Listening Ports"))
                    {
                        // The scan record fetched earlier supplies the port data for this section.
                        AddPortsSection(assessmentDoc, computer, data, sr, pcm, networkLargeAssetDetailReportVariables);
                    }
                    #endregion
                }
                #endregion
                #region LINUX asssessment
                else if (computer.linuxComputer != null)
                {
                    //add the issues section
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Risk Section"))
                    {
                        // The Linux branch begins with the same shared risk section as the other
                        // platforms, using the issue list passed in.
                        AddComputerRiskSection(assessmentDoc, computer, data, issueList, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }


                    //add the system profile
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "System Profile"))
                    {
                        // The Linux system profile uses the same writer as the Windows branch,
                        // while memory, disk, firewall and patch sections use Linux-specific
                        // writers.
                        AddSystemProfileSection(assessmentDoc, computer, data, reportStyle, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }

                    //add the system memory RAM
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "System Memory"))
                    {
                        AddLinuxSystemMemorySection(assessmentDoc, computer, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }

                    //add the disk space utilization
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Disk Space Utilization"))
                    {
                        AddLinuxDiskSpaceUtilizationSection(assessmentDoc, computer, data, isHipaa, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }

                    //add the linux IP configuration
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Linux IP Configuration"))
                    {
                        // The IP configuration needs both template inclusion and the Linux data
                        // tables; if either is missing the section is skipped without a spacer
                        // paragraph.
                        if (data.HasLinuxDataTables())
                        {
                            AddLinuxIpConfigurationSection(assessmentDoc, computer, reportStyle, pcm, networkLargeAssetDetailReportVariables);
                        }
                    }

                    //add firewall config
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Firewall Settings"))
                    {
                        AddLinuxFirewallSection(assessmentDoc, computer, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }

                    // Patch, database, web, mail, NFS and applications sections all need the Linux
                    // data tables. Here, unlike the Mac and Windows branches, installed
                    // applications are also skipped when those tables are absent.
                    if (data.HasLinuxDataTables())
                    {
                        #region linuxPatch
                        //------------------------------------------------------------------------------
                        //add the patch status section
                        //------------------------------------------------------------------------------
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Patch Status"))
                        {
                            AddLinuxPatchStatusSection(assessmentDoc, computer, data, isHipaa, pcm, networkLargeAssetDetailReportVariables);
                        }
                        #endregion

                        #region LinuxDatabase
                        //------------------------------------------------------------------------------
                        //add the database servers section
                        //------------------------------------------------------------------------------
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Database Servers"))
                        {
                            AddLinuxDatabaseSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                        #endregion

                        #region LinuxWebServer
                        //------------------------------------------------------------------------------
                        //add the web server section
                        //------------------------------------------------------------------------------
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Web Servers"))
                        {
                            AddLinuxWebServerSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                        #endregion

                        #region LinuxMailServer
                        //------------------------------------------------------------------------------
                        //add the mail server section
                        //------------------------------------------------------------------------------
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Mail Servers"))
                        {
                            AddLinuxMailServerSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                        #endregion

                        #region LinuxShare
                        //------------------------------------------------------------------------------
                        //add the nfs server section
                        //------------------------------------------------------------------------------
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "NFS Shares"))
                        {
                            AddNFSSharesSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                        #endregion

                        #region LinuxApplications
                        //------------------------------------------------------------------------------
                        //add the applications used section
                        //------------------------------------------------------------------------------
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Installed Applications"))
                        {
                            AddAppsSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                        #endregion
                    }

                    #region LinuxPorts
                    //------------------------------------------------------------------------------
                    //add the listening ports section
                    //------------------------------------------------------------------------------
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Common Listening Ports"))
                    {
                        // Listening ports are written for Linux whenever the template includes
                        // them, independent of the Linux data tables.
                        AddPortsSection(assessmentDoc, computer, data, sr, pcm, networkLargeAssetDetailReportVariables);
                    }
                    #endregion
                }
                #endregion
                #region WINDOWS assessment
                else
                {
                    // The Windows branch adds no empty paragraphs between sections and records a
                    // timestamp after every section, whether it was included or not.
                    long start_AddComputerRiskSection = DateTime.Now.Ticks;
                    //add the issues section
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Risk Section"))
                    {
                        // The risk section receives the full issue list along with this computer.
                        AddComputerRiskSection(assessmentDoc, computer, data, issueList, pcm, networkLargeAssetDetailReportVariables);
                    }
                    long end_AddComputerRiskSection = DateTime.Now.Ticks;

                    long start_AddSystemProfileSection = DateTime.Now.Ticks;
                    //add the system profile
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "System Profile"))
                    {
                        AddSystemProfileSection(assessmentDoc, computer, data, reportStyle, pcm, networkLargeAssetDetailReportVariables);
                    }
                    long end_AddSystemProfileSection = DateTime.Now.Ticks;

                    //add the system memory RAM
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "System Memory"))
                    {
                        AddSystemMemorySection(assessmentDoc, computer, pcm, networkLargeAssetDetailReportVariables);
                    }
                    long end_AddSystemMemorySection = DateTime.Now.Ticks;

                    //add the disk space utilization
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Disk Space Utilization"))
                    {
                        AddDiskSpaceUtilizationSection(assessmentDoc, computer, data, isHipaa, pcm, networkLargeAssetDetailReportVariables);
                    }
                    long end_AddDiskSpaceUtilizationSection = DateTime.Now.Ticks;

                    //add the nic cards and their ip addresses
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Windows IP Configuration"))
                    {
                        AddWindowsIpConfigurationSection(assessmentDoc, computer, reportStyle, pcm, networkLargeAssetDetailReportVariables);
                    }
                    long end_AddWindowsIpConfigurationSection = DateTime.Now.Ticks;

                    //add the Endpoint Security Status section
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Endpoint Security"))
                    {
                        // Endpoint security also receives savedServices and the report style,
                        // which none of the other Windows sections take.
                        AddEndPointSecuritySection(assessmentDoc, computer, data, reportStyle, savedServices, pcm, networkLargeAssetDetailReportVariables);
                    }
                    long end_AddEndPointSecuritySection = DateTime.Now.Ticks;

                    #region WindowsPatch
                    //add the patch status section
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Patch Status"))
                    {
                        // Patch status is written only when the MBSA update scan ran or its update
                        // list has values; otherwise the section is omitted even if the template
                        // includes it.
                        if (data.WasMBSAUpdatesRun() || data.MbsaWindowsUpdateListHasValues())
                        {
                            // Benchmark timestamps are written just before and just after the
                            // patch section, through the shared variables object.
                            ADDBENCHMARKTIMESTAMP(assessmentDoc, "bef AddPatchStatusSection", networkLargeAssetDetailReportVariables);
                            AddPatchStatusSection(assessmentDoc, computer, data, isHipaa, pcm, networkLargeAssetDetailReportVariables);
                            ADDBENCHMARKTIMESTAMP(assessmentDoc, "after AddPatchStatusSection", networkLargeAssetDetailReportVariables);
                        }
                    }
                    long end_AddPatchStatusSection = DateTime.Now.Ticks;
                    #endregion


                    #region passwordStuff
                    //add the local account password strength assessment
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Local Account Password Strength Assessment"))
                    {
                        // The password strength section follows the same rule as patch status,
                        // using the MBSA password scan flag or its stored values.
                        if (data.WasMBSAPasswordsRun() || data.MBSAPasswordsHasValues())
                        {
                            AddPasswordSection(assessmentDoc, computer, data, isHipaa, pcm, networkLargeAssetDetailReportVariables);
                        }
                    }
                    long end_AddPasswordSection = DateTime.Now.Ticks;
                    #endregion
                    #region printers
                    //------------------------------------------------------------------------------
                    //add the printers section
                    //------------------------------------------------------------------------------
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Connected Printers"))
                    {
                        AddPrintersSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                    }
                    long end_AddPrintersSection = DateTime.Now.Ticks;
                    #endregion
                    #region openShares
                    //------------------------------------------------------------------------------
                    //add the shares section
                    //------------------------------------------------------------------------------
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Shares"))
                    {
                        AddSharesSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                    }
                    long end_AddSharesSection = DateTime.Now.Ticks;
                    #endregion
                    #region applications
                    //------------------------------------------------------------------------------
                    //add the applications used section
                    //------------------------------------------------------------------------------
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Installed Applications"))
                    {
                        AddAppsSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                    }
                    long end_AddAppsSection = DateTime.Now.Ticks;
                    #endregion
                    #region licenseStuff
                    //------------------------------------------------------------------------------
                    //add the license keys section
                    //------------------------------------------------------------------------------
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "License Keys"))
                    {
                        // License keys appear only for Windows computers; neither the Mac nor the
                        // Linux branch writes this section.
                        AddLicenseKeysSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                    }
                    long end_AddLicenseKeysSection = DateTime.Now.Ticks;
                    #endregion
                    #region openPorts
                    //------------------------------------------------------------------------------
                    //add the listening ports section
                    //------------------------------------------------------------------------------
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Common Listening Ports"))
                    {
                        // As in the other branches, ports are last and use the scan record fetched
                        // before the platform choice.
                        AddPortsSection(assessmentDoc, computer, data, sr, pcm, networkLargeAssetDetailReportVariables);
                    }
                    long end_AddPortsSection = DateTime.Now.Ticks;
                    #endregion



                    #region benchmark
                    // The first difference covers everything from the start of the computer up to
                    // the risk section: page break, bookmark, lookups and the OS and IP table.
                    var diff1 = new TimeSpan(start_AddComputerRiskSection - startTimestampForCurrentComputer);
                    // Differences two to four isolate the detail lookup, the scan record lookup
                    // and the IPv4 filtering, using the timestamps taken around each call.
                    var diff2 = new TimeSpan(end_getComputerDetails - start_getComputerDetails);
                    var diff3 = new TimeSpan(end_scanrecords - end_getComputerDetails);
                    var diff4 = new TimeSpan(end_OnlyIpV4Addresses - end_scanrecords);
                    var diff5 = new TimeSpan(end_AddComputerRiskSection - start_AddComputerRiskSection);
                    var diff6 = new TimeSpan(start_AddSystemProfileSection - end_AddComputerRiskSection);
                    var diff7 = new TimeSpan(end_AddSystemProfileSection - start_AddSystemProfileSection);
                    var diff8 = new TimeSpan(end_AddSystemMemorySection - end_AddSystemProfileSection);
                    var diff9 = new TimeSpan(end_AddDiskSpaceUtilizationSection - end_AddSystemMemorySection);
                    var diff10 = new TimeSpan(end_AddWindowsIpConfigurationSection - end_AddDiskSpaceUtilizationSection);
                    var diff11 = new TimeSpan(end_AddEndPointSecuritySection - end_AddWindowsIpConfigurationSection);
                    // Each later difference covers the time between two consecutive section
                    // timestamps, so a skipped section shows up as a near-zero span.
                    var diff12 = new TimeSpan(end_AddPatchStatusSection - end_AddEndPointSecuritySection);
                    var diff13 = new TimeSpan(end_AddPasswordSection - end_AddPatchStatusSection);
                    var diff14 = new TimeSpan(end_AddPrintersSection - end_AddPasswordSection);
                    var diff15 = new TimeSpan(end_AddSharesSection - end_AddPrintersSection);
                    var diff16 = new TimeSpan(end_AddAppsSection - end_AddSharesSection);
                    var diff17 = new TimeSpan(end_AddLicenseKeysSection - end_AddAppsSection);
                    var diff18 = new TimeSpan(end_AddPortsSection - end_AddLicenseKeysSection);
                    #endregion
                }
                #endregion

                // This decides whether the current computer is the last one across the whole
                // report, using the counter of computers added so far.
                bool isLastComp = false;
                // The counter is incremented only at the end of the iteration, so the +1 counts
                // the current computer: with lastComputerCount 250 and 249 computers already
                // added, this is the last one.
                if (networkLargeAssetDetailReportVariables.computerCountAddedAddComputersTable + 1 == networkLargeAssetDetailReportVariables.lastComputerCount)
                {
                    isLastComp = true;
                }

                bool isChunkDone = false;
                // No chunk handling is done after the last computer; when it runs, the isLastComp
                // it receives is therefore always false.
                if (!isLastComp)
                {
                    // The chunk counter is passed before it is incremented, and the page-break
                    // test at the top of the next iteration relies on that value.
                    OfficeWordAPIUtil.AddChunkIfNumberth(ref assessmentDoc, pcm, networkLargeAssetDetailReportVariables.computerNumForChunk, everyTh, isLastComp, ref isChunkDone, networkLargeAssetDetailReportVariables.lastChunkNumber, networkLargeAssetDetailReportVariables.reportName, networkLargeAssetDetailReportVariables.moduleName, networkLargeAssetDetailReportVariables._reportStyle, theme);
                }

                // Both counters live on the shared variables object and go up once for every
                // computer written, so numbering continues across domains.
                networkLargeAssetDetailReportVariables.computerNumForChunk++;
                networkLargeAssetDetailReportVariables.computerCountAddedAddComputersTable++;
            }
            #endregion
        }

        /// <summary>
        /// Entry point for one domain's computers; it passes every argument unchanged, including
        /// the ref document, so any document swap during chunking reaches this method's caller.
        /// </summary>
        public static void AddComputersTable(ref WordDocument assessmentDoc, string domainName, Dictionary<string, int> computersDictionary, AssessmentData data, int domainCount, bool isHipaa, List<IssueDetail> issueList, IReportStyle reportStyle, string[] savedServices, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables, ReportTheme theme)
        {
            AddComputersTableOver100(ref assessmentDoc, domainName, computersDictionary, data, domainCount, isHipaa, issueList, reportStyle, savedServices, pcm, networkLargeAssetDetailReportVariables, theme);
        }
    }
}
