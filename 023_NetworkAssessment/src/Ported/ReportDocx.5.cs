/*
 * Writes the scan and server sections of a Word report with the Independentsoft Office library,
 * appending tables to the document body. One table lists networkAssessment.Msbas, and then each
 * scanned IP range gets its own table of hosts ordered by address, with account findings under
 * each host. A single detailed table covers the computers of every domain, and a separate table
 * gives domain-controller status. The result tables draw text in red, bold for SEVERE, when the
 * assessment mentions SEVERE or POTENTIAL. In summary mode the list, range and server tables stop
 * at a cap from GetMaxRows and end with an italic note counting the rows left for the full report.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using System;
using System.Collections.Generic;
using System.Text;

namespace NetworkAssessment.Ported
{
    public partial class ReportDocx
    {
        /// <summary>
        /// Builds a three-column result table at font size 20 from networkAssessment.Msbas in list
        /// order, then optionally a remainder note.
        /// </summary>
        public static void AddMsbaTable(WordDocument assessmentDoc, bool onlySummary, NetworkAssessmentModel networkAssessment)
        {
            Table mbsaTable = new Table(StandardBorderStyle.Single);
            // Relative column widths, 33+33+34 = 100, passed with the header row.
            int[] array = new int[3]
            {
                33,
                33,
                34
            };
            Row row = OfficeApiUtil.AddRowToTable(mbsaTable, new string[3]
            {
                    IL8NHelper._getstring(category,"S146", "Computer"),
                    "IP",
                    IL8NHelper._getstring(category,"S386","Assessment")
            }, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, array);
            // Every table in this file uses the same 50-unit left and right cell padding.
            mbsaTable.CellLeftMargin = new Width(TableWidthUnit.Auto, 50f);
            mbsaTable.CellRightMargin = new Width(TableWidthUnit.Auto, 50f);
            AddTableHeadingRowRepeat(row);
            // The cap depends on summary mode and the total entry count, and the loop checks it
            // against a running 1-based position.
            int maxRows = GetMaxRows(onlySummary, networkAssessment.Msbas.Count);
            int num = 0;
            int num2 = 0;
            for (int i = 0; i < networkAssessment.Msbas.Count; i++)
            {
                Msba msba = networkAssessment.Msbas[i];
                Paragraph paragraph = new Paragraph();
                Paragraph paragraph2 = new Paragraph();
                Paragraph paragraph3 = new Paragraph();
                // ToUpper makes the match case-insensitive, so 'Severe' and 'SEVERE' both get the
                // bold red style. SEVERE is tested first, so an assessment containing both words
                // is treated as severe. Assessment must be non-null or this call throws.
                if (msba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                {
                    paragraph = OfficeApiUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Left, _defaultFontName, 20, bold: true, italic: false, new Color("Red"));
                    paragraph2 = OfficeApiUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Left, _defaultFontName, 20, bold: true, italic: false, new Color("Red"));
                    paragraph3 = OfficeApiUtil.CreateParagraph(msba.Assessment, HorizontalAlignmentType.Left, _defaultFontName, 20, bold: true, italic: false, new Color("Red"));
                    num++;
                }
                else if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                {
                    // POTENTIAL findings keep the red colour but drop bold, ranking below SEVERE.
                    paragraph = OfficeApiUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Left, _defaultFontName, 20, bold: false, italic: false, new Color("Red"));
                    paragraph2 = OfficeApiUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Left, _defaultFontName, 20, bold: false, italic: false, new Color("Red"));
                    paragraph3 = OfficeApiUtil.CreateParagraph(msba.Assessment, HorizontalAlignmentType.Left, _defaultFontName, 20, bold: false, italic: false, new Color("Red"));
                    num++;
                }
                else
                {
                    // Any other assessment is drawn in the default colour without bold.
                    paragraph = OfficeApiUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Left, _defaultFontName, 20, bold: false, italic: false);
                    paragraph2 = OfficeApiUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Left, _defaultFontName, 20, bold: false, italic: false);
                    paragraph3 = OfficeApiUtil.CreateParagraph(msba.Assessment, HorizontalAlignmentType.Left, _defaultFontName, 20, bold: false, italic: false);
                }
                // num2 is the 1-based position of this entry. With a cap of 10, entries 11 onward
                // take the continue and skip the shading step.
                num2++;
                if (num2 > maxRows)
                {
                    continue;
                }
                // For odd i, shades table row i-1 pale yellow (RGB 255,255,220). So i=1 shades row
                // 0 and i=3 shades row 2, touching every other index.
                if (i % 2 == 1)
                {
                    OfficeApiUtil.SetRowColor(mbsaTable, i - 1, System.Drawing.Color.FromArgb(255, 255, 220));
                }
            }
            assessmentDoc.Body.Add(mbsaTable);
            if (onlySummary)
            {
                // Remainder is the full list size minus the cap. For example, 25 entries with a
                // cap of 10 print '15', the localized row phrase, HasS(15) and the full-report
                // phrase.
                int num3 = networkAssessment.Msbas.Count - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc, num3.ToString() + " " + IL8NHelper._getstring(category, "S199", "additional MBSA row") + HasS(num3) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Left, _defaultFontName, 20, bold: false, italic: true);
            }
        }

        /// <summary>
        /// For each MBSA range, writes a heading paragraph with the range text, followed by that
        /// range's own table, and in summary mode a remainder note after each table.
        /// </summary>
        public static void AddMsbaRangesTable(WordDocument assessmentDoc, bool onlySummary, NetworkAssessmentModel networkAssessment)
        {
            foreach (MsbaRange msbaRange in networkAssessment.MsbaRanges)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S200", "IP Range for MBSA scan") + ": " + msbaRange.Range, "");
                Table mbsaTable = new Table(StandardBorderStyle.Single);
                // Widths 33/16/51 give the Assessment column, which also holds the account lines,
                // about half the table.
                int[] array = new int[3]
                {
                33,
                16,
                51
                };
                Row row = OfficeApiUtil.AddRowToTable(mbsaTable, new string[3]
                {
                        IL8NHelper._getstring(category,"S154", "IP Address"),
                        IL8NHelper._getstring(category,"S162", "Computer Name"),
                        IL8NHelper._getstring(category,"S386","Assessment")
                }, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, array);
                mbsaTable.CellLeftMargin = new Width(TableWidthUnit.Auto, 50f);
                mbsaTable.CellRightMargin = new Width(TableWidthUnit.Auto, 50f);
                // This table is set to 100 percent width, unlike the table in AddMsbaTable.
                mbsaTable.Width = new Width(TableWidthUnit.Percent, 100f);
                AddTableHeadingRowRepeat(row);
                // Row 0 is the header, so data rows start at index 1 for later SetRowColor calls.
                OfficeApiUtil.SetRowColor(mbsaTable, 0, _colorHeaderRowColor);
                // Keying by MakeSortableIp makes the enumeration follow the order of those keys
                // rather than list order. A later entry yielding an existing key is not added, so
                // the first one is kept.
                SortedDictionary<string, Msba> sortedDictionary = new SortedDictionary<string, Msba>();
                for (int i = 0; i < msbaRange.Msbas.Count; i++)
                {
                    Msba msba = msbaRange.Msbas[i];
                    string key = NetworkAssessmentModel.MakeSortableIp(msba.Ip);
                    if (!sortedDictionary.ContainsKey(key))
                        sortedDictionary.Add(key, msba);
                }
                // Both the cap and the closing remainder use msbaRange.Msbas.Count, not the number
                // of keys in sortedDictionary.
                int num = GetMaxRows(onlySummary, msbaRange.Msbas.Count);
                int num2 = 0;
                int num3 = 0;
                IEnumerator<KeyValuePair<string, Msba>> enumerator = sortedDictionary.GetEnumerator();
                int num4 = 0;
                while (enumerator.MoveNext())
                {
                    Msba value = enumerator.Current.Value;
                    string assessment = value.Assessment;
                    List<string> list = new List<string>();
                    // Collects one text line per admin account that has at least one flag set. An
                    // empty value, or one that is '-' after trimming, counts as no flag.
                    foreach (MbsaAccount account in value.Admin.AccountList)
                    {
                        StringBuilder stringBuilder = new StringBuilder();
                        if (!string.IsNullOrEmpty(account.WeakPassword) && account.WeakPassword.Trim() != "-")
                        {
                            stringBuilder.Append(account.WeakPassword).Append(", ");
                        }
                        if (!string.IsNullOrEmpty(account.LockedOut) && account.LockedOut.Trim() != "-")
                        {
                            stringBuilder.Append(account.LockedOut).Append(", ");
                        }
                        if (!string.IsNullOrEmpty(account.Disabled) && account.Disabled.Trim() != "-")
                        {
                            stringBuilder.Append(account.Disabled).Append(", ");
                        }
                        // Removes the trailing ', ' left by the last flag. For example,
                        // WeakPassword 'Weak', LockedOut '-' and Disabled 'Disabled' give 'Weak,
                        // Disabled', stored as 'user - Weak, Disabled'.
                        if (stringBuilder.Length > 0)
                        {
                            stringBuilder.Length -= 2;
                            list.Add(account.User + " - " + stringBuilder?.ToString());
                        }
                    }
                    // cell4 gets the IP, cell the computer name and cell2 the assessment, matching
                    // the header order IP Address, Computer Name, Assessment.
                    Cell cell4 = new Cell();
                    Cell cell = new Cell();
                    Cell cell2 = new Cell();
                    Paragraph paragraph = new Paragraph();
                    Paragraph paragraph2 = new Paragraph();
                    Paragraph paragraph3 = new Paragraph();
                    // Same case-insensitive SEVERE/POTENTIAL styling as AddMsbaTable, but at font
                    // size 22.
                    if (value.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                    {
                        paragraph = OfficeApiUtil.CreateParagraph(value.Computer, HorizontalAlignmentType.Left, _defaultFontName, 22, bold: true, italic: false, new Color("Red"));
                        paragraph2 = OfficeApiUtil.CreateParagraph(value.Ip, HorizontalAlignmentType.Left, _defaultFontName, 22, bold: true, italic: false, new Color("Red"));
                        paragraph3 = OfficeApiUtil.CreateParagraph(value.Assessment, HorizontalAlignmentType.Left, _defaultFontName, 22, bold: true, italic: false, new Color("Red"));
                        num2++;
                    }
                    else if (value.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                    {
                        paragraph = OfficeApiUtil.CreateParagraph(value.Computer, HorizontalAlignmentType.Left, _defaultFontName, 22, bold: false, italic: false, new Color("Red"));
                        paragraph2 = OfficeApiUtil.CreateParagraph(value.Ip, HorizontalAlignmentType.Left, _defaultFontName, 22, bold: false, italic: false, new Color("Red"));
                        paragraph3 = OfficeApiUtil.CreateParagraph(value.Assessment, HorizontalAlignmentType.Left, _defaultFontName, 22, bold: false, italic: false, new Color("Red"));
                        num2++;
                    }
                    else
                    {
                        paragraph = OfficeApiUtil.CreateParagraph(value.Computer, HorizontalAlignmentType.Left, _defaultFontName, 22, bold: false, italic: false);
                        paragraph2 = OfficeApiUtil.CreateParagraph(value.Ip, HorizontalAlignmentType.Left, _defaultFontName, 22, bold: false, italic: false);
                        paragraph3 = OfficeApiUtil.CreateParagraph(value.Assessment, HorizontalAlignmentType.Left, _defaultFontName, 22, bold: false, italic: false);
                    }
                    // Each account line becomes its own paragraph in the assessment cell, below
                    // the assessment text.
                    cell4.Add(paragraph2);
                    cell.Add(paragraph);
                    cell2.Add(paragraph3);
                    foreach (string item in list)
                    {
                        Paragraph paragraph4 = new Paragraph();
                        // A line containing 'Disabled' stays in the default colour. The match is
                        // case-sensitive and applies anywhere in the line, user name included.
                        // Every other account line is red.
                        if (item.Contains("Disabled"))
                        {
                            paragraph4.Add(new Run(item));
                            cell2.Add(paragraph4);
                        }
                        else
                        {
                            paragraph4.Add(new Run(item)
                            {
                                Color = new RunContentColor(new Color("Red"))
                            });
                            cell2.Add(paragraph4);
                        }
                    }
                    // Cells are built for every host, but only hosts within the cap, in key order,
                    // are added as rows.
                    num3++;
                    if (num3 > num)
                    {
                        continue;
                    }
                    Row row2 = new Row();
                    row2.Add(cell4);
                    row2.Add(cell);
                    row2.Add(cell2);
                    mbsaTable.Add(row2);
                    // num4 is read before it increments. The second row added (num4 1→2) shades
                    // table row 1 and the fourth (3→4) shades row 3, so the 1st, 3rd and 5th data
                    // rows are shaded.
                    if (num4++ % 2 == 1)
                    {
                        OfficeApiUtil.SetRowColor(mbsaTable, num4 - 1, System.Drawing.Color.FromArgb(255, 255, 220));
                    }
                }
                assessmentDoc.Body.Add(mbsaTable);
                if (onlySummary)
                {
                    // Same remainder arithmetic as AddMsbaTable, written once per range.
                    int num5 = msbaRange.Msbas.Count - num;
                    OfficeApiUtil.AddParagraph(assessmentDoc, num5.ToString() + " " + IL8NHelper._getstring(category, "S199", "additional MBSA row") + HasS(num5) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Left, _defaultFontName, 20, bold: false, italic: true);
                }
            }
        }

        /// <summary>
        /// Builds one detailed table across all domains. Rows are numbered continuously from 1 and
        /// filled by AddDetailedComputerTableRow.
        /// </summary>
        public static void AddDetailedServerTable(WordDocument assessmentDoc, bool onlySummary, NetworkAssessmentModel networkAssessment)
        {
            // The table is created lazily on the first computer found, so flag stays true only if
            // no domain has any computers.
            Table table = null;
            bool flag = true;
            // The cap uses the computer total across all domains, because one table and one
            // counter cover them all.
            int maxRows = GetMaxRows(onlySummary, networkAssessment.GetComputersCount());
            int num = 1;
            foreach (Domain domain in networkAssessment.Domains)
            {
                List<Computer> computers = domain.Computers;
                // Sorts the list returned by domain.Computers with List.Sort, which relies on
                // Computer's default comparison.
                computers.Sort();
                for (int i = 0; i < computers.Count; i++)
                {
                    if (flag)
                    {
                        flag = false;
                        table = new Table(StandardBorderStyle.Single);
                        // Widths 11/14/10/6/59 sum to 100 and leave most of the room to the
                        // Analysis column.
                        int[] array = new int[5]
                        {
                    11,
                    14,
                    10,
                    6,
                    59
                        };
                        Row row = OfficeApiUtil.AddRowToTable(table, new string[5]
                        {
                        IL8NHelper._getstring(category,"S162", "Computer Name"),
                        IL8NHelper._getstring(category,"S165", "Operating System"),
                        "CPU",
                        "RAM",
                        IL8NHelper._getstring(category,"S205", "Analysis")
                        }, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, array);
                        table.CellLeftMargin = new Width(TableWidthUnit.Auto, 50f);
                        table.CellRightMargin = new Width(TableWidthUnit.Auto, 50f);
                        table.Width = new Width(TableWidthUnit.Percent, 100f);
                        AddTableHeadingRowRepeat(row);
                        table.Layout = TableLayout.AutoFit;
                        OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
                    }
                    // num is the 1-based number of the next row across domains. Once it passes
                    // maxRows, later computers in this and any following domain are skipped.
                    if (num > maxRows)
                    {
                        continue;
                    }
                    Computer computer = computers[i];
                    // The row builder receives num as its row number, and num advances only when a
                    // row is written.
                    AddDetailedComputerTableRow(computer, table, networkAssessment, num);
                    num++;
                }
            }
            assessmentDoc.Body.Add(table);
            if (onlySummary)
            {
                // Remainder is the computer total across all domains minus the cap.
                int num2 = networkAssessment.GetComputersCount() - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc, num2.ToString() + " " + IL8NHelper._getstring(category, "S206", "additional Detailed Server Record") + HasS(num2) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Left, _defaultFontName, 20, bold: false, italic: true);
            }
            // flag is still true only when no domain had any computer, and in that case this
            // notice is written.
            if (flag)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S207", "No detailed information discovered."), HorizontalAlignmentType.Left, _defaultFontName, 22, bold: false, italic: true);
            }
        }

        /// <summary>
        /// Writes a two-column table of the domain's controllers, in list order, with each
        /// controller's status.
        /// </summary>
        public static void AddDomainControllersTable(WordDocument assessmentDoc, bool onlySummary, Domain domain)
        {
            Table table = new Table(StandardBorderStyle.Single);
            int[] array = new int[2]
            {
                25,
                25
            };
            Row row = OfficeApiUtil.AddRowToTable(table, new string[2]
            {
                    IL8NHelper._getstring(category,"S159", "Domain Controller"),
                    IL8NHelper._getstring(category,"S209", "Status")
            }, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, array);
            table.CellLeftMargin = new Width(TableWidthUnit.Auto, 50f);
            table.CellRightMargin = new Width(TableWidthUnit.Auto, 50f);
            AddTableHeadingRowRepeat(row);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            int num = 1;
            for (int i = 0; i < domain.Controllers.Count; i++)
            {
                Computer computer = domain.Controllers[i];
                Paragraph paragraph = new Paragraph();
                Paragraph paragraph2 = new Paragraph();
                paragraph.Add(new Run(computer.Name));
                // Only the exact lowercase string 'offline' is red. Any other status, including
                // 'Offline', uses the default colour.
                if (computer.Status == "offline")
                {
                    paragraph2.Add(new Run(computer.Status)
                    {
                        Color = new RunContentColor(new Color("Red"))
                    });
                }
                else
                {
                    paragraph2.Add(new Run(computer.Status));
                }
                OfficeApiUtil.AddRowToTable(table, new Paragraph[2]
                {
                paragraph,
                paragraph2
                }, new HorizontalAlignmentType[2]
                {
                HorizontalAlignmentType.Left,
                HorizontalAlignmentType.Left
                }, _defaultFontName, 20, bold: false, italic: false, array);
                // num equals the table index of the row just added, since the header is row 0.
                // Even values therefore shade the 2nd, 4th and later data rows.
                if (num % 2 == 0)
                {
                    OfficeApiUtil.SetRowColor(table, num, System.Drawing.Color.FromArgb(255, 255, 220));
                }
                num++;
            }
            assessmentDoc.Body.Add(table);
        }
    }
}
