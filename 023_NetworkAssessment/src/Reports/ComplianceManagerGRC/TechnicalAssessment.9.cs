/*
 * Builds several Word report sections for a domain's technical assessment: computer listings split
 * into active and inactive, OS install aging tables for servers and workstations, a DNS A-record
 * table, and the SQL server section. Each table is built the same way: a styled grid with a header
 * row, then rows whose Cells are filled with paragraphs carrying a named font style, then the grid
 * is handed to AddTableMultiOrSingleCountingColumns with the PageChunkManager. The server and
 * workstation methods select computer ids, drop those failing Include(runDate), and pass the rest
 * to AddAgingTable. AddAgingTable reads the ages twice: first to get a mean and standard
 * deviation, then to highlight the rows. When data.onlySummary is set, row counts come from
 * GetMaxRows and a trailing paragraph reports how many rows were left out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using Utility.Profiling;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
	#region Technical Assessment
	public partial class TechnicalAssessment
	{


		/// <summary>
		/// Writes an "Active" or "Inactive" heading, then either a table of the given computers or
		/// a "none found" paragraph. forActiveComputers changes only the heading, the empty-list
		/// text and the styling of the Last Login column.
		/// </summary>
		public static void AddComputersTableForDomain(ref WordDocument assessmentDoc, AssessmentData data, List<Computer> computers, bool forActiveComputers, bool isHipaa, IReportStyle reportStyle, PageChunkManager pcm, bool sortByName = false)
		{
			if (forActiveComputers)
			{
				// start domain view
				OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S457", "Active Computers"), "Heading 3");

				OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
			}
			else
			{
				OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S458", "Inactive Computers"), "Heading 3");

				OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
			}


			// The heading is written even when the list is empty, so each call always leaves a
			// heading in the document.
			if (computers.Count > 0)
			{
				// 1. add table grid
				Table computerTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

				// 2. add widths of table columns
				int[] tableWidths = new[] { 15, 13, 11, 10, 14, 9, 16, 12 };
				// Header order must match both the eight widths above and the order in which cells
				// are added to each row below; a change to one needs the same change to the other
				// two.
				var headers = new Paragraph[] {
				              		OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S162", "Computer Name"),      HorizontalAlignmentType.Center),
				              		OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S163", "IP Address(es)"),    HorizontalAlignmentType.Center),
									OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S500", "Netmask"),   HorizontalAlignmentType.Center), 
									OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S501", "CIDR"),         HorizontalAlignmentType.Center),
									OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S164", "DNS Entry"),        HorizontalAlignmentType.Center),
									OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S175", "Enabled"),           HorizontalAlignmentType.Left),
									OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S165", "Operating System"),HorizontalAlignmentType.Center),
									OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S166", "Last Login"),       HorizontalAlignmentType.Center),
		                  		};
				ReportModernUtil.CreateHeaderRowReportModernization(headers, tableWidths, "", computerTable);

				int maxRow = ComplianceHelper.GetMaxRows(data.onlySummary, computers.Count);
				int rowCount = 0;

				// OrderByDescending on a bool puts computers with enabled access first, and keeps
				// the input order inside each group. With sortByName the caller's list is used
				// exactly as it was passed, and the ordered copy is discarded.
				var orderedComputers = computers.OrderByDescending(s => s.HasEnabledAccess).ToList();
				if (sortByName)
				{
					orderedComputers = computers;
				}

				// Both dictionaries are keyed by computer id and filled in one call. Ids missing
				// from them give empty Netmask and CIDR cells.
				data.GetNetMaskAndCIDRByComputerId(out var netMaskDictionary, out var cidrDictionary);

				foreach (var computer in orderedComputers)
				{
					if (rowCount > maxRow)
					{
						break;
					}

					// The variable names do not follow the columns: tc15 holds the enabled state
					// and cellOsInstallDate holds the last login. The Add order below is what
					// fixes each column's position.
					var cellArray = new Row();
					Cell tc11 = new Cell();
					Cell tcip = new Cell();
					Cell cellDNSEntry = new Cell();
					Cell cellOperatingSystem = new Cell();
					Cell tc15 = new Cell();
					Cell cellOsInstallDate = new Cell();
					Cell cellNetmask = new Cell();
					Cell cellCIDR = new Cell();

					cellArray.Add(tc11);
					cellArray.Add(tcip);
					cellArray.Add(cellNetmask);
					cellArray.Add(cellCIDR);
					cellArray.Add(cellDNSEntry);
					cellArray.Add(tc15);
					cellArray.Add(cellOperatingSystem);
					cellArray.Add(cellOsInstallDate);

					// The row is attached to the table before its cells are filled; the paragraphs
					// are added afterwards through the same Cell objects.
					ReportModernUtil.AddRowToTableReportModernization(
						computerTable,
						cellArray,
						1,
						OfficeWordAPIUtil.ReportModernizationTableType);
					// Disabled computers get the "disabled" style in every cell, except in HIPAA
					// reports, where all rows use normal table text.
					string fontColor;
					if (!computer.Enabled && !isHipaa)
					{
						fontColor = "disabled";
					}
					else
					{
						fontColor = "tabletext";
					}

					var lastLogin = reportStyle.GetDateFormattedWithTime(computer.BestLastLogin);
					// In the inactive table the last login is bold. Outside HIPAA, an inactive
					// computer that is still enabled is shown in red, while a disabled one keeps
					// the "disabled" style. For example, Enabled = true and isHipaa = false gives
					// bold red.
					if (!forActiveComputers)
					{
						if (isHipaa)
						{
							cellOsInstallDate.Add(OfficeWordAPIUtil.CreateParagraph(
								lastLogin,
								HorizontalAlignmentType.Center, true,
								false, false, fontColor));
						}
						else
						{
							string tempColor = "red";
							if (computer.Enabled)
							{
								cellOsInstallDate.Add(OfficeWordAPIUtil.CreateParagraph(
									lastLogin,
									HorizontalAlignmentType.Center, true,
									false, false, tempColor));
							}
							else
							{
								cellOsInstallDate.Add(OfficeWordAPIUtil.CreateParagraph(
									lastLogin,
									HorizontalAlignmentType.Center, true,
									false, false, fontColor));
							}
						}
					}
					else
					{
						cellOsInstallDate.Add(OfficeWordAPIUtil.CreateParagraph(
							lastLogin,
							HorizontalAlignmentType.Center, false,
							false, false, fontColor));
					}

					// NAME
					tc11.Add(OfficeWordAPIUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Center, false, false, false, fontColor));
					// IP
					tcip.Add(OfficeWordAPIUtil.CreateParagraph(computer.IpAddresses, HorizontalAlignmentType.Center, false, false, false, fontColor));
					// DNS
					cellDNSEntry.Add(OfficeWordAPIUtil.CreateParagraph(computer.DnsEntries, HorizontalAlignmentType.Center, false, false, false, fontColor));
					// CAPTION
					cellOperatingSystem.Add(OfficeWordAPIUtil.CreateParagraph(string.IsNullOrWhiteSpace(computer.Os.Caption) ? computer.osBestValue : computer.Os.Caption, HorizontalAlignmentType.Center, false, false, false, fontColor));
					
					// This column is driven by HasEnabledAccess, not by Enabled. Its "disabled"
					// text always uses the "disabled" style, even in HIPAA reports.
					if (computer.HasEnabledAccess)
					{
						tc15.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S472", "enabled"), HorizontalAlignmentType.Left, false, false, false, fontColor));
					}
					else
					{
						tc15.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S471", "disabled"), HorizontalAlignmentType.Left, false, false, false, "disabled"));
					}

					var netmask = netMaskDictionary.ContainsKey(computer.Id) ? netMaskDictionary[computer.Id] : "";
					var cidr = cidrDictionary.ContainsKey(computer.Id) ? cidrDictionary[computer.Id] : "";
					cellNetmask.Add(OfficeWordAPIUtil.CreateParagraph(netmask, HorizontalAlignmentType.Center, false, false, false, fontColor));
					cellCIDR.Add(OfficeWordAPIUtil.CreateParagraph(cidr, HorizontalAlignmentType.Center, false, false, false, fontColor));
				}

				OfficeWordAPIUtil.TableTextSize(computerTable);

				OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, computerTable);

				// remainder is the list size minus maxRow. For example, 30 computers with a maxRow
				// of 20 give "10 additional Computer" plus the suffix from HasS.
				if (data.onlySummary)
				{
					// Print the count of remaining results
					int remainder = computers.Count - maxRow;
					OfficeWordAPIUtil.AddParagraph(assessmentDoc, remainder + " " + IL8NHelper._getstring(category, "S167", "additional Computer") + ComplianceHelper.HasS(remainder) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."));
				}
			}
			else
			{
				// Both messages use the same key, S125, with different fallback texts.
				if (forActiveComputers)
				{
					OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S125", "No Active Computers were found."));
					OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
				}
				else
				{
					OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S125", "No Inactive Computers were found."));
					OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
				}
			}
		}

		/// <summary>
		/// Lists the domain's servers that have an OS install date, filters them by run date, and
		/// renders them through AddAgingTable.
		/// </summary>
		public static void AddServerAgingTable(ref WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, bool isHipaa, IReportStyle reportStyle, PageChunkManager pcm)
		{
			Profiler.Trace("Start");
			// A computer counts as a server when "server" appears in os, caption or
			// osVersionFromRegistry. Rows are ordered by install date, then by name ignoring case.
			// The domain id is concatenated into the filter text.
			var servers = data.GetComputers("domainId = " + domain.id + @" AND installDate != '' AND (os like '%server%' OR caption like '%server%' OR osVersionFromRegistry like '%server%') order by installDate, name COLLATE NOCASE");
			if (data.HasLinuxDataTables())
			{
				// When Linux tables exist, the result is replaced by a dictionary that also
				// contains the Linux servers.
				servers = Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.AddLinuxServersToDictionaryAlphabeticallyOrdered(servers, data, domain);
			}
			// Keys are collected first and removed in a second loop, because removing entries from
			// a Dictionary while enumerating it throws InvalidOperationException.
			List<string> keysToEliminate = new List<string>();

			foreach (var key in servers.Keys)
			{
				var computerId = servers[key];
				// Only the base part of each computer is loaded, which is enough for the Include
				// check against the run date.
				Computer tempComputer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
				if (!tempComputer.Include(data.runDate))
				{
					keysToEliminate.Add(key);
				}
			}

			foreach (var key in keysToEliminate)
			{
				servers.Remove(key);
			}

			// This early return skips the closing "End" profiler trace.
			if (servers.Count < 1)
			{
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S171", "No Servers with OS Install Date information were found."));
				return;
			}
			AddAgingTable(ref assessmentDoc, data, servers, data.runDate, IL8NHelper._getstring(category, "S34", "Servers"), isHipaa, reportStyle, pcm);
			Profiler.Trace("End");
		}

		/// <summary>
		/// Counterpart of AddServerAgingTable for non-server computers; unlike it, this method
		/// surrounds the table with empty paragraphs.
		/// </summary>
		public static void AddWorkstationAgingTable(ref WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, bool isHipaa, IReportStyle reportStyle, PageChunkManager pcm)
		{
			Profiler.Trace("Start");
			// Each OS field must either lack "server" or be NULL. The explicit "is null" checks
			// are needed because in SQL a NULL NOT LIKE comparison is not true, which would
			// otherwise drop computers with missing fields.
			var workstations = data.GetComputers("domainId = " + domain.id + @" AND installDate != '' AND ( (os not like '%server%' or os is null) AND (caption not like '%server%' or caption is null) AND (osVersionFromRegistry not like '%server%' or osVersionFromRegistry is null) ) order by installDate, name COLLATE NOCASE");
			if (data.HasLinuxDataTables())
			{
				// Linux computers are removed here, so they appear only in the server table.
				workstations = Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.RemoveLinuxComputersFromComputerDomainList(workstations, data, domain.id);
			}
			List<string> keysToEliminate = new List<string>();

			foreach (var key in workstations.Keys)
			{
				var computerId = workstations[key];
				Computer tempComputer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
				if (!tempComputer.Include(data.runDate))
				{
					keysToEliminate.Add(key);
				}
			}

			foreach (var key in keysToEliminate)
			{
				workstations.Remove(key);
			}

			if (workstations.Count < 1)
			{
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S172", "No Workstations with OS Install Date information were found."));
				return;
			}
			OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
			AddAgingTable(ref assessmentDoc, data, workstations, data.runDate, IL8NHelper._getstring(category, "S144", "Workstations"), isHipaa, reportStyle, pcm);
			OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
			Profiler.Trace("End");
		}

		/// <summary>
		/// Renders an aging table for a map of keys to computer ids. The first pass gathers ages in
		/// months to compute the mean and standard deviation; the second pass queries each computer
		/// again and writes its row, highlighting ages above the thresholds. Outside HIPAA, rows
		/// above mean + one deviation are red, and rows above mean + two deviations are bold red.
		/// </summary>
		public static void AddAgingTable(ref WordDocument assessmentDoc, AssessmentData data, Dictionary<string, int> computers, DateTime runDate, string osType, bool isHipaa, IReportStyle reportStyle, PageChunkManager pcm)
		{
			Profiler.Trace("Start");
			// 1. add table grid
			Table agingTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

			// 2. add widths of table columns
			int[] tableWidths = new[] { 25, 30, 30, 15 };
			var headers = new Paragraph[] {
				              		OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S146", "Computer"),      HorizontalAlignmentType.Center),
									OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S165", "Operating System"),HorizontalAlignmentType.Center),
									OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S168", "OS Install Date"),   HorizontalAlignmentType.Center),
									OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S169", "Age (months)"),        HorizontalAlignmentType.Left)
		                  		};

			ReportModernUtil.CreateHeaderRowReportModernization(headers, tableWidths, "", agingTable);

			// Holds every valid age for the standard deviation calculation.
			List<double> intergers = new List<double>();

			double ageInMonthsTotal = 0;
			double rows = 0;
			foreach (var kvp in computers)
			{
				DataTable computerTable = new DataTable();
				// Column 1 of this select is installDate, which is read by index below.
				data.db.GetDataTable(@"select name, installDate, os, osVersionFromRegistry, caption from computers where id = " + kvp.Value, ref computerTable);
				if (computerTable.Rows.Count < 1)
				{
					continue;
				}

				DataRow dr = computerTable.Rows[0];
				var installDate = SQLiteDatabase.GetStringFromDataRow(dr, 1);
				var ageInMonths = AssessmentData.GetOsInstallAgeInMonths(installDate, runDate);

				// Negative ages are left out of the statistics.
				if (ageInMonths < 0)
				{
					continue;
				}

				intergers.Add(Convert.ToDouble(ageInMonths));
				ageInMonthsTotal += ageInMonths;
				rows++;
			}

			// If no computer produced a valid age, the header-only grid is never added to the
			// document; a message is written instead.
			if (rows < 1)
			{
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S103", "No") + " " + osType + " " + IL8NHelper._getstring(category, "S149", "with OS Install Date information were found."));
				return;
			}

			// Example: ages 10, 20 and 30 give an average of 20. With a deviation of 8, rows above
			// 28 turn red and rows above 36 turn bold red. The two variable names do not match
			// their effect: both thresholds give red, and only the higher one adds bold.
			var std = Extend.StandardDeviation(intergers);
			var avg = ageInMonthsTotal / rows;

			var ageRed = avg + std;
			var ageYellow = avg + (std * 2);

			foreach (var kvp in computers)
			{
				DataTable computerTable = new DataTable();
				// "select *" is used so that the optional columns read below are available when
				// the table has them.
				data.db.GetDataTable(@"select * from computers where id = " + kvp.Value, ref computerTable);
				if (computerTable.Rows.Count < 1)
				{
					continue;
				}
				DataRow dr = computerTable.Rows[0];


				// Create a table row
				var cellArray = new Row();
				Cell tc1 = new Cell();
				Cell tc2 = new Cell();
				Cell tc3 = new Cell();
				Cell tc4 = new Cell();
				cellArray.Add(tc1);
				cellArray.Add(tc2);
				cellArray.Add(tc3);
				cellArray.Add(tc4);

				ReportModernUtil.AddRowToTableReportModernization(agingTable, cellArray, 1, OfficeWordAPIUtil.ReportModernizationTableType);

				var name = SQLiteDatabase.GetStringFromDataRow(dr, "name");
				var installDate = SQLiteDatabase.GetStringFromDataRow(dr, "installDate");
				var os = SQLiteDatabase.GetStringFromDataRow(dr, "os");
				var osVersionFromRegistry = SQLiteDatabase.GetStringFromDataRow(dr, "osVersionFromRegistry");
				var computerCaption = SQLiteDatabase.GetStringFromDataRow(dr, "caption");
				string osReleaseId = "";
				string DisplayVersion = "";
				// osReleaseId and displayVersion are read inside empty catches, so a database
				// without these columns leaves them as "" and the row is still rendered.
				try
				{
					osReleaseId = SQLiteDatabase.GetStringFromDataRow(dr, "osReleaseId");
				}
				catch (Exception)
				{
				}

				try
				{
					DisplayVersion = SQLiteDatabase.GetStringFromDataRow(dr, "displayVersion");
				}
				catch (Exception)
				{
				}

				var osBestValue = AssessmentData.GetBestComputerOs(os, osVersionFromRegistry, computerCaption, osReleaseId, DisplayVersion);
				var ageInMonths = AssessmentData.GetOsInstallAgeInMonths(installDate, runDate);

				if (ageInMonths == -1)
				{
					continue;
				}

				// The converted install date replaces the raw text only when conversion returned a
				// non-empty value.
				var installConverted = AssessmentData.ConvertInstallDate(installDate);
				if (installConverted != "") installDate = installConverted;

				string fontFormat = "tabletext";
				bool isBold = false;
				if (!isHipaa)
				{
					// Both checks run in turn, so an age above both thresholds ends as bold red.
					if (ageInMonths > ageRed)
					{
						fontFormat = "red";
						isBold = false;
					}
					if (ageInMonths > ageYellow)
					{
						fontFormat = "red";
						isBold = true;
					}
				}
				else
				{
					fontFormat = "tabletext";
					isBold = false;
				}


				tc1.Add(OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Center, isBold, false, false, fontFormat));
				tc2.Add(OfficeWordAPIUtil.CreateParagraph(osBestValue, HorizontalAlignmentType.Center, isBold, false, false, fontFormat));
				tc3.Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(installDate), HorizontalAlignmentType.Center, isBold, false, false, fontFormat));
				tc4.Add(OfficeWordAPIUtil.CreateParagraph(ageInMonths.ToString() ?? "", HorizontalAlignmentType.Left, isBold, false, false, fontFormat));
			}
			OfficeWordAPIUtil.TableTextSize(agingTable);

			OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, agingTable);
			Profiler.Trace("End");
		}

		/// <summary>
		/// Lists the domain's DNS A records sorted by IP address and marks in red every IP that
		/// appears more than once, except in HIPAA reports.
		/// </summary>
		public static void AddDnsTable(ref WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, bool isHipaa, PageChunkManager pcm, string sectionText)
		{
			Profiler.Trace("Start");

			List<DnsRecord> tempResult = data.GetDnsARecordsForDomain(domain.id);


			if (tempResult.Count < 1)
			{
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S101", "No DNS records were discovered."));
				return;
			}

			// HIPAA reports use a fixed English sentence that is not localized; other reports use
			// the caller's sectionText with its line breaks kept.
			if (isHipaa)
			{
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, "This section contains a listing of all IP addresses and hostnames from DNS.", HorizontalAlignmentType.Center, false, false, false);
			}
			else
			{
				OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, sectionText, HorizontalAlignmentType.Center, false, false, false);
			}

			// Sorting by IP puts duplicate addresses next to each other. The duplicate check below
			// compares only neighbouring records, so it depends on this sort.
			DnsRecordComparerByIp comparer = new DnsRecordComparerByIp();
			tempResult.Sort(comparer);
			OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
			Table dnsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

			// 2. add widths of table columns
			int[] tableWidths = new[] { 22, 78 };
			var headers = new Paragraph[] {
				              		OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S154", "IP Address"),      HorizontalAlignmentType.Center),
				              		OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S197", "Hostname"),    HorizontalAlignmentType.Center)
		                  		};
			ReportModernUtil.CreateHeaderRowReportModernization(headers, tableWidths, "", dnsTable);

			int maxRow = ComplianceHelper.GetMaxRows(data.onlySummary, tempResult.Count);
			string previousIP = "";

			// The loop indexes tempResult directly, so maxRow is expected not to exceed the record
			// count.
			for (int i = 0; i < maxRow; i++)
			{
				DnsRecord dnsRecord = tempResult[i];
				string nextIP = "";
				// For the last record, i + 1 is out of range; the empty catch leaves nextIP as "".
				try
				{
					nextIP = tempResult[i + 1].Ip;
				}
				catch { }
				// Create a table row
				var cellArray = new Row();
				Cell tc1 = new Cell();
				Cell tc2 = new Cell();
				cellArray.Add(tc1);
				cellArray.Add(tc2);
				
					ReportModernUtil.AddRowToTableReportModernization(dnsTable, cellArray, 1, OfficeWordAPIUtil.ReportModernizationTableType);
				

				// A record is red when its IP equals the previous or the next one. For sorted IPs
				// A, A, B, the first two rows are red and B is not. previousIP starts as "", so
				// the first row is compared only with the next one.
				if ((dnsRecord.Ip == previousIP || dnsRecord.Ip == nextIP) && !isHipaa)
				{
					tc1.Add(OfficeWordAPIUtil.CreateParagraph(dnsRecord.Ip, HorizontalAlignmentType.Center, false, false, false, "red"));
					tc2.Add(OfficeWordAPIUtil.CreateParagraph(dnsRecord.Hostname, HorizontalAlignmentType.Center, false, false, false, "red"));
				}
				else
				{
					tc1.Add(OfficeWordAPIUtil.CreateParagraph(dnsRecord.Ip, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
					tc2.Add(OfficeWordAPIUtil.CreateParagraph(dnsRecord.Hostname, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
				}


				previousIP = dnsRecord.Ip;
			}

			OfficeWordAPIUtil.TableTextSize(dnsTable);

			OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, dnsTable);

			// Same remainder message as the computers table, using the DNS record wording.
			if (data.onlySummary)
			{
				// Print the count of remaining results
				int remainder = tempResult.Count - maxRow;
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, remainder + " " + IL8NHelper._getstring(category, "S198", "additional DNS Record") + ComplianceHelper.HasS(remainder) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."));
			}
			Profiler.Trace("End");
		}

		/// <summary>
		/// Writes one SQL server table per domain in the sorted key order, then the "No Domain"
		/// group last, or a "none discovered" message if no table was written.
		/// </summary>
		public static void AddSqlServersSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
		{
			Profiler.Trace("Start");
			SortedDictionary<string, List<SqlServer>> result = data.GetSqlServers();

			bool isFirst = true;


			// SortedDictionary enumerates its keys in order, so domain tables appear sorted by
			// domain name. Keys are uppercased only for display.
			foreach (KeyValuePair<string, List<SqlServer>> kvp in result)
			{
				string key = kvp.Key;
				if (key == "No Domain")
				{
					continue;
				}
				List<SqlServer> sqlServers = kvp.Value;
				if (sqlServers.Count <= 0)
				{
					continue;
				}
				// isFirst is true only for the first table written, which lets AddSqlServersTable
				// treat that table differently from the ones after it.
				AddSqlServersTable(ref assessmentDoc, data, key.ToUpper(), sqlServers, isFirst, pcm);
				isFirst = false;
			}

			// Unlike the domain groups, the "No Domain" group is written without checking whether
			// its list is empty. Its title comes from the localized string, not from the raw key.
			if (result.ContainsKey("No Domain"))
			{
				AddSqlServersTable(ref assessmentDoc, data, IL8NHelper._getstring(category, "S342", "No Domain"), result["No Domain"], isFirst, pcm);
				isFirst = false;
			}

			// isFirst still being true means no table was written at all.
			if (isFirst)
			{
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S343", "No MS SQL servers were discovered."));
			}

			Profiler.Trace("End");
		}
	}
	#endregion Technical Assessment
}
