/*
 * Builds an Excel assessor checklist workbook for each selected compliance standard and passes it
 * to the page chunk manager. GenerateAssessmentDocumentBytes turns the serialized standards,
 * assessment items, selected controls and plan of action (POAM) into objects, then fills a
 * CM2AssessorChecklistVariables for each standard and calls GenerateAssessmentDocument. That
 * method builds two sheets, a requirements checklist and a controls checklist. Each sheet has a
 * header block and one row per item starting at row 5, and each row's status cell is chosen from
 * the assessment response and the POAM entries. Cell formats and the record of used sheet names
 * are static fields shared by every instance, so Init and the name reset must run before any sheet
 * is filled.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading;
using Font = Independentsoft.Office.Spreadsheet.Font;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public class CM2AssessorChecklist
    {
        /// <summary>
        /// Category passed to every IL8NHelper._getstring lookup in this class, paired with a
        /// string key such as "S1" and an English text.
        /// </summary>
        private static string category = "CM2 Assessor Checklist";

        public static Color alternateRowColor = Color.FromArgb(255, 255, 220);
        public static Color headerRowColor = Color.FromArgb(217, 217, 217);
        /// <summary>
        /// Shared static formats, set by Init. They stay null until Init has run, so the populate
        /// methods depend on GenerateAssessmentDocument calling Init first.
        /// </summary>
        public static CellFormat _formatLeft;
        public static CellFormat _formatHeader;
        public static CellFormat _formatWingdings;
        public static CellFormat _formatYes;
        public static CellFormat _formatNo;
        public static CellFormat _formatPlanned;
        public static CellFormat _formatNA;
        public static CellFormat _formatWithIssues;

        /// <summary>
        /// Maps each truncated sheet title to how many times it has been requested. It is static
        /// and cleared at the start of each workbook, so repeats are only tracked within one
        /// workbook.
        /// </summary>
        private static Dictionary<string, int> workSheetNames = new Dictionary<string, int>();

        /// <summary>
        /// The method always returns null. Each workbook leaves through pcm.SaveChunk, one per
        /// selected standard, and none is returned to the caller.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(PageChunkManager pcm, AssessmentData scanData, IReportStyle reportStyle,
            string iso, string serializedRequirementsAssessment, string serializedControlsAssessment,
            string serializedSelectedControls, string serializedSelectedStandards, string serializedPOAM)
        {
            List<Standard> selectedStandard = new List<Standard>();
            List<AssessmentControlItem> controlItems = new List<AssessmentControlItem>();
            List<AssessmentRequirementsItem> requirementsItems = new List<AssessmentRequirementsItem>();
            List<Control> selectedControls = new List<Control>();
            POAM poam = new POAM();

            // All five collections are passed by ref so the utility can replace the empty starting
            // objects with the deserialized ones.
            CMGRCUtil.DeserializeCommonStandardsAssessmentControlsAssessmentRequirementsSelectedControlsPOAMs(
                ref selectedStandard, ref controlItems, ref requirementsItems, ref selectedControls, ref poam,
                serializedSelectedStandards, serializedControlsAssessment, serializedRequirementsAssessment,
                serializedSelectedControls, serializedPOAM);

            foreach (Standard standard in selectedStandard)
            {
                // Every standard gets its own variables object, but the requirement, control and
                // POAM objects it points to are the same shared instances for all standards.
                CM2AssessorChecklistVariables reportVariables = new CM2AssessorChecklistVariables(category, standard, iso);

                reportVariables.requirementsItems = requirementsItems;
                reportVariables.controlItems = controlItems;
                reportVariables.selectedControls = selectedControls;
                reportVariables.selectedStandard = standard;
                reportVariables.poam = poam;

                // The item lists are passed by ref through the variables object, so the utility
                // can replace them for this standard only. The shared locals above stay untouched
                // by such a replacement.
                CMGRCUtil.PopulateStandardAssessment(reportVariables.selectedStandard, reportVariables.selectedControls,
                    ref reportVariables.requirementsItems, ref reportVariables.controlItems);
                GenerateAssessmentDocument(pcm, scanData, reportStyle, reportVariables);
            }

            return null;
        }
        /// <summary>
        /// Any exception while building one standard's workbook is logged and that workbook is not
        /// saved. The loop in the caller then moves on to the next standard.
        /// </summary>
        private void GenerateAssessmentDocument(PageChunkManager pcm, AssessmentData data, IReportStyle reportStyle, CM2AssessorChecklistVariables reportVariables)
        {
            // The culture current on entry is restored after the try/catch, so it is put back
            // whether the workbook was saved or an exception was logged.
            CultureInfo resetCulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                // Init must come before any populate call, because the row and header cells take
                // the static formats it builds.
                Init();

                // Clearing here lets each workbook reuse the same sheet titles without picking up
                // counters from the previous standard.
                workSheetNames.Clear();
                Workbook workBook = new Workbook();

                Worksheet reqs = CreateWorksheet(IL8NHelper._getstring(category, "S1", "Requirements Checklist"));
                PopulateRequirementsChecklist(reqs, data, reportStyle, reportVariables);
                // The column numbers 1 to 8 match the sheet's columns A to H. The widths array
                // must be at least as long as the column array.
                SetColumnWidths(ref reqs, new int[] { 1, 2, 3, 4, 5, 6, 7, 8 }, new int[] { 20, 35, 70, 20, 30, 30, 30, 30 });
                workBook.Sheets.Add(reqs);

                Worksheet ctls = CreateWorksheet(IL8NHelper._getstring(category, "S20", "Controls Checklist"));
                PopulateControlsChecklist(ctls, data, reportStyle, reportVariables);
                SetColumnWidths(ref ctls, new int[] { 1, 2, 3, 4, 5, 6, 7, 8 }, new int[] { 20, 35, 70, 22, 30, 30, 30, 30 });
                workBook.Sheets.Add(ctls);

                pcm.SaveChunk(workBook, reportVariables.reportName);
            }
            catch (Exception exception)
            {
                ReportLogger.Log(exception);
            }

            Thread.CurrentThread.CurrentCulture = resetCulture;
        }

        private void PopulateRequirementsChecklist(Worksheet sheet, AssessmentData data, IReportStyle reportStyle, CM2AssessorChecklistVariables reportVariables)
        {
            SetHeadersRequirementsChecklist(sheet, data, reportStyle, reportVariables);
            PopulateTableRequirements(sheet, reportVariables);
        }
        private void PopulateControlsChecklist(Worksheet sheet, AssessmentData data, IReportStyle reportStyle, CM2AssessorChecklistVariables reportVariables)
        {
            SetHeadersControlsChecklist(sheet, data, reportStyle, reportVariables);
            PopulateTableControls(sheet, reportVariables);
        }

        private void SetHeadersRequirementsChecklist(Worksheet sheet, AssessmentData data, IReportStyle reportStyle, CM2AssessorChecklistVariables reportVariables)
        {
            Font font = new Font();
            font.Size = 20;
            font.Name = "Arial";
            font.Bold = true;

            // The title cell gets its own new CellFormat with a 20-point bold Arial font, not one
            // of the shared static formats.
            sheet["A1"] = new Cell(reportVariables.standardName + " - " + IL8NHelper._getstring(category, "S14", "Assessor Checklist"));
            sheet["A1"].Format = new CellFormat();
            sheet["A1"].Format.Font = font;

            // With no scan data, today's date is shown instead of the run date. Both use the
            // report style's date format.
            if (data != null)
                sheet["A2"] = new Cell(data.runDate.ToString(reportStyle.DateFormat));
            else
                sheet["A2"] = new Cell(DateTime.Today.ToString(reportStyle.DateFormat));

            // Row 3 is left blank. Row 4 holds the column headers, which is why data rows start at
            // row 5.
            sheet["A4"] = new Cell(IL8NHelper._getstring(category, "S2", "Requirement ID")) { Format = _formatHeader };
            sheet["B4"] = new Cell(IL8NHelper._getstring(category, "S3", "Requirement Name")) { Format = _formatHeader };
            sheet["C4"] = new Cell(IL8NHelper._getstring(category, "S4", "Requirement Description")) { Format = _formatHeader };
            sheet["D4"] = new Cell(IL8NHelper._getstring(category, "S5", "In Compliance")) { Format = _formatHeader };
            sheet["E4"] = new Cell(IL8NHelper._getstring(category, "S6", "References")) { Format = _formatHeader };
            sheet["F4"] = new Cell(IL8NHelper._getstring(category, "S7", "Issues")) { Format = _formatHeader };
            sheet["G4"] = new Cell(IL8NHelper._getstring(category, "S18", "Assessed By")) { Format = _formatHeader };
            sheet["H4"] = new Cell(IL8NHelper._getstring(category, "S19", "Related Controls")) { Format = _formatHeader };
        }

        private void PopulateTableRequirements(Worksheet sheet, CM2AssessorChecklistVariables reportVariables)
        {
            int row = 5;

            // The sorted list replaces reportVariables.requirementsItems, so the new order is kept
            // after this method. The sort key is the string CMGRCUtil.PadNumbers builds from each
            // requirement ID.
            reportVariables.requirementsItems = reportVariables.requirementsItems.OrderBy(r => CMGRCUtil.PadNumbers(r.RequirementObj.RequirementId)).ToList();

            // True when any of the three POAM issue lists exists. Each row starts from this value
            // and clears it once its status is settled without the POAM, which decides whether
            // column E cites the POAM.
            bool hasPoamIssues = reportVariables.poam.ControlIssues != null || reportVariables.poam.TechnicalIssues != null || reportVariables.poam.StandardsIssues != null ? true : false;

            foreach (AssessmentRequirementsItem r in reportVariables.requirementsItems)
            {
                bool poamIssues = hasPoamIssues;

                sheet["A" + row.ToString()] = new Cell(r.RequirementObj.RequirementId) { Format = _formatLeft };
                sheet["B" + row.ToString()] = new Cell(r.RequirementObj.ShortDesc.LocalizedText[reportVariables.iso]) { Format = _formatLeft };

                string requirementDesc = CMGRCUtil.RemoveUnsupportedCharacters(r.RequirementObj.LongDesc.LocalizedText[reportVariables.iso]);
                sheet["C" + row.ToString()] = new Cell(requirementDesc.TrimEnd('\n')) { Format = _formatLeft };

                // Column D is chosen from the requirement's response. "Addressed" shows Yes,
                // "Addressed by Controls" is judged from the linked controls, "Not Addressed" is
                // judged from the POAM standards issues, and any other response shows N/A.
                if (r.Response.Equals("Addressed"))
                {
                    sheet["D" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S8", "Yes")) { Format = _formatYes };
                    sheet["F" + row.ToString()] = new Cell(" ") { Format = _formatLeft };
                    poamIssues = false;
                }
                else if (r.Response.Equals("Addressed by Controls"))
                {
                    // If the assessment has no control items at all, the row shows No without
                    // looking at the linked controls.
                    if (reportVariables.controlItems.Count > 0)
                    {
                        int controlsInCompliance = 0;
                        int controlsNotInCompliance = 0;
                        bool controlsPlanned = false;

                        // Only a response of exactly "Yes, Fully" counts as compliant. For
                        // example, linked controls answered "Yes, Fully", "No" and "Yes,
                        // Partially" give one in compliance and two not. A requirement with no
                        // linked controls counts zero failures and falls through to Yes.
                        foreach (var c in r.Controls)
                        {
                            if (c.Response == "Yes, Fully")
                                controlsInCompliance++;
                            else
                                controlsNotInCompliance++;
                        }
                        
                        if (controlsNotInCompliance > 0)
                        {
                            if (reportVariables.poam.ControlIssues != null)
                            {
                                // Every linked control is checked here, including those already
                                // fully implemented. The first one with a scheduled completion
                                // date or a "Planned" status marks the whole requirement as
                                // Planned.
                                foreach (var c in r.Controls)
                                {
                                    ControlIssue issue = reportVariables.poam.ControlIssues.Where(x => x.Id == c.Control).FirstOrDefault();
                                    // A control with no POAM entry is replaced by a new
                                    // ControlIssue, so it is judged by that object's default
                                    // values and the lookup never dereferences null.
                                    if (issue == null) issue = new ControlIssue();

                                    if (issue.ScheduledCompletionDate != null || issue.ImplementationStatus == "Planned")
                                    {
                                        controlsPlanned = true;
                                        break;
                                    }
                                }
                            }
                            

                            if (controlsPlanned)
                            {
                                sheet["D" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S10", "Planned")) { Format = _formatPlanned };
                            }
                            else
                            {
                                sheet["D" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S9", "No")) { Format = _formatNo };
                            }

                            // The Planned and No outcomes share the same issue text. Only column D
                            // tells them apart.
                            sheet["F" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S13", "Supporting controls not fully implemented.")) { Format = _formatLeft };
                        }
                        else
                        {
                            sheet["D" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S8", "Yes")) { Format = _formatYes };
                            sheet["F" + row.ToString()] = new Cell(" ") { Format = _formatLeft };
                            poamIssues = false;
                        }
                    }
                    else
                    {
                        sheet["D" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S9", "No")) { Format = _formatNo };
                        sheet["F" + row.ToString()] = new Cell(" ") { Format = _formatLeft };
                    }
                }
                else if (r.Response.Equals("Not Addressed"))
                {
                    if (reportVariables.poam.StandardsIssues != null)
                    {
                        // The POAM standards issue is matched on the requirement's Id. A missing
                        // entry becomes a new StandardsIssue and is judged by its default values.
                        var s = reportVariables.poam.StandardsIssues.Where(x => x.Id == r.Requirement).FirstOrDefault();
                        if (s == null) s = new StandardsIssue();

                        // The order of these tests decides ties. For example, an issue with a
                        // scheduled completion date and status "Not Applicable" shows Planned,
                        // because the date test comes before the N/A test.
                        if (s.ImplementationStatus == "Complete" || s.ImplementationStatus == "Implemented")
                        {
                            sheet["D" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S8", "Yes")) { Format = _formatYes };
                            sheet["F" + row.ToString()] = new Cell(" ") { Format = _formatLeft };
                            poamIssues = false;
                        }
                        else if (s.ScheduledCompletionDate != null || s.ImplementationStatus == "Planned")
                        {
                            sheet["D" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S10", "Planned")) { Format = _formatPlanned };
                            sheet["F" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S12", "Requirement not addressed.")) { Format = _formatLeft };
                        }
                        else if (s.ImplementationStatus == "Not Applicable")
                        {
                            sheet["D" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S11", "N/A")) { Format = _formatNA };
                            sheet["F" + row.ToString()] = new Cell(" ") { Format = _formatLeft };
                            poamIssues = false;
                        } 
                        else if (s.ImplementationStatus == "Partially Implemented")
                        {
                            // Partially implemented requirements take the with-issues format.
                            // poamIssues stays true, so column E still cites the POAM.
                            sheet["D" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S29", "Partially")) { Format = _formatWithIssues };
                            sheet["F" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S30", "Requirement partially addressed.")) { Format = _formatLeft };
                        }
                        else
                        {
                            sheet["D" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S9", "No")) { Format = _formatNo };
                            sheet["F" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S12", "Requirement not addressed.")) { Format = _formatLeft };
                        }
                    }
                    else
                    {
                        // With no POAM standards list, the row shows No and column E cites only
                        // the assessment.
                        sheet["D" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S9", "No")) { Format = _formatNo };
                        sheet["F" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S12", "Requirement not addressed.")) { Format = _formatLeft };
                        poamIssues = false;
                    }
                }
                else
                {
                    sheet["D" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S11", "N/A")) { Format = _formatNA };
                    sheet["F" + row.ToString()] = new Cell(" ") { Format = _formatLeft };
                    poamIssues = false;
                }

                // Column E lists the standard's assessment, and adds its plan of action and
                // milestones only when the row's status still depends on the POAM.
                if(poamIssues)
                {
                    sheet["E" + row.ToString()] = new Cell(reportVariables.standardName + IL8NHelper._getstring(category, "S15", " Assessment, ") + reportVariables.standardName + IL8NHelper._getstring(category, "S17", " Plan of Action and Milestones")) { Format = _formatLeft };
                }
                else
                {
                    sheet["E" + row.ToString()] = new Cell(reportVariables.standardName + IL8NHelper._getstring(category, "S16", " Assessment")) { Format = _formatLeft };
                }

                string assignedTo = "";
                if (r.AssignedTo != null)
                {
                    // Sort reorders the item's own AssignedTo list in place before joining, so the
                    // names stay sorted on the source object.
                    r.AssignedTo.Sort();
                    assignedTo = string.Join(", ", r.AssignedTo);
                }
                sheet["G" + row.ToString()] = new Cell(assignedTo) { Format = _formatLeft };

                // Column H is rich text. Each linked control ID is a separate run ending in CRLF,
                // so the IDs appear one per line in the cell.
                RichTextInline relatedControls = new RichTextInline();

                foreach (AssessmentControlItem c in r.Controls)
                {
                    Run related = new Run();
                    related.Text = new Text(c.ControlObj.ControlId + "\r\n");

                    // The run colors reuse the RGB values of the _formatNo and _formatYes text
                    // colors. Only "Yes, Fully" controls get the second one.
                    if (c.Response != "Yes, Fully")
                    {
                        related.Color = new DataBarColor(Color.FromArgb(156, 0, 6));
                    }
                    else
                    {
                        related.Color = new DataBarColor(Color.FromArgb(0, 97, 0));
                    }

                    relatedControls.Runs.Add(related);
                }

                sheet["H" + row.ToString()] = new Cell() { RichTextInline = relatedControls, Format = _formatLeft };

                row++;
            }
        }

        private void SetHeadersControlsChecklist(Worksheet sheet, AssessmentData data, IReportStyle reportStyle, CM2AssessorChecklistVariables reportVariables)
        {
            Font font = new Font();
            font.Size = 20;
            font.Name = "Arial";
            font.Bold = true;

            sheet["A1"] = new Cell(reportVariables.standardName + " - " + IL8NHelper._getstring(category, "S14", "Assessor Checklist"));
            sheet["A1"].Format = new CellFormat();
            sheet["A1"].Format.Font = font;

            if (data != null)
                sheet["A2"] = new Cell(data.runDate.ToString(reportStyle.DateFormat));
            else
                sheet["A2"] = new Cell(DateTime.Today.ToString(reportStyle.DateFormat));

            sheet["A4"] = new Cell(IL8NHelper._getstring(category, "S21", "Control ID")) { Format = _formatHeader };
            sheet["B4"] = new Cell(IL8NHelper._getstring(category, "S22", "Control Name")) { Format = _formatHeader };
            sheet["C4"] = new Cell(IL8NHelper._getstring(category, "S23", "Control Description")) { Format = _formatHeader };
            sheet["D4"] = new Cell(IL8NHelper._getstring(category, "S24", "Implementation Status")) { Format = _formatHeader };
            sheet["E4"] = new Cell(IL8NHelper._getstring(category, "S6", "References")) { Format = _formatHeader };
            sheet["F4"] = new Cell(IL8NHelper._getstring(category, "S7", "Issues")) { Format = _formatHeader };
            sheet["G4"] = new Cell(IL8NHelper._getstring(category, "S18", "Assessed By")) { Format = _formatHeader };
            // The last header is the standard's name, because column H of this sheet lists the
            // requirement IDs of that standard.
            sheet["H4"] = new Cell(reportVariables.standardName) { Format = _formatHeader };
        }

        private void PopulateTableControls(Worksheet sheet, CM2AssessorChecklistVariables reportVariables)
        {
            int row = 5;
            // The sorted list replaces reportVariables.controlItems, ordered by the string
            // CMGRCUtil.PadNumbers builds from each control ID.
            reportVariables.controlItems = reportVariables.controlItems.OrderBy(c => CMGRCUtil.PadNumbers(c.ControlObj.ControlId)).ToList();

            // Unlike the requirements sheet, this flag depends only on the POAM control issues
            // list and is the same for every row.
            bool poamIssues = reportVariables.poam.ControlIssues != null ? true : false;

            // Find all the requirements for the standard
            List<long> standardReqIds = reportVariables.selectedStandard.Requirements.Select(x => x.Id).ToList();

            foreach (AssessmentControlItem c in reportVariables.controlItems)
            {
                // Get list of all unique requirements displayed in the Assessor Checklist for this control
                List<Requirement> requirements = c.ControlObj.Requirements.OrderBy(req => CMGRCUtil.PadNumbers(req.RequirementId)).ToList();
                // Only the control's requirements whose Id belongs to the selected standard are
                // kept, sorted and joined one per line. For example, requirements with Ids 5 and 9
                // against a standard holding only Id 5 leave just the ID text of Id 5.
                string requirementIds = string.Join("\r\n", requirements.Where(x => standardReqIds.Contains(x.Id)).Select(x => x.RequirementId).Distinct());

                // Don't add control to Assessor Checklist if it doesn't have any requirements for this standard
                if (string.IsNullOrEmpty(requirementIds))
                    continue;

                // Skipped controls do not advance row, so the sheet has no gaps.
                sheet["A" + row.ToString()] = new Cell(c.ControlObj.ControlId) { Format = _formatLeft };
                sheet["B" + row.ToString()] = new Cell(c.ControlObj.ShortDesc.LocalizedText[reportVariables.iso]) { Format = _formatLeft };

                string controlDesc = CMGRCUtil.RemoveUnsupportedCharacters(c.ControlObj.LongDesc.LocalizedText[reportVariables.iso]);
                sheet["C" + row.ToString()] = new Cell(controlDesc.TrimEnd('\n')) { Format = _formatLeft };

                // The status text drives three things: the translated text in D (using the
                // "CM2StandardsAssessment" strings), the D format, and the E and F text below.
                string implStatus = CMGRCUtil.GetImplementationStatus(c, reportVariables.poam);

                sheet["D" + row.ToString()] = new Cell(CMGRCUtil.TranslateControlResponse("CM2StandardsAssessment", implStatus)) { Format = GetCellFormatImplementationStatus(implStatus) };

                // A status containing "issues" in any letter case cites the technical risk
                // treatment plan and points F at the technical issues. For example, "Yes, With
                // Issues" gets all three references and the with-issues format.
                if (implStatus.ToLower().Contains("issues"))
                {
                    sheet["E" + row.ToString()] = new Cell(reportVariables.standardName + IL8NHelper._getstring(category, "S15", " Assessment, ") + reportVariables.standardName + IL8NHelper._getstring(category, "S17", " Plan of Action and Milestones") + IL8NHelper._getstring(category, "S26", ", Technical Risk Treatment Plan")) { Format = _formatLeft };
                    sheet["F" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S27", "See technical issues for the Control in the ") + reportVariables.standardName + IL8NHelper._getstring(category, "S28", " Assessment report.")) { Format = _formatLeft };
                }
                else if (poamIssues)
                {
                    sheet["E" + row.ToString()] = new Cell(reportVariables.standardName + IL8NHelper._getstring(category, "S15", " Assessment, ") + reportVariables.standardName + IL8NHelper._getstring(category, "S17", " Plan of Action and Milestones")) { Format = _formatLeft };
                }
                else
                {
                    sheet["E" + row.ToString()] = new Cell(reportVariables.standardName + IL8NHelper._getstring(category, "S16", " Assessment")) { Format = _formatLeft };
                }

                // F was already written for statuses containing "issues", so the last branch skips
                // them. "Yes, Partially" contains no "issues" and gets its own text.
                if (implStatus == "Yes, Fully")
                {
                    sheet["F" + row.ToString()] = new Cell(" ") { Format = _formatLeft };
                }
                else if (implStatus == "Yes, Partially")
                {
					sheet["F" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S31", "Control partially implemented.")) { Format = _formatLeft };
				}
                else if (!implStatus.ToLower().Contains("issues"))
                {
                    sheet["F" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S25", "Control not implemented.")) { Format = _formatLeft };
                }

                string assignedTo = "";
                // As on the requirements sheet, this sorts the control item's own list in place.
                if (c.AssignedTo != null)
                {
                    c.AssignedTo.Sort();
                    assignedTo = string.Join(", ", c.AssignedTo);
                }
                sheet["G" + row.ToString()] = new Cell(assignedTo) { Format = _formatLeft };

                sheet["H" + row.ToString()] = new Cell(requirementIds) { Format = _formatLeft };

                row++;
            }
        }

        /// <summary>
        /// Rebuilds every shared format on each call, replacing the objects assigned by any earlier
        /// call.
        /// </summary>
        public static void Init()
        {
            _formatLeft = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");
            _formatHeader = BuildCellFormat(Color.White, Color.Black, true, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            _formatWingdings = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");

            _formatYes = BuildCellFormat(Color.FromArgb(0, 97, 0), Color.FromArgb(198, 239, 206), true, VerticalAlignment.Center, HorizontalAlignment.Center, "Calibri");
            _formatNo = BuildCellFormat(Color.FromArgb(156, 0, 6), Color.FromArgb(255, 199, 206), true, VerticalAlignment.Center, HorizontalAlignment.Center, "Calibri");
            _formatPlanned = BuildCellFormat(Color.FromArgb(204, 153, 0), Color.FromArgb(255, 255, 153), true, VerticalAlignment.Center, HorizontalAlignment.Center, "Calibri");
            _formatNA = BuildCellFormat(Color.Black, Color.LightGray, true, VerticalAlignment.Center, HorizontalAlignment.Center, "Calibri");
            _formatWithIssues = BuildCellFormat(Color.FromArgb(166, 72, 0), Color.FromArgb(255, 183, 101), true, VerticalAlignment.Top, HorizontalAlignment.Center, "Calibri");
        }
        /// <summary>
        /// Convenience overload that builds a non-italic format.
        /// </summary>
        public static CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName)
        {
            return BuildCellFormat(foregroundColor, backgroundColor, bold, verticalAlignment, horizontalAlignment, fontName, false);
        }
        /// <summary>
        /// The backgroundColor argument becomes the solid fill's pattern foreground color, which is
        /// the cell fill. foregroundColor becomes the font color.
        /// </summary>
        public static CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName, bool italic)
        {
            PatternFill patternFill = new PatternFill();
            patternFill.Type = PatternType.Solid;
            patternFill.ForegroundColor = new ForegroundColor();
            patternFill.ForegroundColor.Color = backgroundColor;

            Fill fill = new Fill();
            fill.Pattern = patternFill;

            Font font = new Font();
            font.Color = new DataBarColor();
            font.Color.Color = foregroundColor;
            font.Bold = bold;
            font.Name = fontName;
            font.Italic = italic;  

            CellFormat cellFormat = new CellFormat();
            cellFormat.Fill = fill;
            cellFormat.Font = font;

            // Style is set twice and ends as Thin. This one Border object is assigned to the top,
            // left and bottom edges; the right edge has its own object with the same settings.
            Border topBorder = new Border();
            topBorder.Color = new BorderColor(Color.Black);
            topBorder.Style = BorderStyle.None;
            topBorder.Style = BorderStyle.Thin;

            Border rightBorder = new Border();
            rightBorder.Color = new BorderColor(Color.Black);
            rightBorder.Style = BorderStyle.None;
            rightBorder.Style = BorderStyle.Thin;

            cellFormat.Border = new CellBorder();
            cellFormat.Border.Bottom = topBorder;
            cellFormat.Border.Left = topBorder;
            cellFormat.Border.Right = rightBorder;
            cellFormat.Border.Top = topBorder;
            cellFormat.ApplyBorder = true;

            cellFormat.Alignment = new CellAlignment();
            cellFormat.Alignment.HorizontalAlignment = horizontalAlignment;
            cellFormat.Alignment.VerticalAlignment = verticalAlignment;
            // Wrapping is on in every format built here, so long descriptions and the
            // CRLF-separated lists in column H show as multiple lines.
            cellFormat.Alignment.WrapText = true;

            return cellFormat;
        }
        public static Worksheet CreateWorksheet(string title)
        {
            // The maximum length of a worksheet name is 31 characters.
            string newTitle = title;
            // Titles are cut to the 31-character sheet-name limit before they are looked up in
            // workSheetNames.
            newTitle = OfficeApiXlsUtil.TruncateTo31Chars(newTitle);

            // Prevent duplicate sheet names - Worksheet.Add replaces sheets with the same name.
            if (workSheetNames.ContainsKey(newTitle))
            {
                // The counter for a repeated title goes up on each repeat. Only titles still
                // longer than 30 characters are renamed: the second request for a 31-character
                // title becomes its first 30 characters plus "1".
                workSheetNames[newTitle]++;
                if (newTitle.Length > 30) // eg 30 chars + 2 = 32. AddWorksheet automatically truncates the name when greater than 31 chars, causing duplicates to overwrite.
                {
                    newTitle = newTitle.Substring(0, 30) + workSheetNames[newTitle];
                }
            }
            else
            {
                // The first request for a title records a counter of 0 and keeps the name
                // unchanged.
                workSheetNames.Add(newTitle, 0);
            }

            Worksheet sheet = new Worksheet(newTitle);

            return sheet;
        }
        /// <summary>
        /// Walks the two arrays in step, pairing column[i] with width[i].
        /// </summary>
        public static void SetColumnWidths(ref Worksheet sheet, int[] column, int[] width)
        {
            for (int i = 0; i < column.Length; i++)
                SetColumnWidth(ref sheet, column[i], width[i]);
        }
        /// <summary>
        /// FirstColumn and LastColumn are equal, so each Column entry sets the width of exactly one
        /// column.
        /// </summary>
        public static void SetColumnWidth(ref Worksheet sheet, int column, int width)
        {
            Independentsoft.Office.Spreadsheet.Column col = new Independentsoft.Office.Spreadsheet.Column();

            col.FirstColumn = column;
            col.LastColumn = column;
            col.Width = width;

            sheet.Columns.Add(col);
        }
        /// <summary>
        /// Matching is exact and case-sensitive. Any status not listed, including null, falls to
        /// the N/A format. The three partial or issue statuses share the with-issues format.
        /// </summary>
        private static CellFormat GetCellFormatImplementationStatus(string implementationStatus)
        {
            switch (implementationStatus)
            {
                case "Yes, Fully":
                    return _formatYes;
                case "Yes, Partially":
                case "Yes, With Issues":
                case "Yes, with Technical Issues":
                    return _formatWithIssues;
                case "Planned":
                    return _formatPlanned;
                case "No":
                    return _formatNo;
                default:
                    return _formatNA;
            }
        }
    }
}
