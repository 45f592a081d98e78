/*
 * Builds the domain sections of the technical assessment Word report: domain controller and FSMO
 * role tables, a group policy tree, local and workgroup account tables, and the active and
 * inactive computer tables. Each table method reads rows from AssessmentData, lays them out with
 * the ReportModernUtil and OfficeWordAPIUtil helpers, and adds the table to the document through
 * the PageChunkManager. In summary mode (data.onlySummary) row counts come from
 * ComplianceHelper.GetMaxRows, and some sections then add a line saying how many more entries the
 * full report holds. Group policy links are first assembled into an in-memory TreeView of OU
 * paths, counted and sorted, then written out recursively as list paragraphs. Each public builder
 * brackets its work with Profiler.Trace start and end calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Capabilities;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Footnotes;
using Independentsoft.Office.Word.Paragraphs;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.TextBox;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Rendering;
using Newtonsoft.Json;
using NetworkAssessment.IL8N;
using NetworkAssessment.linux;
using NetworkAssessment.macos;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.TableBuilders;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using Utility;
using Utility.Network;
using Utility.Profiling;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class TechnicalAssessment
    {
        /// <summary>
        /// Writes a two-column table of every domain controller that GetDomainControllers returns
        /// for the domain, keyed by controller name with its status as the value; no summary limit
        /// is applied here.
        /// </summary>
        public static void AddDomainControllersTable(ref WordDocument assessmentDoc, AssessmentData data,
            SqlDomain domain, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] colsDomainControllers = {50, 50};
            Dictionary<string, string> controllers = data.GetDomainControllers(domain.id);
            ReportModernUtil.CreateHeaderRowReportModernization
            (new Paragraph[]
                {
                    OfficeWordAPIUtil.CreateParagraph(
                        IL8NHelper._getstring(category, "S159", "Domain Controller"),
                        HorizontalAlignmentType.Left, true),
                    OfficeWordAPIUtil.CreateParagraph(
                        IL8NHelper._getstring(category, "S209", "Status"), HorizontalAlignmentType.Left,
                        true)
                }
                , colsDomainControllers, "", table, true, false,
                OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);
            foreach (KeyValuePair<string, string> controller in controllers)
            {
                var row = new Row();
                var nameCell = new Cell();
                var statusCell = new Cell();

                // Only the short computer name is shown, so a fully qualified controller name is
                // cut down by Utility.GetComputerShortName before it goes into the cell.
                var dcName = Utility.GetComputerShortName(controller.Key);
                var dcStatus = controller.Value;

                nameCell.Add(OfficeWordAPIUtil.CreateParagraph(dcName, HorizontalAlignmentType.Left,
                    false, false, false));
                statusCell.Add(OfficeWordAPIUtil.CreateParagraph(dcStatus, HorizontalAlignmentType.Left,
                    false, false, false));
                row.Add(nameCell);
                row.Add(statusCell);
               
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1,
                    OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
                // The match is exact and case-sensitive, so only the status string "offline" turns
                // the status cell red; any other spelling keeps the default text color. The color
                // is set on the cell after the row has been handed to the table.
                if (dcStatus == "offline")
                {
                    OfficeWordAPIUtil.SetCellTextColor(statusCell, "red");
                }
            }
            // When the domain has no controllers the table holds only its header, and this helper
            // is given the chance to add a no-entries row before sizing and placement.
            ComplianceHelper.AddNoEntriesRowToTableIfEmpty(assessmentDoc, table);
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc,pcm, table);
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes a three-column table of role, holding controller and best-practice scope for each
        /// FSMO role of the domain, followed by a count of omitted roles when only the summary is
        /// produced.
        /// </summary>
        public static void AddFsmoRolesTable(ref WordDocument assessmentDoc, AssessmentData data,
            SqlDomain domain, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] colsFSMORoles = {34, 33, 33};
            ReportModernUtil.CreateHeaderRowReportModernization(new Paragraph[]
                {
                    OfficeWordAPIUtil.CreateParagraph(
                        IL8NHelper._getstring(category, "S158", "Role"), HorizontalAlignmentType.Left,true),
                    OfficeWordAPIUtil.CreateParagraph(
                        IL8NHelper._getstring(category, "S159", "Domain Controller"), HorizontalAlignmentType.Left,true),
                    OfficeWordAPIUtil.CreateParagraph(
                        IL8NHelper._getstring(category, "S160", "Best Practice"), HorizontalAlignmentType.Left,true)
                }
                , colsFSMORoles, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false); 
            var rolesList = data.GetFsmoRolesForDomain(domain.id);
            // The loop bound comes from GetMaxRows, which takes the summary flag and the full role
            // count; the rows are read from rolesList by index in the order GetFsmoRolesForDomain
            // returned them.
            var maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, rolesList.Count);
            for (var i = 0; i < maxRows; i++)
            {
                var r = rolesList[i];
                var cells = new Paragraph[3];
                var bestPractice = string.Empty;
                // Only DomainSpecific and ForestWide map to localized labels; any other
                // FsmoBestPractice value leaves the third cell empty.
                if (r.BestPractice == FsmoBestPractice.DomainSpecific)
                {
                    bestPractice = IL8NHelper._getstring(category, "S107", "Domain Specific");
                }
                else if (r.BestPractice == FsmoBestPractice.ForestWide)
                {
                    bestPractice = IL8NHelper._getstring(category, "S108", "Forest Wide");
                }
                cells[0] = OfficeWordAPIUtil.CreateParagraph(r.Role, HorizontalAlignmentType.Left);
                cells[1] = OfficeWordAPIUtil.CreateParagraph(r.DomainController, HorizontalAlignmentType.Left);
                cells[2] = OfficeWordAPIUtil.CreateParagraph(bestPractice, HorizontalAlignmentType.Left);
                ReportModernUtil.CreateRowReportModernization(cells, colsFSMORoles, table, "", 1);
            }
            ComplianceHelper.AddNoEntriesRowToTableIfEmpty(assessmentDoc, table);
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc,pcm, table);

            // The footnote count is the full list minus the rows written; for example 5 roles with
            // maxRows 3 gives "2 additional FSMO Role" plus whatever suffix HasS returns for 2,
            // then "with Full Report.".
            if (data.onlySummary)
            {
                var extra = rolesList.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                    extra + " " + IL8NHelper._getstring(category, "S161", "additional FSMO Role") +
                    ComplianceHelper.HasS(extra,Survey.Model.Survey.InFormModule.NA) + " " +
                    IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Left, false,
                    true, true);
            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes one tree node as a list paragraph at its own tree level and then recurses into
        /// its children depth first, so the document lists a parent before its subtree.
        /// </summary>
        public static void AddGpNodeToDoc(TreeNode node, WordDocument doc, bool isHipaa)
        {
            try
            {
                // when HIPAA is turned on, we should not hightlight enabled gpolicy to green color, it's confusing user
                var flag = (string) node.Tag;
                // The Tag is cast to string, so a non-string Tag throws here and ends up in the
                // catch below. Unlinked GPOs are written plain, with no highlight flag and no
                // color.
                if (flag == "UnlinkedGroupPolicy")
                {
                    ComplianceHelper.AddListParagraph(node.Text, node.Level, false, "", doc);
                }
                else
                {
                    if (!string.IsNullOrEmpty(flag))
                    {
                        if (node.Tag.ToString() == "ENABLED")
                        {
                            // An ENABLED link is written with the flag set and the color green,
                            // except when isHipaa is true, where it is written like a disabled
                            // link.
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
                            // Any other non-empty tag, such as DISABLED, gets the plain style.
                            ComplianceHelper.AddListParagraph(node.Text, node.Level, false, "", doc);
                        }
                    }
                    else
                    {
                        // Nodes with no tag are written with the flag set and no color.
                        ComplianceHelper.AddListParagraph(node.Text, node.Level, true, "", doc);
                    }
                }

                // Each child is handled by its own recursive call with its own try/catch, so a
                // failure in one child's subtree is printed to the console and the parent carries
                // on with the remaining siblings.
                foreach (TreeNode n in node.Nodes)
                {
                    AddGpNodeToDoc(n, doc, isHipaa);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Writes the domain name and then the domain's group policy objects as an indented tree of
        /// OU paths, with each GPO placed under the OUs it is linked to and tagged with its link
        /// status.
        /// </summary>
        public static void AddGroupPolicyList(ref WordDocument doc, AssessmentData data,
            SqlDomain domain, bool isHipaa)
        {
            Profiler.Trace("Start");
            // A null domain name is written as an empty heading at level 0 so that the GPO entries
            // below still start under a heading.
            ComplianceHelper.AddListParagraph(domain.name ?? "", 0, true, "", doc);
            var gpoList = data.GetSqlGroupPolicies(domain.id);
            var allGpos = gpoList.Count;
            var maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, gpoList.Count, 10);
            // The TreeView is never shown. It is used as an in-memory tree so that its nodes'
            // FullPath and its sorter can be used. The root node has no text and is itself never
            // written; only its children are passed to AddGpNodeToDoc.
            var gpNodesTreeView = new TreeView();
            var gpNodesRoot = new TreeNode();
            gpNodesTreeView.Nodes.Add(gpNodesRoot);
            // Maps the lowercased FullPath of each OU node to a GroupPolicyNode that counts the
            // links made under that OU.
            var OUtoGPOTreeNodeMap = new Dictionary<string, GroupPolicyNode>();
            foreach (var gpo in gpoList)
            {
                // A GPO with no links appears once, directly under the root, tagged so that
                // AddGpNodeToDoc writes it unhighlighted.
                if (gpo.links.Count < 1)
                {
                    // create a node of just the Name of the GPO, marked as not linked
                    var gpoNode = gpNodesRoot.Nodes.Add(gpo.displayName);
                    gpoNode.Tag = "UnlinkedGroupPolicy";
                }
                else
                {
                    var gpoDataTotal = new GroupPolicyNode();
                    var gpoLinkStatus = "";
                    foreach (var link in gpo.links)
                    {
                        var parFunc = gpNodesRoot;
                        // A link path with no '/' gives a single segment, and the GPO is attached
                        // directly to the root with its status. Otherwise the segments from index
                        // 1 onward are walked as nested OUs. For example "a/b/c" attaches b under
                        // the root, then c under b, and the GPO under c.
                        var OUList = link.path.Split('/');
                        if (OUList.Length < 2)
                        {
                            if (link.enabled)
                            {
                                // These counters belong to a GroupPolicyNode local to this GPO;
                                // only the map entries below feed the OU captions.
                                gpoDataTotal.enabled += 1;
                                gpoLinkStatus = "ENABLED";
                            }
                            else
                            {
                                gpoDataTotal.disabled += 1;
                                gpoLinkStatus = "DISABLED";
                            }
                            ComplianceHelper.AddToTree(parFunc, gpo.displayName, gpoLinkStatus);
                        }
                        else
                        {
                            for (var j = 1; j < OUList.Length; j++)
                            {
                                parFunc = ComplianceHelper.AddToTree(parFunc, OUList[j]);
                            }
                            // here we have the full path of the OU tree in FullPath
                            var OUFullPath = parFunc.FullPath.ToLower();
                            GroupPolicyNode gPolicyTemp;
                            if (!OUtoGPOTreeNodeMap.ContainsKey(OUFullPath))
                            {
                                gPolicyTemp = new GroupPolicyNode {node = parFunc};
                                OUtoGPOTreeNodeMap.Add(OUFullPath, gPolicyTemp);
                            }
                            else
                            {
                                gPolicyTemp = OUtoGPOTreeNodeMap[OUFullPath];
                            }

                            // The lookup goes through the map, which holds the same object as
                            // gPolicyTemp, so the counts land on the shared per-OU entry.
                            OUtoGPOTreeNodeMap[OUFullPath].total += 1;

                             
                            gpoLinkStatus = "";
                            if (link.enabled)
                            {
                                OUtoGPOTreeNodeMap[OUFullPath].enabled += 1;
                                gpoLinkStatus = "ENABLED"; //green coloring
                            }

                            else
                            {
                                OUtoGPOTreeNodeMap[OUFullPath].disabled += 1;
                                gpoLinkStatus = "DISABLED";
                            }

                            // The GPO becomes a child of the deepest OU node. Its tag is the
                            // status of this link, so a GPO linked to several OUs can show as
                            // enabled under one and disabled under another.
                            ComplianceHelper.AddToTree(parFunc, gpo.displayName, gpoLinkStatus);
                        }
                    }

                  
                }
            }

            // go through the list of OU in dict to get total, enabled, disabled for the node.text part
            foreach (var process in OUtoGPOTreeNodeMap.Values)
            {
                if(process.total <1)
                {
                }
                else
                    process.node.Text += string.Format(" ({0}-GPO, {1}-Enabled)", process.total, process.enabled);
            }

            // Sorting runs after the captions are changed, so GpoNodeSorter compares the final
            // node text.
            gpNodesTreeView.TreeViewNodeSorter = new GpoNodeSorter();
            gpNodesTreeView.Sort();

            foreach (TreeNode gpNode in gpNodesRoot.Nodes)
            {
                AddGpNodeToDoc(gpNode, doc, isHipaa);
            }
            // The summary note uses the full GPO count minus maxRows (default cap argument 10).
            // For example 25 GPOs with maxRows 10 reports 15 additional objects.
            if (data.onlySummary)
            {
                var extra = allGpos - maxRows;
                OfficeApiUtil.AddParagraph(doc,
                    extra + " " + IL8NHelper._getstring(category, "S155", "additional Group Policy Object") +
                    ComplianceHelper.HasS(extra,Survey.Model.Survey.InFormModule.NA) + " " +
                    IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Left,
                    _defaultFontName, 20, false, true);
            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes a six-column table of the local accounts recorded for a domain's computers, or a
        /// not-found statement when GetMaxRows gives zero.
        /// </summary>
        public static void AddWorkgroupUsersTable(ref WordDocument assessmentDoc, AssessmentData data,
            SqlDomain domain, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            var maxRows = 0;
            var localAccounts = data.GetLocalAccountsForDomain(domain.id);
            maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, localAccounts.Count);
            if (maxRows > 0)
            {
                var table =
                    ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                // Column widths line up by position with the six header paragraphs and the six
                // cells added to each row below.
                int[] colsLocalAccounts = {17, 15, 20, 10, 20, 23};

                ReportModernUtil.CreateHeaderRowReportModernization
                (new Paragraph[]
                    {
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring(category, "S489", "Computer Name"),
                            HorizontalAlignmentType.Left, true),
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring(category, "S486", "Account Name"),
                            HorizontalAlignmentType.Left, true),
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring(category, "S174", "Display Name"),
                            HorizontalAlignmentType.Left, true),
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring(category, "S175", "Enabled"), HorizontalAlignmentType.Left,
                            true),
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring(category, "S487", "Groups"), HorizontalAlignmentType.Left,
                            true),
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring(category, "S166", "Last Login"), HorizontalAlignmentType.Left,
                            true)
                    }
                    , colsLocalAccounts, "", table, true, false,
                    OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false); 

                for (var i = 0; i < maxRows; i++)
                {
                    var account = localAccounts[i];
                    var row = new Row();
                    var computerCell = new Cell();
                    var nameCell = new Cell();
                    var displayNameCell = new Cell();
                    var enabledCell = new Cell();
                    var groupsCell = new Cell();
                    var lastLoginCell = new Cell();
                    row.Add(computerCell);
                    row.Add(nameCell);
                    row.Add(displayNameCell);
                    row.Add(enabledCell);
                    row.Add(groupsCell);
                    row.Add(lastLoginCell);
                    // The row is added to the table while its cells are still empty; the cells are
                    // filled afterward through the cell variables kept in this loop.
                    ReportModernUtil.AddRowToTableReportModernization(table, row, 1,
                        OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

                    var accountName = account.Name;
                    var displayName = account.FullName;
                    var enabled = account.Disabled
                        ? IL8NHelper._getstring(category, "S112", "disabled")
                        : IL8NHelper._getstring(category, "S115", "enabled");
                    var groups = account.Groups;
                    var lastLogon = account.LastLogon.ToString();
                    // Disabled accounts use the "disabled" style for every cell, and enabled ones
                    // use "tabletext". The last-login cell may override this with red.
                    var style = account.Disabled ? "disabled" : "tabletext";

                    // The computer name is looked up per row using the account's ComputerId,
                    // asking only for the base computer details.
                    var computer = data.GetComputerDetails(account.ComputerId, AssessmentData.ComputerParts.Base);
                    computerCell.Add(OfficeWordAPIUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Left,
                        false, false, false, style));
                    nameCell.Add(OfficeWordAPIUtil.CreateParagraph(accountName, HorizontalAlignmentType.Left,
                        false, false, false, style));
                    displayNameCell.Add(OfficeWordAPIUtil.CreateParagraph(displayName, HorizontalAlignmentType.Left,
                        false, false, false, style));
                    enabledCell.Add(OfficeWordAPIUtil.CreateParagraph(enabled, HorizontalAlignmentType.Left,
                        false, false, false, style));
                    groupsCell.Add(OfficeWordAPIUtil.CreateParagraph(groups, HorizontalAlignmentType.Left,
                        false, false, false, style));

                    var lastLoginStyle = style;
                    var lastLoginBold = false;
                    // A logon value that GetDateStringOrNever turns into a "never" string is
                    // flagged red and bold straight away.
                    var lastLogin = AssessmentData.GetDateStringOrNever(lastLogon);
                    if (Utility.IsNeverDateString(lastLogin))
                    {
                        lastLoginStyle = "red";
                        lastLoginBold = true;
                    }
                    else
                    {
                        try
                        {
                            var runDate = data.runDate;
                            // A run date before the year 2000 is taken as not recorded and
                            // replaced by the current time, so the staleness check still has a
                            // reference date.
                            if (runDate.Year < 2000) runDate = DateTime.Now;
                            // A last logon more than 30 days before the run date is flagged. For
                            // example a run date 45 days after the last logon gives red bold text,
                            // while one 20 days after keeps the row style.
                            if (runDate > account.LastLogon.AddDays(30))
                            {
                                lastLoginStyle = "red";
                                lastLoginBold = true;
                            }
                        }
                        catch (Exception)
                        {
                            lastLoginStyle = "red";
                            lastLoginBold = true;
                        }
                    }
                    lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(lastLogin, HorizontalAlignmentType.Left,
                        lastLoginBold, false, false, lastLoginStyle));
                }
                OfficeWordAPIUtil.TableTextSize(table);
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

                if (data.onlySummary)
                {
                    var extra = localAccounts.Count - maxRows;
                    var nameSingular = IL8NHelper._getstring(category, "S135", "User");
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                        extra + " " + IL8NHelper._getstring(category, "S137", "additional") + " " + nameSingular +
                        ComplianceHelper.HasS(extra, Survey.Model.Survey.InFormModule.NA) + " " +
                        IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Left,
                        false, true, false);
                }
            }
            else
            {
                AddNotFoundStatement(ref assessmentDoc,
                    IL8NHelper._getstring(category, "S17", "Users"));
            }

            Profiler.Trace("End");
        }

       
        /// <summary>
        /// Builds one combined local accounts table from the Windows, macOS and Linux user lists,
        /// each row wrapped in LocalAccountRow, or a not-found statement when there are no rows to
        /// show.
        /// </summary>
        public static void AddLocalAccountsTable(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            Profiler.Trace("Start");

            var maxRows = 0;
            var windowsAccounts = data.GetLocalAccounts();
            var macAccounts = data.GetMacUsers();
            var linuxAccounts =data.GetLinuxUsers();
            
            // The row limit is based on the combined count of all three platforms, so in summary
            // mode the cap applies to the merged list and not to each platform separately.
            var totalAccounts = windowsAccounts.Count + macAccounts.Count + linuxAccounts.Count;
            maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, totalAccounts);
            if (maxRows > 0)
            {
                var wAccounts = windowsAccounts.Select(localAccount => new LocalAccountRow(localAccount,data));
                var mAccounts = macAccounts.Select(macUser => new LocalAccountRow(macUser,data));
                var lAccounts = linuxAccounts.Select(linuxUser => new LocalAccountRow(linuxUser,data));
                
                // Union removes rows that LocalAccountRow equality treats as duplicates. The
                // merged rows are ordered by computer and then account name before Take keeps the
                // first maxRows, so in summary mode the rows kept are the first ones in that
                // order.
                var accounts = wAccounts.Union(mAccounts).Union(lAccounts).OrderBy(r => r.Computer).ThenBy(r => r.AccountName)
                    .Take(maxRows).ToList();
                var accountsDataTable = new DataTableBuilder<LocalAccountRow>()
                    .WithColumn(17,IL8NHelper._getstring(category, "S489", "Computer Name"),  r => r.Computer,
                        HorizontalAlignmentType.Left)
                    .WithColumn(15,IL8NHelper._getstring(category, "S486", "Account Name"),  r => r.AccountName,
                        HorizontalAlignmentType.Left)
                    .WithColumn(20,IL8NHelper._getstring(category, "S174", "Display Name"),  r => r.DisplayName,
                        HorizontalAlignmentType.Left)
                    .WithColumn(10,IL8NHelper._getstring(category, "S175", "Enabled"),  r => r.EnabledString(),
                        HorizontalAlignmentType.Left)
                    .WithColumn(20,IL8NHelper._getstring(category, "S487", "Groups"),  r => r.Groups,
                        HorizontalAlignmentType.Left)
                    .WithColumn(23,IL8NHelper._getstring(category, "S166", "Last Login"),  r => r.LastLogin,
                        HorizontalAlignmentType.Left)
                    .WithGrayedRowRule(r => !r.Enabled)
                    .WithRedBoldCellRule(r => r.HighlightLastLogin, 5)
                    .WithData(accounts);
                OfficeWordAPIUtil.AddTableChunkable(ref assessmentDoc, accountsDataTable, pcm);

                // An asterisk in any shown Last Login value triggers the footnote explaining
                // missing year data; the check looks only at the rows actually written.
                var accountsLastLoginContainsAsterisk = accounts.Any(r => r.LastLogin.Contains('*'));
                AddMacLinuxDataCollectionYearDataNotCollectedText(ref assessmentDoc, accountsLastLoginContainsAsterisk, macAccounts, linuxAccounts);
            }
            else
            {
                // The not-found label is read from the FullDetailExcelReport string category, not
                // from this report's category.
                AddNotFoundStatement(ref assessmentDoc,
                    IL8NHelper._getstring("FullDetailExcelReport", "S442", "Local Accounts"));
            }

            Profiler.Trace("End");
        }
        
        /// <summary>
        /// Returns true when at least one row's Last Login text contains '*'. An empty sequence
        /// gives false.
        /// </summary>
        public static bool LocalAccountsLastLoginContainsAsterisk(IEnumerable<LocalAccountRow> accounts)
        {
            var accountsLastLoginContainsAsterisk = accounts.Any(r => r.LastLogin.Contains('*'));
            return accountsLastLoginContainsAsterisk;
        }
        
        /// <summary>
        /// Adds a footnote explaining the asterisk in Last Login, worded by which platforms have
        /// any users in the full mac and Linux lists, not in the rows shown.
        /// </summary>
        public static void AddMacLinuxDataCollectionYearDataNotCollectedText(ref WordDocument assessmentDoc, bool accountsLastLoginContainsAsterisk, List<MacUser> macUsers, List<LinuxUser> linuxUsers)
        {
            if (accountsLastLoginContainsAsterisk)
            {
                // The blank paragraph is added whenever the flag is true, even if both lists are
                // empty and none of the three notes below is written.
                OfficeWordAPIUtil.AddEmptyPara(assessmentDoc);
                
                if (macUsers.Count > 0 && linuxUsers.Count > 0)
                {
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category,"S638004", "* macOS and Linux data collection does not collect year data for Last Login"), HorizontalAlignmentType.Left, false, true, false);
                }
                else if (macUsers.Count > 0 && linuxUsers.Count == 0)
                {
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category,"S622", "* macOS data collection does not collect year data for Last Login"), HorizontalAlignmentType.Left, false, true, false);
                }
                else if (macUsers.Count == 0 && linuxUsers.Count > 0)
                {
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category,"S638005", "* Linux data collection does not collect year data for Last Login"), HorizontalAlignmentType.Left, false, true, false);
                } 
            }
        }
        
        /// <summary>
        /// Fetches the domain's computers already split into active and inactive lists, then writes
        /// an active table and an inactive table with an empty paragraph between them.
        /// </summary>
        public static void AddComputersActiveInactiveTables(ref WordDocument assessmentDoc,
            AssessmentData data, SqlDomain domain, bool isHipaa, IReportStyle reportStyle,
            PageChunkManager pcm, bool sortByName = false
        )
        {
            Profiler.Trace("Start");
            var activeComputerList = new List<Computer>();
            var inactiveComputerList = new List<Computer>();
            // Both lists are filled by reference through the cached lookup, so they must be
            // created first and are expected to arrive already sorted.
            data.GetSortedComputersDataWithCache(domain.id, ref activeComputerList, ref inactiveComputerList);
            // The boolean argument tells AddComputersTableForDomain which table this is: true for
            // the active list, false for the inactive list. The HIPAA flag, style, chunk manager
            // and sort option are passed through unchanged.
            AddComputersTableForDomain(ref assessmentDoc, data, activeComputerList, true,
                isHipaa, reportStyle, pcm, sortByName);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            AddComputersTableForDomain(ref assessmentDoc, data, inactiveComputerList, false,
                isHipaa, reportStyle, pcm, sortByName);
            Profiler.Trace("End");
        }
    }
}
