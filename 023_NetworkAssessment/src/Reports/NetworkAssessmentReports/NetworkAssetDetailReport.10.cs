/*
 * Builds the per-computer sections of a Word asset detail report: antispyware and firewall
 * services, patch status, local account password findings, printers, shares, installed
 * applications, license keys and listening ports. Each method appends a heading, spacer paragraphs
 * and then either a table or a one-line message straight onto the WordDocument body, so sections
 * appear in the order the caller invokes these methods. Data comes from the Computer object and
 * from AssessmentData queries. When nothing is found, most sections show "None Detected" if WMI
 * worked on the computer and "Unable to scan" if it did not. Visible text is looked up through
 * IL8NHelper using the class's category, with an English fallback.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;

using NetworkAssessment.IL8N;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;

using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Drawing;
using Image = System.Drawing.Image;

using NetworkDetectiveHelper;

#endregion

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkAssetDetailReport
    {
        /// <summary>
        /// Shows the services that are not already in Security Center. Each kept service gets its
        /// own title row (logo plus name) followed by one "Enabled" row with a Yes/No value. For
        /// example, a list of three entries where only one has from "sv" yields one title row and
        /// one data row.
        /// </summary>
        public static void AddSevicesAntispywareSection(WordDocument doc, Computer computer, AssessmentData data, List<SecurityCenter> list)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S102", "Antispyware"), HorizontalAlignmentType.Left, false, true, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
       
            // Only entries whose from field is exactly "sv" are kept. Every other entry is ignored
            // here, so an input list with no "sv" entries takes the "none found" branch even when
            // the list is not empty.
            List<SecurityCenter> list1 = new List<SecurityCenter>();
            foreach (SecurityCenter securityCenter in list)
            {
                if (securityCenter.from == "sv")
                {
                    list1.Add(securityCenter);
                }
            }

            // The WMI check comes first, so a computer where WMI failed always shows "Unable to
            // scan", even if matching entries exist.
            if (!computer.WmiWorks)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Left, false, true, false);
            }
            else if (list1.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S181", "No antispyware services found that were not already in Security Center"), HorizontalAlignmentType.Left, false, true, false);
            }
            else
            {
                Table t = OfficeWordAPIUtil.BasicTable();
                // Column widths passed to CreateRow: the label column gets 30 and the value column
                // gets 70.
                int[] map = { 30, 70 };
                Image image = imageSc;
                foreach (SecurityCenter securityCenter in list1)
                {
                    string name = securityCenter.Name;

                    Cell cellTitle = new Cell();
                    // Starts from an empty paragraph, then adds the logo run and the name run to
                    // it. The leading space in the name run separates the name from the logo.
                    Paragraph paraLogoTitle = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                    Run logoSC = OfficeWordAPIUtil.SecurityCenter_Logo();
                    Run runTitle = OfficeWordAPIUtil.CreateRun(" " + name, true, false, false);

                    paraLogoTitle.Add(logoSC);
                    paraLogoTitle.Add(runTitle);
                    cellTitle.Add(paraLogoTitle);
                    // The title cell is set to span three grid columns so it stretches across the
                    // whole row above the service's data row.
                    cellTitle.GridSpan = 3;

                    Row hTitle = new Row();
                    hTitle.Add(cellTitle);
                    // This runs once per service, so title and data rows alternate down a single
                    // table instead of sharing one header.
                    OfficeWordAPIUtil.AddHeaderRowToTable(t, hTitle, 0);

                    Paragraph[] cell = new Paragraph[2];

                    Paragraph enabled = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S232", "Enabled"), HorizontalAlignmentType.Left, false, false, false);
                    OfficeWordAPIUtil.ParagraphIndentation(enabled, 1);
                    cell[0] = enabled;

                    // GetYesOrNo turns the IsEnabled flag into the display text for the value
                    // column.
                    cell[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(securityCenter.IsEnabled), HorizontalAlignmentType.Left, false, false, false);

                    OfficeWordAPIUtil.CreateRow(cell, map, t, "");
                }
                // Text sizing is applied after all rows exist, and the table is added to the body
                // only once, after the loop.
                OfficeWordAPIUtil.TableTextSize(t);
                doc.Body.Add(t);
            }
        }

        /// <summary>
        /// Firewall counterpart of the antispyware section. It uses the same "sv" filter, the same
        /// WMI-first fallback order and the same table layout, but with a different heading string,
        /// a different heading formatting-flag combination and its own "none found" message.
        /// </summary>
        public static void AddSevicesFirewallSection(WordDocument doc, Computer computer, AssessmentData data, List<SecurityCenter> list)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S155", "Firewall"), HorizontalAlignmentType.Left, false, false, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<SecurityCenter> list1 = new List<SecurityCenter>();
            foreach (SecurityCenter securityCenter in list)
            {
                if (securityCenter.from == "sv")
                {
                    list1.Add(securityCenter);
                }
            }

            if (!computer.WmiWorks)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Left, false, true, false);
            }
            else if (list1.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S182", "No firewall services found that were not already in Security Center"), HorizontalAlignmentType.Left, false, true, false);
            }
            else
            {
                Table t = OfficeWordAPIUtil.BasicTable();
                int[] map = { 30, 70 };
                Image image = imageSc;
                foreach(SecurityCenter securityCenter in list1)
                {
                    string name = securityCenter.Name;

                    Cell cellTitle = new Cell();
                    Paragraph paraLogoTitle = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                    Run logoSC = OfficeWordAPIUtil.SecurityCenter_Logo();
                    Run runTitle = OfficeWordAPIUtil.CreateRun(" " + name, true, false, false);

                    paraLogoTitle.Add(logoSC);
                    paraLogoTitle.Add(runTitle);
                    cellTitle.Add(paraLogoTitle);
                    cellTitle.GridSpan = 3;

                    Row hTitle = new Row();
                    hTitle.Add(cellTitle);
                    OfficeWordAPIUtil.AddHeaderRowToTable(t, hTitle, 0);

                    Paragraph[] cell = new Paragraph[2];
                    // The label here is the literal "Enabled" rather than a string looked up
                    // through IL8NHelper, so it is not translated.
                    Paragraph enabled = OfficeWordAPIUtil.CreateParagraph("Enabled", HorizontalAlignmentType.Left, false, false, false);
                    OfficeWordAPIUtil.ParagraphIndentation(enabled, 1);
                    cell[0] = enabled;

                    cell[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(securityCenter.IsEnabled), HorizontalAlignmentType.Left, false, false, false);

                    OfficeWordAPIUtil.CreateRow(cell, map, t, "");
                }
                OfficeWordAPIUtil.TableTextSize(t);
                doc.Body.Add(t);
            }
        }

        /// <summary>
        /// Writes up to two subsections, MBSA first and then Windows Updates, each with a Heading 4
        /// title and a table from AddPatchStatusTable. If both sources return null, a single "No
        /// missing patches" message appears instead.
        /// </summary>
        public static void AddPatchStatusSection(WordDocument doc, Computer computer, AssessmentData data, Boolean isHipaa)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S27", "Patch Status"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The two sources are fetched differently: the MBSA output by the computer object and
            // the Windows Updates summary by the computer Id. Either one may be null on its own.
            Msba mbsaUpdates = data.GetMbsaUpdatesOutputForComputer(computer);
            Msba windowsUpdates = data.GetMbsaPatchSummaryFromWindowsUpdatesForComputer(computer.Id);

            // Set by either branch. It stays false only when both sources are null; for example,
            // MBSA null with Windows Updates present still counts as detected.
            bool bDetected = false;

            if (mbsaUpdates != null)
            {
                bDetected = true;
                OfficeWordAPIUtil.AddParagraphStyle(doc, "MBSA", "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Table t = AddPatchStatusTable(doc, mbsaUpdates, isHipaa);
            }

            if (windowsUpdates != null)
            {
                // The extra spacer is added only when an MBSA table comes before this one. It
                // separates the two subsections without leaving a leading blank when MBSA is
                // absent.
                if (mbsaUpdates != null)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                bDetected = true;
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S236", "Windows Updates"), "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Table t = AddPatchStatusTable(doc, windowsUpdates, isHipaa);
            }

            if (!bDetected)
            {
                // This message is looked up under the "WindowsPatch" category rather than the
                // class's category.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("WindowsPatch", "S20", "No missing patches detected."), HorizontalAlignmentType.Left, false, true, false);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Prints the overall MBSA password assessment and then one line per local account that has
        /// a reported issue. Colour depends on the severity text and on whether this is a HIPAA
        /// report. If no MBSA output exists, the fallback depends on whether WMI worked.
        /// </summary>
        public static void AddPasswordSection(WordDocument doc, Computer computer, AssessmentData data, Boolean isHipaa)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S28", "Local Account Password Strength Assessment"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Msba msba = data.GetMbsaPasswordOutputForComputer(computer);
            if (msba != null)
            {
                // The label is plain text. The assessment value starts bold and has its weight and
                // colour changed below according to its content.
                Run assessmentLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S29","Assessment") + ": ", false, false, false);
                Run assessmentText = OfficeWordAPIUtil.CreateRun(msba.Assessment, true, false, false);

                List<string> lines = new List<string>();

                // Builds the account lines before anything is written, so the assessment paragraph
                // can go above them.
                foreach (MbsaAccount ma in msba.Admin.AccountList)
                {
                    StringBuilder issueText = new StringBuilder();

                    // A field counts as an issue only when it is non-empty and, once trimmed, is
                    // not "-". The same test is applied to each of the three fields.
                    if (!String.IsNullOrEmpty(ma.WeakPassword) && ma.WeakPassword.Trim() != "-")
                    {
                        issueText.Append(ma.WeakPassword).Append(", ");
                    }
                    if (!String.IsNullOrEmpty(ma.LockedOut) && ma.LockedOut.Trim() != "-")
                    {
                        issueText.Append(ma.LockedOut).Append(", ");
                    }
                    if (!String.IsNullOrEmpty(ma.Disabled) && ma.Disabled.Trim() != "-")
                    {
                        issueText.Append(ma.Disabled).Append(", ");
                    }
                    if (issueText.Length > 0)
                    {
                        // Removes the trailing ", " left by the last append. This can never
                        // underflow because the length is at least 2 whenever any field was
                        // appended. For example, WeakPassword "Weak" and Disabled "Disabled" with
                        // LockedOut "-" give "Weak, Disabled", so the line becomes a tab, the
                        // user, " - " and that text.
                        issueText.Length = issueText.Length - 2;
                        string line = "\t" + ma.User + " - " + issueText;
                        lines.Add(line);
                    }
                }

                // The assessment paragraph is skipped when the text is empty, but the account
                // lines below are still written.
                if (!String.IsNullOrEmpty(msba.Assessment))
                {
                    // The checks are case-sensitive substring matches, and "Severe" is tested
                    // before "Potential". Severe is shown red and not bold, Potential red and
                    // bold, and anything else bold in the "disabled" colour. When isHipaa is true,
                    // both red cases are skipped and fall through to the last branch.
                    if (msba.Assessment.IndexOf("Severe") >= 0 && !isHipaa)
                    {
                        assessmentText.Bold = ExtendedBoolean.False;
                        assessmentText.Color = new RunContentColor() { Color = OfficeWordAPIUtil.SetColor("red") };
                    }
                    else if (msba.Assessment.IndexOf("Potential") >= 0 && !isHipaa)
                    {
                        assessmentText.Bold = ExtendedBoolean.True;
                        assessmentText.Color = new RunContentColor() { Color = OfficeWordAPIUtil.SetColor("red") };
                    }
                    else
                    {
                        assessmentText.Bold = ExtendedBoolean.True;
                        assessmentText.Color = new RunContentColor() { Color = OfficeWordAPIUtil.SetColor("disabled") };
                    }

                    Paragraph assessLevel = new Paragraph();
                    assessLevel.Add(assessmentLabel);
                    assessLevel.Add(assessmentText);

                    doc.Body.Add(assessLevel);
                }

                foreach (string line in lines)
                {
                    Run run = OfficeWordAPIUtil.CreateRun(line, false, false, false);

                    // Any line containing "Disabled" anywhere, including within the user name,
                    // gets the "disabled" colour. Other lines turn red only outside HIPAA reports
                    // and otherwise keep the default run colour.
                    if (line.IndexOf("Disabled") >= 0)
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
                    Paragraph lineLevel = new Paragraph();
                    lineLevel.Add(run);

                    doc.Body.Add(lineLevel);
                }
            }
            else if (computer.WmiWorks)
            {
                // No MBSA password data: WMI having worked means nothing was found, while a WMI
                // failure below means the computer could not be scanned.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Left, false, true, false);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Left, false, true, false);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Writes a WMI printer table and a shared-printer table, each only when it has rows.
        /// isEmpty tracks whether any table has been written yet; it is passed to each helper and
        /// decides the fallback message at the end.
        /// </summary>
        public static void AddPrintersSection(WordDocument doc, Computer computer, AssessmentData data)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S30", "Connected Printers"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            bool isEmpty = true;

            // Printers are grouped by key in a sorted dictionary. Flattening the values gives one
            // list in key order, with each group's own order kept.
            SortedDictionary<string, List<SqlPrinter>> printerDict = data.GetPrinters(computer.Id);

            List<SqlPrinter> printers = new List<SqlPrinter>();
            foreach (List<SqlPrinter> list in printerDict.Values)
            {
                printers.AddRange(list);
            }

            if (printers != null && printers.Count > 0)
            {
                // isEmpty is still true here, so the WMI table is always told it is the first
                // table. The shares table receives true only when no WMI printers were written.
                Table t = AddPrintersTable(doc, false, IL8NHelper._getstring(category, "S31", "(from WMI)"), printers, isEmpty);
                isEmpty = false;
            }

            List<Share> sharedPrinters = data.GetSharedPrinters(computer);
            if (sharedPrinters.Count > 0)
            {
                Table t = AddSharedPrinters(doc, IL8NHelper._getstring(category, "S32", "(from Shares)"), sharedPrinters, isEmpty);
                isEmpty = false;
            }

            // The fallback appears only when neither table was written. For example, zero WMI
            // printers and two shared printers give the shares table and no message.
            if (isEmpty)
            {
                if (computer.WmiWorks)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Left, false, true, false);
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Left, false, true, false);
                }
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Lists the computer's shares in a UNC / Path / Remark table with columns weighted
        /// 40/40/20. The header row is built before the check, so when there are no shares that
        /// table is never added and a message is written instead.
        /// </summary>
        public static void AddSharesSection(WordDocument doc, Computer computer, AssessmentData data)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S33", "Shares"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table t = OfficeWordAPIUtil.BasicTable();
            int[] map = { 40, 40, 20 };

            Paragraph[] cell = new Paragraph[3];
            cell[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S34", "UNC"), HorizontalAlignmentType.Left, true, false, false);
            cell[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S35", "Path"), HorizontalAlignmentType.Left, true, false, false);
            cell[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S183", "Remark"), HorizontalAlignmentType.Left, true, false, false);

            OfficeWordAPIUtil.CreateHeaderRow(cell, map, "", t);
            int row = 1;

            // A null list and an empty list are treated the same way and both fall through to the
            // WMI-dependent message.
            if (computer.Shares != null && computer.Shares.Count > 0)
            {
                foreach (Share share in computer.Shares)
                {
                    Paragraph[] cells = new Paragraph[3];
                    cells[0] = OfficeWordAPIUtil.CreateParagraph(share.Name, HorizontalAlignmentType.Left, false, false, false);
                    cells[1] = OfficeWordAPIUtil.CreateParagraph(share.Path, HorizontalAlignmentType.Left, false, false, false);
                    cells[2] = OfficeWordAPIUtil.CreateParagraph(share.Remark, HorizontalAlignmentType.Left, false, false, false);

                    // This call passes 1 as its last argument, where the other tables in this
                    // class pass an empty string, so it uses a different CreateRow overload.
                    OfficeWordAPIUtil.CreateRow(cells, map, t, 1);
                    row++;
                }
                OfficeWordAPIUtil.TableTextSize(t);
                doc.Body.Add(t);
            }
            else if (computer.WmiWorks)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Left, false, true, false);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Left, false, true, false);
            }
            // Only one spacer follows this section, while most other sections here add two.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Chooses the Windows or Mac application list by whether macComputer is null. It writes a
        /// matching subheading and then a two-column Name/Version table weighted 80/20.
        /// </summary>
        public static void AddAppsSection(WordDocument doc, Computer computer, AssessmentData data)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S36", "Installed Applications"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (computer.macComputer == null)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S292", "Windows Applications"), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S293", "Mac OS Applications"),HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            Table t = OfficeWordAPIUtil.BasicTable();
            int[] map = { 80, 20 };

            Paragraph[] cell = new Paragraph[2];
            cell[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S37", "Application Name"), HorizontalAlignmentType.Left, true, false, false);
            cell[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S38", "Version"), HorizontalAlignmentType.Left, true, false, false);

            OfficeWordAPIUtil.CreateHeaderRow(cell, map, "", t);

            int row = 0;

            if (computer.macComputer == null)
            {
                // Row counting starts at 1 to account for the header, so a value still equal to 1
                // after the loop means no application row was written.
                row = 1;
                List<Application> apps = data.GetWindowsMajorAppsForComputer(computer.Id, false);
                if(apps != null && apps.Count > 0)
                {
                    foreach (Application app in apps)
                    {
                        // Applications matched by FilterApp are skipped and not counted. If every
                        // application is filtered out, the header-only table is still added and
                        // the "None Detected" line follows it.
                        if (NetworkAssessmentModel.FilterApp(app)) continue;

                        Paragraph[] cells = new Paragraph[2];
                        cells[0] = OfficeWordAPIUtil.CreateParagraph(app.Name, HorizontalAlignmentType.Left, false, false, false);
                        cells[1] = OfficeWordAPIUtil.CreateParagraph(app.Version, HorizontalAlignmentType.Left, false, false, false);

                        OfficeWordAPIUtil.CreateRow(cells, map, t, "");
                        row++;
                    }
                    OfficeWordAPIUtil.TableTextSize(t);
                    doc.Body.Add(t);
                }
                if (row == 1)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Left, false, true, false);
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else
            {
                if (computer.macComputer.appList.Count > 0)
                {
                    // The sorted list is assigned back to the computer's appList, so the name
                    // ordering persists on the shared Computer object for any later reader. The
                    // string ordering uses the default comparer.
                    computer.macComputer.appList = computer.macComputer.appList.OrderBy(x => x.name).ToList();
                    foreach (MacApp app in computer.macComputer.appList)
                    {
                        Paragraph[] cells = new Paragraph[2];
                        cells[0] = OfficeWordAPIUtil.CreateParagraph(app.name, HorizontalAlignmentType.Left, false, false, false);
                        cells[1] = OfficeWordAPIUtil.CreateParagraph(app.version, HorizontalAlignmentType.Left, false, false, false);

                        OfficeWordAPIUtil.CreateRow(cells, map, t, "");
                    }
                    doc.Body.Add(t);
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Left, false, true, false);
                }
            }
            // The closing spacer is written on both the Windows and Mac paths.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Writes only the heading and spacer. All key content, including any empty-state text,
        /// comes from AddLicenseKeysTable.
        /// </summary>
        public static void AddLicenseKeysSection(WordDocument doc, Computer computer, AssessmentData data)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S159", "License Keys"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table licenseTable = AddLicenseKeysTable(doc, computer, data);
        }

        /// <summary>
        /// The remote listening-ports part is always built from the scan record. The local part is
        /// added only when a computer is supplied, so a null computer produces a remote-only
        /// section.
        /// </summary>
        public static void AddPortsSection(WordDocument doc, Computer computer, AssessmentData data, SqlScanRecord scanRecord)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S39", "Common Listening Ports"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S184", "Remote"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The remote table depends only on the scan record and the assessment data, not on the
            // computer.
            Table t = AddListeningPortsTable(doc, scanRecord, data);

            if (computer != null)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S185", "Local"), "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Two spacers and a Heading 4 come before the local table so it reads as a
                // separate subsection under the same Heading 3.
                AddLocalListeningPortsTable(doc, computer, data);
            }
        }
    }
}
