/*
 * Builds an Excel workbook that reports missing Linux package updates, with a summary tab and one
 * or more details tabs for each domain that has Linux computers. Generate fetches those domains
 * from the assessment data and creates a LinuxMissingPatches for each one. It then calls
 * AddDomainSummarySheet and AddDomainDetailsSheets, so each domain's summary tab is followed by
 * its details tabs. The summary tab lists one row per computer with its update counts. The details
 * tab lists one row per issue from the computer's first patch record, or one status row when the
 * computer has no patch records. Three helpers turn issue score strings into red bold, red or
 * plain cell formats. A details tab that would pass the worksheet row limit is closed and
 * continued on a new, uniquely named tab.
 */
using System.Collections.Generic;
using Independentsoft.Office.Spreadsheet;
using System.IO;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.linux;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.IL8N.IL8NHelper;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using System;

namespace NetworkAssessment.Reports.ComplianceManagerGRC {
    public class LinuxPatchAssuranceDetailsExcel {
        /// <summary>
        /// Category key passed to _getstring for every header and message string in this class.
        /// </summary>
        public const string category = "Linux Patch Assurance Details";

        /// <summary>
        /// Returns the saved workbook as bytes. When no domain has Linux computers, the loop adds
        /// no sheets before the save.
        /// </summary>
        public byte[] Generate(AssessmentData ad) {
			using (MemoryStream outputStream = new MemoryStream()) 
			{
				Workbook book = new Workbook();

				List<int> domainIds=ad.GetDomainIdsWithLinuxComputers();
				// Domain ids are resolved to SqlDomain objects once. The same dictionary is later
				// passed to the details method for per-computer domain lookups.
				Dictionary<int, SqlDomain> domainIdsDomainsWithLinuxComputersDict=ad.GetDomainIdsDomainsWithLinuxComputersDict(domainIds);
				
				List<LinuxComputerPatchInfo> linuxdataList =new List<LinuxComputerPatchInfo>();
				
				foreach(SqlDomain domain in domainIdsDomainsWithLinuxComputersDict.Values) 
				{
					// Built per domain id and shared by both sheet methods, which each walk its
					// ComputerIdsAndLinuxComputerPatchInfosDict.
					LinuxMissingPatches linuxMissingPatches = new LinuxMissingPatches(ad, domain.id);
					
					// The summary is added first so that each domain's summary tab comes before
					// its details tabs in the workbook.
					AddDomainSummarySheet(ref book, domain, linuxMissingPatches);

					AddDomainDetailsSheets(ref book, domain, linuxMissingPatches, ad, domainIdsDomainsWithLinuxComputersDict);
				}
				
				book.Save(outputStream);
				
				return outputStream.ToArray();
			}


        }
        /// <summary>
        /// Adds one tab titled Summary plus the domain name. Under a seven-column header row it
        /// lists each Linux computer with its IP, operating system and four update counts, and sets
        /// an autofilter over the header and data rows.
        /// </summary>
        public void AddDomainSummarySheet(ref Workbook book, SqlDomain domain, LinuxMissingPatches linuxMissingPatches)
        {

            var util = new CMGRCExcelUtil();


			util.BookStylesMasterCellFormatsAddIntegerNumberFormatId1(ref book);


			string INT_INFORM_WORKSHEETS_SHEET_TITLE = _getstring(category, "S1", "Linux Patch Assurance Summary");
			string INT_INFORM_WORKSHEETS_COLUMN_HEADER_IMAGED_STORAGE_LOCATION = _getstring(category, "S3", "IP Address");
			string INT_INFORM_WORKSHEETS_COLUMN_HEADER_CAN_BE_RESTORED_TO_DEDICATED = _getstring(category, "S4", "Operating System");
			string INT_INFORM_WORKSHEETS_COLUMN_HEADER_CAN_BE_RESTORED_TO_AFJ = _getstring(category, "S5", "Missing Critical Security Updates");
			string INT_INFORM_WORKSHEETS_COLUMN_HEADER_HAS_BEEN_TESTED_AND_VALIDATED = _getstring(category, "S6", "Missing Critical Updates");
			string INT_INFORM_WORKSHEETS_COLUMN_HEADER_IS_VALIDATION_DISK_LOCATION_CORRECT = _getstring(category, "S7", "Missing Other Updates");
			string INT_INFORM_WORKSHEETS_COLUMN_HEADER_IS_TEST_DISK_LOCATION_CORRECT = _getstring(category, "S8", "Total Missing Updates");

			string INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_COLUMN_HEADER_ComputerName = _getstring(category, "S9", "Computer Name");
			string INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_COLUMN_HEADER_Issue = _getstring(category, "S10", "Issue");
			string INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_COLUMN_HEADER_Result = _getstring(category, "S11", "Result");
			string INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_COLUMN_HEADER_Assessment = _getstring(category, "S12", "Assessment");

			string INT_INFORM_WORKSHEETS_LINUXPATCHASSURANCE_HEADER_SUMMARY = _getstring(category, "S13", "Summary");
			string INT_INFORM_WORKSHEETS_LINUXPATCHASSURANCE_HEADER_DOMAIN = _getstring(category, "S14", "Domain");
			string INT_INFORM_WORKSHEETS_LINUXPATCHASSURANCE_TEXT_NONE_DETECTED = _getstring(category, "S15", "None Detected");
			string INT_INFORM_WORKSHEETS_LINUXPATCHASSURANCE_TEXT_NO_UPDATES_MISSING = _getstring(category, "S16", "No Updates Missing");
			string INT_INFORM_WORKSHEETS_LINUXPATCHASSURANCE_TEXT_UP_TO_DATE = _getstring(category, "S17", "Up to Date");
			string INT_INFORM_WORKSHEETS_LINUXPATCHASSURANCE_TEXT_CANNOT_BE_ASSESSED = _getstring(category, "S18", "Missing updates status cannot be assessed. The necessary OS package manager was not detected as installed on the scanned computer.");

			CellFormat cmGrcSectionHeadingTextFormat = util.GetSectionHeadingFormat();
			CellFormat cmGrcRowColHeaderFormat = util.GetCmGrcBlueHeaderCellFormat();

			CellFormat cmGrcRowFormatNoForegroundColor = util.GetCmGrcRowFormatNoForegroundColor();
			CellFormat cmGrcRowNumberFormatRedBoldCmGrcBorder = util.GetCmGrcRowNumberFormatRedBoldCmGrcBorder();
			CellFormat cmGrcRowNumberFormatRedCmGrcBorder = util.GetCmGrcRowNumberFormatRedCmGrcBorder();
			CellFormat cmGrcRowNumberFormatNoForegroundColor = util.GetCmGrcRowNumberFormatNoForegroundColor();
			CellFormat cmGrcRowFormatRedBoldCmGrcBorder = util.GetCmGrcRowFormatRedBoldCmGrcBorder();
			CellFormat cmGrcRowFormatRedCmGrcBorder = util.GetCmGrcRowFormatRedCmGrcBorder();
			CellFormat cmGrcRowFormatBoldCmGrcBorder = util.GetCmGrcRowFormatBoldCmGrcBorder();

			// Excel caps sheet names at 31 characters. "Summary-" plus a 40-character domain name
			// is 48 characters, so TruncateTo31Chars has to shorten it.
			string origSheetTitle= INT_INFORM_WORKSHEETS_LINUXPATCHASSURANCE_HEADER_SUMMARY + "-" + domain.Name;

			string finalSheetTitle = OfficeApiXlsUtil.TruncateTo31Chars(origSheetTitle); 
			
			Worksheet sheet = new Worksheet(finalSheetTitle);

			Cell sheetTitleCell = new Cell(INT_INFORM_WORKSHEETS_SHEET_TITLE);
			sheetTitleCell.Format = cmGrcSectionHeadingTextFormat;
			sheet[1, 1] = sheetTitleCell;

			Cell domainTitleCell = new Cell(domain.name);
			domainTitleCell.Format = cmGrcSectionHeadingTextFormat;
			sheet[1, 3] = domainTitleCell;


			// Column headers go on row 5, and data starts at row 6.
			int rowCounter = 5;

			// Each AddFormatted...CellToCurrentRow call advances cellCounter through ref, so cells
			// fill left to right. It must be reset to 0 before every new row.
			int cellCounter = 0;

			util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_COLUMN_HEADER_ComputerName, cmGrcRowColHeaderFormat, ref sheet, ref cellCounter, rowCounter);
			util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_COLUMN_HEADER_IMAGED_STORAGE_LOCATION, cmGrcRowColHeaderFormat, ref sheet, ref cellCounter, rowCounter);
			util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_COLUMN_HEADER_CAN_BE_RESTORED_TO_DEDICATED, cmGrcRowColHeaderFormat, ref sheet, ref cellCounter, rowCounter);
			util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_COLUMN_HEADER_CAN_BE_RESTORED_TO_AFJ, cmGrcRowColHeaderFormat, ref sheet, ref cellCounter, rowCounter);
			util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_COLUMN_HEADER_HAS_BEEN_TESTED_AND_VALIDATED, cmGrcRowColHeaderFormat, ref sheet, ref cellCounter, rowCounter);
			util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_COLUMN_HEADER_IS_VALIDATION_DISK_LOCATION_CORRECT, cmGrcRowColHeaderFormat, ref sheet, ref cellCounter, rowCounter);
			util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_COLUMN_HEADER_IS_TEST_DISK_LOCATION_CORRECT, cmGrcRowColHeaderFormat, ref sheet, ref cellCounter, rowCounter);


			// Moves to the first data row, 6.
			rowCounter++;

			foreach(KeyValuePair<int, LinuxComputerPatchInfo> kvp in linuxMissingPatches.ComputerIdsAndLinuxComputerPatchInfosDict) {
				int computerId=kvp.Key;
				LinuxComputerPatchInfo linuxComputerPatchInfo=kvp.Value;
				
				// Restarts at the first column for this computer's row.
				cellCounter = 0;

        
				util.AddFormattedStringCellToCurrentRow(linuxComputerPatchInfo.ComputerName, cmGrcRowFormatNoForegroundColor, ref sheet, ref cellCounter, rowCounter);
				util.AddFormattedStringCellToCurrentRow(linuxComputerPatchInfo.IPAddress, cmGrcRowFormatNoForegroundColor, ref sheet, ref cellCounter, rowCounter);
				util.AddFormattedStringCellToCurrentRow(linuxComputerPatchInfo.OperatingSystem, cmGrcRowFormatNoForegroundColor, ref sheet, ref cellCounter, rowCounter);

				// With patch data, the four count columns get integers. Without it they get
				// dashes, so every row still spans all seven columns.
				if(linuxComputerPatchInfo.HasPatchData) {
					
					bool useRedBoldText1=false;
					// Any missing critical security update turns that count cell red bold, and a
					// zero stays plain.
					if(linuxComputerPatchInfo.MissingCriticalSecurity>0) {
						useRedBoldText1 = true;
					}
					
					bool useRedBoldText2=false;
					// Any missing important patch makes its count cell red but not bold.
					if(linuxComputerPatchInfo.MissingImportantPatches>0) {
						useRedBoldText2 = true;
					}
					
					
					if(useRedBoldText1) {
						util.AddFormattedIntCellToCurrentRow(linuxComputerPatchInfo.MissingCriticalSecurity, cmGrcRowNumberFormatRedBoldCmGrcBorder, ref sheet, ref cellCounter, rowCounter);
					} else {
						util.AddFormattedIntCellToCurrentRow(linuxComputerPatchInfo.MissingCriticalSecurity, cmGrcRowNumberFormatNoForegroundColor, ref sheet, ref cellCounter, rowCounter);
					}
					
					if(useRedBoldText2) {
						util.AddFormattedIntCellToCurrentRow(linuxComputerPatchInfo.MissingImportantPatches, cmGrcRowNumberFormatRedCmGrcBorder, ref sheet, ref cellCounter, rowCounter);
					} else {
						util.AddFormattedIntCellToCurrentRow(linuxComputerPatchInfo.MissingImportantPatches, cmGrcRowNumberFormatNoForegroundColor, ref sheet, ref cellCounter, rowCounter);
					}					
					
					util.AddFormattedIntCellToCurrentRow(linuxComputerPatchInfo.MissingOtherPatches, cmGrcRowNumberFormatNoForegroundColor, ref sheet, ref cellCounter, rowCounter);
					util.AddFormattedIntCellToCurrentRow(linuxComputerPatchInfo.GetMissingTotalPatches(), cmGrcRowNumberFormatNoForegroundColor, ref sheet, ref cellCounter, rowCounter);
				
				} else {
					util.AddFormattedStringCellToCurrentRow("-", cmGrcRowFormatNoForegroundColor, ref sheet, ref cellCounter, rowCounter);
					util.AddFormattedStringCellToCurrentRow("-", cmGrcRowFormatNoForegroundColor, ref sheet, ref cellCounter, rowCounter);
					util.AddFormattedStringCellToCurrentRow("-", cmGrcRowFormatNoForegroundColor, ref sheet, ref cellCounter, rowCounter);
					util.AddFormattedStringCellToCurrentRow("-", cmGrcRowFormatNoForegroundColor, ref sheet, ref cellCounter, rowCounter);
				}
				rowCounter++;
			}
			
			// rowCounter points one past the last written row, so it is stepped back. For example,
			// three computers fill rows 6 to 8, rowCounter ends at 9 and the filter becomes A5:G8.
			// With no computers the filter is A5:G5, covering the header alone.
			rowCounter--;
			
			sheet.AutoFilter = new AutoFilter("A5:G"+rowCounter.ToString());


			// Widths are given for columns 1 to 7 in the same order as the header cells.
			XlsxFormatHelper.SetColumnWidths(ref sheet, new[] { 1, 2, 3, 4, 5, 6, 7 }, new[] { 30, 30, 40, 35,30,30, 30 });

			book.Sheets.Add(sheet);

		}
		
		/// <summary>
		/// Adds a tab titled Details plus the domain name, with a five-column header in row 1. For
		/// each computer it writes one row per issue in its first patch record, coloured by score,
		/// or one status row when the computer has no patch records. ad supplies the patch records
		/// and book receives each finished tab.
		/// </summary>
		public void AddDomainDetailsSheets(ref Workbook book, SqlDomain domain, LinuxMissingPatches linuxMissingPatches, AssessmentData ad, Dictionary<int, SqlDomain> domainIdsDomainsWithLinuxComputersDict)
		{
			// Holds the titles of details tabs already added during this call, so an overflow tab
			// gets a name distinct from the ones before it.
			List<string> existingTabTitles=new List<string>();

			var util = new CMGRCExcelUtil();

			util.BookStylesMasterCellFormatsAddIntegerNumberFormatId1(ref book);


			string INT_INFORM_WORKSHEETS_SHEET_TITLE = _getstring(category, "S1", "Linux Patch Assurance Summary");
			string INT_INFORM_WORKSHEETS_COLUMN_HEADER_IMAGED_STORAGE_LOCATION = _getstring(category, "S3", "IP Address");
			string INT_INFORM_WORKSHEETS_COLUMN_HEADER_CAN_BE_RESTORED_TO_DEDICATED = _getstring(category, "S4", "Operating System");
			string INT_INFORM_WORKSHEETS_COLUMN_HEADER_CAN_BE_RESTORED_TO_AFJ = _getstring(category, "S5", "Missing Critical Security Updates");
			string INT_INFORM_WORKSHEETS_COLUMN_HEADER_HAS_BEEN_TESTED_AND_VALIDATED = _getstring(category, "S6", "Missing Critical Updates");
			string INT_INFORM_WORKSHEETS_COLUMN_HEADER_IS_VALIDATION_DISK_LOCATION_CORRECT = _getstring(category, "S7", "Missing Other Updates");
			string INT_INFORM_WORKSHEETS_COLUMN_HEADER_IS_TEST_DISK_LOCATION_CORRECT = _getstring(category, "S8", "Total Missing Updates");

			string INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_COLUMN_HEADER_ComputerName = _getstring(category, "S9", "Computer Name");
			string INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_COLUMN_HEADER_Issue = _getstring(category, "S10", "Issue");
			string INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_COLUMN_HEADER_Result = _getstring(category, "S11", "Result");
			string INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_COLUMN_HEADER_Assessment = _getstring(category, "S12", "Assessment");

			string INT_INFORM_WORKSHEETS_LINUXPATCHASSURANCE_HEADER_SUMMARY = _getstring(category, "S13", "Summary");
			string INT_INFORM_WORKSHEETS_LINUXPATCHASSURANCE_HEADER_DOMAIN = _getstring(category, "S14", "Domain");
			string INT_INFORM_WORKSHEETS_LINUXPATCHASSURANCE_TEXT_NONE_DETECTED = _getstring(category, "S15", "None Detected");
			string INT_INFORM_WORKSHEETS_LINUXPATCHASSURANCE_TEXT_NO_UPDATES_MISSING = _getstring(category, "S16", "No Updates Missing");
			string INT_INFORM_WORKSHEETS_LINUXPATCHASSURANCE_TEXT_UP_TO_DATE = _getstring(category, "S17", "Up to Date");
			string INT_INFORM_WORKSHEETS_LINUXPATCHASSURANCE_TEXT_CANNOT_BE_ASSESSED = _getstring(category, "S18", "Missing updates status cannot be assessed. The necessary OS package manager was not detected as installed on the scanned computer.");

			string INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_TITLE_Details = _getstring(category, "S19", "Details");

			CellFormat cmGrcSectionHeadingTextFormat = util.GetSectionHeadingFormat();
			CellFormat cmGrcRowColHeaderFormat = util.GetCmGrcBlueHeaderCellFormat();

			CellFormat cmGrcRowFormatNoForegroundColor = util.GetCmGrcRowFormatNoForegroundColor();
			CellFormat cmGrcRowNumberFormatRedBoldCmGrcBorder = util.GetCmGrcRowNumberFormatRedBoldCmGrcBorder();
			CellFormat cmGrcRowNumberFormatRedCmGrcBorder = util.GetCmGrcRowNumberFormatRedCmGrcBorder();
			CellFormat cmGrcRowNumberFormatNoForegroundColor = util.GetCmGrcRowNumberFormatNoForegroundColor();
			CellFormat cmGrcRowFormatRedBoldCmGrcBorder = util.GetCmGrcRowFormatRedBoldCmGrcBorder();
			CellFormat cmGrcRowFormatRedCmGrcBorder = util.GetCmGrcRowFormatRedCmGrcBorder();
			CellFormat cmGrcRowFormatBoldCmGrcBorder = util.GetCmGrcRowFormatBoldCmGrcBorder();

			// Base title for every details tab of this domain, shortened to 31 characters by
			// GetUniqueTruncatedText.
			string origSheetTitle= INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_TITLE_Details + "-" + domain.Name;

			string finalSheetTitle = OfficeApiXlsUtil.GetUniqueTruncatedText(existingTabTitles, origSheetTitle, 31); 
			
			Worksheet detailsSheet = new Worksheet(finalSheetTitle);

			// Despite its name this is the current row: 1 for the headers, then advanced once for
			// each data row written.
			int headerRowIndex=1;
			int cellCounter = 0;

			util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_COLUMN_HEADER_ComputerName, cmGrcRowColHeaderFormat, ref detailsSheet, ref cellCounter, headerRowIndex);
			util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_COLUMN_HEADER_IMAGED_STORAGE_LOCATION, cmGrcRowColHeaderFormat, ref detailsSheet, ref cellCounter, headerRowIndex);
			util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_COLUMN_HEADER_Issue, cmGrcRowColHeaderFormat, ref detailsSheet, ref cellCounter, headerRowIndex);
			util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_COLUMN_HEADER_Result, cmGrcRowColHeaderFormat, ref detailsSheet, ref cellCounter, headerRowIndex);
			util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_COLUMN_HEADER_Assessment, cmGrcRowColHeaderFormat, ref detailsSheet, ref cellCounter, headerRowIndex);
			headerRowIndex++;

			foreach(KeyValuePair<int, LinuxComputerPatchInfo> kvp in linuxMissingPatches.ComputerIdsAndLinuxComputerPatchInfosDict) {
				int computerId=kvp.Key;
				LinuxComputerPatchInfo linuxComputerPatchInfo=kvp.Value;
				
				// Patch records are queried per computer, and only the first entry's issues are
				// read below.
				List<LinuxCompPkgPatchData> linuxPatches=ad.GetLinuxPatches(linuxComputerPatchInfo.ComputerId);


				bool useRedBoldText=false;
				bool useRedText=false;
				bool useBlackText=false;

				// Works out a computer-level colour from the issues, used for the name and IP
				// cells of every issue row. The flags must start false because the helper only
				// ever sets them to true.
				CalculateComputerIpAddressColor(linuxPatches, ref useRedBoldText, ref useRedText, ref useBlackText);


				if(linuxPatches.Count>0) {

					LinuxCompPkgPatchData linuxPatch=linuxPatches[0];

					int issueCount=linuxPatch.issues.Count;

					// 1,048,576 is the row count of an xlsx worksheet. At row 1,048,000 with 600
					// issues, the sum is 1,048,600, which exceeds the limit, so a new tab is
					// started before any of this computer's rows are written.
					if(headerRowIndex + issueCount > 1048576) {
						// not enough rows available for these issues to add these issue rows to the current sheet

						// add current worksheet to the book
						book.Sheets.Add(detailsSheet);

						// The title is recorded before GetUniqueTruncatedText is called again with
						// the same base text, so the new call sees it among the existing titles.
						existingTabTitles.Add(finalSheetTitle);

						//create a new worksheet (with details column headers at top)
						finalSheetTitle = OfficeApiXlsUtil.GetUniqueTruncatedText(existingTabTitles, origSheetTitle, 31); 
			
						detailsSheet = new Worksheet(finalSheetTitle);
						// The new tab repeats the header row, and data continues from row 2.
						headerRowIndex=1;
						cellCounter = 0;

						util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_COLUMN_HEADER_ComputerName, cmGrcRowColHeaderFormat, ref detailsSheet, ref cellCounter, headerRowIndex);
						util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_COLUMN_HEADER_IMAGED_STORAGE_LOCATION, cmGrcRowColHeaderFormat, ref detailsSheet, ref cellCounter, headerRowIndex);
						util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_COLUMN_HEADER_Issue, cmGrcRowColHeaderFormat, ref detailsSheet, ref cellCounter, headerRowIndex);
						util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_COLUMN_HEADER_Result, cmGrcRowColHeaderFormat, ref detailsSheet, ref cellCounter, headerRowIndex);
						util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_LinuxPatchAssuranceDetails_COLUMN_HEADER_Assessment, cmGrcRowColHeaderFormat, ref detailsSheet, ref cellCounter, headerRowIndex);
						headerRowIndex++;
					}

					// Restarts at column A for this computer's rows.
					cellCounter = 0;


					string domainName=domainIdsDomainsWithLinuxComputersDict[linuxComputerPatchInfo.DomainId].Name;


					// based on result, determine which cell format to use (Normal black, Red Text, Red Bold Text)
					CellFormat currentRowCellFormat = GetCellFormatRedBoldOrBlack(useRedBoldText, useRedText, cmGrcRowFormatRedBoldCmGrcBorder, cmGrcRowFormatRedCmGrcBorder, cmGrcRowFormatNoForegroundColor);


					if(linuxPatches.Count > 0) {
						if(linuxPatch.issues.Count > 0) {
							foreach(MbsaIssue mbsaIssue in linuxPatch.issues) {
								cellCounter = 0;


								bool useRedBoldText1=false;
								bool useRedText1=false;
								bool useBlackText1=false;

								// Works out an issue-level colour from this issue's score alone.
								// Fresh false flags for each issue keep one issue's colour from
								// carrying over to the next.
								CalculateIssueResultAssessmentColor(mbsaIssue, ref useRedBoldText1, ref useRedText1, ref useBlackText1);

								// based on result, determine which cell format to use (Normal black, Red Text, Red Bold Text)
								CellFormat currentRowCellFormat1 = GetCellFormatRedBoldOrBlack(useRedBoldText1, useRedText1, cmGrcRowFormatRedBoldCmGrcBorder, cmGrcRowFormatRedCmGrcBorder, cmGrcRowFormatNoForegroundColor);
				
				

								// Name and IP use the computer-level format, while the three issue
								// cells use the issue-level one. A computer with any critical
								// failure therefore shows red bold name and IP cells even on the
								// rows of its passing issues.
								util.AddFormattedStringCellToCurrentRow(linuxComputerPatchInfo.ComputerName, currentRowCellFormat, ref detailsSheet, ref cellCounter, headerRowIndex);
								util.AddFormattedStringCellToCurrentRow(linuxComputerPatchInfo.IPAddress, currentRowCellFormat, ref detailsSheet, ref cellCounter, headerRowIndex);
								util.AddFormattedStringCellToCurrentRow(mbsaIssue.Issue, currentRowCellFormat1, ref detailsSheet, ref cellCounter, headerRowIndex);
								// Score fills the column headed Result, and Result fills the
								// column headed Assessment.
								util.AddFormattedStringCellToCurrentRow(mbsaIssue.Score, currentRowCellFormat1, ref detailsSheet, ref cellCounter, headerRowIndex);
								util.AddFormattedStringCellToCurrentRow(mbsaIssue.Result, currentRowCellFormat1, ref detailsSheet, ref cellCounter, headerRowIndex);
								headerRowIndex++;
							}
						}
					}
				} else {

					CellFormat computerDataRowFormatNoForeground = cmGrcRowFormatNoForegroundColor;
					cellCounter = 0;
					// With no patch records, HasPatchData separates an up-to-date computer, which
					// gets three fixed status texts, from one that could not be assessed. The
					// latter gets only name, IP and the explanation in the Issue column, leaving
					// the last two cells empty.
					if(linuxComputerPatchInfo.HasPatchData) {
						util.AddFormattedStringCellToCurrentRow(linuxComputerPatchInfo.ComputerName, computerDataRowFormatNoForeground, ref detailsSheet, ref cellCounter, headerRowIndex);
						util.AddFormattedStringCellToCurrentRow(linuxComputerPatchInfo.IPAddress, computerDataRowFormatNoForeground, ref detailsSheet, ref cellCounter, headerRowIndex);
						util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_LINUXPATCHASSURANCE_TEXT_NONE_DETECTED, computerDataRowFormatNoForeground, ref detailsSheet, ref cellCounter, headerRowIndex);
						util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_LINUXPATCHASSURANCE_TEXT_NO_UPDATES_MISSING, computerDataRowFormatNoForeground, ref detailsSheet, ref cellCounter, headerRowIndex);
						util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_LINUXPATCHASSURANCE_TEXT_UP_TO_DATE, computerDataRowFormatNoForeground, ref detailsSheet, ref cellCounter, headerRowIndex);
					} else {
						util.AddFormattedStringCellToCurrentRow(linuxComputerPatchInfo.ComputerName, computerDataRowFormatNoForeground, ref detailsSheet, ref cellCounter, headerRowIndex);
						util.AddFormattedStringCellToCurrentRow(linuxComputerPatchInfo.IPAddress, computerDataRowFormatNoForeground, ref detailsSheet, ref cellCounter, headerRowIndex);
						util.AddFormattedStringCellToCurrentRow(INT_INFORM_WORKSHEETS_LINUXPATCHASSURANCE_TEXT_CANNOT_BE_ASSESSED, computerDataRowFormatNoForeground, ref detailsSheet, ref cellCounter, headerRowIndex);
					}


					headerRowIndex++;
				}

			}
			
			// Steps back to the last written row. The filter spans A1 to column E of that row, and
			// the filter and column widths apply to the tab still open here, which is the last one
			// for this domain.
			headerRowIndex--;
			detailsSheet.AutoFilter = new AutoFilter("A1:E"+headerRowIndex.ToString());

			XlsxFormatHelper.SetColumnWidths(ref detailsSheet, new[] { 1, 2, 3, 4, 5 }, new[] { 30, 30, 30, 30,35 });

			book.Sheets.Add(detailsSheet);

		}
		
		// Establish the color for the assessment
		public void CalculateComputerIpAddressColor (List<LinuxCompPkgPatchData> linuxPatches, ref bool useRedBoldText, ref bool useRedText, ref bool useBlackText)
		{
			// Only the first patch record is scanned. A critical or critical-security failure sets
			// red bold and stops the scan, while a non-critical failure sets red and keeps
			// scanning in case a later issue is critical. For example, scores of non-critical then
			// critical end with both flags true, and GetCellFormatRedBoldOrBlack picks red bold.
			if (linuxPatches.Count > 0) {
				LinuxCompPkgPatchData linuxPatch=linuxPatches[0];
				if (linuxPatch.issues.Count > 0) {
					foreach (MbsaIssue mbsaIssue in linuxPatch.issues) {
						if (mbsaIssue.Score.Equals("Failed (critical, security)") || mbsaIssue.Score.Equals("Failed (critical)")) {
							useRedBoldText = true;
							break;
						}
						else if (mbsaIssue.Score.Equals("Failed (non-critical)")) {
							useRedText = true;
						}

					}
				}
			}
			// Black is set only when neither red flag ended up true, which includes the case of no
			// records or no issues.
			if (!useRedBoldText && !useRedText) {
				useBlackText = true;
			}

		}

		// Establish the color for the issue assessment
		public void CalculateIssueResultAssessmentColor (MbsaIssue mbsaIssue, ref bool useRedBoldText, ref bool useRedText, ref bool useBlackText)
		{
			// Scores are compared by exact, case-sensitive string equality, so any other text
			// falls through to black.
			if (mbsaIssue.Score.Equals("Failed (critical, security)") || mbsaIssue.Score.Equals("Failed (critical)")) {
				useRedBoldText = true;
			}
			else if (mbsaIssue.Score.Equals("Failed (non-critical)")) {
				useRedText = true;
			}
			if (!useRedBoldText && !useRedText) {
				useBlackText = true;
			}

		}
		
		
		// based on result, determine which cell format to use (Normal black, Red Text, Red Bold Text)
		public CellFormat GetCellFormatRedBoldOrBlack (bool useRedBoldText, bool useRedText, CellFormat cmGrcRowFormatRedBoldCmGrcBorder, CellFormat cmGrcRowFormatRedCmGrcBorder, CellFormat cmGrcRowFormatNoForegroundColor)
		{
			CellFormat result = null;
			// Red bold takes precedence over red, and anything else gets the plain format.
			if (useRedBoldText) {
				result = cmGrcRowFormatRedBoldCmGrcBorder;
			}
			else if (useRedText) {
				result = cmGrcRowFormatRedCmGrcBorder;
			}
			else {
				result = cmGrcRowFormatNoForegroundColor;
			}
			return result;
		}

    }
}
