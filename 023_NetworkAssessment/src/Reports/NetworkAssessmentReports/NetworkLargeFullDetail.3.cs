/*
 * Builds several sections of a network assessment Word report: a checklist of discovery tasks, the
 * assessment summary, domain controllers, FSMO roles, a group policy tree and local workgroup
 * accounts. Each method appends to the WordDocument passed in, using OfficeWordAPIUtil and
 * ComplianceHelper for paragraphs and tables, and places tables through the PageChunkManager.
 * Labels come from IL8NHelper, each with an English fallback. Group policy links are first
 * assembled into a TreeView, annotated with per-folder counts and sorted, then written out
 * recursively as list paragraphs. Each method ends with a Profiler trace.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using Utility;
using Utility.Profiling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail
    {

        /// <summary>
        /// Writes a numbered heading, an intro paragraph and a three-column table of discovery
        /// tasks, with a check mark or an X per task. With count 4 and the title "Discovery Tasks",
        /// the heading reads "4 - Discovery Tasks".
        /// </summary>
        public static void AddDiscoveryTasksTable(ref WordDocument doc, AssessmentData data, PageChunkManager pcm, NetworkLargeFullDetail2Variables networkLargeFullDetailVariables, int count)
        {
            string sectionTitle = "";
            string sectionText = "";
            // Fills sectionTitle and sectionText by ref from the custom report template, given the
            // section key and the two localized strings; both values feed the heading and intro
            // paragraph below.
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                        "Discovery Tasks", IL8NHelper._getstring("Full Detail Report", "S5", "Discovery Tasks"),
                                                        IL8NHelper._getstring("Full Detail Report", "S72", "This table contains a listing of all tasks which were performed as part of this assessment.  Items which do not contain a check were not performed."));
            OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + " - " + sectionTitle, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, HorizontalAlignmentType.Left, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The three widths add up to 100 and match the three header paragraphs and the three
            // cells added to each row.
            int[] widths = new int[] { 5, 35, 60 };
            Table discTable = OfficeWordAPIUtil.BasicTable();
            Paragraph[] discHeaderRowText = new Paragraph[3];
            // The header above the check-mark column is left blank on purpose, since that column
            // holds only the mark.
            discHeaderRowText[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true);
            discHeaderRowText[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S469", "Task"), HorizontalAlignmentType.Left, true);
            discHeaderRowText[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S470", "Description"), HorizontalAlignmentType.Left, true);
            OfficeWordAPIUtil.CreateHeaderRow(discHeaderRowText, widths, "", discTable);
            // The rows appear in the order of the list returned here; nothing below re-sorts it.
            List<DiscoveryTask> sortedTasks = data.GetDiscoveryTasks(false, null, false);
            foreach (DiscoveryTask task in sortedTasks)
            {
                Row tableRow = new Row();

                // Checkbox
                Cell CheckCell = new Cell();
                if (task.discovered)
                {
                    CheckCell.Add(OfficeWordAPIUtil.Check_Mark());
                }
                else
                {
                    // In the cyber-risk category, tasks that were not performed are left out
                    // entirely. The continue runs before any cell is added to the row, so no
                    // partial row reaches the table and only performed tasks are listed.
                    if (networkLargeFullDetailVariables.affectedTextCategory.Equals(CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME)) continue;
                    CheckCell.Add(OfficeWordAPIUtil.X_Mark());
                }

                tableRow.Add(CheckCell);

                // Task
                Cell taskCell = new Cell();
                taskCell.Add(OfficeWordAPIUtil.CreateParagraph(task.task, HorizontalAlignmentType.Left, false));
                tableRow.Add(taskCell);

                // Description
                Cell descriptionCell = new Cell();
                descriptionCell.Add(OfficeWordAPIUtil.CreateParagraph(task.description, HorizontalAlignmentType.Left, false));
                tableRow.Add(descriptionCell);

                // Set the color of what was done - green, red

                OfficeWordAPIUtil.AddRowToTable(discTable, tableRow);
                if (task.discovered)
                {
                    OfficeWordAPIUtil.SetCellTextColor(CheckCell, "green");
                }
                else
                {
                    OfficeWordAPIUtil.SetCellTextColor(CheckCell, "red");
                }
            }

            // Sets the table-wide text size first. The next call then applies size 28 to the check
            // and X marks on top of it, so these two calls must stay in this order.
            OfficeWordAPIUtil.TableTextSize(discTable);
            OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(discTable, 28);
            OfficeWordAPIUtil.TableAlignment(discTable);
            // Hands the finished table to the page chunk manager, which adds it to the document.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, discTable);
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes the assessment summary section by delegating to NetworkLargeFullDetail2 with a
        /// reduced copy of the report variables, then copies the bookmark dictionary back to the
        /// caller.
        /// </summary>
        public static void AddAssessmentSummaryTable(ref WordDocument doc, AssessmentData data, OpenVasBuilder openVasBuilder, bool isHipaa, PageChunkManager pcm, NetworkLargeFullDetail2Variables networkLargeFullDetailVariables, int count)
        {
            // Only these four fields are carried over; every other field of the new variables
            // object keeps its default value.
            var networkLargeFullDetailVariables2 = new NetworkLargeFullDetail2Variables
            {
                _reportStyle = networkLargeFullDetailVariables._reportStyle,
                bookmarkidAndTargetDict = networkLargeFullDetailVariables.bookmarkidAndTargetDict,
                affectedTextCategory = networkLargeFullDetailVariables.affectedTextCategory,
                customReportTemplate = networkLargeFullDetailVariables.customReportTemplate
            };

            // The section heading and text are written before the table, so the table follows them
            // in the document.
            AddAssessmentSummarySectionTitleSectionText(ref doc, data, networkLargeFullDetailVariables2, count);
            // The table itself comes from the NetworkLargeFullDetail2 overload, with the result of
            // GetRenameNoDomainToOther computed from the copied variables.
            NetworkLargeFullDetail2.AddAssessmentSummaryTable(ref doc, data, openVasBuilder, isHipaa, pcm, false, GetRenameNoDomainToOther(networkLargeFullDetailVariables2));

            // Writes the bookmark dictionary back from the copy, so the caller sees it even if the
            // delegated call replaced the dictionary object.
            networkLargeFullDetailVariables.bookmarkidAndTargetDict = networkLargeFullDetailVariables2.bookmarkidAndTargetDict;

            Profiler.Trace("End");
        }

        /// <summary>
        /// Lists the controllers of one domain in a two-column table of short name and status, and
        /// colors offline statuses red.
        /// </summary>
        public static void AddDomainControllersTable(ref WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, PageChunkManager pcm)
        {
            Table table = OfficeWordAPIUtil.BasicTable();
            int[] widths = new int[] { 50, 50 };

            // Keys are controller names and values are status strings; rows follow the
            // dictionary's enumeration order.
            Dictionary<string, string> dict = data.GetDomainControllers(domain.id);

            Paragraph[] titleRowText = new Paragraph[2];
            titleRowText[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S159", "Domain Controller"), HorizontalAlignmentType.Left, true);
            titleRowText[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S209", "Status"), HorizontalAlignmentType.Left, true);
            OfficeWordAPIUtil.CreateHeaderRow(titleRowText, widths, "", table);

            foreach (var element in dict)
            {
                Row row = new Row();
                Cell name = new Cell();
                Cell status = new Cell();

                // Only the short computer name is shown, as returned by
                // Utility.GetComputerShortName for the stored key.
                string nameString = Utility.GetComputerShortName(element.Key);
                string statusString = element.Value;

                name.Add(OfficeWordAPIUtil.CreateParagraph(nameString, HorizontalAlignmentType.Left, false));
                status.Add(OfficeWordAPIUtil.CreateParagraph(statusString, HorizontalAlignmentType.Left, false));

                row.Add(name);
                row.Add(status);

                OfficeWordAPIUtil.AddRowToTable(table, row);
                // Exact, case-sensitive comparison: only a status of "offline" turns red, so
                // "Offline" keeps the default color.
                if (statusString == "offline")
                {
                    OfficeWordAPIUtil.SetCellTextColor(status, "red");
                }
            }

            // Runs before sizing and inserting the table, so a table with only a header row still
            // gets the helper's no-entries handling.
            ComplianceHelper.AddNoEntriesRowToTableIfEmpty(assessmentDoc, table);
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

            Profiler.Trace("End");
        }

        /// <summary>
        /// Builds a three-column table of FSMO roles for one domain (role, holding controller,
        /// best-practice scope). In summary mode it adds a line counting the roles left out.
        /// </summary>
        public static void AddFsmoRolesTable(ref WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, PageChunkManager pcm)
        {
            Table table = OfficeWordAPIUtil.BasicTable();
            int[] widths = new int[] { 34, 33, 33 };
            Paragraph[] titleRowText = new Paragraph[3];
            titleRowText[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S158", "Role"), HorizontalAlignmentType.Left, true);
            titleRowText[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S159", "Domain Controller"), HorizontalAlignmentType.Left, true);
            titleRowText[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S160", "Best Practice"), HorizontalAlignmentType.Left, true);
            OfficeWordAPIUtil.CreateHeaderRow(titleRowText, widths, "", table);

            List<FsmoRole> roles = data.GetFsmoRolesForDomain(domain.id);
            // The loop indexes roles[i] up to max, so the value from GetMaxRows must not exceed
            // roles.Count or the indexer throws.
            int max = ComplianceHelper.GetMaxRows(data.onlySummary, roles.Count);
            for (int i = 0; i < max; i++)
            {
                FsmoRole role = roles[i];
                Paragraph[] rowText = new Paragraph[3];
                string best = string.Empty;
                // Only the DomainSpecific and ForestWide values get a label; any other value
                // leaves the Best Practice cell empty.
                if (role.BestPractice == FsmoBestPractice.DomainSpecific)
                {
                    best = IL8NHelper._getstring("Full Detail Report", "S107", "Domain Specific");
                }
                else if (role.BestPractice == FsmoBestPractice.ForestWide)
                {
                    best = IL8NHelper._getstring("Full Detail Report", "S108", "Forest Wide");
                }
                rowText[0] = OfficeWordAPIUtil.CreateParagraph(role.Role, HorizontalAlignmentType.Left);
                rowText[1] = OfficeWordAPIUtil.CreateParagraph(role.DomainController, HorizontalAlignmentType.Left);
                rowText[2] = OfficeWordAPIUtil.CreateParagraph(best, HorizontalAlignmentType.Left);
                // Rows here are built with CreateRow and the same widths as the header, unlike the
                // domain controller table, which assembles its cells one by one.
                OfficeWordAPIUtil.CreateRow(rowText, widths, table);
            }

            ComplianceHelper.AddNoEntriesRowToTableIfEmpty(assessmentDoc, table);
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

            if (data.onlySummary)
            {
                // additional is the number of roles not shown. For example, with 5 roles and max 3
                // the line starts "2 additional FSMO Role", followed by ComplianceHelper.HasS for
                // 2 and "with Full Report.".
                int additional = roles.Count - max;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, additional.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S161", "additional FSMO Role") + ComplianceHelper.HasS(additional, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Left, false, true, true);
            }

            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes the domain name, then a tree of group policy links grouped by folder path, where
        /// each folder node is annotated with its link counts. Unlinked policies sit directly under
        /// the root.
        /// </summary>
        public static void AddGroupPolicyList(ref WordDocument doc, AssessmentData data, SqlDomain domain, bool isHipaa)
        {
            // A null domain name is written as an empty string rather than passed on as null.
            ComplianceHelper.AddListParagraph(domain.name ?? "", 0, true, "", doc);
            List<SqlGroupPolicy> policies = data.GetSqlGroupPolicies(domain.id);

            int count = 0;
            // The extra argument 10 is passed to GetMaxRows here, unlike the other tables in this
            // file.
            int max = ComplianceHelper.GetMaxRows(data.onlySummary, policies.Count, 10);

            // Create a default root node to be compatible with how we generate trees elsewhere
            TreeView gpTreeview = new TreeView();
            // defaultNode is the invisible root of the tree: only its children and their
            // descendants reach the document.
            TreeNode defaultNode = new TreeNode();
            gpTreeview.Nodes.Add(defaultNode);

            // Create a dictionary entry for each unique GPO path used by the domain. This entry will
            // allow us to easily increment the count for that path node every time we iterate through
            // a corresponding GPO link.
            Dictionary<string, GroupPolicyNode> folderPaths = new Dictionary<string, GroupPolicyNode>();
            foreach (SqlGroupPolicy policy in policies)
            {
                // Handle a special case where there's a GPO ready to be linked, but there were no GPO links discovered
                if (policy.links.Count < 1)
                {
                    // Policies with no links hang directly under the root with the tag
                    // "UnlinkedGroupPolicy", which AddGpNodeToDoc checks for to write them as
                    // plain entries.
                    var unlinkedNode = defaultNode.Nodes.Add(policy.displayName);
                    unlinkedNode.Tag = "UnlinkedGroupPolicy";
                }
                else
                {
                    GroupPolicyNode gpInfo = new GroupPolicyNode();
                    string linkState = "";

                    foreach (SqlGroupPolicyLink link in policy.links)
                    {
                        TreeNode currentNode = defaultNode;

                        // For example, the path "/corp.local/Sales/East" splits into "",
                        // "corp.local", "Sales" and "East"; the leading empty part is why the loop
                        // below starts at index 1.
                        string[] parts = link.path.Split('/');
                        // First part is blank, so we need at least second item.
                        if (parts.Length < 2)
                        {
                            // A path with no '/' splits into a single part, so the policy is added
                            // straight under the root with its link state and no folder counts.
                            if (link.enabled)
                            {
                                gpInfo.enabled++;
                                linkState = "ENABLED";
                            }
                            else
                            {
                                gpInfo.disabled++;
                                linkState = "DISABLED";
                            }
                            ComplianceHelper.AddToTree(currentNode, policy.displayName, linkState);
                        }
                        else
                        {
                            for (int i = 1; i < parts.Length; i++)
                            {
                                // Each AddToTree call returns the node for that path segment,
                                // which becomes the parent of the next segment; the last one is
                                // the folder the link points at.
                                currentNode = ComplianceHelper.AddToTree(currentNode, parts[i]);
                            }
                            // The lower-cased FullPath is the dictionary key, so two paths that
                            // differ only in letter case share one folder entry and one set of
                            // counts.
                            string location = currentNode.FullPath.ToLower();
                            GroupPolicyNode dirInfo = null;
                            // Add a new entry to our folder path list if we haven't encountered this folder path before
                            if (!folderPaths.ContainsKey(location))
                            {
                                dirInfo = new GroupPolicyNode();
                                dirInfo.node = currentNode;
                                folderPaths.Add(location, dirInfo);
                            }
                            else
                            {
                                dirInfo = folderPaths[location];
                            }

                            // total counts every link at this folder across all policies, so a
                            // folder with three linked policies ends with total 3.
                            folderPaths[location].total++;
                            linkState = "";
                            if (link.enabled)
                            {
                                folderPaths[location].enabled++;
                                linkState = "ENABLED";
                            }
                            else
                            {
                                folderPaths[location].disabled++;
                                linkState = "DISABLED";
                            }

                            // Adds the policy itself as a leaf under its folder, tagged with
                            // ENABLED or DISABLED for the formatting in AddGpNodeToDoc.
                            currentNode = ComplianceHelper.AddToTree(currentNode, policy.displayName, linkState);
                        }
                    }
                }
            }

            foreach (GroupPolicyNode info in folderPaths.Values)
            {
                if (info.total < 1) continue;
                // Appends the counts to the folder text. For example, total 3 and enabled 2 gives
                // " (3-GPO, 2-Enabled)".
                info.node.Text += string.Format(" ({0}-GPO, {1}-Enabled)", info.total, info.enabled);
            }

            // Sorting happens after the counts are appended, so the sorter compares the annotated
            // node texts.
            gpTreeview.TreeViewNodeSorter = new GpoNodeSorter();
            gpTreeview.Sort();

            // The root node is skipped; its children are written depth-first by AddGpNodeToDoc.
            foreach (TreeNode node in defaultNode.Nodes)
            {
                AddGpNodeToDoc(node, doc, isHipaa);
            }

            if (data.onlySummary)
            {
                // additional is computed from count and max, and the result is written before
                // "additional Group Policy Object".
                int additional = count - max;
                OfficeApiUtil.AddParagraph(doc, additional.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S155", "additional Group Policy Object") + ComplianceHelper.HasS(additional, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Left, _defaultFontName, 20, false, true);
            }

            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes one tree node as a list paragraph at its tree level, then recurses into its
        /// children, so the output is in pre-order with nesting shown by level. The node's Tag
        /// picks the formatting.
        /// </summary>
        public static void AddGpNodeToDoc(TreeNode node, WordDocument doc, bool isHipaa)
        {
            try
            {
                // A node without a Tag yields null here; a Tag that is not a string throws
                // InvalidCastException, which the catch below handles.
                var tagValue = (string)node.Tag;
                if (tagValue == "UnlinkedGroupPolicy")
                {
                    ComplianceHelper.AddListParagraph(node.Text, node.Level, false, "", doc);
                }
                else
                {
                    // 'tag' holds the link state where needed. First layer of nodes will not have 'tag'.
                    if (!string.IsNullOrEmpty(tagValue))
                    {
                        // The link state is a string value, 'ENABLED' if enabled.
                        if (node.Tag.ToString() == "ENABLED")
                        {
                            // In HIPAA reports an enabled link is written plainly; otherwise it is
                            // written with true and the color green. Disabled links are always
                            // plain.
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
                    else
                    {
                        ComplianceHelper.AddListParagraph(node.Text, node.Level, true, "", doc);
                    }
                }

                // Children are written after their parent, which keeps the nesting order of the
                // tree in the document.
                foreach (TreeNode child in node.Nodes)
                {
                    AddGpNodeToDoc(child, doc, isHipaa);
                }
            }
            catch (Exception e)
            {
                // An exception is caught inside the call for the node that failed, so only that
                // node's remaining subtree is lost; the parent's loop goes on to the next sibling.
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Lists local accounts of a workgroup domain in a six-column table, with stale or
        /// never-used logons in red bold. If no rows are to be shown, it writes a "no users"
        /// sentence instead.
        /// </summary>
        public static void AddWorkgroupUsersTable(ref WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, PageChunkManager pcm)
        {
            int num = 0; // number of rows to show
            List<LocalAccount> local = data.GetLocalAccountsForDomain(domain.id);
            // num decides the branch: zero skips the table entirely and writes the "No Users were
            // found." sentence below.
            num = ComplianceHelper.GetMaxRows(data.onlySummary, local.Count);
            if (num > 0)
            {
                // Create the table
                Table table = OfficeWordAPIUtil.BasicTable();
                // create the first row
                int[] widths = new int[] { 17, 15, 20, 10, 20, 23 };
                Paragraph[] titleRowText = new Paragraph[6];
                titleRowText[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S489", "Computer Name"), HorizontalAlignmentType.Left, true);
                titleRowText[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S612", "Account Name"), HorizontalAlignmentType.Left, true);
                titleRowText[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S174", "Display Name"), HorizontalAlignmentType.Left, true);
                titleRowText[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S175", "Enabled"), HorizontalAlignmentType.Left, true);
                titleRowText[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S487", "Groups"), HorizontalAlignmentType.Left, true);
                titleRowText[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S166", "Last Login"), HorizontalAlignmentType.Left, true);
                OfficeWordAPIUtil.CreateHeaderRow(titleRowText, widths, "", table);
                // create the other rows
                for (int i = 0; i < num; i++)
                {
                    LocalAccount account = local[i];
                    // create the row
                    Row row = new Row();
                    Cell name = new Cell();
                    Cell osName = new Cell();
                    Cell fqdn = new Cell();
                    Cell enabled = new Cell();
                    Cell groups = new Cell();
                    Cell lastLogin = new Cell();
                    row.Add(name);
                    row.Add(osName);
                    row.Add(fqdn);
                    row.Add(enabled);
                    row.Add(groups);
                    row.Add(lastLogin);
                    OfficeWordAPIUtil.AddRowToTable(table, row);
                    // fill the row
                    string namevalue = account.Name;
                    string fqdnvalue = account.FullName;
                    string enabledvalue = (account.Disabled ? IL8NHelper._getstring("Full Detail Report", "S112", "disabled") : IL8NHelper._getstring("Full Detail Report", "S115", "enabled"));
                    string groupvalue = account.Groups;
                    string lastLoginvalue = account.LastLogon.ToString();
                    string comparestring = "";
                    // comparestring is passed as the last argument of each cell's paragraph. It
                    // becomes "disabled" only when enabledvalue equals the literal "disabled";
                    // otherwise "tabletext" is used.
                    if (enabledvalue == "disabled")
                    {
                        comparestring = "disabled";
                    }
                    else
                    {
                        comparestring = "tabletext"; // not disable so that alter table call will not color it
                    }

                    // Looks up the owning computer for each row, so the first column shows the
                    // computer name rather than anything stored on the account.
                    var computer = data.GetComputerDetails(account.ComputerId, AssessmentData.ComputerParts.Base); // Useful to display local account type and information
                    name.Add(OfficeWordAPIUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Left, false, false, false, comparestring));
                    osName.Add(OfficeWordAPIUtil.CreateParagraph(namevalue, HorizontalAlignmentType.Left, false, false, false, comparestring));
                    fqdn.Add(OfficeWordAPIUtil.CreateParagraph(fqdnvalue, HorizontalAlignmentType.Left, false, false, false, comparestring));                    
                    enabled.Add(OfficeWordAPIUtil.CreateParagraph(enabledvalue, HorizontalAlignmentType.Left, false, false, false, comparestring));
                    groups.Add(OfficeWordAPIUtil.CreateParagraph(groupvalue, HorizontalAlignmentType.Left, false, false, false, comparestring));
                    string comparestring2 = comparestring;
                    bool isbold = false;
                    // The raw last-logon text is turned into either a date string or a never
                    // string; the check below tests which one came back.
                    string lastLoginvalueEditted = AssessmentData.GetDateStringOrNever(lastLoginvalue);

                    // An account that never logged on is always flagged red and bold.
                    if (Utility.IsNeverDateString(lastLoginvalueEditted))
                    {
                        comparestring2 = "red";
                        isbold = true;
                    }
                    else
                    {
                        DateTime runDate = DateTime.Now;

                        try
                        {
                            runDate = data.runDate;

                            // A run date with a year before 2000 is treated as unset and replaced
                            // by the current time. For example, if the run date is 45 days after
                            // the last logon, 45 is more than 30 and the cell turns red and bold;
                            // at 20 days it keeps the row's style.
                            if (runDate.Year < 2000) runDate = DateTime.Now;
                            if (runDate > account.LastLogon.AddDays(30))
                            {
                                comparestring2 = "red";
                                isbold = true;
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception while reading the run date or adding days also marks
                            // the cell red and bold, so a failure shows as stale instead of being
                            // hidden.
                            comparestring2 = "red";
                            isbold = true;
                        }
                    }
                    // Only the Last Login cell uses comparestring2 and isbold; the other five
                    // cells keep the row-wide comparestring.
                    lastLogin.Add(OfficeWordAPIUtil.CreateParagraph(lastLoginvalueEditted, HorizontalAlignmentType.Left, isbold, false, false, comparestring2));
                }
                OfficeWordAPIUtil.TableTextSize(table);
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

                if (data.onlySummary)
                {
                    // additional is the number of accounts not shown, local.Count minus num; it
                    // leads the summary line and is passed to HasS.
                    int additional = local.Count - num;
                    string userS = IL8NHelper._getstring("Full Detail Report", "S135", "User");
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, additional.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S137", "additional") + " " + userS + ComplianceHelper.HasS(additional, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Left, false, true, false);
                }
            }
            else
            {
                string doNot = IL8NHelper._getstring("Full Detail Report", "S17", "Users");
                // Builds the sentence from three localized pieces, for example "No Users were
                // found.".
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S103", "No") + " " + doNot + " " + IL8NHelper._getstring("Full Detail Report", "S117", "were found."), HorizontalAlignmentType.Left, false, true, false);
            }

            Profiler.Trace("End");
        }
    }
}
