/*
 * Builds Word tables for compliance reports from assessment data, using the Independentsoft Word
 * object model. One method lists each security group of a domain with its members split by account
 * status. Two others give, for every domain, the users in admin-named groups and all the groups
 * each belongs to, in classic or modernized table style. Labels come from IL8NHelper by section
 * and key, with the section picked by the InFormModule value. The global flag
 * OfficeWordAPIUtil.ReportModernizationEnabled and its table type decide how tables are created
 * and filled. Two small wrappers forward to the high-or-medium vulnerability table builders with
 * fixed section flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports
{
    public partial class ComplianceHelper
    {

        /// <summary>
        /// Adds an empty paragraph, then a two-column table of one domain's security groups with
        /// their members grouped as Enabled, Disabled or Status Unknown, and returns the table.
        /// With no groups, a single no-entries row is written through docBodyAddTableMultiOrSingle
        /// with pcm. Otherwise the table goes straight into the document body, and pcm is not used.
        /// Any exception is written to the console and the table is returned as far as it was
        /// built.
        /// </summary>
        public static Table AddSecurityGroupsTable(ref WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, Survey.Model.Survey.InFormModule module = Survey.Model.Survey.InFormModule.NA, PageChunkManager pcm = null)
        {
            // The defaults are the Full Detail Report strings. They stay in place for any module
            // other than NA or GDPR.
            string section = "Full Detail Report";
            string nameLabel = IL8NHelper._getstring(section, "S181", "Group Name");
            string membersLabel = IL8NHelper._getstring(section, "S182", "Members");
            string totalLabel = IL8NHelper._getstring(section, "S123", "Total");
            string enabledLabel = IL8NHelper._getstring(section, "S175", "Enabled");
            string disabledLabel = IL8NHelper._getstring(section, "S183", "Disabled");
            string unknownLabel = IL8NHelper._getstring(section, "S466", "Status Unknown (due to OU filtering)");
            string additionalGroup = IL8NHelper._getstring(section, "S139", "additional Group");
            string noSecurityGroupsFound = IL8NHelper._getstring(section, "S142", "No Security Groups were found.");
            string ofSecurityGroups = IL8NHelper._getstring(section, "S157", "with Full Report.");
            // NA reads the same Full Detail Report keys as the defaults. GDPR reads its own key
            // range from the GDPR Evidence Of Compliance section.
            if (module == Survey.Model.Survey.InFormModule.NA)
            {
                section = "Full Detail Report";
                nameLabel = IL8NHelper._getstring(section, "S181", "Group Name");
                membersLabel = IL8NHelper._getstring(section, "S182", "Members");
                totalLabel = IL8NHelper._getstring(section, "S123", "Total");
                enabledLabel = IL8NHelper._getstring(section, "S175", "Enabled");
                disabledLabel = IL8NHelper._getstring(section, "S183", "Disabled");
                unknownLabel = IL8NHelper._getstring(section, "S466", "Status Unknown (due to OU filtering)");
                additionalGroup = IL8NHelper._getstring(section, "S139", "additional Group");
                noSecurityGroupsFound = IL8NHelper._getstring(section, "S142", "No Security Groups were found.");
                ofSecurityGroups = IL8NHelper._getstring(section, "S157", "with Full Report.");
            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                section = "GDPR Evidence Of Compliance";
                nameLabel = IL8NHelper._getstring(section, "S239", "Group Name");
                membersLabel = IL8NHelper._getstring(section, "S240", "Members");
                totalLabel = IL8NHelper._getstring(section, "S241", "Total");
                enabledLabel = IL8NHelper._getstring(section, "S242", "Enabled");
                disabledLabel = IL8NHelper._getstring(section, "S243", "Disabled");
                unknownLabel = IL8NHelper._getstring(section, "S244", "Status Unknown (due to OU filtering)");
                additionalGroup = IL8NHelper._getstring(section, "S245", "additional Group");
                noSecurityGroupsFound = IL8NHelper._getstring(section, "S246", "No Security Groups were found.");
                ofSecurityGroups = IL8NHelper._getstring(section, "S247", "with Full Report.");
            }

            // The empty paragraph is added before the try block, so it stays in the document even
            // if building the table fails later.
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // Common header for all domain types.
            Table entryTable = OfficeWordAPIUtil.BasicTable();
            // The modernized table replaces the basic one only when the global flag is set. The
            // header and every row below follow the same flag, so one table never mixes the two
            // styles.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                entryTable = ReportModernUtil.BasicTableReportModernization(tableType: OfficeWordAPIUtil.ReportModernizationTableType);
            }
            try
            {
                // Status lookups are keyed by the exact trimmed member string. A member is first
                // looked up as a user display name, then as a computer name.
                List<CachedGroup> allGroups = data.GetGroupsAndMembers(domain.id);

                Dictionary<string, string> displayNamesToAccess = data.GetUserDisplayNamesAccessDictForDomain(domain.id);
                Dictionary<string, string> computerNamesToAccess = data.GetComputerNamesAccessDictForDomain(domain.id);

                Paragraph[] headerText = new Paragraph[] {
                                                     OfficeWordAPIUtil.CreateParagraph(nameLabel, bold:true),
                                                     OfficeWordAPIUtil.CreateParagraph(membersLabel, bold:true)
                                                 };

                // Column widths for group name and members, in the proportion 35 to 65.
                int[] columnWidths = new int[] { 35, 65 };

                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    Row headerRow = ReportModernUtil.CreateHeaderRowReportModernization(headerText, columnWidths, "", entryTable,
                       tableType: OfficeWordAPIUtil.ReportModernizationTableType);
                    OfficeWordAPIUtil.CreateRowWithAligment(headerRow, "center");
                }
                else
                {
                    Row headerRow = OfficeWordAPIUtil.CreateHeaderRow(headerText, columnWidths, "", entryTable);
                    OfficeWordAPIUtil.RowAddMargin(headerRow);
                    OfficeWordAPIUtil.CreateRowWithAligment(headerRow, "center");
                }

                // A null list and an empty list both lead to the no-entries row in the else
                // branch.
                if (allGroups != null && allGroups.Count > 0)
                {
                    // max is used only when data.onlySummary is true, to work out how many groups
                    // the closing note reports as additional.
                    int max = GetMaxRows(data.onlySummary, allGroups.Count);

                    foreach (CachedGroup group in allGroups)
                    {
                        List<string> enabledUsers = new List<string>();
                        List<string> disabledUsers = new List<string>();
                        List<string> unknown = new List<string>();

                        // Members are sorted into three buckets. Blank or whitespace-only entries
                        // are skipped. A name listed twice in memberList is counted and shown
                        // twice.
                        foreach (string user in group.memberList)
                        {
                            string usertrim = user.Trim();
                            if (usertrim == "")
                            {
                                continue;
                            }
                            else
                            {
                                // active stays empty if neither dictionary knows the name. An
                                // empty value falls through to the unknown bucket.
                                string active = "";

                                if (displayNamesToAccess.ContainsKey(usertrim))
                                {
                                    active = displayNamesToAccess[usertrim];
                                }

                                // If still empty, catch all Workstations
                                if (active == "")
                                {
                                    if (computerNamesToAccess.ContainsKey(usertrim))
                                    {
                                        active = computerNamesToAccess[usertrim];
                                    }
                                }
                                // The comparison ignores case, so "Enabled" and "ENABLED" both
                                // count as enabled. Any other text, such as an empty string,
                                // counts as unknown.
                                if (active.ToLower() == "disabled")
                                    disabledUsers.Add(usertrim);
                                else if (active.ToLower() == "enabled")
                                    enabledUsers.Add(usertrim);
                                else
                                    unknown.Add(usertrim);
                            }
                        }

                        // Each bucket is sorted on its own, so names appear alphabetically within
                        // Enabled, Disabled and Unknown.
                        enabledUsers.Sort();
                        disabledUsers.Sort();
                        unknown.Sort();


                        Cell cell1 = new Cell();
                        Cell cell3 = new Cell();
                        Paragraph spacer = new Paragraph();

                        // The left cell holds the group name, then an italic path built as
                        // domain/ou/name, then the count line.
                        cell1.Add(OfficeWordAPIUtil.CreateParagraph(group.name));
                        cell1.Add(OfficeWordAPIUtil.CreateParagraph("(" + domain.name + "/" + group.ou + "/" + group.name + ")", italic: true));
                        int totalMem = enabledUsers.Count + disabledUsers.Count + unknown.Count;
                        string txt = "";
                        // The unknown part is added only when at least one member is unknown. For
                        // example, 3 enabled, 1 disabled and 0 unknown give "4 Total: 3 Enabled, 1
                        // Disabled". Adding 2 unknown gives "6 Total: 3 Enabled, 1 Disabled, 2
                        // Status Unknown (due to OU filtering)".
                        if (unknown.Count > 0)
                        {
                            txt = totalMem.ToString() + " " + totalLabel + ": " + enabledUsers.Count.ToString() + " " + enabledLabel + ", " + disabledUsers.Count.ToString() + " " + disabledLabel + ", " + unknown.Count.ToString() + " " + unknownLabel;
                        }
                        else
                        {
                            txt = totalMem.ToString() + " " + totalLabel + ": " + enabledUsers.Count.ToString() + " " + enabledLabel + ", " + disabledUsers.Count.ToString() + " " + disabledLabel;
                        }
                        cell1.Add(OfficeWordAPIUtil.CreateParagraph(txt));

                        // A group with no usable members still gets a paragraph holding an empty
                        // run in the members cell, so that cell is not left without content.
                        if (enabledUsers.Count == 0 &&
                            disabledUsers.Count == 0 &&
                            unknown.Count == 0)
                        {
                            Paragraph noMembers = new Paragraph();
                            Run runNoMembers = OfficeWordAPIUtil.CreateRun("");
                            noMembers.Add(runNoMembers);
                            cell3.Add(noMembers);
                        }
                        else
                        {
                            // Each non-empty bucket becomes one paragraph: the bold label, then a
                            // colon and the sorted names joined by commas. Empty buckets add
                            // nothing.
                            if (enabledUsers.Count > 0)
                            {
                                Paragraph para = new Paragraph();
                                Run run1 = OfficeWordAPIUtil.CreateRun(enabledLabel, bold: true);
                                Run run2 = OfficeWordAPIUtil.CreateRun(": " + String.Join(", ", enabledUsers.ToArray()));
                                para.Add(run1);
                                para.Add(run2);
                                cell3.Add(para);
                            }
                            if (disabledUsers.Count > 0)
                            {
                                Paragraph para = new Paragraph();
                                Run run1 = OfficeWordAPIUtil.CreateRun(disabledLabel, bold: true);
                                Run run2 = OfficeWordAPIUtil.CreateRun(": " + String.Join(", ", disabledUsers.ToArray()));
                                para.Add(run1);
                                para.Add(run2);
                                cell3.Add(para);
                            }
                            if (unknown.Count > 0)
                            {
                                Paragraph para = new Paragraph();
                                Run run1 = OfficeWordAPIUtil.CreateRun(unknownLabel, bold: true);
                                Run run2 = OfficeWordAPIUtil.CreateRun(": " + String.Join(", ", unknown.ToArray()));
                                para.Add(run1);
                                para.Add(run2);
                                cell3.Add(para);
                            }
                        }

                        // The spacer paragraph is added last, so it ends the left cell below the
                        // count line.
                        cell1.Add(spacer);

                        Row row = new Row();
                        row.Add(cell1);
                        row.Add(cell3);
                        // Rows are added the same way the table was created, modernized or
                        // classic, following the same global flag.
                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            ReportModernUtil.AddRowToTableReportModernization(entryTable, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                        }
                        else
                        {
                            OfficeWordAPIUtil.AddRowToTable(entryTable, row, 1);
                        }
                    }

                    // Font Handling
                    OfficeWordAPIUtil.TableTextSize(entryTable);
                    // The table is added to the body directly here, while the empty case below
                    // goes through docBodyAddTableMultiOrSingle.
                    assessmentDoc.Body.Add(entryTable);

                    // In summary mode, a note follows the table. For example, with 30 groups and
                    // max 10 it reads "20 additional Group", the suffix from HasS, a space, then
                    // the ofSecurityGroups text. It is written in italics.
                    if (data.onlySummary)
                    {
                        int more = allGroups.Count - max;
                        OfficeWordAPIUtil.AddParagraph(assessmentDoc, more.ToString() + " " + additionalGroup + HasS(more, module) + " " + ofSecurityGroups, italic: true);
                    }

                }
                else
                {
                    OfficeWordAPIUtil.AddRowToTableNoEntriesCustom(entryTable, OfficeWordAPIUtil.DefaultTableFontSize, noSecurityGroupsFound);
                    OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref assessmentDoc, pcm, entryTable, 1);
                }
            }
            catch (Exception eks)
            {
                Console.WriteLine(eks.ToString());
            }
            return entryTable;
        }


        /// <summary>
        /// Writes, for every domain from ad.GetDomains, a Heading 4 with the domain name. A
        /// three-column table follows, listing each member of an admin-named group with their
        /// account name, their display name and every group they belong to. The table is passed to
        /// CheckForEmptyTable before it is added to the body.
        /// </summary>
        public static void AdministratorReviewTable(
    WordDocument doc,
    AssessmentData ad,
    Survey.Model.Survey.InFormModule module)
        {
            // ───── resource lookup ─────
            string section = "Evidence of HIPAA Policy Compliance";
            // The defaults are HIPAA strings. Only GDPR switches to another section and key range.
            // HIPAA reads the same keys again, and any other module keeps the defaults.
            string userLabel = IL8NHelper._getstring(section, "S76", "Username");
            string nameLabel = IL8NHelper._getstring(section, "S77", "Name");
            string memlist = IL8NHelper._getstring(section, "S78", "Member Of");
            // The admin label is matched against upper-cased group names further down. A match is
            // only possible while the label is upper case, as the default "ADMIN" is.
            string admin = IL8NHelper._getstring(section, "S101", "ADMIN");
            string domainLabel = IL8NHelper._getstring(section, "S420", "Domain");

            if (module == Survey.Model.Survey.InFormModule.HIPAA)
            {
                section = "Evidence of HIPAA Policy Compliance";

                userLabel = IL8NHelper._getstring(section, "S76", "Username");
                nameLabel = IL8NHelper._getstring(section, "S77", "Name");
                memlist = IL8NHelper._getstring(section, "S78", "Member Of");
                admin = IL8NHelper._getstring(section, "S101", "ADMIN");
                domainLabel = IL8NHelper._getstring(section, "S420", "Domain");
            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                section = "GDPR Evidence Of Compliance";

                userLabel = IL8NHelper._getstring(section, "S249", "Username");
                nameLabel = IL8NHelper._getstring(section, "S250", "Name");
                memlist = IL8NHelper._getstring(section, "S251", "Member Of");
                admin = IL8NHelper._getstring(section, "S340", "ADMIN");
                domainLabel = IL8NHelper._getstring(section, "S291", "Domain");
            }

            foreach (SqlDomain dom in ad.GetDomains())
            {
                // Admin groups are chosen by case-sensitive substring match on the group name,
                // either "domain admin" or "Administrators".
                var allGroups = ad.GetGroupsAndMembers(dom.id);                     // IEnumerable<CachedGroup>
                var adminGroups = allGroups.Where(cg =>
                                       cg.name.Contains("domain admin") ||
                                       cg.name.Contains("Administrators"));

                // Union drops repeated names, so a user in several admin groups gets one row. Both
                // sequences are deferred queries and are worked out again each time they are
                // enumerated.
                IEnumerable<string> adminUserList = new List<string>();
                IEnumerable<string> adminGroupList = new List<string>();
                foreach (var g in adminGroups)
                {
                    adminUserList = adminUserList.Union(g.memberList);
                    // adminGroupList gathers the groupList entries of the admin groups. These are
                    // used later to bold group names that do not contain the admin label.
                    adminGroupList = adminGroupList.Union(g.groupList);
                }

                // Maps each admin user to the names of every group in the domain whose memberList
                // holds that exact string, including non-admin groups. The HashSet keeps each
                // group name once.
                var nameToGroups = new Dictionary<string, HashSet<string>>();
                foreach (var user in adminUserList)
                {
                    var set = new HashSet<string>();
                    foreach (var g in allGroups.Where(cg => cg.memberList.Contains(user)))
                        set.Add(g.name);
                    nameToGroups[user] = set;
                }


                // The domain heading and one empty paragraph go before the table. This happens
                // even when the table ends up with no data rows.
                OfficeWordAPIUtil.AddParagraphStyle(doc, dom.Name, "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                var table = OfficeWordAPIUtil.BasicTable();
                // Column widths for account name, display name and groups, in the proportion 25,
                // 25 and 50.
                var colW = new[] { 25, 25, 50 };


                var header = new Row();
                header.Add(OfficeWordAPIUtil.CreateCell(userLabel, bold: true, width: colW[0], alignment: "center"));  // Username
                header.Add(OfficeWordAPIUtil.CreateCell(nameLabel, bold: true, width: colW[1], alignment: "center"));  // Name
                header.Add(OfficeWordAPIUtil.CreateCell(memlist, bold: true, width: colW[2], alignment: "center"));  // Member of
                OfficeWordAPIUtil.AddHeaderRowToTable(table, header, 0);

                foreach (string user in adminUserList)
                {
                    string info = "";
                    // The members are display names. This query looks up the users.name value for
                    // that display name in this domain and places it in info. Single quotes are
                    // doubled so the name fits inside the quoted SQL literal.
                    ad.db.GetStringFromDatabase("users", "name",
                                string.Format("domainID = {0} AND displayname = '{1}'", dom.id, user?.Replace("'", "''")), ref info);

                    // Users for which IsSystemUser returns true, given the looked-up name and the
                    // domain name, get no row.
                    if (NetworkDetectiveHelper.NdHelper.IsSystemUser(info, dom.Name))
                        continue;

                    // The Username column shows the looked-up info, and the Name column shows the
                    // display name taken from the group membership.
                    Paragraph pUser = OfficeWordAPIUtil.CreateParagraph(info);
                    Paragraph pName = OfficeWordAPIUtil.CreateParagraph(user);
                    Paragraph pGroups = new Paragraph();

                    // Groups are sorted, so each cell lists them alphabetically. The key is always
                    // present, because nameToGroups was filled from the same adminUserList.
                    List<string> groups = nameToGroups[user].ToList();
                    groups.Sort();

                    for (int i = 0; i < groups.Count; i++)
                    {
                        string g = groups[i];
                        var run = OfficeWordAPIUtil.CreateRun(g);

                        // A group is bold if its upper-cased name contains the admin label, or if
                        // it is listed in an admin group's groupList. For example, "Domain Admins"
                        // becomes "DOMAIN ADMINS" and is bold through the first test.
                        if (g.ToUpper().Contains(admin))
                        {
                            run.Bold = ExtendedBoolean.True;
                        }
                        else if (adminGroupList.Contains(g))
                        {
                            run.Bold = ExtendedBoolean.True;
                        }

                        // A Break after every run but the last puts each group on its own line
                        // inside one paragraph. No trailing blank line is left.
                        if (i < groups.Count - 1)                      // add line-break except after last
                            run.Add(new Break());

                        pGroups.Add(run);
                    }

                    Cell c1 = OfficeWordAPIUtil.CreateCell(pUser, colW[0]);
                    Cell c2 = OfficeWordAPIUtil.CreateCell(pName, colW[1]);
                    Cell c3 = OfficeWordAPIUtil.CreateCell(pGroups, colW[2]);

                    Row row = new Row();
                    row.Add(c1);
                    row.Add(c2);
                    row.Add(c3);

                    OfficeWordAPIUtil.AddRowToTable(table, row, 1);
                }

                OfficeWordAPIUtil.TableTextSize(table);
                // CheckForEmptyTable receives the table after all rows, before it goes into the
                // body.
                CheckForEmptyTable(table, module);
                doc.Body.Add(table);

                // Two empty paragraphs separate this domain's table from the next domain's
                // heading.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
        }

        /// <summary>
        /// Follows the same steps and produces the same rows as AdministratorReviewTable. The table
        /// is created, and its header and rows are added, through the ReportModernUtil calls with
        /// the configured modernization table type.
        /// </summary>
        public static void AdministratorReviewTableReportModernization(
           WordDocument doc,
           AssessmentData ad,
           Survey.Model.Survey.InFormModule module)
        {
            // ───── resource lookup ─────
            string section = "Evidence of HIPAA Policy Compliance";
            string userLabel = IL8NHelper._getstring(section, "S76", "Username");
            string nameLabel = IL8NHelper._getstring(section, "S77", "Name");
            string memlist = IL8NHelper._getstring(section, "S78", "Member Of");
            string admin = IL8NHelper._getstring(section, "S101", "ADMIN");
            string domainLabel = IL8NHelper._getstring(section, "S420", "Domain");

            if (module == Survey.Model.Survey.InFormModule.HIPAA)
            {
                section = "Evidence of HIPAA Policy Compliance";

                userLabel = IL8NHelper._getstring(section, "S76", "Username");
                nameLabel = IL8NHelper._getstring(section, "S77", "Name");
                memlist = IL8NHelper._getstring(section, "S78", "Member Of");
                admin = IL8NHelper._getstring(section, "S101", "ADMIN");
                domainLabel = IL8NHelper._getstring(section, "S420", "Domain");
            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                section = "GDPR Evidence Of Compliance";

                userLabel = IL8NHelper._getstring(section, "S249", "Username");
                nameLabel = IL8NHelper._getstring(section, "S250", "Name");
                memlist = IL8NHelper._getstring(section, "S251", "Member Of");
                admin = IL8NHelper._getstring(section, "S340", "ADMIN");
                domainLabel = IL8NHelper._getstring(section, "S291", "Domain");
            }

            // Each domain gets its own heading and table, built from its own groups. Admin users
            // are collected per domain, never across domains.
            foreach (SqlDomain dom in ad.GetDomains())
            {
                var allGroups = ad.GetGroupsAndMembers(dom.id);                     // IEnumerable<CachedGroup>
                var adminGroups = allGroups.Where(cg =>
                                       cg.name.Contains("domain admin") ||
                                       cg.name.Contains("Administrators"));

                IEnumerable<string> adminUserList = new List<string>();
                IEnumerable<string> adminGroupList = new List<string>();
                foreach (var g in adminGroups)
                {
                    adminUserList = adminUserList.Union(g.memberList);
                    adminGroupList = adminGroupList.Union(g.groupList);
                }

                var nameToGroups = new Dictionary<string, HashSet<string>>();
                foreach (var user in adminUserList)
                {
                    var set = new HashSet<string>();
                    foreach (var g in allGroups.Where(cg => cg.memberList.Contains(user)))
                        set.Add(g.name);
                    nameToGroups[user] = set;
                }


                OfficeWordAPIUtil.AddParagraphStyle(doc, dom.Name, "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // The modernized table and its header must use the same table type as the rows
                // added below.
                var table = ReportModernUtil.BasicTableReportModernization(tableType: OfficeWordAPIUtil.ReportModernizationTableType);
                var colW = new[] { 25, 25, 50 };


                var header = new Row();
                header.Add(OfficeWordAPIUtil.CreateCell(userLabel, bold: true, width: colW[0], alignment: "center"));  // Username
                header.Add(OfficeWordAPIUtil.CreateCell(nameLabel, bold: true, width: colW[1], alignment: "center"));  // Name
                header.Add(OfficeWordAPIUtil.CreateCell(memlist, bold: true, width: colW[2], alignment: "center"));  // Member of
                ReportModernUtil.AddHeaderRowToTableReportModernization(table, header, 0, OfficeWordAPIUtil.ReportModernizationTableType);

                foreach (string user in adminUserList)
                {
                    string info = "";
                    // The display name is matched inside the current domain only. Doubling single
                    // quotes keeps names such as O'Neil from ending the SQL literal early.
                    ad.db.GetStringFromDatabase("users", "name",
                                string.Format("domainID = {0} AND displayname = '{1}'", dom.id, user?.Replace("'", "''")), ref info);

                    if (NetworkDetectiveHelper.NdHelper.IsSystemUser(info, dom.Name))
                        continue;

                    Paragraph pUser = OfficeWordAPIUtil.CreateParagraph(info);
                    Paragraph pName = OfficeWordAPIUtil.CreateParagraph(user);
                    Paragraph pGroups = new Paragraph();

                    // Sorting happens before the runs are built, so the order of groups in the
                    // cell is alphabetical and does not follow the order of the group list.
                    List<string> groups = nameToGroups[user].ToList();
                    groups.Sort();

                    for (int i = 0; i < groups.Count; i++)
                    {
                        string g = groups[i];
                        var run = OfficeWordAPIUtil.CreateRun(g);

                        // Both tests lead to the same bold result. The second catches groups that
                        // are nested under an admin group but whose names lack the admin label.
                        if (g.ToUpper().Contains(admin))
                        {
                            run.Bold = ExtendedBoolean.True;
                        }
                        else if (adminGroupList.Contains(g))
                        {
                            run.Bold = ExtendedBoolean.True;
                        }

                        if (i < groups.Count - 1)                      // add line-break except after last
                            run.Add(new Break());

                        pGroups.Add(run);
                    }

                    Cell c1 = OfficeWordAPIUtil.CreateCell(pUser, colW[0]);
                    Cell c2 = OfficeWordAPIUtil.CreateCell(pName, colW[1]);
                    Cell c3 = OfficeWordAPIUtil.CreateCell(pGroups, colW[2]);

                    Row row = new Row();
                    row.Add(c1);
                    row.Add(c2);
                    row.Add(c3);

                    // Data rows are added through the modernized helper with 1, while the header
                    // above used 0.
                    ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                }

                OfficeWordAPIUtil.TableTextSize(table);
                CheckForEmptyTable(table, module);
                doc.Body.Add(table);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
        }


        /// <summary>
        /// Calls the full AddHighOrMediumNvtTable overload with sec1 false and sec2 true. The flags
        /// are local, so any change the call makes to them through ref is dropped.
        /// </summary>
        public static void AddHighOrMediumNvtTable(WordDocument doc,
                                                    List<OpenVas7Scan> scans,
                                                    bool isInternalVulnscan,
                                                    List<Survey.Model.Survey> surveys,
                                                    List<HIPAAIssueUtil.HIPAACCW> ccwIssue,
                                                    Survey.Model.Survey.InFormModule module)
               
        {
            bool sec1 = false;
            bool sec2 = true;

            AddHighOrMediumNvtTable(doc, scans, isInternalVulnscan, surveys, ccwIssue, module, ref sec1, ref sec2);
        }

        /// <summary>
        /// Same as the wrapper above, but forwards to AddHighOrMediumNvtTableReportModernization.
        /// It uses the same starting flags, and any change to them is dropped after the call.
        /// </summary>
        public static void AddHighOrMediumNvtTablereportModernization(WordDocument doc,
                                                 List<OpenVas7Scan> scans,
                                                 bool isInternalVulnscan,
                                                 List<Survey.Model.Survey> surveys,
                                                 List<HIPAAIssueUtil.HIPAACCW> ccwIssue,
                                                 Survey.Model.Survey.InFormModule module)

        {
            bool sec1 = false;
            bool sec2 = true;

            AddHighOrMediumNvtTableReportModernization(doc, scans, isInternalVulnscan, surveys, ccwIssue, module, ref sec1, ref sec2);
        }
    }
}
