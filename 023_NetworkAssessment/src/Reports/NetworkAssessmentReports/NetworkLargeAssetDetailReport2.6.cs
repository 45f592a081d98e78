/*
 * Writes the per-computer detail pages for one domain into a Word document, one heading and
 * bookmark per entry of the computer dictionary. For each computer it may add a page break, then
 * the heading, an operating system and IP address table, and a group of sections chosen by whether
 * the record carries Mac data, Linux data, or neither. Every section is also filtered through the
 * custom report template held in NetworkLargeAssetDetailReportVariables. The counters on that
 * shared variables object (computerNumForChunk, computerCountAddedAddComputersTable) persist
 * across calls, so page-break and chunking decisions continue from one domain to the next, while
 * the heading numbers restart at 1 on every call. AddComputersTable simply forwards to
 * AddComputersTableOver100.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Reports.Customization;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport2
    {
        /// <summary>
        /// Renders every computer in computersDictionary in enumeration order and advances the
        /// shared counters once per computer. The document is passed by ref because
        /// AddChunkIfNumberth also receives it by ref and can assign a different document, which
        /// must flow back to the caller. Section helpers receive pcm and the shared variables
        /// object so they can take part in the same chunking state.
        /// </summary>
        public static void AddComputersTableOver100(ref WordDocument assessmentDoc,
            string domainName,
            Dictionary<string, int> computersDictionary,
            AssessmentData data,
            int domainCount,
            bool isHipaa,
            List<IssueDetail> issueList,
            IReportStyle reportStyle,
            string[] savedServices,
            PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables, ReportTheme theme)
        {

            // Local count of computers written in this call; it numbers the headings and bookmarks
            // and keeps the first computer of the call from getting a leading page break.
            int computerCountDisplayed = 0;
            foreach (var k in computersDictionary.Keys)
            {
                // Only the values (computer ids) are used; the key serves just to look up the id.
                int computerId = computersDictionary[k];

                // The first computer of this call follows whatever the caller wrote last, so no
                // break is added before it.
                if (computerCountDisplayed > 0)
                {
                    bool doit = false;
                    // While computerNumForChunk is at most everyTh a break is always added; past
                    // that, the break is skipped when computerNumForChunk % everyTh == 1. With a
                    // hypothetical everyTh of 10, positions 2 to 10 break, 11 does not, 12 to 20
                    // break, 21 does not. The skipped positions are the ones that follow each
                    // multiple of everyTh passed to AddChunkIfNumberth in the previous iteration.
                    if (networkLargeAssetDetailReportVariables.computerNumForChunk <= everyTh)
                    {
                        doit = true;
                    }
                    else
                    {
                        if (networkLargeAssetDetailReportVariables.computerNumForChunk % everyTh != 1)
                        {
                            doit = true;
                        }
                    }
                    if(doit)
                    {
                        OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
                    }
                }

                // The pre-increment makes the first computer number 1; the bookmark is the
                // localized prefix followed by domainCount and that number, so the third computer
                // of domain 2 gets the prefix plus "2.3". The heading below reuses the already
                // incremented count, so bookmark and heading always carry the same number.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(NetworkLargeAssetDetailReport2.category, "S7", "Computers.") + domainCount.ToString() + "." + (++computerCountDisplayed).ToString(), assessmentDoc, null, null);
                // The returned computer is dereferenced below without a null check, so every id in
                // the dictionary must resolve to a computer.
                Computer computer = data.GetComputerDetails(computerId);

                // Heading text is "domainCount.count - DOMAIN\NAME" with both names upper-cased,
                // for example "2.3 - CORP\PC01".
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainCount.ToString() + "."
                    + computerCountDisplayed.ToString() + " - " + domainName.ToUpper() + "\\"
                    + computer.Name.ToUpper(), "Heading 2");

                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

                // The scan record is looked up once per computer and is consumed only by
                // AddPortsSection in whichever platform branch runs.
                SqlScanRecord ssr = data.GetScanRecordForComputerId(computer.Id.ToString() ?? "");
                // Produces the comma-separated list of IPv4 addresses that is split into cell
                // lines below.
                string ipResult = AssessmentData.GetOnlyIpV4Addresses(computer.IpAddresses);

                // The OS/IP table is written for every platform, ahead of the branch, whenever the
                // template includes this section.
                if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Operating System and IP Address"))
                {
                    string resultTitleText = "";
                    string resultSectionText = "";
                    // Fills the title and intro text by ref from the template, falling back to the
                    // localized title and an empty intro when the template supplies none.
                    CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref resultTitleText, ref resultSectionText, "Operating System and IP Address",
                        IL8NHelper._getstring(NetworkLargeAssetDetailReport2.category, "S295", "Operating System and IP Address"),
                        "");
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, resultTitleText, "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(assessmentDoc, resultSectionText);

                    // Two-column table; the widths 80 and 20 split the row between the OS
                    // description and the address list.
                    Table osIpTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                    int[] widths = { 80, 20 };
                    Paragraph[] headers = new Paragraph[2];
                    headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkLargeAssetDetailReport2.category, "S206", "Computer"), HorizontalAlignmentType.Left, true);
                    headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkLargeAssetDetailReport2.category, "S207", "IP address"), HorizontalAlignmentType.Right, true);

                    ReportModernUtil.CreateHeaderRowReportModernization(headers, widths, "", osIpTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null);

                    // An empty ipResult still yields one empty element, so the cell then holds a
                    // single empty run and a line break.
                    string[] ipArray = ipResult.Split(new char[] { ','});
                    Paragraph[] row = new Paragraph[2];
                    // The table has exactly one data row: detailed OS text on the left, all
                    // addresses stacked on the right.
                    row[0] = OfficeWordAPIUtil.CreateParagraph(computer.osDetailedValue, HorizontalAlignmentType.Left);
                    row[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right);
                    // Each address is followed by its own "\r\n" run so addresses stack vertically
                    // inside one cell; the last address also gets a trailing break.
                    for (int i = 0; i <= ipArray.Length - 1; i++)
                    {
                        Run ipRun = OfficeWordAPIUtil.CreateRun(ipArray[i]);
                        row[1].Add(ipRun);
                        Run ipRun2 = OfficeWordAPIUtil.CreateRun("\r\n");
                        row[1].Add(ipRun2);
                        
                    }
                    ReportModernUtil.CreateRowReportModernization(row, widths, osIpTable);

                    // Text size is applied after the row is added so it covers header and data
                    // cells before the table is attached to the body.
                    OfficeWordAPIUtil.TableTextSize(osIpTable);
                    assessmentDoc.Body.Add(osIpTable);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                }
                // Platform selection checks macComputer first, then linuxComputer; a record with
                // neither falls to the last branch, whose sections include Windows IP
                // configuration, endpoint security and MBSA-based results.
                if (computer.macComputer != null)
                {
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Risk Section"))
                    {
                        // Risk findings come from the issueList supplied by the caller, so it must
                        // already hold the issues for this assessment.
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
                    // NICs, patch status, database servers, web servers and shares are written
                    // only when the assessment holds Mac data tables, in addition to the template
                    // check.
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
                    // The four sections in this group are added without a trailing empty
                    // paragraph, unlike the neighbouring sections.
                    if (data.HasMacDataTables())
                    {
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Patch Status"))
                        {
                            AddMacOsPatchSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Database Servers"))
                        {
                            AddMacOsDatabaseSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Web Servers"))
                        {
                            AddMacOsWebServerSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Mac Shares"))
                        {
                            AddMacOsSharesSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                    }
                    // Installed applications and listening ports in the Mac branch depend only on
                    // the template, not on HasMacDataTables.
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Installed Applications"))
                    {
                        AddAppsSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Common Listening Ports"))
                    {
                        // AddPortsSection is the only section that receives the scan record ssr.
                        AddPortsSection(assessmentDoc, computer, data, ssr, pcm, networkLargeAssetDetailReportVariables);
                    }

                }
                else if (computer.linuxComputer != null)
                {
                    // The Linux branch mirrors the Mac order but uses the shared system profile
                    // section and Linux-specific memory, disk, IP, firewall and service sections.
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Risk Section"))
                    {
                        AddComputerRiskSection(assessmentDoc, computer, data, issueList, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "System Profile"))
                    {
                        AddSystemProfileSection(assessmentDoc, computer, data, reportStyle, pcm, networkLargeAssetDetailReportVariables);

                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "System Memory"))
                    {
                        AddLinuxSystemMemorySection(assessmentDoc, computer, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Disk Space Utilization"))
                    {
                        AddLinuxDiskSpaceUtilizationSection(assessmentDoc, computer, data, isHipaa, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }
                    // Linux IP configuration needs both the template entry and Linux data tables,
                    // and no spacing paragraph follows it.
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Linux IP Configuration"))
                    {
                        if (data.HasLinuxDataTables())
                        {
                            AddLinuxIpConfigurationSection(assessmentDoc, computer, reportStyle, pcm, networkLargeAssetDetailReportVariables);
                        }
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Firewall Settings"))
                    {
                        AddLinuxFirewallSection(assessmentDoc, computer, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }
                    // Unlike the Mac branch, installed applications here sit inside the Linux data
                    // table check, so they are omitted when those tables are absent.
                    if (data.HasLinuxDataTables())
                    {
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Patch Status"))
                        {
                            AddLinuxPatchStatusSection(assessmentDoc, computer, data, isHipaa, pcm, networkLargeAssetDetailReportVariables);
                        }
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Database Servers"))
                        {
                            AddLinuxDatabaseSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Web Servers"))
                        {
                            AddLinuxWebServerSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Mail Servers"))
                        {
                            AddLinuxMailServerSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "NFS Shares"))
                        {
                            AddNFSSharesSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                        if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Installed Applications"))
                        {
                            AddAppsSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                        }
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Common Listening Ports"))
                    {
                        AddPortsSection(assessmentDoc, computer, data, ssr, pcm, networkLargeAssetDetailReportVariables);
                    }

                }
                else
                {


                    // Sections in this branch are appended back to back with no empty paragraphs
                    // between them.
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Risk Section"))
                    {
                        AddComputerRiskSection(assessmentDoc, computer, data, issueList, pcm, networkLargeAssetDetailReportVariables);
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "System Profile"))
                    {
                        AddSystemProfileSection(assessmentDoc, computer, data, reportStyle, pcm, networkLargeAssetDetailReportVariables);
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "System Memory"))
                    {
                        AddSystemMemorySection(assessmentDoc, computer, pcm, networkLargeAssetDetailReportVariables);
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Disk Space Utilization"))
                    {
                        AddDiskSpaceUtilizationSection(assessmentDoc, computer, data, isHipaa, pcm, networkLargeAssetDetailReportVariables);
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Windows IP Configuration"))
                    {
                        AddWindowsIpConfigurationSection(assessmentDoc, computer, reportStyle, pcm, networkLargeAssetDetailReportVariables);
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Endpoint Security"))
                    {
                        AddEndPointSecuritySection(assessmentDoc, computer, data, reportStyle, savedServices, pcm, networkLargeAssetDetailReportVariables);
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Patch Status"))
                    {
                        // Patch status is written only when MBSA updates were run or the MBSA
                        // update list holds values; the benchmark timestamps bracket the call,
                        // passing the shared variables object.
                        if (data.WasMBSAUpdatesRun() || data.MbsaWindowsUpdateListHasValues())
                        {
                            ADDBENCHMARKTIMESTAMP(assessmentDoc, "bef AddPatchStatusSection", networkLargeAssetDetailReportVariables);
                            AddPatchStatusSection(assessmentDoc, computer, data, isHipaa, pcm, networkLargeAssetDetailReportVariables);
                            ADDBENCHMARKTIMESTAMP(assessmentDoc, "after AddPatchStatusSection", networkLargeAssetDetailReportVariables);
                        }
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Local Account Password Strength Assessment"))
                    {
                        // The password strength section is likewise gated on MBSA password data
                        // having been collected or present.
                        if (data.WasMBSAPasswordsRun() || data.MBSAPasswordsHasValues())
                        {
                            AddPasswordSection(assessmentDoc, computer, data, isHipaa, pcm, networkLargeAssetDetailReportVariables);
                        }
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Connected Printers"))
                    {
                        AddPrintersSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Shares"))
                    {
                        AddSharesSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Installed Applications"))
                    {
                        AddAppsSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "License Keys"))
                    {
                        AddLicenseKeysSection(assessmentDoc, computer, data, pcm, networkLargeAssetDetailReportVariables);
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Common Listening Ports"))
                    {
                        AddPortsSection(assessmentDoc, computer, data, ssr, pcm, networkLargeAssetDetailReportVariables);
                    }
                }
                // chunking is true only for the very last computer overall: when lastComputerCount
                // is 50 and 49 computers were added before this one, 49 + 1 == 50 and the chunk
                // call below is skipped.
                bool chunking = false;
                if ((networkLargeAssetDetailReportVariables.computerCountAddedAddComputersTable + 1) == networkLargeAssetDetailReportVariables.lastComputerCount)
                {
                    chunking = true;

                }
                // tocUpdated is filled by AddChunkIfNumberth by ref but not read afterwards in
                // this method.
                bool tocUpdated = false;
                if (!chunking)
                {
                    // Because the call runs only when chunking is false, the chunking argument it
                    // receives is false on every call; the current computerNumForChunk, before its
                    // increment, decides whether a chunk is produced at this position.
                    OfficeWordAPIUtil.AddChunkIfNumberth(ref assessmentDoc, pcm, networkLargeAssetDetailReportVariables.computerNumForChunk, everyTh, chunking, ref tocUpdated, networkLargeAssetDetailReportVariables.lastChunkNumber, networkLargeAssetDetailReportVariables.reportName, networkLargeAssetDetailReportVariables.moduleName, networkLargeAssetDetailReportVariables._reportStyle,theme);
                }
                // Both counters advance after every computer on every branch; because they live on
                // the shared variables object, the page-break test and the last-computer test
                // continue counting across domains.
                networkLargeAssetDetailReportVariables.computerNumForChunk++;
                networkLargeAssetDetailReportVariables.computerCountAddedAddComputersTable++;

            }


        }
        /// <summary>
        /// Public entry point for writing a domain's computers; it adds no behaviour of its own.
        /// </summary>
        public static void AddComputersTable(ref WordDocument assessmentDoc,
            string domainName,
            Dictionary<string, int> computersDictionary,
            AssessmentData data,
            int domainCount,
            bool isHipaa,
            List<IssueDetail> issueList,
            IReportStyle reportStyle,
            string[] savedServices,
            PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables, ReportTheme theme)
        {
            // assessmentDoc is passed on by ref so any document assigned during chunking reaches
            // this method's caller.
            AddComputersTableOver100(ref assessmentDoc, domainName, computersDictionary, data, domainCount, isHipaa, issueList, reportStyle, savedServices, pcm, networkLargeAssetDetailReportVariables, theme);

        }
    }
}
