/*
 * Turns compliance manager assessment data into values a report can use. JSON strings for
 * standards, controls, requirement and control assessments, and the POAM are deserialized, and
 * each failure is logged and replaced by an empty result. PopulateStandardAssessment then links
 * the assessment items to their standard and control objects. Response strings are mapped to
 * localized labels and color names, and requirement or control lists are sorted by IDs whose
 * embedded numbers are zero-padded. POAM entries marked Complete adjust report content: matching
 * issue details get a mitigation reason, matching vulnerability runs are grayed and struck
 * through, and GetImplementationStatus lets a control's POAM entry override its recorded response.
 * Other helpers build a summary Word table, strip unsupported characters and size table columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.ComplianceMonitor.Util;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using static NetworkAssessment.Util.IssueDetail;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    /// <summary>
    /// Holds no fields; every member is static and works only on its arguments, apart from logging.
    /// </summary>
    public class CMGRCUtil
    {

        /// <summary>
        /// Maps a control response to a localized label looked up by category and key, with the
        /// English text passed as the third argument. 'Yes, With Issues' and 'Yes, with Technical
        /// Issues' share one label, and the empty string becomes N/A. Any other value, including
        /// null, reaches the default branch and is returned unchanged.
        /// </summary>
        public static string TranslateControlResponse(string category, string response)
        {
            switch (response)
            {
                case "Yes, Fully":
                    return IL8NHelper._getstring(category, "S19", "Fully Implemented");
                case "Yes, With Issues":
                case "Yes, with Technical Issues":
                    return IL8NHelper._getstring(category, "S20", "Implemented with Issues");
                case "Yes, Partially":
                    return IL8NHelper._getstring(category, "S21", "Partially Implemented");
                case "No":
                    return IL8NHelper._getstring(category, "S22", "Not Implemented");
                case "Planned":
                    return IL8NHelper._getstring(category, "S33", "Planned");
                case "":
                    return IL8NHelper._getstring(category, "S26", "N/A");
                default: return response;
            }
        }

        /// <summary>
        /// Returns a color name for the response text. Matching is exact and case-sensitive, so any
        /// response not listed, including an empty or null one, is Black. Both 'Yes, With Issues'
        /// and 'No' are Red.
        /// </summary>
        public static string GetControlResponseColor(string response)
        {
            switch (response)
            {
                case "Yes, Fully":
                    return "Green";
                case "Yes, With Issues":
                    return "Red";
                case "Yes, Partially":
                    return "Orange";
                case "No":
                    return "Red";
                default: return "Black";
            }
        }


        #region Methods to Populate Local Data from CM Data received
        /// <summary>
        /// Accepts both short responses ('Yes', 'Partial', 'Fully') and long labels ('Addressed',
        /// 'Not Addressed'). 'Yes' and 'Addressed' share key S32, 'No' and 'Not Addressed' share
        /// S25, and 'N/A' and the empty string both yield N/A. Unlisted values pass through
        /// unchanged.
        /// </summary>
        public static string TranslateRequirementResponse(string category, string response)
        {
            switch (response)
            {
                case "Yes":
                    return IL8NHelper._getstring(category, "S32", "Addressed");
                case "No":
                    return IL8NHelper._getstring(category, "S25", "Not Addressed");
                case "Planned":
                    return IL8NHelper._getstring(category, "S33", "Planned");
                case "Fully":
                    return IL8NHelper._getstring(category, "S23", "Fully Addressed");
                case "Partial":
                    return IL8NHelper._getstring(category, "S24", "Partially Addressed");
                case "N/A":
                    return IL8NHelper._getstring(category, "S26", "N/A");
                case "":
                    return IL8NHelper._getstring(category, "S26", "N/A");
                case "Addressed":
                    return IL8NHelper._getstring(category, "S32", "Addressed");
                case "Addressed by Controls":
                    return IL8NHelper._getstring(category, "S34", "Addressed by Controls");
                case "Not Addressed":
                    return IL8NHelper._getstring(category, "S25", "Not Addressed");
                default: return response;
            }
        }

        /// <summary>
        /// Only the short forms 'Yes', 'No' and 'Partial' get a color; long labels such as
        /// 'Addressed' fall to Black, as 'N/A' does.
        /// </summary>
        public static string GetRequirementResponseColor(string response)
        {
            switch (response)
            {
                case "Yes":
                    return "Green";
                case "No":
                    return "Red";
                case "Partial":
                    return "Orange";
                case "N/A":
                    return "Black";
                default: return "Black";
            }
        }

        /// <summary>
        /// Links raw assessment items to their definitions and fills gaps. Both ref lists are
        /// replaced by new lists, but their items are the same objects, changed in place by setting
        /// ControlObj and RequirementObj. On return, requirementAssessment holds entries only for
        /// requirements of this standard, with at least one for each, sorted by requirement ID.
        /// </summary>
        public static void PopulateStandardAssessment(Standard standard, List<Control> selectedControls, ref List<AssessmentRequirementsItem> requirementAssessment, ref List<AssessmentControlItem> controlsAssessment)
        {
            // Keeps only control assessments whose Control ID belongs to a selected control, and
            // attaches that control. If several selected controls share an ID, the first one wins.
            // Unmatched assessments are dropped.
            var assesedControls = controlsAssessment
                .Select(ctrl =>
                {
                    var cntrl = selectedControls.Where(c => c.Id == ctrl.Control).FirstOrDefault();

                    if (cntrl != null)
                    {
                        ctrl.ControlObj = cntrl;
                        return ctrl;
                    }
                    else
                        return null;
                }).Where(c => c != null).ToList();

            // Placeholder control items created below are attached only to requirements and are
            // never added to this list.
            controlsAssessment = assesedControls;

            // Drops requirement assessments whose ID is not in the standard and attaches the
            // matching requirement. Controls is rebuilt from every selected control that lists
            // this requirement, whatever Controls value the item arrived with.
            requirementAssessment = requirementAssessment
                    .Select(req =>
                    {
                    var reqd = standard.Requirements.Where(r => r.Id == req.Requirement).FirstOrDefault(); 

                    if (reqd != null)
                        {
                            req.RequirementObj = reqd;

                            req.Controls = selectedControls.Where(c=>c.Requirements.Where(r=>r.Id == req.Requirement).Any()).Select(c =>
                                {
                                    // Reuses the first assessed item for the control so the
                                    // requirement shows its recorded response. Without one, a
                                    // blank placeholder with an empty Response is made so the
                                    // control still appears.
                                    var ctrl = assesedControls.Where(cntrl => cntrl.Control == c.Id).FirstOrDefault();
                                    if (ctrl == null)
                                    {
                                        ctrl = new AssessmentControlItem
                                        {
                                            Attachments = new List<Attachment>(),
                                            Comment = "",
                                            Control = c.Id,
                                            ControlObj = c,
                                            Response = "",
                                            AssignedTo = new List<string>(),
                                            AssignedBy = "",
                                            Evidence = new List<Evidence>()
                                        };
                                    }

                                    return ctrl;
                                }).ToList();

                            return req;
                        }
                        else
                            return null;
                    }).Where(c => c != null).ToList();

            // IDs already covered after filtering; each standard requirement outside this list
            // receives a new entry below.
            var existingRequirements = new List<long>();
            existingRequirements = requirementAssessment.Select(x => x.Requirement).ToList();

            foreach (var req in standard.Requirements)
            {
                if (!existingRequirements.Contains(req.Id))
                {
                    // Unassessed requirements get Response 'N/A' and a control list built the same
                    // way as for the matched ones.
                    requirementAssessment.Add(new AssessmentRequirementsItem
                    {
                        Response = "N/A",
                        Comment = "",
                        Attachments = new List<Attachment>(),
                        Requirement = req.Id,
                        RequirementObj = req,
                        Controls = selectedControls.Where(c => c.Requirements.Where(r => r.Id == req.Id).Any()).Select(c =>
                        {
                            var ctrl = assesedControls.Where(cntrl => cntrl.Control == c.Id).FirstOrDefault();
                            if (ctrl == null)
                            {
                                ctrl = new AssessmentControlItem
                                {
                                    Attachments = new List<Attachment>(),
                                    Comment = "",
                                    Control = c.Id,
                                    ControlObj = c,
                                    Response = "",
                                    AssignedTo = new List<string>(),
                                    AssignedBy = "",
                                    Evidence = new List<Evidence>()
                                };
                            }

                            return ctrl;
                        }).ToList()
                    });
                }
            }
            // Sorts by the numeric requirement ID, so the added N/A entries fall among the
            // existing ones. OrderBy keeps input order for equal IDs.
            requirementAssessment = requirementAssessment.OrderBy(x => x.Requirement).ToList();
        }
        #endregion
        #region Methods to deserialize Data Received

        /// <summary>
        /// On any exception, including malformed JSON, the error is logged and an empty list is
        /// returned so the report can continue; the deserializers below follow the same pattern. A
        /// JSON literal null raises no exception and comes back as null.
        /// </summary>
        public static List<AssessmentRequirementsItem> DeserializeAssessmentRequirements(string serializedRequirements)
        {
            try
            {
                var assessmentRequirements = Newtonsoft.Json.JsonConvert.DeserializeObject<List<AssessmentRequirementsItem>>(serializedRequirements);
                return assessmentRequirements;
            }
            catch (Exception e)
            {
                ReportLogger.Log("Error deserializing assessment requirements json: " + e);
                return new List<AssessmentRequirementsItem>();
            }
        }

        public static List<Standard> DeserializeStandards(string selectedstandardsjson)
        {
            try
            {
                var standards = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Standard>>(selectedstandardsjson);
                return standards;
            }
            catch (Exception e)
            {
                ReportLogger.Log("Error deserializing Standards json: " + e);
                return new List<Standard>();
            }

        }

        public static List<AssessmentControlItem> DeserializeAssessmentControls(string serializedControls)
        {
            try
            {
                var AssessmentControls = Newtonsoft.Json.JsonConvert.DeserializeObject<List<AssessmentControlItem>>(serializedControls);
                return AssessmentControls;
            }
            catch (Exception e)
            {
                ReportLogger.Log("Error deserializing assessment controls json: " + e);
                return new List<AssessmentControlItem>();
            }
        }

        public static List<Control> DeserializeSelectedControls(string serializedControls)
        {
            try
            {
                var AssessmentControls = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Control>>(serializedControls);
                return AssessmentControls;
            }
            catch (Exception e)
            {
                ReportLogger.Log("Error deserializing controls json: " + e);
                return new List<Control>();
            }
        }


        /// <summary>
        /// Falls back to a new POAM instance rather than null, so callers can dereference the
        /// result after a failed parse.
        /// </summary>
        public static POAM DeserializePOAM(string serializedPOAM)
        {
            try
            {
                var poam = Newtonsoft.Json.JsonConvert.DeserializeObject<POAM>(serializedPOAM);
                return poam;
            }
            catch (Exception e)
            {
                ReportLogger.Log("Error deserializing poam json: " + e);
                return new POAM();
            }
        }

        /// <summary>
        /// Unlike the other deserializers, returns null on failure, so callers must check the
        /// result.
        /// </summary>
        public static CMoDeviceComplianceData DeserializeCMoDeviceData(string serializedCMoDeviceData)
        {
            try
            {
                var cmoDeviceComplianceData = Newtonsoft.Json.JsonConvert.DeserializeObject<CMoDeviceComplianceData>(serializedCMoDeviceData);
                return cmoDeviceComplianceData;
            }
            catch (Exception e)
            {
                ReportLogger.Log("Error deserializing CMoDeviceComplianceData json: " + e);
                return null;
            }
        }

        public static List<ControlTechnicalIssueMapping> DeserializeControlTechIssue(string serializedControlTechIssue)
        {
            try
            {
                var controlIssueMapping = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ControlTechnicalIssueMapping>>(serializedControlTechIssue);
                return controlIssueMapping;
            }
            catch (Exception e)
            {
                ReportLogger.Log("Error deserializing issueMapping json: " + e);
                return new List<ControlTechnicalIssueMapping>();
            }
        }
        #endregion
        #region Create Table Docx Template With Summary

        /// <summary>
        /// Builds a two-column summary in which each (response, count) pair becomes one row with
        /// the translated response and the count. For example, ('Partial', 4) gives a row with the
        /// Partially Addressed label and '4'. Both columns get width 50; the first is left-aligned
        /// and the second centered. Rows keep the order of requirementResponses.
        /// </summary>
        public static Table GetRequirementsSummaryTable(WordDocument doc, string category, List<KeyValuePair<string, int>> requirementResponses)
        {
            Table requirementTable = OfficeWordAPIUtil.ReportModernizationEnabled ?
                                ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType) :
                                OfficeWordAPIUtil.BasicTable();

            var tablefields = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S27", "Assessment"), 50),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S28", "# Requirements"),50) };
            var tablevalues = requirementResponses
                .Select(r =>
            {
                var row = new List<string> { TranslateRequirementResponse(category, r.Key) };
                row.Add((r.Value).ToString() ?? "");

                return row;
            }).ToList();

            var valignlist = new List<HorizontalAlignmentType>() { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center };
            // ReportModernizationEnabled picks the modern or standard builder here too, so the
            // returned table follows one style.
            requirementTable = OfficeWordAPIUtil.ReportModernizationEnabled ?
                                    MicrosoftCloudReportHelperNA.GetFastTableReportModernization(tablefields, tablevalues, true, false, false, true, null, null, null, valignlist) :
                                    MicrosoftCloudReportHelperNA.GetFastTable(tablefields, tablevalues, true, false, false, true, null, null, null, valignlist);


            return requirementTable;
        }
        #endregion
        /// <summary>
        /// Prepares text for the Word output. The right single quotation mark becomes an
        /// apostrophe. Each run of characters outside U+0020 to U+00FF, other than the bullet
        /// U+2022, then becomes one space; for example, 'a–b' with an en dash becomes 'a b'. The
        /// double-space replace runs once, so four spaces become two. s must not be null.
        /// </summary>
        public static string RemoveUnsupportedCharacters(string s)
        {
            string sripped = Regex.Replace(s.Replace("’", "'"), "[^\\u0020-\\u00FF|\\u2022]+", " ").Replace("  ", " ").Replace("\t", " ");
            return sripped;
        }
        #region Order Controls and Requirements based on their ID
        /// <summary>
        /// Sorts by RequirementId with digit runs zero-padded so numbers compare by value: 'AC-2'
        /// sorts before 'AC-10'. Returns a new list and leaves the argument's order untouched.
        /// </summary>
        public static List<Requirement> OrderRequirements(List<Requirement> requirements)
        {
            requirements = requirements.OrderBy(x => PadNumbers(x.RequirementId)).ToList();
            return requirements;
        }

        public static List<Control> OrderControls(List<Control> controls)
        {
            controls = controls.OrderBy(x => PadNumbers(x.ControlId)).ToList();
            return controls;
        }
        #endregion
        /// <summary>
        /// Left-pads every digit run to ten digits, so 'AC-2(1)' becomes
        /// 'AC-0000000002(0000000001)'. Runs that already have ten or more digits are left as they
        /// are.
        /// </summary>
        public static string PadNumbers(string input)
        {
            return Regex.Replace(input, "[0-9]+", match => match.Value.PadLeft(10, '0'));
        }
        #region Set issues mitigated with POAM
        /// <summary>
        /// Marks issues fixed by completed POAM entries. The issue code prefix picks which POAM
        /// list is searched: data security codes use DataSecurityIssues, Microsoft cloud codes use
        /// AzureADIssues, and all others use TechnicalIssues. The four internal and external
        /// vulnerability codes are also checked run by run against VulScanIssues. poam must not be
        /// null.
        /// </summary>
        public static void SetIssuesPoamMitigated(IEnumerable<IssueDetail> issues, POAM poam)
        {
            foreach (IssueDetail issueDetail in issues)
            {
                IEnumerable<TechnicalIssue> poamIssues = poam.TechnicalIssues;

                if (issueDetail.IssueCodeId.StartsWith("DataSecurityIssueType."))
                {
                    poamIssues = poam.DataSecurityIssues;
                }
                else if (issueDetail.IssueCodeId.StartsWith("MicrosoftCloudIssueType."))
                {
                    poamIssues = poam.AzureADIssues;
                }

                SetCommonIssueMitigatedByPoam(issueDetail, poamIssues);

                if (issueDetail.IssueCodeId == "SecurityIssueType.SecurityInternalVulCritical"
                    || issueDetail.IssueCodeId == "SecurityIssueType.SecurityInternalVulMedium"
                    || issueDetail.IssueCodeId == "SecurityIssueType.SecurityExternalVulCritical" || issueDetail.IssueCodeId == "SecurityIssueType.SecurityExternalVulMedium")
                {
                    SetVulscanIssueMitigatedByPoam(issueDetail, poam);
                }
            }
        }

        /// <summary>
        /// Checks only entries whose ImplementationStatus is 'Complete'. A match needs the issue
        /// title to equal the entry name, or the issue text to equal the entry description,
        /// ignoring case and trailing periods. The first match sets MitigationReason and ends the
        /// search; a null list leaves the issue unchanged.
        /// </summary>
        private static void SetCommonIssueMitigatedByPoam(IssueDetail issueDetail, IEnumerable<TechnicalIssue> poamIssues)
        {
            if (poamIssues != null)
            {
                foreach (TechnicalIssue technicalIssue in poamIssues.Where(x => x.ImplementationStatus == "Complete"))
                {
                    if (issueDetail.Title.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueName.TrimEnd('.').ToLower() || issueDetail.Issue.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueDesc.TrimEnd('.').ToLower())
                    {
                        issueDetail.MitigationReason = "Mitigation action completed. See the Plan of Action & Milestones for more details.";
                        break;
                    }

                    // When the entry name contains '6', two more variants of both name and
                    // description are tried, with each '6' replaced by '8' or by 'six'. For
                    // example, entry 'Found 6 items.' also matches title 'found 8 items' or 'Found
                    // six items'.
                    if (technicalIssue.TechnicalIssueName.Contains("6"))
                    {
                        if (issueDetail.Title.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueName.TrimEnd('.').ToLower().Replace("6", "8") || issueDetail.Issue.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueDesc.TrimEnd('.').ToLower().Replace("6", "8"))
                        {
                            issueDetail.MitigationReason = "Mitigation action completed. See the Plan of Action & Milestones for more details.";
                            break;
                        }
                        else if (issueDetail.Title.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueName.TrimEnd('.').ToLower().Replace("6", "six") || issueDetail.Issue.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueDesc.TrimEnd('.').ToLower().Replace("6", "six"))
                        {
                            issueDetail.MitigationReason = "Mitigation action completed. See the Plan of Action & Milestones for more details.";
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works through every completed vulnerability scan entry and every non-null run of the
        /// issue's additional information. A run is grayed and struck through in place when its
        /// string form contains the entry's IP and the entry's issue name, with '&lt;' written as
        /// '&amp;lt;' and followed by ' /'. Matching runs stay in the document.
        /// </summary>
        public static void SetVulscanIssueMitigatedByPoam(IssueDetail issueDetail, POAM poam)
        {
            if (poam.VulScanIssues != null)
            {
                foreach (VulScanIssue vulScanIssue in poam.VulScanIssues.Where(x => x.ImplementationStatus == "Complete"))
                {

                    foreach (Run run in issueDetail.AdditionalInformationRuns)
                    {
                        if (run != null)
                        {
                            var boolIssueName = run.ToString().Contains(vulScanIssue.IssueName.Replace("<", "&lt;") + " /");
                            var boolIP = run.ToString().Contains(vulScanIssue.IP);

                            if (boolIssueName && boolIP)
                            {
                                run.Color = new RunContentColor() { Color = new Independentsoft.Office.Word.Color(System.Drawing.Color.Gray) };
                                run.SingleStrikethrough = Independentsoft.Office.ExtendedBoolean.True;
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Test to determine if the implementation doc says the control is implemented
        /// but the POAM says otherwise. or vice versa
        /// </summary>
        /// <param name="control"></param>
        /// <param name="poam"></param>
        /// <returns></returns>
        public static string GetImplementationStatus(AssessmentControlItem control, POAM poam)
        {
            // If the default assessment is not full then need to check the POAM for exceptions
            if (control.Response != "Yes, Fully")
            {
                //If the control is a weakness, determine if it's still in the Issues POAM
                if (poam.ControlIssues != null)
                {
                    // Takes the first POAM control issue with the same ID; without one, the
                    // recorded response stands.
                    ControlIssue cissue = poam.ControlIssues.Where(x => x.Id == control.Control).FirstOrDefault();
                    if (cissue == null)
                    {
                        return control.Response;
                    }
                    // The order of these checks decides ties. 'Complete' wins first; then any
                    // scheduled completion date yields 'Planned' whatever the status, so status
                    // 'In Progress' with a date gives 'Planned'. 'Partially Implemented' counts
                    // only when no date is set, and other statuses fall through to the recorded
                    // response.
                    if (cissue.ImplementationStatus == "Complete")
                    {
                        return "Yes, Fully";
                    }

                    if (cissue.ImplementationStatus == "Planned" || cissue.ScheduledCompletionDate != null)
                    {
                        return "Planned";
                    }

                    if (cissue.ImplementationStatus == "Partially Implemented")
                    {
                        return "Yes, Partially";
                    }
                }
                else
                    return control.Response;
            }
            return control.Response;
        }
        #endregion
        /// <summary>
        /// Fills all five outputs in one call, each from its own JSON string. Every deserializer
        /// falls back on its own, so one malformed input leaves the others intact.
        /// </summary>
        public static void DeserializeCommonStandardsAssessmentControlsAssessmentRequirementsSelectedControlsPOAMs(ref List<Standard> standards, ref List<AssessmentControlItem> assessmentControls, ref List<AssessmentRequirementsItem> assessmentRequirements, ref List<Control> allcontrols, ref POAM poams, string selectedStandards, string serializedControlsAssessment, string serializedRequirementsAssessment, string selectedControls, string poam)
        {
            standards = DeserializeStandards(selectedStandards);
            assessmentControls = DeserializeAssessmentControls(serializedControlsAssessment);
            assessmentRequirements = DeserializeAssessmentRequirements(serializedRequirementsAssessment);
            allcontrols = DeserializeSelectedControls(selectedControls);
            poams = DeserializePOAM(poam);
        }

        /// <summary>
        /// Estimates a column width as the larger of the header length and the average text length
        /// in column i1, plus 5, truncated to int. Null cells count as 0, and if the first row's
        /// cell is null the average is skipped and 0 is used. Header 4 with cells 'abc' and
        /// 'abcdefghij' averages 6.5, giving 6 + 5 = 11; no rows gives headerLength + 5. Every row
        /// needs at least i1 + 1 entries.
        /// </summary>
        public static int GetWidth(IEnumerable<string[]> evidenceDetails, int i1, int headerLength)
        {
            double calcLength = 0;
            if (evidenceDetails.Any())
            {
                calcLength = evidenceDetails.First().ElementAt(i1) != null ? evidenceDetails.Average(x => x[i1] != null ? x[i1].Length : 0) : 0;
            }

            return (int)Math.Max(headerLength, calcLength) + 5;
        }

        /// <summary>
        /// Matching is exact and case-sensitive: 'Yes, Partially' and 'Yes, with Technical Issues'
        /// get their own text, and any other response gives 'Control not implemented'.
        /// </summary>
        public static string GetWeaknessPOAMText(string response)
        {
            return response == "Yes, Partially" ? "Control partially implemented" : response == "Yes, with Technical Issues" ? "Control implemented with issues" : "Control not implemented";
        }
    }
}
