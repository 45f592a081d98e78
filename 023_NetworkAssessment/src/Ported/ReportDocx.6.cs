/*
 * Builds the discovery-tasks table of the assessment report and appends it to the Word document
 * body. A header row comes first and is styled as a repeating, colored heading. Each task row then
 * follows in a fixed order. A task's first cell gets the checkmark marker when its gating flag on
 * the assessment model is true, and stays empty otherwise. Task names and descriptions come from
 * IL8NHelper lookups, with English fallback text. The last row is checked only when vulnerability
 * data or OpenVAS scans are present.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Ported
{
    public partial class ReportDocx
    {
        #region DocumentTools
        /// <summary>
        /// Appends exactly one table to the body and returns nothing. The option flags on
        /// networkAssessment decide which rows are checked, and vulnData or scans decide only the
        /// final row; every other row is emitted whatever its flag.
        /// </summary>
        public static void AddDiscoveryTasksTable(WordDocument assessmentDoc, NetworkAssessmentModel networkAssessment, VulnerabilityScan vulnData, OpenVas5Scan[] scans)
        {
            // Rows are added in the order they appear here, so the printed order of tasks is the
            // order of the calls below.
            Table ftable = new Table(StandardBorderStyle.TableGrid);
            // Shared widths for the checkmark, task and description columns. The entries add up to
            // 100, and the same array is passed for every row so all rows keep the same column
            // layout.
            int[] colwidth = new int[] { 5, 35, 60 };

            // The returned row is kept because it is later marked as the repeating heading. The
            // header passes one alignment for all cells, while body rows pass a per-cell array. It
            // also uses size 22, where every body row uses 20.
            Row row = global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable,
                    new string[] { "",
                IL8N.IL8NHelper._getstring(category, "S98", "Task"),
                IL8N.IL8NHelper._getstring(category, "S100", "Description") },
                    HorizontalAlignmentType.Center,
                    _defaultFontName,
                    22, false, false, colwidth, ShadingPattern.Clear);

            // Left and right cell padding are set to the same Dxa value so text sits evenly inside
            // each cell.
            ftable.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            ftable.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
            // Table width is given as 100 in the Autofit unit rather than a fixed measure.
            ftable.Width = new Width(TableWidthUnit.Autofit, 100);

            // Marks the first row as a heading row so it can repeat when the table runs across
            // pages.
            AddTableHeadingRowRepeat(row);
            // Index 0 is the header only because it was the first row added; inserting a row
            // before it would color that row instead.
            global::NetworkAssessment.OfficeApiUtil.SetRowColor(ftable, 0, _colorHeaderRowColor);

            // The first cell holds the checkmark marker string or an empty string. Alignment is
            // left for that cell and centered for the two text cells, a pattern every body row
            // repeats.
            global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { networkAssessment.DcOption ? "!!checkmark-True!!" : "",
            IL8N.IL8NHelper._getstring(category, "S210", "Detect Domain Controllers"),
            IL8N.IL8NHelper._getstring(category, "S211", "Identifies Domain Controllers and Online status") },
            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
            _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);


            // This row and the six after it are all gated by DcOption, like the row above. With
            // DcOption false, all eight domain-related rows still appear, just without the
            // checkmark.
            global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { networkAssessment.DcOption ? "!!checkmark-True!!" : "",
            IL8N.IL8NHelper._getstring(category, "S212", "FSMO Role Analysis"),
            IL8N.IL8NHelper._getstring(category, "S213", "Enumerates FSMO roles at the site")},
            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
            _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);

            // Gated by DcOption, like the rows above.
            global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { networkAssessment.DcOption ? "!!checkmark-True!!" : "",
            IL8N.IL8NHelper._getstring(category, "S214", "Enumerate Organization Units and Security Groups"),
            IL8N.IL8NHelper._getstring(category, "S215", "Lists the Organizational units and Security Groups with members") },
            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
            _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);

            // The description key S18 is out of the S2xx sequence the neighbouring rows use, so
            // renumbering keys must treat it separately.
            global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { networkAssessment.DcOption ? "!!checkmark-True!!" : "",
            IL8N.IL8NHelper._getstring(category, "S216", "User Analysis"),
            IL8N.IL8NHelper._getstring(category, "S18", "List of users in AD, status, and last login/use, which helps identify potential security risks") },
            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
            _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);

            // Mail-server detection is gated by DcOption, not by NetworkOption.
            global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { networkAssessment.DcOption ? "!!checkmark-True!!" : "",
            IL8N.IL8NHelper._getstring(category, "S218", "Detect Local Mail Servers"),
            IL8N.IL8NHelper._getstring(category, "S219", "Mail server(s) found on the network") },
            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
            _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);

            // Time-server detection is also gated by DcOption.
            global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { networkAssessment.DcOption ? "!!checkmark-True!!" : "",
            IL8N.IL8NHelper._getstring(category, "S220", "Detect Time Servers"),
            IL8N.IL8NHelper._getstring(category, "S221", "Time server(s) found on the network") },
            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
            _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);

            // Network share discovery is gated by DcOption.
            global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { networkAssessment.DcOption ? "!!checkmark-True!!" : "",
            IL8N.IL8NHelper._getstring(category, "S222", "Discover Network Shares"),
            IL8N.IL8NHelper._getstring(category, "S223", "Comprehensive list of Network Shares by Server") },
            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
            _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);

            // Application detection is the last of the eight DcOption rows.
            global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { networkAssessment.DcOption ? "!!checkmark-True!!" : "",
            IL8N.IL8NHelper._getstring(category, "S224", "Detect Major Applications"),
            IL8N.IL8NHelper._getstring(category, "S225", "Major apps / versions and count of installations") },
            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
            _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);

            // NetworkOption gates this row, the non-A/D device row and the internet speed row.
            global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { networkAssessment.NetworkOption ? "!!checkmark-True!!" : "",
            IL8N.IL8NHelper._getstring(category, "S226", "Web Server Discovery and Identification"),
            IL8N.IL8NHelper._getstring(category, "S227", "List of web servers and type") },
            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
            _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);

            // Uses the marker unconditionally, so this event log task is checked in every report
            // regardless of any option.
            global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { "!!checkmark-True!!",
            IL8N.IL8NHelper._getstring(category, "S228", "System by System Event Log Analysis"),
            IL8N.IL8NHelper._getstring(category, "S229", "Last 5 System and App Event Log errors for servers") },
            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
            _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);

            // EventlogOption gates only this domain-controller event log row; the system-by-system
            // row above ignores it.
            global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { networkAssessment.EventlogOption ? "!!checkmark-True!!" : "",
            IL8N.IL8NHelper._getstring(category, "S230", "Detailed Domain Controller Event Log Analysis"),
            IL8N.IL8NHelper._getstring(category, "S231", "List of event log entries from the past 24 hours for the Directory Service, DNS Server and File Replication Service event logs") },
            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
            _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);

            // Gated by NetworkOption, like the web server row.
            global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { networkAssessment.NetworkOption ? "!!checkmark-True!!" : "",
            IL8N.IL8NHelper._getstring(category, "S232", "Network Discovery for Non-A/D Devices"),
            IL8N.IL8NHelper._getstring(category, "S233", "List of Non-Active Directory devices responding to network requests") },
            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
            _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);

            // SqlOption gates only the SQL Server row.
            global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { networkAssessment.SqlOption ? "!!checkmark-True!!" : "",
            IL8N.IL8NHelper._getstring(category, "S234", "SQL Server Analysis"),
            IL8N.IL8NHelper._getstring(category, "S235", "List of SQL Servers and associated database(s)") },
            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
            _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);

            // The escaped quotes keep literal quotation marks around WHOIS in the fallback text.
            global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { networkAssessment.WhoisOption ? "!!checkmark-True!!" : "",
            IL8N.IL8NHelper._getstring(category, "S236", "Internet Domain Analysis"),
            IL8N.IL8NHelper._getstring(category, "S237", "\"WHOIS\" check for company domain(s)") },
            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
            _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);

            // MbsaOption gates the password row, while the updates row below has its own
            // MbsaUpdatesOption, so either can be checked without the other.
            global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { networkAssessment.MbsaOption ? "!!checkmark-True!!" : "",
            IL8N.IL8NHelper._getstring(category, "S238", "Password Strength Analysis"),
            IL8N.IL8NHelper._getstring(category, "S239", "Identifies computers with weak passwords that may pose a security risk") },
            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
            _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);

            // Gated by MbsaUpdatesOption.
            global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { networkAssessment.MbsaUpdatesOption ? "!!checkmark-True!!" : "",
            IL8N.IL8NHelper._getstring(category, "S240", "Missing Security Updates"),
            IL8N.IL8NHelper._getstring(category, "S241", "Identifies computers missing security updates") },
            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
            _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);

            // Gated by NetworkOption; it is the last row driven by a model flag.
            global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { networkAssessment.NetworkOption ? "!!checkmark-True!!" : "",
            IL8N.IL8NHelper._getstring(category, "S242", "Internet Access and Speed Test"),
            IL8N.IL8NHelper._getstring(category, "S243", "Test of internet access and performance") },
            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
            _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);

            // The vulnerability row is checked when vulnData has at least one host, or else when
            // scans is non-empty. The null check short-circuits, so HostList is read only on a
            // non-null vulnData. For example, a non-null vulnData with zero hosts and a scans
            // array of two entries falls through to the second branch and is checked.
            if (vulnData != null && vulnData.HostList.Count > 0)
            {
                // Same content as the scans branch; only the condition that leads here differs.
                global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { "!!checkmark-True!!",
                IL8N.IL8NHelper._getstring(category, "S67", "External Security Vulnerabilities"),
                IL8N.IL8NHelper._getstring(category, "S20", "List of Security Holes and Warnings from External Vulnerability Scan") },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);
            }
            else if (scans != null && scans.Length > 0)
            {
                // Reached only when vulnData is null or has no hosts.
                global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { "!!checkmark-True!!",
                IL8N.IL8NHelper._getstring(category, "S67", "External Security Vulnerabilities"),
                IL8N.IL8NHelper._getstring(category, "S20", "List of Security Holes and Warnings from External Vulnerability Scan") },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);
            }
            else
            {
                // Reached when vulnData is null or empty and scans is null or empty, for example
                // both arguments null. The row is still written, with an empty first cell, so the
                // table always lists this task.
                global::NetworkAssessment.OfficeApiUtil.AddRowToTable(ftable, new string[] { "",
                IL8N.IL8NHelper._getstring(category, "S67", "External Security Vulnerabilities"),
                IL8N.IL8NHelper._getstring(category, "S20", "List of Security Holes and Warnings from External Vulnerability Scan") },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                _defaultFontName, 20, false, false, colwidth, ShadingPattern.Clear);
            }


            // The table is added last, after all rows exist, and lands after whatever the document
            // body already holds at the time of the call.
            assessmentDoc.Body.Add(ftable);
        }
        #endregion
    }
}
