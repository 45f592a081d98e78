/*
 * Reads computer and package data from the assessment's SQLite database through the shared db
 * helper and holds static lookup tables and connection-string settings used elsewhere in the
 * class. The Linux query methods each build a SQL string, fill a DataTable with db.GetDataTable,
 * then walk the rows into a dictionary or list. Their Linux filter is the WHERE condition text
 * returned by NetworkLargeFullDetail2.MakeSearchTextForLinuxComputerList, appended to each query.
 * GetAllTableCounts runs ANALYZE and reads row estimates back from sqlite_stat1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NetworkDetectiveHelper;
using NetworkAssessment.linux;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData : IDisposable
    {
        /// <summary>
        /// Maps each Linux computer id in one domain to its name, first IPv4 address and chosen OS
        /// text. The domainId is appended into the SQL text as a number before the Linux condition.
        /// Each row's first IPv4 address is kept, or "" when none is found. The OS string is picked
        /// by NdHelper.GetBestComputerOs from five columns. DISTINCT applies to whole rows, so one
        /// id can come back twice with differing columns; ContainsKey keeps the first row seen for
        /// that id.
        /// </summary>
        public Dictionary<int, LinuxNameIpOs> GetLinuxComputerIdsAndNameIpOsDictForDomain(int domainId)
        {
            Dictionary<int, LinuxNameIpOs> idsAndOs = new Dictionary<int, LinuxNameIpOs>();

            string sql = "select distinct id, name, ipAddresses, os, caption, osversionfromregistry, osReleaseId, displayVersion from computers where domainId = " + domainId + " AND " + global::NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.MakeSearchTextForLinuxComputerList();

            DataTable dataTable = new DataTable();
            var kq = db.GetDataTable(sql, ref dataTable);
            foreach (DataRow row in dataTable.Rows)
            {
                int id = SQLiteDatabase.GetIntFromDataRow(row, "id");
                string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string ipAddresses = SQLiteDatabase.GetStringFromDataRow(row, "ipAddresses");
                string os = SQLiteDatabase.GetStringFromDataRow(row, "os");
                string caption = SQLiteDatabase.GetStringFromDataRow(row, "caption");
                string osversionfromregistry = SQLiteDatabase.GetStringFromDataRow(row, "osversionfromregistry");
                string osReleaseId = SQLiteDatabase.GetStringFromDataRow(row, "osReleaseId");
                string displayVersion = SQLiteDatabase.GetStringFromDataRow(row, "displayVersion");
                string ip = GetOnlyIpV4AddressesAsList(ipAddresses).FirstOrDefault();
                if (string.IsNullOrEmpty(ip))
                {
                    ip = "";
                }
                string bestOs = NdHelper.GetBestComputerOs(os, osversionfromregistry, caption, osReleaseId, displayVersion);

                LinuxNameIpOs linuxNameIpOs = new LinuxNameIpOs(name, ip, bestOs, id);
                if (!idsAndOs.ContainsKey(id))
                {
                    idsAndOs.Add(id, linuxNameIpOs);
                }
            }

            return idsAndOs;
        }
        /// <summary>
        /// Same row-to-LinuxNameIpOs mapping as the per-domain version, but over Linux computers in
        /// every domain. The first row per id wins.
        /// </summary>
        public Dictionary<int, LinuxNameIpOs> GetLinuxComputerIdsAndNameIpOsDict()
        {
            Dictionary<int, LinuxNameIpOs> idsAndOs = new Dictionary<int, LinuxNameIpOs>();

            string sql = "select distinct id, name, ipAddresses, os, caption, osversionfromregistry, osReleaseId, displayVersion from computers where " + global::NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.MakeSearchTextForLinuxComputerList();

            DataTable dataTable = new DataTable();
            var kq = db.GetDataTable(sql, ref dataTable);
            foreach (DataRow row in dataTable.Rows)
            {
                int id = SQLiteDatabase.GetIntFromDataRow(row, "id");
                string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string ipAddresses = SQLiteDatabase.GetStringFromDataRow(row, "ipAddresses");
                string os = SQLiteDatabase.GetStringFromDataRow(row, "os");
                string caption = SQLiteDatabase.GetStringFromDataRow(row, "caption");
                string osversionfromregistry = SQLiteDatabase.GetStringFromDataRow(row, "osversionfromregistry");
                string osReleaseId = SQLiteDatabase.GetStringFromDataRow(row, "osReleaseId");
                string displayVersion = SQLiteDatabase.GetStringFromDataRow(row, "displayVersion");
                string ip = GetOnlyIpV4AddressesAsList(ipAddresses).FirstOrDefault();
                if (string.IsNullOrEmpty(ip))
                {
                    ip = "";
                }
                string bestOs = NdHelper.GetBestComputerOs(os, osversionfromregistry, caption, osReleaseId, displayVersion);

                LinuxNameIpOs linuxNameIpOs = new LinuxNameIpOs(name, ip, bestOs, id);
                if (!idsAndOs.ContainsKey(id))
                {
                    idsAndOs.Add(id, linuxNameIpOs);
                }
            }

            return idsAndOs;
        }

        /// <summary>
        /// Returns each computerId that has at least one row in linuxPackages. No Linux filter on
        /// the computers table is applied here. The list keeps the order rows come back in.
        /// </summary>
        public List<int> GetLinuxComputerIdsWithLinuxPackages()
        {
            List<int> filteredComputerIds = new List<int>();
            string sql = "select distinct computerId from linuxPackages";

            DataTable dataTable = new DataTable();
            var kq = db.GetDataTable(sql, ref dataTable);
            foreach (DataRow row in dataTable.Rows)
            {
                int id = SQLiteDatabase.GetIntFromDataRow(row, "computerId");
                // DISTINCT already removes repeats, so this check only keeps the list unique if
                // duplicates still reach it.
                if (!filteredComputerIds.Contains(id))
                {
                    filteredComputerIds.Add(id);
                }
            }

            return filteredComputerIds;
        }

        /// <summary>
        /// Returns ids of all computers matching the Linux condition, across all domains, without
        /// duplicates and in query order.
        /// </summary>
        public List<int> GetLinuxComputerIds()
        {
            List<int> filteredComputerIds = new List<int>();
            string sql = "select id from computers where " + global::NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.MakeSearchTextForLinuxComputerList();

            DataTable dataTable = new DataTable();
            var kq = db.GetDataTable(sql, ref dataTable);
            foreach (DataRow row in dataTable.Rows)
            {
                int id = SQLiteDatabase.GetIntFromDataRow(row, "id");
                if (!filteredComputerIds.Contains(id))
                {
                    filteredComputerIds.Add(id);
                }
            }

            return filteredComputerIds;
        }

        /// <summary>
        /// True only when text equals NO_DOMAIN_KEY or OTHER_KEY, ignoring case. Null or empty text
        /// returns false before any comparison.
        /// </summary>
        public static bool IsOtherOrNoDomainKey(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            if (text.ToUpper().Equals(NO_DOMAIN_KEY, StringComparison.CurrentCultureIgnoreCase)
                || text.Equals(OTHER_KEY, StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Estimates row counts per table. ANALYZE main refreshes sqlite_stat1, and the following
        /// SELECT reads it in the same call.
        /// </summary>
        public Dictionary<string, int> GetAllTableCounts()
        {
            Dictionary<string, int> countByTableName = new Dictionary<string, int>();
            string sql = "ANALYZE main; select * from sqlite_stat1;";

            DataTable dataTable = new DataTable();
            var kq = db.GetDataTable(sql, ref dataTable);
            foreach (DataRow row in dataTable.Rows)
            {
                string tableName = SQLiteDatabase.GetStringFromDataRow(row, "tbl");
                string stat = SQLiteDatabase.GetStringFromDataRow(row, "stat");
                // The first space-separated number of stat is taken as the count: "1200 3" gives
                // 1200. If it does not parse, TryParse leaves count at 0.
                int.TryParse(stat.Split(' ')[0], out int count);

                // A table can have several sqlite_stat1 rows, one per index, so the indexer
                // overwrites and the last row read for that table is kept.
                countByTableName[tableName] = count;
            }

            return countByTableName;
        }

        private static string category = "SQLiteGlobal";
        /// <summary>
        /// Entries are stored in lowercase. A case-sensitive Contains check therefore only matches
        /// names that were lowercased first.
        /// </summary>
        public static List<string> genericGroupNames = new List<string>()
        {
            "everyone",
            "nt authority\\authenticated users",
            "vordefiniert\\benutzer",
            "vordefiniert\\administratoren"
        };
        /// <summary>
        /// Keys are the decimal chassis codes as strings, so "7" maps to "Tower". A code outside
        /// 1–24, such as "25", has no key. The indexer would throw on it, so TryGetValue or
        /// ContainsKey is needed for unknown codes.
        /// </summary>
        public static Dictionary<string, string> enclosureTypes = new Dictionary<string, string>()
        {
            {"1", "Other"},
            {"2", "Unknown"},
            {"3", "Desktop"},
            {"4", "Low Profile Desktop"},
            {"5", "Pizza Box"},
            {"6", "Mini Tower"},
            {"7", "Tower"},
            {"8", "Portable"},
            {"9", "Laptop"},
            {"10", "Notebook"},
            {"11", "Hand Held"},
            {"12", "Docking Station"},
            {"13", "All in One"},
            {"14", "Sub Notebook"},
            {"15", "Space-Saving"},
            {"16", "Lunch Box"},
            {"17", "Main System Chassis"},
            {"18", "Expansion Chassis"},
            {"19", "SubChassis"},
            {"20", "Bus Expansion Chassis"},
            {"21", "Peripheral Chassis"},
            {"22", "Storage Chassis"},
            {"23", "Rack Mount Chassis"},
            {"24", "Sealed-Case PC"},
        };
        //                     public uint16    AdapterType;
        //                      0x00000000    Ethernet Adapter                                     NONOWNED
        //                      0x00000001    Token Ring Adapter                                   NONOWNED
        //                      0x00000002    Fiber Distributed Data Interface (FDDI) Adapter      NONOWNED
        //                      0x00000003    Wide Area Network (WAN) Adapter                      NONOWNED
        //                      0x00000004    LocalTalk Adapter                                    NONOWNED
        //                      0x00000005    EthernetTM using DIX Header Format                   NONOWNED
        //                      0x00000006    ArcNet Adapter                                       NONOWNED
        //                      0x00000007    ArcNet (878.2) Adapter                               NONOWNED
        //                      0x00000008    ATM Adapter                                          NONOWNED
        //                      0x00000009    Wireless Adapter                                     NONOWNED
        //                      0x0000000A    Infrared Wireless Adapter                            NONOWNED
        //                      0x0000000B    Bpc Adapter                                          NONOWNED
        //                      0x0000000C    CoWan Adapter                                        NONOWNED
        //                      0x0000000D    1394 Adapter                                         NONOWNED
        //                      0x0000000E    - 0x0000FFFF    Reserved (Do Not Use)
        public static Dictionary<string, string> adapterTypeIds = new Dictionary<string, string>()
        {
            {"0", "Ethernet"},
            {"1", "Token Ring"},
            {"2", "Fiber Distributed Data Interface"},
            {"3", "Wide Area Network"},
            {"4", "LocalTalk"},
            {"5", "Ethernet using DIX"},
            {"6", "ARCNET"},
            {"7", "ARCNET (878.2)"},
            {"8", "ATM"},
            {"9", "Wireless"},
            {"10", "Infrared Wireless"},
            {"11", "Bpc"},
            {"12", "CoWan"},
            {"13", "1394"},
        };
        public static string dbpwd = "<DB_PASSWORD>";

        /// <summary>
        /// Bit flags that can be combined, for example Disks | Nics = 128 + 4 = 132. All is its own
        /// bit (256), not the union of the other members, so a test for one part does not match All
        /// unless code checks All separately. None is 0 and sets no bit.
        /// </summary>
        [Flags]
        public enum ComputerParts
        {
            All = 1 << 8,
            Disks = 1 << 7,
            MacOSMountPoints = 1 << 6,
            MemoryBanks = 1 << 5,
            Cpus = 1 << 4,
            SystemSlots = 1 << 3,
            Nics = 1 << 2,
            Shares = 1 << 1,
            Base = 1 << 0,
            None = 0,
        }

        /// <summary>
        /// Connection options shared by both strings. FailIfMissing=True makes opening a
        /// nonexistent database file fail instead of creating one. Pooling allows up to 200
        /// connections, and the timeout is 120 seconds. Journal Mode=Off runs without a rollback
        /// journal, while Synchronous=Full keeps full syncing to disk.
        /// </summary>
        public static string extraDbParamsNoPwd = "FailIfMissing=True; Connection Timeout=120;Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;";
        /// <summary>
        /// The same options as extraDbParamsNoPwd plus a Password entry built from dbpwd when the
        /// class is initialized. A later change to dbpwd does not update this string.
        /// </summary>
        public static string extraDbParams = "FailIfMissing=True; Connection Timeout=120;Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;Password=" + dbpwd;
    }
}
