/*
 * Builds three kinds of worksheets for the asset inventory workbook: endpoint security and backup
 * per domain, listening ports per domain, and detailed computer analysis per domain. Each method
 * creates a sheet with CreateWorksheet and writes header rows with AddToSheet. It then writes rows
 * per computer, capped by GetMaxRows, and finally sets column widths and adds the sheet to the
 * workbook. Data comes from AssessmentData queries. Header labels come from IL8NHelper with
 * English fallbacks. Rows are striped by the parity of a counter, which selects the alternate
 * formats.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.IL8N;
using NetworkAssessment.linux;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Utility;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
	public partial class AssetInventory
	{
		#region AddEndpointSecurityAndBackup()
        /// <summary>
        /// Writes one sheet for the computers in list, which maps computer name to database id.
        /// Each computer takes as many rows as its longest software list, and never fewer than one.
        /// Columns are A computer, B-D antivirus (name, on, current), E-G antispyware (name, on,
        /// current), H-I firewall (name, on) and J-K backup (name, on).
        /// </summary>
        public static void AddEndpointSecurityAndBackup(Workbook book, AssessmentData data, string domainName, SortedDictionary<string, int> list, string[] savedServices)
		{
			Worksheet sheet = CreateWorksheet(IL8N.IL8NHelper._getstring(category, "S63", "Security and Backup") + "-" + Utility.GetComputerShortName(domainName));

			int row = 1;

			// add title row
			CellFormat[] formats = new CellFormat[11];
			// The header row has 11 columns. Indexes 0, 3, 6 and 8 (columns A, D, G and I) get the
			// thick variant, which marks column A and the last column of the antivirus,
			// antispyware and firewall groups.
			for (int i = 0; i < 11; i++)
				formats[i] = _formatHeader;
			formats[0] = _formatHeaderThick;
			formats[3] = _formatHeaderThick;
			formats[6] = _formatHeaderThick;
			formats[8] = _formatHeaderThick;
			// Each group title sits in the first cell of its group, followed by blanks; those
			// blanks are covered by the B1:D1, E1:G1, H1:I1 and J1:K1 merges added after the data
			// rows.
			AddToSheet(ref sheet, row++, new string[] {
				IL8N.IL8NHelper._getstring(category, "S162", "Computer Name"),
				IL8N.IL8NHelper._getstring(category, "S390", "Antivirus"), "", "",
				IL8N.IL8NHelper._getstring(category, "S391", "Antispyware"), "", "",
				IL8N.IL8NHelper._getstring(category, "S392", "Firewall"), "",
				IL8N.IL8NHelper._getstring(category, "S393", "Backup"), ""}, formats);

			// add sub titles
			for (int i = 0; i < 11; i++)
				formats[i] = _formatHeaderSub;
			formats[0] = _formatHeaderSubThick;
			formats[3] = _formatHeaderSubThick;
			formats[6] = _formatHeaderSubThick;
			formats[8] = _formatHeaderSubThick;

			// Column A is blank in this second header row because A1:A2 is merged at the end, so
			// the title from row 1 spans both header rows.
			AddToSheet(ref sheet, row++, new string[] {
				"", IL8N.IL8NHelper._getstring(category, "S359", "Name"), IL8N.IL8NHelper._getstring(category, "S394", "On"),  IL8N.IL8NHelper._getstring(category, "S395", "Current"),
				IL8N.IL8NHelper._getstring(category, "S359", "Name"), IL8N.IL8NHelper._getstring(category, "S394", "On"),  IL8N.IL8NHelper._getstring(category, "S395", "Current"),
				IL8N.IL8NHelper._getstring(category, "S359", "Name"), IL8N.IL8NHelper._getstring(category, "S394", "On"),
				IL8N.IL8NHelper._getstring(category, "S359", "Name"), IL8N.IL8NHelper._getstring(category, "S394", "On")}, formats);

			// count drives the row striping. It starts at 1 and is incremented before each
			// computer's rows are written, so the first computer uses count 2 (plain formats), the
			// second uses 3 (alternate formats), and so on.
			int count = 1;
			// totalProcessed is incremented before the check, so at most maxRows computers are
			// written and the loop stops on the next one.
			int maxRows = GetMaxRows(list.Count);
			int totalProcessed = 0;
			foreach (KeyValuePair<string, int> H in list){
				totalProcessed++;
				if (totalProcessed > maxRows)
					break;

				LogExcelExport(DateTime.Now.ToString() + " " + totalProcessed.ToString()  + "th computer of " + list.Count.ToString() + " " + H.Key + " processing EndpointSecurityAndBackup");

				string computerName = H.Key;
				int id = H.Value;
				List<SecurityCenter> av = new List<SecurityCenter>();
				List<SecurityCenter> asp = new List<SecurityCenter>();
				List<SecurityCenter> fw = new List<SecurityCenter>();
				List<SecurityCenter> backup = new List<SecurityCenter>();
				// GetEndpointSoftware fills the four lists through ref parameters for this
				// computer id, filtered by savedServices.
				data.GetEndpointSoftware(id, ref av, ref asp, ref fw, ref backup, savedServices);

				// MaxRows here is this computer's row count and is separate from maxRows above.
				// Example: 2 antivirus, 0 antispyware, 1 firewall and 3 backup entries give 3
				// rows. The floor of 1 keeps a row for a computer with no software, so the
				// following > 0 test always passes and count advances once per computer.
				int MaxRows = Math.Max(asp.Count, av.Count);
				MaxRows = Math.Max(MaxRows, fw.Count);
				MaxRows = Math.Max(MaxRows, backup.Count);
                MaxRows = Math.Max(MaxRows, 1);
                if (MaxRows > 0)
					count++;

				string wmiWorks = "";
                // wmiWorks is read from the computers table with a where clause built from the
                // numeric id. The label for an empty category is "None" only when this value is
                // "true" in any letter case. Otherwise the first row of an empty category stays
                // blank and is not coloured red.
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + id.ToString() + "", ref wmiWorks);

                string none = "";
                if (wmiWorks.ToLower() == "true")
                {
                    none = "None";
                }

                // startRow is the first sheet row of this computer and is the top of every
                // vertical merge range below.
                int startRow = row;
				for (int i = 0; i < MaxRows; i++){
					string[] values = new string[11];
					CellFormat[] format = new CellFormat[11];

					for (int valuesCount = 0; valuesCount < values.Length; valuesCount++){
						values[valuesCount] = "";
						format[valuesCount] = _formatLeft;
					}

					// reset to null first!
					SecurityCenter avCenter = null;
					SecurityCenter aspCenter = null;
					SecurityCenter fwCenter = null;
					SecurityCenter backupCenter = null;

					// The List indexer throws when i is at or past Count. The empty catch leaves
					// the variable null, which marks that category as exhausted for this row.
					try{
						avCenter = av[i];
					} catch { }
					try{
						aspCenter = asp[i];
					} catch { }
					try{
						fwCenter = fw[i];
					} catch { }
					try{
						backupCenter = backup[i];
					} catch { }

					// set computer name
					if (i == 0)
					{
						values[0] = computerName;
					} else{
						values[0] = "";

						// This branch runs only for i > 0, so the merge happens only when the
						// computer spans at least two rows. row has not yet been incremented, so
						// the range ends on the current row. Example: startRow 5 and MaxRows 3
						// merge A5:A7 while i is 2.
						if (i == MaxRows - 1)
						{
							MergedCell merged1 = new MergedCell("A" + startRow.ToString() + ":A" + row.ToString() + "");
							sheet.MergedCells.Add(merged1);
						}
					}
					if (count % 2 == 1)
						format[0] = _formatAlt;

					// If a category has no entry on the first row, its name cell gets the none
					// label. On later rows the cells are blank, and on the last row the category's
					// columns are merged from startRow down to the current row.
					if (avCenter == null){
						if (i == 0){
							values[1] = none;
							values[2] = "";
							values[3] = "";
						}
						else{
							values[1] = "";
							values[2] = "";
							values[3] = "";


							if (i == MaxRows - 1)
							{
								MergedCell merged1 = new MergedCell("B" + startRow.ToString() + ":B" + row.ToString() + "");
								sheet.MergedCells.Add(merged1);

								MergedCell merged2 = new MergedCell("C" + startRow.ToString() + ":C" + row.ToString() + "");
								sheet.MergedCells.Add(merged2);

								MergedCell merged3 = new MergedCell("D" + startRow.ToString() + ":D" + row.ToString() + "");
								sheet.MergedCells.Add(merged3);
							}
						}
					} else {
						values[1] = avCenter.Name;
						values[2] = avCenter.IsEnabled;
						values[3] = avCenter.UpToDate;
					}

					// A "None" name gets a red format, using the alternate or plain red variant by
					// count parity. Other names change format only on alternate rows; plain rows
					// keep _formatLeft.
					if (values[1] == "None"){
						if (count % 2 == 1)
							format[1] = _formatAltRed;
						else
							format[1] = _formatLeftRed;
					} else{
						if (count % 2 == 1)
							format[1] = _formatAlt;
					}

					// SetYesNoNaFormat receives the cell text by ref, so it can rewrite the value
					// as well as return the format for this parity. The last argument is false
					// only for the antivirus and antispyware On columns.
					format[2] = SetYesNoNaFormat(ref values[2], count, false);
					format[3] = SetYesNoNaFormat(ref values[3], count, true);

					if (aspCenter == null){
						if (i == 0){
							values[4] = none;
							values[5] = "";
							values[6] = "";
						} else{
							values[4] = "";
							values[5] = "";
							values[6] = "";


							if (i == MaxRows - 1)
							{
								MergedCell merged1 = new MergedCell("E" + startRow.ToString() + ":E" + row.ToString() + "");
								sheet.MergedCells.Add(merged1);

								MergedCell merged2 = new MergedCell("F" + startRow.ToString() + ":F" + row.ToString() + "");
								sheet.MergedCells.Add(merged2);

								MergedCell merged3 = new MergedCell("G" + startRow.ToString() + ":G" + row.ToString() + "");
								sheet.MergedCells.Add(merged3);
							}

						}
					} else{
						values[4] = aspCenter.Name;
						values[5] = aspCenter.IsEnabled;
						values[6] = aspCenter.UpToDate;
					}

					if (values[4] == "None"){
						if (count % 2 == 1)
							format[4] = _formatAltRed;
						else
							format[4] = _formatLeftRed;
					} else{
						if (count % 2 == 1)
							format[4] = _formatAlt;
					}

					format[5] = SetYesNoNaFormat(ref values[5], count, false);
					format[6] = SetYesNoNaFormat(ref values[6], count, true);

					// Firewall and backup have only name and On columns, so they need two values
					// and two merges instead of three.
					if (fwCenter == null){
						if (i == 0){
							values[7] = none;
							values[8] = "";
						} else{
							values[7] = "";
							values[8] = "";


							if (i == MaxRows - 1)
							{
								MergedCell merged1 = new MergedCell("H" + startRow.ToString() + ":H" + row.ToString() + "");
								sheet.MergedCells.Add(merged1);

								MergedCell merged2 = new MergedCell("I" + startRow.ToString() + ":I" + row.ToString() + "");
								sheet.MergedCells.Add(merged2);
							}
						}
					} else {
						values[7] = fwCenter.Name;
						values[8] = fwCenter.IsEnabled;
					}

					if (values[7] == "None"){
						if (count % 2 == 1)
							format[7] = _formatAltRed;
						else
							format[7] = _formatLeftRed;
					} else{
						if (count % 2 == 1)
							format[7] = _formatAlt;
					}

					format[8] = SetYesNoNaFormat(ref values[8], count, true);

					if (backupCenter == null){
						if (i == 0){
							values[9] = none;
							values[10] = "";
						} else{
							values[9] = "";
							values[10] = "";


							if (i == MaxRows - 1)
							{
								MergedCell merged1 = new MergedCell("J" + startRow.ToString() + ":J" + row.ToString() + "");
								sheet.MergedCells.Add(merged1);

								MergedCell merged2 = new MergedCell("K" + startRow.ToString() + ":K" + row.ToString() + "");
								sheet.MergedCells.Add(merged2);
							}

						}
					} else{
						values[9] = backupCenter.Name;
						values[10] = backupCenter.IsEnabled;
					}

					if (values[9] == "None"){
						if (count % 2 == 1)
							format[9] = _formatAltRed;
						else
							format[9] = _formatLeftRed;
					}
					else{
						if (count % 2 == 1)
							format[9] = _formatAlt;
					}
					format[10] = SetYesNoNaFormat(ref values[10], count, true);

					// Column A's format is chosen last, so this thick variant replaces whatever
					// format[0] held before.
					if (count % 2 == 1)
					{
						format[0] = _formatAltThick;
					} else {
						format[0] = _formatLeftThick;
					}
					// row is advanced only here, once per written row, which keeps the sheet row
					// in step with startRow and the merge ranges.
					AddToSheet(ref sheet, row++, values, format);
				}
			}
			// The header merges are added after the data loop; they depend only on the fixed
			// two-row header layout.
			MergedCell merged = new MergedCell("B1:D1");
			sheet.MergedCells.Add(merged);
			merged = new MergedCell("E1:G1");
			sheet.MergedCells.Add(merged);
			merged = new MergedCell("H1:I1");
			sheet.MergedCells.Add(merged);
			merged = new MergedCell("J1:K1");
			sheet.MergedCells.Add(merged);
			merged = new MergedCell("A1:A2");
			sheet.MergedCells.Add(merged);

			// The widths pair positionally with columns 1-11: 30 for each name column, 12 for the
			// On and Current columns.
			SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 }, new int[] { 30, 30, 12, 12, 30, 12, 12, 30, 12, 30, 12 });
			book.Sheets.Add(sheet);
		}
		#endregion

		#region AddListeningPortsSection()
		/// <summary>
		/// Writes one listening-ports sheet per domain key returned by
		/// GetAllScanRecordAndLocalTcpListeningPorts. Named domains come first and are uppercased.
		/// The "No Domain" bucket is written last under the localized label, or under
		/// ENDPOINTS_TITLE when DomainsTableIsEmptyAndAssessmentDataNotNull is true.
		/// </summary>
		public static void AddListeningPortsSection(Workbook book, AssessmentData data)
		{
			Dictionary<string, List<SqlScanRecord>> listeningPorts = data.GetAllScanRecordAndLocalTcpListeningPorts();

			foreach (KeyValuePair<string, List<SqlScanRecord>> scan in listeningPorts) {
				string domain = scan.Key;
				// This compares against the literal "No Domain" dictionary key, not the localized
				// text used later for the sheet title.
				if (domain == "No Domain")
					continue;

				ListeningPorts(book, data, domain.ToUpper(), scan.Value);
			}

			if (listeningPorts.ContainsKey("No Domain")) {
				string domain = IL8N.IL8NHelper._getstring(category, "S170", "No Domain");
				if (DomainsTableIsEmptyAndAssessmentDataNotNull(data)) {
					domain = ENDPOINTS_TITLE;
				}

				ListeningPorts(book, data, domain, listeningPorts["No Domain"]);
			}
		}

		/// <summary>
		/// Sorts the caller's list in place by IP, then writes it as a grid. Row 1 holds the
		/// headers, and each record is one row after that. Columns 1-2 hold the IP and computer
		/// name, and columns 3-20 hold one checkmark per port.
		/// </summary>
		public static void ListeningPorts(Workbook book, AssessmentData data, string domainName, List<SqlScanRecord> list)
		{
			SqlScanRecordComparerByIp comparerIp = new SqlScanRecordComparerByIp();
			list.Sort(comparerIp);

			Worksheet sheet = CreateWorksheet(IL8N.IL8NHelper._getstring(category, "S59", "Listening Ports") + "-" + Utility.GetComputerShortName(domainName));

			// look for open ports
			bool[] openPorts = new bool[18];

			// openPorts uses the same index order as titleList and the Checkmark calls below,
			// including 8080 before 5900. A flag is set when any record lists that port, and the
			// column stays visible only in that case.
			foreach (SqlScanRecord record in list){
				foreach (string port in record.listeningPorts) {
					if (port == "21")
						openPorts[0] = true;
					else if (port == "22")
						openPorts[1] = true;
					else if (port == "23")
						openPorts[2] = true;
					else if (port == "25")
						openPorts[3] = true;
					else if (port == "53")
						openPorts[4] = true;
					else if (port == "67")
						openPorts[5] = true;
					else if (port == "80")
						openPorts[6] = true;
					else if (port == "110")
						openPorts[7] = true;
					else if (port == "115")
						openPorts[8] = true;
					else if (port == "143")
						openPorts[9] = true;
                    else if (port == "443")
                        openPorts[10] = true;
                    else if (port == "1433")
                        openPorts[11] = true;
                    else if (port == "1521")
                        openPorts[12] = true;
                    else if (port == "3306")
                        openPorts[13] = true;
                    else if (port == "3389")
                        openPorts[14] = true;
                    else if (port == "8080")
						openPorts[15] = true;
                    else if (port == "5900")
						openPorts[16] = true;
                    else if (port == "39720")
						openPorts[17] = true;
                }
			}

			int count = 1;
			List<string> titleList = new List<string>();
			titleList.Add("FTP\r\n(21/TCP)");
			titleList.Add("SSH\r\n(22/TCP)");
			titleList.Add("Telnet\r\n(23/TCP)");
			titleList.Add("SMTP\r\n(25/TCP)");
			titleList.Add("DNS\r\n(53/TCP)");
			titleList.Add("DHCP\r\n(67/TCP)");
			titleList.Add("HTTP\r\n(80/TCP)");
			titleList.Add("POP\r\n(110/TCP)");
			titleList.Add("SFTP\r\n(115/TCP)");
			titleList.Add("IMAP\r\n(143/TCP)");
			titleList.Add("HTTPS\r\n(443/TCP)");
            titleList.Add("SQLServer\r\n(1433/TCP)");
            titleList.Add("Oracle\r\n(1521/TCP)");
            titleList.Add("MySQL\r\n(3306/TCP)");
            titleList.Add("RDP\r\n(3389/TCP)");
            titleList.Add("HTTP\r\n(8080/TCP)");
            titleList.Add("VNC\r\n(5900/TCP)");
			titleList.Add("LimeWire\r\n(39720/TCP)");


            // Both header calls write sheet row 1. The first fills columns 1-2; the second starts
            // at column 3, matching the first checkmark column, and then advances count to 2 for
            // the data rows.
            AddToSheet(ref sheet, count, new string[] { IL8N.IL8NHelper._getstring(category, "S154", "IP Address"),
				IL8N.IL8NHelper._getstring(category, "S162", "Computer Name")
			}, _formatHeader);

			AddToSheet(ref sheet, count++, titleList.ToArray(), _formatHeaderCenter, 3);

            int maxRows = GetMaxRows(list.Count);
            int totalRowsProcessed = 0;
			foreach (SqlScanRecord record in list)
			{
                // do not truncate this, it's useful for the computer to come back to the report for more information
                string computerName = "";
                // The name stays blank when the hostname equals the IP. Otherwise the short name
                // is uppercased.
                if (record.ip != record.hostname)
                    computerName = Utility.GetComputerShortName(record.hostname).ToUpper();

                // The counter is checked after the increment, so at most maxRows records are
                // written.
                totalRowsProcessed++;
                if (totalRowsProcessed > maxRows)
                    break;

                CellFormat format = _formatLeft;
				if (count % 2 == 1)
					format = _formatAlt;

				AddToSheet(ref sheet, count, new string[] { record.Ip, computerName }, format);

				// Here row is a column index that runs 3 to 20 across the 18 ports, while count is
				// the sheet row. The fifth argument is true only for ports 21, 23, 5900 and 39720.
				int row = 3;
				Checkmark(ref sheet, row++, count, record.IsPortUp("21"), true, 1);
				Checkmark(ref sheet, row++, count, record.IsPortUp("22"), false, 1);
				Checkmark(ref sheet, row++, count, record.IsPortUp("23"), true, 1);
				Checkmark(ref sheet, row++, count, record.IsPortUp("25"), false, 1);
				Checkmark(ref sheet, row++, count, record.IsPortUp("53"), false, 1);
				Checkmark(ref sheet, row++, count, record.IsPortUp("67"), false, 1);
				Checkmark(ref sheet, row++, count, record.IsPortUp("80"), false, 1);
				Checkmark(ref sheet, row++, count, record.IsPortUp("110"), false, 1);
				Checkmark(ref sheet, row++, count, record.IsPortUp("115"), false, 1);
				Checkmark(ref sheet, row++, count, record.IsPortUp("143"), false, 1);
                Checkmark(ref sheet, row++, count, record.IsPortUp("443"), false, 1);
                Checkmark(ref sheet, row++, count, record.IsPortUp("1433"), false, 1);
                Checkmark(ref sheet, row++, count, record.IsPortUp("1521"), false, 1);
                Checkmark(ref sheet, row++, count, record.IsPortUp("3306"), false, 1);
                Checkmark(ref sheet, row++, count, record.IsPortUp("3389"), false, 1);
                Checkmark(ref sheet, row++, count, record.IsPortUp("8080"), false, 1);
                Checkmark(ref sheet, row++, count, record.IsPortUp("5900"), true, 1);
				Checkmark(ref sheet, row++, count, record.IsPortUp("39720"), true, 1);

				count++;
			}

			// hide columns
			SetColumnWidths(ref sheet, 1, 2, 30);
			// Columns 1-2 get width 30 and port columns 3-20 get width 15. Then every port that no
			// record listed is hidden through the index-to-column offset i + 3. Example: no record
			// with port 23 leaves openPorts[2] false, so column 5 is hidden.
			SetColumnWidths(ref sheet, 3, 20, 15);
			for (int i = 0; i < openPorts.Length; i++)
			{
				if (!openPorts[i])
					SetColumnHidden(ref sheet, i + 3, true, 15);
			}

			book.Sheets.Add(sheet);
		}
		#endregion


		#region ComputerDetails()
		/// <summary>
		/// Writes one detail sheet per domain in data.domains, in that order, using the cached
		/// sorted computer lists; domains with no computers get no sheet. Computers without a
		/// domain are then read through the non-cached getter with id -1 and written last, again
		/// only if there are any.
		/// </summary>
		public static void ComputerDetails(Workbook book, AssessmentData data, IReportStyle reportStyle)
		{
			foreach (SqlDomain d in data.domains)
			{
				// add the computer from each domain in order

				SortedDictionary<string, Computer> sorted = data.GetSortedComputersDataForDomainWithCache(d.id);

				if (sorted.Count > 0)
					ComputerDetailsForDomain(book, data, d.name.ToUpper(), d.id, sorted, reportStyle);
			}

			// then add the domains with no-domain at the end
			SortedDictionary<string, Computer> list = data.GetSortedComputersDataForDomain(-1);

			if (list.Count > 0)
				ComputerDetailsForDomain(book, data, IL8N.IL8NHelper._getstring(category, "S170", "No Domain"), -1, list, reportStyle);
		}

		/// <summary>
		/// Writes a header row and then one row per computer, starting at sheet row 2. When the
		/// domains table is empty, the sheet name has no domain suffix.
		/// </summary>
		public static void ComputerDetailsForDomain(Workbook book, AssessmentData data, string domainName, int domainId, SortedDictionary<string, Computer> list, IReportStyle reportStyle)
		{
			string worksheetName = IL8N.IL8NHelper._getstring(category, "S61", "Detailed Computer Analysis") + "-" + Utility.GetComputerShortName(domainName);
			if (DomainsTableIsEmptyAndAssessmentDataNotNull(data)) {
				worksheetName = IL8N.IL8NHelper._getstring(category, "S61", "Detailed Computer Analysis");
			}


			Worksheet sheet = CreateWorksheet(worksheetName);

			AddToSheet(ref sheet, 1, new string[] { IL8N.IL8NHelper._getstring(category, "S162", "Computer Name"),
				"O/S",
				"CPU",
				"RAM",
				IL8N.IL8NHelper._getstring(category, "S70", "IP Addresses"),
				IL8N.IL8NHelper._getstring(category, "S72", "DNS Entries"),
				IL8N.IL8NHelper._getstring(category, "S166", "Last Login"),
				IL8N.IL8NHelper._getstring(category, "S281", "Last 5 System Error Msgs"),
				IL8N.IL8NHelper._getstring(category, "S282", "Last 5 Application Error Msgs"),
				IL8N.IL8NHelper._getstring(category, "S283", "Scheduled Tasks"),
				IL8N.IL8NHelper._getstring(category, "S59", "Listening Ports"),
				IL8N.IL8NHelper._getstring(category, "S284", "Disk Capacity"),
				IL8N.IL8NHelper._getstring(category, "S161", "Service Tag"),
				IL8N.IL8NHelper._getstring(category, "S288", "CPU Count"),
				IL8N.IL8NHelper._getstring(category, "S289", "CPU Core Count"),
				IL8N.IL8NHelper._getstring(category, "S290", "Windows Key"),
				IL8N.IL8NHelper._getstring(category, "S291", "Make and Model"),
				IL8N.IL8NHelper._getstring(category, "S292", "Memory Banks"),
				"CPUs",
				IL8N.IL8NHelper._getstring(category, "S295", "System Slots"),
				"NICs",
				"DEP",
				IL8N.IL8NHelper._getstring(category, "S298", "OS Manufacturer"),
				IL8N.IL8NHelper._getstring(category, "S299", "OS Version"),
				IL8N.IL8NHelper._getstring(category, "S300", "OS Caption"),
				IL8N.IL8NHelper._getstring(category, "S301", "OS Virtual Memory"),
				IL8N.IL8NHelper._getstring(category, "S302", "OS System Directory"),
				IL8N.IL8NHelper._getstring(category, "S303", "OS Windows Directory"),
				IL8N.IL8NHelper._getstring(category, "S168", "OS Install Date"),
				IL8N.IL8NHelper._getstring(category, "S224", "Desktop Monitors"),
				IL8N.IL8NHelper._getstring(category, "S24", "Miscellaneous"),
				"MS Office Version"
			}, _formatHeader);

			// count is the sheet row. Because data starts at row 2, the break at count > maxRows +
			// 1 allows at most maxRows computers; for example, maxRows 100 fills rows 2 to 101.
			int maxRows = GetMaxRows(list.Count);
			int count = 2;
			// The major-applications map is loaded once per domain, keyed by computer id, and
			// shared by every row call for the Office column.
			Dictionary<int, List<Application>> domainWindowsMajorAppsByComputer = data.GetDomainWindowsMajorAppsByComputer(domainId);

			foreach (KeyValuePair<string, Computer> H in list) {
				if (count > (maxRows + 1))
					break;

				// A failure for one computer is swallowed. count still advances, so if the
				// exception comes before the row is written, that sheet row is left empty.
				try {
					AddDetailedComputerTableRow(sheet, data, H.Key, H.Value, count, reportStyle, domainWindowsMajorAppsByComputer);
				} catch { }
				count++;
			}

			// resize columns
			SetColumnWidths(ref sheet, 1, 32, 40);
			SetColumnWidth(ref sheet, 32, 40);

			book.Sheets.Add(sheet);
		}




		/// <summary>
		/// Appends cell values in the order of the header row written by ComputerDetailsForDomain
		/// and writes them to the given sheet row.
		/// </summary>
		public static void AddDetailedComputerTableRow(Worksheet sheet, AssessmentData data, string computerName, Computer computer, int row, IReportStyle reportStyle, Dictionary<int, List<Application>> majorApps)
		{
			List<string> values = new List<string>();
			values.Add(computerName);

			values.Add(computer.osBestValue);

			// ProcessorName is preferred whenever it is non-empty; Cpu is the fallback.
			string cpu = computer.Cpu;
			if (!string.IsNullOrEmpty(computer.ProcessorName))
				cpu = computer.ProcessorName;
			values.Add(cpu);

			string ram = "";
			// A RAM value of "0" or "" gives a blank cell. Any other non-whitespace value gets "
			// MB" appended, so "8192" becomes "8192 MB".
			if (computer.Ram != "0" && computer.Ram != "")
			{
				ram = computer.Ram;
				if (ram.Trim().Length > 0)
					ram = ram + " MB";
			}
			values.Add(ram);

			string dns = computer.DnsEntries;

			// GetAllDnsEntries combines the computer's IP addresses with its stored DNS entries,
			// and the result is joined with ", ".
			List<string> allDns = data.GetAllDnsEntries(computer.IpAddresses, dns);

			dns = string.Join(", ", allDns.ToArray());

			values.Add(computer.IpAddresses);
			values.Add(dns);
			string lastLogin = "";
			lastLogin = computer.LastLogin;
			// An empty or null last login shows _neverString; any other value is passed through
			// the report style's date-with-time formatting.
			if(string.IsNullOrEmpty(computer.LastLogin)){
				lastLogin = _neverString;
			}

			else{
				lastLogin = reportStyle.GetDateFormattedWithTime(computer.LastLogin);
			}

			values.Add(lastLogin);
			// Event-log text is passed through CleanUpString only when it has non-whitespace
			// content. Scheduled tasks are cut to 32,767 characters, the most Excel holds in one
			// cell.
			if (computer.SystemEventLog.Trim().Length > 0)
				values.Add(OfficeApiUtil.CleanUpString(computer.SystemEventLog));
			else
				values.Add("");

			if (computer.ApplicationEventLog.Trim().Length > 0)
				values.Add(OfficeApiUtil.CleanUpString(computer.ApplicationEventLog));
			else
				values.Add("");
			if (computer.ScheduledTasks.Trim().Length > 0){
				values.Add(OfficeApiXlsUtil.TruncateTo32767Chars(computer.ScheduledTasks));
			}
			else{
				values.Add("");
			}


			// Ports are looked up for every comma-separated IP of the computer. The descriptions
			// are then joined with ", ", and empty ones are skipped.
			string[] list = computer.IpAddresses.Split(new char[] { ',' });
			List<Port> listening = data.GetListeningPortsForComputerByIps(list);

			string pList = "";

			foreach (Port port in listening){
				string value = port.GetDescription();

				if (value == "")
					continue;
				else if (pList == "")
					pList = value;
				else
					pList = pList + ", " + value;
			}
			values.Add(pList);
			StringBuilder disk = new StringBuilder();
			if (computer.Disks.Count > 0)
			{
				foreach (Disk d in computer.Disks)
				{
                    // Writes one line per Windows disk. AppendLinesLinuxDiskCapacity may then add
                    // Linux capacity lines to the same builder, and the cell is blank only if
                    // neither source added anything.
                    disk.AppendLine(d.Drive + " " + d.Avail + " GB " + _freeString + " / " + d.Total + " " + _GBtotalString);
				}
			}

            computer.AppendLinesLinuxDiskCapacity(ref disk, _freeString, _freeString);
            if (disk.Length > 0)
				values.Add(disk.ToString());
			else
				values.Add("");

			if (computer.ServiceTag.Trim().Length > 0)
				values.Add(computer.ServiceTag);
			else
				values.Add("");

			if (computer.CpuCount.Trim().Length > 0)
				values.Add(computer.CpuCount);
			else
				values.Add("");

			if (computer.CpuCoreCount.Trim().Length > 0)
				values.Add(computer.CpuCoreCount);
			else
				values.Add("");

			if (computer.WindowsKey.Trim().Length > 0)
				values.Add(computer.WindowsKey);
			else
				values.Add("");

			if (computer.MakeModel.Trim().Length > 0)
				values.Add(computer.MakeModel);
			else
				values.Add("");

			List<string> memoryBanks = GetMemoryBanks(computer);
			if (memoryBanks.Count > 0)
				values.Add(string.Join(Environment.NewLine, memoryBanks));
			else
				values.Add("");

			StringBuilder cpus = new StringBuilder();
			if (computer.Cpus.Count > 0)
			{
				// The CPU block starts with a "CPUs:" line, followed by one "name : tag-cores"
				// line per processor.
				cpus.AppendLine("CPUs:");
				foreach (Cpu processor in computer.Cpus)
				{
					cpus.AppendLine(processor.Name + " : " + processor.Tag + "-" + processor.Cores);
				}
			}
			if (cpus.Length > 0)
				values.Add(cpus.ToString());
			else
				values.Add("");

			StringBuilder systemSlots = new StringBuilder();
			if (computer.SystemSlots.Count > 0)
			{
				foreach (SystemSlot slot in computer.SystemSlots)
				{
					systemSlots.AppendLine(slot.Name + " : " + slot.Slot + "-" + slot.Usage + "-" + slot.Status);
				}
			}
			if (systemSlots.Length > 0)
				values.Add(systemSlots.ToString());
			else
				values.Add("");

			StringBuilder nic = new StringBuilder();
			if (computer.Nics.Count > 0)
			{
				// Windows NIC records take precedence. Linux NICs are used only when there are
				// none, and the loopback interface "lo" is skipped.
				foreach (Nic n in computer.Nics)
				{
					nic.AppendLine(n.MacAddress + " : " + n.IpAddresses + "-" + n.ServiceName + "-" + n.Caption);
				}
			} else if (computer.linuxComputer != null && computer.linuxComputer.nics.Count > 0) {
				foreach (LinuxNic n in computer.linuxComputer.nics)
				{
					if (n.name == "lo")
						continue;
					nic.AppendLine(n.macAddress + " : " + n.ip + "/" + n.netmask + "-" + n.name);
				}
			}

			if (nic.Length > 0)
				values.Add(nic.ToString());
			else
				values.Add("");

			// The eight OS detail values, from DEP to install date, are appended only when Os is
			// not null.
			if (computer.Os != null){
				if (computer.Os.Dep.Trim().Length > 0)
					values.Add(computer.Os.Dep);
				else
					values.Add("");

				if (computer.Os.Manufacturer.Trim().Length > 0)
					values.Add(computer.Os.Manufacturer);
				else
					values.Add("");

				if (computer.Os.OsVersion.Trim().Length > 0)
					values.Add(computer.Os.OsVersion);
				else
					values.Add("");

				if (computer.Os.Caption.Trim().Length > 0)
					values.Add(computer.Os.Caption);
				else
					values.Add("");

				if (computer.Os.VirtualMemory.Trim().Length > 0)
					values.Add(computer.Os.VirtualMemory);
				else
					values.Add("");

				if (computer.Os.SystemDir.Trim().Length > 0)
					values.Add(computer.Os.SystemDir);
				else
					values.Add("");

				if (computer.Os.WindowsDir.Trim().Length > 0)
					values.Add(computer.Os.WindowsDir);
				else
					values.Add("");

				if (computer.Os.InstallDate.Trim().Length > 0)
					values.Add(reportStyle.GetDateFormattedWithTime(computer.Os.InstallDate));
				else
					values.Add("");
			}

			// The monitor count is written only when WmiWorks is true and DesktopMonitorCount
			// parses as an integer; otherwise the cell is blank.
			if (computer.WmiWorks) {
				int monitors = 0;
				if (Int32.TryParse(computer.DesktopMonitorCount, out monitors))
				{
					values.Add(monitors.ToString());
				}
				else
				{
					values.Add("");
				}
			}
			else
			{
				values.Add("");
			}

			string miscellaneous = NetworkAssessmentModel.GetOsSpecificText(computer);

			values.Add(miscellaneous);

            //this is for Office version
            List<Application> windowsApplications = new List<Application>();
            // Computers missing from the map get an empty application list. Only names containing
            // "Microsoft Office" (case-sensitive) are kept, each as "Name - Version" followed by a
            // newline, and the results are concatenated.
            if (majorApps.ContainsKey(computer.Id))
                windowsApplications = majorApps[computer.Id];

            List<string> apps = new List<string>();
            foreach (Application application in windowsApplications)
            {
                if (application.Name.Contains("Microsoft Office"))
                {
                    string appToAdd = $"{application.Name} - {application.Version} \n";

                    apps.Add(appToAdd);
                }
            }

            if (apps.Count > 0)
            {
                string version = String.Join("", apps.ToArray());
                values.Add(version);
            }
            else
                values.Add("");

            CellFormat format = _formatTop;

			// Striping here follows the parity of the sheet row itself: odd rows use the alternate
			// top-aligned format. row is passed by value, so the increment in the next call has no
			// effect on the caller.
			if (row % 2 == 1)
				format = _formatAltTop;

			AddToSheet(ref sheet, row++, values.ToArray(), format);
		}
		#endregion
	}
}
