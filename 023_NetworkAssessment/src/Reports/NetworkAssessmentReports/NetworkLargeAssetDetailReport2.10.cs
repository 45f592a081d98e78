/*
 * Builds the security and patch sections of one computer's Word asset detail report. The firewall,
 * antivirus, antispyware and firewall-service sections narrow a shared SecurityCenter list by its
 * `from` tag ("sc" or "sv"). Each then writes either a single status paragraph (when WMI failed or
 * nothing matched) or one table holding, for each product, a spanning header row followed by
 * label/value rows. The patch sections take a title and text from the custom report template,
 * write a heading, and pass each available Msba summary to AddPatchStatusTable, writing a fallback
 * message when there are none. Every method appends straight into doc, so the order the caller
 * invokes them is the order the sections appear.
 */
namespace NetworkAssessment.Reports.NetworkAssessmentReports;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using Independentsoft.Office.Word;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite;
using NetworkAssessment.linux;
using System.Security.AccessControl;

using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using Independentsoft.Office.Word.Tables;

public partial class NetworkLargeAssetDetailReport2
{


    /// <summary>
    /// Writes the Firewall heading, then one table entry per entry whose `from` is "sc". A "windows
    /// firewall" entry is expanded with domain, private and public profile rows from the stored
    /// WindowsFirewall record. Entries for other products get Enabled and Up-to-date rows instead.
    /// </summary>
    public static void AddSecurityCenterFirewallSection(WordDocument doc, Computer computer, AssessmentData data, List<SecurityCenter> list, PageChunkManager pcm)
    {
        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S155", "Firewall"), HorizontalAlignmentType.Center, false, true, true);
        OfficeWordAPIUtil.AddEmptyParagraph(doc);

        // The filter keeps the input order, so products appear in the table in the same order as
        // in the list.
        List<SecurityCenter> list2 = new List<SecurityCenter>();
        foreach (SecurityCenter securityCenter in list)
        {
            if (securityCenter.from == "sc")
            {
                list2.Add(securityCenter);
            }
        }
        // The WMI check comes first. When WmiWorks is false, only "Unable to scan" is written,
        // even if matching entries exist.
        if (!computer.WmiWorks)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Center, false, true, false);
        }
        else if (list2.Count < 1)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S179", "No firewalls reported by Security Center"), HorizontalAlignmentType.Center, false, true, false);
        }
        else
        {
            // A single table is shared by every product. Each loop pass appends its own header row
            // and data rows to it, and the table is added to the document only after the loop
            // finishes.
            Table oldTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // These are the two column widths, label then value, used by every detail row. Each
            // row passes exactly two paragraphs to match.
            int[] widths = new int[] { 30, 70 };


            foreach (SecurityCenter securityCenter in list2)
            {
                // The name is lowercased before comparing, so "Windows Firewall" and "WINDOWS
                // FIREWALL" both take this branch. Name must be non-null, because ToLower on null
                // throws.
                if (securityCenter.Name.ToLower() == "windows firewall")
                {
                    // The record is looked up by computer Id. If it is null, or if Installed is
                    // not "true", this entry adds nothing at all, not even its header row.
                    WindowsFirewall windowsFirewall = data.GetWindowsFirewall(computer.Id);
                    if (windowsFirewall != null)
                    {
                        // Installed is a string compared after lowercasing, so "True" and "TRUE"
                        // pass. Any other value, such as "false" or an empty string, skips the
                        // entry.
                        if (windowsFirewall.Installed.ToLower() == "true")
                        {
                            Cell cell = new Cell();
                            Paragraph par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                            Run run = OfficeWordAPIUtil.SecurityCenter_Logo();
                            Run run2 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S231", "Windows Firewall"), true, false, false);
                            par.Add(run);
                            par.Add(run2);
                            cell.Add(par);
                            // The header cell spans three grid columns, so the product logo and
                            // name sit across the whole row above that product's label/value rows.
                            cell.GridSpan = 3;
                            Row oldRow = new Row();
                            oldRow.Add(cell);
                            ReportModernUtil.AddHeaderRowToTableReportModernization(oldTable, oldRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

                            // Every detail row follows the same pattern: an indented, localized
                            // label in the first cell and the formatted value in the second.
                            Paragraph[] text = new Paragraph[2];
                            Paragraph par2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S232", "Enabled"), HorizontalAlignmentType.Center, false, false, false);
                            OfficeWordAPIUtil.ParagraphIndentation(par2, 1);
                            text[0] = par2;
                            // The Enabled value comes from the Security Center entry. The three
                            // profile rows below come from the WindowsFirewall record instead.
                            text[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(securityCenter.IsEnabled), HorizontalAlignmentType.Center, false, false, false);

                            ReportModernUtil.CreateRowReportModernization(text, widths, oldTable);

                            Paragraph[] text3 = new Paragraph[2];
                            Paragraph par4 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S233", "Domain Setting"), HorizontalAlignmentType.Center, false, false, false);
                            OfficeWordAPIUtil.ParagraphIndentation(par4, 1);
                            text3[0] = par4;
                            // The three profile settings are rendered by GetOnOrOff. Enabled and
                            // Up-to-date use GetYesOrNo.
                            text3[1] = OfficeWordAPIUtil.CreateParagraph(GetOnOrOff(windowsFirewall.DomainSettingOn), HorizontalAlignmentType.Center, false, false, false);

                            ReportModernUtil.CreateRowReportModernization(text3, widths, oldTable);

                            Paragraph[] text4 = new Paragraph[2];
                            Paragraph par5 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S234", "Private Setting"), HorizontalAlignmentType.Center, false, false, false);
                            OfficeWordAPIUtil.ParagraphIndentation(par5, 1);
                            text4[0] = par5;
                            text4[1] = OfficeWordAPIUtil.CreateParagraph(GetOnOrOff(windowsFirewall.PrivateSettingOn), HorizontalAlignmentType.Center, false, false, false);

                            ReportModernUtil.CreateRowReportModernization(text4, widths, oldTable);

                            Paragraph[] text5 = new Paragraph[2];
                            Paragraph par6 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S235", "Public Setting"), HorizontalAlignmentType.Center, false, false, false);
                            OfficeWordAPIUtil.ParagraphIndentation(par6, 1);
                            text5[0] = par6;
                            text5[1] = OfficeWordAPIUtil.CreateParagraph(GetOnOrOff(windowsFirewall.PublicSettingOn), HorizontalAlignmentType.Center, false, false, false);

                            ReportModernUtil.CreateRowReportModernization(text5, widths, oldTable);
                        }
                    }
                }
                else
                {
                    // For any other firewall product, the header shows the reported name as-is
                    // rather than a localized label. Its run is created with false where the
                    // Windows Firewall run passes true.
                    Cell cell = new Cell();
                    Paragraph par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                    Run run = OfficeWordAPIUtil.SecurityCenter_Logo();
                    Run run2 = OfficeWordAPIUtil.CreateRun(" " + securityCenter.Name, false, false, false);
                    par.Add(run);
                    par.Add(run2);
                    cell.Add(par);
                    cell.GridSpan = 3;
                    Row oldRow = new Row();
                    oldRow.Add(cell);
                    ReportModernUtil.AddHeaderRowToTableReportModernization(oldTable, oldRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

                    Paragraph[] text = new Paragraph[2];
                    Paragraph par2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S232", "Enabled"), HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.ParagraphIndentation(par2, 1);
                    text[0] = par2;
                    text[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(securityCenter.IsEnabled), HorizontalAlignmentType.Center, false, false, false);

                    ReportModernUtil.CreateRowReportModernization(text, widths, oldTable);

                    Paragraph[] text6 = new Paragraph[2];
                    // This Up-to-date row appears only for products other than Windows Firewall.
                    // Windows Firewall shows profile settings in its place.
                    Paragraph par7 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S230", "Up-to-date"), HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.ParagraphIndentation(par7, 1);
                    text6[0] = par7;
                    text6[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(securityCenter.UpToDate), HorizontalAlignmentType.Center, false, false, false);

                    ReportModernUtil.CreateRowReportModernization(text6, widths, oldTable);
                }
            }
            // Text sizing is applied once, after every row exists, so it covers the whole table.
            // Only then is the table appended after the heading paragraphs.
            OfficeWordAPIUtil.TableTextSize(oldTable);
            doc.Body.Add(oldTable);
        }
    }

    /// <summary>
    /// Lists entries tagged "sv". Each product gets a header row with logo and name and a single
    /// Enabled row, and the WMI and empty checks are the same as in the Security Center firewall
    /// section.
    /// </summary>
    public static void AddSevicesAntivirusSection(WordDocument doc, Computer computer, AssessmentData data, List<SecurityCenter> list, PageChunkManager pcm)
    {
        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S101", "Antivirus"), HorizontalAlignmentType.Center, false, true, true);
        OfficeWordAPIUtil.AddEmptyParagraph(doc);

        List<SecurityCenter> list2 = new List<SecurityCenter>();
        foreach (SecurityCenter securityCenter in list)
        {
            // The "sv" tag separates these entries from the "sc" ones used by the Security Center
            // firewall section.
            if (securityCenter.from == "sv")
            {
                list2.Add(securityCenter);
            }
        }
        if (!computer.WmiWorks)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Center, false, true, false);
        }
        else if (list2.Count < 1)
        {
            // The empty-list message only covers the case where WMI works but no "sv" entries
            // exist.
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S180", "No antivirus services found that were not already in Security Center"), HorizontalAlignmentType.Center, false, true, false);
        }
        else
        {
            Table oldTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] widths = new int[] { 30, 70 };

            foreach (SecurityCenter securityCenter in list2)
            {
                // The name is shown unlocalized and unchanged. Unlike the Security Center branch,
                // there is no special handling for any product name here.
                string name = securityCenter.Name;
                Cell cell = new Cell();

                Paragraph par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                Run logo = OfficeWordAPIUtil.SecurityCenter_Logo();
                Run run = OfficeWordAPIUtil.CreateRun(" " + name, true, false, false);
                par.Add(logo);
                par.Add(run);
                cell.Add(par);
                // The header cell spans three grid columns, as in the other sections.
                cell.GridSpan = 3;
                Row oldRow = new Row();
                oldRow.Add(cell);
                ReportModernUtil.AddHeaderRowToTableReportModernization(oldTable, oldRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

                Paragraph[] text = new Paragraph[2];
                Paragraph par2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S232", "Enabled"), HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(par2, 1);
                text[0] = par2;
                text[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(securityCenter.IsEnabled), HorizontalAlignmentType.Center, false, false, false);

                ReportModernUtil.CreateRowReportModernization(text, widths, oldTable);
            }
            // Sizing happens once the table is complete, and the table is appended after the
            // heading and blank paragraph.
            OfficeWordAPIUtil.TableTextSize(oldTable);
            doc.Body.Add(oldTable);
        }
    }

    /// <summary>
    /// Uses the same "sv" filter, WMI check and per-product layout as the antivirus section. Only
    /// the heading and the empty-list message differ.
    /// </summary>
    public static void AddSevicesAntispywareSection(WordDocument doc, Computer computer, AssessmentData data, List<SecurityCenter> list, PageChunkManager pcm)
    {
        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S102", "Antispyware"), HorizontalAlignmentType.Center, false, true, true);
        OfficeWordAPIUtil.AddEmptyParagraph(doc);

        List<SecurityCenter> list2 = new List<SecurityCenter>();
        foreach (SecurityCenter securityCenter in list)
        {
            if (securityCenter.from == "sv")
            {
                list2.Add(securityCenter);
            }
        }
        if (!computer.WmiWorks)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Center, false, true, false);
        }
        else if (list2.Count < 1)
        {
            // This message is written only when WMI works and the filtered list is empty.
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S181", "No antispyware services found that were not already in Security Center"), HorizontalAlignmentType.Center, false, true, false);
        }
        else
        {
            Table oldTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] widths = new int[] { 30, 70 };

            // Each product contributes a spanning header row and one Enabled row, and all of them
            // go into the one table created above.
            foreach (SecurityCenter securityCenter in list2)
            {
                string name = securityCenter.Name;
                Cell cell = new Cell();

                Paragraph par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                Run logo = OfficeWordAPIUtil.SecurityCenter_Logo();
                Run run = OfficeWordAPIUtil.CreateRun(" " + name, true, false, false);
                par.Add(logo);
                par.Add(run);
                cell.Add(par);
                cell.GridSpan = 3;
                Row oldRow = new Row();
                oldRow.Add(cell);
                ReportModernUtil.AddHeaderRowToTableReportModernization(oldTable, oldRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

                Paragraph[] text = new Paragraph[2];
                Paragraph par2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S232", "Enabled"), HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(par2, 1);
                text[0] = par2;
                text[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(securityCenter.IsEnabled), HorizontalAlignmentType.Center, false, false, false);

                ReportModernUtil.CreateRowReportModernization(text, widths, oldTable);
            }
            OfficeWordAPIUtil.TableTextSize(oldTable);
            doc.Body.Add(oldTable);
        }
    }

    /// <summary>
    /// Uses the same "sv" filter and per-product layout as the antivirus section, under a Firewall
    /// heading. The heading call passes false where the other sections pass true.
    /// </summary>
    public static void AddSevicesFirewallSection(WordDocument doc, Computer computer, AssessmentData data, List<SecurityCenter> list, PageChunkManager pcm)
    {
        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S155", "Firewall"), HorizontalAlignmentType.Center, false, false, true);
        OfficeWordAPIUtil.AddEmptyParagraph(doc);

        List<SecurityCenter> list2 = new List<SecurityCenter>();
        foreach (SecurityCenter securityCenter in list)
        {
            if (securityCenter.from == "sv")
            {
                list2.Add(securityCenter);
            }
        }
        if (!computer.WmiWorks)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Center, false, true, false);
        }
        else if (list2.Count < 1)
        {
            // This message is written only when WMI works but no "sv" entries were found.
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S182", "No firewall services found that were not already in Security Center"), HorizontalAlignmentType.Center, false, true, false);
        }
        else
        {
            Table oldTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] widths = new int[] { 30, 70 };

            foreach (SecurityCenter securityCenter in list2)
            {
                string name = securityCenter.Name;
                Cell cell = new Cell();

                Paragraph par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                Run logo = OfficeWordAPIUtil.SecurityCenter_Logo();
                Run run = OfficeWordAPIUtil.CreateRun(" " + name, true, false, false);
                par.Add(logo);
                par.Add(run);
                cell.Add(par);
                cell.GridSpan = 3;
                Row oldRow = new Row();
                oldRow.Add(cell);
                ReportModernUtil.AddHeaderRowToTableReportModernization(oldTable, oldRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

                Paragraph[] text = new Paragraph[2];
                // The label here is fixed English text passed directly, not a lookup through
                // IL8NHelper as in the other sections.
                Paragraph par2 = OfficeWordAPIUtil.CreateParagraph("Enabled", HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(par2, 1);
                text[0] = par2;
                text[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(securityCenter.IsEnabled), HorizontalAlignmentType.Center, false, false, false);

                ReportModernUtil.CreateRowReportModernization(text, widths, oldTable);
            }
            // Sizing is applied once after all rows are added, then the finished table is appended
            // to the body.
            OfficeWordAPIUtil.TableTextSize(oldTable);
            doc.Body.Add(oldTable);
        }
    }

    /// <summary>
    /// Writes the Windows patch section. It shows up to two sub-sections, one for MBSA output and
    /// one for Windows Updates, each rendered by AddPatchStatusTable, or "Unable to scan" when
    /// neither source has data.
    /// </summary>
    public static void AddPatchStatusSection(WordDocument doc, Computer computer, AssessmentData data, bool isHipaa, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
    {
        string title = "";
        string text = "";
        // The template lookup fills title and text by ref, keyed on "Patch Status", with the
        // localized "Patch Status" string as the default title. The text may come back empty.
        CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref title, ref text, "Patch Status", IL8NHelper._getstring(category, "S27", "Patch Status"), "");

        OfficeWordAPIUtil.AddEmptyParagraph(doc);
        OfficeWordAPIUtil.AddParagraphStyle(doc, title, "Heading 3");
        OfficeWordAPIUtil.AddEmptyParagraph(doc);
        // The section text goes before any sub-heading, so custom wording from the template always
        // precedes the tables.
        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, text);

        // There are two independent sources, fetched by the Computer object and by its Id
        // respectively. Either one, both or neither may be null, and each non-null one produces
        // its own sub-section.
        Msba patchStatusMAS = data.GetMbsaUpdatesOutputForComputer(computer);
        Msba patchStatusMAS2 = data.GetMbsaPatchSummaryFromWindowsUpdatesForComputer(computer.Id);
        bool has_contents = false;
        if (patchStatusMAS != null)
        {
            has_contents = true;
            OfficeWordAPIUtil.AddParagraphStyle(doc, "MBSA", "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // AddPatchStatusTable receives doc and writes the table itself, placing it under the
            // MBSA sub-heading just written.
            Table mbsatable = AddPatchStatusTable(doc, patchStatusMAS, isHipaa, pcm);
        }

        if (patchStatusMAS2 != null)
        {
            // The separating blank paragraph is added only when an MBSA block comes before it, so
            // a lone Windows Updates block has no extra gap above it.
            if (patchStatusMAS != null)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            has_contents = true;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S236", "Windows Updates"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Table mbsatable2 = AddPatchStatusTable(doc, patchStatusMAS2, isHipaa, pcm);
        }
        // has_contents is set by either block. It stays false only when both summaries are null,
        // which is the only case where the fallback message is written.
        if (!has_contents)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Center, false, true, false);
        }

        // Two blank paragraphs close the section. The Linux variant closes with one.
        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
    }

    /// <summary>
    /// Writes the Linux patch section. The computer's package patch rows are converted into Msba
    /// summaries, and the one matching this computer's name is rendered.
    /// </summary>
    public static void AddLinuxPatchStatusSection(WordDocument doc, Computer computer, AssessmentData data, bool isHipaa, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
    {
        string title = "";
        string text = "";
        // Uses the same template key and default title as the Windows section, so both variants
        // share the custom title and text.
        CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref title, ref text, "Patch Status", IL8NHelper._getstring(category, "S27", "Patch Status"), "");

        OfficeWordAPIUtil.AddEmptyParagraph(doc);
        OfficeWordAPIUtil.AddParagraphStyle(doc, title, "Heading 3");
        OfficeWordAPIUtil.AddEmptyParagraph(doc);
        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, text);

        // Rows are fetched by computer Id and then converted with LinuxCompPkgPatchDataAdapter
        // into a collection of Msba summaries.
        List<LinuxCompPkgPatchData> linuxPatches = data.GetLinuxPatches(computer.Id);
        // The summary is picked by an exact, case-sensitive string match of its Computer against
        // computer.Name. If there is no match, or the collection is empty, FirstOrDefault yields
        // null.
        Msba linuxPatchStatus = (from mbsa in LinuxCompPkgPatchDataAdapter.ToMsbaCollection(linuxPatches)
                                 where mbsa.Computer == computer.Name
                                 select mbsa).FirstOrDefault();

        bool has_contents = false;
        if (linuxPatchStatus != null)
        {
            has_contents = true;
            // Unlike the Windows section, no sub-heading is written. The table follows the section
            // text directly.
            Table linuxTable = AddPatchStatusTable(doc, linuxPatchStatus, isHipaa, pcm);
        }
        if (!has_contents)
        {
            // This fallback uses the "WindowsPatch" category rather than the shared category, and
            // it says no missing patches were detected instead of "Unable to scan".
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("WindowsPatch", "S20", "No missing patches detected."), HorizontalAlignmentType.Center, false, true, false);
        }

        OfficeWordAPIUtil.AddEmptyParagraph(doc);
    }
}
