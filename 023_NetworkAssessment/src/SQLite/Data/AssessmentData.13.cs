/*
 * Reads encryption and logon-event data from the SQLite assessment database and turns it into
 * report objects. For encryption, GetComputerEncryptionData merges the encryption types from the
 * encryptionDetected, service and encryptedDrives lookups. It then loads the computer row, builds
 * the drive and volume lists through SetComputerEncryptionDrives, and adds encrypted folders and
 * files. If it has found no encryption text, it falls back to a placeholder string. The logon
 * methods query logonEvents, skipping event id 4648 and keeping only a fixed set of logon types.
 * They group, count or list the matches per computer or user, and they set 7-day and 30-day
 * retention flags by measuring the oldest event against the runDate field. All methods share the
 * db, _databaseHelper and runDate members of this partial class.
 */
using NetworkAssessment.SQLite.Data.Interfaces;
using NetworkAssessment.SQLite.Data.DTOs;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace NetworkAssessment.SQLite.Data
{
    /// <summary>
    /// Class allowing data access to SQLite created by NetworkDetective and optimized
    /// for use with spreadsheets,reports,and HC monitoring.
    /// </summary>
    public partial class AssessmentData : IDisposable
    {
        #region AssessmentData

        /// <summary>
        /// Get Encryption data for given Computer.
        /// </summary>
        /// <param name="computerId">Id of computer to get encryption data for.</param>
        /// <returns></returns>
        public ComputerEncryption GetComputerEncryptionData(int computerId)
        {
            // The encryptedFolders query below filters on computerId, so CreateIndexIfNotExists is
            // called for that column before the query runs.
            _databaseHelper.CreateIndexIfNotExists("encryptedFolders", "computerId");

            ComputerEncryption ret = new ComputerEncryption();
            // The three encryption sources are read before any drive work because
            // SetComputerEncryptionDrives needs both hasEncryption and the filled
            // DetectedEncryption list.
            HashSet<string> services = GetEncyptionByServices(computerId);
            List<string> encryptionTypes = GetEncryptionDetected(computerId);
            SortedDictionary<String, String> volumeEncryption = GetDriveEncryption(computerId);
            // hasEncryption is true if any of the three sources returned at least one entry.
            // SetComputerEncryptionDrives uses it to choose between "Unknown" and "None" for
            // volumes that have no per-drive value.
            bool hasEncryption = services.Any() || encryptionTypes.Count > 0 || volumeEncryption.Count > 0;
            // Union and Distinct collapse repeats across the three sources. For example, if both
            // encryptionDetected and the drive map contain "BitLocker", the type appears once in
            // DetectedEncryption.
            ret.DetectedEncryption.AddRange(encryptionTypes.Union(services).Union(volumeEncryption.Values).Distinct());
            ret.ComputerId = computerId;

            DataTable table = new DataTable();
            // computerId is an int, so the concatenated text is always a plain number.
            db.GetDataTable("SELECT name, localRun FROM computers WHERE id = " + computerId, ref table);
            // If the computer row is missing, ComputerName stays at its default and LocalRun stays
            // false, so an empty result later falls to the "cannot be determined" text.
            if (table.Rows.Count > 0)
            {
                DataRow row = table.Rows[0];
                ret.ComputerName = SQLiteDatabase.GetStringFromDataRow(row, 0);
                // LocalRun is true only when the stored text is exactly "True". Any other text,
                // such as "true" or "1", counts as false.
                ret.LocalRun = SQLiteDatabase.GetStringFromDataRow(row, 1) == "True";
            }

            // The dictionary is created fresh for each computer, so physical drives are
            // deduplicated only within this one call.
            var physicalDriveDictionary = new Dictionary<int, PhysicalDrive>();
            // This call must come after DetectedEncryption is filled, because volumes without
            // their own entry take "FileVault" when that type is in the list.
            SetComputerEncryptionDrives(ref ret, ref physicalDriveDictionary, volumeEncryption, hasEncryption, computerId);

            // Check all Encrypted Folders for this computer and eliminate any child folders of already existing folders.
            List<string> parentFolders = new List<string>();
            DataTable folderTable = new DataTable();
            // Rows come back in whatever order the table returns them, and the parent check below
            // depends on that order.
            db.GetDataTable("select path, encryptionType from encryptedFolders where computerId = " + computerId, ref folderTable);
            foreach (DataRow row in folderTable.Rows)
            {
                string path = SQLiteDatabase.GetStringFromDataRow(row, "path");
                // The flag is true when no earlier kept folder is an ancestor of this path. Adding
                // "\\" to the ancestor keeps siblings apart: with C:\Data kept, C:\Data\Sub is
                // dropped but C:\DataX is kept. A child that appears before its parent in row
                // order is still kept.
                bool hasParent = !parentFolders.Any(s => path.StartsWith(s + "\\"));
                if (hasParent)
                {
                    parentFolders.Add(path);
                    string encType = SQLiteDatabase.GetStringFromDataRow(row, "encryptionType");
                    var ef = new EncryptedFolder() { FolderPath = path, Encryption = encType};
                    // A folder row is marked "YES" when its encryptionType is non-empty and "NO"
                    // otherwise. The row is still listed either way.
                    ef.Encrypted = string.IsNullOrEmpty(encType) ? "NO" : "YES";
                    ret.EncryptedFolders.Add(ef);
                }
            }

            // Files are not deduplicated by folder, so a file inside a listed encrypted folder
            // still appears in EncryptedFiles.
            List<EncryptedFile> encryptedFiles = CheckEncryptedFilesForComputer(computerId);
            ret.EncryptedFiles.AddRange(encryptedFiles);
            // This fallback runs only when none of the three type sources returned anything. It
            // then takes the distinct encryption values from the folders and files gathered above.
            if (!ret.DetectedEncryption.Any())
            {
                // Collect a list of distinct encryption.
                IEnumerable<string> enfolderEncryption = ret.EncryptedFolders.Select(ef => ef.Encryption).Distinct();
                IEnumerable<string> encFileEncryption = ret.EncryptedFiles.Select(encFile => encFile.Encryption).Distinct();
                ret.DetectedEncryption.AddRange(enfolderEncryption.Union(encFileEncryption));
            }

            // make sure there is something in the detected encryption text.
            if (!ret.DetectedEncryption.Any())
            {
                // It's not set for anything. Was this a local run? If it was, say NO encryption was found.
                if (ret.LocalRun)
                {
                    // A local run means the data was collected on the machine itself, so an empty
                    // result is reported as no encryption rather than as unknown.
                    ret.DetectedEncryption.Add(GetNoEncryptionDetectedString());
                }
                else
                {
                    ret.DetectedEncryption.Add(GetEncryptionCannotBeDeterminedString());
                }
            }

            return ret;
        }

        /// <summary>
        /// Helper method to find and add PhysicalDrive and Volume objects to a ComputerEncryption object.
        /// </summary>
        /// <param name="ce">The ComputerEncryption object to add any found physical and volume drives to.</param>
        /// <param name="physicalDriveDictionary">Used to reference or store any new PhysicalDrives added to Ce.</param>
        /// <param name="volumeEncryption">SortedDictionary of volume encryption data detected for Computer.</param>
        /// <param name="hasEncryption">A boolean stating if the computer has any type of encryption at all.</param>
        /// <param name="computerId">Id of computer being processed.</param>
        public void SetComputerEncryptionDrives(ref ComputerEncryption ce, ref Dictionary<int, PhysicalDrive> physicalDriveDictionary, SortedDictionary<String, String> volumeEncryption, bool hasEncryption, int computerId)
        {
            // All three tables in the join are filtered on computerId, so each gets
            // CreateIndexIfNotExists before the query.
            _databaseHelper.CreateIndexIfNotExists("disks", "computerId");
            _databaseHelper.CreateIndexIfNotExists("logicalDiskToPartition", "computerId");
            _databaseHelper.CreateIndexIfNotExists("physicalDisks", "computerId");
            DataTable table = new DataTable();

            // DISTINCT removes exact duplicate rows produced by the joins. A volume can still
            // appear more than once if it maps to several physical disks.
            string query = "SELECT distinct d.drive, d.volumeName, d.driveType, p.diskIndex, p.model, p.serialNumber, p.mediaType ";
            query += "FROM disks d ";
            // This links a logical disk to a partition row when the partition's dependent text
            // contains the drive in double quotes. For example, drive C: matches a dependent
            // containing "C:".
            query += "LEFT JOIN logicalDiskToPartition l ON (l.computerId = d.computerId AND l.dependent LIKE '%\"' || d.drive || '\"%')";
            // This links the partition to a physical disk when the antecedent text contains '#'
            // followed by diskIndex and a comma. For example, diskIndex 0 matches "#0,". Both
            // joins are LEFT JOINs, so a disk with no match still yields a row with null disk
            // columns.
            query += "LEFT JOIN physicalDisks p ON (p.computerId = d.computerId AND l.antecedent LIKE '%#' || p.diskIndex || ',%')";
            query += "WHERE d.computerId = " + computerId;

            db.GetDataTable(query, ref table);
            foreach (DataRow row in table.Rows)
            {
                string drive = SQLiteDatabase.GetStringFromDataRow(row,0);
                string volumeName = SQLiteDatabase.GetStringFromDataRow(row,1);
                string driveType = SQLiteDatabase.GetStringFromDataRow(row,2);

                // Column 3 is p.diskIndex. It is null when the LEFT JOINs found no physical disk,
                // and in that case only a Volume is built for the row.
                if (row[3] != null && row[3] != DBNull.Value)
                {
                    PhysicalDrive pd = new PhysicalDrive();
                    pd.DiskId = SQLiteDatabase.GetIntFromDataRow(row, 3);
                    pd.Model = SQLiteDatabase.GetStringFromDataRow(row, 4);
                    pd.SerialNumber = SQLiteDatabase.GetStringFromDataRow(row, 5);
                    pd.Type = SQLiteDatabase.GetStringFromDataRow(row, 6);
                    // The first row for a disk index creates the PhysicalDrive and adds it to ce.
                    // Later rows reuse that stored instance, so all of a disk's volume letters
                    // build up on one object.
                    if (!physicalDriveDictionary.ContainsKey(pd.DiskId))
                    {
                        physicalDriveDictionary.Add(pd.DiskId, pd);
                        ce.PhysicalDrives.Add(pd);
                    }
                    else
                    {
                        pd = physicalDriveDictionary[pd.DiskId];
                    }
                    // This keeps each drive letter once per physical drive, even when the joins
                    // return the same pairing twice.
                    if (!pd.VolumeDrives.Contains(drive))
                    {
                        pd.VolumeDrives.Add(drive);
                    }
                }
                Volume vol = new Volume { Drive = drive, Label = volumeName, Type = driveType };
                // Volume encryption is chosen in a fixed order. A protected entry from
                // GetDriveEncryption comes first, then "FileVault" if that type was detected
                // anywhere, then "Unknown" if any encryption exists. Otherwise the volume gets
                // "None".
                if (volumeEncryption.ContainsKey(drive))
                {
                    vol.Encryption = volumeEncryption[drive];
                }
                else if (ce.DetectedEncryption.Contains("FileVault"))
                {
                    vol.Encryption = "FileVault";
                }
                else if (hasEncryption)
                {
                    vol.Encryption = "Unknown";
                }
                else 
                {
                    vol.Encryption = "None";
                }
                // Contains relies on Volume's equality, and it is the only check against adding
                // the same volume twice for rows that repeat a drive.
                if (!ce.Volumes.Contains(vol))
                {
                    ce.Volumes.Add(vol);
                }
            }
        }

        /// <summary>
        /// Get encryption data for each computer that exists in the given domain.
        /// </summary>
        /// <param name="domainId">DomainId to get encryption data for.</param>
        /// <returns></returns>
        public List<ComputerEncryption> GetComputerEncryptionDataForDomain(int domainId)
        {
            var retData = new List<ComputerEncryption>();
            // The filter text is passed to GetComputerIds as a condition, so the ids come back
            // ordered by computer name and the result list keeps that order.
            List<int> computerIds = GetComputerIds("domainId = " + domainId + " order by name");

            foreach (var compId in computerIds)
            {
                // Each computer runs the full encryption lookup, including its own queries and
                // index checks, so the cost grows with the number of computers in the domain.
                var compEncData = GetComputerEncryptionData(compId);
                // If computer has any encryption data whatsoever, add it to results.
                if (compEncData.Volumes.Count > 0 || compEncData.PhysicalDrives.Count > 0 || compEncData.EncryptedFolders.Count > 0 || compEncData.EncryptedFiles.Count > 0)
                {
                    retData.Add(compEncData);
                }
            }

            return retData;
        }

        /// <summary>
        /// Get list of removable drives (drives of type 'removable') that are not encrypted.
        /// </summary>
        /// <returns></returns>
        public List<EncryptedDrive> GetRemovableUnencryptedDrives()
        {
            List<EncryptedDrive> removables = new List<EncryptedDrive>();
            DataTable table = new DataTable();
            // This selects removable drives whose encryptionMethod is 0. It differs from
            // GetRemovableDrives only in this extra condition.
            db.GetDataTable("select * from encryptedDrives where driveType='removable' and encryptionMethod = 0", ref table);
            foreach(DataRow row in table.Rows)
            {
                EncryptedDrive rem = new EncryptedDrive();
                int computerId = SQLiteDatabase.GetIntFromDataRow(row, "computerId");
                string drive = SQLiteDatabase.GetStringFromDataRow(row, "drive");
                string driveType = SQLiteDatabase.GetStringFromDataRow(row, "driveType");
                string volumeName = SQLiteDatabase.GetStringFromDataRow(row, "volumeName");
                // encryptionMethod and protectionStatus are read as strings and copied onto the
                // result as text.
                string encMethod = SQLiteDatabase.GetStringFromDataRow(row, "encryptionMethod");
                string protStat = SQLiteDatabase.GetStringFromDataRow(row, "protectionStatus");
                string encType = SQLiteDatabase.GetStringFromDataRow(row, "encryptionType");
                Computer comp = null;
                try
                {
                    // GetComputerDetails runs once for every drive row, so a computer with several
                    // removable drives is loaded several times.
                    comp = GetComputerDetails(computerId, ComputerParts.All);
                }
                catch
                {
                    // Computer was not assessed thoroughly enough to retrieve details.
                }
                rem.ComputerId = computerId;
                rem.Drive = drive;
                rem.DriveType = driveType;
                rem.VolumeName = volumeName;
                rem.EncryptionMethod = encMethod;
                rem.ProtectionStatus = protStat;
                rem.EncryptionType = encType;
                rem.Computer = comp;
                removables.Add(rem);
            }

            return removables;
        }

        /// <summary>
        /// Get list of removable drives (drives of type 'removable').
        /// </summary>
        /// <returns></returns>
        public List<EncryptedDrive> GetRemovableDrives()
        {
            List<EncryptedDrive> removables = new List<EncryptedDrive>();
            DataTable table = new DataTable();
            // This returns every removable drive row, whatever its encryption state, and maps each
            // row the same way GetRemovableUnencryptedDrives does.
            db.GetDataTable("select * from encryptedDrives where driveType='removable'", ref table);
            foreach (DataRow row in table.Rows)
            {
                EncryptedDrive rem = new EncryptedDrive();
                int computerId = SQLiteDatabase.GetIntFromDataRow(row, "computerId");
                string drive = SQLiteDatabase.GetStringFromDataRow(row, "drive");
                string driveType = SQLiteDatabase.GetStringFromDataRow(row, "driveType");
                string volumeName = SQLiteDatabase.GetStringFromDataRow(row, "volumeName");
                string encMethod = SQLiteDatabase.GetStringFromDataRow(row, "encryptionMethod");
                string protStat = SQLiteDatabase.GetStringFromDataRow(row, "protectionStatus");
                string encType = SQLiteDatabase.GetStringFromDataRow(row, "encryptionType");
                Computer comp = null;
                try
                {
                    // As in GetRemovableUnencryptedDrives, a failed lookup leaves Computer null
                    // instead of stopping the list.
                    comp = GetComputerDetails(computerId, ComputerParts.All);
                }
                catch
                {
                    // Computer was not assessed thoroughly enough to retrieve details.
                }
                rem.ComputerId = computerId;
                rem.Drive = drive;
                rem.DriveType = driveType;
                rem.VolumeName = volumeName;
                rem.EncryptionMethod = encMethod;
                rem.ProtectionStatus = protStat;
                rem.EncryptionType = encType;
                rem.Computer = comp;
                removables.Add(rem);
            }

            return removables;
        }

        /// <summary>
        /// Get all Encryption Type's * NetworkDetective Detected * for a given Computer Id.
        /// </summary>
        /// <param name="computerId"></param>
        /// <returns></returns>
        public List<String> GetEncryptionDetected(int computerId)
        {
            _databaseHelper.CreateIndexIfNotExists("encryptionDetected", "computerId");
            List<String> retList = new List<String>();
            DataTable table = new DataTable();
            // Repeated types are kept as returned. GetComputerEncryptionData removes duplicates
            // later through Union and Distinct.
            db.GetDataTable("select encryptionType from encryptionDetected where computerId = " + computerId, ref table);
            foreach (DataRow row in table.Rows)
            {
                string encType = SQLiteDatabase.GetStringFromDataRow(row, 0);
                retList.Add(encType);
            }

            return retList;
        }

        #endregion

        #region DomainUsers report

        /// <summary>
        /// This is used in the weird domain users report
        /// </summary>
        /// <param name="onlyOnesWithAFailedAttempt">whether to only get ones with failed login attempts</param>
        /// <returns></returns>
        public Dictionary<string, int> GetComputerIdsWithLogonEventsForDomain(int domainId, bool onlyOnesWithAFailedAttempt = true)
        {
            // Keyed by display name rather than id, so two computers that resolve to the same best
            // name end up as one entry.
            var data = new Dictionary<string, int>();

            // The default query keeps any computer with a qualifying logon event, meaning one with
            // logon type 2, 3, 7, 8, 9, 10 or 11, or an 'empty' type from a winlogon.exe process.
            // Event 4648 is excluded.
            string query = "select distinct a.computerId, b.name, b.wmiComputerName, b.rrComputerName from logonEvents as a join computers as b on (a.computerId = b.id AND b.domainId = " + domainId + ") where eventId <> 4648 and (logonType = 2 or logonType = 3 or logonType = 7 or logonType = 8 or logonType = 9 or logonType = 10 or logonType = 11 or (logonType = 'empty' and processName like '%winlogon.exe')) order by b.name COLLATE NOCASE";
            // The failed-only variant also excludes event ids 528, 540 and 4624, which
            // GetLogonEventsForUser treats as non-failed.
            if (onlyOnesWithAFailedAttempt)
                query = "select distinct a.computerId, b.name, b.wmiComputerName, b.rrComputerName from logonEvents as a join computers as b on (a.computerId = b.id AND b.domainId = " + domainId + ") where eventId <> 528 and eventId <> 540 and eventId <> 4624 and eventId <> 4648 and (logonType = 2 or logonType = 3 or logonType = 7 or logonType = 8 or logonType = 9 or logonType = 10 or logonType = 11 or (logonType = 'empty' and processName like '%winlogon.exe')) order by b.name COLLATE NOCASE";

            // Get our data from the DB
            DataTable table = new DataTable();
            string error = db.GetDataTable(query, ref table);

            foreach (DataRow row in table.Rows)
            {
                int compId = SQLiteDatabase.GetIntFromDataRow(row, 0);
                string compName = SQLiteDatabase.GetStringFromDataRow(row, 1);
                string wmiName = SQLiteDatabase.GetStringFromDataRow(row, 2);
                string rrName = SQLiteDatabase.GetStringFromDataRow(row, 3);
                // GetBestComputerName picks one of the three stored names. Because rows are
                // ordered by name without regard to case, the first computer in that order wins
                // when two share a best name.
                string bestComputerName = GetBestComputerName(compName, wmiName, rrName);
                if (!data.ContainsKey(bestComputerName))
                    data.Add(bestComputerName, compId);
            }

            return data;
        }

        public void GetLogonEventsForComputer(string domainName, string computerName, ref List<LogonEvent> allLogonEvents)
        {
            // The caller's list is replaced, not appended to, so anything it held before is
            // discarded.
            allLogonEvents = new List<LogonEvent>();
            string query = string.Empty;

            if (String.IsNullOrEmpty(domainName))
            {
                // With no domain name, the computer name is matched as a substring, so "PC1" also
                // matches "PC10". The domain condition comes from
                // GetWhereClauseDomainIdEqualsNegativeOne.
                query = "select a.* from logonEvents as a join computers as b on ( a.computerId = b.Id) where a.eventId <> 4648 and b.name like '%" + EscapeSqlText(computerName) + "%' and " + GetWhereClauseDomainIdEqualsNegativeOne();
            }
            else
            {
                // With a domain name, both the computer and domain names are matched as substrings
                // through LIKE with wildcards on each side.
                query = "select a.* from logonEvents as a join computers as b on ( a.computerId = b.Id) join domains as c on ( b.domainId = c.id ) where a.eventId <> 4648 and b.name like '%" + EscapeSqlText(computerName) + "%' and c.name like '%" + EscapeSqlText(domainName) + "%' ";
            }

            // Get our data from the DB
            bool hasError = false;
            DataTable table = new DataTable();
            string error = db.GetDataTable(query, ref table);
            foreach (DataRow row in table.Rows)
            {
                // The LogonEvent constructor reports problems through hasError, and a row is added
                // only when hasError is false after construction.
                LogonEvent logonEvent = new LogonEvent(row, ref hasError);
                if (!hasError)
                {
                    allLogonEvents.Add(logonEvent);
                }
            }
        }

        public Dictionary<int, Dictionary<string, List<LogonEvent>>> GetLogonEventsForUser(int userId, bool renameNoDomainToOther = true)
        {
            // Do some prep work to get the data we need from the DB.
            var logonEvents = new Dictionary<int, Dictionary<string, List<LogonEvent>>>();
            User user = GetUserById(userId);
            string accountName = user.UserName;
            // The user's domain is matched under both its full and its short name, because
            // logonEvents may record either form in accountDomain.
            string accountDomain = GetDomainName((user.DomainId.ToString() ?? ""), renameNoDomainToOther);
            string accountDomainShort = GetDomainShortName(user.DomainId, renameNoDomainToOther);

            // Get our data from the DB
            string query = "select accountName, accountDomain, logonType, count, countLastDay, countLastWeek, eventId, computerId, id from logonEvents where accountName = '" + EscapeSqlText(accountName) + "' and accountDomain in ('" + EscapeSqlText(accountDomain) + "','" + EscapeSqlText(accountDomainShort) + "') "
                + " and eventId <> 4648 and (logonType = 2 or logonType = 3 or logonType = 7 or logonType = 8 or logonType = 9 or logonType = 10 or logonType = 11 or (logonType = 'empty' and processName like '%winlogon.exe')) order by accountDomain COLLATE NOCASE, accountName COLLATE NOCASE"; ;
            DataTable table = new DataTable();
            string error = db.GetDataTable(query, ref table);

            // Loop through all these rows to create logon events.
            foreach (DataRow row in table.Rows)
            {
                LogonEvent le = new LogonEvent();
                le.AccountName = SQLiteDatabase.GetStringFromDataRow(row, 0);
                le.accountDomain = SQLiteDatabase.GetStringFromDataRow(row, 1);
                le.logonType = SQLiteDatabase.GetStringFromDataRow(row, 2);
                le.Count = SQLiteDatabase.GetIntFromDataRow(row, 3);
                le.countLastDay = SQLiteDatabase.GetIntFromDataRow(row, 4);
                le.countLastWeek = SQLiteDatabase.GetIntFromDataRow(row, 5);
                le.eventId = SQLiteDatabase.GetIntFromDataRow(row, 6);
                le.ComputerId = SQLiteDatabase.GetIntFromDataRow(row, 7);
                le.Id = SQLiteDatabase.GetIntFromDataRow(row, 8);

                // This change happens before the failed test and the bucket choice below, so an
                // 'empty' winlogon event is treated in both as type 10 and filed under REMOTE.
                if (le.logonType == "empty") le.logonType = "10"; // Default to remote.

                // An event is failed when its id is not 528, 540 or 4624 and its type is one of
                // the kept logon types. For example, any other id with logonType "3" is marked
                // failed and filed under NETWORK.
                if (le.eventId != 528 && le.eventId != 540 && le.eventId != 4624 && (le.logonType == "2" || le.logonType == "3" || le.logonType == "7" || le.logonType == "8" || le.logonType == "9" || le.logonType == "10" || le.logonType == "11"))
                {
                    le.failed = true;
                }

                // Each computer seen gets all three buckets, INTERACTIVE, REMOTE and NETWORK, even
                // if some of them stay empty. Callers can therefore index the three keys without
                // checking.
                if (!logonEvents.ContainsKey(le.ComputerId))
                {
                    logonEvents.Add(le.ComputerId, new Dictionary<string, List<LogonEvent>>());
                }

                if (!logonEvents[le.ComputerId].ContainsKey("INTERACTIVE"))
                {
                    logonEvents[le.ComputerId].Add("INTERACTIVE", new List<LogonEvent>());
                }
                if (!logonEvents[le.ComputerId].ContainsKey("REMOTE"))
                {
                    logonEvents[le.ComputerId].Add("REMOTE", new List<LogonEvent>());
                }
                if (!logonEvents[le.ComputerId].ContainsKey("NETWORK"))
                {
                    logonEvents[le.ComputerId].Add("NETWORK", new List<LogonEvent>());
                }

                // Types 2, 7 and 11 go to INTERACTIVE, type 10 to REMOTE, and types 3, 8 and 9 to
                // NETWORK. Every type the query keeps falls into exactly one bucket.
                if (le.logonType == "2" || le.logonType == "7" || le.logonType == "11")
                {
                    logonEvents[le.ComputerId]["INTERACTIVE"].Add(le);
                }
                else if (le.logonType == "10")
                {
                    logonEvents[le.ComputerId]["REMOTE"].Add(le);
                }
                else if (le.logonType == "3" || le.logonType == "8" || le.logonType == "9")
                {
                    logonEvents[le.ComputerId]["NETWORK"].Add(le);
                }
            }

            return logonEvents;
        }

        public bool UserHasSuccessfulInteractiveLogon(int userId, bool renameNoDomainToOther)
        {
            // Do some prep work to get the data we need from the DB.
            User user = GetUserById(userId);
            string accountName = user.UserName;
            // As in GetLogonEventsForUser, the account domain is matched under both its full and
            // its short name.
            string accountDomain = GetDomainName(user.DomainId.ToString(), renameNoDomainToOther);
            string accountDomainShort = GetDomainShortName(user.DomainId, renameNoDomainToOther);

            // Get our data from the DB
            string conditions = $"accountName = '{EscapeSqlText(accountName)}' AND accountDomain IN ('{EscapeSqlText(accountDomain)}','{EscapeSqlText(accountDomainShort)}') AND eventId IN (528, 540, 4624) AND logonType IN (2, 7, 11)";
            int result = 0;
            db.GetCountFromTable("logonEvents", conditions, ref result);
            // Returns true when at least one matching row exists. Zero rows, or no count returned,
            // gives false.
            return result > 0;
        }

        public void AddLineItemsTerminatedLoginAttemptDomain(ref List<string> lineItems, string userName, string domain, string namePart)
        {
            var machineNames = new List<string>();
            DataTable computerNames = new DataTable();

            // Clean the account name to remove the $ so we can properly check logins with $ and without
            string accountName = userName;
            // The $ is stripped only from the stored account names, inside the SQL, and both sides
            // are compared in upper case. For example, a stored "PC01$" matches a userName of
            // "pc01". accountDomain is compared as stored against the upper-cased domain argument.
            string query = "select distinct c.name, c.ipaddresses, b.computerid, b.accountname, b.accountdomain from computers as c join logonevents as b on (c.id = b.computerId) where logontype in (2,7,11,10,3,8,9) and UPPER(REPLACE(b.accountName, '$', '')) = UPPER('" + EscapeSqlText(accountName) + "') and b.accountDomain = UPPER('" + EscapeSqlText(domain) + "') ";
            // Rows whose domain is one of the three listed built-in domains are excluded, along
            // with event 4648.
            query += " and eventId <> 4648  and accountDomain != 'Font Driver Host' and accountDomain != 'Window Manager' and accountDomain != 'NT AUTHORITY' order by name, accountdomain, accountname";

            string error = db.GetDataTable(query, ref computerNames);

            // Collect the machine names for each record
            foreach (DataRow row in computerNames.Rows)
            {
                string trimmedName = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string ipAddresses = SQLiteDatabase.GetStringFromDataRow(row, "ipaddresses");
                // The computer's name is preferred. The stored ipaddresses text is used only when
                // the name is empty, and rows with neither are ignored.
                if (!String.IsNullOrEmpty(trimmedName))
                {
                    if (!machineNames.Contains(trimmedName))
                    {
                        machineNames.Add(trimmedName);
                    }
                }
                else if (!String.IsNullOrEmpty(ipAddresses))
                {
                    if (!machineNames.Contains(ipAddresses))
                    {
                        machineNames.Add(ipAddresses);
                    }

                }
            }

            // Add the string to the result if there were any machine names
            if (machineNames.Count > 0)
            {
                // For example, a namePart of "jsmith" with hosts A and B becomes "jsmith (A; B)".
                string addendum = " (" + String.Join("; ", machineNames) + ")";
                string namePartLocal = namePart + addendum;

                // An identical line already in the caller's list is not added again. If no
                // machines were found, the list is left unchanged.
                if (!lineItems.Contains(namePartLocal))
                {
                    lineItems.Add(namePartLocal);
                }
            }
        }

        public void AddLineItemsTerminatedLoginAttemptLocal(ref List<string> lineItems, string account, string cpuName, string namePart)
        {
            var machineNames = new List<string>();
            DataTable computerNames = new DataTable();

            // Clean the account name to remove the $ so we can properly check logins with $ and without
            string accountName = account;
            // This works like the domain version, except that rows are limited to the computer
            // whose stored name equals the upper-cased cpuName, not to a domain.
            string query = "select distinct c.name, c.ipaddresses, b.computerid, b.accountname, b.accountdomain from computers as c join logonevents as b on (c.id = b.computerId) where logontype in (2,7,11,10,3,8,9) and UPPER(REPLACE(b.accountName, '$', '')) = UPPER('" + EscapeSqlText(accountName) + "') and name = UPPER('" + EscapeSqlText(cpuName) + "') ";
            query += " and eventId <> 4648  and accountDomain != 'Font Driver Host' and accountDomain != 'Window Manager' and accountDomain != 'NT AUTHORITY' order by name, accountdomain, accountname";

            string error = db.GetDataTable(query, ref computerNames);

            // Add the CPU names
            foreach (DataRow row in computerNames.Rows)
            {
                string trimmedName = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string ipAddresses = SQLiteDatabase.GetStringFromDataRow(row, "ipaddresses");
                // The same fallback applies here: the computer name is used first, and ipaddresses
                // only when the name is empty.
                if (!String.IsNullOrEmpty(trimmedName))
                {
                    if (!machineNames.Contains(trimmedName))
                    {
                        machineNames.Add(trimmedName);
                    }
                }
                else if (!String.IsNullOrEmpty(ipAddresses))
                {
                    if (!machineNames.Contains(ipAddresses))
                    {
                        machineNames.Add(ipAddresses);
                    }
                }
            }

            // Add the string to the result if there were any machine names
            if (machineNames.Count > 0)
            {
                string addendum = " (" + String.Join("; ", machineNames) + ")";
                string namePartLocal = namePart + addendum;

                // The suffix is built as in the domain version, and a duplicate line is skipped.
                if (!lineItems.Contains(namePartLocal))
                {
                    lineItems.Add(namePartLocal);
                }
            }
        }

        public void HasLoginData(int computerId, ref bool has7DayData, ref bool has30DayData)
        {
            // Get our data from the DB
            string query = "select oldestTime from logonEvents where computerId = " + computerId + " and eventId <> 4648 and (logonType = 2 or logonType = 3 or logonType = 7 or logonType = 8 or logonType = 9 or logonType = 10 or logonType = 11 or (logonType = 'empty' and processName like '%winlogon.exe'))";
            DataTable table = new DataTable();
            db.GetDataTable(query, ref table);

            // With no rows, neither flag is written, so the caller's values stay as they were
            // passed in.
            if (table.Rows.Count > 0)
            {
                try
                {
                    // Default it to now in case the CPU time zone was configured wrong.
                    DateTime oldestLogonEvent = DateTime.Now;
                    foreach (DataRow row in table.Rows)
                    {
                        // If any row does not parse, DateTime.Parse throws, the catch below logs
                        // it, and the flags stay at whatever they held before the call.
                        DateTime currentDateTime = DateTime.Parse(SQLiteDatabase.GetStringFromDataRow(row, 0));
                        if (currentDateTime < oldestLogonEvent)
                        {
                            oldestLogonEvent = currentDateTime;
                        }
                    }
                    // Age is measured from runDate, not the current clock. For example, with
                    // runDate on day 40 and the oldest event on day 5, the age is 35 days and both
                    // flags are set.
                    var cutOffAge = runDate - oldestLogonEvent;

                    // The comparisons are strict. An age of exactly 30 days sets only has7DayData,
                    // and an age of exactly 7 days sets neither flag.
                    if (cutOffAge > TimeSpan.FromDays(30))
                    {
                        has30DayData = true;
                        has7DayData = true;
                    }
                    else if (cutOffAge > TimeSpan.FromDays(7))
                    {
                        has30DayData = false;
                        has7DayData = true;
                    }
                    else
                    {
                        has30DayData = false;
                        has7DayData = false;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }
        }

        public LoginRetentionDataByComputerId GetLoginRetentionDataByComputerId()
        {
            var result = new LoginRetentionDataByComputerId();
            var oldestEventTimeByComputerId = new Dictionary<int, DateTime>();

            // Get our data from the DB
            string query = "select oldestTime, computerId from logonEvents where  eventId <> 4648 and (logonType in ( 2, 3, 7, 8, 9, 10, 11)  or (logonType = 'empty' and processName like '%winlogon.exe'))";
            DataTable table = new DataTable();
            string error = db.GetDataTable(query, ref table);

            // From each row, extract the computerId and the logon time. Keep track of the oldest time (on the Computer config files its was unclear that the earliest record is the oldest) by Computer Id.
            foreach (DataRow row in table.Rows)
            {
                int computerId = SQLiteDatabase.GetIntFromDataRow(row, 1);
                DateTime thisRecordTime;
                // A time that cannot be parsed is set to runDate. That gives a zero age, so on its
                // own such a row yields false for both flags.
                if (!DateTime.TryParse(SQLiteDatabase.GetStringFromDataRow(row, 0), out thisRecordTime))
                {
                    // Could not determine datetime? Set it to the run date.
                    thisRecordTime = runDate;
                }

                // This keeps the earliest parsed time for each computer, however the rows are
                // ordered.
                if (!oldestEventTimeByComputerId.ContainsKey(computerId) || oldestEventTimeByComputerId[computerId] > thisRecordTime)
                {
                    oldestEventTimeByComputerId[computerId] = thisRecordTime;
                }
            }

            // Calc difference from the run date for each computer and set values.
            foreach (var computerId in oldestEventTimeByComputerId.Keys)
            {
                // The thresholds match HasLoginData: more than 30 days sets both flags, more than
                // 7 days sets only the 7-day flag, and anything else sets neither. Computers with
                // no qualifying events get no entry in either dictionary.
                var diff = runDate - oldestEventTimeByComputerId[computerId];
                if (diff > TimeSpan.FromDays(30))
                {
                    result.Has30DayDataByComputerId[computerId] = true;
                    result.Has7DayDataByComputerid[computerId] = true;
                }
                else if (diff > TimeSpan.FromDays(7))
                {
                    result.Has30DayDataByComputerId[computerId] = false;
                    result.Has7DayDataByComputerid[computerId] = true;
                }
                else
                {
                    result.Has30DayDataByComputerId[computerId] = false;
                    result.Has7DayDataByComputerid[computerId] = false;
                }
            }

            return result;
        }

        public int GetLogonEventsForComputerCount(int computerId, bool onlyFailedAttempts)
        {
            int ret = 0;
            // The inner select only feeds count(*), so the outer query returns one row holding the
            // number of matching events.
            string query = "select count(*) from (select accountName, accountDomain, logonType, count, countLastDay, countLastWeek, eventId, id from logonEvents where computerId = " + computerId + " and eventId <> 4648" + " and (logonType = 2 or logonType = 3 or logonType = 7 or logonType = 8 or logonType = 9 or logonType = 10 or logonType = 11 or (logonType = 'empty' and processName like '%winlogon.exe')))";
            // The failed-only variant also drops the successful ids 528, 540 and 4624, matching
            // the failed rule in GetLogonEventsForUser.
            if (onlyFailedAttempts)
                query = " select count(*) from (select accountName, accountDomain, logonType, count, countLastDay, countLastWeek, eventId, id from logonEvents where computerId = " + computerId + " and eventId <> 528 and eventId <> 540 and eventId <> 4624 and eventId <> 4648 and (logonType = 2 or logonType = 3 or logonType = 7 or logonType = 8 or logonType = 9 or logonType = 10 or logonType = 11 or (logonType = 'empty' and processName like '%winlogon.exe')))";
            DataTable logonEvents = new DataTable();

            // Get our row count from the DB
            string error = db.GetDataTable(query, ref logonEvents);
            // The loop takes the value from the single count row. If no rows come back, the method
            // returns 0.
            foreach (DataRow row in logonEvents.Rows)
            {
                ret = SQLiteDatabase.GetIntFromDataRow(row, 0);
            }

            return ret;
        }
        #endregion

        /// <summary>
        /// Helper method to check for records in 'encryptedFiles' database table that match a computer id. Returns an empty list when computerId is null.
        /// </summary>
        /// <param name="computerId">A valid Computer Id.</param>
        /// <returns></returns>
        private List<EncryptedFile> CheckEncryptedFilesForComputer(int? computerId)
        {
            _databaseHelper.CreateIndexIfNotExists("encryptedFiles", "computerId");
            var retFiles = new List<EncryptedFile>();
            // A null id logs a message and returns an empty list, without querying the table.
            if (computerId == null)
            {
                ReportLogger.Log("CheckEncryptedFilesForComputer was passed in a null computerId");
                return retFiles;
            }

            DataTable table2 = new DataTable();
            db.GetDataTable("select path, encryptionType from encryptedFiles where computerId = " + computerId, ref table2);
            foreach (DataRow row in table2.Rows)
            {
                string encType = SQLiteDatabase.GetStringFromDataRow(row, "encryptionType");
                string path = SQLiteDatabase.GetStringFromDataRow(row, "path");
                // The file rows follow the same rule as encrypted folders: "YES" when
                // encryptionType is non-empty and "NO" otherwise.
                var ef = new EncryptedFile() { FilePath = path, Encryption = encType, Encrypted = string.IsNullOrEmpty(encType) ? "NO" : "YES"};
                retFiles.Add(ef);
            }

            return retFiles;
        }

        public SortedDictionary<string, string> GetDriveEncryption(int computerId)
        {
            _databaseHelper.CreateIndexIfNotExists("encryptedDrives", "computerId");
            SortedDictionary<String, String> retData = new SortedDictionary<string, string>();
            DataTable encryptedDrives = new DataTable();
            // Only rows with protectionStatus = 1 are read, so a drive present in encryptedDrives
            // with any other status gets no entry here.
            db.GetDataTable("select drive, encryptionType from encryptedDrives where computerId = " + computerId + " and protectionStatus=1", ref encryptedDrives);
            foreach (DataRow row in encryptedDrives.Rows)
            {
                string drive = SQLiteDatabase.GetStringFromDataRow(row, 0);
                string encType = SQLiteDatabase.GetStringFromDataRow(row, 1);
                // When several protected rows name the same drive, the first one returned wins.
                // The map is keyed and sorted by drive text.
                if (!retData.ContainsKey(drive))
                {
                    retData.Add(drive, encType);
                }
            }

            return retData;
        }

    }
}
