/*
 * Writes one computer's asset-detail sections into a Word document: local password strength,
 * printers, shares, installed applications, license keys, and listening ports. Each public
 * Add*Section method first gets a section title and intro text from the custom report template,
 * with a localized string as the default. It writes the title as a Heading 3, then appends its
 * body content to doc.Body. Data comes from AssessmentData queries and from properties on the
 * Computer. Where nothing is found, most sections write a centered "None Detected" if WMI worked
 * on the machine, or "Unable to scan" if it did not. Content is appended in call order, so the
 * order in which a caller invokes these methods is the order of the sections in the document.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NLog;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace NetworkAssessment.Reports.NetworkAssessmentReports {
    public partial class NetworkLargeAssetDetailReport {

        #region AddPasswordSection

        // Purpose:     Report on Password Strength
        public static void AddPasswordSection(WordDocument doc, Computer computer, AssessmentData data, bool isHipaa, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            // rTitle and rText start empty and are filled by reference. The English section name
            // is passed as the template key, and the localized title is passed as the default.
            string rTitle = "";
            string rText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref rTitle, ref rText, "Local Account Password Strength Assessment", IL8N.IL8NHelper._getstring(category, "S28", "Local Account Password Strength Assessment"));
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, rTitle, "Heading 3");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Reports.Util.OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, rText);

            // A null result means no password output exists for this computer, and control falls
            // to the WMI-based messages at the end of the method.
            Msba mbsa = data.GetMbsaPasswordOutputForComputer(computer);
            if (mbsa != null) {
                // The label and the assessment value are separate runs, so the label keeps its
                // plain style while only the value gets the bold and colour chosen below.
                Run runAssessment1 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S29", "Assessment") + ": ");
                Run runAssessment2 = Reports.Util.OfficeWordAPIUtil.CreateRun(mbsa.Assessment, true);

                // Per-account lines are collected before the assessment paragraph is written but
                // are emitted after it. An account gets a line only when at least one of
                // WeakPassword, LockedOut or Disabled holds something other than empty or "-".
                List<string> secondaryResults = new List<string>();
                foreach (MbsaAccount m in mbsa.Admin.AccountList) {
                    StringBuilder sb = new StringBuilder();
                    // Example: WeakPassword "Weak", LockedOut "-", Disabled "Disabled" builds
                    // "Weak, Disabled, ". After trimming, this becomes "\tAdministrator - Weak,
                    // Disabled" for the Administrator account.
                    if (!string.IsNullOrEmpty(m.WeakPassword) && m.WeakPassword.Trim() != "-") {
                        sb.Append(m.WeakPassword).Append(", ");
                    }
                    if (!string.IsNullOrEmpty(m.LockedOut) && m.LockedOut.Trim() != "-") {
                        sb.Append(m.LockedOut).Append(", ");
                    }
                    if (!string.IsNullOrEmpty(m.Disabled) && m.Disabled.Trim() != "-") {
                        sb.Append(m.Disabled).Append(", ");
                    }
                    if (sb.Length > 0) {
                        // Removes the trailing ", " separator. This is only reached when at least
                        // one "value, " was appended, so the length is at least two.
                        sb.Length -= 2;
                        secondaryResults.Add("\t" + m.User + " - " + sb);
                    }
                }

                // An empty assessment skips this paragraph, but the per-account lines below are
                // still written.
                if (!string.IsNullOrEmpty(mbsa.Assessment)) {
                    // Colour precedence: text containing "Severe" is bold red, text containing
                    // "Potential" is plain red, and anything else uses the "disabled" colour. When
                    // isHipaa is true, both red branches are bypassed, so every assessment gets
                    // the non-bold "disabled" colour. The matches are case-sensitive.
                    if (mbsa.Assessment.IndexOf("Severe") >= 0 && !isHipaa) {
                        runAssessment2.Bold = Independentsoft.Office.ExtendedBoolean.True;
                        runAssessment2.Color = new RunContentColor { Color = Reports.Util.OfficeWordAPIUtil.SetColor("red") };
                    } else if (mbsa.Assessment.IndexOf("Potential") >= 0 && !isHipaa) {
                        runAssessment2.Bold = Independentsoft.Office.ExtendedBoolean.False;
                        runAssessment2.Color = new RunContentColor { Color = Reports.Util.OfficeWordAPIUtil.SetColor("red") };
                    } else {
                        runAssessment2.Bold = Independentsoft.Office.ExtendedBoolean.False;
                        runAssessment2.Color = new RunContentColor { Color = Reports.Util.OfficeWordAPIUtil.SetColor("disabled") };
                    }

                    Paragraph p1 = new Paragraph();
                    p1.Add(runAssessment1);
                    p1.Add(runAssessment2);

                    doc.Body.Add(p1);
                }

                foreach (string m in secondaryResults) {
                    Run run = Reports.Util.OfficeWordAPIUtil.CreateRun(m);
                    // Any line containing "Disabled", even inside the user name, is shown in the
                    // "disabled" colour. Other lines turn red, except under HIPAA, where they keep
                    // the colour CreateRun gave them.
                    if (m.IndexOf("Disabled") >= 0) {
                        run.Color = new RunContentColor { Color = Reports.Util.OfficeWordAPIUtil.SetColor("disabled") };
                    } else if (!isHipaa) {
                        run.Color = new RunContentColor { Color = Reports.Util.OfficeWordAPIUtil.SetColor("red") };
                    }

                    Paragraph p2 = new Paragraph();
                    p2.Add(run);
                    doc.Body.Add(p2);
                }
            } else if (computer.WmiWorks) {
                Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S12", "None Detected"), center: true);
            } else {
                Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S161", "Unable to scan"), center: true);
            }
            // Two empty paragraphs separate this section from the next one.
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }
        #endregion

        #region AddPrintersSection
        public static void AddPrintersSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string rTitle = "";
            string rText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref rTitle, ref rText, "Connected Printers", IL8N.IL8NHelper._getstring(category, "S30", "Connected Printers"));
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, rTitle, "Heading 3");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Reports.Util.OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, rText);

            // none stays true until one of the two tables is written. Each table builder receives
            // its value as it stands just before that table is added.
            bool none = true;
            // The printers come back grouped in a dictionary of lists. All the lists are flattened
            // into one, so every printer in every group reaches the table.
            var printerDict = data.GetPrinters(computer.Id, true);
            var printerList = new List<SqlPrinter>();
            foreach (var printersWithSameName in printerDict.Values) {
                printerList.AddRange(printersWithSameName);
            }
            if (printerList != null && printerList.Count > 0) {
                Table printerTable = AddPrintersTable(doc, false, IL8N.IL8NHelper._getstring(category, "S31", "(from WMI)"), printerList, none, pcm);
                none = false;
            }
            // Shared printers are read separately from the WMI printers, so both tables can appear
            // one after the other. The returned list is read for Count directly, so it must not be
            // null.
            List<Share> shares = data.GetSharedPrinters(computer);
            if (shares.Count > 0) {
                Table sharedPrinterTable = AddSharedPrinters(doc, IL8N.IL8NHelper._getstring(category, "S32", "(from Shares)"), shares, none, pcm);
                none = false;
            }
            // The fallback message is written only when neither the WMI table nor the shares table
            // was added.
            if (none) {
                if (computer.WmiWorks) {
                    Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S12", "None Detected"), center: true);
                } else {
                    Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S161", "Unable to scan"), center: true);
                }
            }
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }
        #endregion

        #region AddSharesSection
        public static void AddSharesSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string rTitle = "";
            string rText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref rTitle, ref rText, "Shares", IL8N.IL8NHelper._getstring(category, "S33", "Shares"));
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, rTitle, "Heading 3");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Reports.Util.OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, rText);

            // The header row is built before checking for shares. When the computer has none, this
            // table is never added to the document and only the fallback message appears.
            Table table = Reports.Util.OfficeWordAPIUtil.BasicTable();

            //Pass widths of each column
            int[] widths = { 40, 40, 20 };

            //List of header text
            Paragraph[] HeaderParagraphlist = new Paragraph[3];
            HeaderParagraphlist[0] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S34", "UNC"), center: true, isbold: true);
            HeaderParagraphlist[1] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S35", "Path"), center: true, isbold: true);
            HeaderParagraphlist[2] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S183", "Remark"), center: true, isbold: true);
            Reports.Util.OfficeWordAPIUtil.CreateHeaderRow(HeaderParagraphlist, widths, "", table);

            int i = 1;
            // Rows come straight from computer.Shares rather than from a data query. Each share
            // becomes one centered row with name, path and remark.
            if (computer.Shares != null && computer.Shares.Count > 0) {
                foreach (Share share in computer.Shares) {
                    Paragraph[] rowParagraphList = new Paragraph[3];
                    rowParagraphList[0] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(share.Name, center: true);
                    rowParagraphList[1] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(share.Path, center: true);
                    rowParagraphList[2] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(share.Remark, center: true);
                    Reports.Util.OfficeWordAPIUtil.CreateRow(rowParagraphList, widths, table, 1);
                    i++;
                }

                // Text sizing is applied after all rows exist, so it covers every row before the
                // table goes into the body.
                Reports.Util.OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            } else if (computer.WmiWorks) {
                Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S12", "None Detected"), center: true);
            } else {
                Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S161", "Unable to scan"), center: true);
            }
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }
        #endregion

        #region AddAppsSection
        public static void AddAppsSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string rTitle = "";
            string rText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref rTitle, ref rText, "Installed Applications", IL8N.IL8NHelper._getstring(category, "S36", "Installed Applications"));
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, rTitle, "Heading 3");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Reports.Util.OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, rText);

            // The platform is decided by which sub-object is present. Windows means neither the
            // Mac nor the Linux object is set. If both are set, macComputer is true and the Mac
            // branch wins. Only when the Linux object alone is set does the Linux branch run.
            bool windowsComputer = computer.macComputer == null && computer.linuxComputer == null;
            bool macComputer = computer.macComputer != null;
            if (windowsComputer)
            {
                Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S292", "Windows Applications"));
                Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            } else if (macComputer)
            {
                Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S293", "Mac OS Applications"));
                Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else
            {
                Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S300", "Linux Applications"));
                Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            // One table with an Application Name / Version header is shared by all three platform
            // branches.
            Table table = Reports.Util.OfficeWordAPIUtil.BasicTable();
            int[] widths = { 80, 20 };
            Paragraph[] paragraphlist = new Paragraph[2];
            paragraphlist[0] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S37", "Application Name"), center: true, isbold: true);
            paragraphlist[1] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S38", "Version"), center: true, isbold: true);
            Reports.Util.OfficeWordAPIUtil.CreateHeaderRow(paragraphlist, widths, "", table);

            // i counts written rows plus one. The Windows and Linux branches start it at 1, so i
            // == 1 after the loop means no row was added. Example: 3 apps with 1 filtered out
            // gives i = 3. If every app is filtered out, the header-only table is still added and
            // "None Detected" follows it.
            int i = 0;
            if (windowsComputer) {
                i = 1;
                List<Application> apps = data.GetWindowsMajorAppsForComputer(computer.Id);
                if (apps != null && apps.Count > 0) {
                    foreach (Application app in apps) {

                        // Apps for which FilterApp returns true are left out of the table and not
                        // counted in i.
                        if (NetworkAssessmentModel.FilterApp(app)) {
                           continue;
                        }

                        Paragraph[] rowparagraphlist = new Paragraph[2];
                        rowparagraphlist[0] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(app.Name, center: true);
                        rowparagraphlist[1] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(app.Version, center: true);
                        Reports.Util.OfficeWordAPIUtil.CreateRow(rowparagraphlist, widths, table, "", 1);
                        i++;
                    }

                    Reports.Util.OfficeWordAPIUtil.TableTextSize(table);
                    doc.Body.Add(table);
                }
                if (i == 1) {
                    Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S12", "None Detected"), center: true);
                }
                Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            } else if (macComputer) {
                // appList must not be null here. It is sorted by name and written back to
                // computer.macComputer.appList, so later readers of that Computer see the sorted
                // order. The Mac branch does not count rows; it uses the list's Count to choose
                // between the table and "None Detected".
                if (computer.macComputer.appList.Count > 0) {
                    computer.macComputer.appList = computer.macComputer.appList.OrderBy(x => x.name).ToList();
                    foreach (MacApp app in computer.macComputer.appList) {
                        Paragraph[] rowparagraphlist = new Paragraph[2];
                        rowparagraphlist[0] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(app.name, center: true);
                        rowparagraphlist[1] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(app.version, center: true);
                        Reports.Util.OfficeWordAPIUtil.CreateRow(rowparagraphlist, widths, table, "", 1);
                    }
                    doc.Body.Add(table);
                } else {
                    Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S12", "None Detected"), center: true);
                }
            } else if (!windowsComputer && !macComputer) {
                i = 1;
                // Linux apps come from their own query. No FilterApp check is applied, so every
                // returned app becomes a row.
                List<Application> apps = data.GetLinuxOSMajorAppsForComputer(computer.Id);
                if (apps != null && apps.Count > 0) {
                    foreach (Application app in apps) {
                        Paragraph[] rowparagraphlist = new Paragraph[2];
                        rowparagraphlist[0] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(app.Name, center: true);
                        rowparagraphlist[1] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(app.Version, center: true);
                        Reports.Util.OfficeWordAPIUtil.CreateRow(rowparagraphlist, widths, table, "", 1);
                        i++;
                    }

                    Reports.Util.OfficeWordAPIUtil.TableTextSize(table);
                    doc.Body.Add(table);
                }
                if (i == 1) {
                    Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S12", "None Detected"), center: true);
                }
                Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            // Final spacing after the section, written whichever platform branch ran.
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }
        #endregion

        #region AddLicenseKeysSection
        public static void AddLicenseKeysSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string rTitle = "";
            string rText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref rTitle, ref rText, "License Keys", IL8N.IL8NHelper._getstring(category, "S159", "License Keys"));
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, rTitle, "Heading 3");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Reports.Util.OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, rText);

            // The table builder handles all of the content below the heading and intro text,
            // including whatever it writes when no keys exist.
            Table table = AddLicenseKeysTable(doc, computer, data, pcm);
        }
        #endregion

        #region AddPortsSection
        public static void AddPortsSection(WordDocument doc, Computer computer, AssessmentData data, SqlScanRecord scanRecord, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string rTitle = "";
            string rText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref rTitle, ref rText, "Common Listening Ports", IL8N.IL8NHelper._getstring(category, "S39", "Common Listening Ports"));
            // An extra empty paragraph is written before the heading, unlike the other sections,
            // to give more space above it.
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, rTitle, "Heading 3");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Reports.Util.OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, rText);

            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S184", "Remote"), "Heading 4");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The Remote table is built from the scan record and written even when computer is
            // null. Only the Local subsection depends on having a Computer.
            Table table = AddListeningPortsTable(doc, scanRecord, data, pcm);
            if (computer != null) {
                Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S185", "Local"), "Heading 4");
                Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddLocalListeningPortsTable(doc, computer, data, pcm);
            }
        }

        /// <summary>
        /// Lists the computer's TCP listening ports from the listeningPortsLocal table, one row per
        /// record, ordered by port. Each row is normalized before display: the port gets its
        /// protocol, the user gets its domain, wildcard addresses become "Any", and file paths are
        /// cut to the file name.
        /// </summary>
        public static void AddLocalListeningPortsTable(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm)
        {
            DataTable LP = new DataTable();
            // The query keeps only rows whose protocol is 'tcp' for this computer id and fills LP
            // through the ref argument. Because protocol is fixed to tcp, every displayed port
            // ends in "/TCP".
            data.db.GetDataTable("select * from listeningPortsLocal where protocol = 'tcp' and computerId = " + computer.Id.ToString() + " order by port", ref LP);

            // An empty result writes "Unable to collect remotely". Unlike the other sections, it
            // does not check WmiWorks to separate "found nothing" from "could not collect".
            if (LP.Rows.Count > 0) {
                Table table = Reports.Util.OfficeWordAPIUtil.BasicTable();
                int[] widths = { 10, 10, 20, 30, 30 };
                Paragraph[] paragraphlist = new Paragraph[5];
                paragraphlist[0] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S186", "Port"), center: true, isbold: true);
                paragraphlist[1] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S187", "IP Address"), center: true, isbold: true);
                paragraphlist[2] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S188", "Process Name"), center: true, isbold: true);
                paragraphlist[3] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S189", "Description"), center: true, isbold: true);
                paragraphlist[4] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S190", "User"), center: true, isbold: true);
                Reports.Util.OfficeWordAPIUtil.CreateHeaderRow(paragraphlist, widths, "", table);
                string port, protocol, address, fileName, userName, domain, fileDescription;
                foreach (DataRow LPRow in LP.Rows) {
                    port = SqliteHelper.GetStringFromDataRow(LPRow, "port");
                    protocol = SqliteHelper.GetStringFromDataRow(LPRow, "protocol");
                    address = SqliteHelper.GetStringFromDataRow(LPRow, "address");
                    fileName = SqliteHelper.GetStringFromDataRow(LPRow, "fileName");
                    userName = SqliteHelper.GetStringFromDataRow(LPRow, "username");
                    domain = SqliteHelper.GetStringFromDataRow(LPRow, "domain");
                    fileDescription = SqliteHelper.GetStringFromDataRow(LPRow, "fileDescription");

                    // The domain is prefixed only when both parts are non-empty. Example: domain
                    // "CORP" and user "svc" become "CORP\svc", while an empty domain leaves just
                    // "svc".
                    if (domain != "" && userName != "") {
                        userName = domain + "\\" + userName;
                    }

                    // Example: port "445" with protocol "tcp" becomes "445/TCP". If either value
                    // is empty, the port is shown as read.
                    if (protocol != "" && port != "") {
                        port = port + "/" + protocol.ToUpper();
                    }
                    if (address == "0.0.0.0" || address == "*") {
                        address = "Any";
                    }

                    // Keeps only the text after the last backslash. Example:
                    // "C:\Windows\System32\svchost.exe" becomes "svchost.exe", while a name with
                    // no backslash is left as is.
                    if (fileName.Contains("\\")) {
                        int index = fileName.LastIndexOf("\\");
                        fileName = fileName.Substring(index + 1);
                    }
                    Paragraph[] rowparagraphlist = new Paragraph[5];
                    rowparagraphlist[0] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(port, center: true);
                    rowparagraphlist[1] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(address, center: true);
                    rowparagraphlist[2] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(fileName, center: true);
                    rowparagraphlist[3] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(fileDescription, center: true);
                    rowparagraphlist[4] = Reports.Util.OfficeWordAPIUtil.CreateParagraph(userName, center: true);
                    Reports.Util.OfficeWordAPIUtil.CreateRow(rowparagraphlist, widths, table, 1);
                }
                Reports.Util.OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);

            } else {
                Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S191", "Unable to collect remotely"), center: true);
            }
        }
        #endregion
    }
}
