/*
 * Builds an Excel workbook that lists, for each domain and user, the shares where that user ends
 * up with share permissions, along with the folder rights and X marks for full control, change and
 * read. GenerateAssessmentDocument sets the thread culture and writes the header row, then calls
 * AddSharePermissionsByUserTable once per domain to append data rows. When a sheet fills,
 * AddSharePermissionsByUserTable closes it through SetTableAndAddSheet and carries on in a new
 * sheet. All three methods share the static shareUserRowNum counter, which is reset at the start
 * of each generation. SetTableAndAddSheet reads that counter to size the table, so it must run
 * after a sheet's rows are written and before the counter is reset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using System.Threading;
using System.Globalization;
using System.IO;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Tables;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    public class SecuritySharePermissionByUserReportExcel
    {
        /// <summary>
        /// Resource category passed to every IL8NHelper lookup in this class, paired with keys such
        /// as "S5" or "S21".
        /// </summary>
        private static string category = "SharePermissionByUserReport";
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        /// <summary>
        /// One-based number of the next empty row on the current sheet; the last written row is
        /// always this value minus one.
        /// </summary>
        private static int shareUserRowNum = 1;

        /// <summary>
        /// Renders into an in-memory stream and returns its bytes. GenerateAssessmentDocument
        /// catches its own exceptions, so a failure returns whatever was written before it,
        /// possibly nothing.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, AssessmentData data)
        {
            MemoryStream stream = new MemoryStream();
            GenerateAssessmentDocument(theme, data, stream);
            byte[] buffer = stream.ToArray();
            return buffer;
        }

        public static void GenerateAssessmentDocument(ReportTheme theme, AssessmentData data, Stream outStream)
        {
            // Saved so it can be restored after the try/catch, which puts the caller's culture
            // back even when an exception was caught.
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            Workbook usersBook = new Workbook();
            Worksheet shareUserSheet = new Worksheet();

            try
            {
                // Formatting during generation follows data.culture, or en-US when that value is
                // null or empty.
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                // Starts at 1 and serves as both the table ID and the name suffix;
                // SetTableAndAddSheet increments it each time it closes a sheet.
                int sheetCount = 1;
                // The counter is static and keeps its value between calls, so it must be reset
                // before the header goes into row 1.
                shareUserRowNum = 1;

                // The header texts use the same category and keys as the eight TableColumn names
                // in SetTableAndAddSheet, which keeps the cell headers and the table columns in
                // step.
                shareUserSheet["A" + shareUserRowNum.ToString()] = new Cell(IL8NHelper._getstring(category, "S5", "Domain"));
                shareUserSheet["B" + shareUserRowNum.ToString()] = new Cell(IL8NHelper._getstring(category, "S21", "User"));
                shareUserSheet["C" + shareUserRowNum.ToString()] = new Cell(IL8NHelper._getstring(category, "S9", "Share"));
                shareUserSheet["D" + shareUserRowNum.ToString()] = new Cell(IL8NHelper._getstring(category, "S10", "Share Type"));
                shareUserSheet["E" + shareUserRowNum.ToString()] = new Cell(IL8NHelper._getstring(category, "S11", "Share Permissions"));
                shareUserSheet["F" + shareUserRowNum.ToString()] = new Cell(IL8NHelper._getstring(category, "S13", "Full Control"));
                shareUserSheet["G" + shareUserRowNum.ToString()] = new Cell(IL8NHelper._getstring(category, "S14", "Change"));
                shareUserSheet["H" + shareUserRowNum.ToString()] = new Cell(IL8NHelper._getstring(category, "S15", "Read"));

                // Data rows begin at row 2.
                shareUserRowNum++;

                int cnt = 0;
                // cnt stays 0 if the shares table has no rows, and in that case the per-domain
                // pass is skipped entirely.
                data.db.GetCountFromTable("shares", "", ref cnt);
                
                bool hasUserData = false;
                if (cnt > 0)
                {
                    List<SqlDomain> domains = data.GetDomains();

                    int sectionNumber = 1;
                    foreach (SqlDomain domain in domains)
                    {
                        // Passed by ref because the callee may close full sheets, bump sheetCount
                        // and replace shareUserSheet with a fresh one. hasUserData becomes true
                        // once any domain has at least one user row.
                        AddSharePermissionsByUserTable(ref shareUserSheet, data, domain, sectionNumber, ref sheetCount, ref usersBook, ref hasUserData);
                        sectionNumber++;
                    }
                }

                // The placeholder row appears only when there are no shares or no domain has
                // users. Users with no matching shares still get their own rows in the callee, so
                // this case does not arise for them.
                if (cnt == 0 || hasUserData == false)
                {
                    shareUserSheet["A" + shareUserRowNum.ToString()] = new Cell(IL8NHelper._getstring("Survey Results Docx New", "S54", "No entries."));
                    shareUserRowNum++;
                }

                // Closes the last or only sheet. For example, a header plus three data rows leaves
                // the counter at 5, so the table spans A1:H4.
                SetTableAndAddSheet(ref shareUserSheet, ref usersBook, ref sheetCount);

                OfficeApiXlsUtil.CleanWorkbook(usersBook);

                OfficeApiXlsUtil.SetA4LetterLandscape(data.reportStyle, ref usersBook, true);

                // Only reached when nothing above threw, so after a caught exception outStream
                // receives no workbook.
                usersBook.Save(outStream);
            }
            catch (Exception exc)
            {
                // The exception is only written to the console and is not rethrown, so callers get
                // no failure signal.
                Console.WriteLine(exc.ToString());
            }

            Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Wraps rows 1 through shareUserRowNum - 1 of the given sheet in a table, sets the column
        /// widths, names the sheet and adds it to the workbook.
        /// </summary>
        public static void SetTableAndAddSheet(ref Worksheet shareUserSheet, ref Workbook usersBook, ref int sheetCount)
        {
            Table shareUserTable = new Table();
            //Can't contain spaces
            shareUserTable.ID = sheetCount;
            shareUserTable.Name = IL8NHelper._getstring(category, "S11", "Share Permissions");
            shareUserTable.DisplayName = "SharePermissionReportByUser";
            // Sheets after the first get a numeric suffix. With sheetCount 2 the name becomes
            // "Share Permissions 2" and the display name "SharePermissionReportByUser2", so both
            // stay distinct within the workbook.
            if (sheetCount > 1)
            {
                shareUserTable.Name = shareUserTable.Name + " " + sheetCount.ToString();
                shareUserTable.DisplayName += sheetCount.ToString();
            }
            // The counter points at the next empty row, so subtracting one gives the last written
            // row; the auto-filter covers the same range.
            shareUserTable.Reference = "A1:H" + (shareUserRowNum - 1).ToString();
            shareUserTable.AutoFilter = new AutoFilter("A1:H" + (shareUserRowNum - 1).ToString());
            TableColumn tc1 = new TableColumn(1, IL8NHelper._getstring(category, "S5", "Domain"));
            TableColumn tc2 = new TableColumn(2, IL8NHelper._getstring(category, "S21", "User"));
            TableColumn tc3 = new TableColumn(3, IL8NHelper._getstring(category, "S9", "Share"));
            TableColumn tc4 = new TableColumn(4, IL8NHelper._getstring(category, "S10", "Share Type"));
            TableColumn tc5 = new TableColumn(5, IL8NHelper._getstring(category, "S11", "Share Permissions"));
            TableColumn tc6 = new TableColumn(6, IL8NHelper._getstring(category, "S13", "Full Control"));
            TableColumn tc7 = new TableColumn(7, IL8NHelper._getstring(category, "S14", "Change"));
            TableColumn tc8 = new TableColumn(8, IL8NHelper._getstring(category, "S15", "Read"));

            shareUserTable.Columns.Add(tc1);
            shareUserTable.Columns.Add(tc2);
            shareUserTable.Columns.Add(tc3);
            shareUserTable.Columns.Add(tc4);
            shareUserTable.Columns.Add(tc5);
            shareUserTable.Columns.Add(tc6);
            shareUserTable.Columns.Add(tc7);
            shareUserTable.Columns.Add(tc8);
            shareUserSheet.Tables.Add(shareUserTable);

            // Fixed widths for columns A to H. Column C is the widest because it holds the share
            // name plus its path.
            Column colA = new Column();
            colA.FirstColumn = 1;
            colA.LastColumn = 1;
            colA.Width = 14d;
            shareUserSheet.Columns.Add(colA);

            Column colB = new Column();
            colB.FirstColumn = 2;
            colB.LastColumn = 2;
            colB.Width = 19d;
            shareUserSheet.Columns.Add(colB);

            Column colC = new Column();
            colC.FirstColumn = 3;
            colC.LastColumn = 3;
            colC.Width = 63d;
            shareUserSheet.Columns.Add(colC);

            Column colD = new Column();
            colD.FirstColumn = 4;
            colD.LastColumn = 4;
            colD.Width = 12d;
            shareUserSheet.Columns.Add(colD);

            Column colE = new Column();
            colE.FirstColumn = 5;
            colE.LastColumn = 5;
            colE.Width = 31d;
            shareUserSheet.Columns.Add(colE);

            Column colF = new Column();
            colF.FirstColumn = 6;
            colF.LastColumn = 6;
            colF.Width = 13d;
            shareUserSheet.Columns.Add(colF);

            Column colG = new Column();
            colG.FirstColumn = 7;
            colG.LastColumn = 7;
            colG.Width = 9d;
            shareUserSheet.Columns.Add(colG);

            Column colH = new Column();
            colH.FirstColumn = 8;
            colH.LastColumn = 8;
            colH.Width = 7d;
            shareUserSheet.Columns.Add(colH);

            // The sheet takes the table's name, so the suffix from above also keeps sheet names
            // distinct.
            shareUserSheet.Name = shareUserTable.Name;
            usersBook.Sheets.Add(shareUserSheet);


            // Incremented last so the next closed sheet gets a new table ID and suffix.
            sheetCount++;
        }


        /// <summary>
        /// Only the exact string "-1073741824" is replaced, by the localized label; every other
        /// value, including an empty one, is returned unchanged.
        /// </summary>
        public static string MapDiskType(string type)
        {
            if (type == "-1073741824")
                return IL8NHelper._getstring(category, "S6", "Clustered Disk");
            else
                return type;
        }

        [Flags]
        enum AceType
        {
            AccessAllowed = 0x0, // 0b000
            AccessDenied = 0x1, // 0b001
            Audit = 0x2, // 0b010
        }

        [Flags]
        enum AceFlags
        {
            ObjectInheritAce = 0x1, // 0b00001
            ContainerInheritAce = 0x2, // 0b00010
            NoPropagateInheritAce = 0x4, // 0b00100
            InheritOnlyAce = 0x8, // 0b01000
            InheritedAce = 0x10, // 0b10000
        }

        /// <summary>
        /// Bit values of an access mask. Enum.Format with "g" turns a mask into its set flag names,
        /// for example 3 becomes "FileReadData, FileWriteData". The fourteen members from
        /// FileReadData through Synchronize are the count that the Full Control column checks for.
        /// </summary>
        [Flags]
        public enum Mask : uint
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
        /// Handles one domain. It loads the domain's users, skips system users and works out each
        /// user's groups. For every share it computes the share permissions that remain after
        /// denies and then the folder rights, and writes one row per share where both checks leave
        /// something.
        /// </summary>
        public static void AddSharePermissionsByUserTable(ref Worksheet shareUserSheet, AssessmentData data, SqlDomain domain, int sectionNumber, ref int sheetCount, ref Workbook usersBook, ref bool hasUserData)
        {
            DataTable userTable = new DataTable();
            // COLLATE NOCASE sorts user names without regard to case, so rows come out in
            // alphabetical order per domain.
            data.db.GetDataTable("select id, name, displayname from users where domainId = " + domain.id + " order by name COLLATE NOCASE", ref userTable);
            // Returning here leaves hasUserData untouched, so it stays false if every domain is
            // empty.
            if (userTable.Rows.Count < 1)
                return;

            hasUserData = true;

            // Shares and group memberships are loaded once per domain and reused for every user.
            List<Share> shares = data.GetSharesForDomain(domain.id);

            List<string> groupList = new List<string>();
            List<CachedGroup> groupUsers = data.GetGroupsAndMembers(domain.id);

            int userEntry = 1;
            foreach (DataRow row in userTable.Rows)
            {
                User d = new User();
                int id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                d.UserName = SQLiteDatabase.GetStringFromDataRow(row, 1);
                d.DisplayName = SQLiteDatabase.GetStringFromDataRow(row, 2);

                //If user is a system user, skip it.
                if ( NetworkDetectiveHelper.NdHelper.IsSystemUser(d.UserName, "") )
                    continue;

                // Group membership is decided by finding the user's display name in each group's
                // member list, ignoring case; the group name is stored as the group provides it.
                foreach (CachedGroup g in groupUsers)
                {
                    //list of member display names
                    if (g.memberList.Contains(d.DisplayName, StringComparer.OrdinalIgnoreCase))
                    {
                        d.GroupList.Add(g.name);
                    }
                }

                string sectionTitle = sectionNumber.ToString() + "." + userEntry.ToString() + " - " + d.UserName;

                int currentShareCount = 0;
                foreach (Share sh in shares)
                {
                    List<string> allowedPermissions = new List<string>();
                    List<string> deniedPermissions = new List<string>();

                    foreach (Trustee tr in sh.TrusteeList)
                    {
                        bool bMakeCheck = false;
                        // A trustee counts for this user when the first of these holds: its name
                        // ends in a backslash plus the user name, it is in the generic group list,
                        // it equals one of the user's group names, or it ends in a backslash plus
                        // one of those names.
                        string trusteeName = tr.Name.ToLower();

                        if (trusteeName.EndsWith(@"\" + d.UserName.ToLower()))
                        {
                            bMakeCheck = true;
                        }
                        else if (AssessmentData.genericGroupNames.Contains(trusteeName))
                        {
                            bMakeCheck = true;
                        }
                        else if (d.GroupList.Contains(trusteeName))
                        {
                            bMakeCheck = true;
                        }
                        else
                        {
                            foreach (string dGroup in d.GroupList)
                            {
                                if (trusteeName.EndsWith(@"\" + dGroup.ToLower()))
                                {
                                    bMakeCheck = true;
                                    break;
                                }
                            }
                        }

                        if (bMakeCheck == false)
                            continue;

                        uint mask = 0;
                        // If parsing fails, mask stays 0.
                        uint.TryParse(tr.AccessMask, out mask);
                        // When the value is 0, or has bits that no single member names,
                        // Enum.Format returns the number as digits, so the list below then holds
                        // that one numeric entry.
                        string strMask = Enum.Format(typeof(Mask), mask, "g");
                        // Spaces are removed before splitting on commas, so each entry is a bare
                        // flag name.
                        List<string> allFlags = strMask.Replace(" ", string.Empty).Split(',').ToList();

                        // An AceType of "0" is treated as allow; any other value adds its flags to
                        // the deny list.
                        if (tr.AceType == "0")
                        {
                            foreach (string s in allFlags)
                            {
                                if (!allowedPermissions.Contains(s))
                                    allowedPermissions.Add(s);
                            }
                        }
                        else
                        {
                            foreach (string s in allFlags)
                            {
                                if (!deniedPermissions.Contains(s))
                                    deniedPermissions.Add(s);
                            }
                        }
                    }

                    //Remove denied entries
                    List<string> finalAllowed = new List<string>(allowedPermissions);
                    // A flag named by any matching deny entry is removed even if another entry
                    // allows it. For example, allowed {FileReadData, FileWriteData} with denied
                    // {FileWriteData} leaves {FileReadData}. The Contains guards above keep each
                    // name once, so one Remove is enough.
                    foreach (string s in deniedPermissions)
                    {
                        if (finalAllowed.Contains(s))
                            finalAllowed.Remove(s);
                    }

                    //No need to add rows for shares with no effective permissions.
                    if (finalAllowed.Count < 1)
                        continue;

                    //Check folder permissions
                    List<string> allowedDir = new List<string>();
                    List<string> deniedDir = new List<string>();
                    string dirSpecialFlags = "";
                    // Folder entries use the same trustee matching as the share entries, applied
                    // to fs.Identity.
                    foreach (FolderSecurity fs in sh.FolderSecurityList)
                    {
                        bool bMakeFolderCheck = false;
                        string trusteeName = fs.Identity.ToLower();

                        if (trusteeName.EndsWith(@"\" + d.UserName.ToLower()))
                        {
                            bMakeFolderCheck = true;
                        }
                        else if (AssessmentData.genericGroupNames.Contains(trusteeName))
                        {
                            bMakeFolderCheck = true;
                        }
                        else if (d.GroupList.Contains(trusteeName))
                        {
                            bMakeFolderCheck = true;
                        }
                        else
                        {
                            foreach (string dGroup in d.GroupList)
                            {
                                if (trusteeName.EndsWith(@"\" + dGroup.ToLower()))
                                {
                                    bMakeFolderCheck = true;
                                    break;
                                }
                            }
                        }

                        if (bMakeFolderCheck == false)
                            continue;

                        string rights = fs.Rights;
                        int val = 0;
                        // Purely numeric rights are kept only as raw text, and only the first such
                        // value among the matching entries is kept; later ones are ignored.
                        if (int.TryParse(rights, out val))
                        {
                            //0x12019F, 0x120116, 0x120089, 0x1301bf, etc.  Don't think it's easily possible to relate these back to effective rights
                            if (dirSpecialFlags == "")
                                dirSpecialFlags = rights;
                        }
                        else
                        {
                            // Non-numeric rights are read as comma-separated names. A Type of
                            // exactly "Allow" adds them to the allowed list; anything else adds
                            // them to the denied list.
                            List<string> allFlags = rights.Replace(" ", string.Empty).Split(',').ToList();

                            if (fs.Type == "Allow")
                            {
                                foreach (string s in allFlags)
                                {
                                    if (!allowedDir.Contains(s))
                                        allowedDir.Add(s);
                                }
                            }
                            else
                            {
                                foreach (string s in allFlags)
                                {
                                    if (!deniedDir.Contains(s))
                                        deniedDir.Add(s);
                                }
                            }
                        }
                    }

                    //Remove denied entries
                    List<string> finalDirAllowed = new List<string>(allowedDir);
                    // Same subtraction as for the share flags: any denied folder right is removed
                    // from the allowed set.
                    foreach (string s in deniedDir)
                    {
                        if (finalDirAllowed.Contains(s))
                            finalDirAllowed.Remove(s);
                    }

                    // If no named folder rights remain and no numeric value was seen, the share is
                    // skipped for this user, even though share permissions survived. A numeric
                    // value of "-1" becomes the FullControl label, and any other value becomes
                    // "Special (<rights>)".
                    if (finalDirAllowed.Count < 1)
                    {
                        if (dirSpecialFlags == "")
                            continue;

                        if (dirSpecialFlags == ("-1"))
                            finalDirAllowed.Add(IL8NHelper._getstring(category, "S17", "FullControl"));
                        else
                            finalDirAllowed.Add(IL8NHelper._getstring(category, "S18", "Special") + " (" + dirSpecialFlags + ")");
                    }

                    // Column E shows the folder rights joined by ", ", not the names from the
                    // share mask.
                    string sPerms = string.Join(", ", finalDirAllowed.ToArray());

                    Row tableRow = new Row();
                    Cell[] tableCells = new Cell[6];
                    for (int i = 0; i < tableCells.Length; i++) tableCells[i] = new Cell();

                    string shareType = MapDiskType(sh.Type);

                    shareUserSheet["A" + shareUserRowNum.ToString()] = new Cell(domain.Name);
                    shareUserSheet["B" + shareUserRowNum.ToString()] = new Cell(d.UserName);

                    shareUserSheet["C" + shareUserRowNum.ToString()] = new Cell(sh.Name);
                    // With a non-empty path, column C is overwritten with "name(path)".
                    if (sh.Path != "")
                    {
                        shareUserSheet["C" + shareUserRowNum.ToString()] = new Cell(sh.Name + "(" + sh.Path + ")");
                    }

                    shareUserSheet["D" + shareUserRowNum.ToString()] = new Cell(shareType);

                    // X is set only when exactly fourteen distinct flag names survive, which
                    // matches the fourteen Mask members from FileReadData through Synchronize.
                    if (finalAllowed.Count == 14)
                    {
                        shareUserSheet["F" + shareUserRowNum.ToString()] = new Cell("X"); //Full Control
                    }
                    else
                    {
                        shareUserSheet["F" + shareUserRowNum.ToString()] = new Cell("");
                    }

                    // Change is marked when FileWriteData survives, and Read below when
                    // FileReadData survives; each check is independent of Full Control.
                    if (finalAllowed.Contains("FileWriteData"))
                    {
                        shareUserSheet["G" + shareUserRowNum.ToString()] = new Cell("X");
                    }
                    else
                    {
                        shareUserSheet["G" + shareUserRowNum.ToString()] = new Cell("");
                    }

                    if (finalAllowed.Contains("FileReadData"))
                    {
                        shareUserSheet["H" + shareUserRowNum.ToString()] = new Cell("X");
                    }
                    else
                    {
                        shareUserSheet["H" + shareUserRowNum.ToString()] = new Cell("");
                    }

                    shareUserSheet["E" + shareUserRowNum.ToString()] = new Cell(sPerms);
                    
                    // Counts the rows written for this user, so the empty-user row below is
                    // written only when none were.
                    currentShareCount++;
                    shareUserRowNum++;

                    //Sheet too big, spill onto new one
                    if (shareUserRowNum > 1048576)
                    {
                        // 1048576 is the Excel worksheet row limit. The full sheet must be closed
                        // before the counter is reset, because its table range is taken from the
                        // counter.
                        SetTableAndAddSheet(ref shareUserSheet, ref usersBook, ref sheetCount);

                        Worksheet newSheet = new Worksheet();
                        shareUserRowNum = 1;

                        newSheet["A" + shareUserRowNum.ToString()] = new Cell(IL8NHelper._getstring(category, "S5", "Domain"));
                        newSheet["B" + shareUserRowNum.ToString()] = new Cell(IL8NHelper._getstring(category, "S21", "User"));
                        newSheet["C" + shareUserRowNum.ToString()] = new Cell(IL8NHelper._getstring(category, "S9", "Share"));
                        newSheet["D" + shareUserRowNum.ToString()] = new Cell(IL8NHelper._getstring(category, "S10", "Share Type"));
                        newSheet["E" + shareUserRowNum.ToString()] = new Cell(IL8NHelper._getstring(category, "S11", "Share Permissions"));
                        newSheet["F" + shareUserRowNum.ToString()] = new Cell(IL8NHelper._getstring(category, "S13", "Full Control"));
                        newSheet["G" + shareUserRowNum.ToString()] = new Cell(IL8NHelper._getstring(category, "S14", "Change"));
                        newSheet["H" + shareUserRowNum.ToString()] = new Cell(IL8NHelper._getstring(category, "S15", "Read"));

                        shareUserRowNum++;

                        // shareUserSheet is a ref parameter, so the caller now holds the new
                        // sheet, and its final SetTableAndAddSheet call closes this one.
                        shareUserSheet = newSheet;
                    }
                }

                // A user with no qualifying shares still gets one row with just the domain and
                // user name, leaving columns C to H empty.
                if (currentShareCount == 0)
                {
                    shareUserSheet["A" + shareUserRowNum.ToString()] = new Cell(domain.Name);
                    shareUserSheet["B" + shareUserRowNum.ToString()] = new Cell(d.UserName);
                    shareUserRowNum++;
                }
                
                userEntry++;
            }
        }
    }
}
