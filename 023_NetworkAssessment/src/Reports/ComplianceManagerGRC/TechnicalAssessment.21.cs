/*
 * Appends the Azure chapter of a Word report, but only when the assessment data holds cloud or
 * Azure data. It writes a numbered top-level heading, then the Azure AD tables from
 * AzureADAssessment2, then one subsection per resource kind: subscriptions, resource groups, load
 * balancers, virtual machines, app services, cloud service slots and roles, SQL servers, databases
 * and cloud services. Each subsection builds a header/width list and rows, picks the modern or
 * classic table builder by flag, and writes either the table or a "not available" message. The ref
 * counters count (top-level number) and ssCount (subsection number) are threaded through every
 * heading and helper call, so their order matters.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.ContentControls;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Tables;
using Ionic.Zip;
using MindFusion.Charting;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class TechnicalAssessment
    {
        /// <summary>
        /// Writes the Azure chapter into doc and advances the caller's section number. count is the
        /// top-level number used in the chapter heading; it is adjusted after each helper that
        /// takes it by ref and raised by one at the end. bookmarkidAndTargetDict collects heading
        /// bookmarks for the table of contents. lastIncludedSectionId decides whether a page break
        /// follows. Nothing is written when data is null or holds neither cloud nor Azure data.
        /// category, used for every localized string, is a member of the class and not a parameter.
        /// </summary>
        public static void AzureSectionModernizedNonmodernizedSupported(ref WordDocument doc, style.IReportStyle reportStyle, global::NetworkAssessment.Util.PageChunkManager pcm, SQLite.Data.AssessmentData data, string[] savedServices, Dictionary<string, string> bookmarkidAndTargetDict, ref int count, string lastIncludedSectionId, global::NetworkAssessment.Util.CustomReports.CustomReportTemplate customReportTemplate, Issue.ReportParameterCollection reportParameterCollection)
        {
            // Stays null unless data and data.cloudData are both non-null; later code passes it on
            // even when it is null.
            SQLite.Data.CloudData cloudDataNotNull = null;
            // Azure inventory source for every table after the AD report; null when data or
            // data.azureData is missing.
            SQLite.Data.AzureData azureData = null;

            // Guards both member reads, so a null data just leaves both locals null and the method
            // writes nothing.
            if (data != null)
            {
                if (data.cloudData != null)
                {
                    cloudDataNotNull = data.cloudData;
                }
                if (data.azureData != null)
                {
                    azureData = data.azureData;
                }
            }

            // At least one local being non-null implies data is non-null, so the
            // data.HasCloudOrAzureData() call below cannot hit a null data.
            if (cloudDataNotNull != null || azureData != null) //sections are only enabled if cloud or azure data exists
            {
                // A second, finer check: the containers may exist yet hold nothing, in which case
                // the whole chapter is skipped.
                if (data.HasCloudOrAzureData()) //if there is any cloud or azure data, include Azure section
                {
                    // Starts empty, so with no cloud data the title keeps no display-name suffix.
                    List<KeyValuePair<string, string>> orgInfoList = new List<KeyValuePair<string, string>>();
                    if (cloudDataNotNull != null)
                    {
                        // Fills orgInfoList with key/value rows from the cloud data; only the
                        // "Display Name" row is used here.
                        Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.PopulateOrgInfoTable(cloudDataNotNull, ref orgInfoList);
                    }

                    //populate workspace name from org list so we can add it to the title
                    string azureOrgInfoWorkspaceDisplayName = "";
                    // Scans every pair without breaking, so if several rows carry the key "Display
                    // Name" the last one wins.
                    foreach (KeyValuePair<string, string> kvp in orgInfoList)
                    {
                        // Exact, case-sensitive match on the key text "Display Name"; a
                        // differently spelled key is ignored.
                        if (kvp.Key.Equals("Display Name"))
                        {
                            azureOrgInfoWorkspaceDisplayName = kvp.Value;
                        }
                    }

                    // Takes the custom template's title for the "Azure" section when one is
                    // defined, else the localized default "Azure".
                    string customAzureTitle = global::NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetCustomOrOriginalSectionTitle(customReportTemplate, "Azure", IL8N.IL8NHelper._getstring(category, "S502", "Azure"));
                    // Custom body text for the section, or an empty string, which the writer below
                    // skips.
                    string customAzureSectionText = global::NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetCustomOrOriginalSectionText(customReportTemplate, "Azure", "");
                    // A null or empty display name leaves the title as is.
                    if (!string.IsNullOrEmpty(azureOrgInfoWorkspaceDisplayName)) //if there is a display name, display it
                    {
                        // Example: title "Azure" and display name "Sales" give "Azure: Sales".
                        customAzureTitle = customAzureTitle + ": " + azureOrgInfoWorkspaceDisplayName;
                    }

                    // The bookmark uses the localized default name, not the custom or suffixed
                    // title, so its name does not change when a template renames the section or an
                    // org name is added.
                    Reports.Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S502", "Azure"), doc, bookmarkidAndTargetDict, pcm);
                    // Heading text is the number, a dash and the title; with count 7 it reads "7 -
                    // Azure: Sales".
                    Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + customAzureTitle, "Heading 1");
                    // Adds the custom section text only when it is non-empty, so an empty template
                    // text leaves no blank paragraph.
                    Reports.Util.OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(doc, customAzureSectionText);

                    // Subsection counter for this chapter. It starts at 1 and is passed by ref to
                    // the AD report, so later subsection numbers continue from wherever that
                    // report leaves it.
                    int ssCount = 1;
                    // Carries the bookmark dictionary into and out of the AD report.
                    MicrosoftCloudAssessmentReports.AzureADAssessment2.AzureADAssessmentVariables adVariables = new MicrosoftCloudAssessmentReports.AzureADAssessment2.AzureADAssessmentVariables();
                    // Shares the caller's dictionary so AD headings are registered in it.
                    adVariables.bookmarkidAndTargetDict = bookmarkidAndTargetDict;
                    // The condition is a constant true, so the block always runs; it only scopes
                    // the AD report object.
                    if (true)
                    {
                        MicrosoftCloudAssessmentReports.AzureADAssessment2 A_ComplianceAssessmentTechnical = new MicrosoftCloudAssessmentReports.AzureADAssessment2();
                        // Writes the Azure AD tables with calledFromCombinedReport set to true.
                        // count and ssCount are passed by ref, so the numbers used by the headings
                        // below depend on what this call leaves in them. cloudDataNotNull may be
                        // null here when only Azure data exists.
                        A_ComplianceAssessmentTechnical.AzureAdTablesFullDetailReport(ref doc, pcm, reportStyle, cloudDataNotNull, data.surveys, savedServices, adVariables, ref count, ref ssCount, reportParameterCollection, calledFromCombinedReport: true);
                        // Repoints the local parameter at the dictionary the AD report left in
                        // adVariables, so later headings register into that object. The parameter
                        // is not by ref, so the caller's own reference is unchanged.
                        bookmarkidAndTargetDict = adVariables.bookmarkidAndTargetDict;
                    }

                    // Always runs, like the block above; it holds every Azure inventory
                    // subsection.
                    if (true)
                    {
                        // Header text for the subscriptions table and for its not-available
                        // message.
                        string azureSubscriptionsTableHeader = IL8N.IL8NHelper._getstring(category, "S503", "Azure Subscriptions");
                        // Empty note, passed to the output helper along with the table.
                        string azureSubscriptionsTableNote = "";
                        // Footer shown instead of the table when the helper finds no data to show.
                        string azureSubscriptionsTableDataNotAvailableFooterText = IL8N.IL8NHelper._getstring(category, "S529", "Azure Subscription Data is not available.");
                        // Two empty paragraphs separate each subsection from the previous content;
                        // the same pair precedes every H2 below.
                        Reports.Util.OfficeWordAPIUtil.AddEmptyPara(doc);
                        Reports.Util.OfficeWordAPIUtil.AddEmptyPara(doc);
                        // The number prefix comes from NumDots(count, ssCount, -1), so count must
                        // hold the chapter number and ssCount the current subsection number at
                        // this point.
                        Reports.Util.OfficeWordAPIUtil.AddH2Real(doc, NumDots(count, ssCount, -1) + azureSubscriptionsTableHeader, bookmarkidAndTargetDict, pcm);
                        // Only a placeholder: the assignment after the rows are fetched replaces
                        // it with the built table.
                        Independentsoft.Office.Word.Tables.Table azureSubscriptionsTable = ReportModernUtil.BasicTableReportModernization(Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

                        // Four columns at 25 each, summing to 100.
                        List<KeyValuePair<string, int>> azureSubscriptionsHeaderAndWidthList = new List<KeyValuePair<string, int>>
                        {
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S531", "Subscription Id"),25),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S533", "Display Name"),25),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S534", "Unique Key"),25),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S535", "State"),25)
                        };

                        // Rows for the subscriptions table, one inner list per subscription, in
                        // the column order above.
                        List<List<string>> azureSubscriptionData = Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureSubscriptionData(azureData, true);
                        // ReportModernizationEnabled chooses the modern or classic table builder;
                        // both take the same header list, rows and flags, so switching the flag
                        // changes only the styling path.
                        azureSubscriptionsTable =
                            Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled ?
                            Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureSubscriptionsHeaderAndWidthList, azureSubscriptionData, false, true, false, false) :
                            Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTable(azureSubscriptionsHeaderAndWidthList, azureSubscriptionData, false, true, false, false);
                        // Writes the table, or the footer text when there is nothing to show. It
                        // receives count by ref.
                        Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, azureSubscriptionsTableHeader, adVariables.bookmarkidAndTargetDict, ref count, azureSubscriptionsTableNote, azureSubscriptionsTable, azureSubscriptionsTableDataNotAvailableFooterText, pcm, false, true, false);
                        // Lowers count by one after the by-ref helper; the pairing keeps count at
                        // the chapter number only when the helper adds exactly one.
                        count = count - 1;
                        // Moves to the next subsection number before the resource group heading.
                        ssCount++;

                        //Constructing a dictionary with azure subscription id as the key to the az subscription object
                        Dictionary<string, Reports.MicrosoftCloudAssessmentReports.Util.AzureSubscription> azureSubscriptionsDictionary = Reports.MicrosoftCloudAssessmentReports.Util.AzureSubscription.GetAzureSubscriptionIdsAndAzureSubscriptionsDict(azureData);

                        // Maps resource group id to display name; used for the load balancer and
                        // virtual machine chunk headers.
                        Dictionary<string, string> azureResourceGroupIdsAndDisplayNamesDictionary = Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureResourceGroupIdsAndDisplayNamesDict(azureData);
                        // A separate id-to-name map used only for app service chunk headers.
                        Dictionary<string, string> azureAppServiceResourceGroupIdsAndDisplayNamesDictionary = Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureAppServiceResourceGroupIdsAndDisplayNamesDict(azureData);

                        //do a new azure subscription+azure resource group table

                        string azureResourceGroupsTableHeader = IL8N.IL8NHelper._getstring(category, "S504", "Azure Resource Groups");
                        // Shown in place of every chunk when no subscription has any resource
                        // group row.
                        string azureResourceGroupsTableDataNotAvailableFooterText = IL8N.IL8NHelper._getstring(category, "S536", "Azure Resource Group Data is not available.");

                        Reports.Util.OfficeWordAPIUtil.AddEmptyPara(doc);
                        Reports.Util.OfficeWordAPIUtil.AddEmptyPara(doc);
                        // One H2 heads the whole resource group subsection; each subscription then
                        // gets its own chunk header under it.
                        Reports.Util.OfficeWordAPIUtil.AddH2Real(doc, NumDots(count, ssCount, -1) + azureResourceGroupsTableHeader, bookmarkidAndTargetDict, pcm);

                        // First pass: collect rows per subscription id, so the code can know
                        // whether any rows exist before writing anything.
                        Dictionary<string, List<List<string>>> subscriptionIdAndResourceGroupDataMap = new Dictionary<string, List<List<string>>>();
                        // Becomes true if at least one subscription has a row, and then every
                        // subscription gets a chunk, including those with zero rows.
                        bool resourceGroupRowsExist = false;
                        // Iterates subscriptions in the dictionary's own order, which sets the
                        // order of the chunks written below.
                        foreach (KeyValuePair<string, Reports.MicrosoftCloudAssessmentReports.Util.AzureSubscription> kvp in azureSubscriptionsDictionary)
                        {
                            string azureSubscriptionId = kvp.Key;
                            // Resource group rows filtered to this subscription; Count is read
                            // next, so the helper must not return null.
                            List<List<string>> resourceGroupRows = Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureResourceGroupDataDocxBySubscriptionId(azureData, azureSubscriptionId);
                            if (resourceGroupRows.Count > 0)
                            {
                                resourceGroupRowsExist = true;
                            }
                            // First entry per id wins; later duplicates would be dropped.
                            if (!subscriptionIdAndResourceGroupDataMap.ContainsKey(azureSubscriptionId))
                            {
                                subscriptionIdAndResourceGroupDataMap.Add(azureSubscriptionId, resourceGroupRows);
                            }
                        }

                        // With no rows for any subscription, a single not-available message
                        // replaces all chunks.
                        if (resourceGroupRowsExist)
                        {
                            // Second pass: one chunk per subscription collected above, in
                            // insertion order.
                            foreach (KeyValuePair<string, List<List<string>>> kvp in subscriptionIdAndResourceGroupDataMap)
                            {
                                string azureSubscriptionId = kvp.Key;
                                // The id comes from the same dictionary, so this indexer lookup
                                // always finds it.
                                Reports.MicrosoftCloudAssessmentReports.Util.AzureSubscription currentAzureSubscription = azureSubscriptionsDictionary[azureSubscriptionId];
                                string currentAzureSubscriptionDisplayName = currentAzureSubscription.DisplayName;
                                //use resource group chunk header name as bookmark name so we can click it from looking at the list of all bookmarks and also the table of contents
                                string azureResourceGroupChunkHeaderName = IL8N.IL8NHelper._getstring(category, "S586", "Subscription:") + " " + currentAzureSubscriptionDisplayName;
                                var currAzureResourceGroupTable = ReportModernUtil.BasicTableReportModernization(Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                                // Two columns at 50 each, summing to 100.
                                List<KeyValuePair<string, int>> currAzureResourceGroupHeaderAndWidthList = new List<KeyValuePair<string, int>>
                                {
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S537", "Name"),50),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S539", "Location"),50)
                                };
                                // Fetches the rows again for this subscription rather than reading
                                // kvp.Value; both come from the same helper call with the same
                                // arguments.
                                List<List<string>> currAzureResourceGroupData = Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureResourceGroupDataDocxBySubscriptionId(azureData, azureSubscriptionId);
                                currAzureResourceGroupTable =
                                    Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled ?
                                    Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTableReportModernization(currAzureResourceGroupHeaderAndWidthList, currAzureResourceGroupData, false, true, false, false) :
                                    Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTable(currAzureResourceGroupHeaderAndWidthList, currAzureResourceGroupData, false, true, false, false);
                                // Writes the chunk header (also a bookmark), then the table,
                                // through the page chunk manager. It takes count by ref.
                                Reports.Util.OfficeWordAPIUtil.AddChunkable2NewlineH1SectionTextTable(ref doc, pcm, azureResourceGroupChunkHeaderName, bookmarkidAndTargetDict, ref count, null, currAzureResourceGroupTable, false, false, true);
                            }
                        }
                        else
                        {
                            // Single not-available message for the whole resource group
                            // subsection; it takes count by ref.
                            Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.OutputNotAvailableMessage(ref doc, azureResourceGroupsTableHeader, bookmarkidAndTargetDict, ref count, azureResourceGroupsTableDataNotAvailableFooterText, pcm, false, true, false);
                        }
                        // One decrement after the whole loop or the not-available branch, however
                        // many chunks were written.
                        count = count - 1;



                        //do a new azure load balancers section
                        ssCount++;
                        string azureLoadbalanersTableHeader = IL8N.IL8NHelper._getstring(category, "S505", "Azure Load Balancers");
                        string azureLoadbalanersTableDataNotAvailableFooterText = IL8N.IL8NHelper._getstring(category, "S540", "Azure Load Balancer Data is not available.");
                        Reports.Util.OfficeWordAPIUtil.AddEmptyPara(doc);
                        Reports.Util.OfficeWordAPIUtil.AddEmptyPara(doc);
                        Reports.Util.OfficeWordAPIUtil.AddH2Real(doc, NumDots(count, ssCount, -1) + azureLoadbalanersTableHeader, bookmarkidAndTargetDict, pcm);

                        // Maps each resource group id that has load balancers to its subscription
                        // id; keys are unique, so each resource group appears once.
                        Dictionary<string, string> resourceGroupIdsSubscriptionIds = Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureLoadBalancerResourceGroupIdsSubscriptionIdsDict(azureData);

                        // Per resource group rows, keyed by resource group id.
                        Dictionary<string, List<List<string>>> resourceGroupAndLoadBalancerDataMap = new Dictionary<string, List<List<string>>>();
                        // Set when any resource group yields a load balancer row; it decides
                        // between chunks and the single not-available message.
                        bool loadBalancerRowsExist = false;
                        foreach (KeyValuePair<string, string> kvp in resourceGroupIdsSubscriptionIds)
                        {
                            string azureSubscriptionId = kvp.Value;
                            string resourceGroupId = kvp.Key;
                            // Rows are filtered by both resource group and subscription id.
                            List<List<string>> loadBalancerRows = Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureLoadBalancerDataDocxByResourceGroupIdSubscriptionId(azureData, resourceGroupId, azureSubscriptionId);
                            if (loadBalancerRows.Count > 0)
                            {
                                loadBalancerRowsExist = true;
                            }
                            if (!resourceGroupAndLoadBalancerDataMap.ContainsKey(resourceGroupId))
                            {
                                resourceGroupAndLoadBalancerDataMap.Add(resourceGroupId, loadBalancerRows);
                            }
                        }

                        // With at least one row anywhere, every collected resource group gets a
                        // chunk, even one with no rows.
                        if (loadBalancerRowsExist)
                        {
                            foreach (KeyValuePair<string, List<List<string>>> kvp in resourceGroupAndLoadBalancerDataMap)
                            {
                                string resourceGroupId = kvp.Key;
                                // Keys of the data map came from this dictionary, so this lookup
                                // succeeds.
                                string azureSubscriptionId = resourceGroupIdsSubscriptionIds[resourceGroupId];
                                // Throws KeyNotFoundException if the subscription id from the load
                                // balancer map is not in the subscription dictionary.
                                Reports.MicrosoftCloudAssessmentReports.Util.AzureSubscription currentAzureSubscription = azureSubscriptionsDictionary[azureSubscriptionId];
                                string currentAzureSubscriptionDisplayName = currentAzureSubscription.DisplayName;
                                // Throws KeyNotFoundException if the resource group id is missing
                                // from the general resource group name map.
                                string currentResourceGroupDisplayName = azureResourceGroupIdsAndDisplayNamesDictionary[resourceGroupId];
                                // Example: subscription "Prod" and resource group "rg-web" give
                                // "Subscription/Resource Group: Prod/rg-web".
                                string loadbalancersChunkHeader = IL8N.IL8NHelper._getstring(category, "S587", "Subscription/Resource Group:") + " " + currentAzureSubscriptionDisplayName + "/" + currentResourceGroupDisplayName;
                                var azureLoadbalancersTable = ReportModernUtil.BasicTableReportModernization(Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                                // Eight columns: four at 13 and four at 12, summing to 100.
                                List<KeyValuePair<string, int>> azureLoadbalancersTableHeaderAndWidthList = new List<KeyValuePair<string, int>>
                                {
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S537", "Name"),13),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S538", "Type"),13),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S539", "Location"),12),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S541", "Public IP Address"),13),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S542", "Load Balancing Rule"),13),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S543", "Health Probe"),12),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S544", "Inbound NAT Rules"),12),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S545", "Backend Address Pools"),12),
                                };

                                // Uses the rows stored in the first pass, not a second fetch.
                                List<List<string>> resourceGroupData = resourceGroupAndLoadBalancerDataMap[resourceGroupId];
                                azureLoadbalancersTable =
                                    Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled ?
                                    Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureLoadbalancersTableHeaderAndWidthList, resourceGroupData, false, true, false, false) :
                                    Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTable(azureLoadbalancersTableHeaderAndWidthList, resourceGroupData, false, true, false, false);
                                // One chunk per resource group, with its header acting as a
                                // bookmark; count is passed by ref.
                                Reports.Util.OfficeWordAPIUtil.AddChunkable2NewlineH1SectionTextTable(ref doc, pcm, loadbalancersChunkHeader, bookmarkidAndTargetDict, ref count, null, azureLoadbalancersTable, false, false, true);
                            }
                        }
                        else
                        {
                            // Single not-available message when no resource group has load
                            // balancer rows.
                            Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.OutputNotAvailableMessage(ref doc, azureLoadbalanersTableHeader, bookmarkidAndTargetDict, ref count, azureLoadbalanersTableDataNotAvailableFooterText, pcm, false, true, false);
                        }
                        // One decrement after the loop or message, as in the resource group
                        // subsection.
                        count = count - 1;

                        //do a new azure virtual machines section
                        ssCount++;
                        string azureVirtualMachinesTableHeader = IL8N.IL8NHelper._getstring(category, "S506", "Azure Virtual Machines");
                        string azureVirtualMachinesTableDataNotAvailableFooterText = IL8N.IL8NHelper._getstring(category, "S549", "Azure Virtual Machine Data is not available.");
                        Reports.Util.OfficeWordAPIUtil.AddEmptyPara(doc);
                        Reports.Util.OfficeWordAPIUtil.AddEmptyPara(doc);
                        Reports.Util.OfficeWordAPIUtil.AddH2Real(doc, NumDots(count, ssCount, -1) + azureVirtualMachinesTableHeader, bookmarkidAndTargetDict, pcm);

                        // Resource group id to subscription id, for resource groups that have
                        // virtual machines.
                        Dictionary<string, string> virtualMachinesResourceGroupIdsSubscriptionIds = Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureVirtualMachinesResourceGroupIdsSubscriptionIdsDict(azureData);

                        // Rows per resource group, first entry per id kept.
                        Dictionary<string, List<List<string>>> virtualMachinesResourceGroupAndVirtualMachineDataMap = new Dictionary<string, List<List<string>>>();
                        // True once any resource group yields a virtual machine row.
                        bool virtualMachineRowsExist = false;
                        foreach (KeyValuePair<string, string> kvp in virtualMachinesResourceGroupIdsSubscriptionIds)
                        {
                            string azureSubscriptionId = kvp.Value;
                            string resourceGroupId = kvp.Key;
                            // Virtual machine rows for one resource group within one subscription.
                            List<List<string>> virtualMachineRows = Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureVirtualMachineDataDocxByResourceGroupIdSubscriptionId(azureData, resourceGroupId, azureSubscriptionId);
                            if (virtualMachineRows.Count > 0)
                            {
                                virtualMachineRowsExist = true;
                            }
                            if (!virtualMachinesResourceGroupAndVirtualMachineDataMap.ContainsKey(resourceGroupId))
                            {
                                virtualMachinesResourceGroupAndVirtualMachineDataMap.Add(resourceGroupId, virtualMachineRows);
                            }
                        }

                        // Chunks for all collected resource groups if any row exists; otherwise
                        // one message.
                        if (virtualMachineRowsExist)
                        {
                            foreach (KeyValuePair<string, List<List<string>>> kvp in virtualMachinesResourceGroupAndVirtualMachineDataMap)
                            {
                                string resourceGroupId = kvp.Key;
                                // Key came from this same map, so the lookup succeeds.
                                string azureSubscriptionId = virtualMachinesResourceGroupIdsSubscriptionIds[resourceGroupId];
                                // Throws KeyNotFoundException when the subscription id is not in
                                // the subscription dictionary.
                                Reports.MicrosoftCloudAssessmentReports.Util.AzureSubscription currentAzureSubscription = azureSubscriptionsDictionary[azureSubscriptionId];
                                string currentAzureSubscriptionDisplayName = currentAzureSubscription.DisplayName;
                                // Uses the general resource group name map; a missing id throws
                                // KeyNotFoundException.
                                string currentResourceGroupDisplayName = azureResourceGroupIdsAndDisplayNamesDictionary[resourceGroupId];
                                string virtualmachinesChunkHeader = IL8N.IL8NHelper._getstring(category, "S587", "Subscription/Resource Group:") + " " + currentAzureSubscriptionDisplayName + "/" + currentResourceGroupDisplayName;
                                var azureVirtualmachinesTable = ReportModernUtil.BasicTableReportModernization(Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                                // Ten columns at 10 each, summing to 100.
                                List<KeyValuePair<string, int>> azureVirtualmachinesTableHeaderAndWidthList = new List<KeyValuePair<string, int>>
                                {
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S550", "Computer Name"),10),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S539", "Location"),10),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S551", "Status"),10),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S552", "OS Type"),10),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S553", "Operating System"),10),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S554", "vCPU"),10),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S555", "RAM"),10),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S556", "Host Group"),10),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S557", "Host"),10),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S541", "Public IP Address"),10),
                                };

                                // Rows stored in the first pass for this resource group.
                                List<List<string>> resourceGroupData = virtualMachinesResourceGroupAndVirtualMachineDataMap[resourceGroupId];
                                azureVirtualmachinesTable =
                                    Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled ?
                                    Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureVirtualmachinesTableHeaderAndWidthList, resourceGroupData, false, true, false, false) :
                                    Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTable(azureVirtualmachinesTableHeaderAndWidthList, resourceGroupData, false, true, false, false);
                                // Writes one chunk per resource group; count is passed by ref.
                                Reports.Util.OfficeWordAPIUtil.AddChunkable2NewlineH1SectionTextTable(ref doc, pcm, virtualmachinesChunkHeader, bookmarkidAndTargetDict, ref count, null, azureVirtualmachinesTable, false, false, true);
                                // In this subsection the decrement sits inside the loop, one per
                                // chunk, rather than once after it.
                                count = count - 1;
                            }
                        }
                        else
                        {
                            // Not-available message for virtual machines; count is passed by ref.
                            Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.OutputNotAvailableMessage(ref doc, azureVirtualMachinesTableHeader, bookmarkidAndTargetDict, ref count, azureVirtualMachinesTableDataNotAvailableFooterText, pcm, false, true, false);
                            // The else branch has its own decrement, so either path lowers count
                            // after each by-ref call.
                            count = count - 1;
                        }


                        //do a new azure app services section
                        ssCount++;
                        string azureAppServicesTableHeader = IL8N.IL8NHelper._getstring(category, "S507", "Azure App Services");
                        string azureAppServicesTableDataNotAvailableFooterText = IL8N.IL8NHelper._getstring(category, "S558", "Azure App Service Data is not available.");
                        Reports.Util.OfficeWordAPIUtil.AddEmptyPara(doc);
                        Reports.Util.OfficeWordAPIUtil.AddEmptyPara(doc);
                        Reports.Util.OfficeWordAPIUtil.AddH2Real(doc, NumDots(count, ssCount, -1) + azureAppServicesTableHeader, bookmarkidAndTargetDict, pcm);

                        // Resource group id to subscription id, for resource groups that hold app
                        // services.
                        Dictionary<string, string> appServicesResourceGroupIdsSubscriptionIds = Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureAppServicesResourceGroupIdsSubscriptionIdsDict(azureData);

                        // Rows per resource group; the first entry per id is kept.
                        Dictionary<string, List<List<string>>> appServicesResourceGroupAndAppServiceDataMap = new Dictionary<string, List<List<string>>>();
                        // Decides between per resource group chunks and the single not-available
                        // message.
                        bool appServiceRowsExist = false;
                        foreach (KeyValuePair<string, string> kvp in appServicesResourceGroupIdsSubscriptionIds)
                        {
                            string azureSubscriptionId = kvp.Value;
                            string resourceGroupId = kvp.Key;
                            // App service rows for this resource group and subscription pair.
                            List<List<string>> appServiceRows = Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureAppServiceDataDocxByResourceGroupSubscriptionId(azureData, resourceGroupId, azureSubscriptionId);
                            if (appServiceRows.Count > 0)
                            {
                                appServiceRowsExist = true;
                            }
                            if (!appServicesResourceGroupAndAppServiceDataMap.ContainsKey(resourceGroupId))
                            {
                                appServicesResourceGroupAndAppServiceDataMap.Add(resourceGroupId, appServiceRows);
                            }
                        }

                        // If any resource group has app service rows, every collected resource
                        // group gets a chunk.
                        if (appServiceRowsExist)
                        {
                            foreach (KeyValuePair<string, List<List<string>>> kvp in appServicesResourceGroupAndAppServiceDataMap)
                            {
                                string resourceGroupId = kvp.Key;
                                // Key came from this map, so the lookup succeeds.
                                string azureSubscriptionId = appServicesResourceGroupIdsSubscriptionIds[resourceGroupId];
                                // Throws KeyNotFoundException when the subscription id is not in
                                // the subscription dictionary.
                                Reports.MicrosoftCloudAssessmentReports.Util.AzureSubscription currentAzureSubscription = azureSubscriptionsDictionary[azureSubscriptionId];
                                string currentAzureSubscriptionDisplayName = currentAzureSubscription.DisplayName;
                                // Names come from the app service specific map; an id missing
                                // there throws KeyNotFoundException.
                                string currentResourceGroupDisplayName = azureAppServiceResourceGroupIdsAndDisplayNamesDictionary[resourceGroupId];
                                string appServicesChunkHeader = IL8N.IL8NHelper._getstring(category, "S587", "Subscription/Resource Group:") + " " + currentAzureSubscriptionDisplayName + "/" + currentResourceGroupDisplayName;
                                var azureAppServicesTable = ReportModernUtil.BasicTableReportModernization(Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                                // Eight columns: four at 13 and four at 12, summing to 100.
                                List<KeyValuePair<string, int>> azureAppServicesTableHeaderAndWidthList = new List<KeyValuePair<string, int>>
                                {
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S537", "Name"),13),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S538", "Type"),13),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S539", "Location"),13),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S559", "FTP Host Name"),13),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S560", "FTP Username"),12),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S561", "FTPS Host Name"),12),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S562", "Host Name"),12),
                                    new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S551", "Status"),12)
                                };

                                // Reuses the first-pass rows.
                                List<List<string>> resourceGroupData = appServicesResourceGroupAndAppServiceDataMap[resourceGroupId];
                                azureAppServicesTable =
                                    Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled ?
                                    Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureAppServicesTableHeaderAndWidthList, resourceGroupData, false, true, false, false) :
                                    Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTable(azureAppServicesTableHeaderAndWidthList, resourceGroupData, false, true, false, false);
                                // Chunk header plus table per resource group; count is passed by
                                // ref.
                                Reports.Util.OfficeWordAPIUtil.AddChunkable2NewlineH1SectionTextTable(ref doc, pcm, appServicesChunkHeader, bookmarkidAndTargetDict, ref count, null, azureAppServicesTable, false, false, true);
                            }
                        }
                        else
                        {
                            // Single message when no app service rows exist.
                            Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.OutputNotAvailableMessage(ref doc, azureAppServicesTableHeader, bookmarkidAndTargetDict, ref count, azureAppServicesTableDataNotAvailableFooterText, pcm, false, true, false);
                        }
                        // One decrement after the loop or message.
                        count = count - 1;


                        //cloud service slots
                        string cloudServiceSlotsTableHeader = IL8N.IL8NHelper._getstring(category, "S527", "Azure Cloud Service Slots");
                        // Empty note passed to the output helper.
                        string cloudServiceSlotsTableNote = "";
                        // Footer shown when there are no slot rows.
                        string cloudServiceSlotsTableDataNotAvailableFooterText = IL8N.IL8NHelper._getstring(category, "S563", "Azure Cloud Service Slot Data is not available.");
                        // Placeholder, replaced once the rows are fetched.
                        Independentsoft.Office.Word.Tables.Table azureCloudServiceSlotsTable = ReportModernUtil.BasicTableReportModernization(Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

                        // Fifteen columns of 6 or 7, summing to 100; narrow widths suit this wide
                        // table.
                        List<KeyValuePair<string, int>> azureCloudServiceSlotsTableHeaderAndWidthList = new List<KeyValuePair<string, int>>
                        {
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S530", "Id"),6),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S532", "Entity Type"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S537", "Name"),6),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S538", "Type"),6),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S539", "Location"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S534", "Unique Key"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S551", "Status"),6),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S564", "Deployment Id"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S565", "Deployment Name"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S566", "Uri"),6),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S567", "Cloud Service Id"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S546", "Resource Group Id"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S547", "Resource Group Name"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S531", "Subscription Id"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S548", "Subscription Display Name"),7)
                        };

                        // Slot rows for all subscriptions at once; this table is not chunked per
                        // subscription or resource group.
                        List<List<string>> cloudServiceSlotData = Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureCloudServiceSlotData(azureData);
                        // Modern or classic builder, chosen by the same flag as elsewhere.
                        azureCloudServiceSlotsTable =
                            Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled ?
                            Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureCloudServiceSlotsTableHeaderAndWidthList, cloudServiceSlotData, false, true, false, false) :
                            Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTable(azureCloudServiceSlotsTableHeaderAndWidthList, cloudServiceSlotData, false, true, false, false);
                        // Sets the header text size to 13 for this wide table.
                        Reports.Util.OfficeWordAPIUtil.TableHeadersTextSize(azureCloudServiceSlotsTable, 13);
                        // Writes the table or the footer; count is passed by ref.
                        Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, cloudServiceSlotsTableHeader, adVariables.bookmarkidAndTargetDict, ref count, cloudServiceSlotsTableNote, azureCloudServiceSlotsTable, cloudServiceSlotsTableDataNotAvailableFooterText, pcm, false, true, false);
                        // Lowers count after the by-ref helper.
                        count = count - 1;

                        //cloud product roles here
                        string cloudProductRolesTableHeader = IL8N.IL8NHelper._getstring(category, "S526", "Azure Cloud Service Roles");
                        // Empty note passed to the output helper.
                        string cloudProductRolesTableNote = "";
                        // Footer shown when no role rows exist.
                        string cloudProducRoletsTableDataNotAvailableFooterText = IL8N.IL8NHelper._getstring(category, "S568", "Azure Cloud Service Role Data is not available.");
                        // Placeholder, replaced below.
                        var azureCloudProductRolesTable = ReportModernUtil.BasicTableReportModernization(Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

                        // Fourteen columns: twelve at 7 and two at 8, summing to 100.
                        List<KeyValuePair<string, int>> azureCloudProductRolesTableHeaderAndWidthList = new List<KeyValuePair<string, int>>
                        {
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S530", "Id"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S532", "Entity Type"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S537", "Name"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S538", "Type"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S539", "Location"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S534", "Unique Key"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S569", "Deployment Label"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S541", "Public IP Address"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S567", "Cloud Service Id"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S570", "Slot Id"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S546", "Resource Group Id"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S547", "Resource Group Name"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S531", "Subscription Id"),8),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S548", "Subscription Display Name"),8)
                        };
                        // Role rows for all subscriptions in one flat table.
                        List<List<string>> cloudServiceRoleData = Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureCloudServiceRoleData(azureData);
                        // Same flag-driven choice between the modern and classic builders.
                        azureCloudProductRolesTable =
                            Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled ?
                            Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureCloudProductRolesTableHeaderAndWidthList, cloudServiceRoleData, false, true, false, false) :
                            Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTable(azureCloudProductRolesTableHeaderAndWidthList, cloudServiceRoleData, false, true, false, false);
                        // Header text size 14 for this table.
                        Reports.Util.OfficeWordAPIUtil.TableHeadersTextSize(azureCloudProductRolesTable, 14);
                        // Writes the table or footer; count is passed by ref.
                        Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, cloudProductRolesTableHeader, adVariables.bookmarkidAndTargetDict, ref count, cloudProductRolesTableNote, azureCloudProductRolesTable, cloudProducRoletsTableDataNotAvailableFooterText, pcm, false, true, false);
                        // Lowers count after the by-ref helper.
                        count = count - 1;

                        //do a new azure sql servers table
                        ssCount++;
                        // Header for the SQL server subsection and its helper output.
                        string azureSQLServerTableHeader = IL8N.IL8NHelper._getstring(category, "S508", "Azure SQL Servers");
                        // Empty note passed to the output helper.
                        string azureSQLServerTableNote = "";
                        // Footer when no SQL server rows exist.
                        string azureSQLServerTableDataNotAvailableFooterText = IL8N.IL8NHelper._getstring(category, "S571", "Azure SQL Server Data is not available.");
                        Reports.Util.OfficeWordAPIUtil.AddEmptyPara(doc);
                        Reports.Util.OfficeWordAPIUtil.AddEmptyPara(doc);
                        // Numbered H2 for SQL servers, using the counter just advanced.
                        Reports.Util.OfficeWordAPIUtil.AddH2Real(doc, NumDots(count, ssCount, -1) + azureSQLServerTableHeader, bookmarkidAndTargetDict, pcm);
                        // Placeholder, replaced once the rows are fetched.
                        Independentsoft.Office.Word.Tables.Table azureSQLServersTable = ReportModernUtil.BasicTableReportModernization(Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

                        // Fourteen columns: 6, eight at 7... in total widths 6+7*9+8*3 reach 100
                        // across the list.
                        List<KeyValuePair<string, int>> azureSQLServersTableHeaderAndWidthList = new List<KeyValuePair<string, int>>
                        {
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S530", "Id"),6),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S537", "Name"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S532", "Entity Type"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S538", "Type"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S539", "Location"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S534", "Unique Key"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S546", "Resource Group Id"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S547", "Resource Group Name"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S548", "Subscription Display Name"),8),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S531", "Subscription Id"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S535", "State"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S572", "Active Directory Admin Login"),8),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S573", "Administrator Login"),8),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S574", "Version"),7)
                        };

                        // Flat list of SQL server rows across all subscriptions.
                        List<List<string>> sqlServerData = Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureSQLServerData(azureData);
                        // Modern or classic builder, chosen by flag.
                        azureSQLServersTable =
                            Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled ?
                            Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureSQLServersTableHeaderAndWidthList, sqlServerData, false, true, false, false) :
                            Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTable(azureSQLServersTableHeaderAndWidthList, sqlServerData, false, true, false, false);
                        // Header text size 13 for this table.
                        Reports.Util.OfficeWordAPIUtil.TableHeadersTextSize(azureSQLServersTable, 13);
                        // Writes the table or footer; count is passed by ref.
                        Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, azureSQLServerTableHeader, adVariables.bookmarkidAndTargetDict, ref count, azureSQLServerTableNote, azureSQLServersTable, azureSQLServerTableDataNotAvailableFooterText, pcm, false, true, false);
                        // Lowers count after the by-ref helper.
                        count = count - 1;
                        //end AzureSQLServer


                        ssCount++;
                        // Header for the database subsection.
                        string azureDatabaseTableHeader = IL8N.IL8NHelper._getstring(category, "S509", "Azure Databases");
                        // Empty note passed to the output helper.
                        string azureDatabaseTableNote = "";
                        // Footer when no database rows exist.
                        string azureDatabaseTableDataNotAvailableFooterText = IL8N.IL8NHelper._getstring(category, "S575", "Azure Database Data is not available.");
                        Reports.Util.OfficeWordAPIUtil.AddEmptyPara(doc);
                        Reports.Util.OfficeWordAPIUtil.AddEmptyPara(doc);
                        // Numbered H2 for databases.
                        Reports.Util.OfficeWordAPIUtil.AddH2Real(doc, NumDots(count, ssCount, -1) + azureDatabaseTableHeader, bookmarkidAndTargetDict, pcm);
                        // Placeholder, replaced below.
                        Independentsoft.Office.Word.Tables.Table azureDatabasesTable = ReportModernUtil.BasicTableReportModernization(Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

                        // Fourteen columns: twelve at 7 and two at 8, summing to 100.
                        List<KeyValuePair<string, int>> azureDatabasesTableHeaderAndWidthList = new List<KeyValuePair<string, int>>
                        {
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S530", "Id"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S532", "Entity Type"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S537", "Name"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S538", "Type"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S539", "Location"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S534", "Unique Key"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S576", "SQL Server Id"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S546", "Resource Group Id"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S547", "Resource Group Name"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S531", "Subscription Id"),8),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S548", "Subscription Display Name"),8),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S577", "Elastic Pool Name"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S551", "Status"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S578", "Restore Point"),7)
                        };

                        // Flat list of database rows across all subscriptions.
                        List<List<string>> databaseData = Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureDatabaseData(azureData);
                        // Modern or classic builder, chosen by flag.
                        azureDatabasesTable =
                            Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled ?
                            Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureDatabasesTableHeaderAndWidthList, databaseData, false, true, false, false) :
                            Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTable(azureDatabasesTableHeaderAndWidthList, databaseData, false, true, false, false);
                        // Header text size 15, the largest used in this method.
                        Reports.Util.OfficeWordAPIUtil.TableHeadersTextSize(azureDatabasesTable, 15);
                        // Writes the table or footer; count is passed by ref.
                        Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, azureDatabaseTableHeader, adVariables.bookmarkidAndTargetDict, ref count, azureDatabaseTableNote, azureDatabasesTable, azureDatabaseTableDataNotAvailableFooterText, pcm, false, true, false);
                        // Lowers count after the by-ref helper.
                        count = count - 1;

                        //do a new azure cloud services section
                        ssCount++;
                        // Header for the cloud service subsection.
                        string azureCloudServiceTableHeader = IL8N.IL8NHelper._getstring(category, "S510", "Azure Cloud Services");
                        // Empty note passed to the output helper.
                        string azureCloudServiceTableNote = "";
                        // Footer when no cloud service rows exist.
                        string azureCloudServiceTableDataNotAvailableFooterText = IL8N.IL8NHelper._getstring(category, "S579", "Azure Cloud Service Data is not available.");
                        Reports.Util.OfficeWordAPIUtil.AddEmptyPara(doc);
                        Reports.Util.OfficeWordAPIUtil.AddEmptyPara(doc);
                        // Numbered H2 for cloud services.
                        Reports.Util.OfficeWordAPIUtil.AddH2Real(doc, NumDots(count, ssCount, -1) + azureCloudServiceTableHeader, bookmarkidAndTargetDict, pcm);
                        // Placeholder, replaced below.
                        Independentsoft.Office.Word.Tables.Table azureCloudServiceTable = ReportModernUtil.BasicTableReportModernization(Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

                        // Fourteen columns of 6, 7 or 8; 6 + seven 7s + 8 + three 7s + two 8s =
                        // 100.
                        List<KeyValuePair<string, int>> azureCloudServiceTableHeaderAndWidthList = new List<KeyValuePair<string, int>>
                        {
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S530", "Id"),6),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S532", "Entity Type"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S537", "Name"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S538", "Type"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S539", "Location"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S534", "Unique Key"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S562", "Host Name"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S580", "Label"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S581", "Provisioning State"),8),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S551", "Status"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S546", "Resource Group Id"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S547", "Resource Group Name"),7),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S531", "Subscription Id"),8),
                            new KeyValuePair<string, int>(IL8N.IL8NHelper._getstring(category, "S548", "Subscription Display Name"),8)
                        };

                        // Flat list of cloud service rows across all subscriptions.
                        List<List<string>> cloudServiceData = Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureCloudServiceData(azureData);
                        // Modern or classic builder, chosen by flag.
                        azureCloudServiceTable =
                            Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled ?
                            Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureCloudServiceTableHeaderAndWidthList, cloudServiceData, false, true, false, false) :
                            Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.GetFastTable(azureCloudServiceTableHeaderAndWidthList, cloudServiceData, false, true, false, false);
                        // Header text size 14 for this table.
                        Reports.Util.OfficeWordAPIUtil.TableHeadersTextSize(azureCloudServiceTable, 14);
                        // Writes the table or footer; count is passed by ref.
                        Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, azureCloudServiceTableHeader, adVariables.bookmarkidAndTargetDict, ref count, azureCloudServiceTableNote, azureCloudServiceTable, azureCloudServiceTableDataNotAvailableFooterText, pcm, false, true, false);
                        // Last decrement, paired with the helper call above.
                        count = count - 1;

                        // Leaves count one above its value after the final decrement; through the
                        // ref parameter this is the number the caller sees for the next section.
                        count = count + 1;
                        // Adds a page break unless Azure is the last included section; a null
                        // lastIncludedSectionId would throw NullReferenceException here.
                        if (!lastIncludedSectionId.Equals("Azure")) Reports.Util.OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                    }
                }
            }
        }
    }
}
