/*
 * Builds a three-column Word table of policy, setting and computers from grouped policy settings,
 * appends it to the document body and returns it. Static fields hold shared style values (font
 * name, sizes and colors) that the table builder reads. The shorter AddPolicyTable overloads chain
 * into the five-argument form, defaulting to no explained policies and no highlighting. Each
 * dictionary key becomes a block of rows whose first cell is vertically merged across that key's
 * settings, and shading alternates per key block rather than per row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NetworkAssessment.style;
using Independentsoft.Office.Word;
using System.Drawing;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using Independentsoft.Office;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Ported
{
    public class ReportSecurityPolicy
    {

        #region Word

        /// <summary>
        /// Category key passed to IL8NHelper._getstring together with string IDs such as "S28"; the
        /// third argument is the English fallback text.
        /// </summary>
        private static string category = "SecurityPolicyAssessment";

        public static Dictionary<string, string> protocolCommonNames = new Dictionary<string, string>();
        public static Dictionary<string, string> urlCommonNames = new Dictionary<string, string>();
        public static Dictionary<string, string> urlCatagories = new Dictionary<string, string>();

        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        public static string alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";


        public static bool withHyperLinks = true;

        public static string[] printerExcludes = new string[]
        { "xps", "document image", "snagit", "fax" };

        public static string _defaultFontName = @"Calibri";
        /// <summary>
        /// Font size used for every body cell paragraph; the header row is built with 22 instead.
        /// </summary>
        public static int defaultTableRowFontSize = 20;


      public static IReportStyle _reportStyle = null;

        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");


        /// <summary>
        /// The same shade as alternateRowColor (FFFFDC is RGB 255, 255, 220); this Color form is
        /// the one passed to SetCellShade.
        /// </summary>
        public static System.Drawing.Color _colorAlternateRowColor = Color.FromArgb(255, 255, 220);
        public static System.Drawing.Color _colorHeaderRowColor = Color.FromArgb(217, 217, 217);


        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(Color.Black);

        /// <summary>
        /// Passes an empty explained list, so no group gets the asterisk or the black text
        /// override.
        /// </summary>
        public static Table AddPolicyTable(WordDocument doc, Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled)
        {
            return ReportSecurityPolicy.AddPolicyTable(doc, policies, totalComputersSampled, new List<string>());
        }

        public static Table AddPolicyTable(WordDocument doc, Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled, List<string> explainedPolicies)
        {
            // Passes highlightSetting as false, so setting text keeps its default color.
            return ReportSecurityPolicy.AddPolicyTable(doc, policies, totalComputersSampled, explainedPolicies, false);
        }
        public static Table AddPolicyTable(WordDocument doc,
            Dictionary<string, List<PolicySettingRow>> policies,
            int totalComputersSampled,
            List<string> explainedPolicies, bool highlightSetting)
        {
            // Column widths 30/40/30 are percentages that sum to 100; the header row uses them,
            // and the loop below sets each body cell to the same widths so that all columns line
            // up.
            Table table = new Table(StandardBorderStyle.Thick2Emphasis);
            table.Layout = TableLayout.Fixed;

            // cell Setting Category, Setting, and computers list
            int[] cs = new int[] { 30, 40, 30 };

            // header
            Row tableHeaderRow = OfficeApiUtil.AddRowToTable(table,
                new string[] {
                    IL8NHelper._getstring(category, "S28", "Policy"), IL8NHelper._getstring(category, "S29", "Setting"), IL8NHelper._getstring(category, "S30", "Computers")
               },
               HorizontalAlignmentType.Center,
               ReportSecurityPolicy._defaultFontName, 22,
               false, false, cs);

            // Margins are in dxa (twentieths of a point), so 50 gives 2.5 points of padding on
            // each side.
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);


            table.Width = new Width(TableWidthUnit.Percentage, 100);

            AddTableHeadingRowRepeat(tableHeaderRow);

            // make sure header row is gray
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

            int deafultFontSize = defaultTableRowFontSize;

            // Counts the header as 1 and is bumped once per key before that key's rows. The first
            // group sees 2 (unshaded), the second 3 (shaded), and so on. A key with an empty list
            // adds no rows but still flips the shading for later groups.
            int rows = 1;
            //inserting rows
            IDictionaryEnumerator enu = policies.GetEnumerator();
            while (enu.MoveNext())
            {
                string key = (string)enu.Key;
                List<PolicySettingRow> lrows = (List<PolicySettingRow>)enu.Value;
                rows += 1;

                for (int i = 0; i < lrows.Count; i++)
                {
                    PolicySettingRow s = lrows.ElementAt(i);
                    Row tableRow = new Row();
                    Cell[] tableCell = new Cell[3];
                    string computersString;

                    for (int j = 0; j < tableCell.Length; j++)
                    {
                        tableCell[j] = new Cell();
                    }

                    // The first row of a group carries the key and starts a vertical merge. Later
                    // rows hold a space and Continue the merge, so Word shows one tall policy cell
                    // for the group.
                    if (i == 0)
                    {
                        tableCell[0].Add(OfficeApiUtil.CreateParagraph(key, HorizontalAlignmentType.Center, ReportSecurityPolicy._defaultFontName,
                            deafultFontSize,
                            false, false));
                        tableCell[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Beginning);

                    }
                    else
                    {
                        tableCell[0].Add(OfficeApiUtil.CreateParagraph(" ", HorizontalAlignmentType.Center, ReportSecurityPolicy._defaultFontName,
                            deafultFontSize,
                            false, false));
                        tableCell[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }

                    // add setting column
                    tableCell[1].Add(OfficeApiUtil.CreateParagraph(s.setting, HorizontalAlignmentType.Center, ReportSecurityPolicy._defaultFontName,
                        deafultFontSize,
                        false, false));
                    // Setting and computers cells each start their own merge, so they are never
                    // joined with the cells above them.
                    tableCell[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Beginning);


                    // add computers column
                    computersString = IL8NHelper._getstring(category, "S31", "All Sampled");

                    // Shows "All Sampled" only when the list size equals totalComputersSampled.
                    // For example, a total of 5 with [PC1, PC2] prints "PC1, PC2".
                    if (!(totalComputersSampled == s.computerList.Count))
                        computersString = String.Join(", ", s.computerList.ToArray());
                    tableCell[2].Add(OfficeApiUtil.CreateParagraph(computersString, HorizontalAlignmentType.Center, ReportSecurityPolicy._defaultFontName,
                        deafultFontSize,
                        false, false));
                    tableCell[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Beginning);


                    for (int j = 0; j < tableCell.Length; j++)
                    {
                        // specify width
                        tableCell[j].Width = new Width(TableWidthUnit.Percentage, cs[j]);
                        tableRow.Add(tableCell[j]);

                        // add alternate row shading
                        if (rows % 2 == 1)
                        {
                            OfficeApiUtil.SetCellShade(tableCell[j], _colorAlternateRowColor);
                        }


                    }

                    if (highlightSetting)
                    {
                        // Index 1 is the setting cell, so only the setting text turns red.
                        OfficeApiUtil.SetCellTextColor(tableRow, 1, Color.Red);
                    }

                    // Matches on the group key rather than the setting, so every row in that group
                    // is affected. The black color is applied after the red highlight and
                    // therefore overrides it.
                    if (explainedPolicies.Contains(key))
                    {
                        OfficeApiUtil.SetRowTextColor(tableRow, Color.Black);
                        // add asterisk to the end of the setting
                        Run run = OfficeApiUtil.CreateRun("*", ReportSecurityPolicy._defaultFontName,
                            22,
                            false, false);
                        run.VerticalAlignment = VerticalAlignment.Superscript;
                        // If the setting cell's first content is not a Paragraph, the `as` cast
                        // yields null and Add throws. The catch swallows this, and the row is
                        // still added without the asterisk.
                        try
                        {
                            (tableCell[1].Content[0] as Paragraph).Add(run);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    table.Add(tableRow);

                }


            }
            // The table is added to the body only after all rows exist. It is also returned so
            // callers can adjust it afterward.
            doc.Body.Add(table);

            return table;
        }



        public static void AddTableHeadingRowRepeat(Row row)
        {
            row.Header = ExtendedBoolean.False;
        }


        #endregion

    }
}
