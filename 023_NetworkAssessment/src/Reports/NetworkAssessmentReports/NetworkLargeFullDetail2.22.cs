/*
 * Builds the Azure chapter of a full-detail Word report and writes it into an Independentsoft
 * WordDocument, drawing on the cloud (directory) and Azure resource data held in one
 * AssessmentData object. The single method writes a numbered Heading 1 and hands the directory
 * tables to AzureADAssessment2. It then emits subsections for subscriptions, resource groups, load
 * balancers, virtual machines, app services, cloud service slots and roles, SQL servers, databases
 * and cloud services, each built from a header/width list and a row list returned by
 * MicrosoftAzureReportHelperNA. Numbering rests on two counters: the caller's count, passed by
 * reference into the output helpers and stepped back after each subsection, and the local
 * azureSectionMainCount for second-level headings. One bookmark dictionary is shared with the
 * directory pass and reused by every heading call, and a page break closes the chapter unless
 * Azure is the last included section.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using static NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.AzureADAssessment2;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2
    {
        /// <summary>
        /// Appends the whole Azure chapter to doc. Nothing is written when data is null, when it
        /// holds neither cloudData nor azureData, or when HasCloudOrAzureData returns false. doc
        /// and count are by-reference parameters: count supplies the Heading 1 number and is left
        /// changed for the caller. reportStyle and savedServices are only passed through to the
        /// directory pass, and customReportTemplate may override the chapter title and text. When
        /// the chapter is written, lastIncludedSectionId must not be null, because Equals is called
        /// on it at the end.
        /// </summary>
        public static void AzureSectionModernizedNonmodernizedSupported(ref WordDocument doc, IReportStyle reportStyle, PageChunkManager pcm, AssessmentData data, string[] savedServices, Dictionary<string, string> bookmarkidAndTargetDict, ref int count, string lastIncludedSectionId, CustomReportTemplate customReportTemplate, Issue.ReportParameterCollection reportParameterCollection)
        {
            // Both locals start null and are set only from non-null members, so each one
            // separately records whether that kind of data was collected. Azure data can be
            // present while cloud data is null, and the reverse, and every later step has to allow
            // for either local being null.
            CloudData localCloudData = null;
            AzureData localAzuredata = null;
            if (data != null)
            {
                if (data.cloudData != null)
                {
                    localCloudData = data.cloudData;
                }
                if (data.azureData != null)
                {
                    localAzuredata = data.azureData;
                }
            }
            // If either local is non-null, data itself must be non-null, which is why the call on
            // data just below needs no null check of its own.
            if (localCloudData != null || localAzuredata != null)
            {
                // A second gate decided by AssessmentData. Even when a cloudData or azureData
                // object exists, a false result here means no heading, no bookmark and no page
                // break are written, and count is left untouched.
                if (data.HasCloudOrAzureData())
                {
                    // This list is filled only from cloud data. When only Azure data was collected
                    // it stays empty, no display name is found, and the chapter title gets no
                    // suffix.
                    List<KeyValuePair<string, string>> orgInfoList = new List<KeyValuePair<string, string>>();

                    if (localCloudData != null)
                    {
                        MicrosoftCloudReportHelperNA.PopulateOrgInfoTable(localCloudData, ref orgInfoList);
                    }

                    string cloudDisplayName = "";
                    // The loop does not stop at the first match, so if the list held two "Display
                    // Name" entries the later value would win. The key compared is the literal
                    // English text "Display Name", not a localized string, so the populate helper
                    // must use that exact key for the suffix to appear.
                    foreach (KeyValuePair<string, string> entry in orgInfoList)
                    {
                        if (entry.Key.Equals("Display Name"))
                        {
                            cloudDisplayName = entry.Value;
                        }
                    }

                    // The custom report template is looked up under the key "Azure". When it has
                    // no override, the localized S502 string (English default "Azure") becomes the
                    // title. The section text falls back to an empty string under the same key.
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(customReportTemplate, "Azure", IL8NHelper._getstring("Full Detail Report", "S502", "Azure"));
                    string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(customReportTemplate, "Azure", "");

                    // Worked example: a title "Azure" and a display name "Tenant A" give "Azure:
                    // Tenant A". An empty display name leaves the title exactly as the template or
                    // the localization gave it.
                    if (!string.IsNullOrEmpty(cloudDisplayName))
                    {
                        sectionTitle = sectionTitle + ": " + cloudDisplayName;
                    }

                    // The bookmark is added with the localized default title, not with
                    // sectionTitle. A custom title or an appended display name therefore does not
                    // change the text given to AddBookmark here.
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S502", "Azure"), doc, bookmarkidAndTargetDict, pcm);
                    // The Heading 1 text is the caller's count, then " - ", then the title. For
                    // example, count 6 with the title above gives "6 - Azure: Tenant A".
                    OfficeWordAPIUtil.AddParagraphStyle(doc, (count).ToString() + " - " + sectionTitle, "Heading 1");
                    OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(doc, sectionText);

                    // Second-level counter for this chapter. The directory pass receives it by
                    // reference, so the Subscriptions heading uses whatever value that pass leaves
                    // behind, not necessarily 1.
                    int azureSectionMainCount = 1;

                    #region Azure Active Directory

                    // Carrier object for the directory pass. Only its bookmark dictionary is set
                    // here, so that the headings the directory tables write go into the same
                    // dictionary the rest of the chapter uses.
                    var azureAdVariables = new AzureADAssessmentVariables();
                    azureAdVariables.bookmarkidAndTargetDict = bookmarkidAndTargetDict;

                    bool includeAzureActiveDirectory = true;
                    if (includeAzureActiveDirectory == true)
                    {
                        var azureAd = new AzureADAssessment2();
                        // localCloudData can be null here when only Azure data was collected.
                        // count and the subsection counter both go in by reference, so any numbers
                        // the directory tables use carry on into the Azure resource subsections
                        // that follow.
                        azureAd.AzureAdTablesFullDetailReport(ref doc, pcm, reportStyle, localCloudData, data.surveys, savedServices, azureAdVariables, ref count, ref azureSectionMainCount, reportParameterCollection, false);
                        // Copying the field back means bookmarkidAndTargetDict and
                        // azureAdVariables.bookmarkidAndTargetDict refer to the same dictionary
                        // from here on, even if the directory pass replaced it. The later calls
                        // pass one name or the other, but they all register into that one
                        // collection.
                        bookmarkidAndTargetDict = azureAdVariables.bookmarkidAndTargetDict;
                    }

                    #endregion Azure Active Directory

                    #region Azure Subscriptions

                    bool includeAzureSubscriptions = true;

                    // Each subsection takes its heading and its not-available message from the
                    // "Full Detail Report" string group, with an English fallback. The section
                    // text stays empty for every subsection in this method.
                    string azureSubscriptionsSectionTitle = IL8NHelper._getstring("Full Detail Report", "S503", "Azure Subscriptions");
                    string azureSubscriptionsSectionText = "";
                    string azureSubscriptionsNotAvailableMsg = IL8NHelper._getstring("Full Detail Report", "S529", "Azure Subscription Data is not available.");

                    // Two blank paragraphs separate each subsection that has its own H2 from the
                    // content before it. The slots and roles tables further down are written
                    // without this pair.
                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    OfficeWordAPIUtil.AddEmptyPara(doc);

                    // The heading prefix comes from NumDots using the chapter count and the
                    // subsection counter. count must therefore still hold the chapter's number
                    // here, and the decrement after each earlier subsection brings it back down
                    // before the next heading is built.
                    OfficeWordAPIUtil.AddH2Real(doc, NumDots(count, azureSectionMainCount) + azureSubscriptionsSectionTitle, bookmarkidAndTargetDict, pcm);

                    Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                    // Each header pairs a localized column title with a width. The four widths
                    // here add up to 100, as they do in most tables of this method, for example 50
                    // plus 50 for resource groups and ten columns of 10 for virtual machines.
                    List<KeyValuePair<string, int>> azureSubscriptionHeaders = new List<KeyValuePair<string, int>>()
                    {
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S531", "Subscription Id"), 25),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S533", "Display Name"), 25),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S534", "Unique Key"), 25),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S535", "State"), 25)
                    };
                    // One inner list of strings per row, for every subscription in the Azure data.
                    // How many rows come back, and what the cells contain, is decided by the
                    // helper.
                    List<List<string>> azureSubscriptionDatas = MicrosoftAzureReportHelperNA.GetAzureSubscriptionData(localAzuredata);
                    // ReportModernizationEnabled is a global switch read each time a table is
                    // built. Both builders take the same headers and rows, so the data side needs
                    // no change between the two table styles.
                    table = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureSubscriptionHeaders, azureSubscriptionDatas) : MicrosoftCloudReportHelperNA.GetFastTable(azureSubscriptionHeaders, azureSubscriptionDatas);

                    // The helper receives the built table, the not-available message, the title
                    // and count by reference. Which of the table or the message it writes is
                    // decided inside the helper. The section text passed here is empty.
                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, azureSubscriptionsSectionTitle, azureAdVariables.bookmarkidAndTargetDict, ref count, azureSubscriptionsSectionText, table, azureSubscriptionsNotAvailableMsg, pcm, false);

                    // After the helper's by-reference use, count is stepped back by one. The
                    // subsection counter then advances so the next H2 gets the next number; for
                    // example, a counter of 2 used for Subscriptions becomes 3 for Resource
                    // Groups.
                    count = count - 1;
                    azureSectionMainCount += 1;

                    #endregion Azure Subscriptions

                    #region Azure Resource Groups

                    // These three lookups are built once and serve every per-group subsection
                    // below. The first maps subscription id to AzureSubscription for display
                    // names. The other two map resource group id to display name, and the second
                    // of them is used only by App Services. Dictionary indexers throw
                    // KeyNotFoundException for a missing id, so every id produced by the later
                    // helpers must be present in these maps.
                    Dictionary<string, AzureSubscription> azureSubscriptionIdsAndAzureSubscriptionsDict = AzureSubscription.GetAzureSubscriptionIdsAndAzureSubscriptionsDict(localAzuredata);
                    Dictionary<string, string> azureResourceGroupIdsAndDisplayNamesDict = MicrosoftAzureReportHelperNA.GetAzureResourceGroupIdsAndDisplayNamesDict(localAzuredata);
                    Dictionary<string, string> azureAppServiceResourceGroupIdsAndDisplayNamesDict = MicrosoftAzureReportHelperNA.GetAzureAppServiceResourceGroupIdsAndDisplayNamesDict(localAzuredata);

                    bool includeAzureResourceGroups = true;

                    string azureResourceGroupsSectionTitle = IL8NHelper._getstring("Full Detail Report", "S504", "Azure Resource Groups");
                    string azureResourceGroupsSectionText = "";
                    string azureResourceGroupsNotAvailableMsg = IL8NHelper._getstring("Full Detail Report", "S536", "Azure Resource Group Data is not available.");

                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    OfficeWordAPIUtil.AddEmptyPara(doc);

                    OfficeWordAPIUtil.AddH2Real(doc, NumDots(count, azureSectionMainCount) + azureResourceGroupsSectionTitle, bookmarkidAndTargetDict, pcm);

                    // First pass over all subscriptions. It fetches each subscription's resource
                    // group rows and records whether at least one subscription has any. The
                    // ContainsKey guard keeps the first list stored for an id, although ids taken
                    // from a dictionary are already distinct.
                    Dictionary<string, List<List<string>>> subscriptionIdsAndResourceGroupDatas = new Dictionary<string, List<List<string>>>();
                    bool includeAzureResourceGroupsSection = false;
                    foreach (KeyValuePair<string, AzureSubscription> entry in azureSubscriptionIdsAndAzureSubscriptionsDict)
                    {
                        string azureSubscriptionId = entry.Key;
                        List<List<string>> azureResourceGroupDatas = MicrosoftAzureReportHelperNA.GetAzureResourceGroupDataDocxBySubscriptionId(localAzuredata, azureSubscriptionId);
                        if (azureResourceGroupDatas.Count > 0)
                        {
                            includeAzureResourceGroupsSection = true;
                        }
                        if (!subscriptionIdsAndResourceGroupDatas.ContainsKey(azureSubscriptionId))
                        {
                            subscriptionIdsAndResourceGroupDatas.Add(azureSubscriptionId, azureResourceGroupDatas);
                        }
                    }

                    // As soon as one subscription has rows, every subscription in the map gets its
                    // own sub-heading and table, including those whose row list is empty. Only
                    // when none has rows, or there are no subscriptions at all, is the single
                    // not-available message written.
                    if (includeAzureResourceGroupsSection)
                    {
                        foreach (KeyValuePair<string, List<List<string>>> entry in subscriptionIdsAndResourceGroupDatas)
                        {
                            string azureSubscriptionId = entry.Key;
                            // The key comes from a map filled from
                            // azureSubscriptionIdsAndAzureSubscriptionsDict itself, so this
                            // indexer always finds the subscription.
                            string azureSubscriptionDisplayName = azureSubscriptionIdsAndAzureSubscriptionsDict[azureSubscriptionId].DisplayName;
                            // Worked example: a subscription whose display name is "Production"
                            // gives the sub-heading "Subscription: Production".
                            string modifiedAzureResourceGroupsSectionTitle = IL8NHelper._getstring("Full Detail Report", "S586", "Subscription:") + " " + azureSubscriptionDisplayName;

                            Table azureResourceGroupsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                            List<KeyValuePair<string, int>> azureResourceGroupHeaders = new List<KeyValuePair<string, int>>()
                            {
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S537", "Name"), 50),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S539", "Location"), 50),
                            };
                            List<List<string>> azureResourceGroupsResourceGroupDatas = MicrosoftAzureReportHelperNA.GetAzureResourceGroupDataDocxBySubscriptionId(localAzuredata, azureSubscriptionId);
                            azureResourceGroupsTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureResourceGroupHeaders, azureResourceGroupsResourceGroupDatas) : MicrosoftCloudReportHelperNA.GetFastTable(azureResourceGroupHeaders, azureResourceGroupsResourceGroupDatas);

                            // Each per-subscription table is written with a null section text, and
                            // count goes in by reference. The generic "Azure Resource Groups"
                            // title appears only in the H2 above, not in these sub-headings.
                            OfficeWordAPIUtil.AddChunkable2NewlineH1SectionTextTable(ref doc, pcm, modifiedAzureResourceGroupsSectionTitle, bookmarkidAndTargetDict, ref count, (string)null, azureResourceGroupsTable);
                        }
                    }
                    else
                    {
                        // Not-available path: one message under the generic title, with count
                        // passed by reference as in the table path.
                        MicrosoftCloudReportHelperNA.OutputNotAvailableMessage(ref doc, azureResourceGroupsSectionTitle, bookmarkidAndTargetDict, ref count, azureResourceGroupsNotAvailableMsg, pcm, false);
                    }

                    // count is stepped back once for the whole subsection, whichever branch ran,
                    // and the counter moves on to the Load Balancers heading.
                    count = count - 1;
                    azureSectionMainCount += 1;

                    #endregion Azure Resource Groups

                    #region Azure Load Balancers

                    bool includeAzureLoadBalancers = true;

                    string azureLoadBalancersSectionTitle = IL8NHelper._getstring("Full Detail Report", "S505", "Azure Load Balancers");
                    string azureLoadBalancersSectionText = "";
                    string azureLoadBalancersNotAvailableMsg = IL8NHelper._getstring("Full Detail Report", "S540", "Azure Load Balancer Data is not available.");

                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    OfficeWordAPIUtil.AddEmptyPara(doc);

                    OfficeWordAPIUtil.AddH2Real(doc, NumDots(count, azureSectionMainCount) + azureLoadBalancersSectionTitle, bookmarkidAndTargetDict, pcm);

                    // Keys are resource group ids and values their subscription ids. The
                    // per-section dictionary below is therefore keyed by resource group, so one
                    // table is produced per resource group, not per subscription.
                    Dictionary<string, string> azureLoadBalancerResourceGroupIdsSubscriptionIds = MicrosoftAzureReportHelperNA.GetAzureLoadBalancerResourceGroupIdsSubscriptionIdsDict(localAzuredata);
                    Dictionary<string, List<List<string>>> subscriptionIdsAndLoadBalancerDatas = new Dictionary<string, List<List<string>>>();
                    bool includeAzureLoadBalancersSection = false;
                    foreach (KeyValuePair<string, string> entry in azureLoadBalancerResourceGroupIdsSubscriptionIds)
                    {
                        string azureSubscriptionId = entry.Value;
                        string azureResourceGroupId = entry.Key;
                        // Fetches the load balancer rows for one resource group within its
                        // subscription. An empty result still gets stored, and leaves the flag
                        // unchanged.
                        List<List<string>> azureResourceGroupDatas = MicrosoftAzureReportHelperNA.GetAzureLoadBalancerDataDocxByResourceGroupIdSubscriptionId(localAzuredata, azureResourceGroupId, azureSubscriptionId);
                        if (azureResourceGroupDatas.Count > 0)
                        {
                            includeAzureLoadBalancersSection = true;
                        }
                        // Keys are resource group ids taken from a dictionary, so they are already
                        // distinct. The guard only ensures that the first list stored for an id is
                        // kept.
                        if (!subscriptionIdsAndLoadBalancerDatas.ContainsKey(azureResourceGroupId))
                        {
                            subscriptionIdsAndLoadBalancerDatas.Add(azureResourceGroupId, azureResourceGroupDatas);
                        }
                    }

                    // Same rule as for resource groups: if any group has load balancer rows, every
                    // group in the map gets a sub-heading and a table, even groups with no rows.
                    if (includeAzureLoadBalancersSection)
                    {
                        foreach (KeyValuePair<string, List<List<string>>> entry in subscriptionIdsAndLoadBalancerDatas)
                        {
                            string azureResourceGroupId = entry.Key;
                            // The subscription id is found through the group-to-subscription map,
                            // then its display name through the subscription map. The group name
                            // comes from the general resource group map. Either of the last two
                            // indexers throws if that id is missing.
                            string azureSubscriptionId = azureLoadBalancerResourceGroupIdsSubscriptionIds[azureResourceGroupId];
                            string azureSubscriptionDisplayName = azureSubscriptionIdsAndAzureSubscriptionsDict[azureSubscriptionId].DisplayName;
                            string azureResourceGroupName = azureResourceGroupIdsAndDisplayNamesDict[azureResourceGroupId];

                            // Worked example: subscription "Production" and resource group
                            // "web-rg" give "Subscription/Resource Group: Production/web-rg".
                            string modifiedAzureLoadBalancersSectionTitle = IL8NHelper._getstring("Full Detail Report", "S587", "Subscription/Resource Group:") + " " + azureSubscriptionDisplayName + "/" + azureResourceGroupName;

                            Table azureLoadBalancersTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                            List<KeyValuePair<string, int>> azureLoadBalancerHeaders = new List<KeyValuePair<string, int>>()
                            {
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S537", "Name"), 13),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S538", "Type"), 13),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S539", "Location"), 12),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S541", "Public IP Address"), 13),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S542", "Load Balancing Rule"), 13),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S543", "Health Probe"), 12),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S544", "Inbound NAT Rules"), 12),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S545", "Backend Address Pools"), 12),
                            };
                            // Uses the rows gathered in the first pass instead of querying the
                            // Azure data again.
                            List<List<string>> azureLoadBalancerDatas = subscriptionIdsAndLoadBalancerDatas[azureResourceGroupId];
                            azureLoadBalancersTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureLoadBalancerHeaders, azureLoadBalancerDatas) : MicrosoftCloudReportHelperNA.GetFastTable(azureLoadBalancerHeaders, azureLoadBalancerDatas);

                            OfficeWordAPIUtil.AddChunkable2NewlineH1SectionTextTable(ref doc, pcm, modifiedAzureLoadBalancersSectionTitle, bookmarkidAndTargetDict, ref count, (string)null, azureLoadBalancersTable);
                        }
                    }
                    else
                    {
                        MicrosoftCloudReportHelperNA.OutputNotAvailableMessage(ref doc, azureLoadBalancersSectionTitle, bookmarkidAndTargetDict, ref count, azureLoadBalancersNotAvailableMsg, pcm, false);
                    }

                    count = count - 1;
                    azureSectionMainCount += 1;

                    #endregion Azure Load Balancers

                    #region Azure Virtual Machines

                    bool includeAzureVirtualMachines = true;

                    string azureVirtualMachinesSectionTitle = IL8NHelper._getstring("Full Detail Report", "S506", "Azure Virtual Machines");
                    string azureVirtualMachinesSectionText = "";
                    string azureVirtualMachinesNotAvailableMsg = IL8NHelper._getstring("Full Detail Report", "S549", "Azure Virtual Machine Data is not available.");

                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    OfficeWordAPIUtil.AddEmptyPara(doc);

                    OfficeWordAPIUtil.AddH2Real(doc, NumDots(count, azureSectionMainCount) + azureVirtualMachinesSectionTitle, bookmarkidAndTargetDict, pcm);

                    // Same two-pass shape as load balancers: group-to-subscription pairs from the
                    // helper, rows collected per resource group, and a flag set when any group has
                    // virtual machine rows.
                    Dictionary<string, string> azureVirtualMachinesResourceGroupIdsSubscriptionIds = MicrosoftAzureReportHelperNA.GetAzureVirtualMachinesResourceGroupIdsSubscriptionIdsDict(localAzuredata);
                    Dictionary<string, List<List<string>>> subscriptionIdsAndVirtualMachinesDatas = new Dictionary<string, List<List<string>>>();
                    bool includeAzureVirtualMachinesSection = false;
                    foreach (KeyValuePair<string, string> entry in azureVirtualMachinesResourceGroupIdsSubscriptionIds)
                    {
                        string azureSubscriptionId = entry.Value;
                        string azureResourceGroupId = entry.Key;
                        List<List<string>> azureResourceGroupDatas = MicrosoftAzureReportHelperNA.GetAzureVirtualMachineDataDocxByResourceGroupIdSubscriptionId(localAzuredata, azureResourceGroupId, azureSubscriptionId);
                        if (azureResourceGroupDatas.Count > 0)
                        {
                            includeAzureVirtualMachinesSection = true;
                        }
                        if (!subscriptionIdsAndVirtualMachinesDatas.ContainsKey(azureResourceGroupId))
                        {
                            subscriptionIdsAndVirtualMachinesDatas.Add(azureResourceGroupId, azureResourceGroupDatas);
                        }
                    }

                    // If any group has rows, every group in the map gets a sub-heading and a
                    // ten-column table. Otherwise only the not-available message is written.
                    if (includeAzureVirtualMachinesSection)
                    {
                        foreach (KeyValuePair<string, List<List<string>>> entry in subscriptionIdsAndVirtualMachinesDatas)
                        {
                            string azureResourceGroupId = entry.Key;
                            string azureSubscriptionId = azureVirtualMachinesResourceGroupIdsSubscriptionIds[azureResourceGroupId];
                            string azureSubscriptionDisplayName = azureSubscriptionIdsAndAzureSubscriptionsDict[azureSubscriptionId].DisplayName;
                            // The group name is taken from the general resource group map, so
                            // every resource group id that holds virtual machines must also appear
                            // there, or the indexer throws.
                            string azureResourceGroupName = azureResourceGroupIdsAndDisplayNamesDict[azureResourceGroupId];

                            string modifiedAzureVirtualMachinesSectionTitle = IL8NHelper._getstring("Full Detail Report", "S587", "Subscription/Resource Group:") + " " + azureSubscriptionDisplayName + "/" + azureResourceGroupName;

                            Table azureVirtualMachinesTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                            List<KeyValuePair<string, int>> azureVirtualMachineHeaders = new List<KeyValuePair<string, int>>()
                            {
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S550", "Computer Name"), 10),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S539", "Location"), 10),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S551", "Status"), 10),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S552", "OS Type"), 10),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S553", "Operating System"), 10),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S554", "vCPU"), 10),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S555", "RAM"), 10),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S556", "Host Group"), 10),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S557", "Host"), 10),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S541", "Public IP Address"), 10),
                            };
                            List<List<string>> azureVirtualMachinesDatas = subscriptionIdsAndVirtualMachinesDatas[azureResourceGroupId];
                            azureVirtualMachinesTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureVirtualMachineHeaders, azureVirtualMachinesDatas) : MicrosoftCloudReportHelperNA.GetFastTable(azureVirtualMachineHeaders, azureVirtualMachinesDatas);

                            OfficeWordAPIUtil.AddChunkable2NewlineH1SectionTextTable(ref doc, pcm, modifiedAzureVirtualMachinesSectionTitle, bookmarkidAndTargetDict, ref count, (string)null, azureVirtualMachinesTable);

                            // Unlike the other per-group loops, this one lowers count once after
                            // each resource group's table.
                            count = count - 1;
                        }
                        // Worked example with three resource groups: the loop lowers count by 3,
                        // this line adds 1, and the decrement after the if/else takes 1 away
                        // again. In total, this section's own statements lower count by 3, once
                        // per chunkable table call.
                        count = count + 1;
                    }
                    else
                    {
                        MicrosoftCloudReportHelperNA.OutputNotAvailableMessage(ref doc, azureVirtualMachinesSectionTitle, bookmarkidAndTargetDict, ref count, azureVirtualMachinesNotAvailableMsg, pcm, false);
                    }

                    // Applied on both branches. On the not-available branch this is the only
                    // change this section itself makes to count.
                    count = count - 1;
                    azureSectionMainCount += 1;

                    #endregion Azure Virtual Machines

                    #region Azure App Services

                    bool includeAzureAppServices = true;

                    string azureAppServicesSectionTitle = IL8NHelper._getstring("Full Detail Report", "S507", "Azure App Services");
                    string azureAppServicesSectionText = "";
                    string azureAppServicesNotAvailableMsg = IL8NHelper._getstring("Full Detail Report", "S558", "Azure App Service Data is not available.");

                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    OfficeWordAPIUtil.AddEmptyPara(doc);

                    OfficeWordAPIUtil.AddH2Real(doc, NumDots(count, azureSectionMainCount) + azureAppServicesSectionTitle, bookmarkidAndTargetDict, pcm);

                    // App Services uses its own group-to-subscription map, filled by a separate
                    // helper, but follows the same collect-then-emit pattern as load balancers and
                    // virtual machines.
                    Dictionary<string, string> azureAppServicesResourceGroupIdsSubscriptionIds = MicrosoftAzureReportHelperNA.GetAzureAppServicesResourceGroupIdsSubscriptionIdsDict(localAzuredata);
                    Dictionary<string, List<List<string>>> subscriptionIdsAndAppServiceDatas = new Dictionary<string, List<List<string>>>();
                    bool includeAzureAppServicesSection = false;
                    foreach (KeyValuePair<string, string> entry in azureAppServicesResourceGroupIdsSubscriptionIds)
                    {
                        string azureSubscriptionId = entry.Value;
                        string azureResourceGroupId = entry.Key;
                        List<List<string>> azureResourceGroupDatas = MicrosoftAzureReportHelperNA.GetAzureAppServiceDataDocxByResourceGroupSubscriptionId(localAzuredata, azureResourceGroupId, azureSubscriptionId);
                        if (azureResourceGroupDatas.Count > 0)
                        {
                            includeAzureAppServicesSection = true;
                        }
                        if (!subscriptionIdsAndAppServiceDatas.ContainsKey(azureResourceGroupId))
                        {
                            subscriptionIdsAndAppServiceDatas.Add(azureResourceGroupId, azureResourceGroupDatas);
                        }
                    }

                    if (includeAzureAppServicesSection)
                    {
                        foreach (KeyValuePair<string, List<List<string>>> entry in subscriptionIdsAndAppServiceDatas)
                        {
                            string azureResourceGroupId = entry.Key;
                            string azureSubscriptionId = azureAppServicesResourceGroupIdsSubscriptionIds[azureResourceGroupId];
                            string azureSubscriptionDisplayName = azureSubscriptionIdsAndAzureSubscriptionsDict[azureSubscriptionId].DisplayName;
                            // The group name comes from the App Service specific resource group
                            // map built at the start of the resource sections, not from the
                            // general one. Each group id here must be present in that map.
                            string azureAppServiceResourceGroupName = azureAppServiceResourceGroupIdsAndDisplayNamesDict[azureResourceGroupId];

                            string modifiedAzureAppServicesSectionTitle = IL8NHelper._getstring("Full Detail Report", "S587", "Subscription/Resource Group:") + " " + azureSubscriptionDisplayName + "/" + azureAppServiceResourceGroupName;

                            Table azureAppServicesTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                            List<KeyValuePair<string, int>> azureAppServiceHeaders = new List<KeyValuePair<string, int>>()
                            {
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S537", "Name"), 13),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S538", "Type"), 13),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S539", "Location"), 13),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S559", "FTP Host Name"), 13),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S560", "FTP Username"), 12),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S561", "FTPS Host Name"), 12),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S562", "Host Name"), 12),
                                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S551", "Status"), 12),
                            };
                            List<List<string>> azureAppServiceDatas = subscriptionIdsAndAppServiceDatas[azureResourceGroupId];
                            azureAppServicesTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureAppServiceHeaders, azureAppServiceDatas) : MicrosoftCloudReportHelperNA.GetFastTable(azureAppServiceHeaders, azureAppServiceDatas);

                            OfficeWordAPIUtil.AddChunkable2NewlineH1SectionTextTable(ref doc, pcm, modifiedAzureAppServicesSectionTitle, bookmarkidAndTargetDict, ref count, (string)null, azureAppServicesTable);
                        }
                    }
                    else
                    {
                        MicrosoftCloudReportHelperNA.OutputNotAvailableMessage(ref doc, azureAppServicesSectionTitle, bookmarkidAndTargetDict, ref count, azureAppServicesNotAvailableMsg, pcm, false);
                    }

                    // The subsection counter is not advanced after App Services. The slots and
                    // roles tables that follow have no H2 of their own, so they come after the App
                    // Services heading and its number. The counter moves on only once the roles
                    // table is written.
                    count = count - 1;
                    #endregion Azure App Services

                    #region Azure Cloud Service Slots

                    bool includeAzureCloudServiceSlots = true;

                    string azureCloudServiceSlotsSectionTitle = IL8NHelper._getstring("Full Detail Report", "S527", "Azure Cloud Service Slots");
                    string azureCloudServiceSlotsSectionText = "";
                    string azureCloudServiceSlotsNotAvailableMsg = IL8NHelper._getstring("Full Detail Report", "S563", "Azure Cloud Service Slot Data is not available.");

                    // No blank paragraphs and no H2 for slots. The table goes straight to the
                    // output helper with its own title, directly after the App Services content.
                    // Its fifteen column widths add up to 100.
                    Table azureCloudServiceSlotsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                    List<KeyValuePair<string, int>> azureCloudServiceSlotHeaders = new List<KeyValuePair<string, int>>()
                    {
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S530", "Id"), 6),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S532", "Entity Type"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S537", "Name"), 6),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S538", "Type"), 6),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S539", "Location"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S534", "Unique Key"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S551", "Status"), 6),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S564", "Deployment Id"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S565", "Deployment Name"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S566", "Uri"), 6),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S567", "Cloud Service Id"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S546", "Resource Group Id"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S547", "Resource Group Name"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S531", "Subscription Id"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S548", "Subscription Display Name"), 7)
                    };
                    // Slot rows are fetched once for the whole Azure data set. They are not split
                    // per subscription or resource group, and subscription and resource group
                    // appear as columns instead.
                    List<List<string>> azureCloudServiceSlotDatas = MicrosoftAzureReportHelperNA.GetAzureCloudServiceSlotData(localAzuredata);
                    azureCloudServiceSlotsTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureCloudServiceSlotHeaders, azureCloudServiceSlotDatas) : MicrosoftCloudReportHelperNA.GetFastTable(azureCloudServiceSlotHeaders, azureCloudServiceSlotDatas);
                    // Header text size is set on the table returned by the builder, so this call
                    // must come after the assignment above. The value passed differs from table to
                    // table.
                    OfficeWordAPIUtil.TableHeadersTextSize(azureCloudServiceSlotsTable, 13);

                    // Passes azureAdVariables.bookmarkidAndTargetDict, which after the copy-back
                    // earlier is the same dictionary the H2 calls use.
                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, azureCloudServiceSlotsSectionTitle, azureAdVariables.bookmarkidAndTargetDict, ref count, azureCloudServiceSlotsSectionText, azureCloudServiceSlotsTable, azureCloudServiceSlotsNotAvailableMsg, pcm, false);

                    // count is stepped back as after every subsection. The subsection counter is
                    // deliberately left alone here, as explained at the end of App Services.
                    count = count - 1;

                    #endregion Azure Cloud Service Slots

                    #region Azure Cloud Service Roles

                    bool includeAzureCloudServiceRoles = true;

                    string azureCloudServiceRolesSectionTitle = IL8NHelper._getstring("Full Detail Report", "S526", "Azure Cloud Service Roles");
                    string azureCloudServiceRolesSectionText = "";
                    string azureCloudServiceRolesNotAvailableMsg = IL8NHelper._getstring("Full Detail Report", "S568", "Azure Cloud Service Role Data is not available.");

                    // Roles follow the same single-table pattern as slots: no H2, no blank
                    // paragraphs, fourteen columns whose widths add up to 100, and a header text
                    // size set after the table is built.
                    Table azureCloudServiceRolesTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                    List<KeyValuePair<string, int>> azureCloudServiceRoleHeaders = new List<KeyValuePair<string, int>>()
                    {
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S530", "Id"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S532", "Entity Type"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S537", "Name"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S538", "Type"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S539", "Location"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S534", "Unique Key"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S569", "Deployment Label"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S541", "Public IP Address"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S567", "Cloud Service Id"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S570", "Slot Id"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S546", "Resource Group Id"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S547", "Resource Group Name"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S531", "Subscription Id"), 8),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S548", "Subscription Display Name"), 8)
                    };
                    List<List<string>> azureCloudServiceRoleDatas = MicrosoftAzureReportHelperNA.GetAzureCloudServiceRoleData(localAzuredata);
                    azureCloudServiceRolesTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureCloudServiceRoleHeaders, azureCloudServiceRoleDatas) : MicrosoftCloudReportHelperNA.GetFastTable(azureCloudServiceRoleHeaders, azureCloudServiceRoleDatas);
                    OfficeWordAPIUtil.TableHeadersTextSize(azureCloudServiceRolesTable, 14);

                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, azureCloudServiceRolesSectionTitle, azureAdVariables.bookmarkidAndTargetDict, ref count, azureCloudServiceRolesSectionText, azureCloudServiceRolesTable, azureCloudServiceRolesNotAvailableMsg, pcm, false);

                    count = count - 1;
                    // The subsection counter is advanced only here, covering App Services, slots
                    // and roles together. For example, if App Services used 5, SQL Servers uses 6.
                    azureSectionMainCount += 1;

                    #endregion Azure Cloud Service Roles

                    #region Azure SQL Servers

                    // SQL servers return to the H2 pattern, with blank paragraphs and a numbered
                    // heading, but a single table for all servers instead of one per resource
                    // group.
                    bool includeAzureSqlServers = true;
                    string azureSqlServersSectionTitle = IL8NHelper._getstring("Full Detail Report", "S508", "Azure SQL Servers");
                    string azureSqlServersSectionText = "";
                    string azureSqlServersNotAvailableMsg = IL8NHelper._getstring("Full Detail Report", "S571", "Azure SQL Server Data is not available.");

                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    OfficeWordAPIUtil.AddEmptyPara(doc);

                    // Numbered from the same chapter count as the earlier headings, which the
                    // decrement after the roles output has brought back down.
                    OfficeWordAPIUtil.AddH2Real(doc, NumDots(count, azureSectionMainCount) + azureSqlServersSectionTitle, bookmarkidAndTargetDict, pcm);

                    Table azureSqlServersTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                    List<KeyValuePair<string, int>> azureSqlServerHeaders = new List<KeyValuePair<string, int>>()
                    {
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S530", "Id"), 6),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S537", "Name"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S532", "Entity Type"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S538", "Type"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S539", "Location"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S534", "Unique Key"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S546", "Resource Group Id"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S547", "Resource Group Name"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S548", "Subscription Display Name"), 8),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S531", "Subscription Id"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S535", "State"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S572", "Active Directory Admin Login"), 8),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S573", "Administrator Login"), 8),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S574", "Version"), 7)
                    };
                    // All SQL server rows come from one helper call. Subscription and resource
                    // group identity appear as columns rather than as sub-headings.
                    List<List<string>> azureSqlServerDatas = MicrosoftAzureReportHelperNA.GetAzureSQLServerData(localAzuredata);
                    azureSqlServersTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureSqlServerHeaders, azureSqlServerDatas) : MicrosoftCloudReportHelperNA.GetFastTable(azureSqlServerHeaders, azureSqlServerDatas);
                    // As with the other single tables, the header size must be applied after the
                    // builder has returned the table.
                    OfficeWordAPIUtil.TableHeadersTextSize(azureSqlServersTable, 13);

                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, azureSqlServersSectionTitle, azureAdVariables.bookmarkidAndTargetDict, ref count, azureSqlServersSectionText, azureSqlServersTable, azureSqlServersNotAvailableMsg, pcm, false);

                    // count is stepped back, and the counter moves on to the Databases heading.
                    count = count - 1;
                    azureSectionMainCount += 1;

                    #endregion Azure SQL Servers

                    #region Azure Databases

                    bool includeAzureDatabases = true;
                    string azureDatabasesSectionTitle = IL8NHelper._getstring("Full Detail Report", "S509", "Azure Databases");
                    string azureDatabasesSectionText = "";
                    string azureDatabasesNotAvailableMsg = IL8NHelper._getstring("Full Detail Report", "S575", "Azure Database Data is not available.");

                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    OfficeWordAPIUtil.AddEmptyPara(doc);

                    // Databases get their own numbered H2, using the counter value advanced after
                    // SQL Servers.
                    OfficeWordAPIUtil.AddH2Real(doc, NumDots(count, azureSectionMainCount) + azureDatabasesSectionTitle, bookmarkidAndTargetDict, pcm);

                    Table azureDatabasesTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                    List<KeyValuePair<string, int>> azureDatabaseHeaders = new List<KeyValuePair<string, int>>()
                    {
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S530", "Id"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S532", "Entity Type"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S537", "Name"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S538", "Type"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S539", "Location"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S534", "Unique Key"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S576", "SQL Server Id"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S546", "Resource Group Id"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S547", "Resource Group Name"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S531", "Subscription Id"), 8),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S548", "Subscription Display Name"), 8),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S577", "Elastic Pool Name"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S551", "Status"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S578", "Restore Point"), 7)
                    };
                    // Database rows for all SQL servers together. The SQL Server Id column is what
                    // ties each row back to a server in the previous table.
                    List<List<string>> azureDatabaseDatas = MicrosoftAzureReportHelperNA.GetAzureDatabaseData(localAzuredata);

                    azureDatabasesTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureDatabaseHeaders, azureDatabaseDatas) : MicrosoftCloudReportHelperNA.GetFastTable(azureDatabaseHeaders, azureDatabaseDatas);
                    // Header size is set on the table produced by whichever builder the
                    // modernization switch selected.
                    OfficeWordAPIUtil.TableHeadersTextSize(azureDatabasesTable, 15);

                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, azureDatabasesSectionTitle, azureAdVariables.bookmarkidAndTargetDict, ref count, azureDatabasesSectionText, azureDatabasesTable, azureDatabasesNotAvailableMsg, pcm, false);

                    // Same closing steps as the other subsections: count stepped back, counter
                    // advanced for the Cloud Services heading.
                    count = count - 1;
                    azureSectionMainCount += 1;
                    #endregion Azure Databases

                    #region Azure Cloud Services 2.0

                    bool includeAzureCloudServices = true;
                    string azureCloudServicesSectionTitle = IL8NHelper._getstring("Full Detail Report", "S510", "Azure Cloud Services");
                    string azureCloudServicesSectionText = "";
                    string azureCloudServicesNotAvailableMsg = IL8NHelper._getstring("Full Detail Report", "S579", "Azure Cloud Service Data is not available.");

                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    OfficeWordAPIUtil.AddEmptyPara(doc);

                    // Last H2 of the chapter. Its number is the counter value left by the
                    // Databases subsection.
                    OfficeWordAPIUtil.AddH2Real(doc, NumDots(count, azureSectionMainCount) + azureCloudServicesSectionTitle, bookmarkidAndTargetDict, pcm);

                    Table azureCloudServicesTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                    List<KeyValuePair<string, int>> azureCloudServiceHeaders = new List<KeyValuePair<string, int>>()
                    {
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S530", "Id"), 6),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S532", "Entity Type"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S537", "Name"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S538", "Type"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S539", "Location"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S534", "Unique Key"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S562", "Host Name"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S580", "Label"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S581", "Provisioning State"), 8),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S551", "Status"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S546", "Resource Group Id"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S547", "Resource Group Name"), 7),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S531", "Subscription Id"), 8),
                        new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S548", "Subscription Display Name"), 8)
                    };

                    // Rows for all cloud services in the Azure data in one call. Host name, label,
                    // provisioning state and status are among the columns in the header list
                    // above.
                    List<List<string>> azureCloudServiceDatas = MicrosoftAzureReportHelperNA.GetAzureCloudServiceData(localAzuredata);
                    azureCloudServicesTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(azureCloudServiceHeaders, azureCloudServiceDatas) : MicrosoftCloudReportHelperNA.GetFastTable(azureCloudServiceHeaders, azureCloudServiceDatas);
                    OfficeWordAPIUtil.TableHeadersTextSize(azureCloudServicesTable, 14);

                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, azureCloudServicesSectionTitle, azureAdVariables.bookmarkidAndTargetDict, ref count, azureCloudServicesSectionText, azureCloudServicesTable, azureCloudServicesNotAvailableMsg, pcm, false);

                    // After this last decrement, the counter increment has no further heading in
                    // this method to number.
                    count = count - 1;
                    azureSectionMainCount += 1;
                    #endregion Azure Cloud Services 2.0

                    // Raises count once for the whole chapter, after all the per-subsection
                    // decrements. The caller reads the resulting value through the ref parameter
                    // when it numbers whatever comes next.
                    count = count + 1;

                    // A chunkable page break ends the chapter unless lastIncludedSectionId is
                    // exactly "Azure", the case-sensitive ordinal match that string.Equals
                    // performs. Calling Equals on a null lastIncludedSectionId throws
                    // NullReferenceException.
                    if (lastIncludedSectionId.Equals("Azure") == false)
                        OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

                }
            }
        }
    }
}
