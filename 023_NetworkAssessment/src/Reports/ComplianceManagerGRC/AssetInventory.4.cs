/*
 * Builds the "Assessment Summary" worksheet: a two-column table of labels and counts, added to the
 * supplied workbook. It covers Azure AD and Azure infrastructure totals, device and
 * virtual-machine operating systems, domain, user and local-account figures, security groups, AD
 * and non-AD computers, miscellaneous counts and, when scans exist, OpenVAS risk totals. A single
 * row counter, rowIncrement, is threaded through every section. Each section opens with a header
 * row merged across columns A and B and is followed by label/value rows, so skipped sections leave
 * no blank rows. The sheet is attached to the workbook only after all rows and column widths are
 * set.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.Reports.ComplianceManagerGRC.TechnicalAssessment;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
public partial class AssetInventory
    {
        /// <summary>
        /// Writes one summary sheet into book from data and openVasBuilder, using the class-level
        /// category, formats and AddToSheet helper. Sections are appended top to bottom in a fixed
        /// order. Each conditional section checks its own data first, so the row at which a section
        /// starts depends on which earlier sections were written.
        /// </summary>
        public static void AssessmentSummary(Workbook book, NetworkAssessment.SQLite.Data.AssessmentData data, NetworkAssessment.Openvas.OpenVasBuilder openVasBuilder)
        {
            // Computed once up front and used only near the end, where it switches the heading of
            // the non-AD computers section to "Endpoint Computers".
            bool hasAzureAD = DomainsTableIsEmptyAndAssessmentDataNotNull(data);
            // The sheet title goes through IL8NHelper with an English fallback, like every label
            // below, so the title and labels follow the report language.
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S6", "Assessment Summary"));
            // Excel rows are 1-based, so the first written row is row 1. Every AddToSheet call
            // below uses the current value and then post-increments it. Each merged header range
            // is built from the same value just before that increment, so both refer to the same
            // row.
            int rowIncrement = 1;

            NetworkAssessment.SQLite.Data.CloudData cloudData = data.cloudData;
            NetworkAssessment.SQLite.Data.AzureData azureData = data.azureData;

            // This localized text is passed to every count helper. It is also compared against
            // each returned value to tell a real count from a placeholder, so both uses must be
            // the same string.
            string unableToScanText = IL8NHelper._getstring(category, "S539", "unable to scan");

            // Azure Active Directory section: ten tenant-level counts, all read from cloudData.
            if (data.HasCloudData())
            {
                // aggregate information from all cloud tenants into a single summary list
                var azureAssessmentSummaryStorages = new List<AzureAssessmentSummaryStorage>();

                // Each block below follows one pattern: an English fallback label, a count string
                // from the helper (which is given the unable-to-scan text), and a storage entry
                // holding the localized label and that value.
                var Azure_AD_Domains = "Azure AD Domains";
                var Azure_AD_Domains_Value = MicrosoftAzureReportHelperNA.GetAzureAdDomainsCountString(cloudData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S540", Azure_AD_Domains), Azure_AD_Domains_Value, 1));


                var Azure_AD_Applications = "Azure AD Applications";
                var Azure_AD_Applications_Value = MicrosoftAzureReportHelperNA.GetAzureAdApplicationsCountString(cloudData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S541", Azure_AD_Applications), Azure_AD_Applications_Value, 2));

                var Azure_AD_Web_URLs = "Azure AD Web URLs";
                var Azure_AD_Web_URLs_Value = MicrosoftAzureReportHelperNA.GetAzureAdWebUrlsCountString(cloudData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S542", Azure_AD_Web_URLs), Azure_AD_Web_URLs_Value, 2));

                var Azure_AD_Organization_Contacts = "Azure AD Organization Contacts";
                var Azure_AD_Organization_Contacts_Value = MicrosoftAzureReportHelperNA.GetAzureAdOrganizationContactsCountString(cloudData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S543", Azure_AD_Organization_Contacts), Azure_AD_Organization_Contacts_Value, 2));

                var Azure_AD_Service_Plans = "Azure AD Service Plans";
                var Azure_AD_Service_Plans_Value = MicrosoftAzureReportHelperNA.GetAzureAdServicePlansCountString(cloudData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S544", Azure_AD_Service_Plans), Azure_AD_Service_Plans_Value, 2));

                var Azure_AD_Subscribed_SKUs = "Azure AD Subscribed SKUs";
                var Azure_AD_Subscribed_SKUs_Value = MicrosoftAzureReportHelperNA.GetAzureAdSubscribedSKUsCountString(cloudData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S545", Azure_AD_Subscribed_SKUs), Azure_AD_Subscribed_SKUs_Value, 2));

                var Azure_AD_Groups_Cloud_Only = "Azure AD Groups - Cloud Only";
                var Azure_AD_Groups_Cloud_Only_Value = MicrosoftAzureReportHelperNA.GetAzureAdGroupsCloudOnlyCountString(cloudData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S546", Azure_AD_Groups_Cloud_Only), Azure_AD_Groups_Cloud_Only_Value, 2));

                var Azure_AD_Groups_On_Premise_Synced = "Azure AD Groups - On Premise Synced";
                var Azure_AD_Groups_On_Premise_Synced_Value = MicrosoftAzureReportHelperNA.GetAzureAdGroupsOnPremiseSyncedCountString(cloudData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S547", Azure_AD_Groups_On_Premise_Synced), Azure_AD_Groups_On_Premise_Synced_Value, 2));

                var Azure_AD_Devices = "Azure AD Devices";
                var Azure_AD_Devices_Value = MicrosoftAzureReportHelperNA.GetAzureAdAllDevicesCountString(cloudData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S549", Azure_AD_Devices), Azure_AD_Devices_Value, 2));


                var Azure_AD_User_Devices = "Azure AD User Devices";
                var Azure_AD_User_Devices_Value = MicrosoftAzureReportHelperNA.GetAzureAdUserDevicesCountString(cloudData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S569", Azure_AD_User_Devices), Azure_AD_User_Devices_Value, 20));
                
                // determine if there were ANY cloud data items

                bool foundAtLeastOneData = false;
                // An item counts as real data only if its value is non-empty and differs from the
                // unable-to-scan text. For example, if all ten helpers return the unable-to-scan
                // text, the flag stays false and no Azure AD rows are written. The loop does not
                // break early; it only sets the flag.
                foreach (var item in azureAssessmentSummaryStorages)
                {
                    if (!String.IsNullOrEmpty(item.value) && !item.value.Equals(unableToScanText))
                    { foundAtLeastOneData = true; }
                    
                }

                // When the section is shown, every item is written, including ones whose value is
                // the unable-to-scan text. Those rows appear alongside the items that returned
                // real counts.
                if (foundAtLeastOneData)
                {
                    // A fixed A1:B1 range matches rowIncrement here, because this is the first
                    // thing the method can write and the counter is still 1.
                    MergedCell mergedAvCloudCell = new MergedCell("A1:B1");
                    sheet.MergedCells.Add(mergedAvCloudCell);
                    // The header's second cell is empty; the merge above spans it so the title
                    // covers both columns.
                    AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S550", "Azure Active Directory"), "" }, _formatHeaderCenter);
                    foreach (var item in azureAssessmentSummaryStorages)
                    {
                        // The label goes in column A (left-aligned) and the count string in column
                        // B (centred). Rows follow the order in which items were added to the
                        // list.
                        AddToSheet(ref sheet, rowIncrement++, new[] { item.valueName  , item.value }, new[] { _formatLeft, _formatCenter });
                    }
                }

                
                // This block is independent of foundAtLeastOneData. A device-by-OS table can
                // appear even when the Azure AD table above was skipped; its header then lands on
                // row 1.
                Dictionary<string, int> deviceVersions = MicrosoftAzureReportHelperNA.GetAzureAdDevicesOsAndVersionAndCounts(cloudData);
                if (deviceVersions.Count > 0)
                {
                    // The range is built from the current counter, before AddToSheet advances it.
                    // For example, after a header and ten item rows the counter is 12, so A12:B12
                    // is merged and the header is written on row 12.
                    var mergedCell = new MergedCell($"A{rowIncrement}:B{rowIncrement}");
                    sheet.MergedCells.Add(mergedCell);
                    AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S551", "Azure AD Devices by OS"), "" }, _formatHeaderCenter);
                    // One row per dictionary key, in the dictionary's enumeration order; no
                    // sorting is done here. Appending "" to the int count turns it into the cell
                    // string.
                    foreach (var version in deviceVersions.Keys)
                    {
                        AddToSheet(ref sheet, rowIncrement++, new[] { version, deviceVersions[version] + "" }, _formatLeft, _formatCenter);
                    }
                }
            }



            // This runs even when only azureData exists. The domain, SharePoint and Teams counts
            // still come from cloudData in that case, and the remaining ten from azureData. Azure
            // AD Domains therefore appears in both this list and the Azure AD list when both
            // sections are shown.
            if (data.HasCloudOrAzureData()) // render the "Azure Cloud" section if there's either cloud or azure data
            {
                // aggregate information from all cloud tenants into a single summary list
                var azureAssessmentSummaryStorages = new List<AzureAssessmentSummaryStorage>();

                // The list is local to this block, so it shares no entries with the Azure AD list
                // above even though both use the same variable names.
                var Azure_AD_Domains = "Azure AD Domains";
                var Azure_AD_Domains_Value = MicrosoftAzureReportHelperNA.GetAzureAdDomainsCountString(cloudData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S540", Azure_AD_Domains), Azure_AD_Domains_Value, 1));


                var SharePoint_Site_Collections = "SharePoint Site Collections";
                var SharePoint_Site_Collections_Value = MicrosoftAzureReportHelperNA.GetAzureAdSharePointSiteCollectionsCountString(cloudData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S552", SharePoint_Site_Collections), SharePoint_Site_Collections_Value, 1));

                var SharePoint_Web_URLs = "SharePoint Web URLs";
                var SharePoint_Web_URLs_Value = MicrosoftAzureReportHelperNA.GetAzureAdSharePointWebUrlsCountString(cloudData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S553", SharePoint_Web_URLs), SharePoint_Web_URLs_Value, 1));

                var Teams = "Teams";
                var Teams_Value = MicrosoftAzureReportHelperNA.GetAzureAdTeamsCountString(cloudData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S554", Teams), Teams_Value, 1));

                var Azure_Virtual_Machines = "Azure Virtual Machines";
                // From here on the counts are read from azureData rather than cloudData.
                var Azure_Virtual_Machines_Value = MicrosoftAzureReportHelperNA.GetAzureVirtualMachinesCountString(azureData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S555", Azure_Virtual_Machines), Azure_Virtual_Machines_Value, 1));

                var Azure_Cloud_Services = "Azure Cloud Services";
                var Azure_Cloud_Services_Value = MicrosoftAzureReportHelperNA.GetAzureCloudServicesCountString(azureData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S556", Azure_Cloud_Services), Azure_Cloud_Services_Value, 1));

                var Azure_Cloud_Service_Roles = "Azure Cloud Service Roles";
                var Azure_Cloud_Service_Roles_Value = MicrosoftAzureReportHelperNA.GetAzureCloudServiceRolesCountString(azureData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S557", Azure_Cloud_Service_Roles), Azure_Cloud_Service_Roles_Value, 1));

                var Azure_Cloud_Service_Slots = "Azure Cloud Service Slots";
                var Azure_Cloud_Service_Slots_Value = MicrosoftAzureReportHelperNA.GetAzureCloudServiceSlotsCountString(azureData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S558", Azure_Cloud_Service_Slots), Azure_Cloud_Service_Slots_Value, 1));

                var Azure_Entity_Relationships = "Azure Entity Relationships";
                var Azure_Entity_Relationships_Value = MicrosoftAzureReportHelperNA.GetAzureEntityRelationshipsCountString(azureData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S559", Azure_Entity_Relationships), Azure_Entity_Relationships_Value, 1));

                var Azure_Load_Balancers = "Azure Load Balancers";
                var Azure_Load_Balancers_Value = MicrosoftAzureReportHelperNA.GetAzureLoadBalancersCountString(azureData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S560", Azure_Load_Balancers), Azure_Load_Balancers_Value, 1));

                var Azure_Resource_Groups = "Azure Resource Groups";
                var Azure_Resource_Groups_Value = MicrosoftAzureReportHelperNA.GetAzureResourceGroupsCountString(azureData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S561", Azure_Resource_Groups), Azure_Resource_Groups_Value, 1));

                var Azure_Subscriptions = "Azure Subscriptions";
                var Azure_Subscriptions_Value = MicrosoftAzureReportHelperNA.GetAzureSubscriptionsCountString(azureData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S562", Azure_Subscriptions), Azure_Subscriptions_Value, 1));

                var Azure_SQL_Servers = "Azure SQL Servers";
                var Azure_SQL_Servers_Value = MicrosoftAzureReportHelperNA.GetAzureSQLServersCountString(azureData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S563", Azure_SQL_Servers), Azure_SQL_Servers_Value, 1));

                var Azure_Databases = "Azure Databases";
                var Azure_Databases_Value = MicrosoftAzureReportHelperNA.GetAzureDatabasesCountString(azureData, unableToScanText);
                azureAssessmentSummaryStorages.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring(category, "S564", Azure_Databases), Azure_Databases_Value, 1));


                // determine if there were ANY cloud data items

                bool foundAtLeastOneData = false;
                // Same test as the Azure AD section: a non-empty value that is not the
                // unable-to-scan text. If all fourteen values fail the test, the Azure
                // Infrastructure header and its rows are skipped entirely.
                foreach (var item in azureAssessmentSummaryStorages)
                {
                    if (!String.IsNullOrEmpty(item.value) && !item.value.Equals(unableToScanText))
                    { foundAtLeastOneData = true; }
                    
                }

                // Unlike the first section, this merge uses the running counter, because earlier
                // sections may already have filled rows.
                if (foundAtLeastOneData)
                {
                    // Merging A:B on the header row keeps the section title spanning both columns,
                    // matching every other section header.
                    MergedCell mergedAvCloudCell = new MergedCell($"A{rowIncrement}:B{rowIncrement}");
                    sheet.MergedCells.Add(mergedAvCloudCell);
                    AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S565", "Azure Infrastructure"), "" }, _formatHeaderCenter);
                    foreach (var item in azureAssessmentSummaryStorages)
                    {
                        AddToSheet(ref sheet, rowIncrement++, new[] { item.valueName , item.value }, new[] { _formatLeft, _formatCenter });
                    }
                }
            }
            
            
            // The virtual-machine OS table is gated on azureData alone. It is written after the
            // infrastructure section, so it follows that table when both exist.
            if (data.HasAzureData())
            {
                // Keys are OS names and values are machine counts. An empty dictionary means no
                // header and no rows.
                Dictionary<string, int> vmVersions = MicrosoftAzureReportHelperNA.GetAzureVirtualMachinesOsAndCounts(azureData);
                if (vmVersions.Count > 0)
                {
                    var mergedCell = new MergedCell($"A{rowIncrement}:B{rowIncrement}");
                    sheet.MergedCells.Add(mergedCell);
                    AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S566", "Azure Virtual Machines By OS"), "" }, _formatHeaderCenter);
                    foreach (var version in vmVersions.Keys)
                    {
                        
                        // Each OS gets its own label/count row under the merged header, in the
                        // dictionary's enumeration order.
                        AddToSheet(ref sheet, rowIncrement++, new[] { version, vmVersions[version] + "" }, _formatLeft, _formatCenter);
                    }
                }
            }
            

            // All remaining sections read this one summary object. Several of its counts are
            // clamped to zero further down, and those clamps write back into the object.
            var summaryInformation = data.GetSummaryInformation();

            // The Domain section is written only if this check passes on the domain-controller and
            // organizational-unit counts. When it is written, both rows appear, even if one count
            // is zero.
            if (AssessmentData.AtLeastOneAboveZero(new List<int> { summaryInformation.domainControllers,
                summaryInformation.organizationalUnits }))
            {
                var mergedCell = new MergedCell($"A{rowIncrement}:B{rowIncrement}");
                sheet.MergedCells.Add(mergedCell);
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S7", "Domain"), "" }, _formatHeaderCenter);
                // Counts are written as their plain decimal string via concatenation with "".
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S10", "Domain Controllers"), summaryInformation.domainControllers + "" }, _formatLeft, _formatCenter);
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S8", "Number of Organizational Units"), summaryInformation.organizationalUnits + "" }, _formatLeft, _formatCenter);
            }

            // The Users section is gated on all six user counts together; if the check passes, all
            // seven rows (a header plus six) are written, zeros included.
            if (AssessmentData.AtLeastOneAboveZero(new List<int> { summaryInformation.usersEnabled,
                summaryInformation.usersEnabledLoginWithinLast30Days, summaryInformation.usersEnabledLoginOlderThanLast30Days, 
                summaryInformation.usersDisabled, summaryInformation.usersDisabledLoginWithinLast30Days, 
                summaryInformation.usersDisabledLoginOlderThanLast30Days  }))
            {
                MergedCell mergedUserCell = new MergedCell("A" + rowIncrement + ":B" + rowIncrement);
                sheet.MergedCells.Add(mergedUserCell);
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S17", "Users"), "" }, _formatHeaderCenter);
                // The "Enabled" and "Disabled" totals carry a "# " prefix and are left-aligned.
                // The login-age rows under each total are right-aligned so they read as breakdowns
                // of the row above.
                AddToSheet(ref sheet, rowIncrement++, new[] { "# " + IL8NHelper._getstring(category, "S13", "Enabled"), summaryInformation.usersEnabled + "" }, _formatLeft, _formatCenter);
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S14", "Last Login within 30 days"), summaryInformation.usersEnabledLoginWithinLast30Days + "" }, _formatRight, _formatCenter);
                // Older-than-30-days rows use the red formats, in both the label and value cells,
                // for enabled and disabled accounts alike.
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S15", "Last Login older than 30 days"), summaryInformation.usersEnabledLoginOlderThanLast30Days + "" }, _formatRightRed, _formatCenterRed);
                AddToSheet(ref sheet, rowIncrement++, new[] { "# " + IL8NHelper._getstring(category, "S16", "Disabled"), summaryInformation.usersDisabled + "" }, _formatLeft, _formatCenter);
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S14", "Last Login within 30 days"), summaryInformation.usersDisabledLoginWithinLast30Days + "" }, _formatRight, _formatCenter);
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S15", "Last Login older than 30 days"), summaryInformation.usersDisabledLoginOlderThanLast30Days + "" }, _formatRightRed, _formatCenterRed);
            }

            // Local Accounts mirrors the Users layout exactly, reusing the same labels and keys,
            // but it reads the local-account counts and has its own gate.
            if (AssessmentData.AtLeastOneAboveZero(new List<int> { summaryInformation.localAccountsEnabled,
                summaryInformation.localAccountsEnabledLoginWithinLast30Days, summaryInformation.localAccountsEnabledLoginOlderThanLast30Days,
                summaryInformation.localAccountsDisabled, summaryInformation.localAccountsDisabledLoginWithinLast30Days, 
                summaryInformation.localAccountsDisabledLoginOlderThanLast30Days  }))
            {
                MergedCell mergedLocalCell = new MergedCell("A" + rowIncrement + ":B" + rowIncrement);
                sheet.MergedCells.Add(mergedLocalCell);
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S442", "Local Accounts"), "" }, _formatHeaderCenter);
                AddToSheet(ref sheet, rowIncrement++, new[] { "# " + IL8NHelper._getstring(category, "S13", "Enabled"), summaryInformation.localAccountsEnabled + "" }, _formatLeft, _formatCenter);
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S14", "Last Login within 30 days"), summaryInformation.localAccountsEnabledLoginWithinLast30Days + "" }, _formatRight, _formatCenter);
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S15", "Last Login older than 30 days"), summaryInformation.localAccountsEnabledLoginOlderThanLast30Days + "" }, _formatRightRed, _formatCenterRed);
                AddToSheet(ref sheet, rowIncrement++, new[] { "# " + IL8NHelper._getstring(category, "S16", "Disabled"), summaryInformation.localAccountsDisabled + "" }, _formatLeft, _formatCenter);
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S14", "Last Login within 30 days"), summaryInformation.localAccountsDisabledLoginWithinLast30Days + "" }, _formatRight, _formatCenter);
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S15", "Last Login older than 30 days"), summaryInformation.localAccountsDisabledLoginOlderThanLast30Days + "" }, _formatRightRed, _formatCenterRed);
            }

            // The Security Group section has no gate: its header and two rows are always written,
            // wherever the counter currently stands.
            var mergedCell2 = new MergedCell("A" + rowIncrement + ":B" + rowIncrement);
            sheet.MergedCells.Add(mergedCell2);
            AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S4", "Security Group"), "" }, _formatHeaderCenter);

            // Negative group counts are shown as zero. For example, a groupsWithUsers of -1 is
            // overwritten with 0 in the summary object, and "0" is written.
            if (summaryInformation.groupsWithUsers < 0) summaryInformation.groupsWithUsers = 0;

            AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S18", "Groups with Users"), summaryInformation.groupsWithUsers + "" }, _formatLeft, _formatCenter);

            if (summaryInformation.groupsTotal < 0) summaryInformation.groupsTotal = 0;

            AddToSheet(ref sheet, rowIncrement++, new[] { "# " + IL8NHelper._getstring(category, "S19", "Total Groups"), summaryInformation.groupsTotal + "" }, _formatLeft, _formatCenter);

            // AD computer totals and the per-OS breakdown share one gate. If the check fails on
            // the three totals, the OS rows are skipped too, even if osCounts has entries.
            if (AssessmentData.AtLeastOneAboveZero(new List<int> { summaryInformation.computersTotal,
                summaryInformation.computersLoginWithinLast30Days, summaryInformation.computersLoginOlderThanLast30Days }))
            {
                MergedCell mergedAdComputersCell = new MergedCell("A" + rowIncrement + ":B" + rowIncrement);
                sheet.MergedCells.Add(mergedAdComputersCell);
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S455", "Active Directory Computers"), "" }, _formatHeaderCenter);
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S22", "Total Computers"), summaryInformation.computersTotal + "" }, _formatLeft, _formatCenter);
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S14", "Last Login within 30 days"), summaryInformation.computersLoginWithinLast30Days + "" }, _formatRight, _formatCenter);
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S15", "Last Login older than 30 days"), summaryInformation.computersLoginOlderThanLast30Days + "" }, _formatRightRed, _formatCenterRed);

                // OS rows follow directly under the login-age rows, with no header of their own,
                // so they read as part of the same section.
                foreach (var os in summaryInformation.osCounts)
                {
                    // Change blank os names to "Other"
                    var version = os.Key;
                    // Blank or whitespace-only OS names become the localized "Other". For example,
                    // a key of "  " trims to length 0 and is written as "Other"; the count is
                    // unchanged.
                    if (version.Trim().Length == 0) version = IL8NHelper._getstring(category, "S20", "Other");
                    AddToSheet(ref sheet, rowIncrement++, new[] { version, os.Value + "" }, _formatLeft, _formatCenter);
                }
            }

            // This is the same structure as the AD computer section, but for the non-AD counts and
            // nonAdOsCounts.
            if (AssessmentData.AtLeastOneAboveZero(new List<int> { summaryInformation.nonAdComputersTotal,
                summaryInformation.nonAdComputersLoginWithinLast30Days, summaryInformation.nonAdComputersLoginOlderThanLast30Days }))
            {
                MergedCell mergedNonAdComputersCell = new MergedCell("A" + rowIncrement + ":B" + rowIncrement);
                
                sheet.MergedCells.Add(mergedNonAdComputersCell);

                var title = IL8NHelper._getstring(category, "S456", "Non-A/D Computers");

                // When the flag from the start of the method is set, the heading is replaced with
                // text from the "Technical Assessment" category under its own key. This is not the
                // category used for other labels.
                if (hasAzureAD)
                {
                    title = IL8NHelper._getstring("Technical Assessment", "S495000", "Endpoint Computers");
                }
                
                AddToSheet(ref sheet, rowIncrement++, new[] { title, "" }, _formatHeaderCenter);
                // These reuse the same Total and last-login labels as the AD section, so only the
                // header tells the two tables apart.
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S22", "Total Computers"), summaryInformation.nonAdComputersTotal + "" }, _formatLeft, _formatCenter);
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S14", "Last Login within 30 days"), summaryInformation.nonAdComputersLoginWithinLast30Days + "" }, _formatRight, _formatCenter);
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S15", "Last Login older than 30 days"), summaryInformation.nonAdComputersLoginOlderThanLast30Days + "" }, _formatRightRed, _formatCenterRed);

                foreach (var os in summaryInformation.nonAdOsCounts)
                {
                    // Change blank os names to "Other"
                    var version = os.Key;
                    // Same blank-name rule as the AD OS rows: whitespace-only keys are shown as
                    // "Other".
                    if (version.Trim().Length == 0) version = IL8NHelper._getstring(category, "S20", "Other");
                    AddToSheet(ref sheet, rowIncrement++, new[] { version, os.Value + "" }, _formatLeft, _formatCenter);
                }
            }

            // The Miscellaneous header and its fixed rows are always written. Each count is
            // clamped to zero first, then written left/centre.
            var mergedCell6 = new MergedCell("A" + rowIncrement + ":B" + rowIncrement);
            sheet.MergedCells.Add(mergedCell6);
            AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S24", "Miscellaneous"), "" }, _formatHeaderCenter);

            // Each clamp below writes 0 into the summary object before the row is added. The
            // displayed value is never negative, and the object keeps the clamped value after this
            // method.
            if (summaryInformation.nonAdSystems < 0) summaryInformation.nonAdSystems = 0;

            AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S26", "Non-A/D Systems"), summaryInformation.nonAdSystems + "" }, _formatLeft, _formatCenter);

            if (summaryInformation.mxRecords < 0) summaryInformation.mxRecords = 0;

            AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S30", "MX Records"), summaryInformation.mxRecords + "" }, _formatLeft, _formatCenter);

            if (summaryInformation.msSqlServers < 0) summaryInformation.msSqlServers = 0;

            AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S36", "MS SQL Servers"), summaryInformation.msSqlServers + "" }, _formatLeft, _formatCenter);

            if (summaryInformation.webServers < 0) summaryInformation.webServers = 0;

            AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S38", "Web Servers"), summaryInformation.webServers + "" }, _formatLeft, _formatCenter);

            if (summaryInformation.printers < 0) summaryInformation.printers = 0;

            AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S47", "Printers"), summaryInformation.printers + "" }, _formatLeft, _formatCenter);

            if (summaryInformation.exchangeServers < 0) summaryInformation.exchangeServers = 0;

            AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S42", "Exchange Servers"), summaryInformation.exchangeServers + "" }, _formatLeft, _formatCenter);

            if (summaryInformation.networkShares < 0) summaryInformation.networkShares = 0;

            AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S49", "Network Shares"), summaryInformation.networkShares + "" }, _formatLeft, _formatCenter);

            if (summaryInformation.installedApps < 0) summaryInformation.installedApps = 0;

            AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S50", "Installed Applications"), summaryInformation.installedApps + "" }, _formatLeft, _formatCenter);

            // A positive count is written with red formats. For any other value the row shows a
            // literal 0 in normal formats. For example, -3 displays as "0", while 4 displays as a
            // red "4".
            if (summaryInformation.listeningPortRisks > 0)
            {
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S266", "Potential Insecure Listening Ports"), summaryInformation.listeningPortRisks + "" }, _formatLeftRed, _formatCenterRed);
            }
            else
            {
                AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S266", "Potential Insecure Listening Ports"), 0 + "" }, _formatLeft, _formatCenter);
            }
            // External scan rows appear only when the builder reports scans. Without scans, the
            // sheet ends after the listening-ports row.
            if (openVasBuilder.HasScans())
            {

                var totalHighCount = openVasBuilder.GetTotalHighCount();
                var totalMediumCount = openVasBuilder.GetTotalMediumCount();
                // Only a count above zero switches to red; otherwise the same label is written
                // with normal formats and the count's own value.
                if (totalHighCount > 0)
                {
                    AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S269", "External Network Security (High Risk)"), totalHighCount + "" }, _formatLeftRed, _formatCenterRed);
                }
                else
                {
                    AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S269", "External Network Security (High Risk)"), totalHighCount + "" }, _formatLeft, _formatCenter);
                }

                // Medium-risk counts follow the same rule as high-risk ones: red only when above
                // zero.
                if (totalMediumCount > 0)
                {
                    AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S270", "External Network Security (Medium Risk)"), totalMediumCount + "" }, _formatLeftRed, _formatCenterRed);
                }
                else
                {
                    AddToSheet(ref sheet, rowIncrement++, new[] { IL8NHelper._getstring(category, "S270","External Network Security (Medium Risk)"), totalMediumCount + "" }, _formatLeft,_formatCenter);
                }
            }

            // Column 1 (labels) is set to width 60 and column 2 (values) to width 15. These
            // settings are added after the rows and do not depend on how many rows were written.
            Column valueColumn = new Column();
            valueColumn.FirstColumn = 1;
            valueColumn.LastColumn = 1;
            valueColumn.Width = 60;
            sheet.Columns.Add(valueColumn);

            Column valueColumn2 = new Column();
            valueColumn2.FirstColumn = 2;
            valueColumn2.LastColumn = 2;
            valueColumn2.Width = 15;
            sheet.Columns.Add(valueColumn2);

            // The sheet is added to the workbook only here, after all rows, merges and widths are
            // set. If an exception is thrown earlier, the workbook never receives this sheet.
            book.Sheets.Add(sheet);
        }
    }
}
