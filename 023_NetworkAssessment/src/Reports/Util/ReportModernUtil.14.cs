/*
 * Rewrites how a single survey topic appears in a Word report. A topic-output helper first writes
 * the topic as a table, and the table's first row is then replaced by one bordered cell. That cell
 * holds a Response label with a pass or fail verdict, the topic's answer lines, an optional list
 * or failure note, and an optional See line. Every public method checks
 * OfficeWordAPIUtil.ReportModernizationEnabled and, when it is off, forwards its arguments to the
 * matching CyberInsuranceUtil routine. The two large methods build the same cell and differ only
 * in using a heading-numbered helper, which takes a category and a topic counter passed by ref;
 * the other three methods are thin wrappers with fixed arguments.
 */
using Independentsoft.Office;
using Independentsoft.Office.Tables;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.Util {
    public partial class ReportModernUtil {


        /// <summary>
        /// Replaces the response cell of the topic. If the response is correct listOnCorrect gets added, otherwise dataIsIncorrectText. A "See x." message gets appended to the end.
        /// </summary>
        /// <param name="seeWorksheetOnIncorrect">If blank this gets ignored</param>
        public static void AddTopicToDocReplaceResponseCellListOnCorrectReportModernization(WordDocument doc, Survey.Model.Survey worksheet, string topicId, string rightOfResponseCorrectText, string rightOfResponseIncorrectText,
                                                                      string listOnCorrectHeaderText, string listOnCorrectHeaderTextLine2Italics,
                                                                      List<string> listOnCorrect, bool failedVerification, string dataIsIncorrectText, string seeWorksheetOrReportName, List<string> exceptFollowupTopicIds = null, Boolean dontSetTextColor = false,
                                                                      string seeWorksheetOnIncorrect = "",
                                                                      Boolean rightWrongDifferentSeeText = false)


        {
            // The modern layout runs only while ReportModernizationEnabled is set. Otherwise every
            // argument is forwarded unchanged to CyberInsuranceUtil's routine of the same name, so
            // both paths must keep the same parameter list.
            if (OfficeWordAPIUtil.ReportModernizationEnabled) {
                // Both verdict runs are built up front, but only one is added to the label
                // paragraph below, chosen by failedVerification. With empty texts, as the see-text
                // wrapper passes, the label line is just the localized Response word.
                Run rightOfResponseCorrect = new Run(rightOfResponseCorrectText);
                Run rightOfResponseIncorrect = new Run(rightOfResponseIncorrectText);
                // With dontSetTextColor true, no color is assigned here or on any later text
                // except the No response provided line, which is set to red unconditionally.
                if (!dontSetTextColor) {
                    rightOfResponseCorrect.Color = new RunContentColor(new Color("DarkGreen"));
                    rightOfResponseIncorrect.Color = new RunContentColor() { Color = new Color("red") };
                }

                // The helper writes the topic into doc and returns the table holding it. Whenever
                // the topic is found below, this table must have at least one row, because row 0
                // is removed and replaced at the end.
                Table table = null;
                // exceptFollowupTopicIds is handed through as given, null or a list; it only
                // shapes what the helper outputs and is not read again in this method.
                if (exceptFollowupTopicIds != null)
                    table = OutputSingleCLTopicIdReportModernization(doc, worksheet, topicId, null, null, exceptFollowupTopicIds);
                else
                    table = OutputSingleCLTopicIdReportModernization(doc, worksheet, topicId, null, null, null);

                // The lookup searches both topics and follow-up topics. Only the first match is
                // used; with no match the method ends after the helper's output and leaves that
                // table untouched.
                List<Topic> topic = SurveyHelper.GetTopicOrFollowupTopicWithId(worksheet, topicId);

                if (topic.Count > 0) {
                    Topic t = topic[0];

                    // The replacement is a row with exactly one cell, whose width is typed Auto.
                    Row row = new Row();
                    Cell cell = new Cell();
                    cell.Width = new Width(TableWidthUnit.Auto, 100);

                    // The label paragraph is the localized Response word (key S3, fallback
                    // Response), forced non-bold, followed directly by the chosen verdict run. No
                    // separator is inserted, so verdict texts need their own leading space or
                    // punctuation.
                    Paragraph cat = new Paragraph();
                    Run response = new Run(IL8NHelper._getstring(SurveyResults.categoryResx, "S3", "Response"));
                    if (!dontSetTextColor) {
                        response.Color = new RunContentColor(new Color("textcolor"));
                    }
                    response.Bold = ExtendedBoolean.False;
                    cat.Add(response);

                    // A failed verification picks the incorrect run; any other value picks the
                    // correct one, so exactly one verdict run appears even when its text is empty.
                    if (failedVerification) {
                        cat.Add(rightOfResponseIncorrect);
                    } else {
                        cat.Add(rightOfResponseCorrect);
                    }
                    cell.Add(cat);
                    OfficeWordAPIUtil.CellAlignment(cell);

                    // Only a null or empty response counts as blank here; whitespace alone does
                    // not. A topic id listed in CyberInsuranceUtil.topicIdsSkipEmptyCheck skips
                    // the red notice even when empty, and an empty response then splits into
                    // nothing, so no answer line is written.
                    if (string.IsNullOrEmpty(t.Response) && !CyberInsuranceUtil.topicIdsSkipEmptyCheck.Contains(t.Id)) {
                        Paragraph para = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(SurveyResults.categoryResx, "S58", "No response provided."), HorizontalAlignmentType.Justify, false, true);
                        OfficeWordAPIUtil.SetParagraphTextColor(para, "red");
                        cell.Add(para);
                    } else {
                        // Each stored line becomes its own justified paragraph. Splitting on both
                        // CR and LF with RemoveEmptyEntries keeps Windows line breaks and blank
                        // lines from producing empty paragraphs: "Yes\r\nDaily\r\n\r\n" gives two
                        // paragraphs, Yes and Daily.
                        var answers = t.Response.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var s in answers) {
                            Paragraph para = OfficeWordAPIUtil.CreateParagraph(s, HorizontalAlignmentType.Justify);
                            if (!dontSetTextColor) {
                                OfficeWordAPIUtil.SetParagraphTextColor(para, "textcolor");
                            }
                            cell.Add(para);
                        }
                    }
                    // One empty paragraph object is the spacer after every block below, and the
                    // same instance is added to the cell repeatedly. Every branch ends by adding
                    // it, so the cell always ends in a spacer, which the trimming loop at the end
                    // relies on.
                    Paragraph paraEmptyNoModernization = OfficeWordAPIUtil.CreateParagraph("");
                    cell.Add(paraEmptyNoModernization);

                    // The passed path shows the optional header lines and the listOnCorrect
                    // entries; the failed path shows only dataIsIncorrectText. listOnCorrect must
                    // be non-null here, even when empty, because it is enumerated and counted.
                    if (!failedVerification) {
                        // add list of on correct

                        if (!string.IsNullOrEmpty(listOnCorrectHeaderText)) {
                            // Each header line is written only when its text is non-empty and gets
                            // its own spacer after it.
                            Paragraph listOnCorrectTitlePara = OfficeWordAPIUtil.CreateParagraph(listOnCorrectHeaderText); // no bold chose not to do it for this
                            if (!dontSetTextColor) {
                                OfficeWordAPIUtil.SetParagraphTextColor(listOnCorrectTitlePara, "textcolor");
                            }
                            cell.Add(listOnCorrectTitlePara);
                            cell.Add(paraEmptyNoModernization);
                        }
                        if (!string.IsNullOrEmpty(listOnCorrectHeaderTextLine2Italics)) {
                            Paragraph listOnCorrectHeaderTextLine2ItalicsP = OfficeWordAPIUtil.CreateParagraph(listOnCorrectHeaderTextLine2Italics, HorizontalAlignmentType.Justify, false, true); // no bold , yes italic
                            if (!dontSetTextColor) {
                                OfficeWordAPIUtil.SetParagraphTextColor(listOnCorrectHeaderTextLine2ItalicsP, "textcolor");
                            }
                            cell.Add(listOnCorrectHeaderTextLine2ItalicsP);
                            cell.Add(paraEmptyNoModernization);
                        }
                        // Entries are written in the given order with no deduplication. Each
                        // becomes a paragraph at level 0 of numbering definition 1, so together
                        // they form one numbered or bulleted list, its look defined by that
                        // numbering definition in the document.
                        foreach (string listCorrectString in listOnCorrect) {
                            NumberingReference numberStyle2 = new NumberingReference() { NumberingLevelID = 0, NumberingID = 1 };
                            Paragraph listOnCorrectParagraph = null;
                            if (string.IsNullOrEmpty(""))
                                listOnCorrectParagraph = OfficeWordAPIUtil.CreateParagraph(listCorrectString, HorizontalAlignmentType.Justify, false, true);
                            // Zero space after keeps consecutive entries tight; the gap below the
                            // list comes from the single spacer added after it.
                            listOnCorrectParagraph.Spacing = new Spacing() { After = 0 };
                            listOnCorrectParagraph.NumberingReference = numberStyle2;
                            if (!dontSetTextColor) {
                                OfficeWordAPIUtil.SetParagraphTextColor(listOnCorrectParagraph, "textcolor");
                            }
                            cell.Add(listOnCorrectParagraph);
                        }
                        // The spacer follows the list only when there were entries, so an empty
                        // list adds nothing to the cell.
                        if (listOnCorrect.Count > 0) {
                            cell.Add(paraEmptyNoModernization);
                        }
                    }

                    else // fail verification
                      {
                        // When dataIsIncorrectText is empty the failed path adds nothing, leaving
                        // the label, the response lines and any See line.
                        if (!string.IsNullOrEmpty(dataIsIncorrectText)) {
                            if (!string.IsNullOrEmpty(dataIsIncorrectText)) {
                                Paragraph verify = OfficeWordAPIUtil.CreateParagraph(dataIsIncorrectText, HorizontalAlignmentType.Justify);
                                if (!dontSetTextColor) {
                                    OfficeWordAPIUtil.SetParagraphTextColor(verify, "textcolor");
                                }
                                cell.Add(verify);
                                cell.Add(paraEmptyNoModernization);
                            }
                        }
                    }

                    // With rightWrongDifferentSeeText false, seeWorksheetOrReportName is used
                    // whatever the verdict and seeWorksheetOnIncorrect is ignored. With it true, a
                    // pass uses seeWorksheetOrReportName and a failure uses
                    // seeWorksheetOnIncorrect. An empty chosen name writes no See line.
                    if(!rightWrongDifferentSeeText) {
                        if (!string.IsNullOrEmpty(seeWorksheetOrReportName)) {
                            // The line is three runs, See, the name and a period, so only the
                            // middle run carries the citation formatting from the last CreateRun
                            // flag. A name of Firewall Worksheet reads "See Firewall Worksheet."
                            // The See and period texts are fixed English, not taken from
                            // IL8NHelper.
                            Run seePartRun1 = OfficeWordAPIUtil.CreateRun("See ", false, false, false);
                            Run seePartRun2 = OfficeWordAPIUtil.CreateRun(seeWorksheetOrReportName, false, false, true); // Citation
                            Run seePartRun3 = OfficeWordAPIUtil.CreateRun(".", false, false, false);

                            Paragraph para = new Paragraph();
                            para.Add(seePartRun1);
                            para.Add(seePartRun2);
                            para.Add(seePartRun3);
                            if (!dontSetTextColor) {
                                OfficeWordAPIUtil.SetParagraphTextColor(para, "textcolor");
                            }
                            cell.Add(para);
                            cell.Add(paraEmptyNoModernization);
                        }
                    }

                    else {
                        // This pass branch writes the same line as the branch above; only the
                        // failed branch below differs.
                        if(!failedVerification) {
                            if (!string.IsNullOrEmpty(seeWorksheetOrReportName)) {
                                Run seePartRun1 = OfficeWordAPIUtil.CreateRun("See ", false, false, false);
                                Run seePartRun2 = OfficeWordAPIUtil.CreateRun(seeWorksheetOrReportName, false, false, true); // Citation
                                Run seePartRun3 = OfficeWordAPIUtil.CreateRun(".", false, false, false);

                            Paragraph para = new Paragraph();
                                para.Add(seePartRun1);
                                para.Add(seePartRun2);
                                para.Add(seePartRun3);
                                if (!dontSetTextColor) {
                                    OfficeWordAPIUtil.SetParagraphTextColor(para, "textcolor");
                                }
                                cell.Add(para);
                                cell.Add(paraEmptyNoModernization);
                            }
                        }
                        else if(failedVerification) {
                            // Example: with rightWrongDifferentSeeText and failedVerification both
                            // true, seeWorksheetOrReportName Policy Report and
                            // seeWorksheetOnIncorrect Backup Worksheet, the line reads "See Backup
                            // Worksheet."; with failedVerification false it would read "See Policy
                            // Report."
                            if(!string.IsNullOrEmpty(seeWorksheetOnIncorrect)) {
                                Run seePartRun1 = OfficeWordAPIUtil.CreateRun("See ", false, false, false);
                                Run seePartRun2 = OfficeWordAPIUtil.CreateRun(seeWorksheetOnIncorrect, false, false, true); // Citation
                                Run seePartRun3 = OfficeWordAPIUtil.CreateRun(".", false, false, false);

                            Paragraph para = new Paragraph();
                                para.Add(seePartRun1);
                                para.Add(seePartRun2);
                                para.Add(seePartRun3);
                                if (!dontSetTextColor) {
                                    OfficeWordAPIUtil.SetParagraphTextColor(para, "textcolor");
                                }
                                cell.Add(para);
                                cell.Add(paraEmptyNoModernization);
                            }
                        }
                    }

                    // The cell gets a single-line border on all four sides and 50 dxa margins on
                    // each side; dxa is twentieths of a point, so each margin is 2.5 pt.
                    cell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                    cell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                    cell.TopBorder = new TopBorder(StandardBorderStyle.Single);
                    cell.RightBorder = new RightBorder(StandardBorderStyle.Single);
                        cell.TopMarginException = new Width(TableWidthUnit.Dxa, 50) { };
                        cell.BottomMarginException = new Width(TableWidthUnit.Dxa, 50) { };
                        cell.RightMarginException = new Width(TableWidthUnit.Dxa, 50) { };
                        cell.LeftMarginException = new Width(TableWidthUnit.Dxa, 50) { };
                    // The loop over row.Content sees only the one cell just added. It drops the
                    // trailing spacer and moves the gap onto the last real paragraph as spacing
                    // after, so the cell does not end with an empty line.
                    row.Add(cell);
                    foreach (Cell c in row.Content) {
                        if (c.Content.Count > 0) {
                            Paragraph par = c.Content[c.Content.Count - 1] as Paragraph;
                            if (par != null) {
                                // The spacer is matched by ToString output, not by reference, and
                                // removed only if something would remain. The label is always
                                // first and a spacer always last, so the count is at least two and
                                // the removal always happens here.
                                if (par.ToString().Equals(paraEmptyNoModernization.ToString()) && c.Content.Count > 1) {
                                    // Remove for moderniazation
                                    c.Content.RemoveAt(c.Content.Count - 1);
                                    // After removal, the new last element gets the spacing only if
                                    // it is a paragraph; any other content type is left as it is.
                                    par = c.Content[c.Content.Count - 1] as Paragraph;
                                    if (par == null)
                                        continue;
                                }
                                // 260 twentieths of a point is 13 pt after the final paragraph,
                                // and it replaces an entry's After of 0 when a list ends the cell.
                                // Example: a topic in topicIdsSkipEmptyCheck with an empty
                                // response that passes, with no headers, list or See text, holds
                                // the label and one spacer. The spacer is dropped and the label
                                // line gets the 13 pt.
                                Spacing space = new Spacing();
                                space.After = 260;
                                    par.Spacing = space;
                                
                            }
                        }
                    }
                    // Removing and inserting at index 0 keeps the row in the same position and
                    // leaves any later rows as the helper wrote them.
                    table.Content.RemoveAt(0); // remove old condensed topic
                    table.Content.Insert(0, row);

                }

            }
            else
                CyberInsuranceUtil.AddTopicToDocReplaceResponseCellListOnCorrect(doc, worksheet, topicId, rightOfResponseCorrectText, rightOfResponseIncorrectText, listOnCorrectHeaderText, listOnCorrectHeaderTextLine2Italics, listOnCorrect, failedVerification, dataIsIncorrectText, seeWorksheetOrReportName, exceptFollowupTopicIds, dontSetTextColor, seeWorksheetOnIncorrect, rightWrongDifferentSeeText);
        }


        /// <summary>
        /// Builds the same cell as
        /// AddTopicToDocReplaceResponseCellListOnCorrectReportModernization, but writes the topic
        /// through the heading-numbered helper. That helper receives category and topicCount by
        /// ref, so any change it makes to the running count reaches the caller for the next topic;
        /// the legacy branch receives the same ref.
        /// </summary>
        public static void AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumberReportModernization(WordDocument doc, Survey.Model.Survey worksheet, string topicId, string rightOfResponseCorrectText, string rightOfResponseIncorrectText,
                                                                      string listOnCorrectHeaderText, string listOnCorrectHeaderTextLine2Italics,
                                                                      List<string> listOnCorrect, bool failedVerification, string dataIsIncorrectText, string seeWorksheetOrReportName, int category, ref int topicCount, List<string> exceptFollowupTopicIds = null, Boolean dontSetTextColor = false,
                                                                      string seeWorksheetOnIncorrect = "", // this text will be displayed instead of seeWorksheetOrReportName when verification fails. 
                                                                      Boolean rightWrongDifferentSeeText = false) // Use seeWorksheetOnIncorrect instead of seeWorksheetOrReportName when verification fails

        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled) {
                Run rightOfResponseCorrect = new Run(rightOfResponseCorrectText);
                Run rightOfResponseIncorrect = new Run(rightOfResponseIncorrectText);
                if (!dontSetTextColor) {
                    rightOfResponseCorrect.Color = new RunContentColor(new Color("DarkGreen"));
                    rightOfResponseIncorrect.Color = new RunContentColor() { Color = new Color("red") };
                }

                Table table = null;
                // category and topicCount are used only by this helper call; nothing else in this
                // method reads or changes topicCount.
                if (exceptFollowupTopicIds != null)
                    table = OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, worksheet, topicId, category, ref topicCount, null, null, exceptFollowupTopicIds);
                else
                    table = OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, worksheet, topicId, category, ref topicCount, null, null, null);

                List<Topic> topic = SurveyHelper.GetTopicOrFollowupTopicWithId(worksheet, topicId);

                // If no topic or follow-up matches topicId, the helper's table stays as written
                // and topicCount keeps whatever value the helper left.
                if (topic.Count > 0) {
                    Topic t = topic[0];

                    Row row = new Row();
                    Cell cell = new Cell();
                    cell.Width = new Width(TableWidthUnit.Auto, 100);

                    Paragraph cat = new Paragraph();
                    Run response = new Run(IL8NHelper._getstring(SurveyResults.categoryResx, "S3", "Response"));
                    if (!dontSetTextColor) {
                        response.Color = new RunContentColor(new Color("textcolor"));
                    }
                    response.Bold = ExtendedBoolean.False;
                    cat.Add(response);

                    if (failedVerification) {
                        cat.Add(rightOfResponseIncorrect);
                    } else {
                        cat.Add(rightOfResponseCorrect);
                    }
                    cell.Add(cat);
                    OfficeWordAPIUtil.CellAlignment(cell);

                    // A response that is only line breaks passes this test but splits into no
                    // paragraphs; a response of spaces gives one paragraph of spaces.
                    if (string.IsNullOrEmpty(t.Response) && !CyberInsuranceUtil.topicIdsSkipEmptyCheck.Contains(t.Id)) {
                        Paragraph para = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(SurveyResults.categoryResx, "S58", "No response provided."), HorizontalAlignmentType.Justify, false, true);
                        OfficeWordAPIUtil.SetParagraphTextColor(para, "red");
                        cell.Add(para);
                    } else {
                        var answers = t.Response.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var s in answers) {
                            Paragraph para = OfficeWordAPIUtil.CreateParagraph(s, HorizontalAlignmentType.Justify);
                            if (!dontSetTextColor) {
                                OfficeWordAPIUtil.SetParagraphTextColor(para, "textcolor");
                            }
                            cell.Add(para);
                        }
                    }
                    Paragraph paraEmptyNoModernization = OfficeWordAPIUtil.CreateParagraph("");
                    cell.Add(paraEmptyNoModernization);

                    if (!failedVerification) {
                        // add list of on correct

                        if (!string.IsNullOrEmpty(listOnCorrectHeaderText)) {
                            Paragraph listOnCorrectTitlePara = OfficeWordAPIUtil.CreateParagraph(listOnCorrectHeaderText); // no bold chose not to do it for this
                            if (!dontSetTextColor) {
                                OfficeWordAPIUtil.SetParagraphTextColor(listOnCorrectTitlePara, "textcolor");
                            }
                            cell.Add(listOnCorrectTitlePara);
                            cell.Add(paraEmptyNoModernization);
                        }
                        if (!string.IsNullOrEmpty(listOnCorrectHeaderTextLine2Italics)) {
                            Paragraph listOnCorrectHeaderTextLine2ItalicsP = OfficeWordAPIUtil.CreateParagraph(listOnCorrectHeaderTextLine2Italics, HorizontalAlignmentType.Justify, false, true); // no bold , yes italic
                            if (!dontSetTextColor) {
                                OfficeWordAPIUtil.SetParagraphTextColor(listOnCorrectHeaderTextLine2ItalicsP, "textcolor");
                            }
                            cell.Add(listOnCorrectHeaderTextLine2ItalicsP);
                            cell.Add(paraEmptyNoModernization);
                        }
                        // An entry that is an empty string still becomes its own numbered
                        // paragraph, so callers should filter blanks before passing the list.
                        foreach (string listCorrectString in listOnCorrect) {
                            NumberingReference numberStyle2 = new NumberingReference() { NumberingLevelID = 0, NumberingID = 1 };
                            Paragraph listOnCorrectParagraph = null;
                            if (string.IsNullOrEmpty(""))
                                listOnCorrectParagraph = OfficeWordAPIUtil.CreateParagraph(listCorrectString, HorizontalAlignmentType.Justify, false, true);
                            listOnCorrectParagraph.Spacing = new Spacing() { After = 0 };
                            listOnCorrectParagraph.NumberingReference = numberStyle2;
                            if (!dontSetTextColor) {
                                OfficeWordAPIUtil.SetParagraphTextColor(listOnCorrectParagraph, "textcolor");
                            }
                            cell.Add(listOnCorrectParagraph);
                        }
                        if (listOnCorrect.Count > 0) {
                            cell.Add(paraEmptyNoModernization);
                        }
                    }

                    else // fail verification
                      {
                        if (!string.IsNullOrEmpty(dataIsIncorrectText)) {
                            if (!string.IsNullOrEmpty(dataIsIncorrectText)) {
                                Paragraph verify = OfficeWordAPIUtil.CreateParagraph(dataIsIncorrectText, HorizontalAlignmentType.Justify);
                                if (!dontSetTextColor) {
                                    OfficeWordAPIUtil.SetParagraphTextColor(verify, "textcolor");
                                }
                                cell.Add(verify);
                                cell.Add(paraEmptyNoModernization);
                            }
                        }
                    }

                    // The See line is chosen as in the non-numbered variant:
                    // seeWorksheetOnIncorrect is shown only when rightWrongDifferentSeeText and
                    // failedVerification are both true.
                    if (!rightWrongDifferentSeeText) {
                        if (!string.IsNullOrEmpty(seeWorksheetOrReportName)) {
                            Run seePartRun1 = OfficeWordAPIUtil.CreateRun("See ", false, false, false);
                            Run seePartRun2 = OfficeWordAPIUtil.CreateRun(seeWorksheetOrReportName, false, false, true); // Citation
                            Run seePartRun3 = OfficeWordAPIUtil.CreateRun(".", false, false, false);

                            Paragraph para = new Paragraph();
                            para.Add(seePartRun1);
                            para.Add(seePartRun2);
                            para.Add(seePartRun3);
                            if (!dontSetTextColor) {
                                OfficeWordAPIUtil.SetParagraphTextColor(para, "textcolor");
                            }
                            cell.Add(para);
                            cell.Add(paraEmptyNoModernization);
                        }
                    }

                    else {
                        if (!failedVerification) {
                            if (!string.IsNullOrEmpty(seeWorksheetOrReportName)) {
                                Run seePartRun1 = OfficeWordAPIUtil.CreateRun("See ", false, false, false);
                                Run seePartRun2 = OfficeWordAPIUtil.CreateRun(seeWorksheetOrReportName, false, false, true); // Citation
                                Run seePartRun3 = OfficeWordAPIUtil.CreateRun(".", false, false, false);

                                Paragraph para = new Paragraph();
                                para.Add(seePartRun1);
                                para.Add(seePartRun2);
                                para.Add(seePartRun3);
                                if (!dontSetTextColor) {
                                    OfficeWordAPIUtil.SetParagraphTextColor(para, "textcolor");
                                }
                                cell.Add(para);
                                cell.Add(paraEmptyNoModernization);
                            }
                        } else if (failedVerification) {
                            if (!string.IsNullOrEmpty(seeWorksheetOnIncorrect)) {
                                Run seePartRun1 = OfficeWordAPIUtil.CreateRun("See ", false, false, false);
                                Run seePartRun2 = OfficeWordAPIUtil.CreateRun(seeWorksheetOnIncorrect, false, false, true); // Citation
                                Run seePartRun3 = OfficeWordAPIUtil.CreateRun(".", false, false, false);

                                Paragraph para = new Paragraph();
                                para.Add(seePartRun1);
                                para.Add(seePartRun2);
                                para.Add(seePartRun3);
                                if (!dontSetTextColor) {
                                    OfficeWordAPIUtil.SetParagraphTextColor(para, "textcolor");
                                }
                                cell.Add(para);
                                cell.Add(paraEmptyNoModernization);
                            }
                        }
                    }

                    cell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                    cell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                    cell.TopBorder = new TopBorder(StandardBorderStyle.Single);
                    cell.RightBorder = new RightBorder(StandardBorderStyle.Single);
                        cell.TopMarginException = new Width(TableWidthUnit.Dxa, 50) { };
                        cell.BottomMarginException = new Width(TableWidthUnit.Dxa, 50) { };
                        cell.RightMarginException = new Width(TableWidthUnit.Dxa, 50) { };
                        cell.LeftMarginException = new Width(TableWidthUnit.Dxa, 50) { };
                    row.Add(cell);
                    // After this trim the cell never ends in an empty paragraph; the bottom gap
                    // comes from the 13 pt spacing set below.
                    foreach (Cell c in row.Content) {
                        if (c.Content.Count > 0) {
                            Paragraph par = c.Content[c.Content.Count - 1] as Paragraph;
                            if (par != null) {
                                if (par.ToString().Equals(paraEmptyNoModernization.ToString()) && c.Content.Count > 1) {
                                    // Remove for moderniazation
                                    c.Content.RemoveAt(c.Content.Count - 1);
                                    par = c.Content[c.Content.Count - 1] as Paragraph;
                                    if (par == null)
                                        continue;
                                }
                                Spacing space = new Spacing();
                                space.After = 260;
                                par.Spacing = space;

                            }
                        }
                    }
                    // The rebuilt row takes the first row's place, so the heading the helper wrote
                    // through topicCount stays wherever the helper placed it.
                    table.Content.RemoveAt(0); // remove old condensed topic
                    table.Content.Insert(0, row);

                }

            }
            else
                CyberInsuranceUtil.AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumber(doc, worksheet, topicId, rightOfResponseCorrectText, rightOfResponseIncorrectText, listOnCorrectHeaderText, listOnCorrectHeaderTextLine2Italics, listOnCorrect, failedVerification, dataIsIncorrectText, seeWorksheetOrReportName, category, ref topicCount, exceptFollowupTopicIds, dontSetTextColor, seeWorksheetOnIncorrect, rightWrongDifferentSeeText);
        }


        /// <summary>
        /// Outputs a topic with a heading number. With modernization on, it calls the sibling
        /// AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization with fixed
        /// arguments, including a follow-up id list holding CLQ-057a and a final true. topicCount
        /// is passed by ref in both branches.
        /// </summary>
        public static void OutputSingleCLTopicIdExceptTopicIdsWithHeadingNumberReportModernization(WordDocument doc, Survey.Model.Survey worksheet, string topicId, List<string> omitTopicIds, int category, ref int topicCount) {
            // The legacy branch passes omitTopicIds, category and topicCount straight to
            // CyberInsuranceUtil.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
                AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, worksheet, topicId, "ThisTextIsUnusedDon'tEverMatch", "", "","", new List<string>(), false, "","", category, ref topicCount, new List<string>() { "CLQ-057a" }, true);
            else
                CyberInsuranceUtil.OutputSingleCLTopicIdExceptTopicIdsWithHeadingNumber(doc, worksheet, topicId, omitTopicIds, category, ref topicCount);
        }



        /// <summary>
        /// Outputs a single CL Topic Of Just the Single topic 
        /// </summary>

        public static void OutputSingleCLTopicIdWithSeeTextReportModernization(WordDocument doc, Survey.Model.Survey worksheet, string topicId, string seeText) {
            // With modernization on this writes a plain see-text topic: empty verdict texts, no
            // headers or list, failedVerification false and default options with colors applied.
            // The cell holds the Response label, the response lines and, when seeText is
            // non-empty, "See seeText."
            if(OfficeWordAPIUtil.ReportModernizationEnabled)
            AddTopicToDocReplaceResponseCellListOnCorrectReportModernization(doc, worksheet, topicId, "", "", "", "", new List<string>(), false, "", seeText);
            else
                CyberInsuranceUtil.OutputSingleCLTopicIdWithSeeText(doc, worksheet, topicId, seeText);
        }
     



        /// <summary>
        /// Heading-numbered counterpart of the method above; categoryCount is passed as the
        /// category argument and topicCount by ref in both branches.
        /// </summary>
        public static void OutputSingleCLTopicIdWithSeeTextWithHeadingNumberReportModernization(WordDocument doc, Survey.Model.Survey worksheet, string topicId, string seeText, int categoryCount, ref int topicCount) {

            // Example: with an empty seeText the modern path writes no See line, so the cell holds
            // the label and response lines, and the last of them gets the 13 pt spacing.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
                AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumberReportModernization(doc, worksheet, topicId, "", "", "", "", new List<string>(), false, "", seeText, categoryCount, ref topicCount);
            else
                CyberInsuranceUtil.OutputSingleCLTopicIdWithSeeTextWithHeadingNumber(doc, worksheet, topicId, seeText, categoryCount, ref topicCount);
        }
        
    }
}
