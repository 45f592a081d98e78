/*
 * Writes the numbered Assessment Summary chapter of a Word report: a Heading 1 title, optional
 * custom and summary-only intro text, then a fixed sequence of two-column count tables built from
 * one AssessmentData and an optional OpenVasBuilder. Every table follows the same recipe: create a
 * modernized table, add a bold header row, add indented label/value rows, size its text, then
 * insert it through AddTableMultiOrSingleCountingColumns with the shared PageChunkManager and add
 * a spacer paragraph. Cloud tables appear only when some row has a real value, and most
 * on-premises tables are gated on their counts. The isHipaa flag switches highlighting of
 * stale-login and risk rows between red and plain styling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class TechnicalAssessment
    {
        /// <summary>
        /// Emits the whole chapter into doc in a fixed top-to-bottom order, so the order of the
        /// blocks below is the order readers see. doc is passed by ref and handed on by ref to
        /// every insertion call, so a replacement made there reaches this method's caller. count
        /// becomes the chapter number in the heading, openVasBuilder may be null, and
        /// networkLargeFullDetail2Variables supplies both the custom template and the category used
        /// to pick the summary-only intro text.
        /// </summary>
        public static void AddAssessmentSummaryTable(ref WordDocument doc, AssessmentData data, OpenVasBuilder openVasBuilder, bool isHipaa, PageChunkManager pcm, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables, int count)
        {
            // Paired with the "End" trace as the method's last statement, so the profiler can time
            // the whole chapter; an exception thrown in between skips the closing trace.
            Profiler.Trace("Start");
            // Defaults to false, so the non-A/D computer headers keep their normal wording unless
            // the domains table is positively reported empty.
            bool dataDomainsTableIsEmpty = false;

            // Guarded separately from the rest of the method; the result only switches two table
            // headers later on from "Non-A/D" wording to "Endpoint" wording.
            if (data != null)
            {
                dataDomainsTableIsEmpty = data.DomainsTableIsEmpty();
            }

            // Both strings start empty and are filled by reference, so whatever
            // GetSectionTitleAndText leaves here becomes the heading text and the optional lead-in
            // text.
            string assessmentSummaryCustomReportTitleText = "";
            string assessmentSummaryCustomReportSectionText = "";
            // Looks up the "Assessment Summary" section in the custom report template, also
            // passing the localized S6 string and an empty string, and writes the resulting title
            // and body back through the two ref arguments.
            NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref assessmentSummaryCustomReportTitleText, ref assessmentSummaryCustomReportSectionText, "Assessment Summary", IL8NHelper._getstring(category, "S6", "Assessment Summary"), "");

            // The chapter number is prefixed to the title, so a count of 4 and a title of
            // "Assessment Summary" yield the Heading 1 text "4 - Assessment Summary".
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + assessmentSummaryCustomReportTitleText, "Heading 1");


            // Custom section text is optional; when the template leaves it empty neither the
            // spacer nor the paragraph is added, and the heading is followed directly by the
            // spacer below.
            if (!string.IsNullOrEmpty(assessmentSummaryCustomReportSectionText))
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Uses the newline-preserving variant so line breaks typed into the template
                // survive as separate lines in the justified paragraph.
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, assessmentSummaryCustomReportSectionText, HorizontalAlignmentType.Justified, false, false, false);
            }


            // Spacer between the heading block and the first content, added whether or not custom
            // text was written.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // A summary-only run gets an explanatory paragraph telling the reader that the full
            // report expands on each section; a full run skips straight to the tables.
            if (data.onlySummary)
            {
                string x = IL8NHelper._getstring(category, "S246", "This Summary Report is designed to provide a high level review of certain security vulnerabilities and network and system issues that the Full Network Assessment Report will expose in detail.  Please note that at the end of each section of the Summary Report we provide a comment about the specific additional information that you will receive if you choose to run the Full Report.");
                // When the report's affected-text category equals the cyber risk full-detail
                // category, S246 is looked up under that category instead, with a fallback that
                // names the Full Detail Report rather than the Full Network Assessment Report.
                if (networkLargeFullDetail2Variables.affectedTextCategory.Equals(CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME))
                {
                    x = IL8NHelper._getstring(CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME, "S246", "This Summary Report is designed to provide a high level review of certain security vulnerabilities and network and system issues that the Full Detail Report will expose in detail.  Please note that at the end of each section of the Summary Report we provide a comment about the specific additional information that you will receive if you choose to run the Full Report.");
                }
                // Whichever of the two S246 texts was chosen is written justified, followed by its
                // own spacer paragraph.
                OfficeWordAPIUtil.AddParagraph(doc, x, HorizontalAlignmentType.Justified, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // Fetched once and read by every on-premises table below; the Miscellaneous section
            // also writes clamped values back into this same object.
            SummaryInformation summaryInformation = data.GetSummaryInformation();

            // Shared by every header and row call in the chapter, so each table gets two equal
            // columns of 50, label on the left and value on the right.
            int[] columnsWidth = new int[] { 50, 50 };

            // Local copies of the cloud and Azure data objects; each stays null when the
            // assessment has none, and they are passed straight to the
            // MicrosoftAzureReportHelperNA count helpers below.
            CloudData cloudData = null;
            AzureData azureData = null;
            if (data != null)
            {
                if (data.cloudData != null)
                {
                    cloudData = data.cloudData;
                }
                if (data.azureData != null)
                {
                    azureData = data.azureData;
                }
            }
            // Localized sentinel passed to every cloud count helper; any row whose value equals
            // it, or is empty, is dropped from the cloud tables.
            string unabletoScanString = IL8NHelper._getstring(category, "S512", "unable to scan");

            // First cloud table, Azure Active Directory: eleven rows collected into a list, whose
            // order is the printed row order.
            if (data.HasCloudData())
            {
                // Each entry holds a label, a display value and an indent; Domains uses indent 1
                // and every other Azure AD row uses indent 2, so the later rows render one level
                // deeper.
                List<AzureAssessmentSummaryStorage> azureAssessmentSummaryListCloud = new List<AzureAssessmentSummaryStorage>();

                // This initial true is never read; it is overwritten with false just before the
                // scan that decides whether the table is emitted.
                bool tableExists = true;

                string azureAdDomainsHeader = IL8NHelper._getstring(category, "S513", "Azure AD Domains");
                // Every helper receives cloudData and the sentinel and returns the value as a
                // string, which lets unscanned items be recognised by a plain string comparison
                // later.
                string azureAdDomainsValue = MicrosoftAzureReportHelperNA.GetAzureAdDomainsCountString(cloudData, unabletoScanString);
                azureAssessmentSummaryListCloud.Add(new AzureAssessmentSummaryStorage(azureAdDomainsHeader, azureAdDomainsValue, 1));

                string azureAdApplicationsHeader = IL8NHelper._getstring(category, "S514", "Azure AD Applications");
                string azureAdApplicationsValue = MicrosoftAzureReportHelperNA.GetAzureAdApplicationsCountString(cloudData, unabletoScanString);
                azureAssessmentSummaryListCloud.Add(new AzureAssessmentSummaryStorage(azureAdApplicationsHeader, azureAdApplicationsValue, 2));

                string azureAdWebUrlsHeader = IL8NHelper._getstring(category, "S515", "Azure AD Web URLs");
                string azureAdWebUrlsValue = MicrosoftAzureReportHelperNA.GetAzureAdWebUrlsCountString(cloudData, unabletoScanString);
                azureAssessmentSummaryListCloud.Add(new AzureAssessmentSummaryStorage(azureAdWebUrlsHeader, azureAdWebUrlsValue, 2));

                string azureAdOrganizationContactsHeader = IL8NHelper._getstring(category, "S516", "Azure AD Organization Contacts");
                string azureAdOrganizationContactsValue = MicrosoftAzureReportHelperNA.GetAzureAdOrganizationContactsCountString(cloudData, unabletoScanString);
                azureAssessmentSummaryListCloud.Add(new AzureAssessmentSummaryStorage(azureAdOrganizationContactsHeader, azureAdOrganizationContactsValue, 2));

                string azureAdServicePlansHeader = IL8NHelper._getstring(category, "S517", "Azure AD Service Plans");
                string azureAdServicePlansValue = MicrosoftAzureReportHelperNA.GetAzureAdServicePlansCountString(cloudData, unabletoScanString);
                azureAssessmentSummaryListCloud.Add(new AzureAssessmentSummaryStorage(azureAdServicePlansHeader, azureAdServicePlansValue, 2));

                string azureAdSubscribedSKUsHeader = IL8NHelper._getstring(category, "S518", "Azure AD Subscribed SKUs");
                string azureAdSubscribedSKUsValue = MicrosoftAzureReportHelperNA.GetAzureAdSubscribedSKUsCountString(cloudData, unabletoScanString);
                azureAssessmentSummaryListCloud.Add(new AzureAssessmentSummaryStorage(azureAdSubscribedSKUsHeader, azureAdSubscribedSKUsValue, 2));

                string azureAdGroupsCloudOnlyHeader = IL8NHelper._getstring(category, "S519", "Azure AD Groups - Cloud Only");
                string azureAdGroupsCloudOnlyValue = MicrosoftAzureReportHelperNA.GetAzureAdGroupsCloudOnlyCountString(cloudData, unabletoScanString);
                azureAssessmentSummaryListCloud.Add(new AzureAssessmentSummaryStorage(azureAdGroupsCloudOnlyHeader, azureAdGroupsCloudOnlyValue, 2));

                string azureAdGroupsOnPremiseSyncedHeader = IL8NHelper._getstring(category, "S520", "Azure AD Groups - On Premise Synced");
                string azureAdGroupsOnPremiseSyncedValue = MicrosoftAzureReportHelperNA.GetAzureAdGroupsOnPremiseSyncedCountString(cloudData, unabletoScanString);
                azureAssessmentSummaryListCloud.Add(new AzureAssessmentSummaryStorage(azureAdGroupsOnPremiseSyncedHeader, azureAdGroupsOnPremiseSyncedValue, 2));

                string azureAdUsersHeader = IL8NHelper._getstring(category, "S521", "Azure AD Users");
                string azureAdUsersValue = MicrosoftAzureReportHelperNA.GetAzureAdUsersCountString(cloudData, unabletoScanString);
                azureAssessmentSummaryListCloud.Add(new AzureAssessmentSummaryStorage(azureAdUsersHeader, azureAdUsersValue, 2));

                string azureAdDevicesHeader = IL8NHelper._getstring(category, "S522", "Azure AD Devices");
                string azureAdDevicesValue = MicrosoftAzureReportHelperNA.GetAzureAdAllDevicesCountString(cloudData, unabletoScanString);
                azureAssessmentSummaryListCloud.Add(new AzureAssessmentSummaryStorage(azureAdDevicesHeader, azureAdDevicesValue, 2));

                // The user devices row is appended last, after the all-devices row, so it prints
                // directly beneath it.
                string azureAdUserDevicesHeader = IL8NHelper._getstring(category, "S593", "Azure AD User Devices");
                string azureAdUserDevicesValue = MicrosoftAzureReportHelperNA.GetAzureAdUserDevicesCountString(cloudData, unabletoScanString);
                azureAssessmentSummaryListCloud.Add(new AzureAssessmentSummaryStorage(azureAdUserDevicesHeader, azureAdUserDevicesValue, 2));

                // The table exists only if at least one value is non-empty and differs from the
                // sentinel; for example, if all eleven helpers return "unable to scan" or an empty
                // string, nothing for Azure AD is written at all.
                tableExists = false;
                foreach (AzureAssessmentSummaryStorage aASS in azureAssessmentSummaryListCloud)
                {
                    if (!string.IsNullOrEmpty(aASS.value))
                    {
                        if (!aASS.value.Equals(unabletoScanString))
                        {
                            tableExists = true;
                        }
                    }
                }

                if (tableExists)
                {
                    // Table sized with -1, -1 and styled through the shared modernization table
                    // type, like every other table in this chapter.
                    Table tableAzureAd = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

                    // Header row pairs the bold localized title with an empty second cell, since
                    // the header carries no value of its own.
                    Paragraph[] azureAdHeaderData = new Paragraph[2];
                    azureAdHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S582", "Azure Active Directory"), HorizontalAlignmentType.Justified, true, false, false);
                    azureAdHeaderData[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
                    ReportModernUtil.CreateHeaderRowReportModernization(azureAdHeaderData, columnsWidth, "", tableAzureAd, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                    // Applies the same non-empty, non-sentinel filter as the existence scan, so
                    // the table never contains an "unable to scan" row while still emitting the
                    // rows that were scanned.
                    foreach (AzureAssessmentSummaryStorage aASS in azureAssessmentSummaryListCloud)
                    {
                        if (!string.IsNullOrEmpty(aASS.value))
                        {
                            if (!aASS.value.Equals(unabletoScanString))
                            {
                                // AddAssessmentSummaryTableIndent writes one label/value row into
                                // tableAzureAd using the entry's own indent level.
                                AddAssessmentSummaryTableIndent(ref doc, columnsWidth, aASS.valueName, aASS.value, tableAzureAd, aASS.indent);
                            }
                        }
                    }



                    // Text size is applied to the whole table before it is inserted, after all
                    // rows have been added.
                    OfficeWordAPIUtil.TableTextSize(tableAzureAd);
                    // Insertion goes through the page chunk manager rather than a direct append,
                    // and doc travels by ref through it.
                    OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, tableAzureAd);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }



            //Azure AD Devices by OS
            if (data.HasCloudData())
            {
                // Returns OS-and-version labels with device counts from cloudData; this table is
                // built only for assessments with cloud data.
                Dictionary<string, int> deviceOSDictAad = MicrosoftAzureReportHelperNA.GetAzureAdDevicesOsAndVersionAndCounts(cloudData);

                // An empty dictionary means no table and no spacer, so assessments without Azure
                // AD devices show nothing here.
                if (deviceOSDictAad.Count > 0)
                {

                    Table tableAll = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

                    Paragraph[] azureAdDevicesByOsHeaderData = new Paragraph[2];
                    azureAdDevicesByOsHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S583", "Azure AD Devices By OS"), HorizontalAlignmentType.Justified, true, false, false);
                    azureAdDevicesByOsHeaderData[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
                    ReportModernUtil.CreateHeaderRowReportModernization(azureAdDevicesByOsHeaderData, columnsWidth, "", tableAll, true, false, OfficeWordAPIUtil.ReportModernizationTableType);


                    // One row per dictionary entry at indent 1, in the dictionary's enumeration
                    // order, with the integer count converted to text for the right column.
                    foreach (KeyValuePair<string, int> entry in deviceOSDictAad)
                    {
                        AddAssessmentSummaryTableIndent(ref doc, columnsWidth, entry.Key, entry.Value.ToString(), tableAll, 1);
                    }

                    OfficeWordAPIUtil.TableTextSize(tableAll);
                    OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, tableAll);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }




            // Azure Infrastructure table: runs when either cloud or Azure data exists, so some
            // helpers can receive a null cloudData or azureData in that case.
            if (data.HasCloudOrAzureData())
            {
                // Fourteen entries, all at indent 1; the first four are read from cloudData and
                // the remaining ten from azureData.
                List<AzureAssessmentSummaryStorage> azureAssessmentSummaryList = new List<AzureAssessmentSummaryStorage>();

                bool tableExists = true;

                // The Azure AD Domains row is repeated here, so a cloud assessment shows the
                // domain count in both the Azure Active Directory and the Azure Infrastructure
                // tables.
                string azureAdDomainsHeader = IL8NHelper._getstring(category, "S513", "Azure AD Domains");
                string azureAdDomainsValue = MicrosoftAzureReportHelperNA.GetAzureAdDomainsCountString(cloudData, unabletoScanString);
                azureAssessmentSummaryList.Add(new AzureAssessmentSummaryStorage(azureAdDomainsHeader, azureAdDomainsValue, 1));

                string azureAdSharePointSiteCollectionsHeader = IL8NHelper._getstring(category, "S523", "SharePoint Site Collections");
                string azureAdSharePointSiteCollectionsValue = MicrosoftAzureReportHelperNA.GetAzureAdSharePointSiteCollectionsCountString(cloudData, unabletoScanString);
                azureAssessmentSummaryList.Add(new AzureAssessmentSummaryStorage(azureAdSharePointSiteCollectionsHeader, azureAdSharePointSiteCollectionsValue, 1));

                string azureAdSharePointWebUrlsHeader = IL8NHelper._getstring(category, "S524", "SharePoint Web URLs");
                string azureAdSharePointWebUrlsValue = MicrosoftAzureReportHelperNA.GetAzureAdSharePointWebUrlsCountString(cloudData, unabletoScanString);
                azureAssessmentSummaryList.Add(new AzureAssessmentSummaryStorage(azureAdSharePointWebUrlsHeader, azureAdSharePointWebUrlsValue, 1));

                string azureAdTeamsHeader = IL8NHelper._getstring(category, "S525", "Teams");
                string azureAdTeamsValue = MicrosoftAzureReportHelperNA.GetAzureAdTeamsCountString(cloudData, unabletoScanString);
                azureAssessmentSummaryList.Add(new AzureAssessmentSummaryStorage(azureAdTeamsHeader, azureAdTeamsValue, 1));

                // From here on the counts come from azureData, covering virtual machines, cloud
                // services with their roles and slots, relationships, load balancers, resource
                // groups, subscriptions, SQL servers and databases.
                string azureVirtualMachinesHeader = IL8NHelper._getstring(category, "S506", "Azure Virtual Machines");
                string azureVirtualMachinesValue = MicrosoftAzureReportHelperNA.GetAzureVirtualMachinesCountString(azureData, unabletoScanString);
                azureAssessmentSummaryList.Add(new AzureAssessmentSummaryStorage(azureVirtualMachinesHeader, azureVirtualMachinesValue, 1));

                string azureCloudServicesHeader = IL8NHelper._getstring(category, "S510", "Azure Cloud Services");
                string azureCloudServicesValue = MicrosoftAzureReportHelperNA.GetAzureCloudServicesCountString(azureData, unabletoScanString);
                azureAssessmentSummaryList.Add(new AzureAssessmentSummaryStorage(azureCloudServicesHeader, azureCloudServicesValue, 1));

                string azureCloudServiceRolesHeader = IL8NHelper._getstring(category, "S526", "Azure Cloud Service Roles");
                string azureCloudServiceRolesValue = MicrosoftAzureReportHelperNA.GetAzureCloudServiceRolesCountString(azureData, unabletoScanString);
                azureAssessmentSummaryList.Add(new AzureAssessmentSummaryStorage(azureCloudServiceRolesHeader, azureCloudServiceRolesValue, 1));

                string azureCloudServiceSlotsHeader = IL8NHelper._getstring(category, "S527", "Azure Cloud Service Slots");
                string azureCloudServiceSlotsValue = MicrosoftAzureReportHelperNA.GetAzureCloudServiceSlotsCountString(azureData, unabletoScanString);
                azureAssessmentSummaryList.Add(new AzureAssessmentSummaryStorage(azureCloudServiceSlotsHeader, azureCloudServiceSlotsValue, 1));

                string azureEntityRelationshipsHeader = IL8NHelper._getstring(category, "S528", "Azure Entity Relationships");
                string azureEntityRelationshipsValue = MicrosoftAzureReportHelperNA.GetAzureEntityRelationshipsCountString(azureData, unabletoScanString);
                azureAssessmentSummaryList.Add(new AzureAssessmentSummaryStorage(azureEntityRelationshipsHeader, azureEntityRelationshipsValue, 1));

                string azureLoadBalancersHeader = IL8NHelper._getstring(category, "S505", "Azure Load Balancers");
                string azureLoadBalancersValue = MicrosoftAzureReportHelperNA.GetAzureLoadBalancersCountString(azureData, unabletoScanString);
                azureAssessmentSummaryList.Add(new AzureAssessmentSummaryStorage(azureLoadBalancersHeader, azureLoadBalancersValue, 1));

                string azureResourceGroupsHeader = IL8NHelper._getstring(category, "S504", "Azure Resource Groups");
                string azureResourceGroupsValue = MicrosoftAzureReportHelperNA.GetAzureResourceGroupsCountString(azureData, unabletoScanString);
                azureAssessmentSummaryList.Add(new AzureAssessmentSummaryStorage(azureResourceGroupsHeader, azureResourceGroupsValue, 1));

                string azureSubscriptionsHeader = IL8NHelper._getstring(category, "S503", "Azure Subscriptions");
                string azureSubscriptionsValue = MicrosoftAzureReportHelperNA.GetAzureSubscriptionsCountString(azureData, unabletoScanString);
                azureAssessmentSummaryList.Add(new AzureAssessmentSummaryStorage(azureSubscriptionsHeader, azureSubscriptionsValue, 1));

                string azureSqlServersHeader = IL8NHelper._getstring(category, "S508", "Azure SQL Servers");
                string azureSqlServersValue = MicrosoftAzureReportHelperNA.GetAzureSQLServersCountString(azureData, unabletoScanString);
                azureAssessmentSummaryList.Add(new AzureAssessmentSummaryStorage(azureSqlServersHeader, azureSqlServersValue, 1));

                string azureDatabasesHeader = IL8NHelper._getstring(category, "S509", "Azure Databases");
                string azureDatabasesValue = MicrosoftAzureReportHelperNA.GetAzureDatabasesCountString(azureData, unabletoScanString);
                azureAssessmentSummaryList.Add(new AzureAssessmentSummaryStorage(azureDatabasesHeader, azureDatabasesValue, 1));


                // Same existence rule as the Azure AD table: one usable value anywhere in the
                // fourteen is enough to emit the whole table.
                tableExists = false;
                foreach (AzureAssessmentSummaryStorage aASS in azureAssessmentSummaryList)
                {
                    if (!string.IsNullOrEmpty(aASS.value))
                    {
                        if (!aASS.value.Equals(unabletoScanString))
                        {
                            tableExists = true;
                        }
                    }
                }


                if (tableExists)
                {
                    Table tableAzure = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

                    Paragraph[] azureHeaderData = new Paragraph[2];
                    azureHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S585", "Azure Infrastructure"), HorizontalAlignmentType.Justified, true, false, false);
                    azureHeaderData[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
                    ReportModernUtil.CreateHeaderRowReportModernization(azureHeaderData, columnsWidth, "", tableAzure, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                    // Rows whose value is empty or the sentinel are skipped, so the printed table
                    // can be shorter than the fourteen collected entries.
                    foreach (AzureAssessmentSummaryStorage aASS in azureAssessmentSummaryList)
                    {
                        if (!string.IsNullOrEmpty(aASS.value))
                        {
                            if (!aASS.value.Equals(unabletoScanString))
                            {
                                AddAssessmentSummaryTableIndent(ref doc, columnsWidth, aASS.valueName, aASS.value, tableAzure, aASS.indent);
                            }
                        }
                    }


                    // Sized and inserted through the page chunk manager, then followed by a
                    // spacer, only when the table exists.
                    OfficeWordAPIUtil.TableTextSize(tableAzure);
                    OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, tableAzure);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }






            //Azure Virtual Machines by OS
            if (data.HasAzureData())
            {
                // Virtual machine OS names with counts from azureData; runs only when the
                // assessment has Azure data.
                Dictionary<string, int> deviceOSDict = MicrosoftAzureReportHelperNA.GetAzureVirtualMachinesOsAndCounts(azureData);

                // As with the Azure AD devices table, no entries means no table and no spacer.
                if (deviceOSDict.Count > 0)
                {

                    Table tableAll = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

                    Paragraph[] azureVirtualMachinesByOsHeaderData = new Paragraph[2];
                    azureVirtualMachinesByOsHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S584", "Azure Virtual Machines By OS"), HorizontalAlignmentType.Justified, true, false, false);
                    azureVirtualMachinesByOsHeaderData[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
                    ReportModernUtil.CreateHeaderRowReportModernization(azureVirtualMachinesByOsHeaderData, columnsWidth, "", tableAll, true, false, OfficeWordAPIUtil.ReportModernizationTableType);


                    // Each OS becomes one indent-1 row with its count right-aligned in the second
                    // column.
                    foreach (KeyValuePair<string, int> entry in deviceOSDict)
                    {
                        AddAssessmentSummaryTableIndent(ref doc, columnsWidth, entry.Key, entry.Value.ToString(), tableAll, 1);
                    }

                    OfficeWordAPIUtil.TableTextSize(tableAll);
                    OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, tableAll);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }










            //Begin Domain info
            Table tableDomainInfo = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);


            // The Active Directory domain table is always built; whether it is inserted depends on
            // the gate after its rows.
            Paragraph[] domainHeaderData = new Paragraph[2];
            // The current thread culture decides the header wording: for "en-US" the header reads
            // "Active Directory Domain", while for a culture such as "de-DE" only the localized S7
            // string is used.
            if (System.Threading.Thread.CurrentThread.CurrentCulture.ToString().StartsWith("en-"))
            {
                domainHeaderData[0] = OfficeWordAPIUtil.CreateParagraph("Active Directory " + IL8NHelper._getstring(category, "S7", "Domain"), HorizontalAlignmentType.Justified, true, false, false);
            }
            else
            {
                domainHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "Domain"), HorizontalAlignmentType.Justified, true, false, false);
            }

            // Header value cell left empty, matching every other header row in the chapter.
            domainHeaderData[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(domainHeaderData, columnsWidth, "", tableDomainInfo, true, false, OfficeWordAPIUtil.ReportModernizationTableType);


            // Label indented one level and value right-aligned; every fixed row in the chapter
            // follows this pattern.
            Paragraph[] domainControllersHeaderData = new Paragraph[2];
            domainControllersHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Domain Controllers"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(domainControllersHeaderData[0], 1);
            domainControllersHeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.domainControllers.ToString(), HorizontalAlignmentType.Right, false, false, false);
            // The final argument 1 passed to CreateRowReportModernization is the same for every
            // body row in this chapter.
            ReportModernUtil.CreateRowReportModernization(domainControllersHeaderData, columnsWidth, tableDomainInfo, "", 1);

            Paragraph[] ouHeaderData = new Paragraph[2];
            ouHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S252", "Number of Organizational Units"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(ouHeaderData[0], 1);
            ouHeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.organizationalUnits.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(ouHeaderData, columnsWidth, tableDomainInfo, "", 1);

            // Text sizing runs even when the table is then discarded by the gate below.
            OfficeWordAPIUtil.TableTextSize(tableDomainInfo);

            // The table is inserted only when AssessmentData.AtLeastOneAboveZero accepts the
            // domain controller and organizational unit counts; otherwise it is built and dropped.
            if(AssessmentData.AtLeastOneAboveZero
(new List<int>{summaryInformation.domainControllers, summaryInformation.organizationalUnits}))
            {
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, tableDomainInfo);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }


            //End Domain Info





            //Begin Users
            Table tableUsers = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);


            // The users table uses the same culture rule as the domain table to decide whether
            // "Active Directory " prefixes the localized header.
            Paragraph[] usersHeaderData = new Paragraph[2];
            if (System.Threading.Thread.CurrentThread.CurrentCulture.ToString().StartsWith("en-"))
            {
                usersHeaderData[0] = OfficeWordAPIUtil.CreateParagraph("Active Directory " + IL8NHelper._getstring(category, "S17", "Users"), HorizontalAlignmentType.Justified, true, false, false);
            }
            else
            {
                usersHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S17", "Users"), HorizontalAlignmentType.Justified, true, false, false);
            }

            usersHeaderData[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(usersHeaderData, columnsWidth, "", tableUsers, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // Enabled users sit at indent 1, and the two login-age rows that follow sit at indent
            // 2 beneath them.
            Paragraph[] enableUsersHeaderData = new Paragraph[2];
            enableUsersHeaderData[0] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(category, "S253", "Enabled"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(enableUsersHeaderData[0], 1);
            enableUsersHeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.usersEnabled.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(enableUsersHeaderData, columnsWidth, tableUsers, "", 1);

            // Users who logged in within 30 days; this row is never highlighted in either mode.
            Paragraph[] enableUsersLoginLessThan30HeaderData = new Paragraph[2];
            enableUsersLoginLessThan30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S254", "Last Login Within 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(enableUsersLoginLessThan30HeaderData[0], 2);
            enableUsersLoginLessThan30HeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.usersEnabledLoginWithinLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(enableUsersLoginLessThan30HeaderData, columnsWidth, tableUsers, "", 1);

            Paragraph[] enableUsersLoginMore30HeaderData = new Paragraph[2];
            // HIPAA reports show the stale-login count as a plain row, while other reports
            // highlight it in red.
            if (isHipaa)
            {
                enableUsersLoginMore30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(enableUsersLoginMore30HeaderData[0], 2);
                enableUsersLoginMore30HeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.usersEnabledLoginOlderThanLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
                ReportModernUtil.CreateRowReportModernization(enableUsersLoginMore30HeaderData, columnsWidth, tableUsers, "", 1);
            }
            else
            {
                enableUsersLoginMore30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(enableUsersLoginMore30HeaderData[0], 2);
                // Non-HIPAA highlighting colours the paragraph text red and then colours cell
                // index 1 of the returned row red as well.
                Paragraph temp = OfficeWordAPIUtil.CreateParagraph(summaryInformation.usersEnabledLoginOlderThanLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false, "red");
                enableUsersLoginMore30HeaderData[1] = temp;
                Row tempRow = ReportModernUtil.CreateRowReportModernization(enableUsersLoginMore30HeaderData, columnsWidth, tableUsers, "", 1);
                OfficeWordAPIUtil.SetRowCellColor(tempRow, 1, "red");
            }

            // Disabled users, again at indent 1, with their two login-age rows at indent 2.
            Paragraph[] disableUsersHeaderData = new Paragraph[2];
            disableUsersHeaderData[0] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(category, "S256", "Disabled"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(disableUsersHeaderData[0], 1);
            disableUsersHeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.usersDisabled.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(disableUsersHeaderData, columnsWidth, tableUsers, "", 1);

            Paragraph[] disableUsersLoginLessThan30HeaderData = new Paragraph[2];
            disableUsersLoginLessThan30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S254", "Last Login Within 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(disableUsersLoginLessThan30HeaderData[0], 2);
            disableUsersLoginLessThan30HeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.usersDisabledLoginWithinLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(disableUsersLoginLessThan30HeaderData, columnsWidth, tableUsers, "", 1);

            // Same HIPAA split as the enabled-users stale row, applied to disabled users.
            Paragraph[] disableUsersLoginMore30HeaderData = new Paragraph[2];
            if (isHipaa)
            {
                disableUsersLoginMore30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(disableUsersLoginMore30HeaderData[0], 2);
                disableUsersLoginMore30HeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.usersDisabledLoginOlderThanLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
                ReportModernUtil.CreateRowReportModernization(disableUsersLoginMore30HeaderData, columnsWidth, tableUsers, "", 1);
            }
            else
            {
                disableUsersLoginMore30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(disableUsersLoginMore30HeaderData[0], 2);
                // This variant builds the red value as a separate coloured run inside an empty
                // right-aligned paragraph instead of passing the colour to CreateParagraph; the
                // row cell is coloured red afterwards in the same way.
                Run run = OfficeWordAPIUtil.CreateRunColor(summaryInformation.usersDisabledLoginOlderThanLast30Days.ToString(), false, false, false, "red");
                Paragraph temp = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false);
                temp.Add(run);
                disableUsersLoginMore30HeaderData[1] = temp;
                Row tempRow = ReportModernUtil.CreateRowReportModernization(disableUsersLoginMore30HeaderData, columnsWidth, tableUsers, "", 1);
                OfficeWordAPIUtil.SetRowCellColor(tempRow, 1, "red");
            }

            OfficeWordAPIUtil.TableTextSize(tableUsers);

            // The users table is inserted only when AtLeastOneAboveZero accepts the six user
            // counts, enabled and disabled, with both login buckets each.
            if (AssessmentData.AtLeastOneAboveZero
(new List<int> { summaryInformation.usersEnabled, summaryInformation.usersEnabledLoginWithinLast30Days, summaryInformation.usersEnabledLoginOlderThanLast30Days , summaryInformation.usersDisabled, summaryInformation.usersDisabledLoginWithinLast30Days, summaryInformation.usersDisabledLoginOlderThanLast30Days}))
            {
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, tableUsers);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            //End Users

            //Begin Security Groups

            Table tableGroups = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            // Security groups use the culture rule for their header prefix, but unlike the
            // neighbouring tables they are inserted with no count gate.
            Paragraph[] groupsHeaderData = new Paragraph[2];
            if (System.Threading.Thread.CurrentThread.CurrentCulture.ToString().StartsWith("en-"))
            {
                groupsHeaderData[0] = OfficeWordAPIUtil.CreateParagraph("Active Directory " + IL8NHelper._getstring(category, "S248", "Security Groups"), HorizontalAlignmentType.Justified, true, false, false);
            }
            else
            {
                groupsHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S248", "Security Groups"), HorizontalAlignmentType.Justified, true, false, false);
            }
                
            groupsHeaderData[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(groupsHeaderData, columnsWidth, "", tableGroups, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // Groups that have users are listed before the total, both at indent 1.
            Paragraph[] groupsWithUsersHeaderData = new Paragraph[2];
            groupsWithUsersHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S258", "Groups with Users"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(groupsWithUsersHeaderData[0], 1);
            groupsWithUsersHeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.groupsWithUsers.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(groupsWithUsersHeaderData, columnsWidth, tableGroups, "", 1);

            Paragraph[] totalGroupsHeaderData = new Paragraph[2];
            totalGroupsHeaderData[0] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(category, "S259", "Total Groups"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(totalGroupsHeaderData[0], 1);
            totalGroupsHeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.groupsTotal.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(totalGroupsHeaderData, columnsWidth, tableGroups, "", 1);

            // Always sized and inserted, so a security groups table with zero counts still appears
            // in the report.
            OfficeWordAPIUtil.TableTextSize(tableGroups);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, tableGroups);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //End Security Groups




            //Begin Computers Info

            Table tableComputers = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            // Active Directory computers: the header is a single localized string with no
            // culture-based prefix.
            Paragraph[] ComputersHeaderData = new Paragraph[2];
            ComputersHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S494", "Active Directory Computers"), HorizontalAlignmentType.Justified, true, false, false);
            ComputersHeaderData[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(ComputersHeaderData, columnsWidth, "", tableComputers, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // The total is the parent row at indent 1; the two login-age rows below sit at indent
            // 2.
            Paragraph[] totalComputersHeaderData = new Paragraph[2];
            totalComputersHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S260", "Total Computers"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(totalComputersHeaderData[0], 1);
            totalComputersHeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.computersTotal.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(totalComputersHeaderData, columnsWidth, tableComputers, "", 1);

            Paragraph[] enableComputersLoginLessThan30HeaderData = new Paragraph[2];
            enableComputersLoginLessThan30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S254", "Last Login Within 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(enableComputersLoginLessThan30HeaderData[0], 2);
            enableComputersLoginLessThan30HeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.computersLoginWithinLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(enableComputersLoginLessThan30HeaderData, columnsWidth, tableComputers, "", 1);

            Paragraph[] enableComputersLoginMore30HeaderData = new Paragraph[2];
            // The stale-login row for domain computers follows the same HIPAA split, using the
            // run-based red variant when not HIPAA.
            if (isHipaa)
            {
                enableComputersLoginMore30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(enableComputersLoginMore30HeaderData[0], 2);
                enableComputersLoginMore30HeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.computersLoginOlderThanLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
                ReportModernUtil.CreateRowReportModernization(enableComputersLoginMore30HeaderData, columnsWidth, tableComputers, "", 1);
            }
            else
            {
                enableComputersLoginMore30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(enableComputersLoginMore30HeaderData[0], 2);
                Run run = OfficeWordAPIUtil.CreateRunColor(summaryInformation.computersLoginOlderThanLast30Days.ToString(), false, false, false, "red");
                Paragraph temp = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false);
                temp.Add(run);
                enableComputersLoginMore30HeaderData[1] = temp;
                Row tempRow = ReportModernUtil.CreateRowReportModernization(enableComputersLoginMore30HeaderData, columnsWidth, tableComputers, "", 1);
                OfficeWordAPIUtil.SetRowCellColor(tempRow, 1, "red");
            }

            OfficeWordAPIUtil.TableTextSize(tableComputers);

            // The table is inserted only when AtLeastOneAboveZero accepts the total and the two
            // login-age counts.
            if (AssessmentData.AtLeastOneAboveZero
(new List<int> { summaryInformation.computersTotal, summaryInformation.computersLoginWithinLast30Days, summaryInformation.computersLoginOlderThanLast30Days}))
            {
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, tableComputers);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            //End Computers










            //Begin Non A/D Computers Info

            Table tableNonAdComputers = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            // Non-A/D computers table, always built with the same three-row layout as the Active
            // Directory computers table.
            Paragraph[] nonADComputersHeaderData = new Paragraph[2];

            // When the domains table is empty, the header switches from "Non-A/D Computers" to the
            // localized "Endpoint Computers".
            string sectionheaderNonAdComputers = IL8NHelper._getstring(category, "S495", "Non-A/D Computers");
            if (dataDomainsTableIsEmpty)
            {
                sectionheaderNonAdComputers = IL8NHelper._getstring(category, "S495000", "Endpoint Computers");
            }

            nonADComputersHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(sectionheaderNonAdComputers, HorizontalAlignmentType.Justified, true, false, false);
            nonADComputersHeaderData[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(nonADComputersHeaderData, columnsWidth, "", tableNonAdComputers, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            Paragraph[] totalNonAdComputersHeaderData = new Paragraph[2];
            totalNonAdComputersHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S260", "Total Computers"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(totalNonAdComputersHeaderData[0], 1);
            totalNonAdComputersHeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.nonAdComputersTotal.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(totalNonAdComputersHeaderData, columnsWidth, tableNonAdComputers, "", 1);

            Paragraph[] enableNonAdComputersLoginLessThan30HeaderData = new Paragraph[2];
            enableNonAdComputersLoginLessThan30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S254", "Last Login Within 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(enableNonAdComputersLoginLessThan30HeaderData[0], 2);
            enableNonAdComputersLoginLessThan30HeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.nonAdComputersLoginWithinLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(enableNonAdComputersLoginLessThan30HeaderData, columnsWidth, tableNonAdComputers, "", 1);

            // Stale-login highlighting for non-A/D computers mirrors the domain computers table
            // exactly.
            Paragraph[] enableNonAdComputersLoginMore30HeaderData = new Paragraph[2];
            if (isHipaa)
            {
                enableNonAdComputersLoginMore30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(enableNonAdComputersLoginMore30HeaderData[0], 2);
                enableNonAdComputersLoginMore30HeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.nonAdComputersLoginOlderThanLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
                ReportModernUtil.CreateRowReportModernization(enableNonAdComputersLoginMore30HeaderData, columnsWidth, tableNonAdComputers, "", 1);
            }
            else
            {
                enableNonAdComputersLoginMore30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(enableNonAdComputersLoginMore30HeaderData[0], 2);
                Run run = OfficeWordAPIUtil.CreateRunColor(summaryInformation.nonAdComputersLoginOlderThanLast30Days.ToString(), false, false, false, "red");
                Paragraph temp = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false);
                temp.Add(run);
                enableNonAdComputersLoginMore30HeaderData[1] = temp;
                Row tempRow = ReportModernUtil.CreateRowReportModernization(enableNonAdComputersLoginMore30HeaderData, columnsWidth, tableNonAdComputers, "", 1);
                OfficeWordAPIUtil.SetRowCellColor(tempRow, 1, "red");
            }

            OfficeWordAPIUtil.TableTextSize(tableNonAdComputers);

            // The same gate over the non-A/D total and the two login-age counts decides insertion.
            if (AssessmentData.AtLeastOneAboveZero
(new List<int> { summaryInformation.nonAdComputersTotal, summaryInformation.nonAdComputersLoginWithinLast30Days, summaryInformation.nonAdComputersLoginOlderThanLast30Days}))
            {
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, tableNonAdComputers);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            //End Non A/D Computers









            //Domain Computers By OS
            Table tableDomainComputersByOS = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            // Active Directory computers by OS; the header row is added before the data is
            // fetched, so the table always has a header even when it later goes unused.
            Paragraph[] domainComputersByOsHeaderData = new Paragraph[2];
            domainComputersByOsHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S496", "Active Directory Computers by OS"), HorizontalAlignmentType.Justified, true, false, false);
            domainComputersByOsHeaderData[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(domainComputersByOsHeaderData, columnsWidth, "", tableDomainComputersByOS, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // GetOsAndCountFromActiveComputers is called with 2 for this Active Directory table
            // and with 1 for the non-A/D table below; a SortedDictionary returns its keys in
            // sorted order.
            SortedDictionary<string, int> domainComputersOSCount = data.GetOsAndCountFromActiveComputers(2);

            foreach (KeyValuePair<string, int> entry in domainComputersOSCount)
            {
                string OS = entry.Key;
                // Blank or whitespace-only OS names are labelled with the localized "Other"; the
                // row keeps the sorted position of the original blank key, not a place at the end.
                if (OS.Trim().Length == 0)
                {
                    OS = IL8NHelper._getstring(category, "S261", "Other");
                }

                Paragraph[] result = new Paragraph[2];
                result[0] = OfficeWordAPIUtil.CreateParagraph(OS.ToString(), HorizontalAlignmentType.Justified, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(result[0], 1);
                result[1] = OfficeWordAPIUtil.CreateParagraph(entry.Value.ToString(), HorizontalAlignmentType.Right, false, false, false);
                ReportModernUtil.CreateRowReportModernization(result, columnsWidth, tableDomainComputersByOS, "", 1);
            }

            OfficeWordAPIUtil.TableTextSize(tableDomainComputersByOS);

            // The gate sees the dictionary's counts; an empty dictionary gives an empty list, and
            // in that case the header-only table is left out.
            if (AssessmentData.AtLeastOneAboveZero
(domainComputersOSCount.Values.ToList()))
            {
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, tableDomainComputersByOS);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            //Domain Computers by OS






            //Non Domain Computers by OS

            Table tableNonDomainComputersByOS = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            Paragraph[] nonDomainComputersByOsHeaderData = new Paragraph[2];

            // When the domains table is empty, the header reads "Endpoint Computers by OS" instead
            // of "Non-A/D Computers by OS".
            string sectionheaderNonDomainComputersByOs = IL8NHelper._getstring(category, "S497", "Non-A/D Computers by OS");
            if (dataDomainsTableIsEmpty)
            {
                sectionheaderNonDomainComputersByOs = IL8NHelper._getstring(category, "S495001", "Endpoint Computers by OS");
            }

            nonDomainComputersByOsHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(sectionheaderNonDomainComputersByOs, HorizontalAlignmentType.Justified, true, false, false);
            nonDomainComputersByOsHeaderData[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(nonDomainComputersByOsHeaderData, columnsWidth, "", tableNonDomainComputersByOS, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // Argument 1 selects the set used for the non-A/D table; rows and the gate then follow
            // the same steps as the Active Directory by-OS table.
            SortedDictionary<string, int> nonDomainComputersOSCount = data.GetOsAndCountFromActiveComputers(1);

            foreach (KeyValuePair<string, int> entry in nonDomainComputersOSCount)
            {
                string OS = entry.Key;
                // Blank OS names again become "Other", keeping sorted key order.
                if (OS.Trim().Length == 0)
                {
                    OS = IL8NHelper._getstring(category, "S261", "Other");
                }

                Paragraph[] result = new Paragraph[2];
                result[0] = OfficeWordAPIUtil.CreateParagraph(OS.ToString(), HorizontalAlignmentType.Justified, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(result[0], 1);
                result[1] = OfficeWordAPIUtil.CreateParagraph(entry.Value.ToString(), HorizontalAlignmentType.Right, false, false, false);
                ReportModernUtil.CreateRowReportModernization(result, columnsWidth, tableNonDomainComputersByOS, "", 1);
            }

            OfficeWordAPIUtil.TableTextSize(tableNonDomainComputersByOS);

            // Inserted only when AtLeastOneAboveZero accepts this dictionary's counts.
            if (AssessmentData.AtLeastOneAboveZero
(nonDomainComputersOSCount.Values.ToList()))
            {
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, tableNonDomainComputersByOS);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            //Non Domain Computers by OS





            //Begin Miscellaneous
            Table tableMickey = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            // The Miscellaneous table collects counts, the listening-port row and the optional
            // OpenVAS rows, and is always inserted.
            Paragraph[] miscellaneousHeaderData = new Paragraph[2];
            miscellaneousHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S250", "Miscellaneous"), HorizontalAlignmentType.Justified, true, false, false);
            miscellaneousHeaderData[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(miscellaneousHeaderData, columnsWidth, "", tableMickey, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // Negative counts are clamped to zero by writing back into summaryInformation before
            // display, so a -1 is printed as "0"; the same clamp is applied to each of the
            // following counters.
            if (summaryInformation.nonAdSystems < 0) summaryInformation.nonAdSystems = 0;
            Paragraph[] nonAdSystems = new Paragraph[2];
            nonAdSystems[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S262", "Non-A/D Systems"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(nonAdSystems[0], 1);
            nonAdSystems[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.nonAdSystems.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(nonAdSystems, columnsWidth, tableMickey, "", 1);

            if (summaryInformation.mxRecords < 0) summaryInformation.mxRecords = 0;
            Paragraph[] mxRecords = new Paragraph[2];
            mxRecords[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S263", "MX Records"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(mxRecords[0], 1);
            mxRecords[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.mxRecords.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(mxRecords, columnsWidth, tableMickey, "", 1);

            if (summaryInformation.msSqlServers < 0) summaryInformation.msSqlServers = 0;
            Paragraph[] msSqlServers = new Paragraph[2];
            msSqlServers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S36", "MS SQL Servers"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(msSqlServers[0], 1);
            msSqlServers[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.msSqlServers.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(msSqlServers, columnsWidth, tableMickey, "", 1);

            if (summaryInformation.webServers < 0) summaryInformation.webServers = 0;
            Paragraph[] webServers = new Paragraph[2];
            webServers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S38", "Web Servers"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(webServers[0], 1);
            webServers[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.webServers.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(webServers, columnsWidth, tableMickey, "", 1);

            if (summaryInformation.printers < 0) summaryInformation.printers = 0;
            Paragraph[] printers = new Paragraph[2];
            printers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Printers"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(printers[0], 1);
            printers[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.printers.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(printers, columnsWidth, tableMickey, "", 1);

            if (summaryInformation.exchangeServers < 0) summaryInformation.exchangeServers = 0;
            Paragraph[] exchangeServers = new Paragraph[2];
            exchangeServers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S42", "Exchange Servers"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(exchangeServers[0], 1);
            exchangeServers[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.exchangeServers.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(exchangeServers, columnsWidth, tableMickey, "", 1);

            if (summaryInformation.networkShares < 0) summaryInformation.networkShares = 0;
            Paragraph[] networkShares = new Paragraph[2];
            networkShares[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Network Shares"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(networkShares[0], 1);
            networkShares[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.networkShares.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(networkShares, columnsWidth, tableMickey, "", 1);

            if (summaryInformation.installedApps < 0) summaryInformation.installedApps = 0;
            Paragraph[] installedApps = new Paragraph[2];
            installedApps[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S105", "Installed Applications"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(installedApps[0], 1);
            installedApps[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.installedApps.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(installedApps, columnsWidth, tableMickey, "", 1);


            //Insecure Ports

            if (summaryInformation.listeningPortRisks > 0)
            {
                // With a positive port risk count the row is assembled by hand: a row with two
                // empty cells is attached to the table first, and the styled paragraphs are put
                // into its cells afterwards.
                var porttempRow = new Row();
                var porttempCellLeft = new Cell();
                var porttempCellRight = new Cell();
                porttempRow.Add(porttempCellLeft);
                porttempRow.Add(porttempCellRight);
                ReportModernUtil.AddRowToTableReportModernization(tableMickey, porttempRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                // The HIPAA style is "tabletext" and the non-HIPAA style is "red", chosen
                // separately for the label cell and the value cell.
                if (isHipaa)
                {
                    porttempCellLeft.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S266", "Potential Insecure Listening Ports"), HorizontalAlignmentType.Justified, false, false, false, "tabletext"));
                }
                else
                {
                    porttempCellLeft.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S266", "Potential Insecure Listening Ports"), HorizontalAlignmentType.Justified, false, false, false, "red"));
                }
                if (isHipaa)
                {
                    porttempCellRight.Add(OfficeWordAPIUtil.CreateParagraph(summaryInformation.listeningPortRisks.ToString(), HorizontalAlignmentType.Right, false, false, false, "tabletext"));
                }
                else
                {
                    porttempCellRight.Add(OfficeWordAPIUtil.CreateParagraph(summaryInformation.listeningPortRisks.ToString(), HorizontalAlignmentType.Right, false, false, false, "red"));
                }

                // Indentation is applied to the left cell as a whole, because the label paragraph
                // was added straight into the cell instead of passing through
                // ParagraphIndentation.
                OfficeWordAPIUtil.CellIndentation(porttempCellLeft, 1);
            }
            else
            {
                // Zero or negative port risk counts both reach this branch, which prints a literal
                // 0, so a count of -2 also shows as "0" with normal styling.
                Paragraph[] portRisks = new Paragraph[2];
                portRisks[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S266", "Potential Insecure Listening Ports"), HorizontalAlignmentType.Justified, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(portRisks[0], 1);
                portRisks[1] = OfficeWordAPIUtil.CreateParagraph(0.ToString(), HorizontalAlignmentType.Right, false, false, false);
                ReportModernUtil.CreateRowReportModernization(portRisks, columnsWidth, tableMickey, "", 1);
            }






            //External Network Security

            if (openVasBuilder != null)
            {
                // OpenVAS rows are added only when a builder was supplied and it reports scans;
                // otherwise the Miscellaneous table ends at the port row.
                if (openVasBuilder.HasScans())
                {
                    // High and medium totals are read once each and drive both the choice of row
                    // style and the displayed value.
                    int openVasSumHigh = openVasBuilder.GetTotalHighCount();
                    int openVasSumMedium = openVasBuilder.GetTotalMediumCount();


                    // A positive high count gets the hand-built row, styled red for non-HIPAA and
                    // "tabletext" for HIPAA, in the same way as the port row.
                    if (openVasSumHigh > 0)
                    {
                        var highTempRow = new Row();
                        var highTempCellLeft = new Cell();
                        var highTempCellRight = new Cell();
                        highTempRow.Add(highTempCellLeft);
                        highTempRow.Add(highTempCellRight);
                        ReportModernUtil.AddRowToTableReportModernization(tableMickey, highTempRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);



                        if (isHipaa)
                        {
                            highTempCellLeft.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S269", "External Network Security (High Risk)"), HorizontalAlignmentType.Justified, false, false, false, "tabletext"));
                        }
                        else
                        {
                            highTempCellLeft.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S269", "External Network Security (High Risk)"), HorizontalAlignmentType.Justified, false, false, false, "red"));
                        }

                        
                        if (isHipaa)
                        {
                            highTempCellRight.Add(OfficeWordAPIUtil.CreateParagraph(openVasSumHigh.ToString(), HorizontalAlignmentType.Right, false, false, false, "tabletext"));
                        }
                        else
                        {
                            highTempCellRight.Add(OfficeWordAPIUtil.CreateParagraph(openVasSumHigh.ToString(), HorizontalAlignmentType.Right, false, false, false, "red"));
                        }
                        
                        OfficeWordAPIUtil.CellIndentation(highTempCellLeft, 1);
                    }
                    else
                    {
                        // A non-positive high count is written as an ordinary indented row showing
                        // the count itself.
                        Paragraph[] tightSecurityHigh = new Paragraph[2];
                        tightSecurityHigh[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S269", "External Network Security (High Risk)"), HorizontalAlignmentType.Justified, false, false, false);
                        OfficeWordAPIUtil.ParagraphIndentation(tightSecurityHigh[0], 1);
                        tightSecurityHigh[1] = OfficeWordAPIUtil.CreateParagraph(openVasSumHigh.ToString(), HorizontalAlignmentType.Right, false, false, false);
                        ReportModernUtil.CreateRowReportModernization(tightSecurityHigh, columnsWidth, tableMickey, "", 1);
                    }



                    // The medium count follows the same two-branch layout as the high count.
                    if (openVasSumMedium > 0)
                    {
                        var medTempRow = new Row();
                        var medTempCellLeft = new Cell();
                        var medTempCellRight = new Cell();
                        medTempRow.Add(medTempCellLeft);
                        medTempRow.Add(medTempCellRight);
                        ReportModernUtil.AddRowToTableReportModernization(tableMickey, medTempRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);



                        if (isHipaa)
                        {
                            medTempCellLeft.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S270", "External Network Security (Medium Risk)"), HorizontalAlignmentType.Justified, false, false, false, "tabletext"));
                        }
                        else
                        {
                            medTempCellLeft.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S270", "External Network Security (Medium Risk)"), HorizontalAlignmentType.Justified, false, false, false, "red"));
                        }
                        
                        if (isHipaa)
                        {
                            medTempCellRight.Add(OfficeWordAPIUtil.CreateParagraph(openVasSumMedium.ToString(), HorizontalAlignmentType.Right, false, false, false, "tabletext"));
                        }
                        else
                        {
                            medTempCellRight.Add(OfficeWordAPIUtil.CreateParagraph(openVasSumMedium.ToString(), HorizontalAlignmentType.Right, false, false, false, "red"));
                        }
                        OfficeWordAPIUtil.CellIndentation(medTempCellLeft, 1);
                    }
                    else
                    {
                        // A non-positive medium count falls back to the plain indented row.
                        Paragraph[] tightSecurityMedium = new Paragraph[2];
                        tightSecurityMedium[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S270", "External Network Security (Medium Risk)"), HorizontalAlignmentType.Justified, false, false, false);
                        OfficeWordAPIUtil.ParagraphIndentation(tightSecurityMedium[0], 1);
                        tightSecurityMedium[1] = OfficeWordAPIUtil.CreateParagraph(openVasSumMedium.ToString(), HorizontalAlignmentType.Right, false, false, false);
                        ReportModernUtil.CreateRowReportModernization(tightSecurityMedium, columnsWidth, tableMickey, "", 1);
                    }
                }
            }



            // Sized and inserted with no count gate, so Miscellaneous always appears, even when
            // every count is zero.
            OfficeWordAPIUtil.TableTextSize(tableMickey);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, tableMickey);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            //End Miscellaneous


            //Begin Local Accounts
            Table tableLocalAccounts = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            // Local accounts table, laid out like the users table: Enabled and Disabled parents at
            // indent 1, each with two login-age children at indent 2.
            Paragraph[] LocalAccountsHeaderData = new Paragraph[2];
            // This header string is looked up under the "FullDetailExcelReport" category rather
            // than the category used by every other lookup in the method.
            LocalAccountsHeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("FullDetailExcelReport", "S442", "Local Accounts"), HorizontalAlignmentType.Justified, true, false, false);
            LocalAccountsHeaderData[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(LocalAccountsHeaderData, columnsWidth, "", tableLocalAccounts, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            Paragraph[] localAccountsEnabledHeaderData = new Paragraph[2];
            localAccountsEnabledHeaderData[0] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(category, "S253", "Enabled"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(localAccountsEnabledHeaderData[0], 1);
            localAccountsEnabledHeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.localAccountsEnabled.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(localAccountsEnabledHeaderData, columnsWidth, tableLocalAccounts, "", 1);

            Paragraph[] localAccountsEnabledLoginLessThan30HeaderData = new Paragraph[2];
            localAccountsEnabledLoginLessThan30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S254", "Last Login Within 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(localAccountsEnabledLoginLessThan30HeaderData[0], 2);
            localAccountsEnabledLoginLessThan30HeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.localAccountsEnabledLoginWithinLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(localAccountsEnabledLoginLessThan30HeaderData, columnsWidth, tableLocalAccounts, "", 1);

            Paragraph[] localAccountsEnabledLoginMore30HeaderData = new Paragraph[2];
            // Stale enabled local accounts use the paragraph-colour red variant plus the red cell
            // colour when not HIPAA.
            if (isHipaa)
            {
                localAccountsEnabledLoginMore30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(localAccountsEnabledLoginMore30HeaderData[0], 2);
                localAccountsEnabledLoginMore30HeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.localAccountsEnabledLoginOlderThanLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
                ReportModernUtil.CreateRowReportModernization(localAccountsEnabledLoginMore30HeaderData, columnsWidth, tableLocalAccounts, "", 1);
            }
            else
            {
                localAccountsEnabledLoginMore30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(localAccountsEnabledLoginMore30HeaderData[0], 2);
                Paragraph temp = OfficeWordAPIUtil.CreateParagraph(summaryInformation.localAccountsEnabledLoginOlderThanLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false, "red");
                localAccountsEnabledLoginMore30HeaderData[1] = temp;
                Row tempRow = ReportModernUtil.CreateRowReportModernization(localAccountsEnabledLoginMore30HeaderData, columnsWidth, tableLocalAccounts, "", 1);
                OfficeWordAPIUtil.SetRowCellColor(tempRow, 1, "red");
            }

            Paragraph[] localAccountsDisabledHeaderData = new Paragraph[2];
            localAccountsDisabledHeaderData[0] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(category, "S256", "Disabled"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(localAccountsDisabledHeaderData[0], 1);
            localAccountsDisabledHeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.localAccountsDisabled.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(localAccountsDisabledHeaderData, columnsWidth, tableLocalAccounts, "", 1);

            Paragraph[] localAccountsDisabledLoginLessThan30HeaderData = new Paragraph[2];
            localAccountsDisabledLoginLessThan30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S254", "Last Login Within 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(localAccountsDisabledLoginLessThan30HeaderData[0], 2);
            localAccountsDisabledLoginLessThan30HeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.localAccountsDisabledLoginWithinLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
            ReportModernUtil.CreateRowReportModernization(localAccountsDisabledLoginLessThan30HeaderData, columnsWidth, tableLocalAccounts, "", 1);

            Paragraph[] localAccountsDisabledLoginMore30HeaderData = new Paragraph[2];
            // Stale disabled local accounts use the run-based red variant plus the red cell colour
            // when not HIPAA.
            if (isHipaa)
            {
                localAccountsDisabledLoginMore30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(localAccountsDisabledLoginMore30HeaderData[0], 2);
                localAccountsDisabledLoginMore30HeaderData[1] = OfficeWordAPIUtil.CreateParagraph(summaryInformation.localAccountsDisabledLoginOlderThanLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
                ReportModernUtil.CreateRowReportModernization(localAccountsDisabledLoginMore30HeaderData, columnsWidth, tableLocalAccounts, "", 1);
            }
            else
            {
                localAccountsDisabledLoginMore30HeaderData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Justified, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(localAccountsDisabledLoginMore30HeaderData[0], 2);
                Run run = OfficeWordAPIUtil.CreateRunColor(summaryInformation.localAccountsDisabledLoginOlderThanLast30Days.ToString(), false, false, false, "red");
                Paragraph temp = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false);
                temp.Add(run);
                localAccountsDisabledLoginMore30HeaderData[1] = temp;
                Row tempRow = ReportModernUtil.CreateRowReportModernization(localAccountsDisabledLoginMore30HeaderData, columnsWidth, tableLocalAccounts, "", 1);
                OfficeWordAPIUtil.SetRowCellColor(tempRow, 1, "red");
            }

            OfficeWordAPIUtil.TableTextSize(tableLocalAccounts);

            // Inserted only when AtLeastOneAboveZero accepts the six local-account counts; this is
            // the last table of the chapter.
            if (AssessmentData.AtLeastOneAboveZero
(new List<int> { summaryInformation.localAccountsEnabled, summaryInformation.localAccountsEnabledLoginWithinLast30Days, summaryInformation.localAccountsEnabledLoginOlderThanLast30Days,summaryInformation.localAccountsDisabled, summaryInformation.localAccountsDisabledLoginWithinLast30Days, summaryInformation.localAccountsDisabledLoginOlderThanLast30Days}))
            {
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, tableLocalAccounts);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            //End Local Accounts

            Profiler.Trace("End");

        }
    }
}
