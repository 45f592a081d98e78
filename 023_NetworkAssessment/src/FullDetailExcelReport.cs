/*
 * Builds the Assessment Summary worksheet of the full detail Excel report. The sheet has two
 * columns, and each section is a merged header row followed by label and value rows.
 * AssessmentSummary writes the sections in a fixed order at the running row counter sheetRow:
 * Azure AD, Azure infrastructure, Azure virtual machines by OS, then domain, user, local account,
 * group, computer and miscellaneous counts, and finally the scan risk totals from openVasBuilder.
 * Most sections are skipped when their counts show nothing, but the security group and
 * miscellaneous sections are always written. Value rows go through AddToSheet, which gives the
 * first cell and the remaining cells their own formats, and the Azure sheet methods hand their
 * work to AssetInventory.
 */
using Independentsoft.Office.Spreadsheet;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Openvas;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetworkAssessment.Reports.NetworkAssessmentReports;

namespace NetworkAssessment
{
    namespace SQLite.Reports
    {
        public partial class FullDetailExcelReport
        {
            #region Assessment Summary Worksheet ----------------------------------------------------------
            /// <summary>
            /// Fills one worksheet and appends it to book as its last step, so if anything throws
            /// before then, book gets no summary sheet. cloudData and azureData are read from data.
            /// reportType is used only to choose the heading of the other-computers section.
            /// Sections share the single sheetRow counter, so their order here is the order of rows
            /// in the sheet, and moving a block moves its rows.
            /// </summary>
            public static void AssessmentSummary(Workbook book, AssessmentData data, OpenVasBuilder openVasBuilder, int reportType)
            {
                // The sheet exists only locally until the end of the method. CreateWorksheet and
                // category are shared with the rest of the partial class, and the localized title
                // is looked up through IL8N.IL8NHelper._getstring.
                Worksheet sheet = CreateWorksheet(IL8N.IL8NHelper._getstring(category, "S6", "Assessment Summary"));

                // Rows are 1-based. Every write passes sheetRow++, so the row is written at the
                // current value and the counter then points at the next free row. For example, if
                // the Azure AD section is shown, its header goes on row 1, the first item on row
                // 2, and after its eleven items the counter is 13.
                int sheetRow = 1;

                // These locals only shorten the helper calls below. The first Azure block reads
                // only cloudData, while the infrastructure block mixes cloudData and azureData.
                CloudData cloudData = data.cloudData;
                AzureData azureData = data.azureData;

                // This one string is passed to every count helper and is then compared with Equals
                // to decide whether a section has anything real. The comparison is exact, so a
                // helper result that differs from it only in case or spacing counts as a real
                // value.
                string unableToScanText = IL8N.IL8NHelper._getstring(category, "S539", "unable to scan");

                // The Azure AD section and the Azure AD devices-by-OS section are both considered
                // only when data.HasCloudData() is true.
                if (data.HasCloudData())
                {
                    // (NWAudit03-255) Azure AD
                    List<NetworkLargeFullDetail2.AzureAssessmentSummaryStorage> azureList = new List<NetworkLargeFullDetail2.AzureAssessmentSummaryStorage>();
                    // The list order is the row order in the sheet. The third constructor argument
                    // is 1 here and 2 on the entries after it, and this method never reads it;
                    // only valueName and value are written out.
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S540", "Azure AD Domains"), MicrosoftAzureReportHelperNA.GetAzureAdDomainsCountString(cloudData, unableToScanText), 1));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S541", "Azure AD Applications"), MicrosoftAzureReportHelperNA.GetAzureAdApplicationsCountString(cloudData, unableToScanText), 2));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S542", "Azure AD Web URLs"), MicrosoftAzureReportHelperNA.GetAzureAdWebUrlsCountString(cloudData, unableToScanText), 2));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S543", "Azure AD Organization Contacts"), MicrosoftAzureReportHelperNA.GetAzureAdOrganizationContactsCountString(cloudData, unableToScanText), 2));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S544", "Azure AD Service Plans"), MicrosoftAzureReportHelperNA.GetAzureAdServicePlansCountString(cloudData, unableToScanText), 2));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S545", "Azure AD Subscribed SKUs"), MicrosoftAzureReportHelperNA.GetAzureAdSubscribedSKUsCountString(cloudData, unableToScanText), 2));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S546", "Azure AD Groups - Cloud Only"), MicrosoftAzureReportHelperNA.GetAzureAdGroupsCloudOnlyCountString(cloudData, unableToScanText), 2));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S547", "Azure AD Groups - On Premise Synced"), MicrosoftAzureReportHelperNA.GetAzureAdGroupsOnPremiseSyncedCountString(cloudData, unableToScanText), 2));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S558", "Azure AD Users"), MicrosoftAzureReportHelperNA.GetAzureAdUsersCountString(cloudData, unableToScanText), 2));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S549", "Azure AD Devices"), MicrosoftAzureReportHelperNA.GetAzureAdAllDevicesCountString(cloudData, unableToScanText), 2));
                    // (NWAudit03-316) Azure AD Devices don't support User Owners
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S569", "Azure AD User Devices"), MicrosoftAzureReportHelperNA.GetAzureAdUserDevicesCountString(cloudData, unableToScanText), 2));

                    // The section is shown only if at least one helper returned something other
                    // than empty or the unable-to-scan text.
                    bool showAzureSection = false;

                    // All entries are checked and none is skipped early. Example: if ten entries
                    // are "unable to scan" and Azure AD Users is "12", the flag becomes true. If
                    // every entry is empty or "unable to scan", the flag stays false and the whole
                    // section, header included, is left out.
                    foreach (NetworkLargeFullDetail2.AzureAssessmentSummaryStorage value in azureList)
                    {
                        // An empty or null value is neither shown as real data nor compared, so
                        // Equals is never called on null.
                        if (!string.IsNullOrEmpty(value.value))
                        {
                            if (!value.value.Equals(unableToScanText))
                            {
                                showAzureSection = true;
                            }
                        }
                    }

                    // When shown, all eleven entries are written, including any that read "unable
                    // to scan". Only the header depends on the flag.
                    if (showAzureSection)
                    {
                        // The range is written as row 1 directly because this is the first section
                        // that can be written, and sheetRow is still 1 here.
                        MergedCell amc = new MergedCell("A1:B1");
                        sheet.MergedCells.Add(amc);
                        // The header row carries an empty second cell so it spans both columns of
                        // the merge just added. It uses the single-format AddToSheet overload, not
                        // the one defined at the end of this class.
                        AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S550", "Azure Active Directory"), "" }, _formatHeaderCenter);

                        foreach (NetworkLargeFullDetail2.AzureAssessmentSummaryStorage value in azureList)
                        {
                            // Each item row puts the label in column A, left aligned, and the
                            // value in column B, centred.
                            AddToSheet(ref sheet, sheetRow++, new string[] { value.valueName, value.value }, _formatLeft, _formatCenter);
                        }
                    }

                    // (NWAudit03-287) Showing Azure AD Devices by OS in Full Detail Excel Report
                    Dictionary<string, int> azureAdDevicesByOsDictionary = MicrosoftAzureReportHelperNA.GetAzureAdDevicesOsAndVersionAndCounts(cloudData);
                    // This section depends only on its own dictionary, not on showAzureSection. OS
                    // rows can therefore appear even when the Azure AD section above was hidden.
                    if (azureAdDevicesByOsDictionary.Count > 0)
                    {
                        // The merge range is built from sheetRow before the header write
                        // increments it, so both point at the same row. After any earlier section
                        // this is no longer row 1, hence the interpolated range.
                        MergedCell amc = new MergedCell($"A{sheetRow}:B{sheetRow}");
                        sheet.MergedCells.Add(amc);
                        AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S551", "Azure AD Devices by OS"), "" }, _formatHeaderCenter);

                        // Rows follow the enumeration order of the returned dictionary, one row
                        // per OS key with its count in column B.
                        foreach (string deviceOs in azureAdDevicesByOsDictionary.Keys)
                        {
                            AddToSheet(ref sheet, sheetRow++, new string[] { deviceOs, azureAdDevicesByOsDictionary[deviceOs].ToString() }, _formatLeft, _formatCenter);
                        }
                    }
                }

                // This gate also passes whenever HasCloudData passed above, so Azure AD Domains
                // can appear both in the Azure AD section and again in this section.
                if (data.HasCloudOrAzureData())
                {
                    // A fresh list in its own block, with the same name as the earlier one. The
                    // first four entries come from cloudData and the remaining ten from azureData,
                    // fourteen rows in all.
                    List<NetworkLargeFullDetail2.AzureAssessmentSummaryStorage> azureList = new List<NetworkLargeFullDetail2.AzureAssessmentSummaryStorage>();
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S540", "Azure AD Domains"), MicrosoftAzureReportHelperNA.GetAzureAdDomainsCountString(cloudData, unableToScanText), 1));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S552", "SharePoint Site Collections"), MicrosoftAzureReportHelperNA.GetAzureAdSharePointSiteCollectionsCountString(cloudData, unableToScanText), 1));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S553", "SharePoint Web URLs"), MicrosoftAzureReportHelperNA.GetAzureAdSharePointWebUrlsCountString(cloudData, unableToScanText), 1));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S554", "Teams"), MicrosoftAzureReportHelperNA.GetAzureAdTeamsCountString(cloudData, unableToScanText), 1));
                    // From here on the helpers receive azureData, so these rows can show values
                    // even when the cloud part of the check produced nothing.
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S555", "Azure Virtual Machines"), MicrosoftAzureReportHelperNA.GetAzureVirtualMachinesCountString(azureData, unableToScanText), 1));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S556", "Azure Cloud Services"), MicrosoftAzureReportHelperNA.GetAzureCloudServicesCountString(azureData, unableToScanText), 1));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S557", "Azure Cloud Service Roles"), MicrosoftAzureReportHelperNA.GetAzureCloudServiceRolesCountString(azureData, unableToScanText), 1));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S558", "Azure Cloud Service Slots"), MicrosoftAzureReportHelperNA.GetAzureCloudServiceSlotsCountString(azureData, unableToScanText), 1));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S559", "Azure Entity Relationships"), MicrosoftAzureReportHelperNA.GetAzureEntityRelationshipsCountString(azureData, unableToScanText), 1));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S560", "Azure Load Balancers"), MicrosoftAzureReportHelperNA.GetAzureLoadBalancersCountString(azureData, unableToScanText), 1));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S561", "Azure Resource Groups"), MicrosoftAzureReportHelperNA.GetAzureResourceGroupsCountString(azureData, unableToScanText), 1));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S562", "Azure Subscriptions"), MicrosoftAzureReportHelperNA.GetAzureSubscriptionsCountString(azureData, unableToScanText), 1));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S563", "Azure SQL Servers"), MicrosoftAzureReportHelperNA.GetAzureSQLServersCountString(azureData, unableToScanText), 1));
                    azureList.Add(new NetworkLargeFullDetail2.AzureAssessmentSummaryStorage(IL8N.IL8NHelper._getstring(category, "S564", "Azure Databases"), MicrosoftAzureReportHelperNA.GetAzureDatabasesCountString(azureData, unableToScanText), 1));

                    // Same rule as the Azure AD section: one entry that is non-empty and not the
                    // unable-to-scan text makes all fourteen rows and the header appear.
                    bool showAzureSection = false;

                    foreach (NetworkLargeFullDetail2.AzureAssessmentSummaryStorage value in azureList)
                    {
                        if (!string.IsNullOrEmpty(value.value))
                        {
                            if (!value.value.Equals(unableToScanText))
                            {
                                showAzureSection = true;
                            }
                        }
                    }

                    if (showAzureSection)
                    {
                        // The merge starts at the current sheetRow, which depends on how many rows
                        // the Azure AD sections before it wrote.
                        MergedCell amc = new MergedCell($"A{sheetRow}:B{sheetRow}");
                        sheet.MergedCells.Add(amc);
                        AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S565", "Azure Infrastructure"), "" }, _formatHeaderCenter);

                        foreach (NetworkLargeFullDetail2.AzureAssessmentSummaryStorage value in azureList)
                        {
                            AddToSheet(ref sheet, sheetRow++, new string[] { value.valueName, value.value }, _formatLeft, _formatCenter);
                        }
                    }
                }

                // Virtual machine OS counts come from azureData alone, so this section is gated on
                // HasAzureData rather than on cloud data.
                if (data.HasAzureData())
                {
                    // (NWAudit03-287) Showing Azure Virtual Machines by OS in Full Detail Excel Report
                    Dictionary<string, int> azureVirtualMachineByOsDictionary = MicrosoftAzureReportHelperNA.GetAzureVirtualMachinesOsAndCounts(azureData);
                    // An empty dictionary writes nothing, not even the header, so no empty merged
                    // heading is left in the sheet.
                    if (azureVirtualMachineByOsDictionary.Count > 0)
                    {
                        MergedCell amc = new MergedCell($"A{sheetRow}:B{sheetRow}");
                        sheet.MergedCells.Add(amc);
                        AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S566", "Azure Virtual Machines By OS"), "" }, _formatHeaderCenter);

                        foreach (string virtualMachineOs in azureVirtualMachineByOsDictionary.Keys)
                        {
                            AddToSheet(ref sheet, sheetRow++, new string[] { virtualMachineOs, azureVirtualMachineByOsDictionary[virtualMachineOs].ToString() }, _formatLeft, _formatCenter);
                        }
                    }
                }

                // The summary counts are fetched once, and every on-premises section below reads
                // from this single object.
                NewSummaryInformation summaryInfo = data.GetNewSummaryInformation();

                // User Domains
                if (AssessmentData.AtLeastOneAboveZero(new List<int>() { summaryInfo.domainControllers, summaryInfo.organizationalUnits }))
                {
                    // This block runs only when AssessmentData.AtLeastOneAboveZero accepts the
                    // domain controller and organizational unit counts. It then writes both
                    // counts, even if one of them is zero.
                    MergedCell amc = new MergedCell($"A{sheetRow}:B{sheetRow}");
                    sheet.MergedCells.Add(amc);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S7", "Domain"), "" }, _formatHeaderCenter);

                    // The count is shown through int.ToString, so a zero appears as "0" and not as
                    // a blank cell.
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S10", "Domain Controllers"), summaryInfo.domainControllers.ToString() ?? "" }, _formatLeft, _formatCenter);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S8", "Number of Organizational Units"), summaryInfo.organizationalUnits.ToString() ?? "" }, _formatLeft, _formatCenter);
                }

                // User Accounts
                if (AssessmentData.AtLeastOneAboveZero(new List<int>() { summaryInfo.usersEnabled, summaryInfo.usersEnabledLoginWithinLast30Days, summaryInfo.usersEnabledLoginOlderThanLast30Days,
                    summaryInfo.usersDisabled, summaryInfo.usersDisabledLoginWithinLast30Days, summaryInfo.usersDisabledLoginOlderThanLast30Days }))
                {
                    // The same A:B range as the interpolated ones above, built by concatenation.
                    // It must still be read before sheetRow++ on the next line.
                    MergedCell amc = new MergedCell("A" + sheetRow.ToString() + ":B" + sheetRow.ToString());
                    sheet.MergedCells.Add(amc);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S17", "Users"), "" }, _formatHeaderCenter);

                    // The enabled and disabled totals are left aligned and prefixed with "# ".
                    // Each is followed by two right-aligned breakdown rows, which the layout uses
                    // to show them as sub-items of that total.
                    AddToSheet(ref sheet, sheetRow++, new string[] { "# " + IL8N.IL8NHelper._getstring(category, "S13", "Enabled"), summaryInfo.usersEnabled.ToString() ?? "" }, _formatLeft, _formatCenter);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S14", "Last Login within 30 days"), summaryInfo.usersEnabledLoginWithinLast30Days.ToString() ?? "" }, _formatRight, _formatCenter);
                    // Logins older than 30 days use the red variants of both formats, whatever the
                    // count, so a zero in this row is also red.
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S15", "Last Login older than 30 days"), summaryInfo.usersEnabledLoginOlderThanLast30Days.ToString() ?? "" }, _formatRightRed, _formatCenterRed);

                    // The disabled rows repeat the enabled layout and reuse the same S14 and S15
                    // labels, so the two groups differ only by the total line above them.
                    AddToSheet(ref sheet, sheetRow++, new string[] { "# " + IL8N.IL8NHelper._getstring(category, "S16", "Disabled"), summaryInfo.usersDisabled.ToString() ?? "" }, _formatLeft, _formatCenter);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S14", "Last Login within 30 days"), summaryInfo.usersDisabledLoginWithinLast30Days.ToString() ?? "" }, _formatRight, _formatCenter);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S15", "Last Login older than 30 days"), summaryInfo.usersDisabledLoginOlderThanLast30Days.ToString() ?? "" }, _formatRightRed, _formatCenterRed);

                }
                // Local Accounts

                if (AssessmentData.AtLeastOneAboveZero(new List<int>() { summaryInfo.localAccountsEnabled, summaryInfo.localAccountsEnabledLoginWithinLast30Days, summaryInfo.localAccountsEnabledLoginOlderThanLast30Days,
                    summaryInfo.localAccountsDisabled, summaryInfo.localAccountsDisabledLoginWithinLast30Days, summaryInfo.localAccountsDisabledLoginOlderThanLast30Days }))
                {
                    // Same layout as the user section, filled from the local account counts. It is
                    // written only when at least one of its six counts is accepted by
                    // AtLeastOneAboveZero.
                    MergedCell amc = new MergedCell("A" + sheetRow.ToString() + ":B" + sheetRow.ToString());
                    sheet.MergedCells.Add(amc);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S442", "Local Accounts"), "" }, _formatHeaderCenter);

                    AddToSheet(ref sheet, sheetRow++, new string[] { "# " + IL8N.IL8NHelper._getstring(category, "S13", "Enabled"), summaryInfo.localAccountsEnabled.ToString() ?? "" }, _formatLeft, _formatCenter);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S14", "Last Login within 30 days"), summaryInfo.localAccountsEnabledLoginWithinLast30Days.ToString() ?? "" }, _formatRight, _formatCenter);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S15", "Last Login older than 30 days"), summaryInfo.localAccountsEnabledLoginOlderThanLast30Days.ToString() ?? "" }, _formatRightRed, _formatCenterRed);

                    AddToSheet(ref sheet, sheetRow++, new string[] { "# " + IL8N.IL8NHelper._getstring(category, "S16", "Disabled"), summaryInfo.localAccountsDisabled.ToString() ?? "" }, _formatLeft, _formatCenter);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S14", "Last Login within 30 days"), summaryInfo.localAccountsDisabledLoginWithinLast30Days.ToString() ?? "" }, _formatRight, _formatCenter);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S15", "Last Login older than 30 days"), summaryInfo.localAccountsDisabledLoginOlderThanLast30Days.ToString() ?? "" }, _formatRightRed, _formatCenterRed);
                }

                // Security Groups
                MergedCell amc2 = new MergedCell("A" + sheetRow.ToString() + ":B" + sheetRow.ToString());
                // The security group section has no guard: its header and both rows are always
                // written, even when both counts are zero.
                sheet.MergedCells.Add(amc2);
                AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S4", "Security Group"), ""}, _formatHeaderCenter);
                // The count of groups with users comes before the "# " total, which is the reverse
                // of the order used in the account sections.
                AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S18", "Groups with Users"), summaryInfo.groupsWithUsers.ToString() ?? "" }, _formatLeft, _formatCenter);
                AddToSheet(ref sheet, sheetRow++, new string[] { "# " + IL8N.IL8NHelper._getstring(category, "S19", "Total Groups"), summaryInfo.groupsTotal.ToString() ?? "" }, _formatLeft, _formatCenter);


                // NWAudit03-225
                // Workstation Assessments (IsWorkgroup == false)
                if (AssessmentData.AtLeastOneAboveZero(new List<int>() { summaryInfo.DomainComputersIsWorkgroupFalseTotal, summaryInfo.DomainComputersIsWorkgroupFalseLoginWithinLast30Days, summaryInfo.DomainComputersIsWorkgroupFalseLoginOlderThanLast30Days }))
                {
                    // Only computers counted with IsWorkgroup false go into this section.
                    // Workgroup and other computers have their own sections below, with the same
                    // four-row layout followed by an OS breakdown.
                    MergedCell amc = new MergedCell("A" + sheetRow.ToString() + ":B" + sheetRow.ToString());
                    sheet.MergedCells.Add(amc);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S455", "Active Directory Computers"), "" }, _formatHeaderCenter);

                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S22", "Total Computers"), summaryInfo.DomainComputersIsWorkgroupFalseTotal.ToString() ?? "" }, _formatLeft, _formatCenter);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S14", "Last Login within 30 days"), summaryInfo.DomainComputersIsWorkgroupFalseLoginWithinLast30Days.ToString() ?? "" }, _formatRight, _formatCenter);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S15", "Last Login older than 30 days"), summaryInfo.DomainComputersIsWorkgroupFalseLoginOlderThanLast30Days.ToString() ?? "" }, _formatRightRed, _formatCenterRed);

                    // One row is added per OS entry after the three fixed rows, so this section's
                    // length depends on how many OS values summaryInfo holds.
                    foreach (KeyValuePair<string, int> kvp in summaryInfo.DomainComputersIsWorkgroupFalseOsCounts)
                    {
                        string key = kvp.Key;
                        // A key that is empty or only whitespace is shown under the S20 label. For
                        // example, "   " trims to length 0 and becomes that label. The original
                        // key is left as it is, and only the local copy is replaced.
                        if (key.Trim().Length == 0)
                            key = IL8N.IL8NHelper._getstring(category, "S20", "Other");

                        AddToSheet(ref sheet, sheetRow++, new string[] { key, kvp.Value.ToString() ?? "" }, _formatLeft, _formatCenter);
                    }
                }

                // Workstation Assessments (IsWorkgroup == true)
                if (AssessmentData.AtLeastOneAboveZero(new List<int>() { summaryInfo.WorkgroupComputersTotal, summaryInfo.WorkgroupComputersLoginWithinLast30Days, summaryInfo.WorkgroupComputersLoginOlderThanLast30Days }))
                {
                    MergedCell amc = new MergedCell("A" + sheetRow.ToString() + ":B" + sheetRow.ToString());
                    sheet.MergedCells.Add(amc);
                    // This header is looked up with the literal category "Full Detail Report"
                    // rather than the shared category field. Every other label in this section
                    // uses category.
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring("Full Detail Report", "S613", "Workgroup Computers"), "" }, _formatHeaderCenter);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S22", "Total Computers"), summaryInfo.WorkgroupComputersTotal.ToString() ?? "" }, _formatLeft, _formatCenter);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S14", "Last Login within 30 days"), summaryInfo.WorkgroupComputersLoginWithinLast30Days.ToString() ?? "" }, _formatRight, _formatCenter);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S15", "Last Login older than 30 days"), summaryInfo.WorkgroupComputersLoginOlderThanLast30Days.ToString() ?? "" }, _formatRightRed, _formatCenterRed);

                    foreach (KeyValuePair<string, int> kvp in summaryInfo.WorkgroupComputersOsCounts)
                    {
                        string key = kvp.Key;
                        if (key.Trim().Length == 0)
                            key = IL8N.IL8NHelper._getstring(category, "S20", "Other");

                        AddToSheet(ref sheet, sheetRow++, new string[] { key, kvp.Value.ToString() ?? "" }, _formatLeft, _formatCenter);
                    }
                }

                // Other Computers or Non-AD Computers
                if (AssessmentData.AtLeastOneAboveZero(new List<int>() { summaryInfo.OtherComputersTotal, summaryInfo.OtherComputersLoginWithinLast30Days, summaryInfo.OtherComputersLoginOlderThanLast30Days }))
                {
                    MergedCell amc = new MergedCell("A" + sheetRow.ToString() + ":B" + sheetRow.ToString());
                    sheet.MergedCells.Add(amc);
                    // The heading text comes from
                    // NetworkLargeFullDetail2.GetOtherComputersOrNoDomainString, given
                    // GetRenameNoDomainToOther(reportType). This is the only place where
                    // reportType affects the sheet.
                    AddToSheet(ref sheet, sheetRow++, new string[] { NetworkLargeFullDetail2.GetOtherComputersOrNoDomainString(GetRenameNoDomainToOther(reportType)), "" }, _formatHeaderCenter);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S22", "Total Computers"), summaryInfo.OtherComputersTotal.ToString() ?? "" }, _formatLeft, _formatCenter);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S14", "Last Login within 30 days"), summaryInfo.OtherComputersLoginWithinLast30Days.ToString() ?? "" }, _formatRight, _formatCenter);
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S15", "Last Login older than 30 days"), summaryInfo.OtherComputersLoginOlderThanLast30Days.ToString() ?? "" }, _formatRightRed, _formatCenterRed);

                    // Same OS breakdown as the two computer sections above, with blank keys
                    // relabelled the same way.
                    foreach (KeyValuePair<string, int> kvp in summaryInfo.OtherComputersOsCounts)
                    {
                        string key = kvp.Key;
                        if (key.Trim().Length == 0)
                            key = IL8N.IL8NHelper._getstring(category, "S20", "Other");

                        AddToSheet(ref sheet, sheetRow++, new string[] { key, kvp.Value.ToString() ?? "" }, _formatLeft, _formatCenter);
                    }
                }

                // Servers                
                MergedCell amc3 = new MergedCell("A" + sheetRow.ToString() + ":B" + sheetRow.ToString());
                // The miscellaneous section is always written. Its rows appear even when every
                // count is zero.
                sheet.MergedCells.Add(amc3);
                AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S24", "Miscellaneous"), "" }, _formatHeaderCenter);
                // These rows are all plain left and centre formatted. Only the listening port row
                // below switches to red formats depending on its value.
                AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S26", "Non-A/D Systems"), summaryInfo.NewNonAdSystems.ToString() ?? "" }, _formatLeft, _formatCenter);
                AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S30", "MX Records"), summaryInfo.mxRecords.ToString() ?? "" }, _formatLeft, _formatCenter);
                AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S36", "MS SQL Servers"), summaryInfo.msSqlServers.ToString() ?? "" }, _formatLeft, _formatCenter);
                AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S38", "Web Servers"), summaryInfo.webServers.ToString() ?? "" }, _formatLeft, _formatCenter);

                AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S47", "Printers"), summaryInfo.printers.ToString() ?? "" }, _formatLeft, _formatCenter);
                AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S42", "Exchange Servers"), summaryInfo.exchangeServers.ToString() ?? "" }, _formatLeft, _formatCenter);
                AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S49", "Network Shares"), summaryInfo.networkShares.ToString() ?? "" }, _formatLeft, _formatCenter);
                AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S50", "Installed Applications"), summaryInfo.installedApps.ToString() ?? "" }, _formatLeft, _formatCenter);

                // The label and value are identical in both branches; only the formats change. A
                // count of 2 writes red cells, while 0 writes the plain formats.
                if (summaryInfo.listeningPortRisks > 0)
                {
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S266", "Potential Insecure Listening Ports"), summaryInfo.listeningPortRisks.ToString() ?? "" }, _formatLeftRed, _formatCenterRed);
                }
                else
                {
                    AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S266", "Potential Insecure Listening Ports"), summaryInfo.listeningPortRisks.ToString() ?? "" }, _formatLeft, _formatCenter);
                }

                // Both external risk rows depend on openVasBuilder.HasScans(). Without scans they
                // are left out entirely, rather than shown as zero.
                if (openVasBuilder.HasScans())
                {
                    // Counts above zero are shown in red.
                    int totalHigh = openVasBuilder.GetTotalHighCount();
                    int totalMedium = openVasBuilder.GetTotalMediumCount();
                    // For example, totalHigh 3 writes "3" with the red formats, while totalHigh 0
                    // writes "0" with the plain formats. The medium-risk row follows the same rule
                    // independently.
                    if (totalHigh > 0)
                    {
                        AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S269", "External Network Security (High Risk)"), totalHigh.ToString() }, _formatLeftRed, _formatCenterRed);
                    }
                    else
                    {
                        AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S269", "External Network Security (High Risk)"), totalHigh.ToString() }, _formatLeft, _formatCenter);
                    }

                    if (totalMedium > 0)
                    {
                        AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S270", "External Network Security (Medium Risk)"), totalMedium.ToString() }, _formatLeftRed, _formatCenterRed);
                    }
                    else
                    {
                        AddToSheet(ref sheet, sheetRow++, new string[] { IL8N.IL8NHelper._getstring(category, "S270", "External Network Security (Medium Risk)"), totalMedium.ToString() }, _formatLeft, _formatCenter);
                    }
                }

                // Column 1 holds the labels and is set wider than column 2, which only holds
                // counts. The widths are added after all rows, and nothing in this method depends
                // on them while rows are being written.
                Column col1 = new Column();
                col1.FirstColumn = 1;
                col1.LastColumn = 1;
                col1.Width = 60;
                sheet.Columns.Add(col1);

                // The value column is set to width 15. Each range covers one column only, so no
                // other columns get a width here.
                Column col2 = new Column();
                col2.FirstColumn = 2;
                col2.LastColumn = 2;
                col2.Width = 15;
                sheet.Columns.Add(col2);

                // The sheet is appended only now, once every row, merge and column width is in
                // place, so the workbook never holds a half-built summary sheet.
                book.Sheets.Add(sheet);
            }
            #endregion

            // The Azure sheets of the Azure AD export are the asset inventory's.
            public static void AzureVirtualMachines(Workbook book, AzureData azureData) => NetworkAssessment.Reports.ComplianceManagerGRC.AssetInventory.AzureVirtualMachines(book, azureData);
            /// <summary>
            /// Only forwards to AssetInventory with the same book and azureData, so this sheet's
            /// layout and naming are whatever that method produces. The same holds for each of the
            /// one-line Azure methods that follow.
            /// </summary>
            public static void AzureAppServices(Workbook book, AzureData azureData) => NetworkAssessment.Reports.ComplianceManagerGRC.AssetInventory.AzureAppServices(book, azureData);
            /// <summary>
            /// Forwards unchanged. Any check on azureData, such as what happens when it has no SQL
            /// servers, is left to AssetInventory.AzureSQLServers.
            /// </summary>
            public static void AzureSQLServers(Workbook book, AzureData azureData) => NetworkAssessment.Reports.ComplianceManagerGRC.AssetInventory.AzureSQLServers(book, azureData);
            /// <summary>
            /// Forwards unchanged to AssetInventory.AzureDatabases.
            /// </summary>
            public static void AzureDatabases(Workbook book, AzureData azureData) => NetworkAssessment.Reports.ComplianceManagerGRC.AssetInventory.AzureDatabases(book, azureData);
            /// <summary>
            /// Forwards unchanged to AssetInventory.AzureCloudServices.
            /// </summary>
            public static void AzureCloudServices(Workbook book, AzureData azureData) => NetworkAssessment.Reports.ComplianceManagerGRC.AssetInventory.AzureCloudServices(book, azureData);
            /// <summary>
            /// Forwards unchanged to AssetInventory.AzureCloudServiceSlots.
            /// </summary>
            public static void AzureCloudServiceSlots(Workbook book, AzureData azureData) => NetworkAssessment.Reports.ComplianceManagerGRC.AssetInventory.AzureCloudServiceSlots(book, azureData);
            /// <summary>
            /// Forwards unchanged to AssetInventory.AzureCloudServiceRoles.
            /// </summary>
            public static void AzureCloudServiceRoles(Workbook book, AzureData azureData) => NetworkAssessment.Reports.ComplianceManagerGRC.AssetInventory.AzureCloudServiceRoles(book, azureData);

            /// <summary>
            /// Writes one row using two formats: the first cell with firstColumnFormat and every
            /// following cell with otherColumnsFormat. It does this by calling the overload that
            /// takes an int twice on the same row, with 1 for the first part and 2 for the rest.
            /// contents must have at least one element, because contents[0] is read directly and an
            /// empty array throws.
            /// </summary>
            public static void AddToSheet(ref Worksheet sheet, int row, string[] contents, Independentsoft.Office.Spreadsheet.Styles.CellFormat firstColumnFormat, Independentsoft.Office.Spreadsheet.Styles.CellFormat otherColumnsFormat)
            {
                // Only the first entry is wrapped in its own one-element array, so the label gets
                // firstColumnFormat alone.
                AddToSheet(ref sheet, row, new[] { contents[0] }, firstColumnFormat, 1);
                // Skip(1) passes the remaining entries, so {"Printers", "4"} sends {"4"} with 2. A
                // one-element contents sends an empty array, and the row then holds only its
                // label.
                AddToSheet(ref sheet, row, contents.Skip(1).ToArray(), otherColumnsFormat, 2);
            }
        }
    }
}
