/*
 * Builds the assessment summary section of a Word report as a series of two-column count tables.
 * Each table has a bold header row followed by indented label and value rows. The single method
 * first reads cloud and Azure data from the assessment. It then derives on-premises counts through
 * a NewSummaryInformation built from the same data. Each finished table is appended through the
 * shared page chunk manager and followed by an empty paragraph. Most tables are built in full and
 * appended only if their counts pass a has-data or nonzero check, while isHipaa switches
 * stale-login and risk rows between red emphasis and plain text.
 */
using Autofac;
using Independentsoft.Office.Word.Tables;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Layout;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Independentsoft.Office.Word;
using System.Threading;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using System.Windows.Forms;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
	public partial class NetworkLargeFullDetail2
	{
		/// <summary>
		/// Appends up to fifteen tables to doc in a fixed order: Azure AD counts, Azure AD devices
		/// by OS, Azure infrastructure and Azure VMs by OS, then the Active Directory domain,
		/// users, local accounts and security groups. After those come the three computer category
		/// tables, the three by-OS breakdowns and a miscellaneous table. doc is passed by reference
		/// into every append call, and pcm goes to each AddTableMultiOrSingleCountingColumns call,
		/// where table placement is decided. openVasBuilder may be null, and renameNoDomainToOther
		/// changes only two header labels.
		/// </summary>
		public static void AddAssessmentSummaryTable(ref WordDocument doc, AssessmentData data, OpenVasBuilder openVasBuilder, bool isHipaa, PageChunkManager pcm, bool removeTablesForCmmc, bool renameNoDomainToOther)
		{
			// Two equal widths, one for the label column and one for the value column, reused by
			// every header and body row so all tables line up the same way.
			int[] mColumnWidths = new int[] { 50, 50 };
			
			//Microsoft Cloud
			CloudData cloudData = null;
			// Both stay null when data or the matching member is null. They are then passed as
			// they are to the MicrosoftAzureReportHelperNA getters below.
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
			// Localized sentinel handed to every Azure count getter. The filters below compare
			// each returned value to it with an exact, case-sensitive Equals, so a value counts as
			// unscanned only if its text matches this lookup character for character.
			string UnableToScanString = IL8NHelper._getstring("Full Detail Report", "S512", "unable to scan");
			// Azure Active Directory counts. Every entry is computed before any table is built, so
			// the whole table can be skipped when none of them has usable data.
			if (data.HasCloudData())
			{

				// Each entry holds a localized label, the count text from the helper and an indent
				// level. Domains uses indent 1 and every later entry uses indent 2, so those rows
				// appear nested under the Domains row.
				List<AzureAssessmentSummaryStorage> azureAssessmentSummaryStorageList = new List<AzureAssessmentSummaryStorage>();
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S513", "Azure AD Domains"), MicrosoftAzureReportHelperNA.GetAzureAdDomainsCountString(cloudData, UnableToScanString), 1));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S514", "Azure AD Applications"), MicrosoftAzureReportHelperNA.GetAzureAdApplicationsCountString(cloudData, UnableToScanString), 2));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S515", "Azure AD Web URLs"), MicrosoftAzureReportHelperNA.GetAzureAdWebUrlsCountString(cloudData, UnableToScanString), 2));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S516", "Azure AD Organization Contacts"), MicrosoftAzureReportHelperNA.GetAzureAdOrganizationContactsCountString(cloudData, UnableToScanString), 2));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S517", "Azure AD Service Plans"), MicrosoftAzureReportHelperNA.GetAzureAdServicePlansCountString(cloudData, UnableToScanString), 2));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S518", "Azure AD Subscribed SKUs"), MicrosoftAzureReportHelperNA.GetAzureAdSubscribedSKUsCountString(cloudData, UnableToScanString), 2));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S519", "Azure AD Groups - Cloud Only"), MicrosoftAzureReportHelperNA.GetAzureAdGroupsCloudOnlyCountString(cloudData, UnableToScanString), 2));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S520", "Azure AD Groups - On Premise Synced"), MicrosoftAzureReportHelperNA.GetAzureAdGroupsOnPremiseSyncedCountString(cloudData, UnableToScanString), 2));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S521", "Azure AD Users"), MicrosoftAzureReportHelperNA.GetAzureAdUsersCountString(cloudData, UnableToScanString), 2));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S522", "Azure AD Devices"), MicrosoftAzureReportHelperNA.GetAzureAdAllDevicesCountString(cloudData, UnableToScanString), 2));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S593", "Azure AD User Devices"), MicrosoftAzureReportHelperNA.GetAzureAdUserDevicesCountString(cloudData, UnableToScanString), 2));
				// GotData1 turns true as soon as any entry has a value that is neither null, empty
				// nor the sentinel. For example, if all eleven getters return the unable-to-scan
				// text, it stays false and no Azure AD table is written.
				bool GotData1 = false;

				// The loop does not stop at the first hit; it only needs one qualifying entry to
				// set the flag.
				foreach (var item in azureAssessmentSummaryStorageList)
				{

					// Null or empty values are treated the same as the sentinel, as no data.
					if (!string.IsNullOrEmpty(item.value))
					{
						if (!item.value.Equals(UnableToScanString))
						{
							GotData1 = true;
						}
					}
				}


				// Reached only when at least one row will pass the same filter used below, so a
				// header is never written with no body rows under it.
				if (GotData1)
				{
					//First row Azure AD Domains is on a line by itself, the rest are indented
					Table azureAdCountTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

					// Header row: the bold section title goes in the first cell and an empty
					// paragraph in the second, because the header carries no count.
					Paragraph[] firstRow = new Paragraph[2];
					firstRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S582", "Azure Active Directory"), HorizontalAlignmentType.Left, true, false, false);
					firstRow[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
					ReportModernUtil.CreateHeaderRowReportModernization(firstRow, mColumnWidths, "", azureAdCountTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

					// Repeats the filter from the scan loop row by row. Unscanned or empty entries
					// are left out, while scanned ones keep their list order and indent level.
					foreach (AzureAssessmentSummaryStorage aASSSItem in azureAssessmentSummaryStorageList)
					{
						if (!string.IsNullOrEmpty(aASSSItem.value))
						{
							if (!aASSSItem.value.Equals(UnableToScanString))
							{
								AddAssessmentSummaryTableIndent(ref doc, mColumnWidths, aASSSItem.valueName, aASSSItem.value, azureAdCountTable, aASSSItem.indent);
							}
						}
					}

					// Text sizing runs after every row exists so it reaches all of them. Only then
					// is the table appended, followed by an empty paragraph that separates it from
					// the next table.
					OfficeWordAPIUtil.TableTextSize(azureAdCountTable);
					OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, azureAdCountTable);
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
				}

				
			}
			// Profiler.Trace calls follow each major section, each with a label naming the section
			// just finished.
			Profiler.Trace("Azure Active Directory Table");

			if (data.HasCloudData())
			{
				// Maps each device OS and version text to a device count. The table is written
				// whenever the map has at least one entry, with no check on the counts themselves.
				Dictionary<string, int> osAndCounts = MicrosoftAzureReportHelperNA.GetAzureAdDevicesOsAndVersionAndCounts(cloudData);
				if (osAndCounts.Count > 0)
				{

					// Built only after the map is known to be non-empty, so it is always appended.
					Table azureAdDevicesByOsCountTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

					Paragraph[] firstRow = new Paragraph[2];
					firstRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S583", "Azure AD Devices By OS"), HorizontalAlignmentType.Left, true, false, false);
					firstRow[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
					ReportModernUtil.CreateHeaderRowReportModernization(firstRow, mColumnWidths, "", azureAdDevicesByOsCountTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

					// One row per map entry at indent 1, in the dictionary's enumeration order.
					// The int count is converted to text for the value cell.
					foreach (KeyValuePair<string, int> kvp in osAndCounts)
					{
						AddAssessmentSummaryTableIndent(ref doc, mColumnWidths, kvp.Key, kvp.Value.ToString() ?? "", azureAdDevicesByOsCountTable, 1);
					}

					OfficeWordAPIUtil.TableTextSize(azureAdDevicesByOsCountTable);
					OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, azureAdDevicesByOsCountTable);
					OfficeWordAPIUtil.AddEmptyParagraph(doc);

				}
			}
			Profiler.Trace("Azure AD Devices Table");

			// Runs when either cloud or Azure data exists. Rows drawn from cloudData (domains,
			// SharePoint, Teams) and rows drawn from azureData share one Azure Infrastructure
			// table, and whichever side is null is still passed to its getters.
			if (data.HasCloudOrAzureData())
			{
				// Every entry here uses indent 1. The Azure AD Domains count is repeated here, so
				// it can appear in both this table and the first Azure table.
				List<AzureAssessmentSummaryStorage> azureAssessmentSummaryStorageList = new List<AzureAssessmentSummaryStorage>();
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S513", "Azure AD Domains"), MicrosoftAzureReportHelperNA.GetAzureAdDomainsCountString(cloudData, UnableToScanString), 1));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S523", "SharePoint Site Collections"), MicrosoftAzureReportHelperNA.GetAzureAdSharePointSiteCollectionsCountString(cloudData, UnableToScanString), 1));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S524", "SharePoint Web URLs"), MicrosoftAzureReportHelperNA.GetAzureAdSharePointWebUrlsCountString(cloudData, UnableToScanString), 1));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S525", "Teams"), MicrosoftAzureReportHelperNA.GetAzureAdTeamsCountString(cloudData, UnableToScanString), 1));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S506", "Azure Virtual Machines"), MicrosoftAzureReportHelperNA.GetAzureVirtualMachinesCountString(azureData, UnableToScanString), 1));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S510", "Azure Cloud Services"), MicrosoftAzureReportHelperNA.GetAzureCloudServicesCountString(azureData, UnableToScanString), 1));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S526", "Azure Cloud Service Roles"), MicrosoftAzureReportHelperNA.GetAzureCloudServiceRolesCountString(azureData, UnableToScanString), 1));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S527", "Azure Cloud Service Slots"), MicrosoftAzureReportHelperNA.GetAzureCloudServiceSlotsCountString(azureData, UnableToScanString), 1));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S528", "Azure Entity Relationships"), MicrosoftAzureReportHelperNA.GetAzureEntityRelationshipsCountString(azureData, UnableToScanString), 1));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S505", "Azure Load Balancers"), MicrosoftAzureReportHelperNA.GetAzureLoadBalancersCountString(azureData, UnableToScanString), 1));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S504", "Azure Resource Groups"), MicrosoftAzureReportHelperNA.GetAzureResourceGroupsCountString(azureData, UnableToScanString), 1));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S503", "Azure Subscriptions"), MicrosoftAzureReportHelperNA.GetAzureSubscriptionsCountString(azureData, UnableToScanString), 1));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S508", "Azure SQL Servers"), MicrosoftAzureReportHelperNA.GetAzureSQLServersCountString(azureData, UnableToScanString), 1));
				azureAssessmentSummaryStorageList.Add(new AzureAssessmentSummaryStorage(IL8NHelper._getstring("Full Detail Report", "S509", "Azure Databases"), MicrosoftAzureReportHelperNA.GetAzureDatabasesCountString(azureData, UnableToScanString), 1));
				// Same gate as GotData1: one usable value among these fourteen entries is enough
				// to write the table.
				bool GotData2 = false;

				// Null, empty and sentinel values are all skipped when deciding.
				foreach (var item in azureAssessmentSummaryStorageList)
				{

					if (!string.IsNullOrEmpty(item.value))
					{
						if (!item.value.Equals(UnableToScanString))
						{
							GotData2 = true;
						}
					}
				}


				if (GotData2)
				{
					// The header title is Azure Infrastructure even though some rows come from
					// cloud rather than Azure data.
					Table azureAdCountTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

					Paragraph[] firstRow = new Paragraph[2];
					firstRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S585", "Azure Infrastructure"), HorizontalAlignmentType.Left, true, false, false);
					firstRow[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
					ReportModernUtil.CreateHeaderRowReportModernization(firstRow, mColumnWidths, "", azureAdCountTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

					// Only entries that pass the value filter become rows, in list order.
					foreach (AzureAssessmentSummaryStorage aASSSItem in azureAssessmentSummaryStorageList)
					{
						if (!string.IsNullOrEmpty(aASSSItem.value))
						{
							if (!aASSSItem.value.Equals(UnableToScanString))
							{
								AddAssessmentSummaryTableIndent(ref doc, mColumnWidths, aASSSItem.valueName, aASSSItem.value, azureAdCountTable, aASSSItem.indent);
							}
						}
					}

					OfficeWordAPIUtil.TableTextSize(azureAdCountTable);
					OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, azureAdCountTable);
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
				}
			}
			Profiler.Trace("Azure Infrastructure");

			// VM breakdown by OS runs only when Azure data exists, independent of the cloud-side
			// tables above.
			if (data.HasAzureData())
			{
				// VM counts keyed by OS text. As with the devices table, only an empty map
				// suppresses the table.
				Dictionary<string, int> osAndCounts = MicrosoftAzureReportHelperNA.GetAzureVirtualMachinesOsAndCounts(azureData);
				if (osAndCounts.Count > 0)
				{

					Table azureVmsByOsCountTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

					Paragraph[] firstRow = new Paragraph[2];
					firstRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S584", "Azure Virtual Machines By OS"), HorizontalAlignmentType.Left, true, false, false);
					firstRow[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
					ReportModernUtil.CreateHeaderRowReportModernization(firstRow, mColumnWidths, "", azureVmsByOsCountTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

					foreach (KeyValuePair<string, int> kvp in osAndCounts)
					{
						// Every VM OS row is at indent 1 under the header.
						AddAssessmentSummaryTableIndent(ref doc, mColumnWidths, kvp.Key, kvp.Value.ToString() ?? "", azureVmsByOsCountTable, 1);
					}

					OfficeWordAPIUtil.TableTextSize(azureVmsByOsCountTable);
					OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, azureVmsByOsCountTable);
					OfficeWordAPIUtil.AddEmptyParagraph(doc);

				}
			}
			Profiler.Trace("Azure VMs by OS");

			// From here on the tables describe on-premises data and are built unconditionally. The
			// domain table is completed before the code decides whether to append it.
			Table DomainCountTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

			Paragraph[] Row0 = new Paragraph[2];
			// For cultures whose name starts with en-, such as en-US or en-GB, the header is the
			// literal text Active Directory followed by the localized Domain string. Every other
			// culture gets the localized string alone, with no prefix.
			if (System.Threading.Thread.CurrentThread.CurrentCulture.ToString().StartsWith("en-"))
			{
				Row0[0] = OfficeWordAPIUtil.CreateParagraph(
					"Active Directory " +
					IL8NHelper._getstring("Full Detail Report", "S7", "Domain"),
					HorizontalAlignmentType.Left,
					true, false, false);

			}
			else
			{
				Row0[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S7", "Domain"), HorizontalAlignmentType.Left, true, false, false);
			}

			
			// The empty second cell keeps the header two columns wide like the data rows.
			Row0[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
			ReportModernUtil.CreateHeaderRowReportModernization(Row0, mColumnWidths, "", DomainCountTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

			// Every on-premises count used below comes from this one object built from data, and
			// it is created only after the Azure tables have been written.
			NewSummaryInformation summaryInformation = new NewSummaryInformation(data);
			Profiler.Trace("Summary Info Got");

			Paragraph[] Row1 = new Paragraph[2];
			Row1[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S10", "Domain Controllers"),
			HorizontalAlignmentType.Left,
			false, false, false);
			// Indent level 1 marks a top-level row under a header. Level 2 is used for sub-rows
			// such as the login-age splits.
			OfficeWordAPIUtil.ParagraphIndentation(Row1[0], 1);
			// Prepending an empty string converts the int count to text, so a zero still prints as
			// 0 rather than leaving the cell blank.
			Row1[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.domainControllers, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(Row1, mColumnWidths, DomainCountTable);

			Paragraph[] Row2 = new Paragraph[2];
			Row2[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S252", "Number of Organizational Units"),
			HorizontalAlignmentType.Left, false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(Row2[0], 1);
			Row2[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.organizationalUnits, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(Row2, mColumnWidths, DomainCountTable);

			OfficeWordAPIUtil.TableTextSize(DomainCountTable);
			// Appended only when AssessmentData.AtLeastOneAboveZero returns true for the
			// controller and OU counts. Otherwise the built table is dropped without being added
			// to doc.
			if (AssessmentData.AtLeastOneAboveZero(new List<int>() { summaryInformation.domainControllers, summaryInformation.organizationalUnits }))
			{
				OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, DomainCountTable);
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
			}


			// Users table: enabled and disabled totals, each followed by within-30-day and
			// older-than-30-day login rows.
			Table UsersCountTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
			Paragraph[] UserR0 = new Paragraph[2];

			
			// Same culture check as the domain header: en- cultures get the Active Directory
			// prefix on the Users title.
			if (System.Threading.Thread.CurrentThread.CurrentCulture.ToString().StartsWith("en-"))
			{
				UserR0[0] = OfficeWordAPIUtil.CreateParagraph(	"Active Directory " +
							IL8NHelper._getstring("Full Detail Report", "S17", "Users"),
							HorizontalAlignmentType.Left,
							true, false, false);

			}
			else
			{
				UserR0[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S17", "Users"), HorizontalAlignmentType.Left, true, false, false);
			}

			UserR0[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
			ReportModernUtil.CreateHeaderRowReportModernization(UserR0, mColumnWidths, "", UsersCountTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

			Paragraph[] UserR1 = new Paragraph[2];
			// The # prefix marks the enabled and disabled totals. The login-age rows at indent 2
			// sit beneath them.
			UserR1[0] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring("Full Detail Report", "S253", "Enabled"),
			HorizontalAlignmentType.Left, false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(UserR1[0], 1);
			UserR1[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.usersEnabled, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(UserR1, mColumnWidths, UsersCountTable);

			Paragraph[] UserR2 = new Paragraph[2];
			UserR2[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S254", "Last Login Within 30 Days"),
			HorizontalAlignmentType.Left, false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(UserR2[0], 2);
			UserR2[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.usersEnabledLoginWithinLast30Days, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(UserR2, mColumnWidths, UsersCountTable);


			Paragraph[] UserR3 = new Paragraph[2];
			// HIPAA reports show the stale-login count as a plain row. Other reports style the
			// value paragraph red and shade the row red through SetRowCellColor. That call needs
			// the Row returned by CreateRowReportModernization, so this branch keeps it.
			if (isHipaa)
			{
				UserR3[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"),
								HorizontalAlignmentType.Left, false, false, false);
				OfficeWordAPIUtil.ParagraphIndentation(UserR3[0], 2);
				UserR3[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.usersEnabledLoginOlderThanLast30Days, HorizontalAlignmentType.Right, false, false, false); 
				ReportModernUtil.CreateRowReportModernization(UserR3, mColumnWidths, UsersCountTable);
			}
			else
			{
				UserR3[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"),
								HorizontalAlignmentType.Left, false, false, false);
				OfficeWordAPIUtil.ParagraphIndentation(UserR3[0], 2);
				Paragraph UserR3_1Paragraph = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.usersEnabledLoginOlderThanLast30Days,
												HorizontalAlignmentType.Right,
												false, false, false,
												"red");
				UserR3[1] = UserR3_1Paragraph;
				Row UserR3_1Row = ReportModernUtil.CreateRowReportModernization(UserR3, mColumnWidths, UsersCountTable);
				// Passes cell index 1, the same position the value paragraph takes in the
				// two-element row array.
				OfficeWordAPIUtil.SetRowCellColor(UserR3_1Row, 1, "red");
			}


			// Disabled total, followed by its own within-30-day and older-than-30-day rows.
			Paragraph[] UserR4 = new Paragraph[2];
			UserR4[0] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring("Full Detail Report", "S256", "Disabled"),
			HorizontalAlignmentType.Left,
			false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(UserR4[0], 1);
			UserR4[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.usersDisabled, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(UserR4, mColumnWidths, UsersCountTable);

			Paragraph[] UserR5 = new Paragraph[2];
			UserR5[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S254", "Last Login Within 30 Days"),
			HorizontalAlignmentType.Left,
			false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(UserR5[0], 2);
			UserR5[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.usersDisabledLoginWithinLast30Days, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(UserR5, mColumnWidths, UsersCountTable);

			Paragraph[] UserR6 = new Paragraph[2];
			// Same HIPAA switch as the enabled stale row. Here the red text is built as a red Run
			// added to an empty right-aligned paragraph, instead of through CreateParagraph's
			// style argument, and the row is then shaded the same way.
			if (isHipaa)
			{
				UserR6[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"),
							HorizontalAlignmentType.Left,
							false, false, false);
				OfficeWordAPIUtil.ParagraphIndentation(UserR6[0], 2);
				UserR6[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.usersDisabledLoginOlderThanLast30Days, HorizontalAlignmentType.Right, false, false, false);
				ReportModernUtil.CreateRowReportModernization(UserR6, mColumnWidths, UsersCountTable);
			}
			else
			{
				UserR6[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"),
							HorizontalAlignmentType.Left,
							false, false, false);
				OfficeWordAPIUtil.ParagraphIndentation(UserR6[0], 2);
				Run UserR6_1Run = OfficeWordAPIUtil.CreateRunColor("" + summaryInformation.usersDisabledLoginOlderThanLast30Days, false, false, false, "red");
				Paragraph UserR6_1 = OfficeWordAPIUtil.CreateParagraph("", 
					HorizontalAlignmentType.Right, 
					false, false, false);
				// The run carries the count, since the paragraph itself was created with empty
				// text.
				UserR6_1.Add(UserR6_1Run);
				UserR6[1] = UserR6_1;
				Row UserR6_1Row = ReportModernUtil.CreateRowReportModernization(UserR6, mColumnWidths, UsersCountTable);
				OfficeWordAPIUtil.SetRowCellColor(UserR6_1Row, 1, "red");
			}
			
			OfficeWordAPIUtil.TableTextSize(UsersCountTable);
			// All six user counts go to AtLeastOneAboveZero together, so the decision covers every
			// row of the table, not just the two totals.
			if (AssessmentData.AtLeastOneAboveZero(new List<int>() 
			{ 
				summaryInformation.usersEnabled, 
				summaryInformation.usersEnabledLoginWithinLast30Days, 
				summaryInformation.usersEnabledLoginOlderThanLast30Days, 
				summaryInformation.usersDisabled, 
				summaryInformation.usersDisabledLoginWithinLast30Days, 
				summaryInformation.usersDisabledLoginOlderThanLast30Days
			}))
			{
				OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, UsersCountTable);
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
			}

			// Local accounts mirror the users table row for row: enabled and disabled totals,
			// within-30-day and older-than-30-day splits, and the same HIPAA color switch.
			Table LocalAccountCountTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

			Paragraph[] LocalRow0 = new Paragraph[2];
			// This title is looked up under the FullDetailExcelReport section, unlike the other
			// labels here, which use Full Detail Report.
			LocalRow0[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("FullDetailExcelReport", "S442", "Local Accounts"),
			HorizontalAlignmentType.Left, true, false, false);
			LocalRow0[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
			ReportModernUtil.CreateHeaderRowReportModernization(LocalRow0, mColumnWidths, "", LocalAccountCountTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

			Paragraph[] LocalRow1 = new Paragraph[2];
			LocalRow1[0] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring("Full Detail Report", "S253", "Enabled"),
			HorizontalAlignmentType.Left, false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(LocalRow1[0], 1);
			LocalRow1[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.localAccountsEnabled, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(LocalRow1, mColumnWidths, LocalAccountCountTable);

			Paragraph[] LocalRow2 = new Paragraph[2];
			LocalRow2[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S254", "Last Login Within 30 Days"),
			HorizontalAlignmentType.Left, false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(LocalRow2[0], 2);
			LocalRow2[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.localAccountsEnabledLoginWithinLast30Days, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(LocalRow2, mColumnWidths, LocalAccountCountTable);


			Paragraph[] LocalRow3 = new Paragraph[2];
			// On the non-HIPAA path, the value is colored through CreateParagraph's style argument
			// and the row is shaded through the returned Row.
			if (isHipaa)
			{
				LocalRow3[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"),
								HorizontalAlignmentType.Left, false, false, false);
				OfficeWordAPIUtil.ParagraphIndentation(LocalRow3[0], 2);
				LocalRow3[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.localAccountsEnabledLoginOlderThanLast30Days, HorizontalAlignmentType.Right, false, false, false);
				ReportModernUtil.CreateRowReportModernization(LocalRow3, mColumnWidths, LocalAccountCountTable);
			}
			else
			{
				LocalRow3[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"),
								HorizontalAlignmentType.Left, false, false, false);
				OfficeWordAPIUtil.ParagraphIndentation(LocalRow3[0], 2);
				Paragraph LocalRow3_1Paragraph = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.localAccountsEnabledLoginOlderThanLast30Days,
								HorizontalAlignmentType.Right, false, false, false, "red");
				LocalRow3[1] = LocalRow3_1Paragraph;
				Row LocalRow3_1Row = ReportModernUtil.CreateRowReportModernization(LocalRow3, mColumnWidths, LocalAccountCountTable);
				OfficeWordAPIUtil.SetRowCellColor(LocalRow3_1Row, 1, "red");
			}

			Paragraph[] LocalRow4 = new Paragraph[2];
			LocalRow4[0] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring("Full Detail Report", "S256", "Disabled"),
			HorizontalAlignmentType.Left, false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(LocalRow4[0], 1);
			LocalRow4[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.localAccountsDisabled, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(LocalRow4, mColumnWidths, LocalAccountCountTable);

			Paragraph[] LocalRow5 = new Paragraph[2];
			LocalRow5[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S254", "Last Login Within 30 Days"),
			HorizontalAlignmentType.Left, false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(LocalRow5[0], 2);
			LocalRow5[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.localAccountsDisabledLoginWithinLast30Days, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(LocalRow5, mColumnWidths, LocalAccountCountTable);

			Paragraph[] LocalRow6 = new Paragraph[2];
			// On the non-HIPAA path, the red count is a Run inside an empty paragraph, then the
			// row is shaded.
			if (isHipaa)
			{
				LocalRow6[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"),
				HorizontalAlignmentType.Left, false, false, false);
				OfficeWordAPIUtil.ParagraphIndentation(LocalRow6[0], 2);
				LocalRow6[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.localAccountsDisabledLoginOlderThanLast30Days, HorizontalAlignmentType.Right, false, false, false);
				ReportModernUtil.CreateRowReportModernization(LocalRow6, mColumnWidths, LocalAccountCountTable);
			}
			else
			{
				LocalRow6[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"),
				HorizontalAlignmentType.Left, false, false, false);
				OfficeWordAPIUtil.ParagraphIndentation(LocalRow6[0], 2);
				Run LocalRow6_1Run = OfficeWordAPIUtil.CreateRunColor("" + summaryInformation.localAccountsDisabledLoginOlderThanLast30Days,
				false, false, false, "red");
				Paragraph LocalRow6_1Paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false);
				LocalRow6_1Paragraph.Add(LocalRow6_1Run);
				LocalRow6[1] = LocalRow6_1Paragraph;
				Row LocalRow6_1Row = ReportModernUtil.CreateRowReportModernization(LocalRow6, mColumnWidths, LocalAccountCountTable);
				OfficeWordAPIUtil.SetRowCellColor(LocalRow6_1Row, 1, "red");
			}

			OfficeWordAPIUtil.TableTextSize(LocalAccountCountTable);
			// The gate covers all six local account counts listed here.
			if (AssessmentData.AtLeastOneAboveZero(new List<int>() 
			{ 
				summaryInformation.localAccountsEnabled, 
				summaryInformation.localAccountsEnabledLoginWithinLast30Days, 
				summaryInformation.localAccountsEnabledLoginOlderThanLast30Days, 
				summaryInformation.localAccountsDisabled, 
				summaryInformation.localAccountsDisabledLoginWithinLast30Days, 
				summaryInformation.localAccountsDisabledLoginOlderThanLast30Days
			}))
			{
				OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, LocalAccountCountTable);
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
			}


			Profiler.Trace("Local Accounts");


			// The security groups table has no count gate. It is always appended, even when both
			// counts are zero.
			Table GroupCountTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

			Paragraph[] GroupsCountRow0 = new Paragraph[2];
			
			// Same en- culture prefix rule as the domain and users headers.
			if (System.Threading.Thread.CurrentThread.CurrentCulture.ToString().StartsWith("en-"))
			{
				GroupsCountRow0[0] = OfficeWordAPIUtil.CreateParagraph(
					"Active Directory " +
					IL8NHelper._getstring("Full Detail Report", "S248", "Security Groups"),
					HorizontalAlignmentType.Left,
					true, false, false);

			} else
			{
				GroupsCountRow0[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S248", "Security Groups"), HorizontalAlignmentType.Left, true, false, false);
			}
			
			GroupsCountRow0[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
			ReportModernUtil.CreateHeaderRowReportModernization(GroupsCountRow0, mColumnWidths, "", GroupCountTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

			Paragraph[] GroupsCountRow1 = new Paragraph[2];
			// Groups with Users has no # prefix while Total Groups does. Both rows sit at indent
			// 1.
			GroupsCountRow1[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S258", "Groups with Users"),
			HorizontalAlignmentType.Left, false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(GroupsCountRow1[0], 1);
			GroupsCountRow1[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.groupsWithUsers, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(GroupsCountRow1, mColumnWidths, GroupCountTable);

			Paragraph[] GroupsCountRow2 = new Paragraph[2];
			GroupsCountRow2[0] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring("Full Detail Report", "S259", "Total Groups"),
			HorizontalAlignmentType.Left, false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(GroupsCountRow2[0], 1);
			GroupsCountRow2[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.groupsTotal, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(GroupsCountRow2, mColumnWidths, GroupCountTable);
			// Sizing is followed directly by the append, with no AtLeastOneAboveZero check.
			OfficeWordAPIUtil.TableTextSize(GroupCountTable);
			OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, GroupCountTable);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			// Computers are split into three categories, each with its own table: domain members
			// (the IsWorkgroupFalse counts), workgroup machines, and others. All three use the
			// same layout of a total plus within-30-day and older-than-30-day rows.
			Table AdComputersCountTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
			Paragraph[] AdCompRow0 = new Paragraph[2];
			
			// This header is a single localized string, so no culture prefix rule applies here.
			AdCompRow0[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S494", "Active Directory Computers"), HorizontalAlignmentType.Left, true, false, false);
			AdCompRow0[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
			ReportModernUtil.CreateHeaderRowReportModernization(AdCompRow0, mColumnWidths, "", AdComputersCountTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

			Paragraph[] AdCompRow1 = new Paragraph[2];
			AdCompRow1[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S260", "Total Computers"),
			HorizontalAlignmentType.Left,
			false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(AdCompRow1[0], 1);
			// The total row is at indent 1, and the two login-age rows below it are at indent 2.
			AdCompRow1[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.DomainComputersIsWorkgroupFalseTotal, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(AdCompRow1, mColumnWidths, AdComputersCountTable);

			Paragraph[] AdCompRow5 = new Paragraph[2];
			AdCompRow5[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S254", "Last Login Within 30 Days"),
			HorizontalAlignmentType.Left,
			false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(AdCompRow5[0], 2);
			AdCompRow5[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.DomainComputersIsWorkgroupFalseLoginWithinLast30Days, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(AdCompRow5, mColumnWidths, AdComputersCountTable);


			Paragraph[] AdCompRow6 = new Paragraph[2];
			// HIPAA prints the older-than-30-day count plainly. Otherwise a red Run in an empty
			// paragraph is used and the row is shaded red.
			if (isHipaa)
			{
				AdCompRow6[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"),
				HorizontalAlignmentType.Left, false, false, false);
				OfficeWordAPIUtil.ParagraphIndentation(AdCompRow6[0], 2);
				AdCompRow6[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.DomainComputersIsWorkgroupFalseLoginOlderThanLast30Days, HorizontalAlignmentType.Right, false, false, false);
				ReportModernUtil.CreateRowReportModernization(AdCompRow6, mColumnWidths, AdComputersCountTable);
			}
			else
			{
				AdCompRow6[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"),
				HorizontalAlignmentType.Left, false, false, false);
				OfficeWordAPIUtil.ParagraphIndentation(AdCompRow6[0], 2);

				Run AdCompRow6_1Run = OfficeWordAPIUtil.CreateRunColor("" + summaryInformation.DomainComputersIsWorkgroupFalseLoginOlderThanLast30Days,
				false, false, false, "red");
				Paragraph AdCompRow6_1Paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false);
				AdCompRow6_1Paragraph.Add(AdCompRow6_1Run);
				AdCompRow6[1] = AdCompRow6_1Paragraph;

				Row AdCompRow6_1Row = ReportModernUtil.CreateRowReportModernization(AdCompRow6, mColumnWidths, AdComputersCountTable);
				OfficeWordAPIUtil.SetRowCellColor(AdCompRow6_1Row, 1, "red");
			}
			OfficeWordAPIUtil.TableTextSize(AdComputersCountTable);
			// The gate covers the total and both login-age counts of domain-member computers.
			if (AssessmentData.AtLeastOneAboveZero(new List<int>()
			{
				summaryInformation.DomainComputersIsWorkgroupFalseTotal,
				summaryInformation.DomainComputersIsWorkgroupFalseLoginWithinLast30Days,
				summaryInformation.DomainComputersIsWorkgroupFalseLoginOlderThanLast30Days
			}))
			{
				OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, AdComputersCountTable);
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
			}
			Profiler.Trace("AD Computers");


			// The workgroup computer table has the same structure and HIPAA handling as the domain
			// computer table, fed from the Workgroup counts.
			Table WorkgroupComputersCountTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
			Paragraph[] WorkgroupCompRow0 = new Paragraph[2];

			WorkgroupCompRow0[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S613", "Workgroup Computers"), HorizontalAlignmentType.Left, true, false, false);
			WorkgroupCompRow0[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
			ReportModernUtil.CreateHeaderRowReportModernization(WorkgroupCompRow0, mColumnWidths, "", WorkgroupComputersCountTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

			Paragraph[] WorkgroupCompRow1 = new Paragraph[2];
			WorkgroupCompRow1[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S260", "Total Computers"),
			HorizontalAlignmentType.Left,
			false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(WorkgroupCompRow1[0], 1);
			WorkgroupCompRow1[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.WorkgroupComputersTotal, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(WorkgroupCompRow1, mColumnWidths, WorkgroupComputersCountTable);

			Paragraph[] WorkgroupCompRow5 = new Paragraph[2];
			WorkgroupCompRow5[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S254", "Last Login Within 30 Days"),
			HorizontalAlignmentType.Left,
			false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(WorkgroupCompRow5[0], 2);
			WorkgroupCompRow5[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.WorkgroupComputersLoginWithinLast30Days, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(WorkgroupCompRow5, mColumnWidths, WorkgroupComputersCountTable);

			Paragraph[] WorkgroupCompRow6 = new Paragraph[2];
			// Stale workgroup logins follow the same red-or-plain switch as the other
			// older-than-30-day rows.
			if (isHipaa)
			{
				WorkgroupCompRow6[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"),
				HorizontalAlignmentType.Left, false, false, false);
				OfficeWordAPIUtil.ParagraphIndentation(WorkgroupCompRow6[0], 2);
				WorkgroupCompRow6[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.WorkgroupComputersLoginOlderThanLast30Days, HorizontalAlignmentType.Right, false, false, false);
				ReportModernUtil.CreateRowReportModernization(WorkgroupCompRow6, mColumnWidths, WorkgroupComputersCountTable);
			}
			else
			{
				WorkgroupCompRow6[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"),
				HorizontalAlignmentType.Left, false, false, false);
				OfficeWordAPIUtil.ParagraphIndentation(WorkgroupCompRow6[0], 2);
				Run WorkgroupCompRow6_1Run = OfficeWordAPIUtil.CreateRunColor("" + summaryInformation.WorkgroupComputersLoginOlderThanLast30Days,
				false, false, false, "red");
				Paragraph WorkgroupCompRow6_1Paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false);
				WorkgroupCompRow6_1Paragraph.Add(WorkgroupCompRow6_1Run);
				WorkgroupCompRow6[1] = WorkgroupCompRow6_1Paragraph;

				Row WorkgroupCompRow6_1Row = ReportModernUtil.CreateRowReportModernization(WorkgroupCompRow6, mColumnWidths, WorkgroupComputersCountTable);
				OfficeWordAPIUtil.SetRowCellColor(WorkgroupCompRow6_1Row, 1, "red");
			}
			OfficeWordAPIUtil.TableTextSize(WorkgroupComputersCountTable);
			// Appended only when the helper accepts the three workgroup counts.
			if (AssessmentData.AtLeastOneAboveZero(new List<int>()
			{
				summaryInformation.WorkgroupComputersTotal,
				summaryInformation.WorkgroupComputersLoginWithinLast30Days,
				summaryInformation.WorkgroupComputersLoginOlderThanLast30Days
			}))
			{
				OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, WorkgroupComputersCountTable);
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
			}
			Profiler.Trace("Workgroup Computers");



			// The header text is returned by GetOtherComputersOrNoDomainString for the given
			// renameNoDomainToOther flag. The rows below are the same whichever title is used.
			Table OtherComputersCountTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

			Paragraph[] OtherComputersCountRow0 = new Paragraph[2];
			OtherComputersCountRow0[0] = OfficeWordAPIUtil.CreateParagraph(
				GetOtherComputersOrNoDomainString(renameNoDomainToOther), HorizontalAlignmentType.Left, true, false, false);
			OtherComputersCountRow0[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
			ReportModernUtil.CreateHeaderRowReportModernization(OtherComputersCountRow0, mColumnWidths, "", OtherComputersCountTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

			Paragraph[] OtherComputersCountRow1 = new Paragraph[2];
			OtherComputersCountRow1[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S260", "Total Computers"),
			HorizontalAlignmentType.Left,
			false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(OtherComputersCountRow1[0], 1);
			OtherComputersCountRow1[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.OtherComputersTotal, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(OtherComputersCountRow1, mColumnWidths, OtherComputersCountTable);

			Paragraph[] OtherComputersCountRow5 = new Paragraph[2];
			OtherComputersCountRow5[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S254", "Last Login Within 30 Days"),
			HorizontalAlignmentType.Left,
			false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(OtherComputersCountRow5[0], 2);
			OtherComputersCountRow5[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.OtherComputersLoginWithinLast30Days, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(OtherComputersCountRow5, mColumnWidths, OtherComputersCountTable);

			Paragraph[] OtherComputersCountRow6 = new Paragraph[2];
			// Same HIPAA switch for stale logins among the other computers.
			if (isHipaa)
			{
				OtherComputersCountRow6[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"),
				HorizontalAlignmentType.Left, false, false, false);
				OfficeWordAPIUtil.ParagraphIndentation(OtherComputersCountRow6[0], 2);
				OtherComputersCountRow6[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.OtherComputersLoginOlderThanLast30Days, HorizontalAlignmentType.Right, false, false, false);
				ReportModernUtil.CreateRowReportModernization(OtherComputersCountRow6, mColumnWidths, OtherComputersCountTable);
			}
			else
			{
				OtherComputersCountRow6[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"),
				HorizontalAlignmentType.Left, false, false, false);
				OfficeWordAPIUtil.ParagraphIndentation(OtherComputersCountRow6[0], 2);
				Run OtherComputersCountRow6_1Run = OfficeWordAPIUtil.CreateRunColor("" + summaryInformation.OtherComputersLoginOlderThanLast30Days,
				false, false, false, "red");
				Paragraph OtherComputersCountRow6_1Paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false);
				OtherComputersCountRow6_1Paragraph.Add(OtherComputersCountRow6_1Run);
				OtherComputersCountRow6[1] = OtherComputersCountRow6_1Paragraph;

				Row OtherComputersCountRow6_1Row = ReportModernUtil.CreateRowReportModernization(OtherComputersCountRow6, mColumnWidths, OtherComputersCountTable);
				OfficeWordAPIUtil.SetRowCellColor(OtherComputersCountRow6_1Row, 1, "red");
			}
			OfficeWordAPIUtil.TableTextSize(OtherComputersCountTable);
			// The gate uses the three other-computer counts.
			if (AssessmentData.AtLeastOneAboveZero(new List<int>()
			{
				summaryInformation.OtherComputersTotal,
				summaryInformation.OtherComputersLoginWithinLast30Days,
				summaryInformation.OtherComputersLoginOlderThanLast30Days
			}))
			{
				OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, OtherComputersCountTable);
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
			}

			// The by-OS tables each get one row per entry of a summary OS count map, at indent 1,
			// in enumeration order.
			Table AdCompByOsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

			Paragraph[] AdCompOsRow0 = new Paragraph[2];
			AdCompOsRow0[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S496", "Active Directory Computers by OS"), HorizontalAlignmentType.Left, true, false, false);
			AdCompOsRow0[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
			ReportModernUtil.CreateHeaderRowReportModernization(AdCompOsRow0, mColumnWidths, "", AdCompByOsTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

			foreach (KeyValuePair<string, int> kvp in summaryInformation.DomainComputersIsWorkgroupFalseOsCounts)
			{
				var osName = kvp.Key;
				// Blank or whitespace-only OS names are shown as the localized Other label. Keys
				// such as an empty string and a single space remain separate map entries, so each
				// becomes its own Other row with its own count.
				if (osName.Trim().Length == 0)
				{
					osName = IL8NHelper._getstring("Full Detail Report", "S261", "Other");
				}
				Paragraph[] AdCompOsRowDynamic = new Paragraph[2];
				AdCompOsRowDynamic[0] = OfficeWordAPIUtil.CreateParagraph(osName, HorizontalAlignmentType.Left, false, false, false);
				OfficeWordAPIUtil.ParagraphIndentation(AdCompOsRowDynamic[0], 1);
				AdCompOsRowDynamic[1] = OfficeWordAPIUtil.CreateParagraph("" + kvp.Value, HorizontalAlignmentType.Right, false, false, false);
				ReportModernUtil.CreateRowReportModernization(AdCompOsRowDynamic, mColumnWidths, AdCompByOsTable);
			}

			OfficeWordAPIUtil.TableTextSize(AdCompByOsTable);
			// Unlike the Azure OS tables, this gate looks at the counts themselves, passed as a
			// list, rather than only at whether the map has entries.
			if (AssessmentData.AtLeastOneAboveZero(summaryInformation.DomainComputersIsWorkgroupFalseOsCounts.Values.ToList()))
			{
				OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, AdCompByOsTable);
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
			}

			// Workgroup computers by OS uses the same row building and blank-name handling as the
			// domain-member breakdown.
			Table WorkgroupComputersByOsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

			Paragraph[] WorkgroupCompOsRow0 = new Paragraph[2];
			WorkgroupCompOsRow0[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S614", "Workgroup Computers by OS"), HorizontalAlignmentType.Left, true, false, false);
			WorkgroupCompOsRow0[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
			ReportModernUtil.CreateHeaderRowReportModernization(WorkgroupCompOsRow0, mColumnWidths, "", WorkgroupComputersByOsTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

			foreach (KeyValuePair<string, int> kvp in summaryInformation.WorkgroupComputersOsCounts)
			{
				var osName = kvp.Key;
				// Blank OS names again become Other.
				if (osName.Trim().Length == 0)
				{
					osName = IL8NHelper._getstring("Full Detail Report", "S261", "Other");
				}
				Paragraph[] WorkgroupCompOsRowDynamic = new Paragraph[2];
				WorkgroupCompOsRowDynamic[0] = OfficeWordAPIUtil.CreateParagraph(osName, HorizontalAlignmentType.Left, false, false, false);
				OfficeWordAPIUtil.ParagraphIndentation(WorkgroupCompOsRowDynamic[0], 1);
				WorkgroupCompOsRowDynamic[1] = OfficeWordAPIUtil.CreateParagraph("" + kvp.Value, HorizontalAlignmentType.Right, false, false, false);
				ReportModernUtil.CreateRowReportModernization(WorkgroupCompOsRowDynamic, mColumnWidths, WorkgroupComputersByOsTable);
			}

			OfficeWordAPIUtil.TableTextSize(WorkgroupComputersByOsTable);
			// Gated on the workgroup OS counts as a list.
			if (AssessmentData.AtLeastOneAboveZero(summaryInformation.WorkgroupComputersOsCounts.Values.ToList()))
			{
				OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, WorkgroupComputersByOsTable);
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
			}

			Table OtherComputersByOsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

			// The header comes from GetOtherOrNoDomainComputersByOsString, selected by
			// renameNoDomainToOther, matching the earlier other-computers header.
			Paragraph[] OtherComputersCompOsRow0 = new Paragraph[2];
			OtherComputersCompOsRow0[0] = OfficeWordAPIUtil.CreateParagraph(
				GetOtherOrNoDomainComputersByOsString(renameNoDomainToOther),
				HorizontalAlignmentType.Left, true, false, false);
			OtherComputersCompOsRow0[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
			ReportModernUtil.CreateHeaderRowReportModernization(OtherComputersCompOsRow0, mColumnWidths, "", OtherComputersByOsTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

			foreach (KeyValuePair<string, int> kvp in summaryInformation.OtherComputersOsCounts)
			{
				var osName = kvp.Key;
				if (osName.Trim().Length == 0)
				{
					// Blank OS names in the other-computers map also become Other.
					osName = IL8NHelper._getstring("Full Detail Report", "S261", "Other");
				}
				Paragraph[] OtherComputersCompOsRowDynamic = new Paragraph[2];
				OtherComputersCompOsRowDynamic[0] = OfficeWordAPIUtil.CreateParagraph(osName, HorizontalAlignmentType.Left, false, false, false);
				OfficeWordAPIUtil.ParagraphIndentation(OtherComputersCompOsRowDynamic[0], 1);
				OtherComputersCompOsRowDynamic[1] = OfficeWordAPIUtil.CreateParagraph("" + kvp.Value, HorizontalAlignmentType.Right, false, false, false);
				ReportModernUtil.CreateRowReportModernization(OtherComputersCompOsRowDynamic, mColumnWidths, OtherComputersByOsTable);
			}

			OfficeWordAPIUtil.TableTextSize(OtherComputersByOsTable);
			// Gated on the other-computer OS counts.
			if (AssessmentData.AtLeastOneAboveZero(summaryInformation.OtherComputersOsCounts.Values.ToList()))
			{
				OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, OtherComputersByOsTable);
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
			}





			// The miscellaneous table is always appended. Its fixed rows come from summary counts,
			// and risk rows are added after them unless removeTablesForCmmc is set.
			Table MiscCountTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
			Paragraph[] MiscRow0 = new Paragraph[2];
			MiscRow0[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S250", "Miscellaneous"), HorizontalAlignmentType.Left, true, false, false);
			MiscRow0[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
			ReportModernUtil.CreateHeaderRowReportModernization(MiscRow0, mColumnWidths, "", MiscCountTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);


			Paragraph[] MiscRow1 = new Paragraph[2];
			MiscRow1[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S262", "Non-A/D Systems"),
			HorizontalAlignmentType.Left,
			false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(MiscRow1[0], 1);
			// Each fixed row prints its raw count, so zeros are shown rather than hidden.
			MiscRow1[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.NewNonAdSystems, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(MiscRow1, mColumnWidths, MiscCountTable);

			Paragraph[] MiscRow2 = new Paragraph[2];
			MiscRow2[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S263", "MX Records"),
			HorizontalAlignmentType.Left, false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(MiscRow2[0], 1);
			MiscRow2[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.mxRecords, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(MiscRow2, mColumnWidths, MiscCountTable);

			Paragraph[] MiscRow3 = new Paragraph[2];
			MiscRow3[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S36", "MS SQL Servers"),
			HorizontalAlignmentType.Left, false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(MiscRow3[0], 1);
			MiscRow3[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.msSqlServers, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(MiscRow3, mColumnWidths, MiscCountTable);

			Paragraph[] MiscRow4 = new Paragraph[2];
			MiscRow4[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S38", "Web Servers"),
			HorizontalAlignmentType.Left,
			false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(MiscRow4[0], 1);
			MiscRow4[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.webServers, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(MiscRow4, mColumnWidths, MiscCountTable);

			Paragraph[] MiscRow5 = new Paragraph[2];
			MiscRow5[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S47", "Printers"),
			HorizontalAlignmentType.Left,
			false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(MiscRow5[0], 1);
			MiscRow5[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.printers, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(MiscRow5, mColumnWidths, MiscCountTable);

			Paragraph[] MiscRow6 = new Paragraph[2];
			MiscRow6[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S42", "Exchange Servers"),
			HorizontalAlignmentType.Left,
			false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(MiscRow6[0], 1);
			MiscRow6[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.exchangeServers, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(MiscRow6, mColumnWidths, MiscCountTable);

			Paragraph[] MiscRow8 = new Paragraph[2];
			MiscRow8[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S49", "Network Shares"),
			HorizontalAlignmentType.Left,
			false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(MiscRow8[0], 1);
			MiscRow8[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.networkShares, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(MiscRow8, mColumnWidths, MiscCountTable);




			// Installed Applications is the last fixed row. Every row after it depends on the
			// flags and the data.
			Paragraph[] MiscRowInstalledApps = new Paragraph[2];
			MiscRowInstalledApps[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S105", "Installed Applications"),
			HorizontalAlignmentType.Left,
			false, false, false);
			OfficeWordAPIUtil.ParagraphIndentation(MiscRowInstalledApps[0], 1);
			MiscRowInstalledApps[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.installedApps, HorizontalAlignmentType.Right, false, false, false);
			ReportModernUtil.CreateRowReportModernization(MiscRowInstalledApps, mColumnWidths, MiscCountTable);

			// When removeTablesForCmmc is true, the listening-port row and the external scan rows
			// are skipped entirely, but the table itself is still written.
			if (!removeTablesForCmmc)
			{
				// A listening-port count above zero gets a hand-built row so each cell can take
				// its own style. Zero or less uses the standard row helper with default
				// formatting. For example, 3 risks in a non-HIPAA report show the label and 3 in
				// red, while 0 shows a plain row reading 0.
				if (summaryInformation.listeningPortRisks > 0)
				{
					// The empty two-cell row is attached to the table first, with argument 1
					// passed to AddRowToTableReportModernization. Its cells are filled with
					// paragraphs afterwards.
					Row row1_1 = new Row();
					Cell cell1_1 = new Cell();
					Cell cell1_2 = new Cell();
					row1_1.Add(cell1_1);
					row1_1.Add(cell1_2);
					ReportModernUtil.AddRowToTableReportModernization(
						MiscCountTable, row1_1, 1, OfficeWordAPIUtil.ReportModernizationTableType);

					// HIPAA uses the tabletext style for both label and value, so nothing is
					// highlighted. Other reports use red for both cells.
					if (isHipaa)
					{
						cell1_1.Add(
							OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S266", "Potential Insecure Listening Ports"),
							HorizontalAlignmentType.Left,
							false, false, false, "tabletext"));
					}
					else
					{
						cell1_1.Add(
							OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S266", "Potential Insecure Listening Ports"),
							HorizontalAlignmentType.Left,
							false, false, false, "red"));
					}

					if (isHipaa)
					{
						cell1_2.Add(
							OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.listeningPortRisks,
							HorizontalAlignmentType.Right,
							false, false, false, "tabletext"));
					}
					else
					{
						cell1_2.Add(
							OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.listeningPortRisks,
							HorizontalAlignmentType.Right,
							false, false, false, "red"));
					}
					// CellIndentation gives the label cell the same level 1 indent that
					// ParagraphIndentation gives the standard rows.
					OfficeWordAPIUtil.CellIndentation(cell1_1, 1);
				}
				else
				{
					// Plain path: the label and count go through the usual helper, so the row
					// matches the fixed rows above.
					Paragraph[] MiscRow9 = new Paragraph[2];
					MiscRow9[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S266", "Potential Insecure Listening Ports"),
					HorizontalAlignmentType.Left,
					false, false, false);
					OfficeWordAPIUtil.ParagraphIndentation(MiscRow9[0], 1);
					MiscRow9[1] = OfficeWordAPIUtil.CreateParagraph("" + summaryInformation.listeningPortRisks, HorizontalAlignmentType.Right, false, false, false);
					ReportModernUtil.CreateRowReportModernization(MiscRow9, mColumnWidths, MiscCountTable);
				}
				// External scan rows appear only when a builder is supplied and HasScans returns
				// true. The high and medium totals are each read once, and no low-risk row is
				// written.
				if (openVasBuilder != null && openVasBuilder.HasScans())
				{
					int totalHighcount = openVasBuilder.GetTotalHighCount();
					int totalMediumCount = openVasBuilder.GetTotalMediumCount();
					// A high total above zero gets an emphasized hand-built row like the
					// listening-port one. Otherwise a plain row still shows the count, so a scan
					// with no high findings lists 0.
					if (totalHighcount > 0)
					{
						Row row1_1 = new Row();
						Cell cell1_1 = new Cell();
						Cell cell1_2 = new Cell();
						row1_1.Add(cell1_1);
						row1_1.Add(cell1_2);
						ReportModernUtil.AddRowToTableReportModernization(
							MiscCountTable, row1_1, 1, OfficeWordAPIUtil.ReportModernizationTableType);
						// The style switch is the same as for listening ports: tabletext under
						// HIPAA, red otherwise, applied to label and value separately.
						if (isHipaa)
						{
							cell1_1.Add(
						OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S269", "External Network Security (High Risk)"),
						HorizontalAlignmentType.Left,
						false, false, false, "tabletext"));
						}
						else
						{
							cell1_1.Add(
						OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S269", "External Network Security (High Risk)"),
						HorizontalAlignmentType.Left,
						false, false, false, "red"));
						}
						
						if (isHipaa)
						{
							cell1_2.Add(
						OfficeWordAPIUtil.CreateParagraph("" + totalHighcount,
						HorizontalAlignmentType.Right,
						false, false, false, "tabletext"));
						} else
						{
							cell1_2.Add(
						OfficeWordAPIUtil.CreateParagraph("" + totalHighcount,
						HorizontalAlignmentType.Right,
						false, false, false, "red"));
						}
						// Indents the label cell of the hand-built high-risk row to level 1.
						OfficeWordAPIUtil.CellIndentation(cell1_1, 1);
					}
					else
					{
						Paragraph[] MiscRow9 = new Paragraph[2];
						MiscRow9[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S269", "External Network Security (High Risk)"),
						HorizontalAlignmentType.Left,
						false, false, false);
						OfficeWordAPIUtil.ParagraphIndentation(MiscRow9[0], 1);
						MiscRow9[1] = OfficeWordAPIUtil.CreateParagraph("" + totalHighcount, HorizontalAlignmentType.Right, false, false, false);
						ReportModernUtil.CreateRowReportModernization(MiscRow9, mColumnWidths, MiscCountTable);
					}
					// The medium total follows the same emphasize-or-plain rule as the high total,
					// checked on its own. For example, high 0 and medium 4 gives a plain high row
					// followed by a red medium row outside HIPAA.
					if (totalMediumCount > 0)
					{
						Row row1_1 = new Row();
						Cell cell1_1 = new Cell();
						Cell cell1_2 = new Cell();
						row1_1.Add(cell1_1);
						row1_1.Add(cell1_2);
						ReportModernUtil.AddRowToTableReportModernization(
							MiscCountTable, row1_1, 1, OfficeWordAPIUtil.ReportModernizationTableType);
						if (isHipaa)
						{
							cell1_1.Add(
						OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S270", "External Network Security (Medium Risk)"),
						HorizontalAlignmentType.Left,
						false, false, false, "tabletext"));
						}else
						{
							cell1_1.Add(
						OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S270", "External Network Security (Medium Risk)"),
						HorizontalAlignmentType.Left,
						false, false, false, "red"));
						}
						if (isHipaa)
						{
							cell1_2.Add(
						OfficeWordAPIUtil.CreateParagraph("" + totalMediumCount,
						HorizontalAlignmentType.Right,
						false, false, false, "tabletext"));
						} else
						{
							cell1_2.Add(
						OfficeWordAPIUtil.CreateParagraph("" + totalMediumCount,
						HorizontalAlignmentType.Right,
						false, false, false, "red"));
						}
						// Indents the label cell of the hand-built medium-risk row to level 1.
						OfficeWordAPIUtil.CellIndentation(cell1_1, 1);
					}
					else
					{
						Paragraph[] MiscRow9 = new Paragraph[2];
						MiscRow9[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S270", "External Network Security (Medium Risk)"),
						HorizontalAlignmentType.Left,
						false, false, false);
						OfficeWordAPIUtil.ParagraphIndentation(MiscRow9[0], 1);
						MiscRow9[1] = OfficeWordAPIUtil.CreateParagraph("" + totalMediumCount, HorizontalAlignmentType.Right, false, false, false);
						ReportModernUtil.CreateRowReportModernization(MiscRow9, mColumnWidths, MiscCountTable);
					}
				}
			}

			// Final sizing and append run regardless of the flags above, so this table is always
			// written with its header and at least its eight fixed rows.
			OfficeWordAPIUtil.TableTextSize(MiscCountTable);
			OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, MiscCountTable);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			// Final trace label, recorded after the last table and its spacing paragraph have been
			// appended.
			Profiler.Trace("End");
		}
	}
}
