/*
 * Holds the facts collected for one SQL Server instance and turns them into health checks and
 * scores. Properties are filled either from a SQLite data row or member by member, and most are
 * serialized through the data contract. The boolean checks scan the databases, files, settings,
 * waits and jobs on the instance. The four category scorers each count the checks that pass or
 * whose issue code is ignored. GetHealthScore then weights those four counts into one number from
 * 0 to 10, so callers must pass each category score in the range its scorer returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NetworkAssessment.SQLite.Data;
using Newtonsoft.Json;
using System.Data;
using System.Data.SQLite;
using Ionic.Zip;
using System.Xml.Serialization;

namespace NetworkAssessment
{
    /// <summary>
    /// Only members marked DataMember are written by the data contract serializer, so Processed,
    /// DatabaseCount and EnabledJobsCount are not carried through that path. The KnownType list
    /// lets the serializer accept those element types inside the collections below.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://www.evlatro.com", Name = "SqlServer")]
    [KnownType(typeof(NumaNode))]
    [KnownType(typeof(Computer))]          
    [KnownType(typeof(ConfigurationValue))]              
    [KnownType(typeof(Wait))]  
    [KnownType(typeof(LogonEvent))]        
    [KnownType(typeof(Utilization))]       
    [KnownType(typeof(Query))]             
    [KnownType(typeof(DatabaseJob))]       
    [KnownType(typeof(DatabaseMaintenancePlan))]
    public class SqlServer : Diffable
    {
        /// <summary>
        /// Not a DataMember, so the flag is lost when the object goes through the data contract
        /// serializer and reads false again afterwards.
        /// </summary>
        public bool Processed
        {
            get
            {
                return processed;
            }
            set
            {
                processed = value;
            }
        }
        [DataMember]
        public string Server { get; set; }
        [DataMember]
        public string Instance { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public string IsClustered { get; set; }
        private bool processed = false;  // whether or not we've processed the SQL Server instance

        private string databaseCount;
        private string enabledJobsCount;

        /// <summary>
        /// Kept as text rather than a number because it is copied unchanged from the
        /// "databaseCount" column of a SQLite row.
        /// </summary>
        public string DatabaseCount
        {
            get
            {
                return databaseCount;
            }
            set
            {
                databaseCount = value;
            }
        }

        public string EnabledJobsCount
        {
            get
            {
                return enabledJobsCount;
            }
            set
            {
                enabledJobsCount = value;
            }
        }

        [DataMember]
        public DateTime InstallDate { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string NetBiosName { get; set; }


        [DataMember]
        public string Edition { get; set; }

        [DataMember]
        public string ProductLevel { get; set; }

        [DataMember]
        public int ProcessId { get; set; }

        [DataMember]
        public string Collation { get; set; }

        [DataMember]
        public bool IsFullTextInstalled { get; set; }

        [DataMember]
        public bool IsIntegratedSecurityOnly { get; set; }

        #region Operating System Info

        [DataMember]
        public string WindowsRelease { get; set; }

        [DataMember]
        public string ServicePack { get; set; }

        [DataMember]
        public string WindowsSku { get; set; }

        [DataMember]
        public string OsLanguageVersion { get; set; }

        #endregion

        #region Server Instance Details

        /// <summary>
        /// Unlike the other lists, this one is not created by InitializeLists and stays null until
        /// something assigns it.
        /// </summary>
        [DataMember]
        public List<NumaNode> NumaNodes { get; set; }

        [DataMember]
        public Computer HostComputer { get; set; }

        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public string AffinityType { get; set; }

        [DataMember]
        public List<ConfigurationValue> InstanceConfigurationValues { get; set; }

        /// <summary>
        /// Scanned by most of the checks below, which read each database's Files, so every Database
        /// here is expected to carry a Files list.
        /// </summary>
        [DataMember]
        public List<Database> Databases { get; set; }

        #endregion

        #region Wait Statistics

        [DataMember]
        public List<Wait> Waits { get; set; }

        /// <summary>
        /// Compared against 10 by HasHighSignalWaits, so it is read as a percentage from 0 to 100
        /// rather than a fraction.
        /// </summary>
        [DataMember]
        public decimal SignalWaitsPct { get; set; }

        [DataMember]
        public decimal ResourceWaitsPct { get; set; }

        #endregion

        #region Failed Logons

        [DataMember]
        public List<LogonEvent> Logons { get; set; }

        #endregion

        #region Utilization

        [DataMember]
        public int TaskAvgCount { get; set; }

        [DataMember]
        public int TaskAvgRunnableTaskCount { get; set; }

        [DataMember]
        public int TaskAvgPendingDiskIoCount { get; set; }

        [DataMember]
        public List<Utilization> CpuUtilizationHistory { get; set; }

        [DataMember]
        public int MemoryUsageMb { get; set; }

        [DataMember]
        public long LargePageAllocationsKb { get; set; }

        [DataMember]
        public long LockedPageAllocationsKb { get; set; }

        [DataMember]
        public long PageFaultCount { get; set; }

        [DataMember]
        public long MemoryUtilizationPercentage { get; set; }

        [DataMember]
        public long AvailableCommitLimitKb { get; set; }

        [DataMember]
        public bool ProcessPhysicalMemoryLow { get; set; }

        [DataMember]
        public bool ProcessVirtualMemoryLow { get; set; }

        #endregion

        #region Largest Queries

        [DataMember]
        public List<Query> LargeQueries { get; set; }

        #endregion

        #region Jobs

        [DataMember]
        public List<DatabaseJob> Jobs { get; set; }

        [DataMember]
        public List<DatabaseMaintenancePlan> MaintenancePlans { get; set; }        

        #endregion

        [DataMember]
        public DateTime RunDate { get; set; }

        [DataMember]
        public bool IsAgentRunning { get; set; }

        /// <summary>
        /// Creating the lists up front lets the checks loop over them without null tests. The data
        /// contract serializer does not run constructors, so objects it builds get their lists only
        /// from the serialized data.
        /// </summary>
        public SqlServer()
        {
            InitializeLists();
        }

        /// <summary>
        /// Reads only identity, version, clustering and the two counts from the row; every other
        /// property keeps its default until set elsewhere.
        /// </summary>
        public SqlServer(DataRow row)
        {
            InitializeLists();

            // Server and Instance are upper-cased so that instances built from rows hold one
            // casing for the match properties and for SqlServerComparer.
            this.Server     = SQLiteDatabase.GetStringFromDataRow(row, "server").ToUpper();
            this.Instance   = SQLiteDatabase.GetStringFromDataRow(row, "instance").ToUpper();
            this.Version = SQLiteDatabase.GetStringFromDataRow(row, "Version");
            this.IsClustered    = SQLiteDatabase.GetStringFromDataRow(row, "isClustered");

            // Assigning the field here and the property on the next line has the same effect,
            // because both accessors pass the value straight through.
            this.databaseCount = SQLiteDatabase.GetStringFromDataRow(row, "databaseCount");
            this.EnabledJobsCount = SQLiteDatabase.GetStringFromDataRow(row, "enabledJobsCount");
        }

        /// <summary>
        /// Gives eight of the lists an empty instance, so a new object reports no issues from them
        /// rather than failing on null.
        /// </summary>
        private void InitializeLists()
        {
            this.InstanceConfigurationValues    = new List<ConfigurationValue>();
            this.Databases = new List<Database>();
            this.Waits = new List<Wait>();
            this.Logons = new List<LogonEvent>();
            this.CpuUtilizationHistory = new List<Utilization>();
            this.LargeQueries = new List<Query>();
            this.Jobs = new List<DatabaseJob>();
            this.MaintenancePlans = new List<DatabaseMaintenancePlan>();
        }

        /// <summary>
        /// Returns the first job whose Id equals the argument without regard to case, because both
        /// sides are upper-cased. A null id returns null at once, and no match also returns null.
        /// </summary>
        public DatabaseJob GetDatabaseJobById(string id)
        {
            DatabaseJob found = null;
            if (id == null)
            {
                return found;
            }
            foreach (DatabaseJob j in Jobs)
            {
                if (j.Id.ToUpper() == id.ToUpper())
                {
                    found = j;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Treats Ids above 4 as user databases. If no database has an Id above 0, which happens
        /// when Ids were never filled and all read 0, it falls back to leaving out the four system
        /// databases by name.
        /// </summary>
        public List<Database> GetUserDatabases()
        {
            List<Database> userDbs = new List<Database>();
            bool areUserDbsFirst = true;
            foreach (Database db in Databases)
            {
                // Any positive Id shows the Ids are real, so the name-based fallback is turned
                // off. For Ids 1 to 6, the result holds only the databases with Ids 5 and 6.
                if (db.Id > 0)
                {
                    areUserDbsFirst = false;
                }
                if (db.Id > 4)
                {
                    userDbs.Add(db);
                }
            }

            // This branch runs only when the Id loop added nothing, so a database cannot be listed
            // twice.
            if (areUserDbsFirst)
            {
                foreach (Database db in Databases)
                {
                    if (db.Name != "master" && db.Name != "model" && db.Name != "msdb" && db.Name != "tempdb")
                    {
                        userDbs.Add(db);
                    }
                }
            }

            return userDbs;
        }

        /// <summary>
        /// Uses the inverse of the Id rule above, so Ids of 0 or below count as system databases.
        /// There is no name-based fallback here.
        /// </summary>
        public List<Database> GetSystemDatabases()
        {
            List<Database> userDbs = new List<Database>();
            foreach (Database db in Databases)
            {
                if (db.Id < 5)
                {
                    userDbs.Add(db);
                }
            }
            return userDbs;
        }

        /// <summary>
        /// Names Server and Instance as this type's match properties for the Diffable base.
        /// </summary>
        public override string[] GetMatchProperties()
        {
            return new string[] { "Server", "Instance" };
        }

        /// <summary>
        /// The comparison is exact and case-sensitive; it returns the first match, or null when no
        /// name matches.
        /// </summary>
        public Database GetDatabaseByName(string databaseName)
        {
            Database found = null;
            foreach (Database d in Databases)
            {
                if (d.Name == databaseName)
                {
                    return d;
                }
            }
            return found;
        }

        /// <summary>
        /// A setting counts as enabled only when an entry with exactly this name has ValueInUse
        /// above 0. A setting missing from the list reads as disabled, which earns a point for the
        /// negated checks in GetSettingsHealthScore but costs the point for "backup compression
        /// default".
        /// </summary>
        public bool IsSettingEnabled(string name)
        {
            bool isEnabled = false;
            foreach (ConfigurationValue cv in InstanceConfigurationValues)
            {
                if (cv.Name == name && cv.ValueInUse > 0)
                {
                    isEnabled = true;
                    break;
                }
            }
            return isEnabled;
        }

        /// <summary>
        /// For each database, the last ROWS file and the last LOG file give its data and log drive
        /// letters. It returns true at the first database where both are known and equal, and false
        /// for empty input.
        /// </summary>
        public bool AreDataAndLogFileOnSameDrive()
        {
            bool isSame = false;
            foreach (Database db in Databases)
            {
                string dataDrive = string.Empty;
                string logDrive = string.Empty;
                foreach (DatabaseFile f in db.Files)
                {
                    // Files with no Name are left out only in this check; IsFileOnOsDrive and
                    // IsTempDbOnIsolatedDrive still read their PhysicalName.
                    if (f.Name == null)
                    {
                        // issue with reading this value from SQL Server, so skip it
                        continue;
                    }
                    // The drive is the first character of the physical path. For example,
                    // "D:\Data\a.mdf" gives "D", so on a mount point every file on the same
                    // lettered root counts as the same drive.
                    if (f.Type == "ROWS")
                    {
                        dataDrive = f.PhysicalName.Substring(0, 1);
                    }
                    else if (f.Type == "LOG")
                    {
                        logDrive = f.PhysicalName.Substring(0, 1);
                    }
                }
                // A database with only a data file, or only a log file, cannot trigger the match.
                if (! String.IsNullOrEmpty(dataDrive) && ! String.IsNullOrEmpty(logDrive))
                {
                    if (dataDrive == logDrive)
                    {
                        isSame = true;
                        break;
                    }
                }
            }
            return isSame;
        }

        /// <summary>
        /// Returns true when any database has a data or log file on the drive letter of the host's
        /// system directory. If that drive is unknown, because HostComputer, Os or SystemDir is
        /// missing, the result is always false.
        /// </summary>
        public bool IsFileOnOsDrive()
        {
            bool isSame = false;
            string osDrive = string.Empty;
            // The OS drive is the first character of SystemDir; for example, "C:\Windows\system32"
            // gives "C".
            if (HostComputer != null)
            {
                if (HostComputer.Os != null)
                {
                    osDrive = HostComputer.Os.SystemDir;
                    if (!String.IsNullOrEmpty(osDrive))
                    {
                        osDrive = osDrive.Substring(0, 1);
                    }
                }
            }
            foreach (Database db in Databases)
            {
                string dataDrive = string.Empty;
                string logDrive = string.Empty;
                foreach (DatabaseFile f in db.Files)
                {
                    if (f.Type == "ROWS")
                    {
                        dataDrive = f.PhysicalName.Substring(0, 1);
                    }
                    else if (f.Type == "LOG")
                    {
                        logDrive = f.PhysicalName.Substring(0, 1);
                    }
                }
                // A log file on the OS drive counts only for databases that also have a data file,
                // because the whole comparison sits inside this test.
                if (! String.IsNullOrEmpty(dataDrive))
                {
                    if (! String.IsNullOrEmpty(osDrive))
                    {
                        if (dataDrive == osDrive || logDrive == osDrive)
                        {
                            isSame = true;
                            break;
                        }
                    }
                }
            }
            return isSame;
        }

        /// <summary>
        /// Defaults to isolated, so the result is false only when a tempdb data drive is found and
        /// it matches the OS drive or a drive used by any other database's data or log files.
        /// </summary>
        public bool IsTempDbOnIsolatedDrive()
        {
            bool isIsolated = true;
            string osDrive = string.Empty;
            if (HostComputer != null)
            {
                if (HostComputer.Os != null)
                {
                    osDrive = HostComputer.Os.SystemDir;
                    if (! String.IsNullOrEmpty(osDrive))
                    {
                        osDrive = osDrive.Substring(0, 1);
                    }
                }
            }
            string tempDbDrive = string.Empty;
            List<string> dataDbDrives = new List<string>();
            List<string> logDrives = new List<string>();
            foreach (Database db in Databases)
            {
                // The name match is exact. If no database is named "tempdb", tempDbDrive stays
                // empty and the method returns true.
                if (db.Name == "tempdb")
                {
                    foreach (DatabaseFile f in db.Files)
                    {
                        if (f.Type == "ROWS")
                        {
                            tempDbDrive = f.PhysicalName.Substring(0, 1);
                        }
                    }
                }
                else
                {
                    foreach (DatabaseFile f in db.Files)
                    {
                        if (f.Type == "ROWS")
                        {
                            string drive = f.PhysicalName.Substring(0, 1);
                            if (!dataDbDrives.Contains(drive))
                            {
                                dataDbDrives.Add(drive);
                            }
                        }
                        else if (f.Type == "LOG")
                        {
                            string drive = f.PhysicalName.Substring(0, 1);
                            if (!logDrives.Contains(drive)) 
                            {
                                logDrives.Add(drive);
                            }
                        }
                    }
                }
            }
            if (! String.IsNullOrEmpty(tempDbDrive))
            {
                // With an unknown OS drive, osDrive is empty and can never equal the one-character
                // tempDbDrive, so only the data and log drive lists decide. For example, tempdb on
                // "T" with other databases on "D" and "L" is isolated; tempdb on "D" is not.
                if ((tempDbDrive == osDrive) || dataDbDrives.Contains(tempDbDrive) || logDrives.Contains(tempDbDrive))
                {
                    isIsolated = false;
                }
            }
            return isIsolated;
        }

        /// <summary>
        /// Reports low space when any file sits on a volume with under 1,000,000,000 bytes free and
        /// a known, nonzero total size. It throws when no file reports free space above zero,
        /// including when there are no databases or files.
        /// </summary>
        public bool IsLowAvailableDiskSpace()
        {
            bool isLow = false;
            bool allZero = true;
            foreach (Database db in Databases)
            {
                foreach (DatabaseFile f in db.Files)
                {
                    // allZero is cleared by any file with free bytes, even after isLow is already
                    // set, so one volume that reports space is enough to avoid the exception.
                    if (f.VolumeAvailableBytes > 0)
                    {
                        allZero = false;
                    }
                    // The break only leaves the inner file loop; the outer loop still visits later
                    // databases, which can still clear allZero.
                    if (f.VolumeAvailableBytes < 1000000000)
                    {
                        if (f.VolumeTotalBytes > 0)
                        {
                            isLow = true;
                            break;
                        }
                    }
                }
            }
            // GetFileHealthScore catches this exception and gives the point anyway, so the thrown
            // message is never part of the score.
            if (allZero)
            {
                throw new Exception("This version of SQL Server does not support collection of available disk space");
            }
            return isLow;
        }

        /// <summary>
        /// Passes the list and a horizon of 3 to Utility.GetRegressionValueAtPointInFuture; the
        /// points are the ordered monthly totals built by GetProjectedFreeSpaceMbIn90Days.
        /// </summary>
        private long GetRegressionValueAt3PointsInFuture(List<int> valueList)
        {
            return Utility.GetRegressionValueAtPointInFuture(valueList, 3);
        }

        /// <summary>
        /// Builds a map from drive letter to projected free megabytes. Each drive projects the
        /// growth of its databases' monthly full backup sizes three points ahead and subtracts that
        /// from the drive's current free space. Drives whose current free space reads 0 are left
        /// out of the map.
        /// </summary>
        public Dictionary<string, long> GetProjectedFreeSpaceMbIn90Days()
        {
            Dictionary<string, long> projectedFreeSpaceMap = new Dictionary<string, long>();

            // collect volume projections from backup file sizes
            Dictionary<string, SortedDictionary<int, int>> volumeImpactMap = new Dictionary<string, SortedDictionary<int,int>>();
            Dictionary<string, long> driveToCurrentFreeSpaceMap = new Dictionary<string,long>();
            // A database's drive is that of its last ROWS file. The free space kept for a drive
            // comes from the first ROWS file seen on it, because later files do not replace it.
            foreach (Database db in Databases)
            {
                string drive = string.Empty;
                foreach (DatabaseFile f in db.Files)
                {
                    if (f.Type == "ROWS")
                    {
                        drive = f.PhysicalName.Substring(0, 1);
                        if (! String.IsNullOrEmpty(drive))
                        {
                            if (! driveToCurrentFreeSpaceMap.ContainsKey(drive))
                            {
                                driveToCurrentFreeSpaceMap.Add(drive, f.VolumeAvailableBytes);
                            }
                        }
                    }                    
                }
                // A database with no ROWS file has no drive, so its backups are not counted
                // anywhere.
                if (String.IsNullOrEmpty(drive))
                {
                    continue;
                }
                // Backups from every database on the same drive add into one total per month. For
                // example, 500 MB and 300 MB in month 4 give a point of 800.
                foreach (DatabaseBackup b in db.MonthlyFullBackups)
                {
                    if (!volumeImpactMap.ContainsKey(drive))
                    {
                        volumeImpactMap.Add(drive, new SortedDictionary<int,int>());
                    }
                    SortedDictionary<int, int> valueMap = volumeImpactMap[drive];
                    if (! valueMap.ContainsKey(b.Month))
                    {
                        valueMap.Add(b.Month, 0);
                    }
                    // UncompressedSizeMb is added as an int, so the monthly totals are held in MB.
                    valueMap[b.Month] = valueMap[b.Month] + b.UncompressedSizeMb;
                }
            }
            // SortedDictionary enumerates its keys in ascending month order, which gives the
            // regression its points in time order.
            foreach (string drive in volumeImpactMap.Keys)
            {
                List<int> changeInMb = new List<int>();
                foreach (int month in volumeImpactMap[drive].Keys)
                {
                    changeInMb.Add(volumeImpactMap[drive][month]);
                }
                // A positive projected change is read as space that will be used, so it is
                // subtracted from the current free space below.
                long projectedChange = GetRegressionValueAt3PointsInFuture(changeInMb);
                // Megabytes here are decimal: 1 MB is 1,000,000 bytes. For example, a projected
                // 2,000 MB becomes 2,000,000,000 bytes; 50,000,000,000 bytes free then leaves
                // 48,000,000,000 bytes, reported as 48,000 MB.
                long changeInBytes = projectedChange * 1000000;
                long currentFreeSpaceBytes = driveToCurrentFreeSpaceMap[drive];
                // A zero reading is treated as "free space unknown" rather than a full disk, so no
                // projection is made for that drive.
                if (currentFreeSpaceBytes != 0)
                {
                    long futureFreeSpaceBytes = currentFreeSpaceBytes - changeInBytes;
                    long futureFreeSpaceMb = futureFreeSpaceBytes / 1000000;
                    projectedFreeSpaceMap.Add(drive, futureFreeSpaceMb);
                }
            }
            return projectedFreeSpaceMap;
        }

        public bool IsAutoShrinkEnabled()
        {
            bool isEnabled = false;
            foreach (Database db in Databases)
            {
                if (db.IsAutoShrinkOn)
                {
                    isEnabled = true;
                    break;
                }
            }
            return isEnabled;
        }

        public bool IsAutoCloseEnabled()
        {
            bool isEnabled = false;
            foreach (Database db in Databases)
            {
                if (db.IsAutoCloseOn)
                {
                    isEnabled = true;
                    break;
                }
            }
            return isEnabled;
        }

        /// <summary>
        /// Any single file with an average IO stall above 100 ms flags the whole instance; the
        /// loops do not stop early, but the result is the same.
        /// </summary>
        public bool HasHighIoStalls()
        {
            bool issue = false;
            foreach (Database db in Databases)
            {
                foreach (DatabaseFile f in db.Files)
                {
                    if (f.AvgIoStallMs > 100)
                    {
                        issue = true;
                    }
                }
            }
            return issue;
        }

        /// <summary>
        /// The threshold is strict, so exactly 10 percent does not count as high.
        /// </summary>
        public bool HasHighSignalWaits()
        {
            bool issue = false;
            if (SignalWaitsPct > 10)
            {
                issue = true;
            }
            return issue;
        }

        /// <summary>
        /// Strictly more than 10 tasks on average counts as high.
        /// </summary>
        public bool HasHighAverageCurrentTasks()
        {
            bool issue = false;
            if (TaskAvgCount > 10)
            {
                issue = true;
            }
            return issue;
        }

        /// <summary>
        /// Requires HostComputer to be set. Any SystemMemoryState other than this exact text,
        /// including null or a different casing, counts as low memory.
        /// </summary>
        public bool HasLowPhysicalMemoryAvailable()
        {
            bool issue = false;
            if (HostComputer.SystemMemoryState != "Available physical memory is high")
            {
                issue = true;
            }
            return issue;
        }

        /// <summary>
        /// Returns true when no drive is projected below 10,000 MB, and also when the projection
        /// map is empty. A single drive below that, such as one at 9,500 MB, makes it false.
        /// </summary>
        public bool HasProjectedAvailableDiskSpace()
        {
            bool issue = true;
            Dictionary<string, long> volumeFreeSpaceMb = GetProjectedFreeSpaceMbIn90Days();
            foreach (long freeSpaceMb in volumeFreeSpaceMb.Values)
            {
                // The flag is cleared on the first drive under the limit, because one low volume
                // is enough to lose the point.
                if (freeSpaceMb < 10000)
                {
                    issue = false;
                    break;
                }
            }
            return issue;
        }

        /// <summary>
        /// Counts only enabled jobs whose last run failed; disabled jobs never add to the count.
        /// </summary>
        public int GetJobFailureCount()
        {
            int jobFailureCount = 0;
            foreach (DatabaseJob j in Jobs)
            {
                if (j.Enabled && j.LastRunOutcome == NetworkAssessment.DatabaseJob.JobRunOutcome.FAILED)
                {
                    jobFailureCount++;
                }
            }
            return jobFailureCount;
        }

        /// <summary>
        /// Scales each category to at most 2.5 points using its number of checks: 7 settings, 6
        /// file checks, 3 resource checks, and an agent score out of 10. For example, 5, 4, 2 and 5
        /// give 1.786 + 1.667 + 1.667 + 1.25 = 6.369, which rounds to 6.
        /// </summary>
        public int GetHealthScore(int settingsHealthScore, int fileHealthScore, int resourceHealthScore, int agentHealthScore)
        {
            int healthScore = 0;
            
            double settingsPoints = ((double)settingsHealthScore / 7) * 2.5;
            double filePoints = ((double)fileHealthScore / 6) * 2.5;
            double resourcePoints = ((double)resourceHealthScore / 3) * 2.5;
            double agentPoints = ((double) agentHealthScore / 10) * 2.5;
            // Math.Round with no mode rounds midpoints to the nearest even number, so 6.5 gives 6
            // and 7.5 gives 8.
            healthScore = Convert.ToInt32(Math.Round(settingsPoints + filePoints + resourcePoints + agentPoints, 0));
            return healthScore;
        }

        /// <summary>
        /// Gives one point for each of seven settings checks that is healthy or whose issue code
        /// appears in the ignored list, so the result runs from 0 to 7, matching the divisor in
        /// GetHealthScore.
        /// </summary>
        public int GetSettingsHealthScore(Issue.ReportParameterCollection reportParameterCollection = null)
        {
            List<string> ignoredIssues = Issue.GetIgnoredIssueCodeIds(reportParameterCollection);

            int settingsHealthScore = 0;
            // This is the only check here that wants the setting on; the others earn their point
            // when the setting is off.
            if (IsSettingEnabled("backup compression default") || ignoredIssues.Contains("SQLIssueType.BackupCompression"))
            {
                settingsHealthScore++;
            }
            if (!IsSettingEnabled("clr enabled") || ignoredIssues.Contains("SQLIssueType.CLR"))
            {
                settingsHealthScore++;
            }
            if (!IsSettingEnabled("lightweight pooling") || ignoredIssues.Contains("SQLIssueType.LightweightPooling"))
            {
                settingsHealthScore++;
            }
            if (!IsSettingEnabled("priority boost") || ignoredIssues.Contains("SQLIssueType.PriorityBoost"))
            {
                settingsHealthScore++;
            }
            if (!IsSettingEnabled("optimize for ad hoc workloads") || ignoredIssues.Contains("SQLIssueType.AdHocWorkloads"))
            {
                settingsHealthScore++;
            }
            if (!IsAutoShrinkEnabled() || ignoredIssues.Contains("SQLIssueType.AutoShrink"))
            {
                settingsHealthScore++;
            }
            if (!IsAutoCloseEnabled() || ignoredIssues.Contains("SQLIssueType.AutoClose"))
            {
                settingsHealthScore++;
            }
            return settingsHealthScore;
        }

        /// <summary>
        /// Gives one point for each of six file and disk checks that passes or is ignored, so the
        /// result runs from 0 to 6, matching the divisor of 6 in GetHealthScore.
        /// </summary>
        public int GetFileHealthScore(Issue.ReportParameterCollection reportParameterCollection = null)
        {
            List<string> ignoredIssues = Issue.GetIgnoredIssueCodeIds(reportParameterCollection);

            int fileHealthScore = 0;
            if (!AreDataAndLogFileOnSameDrive() || ignoredIssues.Contains("SQLIssueType.DataAndLogFilePlacement"))
            {
                fileHealthScore++;
            }
            if (!IsFileOnOsDrive() || ignoredIssues.Contains("SQLIssueType.FilePlacementOnOSDrive"))
            {
                fileHealthScore++;
            }
            if (IsTempDbOnIsolatedDrive() || ignoredIssues.Contains("SQLIssueType.TempDbPlacement"))
            {
                fileHealthScore++;
            }
            // The ignore test sits inside the try, so when the disk space check throws, the catch
            // gives the same point either way.
            try
            {
                if (!IsLowAvailableDiskSpace() || ignoredIssues.Contains("SQLIssueType.AvailableDiskSpace"))
                {
                    fileHealthScore++;
                }
            }
            catch (Exception) // in case not supported by the SQL Server version
            {
                fileHealthScore++;
            }
            if (HasProjectedAvailableDiskSpace() || ignoredIssues.Contains("SQLIssueType.AvailableDiskSpaceTrend"))
            {
                fileHealthScore++;
            }
            if (! HasHighIoStalls() || ignoredIssues.Contains("SQLIssueType.IOStalls"))
            {
                fileHealthScore++;
            }
            return fileHealthScore;
        }

        /// <summary>
        /// Gives one point for each of three resource checks that passes or is ignored, so the
        /// result runs from 0 to 3. HasLowPhysicalMemoryAvailable runs before its ignore test, so
        /// HostComputer must be set even when that issue is ignored.
        /// </summary>
        public int GetResourceHealthScore(Issue.ReportParameterCollection reportParameterCollection = null)
        {
            List<string> ignoredIssues = Issue.GetIgnoredIssueCodeIds(reportParameterCollection);

            int resourceHealthScore = 0;
            if (!HasHighSignalWaits() || ignoredIssues.Contains("SQLIssueType.SignalWaits"))
            {
                resourceHealthScore++;
            }
            if (!HasHighAverageCurrentTasks() || ignoredIssues.Contains("SQLIssueType.AverageCurrentTasks"))
            {
                resourceHealthScore++;
            }
            if (!HasLowPhysicalMemoryAvailable() || ignoredIssues.Contains("SQLIssueType.PhysicalMemoryAvailable"))
            {
                resourceHealthScore++;
            }
            return resourceHealthScore;
        }

        /// <summary>
        /// Does not count checks. It returns one of three levels, 10, 5 or 3, which GetHealthScore
        /// divides by 10.
        /// </summary>
        public int GetAgentHealthScore(Issue.ReportParameterCollection reportParameterCollection = null)
        {
            List<string> ignoredIssues = Issue.GetIgnoredIssueCodeIds(reportParameterCollection);

            int agentHealthScore = 0;
            int jobFailureCount = GetJobFailureCount();
            // Ignoring the agent-running issue makes a stopped agent count as running for both
            // branches below.
            bool isAgentRunning = IsAgentRunning || ignoredIssues.Contains("SQLIssueType.SQLServerAgentRunning");
            // Ignored job failures only help when the agent counts as running. For example, a
            // stopped agent with 2 failures scores 3 even if FailedJobs is ignored, while a
            // stopped agent with no failures scores 5.
            if (isAgentRunning && (jobFailureCount == 0 || ignoredIssues.Contains("SQLIssueType.FailedJobs")))
            {
                agentHealthScore = 10;
            }
            else if (isAgentRunning || jobFailureCount == 0)
            {
                agentHealthScore = 5;
            }
            else
            {
                agentHealthScore = 3;
            }
            return agentHealthScore;
        }
    }

    /// <summary>
    /// Orders instances by Server and then by Instance, each with String.Compare, and returns 0
    /// when both are equal.
    /// </summary>
    class SqlServerComparer : IComparer<SqlServer>
    {
        public int Compare(SqlServer x, SqlServer y)
        {
            // Any exception inside, such as a null argument, is swallowed and the pair is reported
            // as equal.
            try
            {
                if (x.Server != y.Server) return String.Compare(x.Server, y.Server);
                if (x.Instance != y.Instance) return String.Compare(x.Instance, y.Instance);
            }
            catch { }
            return 0;
        }
    }
}
