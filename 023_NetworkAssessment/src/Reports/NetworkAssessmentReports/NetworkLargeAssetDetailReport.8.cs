/*
 * Builds parts of a per-computer Word report: a Linux adapter section that turns each usable
 * network interface into a two-column table, and an endpoint security section that sorts detected
 * products into antivirus, antispyware and firewall lists and renders them in two groups. Each
 * section first fills its title and description by reference from the custom report template,
 * writes a Heading 3 and the description, and then appends tables or a centered fallback message
 * to the document body in call order. Two helpers turn raw DHCP timestamps and adapter speeds into
 * readable text, returning their input when it cannot be read. The Security Center antivirus and
 * antispyware renderers share one layout: a header row with a logo and the product name, indented
 * Enabled and Up-to-date rows, then one row per extra key/value stored for that product.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using Utility;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;
using System.Threading;
using System.Linq;
using NetworkAssessment.Util;
using System.Runtime.CompilerServices;
using NetworkAssessment.Util.CustomReports;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// Network Assessment Detail Report
    /// </summary>
    public partial class NetworkLargeAssetDetailReport
    {
        /// <summary>
        /// Writes one table per Linux adapter that has an address and is not loopback. The loop
        /// reads computer.linuxComputer.nics directly, so both must be non-null before this is
        /// called.
        /// </summary>
        public static void AddLinuxIpConfigurationSection(WordDocument doc, Computer computer, IReportStyle reportStyle, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string title = "";
            string description = "";
            // "Linux IP Configuration" is the template key. The localized string is the default
            // title and the default description is empty, so the section still renders when the
            // template does not override it.
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref title, ref description, "Linux IP Configuration", IL8NHelper._getstring(category, "S299", "ifconfig Configuration"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, title, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, description);

            // Stays false when the adapter list is empty or when every adapter is skipped. In
            // either case a single "None Detected" line replaces the tables.
            bool found = false;
            foreach (linux.LinuxNic nic in computer.linuxComputer.nics)
            {
                // Skips an adapter with an empty IP string and the loopback interface named "lo".
                // For example, an adapter named "eth1" whose ip is "" produces no table, and "lo"
                // is dropped even when it has an address.
                if (nic.ip == "" || nic.name == "lo")
                {
                    continue;
                }

                found = true;
                Table table = OfficeWordAPIUtil.BasicTable();
                // Gives 40% to the label column and 60% to the value column. The header's second
                // cell is blank, so "Adapter name:" sits above the labels.
                int[] Cols = { 40, 60 };
                string tableHeader = "Adapter " + nic.name + ":";
                OfficeWordAPIUtil.CreateHeaderRow(new Paragraph[] {
                    OfficeWordAPIUtil.CreateParagraph(tableHeader, HorizontalAlignmentType.Center, false, true, false),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false)
            }, Cols, "", table);

                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S220", "Physical Address"), nic.macAddress, Cols);
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S222", "IP Addresses"), nic.ip, Cols);
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S223", "Subnet Mask"), nic.netmask, Cols);

                // Seeds the helper with the reported netmask and an empty CIDR. Both are passed by
                // reference together with the IP, and only the computed CIDR is printed; the
                // Subnet Mask row above has already shown nic.netmask as reported.
                string calcCidr = "";
                string calcNetmask = nic.netmask;
                AssessmentData.GetNetMaskAndCIDR(nic.ip, ref calcNetmask, ref calcCidr);

                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S296", "CIDR"), calcCidr, Cols);

                // Applied after every row exists so that the text sizing reaches the whole table
                // before it is attached to the body.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }

            if (!found)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Center, false, true, false);
            }

            // Two blank paragraphs separate this section from the next one, whether or not any
            // tables were written.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Reads a timestamp of the form yyyyMMddHHmmss, optionally followed by a fraction and
        /// offset. The value is first cut at the first "." by Utility.GetStringBefore, so a failed
        /// parse returns the shortened text, not the input. A null val throws inside the try, which
        /// swallows the exception and returns null.
        /// </summary>
        private static string GetDhcpDateTime(string val)
        {
            try
            {
                try
                {
                    if (val.Contains("."))
                    {
                        val = Utility.GetStringBefore(val, ".");
                    }

                    IFormatProvider culture = System.Globalization.CultureInfo.CurrentCulture;
                    string[] cimFormatStrings = new string[] { "yyyyMMddHHmmss" };
                    // The parse uses the thread's current culture and AllowWhiteSpaces, so
                    // surrounding spaces are tolerated. The 14 digits must otherwise match the
                    // pattern exactly. The result is the DateTime's default ToString in that
                    // culture.
                    return (DateTime.ParseExact(val, cimFormatStrings, Thread.CurrentThread.CurrentCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces).ToString() ?? "");
                }
                catch
                {
                }
            }
            catch { }

            return val;
        }

        /// <summary>
        /// Treats val as an integer count and scales it by 10^9 or 10^6. For example, "100000000"
        /// gives "100 Mbps". A value that does not fit in int, such as "2500000000", is
        /// non-numeric, or is zero or below leaves num at 0, and the original string comes back
        /// unchanged.
        /// </summary>
        public static string GetNicSpeed(string val)
        {
            int num = 0;
            int.TryParse(val, out num);
            if (num >= 1000000000)
            {
                // Keeps two decimals, so "1250000000" becomes 1.25 and then "1.25 Gbps".
                double dval = (double)num / 1000000000.0;
                dval = Math.Round(dval, 2);
                return dval.ToString() + " Gbps";
            }

            if (num > 0)
            {
                double dval = (double)num / 1000000.0;
                // Rounds to a whole number with Math.Round's default to-even rule. So "1500000"
                // gives 1.5, then 2, then "2 Mbps", and "2500000" also gives "2 Mbps".
                dval = Math.Round(dval, 0);
                return dval.ToString() + " Mbps";
            }

            return val;
        }

        /// <summary>
        /// Loads the endpoint products once and renders them under two Heading 4 groups. First come
        /// the Security Center group with antivirus, antispyware and firewall, then the Detected by
        /// Services group. The same three lists feed both groups, and each renderer decides which
        /// entries it shows.
        /// </summary>
        public static void AddEndPointSecuritySection(WordDocument doc, Computer computer, AssessmentData data, IReportStyle reportStyle, string[] savedServices, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string title = "";
            string description = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref title, ref description, "Endpoint Security", IL8NHelper._getstring(category, "S26", "Endpoint Security"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, title, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, description);

            List<SecurityCenter> list_av = new List<SecurityCenter>();
            List<SecurityCenter> list_as = new List<SecurityCenter>();
            List<SecurityCenter> list_fw = new List<SecurityCenter>();
            List<SecurityCenter> list_as_2 = new List<SecurityCenter>();

            // Fills the four lists by reference for this computer's Id. The savedServices array is
            // passed through to the query.
            data.GetEndpointSoftware(computer.Id, ref list_av, ref list_as, ref list_fw, ref list_as_2, savedServices);

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S175", "Security Center"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            //anti virus

            AddSecurityCenterAntivirusSection(doc, computer, data, list_av, reportStyle, pcm);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddSecurityCenterAntispywareSection(doc, computer, data, list_as, reportStyle, pcm);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddSecurityCenterFirewallSection(doc, computer, data, list_fw, pcm);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S176", "Detected by Services"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            AddSevicesAntivirusSection(doc, computer, data, list_av, pcm);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddSevicesAntispywareSection(doc, computer, data, list_as, pcm);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddSevicesFirewallSection(doc, computer, data, list_fw, pcm);
        }

        /// <summary>
        /// Shows only entries whose from field is "sc". The WMI check comes first, so a computer
        /// where WMI failed shows "Unable to scan" even if Security Center entries exist. When WMI
        /// worked but no "sc" entry remains, the "No antivirus" line is written instead of a table.
        /// </summary>
        public static void AddSecurityCenterAntivirusSection(WordDocument doc, Computer computer, AssessmentData data, List<SecurityCenter> list, IReportStyle reportStyle, PageChunkManager pcm)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S101", "Antivirus"), HorizontalAlignmentType.Center, false, true, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<SecurityCenter> scav = new List<SecurityCenter>();
            foreach (SecurityCenter securityCenter in list)
            {
                if (securityCenter.from == "sc")
                {
                    scav.Add(securityCenter);
                }
            }

            if (!computer.WmiWorks)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Center, false, true, false);
            }
            else if (scav.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S177", "No antivirus reported by Security Center"), HorizontalAlignmentType.Center, false, true, false);
            }
            else
            {
                // All products share this one table. Each product adds its own header row followed
                // by its detail rows, so several products stack vertically.
                Table table = OfficeWordAPIUtil.BasicTable();
                int[] Cols = { 30, 70 };
                foreach (SecurityCenter securityCenter in scav)
                {
                    string name = securityCenter.Name;

                    // Fetches the extra key/values for this product from the antivirus key/value
                    // store, using the computer Id and the product's dbId. The SortedDictionary
                    // returns them in key order.
                    SortedDictionary<string, string> productData = data.GetSecurityCenterProductKvps("antiVirusProductKvps", computer.Id.ToString() ?? "", securityCenter.dbId.ToString() ?? "", SecurityCenterKvpLookup.antivirusKvps);
                    // Folds the version into the header text, for example "Name (Version 4.2)".
                    // The detail loop below skips the "Version" key so the value does not appear
                    // twice.
                    if (productData.ContainsKey("Version"))
                    {
                        name += " (Version " + productData["Version"] + ")";
                    }

                    // The header cell is built by hand, not with CreateHeaderRow, so that the logo
                    // run and the bold name run can share one paragraph.
                    Cell cell = new Cell();
                    Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                    Run logoRun = OfficeWordAPIUtil.SecurityCenter_Logo();
                    Run textRun = OfficeWordAPIUtil.CreateRun(" " + name, true, false, false);
                    paragraph.Add(logoRun);
                    paragraph.Add(textRun);
                    cell.Add(paragraph);
                    cell.GridSpan = 3;
                    Row row = new Row();
                    row.Add(cell);
                    OfficeWordAPIUtil.AddHeaderRowToTable(table, row);

                    // Enabled
                    Paragraph enabledLabel = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S232", "Enabled"), HorizontalAlignmentType.Center, false, false, false);
                    // Indenting the label by one level places the detail rows visually under the
                    // product header row.
                    OfficeWordAPIUtil.ParagraphIndentation(enabledLabel, 1);
                    OfficeWordAPIUtil.CreateRow(new Paragraph[] {
                enabledLabel,
                OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(securityCenter.IsEnabled), HorizontalAlignmentType.Center, false, false, false)
            }, Cols, table, "", 1);

                    // Up-to-date
                    Paragraph upToDateLabel = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S230", "Up-to-date"), HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.ParagraphIndentation(upToDateLabel, 1);
                    OfficeWordAPIUtil.CreateRow(new Paragraph[] {
                upToDateLabel,
                OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(securityCenter.UpToDate), HorizontalAlignmentType.Center, false, false, false)
            }, Cols, table, "", 1);

                    foreach (KeyValuePair<string, string> kvp in productData)
                    {
                        if (kvp.Key == "Version")
                        {
                            continue;
                        }

                        Paragraph keyParagraph = OfficeWordAPIUtil.CreateParagraph(kvp.Key, HorizontalAlignmentType.Center, false, false, false);
                        OfficeWordAPIUtil.ParagraphIndentation(keyParagraph, 1);
                        // Every remaining value goes through the reportStyle date formatter,
                        // whether or not it holds a date. Only "Last Scan" is then reformatted
                        // without seconds.
                        Paragraph valueParagraph = OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(kvp.Value), HorizontalAlignmentType.Center, false, false, false);

                        if (kvp.Key.Equals("Last Scan"))
                        {
                            valueParagraph = OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeNoSeconds(kvp.Value), HorizontalAlignmentType.Center, false, false, false);
                        }

                        OfficeWordAPIUtil.CreateRow(new Paragraph[] { keyParagraph, valueParagraph }, Cols, table, "", 1);
                    }
                }
                // Sizes the finished table after all products are added. The blank paragraph after
                // it adds to the one the caller writes between subsections.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
        }

        /// <summary>
        /// Follows the antivirus layout but reads the antispyware key/value store and lookup set,
        /// and uses the antispyware empty message. No blank paragraph follows its table.
        /// </summary>
        public static void AddSecurityCenterAntispywareSection(WordDocument doc, Computer computer, AssessmentData data, List<SecurityCenter> list, IReportStyle reportStyle, PageChunkManager pcm)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S102", "Antispyware"), HorizontalAlignmentType.Center, false, true, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            List<SecurityCenter> scav = new List<SecurityCenter>();
            foreach (SecurityCenter securityCenter in list)
            {
                if (securityCenter.from == "sc")
                {
                    scav.Add(securityCenter);
                }
            }

            // Same precedence as antivirus: a WMI failure is reported before an empty Security
            // Center list is considered.
            if (!computer.WmiWorks)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Center, false, true, false);
            }
            else if (scav.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S178", "No antispyware reported by Security Center"), HorizontalAlignmentType.Center, false, true, false);
            }
            else
            {
                Table table = OfficeWordAPIUtil.BasicTable();
                int[] Cols = { 30, 70 };
                foreach (SecurityCenter securityCenter in scav)
                {
                    string name = securityCenter.Name;
                    // Looks up key/values per product by computer Id and dbId in the antispyware
                    // store, so an antivirus and an antispyware entry for one product can show
                    // different details.
                    SortedDictionary<string, string> productData = data.GetSecurityCenterProductKvps("antiSpywareProductKvps", computer.Id.ToString() ?? "", securityCenter.dbId.ToString() ?? "", SecurityCenterKvpLookup.antispywareKvps);
                    if (productData.ContainsKey("Version"))
                    {
                        name += " (Version " + productData["Version"] + ")";
                    }

                    Cell cell = new Cell();
                    Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                    Run logoRun = OfficeWordAPIUtil.SecurityCenter_Logo();
                    Run textRun = OfficeWordAPIUtil.CreateRun(" " + name, true, false, false);
                    paragraph.Add(logoRun);
                    paragraph.Add(textRun);
                    cell.Add(paragraph);
                    cell.GridSpan = 3;
                    Row row = new Row();
                    row.Add(cell);
                    OfficeWordAPIUtil.AddHeaderRowToTable(table, row);

                    // Enabled
                    Paragraph enabledLabel = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S232", "Enabled"), HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.ParagraphIndentation(enabledLabel, 1);
                    OfficeWordAPIUtil.CreateRow(new Paragraph[] {
                enabledLabel,
                OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(securityCenter.IsEnabled), HorizontalAlignmentType.Center, false, false, false)
            }, Cols, table, "", 1);

                    // Up-to-date
                    Paragraph upToDateLabel = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S230", "Up-to-date"), HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.ParagraphIndentation(upToDateLabel, 1);
                    OfficeWordAPIUtil.CreateRow(new Paragraph[] {
                upToDateLabel,
                OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(securityCenter.UpToDate), HorizontalAlignmentType.Center, false, false, false)
            }, Cols, table, "", 1);

                    foreach (KeyValuePair<string, string> kvp in productData)
                    {
                        if (kvp.Key == "Version")
                        {
                            continue;
                        }

                        Paragraph keyParagraph = OfficeWordAPIUtil.CreateParagraph(kvp.Key, HorizontalAlignmentType.Center, false, false, false);
                        OfficeWordAPIUtil.ParagraphIndentation(keyParagraph, 1);
                        Paragraph valueParagraph = OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(kvp.Value), HorizontalAlignmentType.Center, false, false, false);

                        // A "Last Scan" value is shown without seconds. All other keys keep the
                        // date-with-time format applied just above.
                        if (kvp.Key.Equals("Last Scan"))
                        {
                            valueParagraph = OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeNoSeconds(kvp.Value), HorizontalAlignmentType.Center, false, false, false);
                        }

                        OfficeWordAPIUtil.CreateRow(new Paragraph[] { keyParagraph, valueParagraph }, Cols, table, "", 1);
                    }
                }
                OfficeWordAPIUtil.TableTextSize(table);
                // The table is appended only after rows for every "sc" antispyware entry have been
                // added.
                doc.Body.Add(table);
            }
        } // function
    }// Class
} // Namespace
