/*
 * Builds an Excel workbook with two worksheets. The first lists share-level trustee permissions,
 * with X marks under Full Control, Change and Read. The second lists file-system access entries
 * for each share. GenerateAssessmentDocument sets the thread culture, writes the header rows, then
 * calls the domain and no-domain output methods, which walk the computers and call the
 * per-computer row writers. Those writers all advance two row counters passed by ref, so each call
 * starts where the previous one stopped. The counters then size the tables, and the workbook is
 * saved to the stream.
 */
using Independentsoft.Office.DrawingML;
using Independentsoft.Office.OpenPackaging;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Tables;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using OfficeAPI = Independentsoft.Office;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Static report builder; all state lives in locals and ref parameters, so concurrent calls
    /// share only the thread culture handling of their own threads.
    /// </summary>
    public class SecuritySharePermissionReportExcel
    {
        /// <summary>
        /// Resource category passed to every IL8N lookup below, except the "No entries." text,
        /// which comes from a different category.
        /// </summary>
        private static string category = "SharePermissionReport";

        /// <summary>
        /// Access-mask bits read from a trustee's numeric mask. Enum.Format with "g" lists the
        /// names of the set members, separated by commas. If any set bit is not one of these
        /// members, or the value is 0, it returns the plain number instead, so the split list then
        /// holds a single entry and earns no marks.
        /// </summary>
        [Flags]
        private enum Mask : uint
        {
            FileReadData = 1,
            FileWriteData = 2,
            FileAppendData = 4,
            FileReadEA = 8,
            FileWriteEA = 16,
            FileExecute = 32,
            FileDeleteChild = 64,
            FileReadAttributes = 128,
            FileWriteAttributes = 256,

            Delete = 65536,
            ReadControl = 131072,
            WriteDac = 262144,
            WriteOwner = 524288,
            Synchronize = 1048576,
            AccessSystemSecurity = 16777216,
            MaximumAllowed = 33554432,
            GenericAll = 268435456,
            GenericExecute = 536870912,
            GenericWrite = 1073741824,
            GenericRead = 2147483648,
        }

        /// <summary>
        /// Writes the workbook into a MemoryStream and returns its contents; ToArray copies the
        /// whole buffer regardless of stream position. Because GenerateAssessmentDocument swallows
        /// its exceptions, a failed build yields whatever bytes were written, possibly none.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes( ReportTheme theme, AssessmentData data )
        {
            MemoryStream outStream = new MemoryStream();

            GenerateAssessmentDocument( theme, data, outStream );

            return outStream.ToArray();
        }

        /// <summary>
        /// Fills both sheets, builds one table per sheet over exactly the rows written, and saves
        /// to outStream. outStream must be writable; it is not closed here. Row counters always
        /// point at the next free row, so the last data row is counter - 1.
        /// </summary>
        public static void GenerateAssessmentDocument( ReportTheme theme, AssessmentData data, Stream outStream )
        {
            // Saved so the culture switched below can be put back at the end, after both success
            // and a caught exception.
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            // Create worksheet objects 
            Independentsoft.Office.Spreadsheet.Worksheet worksheet1 = new Independentsoft.Office.Spreadsheet.Worksheet();
            Independentsoft.Office.Spreadsheet.Worksheet worksheet2 = new Independentsoft.Office.Spreadsheet.Worksheet();

            // Counts computers processed, not shares; it only decides whether the second sheet
            // gets a "No entries." row.
            int computerFileSharesAdded = 0;    // This is to determine if we actually have any entries or not

            try
            {
                // An empty culture falls back to en-US. An unknown culture name throws when the
                // CultureInfo is constructed; the catch below prints it, and nothing is saved.
                if ( string.IsNullOrEmpty( data.culture ) )
                    Thread.CurrentThread.CurrentCulture = new CultureInfo( "en-US" );
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo( data.culture );

                int dataCount = 0;
                // Counts rows in the shares table; the number only chooses between writing data
                // and writing the "No entries." row on the first sheet.
                data.db.GetCountFromTable( "shares", "", ref dataCount );

                Workbook workbook = new Workbook();

                // Both counters start at row 1 for the headers and are bumped to 2 before any data
                // is written.
                int shareRowNum = 1;
                int shareFileRowNum = 1;

                // Share Sheet Headers
                worksheet1["A" + shareRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( category, "S4", "Domain" ) );
                worksheet1["B" + shareRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( category, "S31", "Computer" ) );
                worksheet1["C" + shareRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( category, "S15", "Share" ) );
                worksheet1["D" + shareRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( category, "S16", "Share Type" ) );
                worksheet1["E" + shareRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( category, "S17", "User/Group" ) );
                worksheet1["F" + shareRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( category, "S19", "Full Control" ) );
                worksheet1["G" + shareRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( category, "S20", "Change" ) );
                worksheet1["H" + shareRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( category, "S21", "Read" ) );

                // Share File System Sheet Headers
                worksheet2["A" + shareFileRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( category, "S4", "Domain" ) );
                worksheet2["B" + shareFileRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( category, "S31", "Computer" ) );
                worksheet2["C" + shareFileRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( category, "S15", "Share" ) );
                worksheet2["D" + shareFileRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( category, "S16", "Share Type" ) );
                worksheet2["E" + shareFileRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( category, "S17", "User/Group" ) );
                worksheet2["F" + shareFileRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( category, "S23", "File System Permissions" ) );
                worksheet2["G" + shareFileRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( category, "S24", "Type" ) );

                shareRowNum++;
                shareFileRowNum++;

                // When shares exist, domain computers are written first and computers handled by
                // OutputNoDomainComputersShares follow, so the rows keep that order on both
                // sheets.
                if ( dataCount > 0 )
                {
                    List<SqlDomain> domains = data.GetDomains();
                    // Shared by both output calls through ref; it is only ever incremented, once
                    // per domain that has computers with shares, plus once for the non-domain
                    // group.
                    int count = 1;

                    OutputDomainComputersShares( data, ref worksheet1, ref worksheet2, domains, ref count, ref computerFileSharesAdded, ref shareRowNum, ref shareFileRowNum );

                    OutputNoDomainComputersShares( data, ref worksheet1, ref worksheet2, ref count, ref computerFileSharesAdded, ref shareRowNum, ref shareFileRowNum );
                }

                // The first sheet's placeholder depends on the database count, while the second
                // sheet's placeholder depends on computerFileSharesAdded. So a database with
                // shares but no matching computers gives a first sheet with just the header row.
                if ( dataCount == 0 )
                {
                    worksheet1["A" + shareRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( "Survey Results Docx New", "S54", "No entries." ) );
                    shareRowNum++;
                }

                // Make the table
                Table table1 = new Table();
                // Table IDs must differ within the workbook; the second sheet's table uses 2.
                table1.ID = 1;
                table1.Name = IL8N.IL8NHelper._getstring( category, "S14", "Permissions for Share" );
                // Kept free of spaces because Excel table display names cannot contain them,
                // unlike the localized Name.
                table1.DisplayName = "PermissionsForShare";
                // Example: the header plus three share rows leave shareRowNum at 5, so the table
                // and its filter cover A1:H4. With no rows at all, the range is A1:H1.
                table1.Reference = "A1:H" + ( shareRowNum - 1 ).ToString();
                table1.AutoFilter = new Independentsoft.Office.Spreadsheet.AutoFilter( "A1:H" + ( shareRowNum - 1 ).ToString() );

                // Column captions repeat the header cell texts; they need to match the cells in
                // row 1 for Excel to accept the table.
                TableColumn tableColumn1 = new TableColumn( 1, IL8N.IL8NHelper._getstring( category, "S4", "Domain" ) );
                TableColumn tableColumn2 = new TableColumn( 2, IL8N.IL8NHelper._getstring( category, "S31", "Computer" ) );
                TableColumn tableColumn3 = new TableColumn( 3, IL8N.IL8NHelper._getstring( category, "S15", "Share" ) );
                TableColumn tableColumn4 = new TableColumn( 4, IL8N.IL8NHelper._getstring( category, "S16", "Share Type" ) );
                TableColumn tableColumn5 = new TableColumn( 5, IL8N.IL8NHelper._getstring( category, "S17", "User/Group" ) );
                TableColumn tableColumn6 = new TableColumn( 6, IL8N.IL8NHelper._getstring( category, "S19", "Full Control" ) );
                TableColumn tableColumn7 = new TableColumn( 7, IL8N.IL8NHelper._getstring( category, "S20", "Change" ) );
                TableColumn tableColumn8 = new TableColumn( 8, IL8N.IL8NHelper._getstring( category, "S21", "Read" ) );

                table1.Columns.Add( tableColumn1 );
                table1.Columns.Add( tableColumn2 );
                table1.Columns.Add( tableColumn3 );
                table1.Columns.Add( tableColumn4 );
                table1.Columns.Add( tableColumn5 );
                table1.Columns.Add( tableColumn6 );
                table1.Columns.Add( tableColumn7 );
                table1.Columns.Add( tableColumn8 );

                worksheet1.Tables.Add( table1 );

                // FirstColumn and LastColumn are 1-based column numbers (1 = A), so each Column
                // entry sets one column's width; the variable numbering does not follow the column
                // order.
                var column7 = new Independentsoft.Office.Spreadsheet.Column();
                column7.FirstColumn = 1;
                column7.LastColumn = 1;
                column7.Width = 14;
                worksheet1.Columns.Add( column7 );

                var column1 = new Independentsoft.Office.Spreadsheet.Column();
                column1.FirstColumn = 2;
                column1.LastColumn = 2;
                column1.Width = 24;
                worksheet1.Columns.Add( column1 );

                var column2 = new Independentsoft.Office.Spreadsheet.Column();
                column2.FirstColumn = 3;
                column2.LastColumn = 3;
                column2.Width = 58;
                worksheet1.Columns.Add( column2 );

                var column3 = new Independentsoft.Office.Spreadsheet.Column();
                column3.FirstColumn = 4;
                column3.LastColumn = 4;
                column3.Width = 12;
                worksheet1.Columns.Add( column3 );

                var column4 = new Independentsoft.Office.Spreadsheet.Column();
                column4.FirstColumn = 5;
                column4.LastColumn = 5;
                column4.Width = 31;
                worksheet1.Columns.Add( column4 );

                var column5 = new Independentsoft.Office.Spreadsheet.Column();
                column5.FirstColumn = 6;
                column5.LastColumn = 6;
                column5.Width = 13;
                worksheet1.Columns.Add( column5 );

                var column8 = new Independentsoft.Office.Spreadsheet.Column();
                column8.FirstColumn = 7;
                column8.LastColumn = 7;
                column8.Width = 9;
                worksheet1.Columns.Add( column8 );

                var column6 = new Independentsoft.Office.Spreadsheet.Column();
                column6.FirstColumn = 8;
                column6.LastColumn = 8;
                column6.Width = 7;
                worksheet1.Columns.Add( column6 );

                // The sheet name comes from a localized string; Excel limits sheet names to 31
                // characters and certain characters, which the translations have to respect.
                worksheet1.Name = IL8N.IL8NHelper._getstring( category, "S14", "Permissions for Share" );

                // For the share file system worksheet
                if ( computerFileSharesAdded == 0 )
                {
                    worksheet2["A" + shareFileRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( "Survey Results Docx New", "S54", "No entries." ) );
                    shareFileRowNum++;
                }

                // Make the table
                Table table2 = new Table();
                table2.ID = 2;
                table2.Name = IL8N.IL8NHelper._getstring( category, "S32", "File System Share Permissions" );
                table2.DisplayName = "FileSystemSharePermissions";
                // Same sizing rule as the first table, over seven columns A to G.
                table2.Reference = "A1:G" + ( shareFileRowNum - 1 ).ToString();
                table2.AutoFilter = new Independentsoft.Office.Spreadsheet.AutoFilter( "A1:G" + ( shareFileRowNum - 1 ).ToString() );

                TableColumn tableColumn18 = new TableColumn( 1, IL8N.IL8NHelper._getstring( category, "S4", "Domain" ) );
                TableColumn tableColumn17 = new TableColumn( 2, IL8N.IL8NHelper._getstring( category, "S31", "Computer" ) );
                TableColumn tableColumn9 = new TableColumn( 3, IL8N.IL8NHelper._getstring( category, "S15", "Share" ) );
                TableColumn tableColumn10 = new TableColumn( 4, IL8N.IL8NHelper._getstring( category, "S16", "Share Type" ) );
                TableColumn tableColumn12 = new TableColumn( 5, IL8N.IL8NHelper._getstring( category, "S17", "User/Group" ) );
                TableColumn tableColumn11 = new TableColumn( 6, IL8N.IL8NHelper._getstring( category, "S23", "File System Permissions" ) );
                TableColumn tableColumn13 = new TableColumn( 7, IL8N.IL8NHelper._getstring( category, "S24", "Type" ) );

                table2.Columns.Add( tableColumn18 );
                table2.Columns.Add( tableColumn17 );
                table2.Columns.Add( tableColumn9 );
                table2.Columns.Add( tableColumn10 );
                table2.Columns.Add( tableColumn12 );
                table2.Columns.Add( tableColumn11 );
                table2.Columns.Add( tableColumn13 );

                worksheet2.Tables.Add( table2 );

                var column15 = new Independentsoft.Office.Spreadsheet.Column();
                column15.FirstColumn = 1;
                column15.LastColumn = 1;
                column15.Width = 14;
                worksheet2.Columns.Add( column15 );

                var column14 = new Independentsoft.Office.Spreadsheet.Column();
                column14.FirstColumn = 2;
                column14.LastColumn = 2;
                column14.Width = 18;
                worksheet2.Columns.Add( column14 );

                var column16 = new Independentsoft.Office.Spreadsheet.Column();
                column16.FirstColumn = 3;
                column16.LastColumn = 3;
                column16.Width = 39;
                worksheet2.Columns.Add( column16 );

                var column19 = new Independentsoft.Office.Spreadsheet.Column();
                column19.FirstColumn = 4;
                column19.LastColumn = 4;
                column19.Width = 12;
                worksheet2.Columns.Add( column19 );

                var column22 = new Independentsoft.Office.Spreadsheet.Column();
                column22.FirstColumn = 5;
                column22.LastColumn = 5;
                column22.Width = 31;
                worksheet2.Columns.Add( column22 );

                var column20 = new Independentsoft.Office.Spreadsheet.Column();
                column20.FirstColumn = 6;
                column20.LastColumn = 6;
                column20.Width = 47;
                worksheet2.Columns.Add( column20 );

                var column21 = new Independentsoft.Office.Spreadsheet.Column();
                column21.FirstColumn = 7;
                column21.LastColumn = 7;
                column21.Width = 7;
                worksheet2.Columns.Add( column21 );

                worksheet2.Name = IL8N.IL8NHelper._getstring( category, "S32", "File System Share Permissions" );

                // Sheet order here sets tab order: share permissions first, then file-system
                // permissions.
                workbook.Sheets.Add( worksheet1 );
                workbook.Sheets.Add( worksheet2 );

                // The cleanup and page setup run on the finished workbook, so they must come after
                // both sheets are added and before Save.
                OfficeApiXlsUtil.CleanWorkbook( workbook );

                OfficeApiXlsUtil.SetA4LetterLandscape( data.reportStyle, ref workbook, true );

                workbook.Save( outStream );
            }
            catch ( Exception ex )
            {
                // Every failure is printed and swallowed, so callers cannot tell a failed report
                // from a saved one by exceptions; outStream may hold nothing.
                Console.WriteLine( ex.ToString() );
            }
            // Runs after the try/catch, so the caller's culture comes back whether the build
            // succeeded or the exception was caught.
            System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
        }

        /// <summary>
        /// For each domain, fetches its computers with shares as an id-to-name map and writes each
        /// computer's rows to both sheets. Domains with no such computers are skipped and do not
        /// bump count. computerFileSharesAdded grows by one per computer, even if that computer
        /// produces only placeholder rows.
        /// </summary>
        public static void OutputDomainComputersShares( AssessmentData data, ref Independentsoft.Office.Spreadsheet.Worksheet shareSheet, ref Independentsoft.Office.Spreadsheet.Worksheet shareFileSheet, List<SqlDomain> domainList, ref int count, ref int computerFileSharesAdded, ref int shareRowNum, ref int shareFileRowNum )
        {
            foreach ( SqlDomain domain in domainList )
            {
                Dictionary<int, string> computers = data.GetComputersWithShares( domain.id );

                if ( computers.Count < 1 )
                {
                    continue;
                }

                int computerCount = 1;

                foreach ( KeyValuePair<int, string> entry in computers )
                {
                    // The first sheet always gets domain.Name, even when it is empty.
                    AddSharePermissionsTableForComputer( shareSheet, data, entry.Key, entry.Value, domain.Name, ref shareRowNum );

                    // The second sheet falls back to domain.name when Name is empty; that value is
                    // also used as the prefix for resolved SIDs in the file-system rows.
                    string domainName = domain.Name;
                    if ( domainName == "" ) {
                        domainName = domain.name;
                    }
                    AddShareFileSystemPermissionsTableForComputer( shareFileSheet, data, entry.Key, entry.Value, domainName, ref shareFileRowNum );

                    computerFileSharesAdded++;

                    computerCount++;
                }
                count++;
            }
        }

        /// <summary>
        /// Handles the computers returned for domain id -1, labelling both sheets with
        /// GetOtherString. count is bumped once for the whole group, and only when the group is
        /// non-empty.
        /// </summary>
        public static void OutputNoDomainComputersShares( AssessmentData data, ref Independentsoft.Office.Spreadsheet.Worksheet shareSheet, ref Independentsoft.Office.Spreadsheet.Worksheet shareFileSheet, ref int count, ref int computerFileSharesAdded, ref int shareRowNum, ref int shareFileRowNum )
        {
            Dictionary<int, string> computers = data.GetComputersWithShares( -1 );

            if ( computers.Count > 0 )
            {
                int computerCount = 1;

                foreach ( KeyValuePair<int, string> entry in computers )
                {
                    AddSharePermissionsTableForComputer( shareSheet, data, entry.Key, entry.Value, NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherString(), ref shareRowNum );
                    AddShareFileSystemPermissionsTableForComputer( shareFileSheet, data, entry.Key, entry.Value, NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherString(), ref shareFileRowNum );

                    computerFileSharesAdded++;

                    computerCount++;
                }
                count++;
            }
        }

        /// <summary>
        /// Writes the rows for one computer on the share sheet. Shares whose type contains
        /// "special" (any case) are skipped. A share with no trustees gives one row with columns A
        /// to D; otherwise it gives one row per trustee with the permission marks. If every share
        /// was skipped, or there were none, a single row holding just the domain and computer keeps
        /// the computer visible.
        /// </summary>
        public static void AddSharePermissionsTableForComputer( Independentsoft.Office.Spreadsheet.Worksheet shareSheet, AssessmentData data, int computerId, string computerName, string domainName, ref int shareRowNum )
        {
            List<Share> shares = data.GetSharesForComputer( computerId );

            int sharesAdded = 0;
            foreach ( Share share in shares )
            {
                if ( share.Type.ToLower().Contains( "special" ) )
                {
                    continue;
                }
                sharesAdded++;

                // GetShareName swaps an IP address in a UNC share name for the computer name, so
                // both sheets show the same readable name.
                string shareName = GetShareName( share.Name, computerName );

                shareSheet["A" + shareRowNum.ToString()] = new Cell( domainName );
                shareSheet["B" + shareRowNum.ToString()] = new Cell( computerName );

                if ( share.TrusteeList.Count == 0 )
                {
                    string shareTypeString = MapDiskTypeExcel( share.Type );
                    shareSheet["C" + shareRowNum.ToString()] = new Cell( shareName );
                    // The path is appended without a space, e.g. share "Docs" with path "C:\Data"
                    // shows as "Docs(C:\Data)". An empty path leaves the bare name.
                    if ( share.Path != "" )
                    {
                        shareSheet["C" + shareRowNum.ToString()] = new Cell( shareName + "(" + share.Path + ")" );
                    }
                    shareSheet["D" + shareRowNum.ToString()] = new Cell( shareTypeString );

                    shareRowNum++;
                }
                else
                {
                    // Every trustee row repeats domain, computer, share and type, so each row
                    // stands alone when the table is filtered or sorted.
                    for ( int i = 0; i < share.TrusteeList.Count; i++ )
                    {
                        Trustee trustee = share.TrusteeList[i];

                        string shareTypeString = MapDiskTypeExcel( share.Type );
                        shareSheet["A" + shareRowNum.ToString()] = new Cell( domainName );
                        shareSheet["B" + shareRowNum.ToString()] = new Cell( computerName );
                        shareSheet["C" + shareRowNum.ToString()] = new Cell( shareName );
                        if ( share.Path != "" )
                        {
                            shareSheet["C" + shareRowNum.ToString()] = new Cell( shareName + "(" + share.Path + ")" );
                        }
                        shareSheet["D" + shareRowNum.ToString()] = new Cell( shareTypeString );

                        shareSheet["E" + shareRowNum.ToString()] = new Cell( trustee.Name );

                        uint mask = 0;
                        // On a failed parse TryParse sets mask to 0, which formats as "0", so a
                        // non-numeric mask produces no marks.
                        uint.TryParse( trustee.AccessMask, out mask );
                        string permStr = Enum.Format( typeof( Mask ), mask, "g" );
                        List<string> permList = permStr.Replace( " ", string.Empty ).Split( ',' ).ToList<string>();

                        // Full Control is marked only when exactly 14 named flags are set.
                        // Example: 2032127 is the nine File bits (511) plus Delete, ReadControl,
                        // WriteDac, WriteOwner and Synchronize (2031616), which makes 14 names, so
                        // column F gets an X when AceType is "0".
                        if ( permList.Count == 14 )
                        {
                            // Only AceType "0" earns an X; any other value, including null, leaves
                            // the cell empty, so deny-type entries never show a mark.
                            if ( trustee.AceType == "0" )
                            {
                                shareSheet["F" + shareRowNum.ToString()] = new Cell( "X" );
                            }
                            else
                            {
                                shareSheet["F" + shareRowNum.ToString()] = new Cell( "" );
                            }
                        }
                        else
                        {
                            shareSheet["F" + shareRowNum.ToString()] = new Cell( "" );
                        }

                        // Change follows the FileWriteData bit alone. Example: 1179817 sets
                        // FileReadData, FileReadEA, FileExecute, FileReadAttributes, ReadControl
                        // and Synchronize, which is 6 names. That gives an X under Read only, with
                        // none under Full Control or Change.
                        if ( permList.Contains( "FileWriteData" ) )
                        {
                            if ( trustee.AceType == "0" )
                            {
                                shareSheet["G" + shareRowNum.ToString()] = new Cell( "X" );
                            }
                            else
                            {
                                shareSheet["G" + shareRowNum.ToString()] = new Cell( "" );
                            }
                        }
                        else
                        {
                            shareSheet["G" + shareRowNum.ToString()] = new Cell( "" );
                        }

                        // Read follows the FileReadData bit alone, so a full-control mask also
                        // marks Change and Read.
                        if ( permList.Contains( "FileReadData" ) )
                        {
                            if ( trustee.AceType == "0" )
                            {
                                shareSheet["H" + shareRowNum.ToString()] = new Cell( "X" );
                            }
                            else
                            {
                                shareSheet["H" + shareRowNum.ToString()] = new Cell( "" );
                            }
                        }
                        else
                        {
                            shareSheet["H" + shareRowNum.ToString()] = new Cell( "" );
                        }

                        shareRowNum++;
                    }
                }
            }

            // sharesAdded counts only non-special shares, so a computer whose shares are all
            // special still gets this one-row entry.
            if ( sharesAdded == 0 )
            {
                // Add in a blank template for the computer
                shareSheet["A" + shareRowNum.ToString()] = new Cell( domainName );
                shareSheet["B" + shareRowNum.ToString()] = new Cell( computerName );

                shareRowNum++;
            }
        }

        /// <summary>
        /// Only the exact string "-1073741824" is replaced, by the localized "Clustered Disk"; any
        /// other type string, numeric or not, is shown unchanged.
        /// </summary>
        public static string MapDiskTypeExcel( string type )
        {
            if ( type == "-1073741824" )
                return IL8N.IL8NHelper._getstring( category, "S27", "Clustered Disk" );
            else
                return type;
        }

        /// <summary>
        /// Writes the file-system rows for one computer. Unlike the share sheet, special shares are
        /// not skipped and there is no placeholder for a computer without shares. A share with no
        /// folder-security entries gives one row; otherwise it gives one row per entry, with the
        /// identity, the rights text and Allow or Deny.
        /// </summary>
        public static void AddShareFileSystemPermissionsTableForComputer( Independentsoft.Office.Spreadsheet.Worksheet shareFileSheet, AssessmentData data, int computerId, string computerName, string domain, ref int shareFileRowNum )
        {
            List<Share> shares = data.GetSharesForComputer( computerId );

            int shareFileListAdded = 0;
            foreach ( Share share in shares )
            {
                shareFileListAdded++;

                string shareName = GetShareName( share.Name, computerName );

                shareFileSheet["A" + shareFileRowNum.ToString()] = new Cell( domain );
                shareFileSheet["B" + shareFileRowNum.ToString()] = new Cell( computerName );
                // Written before the branch so a share with no entries and an empty path still
                // shows its name; a non-empty path overwrites it with name(path).
                shareFileSheet["C" + shareFileRowNum.ToString()] = new Cell( shareName );

                if ( share.FolderSecurityList.Count == 0 )
                {
                    string shareTypeString = MapDiskTypeExcel( share.Type );
                    if ( share.Path != "" )
                    {
                        shareFileSheet["C" + shareFileRowNum.ToString()] = new Cell( shareName + "(" + share.Path + ")" );
                    }
                    shareFileSheet["D" + shareFileRowNum.ToString()] = new Cell( shareTypeString );

                    shareFileRowNum++;
                }
                else
                {
                    // Each entry row repeats domain, computer, share and type, so the rows for one
                    // share can be filtered or sorted independently.
                    for ( int i = 0; i < share.FolderSecurityList.Count; i++ )
                    {
                        shareFileSheet["A" + shareFileRowNum.ToString()] = new Cell( domain );
                        shareFileSheet["B" + shareFileRowNum.ToString()] = new Cell( computerName );

                        FolderSecurity folderSecurity = share.FolderSecurityList[i];

                        if ( i == 0 )
                        {
                            string shareTypeString = MapDiskTypeExcel( share.Type );
                            shareFileSheet["C" + shareFileRowNum.ToString()] = new Cell( shareName );
                            if ( share.Path != "" )
                            {
                                shareFileSheet["C" + shareFileRowNum.ToString()] = new Cell( shareName + "(" + share.Path + ")" );
                            }
                            shareFileSheet["D" + shareFileRowNum.ToString()] = new Cell( shareTypeString );
                        }
                        else
                        {
                            shareFileSheet["C" + shareFileRowNum.ToString()] = new Cell( shareName );
                            if ( share.Path != "" )
                            {
                                shareFileSheet["C" + shareFileRowNum.ToString()] = new Cell( shareName + "(" + share.Path + ")" );
                            }
                            string shareTypeString = MapDiskTypeExcel( share.Type );
                            shareFileSheet["D" + shareFileRowNum.ToString()] = new Cell( shareTypeString );
                        }

                        // Identities starting with "S-" are treated as SIDs and looked up first as
                        // a user, then as a group, and are prefixed with the domain when one is
                        // known. Example: a SID found as user "Jane Doe" in domain "CORP" shows as
                        // "CORP\Jane Doe". An unresolved SID is shown as is, and names not
                        // starting with "S-" are never prefixed.
                        string name = folderSecurity.Identity;
                        if ( folderSecurity.Identity.StartsWith( "S-" ) )
                        {
                            User user = data.GetUserBySid( folderSecurity.Identity );

                            if ( user != null )
                            {
                                name = user.DisplayName;
                                if ( domain != "" )
                                {
                                    name = domain + "\\" + name;
                                }
                            }
                            else
                            {
                                Group group = data.GetGroupBySid( folderSecurity.Identity );

                                if ( group != null )
                                {
                                    name = group.Name;
                                    if ( domain != "" )
                                    {
                                        name = domain + "\\" + name;
                                    }
                                }
                            }
                        }

                        shareFileSheet["E" + shareFileRowNum.ToString()] = new Cell( name );

                        // Rights starting with "-" or a digit are treated as a numeric mask and
                        // shown as "Special (value)", e.g. "268435456" becomes "Special
                        // (268435456)". Named rights such as "FullControl" pass through unchanged.
                        string permissions = folderSecurity.Rights;

                        // The empty check guards the Substring call, which would throw on an empty
                        // string; empty rights give an empty cell.
                        if ( permissions != "" ) {
                            string firstChar = permissions.Substring( 0, 1 );
                            int first = 0;

                            if ( firstChar == "-" || int.TryParse( firstChar, out first ) )
                                permissions = IL8N.IL8NHelper._getstring( category, "S25", "Special" ) + " (" + folderSecurity.Rights + ")";
                        }

                        shareFileSheet["F" + shareFileRowNum.ToString()] = new Cell( permissions );

                        // Any type starting with "d" in any case counts as Deny, but Allow needs
                        // the exact text "Allow"; other values, such as "allow", leave column G
                        // empty.
                        if ( folderSecurity.Type.ToLower().StartsWith( "d" ) )
                            shareFileSheet["G" + shareFileRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( category, "S30", "Deny" ) );
                        else
                        {
                            if ( folderSecurity.Type == "Allow" )
                            {
                                shareFileSheet["G" + shareFileRowNum.ToString()] = new Cell( IL8N.IL8NHelper._getstring( category, "S29", "Allow" ) );
                            }
                        }

                        shareFileRowNum++;
                    }

                }
            }
        }

        public static string GetShareName( string shareName, string computerName )
        {
            try
            {
                string serverName = Utility.GetStringBetween( shareName, "\\\\", "\\" );
                if ( serverName != "" )
                {
                    if ( Utility.IsValidIP( serverName ) )
                    {
                        // Replace swaps every occurrence of the address text in the string, not
                        // only the server part.
                        string ret = shareName.Replace( serverName, computerName );
                        return ret;
                    }
                }
            }
            catch
            {
            }
            return shareName;
        }

    }
}
