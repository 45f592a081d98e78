/*
 * Writes parts of a Word change report that compares a new assessment with an old one: a table of
 * contents made of hyperlinks to bookmarks, and the Active Directory Computers subsection of a
 * domain. The contents walk through the sections in body order and write numbered labels such as
 * "3 - " or "\t3.2 - ", so the bookmark names and numbers here must match those the body writes.
 * ActiveDirectoryComputers shows one such pair. It adds the bookmark dc + "ComputersinDomain",
 * which the contents link to as domain + "ComputersinDomain". Every section is gated by the custom
 * report template, and its title comes from the template or a localized default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using Utility.Profiling;

namespace NetworkAssessment.Reports.NetworkAssessmentReports {
	public partial class NetworkFullDetailChangeReport2 {
		/// <summary>
		/// Shared static logger for this class; ActiveDirectoryComputers uses it to trace its start
		/// and end.
		/// </summary>
		public static ProfilerLogger Profiler = ProfilerLogger.GetProfilerLogger(typeof(NetworkFullDetailChangeReport2));

		/// <summary>
		/// Writes the contents as one hyperlink per included section, in the order the body emits
		/// them. reportType 0 adds the inventory, DHCP, Internet, password, port and appendix
		/// entries, while any other value gives the shorter list. An entry is written only when the
		/// template includes the section and, for some sections, when the data has something to
		/// show.
		/// </summary>
		public static void TableOfContentsNonModernized(WordDocument doc, AssessmentData newData, VulnerabilityScan vulnData, AssessmentData oldData, OpenVasBuilder openVasBuilder, int reportType, OpenVasBuilder previousOpenVasBuilder, NetworkFullDetailChangeReportVariables2 networkFullDetailChangeReportVariables) {
			// Writes the contents heading in the "Heading 1" style, then one empty paragraph
			// before the first entry.
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			// Top-level section number used in each "n - " label. It starts at 1 and is
			// incremented after each entry, so excluded sections leave no gap, except in the
			// domain loop described below.
			int count = 1;
			// Discovery Tasks and Assessment Summary come first, numbered 1 and 2 when both are
			// included, or 1 alone if only one is.
			if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Discovery Tasks")) {
				string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Discovery Tasks", IL8NHelper._getstring(category, "S31", "Discovery Tasks"));
				OfficeWordAPIUtil.AddHyperlinkToBookmark("DiscoveryTasks", sectionText, count+ " - ", doc);
				count++;
			}
			if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Assessment Summary")) {
				string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Assessment Summary", IL8NHelper._getstring(category, "S32", "Assessment Summary"));
				OfficeWordAPIUtil.AddHyperlinkToBookmark("AssessmentSummary", sectionText, count+ " - ", doc);
				count++;
			}

			// Both domain lists are built with the same rename flag, so domain names from the new
			// and old scans can be matched against each other.
			List<SqlDomain> newDomains = newData.GetDomainsAddOtherWorkgroupIfNegativeComputers(GetRenameNoDomainToOther(reportType));
			List<SqlDomain> oldDomains = oldData.GetDomainsAddOtherWorkgroupIfNegativeComputers(GetRenameNoDomainToOther(reportType));

			if (newData != null && newDomains != null) {
				// Zero-based index of matched domains that forms every per-domain bookmark, such
				// as "Domain0" or "0Users". It advances only for domains found in both scans, so
				// the body must index domains the same way.
				int domain = 0;
				foreach (SqlDomain d in newDomains) {
					int subSectionCount = 1;
					List<SqlDomain> oldDomainsCopy = oldDomains;
					// Lookup of old domains by lower-cased name, rebuilt on every pass of the
					// outer loop. Dictionary.Add throws ArgumentException if two old domains have
					// names that differ only in case.
					Dictionary<string, SqlDomain> doms = new Dictionary<string, SqlDomain>();
					foreach (SqlDomain domainOldTmp in oldDomainsCopy) {
						doms.Add(domainOldTmp.Name.ToLower(), domainOldTmp);
					}
					// Domains missing from the old scan are skipped, and they use up neither a
					// section number nor a domain index. Example: new [A, B, C] and old [a, c]
					// give A "Domain0" at number n, skip B, and give C "Domain1" at number n+1.
					if (!doms.ContainsKey(d.Name.ToLower())) {
						continue;
					}
					// Domains and workgroups both link to "Domain" + index. A domain label is the
					// title followed by its name, while a workgroup label is built by the domain
					// object from the title and the rename flag.
					if (!d.IsWorkgroup) {
						if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Domain: ")) {
							string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Domain: ", IL8NHelper._getstring(category, "S6", "Domain") + ": ");
							OfficeWordAPIUtil.AddHyperlinkToBookmark("Domain" + domain, sectionText + d.name, count + " - ", doc);
						}
					}
					else {
						if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Workgroup: ")) {
							string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Workgroup: ", IL8NHelper._getstring(category, "S199", "Workgroup") + ": ");
							OfficeWordAPIUtil.AddHyperlinkToBookmark("Domain" + domain, d.GetWorkgroupColonDomainNameStringReplacedWithTranslatedOtherEndpoints(sectionText, GetRenameNoDomainToOther(reportType)), count + " - ", doc);
						}
					}
					// Domain-only subsections. subSectionCount is incremented only when an entry
					// is written, so subsection numbers stay contiguous. Example: with Domain
					// Controllers excluded, FSMO Roles becomes n.1 instead of n.2.
					if (!d.IsWorkgroup) {
						if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Domain Controllers")) {
							string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Domain Controllers", IL8NHelper._getstring(category, "S7", "Domain Controllers"));
							// The leading tab indents subsection entries under their domain,
							// giving labels such as "\t3.1 - ".
							OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "DomainControllers", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
							subSectionCount++;
						}
						if (reportType == 0) {
							if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "FSMO Roles")) {
								string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "FSMO Roles", IL8NHelper._getstring(category, "S8", "FSMO Roles"));
								OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "FSMORoles", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
								subSectionCount++;
							}
							if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Organizational Units")) {
								string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Organizational Units", IL8NHelper._getstring(category, "S9", "Organizational Units"));
								OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "OrganizationalUnits", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
								subSectionCount++;
							}
							if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Group Policy Objects")) {
								string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Group Policy Objects", IL8NHelper._getstring(category, "S10", "Group Policy Objects"));
								OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "GroupPolicyObjects", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
								subSectionCount++;
							}
						}
					}
					// Users is listed for both domains and workgroups, whatever the reportType.
					if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Users")) {
						string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Users", IL8NHelper._getstring(category, "S11", "Users"));
						OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "Users", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
						subSectionCount++;
					}
					// Security Groups appear only in the full report (type 0) and only for real
					// domains.
					if (reportType == 0) {
						if (!d.IsWorkgroup) {
							if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Security Groups")) {
								string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Security Groups", IL8NHelper._getstring(category, "S12", "Security Groups"));
								OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "SecurityGroups", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
								subSectionCount++;
							}
						}
					}
					// Active Directory Computers is listed for every report type, and its bookmark
					// is the one ActiveDirectoryComputers writes in the body. The default title
					// comes from NetworkLargeFullDetail2 rather than from a localized string.
					if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Active Directory Computers")) {
						string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Active Directory Computers", NetworkLargeFullDetail2.GetActiveDirectoryComputersString());
						OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "ComputersinDomain", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
						subSectionCount++;
					}
					// The remaining per-domain inventory sections are listed only when reportType
					// is 0.
					if (reportType == 0) {
						if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "MS SQL Servers")) {
							string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "MS SQL Servers", IL8NHelper._getstring(category, "S15", "MS SQL Servers"));
							OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "MSSQLServers", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
							subSectionCount++;
						}
						if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Web Servers")) {
							string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Web Servers", IL8NHelper._getstring(category, "S17", "Web Servers"));
							OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "WebServers", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
							subSectionCount++;
						}
						if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Time Servers")) {
							string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Time Servers", IL8NHelper._getstring(category, "S16", "Time Servers"));
							OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "TimeServers", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
							subSectionCount++;
						}
						if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Printers")) {
							string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Printers", IL8NHelper._getstring(category, "S18", "Printers"));
							OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "Printers", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
							subSectionCount++;
						}
						if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Exchange Servers")) {
							string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Exchange Servers", IL8NHelper._getstring(category, "S19", "Exchange Servers"));
							OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "ExchangeServers", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
							subSectionCount++;
						}
						// MacOS Database Servers needs both template inclusion and Mac data tables
						// in the new assessment; the old assessment is not checked.
						if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "MacOS Database Servers") && newData.HasMacDataTables()) {
							string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "MacOS Database Servers", IL8NHelper._getstring(category, "S514", "MacOS Database Servers"));
							OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "MacOSDatabaseServers", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
							subSectionCount++;
						}
						if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Network Shares")) {
							string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Network Shares", IL8NHelper._getstring(category, "S20", "Network Shares"));
							OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "NetworkShares", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
							subSectionCount++;
						}
						if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "NFS Shares")) {
							// NFS Shares is listed only when the new assessment has Linux data
							// tables.
							if (newData.HasLinuxDataTables()) {
								string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "NFS Shares", IL8NHelper._getstring(category, "S510", "NFS Shares"));
								OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "NFSShares", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
								subSectionCount++;
							}
						}
						if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "MacOS Shared Folders")) {
							// MacOS Shared Folders is listed only when the new assessment has Mac
							// data tables, and it links to the bookmark suffix "MacShares".
							if (newData.HasMacDataTables()) {
								string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "MacOS Shared Folders", IL8NHelper._getstring(category, "S515", "MacOS Shared Folders"));
								OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "MacShares", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
								subSectionCount++;
							}
						}
						if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Major Applications")) {
							string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Major Applications", IL8NHelper._getstring(category, "S21", "Major Applications"));
							OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "MajorApplications", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
							subSectionCount++;
						}
						// Domain DNS is skipped for workgroups even in the full report.
						if (!d.IsWorkgroup) {
							if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Domain DNS")) {
								string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Domain DNS", IL8NHelper._getstring(category, "S22", "Domain DNS"));
								OfficeWordAPIUtil.AddHyperlinkToBookmark(domain + "DomainDNS", sectionText, "\t" + count + "." + subSectionCount + " - ", doc);
								subSectionCount++;
							}
						}
					}
					// Both counters advance once per matched domain, even if the template excluded
					// every entry for it. In that case the domain's number is used up but no line
					// shows it.
					count++;
					domain++;
				}
			}
			if (reportType == 0) {
				if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Domain Service: DHCP")) {
					string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Domain Service: DHCP", IL8NHelper._getstring(category, "S14", "Domain Service: DHCP"));
					// count+++ " - " parses as (count++) + " - ", so the label uses the current
					// number and then increments it. Example: with count at 5, the label is "5 - "
					// and count becomes 6.
					OfficeWordAPIUtil.AddHyperlinkToBookmark("DomainServiceDHCP", sectionText, count+++ " - ", doc);
				}
				if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Internet Access")) {
					string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Internet Access", IL8NHelper._getstring(category, "S23", "Internet Access"));
					InternetAccess newIA = newData.GetInternetAccess();
					InternetAccess oldIA = oldData.GetInternetAccess();
					// The Internet Access link is written only when both the new and the old
					// assessment return Internet access data; otherwise no number is used.
					if (newIA != null && oldIA != null) {
						OfficeWordAPIUtil.AddHyperlinkToBookmark("InternetAccess",
							sectionText, count+++ " - ",
							doc);
					}
				}
			}
			if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Non A/D Devices")) {
				string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Non A/D Devices", IL8NHelper._getstring(category, "S24", "Non A/D Devices"));
				// The bookmark name "NonA/DDevices" includes the slash, so the body must add a
				// bookmark with exactly this string.
				OfficeWordAPIUtil.AddHyperlinkToBookmark("NonA/DDevices", sectionText, count+++ " - ", doc);
			}
			if (reportType == 0) {
				if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Internet Domain")) {
					string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Internet Domain", IL8NHelper._getstring(category, "S25", "Internet Domain"));
					OfficeWordAPIUtil.AddHyperlinkToBookmark("InternetDomain", sectionText, count+++ " - ", doc);
				}
				if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "System Password Strength Assessment")) {
					string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "System Password Strength Assessment", IL8NHelper._getstring(category, "S26", "System Password Strength Assessment"));
					// The password strength entry is listed only when the new assessment shows the
					// MBSA password check ran or has stored values.
					if (newData.WasMBSAPasswordsRun() || newData.MBSAPasswordsHasValues()) {
						OfficeWordAPIUtil.AddHyperlinkToBookmark("SystemPasswordStrengthAssessment", sectionText, count+++ " - ", doc);
					}
				}
			}
			if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Patch Summary")) {
				// linuxPatches becomes true only when the new assessment has Linux tables and the
				// count written into patchCount for linuxPkgsPatches is above zero.
				bool linuxPatches = false;
				if (newData.HasLinuxDataTables()) {
					int patchCount = 0;
					newData.db.GetCountFromTable("linuxPkgsPatches", "", ref patchCount);
					linuxPatches = patchCount > 0;
				}
				string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Patch Summary", IL8NHelper._getstring(category, "S27", "Patch Summary"));
				// Patch Summary is listed if Windows update data exists (run flag or stored
				// values) or if Linux patches were counted.
				if (newData.WasMBSAUpdatesRun() || newData.MbsaWindowsUpdateListHasValues() || linuxPatches) {
					OfficeWordAPIUtil.AddHyperlinkToBookmark("PatchSummary", sectionText, count+++ " - ", doc);
				}
			}
			if (reportType == 0) {
				if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Listening Ports")) {
					string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Listening Ports", IL8NHelper._getstring(category, "S28", "Listening Ports"));
					OfficeWordAPIUtil.AddHyperlinkToBookmark("ListeningPorts", sectionText, count+++ " - ", doc);
				}
			}
			if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "External Security Vulnerabilities")) {
				string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "External Security Vulnerabilities", IL8NHelper._getstring(category, "S29", "External Security Vulnerabilities"));
				// The two scan sources are checked on their own. When host-list data and OpenVAS
				// scans both exist, two entries with the same bookmark and consecutive numbers are
				// written.
				if (vulnData != null && vulnData.HostList.Count > 0) {
					OfficeWordAPIUtil.AddHyperlinkToBookmark("ExternalSecurityVulnerabilities", sectionText, count+++ " - ", doc);
				}
				if (openVasBuilder != null && openVasBuilder.HasScans()) {
					OfficeWordAPIUtil.AddHyperlinkToBookmark("ExternalSecurityVulnerabilities", sectionText, count+++ " - ", doc);
				}
			}
			if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Local Accounts")) {
				// The default title for Local Accounts is looked up under the
				// "FullDetailExcelReport" string category instead of this report's category.
				string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Local Accounts", IL8NHelper._getstring("FullDetailExcelReport", "S442", "Local Accounts"));
				OfficeWordAPIUtil.AddHyperlinkToBookmark("LocalAccounts", sectionText, count+++ " - ", doc);
			}
			if (reportType == 0) {
				if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Appendix I: Detailed Computer Analysis")) {
					string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Appendix I: Detailed Computer Analysis", IL8NHelper._getstring(category, "S30", "Appendix I: Detailed Computer Analysis"));
					OfficeWordAPIUtil.AddHyperlinkToBookmark("AppendixIDetailedComputerAnalysis", sectionText, count+++ " - ", doc);
				}
			}
		}

		/// <summary>
		/// Writes the Active Directory Computers subsection of one domain as a "Heading 2" labelled
		/// "count.subSectionCount - title", followed by a bookmark, optional template text, and a
		/// table from AddComputersTable that compares domain with oldDomain. count and dc are only
		/// read. subSectionCount advances only when the section is included, which keeps body
		/// numbering in step with the contents.
		/// </summary>
		public static void ActiveDirectoryComputers(ref WordDocument doc, AssessmentData newData, AssessmentData oldData, SqlDomain domain, SqlDomain oldDomain, ref int count, ref int subSectionCount, ref int dc, IReportStyle reportStyle, NetworkFullDetailChangeReportVariables2 networkFullDetailChangeReportVariables, PageChunkManager pcm) {
			// Profiler traces bracket the method whether or not the section is included.
			Profiler.Trace("Start");
			if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Active Directory Computers")) {
				string sectionTitle = "";
				string sectionText = "";
				// Fills the title and body text from the template, using the Active Directory
				// Computers default title and an empty default text.
				CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Active Directory Computers", NetworkLargeFullDetail2.GetActiveDirectoryComputersString(), "");
				OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + subSectionCount + " - " + sectionTitle, "Heading 2");
				// The bookmark goes right after the heading, and dc must equal the domain index
				// the contents used so that the hyperlink "dc" + "ComputersinDomain" resolves.
				OfficeWordAPIUtil.AddBookmark(dc + "ComputersinDomain", doc, null, null);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				// Template text, if any, sits between the heading and the table.
				OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);
				// doc and the page chunk manager are passed on so that the table is written into
				// the same document flow.
				AddComputersTable(ref doc, domain, newData, oldDomain, oldData, reportStyle, pcm);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
				// Incremented inside the include check, so an excluded section uses no subsection
				// number, matching the contents.
				subSectionCount++;
			}
			Profiler.Trace("End");
		}
	}
}
