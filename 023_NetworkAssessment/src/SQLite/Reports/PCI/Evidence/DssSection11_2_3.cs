/*
 * Builds the 11.2.3 section of the PCI evidence Word document: a bookmarked heading, a bordered
 * block of requirement and guidance text, then one block each for external and internal OpenVAS
 * scans when those lists are non-empty. For each kind of scan, RemoveCompensatedNvts first strips
 * the NVTs that the compensating controls worksheet survey lists against a host's IP. It edits the
 * scans in place, recomputes their totals, and its result feeds the host summary table.
 * AddHighOrMediumNvtTable then gets the same, already edited scan list, so it must run after the
 * removal to leave out compensated findings. When neither list holds scans, one sentence says no
 * scan was performed.
 */
namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    using Independentsoft.Office.Word;
    using Independentsoft.Office.Word.Tables;
    using NetworkAssessment.Openvas.OpenVas7;
    using NetworkAssessment.Survey.Builders.PCI;
    using NetworkAssessment.Survey.Model;
    using NetworkAssessment.Survey.Util;
    using System.Collections.Generic;

    /// <summary>
    /// 11.2.3	Perform internal and external scans, and rescans as needed, after any significant change
    /// </summary>
    public class DssSection11_2_3
    {
        // Static class only
        public static System.Drawing.Color HighColor = System.Drawing.Color.FromArgb(203, 29, 23);

        /// <summary>
        /// Row background colours used by AddHighOrMediumNvtTable: HighColor for results whose
        /// severity is "High", this one for "Medium". Results with any other severity are filtered
        /// out before rows are coloured.
        /// </summary>
        public static System.Drawing.Color MediumColor = System.Drawing.Color.FromArgb(188, 128, 0);

        /// <summary>
        /// Font for most runs and paragraphs in this class; the section heading and the per-host
        /// headings use PciEvidence._defaultFontName instead.
        /// </summary>
        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// removes the vulnerability NVTs that are covered by compensating controls from the vulnerability scans
        /// </summary>
        /// <param name="scans">The vulnerability scans</param>
        /// <param name="surveys">The associated PCI Surveys</param>
        /// <param name="isInternal">True for internal scans, false for external scans</param>
        /// <returns>The scans that still have NVTs</returns>
        static private OpenVas7Scan[] RemoveCompensatedNvts(List<OpenVas7Scan> scans, List<Survey> surveys, bool isInternal)
        {
            // Collects only the scans that keep at least one NVT after removal, so a host whose
            // every finding is compensated drops out of the summary table. If no worksheet survey
            // or no topic list is found, nothing is added here and an empty array is returned.
            List<OpenVas7Scan> retList = new List<OpenVas7Scan>();

            Survey ccwSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            if (ccwSurvey != null)
            {
                // get topics for the right type of scan - internal or external
                List<Topic> ccwTopics = null;
                // The topic id selects the part of the worksheet: CCW_11_2_3_INT for internal
                // scans, CCW_11_2_3_EXT for external ones.
                if (isInternal)
                {
                    ccwTopics = SurveyHelper.GetTopicWithId(ccwSurvey, "CCW_11_2_3_INT");
                }
                else
                {
                    ccwTopics = SurveyHelper.GetTopicWithId(ccwSurvey, "CCW_11_2_3_EXT");
                }

                if (ccwTopics != null)
                {
                    Dictionary<string, List<string>> ccw_IP_lists = new Dictionary<string, List<string>>();

                    // create a dictionary of NVT Names and a list of IPs that they apply to
                    foreach (Topic t in ccwTopics)
                    {
                        // Topics without a response are skipped, so an unanswered worksheet entry
                        // compensates nothing.
                        if (!string.IsNullOrEmpty(t.Response))
                        {
                            // Tag 0 is the NVT name and tags 1..n are IPs; a topic with only the
                            // name tag lists no hosts and is ignored.
                            if (t.Tags.Count > 1)
                            {
                                string nvt_name = t.Tags[0];
                                if (!ccw_IP_lists.ContainsKey(nvt_name))
                                {
                                    ccw_IP_lists.Add(nvt_name, new List<string>());
                                }
                                for (int i = 1; i < t.Tags.Count; i++)
                                {
                                    ccw_IP_lists[nvt_name].Add(t.Tags[i]);
                                }
                            }
                        }
                    }

                    // go through all the scans and the NVTs in the scans
                    foreach (OpenVas7Scan scan in scans)
                    {
                        // Matches are gathered first and removed afterwards, because removing from
                        // nvtList while a foreach enumerates it would throw
                        // InvalidOperationException.
                        List<OpenVas7Nvt> ccwNvtsToRemove = new List<OpenVas7Nvt>();

                        foreach (OpenVas7Nvt nvt in scan.nvtList)
                        {
                            // The name lookup and the IP check are both exact, case-sensitive
                            // string comparisons, so an NVT is removed only when the worksheet's
                            // name and IP text match the scan's exactly.
                            string one_nvt_name = nvt.nvtName;
                            // if the dictionary has a NVT of the same name as the scan, check to see if the IP is in the value's list
                            if (ccw_IP_lists.ContainsKey(one_nvt_name) && ccw_IP_lists[one_nvt_name].Contains(scan.ip))
                            {
                                ccwNvtsToRemove.Add(nvt);
                            }
                        }

                        // This edits the caller's scan objects, so the same lists passed later to
                        // AddHighOrMediumNvtTable no longer contain these NVTs.
                        foreach (OpenVas7Nvt nvt in ccwNvtsToRemove)
                        {
                            scan.nvtList.Remove(nvt);
                        }

                        if (scan.nvtList.Count > 0)
                        {
                            retList.Add(scan);
                        }
                    }
                }
            }

            // since we possibly removed an NVT with at least one risk, the scan totals aren't
            // guaranteed to reflect what is actually in the scan anymore. Recalculate.
            foreach (OpenVas7Scan scan in retList)
            {
                // Totals are rebuilt from the remaining NVTs. Example: one NVT with 2 high and 1
                // medium plus another with 0 high and 3 medium give totalIssuesHigh 2 and
                // totalIssuesMedium 4.
                scan.totalIssuesHigh = 0;
                scan.totalIssuesMedium = 0;
                scan.totalIssuesLow = 0;
                scan.totalIssuesFalsePositive = 0;
                foreach (OpenVas7Nvt nvt in scan.nvtList)
                {
                    scan.totalIssuesHigh += nvt.issuesHigh;
                    scan.totalIssuesMedium += nvt.issuesMedium;
                    scan.totalIssuesLow += nvt.issuesLow;
                    scan.totalIssuesFalsePositive += nvt.issuesFalsePositive;
                }
            }            

            return retList.ToArray();
        }

        /// <summary>
        /// Adds the 11.2.3 report section to the PCI Word doc
        /// </summary>
        /// <param name="doc">The PCI Word doc</param>
        /// <param name="surveys">The associated PCI Surveys</param>
        /// <param name="externalScans">External Vulnerabilty Scans</param>
        /// <param name="internalScans">Internal Vulnerability Scans</param>
        static public void AddReportSection(WordDocument doc, List<Survey> surveys, List<OpenVas7Scan> externalScans, List<OpenVas7Scan> internalScans)
        {
            // Add Header
            OfficeApiUtil.AddBookmark("Section2.11.1.1", doc);
            OfficeApiUtil.AddParagraph(doc, "2.11.1.1 Perform internal and external scans, and rescans as needed, after any significant change", "Heading41", PciEvidence._defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // Add PCI Explanation
            Paragraph preAmble = OfficeApiUtil.GetPCiDssRequirementParagraph("11.2.3", "Perform internal and external scans, and rescans as needed, after any significant change. Scans must be performed by qualified personnel.",
                DssSection11_2_3._defaultFontName, PciEvidence.BULLET_TEXT_SIZE);
            // The empty paragraphs placed between the requirement items act as blank lines inside
            // the bordered block. The list order passed to AddBorderedTextBlock below is the
            // display order.
            Paragraph dummyEmpty1 = new Paragraph();

            Paragraph section11_3_2 = OfficeApiUtil.GetPCiDssRequirementParagraph("11.2.3.a", "Internal and external scans, and rescans as needed, performed after any significant change.",
                DssSection11_2_3._defaultFontName, PciEvidence.BULLET_TEXT_SIZE);
            Paragraph dummyEmpty2 = new Paragraph();

            Paragraph section11_3_3 = OfficeApiUtil.GetPCiDssRequirementParagraph("11.2.3.b", "Scan process includes rescans until external and internal scans until vulnerability standards are met.",
                DssSection11_2_3._defaultFontName, PciEvidence.BULLET_TEXT_SIZE);
            Paragraph dummyEmpty3 = new Paragraph();

            Paragraph section11_3_1 = OfficeApiUtil.GetPCiDssRequirementParagraph("11.2.3.c", "Scans are to be performed by a qualified internal resource or a qualified external third party, and if applicable, organization independence of " +
                "the tester exists (not required to be a QSA or ASV).",
                DssSection11_2_3._defaultFontName, PciEvidence.BULLET_TEXT_SIZE);
            Paragraph dummyEmpty4 = new Paragraph();

            // add guidance
            Paragraph guidance = OfficeApiUtil.GetPCiDssGuidanceParagraph("The determination of what constitutes a significant change is highly dependent on the configuration of a given environment. If an upgrade " +
                "or modification could allow access to cardholder data or affect the security of the cardholder data environment, then it could be considered significant. Scanning an " +
                "environment after any significant changes are made ensures that changes were completed appropriately such that the security of the environment was not compromised as a result of the change. " +
                "All system components affected by the change will need to be scanned.", _defaultFontName, PciEvidence.BULLET_TEXT_SIZE);

            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { preAmble, dummyEmpty1, section11_3_2, dummyEmpty2, section11_3_3, dummyEmpty3, section11_3_1, dummyEmpty4, guidance });

            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // A null or empty external list skips the whole external block, including its sub
            // header.
            if (externalScans != null && externalScans.Count > 0)
            {
                // add the sub header
                OfficeApiUtil.AddParagraph(doc, "External Vulnerability Scan", HorizontalAlignmentType.Both, _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, true, true);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                OfficeApiUtil.AddParagraph(doc, "As part of our routine procedure to ensure protection from external threats, we have conducted an external vulnerability scan. " +
                    "The following external IP addresses were scanned and accessed:", HorizontalAlignmentType.Both, _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, false, false);

                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                // Compensated NVTs are removed here, before the table call below, and scans left
                // with no NVTs are left out of the summary table.
                ReportOpenVas7.AddSummaryHostsTable(doc, RemoveCompensatedNvts(externalScans, surveys, false));

                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                // Receives the original list, whose scans now hold the reduced NVT lists produced
                // by the removal above.
                AddHighOrMediumNvtTable(doc, externalScans, false);
            }

            // This spacer is added even when the external block was skipped.
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            if (internalScans != null && internalScans.Count > 0)
            {
                // add the sub header
                OfficeApiUtil.AddParagraph(doc, "Internal Vulnerability Scan", HorizontalAlignmentType.Both, _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, true, true);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                OfficeApiUtil.AddParagraph(doc, "As part of our routine procedure to ensure protection from internal threats, we have conducted an internal vulnerability scan. " +
                    "The following internal IP addresses were scanned and accessed:", HorizontalAlignmentType.Both, _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, false, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                // Same flow as the external block, with isInternal true so the CCW_11_2_3_INT
                // worksheet topics apply.
                ReportOpenVas7.AddSummaryHostsTable(doc, RemoveCompensatedNvts(internalScans, surveys, true));

                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                AddHighOrMediumNvtTable(doc, internalScans, true);
            }

            // Null and empty both count as no scan, matching the guards above, so this message
            // appears only when neither block was written.
            if ((externalScans == null || externalScans.Count == 0) && (internalScans == null || internalScans.Count == 0))
            {
                OfficeApiUtil.AddParagraph(doc, "Neither an external vulnerability scan nor internal vulnerability scan was performed as part of this assessment.", HorizontalAlignmentType.Both,
                    _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, true, true);
            }
        }

        /// <summary>
        /// Writes either one explanatory paragraph followed by a per-host table of High and Medium
        /// results, or a single line saying there are none. The choice rests on each scan's
        /// totalIssuesHigh and totalIssuesMedium, while the table rows come from each result's
        /// severity string.
        /// </summary>
        static private void AddHighOrMediumNvtTable(WordDocument doc, List<OpenVas7Scan> scans, bool isInternalVulnscan)
        {
            // Set when any scan has a high or medium total; one such scan is enough to take the
            // table branch.
            bool high = false, medium = false;

            foreach (OpenVas7Scan scan in scans)
            {
                if (scan.totalIssuesHigh > 0)
                {
                    high = true;
                }
                if (scan.totalIssuesMedium > 0)
                {
                    medium = true;
                }
            }

            if (high | medium)
            {
                // add the bottom summary
                Run explanation1 = OfficeApiUtil.CreateRun("The following high and medium risk issues were detected.  Further details and low risk issues can be found in the ",
                    _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, false, false);
                // The run text names the internal or the external detail report. Only this run and
                // linkRun2 get the extra trailing true argument to CreateRun.
                Run linkRun = OfficeApiUtil.CreateRun(isInternalVulnscan == true ? "Internal Vulnerability Scan Detail" : "External Vulnerability Scan Detail", _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, false, false, true);
                Run explanation2 = OfficeApiUtil.CreateRun(" report.  Issues that have been investigated and marked as either false positives or with compensating controls are marked non-issues with entries in the ",
                    _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, false, false);
                Run linkRun2 = OfficeApiUtil.CreateRun("Compensating Controls Worksheet", _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, false, false, true);
                Run explanation3 = OfficeApiUtil.CreateRun(".", _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, false, false);
                // The five runs are joined in this order into one paragraph, so the sentence reads
                // on without a break around the two named reports.
                Paragraph para = new Paragraph();
                para.Add(explanation1);
                para.Add(linkRun);
                para.Add(explanation2);
                para.Add(linkRun2);
                para.Add(explanation3);
                doc.Body.Add(para);

                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                // go back and add the table for everything
                Color tableBorderColor = new Color(System.Drawing.Color.FromArgb(204, 204, 204));
                // White is set on every data-cell run, which is drawn over the HighColor or
                // MediumColor row background.
                Color issueColor = new Color("White");

                foreach (OpenVas7Scan scan in scans)
                {
                    // Scans with only low or false-positive totals get no heading and no table.
                    if (scan.totalIssuesHigh > 0 || scan.totalIssuesMedium > 0)
                    {
                        // Row 0 is the header row, so data rows start at index 1. Each result adds
                        // two rows, so the pairs sit at rows 1-2, 3-4 and so on, and SetRowColor
                        // below relies on this count.
                        int rowNumber = 1;

                        OfficeApiUtil.AddParagraph(doc, scan.ip, "Heading41", PciEvidence._defaultFontName);
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);

                        //Table: Vulnerabilities issue
                        // create the table                        
                        Table table = new Table(StandardBorderStyle.Single);
                        table.Width = new Width(TableWidthUnit.Percent, 100);
                        table.CellRightMargin = new Width(TableWidthUnit.Twip, 50);
                        table.TopBorder.Color = tableBorderColor;
                        table.RightBorder.Color = tableBorderColor;
                        table.BottomBorder.Color = tableBorderColor;
                        table.LeftBorder.Color = tableBorderColor;

                        // Widths for the Issue and CCW columns; every row gets the same array, so
                        // the columns line up.
                        int[] widths = new int[] { 80, 20 };

                        // add the header row
                        OfficeApiUtil.AddRowToTable(table, new string[] { "Issue", "CCW" }, HorizontalAlignmentType.Both, _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, true, false, widths, ShadingPattern.Clear);

                        foreach (OpenVas7Nvt nvt in scan.nvtList)
                        {
                            foreach (OpenVas7Result result in nvt.resultList)
                            {
                                // Exact, case-sensitive match; results with any other severity,
                                // such as "Low", add no rows.
                                if (result.severity == "High" || result.severity == "Medium")
                                {
                                    // add the risk cell
                                    Run severityRun = OfficeApiUtil.CreateRun(result.severity, _defaultFontName, PciEvidence.LIST_VALUE_TEXT_SIZE, true, false);
                                    // The first row's first cell holds the severity, then " (CVSS:
                                    // " plus the score and ")", then the port text. For example, a
                                    // High result reads "High (CVSS: " followed by its score.
                                    Run cvssRun = OfficeApiUtil.CreateRun(" (CVSS: " + result.cvss.ToString() + ")", _defaultFontName, PciEvidence.LIST_VALUE_TEXT_SIZE, false, false);
                                    severityRun.Color = new RunContentColor(issueColor);
                                    cvssRun.Color = new RunContentColor(issueColor);
                                    Paragraph cellvalue1 = new Paragraph();
                                    cellvalue1.Add(severityRun);
                                    cellvalue1.Add(cvssRun);

                                    Run portRun = null;
                                    // A port of 0 or below gives an empty run, so no port text is
                                    // shown.
                                    if (nvt.port > 0) portRun = OfficeApiUtil.CreateRun(nvt.portDisplay, _defaultFontName, PciEvidence.LIST_VALUE_TEXT_SIZE, false, false);
                                    else portRun = OfficeApiUtil.CreateRun("", _defaultFontName, PciEvidence.LIST_VALUE_TEXT_SIZE, false, false);
                                    portRun.Color = new RunContentColor(issueColor);
                                    Paragraph cellvalue2 = new Paragraph();
                                    cellvalue1.Add(portRun);

                                    // add the vulnerability cell
                                    string cellValue = "NVT: " + nvt.nvtName + " (OID: " + nvt.nvtOid + ")";
                                    // The NVT name and OID go in the second row of the pair, below
                                    // the severity row.
                                    Run cellRun = OfficeApiUtil.CreateRun(cellValue, _defaultFontName, PciEvidence.LIST_VALUE_TEXT_SIZE, false, false);
                                    cellRun.Color = new RunContentColor(issueColor);
                                    Paragraph cellvalue1a = new Paragraph();
                                    cellvalue1a.Add(cellRun);
                                    // cellvalue2 and cellvalue2a hold no runs, so the CCW column
                                    // cells are written empty.
                                    Paragraph cellvalue2a = new Paragraph();

                                    Row row1 = OfficeApiUtil.AddRowToTable(table, new Paragraph[] { cellvalue1, cellvalue2 }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Both, HorizontalAlignmentType.Both },
                                        _defaultFontName, PciEvidence.LIST_VALUE_TEXT_SIZE, false, false, widths, ShadingPattern.Clear);
                                    Row row2 = OfficeApiUtil.AddRowToTable(table, new Paragraph[] { cellvalue1a, cellvalue2a }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Both, HorizontalAlignmentType.Both },
                                        _defaultFontName, PciEvidence.LIST_VALUE_TEXT_SIZE, false, false, widths, ShadingPattern.Clear);

                                    // White is only a fallback, because the severity filter above
                                    // guarantees one of the two colours below is chosen.
                                    System.Drawing.Color rowColor = System.Drawing.Color.White;
                                    if (result.severity == "High") rowColor = HighColor;
                                    else if (result.severity == "Medium") rowColor = MediumColor;

                                    // merge and set colors
                                    OfficeApiUtil.SetCellBorders(row1, 0, true, true, false, true);
                                    OfficeApiUtil.SetCellBorders(row1, 1, true, true, false, true);

                                    OfficeApiUtil.SetCellBorders(row2, 0, false, true, true, true);
                                    OfficeApiUtil.SetCellBorders(row2, 1, false, true, true, true);

                                    // Both rows of the pair take the same colour, and then
                                    // rowNumber moves past them.
                                    OfficeApiUtil.SetRowColor(table, rowNumber, rowColor);
                                    OfficeApiUtil.SetRowColor(table, rowNumber + 1, rowColor);

                                    rowNumber += 2;
                                }
                            }
                        }
                        
                        // Apply table style, desired color is not an exact match but custom colors did not work / look that good 
                        PciEvidence.ApplyBlueTableStyleWithoutBanding(table);

                        // Add table to document
                        doc.Body.Add(table);
                        // The table is added to the body only after all its rows and its style are
                        // set, followed by a blank line before the next host.
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);
                    }
                }
            }
            else
            {
                // Shown only when no scan has a high or medium total, so no per-host heading or
                // table is written.
                OfficeApiUtil.AddParagraph(doc, "No high or medium risks were identified. Further details of low risk issues can be found in the Vulnerability Scan Detail report.", HorizontalAlignmentType.Both,
                    _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, true, true);
            }
        }
    }
}
