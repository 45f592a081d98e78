/*
 * Builds several worksheets of the full-detail Excel workbook: a major-applications sheet per
 * domain and OS, a password-assessment sheet with its pie chart, endpoint security and backup
 * sheets, listening-port sheets, and the entry point for per-computer detail sheets. Each builder
 * follows the same pattern: it creates a sheet with a localized title, writes header rows with
 * AddToSheet using a 1-based row counter, and writes one banded data row per item up to the cap
 * from GetMaxRows. It then sets column widths and adds the sheet to the workbook. The section
 * methods handle each named domain first and the computers with no domain last, so that sheet
 * always follows the domain sheets. The shared CellFormat fields and the category key for
 * localized text come from other parts of this partial class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using NetworkAssessment.IL8N;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Drawing;
using Independentsoft.Office.Spreadsheet.Styles;
using Utility;
using NetworkAssessment;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using static NetworkAssessment.Reports.ComplianceManagerGRC.AssetInventory;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export;
using MindFusion.Diagramming.Layout;
using System.Text;
using System.IO.Abstractions;

namespace NetworkAssessment.SQLite.Reports
{
    public partial class FullDetailExcelReport
    {
        // -----------------------------
        // Major Applications by OS
        public static void MajorApplicationsForOS(Workbook book, string domainName, Dictionary<string, Application> appsForOs, string osType)
        {
            int ctr;
            string computerList, version;

            // The sheet title joins the localized "Major Apps" label, the short form of the domain
            // name and the OS type, so each domain and OS pair gets its own sheet.
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S250", "Major Apps") +
                 "-" + Utility.GetComputerShortName(domainName) + "-" + osType);

            // ctr is the 1-based sheet row the next AddToSheet writes; it goes up after every row.
            ctr = 1;
            // Header row 1 has four columns matching the data rows: name, version, computer count
            // and the joined computer list.
            AddToSheet(ref sheet, ctr++, new string[] { 
                    IL8NHelper._getstring(category, "S383", "Application Name"), 
                    IL8NHelper._getstring(category, "S346", "Version"), 
                    "# " + IL8NHelper._getstring(category, "S9", "Computers"), 
                    IL8NHelper._getstring(category, "S9", "Computers"), }, _formatHeader);

            int totalRows = 0;
            // GetMaxRows caps the data rows; items past the cap are still counted in totalRows but
            // skipped, so no more than maxRows data rows are written.
            int maxRows = GetMaxRows(appsForOs.Count);
            foreach (KeyValuePair<string, Application> pair in appsForOs)
            {
                Application app = pair.Value;
                totalRows++;
                if (totalRows > maxRows)
                {
                    continue;
                }

                // Odd rows use the plain left and right formats, and even rows switch all four
                // cells to the alternate formats to band the rows; for example, the second
                // application (totalRows 2) is shaded.
                CellFormat mainformat = _formatLeft, rightFormat = _formatRight, rightFormat2 = _formatRight, leftFormat = _formatLeft;
                if (totalRows % 2 == 0)
                {
                    mainformat = _formatAlt;
                    rightFormat = _formatAltRight;
                    rightFormat2 = _formatAltRight;
                    leftFormat = _formatAlt;
                }

                computerList = "";
                // The computer names are joined with ", " into a single cell.
                computerList = string.Join(", ", app.computerList.ToArray());
                // Excel cells hold at most 32,767 characters, so a list longer than 32000 is cut
                // to 32000 characters, trimmed back to before the last comma in that window, and
                // ended with "..." to show the list continues.
                if (computerList.Length > 32000)
                {
                    computerList = computerList.Substring(0, 32000);
                    int lastLoc = computerList.LastIndexOf(',');
                    computerList = computerList.Substring(0, lastLoc - 1);
                    computerList += "...";
                }
                version = app.Version;
                // Commas in version strings become dots, so "1,2,3" is written as "1.2.3".
                if (version.Contains(","))
                {
                    version = version.Replace(",", ".");
                }
                // app.count is written as text beside the list; it comes from the Application
                // object and is not recomputed from computerList here.
                AddToSheet(ref sheet, ctr++, new string[] { 
                        app.Name, 
                        version, 
                        app.count.ToString(), 
                        computerList }, new CellFormat[] { 
                        mainformat, rightFormat, rightFormat2, leftFormat });
            }
            // Widths go to the columns in order: 60 for the name, 20 each for version and count,
            // and 80 for the computer list.
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4 }, new int[] { 60, 20, 20, 80 });
            book.Sheets.Add(sheet);
        }

        // -----------------------------
        // MBSA Assessment
        // -----------------------------
        public static void MbsaAssessment(Workbook book, AssessmentData data)
        {
            // A single sheet holds every range's results; its title uses the password strength
            // label.
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S53", "Password Strength Assessment"));

            int ctr = 1;
            AddToSheet(ref sheet, ctr++, new string[] { 
                IL8NHelper._getstring(category, "S162", "Computer Name"), 
                IL8NHelper._getstring(category, "S154", "IP Address"), 
                IL8NHelper._getstring(category, "S386", "Assessment") }, _formatHeader);

            // These tallies feed the pie chart. They include computers dropped by the row cap,
            // because each record is tallied before the cap check.
            int countGood = 0;
            int countRisk = 0;
            int countPotential = 0;

            // Results are fetched one range at a time; the row cap and the column counter restart
            // for each range, while count and ctr carry on across all ranges.
            List<string> ranges = data.GetMbsaRanges();
            int count = 0;
            foreach (string range in ranges)
            {
                List<Msba> arrList = data.GetMbsaPasswordOutputForRange(range);
                int totalRows = 0;
                int column = 0;
                int maxRows = GetMaxRows(arrList.Count);
                foreach (Msba msba in arrList)
                {
                    string weakPasswords = msba.Assessment;
                    List<string> accountList = new List<string>();
                    // For each admin account, the weak-password, locked-out and disabled fields
                    // that are neither empty nor just "-" are gathered into one line for that
                    // account.
                    foreach (MbsaAccount account in msba.Admin.AccountList)
                    {
                        StringBuilder people = new StringBuilder();
                        if (!string.IsNullOrEmpty(account.WeakPassword) && account.WeakPassword.Trim() != "-")
                        {
                            people.Append(account.WeakPassword).Append(", ");
                        }
                        if (!string.IsNullOrEmpty(account.LockedOut) && account.LockedOut.Trim() != "-")
                        {
                            people.Append(account.LockedOut).Append(", ");
                        }
                        if (!string.IsNullOrEmpty(account.Disabled) && account.Disabled.Trim() != "-")
                        {
                            people.Append(account.Disabled).Append(", ");
                        }

                        if (people.Length > 0)
                        {
                            // Removes the trailing ", " left by the last Append; for example,
                            // account "admin" with WeakPassword "Weak" and Disabled "Yes" gives
                            // "admin - Weak, Yes". An account with nothing flagged adds no line.
                            people.Length -= 2;
                            accountList.Add(account.User + " - " + people);
                        }
                    }

                    // count is the number of rows written so far, so its parity bands the rows:
                    // odd counts take the alternate formats.
                    CellFormat errCell = _formatLeft;
                    if ((count % 2) == 1)
                        errCell = _formatAlt;

                    // The case-insensitive checks run in order, so an assessment containing both
                    // "SEVERE" and "POTENTIAL" counts only as severe and is shown in bold red.
                    // "POTENTIAL" alone is shown in plain red, and anything else counts as good
                    // and keeps the band format.
                    if (msba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                    {
                        if ((count % 2) == 1)
                            errCell = _formatAltRedBold;
                        else
                            errCell = _formatLeftRedBold;
                        totalRows++;
                        countRisk++;
                    }
                    else if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                    {
                        if ((count % 2) == 1)
                            errCell = _formatAltRed;
                        else
                            errCell = _formatLeftRed;
                        totalRows++;
                        countPotential++;
                    }
                    else
                    {
                        countGood++;
                    }

                    // column counts the rows written for this range; once it passes maxRows, the
                    // remaining records are still tallied but not written.
                    if (column > maxRows)
                    {
                        continue;
                    }

                    column++;

                    // The assessment text is followed by one line per flagged account, separated
                    // by Environment.NewLine, all in the third cell.
                    string fullMessage = msba.Assessment;
                    foreach (string storedMessage in accountList)
                    {
                        fullMessage += Environment.NewLine + storedMessage;
                    }
                    // A single format is passed, so the computer, IP and assessment cells share
                    // the band and severity styling.
                    AddToSheet(ref sheet, ctr++, new string[] { 
                            msba.Computer,
                            msba.Ip, 
                            fullMessage }, errCell);
                    count++;
                }
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3 }, new int[] { 30, 30, 30 });
            // The chart is kept in the static _mbsaChart field and is not placed on this sheet;
            // the slice labels and values share one order: good, potential, severe.
            _mbsaChart = Graphics.AddPieChart3D("MBSA", 
                new string[] {
                        IL8NHelper._getstring(category, "S60", "Good"),
                        IL8NHelper._getstring(category, "S276", "Potential"),
                        IL8NHelper._getstring(category, "S277", "Severe")
                }, 
                new double[] { countGood, countPotential, countRisk });
            book.Sheets.Add(sheet);
        }

        // -----------------------------
        // Endpoint Security and Backup
        // -----------------------------
        public static void AddEndpointSecurityAndBackupSection(Workbook book, AssessmentData data, string[] savedServices, int reportType)
        {
            // The service detection list is built once from savedServices, before any computer is
            // looked up with GetEndpointSoftware.
            data.BuildDetectByServiceList(savedServices);

            foreach (SqlDomain domain in data.domains)
            {
                // Each named domain with at least one computer gets its own sheet; domains without
                // computers are skipped.
                SortedDictionary<string, int> computerList = data.GetSortedComputersForDomainSectionBeforeNoDomainSection(domain.id);
                if (computerList.Count > 0)
                {
                    LogExcelExport(DateTime.Now.ToString() + " start AddEndpointSecurityAndBackupSection domain: " + domain.name);
                    AddEndpointSecurityAndBackup(book, data, domain.name.ToUpper(), computerList, savedServices);
                }
            }

            // Export no domain if any computers
            SortedDictionary<string, int> list = data.GetSortedNoDomainComputers();
            // Computers without a domain go on a final sheet whose name depends on reportType
            // through GetRenameNoDomainToOther.
            if (list.Count > 0)
            {
                LogExcelExport(DateTime.Now.ToString() + " start AddEndpointSecurityAndBackupSection No Domain");
                AddEndpointSecurityAndBackup(book, data, NetworkLargeFullDetail2.GetOtherOrNoDomainString(GetRenameNoDomainToOther(reportType)), list, savedServices);
            }
        }

        /// <summary>
        /// Writes one sheet in which each computer spans as many rows as its longest list of
        /// antivirus, antispyware, firewall or backup products, and never fewer than one row.
        /// </summary>
        public static void AddEndpointSecurityAndBackup(Workbook book, AssessmentData data, string domainName, SortedDictionary<string, int> list, string[] savedServices)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S63", "Security and Backup") + "-" + Utility.GetComputerShortName(domainName));

            int ctr = 1;

            // The 11 columns are: computer name, antivirus name/on/current, antispyware
            // name/on/current, firewall name/on, and backup name/on. Indexes 0, 3, 6 and 8 take
            // thick header formats; these are the name column and the last column of the
            // antivirus, antispyware and firewall groups.
            CellFormat[] cfs = new CellFormat[11];
            for (int i = 0; i < 11; i++) cfs[i] = _formatHeader;
            cfs[0] = _formatHeaderThick;
            cfs[3] = _formatHeaderThick;
            cfs[6] = _formatHeaderThick;
            cfs[8] = _formatHeaderThick;
            AddToSheet(ref sheet, ctr++, new string[] {
                IL8NHelper._getstring(category, "S162", "Computer Name"),
                IL8NHelper._getstring(category, "S390", "Antivirus"), "", "",
                IL8NHelper._getstring(category, "S391", "Antispyware"), "", "",
                IL8NHelper._getstring(category, "S392", "Firewall"), "",
                IL8NHelper._getstring(category, "S393", "Backup"), ""
            }, cfs);

            for (int i = 0; i < 11; i++) cfs[i] = _formatHeaderSub;
            cfs[0] = _formatHeaderSubThick;
            cfs[3] = _formatHeaderSubThick;
            cfs[6] = _formatHeaderSubThick;
            cfs[8] = _formatHeaderSubThick;
            // The second header row holds the sub-labels under each group; its first cell is blank
            // because A1:A2 is merged at the end.
            AddToSheet(ref sheet, ctr++, new string[] {
                "",
                IL8NHelper._getstring(category, "S359", "Name"), 
                IL8NHelper._getstring(category, "S394", "On"),
                IL8NHelper._getstring(category, "S395", "Current"),
      IL8NHelper._getstring(category, "S359", "Name"), 
                IL8NHelper._getstring(category, "S394", "On"),
                IL8NHelper._getstring(category, "S395", "Current"),
      IL8NHelper._getstring(category, "S359", "Name"), 
                IL8NHelper._getstring(category, "S394", "On"),
                IL8NHelper._getstring(category, "S359", "Name"), 
                IL8NHelper._getstring(category, "S394", "On")
            }, cfs);

            // count starts at 1 and goes up once per written computer, so the first computer has
            // count 2 and gets the plain format, while odd counts are shaded.
            int count = 1;
            int maxRows = GetMaxRows(list.Count);
            int totalRowCount = 0;
            foreach (KeyValuePair<string, int> pair in list)
            {
                totalRowCount++;
                if (totalRowCount > maxRows)
                {
                    continue;
                }

                LogExcelExport(DateTime.Now.ToString() + " " + totalRowCount.ToString() + "th computer of " + list.Count.ToString() + " " + pair.Key + " processing EndpointSecurityAndBackup");

                string computerName = pair.Key;
                int computerId = pair.Value;

                List<SecurityCenter> antivirus = new List<SecurityCenter>();
                List<SecurityCenter> antispyware = new List<SecurityCenter>();
                List<SecurityCenter> firewalls = new List<SecurityCenter>();
                List<SecurityCenter> backups = new List<SecurityCenter>();

                // The four lists are filled by reference for this computer id, with savedServices
                // passed along.
                data.GetEndpointSoftware(computerId, ref antivirus, ref antispyware, ref firewalls, ref backups, savedServices);

                Color color = Color.Black;
                Color backgroundcolor = Color.White;
                Color altcolor = Color.Black;

                CellFormat av_format = _formatLeft;
                CellFormat format = _formatCenter;

                // maxCount is the number of rows for this computer; for example, two antivirus
                // products and one firewall give two rows, and four empty lists still give one row
                // so the computer appears.
                int maxCount = Math.Max(antivirus.Count, antispyware.Count);
                maxCount = Math.Max(maxCount, firewalls.Count);
                maxCount = Math.Max(maxCount, backups.Count);
                maxCount = Math.Max(maxCount, 1);

                // maxCount is at least 1 here, so count goes up for every computer that is
                // written.
                if (maxCount > 0)
                    count++;

                string wmiRunS = "";
                // wmiWorks is read as text for this computer; only a case-insensitive "true" makes
                // empty categories show "None", and otherwise they stay blank.
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + computerId.ToString(), ref wmiRunS);

                string message = "";
                if (wmiRunS.ToLower() == "true")
                {
                    message = "None";
                }

                // computerCtr keeps this computer's first row so the later merges can span from it
                // to the last row.
                int computerCtr = ctr;
                for (int i = 0; i < maxCount; i++)
                {
                    string[] secCenterArray = new string[11];
                    CellFormat[] secCenterFormatArray = new CellFormat[11];
                    for (int j = 0; j < secCenterArray.Length; j++)
                    {
                        secCenterArray[j] = "";
                        secCenterFormatArray[j] = _formatLeft;
                    }

                    SecurityCenter av = null;
                    SecurityCenter av2 = null;
                    SecurityCenter fw = null;
                    SecurityCenter so = null;
                    // Indexing past the end of a list shorter than maxCount throws; the empty
                    // catch leaves that entry null, which the code below treats as no product on
                    // this row.
                    try
                    {
                        av = (SecurityCenter)antivirus[i];
                    }
                    catch
                    {
                    }
                    try
                    {
                        av2 = (SecurityCenter)antispyware[i];
                    }
                    catch
                    {
                    }
                    try
                    {
                        fw = (SecurityCenter)firewalls[i];
                    }
                    catch
                    {
                    }
                    try
                    {
                        so = (SecurityCenter)backups[i];
                    }
                    catch
                    {
                    }
                    // Only the first row of a computer shows its name. On the last of several
                    // rows, column A is merged from computerCtr to the current row; for example, a
                    // three-row computer starting at row 5 merges A5:A7.
                    if (i == 0)
                    {
                        secCenterArray[0] = computerName;
                    }
                    else
                    {
                        secCenterArray[0] = "";

                        if (i == (maxCount - 1))
                        {
                            MergedCell mc = new MergedCell("A" + computerCtr + ":A" + ctr);
                            sheet.MergedCells.Add(mc);
                        }
                    }

                    if (count % 2 == 1)
                        secCenterFormatArray[0] = _formatAlt;

                    // With no antivirus entry, the first row shows the message ("None" or blank)
                    // and later rows are blank; on the last row of a multi-row computer, columns B
                    // to D are merged from its first row to its last.
                    if (av == null)
                    {
                        if (i == 0)
                        {
                            secCenterArray[1] = message;
                            secCenterArray[2] = "";
                            secCenterArray[3] = "";
                        }
                        else
                        {
                            secCenterArray[1] = "";
                            secCenterArray[2] = "";
                            secCenterArray[3] = "";

                            if (i == (maxCount - 1))
                            {
                                MergedCell mc = new MergedCell("B" + computerCtr + ":B" + ctr);
                                sheet.MergedCells.Add(mc);
                                mc = new MergedCell("C" + computerCtr + ":C" + ctr);
                                sheet.MergedCells.Add(mc);
                                mc = new MergedCell("D" + computerCtr + ":D" + ctr);
                                sheet.MergedCells.Add(mc);
                            }
                        }
                    }
                    else
                    {
                        secCenterArray[1] = av.Name;
                        secCenterArray[2] = av.IsEnabled;
                        secCenterArray[3] = av.UpToDate;
                    }
                    // A "None" name is shown in red, in the band's alternate or normal variant;
                    // any other name just follows the band.
                    if (secCenterArray[1] == "None")
                    {
                        if (count % 2 == 1)
                            secCenterFormatArray[1] = _formatAltRed;
                        else
                            secCenterFormatArray[1] = _formatLeftRed;
                    }
                    else
                    {
                        if (count % 2 == 1)
                            secCenterFormatArray[1] = _formatAlt;
                    }
                    // SetYesNoNaFormat takes the cell text by ref, so it can rewrite the value as
                    // well as choose the format; the third argument is false for the antivirus and
                    // antispyware "On" columns and true for every other column it formats.
                    secCenterFormatArray[2] = SetYesNoNaFormat(ref secCenterArray[2], count, false);
                    secCenterFormatArray[3] = SetYesNoNaFormat(ref secCenterArray[3], count, true);
                    // Antispyware repeats the antivirus logic in columns E to G.
                    if (av2 == null)
                    {
                        if (i == 0)
                        {
                            secCenterArray[4] = message;
                            secCenterArray[5] = "";
                            secCenterArray[6] = "";
                        }
                        else
                        {
                            secCenterArray[4] = "";
                            secCenterArray[5] = "";
                            secCenterArray[6] = "";

                            if (i == (maxCount - 1))
                            {
                                MergedCell mc = new MergedCell("E" + computerCtr + ":E" + ctr);
                                sheet.MergedCells.Add(mc);
                                mc = new MergedCell("F" + computerCtr + ":F" + ctr);
                                sheet.MergedCells.Add(mc);
                                mc = new MergedCell("G" + computerCtr + ":G" + ctr);
                                sheet.MergedCells.Add(mc);
                            }
                        }
                    }
                    else
                    {
                        secCenterArray[4] = av2.Name;
                        secCenterArray[5] = av2.IsEnabled;
                        secCenterArray[6] = av2.UpToDate;
                    }
                    if (secCenterArray[4] == "None")
                    {
                        if (count % 2 == 1)
                            secCenterFormatArray[4] = _formatAltRed;
                        else
                            secCenterFormatArray[4] = _formatLeftRed;
                    }
                    else
                    {
                        if (count % 2 == 1)
                            secCenterFormatArray[4] = _formatAlt;
                    }
                    secCenterFormatArray[5] = SetYesNoNaFormat(ref secCenterArray[5], count, false);
                    secCenterFormatArray[6] = SetYesNoNaFormat(ref secCenterArray[6], count, true);
                    // Firewall and backup have only name and "On", so each uses two columns: H and
                    // I, then J and K.
                    if (fw == null)
                    {
                        if (i == 0)
                        {
                            secCenterArray[7] = message;
                            secCenterArray[8] = "";
                        }
                        else
                        {
                            secCenterArray[7] = "";
                            secCenterArray[8] = "";

                            if (i == (maxCount - 1))
                            {
                                MergedCell mc = new MergedCell("H" + computerCtr + ":H" + ctr);
                                sheet.MergedCells.Add(mc);
                                mc = new MergedCell("I" + computerCtr + ":I" + ctr);
                                sheet.MergedCells.Add(mc);
                            }
                        }
                    }
                    else
                    {
                        secCenterArray[7] = fw.Name;
                        secCenterArray[8] = fw.IsEnabled;
                    }
                    if (secCenterArray[7] == "None")
                    {
                        if (count % 2 == 1)
                            secCenterFormatArray[7] = _formatAltRed;
                        else
                            secCenterFormatArray[7] = _formatLeftRed;
                    }
                    else
                    {
                        if (count % 2 == 1)
                            secCenterFormatArray[7] = _formatAlt;
                    }
                    secCenterFormatArray[8] = SetYesNoNaFormat(ref secCenterArray[8], count, true);
                    if (so == null)
                    {
                        if (i == 0)
                        {
                            secCenterArray[9] = message;
                            secCenterArray[10] = "";
                        }
                        else
                        {
                            secCenterArray[9] = "";
                            secCenterArray[10] = "";

                            if (i == (maxCount - 1))
                            {
                                MergedCell mc = new MergedCell("J" + computerCtr + ":J" + ctr);
                                sheet.MergedCells.Add(mc);
                                mc = new MergedCell("K" + computerCtr + ":K" + ctr);
                                sheet.MergedCells.Add(mc);
                            }
                        }
                    }
                    else
                    {
                        secCenterArray[9] = so.Name;
                        secCenterArray[10] = so.IsEnabled;
                    }
                    if (secCenterArray[9] == "None")
                    {
                        if (count % 2 == 1)
                            secCenterFormatArray[9] = _formatAltRed;
                        else
                            secCenterFormatArray[9] = _formatLeftRed;
                    }
                    else
                    {
                        if (count % 2 == 1)
                            secCenterFormatArray[9] = _formatAlt;
                    }
                    secCenterFormatArray[10] = SetYesNoNaFormat(ref secCenterArray[10], count, true);
                    // The computer-name cell ends with a thick format in the band's variant, which
                    // replaces the format chosen earlier for index 0.
                    if (count % 2 == 1)
                    {
                        secCenterFormatArray[0] = _formatAltThick;
                    }
                    else
                    {
                        secCenterFormatArray[0] = _formatLeftThick;
                    }
                    // ctr moves on only after the row is written, so during the merge step above
                    // it still points at this computer's last row.
                    AddToSheet(ref sheet, ctr++, secCenterArray, secCenterFormatArray);
                }
            }

            // Header merges: each product group's title spans its sub-columns, and the
            // computer-name header spans both header rows.
            MergedCell mc1 = new MergedCell("B1:D1");
            sheet.MergedCells.Add(mc1);
            MergedCell mc2 = new MergedCell("E1:G1");
            sheet.MergedCells.Add(mc2);
            MergedCell mc3 = new MergedCell("H1:I1");
            sheet.MergedCells.Add(mc3);
            MergedCell mc4 = new MergedCell("J1:K1");
            sheet.MergedCells.Add(mc4);
            MergedCell mc5 = new MergedCell("A1:A2");
            sheet.MergedCells.Add(mc5);

            // Name columns are 30 wide and the on/current columns are 12 wide.
            SetColumnWidths(ref sheet, new int[] {
                1, 2, 3, 4,
                5, 6, 7,
                8, 9,
                10, 11 }, new int[] {
                30, 30, 12, 12,
                30, 12, 12,
                30, 12,
                30, 12 });

            book.Sheets.Add(sheet);
        }


        // -----------------------------
        // Listening Ports
        // -----------------------------

        public static void AddListeningPortsSection(Workbook book, AssessmentData data, int reportType)
        {
            // Scan records arrive grouped by domain key.
            Dictionary<String, List<SqlScanRecord>> domains = data.GetAllListeningPorts();
            IDictionaryEnumerator domainEnumeration = domains.GetEnumerator();

            // Named domains are written first, in dictionary order; keys for other or no domain
            // are skipped here.
            foreach (KeyValuePair<string, List<SqlScanRecord>> pair in domains)
            {
                var domainName = pair.Key;
                if (AssessmentData.IsOtherOrNoDomainKey(domainName))
                    continue;
                ListeningPorts(book, data, domainName.ToUpper(), pair.Value);
            }
            // The "No Domain" group is written last, under the name chosen from reportType.
            if (domains.ContainsKey("No Domain"))
                ListeningPorts(book, data, NetworkLargeFullDetail2.GetOtherOrNoDomainString(GetRenameNoDomainToOther(reportType)), domains["No Domain"]);
        }

        public static void ListeningPorts(Workbook book, AssessmentData data, string domainName, List<SqlScanRecord> list)
        {
            // List.Sort orders the caller's list in place by IP address before anything is
            // written.
            SqlScanRecordComparerByIp ipComparer = new SqlScanRecordComparerByIp();
            list.Sort(ipComparer);
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S59", "Listening Ports") + "-" + Utility.GetComputerShortName(domainName));
            // Holds one flag per tracked port, in the same order as the header labels and the
            // Checkmark calls; a flag is set when any record in the list has that port.
            bool[] portUsed = new bool[18];

            foreach (SqlScanRecord rec in list)
            {
                foreach (string port in rec.listeningPorts)
                {
                    if (port == "21")
                    {
                        portUsed[0] = true;
                    }
                    else if (port == "22")
                    {
                        portUsed[1] = true;
                    }
                    else if (port == "23")
                    {
                        portUsed[2] = true;
                    }
                    else if (port == "25")
                    {
                        portUsed[3] = true;
                    }
                    else if (port == "53")
                    {
                        portUsed[4] = true;
                    }
                    else if (port == "67")
                    {
                        portUsed[5] = true;
                    }
                    else if (port == "80")
                    {
                        portUsed[6] = true;
                    }
                    else if (port == "110")
                    {
                        portUsed[7] = true;
                    }
                    else if (port == "115")
                    {
                        portUsed[8] = true;
                    }
                    else if (port == "143")
                    {
                        portUsed[9] = true;
                    }
                    else if (port == "443")
                    {
                        portUsed[10] = true;
                    }
                    else if (port == "1433")
                    {
                        portUsed[11] = true;
                    }
                    else if (port == "1521")
                    {
                        portUsed[12] = true;
                    }
                    else if (port == "3306")
                    {
                        portUsed[13] = true;
                    }
                    else if (port == "3389")
                    {
                        portUsed[14] = true;
                    }
                    else if (port == "8080")
                    {
                        portUsed[15] = true;
                    }
                    else if (port == "5900")
                    {
                        portUsed[16] = true;
                    }
                    else if (port == "39720")
                    {
                        portUsed[17] = true;
                    }
                }
            }

            int ctr = 1;
            List<string> strs = new List<string>();
            // These are the header labels for port columns 3 through 20. Their order must match
            // portUsed and the Checkmark calls, because each port's column comes from its
            // position.
            strs.Add("FTP\r\n(21/TCP)");
            strs.Add("SSH\r\n(22/TCP)");
            strs.Add("Telnet\r\n(23/TCP)");
            strs.Add("SMTP\r\n(25/TCP)");
            strs.Add("DNS\r\n(53/TCP)");
            strs.Add("DHCP\r\n(67/TCP)");
            strs.Add("HTTP\r\n(80/TCP)");
            strs.Add("POP\r\n(110/TCP)");
            strs.Add("SFTP\r\n(115/TCP)");
            strs.Add("IMAP\r\n(143/TCP)");
            strs.Add("HTTPS\r\n(443/TCP)");
            strs.Add("SQLServer\r\n(1433/TCP)");
            strs.Add("Oracle\r\n(1521/TCP)");
            strs.Add("MySQL\r\n(3306/TCP)");
            strs.Add("RDP\r\n(3389/TCP)");
            strs.Add("HTTP\r\n(8080/TCP)");
            strs.Add("VNC\r\n(5900/TCP)");
            strs.Add("LimeWire\r\n(39720/TCP)");

            // Both header calls write row 1: the first fills columns 1 and 2, and the second
            // writes the 18 port labels starting at column 3. Only then does ctr advance to 2.
            AddToSheet(ref sheet, ctr, new string[] { IL8NHelper._getstring(category, "S154", "IP Address"), IL8NHelper._getstring(category, "S162", "Computer Name"), }, _formatHeader);
            AddToSheet(ref sheet, ctr++, strs.ToArray(), _formatHeaderCenter, 3);

            int maxRows = GetMaxRows(list.Count);
            int totalRowCount = 0;
            foreach (SqlScanRecord rec in list)
            {
                string computerName = "";
                // The computer name is left blank when the hostname equals the IP, and is
                // shortened and upper-cased otherwise.
                if (rec.ip != rec.hostname)
                    computerName = Utility.GetComputerShortName(rec.hostname).ToUpper();
                totalRowCount++;
                if (totalRowCount > maxRows)
                {
                    continue;
                }
                CellFormat format = _formatLeft;
                // Banding here uses the row number itself, so even rows, starting with row 2, are
                // plain and odd rows are shaded.
                if (ctr % 2 == 1)
                    format = _formatAlt;
                // The IP and name are written first; Checkmark then fills one column per port from
                // column 3 in the same row.
                AddToSheet(ref sheet, ctr, new string[] { rec.Ip, computerName }, format);
                int ctr2 = 3;
                // Each call passes whether the record reports that port up; the fourth argument is
                // true only for ports 21, 23, 5900 and 39720.
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("21"), true, 1);
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("22"), false, 1);
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("23"), true, 1);
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("25"), false, 1);
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("53"), false, 1);
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("67"), false, 1);
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("80"), false, 1);
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("110"), false, 1);
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("115"), false, 1);
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("143"), false, 1);
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("443"), false, 1);
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("1433"), false, 1);
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("1521"), false, 1);
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("3306"), false, 1);
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("3389"), false, 1);
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("8080"), false, 1);
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("5900"), true, 1);
                Checkmark(ref sheet, ctr2++, ctr, rec.IsPortUp("39720"), true, 1);
                ctr++;
            }

            SetColumnWidths(ref sheet, 1, 2, 30);
            SetColumnWidths(ref sheet, 3, 20, 15);

            // hide non-seen columns
            for (int i = 0; i < portUsed.Length; i++)
            {
                // Port i sits in column i + 3, so a port that no record has is hidden; for
                // example, if no computer has 3389 (index 14), column 17 is hidden.
                if (!portUsed[i])
                    SetColumnHidden(ref sheet, i + 3, true, 15);
            }

            book.Sheets.Add(sheet);
        }

        // -----------------------------
        // Details
        // -----------------------------

        public static void ComputerDetails(Workbook book, AssessmentData data, IReportStyle reportStyle, int reportType)
        {
            // Each named domain with computers gets its detail sheets from
            // ComputerDetailsForDomain, using the cached lookup.
            foreach (SqlDomain domain in data.domains)
            {
                bool printedWarning = false;
                SortedDictionary<string, Computer> c2 = data.GetSortedComputersDataForDomainWithCache(domain.id);

                bool hasrddata = false;
                if (c2.Count > 0)
                    ComputerDetailsForDomain(book, data, domain.name.ToUpper(), domain.id, c2, reportStyle);
            }

            // Export "No Domain" computers if any
            SortedDictionary<string, Computer> c = data.GetSortedComputersDataForDomain(-1);
            // Domain id -1 holds the computers without a domain; they are written last, under the
            // name picked from reportType.
            if (c.Count > 0)
                ComputerDetailsForDomain(book, data, NetworkLargeFullDetail2.GetOtherOrNoDomainString(GetRenameNoDomainToOther(reportType)), -1, c, reportStyle);
        }
    }
}
