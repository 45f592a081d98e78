/*
 * Builds Word report sections from assessment data: an OS install aging table, a DNS A-record
 * table, and per-domain tables of SQL servers, web servers and Exchange servers. Each table method
 * creates a basic table, adds a header row, fills data rows, sets text size and hands the table to
 * AddTableMultiOrSingleCountingColumns together with the PageChunkManager. The section methods
 * walk a dictionary keyed by domain name, hold back the "No Domain" entry until the named domains
 * are done, and track with a flag whether any table was written, so that a "none discovered"
 * paragraph is added otherwise. When data.onlySummary is set, the DNS, SQL and web tables cap
 * their rows with ComplianceHelper.GetMaxRows and end with a paragraph giving the number of rows
 * left out.
 */
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Utility;
using Utility.Profiling;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail
    {
		/// <summary>
		/// Works in two passes over the same computer ids. The first pass gathers install ages to
		/// compute the mean and standard deviation. The second pass writes one row per computer and
		/// colours it by how far its age lies above the mean. Example: with a mean of 20 months and
		/// a deviation of 8, the thresholds are 28 and 36, so a 30-month computer is red and a
		/// 40-month one is red and bold. When isHipaa is true, no row is highlighted.
		/// </summary>
		public static void AddAgingTable(ref Independentsoft.Office.Word.WordDocument assessmentDoc,
				SQLite.Data.AssessmentData data, Dictionary<string,int> computers, DateTime runDate, string osType, 
				bool isHipaa, style.IReportStyle reportStyle, 
				global::NetworkAssessment.Util.PageChunkManager pcm)
        {
            Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
            // The four widths add up to 100 and line up one to one with the four header paragraphs
            // below.
            int[] widths = new int[4] { 25, 30, 30, 15 };

			var paragraphs = new Independentsoft.Office.Word.Paragraph[4]
			{
				OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", 
					"S146", "Computer"), HorizontalAlignmentType.Center, true, false, false),
				OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", 
					"S165", "Operating System"), HorizontalAlignmentType.Center, true, false, false),
				OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", 
					"S168", "OS Install Date"), HorizontalAlignmentType.Center, true, false, false),
				OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", 
					"S169", "Age (months)"), HorizontalAlignmentType.Left, true, false, false)
				};

			OfficeWordAPIUtil.CreateHeaderRow(paragraphs, widths, "", table);

			// The ages list feeds the standard deviation, while sum and numAges give the mean.
			// numAges is a double, so sum / numAges is floating-point division.
			List<double> ages = new List<double>();
			double sum = 0; //used to calculate average
			double numAges = 0; //counter for number of entries

			foreach (KeyValuePair<string, int> computer in computers)
			{
                System.Data.DataTable table2 = new System.Data.DataTable();
				// Only the columns needed for the age are selected. The id is an int taken from
				// the dictionary value and turned into text.
				data.db.GetDataTable("select name, installDate, os, osVersionFromRegistry, caption from computers where id = " + computer.Value.ToString(), ref table2);
				if (table2.Rows.Count < 1)
					continue; //should never happen...
				DataRow row = table2.Rows[0];
				// Index 1 is installDate because of the column order in the select above. Changing
				// that select changes which column this reads.
				string osInstallDate = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, 1);
				int osInstallAgeMonths = SQLite.Data.AssessmentData.GetOsInstallAgeInMonths(osInstallDate, runDate);
				// Computers whose age comes back negative are left out of the statistics and out
				// of numAges.
				if (osInstallAgeMonths < 0)
					continue;
				ages.Add(Convert.ToDouble(osInstallAgeMonths));
				sum += osInstallAgeMonths;
				++numAges;
			}

			// No usable ages means no mean or deviation can be computed. In that case a message
			// naming osType replaces the table, and the method returns before any table is added.
			if (numAges < 1)
			{
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", 
					"S103", "No") 
					+ " " + osType + " " + IL8NHelper._getstring("Full Detail Report", 
					"S149", "with OS Install Date information were found."), HorizontalAlignmentType.Center, false, true);
				return;
			}
			// StandardDeviation is an extension method on the list of ages. The two thresholds are
			// the mean plus one and plus two deviations.
			double stdev = ages.StandardDeviation();
			double avg = sum / numAges;
			double stdev1 = avg + stdev;
			double stdev2 = avg + (stdev * 2.0);

			foreach (KeyValuePair<string, int> computer in computers)
			{
                System.Data.DataTable table3 = new System.Data.DataTable();
                // Selects all columns so that the optional osReleaseId and displayVersion columns
                // can be read by name further down.
                data.db.GetDataTable("select * from computers where id = " + computer.Value.ToString(), ref table3);
				if (table3.Rows.Count < 1)
					continue; //should never happen...
				DataRow row = table3.Rows[0];

				Row rowt = new Row();
				Cell cell1 = new Cell();
				Cell cell2 = new Cell();
				Cell cell3 = new Cell();
				Cell cell4 = new Cell();
				rowt.Add(cell1);
				rowt.Add(cell2);
				rowt.Add(cell3);
				rowt.Add(cell4);
				// The row is attached to the table here, and its four cells are filled later
				// through the cell variables.
				OfficeWordAPIUtil.AddRowToTable(table, rowt, 1);

				string rName = SQLiteDatabase.GetStringFromDataRow(row, "name");
				string rInstallDate = SQLiteDatabase.GetStringFromDataRow(row, "installDate");
				string rOS = SQLiteDatabase.GetStringFromDataRow(row, "os");
				string rOsVersionRegistry = SQLiteDatabase.GetStringFromDataRow(row, "osVersionFromRegistry");
				string rCaption = SQLiteDatabase.GetStringFromDataRow(row, "caption");
				string osReleaseId = "";
				// If reading osReleaseId throws, the catch keeps the empty string.
				// GetBestComputerOs then gets "" for that value.
				try
				{
					osReleaseId = SQLiteDatabase.GetStringFromDataRow(row, "osReleaseId");
				}
				catch (Exception)
				{

				}
				string displayVersion = "";
				// Same handling as osReleaseId: if the read fails, displayVersion stays empty.
				try
				{
					displayVersion = SQLiteDatabase.GetStringFromDataRow(row, "displayVersion");
				}
				catch (Exception)
				{

				}
				// Picks the OS name shown in the table from the raw os, registry version, caption,
				// release id and display version values.
				string rowOsName = SQLite.Data.AssessmentData.GetBestComputerOs(rOS, rOsVersionRegistry, rCaption, osReleaseId, displayVersion);

				int osInstallAgeInMonths = SQLite.Data.AssessmentData.GetOsInstallAgeInMonths(rInstallDate, runDate);
				// A result of -1 skips the computer here, and the first pass also left such
				// computers out of the mean.
				if (osInstallAgeInMonths == -1)
					continue;
				string formattedInstallDate = SQLite.Data.AssessmentData.ConvertInstallDate(rInstallDate);
				// An empty result from ConvertInstallDate keeps the raw database string as the
				// date.
				if (formattedInstallDate != "")
					rInstallDate = formattedInstallDate;
				string textColor = "tabletext";
				bool isBold = false;
				if (!isHipaa)
				{
					// The two-deviation check runs second, so it overrides the one-deviation
					// result and adds bold. Ages at or below the mean plus one deviation keep the
					// default "tabletext" style.
					if (osInstallAgeInMonths > stdev1)
					{
						textColor = "red";
						isBold = false;
					}
					if (osInstallAgeInMonths > stdev2)
					{
						textColor = "red";
						isBold = true;
					}
				}
				else
				{
					textColor = "tabletext";
					isBold = false;
				}

				cell1.Add(OfficeWordAPIUtil.CreateParagraph(rName, HorizontalAlignmentType.Center, isBold, false, false, textColor));
				cell2.Add(OfficeWordAPIUtil.CreateParagraph(rowOsName, HorizontalAlignmentType.Center, isBold, false, false, textColor));
				// The install date is formatted and converted to the report's time zone by the
				// report style, not by this method.
				cell3.Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(rInstallDate), 
					HorizontalAlignmentType.Center, isBold, false, false, textColor));
				
				
				cell4.Add(OfficeWordAPIUtil.CreateParagraph(osInstallAgeInMonths.ToString() ?? "", HorizontalAlignmentType.Left, isBold, false, false, textColor));
			}

			// Text size is applied only after all rows exist, so it reaches every cell, header
			// included.
			OfficeWordAPIUtil.TableTextSize(table);
			OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
			Profiler.Trace("End");
		}
        /// <summary>
        /// Lists the domain's DNS A records sorted by IP. Outside HIPAA mode, each record whose IP
        /// equals the IP of its neighbour above or below is shown in red. Example: sorted IPs A, A,
        /// B make the first two rows red and the third plain.
        /// </summary>
        public static void AddDnsTable(ref Independentsoft.Office.Word.WordDocument assessmentDoc, SQLite.Data.AssessmentData data, SqlDomain domain, bool isHipaa, global::NetworkAssessment.Util.PageChunkManager pcm, string sectionText)
        {
            List<DnsRecord> dnsRecords = data.GetDnsARecordsForDomain(domain.id);
            // With no records, only a message is written and no table is built.
            if (dnsRecords.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring("Full Detail Report", 
					"S101", "No DNS records were discovered."), HorizontalAlignmentType.Center, false, true);
                return;
            }

			// HIPAA mode writes a fixed English sentence. Otherwise the caller's sectionText is
			// written with its newlines kept.
			if(isHipaa)
			{
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, "This section contains a listing of " +
					"all IP addresses and hostnames from DNS.", HorizontalAlignmentType.Center, false, false);
			}
			else
			{
				OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, sectionText, HorizontalAlignmentType.Center, false, false);
            }

            DnsRecordComparerByIp dnsRecordSorterByIp = new DnsRecordComparerByIp();
			// Sorting places records with equal IPs next to each other. The duplicate check below
			// only compares neighbours, so it relies on this order.
			dnsRecords.Sort(dnsRecordSorterByIp);

			OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

			Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
			int[] widths = new int[] { 22, 78 };
			Independentsoft.Office.Word.Paragraph[] paragraphs = new Independentsoft.Office.Word.Paragraph[2]
			{
				OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", 
					"S154", "IP Address"), HorizontalAlignmentType.Center, true, false, false),
				OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", 
					"S197", "Hostname"), HorizontalAlignmentType.Center, true, false, false)
			};
			OfficeWordAPIUtil.CreateHeaderRow(paragraphs, widths, "", table);

            // maxCount is the number of rows to write, and the loop indexes dnsRecords up to it.
            // It therefore must not exceed dnsRecords.Count.
            int maxCount = ComplianceHelper.GetMaxRows(data.onlySummary, dnsRecords.Count);
			//write the table from the data struct now
			string previousIp = "";
			for (int j = 0; j < maxCount; ++j)
			{
				DnsRecord dnsRecord = dnsRecords[j];
				string nextIp = "";
				// On the last record, j + 1 is past the end of the list. The exception is
				// swallowed and nextIp stays "", so the last record is compared only with the one
				// before it. When rows are capped, the look-ahead can still read a record that is
				// not printed.
				try
				{
					nextIp = dnsRecords[j + 1].Ip;
				}
				catch
				{
				}
				Independentsoft.Office.Word.Tables.Row rowt = new Independentsoft.Office.Word.Tables.Row();
				Independentsoft.Office.Word.Tables.Cell cell1 = new Independentsoft.Office.Word.Tables.Cell();
				Independentsoft.Office.Word.Tables.Cell cell2 = new Independentsoft.Office.Word.Tables.Cell();
				rowt.Add(cell1);
				rowt.Add(cell2);
				OfficeWordAPIUtil.AddRowToTable(table, rowt, 1);

				if ((dnsRecord.Ip == previousIp || dnsRecord.Ip == nextIp) && !isHipaa)
				{
					cell1.Add(OfficeWordAPIUtil.CreateParagraph(dnsRecord.Ip,HorizontalAlignmentType.Center, false, false, false, "red"));
					cell2.Add(OfficeWordAPIUtil.CreateParagraph(dnsRecord.Hostname, HorizontalAlignmentType.Center, false, false, false, "red"));
				}
				else
				{
					cell1.Add(OfficeWordAPIUtil.CreateParagraph(dnsRecord.Ip, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
					cell2.Add(OfficeWordAPIUtil.CreateParagraph(dnsRecord.Hostname, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
				}
				// previousIp is updated after each row, so the next record compares against the IP
				// just written.
				previousIp = dnsRecord.Ip;
			}

			OfficeWordAPIUtil.TableTextSize(table);
			OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
			// In summary mode, a trailer states how many records were not shown. HasS adds the
			// plural suffix according to that count.
			if (data.onlySummary)
			{
				int dnsMore = dnsRecords.Count - maxCount;
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, dnsMore.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S198", "additional DNS Record") + ComplianceHelper.HasS(dnsMore, Survey.Model.Survey.InFormModule.NA)
					+ " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), 
					HorizontalAlignmentType.Center, false, true);
			}
			Profiler.Trace("End");
        }
		/// <summary>
		/// Writes one SQL server table per domain in dictionary order, then the "No Domain" group
		/// last, under the name chosen from networkLargeFullDetail2Variables. first is true only
		/// until a table has been written. Each table call receives it to decide whether a spacer
		/// goes before the heading. If it is still true after both steps, the "not discovered"
		/// message is written instead.
		/// </summary>
		public static void AddSqlServersSection(ref Independentsoft.Office.Word.WordDocument assessmentDoc, SQLite.Data.AssessmentData data, 
			global::NetworkAssessment.Util.PageChunkManager pcm, NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
		{
			var domainSqlServers = data.GetSqlServers();
			bool first = true;
			foreach (var domain in domainSqlServers)
			{
				// Domain tables are skipped when their list is empty, but the "No Domain" entry is
				// written whenever its key exists.
				if (domain.Key == "No Domain") //handle this later
					continue;
				var sqlServers = domain.Value;
				if (sqlServers.Count < 1)
					continue;
				AddSqlServersTable(ref assessmentDoc, data, domain.Key.ToUpper(), sqlServers, first, pcm);
				first = false;
			}
			if (domainSqlServers.ContainsKey("No Domain"))
			{
				AddSqlServersTable(ref assessmentDoc, data, NetworkLargeFullDetail2.GetOtherOrNoDomainString(NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), domainSqlServers["No Domain"], first, pcm);
				first = false;
			}
			if (first) //nothing found
			{
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, 
					IL8NHelper._getstring("Full Detail Report", "S343", 
					"No MS SQL servers were discovered."), HorizontalAlignmentType.Center, false, true);
			}
			Profiler.Trace("End");
		}
		/// <summary>
		/// Adds a spacer paragraph unless this is the first table, then the domain heading as
		/// "Heading 3", then the five-column server table. In summary mode, a count of omitted
		/// servers follows the table.
		/// </summary>
		public static void AddSqlServersTable(ref Independentsoft.Office.Word.WordDocument assessmentDoc, SQLite.Data.AssessmentData data, 
			string domainName, List<SqlServer> servers, bool firstTable, global::NetworkAssessment.Util.PageChunkManager pcm)
		{
			if(!firstTable)
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, "", HorizontalAlignmentType.Center, false, true);
			OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 3");
			OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
			Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
			int[] widths = new int[] { 20, 20, 20, 20, 20 };
			Independentsoft.Office.Word.Paragraph[] paragraphs = new Independentsoft.Office.Word.Paragraph[]
			{
				OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", 
					"S344", "MS SQL Server Name"), HorizontalAlignmentType.Center, true, false, false),
				OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", 
					"S345", "Instance"), HorizontalAlignmentType.Center, true, false, false),
				OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", 
					"S346", "Version"), HorizontalAlignmentType.Left, true, false, false),
				OfficeWordAPIUtil.CreateParagraph("# " + IL8N.IL8NHelper._getstring("Full Detail Report", 
					"S347", "of Databases"), HorizontalAlignmentType.Left, true, false, false),
				OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", 
					"S348", "Active SQL Agent Jobs?"), HorizontalAlignmentType.Left, true, false, false)
			};
			OfficeWordAPIUtil.CreateHeaderRow(paragraphs, widths, "", table);

            int maxCount = ComplianceHelper.GetMaxRows(data.onlySummary, servers.Count);

			// i counts rows written, starting at 1, and the loop stops once i passes maxCount.
			// Example: with maxCount 3 and five servers, three rows are written and the trailer
			// reports 2 more.
			int i = 1;
			for (int c = 0; c < servers.Count; ++c)
			{
				SqlServer server = servers[c];
				if (i > maxCount)
					break;
				string serverName = server.Server;
				string instance = server.Instance;
				string version = server.Version;
				string numDatabases = server.DatabaseCount;
				string numEnabledJobs = server.EnabledJobsCount;
				// Blank database and job counts show the localized "<unknown>" text instead of an
				// empty cell.
				numDatabases = SQLite.Data.AssessmentData.DefaultStringIfBlank(numDatabases, IL8NHelper._getstring("Full Detail Report", 
					"S201", "<unknown>"));
				numEnabledJobs = SQLite.Data.AssessmentData.DefaultStringIfBlank(numEnabledJobs, IL8NHelper._getstring("Full Detail Report", 
					"S201", "<unknown>"));
				Paragraph[] paragraphs2 = new Paragraph[5]
				{
					OfficeWordAPIUtil.CreateParagraph(serverName, HorizontalAlignmentType.Center, false, false, false),
					OfficeWordAPIUtil.CreateParagraph(instance, HorizontalAlignmentType.Center, false, false, false),
					OfficeWordAPIUtil.CreateParagraph(version, HorizontalAlignmentType.Left, false, false, false),
					OfficeWordAPIUtil.CreateParagraph(numDatabases, HorizontalAlignmentType.Left, false, false, false),
					OfficeWordAPIUtil.CreateParagraph(numEnabledJobs, HorizontalAlignmentType.Left, false, false, false)
				};
				OfficeWordAPIUtil.CreateRow(paragraphs2, widths, table, 1);
				++i;
			}

			OfficeWordAPIUtil.TableTextSize(table);
			OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
			if (data.onlySummary)
			{
				int more = servers.Count - maxCount;
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, more.ToString() + " " + IL8NHelper._getstring("Full Detail Report",
					"S202", "additional Sql Server") + ComplianceHelper.HasS(more, Survey.Model.Survey.InFormModule.NA)
					+ " " + IL8NHelper._getstring("Full Detail Report",
					"S157", "with Full Report."),
					HorizontalAlignmentType.Center, false, true);
			}
			Profiler.Trace("End");
		}
		/// <summary>
		/// Same domain walk as the SQL section, applied to the dictionary from GetWebServers(true).
		/// Named domains come first and "No Domain" comes last under the chosen name. The first
		/// flag controls spacing and the empty-section message.
		/// </summary>
		public static void AddWebServersSection(ref Independentsoft.Office.Word.WordDocument assessmentDoc, SQLite.Data.AssessmentData data, 
			global::NetworkAssessment.Util.PageChunkManager pcm, NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
		{
			var domainIisWebServers = data.GetWebServers(true);
			bool first = true;
			foreach (var domain in domainIisWebServers)
			{
				if (domain.Key == "No Domain") //handle this later
					continue;
				var iisServers = domain.Value;
				if (iisServers.Count < 1)
					continue;
				AddWebServersTable(ref assessmentDoc, data, domain.Key.ToUpper(), iisServers, first, pcm);
				first = false;
			}
			if (domainIisWebServers.ContainsKey("No Domain"))
			{
				AddWebServersTable(ref assessmentDoc, data, NetworkLargeFullDetail2.GetOtherOrNoDomainString(NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), domainIisWebServers["No Domain"], first, pcm);
				first = false;
			}
			if (first) //nothing found
			{
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", 
					"S350", "No Web Servers were discovered."), HorizontalAlignmentType.Center, false, true);
			}
			Profiler.Trace("End");
		}
		/// <summary>
		/// Builds one web server table for a domain, with the same spacer, heading and summary
		/// handling as the SQL server table. The rows are sorted by IP first.
		/// </summary>
		public static void AddWebServersTable(ref Independentsoft.Office.Word.WordDocument assessmentDoc, SQLite.Data.AssessmentData data, 
			string domainName, List<SQLite.Data.SqlWebServer> servers, bool firstTable, global::NetworkAssessment.Util.PageChunkManager pcm)
		{
			if (!firstTable)
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, "", HorizontalAlignmentType.Center, false, true);
			OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 3");
			OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
			Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
			int[] widths = new int[] { 14, 25, 25, 36 };
            Independentsoft.Office.Word.Paragraph[] paragraphs = new Independentsoft.Office.Word.Paragraph[]
            {
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", 
					"S154", "IP Address"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", 
					"S208", "Web Server Name"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", 
					"S184", "Listening Port(s)"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", 
					"S247", "Server Type"), HorizontalAlignmentType.Left, true, false, false),
            };
			OfficeWordAPIUtil.CreateHeaderRow(paragraphs, widths, "", table);

            int maxCount = ComplianceHelper.GetMaxRows(data.onlySummary, servers.Count);

			var comparer = new NetworkAssessment.SQLite.Data.SqlWebServerComparerByIp();
			// Sorts the caller's list in place by IP. Because maxCount caps rows after sorting,
			// summary mode shows the lowest-sorting IPs.
			servers.Sort(comparer);
			int i = 1;
			for (int c = 0; c < servers.Count; ++c)
			{
				var webServer = servers[c];
				if (i > maxCount)
					break;
				// The hostname is cut to its short form and upper-cased for the name column.
				string serverName = Utility.GetComputerShortName(webServer.hostname).ToUpper();
				Paragraph[] paragraphs2 = new Paragraph[4]
				{
					OfficeWordAPIUtil.CreateParagraph(webServer.ip, HorizontalAlignmentType.Center, false, false, false),
					OfficeWordAPIUtil.CreateParagraph(serverName, HorizontalAlignmentType.Center, false, false, false),
					OfficeWordAPIUtil.CreateParagraph(webServer.portStr, HorizontalAlignmentType.Center, false, false, false),
					OfficeWordAPIUtil.CreateParagraph(webServer.serverType, HorizontalAlignmentType.Left, false, false, false)
				};
				OfficeWordAPIUtil.CreateRow(paragraphs2, widths, table, 1);
				++i;
			}

			OfficeWordAPIUtil.TableTextSize(table);
			OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
			if (data.onlySummary)
			{
				int more = servers.Count - maxCount;
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, more.ToString() + " " + IL8NHelper._getstring("Full Detail Report",
							"S251", "additional Web Server") + ComplianceHelper.HasS(more, Survey.Model.Survey.InFormModule.NA)
							+ " " + IL8NHelper._getstring("Full Detail Report",
							"S157", "with Full Report."),
							HorizontalAlignmentType.Center, false, true);
			}
			Profiler.Trace("End");
		}
		/// <summary>
		/// Same domain walk as the SQL and web sections, over the dictionary from
		/// GetRealExchangeServers(false). Each non-empty named domain gets a table, then "No
		/// Domain" gets one under the chosen name. If neither step writes a table, the "not
		/// discovered" message is added instead.
		/// </summary>
		public static void AddExchangeServersSection(ref Independentsoft.Office.Word.WordDocument assessmentDoc, SQLite.Data.AssessmentData data, 
			global::NetworkAssessment.Util.PageChunkManager pcm, NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
		{
			var domainExchangeServers = data.GetRealExchangeServers(false);
			bool first = true;
			foreach (var domain in domainExchangeServers)
			{
				if (domain.Key == "No Domain") //handle this later
					continue;
				var exchangeServers = domain.Value;
				if (exchangeServers.Count < 1)
					continue;
				AddExchangeServersTable(ref assessmentDoc, data, domain.Key.ToUpper(), exchangeServers, first, pcm);
				first = false;
			}
			if (domainExchangeServers.ContainsKey("No Domain"))
			{
				// The first flag is still passed on here, so a "No Domain" table that is the only
				// one gets no spacer paragraph before its heading.
				AddExchangeServersTable(ref assessmentDoc, data, NetworkLargeFullDetail2.GetOtherOrNoDomainString(NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), domainExchangeServers["No Domain"], first, pcm);
                first = false;
            }
            if (first) //nothing found
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", 
					"S349", "No Exchange Servers were discovered."), HorizontalAlignmentType.Center, false, true);
            }
            Profiler.Trace("End");
        }
    }
}
