/*
 * Builds a one-sheet spreadsheet checklist that lists CMMC practices by domain and level and marks
 * each one Yes, No, N/A, Yes w/CCW, Planned or partially implemented. GenerateAssessmentDocument
 * first runs SetStyles, which fills the shared static cell formats, then writes the title and
 * headings, then has GenerateChecklistItems walk every domain in a fixed order. Each row's status
 * and note come from the Issue checks through CreateL1Row, CreateL2Row or CreateL3Row, and AddRow
 * writes the row. One integer row counter, passed by ref, drives both the cell addresses and the
 * vertical merges of columns A, B and C. CalculateMaxLevel reads the access control worksheet to
 * decide how many levels appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using System.IO;
using NetworkAssessment.Survey.Util;
using System.Threading;
using NetworkAssessment.style;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Openvas;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.Util;
using System.Drawing;
using NetworkAssessment.Reports.CMMC;
using NetworkAssessment.IL8N;
using SecurityAssessment = global::NetworkAssessment.SecurityAssessment;
using Font = Independentsoft.Office.Spreadsheet.Font;
using Color = System.Drawing.Color;
using CMMCLevel1IssueTypeList = System.Collections.Generic.List<NetworkAssessment.Issue.CMMCLevel1IssueType>;


namespace NetworkAssessment.Reports.CMMC
{
	/// <summary>
	/// The only instance state is the two issue lists handed to every Issue check; the cell formats
	/// and the report style are static, so all instances share them and each SetStyles call
	/// replaces them. Nothing here clears the lists, so running an instance again hands the same
	/// list objects to the checks again. The class has no other lifecycle: construct it, then call
	/// GenerateAssessmentDocument or GenerateAssessmentDocumentBytes.
	/// </summary>
	public class CMMCAssessorChecklist
	{
		/// <summary>
		/// Key group passed to every IL8NHelper lookup in this class, together with a key such as
		/// "S213" and the English text for that key. Status texts built with these keys are later
		/// compared by AddRow and by
		/// UpdateInComplianceAndSeeStringsUsingDependencyComplianceStrings. Changing this value
		/// therefore changes both the displayed texts and the texts those comparisons expect.
		/// </summary>
		public const string category = "CMMCAssessorChecklist";
		/// <summary>
		/// Set from data.reportStyle at the start of each GenerateAssessmentDocument call. Because
		/// it is static, it keeps the style of the most recent run.
		/// </summary>
		private static IReportStyle _reportStyle = null;

		/// <summary>
		/// Static formats built by SetStyles and read directly by SetCheckListHeader and AddRow.
		/// SetStyles must run before either method, because until then these fields hold only their
		/// default value.
		/// </summary>
		private static CellFormat ColumnHeaderFormat;
		private static CellFormat ColumnSubHeaderFormat;
		private static CellFormat ColumnHeaderCenterFormat;
		private static CellFormat ColumnSubHeaderBoldFormat;
		private static CellFormat ColumnSubFormat;
		/// <summary>
		/// Status formats: AddRow picks one of these for column E by an exact match of the row's
		/// compliance text against the translated Yes, No, Partial, N/A, Yes w/CCW and Planned
		/// strings.
		/// </summary>
		private static CellFormat CellYesFormat;
		private static CellFormat CellNoFormat;
		private static CellFormat CellPartialFormat;
		private static CellFormat CellNAFormat;
		private static CellFormat CellCCWFormat;
		private static CellFormat CellPlannedFormat;

		/// <summary>
		/// Column A domain cells use ColumnCMMCCol1Format and column B level cells use
		/// CellLevelFormat. Columns C, D and F, and any unmatched status text, use
		/// CellDefaultFormat. Column G notes use IssuesFormat.
		/// </summary>
		private static CellFormat ColumnCMMCCol1Format;
		private static CellFormat CellDefaultFormat;
		private static CellFormat CellLevelFormat;
		private static CellFormat IssuesFormat;


		/// <summary>
		/// Every HasIssueLevel and mitigation call made by this instance receives these same two
		/// lists, so all rows of one checklist share them.
		/// </summary>
		private List<IssueDetail> networkIssues = new List<IssueDetail>();
		private List<IssueDetail> securityIssues = new List<IssueDetail>();

		public CMMCAssessorChecklist()
		{
		}

		/// <summary>
		/// One checklist row held as plain strings. The letter in each field name is the column
		/// that AddRow writes it to: A domain, B level, C capability, D practice, E compliance
		/// status, F evidence worksheet reference, G risk treatment note. Continuation rows pass
		/// empty strings for domain and capability, so those cells stay blank under the column A
		/// and column C merges.
		/// </summary>
		public class CMMCAssessorRow
		{
			public string ColADomain = "";
			public string ColBLevel = "";
			public string ColCCapability = "";
			public string ColDPracticeNumber = "";
			/// <summary>
			/// AddRow compares this text against the translated status strings to choose the column
			/// E format. The IA008 and SC003 partial paths overwrite it after the row is built.
			/// </summary>
			public string ColEInCompliance = "";
			public string ColFReferences = "";
			public string ColGIssues = "";

			public CMMCAssessorRow(string domain, string level, string capability, string practiceNumber, string inCompliance, string references, string issues)
			{
				ColADomain = domain;
				ColBLevel = level;
				ColCCapability = capability;
				ColDPracticeNumber = practiceNumber;
				ColEInCompliance = inCompliance;
				ColFReferences = references;
				ColGIssues = issues;
			}
		}

		public const bool CMMC_AC_OUTPUT_LOG = false;
		public const string CMMC_AC_OUTPUT_LOG_DIRECTORY = @"C:\temp\cmmcaclog.txt";
		public void LogCMMCAC(string logtext)
		{
			// only log on when output log is true
			if (CMMC_AC_OUTPUT_LOG == false)
			{
				return;
			}
		}




		/// <summary>
		/// Runs GenerateAssessmentDocument against an in-memory stream and returns the saved
		/// workbook bytes. Exceptions raised inside GenerateAssessmentDocument's try blocks are
		/// caught and logged there, so they never reach this method. In that case the array holds
		/// whatever was written before the failure, which may be nothing at all.
		/// </summary>
		public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, Survey.Model.Survey cIssueExceptionWorksheet, OpenVasBuilder ovb, string[] savedServices)
		{
			MemoryStream outMemory = new MemoryStream();
			GenerateAssessmentDocument(theme, reportStyle, data, securityData, wifiScans, surveys, cIssueExceptionWorksheet, ovb, outMemory, savedServices);
			// MemoryStream.ToArray copies the whole buffer regardless of the stream position, so
			// the stream does not need to be rewound after Save.
			return (outMemory.ToArray());
		}



		/// <summary>
		/// Rebuilds every static CellFormat from scratch on each call, so any change made to these
		/// objects during one run lasts only until the next call. GenerateAssessmentDocument calls
		/// this before it writes anything, which is what lets AddRow and SetCheckListHeader read
		/// the fields without further checks.
		/// </summary>
		public static void SetStyles()
		{

			// One border object is shared by every format below, so all styled cells get the same
			// thin black outline on all four sides.
			var border = new Border { Color = new BorderColor(Color.Black), Style = BorderStyle.Thin };
			var cellBorder = new CellBorder
			{
				Top = border,
				Right = border,
				Bottom = border,
				Left = border
			};

			ColumnHeaderFormat = new CellFormat();
			ColumnHeaderFormat.Alignment = new CellAlignment
			{
				HorizontalAlignment = HorizontalAlignment.Left,
				VerticalAlignment = VerticalAlignment.Center,
			};
			// Each solid pattern fill sets the foreground and background to the same colour.
			// Filled formats also set ApplyFill to true, while the default, level and issue
			// formats set it to false and have no fill.
			ColumnHeaderFormat.Fill = new Fill
			{
				Pattern = new PatternFill
				{
					Type = PatternType.Solid,
					ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 000, 000, 000) },
					BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 000, 000, 000) }
				}
			};

			// White bold 11pt text on the black header fill. The font colour is carried by a
			// DataBarColor wrapper around the System.Drawing colour.
			ColumnHeaderFormat.Font = new Font
			{
				Size = 11,
				Color = new DataBarColor(Color.FromArgb(255, 255, 255, 255)),
				Name = "Calibri",
				Bold = true
			};

			ColumnHeaderFormat.ApplyFill = true;
			ColumnHeaderFormat.Border = cellBorder;

			// Clone starts from the header format, and only the alignment is then replaced.
			// ColumnHeaderFormat itself keeps its left alignment.
			ColumnHeaderCenterFormat = ColumnHeaderFormat.Clone();
			ColumnHeaderCenterFormat.Alignment = new CellAlignment
			{
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Center

			};

			// Column SUB Header
			ColumnSubHeaderFormat = new CellFormat();
			ColumnSubHeaderFormat.Alignment = new CellAlignment
			{
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Center,
			};
			ColumnSubHeaderFormat.Fill = new Fill
			{
				Pattern = new PatternFill
				{
					Type = PatternType.Solid,
					ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 128, 128, 128) },
					BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 128, 128, 128) }
				}
			};

			ColumnSubHeaderFormat.Font = new Font
			{
				Size = 20,
				Color = new DataBarColor(Color.FromArgb(255, 000, 0, 0)),
				Name = "Calibri",
				Bold = false
			};

			ColumnSubHeaderFormat.Border = cellBorder;
			ColumnSubHeaderFormat.ApplyFill = true;

			// Column SUB Header BOLD
			ColumnSubHeaderBoldFormat = ColumnSubHeaderFormat.Clone();
			ColumnSubHeaderBoldFormat.Font = new Font
			{
				Size = 20,
				Color = new DataBarColor(Color.FromArgb(255, 255, 255, 255)),
				Name = "Calibri",
				Bold = true
			};
			ColumnSubHeaderBoldFormat.Alignment = new CellAlignment
			{
				HorizontalAlignment = HorizontalAlignment.Left,
				VerticalAlignment = VerticalAlignment.Center
			};

			// YES - 
			CellYesFormat = new CellFormat();
			CellYesFormat.Alignment = new CellAlignment
			{
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Default,
				WrapText = true,
			};
			// Yes uses a fill and font colour pair that CellCCWFormat repeats exactly, so Yes and
			// Yes w/CCW cells look the same and differ only in their text.
			CellYesFormat.Fill = new Fill
			{
				Pattern = new PatternFill
				{
					Type = PatternType.Solid,
					ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 198, 239, 206) },
					BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 198, 239, 206) }
				}
			};

			CellYesFormat.Font = new Font
			{
				Size = 11,
				Color = new DataBarColor(Color.FromArgb(255, 0, 97, 0)),
				Name = "Calibri",
				Bold = true
			};

			CellYesFormat.Border = cellBorder;
			CellYesFormat.ApplyFill = true;


			// NO - 
			CellNoFormat = new CellFormat();
			CellNoFormat.Alignment = new CellAlignment
			{
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Default,
				WrapText = true,

			};
			CellNoFormat.Fill = new Fill
			{
				Pattern = new PatternFill
				{
					Type = PatternType.Solid,
					ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 255, 199, 206) },
					BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 255, 199, 206) }
				}
			};

			CellNoFormat.Font = new Font
			{
				Size = 11,
				Color = new DataBarColor(Color.FromArgb(255, 156, 0, 6)),
				Name = "Calibri",
				Bold = true
			};


			CellNoFormat.Border = cellBorder;
			CellNoFormat.ApplyFill = true;


			// PARTIAL -
			CellPartialFormat = new CellFormat();
			CellPartialFormat.Alignment = new CellAlignment
			{
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Default,
				WrapText = true
			};

			// The partial font colour is read from another report's value: its ToString result
			// gets a '#' prefix and is parsed by ColorTranslator.FromHtml. That text must read as
			// hex colour digits without its own '#'. If parsing throws, SetStyles fails, the outer
			// catch in GenerateAssessmentDocument logs the error, and nothing is saved.
			var partialcolorvalue = CMMCDoDAssessmentScoreReport.iowColorBrownForOrange;
			CellPartialFormat.Fill = new Fill
			{
				Pattern = new PatternFill
				{
					Type = PatternType.Solid,
					ForegroundColor = new ForegroundColor { Color = ColorTranslator.FromHtml("#FFB765") },
					BackgroundColor = new BackgroundColor { Color = ColorTranslator.FromHtml("#FFB765") }
				}
			};

			CellPartialFormat.Font = new Font
			{
				Size = 11,
				Color = new DataBarColor(ColorTranslator.FromHtml("#" + partialcolorvalue.ToString())),
				Name = "Calibri",
				Bold = true
			};


			CellPartialFormat.Border = cellBorder;
			CellPartialFormat.ApplyFill = true;

			// NA -
			CellNAFormat = new CellFormat();
			CellNAFormat.Alignment = new CellAlignment
			{
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Default,
				WrapText = true,
			};
			CellNAFormat.Fill = new Fill
			{
				Pattern = new PatternFill
				{
					Type = PatternType.Solid,
					ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 242, 242, 242) },
					BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 242, 242, 242) }
				}
			};

			CellNAFormat.Font = new Font
			{
				Size = 11,
				Color = new DataBarColor(Color.FromArgb(255, 0, 0, 0)),
				Name = "Calibri",
				Bold = true
			};


			CellNAFormat.Border = cellBorder;
			CellNAFormat.ApplyFill = true;


			// PLANNED - 
			CellPlannedFormat = new CellFormat();
			CellPlannedFormat.Alignment = new CellAlignment
			{
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Default,
				WrapText = true,

			};
			// LemonChiffon is a named System.Drawing colour. Planned is the only status here whose
			// fill uses a named colour.
			CellPlannedFormat.Fill = new Fill
			{
				Pattern = new PatternFill
				{
					Type = PatternType.Solid,
					ForegroundColor = new ForegroundColor { Color = Color.LemonChiffon },
					BackgroundColor = new BackgroundColor { Color = Color.LemonChiffon }
				}
			};

			CellPlannedFormat.Font = new Font
			{
				Size = 11,
				Color = new DataBarColor(Color.FromArgb(255, 0, 0, 0)),
				Name = "Calibri",
				Bold = true
			};


			CellPlannedFormat.Border = cellBorder;
			CellPlannedFormat.ApplyFill = true;


			// CCW - 
			CellCCWFormat = new CellFormat();
			// Same fill and font values as CellYesFormat.
			CellCCWFormat.Alignment = new CellAlignment
			{
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Default,
				WrapText = true,
			};
			CellCCWFormat.Fill = new Fill
			{
				Pattern = new PatternFill
				{
					Type = PatternType.Solid,
					ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 198, 239, 206) },
					BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 198, 239, 206) }
				}
			};

			CellCCWFormat.Font = new Font
			{
				Size = 11,
				Color = new DataBarColor(Color.FromArgb(255, 0, 97, 0)),
				Name = "Calibri",
				Bold = true
			};

			CellCCWFormat.Border = cellBorder;
			CellCCWFormat.ApplyFill = true;

			// COLUMN SUB header format
			ColumnSubFormat = new CellFormat();
			ColumnSubFormat.Alignment = new CellAlignment
			{
				HorizontalAlignment = HorizontalAlignment.Left,
				VerticalAlignment = VerticalAlignment.Default,
				WrapText = true,
			};

			ColumnSubFormat.Fill = new Fill
			{
				Pattern = new PatternFill
				{
					Type = PatternType.Solid,
					ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 217, 217, 217) },
					BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 217, 217, 217) }
				}
			};

			ColumnSubFormat.Font = new Font
			{
				Size = 14,
				Color = new DataBarColor(Color.FromArgb(255, 0, 0, 0)),
				Name = "Calibri",
				Bold = true
			};

			ColumnSubFormat.Border = cellBorder;
			ColumnSubFormat.ApplyFill = true;


			// Cmmc Col1
			ColumnCMMCCol1Format = new CellFormat();
			// Column A domain cells have white bold text on a solid fill and wrap their text, so
			// long domain names fit the 24.43 width that SetCheckListHeader sets for column 1.
			ColumnCMMCCol1Format.Alignment = new CellAlignment
			{
				HorizontalAlignment = HorizontalAlignment.Left,
				VerticalAlignment = VerticalAlignment.Default,
				WrapText = true,
			};
			ColumnCMMCCol1Format.Fill = new Fill
			{
				Pattern = new PatternFill
				{
					Type = PatternType.Solid,
					ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 0, 112, 192) },
					BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 0, 112, 192) }
				}
			};

			ColumnCMMCCol1Format.Font = new Font
			{
				Size = 11,
				Color = new DataBarColor(Color.FromArgb(255, 255, 255, 255)),
				Name = "Calibri",
				Bold = true
			};

			ColumnCMMCCol1Format.Border = cellBorder;
			ColumnCMMCCol1Format.ApplyFill = true;

			// CELL - DEFAULT
			CellDefaultFormat = new CellFormat();
			// The default format has only a border and a black font, with no fill. It serves the
			// capability, practice and reference cells, and it is the fallback for any status text
			// AddRow does not recognise.
			CellDefaultFormat.Alignment = new CellAlignment
			{
				HorizontalAlignment = HorizontalAlignment.Left,
				VerticalAlignment = VerticalAlignment.Default,
				WrapText = true,
			};

			CellDefaultFormat.Font = new Font
			{
				Size = 11,
				Color = new DataBarColor(Color.FromArgb(255, 0, 0, 0)),
				Name = "Calibri",
				Bold = false
			};

			CellDefaultFormat.Border = cellBorder;
			CellDefaultFormat.ApplyFill = false;

			CellLevelFormat = new CellFormat();
			// Level cells are centred and top-aligned, so after MergeLevelCellsB the level text
			// sits at the top of a tall merged block.
			CellLevelFormat.Alignment = new CellAlignment
			{
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Top,
				WrapText = true
			};

			CellLevelFormat.Font = new Font
			{
				Size = 11,
				Color = new DataBarColor(Color.FromArgb(255, 0, 0, 0)),
				Name = "Calibri",
				Bold = false
			};

			CellLevelFormat.Border = cellBorder;
			CellLevelFormat.ApplyFill = false;

			IssuesFormat = new CellFormat();
			// Column G risk treatment notes are shown in red text with no fill.
			IssuesFormat.Alignment = new CellAlignment
			{
				HorizontalAlignment = HorizontalAlignment.Left,
				VerticalAlignment = VerticalAlignment.Default,
				WrapText = true
			};
			IssuesFormat.Font = new Font
			{
				Size = 11,
				Color = new DataBarColor(Color.Red),
				Name = "Calibri",
				Bold = false
			};
			IssuesFormat.Border = cellBorder;
			IssuesFormat.ApplyFill = false;
		}


		/// <summary>
		/// Prepares the styles and a one-sheet workbook, writes the header and the rows, then saves
		/// the workbook to outStream. The two try blocks nest. A failure while writing the header
		/// or rows is logged, and the partly filled sheet is still added and saved. A failure in
		/// styles, workbook setup, page setup or Save is logged by the outer catch, and the stream
		/// may be left empty or partly written.
		/// </summary>
		public void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, Survey.Model.Survey cIssueExceptionWorksheet, OpenVasBuilder ovb, Stream outStream, string[] savedServices)
		{
			var currentCulture = Thread.CurrentThread.CurrentCulture;
			// Reads data.reportStyle, not the reportStyle argument, and this line sits outside
			// both try blocks, so a null data throws to the caller. The portrait and padding
			// values set below are written onto this same object.
			_reportStyle = data.reportStyle;


			try
			{
				// These assignments change the style object held by the caller's AssessmentData,
				// and the values remain on it after this method returns.
				_reportStyle.IsLandscape = false;
				_reportStyle.HeaderPadding = 80;

				// Must run before any row is written, because AddRow reads the static formats it
				// builds.
				SetStyles();

				OfficeWordAPIUtil office = new OfficeWordAPIUtil(theme);
				ChartsAndGraphs charts = new ChartsAndGraphs(theme);

				Workbook workbook = new Workbook();

				// The sheet name is the translated text for key S1.
				Worksheet worksheet = new Worksheet(IL8NHelper._getstring(category, "S1", "Checklist"));

				try
				{
					bool SAMboolean = false;

					// The level is computed here for the title and again inside
					// GenerateChecklistItems for the rows. Both calls read the same surveys, so
					// the title and the rows agree.
					int maxlevel = CalculateMaxLevel(surveys);
					SetCheckListHeader(worksheet, data, reportStyle, maxlevel);
					GenerateChecklistItems(worksheet, data, securityData, ovb, wifiScans, surveys, savedServices);

				}
				catch (Exception e)
				{
					ReportLogger.Log(e.Message);
				}

				// The sheet is added after the inner try, so a checklist that failed partway is
				// still saved with the rows written so far.
				workbook.Sheets.Add(worksheet);

				// Page setup is applied with the reportStyle argument after the sheet is in place;
				// this is the only step here that uses that argument.
				OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref workbook, true);

				// Save writes into the caller's stream; this method neither rewinds nor disposes
				// it.
				workbook.Save(outStream);    // Creates a new document	

			}
			catch (Exception e)
			{
				ReportLogger.Log(e.Message);
			}
		}


		/// <summary>
		/// Writes the title in A1 as 24pt bold merged across A1:F1, the run date in A2, the seven
		/// column headings and the seven column widths. The title font is a new Font object, not
		/// one of the static formats.
		/// </summary>
		private void SetCheckListHeader(Worksheet worksheet, AssessmentData data, IReportStyle reportStyle, int maxlevel)
		{
			var tableTitleFont = new Font();
			tableTitleFont.Size = 24;
			tableTitleFont.Name = "Calibri";
			tableTitleFont.Bold = true;
			string titleString = IL8NHelper._getstring(category, "S2", "CMMC Assessor Checklist");

			string s = titleString;

			string levelString1 = IL8NHelper._getstring(category, "S238", "Level 1");
			string levelString2 = IL8NHelper._getstring(category, "S239", "Level 2");
			string levelString3 = IL8NHelper._getstring(category, "S240", "Level 3");

			// CalculateMaxLevel returns only 1, 2 or 3, so one level suffix is always added; any
			// other value would leave the plain title. With the default texts, maxlevel 2 gives
			// "CMMC Assessor Checklist (Level 2)". The title uses keys S238 to S240, while the row
			// level texts use keys S27 to S29.
			if (maxlevel == 1)
			{
				s = titleString + " (" + levelString1 + ")";
			}
			else if (maxlevel == 2)
			{
				s = titleString + " (" + levelString2 + ")";
			}
			else if (maxlevel == 3)
			{
				s = titleString + " (" + levelString3 + ")";
			}

			worksheet["A1"] = new Cell(s);
			// A new format is made for A1 so the 24pt bold title font does not reach any of the
			// static formats.
			worksheet["A1"].Format = new CellFormat();
			worksheet["A1"].Format.Font = tableTitleFont;


			MergedCell mergedCell1 = new MergedCell("A1:F1");
			worksheet.MergedCells.Add(mergedCell1);


			// The date uses the style's date pattern followed by " h:mm:ss tt", a 12-hour clock
			// with an AM/PM designator. DateTime.ToString formats it in the current thread
			// culture.
			worksheet["A2"] = new Cell(data.runDate.ToString(reportStyle.DateFormat + " h:mm:ss tt"));

			// HEADER COLUMNS

			Row row = new Row();
			worksheet.Rows.Add(row);

			Cell cell1 = new Cell(IL8NHelper._getstring(category, "S3", "Domain"));
			// Each heading cell gets the centred header format with wrapping turned on, so long
			// headings such as "Practice Number" fit their columns.
			cell1.Format = ColumnHeaderCenterFormat;
			cell1.Format.Alignment.WrapText = true;

			Cell cell2 = new Cell(IL8NHelper._getstring(category, "S4", "Level"));
			cell2.Format = ColumnHeaderCenterFormat;
			cell2.Format.Alignment.WrapText = true;

			Cell cell3 = new Cell(IL8NHelper._getstring(category, "S5", "Capability"));
			cell3.Format = ColumnHeaderCenterFormat;
			cell3.Format.Alignment.WrapText = true;

			Cell cell4 = new Cell(IL8NHelper._getstring(category, "S6", "Practice Number"));
			cell4.Format = ColumnHeaderCenterFormat;
			cell4.Format.Alignment.WrapText = true;

			Cell cell5 = new Cell(IL8NHelper._getstring(category, "S7", "In Compliance"));
			cell5.Format = ColumnHeaderCenterFormat;
			cell5.Format.Alignment.WrapText = true;

			Cell cell6 = new Cell(IL8NHelper._getstring(category, "S8", "References"));
			cell6.Format = ColumnHeaderCenterFormat;
			cell6.Format.Alignment.WrapText = true;

			Cell cell7 = new Cell(IL8NHelper._getstring(category, "S9", "Issues"));
			cell7.Format = ColumnHeaderCenterFormat;
			cell7.Format.Alignment.WrapText = true;

			// ADD 7 HEADER COLUMNS

			Row rowt = new Row();
			// The cells are added in column order A to G, matching the CMMCAssessorRow fields that
			// AddRow writes into the rows below.
			rowt.Cells.Add(cell1);
			rowt.Cells.Add(cell2);
			rowt.Cells.Add(cell3);
			rowt.Cells.Add(cell4);
			rowt.Cells.Add(cell5);
			rowt.Cells.Add(cell6);
			rowt.Cells.Add(cell7);
			worksheet.Rows.Add(rowt);


			// Widths for columns 1 to 7 (A to G), given in spreadsheet character units. Together
			// with the wrapping formats, these widths decide how tall each data row grows.
			worksheet.Columns.Add(new Column
			{
				FirstColumn = 1,
				LastColumn = 1,
				Width = 24.43
			});
			worksheet.Columns.Add(new Column
			{
				FirstColumn = 2,
				LastColumn = 2,
				Width = 33.71
			});
			worksheet.Columns.Add(new Column
			{
				FirstColumn = 3,
				LastColumn = 3,
				Width = 38.00
			});
			worksheet.Columns.Add(new Column
			{
				FirstColumn = 4,
				LastColumn = 4,
				Width = 44.57
			});
			worksheet.Columns.Add(new Column
			{
				FirstColumn = 5,
				LastColumn = 5,
				Width = 15.14
			});
			worksheet.Columns.Add(new Column
			{
				FirstColumn = 6,
				LastColumn = 6,
				Width = 42.71
			});
			worksheet.Columns.Add(new Column
			{
				FirstColumn = 7,
				LastColumn = 7,
				Width = 42.71
			});

		}

		/// <summary>
		/// Writes every domain's rows in this fixed order: AC, AM, AU, AT, CM, IA, IR, MA, MP, PS,
		/// PE, RE, RM, CA, SA, SC, SI. Every domain writes its Level 1 rows, and the Level 2 and
		/// Level 3 blocks are added only when the surveys allow those levels. Three cursors track
		/// where each merge starts: startareaDomain for column A, startareaLevel for B and
		/// capabilitystartpos for C. row1 is the next row to write and is advanced by AddRow.
		/// </summary>
		private void GenerateChecklistItems(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, string[] savedServices)
		{

			// ********************
			//   HELPER STRINGS
			//   

			// DOMAINS
			string acDomain = IL8NHelper._getstring(category, "S10", "ACCESS CONTROL (AC)");
			// A domain text appears only in column A of that domain's first row. The domain's
			// other rows pass an empty string and end up under the column A merge.
			string amDomain = IL8NHelper._getstring(category, "S11", "ASSET MANAGEMENT (AM)");
			string auDomain = IL8NHelper._getstring(category, "S12", "AUDIT AND ACCOUNTABILITY (AU)");
			string atDomain = IL8NHelper._getstring(category, "S13", "AWARENESS AND TRAINING (AT)");
			string cmDomain = IL8NHelper._getstring(category, "S14", "CONFIGURATION MANAGEMENT (CM)");
			string iaDomain = IL8NHelper._getstring(category, "S15", "IDENTIFICATION AND AUTHENTICATION (IA)");
			string irDomain = IL8NHelper._getstring(category, "S16", "INCIDENT RESPONSE (IR)");
			string maDomain = IL8NHelper._getstring(category, "S17", "MAINTENANCE (MA)");
			string mpDomain = IL8NHelper._getstring(category, "S18", "MEDIA PROTECTION (MP)");
			string psDomain = IL8NHelper._getstring(category, "S19", "PERSONNEL SECURITY (PS)");
			string peDomain = IL8NHelper._getstring(category, "S20", "PHYSICAL PROTECTION (PE)");
			string reDomain = IL8NHelper._getstring(category, "S21", "RECOVERY (RE)");
			string rmDomain = IL8NHelper._getstring(category, "S22", "RISK MANAGEMENT (RM)");
			string caDomain = IL8NHelper._getstring(category, "S23", "SECURITY ASSESSMENT (CA)");
			string saDomain = IL8NHelper._getstring(category, "S24", "SITUATIONAL AWARENESS (SA)");
			string scDomain = IL8NHelper._getstring(category, "S25", "SYSTEM AND COMMUNICATIONS PROTECTION (SC)");
			string siDomain = IL8NHelper._getstring(category, "S26", "SYSTEM AND INFORMATION INTEGRITY (SI)");


			// LEVELS
			string level1 = IL8NHelper._getstring(category, "S27", "Level 1");
			string level2 = IL8NHelper._getstring(category, "S28", "Level 2");
			string level3 = IL8NHelper._getstring(category, "S29", "Level 3");

			// CAPABILITIES
			// AC
			string acCap1 = IL8NHelper._getstring(category, "S30", "C001 - Established system access requirements");
			// A capability text goes in column C only on the first row of that capability. The
			// rows after it pass "" and are covered by MergeCapabilityCellsC.
			string acCap2 = IL8NHelper._getstring(category, "S31", "C002 - Control internal system access");
			string acCap3 = IL8NHelper._getstring(category, "S32", "C003 - Control remote system access");
			string acCap4 = IL8NHelper._getstring(category, "S33", "C004 - Limit data access to authorized users and processes");
			// AM
			string amCap = IL8NHelper._getstring(category, "S34", "C005 - Identify and document assets");
			// AU
			string auCap1 = IL8NHelper._getstring(category, "S35", "C007 - Define audit requirements");
			string auCap2 = IL8NHelper._getstring(category, "S36", "C008 - Perform auditing");
			string auCap3 = IL8NHelper._getstring(category, "S37", "C009 - Identify and protect audit information");
			string auCap4 = IL8NHelper._getstring(category, "S38", "C010 - Review and manage audit logs");
			// AT
			string atCap1 = IL8NHelper._getstring(category, "S39", "C011 - Conduct security awareness activities");
			string atCap2 = IL8NHelper._getstring(category, "S40", "C012 - Conduct training");
			// CM
			string cmCap1 = IL8NHelper._getstring(category, "S41", "C013 - Establish configuration baselines");
			string cmCap2 = IL8NHelper._getstring(category, "S42", "C014 - Perform configuration and change management");
			// IA
			string iaCap1 = IL8NHelper._getstring(category, "S43", "C015 - Grant access to authenticated entities");
			// IR
			string irCap1 = IL8NHelper._getstring(category, "S44", "C016 - Plan incident response");
			string irCap2 = IL8NHelper._getstring(category, "S45", "C017 - Detect and report events");
			string irCap3 = IL8NHelper._getstring(category, "S46", "C018 - Develop and implement a response to a declared incident");
			string irCap4 = IL8NHelper._getstring(category, "S47", "C019 - Perform post incident reviews");
			string irCap5 = IL8NHelper._getstring(category, "S48", "C020 - Test incident response");
			// MA
			string maCap1 = IL8NHelper._getstring(category, "S49", "C021 - Manage maintenance");
			// MP
			string mpCap1 = IL8NHelper._getstring(category, "S51", "C023 - Protect and control media");
			string mpCap2 = IL8NHelper._getstring(category, "S50", "C024 - Sanitize media");
			string mpCap3 = IL8NHelper._getstring(category, "S52", "C025 - Protect media during transport");
			// PS
			string psCap1 = IL8NHelper._getstring(category, "S53", "C026 - Screen personnel");
			string psCap2 = IL8NHelper._getstring(category, "S54", "C027 - Protect CUI during personnel actions");
			// PE
			string peCap1 = IL8NHelper._getstring(category, "S55", "C028 - Limit physical access");
			// RE
			string reCap1 = IL8NHelper._getstring(category, "S56", "C029 - Manage backups");
			// RM
			string rmCap1 = IL8NHelper._getstring(category, "S57", "C031 - Identify and evaluate risk");
			string rmCap2 = IL8NHelper._getstring(category, "S58", "C032 - Manage risk");
			// CA
			string caCap1 = IL8NHelper._getstring(category, "S59", "C034 - Develop and manage a system security plan");
			string caCap2 = IL8NHelper._getstring(category, "S60", "C035 - Define and manage controls");
			string caCap3 = IL8NHelper._getstring(category, "S61", "C036 - Perform code reviews");
			// SA
			string saCap = IL8NHelper._getstring(category, "S62", "C037 - Implement threat monitoring");
			// SC
			string scCap1 = IL8NHelper._getstring(category, "S63", "C038 - Define security requirements for systems and communications");
			string scCap2 = IL8NHelper._getstring(category, "S64", "C039 - Control communications at system boundaries");
			// SI
			string siCap1 = IL8NHelper._getstring(category, "S65", "C040 - Identify and manage information system flaws");
			string siCap2 = IL8NHelper._getstring(category, "S66", "C041 - Identify malicious content");
			string siCap3 = IL8NHelper._getstring(category, "S67", "C042 - Perform network and system monitoring");
			string siCap4 = IL8NHelper._getstring(category, "S68", "C043 - Implement advanced email protections");


			// PRACTICE NUMBERS
			// AC
			string acPractice1 = IL8NHelper._getstring(category, "S69", "AC.1.001: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems).");
			// Each practice text holds a code, a colon and a description; AddRow splits it at the
			// first colon and bolds the code. Variable numbers do not follow the codes in the
			// texts, for example acPractice19 holds AC.3.012. Match rows by their text, not by the
			// variable name.
			string acPractice2 = IL8NHelper._getstring(category, "S70", "AC.1.002: Limit information system access to the types of transactions and functions that authorized users are permitted to execute. ");
			string acPractice3 = IL8NHelper._getstring(category, "S71", "AC.1.003: Verify and control/limit connections to and use of external information systems. ");
			string acPractice4 = IL8NHelper._getstring(category, "S72", "AC.1.004: Control information posted or processed on publicly accessible information systems.");

			string acPractice5 = IL8NHelper._getstring(category, "S73", "AC.2.005: Provide privacy and security notices consistent with applicable CUI rules.");
			string acPractice6 = IL8NHelper._getstring(category, "S74", "AC.2.006: Limit use of portable storage devices on external systems.");
			string acPractice7 = IL8NHelper._getstring(category, "S75", "AC.2.007: Employ the principle of least privilege, including for specific security functions and privileged accounts.");
			string acPractice8 = IL8NHelper._getstring(category, "S76", "AC.2.008: Use non-privileged accounts or roles when accessing nonsecurity functions.");
			string acPractice9 = IL8NHelper._getstring(category, "S77", "AC.2.009: Limit unsuccessful logon attempts.");
			string acPractice10 = IL8NHelper._getstring(category, "S78", "AC.2.010: Use session lock with pattern-hiding displays to prevent access and viewing of data after a period of inactivity.");
			string acPractice11 = IL8NHelper._getstring(category, "S79", "AC.2.011: Authorize wireless access prior to allowing such connections.");
			string acPractice13 = IL8NHelper._getstring(category, "S80", "AC.2.013: Monitor and control remote access sessions.");
			string acPractice14 = IL8NHelper._getstring(category, "S81", "AC.2.015: Route remote access via managed access control points.");
			string acPractice15 = IL8NHelper._getstring(category, "S82", "AC.2.016: Control the flow of CUI in accordance with approved authorizations.");

			string acPractice16 = IL8NHelper._getstring(category, "S83", "AC.3.017: Separate the duties of individuals to reduce the risk of malevolent activity without collusion.");
			string acPractice17 = IL8NHelper._getstring(category, "S84", "AC.3.018: Prevent non-privileged users from executing privileged functions and capture the execution of such functions in audit logs.");
			string acPractice18 = IL8NHelper._getstring(category, "S85", "AC.3.019: Terminate (automatically) user sessions after a defined condition.");
			string acPractice19 = IL8NHelper._getstring(category, "S86", "AC.3.012: Protect wireless access using authentication and encryption.");
			string acPractice20 = IL8NHelper._getstring(category, "S87", "AC.3.020: Control connection of mobile devices.");
			string acPractice21 = IL8NHelper._getstring(category, "S88", "AC.3.014: Employ cryptographic mechanisms to protect the confidentiality of remote access sessions.");
			string acPractice22 = IL8NHelper._getstring(category, "S89", "AC.3.021: Authorize remote execution of privileged commands and remote access to security-relevant information. ");
			string acPractice27 = IL8NHelper._getstring(category, "S90", "AC.3.022: Encrypt CUI on mobile devices and mobile computing platforms. ");
			// AM
			string amPractice1 = IL8NHelper._getstring(category, "S91", "No Control Requirements");
			string amPractice2 = IL8NHelper._getstring(category, "S93", "AM.3.036: Define procedures for the handling of CUI data.");
			// AU
			string auPractice1 = IL8NHelper._getstring(category, "S95", "AU.2.041: Ensure that the actions of individual system users can be uniquely traced to those users so they can be held accountable for their actions.");
			string auPractice2 = IL8NHelper._getstring(category, "S96", "AU.2.042: Create and retain system audit logs and records to the extent needed to enable the monitoring, analysis, investigation, and reporting of unlawful or unauthorized system activity.");
			string auPractice3 = IL8NHelper._getstring(category, "S97", "AU.2.043: Provide a system capability that compares and synchronizes internal system clocks with an authoritative source to generate time stamps for audit records.");
			string auPractice4 = IL8NHelper._getstring(category, "S98", "AU.2.044: Review audit logs. ");
			string auPractice5 = IL8NHelper._getstring(category, "S99", "AU.3.045: Review and update logged events.");
			string auPractice6 = IL8NHelper._getstring(category, "S100", "AU.3.046: Alert in the event of an audit logging process failure.");
			string auPractice7 = IL8NHelper._getstring(category, "S101", "AU.3.048: Collect audit information (e.g., logs) into one or more central repositories.");
			string auPractice8 = IL8NHelper._getstring(category, "S102", "AU.3.049: Protect audit information\u00A0and audit logging tools from unauthorized access, modification, and deletion.");
			string auPractice9 = IL8NHelper._getstring(category, "S103", "AU.3.050: Limit management of audit logging functionality to a subset of privileged users.");
			string auPractice10 = IL8NHelper._getstring(category, "S104", "AU.3.051: Correlate audit record review, analysis, and reporting processes for investigation and response to indications of unlawful, unauthorized, suspicious, or unusual activity.");
			string auPractice11 = IL8NHelper._getstring(category, "S105", "AU.3.052: Provide audit record reduction and report generation to support on-demand analysis and reporting.");
			// AT
			string atPractice2 = IL8NHelper._getstring(category, "S107", "AT.2.056: Ensure that managers, system administrators, and users of organizational systems are made aware of the security risks associated with their activities and of the applicable policies, standards, and procedures related to the security of those systems.");
			string atPractice3 = IL8NHelper._getstring(category, "S108", "AT.2.057: Ensure that personnel are trained to carry out their assigned information security-related duties and responsibilities.");
			string atPractice4 = IL8NHelper._getstring(category, "S109", "AT.3.058: Provide security awareness training on recognizing and reporting potential indicators of insider threat.");
			// CM
			string cmPractice2 = IL8NHelper._getstring(category, "S111", "CM.2.061: Establish and maintain baseline configurations and inventories of organizational systems (including hardware, software, firmware, and documentation) throughout the respective system development life cycles.");
			string cmPractice3 = IL8NHelper._getstring(category, "S112", "CM.2.062: Employ the principle of least functionality by configuring organizational systems to provide only essential capabilities.");
			string cmPractice4 = IL8NHelper._getstring(category, "S113", "CM.2.063: Control and monitor user-installed software.");
			string cmPractice5 = IL8NHelper._getstring(category, "S114", "CM.2.064: Establish and enforce security configuration settings for information technology products employed in organizational systems.");
			string cmPractice6 = IL8NHelper._getstring(category, "S115", "CM.2.065: Track, review, approve, or disapprove, and log changes to organizational systems. ");
			string cmPractice7 = IL8NHelper._getstring(category, "S116", "CM.2.066: Analyze the security impact of changes prior to implementation.");
			string cmPractice8 = IL8NHelper._getstring(category, "S117", "CM.3.067: Define, document, approve, and enforce physical and logical access restrictions associated with changes to organizational systems.");
			string cmPractice9 = IL8NHelper._getstring(category, "S118", "CM.3.068: Restrict, disable, or prevent the use of nonessential programs, functions, ports, protocols, and services.");
			string cmPractice10 = IL8NHelper._getstring(category, "S119", "CM.3.069: Apply deny-by-exception (blacklisting) policy to prevent the use of unauthorized software or deny-all, permit-by-exception (whitelisting) policy to allow the execution of authorized software.");
			// IA
			string iaPractice1 = IL8NHelper._getstring(category, "S120", "IA.1.076: Identify information system users, processes acting on behalf of users, or devices.");
			string iaPractice2 = IL8NHelper._getstring(category, "S121", "IA.1.077: Authenticate (or verify) the identities of those users, processes, or devices, as a prerequisite to allowing access to organizational information systems.");
			string iaPractice3 = IL8NHelper._getstring(category, "S122", "IA.2.078: Enforce a minimum password complexity and change of characters when new passwords are created.");
			string iaPractice4 = IL8NHelper._getstring(category, "S123", "IA.2.079: Prohibit password reuse for a specified number of generations.");
			string iaPractice5 = IL8NHelper._getstring(category, "S124", "IA.2.080: Allow temporary password use for system logons with an immediate change to a permanent password.");
			string iaPractice6 = IL8NHelper._getstring(category, "S125", "IA.2.081: Store and transmit only cryptographically-protected passwords.");
			string iaPractice7 = IL8NHelper._getstring(category, "S126", "IA.2.082: Obscure feedback of authentication information.");
			string iaPractice8 = IL8NHelper._getstring(category, "S127", "IA.3.083: Use multifactor authentication for local and network access to privileged accounts and for network access to non-privileged accounts.");
			string iaPractice9 = IL8NHelper._getstring(category, "S128", "IA.3.084: Employ replay-resistant authentication mechanisms for network access to privileged and non-privileged accounts.");
			string iaPractice10 = IL8NHelper._getstring(category, "S129", "IA.3.085: Prevent the reuse of identifiers for a defined period.");
			string iaPractice11 = IL8NHelper._getstring(category, "S130", "IA.3.086: Disable identifiers after a defined period of inactivity.");
			// IR
			string irPractice2 = IL8NHelper._getstring(category, "S132", "IR.2.092: Establish an operational incident-handling capability for organizational systems that includes preparation, detection, analysis, containment, recovery, and user response activities.");
			string irPractice3 = IL8NHelper._getstring(category, "S133", "IR.2.093: Detect and report events.");
			string irPractice4 = IL8NHelper._getstring(category, "S134", "IR.2.094: Analyze and triage events to support event resolution and incident declaration.");
			string irPractice5 = IL8NHelper._getstring(category, "S135", "IR.2.096: Develop and implement responses to declared incidents according to pre-defined procedures.");
			string irPractice6 = IL8NHelper._getstring(category, "S136", "IR.2.097: Perform root cause analysis on incidents to determine underlying causes. ");
			string irPractice7 = IL8NHelper._getstring(category, "S137", "IR.3.098: Track, document, and report incidents to designated officials and/or authorities both internal and external to the organization.");
			string irPractice8 = IL8NHelper._getstring(category, "S138", "IR.3.099: Test the organizational incident response capability.");
			// MA
			string maPractice3 = IL8NHelper._getstring(category, "S140", "MA.2.111: Perform maintenance on organizational systems.");
			string maPractice4 = IL8NHelper._getstring(category, "S141", "MA.2.112: Provide controls on the tools, techniques, mechanisms, and personnel used to conduct system maintenance.");
			string maPractice5 = IL8NHelper._getstring(category, "S142", "MA.2.113: Require multifactor authentication to establish nonlocal maintenance sessions via external network connections and terminate such connections when nonlocal maintenance is complete.");
			string maPractice6 = IL8NHelper._getstring(category, "S143", "MA.2.114: Supervise the maintenance activities of personnel without required access authorization.");
			string maPractice7 = IL8NHelper._getstring(category, "S144", "MA.3.115: Ensure equipment removed for off-site maintenance is sanitized of any CUI.");
			string maPractice8 = IL8NHelper._getstring(category, "S145", "MA.3.116: Check media containing diagnostic and test programs for malicious code before the media are used in organizational systems.");
			// MP
			string mpPractice2 = IL8NHelper._getstring(category, "S146", "MP.1.118: Sanitize or destroy information system media containing Federal Contract Information before disposal or release for reuse.");
			string mpPractice3 = IL8NHelper._getstring(category, "S147", "MP.2.119: Protect (i.e., physically control and securely store) system media containing CUI, both paper and digital.");
			string mpPractice4 = IL8NHelper._getstring(category, "S148", "MP.2.120: Limit access to CUI on system media to authorized users.");
			string mpPractice5 = IL8NHelper._getstring(category, "S149", "MP.2.121: Control the use of removable media on system components.");
			string mpPractice6 = IL8NHelper._getstring(category, "S150", "MP.3.122: Mark media with necessary CUI markings and distribution limitations.");
			string mpPractice7 = IL8NHelper._getstring(category, "S151", "MP.3.123: Prohibit the use of portable storage devices when such devices have no identifiable owner.");
			string mpPractice8 = IL8NHelper._getstring(category, "S152", "MP.3.124: Control access to media containing CUI and maintain accountability for media during transport outside of controlled areas.");
			string mpPractice9 = IL8NHelper._getstring(category, "S153", "MP.3.125: Implement cryptographic mechanisms to protect the confidentiality of CUI stored on digital media during transport unless otherwise protected by alternative physical safeguards.");
			// PS
			string psPractice3 = IL8NHelper._getstring(category, "S155", "PS.2.127: Screen individuals prior to authorizing access to organizational systems containing CUI.");
			string psPractice4 = IL8NHelper._getstring(category, "S156", "PS.2.128: Ensure that organizational systems containing CUI are protected during and after personnel actions such as terminations and transfers.");
			// PE
			string pePractice1 = IL8NHelper._getstring(category, "S158", "PE.1.131: Limit physical access to organizational information systems, equipment, and the respective operating environments to authorized individuals.");
			string pePractice2 = IL8NHelper._getstring(category, "S159", "PE.1.132: Escort visitors and monitor visitor activity. ");
			string pePractice3 = IL8NHelper._getstring(category, "S160", "PE.1.133: Maintain audit logs of physical access.");
			string pePractice4 = IL8NHelper._getstring(category, "S161", "PE.1.134: Control and manage physical access devices.");
			string pePractice5 = IL8NHelper._getstring(category, "S162", "PE.2.135: Protect and monitor the physical facility and support infrastructure for organizational systems.");
			string pePractice6 = IL8NHelper._getstring(category, "S163", "PE.3.136: Enforce safeguarding measures for CUI at alternate work sites.");
			// RE
			string rePractice1 = IL8NHelper._getstring(category, "S165", "RE.2.137: Regularly perform and test data backups.");
			string rePractice2 = IL8NHelper._getstring(category, "S166", "RE.2.138: Protect the confidentiality of backup CUI at storage locations.");
			string rePractice3 = IL8NHelper._getstring(category, "S167", "RE.3.139: Regularly perform complete, comprehensive, and resilient data backups as organizationally defined.");
			// RM
			string rmPractice3 = IL8NHelper._getstring(category, "S169", "RM.2.141: Periodically assess the risk to organizational operations (including mission, functions, image, or reputation), organizational assets, and individuals, resulting from the operation of organizational systems and the associated processing, storage, or transmission of CUI.");
			string rmPractice4 = IL8NHelper._getstring(category, "S170", "RM.2.142: Scan for vulnerabilities in organizational systems and applications periodically and when new vulnerabilities affecting those systems and applications are identified.");
			string rmPractice5 = IL8NHelper._getstring(category, "S171", "RM.2.143: Remediate vulnerabilities in accordance with risk assessments.");
			string rmPractice6 = IL8NHelper._getstring(category, "S172", "RM.3.144: Periodically perform risk assessments to identify and prioritize risks according to the defined risk categories, risk sources, and risk measurement criteria.");
			string rmPractice7 = IL8NHelper._getstring(category, "S173", "RM.3.146: Develop and implement risk mitigation plans.");
			string rmPractice8 = IL8NHelper._getstring(category, "S174", "RM.3.147: Manage non-vendor-supported products (e.g., end of life) separately and restrict as necessary to reduce risk.");
			// CA
			string caPractice4 = IL8NHelper._getstring(category, "S176", "CA.2.157: Develop, document, and periodically update system security plans that describe system boundaries, system environments of operation, how security requirements are implemented, and the relationships with or connections to other systems.");
			string caPractice5 = IL8NHelper._getstring(category, "S177", "CA.2.158: Periodically assess the security controls in organizational systems to determine if the controls are effective in their application.");
			string caPractice6 = IL8NHelper._getstring(category, "S178", "CA.2.159: Develop and implement plans of action designed to correct deficiencies and reduce or eliminate vulnerabilities in organizational systems.");
			string caPractice8 = IL8NHelper._getstring(category, "S179", "CA.3.161: Monitor security controls on an ongoing basis to ensure the continued effectiveness of the controls.");
			string caPractice9 = IL8NHelper._getstring(category, "S180", "CA.3.162: Employ a security assessment of enterprise software that has been developed internally, for internal use, and that has been organizationally defined as an area of risk.");
			// SA
			string saPractice1 = IL8NHelper._getstring(category, "S183", "SA.3.169: Receive and respond to cyber threat intelligence from information sharing forums and sources and communicate to stakeholders.");
			// SC
			string scPractice1 = IL8NHelper._getstring(category, "S184", "SC.1.175: Monitor, control, and protect organizational communications (i.e., information transmitted or received by organizational information systems) at the external boundaries and key internal boundaries of the information systems.");
			string scPractice2 = IL8NHelper._getstring(category, "S185", "SC.1.176: Implement subnetworks for publicly accessible system components that are physically or logically separated from internal networks.");
			string scPractice3 = IL8NHelper._getstring(category, "S186", "SC.2.178: Prohibit remote activation of collaborative computing devices and provide indication of devices in use to users present at the device.");
			string scPractice4 = IL8NHelper._getstring(category, "S187", "SC.2.179: Use encrypted sessions for the management of network devices.");
			string scPractice5 = IL8NHelper._getstring(category, "S188", "SC.3.177: Employ FIPS-validated cryptography when used to protect the confidentiality of CUI.");
			string scPractice6 = IL8NHelper._getstring(category, "S189", "SC.3.180: Employ architectural designs, software development techniques, and systems engineering principles that promote effective information security within organizational systems.");
			string scPractice7 = IL8NHelper._getstring(category, "S190", "SC.3.181: Separate user functionality from system management functionality.");
			string scPractice8 = IL8NHelper._getstring(category, "S191", "SC.3.182: Prevent unauthorized and unintended information transfer via shared system resources.");
			string scPractice9 = IL8NHelper._getstring(category, "S192", "SC.3.183: Deny network communications traffic by default and allow network communications traffic by exception (i.e., deny all, permit by exception).");
			string scPractice10 = IL8NHelper._getstring(category, "S193", "SC.3.184: Prevent remote devices from simultaneously establishing non-remote connections with organizational systems and communicating via some other connection to resources in external networks (i.e., split tunneling).");
			string scPractice11 = IL8NHelper._getstring(category, "S194", "SC.3.185: Implement cryptographic mechanisms to prevent unauthorized disclosure of CUI during transmission unless otherwise protected by alternative physical safeguards.");
			string scPractice12 = IL8NHelper._getstring(category, "S195", "SC.3.186: Terminate network connections associated with communications sessions at the end of the sessions or after a defined period of inactivity.");
			string scPractice13 = IL8NHelper._getstring(category, "S196", "SC.3.187: Establish and manage cryptographic keys for cryptography employed in organizational systems.");
			string scPractice14 = IL8NHelper._getstring(category, "S197", "SC.3.188: Control and monitor the use of mobile code.");
			string scPractice15 = IL8NHelper._getstring(category, "S198", "SC.3.189: Control and monitor the use of Voice over Internet Protocol (VoIP) technologies.");
			string scPractice16 = IL8NHelper._getstring(category, "S199", "SC.3.190: Protect the authenticity of communications sessions.");
			string scPractice17 = IL8NHelper._getstring(category, "S200", "SC.3.191: Protect the confidentiality of CUI at rest.");
			string scPractice18 = IL8NHelper._getstring(category, "S201", "SC.3.192: Implement Domain Name System (DNS) filtering services.");
			string scPractice19 = IL8NHelper._getstring(category, "S202", "SC.3.193: Implement a policy restricting the publication of CUI on externally owned, publicly accessible websites (e.g., forums, LinkedIn, Facebook, Twitter).");
			// SI
			string siPractice1 = IL8NHelper._getstring(category, "S203", "SI.1.210: Identify, report, and correct information and information system flaws in a timely manner.");
			string siPractice2 = IL8NHelper._getstring(category, "S204", "SI.1.211: Provide protection from malicious code at appropriate locations within organizational information systems.");
			string siPractice3 = IL8NHelper._getstring(category, "S205", "SI.1.212: Update malicious code protection mechanisms when new releases are available.");
			string siPractice4 = IL8NHelper._getstring(category, "S206", "SI.1.213: Perform periodic scans of the information system and real-time scans of files from external sources as files are downloaded, opened, or executed.");
			string siPractice5 = IL8NHelper._getstring(category, "S207", "SI.2.214: Monitor system security alerts and advisories and take action in response.");
			string siPractice7 = IL8NHelper._getstring(category, "S209", "SI.2.217: Identify unauthorized use of organizational systems.");
			string siPractice8 = IL8NHelper._getstring(category, "S208", "SI.2.216: Monitor organizational systems, including inbound and outbound communications traffic, to detect attacks and indicators of potential attacks.");
			string siPractice9 = IL8NHelper._getstring(category, "S210", "SI.3.218: Employ spam protection mechanisms at information system access entry and exit points.");
			string siPractice10 = IL8NHelper._getstring(category, "S211", "SI.3.219: Implement email forgery protections.");
			string siPractice11 = IL8NHelper._getstring(category, "S212", "SI.3.220: Utilize sandboxing to detect or block potentially malicious email.");


			// COMPLIANCE STRINGS
			string yesString = IL8NHelper._getstring(category, "S213", "Yes");
			string noString = IL8NHelper._getstring(category, "S214", "No");
			string naString = IL8NHelper._getstring(category, "S215", "N/A");
			string yesWCCWString = IL8NHelper._getstring(category, "S216", "Yes w/CCW");
			string plannedString = IL8NHelper._getstring(category, "S217", "Planned");
			string notApllicableString = IL8NHelper._getstring(category, "S218", "Not Applicable");

			// SEE ITEMS
			// AC
			string acSeeItem1 = IL8NHelper._getstring(category, "S219", "Evidence of Compliance, CMMC Access Control Worksheet");
			// AM
			string amSeeItem1 = IL8NHelper._getstring(category, "S220", "Evidence of Compliance, CMMC Asset Management Worksheet");
			// AU
			string auSeeItem1 = IL8NHelper._getstring(category, "S221", "Evidence of Compliance, CMMC Audit and Accountability Worksheet");
			// AT
			string atSeeItem1 = IL8NHelper._getstring(category, "S222", "Evidence of Compliance, CMMC Awareness and Training Worksheet");
			// CM
			string cmSeeItem1 = IL8NHelper._getstring(category, "S223", "Evidence of Compliance, CMMC Configuration Management Worksheet");
			// IA
			string iaSeeItem1 = IL8NHelper._getstring(category, "S224", "Evidence of Compliance, CMMC Identification and Authentication Worksheet");
			// IR
			string irSeeItem1 = IL8NHelper._getstring(category, "S225", "Evidence of Compliance, CMMC Incident Response Worksheet");
			// MA
			string maSeeItem1 = IL8NHelper._getstring(category, "S226", "Evidence of Compliance, CMMC Maintenance Worksheet");
			// MP
			string mpSeeItem1 = IL8NHelper._getstring(category, "S227", "Evidence of Compliance, CMMC Media Protection Worksheet");
			// PS
			string psSeeItem1 = IL8NHelper._getstring(category, "S228", "Evidence of Compliance, CMMC Personnel Security Worksheet");
			// PE
			string peSeeItem1 = IL8NHelper._getstring(category, "S229", "Evidence of Compliance, CMMC Physical Protection Worksheet");
			// RE
			string reSeeItem1 = IL8NHelper._getstring(category, "S230", "Evidence of Compliance, CMMC Recovery Worksheet");
			// RM
			string rmSeeItem1 = IL8NHelper._getstring(category, "S231", "Evidence of Compliance, CMMC Risk Management Worksheet");
			// CA
			string caSeeItem1 = IL8NHelper._getstring(category, "S232", "Evidence of Compliance, CMMC Security Assessment Worksheet");
			// SA
			string saSeeItem1 = IL8NHelper._getstring(category, "S233", "Evidence of Compliance, CMMC Situational Awareness Worksheet");
			// SC
			string scSeeItem1 = IL8NHelper._getstring(category, "S234", "Evidence of Compliance, CMMC Systems and Communications Protection Worksheet");
			// SI
			string siSeeItem1 = IL8NHelper._getstring(category, "S235", "Evidence of Compliance, CMMC System and Information Integrity Worksheet");

			string seeRiskString = IL8NHelper._getstring(category, "S236", "See Risk Treatment Plan.");


			// GOAL: goes through the Level 1, Level 2, and Level 3, and places the output lines in the rows.


			int maxlevel = CalculateMaxLevel(surveys);

			// Both helpers only compare maxlevel with 2 and 3. Level 3 implies Level 2, so a
			// level-3 checklist has both blocks in every domain.
			bool hasLevel2 = HasLevel2(maxlevel);
			bool hasLevel3 = HasLevel3(maxlevel);

			// ********************
			//   ROW LOOP
			//   

			// START AT ROW 5 for DATA
			int row1 = 5;

			// All three merge cursors start at the first data row, row 5. Each merge helper moves
			// its cursor to row1, so every new span begins right after the previous one closed.
			int startareaDomain = row1;
			int startareaLevel = row1;

			List<CMMCLevel1IssueTypeList> unused = null;
			// Dependency issue types for the AC.1.001 row. After the row's own status is found,
			// each of these thirteen types is checked too.
			// UpdateInComplianceAndSeeStringsUsingDependencyComplianceStrings can then turn the
			// row into No, or into Yes w/CCW, depending on their statuses.
			List<Issue.CMMCLevel1IssueType> deplist = new List<Issue.CMMCLevel1IssueType>()
			{
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeCompromisedPasswords,
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypePotentialGenericAccountsUAR001,
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeFormerEmployeeEnabledAccountUAR002, 
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypePotentialFormerUserswithEnabledAccountsUAR003,
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeActiveLoginForEmployeeOrThirdPartyUAR004, 
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeDisableFormerThirdPartyAccountUAR005,
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeFormerThirdPartyWithEnabledAccountUAR006, 
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypePotentialFormerThirdPartyWithEnabledAccountUAR007,
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypePotentialTerminatedUserUAR008, 
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeUnauthorizedUserUAR009,
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeMissingPortJustification,
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeSecurityFeaturesNotDocumented,
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeUnauthorizedAsset,
			};

			// Used by the AC.1.003 row, which is evaluated for the AC018 issue type.
			List<Issue.CMMCLevel1IssueType> deplistSC003 = new List<Issue.CMMCLevel1IssueType>()
			{
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeCompleteLackOfWebFiltering
			};
			// The deplistAC lists feed the Level 2 rows evaluated for AC005, AC007 and AC008, that
			// is AC.2.007, AC.2.009 and AC.2.010.
			List<Issue.CMMCLevel2IssueType> deplistAC005 = new List<Issue.CMMCLevel2IssueType>()
			{
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeTooManyDomainAdmins,
			};
			List<Issue.CMMCLevel2IssueType> deplistAC007 = new List<Issue.CMMCLevel2IssueType>()
			{
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeAccountLockoutDisabled,
			};
			List<Issue.CMMCLevel2IssueType> deplistAC008 = new List<Issue.CMMCLevel2IssueType>()
			{
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeScreenLockoutTurnedOff,
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeScreenLockoutTooLong
			};
			// Feeds the AC.3.012 row, evaluated for AC022.
			List<Issue.CMMCLevel3IssueType> deplistAC022 = new List<Issue.CMMCLevel3IssueType>()
			{
				Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeInsecureWifi,
			};
			// The CM lists feed CM.2.061 and CM.2.062.
			List<Issue.CMMCLevel2IssueType> deplistCM001 = new List<Issue.CMMCLevel2IssueType>()
			{
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeDiskSpace,
			};
			List<Issue.CMMCLevel2IssueType> deplistCM002 = new List<Issue.CMMCLevel2IssueType>()
			{
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeInsecureListeningPorts,
			};
			// The IA lists feed IA.2.078 and IA.2.079. IA.2.079 pairs two password history issue
			// types, so either one reading No turns a Yes row into No.
			List<Issue.CMMCLevel2IssueType> deplistIA003 = new List<Issue.CMMCLevel2IssueType>()
			{
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypePasswordComplexityNotEnabled
			};
			List<Issue.CMMCLevel2IssueType> deplistIA004 = new List<Issue.CMMCLevel2IssueType>()
			{
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypePasswordHistoryNotEnforced,
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypePasswordHistorySixPasswords,
			};
			// Passed to the MA.2.111 maintenance row (issue MA001), not to an SI row. A list
			// applies only to the row it is passed to.
			List<Issue.CMMCLevel2IssueType> deplistSI001 = new List<Issue.CMMCLevel2IssueType>()
			{
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeUnsupportedOs,
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeFewSecurityPatches,
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeLotsSecurityPatches,
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeOSExtendedSupport,
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeDHCPErrors,
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeUnsupportedOffice,
			};
			// Feeds RM.2.142, whose status is combined with the four vulnerability issue types.
			List<Issue.CMMCLevel2IssueType> deplistRM002 = new List<Issue.CMMCLevel2IssueType>()
			{
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeSecurityExternalVulCritical,
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeSecurityExternalVulMedium,
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeSecurityInternalVulCritical,
				Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeSecurityInternalVulMedium,
			};
			// Feeds SC.3.182, evaluated for SC006.
			List<Issue.CMMCLevel3IssueType> deplistSC006 = new List<Issue.CMMCLevel3IssueType>()
			{
				Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeLeakedProtocols,
			};
			// The three SI lists feed SI.1.211, SI.1.212 and SI.1.213 in that order. Each one
			// pairs an antivirus and an antispyware issue type, so either one reading No turns a
			// Yes row into No.
			List<Issue.CMMCLevel1IssueType> deplistSI010 = new List<Issue.CMMCLevel1IssueType>()
			{
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiVirusNotInstalled,
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiSpywareNotInstalled,
			};
			List<Issue.CMMCLevel1IssueType> deplistSI017 = new List<Issue.CMMCLevel1IssueType>()
			{
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiVirusNotUpToDate,
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiSpywareNotUpToDate,
			};
			List<Issue.CMMCLevel1IssueType> deplistSI011 = new List<Issue.CMMCLevel1IssueType>()
			{
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiVirusNotEnabled,
				Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiSpywareNotEnabled,
			};


			// AC ITEM 1
			// ISSUE: Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC001

			// Create the initial assessor rows, with the domain/level/capability/practice/compliance/see

			var crow = CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC001, acDomain, acCap1, acPractice1, acSeeItem1, savedServices, deplist);
			AddRow(worksheet, ref row1, crow);

			// The second capability has only this one row, so it needs no column C merge.
			// capabilitystartpos is set only after this row.
			crow = CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC004, "", acCap2, acPractice2, acSeeItem1, savedServices);
			AddRow(worksheet, ref row1, crow);


			// track where capability begins and ends
			int capabilitystartpos = row1;

			// AC ITEM 3
			// ISSUE: Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC018

			crow = CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC018, "", acCap4, acPractice3, acSeeItem1, savedServices, deplistSC003);
			AddRow(worksheet, ref row1, crow);

			// AC ITEM 4
			// ISSUE: Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC018

			crow = CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC018, "", "", acPractice4, acSeeItem1, savedServices);
			AddRow(worksheet, ref row1, crow);

			// add merges now because this is the end of the capability rows
			MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);


			// add merges now because this is the end of the level rows
			MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);





			// CREATE LEVEL 2


			// ac 5
			if (hasLevel2)
			{
				// reset
				startareaLevel = row1;

				// Trace with the rows above: rows 9 and 10 (AC.2.005, AC.2.006) merge as C9:C10,
				// and rows 11 to 15 merge as C11:C15. Rows 16 and 17 merge as C16:C17, row 18
				// stands alone, and the level merge covers B9:B18.
				capabilitystartpos = row1;

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC002

				crow = CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC002, "", acCap1, acPractice5, acSeeItem1);
				// Level 2 rows go through CreateL2Row, which uses the Level 2 issue enum and takes
				// no savedServices.
				AddRow(worksheet, ref row1, crow);

				// ac 6
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC003

				crow = CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC003, "", "", acPractice6, acSeeItem1);
				AddRow(worksheet, ref row1, crow);

				// remove capability merge margin
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				// MergeCapabilityCellsC has already moved the cursor to row1; setting it again
				// marks the first row of capability C002.
				capabilitystartpos = row1;

				// ac 7
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC005

				crow = CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC005, "", acCap2, acPractice7, acSeeItem1, deplistAC005);
				// The domain admin dependency in deplistAC005 can turn this row's status to No, or
				// to Yes w/CCW.
				AddRow(worksheet, ref row1, crow);

				// ac 8
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC006

				crow = CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC006, "", "", acPractice8, acSeeItem1);
				AddRow(worksheet, ref row1, crow);

				// ac 9
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC007

				crow = CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC007, "", "", acPractice9, acSeeItem1, deplistAC007);
				AddRow(worksheet, ref row1, crow);

				// ac 10
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC008

				crow = CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC008, "", "", acPractice10, acSeeItem1, deplistAC008);
				AddRow(worksheet, ref row1, crow);

				// ac 11
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC009

				crow = CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC009, "", "", acPractice11, acSeeItem1);
				AddRow(worksheet, ref row1, crow);

				// ac 12 was removed

				// remove capability merge margin
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);


				// ac 13 
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC014

				capabilitystartpos = row1;

				crow = CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC014, "", acCap3, acPractice13, acSeeItem1);
				AddRow(worksheet, ref row1, crow);

				// ac 14
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC015
				crow = CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC015, "", "", acPractice14, acSeeItem1);
				AddRow(worksheet, ref row1, crow);

				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				capabilitystartpos = row1;


				// ac 15 
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC020

				crow = CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC020, "", acCap4, acPractice15, acSeeItem1);
				AddRow(worksheet, ref row1, crow);

				// end of level 2
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);
				// The level cursor was reset at the start of this block, so column B merges
				// exactly the Level 2 rows written since then.
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);

			}


			if (hasLevel3)
			{
				// CREATE LEVEL 3

				// reset
				startareaLevel = row1;


				// Trace with the rows above: rows 19 to 23 hold five practices merged as C19:C23,
				// and rows 24 and 25 merge as C24:C25. Row 26 stands alone, B19:B26 is merged, and
				// the domain merge afterwards spans A5:A26.
				capabilitystartpos = row1;


				// ac 16
				crow = CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC022, "", acCap2, acPractice19, acSeeItem1, deplistAC022);
				AddRow(worksheet, ref row1, crow);

				// ac 17
				crow = CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC010, "", "", acPractice16, acSeeItem1);
				AddRow(worksheet, ref row1, crow);

				// ac 18
				crow = CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC011, "", "", acPractice17, acSeeItem1);
				AddRow(worksheet, ref row1, crow);

				// ac 19
				crow = CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC012, "", "", acPractice18, acSeeItem1);
				AddRow(worksheet, ref row1, crow);

				// ac 20
				crow = CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC013, "", "", acPractice20, acSeeItem1);
				AddRow(worksheet, ref row1, crow);

				// remove capability margin
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);


				// ac 21				
				capabilitystartpos = row1;

				crow = CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC016, "", acCap3, acPractice21, acSeeItem1);
				AddRow(worksheet, ref row1, crow);

				// ac 22
				crow = CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC017, "", "", acPractice22, acSeeItem1);
				AddRow(worksheet, ref row1, crow);

				// remove capability margin
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				// ac 23, 24, 25 removed

				// ac 26
				capabilitystartpos = row1;

				crow = CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC021, "", acCap4, acPractice27, acSeeItem1);
				AddRow(worksheet, ref row1, crow);

				// end of level 3
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);

			}

			// end of Access Control
			MergeDomainCellsA(ref startareaDomain, ref row1, ref worksheet);



			// AM ITEM  						  
			startareaLevel = row1;
			// The AM Level 1 row uses NoControlRequirements. The last check in
			// GetL1InComplianceString turns that into N/A, and the references column is left
			// blank.
			capabilitystartpos = row1;


			// AM ITEM 1
			// NO CONTROL DOCUMENTS

			// ADD "NO CONTROL" row
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.NoControlRequirements, amDomain, "", amPractice1, "", savedServices));
			// This Level 1 block is a single row, so the helper sees start == row1 - 1 and only
			// moves its cursor without adding a merge.
			MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);


			// The AM Level 2 and Level 3 rows are each single rows and are not followed by level
			// merges, so column B needs none for them.
			if (hasLevel2)
			{
				// NO CONTROL DOCUMENTS
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.NoControlRequirements, "", "", amPractice1, ""));
			}



			if (hasLevel3)
			{
				// AM ITEM 2
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAM001, "", amCap, amPractice2, amSeeItem1));
			}

			// Closes column A for AM. With maxlevel 1 the domain has only one row, and no merge is
			// added.
			MergeDomainCellsA(ref startareaDomain, ref row1, ref worksheet);

			// AU ITEM  						  
			startareaLevel = row1;
			// AU follows the AM pattern for Level 1; its Level 2 and Level 3 blocks reset
			// startareaLevel themselves.
			capabilitystartpos = row1;

			// AU ITEM 1

			// NO CONTROL AU ITEM
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.NoControlRequirements, auDomain, "", amPractice1, "", savedServices));
			MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);


			if (hasLevel2)
			{
				// Level 2
				startareaLevel = row1;

				// AU ITEM 2
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAU001, "", auCap1, auPractice1, auSeeItem1));


				// AU ITEM 3
				capabilitystartpos = row1;

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAU004
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAU004, "", auCap2, auPractice2, auSeeItem1));
				// The second row of capability C008 leaves column C blank, inside the C merge
				// opened just above it.
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAU005, "", "", auPractice3, auSeeItem1));

				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);


				// AU ITEM 4

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAU009
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAU009, "", auCap4, auPractice4, auSeeItem1));

				// end of level 2
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);

			}

			if (hasLevel3)
			{
				// AU ITEM 5

				// Level 3
				startareaLevel = row1;

				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU002
				capabilitystartpos = row1;

				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU002, "", auCap1, auPractice5, auSeeItem1));

				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU003
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU003, "", "", auPractice6, auSeeItem1));

				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				// AU ITEM 6

				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU006
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU006, "", auCap2, auPractice7, auSeeItem1));

				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU007
				capabilitystartpos = row1;

				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU007, "", auCap3, auPractice8, auSeeItem1));
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU008
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU008, "", "", auPractice9, auSeeItem1));
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);


				// AU ITEM 7
				capabilitystartpos = row1;

				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU010
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU010, "", auCap4, auPractice10, auSeeItem1));

				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU011
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU011, "", "", auPractice11, auSeeItem1));
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);


				// end of level 3
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
			}


			MergeDomainCellsA(ref startareaDomain, ref row1, ref worksheet);


			// AT ITEM 
			startareaLevel = row1;
			// AT writes its Level 3 row without a level or capability merge; as a single row it
			// needs neither.
			capabilitystartpos = row1;

			// AT ITEM 1 - NO control requirements
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.NoControlRequirements, atDomain, "", amPractice1, "", savedServices));
			MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);


			if (hasLevel2)
			{
				// initialize
				startareaLevel = row1;

				// AT ITEM 3 
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAT001
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAT001, "", atCap1, atPractice2, atSeeItem1));

				// AT ITEM 4
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAT003
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAT003, "", atCap2, atPractice3, atSeeItem1));

				// end of level 2
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);

			}


			if (hasLevel3)
			{
				// AT ITEM 5 (Level 3)
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAT002
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAT002, "", atCap1, atPractice4, atSeeItem1));
			}

			MergeDomainCellsA(ref startareaDomain, ref row1, ref worksheet);


			// CM ITEM 
			startareaLevel = row1;
			capabilitystartpos = row1;


			// CM ITEM 1 - NO control requirements
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.NoControlRequirements, cmDomain, "", amPractice1, "", savedServices));
			MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);


			if (hasLevel2)
			{
				// initialize
				startareaLevel = row1;

				// CM ITEM 3
				capabilitystartpos = row1;

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM001
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM001, "", cmCap1, cmPractice2, cmSeeItem1, deplistCM001));

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM002
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM002, "", "", cmPractice3, cmSeeItem1, deplistCM002));

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM003
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM003, "", "", cmPractice4, cmSeeItem1));

				// CM Level 2 example, with r as the CM no-control row: rows r+1 to r+3 merge in
				// column C, rows r+4 to r+6 merge in column C, and B spans r+1 to r+6.
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);


				// CM ITEM 4

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM004
				capabilitystartpos = row1;

				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM004, "", cmCap2, cmPractice5, cmSeeItem1));

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM005
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM005, "", "", cmPractice6, cmSeeItem1));

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM006
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM006, "", "", cmPractice7, cmSeeItem1));

				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				// end of level 2
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);

			}


			if (hasLevel3)
			{
				startareaLevel = row1;

				// CM ITEM 5
				capabilitystartpos = row1;

				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM007
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM007, "", cmCap2, cmPractice8, cmSeeItem1));

				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM008
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM008, "", "", cmPractice9, cmSeeItem1));

				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM009
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM009, "", "", cmPractice10, cmSeeItem1));

				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				// end of level 3
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
			}

			MergeDomainCellsA(ref startareaDomain, ref row1, ref worksheet);

			// IA ITEM 
			startareaLevel = row1;

			// IA ITEM 1
			capabilitystartpos = row1;

			// ISSUE: Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoIA001
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoIA001, iaDomain, iaCap1, iaPractice1, iaSeeItem1, savedServices));
			// Both IA Level 1 rows carry iaCap1. After the C merge the spreadsheet shows only the
			// top cell's value, so the repeated text is hidden.
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoIA002, "", iaCap1, iaPractice2, iaSeeItem1, savedServices));

			// The level merge runs before the capability merge. The two helpers use separate
			// cursors, so their order does not change the ranges.
			MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
			MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);


			if (hasLevel2)
			{
				startareaLevel = row1;

				// IA ITEM 3
				capabilitystartpos = row1;

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA003
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA003, "", iaCap1, iaPractice3, iaSeeItem1, deplistIA003));
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA004, "", "", iaPractice4, iaSeeItem1, deplistIA004));

				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA005, "", "", iaPractice5, iaSeeItem1));
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA006, "", "", iaPractice6, iaSeeItem1));
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA007, "", "", iaPractice7, iaSeeItem1));

				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);

			}

			if (hasLevel3)
			{
				// reset
				startareaLevel = row1;

				// IA ITEM 4
				capabilitystartpos = row1;

				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA008
				var SurveyIA008 = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Identification and Authentication Worksheet").FirstOrDefault();
				var IA008 = SurveyHelper.GetTopicOrFollowupTopicResponse(SurveyIA008, "IA008");
				var IA008D = SurveyHelper.GetTopicOrFollowupTopicResponse(SurveyIA008, "IA008.D");

				bool IsMFA = false;
				bool IsMFAPartial = false;
				bool IsMFANeither = false;

				// Exactly one flag ends up true. An empty IA008 answer, any answer other than YES
				// (compared after ToUpper), a YES with no IA008.D, or an IA008.D text that is not
				// listed all choose IsMFA. Only YES with "Remote and privileged users only"
				// chooses the partial path, and YES with "Neither of the above" chooses the
				// neither path.
				if (!string.IsNullOrEmpty(IA008))
				{
					if (IA008.ToUpper() == "YES")
					{
						if (!string.IsNullOrEmpty(IA008D))
						{
							string selection = IA008D;
							if (!string.IsNullOrEmpty(selection))
							{
								// IA008.D texts are compared with case-sensitive Equals, unlike
								// IA008, so they must match the survey's option text exactly.
								if (selection.Equals("Remote, privileged, and non-privileged users"))
								{
									IsMFA = true;
								}
								else if (selection.Equals("Remote and privileged users only"))
								{
									IsMFAPartial = true;
								}
								else if (selection.Equals("Neither of the above"))
								{
									IsMFANeither = true;
								}
								else
								{
									IsMFA = true;
								}
							}
						}
						else
						{
							IsMFA = true;
						}
					}
					else
					{
						IsMFA = true;
					}
				}
				else
				{
					IsMFA = true;
				}
				


				// IsMFA uses the ordinary "response is No" issue type for IA008, so the row's
				// status comes from that check alone.
				if (IsMFA == true)
				{
					var row = CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA008, "", iaCap1, iaPractice8, iaSeeItem1);
					AddRow(worksheet, ref row1, row);
				}
				else if (IsMFAPartial == true)
				{
					var row = CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesIA008DPartial, "", iaCap1, iaPractice8, iaSeeItem1);
					// On the partial path, a No from the partial issue type is shown as partially
					// implemented instead, and AddRow then picks CellPartialFormat for it. Yes,
					// N/A, Planned and Yes w/CCW pass through unchanged. Example: YES with "Remote
					// and privileged users only" and an issue found gives a partial cell rather
					// than a red No.
					if (row.ColEInCompliance.Equals(IL8NHelper._getstring(category, "S214", "No")))
					{
						row.ColEInCompliance = CMMCCUIPlanofActionandMilestonesReport.partiallyImplementedString();
					}
					AddRow(worksheet, ref row1, row);
				}
				else if (IsMFANeither == true)
				{
					// The "Neither" answer is evaluated with its own issue type and shown as
					// computed, with no partial rewrite.
					var row = CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesIA008DNeither, "", iaCap1, iaPractice8, iaSeeItem1);
					AddRow(worksheet, ref row1, row);
				}

				// These rows follow whichever IA008 row was written. Exactly one IA008 row comes
				// before them, so the C merge below spans four rows.
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA009, "", "", iaPractice9, iaSeeItem1));
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA010, "", "", iaPractice10, iaSeeItem1));
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA011, "", "", iaPractice11, iaSeeItem1));
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				// end of level 3
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
			}


			MergeDomainCellsA(ref startareaDomain, ref row1, ref worksheet);


			// IR ITEM 
			startareaLevel = row1;
			// IR Level 2 layout: the IR001 row opens capability C016 on its own, and C017 spans
			// two rows merged in column C. IR004 and IR006 each start a new capability as single
			// rows with no C merge.
			capabilitystartpos = row1;

			// IR ITEM 1 - NO control requirements
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.NoControlRequirements, irDomain, "", amPractice1, "", savedServices));

			MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);



			if (hasLevel2)
			{
				// initialize
				startareaLevel = row1;

				// IR ITEM 3
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIR001

				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIR001, "", irCap1, irPractice2, irSeeItem1));


				// IR ITEM 4
				capabilitystartpos = row1;

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIR002

				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIR002, "", irCap2, irPractice3, irSeeItem1));
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIR003, "", "", irPractice4, irSeeItem1));

				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				// IR ITEM 5

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIR004
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIR004, "", irCap3, irPractice5, irSeeItem1));
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIR006
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIR006, "", irCap4, irPractice6, irSeeItem1));

				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);

			}


			if (hasLevel3)
			{
				// reset
				startareaLevel = row1;

				// IR ITEM 5 
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIR005

				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIR005, "", irCap3, irPractice7, irSeeItem1));


				// IR ITEM 6 
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIR007
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIR007, "", irCap5, irPractice8, irSeeItem1));

				// end of level 3
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
			}


			MergeDomainCellsA(ref startareaDomain, ref row1, ref worksheet);



			// MA ITEM 
			startareaLevel = row1;
			capabilitystartpos = row1;


			// MA ITEM 1 - NO control requirements
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.NoControlRequirements, maDomain, "", amPractice1, "", savedServices));

			MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);



			// MA.2.111 uses deplistSI001, so operating system, patch, DHCP and Office issue types
			// can turn its status to No or to Yes w/CCW.
			if (hasLevel2)
			{
				// initialize
				startareaLevel = row1;

				// MA ITEM 2
				capabilitystartpos = row1;

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA001

				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA001, "", maCap1, maPractice3, maSeeItem1, deplistSI001));

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA002
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA002, "", "", maPractice4, maSeeItem1));

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA003
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA003, "", "", maPractice5, maSeeItem1));

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA004
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA004, "", "", maPractice6, maSeeItem1));
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);


				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);

			}


			if (hasLevel3)
			{
				// reset
				startareaLevel = row1;

				// MA ITEM 4
				capabilitystartpos = row1;

				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMA005
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMA005, "", maCap1, maPractice7, maSeeItem1));

				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMA006
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMA006, "", "", maPractice8, maSeeItem1));
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				// end of level 3
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
			}


			MergeDomainCellsA(ref startareaDomain, ref row1, ref worksheet);


			// MP ITEM 
			startareaLevel = row1;


			// MP ITEM 2
			// ISSUE: Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoMP006
			capabilitystartpos = row1;

			// MP has no no-control row. MP.1.118 starts the domain and carries the domain text in
			// column A.
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoMP006, mpDomain, mpCap2, mpPractice2, mpSeeItem1, savedServices));

			// merge the domain and capability row
			MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
			MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

			if (hasLevel2)
			{
				startareaLevel = row1;

				// MP ITEM 3
				capabilitystartpos = row1;

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMP001
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMP001, "", mpCap1, mpPractice3, mpSeeItem1));

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMP002
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMP002, "", "", mpPractice4, mpSeeItem1));

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMP003
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMP003, "", "", mpPractice5, mpSeeItem1));
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				// end of level 2
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
			}

			if (hasLevel3)
			{
				startareaLevel = row1;

				// MP ITEM 4
				capabilitystartpos = row1;

				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP004
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP004, "", mpCap1, mpPractice6, mpSeeItem1));

				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP005
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP005, "", "", mpPractice7, mpSeeItem1));
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				// MP ITEM 5
				capabilitystartpos = row1;

				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP007
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP007, "", mpCap3, mpPractice8, mpSeeItem1));

				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP008
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP008, "", "", mpPractice9, mpSeeItem1));
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				// end of level 3
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
			}

			MergeDomainCellsA(ref startareaDomain, ref row1, ref worksheet);

			// PS ITEM 
			startareaLevel = row1;
			capabilitystartpos = row1;

			// PS ITEM 0 - NO control requirements
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.NoControlRequirements, psDomain, "", amPractice1, "", savedServices));
			MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);

			if (hasLevel2)
			{
				startareaLevel = row1;


				// PS ITEM 1
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoPS001, "", psCap1, psPractice3, psSeeItem1));


				// PS ITEM 2
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoPS002, "", psCap2, psPractice4, psSeeItem1));

				// merge the domain and capability row
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
			}


			// The PS Level 3 block adds only a no-control row, which CreateL3Row evaluates with
			// NoControlRequirements.
			if (hasLevel3)
			{

				// NO control requirements for ps
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.NoControlRequirements, "", "", amPractice1, ""));
			}

			MergeDomainCellsA(ref startareaDomain, ref row1, ref worksheet);

			// PE ITEM 
			startareaLevel = row1;


			// PE ITEM 1
			capabilitystartpos = row1;

			// ISSUE: Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE001
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE001, peDomain, peCap1, pePractice1, peSeeItem1, savedServices));

			// ISSUE: Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE002
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE002, "", "", pePractice2, peSeeItem1, savedServices));

			// ISSUE: Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE003
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE003, "", "", pePractice3, peSeeItem1, savedServices));

			// ISSUE: Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE004
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE004, "", "", pePractice4, peSeeItem1, savedServices));

			// merge the domain and capability row
			MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
			MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);





			if (hasLevel2)
			{
				startareaLevel = row1;

				// PE ITEM 2
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoPE005, "", peCap1, pePractice5, peSeeItem1));

				// merge the domain and capability row vertically
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);

			}


			// The PE Level 3 row writes peCap1 again, with no column B or C merge around it.
			if (hasLevel3)
			{
				// PE ITEM 3
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoPE006, "", peCap1, pePractice6, peSeeItem1));
			}

			MergeDomainCellsA(ref startareaDomain, ref row1, ref worksheet);


			// RE ITEM 
			startareaLevel = row1;
			capabilitystartpos = row1;

			// RE ITEM 1 - NO control requirements
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.NoControlRequirements, reDomain, "", amPractice1, "", savedServices));
			MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);


			if (hasLevel2)
			{
				startareaLevel = row1;

				// RE ITEM 2
				capabilitystartpos = row1;

				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRE001, "", reCap1, rePractice1, reSeeItem1));

				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRE002, "", "", rePractice2, reSeeItem1));
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);

			}


			// The RE Level 3 row is a single row with its own capability text and no merges.
			if (hasLevel3)
			{
				// RE ITEM 3				
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoRE003, "", reCap1, rePractice3, reSeeItem1));
			}


			MergeDomainCellsA(ref startareaDomain, ref row1, ref worksheet);


			// RM ITEM 
			startareaLevel = row1;
			capabilitystartpos = row1;

			// RM ITEM 1 - NO control requirements
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.NoControlRequirements, rmDomain, "", amPractice1, "", savedServices));
			MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);


			if (hasLevel2)
			{
				// reset
				startareaLevel = row1;

				// RM ITEM 3
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRM001, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRM002
				capabilitystartpos = row1;

				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRM001, "", rmCap1, rmPractice3, rmSeeItem1));
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRM002, "", "", rmPractice4, rmSeeItem1, deplistRM002));
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);


				// RM ITEM 4
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRM004
				capabilitystartpos = row1;

				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRM004, "", rmCap2, rmPractice5, rmSeeItem1));

				// merge the domain horizontal and vertical rows
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);


			}


			// The RM003 row opens capability C031 on its own. capabilitystartpos then moves past
			// it, so only RM005 and RM006 are merged under C032.
			if (hasLevel3)
			{
				// reset
				startareaLevel = row1;

				// RM ITEM 5
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoRM003
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoRM003, "", rmCap1, rmPractice6, rmSeeItem1));
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoRM005
				capabilitystartpos = row1;

				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoRM005, "", rmCap2, rmPractice7, rmSeeItem1));
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoRM006
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoRM006, "", "", rmPractice8, rmSeeItem1));
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				// merge the domain horizontal and vertical rows
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
			}


			MergeDomainCellsA(ref startareaDomain, ref row1, ref worksheet);


			// CA ITEM 
			startareaLevel = row1;
			// The CA Level 1 row is not followed by MergeLevelCellsB. The Level 2 block moves
			// startareaLevel to the next row itself, so this single row stays unmerged.
			capabilitystartpos = row1;

			// CA ITEM 1 - NO Control Requirements
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.NoControlRequirements, caDomain, "", amPractice1, "", savedServices));


			if (hasLevel2)
			{
				// initialize
				startareaLevel = row1;

				// CA ITEM 2
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCA001
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCA001, "", caCap1, caPractice4, caSeeItem1));

				// CA ITEM 3
				capabilitystartpos = row1;
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCA002
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCA002, "", caCap2, caPractice5, caSeeItem1));

				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCA003
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCA003, "", "", caPractice6, caSeeItem1));
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);

			}


			if (hasLevel3)
			{
				// reset
				startareaLevel = row1;

				// CA ITEM 4
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCA004
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCA004, "", caCap2, caPractice8, caSeeItem1));

				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCA005
				// CA ITEM 5
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCA005, "", caCap3, caPractice9, caSeeItem1));

				// end of level 3
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
			}


			MergeDomainCellsA(ref startareaDomain, ref row1, ref worksheet);


			// SA ITEM - INITIAL
			startareaDomain = row1;
			startareaLevel = row1;
			capabilitystartpos = row1;

			// SA ITEM 1 - NO Control Requirements
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.NoControlRequirements, saDomain, "", amPractice1, "", savedServices));
			// The SA no-control rows at Levels 1 and 2 get no level merges; each is a single row.
			if (hasLevel2)
			{
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.NoControlRequirements, "", "", amPractice1, ""));
			}


			if (hasLevel3)
			{
				// SA ITEM 2
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSA001
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSA001, "", saCap, saPractice1, saSeeItem1));
			}


			MergeDomainCellsA(ref startareaDomain, ref row1, ref worksheet);


			// SC ITEM 
			startareaLevel = row1;

			capabilitystartpos = row1;


			// SC ITEM 2
			// ISSUE: Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSC016
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSC016, scDomain, scCap2, scPractice1, scSeeItem1, savedServices));
			// SC ITEM 3
			// ISSUE: Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSC017
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSC017, "", "", scPractice2, scSeeItem1, savedServices));
			// end of level 1	
			MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);

			// The SC Level 2 block does not reset startareaLevel, because the MergeLevelCellsB
			// just above already moved it to row1. Column B therefore still spans exactly the
			// Level 2 rows.
			MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);






			if (hasLevel2)
			{
				// SC ITEM 4
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSC001
				capabilitystartpos = row1;

				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSC001, "", scCap1, scPractice3, scSeeItem1));

				// SC ITEM 5
				// ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSC002
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSC002, "", "", scPractice4, scSeeItem1));

				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
			}






			if (hasLevel3)
			{
				// reset level
				startareaLevel = row1;
				capabilitystartpos = row1;

				// SC ITEM 6
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC003

				var SurveySC003 = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC System and Communications Protection Worksheet").FirstOrDefault();
				var SC003 = SurveyHelper.GetTopicOrFollowupTopicResponse(SurveySC003, "SC003");
				var SC003D = SurveyHelper.GetTopicOrFollowupTopicResponse(SurveySC003, "SC003.D");

				bool IsFIPS = false;
				bool IsFIPSPartial = false;
				
				if (!string.IsNullOrEmpty(SC003))
				{
					if (SC003.ToUpper() == "YES")
					{
						if (!string.IsNullOrEmpty(SC003D))
						{
							string selection = SC003D;
							// "Not FIPS validated", "CUI not protected by cryptography", "None of
							// the above" and any unlisted text all set IsFIPS, the same outcome as
							// "Fully FIPS validated".
							if (selection.Equals("Fully FIPS validated"))
							{
								IsFIPS = true;
							}
							else if (selection.Equals("Partially FIPS validated"))
							{
								IsFIPSPartial = true;
							}
							else if (selection.Equals("Not FIPS validated"))
							{
								IsFIPS = true;
							}
							else if (selection.Equals("CUI not protected by cryptography"))
							{
								IsFIPS = true;
							}
							else if (selection.Equals("None of the above"))
							{
								IsFIPS = true;
							}
							else
							{
								IsFIPS = true;
							}
						}
						else
						{
							IsFIPS = true;
						}
					}
					else
					{
						IsFIPS = true;
					}
				}
				else
				{
					IsFIPS = true;
				}
				
				if (IsFIPS == true)
				{
					var row = CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC003, "", scCap1, scPractice5, scSeeItem1);
					AddRow(worksheet, ref row1, row);
				}
				else if (IsFIPSPartial == true)
				{
					var row = CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesSC003DPartial, "", scCap1, scPractice5, scSeeItem1);
					// As for IA008, a No from the partial issue type is rewritten to the partially
					// implemented text, and AddRow colours it with CellPartialFormat.
					if (row.ColEInCompliance.Equals(IL8NHelper._getstring(category, "S214", "No")))
					{
						row.ColEInCompliance = CMMCCUIPlanofActionandMilestonesReport.partiallyImplementedString();
					}
					AddRow(worksheet, ref row1, row);
				}




				// SC ITEM 7
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC004
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC004, "", "", scPractice6, scSeeItem1));

				// SC ITEM 8
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC005
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC005, "", "", scPractice7, scSeeItem1));

				// SC ITEM 9
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC006
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC006, "", "", scPractice8, scSeeItem1, deplistSC006));
				// SC ITEM 10
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC007
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC007, "", "", scPractice9, scSeeItem1));
				// SC ITEM 11
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC008
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC008, "", "", scPractice10, scSeeItem1));
				// SC ITEM 12
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC009
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC009, "", "", scPractice11, scSeeItem1));
				// SC ITEM 13
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC010
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC010, "", "", scPractice12, scSeeItem1));
				// SC ITEM 14
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC011
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC011, "", "", scPractice13, scSeeItem1));
				// SC ITEM 15
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC012
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC012, "", "", scPractice14, scSeeItem1));
				// SC ITEM 16
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC013
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC013, "", "", scPractice15, scSeeItem1));
				// SC ITEM 17
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC014
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC014, "", "", scPractice16, scSeeItem1));
				// SC ITEM 18
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC015
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC015, "", "", scPractice17, scSeeItem1));

				// Closes column C for capability C038, which covers thirteen rows from SC.3.177 to
				// SC.3.191, and moves the cursor to the next row.
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				// SC ITEM 19
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC018
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC018, "", scCap2, scPractice18, scSeeItem1));

				// SC ITEM 20
				// ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC019
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC019, "", "", scPractice19, scSeeItem1));
				// This is the second C merge in a row. The previous call moved the cursor to the
				// SC018 row, so this span covers only the SC018 and SC019 rows.
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);


				// end of level 3
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
			}

			MergeDomainCellsA(ref startareaDomain, ref row1, ref worksheet);

			// SI ITEM 
			startareaLevel = row1;
			// SI Level 1 trace: SI.1.210 stands alone with capability C040. The cursor then moves
			// to the next row, and SI.1.211 to SI.1.213 are merged in column C under C041.
			capabilitystartpos = row1;

			// SI ITEM 2
			// ISSUE: Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI008
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI008, siDomain, siCap1, siPractice1, siSeeItem1, savedServices));


			// SI ITEM 3
			// ISSUE: Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI010
			capabilitystartpos = row1;

			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI010, "", siCap2, siPractice2, siSeeItem1, savedServices, deplistSI010));

			// ISSUE: Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI017
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI017, "", "", siPractice3, siSeeItem1, savedServices, deplistSI017));

			// ISSUE: Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI011
			AddRow(worksheet, ref row1, CreateL1Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI011, "", "", siPractice4, siSeeItem1, savedServices, deplistSI011));

			// merge the domain and capability row all SI ITEM 2
			MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);
			// This level merge runs after the capability merge and spans all four SI Level 1 rows,
			// since startareaLevel was set before SI.1.210.
			MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
					
			//
			// SECOND LEVEL WORKSHEET ITEMS
			//


			if (hasLevel2)
			{
				startareaLevel = row1;

				// SI ITEM 4:	ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSI009
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSI009, "", siCap1, siPractice5, siSeeItem1));

				capabilitystartpos = row1;
				// SI ITEM 5:	ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSI012
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSI012, "", siCap3, siPractice8, siSeeItem1));

				// SI ITEM 6:	ISSUE: Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSI013
				AddRow(worksheet, ref row1, CreateL2Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSI013, "", "", siPractice7, siSeeItem1));

				// merge cells vertically 		
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				// merge cells horizontally at end of level 2
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
			}

			if (hasLevel3)
			{
				startareaLevel = row1;

				// SI ITEM 7:	ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSI014
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSI014, "", siCap3, siPractice9, siSeeItem1));

				capabilitystartpos = row1;

				// SI ITEM 8:	ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSI015
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSI015, "", siCap4, siPractice10, siSeeItem1));

				// SI ITEM 9:	ISSUE: Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSI016
				AddRow(worksheet, ref row1, CreateL3Row(ad, sa, surveys, ovb, wifiScans, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSI016, "", "", siPractice11, siSeeItem1));
				MergeCapabilityCellsC(ref capabilitystartpos, ref row1, ref worksheet);

				// end of level 3
				MergeLevelCellsB(ref startareaLevel, ref row1, ref worksheet);
			}


			// This is the last domain merge. After it, row1 points one row past the final data
			// row.
			MergeDomainCellsA(ref startareaDomain, ref row1, ref worksheet);
		}


		/// <summary>
		/// Closes a vertical span in column A from startareaDomain to row - 1, then moves
		/// startareaDomain to row. A one-row span (start == row - 1) only moves the cursor, because
		/// merging a single cell adds nothing. Example: start 5 and row 27 add A5:A26 and set start
		/// to 27. Callers here write at least one row before calling, so the range reads top to
		/// bottom.
		/// </summary>
		public static void MergeDomainCellsA(ref int startareaDomain, ref int row, ref Worksheet worksheet)
		{
			if (startareaDomain == (row - 1))
			{
				// same merged cell row, don't need to add again, but need to update variable
				startareaDomain = row;
			}
			else
			{
				// VERT - captured area: start of merge, current row - 1
				MergedCell mergedCell1 = new MergedCell("A" + startareaDomain + ":A" + (row - 1));
				worksheet.MergedCells.Add(mergedCell1);
				startareaDomain = row;
			}
		}

		/// <summary>
		/// Applies the same rule as the column A helper to column B for one level block. Example:
		/// start 9 and row 19 add B9:B18, then the start becomes 19.
		/// </summary>
		public static void MergeLevelCellsB(ref int startareaLevel, ref int row, ref Worksheet worksheet)
		{
			if (startareaLevel == (row - 1))
			{
				// same merged cell row, don't need to add again, but need to update variable
				startareaLevel = row;
			}
			else
			{
				// HOR level area b
				MergedCell mergedCell2 = new MergedCell("B" + startareaLevel + ":B" + (row - 1));
				worksheet.MergedCells.Add(mergedCell2);
				startareaLevel = row;
			}
		}

		/// <summary>
		/// Column C version of the same rule. A capability that has only one row gets no merge; for
		/// example, start 18 and row 19 only move the cursor to 19.
		/// </summary>
		public static void MergeCapabilityCellsC(ref int startareaCapability, ref int row, ref Worksheet worksheet)
		{
			if (startareaCapability == (row - 1))
			{
				// same merged cell row, don't need to add again, but need to update variable
				startareaCapability = row;
			}
			else
			{
				// HOR - captured area: start of merge, current row - 1
				MergedCell mergedCell2 = new MergedCell("C" + startareaCapability + ":C" + (row - 1));
				worksheet.MergedCells.Add(mergedCell2);
				startareaCapability = row;
			}
		}


		/// <summary>
		/// True for any maxlevel of 2 or more, which in practice means 2 or 3.
		/// </summary>
		public bool HasLevel2(int maxlevel)
		{
			if (maxlevel >= 2)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// True only when maxlevel is 3 or more. Callers rely on this implying HasLevel2 for the
		/// same value.
		/// </summary>
		public bool HasLevel3(int maxlevel)
		{
			if (maxlevel >= 3)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Derives the checklist depth from which topics the access control worksheet contains, not
		/// from the answers given. The AC005 topic raises the level to 2 and the AC010 topic raises
		/// it to 3. AC010 is checked last, so its presence gives 3 even without AC005, and a null
		/// or empty result for both leaves 1. Example: AC005 only gives 2; AC005 and AC010 give 3.
		/// </summary>
		public static int CalculateMaxLevel(List<Survey.Model.Survey> surveys)
		{
			int maxlevel = 1;

			var Surveyac = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Access Control Worksheet").FirstOrDefault();

			// Topics are matched by ID in a topic or its follow-ups, and only a non-null,
			// non-empty result counts.
			List<Topic> ac005 = SurveyHelper.GetTopicOrFollowupTopicWithId(Surveyac, "AC005");
			if (ac005 != null)
			{
				if (ac005.Count > 0)
				{
					maxlevel = 2;
				}
			}
			List<Topic> ac010 = SurveyHelper.GetTopicOrFollowupTopicWithId(Surveyac, "AC010");
			if (ac010 != null)
			{
				if (ac010.Count > 0)
				{
					maxlevel = 3;
				}
			}

			return maxlevel;
		}


		/// <summary>
		/// Repeats CalculateMaxLevel's topic test, then returns true only when the level is exactly
		/// 2 and a survey titled "NIST 800 171 Scoring Supplement" exists. At level 3 it returns
		/// false even when the supplement is present.
		/// </summary>
		public static bool HasScoringSupplementWorksheetAndLevel2(List<Survey.Model.Survey> surveys)
		{
			int maxlevel = 1;

			var Surveyac = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Access Control Worksheet").FirstOrDefault();


			List<Topic> ac005 = SurveyHelper.GetTopicOrFollowupTopicWithId(Surveyac, "AC005");
			if (ac005 != null)
			{
				if (ac005.Count > 0)
				{

					maxlevel = 2;

				}
			}
			List<Survey.Model.Topic> ac010 = SurveyHelper.GetTopicOrFollowupTopicWithId(Surveyac, "AC010");
			if (ac010 != null)
			{
				if (ac010.Count > 0)
				{
					maxlevel = 3;

				}
			}

			bool hasSupplementAtLevel2 = false;
			// The supplement survey is looked for only at level 2, so at levels 1 and 3 its
			// presence has no effect on the result.
			if (maxlevel == 2)
			{
				// level 2 is possible
				var surveyComplianceCheck = SurveyHelper.GetSurveysWithTitle(surveys, "NIST 800 171 Scoring Supplement").FirstOrDefault();
				if (surveyComplianceCheck != null)
				{
					hasSupplementAtLevel2 = true;
				}
			}

			return hasSupplementAtLevel2;
		}





		/// <summary>
		/// Builds one Level 1 row. The status and the note come from two separate evaluations of
		/// the same issue type, by GetL1InComplianceString and GetL1SeeString. When a dependency
		/// list is given, each dependency's status is computed as well, and the combining rules may
		/// change both texts. Domain, capability, practice and reference strings are copied through
		/// unchanged, and the level text is the translated "Level 1".
		/// </summary>
		public CMMCAssessorChecklist.CMMCAssessorRow CreateL1Row(AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<WifiScan> wifiScans, Issue.CMMCLevel1IssueType issueType, string domainString, string cString, string practiceNumberString, string eocWsString, string[] savedServices, List<Issue.CMMCLevel1IssueType> deplist = null)
		{
			string instring = GetL1InComplianceString(ad, sa, surveys, ovb, wifiScans, issueType, savedServices);
			string seestring = GetL1SeeString(ad, sa, surveys, ovb, wifiScans, issueType, savedServices);

			string level = IL8NHelper._getstring(category, "S27", "Level 1");


			// use module level variable externals to this routine for iteration
			string targetin = instring;
			string targetsee = seestring;


			LogCMMCAC("\n");

			LogCMMCAC(practiceNumberString);

			LogCMMCAC("\n");

			var issueString = Enum.GetName(typeof(Issue.CMMCLevel1IssueType), issueType);


			if (deplist != null)
			{
				LogCMMCAC("WS: " + issueString + "\t" + instring + "\t" + seestring);
			}
			else {
				LogCMMCAC("NONAMSAMWS: " + issueString + "\t" + instring + "\t" + seestring);
			}



			// Dependencies are applied only for a non-empty list; a null or empty list leaves the
			// row's own status and note as they are.
			if (deplist != null)
			{
				if (deplist.Count > 0)
				{
					// decompose and apply to dependencies
					List<string> depInComplianceStrings = new List<string>();
					Dictionary<Issue.CMMCLevel1IssueType, string> dict = new Dictionary<Issue.CMMCLevel1IssueType, string>();
					// One status is collected per dependency, in list order. A duplicate entry
					// adds the same text twice, which does not change the Contains checks used
					// when combining.
					foreach (var depLevel1Issue in deplist)
					{
						// implicitly includes the asset matching audit module
						var InString = GetL1InComplianceString(ad, sa, surveys, ovb, wifiScans, depLevel1Issue, savedServices);

						depInComplianceStrings.Add(InString);

						try
						{
							dict[depLevel1Issue] = InString;
						}
						catch (Exception)
						{
						}

						var depissueString = Enum.GetName(typeof(Issue.CMMCLevel1IssueType), depLevel1Issue);

						LogCMMCAC("NAMSAM: " + depissueString + "\t" + InString);
					}

					// Only the dependencies' statuses feed the combining rules, not their notes.
					// The row's note changes only where those rules replace it.
					UpdateInComplianceAndSeeStringsUsingDependencyComplianceStrings(ref instring, ref seestring, depInComplianceStrings);

					LogCMMCAC("AFTERNAMSAM: " + issueString + "\ti=" + instring + "\tsee=" + seestring);

					if (targetin != instring)
					{
						LogCMMCAC("AFTERNAMSAM IN COMPLIANCE CHANGED");
					}
					if (targetsee != seestring)
					{
						LogCMMCAC("AFTERNAMSAM SEE STRING CHANGED");
					}
				}
			}

			// Argument order maps to columns: the evidence worksheet reference goes to column F
			// and the risk treatment note to column G.
			return new CMMCAssessorChecklist.CMMCAssessorRow(domainString, level, cString, practiceNumberString, instring, eocWsString, seestring);
		}

		/// <summary>
		/// These accessors use the same keys as AddRow and the combining rules, so a status built
		/// with them is recognised for colouring and combining.
		/// </summary>
		public static string YES_STRING()
		{
			return IL8NHelper._getstring(category, "S213", "Yes");
		}
		public static string NO_STRING()
		{
			return IL8NHelper._getstring(category, "S214", "No");
		}
		public static string NA_STRING()
		{
			return IL8NHelper._getstring(category, "S215", "N/A");
		}
		public static string PLANNED_STRING()
		{
			return IL8NHelper._getstring(category, "S217", "Planned");
		}
		public static string YESWCCW_STRING()
		{
			return IL8NHelper._getstring(category, "S216", "Yes w/CCW");
		}


		/// <summary>
		/// Adjusts a row's status and note in place from the statuses of its dependency issue
		/// types. Statuses are compared as translated texts, so every input must come from the same
		/// IL8NHelper keys as the locals below. A No among the dependencies is tested before Yes
		/// w/CCW, so No takes priority. A primary status matching none of the five texts, such as
		/// the partially implemented text, leaves both values unchanged, and so does an empty list.
		/// </summary>
		public static void UpdateInComplianceAndSeeStringsUsingDependencyComplianceStrings(ref string inComplianceString, ref string seeString, List<string> depInComplianceStrings)
		{
			var yesString = IL8NHelper._getstring(category, "S213", "Yes");
			var noString = IL8NHelper._getstring(category, "S214", "No");
			var naString = IL8NHelper._getstring(category, "S215", "N/A");
			var plannedString = IL8NHelper._getstring(category, "S217", "Planned");
			var yesWCCWString = IL8NHelper._getstring(category, "S216", "Yes w/CCW");

			var seeRisk = IL8NHelper._getstring(category, "S236", "See Risk Treatment Plan.");

			var seeRiskMitigated = IL8NHelper._getstring(category, "S237", "See Risk Treatment Plan and Compensating Controls Worksheet.");

			// Primary status Yes. Example: dependencies [Yes, No] give No with "See Risk Treatment
			// Plan."; [Yes w/CCW, Yes] give Yes w/CCW with the combined note; all Yes leaves the
			// row unchanged.
			if (inComplianceString.Equals(yesString))
			{
				// when the intial issue module top item is YES				
				// if the dependency is "No", update to "No" and "See Risk Treatment"
				if (depInComplianceStrings.Contains(noString))
				{
					inComplianceString = noString;
					seeString = seeRisk;
				}				
				else if (!depInComplianceStrings.Contains((noString)))
				{
					// if "Yes w/CCW", update to "Yes w/CCW" and "See Risk Treatment + Compensating"
					if (depInComplianceStrings.Contains(yesWCCWString))
					{
						inComplianceString = yesWCCWString;
						seeString = seeRiskMitigated;
					}
				}
			}
			else if (inComplianceString.Equals(noString))
			{
				// when the intial issue module top item is No
				// if the dependency is "Yes w/CCW", update the see string				
				if (depInComplianceStrings.Contains(yesWCCWString))
				{
					// A primary No stays No; a mitigated dependency only switches the note to the
					// combined text.
					seeString = seeRiskMitigated;
				}
			}
			else if (inComplianceString.Equals(naString))
			{
				// when the intial issue module top item is NA
				// if the dependency is "Yes w/CCW", update the see string
				if (depInComplianceStrings.Contains(yesWCCWString))
				{
					// N/A likewise keeps its status and takes the combined note when any
					// dependency is Yes w/CCW.
					seeString = seeRiskMitigated;
				}
			}
			else if (inComplianceString.Equals(plannedString))
			{
				// when the intial issue module top item is "Planned"
				// if the secondary item is NO, update to NO
				if (depInComplianceStrings.Contains(noString))
				{
					// A primary Planned with any No dependency becomes No with the plain risk
					// note. Example: Planned with [No, Yes w/CCW] gives No, because the No test
					// comes first.
					inComplianceString = noString;
					seeString = seeRisk;
				}
				else if (!depInComplianceStrings.Contains((noString)))
				{
					// if "Yes w/CCW", keep Planned and use "See Risk Treatment + Compensating"
					if (depInComplianceStrings.Contains(yesWCCWString))
					{
						// keep Planned
						inComplianceString = plannedString;
						// Planned is kept, and only the note switches to the combined text.
						seeString = seeRiskMitigated;
					}
				}

			}
			else if (inComplianceString.Equals(yesWCCWString))
			{
				// if the dependency is "No", replace YES w/CCW with No
				if (depInComplianceStrings.Contains(noString))
				{
					// Yes w/CCW with a No dependency becomes No, but unlike the Yes and Planned
					// branches the note is left as it was.
					inComplianceString = noString;
				}
			}
		}



		/// <summary>
		/// Level 2 counterpart of CreateL1Row, with the same flow and combining rules. It uses the
		/// Level 2 issue enum and checks, takes no savedServices, and puts the translated "Level 2"
		/// in column B.
		/// </summary>
		public CMMCAssessorChecklist.CMMCAssessorRow CreateL2Row(AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<WifiScan> wifiScans, Issue.CMMCLevel2IssueType issueType, string domainString, string cString, string practiceNumberString, string eocWsString, List<Issue.CMMCLevel2IssueType> deplist = null)
		{
			string instring = GetL2InComplianceString(ad, sa, surveys, ovb, wifiScans, issueType);
			string seestring = GetL2SeeString(ad, sa, surveys, ovb, wifiScans, issueType);

			string level = IL8NHelper._getstring(category, "S28", "Level 2");

			// use module level variable externals to this routine for iteration
			string targetin = instring;
			string targetsee = seestring;


			LogCMMCAC("\n");

			LogCMMCAC(practiceNumberString);

			LogCMMCAC("\n");

			var issueString = Enum.GetName(typeof(Issue.CMMCLevel2IssueType), issueType);


			if (deplist != null)
			{
				LogCMMCAC("WS: " + issueString + "\t" + instring + "\t" + seestring);
			}
			else {
				LogCMMCAC("NONAMSAMWS: " + issueString + "\t" + instring + "\t" + seestring);
			}


			if (deplist != null)
			{
				if (deplist.Count > 0)
				{
					// decompose and apply to dependencies
					List<string> depInComplianceStrings = new List<string>();
					Dictionary<Issue.CMMCLevel2IssueType, string> dict = new Dictionary<Issue.CMMCLevel2IssueType, string>();
					foreach (var depLevel1Issue in deplist)
					{
						// implicitly includes the asset matching audit module
						var InString = GetL2InComplianceString(ad, sa, surveys, ovb, wifiScans, depLevel1Issue);

						depInComplianceStrings.Add(InString);

						try
						{
							dict[depLevel1Issue] = InString;
						}
						catch (Exception)
						{
						}

						var depissueString = Enum.GetName(typeof(Issue.CMMCLevel2IssueType), depLevel1Issue);

						LogCMMCAC("NAMSAM: " + depissueString + "\t" + InString);
					}


					UpdateInComplianceAndSeeStringsUsingDependencyComplianceStrings(ref instring, ref seestring, depInComplianceStrings);

					LogCMMCAC("AFTERNAMSAM: " + issueString + "\t" + instring + "\t" + seestring);


					if (targetin != instring)
					{
						LogCMMCAC("AFTERNAMSAM IN COMPLIANCE CHANGED");
					}
					if (targetsee != seestring)
					{
						LogCMMCAC("AFTERNAMSAM SEE STRING CHANGED");
					}
				}
			}

			return new CMMCAssessorChecklist.CMMCAssessorRow(domainString, level, cString, practiceNumberString, instring, eocWsString, seestring);
		}

		/// <summary>
		/// Level 3 counterpart of CreateL1Row, using the Level 3 issue enum and checks and the
		/// translated "Level 3". The IA008 and SC003 paths in GenerateChecklistItems may overwrite
		/// the returned row's status afterwards.
		/// </summary>
		public CMMCAssessorChecklist.CMMCAssessorRow CreateL3Row(AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<WifiScan> wifiScans, Issue.CMMCLevel3IssueType issueType, string domainString, string cString, string practiceNumberString, string eocWsString, List<Issue.CMMCLevel3IssueType> deplist = null)
		{
			string instring = GetL3InComplianceString(ad, sa, surveys, ovb, wifiScans, issueType);
			string seestring = GetL3SeeString(ad, sa, surveys, ovb, wifiScans, issueType);

			string level = IL8NHelper._getstring(category, "S29", "Level 3");

			// use module level variable externals to this routine for iteration
			string targetin = instring;
			string targetsee = seestring;

			LogCMMCAC("\n");

			LogCMMCAC(practiceNumberString);

			LogCMMCAC("\n");

			var issueString = Enum.GetName(typeof(Issue.CMMCLevel3IssueType), issueType);


			if (deplist != null)
			{
				LogCMMCAC("WS: " + issueString + "\t" + instring + "\t" + seestring);
			}
			else {
				LogCMMCAC("NONAMSAMWS: " + issueString + "\t" + instring + "\t" + seestring);
			}


			if (deplist != null)
			{
				if (deplist.Count > 0)
				{
					// decompose and apply to dependencies
					List<string> depInComplianceStrings = new List<string>();
					Dictionary<Issue.CMMCLevel3IssueType, string> dict = new Dictionary<Issue.CMMCLevel3IssueType, string>();
					foreach (var depLevel1Issue in deplist)
					{
						// implicitly includes the asset matching audit module
						var InString = GetL3InComplianceString(ad, sa, surveys, ovb, wifiScans, depLevel1Issue);

						depInComplianceStrings.Add(InString);

						try
						{
							dict[depLevel1Issue] = InString;
						}
						catch (Exception)
						{
						}

						var depissueString = Enum.GetName(typeof(Issue.CMMCLevel3IssueType), depLevel1Issue);

						LogCMMCAC("NAMSAM: " + depissueString + "\t" + InString);
					}

					UpdateInComplianceAndSeeStringsUsingDependencyComplianceStrings(ref instring, ref seestring, depInComplianceStrings);

					LogCMMCAC("AFTERNAMSAM: " + issueString + "\t" + instring + "\t" + seestring);

					if (targetin != instring)
					{
						LogCMMCAC("AFTERNAMSAM IN COMPLIANCE CHANGED");
					}
					if (targetsee != seestring)
					{
						LogCMMCAC("AFTERNAMSAM SEE STRING CHANGED");
					}
				}
			}
			return new CMMCAssessorChecklist.CMMCAssessorRow(domainString, level, cString, practiceNumberString, instring, eocWsString, seestring);
		}

		/// <summary>
		/// Writes one row by cell address at the current row number, then increments that number
		/// through ref, so the caller's row1 always points at the next free row. All seven columns
		/// get a cell even when their text is empty, so the borders cover the whole row.
		/// </summary>
		private void AddRow(Worksheet worksheet, ref int row, CMMCAssessorChecklist.CMMCAssessorRow crow)
		{

			worksheet["A" + row] = new Cell(crow.ColADomain) { Format = ColumnCMMCCol1Format };


			// The level text is written as a bold rich-text run inside a top-aligned, centred
			// cell.
			var rt2 = new RichTextInline();
			var lr = new Run();
			lr.Text = new Text(crow.ColBLevel);
			lr.Bold = true;
			rt2.Runs.Add(lr);

			worksheet["B" + row] = new Cell() { RichTextInline = rt2, Format = CellLevelFormat };

			worksheet["C" + row] = new Cell(crow.ColCCapability) { Format = CellDefaultFormat};

			var practiceNumberString = crow.ColDPracticeNumber;
			var practiceNumberTitle = practiceNumberString;
			var practiceNumberDescription = "";

			// Splits the practice text at the first colon and keeps the colon with the code.
			// Example: "AC.1.001: Limit..." gives the title "AC.1.001:" and the description "
			// Limit...". Text without a colon, such as "No Control Requirements", stays whole as
			// the bold title with an empty description.
			if (crow.ColDPracticeNumber.Contains(":"))
			{
				var pos = practiceNumberString.IndexOf(':');
				practiceNumberTitle = practiceNumberString.Substring(0, pos+1);
				practiceNumberDescription = practiceNumberString.Substring(pos+1);
			}

			// Only an empty practice text gets a plain empty cell; any other text becomes a
			// two-run rich cell from GetRichCell.
			if (String.IsNullOrEmpty(practiceNumberTitle)
				&& String.IsNullOrEmpty(practiceNumberDescription))
			{
				worksheet["D" + row] = new Cell("") { Format = CellDefaultFormat };
			}
			else
			{
				worksheet["D" + row] = GetRichCell(practiceNumberTitle, practiceNumberDescription, CellDefaultFormat);
			}




			// The status format is chosen by an exact text match against the translated statuses.
			// An unmatched text, including an empty one, keeps the default unfilled format. The
			// partially implemented text comes from the plan-of-action report's accessor, the same
			// one the IA008 and SC003 paths use when they write it.
			var incompliancecellFormat = CellDefaultFormat;
			if (crow.ColEInCompliance.Equals(IL8NHelper._getstring(category, "S213", "Yes"))) {
				// Yes
				incompliancecellFormat = CellYesFormat;
			} else if (crow.ColEInCompliance.Equals(IL8NHelper._getstring(category, "S214", "No")))
			{
				// No
				incompliancecellFormat = CellNoFormat;
			} else	if (crow.ColEInCompliance.Equals(IL8NHelper._getstring(category, "S215", "N/A")))
			{
				// NA
				incompliancecellFormat = CellNAFormat;
			} else if (crow.ColEInCompliance.Equals(IL8NHelper._getstring(category, "S216", "Yes w/CCW"))) {
				// Yes wCCW
				incompliancecellFormat = CellCCWFormat;
			} else if ((crow.ColEInCompliance.Equals(IL8NHelper._getstring(category, "S217", "Planned"))))
			{
				// Planned
				incompliancecellFormat = CellPlannedFormat;
			} else if (crow.ColEInCompliance.Equals(CMMCCUIPlanofActionandMilestonesReport.partiallyImplementedString()))
			{
				// partial
				incompliancecellFormat = CellPartialFormat;
			}

			worksheet["E" + row] = new Cell(crow.ColEInCompliance) { Format = incompliancecellFormat };

			worksheet["F" + row] = new Cell(crow.ColFReferences) { Format = CellDefaultFormat };

			// Risk treatment notes are shown in red; an empty note still gets a bordered cell.
			worksheet["G" + row] = new Cell(crow.ColGIssues) { Format = IssuesFormat };

			// This increment is what moves every merge range forward; the merge helpers treat the
			// counter as one row past the last written row.
			row++;

		}



		// ***************************
		//
		// IN COMPLIANCE STRING GENERATION SECTION
		//
		// 


		public string GetL1InComplianceString(AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<WifiScan> wifiScans, Issue.CMMCLevel1IssueType issueType, string[] savedServices)
		{
			// Status for one Level 1 issue type, decided in this order: issue found gives No,
			// otherwise Yes; mitigation gives Yes w/CCW; the Planned flag gives Planned; the
			// NotApplicable flag gives N/A; a NoControlRequirements type gives N/A. Each later
			// test overwrites the earlier result. Example: an issue that is present, mitigated and
			// also marked Planned shows Planned.
			string inComplianceString = "";

			CmmcIssueDetail existingIssue = new CmmcIssueDetail();
			existingIssue.IssueLevel1Type = issueType;
			List<string> ignoredConnectedserviceIssues = new List<string>();
			List<string> ignoredConnectedserviceSecurityIssues = new List<string>();

			// existingIssue is passed by ref, so the checks can fill IssueCodeId and the Planned
			// and NotApplicable flags read below. New ignore lists are created on each call.
			var hasL1Issue = Issue.HasIssueLevel1(ref existingIssue,
				ad, sa, wifiScans,
				surveys, ovb,
				this.networkIssues, this.securityIssues,
				ignoredConnectedserviceIssues, ignoredConnectedserviceSecurityIssues,
				savedServices, null, false, false);

			if (hasL1Issue)
			{
				// issue is present
				inComplianceString = CMMCAssessorChecklist.NO_STRING();
			}
			else
			{
				// issue is not present
				inComplianceString = CMMCAssessorChecklist.YES_STRING();
			}

			// When the check left no code, the enum member's name is used instead, so the
			// mitigation lookup below has a code to look up.
			if (String.IsNullOrEmpty(existingIssue.IssueCodeId))
			{
				existingIssue.IssueCodeId = Enum.GetName(typeof(Issue.CMMCLevel1IssueType), issueType);
			}

			// The compensating worksheet is found by exact title. FirstOrDefault gives null when
			// it is absent, and that value is passed on to the mitigation check as it is.
			var SurveyComp = SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();
			
			if (Issue.isL1CmmcIssueMitigated(existingIssue.IssueCodeId,
				SurveyComp,
				ref existingIssue, ad, sa, wifiScans,
				surveys, ovb,
				this.networkIssues, this.securityIssues,
				ignoredConnectedserviceIssues, ignoredConnectedserviceSecurityIssues, null, null))
			{
				inComplianceString = CMMCAssessorChecklist.YESWCCW_STRING();
			}

			if (existingIssue.Planned == true)
			{
				inComplianceString = CMMCAssessorChecklist.PLANNED_STRING();
			}

			if (existingIssue.NotApplicable == true)
			{
				inComplianceString = CMMCAssessorChecklist.NA_STRING();
			}

			if (existingIssue.IssueLevel1Type == Issue.CMMCLevel1IssueType.NoControlRequirements)
			{
				inComplianceString = CMMCAssessorChecklist.NA_STRING();
			}

			return inComplianceString;
		}


		/// <summary>
		/// Level 2 counterpart of GetL1InComplianceString, with the same override order;
		/// HasIssueLevel2 takes its own set of trailing arguments.
		/// </summary>
		public string GetL2InComplianceString(AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<WifiScan> wifiScans, Issue.CMMCLevel2IssueType issueType)
		{
			string inComplianceString = "";

			CmmcIssueDetail existingIssue = new CmmcIssueDetail();
			existingIssue.IssueLevel2Type = issueType;
			List<string> ignoredConnectedserviceIssues = new List<string>();
			List<string> ignoredConnectedserviceSecurityIssues = new List<string>();

			var hasL2Issue = Issue.HasIssueLevel2(ref existingIssue,
				ad, sa, wifiScans,
				surveys, ovb,
				this.networkIssues, this.securityIssues,
				ignoredConnectedserviceIssues, ignoredConnectedserviceSecurityIssues,
				null, false, null, false, false);

			if (hasL2Issue)
			{
				// issue is present
				inComplianceString = CMMCAssessorChecklist.NO_STRING();
			}
			else
			{
				// issue is not present
				inComplianceString = CMMCAssessorChecklist.YES_STRING();
			}

			if (String.IsNullOrEmpty(existingIssue.IssueCodeId))
			{
				existingIssue.IssueCodeId = Enum.GetName(typeof(Issue.CMMCLevel2IssueType), issueType);
			}

			var SurveyComp = SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();
			if (Issue.isL2CmmcIssueMitigated(existingIssue.IssueCodeId,
				SurveyComp,
				ref existingIssue, ad, sa, wifiScans,
				surveys, ovb,
				this.networkIssues, this.securityIssues,
				ignoredConnectedserviceIssues, ignoredConnectedserviceSecurityIssues, null))
			{
				inComplianceString = CMMCAssessorChecklist.YESWCCW_STRING();
			}

			if (existingIssue.Planned == true)
			{
				inComplianceString = CMMCAssessorChecklist.PLANNED_STRING();
			}

			if (existingIssue.NotApplicable == true)
			{
				inComplianceString = CMMCAssessorChecklist.NA_STRING();
			}

			if (existingIssue.IssueLevel2Type == Issue.CMMCLevel2IssueType.NoControlRequirements)
			{
				inComplianceString = CMMCAssessorChecklist.NA_STRING();
			}

			return inComplianceString;
		}


		/// <summary>
		/// Level 3 counterpart of GetL1InComplianceString, with the same override order from issue
		/// found through NoControlRequirements.
		/// </summary>
		public string GetL3InComplianceString(AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<WifiScan> wifiScans, Issue.CMMCLevel3IssueType issueType)
		{
			string inComplianceString = "";

			CmmcIssueDetail existingIssue = new CmmcIssueDetail();
			existingIssue.IssueLevel3Type = issueType;
			List<string> ignoredConnectedserviceIssues = new List<string>();
			List<string> ignoredConnectedserviceSecurityIssues = new List<string>();

			var hasL3Issue = Issue.HasIssueLevel3(ref existingIssue,
				ad, sa, wifiScans,
				surveys, ovb,
				this.networkIssues, this.securityIssues,
				ignoredConnectedserviceIssues, ignoredConnectedserviceSecurityIssues,
				null, false, false);

			if (hasL3Issue)
			{
				// issue is present
				inComplianceString = CMMCAssessorChecklist.NO_STRING();
			}
			else
			{
				// issue is not present
				inComplianceString = CMMCAssessorChecklist.YES_STRING();
			}

			if (String.IsNullOrEmpty(existingIssue.IssueCodeId))
			{
				existingIssue.IssueCodeId = Enum.GetName(typeof(Issue.CMMCLevel3IssueType), issueType);
			}

			var SurveyComp = SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();
			if (Issue.isL3CmmcIssueMitigated(existingIssue.IssueCodeId,
				SurveyComp,
				ref existingIssue, ad, sa, wifiScans,
				surveys, ovb,
				this.networkIssues, this.securityIssues,
				ignoredConnectedserviceIssues, ignoredConnectedserviceSecurityIssues, null))
			{
				inComplianceString = CMMCAssessorChecklist.YESWCCW_STRING();
			}

			if (existingIssue.Planned == true)
			{
				inComplianceString = CMMCAssessorChecklist.PLANNED_STRING();
			}

			if (existingIssue.NotApplicable == true)
			{
				inComplianceString = CMMCAssessorChecklist.NA_STRING();
			}

			if (existingIssue.IssueLevel3Type == Issue.CMMCLevel3IssueType.NoControlRequirements)
			{
				inComplianceString = CMMCAssessorChecklist.NA_STRING();
			}

			return inComplianceString;
		}


		// ***************************
		//
		// CITE COMPLIANCE WORKSHEET/DOC STRING GENERATION SECTION
		//
		// 



		public string GetL1SeeString(AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<WifiScan> wifiScans, Issue.CMMCLevel1IssueType issueType, string[] savedServices)
		{
			// Builds the risk treatment note for one Level 1 issue type. The note is empty when no
			// issue is found and "See Risk Treatment Plan." when one is. A successful mitigation
			// check gives the combined note, which overrides both. Planned and N/A do not affect
			// the note. The issue check is run again here on a new CmmcIssueDetail, separate from
			// the one in GetL1InComplianceString.
			string seeString = "";

			CmmcIssueDetail existingIssue = new CmmcIssueDetail();
			existingIssue.IssueLevel1Type = issueType;
			List<string> ignoredConnectedserviceIssues = new List<string>();
			List<string> ignoredConnectedserviceSecurityIssues = new List<string>();

			var hasL1Issue = Issue.HasIssueLevel1(ref existingIssue,
				ad, sa, wifiScans,
				surveys, ovb,
				this.networkIssues, this.securityIssues,
				ignoredConnectedserviceIssues, ignoredConnectedserviceSecurityIssues,
				savedServices, null, false, false);

			if (hasL1Issue)
			{
				// issue is present
				seeString = IL8NHelper._getstring(category, "S236", "See Risk Treatment Plan.");
			}		

			var SurveyComp = SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();
			if (Issue.isL1CmmcIssueMitigated(existingIssue.IssueCodeId,
				SurveyComp,
				ref existingIssue, ad, sa, wifiScans,
				surveys, ovb,
				this.networkIssues, this.securityIssues,
				ignoredConnectedserviceIssues, ignoredConnectedserviceSecurityIssues, null, null))
			{
				seeString = IL8NHelper._getstring(category, "S237", "See Risk Treatment Plan and Compensating Controls Worksheet.");
			}

			return seeString;
		}


		/// <summary>
		/// Level 2 counterpart of GetL1SeeString, with the same three outcomes: empty, risk plan
		/// note, or the combined note when mitigated.
		/// </summary>
		public string GetL2SeeString(AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<WifiScan> wifiScans, Issue.CMMCLevel2IssueType issueType)
		{
			string seeString = "";

			CmmcIssueDetail existingIssue = new CmmcIssueDetail();
			existingIssue.IssueLevel2Type = issueType;
			List<string> ignoredConnectedserviceIssues = new List<string>();
			List<string> ignoredConnectedserviceSecurityIssues = new List<string>();

			var hasL2Issue = Issue.HasIssueLevel2(ref existingIssue,
				ad, sa, wifiScans,
				surveys, ovb,
				this.networkIssues, this.securityIssues,
				ignoredConnectedserviceIssues, ignoredConnectedserviceSecurityIssues,
				null, false, null, false, false);

			if (hasL2Issue)
			{
				// issue is present
				seeString = IL8NHelper._getstring(category, "S236", "See Risk Treatment Plan.");
			}


			var SurveyComp = SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();
			if (Issue.isL2CmmcIssueMitigated(existingIssue.IssueCodeId,
				SurveyComp,
				ref existingIssue, ad, sa, wifiScans,
				surveys, ovb,
				this.networkIssues, this.securityIssues,
				ignoredConnectedserviceIssues, ignoredConnectedserviceSecurityIssues, null))
			{
				seeString = IL8NHelper._getstring(category, "S237", "See Risk Treatment Plan and Compensating Controls Worksheet.");
			}

			return seeString;
		}


		/// <summary>
		/// Level 3 counterpart of GetL1SeeString; its empty result leaves column G blank for rows
		/// with no issue.
		/// </summary>
		public string GetL3SeeString(AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<WifiScan> wifiScans, Issue.CMMCLevel3IssueType issueType)
		{
			string seeString = "";

			CmmcIssueDetail existingIssue = new CmmcIssueDetail();
			existingIssue.IssueLevel3Type = issueType;
			List<string> ignoredConnectedserviceIssues = new List<string>();
			List<string> ignoredConnectedserviceSecurityIssues = new List<string>();

			var hasL3Issue = Issue.HasIssueLevel3(ref existingIssue,
				ad, sa, wifiScans,
				surveys, ovb,
				this.networkIssues, this.securityIssues,
				ignoredConnectedserviceIssues, ignoredConnectedserviceSecurityIssues,
				null, false, false);

			if (hasL3Issue)
			{
				// issue is present
				seeString = IL8NHelper._getstring(category, "S236", "See Risk Treatment Plan.");
			}

			var SurveyComp = SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();
			if (Issue.isL3CmmcIssueMitigated(existingIssue.IssueCodeId,
				SurveyComp,
				ref existingIssue, ad, sa, wifiScans,
				surveys, ovb,
				this.networkIssues, this.securityIssues,
				ignoredConnectedserviceIssues, ignoredConnectedserviceSecurityIssues, null))
			{
				seeString = IL8NHelper._getstring(category, "S237", "See Risk Treatment Plan and Compensating Controls Worksheet.");
			}

			return seeString;
		}

		/// <summary>
		/// Builds a cell from a bold title run followed by a plain run holding a space plus the
		/// description. With an empty description, the second run is a single space.
		/// </summary>
		private Cell GetRichCell(string title, string desc, CellFormat format)
		{
			var rt = new RichTextInline();
			var lr = new Run();
			lr.Text = new Text(title);
			lr.Bold = true;
			rt.Runs.Add(lr);

			lr = new Run();
			lr.Text = new Text(" " + desc);
			rt.Runs.Add(lr);

			var cellInComplianceText = new Cell() { RichTextInline = rt, Format = format };
			return cellInComplianceText;
		}
	}
}
