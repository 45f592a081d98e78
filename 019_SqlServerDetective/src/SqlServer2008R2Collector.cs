/*
 * Builds an inventory of a SQL Server 2008 R2 instance by running a fixed series of catalog views,
 * dynamic management views and registry reads through DbUtil, and copying each result row into one
 * SqlServer object graph. CollectData points DbUtil at the server, then runs each private Query
 * method through DoQuery and reports progress to the parent collector between calls. Server-wide
 * queries fill the SqlServer and its HostComputer. Several of them find or create Database and
 * DatabaseFile entries by name, file id or physical path, so later queries enrich objects that
 * earlier ones created. Per-database queries start with a USE prefix and fill that Database's own
 * lists, so their call order inside CollectData matters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using NetworkAssessment;
using SqlServerDetective.Data;
using OperatingSystem = NetworkAssessment.OperatingSystem;

namespace SqlServerDetective
{
    /// <summary>
    /// Collector for the 2008 R2 query set; DoQuery, QueryJobs, QueryStoredProcedures, Status and
    /// UpdateStatus used below are not declared here and come through SqlServerCollector.
    /// </summary>
    class SqlServer2008R2Collector : SqlServerCollector
    {
        /// <summary>
        /// Makes a database name fit inside the bracketed USE [..] prefix by doubling every closing
        /// bracket, so "a]b" becomes "a]]b" and SQL Server reads it back as a]b; a null name
        /// becomes an empty string.
        /// </summary>
        private static string EscapeIdentifier(string name)
        {
            return name == null ? "" : name.Replace("]", "]]");
        }

        // @@servername
        // sys.syslogins
        private void QueryInstallDate(SqlServer s)
        {
            // Takes the server name and the creation date of the login whose sid equals the fixed
            // binary literal, and uses that login's createdate as the install date.
            var sql =
                @"SELECT @@SERVERNAME AS [Server Name], createdate AS [SQL Server Install Date] FROM sys.syslogins WITH (NOLOCK) WHERE [sid] = 0x010100000000000512000000;";

            // If no row matches, Server and InstallDate keep their previous values; if several
            // rows come back, the last row wins.
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                s.Server = Convert.ToString(r[0]);
                // The value goes through its text form and DateTime.Parse, so the current culture
                // must be able to read it back; a NULL createdate becomes an empty string, and
                // Parse throws on it.
                s.InstallDate = DateTime.Parse(r[1].ToString());
            }
        }

        //SERVERPROPERTY
        private void QueryServerProperties(SqlServer s)
        {
            // SERVERPROPERTY yields exactly one row. Columns are read by ordinal below, so adding
            // or reordering a property in this SELECT means shifting every index that follows it.
            var sql =
                @"SELECT SERVERPROPERTY('MachineName') AS [MachineName], SERVERPROPERTY('ServerName') AS [ServerName],
SERVERPROPERTY('InstanceName') AS [Instance], SERVERPROPERTY('IsClustered') AS [IsClustered],
SERVERPROPERTY('ComputerNamePhysicalNetBIOS') AS [ComputerNamePhysicalNetBIOS],
SERVERPROPERTY('Edition') AS [Edition], SERVERPROPERTY('ProductLevel') AS [ProductLevel],
SERVERPROPERTY('ProductVersion') AS [ProductVersion], SERVERPROPERTY('ProcessID') AS [ProcessID],
SERVERPROPERTY('Collation') AS [Collation], SERVERPROPERTY('IsFullTextInstalled') AS [IsFullTextInstalled],
SERVERPROPERTY('IsIntegratedSecurityOnly') AS [IsIntegratedSecurityOnly];";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                // Convert.ToString turns a NULL property into an empty string instead of null. For
                // example, InstanceName is NULL on a default instance, so Instance ends up empty.
                s.MachineName = Convert.ToString(r[0]);

                s.Instance = Convert.ToString(r[2]);
                s.IsClustered = Convert.ToString(r[3]);
                s.NetBiosName = Convert.ToString(r[4]);
                s.Edition = Convert.ToString(r[5]);
                s.ProductLevel = Convert.ToString(r[6]);
                s.Version = Convert.ToString(r[7]);

                // Unlike the string columns, Convert.ToInt32 and Convert.ToBoolean throw on a NULL
                // value. The booleans come from 0/1 integers, where any non-zero value maps to
                // true.
                s.ProcessId = Convert.ToInt32(r[8]);
                s.Collation = Convert.ToString(r[9]);
                s.IsFullTextInstalled = Convert.ToBoolean(r[10]);
                s.IsIntegratedSecurityOnly = Convert.ToBoolean(r[11]);
            }
        }

        //xp_regread
        private void QueryWindowsPropertiesWithoutSp1(SqlServer s)
        {
            // Reads each Windows value with its own xp_regread call. The code takes the registry
            // data from the second result column, hence r[1] throughout this method.
            var sql = @"EXEC xp_regread N'HKEY_LOCAL_MACHINE',
N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'CurrentVersion'";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                // A value that is missing from the registry returns no row, which leaves the
                // property unchanged rather than cleared.
                s.WindowsRelease = Convert.ToString(r[1]);
            }

            var sql2 = @"EXEC xp_regread N'HKEY_LOCAL_MACHINE',
N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'CSDVersion'";

            foreach (IDataRecord r in DbUtil.GetRows(sql2))
            {
                s.ServicePack = Convert.ToString(r[1]);
            }

            var sql3 = @"EXEC xp_regread N'HKEY_LOCAL_MACHINE',
N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'ProductName'";

            foreach (IDataRecord r in DbUtil.GetRows(sql3))
            {
                s.WindowsSku = Convert.ToString(r[1]);
            }

            var sql4 = @"EXEC xp_regread N'HKEY_LOCAL_MACHINE',
N'SYSTEM\CurrentControlSet\Control\Nls\Language',N'InstallLanguage'";

            foreach (IDataRecord r in DbUtil.GetRows(sql4))
            {
                s.OsLanguageVersion = Convert.ToString(r[1]);
            }

            // HostComputer must exist before Domain and Os are assigned below. This method may be
            // reached from the catch in QueryWindowsProperties, so it ensures this for itself.
            if (s.HostComputer == null)
            {
                s.HostComputer = new Computer();
            }

            // DEFAULT_DOMAIN() returns the server's domain name; each row replaces
            // HostComputer.Domain with a new Domain object.
            var sql5 = @"select DEFAULT_DOMAIN()";

            foreach (IDataRecord r in DbUtil.GetRows(sql5))
            {
                var domain = new Domain {Name = Convert.ToString(r[0])};
                s.HostComputer.Domain = domain;
            }

            if (s.HostComputer.Os == null)
            {
                s.HostComputer.Os = new OperatingSystem();
            }

            var sql6 = @"EXEC xp_regread N'HKEY_LOCAL_MACHINE',
N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'SystemRoot'";

            foreach (IDataRecord r in DbUtil.GetRows(sql6))
            {
                // The system root directory is stored on the operating-system object, which is
                // created just above if absent.
                s.HostComputer.Os.SystemDir = Convert.ToString(r[1]);
            }
        }

        //sys.dm_os_windows_info
        private void QueryWindowsProperties(SqlServer s)
        {
            // Reads the Windows facts from sys.dm_os_windows_info in one row. If anything in the
            // block throws, even after some fields were already set, the registry-based method
            // runs and overwrites the same fields.
            try
            {
                
                if (s.HostComputer == null)
                {
                    s.HostComputer = new Computer();
                }
                var sql =
                    @"SELECT windows_release, windows_service_pack_level, windows_sku, os_language_version, DEFAULT_DOMAIN() FROM sys.dm_os_windows_info WITH (NOLOCK) OPTION (RECOMPILE);";

                foreach (IDataRecord r in DbUtil.GetRows(sql))
                {
                    s.WindowsRelease = Convert.ToString(r[0]);
                    s.ServicePack = Convert.ToString(r[1]);
                    s.WindowsSku = Convert.ToString(r[2]);
                    s.OsLanguageVersion = Convert.ToString(r[3]);
                    var domain = new Domain {Name = Convert.ToString(r[4])};
                    s.HostComputer.Domain = domain;
                }

                if (s.HostComputer.Os == null)
                {
                    s.HostComputer.Os = new OperatingSystem();
                }
                // sys.dm_os_windows_info has no system-root column, so this path also falls back
                // to the registry for SystemDir.
                var sqlOsDir =
                        @"EXEC xp_regread N'HKEY_LOCAL_MACHINE',
N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'SystemRoot'";

                foreach (IDataRecord r in DbUtil.GetRows(sqlOsDir))
                {
                    s.HostComputer.Os.SystemDir = Convert.ToString(r[1]);
                }

            }
            catch (Exception)
            {
                // The exception is discarded. If the registry method fails as well, that exception
                // propagates out of this catch to the caller.
                QueryWindowsPropertiesWithoutSp1(s);
            }
            
            
        }

        //SYS.DM_SERVER_SERVICES
        private void QueryServices(SqlServer s)
        {
            // Builds a fresh list and assigns it at the end, so the services list is replaced on
            // every call rather than appended to.
            if (s.HostComputer == null)
            {
                s.HostComputer = new Computer();
            }

            var services = new List<WindowsService>();

            var sql =
                @"SELECT servicename, startup_type_desc, status_desc, last_startup_time, service_account, is_clustered, cluster_nodename FROM sys.dm_server_services WITH (NOLOCK) OPTION (RECOMPILE);";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                // One WindowsService per row of sys.dm_server_services. last_startup_time goes
                // through text and DateTime.Parse, so a NULL there throws before the list is
                // assigned.
                var service = new WindowsService
                {
                    Name = Convert.ToString(r[0]),
                    StartMode = Convert.ToString(r[1]),
                    Status = Convert.ToString(r[2]),
                    LastStartupTime = DateTime.Parse(r[3].ToString()),
                    ServiceAccount = Convert.ToString(r[4])
                };

                services.Add(service);
            }
            
            // Assigned only after every row has been read, so HostComputer.WindowsServices is
            // either the complete new list or left as it was.
            s.HostComputer.WindowsServices = services;
        }

        //SYS.DM_OS_NODES
        private void QueryNumaNodes(SqlServer s)
        {
            var numaNodes = new List<NumaNode>();

            // Lists the scheduler nodes but filters out the node whose state is 'ONLINE DAC', the
            // one reserved for the dedicated admin connection.
            var sql =
                @"SELECT node_id, node_state_desc, memory_node_id, online_scheduler_count,
        active_worker_count, avg_load_balance FROM sys.dm_os_nodes WITH (NOLOCK) WHERE node_state_desc <> N'ONLINE DAC' OPTION (RECOMPILE);";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                var numaNode = new NumaNode
                {
                    Id = Convert.ToInt32(r[0]),
                    NodeState = Convert.ToString(r[1]),
                    MemoryNodeId = Convert.ToInt32(r[2]),
                    OnlineScheduleCount = Convert.ToInt32(r[3]),
                    ActiveWorkerCount = Convert.ToInt32(r[4]),
                    AverageLoadBalance = Convert.ToInt32(r[5])
                };

                numaNodes.Add(numaNode);
            }
            
            // Like the services list, the NUMA node list is replaced wholesale on each call.
            s.NumaNodes = numaNodes;
        }

        //SYS.DM_OS_SYS_INFO
        private void QueryHardwareProperties(SqlServer s)
        {
            // Physical CPU count is integer division done in SQL: 16 logical CPUs with a
            // hyperthread ratio of 8 give 2. Memory in bytes divided by 1048576 gives MB, so
            // 17179869184 becomes 16384.
            var sql =
                @"SELECT cpu_count AS [Logical CPU Count], hyperthread_ratio AS [Hyperthread Ratio],
cpu_count/hyperthread_ratio AS [Physical CPU Count], physical_memory_in_bytes/1048576 AS [Physical Memory (MB)],
sqlserver_start_time, affinity_type_desc FROM sys.dm_os_sys_info WITH (NOLOCK) OPTION (RECOMPILE);";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                // Each row appends one Cpu that stands for the whole host, with Cores holding the
                // physical count as text. HostComputer and its Cpus list must already exist;
                // CollectData creates HostComputer up front.
                var cpu = new Cpu
                {
                    HyperthreadRatio = Convert.ToInt32(r[1]),
                    Cores = r[2].ToString()
                };
                s.HostComputer.Cpus.Add(cpu);

                s.HostComputer.Ram = Convert.ToString(r[3]);
                // StartTime is the instance start time, parsed from text like the other dates in
                // this file.
                s.StartTime = DateTime.Parse(r[4].ToString());
            }
        }

        //XP_INSTANCE_REGREAD
        private void QueryProcessor(SqlServer s)
        {
            // Reads the name of processor 0 only and applies it to every Cpu already in the list.
            // This method therefore has to run after QueryHardwareProperties; with an empty list
            // the name is dropped.
            var sql =
                @"EXEC xp_instance_regread 'HKEY_LOCAL_MACHINE', 'HARDWARE\DESCRIPTION\System\CentralProcessor\0','ProcessorNameString'";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                var procName = Convert.ToString(r[1]);

                foreach (var cpu in s.HostComputer.Cpus)
                {
                    cpu.Name = procName;
                }
            }
        }

        //sys.configurations
        private void QueryInstanceConfigurationSettings(SqlServer s)
        {
            // Every sp_configure setting is appended in name order; value and value_in_use are
            // both kept so configured and running values can be compared.
            var sql =
                @"SELECT name, value, value_in_use, [description] FROM sys.configurations WITH (NOLOCK) ORDER BY name OPTION (RECOMPILE)";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                var value = new ConfigurationValue
                {
                    Name = Convert.ToString(r[0]),
                    Value = Convert.ToInt32(r[1]),
                    ValueInUse = Convert.ToInt32(r[2]),
                    Description = Convert.ToString(r[3])
                };
                // Appends without clearing, so running this method twice would list each setting
                // twice.
                s.InstanceConfigurationValues.Add(value);
            }
        }

        //sys.master_files
        private void QueryDatabaseFiles(SqlServer s)
        {
            // size is counted in 8 KB pages, so dividing by 128.0 gives MB (1280 pages become 10
            // MB). The filter keeps user databases (id above 4, excluding 32767) plus tempdb (id
            // 2).
            var sql =
                @"SELECT DB_NAME([database_id])AS [Database Name], [file_id], name, physical_name, type_desc, state_desc,
CONVERT( bigint, size/128.0) AS [Total Size in MB] FROM sys.master_files WITH (NOLOCK) WHERE [database_id] > 4 AND [database_id] <> 32767 OR [database_id] = 2 ORDER BY DB_NAME([database_id]) OPTION (RECOMPILE)";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                var dbname = Convert.ToString(r[0]);
                // Find-or-create by name. The Database objects created here and in QueryIoStalls
                // are the ones counted for the progress total in CollectData.
                var database = s.GetDatabaseByName(dbname);
                if (database == null)
                {
                    database = new Database {Name = dbname};
                    s.Databases.Add(database);
                }
                var stat = new DatabaseFile
                {
                    Id = Convert.ToInt32(r[1]),
                    Name = Convert.ToString(r[2]),
                    PhysicalName = Convert.ToString(r[3]),
                    Type = Convert.ToString(r[4]),
                    State = Convert.ToString(r[5]),
                    TotalSizeMb = Convert.ToInt32(r[6])
                };
                // Each file is appended with its id and physical name; QueryVolumes and
                // QueryIoStalls later look up these same objects by id and by path.
                database.Files.Add(stat);
            }
        }

        //SYS.master_files, sys.dm_os_volume_stats
        private void QueryVolumes(SqlServer s)
        {
            // Joins every file to the stats of its volume. The free percentage is the
            // available/total ratio rounded to three places and then times 100, so 25 GB free of
            // 100 GB gives 25.000. This query has no database filter, so system databases get
            // entries too.
            var sql =
                @"SELECT DB_NAME(f.database_id) AS [DatabaseName], f.file_id, vs.volume_mount_point,
vs.total_bytes, vs.available_bytes,
CAST(CAST(vs.available_bytes AS FLOAT)/ CAST(vs.total_bytes AS FLOAT) AS DECIMAL(18,3)) * 100 AS [Space Free %]
FROM sys.master_files AS f WITH (NOLOCK) 
CROSS APPLY sys.dm_os_volume_stats(f.database_id, f.file_id) AS vs ORDER BY f.database_id OPTION (RECOMPILE)";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                var dbname = Convert.ToString(r[0]);
                var database = s.GetDatabaseByName(dbname);
                if (database == null)
                {
                    database = new Database { Name = dbname };
                    s.Databases.Add(database);
                }

                // Matches the file created by QueryDatabaseFiles through its file_id. If there is
                // no match, a new file object is added that carries only the volume fields.
                var file = database.GetDatabaseFileById(Convert.ToInt32(r[1]));
                if (file == null)
                {
                    file = new DatabaseFile();
                    database.Files.Add(file);
                }

                file.VolumeMountPoint = Convert.ToString(r[2]);
                file.VolumeTotalBytes = Convert.ToInt64(r[3]);
                file.VolumeAvailableBytes = Convert.ToInt64(r[4]);
                // Every file on the same volume receives the same volume totals, so these numbers
                // describe the disk, not the file.
                file.VolumeSpaceFreePct = Convert.ToDecimal(r[5]);
            }
        }
        //sys.databases
        private void QueryDatabaseProperties(SqlServer s)
        {
            // Joins sys.databases twice to the performance counters on instance name to get log
            // size and log used in KB. Log Used % is used/size times 100, so 512 of 2048 KB gives
            // 25.00. Requiring ls.cntr_value > 0 keeps the division defined.
            var sql =
                @"SELECT db.database_id,db.[name] AS [Database Name], db.recovery_model_desc AS [Recovery Model], db.log_reuse_wait_desc AS [Log Reuse Wait Description], 
ls.cntr_value AS [Log Size (KB)], lu.cntr_value AS [Log Used (KB)],
CAST(CAST(lu.cntr_value AS FLOAT) / CAST(ls.cntr_value AS FLOAT)AS DECIMAL(18,2)) * 100 AS [Log Used %], 
db.[compatibility_level] AS [DB Compatibility Level], 
db.page_verify_option_desc AS [Page Verify Option], db.is_auto_create_stats_on, db.is_auto_update_stats_on,db.is_auto_update_stats_async_on, db.is_parameterization_forced, 
db.snapshot_isolation_state_desc, db.is_read_committed_snapshot_on,db.is_auto_close_on, db.is_auto_shrink_on, db.is_cdc_enabled
FROM sys.databases AS db WITH (NOLOCK)
INNER JOIN sys.dm_os_performance_counters AS lu WITH (NOLOCK)
ON db.name = lu.instance_name 
INNER JOIN sys.dm_os_performance_counters AS ls WITH (NOLOCK)
ON db.name = ls.instance_name
WHERE lu.counter_name LIKE N'Log File(s) Used Size (KB)%' 
AND ls.counter_name LIKE N'Log File(s) Size (KB)%'
AND ls.cntr_value > 0 OPTION (RECOMPILE);";

            // Databases that have no matching counter rows drop out of the inner joins and keep
            // only the data set by other queries.
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                var id = Convert.ToInt32(r[0]);
                var dbname = r.GetString(1);
                var database = s.GetDatabaseByName(dbname);
                if (database == null)
                {
                    database = new Database {Name = dbname};
                    s.Databases.Add(database);
                }
                // This is the only query that stores the database id; every other server-level
                // query matches databases by name.
                database.Id = id;
                database.RecoveryModel = Convert.ToString(r[2]);
                database.LogReuseWaitDescription = Convert.ToString(r[3]);
                database.LogSizeKb = Convert.ToInt64(r[4]);
                database.LogUsedKb = Convert.ToInt64(r[5]);
                database.LogUsedPct = Convert.ToDecimal(r[6]);
                database.CompatibilityLevel = Convert.ToInt32(r[7]);
                database.PageVerifyOption = Convert.ToString(r[8]);
                database.IsAutoCreateStatsOn = Convert.ToBoolean(r[9]);
                database.IsAutoUpdateStatsOn = Convert.ToBoolean(r[10]);
                database.IsAutoUpdateStatsAsyncOn = Convert.ToBoolean(r[11]);
                database.IsParameterizationForced = Convert.ToBoolean(r[12]);
                database.SnapshotIsolationStateDesc = Convert.ToString(r[13]);
                database.IsReadCommittedSnapshotOn = Convert.ToBoolean(r[14]);
                database.IsAutoCloseOn = Convert.ToBoolean(r[15]);
                database.IsAutoShrinkOn = Convert.ToBoolean(r[16]);
                database.IsCdcEnabled = Convert.ToBoolean(r[17]);
            }
        }

        //SYS.DM_DB_MISSING_INDEX_
        private void QueryMissingIndexes(Database d)
        {
            // The USE prefix runs the batch in the target database. There, OBJECT_NAME and the
            // join to sys.partitions resolve objects. Index advantage is seeks × average cost ×
            // impact%, so 1000 × 2.5 × 40% gives 1000.00. Rows come back sorted from highest
            // advantage down.
            var sql = "use [" + EscapeIdentifier(d.Name) +
                      @"];SELECT DISTINCT CONVERT(decimal(18,2), user_seeks * avg_total_user_cost * (avg_user_impact * 0.01)) AS [index_advantage], 
migs.last_user_seek, mid.[statement] AS [Database.Schema.Table],
mid.equality_columns, mid.inequality_columns, mid.included_columns,
migs.unique_compiles, migs.user_seeks, migs.avg_total_user_cost, migs.avg_user_impact,
OBJECT_NAME(mid.object_id) AS [Table Name], p.rows AS [Table Rows]
FROM sys.dm_db_missing_index_group_stats AS migs WITH (NOLOCK)
		INNER JOIN sys.dm_db_missing_index_groups AS mig WITH (NOLOCK)
		ON migs.group_handle = mig.index_group_handle
		INNER JOIN sys.dm_db_missing_index_details AS mid WITH (NOLOCK)
		ON mig.index_handle = mid.index_handle
		INNER JOIN sys.partitions AS p WITH (NOLOCK)
		ON p.object_id = mid.object_id
ORDER BY index_advantage DESC OPTION (RECOMPILE);";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                // One MissingIndex per row. last_user_seek is parsed from its text form, and Table
                // Rows comes from sys.partitions.
                var ix = new MissingIndex
                {
                    IndexAdvantage = Convert.ToDecimal(r[0]),
                    LastUserSeek = DateTime.Parse(r[1].ToString()),
                    DatabaseSchemaTable = Convert.ToString(r[2]),
                    EqualityColumns = Convert.ToString(r[3]),
                    InequalityColumns = Convert.ToString(r[4]),
                    IncludedColumns = Convert.ToString(r[5]),
                    UniqueCompiles = Convert.ToInt32(r[6]),
                    UserSeeks = Convert.ToInt32(r[7]),
                    AverageTotalUserCost = Convert.ToDecimal(r[8]),
                    AverageUserImpact = Convert.ToDecimal(r[9]),
                    TableName = Convert.ToString(r[10]),
                    TableRows = Convert.ToInt32(r[11])
                };
                // Appended to the database passed in, not to the server object.
                d.MissingIndexes.Add(ix);
            }
        }

        //sys.dm_io_virtual_file_stats
        private void QueryIoStalls(SqlServer s)
        {
            // Each average stall divides by one plus the count, so a file with no reads still
            // gives a number: 900 ms over 0 reads gives 900.0, and 900 ms over 299 reads gives
            // 3.0. Rows are sorted worst average stall first.
            var sql =
                @"SELECT DB_NAME(fs.database_id) AS [Database Name], mf.physical_name, io_stall_read_ms, num_of_reads,
CAST(io_stall_read_ms/(1.0 + num_of_reads) AS NUMERIC(10,1)) AS [avg_read_stall_ms],io_stall_write_ms,
num_of_writes,CAST(io_stall_write_ms/(1.0+num_of_writes) AS NUMERIC(10,1)) AS [avg_write_stall_ms],
io_stall_read_ms + io_stall_write_ms AS [io_stalls], num_of_reads + num_of_writes AS [total_io],
CAST((io_stall_read_ms + io_stall_write_ms)/(1.0 + num_of_reads + num_of_writes) AS NUMERIC(10,1)) AS [avg_io_stall_ms]
FROM sys.dm_io_virtual_file_stats(null,null) AS fs
INNER JOIN sys.master_files AS mf WITH (NOLOCK)
ON fs.database_id = mf.database_id
AND fs.[file_id] = mf.[file_id]
ORDER BY avg_io_stall_ms DESC OPTION (RECOMPILE);";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                var dbname = Convert.ToString(r[0]);
                var database = s.GetDatabaseByName(dbname);
                if (database == null)
                {
                    database = new Database { Name = dbname };
                    s.Databases.Add(database);
                }
                // Matches by physical path, so the stall figures land on the file objects that
                // QueryDatabaseFiles created from the same sys.master_files paths; unmatched
                // files, such as those of system databases, are added.
                var file = database.GetDatabaseFileByPhysicalName(Convert.ToString(r[1]));
                if (file == null)
                {
                    file = new DatabaseFile();
                    database.Files.Add(file);
                }
                // Re-sets the path so that newly created files carry it too; for matched files it
                // is the same value.
                file.PhysicalName = Convert.ToString(r[1]);
                file.IoStallReadMs = Convert.ToInt32(r[2]);
                file.NumReads = Convert.ToInt32(r[3]);
                file.AvgReadStallMs = Convert.ToDecimal(r[4]);
                file.IoStallWriteMs = Convert.ToInt32(r[5]);
                file.NumWrites = Convert.ToInt32(r[6]);
                file.AvgWriteStallMs = Convert.ToDecimal(r[7]);
                // Total stall is the read stall plus the write stall; average stall divides it by
                // one plus the total I/O, like the per-direction averages.
                file.IoStallMs = Convert.ToInt32(r[8]);
                file.TotalIo = Convert.ToInt32(r[9]);
                file.AvgIoStallMs = Convert.ToDecimal(r[10]);
            }
        }

        //sys.dm_exec_query_stats, sys.dm_exec_plan_attributes
        private void QueryDatabaseCpu(SqlServer s)
        {
            // The CTE sums total_worker_time per database, taken from each cached plan's dbid
            // attribute. The windowed SUM runs after the WHERE, so the percentages split only
            // among user databases: 600, 300 and 100 give 60.00, 30.00 and 10.00.
            var sql =
                @"WITH DB_CPU_Stats
AS
(SELECT DatabaseID, DB_Name(DatabaseID) AS [DatabaseName], SUM(total_worker_time) AS [CPU_Time_Ms] 
 FROM sys.dm_exec_query_stats AS qs 
 CROSS APPLY (SELECT CONVERT(int, value) AS [DatabaseID] 
              FROM sys.dm_exec_plan_attributes(qs.plan_handle)
              WHERE attribute = N'dbid') AS F_DB 
 GROUP BY DatabaseID)
SELECT ROW_NUMBER() OVER(ORDER BY [CPU_Time_Ms] DESC) AS [row_num],
       DatabaseName, [CPU_Time_Ms],
       CAST([CPU_Time_Ms] * 1.0 / SUM([CPU_Time_Ms]) OVER() * 100.0 AS DECIMAL(5, 2)) AS [CPUPercent]
FROM DB_CPU_Stats
WHERE DatabaseID > 4 
AND DatabaseID <> 32767 
ORDER BY row_num OPTION (RECOMPILE);";

            // Column 0 is the rank and is not stored; the database is matched by the name in
            // column 1.
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                var dbname = Convert.ToString(r[1]);
                var database = s.GetDatabaseByName(dbname);
                if (database == null)
                {
                    database = new Database { Name = dbname };
                    s.Databases.Add(database);
                }

                database.CpuTimeMs = Convert.ToInt64(r[2]);
                database.CpuPercent = Convert.ToDecimal(r[3]);
            }
        }

        //sys.dm_io_virtual_file_stats
        private void QueryDatabaseIo(SqlServer s)
        {
            // The byte total is divided by 1048576 on integers before the cast, so each value is
            // whole megabytes (1572864 bytes gives 1.00). The percentage is each database's share
            // of the total over every database, system ones included.
            var sql =
                @"WITH Aggregate_IO_Statistics 
AS 
(SELECT DB_NAME(database_id) AS [Database Name], 
CAST(SUM(num_of_bytes_read + num_of_bytes_written)/1048576 AS DECIMAL(12, 2)) AS io_in_mb
 FROM sys.dm_io_virtual_file_stats(NULL, NULL) AS [DM_IO_STATS]
 GROUP BY database_id) 
SELECT ROW_NUMBER() OVER(ORDER BY io_in_mb DESC) AS [I/O Rank], [Database Name], io_in_mb AS [Total I/O (MB)],
       CAST(io_in_mb/ SUM(io_in_mb) OVER() * 100.0 AS DECIMAL(5,2)) AS [I/O Percent]
FROM Aggregate_IO_Statistics 
ORDER BY [I/O Rank] OPTION (RECOMPILE);";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                var dbname = Convert.ToString(r[1]);
                var database = s.GetDatabaseByName(dbname);
                if (database == null)
                {
                    database = new Database { Name = dbname };
                    s.Databases.Add(database);
                }
                database.TotalIoMb = Convert.ToDecimal(r[2]);
                database.IoPct = Convert.ToDecimal(r[3]);
            }
        }

        //sys.dm_os_wait_stats
        private void QueryWaits(SqlServer s)
        {
            // Removes a fixed list of idle and background wait types, then ranks the rest by wait
            // time. The self-join on rank builds running percentages, and HAVING keeps rows until
            // the total before the row reaches 99. With shares 60, 30, 8, 1.5 and 0.5, the first
            // four are kept (98 is below 99) and the fifth is dropped (99.5).
            var sql =
                @"WITH Waits
AS (SELECT wait_type, wait_time_ms / 1000. AS wait_time_s,100. * wait_time_ms / SUM(wait_time_ms) OVER() AS pct,ROW_NUMBER() OVER(ORDER BY wait_time_ms DESC) AS rn 
FROM sys.dm_os_wait_stats WITH (NOLOCK) WHERE wait_type NOT IN (N'CLR_SEMAPHORE',N'LAZYWRITER_SLEEP',N'RESOURCE_QUEUE',N'SLEEP_TASK',
N'SLEEP_SYSTEMTASK',N'SQLTRACE_BUFFER_FLUSH',N'WAITFOR', N'LOGMGR_QUEUE',N'CHECKPOINT_QUEUE', N'REQUEST_FOR_DEADLOCK_SEARCH',N'XE_TIMER_EVENT',N'BROKER_TO_FLUSH',
N'BROKER_TASK_STOP',N'CLR_MANUAL_EVENT', N'CLR_AUTO_EVENT',N'DISPATCHER_QUEUE_SEMAPHORE', N'FT_IFTS_SCHEDULER_IDLE_WAIT', 
N'XE_DISPATCHER_WAIT', N'XE_DISPATCHER_JOIN', N'SQLTRACE_INCREMENTAL_FLUSH_SLEEP', N'ONDEMAND_TASK_QUEUE', 
N'BROKER_EVENTHANDLER', N'SLEEP_BPOOL_FLUSH'))
SELECT W1.wait_type, CAST(W1.wait_time_s AS DECIMAL(12, 2)) AS wait_time_s, CAST(W1.pct AS DECIMAL(12, 2)) AS pct,
CAST(SUM(W2.pct) AS DECIMAL(12, 2)) AS running_pct
FROM Waits AS W1
INNER JOIN Waits AS W2
ON W2.rn <= W1.rn
GROUP BY W1.rn, W1.wait_type, W1.wait_time_s, W1.pct
HAVING SUM(W2.pct) - W1.pct < 99 OPTION (RECOMPILE);";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                var stat = new Wait
                {
                    Type = Convert.ToString(r[0]),
                    TimeSeconds = Convert.ToDecimal(r[1]),
                    Percentage = Convert.ToDecimal(r[2])
                };
                // Only type, seconds and percentage are stored; the running percentage in column 3
                // is used only inside the query to cut off the list.
                s.Waits.Add(stat);
            }
        }

        //sys.dm_os_wait_stats
        private void QuerySignalWaits(SqlServer s)
        {
            // Splits all wait time into the signal share (time waiting for CPU after being
            // signalled) and the rest. For example, 2000 ms of signal wait out of 10000 gives
            // 20.00 and 80.00, and the two values always add up to 100.
            var sql =
                @"SELECT CAST(100.0 * SUM(signal_wait_time_ms) / SUM (wait_time_ms) AS NUMERIC(20,2)) AS [%signal (cpu) waits],
CAST(100.0 * SUM(wait_time_ms - signal_wait_time_ms) / SUM (wait_time_ms) AS NUMERIC(20,2)) AS [%resource waits]
FROM sys.dm_os_wait_stats WITH (NOLOCK) OPTION (RECOMPILE)";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                s.SignalWaitsPct = Convert.ToDecimal(r[0]);
                s.ResourceWaitsPct = Convert.ToDecimal(r[1]);
            }
        }

        //sys.dm_exec_sessions
        private void QueryLogons(SqlServer s)
        {
            // Counts sessions per login, keeping only session ids above 50, with the busiest login
            // first.
            var sql =
                @"SELECT login_name, COUNT(session_id) AS [session_count] 
FROM sys.dm_exec_sessions WITH (NOLOCK) WHERE session_id > 50	GROUP BY login_name ORDER BY COUNT(session_id) DESC OPTION (RECOMPILE);";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                var logon = new LogonEvent
                {
                    AccountName = Convert.ToString(r[0]),
                    Count = Convert.ToInt32(r[1])
                };

                s.Logons.Add(logon);
            }
        }

        //sys.dm_os_schedulers
        private void QueryTaskCounts(SqlServer s)
        {
            // Averages over schedulers with an id below 255, which excludes the hidden schedulers.
            // AVG over integer columns returns an integer, so the values are already whole
            // numbers.
            var sql =
                @"SELECT AVG(current_tasks_count) AS [Avg Task Count], AVG(runnable_tasks_count) AS [Avg Runnable Task Count],
AVG(pending_disk_io_count) AS [AvgPendingDiskIOCount] FROM sys.dm_os_schedulers WITH (NOLOCK) WHERE scheduler_id < 255 OPTION (RECOMPILE);";
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                s.TaskAvgCount = Convert.ToInt32(r[0]);
                s.TaskAvgRunnableTaskCount = Convert.ToInt32(r[1]);
                s.TaskAvgPendingDiskIoCount = Convert.ToInt32(r[2]);
            }
        }

        //sys.dm_os_sys_info, sys.dm_os_ring_buffers
        private void QueryCpuUtilizations(SqlServer s)
        {
            // @ts_now turns the CPU tick counter into the current millisecond tick. Each
            // ring-buffer record's time is then now minus (@ts_now − timestamp) ms: a gap of 60000
            // ms gives one minute before GETDATE(). TOP(256) keeps the newest records by record
            // id.
            var sql =
                @"DECLARE @ts_now bigint = (SELECT cpu_ticks/(cpu_ticks/ms_ticks)FROM sys.dm_os_sys_info); 
SELECT TOP(256) SQLProcessUtilization AS [SQL Server Process CPU Utilization], 
               SystemIdle AS [System Idle Process], 
               100 - SystemIdle - SQLProcessUtilization AS [Other Process CPU Utilization], 
               DATEADD(ms, -1 * (@ts_now - [timestamp]), GETDATE()) AS [Event Time] 
FROM ( 
	  SELECT record.value('(./Record/@id)[1]', 'int') AS record_id, 
			record.value('(./Record/SchedulerMonitorEvent/SystemHealth/SystemIdle)[1]', 'int') 
			AS [SystemIdle], 
			record.value('(./Record/SchedulerMonitorEvent/SystemHealth/ProcessUtilization)[1]', 
			'int') 
			AS [SQLProcessUtilization], [timestamp] 
	  FROM ( 
			SELECT [timestamp], CONVERT(xml, record) AS [record] 
			FROM sys.dm_os_ring_buffers WITH (NOLOCK)
			WHERE ring_buffer_type = N'RING_BUFFER_SCHEDULER_MONITOR' 
			AND record LIKE N'%<SystemHealth>%') AS x 
	  ) AS y 
ORDER BY record_id DESC OPTION (RECOMPILE)";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                // Only SQL Server's own process utilization and the event time are kept; the idle
                // and other-process columns are not stored.
                var utilization = new Utilization
                {
                    UtilizationPct = Convert.ToInt32(r[0]),
                    EventTime = DateTime.Parse(r[3].ToString())
                };
                s.CpuUtilizationHistory.Add(utilization);
            }
        }

        //sys.dm_os_sys_memory
        private void QuerySystemMemory(SqlServer s)
        {
            // Each kilobyte figure is divided by 1024 to give MB. The results go onto
            // HostComputer, which must already exist.
            var sql =
                @"SELECT total_physical_memory_kb/1024 AS [Physical Memory (MB)],
        available_physical_memory_kb/1024 AS [Available Memory (MB)],
        total_page_file_kb/1024 AS [Total Page File (MB)], 
	   available_page_file_kb/1024 AS [Available Page File (MB)], 
	   system_cache_kb/1024 AS [System Cache (MB)],
       system_memory_state_desc AS [System Memory State] FROM sys.dm_os_sys_memory WITH (NOLOCK) OPTION (RECOMPILE)";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                // Column 0, total physical memory, is not copied; Ram on the host comes from
                // QueryHardwareProperties instead.
                s.HostComputer.RamAvailableMb = Convert.ToInt32(r[1]);
                s.HostComputer.PageFileMb = Convert.ToInt32(r[2]);
                s.HostComputer.PageFileAvailableMb = Convert.ToInt32(r[3]);
                s.HostComputer.SystemCacheMb = Convert.ToInt32(r[4]);
                s.HostComputer.SystemMemoryState = Convert.ToString(r[5]);
            }
        }

        //sys.dm_os_process_memory
        private void QueryProcessMemory(SqlServer s)
        {
            // Reads one row describing the SQL Server process's own memory; physical memory in use
            // is converted to MB, and the other values stay in their native units.
            var sql =
                @"SELECT physical_memory_in_use_kb/1024 AS [SQL Server Memory Usage (MB)],
       large_page_allocations_kb, locked_page_allocations_kb, page_fault_count, 
	   memory_utilization_percentage, available_commit_limit_kb, 
	   process_physical_memory_low, process_virtual_memory_low FROM sys.dm_os_process_memory WITH (NOLOCK) OPTION (RECOMPILE)";
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                s.MemoryUsageMb = Convert.ToInt32(r[0]);
                s.LargePageAllocationsKb = Convert.ToInt32(r[1]);
                s.LockedPageAllocationsKb = Convert.ToInt32(r[2]);
                s.PageFaultCount = Convert.ToInt32(r[3]);
                s.MemoryUtilizationPercentage = Convert.ToInt32(r[4]);
                s.AvailableCommitLimitKb = Convert.ToInt32(r[5]);
                // The two low-memory flags come back as bits and map directly to booleans.
                s.ProcessPhysicalMemoryLow = Convert.ToBoolean(r[6]);
                s.ProcessVirtualMemoryLow = Convert.ToBoolean(r[7]);
            }
        }

        //sys.dm_exec_cached_plans, sys.dm_exec_cached_plans,  sys.dm_exec_sql_text
        private void QueryLargeQueries(SqlServer s)
        {
            // Lists up to 50 of the largest single-use ad hoc or prepared compiled plans, largest
            // first, together with their SQL text.
            var sql =
                @"SELECT TOP(50) [text] AS [QueryText], cp.objtype, cp.size_in_bytes 
FROM sys.dm_exec_cached_plans AS cp WITH (NOLOCK)
CROSS APPLY sys.dm_exec_sql_text(plan_handle)
WHERE cp.cacheobjtype = N'Compiled Plan' 
AND cp.objtype IN (N'Adhoc', N'Prepared') 
AND cp.usecounts = 1
ORDER BY cp.size_in_bytes DESC OPTION (RECOMPILE);";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                var query = new Query
                {
                    Text = Convert.ToString(r[0]),
                    Type = Convert.ToString(r[1]),
                    SizeBytes = Convert.ToInt32(r[2])
                };
                s.LargeQueries.Add(query);
            }
        }

        //sys.tables
        private void QueryDatabaseTables(Database d)
        {
            // Lists the user tables of the database named by the USE prefix, in name order, with
            // their bulk-load, replication, change data capture and lock-escalation settings.
            var sql = "use [" + EscapeIdentifier(d.Name) +
                      @"]; SELECT [name], create_date, lock_on_bulk_load, is_replicated, has_replication_filter,
       is_tracked_by_cdc, lock_escalation_desc FROM sys.tables WITH (NOLOCK) ORDER BY [name] OPTION (RECOMPILE);";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                var table = new DatabaseTable
                {
                    Name = Convert.ToString(r[0]),
                    CreationDate = DateTime.Parse(r[1].ToString()),
                    LockOnBulkLoad = Convert.ToBoolean(r[2]),
                    IsReplicated = Convert.ToBoolean(r[3]),
                    HasReplicationFilter = Convert.ToBoolean(r[4]),
                    IsTrackedByCdc = Convert.ToBoolean(r[5]),
                    LockEscalation = Convert.ToString(r[6])

                };
                d.Tables.Add(table);
            }
        }

        //sys.objects
        private void QueryDatabaseStatistics(Database d)
        {
            // Covers the statistics behind the indexes of user tables (type 'U') together with
            // their row counts, with the oldest statistics date first.
            var sql = "use [" + EscapeIdentifier(d.Name) +
                      @"]; SELECT o.name, i.name AS [Index Name],
       STATS_DATE(i.[object_id], i.index_id) AS [Statistics Date],
       s.auto_created, s.no_recompute, s.user_created, st.row_count
FROM sys.objects AS o WITH (NOLOCK) INNER JOIN sys.indexes AS i WITH (NOLOCK) ON o.[object_id] = i.[object_id]
INNER JOIN sys.stats AS s WITH (NOLOCK) ON i.[object_id] = s.[object_id] AND i.index_id = s.stats_id
INNER JOIN sys.dm_db_partition_stats AS st WITH (NOLOCK)
ON o.[object_id] = st.[object_id] AND i.[index_id] = st.[index_id]
WHERE o.[type] = 'U' ORDER BY STATS_DATE(i.[object_id], i.index_id) ASC OPTION (RECOMPILE)";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                // STATS_DATE is NULL for statistics that were never updated; DateTime.MinValue
                // marks that case instead of parsing.
                var stat = new DatabaseStatistic
                {
                    Name = Convert.ToString(r[0]),
                    IndexName = Convert.ToString(r[1]),
                    StatisticDate = r.IsDBNull(2) ? DateTime.MinValue : DateTime.Parse(r[2].ToString()),
                    AutoCreated = Convert.ToBoolean(r[3]),
                    NoRecompute = Convert.ToBoolean(r[4]),
                    UserCreated = Convert.ToBoolean(r[5]),
                    RowCount = Convert.ToInt32(r[6])
                };
                d.Statistics.Add(stat);
            }
        }

        //sys.dm_db_index_physical_stats
        private void QueryDatabaseIndexFragmentation(Database d)
        {
            // Scans the current database's indexes in LIMITED mode and keeps those larger than
            // 1500 pages, most fragmented first; DB_ID() resolves to the database chosen by the
            // USE prefix.
            var sql = "use [" + EscapeIdentifier(d.Name) +
                      @"]; SELECT DB_NAME(database_id) AS [Database Name], OBJECT_NAME(ps.OBJECT_ID) AS [Object Name], i.name AS [Index Name], ps.index_id,
index_type_desc,avg_fragmentation_in_percent, fragment_count, page_count
FROM sys.dm_db_index_physical_stats(DB_ID(),NULL, NULL, NULL ,N'LIMITED') AS ps
INNER JOIN sys.indexes AS i WITH (NOLOCK)
ON ps.[object_id] = i.[object_id] 
AND ps.index_id = i.index_id
WHERE database_id = DB_ID()
AND page_count > 1500
ORDER BY avg_fragmentation_in_percent DESC OPTION (RECOMPILE)";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                // Each row has its own try, so a row that fails to convert is skipped without
                // stopping the remaining rows.
                try
                {
                    var ix = new DatabaseIndex
                    {
                        DatabaseName = Convert.ToString(r[0]),
                        TableName = Convert.ToString(r[1]),
                        IndexName = Convert.ToString(r[2]),
                        Id = Convert.ToInt32(r[3]),
                        IndexType = Convert.ToString(r[4]),
                        AverageFragmentationPct = Convert.ToDecimal(r[5]),
                        PageCount = Convert.ToInt32(r[7])
                    };
                    // fragment_count has its own try: if it cannot be converted (Convert.ToInt32
                    // throws on NULL), the index is still added without it.
                    try
                    {
                        ix.FragmentCount = Convert.ToInt32(r[6]);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                    d.Indexes.Add(ix);
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        //sys.dm_db_index_usage_stats, sys.indexes
        private void QueryDatabaseIndexUsage(Database d)
        {
            // Reads = seeks + scans + lookups, and Writes = user updates, for user-table indexes
            // in the current database, with the most-read index first.
            var sql = "use [" + EscapeIdentifier(d.Name) +
                      @"]; SELECT OBJECT_NAME(s.[object_id]) AS [ObjectName], i.name AS [IndexName], i.index_id,
	   user_seeks + user_scans + user_lookups AS [Reads], s.user_updates AS [Writes],  
	   i.type_desc AS [IndexType], i.fill_factor AS [FillFactor]
FROM sys.dm_db_index_usage_stats AS s WITH (NOLOCK)
INNER JOIN sys.indexes AS i WITH (NOLOCK)
ON s.[object_id] = i.[object_id]
WHERE OBJECTPROPERTY(s.[object_id],'IsUserTable') = 1
AND i.index_id = s.index_id
AND s.database_id = DB_ID()
ORDER BY user_seeks + user_scans + user_lookups DESC OPTION (RECOMPILE)";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                var tablename = Convert.ToString(r[0]);
                var ixname = Convert.ToString(r[1]);
                var ixid = Convert.ToInt32(r[2]);
                // Matches an index from the fragmentation query by table name and index id.
                // CollectData runs that query first, so usage merges into the same objects;
                // unmatched indexes are added with just their names and id.
                var ix = d.GetDatabaseIndexByTableAndId(tablename, ixid);
                if (ix == null)
                {
                    ix = new DatabaseIndex {TableName = tablename, Id = ixid, IndexName = ixname};
                    d.Indexes.Add(ix);
                }
                ix.Reads = Convert.ToInt32(r[3]);
                ix.Writes = Convert.ToInt32(r[4]);
                // Fill factor comes from column 6; the index type in column 5 is not copied here.
                ix.FillFactor = Convert.ToInt32(r[6]);
            }
        }

        //msdb.dbo.backupset
        private void QueryDatabaseRecentFullBackups(Database d)
        {
            // The backup history lives in msdb. The USE prefix only makes DB_NAME(DB_ID()) equal
            // this database. Only full backups with a positive duration and size are kept, newest
            // 30 first. Compression ratio is uncompressed/compressed, so 1000 MB to 250 MB gives
            // 4.00.
            var sql = "use [" + EscapeIdentifier(d.Name) +
                      @"]; SELECT TOP (30) bs.server_name, bs.database_name AS [Database Name], 
CONVERT (BIGINT, bs.backup_size / 1048576 ) AS [Uncompressed Backup Size (MB)],
CONVERT (BIGINT, bs.compressed_backup_size / 1048576 ) AS [Compressed Backup Size (MB)],
CONVERT (NUMERIC (20,2), (CONVERT (FLOAT, bs.backup_size) / CONVERT (FLOAT, bs.compressed_backup_size))) AS [Compression Ratio],
DATEDIFF (SECOND, bs.backup_start_date, bs.backup_finish_date) AS [Backup Elapsed Time (sec)],
bs.backup_finish_date AS [Backup Finish Date]
FROM msdb.dbo.backupset AS bs WITH (NOLOCK)
WHERE DATEDIFF (SECOND, bs.backup_start_date, bs.backup_finish_date) > 0 AND bs.backup_size > 0 AND bs.type = 'D' 
AND database_name = DB_NAME(DB_ID()) 
ORDER BY bs.backup_finish_date DESC OPTION (RECOMPILE)";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                var backup = new DatabaseBackup
                {
                    UncompressedSizeMb = Convert.ToInt32(r[2]),
                    CompressedSizeMb = Convert.ToInt32(r[3]),
                    CompressionRatio = Convert.ToDecimal(r[4]),
                    ElapsedTimeSeconds = Convert.ToInt32(r[5]),
                    FinishDate = Convert.ToDateTime(r[6])
                };
                // Added to RecentFullBackups; server name and database name from columns 0 and 1
                // are not stored.
                d.RecentFullBackups.Add(backup);
            }
        }

        //msdb.dbo.backupset
        private void QueryDatabaseMonthlyFullBackups(Database d)
        {
            // Averages full backups over the last 12 months, grouped by month number only. Backups
            // from the same month in two different years can fall into one group when the window
            // covers both. The ratio is the average of the ratios of the individual backups.
            var sql = "use [" + EscapeIdentifier(d.Name) +
                      @"]; SELECT [database_name] AS [Database], DATEPART(month,[backup_start_date]) AS [Month], 
CAST(AVG([backup_size]/1024/1024) AS DECIMAL(15,2)) AS [Backup Size (MB)],
CAST(AVG([compressed_backup_size]/1024/1024) AS DECIMAL(15,2)) AS [Compressed Backup Size (MB)],
CAST(AVG([backup_size]/[compressed_backup_size]) AS DECIMAL(15,2)) AS [Compression Ratio]
FROM msdb.dbo.backupset WITH (NOLOCK) 
WHERE [database_name] = DB_NAME(DB_ID())
AND [type] = 'D'
AND backup_start_date >= DATEADD(MONTH, -12, GETDATE()) GROUP BY [database_name],DATEPART(mm,[backup_start_date]) OPTION (RECOMPILE)";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                var backup = new DatabaseBackup
                {
                    Month = Convert.ToInt32(r[1]),
                    UncompressedSizeMb = Convert.ToInt32(r[2]),
                    CompressedSizeMb = Convert.ToInt32(r[3]),
                    CompressionRatio = Convert.ToDecimal(r[4])
                };
                // Month holds the month number (1–12); no finish date or elapsed time is set for
                // these summary rows.
                d.MonthlyFullBackups.Add(backup);
            }
        }

        /// <summary>
        /// Runs the whole collection against one server and returns the filled SqlServer. DbUtil
        /// gets the connection string first, because every Query method reads through it.
        /// </summary>
        public SqlServer CollectData(String connectionString, SqlServerCollector parent)
        {
            DbUtil.ConnectionString = connectionString;
            Status = parent.Status; // the shared queries (QueryJobs) report to the caller

            // HostComputer is created up front because the hardware, processor and system-memory
            // queries use it without a null check.
            var s = new SqlServer
            {
                HostComputer = new Computer()
            };

            // Progress counts steps, not time. The first three steps are reported against 100
            // because the database count is not yet known. After that the maximum is 23 server
            // steps plus 8 per database, so 5 databases give 63, and the last per-database step
            // reaches exactly 63.
            var preQueryCount = 23;
            var queryCount = 8;
            var queryNum = 1;
            parent.UpdateStatus("Detected SQL Server 2008 R2", queryNum++, 100);

            parent.UpdateStatus("Beginning Collection", queryNum++, 100);
            // QueryDatabaseFiles and QueryIoStalls run before the count because they create the
            // Database entries that the count and the per-database loop depend on.
            DoQuery(s, parent, QueryLargeQueries);
            DoQuery(s, parent, QueryDatabaseFiles);
            parent.UpdateStatus("Querying I/O Stalls", queryNum++, 100);
            DoQuery(s, parent, QueryIoStalls);

            // Counted here, so databases first created by later server queries (for example
            // QueryVolumes) are still visited in the loop but are not part of maxProgress.
            var databaseCount = s.Databases.Count;

            // 23 queries above, each database counts for 8 more
            var maxProgress = preQueryCount + (databaseCount*queryCount);

            // The count is also published on the shared status object, which the caller can read.
            parent.Status.DatabaseCount = databaseCount;

            parent.UpdateStatus("Querying Install Date", queryNum++, maxProgress);
            DoQuery(s, parent, QueryInstallDate);
            parent.UpdateStatus("Querying Server Properties", queryNum++, maxProgress);
            DoQuery(s, parent, QueryServerProperties);
            parent.UpdateStatus("Querying Windows Properties", queryNum++, maxProgress);
            DoQuery(s, parent, QueryWindowsProperties);
            parent.UpdateStatus("Querying Services", queryNum++, maxProgress);
            DoQuery(s, parent, QueryServices);
            parent.UpdateStatus("Querying Numa Nodes", queryNum++, maxProgress);
            DoQuery(s, parent, QueryNumaNodes);
            parent.UpdateStatus("Querying Hardware Properties", queryNum++, maxProgress);
            // Hardware must run before Processor, since Processor only names Cpu objects that
            // Hardware has already added.
            DoQuery(s, parent, QueryHardwareProperties);
            parent.UpdateStatus("Querying Processor", queryNum++, maxProgress);
            DoQuery(s, parent, QueryProcessor);
            parent.UpdateStatus("Querying Instance Configuration Settings", queryNum++, maxProgress);
            DoQuery(s, parent, QueryInstanceConfigurationSettings);
            parent.UpdateStatus("Querying Volumes", queryNum++, maxProgress);
            DoQuery(s, parent, QueryVolumes);
            parent.UpdateStatus("Querying Database Properties", queryNum++, maxProgress);
            DoQuery(s, parent, QueryDatabaseProperties);
            parent.UpdateStatus("Querying Database CPU", queryNum++, maxProgress);
            DoQuery(s, parent, QueryDatabaseCpu);
            parent.UpdateStatus("Querying Database I/O", queryNum++, maxProgress);
            DoQuery(s, parent, QueryDatabaseIo);
            parent.UpdateStatus("Querying Waits", queryNum++, maxProgress);
            DoQuery(s, parent, QueryWaits);
            parent.UpdateStatus("Querying Signal Waits", queryNum++, maxProgress);
            DoQuery(s, parent, QuerySignalWaits);
            parent.UpdateStatus("Querying Logons", queryNum++, maxProgress);
            DoQuery(s, parent, QueryLogons);
            parent.UpdateStatus("Querying Task Counts", queryNum++, maxProgress);
            DoQuery(s, parent, QueryTaskCounts);
            parent.UpdateStatus("Querying CPU Utilization", queryNum++, maxProgress);
            DoQuery(s, parent, QueryCpuUtilizations);
            parent.UpdateStatus("Querying System Memory", queryNum++, maxProgress);
            DoQuery(s, parent, QuerySystemMemory);
            parent.UpdateStatus("Querying Process Memory", queryNum++, maxProgress);
            DoQuery(s, parent, QueryProcessMemory);
            parent.UpdateStatus("Querying Jobs", queryNum++, maxProgress);
            DoQuery(s, parent, QueryJobs);
            // The per-database queries only change d's own lists and never s.Databases, so
            // enumerating the list while they run does not alter it. Index fragmentation must run
            // before index usage so that the two merge into the same DatabaseIndex objects.
            foreach (Database d in s.Databases)
            {
                parent.UpdateStatus("Querying [" + d.Name + "] Tables", queryNum++, maxProgress);
                DoQuery(d, parent, QueryDatabaseTables);
                parent.UpdateStatus("Querying [" + d.Name + "] Statistics", queryNum++, maxProgress);
                DoQuery(d, parent, QueryDatabaseStatistics);
                parent.UpdateStatus("Querying [" + d.Name + "] Index Fragmentation", queryNum++, maxProgress);
                DoQuery(d, parent, QueryDatabaseIndexFragmentation);
                parent.UpdateStatus("Querying [" + d.Name + "] Index Usage", queryNum++, maxProgress);
                DoQuery(d, parent, QueryDatabaseIndexUsage);
                parent.UpdateStatus("Querying [" + d.Name + "] Recent Full Backups", queryNum++, maxProgress);
                DoQuery(d, parent, QueryDatabaseRecentFullBackups);
                parent.UpdateStatus("Querying [" + d.Name + "] Monthly Full Backups", queryNum++, maxProgress);
                DoQuery(d, parent, QueryDatabaseMonthlyFullBackups);
                parent.UpdateStatus("Querying [" + d.Name + "] Missing Indexes", queryNum++, maxProgress);
                DoQuery(d, parent, QueryMissingIndexes);
                parent.UpdateStatus("Querying [" + d.Name + "] Stored Procedures", queryNum++, maxProgress);
                DoQuery(d, parent, QueryStoredProcedures);
            }

            return s;
        }
    }
}
