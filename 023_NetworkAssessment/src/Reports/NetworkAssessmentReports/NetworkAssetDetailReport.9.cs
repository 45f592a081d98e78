/*
 * Builds the Endpoint Security part of one computer's Word asset report.
 * AddEndPointSecuritySection loads the computer's antivirus, antispyware and firewall entries in
 * one query, then passes each list to two kinds of section. The Security Center sections keep only
 * entries whose from field is "sc", and the services sections select by a different from value
 * ("sv" in the antivirus one), so one list feeds both subsections. Each section method here writes
 * a centered title, then one of three outputs. If WMI did not work it writes an "Unable to scan"
 * notice; if the filtered list is empty it writes a "none found" notice; otherwise it writes a
 * two-column table with a spanning title row per product. Content goes into doc in call order, so
 * the order of calls is the order of the report.
 */
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkAssetDetailReport
    {
        /// <summary>
        /// Entry point for the section. It writes the Heading 3 title, loads the product lists,
        /// then emits the Security Center subsection followed by the Detected by Services
        /// subsection, with a blank paragraph between each part. savedServices is handed only to
        /// GetEndpointSoftware, so it can change which entries are loaded but not how they are
        /// drawn.
        /// </summary>
        public static void AddEndPointSecuritySection(WordDocument doc, Computer computer, AssessmentData data, IReportStyle reportStyle, string[] savedServices)
        {

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S26", "Endpoint Security"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Empty lists that GetEndpointSoftware fills through its ref arguments.
            var securityCenterAntivirus = new List<SecurityCenter>();
            var securityCenterAntispyware = new List<SecurityCenter>();
            var securityCenterFirewall = new List<SecurityCenter>();
            var securityCenterFreshness = new List<SecurityCenter>();
            // One query per computer fills every category at once. Entries meant for the Security
            // Center and the services subsections share a list and are told apart later by their
            // from field.
            data.GetEndpointSoftware(computer.Id, ref securityCenterAntivirus, ref securityCenterAntispyware,
                                     ref  securityCenterFirewall,
                                     ref  securityCenterFreshness, savedServices);

            // First subsection: products as reported by Security Center.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S175", "Security Center"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Antivirus and antispyware take reportStyle because their tables run key/value values
            // through its date formatting; the firewall section shows no such values and does not
            // need it.
            AddSecurityCenterAntivirusSection(doc, computer, data, securityCenterAntivirus, reportStyle);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddSecurityCenterAntispywareSection(doc, computer, data, securityCenterAntispyware, reportStyle);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddSecurityCenterFirewallSection(doc, computer, data, securityCenterFirewall);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Second subsection: the same lists are passed again. The services antivirus section
            // keeps the "sv" entries, the counterpart of the "sc" filter used above.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S176", "Detected by Services"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            AddSevicesAntivirusSection(doc, computer, data, securityCenterAntivirus);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddSevicesAntispywareSection(doc, computer, data, securityCenterAntispyware);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddSevicesFirewallSection(doc, computer, data, securityCenterFirewall);
        }

       /// <summary>
       /// Writes the Antivirus heading and, for "sc" entries, one table. Each product gets a title
       /// row carrying its version, an Enabled row and an Up-to-date row, then one row for each
       /// other key/value pair read from the antiVirusProductKvps store. A blank paragraph follows
       /// the table.
       /// </summary>
       public static void AddSecurityCenterAntivirusSection(WordDocument doc, Computer computer, AssessmentData data, List<SecurityCenter> list, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S101", "Antivirus"), HorizontalAlignmentType.Center, false, true, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Filtering into a new list leaves the caller's list unchanged, which matters because
            // AddSevicesAntivirusSection reads the same list later.
            var tempList = new List<SecurityCenter>();
            foreach (var product in list)
            {
                if (product.from == "sc")
                {
                    tempList.Add(product);
                }
            }

            // WMI failure is checked first, so the notice reads "Unable to scan" even when "sc"
            // entries exist.
            if (!computer.WmiWorks)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S161", "Unable to scan"), HorizontalAlignmentType.Center, false, true, false);
            }
            else if (tempList.Count < 1)
            {
                // Reached only when WMI worked but no entry came from Security Center.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S177", "No antivirus reported by Security Center"), HorizontalAlignmentType.Center, false, true, false);
            
            }
            else
            {
                // One table holds every product. Each row below gets two paragraphs, the label
                // then the value, matched to these two widths in that order.
                Table table = OfficeWordAPIUtil.BasicTable();
                int[] t_width = new int[] { 30, 70 }; //output table   

               // returns the product info + kvps by antivirus

                foreach (var product in tempList)
                {
                    var title = product.Name;
                    // Both ids are made into strings by concatenating with "". The result is used
                    // as a string-to-string dictionary: ContainsKey and indexing below,
                    // KeyValuePair<string, string> in the loop.
                    var kvps = data.GetSecurityCenterProductKvps("antiVirusProductKvps", computer.Id + "",
                                                                 product.dbId + "",
                                                                 SecurityCenterKvpLookup.antivirusKvps);
                    // Example: Name "Scanner" with a Version value of "4.1" gives the title
                    // "Scanner (Version 4.1)"; without a Version key the bare name is used.
                    if (kvps.ContainsKey("Version"))
                    {
                        title = title + " (Version " + kvps["Version"] + ")";
                    }

                    Cell cell_title = new Cell();

                    // The title cell holds one paragraph with two runs: the Security Center logo,
                    // then a space and the title, so the name sits beside the image.
                    Paragraph par1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                    Run run1 = OfficeWordAPIUtil.SecurityCenter_Logo();
                    Run run2 = OfficeWordAPIUtil.CreateRun(" " + title, true, false, false);
                    par1.Add(run1);
                    par1.Add(run2);
                    cell_title.Add(par1);

                    // The title cell spans three grid columns, wider than the two-cell label/value
                    // rows that follow it.
                    cell_title.GridSpan = 3;
                    Row row_title = new Row();
                    row_title.Add(cell_title);

                    // Title rows go through AddHeaderRowToTable rather than CreateRow, with the
                    // same 0 argument for every product.
                    OfficeWordAPIUtil.AddHeaderRowToTable(table, row_title, 0);

                    // enabled

                    Paragraph[] enabled_data = new Paragraph[2];
                    var temp_enabled = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S232", "Enabled"), HorizontalAlignmentType.Center, false, false, false);
                    // Labels are indented one step; the value paragraphs are not.
                    OfficeWordAPIUtil.ParagraphIndentation(temp_enabled, 1);
                    enabled_data[0] = temp_enabled;

                    // GetYesOrNo turns the IsEnabled flag into the value text.
                    enabled_data[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(product.IsEnabled), HorizontalAlignmentType.Center, false,
                                                              false, false);

                    OfficeWordAPIUtil.CreateRow(enabled_data, t_width, table, "");

                    // up to date

                    Paragraph[] update_data = new Paragraph[2];
                    var result_update = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S230", "Up-to-date"), HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.ParagraphIndentation(result_update, 1);
                    update_data[0] = result_update;

                    // Up-to-date uses the same yes/no rendering as the Enabled row above.
                    update_data[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(product.UpToDate),
                                                              HorizontalAlignmentType.Center,
                                                              false, false, false);

                    OfficeWordAPIUtil.CreateRow(update_data, t_width, table, "");

                    //display
                    foreach (KeyValuePair<string, string> kvp in kvps)
                    {
                        // Version is already shown in the title, so it is skipped here to avoid a
                        // duplicate row.
                        if (kvp.Key == "Version")
                        {
                            continue;
                        }

                        Paragraph[] display_data = new Paragraph[2];
                        var display_key = OfficeWordAPIUtil.CreateParagraph(kvp.Key, HorizontalAlignmentType.Center, false, false, false);
                        OfficeWordAPIUtil.ParagraphIndentation(display_key, 1);
                        display_data[0] = display_key;
                        // Every remaining value goes through the date-with-time format. This
                        // paragraph is built first for every key and then replaced only for Last
                        // Scan.
                        display_data[1] = OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(kvp.Value), HorizontalAlignmentType.Center, false, false, false);
                        if (kvp.Key.Equals("Last Scan"))
                        {
                            // Last Scan uses the no-seconds format instead, and the paragraph
                            // built just above is discarded.
                            display_data[1] = OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeNoSeconds(kvp.Value), HorizontalAlignmentType.Center, false, false, false);
                        }


                        // Key/value rows follow the dictionary's enumeration order, after the
                        // fixed Enabled and Up-to-date rows.
                        OfficeWordAPIUtil.CreateRow(display_data, t_width, table, "");
                    }


                }


                // Text size is applied once, after every product's rows are in place, so it covers
                // the whole table before the table is appended to the body.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);

                // Separates the finished table from whatever the caller writes next.
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
        }

        /// <summary>
        /// Same layout as the antivirus section, but it reads the antiSpywareProductKvps store with
        /// the antispyware key list. It adds no blank paragraph after its table; the caller adds
        /// one between sections.
        /// </summary>
        public static void AddSecurityCenterAntispywareSection(WordDocument doc, Computer computer, AssessmentData data, List<SecurityCenter> list, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S102", "Antispyware"), HorizontalAlignmentType.Center, false, true, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Keeps only "sc" entries in a new list, leaving the caller's list untouched for the
            // services subsection.
            var tempList = new List<SecurityCenter>();
            foreach (var product in list)
            {
                if (product.from == "sc")
                {
                    tempList.Add(product);
                }
            }

            // WMI failure takes precedence over an empty list, as in the antivirus section.
            if (!computer.WmiWorks)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S161", "Unable to scan"), HorizontalAlignmentType.Center, false, true, false);
            }
            else if (tempList.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S178", "No antispyware reported by Security Center"), HorizontalAlignmentType.Center, false, true, false);

            }
            else
            {

                Table table = OfficeWordAPIUtil.BasicTable();
                int[] t_width = new int[] { 30, 70 }; //output table   
                
                // returns the product info + kvps by antispyware

                foreach (var product in tempList)
                {
                    var title = product.Name;
                    // Same lookup as for antivirus, against the antispyware store and key list.
                    var kvps = data.GetSecurityCenterProductKvps("antiSpywareProductKvps", computer.Id + "",
                                                                 product.dbId + "",
                                                                 SecurityCenterKvpLookup.antispywareKvps);

                    // A Version value goes into the title, for example "Scanner (Version 4.1)",
                    // and is skipped again in the loop below.
                    if (kvps.ContainsKey("Version"))
                    {
                        title = title + " (Version " + kvps["Version"] + ")";
                    }

                    Cell cell_title = new Cell();

                    Paragraph par1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                    Run run1 = OfficeWordAPIUtil.SecurityCenter_Logo();
                    Run run2 = OfficeWordAPIUtil.CreateRun(" " + title, true, false, false);
                    par1.Add(run1);
                    par1.Add(run2);
                    cell_title.Add(par1);

                    cell_title.GridSpan = 3;
                    Row row_title = new Row();
                    row_title.Add(cell_title);

                    OfficeWordAPIUtil.AddHeaderRowToTable(table, row_title, 0);

                    // enabled

                    Paragraph[] enabled_data = new Paragraph[2];
                    var temp_enabled = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S232", "Enabled"), HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.ParagraphIndentation(temp_enabled, 1);
                    enabled_data[0] = temp_enabled;

                    enabled_data[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(product.IsEnabled), HorizontalAlignmentType.Center, false,
                                                              false, false);

                    OfficeWordAPIUtil.CreateRow(enabled_data, t_width, table, "");

                    // up to date

                    Paragraph[] update_data = new Paragraph[2];
                    var result_update = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S230", "Up-to-date"), HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.ParagraphIndentation(result_update, 1);
                    update_data[0] = result_update;

                    update_data[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(product.UpToDate),
                                                              HorizontalAlignmentType.Center,
                                                              false, false, false);

                    OfficeWordAPIUtil.CreateRow(update_data, t_width, table, "");

                    //display
                    foreach (KeyValuePair<string, string> kvp in kvps)
                    {
                        // Version is skipped because it already appears in the title row.
                        if (kvp.Key == "Version")
                        {
                            continue;
                        }

                        Paragraph[] display_data = new Paragraph[2];
                        var display_key = OfficeWordAPIUtil.CreateParagraph(kvp.Key, HorizontalAlignmentType.Center, false, false, false);
                        OfficeWordAPIUtil.ParagraphIndentation(display_key, 1);
                        display_data[0] = display_key;
                        display_data[1] = OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(kvp.Value), HorizontalAlignmentType.Center, false, false, false);
                        // Last Scan swaps the full date-with-time paragraph for the no-seconds
                        // format.
                        if (kvp.Key.Equals("Last Scan"))
                        {
                            display_data[1] = OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeNoSeconds(kvp.Value), HorizontalAlignmentType.Center, false, false, false);
                        }

                        OfficeWordAPIUtil.CreateRow(display_data, t_width, table, "");
                    }
                }

                // Sizing is done after all rows are added, then the table is appended to the body.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);

            }
        }

       /// <summary>
       /// Writes the Firewall heading and a table for "sc" entries. A product named Windows
       /// Firewall, in any letter case, is drawn from the record returned by GetWindowsFirewall,
       /// with its Domain, Private and Public settings. Any other product gets only Enabled and
       /// Up-to-date rows. No key/value store is read and no version is shown, so no reportStyle
       /// parameter is needed.
       /// </summary>
       public static void AddSecurityCenterFirewallSection(WordDocument doc, Computer computer, AssessmentData data, List<SecurityCenter> list)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S155", "Firewall"), HorizontalAlignmentType.Center, false, true, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            var tempList = new List<SecurityCenter>();
            foreach (var product in list)
            {
                // Keeps only entries reported by Security Center.
                if (product.from == "sc")
                {
                    tempList.Add(product);
                }
            }

            // WMI failure is checked before the empty-list case here as well.
            if (!computer.WmiWorks)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S161", "Unable to scan"), HorizontalAlignmentType.Center, false, true, false);
            }
            else if (tempList.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S179", "No firewalls reported by Security Center"), HorizontalAlignmentType.Center, false, true, false);

            }
            else
            {
                // For each product, a lower-cased name test chooses the path. The Windows Firewall
                // branch ends in continue, so the generic rows after it never run for that
                // product.
                Table table = OfficeWordAPIUtil.BasicTable();
                int[] t_width = new int[] { 30, 70 }; //output table   
              
                // returns the product info by firewall

                foreach (var product in tempList)
                {
                    // windows firewall is one of those weird situations that don't require pulling information from SecurityCenter
                    // so the title is always a match to here
                    if (product.Name.ToLower() == "windows firewall")
                    {
                        // we'll take what's stored in the database
                        var windowsFirewall = data.GetWindowsFirewall(computer.Id);

                        // With no stored record for this computer, the product is left out
                        // entirely, title row included.
                        if (windowsFirewall == null)
                        {
                            continue;
                        }

                        // only if it's installed do we show an update
                        if (windowsFirewall.Installed.ToLower() == "true")
                        {

                            // Reached only when Installed reads "true" in any letter case.
                            // Otherwise nothing is drawn for this product and the continue below
                            // moves on.
                            Cell cell_title = new Cell();

                            Paragraph par1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                            Run run1 = OfficeWordAPIUtil.SecurityCenter_Logo();
                            // The title is the localized Windows Firewall text rather than
                            // product.Name, and it carries no version.
                            Run run2 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(NetworkAssetDetailReport.category, "S231", "Windows Firewall"), true, false, false);
                            par1.Add(run1);
                            par1.Add(run2);
                            cell_title.Add(par1);

                            cell_title.GridSpan = 3;
                            Row row_title = new Row();
                            row_title.Add(cell_title);

                            OfficeWordAPIUtil.AddHeaderRowToTable(table, row_title, 0);

                            // enabled

                            Paragraph[] enabled_data = new Paragraph[2];
                            var temp_enabled = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S232", "Enabled"), HorizontalAlignmentType.Center, false, false, false);
                            OfficeWordAPIUtil.ParagraphIndentation(temp_enabled, 1);
                            enabled_data[0] = temp_enabled;

                            // Enabled still comes from the Security Center entry, while the three
                            // profile rows below come from the stored firewall record.
                            enabled_data[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(product.IsEnabled), HorizontalAlignmentType.Center, false,
                                                                      false, false);

                            OfficeWordAPIUtil.CreateRow(enabled_data, t_width, table, "");

                            // Domain Setting

                            Paragraph[] domain_data1 = new Paragraph[2];
                            var temp_domain = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S233", "Domain Setting"), HorizontalAlignmentType.Center, false, false, false);
                            OfficeWordAPIUtil.ParagraphIndentation(temp_domain, 1);
                            domain_data1[0] = temp_domain;

                            // GetOnOrOff renders each profile flag as the value text. This path
                            // has no Up-to-date row.
                            domain_data1[1] = OfficeWordAPIUtil.CreateParagraph(GetOnOrOff(windowsFirewall.DomainSettingOn),
                                                                      HorizontalAlignmentType.Center, false, false,
                                                                      false);

                            OfficeWordAPIUtil.CreateRow(domain_data1, t_width, table, "");

                            // Private setting

                            Paragraph[] private_data = new Paragraph[2];
                            var temp_private = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S234", "Private Setting"), HorizontalAlignmentType.Center, false, false, false);
                            OfficeWordAPIUtil.ParagraphIndentation(temp_private, 1);
                            private_data[0] = temp_private;

                            private_data[1] = OfficeWordAPIUtil.CreateParagraph(
                                                                         GetOnOrOff(windowsFirewall.PrivateSettingOn),
                                                                         HorizontalAlignmentType.Center, false, false,
                                                                         false);

                            OfficeWordAPIUtil.CreateRow(private_data, t_width, table, "");

                            // Public setting

                            Paragraph[] public_data = new Paragraph[2];
                            var temp_public = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S235", "Public Setting"), HorizontalAlignmentType.Center, false, false, false);
                            OfficeWordAPIUtil.ParagraphIndentation(temp_public, 1);
                            public_data[0] = temp_public;

                            public_data[1] = OfficeWordAPIUtil.CreateParagraph(
                                                                        GetOnOrOff(windowsFirewall.PublicSettingOn),
                                                                        HorizontalAlignmentType.Center, false, false,
                                                                        false);

                            OfficeWordAPIUtil.CreateRow(public_data, t_width, table, "");

                        }

                        // Skips the generic rows whether or not the firewall was installed.
                        continue;
                    }

                    // Generic path for any firewall whose name is not Windows Firewall.
                    Cell cell_title2 = new Cell();

                    Paragraph par2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                    Run run3 = OfficeWordAPIUtil.SecurityCenter_Logo();
                    // The name has no version suffix, and its run passes false as the second
                    // argument where every other title run here passes true.
                    Run run4 = OfficeWordAPIUtil.CreateRun(" " + product.Name, false, false, false);
                    par2.Add(run3);
                    par2.Add(run4);
                    cell_title2.Add(par2);

                    cell_title2.GridSpan = 3;
                    Row row_title2 = new Row();
                    row_title2.Add(cell_title2);

                    // Title row goes in the same way as in the other sections, followed by the
                    // Enabled and Up-to-date rows.
                    OfficeWordAPIUtil.AddHeaderRowToTable(table, row_title2, 0);

                    // enabled

                    Paragraph[] enabled_data2 = new Paragraph[2];
                    var temp_enabled2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S232", "Enabled"), HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.ParagraphIndentation(temp_enabled2, 1);
                    enabled_data2[0] = temp_enabled2;

                    enabled_data2[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(product.IsEnabled), HorizontalAlignmentType.Center, false,
                                                              false, false);

                    OfficeWordAPIUtil.CreateRow(enabled_data2, t_width, table, "");

                    // up to date

                    Paragraph[] update_data2 = new Paragraph[2];
                    var temp_update = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S230", "Up-to-date"), HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.ParagraphIndentation(temp_update, 1);
                    update_data2[0] = temp_update;

                    // GetYesOrNo renders UpToDate in the same way as IsEnabled above.
                    update_data2[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(product.UpToDate),
                                                              HorizontalAlignmentType.Center,
                                                              false, false, false);

                    OfficeWordAPIUtil.CreateRow(update_data2, t_width, table, "");

                }

                // Sizing is applied to the whole table once, then the table is appended to the
                // body.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
        }

       /// <summary>
       /// Lists antivirus entries whose from field is "sv"; the empty-list notice calls these
       /// services not already in Security Center. Each product gets a title row with just its name
       /// and a single Enabled row. There is no key/value lookup, version or Up-to-date row, so
       /// data is passed in but not read here.
       /// </summary>
       public static void AddSevicesAntivirusSection(WordDocument doc, Computer computer, AssessmentData data, List<SecurityCenter> list)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S101", "Antivirus"), HorizontalAlignmentType.Center, false, true, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            var tempList = new List<SecurityCenter>();
            foreach (var product in list)
            {
                // The "sv" filter selects the entries that the Security Center antivirus section
                // left out.
                if (product.from == "sv")
                {
                    tempList.Add(product);
                }
            }

            // Same precedence as the Security Center sections: WMI failure first, then the empty
            // list.
            if (!computer.WmiWorks)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S161", "Unable to scan"), HorizontalAlignmentType.Center, false, true, false);
            }
            else if (tempList.Count < 1)
            {
                // Reached only when WMI worked and no "sv" entry was found.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S180", "No antivirus services found that were not already in Security Center"), HorizontalAlignmentType.Center, false, true, false);

            }
            else
            {
                Table table = OfficeWordAPIUtil.BasicTable();
                int[] t_width = new int[] { 30, 70 }; //output table   

                // returns the product info by antivirus

                foreach (var product in tempList)
                {
                    // The title is the bare product name, since no version is looked up on this
                    // path.
                    var title = product.Name;


                    Cell cell_title = new Cell();

                    Paragraph par1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                    Run run1 = OfficeWordAPIUtil.SecurityCenter_Logo();
                    Run run2 = OfficeWordAPIUtil.CreateRun(" " + title, true, false, false);
                    par1.Add(run1);
                    par1.Add(run2);
                    cell_title.Add(par1);

                    cell_title.GridSpan = 3;
                    Row row_title = new Row();
                    row_title.Add(cell_title);

                    OfficeWordAPIUtil.AddHeaderRowToTable(table, row_title, 0);

                    // enabled

                    Paragraph[] enabled_data = new Paragraph[2];
                    var temp_enabled = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S232", "Enabled"), HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.ParagraphIndentation(temp_enabled, 1);
                    enabled_data[0] = temp_enabled;

                    // Enabled is the only data row for a service-detected product.
                    enabled_data[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(product.IsEnabled), HorizontalAlignmentType.Center, false,
                                                              false, false);

                    OfficeWordAPIUtil.CreateRow(enabled_data, t_width, table, "");
                }

                // Sizing happens once all products are in. No blank paragraph follows the table;
                // the caller adds one after this section.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
        }
    }
}
