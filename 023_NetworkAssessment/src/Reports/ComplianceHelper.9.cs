/*
 * Builds Word tables for a compliance report from assessment data. The first method writes one
 * table for a domain: a heading, two header rows, then one or more rows per computer showing
 * antivirus and antispyware products with enabled and current marks, and it greys rows for
 * computers with a stale logon. The second method collects computer ids marked inactive in a
 * worksheet and filters each domain's computers with Computer.Include. It then calls
 * AddSecurityAndBackupTableNameBackupOnly once per non-empty domain, and once more for computers
 * without a domain. data.BuildDetectByServiceList is called before those tables are built and
 * data.detectByServiceList is cleared afterwards, so the detect-by-service state only lives for
 * one section build.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

using NetworkAssessment.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;

#endregion

namespace NetworkAssessment.Reports
{
    public partial class ComplianceHelper
    {
           
        /// <summary>
        /// Appends one domain's antivirus/antispyware table to the document body and returns it.
        /// list maps computer name to database id; being a SortedDictionary, it yields computers in
        /// name order. firstTable controls whether a spacer paragraph precedes the heading, and
        /// module selects which localized labels are used. savedServices is passed through to
        /// GetEndpointSoftware.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table AddAvAndAsTableReportModernization(WordDocument assessmentDoc, AssessmentData data, string domainName, SortedDictionary<string, int> list, Boolean firstTable, Survey.Model.Survey.InFormModule module, string[] savedServices)
        {
            // Defaults use the Section5_1 keys. Any module other than GDPR ends up with these
            // labels, because the PCI branch below reloads exactly the same keys.
            string sectionName = "Section5_1";
            string domainCompName = IL8N.IL8NHelper._getstring(sectionName, "S19", "Domain");
            string computerCompName = IL8N.IL8NHelper._getstring(sectionName, "S13", "Computer Name");
            string avCompName = IL8N.IL8NHelper._getstring(sectionName, "S14", "Antivirus");
            string asCompName = IL8N.IL8NHelper._getstring(sectionName, "S15", "Antispyware");
            string nameCompName = IL8N.IL8NHelper._getstring(sectionName, "S16", "Name");
            string onCompName = IL8N.IL8NHelper._getstring(sectionName, "S17", "On");
            string currentCompName = IL8N.IL8NHelper._getstring(sectionName, "S18", "Current");
            string noneCompName = IL8N.IL8NHelper._getstring(sectionName, "S22", "None");

            // The PCI branch repeats the default lookups, so PCI output is identical to the
            // fallback case.
            if (module == Survey.Model.Survey.InFormModule.PCI)
            {
                //PCI - Security
                sectionName = "Section5_1";
                domainCompName = IL8N.IL8NHelper._getstring(sectionName, "S19", "Domain");
                computerCompName = IL8N.IL8NHelper._getstring(sectionName, "S13", "Computer Name");
                avCompName = IL8N.IL8NHelper._getstring(sectionName, "S14", "Antivirus");
                asCompName = IL8N.IL8NHelper._getstring(sectionName, "S15", "Antispyware");
                nameCompName = IL8N.IL8NHelper._getstring(sectionName, "S16", "Name");
                onCompName = IL8N.IL8NHelper._getstring(sectionName, "S17", "On");
                currentCompName = IL8N.IL8NHelper._getstring(sectionName, "S18", "Current");
                noneCompName = IL8N.IL8NHelper._getstring(sectionName, "S22", "None");

            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                //GDPR - Security
                sectionName = "GDPR Evidence Of Compliance";
                // GDPR takes its labels from a different section with its own keys; the English
                // fallback texts are the same as the defaults.
                domainCompName = IL8N.IL8NHelper._getstring(sectionName, "S291", "Domain");
                computerCompName = IL8N.IL8NHelper._getstring(sectionName, "S151", "Computer Name");
                avCompName = IL8N.IL8NHelper._getstring(sectionName, "S152", "Antivirus");
                asCompName = IL8N.IL8NHelper._getstring(sectionName, "S153", "Antispyware");
                nameCompName = IL8N.IL8NHelper._getstring(sectionName, "S154", "Name");
                onCompName = IL8N.IL8NHelper._getstring(sectionName, "S155", "On");
                currentCompName = IL8N.IL8NHelper._getstring(sectionName, "S156", "Current");
                noneCompName = IL8N.IL8NHelper._getstring(sectionName, "S157", "None");

            }

            // Every table after the first gets an empty paragraph before its heading, which keeps
            // consecutive domain tables from running into each other.
            if (!firstTable) OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // The domain name passed in becomes a Heading 4 above the table; the empty paragraph
            // that follows separates it from the table.
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // All rows below are added to this base table. Its styling is applied only at the end,
            // after every row exists.
            Independentsoft.Office.Word.Tables.Table theTable = Util.ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            
            BottomBorder bottomBorder = new BottomBorder();
            bottomBorder.Style = StandardBorderStyle.None;
            bottomBorder.Color = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.WhiteTextColor;
            LeftBorder leftBorder = new LeftBorder();
            leftBorder.Style = StandardBorderStyle.None;
            leftBorder.Color = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.WhiteTextColor;
            RightBorder rightBorder = new RightBorder();
            rightBorder.Style = StandardBorderStyle.None;
            rightBorder.Color = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.WhiteTextColor;
            TopBorder topBorder = new TopBorder();
            topBorder.Style = StandardBorderStyle.None;
            topBorder.Color = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.WhiteTextColor;
            //Create table header
            Independentsoft.Office.Word.Tables.Row nameRowHeader = new Independentsoft.Office.Word.Tables.Row();

            // The top header row has three cells: the computer column, then the antivirus and
            // antispyware headings, each spanning three grid columns. This gives 1 + 3 + 3 = 7
            // columns, matching the seven cells of the sub-header row and of every data row.
            Independentsoft.Office.Word.Tables.Cell cell1h = new Independentsoft.Office.Word.Tables.Cell();
            cell1h.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);

            Independentsoft.Office.Word.Tables.Cell cell2h = new Independentsoft.Office.Word.Tables.Cell();
            cell2h.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
            cell2h.GridSpan = 3;

            Independentsoft.Office.Word.Tables.Cell cell3h = new Independentsoft.Office.Word.Tables.Cell();
            cell3h.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
            cell3h.GridSpan = 3;

            // The computer-name heading is centred both horizontally and vertically. The two
            // product headings are left-aligned and bold.
            cell1h.Add(OfficeWordAPIUtil.CreateParagraph(computerCompName, Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false));
            cell1h.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignmentType.Center;

            cell2h.Add(OfficeWordAPIUtil.CreateParagraph(avCompName, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false,false));
            cell3h.Add(OfficeWordAPIUtil.CreateParagraph(asCompName, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false));

            nameRowHeader.Add(cell1h);
            nameRowHeader.Add(cell2h);
            nameRowHeader.Add(cell3h);


            //Row for table whitespace to sub-column headings
            Independentsoft.Office.Word.Tables.Row nameRowWhtSp = new Independentsoft.Office.Word.Tables.Row();

            // The second header row holds seven cells: a blank cell under the computer column,
            // then Name/On/Current under antivirus and Name/On/Current again under antispyware.
            // Each cell is given a fixed width in twips and top alignment.
            Independentsoft.Office.Word.Tables.Cell cell1w = new Independentsoft.Office.Word.Tables.Cell();
            cell1w.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
            cell1w.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twips, 20);
            cell1w.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignmentType.Top;

            Independentsoft.Office.Word.Tables.Cell cell2w = new Independentsoft.Office.Word.Tables.Cell();
            cell2w.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
            cell2w.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twips, 22);
            cell2w.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignmentType.Top;

            Independentsoft.Office.Word.Tables.Cell cell3w = new Independentsoft.Office.Word.Tables.Cell();
            cell3w.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
            cell3w.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twips, 6);
            cell3w.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignmentType.Top;

            Independentsoft.Office.Word.Tables.Cell cell4w = new Independentsoft.Office.Word.Tables.Cell();
            cell4w.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
            cell4w.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twips, 12);
            cell4w.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignmentType.Top;

            Independentsoft.Office.Word.Tables.Cell cell5w = new Independentsoft.Office.Word.Tables.Cell();
            cell5w.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
            cell5w.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twips, 22);
            cell5w.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignmentType.Top;

            Independentsoft.Office.Word.Tables.Cell cell6w = new Independentsoft.Office.Word.Tables.Cell();
            cell6w.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
            cell6w.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twips, 6);
            cell6w.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignmentType.Top;

            Independentsoft.Office.Word.Tables.Cell cell7w = new Independentsoft.Office.Word.Tables.Cell();
            cell7w.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
            cell7w.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twips, 12);
            cell7w.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignmentType.Top;



            // The blank first cell keeps the computer column aligned, so the six sub-headings fall
            // under the correct product heading.
            cell1w.Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
            cell2w.Add(OfficeWordAPIUtil.CreateParagraph(nameCompName, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
            cell3w.Add(OfficeWordAPIUtil.CreateParagraph(onCompName,Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
            cell4w.Add(OfficeWordAPIUtil.CreateParagraph(currentCompName, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
            cell5w.Add(OfficeWordAPIUtil.CreateParagraph(nameCompName, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
            cell6w.Add(OfficeWordAPIUtil.CreateParagraph(onCompName, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
            cell7w.Add(OfficeWordAPIUtil.CreateParagraph(currentCompName, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));

            nameRowWhtSp.Add(cell1w);
            nameRowWhtSp.Add(cell2w);
            nameRowWhtSp.Add(cell3w);
            nameRowWhtSp.Add(cell4w);
            nameRowWhtSp.Add(cell5w);
            nameRowWhtSp.Add(cell6w);
            nameRowWhtSp.Add(cell7w);

            //Add main header row
            Util.ReportModernUtil.AddHeaderRowToTableReportModernization(theTable, nameRowHeader, 0, OfficeWordAPIUtil.ReportModernizationTableType, true,false);
            //Add whitespace sub-columns header row
            Util.ReportModernUtil.AddHeaderRowToTableReportModernization(theTable, nameRowWhtSp, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false);                        

            // Each computer produces at least one data row. Rows are written in the dictionary's
            // key order, so computers appear sorted by name.
            foreach (KeyValuePair<string, int> kvp in list)
            {
                string name = kvp.Key;
                int computerId = kvp.Value;

                List<SecurityCenter> AVsSC = new List<SecurityCenter>(), ASsSC = new List<SecurityCenter>(), AVsIS = new List<SecurityCenter>(), ASsIS = new List<SecurityCenter>();
                // Fills four lists by ref for this computer. In the loop below, cells are filled
                // only from AVsSC and ASsSC; the other two lists only affect how many rows are
                // produced.
                data.GetEndpointSoftware(computerId, ref AVsSC, ref ASsSC, ref AVsIS, ref ASsIS, savedServices);
                // The row count is the largest of the four list sizes, with a floor of 1 so a
                // computer with no products still gets a row. Example: sizes 2, 0, 3, 1 give max =
                // 3, so three rows; row 3 has no AVsSC entry and shows blanks in the antivirus
                // columns.
                int max = Math.Max(ASsSC.Count, AVsSC.Count);
                max = Math.Max(max, AVsIS.Count);
                max = Math.Max(max, ASsIS.Count);
                max = Math.Max(max, 1);

                // By default the label shown when a computer has no product is empty. It only
                // becomes the localized "None" label when the database reports wmiWorks as true.
                string wmiText = "";
                string color = "red";

                string wmiworks = "";
                // The wmiWorks column for this computer is read as a string and compared to "true"
                // case-insensitively. Any other value, or none, keeps the label empty and adds no
                // marks.
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + computerId.ToString(), ref wmiworks);
                bool midbold = false;

                if (wmiworks.ToLower() == "true")
                {
                    wmiText = noneCompName;
                    color = "";
                    midbold = false;
                }

                for (int i = 0; i < max; i++)
                {
                    // Each row is created with seven empty cells and added to the table before it
                    // is filled. Content is added afterwards through the cells array, which holds
                    // references to the same cell objects.
                    Independentsoft.Office.Word.Tables.Row tr = new Independentsoft.Office.Word.Tables.Row();
                    Independentsoft.Office.Word.Tables.Cell[] cells = new Independentsoft.Office.Word.Tables.Cell[7];
                    for (int j = 0; j < cells.Length; j++) cells[j] = new Independentsoft.Office.Word.Tables.Cell();
                    for (int j = 0; j < cells.Length; j++) tr.Add(cells[j]);
                    Util.ReportModernUtil.AddRowToTableReportModernization(theTable, tr, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                    SecurityCenter AVSC = null, ASSC = null;                    
                    // When i is past the end of a list, the entry stays null. That null sends the
                    // row down the blank or "None" branch for that product.
                    try { if (i < AVsSC.Count) AVSC = AVsSC[i]; }
                    catch
                    { }
                    try { if (i < ASsSC.Count) ASSC = ASsSC[i]; }
                    catch
                    { }

                    
                    // Only the first row of a computer shows its name and restarts the vertical
                    // merge in column 0. Later rows get an empty paragraph and MergeCellType.None.
                    if (i == 0)
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(name, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                        cells[0].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                        
                    }
                    else
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                        cells[0].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                    }

                    // Columns 1 to 3 are the antivirus Name/On/Current cells for this row.
                    if (AVSC == null)
                    {
                        if (i == 0)
                        {
                            // On the first row, the label is shown in red only when it equals the
                            // "None" text. In that case two false marks follow, so a machine that
                            // answered WMI but reported no antivirus is flagged. With an empty
                            // label, the On and Current cells stay empty.
                            cells[1].Add(OfficeWordAPIUtil.CreateParagraph(wmiText, Independentsoft.Office.Word.HorizontalAlignmentType.Center, midbold, false, false, wmiText == noneCompName ? "red" : ""));
                            if (wmiText == noneCompName)
                            {
                                cells[2].Add(OfficeWordAPIUtil.GetMark("false"));
                                cells[3].Add(OfficeWordAPIUtil.GetMark("false"));
                            }
                        }
                        else
                        {
                            // Later rows with no antivirus entry get three blank cells set to
                            // MergeCellType.None.
                            cells[1].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                            cells[2].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                            cells[3].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                            cells[1].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                            cells[2].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                            cells[3].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                        }
                    }
                    else
                    {
                        bool isAVis = false;

                        Independentsoft.Office.Word.Paragraph pp = new Paragraph();
                        Independentsoft.Office.Word.Run logo = OfficeWordAPIUtil.SecurityCenter_Logo();
                        // A product whose from value is "sc" gets the SecurityCenter logo. Any
                        // other value gets the installed-services logo and is flagged so that its
                        // Current column is filled differently.
                        if (AVSC.from != "sc")
                        {
                            logo = OfficeWordAPIUtil.InstalledServices_Logo();
                            isAVis = true;
                        }
                        pp.Add(logo);

                        // The product name follows the logo in the same paragraph, preceded by a
                        // space and coloured with the "tabletext" colour.
                        Independentsoft.Office.Word.Run ptext = OfficeWordAPIUtil.CreateRun(" " + AVSC.Name, false, false, false);
                        OfficeWordAPIUtil.CreateRunColor(ptext, "tabletext");
                        pp.Add(ptext);

                        cells[1].Add(pp);
                        // The On column shows the mark for IsEnabled. For non-"sc" products,
                        // Current is always a false mark and UpToDate is not read.
                        cells[2].Add(OfficeWordAPIUtil.GetMark(AVSC.IsEnabled));

                        if(isAVis)
                            cells[3].Add(OfficeWordAPIUtil.GetMark("false"));
                        else
                            cells[3].Add(OfficeWordAPIUtil.GetMark(AVSC.UpToDate));
                    }

                    // Columns 4 to 6 repeat the same logic for antispyware, with the same "None"
                    // handling, logo choice and Current rule.
                    if (ASSC == null)
                    {
                        if (i == 0)
                        {
                            cells[4].Add(OfficeWordAPIUtil.CreateParagraph(wmiText, Independentsoft.Office.Word.HorizontalAlignmentType.Center, midbold, false, false, wmiText == noneCompName ? "red" : ""));
                            if (wmiText == noneCompName)
                            {
                                cells[5].Add(OfficeWordAPIUtil.GetMark("false"));
                                cells[6].Add(OfficeWordAPIUtil.GetMark("false"));
                            }
                        }
                        else
                        {
                            cells[4].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                            cells[5].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                            cells[6].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                            cells[4].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                            cells[5].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                            cells[6].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                        }
                    }
                    else
                    {
                        bool isASis = false;
                        Independentsoft.Office.Word.Paragraph pp = new Paragraph();
                        Independentsoft.Office.Word.Run logo = OfficeWordAPIUtil.SecurityCenter_Logo();
                        // The "sc" check works the same way as for antivirus: any other from value
                        // switches the logo and forces a false Current mark.
                        if (ASSC.from != "sc")
                        {
                            logo = OfficeWordAPIUtil.InstalledServices_Logo();
                            isASis = true;
                        }
                        pp.Add(logo);

                        Independentsoft.Office.Word.Run ptext = OfficeWordAPIUtil.CreateRun(" " + ASSC.Name, false, false, false);
                        OfficeWordAPIUtil.CreateRunColor(ptext, "tabletext");
                        pp.Add(ptext);

                        cells[4].Add(pp);
                        cells[5].Add(OfficeWordAPIUtil.GetMark(ASSC.IsEnabled));

                        if(isASis)
                            cells[6].Add(OfficeWordAPIUtil.GetMark("false"));
                        else
                            cells[6].Add(OfficeWordAPIUtil.GetMark(ASSC.UpToDate));
                    }

                    //Now check to see if computer has a stale lastLogon date, and if so, make the font gray.

                    System.Data.DataTable dtComputers = new DataTable();
                    // Queries the logon fields for this computer by concatenating the integer id
                    // into the SQL. The query sits inside the row loop, so it runs once per row of
                    // the same computer, and each row is greyed separately.
                    data.db.GetDataTable("select lastLogon, lastLogonTimestamp from computers where id = " + computerId.ToString(), ref dtComputers);
                    // If the computer row is missing, nothing is greyed and the row keeps its
                    // normal colours.
                    if (dtComputers.Rows.Count > 0)
                    {
                        System.Data.DataRow dr = dtComputers.Rows[0];
                        string lastLogon = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(dr, 0);
                        string lastLogonTimestamp = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(dr, 1);
                        string lastString = "";
                        // GetBestDateTime chooses one date from the two logon columns; the text it
                        // writes to lastString is not used here.
                        DateTime dtLastTime = AssessmentData.GetBestDateTime(lastLogon, lastLogonTimestamp, ref lastString);
                        try
                        {
                            DateTime runDate = data.runDate;
                            // A row is greyed when the run date is more than 30 days after the
                            // last logon. Example: a logon on day 0 and a run on day 35 gives 35 >
                            // 30, so the row is greyed; a run on day 30 is not. An exception here,
                            // such as AddDays overflowing near DateTime.MaxValue, is swallowed and
                            // the row keeps its colours.
                            if (runDate > dtLastTime.AddDays(30))
                            {
                                //Color the row gray
                                OfficeWordAPIUtil.ColorRowText(tr, "disabled");
                            }
                        }
                        catch { }
                    }


                }

            }

            // Text size and table style are applied after all rows are added, so they cover the
            // header and data rows alike. The table is then appended to the body, which is why
            // callers must not add it again.
            OfficeWordAPIUtil.TableTextSize(theTable,16);
            OfficeWordAPIUtil.ApplyTableStyle(theTable, 2, false, 2);
            assessmentDoc.Body.Add(theTable);
            return theTable;
        }

        

        /// <summary>
        /// Builds the backup-only section and returns every table that
        /// AddSecurityAndBackupTableNameBackupOnly produced. Domain tables come first, then one
        /// table for computers without a domain. isHipaa, module and savedServices are passed
        /// through unchanged to that call.
        /// </summary>
        public static List<Table> AddSecurityAndBackupSectionNameBackupOnly(WordDocument assessmentDoc, AssessmentData data, Survey.Model.Survey inactiveComputerIdentificationWorksheet, Boolean isHipaa, Survey.Model.Survey.InFormModule module, string[] savedServices)
        {
            // For NA, and for any module other than GDPR, the no-domain heading uses the Full
            // Detail Report key; GDPR uses its own section and key.
            string sectionName = "Full Detail Report";
            string noDomainCompName = IL8N.IL8NHelper._getstring(sectionName, "S342", "No Domain");
            if (module == Survey.Model.Survey.InFormModule.NA)
            {
                //NA
                sectionName = "Full Detail Report";
                noDomainCompName = IL8N.IL8NHelper._getstring(sectionName, "S342", "No Domain");                

            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                //GDPR
                sectionName = "GDPR Evidence Of Compliance";
                noDomainCompName = IL8N.IL8NHelper._getstring(sectionName, "S271", "No Domain");

            }

            List<Independentsoft.Office.Word.Tables.Table> tables = new List<Independentsoft.Office.Word.Tables.Table>();
            // idleComputers collects ids from worksheet topics with id ICI_1000 whose Response is
            // exactly "Verified Inactive". The id is parsed from the topic's first tag. A tag that
            // does not convert is skipped silently, and duplicate ids are added only once. A null
            // worksheet leaves the list empty.
            List<int> idleComputers = new List<int>();
            if (inactiveComputerIdentificationWorksheet != null)
            {
                List<NetworkAssessment.Survey.Model.Topic> dontCheckTopics = NetworkAssessment.Survey.Util.SurveyHelper.GetTopicWithId(inactiveComputerIdentificationWorksheet, "ICI_1000");
                foreach (NetworkAssessment.Survey.Model.Topic top in dontCheckTopics)
                {
                    if (!string.IsNullOrEmpty(top.Response) && top.Response == "Verified Inactive")
                    {
                        if (top.Tags.Count > 0)
                        {
                            try
                            {
                                int tmpId = Convert.ToInt32(top.Tags[0]);
                                if (!idleComputers.Contains(tmpId))
                                {
                                    idleComputers.Add(tmpId);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }

            // This must run before any table is built; the matching Clear at the end of the method
            // empties detectByServiceList again. An exception thrown in the domain loop, which is
            // outside the try, would skip that Clear.
            data.BuildDetectByServiceList(savedServices);
            bool firstTable = true;
            foreach (SqlDomain domain in data.domains)
            {
                // Names to drop are collected first and removed after the loop, because removing
                // keys from a SortedDictionary while enumerating its Keys throws
                // InvalidOperationException.
                SortedDictionary<string, int> computers = data.GetSortedComputersForDomainSectionBeforeNoDomainSection(domain.id);
                List<string> removeComputers = new List<string>();

                foreach (string name in computers.Keys)
                {
                    int computerId = computers[name];

                    
                        Computer computer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                        // Computer.Include, evaluated against the run date, decides whether each
                        // computer stays in the table.
                        if (!computer.Include(data.runDate))
                        {
                            removeComputers.Add(name);                            
                        }
                                        
                }
                foreach (string name in removeComputers)
                {
                    computers.Remove(name);
                }
                // A domain left with no computers gets no heading and no table, and firstTable is
                // not cleared for it. The spacer paragraph therefore only appears before the
                // second table actually written.
                if (computers.Count > 0)
                {
                    Table table = AddSecurityAndBackupTableNameBackupOnly(assessmentDoc, data, domain.name, computers, firstTable, idleComputers, isHipaa, module, savedServices);
                    if (table != null)
                    {
                        tables.Add(table);
                    }
                    // firstTable is cleared after every call, even one that returns null, so any
                    // later table is preceded by a spacer paragraph.
                    firstTable = false;
                }
                
            }
            // The no-domain pass is wrapped in try. A failure there is logged, and the domain
            // tables already collected are still returned.
            try
            {            
                SortedDictionary<string,int> computers = data.GetSortedNoDomainComputers();
                List<string> removeComputers = new List<string>();
                foreach (string name in computers.Keys)
                {
                    int computerId = computers[name];
                    
                        Computer computer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                        if (!computer.Include(data.runDate))
                        {
                            removeComputers.Add(name);                            
                        }
                    
                }
                foreach (string name in removeComputers)
                {
                    computers.Remove(name);
                }
                if (computers.Count > 0)
                {
                    // Computers without a domain use the localized "No Domain" text as their
                    // heading. They receive the current firstTable value, so if no domain table
                    // was written this becomes the first table.
                    Table table = AddSecurityAndBackupTableNameBackupOnly(assessmentDoc, data, noDomainCompName, computers, firstTable, idleComputers, isHipaa, module, savedServices);
                    if (table != null)
                    {
                        tables.Add(table);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error adding section: " + ex.ToString());
            }
            // Clearing here keeps service-detection state from one section build from carrying
            // into the next one.
            data.detectByServiceList.Clear();
            return tables;
        }

    }
}
