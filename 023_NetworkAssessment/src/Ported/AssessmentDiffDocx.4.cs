/*
 * Builds the comparison tables of a network assessment report in a Word document. Each method
 * takes a current and a previous scan, picks out what differs, and appends one bordered table to
 * the document body. Every method follows the same sequence: build the localized heading row, set
 * cell margins, pass the heading row to AddTableHeadingRowRepeat, and collect rows. At the end it
 * either adds a single no-change row, or shades the first column yellow and recolors the heading.
 * Change detection relies on the DiffStatus already stored on groups, members and scan records,
 * except in the application table, which counts name and version pairs itself. Shared settings
 * such as _defaultFontName, _colorHeaderRowColor and category come from the rest of the partial
 * class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Ported {
    public partial class AssessmentDiffDocx {
        /// <summary>
        /// Adds a table of the new domain's security groups that changed themselves or gained added
        /// or changed members, splitting each group's members into enabled and disabled lists. A
        /// member's enabled state is looked up by display name through GetDomainUser in the new
        /// domain, and a member with no match counts as enabled. Example: a group with status
        /// Changed and one added member whose domain user reads Disabled gets the status text
        /// "Changed, User Added", the count line "1 Total: 0 Enabled, 1 Disabled", and only a
        /// Disabled paragraph in the members cell.
        /// </summary>
        public static void AddSecurityGroupsTable(WordDocument assessmentDoc, Domain newDomain, Domain oldDomain) {
            var table = new Table(StandardBorderStyle.BorderAllGrid);

            // The three per-column widths for status, group and members add up to 100.
            int[] columnWidths = { 25, 30, 45};
            // AddRowToTable both appends the heading row and returns it, so the same row can be
            // handed to AddTableHeadingRowRepeat and colored as row 0.
            var row = OfficeApiUtil.AddRowToTable(table, new string[] {
                    IL8NHelper._getstring(AssessmentDiffDocx.category, @"S58", @"Change Status"),
                    IL8NHelper._getstring(AssessmentDiffDocx.category, @"S65", @"Group"),
                    IL8NHelper._getstring(AssessmentDiffDocx.category, @"S66", @"Members"),
                },
                HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, columnWidths
            );
            // Margins are in twips (twentieths of a point), so 50 leaves a small gap between the
            // text and each side border.
            table.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            AddTableHeadingRowRepeat(row);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

            // Stays false unless at least one group row is written; it decides between the
            // no-change row and the color pass at the end.
            var hadResults = false;
            for (int i = 0; i < newDomain.Groups.Count; i++) {
                var group = newDomain.Groups[i];

                // Enabled and disabled members are kept in separate lists so each can be shown as
                // its own labeled paragraph. Each entry reads like "UserA (Added) " and entries
                // are joined with ", ".
                var groupMemberList = new System.Text.StringBuilder();
                var disabledGroupMemberList = new System.Text.StringBuilder();
                var enabledCount = 0;
                var disabledCount = 0;
                var userChanged = false;
                var userAdded = false;
                // One pass over the members sets the two flags that decide whether the group is
                // reported, and also fills the counts and lists shown in its row.
                foreach (User user in group.Members) {
                    if (user.DiffStatus == Diffable.DiffStatusOptions.Added) {
                        userAdded = true;
                    }
                    if (user.DiffStatus == Diffable.DiffStatusOptions.Changed) {
                        userChanged = true;
                    }
                    // A lookup miss, or any Enabled value other than "disabled" compared in lower
                    // case, puts the member in the enabled list.
                    User domainUser = GetDomainUser(newDomain, user.DisplayName);
                    if (domainUser == null || domainUser.Enabled.ToLower() != "disabled") {
                        enabledCount++;
                        // The separator goes before every entry except the first.
                        if (groupMemberList.Length > 0) {
                            groupMemberList.Append(", ");
                        }
                        groupMemberList.Append(user.DisplayName + " (" + user.DiffStatus.ToString() + ") ");
                    } else {
                        disabledCount++;
                        if (disabledGroupMemberList.Length > 0) {
                            disabledGroupMemberList.Append(", ");
                        }
                        disabledGroupMemberList.Append(user.DisplayName + " (" + user.DiffStatus.ToString() + ") ");
                    }
                }

                // A group gets a row only if its own status is not Unchanged or at least one member
                // was added or changed. Members whose status is Deleted or Unchanged do not cause a
                // row by themselves.
                if (userAdded || userChanged || group.DiffStatus != Diffable.DiffStatusOptions.Unchanged) {
                    // The row is built cell by cell here, not through AddRowToTable, because its
                    // cells hold several paragraphs and paragraphs made of separate runs.
                    row = new Row();

                    var diffStatus = new Cell();
                    var diffStatusString = "";
                    // An Unchanged group adds no status word of its own; its row then exists only
                    // because of the member flags.
                    if (group.DiffStatus != Diffable.DiffStatusOptions.Unchanged) {
                        diffStatusString = group.DiffStatus.ToString();
                    }

                    // Member flags are appended after the group status with ", " so that both
                    // facts show in the one status cell.
                    if (userAdded) {
                        diffStatusString = diffStatusString + ", " + IL8NHelper._getstring(AssessmentDiffDocx.category, @"S67", @"User Added");
                    }
                    if (userChanged) {
                        diffStatusString = diffStatusString + ", " + IL8NHelper._getstring(AssessmentDiffDocx.category, @"S68", @"User Changed");
                    }

                    diffStatus.Add(OfficeApiUtil.CreateParagraph(diffStatusString, HorizontalAlignmentType.Left, _defaultFontName, 20));
                    var cellGroup = new Cell();
                    cellGroup.Add(OfficeApiUtil.CreateParagraph(group.Name, HorizontalAlignmentType.Left, _defaultFontName, 20));
                    // The second line shows where the group sits as domain/OU/group, using the new
                    // domain's name.
                    cellGroup.Add(OfficeApiUtil.CreateParagraph("(" + newDomain.Name + "/" + group.Ou + "/" + group.Name + ")", HorizontalAlignmentType.Left, _defaultFontName, 20));
                    // The count line appears only for groups with members. Total is the member
                    // count, which equals enabled plus disabled because every member lands in
                    // exactly one of the two lists.
                    if (group.Members.Count > 0) {
                        string actualCountsString = group.Members.Count.ToString() + " " + IL8NHelper._getstring(AssessmentDiffDocx.category, @"S69", @"Total") + @": " + enabledCount.ToString() + " " + IL8NHelper._getstring(AssessmentDiffDocx.category, @"S46", @"Enabled") + @", " + disabledCount.ToString() + " " + IL8NHelper._getstring(AssessmentDiffDocx.category, @"S70", @"Disabled");
                        cellGroup.Add(OfficeApiUtil.CreateParagraph(actualCountsString, HorizontalAlignmentType.Left, _defaultFontName, 20));
                    }

                    var cellUser = new Cell();
                    // A group with no members still gets one empty paragraph, so the members cell
                    // is not left without content.
                    if (disabledGroupMemberList.Length == 0 && groupMemberList.Length == 0) {
                        cellUser.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, 20));
                    }
                    else {
                        if (groupMemberList.Length > 0) {
                            // Prefixing ": " makes the label run and the list run read together as
                            // "Enabled: UserA (Added) , UserB (Unchanged) ".
                            groupMemberList.Insert(0, ": ");
                            var part1 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(AssessmentDiffDocx.category, @"S46", @"Enabled"), _defaultFontName, 20, true);
                            var part2 = OfficeApiUtil.CreateRun(groupMemberList.ToString(), _defaultFontName, 20);
                            var givenname = new Paragraph();
                            givenname.Add(part1);
                            givenname.Add(part2);
                            cellUser.Add(givenname);
                        }
                        // Disabled members get their own paragraph after the enabled one, built
                        // the same way with the Disabled label.
                        if (disabledGroupMemberList.Length > 0) {
                            disabledGroupMemberList.Insert(0, ": ");
                            var part1 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(AssessmentDiffDocx.category, @"S70", @"Disabled"), _defaultFontName, 20, true);
                            var part2 = OfficeApiUtil.CreateRun(disabledGroupMemberList.ToString(), _defaultFontName, 20);
                            var givenname = new Paragraph();
                            givenname.Add(part1);
                            givenname.Add(part2);
                            cellUser.Add(givenname);
                        }
                    }
                    // Cells are added in heading order: status, group, members.
                    row.Add(diffStatus);
                    row.Add(cellGroup);
                    row.Add(cellUser);
                    
                    table.Add(row);
                    hadResults = true;
                }
            }

            if (!hadResults) {
                // AddNoChangeRow is given the table's column count of three.
                AddNoChangeRow(table, 3);
            } else {
                OfficeApiUtil.SetColumnColor(table, 0, System.Drawing.Color.Yellow);
                // Row 0 is recolored after the column shading so that the heading keeps its header
                // color.
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }

            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Adds a table of application name and version pairs whose number of installations differs
        /// between the previous and current domain. The counts come from two dictionaries keyed
        /// "Name|Version", each filled by the same tally loop over one domain's computers. Example:
        /// if "Viewer|2.1" is on 3 current computers and 1 previous computer, the row reads Viewer,
        /// 2.1, 1, 3, 2.
        /// </summary>
        public static void AddApplicationsTable(WordDocument assessmentDoc, Domain newDomain, Domain oldDomain) {
            // The Table
            var table = new Table(StandardBorderStyle.BorderAllGrid);

            // Create heading row
            int[] columnWidths = { 50, 20, 10, 10, 10 };
            var row = OfficeApiUtil.AddRowToTable(table, new string[] {
                    IL8NHelper._getstring(AssessmentDiffDocx.category, @"S71", @"Application Name"),
                    IL8NHelper._getstring(AssessmentDiffDocx.category, @"S72", @"Version"),
                    "# " + IL8NHelper._getstring(AssessmentDiffDocx.category, @"S73", @"Computers (Previous)"),
                    "# " + IL8NHelper._getstring(AssessmentDiffDocx.category, @"S74", @"Computers   (Current)"),
                    IL8NHelper._getstring(AssessmentDiffDocx.category, @"S75", @"Change"),
                },
                HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, columnWidths
            );
            table.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            AddTableHeadingRowRepeat(row);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            // A width of 100 in Percent units makes the table span the full text width.
            table.Width = new Width(TableWidthUnit.Percent, 100);

            var hadResults = false;

            //Find changes
            Dictionary<string, int> currentApps = new Dictionary<string, int>();
            // Each dictionary maps "Name|Version" to the number of application entries carrying
            // that pair. That is one per computer, unless a computer lists the same pair more than
            // once.
            Dictionary<string, int> oldApps = new Dictionary<string, int>();
            foreach (Computer newComputer in newDomain.Computers) {
                foreach (Application newApplication in newComputer.Applications) {
                    string key = newApplication.Name + "|" + newApplication.Version;
                    // The first sighting of a key seeds it with 0 so that the increment below can
                    // read it.
                    if (!currentApps.ContainsKey(key))
                        currentApps.Add(key, 0);
                    int count = currentApps[key];
                    currentApps[key] = count + 1;
                }
            }

            // The same tally is run for the previous domain and kept in a separate dictionary, so
            // the two counts can be compared key by key.
            foreach (Computer oldComputer in oldDomain.Computers) {
                foreach (Application oldApplication in oldComputer.Applications) {
                    string key = oldApplication.Name + "|" + oldApplication.Version;
                    if (!oldApps.ContainsKey(key))
                        oldApps.Add(key, 0);
                    int count = oldApps[key];
                    oldApps[key] = count + 1;
                }
            }

            // Rows are driven by the current scan's keys, copied into a list and sorted with the
            // default string comparer. Because each key starts with the name, the versions of one
            // application sit next to each other.
            List<string> keyNames = new List<string>();
            foreach (string key in currentApps.Keys) {
                keyNames.Add(key);
            }
            keyNames.Sort();
            foreach (var keyName in keyNames) {
                // Splitting the joined key on "|" gives the name in part 0 and the version in part
                // 1.
                var nameAndVersion = keyName.Split('|');
                var name = nameAndVersion[0];
                var version = nameAndVersion[1];

                var newCount = currentApps[keyName];
                // A key missing from the previous scan counts as 0 there, so a newly seen pair
                // shows its full count as the change.
                var oldCount = 0;
                if (oldApps.ContainsKey(keyName))
                    oldCount = oldApps[keyName];

                // Equal counts mean nothing changed for this pair, so no row is written.
                if (newCount != oldCount) {
                    int difference = 0;
                    try {
                        // The difference is current minus previous. It is negative when fewer
                        // computers carry the pair now; for example, 2 previous and 5 current
                        // gives 3.
                        difference = Convert.ToInt32(newCount) - Convert.ToInt32(oldCount);
                    }
                    catch (System.Exception) {
                    }
                    // The application name is left aligned, while the version and the three count
                    // columns are centered.
                    OfficeApiUtil.AddRowToTable(table, new string[] { name, version, oldCount.ToString(), newCount.ToString(), difference.ToString() },
                        new [] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                        _defaultFontName, 20, false, false, columnWidths
                    );
                    hadResults = true;
                }
            }

            if (!hadResults) {
                AddNoChangeRow(table, 5);
            } else {
                OfficeApiUtil.SetColumnColor(table, 0, System.Drawing.Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }

            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Adds a table of web servers that appear, disappear or change between the two scans,
        /// using scan records whose DiffStatus is already set. Deleted records come from the old
        /// data and Added records from the new data. Each Changed record is printed as a
        /// Changed-New row followed by a Changed-Old row. A record counts as a web server only if
        /// it has one of ports 80, 8080 or 443. How that is read depends on the scan's Protocol
        /// value: below 2 uses the Port443up, Port8080up and Port80up text flags, and higher values
        /// use the Ports list.
        /// </summary>
        public static void AddWebServersTable(WordDocument assessmentDoc, Domain newDomain, NetworkAssessmentModel newData, Domain oldDomain, NetworkAssessmentModel oldData) {
            // The Table
            var table = new Table(StandardBorderStyle.BorderAllGrid);

            // Create heading row
            var columnWidths = new int[] { 25, 25, 25, 25 };
            // The heading and all rows in this table use font size 22, unlike the 20 used in the
            // group and application tables.
            var row = OfficeApiUtil.AddRowToTable(table, new string[] {
                    IL8NHelper._getstring(AssessmentDiffDocx.category, @"S58", @"Change Status"),
                    IL8NHelper._getstring(AssessmentDiffDocx.category, @"S59", @"Computer Name"),
                    IL8NHelper._getstring(AssessmentDiffDocx.category, @"S76", @"Listening Port"),
                    IL8NHelper._getstring(AssessmentDiffDocx.category, @"S77", @"Server Type"),
                },
                HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, columnWidths
            );
            table.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            AddTableHeadingRowRepeat(row);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            table.Width = new Width(TableWidthUnit.Percent, 100);

            var hadResults = false;

            // First add rows for deleted
            for (var index = 0; index < oldData.ScanRecords.Count; index ++) {
                // Deleted servers exist only in the previous scan, so they are read from oldData
                // and named from oldDomain.
                var record = oldData.ScanRecords[index];
                if (record.DiffStatus == Diffable.DiffStatusOptions.Deleted) {
                    // The IP is the fallback label when no computer in the domain has that
                    // address.
                    var computerName = record.Ip;
                    var matchingComputer = oldDomain.GetComputerByIp(record.Ip);
                    if (matchingComputer != null) {
                        computerName = matchingComputer.Name;
                    }

                    // Older scans keep each web port's state as text. The record is skipped only
                    // when all three flags equal "False", so an empty or any other value keeps it.
                    if (oldData.Protocol < 2) {
                        if (record.Port443up == "False" && record.Port8080up == "False" && record.Port80up == "False") {
                            continue;
                        }
                    }
                    else {
                        // Newer scans list their ports. Any one of 80, 8080 or 443, compared as
                        // strings, qualifies the record.
                        bool hasValidPort = false;
                        foreach (var port in record.Ports) {
                            if (port.Number == "80" || port.Number == "8080" || port.Number == "443") {
                                hasValidPort = true;
                                break;
                            }
                        }
                        if (!hasValidPort) {
                            continue;
                        }
                    }

                    // The listening text comes from the method that matches the scan format:
                    // GetListeningStatus for older scans and GetWebPortListeningStatus for newer
                    // ones.
                    var portsListening = string.Empty;
                    if (oldData.Protocol < 2) {
                        portsListening = record.GetListeningStatus();
                    }
                    else {
                        portsListening = record.GetWebPortListeningStatus();
                    }
                    OfficeApiUtil.AddRowToTable(table, new string[] {
                        IL8NHelper._getstring(AssessmentDiffDocx.category, @"S47", @"Deleted"), computerName, portsListening, record.WebServerType },
                        new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                        _defaultFontName, 22, false, false, columnWidths
                    );
                    hadResults = true;
                }
            }

            // now add rows for new
            for (var index = 0; index < newData.ScanRecords.Count; index++) {
                // Added servers exist only in the current scan, so they are read from newData and
                // named from newDomain, with the same port filter as the deleted pass.
                var record = newData.ScanRecords[index];
                if (record.DiffStatus == Diffable.DiffStatusOptions.Added) {
                    var computerName = record.Ip;
                    var matchingComputer = newDomain.GetComputerByIp(record.Ip);
                    if (matchingComputer != null) {
                        computerName = matchingComputer.Name;
                    }

                    if (newData.Protocol < 2) {
                        if (record.Port443up == "False" && record.Port8080up == "False" && record.Port80up == "False") {
                            continue;
                        }
                    }
                    else {
                        bool hasValidPort = false;
                        foreach (var port in record.Ports) {
                            if (port.Number == "80" || port.Number == "8080" || port.Number == "443") {
                                hasValidPort = true;
                                break;
                            }
                        }
                        if (!hasValidPort) {
                            continue;
                        }
                    }

                    var portsListening = string.Empty;
                    if (newData.Protocol < 2) {
                        portsListening = record.GetListeningStatus();
                    }
                    else {
                        portsListening = record.GetWebPortListeningStatus();
                    }
                    OfficeApiUtil.AddRowToTable(table, new string[] {
                        IL8NHelper._getstring(AssessmentDiffDocx.category, @"S48", @"Added"), computerName, portsListening, record.WebServerType },
                        new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                        _defaultFontName, 22, false, false, columnWidths
                    );
                    hadResults = true;
                }
            }

            // finally changed rows
            for (var index = 0; index < newData.ScanRecords.Count; index++) {
                var record = newData.ScanRecords[index];
                if (record.DiffStatus == Diffable.DiffStatusOptions.Changed) {
                    // List.IndexOf finds the entry in the old list that compares equal to this new
                    // record through Equals, which gives the previous state of the same server.
                    var oldRecord = oldData.ScanRecords[oldData.ScanRecords.IndexOf(record)];

                    // new
                    var computerName = record.Ip;
                    var matchingComputer = newDomain.GetComputerByIp(record.Ip);
                    if (matchingComputer != null) {
                        computerName = matchingComputer.Name;
                    }

                    // The new side is checked first; if it has no web port, the record is skipped
                    // before any row is written.
                    if (newData.Protocol < 2) {
                        if (record.Port443up == "False" && record.Port8080up == "False" && record.Port80up == "False") {
                            continue;
                        }
                    }
                    else {
                        bool hasValidPort = false;
                        foreach (var port in record.Ports) {
                            if (port.Number == "80" || port.Number == "8080" || port.Number == "443") {
                                hasValidPort = true;
                                break;
                            }
                        }
                        if (!hasValidPort) {
                            continue;
                        }
                    }
                    var portsListening = string.Empty;
                    if (newData.Protocol < 2) {
                        portsListening = record.GetListeningStatus();
                    }
                    else {
                        portsListening = record.GetWebPortListeningStatus();
                    }
                    //old
                    var oldComputerName = oldRecord.Ip;
                    var oldMatchingComputer = oldDomain.GetComputerByIp(oldRecord.Ip);
                    if (oldMatchingComputer != null) {
                        oldComputerName = oldMatchingComputer.Name;
                    }
                    // The old side is checked against oldData's own Protocol, since the two scans
                    // may store ports differently. Both rows are written only after both checks
                    // pass, so a changed server appears as a New/Old pair or not at all.
                    if (oldData.Protocol < 2) {
                        if (oldRecord.Port443up == "False" && oldRecord.Port8080up == "False" && oldRecord.Port80up == "False") {
                            continue;
                        }
                    }
                    else {
                        bool hasValidPort = false;
                        foreach (var port in oldRecord.Ports) {
                            if (port.Number == "80" || port.Number == "8080" || port.Number == "443") {
                                hasValidPort = true;
                                break;
                            }
                        }
                        if (!hasValidPort) {
                            continue;
                        }
                    }
                    var oldPortsListening = string.Empty;
                    if (oldData.Protocol < 2) {
                        oldPortsListening = oldRecord.GetListeningStatus();
                    }
                    else {
                        oldPortsListening = oldRecord.GetWebPortListeningStatus();
                    }
                    // Changed-New is placed directly above Changed-Old so the two states of one
                    // server can be compared row by row.
                    OfficeApiUtil.AddRowToTable(table, new string[] {
                        IL8NHelper._getstring(AssessmentDiffDocx.category, @"S49", @"Changed-New"), computerName, portsListening, record.WebServerType },
                        new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                        _defaultFontName, 22, false, false, columnWidths
                    );
                    OfficeApiUtil.AddRowToTable(table, new string[] {
                        IL8NHelper._getstring(AssessmentDiffDocx.category, @"S50", @"Changed-Old"), oldComputerName, oldPortsListening, oldRecord.WebServerType },
                        new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                        _defaultFontName, 22, false, false, columnWidths
                    );
                    hadResults = true;
                }
            }

            if (!hadResults) {
                AddNoChangeRow(table, 5);
            } else {
                OfficeApiUtil.SetColumnColor(table, 0, System.Drawing.Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }

            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Adds a table of servers marked as outside Active Directory that appear, disappear or
        /// change, with rows grouped as Deleted, Added, then Changed-New and Changed-Old. A record
        /// qualifies when its NonAd text is anything other than "False". Each pass walks the scan
        /// records once per domain and names each computer by looking up its IP in that domain,
        /// falling back to the IP.
        /// </summary>
        public static void AddNonActiveDirectoryServersTable(WordDocument assessmentDoc, NetworkAssessmentModel networkAssessment, NetworkAssessmentModel oldNetworkAssessment) {
            // The Table
            var table = new Table(StandardBorderStyle.BorderAllGrid);

            // Create heading row
            var columnWidths = new int[] { 25, 25, 25, 25 };
            var row = OfficeApiUtil.AddRowToTable(table, new string[] {
                    IL8NHelper._getstring(AssessmentDiffDocx.category, @"S58", @"Change Status"),
                    IL8NHelper._getstring(AssessmentDiffDocx.category, @"S59", @"Computer Name"),
                    IL8NHelper._getstring(AssessmentDiffDocx.category, @"S76", @"Listening Port"),
                    IL8NHelper._getstring(AssessmentDiffDocx.category, @"S77", @"Server Type"),
                },
                HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, columnWidths
            );
            table.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            AddTableHeadingRowRepeat(row);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            table.Width = new Width(TableWidthUnit.Percent, 100);

            var hadResults = false;

            // First add rows for deleted
            foreach (var domain in oldNetworkAssessment.Domains) {
                // For deleted records, computer names are looked up in the previous assessment's
                // domains.
                for (var index = 0; index < networkAssessment.ScanRecords.Count; index++) {
                    var record = networkAssessment.ScanRecords[index];
                    if (record.DiffStatus == Diffable.DiffStatusOptions.Deleted) {
                        var matchingComputer = domain.GetComputerByIp(record.Ip);
                        var computerName = record.Ip;
                        if (matchingComputer != null) {
                            computerName = matchingComputer.Name;
                        }
                        // Only records whose NonAd value differs from "False" are listed; an empty
                        // value still qualifies.
                        if (record.NonAd == "False") {
                            continue;
                        }
                        OfficeApiUtil.AddRowToTable(table, new string[] {
                        IL8NHelper._getstring(AssessmentDiffDocx.category, @"S47", @"Deleted"),
                        computerName,
                        record.GetPortListeningStatus(),
                        record.WebServerType },
                            new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                            _defaultFontName, 22, false, false, columnWidths
                        );
                        hadResults = true;
                    }
                }
            }

            // now add rows for new
            foreach (var domain in networkAssessment.Domains) {
                // For added records, computer names are looked up in the current assessment's
                // domains.
                for (var index = 0; index < networkAssessment.ScanRecords.Count; index++) {
                    var record = networkAssessment.ScanRecords[index];
                    if (record.DiffStatus == Diffable.DiffStatusOptions.Added) {
                        var matchingComputer = domain.GetComputerByIp(record.Ip);
                        var computerName = record.Ip;
                        if (matchingComputer != null) {
                            computerName = matchingComputer.Name;
                        }
                        if (record.NonAd == "False") {
                            continue;
                        }
                        OfficeApiUtil.AddRowToTable(table, new string[] {
                        IL8NHelper._getstring(AssessmentDiffDocx.category, @"S48", @"Added"),
                        computerName,
                        record.GetPortListeningStatus(),
                        record.WebServerType },
                            new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                            _defaultFontName, 22, false, false, columnWidths
                        );
                        hadResults = true;
                    }
                }
            }

            // finally changed rows
            foreach (var domain in networkAssessment.Domains) {
                Domain oldDomain = null;
                // The matching previous domain is found with IndexOf, that is, by equality with
                // the current domain. It stays null when the domain has no counterpart.
                if (!(oldNetworkAssessment.Domains.IndexOf(domain) < 0)) {
                    oldDomain = oldNetworkAssessment.Domains[oldNetworkAssessment.Domains.IndexOf(domain)];
                }
                for (var index = 0; index < networkAssessment.ScanRecords.Count; index++) {
                    var record = networkAssessment.ScanRecords[index];
                    if (record.DiffStatus == Diffable.DiffStatusOptions.Changed) {
                        ScanRecord oldRecord = null;
                        // The old record is fetched only when the domain existed before. Otherwise
                        // only the Changed-New row is written for this record.
                        if (oldDomain != null) {
                            oldRecord = oldNetworkAssessment.ScanRecords[oldNetworkAssessment.ScanRecords.IndexOf(record)];
                        }
                        // new
                        var matchingComputer = domain.GetComputerByIp(record.Ip);
                        var computerName = record.Ip;
                        if (matchingComputer != null) {
                            computerName = matchingComputer.Name;
                        }
                        // The new row is written before the old side is checked, so a changed
                        // record can show its new state without an old one.
                        if (record.NonAd == "False") {
                            continue;
                        }
                        OfficeApiUtil.AddRowToTable(table, new string[] {
                        IL8NHelper._getstring(AssessmentDiffDocx.category, @"S49", @"Changed-New"),
                        computerName,
                        record.GetPortListeningStatus(),
                        record.WebServerType },
                            new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                            _defaultFontName, 22, false, false, columnWidths
                        );
                        hadResults = true;

                        //old
                        if (oldRecord != null) {
                            var oldMatchingComputer = oldDomain.GetComputerByIp(oldRecord.Ip);
                            var oldComputerName = oldRecord.Ip;
                            if (oldMatchingComputer != null) {
                                oldComputerName = oldMatchingComputer.Name;
                            }
                            if (oldRecord.NonAd == "False") {
                                continue;
                            }
                            OfficeApiUtil.AddRowToTable(table, new string[] {
                        IL8NHelper._getstring(AssessmentDiffDocx.category, @"S50", @"Changed-Old"),
                        oldComputerName,
                        oldRecord.GetPortListeningStatus(),
                        oldRecord.WebServerType },
                                new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                                _defaultFontName, 22, false, false, columnWidths
                            );
                        }
                    }
                }
            }

            if (!hadResults) {
                // AddNoChangeRow is given four, matching this table's four columns.
                AddNoChangeRow(table, 4);
            } else {
                OfficeApiUtil.SetColumnColor(table, 0, System.Drawing.Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }

            assessmentDoc.Body.Add(table);
        }

    }
}
