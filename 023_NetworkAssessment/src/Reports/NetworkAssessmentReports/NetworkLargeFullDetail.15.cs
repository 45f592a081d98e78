/*
 * Builds the VMware section of the detailed network assessment Word report: one heading and one
 * table per domain, listing each host and its guest VMs. AddVMwareServerTable sorts the host list,
 * writes a heading, adds two header rows and then writes body rows. Each guest gets its own row,
 * and a host with no guests gets one placeholder row. Shading alternates by host, and the finished
 * table goes to the page-chunk manager for placement. In summary mode only the first rows up to a
 * limit are printed, followed by a sentence that counts the omitted hosts. The static fields hold
 * the colors, sizes, font name, XML namespace and profiler used for formatting.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Data;

using System.Xml.Linq;

using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

using Utility.Profiling;

using NetworkAssessment.Properties;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using MindFusion.Charting.WinForms;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    using OfficeApiUtil = NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
    public partial class NetworkLargeFullDetail
    {
        /// <summary>
        /// The WordprocessingML main namespace URI, for building qualified element names with LINQ
        /// to XML.
        /// </summary>
        public static System.Xml.Linq.XNamespace ns = (System.Xml.Linq.XNamespace)"http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(242, 242, 242);
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        public static System.Drawing.Color _disabledGray = System.Drawing.Color.FromArgb(180, 180, 180);
        /// <summary>
        /// Hex RGB string with no leading '#', unlike the System.Drawing colors above.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        public static string _defaultFontName = "Calibri";
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        public static System.Drawing.Bitmap imageSc = Resources.seccenter;
        public static System.Drawing.Bitmap imageSv = Resources.wservices2;
        public static int tableFontSize = 20;
        /// <summary>
        /// Single shared profiler instance; AddVMwareServerTable writes an "End" trace to it when
        /// the table is done.
        /// </summary>
        public static ProfilerLogger Profiler = new ProfilerLogger(false, @"C:\temp\NetworkLargeFullDetailProfileLog.txt");

        /// <summary>
        /// Bit values matching the Windows ACE header flags; being [Flags], they combine with
        /// bitwise OR and are tested with bitwise AND.
        /// </summary>
        [System.Flags]
        enum AceFlags
        {
            ObjectInheritAce = 0x01,
            ContainerInheritAce = 0x02,
            NoPropagateInheritAce = 0x04,
            InheritOnlyAce = 0x08,
            InheritedAce = 0x10,
        };

        /// <summary>
        /// Each value is an ACE type code rather than a combinable bit. Because AccessAllowed is
        /// zero, Enum.HasFlag(AccessAllowed) is true for any value, so compare types with ==
        /// instead.
        /// </summary>
        [System.Flags]
        enum AceType
        {
            AccessAllowed = 0x00,
            AccessDenied = 0x01,
            Audit = 0x02,
        };

        /// <summary>
        /// Windows access-mask bits; the enum is backed by uint because GenericRead (0x80000000)
        /// does not fit in a signed int.
        /// </summary>
        [System.Flags]
        enum Mask : uint
        {
            /// <summary>List directory/read data permissions for file objects.</summary>
            FileReadData = 0x00000001,
            /// <summary>Create file/write data permissions for file objects.</summary>
            FileWriteData = 0x00000002,
            /// <summary>Create subdirectory/append data permissions for file objects.</summary>
            FileAppendData = 0x00000004,
            /// <summary>Read extended attributes permission for file objects.</summary>
            FileReadEA = 0x00000008,
            /// <summary>Write extended attributes permission for file objects.</summary>
            FileWriteEA = 0x00000010,
            /// <summary>Execute/traverse permission for file objects.</summary>
            FileExecute = 0x00000020,
            /// <summary>
            /// Permission to delete entries inside a directory.
            /// </summary>
            FileDeleteChild = 0x00000040,
            /// <summary>Read attributes permission for file objects.</summary>
            FileReadAttributes = 0x00000080,
            /// <summary>Write attributes permission for file objects.</summary>
            FileWriteAttributes = 0x00000100,
            /// <summary>
            /// Standard right to delete the object itself.
            /// </summary>
            Delete = 0x00010000,
            /// <summary>Read control permission for file objects.</summary>
            ReadControl = 0x00020000,
            /// <summary>Change permissions permission for file objects.</summary>
            WriteDac = 0x00040000,
            /// <summary>Take ownership permission for file objects.</summary>
            WriteOwner = 0x00080000,
            /// <summary>
            /// Standard right to wait on the object handle.
            /// </summary>
            Synchronize = 0x00100000,
            /// <summary>
            /// Right to read or change the system ACL.
            /// </summary>
            AccessSystemSecurity = 0x01000000,
            /// <summary>
            /// Requests whatever access the caller is allowed, not a specific right.
            /// </summary>
            MaximumAllowed = 0x02000000,
            /// <summary>
            /// The four generic rights are mapped by the system to object-specific rights.
            /// </summary>
            GenericAll = 0x10000000,
            GenericExecute = 0x20000000,
            GenericWrite = 0x40000000,
            GenericRead = 0x80000000
        }

        /// <summary>
        /// Appends a heading, a blank paragraph and a host/guest table for one domain to
        /// assessmentDoc. firstTable suppresses the separating blank paragraph before the first
        /// domain's table. The caller's list is sorted in place, so its order changes after the
        /// call.
        /// </summary>
        public static void AddVMwareServerTable(ref WordDocument assessmentDoc, AssessmentData data, string domainName, List<SqlVMwareServer> list, bool firstTable, PageChunkManager pcm)
        {
            // Separates this domain's section from the previous table; the first table gets no
            // leading gap.
            if (!firstTable)
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc);
            // Sorting happens before any row is written, so host order in the table follows
            // SqlVMwareServerComparer.
            var c = new SqlVMwareServerComparer();
            list.Sort(c);
            OfficeApiUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 3");
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc);


            Table t = OfficeApiUtil.BasicTable();
            // Set widths
            int[] widths = new int[5] { 25, 22, 7, 21, 25 };

            Row row1 = new Row();
            Cell hostCellRow1 = OfficeApiUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S357", "Host"), HorizontalAlignmentType.Center, true, false, false, widths[0], "center");
            // Its width, 100 - 25 = 75, equals the four guest columns combined (22+7+21+25),
            // matching the GridSpan of 4 set below.
            Cell vmwareGuestInfoRow2 = OfficeApiUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S486", "VMware Guest Information"), HorizontalAlignmentType.Center, true, false, false, 100 - widths[0], "");

            // Makes this header cell span the Name, State, Operating System and Notes columns.
            vmwareGuestInfoRow2.GridSpan = 4;
            hostCellRow1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            vmwareGuestInfoRow2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            row1.Add(hostCellRow1);
            row1.Add(vmwareGuestInfoRow2);

            Row row2 = new Row();
            // The second header row leaves the host column blank, so "Host" appears only in the
            // first header row.
            Cell hostCell = OfficeApiUtil.CreateCell("", HorizontalAlignmentType.Center, false, false, false, widths[0], "");
            Cell nameCell = OfficeApiUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S359", "Name"), HorizontalAlignmentType.Center, false, false, false, widths[1], "");
            Cell stateCell = OfficeApiUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S360", "State"), HorizontalAlignmentType.Center, false, false, false, widths[2], "");
            Cell operatingSystemCell = OfficeApiUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S165", "Operating System"), HorizontalAlignmentType.Center, false, false, false, widths[3], "");
            Cell notesCell = OfficeApiUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S361", "Notes"), HorizontalAlignmentType.Center, false, false, false, widths[4], "");
            hostCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
            nameCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            stateCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            operatingSystemCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            notesCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            row2.Add(hostCell);
            row2.Add(nameCell);
            row2.Add(stateCell);
            row2.Add(operatingSystemCell);
            row2.Add(notesCell);

            // Both rows are registered as header rows, in this order, before any body row is
            // added.
            OfficeApiUtil.AddHeaderRowToTable(t, row1, 0);
            OfficeApiUtil.AddHeaderRowToTable(t, row2, 0);



            // max is used to index list directly below, so it must not exceed list.Count.
            int max = ComplianceHelper.GetMaxRows(data.onlySummary, list.Count);
            // counter counts hosts, not table rows, so every row of one host shares the same
            // shading. Example: host A with 3 guests (counter 0) is unshaded, host B with 1 guest
            // (counter 1) is shaded, and host C with no guests (counter 2) is unshaded.
            int counter = 0;
            for (int i = 0; i < max; i++)
            {
                SqlVMwareServer sQLVMwareServer = list[i];
                // A host with no guests still gets exactly one row, so it remains visible in the
                // table.
                if (sQLVMwareServer.vmwareGuestRows.Count == 0)
                {
                    Row rowEmpty = new Row();
                    Cell[] cellsEmpty = new Cell[5];
                    for (int ip = 0; ip < cellsEmpty.Length; ip++)
                        cellsEmpty[ip] = new Cell();

                    cellsEmpty[0].Add(OfficeApiUtil.CreateParagraph(sQLVMwareServer.name, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    // The version goes in a second paragraph under the host name, in parentheses,
                    // only when it is not the empty string.
                    if (sQLVMwareServer.version != "")
                    {
                        cellsEmpty[0].Add(OfficeApiUtil.CreateParagraph("(" + sQLVMwareServer.version + ")", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    }
                    cellsEmpty[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);

                    // The remaining cells still receive a paragraph, even an empty one, because a
                    // Word table cell must contain at least one paragraph.
                    string name = "No VMs detected";
                    string os = "";
                    string notes = "";
                    string state = "";

                    cellsEmpty[1].Add(OfficeApiUtil.CreateParagraph(name, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    cellsEmpty[2].Add(OfficeApiUtil.CreateParagraph(state, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    cellsEmpty[3].Add(OfficeApiUtil.CreateParagraph(os, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    cellsEmpty[4].Add(OfficeApiUtil.CreateParagraph(notes, HorizontalAlignmentType.Left, false, false, false, "tabletext"));

                    for (int ii = 0; ii < cellsEmpty.Length; ii++)
                    {
                        if (counter % 2 == 1) OfficeApiUtil.SetCellShade(cellsEmpty[ii]);
                        rowEmpty.Add(cellsEmpty[ii]);
                    }
                    t.Add(rowEmpty);
                }
                else
                {
                    // One table row per guest DataRow, in the order the rows are stored on the
                    // host.
                    for (int j = 0; j < sQLVMwareServer.vmwareGuestRows.Count; j++)
                    {
                        DataRow row = sQLVMwareServer.vmwareGuestRows[j];

                        Row row3 = new Row();
                        Cell[] cells = new Cell[5];
                        for (int ip = 0; ip < cells.Length; ip++)
                            cells[ip] = new Cell();

                        // Only the first guest row shows the host name and version; later rows for
                        // the same host leave the host column empty.
                        if (j == 0)
                        {
                            cells[0].Add(OfficeApiUtil.CreateParagraph(sQLVMwareServer.name, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            if (sQLVMwareServer.version != "")
                            {
                                cells[0].Add(OfficeApiUtil.CreateParagraph("(" + sQLVMwareServer.version + ")", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            }
                            cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                        }
                        else
                        {
                            // The empty paragraph keeps the cell valid, since a Word cell must not
                            // be left without content.
                            OfficeApiUtil.AddEmptyParagraph(cells[0]);
                            cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                        }

                        // Guest fields are read by column name; the same four columns fill the
                        // Name, State, Operating System and Notes cells.
                        string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                        string os = SQLiteDatabase.GetStringFromDataRow(row, "operatingSystem");
                        string notes = SQLiteDatabase.GetStringFromDataRow(row, "notes");
                        string state = SQLiteDatabase.GetStringFromDataRow(row, "state");

                        cells[1].Add(OfficeApiUtil.CreateParagraph(name, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        cells[2].Add(OfficeApiUtil.CreateParagraph(state, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        cells[3].Add(OfficeApiUtil.CreateParagraph(os, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        cells[4].Add(OfficeApiUtil.CreateParagraph(notes, HorizontalAlignmentType.Left, false, false, false, "tabletext"));

                        for (int ii = 0; ii < cells.Length; ii++)
                        {
                            // Shading is applied per cell because the row object carries no
                            // shading of its own here.
                            if (counter % 2 == 1) OfficeApiUtil.SetCellShade(cells[ii]);
                            row3.Add(cells[ii]);
                        }
                        t.Add(row3);
                    }
                }
                // Incremented once per host, after all of its guest rows, which gives per-host
                // shading.
                counter++;
            }

            // Style, header-row colors and text size are applied once the table holds every row.
            OfficeApiUtil.ApplyTableStyle(t, 0, true, 0);
            OfficeApiUtil.SetRowColor(t, 1, "tablebackground", "tablecolor");
            OfficeApiUtil.TableTextSize(t);
            // The finished table goes to the page-chunk manager for placement instead of being
            // added to the document directly.
            OfficeApiUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, t);

            if (data.onlySummary)
            {
                // Number of hosts left out by the summary limit. Example: 12 hosts with max 10
                // gives "2 additional …" followed by the suffix from ComplianceHelper.HasS and
                // "with Full Report."
                int hiddenRows = list.Count - max;
                OfficeApiUtil.AddParagraph(assessmentDoc, hiddenRows.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S362", "additional Hyper-V Server") + ComplianceHelper.HasS(hiddenRows, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Left, false, true, false);
            }

            Profiler.Trace("End");
        }
    }
}
