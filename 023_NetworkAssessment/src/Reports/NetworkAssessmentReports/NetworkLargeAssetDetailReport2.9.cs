/*
 * Builds parts of a per-computer Word report: a Linux network-interface section, an
 * endpoint-security section, and two small value formatters. Each section method first gets a
 * title and intro text from the custom report template, then writes a Heading 3 title, an empty
 * paragraph and the optional text. After that it builds tables through ReportModernUtil and
 * appends them to doc.Body. Content goes into the document in the order the calls are made, so the
 * order of calls here is the order of the report. The endpoint-security method fetches all product
 * lists once and passes them down to its subsection methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using System.Threading;
using Independentsoft.Office.Word;
using System.IO.Abstractions;
using NetworkAssessment.Reports;
using NetworkAssessment.Util;
using NetworkAssessment.style;
using NetworkAssessment.linux;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Fields;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite;
using System.Linq;
using System.Net.NetworkInformation;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport2
    {
        /// <summary>
        /// Writes one two-column table per Linux network interface that has an IP address and is
        /// not loopback. If no interface qualifies, it writes a "None Detected" line instead.
        /// </summary>
        public static void AddLinuxIpConfigurationSection (WordDocument doc, Computer computer, IReportStyle reportStyle,
        PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {

            var tmpSectionTitle = "";
            var tmpSectionText = "";
            // Both locals start empty and are passed by ref so the helper can set the title and
            // intro text from the custom report template. The localized "ifconfig Configuration"
            // string is supplied as a fallback argument.
            global::NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref tmpSectionTitle, ref tmpSectionText,
                "Linux IP Configuration", IL8NHelper._getstring(category, "S299", "ifconfig Configuration"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, tmpSectionTitle, "Heading 3");

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, tmpSectionText);

            var atLeastOneNonLoInterface = false;

            foreach (var nic in computer.linuxComputer.nics)
            {
                // Interfaces with an empty ip string are skipped, and so is the loopback adapter
                // named exactly "lo". A different loopback name, such as "lo0", is not skipped.
                if (nic.ip == "" || nic.name == "lo")
                {
                    continue;
                }
                // Set only once an interface passes the filter, so the "None Detected" fallback
                // below appears only when every interface was skipped.
                atLeastOneNonLoInterface = true;
                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                // Relative widths for the label column and the value column; they are reused for
                // the header and every data row of this interface's table.
                var nicTableWidth = new int[] { 40, 60 };


                var header = "Adapter " + nic.name + ":";

                var tmpHeaderArray = new Independentsoft.Office.Word.Paragraph[2];

                tmpHeaderArray[0] = OfficeWordAPIUtil.CreateParagraph(header, HorizontalAlignmentType.Left, false, true, false);
                // An empty second cell keeps the header row at two cells, matching the two widths
                // in nicTableWidth.
                tmpHeaderArray[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);

                ReportModernUtil.CreateHeaderRowReportModernization(tmpHeaderArray, nicTableWidth, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S220", "Physical Address"), nic.macAddress, nicTableWidth);

                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S222", "IP Addresses"), nic.ip, nicTableWidth);

                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S223", "Subnet Mask"), nic.netmask, nicTableWidth);

                // CIDR starts empty and is filled by GetNetMaskAndCIDR from the IP and netmask.
                // The mask goes through a local copy, so the helper gets its own ref variable
                // rather than the nic's field.
                string CIDR = "";
                string netMask = nic.netmask;

                AssessmentData.GetNetMaskAndCIDR(nic.ip, ref netMask, ref CIDR);
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S296", "CIDR"), CIDR, nicTableWidth);

    
                
                // Text sizing is applied to the finished table before it is appended, so every row
                // added above gets the same size.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }

            if (!atLeastOneNonLoInterface)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Left, false, true, false);
            }

            // Two empty paragraphs separate this section from whatever the caller appends next.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Turns a compact timestamp in "yyyyMMddHHmmss" form into the current culture's default
        /// DateTime text. Any fractional part after a dot is dropped first. If parsing fails for
        /// any reason, the input is returned as-is, already cut at the dot if it had one. A null
        /// input throws inside the try, is caught, and null comes back.
        /// </summary>
        private static String GetDhcpDateTime(String val )
        {
            try
            {
                if (val.Contains("."))
                {
                    // Keeps only the text before the first dot, so a value with a
                    // fractional-seconds suffix still matches the fixed 14-digit pattern.
                    val = Utility.GetStringBefore(val, ".");
                }

                IFormatProvider culture = CultureInfo.CurrentCulture;

                String[] formats = { "yyyyMMddHHmmss" };

                // ParseExact with AllowWhiteSpaces tolerates spaces around the digits but needs
                // exactly the pattern's layout. A wrong length or a non-digit throws a
                // FormatException, and the catch below returns the input instead.
                String output = DateTime.ParseExact(val, formats, Thread.CurrentThread.CurrentCulture, DateTimeStyles.AllowWhiteSpaces).ToString();

                if (output == null)
                    output = "";

                return output;
            }
            catch { }
            return val;
        }

        /// <summary>
        /// Formats a speed given as a plain bits-per-second integer string. For example,
        /// "1000000000" gives "1 Gbps" and "100000000" gives "100 Mbps".
        /// </summary>
        public static string GetNicSpeed(string val)
        {
            int speeds = 0;
            // When parsing fails, speeds stays 0 and the original string is returned below. For
            // example, "2500000000" is larger than Int32.MaxValue (2147483647), so TryParse fails
            // and it comes back unchanged rather than as Gbps.
            Int32.TryParse(val, out speeds);

            if (speeds >= 1000000000)
            {
                // Values from one billion up are shown in Gbps with two decimals. For example,
                // 1250000000 gives 1.25 Gbps.
                var tmpNum = speeds / 1000000000.00;
                tmpNum = Math.Round(tmpNum, 2);
                return tmpNum + " Gbps";
            }

            if (speeds > 0)
            {
                // Values below one billion are shown in whole Mbps. Math.Round uses banker's
                // rounding here, so 1500000 (1.5) gives "2 Mbps" and 2500000 (2.5) also gives "2
                // Mbps".
                var tmpNum = speeds / 1000000.00;
                tmpNum = Math.Round(tmpNum, 0);
                return tmpNum + " Mbps";
            }

            // Zero, negative and unparseable inputs all reach this line and are returned
            // untouched.
            return val;
        }



        /// <summary>
        /// Writes the endpoint-security section in two parts. First come Security Center tables for
        /// antivirus, antispyware and firewall, then the same three categories as detected by
        /// services. Each part gets a Heading 4 title, and empty paragraphs go between the
        /// subsections.
        /// </summary>
        public static void AddEndPointSecuritySection(WordDocument doc, Computer computer, AssessmentData data, IReportStyle reportStyle,
            string[] savedServices, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {

            var tmpSectionTitle = "";
            var tmpSectionText = "";
            global::NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref tmpSectionTitle, ref tmpSectionText,
                "Endpoint Security", IL8NHelper._getstring(category, "S26", "Endpoint Security"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, tmpSectionTitle, "Heading 3");

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, tmpSectionText);
            

            List<SecurityCenter> av = new List<SecurityCenter>();
            List<SecurityCenter> avs = new List<SecurityCenter>();
            List<SecurityCenter> fw = new List<SecurityCenter>();
            List<SecurityCenter> vpn = new List<SecurityCenter>();

            // A single database call fills the four lists by ref for this computer. It also
            // receives savedServices, and those lists are then shared by the Security Center and
            // services subsections below.
            data.GetEndpointSoftware(computer.Id, ref av, ref avs, ref fw, ref vpn, savedServices);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S175", "Security Center"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddSecurityCenterAntivirusSection(doc, computer, data, av, reportStyle, pcm);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddSecurityCenterAntispywareSection(doc, computer, data, avs, reportStyle, pcm);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddSecurityCenterFirewallSection(doc, computer, data, fw, pcm);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S176", "Detected by Services"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The same av and avs lists used for the Security Center part are passed here; the
            // Security Center methods choose their entries by the from field.
            AddSevicesAntivirusSection(doc, computer, data, av, pcm);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddSevicesAntispywareSection(doc, computer, data, avs, pcm);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddSevicesFirewallSection(doc, computer, data, fw, pcm);
        }

        /// <summary>
        /// Renders antivirus products reported by Security Center. It writes a bold label, then
        /// either a status line or a single table holding one block of rows per product.
        /// </summary>
        public static void AddSecurityCenterAntivirusSection(WordDocument doc, Computer computer, AssessmentData data,
            List<SecurityCenter> list, IReportStyle reportStyle, PageChunkManager pcm)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S101", "Antivirus"), HorizontalAlignmentType.Left, false, true, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            var av = new List<SecurityCenter>();
            // Only entries whose from field equals "sc" are rendered here; entries from other
            // sources in the shared list are left to the services subsection.
            foreach (var i in list)
            {
                if (i.from == "sc")
                {
                    av.Add(i);
                }
            }

            // The WMI check comes first, so a computer where WMI failed shows "Unable to scan"
            // even if the list has Security Center entries.
            if (!computer.WmiWorks)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Left, false, true, false);
            }
            else if (av.Count == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S177", "No antivirus reported by Security Center"), HorizontalAlignmentType.Left, false, true, false);
            }
            else
            {
                Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                int[] list1 = new int[] { 30, 70 };

                foreach (var i in av)
                {

                    var name = i.Name;
                    // Extra key/value details for this product are looked up by computer id and
                    // the product's database id. The Version key, if present, is folded into the
                    // product title.
                    var kvps = data.GetSecurityCenterProductKvps("antiVirusProductKvps", computer.Id.ToString() ?? "", i.dbId.ToString() ?? "", SecurityCenterKvpLookup.antivirusKvps);

                    if (kvps.ContainsKey("Version"))
                    {
                        name = name + " (Version " + kvps["Version"] + ")";
                    }

                    Cell cellUnderTest = new Independentsoft.Office.Word.Tables.Cell();

                    Independentsoft.Office.Word.Paragraph paragraph_1 = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Left);
                    Run run_1 = OfficeWordAPIUtil.SecurityCenter_Logo();
                    Run run_2 = OfficeWordAPIUtil.CreateRun(" " + name, true, false);

                    paragraph_1.Add(run_1);
                    paragraph_1.Add(run_2);

                    cellUnderTest.Add(paragraph_1);
                    // The title cell spans three grid columns and is added as the block's header
                    // row, so each product starts with a full-width row showing the Security
                    // Center logo and its name.
                    cellUnderTest.GridSpan = 3;
                    Independentsoft.Office.Word.Tables.Row rowUnderTest = new Independentsoft.Office.Word.Tables.Row();



                    rowUnderTest.Add(cellUnderTest);

                    ReportModernUtil.AddHeaderRowToTableReportModernization(table, rowUnderTest, 0, OfficeWordAPIUtil.ReportModernizationTableType);

                    

                    Independentsoft.Office.Word.Paragraph[] nameList = new Independentsoft.Office.Word.Paragraph[2];

                    Independentsoft.Office.Word.Paragraph nameList1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S232", "Enabled"), HorizontalAlignmentType.Left);
                    // Label cells are indented one level so the detail rows read as children of
                    // the product's title row.
                    OfficeWordAPIUtil.ParagraphIndentation(nameList1, 1);
                    nameList[0] = nameList1;

                    // GetYesOrNo turns the enabled flag into display text; Up-to-date is rendered
                    // the same way two steps below.
                    nameList[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(i.IsEnabled), HorizontalAlignmentType.Left);
                    ReportModernUtil.CreateRowReportModernization(nameList, list1, table);

                    Independentsoft.Office.Word.Paragraph[] row2 = new Independentsoft.Office.Word.Paragraph[2];

                    Independentsoft.Office.Word.Paragraph row3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S230", "Up-to-date"), HorizontalAlignmentType.Left);
                    OfficeWordAPIUtil.ParagraphIndentation(row3, 1);
                    row2[0] = row3;

                    row2[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(i.UpToDate), HorizontalAlignmentType.Left);
                    ReportModernUtil.CreateRowReportModernization(row2, list1, table);

                    foreach (var kvp in kvps)
                    {
                        // Version was already shown in the title, so it is not repeated as a
                        // detail row.
                        if (kvp.Key == "Version")
                        {
                            continue;
                        }

                        Independentsoft.Office.Word.Paragraph[] nameList2 = new Independentsoft.Office.Word.Paragraph[2];

                        Independentsoft.Office.Word.Paragraph nameList3 = OfficeWordAPIUtil.CreateParagraph(kvp.Key, HorizontalAlignmentType.Left);
                        OfficeWordAPIUtil.ParagraphIndentation(nameList3, 1);
                        nameList2[0] = nameList3;

                        // Every remaining value is passed through the date-with-time formatter,
                        // whatever its key. "Last Scan" then replaces that cell with the variant
                        // without seconds.
                        nameList2[1] = OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(kvp.Value), HorizontalAlignmentType.Left);

                        if (kvp.Key.Equals("Last Scan"))
                        {
                            nameList2[1] = OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeNoSeconds(kvp.Value), HorizontalAlignmentType.Left);
                        }

                        ReportModernUtil.CreateRowReportModernization(nameList2, list1, table);

                    }

                }

                // All products share one table, which is sized and appended only after the loop.
                // An empty paragraph then follows it.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
        }

        /// <summary>
        /// Mirrors the antivirus subsection for antispyware products. It uses the antispyware key
        /// set and its own "none reported" message, and it does not add a trailing empty paragraph
        /// after the table.
        /// </summary>
        public static void AddSecurityCenterAntispywareSection(WordDocument doc, Computer computer, AssessmentData data,
            List<SecurityCenter> list, IReportStyle reportStyle, PageChunkManager pcm)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S102", "Antispyware"), HorizontalAlignmentType.Left, false, true, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            var av = new List<SecurityCenter>();
            // As with antivirus, only entries marked "sc" are kept from the shared list.
            foreach (var i in list)
            {
                if (i.from == "sc")
                {
                    av.Add(i);
                }
            }

            if (!computer.WmiWorks)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Left, false, true, false);
            }
            else if (av.Count == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S178", "No antispyware reported by Security Center"), HorizontalAlignmentType.Left, false, true, false);
            }
            else
            {
                Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                int[] list1 = new int[] { 30, 70 };

                foreach (var i in av)
                {
                    var name = i.Name;
                    // Details come from the antispyware key/value store and lookup, keyed the same
                    // way by computer id and product database id.
                    var kvps = data.GetSecurityCenterProductKvps("antiSpywareProductKvps", computer.Id.ToString() ?? "", i.dbId.ToString() ?? "", SecurityCenterKvpLookup.antispywareKvps);

                    if (kvps.ContainsKey("Version"))
                    {
                        name = name + " (Version " + kvps["Version"] + ")";
                    }

                    Cell cellUnderTest = new Independentsoft.Office.Word.Tables.Cell();

                    Independentsoft.Office.Word.Paragraph paragraph_1 = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Left);
                    Run run_1 = OfficeWordAPIUtil.SecurityCenter_Logo();
                    Run run_2 = OfficeWordAPIUtil.CreateRun(" " + name, true, false);

                    paragraph_1.Add(run_1);
                    paragraph_1.Add(run_2);

                    cellUnderTest.Add(paragraph_1);
                    cellUnderTest.GridSpan = 3;
                    Independentsoft.Office.Word.Tables.Row rowUnderTest = new Independentsoft.Office.Word.Tables.Row();



                    rowUnderTest.Add(cellUnderTest);

                    ReportModernUtil.AddHeaderRowToTableReportModernization(table, rowUnderTest, 0, OfficeWordAPIUtil.ReportModernizationTableType);

                    Independentsoft.Office.Word.Paragraph[] nameList = new Independentsoft.Office.Word.Paragraph[2];

                    Independentsoft.Office.Word.Paragraph nameList1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S232", "Enabled"), HorizontalAlignmentType.Left);
                    OfficeWordAPIUtil.ParagraphIndentation(nameList1, 1);
                    nameList[0] = nameList1;

                    nameList[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(i.IsEnabled), HorizontalAlignmentType.Left);
                    ReportModernUtil.CreateRowReportModernization(nameList, list1, table);

                    Independentsoft.Office.Word.Paragraph[] row2 = new Independentsoft.Office.Word.Paragraph[2];

                    Independentsoft.Office.Word.Paragraph row3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S230", "Up-to-date"), HorizontalAlignmentType.Left);
                    OfficeWordAPIUtil.ParagraphIndentation(row3, 1);
                    row2[0] = row3;

                    row2[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(i.UpToDate), HorizontalAlignmentType.Left);
                    ReportModernUtil.CreateRowReportModernization(row2, list1, table);

                    // Detail rows follow the antivirus rules: Version is skipped, values get
                    // date-with-time formatting, and "Last Scan" drops the seconds.
                    foreach (var kvp in kvps)
                    {
                        if (kvp.Key == "Version")
                        {
                            continue;
                        }

                        Independentsoft.Office.Word.Paragraph[] nameList2 = new Independentsoft.Office.Word.Paragraph[2];

                        Independentsoft.Office.Word.Paragraph nameList3 = OfficeWordAPIUtil.CreateParagraph(kvp.Key, HorizontalAlignmentType.Left);
                        OfficeWordAPIUtil.ParagraphIndentation(nameList3, 1);
                        nameList2[0] = nameList3;

                        nameList2[1] = OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(kvp.Value), HorizontalAlignmentType.Left);

                        if (kvp.Key.Equals("Last Scan"))
                        {
                            nameList2[1] = OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeNoSeconds(kvp.Value), HorizontalAlignmentType.Left);
                        }

                        ReportModernUtil.CreateRowReportModernization(nameList2, list1, table);

                    }

                }

                // Sized and appended once, after every product's rows are in the table.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);

            }
        }


    }
}
