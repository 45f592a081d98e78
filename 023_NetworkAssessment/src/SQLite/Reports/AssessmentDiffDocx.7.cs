/*
 * Builds Word report tables of MBSA assessment results with the Independentsoft Word API and the
 * shared OfficeApiUtil helpers. AddMsbaTable writes one table of computer, IP and assessment rows,
 * marks severe and potential results in red, and in summary mode caps the rows and adds a closing
 * count paragraph. AddMsbaRangesTable compares two assessments range by range. For each range in
 * the newer data it diffs the entries against the same range in the older data, then lists
 * deleted, added and changed entries under a status column. GetPortParagraph returns a status
 * paragraph for a port that went up or down between two scan records. All of them use the partial
 * class's shared font, colour and localisation fields.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using MindFusion.Gauges;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using System;

namespace NetworkAssessment.SQLite.Reports
{
    public partial class AssessmentDiffDocx
    {
        /// <summary>
        /// Writes the heading row first, then one row per MSBA entry up to the cap from GetMaxRows.
        /// Every entry is still classified past the cap, so the severe and potential count covers
        /// the whole list and not just the rows shown.
        /// </summary>
        public static void AddMsbaTable(WordDocument assessmentDoc, bool onlySummary, NetworkAssessmentModel networkAssessment)
        {
            var msbaTable = new Table(StandardBorderStyle.Single);
            // Relative widths for the three columns, summing to 100.
            int[] saizes = { 33, 33, 34 };
            var headingRow = OfficeApiUtil.AddRowToTable(msbaTable, new string[] { IL8NHelper._getstring(category, "S101", "Computer"), "IP", IL8NHelper._getstring(category, "S102", "Assessment") }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, saizes, ShadingPattern.Clear);
            msbaTable.CellLeftMargin = new Width(TableWidthUnit.Fifty, 50);
            msbaTable.CellRightMargin = new Width(TableWidthUnit.Fifty, 50);
            AddTableHeadingRowRepeat(headingRow);
            // Row 0 is the heading row just added, so this colours the heading only.
            OfficeApiUtil.SetRowColor(msbaTable, 0, _colorHeaderRowColor);

            // The cap depends on summary mode. Rows past it are built and counted but never added
            // to the table.
            int maxRows = GetMaxRows(onlySummary, networkAssessment.Msbas.Count);
            int numSeverePotential = 0;
            int numRows = 0;
            for (int i = 0; i < networkAssessment.Msbas.Count; i++)
            {
                var msba = networkAssessment.Msbas[i];
                var msbaRow = new Row();
                var cellComputer = new Cell();
                var cellIp = new Cell();
                var cellAssessment = new Cell();

                // The match is a case-insensitive substring test on the assessment text. SEVERE is
                // tested first, so a text holding both words gets the bold red severe style.
                // POTENTIAL alone gives red without bold, and anything else uses the default
                // colour.
                if (msba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                {
                    cellComputer.Add(OfficeApiUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Center, _defaultFontName, 22, true, false, new Color("Red")));
                    cellIp.Add(OfficeApiUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, _defaultFontName, 22, true, false, new Color("Red")));
                    cellAssessment.Add(OfficeApiUtil.CreateParagraph(msba.Assessment, HorizontalAlignmentType.Center, _defaultFontName, 22, true, false, new Color("Red")));
                    numSeverePotential++;
                }
                else if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                {
                    cellComputer.Add(OfficeApiUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, new Color("Red")));
                    cellIp.Add(OfficeApiUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, new Color("Red")));
                    cellAssessment.Add(OfficeApiUtil.CreateParagraph(msba.Assessment, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, new Color("Red")));
                    numSeverePotential++;
                }
                else
                {
                    cellComputer.Add(OfficeApiUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    cellIp.Add(OfficeApiUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    cellAssessment.Add(OfficeApiUtil.CreateParagraph(msba.Assessment, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                }
                // The counter goes up before the cap check. With a cap of 10, entries 11 and
                // onward are skipped, but they still added to numSeverePotential above.
                numRows++;

                // Skipped entries are never added to the table, so the cells built for them are
                // simply discarded.
                if (numRows > maxRows)
                {
                    continue;
                }
                msbaRow.Add(cellComputer);
                msbaRow.Add(cellIp);
                msbaRow.Add(cellAssessment);

                // Shading follows the source index. Skipped entries only come after the cap, so
                // the rows shown still alternate, starting unshaded at index 0.
                if (i % 2 == 1)
                {
                    OfficeApiUtil.SetCellShade(cellComputer, _colorAlternateRowColor);
                    OfficeApiUtil.SetCellShade(cellIp, _colorAlternateRowColor);
                    OfficeApiUtil.SetCellShade(cellAssessment, _colorAlternateRowColor);
                }
                msbaTable.Add(msbaRow);
            }
            assessmentDoc.Body.Add(msbaTable);

            // Only summary mode reports what was left out. With 12 entries and a cap of 10, this
            // reads "2 additional MSBA row" followed by the HasS suffix, then "Includes N", where
            // N counts risky entries among all 12.
            if (onlySummary)
            {
                int numAdditional = networkAssessment.Msbas.Count - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc, numAdditional.ToString() + " " + IL8NHelper._getstring(category, "S103", "additional MSBA row") + HasS(numAdditional) + " " + IL8NHelper._getstring(category, "S104", "with Full Report. Includes") + " " + numSeverePotential.ToString() + " " + IL8NHelper._getstring(category, "S105", "with security risks.")
                   , HorizontalAlignmentType.Center, _defaultFontName, 22, false, true);
            }
        }

        /// <summary>
        /// Runs only over ranges in the newer assessment. A range that exists only in the older
        /// data produces no table. Each newer range gets its own heading paragraph and four-column
        /// table, with change status in the first column.
        /// </summary>
        public static void AddMsbaRangesTable(WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment)
        {
            var newRanges = networkAssessment.GetMbsaRanges();
            var oldRanges = oldNetworkAssessment.GetMbsaRanges();

            foreach (var range in newRanges)
            {
                // These entries are passed to the differ below, and their DiffStatus then picks
                // the Added and Changed rows.
                var msbas = networkAssessment.GetMbsaPasswordOutputForRange(range);

                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S188", "IP Range for MBSA scan") + ": " + range
                    , HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
                var msbaTable = new Table(StandardBorderStyle.Single);
                int[] saizes = { 25, 25, 25, 25 };
                // Same columns as AddMsbaTable, plus a leading change-status column, so there are
                // four equal widths of 25.
                var headingRow = OfficeApiUtil.AddRowToTable(msbaTable, new string[] { IL8NHelper._getstring(category, "S58", "Change Status"), IL8NHelper._getstring(category, "S101", "Computer"), "IP", IL8NHelper._getstring(category, "S102", "Assessment") }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, saizes, ShadingPattern.Clear);
                msbaTable.CellLeftMargin = new Width(TableWidthUnit.Fifty, 50);
                msbaTable.CellRightMargin = new Width(TableWidthUnit.Fifty, 50);
                AddTableHeadingRowRepeat(headingRow);
                OfficeApiUtil.SetRowColor(msbaTable, 0, _colorHeaderRowColor);

                // old msbas.
                bool hasRows = false;

                // Looks up the same range text in the older assessment's range list. It stays null
                // when the older scan had no such range, and then no Deleted or Changed-Old rows
                // can be produced.
                string oldRange = null;
                if (oldRanges.IndexOf(range) >= 0)
                {
                    oldRange = oldRanges[oldRanges.IndexOf(range)];
                }
                if (oldRange != null)
                {
                    var oldMsbas = oldNetworkAssessment.GetMbsaPasswordOutputForRange(oldRange);
                    // The entry lists are held in object variables so they can be passed by ref to
                    // ApplyDifference. The loops below read DiffStatus on both lists, so the call
                    // must come before them.
                    object diffTypeObj1 = oldMsbas;
                    object diffTypeObj2 = msbas;
                    NetworkAssessmentDiffer.ApplyDifference(ref diffTypeObj1, ref diffTypeObj2);
                    // Deleted rows come first, taken from the old list, since a deleted entry has
                    // no counterpart in the new one.
                    for (int i = 0; i < oldMsbas.Count; i++)
                    {
                        var oldMsba = oldMsbas[i];
                        if (oldMsba.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                        {
                            // Black, not bold, is the style unless the old assessment text
                            // contains SEVERE (red, bold) or POTENTIAL (red only).
                            Color oldfontColor = new Color("Black");
                            bool bbold = false;
                            if (oldMsba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                            {
                                oldfontColor = new Color("Red");
                                bbold = true;
                            }
                            else if (oldMsba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                            {
                                oldfontColor = new Color("Red");
                                bbold = false;
                            }
                            // The status cell stays left aligned and uncoloured, while the entry
                            // cells take the severity style.
                            Paragraph p6 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                            Paragraph p7 = OfficeApiUtil.CreateParagraph(oldMsba.Computer, HorizontalAlignmentType.Center, _defaultFontName, 22, bbold, false, oldfontColor);
                            Paragraph p8 = OfficeApiUtil.CreateParagraph(oldMsba.Ip, HorizontalAlignmentType.Center, _defaultFontName, 22, bbold, false, oldfontColor);
                            Paragraph p9 = OfficeApiUtil.CreateParagraph(oldMsba.Assessment, HorizontalAlignmentType.Center, _defaultFontName, 22, bbold, false, oldfontColor);
                            Row rowMsba = OfficeApiUtil.AddRowToTable(msbaTable, new[] { p6, p7, p8, p9 },
                                                    new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                                                    _defaultFontName, 22, false, false, saizes, ShadingPattern.Clear);
                            hasRows = true;
                        }
                    }
                }
                // Only Added and Changed entries produce rows. Entries with any other status are
                // left out of the difference table.
                for (int i = 0; i < msbas.Count; i++)
                {
                    var msba = msbas[i];

                    if (msba.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        // The same severity styling as the deleted rows, but applied to the new
                        // assessment text.
                        Color fontColor = new Color("Black");
                        bool bold = false;
                        if (msba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                        {
                            fontColor = new Color("Red");
                            bold = true;
                        }
                        else if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                        {
                            fontColor = new Color("Red");
                            bold = false;
                        }
                        Paragraph p2 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        Paragraph p3 = OfficeApiUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Center, _defaultFontName, 22, bold, false, fontColor);
                        Paragraph p4 = OfficeApiUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, _defaultFontName, 22, bold, false, fontColor);
                        Paragraph p5 = OfficeApiUtil.CreateParagraph(msba.Assessment, HorizontalAlignmentType.Center, _defaultFontName, 22, bold, false, fontColor);
                        Row rowMsba = OfficeApiUtil.AddRowToTable(msbaTable, new[] { p2, p3, p4, p5 },
                                                new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                                                _defaultFontName, 22, false, false, saizes, ShadingPattern.Clear);
                        hasRows = true;
                    }
                    // A changed entry gives two rows: Changed-New from the current data, then
                    // Changed-Old from the matching older entry directly beneath it.
                    if (msba.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        Color fontColorN = new Color("Black");
                        bool bboldN = false;
                        if (msba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                        {
                            fontColorN = new Color("Red");
                            bboldN = true;
                        }
                        else if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                        {
                            fontColorN = new Color("Red");
                            bboldN = false;
                        }
                        Paragraph p10 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        Paragraph p11 = OfficeApiUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Center, _defaultFontName, 22, bboldN, false, fontColorN);
                        Paragraph p12 = OfficeApiUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, _defaultFontName, 22, bboldN, false, fontColorN);
                        Paragraph p13 = OfficeApiUtil.CreateParagraph(msba.Assessment, HorizontalAlignmentType.Center, _defaultFontName, 22, bboldN, false, fontColorN);
                        Row rowMsba = OfficeApiUtil.AddRowToTable(msbaTable, new[] { p10, p11, p12, p13 },
                                                new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                                                _defaultFontName, 22, false, false, saizes, ShadingPattern.Clear);
                        hasRows = true;

                        // Without an old range there is nothing to compare against, so only the
                        // Changed-New row is written.
                        if (oldRange != null) // changed - old.
                        {
                            // Fetches the old entries for the range again, then finds the
                            // counterpart with IndexOf. IndexOf matches on the entry type's
                            // equality, not on list position.
                            var oldMsbas = oldNetworkAssessment.GetMbsaPasswordOutputForRange(oldRange);
                            var oldMsba = oldMsbas[oldMsbas.IndexOf(msba)];
                            // The old row is styled from the old assessment text, so a severity
                            // change between scans shows as a difference in colour or weight.
                            Color fontColorO = new Color("Black");
                            bool boldO = false;
                            if (oldMsba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                            {
                                fontColorO = new Color("Red");
                                boldO = true;
                            }
                            else if (oldMsba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                            {
                                fontColorO = new Color("Red");
                                boldO = false;
                            }
                            Paragraph p14 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                            Paragraph p15 = OfficeApiUtil.CreateParagraph(oldMsba.Computer, HorizontalAlignmentType.Center, _defaultFontName, 22, boldO, false, fontColorO);
                            Paragraph p16 = OfficeApiUtil.CreateParagraph(oldMsba.Ip, HorizontalAlignmentType.Center, _defaultFontName, 22, boldO, false, fontColorO);
                            Paragraph p17 = OfficeApiUtil.CreateParagraph(oldMsba.Assessment, HorizontalAlignmentType.Center, _defaultFontName, 22, boldO, false, fontColorO);
                            Row rowMsba1 = OfficeApiUtil.AddRowToTable(msbaTable, new[] { p14, p15, p16, p17 },
                                                    new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                                                    _defaultFontName, 22, false, false, saizes, ShadingPattern.Clear);
                            hasRows = true;
                        }
                    }
                }

                // An empty comparison still leaves a table in the document. AddNoChangeRow gets 4,
                // the table's column count.
                if (!hasRows)
                {
                    AddNoChangeRow(msbaTable, 4);
                }
                else
                {
                    // Colouring column 0 also covers the heading cell, so the heading row is
                    // recoloured afterwards to keep its heading colour.
                    OfficeApiUtil.SetColumnColor(msbaTable, 0, System.Drawing.Color.Yellow);
                    OfficeApiUtil.SetRowColor(msbaTable, 0, _colorHeaderRowColor);
                }
                assessmentDoc.Body.Add(msbaTable);
            }
        }

        /// <summary>
        /// Compares the port state in the current record with the older record. Up now but down
        /// before gives "Added", down now but up before gives "Deleted", and no change gives an
        /// empty string.
        /// </summary>
        static Paragraph GetPortParagraph(SqlScanRecord sr, SqlScanRecord oldSr, string portNumber, string fontColor)
        {
            string diffStr = sr.IsPortUp(portNumber) ? (oldSr.IsPortUp(portNumber) ? "" : IL8NHelper._getstring(category, "S48", "Added")) : (oldSr.IsPortUp(portNumber) ? IL8NHelper._getstring(category, "S47", "Deleted") : "");

            // With no change, an empty paragraph is returned rather than null, so callers can
            // always add the result to a cell.
            Paragraph p = new Paragraph();
            if (!string.IsNullOrEmpty(diffStr))
                p = OfficeApiUtil.CreateParagraph(diffStr, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, new Color(fontColor));
            return p;
        }
    }
}
