/*
 * Builds the per-computer sections of a Word asset detail report: local account password strength,
 * connected printers, shares, installed applications, license keys and listening ports. Each
 * section method first resolves its title and intro text from the custom report template, with a
 * localized default, then writes a Heading 3, a blank line and the intro, and then a table or a
 * short status paragraph. When a section finds nothing, it writes "None Detected" if the
 * computer's WMI scan worked and "Unable to scan" if it did not, so readers can tell an empty
 * result from a failed collection. Rows come from AssessmentData queries, the local SQLite
 * database and the Computer object. Localized strings are looked up with the class's category
 * value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using NetworkDetectiveHelper;
using SqliteHelper = NetworkAssessment.SQLite.Data.SqliteHelper;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport2
    {
        /// <summary>
        /// Writes the password section from the MBSA password output for the computer. It shows an
        /// "Assessment: &lt;value&gt;" line colored by severity, then one indented line per local
        /// account that has at least one weak-password, locked-out or disabled flag. When isHipaa
        /// is true, red highlighting is never applied: the assessment gets the "disabled" color and
        /// flagged accounts keep the default run color.
        /// </summary>
        public static void AddPasswordSection(WordDocument doc, Computer computer, AssessmentData data, bool isHipaa, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            // Title and text start empty and are filled by reference; the English default title
            // and its localized fallback are both passed in.
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate,
                ref sectionTitle, ref sectionText, "Local Account Password Strength Assessment", IL8NHelper._getstring(category, "S28", "Local Account Password Strength Assessment"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // A null result means no password output was recorded for this computer, and the code
            // falls through to the WMI-based status message.
            Msba msba = data.GetMbsaPasswordOutputForComputer(computer);

            if (msba != null)
            {
                // run1 is the fixed label and run2 holds the assessment value; run2's bold and
                // color are set later, once the assessment text is checked.
                Run run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S29", "Assessment") + ": ", false, false, false);
                Run run2 = OfficeWordAPIUtil.CreateRun(msba.Assessment, true, false, false);

                List<string> accounts = new List<string>();
                // Each account's flag fields are appended in the order weak password, locked out,
                // disabled, each followed by ", ". A field is skipped when it is null, empty, or
                // only "-" after trimming.
                foreach (MbsaAccount account in msba.Admin.AccountList)
                {
                    StringBuilder sb = new StringBuilder();

                    if (!string.IsNullOrEmpty(account.WeakPassword) && account.WeakPassword.Trim() != "-")
                    {
                        sb.Append(account.WeakPassword).Append(", ");
                    }

                    if (!string.IsNullOrEmpty(account.LockedOut) && account.LockedOut.Trim() != "-")
                    {
                        sb.Append(account.LockedOut).Append(", ");
                    }

                    if (!string.IsNullOrEmpty(account.Disabled) && account.Disabled.Trim() != "-")
                    {
                        sb.Append(account.Disabled).Append(", ");
                    }

                    if (sb.Length > 0)
                    {
                        // Removes the trailing ", " left by the last appended flag. For user
                        // "Guest" with WeakPassword "Weak", LockedOut "-" and Disabled "Disabled",
                        // sb is "Weak, Disabled, " and the line becomes "\tGuest - Weak,
                        // Disabled". Accounts with no flags produce no line.
                        sb.Length -= 2;
                        accounts.Add("\t" + account.User + " - " + sb);
                    }
                }

                // The assessment paragraph is only written when the text is non-empty. The account
                // lines below are written either way.
                if (!string.IsNullOrEmpty(msba.Assessment))
                {
                    // Order matters: text containing "Severe" gets bold red, else text containing
                    // "Potential" gets plain red, and anything else gets the "disabled" color. The
                    // IndexOf checks are case-sensitive, so "severe" in lower case falls to the
                    // last branch.
                    if (msba.Assessment.IndexOf("Severe") >= 0 && !isHipaa)
                    {
                        run2.Bold = ExtendedBoolean.True;
                        run2.Color = new RunContentColor() { Color = OfficeWordAPIUtil.SetColor("red") };
                    }
                    else if (msba.Assessment.IndexOf("Potential") >= 0 && !isHipaa)
                    {
                        run2.Bold = ExtendedBoolean.False;
                        run2.Color = new RunContentColor() { Color = OfficeWordAPIUtil.SetColor("red") };
                    }
                    else
                    {
                        run2.Bold = ExtendedBoolean.False;
                        run2.Color = new RunContentColor() { Color = OfficeWordAPIUtil.SetColor("disabled") };
                    }

                    Paragraph paragraph = new Paragraph();
                    paragraph.Add(run1);
                    paragraph.Add(run2);

                    doc.Body.Add(paragraph);
                }
                // Lines containing "Disabled" anywhere, including in the user name, are greyed.
                // Other flagged accounts are red unless isHipaa is set.
                foreach (string account in accounts)
                {
                    Run run = OfficeWordAPIUtil.CreateRun(account, false, false, false);

                    if (account.IndexOf("Disabled") >= 0)
                    {
                        run.Color = new RunContentColor() { Color = OfficeWordAPIUtil.SetColor("disabled") };
                    }
                    else
                    {
                        if (!isHipaa)
                        {
                            run.Color = new RunContentColor() { Color = OfficeWordAPIUtil.SetColor("red") };
                        }
                    }

                    Paragraph paragraph = new Paragraph();
                    paragraph.Add(run);

                    doc.Body.Add(paragraph);
                }
            }
            else if (computer.WmiWorks)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Justify, false, true, false);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Justify, false, true, false);
            }

            // Two blank paragraphs separate this section from whatever follows.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Writes the printers section from two sources: printers reported by WMI and printers
        /// exposed as shares. isFirst stays true until a table has been written. It is passed into
        /// each table helper and, if still true at the end, triggers the status paragraph.
        /// </summary>
        public static void AddPrintersSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate,
                ref sectionTitle, ref sectionText, "Connected Printers", IL8NHelper._getstring(category, "S30", "Connected Printers"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            bool isFirst = true;

            // The dictionary's lists are flattened in key order into a single list, so one WMI
            // table holds every printer for the computer.
            SortedDictionary<string, List<SqlPrinter>> printers = data.GetPrinters(computer.Id, true);
            List<SqlPrinter> Printers = new List<SqlPrinter>();
            foreach (List<SqlPrinter> p in printers.Values)
            {
                Printers.AddRange(p);
            }
            if (Printers != null && Printers.Count > 0)
            {
                // The WMI table is only built when at least one printer was returned; isFirst is
                // then cleared so the shares table follows it.
                Table table2 = AddPrintersTable(doc, false, IL8NHelper._getstring(category, "S31", "(from WMI)"), Printers, isFirst, pcm);
                isFirst = false;
            }

            // Shared printers are listed in their own table, labelled with the "(from Shares)"
            // suffix.
            List<Share> sharedPrinters = data.GetSharedPrinters(computer);
            if (sharedPrinters.Count > 0)
            {
                Table table = AddSharedPrinters(doc, IL8NHelper._getstring(category, "S32", "(from Shares)"), sharedPrinters, isFirst, pcm);
                isFirst = false;
            }

            // isFirst still true means neither source produced a table.
            if (isFirst)
            {
                if (computer.WmiWorks)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Justify, false, true, false);
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Justify, false, true, false);
                }
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Writes the shares section as a three-column table (UNC, Path, Remark at 40/40/20 percent
        /// width). The first column is filled from share.Name. The header row is built up front,
        /// but the table is only added to the document when computer.Shares has entries.
        /// </summary>
        public static void AddSharesSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate,
                ref sectionTitle, ref sectionText, "Shares", IL8NHelper._getstring(category, "S33", "Shares"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // The percentages give each column's share of the table width and must line up with
            // the three paragraphs passed for every row.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] cellPercents = { 40, 40, 20 };

            Paragraph[] cellData = new Paragraph[3];
            cellData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S34", "UNC"), HorizontalAlignmentType.Justify, true, false, false);
            cellData[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S35", "Path"), HorizontalAlignmentType.Justify, true, false, false);
            cellData[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S183", "Remark"), HorizontalAlignmentType.Justify, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(cellData, cellPercents, "", table);

            int num = 1;

            if (computer.Shares != null && computer.Shares.Count > 0)
            {
                foreach (Share share in computer.Shares)
                {
                    Paragraph[] cellDataList = new Paragraph[3];
                    cellDataList[0] = OfficeWordAPIUtil.CreateParagraph(share.Name, HorizontalAlignmentType.Justify);
                    cellDataList[1] = OfficeWordAPIUtil.CreateParagraph(share.Path, HorizontalAlignmentType.Justify);
                    cellDataList[2] = OfficeWordAPIUtil.CreateParagraph(share.Remark, HorizontalAlignmentType.Justify);

                    ReportModernUtil.CreateRowReportModernization(cellDataList, cellPercents, table, "1", 1);
                    num++;
                }

                // Text sizing is applied after all rows exist so it covers the header and every
                // data row, and before the table is attached to the body.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
            else if (computer.WmiWorks)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Justify, false, true, false);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Justify, false, true, false);
            }

            // Unlike the password and printer sections, only one blank paragraph follows.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Writes the installed applications section for one platform. Windows is assumed when the
        /// computer has neither a Mac nor a Linux record. Otherwise Mac is chosen whenever
        /// macComputer is set, and Linux is chosen last. The sub-heading and the data source both
        /// follow that choice, and all platforms share the two-column Name/Version table (80/20
        /// percent).
        /// </summary>
        public static void AddAppsSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate,
                ref sectionTitle, ref sectionText, "Installed Applications", IL8NHelper._getstring(category, "S36", "Installed Applications"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // If both macComputer and linuxComputer are set, windows is false and mac is true, so
            // the Mac branch is taken.
            bool windows = computer.macComputer == null && computer.linuxComputer == null;
            bool mac = computer.macComputer != null;

            if (windows)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S292", "Windows Applications"), HorizontalAlignmentType.Justify, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else if (mac)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S293", "Mac OS Applications"), HorizontalAlignmentType.Justify, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S300", "Linux Applications"), HorizontalAlignmentType.Justify, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] cellPercents = { 80, 20 };

            Paragraph[] cellData = new Paragraph[2];
            cellData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S37", "Application Name"), HorizontalAlignmentType.Justify, true, false, false);
            cellData[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S38", "Version"), HorizontalAlignmentType.Justify, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(cellData, cellPercents, "", table);

            // In the Windows and Linux branches, num starts at 1 and is incremented once per
            // written row. If it is still 1 after the loop, no rows were added and "None Detected"
            // is written.
            int num = 0;
            if (windows)
            {
                num = 1;
                // Only major apps are fetched. Apps for which FilterApp returns true are skipped.
                // If every app is filtered out, the header-only table is still added, followed by
                // "None Detected".
                List<Application> apps = data.GetWindowsMajorAppsForComputer(computer.Id, false);

                if (apps != null && apps.Count > 0)
                {
                    foreach (Application app in apps)
                    {
                        if (NetworkAssessmentModel.FilterApp(app))
                            continue;

                        Paragraph[] cellDataApp = new Paragraph[2];
                        cellDataApp[0] = OfficeWordAPIUtil.CreateParagraph(app.Name, HorizontalAlignmentType.Justify);
                        cellDataApp[1] = OfficeWordAPIUtil.CreateParagraph(app.Version, HorizontalAlignmentType.Justify);

                        ReportModernUtil.CreateRowReportModernization(cellDataApp, cellPercents, table, "", 1);
                        num++;
                    }

                    OfficeWordAPIUtil.TableTextSize(table);
                    doc.Body.Add(table);
                }

                if (num == 1)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Justify, false, true, false);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else if (mac)
            {
                // The Mac branch checks the list count directly and needs appList to be non-null.
                if (computer.macComputer.appList.Count > 0)
                {
                    // The sorted list is written back to computer.macComputer.appList, so the
                    // Computer object keeps the name order after this call. Names are compared
                    // with the default string comparer.
                    computer.macComputer.appList = computer.macComputer.appList.OrderBy(x => x.name).ToList();
                    foreach (MacApp macApp in computer.macComputer.appList)
                    {
                        Paragraph[] cellDataApp = new Paragraph[2];
                        cellDataApp[0] = OfficeWordAPIUtil.CreateParagraph(macApp.name, HorizontalAlignmentType.Justify);
                        cellDataApp[1] = OfficeWordAPIUtil.CreateParagraph(macApp.version, HorizontalAlignmentType.Justify);

                        ReportModernUtil.CreateRowReportModernization(cellDataApp, cellPercents, table, "", 1);
                    }

                    // Mac rows are added without TableTextSize, and this branch adds no trailing
                    // blank paragraph of its own.
                    doc.Body.Add(table);
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Justify, false, true, false);
                }
            }
            else
            {
                num = 1;
                // Linux apps are not passed through FilterApp, so every returned entry becomes a
                // row.
                List<Application> apps = data.GetLinuxOSMajorAppsForComputer(computer.Id);
                if (apps != null && apps.Count > 0)
                {
                    foreach (Application app in apps)
                    {
                        Paragraph[] cellDataApp = new Paragraph[2];
                        cellDataApp[0] = OfficeWordAPIUtil.CreateParagraph(app.Name, HorizontalAlignmentType.Justify);
                        cellDataApp[1] = OfficeWordAPIUtil.CreateParagraph(app.Version, HorizontalAlignmentType.Justify);

                        ReportModernUtil.CreateRowReportModernization(cellDataApp, cellPercents, table, "", 1);
                        num++;
                    }

                    OfficeWordAPIUtil.TableTextSize(table);
                    doc.Body.Add(table);
                }

                if (num == 1)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Justify, false, true, false);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // One more blank paragraph closes the section on every platform.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Writes the license keys heading and intro. AddLicenseKeysTable produces the content.
        /// This method adds no fallback text or trailing spacing of its own.
        /// </summary>
        public static void AddLicenseKeysSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate,
                ref sectionTitle, ref sectionText, "License Keys", IL8NHelper._getstring(category, "S159", "License Keys"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table table = AddLicenseKeysTable(doc, computer, data, pcm);
        }

        /// <summary>
        /// Writes the listening ports section in two parts. The "Remote" subsection is always built
        /// from the scan record. The "Local" subsection is added only when a Computer is supplied.
        /// Unlike the other sections, a blank paragraph is written before the heading and another
        /// after the intro.
        /// </summary>
        public static void AddPortsSection(WordDocument doc, Computer computer, AssessmentData data, SqlScanRecord scanRecord, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate,
                ref sectionTitle, ref sectionText, "Common Listening Ports", IL8NHelper._getstring(category, "S39", "Common Listening Ports"));

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S184", "Remote"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The remote table is built from scanRecord rather than computer, so this part still
            // runs when computer is null.
            Table table = AddListeningPortsTable(doc, scanRecord, data, pcm);

            // A null computer leaves out the local subsection, and no message replaces it.
            if (computer != null)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S185", "Local"), "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddLocalListeningPortsTable(doc, computer, data, pcm);
            }
        }

        /// <summary>
        /// Lists the TCP ports recorded locally on the computer. Rows are read from the
        /// listeningPortsLocal table, filtered by computer id and ordered by port. The query is
        /// built by concatenating the integer id. With no rows, a single "Unable to collect
        /// remotely" paragraph replaces the table.
        /// </summary>
        public static void AddLocalListeningPortsTable(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm)
        {
            DataTable dataTable = new DataTable();
            data.db.GetDataTable("select * from listeningPortsLocal where protocol = 'tcp' and computerId = " + computer.Id.ToString() + " order by port", ref dataTable);

            if (dataTable.Rows.Count > 0)
            {
                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // Five columns: port, address, process name, description and user. The percentages
                // add up to 100.
                int[] cellPercents = { 13, 17, 20, 25, 25 };

                Paragraph[] cellData = new Paragraph[5];
                cellData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S186", "Port"), HorizontalAlignmentType.Justify, true, false, false);
                cellData[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S187", "IP Address"), HorizontalAlignmentType.Justify, true, false, false);
                cellData[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S188", "Process Name"), HorizontalAlignmentType.Justify, true, false, false);
                cellData[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S189", "Description"), HorizontalAlignmentType.Justify, true, false, false);
                cellData[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S190", "User"), HorizontalAlignmentType.Justify, true, false, false);

                ReportModernUtil.CreateHeaderRowReportModernization(cellData, cellPercents, "", table);

                foreach (DataRow dr in dataTable.Rows)
                {
                    // Each column is read as a string. The checks below treat an empty string as
                    // an absent value.
                    string port = SqliteHelper.GetStringFromDataRow(dr, "port");
                    string protocol = SqliteHelper.GetStringFromDataRow(dr, "protocol");
                    string address = SqliteHelper.GetStringFromDataRow(dr, "address");
                    string fileName = SqliteHelper.GetStringFromDataRow(dr, "fileName");
                    string username = SqliteHelper.GetStringFromDataRow(dr, "username");
                    string domain = SqliteHelper.GetStringFromDataRow(dr, "domain");
                    string fileDescription = SqliteHelper.GetStringFromDataRow(dr, "fileDescription");
                    if (domain != "" && username != "")
                        username = domain + "\\" + username;
                    // The protocol is appended in upper case when both values are present, so port
                    // "445" with protocol "tcp" becomes "445/TCP".
                    if (protocol != "" && port != "")
                        port = port + "/" + protocol.ToUpper();
                    if (address == "0.0.0.0" || address == "*")
                        address = "Any";

                    // Only the file name after the last backslash is kept, so
                    // "C:\Windows\System32\svchost.exe" becomes "svchost.exe". Names without a
                    // backslash are left unchanged.
                    if (fileName.Contains("\\"))
                    {
                        int index = fileName.LastIndexOf("\\");
                        fileName = fileName.Substring(index + 1);
                    }

                    Paragraph[] cellDataList = new Paragraph[5];
                    cellDataList[0] = OfficeWordAPIUtil.CreateParagraph(port, HorizontalAlignmentType.Justify);
                    cellDataList[1] = OfficeWordAPIUtil.CreateParagraph(address, HorizontalAlignmentType.Justify);
                    cellDataList[2] = OfficeWordAPIUtil.CreateParagraph(fileName, HorizontalAlignmentType.Justify);
                    cellDataList[3] = OfficeWordAPIUtil.CreateParagraph(fileDescription, HorizontalAlignmentType.Justify);
                    cellDataList[4] = OfficeWordAPIUtil.CreateParagraph(username, HorizontalAlignmentType.Justify);

                    ReportModernUtil.CreateRowReportModernization(cellDataList, cellPercents, table, "1", 1);
                }

                // Sizing is applied once, after every port row is in the table.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S191", "Unable to collect remotely"), HorizontalAlignmentType.Justify, false, true, false);
            }
        }
    }
}
