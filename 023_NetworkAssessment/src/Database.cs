using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace NetworkAssessment
{
    /// <summary>A database of a SQL Server instance, as the SQL Server collector reads it.</summary>
    [Serializable]
    [DataContract(Name = "Database", Namespace = "http://www.evlatro.com")]
    public class Database
    {
        [DataMember] public long Id { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string RecoveryModel { get; set; }
        [DataMember] public string LogReuseWaitDescription { get; set; }
        [DataMember] public long LogSizeKb { get; set; }
        [DataMember] public long LogUsedKb { get; set; }
        [DataMember] public decimal LogUsedPct { get; set; }
        [DataMember] public int CompatibilityLevel { get; set; }
        [DataMember] public string PageVerifyOption { get; set; }
        [DataMember] public bool IsAutoCreateStatsOn { get; set; }
        [DataMember] public bool IsAutoUpdateStatsOn { get; set; }
        [DataMember] public bool IsAutoUpdateStatsAsyncOn { get; set; }
        [DataMember] public bool IsParameterizationForced { get; set; }
        [DataMember] public string SnapshotIsolationStateDesc { get; set; }
        [DataMember] public bool IsReadCommittedSnapshotOn { get; set; }
        [DataMember] public bool IsAutoCloseOn { get; set; }
        [DataMember] public bool IsAutoShrinkOn { get; set; }
        [DataMember] public bool IsCdcEnabled { get; set; }
        [DataMember] public long CpuTimeMs { get; set; }
        [DataMember] public decimal CpuPercent { get; set; }
        [DataMember] public decimal TotalIoMb { get; set; }
        [DataMember] public decimal IoPct { get; set; }
        [DataMember] public List<DatabaseFile> Files { get; set; }
        [DataMember] public List<DatabaseIndex> Indexes { get; set; }
        [DataMember] public List<MissingIndex> MissingIndexes { get; set; }
        [DataMember] public List<DatabaseBackup> RecentFullBackups { get; set; }
        [DataMember] public List<DatabaseBackup> MonthlyFullBackups { get; set; }
        [DataMember] public List<DatabaseTable> Tables { get; set; }
        [DataMember] public List<DatabaseStatistic> Statistics { get; set; }
        [DataMember] public List<StoredProcedure> StoredProcedures { get; set; }

        public Database()
        {
            Files = new List<DatabaseFile>();
            Indexes = new List<DatabaseIndex>();
            MissingIndexes = new List<MissingIndex>();
            RecentFullBackups = new List<DatabaseBackup>();
            MonthlyFullBackups = new List<DatabaseBackup>();
            Tables = new List<DatabaseTable>();
            Statistics = new List<DatabaseStatistic>();
            StoredProcedures = new List<StoredProcedure>();
        }

        public DatabaseFile GetDatabaseFileById(int id)
        {
            return Files.FirstOrDefault(f => f.Id == id);
        }

        public DatabaseFile GetDatabaseFileByPhysicalName(string physicalName)
        {
            return Files.FirstOrDefault(f => string.Equals(f.PhysicalName, physicalName, StringComparison.OrdinalIgnoreCase));
        }

        public DatabaseIndex GetDatabaseIndexByTableAndId(string tableName, long id)
        {
            return Indexes.FirstOrDefault(i => i.TableName == tableName && i.Id == id);
        }

        /// <summary>Total size in MB of the data files ("ROWS").</summary>
        public long GetDataFileTotalSize()
        {
            return Files.Where(f => f.Type == "ROWS").Sum(f => (long)f.TotalSizeMb);
        }

        /// <summary>Total size in MB of the log files ("LOG").</summary>
        public long GetLogFileTotalSize()
        {
            return Files.Where(f => f.Type == "LOG").Sum(f => (long)f.TotalSizeMb);
        }
    }
}
