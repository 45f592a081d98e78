/*
 * Writes the PCI DSS 2.2.5 evidence section ("remove all unnecessary functionality") into a Word
 * document, in a fixed order: a bookmark and heading, a bordered block with the requirement text
 * and guidance, an optional table of sampled systems, then an optional analysis. The
 * sampled-systems table draws on topics with id CDE_1000, looked up across all surveys, and on
 * computer details from the assessment data. The analysis reads four yes/no topics from the
 * necessary-services survey. If any of them is answered no, it lists the unreviewed driver,
 * startup, feature and file-system findings from the compensating controls worksheet in red. The
 * caller's hasIssues and areMitigated flags are only ever pushed toward "issues found, not
 * mitigated", never reset.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_2.Section2Sub
{
    class Section2_2_5
    {
        /// <summary>
        /// Key group for every IL8NHelper lookup below; each lookup pairs it with an S-number and
        /// falls back to the given English text.
        /// </summary>
        static string category = "Section2_2_5";
        /// <summary>
        /// Passed to every requirement and guidance paragraph helper in the bordered block.
        /// </summary>
        static string Maincategory = "Evidence Report";
        /// <summary>
        /// Appends directly to doc, so calling order among sections decides where this text lands.
        /// hasIssues is set to true when any necessary-services check is answered no. areMitigated
        /// is set to false only when the removal table gets data rows; otherwise both keep the
        /// caller's values.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, ref bool hasIssues, ref bool areMitigated)
        {
            // Placed before the heading so the bookmark marks the start of the section.
            OfficeWordAPIUtil.AddBookmark("Section2.2.1.5", doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Heading 3 is used for this title and for the later "Sampled Systems" and "Analysis"
            // headings.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.2.1.5 - Remove all unnecessary functionality"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<Paragraph> parList = new List<Paragraph>();
            // The leading space keeps the requirement number from running into whatever the helper
            // puts before it.
            parList.Add(OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "2.2.5"), IL8NHelper._getstring(category, "S3", "Remove all unnecessary functionality, such as scripts, drivers, features, subsystems, file systems, and unnecessary web servers."), Maincategory));
            // Blank paragraphs separate the requirement entries inside the bordered block.
            parList.Add(new Independentsoft.Office.Word.Paragraph());
            parList.Add(OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S4", "2.2.5.a"), IL8NHelper._getstring(category, "S5", "Select a sample of system components and inspect the configurations to verify that all unnecessary functionality (for example, scripts, drivers, features, subsystems, file systems, etc.) is removed."), Maincategory));
            parList.Add(new Independentsoft.Office.Word.Paragraph());
            parList.Add(OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S6", "2.2.5.b"), IL8NHelper._getstring(category, "S7", "Examine the documentation and security parameters to verify enabled functions are documented and support secure configuration."), Maincategory));
            parList.Add(new Independentsoft.Office.Word.Paragraph());
            parList.Add(OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S8", "2.2.5.c"), IL8NHelper._getstring(category, "S9", "Examine the documentation and security parameters to verify that only documented functionality is present on the sampled system components."), Maincategory));
            parList.Add(new Independentsoft.Office.Word.Paragraph());
            // Guidance goes last in the block, after 2.2.5, 2.2.5.a, 2.2.5.b and 2.2.5.c.
            parList.Add(OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S10", "Unnecessary functions can provide additional opportunities for malicious individuals to gain access to a system. By removing unnecessary functionality, organizations can focus on securing the functions that are required and reduce the risk that unknown functions will be exploited. Including this in server-hardening standards and processes addresses the specific security implications associated with unnecessary functions (for example, by removing/disabling FTP or the web server if the server will not be performing those functions)."), Maincategory));

            // All of parList is rendered as one bordered block, in list order.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, parList);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // This survey only gates whether the table is built; the CDE_1000 topics are then
            // searched across every survey in the list.
            Survey.Model.Survey cardholderSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENT);
            if (cardholderSurvey != null)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S11", "Sampled Systems"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                /*
                 * Build a table with the servers and their services
                 */
                List<int> computerIds = new List<int>();

                // Four equal columns of 25 each; the same widths are used for the header and the
                // data cells.
                Table table = OfficeWordAPIUtil.BasicTable();

                //Column width of 25%
                int[] sw = { 25, 25, 25, 25 };

                //Create the header row
                Cell IPAddress = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "IP Address"), HorizontalAlignmentType.Center, true, false, false, sw[0], "center");
                // Header cells are centered and pass "center" as their last argument, while data
                // cells below pass an empty string.
                Cell ComputerName = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Computer Name"), HorizontalAlignmentType.Center, true, false, false, sw[1], "center");
                Cell OperatingSystem = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Operating System"), HorizontalAlignmentType.Center, true, false, false, sw[2], "center");
                Cell OSCategory = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Part of Cardholder Data Environment"), HorizontalAlignmentType.Center, true, false, false, sw[3], "center");

                Row headerRow = new Row();
                headerRow.Add(IPAddress);
                headerRow.Add(ComputerName);
                headerRow.Add(OperatingSystem);
                headerRow.Add(OSCategory);

                // The header is inserted at position 0 so it stays above every data row.
                OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow, 0);

                // Runs after the row is already in the table, acting on the same row object.
                OfficeWordAPIUtil.RowAddMargin(headerRow);
                // Each CDE_1000 topic stands for one system; its Tags carry the identifying data
                // for the row.
                foreach (Topic cdeZoneTopic in SurveyHelper.GetTopicWithId(surveys, "CDE_1000"))
                {
                    // Topics without tags are skipped, since every row is built from tag values.
                    if (cdeZoneTopic.Tags.Count > 0)
                    {

                        try
                        {
                            // A missing response counts as "No", so untagged or unanswered systems
                            // never show up.
                            string isCdeZoneResponse = "No";
                            if (cdeZoneTopic.Response != null)
                            {
                                isCdeZoneResponse = cdeZoneTopic.Response;
                            }

                             // The comparison ignores case; for example, "no", "No" and "NO" all
                             // skip the system.
                             if (isCdeZoneResponse.ToUpper() == "NO")
                            {
                                continue;
                            }

                            // Only YES is localized; any other answer, such as "Maybe", passes
                            // through unchanged into the fourth column.
                            if (isCdeZoneResponse.ToUpper() == "YES")
                                isCdeZoneResponse = IL8NHelper._getstring(category, "S25", "Yes");


                            Cell cell = null, cell2 = null, cell3 = null, cell4 = null;
                            // NONAD topics carry their own data in Tags: index 1 fills the IP
                            // column and index 3 the name column. They have no OS, so "N/A" is
                            // shown. Fewer than four tags throws, which the catch below logs, and
                            // the row is dropped.
                            if (cdeZoneTopic.Tags.Contains("NONAD"))
                            {
                                cell = OfficeWordAPIUtil.CreateCell(cdeZoneTopic.Tags[1], HorizontalAlignmentType.Center, false, false, false, sw[0], "");
                                cell2 = OfficeWordAPIUtil.CreateCell(cdeZoneTopic.Tags[3], HorizontalAlignmentType.Center, false, false, false, sw[1], "");
                                cell3 = OfficeWordAPIUtil.CreateCell("N/A", HorizontalAlignmentType.Center, false, false, false, sw[2], "");
                                cell4 = OfficeWordAPIUtil.CreateCell(isCdeZoneResponse, HorizontalAlignmentType.Center, false, false, false, sw[3], "");

                            }
                            else
                            {
                                // Otherwise Tags[0] must be a numeric computer id; a non-numeric
                                // tag throws FormatException and the row is dropped.
                                int key = System.Convert.ToInt32(cdeZoneTopic.Tags[0]);
                                // The id list keeps each computer once, even if several topics
                                // point to it.
                                if (!computerIds.Contains(key))
                                {
                                    computerIds.Add(key);
                                }

                                // Only the base parts of the computer are requested, which supply
                                // the IP addresses, name and best OS value used below.
                                Computer comp = ad.GetComputerDetails(key, AssessmentData.ComputerParts.Base);

                                cell = OfficeWordAPIUtil.CreateCell(comp.IpAddresses, HorizontalAlignmentType.Center, false, false, false, sw[0], "");
                                cell2 = OfficeWordAPIUtil.CreateCell(comp.Name, HorizontalAlignmentType.Center, false, false, false, sw[1], "");
                                cell3 = OfficeWordAPIUtil.CreateCell(comp.osBestValue, HorizontalAlignmentType.Center, false, false, false, sw[2], "");
                                cell4 = OfficeWordAPIUtil.CreateCell(isCdeZoneResponse, HorizontalAlignmentType.Center, false, false, false, sw[3], "");

                            }


                            // The row is built only after all four cells succeed, so a failure
                            // never leaves a partial row in the table.
                            Row row = new Row();
                            row.Add(cell);
                            row.Add(cell2);
                            row.Add(cell3);
                            row.Add(cell4);

                            OfficeWordAPIUtil.AddRowToTable(table, row, 1);
                        }
                        catch (System.Exception ex)
                        {
                            // The failure is logged and the loop moves on to the next topic.
                            ReportLogger.Log("Error adding row: " + ex.ToString());
                        }
                    }
                }

                // The table is added even when no topic produced a row, leaving only the header.
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

            }

            /*
             * The next is a list of necessary services if this is a known system
             */
            Survey.Model.Survey unnecessaryServicesSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENTNECESSARYSERVICES);
            // The analysis is written only when the necessary-services survey is present;
            // otherwise the section ends after the table.
            if (unnecessaryServicesSurvey != null)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S16", "Analysis"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Introductory text for the analysis, written before the verdict.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S17", "We have compared the list of system functionality to verify on the functionality required to perform the documented system roles are enabled."), HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                //Are there Unnecessary Services on this System?
                bool hasUnwantedRoles = false;
                // With no categories, hasUnwantedRoles stays false and the clean-result paragraph
                // is written.
                if (unnecessaryServicesSurvey.Categories != null)
                {

                    List<Topic> checkTopics = new List<Topic>();
                    // Four check topics are gathered into one list. Any of them answered "no" (any
                    // case) marks unwanted roles. Null responses are ignored.
                    checkTopics.AddRange(SurveyHelper.GetTopicWithId(unnecessaryServicesSurvey, "CDENS_1002"));
                    checkTopics.AddRange(SurveyHelper.GetTopicWithId(unnecessaryServicesSurvey, "CDENS_1003"));
                    checkTopics.AddRange(SurveyHelper.GetTopicWithId(unnecessaryServicesSurvey, "CDENS_1004"));
                    checkTopics.AddRange(SurveyHelper.GetTopicWithId(unnecessaryServicesSurvey, "CDENS_1005"));

                    foreach (var checkTopic in checkTopics)
                    {
                        if (checkTopic.Response != null && checkTopic.Response.ToUpper() == "NO")
                        {
                            hasUnwantedRoles = true;
                            // One "no" is enough, so the scan stops at the first hit.
                            break;
                        }
                    }

                }

                // Clean result: one paragraph made of three runs, where the middle run, the
                // worksheet name, differs from the others only in its last formatting flag.
                if (hasUnwantedRoles == false)
                {
                    Paragraph par = new Independentsoft.Office.Word.Paragraph();

                    Run run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S18", "No unnecessary functionality was found in the sampled systems. See the"), true, false, false);
                    Run run3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S19", "Necessary Functions"), true, false, true);
                    Run run5 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S20", " Worksheet for detailed information."), true, false, false);

                    // Add the run to the paragraph.  
                    par.Add(run1);
                    par.Add(run3);
                    par.Add(run5);

                    doc.Body.Add(par);
                }
                else
                {
                    // Set as soon as a check fails, even if the worksheet below is missing or
                    // yields no rows.
                    hasIssues = true;
                    // Unnecessary services on this computers!
                    Survey.Model.Survey compensatingControlSurveySection = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

                    // Without the compensating controls worksheet, nothing further is written for
                    // the failed checks.
                    if (compensatingControlSurveySection != null)
                    {
                        // This table is 3 columns, but Segments after the first must be 3 in length.  Adding another Segment for the third column, but then
                        // floating the bottom due to shifting right (the first two columns were getting squished
                        Table table = OfficeWordAPIUtil.BasicTable();

                        // computer name/nic/driver, etc
                        int[] sw = { 25, 25, 25, 25 };

                        // Override for certain tables it's two columns(computer name/ip address) and then a combination of driver/aggregated tags and service
                        int[] swNarrow = { 25, 25, 50 };

                        // IP Address table had issues being squished on long driver names.  Not sure if the best solutino but going to try this
                        table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 50);
                        // Both cell margins are set as percentages, together with a fixed layout,
                        // so long driver names don't squeeze the first two columns.
                        table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 50);
                        // Dxa is in twentieths of a point, so 100 is a nominal width; the fixed
                        // layout and the cell widths decide the actual column sizes.
                        table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 100);
                        table.Layout = Independentsoft.Office.Word.Tables.TableLayout.Fixed;

                        //Create the header row
                        Cell IPAddress = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "IP Address"), HorizontalAlignmentType.Center, true, false, false, swNarrow[0], "center");
                        Cell ComputerName = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S22", "Computer Name"), HorizontalAlignmentType.Center, true, false, false, swNarrow[1], "center");
                        Cell RemovalCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S23", "Marked for Removal"), HorizontalAlignmentType.Center, true, false, false, swNarrow[2], "center");

                        Row headerRow = new Row();
                        headerRow.Add(IPAddress);
                        headerRow.Add(ComputerName);
                        headerRow.Add(RemovalCell1);

                        // Since the last header (i.e. row) has more is "GridSpan" into two columns formatting is broken
                        OfficeWordAPIUtil.RowAddMargin(headerRow);

                        // The header goes in at position 0 before the span is set. The span is set
                        // on the third header cell so its two columns line up with the four data
                        // cells.
                        OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow, 0);
                        try
                        {
                            ((Cell)headerRow.Content[2]).GridSpan = 2;
                        }
                        catch (System.Exception ex)
                        {
                            // If the cast or span fails, the header keeps three single cells and
                            // the table is still built.
                            ReportLogger.Log("Error formattign table: " + ex.ToString());
                        }

                        // Only findings whose category tag exactly matches one of these four
                        // strings, including case, are listed.
                        List<string> searchPatterns = new List<string> { "Driver", "Startup", "Feature", "File System" };

                        // Each CCW_2_2_5 topic is one candidate finding, described by its Tags.
                        foreach (Topic compensatingControlToCheckTopic in SurveyHelper.GetTopicWithId(compensatingControlSurveySection, "CCW_2_2_5"))
                        {
                            // Topics that already have a response are left out. At least five tags
                            // are required: id, computer name, IP, driver name and category.
                            if (string.IsNullOrEmpty(compensatingControlToCheckTopic.Response) && compensatingControlToCheckTopic.Tags.Count > 4)
                            {
                                try
                                {
                                    // A non-numeric id throws, and the empty catch drops the
                                    // finding without logging it.
                                    int computerId = System.Convert.ToInt32(compensatingControlToCheckTopic.Tags[0]);
                                    string computerName = compensatingControlToCheckTopic.Tags[1];
                                    string ipAddress = compensatingControlToCheckTopic.Tags[2];
                                    string driverName = compensatingControlToCheckTopic.Tags[3];
                                    string knownCG = compensatingControlToCheckTopic.Tags[4];

                                    // For example, a category of "Service" or "driver" is not in
                                    // the list, so that finding is skipped.
                                    if (!searchPatterns.Contains(knownCG))
                                    {
                                        continue;
                                    }

                                    // The IP comes first even though it is stored at Tags[2],
                                    // matching the header order of IP then name.
                                    Cell cell = OfficeWordAPIUtil.CreateCell(ipAddress, HorizontalAlignmentType.Center, false, false, false, sw[0], "");
                                    Cell cell2 = OfficeWordAPIUtil.CreateCell(computerName, HorizontalAlignmentType.Center, false, false, false, sw[1], "");
                                    Cell cell3 = OfficeWordAPIUtil.CreateCell(driverName, HorizontalAlignmentType.Center, false, false, false, sw[2], "");
                                    Cell cell4 = OfficeWordAPIUtil.CreateCell(knownCG, HorizontalAlignmentType.Center, false, false, false, sw[3], "");

                                    Row row = new Row();
                                    row.Add(cell);
                                    row.Add(cell2);
                                    row.Add(cell3);
                                    row.Add(cell4);
                                    OfficeWordAPIUtil.AddRowToTable(table, row, 0);
                                    // Coloring is applied to the row after it has been added,
                                    // marking each listed finding in red.
                                    OfficeWordAPIUtil.ColorRowText(row, "red");
                                }
                                catch (System.Exception)
                                {

                                }
                            }
                        }

                        // A count above one means at least one finding row joined the header. With
                        // only the header, nothing is written and areMitigated is left as it was.
                        if (table.Content.Count > 1)
                        {
                            // The red lead-in sentence is added only when there is a table to
                            // follow it.
                            Paragraph par = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "The following unnecessary functionality was found and is marked for removal:"), HorizontalAlignmentType.Center, true, false, false);
                            OfficeWordAPIUtil.SetParagraphTextColor(par, "red");
                            doc.Body.Add(par);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);

                            doc.Body.Add(table);
                            hasIssues = true;
                            // Listed findings count as open issues that are not mitigated.
                            areMitigated = false;
                        }
                    }
                }
            }
        }
    }
}
