/*
 * Builds Word report content for cyber-liability worksheet topics when report modernization is on,
 * and hands each call to the matching CyberInsuranceUtil method when it is off. The CLQ-008
 * builder renders that worksheet topic's table and marks the "Computer Systems" row as verified
 * correct or incorrect by checking for a sensitive-data issue. When that check fails, it appends
 * the computer-and-data-type table built by the second method. The third method writes a topic
 * through OutputSingleCLTopicIdWithHeadingNumberReportModernization and then swaps the first row
 * of the returned table for a single borderless cell. That cell holds the response, a verification
 * marker and supporting notes. All three methods append to or return Independentsoft Word objects
 * and use the shared OfficeWordAPIUtil helpers for paragraphs, cells and sizing.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;


namespace NetworkAssessment.Reports.Util
{
    public partial class ReportModernUtil
    {
        /// <summary>
        /// Appends the CLQ-008 section to doc: an optional numbered heading, a bookmark and the
        /// instructions, then, for table-style topics, the worksheet table, a verification summary
        /// and a responses table. A categoryCount or topicCount of -1 means that level is not
        /// numbered. The values ad, sa, surveys, ovb and networkIssues feed the sensitive-data
        /// issue check, and ad also supplies the computer count and listing.
        /// </summary>
        public static void AddCLQ008TableToDocReportModernization(Independentsoft.Office.Word.WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb, List<IssueDetail> networkIssues, int categoryCount = -1, int topicCount = -1)
        {

            // When modernization is off, the whole section is produced instead by the
            // CyberInsuranceUtil version with the same arguments.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Becomes true only when a "Computer Systems" cell meets a sensitive-data issue.
                // It then decides between the found-data listing and the no-data sentence after
                // the table.
                bool failedVerification = false;
                Survey.Model.Survey worksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
                // Matches the id among both topics and follow-up topics. When nothing matches, the
                // method adds nothing to the document.
                List<Survey.Model.Topic> topics = SurveyHelper.GetTopicOrFollowupTopicWithId(worksheet, "CLQ-008");
                if (topics.Count > 0)
                {
                    // Only the first match is rendered.
                    Survey.Model.Topic topic = topics[0];
                    if (Reports.Util.SurveyResults.IsTopicNameNotEmpty(topic))
                    {
                        string bookmarkText = topic.Name;
                        // Numbering example: categoryCount 4 and topicCount 2 give "4.2 - Name".
                        // categoryCount 4 with topicCount -1 gives "4 - Name". categoryCount -1
                        // leaves just the name, whatever topicCount is.
                        if (categoryCount != -1)
                        {
                            if (topicCount != -1)
                            {
                                bookmarkText = String.Format("{0}.{1} - {2}", categoryCount, topicCount, topic.Name);
                            }
                            else
                            {
                                bookmarkText = String.Format("{0} - {1}", categoryCount, topic.Name);
                            }
                        }
                        // The heading uses the Heading 2 style and is followed by a blank
                        // paragraph.
                        OfficeWordAPIUtil.AddParagraphStyle(doc, bookmarkText, "Heading 2");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }

                    string topicParentTopicId = Reports.Util.SurveyResults.GetTopicParentTopicId(topic);
                    // The bookmark id is derived from one string that joins the topic id, category
                    // id, parent topic id, all tags and the name, in that order.
                    string bookmarkId = Reports.Util.SurveyResults.GetBookmarkId(topic.Id + topic.CategoryId + topicParentTopicId + string.Join("", topic.Tags) + topic.Name);


                    // The bookmark is added under the same condition as the heading, so it sits
                    // right after the heading paragraphs.
                    if (Reports.Util.SurveyResults.IsTopicNameNotEmpty(topic))
                    {
                        OfficeWordAPIUtil.AddBookmark(bookmarkId, doc, null);
                    }

                    if (!String.IsNullOrEmpty(topic.Instructions))
                    {
                        // Each line of the instructions becomes its own left-aligned paragraph.
                        // Splitting on both CR and LF with RemoveEmptyEntries means a CRLF break
                        // produces no blank paragraph, and blank lines are dropped.
                        string[] parts = topic.Instructions.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string s in parts)
                        {
                            Independentsoft.Office.Word.Paragraph ins_par = OfficeWordAPIUtil.CreateParagraph(s, HorizontalAlignmentType.Left, false, false, false);
                            doc.Body.Add(ins_par);
                        }
                    }



                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // Set true here and not changed below, so each cell's value is read from the
                    // stored table row.
                    bool already_verified = true;
                    string labelDocLang = "";
                    Func<Survey.Model.Topic, List<Independentsoft.Office.Word.Paragraph>> all_response_par = null;
                    // The table, verification summary and responses table are produced only for
                    // table-style topics. Other styles get just the heading, instructions and
                    // trailing spacing.
                    if (topic.Style == SurveyHelper.TopicStyle.Table)
                    {
                        // Starts from the shared basic table for the configured modernization
                        // table type; the header row and body rows are appended to it below.
                        Table worksheetTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                        int totalColumns = topic.Table.Columns.Count;
                        int totalRows = topic.Table.Rows.Count;

                        if (topic.Table.Permissions != SurveyHelper.TablePermissions.None && !already_verified)
                        {
                            totalRows = 5;
                        }
                        int[] columnWidths = new int[totalColumns];

                        int total = 0;
                        // Font size shrinks for wide tables: 18 by default, 17 for 11 columns, 15
                        // for 12 columns. The same value sizes the headers, the body cells and the
                        // no-entries row.
                        int fontSize = 18;
                        if (totalColumns == 12)
                        {
                            fontSize = 15;
                        }
                        else if (totalColumns == 11)
                        {
                            fontSize = 17;
                        }
                        for (int column = 0; column < totalColumns; column++)
                        {
                            // Widths are integer percentages split evenly, with the last column
                            // taking the remainder so they sum to 100. For 3 columns, columns 0
                            // and 1 get 33 each, total is 66 when the last is reached, and it gets
                            // 100 - 66 = 34. With zero columns the loop never runs.
                            columnWidths[column] = 100 / totalColumns;
                            if (column == totalColumns - 1)
                            {
                                columnWidths[column] = 100 - total;
                            }
                            total += 100 / totalColumns;
                        }

                        if (topic != null)
                        {
                            if (!String.IsNullOrEmpty(topic.Name))
                            {
                                // Topics whose id starts with PD_VALIDATION_TABLE_ and that have
                                // exactly 6 columns use a fixed layout: a 40% first column and 12%
                                // for each of the other five.
                                if (topic.Id.StartsWith("PD_VALIDATION_TABLE_"))
                                {
                                    if (totalColumns == 6)
                                    {
                                        columnWidths = new int[] { 40, 12, 12, 12, 12, 12 };
                                    }
                                }
                            }
                        }
                        // Header cells take the translated column headers. The first column is
                        // left-aligned and the rest are centered, each resized to the shared
                        // fontSize.
                        Independentsoft.Office.Word.Paragraph[] headerParagraphs = new Independentsoft.Office.Word.Paragraph[totalColumns];
                        for (int i = 0; i < totalColumns; i++)
                        {
                            if (i == 0)
                            {
                                headerParagraphs[i] = OfficeWordAPIUtil.CreateParagraph(Reports.Util.SurveyResults.Translations(labelDocLang, topic.Table.Columns[i].Header, true), HorizontalAlignmentType.Left, true, false, false);
                            }
                            else
                            {
                                headerParagraphs[i] = OfficeWordAPIUtil.CreateParagraph(Reports.Util.SurveyResults.Translations(labelDocLang, topic.Table.Columns[i].Header, true), HorizontalAlignmentType.Center, true, false, false);
                            }
                            headerParagraphs[i] = OfficeWordAPIUtil.ChangeParagraphFontSize(headerParagraphs[i], fontSize);
                        }

                        // A first pass counts checkbox values across all rows to choose the layout
                        // before any row is built. A row with fewer cells than columns throws an
                        // index error that the catch swallows, so such gaps do not stop the count.
                        int countCheckbox = 0;
                        for (int i = 0; i < totalRows; i++)
                        {
                            for (int j = 0; j < totalColumns; j++)
                            {
                                try
                                {
                                    object o = topic.Table.Rows[i].Cells[j].Value;
                                    if (Reports.Util.SurveyResults.IsCellACheckbox(o))
                                    {
                                        countCheckbox++;
                                    }
                                }
                                catch (Exception)
                                {
                                    //do nothing
                                }
                            }
                        }

                        // Two-column tables with any checkbox switch to a 10% checkbox column and
                        // a 90% text column. This array sizes the header row, while body cells get
                        // their widths in the checkbox branch below.
                        if (countCheckbox > 0)
                        {
                            if (totalColumns == 2)
                            {
                                columnWidths = new int[] { 10, 90 };
                            }
                        }

                        // The header row uses the final columnWidths, after the
                        // PD_VALIDATION_TABLE_ and checkbox adjustments.
                        CreateHeaderRowReportModernization(headerParagraphs, columnWidths, "", worksheetTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
                        // A second pass builds one Word row per topic row, with one cell per
                        // column in column order.
                        for (int i = 0; i < totalRows; i++)
                        {
                            Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();

                            for (int j = 0; j < totalColumns; j++)
                            {
                                object o = " ";
                                if (already_verified)
                                {
                                    o = topic.Table.Rows[i].Cells[j].Value;
                                }
                                if (!already_verified && topic.Table.Permissions == SurveyHelper.TablePermissions.None)
                                {
                                    if (topic.Table.Columns[j].ColumnStyle == SurveyHelper.ColumnStyle.CheckBox)
                                    {
                                        o = false;
                                    }
                                    else if (topic.Table.Columns[j].ColumnStyle == SurveyHelper.ColumnStyle.ReadOnly)
                                    {
                                        o = topic.Table.Rows[i].Cells[j].Value;
                                    }
                                    else
                                    {
                                        o = " ";
                                    }
                                }
                                Independentsoft.Office.Word.Tables.Cell celld = new Independentsoft.Office.Word.Tables.Cell();
                                Independentsoft.Office.Word.Paragraph para = new Independentsoft.Office.Word.Paragraph();
                                Independentsoft.Office.Word.Run run0 = new Independentsoft.Office.Word.Run();
                                // A null cell value is rendered as a single space, so o.ToString()
                                // below is never called on null.
                                if (o == null)
                                    o = " ";

                                // Values containing a CRLF break are built by GetGDPRDataPar,
                                // which replaces the fresh cell. para is not placed in that cell,
                                // so no verification text is added to it.
                                if (o.ToString().Contains("\r\n"))
                                {
                                    string txt = Reports.Util.SurveyResults.Translations(labelDocLang, o.ToString(), true);
                                    celld = Reports.Util.SurveyResults.GetGDPRDataPar(txt);
                                }
                                else
                                {
                                    string _txt = Reports.Util.SurveyResults.Translations(labelDocLang, o.ToString(), true);
                                    // Single-line values become one run in para. The verification
                                    // runs are prepared for every such cell but added only for the
                                    // Computer Systems row.
                                    run0 = Reports.Util.SurveyResults.GetRunFromObject(_txt);
                                    para.Add(run0);
                                    Independentsoft.Office.Word.Run rVerifiedCorrect = new Independentsoft.Office.Word.Run(" Verified Correct");
                                    rVerifiedCorrect.Color = new RunContentColor(new Color("DarkGreen"));
                                    Independentsoft.Office.Word.Run rVerifiedIncorrect = new Independentsoft.Office.Word.Run(" Verified Incorrect");
                                    rVerifiedIncorrect.Color = new RunContentColor() { Color = new Color("red") };
                                    Independentsoft.Office.Word.Run rAttestation = new Independentsoft.Office.Word.Run(" Attestation");
                                    rAttestation.Color = new RunContentColor(new Color("DarkGreen"));

                                    // The comparison uses the raw cell value rather than the
                                    // translated text and is exact and case-sensitive. Only a cell
                                    // holding exactly "Computer Systems" gets a verification
                                    // marker.
                                    if (o.ToString().Equals("Computer Systems"))
                                    {
                                        CyberInsuranceIssueDetail ciid_incorrect = new CyberInsuranceIssueDetail();
                                        ciid_incorrect.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectSensitiveDataFound;
                                        // Checks for a VerifiedIncorrectSensitiveDataFound issue
                                        // using the assessment data, security assessment, surveys,
                                        // OpenVAS builder and network issues. A hit marks the row
                                        // Verified Incorrect in red and records the failure for
                                        // the summary after the table; otherwise the row gets
                                        // Verified Correct in dark green.
                                        if (Issue.HasIssue(ref ciid_incorrect, ad, sa, surveys, ovb, networkIssues))
                                        {
                                            para.Add(rVerifiedIncorrect);
                                            failedVerification = true;
                                        }
                                        else
                                        {
                                            para.Add(rVerifiedCorrect);
                                        }
                                    }

                                    celld.Add(para);
                                }

                                worksheetTable.Alignment = HorizontalAlignmentType.Center;
                                // With any checkbox, the table is fixed at 95% width. In
                                // two-column tables, checkbox cells are then centered at 10% with
                                // font 22 and text cells set to 90% with font 18. Without
                                // checkboxes, each cell takes its width from columnWidths and the
                                // shared fontSize. Tables with checkboxes and a column count other
                                // than two get neither a cell width nor a font change here.
                                if (countCheckbox > 0)
                                {
                                    worksheetTable.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 95);
                                    if (totalColumns == 2)
                                    {
                                        if (Reports.Util.SurveyResults.IsCellACheckbox(o))
                                        {
                                            para.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                                            celld.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 10);
                                            para = OfficeWordAPIUtil.ChangeParagraphFontSize(para, 22);
                                        }
                                        else
                                        {
                                            celld.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 90);
                                            para = OfficeWordAPIUtil.ChangeParagraphFontSize(para, 18);
                                        }
                                    }
                                }
                                else
                                {
                                    celld.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, columnWidths[j]);
                                    para = OfficeWordAPIUtil.ChangeParagraphFontSize(para, fontSize);
                                }
                                OfficeWordAPIUtil.CellAlignment(celld);
                                row.Add(celld);
                            }
                            // The row is added to the table only after all of its cells are built.
                            ReportModernUtil.AddRowToTableReportModernization(worksheetTable, row);
                        }

                        // An empty topic table still shows the header plus a no-entries row at the
                        // same font size.
                        if (totalRows == 0)
                        {
                            OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(worksheetTable, fontSize);
                        }
                        // The finished table is appended, followed by the Verification: paragraph
                        // and the scan sentence.
                        doc.Body.Add(worksheetTable);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, "Verification:", HorizontalAlignmentType.Left, false, true, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // The sentence counts every computer name known to the assessment data,
                        // not the table rows. For example, 12 names give "An automated file scan
                        // of 12 computers ...".
                        int computerCount = ad.GetAllComputerNames().Count;
                        OfficeWordAPIUtil.AddParagraph(doc, "An automated file scan of " + computerCount.ToString() + " computers looking for sensitive data was performed.", HorizontalAlignmentType.Left, false, false, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // The found-data paragraph is built from three runs so that only the
                        // report-name run gets a different last flag.
                        if (failedVerification)
                        {
                            Run r0 = OfficeWordAPIUtil.CreateRun("Sensitive data was found on the following systems (a detailed listing of file locations can be found in the ", false, true, false);
                            Run r1 = OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, true, true);
                            Run r2 = OfficeWordAPIUtil.CreateRun(".", false, true, false);
                            Independentsoft.Office.Word.Paragraph headerNotesExceptionsSection = new Independentsoft.Office.Word.Paragraph();
                            headerNotesExceptionsSection.Add(r0);
                            headerNotesExceptionsSection.Add(r1);
                            headerNotesExceptionsSection.Add(r2);
                            doc.Body.Add(headerNotesExceptionsSection);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            Independentsoft.Office.Word.Tables.Table computersAndDataTypes = ReportModernUtil.GetComputersAndDataTypesTableReportModernization(ad);
                            // The computer listing is added only when a table with content comes
                            // back.
                            if (computersAndDataTypes != null)
                            {
                                if (computersAndDataTypes.Content.Count > 0)
                                {
                                    doc.Body.Add(computersAndDataTypes);
                                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                                }
                            }
                        }
                        else
                        {
                            // Shown whenever no Computer Systems cell met the issue, including
                            // when the table has no such row.
                            OfficeWordAPIUtil.AddParagraph(doc, "No sensitive data was found.", HorizontalAlignmentType.Left, false, true, false);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        }

                        // The responses-to-exhibits table is built from the topic with a null
                        // paragraph builder. It is added only when it has content, preceded by a
                        // blank paragraph.
                        Independentsoft.Office.Word.Tables.Table getResponsesToVerificationTypesTable = ReportModernUtil.CLTopicGetResponseToExhibitsTableReportModernization(topic, all_response_par);
                        if (getResponsesToVerificationTypesTable != null)
                        {
                            if (getResponsesToVerificationTypesTable.Content.Count > 0)
                            {
                                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                                doc.Body.Add(getResponsesToVerificationTypesTable);
                            }
                        }
                    }
                    // Two empty paragraphs close the section whenever the topic was found,
                    // whatever its style.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }
            }
            else
            {
                CyberInsuranceUtil.AddCLQ008TableToDoc(doc, surveys, ad, sa, ovb, networkIssues, categoryCount, topicCount);
            }
        }

        /// <summary>
        /// Returns a two-column table, Computer and Type of Data, listing each computer with the
        /// data types found on it. With modernization off, the CyberInsuranceUtil table is returned
        /// instead.
        /// </summary>
        public static Table GetComputersAndDataTypesTableReportModernization(AssessmentData ad)
        {

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // The table is centered and built on the same basic table type as the worksheet
                // table.
                Table table = BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                table.Alignment = HorizontalAlignmentType.Center;
                int totalColumns = 2;
                Independentsoft.Office.Word.Paragraph[] headerParagraphs = new Independentsoft.Office.Word.Paragraph[totalColumns];
                headerParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("Computer", HorizontalAlignmentType.Left, true, false, false);
                headerParagraphs[1] = OfficeWordAPIUtil.CreateParagraph("Type of Data", HorizontalAlignmentType.Left, true, false, false);
                int[] columnWidths = new int[totalColumns];
                // The two columns split the width evenly, and these widths size both the header
                // and every body cell.
                columnWidths = new int[] { 50, 50 };
                CreateHeaderRowReportModernization(headerParagraphs, columnWidths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
                // Each entry maps a computer name to its data types as one string. One row is made
                // per key, in the dictionary's enumeration order, and an empty dictionary yields a
                // header-only table.
                Dictionary<string, string> dict = ad.GetAllComputerNamesAndPiitypesContained();

                foreach (KeyValuePair<string, string> kvp in dict)
                {
                    Row row = new Row();

                    Independentsoft.Office.Word.Paragraph computerNamePara = OfficeWordAPIUtil.CreateParagraph(kvp.Key, HorizontalAlignmentType.Left, false, false, false);
                    Independentsoft.Office.Word.Tables.Cell computerCell = OfficeWordAPIUtil.CreateCell(computerNamePara, columnWidths[0]);
                    OfficeWordAPIUtil.CellAlignment(computerCell);

                    Independentsoft.Office.Word.Paragraph typeOfDataPara = OfficeWordAPIUtil.CreateParagraph(kvp.Value, HorizontalAlignmentType.Left, false, false, false);
                    Independentsoft.Office.Word.Tables.Cell typeOfDataCell = OfficeWordAPIUtil.CreateCell(typeOfDataPara, columnWidths[1]);
                    OfficeWordAPIUtil.CellAlignment(typeOfDataCell);


                    row.Add(computerCell);
                    row.Add(typeOfDataCell);
                    ReportModernUtil.AddRowToTableReportModernization(table, row, 1);
                }

                // Text sizing is applied to the whole table after every row has been added.
                OfficeWordAPIUtil.TableTextSize(table);

                return table;
            }
            else
            {
                return CyberInsuranceUtil.GetComputersAndDataTypesTable(ad);
            }
        }

        /// <summary>
        /// Writes a topic through OutputSingleCLTopicIdWithHeadingNumberReportModernization. When
        /// the topic's response equals correctAnswer, it replaces the first row of that table with
        /// one full-width borderless cell. The cell holds the Response label with a correct or
        /// incorrect marker, the response lines, either the incorrect list or dataIsCorrectText,
        /// and an optional See note. topicCount is passed by reference to the output call, which
        /// can advance it.
        /// </summary>
        public static void AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(Independentsoft.Office.Word.WordDocument doc, Survey.Model.Survey worksheet, string topicId, string correctAnswer, string rightOfResponseCorrectText, string rightOfResponseIncorrectText, string listOnIncorrectHeaderText, List<string> listOnIncorrect, bool failedVerification, string dataIsCorrectText, string seeWorksheetOrReportName, int category, ref int topicCount, List<string> exceptFollowupTopicIds = null, bool dontSetTextColor = false)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // The marker runs are colored green and red unless dontSetTextColor is set. With
                // it set, every paragraph in the new cell keeps its default color.
                Independentsoft.Office.Word.Run rCorrect = new Independentsoft.Office.Word.Run(rightOfResponseCorrectText);
                Independentsoft.Office.Word.Run rIncorrect = new Independentsoft.Office.Word.Run(rightOfResponseIncorrectText);
                if (!dontSetTextColor)
                {
                    rCorrect.Color = new RunContentColor(new Color("DarkGreen"));
                    rIncorrect.Color = new RunContentColor() { Color = new Color("red") };
                }
                // exceptFollowupTopicIds is forwarded only when supplied, with the two arguments
                // before it passed as null.
                Table wordTable = null;
                if (exceptFollowupTopicIds != null)
                {
                    wordTable = OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, worksheet, topicId, category, ref topicCount, null, null, exceptFollowupTopicIds);
                }
                else
                {
                    wordTable = OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, worksheet, topicId, category, ref topicCount);
                }
                List<Survey.Model.Topic> topics = SurveyHelper.GetTopicOrFollowupTopicWithId(worksheet, topicId);
                if (topics.Count > 0)
                {
                    Survey.Model.Topic topic = topics[0];
                    // When the response differs from correctAnswer, the table is left as the
                    // output call wrote it. The marker added below depends only on
                    // failedVerification, not on the response.
                    if (topic.Response.Equals(correctAnswer))
                    {
                        Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
                        Independentsoft.Office.Word.Tables.Cell cell1 = new Independentsoft.Office.Word.Tables.Cell();
                        cell1.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100);
                        Independentsoft.Office.Word.Paragraph par_1 = new Independentsoft.Office.Word.Paragraph();
                        // The label text is looked up under key S3 with Response as the fallback,
                        // and it is kept unbolded.
                        Independentsoft.Office.Word.Run textRun1 = new Independentsoft.Office.Word.Run(IL8NHelper._getstring(Reports.Util.SurveyResults.categoryResx, "S3", "Response"));
                        if (!dontSetTextColor)
                        {
                            textRun1.Color = new RunContentColor(new Color("textcolor"));
                        }
                        textRun1.Bold = Independentsoft.Office.ExtendedBoolean.False;
                        par_1.Add(textRun1);
                        // The marker follows the Response label in the same paragraph.
                        if (failedVerification)
                        {
                            par_1.Add(rIncorrect);
                        }
                        else
                        {
                            par_1.Add(rCorrect);
                        }
                        cell1.Add(par_1);
                        OfficeWordAPIUtil.CellAlignment(cell1);

                        // This block runs only when the response equals correctAnswer. So the red
                        // no-response text can appear only when correctAnswer is empty and the
                        // topic id is not in topicIdsSkipEmptyCheck.
                        if (String.IsNullOrEmpty(topic.Response) && !CyberInsuranceUtil.topicIdsSkipEmptyCheck.Contains(topic.Id))
                        {
                            Independentsoft.Office.Word.Paragraph NoResponseParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(Reports.Util.SurveyResults.categoryResx, "S58", "No response provided."), HorizontalAlignmentType.Left, false, true, false);
                            OfficeWordAPIUtil.SetParagraphTextColor(NoResponseParagraph, "red");
                            cell1.Add(NoResponseParagraph);
                        }
                        else
                        {
                            // A multi-line response becomes one paragraph per non-empty line.
                            string[] parts = topic.Response.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string s in parts)
                            {
                                Independentsoft.Office.Word.Paragraph _par = OfficeWordAPIUtil.CreateParagraph(s, HorizontalAlignmentType.Left, false, false, false);
                                if (!dontSetTextColor)
                                {
                                    OfficeWordAPIUtil.SetParagraphTextColor(_par, "textcolor");
                                }
                                cell1.Add(_par);
                            }
                        }

                        // This one empty paragraph object is reused wherever a gap is needed, and
                        // its text form is used below to detect a trailing gap.
                        Independentsoft.Office.Word.Paragraph emptyParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                        cell1.Add(emptyParagraph);

                        // On failure, the optional header and then each listOnIncorrect entry are
                        // shown, the entries as numbered list items. On success, dataIsCorrectText
                        // is shown when it is not empty.
                        if (failedVerification)
                        {
                            if (!String.IsNullOrEmpty(listOnIncorrectHeaderText))
                            {
                                Independentsoft.Office.Word.Paragraph listOnIncorrectHeaderPar = OfficeWordAPIUtil.CreateParagraph(listOnIncorrectHeaderText, HorizontalAlignmentType.Left, false, false, false);
                                if (!dontSetTextColor)
                                {
                                    OfficeWordAPIUtil.SetParagraphTextColor(listOnIncorrectHeaderPar, "textcolor");
                                }
                                cell1.Add(listOnIncorrectHeaderPar);
                                cell1.Add(emptyParagraph);
                            }
                            foreach (string s in listOnIncorrect)
                            {
                                // Every list item uses numbering id 1 at level 0, and zero spacing
                                // after keeps the items tight. A gap follows the list only when it
                                // has entries.
                                Independentsoft.Office.Word.Numbering.NumberingReference reference = new Independentsoft.Office.Word.Numbering.NumberingReference();
                                reference.NumberingLevelID = 0;
                                reference.NumberingID = 1;

                                Independentsoft.Office.Word.Paragraph par_2 = null;
                                if (String.IsNullOrEmpty(""))
                                    par_2 = OfficeWordAPIUtil.CreateParagraph(s, HorizontalAlignmentType.Left, false, true, false);
                                par_2.Spacing = new Independentsoft.Office.Word.Spacing() { After = 0 };
                                par_2.NumberingReference = reference;
                                if (!dontSetTextColor)
                                {
                                    OfficeWordAPIUtil.SetParagraphTextColor(par_2, "textcolor");
                                }
                                cell1.Add(par_2);
                            }
                            if (listOnIncorrect.Count > 0)
                            {
                                cell1.Add(emptyParagraph);
                            }
                        }
                        else
                        {
                            if (!String.IsNullOrEmpty(dataIsCorrectText))
                            {
                                if (!String.IsNullOrEmpty(dataIsCorrectText))
                                {
                                    Independentsoft.Office.Word.Paragraph verifiedCorrectpar = OfficeWordAPIUtil.CreateParagraph(dataIsCorrectText, HorizontalAlignmentType.Left, false, false, false);
                                    if (!dontSetTextColor)
                                    {
                                        OfficeWordAPIUtil.SetParagraphTextColor(verifiedCorrectpar, "textcolor");
                                    }
                                    cell1.Add(verifiedCorrectpar);
                                    cell1.Add(emptyParagraph);
                                }
                            }
                        }

                        // Adds "See <name>." with the name run created with a different last flag
                        // from the surrounding runs.
                        if (!String.IsNullOrEmpty(seeWorksheetOrReportName))
                        {
                            Run r12 = OfficeWordAPIUtil.CreateRun("See ", false, false, false);
                            Run r13 = OfficeWordAPIUtil.CreateRun(seeWorksheetOrReportName, false, false, true);
                            Run r14 = OfficeWordAPIUtil.CreateRun(".", false, false, false);
                            Independentsoft.Office.Word.Paragraph annotations = new Independentsoft.Office.Word.Paragraph();
                            annotations.Add(r12);
                            annotations.Add(r13);
                            annotations.Add(r14);
                            if (!dontSetTextColor)
                            {
                                OfficeWordAPIUtil.SetParagraphTextColor(annotations, "textcolor");
                            }
                            cell1.Add(annotations);
                            cell1.Add(emptyParagraph);
                        }

                        // Borders are removed and each margin is set to 50 points, so the
                        // replacement cell reads as a block of text rather than a boxed cell.
                        cell1.LeftBorder = new LeftBorder(StandardBorderStyle.None);
                        cell1.BottomBorder = new BottomBorder(StandardBorderStyle.None);
                        cell1.TopBorder = new TopBorder(StandardBorderStyle.None);
                        cell1.RightBorder = new RightBorder(StandardBorderStyle.None);

                        cell1.TopMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Points, 50);
                        cell1.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Points, 50);
                        cell1.RightMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Points, 50);
                        cell1.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Points, 50);

                        row.Add(cell1);

                        // Tidies the end of the cell. If the last item has the same text form as
                        // the empty paragraph and is not the only item, it is removed once. The
                        // item now last, if it is a paragraph, gets 260 spacing after; if it is
                        // not a paragraph, no spacing is set.
                        foreach (Independentsoft.Office.Word.Tables.Cell _cell in row.Content)
                        {
                            if (_cell.Content.Count > 0)
                            {
                                Independentsoft.Office.Word.Paragraph paragraphToUse = _cell.Content[_cell.Content.Count - 1] as Independentsoft.Office.Word.Paragraph;
                                if (paragraphToUse != null)
                                {
                                    if (paragraphToUse.ToString().Equals(emptyParagraph.ToString()))
                                    {
                                        //we don't want an extra paragraph after the "See Computer and User Access Control Report" paragraph
                                        if (_cell.Content.Count > 1)
                                        {
                                            _cell.Content.RemoveAt(_cell.Content.Count - 1);
                                            paragraphToUse = _cell.Content[_cell.Content.Count - 1] as Independentsoft.Office.Word.Paragraph;
                                            if (paragraphToUse == null)
                                                continue; //this is so the code that sets the spacing is not done  and the last empty paragraph does not exist
                                        }
                                    }
                                    Independentsoft.Office.Word.Spacing spacing = new Independentsoft.Office.Word.Spacing();
                                    spacing.After = 260;
                                    paragraphToUse.Spacing = spacing;
                                }
                            }
                        }

                        // Replaces row 0 of the output table with the built row. This relies on
                        // the output call returning a table with at least one row.
                        wordTable.Content.RemoveAt(0);
                        wordTable.Content.Insert(0, row);
                    }
                }
            }
            else
            {
                // With modernization off, every argument, including topicCount by reference, is
                // passed to the CyberInsuranceUtil version.
                CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, worksheet, topicId, correctAnswer, rightOfResponseCorrectText, rightOfResponseIncorrectText, listOnIncorrectHeaderText, listOnIncorrect, failedVerification, dataIsCorrectText, seeWorksheetOrReportName, category, ref topicCount, exceptFollowupTopicIds, dontSetTextColor);
            }
        }

    }
}
