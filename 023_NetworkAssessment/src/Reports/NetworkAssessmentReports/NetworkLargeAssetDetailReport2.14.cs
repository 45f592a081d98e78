/*
 * Builds the network-interfaces section of a Word report for one scan record. It first counts the
 * record's rows in the admin-status table and writes nothing at all when there are none. Otherwise
 * it writes a heading, selects the interface indexes whose adminStatus is 1, and for each one runs
 * separate lookups for name, operational status, type, speed and description, all keyed by the
 * scan record id and that index. Status and type codes are turned into readable text by
 * AssessmentData helpers, and each interface becomes one row of a six-column table that is added
 * to the document body once every row is built.
 */
using System;
using System.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport2
    {
        /// <summary>
        /// As a public static field it is one value shared by all uses of the class, and any code
        /// can reassign it.
        /// </summary>
        public static Color hyperLinkColor = new Color("Blue");
        /// <summary>
        /// Adds the network interfaces section, listing every interface of the scan record whose AdminStatus is UP.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="data"></param>
        /// <param name="sr"></param>
        /// <param name="pcm"></param>
        public static void AdNetworkInterfacesSection(WordDocument doc, AssessmentData data, SqlScanRecord sr, PageChunkManager pcm)
        {
            int adminStatusesCount = 0;
            // The count covers every admin status, not only UP. A record with interface data but
            // no UP interface still gets the heading and the "none detected" message, while a
            // record with no rows gets no section.
            data.db.GetCountFromTable("mibIndexToAdminStatus", "scanRecordId = " + sr.id.ToString(), ref adminStatusesCount);

            if (adminStatusesCount < 1)
                return;

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S198", "Network Interfaces"), "Heading 4");
            try
            {
                DataTable indexNumDataTable = new DataTable();
                // In the interfaces MIB an ifAdminStatus of 1 means up, which matches the note
                // written above the table.
                data.db.GetDataTable(@"select indexNum from mibIndexToAdminStatus where scanRecordId = " + sr.id.ToString() + @" and adminStatus = 1", ref indexNumDataTable);
                if (indexNumDataTable.Rows.Count > 0)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S199", "Only interfaces with an AdminStatus of 'UP' will be shown in the table below."), HorizontalAlignmentType.Center, false, true, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    Table table;

                    //default to 6 column table
                    table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

                    // The six widths follow the same column order as the headers and data cells
                    // below, so all three arrays must be changed together.
                    int[] columnWidths = new int[] { 8, 20, 12, tableFontSize, 12, 30 };

                    Paragraph[] headers = new Paragraph[6];
                    headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S200", "Index"), HorizontalAlignmentType.Center, false, false, false);
                    headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S104", "Name"), HorizontalAlignmentType.Center, false, false, false);
                    headers[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S201", "OperStatus"), HorizontalAlignmentType.Center, false, false, false);
                    headers[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S172", "Type"), HorizontalAlignmentType.Center, false, false, false);
                    headers[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S202", "Speed"), HorizontalAlignmentType.Center, false, false, false);
                    headers[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S189", "Description"), HorizontalAlignmentType.Center, false, false, false);
                    // The header row is created before any data row, which keeps it first in the
                    // table.
                    ReportModernUtil.CreateHeaderRowReportModernization(headers, columnWidths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null);

                    //for each distinct networkinterface index
                    foreach (DataRow r in indexNumDataTable.Rows)
                    {
                        string indexNum = SqliteHelper.GetStringFromDataRow(r, "indexNum");
                        long indexValue;
                        // An index that does not parse as a long is skipped and produces no row.
                        // This check also means only numeric text is joined into the filter
                        // strings below.
                        if (!long.TryParse(indexNum, out indexValue))
                            continue;

                        //Name
                        string name = "";
                        // Each column value comes from its own single-value query, so one
                        // interface costs five queries.
                        data.db.GetStringFromDatabase("mibIndexToName", "name", "scanRecordId = " + sr.id.ToString() + " and indexNum = " + indexValue.ToString(), ref name);

                        //OperStatus
                        string operStatus = "";
                        data.db.GetStringFromDatabase("mibIndexToOperStatus", "operStatus", "scanRecordId = " + sr.id.ToString() + " and indexNum = " + indexValue.ToString(), ref operStatus);

                        //Type
                        string strType = "";
                        data.db.GetStringFromDatabase("mibIndexToType", "type", "scanRecordId = " + sr.id.ToString() + " and indexNum = " + indexValue.ToString(), ref strType);

                        //Speed
                        string speed = "";
                        data.db.GetStringFromDatabase("mibIndexToSpeed", "speed", "scanRecordId = " + sr.id.ToString() + " and indexNum = " + indexValue.ToString(), ref speed);

                        //Description
                        string description = "";
                        data.db.GetStringFromDatabase("mibIndexToDescr", "descr", "scanRecordId = " + sr.id.ToString() + " and indexNum = " + indexValue.ToString(), ref description);

                        // The stored operational status and type are raw codes. The two helpers
                        // map them to display text before they are written.
                        operStatus = AssessmentData.MibOperStatusLookup(operStatus);
                        strType = AssessmentData.GetMib2InterfaceType(strType);
                        // Backslashes and NUL characters become spaces. For example, a stored
                        // description "eth0" followed by two NULs is shown as "eth0" followed by
                        // two spaces.
                        description = description.Replace('\\', ' ');
                        description = description.Replace('\0', ' ');

                        Paragraph[] pInfo = new Paragraph[6];
                        // The Index cell shows the original text from the row, not the parsed
                        // number used in the queries.
                        pInfo[0] = OfficeWordAPIUtil.CreateParagraph(indexNum, HorizontalAlignmentType.Center, false, false, false);
                        pInfo[1] = OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Center, false, false, false);
                        pInfo[2] = OfficeWordAPIUtil.CreateParagraph(operStatus, HorizontalAlignmentType.Center, false, false, false);
                        pInfo[3] = OfficeWordAPIUtil.CreateParagraph(strType, HorizontalAlignmentType.Center, false, false, false);
                        pInfo[4] = OfficeWordAPIUtil.CreateParagraph(speed, HorizontalAlignmentType.Center, false, false, false);
                        pInfo[5] = OfficeWordAPIUtil.CreateParagraph(description, HorizontalAlignmentType.Center, false, false, false);

                        ReportModernUtil.CreateRowReportModernization(pInfo, columnWidths, table, "");
                    }

                    // Text size is set once after all rows exist, so it reaches every cell.
                    OfficeWordAPIUtil.TableTextSize(table);
                    // The table joins the body only at this point, so it appears after the
                    // heading, the note and the empty paragraph.
                    doc.Body.Add(table);
                }
                else
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S203", "No interfaces with an AdminStatus of 'UP' were detected."), HorizontalAlignmentType.Center, false, true, false);

            }
            catch
            {

            }
        }
    }
}
