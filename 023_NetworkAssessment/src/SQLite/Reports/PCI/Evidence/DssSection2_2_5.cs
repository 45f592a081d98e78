/*
 * Writes the PCI DSS 2.2.5 evidence section in three survey-driven stages, and each stage depends
 * on a survey found by title. First comes a fixed callout with the requirement, its test
 * procedures and the guidance. Next, if the cardholder data environment survey exists, a table
 * lists the sampled computers answered as part of the CDE. Then the necessary-services worksheet
 * decides the result. If no "NO" answer appears across topics CDENS_1002 to CDENS_1005, a single
 * "no unnecessary functionality" paragraph closes the section. Otherwise, compensating-controls
 * topics CCW_2_2_5 of the types driver, startup, feature or file system are listed in red under a
 * warning, but only if at least one of them qualifies.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    /// <summary>
    /// Section 2.2.1.5: Remove all unnecessary functionality.
    /// </summary>
    public static class DssSection2_2_5
    {
        // -----------------------------------------------------------------
        // Section 2.2.1.5
        // -----------------------------------------------------------------

        /// <summary>Section 2.2.1.5 — Remove all unnecessary functionality.</summary>
        public static void AddReportSection(
            WordDocument doc,
            List<NetworkAssessment.Survey.Model.Survey> surveys,
            AssessmentData ad)
        {
            OfficeApiUtil.AddBookmark("Section2.2.1.5", doc);
            OfficeApiUtil.AddParagraph(doc,
                "2.2.1.5 Remove all unnecessary functionality",
                "Heading41", PciEvidence._defaultFontName);

            // PCI requirement callout
            var pciReq = new List<Paragraph>();
            pciReq.Add(OfficeApiUtil.GetPCiDssRequirementParagraph("2.2.5",
                "Remove all unnecessary functionality, such as scripts, drivers, features, subsystems, file systems, and unnecessary web servers.",
                PciEvidence._defaultFontName, 22));
            // Empty paragraphs between items act as blank lines inside the bordered block.
            pciReq.Add(new Paragraph());
            pciReq.Add(OfficeApiUtil.GetPCiDssRequirementParagraph("2.2.5.a",
                "Select a sample of system components and inspect the configurations to verify that all unnecessary functionality (for example, scripts, drivers, features, subsystems, file systems, etc.) is removed.",
                PciEvidence._defaultFontName, 22));
            pciReq.Add(new Paragraph());
            pciReq.Add(OfficeApiUtil.GetPCiDssRequirementParagraph("2.2.5.b",
                "Examine the documentation and security parameters to verify enabled functions are documented and support secure configuration.",
                PciEvidence._defaultFontName, 22));
            pciReq.Add(new Paragraph());
            pciReq.Add(OfficeApiUtil.GetPCiDssRequirementParagraph("2.2.5.c",
                "Examine the documentation and security parameters to verify that only documented functionality is present on the sampled system components.",
                PciEvidence._defaultFontName, 22));
            pciReq.Add(new Paragraph());
            pciReq.Add(OfficeApiUtil.GetPCiDssGuidanceParagraph(
                "Unnecessary functions can provide additional opportunities for malicious individuals to gain access to a system. By removing unnecessary functionality, organizations can focus on securing the functions that are required and reduce the risk that unknown functions will be exploited. Including this in server-hardening standards and processes addresses the specific security implications associated with unnecessary functions (for example, by removing/disabling FTP or the web server if the server will not be performing those functions).",
                PciEvidence._defaultFontName, 22));
            OfficeApiUtil.AddBorderedTextBlock(doc, pciReq);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // ---- Sampled systems table (CDE_1000) ----
            NetworkAssessment.Survey.Model.Survey cdeSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys,
                PciConstants.TITLE_CARDHOLDERDATAENVIRONMENT);
            // A missing CDE survey skips only the sampled systems table; the analysis stages below
            // still run.
            if (cdeSurvey != null)
            {
                OfficeApiUtil.AddParagraph(doc, "Sampled Systems",
                    HorizontalAlignmentType.Justify,
                    PciEvidence._defaultFontName, 22, true, true);
                OfficeApiUtil.AddEmptyParagraph(doc);

                // Build the sampled systems table
                var computerIdList = new List<int>();
                Table sampledSystemsTable = new Table(Independentsoft.Office.Word.StandardBorderStyle.Plain4_Accent1);
                int[] widthsSampledSystems = { 25, 25, 25, 25 };
                sampledSystemsTable.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
                sampledSystemsTable.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
                sampledSystemsTable.Width = new Width(TableWidthUnit.Pct, 100);
                sampledSystemsTable.Layout = TableLayout.Autofit;
                OfficeApiUtil.AddRowToTable(sampledSystemsTable,
                    new string[] { "IP Addresses", "Computer Name", "Operating System", "Part of Cardholder Data Environment" },
                    HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, true, false, widthsSampledSystems);

                // The CDE_1000 topics are collected from every survey in the list, not only from
                // cdeSurvey.
                List<Topic> cdeTopics = SurveyHelper.GetTopicWithId(surveys, "CDE_1000");
                foreach (Topic topic in cdeTopics)
                {
                    // Tags[0] must hold a numeric computer id. A non-numeric value makes
                    // Convert.ToInt32 throw; the catch below logs the error and the topic adds no
                    // row.
                    if (topic.Tags.Count > 0)
                    {
                        try
                        {
                            int cid = Convert.ToInt32(topic.Tags[0]);
                            if (!computerIdList.Contains(cid))
                            {
                                computerIdList.Add(cid);
                            }

                            Computer tmpComputer = ad.GetComputerDetails(cid, AssessmentData.ComputerParts.Base);
                            // A null response counts as "No", so a topic without an answer never
                            // produces a row.
                            string isPartCDE = "No";
                            if (topic.Response != null)
                            {
                                isPartCDE = topic.Response;
                            }

                            // The comparison ignores letter case, so "no" and "No" are both left
                            // out. Any other answer, such as "Yes", is shown as given in the last
                            // column.
                            if (isPartCDE.ToUpper() == "NO")
                            {
                                continue;
                            }

                            // Row values come from the Base details of the computer looked up for
                            // this id: IP addresses, name and the OS value.
                            OfficeApiUtil.AddRowToTable(sampledSystemsTable,
                                new string[] { tmpComputer.IpAddresses, tmpComputer.Name, tmpComputer.osBestValue, isPartCDE },
                                new HorizontalAlignmentType[] {
                                    HorizontalAlignmentType.Justify,
                                    HorizontalAlignmentType.Justify,
                                    HorizontalAlignmentType.Justify,
                                    HorizontalAlignmentType.Justify },
                                PciEvidence._defaultFontName, 22, false, false, widthsSampledSystems);
                        }
                        catch (Exception e)
                        {
                            ReportLogger.Log("Error adding row: " + e);
                        }
                    }
                }

                PciEvidence.ApplyBlueTableStyle(sampledSystemsTable);
                doc.Body.Add(sampledSystemsTable);
                OfficeApiUtil.AddEmptyParagraph(doc);
            }

            // ---- Necessary functions worksheet (CDENS) ----
            NetworkAssessment.Survey.Model.Survey necessaryFunctionWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys,
                PciConstants.TITLE_CARDHOLDERDATAENVIRONMENTNECESSARYSERVICES);

            // Without the necessary-services worksheet, the section stops after the sampled
            // systems table, with no analysis heading.
            if (necessaryFunctionWorksheet == null) return;

            OfficeApiUtil.AddParagraph(doc, "Analysis",
                HorizontalAlignmentType.Justify,
                PciEvidence._defaultFontName, 22, true, true);
            OfficeApiUtil.AddEmptyParagraph(doc);
            OfficeApiUtil.AddParagraph(doc,
                "We have compared the list of system functionality to verify on the functionality required to perform the documented system roles are enabled.",
                HorizontalAlignmentType.Justify,
                PciEvidence._defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc);

            bool hasNoResponse = false;
            // If the worksheet has no categories, hasNoResponse stays false and the section
            // reports that no unnecessary functionality was found.
            if (necessaryFunctionWorksheet.Categories != null)
            {
                var topics = new List<Topic>();
                topics.AddRange(SurveyHelper.GetTopicWithId(necessaryFunctionWorksheet, "CDENS_1002"));
                topics.AddRange(SurveyHelper.GetTopicWithId(necessaryFunctionWorksheet, "CDENS_1003"));
                topics.AddRange(SurveyHelper.GetTopicWithId(necessaryFunctionWorksheet, "CDENS_1004"));
                topics.AddRange(SurveyHelper.GetTopicWithId(necessaryFunctionWorksheet, "CDENS_1005"));

                foreach (Topic t in topics)
                {
                    // One "NO" answer, in any letter case, in any of the four topics is enough to
                    // switch to the compensating-controls stage; the loop stops at the first one.
                    if (t.Response != null && t.Response.ToUpper() == "NO")
                    {
                        hasNoResponse = true;
                        break;
                    }
                }
            }

            // Every answer other than "NO", including unanswered topics, leads here. The paragraph
            // refers the reader to the Necessary Functions worksheet and ends the section.
            if (!hasNoResponse)
            {
                var p = new Paragraph();
                p.Add(OfficeApiUtil.CreateRun("No unnecessary functionality was found in the sampled systems. See the ", PciEvidence._defaultFontName, 22, true, false));
                p.Add(OfficeApiUtil.CreateRun("Necessary Functions", PciEvidence._defaultFontName, 22, true, false, true));
                p.Add(OfficeApiUtil.CreateRun(" Worksheet for detailed information.", PciEvidence._defaultFontName, 22, true, false));
                doc.Body.Add(p);
                return;
            }

            // ---- Compensating controls worksheet ----
            NetworkAssessment.Survey.Model.Survey compControlWorksheetSurvey = SurveyHelper.GetFirstSurveyWithTitle(
                surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

            // With unnecessary functionality found but no compensating-controls survey, the
            // section ends after the analysis text, with no table and no warning.
            if (compControlWorksheetSurvey == null) return;

            Table systemFeaturesToRemoveTable = new Table(Independentsoft.Office.Word.StandardBorderStyle.Plain4_Accent1);
            int[] widths = { 25, 25, 25, 25 };
            // The header has three cells while data rows have four. The third header cell gets 50
            // so the header still adds up to 100 like the rows.
            int[] headerWidths = { 25, 25, 50 };
            systemFeaturesToRemoveTable.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            systemFeaturesToRemoveTable.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
            systemFeaturesToRemoveTable.Width = new Width(TableWidthUnit.Pct, 100);
            systemFeaturesToRemoveTable.Layout = TableLayout.Autofit;

            Row hdrRow = OfficeApiUtil.AddRowToTable(systemFeaturesToRemoveTable,
                new string[] { "IP Addresses", "Computer Name", "Marked for Removal" },
                HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, true, false, headerWidths);
            // Makes "Marked for Removal" span two grid columns, so the three header cells line up
            // over the four data columns. Any exception here is ignored and the header keeps its
            // default layout.
            try { (hdrRow.Content[2] as Cell).GridSpan = 2; }
            catch (Exception) { }

            // Only these configuration types are listed; topics of any other type in Tags[4] are
            // skipped.
            var disallowedTypes = new List<string> { "Driver", "Startup", "Feature", "File System" };
            List<Topic> ccwTopics = SurveyHelper.GetTopicWithId(compControlWorksheetSurvey, "CCW_2_2_5");

            foreach (Topic t in ccwTopics)
            {
                // A topic is kept only if its response is empty and it has at least five tags. For
                // example, a topic with four tags or any answer text adds no row.
                if (!string.IsNullOrEmpty(t.Response) || t.Tags.Count <= 4) continue;
                try
                {
                    int cid = Convert.ToInt32(t.Tags[0]);
                    string isMarkedRemove = t.Tags[1];
                    string key = t.Tags[2];
                    string displayText = t.Tags[3];
                    // Tag layout: [0] computer id, [1] removal mark, [2] key, [3] display text,
                    // [4] configuration type. A non-numeric id throws, and the empty catch drops
                    // that topic.
                    string configType = t.Tags[4];

                    if (!disallowedTypes.Contains(configType)) continue;

                    Row nRow = OfficeApiUtil.AddRowToTable(systemFeaturesToRemoveTable,
                        new string[] { displayText, key, configType, isMarkedRemove },
                        new HorizontalAlignmentType[] {
                            HorizontalAlignmentType.Justify,
                            HorizontalAlignmentType.Justify,
                            HorizontalAlignmentType.Justify,
                            HorizontalAlignmentType.Justify },
                        PciEvidence._defaultFontName, 22, false, false, widths);
                    // Each listed row is coloured red to mark it as functionality still present.
                    OfficeApiUtil.SetRowTextColor(nRow, "red");
                }
                catch (Exception) { }
            }

            // Content holds the header row, so a count above 1 means at least one feature row was
            // added. When none was added, the red warning and the table are both left out.
            if (systemFeaturesToRemoveTable.Content.Count > 1)
            {
                OfficeApiUtil.AddParagraph(doc,
                    "The following unnecessary functionality was found and is marked for removal:",
                    HorizontalAlignmentType.Justify,
                    PciEvidence._defaultFontName, 22, true, false, new Independentsoft.Office.Word.Color("red"));
                OfficeApiUtil.AddEmptyParagraph(doc);
                PciEvidence.ApplyBlueTableStyle(systemFeaturesToRemoveTable);
                doc.Body.Add(systemFeaturesToRemoveTable);
            }
        }
    }
}
