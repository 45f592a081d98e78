/*
 * Writes the report section for PCI DSS requirement 2.2.2 (only necessary services) into a Word
 * document. AddReportSection looks up the necessary services survey and the server function
 * worksheet, and stops after the intro when either one is missing. Otherwise it indexes the
 * worksheet topics by the number in their first tag. GetFunctionTable is then called three times,
 * with the name prefixes Startup, Service and Listen. Each call returns a table with one row per
 * server counter whose topics carry that prefix, showing the server's function response from the
 * worksheet. A row turns red when its first matching topic's response is NO.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    /// <summary>
    /// Holds no state; the private builder returns a table that is not yet in the document, and
    /// only AddReportSection writes to the document.
    /// </summary>
    public static class DssSection2_2_2
    {
        /// <summary>
        /// Gets a tables for some of the function columns, but only including rows that are part of that column function
        /// </summary>
        private static Table GetFunctionTable(Dictionary<int, Topic> functionDictionary, string functionName, Survey.Model.Survey necessaryServicesSurvey)
        {
            // Uses the same four equal columns and single heading row for every prefix, so the
            // Service and Listen tables also carry the Startup Applications header.
            Table table = new Table(StandardBorderStyle.BlackSolid);
            table.Width = new Width(TableWidthUnit.Percent, 100);
            table.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            table.Layout = TableLayout.Fixed;
            int[] cellWidths = { 25, 25, 25, 25 };
            Row firstRow = OfficeApiUtil.AddRowToTable(table, new string[] { "IP Address", "Server Name", "Startup Applications", "Server Function" }, HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false, cellWidths);
            OfficeApiUtil.AddTableHeadingRowRepeat(firstRow);

            HorizontalAlignmentType[] cellAligns = new HorizontalAlignmentType[] { HorizontalAlignmentType.Justified, HorizontalAlignmentType.Justified, HorizontalAlignmentType.Justified, HorizontalAlignmentType.Justified };
            string[] rowFonts = new string[] { PciEvidence._defaultFontName, PciEvidence._defaultFontName, PciEvidence._defaultFontName, PciEvidence._defaultFontName };
            int[] fontSizes = new int[] { 22, 22, 22, 22 };
            bool[] boldFont = new bool[] { true, false, false, false };
            bool[] italicFont = new bool[] { false, false, false, false };

            // Maps each server counter to the row already built for it, so later topics for the
            // same server extend that row instead of adding a new one.
            Dictionary<int, Row> tableRowDictionary = new Dictionary<int, Row>();
            foreach (Category cat in necessaryServicesSurvey.Categories)
            {
                foreach (Topic topic in cat.Topics)
                {
                    // A prefix match on the topic name picks the table. Topics need at least four
                    // tags, ordered counter, description, server name, IP address, which is a
                    // different order from the worksheet topics read in DssSection2_2_1.
                    if (topic.Name.StartsWith(functionName) && topic.Tags.Count > 3)
                    {
                        try
                        {
                            // A non-numeric counter throws here, and the catch below skips the
                            // topic.
                            int counter = Convert.ToInt32(topic.Tags[0]);
                            string description = topic.Tags[1];
                            string server = topic.Tags[2];
                            string ipAddress = topic.Tags[3];

                            string functionResponse = string.Empty;
                            // The function column stays blank when the worksheet has no topic for
                            // this counter or when that topic has fewer than four tags.
                            if (functionDictionary.ContainsKey(counter))
                            {
                                Topic fm = functionDictionary[counter];
                                if (fm.Tags.Count > 3)
                                {
                                    functionResponse = fm.Response;
                                }
                            }


                            if (!tableRowDictionary.ContainsKey(counter))
                            {
                                Row serverFunctionRow = OfficeApiUtil.AddRowToTable(table, new string[] { ipAddress, server, description, functionResponse }, new HorizontalAlignmentType[] {HorizontalAlignmentType.Justified, HorizontalAlignmentType.Justified, HorizontalAlignmentType.Justified, HorizontalAlignmentType.Justified }, PciEvidence._defaultFontName, 22, false, false, cellWidths);
                                OfficeApiUtil.SetCellTextBoldness(serverFunctionRow, 0, true);

                                // Only a server's first matching topic can color its row red; a
                                // later NO for the same server adds its description line without
                                // changing the color. The comparison ignores case, so No and no
                                // also count.
                                if (topic.Response.ToUpper() == "NO")
                                {
                                    OfficeApiUtil.SetRowTextColor(serverFunctionRow, "red");
                                }
                                tableRowDictionary.Add(counter, serverFunctionRow);
                            }
                            else
                            {
                                // For a repeated counter, the description is appended as a new
                                // paragraph in the third cell. Example: two Startup topics with
                                // counter 3 give one row that lists both applications.
                                Row serverFunctionRow = tableRowDictionary[counter];
                                try
                                {
                                    Cell otherCell = (Cell)serverFunctionRow.Content[2];
                                    Independentsoft.Office.Word.Paragraph newItemParagraph = OfficeApiUtil.CreateParagraph(description, HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false);
                                    otherCell.Content.Add(newItemParagraph);
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// Writes the heading, the requirement block and the intro in every case, then up to three
        /// tables. Because the surveys are looked up after the intro, a missing survey leaves the
        /// intro with no table after it.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SQLite.Data.AssessmentData ad)
        {
            OfficeApiUtil.AddBookmark("Section2.2.1.2", doc);
            OfficeApiUtil.
            AddParagraph(doc, "2.2.1.2 Enable only necessary services, protocols, daemons, etc., as required for the function of the system", "Heading41", PciEvidence._defaultFontName);

            List<Independentsoft.Office.Word.Paragraph> borderedTextParagraphs = new List<Independentsoft.Office.Word.Paragraph>();
            Independentsoft.Office.Word.Paragraph borderedRequirementParagraph = OfficeApiUtil.GetPCiDssRequirementParagraph("2.2.2", "Enable only necessary services, protocols, daemons, etc., as required for the function of the system.", PciEvidence._defaultFontName, 22);
            borderedTextParagraphs.Add(borderedRequirementParagraph);
            OfficeApiUtil.AddBorderedTextBlock(doc, borderedTextParagraphs);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // Built from three runs so that only the word RED is colored.
            Independentsoft.Office.Word.Paragraph tablePreParagraph = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Run preRun1 = OfficeApiUtil.CreateRun("All detected startup applications, running services, listening protocols, and daemons are listed below. Items in ", PciEvidence._defaultFontName, 22, false, false);
            tablePreParagraph.Add(preRun1);
            Independentsoft.Office.Word.Run preRun2 = OfficeApiUtil.CreateRun("RED", PciEvidence._defaultFontName, 22, false, false, false, OfficeApiUtil.redRunColor);
            tablePreParagraph.Add(preRun2);
            Independentsoft.Office.Word.Run preRun3 = OfficeApiUtil.CreateRun(" were flagged as unnecessary for the operation of the primary server role. ", PciEvidence._defaultFontName, 22, false, false);
            tablePreParagraph.Add(preRun3);
            doc.Body.Add(tablePreParagraph);

            Survey.Model.Survey necessaryServicesSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, NetworkAssessment.Survey.Builders.PCI.PciConstants.TITLE_CARDHOLDERDATAENVIRONMENTNECESSARYSERVICES);
            Survey.Model.Survey serverFunctionSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, NetworkAssessment.Survey.Builders.PCI.PciConstants.TITLE_SERVERFUNCTIONIDWORKSHEET);
            // If either of these surveys is missing, exit the report immediately.
            if (necessaryServicesSurvey == null || serverFunctionSurvey == null)
                return;

            // Worksheet topics are keyed by their first tag. Topics with null or empty tags, or
            // with a non-numeric first tag, are skipped, and for duplicate counters the first
            // topic is kept.
            Dictionary<int, Topic> serverFunctionDictionary = new Dictionary<int, Topic>();
            foreach (Category others in serverFunctionSurvey.Categories)
            {
                foreach (Topic topic in others.Topics)
                {
                    if (topic.Tags != null && topic.Tags.Count > 0)
                    {
                        try
                        {
                            int counter = Convert.ToInt32(topic.Tags[0]);
                            if (!serverFunctionDictionary.ContainsKey(counter))
                            {
                                serverFunctionDictionary.Add(counter, topic);
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }

            // Start Up table
            Table functionTable = GetFunctionTable(serverFunctionDictionary, "Startup", necessaryServicesSurvey);
            // GetFunctionTable adds one heading row before any data, and that row is the 1 passed
            // to CheckForEmptyTable.
            if (functionTable.Content.Count > 0)
            {
                OfficeApiUtil.AddEmptyParagraph(doc);
                OfficeApiUtil.
                AddParagraph(doc, "Startup Applications", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, true);
                OfficeApiUtil.CheckForEmptyTable(functionTable, 1, "No entries.");

                PciEvidence.ApplyBlueTableStyle(functionTable);
                doc.Body.Add(functionTable);
            }

            // Service Control table
            functionTable = GetFunctionTable(serverFunctionDictionary, "Service", necessaryServicesSurvey);
            if (functionTable.Content.Count > 0)
            {
                OfficeApiUtil.AddEmptyParagraph(doc);
                OfficeApiUtil.
                AddParagraph(doc, "Windows Services", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, true);
                OfficeApiUtil.CheckForEmptyTable(functionTable, 1, "No entries.");

                PciEvidence.ApplyBlueTableStyle(functionTable);
                doc.Body.Add(functionTable);
            }

            // Other/Listen table
            functionTable = GetFunctionTable(serverFunctionDictionary, "Listen", necessaryServicesSurvey);
            if (functionTable.Content.Count > 0)
            {
                OfficeApiUtil.AddEmptyParagraph(doc);
                OfficeApiUtil.
                AddParagraph(doc, "Listening Protocols", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, true);
                OfficeApiUtil.CheckForEmptyTable(functionTable, 1, "No entries.");

                PciEvidence.ApplyBlueTableStyle(functionTable);
                doc.Body.Add(functionTable);
            }
        }

    } // END OF CLASS - 2_2_2
}
