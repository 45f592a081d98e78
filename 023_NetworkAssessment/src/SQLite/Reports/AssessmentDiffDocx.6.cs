/*
 * Builds sections of a Word report that compares a current and a previous network assessment:
 * internet latency and traceroute, Whois text, external domains that appeared or disappeared, DNS
 * A-record changes and MX records. Each method creates a bordered table, adds a heading row that
 * repeats across pages, sets cell margins and the header colour, fills rows from the assessment
 * data and appends the table to the document body, sometimes with a note paragraph after it. The
 * diff methods first pass the old and new lists to NetworkAssessmentDiffer.ApplyDifference and
 * then pick rows by each item's DiffStatus. Multi-line text is split on line breaks into one
 * centred paragraph per line.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using Color = System.Drawing.Color;
using static NetworkAssessment.IL8N.IL8NHelper;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.SQLite.Reports
{
	public partial class AssessmentDiffDocx
	{

		/// <summary>
		/// Writes a two-column table with one content row that holds latency figures and the Google
		/// traceroute, one cell per assessment. If the current assessment has no internet access
		/// data, only the heading row is written.
		/// </summary>
		public static void AddInternetTable(WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment)
		{
			Table table = new Table(StandardBorderStyle.Single2Px);
			int[] columnWeights = { 50, 50 };
			// The 50/50 weights give both columns the same width; the heading uses size 22 and the
			// body paragraphs use 20.
			Row headingRow = OfficeApiUtil.AddRowToTable(table, new string[] { _getstring(category, "S89", "Internet Access [Previous]"), _getstring(category, "S90", "Internet Access [Current]") }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, columnWeights);
			table.CellLeftMargin = new Width(TableWidthUnit.Auto, 50);
			table.CellRightMargin = new Width(TableWidthUnit.Auto, 50);
			AddTableHeadingRowRepeat(headingRow);
			OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

			var internetAccess = networkAssessment.GetInternetAccess();
			if (internetAccess != null)
			{
				Row contentRow = new Row();
				Cell internetDetails = new Cell();
				// The section label is passed true, true for the two style flags, unlike the value
				// lines that follow.
				internetDetails.Add(OfficeApiUtil.CreateParagraph(_getstring(category, "S91", "Latency Tests") + ": ", HorizontalAlignmentType.Center, _defaultFontName, 20, true, true));
				// The leading spaces indent each value under its label; the number is concatenated
				// as-is with the " ms" suffix.
				internetDetails.Add(OfficeApiUtil.CreateParagraph("      " + _getstring(category, "S92", "Retrieval time for Google.com") + ": " + internetAccess.MsToGoogle + " ms", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
				internetDetails.Add(OfficeApiUtil.CreateParagraph("      " + _getstring(category, "S93", "Retrieval time for Yahoo.com") + ": " + internetAccess.MsToYahoo + " ms", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
				// Two empty paragraphs act as a vertical gap between the latency block and the
				// traceroute block.
				internetDetails.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
				internetDetails.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
				internetDetails.Add(OfficeApiUtil.CreateParagraph(_getstring(category, "S94", "Internet trace route to Google.com") + ": ", HorizontalAlignmentType.Center, _defaultFontName, 20, true, true));
				if (internetAccess != null && internetAccess.TracerouteToGoogle != null)
				{
					// Splitting on both "\n" and "\r\n" lets a CRLF pair be consumed as one
					// separator, so no stray carriage returns stay in the lines. An empty trailing
					// line still becomes an empty paragraph.
					var lines = internetAccess.TracerouteToGoogle.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
					foreach (string line in lines)
					{
						internetDetails.Add(OfficeApiUtil.CreateParagraph(line, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
					}
				}
				//////////    Old
				internetAccess = oldNetworkAssessment.GetInternetAccess();
				// internetAccess now points at the previous assessment's data, so every read below
				// uses the null-conditional operator. If that data is missing, the latency lines
				// read ": ms" with no number and the traceroute block stays empty.
				Cell oldInternetDetails = new Cell();
				oldInternetDetails.Add(OfficeApiUtil.CreateParagraph(_getstring(category, "S91", "Latency Tests") + ": ", HorizontalAlignmentType.Center, _defaultFontName, 20, true, true));
				oldInternetDetails.Add(OfficeApiUtil.CreateParagraph("      " + _getstring(category, "S92", "Retrieval time for Google.com") + ": " + internetAccess?.MsToGoogle + " ms", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
				oldInternetDetails.Add(OfficeApiUtil.CreateParagraph("      " + _getstring(category, "S93", "Retrieval time for Yahoo.com") + ": " + internetAccess?.MsToYahoo + " ms", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
				oldInternetDetails.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
				oldInternetDetails.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
				oldInternetDetails.Add(OfficeApiUtil.CreateParagraph(_getstring(category, "S94", "Internet trace route to Google.com") + ": ", HorizontalAlignmentType.Center, _defaultFontName, 20, true, true));
				if (internetAccess != null && internetAccess.TracerouteToGoogle != null)
				{
					var lines = internetAccess.TracerouteToGoogle.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
					foreach (string line in lines)
					{
						oldInternetDetails.Add(OfficeApiUtil.CreateParagraph(line, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
					}
				}

				// The row is added to the table only after both cells are built, so the row always
				// holds exactly two cells.
				contentRow.Add(internetDetails);
				contentRow.Add(oldInternetDetails);
				table.Add(contentRow);
			}

			// The table is appended even when no content row was added.
			assessmentDoc.Body.Add(table);
		}
		/// <summary>
		/// Writes one single-column table with the stored Whois text, trimming the legal
		/// boilerplate when both marker strings are found. In summary mode the text is first cut to
		/// 300 characters and a paragraph pointing to the full report follows the table.
		/// </summary>
		public static void AddWhoisTable(WordDocument assessmentDoc, bool onlySummary, NetworkAssessmentModel networkAssessment)
		{
			Table table = new Table(StandardBorderStyle.Single2Px);
			int[] columnWeights = { 100 };
			Row headingRow = OfficeApiUtil.AddRowToTable(table, new string[] { _getstring(category, "S95", "Whois Record") }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, columnWeights);
			table.CellLeftMargin = new Width(TableWidthUnit.Auto, 50);
			table.CellRightMargin = new Width(TableWidthUnit.Auto, 50);
			AddTableHeadingRowRepeat(headingRow);
			OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

			Row contentRow = new Row();
			Cell typeDetails = new Cell();
			string src = networkAssessment.Whois;
			// Truncation happens before the marker search, so any marker beyond character 300 is
			// not found and no trimming takes place in summary mode.
			if (onlySummary && src != null && src.Length>300)
			{
				src = src.Substring(0,300);
            }

			string list = string.Empty;
			if (src != null)
			{
				// The block from "TERMS OF USE:" up to "Registrant:" is dropped. For example, with
				// start = 100 and startRegistrant = 400, characters 0–99 are kept, 300 characters
				// are skipped, and the text resumes at the registrant data.
				int start = src.IndexOf("TERMS OF USE:");
				int startRegistrant = src.IndexOf("Registrant:");
				list = src;
				// Both indexes must be greater than zero. A missing marker gives -1, and a marker
				// at position 0 also leaves the text unchanged.
				if (start > 0 && startRegistrant > 0)
				{
					list = src.Substring(0, start) + src.Substring(startRegistrant);
				}
			}
			// A null Whois leaves list empty, and splitting an empty string yields one empty
			// element. The cell then holds a single blank paragraph rather than nothing.
			var lines = list.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
			foreach (string line in lines)
			{
				typeDetails.Add(OfficeApiUtil.CreateParagraph(line, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
			}

			contentRow.Add(typeDetails);
			table.Add(contentRow);

			assessmentDoc.Body.Add(table);

			// The note is added whether or not the text was actually truncated.
			if (onlySummary )
			{
				OfficeApiUtil.AddParagraph(assessmentDoc, _getstring(category, "S96", "Complete information available with Full Report."), HorizontalAlignmentType.Center, _defaultFontName, 22, false, true);
			}

		}
		/// <summary>
		/// Lists external domains that exist only in the old or only in the new assessment. Each
		/// gets a bold name paragraph, a Whois table and an MX table. Domains present in both are
		/// not written. If none qualify, a single "No Change" paragraph is written.
		/// </summary>
		public static void AddExternalDomainsTable(WordDocument assessmentDoc, AssessmentData newData, AssessmentData oldData)
		{
			// Set by either loop whenever a domain section is written; it decides whether the
			// fallback paragraph appears.
			bool hasChange = false;
			List<ExternalDomain> oldList = oldData.GetExternalDomains();
			List<ExternalDomain> newList = newData.GetExternalDomains();
			object target = oldList;
			object source = newList;
			// The lists are boxed as object because the differ takes ref object parameters. The
			// loops below iterate oldList and newList themselves and rely on the DiffStatus values
			// those items carry after this call.
			NetworkAssessmentDiffer.ApplyDifference(ref target, ref source);

			// Deleted domains are searched in the old list only, because a removed domain exists
			// only there.
			foreach (ExternalDomain domain in oldList)
			{
				if (domain.DiffStatus == Diffable.DiffStatusOptions.Deleted)
				{
					hasChange = true;
					OfficeApiUtil.AddParagraph(assessmentDoc, domain.Name, HorizontalAlignmentType.Center, _defaultFontName, 22, true);
					Table table = new Table(StandardBorderStyle.Single2Px);
					int[] columnWeight = { 100 };
					Row headerRow = OfficeApiUtil.AddRowToTable(table, new string[] { _getstring(category, "S97", "Old Whois Record") }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, columnWeight);
					table.CellLeftMargin = new Width(TableWidthUnit.Auto, 50);
					table.CellRightMargin = new Width(TableWidthUnit.Auto, 50);
					AddTableHeadingRowRepeat(headerRow);
					OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

					/////  Whois
					Row whoisRow = new Row();

					Cell whoisCell = new Cell();
					var whois = domain.Whois;
					string parsedWhois = string.Empty;
					// The same boilerplate trimming as in AddWhoisTable applies. A null Whois
					// gives one blank paragraph.
					if (whois != null)
					{
						int start = whois.IndexOf("TERMS OF USE:");
						int startRegistrant = whois.IndexOf("Registrant:");
						parsedWhois = whois;
						if (start > 0 && startRegistrant > 0)
						{
							parsedWhois = whois.Substring(0, start) + whois.Substring(startRegistrant);
						}
					}
					var lines = parsedWhois.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
					foreach (string line in lines)
					{
						whoisCell.Add(OfficeApiUtil.CreateParagraph(line, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
					}

					whoisRow.Add(whoisCell);
					table.Add(whoisRow);
					assessmentDoc.Body.Add(table);

					// An empty paragraph separates the Whois table from the MX table so the two
					// tables stay apart.
					OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
					///  MX Table
					Table mxTable = new Table(StandardBorderStyle.Single2Px);
					// The weights 20/40/40 make the status column narrower than the host and TTL
					// columns.
					columnWeight = new int[3] { 20, 40, 40 };
					Row headingRow = OfficeApiUtil.AddRowToTable(mxTable, new string[] { _getstring(category, "S58", "Change Status"), _getstring(category, "S98", "MXMailServer(Preference)"), "TTL" }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, columnWeight);

					mxTable.CellLeftMargin = new Width(TableWidthUnit.Auto, 50);
					mxTable.CellRightMargin = new Width(TableWidthUnit.Auto, 50);
					AddTableHeadingRowRepeat(headingRow);
					OfficeApiUtil.SetRowColor(mxTable, 0, _colorHeaderRowColor);

					// Only MX records marked Deleted become rows. The status cell is left-aligned
					// and the other two are centred.
					for (int j = 0; j < domain.MxRecords.Count; j++)
					{
						DnsRecord record = domain.MxRecords[j];
						if (record.DiffStatus == Diffable.DiffStatusOptions.Deleted)
						{
							// The host cell is built as hostname(preference), e.g.
							// "mail.example.com(10)".
							OfficeApiUtil.AddRowToTable(mxTable, new string[] { _getstring(category, "S47", "Deleted"), record.Hostname + "(" + record.Preference + ")", record.Ttl }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, false, false, columnWeight);
						}
					}

					assessmentDoc.Body.Add(mxTable);
				}
			}
			// Added domains are searched in the new list only, where a newly seen domain lives.
			foreach (ExternalDomain domain in newList)
			{
				if (domain.DiffStatus == Diffable.DiffStatusOptions.Added)
				{
					hasChange = true;
					OfficeApiUtil.AddParagraph(assessmentDoc, domain.Name, HorizontalAlignmentType.Center, _defaultFontName, 22, true);
					Table table = new Table(StandardBorderStyle.Single2Px);
					int[] columnWeight = { 100 };
					Row headerRow = OfficeApiUtil.AddRowToTable(table, new string[] { _getstring(category, "S99", "New Whois Record") }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, columnWeight);

					table.CellLeftMargin = new Width(TableWidthUnit.Auto, 50);
					table.CellRightMargin = new Width(TableWidthUnit.Auto, 50);
					AddTableHeadingRowRepeat(headerRow);
					OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

					/////  Whois
					Row whoisRow = new Row();

					Cell whoisCell = new Cell();
					string whois = domain.Whois;
					// If decoding throws, the assignment never happens and whois keeps the stored
					// raw text, so undecodable text is still printed.
					try
					{
						whois = Utility.DecodeFrom64(whois);
					}
					catch { }
					string parsedWhois = string.Empty;
					if (whois != null)
					{
						int start = whois.IndexOf("TERMS OF USE:");
						int startRegistrant = whois.IndexOf("Registrant:");
						parsedWhois = whois;
						if (start > 0 && startRegistrant > 0)
						{
							parsedWhois = whois.Substring(0, start) + whois.Substring(startRegistrant);
						}
					}
					var lines = parsedWhois.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
					foreach (string line in lines)
					{
						whoisCell.Add(OfficeApiUtil.CreateParagraph(line, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
					}

					whoisRow.Add(whoisCell);
					table.Add(whoisRow);
					assessmentDoc.Body.Add(table);

					OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
					///  MX Table
					Table mxTable = new Table(StandardBorderStyle.Single2Px);
					columnWeight = new int[3] { 20, 40, 40 };
					Row headingRow = OfficeApiUtil.AddRowToTable(mxTable, new string[] { _getstring(category, "S58", "Change Status"), _getstring(category, "S98", "MXMailServer(Preference)"), "TTL" }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, columnWeight);

					mxTable.CellLeftMargin = new Width(TableWidthUnit.Auto, 50);
					mxTable.CellRightMargin = new Width(TableWidthUnit.Auto, 50);
					AddTableHeadingRowRepeat(headingRow);
					OfficeApiUtil.SetRowColor(mxTable, 0, _colorHeaderRowColor);

					for (int j = 0; j < domain.MxRecords.Count; j++)
					{
						DnsRecord record = domain.MxRecords[j];
						if (record.DiffStatus == Diffable.DiffStatusOptions.Deleted)
						{
							OfficeApiUtil.AddRowToTable(mxTable, new string[] { _getstring(category, "S48", "Added"), record.Hostname + "(" + record.Preference + ")", record.Ttl }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, false, false, columnWeight);
						}
					}

					assessmentDoc.Body.Add(mxTable);
				}
			}

			// Without any written section the reader would see nothing under this heading, so the
			// explicit paragraph is added.
			if (!hasChange)
			{
				OfficeApiUtil.AddParagraph(assessmentDoc, _getstring(category, "S51", "No Change"), HorizontalAlignmentType.Center, _defaultFontName, 22, false, true);
			}

		}
		/// <summary>
		/// Builds a change table of DNS A records for one domain in the old and new assessments.
		/// Rows are added only for deleted or added records. Records whose IP equals the IP of an
		/// adjacent record in the sorted list are printed in red. The table is full page width and
		/// is followed by an empty paragraph.
		/// </summary>
		public static void AddDnsTable(WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData)
		{
			Table table = new Table(StandardBorderStyle.Single2Px);
			int[] columnWeight = { 20, 40, 40 };
			Row headingRow = OfficeApiUtil.AddRowToTable(table, new string[] { _getstring(category, "S58", "Change Status"), "IP", _getstring(category, "S191", "Host") }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, columnWeight);

			table.CellLeftMargin = new Width(TableWidthUnit.Auto, 50);
			table.CellRightMargin = new Width(TableWidthUnit.Auto, 50);
			AddTableHeadingRowRepeat(headingRow);
			OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
			table.Width = new Width(TableWidthUnit.Percent, 100);
			bool hasChange = false;

			// Each assessment is queried with its own domain id, since the two SqlDomain rows come
			// from different data sets.
			List<DnsRecord> newList = newData.GetDnsARecordsForDomain(newDomain.id);
			List<DnsRecord> oldList = oldData.GetDnsARecordsForDomain(oldDomain.id);
			object target = oldList;
			object source = newList;
			NetworkAssessmentDiffer.ApplyDifference(ref target, ref source);

			DnsRecordComparerByIp comparer = new DnsRecordComparerByIp();
			// Sorting by IP happens after diffing so that records sharing an IP sit next to each
			// other. The red-highlight check compares only immediate neighbours and depends on
			// this order.
			newList.Sort(comparer);
			oldList.Sort(comparer);

			// Holds the IP of the previous record in sorted order. It is updated for every record,
			// not only deleted ones, so a deleted record next to an unchanged record with the same
			// IP is still highlighted.
			string prevOldIp = "";
			for (int j = 0; j < oldList.Count; j++)
			{
				DnsRecord record = oldList[j];
				if (record.DiffStatus == Diffable.DiffStatusOptions.Deleted)
				{
					string nextIp = "";
					// On the last index the lookup past the end throws, and nextIp keeps its empty
					// default.
					try
					{
						nextIp = oldList[j + 1].Ip;
					}
					catch { }

					Row contentRow = new Row();
					Cell changeStatus = new Cell();
					Cell ip = new Cell();
					Cell hostname = new Cell();

					if (record.Ip == prevOldIp || record.Ip == nextIp)
					{
						ip.Add(OfficeApiUtil.CreateParagraph(record.Ip, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, new Independentsoft.Office.Word.Color("Red")));
						hostname.Add(OfficeApiUtil.CreateParagraph(record.Hostname, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, new Independentsoft.Office.Word.Color("Red")));
					}
					else
					{
						ip.Add(OfficeApiUtil.CreateParagraph(record.Ip, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
						hostname.Add(OfficeApiUtil.CreateParagraph(record.Hostname, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
					}
					changeStatus.Add(OfficeApiUtil.CreateParagraph(_getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));

					contentRow.Add(changeStatus);
					contentRow.Add(ip);
					contentRow.Add(hostname);
					hasChange = true;
					table.Add(contentRow);
				}
				prevOldIp = record.Ip;
			}

			string prevNewIp = string.Empty;
			// Mirrors the deleted pass over the new list for records marked Added, with its own
			// previous-IP tracker.
			for (int j = 0; j < newList.Count; j++)
			{
				DnsRecord record = newList[j];
				if (record.DiffStatus == Diffable.DiffStatusOptions.Added)
				{
					string nextIp = "";
					try
					{
						nextIp = newList[j + 1].Ip;
					}
					catch { }
					Row contentRow = new Row();
					Cell changeStatus = new Cell();
					Cell ip = new Cell();
					Cell hostname = new Cell();

					if (record.Ip == prevNewIp || record.Ip == nextIp)
					{
						ip.Add(OfficeApiUtil.CreateParagraph(record.Ip, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, new Independentsoft.Office.Word.Color("Red")));
						hostname.Add(OfficeApiUtil.CreateParagraph(record.Hostname, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, new Independentsoft.Office.Word.Color("Red")));
					}
					else
					{
						ip.Add(OfficeApiUtil.CreateParagraph(record.Ip, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
						hostname.Add(OfficeApiUtil.CreateParagraph(record.Hostname, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
					}
					changeStatus.Add(OfficeApiUtil.CreateParagraph(_getstring(category, "S48", "Added"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));

					contentRow.Add(changeStatus);
					contentRow.Add(ip);
					contentRow.Add(hostname);
					hasChange = true;
					table.Add(contentRow);
				}
				prevNewIp = record.Ip;
			}
			// With no change rows, a placeholder row is added instead of the yellow status-column
			// shading.
			if (!hasChange)
			{
				AddNoChangeRow(table,5);
			}else{
				// Column shading also covers the header cell, so the header colour is applied
				// again afterwards to keep the heading row uniform.
				OfficeApiUtil.SetColumnColor(table, 0, Color.Yellow);
				OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
			}

			assessmentDoc.Body.Add(table);
			OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

		}
		/// <summary>
		/// Writes the assessment's MX records as hostname(preference) and TTL rows with alternating
		/// shading. In summary mode it adds a line giving how many records were left out.
		/// </summary>
		public static void AddMxTable(WordDocument assessmentDoc, bool onlySummary, NetworkAssessmentModel networkAssessment)
		{
			Table mxTable = new Table(StandardBorderStyle.Single2Px);
			int[] columnWeight = { 50, 50, };
			Row headingRow = OfficeApiUtil.AddRowToTable(mxTable, new string[] { _getstring(category, "S98", "MXMailServer(Preference)"), "TTL" }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, columnWeight);
			mxTable.CellLeftMargin = new Width(TableWidthUnit.Auto, 50);
			mxTable.CellRightMargin = new Width(TableWidthUnit.Auto, 50);
			AddTableHeadingRowRepeat(headingRow);
			OfficeApiUtil.SetRowColor(mxTable, 0, _colorHeaderRowColor);
			// rowEnd is the number of rows printed, and it must not exceed MxRecords.Count because
			// the loop indexes the list directly.
			int rowEnd = GetMaxRows(onlySummary, networkAssessment.MxRecords.Count);

			for (int j = 0; j < rowEnd; j++)
			{
				DnsRecord record = networkAssessment.MxRecords[j];
				Row contentRow = new Row();
				Cell hostname = new Cell();
				hostname.Add(OfficeApiUtil.CreateParagraph(record.Hostname + "(" + record.Preference + ")", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
				Cell ttl = new Cell();
				ttl.Add(OfficeApiUtil.CreateParagraph(record.Ttl, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
				contentRow.Add(hostname);
				contentRow.Add(ttl);

				// Odd indexes shade the 2nd, 4th, 6th… rows, giving banded rows beneath the
				// header.
				if ((j % 2) == 1)
				{
					OfficeApiUtil.SetCellShade(hostname, _colorAlternateRowColor);
					OfficeApiUtil.SetCellShade(ttl, _colorAlternateRowColor);
				}
				mxTable.Add(contentRow);
			}

			assessmentDoc.Body.Add(mxTable);

			if (onlySummary)
			{
				// diff is the number of records not printed. For example, 12 records with 5 shown
				// gives "7 additional MX Record" plus the HasS suffix and the full-report text.
				// The line is written even when diff is 0.
				int diff = networkAssessment.MxRecords.Count - rowEnd;
				OfficeApiUtil.AddParagraph(assessmentDoc, diff.ToString() + " " + _getstring(category, "S100", "additional MX Record") + HasS(diff) + " " + _getstring(category, "S44", "with Full Report."), HorizontalAlignmentType.Center, _defaultFontName, 22, false, true);
			}
		}
	}
}
