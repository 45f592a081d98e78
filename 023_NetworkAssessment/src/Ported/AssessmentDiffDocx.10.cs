/*
 * Builds two tables for a Word report that compares two assessments and appends each one to the
 * body of the given document. The domain controller table lists the controllers that differ
 * between an old and a new domain snapshot: deleted ones from the old list, then added and changed
 * ones from the new list. If nothing differs, it shows a single "no change" row instead. The
 * discovery tasks table lists a fixed set of tasks and ticks each one from a flag on the
 * assessment model, with one optional row for external vulnerabilities. Both methods follow the
 * same steps: add a header row, set margins and width, make the header repeat, shade it, add the
 * body rows and append the table. They share the class-level `category`, `_defaultFontName` and
 * `_colorHeaderRowColor` values.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Ported
{
    public partial class AssessmentDiffDocx
    {
        /// <summary>
        /// Adds a three-column table (change status, controller name, status) showing how the
        /// domain controllers differ between `oldDomain` and `newDomain`. The rows come from each
        /// controller's `DiffStatus`, which must already be set on both lists, because this method
        /// only reads it. The table always goes into the document, with or without changes.
        /// </summary>
        public static void AddDomainControllersTable(Independentsoft.Office.Word.WordDocument assessmentDoc, Domain oldDomain, Domain newDomain)
        {
            // Creates the table with single-line borders. All rows below are added to this one
            // instance before it is appended at the end.
            var dcTable = new Independentsoft.Office.Word.Tables.Table(Independentsoft.Office.Word.StandardBorderStyle.Single);
            // Gives the relative widths of the three columns, which add up to 100. The same array
            // goes to every `AddRowToTable` call so that each row keeps the same column layout.
            var dcColumnWidths = new int[] { 33, 33, 34 };
            // Adds the header row from localized labels, with the English text as the fallback.
            // The returned row is kept so that it can be marked as a repeating header below.
            var tableHeading = OfficeApiUtil.AddRowToTable(
                dcTable, 
                new[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S58", "Change Status"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S53", "Domain Controller"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S132", "Status") },
                Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                _defaultFontName,
                22,
                false,
                false, dcColumnWidths);

            // Sets 50-point cell margins on both sides and half-page width in percent units, so
            // the table stays narrow and centred in style with the other report tables.
            dcTable.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, 50);
            dcTable.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, 50);
            dcTable.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 50);

            // Shades row 0, the header, right after it is created. The shading is applied again
            // later if the first column is recoloured.
            OfficeApiUtil.SetRowColor(dcTable, 0, _colorHeaderRowColor);
            // Marks the header row to repeat at the top of each page when the table runs over a
            // page break.
            AddTableHeadingRowRepeat(tableHeading);

            // Set to true as soon as any controller row is written. It chooses between the "no
            // change" row and the yellow highlighting at the end.
            var changed = false;

            // Deleted controllers exist only in the old snapshot, so they are found by walking
            // `oldDomain.Controllers`. Only entries whose `DiffStatus` is `Deleted` produce a row,
            // and they keep the order of the old list.
            for (var i = 0; i < oldDomain.Controllers.Count; i++) //handle deletions of Domain Controllers in the list
            {
                var dc = oldDomain.Controllers[i];
                if (dc.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    // Status text is shown in red only when it equals the exact lowercase string
                    // "offline". Any other value, including a different case or null, is shown in
                    // black.
                    var dcStatusColor = dc.Status == "offline" ? new Independentsoft.Office.Word.Color("Red") : new Independentsoft.Office.Word.Color("Black");
                    // The first cell shows the enum name of `DiffStatus` (for example `Deleted`)
                    // as it is, not a localized label.
                    var diffPara = OfficeApiUtil.CreateParagraph(dc.DiffStatus.ToString() ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                    var dcNamePara = OfficeApiUtil.CreateParagraph(dc.Name ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                    // Only the status paragraph gets the colour computed above. The name and
                    // change-status cells use the default colour.
                    var dcStatPara = OfficeApiUtil.CreateParagraph(dc.Status ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, dcStatusColor);
                    // Cell alignment is left for the change-status column and centred for the
                    // other two. This is separate from the left alignment given to the paragraphs
                    // inside the cells.
                    OfficeApiUtil.AddRowToTable(dcTable, new [] { diffPara, dcNamePara, dcStatPara }, new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center,  }, _defaultFontName, 22, false, false, dcColumnWidths);

                    changed = true;
                }
            }

            // Walks `newDomain.Controllers` for `Added` and `Changed` entries. Any other status in
            // the new list, such as unchanged, produces no row. Deleted rows therefore always come
            // before added and changed rows in the table.
            for (var i = 0; i < newDomain.Controllers.Count; i++) //handle added or modified Domain Controller in the list
            {
                var dc = newDomain.Controllers[i];
                // An added controller gets one row built the same way as a deleted one, with its
                // own name, status and status colour.
                if (dc.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    var dcStatusColor = dc.Status == "offline" ? new Independentsoft.Office.Word.Color("Red") : new Independentsoft.Office.Word.Color("Black");
                    var diffPara = OfficeApiUtil.CreateParagraph(dc.DiffStatus.ToString() ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                    var dcNamePara = OfficeApiUtil.CreateParagraph(dc.Name ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                    var dcStatPara = OfficeApiUtil.CreateParagraph(dc.Status ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, dcStatusColor);
                    OfficeApiUtil.AddRowToTable(dcTable, new[] { diffPara, dcNamePara, dcStatPara }, new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center }, _defaultFontName, 22, false, false, dcColumnWidths);

                    changed = true;
                }
                else if (dc.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // Looks up the matching controller in the old list using the element type's
                    // equality. If no match is found (index -1), `oldDc` falls back to `dc`, so
                    // the "Changed-Old" row then repeats the new name and status.
                    var oldIndex = oldDomain.Controllers.IndexOf(dc);
                    var oldDc = oldIndex >= 0 ? oldDomain.Controllers[oldIndex] : dc;
                    // The two colours are worked out separately so that, for example, a controller
                    // that went from "online" to "offline" shows black on the old row and red on
                    // the new row.
                    var newDcStatusColor = dc.Status == "offline" ? new Independentsoft.Office.Word.Color("Red") : new Independentsoft.Office.Word.Color("Black");
                    var oldDcStatusColor = oldDc.Status == "offline" ? new Independentsoft.Office.Word.Color("Red") : new Independentsoft.Office.Word.Color("Black");
                    // A changed controller produces two rows: first the new values under the
                    // localized "Changed-New" label, then the old values under "Changed-Old".
                    // Unlike the added and deleted rows, these labels are localized rather than
                    // taken from the enum name.
                    var newDiffPara = OfficeApiUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S49", "Changed-New"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                    var newDcNamePara = OfficeApiUtil.CreateParagraph(dc.Name ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                    var newDcStatPara = OfficeApiUtil.CreateParagraph(dc.Status ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, newDcStatusColor);
                    OfficeApiUtil.AddRowToTable(dcTable, new[] { newDiffPara, newDcNamePara, newDcStatPara }, new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center }, _defaultFontName, 22, false, false, dcColumnWidths);
                    var oldDiffPara = OfficeApiUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S50", "Changed-Old"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                    var oldDcNamePara = OfficeApiUtil.CreateParagraph(oldDc.Name ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                    var oldDcStatPara = OfficeApiUtil.CreateParagraph(oldDc.Status ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, oldDcStatusColor);
                    OfficeApiUtil.AddRowToTable(dcTable, new[] { oldDiffPara, oldDcNamePara, oldDcStatPara }, new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center }, _defaultFontName, 22, false, false, dcColumnWidths);

                    changed = true;
                }
            }

            // With no deleted, added or changed controllers, the table keeps only its header plus
            // the row added by `AddNoChangeRow`, spread over the 3 columns.
            if (!changed)
            {
                AddNoChangeRow(dcTable, 3);
            }
            else
            {
                // Highlights the change-status column in yellow. This also recolours the header
                // cell in column 0, so the header row is shaded again on the next line to restore
                // its colour. Swapping these two calls would leave the first header cell yellow.
                OfficeApiUtil.SetColumnColor(dcTable, 0, Color.Yellow);
                OfficeApiUtil.SetRowColor(dcTable, 0, _colorHeaderRowColor);
            }

            // Appends the finished table to the document body. Rows added to `dcTable` after this
            // point are not covered by this method.
            assessmentDoc.Body.Add(dcTable);
        }

        /// <summary>
        /// Adds a table of discovery tasks, each with a tick cell, a name and a description. Each
        /// tick depends on an option flag on `networkAssessment`. `vulnData` only decides whether
        /// the extra vulnerability row appears. Rows are added in a fixed order that does not
        /// depend on the data.
        /// </summary>
        public static void AddDiscoveryTasksTable(Independentsoft.Office.Word.WordDocument assessmentDoc, NetworkAssessmentModel networkAssessment, VulnerabilityScan vulnData)
        {
            var table = new Independentsoft.Office.Word.Tables.Table(Independentsoft.Office.Word.StandardBorderStyle.Single);
            // The narrow 5-unit first column holds the tick marker. The rest is split 35/60
            // between the task name and its description.
            var columnWidths = new[] { 5, 35, 60 };
            // The header over the tick column is an empty string, so only "Task" and "Description"
            // are labelled.
            var tableHeading = OfficeApiUtil.AddRowToTable(table, new[] { "", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S133", "Task"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S134", "Description") }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, columnWidths);

            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, 50);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, 50);
            // This table is 80 percent wide, wider than the controller table, to fit the long
            // descriptions.
            table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 80);

            // The repeating header is set before the shading here, the reverse of the controller
            // table. Both calls act on the header alone, so the order makes no visible difference.
            AddTableHeadingRowRepeat(tableHeading);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

            // The first eight task rows, from domain controllers through major applications, all
            // take their tick from `DcOption`. If that flag is false, all eight show an empty
            // first cell. The marker text "!!checkmark-True!!" is placed in the cell as plain
            // text. Body rows use size 20, one step below the 22 used for the header.
            OfficeApiUtil.AddRowToTable(
                table, 
                new[] { networkAssessment.DcOption ? "!!checkmark-True!!" : "", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S135", "Detect Domain Controllers"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S136", "Identifies Domain Controllers and Online status") },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                _defaultFontName,
                20,
                false,
                false, columnWidths);
            OfficeApiUtil.AddRowToTable(
                table, 
                new[] { networkAssessment.DcOption ? "!!checkmark-True!!" : "", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S137", "FSMO Role Analysis"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S138", "Enumerates FSMO roles at the site") },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                _defaultFontName,
                20,
                false,
                false, columnWidths);
            OfficeApiUtil.AddRowToTable(
                table, 
                new[] { networkAssessment.DcOption ? "!!checkmark-True!!" : "", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S139", "Enumerate Organization Units and Security Groups"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S140", "Lists the Organizational units and Security Groups with members") },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                _defaultFontName,
                20,
                false,
                false, columnWidths);
            OfficeApiUtil.AddRowToTable(
                table, 
                new[] { networkAssessment.DcOption ? "!!checkmark-True!!" : "", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S141", "User Analysis"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S142", "List of users in AD, status, and last login/use, which helps identify potential security risks") },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                _defaultFontName,
                20,
                false,
                false, columnWidths);
            OfficeApiUtil.AddRowToTable(
                table, 
                new[] { networkAssessment.DcOption ? "!!checkmark-True!!" : "", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S143", "Detect Local Mail Servers"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S144", "Mail server(s) found on the network") },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                _defaultFontName,
                20,
                false,
                false, columnWidths);
            OfficeApiUtil.AddRowToTable(
                table, 
                new[] { networkAssessment.DcOption ? "!!checkmark-True!!" : "", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S145", "Detect Time Servers"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S146", "Time server(s) found on the network") },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                _defaultFontName,
                20,
                false,
                false, columnWidths);
            OfficeApiUtil.AddRowToTable(
                table, 
                new[] { networkAssessment.DcOption ? "!!checkmark-True!!" : "", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S147", "Discover Network Shares"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S148", "Comprehensive list of Network Shares by Server") },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                _defaultFontName,
                20,
                false,
                false, columnWidths);
            OfficeApiUtil.AddRowToTable(
                table, 
                new[] { networkAssessment.DcOption ? "!!checkmark-True!!" : "", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S149", "Detect Major Applications"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S150", "Major apps / versions and count of installations") },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                _defaultFontName,
                20,
                false,
                false, columnWidths);
            // Web server discovery takes its tick from `NetworkOption`. The same flag also
            // controls the non-AD device discovery row and the internet access and speed test row
            // further down.
            OfficeApiUtil.AddRowToTable(
                table, 
                new[] { networkAssessment.NetworkOption ? "!!checkmark-True!!" : "", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S151", "Web Server Discovery and Identification"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S152", "List of web servers and type") },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                _defaultFontName,
                20,
                false,
                false, columnWidths);
            // The system event log row is ticked unconditionally. It is the only fixed row that
            // does not depend on an option flag.
            OfficeApiUtil.AddRowToTable(
                table, 
                new[] { "!!checkmark-True!!", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S153", "System by System Event Log Analysis"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S154", "Last 5 System and App Event Log errors for servers") },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                _defaultFontName,
                20,
                false,
                false, columnWidths);
            // The detailed domain controller event log row is controlled by its own
            // `EventlogOption` flag rather than by `DcOption`.
            OfficeApiUtil.AddRowToTable(
                table, 
                new[] { networkAssessment.EventlogOption ? "!!checkmark-True!!" : "", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S155", "Detailed Domain Controller Event Log Analysis"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S156", "List of event log entries from the past 24 hours for the Directory Service, DNS Server and File Replication Service event logs") },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                _defaultFontName,
                20,
                false,
                false, columnWidths);
            OfficeApiUtil.AddRowToTable(
                table, 
                new[] { networkAssessment.NetworkOption ? "!!checkmark-True!!" : "", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S157", "Network Discovery for Non-A/D Devices"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S158", "List of Non-Active Directory devices responding to network requests") },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                _defaultFontName,
                20,
                false,
                false, columnWidths);
            // The SQL, WHOIS, password strength and missing updates rows each read their own flag:
            // `SqlOption`, `WhoisOption`, `MbsaOption` and `MbsaUpdatesOption`.
            OfficeApiUtil.AddRowToTable(
                table, 
                new[] { networkAssessment.SqlOption ? "!!checkmark-True!!" : "", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S159", "SQL Server Analysis"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S160", "List of SQL Servers and associated database(s)") },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                _defaultFontName,
                20,
                false,
                false, columnWidths);
            OfficeApiUtil.AddRowToTable(
                table, 
                new[] { networkAssessment.WhoisOption ? "!!checkmark-True!!" : "", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S161", "Internet Domain Analysis"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S162", "\"WHOIS\" check for company domain(s)") },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                _defaultFontName,
                20,
                false,
                false, columnWidths);
            OfficeApiUtil.AddRowToTable(
                table, 
                new[] { networkAssessment.MbsaOption ? "!!checkmark-True!!" : "", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S163", "Password Strength Analysis"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S164", "Identifies computers with weak passwords that may pose a security risk") },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                _defaultFontName,
                20,
                false,
                false, columnWidths);
            OfficeApiUtil.AddRowToTable(
                table, 
                new[] { networkAssessment.MbsaUpdatesOption ? "!!checkmark-True!!" : "", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S165", "Missing Security Updates"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S166", "Identifies computers missing security updates") },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                _defaultFontName,
                20,
                false,
                false, columnWidths);
            OfficeApiUtil.AddRowToTable(
                table, 
                new[] { networkAssessment.NetworkOption ? "!!checkmark-True!!" : "", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S167", "Internet Access and Speed Test"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S168", "Test of internet access and performance") },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                _defaultFontName,
                20,
                false,
                false, columnWidths);
            // The external vulnerability row is added only when scan data exists and has at least
            // one host. The null check runs first, so a missing scan skips the row instead of
            // reading `HostList`. When the row is added, it is always ticked and is the last row.
            if (vulnData != null && vulnData.HostList.Count > 0)
            {
                OfficeApiUtil.AddRowToTable(
                    table, 
                    new[] { "!!checkmark-True!!", global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S29", "External Security Vulnerabilities"), global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S169", "List of Security Holes and Warnings from External Vulnerability Scan") },
                    new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Center },
                    _defaultFontName,
                    20,
                    false,
                    false, columnWidths);
            }

            // Appends the finished task table to the document body after all rows have been added.
            assessmentDoc.Body.Add(table);
        }
    }
}
