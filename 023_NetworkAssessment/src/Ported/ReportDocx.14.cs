/*
 * Builds parts of a Word assessment report with the Independentsoft Word library: a per-domain
 * security and backup table, and indented lists of organizational units and group policies taken
 * from Active Directory distinguished names. The table path fetches each computer's antivirus,
 * antispyware, firewall and backup entries and lays them out side by side. It merges cells
 * vertically so that one computer's rows read as a single block. The list paths first build a
 * Windows Forms TreeView only as a sortable tree, then walk it depth first and emit one list
 * paragraph per node at that node's level. In summary mode each of the three sections ends with a
 * line stating how many more entries the full report holds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Independentsoft.Office.Word;
using NetworkAssessment.Util;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Ported
{
    public partial class ReportDocx
    {
        /// <summary>
        /// Appends a heading with the domain name and an eleven-column table to the document body.
        /// The table has two heading rows, then for each computer up to maxRows a block of rows,
        /// one per security or backup product. A column whose list has run out merges into the cell
        /// above it, and shading alternates from one computer block to the next. Computers beyond
        /// maxRows are counted but not drawn, and when onlySummary is set a closing paragraph
        /// reports how many were left out.
        /// </summary>
        public static void AddSecurityAndBackupTable(WordDocument assessmentDoc, bool onlySummary, string domainName,
                    List<Computer> computerList, bool firstTable, DateTime runDate)
        {
            // Font size for body cells; heading cells use 22.
            int summaryTableFontSz = 18;
            // Every table after the first is preceded by an empty paragraph, so consecutive domain
            // tables do not touch.
            if (!firstTable)
            {
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc);
            }

            OfficeApiUtil.AddParagraph(assessmentDoc, domainName, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, domianHeadingSize, false, true, new Independentsoft.Office.Word.Color(domianHeadingColor));
            // Single-line borders, with the table spanning 100 percent of the available width.
            Independentsoft.Office.Word.Tables.Table tQ = new Independentsoft.Office.Word.Tables.Table(Independentsoft.Office.Word.StandardBorderStyle.Single);
            tQ.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 100);

            //Add header row
            Independentsoft.Office.Word.Tables.Row rQ = new Independentsoft.Office.Word.Tables.Row();

            Independentsoft.Office.Word.Tables.Cell cQC0 = new Independentsoft.Office.Word.Tables.Cell();
            // The GridSpan values 1, 3, 3, 2 and 2 add up to 11, matching the eleven cells of the
            // column-name row and of every data row, so each group title sits over its own
            // columns.
            Independentsoft.Office.Word.Tables.Cell cQC1 = new Independentsoft.Office.Word.Tables.Cell() { GridSpan = 3 };
            Independentsoft.Office.Word.Tables.Cell cQC2 = new Independentsoft.Office.Word.Tables.Cell() { GridSpan = 3 };
            Independentsoft.Office.Word.Tables.Cell cQC3 = new Independentsoft.Office.Word.Tables.Cell() { GridSpan = 2 };
            Independentsoft.Office.Word.Tables.Cell cQC4 = new Independentsoft.Office.Word.Tables.Cell() { GridSpan = 2 };

            cQC0.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S162", "Computer Name"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, true, false));
            cQC1.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S390", "Antivirus"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, true, false));
            cQC2.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S391", "Antispyware"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, true, false));
            cQC3.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S392", "Firewall"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, true, false));
            cQC4.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S393", "Backup"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, true, false));

            rQ.Add(cQC0);
            rQ.Add(cQC1);
            rQ.Add(cQC2);
            rQ.Add(cQC3);
            rQ.Add(cQC4);

            //Add column name
            Independentsoft.Office.Word.Tables.Row colRow = new Independentsoft.Office.Word.Tables.Row();
            // Marked as continuing a vertical merge, so this cell joins the Computer Name cell
            // above and shows no label of its own. The widths below, in percent, are 15 for the
            // computer, 13+4+6 for antivirus, 13+4+6 for antispyware, 12+4 for firewall and 11+4
            // for backup, 92 in total.
            Independentsoft.Office.Word.Tables.Cell cQC00 = new Independentsoft.Office.Word.Tables.Cell() { VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue), Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 15) };
            Independentsoft.Office.Word.Tables.Cell cQC01 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 13) };
            Independentsoft.Office.Word.Tables.Cell cQC02 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 4) };
            Independentsoft.Office.Word.Tables.Cell cQC03 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 6) };
            Independentsoft.Office.Word.Tables.Cell cQC04 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 13) };
            Independentsoft.Office.Word.Tables.Cell cQC05 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 4) };
            Independentsoft.Office.Word.Tables.Cell cQC06 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 6) };
            Independentsoft.Office.Word.Tables.Cell cQC07 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 12) };
            Independentsoft.Office.Word.Tables.Cell cQC08 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 4) };
            Independentsoft.Office.Word.Tables.Cell cQC09 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 11) };
            Independentsoft.Office.Word.Tables.Cell cQC10 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 4) };

            cQC00.Add(OfficeApiUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
            // Each group reuses the same localization keys for its Name, On and Current labels.
            cQC01.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S359", "Name"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
            cQC02.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S394", "On"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
            cQC03.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S395", "Current"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
            cQC04.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S359", "Name"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
            cQC05.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S394", "On"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
            cQC06.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S395", "Current"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
            cQC07.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S359", "Name"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
            cQC08.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S394", "On"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
            // Firewall and backup have only Name and On, which is why their heading cells span two
            // columns rather than three.
            cQC09.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S359", "Name"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
            cQC10.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S394", "On"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));

            colRow.Add(cQC00);
            colRow.Add(cQC01);
            colRow.Add(cQC02);
            colRow.Add(cQC03);
            colRow.Add(cQC04);
            colRow.Add(cQC05);
            colRow.Add(cQC06);
            colRow.Add(cQC07);
            colRow.Add(cQC08);
            colRow.Add(cQC09);
            colRow.Add(cQC10);
            
            // Both heading rows are marked to repeat, so a table that breaks across pages shows
            // the group titles and column labels on every page.
            AddTableHeadingRowRepeat(rQ);
            AddTableHeadingRowRepeat(colRow);

            tQ.Add(rQ);
            tQ.Add(colRow);

            // Indexes 0 and 1 are the two heading rows just added; data rows start at index 2.
            OfficeApiUtil.SetRowColor(tQ, 0, _colorHeaderRowColor);
            OfficeApiUtil.SetRowColor(tQ, 1, _colorHeaderRowColor);

            // GetMaxRows receives onlySummary and the computer count and returns how many
            // computers are drawn.
            int maxRows = GetMaxRows(onlySummary, computerList.Count);
            // nRows counts every computer, drawn or not, so after the loop nRows minus maxRows is
            // the number left out.
            int nRows = 0;
            // nColors changes parity once per drawn computer and drives the alternating shading.
            // Starting at 1 means the first computer takes it to 2 and stays unshaded, and the
            // second takes it to 3 and is shaded.
            int nColors = 1;

            for (int i = 0; i < computerList.Count; i++)
            {
                // The count is taken before the cap check, so skipped computers still add to
                // nRows. Example: 25 computers with maxRows 10 leave nRows at 25, and the summary
                // line reports 15.
                nRows++;
                if (nRows > maxRows)
                {
                    continue;
                }

                Computer c = computerList[i];

                List<SecurityCenter> scAvList = new List<SecurityCenter>();
                List<SecurityCenter> scAsList = new List<SecurityCenter>();
                List<SecurityCenter> scFwList = new List<SecurityCenter>();
                List<SecurityCenter> scBackList = new List<SecurityCenter>();
                // Fills the four freshly created lists, passed by ref, with this computer's
                // antivirus, antispyware, firewall and backup entries.
                NetworkAssessmentModel.GetEndpointSoftware(c, ref scAvList, ref scAsList, ref scFwList, ref scBackList);
                // The block gets as many rows as the longest of the four lists, and at least one,
                // so a computer with no entries still appears. Example: 2 antivirus entries, 1
                // firewall entry and no others give nSc = 2.
                int nSc = Math.Max(scFwList.Count, scAvList.Count);
                nSc = Math.Max(nSc, scAsList.Count);
                nSc = Math.Max(nSc, scBackList.Count);
                nSc = Math.Max(nSc, 1);

                // nSc is at least 1 here, so nColors rises once per drawn computer and all rows of
                // one computer share the same shading.
                if (nSc > 0) nColors++;

                // Placeholder text for a missing product. By default it is empty text in gray;
                // when c.WmiWorks is true it becomes the localized None in red.
                string noneStr = "";
                Independentsoft.Office.Word.Color noneColor = _gray65;
                if (c.WmiWorks)
                {
                    noneStr = IL8NHelper._getstring(category, "S94", "None");
                    noneColor = new Independentsoft.Office.Word.Color("Red");
                }

                for (int scIndex = 0; scIndex < nSc; scIndex++)
                {
                    Independentsoft.Office.Word.Tables.Row r = new Independentsoft.Office.Word.Tables.Row();

                    // One cell per table column, in order: computer, antivirus Name/On/Current,
                    // antispyware Name/On/Current, firewall Name/On, backup Name/On.
                    Independentsoft.Office.Word.Tables.Cell[] scCell = new Independentsoft.Office.Word.Tables.Cell[11];
                    for (int ci = 0; ci < scCell.Length; ci++) scCell[ci] = new Independentsoft.Office.Word.Tables.Cell();

                    // A product slot stays null when its list has no entry at scIndex, which
                    // selects the None branch or the merge branch below.
                    SecurityCenter scAv, scAs, scFw, scBackup;
                    scAv = scAs = scFw = scBackup = null;
                    try
                    {
                        if (scIndex < scAvList.Count)
                            scAv = scAvList[scIndex];
                    }
                    catch
                    {
                        // ignored
                    }
                    try
                    {
                        if (scIndex < scAsList.Count)
                            scAs = scAsList[scIndex];
                    }
                    catch
                    {
                        // ignored
                    }
                    try
                    {
                        if (scIndex < scFwList.Count)
                            scFw = scFwList[scIndex];
                    }
                    catch
                    {
                        // ignored
                    }
                    try
                    {
                        if (scIndex < scBackList.Count)
                            scBackup = scBackList[scIndex];
                    }
                    catch
                    {
                        // ignored
                    }

                    // Only the first row of a block carries the computer label; the label falls
                    // back to the IP address text when the name is an empty string.
                    if (scIndex == 0)
                    {
                        string cname = c.Name;
                        if (cname == "") cname = c.IpAddresses;
                        scCell[0].Add(OfficeApiUtil.CreateParagraph(cname, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, summaryTableFontSz, false, false));
                    }
                    else
                    {
                        // Later rows still get a paragraph, because a Word table cell must hold at
                        // least one. They continue the vertical merge, so the computer label spans
                        // the whole block.
                        OfficeApiUtil.AddEmptyParagraph(scCell[0]);
                        scCell[0].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);
                    }

                    // No antivirus entry at this index. On the first row the None placeholder is
                    // shown with blank On and Current cells. On later rows the three cells merge
                    // into the cells above, so a product listed on an earlier row extends down the
                    // block.
                    if (scAv == null)
                    {
                        if (scIndex == 0)
                        {
                            scCell[1].Add(OfficeApiUtil.CreateParagraph(noneStr, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, summaryTableFontSz, false, false, noneColor));
                            // GetYesNoNaParagraph turns N/A into an empty paragraph, leaving On
                            // and Current blank.
                            scCell[2].Add(GetYesNoNaParagraph("N/A"));
                            scCell[3].Add(GetYesNoNaParagraph("N/A"));
                        }
                        else
                        {
                            OfficeApiUtil.AddEmptyParagraph(scCell[1]);
                            OfficeApiUtil.AddEmptyParagraph(scCell[2]);
                            OfficeApiUtil.AddEmptyParagraph(scCell[3]);
                            scCell[1].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);
                            scCell[2].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);
                            scCell[3].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);
                        }
                    }
                    else
                    {
                        bool isRed = false;
                        System.Drawing.Image shieldimg = imageSc;
                        // An entry whose from field is anything other than sc gets the alternate
                        // shield image, and its Current cell is left blank instead of showing
                        // UpToDate.
                        if (scAv.from != "sc")
                        {
                            shieldimg = imageSv;
                            isRed = true;
                        }
                        scCell[1].Add(GetDecoratedParagraphWithImage(shieldimg, scAv.Name, summaryTableFontSz));
                        // IsEnabled and UpToDate are strings. True in any case renders the check
                        // marker, n/a blanks the cell, and any other value renders a red cross.
                        scCell[2].Add(GetYesNoNaParagraph(scAv.IsEnabled));
                        if (isRed) scCell[3].Add(GetYesNoNaParagraph("n/a")); else scCell[3].Add(GetYesNoNaParagraph(scAv.UpToDate));
                    }

                    // Same layout as antivirus, in columns 4 to 6.
                    if (scAs == null)
                    {
                        if (scIndex == 0)
                        {
                            scCell[4].Add(OfficeApiUtil.CreateParagraph(noneStr, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, summaryTableFontSz, false, false, noneColor));
                            scCell[5].Add(GetYesNoNaParagraph("N/A"));
                            scCell[6].Add(GetYesNoNaParagraph("N/A"));
                        }
                        else
                        {
                            OfficeApiUtil.AddEmptyParagraph(scCell[4]);
                            OfficeApiUtil.AddEmptyParagraph(scCell[5]);
                            OfficeApiUtil.AddEmptyParagraph(scCell[6]);
                            scCell[4].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);
                            scCell[5].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);
                            scCell[6].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);
                        }
                    }
                    else
                    {
                        bool isRed = false;
                        System.Drawing.Image shieldimg = imageSc;
                        if (scAs.from != "sc")
                        {
                            shieldimg = imageSv;
                            isRed = true;
                        }
                        scCell[4].Add(GetDecoratedParagraphWithImage(shieldimg, scAs.Name, summaryTableFontSz));
                        scCell[5].Add(GetYesNoNaParagraph(scAs.IsEnabled));
                        if (isRed) scCell[6].Add(GetYesNoNaParagraph("n/a")); else scCell[6].Add(GetYesNoNaParagraph(scAs.UpToDate));
                    }

                    // Firewall has no Current column, so only Name and On are filled or merged.
                    if (scFw == null)
                    {
                        if (scIndex == 0)
                        {
                            scCell[7].Add(OfficeApiUtil.CreateParagraph(noneStr, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, summaryTableFontSz, false, false, noneColor));
                            scCell[8].Add(GetYesNoNaParagraph("N/A"));
                        }
                        else
                        {
                            OfficeApiUtil.AddEmptyParagraph(scCell[7]);
                            OfficeApiUtil.AddEmptyParagraph(scCell[8]);
                            scCell[7].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);
                            scCell[8].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);
                        }
                    }
                    else
                    {
                        System.Drawing.Image shieldimg = imageSc;
                        // Only the shield image depends on the source here; the On cell is filled
                        // either way.
                        if (scFw.from != "sc")
                        {
                            shieldimg = imageSv;
                        }
                        scCell[7].Add(GetDecoratedParagraphWithImage(shieldimg, scFw.Name, summaryTableFontSz));
                        scCell[8].Add(GetYesNoNaParagraph(scFw.IsEnabled));
                    }

                    // Backup mirrors firewall in the last two columns.
                    if (scBackup == null)
                    {
                        if (scIndex == 0)
                        {
                            scCell[9].Add(OfficeApiUtil.CreateParagraph(noneStr, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, summaryTableFontSz, false, false, noneColor));
                            scCell[10].Add(GetYesNoNaParagraph("N/A"));
                        }
                        else
                        {
                            OfficeApiUtil.AddEmptyParagraph(scCell[9]);
                            OfficeApiUtil.AddEmptyParagraph(scCell[10]);
                            scCell[9].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);
                            scCell[10].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);
                        }
                    }
                    else
                    {
                        System.Drawing.Image shieldimg = imageSc;
                        if (scBackup.from != "sc")
                        {
                            shieldimg = imageSv;
                        }
                        scCell[9].Add(GetDecoratedParagraphWithImage(shieldimg, scBackup.Name, summaryTableFontSz));
                        scCell[10].Add(GetYesNoNaParagraph(scBackup.IsEnabled));
                    }

                    // A thick right border on the last cell of the computer, antivirus,
                    // antispyware and firewall groups draws the dividers between groups; the
                    // backup group ends at the table edge.
                    AddTableCellBorder(scCell[0], 1, 1, 1, 20);
                    AddTableCellBorder(scCell[3], 1, 1, 1, 20);
                    AddTableCellBorder(scCell[6], 1, 1, 1, 20);
                    AddTableCellBorder(scCell[8], 1, 1, 1, 20);

                    for (int j = 0; j < scCell.Length; j++)
                    {
                        r.Add(scCell[j]);
                        // Shading is applied when nColors is odd; since nColors changes once per
                        // computer, shading alternates by block and not by row.
                        if (nColors % 2 == 1)
                        {
                            OfficeApiUtil.SetCellShade(scCell[j], _colorAlternateRowColor);
                        }
                    }

                    // Text in the rows of a computer not logged within thirty days of runDate is
                    // grayed.
                    if (!c.IsLoggedWithinThirtyDaysCount(runDate))
                    {
                        // Content above light gray
                        OfficeApiUtil.SetRowTextColor(r, _disabledGray);
                    }

                    // Rows are added in scIndex order, which the Continue merges rely on: each
                    // merged cell joins the cell in the row directly above it.
                    tQ.Add(r);
                }
            }
            // The table is added to the body only after all of its rows are built.
            assessmentDoc.Body.Add(tQ);

            if (onlySummary)
            {
                // x is the number of computers left out by the maxRows cap.
                int x = nRows - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc, x.ToString() + " " + IL8NHelper._getstring(category, "S396", "additional Security Center entries with Full Report."),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }
        }

        /// <summary>
        /// Builds a centered paragraph holding a 15 by 15 image followed by the text in a run of
        /// the given font size. It sets the space after the paragraph to 0, so stacked table rows
        /// stay compact.
        /// </summary>
        public static Paragraph GetDecoratedParagraphWithImage(System.Drawing.Image image, string text, int fontSize)
        {
            Run r = new Run(text) { FontSize = fontSize };
            Paragraph p = OfficeApiUtil.GetParagraphFromImage(image, 15, 15, Independentsoft.Office.Word.HorizontalAlignmentType.Center);
            p.Add(r);
            p.Spacing = new Spacing() { After = 0 };

            return p;
        }

        /// <summary>
        /// Replaces all four borders of the cell with single lines of the given widths, and ignores
        /// a null cell. Callers pass 1, 1, 1, 20 to thicken only the right edge.
        /// </summary>
        public static void AddTableCellBorder(Independentsoft.Office.Word.Tables.Cell cell, int topWidth, int bottomWidth, int leftWidth, int rightWidth)
        {
            if (cell == null) return;

            TopBorder topBorder = new TopBorder() { Style = StandardBorderStyle.Single, Width = topWidth };
            BottomBorder bottomBorder = new BottomBorder() { Style = StandardBorderStyle.Single, Width = bottomWidth };
            LeftBorder leftBorder = new LeftBorder() { Style = StandardBorderStyle.Single, Width = leftWidth };
            RightBorder rightBorder = new RightBorder() { Style = StandardBorderStyle.Single, Width = rightWidth };

            cell.BottomBorder = bottomBorder;
            cell.TopBorder = topBorder;
            cell.LeftBorder = leftBorder;
            cell.RightBorder = rightBorder;
        }

        /// <summary>
        /// Turns a status string into a cell paragraph by matching it case-insensitively. n/a gives
        /// an empty left-aligned paragraph. true gives the marker text bold in dark green at size
        /// 28. Any other value, including false or an empty string, gives a red run from
        /// OfficeApiUtil.CreateX. val must not be null, because ToLower is called on it.
        /// </summary>
        public static Paragraph GetYesNoNaParagraph(string val)
        {
            Paragraph p = null;
            // isWord is always true, so the branch always runs and each path assigns p.
            bool isWord = true;
            if (isWord)
            {
                if (val.ToLower() == "n/a")
                {
                    p = OfficeApiUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                }
                else if (val.ToLower() == "true")
                {
                    p = OfficeApiUtil.CreateParagraph("!!checkmark-True!!", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 28, true, false, new Independentsoft.Office.Word.Color("DarkGreen"));
                }
                else
                {
                    p = new Paragraph();
                    Run r = OfficeApiUtil.CreateX(28, true);
                    r.Color = new RunContentColor(new Independentsoft.Office.Word.Color("Red"));
                    p.Add(r);

                    p.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                }
            }
            return p;
        }

        /// <summary>
        /// Returns the child of pn whose text matches text ignoring case, or adds a new child with
        /// that text and Tag desc. A matching node keeps its earlier Tag, so desc takes effect only
        /// when the node is created.
        /// </summary>
        public static TreeNode AddToTree(TreeNode pn, string text, string desc)
        {
            foreach (TreeNode node in pn.Nodes)
            {
                if (node.Text.ToLower() == text.ToLower()) return node;
            }
            TreeNode n = pn.Nodes.Add(text);
            n.Tag = desc;
            return n;
        }

        /// <summary>
        /// Writes the domain name as a level 0 list entry, then each qualifying organizational unit
        /// as an indented entry under its parent OUs or containers, in alphabetical order at every
        /// level.
        /// </summary>
        public static void AddOuListNew(WordDocument doc, bool onlySummary, Domain domain)
        {
            AddListParagraph(domain.Name ?? "", 0, true, null, doc);

            int nRows = 0;
            int maxRows;
            // maxRows only feeds the closing summary count; every qualifying OU is written.
            maxRows = GetMaxRows(onlySummary, domain.Ous.Count, 10);

            // The TreeView is never shown; it holds the hierarchy so that TreeView.Sort can order
            // every level by text. tnRoot is an unnamed root whose children are the top-level
            // entries.
            TreeView tv = new TreeView();
            TreeNode tnRoot = new TreeNode();
            tv.Nodes.Add(tnRoot);

            List<string> cns = new List<string>();

            foreach (Ou ou in domain.Ous)
            {
                // Skips entries shown only in advanced view and entries not flagged as OUs.
                if (ou.showinadvancedviewonly || !ou.isou)
                {
                    continue;
                }
                cns.Clear();
                // Keeps the CN= and OU= parts of the distinguished name with the prefix removed
                // and drops the rest, such as DC= parts. Example:
                // OU=Sales,OU=East,DC=corp,DC=local gives [Sales, East].
                string[] sDN = ou.distinguishedname.Split(',');
                foreach (string cn in sDN)
                {
                    if (cn.StartsWith("CN=") || cn.StartsWith("OU=")) cns.Add(cn.Substring(3));
                }
                TreeNode tn = tnRoot;
                // Walks the parts from last to first, so East goes under the root and Sales under
                // East. Only the OU itself, at j == 0, gets the count description.
                for (int j = cns.Count - 1; j >= 0; j--)
                {
                    string cn = cns[j];
                    string desc = "";
                    if (j == 0)
                    {
                        desc = ou.GetCountDescription();
                    }
                    tn = AddToTree(tn, cns[j], desc);
                }
            }
            // Sorting happens before output, so AddOuNodeToDoc sees the children in sorted order.
            tv.Sort();
            // tnRoot sits at level 0, so top-level OUs come out at list level 1, under the domain
            // name.
            foreach (TreeNode tn in tnRoot.Nodes) AddOuNodeToDoc(tn, doc);

            if (onlySummary)
            {
                // nMore is nRows minus maxRows; HasS(nMore) is placed between the two localized
                // phrases.
                int nMore = nRows - maxRows;
                OfficeApiUtil.AddParagraph(doc, nMore.ToString() + " " +
                    IL8NHelper._getstring(category, "S156", "additional OU") +
                    HasS(nMore) + " " +
                    IL8NHelper._getstring(category, "S157", "with Full Report."),
                    HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }
        }

        /// <summary>
        /// Writes the node and then its subtree recursively, depth first, so each entry is followed
        /// by its children, with TreeNode.Level supplying the indentation. A node with a
        /// description is written with the description appended and with true and Black passed;
        /// other nodes use the plain form.
        /// </summary>
        public static void AddOuNodeToDoc(TreeNode node, WordDocument doc)
        {
            string description = (string)node.Tag;
            if (!string.IsNullOrEmpty(description))
                AddListParagraph(node.Text + " " + description, node.Level, true, "Black", doc);
            else
                AddListParagraph(node.Text, node.Level, false, null, doc);
            foreach (TreeNode tn in node.Nodes) AddOuNodeToDoc(tn, doc);

        }

        /// <summary>
        /// Uses the same tree approach as AddOuListNew, for group policy objects. Unlinked GPOs
        /// become top-level entries. Each OU or container node gets a description encoding its
        /// linked GPOs and their status, which AddGpNodeToDoc splits apart again.
        /// </summary>
        public static void AddGroupPolicyListNew(WordDocument doc, bool onlySummary, Domain domain)
        {
            AddListParagraph(domain.Name ?? "", 0, true, null, doc);

            int nRows = 0;
            int maxRows = GetMaxRows(onlySummary, domain.Ous.Count, 10);

            TreeView tv = new TreeView();
            TreeNode tnRoot = new TreeNode();
            tv.Nodes.Add(tnRoot);

            //set up unlinked GP Nodes.
            foreach (GroupPolicy gp in domain.GroupPolicies)
            {
                // GPOs not found on an OU are added directly under the root, tagged with the
                // UnlinkedGroupPolicy marker that AddGpNodeToDoc checks. AddToTree later matches
                // top-level names against these nodes, ignoring case.
                if (!gp.foundOu)
                {
                    TreeNode n = tnRoot.Nodes.Add(gp.DisplayName);
                    n.Tag = "UnlinkedGroupPolicy";
                }
            }

            List<string> cns = new List<string>();
            foreach (Ou ou in domain.Ous)
            {
                // Unlike the OU list, entries are not filtered on isou here, so containers appear
                // as well.
                if (ou.showinadvancedviewonly)
                {
                    continue;
                }
                cns.Clear();
                string[] sDN = ou.distinguishedname.Split(',');
                foreach (string cn in sDN)
                {
                    if (cn.StartsWith("CN=") || cn.StartsWith("OU=")) cns.Add(cn.Substring(3));
                }
                TreeNode tn = tnRoot;
                for (int j = cns.Count - 1; j >= 0; j--)
                {
                    string cn = cns[j];
                    string desc = "";
                    if (j == 0)
                    {
                        int nEnabled = 0;
                        List<string> gpds = new List<string>();
                        foreach (GroupPolicy gp in ou.GroupPolicies)
                        {
                            // Enabled is compared against the exact string True.
                            if (gp.Enabled == "True")
                            {
                                nEnabled++;
                                gpds.Add(gp.DisplayName + "|" + IL8NHelper._getstring(category, "S111", "ENABLED"));
                            }
                            else gpds.Add(gp.DisplayName + "|" + IL8NHelper._getstring(category, "S109", "DISABLED"));
                        }
                        // Builds a description such as (3-GPO,
                        // 2-Enabled);Alpha|ENABLED;Beta|DISABLED;Gamma|ENABLED. Sorting the
                        // name|status strings orders the GPOs by display name. An OU with no
                        // linked GPOs keeps an empty description.
                        if (ou.GroupPolicies.Count > 0)
                        {
                            gpds.Sort();
                            desc = desc + "(" + ou.GroupPolicies.Count.ToString() + "-GPO, " +
                                nEnabled.ToString() + "-" + IL8NHelper._getstring(category, "S175", "Enabled") +
                                ");" + string.Join(";", gpds.ToArray());
                        }
                    }
                    tn = AddToTree(tn, cns[j], desc);
                }
            }
            // Sorts every level alphabetically, so unlinked GPOs and OU entries are interleaved at
            // the top level.
            tv.Sort();
            foreach (TreeNode tn in tnRoot.Nodes) AddGpNodeToDoc(tn, doc);

            if (onlySummary)
            {
                // nMore is nRows minus maxRows, with maxRows derived from the OU count.
                int nMore = nRows - maxRows;
                OfficeApiUtil.AddParagraph(doc, nMore.ToString() + " " +
                    IL8NHelper._getstring(category, "S155", "additional Group Policy Object") +
                    HasS(nMore) + " " +
                    IL8NHelper._getstring(category, "S157", "with Full Report."),
                    HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }
        }

        /// <summary>
        /// Writes one GPO tree node and its subtree. Unlinked GPO nodes are plain entries. OU nodes
        /// with a description get the count summary, then one entry per linked GPO one level
        /// deeper; nodes without one are written with true passed. An exception is printed to the
        /// console and skips this node's remaining output and its children. Siblings continue,
        /// because each recursive call has its own catch.
        /// </summary>
        public static void AddGpNodeToDoc(TreeNode node, WordDocument doc)
        {
            try
            {
                string description = (string)node.Tag;
                if (description == "UnlinkedGroupPolicy") AddListParagraph(node.Text, node.Level, false, null, doc);
                else
                {
                    if (!string.IsNullOrEmpty(description))
                    {
                        // sp[0] is the count summary and the later parts are name|status pairs.
                        // Example: (2-GPO, 1-Enabled);A|ENABLED;B|DISABLED yields the heading
                        // line, then A in green and B in the plain form.
                        string[] sp = description.Split(';');
                        AddListParagraph(node.Text + " " + sp[0], node.Level, true, null, doc);
                        for (int i = 1; i < sp.Length; i++)
                        {
                            string[] sp2 = sp[i].Split('|');
                            // Only a status exactly equal to ENABLED is written with true and
                            // Green.
                            if (sp2.Length > 1 && sp2[1] == "ENABLED")
                                AddListParagraph(sp2[0], node.Level + 1, true, "Green", doc);
                            else AddListParagraph(sp2[0], node.Level + 1, false, null, doc);
                        }
                    }
                    else
                        AddListParagraph(node.Text, node.Level, true, null, doc);
                }
                foreach (TreeNode tn in node.Nodes) AddGpNodeToDoc(tn, doc);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Overload that passes the default header row color to the fuller AddSharedPrinters.
        /// </summary>
        public static void AddSharedPrinters(WordDocument assessmentDoc,
                       string domain,
                       List<Share> list,
                       bool firstTable,
                       int headingFontSize,
                       int fontSize)
        {
            AddSharedPrinters(assessmentDoc, domain, list, firstTable, headingFontSize, fontSize, _colorHeaderRowColor);
        }
    }
}
