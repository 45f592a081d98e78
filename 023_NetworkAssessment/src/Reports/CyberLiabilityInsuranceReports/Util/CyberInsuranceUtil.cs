/*
 * Turns cyber liability worksheet topics into Word content: most methods write one survey topic
 * into a WordDocument, either directly or by letting SurveyResults output the topic and then
 * editing the table it hands back. AddCLQ008TableToDoc renders topic CLQ-008 as a bordered table
 * and checks any "Computer Systems" cell against Issue.HasIssue. It follows the table with a
 * verification section that can embed the table built by GetComputersAndDataTypesTable. The four
 * AddTopicToDocReplaceResponseCell variants swap the first row of the SurveyResults table for one
 * cell holding the response, a coloured verdict, optional numbered lists and a "See ..." pointer;
 * two of them do so only when the response equals a given answer. The heading-number variants pass
 * the caller's topicCount by ref through SurveyResults, and every variant consults the shared
 * static topicIdsSkipEmptyCheck list.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;


namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util
{
    /// <summary>
    /// Static helpers only, with no state apart from topicIdsSkipEmptyCheck; the order in which
    /// callers invoke them decides the order in which topics are added to the document body.
    /// </summary>
    class CyberInsuranceUtil 
    {
        /// <summary>
        /// Topic ids whose empty response is not flagged: for these, an empty Response prints no
        /// lines at all instead of the red "No response provided." paragraph, because splitting an
        /// empty string with RemoveEmptyEntries yields no entries. The list is public, static and
        /// mutable, so a change made by any caller is seen by every later call of the response
        /// builders below.
        /// </summary>
        public static List<string> topicIdsSkipEmptyCheck = new List<string>() { "CLQF-99155", "CLQF-99153", "CLQF-99154", "CLQF-99156", "CLQF-99157", "CLQF-99158" };

        /// <summary>
        /// Writes topic CLQ-008 from the first survey carrying the cyber liability worksheet title:
        /// an optional numbered heading and bookmark, instruction lines and, for table-style
        /// topics, a bordered table, a verification section about the sensitive data file scan and
        /// any response-to-exhibits table. categoryCount and topicCount default to -1, meaning no
        /// number; they are only read here, so the caller keeps its own counters.
        /// </summary>
        public static void AddCLQ008TableToDoc(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, Openvas.OpenVasBuilder ovb, List<IssueDetail> networkIssues, 
            int categoryCount = -1, int topicCount = -1)
        {
            // Becomes true only while building the table, when a cell reading exactly "Computer
            // Systems" finds an issue; it later chooses between the list of systems holding
            // sensitive data and the "No sensitive data was found." sentence. If the table has no
            // such cell, the section reports no sensitive data.
            bool issuesFound = false;

            // Only the first survey with the worksheet title is searched; any later survey with
            // the same title is ignored.
            Survey.Model.Survey survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
            List<Topic> topics = SurveyHelper.GetTopicOrFollowupTopicWithId(survey, "CLQ-008");

            // When the topic is not found nothing is written, not even the closing spacing; with
            // several matches only the first one is used.
            if(topics.Count > 0)
            {
                Topic topic = topics[0];

                if (SurveyResults.IsTopicNameNotEmpty(topic))
                {
                    string formattedText = topic.Name;
                    // Heading numbering: categoryCount 4 with topicCount 2 gives "4.2 - Name",
                    // categoryCount 4 alone gives "4 - Name", and a topicCount without a
                    // categoryCount is ignored, leaving the plain name.
                    if (categoryCount != -1)
                    {
                        if (topicCount != -1) formattedText = string.Format("{0}.{1} - {2}", categoryCount, topicCount, topic.Name);
                        else formattedText = string.Format("{0} - {1}", categoryCount, topic.Name);
                    }
                    OfficeWordAPIUtil.AddParagraphStyle(doc, formattedText, "Heading 2");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                // Concatenating the id, category id, parent topic id, joined tags and name gives
                // GetBookmarkId a key tied to this topic and its place in the survey; Tags must be
                // non-null because string.Join throws on a null collection.
                string parentTopicId = SurveyResults.GetTopicParentTopicId(topic);

                string bookmarkId = SurveyResults.GetBookmarkId(topic.Id + topic.CategoryId + parentTopicId + string.Join("", topic.Tags) + topic.Name);

                // The bookmark is placed after the heading and only when the heading was written,
                // so a nameless topic gets neither.
                if (SurveyResults.IsTopicNameNotEmpty(topic))
                {
                    OfficeWordAPIUtil.AddBookmark(bookmarkId, doc, null);
                }


                if (!string.IsNullOrEmpty(topic.Instructions))
                {
                    // Splitting on both '\n' and '\r' with RemoveEmptyEntries turns "Step
                    // one\r\n\r\nStep two" into exactly two paragraphs, with no blank paragraphs
                    // for the line breaks or empty lines.
                    string[] instructions = topic.Instructions.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string instruction in instructions)
                    {
                        Paragraph instructionPar = OfficeWordAPIUtil.CreateParagraph(instruction, HorizontalAlignmentType.Left);
                        doc.Body.Add(instructionPar);
                    }
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // tableResponse is the empty first argument to every SurveyResults.Translations
                // call in this method, and showPermissions decides whether stored cell values are
                // read or replaced by blanks.
                bool showPermissions = true;
                string tableResponse = "";

                // Stays null and is handed to CLTopicGetResponseToExhibitsTable at the end, so
                // that call gets no custom paragraph builder.
                Func<Topic, List<Paragraph>> responseParagraphBuilder = null;
                

                // Everything from here to the exhibits table applies only to table-style topics;
                // any other style gets just the heading, instructions and spacing.
                if (topic.Style == SurveyHelper.TopicStyle.Table)
                {
                    Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();

                    // Column and row counts come from the topic's table model and bound every loop
                    // below, including the checkbox count and the cell rendering.
                    int numColumnsTable = topic.Table.Columns.Count;
                    int numrowsTable = topic.Table.Rows.Count;

                    if (topic.Table.Permissions != SurveyHelper.TablePermissions.None)
                    {
                        if (!showPermissions) numrowsTable = 5;
                    }

                    // Column widths are percentages of the table width; the even split computed
                    // next may be replaced by fixed layouts for special cases.
                    int[] widthColumns = new int[numColumnsTable];

                    int runningNumber = 0;

                    // Text size is 18 unless the table is wide: 12 columns use 15 and 11 columns
                    // use 17. The same size is used for body cells when the table has no
                    // checkboxes.
                    int columnHeaderTextSize = 18; 

                    // Define the width of the columns.
                    if (numColumnsTable == 12)
                    {
                        columnHeaderTextSize = 15;
                    }
                    else if (numColumnsTable == 11)
                    {
                        columnHeaderTextSize = 17;
                    }

                    // Each column gets 100 / n percent by integer division and the last one takes
                    // what is left, so the widths always add up to 100: 3 columns give 33, 33 and
                    // 34, and 7 columns give six of 14 and a last one of 16. With zero columns the
                    // loop body never runs, so the division is never evaluated.
                    for (int i = 0; i < numColumnsTable; i++)
                    {
                        widthColumns[i] = 100 / numColumnsTable;
                        if (i == numColumnsTable - 1) widthColumns[i] = 100 - runningNumber;
                        runningNumber += (100 / numColumnsTable);
                    }

                    
                    // Topics whose id starts with "PD_VALIDATION_TABLE_" and that have exactly six
                    // columns use a fixed split of 40 for the first column and 12 for each of the
                    // other five, again totalling 100; a topic with an empty name keeps the even
                    // split.
                    if (topic != null)
                    {
                        if (!string.IsNullOrEmpty(topic.Name))
                        {
                            if (topic.Id.StartsWith("PD_VALIDATION_TABLE_"))
                            {
                                if (numColumnsTable == 6)
                                {
                                    widthColumns = new int[] { 40, 12, 12, 12, 12, 12 };
                                }
                            }
                        }
                    }
                      

                    // Header cells: the first column is left-aligned and the others centred, each
                    // passed through Translations and then resized to the text size chosen above.
                    Paragraph[] header = new Paragraph[numColumnsTable];
                    for (int i = 0; i < numColumnsTable; i++)
                    {
                        if (i == 0) header[i] = OfficeWordAPIUtil.CreateParagraph(SurveyResults.Translations(tableResponse, topic.Table.Columns[i].Header), HorizontalAlignmentType.Left, true);
                        else header[i] = OfficeWordAPIUtil.CreateParagraph(SurveyResults.Translations(tableResponse, topic.Table.Columns[i].Header), HorizontalAlignmentType.Center, true);
                        header[i] = OfficeWordAPIUtil.ChangeParagraphFontSize(header[i], columnHeaderTextSize);
                    }

                    // Create checkBoxCount variable to store number of checkboxes in a topic table
                    int checkBoxCount = 0;

                    // Checks number of checkboxes in topic table
                    for (int i = 0; i < numrowsTable; i++)
                    {
                        for (int j = 0; j < numColumnsTable; j++)
                        {
                            // Increment checkBoxCount if cell is Checkbox (true or false)
                            try
                            {
                                // Any exception while reading or testing a cell is caught and
                                // ignored, so that cell simply isn't counted and the count cannot
                                // stop the report.
                                var val = topic.Table.Rows[i].Cells[j].Value;

                                if (SurveyResults.IsCellACheckbox(val))
                                {
                                    checkBoxCount++;
                                }
                            }
                            catch(Exception)
                            {
                            }

                        }
                    }

                    // Checkboxes in a two-column table change the header widths to 10 and 90
                    // percent; with any other column count the computed widths stay as they are.
                    if (checkBoxCount > 0)
                    {
                        if (numColumnsTable == 2)
                        {
                            // Change the width of the checkbox column to smaller when topic only has 2 columns
                            widthColumns = new int[] { 10, 90 };
                        }
                    }

                    // Create Header Row
                    OfficeWordAPIUtil.CreateHeaderRowSmaller(header, widthColumns, "", table);

                    // Create a new row and add cells, for each row in the topic
                    for (int i = 0; i < numrowsTable; i++)
                    {
                        // Each topic row becomes one Word row with exactly numColumnsTable cells,
                        // built in column order so cell j lines up with header j.
                        Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();

                        // Loop for each column
                        for (int j = 0; j < numColumnsTable; j++)
                        {
                            // Set cell value for reading
                            object cellValue = " ";
                            // With showPermissions set, the stored value is used as is; the branch
                            // below replaces it only when showPermissions is off and the table has
                            // no permissions, where checkbox columns become false, read-only
                            // columns keep their stored value and every other column is blanked.
                            if (showPermissions) cellValue = topic.Table.Rows[i].Cells[j].Value;

                            // Print blank if no permissions, or if checkboxe, or print text for labels
                            if (!showPermissions && topic.Table.Permissions == SurveyHelper.TablePermissions.None)
                            {
                                if(topic.Table.Columns[j].ColumnStyle == SurveyHelper.ColumnStyle.CheckBox)
                                {
                                    cellValue = false;
                                }
                                else
                                {
                                    if (topic.Table.Columns[j].ColumnStyle == SurveyHelper.ColumnStyle.ReadOnly)
                                    {
                                        cellValue = topic.Table.Rows[i].Cells[j].Value;
                                    }
                                    else
                                    {
                                        cellValue = " ";
                                    }
                                }
                            }
                            

                            // A fresh cell and paragraph for each column; the paragraph is
                            // attached to the cell only in the single-line path, because the
                            // multi-line path replaces the cell entirely.
                            Independentsoft.Office.Word.Tables.Cell cell = new Independentsoft.Office.Word.Tables.Cell();
                            Paragraph cellParagraph = new Paragraph();

                            Independentsoft.Office.Word.Run cellValueRun = new Independentsoft.Office.Word.Run();

                            // A null value is printed as a single space so the cell still has
                            // content and the string tests below can call ToString.
                            if (cellValue == null) cellValue = " ";

                            // Add catch for newline characters, found in the larger SentStatus columns
                            if (cellValue.ToString().Contains("\r\n"))
                            {
                                // Values containing "\r\n" are translated and turned by
                                // GetGDPRDataPar into a whole cell that replaces the empty one
                                // created above; no verification suffix is added in this path.
                                string response = SurveyResults.Translations(tableResponse, cellValue.ToString()); ;
                                cell = SurveyResults.GetGDPRDataPar(response);
                            }
                            else
                            {
                                string response = SurveyResults.Translations(tableResponse, cellValue.ToString()); ;
                                // Single-line values are translated, converted to a run by
                                // GetRunFromObject and placed in the paragraph, which may then get
                                // a verification suffix appended.
                                cellValueRun = SurveyResults.GetRunFromObject(response);
                                cellParagraph.Add(cellValueRun);

                                // Of the suffix runs built here, the "Computer Systems" cell
                                // appends either the dark green " Verified Correct" or the red "
                                // Verified Incorrect"; other single-line cells get no suffix.
                                Independentsoft.Office.Word.Run verifiedCorrectRun = new Independentsoft.Office.Word.Run(" Verified Correct");
                                verifiedCorrectRun.Color = new RunContentColor(new Color("DarkGreen"));

                                Independentsoft.Office.Word.Run verifiedIncorrectRun = new Independentsoft.Office.Word.Run(" Verified Incorrect");
                                verifiedIncorrectRun.Color = new RunContentColor()
                                {
                                    Color = new Color("red")
                                };

                                Independentsoft.Office.Word.Run attestationRun = new Independentsoft.Office.Word.Run(" Attestation");
                                attestationRun.Color = new RunContentColor(new Color("DarkGreen"));

                                // The comparison is exact and case-sensitive on the untranslated
                                // value, so "computer systems" gets no suffix. For the matching
                                // cell, Issue.HasIssue is asked about sensitive data found, with
                                // no security issue list; a hit marks the cell red and sets
                                // issuesFound for the verification section.
                                if (cellValue.ToString().Equals("Computer Systems"))
                                {
                                    CyberInsuranceIssueDetail ci = new CyberInsuranceIssueDetail();
                                    ci.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectSensitiveDataFound;

                                    if (Issue.HasIssue(ref ci, ad, sa, surveys, ovb, networkIssues, null))
                                    {
                                        
                                        cellParagraph.Add(verifiedIncorrectRun);
                                        issuesFound = true;
                                    }
                                    else
                                    {
                                        cellParagraph.Add(verifiedCorrectRun);
                                    }
                                }

                                // The single-line paragraph, with any suffix, becomes the content
                                // of the cell built above.
                                cell.Add(cellParagraph);
                            }

                            // Table alignment and width are set again for every cell with the same
                            // values: centred, and 95 percent wide once any checkbox was counted.
                            table.Alignment = HorizontalAlignmentType.Center;
                            // With checkboxes in a two-column table, a checkbox cell is centred at
                            // 10 percent width with size 22 text and any other cell is 90 percent
                            // with size 18, matching the 10/90 header widths. With checkboxes and
                            // any other column count, cells get no explicit width or size here.
                            if (checkBoxCount > 0)
                            {
                                table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 95);
                                if (numColumnsTable == 2)
                                {
                                    // Change the text alignment of the checkbox paragraph and change the checkbox column size to be smaller
                                    if (SurveyResults.IsCellACheckbox(cellValue))
                                    {
                                        // Center the checkbox text in the column
                                        cellParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                                        cell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 10);
                                        cellParagraph = OfficeWordAPIUtil.ChangeParagraphFontSize(cellParagraph, 22);
                                    }
                                    else
                                    {
                                        cell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 90);
                                        cellParagraph = OfficeWordAPIUtil.ChangeParagraphFontSize(cellParagraph, 18);
                                    }
                                }
                            }
                            else
                            {
                                // Without checkboxes, each cell takes its precomputed width (a
                                // 3-column table gives 33, 33 and 34 percent) and the same text
                                // size as the header.
                                cell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, widthColumns[j]);
                                cellParagraph = OfficeWordAPIUtil.ChangeParagraphFontSize(cellParagraph, columnHeaderTextSize);
                            }

                            // Align the cell text top left
                            OfficeWordAPIUtil.CellAlignment(cell, "");

                            // Apply light borders to all cells
                            // Create left border
                            cell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                            // Create bottom border
                            cell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                            // Create top border
                            cell.TopBorder = new TopBorder(StandardBorderStyle.Single);
                            // Create right border
                            cell.RightBorder = new RightBorder(StandardBorderStyle.Single);

                            // Every cell, including a multi-line cell replaced by GetGDPRDataPar,
                            // gets the same four single borders before it joins the row.
                            row.Add(cell);

                        }   // End loop for each column

                        // Add row to the table
                        OfficeWordAPIUtil.AddRowToTable(table, row);

                    }   // End loop for each row
                        
                    // A table with no rows gets a no-entries row from GDPRAddRowToTableNoEntries
                    // at the same text size, so the header is not left standing alone.
                    if (numrowsTable == 0)
                    {
                        OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(table, columnHeaderTextSize);
                    }

                    // Add table to document
                    doc.Body.Add(table);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // Output verification text
                    OfficeWordAPIUtil.AddParagraph(doc, "Verification:", HorizontalAlignmentType.Left, false, true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // The number in the sentence is how many names GetAllComputerNames returns,
                    // regardless of how many had findings; 25 names give "An automated file scan
                    // of 25 computers looking for sensitive data was performed."
                    int computerCount = ad.GetAllComputerNames().Count;
                    OfficeWordAPIUtil.AddParagraph(doc, "An automated file scan of " + computerCount + " computers looking for sensitive data was performed.", HorizontalAlignmentType.Left);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // Output verification table of computers and data types in the computers (if they exist)
                    if (issuesFound)
                    {
                        // Reached only when the "Computer Systems" cell found an issue: a sentence
                        // built from three runs so the report name can be formatted apart from the
                        // text around it, followed by the per-computer table.
                        Independentsoft.Office.Word.Run fileTransferViolationRun = OfficeWordAPIUtil.CreateRun("Sensitive data was found on the following systems (a detailed listing of file locations can be found in the ", false, true);
                        Independentsoft.Office.Word.Run reportLinkRun = OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, true, true);
                        Independentsoft.Office.Word.Run periodRun = OfficeWordAPIUtil.CreateRun(".", false, true);
                        Paragraph fileTransferViolationsPar = new Paragraph();
                        fileTransferViolationsPar.Add(fileTransferViolationRun);
                        fileTransferViolationsPar.Add(reportLinkRun);
                        fileTransferViolationsPar.Add(periodRun);
                        doc.Body.Add(fileTransferViolationsPar);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // GetComputersAndDataTypesTable never returns null, so this guard matters
                        // only when the table has no content; the table follows the sentence and
                        // gets a spacer after it.
                        Independentsoft.Office.Word.Tables.Table clQ014Table = GetComputersAndDataTypesTable(ad);
                        if (clQ014Table != null)
                        {
                            if (clQ014Table.Content.Count > 0)
                            {
                                doc.Body.Add(clQ014Table);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            }
                        }
                    }
                    else
                    {
                        // Printed whenever issuesFound stayed false, which includes a table with
                        // no "Computer Systems" cell at all.
                        OfficeWordAPIUtil.AddParagraph(doc, "No sensitive data was found.", HorizontalAlignmentType.Left, false, true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }

                    // Output response to exhibits or reference
                    Independentsoft.Office.Word.Tables.Table responseToExhibitsTable = SurveyResults.CLTopicGetResponseToExhibitsTable(topic, responseParagraphBuilder);
                    if (responseToExhibitsTable != null)
                    {
                        if (responseToExhibitsTable.Content.Count > 0)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            doc.Body.Add(responseToExhibitsTable);
                        }
                    }
                }

                // Closing spacing after the topic, written for every found topic whether or not it
                // is table-style.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
        }

        /// <summary>
        /// Builds a two-column Computer / Type of Data table with one row per entry of
        /// GetAllComputerNamesAndPiitypesContained: the key fills the first cell and the value
        /// string the second, each 50 percent wide. The table is returned, not added to a document,
        /// and is never null; with no entries, no data rows are added after the header.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table GetComputersAndDataTypesTable(AssessmentData ad)
        {
            Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
            table.Alignment = HorizontalAlignmentType.Center;
            int numcolumns = 2;

            Paragraph[] header = new Paragraph[numcolumns];
            header[0] = OfficeWordAPIUtil.CreateParagraph("Computer", HorizontalAlignmentType.Left, true);
            header[1] = OfficeWordAPIUtil.CreateParagraph("Type of Data", HorizontalAlignmentType.Left, true);

            int[] widthColumns = new int[numcolumns];

            // Define the width of the columns.
            widthColumns = new int[] { 50, 50 };

            // Create Header Row
            OfficeWordAPIUtil.CreateHeaderRowSmaller(header, widthColumns, "", table);

            // Output table of computers and data types
            Dictionary<string, string> computerNamesAndPiitypesContained = ad.GetAllComputerNamesAndPiitypesContained();
            // A dictionary holds each computer name once, so a computer appears in at most one row
            // and its data types come as one prebuilt string; rows follow the dictionary's
            // enumeration order, with no sorting here.
            foreach (KeyValuePair<string, string> computerNameAndPiitypesContained in computerNamesAndPiitypesContained)
            {
                // Create a new row
                Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();

                // Create cell for column 1
                Paragraph c1Par = OfficeWordAPIUtil.CreateParagraph(computerNameAndPiitypesContained.Key, HorizontalAlignmentType.Left);
                Independentsoft.Office.Word.Tables.Cell c1 = OfficeWordAPIUtil.CreateCell(c1Par, widthColumns[0]);
                OfficeWordAPIUtil.CellAlignment(c1, "");

                // Create cell for column 2
                Paragraph c2Par = OfficeWordAPIUtil.CreateParagraph(computerNameAndPiitypesContained.Value, HorizontalAlignmentType.Left);
                Independentsoft.Office.Word.Tables.Cell c2 = OfficeWordAPIUtil.CreateCell(c2Par, widthColumns[1]);
                OfficeWordAPIUtil.CellAlignment(c2, "");

                // Add cells to row                    
                row.Add(c1);
                row.Add(c2);

                // Add row to table
                OfficeWordAPIUtil.AddRowToTable(table, row, 1);
            }


            // Text size is applied once, after all rows are added, so rows added later would not
            // get it.
            OfficeWordAPIUtil.TableTextSize(table);

            return table;
        }

        /// <summary>
        /// Outputs a topic through SurveyResults.OutputSingleCLTopicId and, only when the topic's
        /// Response equals correctAnswer, replaces the first row of the returned table with one
        /// full-width cell: the "Response" label plus a verdict run, the response lines, then
        /// either the header and numbered listOnIncorrect items (failedVerification true) or
        /// dataIsCorrectText, and finally an optional "See name." line. When the response differs,
        /// the topic stays as OutputSingleCLTopicId wrote it.
        /// </summary>
        public static void AddTopicToDocReplaceResponseCell(WordDocument doc, Survey.Model.Survey worksheet, string topicId, string correctAnswer, string rightOfResponseCorrectText,
            string rightOfResponseIncorrectText, string listOnIncorrectHeaderText, List<string> listOnIncorrect, bool failedVerification,
            string dataIsCorrectText, string seeWorksheetOrReportName, List<string> exceptFollowupTopicIds = null, bool dontSetTextColor = false)
        {
            // The verdict runs are dark green for correct and red for incorrect unless
            // dontSetTextColor is true, in which case they keep the default colour.
            Independentsoft.Office.Word.Run rightOfResponseCorrectRun = new Independentsoft.Office.Word.Run(rightOfResponseCorrectText);
            Independentsoft.Office.Word.Run rightOfResponseIncorrectRun = new Independentsoft.Office.Word.Run(rightOfResponseIncorrectText);

            if (!dontSetTextColor)
            {
                rightOfResponseCorrectRun.Color = new RunContentColor(new Color("DarkGreen"));
                rightOfResponseIncorrectRun.Color = new RunContentColor()
                {
                    Color = new Color("red")
                };
            }

            Independentsoft.Office.Word.Tables.Table tableToRemoveRowOneAndBold = null;
            // Follow-up topic ids in exceptFollowupTopicIds are handed to OutputSingleCLTopicId;
            // null hands none. The returned table must be non-null with at least one entry
            // whenever the replacement below runs, since its first entry is removed
            // unconditionally there.
            if (exceptFollowupTopicIds != null)
            {
                tableToRemoveRowOneAndBold = SurveyResults.OutputSingleCLTopicId(doc, worksheet, topicId, null, null, exceptFollowupTopicIds);
            }
            else
            {
                tableToRemoveRowOneAndBold = SurveyResults.OutputSingleCLTopicId(doc, worksheet, topicId, null, null, null);
            }

            // The topic is looked up again by id to read its Response; with no match no
            // replacement is made.
            List<Topic> topics = SurveyHelper.GetTopicOrFollowupTopicWithId(worksheet, topicId);

            if(topics.Count > 0)
            {
                Topic topic = topics[0];

                // string.Equals is ordinal and case-sensitive, so "yes" does not match "Yes", and
                // Response must not be null here. Only a match turns the replacement on, so a
                // caller can disable it by passing an answer no response uses.
                if(topic.Response.Equals(correctAnswer))
                {
                    Row newTableRow = new Row();

                    Cell rowContents = new Cell();
                    rowContents.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 100);
                    Paragraph firstParagraph = new Paragraph();
                    // The label comes from the localized resource S3 with "Response" as fallback
                    // and is explicitly not bold; the verdict run follows it on the same line.
                    Run responseTextRun = new Run(IL8NHelper._getstring(SurveyResults.categoryResx, "S3", "Response"));
                    if (!dontSetTextColor)
                    {
                        responseTextRun.Color = new RunContentColor(new Color("black"));
                    }
                    responseTextRun.Bold = Independentsoft.Office.ExtendedBoolean.False;

                    firstParagraph.Add(responseTextRun);

                    if (failedVerification)
                    {
                        firstParagraph.Add(rightOfResponseIncorrectRun);
                    }
                    else
                    {
                        firstParagraph.Add(rightOfResponseCorrectRun);
                    }

                    rowContents.Add(firstParagraph);

                    OfficeWordAPIUtil.CellAlignment(rowContents, "");

                    // Since the branch needs Response to equal correctAnswer, this case arises
                    // only when correctAnswer is empty: the notice from resource S58 is then shown
                    // in red even with dontSetTextColor, unless the id is in
                    // topicIdsSkipEmptyCheck, where the split below yields no lines and nothing is
                    // printed.
                    if (string.IsNullOrEmpty(topic.Response) && !topicIdsSkipEmptyCheck.Contains(topic.Id))
                    {
                        Paragraph responseContent = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(SurveyResults.categoryResx, "S58", "No response provided."), HorizontalAlignmentType.Left, false, true);
                        OfficeWordAPIUtil.SetParagraphTextColor(responseContent, "red");
                        rowContents.Add(responseContent);
                    }
                    else
                    {
                        // Each non-empty line of the response becomes its own paragraph;
                        // "Yes\r\nDetails" gives two, in black unless colouring is turned off.
                        string[] lines = topic.Response.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string line in lines)
                        {
                            Paragraph newPar = OfficeWordAPIUtil.CreateParagraph(line, HorizontalAlignmentType.Left);
                            if (!dontSetTextColor)
                            {
                                OfficeWordAPIUtil.SetParagraphTextColor(newPar, "black");
                            }
                            rowContents.Add(newPar);
                        }
                    }

                    // One empty paragraph object is added after each block of the cell as spacing.
                    Paragraph emptyLine = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                    rowContents.Add(emptyLine);

                    // listOnIncorrect must not be null when failedVerification is true, because it
                    // is enumerated and counted here.
                    if (failedVerification)
                    {
                        if (!string.IsNullOrEmpty(listOnIncorrectHeaderText))
                        {
                            Paragraph listHeaderParagraph = OfficeWordAPIUtil.CreateParagraph(listOnIncorrectHeaderText, HorizontalAlignmentType.Left);
                            if (!dontSetTextColor)
                            {
                                OfficeWordAPIUtil.SetParagraphTextColor(listHeaderParagraph, "black");
                            }
                            rowContents.Add(listHeaderParagraph);
                            rowContents.Add(emptyLine);
                        }

                        foreach (string listItem in listOnIncorrect)
                        {
                            // Every item refers to numbering definition 1 at level 0, so all items
                            // join one list from the document's numbering; spacing after is zero
                            // so items sit close together.
                            Independentsoft.Office.Word.Numbering.NumberingReference numberingReference = new Independentsoft.Office.Word.Numbering.NumberingReference();
                            numberingReference.NumberingLevelID = 0;
                            numberingReference.NumberingID = 1;
                            Paragraph listItemParagraph = null;
                            if (string.IsNullOrEmpty(""))
                                listItemParagraph = OfficeWordAPIUtil.CreateParagraph(listItem, HorizontalAlignmentType.Left, false, true);
                            listItemParagraph.Spacing = new Spacing
                            {
                                After = 0
                            };
                            listItemParagraph.NumberingReference = numberingReference;

                            if (!dontSetTextColor)
                            {
                                OfficeWordAPIUtil.SetParagraphTextColor(listItemParagraph, "black");
                            }
                            rowContents.Add(listItemParagraph);
                        }

                        // A spacer closes the list only when it had items, so an empty list adds
                        // no extra gap.
                        if (listOnIncorrect.Count > 0)
                        {
                            rowContents.Add(emptyLine);
                        }
                    }
                    else
                    {
                        // On success, dataIsCorrectText is shown with a spacer when it is
                        // non-empty; otherwise nothing is added.
                        if(!string.IsNullOrEmpty(dataIsCorrectText))
                        {
                            if (!string.IsNullOrEmpty(dataIsCorrectText))
                            {
                                Paragraph dataIsCorrectParagraph = OfficeWordAPIUtil.CreateParagraph(dataIsCorrectText, HorizontalAlignmentType.Left);
                                if (!dontSetTextColor)
                                {
                                    OfficeWordAPIUtil.SetParagraphTextColor(dataIsCorrectParagraph, "black");
                                }
                                rowContents.Add(dataIsCorrectParagraph);
                                rowContents.Add(emptyLine);
                            }
                        }
                        
                    }

                    // Builds "See " + name + "." from three runs so only the name gets the extra
                    // formatting flag of CreateRun; a name of "Network Report" gives "See Network
                    // Report."
                    if (!string.IsNullOrEmpty(seeWorksheetOrReportName))
                    {
                        Independentsoft.Office.Word.Run seeRun = OfficeWordAPIUtil.CreateRun("See ", false, false);
                        Independentsoft.Office.Word.Run sheetOrReporyRun = OfficeWordAPIUtil.CreateRun(seeWorksheetOrReportName, false, false, true);
                        Independentsoft.Office.Word.Run seeReportEndPeriodRun = OfficeWordAPIUtil.CreateRun(".", false, false);
                        Paragraph seeWorksheetOrReportNamePar = new Paragraph();
                        seeWorksheetOrReportNamePar.Add(seeRun);
                        seeWorksheetOrReportNamePar.Add(sheetOrReporyRun);
                        seeWorksheetOrReportNamePar.Add(seeReportEndPeriodRun);

                        if (!dontSetTextColor)
                        {
                            OfficeWordAPIUtil.SetParagraphTextColor(seeWorksheetOrReportNamePar, "black");
                        }

                        rowContents.Add(seeWorksheetOrReportNamePar);
                        rowContents.Add(emptyLine);
                    }

                    // The cell gets single borders on all sides and 50 dxa internal margins, which
                    // is 2.5 points since dxa is twentieths of a point.
                    rowContents.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                    rowContents.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                    rowContents.TopBorder = new TopBorder(StandardBorderStyle.Single);
                    rowContents.RightBorder = new RightBorder(StandardBorderStyle.Single);

                    // Set the top, bottom, right and left margins all to 50
                    rowContents.TopMarginException = new Width(TableWidthUnit.Dxa, 50);
                    rowContents.BottomMarginException = new Width(TableWidthUnit.Dxa, 50);
                    rowContents.RightMarginException = new Width(TableWidthUnit.Dxa, 50);
                    rowContents.LeftMarginException = new Width(TableWidthUnit.Dxa, 50);

                    newTableRow.Add(rowContents);
                    // The first content entry of the returned table is removed and the new row
                    // inserted at index 0; later rows are untouched.
                    tableToRemoveRowOneAndBold.Content.RemoveAt(0);
                    tableToRemoveRowOneAndBold.Content.Insert(0, newTableRow);
                }
            }
        }

        /// <summary>
        /// Same as AddTopicToDocReplaceResponseCell, except that the topic is written through
        /// OutputSingleCLTopicIdWithHeadingNumber with category and topicCount for a numbered
        /// heading. topicCount is passed by ref, so whatever that call does to the counter is seen
        /// by the caller whether or not the response cell is replaced afterwards.
        /// </summary>
        public static void AddTopicToDocReplaceResponseCellWithHeadingNumber(WordDocument doc, Survey.Model.Survey worksheet, string topicId, string correctAnswer, string rightOfResponseCorrectText,
            string rightOfResponseIncorrectText, string listOnIncorrectHeaderText, List<string> listOnIncorrect, bool failedVerification,
            string dataIsCorrectText, string seeWorksheetOrReportName, int category, ref int topicCount, List<string> exceptFollowupTopicIds = null, bool dontSetTextColor = false)
        {
            // Verdict runs coloured as in the unnumbered variant, with colouring skipped when
            // dontSetTextColor is true.
            Independentsoft.Office.Word.Run rightOfResponseCorrectRun = new Independentsoft.Office.Word.Run(rightOfResponseCorrectText);
            Independentsoft.Office.Word.Run rightOfResponseIncorrectRun = new Independentsoft.Office.Word.Run(rightOfResponseIncorrectText);

            if (!dontSetTextColor)
            {
                rightOfResponseCorrectRun.Color = new RunContentColor(new Color("DarkGreen"));
                rightOfResponseIncorrectRun.Color = new RunContentColor()
                {
                    Color = new Color("red")
                };
            }

            Independentsoft.Office.Word.Tables.Table tableToRemoveRowOneAndBold = null;
            if (exceptFollowupTopicIds != null)
            {
                // Both branches pass category and topicCount; they differ only in the exclusion
                // list.
                tableToRemoveRowOneAndBold = SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, worksheet, topicId, category, ref topicCount, null, null, exceptFollowupTopicIds);
            }
            else
            {
                tableToRemoveRowOneAndBold = SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, worksheet, topicId, category, ref topicCount, null, null, null);
            }

            List<Topic> topics = SurveyHelper.GetTopicOrFollowupTopicWithId(worksheet, topicId);

            if (topics.Count > 0)
            {
                Topic topic = topics[0];

                // Replacement needs an exact, case-sensitive match with correctAnswer, and
                // Response must not be null; otherwise the topic stays as SurveyResults wrote it,
                // heading number included.
                if (topic.Response.Equals(correctAnswer))
                {
                    Row newTableRow = new Row();

                    Cell rowContents = new Cell();
                    rowContents.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 100);
                    Paragraph firstParagraph = new Paragraph();
                    Run responseTextRun = new Run(IL8NHelper._getstring(SurveyResults.categoryResx, "S3", "Response"));
                    if (!dontSetTextColor)
                    {
                        responseTextRun.Color = new RunContentColor(new Color("black"));
                    }
                    responseTextRun.Bold = Independentsoft.Office.ExtendedBoolean.False;

                    firstParagraph.Add(responseTextRun);

                    if (failedVerification)
                    {
                        firstParagraph.Add(rightOfResponseIncorrectRun);
                    }
                    else
                    {
                        firstParagraph.Add(rightOfResponseCorrectRun);
                    }

                    rowContents.Add(firstParagraph);

                    OfficeWordAPIUtil.CellAlignment(rowContents, "");

                    // Reachable only when an empty correctAnswer matches an empty response; ids in
                    // topicIdsSkipEmptyCheck then print nothing instead of the red notice.
                    if (string.IsNullOrEmpty(topic.Response) && !topicIdsSkipEmptyCheck.Contains(topic.Id))
                    {
                        Paragraph responseContent = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(SurveyResults.categoryResx, "S58", "No response provided."), HorizontalAlignmentType.Left, false, true);
                        OfficeWordAPIUtil.SetParagraphTextColor(responseContent, "red");
                        rowContents.Add(responseContent);
                    }
                    else
                    {
                        // Blank lines and "\r\n" pairs add no paragraphs because empty entries are
                        // dropped.
                        string[] lines = topic.Response.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string line in lines)
                        {
                            Paragraph newPar = OfficeWordAPIUtil.CreateParagraph(line, HorizontalAlignmentType.Left);
                            if (!dontSetTextColor)
                            {
                                OfficeWordAPIUtil.SetParagraphTextColor(newPar, "black");
                            }
                            rowContents.Add(newPar);
                        }
                    }

                    // The same empty paragraph is reused as spacing after each block, as in the
                    // unnumbered variant.
                    Paragraph emptyLine = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                    rowContents.Add(emptyLine);

                    // On failure the optional list header and the numbered listOnIncorrect items
                    // follow, so listOnIncorrect must not be null then; on success
                    // dataIsCorrectText is shown if given.
                    if (failedVerification)
                    {
                        if (!string.IsNullOrEmpty(listOnIncorrectHeaderText))
                        {
                            Paragraph listHeaderParagraph = OfficeWordAPIUtil.CreateParagraph(listOnIncorrectHeaderText, HorizontalAlignmentType.Left);
                            if (!dontSetTextColor)
                            {
                                OfficeWordAPIUtil.SetParagraphTextColor(listHeaderParagraph, "black");
                            }
                            rowContents.Add(listHeaderParagraph);
                            rowContents.Add(emptyLine);
                        }

                        foreach (string listItem in listOnIncorrect)
                        {
                            // Items share numbering definition 1 at level 0 with zero spacing
                            // after; a trailing spacer follows only a non-empty list.
                            Independentsoft.Office.Word.Numbering.NumberingReference numberingReference = new Independentsoft.Office.Word.Numbering.NumberingReference();
                            numberingReference.NumberingLevelID = 0;
                            numberingReference.NumberingID = 1;
                            Paragraph listItemParagraph = null;
                            if (string.IsNullOrEmpty(""))
                                listItemParagraph = OfficeWordAPIUtil.CreateParagraph(listItem, HorizontalAlignmentType.Left, false, true);
                            listItemParagraph.Spacing = new Spacing
                            {
                                After = 0
                            };
                            listItemParagraph.NumberingReference = numberingReference;

                            if (!dontSetTextColor)
                            {
                                OfficeWordAPIUtil.SetParagraphTextColor(listItemParagraph, "black");
                            }
                            rowContents.Add(listItemParagraph);
                        }

                        if (listOnIncorrect.Count > 0)
                        {
                            rowContents.Add(emptyLine);
                        }
                    }
                    else
                    {
                        // Success text, shown with a spacer only when non-empty.
                        if (!string.IsNullOrEmpty(dataIsCorrectText))
                        {
                            if (!string.IsNullOrEmpty(dataIsCorrectText))
                            {
                                Paragraph dataIsCorrectParagraph = OfficeWordAPIUtil.CreateParagraph(dataIsCorrectText, HorizontalAlignmentType.Left);
                                if (!dontSetTextColor)
                                {
                                    OfficeWordAPIUtil.SetParagraphTextColor(dataIsCorrectParagraph, "black");
                                }
                                rowContents.Add(dataIsCorrectParagraph);
                                rowContents.Add(emptyLine);
                            }
                        }

                    }

                    // Optional "See name." pointer, placed after the verdict-specific content and
                    // before the borders are set.
                    if (!string.IsNullOrEmpty(seeWorksheetOrReportName))
                    {
                        Independentsoft.Office.Word.Run seeRun = OfficeWordAPIUtil.CreateRun("See ", false, false);
                        Independentsoft.Office.Word.Run sheetOrReporyRun = OfficeWordAPIUtil.CreateRun(seeWorksheetOrReportName, false, false, true);
                        Independentsoft.Office.Word.Run seeReportEndPeriodRun = OfficeWordAPIUtil.CreateRun(".", false, false);
                        Paragraph seeWorksheetOrReportNamePar = new Paragraph();
                        seeWorksheetOrReportNamePar.Add(seeRun);
                        seeWorksheetOrReportNamePar.Add(sheetOrReporyRun);
                        seeWorksheetOrReportNamePar.Add(seeReportEndPeriodRun);

                        if (!dontSetTextColor)
                        {
                            OfficeWordAPIUtil.SetParagraphTextColor(seeWorksheetOrReportNamePar, "black");
                        }

                        rowContents.Add(seeWorksheetOrReportNamePar);
                        rowContents.Add(emptyLine);
                    }

                    // Single borders and 50 dxa margins, matching the other response cells.
                    rowContents.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                    rowContents.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                    rowContents.TopBorder = new TopBorder(StandardBorderStyle.Single);
                    rowContents.RightBorder = new RightBorder(StandardBorderStyle.Single);

                    // Set the top, bottom, right and left margins all to 50
                    rowContents.TopMarginException = new Width(TableWidthUnit.Dxa, 50);
                    rowContents.BottomMarginException = new Width(TableWidthUnit.Dxa, 50);
                    rowContents.RightMarginException = new Width(TableWidthUnit.Dxa, 50);
                    rowContents.LeftMarginException = new Width(TableWidthUnit.Dxa, 50);

                    newTableRow.Add(rowContents);
                    // Swaps the first entry of the returned table for the new row; the table must
                    // exist and hold at least one entry here.
                    tableToRemoveRowOneAndBold.Content.RemoveAt(0);
                    tableToRemoveRowOneAndBold.Content.Insert(0, newTableRow);
                }
            }
        }

        // In this special circumstance we need to replace the response cell, another list displays when correct and incorrect
        public static void AddTopicToDocReplaceResponseCellListOnCorrect(WordDocument doc, Survey.Model.Survey worksheet, string topicId, string rightOfResponseCorrectText,
            string rightOfResponseIncorrectText, string listOnCorrectHeaderText, string listOnCorrectHeaderTextLine2Italics, List<string> listOnCorrect, bool failedVerification,
            string dataIsIncorrectText, string seeWorksheetOrReportName, List<string> exceptFollowupTopicIds = null, bool dontSetTextColor = false, string seeWorksheetOnIncorrect="",
            bool rightWrongDifferentSeeText = false)
        {
            // Unlike AddTopicToDocReplaceResponseCell, this variant rebuilds the first row
            // whenever the topic is found: there is no answer to match, and failedVerification
            // alone picks the content. The verdict runs are dark green and red unless
            // dontSetTextColor is true.
            Independentsoft.Office.Word.Run rightOfResponseCorrectRun = new Independentsoft.Office.Word.Run(rightOfResponseCorrectText);
            Independentsoft.Office.Word.Run rightOfResponseIncorrectRun = new Independentsoft.Office.Word.Run(rightOfResponseIncorrectText);

            if (!dontSetTextColor)
            {
                rightOfResponseCorrectRun.Color = new RunContentColor(new Color("DarkGreen"));
                rightOfResponseIncorrectRun.Color = new RunContentColor()
                {
                    Color = new Color("red")
                };
            }

            Independentsoft.Office.Word.Tables.Table tableToRemoveRowOneAndBold = null;
            if (exceptFollowupTopicIds != null)
            {
                // Exclusions go to OutputSingleCLTopicId, and the table it returns is the one
                // whose first row is replaced at the end.
                tableToRemoveRowOneAndBold = SurveyResults.OutputSingleCLTopicId(doc, worksheet, topicId, null, null, exceptFollowupTopicIds);
            }
            else
            {
                tableToRemoveRowOneAndBold = SurveyResults.OutputSingleCLTopicId(doc, worksheet, topicId, null, null, null);
            }

            List<Topic> topics = SurveyHelper.GetTopicOrFollowupTopicWithId(worksheet, topicId);

            // When the topic id is not found, the SurveyResults output is left unchanged.
            if (topics.Count > 0)
            {
                Topic topic = topics[0];

                Row newTableRow = new Row();

                Cell rowContents = new Cell();
                rowContents.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 100);
                Paragraph firstParagraph = new Paragraph();
                // First line of the cell: the localized "Response" label from S3, not bold,
                // followed by the correct or incorrect verdict text.
                Run responseTextRun = new Run(IL8NHelper._getstring(SurveyResults.categoryResx, "S3", "Response"));
                if (!dontSetTextColor)
                {
                    responseTextRun.Color = new RunContentColor(new Color("black"));
                }
                responseTextRun.Bold = Independentsoft.Office.ExtendedBoolean.False;

                firstParagraph.Add(responseTextRun);

                if (failedVerification)
                {
                    firstParagraph.Add(rightOfResponseIncorrectRun);
                }
                else
                {
                    firstParagraph.Add(rightOfResponseCorrectRun);
                }

                rowContents.Add(firstParagraph);

                OfficeWordAPIUtil.CellAlignment(rowContents, "");

                // No answer match is required here, so an empty Response shows the red "No
                // response provided." notice unless the id is in topicIdsSkipEmptyCheck, in which
                // case the split yields nothing and no response lines appear.
                if (string.IsNullOrEmpty(topic.Response) && !topicIdsSkipEmptyCheck.Contains(topic.Id))
                {
                    Paragraph responseContent = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(SurveyResults.categoryResx, "S58", "No response provided."), HorizontalAlignmentType.Left, false, true);
                    OfficeWordAPIUtil.SetParagraphTextColor(responseContent, "red");
                    rowContents.Add(responseContent);
                }
                else
                {
                    string[] lines = topic.Response.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string line in lines)
                    {
                        Paragraph newPar = OfficeWordAPIUtil.CreateParagraph(line, HorizontalAlignmentType.Left);
                        if (!dontSetTextColor)
                        {
                            OfficeWordAPIUtil.SetParagraphTextColor(newPar, "black");
                        }
                        rowContents.Add(newPar);
                    }
                }

                Paragraph emptyLine = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                rowContents.Add(emptyLine);

                // On success: an optional header, an optional second header line built with
                // CreateParagraph's extra flag, then the numbered listOnCorrect items;
                // listOnCorrect must not be null in this case.
                if (!failedVerification)
                {
                    if (!string.IsNullOrEmpty(listOnCorrectHeaderText))
                    {
                        Paragraph listHeaderParagraph = OfficeWordAPIUtil.CreateParagraph(listOnCorrectHeaderText, HorizontalAlignmentType.Left);
                        if (!dontSetTextColor)
                        {
                            OfficeWordAPIUtil.SetParagraphTextColor(listHeaderParagraph, "black");
                        }
                        rowContents.Add(listHeaderParagraph);
                        rowContents.Add(emptyLine);
                    }

                    if (!string.IsNullOrEmpty(listOnCorrectHeaderTextLine2Italics))
                    {
                        Paragraph listHeaderLine2Paragraph = OfficeWordAPIUtil.CreateParagraph(listOnCorrectHeaderTextLine2Italics, HorizontalAlignmentType.Left, false, true);
                        if (!dontSetTextColor)
                        {
                            OfficeWordAPIUtil.SetParagraphTextColor(listHeaderLine2Paragraph, "black");
                        }
                        rowContents.Add(listHeaderLine2Paragraph);
                        rowContents.Add(emptyLine);
                    }

                    foreach (string listItem in listOnCorrect)
                    {
                        // All items point at numbering definition 1, level 0, with no spacing
                        // after, so they render as one tight list.
                        Independentsoft.Office.Word.Numbering.NumberingReference numberingReference = new Independentsoft.Office.Word.Numbering.NumberingReference();
                        numberingReference.NumberingLevelID = 0;
                        numberingReference.NumberingID = 1;
                        Paragraph listItemParagraph = null;
                        if (string.IsNullOrEmpty(""))
                            listItemParagraph = OfficeWordAPIUtil.CreateParagraph(listItem, HorizontalAlignmentType.Left, false, true);
                        listItemParagraph.Spacing = new Spacing
                        {
                            After = 0
                        };
                        listItemParagraph.NumberingReference = numberingReference;

                        if (!dontSetTextColor)
                        {
                            OfficeWordAPIUtil.SetParagraphTextColor(listItemParagraph, "black");
                        }
                        rowContents.Add(listItemParagraph);
                    }

                    // A spacer closes the list only when it had items.
                    if (listOnCorrect.Count > 0)
                    {
                        rowContents.Add(emptyLine);
                    }
                }
                else
                {
                    // On failure only dataIsIncorrectText is shown, when non-empty; the list and
                    // its headers are left out.
                    if (!string.IsNullOrEmpty(dataIsIncorrectText))
                    {
                        if (!string.IsNullOrEmpty(dataIsIncorrectText))
                        {
                            Paragraph dataIsCorrectParagraph = OfficeWordAPIUtil.CreateParagraph(dataIsIncorrectText, HorizontalAlignmentType.Left);
                            if (!dontSetTextColor)
                            {
                                OfficeWordAPIUtil.SetParagraphTextColor(dataIsCorrectParagraph, "black");
                            }
                            rowContents.Add(dataIsCorrectParagraph);
                            rowContents.Add(emptyLine);
                        }
                    }
                }

                // With rightWrongDifferentSeeText false, seeWorksheetOrReportName is shown
                // whatever the verdict; with it true, success shows seeWorksheetOrReportName and
                // failure shows seeWorksheetOnIncorrect. For example true, failed and "Report B"
                // prints "See Report B.", while an empty seeWorksheetOnIncorrect prints no
                // pointer.
                if (!rightWrongDifferentSeeText)
                {
                    if (!string.IsNullOrEmpty(seeWorksheetOrReportName))
                    {
                        Independentsoft.Office.Word.Run seeRun = OfficeWordAPIUtil.CreateRun("See ", false, false);
                        Independentsoft.Office.Word.Run sheetOrReporyRun = OfficeWordAPIUtil.CreateRun(seeWorksheetOrReportName, false, false, true);
                        Independentsoft.Office.Word.Run seeReportEndPeriodRun = OfficeWordAPIUtil.CreateRun(".", false, false);
                        Paragraph seeWorksheetOrReportNamePar = new Paragraph();
                        seeWorksheetOrReportNamePar.Add(seeRun);
                        seeWorksheetOrReportNamePar.Add(sheetOrReporyRun);
                        seeWorksheetOrReportNamePar.Add(seeReportEndPeriodRun);

                        if (!dontSetTextColor)
                        {
                            OfficeWordAPIUtil.SetParagraphTextColor(seeWorksheetOrReportNamePar, "black");
                        }

                        rowContents.Add(seeWorksheetOrReportNamePar);
                        rowContents.Add(emptyLine);
                    }
                } else
                {
                    if(!failedVerification)
                    {
                        if (!string.IsNullOrEmpty(seeWorksheetOrReportName))
                        {
                            Independentsoft.Office.Word.Run seeRun = OfficeWordAPIUtil.CreateRun("See ", false, false);
                            Independentsoft.Office.Word.Run sheetOrReporyRun = OfficeWordAPIUtil.CreateRun(seeWorksheetOrReportName, false, false, true);
                            Independentsoft.Office.Word.Run seeReportEndPeriodRun = OfficeWordAPIUtil.CreateRun(".", false, false);
                            Paragraph seeWorksheetOrReportNamePar = new Paragraph();
                            seeWorksheetOrReportNamePar.Add(seeRun);
                            seeWorksheetOrReportNamePar.Add(sheetOrReporyRun);
                            seeWorksheetOrReportNamePar.Add(seeReportEndPeriodRun);

                            if (!dontSetTextColor)
                            {
                                OfficeWordAPIUtil.SetParagraphTextColor(seeWorksheetOrReportNamePar, "black");
                            }

                            rowContents.Add(seeWorksheetOrReportNamePar);
                            rowContents.Add(emptyLine);
                        }
                    } else
                    {
                        if(failedVerification)
                        {
                            if (!string.IsNullOrEmpty(seeWorksheetOnIncorrect))
                            {
                                Independentsoft.Office.Word.Run seeRun = OfficeWordAPIUtil.CreateRun("See ", false, false);
                                Independentsoft.Office.Word.Run sheetOrReporyRun = OfficeWordAPIUtil.CreateRun(seeWorksheetOnIncorrect, false, false, true);
                                Independentsoft.Office.Word.Run seeReportEndPeriodRun = OfficeWordAPIUtil.CreateRun(".", false, false);
                                Paragraph seeWorksheetOrReportNamePar = new Paragraph();
                                seeWorksheetOrReportNamePar.Add(seeRun);
                                seeWorksheetOrReportNamePar.Add(sheetOrReporyRun);
                                seeWorksheetOrReportNamePar.Add(seeReportEndPeriodRun);

                                if (!dontSetTextColor)
                                {
                                    OfficeWordAPIUtil.SetParagraphTextColor(seeWorksheetOrReportNamePar, "black");
                                }

                                rowContents.Add(seeWorksheetOrReportNamePar);
                                rowContents.Add(emptyLine);
                            }
                        }
                    }
                }

                // Same single borders and 50 dxa margins as the other response cells, so the
                // rebuilt row matches them.
                rowContents.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                rowContents.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                rowContents.TopBorder = new TopBorder(StandardBorderStyle.Single);
                rowContents.RightBorder = new RightBorder(StandardBorderStyle.Single);

                // Set the top, bottom, right and left margins all to 50
                rowContents.TopMarginException = new Width(TableWidthUnit.Dxa, 50);
                rowContents.BottomMarginException = new Width(TableWidthUnit.Dxa, 50);
                rowContents.RightMarginException = new Width(TableWidthUnit.Dxa, 50);
                rowContents.LeftMarginException = new Width(TableWidthUnit.Dxa, 50);

                newTableRow.Add(rowContents);
                // The returned table must hold at least one entry; its first entry is replaced by
                // the new row.
                tableToRemoveRowOneAndBold.Content.RemoveAt(0);
                tableToRemoveRowOneAndBold.Content.Insert(0, newTableRow);
                
            }
        }       


        // In this special circumstance we need to replace the response cell, another list displays when correct and incorrect
        public static void AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumber(WordDocument doc, Survey.Model.Survey worksheet, string topicId, string rightOfResponseCorrectText,
            string rightOfResponseIncorrectText, string listOnCorrectHeaderText, string listOnCorrectHeaderTextLine2Italics, List<string> listOnCorrect, bool failedVerification,
            string dataIsIncorrectText, string seeWorksheetOrReportName, int category, ref int topicCount, List<string> exceptFollowupTopicIds = null, bool dontSetTextColor = false, string seeWorksheetOnIncorrect="",
            bool rightWrongDifferentSeeText = false)
        {
            // Same as AddTopicToDocReplaceResponseCellListOnCorrect with a numbered heading:
            // category and topicCount go to OutputSingleCLTopicIdWithHeadingNumber, and topicCount
            // is ref so the caller sees its updated value. The response cell is rebuilt whenever
            // the topic is found.
            Independentsoft.Office.Word.Run rightOfResponseCorrectRun = new Independentsoft.Office.Word.Run(rightOfResponseCorrectText);
            Independentsoft.Office.Word.Run rightOfResponseIncorrectRun = new Independentsoft.Office.Word.Run(rightOfResponseIncorrectText);

            if (!dontSetTextColor)
            {
                rightOfResponseCorrectRun.Color = new RunContentColor(new Color("DarkGreen"));
                rightOfResponseIncorrectRun.Color = new RunContentColor()
                {
                    Color = new Color("red")
                };
            }

            Independentsoft.Office.Word.Tables.Table tableToRemoveRowOneAndBold = null;
            if (exceptFollowupTopicIds != null)
            {
                // Both branches pass the counter; only the exclusion list differs.
                tableToRemoveRowOneAndBold = SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, worksheet, topicId, category, ref topicCount,null, null, exceptFollowupTopicIds);
            }
            else
            {
                tableToRemoveRowOneAndBold = SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, worksheet, topicId, category, ref topicCount,null, null, null);
            }

            List<Topic> topics = SurveyHelper.GetTopicOrFollowupTopicWithId(worksheet, topicId);

            // With no matching topic, the numbered output from SurveyResults is left as is.
            if (topics.Count > 0)
            {
                Topic topic = topics[0];

                Row newTableRow = new Row();

                Cell rowContents = new Cell();
                rowContents.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 100);
                Paragraph firstParagraph = new Paragraph();
                Run responseTextRun = new Run(IL8NHelper._getstring(SurveyResults.categoryResx, "S3", "Response"));
                if (!dontSetTextColor)
                {
                    responseTextRun.Color = new RunContentColor(new Color("black"));
                }
                responseTextRun.Bold = Independentsoft.Office.ExtendedBoolean.False;

                firstParagraph.Add(responseTextRun);

                if (failedVerification)
                {
                    firstParagraph.Add(rightOfResponseIncorrectRun);
                }
                else
                {
                    firstParagraph.Add(rightOfResponseCorrectRun);
                }

                rowContents.Add(firstParagraph);

                OfficeWordAPIUtil.CellAlignment(rowContents, "");

                // An empty Response shows the red notice unless its id is in
                // topicIdsSkipEmptyCheck, where no response lines appear at all.
                if (string.IsNullOrEmpty(topic.Response) && !topicIdsSkipEmptyCheck.Contains(topic.Id))
                {
                    Paragraph responseContent = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(SurveyResults.categoryResx, "S58", "No response provided."), HorizontalAlignmentType.Left, false, true);
                    OfficeWordAPIUtil.SetParagraphTextColor(responseContent, "red");
                    rowContents.Add(responseContent);
                }
                else
                {
                    string[] lines = topic.Response.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string line in lines)
                    {
                        Paragraph newPar = OfficeWordAPIUtil.CreateParagraph(line, HorizontalAlignmentType.Left);
                        if (!dontSetTextColor)
                        {
                            OfficeWordAPIUtil.SetParagraphTextColor(newPar, "black");
                        }
                        rowContents.Add(newPar);
                    }
                }

                Paragraph emptyLine = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                rowContents.Add(emptyLine);

                // On success the optional headers and numbered listOnCorrect items are shown, so
                // listOnCorrect must not be null; on failure only dataIsIncorrectText.
                if (!failedVerification)
                {
                    if (!string.IsNullOrEmpty(listOnCorrectHeaderText))
                    {
                        Paragraph listHeaderParagraph = OfficeWordAPIUtil.CreateParagraph(listOnCorrectHeaderText, HorizontalAlignmentType.Left);
                        if (!dontSetTextColor)
                        {
                            OfficeWordAPIUtil.SetParagraphTextColor(listHeaderParagraph, "black");
                        }
                        rowContents.Add(listHeaderParagraph);
                        rowContents.Add(emptyLine);
                    }

                    if (!string.IsNullOrEmpty(listOnCorrectHeaderTextLine2Italics))
                    {
                        Paragraph listHeaderLine2Paragraph = OfficeWordAPIUtil.CreateParagraph(listOnCorrectHeaderTextLine2Italics, HorizontalAlignmentType.Left, false, true);
                        if (!dontSetTextColor)
                        {
                            OfficeWordAPIUtil.SetParagraphTextColor(listHeaderLine2Paragraph, "black");
                        }
                        rowContents.Add(listHeaderLine2Paragraph);
                        rowContents.Add(emptyLine);
                    }

                    foreach (string listItem in listOnCorrect)
                    {
                        // Shared numbering definition 1 at level 0 and zero spacing after, as in
                        // the unnumbered variant.
                        Independentsoft.Office.Word.Numbering.NumberingReference numberingReference = new Independentsoft.Office.Word.Numbering.NumberingReference();
                        numberingReference.NumberingLevelID = 0;
                        numberingReference.NumberingID = 1;
                        Paragraph listItemParagraph = null;
                        if (string.IsNullOrEmpty(""))
                            listItemParagraph = OfficeWordAPIUtil.CreateParagraph(listItem, HorizontalAlignmentType.Left, false, true);
                        listItemParagraph.Spacing = new Spacing
                        {
                            After = 0
                        };
                        listItemParagraph.NumberingReference = numberingReference;

                        if (!dontSetTextColor)
                        {
                            OfficeWordAPIUtil.SetParagraphTextColor(listItemParagraph, "black");
                        }
                        rowContents.Add(listItemParagraph);
                    }

                    if (listOnCorrect.Count > 0)
                    {
                        rowContents.Add(emptyLine);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(dataIsIncorrectText))
                    {
                        if (!string.IsNullOrEmpty(dataIsIncorrectText))
                        {
                            Paragraph dataIsCorrectParagraph = OfficeWordAPIUtil.CreateParagraph(dataIsIncorrectText, HorizontalAlignmentType.Left);
                            if (!dontSetTextColor)
                            {
                                OfficeWordAPIUtil.SetParagraphTextColor(dataIsCorrectParagraph, "black");
                            }
                            rowContents.Add(dataIsCorrectParagraph);
                            rowContents.Add(emptyLine);
                        }
                    }
                }

                // Same pointer choice as the unnumbered variant: one name for both verdicts unless
                // rightWrongDifferentSeeText splits them between seeWorksheetOrReportName and
                // seeWorksheetOnIncorrect.
                if (!rightWrongDifferentSeeText)
                {
                    if (!string.IsNullOrEmpty(seeWorksheetOrReportName))
                    {
                        Independentsoft.Office.Word.Run seeRun = OfficeWordAPIUtil.CreateRun("See ", false, false);
                        Independentsoft.Office.Word.Run sheetOrReporyRun = OfficeWordAPIUtil.CreateRun(seeWorksheetOrReportName, false, false, true);
                        Independentsoft.Office.Word.Run seeReportEndPeriodRun = OfficeWordAPIUtil.CreateRun(".", false, false);
                        Paragraph seeWorksheetOrReportNamePar = new Paragraph();
                        seeWorksheetOrReportNamePar.Add(seeRun);
                        seeWorksheetOrReportNamePar.Add(sheetOrReporyRun);
                        seeWorksheetOrReportNamePar.Add(seeReportEndPeriodRun);

                        if (!dontSetTextColor)
                        {
                            OfficeWordAPIUtil.SetParagraphTextColor(seeWorksheetOrReportNamePar, "black");
                        }

                        rowContents.Add(seeWorksheetOrReportNamePar);
                        rowContents.Add(emptyLine);
                    }
                }
                else
                {
                    if (!failedVerification)
                    {
                        if (!string.IsNullOrEmpty(seeWorksheetOrReportName))
                        {
                            Independentsoft.Office.Word.Run seeRun = OfficeWordAPIUtil.CreateRun("See ", false, false);
                            Independentsoft.Office.Word.Run sheetOrReporyRun = OfficeWordAPIUtil.CreateRun(seeWorksheetOrReportName, false, false, true);
                            Independentsoft.Office.Word.Run seeReportEndPeriodRun = OfficeWordAPIUtil.CreateRun(".", false, false);
                            Paragraph seeWorksheetOrReportNamePar = new Paragraph();
                            seeWorksheetOrReportNamePar.Add(seeRun);
                            seeWorksheetOrReportNamePar.Add(sheetOrReporyRun);
                            seeWorksheetOrReportNamePar.Add(seeReportEndPeriodRun);

                            if (!dontSetTextColor)
                            {
                                OfficeWordAPIUtil.SetParagraphTextColor(seeWorksheetOrReportNamePar, "black");
                            }

                            rowContents.Add(seeWorksheetOrReportNamePar);
                            rowContents.Add(emptyLine);
                        }
                    }
                    else
                    {
                        if (failedVerification)
                        {
                            if (!string.IsNullOrEmpty(seeWorksheetOnIncorrect))
                            {
                                Independentsoft.Office.Word.Run seeRun = OfficeWordAPIUtil.CreateRun("See ", false, false);
                                Independentsoft.Office.Word.Run sheetOrReporyRun = OfficeWordAPIUtil.CreateRun(seeWorksheetOnIncorrect, false, false, true);
                                Independentsoft.Office.Word.Run seeReportEndPeriodRun = OfficeWordAPIUtil.CreateRun(".", false, false);
                                Paragraph seeWorksheetOrReportNamePar = new Paragraph();
                                seeWorksheetOrReportNamePar.Add(seeRun);
                                seeWorksheetOrReportNamePar.Add(sheetOrReporyRun);
                                seeWorksheetOrReportNamePar.Add(seeReportEndPeriodRun);

                                if (!dontSetTextColor)
                                {
                                    OfficeWordAPIUtil.SetParagraphTextColor(seeWorksheetOrReportNamePar, "black");
                                }

                                rowContents.Add(seeWorksheetOrReportNamePar);
                                rowContents.Add(emptyLine);
                            }
                        }
                    }
                }

                // Single borders and 50 dxa (2.5 point) margins on the rebuilt cell.
                rowContents.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                rowContents.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                rowContents.TopBorder = new TopBorder(StandardBorderStyle.Single);
                rowContents.RightBorder = new RightBorder(StandardBorderStyle.Single);

                // Set the top, bottom, right and left margins all to 50
                rowContents.TopMarginException = new Width(TableWidthUnit.Dxa, 50);
                rowContents.BottomMarginException = new Width(TableWidthUnit.Dxa, 50);
                rowContents.RightMarginException = new Width(TableWidthUnit.Dxa, 50);
                rowContents.LeftMarginException = new Width(TableWidthUnit.Dxa, 50);

                newTableRow.Add(rowContents);
                // The table returned by the heading-number call must hold at least one entry,
                // since its first is swapped for the new row.
                tableToRemoveRowOneAndBold.Content.RemoveAt(0);
                tableToRemoveRowOneAndBold.Content.Insert(0, newTableRow);

            }
        }


        //when you would like to set a specific topic category explicity for a topic child, use this method. A followup topic has the same category as the topic to which it is a child
        // Only having red text below if verification fails
        public static void AddTopicToDocRedTextBelowIfBadWithHeadingNumber(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, Openvas.OpenVasBuilder ovb, List<IssueDetail> networkIssues,
            List<IssueDetail> securityIssues, Survey.Model.Survey worksheet, string topicId, string affirmText, string errorText, string seeText, Issue.CyberInsuranceIssueType issueDetailIssueType,
            int categoryCount, ref int topicCount)
        {
            // The topic is written with its heading number first, so any red notice added below
            // appears after the topic.
            SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, worksheet, topicId, categoryCount, ref topicCount);

            List<Topic> topics = SurveyHelper.GetTopicOrFollowupTopicWithId(worksheet, topicId);

            if (topics.Count > 0)
            {
                Topic topic = topics[0];

                // Only an exact, case-sensitive match with affirmText triggers the check; any
                // other response leaves the topic without a notice. Response must not be null.
                if (topic.Response.Equals(affirmText))
                {

                    // The detail is passed by ref with only its type set; HasIssue gets the
                    // assessment data, the survey list and both the network and security issue
                    // lists.
                    CyberInsuranceIssueDetail issueDetail = new CyberInsuranceIssueDetail();
                    issueDetail.IssueType = issueDetailIssueType;

                    if (Issue.HasIssue(ref issueDetail, ad, sa, surveys, ovb, networkIssues, securityIssues))
                    {
                        // The notice is one red paragraph: errorText, then, when seeText is
                        // non-empty, the see text (with CreateRun's extra flag) and a full stop.
                        // No "See " or space is inserted, so errorText "Backups failed. See " with
                        // seeText "Backup Report" reads "Backups failed. See Backup Report."
                        Paragraph textPara = new Paragraph();

                        Run textRun = OfficeWordAPIUtil.CreateRun(errorText, false, false);
                        textRun.Color = new RunContentColor()
                        {
                            Color = new Color("red")
                        };
                        textPara.Add(textRun);

                        if (!string.IsNullOrEmpty(seeText))
                        {
                            Run seeRun = OfficeWordAPIUtil.CreateRun(seeText, false, false, true);
                            seeRun.Color = new RunContentColor()
                            {
                                Color = new Color("red")
                            };
                            Run seeRunPeriod = OfficeWordAPIUtil.CreateRun(".", false, false);
                            seeRunPeriod.Color = new RunContentColor()
                            {
                                Color = new Color("red")
                            };
                            textPara.Add(seeRun);
                            textPara.Add(seeRunPeriod);
                        }

                        doc.Body.Add(textPara);
                        // Spacing after the notice is added only when a notice was written.
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    }
                }
            }
        }

        // We don't include all followupTopics that should be considered in a specific topic category
        public static void OutputSingleCLTopicIdExceptTopicIdsWithHeadingNumber(WordDocument doc, Survey.Model.Survey worksheet, string topicId, List<string> omitTopicIds, int category, ref int topicCount)
        {
            // The sentinel correctAnswer keeps the response-cell replacement from running for any
            // ordinary response, so this call outputs the topic with its heading number, leaves
            // out follow-up topic CLQ-057a and turns text colouring off.
            AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, worksheet, topicId, "ThisTextIsUnusedDon'tEverMatch", "", "", "", new List<string>(), false, "", "", category,  ref topicCount,
                new List<string>() { "CLQ-057a" }, true);
        }

        public static void OutputSingleCLTopicIdWithSeeText(WordDocument doc, Survey.Model.Survey worksheet, string topicId, string seeText)
        {
            // Every text is empty and failedVerification is false, so the rebuilt cell holds the
            // "Response" label with an empty verdict run, the response lines in black and, when
            // seeText is non-empty, "See seeText."; no list appears because listOnCorrect and its
            // headers are empty.
            AddTopicToDocReplaceResponseCellListOnCorrect(doc, worksheet, topicId, "", "", "", "", new List<string>(), false, "", seeText);
        }

        public static void OutputSingleCLTopicIdWithSeeTextWithHeadingNumber(WordDocument doc, Survey.Model.Survey worksheet, string topicId, string seeText, int categoryCount, ref int topicCount)
        {
            // Heading-numbered form of OutputSingleCLTopicIdWithSeeText; topicCount passes by ref
            // through to SurveyResults.
            AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumber(doc, worksheet, topicId, "", "", "", "", new List<string>(), false, "", seeText, categoryCount, ref topicCount);
        }
    }
}
