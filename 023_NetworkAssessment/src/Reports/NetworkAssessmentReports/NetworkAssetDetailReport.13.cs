/*
 * Writes the network interfaces section of a Word asset report for one scan record, using SNMP
 * interface tables in the assessment database, and holds static formatting settings shared by the
 * partial report class. The heading is added only when the scan record has at least one row in
 * mibIndexToAdminStatus. The indexes whose adminStatus is 1 then drive the table: each index
 * fetches its name, operational status, type, speed and description from its own table and becomes
 * one row. If no index has adminStatus 1, a single notice paragraph replaces the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Drawing;

using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;

using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.LayoutEngine;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
   public partial class NetworkAssetDetailReport
   {


      /// <summary>
      /// Hex form of the alternate row color; _altRowColor below holds the same color as RGB
      /// (FF=255, FF=255, DC=220).
      /// </summary>
      public static string alternateRowColor = "FFFFDC";
      public static string domianHeadingSize = "28";
      public static string domianHeadingColor = "555555";

      public static bool withHyperLinks = true;


      /// <summary>
      /// Lowercase text fragments kept in static state, so every report in the process sees the
      /// same list.
      /// </summary>
      public static string[] printerExcludes = new String[]
      {
         "xps",
         "document image",
         "snagit",
         "fax"
      };

      public static int tableFontSize = 18;

      public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
      public static Color _black = new Color(System.Drawing.Color.Black);
      public static Color hyperLinkColor = new Color("Blue");
      public static int _spacesBetweenSections = 5;

      /// <summary>
      /// Starts as null and is shared by every caller of this partial class.
      /// </summary>
      static style.IReportStyle _reportStyle = null;
      public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
      public static System.Drawing.Color _altRowColor = System.Drawing.Color.FromArgb(255, 255, 220);

      /// <summary>
      /// Static and created once, so entries added during one report stay for later reports in the
      /// same process.
      /// </summary>
      public static Dictionary<string, string> theIssuesWithExceptions = new Dictionary<string, string>();


        /// <summary>
        /// Needs an open document and a loaded database; appends its paragraphs and table at the
        /// end of doc.Body, after anything added before the call.
        /// </summary>
        public static void AdNetworkInterfacesSection(WordDocument doc, AssessmentData data, SqlScanRecord sr)
        {

            int rowSN = 0;
            // Counts interfaces of any admin status, so a device whose interfaces are all down
            // still gets the heading and the notice paragraph rather than nothing.
            data.db.GetCountFromTable("mibIndexToAdminStatus", "scanRecordId = " + sr.id, ref rowSN);
            if (rowSN < 1)
                return;

            // Added outside the try block, so the heading stays even if everything after it fails.
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S198", "Network Interfaces"), "Heading 4");

            // Any exception here ends the section silently, leaving whatever paragraphs were
            // already added.
            try
            {
                //start
                {
                    DataTable dt = new DataTable();
                    data.db.GetDataTable("select indexNum from mibIndexToAdminStatus where scanRecordId = " + sr.id + " and adminStatus = 1", ref dt);
                    if (dt.Rows.Count > 0)
                    {
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S199", "Only interfaces with an AdminStatus of 'UP' will be shown in the table below."), HorizontalAlignmentType.Center, false, true, false);
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        Table table = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.BasicTable();

                        // Widths add up to 100 (8+20+12+18+12+30) and must stay in the same order
                        // as the six header and six cell paragraphs.
                        int[] columnWidths = { 8, 20, 12, 18, 12, 30 };

                        Paragraph[] headers = {
                         global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S200", "Index"), HorizontalAlignmentType.Center, false, false, false),
                         global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S104", "Name"), HorizontalAlignmentType.Center, false, false, false),
                         global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S201", "OperStatus"), HorizontalAlignmentType.Center, false, false, false),
                         global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S172", "Type"), HorizontalAlignmentType.Center, false, false, false),
                         global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S202", "Speed"), HorizontalAlignmentType.Center, false, false, false),
                         global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S189", "Description"), HorizontalAlignmentType.Center, false, false, false)
                      };

                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateHeaderRow(headers, columnWidths, "", table);

                        foreach (DataRow dr in dt.Rows)
                        {
                            // Spliced directly into each of the five lookup conditions below,
                            // together with the scan record id.
                            string indexNum = SQLite.Data.SqliteHelper.GetStringFromDataRow(dr, "indexNum");

                            string name = "";
                            // Each interface costs five separate queries, one for each attribute
                            // table, all keyed on scanRecordId and indexNum.
                            data.db.GetStringFromDatabase("mibIndexToName", "name", "scanRecordId = " + sr.id + " and indexNum = " + indexNum, ref name);
                            string operStatus = "";
                            data.db.GetStringFromDatabase("mibIndexToOperStatus", "operStatus", "scanRecordId = " + sr.id + " and indexNum = " + indexNum, ref operStatus);
                            string type = "";
                            data.db.GetStringFromDatabase("mibIndexToType", "type", "scanRecordId = " + sr.id + " and indexNum = " + indexNum, ref type);
                            string speed = "";
                            data.db.GetStringFromDatabase("mibIndexToSpeed", "speed", "scanRecordId = " + sr.id + " and indexNum = " + indexNum, ref speed);
                            string descr = "";
                            data.db.GetStringFromDatabase("mibIndexToDescr", "descr", "scanRecordId = " + sr.id + " and indexNum = " + indexNum, ref descr);

                            // Stored SNMP codes are turned into readable labels here; speed and
                            // name go into the table unchanged.
                            operStatus = SQLite.Data.AssessmentData.MibOperStatusLookup(operStatus);
                            type = SQLite.Data.AssessmentData.GetMib2InterfaceType(type);

                            // Backslashes and NUL characters become spaces before the text enters
                            // the document, because XML cannot hold a NUL character.
                            descr = descr.Replace('\\', ' ');
                            descr = descr.Replace('\0', ' ');

                            Paragraph[] cells = {
                            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(indexNum, HorizontalAlignmentType.Center, false, false, false),
                            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Center, false, false, false),
                            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(operStatus, HorizontalAlignmentType.Center, false, false, false),
                            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(type, HorizontalAlignmentType.Center, false, false, false),
                            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(speed, HorizontalAlignmentType.Center, false, false, false),
                            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(descr, HorizontalAlignmentType.Center, false, false, false)
                         };

                            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRow(cells, columnWidths, table, "");
                        }
                        // Called once after every row exists, so the text size covers the header
                        // row and all data rows.
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableTextSize(table);
                        // The table joins the body only after all rows are built, so a failure
                        // partway through the loop leaves no partial table.
                        doc.Body.Add(table);
                    }
                    else
                    {
                        // Reached when the scan record has interfaces but none has adminStatus 1.
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S203", "No interfaces with an AdminStatus of 'UP' were detected."), HorizontalAlignmentType.Center, false, true, false);
                    }

                }
                //end
            }
            catch
            {
            }

        }
    }
}
