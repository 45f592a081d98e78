/*
 * Writes the evidence-report section for requirement 2.2.2 into a Word document: a bookmark, a
 * heading, a bordered requirement block and an intro paragraph, then up to three tables for
 * startup applications, Windows services and listening protocols. AddReportSection first indexes
 * the server function worksheet survey by the integer in each topic's first tag. It then calls
 * GetFunctionTable once for each kind of item and passes it the necessary-services survey.
 * GetFunctionTable builds one row per distinct integer key among matching topics, takes the
 * server-function response for that key from the index, and turns rows answered NO red. The
 * hasIssues and areMitigated flags are shared through ref across all three calls; this code only
 * ever sets them to true and false respectively and never resets them.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_2.Section2Sub
{
    using IL8N;

    using NetworkAssessment.Reports.Util;
    using NetworkAssessment.SQLite.Data;
    using NetworkAssessment.Survey;
    using NetworkAssessment.Survey.Builders.PCI;
    using NetworkAssessment.Survey.Model;
    using NetworkAssessment.Survey.Util;
    using NetworkAssessment.Util;

    class Section2_2_2
    {
        /// <summary>
        /// Section key passed with every string id to IL8NHelper._getstring in this class, so ids
        /// such as S1 to S16 are looked up under it.
        /// </summary>
        private static string category = "Section2_2_2";
        /// <summary>
        /// Passed to GetPCiDssRequirementParagraph together with the requirement number and text.
        /// </summary>
        private static string Maincategory = "Evidence Report";
        /// <summary>
        /// Builds a four-column table for one kind of item, chosen by functionName ("Startup",
        /// "Service" or "Listen"). That value both picks the third header and is the prefix that
        /// topic names in necessaryServicesSurvey must start with. The table always gets a header
        /// row, and data rows come only from matching topics with at least four tags.
        /// functionDictionary supplies the last column by key. hasIssues and areMitigated change
        /// only when a row is flagged.
        /// </summary>
        private static Table GetFunctionTable(
            Dictionary<int, Topic> functionDictionary,
            string functionName,
            Survey necessaryServicesSurvey,
            ref bool hasIssues,
            ref bool areMitigated)
        {
            Table table = OfficeWordAPIUtil.BasicTable();
            // Every column takes a quarter of the table width.
            int[] colWidthArr = new int[4] { 25, 25, 25, 25 };
            Cell ipHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S1", "IP Address"), HorizontalAlignmentType.Center, true, false, false, colWidthArr[0], "center");
            Cell serverNameHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S2", "Server Name"), HorizontalAlignmentType.Center, true, false, false, colWidthArr[1], "center");
            // Stays a plain empty cell if functionName matches none of the three names below, so
            // the header row still has four cells.
            Cell functionHeader = new Cell();
            if (functionName.Equals("Startup"))
            {
                 functionHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S3", "Startup Applications"), HorizontalAlignmentType.Center, true, false, false, colWidthArr[2], "center");
            }
            if (functionName.Equals("Service"))
            {
                 functionHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Windows Services"), HorizontalAlignmentType.Center, true, false, false, colWidthArr[2], "center");
            }
            if (functionName.Equals("Listen"))
            {
                 functionHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Listening Protocols"), HorizontalAlignmentType.Center, true, false, false, colWidthArr[2], "center");
            }
            Cell serverFunctionHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S4", "Server Function"), HorizontalAlignmentType.Center, true, false, false, colWidthArr[3], "center");

            Row headerRow = new Row();
            headerRow.Add(ipHeader);
            headerRow.Add(serverNameHeader);
            headerRow.Add(functionHeader);
            headerRow.Add(serverFunctionHeader);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow);
            OfficeWordAPIUtil.RowAddMargin(headerRow);

            // Holds one row per integer key from Tags[0]. Later topics with the same key are
            // merged into the row made by the first one instead of adding a new row.
            Dictionary<int, Row> rowDictionary = new Dictionary<int, Row>();
            foreach (Category category in necessaryServicesSurvey.Categories)
            {
                foreach (Topic topic in category.Topics)
                {
                    // Count > 3 guarantees that Tags[0] through Tags[3] exist before they are read
                    // below.
                    if (topic.Name.StartsWith(functionName) && topic.Tags.Count > 3)
                    {
                        try
                        {
                            // A non-numeric first tag throws here. The outer catch logs it, and
                            // the topic is skipped without a row.
                            int functionKey = Convert.ToInt32(topic.Tags[0]);
                            string IP = topic.Tags[1];
                            string computerName = topic.Tags[2];
                            string functionNameInternal = topic.Tags[3];
                            // Stays empty when the key is not in functionDictionary or when the
                            // topic found there has fewer than four tags, which leaves the last
                            // cell blank.
                            string responseFromOriginalSurvet = string.Empty;

                            if (functionDictionary.ContainsKey(functionKey))
                            {
                                Topic t = functionDictionary[functionKey];
                                if (t.Tags.Count > 3)
                                {
                                    responseFromOriginalSurvet = t.Response;
                                }
                            }

                            // Example: for two topics keyed 7, the first builds and adds a new row
                            // here. The second goes to the else branch and only appends its
                            // Tags[1] as an extra paragraph in that row's third cell, so the row's
                            // colour and response come from the first topic alone.
                            if (!rowDictionary.ContainsKey(functionKey))
                            {
                                Row dataRow = new Row();
                                Cell firstCell = new Cell();
                                Cell nameCell = new Cell();
                                Cell functionCell = new Cell();
                                Cell responseCell = new Cell();
                                firstCell = OfficeWordAPIUtil.CreateCell(functionNameInternal, HorizontalAlignmentType.Center, false, false, false, colWidthArr[0], "");
                                nameCell = OfficeWordAPIUtil.CreateCell(computerName, HorizontalAlignmentType.Center, false, false, false, colWidthArr[1], "");
                                functionCell = OfficeWordAPIUtil.CreateCell(IP, HorizontalAlignmentType.Center, false, false, false, colWidthArr[2], "");
                                responseCell = OfficeWordAPIUtil.CreateCell(responseFromOriginalSurvet, HorizontalAlignmentType.Center, false, false, false, colWidthArr[3], "");
                                dataRow.Add(firstCell);
                                dataRow.Add(nameCell);
                                dataRow.Add(functionCell);
                                dataRow.Add(responseCell);
                                OfficeWordAPIUtil.AddRowToTable(table, dataRow);
                                // Every data row gets the tabletext colour first. A NO answer then
                                // recolours the whole row red.
                                OfficeWordAPIUtil.ColorRowText(dataRow, "tabletext");
                                // The comparison uses ToUpper, so "no" and "No" also flag the row.
                                // Only the first topic for each key is checked, because merged
                                // topics never reach this line.
                                if (topic.Response.ToUpper() == "NO")
                                {
                                    OfficeWordAPIUtil.ColorRowText(dataRow, "red");
                                    hasIssues = true;
                                    areMitigated = false;
                                }
                                // Recorded only after the row is built and added, which is what
                                // sends later topics with this key to the else branch.
                                rowDictionary.Add(functionKey, dataRow);
                            }
                            else
                            {
                                Row existingRow = rowDictionary[functionKey];
                                // Failures while appending are swallowed without logging, unlike
                                // the outer catch. The existing row keeps what it already has and
                                // processing continues with the next topic.
                                try
                                {                                    
                                    // Index 2 is the third cell of the row built above. The
                                    // Tags[1] value of each later topic with the same key is
                                    // stacked there as another paragraph.
                                    Cell existingCell = existingRow.Content[2] as Cell;
                                    Paragraph item = OfficeWordAPIUtil.CreateParagraph(IP, HorizontalAlignmentType.Center, false, false, false);
                                    existingCell.Content.Add(item);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Logs the error and skips only the current topic; the rest of the
                            // table built so far is kept.
                            ReportLogger.Log("Error adding cell: " + ex);
                        }
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// Adds its blocks to doc in this order. Tables appear only when surveys contains both the
        /// necessary-services survey and the server function worksheet.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey> surveys, AssessmentData ad, ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.2.1.2", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S5", "2.2.1.2 - Enable only necessary services, protocols, daemons, etc., as required for the function of the system"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<Paragraph> blockParagraphs = new List<Paragraph>(); // add in the requirement paragraphs
            blockParagraphs.Add(OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S6", "2.2.2"),
                IL8NHelper._getstring(category, "S7", "Enable only necessary services, protocols, daemons, etc., as required for the function of the system."),Maincategory));

            OfficeWordAPIUtil.AddBorderedTextBlock(doc,blockParagraphs);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Paragraph paragraph = new Paragraph();
            // The intro sentence is built from three runs so that only the word RED is shown in
            // red, the same colour used for flagged rows.
            Run introRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S8", "All detected startup applications, running services, listening protocols, and daemons are listed below. Items in "));
            paragraph.Add(introRun);
            Run redRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S16", "RED"), false, false, false, "red");
            paragraph.Add(redRun);
            Run flaggedRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S9", " were flagged as unnecessary for the operation of the primary server role. "));
            paragraph.Add(flaggedRun);
            doc.Body.Add(paragraph);

            Survey necessaryServicesSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENTNECESSARYSERVICES);
            Survey serverFunctionSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_SERVERFUNCTIONIDWORKSHEET);
            // If either survey is missing, the section ends after the intro paragraph, with no
            // tables and the flags left as the caller passed them.
            if (necessaryServicesSurvey == null || serverFunctionSurvey == null)
            {
                return;
            }

            // Maps the integer in each worksheet topic's first tag to that topic. GetFunctionTable
            // uses it to fill the Server Function column by matching the same key in
            // necessary-services topics.
            Dictionary<int, Topic> functionDictionary = new Dictionary<int, Topic>();
            foreach (Category category in serverFunctionSurvey.Categories)
            {
                foreach (Topic topic in category.Topics)
                {
                    if (topic.Tags != null && topic.Tags.Count > 0)
                    {
                        try
                        {
                            int functionKey = Convert.ToInt32(topic.Tags[0]);
                            // On duplicate keys the first topic seen wins. Topics whose first tag
                            // is not an integer are skipped silently by the empty catch.
                            if (!functionDictionary.ContainsKey(functionKey))
                            {
                                functionDictionary.Add(functionKey, topic);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            // The three calls run in a fixed order, Startup, Service, Listen, which is the order
            // the tables appear in the document. The ref flags accumulate across all three calls.
            Table table = GetFunctionTable(functionDictionary, "Startup", necessaryServicesSurvey, ref hasIssues, ref areMitigated);
            if (table.Content.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S10", "Startup Applications"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.CheckForEmptyTable(table, 1, IL8NHelper._getstring(category, "S11", "No entries."));
                doc.Body.Add(table);
            }

            table = GetFunctionTable(functionDictionary, "Service", necessaryServicesSurvey, ref hasIssues, ref areMitigated);
            if (table.Content.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Windows Services"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.CheckForEmptyTable(table, 1, IL8NHelper._getstring(category, "S13", "No entries."));
                doc.Body.Add(table);
            }

            table = GetFunctionTable(functionDictionary, "Listen", necessaryServicesSurvey, ref hasIssues, ref areMitigated);
            if (table.Content.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S14", "Listening Protocols"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.CheckForEmptyTable(table, 1, IL8NHelper._getstring(category, "S15", "No entries."));
                doc.Body.Add(table);
            }
        }
    }
}
