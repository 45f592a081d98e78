/*
 * Builds table-of-contents entries in a Word document. Each entry is its own small table whose
 * first row has three cells: a numbered or labelled cell, a narrow gap cell, and the entry title.
 * The title is a hyperlink to a bookmark, either in the same document or in another file, or plain
 * text when no bookmark is given. Optional subsection rows from GetToCSubsectionRow or
 * GetToCSubsectionRowNoBold are appended to the same table. Each entry method adds its table to
 * document.Body and then a thin spacing paragraph, so entries appear in the order they are called.
 */
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkDetectiveHelper;

namespace NetworkAssessment.Reports.Util
{
    public partial class ReportModernUtil
    {
        /// <summary>
        /// Numbered entry. num is zero-padded to two digits, and subsectionsIdsAndTextKvpsToBold
        /// chooses which subsection rows are built with GetToCSubsectionRow instead of the NoBold
        /// variant. hyperlinkText must not be null, because it is searched with Contains before any
        /// null check. The table header is "table of contents", and the two -1 arguments are passed
        /// through unchanged.
        /// </summary>
        public static void AddHyperlinkToBookmarkOtherFileReportModernization(string bookmarkId, string hyperlinkText, int num, WordDocument document, string otherFile, List<SubsectionData> subsectionsIdsAndTextKvps = null, List<KeyValuePair<string, string>> subsectionsIdsAndTextKvpsToBold = null)
        {
            Table table = ReportModernUtil.BasicTableReportModernization("table of contents", -1, -1);
            Row row = new Row();
            Cell cell = new Cell();

            // The columns are sized in percent: 18 for the number, 2 for an empty gap, and
            // tocDataCell2Width for the title. Subsection rows use the same widths, so their text
            // lines up under the title column.
            cell.Width = new Width(TableWidthUnit.Percent, 18);
            Cell cell2 = new Cell();
            cell2.Width = new Width(TableWidthUnit.Percent, 2);
            Cell cell3 = new Cell();
            cell3.Width = new Width(TableWidthUnit.Percent, tocDataCell2Width);
            string zer = "";
            // Only one leading zero is added, so 7 becomes "07", while 10 and 123 are left as "10"
            // and "123".
            if (num < 10)
            {
                zer = "0";
            }
            var par = OfficeWordAPIUtil.CreateParagraph(28, zer + num.ToString(), HorizontalAlignmentType.Center, true, false, false);
            // The number uses the lighter secondary theme colour by default. The 2020 modern black
            // theme uses the full secondary colour instead.
            var ct = new RunContentColor(ReportModernUtil.GetThemeSecondaryColorLighter());

            if (ReportModernUtil.IsTheme2020ModernBlack())
            {
                ct = new RunContentColor(ReportModernUtil.GetThemeSecondaryColor());
            }
            OfficeWordAPIUtil.ChangeParagraphTextColor(par, ct);

            cell.Add(par);
            // A null or empty bookmarkId yields a plain, unlinked title with the same size and
            // colour as a linked one.
            if (string.IsNullOrEmpty(bookmarkId))
            {
                var trueHyperlinkText = hyperlinkText;
                var retOutText = "";
                // If the title contains the SurveyResults marker, every occurrence is removed from
                // the title text. The trimmed marker is then shown as a second, smaller paragraph
                // (size 18 against 22) under the title in the same cell.
                if (trueHyperlinkText.Contains(SurveyResults.SpaceTheReportWasGeneratedBeforeAnyResponsesWereEntered))
                {
                    trueHyperlinkText = trueHyperlinkText.Replace(SurveyResults.SpaceTheReportWasGeneratedBeforeAnyResponsesWereEntered, "");
                    retOutText = SurveyResults.SpaceTheReportWasGeneratedBeforeAnyResponsesWereEntered.Trim();


                }
                Run run = new Run(trueHyperlinkText);
                run.FontSize = 22;
                run.Color = new RunContentColor(BLACK_70_PERCENT_WELREDEX);
                Paragraph paragraph = new Paragraph();
                paragraph.Add(run);
                cell3.Add(paragraph);

                if (!string.IsNullOrEmpty(retOutText))
                {
                    Paragraph paragraph3 = new Paragraph();
                    Run run2 = new Run(retOutText);
                    run2.FontSize = 18;
                    run2.Color = new RunContentColor(BLACK_70_PERCENT_WELREDEX);
                    paragraph3.Add(run2);
                    cell3.Add(paragraph3);
                }
            }
            else
            {
                var trueHyperlinkText = hyperlinkText;
                var retOutText = "";
                if (trueHyperlinkText.Contains(SurveyResults.SpaceTheReportWasGeneratedBeforeAnyResponsesWereEntered))
                {
                    trueHyperlinkText = trueHyperlinkText.Replace(SurveyResults.SpaceTheReportWasGeneratedBeforeAnyResponsesWereEntered, "");
                    retOutText = SurveyResults.SpaceTheReportWasGeneratedBeforeAnyResponsesWereEntered.Trim();


                }
                // The run is created empty and filled with a Text element below, so it can be
                // placed inside the Hyperlink rather than directly in the paragraph.
                Run run = new Run();
                run.FontSize = 22;

                Hyperlink link;
                // Subreports are found in the same document
                if (otherFile == null)
                {
                    // With no otherFile, the link uses Anchor and jumps to the bookmark inside
                    // this document. The tooltip uses the title after the marker has been removed.
                    link = new Hyperlink()
                    {
                        History = Independentsoft.Office.ExtendedBoolean.False,
                        Anchor = bookmarkId,
                        ToolTip = "Jump to " + trueHyperlinkText
                    };
                }
                else
                {
                    // Things not report related
                    link = new Hyperlink()
                    {
                        History = Independentsoft.Office.ExtendedBoolean.False,
                        Target = otherFile + "#" + bookmarkId,
                        ToolTip = "Jump to " + trueHyperlinkText
                    };
                }


                Independentsoft.Office.Word.Text text = new Independentsoft.Office.Word.Text(trueHyperlinkText);

                run.Add(text);

                link.Add(run);
                run.Color = new RunContentColor(BLACK_70_PERCENT_WELREDEX);

                Paragraph paragraph = new Paragraph();
                paragraph.Add(link);
                cell3.Add(paragraph);

                if (!string.IsNullOrEmpty(retOutText))
                {
                    Paragraph paragraph3 = new Paragraph();
                    Run run2 = new Run(retOutText);
                    run2.FontSize = 18;
                    run2.Color = new RunContentColor(BLACK_70_PERCENT_WELREDEX);
                    paragraph3.Add(run2);
                    cell3.Add(paragraph3);
                }
            }
            // Cells are added in column order: number, gap, title. This row is always the first
            // row of the entry table, before any subsection rows.
            row.Add(cell);
            row.Add(cell2);
            row.Add(cell3);
            ReportModernUtil.AddRowToTableReportModernizationToC(table, row, 1);
            if(subsectionsIdsAndTextKvps != null)
            {

                // A lone subsection is dropped when its text ends with the parent title and
                // OmitSubException returns false for it. For example, parent "Users" with the
                // single subsection "Active Users" adds no subsection row. EndsWith here is
                // case-sensitive.
                var omitExceptionIfTotalIsOne = false;
                if (subsectionsIdsAndTextKvps.Count == 1)
                {
                    if (subsectionsIdsAndTextKvps[0].hyperlinkText.EndsWith(hyperlinkText))
                        {
                        if (!OmitSubException(hyperlinkText, subsectionsIdsAndTextKvps))
                        {
                            omitExceptionIfTotalIsOne = true;
                        }
                    }
                } 
                if (!omitExceptionIfTotalIsOne)
                {
                    // Without a bold list, every subsection row comes from GetToCSubsectionRow,
                    // which sets Bold to False on the linked run.
                    if (subsectionsIdsAndTextKvpsToBold == null)
                    {
                        foreach (var data in subsectionsIdsAndTextKvps)
                        {
                            Row rowTwo = GetToCSubsectionRow(data.bookmarkId, data.hyperlinkText, data.otherfile);
                            ReportModernUtil.AddRowToTableReportModernizationToC(table, rowTwo, 1);
                        }
                    }
                    else
                    {
                        foreach (var data in subsectionsIdsAndTextKvps)
                        {
                            var foundIt = false;
                            // A subsection counts as matched only if some pair has both Key equal
                            // to its bookmarkId and Value equal to its hyperlinkText. The loop
                            // does not stop at the first hit, so duplicate pairs make no
                            // difference.
                            foreach(var pref in subsectionsIdsAndTextKvpsToBold)
                            {
                                if (pref.Key == data.bookmarkId)
                                {
                                    if (pref.Value == data.hyperlinkText)
                                    {
                                        foundIt = true;
                                    }
                                }
                            }
                                
                            
                            // Matched subsections get GetToCSubsectionRow, which sets Bold to
                            // False. Unmatched ones get GetToCSubsectionRowNoBold, which leaves
                            // Bold unset.
                            if (foundIt)
                            {
                                Row rowTwo = GetToCSubsectionRow(data.bookmarkId, data.hyperlinkText, data.otherfile);
                                ReportModernUtil.AddRowToTableReportModernizationToC(table, rowTwo, 1);
                            }
                            else
                            {
                                Row rowTwo = GetToCSubsectionRowNoBold(data.bookmarkId, data.hyperlinkText, data.otherfile);
                                ReportModernUtil.AddRowToTableReportModernizationToC(table, rowTwo, 1);
                            }
                        }
                    }

                }
            }
            // The entry table is added to the body before the spacing paragraph. A paragraph
            // between tables keeps Word from joining consecutive entry tables into one.
            document.Body.Add(table);
            var para = new Independentsoft.Office.Word.Paragraph();
            var spacing = new Spacing();
            spacing.Before = 2;
            spacing.After = 2;
            spacing.LineRule = LineSpacingRule.Auto;
            spacing.Line = 1;
            para.Spacing = spacing;


            document.Body.Add(para);
        }

        /// <summary>
        /// Labelled entry. stringInsteadOfNum is shown as given, with no padding, in place of a
        /// number. There is no bold list, so subsection rows always come from GetToCSubsectionRow.
        /// Otherwise the layout, colours, marker handling, link rules and trailing spacing
        /// paragraph match the numbered overload.
        /// </summary>
        public static void AddHyperlinkToBookmarkOtherFileReportModernization(string bookmarkId, string hyperlinkText, string stringInsteadOfNum , WordDocument document, string otherFile,  List<SubsectionData> subsectionsIdsAndTextKvps = null)
        {
            Table table = ReportModernUtil.BasicTableReportModernization("table of contents", -1, -1);
            Row row = new Row();
            Cell cell = new Cell();

            cell.Width = new Width(TableWidthUnit.Percent, 18);
            Cell cell2 = new Cell();
            cell2.Width = new Width(TableWidthUnit.Percent, 2);
            Cell cell3 = new Cell();
            cell3.Width = new Width(TableWidthUnit.Percent, tocDataCell2Width);
            // The label is not checked; a null or empty string goes straight into the centred
            // paragraph.
            var par = OfficeWordAPIUtil.CreateParagraph(28, stringInsteadOfNum, HorizontalAlignmentType.Center, true, false, false);
            var ct = new RunContentColor(ReportModernUtil.GetThemeSecondaryColorLighter());

            if (ReportModernUtil.IsTheme2020ModernBlack())
            {
                ct = new RunContentColor(ReportModernUtil.GetThemeSecondaryColor());
            }
            OfficeWordAPIUtil.ChangeParagraphTextColor(par, ct);

            cell.Add(par);
            // As in the numbered overload, a missing bookmarkId produces a plain title instead of
            // a hyperlink.
            if (string.IsNullOrEmpty(bookmarkId))
            {
                var trueHyperlinkText = hyperlinkText;
                var retOutText = "";
                // The marker is stripped from the title and repeated, trimmed, as a smaller second
                // paragraph. Both the linked and unlinked branches do this.
                if (trueHyperlinkText.Contains(SurveyResults.SpaceTheReportWasGeneratedBeforeAnyResponsesWereEntered))
                {
                    trueHyperlinkText = trueHyperlinkText.Replace(SurveyResults.SpaceTheReportWasGeneratedBeforeAnyResponsesWereEntered, "");
                    retOutText = SurveyResults.SpaceTheReportWasGeneratedBeforeAnyResponsesWereEntered.Trim();


                }
                Run run = new Run(trueHyperlinkText);
                run.FontSize = 22;
                run.Color = new RunContentColor(BLACK_70_PERCENT_WELREDEX);

                Paragraph paragraph = new Paragraph();
                paragraph.Add(run);
                cell3.Add(paragraph);

                if (!string.IsNullOrEmpty(retOutText))
                {
                    Paragraph paragraph3 = new Paragraph();
                    Run run2 = new Run(retOutText);
                    run2.FontSize = 18;
                    run2.Color = new RunContentColor(BLACK_70_PERCENT_WELREDEX);
                    paragraph3.Add(run2);
                    cell3.Add(paragraph3);
                }
            }
            else
            {
                var trueHyperlinkText = hyperlinkText;
                var retOutText = "";
                if (trueHyperlinkText.Contains(SurveyResults.SpaceTheReportWasGeneratedBeforeAnyResponsesWereEntered))
                {
                    trueHyperlinkText = trueHyperlinkText.Replace(SurveyResults.SpaceTheReportWasGeneratedBeforeAnyResponsesWereEntered, "");
                    retOutText = SurveyResults.SpaceTheReportWasGeneratedBeforeAnyResponsesWereEntered.Trim();


                }
                Run run = new Run();
                run.FontSize = 22;

                Hyperlink link;
                // Subreports are found in the same document
                if (otherFile == null)
                {
                    // Anchor keeps the jump inside this document. The else branch instead builds a
                    // Target of the form file#bookmark for another file.
                    link = new Hyperlink()
                    {
                        History = Independentsoft.Office.ExtendedBoolean.False,
                        Anchor = bookmarkId,
                        ToolTip = "Jump to " + trueHyperlinkText
                    };
                }
                else
                {
                    // Things not report related
                    link = new Hyperlink()
                    {
                        History = Independentsoft.Office.ExtendedBoolean.False,
                        Target = otherFile + "#" + bookmarkId,
                        ToolTip = "Jump to " + trueHyperlinkText
                    };
                }


                Independentsoft.Office.Word.Text text = new Independentsoft.Office.Word.Text(trueHyperlinkText);

                run.Add(text);

                link.Add(run);
                run.Color = new RunContentColor(BLACK_70_PERCENT_WELREDEX);

                Paragraph paragraph = new Paragraph();
                paragraph.Add(link);
                cell3.Add(paragraph);

                if (!string.IsNullOrEmpty(retOutText))
                {
                    Paragraph paragraph3 = new Paragraph();
                    Run run2 = new Run(retOutText);
                    run2.FontSize = 18;
                    run2.Color = new RunContentColor(BLACK_70_PERCENT_WELREDEX);
                    paragraph3.Add(run2);
                    cell3.Add(paragraph3);
                }
            }
            row.Add(cell);
            row.Add(cell2);
            row.Add(cell3);
            ReportModernUtil.AddRowToTableReportModernizationToC(table, row, 1);
            if (subsectionsIdsAndTextKvps != null)
            {
                // The same lone-subsection rule applies as in the numbered overload. One
                // subsection whose text ends with the parent title is skipped unless
                // OmitSubException returns true.
                var omitExceptionIfTotalIsOne = false;
                if (subsectionsIdsAndTextKvps.Count == 1)
                {
                    if (subsectionsIdsAndTextKvps[0].hyperlinkText.EndsWith(hyperlinkText))
                    {
                        if (!OmitSubException(hyperlinkText, subsectionsIdsAndTextKvps))
                        {
                            omitExceptionIfTotalIsOne = true;
                        }
                    }
                }
                if (!omitExceptionIfTotalIsOne)
                {
                    // Each subsection becomes its own row in the entry table, in list order, below
                    // the title row.
                    foreach (var data in subsectionsIdsAndTextKvps)
                    {
                        Row rowTwo = GetToCSubsectionRow(data.bookmarkId, data.hyperlinkText, data.otherfile);
                        ReportModernUtil.AddRowToTableReportModernizationToC(table, rowTwo, 1);
                    }
                }
            }
            // The table is added first, then the thin separator paragraph, so the next entry
            // starts as a separate table.
            document.Body.Add(table);
            var para = new Independentsoft.Office.Word.Paragraph();
            var spacing = new Spacing();
            spacing.Before = 2;
            spacing.After = 2;
            spacing.LineRule = LineSpacingRule.Auto;
            spacing.Line = 1;
            para.Spacing = spacing;


            document.Body.Add(para);
        }


        /// <summary>
        /// Builds one subsection row but does not add it anywhere; the caller appends the returned
        /// row to its entry table. The first and gap cells stay empty, which indents the text under
        /// the parent title column. Text is size 18, smaller than the size 22 parent title.
        /// </summary>
        public static Row GetToCSubsectionRow(string bookmarkId, string hyperlinkText, string otherfile = null)
        {

            Table table = ReportModernUtil.BasicTableReportModernization("table of contents", -1, -1);
            Row row = new Row();
            Cell cell = new Cell();
            cell.Width = new Width(TableWidthUnit.Percent, 18);
            Cell cell2 = new Cell();
            cell2.Width = new Width(TableWidthUnit.Percent, 2);

            Cell cell3 = new Cell();
            cell3.Width = new Width(TableWidthUnit.Percent, tocDataCell2Width);
            // Without a bookmarkId the text is plain and uses OfficeWordAPIUtil.DefaultTextColor,
            // not the theme colour used for links.
            if (string.IsNullOrEmpty(bookmarkId))
            {

                Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run(hyperlinkText);
                run.FontSize = 18;
                run.Color = new RunContentColor(OfficeWordAPIUtil.DefaultTextColor);
                Independentsoft.Office.Word.Paragraph paragraph = new Independentsoft.Office.Word.Paragraph();
                paragraph.Add(run);
                cell3.Add(paragraph);
            }
            else
            {
                Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run();
                run.FontSize = 18;

                Hyperlink link;
                // Subreports are found in the same document
                if (otherfile == null)
                {
                    // The link is chosen the same way as for parent entries. A null otherfile
                    // gives an in-document Anchor; otherwise the Target is otherfile + "#" +
                    // bookmarkId.
                    link = new Hyperlink()
                    {
                        History = Independentsoft.Office.ExtendedBoolean.False,
                        Anchor = bookmarkId,
                        ToolTip = "Jump to " + hyperlinkText
                    };
                }
                else
                {
                    // Things not report related
                    link = new Hyperlink()
                    {
                        History = Independentsoft.Office.ExtendedBoolean.False,
                        Target = otherfile + "#" + bookmarkId,
                        ToolTip = "Jump to " + hyperlinkText
                    };
                }


                Independentsoft.Office.Word.Text text = new Independentsoft.Office.Word.Text(hyperlinkText);
                // Linked subsection text uses the lighter secondary theme colour, and the 2020
                // modern black theme check assigns that same colour.
                run.Color = new RunContentColor(ReportModernUtil.GetThemeSecondaryColorLighter());
                if (ReportModernUtil.IsTheme2020ModernBlack())
                {
                    run.Color = new RunContentColor(ReportModernUtil.GetThemeSecondaryColorLighter());
                }
                run.Add(text);
                // Bold is set explicitly to False on the linked run. This explicit setting is what
                // separates this row from the GetToCSubsectionRowNoBold variant.
                run.Bold = Independentsoft.Office.ExtendedBoolean.False;
                link.Add(run);

                Independentsoft.Office.Word.Paragraph paragraph = new Independentsoft.Office.Word.Paragraph();
                paragraph.Add(link);
                cell3.Add(paragraph);
            }
            row.Add(cell);
            row.Add(cell2);
            row.Add(cell3);
            return row;

        }

        /// <summary>
        /// Same row layout, sizes, colours and link rules as GetToCSubsectionRow. The only
        /// difference is that Bold is never assigned on the linked run. It is used for subsections
        /// not found in the bold list.
        /// </summary>
        public static Row GetToCSubsectionRowNoBold(string bookmarkId, string hyperlinkText, string otherfile = null)
        {

            Table table = ReportModernUtil.BasicTableReportModernization("table of contents", -1, -1);
            Row row = new Row();
            Cell cell = new Cell();
            cell.Width = new Width(TableWidthUnit.Percent, 18);
            Cell cell2 = new Cell();
            cell2.Width = new Width(TableWidthUnit.Percent, 2);

            Cell cell3 = new Cell();
            cell3.Width = new Width(TableWidthUnit.Percent, tocDataCell2Width);
            // A missing bookmarkId again gives plain text in the default text colour, size 18.
            if (string.IsNullOrEmpty(bookmarkId))
            {

                Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run(hyperlinkText);
                run.FontSize = 18;
                run.Color = new RunContentColor(OfficeWordAPIUtil.DefaultTextColor);
                Independentsoft.Office.Word.Paragraph paragraph = new Independentsoft.Office.Word.Paragraph();
                paragraph.Add(run);
                cell3.Add(paragraph);
            }
            else
            {
                Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run();
                run.FontSize = 18;

                Hyperlink link;
                // Subreports are found in the same document
                if (otherfile == null)
                {
                    // The in-document Anchor is used when otherfile is null; otherwise the link
                    // targets the named file with the bookmark after "#".
                    link = new Hyperlink()
                    {
                        History = Independentsoft.Office.ExtendedBoolean.False,
                        Anchor = bookmarkId,
                        ToolTip = "Jump to " + hyperlinkText
                    };
                }
                else
                {
                    // Things not report related
                    link = new Hyperlink()
                    {
                        History = Independentsoft.Office.ExtendedBoolean.False,
                        Target = otherfile + "#" + bookmarkId,
                        ToolTip = "Jump to " + hyperlinkText
                    };
                }


                Independentsoft.Office.Word.Text text = new Independentsoft.Office.Word.Text(hyperlinkText);
                // The linked text takes the lighter secondary theme colour, the same colour as in
                // GetToCSubsectionRow.
                run.Color = new RunContentColor(ReportModernUtil.GetThemeSecondaryColorLighter());
                if (ReportModernUtil.IsTheme2020ModernBlack())
                {
                    run.Color = new RunContentColor(ReportModernUtil.GetThemeSecondaryColorLighter());
                }
                // No Bold assignment follows, so the run keeps whatever bold setting it has by
                // default. The returned row is added to the table by the caller.
                run.Add(text);

                link.Add(run);

                Independentsoft.Office.Word.Paragraph paragraph = new Independentsoft.Office.Word.Paragraph();
                paragraph.Add(link);
                cell3.Add(paragraph);
            }
            row.Add(cell);
            row.Add(cell2);
            row.Add(cell3);
            return row;

        }
    }
}
