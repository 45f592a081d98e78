/*
 * Builds the domain sections of a large-environment full detail Word report: tables of domain
 * controllers, FSMO role holders and workgroup local accounts, and an indented list of group
 * policy objects arranged under the OU paths they are linked to. Each table method follows the
 * same sequence: create a modern-style table, add a localized header row, append one row per
 * record read from AssessmentData for the given domain, then size the text and pass the table with
 * the page chunk manager for placement. When data.onlySummary is set, row counts come from
 * ComplianceHelper.GetMaxRows and a closing paragraph reports how many records were left out. The
 * group policy list is first assembled as an in-memory WinForms tree, annotated with per-folder
 * counts and sorted, and only then walked recursively by AddGpNodeToDoc to write paragraphs.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.Survey.Model.Survey;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using Utility.Profiling;

/*--------------------------------------------------------------------
*  NetworkLargeFullDetail2
*--------------------------------------------------------------------
* This file consoldiates all domain.em functions that fully detail objects
* and settings discoved in a large environment, such as users.  It
* is a baseline for all large environment full detail reports.
*--------------------------------------------------------------------*/
namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2
    {

        /// <summary>
        /// Writes a two-column table of every domain controller of the domain with its status,
        /// taken from a dictionary keyed by controller name; unlike the other tables it is never
        /// capped in summary mode.
        /// </summary>
        public static void AddDomainControllersTable(ref WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, PageChunkManager pcm)
        {
            Table domainControllersTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] cellwidths = new int[] { 50, 50 };
            Dictionary<string, string> dict = data.GetDomainControllers(domain.id);
            Paragraph[] headers = new Paragraph[2];
            headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S159", "Domain Controller"), HorizontalAlignmentType.Center, true, false, false);
            headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S209", "Status"), HorizontalAlignmentType.Center, true, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(headers, cellwidths, "", domainControllersTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
            foreach (KeyValuePair<string, string> row in dict)
            {
                Row tableRow = new Row();
                Cell Column1Cell = new Cell();
                Cell Column2Cell = new Cell();
                // The dictionary key is reduced with GetComputerShortName, so the table shows
                // short computer names rather than the stored key.
                string name = Utility.GetComputerShortName(row.Key);
                string status = row.Value;

                Column1Cell.Add(OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Center, false, false, false));
                Column2Cell.Add(OfficeWordAPIUtil.CreateParagraph(status, HorizontalAlignmentType.Center, false, false, false));

                tableRow.Add(Column1Cell);
                tableRow.Add(Column2Cell);

                ReportModernUtil.AddRowToTableReportModernization(domainControllersTable, tableRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                // Only the exact lowercase string "offline" turns the status red; any other value,
                // including a different casing, keeps the default colour. The colour is applied to
                // the cell after the row has been appended to the table.
                if (status == "offline")
                {
                    OfficeWordAPIUtil.SetCellTextColor(Column2Cell, "red");
                }
            }

            // Runs after the loop so a domain with no controllers still produces a table with a
            // placeholder row instead of a header on its own.
            ComplianceHelper.AddNoEntriesRowToTableIfEmpty(assessmentDoc, domainControllersTable);
            OfficeWordAPIUtil.TableTextSize(domainControllersTable);
            // The finished table is passed together with the page chunk manager, so size and
            // layout are settled before placement; later changes to the table should happen above
            // this call.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, domainControllersTable);
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes a three-column table of FSMO roles for the domain: role name, holder, and a
        /// localized label for the best practice scope. In summary mode the number of rows written
        /// comes from GetMaxRows and a trailer paragraph reports the rest.
        /// </summary>
        public static void AddFsmoRolesTable(ref WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, PageChunkManager pcm)
        {
            Table fsmoRolesTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            int[] cellwidths = new int[] { 34, 33, 33 };

            Paragraph[] headers = new Paragraph[3];
            headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S158", "Role"), HorizontalAlignmentType.Center, true, false, false);
            headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S159", "Domain Controller"), HorizontalAlignmentType.Center, true, false, false);
            headers[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S160", "Best Practice"), HorizontalAlignmentType.Center, true, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(headers, cellwidths, "", fsmoRolesTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            List<FsmoRole> fsmoRoles = data.GetFsmoRolesForDomain(domain.id);
            // maxrows is used directly as the loop bound and the list is indexed with it, so the
            // loop relies on this value not exceeding fsmoRoles.Count.
            int maxrows = ComplianceHelper.GetMaxRows(data.onlySummary, fsmoRoles.Count);
            for (int i = 0; i < maxrows; i++)
            {
                FsmoRole role = fsmoRoles[i];


                Paragraph[] paras = new Paragraph[3];
                // Starts empty so a role whose BestPractice is neither DomainSpecific nor
                // ForestWide gets a blank third cell rather than a label.
                string bestPractice = string.Empty;
                if (role.BestPractice == FsmoBestPractice.DomainSpecific)
                {
                    bestPractice = IL8NHelper._getstring("Full Detail Report", "S107", "Domain Specific");
                }
                else if (role.BestPractice == FsmoBestPractice.ForestWide)
                {
                    bestPractice = IL8NHelper._getstring("Full Detail Report", "S108", "Forest Wide");
                }
                paras[0] = OfficeWordAPIUtil.CreateParagraph(role.Role, HorizontalAlignmentType.Center, false, false, false);
                paras[1] = OfficeWordAPIUtil.CreateParagraph(role.DomainController, HorizontalAlignmentType.Center, false, false, false);
                paras[2] = OfficeWordAPIUtil.CreateParagraph(bestPractice, HorizontalAlignmentType.Center, false, false, false);

                ReportModernUtil.CreateRowReportModernization(paras, cellwidths, fsmoRolesTable, "", 1);

            }
            ComplianceHelper.AddNoEntriesRowToTableIfEmpty(assessmentDoc, fsmoRolesTable);
            OfficeWordAPIUtil.TableTextSize(fsmoRolesTable);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, fsmoRolesTable);


            // Trailer for summary mode. With 12 roles and maxrows of 5, additional is 12 - 5 = 7
            // and the text reads "7 additional FSMO Role" plus the HasS suffix for 7, then "with
            // Full Report.".
            if (data.onlySummary)
            {
                int additional = fsmoRoles.Count - maxrows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                            additional.ToString() + " " +
                            IL8NHelper._getstring("Full Detail Report", "S161", "additional FSMO Role") + ComplianceHelper.HasS(additional) + " " +
                            IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."),
                            HorizontalAlignmentType.Center,
                            false,
                            true,
                            true);
            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes the domain name as a level-0 list paragraph, then every group policy of the
        /// domain as an indented tree grouped by the OU path of each link. The isHipaa flag is only
        /// passed on to AddGpNodeToDoc, where it changes how enabled links are shown.
        /// </summary>
        public static void AddGroupPolicyList(ref WordDocument doc, AssessmentData data, SqlDomain domain, bool isHipaa)
        {
            ComplianceHelper.AddListParagraph(domain.name ?? "", 0, true, "", doc);
            List<SqlGroupPolicy> gpList = data.GetSqlGroupPolicies(domain.id);
            // Here GetMaxRows takes an extra argument of 10. maxrows does not limit which policies
            // go into the tree; it is used only to compute the summary trailer count at the end.
            int maxrows = ComplianceHelper.GetMaxRows(data.onlySummary, gpList.Count, 10);

            // The TreeView and its single root node are used purely as an in-memory structure for
            // grouping, counting and sorting; nothing here displays them.
            System.Windows.Forms.TreeView tree = new System.Windows.Forms.TreeView();
            System.Windows.Forms.TreeNode root = new System.Windows.Forms.TreeNode();
            tree.Nodes.Add(root);

            // Maps a lowercased OU FullPath to its folder node and counters, so every link that
            // ends at the same OU, whichever policy it belongs to, adds to one shared counter.
            Dictionary<string, GroupPolicyNode> pathCount = new Dictionary<string, GroupPolicyNode>();

            // Insert all group policies into tree
            foreach (SqlGroupPolicy sqlGpo in gpList)
            {
                // A policy with no links is added straight under the root, tagged
                // "UnlinkedGroupPolicy", so AddGpNodeToDoc prints it at level 1 and it never
                // contributes to any folder count.
                if (sqlGpo.links.Count < 1)
                {
                    // do not care about foreach link, no links to see anyway
                    System.Windows.Forms.TreeNode tn = root.Nodes.Add(sqlGpo.displayName);
                    tn.Tag = "UnlinkedGroupPolicy";
                    continue;
                }

                GroupPolicyNode total = new GroupPolicyNode();
                string tag = "";

                // insert group policy into all its links (OUs)
                foreach (SqlGroupPolicyLink link in sqlGpo.links)
                {
                    System.Windows.Forms.TreeNode cur = root;
                    // Paths are split on '/'. For "corp/Sales/East" parts is
                    // ["corp","Sales","East"]; the loop below starts at index 1, so the first
                    // segment is dropped and the policy ends up under the folders Sales then East.
                    string[] parts = link.path.Split(new char[] { '/' });

                    // A path with a single segment, for example "corp", has no OU below the
                    // dropped first part, so the policy is attached directly to the root with its
                    // enabled or disabled tag and no folder counter is touched.
                    if (parts.Length < 2)
                    {
                        if (link.enabled)
                        {
                            total.enabled++;
                            tag = "ENABLED";
                        }
                        else
                        {
                            total.disabled++;
                            tag = "DISABLED";
                        }

                        ComplianceHelper.AddToTree(cur, sqlGpo.displayName, tag);
                        continue;
                    }

                    // Each remaining segment becomes, or is looked up as, a child of the previous
                    // node with an empty tag; an empty tag is what AddGpNodeToDoc later treats as
                    // a folder.
                    for (int i = 1; i < parts.Length; i++)
                    {
                        // add the OUs to the tree first and do not tag
                        cur = ComplianceHelper.AddToTree(cur, parts[i], "");
                    }

                    // The key is lowercased, so paths that differ only in letter case share a
                    // single GroupPolicyNode and their counts are combined.
                    string pathKey = cur.FullPath.ToLower();
                    GroupPolicyNode gpNode = null;
                    if (!pathCount.ContainsKey(pathKey))
                    {
                        gpNode = new GroupPolicyNode() { node = cur };
                        pathCount.Add(pathKey, gpNode);
                    }
                    else
                    {
                        gpNode = pathCount[pathKey];
                    }


                    // Every link ending at this folder raises total, and exactly one of enabled or
                    // disabled, so total always equals enabled plus disabled for entries in
                    // pathCount.
                    pathCount[pathKey].total++;
                    tag = "";

                    if (link.enabled)
                    {
                        pathCount[pathKey].enabled++;
                        tag = "ENABLED";
                    }
                    else
                    {
                        pathCount[pathKey].disabled++;
                        tag = "DISABLED";
                    }

                    // add the gpo to the open folder node, tag as enabled/disabled
                    cur = ComplianceHelper.AddToTree(cur, sqlGpo.displayName, tag);
                }
            }

            // include node total counts to folders, except root node which will be null
            foreach (GroupPolicyNode gpNode in pathCount.Values)
            {
                if (gpNode.total < 1) continue;
                // Appends the counts to the folder's own text; a folder holding three linked
                // policies of which two are enabled becomes "East (3-GPO, 2-Enabled)". Folders
                // that only lead to deeper OUs get no counts because they never became a key in
                // pathCount.
                gpNode.node.Text += string.Format(" ({0}-GPO, {1}-Enabled)", gpNode.total, gpNode.enabled);
            }

            // GPOs should be alpha sorted by default
            tree.TreeViewNodeSorter = new GpoNodeSorter();
            tree.Sort();


            // add values to document and table
            // print doc tree lines
            foreach (System.Windows.Forms.TreeNode tn in root.Nodes)
            {
                // Only the root's children are walked; the root itself is empty and the domain
                // name was already written as the level-0 paragraph.
                AddGpNodeToDoc(tn, doc, isHipaa);
            }




            // current numbers for GPOs per OU - add to document
            if (data.onlySummary)
            {
                // The trailer count is all policies minus maxrows, even though the tree above
                // contains every policy regardless of maxrows.
                int additional = gpList.Count - maxrows;
                OfficeApiUtil.AddParagraph(doc, additional.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S155", "additional Group Policy Object") + ComplianceHelper.HasS(additional) + " " +
                                            IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Recursively writes one list paragraph per tree node, depth first, using node.Level as
        /// the indentation level, so root children land at level 1 beneath the domain heading. The
        /// node's tag chooses the formatting: "UnlinkedGroupPolicy" and "DISABLED" nodes are
        /// written plainly, an empty tag marks an OU folder written with true and no colour, and
        /// "ENABLED" links are written with true and "green" unless isHipaa is set, in which case
        /// they are written plainly.
        /// </summary>
        public static void AddGpNodeToDoc(System.Windows.Forms.TreeNode node, WordDocument doc, bool isHipaa)
        {
            try
            {
                // The cast works for the null tag of a plain node and for the string tags set
                // above; a tag of any other type would throw and be caught below.
                string tag = (string)node.Tag;
                if (tag == "UnlinkedGroupPolicy")
                {
                    ComplianceHelper.AddListParagraph(node.Text, node.Level, false, "", doc);
                }
                else
                {
                    if (!string.IsNullOrEmpty(tag)) // its a link
                    {
                        if (node.Tag.ToString() == "ENABLED")
                        {
                            if (isHipaa)
                            {
                                ComplianceHelper.AddListParagraph(node.Text, node.Level, false, "", doc);
                            }
                            else
                            {
                                ComplianceHelper.AddListParagraph(node.Text, node.Level, true, "green", doc);
                            }
                        }
                        else
                        {
                            ComplianceHelper.AddListParagraph(node.Text, node.Level, false, "", doc);
                        }
                    }
                    else // its a folder
                    {
                        ComplianceHelper.AddListParagraph(node.Text, node.Level, true, "", doc);
                    }
                }

                // Children are written after their parent, so the output order follows the sorted
                // tree order.
                foreach (System.Windows.Forms.TreeNode t in node.Nodes)
                {
                    AddGpNodeToDoc(t, doc, isHipaa);
                }
            }
            catch (Exception e)
            {
                // An exception is logged to the console and the rest of this node's subtree is
                // skipped, while the caller's loop goes on with the next sibling.
                Console.WriteLine(e.ToString());
            }
        }
		
		/// <summary>
		/// Writes a six-column table of local accounts for the domain's computers, with computer
		/// name, account, display name, status, groups and last login. If maxrows is zero or less,
		/// a "No Users were found." paragraph is written instead of the table.
		/// </summary>
		public static void AddWorkgroupUsersTable(ref WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, PageChunkManager pcm)
        {
            int maxrows = 0;
            List<LocalAccount> accts = data.GetLocalAccountsForDomain(domain.id);
            maxrows = ComplianceHelper.GetMaxRows(data.onlySummary, accts.Count);
            if (maxrows > 0)
            {
                Table usersTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                int[] cellwidths = new int[] { 17, 15, 20, 10, 20, 23 };

                Paragraph[] paras = new Paragraph[6];
                paras[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S489", "Computer Name"), HorizontalAlignmentType.Center, true, false, false);
                paras[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S612", "Account Name"), HorizontalAlignmentType.Center, true, false, false);
                paras[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S174", "Display Name"), HorizontalAlignmentType.Center, true, false, false);
                paras[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S175", "Enabled"), HorizontalAlignmentType.Center, true, false, false);
                paras[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S487", "Groups"), HorizontalAlignmentType.Center, true, false, false);
                paras[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S166", "Last Login"), HorizontalAlignmentType.Center, true, false, false);
                ReportModernUtil.CreateHeaderRowReportModernization(paras, cellwidths, "", usersTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
                for (int i = 0; i < maxrows; i++)
                {
                    LocalAccount acct = accts[i];
                    Row tableRow = new Row();
                    Cell cell1 = new Cell();
                    Cell cell2 = new Cell();
                    Cell cell3 = new Cell();
                    Cell cell4 = new Cell();
                    Cell cell5 = new Cell();
                    Cell cell6 = new Cell();
                    tableRow.Add(cell1);
                    tableRow.Add(cell2);
                    tableRow.Add(cell3);
                    tableRow.Add(cell4);
                    tableRow.Add(cell5);
                    tableRow.Add(cell6);
                    // The row is appended to the table while its cells are still empty; the cells
                    // are filled further down in the same iteration.
                    ReportModernUtil.AddRowToTableReportModernization(usersTable, tableRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    string name = acct.Name;
                    string fullname = acct.FullName;
                    string status = acct.Disabled ? IL8NHelper._getstring("Full Detail Report", "S112", "disabled") : IL8NHelper._getstring("Full Detail Report", "S115", "enabled");
                    string userGroups = acct.Groups;
                    string lastLogon = acct.LastLogon.ToString();
                    string style = "";
                    // Compares against the literal "disabled", so the "disabled" paragraph style
                    // depends on the localized S112 text matching it; otherwise the row uses
                    // "tabletext".
                    if (status == "disabled")
                    {
                        style = "disabled";
                    }
                    else
                    {
                        style = "tabletext";
                    }

                    // Fetches the base computer record once per account to get the owning
                    // computer's name for the first column.
                    Computer computer = data.GetComputerDetails(acct.ComputerId, AssessmentData.ComputerParts.Base);
                    cell1.Add(OfficeWordAPIUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Center, false, false, false, style));
                    cell2.Add(OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Center, false, false, false, style));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(fullname, HorizontalAlignmentType.Center, false, false, false, style));
                    cell4.Add(OfficeWordAPIUtil.CreateParagraph(status, HorizontalAlignmentType.Center, false, false, false, style));
                    cell5.Add(OfficeWordAPIUtil.CreateParagraph(userGroups, HorizontalAlignmentType.Center, false, false, false, style));
                    string colorForRedParagraphCall = style;
                    bool flagForRedPargraphCall = false;
                    string logonformatted = AssessmentData.GetDateStringOrNever(lastLogon);
                    // An account that has never logged in gets its last login cell marked red and
                    // passed true as the flag argument.
                    if (Utility.IsNeverDateString(logonformatted))
                    {
                        colorForRedParagraphCall = "red";
                        flagForRedPargraphCall = true;
                    }
                    else
                    {
                        try
                        {
                            // The reference date is the assessment run date; a year before 2000,
                            // such as an unset DateTime, is replaced with the current time.
                            DateTime test = data.runDate;
                            if (test.Year < 2000)
                                test = DateTime.Now;
                            // Red when the reference date is strictly more than 30 days after the
                            // last logon. With a logon 31 days before the run date the cell is
                            // red; at exactly 30 days it is not.
                            if (test > acct.LastLogon.AddDays(30))
                            {
                                colorForRedParagraphCall = "red";
                                flagForRedPargraphCall = true;
                            }

                        }
                        catch (Exception)
                        {
                            colorForRedParagraphCall = "red";
                            flagForRedPargraphCall = true;
                        }
                    }
                    // Unlike the other cells, this one uses the colour chosen above as its style
                    // argument, so a red date replaces the "disabled" or "tabletext" style for
                    // that cell.
                    cell6.Add(OfficeWordAPIUtil.CreateParagraph(logonformatted, HorizontalAlignmentType.Center, flagForRedPargraphCall, false, false, colorForRedParagraphCall));
                }
                OfficeWordAPIUtil.TableTextSize(usersTable);
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, usersTable);

                if (data.onlySummary)
                {

                    // With 40 accounts and maxrows of 25, additional is 15 and the trailer reads
                    // "15 additional User" with the HasS suffix for 15, followed by "with Full
                    // Report.".
                    int additional = accts.Count - maxrows;
                    string people = IL8NHelper._getstring("Full Detail Report", "S135", "User");
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                                additional.ToString() + " " +
                                IL8NHelper._getstring("Full Detail Report", "S137", "additional") + " " + people + ComplianceHelper.HasS(additional) + " " +
                                IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."),
                                HorizontalAlignmentType.Center,
                                false,
                                true,
                                false);
                }
            }
            else
            {
                // The empty-case message is assembled from three localized pieces, producing "No
                // Users were found." with the default strings.
                string people = IL8NHelper._getstring("Full Detail Report", "S17", "Users");
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S103", "No") + " " + people + " " + IL8NHelper._getstring("Full Detail Report", "S117", "were found."), HorizontalAlignmentType.Center, false, true, false);
            }
            Profiler.Trace("End");
        }
    }
}
