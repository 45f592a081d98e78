/*
 * Builds Word compliance reports, one per selected standard, from serialized standards, controls,
 * requirements, selected controls and a plan of action (POAM). GenerateAssessmentDocumentBytes
 * first deserializes those inputs. When an issue-to-control mapping is supplied, it gathers
 * technical issues from network, security and cloud data and ties each one to its mapped control
 * ids with a mitigation flag. For each standard it then fills a CM2StandardsAssessmentVariables
 * and calls GenerateAssessmentDocument, which writes the cover, contents, overview, summary,
 * requirements and controls sections in that order and saves the document through the
 * PageChunkManager. GetOverallAssessment reduces a requirement to a status string that drives both
 * the summary pie chart and the per-requirement text.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.Reports.ComplianceMonitor.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Web;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    /// <summary>
    /// Report generator whose only instance state is category. The methods below share no fields;
    /// they pass a CM2StandardsAssessmentVariables object from one to the next.
    /// </summary>
    public class CM2StandardsAssessment
    {
        #region variables
        /// <summary>
        /// Key handed to every IL8NHelper._getstring and CMGRCUtil translation call, and to the
        /// variables constructor, so changing it changes which localized strings are looked up.
        /// </summary>
        public String category = "CM2StandardsAssessment";

        /// <summary>
        /// Entry point. cmoDevicesComplianceSerialized may be null. Every other serialized string
        /// is passed to CMGRCUtil as given. The method returns null; each standard's document
        /// reaches the caller only as a chunk saved into pcm.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, AssessmentData scanData, SecurityAssessment securityData, CloudData cloudData, List<WifiScan> wifiScans, List<OpenVas7Scan> internalScans, List<Survey.Model.Survey> currentSurveys, OpenVasBuilder _tmpOvb, string[] savedServices, String serializedRequirementsAssessment, String serializedControlsAssessment, string selectedStandards, string selectedControls, string poam, string issueMapping, string iso, string? cmoDevicesComplianceSerialized)
        {
            // These five containers start empty and are filled through the ref parameters of the
            // CMGRCUtil deserialize call below.
            var standards = new List<Standard>();
            var controls = new List<AssessmentControlItem>();
            var requirements = new List<AssessmentRequirementsItem>();
            var selectedControlsList = new List<Control>();
            var poamObject = new POAM();

            // Deserialize common data
            CMGRCUtil.DeserializeCommonStandardsAssessmentControlsAssessmentRequirementsSelectedControlsPOAMs(ref standards, ref controls, ref requirements, ref selectedControlsList, ref poamObject, selectedStandards, serializedControlsAssessment, serializedRequirementsAssessment, selectedControls, poam);

            // Deserialize CMo data
            CMoDeviceComplianceData? cmoDeviceData = null;
            // CMo device data is optional. When absent, null flows into HasCurrentSecurityData and
            // SecurityIssueUtil.GetIssueDetails.
            if (cmoDevicesComplianceSerialized is not null)
            {
                cmoDeviceData = CMGRCUtil.DeserializeCMoDeviceData(cmoDevicesComplianceSerialized);
            }

            // Build tech issues
            var mappedTechIssues = new List<MappedTechIssue>();

            // Technical issues are mapped only when the POAM has a TechnicalIssues list. Otherwise
            // mappedTechIssues stays empty, and DisplayControls skips its technical-issues block
            // because controlMapping.Any() is false.
            if (poamObject.TechnicalIssues != null)
            {
                // A null or empty issueMapping gives an empty list, which skips all issue
                // collection below.
                List<ControlTechnicalIssueMapping> mappings =
                    !string.IsNullOrEmpty(issueMapping) ?
                    CMGRCUtil.DeserializeControlTechIssue(issueMapping) : new List<ControlTechnicalIssueMapping>();

                if (mappings.Any())
                {
                    // One parameter collection, built from two empty lists, is shared by all three
                    // issue sources.
                    var _rptPC = new Issue.ReportParameterCollection(new List<string>(), new List<string>());
                    // Each issue source is queried only when its data counts as current.
                    // cmoDeviceData also counts toward the security check.
                    var networkAssessmentDone = ConsolidatedUtil.HasCurrentNetworkScanData(scanData);
                    var securityAssessmentDone = ConsolidatedUtil.HasCurrentSecurityData(securityData, cmoDeviceData);
                    var cloudAssessmentDone = ConsolidatedUtil.HasCurrentMsCloudData(cloudData);

                    var networkIssues = new List<IssueDetail>();
                    if (networkAssessmentDone)
                    {
                        // The result is cast to List<IssueDetail>, so the util must return that
                        // concrete type or the cast throws.
                        networkIssues = (List<IssueDetail>)NetworkIssueUtil.GetIssueDetails(scanData, wifiScans, null, currentSurveys, null, _tmpOvb, savedServices.ToArray(), _rptPC, false);
                    }

                    var securityIssues = new List<IssueDetail>();
                    if (securityAssessmentDone)
                    {
                        securityIssues = (List<IssueDetail>)SecurityIssueUtil.GetIssueDetails(securityData, _rptPC, wifiScans, null, currentSurveys, null, _tmpOvb, internalScans, false, cmoDeviceData);
                    }

                    var cloudIssues = new List<IssueDetail>();
                    if (cloudAssessmentDone)
                    {
                        cloudIssues = (List<IssueDetail>)GrcCloudIssueUtil.GetIssueDetails(cloudData, currentSurveys, null, _rptPC);
                    }

                    // Group issues by control Id
                    Dictionary<string, List<long>> issueToControlMappings = new();
                    // Inverts the mapping list into issue code to control ids. Example: (A,5),
                    // (A,9), (B,5) gives {A: [5, 9], B: [5]}. A repeated pair is added twice and
                    // later yields two identical MappedTechIssue entries.
                    foreach (ControlTechnicalIssueMapping mapping in mappings)
                    {
                        if (!issueToControlMappings.ContainsKey(mapping.IssueCodeId))
                        {
                            issueToControlMappings[mapping.IssueCodeId] = new List<long>();
                        }
                        issueToControlMappings[mapping.IssueCodeId].Add(mapping.ControlId);
                    }

                    // Build issue list
                    var allIssues = new List<IssueDetail>();
                    // Network, security and cloud issues are scanned together, in that order. An
                    // issue whose IssueCodeId has no mapping is dropped.
                    allIssues.AddRange(networkIssues);
                    allIssues.AddRange(securityIssues);
                    allIssues.AddRange(cloudIssues);

                    foreach (var issue in allIssues)
                    {
                        if (issueToControlMappings.ContainsKey(issue.IssueCodeId))
                        {
                            // The flag is computed once per issue and copied to every control the
                            // issue maps to.
                            var isMitigated = false;
                            if (poamObject.TechnicalIssues != null)
                            {
                                // Only POAM technical issues whose ImplementationStatus is exactly
                                // "Complete" can mark an issue mitigated. The first match ends the
                                // loop.
                                IEnumerable<TechnicalIssue> completeTechnicalIssues = poamObject.TechnicalIssues.Where(x => x.ImplementationStatus == "Complete");
                                foreach (var technicalIssue in completeTechnicalIssues)
                                {
                                    // The comparison ignores trailing periods and letter case.
                                    // Example: issue title "Weak Passwords." matches POAM name
                                    // "weak passwords". A match on title-to-name or on
                                    // issue-to-description is enough.
                                    if (issue.Title.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueName.TrimEnd('.').ToLower() || //match on name
                                        issue.Issue.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueDesc.TrimEnd('.').ToLower() // or on description
                                        )
                                    {
                                        isMitigated = true;
                                        break;
                                    }

                                    // This is not a good check, allow a simple check while we standardize how we name items
                                    if (technicalIssue.TechnicalIssueName.Contains("6"))
                                    {
                                        // When the POAM name contains a 6, the match is retried
                                        // with every 6 in the POAM name and description replaced
                                        // by 8, and then by "six". Example: POAM name "Top 6
                                        // risks" matches issue title "top 8 risks" or "top six
                                        // risks".
                                        if (issue.Title.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueName.TrimEnd('.').ToLower().Replace("6", "8") || //match on name
                                            issue.Issue.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueDesc.TrimEnd('.').ToLower().Replace("6", "8") // or on description
                                            )
                                        {
                                            isMitigated = true;
                                            break;
                                        }

                                        if (issue.Title.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueName.TrimEnd('.').ToLower().Replace("6", "six") || //match on name
                                            issue.Issue.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueDesc.TrimEnd('.').ToLower().Replace("6", "six") // or on description
                                            )
                                        {
                                            isMitigated = true;
                                            break;
                                        }
                                    }
                                }

                                // For these four vulnerability issue codes, any Complete entry in
                                // VulScanIssues marks the issue mitigated whether or not a name
                                // matched. This step can only set the flag to true, never back to
                                // false.
                                if ((issue.IssueCodeId == "SecurityIssueType.SecurityInternalVulCritical") ||
                                    (issue.IssueCodeId == "SecurityIssueType.SecurityInternalVulMedium")
                                    || (issue.IssueCodeId == "SecurityIssueType.SecurityExternalVulCritical")
                                    || (issue.IssueCodeId == "SecurityIssueType.SecurityExternalVulMedium"))
                                {
                                    if (poamObject.VulScanIssues != null)
                                    {
                                        var scanissues = poamObject.VulScanIssues.Where(x => x.ImplementationStatus == "Complete");
                                        if (scanissues.Count() > 0)
                                        {
                                            isMitigated = true;
                                        }
                                    }
                                }
                            }

                            // One MappedTechIssue is produced for each control id mapped to this
                            // issue code, so an issue mapped to three controls appears three
                            // times.
                            foreach (var controlId in issueToControlMappings[issue.IssueCodeId])
                            {
                                var mappedIssueDetails = new List<MappedIssueDetail>();

                                // Flatten the information
                                foreach (var key in issue.InformationWithResolution.Keys)
                                {
                                    mappedIssueDetails.Add(new MappedIssueDetail()
                                    {
                                        InfoString = key,
                                        IsMitigated = issue.InformationWithResolution[key]
                                    });
                                }

                                // Add item to list
                                mappedTechIssues.Add(new MappedTechIssue()
                                {
                                    ControlId = controlId,
                                    Score = issue.Score,
                                    Severity = issue.Severity,
                                    Probability = issue.Probability,
                                    IssueCodeId = issue.IssueCodeId,
                                    Recommendation = issue.Recommendation,
                                    Title = issue.Title,
                                    IssueData = mappedIssueDetails,
                                    IsMitigated = isMitigated,
                                });
                            }
                        }
                    }
                }
            }

            // Each standard gets its own variables and its own saved document. The poam and mapped
            // issue lists are shared across all of them.
            foreach (var std in standards)
            {
                var reportVariables = new CM2StandardsAssessmentVariables(category, std, iso);
                // The same controls and requirements list objects are given to every standard.
                // PopulateStandardAssessment receives them by ref, so the lists it leaves behind
                // are what this standard's document uses.
                reportVariables.controls = controls;
                reportVariables.requirements = requirements;
                // internalControls is rebuilt fresh for each standard from the requirements'
                // controls below.
                reportVariables.internalControls = new List<AssessmentControlItem>();
                // populate assessment and requirements based on standard
                CMGRCUtil.PopulateStandardAssessment(std, selectedControlsList, ref reportVariables.requirements, ref reportVariables.controls);

                // Collects each control once across all requirements, keyed on ControlObj.Id; the
                // first occurrence wins. Example: control 12 linked to requirements R1 and R3 is
                // added only while visiting R1.
                List<long> alreadyAddedControls = new List<long>();
                foreach (var req in reportVariables.requirements)
                {
                    foreach (var control in req.Controls)
                    {
                        if (!alreadyAddedControls.Contains(control.ControlObj.Id))
                        {
                            reportVariables.internalControls.Add(control);
                            alreadyAddedControls.Add(control.ControlObj.Id);
                        }
                    }
                }

                // Orders by numeric Id. GenerateAssessmentDocument re-sorts by padded ControlId,
                // and because OrderBy is stable, this order still breaks ties there.
                reportVariables.internalControls = reportVariables.internalControls.OrderBy(x => x.ControlObj.Id).ToList();

                reportVariables.poam = poamObject;
                // DisplayControls filters these entries by ControlObj.Id, so every standard sees
                // the full list of mapped issues.
                reportVariables.controlMapping = mappedTechIssues;

                // Builds and saves this standard's document. Any failure inside is logged there,
                // and the loop goes on to the next standard.
                GenerateAssessmentDocument(pcm, theme, reportStyle, scanData, serializedRequirementsAssessment, serializedControlsAssessment, reportVariables);
            }

            // The declared byte[] result is never filled; the rendered documents exist only as pcm
            // chunks.
            byte[] rtnValue = null;
            return rtnValue;
        }


        /// <summary>
        /// Lays out one landscape document and hands it to pcm. Any exception is logged and
        /// swallowed, so a failing standard leaves no chunk and raises no error to the caller.
        /// </summary>
        private void GenerateAssessmentDocument(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, AssessmentData scanData, string serializedRequirementsAssessment, string serializedControlsAssessment, CM2StandardsAssessmentVariables reportVariables)
        {
            // The run date is set on the passed style and, when scanData is present, on scanData's
            // own style as well.
            reportStyle.SetRunDateAd(scanData, false);
            if(scanData != null) scanData.reportStyle.SetRunDateAd(scanData, false);
            // The style object is shared with the caller. Its IsLandscape, HeaderPadding and
            // ReportName changes below persist after this call, including for later standards.
            reportVariables._reportStyle = reportStyle;
            
            try
            {
                // Create variables
                 reportVariables._reportStyle.IsLandscape = true;
                
                reportVariables._reportStyle.HeaderPadding = 80;
                // util and charts are created here, but the layout calls below go through the
                // static members of OfficeWordAPIUtil and ChartsAndGraphs.
                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();
                // A single section carries the shared margins and the landscape page size from the
                // style.
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = pageMargins;
                section.PageSize = reportVariables._reportStyle.GetLandscapePageSize();
                doc.Body.Section = section;
                // Style definitions and the list style must exist before any "Heading 1"/"Heading
                // 2" paragraph or list paragraph is added.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(doc);

                // Headers and footers are set before ReportName is overwritten on the next line.
                // The cover table built after that reads the two-entry ReportName.
                reportStyle.SetHeadersAndFootersReportModernization(doc, reportVariables.reportName, reportVariables.moduleName, reportVariables._reportStyle, theme);
                reportVariables._reportStyle.ReportName = new List<string>() { reportVariables.reportAssessment, reportVariables.reportName };
                reportVariables._reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Sort all objects for report
                reportVariables.requirements = reportVariables.requirements.OrderBy(r => PadNumbers(r.RequirementObj.RequirementId)).ToList();
                reportVariables.internalControls = reportVariables.internalControls.OrderBy(c => PadNumbers(c.ControlObj.ControlId)).ToList();

                // The display methods hard-code their heading numbers 1 to 4, and their bookmark
                // names must match the links the contents writes, so this call order matters.
                TableOfContent(doc, reportVariables);
                OfficeWordAPIUtil.AddPageBreak(doc);
                DisplayOverview(doc, reportVariables);
                DisplaySummary(doc, reportVariables);
                DisplayRequirements(doc, reportVariables);
                DisplayControls(doc, reportVariables);

                // Clears trailing page breaks or empty lines left by the last section before the
                // document is saved.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                // Saves the document under the standard's report name. This is the only output of
                // the whole process.
                pcm.SaveChunk(doc, reportVariables.reportName);
            }
            catch (Exception e)
            {
                // The exception text is logged and not rethrown.
                ReportLogger.Log("Error generating document: " + e);
            }
        }

        /// <summary>
        /// Writes the contents as links to bookmarks. The names used here ("Overview", "Summary",
        /// "Requirements", "Controls", "req" + Requirement, "ctrl" + Control) must equal the
        /// AddBookmark names in the display methods.
        /// </summary>
        private void TableOfContent(WordDocument doc, CM2StandardsAssessmentVariables reportVariables)
        {
            // Section numbers start at 1. Overview and Summary always take 1 and 2; the
            // requirements and controls entries take the next numbers only when their lists are
            // non-empty.
            int sectNumber = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S2", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Two layouts: the modern one passes sub-entries as (bookmark, caption) pairs to one
            // call, and the classic one writes each sub-entry as its own numbered link.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // modern report
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Overview", IL8NHelper._getstring(category, "S3", "Overview"), sectNumber, doc);
                sectNumber++;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Summary", IL8NHelper._getstring(category, "S4", "Summary"), sectNumber, doc);
                sectNumber++;
                if (reportVariables.requirements.Any())
                {
                    List<KeyValuePair<string, string>> linkedBookmarkList = new List<KeyValuePair<string, string>>();
                    int subSect = 1;
                    foreach (var req in reportVariables.requirements)
                    {
                        // The caption is "RequirementId - short description" in the report's iso
                        // language, the same text DisplayRequirements uses for the heading.
                        linkedBookmarkList.Add(new KeyValuePair<string, string>("req" + req.Requirement.ToString(), req.RequirementObj.RequirementId + " - " + req.RequirementObj.ShortDesc.LocalizedText[reportVariables.iso]));
                        subSect++;
                    }
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Requirements", IL8NHelper._getstring(category, "S5", "Detailed Requirements Assessment"), sectNumber, doc, linkedBookmarkList);
                    sectNumber++;
                }
                if (reportVariables.internalControls.Any())
                {
                    List<KeyValuePair<string, string>> linkedBookmarkList = new List<KeyValuePair<string, string>>();
                    int subSect = 1;
                    foreach (var cntrl in reportVariables.internalControls)
                    {
                        linkedBookmarkList.Add(new KeyValuePair<string, string>("ctrl" + cntrl.Control.ToString(), cntrl.ControlObj.ControlId + " - " + cntrl.ControlObj.ShortDesc.LocalizedText[reportVariables.iso]));
                        subSect++;
                    }
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Controls", IL8NHelper._getstring(category, "S6", "Internal Controls"), sectNumber, doc, linkedBookmarkList);
                    sectNumber++;
                }
            }
            else
            {
                // classic report
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", IL8NHelper._getstring(category, "S3", "Overview"), sectNumber + " - ", doc);
                sectNumber++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Summary", IL8NHelper._getstring(category, "S4", "Summary"), sectNumber + " - ", doc);
                sectNumber++;
                // In the classic layout, sub-entries are numbered "section.sub - ". For example,
                // with sectNumber 3, the second requirement is labelled "3.2 - " and indented one
                // level.
                if (reportVariables.requirements.Any())
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Requirements", IL8NHelper._getstring(category, "S5", "Detailed Requirements Assessment"), sectNumber + " - ", doc);
                    var subSect = 1;
                    foreach (var req in reportVariables.requirements)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("req" + req.Requirement.ToString(), req.RequirementObj.RequirementId + " - " + req.RequirementObj.ShortDesc.LocalizedText[reportVariables.iso], sectNumber + "." + subSect + " - ", doc, 1);
                        subSect++;
                    }
                    sectNumber++;
                }
                // Controls get the next number, which is 4 when requirements exist and 3 when they
                // do not.
                if (reportVariables.internalControls.Any())
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Controls", IL8NHelper._getstring(category, "S6", "Internal Controls"), sectNumber + " - ", doc);
                    var subSect = 1;
                    foreach (var cntrl in reportVariables.internalControls)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("ctrl" + cntrl.Control.ToString(), cntrl.ControlObj.ControlId + " - " + cntrl.ControlObj.ShortDesc.LocalizedText[reportVariables.iso], sectNumber + "." + subSect + " - ", doc, 1);
                        subSect++;
                    }
                    sectNumber++;
                }
            }
        }



         /// <summary>
         /// Writes section 1: fixed, localized paragraphs wrapped around the standard's name.
         /// </summary>
         private void DisplayOverview(WordDocument doc, CM2StandardsAssessmentVariables reportVariables)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S3", "Overview"), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("Overview", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            var txt = new System.Text.StringBuilder();
            // Sentences are built from localized fragments joined by spaces, with standardName
            // inserted between them.
            txt.Append(IL8NHelper._getstring(category, "S7", "We perform a periodic assessment of our information system environment with regards to the principals and functions set as part of")).Append(" ");
            txt.Append(reportVariables.standardName).Append(". ");
            txt.Append(IL8NHelper._getstring(category, "S8", "The assessment consists of automated scans in conjunction with a review by an Internal Assessor.")).Append(" ");
            OfficeWordAPIUtil.AddParagraph(doc, txt.ToString(), HorizontalAlignmentType.Justify);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "This document contains both direct evidence of compliance along with attestations by the Internal Assessor based on a review of materials and supporting documentation."), HorizontalAlignmentType.Justify);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            txt = new System.Text.StringBuilder();
            txt.Append(IL8NHelper._getstring(category, "S10", "The methodology for the review and supporting documentation can be found in the various worksheets and documents (referenced in the "));
            txt.Append(reportVariables.standardName).Append(" ");
            txt.Append(IL8NHelper._getstring(category, "S11", "Assessor Checklist).")).Append(" ");
            // The POAM sentence appears when any of the three issue lists is non-null, even if
            // that list is empty.
            if ((reportVariables.poam.ControlIssues != null || reportVariables.poam.StandardsIssues != null) || reportVariables.poam.TechnicalIssues != null)
            {
                txt.Append(IL8NHelper._getstring(category, "S12", "Issues are noted in the")).Append(" ");
                txt.Append(reportVariables.standardName).Append(" ");
                txt.Append(IL8NHelper._getstring(category, "S13", "Plan of Action and Milestones.")).Append(" ");
            }
            // The technical-issues sentence is always appended, whether or not any issues were
            // mapped.
            txt.Append(IL8NHelper._getstring(category, "S14", "Technical Issues are noted in the Technical Risk Analysis and Technical Risk Treatment Plan.")).Append(" ");
            OfficeWordAPIUtil.AddParagraph(doc, txt.ToString(), HorizontalAlignmentType.Justify);
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Writes section 2: a pie chart and a count table of the overall status of every
        /// requirement.
        /// </summary>
        private void DisplaySummary(WordDocument doc, CM2StandardsAssessmentVariables reportVariables)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, "2 - " + IL8NHelper._getstring(category, "S4", "Summary"), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("Summary", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<string> assessmentSummaries = new List<string>();
            List<Color> overallColors = new List<Color>();
            List<int> overallValues = new List<int>();
            List<string> overallCaptions = new List<string>();
            List<string> plannedOverallCaptions = new List<string>();

            foreach (var req in reportVariables.requirements)
            {
                // pieChart=true makes a fully met requirement report "Fully" instead of "Yes"; the
                // other results are unchanged.
                assessmentSummaries.Add(GetOverallAssessment(req, reportVariables.poam, true));
            }
            // Counts requirements per translated status label. Example: statuses Fully, Fully, No
            // gives two for Fully's label and one for No's.
            Dictionary<string, int> assessmentCounts = assessmentSummaries
                            .Select(it => CMGRCUtil.TranslateRequirementResponse(category, it))
                            .GroupBy(it => it)
                            .ToDictionary(g => g.Key, g => g.Count());
            var totalRequirementCount = ChartsAndGraphs.TotalSum(assessmentCounts);

            // Slices are ordered by count, largest first. Every branch that matches appends to all
            // four lists, so index i of values, captions and colors stays aligned for PieChart.
            foreach (KeyValuePair<string, int> kp in assessmentCounts.OrderByDescending(x => x.Value))
            {
                // Share of all requirements, rounded to three decimals, then shown as a
                // percentage. Example: 3 of 8 gives 0.375 and "(37.5%)". The NaN check covers a
                // 0/0 division.
                var percent = ((double)kp.Value / (double)totalRequirementCount);
                double percentRounded = 0;
                if (percent.ToString() == "NaN") percentRounded = 0;
                else
                    percentRounded = 100 * Math.Round(percent, 3);
                // Keys are compared with fixed English labels, so only a translated key equal to
                // one of these labels gets a slice.
                if (kp.Key == "Fully Addressed")
                {
                    overallColors.Add(new Color(System.Drawing.Color.Green));
                    overallValues.Add(kp.Value);
                    overallCaptions.Add(IL8NHelper._getstring(category, "S23", "Fully Addressed") + " (" + percentRounded + "%) ");
                    plannedOverallCaptions.Add("");
                }
                if (kp.Key == "Partially Addressed")
                {
                    overallColors.Add(ChartsAndGraphs.MediumRiskColor);
                    overallValues.Add(kp.Value);
                    overallCaptions.Add(IL8NHelper._getstring(category, "S24", "Partially Addressed") + " (" + percentRounded + "%) ");
                    plannedOverallCaptions.Add("");
                }
                if (kp.Key == "Not Addressed")
                {
                    overallColors.Add(ChartsAndGraphs.HighRiskColor);
                    overallValues.Add(kp.Value);
                    overallCaptions.Add(IL8NHelper._getstring(category, "S25", "Not Addressed") + " (" + percentRounded + "%) ");
                    plannedOverallCaptions.Add("");
                }
                if (kp.Key == "Planned")
                {
                    overallColors.Add(new Color(System.Drawing.Color.Yellow));
                    overallValues.Add(kp.Value);
                    overallCaptions.Add(IL8NHelper._getstring(category, "S33", "Planned") + " (" + percentRounded + "%) ");
                    plannedOverallCaptions.Add("");
                }
                // An empty translated label is counted and coloured the same as N/A.
                if (kp.Key == "N/A" || kp.Key == "")
                {
                    overallColors.Add(ChartsAndGraphs.Disabled);
                    overallValues.Add(kp.Value);
                    overallCaptions.Add(IL8NHelper._getstring(category, "S26", "N/A") + " (" + percentRounded + "%) ");
                    plannedOverallCaptions.Add("");
                }
            }

            // The chart is drawn only when at least one requirement exists. The bitmap is disposed
            // once it has been turned into a paragraph.
            if (assessmentCounts.Any())
            {
                System.Drawing.Bitmap overallPie = ChartsAndGraphs.PieChart(overallValues, overallCaptions, plannedOverallCaptions, overallColors);

                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(overallPie, 576, 225));
                overallPie.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            //// Note: this counts only what is in the assessment summaries list which includes placeholders for req that have no response
            //// It does sum to the total response as it is a string that is dicted into responses
            var requirementsListForSummary = assessmentSummaries
                .Select(it => CMGRCUtil.TranslateRequirementResponse(category, it))
                .GroupBy(it => it)
                .Select(g => new KeyValuePair<string, int>(g.Key, g.Count()))
                .OrderByDescending(r => r.Value)
                .ToList(); //convert the to a collection so we can add the sum total over it and not count itself twice
            // Example: counts 5 and 3 get a final row "Total Requirements" with 8.
            requirementsListForSummary.Add(new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S15", "Total Requirements"), requirementsListForSummary.Sum(r => r.Value))); // add total at the end of the list
            var summaryTable = CMGRCUtil.GetRequirementsSummaryTable(doc, category, requirementsListForSummary);
            // The table is added only when its Content holds more than one entry.
            if (summaryTable.Content.Count > 1)
            {
                doc.Body.Add(summaryTable);
            }

            OfficeWordAPIUtil.AddPageBreak(doc);
        }
        

        /// <summary>
        /// Writes section 3. Each requirement gets a heading with bookmark, long description,
        /// overall assessment, assessors, comments, exhibits, an optional action plan and its
        /// controls table.
        /// </summary>
        private void DisplayRequirements(WordDocument doc, CM2StandardsAssessmentVariables reportVariables)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, "3 - " + IL8NHelper._getstring(category, "S5", "Detailed Requirements Assessment"), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("Requirements", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            foreach (var req in reportVariables.requirements)
            {
                // add Requirement Id and short description
                OfficeWordAPIUtil.AddParagraphStyle(doc, req.RequirementObj.RequirementId + " - " + req.RequirementObj.ShortDesc.LocalizedText[reportVariables.iso], "Heading 2");
                OfficeWordAPIUtil.AddBookmark("req" + req.Requirement.ToString(), doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // add requirement long description
                var longDesc = req.RequirementObj.LongDesc.LocalizedText[reportVariables.iso].Split(new[] { "\n", "\r\n" }, StringSplitOptions.None);
                foreach (var par in longDesc)
                {
                    var print = System.Text.RegularExpressions.Regex.Replace(par.Replace("’", "'"), @"[^\u0020-\u00FF|\u2022]+", " ").Replace("  ", " ").Replace("\t", " ");
                    OfficeWordAPIUtil.AddParagraph(doc, print, HorizontalAlignmentType.Justify);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // add Overall Assessment
                var test = GetOverallAssessment(req, reportVariables.poam);
                Paragraph overallAssessment = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S16", "Overall Assessment:") + " ", HorizontalAlignmentType.Justify);
                overallAssessment.Add(OfficeWordAPIUtil.CreateRunColor(CMGRCUtil.TranslateRequirementResponse(category, test), true, false, false, CMGRCUtil.GetRequirementResponseColor(test)));
                doc.Body.Add(overallAssessment);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // add Assessed by
                Paragraph assessedBy = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S44", "Assessed by: "), HorizontalAlignmentType.Justify);

                // A null assessor list is replaced on the requirement itself, and Sort then
                // reorders the stored list in place.
                if (req.AssignedTo == null)
                {
                    req.AssignedTo = new List<string>();
                }
                // sort
                req.AssignedTo.Sort();

                bool firstRun = true;
                // Names are joined as "a, b, c": the first run has no prefix, and each later run
                // starts with ", ".
                foreach (string name in req.AssignedTo)
                {
                    if (firstRun)
                    {
                        assessedBy.Add(OfficeWordAPIUtil.CreateRun(name, false, false, false));
                        firstRun = false;
                    }
                    else
                    {
                        assessedBy.Add(OfficeWordAPIUtil.CreateRun(", " + name, false, false, false));  // if we don't need to sort then we can just add a comma at the end of the Run above instead
                    }
                }
                doc.Body.Add(assessedBy);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);


                // add comments
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S17", "Comments:"), HorizontalAlignmentType.Justify);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Comment is read without a null check, so it must be non-null. Each line becomes
                // a paragraph, with tabs turned into spaces.
                if (req.Comment.Length > 0)
                {
                    var comment = req.Comment.Split(new[] { "\n", "\r\n" }, StringSplitOptions.None);
                    foreach (var par in comment)
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, par.Replace("\t", " "), HorizontalAlignmentType.Justify);
                    }
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S41", "No comments."), HorizontalAlignmentType.Justify);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // add exhibits
                if (req.Attachments.Count > 0)
                {
                    // Counting first lets each heading be written only when its group is
                    // non-empty.
                    int itGlueDocs = 0;
                    foreach (var exhibit in req.Attachments)
                    {
                        if (exhibit.Id.Contains("itglue.com"))
                        {
                            itGlueDocs = itGlueDocs + 1;
                        }                        
                    }

                    if (itGlueDocs != req.Attachments.Count)
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S18", "Exhibits:"), HorizontalAlignmentType.Justify);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        foreach (var exhibit in req.Attachments)
                        {
                            if (!exhibit.Id.Contains("itglue.com"))
                                OfficeWordAPIUtil.AddListParagraph(doc, HttpUtility.UrlDecode(exhibit.Name), 1);
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }

         

                    if (itGlueDocs > 0)
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S35", "Documents in IT Glue:"), HorizontalAlignmentType.Justify);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        foreach (var exhibit in req.Attachments)
                        {
                            if (exhibit.Id.Contains("itglue.com"))
                                OfficeWordAPIUtil.AddListParagraph(doc, exhibit.Name + " - " + exhibit.Id, 1);
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }

                // add plan of action if planned or partial
                if (test == "Planned" || test == "Partial")
                {
                    StandardsIssue? issue = reportVariables.poam.StandardsIssues?.Where(x => x.Id == req.Requirement).FirstOrDefault();
                    if (issue != null)
                    {
                    
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S36", "Action Plan Milestones:"), HorizontalAlignmentType.Justify);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // Empty milestone texts fall back to the localized "No action plan
                        // documented." line.
                        if (!string.IsNullOrEmpty(issue.Milestones)) OfficeWordAPIUtil.AddParagraph(doc, issue.Milestones, HorizontalAlignmentType.Justify);
                        else OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S38", "No action plan documented."), HorizontalAlignmentType.Justify);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S37", "Changes to Action Plan Milestones:"), HorizontalAlignmentType.Justify);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        if (!string.IsNullOrEmpty(issue.ChangesToMilestones)) OfficeWordAPIUtil.AddParagraph(doc, issue.ChangesToMilestones, HorizontalAlignmentType.Justify);
                        else OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S38", "No action plan documented."), HorizontalAlignmentType.Justify);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // Builds a two-run sentence: the report name run is underlined, both runs
                        // are italic, and the bold list {""} matches only an empty run. A period
                        // is appended.
                        doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                             new List<string>() { IL8NHelper._getstring(category, "S39", "The actions planned to meet this requirement noted in the "), IL8NHelper._getstring(category, "S40", "Plan of Action and Milestones Report") },
                             new List<string>() { IL8NHelper._getstring(category, "S40", "Plan of Action and Milestones Report") },
                             new List<string>() { IL8NHelper._getstring(category, "S39", "The actions planned to meet this requirement noted in the "), IL8NHelper._getstring(category, "S40", "Plan of Action and Milestones Report") },
                             new List<string>() { "" }));

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }

                // Requirements with linked controls get a five-column table with equal 20% widths:
                // control, description, comment, status and assessors.
                if (req.Controls.Count > 0)
                {
                    Table controlsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                    int[] columnWidthPercents = new int[] { 20, 20, 20, 20, 20 };
                    var headerParagraphs = new Paragraph[5];

                    headerParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Control"), HorizontalAlignmentType.Center, true, false, false, "", 16); // Control section
                    headerParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S30", "Description"), HorizontalAlignmentType.Justify, true, false, false, "", 16); // Description section
                    headerParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Comment"), HorizontalAlignmentType.Justify, true, false, false, "", 16);
                    headerParagraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S31", "Implementation Status"), HorizontalAlignmentType.Center, true, false, false, "", 16); // Implementation Status section
                    headerParagraphs[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S45", "Assessed by"), HorizontalAlignmentType.Center, true, false, false, "", 16); // Assessed By section

                    ReportModernUtil.CreateHeaderRowReportModernization(headerParagraphs, columnWidthPercents, "", controlsTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                    // add control responses
                    foreach (var control in req.Controls)
                    {
                        Row dataRow = new Row();  // a row is a collection of cells
                        Cell controlsCell = new Cell();
                        Cell descriptionCell = new Cell();
                        Cell commentsCell = new Cell();
                        Cell implementationStatusCell = new Cell();
                        Cell assessedByCell = new Cell();

                        // add data to each cell. 
                        controlsCell.Add(OfficeWordAPIUtil.CreateParagraph(control.ControlObj.ControlId + " - " + control.ControlObj.ShortDesc.LocalizedText[reportVariables.iso], HorizontalAlignmentType.Justify, false, false, false, "", 16));
                        descriptionCell.Add(OfficeWordAPIUtil.CreateParagraph(control.ControlObj.LongDesc.LocalizedText[reportVariables.iso], HorizontalAlignmentType.Justify, false, false, false, "", 16));

                        // An empty or null comment shows the localized "No comments." text
                        // instead.
                        if (!string.IsNullOrEmpty(control.Comment))
                        {
                            commentsCell.Add(OfficeWordAPIUtil.CreateParagraph(control.Comment, HorizontalAlignmentType.Justify, false, false, false, "", 16));
                        }
                        else
                        {
                            commentsCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S41", "No comments."), HorizontalAlignmentType.Justify, false, false, false, "", 16));
                        }

                        // Uses the same attachment split as the requirement exhibits, but inside
                        // the comments cell, with empty paragraphs as spacing and bold group
                        // headings.
                        if (control.Attachments.Count > 0)
                        {
                            int itGlueDocs = 0;
                            foreach (var exhibit in control.Attachments)
                            {
                                if (exhibit.Id.Contains("itglue.com"))
                                {
                                    itGlueDocs = itGlueDocs + 1;
                                }
                            }

                            if (itGlueDocs != control.Attachments.Count) {

                                commentsCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false, "", 16));
                               commentsCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "Exhibits:"), HorizontalAlignmentType.Justify, true, false, false, "", 16));
                                commentsCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false, "", 16));

                                foreach (var exhibit in control.Attachments)
                                {
                                    if (!exhibit.Id.Contains("itglue.com"))
                                    {
                                        commentsCell.Add(OfficeWordAPIUtil.CreateParagraph(HttpUtility.UrlDecode(exhibit.Name), HorizontalAlignmentType.Justify, false, false, false, "", 16));                                       
                                    }
                                }
                            }

                            if (itGlueDocs > 0)
                            {
                                commentsCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false, "", 16));
                                commentsCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S35", "Documents in IT Glue:"), HorizontalAlignmentType.Justify, true, false, false, "", 16));
                                commentsCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false, "", 16));

                                foreach (var exhibit in control.Attachments)
                                {
                                    if (exhibit.Id.Contains("itglue.com"))
                                        commentsCell.Add(OfficeWordAPIUtil.CreateParagraph(exhibit.Name + " - " + exhibit.Id, HorizontalAlignmentType.Justify, false, false, false, "", 16));
                                }

                            }

                        }

 
                        // GetImplementationStatus is evaluated twice here: once for the translated
                        // text and once for the colour.
                        implementationStatusCell.Add(OfficeWordAPIUtil.CreateParagraph(CMGRCUtil.TranslateControlResponse(category, CMGRCUtil.GetImplementationStatus(control, reportVariables.poam)), HorizontalAlignmentType.Center, false, false, false, CMGRCUtil.GetControlResponseColor(CMGRCUtil.GetImplementationStatus(control, reportVariables.poam)), 16));


                        Paragraph assessedByParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false, "", 16);
                        // Same handling as the requirement assessors: null becomes an empty list
                        // stored on the control, which is then sorted in place.
                        if (control.AssignedTo == null)
                        {
                            control.AssignedTo = new List<string>();
                        }
                        // sort
                        control.AssignedTo.Sort();

                        // firstRun is the flag declared for the requirement assessors; it is reset
                        // here for each control.
                        firstRun = true;
                        foreach (string name in control.AssignedTo)
                        {
                            if (firstRun)
                            {
                                Run runToBeTransformed = OfficeWordAPIUtil.CreateRun(name, false, false, false, 16);
                                assessedByParagraph.Add(OfficeWordAPIUtil.CreateRunColor(runToBeTransformed, ""));
                                firstRun = false;
                            }
                            else
                            {
                                Run runToBeTransformed = OfficeWordAPIUtil.CreateRun(", " + name, false, false, false, 16); // if we don't need to sort then we can just add a comma at the end of the Run above instead.
                                assessedByParagraph.Add(OfficeWordAPIUtil.CreateRunColor(runToBeTransformed, ""));
                            }
                        }
                        assessedByCell.Add(assessedByParagraph);


                        dataRow.Add(controlsCell);
                        dataRow.Add(descriptionCell);
                        dataRow.Add(commentsCell);
                        dataRow.Add(implementationStatusCell);
                        dataRow.Add(assessedByCell);

                        // The finished row is appended through the table helper after all five
                        // cells are added in header order.
                        ReportModernUtil.AddRowToTableReportModernization(controlsTable, dataRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                    }
                    // A caption paragraph with the "Internal Controls" label is written just
                    // before the table.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S6", "Internal Controls"), HorizontalAlignmentType.Justify, false, false, true);
                    doc.Body.Add(controlsTable);
                }
                
                     // Two empty paragraphs separate one requirement from the next.
                     OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                
            }
            OfficeWordAPIUtil.AddPageBreakNew(doc);
        }

        /// <summary>
        /// Writes section 4, one block per distinct control gathered across all requirements, in
        /// the order sorted earlier.
        /// </summary>
        private void DisplayControls(WordDocument doc, CM2StandardsAssessmentVariables reportVariables)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, "4 - " + IL8NHelper._getstring(category, "S6", "Internal Controls"), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("Controls", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            foreach (var cntrl in reportVariables.internalControls)
            {
                // add Control Id and short description
                OfficeWordAPIUtil.AddParagraphStyle(doc, cntrl.ControlObj.ControlId + " - " + cntrl.ControlObj.ShortDesc.LocalizedText[reportVariables.iso], "Heading 2");
                // The bookmark "ctrl" + Control is the target of the matching contents link.
                OfficeWordAPIUtil.AddBookmark("ctrl" + cntrl.Control.ToString(), doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // add control long description
                OfficeWordAPIUtil.AddParagraph(doc, cntrl.ControlObj.LongDesc.LocalizedText[reportVariables.iso], HorizontalAlignmentType.Justify);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // add Overall Assessment
                var implementationStatus = (CMGRCUtil.GetImplementationStatus(cntrl, reportVariables.poam));
                var translatedImplementationStatus = (CMGRCUtil.TranslateControlResponse(category, CMGRCUtil.GetImplementationStatus(cntrl, reportVariables.poam)));
                Paragraph overallAssessment = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S16", "Overall Assessment:") + " ", HorizontalAlignmentType.Justify);
                overallAssessment.Add(OfficeWordAPIUtil.CreateRunColor(translatedImplementationStatus, true, false, false, CMGRCUtil.GetControlResponseColor(CMGRCUtil.GetImplementationStatus(cntrl, reportVariables.poam))));
                doc.Body.Add(overallAssessment);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // add comments
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S17", "Comments:"), HorizontalAlignmentType.Justify);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Comment is read without a null check. The text is filtered like the requirement
                // description, but bullets are not kept and newlines count as outside the range.
                // Example: "line one\r\nline two" becomes the single paragraph "line one line
                // two".
                if (cntrl.Comment.Length > 0)
                {
                    var comment = System.Text.RegularExpressions.Regex.Replace(cntrl.Comment.Replace("’", "'"), @"[^\u0020-\u00FF]+", " ").Replace("  ", " ");
                    OfficeWordAPIUtil.AddParagraph(doc, comment, HorizontalAlignmentType.Justify);
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S41", "No comments."), HorizontalAlignmentType.Justify);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // add exhibits
                if (cntrl.Attachments?.Count > 0 || cntrl.Evidence?.Count > 0)
                {
                    int itGlueDocs = 0;
                    if (cntrl.Attachments != null)
                    {
                        foreach (var exhibit in cntrl.Attachments)
                        {
                            if (exhibit.Id.Contains("itglue.com"))
                            {
                                itGlueDocs = itGlueDocs + 1;
                            }
                        }
                    }

                    // The heading is written when some attachment lacks the domain text or any
                    // evidence exists. A null Attachments list compares unequal to the count, so
                    // the heading is also written then.
                    if (itGlueDocs != cntrl.Attachments?.Count ||
                        cntrl.Evidence?.Count > 0)
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S18", "Exhibits:"), HorizontalAlignmentType.Justify);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        if (cntrl.Evidence != null)
                        {
                            foreach (var exhibit in cntrl.Evidence)
                            {
                                // Each evidence item is listed as "ProductName Name" followed by
                                // the localized spreadsheet suffix.
                                OfficeWordAPIUtil.AddListParagraph(doc, exhibit.ProductName + " " + exhibit.Name + IL8NHelper._getstring(category, "S46", " Evidence of Compliance.xlsx"), 1);
                            }
                        }
                        if (cntrl.Attachments != null)
                        {
                            foreach (var exhibit in cntrl.Attachments)
                            {
                                if (!exhibit.Id.Contains("itglue.com"))
                                    OfficeWordAPIUtil.AddListParagraph(doc, HttpUtility.UrlDecode(exhibit.Name), 1);
                            }
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }

               

                    if (itGlueDocs > 0)
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S35", "Documents in IT Glue:"), HorizontalAlignmentType.Justify);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        if (cntrl.Attachments != null)
                        {
                            foreach (var exhibit in cntrl.Attachments)
                            {
                                if (exhibit.Id.Contains("itglue.com"))
                                    OfficeWordAPIUtil.AddListParagraph(doc, exhibit.Name + " - " + exhibit.Id, 1);
                            }
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }

                }

                // add tech issues for controls deemed in issues
                if ((translatedImplementationStatus == "Implemented with Issues" ||
                     translatedImplementationStatus == "Not Implemented") && reportVariables.controlMapping.Any())
                {
                    // Matches on ControlObj.Id, the numeric id carried by each mapping, not on the
                    // display ControlId.
                    var mappedIssues = reportVariables.controlMapping.Where(x => x.ControlId == cntrl.ControlObj.Id).ToList();

                    if (mappedIssues.Any())
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S42", "Technical Issues:"), HorizontalAlignmentType.Justify);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        foreach (var mip in mappedIssues)
                        {
                            // The line is the issue title. The mitigation flag computed in
                            // GenerateAssessmentDocumentBytes is passed as the last argument.
                            OfficeWordAPIUtil.AddListParagraph(doc, mip.Title, 1, false, "Black", false, false, mip.IsMitigated);// This tie to title
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S43", "For technical issue details, reference the Technical Review Risk Treatment Plan report and the Plan of Action and Milestones."), HorizontalAlignmentType.Justify);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }


                // add plan of action if planned or partial
                if (implementationStatus == "Planned" || implementationStatus == "Yes, Partially")
                {

                    // The POAM control issue is found by Id equal to cntrl.Control. A null
                    // ControlIssues list skips the block.
                    ControlIssue issue = reportVariables.poam.ControlIssues?.Where(x => x.Id == cntrl.Control).FirstOrDefault();
                    if (issue != null)
                    {

                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S36", "Action Plan Milestones:"), HorizontalAlignmentType.Justify);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        if (!string.IsNullOrEmpty(issue.Milestones)) OfficeWordAPIUtil.AddParagraph(doc, issue.Milestones, HorizontalAlignmentType.Justify);
                        else OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S38", "No action plan documented."), HorizontalAlignmentType.Justify);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S37", "Changes to Action Plan Milestones:"), HorizontalAlignmentType.Justify);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        if (!string.IsNullOrEmpty(issue.ChangesToMilestones)) OfficeWordAPIUtil.AddParagraph(doc, issue.ChangesToMilestones, HorizontalAlignmentType.Justify);
                        else OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S38", "No action plan documented."), HorizontalAlignmentType.Justify);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                            new List<string>() { IL8NHelper._getstring(category, "S39", "The actions planned to meet this requirement noted in the "), IL8NHelper._getstring(category, "S40", "Plan of Action and Milestones Report") },
                            new List<string>() { IL8NHelper._getstring(category, "S40", "Plan of Action and Milestones Report") },
                            new List<string>() { IL8NHelper._getstring(category, "S39", "The actions planned to meet this requirement noted in the "), IL8NHelper._getstring(category, "S40", "Plan of Action and Milestones Report") },
                            new List<string>() { "" }));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }

            }

        }


        /// <summary>
        /// Reduces a requirement to "Yes"/"Fully", "Partial", "No", "Planned" or "N/A". The rule
        /// depends on Response and, for the non-addressed cases, on POAM entries. pieChart only
        /// swaps "Yes" for "Fully".
        /// </summary>
        private string GetOverallAssessment(AssessmentRequirementsItem req, POAM poam, bool pieChart = false)
        {
            string rtnValue;
            // Response is compared with Equals, so it must be non-null.
            if (req.Response.Equals("Addressed")) 
            {
                rtnValue = pieChart ? "Fully" : "Yes";
            }

            else if (req.Response.Equals("Addressed by Controls"))
            {
                // For a requirement addressed by controls, the result follows the control
                // responses. Only "Yes, Fully" counts as complete.
                if (req.Controls.Any())
                {
                    // determine summary for requirement based on control responses
                    var countComplete = 0;
                    var countNotComplete = 0;

                    foreach (var rqmCntrl in req.Controls)
                    {
                        if (rqmCntrl.Response == "Yes, Fully")
                            countComplete = countComplete + 1;
                        else
                            countNotComplete = countNotComplete + 1;
                    }
                    // Example: responses "Yes, Fully" and "No" give complete=1 and not-complete=1.
                    // Unless a POAM entry marks the requirement Planned, the result is "Partial".
                    // With no "Yes, Fully" response the result is "No".
                    if (countNotComplete > 0)
                    {
                        if (poam.ControlIssues != null)
                        {
                            foreach (var cntrl in req.Controls)
                            {
                                // Checks every linked control, complete or not. A missing POAM
                                // entry is replaced by a default ControlIssue so its fields can be
                                // read. The first control with a scheduled date or "Planned"
                                // status returns "Planned" at once.
                                ControlIssue controlIssue = poam.ControlIssues.Where(x => x.Id == cntrl.Control).FirstOrDefault();
                                if (controlIssue == null) controlIssue = new ControlIssue();
                                if (controlIssue.ScheduledCompletionDate.HasValue || controlIssue.ImplementationStatus == "Planned")
                                    return rtnValue = "Planned";
                            }
                        }
                        rtnValue = (countNotComplete > 0 && countComplete > 0) ? "Partial" : "No";
                    }
                    else
                    {
                        rtnValue = pieChart ? "Fully" : "Yes";
                    }
                }
                else
                {
                // A requirement addressed by controls but with no controls linked counts as "No".
                rtnValue = "No";
                }
            }
            else if (req.Response.Equals("Not Addressed"))
            {
                if (poam.StandardsIssues != null)
                {
                    // A missing POAM standards issue is replaced by a default instance, so its
                    // default field values decide the result.
                    StandardsIssue issue = poam.StandardsIssues.Where(x => x.Id == req.Requirement).FirstOrDefault();
                    if (issue == null) issue = new StandardsIssue();
                    // The checks run in this order: "Complete" or "Implemented" gives Yes/Fully;
                    // "Planned" or any scheduled date gives Planned; "Not Applicable" gives N/A;
                    // "Partially Implemented" gives Partial; anything else gives No.
                    rtnValue = (issue.ImplementationStatus == "Complete" || issue.ImplementationStatus == "Implemented") ? pieChart ? "Fully" : "Yes" :
                       ((issue.ImplementationStatus == "Planned" || issue.ScheduledCompletionDate.HasValue) ? "Planned" :
                       ((issue.ImplementationStatus == "Not Applicable" ? "N/A" :
                       ((issue.ImplementationStatus == "Partially Implemented" ? "Partial" : "No")))));
                }
                else
                    rtnValue = "No";
            }
            else
            {
                // Any other Response, including an empty string, yields "N/A".
                rtnValue = "N/A";
            }



            return rtnValue;
        }

        /// <summary>
        /// Sort key only, never displayed. Every digit run is left-padded to ten digits, so text
        /// order matches numeric order. Example: "AC-10" becomes "AC-0000000010", which sorts after
        /// "AC-0000000002". A null input makes Regex.Replace throw.
        /// </summary>
        public static string PadNumbers(string input)
        {
            string result = System.Text.RegularExpressions.Regex.Replace(
                            input,
                            "[0-9]+",
                            match => match.Value.PadLeft(10, '0'));
            return result;
        }

        #endregion

        #region Classes
        /// <summary>
        /// One entry per issue and control pair. The values are copied from IssueDetail, plus the
        /// POAM-derived mitigation flag.
        /// </summary>
        public class MappedTechIssue
        {
            public long ControlId;
            public int Score;
            public int Severity;
            public int Probability;
            public string IssueCodeId;
            public string Recommendation;
            public string Issue;
            public string Title;
            public List<MappedIssueDetail> IssueData;
            public bool IsMitigated;
        }

        /// <summary>
        /// One information line of an issue, with its own resolved flag taken from
        /// InformationWithResolution.
        /// </summary>
        public class MappedIssueDetail
        {
            public string InfoString;
            public bool IsMitigated;
        }
        #endregion

        /// <summary>
        /// These formatting objects are static and shared. The same instances, including the single
        /// period Run, are attached to every paragraph GetSpecialFormattingParagraphAddPeriod
        /// builds.
        /// </summary>
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        public static Independentsoft.Office.ExtendedBoolean italicOn = Independentsoft.Office.ExtendedBoolean.True;

        /// <summary>
        /// Creates one run per string in allRuns. Each run is formatted by exact membership of its
        /// text in the optional underline, italic and bold lists. Example: runs {"See the ",
        /// "Report"} with underline {"Report"} give "See the Report." with only "Report"
        /// underlined.
        /// </summary>
        public static Paragraph GetSpecialFormattingParagraphAddPeriod(List<string> allRuns, List<string> underlineRuns = null, List<string> italicRuns = null, List<string> boldRuns = null, string textColor = null, bool addPeriod = true)
        {
            Independentsoft.Office.Word.Color color = null;
            RunContentColor runContentColor = null;
            // One colour object is built and shared by every run. With no textColor, runs keep
            // their default colour.
            if (!String.IsNullOrEmpty(textColor))
            {
                color = OfficeWordAPIUtil.SetColor(textColor);
                runContentColor = new RunContentColor(color);
            }

            Paragraph rtnValue = new Paragraph();
            foreach (var word in allRuns)
            {
                Run toAdd = new Run(word);
                if (underlineRuns != null)
                {
                    if (underlineRuns.Contains(word))
                    {
                        toAdd.Underline = singleUnderline;
                    }
                }
                if (italicRuns != null)
                {
                    if (italicRuns.Contains(word))
                    {
                        toAdd.Italic = italicOn;
                    }
                }
                if (boldRuns != null)
                {
                    if (boldRuns.Contains(word))
                    {
                        // Bold is set with the same ExtendedBoolean.True value held in italicOn.
                        toAdd.Bold = italicOn;
                    }
                }
                if (!String.IsNullOrEmpty(textColor))
                {
                    toAdd.Color = runContentColor;
                }
                rtnValue.Add(toAdd);
            }

            // The period is a separate run added after all text runs, unless addPeriod is false.
            if (addPeriod)
            {
                rtnValue.Add(periodRun);
            }

            return rtnValue;
        }
    }
}
