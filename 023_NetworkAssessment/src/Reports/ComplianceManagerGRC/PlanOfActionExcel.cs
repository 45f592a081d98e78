/*
 * Builds a Plan of Action and Milestones workbook from a plan, the selected controls and the
 * selected standards, and returns it as bytes. Both entry points deserialize their input and pass
 * it to GenerateDocument. GenerateDocument calls Init to rebuild the shared static cell formats
 * and clears the static sheet-name counter. It then adds the Technical, Control and Requirements
 * sheets, followed by the VulScan, Data Security and Azure AD sheets only when those lists hold
 * issues. Each sheet gets the banner rows from AddHeadersAndTitle, localized headers in row 7 and
 * one issue per row from row 8, with rating columns coloured by GetCellFormatBesedOnText.
 */
using Independentsoft.Office.Spreadsheet;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using System.Linq;
using NetworkAssessment.Util;
using System.Text;
using System.Threading;
using Independentsoft.Office.Spreadsheet.Styles;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    /// <summary>
    /// GenerateDocumentBytes is the only instance member. It forwards to the same static pipeline
    /// as Generate, so every instance shares the static formats and the sheet-name counter below.
    /// </summary>
    public class PlanOfActionExcel
    {
        /// <summary>
        /// Passed with every string key to IL8NHelper._getstring, so every sheet title, header,
        /// placeholder and description in the workbook is looked up under this one category.
        /// </summary>
        private static string category = "Plan of Action Excel";

        public static Color alternateRowColor = Color.FromArgb(255, 255, 220);
        /// <summary>
        /// Fill colour of the header cells. Init pairs it with white bold text when it builds
        /// _formatHeader, which marks the column headers in row 7 and the labels in the banner
        /// rows.
        /// </summary>
        public static Color headerRowColor = Color.FromArgb(68, 114, 196);

        /// <summary>
        /// Init assigns this field along with _formatHeader and _formatNoIssues before any sheet is
        /// built. _formatLeft is the plain bordered, wrapped, top-left style used for free-text
        /// columns and for placeholders. GetCellFormatBesedOnText also returns it when a rating
        /// text has no colour of its own.
        /// </summary>
        public static CellFormat _formatLeft;
        public static CellFormat _formatHeader;
        public static CellFormat _formatWingdings;
        public static CellFormat _formatNoIssues;

        /// <summary>
        /// These five rating formats share one style and differ only in fill colour.
        /// GetCellFormatBesedOnText returns one of them when a Risk Priority, Impact or Likelihood
        /// cell holds exactly "Very Low", "Low", "Moderate", "High" or "Very High".
        /// </summary>
        public static CellFormat _formatVeryLow;
        public static CellFormat _formatLow;
        public static CellFormat _formatModerate;
        public static CellFormat _formatHigh;
        public static CellFormat _formatVeryHigh;

        /// <summary>
        /// Each of these formats serves two words: a risk response and an implementation status.
        /// For example, "Accept" and "Complete" both map to _formatAcceptComplete, so the Risk
        /// Response and Implementation Status columns draw from one set of fills. "Not Applicable"
        /// alone maps to _formatNA.
        /// </summary>
        public static CellFormat _formatAcceptComplete;
        public static CellFormat _formatAvoidNotImplemented;
        public static CellFormat _formatMitigatePlanned;
        public static CellFormat _formatTransferPartiallyImplemented;
        public static CellFormat _formatNA;

        /// <summary>
        /// Counts repeated requests for the same truncated sheet title. The dictionary is static,
        /// so it outlives a single workbook. GenerateDocument clears it at the start of each run,
        /// so names are made unique only within the workbook being built.
        /// </summary>
        static Dictionary<string, int> workSheetNames = new Dictionary<string, int>();

        /// <summary>
        /// Static entry point for JSON that is already parsed. ToObject maps each token onto the
        /// model types, GenerateDocument writes the workbook into an in-memory stream, and the
        /// stream's bytes are returned. A null token throws here, before the logging catch inside
        /// GenerateDocument.
        /// </summary>
        public static byte[] Generate(JObject poam, JArray serializedControls, JArray serializedStandards, string dateFormat, string timeZoneFormat)
        {

            // Only book.Save inside GenerateDocument writes to this stream. If generation fails
            // before the save, the error is logged and ToArray returns an empty array rather than
            // throwing.
            MemoryStream stream = new MemoryStream();

            List<Control> controls = serializedControls.ToObject<List<Control>>();

            List<Standard> standards = serializedStandards.ToObject<List<Standard>>();

            POAM p = poam.ToObject<POAM>();

            // dateFormat and timeZoneFormat are passed unchanged to every sheet builder. There
            // they format the Scheduled Completion Date cells, and dateFormat also formats the
            // VulScan Last Detected cells.
            GenerateDocument(p, controls, standards, stream, dateFormat, timeZoneFormat);

            return stream.ToArray();
        }

        /// <summary>
        /// Instance entry point for raw JSON strings. CMGRCUtil turns the three strings into the
        /// same model types that Generate gets from JObject and JArray. The report style then
        /// supplies the date format and the time-zone id that the sheets use.
        /// </summary>
        public byte[] GenerateDocumentBytes(string planOfAction, string selectedStandards, string selectedControls, IReportStyle reportStyle, ReportTheme theme)
        {

            MemoryStream stream = new MemoryStream();

            List<Standard> standards = CMGRCUtil.DeserializeStandards(selectedStandards);

            List<Control> controls = CMGRCUtil.DeserializeSelectedControls(selectedControls);

            POAM p = CMGRCUtil.DeserializePOAM(planOfAction);

            // reportStyle is dereferenced here, so it must be non-null. Its DateFormat and
            // TimeZone are read once and applied to every date cell in every sheet.
            GenerateDocument(p, controls, standards, stream, reportStyle.DateFormat, reportStyle.TimeZone);

            // The contract matches Generate: an empty array means that building the workbook
            // failed before the save and the exception went to ReportLogger.
            return stream.ToArray();
        }

        /// <summary>
        /// Generates a Plan of Action document.
        /// </summary>
        public static void GenerateDocument(POAM poamIssues, List<Control> controls, List<Standard> standards, MemoryStream outStream, string dateFormat, string timeZoneFormat)
        {

            // The thread culture is captured before any work and assigned back after the
            // try/catch. The assignment runs on both the success path and the logged-failure path,
            // so the calling thread leaves with the culture it came in with.
            var currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            try
            {

                // Initialize variables for generating the report.
                Init();
                // Init has just rebuilt every shared format that the sheet builders read, so it
                // must stay ahead of them. Clearing the name counter here means a title used in an
                // earlier call is not counted as a repeat in this workbook. TechnicalIssues,
                // ControlIssues and StandardsIssues are read without a null check, so a null list
                // throws inside the try and leaves no workbook.
                workSheetNames.Clear();

                // Create a new workbook.
                Workbook book = new Workbook();

                // Technical Report Worksheet
                AddTechnicalSheet(poamIssues.TechnicalIssues, book, dateFormat, timeZoneFormat);

                //Controls Report Worksheet
                AddControlsSheet(poamIssues.ControlIssues, controls, standards, book, dateFormat, timeZoneFormat);

                //Standards Report Worksheet
                AddStandardsSheet(poamIssues.StandardsIssues, controls, standards, book, dateFormat, timeZoneFormat);

                //VulScan Report Worksheet
                if (poamIssues.VulScanIssues != null)
                {
                    // The three optional sheets are added only when their list is non-null and
                    // non-empty, so unlike the first three they never need a "No issues." row.
                    // Each builder appends its sheet to book.Sheets as its last step, so sheets
                    // appear in the order of these calls.
                    if (poamIssues.VulScanIssues.Count > 0)
                    {
                        AddVulscanSheet(poamIssues.VulScanIssues, book, dateFormat, timeZoneFormat);
                    }
                }

                //Data Security Report Worksheet
                if (poamIssues.DataSecurityIssues != null)
                {
                    if(poamIssues.DataSecurityIssues.Count > 0)
                    {
                        AddDataSecuritySheet(poamIssues.DataSecurityIssues, book, dateFormat, timeZoneFormat);
                    }
                }

                //Azure AD Report Worksheet
                if (poamIssues.AzureADIssues != null)
                {
                    if (poamIssues.AzureADIssues.Count > 0)
                    {
                        AddAzureADSheet(poamIssues.AzureADIssues, book, dateFormat, timeZoneFormat);
                    }
                }

                //Save the document.
                book.Save(outStream);

            }
            catch (Exception ex)
            {
                // Any exception from building or saving is logged and swallowed, and the method
                // returns normally. The caller learns of the failure only through an empty output
                // stream.
                ReportLogger.Log(ex);
            }
            // Runs after the try/catch whether or not an exception was caught.
            System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;

        }

        /// <summary>
        /// Populates the Technical Report worksheet
        /// </summary>
        /// <param name="techIssues"></param>
        /// <param name="book"></param>
        /// <param name="dateFormat"></param>
        private static void AddTechnicalSheet(List<TechnicalIssue> techIssues, Workbook book, string dateFormat, string timeZoneFormat)
        {

            // The title is used twice. CreateWorksheet may shorten it to 31 characters or fewer
            // for the tab name, while AddHeadersAndTitle writes the full text into cell A4.
            string sheetTitle = IL8NHelper._getstring(category, "S1", "Technical Issues");

            // Add the worksheet
            Worksheet awsheet = CreateWorksheet(sheetTitle);


            // Each sheet passes its own description key (S45 here) and English text.
            // AddHeadersAndTitle places the result in a wrapped 9-point cell under the title.
            AddHeadersAndTitle(awsheet, sheetTitle, IL8NHelper._getstring(category, "S45", "The table below " +
                                                                       "lists the issues discovered on the network and scanned " +
                                                                       "computer endpoints that have been assessed during the Technical " +
                                                                       "Review and automated scans. The summary below ranks individual " +
                                                                       "issues based upon their potential risk to the information system " +
                                                                       "while providing guidance on which issues to address by priority. To mitigate " +
                                                                       "global risk and improve the health of the system, address issues with higher " +
                                                                       "risk values first."));

            //Assign the column widths
            SetColumnWidths(ref awsheet, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 },
                                        new int[] { 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20 });

            //Column headers
            awsheet[1, 7] = new Cell(IL8NHelper._getstring(category, "S32", "Risk Priority"))
            { Format = _formatHeader };

            // Headers fill row 7 across columns 1 to 15 (A to O); the worksheet indexer takes the
            // column first, then the row. The data loop below writes the same column numbers, so
            // header and value stay aligned. Adding a column means updating the header, the data
            // loop, the width arrays and the "No issues." merge range together.
            awsheet[2, 7] = new Cell(IL8NHelper._getstring(category, "S33", "Risk Response"))
            { Format = _formatHeader };

            awsheet[3, 7] = new Cell(IL8NHelper._getstring(category, "S34", "Impact"))
            { Format = _formatHeader };

            awsheet[4, 7] = new Cell(IL8NHelper._getstring(category, "S35", "Likelihood"))
            { Format = _formatHeader };

            awsheet[5, 7] = new Cell(IL8NHelper._getstring(category, "S2", "Implementation Status"))
            { Format = _formatHeader };

            awsheet[6, 7] = new Cell(IL8NHelper._getstring(category, "S3", "Weaknesses"))
            { Format = _formatHeader };

            awsheet[7, 7] = new Cell(IL8NHelper._getstring(category, "S4", "Affects"))
            { Format = _formatHeader };

            awsheet[8, 7] = new Cell(IL8NHelper._getstring(category, "S5", "Responsible Office/Organization"))
            { Format = _formatHeader };

            awsheet[9, 7] = new Cell(IL8NHelper._getstring(category, "S6", "Resource Estimates (Funded/Unfunded/Reallocation)"))
            { Format = _formatHeader };

            awsheet[10, 7] = new Cell(IL8NHelper._getstring(category, "S7", "Scheduled Completion Date"))
            { Format = _formatHeader };

            awsheet[11, 7] = new Cell(IL8NHelper._getstring(category, "S8", "Milestones"))
            { Format = _formatHeader };

            awsheet[12, 7] = new Cell(IL8NHelper._getstring(category, "S9", "Changes to Milestones"))
            { Format = _formatHeader };

            awsheet[13, 7] = new Cell(IL8NHelper._getstring(category, "S10", "How was the weakness identified"))
            { Format = _formatHeader };

            awsheet[14, 7] = new Cell(IL8NHelper._getstring(category, "S11", "Status (Ongoing or Complete)"))
            { Format = _formatHeader };

            awsheet[15, 7] = new Cell(IL8NHelper._getstring(category, "S36", "Responsibility"))
            { Format = _formatHeader };

            //Start Adding Data in Row 8
            int row = 8;
            // Data starts in row 8, directly under the headers. An empty list instead gets one
            // merged row saying there are no issues, so the sheet is never left with headers
            // alone.
            if (techIssues.Count > 0)
            {
                foreach (var issue in techIssues)
                {
                    StringBuilder strBuilder = new StringBuilder();
                    // Affected items are joined by appending each item's ToString followed by a
                    // space. For example, two items PC1 and PC2 give "PC1 PC2 " with a trailing
                    // space, and an empty Affects list gives an empty cell.
                    foreach (var affected in issue.Affects)
                    {
                        strBuilder.Append(affected.ToString() + " ");
                    }
                    // The first five columns take their format from their own text. "High" gets
                    // the _formatHigh fill and "Mitigate" gets _formatMitigatePlanned, while any
                    // text not listed in the switch falls back to _formatLeft. That includes a
                    // null value or a value differing only in case.
                    awsheet[1, row] = new Cell(issue.RiskPriority)
                    {
                        Format = GetCellFormatBesedOnText(issue.RiskPriority)
                    };
                    awsheet[2, row] = new Cell(issue.RiskResponse)
                    {
                        Format = GetCellFormatBesedOnText(issue.RiskResponse)
                    };
                    awsheet[3, row] = new Cell(issue.Impact)
                    {
                        Format = GetCellFormatBesedOnText(issue.Impact)
                    };
                    awsheet[4, row] = new Cell(issue.Likelihood)
                    {
                        Format = GetCellFormatBesedOnText(issue.Likelihood)
                    };
                    awsheet[5, row] = new Cell(issue.ImplementationStatus)
                    {
                        Format = GetCellFormatBesedOnText(issue.ImplementationStatus)
                    };
                    // The issue name and description are joined by a colon and CRLF. Because
                    // _formatLeft wraps text, both appear in one cell on separate lines.
                    awsheet[6, row] = new Cell(issue.TechnicalIssueName + ": \r\n" + issue.TechnicalIssueDesc)
                    {
                        Format = _formatLeft
                    };
                    awsheet[7, row] = new Cell(strBuilder.ToString())
                    {
                        Format = _formatLeft
                    };
                    awsheet[8, row] = new Cell(issue.ResponsibleOffice)
                    {
                        Format = _formatLeft
                    };
                    awsheet[9, row] = new Cell(issue.ResourceEstimate)
                    {
                        Format = _formatLeft
                    };
                    // A set date is converted into the system time zone whose id is
                    // timeZoneFormat, then formatted with dateFormat; a missing date gives an
                    // empty cell. ConvertTime reads the source by its DateTimeKind and treats
                    // Unspecified as local time. An unknown zone id makes FindSystemTimeZoneById
                    // throw, which ends the whole workbook in the logged failure path.
                    awsheet[10, row] = new Cell(issue.ScheduledCompletionDate.HasValue ? TimeZoneInfo.ConvertTime(issue.ScheduledCompletionDate.Value, TimeZoneInfo.FindSystemTimeZoneById(timeZoneFormat)).ToString(dateFormat) : "")
                    {
                        Format = _formatLeft
                    };
                    awsheet[11, row] = new Cell(issue.Milestones)
                    {
                        Format = _formatLeft
                    };
                    awsheet[12, row] = new Cell(issue.ChangesToMilestones)
                    {
                        Format = _formatLeft
                    };
                    awsheet[13, row] = new Cell(issue.WeaknessIdentified)
                    {
                        Format = _formatLeft
                    };
                    awsheet[14, row] = new Cell(issue.Status)
                    {
                        Format = _formatLeft
                    };
                    awsheet[15, row] = new Cell(issue.Responsibility)
                    {
                        Format = _formatLeft
                    };

                    // The row advances once per issue, so the issue at zero-based position n lands
                    // on row 8 + n, directly below the previous one.
                    row++;
                }
            }
            else
            {
                // A8:O8 spans exactly the 15 data columns of this sheet.
                MergedCell mergedCells = new MergedCell("A8:O8");
                awsheet.MergedCells.Add(mergedCells);
                // "No issues." goes in A8, and the 14 empty strings write B8 to O8. Every cell
                // under the merge therefore carries the italic _formatNoIssues style.
                AddToSheet(ref awsheet, row, new string[] { IL8NHelper._getstring(category, "S20", "No issues."), "", "", "", "", "", "", "", "", "", "", "", "", "", "" },
                                        _formatNoIssues);
            }
            // The sheet joins the workbook only after all its cells are written. Until this call,
            // nothing built above is part of the saved output.
            book.Sheets.Add(awsheet); 
           
        }

        /// <summary>
        /// Populates the Controls Report Sheet
        /// </summary>
        /// <param name="controlIssues"></param>
        /// <param name="controls"></param>
        /// <param name="book"></param>
        private static void AddControlsSheet(List<ControlIssue> controlIssues, List<Control> controls, List<Standard> activeStandards, Workbook book, string dateFormat, string timeZoneFormat)
        {
            // The Control Issues sheet has 17 columns (A to Q). The last column, Related
            // Requirement ID, is computed from the controls and active standards rather than
            // copied from the issue.
            string sheetTitle = IL8NHelper._getstring(category, "S12", "Control Issues");

            // Add the worksheet
            Worksheet awsheet = CreateWorksheet(sheetTitle);

            AddHeadersAndTitle(awsheet, sheetTitle, IL8NHelper._getstring(category, "S46", "The table below " +
                                                                       "lists the issues discovered as a result of a Controls Assessment that was performed before this Plan of Action and Milestones was generated. " +
                                                                       "The summary below ranks individual issues based upon their potential risk to the assessed business entity " +
                                                                       "while providing guidance on which issues to address by risk priority, impact, and likelihood."));

            //Assign the column widths
            SetColumnWidths(ref awsheet, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17 },
                                        new int[] { 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20 });


            //Column headers
            awsheet[1, 7] = new Cell(IL8NHelper._getstring(category, "S32", "Risk Priority"))
            { Format = _formatHeader };

            // The same header layout as the technical sheet, except that Control ID and Control
            // Text replace Affects. Implementation Status moves to column 7, and Related
            // Requirement ID is added in column 17.
            awsheet[2, 7] = new Cell(IL8NHelper._getstring(category, "S33", "Risk Response"))
            { Format = _formatHeader };

            awsheet[3, 7] = new Cell(IL8NHelper._getstring(category, "S34", "Impact"))
            { Format = _formatHeader };

            awsheet[4, 7] = new Cell(IL8NHelper._getstring(category, "S35", "Likelihood"))
            { Format = _formatHeader };

            awsheet[5, 7] = new Cell(IL8NHelper._getstring(category, "S13", "Control ID"))
            { Format = _formatHeader };

            awsheet[6, 7] = new Cell(IL8NHelper._getstring(category, "S14", "Control Text"))
            { Format = _formatHeader };

            awsheet[7, 7] = new Cell(IL8NHelper._getstring(category, "S2", "Implementation Status"))
            { Format = _formatHeader };

            awsheet[8, 7] = new Cell(IL8NHelper._getstring(category, "S3", "Weaknesses"))
            { Format = _formatHeader };

            awsheet[9, 7] = new Cell(IL8NHelper._getstring(category, "S5", "Responsible Office/Organization"))
            { Format = _formatHeader };

            awsheet[10, 7] = new Cell(IL8NHelper._getstring(category, "S6", "Resource Estimates (Funded / Unfunded / Reallocation)"))
            { Format = _formatHeader };

            awsheet[11, 7] = new Cell(IL8NHelper._getstring(category, "S7", "Scheduled Completion Date"))
            { Format = _formatHeader };

            awsheet[12, 7] = new Cell(IL8NHelper._getstring(category, "S8", "Milestones"))
            { Format = _formatHeader };

            awsheet[13, 7] = new Cell(IL8NHelper._getstring(category, "S9", "Changes to Milestones"))
            { Format = _formatHeader };

            awsheet[14, 7] = new Cell(IL8NHelper._getstring(category, "S10", "How was the weakness identified"))
            { Format = _formatHeader };

            awsheet[15, 7] = new Cell(IL8NHelper._getstring(category, "S11", "Status (Ongoing or Complete)"))
            { Format = _formatHeader };

            awsheet[16, 7] = new Cell(IL8NHelper._getstring(category, "S36", "Responsibility"))
            { Format = _formatHeader };


            awsheet[17, 7] = new Cell(IL8NHelper._getstring(category, "S21", "Related Requirement ID"))
            { Format = _formatHeader };

            //Start Adding Data in Row 8
            int row = 8;
            // Row 8 is the first data row. The empty-list branch merges A8:Q8 to match the 17
            // columns.
            if (controlIssues.Count > 0)
            {
                foreach (var issue in controlIssues)
                {
                    awsheet[1, row] = new Cell(issue.RiskPriority)
                    {
                        Format = GetCellFormatBesedOnText(issue.RiskPriority)
                    };
                    awsheet[2, row] = new Cell(issue.RiskResponse)
                    {
                        Format = GetCellFormatBesedOnText(issue.RiskResponse)
                    };
                    awsheet[3, row] = new Cell(issue.Impact)
                    {
                        Format = GetCellFormatBesedOnText(issue.Impact)
                    };
                    awsheet[4, row] = new Cell(issue.Likelihood)
                    {
                        Format = GetCellFormatBesedOnText(issue.Likelihood)
                    };
                    awsheet[5, row] = new Cell(issue.ControlId)
                    {
                        Format = _formatLeft
                    };
                    // TrimEnd('\n') strips only trailing line-feed characters from the long
                    // description, so the wrapped cell does not end in blank lines. The call needs
                    // a non-null ControlLongDesc.
                    awsheet[6, row] = new Cell(issue.ControlShortDesc + ": \r\n" + issue.ControlLongDesc.TrimEnd('\n'))
                    {
                        Format = _formatLeft
                    };
                    // Here Implementation Status sits in column 7 and is coloured by its text, as
                    // in the other sheets.
                    awsheet[7, row] = new Cell(issue.ImplementationStatus)
                    { Format = GetCellFormatBesedOnText(issue.ImplementationStatus)
                    };
                    awsheet[8, row] = new Cell(issue.Weakness)
                    {
                        Format = _formatLeft
                    };
                    awsheet[9, row] = new Cell(issue.ResponsibleOffice)
                    {
                        Format = _formatLeft
                    };
                    awsheet[10, row] = new Cell(issue.ResourceEstimate)
                    {
                        Format = _formatLeft
                    };
                    awsheet[11, row] = new Cell(issue.ScheduledCompletionDate.HasValue ? TimeZoneInfo.ConvertTime(issue.ScheduledCompletionDate.Value, TimeZoneInfo.FindSystemTimeZoneById(timeZoneFormat)).ToString(dateFormat) : "")
                    {
                        Format = _formatLeft
                    };
                    awsheet[12, row] = new Cell(issue.Milestones)
                    {
                        Format = _formatLeft
                    };
                    awsheet[13, row] = new Cell(issue.ChangesToMilestones)
                    {
                        Format = _formatLeft
                    };
                    awsheet[14, row] = new Cell(issue.WeaknessIdentified)
                    {
                        Format = _formatLeft
                    };
                    awsheet[15, row] = new Cell(issue.Status)
                    {
                        Format = _formatLeft
                    };
                    awsheet[16, row] = new Cell(issue.Responsibility)
                    {
                        Format = _formatLeft
                    };
                    // The issue is linked to its control by comparing control.Id with the issue's
                    // Id, and the first match wins. When no control matches, column 17 gets an
                    // empty string.
                    Control matchingControl = controls.Where(x => x.Id == issue.Id).FirstOrDefault();
                    if (matchingControl != null)
                    {
                        StringBuilder reqIdBuilder = new StringBuilder();

                        // Walks the active standards in list order and keeps only those of the
                        // control's requirements whose Id belongs to the current standard. For
                        // example, suppose standard A holds requirement Ids {1, 2}, standard B
                        // holds {3}, and the control has requirements 2 and 3. The cell then lists
                        // requirement 2's RequirementId, then requirement 3's. A requirement
                        // present in two active standards is listed once per standard.
                        foreach (var standard in activeStandards)
                        {
                            //Look for active standard requirement ids
                            List<long> reqIds = standard.Requirements.Select(x => x.Id).ToList();

                            //Get requirements by id that exist in the matching control issue object
                            List<Requirement> requirements = matchingControl.Requirements.Where(x => reqIds.Contains(x.Id)).ToList();

                            foreach (var req in requirements)
                            {
                                // ", " goes before every id except the first across all standards.
                                // Two ids therefore give "X, Y", with no leading or trailing
                                // separator.
                                if (reqIdBuilder.Length > 0)
                                {
                                    reqIdBuilder.Append(", " + req.RequirementId);
                                }
                                else
                                {
                                    reqIdBuilder.Append(req.RequirementId);
                                }
                            }
                        }
                        // A matched control with no requirement in any active standard still gets
                        // a cell, holding an empty string.
                        awsheet[17, row] = new Cell(reqIdBuilder.ToString())
                        {
                            Format = _formatLeft
                        };
                    }
                    else
                    {
                        awsheet[17, row] = new Cell("")
                        {
                            Format = _formatLeft
                        };
                    }

                    row++;
                }
            }
            else
            {
                // A8:Q8 covers the 17 columns, and the 16 empty strings below fill B8 to Q8 with
                // the no-issues style.
                MergedCell mergedCells = new MergedCell("A8:Q8");
                awsheet.MergedCells.Add(mergedCells);
                AddToSheet(ref awsheet, row, new string[] { IL8NHelper._getstring(category, "S20", "No issues."), "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" },
                                        _formatNoIssues);
            }
            //Finally don't forget to add the sheet to the workbook.
            book.Sheets.Add(awsheet);
        }

        /// <summary>
        /// Populates the Requirements Report Worksheet
        /// </summary>
        /// <param name="standardIssues"></param>
        /// <param name="controls"></param>
        /// <param name="book"></param>
        private static void AddStandardsSheet(List<StandardsIssue> standardIssues, List<Control> controls, List<Standard> activeStandards, Workbook book, string dateFormat, string timeZoneFormat)
        {
            // The Requirements Issues sheet has 19 columns (A to S). The last column, Related
            // Control ID, is found by searching every control for the issue's requirement.
            string sheetTitle = IL8NHelper._getstring(category, "S15", "Requirements Issues");

            // Add the worksheet
            Worksheet awsheet = CreateWorksheet(sheetTitle);

            AddHeadersAndTitle(awsheet, sheetTitle, IL8NHelper._getstring(category, "S47", "The table below " +
                                                                       "lists the issues discovered as a result of a Requirements Assessment that was performed before this Plan of Action and Milestones was generated. " +
                                                                       "The summary below ranks individual issues based upon their potential risk to the assessed " +
                                                                       "business entity's compliance with the selected IT Security and/or Regulatory standards " +
                                                                       "while providing guidance on which issues to address by risk priority, impact, and likelihood."));

            //Assign the column widths
            SetColumnWidths(ref awsheet, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19 },
                                        new int[] { 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20 });

            //Column headers
            awsheet[1, 7] = new Cell(IL8NHelper._getstring(category, "S32", "Risk Priority"))
            { Format = _formatHeader };

            // Standard, Variant/Level, Requirement ID and Requirement Text take columns 5 to 8.
            // The remaining headers shift right so that Related Control ID ends in column 19.
            awsheet[2, 7] = new Cell(IL8NHelper._getstring(category, "S33", "Risk Response"))
            { Format = _formatHeader };

            awsheet[3, 7] = new Cell(IL8NHelper._getstring(category, "S34", "Impact"))
            { Format = _formatHeader };

            awsheet[4, 7] = new Cell(IL8NHelper._getstring(category, "S35", "Likelihood"))
            { Format = _formatHeader };

            awsheet[5, 7] = new Cell(IL8NHelper._getstring(category, "S16", "Standard"))
            { Format = _formatHeader };

            awsheet[6, 7] = new Cell(IL8NHelper._getstring(category, "S17", "Variant/Level"))
            { Format = _formatHeader };

            awsheet[7, 7] = new Cell(IL8NHelper._getstring(category, "S18", "Requirement ID"))
            { Format = _formatHeader };

            awsheet[8, 7] = new Cell(IL8NHelper._getstring(category, "S19", "Requirement Text"))
            { Format = _formatHeader };

            awsheet[9, 7] = new Cell(IL8NHelper._getstring(category, "S2", "Implementation Status"))
            { Format = _formatHeader };

            awsheet[10, 7] = new Cell(IL8NHelper._getstring(category, "S3", "Weaknesses"))
            { Format = _formatHeader };

            awsheet[11, 7] = new Cell(IL8NHelper._getstring(category, "S5", "Responsible Office/Organization"))
            { Format = _formatHeader };

            awsheet[12, 7] = new Cell(IL8NHelper._getstring(category, "S6", "Resource Estimates (Funded / Unfunded / Reallocation)"))
            { Format = _formatHeader };

            awsheet[13, 7] = new Cell(IL8NHelper._getstring(category, "S7", "Scheduled Completion Date"))
            { Format = _formatHeader };

            awsheet[14, 7] = new Cell(IL8NHelper._getstring(category, "S8", "Milestones"))
            { Format = _formatHeader };

            awsheet[15, 7] = new Cell(IL8NHelper._getstring(category, "S9", "Changes to Milestones"))
            { Format = _formatHeader };

            awsheet[16, 7] = new Cell(IL8NHelper._getstring(category, "S10", "How was the weakness identified"))
            { Format = _formatHeader };

            awsheet[17, 7] = new Cell(IL8NHelper._getstring(category, "S11", "Status (Ongoing or Complete)"))
            { Format = _formatHeader };

            awsheet[18, 7] = new Cell(IL8NHelper._getstring(category, "S36", "Responsibility"))
            { Format = _formatHeader };

            awsheet[19, 7] = new Cell(IL8NHelper._getstring(category, "S22", "Related Control ID"))
            { Format = _formatHeader };

            //Start Adding Data in Row 8
            int row = 8;
            // Row 8 is the first data row. The empty branch merges A8:S8 to match the 19 columns.
            if (standardIssues.Count > 0)
            {
                foreach (var issue in standardIssues)
                {
                    awsheet[1, row] = new Cell(issue.RiskPriority)
                    {
                        Format = GetCellFormatBesedOnText(issue.RiskPriority)
                    };
                    awsheet[2, row] = new Cell(issue.RiskResponse)
                    {
                        Format = GetCellFormatBesedOnText(issue.RiskResponse)
                    };
                    awsheet[3, row] = new Cell(issue.Impact)
                    {
                        Format = GetCellFormatBesedOnText(issue.Impact)
                    };
                    awsheet[4, row] = new Cell(issue.Likelihood)
                    {
                        Format = GetCellFormatBesedOnText(issue.Likelihood)
                    };
                    awsheet[5, row] = new Cell(issue.StandardName)
                    {
                        Format = _formatLeft
                    };
                    awsheet[6, row] = new Cell(issue.StandardVariant)
                    {
                        Format = _formatLeft
                    };
                    awsheet[7, row] = new Cell(issue.RequirementId)
                    {
                        Format = _formatLeft
                    };
                    // Only trailing '\n' characters are trimmed from the long requirement text.
                    // The method is called on RequirementLongDesc, so that value must be non-null.
                    awsheet[8, row] = new Cell(issue.RequirementShortDesc + ": \r\n" + issue.RequirementLongDesc.TrimEnd('\n'))
                    {
                        Format = _formatLeft
                    };
                    awsheet[9, row] = new Cell(issue.ImplementationStatus)
                    {
                        Format = GetCellFormatBesedOnText(issue.ImplementationStatus)
                    };
                    awsheet[10, row] = new Cell(issue.Weakness)
                    {
                        Format = _formatLeft
                    };
                    awsheet[11, row] = new Cell(issue.ResponsibleOffice)
                    {
                        Format = _formatLeft
                    };
                    awsheet[12, row] = new Cell(issue.ResourceEstimate)
                    {
                        Format = _formatLeft
                    };
                    awsheet[13, row] = new Cell(issue.ScheduledCompletionDate.HasValue ? TimeZoneInfo.ConvertTime(issue.ScheduledCompletionDate.Value, TimeZoneInfo.FindSystemTimeZoneById(timeZoneFormat)).ToString(dateFormat) : "")
                    {
                        Format = _formatLeft
                    };
                    awsheet[14, row] = new Cell(issue.Milestones)
                    {
                        Format = _formatLeft
                    };
                    awsheet[15, row] = new Cell(issue.ChangesToMilestones)
                    {
                        Format = _formatLeft
                    };
                    awsheet[16, row] = new Cell(issue.WeaknessIdentified)
                    {
                        Format = _formatLeft
                    };
                    awsheet[17, row] = new Cell(issue.Status)
                    {
                        Format = _formatLeft
                    };
                    awsheet[18, row] = new Cell(issue.Responsibility)
                    {
                        Format = _formatLeft
                    };

                    // The issue's StandardId selects an active standard, and the first match is
                    // used. When the standard is not in the active list, column 19 gets a single
                    // space instead.
                    Standard standard = activeStandards.Where(x => x.Id == issue.StandardId).FirstOrDefault();

                    StringBuilder controlIdBuilder = new StringBuilder();

                    if (standard != null)
                    {
                        // The issue's Id is matched against the Ids of the standard's
                        // requirements. r is then dereferenced inside the loop, so whenever the
                        // standard is found and controls is non-empty, the Id must name one of
                        // that standard's requirements.
                        Requirement r = standard.Requirements.Where(x => x.Id == issue.Id).FirstOrDefault();

                        // Every control is scanned, and a control's ControlId is appended once for
                        // each of its requirements with r's Id. For example, if controls C1 and C3
                        // both hold the requirement, the cell reads "C1, C3", following the order
                        // of the controls list.
                        foreach (Control control in controls)
                        {
                            foreach (var req in control.Requirements)
                            {
                                if (req.Id == r.Id)
                                {
                                    if (controlIdBuilder.Length > 0)
                                    {
                                        controlIdBuilder.Append(", " + control.ControlId);
                                    }
                                    else
                                    {
                                        controlIdBuilder.Append(control.ControlId);
                                    }
                                }
                            }
                        }
                        // When the standard is found but no control holds the requirement, the
                        // builder is still empty and the cell gets an empty string.
                        awsheet[19, row] = new Cell(controlIdBuilder.ToString())
                        {
                            Format = _formatLeft
                        };
                    }
                    else
                    {
                        // A single space, rather than an empty string, marks an issue whose
                        // standard is not among the active standards.
                        awsheet[19, row] = new Cell(" ")
                        {
                            Format = _formatLeft
                        };
                    }
                    row++;
                }
            }
            else
            {
                // A8:S8 spans the 19 columns, and the 18 empty strings fill B8 to S8 with the
                // no-issues style.
                MergedCell mergedCells = new MergedCell("A8:S8");
                awsheet.MergedCells.Add(mergedCells);
                AddToSheet(ref awsheet, row, new string[] { IL8NHelper._getstring(category, "S20", "No issues."), "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" },
                                        _formatNoIssues);
            }
            //Finally don't forget to add the sheet to the workbook
            book.Sheets.Add(awsheet);

        }

        /// <summary>
        /// Populates the VulScan Report Sheet
        /// </summary>
        private static void AddVulscanSheet(List<VulScanIssue> vulIssues, Workbook book, string dateFormat, string timeZoneFormat)
        {
            // GenerateDocument calls this sheet only for a non-empty list, so it has no "No
            // issues." branch. Its 19 columns hold scan details (severity, issue, IP, hostname,
            // MAC, last detected) in columns 5 to 10.
            string sheetTitle = IL8NHelper._getstring(category, "S23", "VulScan Issues");

            // Add the worksheet
            Worksheet awsheet = CreateWorksheet(sheetTitle);

            AddHeadersAndTitle(awsheet, sheetTitle, IL8NHelper._getstring(category, "S48", "The table below " +
                                                                   "lists the issues discovered by the vulnerability scans performed by VulScan " +
                                                                   "during the Technical Review. The summary below ranks individual issues based " +
                                                                   "upon their potential risk to the network while providing guidance on which issues to " +
                                                                   "address by priority. To mitigate global risk and improve the health of the network, address " +
                                                                   "issues with higher risk values first."));

            //Assign the column widths
            SetColumnWidths(ref awsheet, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19 },
                                        new int[] { 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20 });

            //Column headers
            awsheet[1, 7] = new Cell(IL8NHelper._getstring(category, "S32", "Risk Priority"))
            { Format = _formatHeader };

            // The headers follow the shared pattern. Columns 5 to 10 carry the scan fields, and
            // the plan-of-action columns start at Implementation Status in column 11.
            awsheet[2, 7] = new Cell(IL8NHelper._getstring(category, "S33", "Risk Response"))
            { Format = _formatHeader };

            awsheet[3, 7] = new Cell(IL8NHelper._getstring(category, "S34", "Impact"))
            { Format = _formatHeader };

            awsheet[4, 7] = new Cell(IL8NHelper._getstring(category, "S35", "Likelihood"))
            { Format = _formatHeader };

            awsheet[5, 7] = new Cell(IL8NHelper._getstring(category, "S24", "Severity/CVSS"))
            { Format = _formatHeader };

            awsheet[6, 7] = new Cell(IL8NHelper._getstring(category, "S25", "Issue"))
            { Format = _formatHeader };

            awsheet[7, 7] = new Cell(IL8NHelper._getstring(category, "S26", "IP Address"))
            { Format = _formatHeader };

            awsheet[8, 7] = new Cell(IL8NHelper._getstring(category, "S27", "Hostname"))
            { Format = _formatHeader };

            awsheet[9, 7] = new Cell(IL8NHelper._getstring(category, "S28", "MAC Address"))
            { Format = _formatHeader };

            awsheet[10, 7] = new Cell(IL8NHelper._getstring(category, "S29", "Last Detected"))
            { Format = _formatHeader };

            awsheet[11, 7] = new Cell(IL8NHelper._getstring(category, "S2", "Implementation Status"))
            { Format = _formatHeader };

            awsheet[12, 7] = new Cell(IL8NHelper._getstring(category, "S5", "Responsible Office/Organization"))
            { Format = _formatHeader };

            awsheet[13, 7] = new Cell(IL8NHelper._getstring(category, "S6", "Resource Estimates (Funded/Unfunded/Reallocation)"))
            { Format = _formatHeader };

            awsheet[14, 7] = new Cell(IL8NHelper._getstring(category, "S7", "Scheduled Completion Date"))
            { Format = _formatHeader };

            awsheet[15, 7] = new Cell(IL8NHelper._getstring(category, "S8", "Milestones"))
            { Format = _formatHeader };

            awsheet[16, 7] = new Cell(IL8NHelper._getstring(category, "S9", "Changes to Milestones"))
            { Format = _formatHeader };

            awsheet[17, 7] = new Cell(IL8NHelper._getstring(category, "S10", "How was the weakness identified"))
            { Format = _formatHeader };

            awsheet[18, 7] = new Cell(IL8NHelper._getstring(category, "S11", "Status (Ongoing or Complete)"))
            { Format = _formatHeader };

            awsheet[19, 7] = new Cell(IL8NHelper._getstring(category, "S36", "Responsibility"))
            { Format = _formatHeader };

            //Start Adding Data in Row 8
            int row = 8;
            // Each scan issue fills one row from row 8 down, in list order.
            foreach (var issue in vulIssues)
            {
                awsheet[1, row] = new Cell(issue.RiskPriority)
                {
                    Format = GetCellFormatBesedOnText(issue.RiskPriority)
                };
                awsheet[2, row] = new Cell(issue.RiskResponse)
                {
                    Format = GetCellFormatBesedOnText(issue.RiskResponse)
                };
                awsheet[3, row] = new Cell(issue.Impact)
                {
                    Format = GetCellFormatBesedOnText(issue.Impact)
                };
                awsheet[4, row] = new Cell(issue.Likelihood)
                {
                    Format = GetCellFormatBesedOnText(issue.Likelihood)
                };
                awsheet[5, row] = new Cell(issue.Severity)
                {
                    Format = _formatLeft
                };
                awsheet[6, row] = new Cell(issue.IssueName)
                {
                    Format = _formatLeft
                };
                awsheet[7, row] = new Cell(issue.IP)
                {
                    Format = _formatLeft
                };
                awsheet[8, row] = new Cell(issue.Host)
                {
                    Format = _formatLeft
                };
                awsheet[9, row] = new Cell(issue.MACAddress)
                {
                    Format = _formatLeft
                };
                // ScanDate is formatted with dateFormat directly. The time-zone conversion applied
                // to Scheduled Completion Date further down this row is not applied here.
                awsheet[10, row] = new Cell(issue.ScanDate.ToString(dateFormat))
                {
                    Format = _formatLeft
                };
                awsheet[11, row] = new Cell(issue.ImplementationStatus)
                {
                    Format = GetCellFormatBesedOnText(issue.ImplementationStatus)
                };
                awsheet[12, row] = new Cell(issue.ResponsibleOffice)
                {
                    Format = _formatLeft
                };
                awsheet[13, row] = new Cell(issue.ResourceEstimate)
                {
                    Format = _formatLeft
                };
                // The same conversion as the other sheets: the date is converted to the zone named
                // by timeZoneFormat when set, or the cell is left empty.
                awsheet[14, row] = new Cell(issue.ScheduledCompletionDate.HasValue ? TimeZoneInfo.ConvertTime(issue.ScheduledCompletionDate.Value, TimeZoneInfo.FindSystemTimeZoneById(timeZoneFormat)).ToString(dateFormat) : "")
                {
                    Format = _formatLeft
                };
                awsheet[15, row] = new Cell(issue.Milestones)
                {
                    Format = _formatLeft
                };
                awsheet[16, row] = new Cell(issue.ChangesToMilestones)
                {
                    Format = _formatLeft
                };
                awsheet[17, row] = new Cell(issue.WeaknessIdentified)
                {
                    Format = _formatLeft
                };
                awsheet[18, row] = new Cell(issue.Status)
                {
                    Format = _formatLeft
                };
                awsheet[19, row] = new Cell(issue.Responsibility)
                {
                    Format = _formatLeft
                };
                row++;
            }

            //Finally don't forget to add the sheet to the workbook
            book.Sheets.Add(awsheet);

        }

        /// <summary>
        /// Populates the Data Security Report Worksheet
        /// </summary>
        /// <param name="dataSecurityIssues"></param>
        /// <param name="book"></param>
        private static void AddDataSecuritySheet(List<TechnicalIssue> dataSecurityIssues, Workbook book, string dateFormat, string timeZoneFormat)
        {

            // Called only for a non-empty list. This sheet uses the TechnicalIssue model and the
            // same 15-column layout as the technical sheet, including the Affects column.
            string sheetTitle = IL8NHelper._getstring(category, "S30", "Data Security Issues");

            // Add the worksheet
            Worksheet awsheet = CreateWorksheet(sheetTitle);


            // The sheet shares the technical layout but has its own title key (S30) and
            // description key (S49).
            AddHeadersAndTitle(awsheet, sheetTitle, IL8NHelper._getstring(category, "S49", "The table below " +
                                                                       "lists the issues discovered during the Technical Review's User Access Review, the Sensitive Data Assessment, and " +
                                                                       "automated scans. The summary below ranks individual issues based upon their potential risk to the network while providing guidance on which " +
                                                                       "issues to address by priority. To mitigate global risk and improve the health of the network, address issues with higher risk values first."));

            //Assign the column widths
            SetColumnWidths(ref awsheet, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 },
                                        new int[] { 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20 });

            //Column headers
            awsheet[1, 7] = new Cell(IL8NHelper._getstring(category, "S32", "Risk Priority"))
            { Format = _formatHeader };

            awsheet[2, 7] = new Cell(IL8NHelper._getstring(category, "S33", "Risk Response"))
            { Format = _formatHeader };

            awsheet[3, 7] = new Cell(IL8NHelper._getstring(category, "S34", "Impact"))
            { Format = _formatHeader };

            awsheet[4, 7] = new Cell(IL8NHelper._getstring(category, "S35", "Likelihood"))
            { Format = _formatHeader };

            awsheet[5, 7] = new Cell(IL8NHelper._getstring(category, "S2", "Implementation Status"))
            { Format = _formatHeader };

            awsheet[6, 7] = new Cell(IL8NHelper._getstring(category, "S3", "Weaknesses"))
            { Format = _formatHeader };

            awsheet[7, 7] = new Cell(IL8NHelper._getstring(category, "S4", "Affects"))
            { Format = _formatHeader };

            awsheet[8, 7] = new Cell(IL8NHelper._getstring(category, "S5", "Responsible Office/Organization"))
            { Format = _formatHeader };

            awsheet[9, 7] = new Cell(IL8NHelper._getstring(category, "S6", "Resource Estimates (Funded/Unfunded/Reallocation)"))
            { Format = _formatHeader };

            awsheet[10, 7] = new Cell(IL8NHelper._getstring(category, "S7", "Scheduled Completion Date"))
            { Format = _formatHeader };

            awsheet[11, 7] = new Cell(IL8NHelper._getstring(category, "S8", "Milestones"))
            { Format = _formatHeader };

            awsheet[12, 7] = new Cell(IL8NHelper._getstring(category, "S9", "Changes to Milestones"))
            { Format = _formatHeader };

            awsheet[13, 7] = new Cell(IL8NHelper._getstring(category, "S10", "How was the weakness identified"))
            { Format = _formatHeader };

            awsheet[14, 7] = new Cell(IL8NHelper._getstring(category, "S11", "Status (Ongoing or Complete)"))
            { Format = _formatHeader };

            awsheet[15, 7] = new Cell(IL8NHelper._getstring(category, "S36", "Responsibility"))
            { Format = _formatHeader };

            //Start Adding Data in Row 8
            int row = 8;
            foreach (var issue in dataSecurityIssues)
            {
                StringBuilder strBuilder = new StringBuilder();
                // Affects is joined as in the technical sheet: each item is followed by a space,
                // so the text ends with a trailing space.
                foreach (var affected in issue.Affects)
                {
                    strBuilder.Append(affected.ToString() + " ");
                }

                // Columns 1 to 5 are coloured by their text through GetCellFormatBesedOnText. All
                // other columns use _formatLeft.
                awsheet[1, row] = new Cell(issue.RiskPriority)
                {
                    Format = GetCellFormatBesedOnText(issue.RiskPriority)
                };
                awsheet[2, row] = new Cell(issue.RiskResponse)
                {
                    Format = GetCellFormatBesedOnText(issue.RiskResponse)
                };
                awsheet[3, row] = new Cell(issue.Impact)
                {
                    Format = GetCellFormatBesedOnText(issue.Impact)
                };
                awsheet[4, row] = new Cell(issue.Likelihood)
                {
                    Format = GetCellFormatBesedOnText(issue.Likelihood)
                };
                awsheet[5, row] = new Cell(issue.ImplementationStatus)
                {
                    Format = GetCellFormatBesedOnText(issue.ImplementationStatus)
                };
                awsheet[6, row] = new Cell(issue.TechnicalIssueName + ": \r\n" + issue.TechnicalIssueDesc)
                {
                    Format = _formatLeft
                };
                awsheet[7, row] = new Cell(strBuilder.ToString())
                {
                    Format = _formatLeft
                };
                awsheet[8, row] = new Cell(issue.ResponsibleOffice)
                {
                    Format = _formatLeft
                };
                awsheet[9, row] = new Cell(issue.ResourceEstimate)
                {
                    Format = _formatLeft
                };
                // The scheduled date is converted and formatted with the same rules as the
                // technical sheet. An unknown zone id aborts the workbook.
                awsheet[10, row] = new Cell(issue.ScheduledCompletionDate.HasValue ? TimeZoneInfo.ConvertTime(issue.ScheduledCompletionDate.Value, TimeZoneInfo.FindSystemTimeZoneById(timeZoneFormat)).ToString(dateFormat) : "")
                {
                    Format = _formatLeft
                };
                awsheet[11, row] = new Cell(issue.Milestones)
                {
                    Format = _formatLeft
                };
                awsheet[12, row] = new Cell(issue.ChangesToMilestones)
                {
                    Format = _formatLeft
                };
                awsheet[13, row] = new Cell(issue.WeaknessIdentified)
                {
                    Format = _formatLeft
                };
                awsheet[14, row] = new Cell(issue.Status)
                {
                    Format = _formatLeft
                };
                awsheet[15, row] = new Cell(issue.Responsibility)
                {
                    Format = _formatLeft
                };

                row++;
            }

            //Finally don't forget to add the sheet to the workbook
            book.Sheets.Add(awsheet);
        }

        /// <summary>
        /// Populates the Azure AD Report Sheet
        /// </summary>
        /// <param name="dataSecurityIssues"></param>
        /// <param name="book"></param>
        private static void AddAzureADSheet(List<TechnicalIssue> dataSecurityIssues, Workbook book, string dateFormat, string timeZoneFormat)
        {

            // Called only for a non-empty list. TechnicalIssue rows are laid out without the
            // Affects column, so this sheet has 14 columns. Every column from Responsible Office
            // on sits one place left of its position in the Data Security sheet.
            string sheetTitle = IL8NHelper._getstring(category, "S31", "Azure AD Issues");

            // Add the worksheet
            Worksheet awsheet = CreateWorksheet(sheetTitle);


            AddHeadersAndTitle(awsheet, sheetTitle, IL8NHelper._getstring(category, "S50", "The table below " +
                                                                       "lists the issues discovered during the Microsoft Cloud scanning of an Azure Tenant that " +
                                                                       "has been assessed during the Technical Review. The summary below ranks individual issues " +
                                                                       "based upon their potential risk to the information system while providing guidance on which " +
                                                                       "issues to address by priority. To mitigate global risk and improve the health of the " +
                                                                       "assessed environment, address issues with higher risk values first."));

            //Assign the column widths
            SetColumnWidths(ref awsheet, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 },
                                        new int[] { 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20 });

            //Column headers
            awsheet[1, 7] = new Cell(IL8NHelper._getstring(category, "S32", "Risk Priority"))
            { Format = _formatHeader };

            awsheet[2, 7] = new Cell(IL8NHelper._getstring(category, "S33", "Risk Response"))
            { Format = _formatHeader };

            awsheet[3, 7] = new Cell(IL8NHelper._getstring(category, "S34", "Impact"))
            { Format = _formatHeader };

            awsheet[4, 7] = new Cell(IL8NHelper._getstring(category, "S35", "Likelihood"))
            { Format = _formatHeader };

            awsheet[5, 7] = new Cell(IL8NHelper._getstring(category, "S2", "Implementation Status"))
            { Format = _formatHeader };

            awsheet[6, 7] = new Cell(IL8NHelper._getstring(category, "S3", "Weaknesses"))
            { Format = _formatHeader };

            // Responsible Office/Organization is in column 7 here. The data loop writes
            // issue.ResponsibleOffice to the same column, so header and value line up without an
            // Affects column.
            awsheet[7, 7] = new Cell(IL8NHelper._getstring(category, "S5", "Responsible Office/Organization"))
            { Format = _formatHeader };

            awsheet[8, 7] = new Cell(IL8NHelper._getstring(category, "S6", "Resource Estimates (Funded/Unfunded/Reallocation)"))
            { Format = _formatHeader };

            awsheet[9, 7] = new Cell(IL8NHelper._getstring(category, "S7", "Scheduled Completion Date"))
            { Format = _formatHeader };

            awsheet[10, 7] = new Cell(IL8NHelper._getstring(category, "S8", "Milestones"))
            { Format = _formatHeader };

            awsheet[11, 7] = new Cell(IL8NHelper._getstring(category, "S9", "Changes to Milestones"))
            { Format = _formatHeader };

            awsheet[12, 7] = new Cell(IL8NHelper._getstring(category, "S10", "How was the weakness identified"))
            { Format = _formatHeader };

            awsheet[13, 7] = new Cell(IL8NHelper._getstring(category, "S11", "Status (Ongoing or Complete)"))
            { Format = _formatHeader };

            awsheet[14, 7] = new Cell(IL8NHelper._getstring(category, "S36", "Responsibility"))
            { Format = _formatHeader };

            //Start Adding Data in Row 8
            int row = 8;
            // One row per issue starting at row 8, with columns 1 to 14 matching the headers
            // above.
            foreach (var issue in dataSecurityIssues)
            {
                awsheet[1, row] = new Cell(issue.RiskPriority)
                {
                    Format = GetCellFormatBesedOnText(issue.RiskPriority)
                };
                awsheet[2, row] = new Cell(issue.RiskResponse)
                {
                    Format = GetCellFormatBesedOnText(issue.RiskResponse)
                };
                awsheet[3, row] = new Cell(issue.Impact)
                {
                    Format = GetCellFormatBesedOnText(issue.Impact)
                };
                awsheet[4, row] = new Cell(issue.Likelihood)
                {
                    Format = GetCellFormatBesedOnText(issue.Likelihood)
                };
                awsheet[5, row] = new Cell(issue.ImplementationStatus)
                {
                    Format = GetCellFormatBesedOnText(issue.ImplementationStatus)
                };
                awsheet[6, row] = new Cell(issue.TechnicalIssueName + ": \r\n" + issue.TechnicalIssueDesc)
                {
                    Format = _formatLeft
                };
                // The text columns start at 7 here, not 8 as in the other TechnicalIssue sheets,
                // because Affects is not written.
                awsheet[7, row] = new Cell(issue.ResponsibleOffice)
                {
                    Format = _formatLeft
                };
                awsheet[8, row] = new Cell(issue.ResourceEstimate)
                {
                    Format = _formatLeft
                };
                // The scheduled date uses the same conversion and formatting as the other sheets
                // and sits in column 9 of this layout.
                awsheet[9, row] = new Cell(issue.ScheduledCompletionDate.HasValue ? TimeZoneInfo.ConvertTime(issue.ScheduledCompletionDate.Value, TimeZoneInfo.FindSystemTimeZoneById(timeZoneFormat)).ToString(dateFormat) : "")
                {
                    Format = _formatLeft
                };
                awsheet[10, row] = new Cell(issue.Milestones)
                {
                    Format = _formatLeft
                };
                awsheet[11, row] = new Cell(issue.ChangesToMilestones)
                {
                    Format = _formatLeft
                };
                awsheet[12, row] = new Cell(issue.WeaknessIdentified)
                {
                    Format = _formatLeft
                };
                awsheet[13, row] = new Cell(issue.Status)
                {
                    Format = _formatLeft
                };
                awsheet[14, row] = new Cell(issue.Responsibility)
                {
                    Format = _formatLeft
                };

                row++;
            }

            //Finally don't forget to add the sheet to the workbook
            book.Sheets.Add(awsheet);
        }
        /// <summary>
        /// Writes the banner shared by every sheet. Rows 1 and 2 each hold four two-column merged
        /// pairs, with a header-styled label followed by a placeholder in _formatLeft. The sheet
        /// title goes in A4, and the description in a wrapped, height-25 row appended to
        /// sheet.Rows. These rows all sit above the column headers that each caller writes in row
        /// 7.
        /// </summary>
        private static void AddHeadersAndTitle(Worksheet sheet, string title, string text)
        {
            //Add the Merged Header Cells
            MergedCell merged1 = new MergedCell("A1:B1");
            // Rows 1 and 2 are split into the merged pairs A:B, C:D, E:F and G:H. Each label and
            // placeholder pair written below occupies exactly one of these merges.
            sheet.MergedCells.Add(merged1);
            MergedCell merged2 = new MergedCell("C1:D1");
            sheet.MergedCells.Add(merged2);
            MergedCell merged3 = new MergedCell("E1:F1");
            sheet.MergedCells.Add(merged3);
            MergedCell merged4 = new MergedCell("G1:H1");
            sheet.MergedCells.Add(merged4);

            MergedCell merged5 = new MergedCell("A2:B2");
            sheet.MergedCells.Add(merged5);
            MergedCell merged6 = new MergedCell("C2:D2");
            sheet.MergedCells.Add(merged6);
            MergedCell merged7 = new MergedCell("E2:F2");
            sheet.MergedCells.Add(merged7);
            MergedCell merged8 = new MergedCell("G2:H2");
            sheet.MergedCells.Add(merged8);

            // A5:I5 joins the first nine columns of row 5 into one cell.
            MergedCell merged9 = new MergedCell("A5:I5");
            sheet.MergedCells.Add(merged9);

            //Add the Headers
            AddToSheet(ref sheet, 1, new string[] { IL8NHelper._getstring(category, "S37", "System Name"), "" },
                _formatHeader, 1);
            // AddToSheet writes the label in column 1 and an empty cell in column 2, so both
            // halves of the A1:B1 merge carry the header style. Here the text starts in column 3
            // and fills C1 and D1. The placeholder text is written literally (after localization),
            // and nothing in this class replaces it with real values.
            AddToSheet(ref sheet, 1, new string[] { IL8NHelper._getstring(category, "S38","< Inject System Name Here >"), "" },
                _formatLeft, 3);

            // Column 5 starts the E:F pair, and column 7 starts the G:H pair on the next call.
            AddToSheet(ref sheet, 1, new string[] { IL8NHelper._getstring(category, "S39", "Date of Last Update"), "" },
                _formatHeader, 5);
            AddToSheet(ref sheet, 1, new string[] { IL8NHelper._getstring(category, "S40", "< Inject Date last change was made here >"), "" },
                _formatLeft, 7);

            // Row 2 repeats the row-1 pattern with the company name and the original POA&M date.
            AddToSheet(ref sheet, 2, new string[] { IL8NHelper._getstring(category, "S41", "Company/Business Entity Name"), "" },
                _formatHeader, 1);
            AddToSheet(ref sheet, 2, new string[] { IL8NHelper._getstring(category, "S42", "< Inject Company Name Here >"), "" },
                _formatLeft, 3);

            AddToSheet(ref sheet, 2, new string[] { IL8NHelper._getstring(category, "S43", "Date of Original POA&M"), "" },
                _formatHeader, 5);
            AddToSheet(ref sheet, 2, new string[] { IL8NHelper._getstring(category, "S44", "< Inject Date POAM was generated here >"), "" },
                _formatLeft, 7);

            //Add the Title
            Independentsoft.Office.Spreadsheet.Font titleFont = new Independentsoft.Office.Spreadsheet.Font();
            // The title font is 20-point bold Calibri.
            titleFont.Size = 20;
            titleFont.Name = "Calibri";
            titleFont.Bold = true;

            sheet["A4"] = new Cell(title);
            // The title gets a fresh CellFormat with only a font set, so unlike formats from
            // BuildCellFormat it has no fill, border or wrap.
            sheet["A4"].Format = new CellFormat();
            sheet["A4"].Format.Font = titleFont;

            Independentsoft.Office.Spreadsheet.Font bodyFont = new Independentsoft.Office.Spreadsheet.Font();
            // The description uses 9-point Calibri, aligned to the top with wrapping on, so the
            // long paragraph flows inside its cell.
            bodyFont.Size = 9;
            bodyFont.Name = "Calibri";

            CellAlignment alignment = new CellAlignment();
            alignment.VerticalAlignment = VerticalAlignment.Top;
            alignment.WrapText = true;

            CellFormat format = new CellFormat();
            format.Font = bodyFont;
            format.Alignment = alignment;

            Cell textCell = new Cell(text)
            {
                Format = format
            };

            // The description cell is placed in a new Row with a custom height of 25 and appended
            // to sheet.Rows, rather than written through the cell indexer like every other cell.
            Independentsoft.Office.Spreadsheet.Row titleRow = new Independentsoft.Office.Spreadsheet.Row();
            titleRow.HasCustomHeight = true;
            titleRow.Height = 25;
            titleRow.Cells.Add(textCell);

            sheet.Rows.Add(titleRow);
        }
        /// <summary>
        /// Sets up the report.
        /// </summary>
        public static void Init()
        {
            // Each call builds new format objects and overwrites the static fields. All formats
            // share Calibri, top-left alignment, wrapping and thin black borders from
            // BuildCellFormat. They differ only in text colour, fill, bold and italic.
            _formatLeft = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");
            _formatHeader = BuildCellFormat(Color.White, headerRowColor, true, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");
            // The only italic format, built with the seven-argument overload. It styles the merged
            // "No issues." row.
            _formatNoIssues = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri", true);

            //Technical Level Formats
            _formatVeryLow = BuildCellFormat(Color.Black, Color.FromArgb(23, 116, 61), false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");
            // Each rating level gets its own fill with black text. GetCellFormatBesedOnText is the
            // only place that chooses among them.
            _formatLow = BuildCellFormat(Color.Black, Color.FromArgb(135, 146, 52), false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");
            _formatModerate = BuildCellFormat(Color.Black, Color.FromArgb(248, 176, 42), false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");
            _formatHigh = BuildCellFormat(Color.Black, Color.FromArgb(225, 105, 40), false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");
            _formatVeryHigh = BuildCellFormat(Color.Black, Color.FromArgb(203, 34, 37), false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");

            //Response Formats
            _formatAcceptComplete = BuildCellFormat(Color.Black, Color.FromArgb(78, 203, 196), false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");
            // Response and status fills also use black text. Each field serves the pair of words
            // listed in GetCellFormatBesedOnText.
            _formatAvoidNotImplemented = BuildCellFormat(Color.Black, Color.FromArgb(96, 156, 252), false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");
            _formatMitigatePlanned = BuildCellFormat(Color.Black, Color.FromArgb(154, 195, 230), false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");
            _formatTransferPartiallyImplemented = BuildCellFormat(Color.Black, Color.FromArgb(74, 156, 212), false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");
            _formatNA = BuildCellFormat(Color.Black, Color.FromArgb(178, 184, 255), false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");

        }

        /// <summary>
        /// Builds a cell fomat with the foreground + background colors.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName)
        {
            // Forwards to the full overload with italic set to false, the case for every format
            // except _formatNoIssues.
            return BuildCellFormat(foregroundColor, backgroundColor, bold, verticalAlignment, horizontalAlignment, fontName, false);
        }

        /// <summary>
        /// Builds a cell fomat with the foreground + background colors.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName, bool italic)
        {
            //Fill the background
            Independentsoft.Office.Spreadsheet.Styles.PatternFill patternFill = new Independentsoft.Office.Spreadsheet.Styles.PatternFill();
            // In the spreadsheet format, a solid pattern fill shows its foreground colour. That is
            // why the backgroundColor parameter is stored in the pattern's ForegroundColor.
            patternFill.Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid;
            patternFill.ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor();
            patternFill.ForegroundColor.Color = backgroundColor;
            Independentsoft.Office.Spreadsheet.Styles.Fill titleFill = new Independentsoft.Office.Spreadsheet.Styles.Fill();
            titleFill.Pattern = patternFill;

            //Set the text properties.
            Independentsoft.Office.Spreadsheet.Font titleFont = new Independentsoft.Office.Spreadsheet.Font();
            // The foregroundColor parameter becomes the font colour, set through a DataBarColor
            // object on the Font.
            titleFont.Color = new Independentsoft.Office.Spreadsheet.DataBarColor();
            titleFont.Color.Color = foregroundColor;
            titleFont.Bold = bold;
            titleFont.Name = fontName;
            titleFont.Italic = italic;

            //Merge the Font and Fill with the CellFormat
            CellFormat titleFormat = new CellFormat();
            titleFormat.Fill = titleFill;
            titleFormat.Font = titleFont;

            //Add the borders;
            Border topBorder = new Border();
            // The same topBorder object is assigned to the bottom, left and top edges, and
            // rightBorder is a second object with the same settings. The last style written to
            // each, Thin, is the one that takes effect.
            topBorder.Color = new BorderColor(Color.Black);
            topBorder.Style = BorderStyle.None;
            topBorder.Style = BorderStyle.Thin;

            Border rightBorder = new Border();
            rightBorder.Color = new BorderColor(Color.Black);
            rightBorder.Style = BorderStyle.None;
            rightBorder.Style = BorderStyle.Thin;

            titleFormat.Border = new CellBorder();
            titleFormat.Border.Bottom = topBorder;
            titleFormat.Border.Left = topBorder;
            titleFormat.Border.Right = rightBorder;
            titleFormat.Border.Top = topBorder;
            // ApplyBorder is set so the border just attached is applied.
            titleFormat.ApplyBorder = true;

            //Align the text.
            titleFormat.Alignment = new CellAlignment();
            titleFormat.Alignment.HorizontalAlignment = horizontalAlignment;
            titleFormat.Alignment.VerticalAlignment = verticalAlignment;
            // Every format from this method wraps text, which lets long descriptions, the
            // CRLF-joined name and description cells, and multi-id lists fit within the 20-wide
            // columns.
            titleFormat.Alignment.WrapText = true;

           
            return titleFormat;
        }
        /// <summary>
        /// Creates a worksheet with a unique title.
        /// </summary>
        public static Worksheet CreateWorksheet(string title)
        {

            // Returns a new, unattached worksheet. The caller must add it to book.Sheets itself,
            // which every sheet builder here does as its last step.
            string sheetTitle = title;

            // The total count of chars allowed for worksheet tabs is 31. Any worksheets with tabs exceeding 31 caharcters get truncated.
            // https://support.microsoft.com/en-us/office/rename-a-worksheet-3f1f7148-ee83-404d-8ef0-9ff99fbad1f9#:~:text=Troubleshooting,0%20through%2031%20characters.
            sheetTitle = OfficeApiXlsUtil.TruncateTo31Chars(sheetTitle);

            // The counter key is the already-truncated title. A repeat increments the count, and
            // only titles longer than 30 characters are renamed. For example, a 31-character title
            // requested a second time becomes its first 30 characters plus "1". A repeated title
            // of 30 characters or fewer keeps its name.
            if (workSheetNames.ContainsKey(sheetTitle))
            {
                workSheetNames[sheetTitle]++;

                if (sheetTitle.Length > 30)
                {
                    sheetTitle = sheetTitle.Substring(0, 30) + workSheetNames[sheetTitle];
                }
            }
            else
            {
                // The first request records 0, so the first repeat yields suffix 1.
                workSheetNames.Add(sheetTitle, 0);
            }

            Worksheet awsheet = new Worksheet(sheetTitle);
            return awsheet;
        }

        /// <summary>
        /// Adds a row of cells to the sheet.
        /// Starts in the given column.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, string[] contents, CellFormat format, int startColumn)
        {
            // Writes contents into consecutive columns of one row, starting at startColumn. Each
            // cell gets the given format unless it holds a checkmark token.
            int col = startColumn;
            for (int i = 0; i < contents.Length; i++)
            {
                string content = contents[i];

                // A null entry becomes an empty cell. Every value is trimmed before parsing and
                // comparison, so " 7 " and "7" are treated alike.
                if (content == null) content = "";
                content = content.Trim();

                Cell cell = new Cell();
                int value = 0;
                // Text that int.TryParse accepts becomes a numeric cell: "42" and "-3" are stored
                // as numbers, while "3.5", "1,000" or an empty string stay text.
                if (int.TryParse(content, out value))
                {
                    cell = new Cell(value);
                }
                else
                {
                    cell = new Cell(content);
                }
                cell.Format = format;

                // Checkmark tokens are matched after trimming. The False token leaves an empty
                // value with the row's format. The True token swaps in _formatWingdings and
                // replaces the value with the character in the literal below.
                if (content == "!!checkmark-False!!")
                    cell.Value = "";

                else if (content == "!!checkmark-True!!")
                {
                    cell.Format = _formatWingdings;
                    cell.Value = "\uF0FC";
                }

                // The column advances after each write, so n entries fill columns startColumn to
                // startColumn + n - 1 of the given row.
                sheet[col++, row] = cell;
            }
        }

        /// <summary>
        /// Adds a row of cells to the sheet.
        /// Starts in column A.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, string[] contents, CellFormat format)
        {
            // Column 1 is A, so this overload fills a row from column A. The "No issues." rows use
            // it to cover A8 onward.
            AddToSheet(ref sheet, row, contents, format, 1);
        }

        /// <summary>
        /// Specifies the width of a series of columns.
        /// </summary>
        public static void SetColumnWidths(ref Worksheet sheet, int[] column, int[] width)
        {
            // The arrays are parallel: width[i] applies to column[i]. width must be at least as
            // long as column, or indexing throws.
            for (int i = 0; i < column.Length; i++)
                SetColumnWidth(ref sheet, column[i], width[i]);
        }

        /// <summary>
        /// Specifies the width of a column.
        /// </summary>
        public static void SetColumnWidth(ref Worksheet sheet, int column, int width)
        {
            // Each call adds one Column entry covering a single column, since FirstColumn equals
            // LastColumn. A 15-column sheet therefore gets 15 separate entries.
            Column c = new Column();
            c.FirstColumn = column;
            c.LastColumn = column;
            c.Width = width;
            sheet.Columns.Add(c);
        }

        /// <summary>
        /// Picks a fill from the exact cell text using an ordinal, case-sensitive switch. A null
        /// string reaches the default case and returns _formatLeft, as does any spelling not
        /// listed.
        /// </summary>
        private static CellFormat GetCellFormatBesedOnText(string text)
        {
            switch (text)
            {
                case "Very Low":
                    return _formatVeryLow;
                case "Low":
                    return _formatLow;
                case "Moderate":
                    return _formatModerate;
                case "High":
                    return _formatHigh;
                case "Very High":
                    return _formatVeryHigh;
                //Response Formats
                case "Accept":
                // Fall-through pairs let a risk response and an implementation status share one
                // format. "Accept" and "Complete" both return _formatAcceptComplete, and the next
                // three pairs work the same way.
                case "Complete":
                    return _formatAcceptComplete;
                case "Avoid":
                case "Not Implemented":
                    return _formatAvoidNotImplemented;
                case "Mitigate":
                case "Planned":
                    return _formatMitigatePlanned;
                case "Transfer":
                case "Partially Implemented":
                    return _formatTransferPartiallyImplemented;
                case "Not Applicable":
                    return _formatNA;
                default:
                    // Unrecognized ratings, free text and null all return the plain bordered
                    // style. The cell still gets borders and wrapping, just no coloured fill.
                    return _formatLeft;
            }
        }
    }
}
