/*
 * Builds an inventory of a SQL Server 2012 instance by running catalog and dynamic-management
 * queries through Data.DbUtil.GetRows and copying each result column, by position, into a
 * NetworkAssessment.SqlServer model. CollectData sets the shared connection string, runs the
 * instance-wide queries, then runs a fixed set of queries inside each database it found, reporting
 * progress to the parent collector between calls. Several queries find a database by name and
 * create it if it is missing, so later queries add to database and file objects built by earlier
 * ones. The call order therefore matters: files come before volumes and I/O stalls, CPU objects
 * before processor names, and fragmentation before index usage.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace SqlServerCollectorDll
{
    /// <summary>
    /// Collector for 2012 instances. Every query reads Data.DbUtil's connection string, so
    /// CollectData must set that before any Query method runs.
    /// </summary>
    internal class SqlServer2012Collector : SqlServerCollector
    {

        /// <summary>
        /// Wraps a database name in square brackets so it can be spliced into a "use" statement
        /// ahead of the per-database queries.
        /// </summary>
        private static string QuoteName(string name)
        {
            // A null name becomes "[]". Each closing bracket is doubled as T-SQL bracket quoting
            // requires, so "a]b" becomes "[a]]b]" and the name cannot end the quoted identifier
            // early.
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Sets the server name and install date from the creation date of one fixed login row. If
        /// more than one row came back, the last row's values would remain.
        /// </summary>
        private void QueryInstallDate(NetworkAssessment.SqlServer s)
        {
            // The sid is a fixed binary literal compared against sys.syslogins. NOLOCK reads
            // without taking shared locks.
            foreach (IDataRecord row in Data.DbUtil.GetRows( @"SELECT @@SERVERNAME AS [Server Name], createdate AS [SQL Server Install Date] FROM sys.syslogins WITH (NOLOCK) WHERE [sid] = 0x010100000000000512000000;"))
            {
                s.Server = Convert.ToString(row[0]);
                // The value is turned into a string with the current culture and parsed back with
                // the same culture. A NULL would become "" and make Parse throw.
                s.InstallDate = DateTime.Parse(row[1] + "");
            }

        }

        /// <summary>
        /// Copies SERVERPROPERTY values into the model. The query returns one row, and its columns
        /// are read by position, so reordering the SELECT list means changing the indexes below.
        /// </summary>
        private void QueryServerProperties(NetworkAssessment.SqlServer s)
        {
            //Server & Instance Properties

            foreach (IDataRecord row in Data.DbUtil.GetRows( @"SELECT 
	SERVERPROPERTY('MachineName') AS [MachineName], 
	SERVERPROPERTY('ServerName') AS [ServerName],
	SERVERPROPERTY('InstanceName') AS [Instance], 
	SERVERPROPERTY('IsClustered') AS [IsClustered], 
	SERVERPROPERTY('ComputerNamePhysicalNetBIOS') AS [ComputerNamePhysicalNetBIOS], 
	SERVERPROPERTY('Edition') AS [Edition], 
	SERVERPROPERTY('ProductLevel') AS [ProductLevel], 
	SERVERPROPERTY('ProductVersion') AS [ProductVersion], 
	SERVERPROPERTY('ProcessID') AS [ProcessID],
	SERVERPROPERTY('Collation') AS [Collation], 
	SERVERPROPERTY('IsFullTextInstalled') AS [IsFullTextInstalled], 
	SERVERPROPERTY('IsIntegratedSecurityOnly') AS [IsIntegratedSecurityOnly];" ))
            {
                s.MachineName  = Convert.ToString(row[0]);
                // InstanceName is NULL for a default instance, and Convert.ToString turns DBNull
                // into an empty string.
                s.Instance  = Convert.ToString(row[2]);
                s.IsClustered  = Convert.ToString(row[3]);
                s.NetBiosName  = Convert.ToString(row[4]);
                s.Edition  = Convert.ToString(row[5]);
                s.ProductLevel  = Convert.ToString(row[6]);
                s.Version  = Convert.ToString(row[7]);
                // Convert.ToInt32 and Convert.ToBoolean throw on DBNull, so these properties must
                // be non-null for the row to map.
                s.ProcessId = Convert.ToInt32(row[8]);
                s.Collation = Convert.ToString(row[9]);
                s.IsFullTextInstalled = Convert.ToBoolean(row[10]);
                s.IsIntegratedSecurityOnly = Convert.ToBoolean(row[11]);
            }
        }

        /// <summary>
        /// Fills in Windows release, SKU and language, sets the host domain, and reads the system
        /// root from the registry into the host OS. It creates the host computer and OS objects
        /// when missing, so it can run on a bare model.
        /// </summary>
        private void QueryWindowsProperties(NetworkAssessment.SqlServer s)
        {
            // OS Version
            if (s.HostComputer == null)
            {
                s.HostComputer  = new NetworkAssessment.Computer();
            }

            // DEFAULT_DOMAIN() is returned as the fifth column and becomes the host computer's
            // Domain.
            foreach (IDataRecord row in Data.DbUtil.GetRows( @"SELECT windows_release, windows_service_pack_level, 
		windows_sku, os_language_version, 
		DEFAULT_DOMAIN()
FROM sys.dm_os_windows_info WITH (NOLOCK) OPTION (RECOMPILE);"))
            {
                s.WindowsRelease  = Convert.ToString(row[0]);
                s.ServicePack  = Convert.ToString(row[1]);
                s.WindowsSku = Convert.ToString(row[2]);
                s.OsLanguageVersion = Convert.ToString(row[3]);
                // A new Domain object is built for each row and replaces any domain the host
                // already had.
                NetworkAssessment.Domain d = new NetworkAssessment.Domain();
                d.Name  = Convert.ToString(row[4]);
                s.HostComputer.Domain  = d;
            }

            if (s.HostComputer.Os == null)
            {
                s.HostComputer.Os = new NetworkAssessment.OperatingSystem();
            }



            // xp_regread returns the value name and its data as two columns, which is why the data
            // is read from index 1.
            foreach (IDataRecord row in Data.DbUtil.GetRows(
@"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'SystemRoot'"))
            {
                s.HostComputer.Os.SystemDir = Convert.ToString(row[1]);
            }

        }

        /// <summary>
        /// Replaces the host's service list with one WindowsService per row of
        /// sys.dm_server_services. An empty result leaves an empty list, not the previous one.
        /// </summary>
        private void QueryServices(NetworkAssessment.SqlServer s)
        {
            if (s.HostComputer == null)
            {
                s.HostComputer = new NetworkAssessment.Computer();
            }

            List<NetworkAssessment.WindowsService> ws = new List<NetworkAssessment.WindowsService>();
            foreach (IDataRecord row in Data.DbUtil.GetRows( @"SELECT servicename, startup_type_desc, 
		status_desc, last_startup_time, service_account, is_clustered, cluster_nodename
FROM sys.dm_server_services WITH (NOLOCK) OPTION (RECOMPILE);"))
            {
                NetworkAssessment.WindowsService w = new NetworkAssessment.WindowsService();
                w.Name  = Convert.ToString(row[0]);
                w.StartMode  = Convert.ToString(row[1]);
                w.Status  = Convert.ToString(row[2]);
                // last_startup_time can be NULL. DateTime.MinValue is stored then, because parsing
                // an empty string would throw.
                w.LastStartupTime  = row.IsDBNull(3) ? DateTime.MinValue : DateTime.Parse(row[3] + "");
                w.ServiceAccount  = Convert.ToString(row[4]);
                ws.Add(w);
            }

            // Assigned after the loop, so the list is replaced as a whole rather than appended to.
            s.HostComputer.WindowsServices  = ws;
        }

        /// <summary>
        /// Builds a new NUMA node list from sys.dm_os_nodes and assigns it to the server, replacing
        /// any earlier list.
        /// </summary>
        private void QueryNumaNodes(NetworkAssessment.SqlServer s)
        {
            // Get Numa Node information  (Query 20) (Node State)
            List<NetworkAssessment.NumaNode> nodes = new List<NetworkAssessment.NumaNode>();
            // The node used by the dedicated admin connection is filtered out by its state 'ONLINE
            // DAC', so only scheduler nodes for normal work are listed.
            foreach (IDataRecord row in Data.DbUtil.GetRows( @"SELECT node_id, node_state_desc, memory_node_id, online_scheduler_count,
       active_worker_count, avg_load_balance
FROM sys.dm_os_nodes WITH (NOLOCK)
WHERE node_state_desc <> N'ONLINE DAC' OPTION (RECOMPILE);"))
            {
                NetworkAssessment.NumaNode n = new NetworkAssessment.NumaNode();
                n.Id  = Convert.ToInt32(row[0]);
                n.NodeState  = Convert.ToString(row[1]);
                n.MemoryNodeId  = Convert.ToInt32(row[2]);
                n.OnlineScheduleCount  = Convert.ToInt32(row[3]);
                n.ActiveWorkerCount  = Convert.ToInt32(row[4]);
                // avg_load_balance is stored as an integer through Convert.ToInt32.
                n.AverageLoadBalance  = Convert.ToInt32(row[5]);
                nodes.Add(n);
            }

            s.NumaNodes = nodes;
        }

        /// <summary>
        /// Adds a Cpu to the host computer and sets RAM and the service start time from
        /// sys.dm_os_sys_info. It relies on HostComputer being set, which CollectData does before
        /// calling it.
        /// </summary>
        private void QueryHardwareProperties(NetworkAssessment.SqlServer s)
        {
            // The physical count is integer division in T-SQL: 16 logical CPUs with a hyperthread
            // ratio of 8 give 2. Memory is divided by 1048576 to get whole megabytes.
            foreach (IDataRecord row in Data.DbUtil.GetRows( @"SELECT cpu_count AS [Logical CPU Count], hyperthread_ratio AS [Hyperthread Ratio],
cpu_count/hyperthread_ratio AS [Physical CPU Count], 
physical_memory_in_bytes/1048576 AS [Physical Memory (MB)], sqlserver_start_time, affinity_type_desc
FROM sys.dm_os_sys_info WITH (NOLOCK) OPTION (RECOMPILE);"))
            {
                NetworkAssessment.Cpu cpu = new NetworkAssessment.Cpu();
                cpu.HyperthreadRatio = Convert.ToInt32(row[1]);
                // Cores holds the computed physical CPU count as text, not a per-CPU core count.
                cpu.Cores = Convert.ToString(row[2]) ?? "";
                // One Cpu object is added per returned row. QueryProcessor later names every Cpu
                // in this list, so it has to run after this method.
                s.HostComputer.Cpus.Add(cpu);
                s.HostComputer.Ram = Convert.ToString(row[3]);
                s.StartTime  = DateTime.Parse(row[4] + "");
            }
        }

        /// <summary>
        /// Reads the processor name of CPU 0 from the registry and writes it to every Cpu already
        /// on the host. If no Cpu objects exist yet, nothing is stored.
        /// </summary>
        private void QueryProcessor(NetworkAssessment.SqlServer s)
        {
            foreach (IDataRecord row in Data.DbUtil.GetRows( @"EXEC xp_instance_regread 'HKEY_LOCAL_MACHINE', 'HARDWARE\DESCRIPTION\System\CentralProcessor\0','ProcessorNameString'"))
            {

                // xp_instance_regread, like xp_regread, puts the data in the second column.
                string processorName = Convert.ToString(row[1]);

                // SQL Server reports the same processor name for all cpus (cores).
                foreach (NetworkAssessment.Cpu cpu in s.HostComputer.Cpus)
                {
                    cpu.Name = processorName;
                }
            }
        }

        /// <summary>
        /// Appends one ConfigurationValue per server option, in name order, to the instance
        /// configuration list. Running it twice would add duplicates.
        /// </summary>
        private void QueryInstanceConfigurationSettings(NetworkAssessment.SqlServer s)
        {
            foreach (IDataRecord row in Data.DbUtil.GetRows(
@"SELECT name, value, value_in_use, [description]
FROM sys.configurations WITH (NOLOCK) ORDER BY name OPTION (RECOMPILE)"))
            {
                NetworkAssessment.ConfigurationValue c = new NetworkAssessment.ConfigurationValue();
                c.Name  = Convert.ToString(row[0]);
                // value and value_in_use are sql_variant columns, and both are converted to int
                // here.
                c.Value  = Convert.ToInt32(row[1]);
                c.ValueInUse  = Convert.ToInt32(row[2]);
                c.Description  = Convert.ToString(row[3]);
                s.InstanceConfigurationValues.Add(c);
            }

        }

        /// <summary>
        /// Creates the database list: each row finds or creates its database by name and appends a
        /// new DatabaseFile carrying id, names, type, state and size.
        /// </summary>
        private void QueryDatabaseFiles(NetworkAssessment.SqlServer s)
        {
            //Database Files
            foreach (IDataRecord row in Data.DbUtil.GetRows( @"SELECT DB_NAME([database_id])AS [Database Name], [file_id], name, physical_name, type_desc, state_desc, CONVERT( bigint, size/128.0) AS [Total Size in MB]
FROM sys.master_files WITH (NOLOCK) WHERE [database_id] > 4 AND [database_id] <> 32767 OR [database_id] = 2 ORDER BY DB_NAME([database_id]) OPTION (RECOMPILE)"))
            {
                string dbName = Convert.ToString(row[0]);
                // Databases are matched by name, so a name already in the list is reused rather
                // than added twice.
                NetworkAssessment.Database d = s.GetDatabaseByName(dbName);
                if (d == null)
                {
                    d = new NetworkAssessment.Database();
                    d.Name = dbName;
                    s.Databases.Add(d);
                }

                NetworkAssessment.DatabaseFile f = new NetworkAssessment.DatabaseFile();
                f.Id = Convert.ToInt32(row[1]);
                f.Name = Convert.ToString(row[2]);
                f.PhysicalName = Convert.ToString(row[3]);
                f.Type = Convert.ToString(row[4]);
                f.State = Convert.ToString(row[5]);
                f.TotalSizeMb = Convert.ToInt32(row[6]);
                // Files are always appended without checking for an existing id, so this method
                // expects to run once, before the queries that match files.
                d.Files.Add(f);
            }

        }

        /// <summary>
        /// Adds volume mount point, total bytes, free bytes and free percentage to database files,
        /// matching each row first by database name and then by file id.
        /// </summary>
        private void QueryVolumes(NetworkAssessment.SqlServer s)
        {
            // This query has no database_id filter, so databases that QueryDatabaseFiles skipped
            // can be added here as new entries. The free percentage is rounded to three decimals
            // before being scaled: 25 GB free of 100 GB gives 0.250 × 100 = 25.000.
            foreach (IDataRecord row in Data.DbUtil.GetRows( @"SELECT DB_NAME(f.database_id) AS [DatabaseName], f.file_id, vs.volume_mount_point, vs.total_bytes, vs.available_bytes, CAST(CAST(vs.available_bytes AS FLOAT)/ CAST(vs.total_bytes AS FLOAT) AS DECIMAL(18,3)) * 100 AS [Space Free %]
FROM sys.master_files AS f WITH (NOLOCK) 
CROSS APPLY sys.dm_os_volume_stats(f.database_id, f.file_id) AS vs ORDER BY f.database_id OPTION (RECOMPILE)"))
            {
                // Find the database, and within that database, find the file
                string dbName = Convert.ToString(row[0]);
                NetworkAssessment.Database d = s.GetDatabaseByName(dbName);
                if (d == null)
                {
                    d = new NetworkAssessment.Database();
                    d.Name = dbName;
                    s.Databases.Add(d);
                }

                // When no file has this id, a new file is added that holds only the volume fields,
                // with no id or name set.
                NetworkAssessment.DatabaseFile f = d.GetDatabaseFileById(Convert.ToInt32(row[1]));
                if (f == null)
                {
                    f = new NetworkAssessment.DatabaseFile();
                    d.Files.Add(f);
                }

                f.VolumeMountPoint = Convert.ToString(row[2]);
                f.VolumeTotalBytes = Convert.ToInt64(row[3]);
                f.VolumeAvailableBytes = Convert.ToInt64(row[4]);
                f.VolumeSpaceFreePct  = Convert.ToDecimal(row[5]);
            }
        }

        /// <summary>
        /// Copies recovery model, log size and usage, compatibility level and database options onto
        /// each database, creating any database that is not listed yet. Unlike the other Query
        /// methods it takes the parent so it can report errors for each row itself.
        /// </summary>
        private void QueryDatabaseProperties(NetworkAssessment.SqlServer s, SqlServerCollector parent)
        {
            // Database Properties
            foreach (IDataRecord row in Data.DbUtil.GetRows(
@"SELECT db.database_id,db.[name] AS [Database Name], db.recovery_model_desc AS [Recovery Model], 
db.log_reuse_wait_desc AS [Log Reuse Wait Description], 
ls.cntr_value AS [Log Size (KB)], lu.cntr_value AS [Log Used (KB)],
CAST(CAST(lu.cntr_value AS FLOAT) / CAST(ls.cntr_value AS FLOAT)AS DECIMAL(18,2)) * 100 AS [Log Used %], 
db.[compatibility_level] AS [DB Compatibility Level], db.page_verify_option_desc AS [Page Verify Option], 
db.is_auto_create_stats_on, db.is_auto_update_stats_on,db.is_auto_update_stats_async_on, db.is_parameterization_forced, 
db.snapshot_isolation_state_desc, db.is_read_committed_snapshot_on,db.is_auto_close_on, db.is_auto_shrink_on, 
db.is_cdc_enabled
FROM sys.databases AS db WITH (NOLOCK) 
INNER JOIN sys.dm_os_performance_counters AS lu WITH (NOLOCK)
ON db.name = lu.instance_name 
INNER JOIN sys.dm_os_performance_counters AS ls WITH (NOLOCK)
ON db.name = ls.instance_name
WHERE lu.counter_name LIKE N'Log File(s) Used Size (KB)%' 
AND ls.counter_name LIKE N'Log File(s) Size (KB)%'
AND ls.cntr_value > 0 OPTION (RECOMPILE);"))
            {
                // The try wraps only the mapping of one row, so a bad row is reported and the loop
                // goes on with the next. Errors raised while running or reading the query itself
                // are outside this block.
                try
                {
                    int id = Convert.ToInt32(row[0]);
                    // GetString requires the column to be a string, unlike the Convert calls used
                    // elsewhere.
                    string dbName = row.GetString(1);
                    NetworkAssessment.Database d = s.GetDatabaseByName(dbName);
                    if (d == null)
                    {
                        d = new NetworkAssessment.Database();
                        d.Name = dbName;
                        s.Databases.Add(d);
                    }

                    // The id is set here even when the database was created by an earlier query
                    // that only knew its name.
                    d.Id = id;
                    d.RecoveryModel = Convert.ToString(row[2]);
                    d.LogReuseWaitDescription = Convert.ToString(row[3]);
                    d.LogSizeKb = Convert.ToInt64(row[4]);
                    d.LogUsedKb = Convert.ToInt64(row[5]);
                    d.LogUsedPct = Convert.ToDecimal(row[6]);
                    d.CompatibilityLevel = Convert.ToInt32(row[7]);
                    d.PageVerifyOption = Convert.ToString(row[8]);
                    d.IsAutoCreateStatsOn = Convert.ToBoolean(row[9]);
                    d.IsAutoUpdateStatsOn = Convert.ToBoolean(row[10]);
                    d.IsAutoUpdateStatsAsyncOn = Convert.ToBoolean(row[11]);
                    d.IsParameterizationForced = Convert.ToBoolean(row[12]);
                    d.SnapshotIsolationStateDesc = Convert.ToString(row[13]);
                    d.IsReadCommittedSnapshotOn = Convert.ToBoolean(row[14]);
                    d.IsAutoCloseOn = Convert.ToBoolean(row[15]);
                    d.IsAutoShrinkOn = Convert.ToBoolean(row[16]);
                    d.IsCdcEnabled = Convert.ToBoolean(row[17]);
                }
                catch (Exception ex)
                {
                    // The exception is handed to the parent collector instead of being rethrown.
                    parent.AddError(ex);
                }
            }
        }

        /// <summary>
        /// Appends the missing-index suggestions recorded by the server to the given database,
        /// highest index advantage first. The leading "use" statement runs the batch in that
        /// database, so sys.partitions and OBJECT_NAME resolve there.
        /// </summary>
        private void QueryMissingIndexes(NetworkAssessment.Database d)
        {
            // Missing Indexes current database by Index Advantage 
            foreach (IDataRecord row in Data.DbUtil.GetRows(@"use " + QuoteName(d.Name) +
@"; SELECT DISTINCT CONVERT(decimal(18,2), user_seeks * avg_total_user_cost * (avg_user_impact * 0.01)) AS [index_advantage], 
migs.last_user_seek, mid.[statement] AS [Database.Schema.Table],mid.equality_columns, mid.inequality_columns, mid.included_columns,
migs.unique_compiles, migs.user_seeks, migs.avg_total_user_cost, migs.avg_user_impact,
OBJECT_NAME(mid.object_id) AS [Table Name], p.rows AS [Table Rows]
FROM sys.dm_db_missing_index_group_stats AS migs WITH (NOLOCK) 
INNER JOIN sys.dm_db_missing_index_groups AS mig WITH (NOLOCK)
ON migs.group_handle = mig.index_group_handle 
INNER JOIN sys.dm_db_missing_index_details AS mid WITH (NOLOCK) 
ON mig.index_handle = mid.index_handle
INNER JOIN sys.partitions AS p WITH (NOLOCK)
ON p.object_id = mid.object_id
ORDER BY index_advantage DESC OPTION (RECOMPILE);"))
            {
                NetworkAssessment.MissingIndex index = new NetworkAssessment.MissingIndex();
                index.IndexAdvantage = Convert.ToDecimal(row[0]);
                // last_user_seek is parsed from its string form, so a NULL here would throw.
                index.LastUserSeek = DateTime.Parse( row[1] + "");
                index.DatabaseSchemaTable  = Convert.ToString(row[2]);
                index.EqualityColumns = Convert.ToString(row[3]);
                index.InequalityColumns = Convert.ToString(row[4]);
                index.IncludedColumns = Convert.ToString(row[5]);
                index.UniqueCompiles = Convert.ToInt32(row[6]);
                index.UserSeeks = Convert.ToInt32(row[7]);
                index.AverageTotalUserCost = Convert.ToDecimal(row[8]);
                index.AverageUserImpact = Convert.ToDecimal(row[9]);
                index.TableName = Convert.ToString(row[10]);
                index.TableRows = Convert.ToInt32(row[11]);
                d.MissingIndexes.Add(index);
            }
        }

        /// <summary>
        /// Adds per-file I/O stall totals and averages to database files, matching files by
        /// physical path and creating databases and files that are not found.
        /// </summary>
        private void QueryIoStalls(NetworkAssessment.SqlServer s)
        {
            // Each average divides by one plus the operation count, so files with no reads or
            // writes do not divide by zero: 900 ms of stall over 99 reads gives 900 / 100 = 9.0.
            // Every database is included, including system databases that QueryDatabaseFiles left
            // out.
            foreach (IDataRecord row in Data.DbUtil.GetRows( @"SELECT DB_NAME(fs.database_id) AS [Database Name], mf.physical_name, io_stall_read_ms, num_of_reads,
CAST(io_stall_read_ms/(1.0 + num_of_reads) AS NUMERIC(10,1)) AS [avg_read_stall_ms],io_stall_write_ms,
num_of_writes,CAST(io_stall_write_ms/(1.0+num_of_writes) AS NUMERIC(10,1)) AS [avg_write_stall_ms],
io_stall_read_ms + io_stall_write_ms AS [io_stalls], num_of_reads + num_of_writes AS [total_io],
CAST((io_stall_read_ms + io_stall_write_ms)/(1.0 + num_of_reads + num_of_writes) AS NUMERIC(10,1)) AS [avg_io_stall_ms]
FROM sys.dm_io_virtual_file_stats(null,null) AS fs
INNER JOIN sys.master_files AS mf WITH (NOLOCK)
ON fs.database_id = mf.database_id
AND fs.[file_id] = mf.[file_id]
ORDER BY avg_io_stall_ms DESC OPTION (RECOMPILE);"))
            {
                string dbName = Convert.ToString(row[0]);
                NetworkAssessment.Database d = s.GetDatabaseByName(dbName);
                if (d == null)
                {
                    d = new NetworkAssessment.Database();
                    d.Name = dbName;
                    s.Databases.Add(d);
                }

                // This method matches files by physical path, while QueryVolumes matches by file
                // id. A file created here holds the path and stall figures, but no id.
                NetworkAssessment.DatabaseFile f = d.GetDatabaseFileByPhysicalName(Convert.ToString(row[1]));
                if (f == null)
                {
                    f = new NetworkAssessment.DatabaseFile();
                    d.Files.Add(f);
                }

                // The path is written even for files that were matched, so new entries carry it
                // too.
                f.PhysicalName = Convert.ToString(row[1]);
                f.IoStallReadMs = Convert.ToInt32(row[2]);
                f.NumReads = Convert.ToInt32(row[3]);
                f.AvgReadStallMs = Convert.ToDecimal(row[4]);
                f.IoStallWriteMs =  Convert.ToInt32(row[5]);
                f.NumWrites = Convert.ToInt32(row[6]);
                f.AvgWriteStallMs = Convert.ToDecimal(row[7]);
                f.IoStallMs = Convert.ToInt32(row[8]);
                f.TotalIo = Convert.ToInt32(row[9]);
                f.AvgIoStallMs = Convert.ToDecimal(row[10]);
            }
        }

        /// <summary>
        /// Sets each database's share of cumulative CPU time for the plans in the plan cache,
        /// finding or creating the database by name.
        /// </summary>
        private void QueryDatabaseCpu(NetworkAssessment.SqlServer s)
        {
            // Get CPU Utilization by database (Query 37) (CPU Usage by Database)
            foreach (IDataRecord row in Data.DbUtil.GetRows( @"WITH DB_CPU_Stats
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
WHERE DatabaseID > 4 AND DatabaseID <> 32767
ORDER BY row_num OPTION (RECOMPILE);"))
            {
                // Column 0 is the rank, which is not stored. The database name is at index 1.
                string dbName = Convert.ToString(row[1]);
                NetworkAssessment.Database d = s.GetDatabaseByName(dbName);
                if (d == null)
                {
                    d = new NetworkAssessment.Database();
                    d.Name = dbName;
                    s.Databases.Add(d);
                }

                d.CpuTimeMs = Convert.ToInt64(row[2]);
                d.CpuPercent = Convert.ToDecimal(row[3]);
            }
        }

        /// <summary>
        /// Sets each database's total I/O in MB and its share of all I/O, creating databases that
        /// are not yet in the list.
        /// </summary>
        private void QueryDatabaseIo(NetworkAssessment.SqlServer s)
        {
            // Get I/O utilization by database (Query 38) (IO Usage By Database)
            foreach (IDataRecord row in Data.DbUtil.GetRows( @"WITH Aggregate_IO_Statistics
AS
(SELECT DB_NAME(database_id) AS [Database Name], 
CAST(SUM(num_of_bytes_read + num_of_bytes_written)/1048576 AS DECIMAL(12, 2)) AS io_in_mb
FROM sys.dm_io_virtual_file_stats(NULL, NULL) AS [DM_IO_STATS]
GROUP BY database_id)
SELECT ROW_NUMBER() OVER(ORDER BY io_in_mb DESC) AS [I/O Rank],
       [Database Name], io_in_mb AS [Total I/O (MB)],
       CAST(io_in_mb/ SUM(io_in_mb) OVER() * 100.0 AS DECIMAL(5,2)) AS [I/O Percent]
FROM Aggregate_IO_Statistics
ORDER BY [I/O Rank] OPTION (RECOMPILE);"))
            {
                string dbName = Convert.ToString(row[1]);
                NetworkAssessment.Database d = s.GetDatabaseByName(dbName);
                if (d == null)
                {
                    d = new NetworkAssessment.Database();
                    d.Name = dbName;
                    s.Databases.Add(d);
                }

                d.TotalIoMb  = Convert.ToDecimal(row[2]);
                d.IoPct = Convert.ToDecimal(row[3]);
            }
        }

        /// <summary>
        /// Appends the wait types that make up the top 99% of wait time since the last restart or
        /// statistics clear, leaving out the benign waits listed in the query.
        /// </summary>
        private void QueryWaits(NetworkAssessment.SqlServer s)
        {
            // Isolate top waits for server instance since last restart or wait statistics clear (Query 40) (Top Waits)
            foreach (IDataRecord row in Data.DbUtil.GetRows(
@"WITH Waits
AS
(SELECT wait_type, wait_time_ms / 1000. AS wait_time_s,100. * wait_time_ms / SUM(wait_time_ms) OVER() AS pct,ROW_NUMBER() OVER(ORDER BY wait_time_ms DESC) AS rn
FROM sys.dm_os_wait_stats WITH (NOLOCK)
WHERE wait_type NOT IN (N'CLR_SEMAPHORE',N'LAZYWRITER_SLEEP',N'RESOURCE_QUEUE',N'SLEEP_TASK',
N'SLEEP_SYSTEMTASK',N'SQLTRACE_BUFFER_FLUSH',N'WAITFOR', N'LOGMGR_QUEUE',N'CHECKPOINT_QUEUE', 
N'REQUEST_FOR_DEADLOCK_SEARCH',N'XE_TIMER_EVENT',N'BROKER_TO_FLUSH',N'BROKER_TASK_STOP',N'CLR_MANUAL_EVENT',
 N'CLR_AUTO_EVENT',N'DISPATCHER_QUEUE_SEMAPHORE', N'FT_IFTS_SCHEDULER_IDLE_WAIT', 
 N'XE_DISPATCHER_WAIT', N'XE_DISPATCHER_JOIN', N'SQLTRACE_INCREMENTAL_FLUSH_SLEEP', 
 N'ONDEMAND_TASK_QUEUE', N'BROKER_EVENTHANDLER', N'SLEEP_BPOOL_FLUSH'))
SELECT W1.wait_type, CAST(W1.wait_time_s AS DECIMAL(12, 2)) AS wait_time_s, CAST(W1.pct AS DECIMAL(12, 2)) AS pct,CAST(SUM(W2.pct) AS DECIMAL(12, 2)) AS running_pct
FROM Waits AS W1
INNER JOIN Waits AS W2
ON W2.rn <= W1.rn
GROUP BY W1.rn, W1.wait_type, W1.wait_time_s, W1.pct
HAVING SUM(W2.pct) - W1.pct < 99 OPTION (RECOMPILE);"))
            {
                NetworkAssessment.Wait wt = new NetworkAssessment.Wait();
                wt.Type = Convert.ToString(row[0]);
                // Only type, seconds and percentage are stored. The running percentage in column 3
                // is not read.
                wt.TimeSeconds = Convert.ToDecimal(row[1]) ;
                wt.Percentage = Convert.ToDecimal(row[2]);
                s.Waits.Add(wt);
            }
        }
        /// <summary>
        /// Stores the signal (CPU) share and the resource share of all wait time. The two values
        /// add up to 100.
        /// </summary>
        private void QuerySignalWaits(NetworkAssessment.SqlServer s)
        {
            // Calculate signal (CPU) waits  (Query 41) (Signal Waits for Instance)
            foreach (IDataRecord row in Data.DbUtil.GetRows( @"SELECT CAST(100.0 * SUM(signal_wait_time_ms) / SUM (wait_time_ms) AS NUMERIC(20,2)) 
AS [%signal (cpu) waits],
CAST(100.0 * SUM(wait_time_ms - signal_wait_time_ms) 
/ SUM (wait_time_ms) AS NUMERIC(20,2)) AS [%resource waits]
FROM sys.dm_os_wait_stats WITH (NOLOCK) OPTION (RECOMPILE)"))
            {
                s.SignalWaitsPct  = Convert.ToDecimal(row[0]);
                s.ResourceWaitsPct  = Convert.ToDecimal(row[1]);
            }
        }

        /// <summary>
        /// Appends one entry per login with its number of currently open sessions whose id is above
        /// 50. Despite the name, these are current session counts, not counts of past logon events.
        /// </summary>
        private void QueryLogons(NetworkAssessment.SqlServer s)
        {
            // Get logon events since the last service restart  (Logon Events)
            foreach (IDataRecord row in Data.DbUtil.GetRows( @"SELECT login_name, COUNT(session_id) AS [session_count]
FROM sys.dm_exec_sessions WITH (NOLOCK)
WHERE session_id > 50
	GROUP BY login_name
ORDER BY COUNT(session_id) DESC OPTION (RECOMPILE);"))
            {
                NetworkAssessment.LogonEvent l = new NetworkAssessment.LogonEvent();
                l.AccountName = Convert.ToString(row[0]);
                l.Count = Convert.ToInt32(row[1]);
                s.Logons.Add(l);
            }
        }

        /// <summary>
        /// Stores scheduler task averages taken over the visible schedulers only (id below 255).
        /// </summary>
        private void QueryTaskCounts(NetworkAssessment.SqlServer s)
        {
            // Get average task counts (run continuously to look for high average runnable task counts (Query 42) (AVG Task Counts)
            foreach (IDataRecord row in Data.DbUtil.GetRows( @"SELECT AVG(current_tasks_count) AS [Avg Task Count], 
	AVG(runnable_tasks_count) AS [Avg Runnable Task Count],AVG(pending_disk_io_count) AS [AvgPendingDiskIOCount]
FROM sys.dm_os_schedulers WITH (NOLOCK)
WHERE scheduler_id < 255 OPTION (RECOMPILE);"))
            {
                s.TaskAvgCount = Convert.ToInt32(row[0]);
                s.TaskAvgRunnableTaskCount = Convert.ToInt32(row[1]);
                s.TaskAvgRunnableTaskCount = Convert.ToInt32(row[2]);
            }
        }

        /// <summary>
        /// Appends up to 256 recent samples of the SQL Server process CPU percentage, newest first,
        /// each with its wall-clock time.
        /// </summary>
        private void QueryCpuUtilizations(NetworkAssessment.SqlServer s)
        {
            foreach (IDataRecord row in Data.DbUtil.GetRows(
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
ORDER BY record_id DESC OPTION (RECOMPILE)"))
            {
                NetworkAssessment.Utilization u = new NetworkAssessment.Utilization();
                // Only the SQL Server process percentage and the event time are kept. The idle and
                // other-process columns are not stored.
                u.UtilizationPct = Convert.ToInt32(row[0]);
                u.EventTime = DateTime.Parse(row[3] + "");
                s.CpuUtilizationHistory.Add(u);
            }
        }

        /// <summary>
        /// Copies available RAM, page file, system cache and memory state into the host computer,
        /// converting KB to MB by integer division by 1024. Total physical memory in column 0 is
        /// not read; host RAM comes from QueryHardwareProperties.
        /// </summary>
        private void QuerySystemMemory(NetworkAssessment.SqlServer s)
        {
            foreach (IDataRecord row in Data.DbUtil.GetRows( @"SELECT total_physical_memory_kb/1024 AS [Physical Memory (MB)],
       available_physical_memory_kb/1024 AS [Available Memory (MB)], 
       total_page_file_kb/1024 AS [Total Page File (MB)],
	   available_page_file_kb/1024 AS [Available Page File (MB)],
	   system_cache_kb/1024 AS [System Cache (MB)],
       system_memory_state_desc AS [System Memory State]
FROM sys.dm_os_sys_memory WITH (NOLOCK) OPTION (RECOMPILE)"))
            {
                s.HostComputer.RamAvailableMb = Convert.ToInt32(row[1]);
                s.HostComputer.PageFileMb = Convert.ToInt32(row[2]);
                s.HostComputer.PageFileAvailableMb = Convert.ToInt32(row[3]);
                s.HostComputer.SystemCacheMb = Convert.ToInt32(row[4]);
                s.HostComputer.SystemMemoryState = Convert.ToString(row[5]);
            }
        }

        /// <summary>
        /// Copies the memory counters of the SQL Server process into the server model. The query
        /// returns a single row.
        /// </summary>
        private void QueryProcessMemory(NetworkAssessment.SqlServer s)
        {
            foreach (IDataRecord row in Data.DbUtil.GetRows(
@"SELECT physical_memory_in_use_kb/1024 AS [SQL Server Memory Usage (MB)],
      large_page_allocations_kb, locked_page_allocations_kb, page_fault_count, 
	   memory_utilization_percentage, available_commit_limit_kb, 
	   process_physical_memory_low, process_virtual_memory_low
FROM sys.dm_os_process_memory WITH (NOLOCK) OPTION (RECOMPILE)"))
            {
                // physical_memory_in_use_kb is divided by 1024 in the query, so this value is
                // already in MB.
                s.MemoryUsageMb = Convert.ToInt32(row[0]);
                s.LargePageAllocationsKb = Convert.ToInt32(row[1]);
                s.LockedPageAllocationsKb = Convert.ToInt32(row[2]);
                s.PageFaultCount = Convert.ToInt32(row[3]);
                s.MemoryUtilizationPercentage = Convert.ToInt32(row[4]);
                s.AvailableCommitLimitKb = Convert.ToInt32(row[5]);
                // The two low-memory flags are bit columns that Convert.ToBoolean maps to true or
                // false.
                s.ProcessPhysicalMemoryLow = Convert.ToBoolean(row[6]);
                s.ProcessVirtualMemoryLow = Convert.ToBoolean(row[7]);
            }
        }

        /// <summary>
        /// Appends the 50 largest ad hoc or prepared compiled plans that were used only once,
        /// largest first, with their SQL text and plan type.
        /// </summary>
        private void QueryLargeQueries(NetworkAssessment.SqlServer s)
        {
            foreach (IDataRecord row in Data.DbUtil.GetRows(
@"SELECT TOP(50) [text] AS [QueryText], cp.objtype, cp.size_in_bytes
FROM sys.dm_exec_cached_plans AS cp WITH (NOLOCK) 
CROSS APPLY sys.dm_exec_sql_text(plan_handle) 
WHERE cp.cacheobjtype = N'Compiled Plan' 
AND cp.objtype IN (N'Adhoc', N'Prepared') 
AND cp.usecounts = 1
ORDER BY cp.size_in_bytes DESC OPTION (RECOMPILE);"))
            {
                NetworkAssessment.Query q = new NetworkAssessment.Query();
                q.Text = Convert.ToString(row[0]);
                q.Type  = Convert.ToString(row[1]);
                q.SizeBytes = Convert.ToInt32(row[2]);
                s.LargeQueries.Add(q);
            }
        }

        /// <summary>
        /// Appends every user table of the given database, in name order, with its creation date
        /// and replication, change-tracking and lock settings.
        /// </summary>
        private void QueryDatabaseTables(NetworkAssessment.Database d)
        {
            // The "use" prefix makes sys.tables resolve in this database rather than in the one
            // the connection opened.
            foreach (IDataRecord row in Data.DbUtil.GetRows(@"use " + QuoteName(d.Name) +
@"; SELECT [name], create_date, lock_on_bulk_load, is_replicated, has_replication_filter,
       is_tracked_by_cdc, lock_escalation_desc
FROM sys.tables WITH (NOLOCK) ORDER BY [name] OPTION (RECOMPILE);"))
            {
                NetworkAssessment.DatabaseTable t = new NetworkAssessment.DatabaseTable();
                t.Name = Convert.ToString(row[0]);
                t.CreationDate = DateTime.Parse(row[1] + "");
                t.LockOnBulkLoad = Convert.ToBoolean(row[2]);
                t.IsReplicated = Convert.ToBoolean(row[3]);
                t.HasReplicationFilter = Convert.ToBoolean(row[4]);
                t.IsTrackedByCdc = Convert.ToBoolean(row[5]);
                t.LockEscalation = Convert.ToString(row[6]);
                d.Tables.Add(t);
            }
        }

        /// <summary>
        /// Appends one entry per index on user tables (type 'U'), holding the date its statistics
        /// were last updated and its row count, oldest first.
        /// </summary>
        private void QueryDatabaseStatistics(NetworkAssessment.Database d)
        {
            // Get Statistics update history for all tables in the current database (Query 55) (Statistics Update History)
            foreach (IDataRecord row in Data.DbUtil.GetRows(@"use " + QuoteName(d.Name) +
@"; SELECT o.name, i.name AS [Index Name],
       STATS_DATE(i.[object_id], i.index_id) AS [Statistics Date], 
      s.auto_created, s.no_recompute, s.user_created, st.row_count
FROM sys.objects AS o WITH (NOLOCK)
INNER JOIN sys.indexes AS i WITH (NOLOCK)
ON o.[object_id] = i.[object_id]
INNER JOIN sys.stats AS s WITH (NOLOCK)
ON i.[object_id] = s.[object_id]
AND i.index_id = s.stats_id
INNER JOIN sys.dm_db_partition_stats AS st WITH (NOLOCK)
ON o.[object_id] = st.[object_id]
AND i.[index_id] = st.[index_id]
WHERE o.[type] = 'U'
ORDER BY STATS_DATE(i.[object_id], i.index_id) ASC OPTION (RECOMPILE)"))
            {
                NetworkAssessment.DatabaseStatistic s = new NetworkAssessment.DatabaseStatistic();
                s.Name = Convert.ToString(row[0]);
                s.IndexName = Convert.ToString(row[1]);
                // STATS_DATE is NULL for statistics that were never updated, and those entries get
                // DateTime.MinValue.
                s.StatisticDate  = row.IsDBNull(2) ? DateTime.MinValue : DateTime.Parse(row[2] + "");
                s.AutoCreated = Convert.ToBoolean(row[3]);
                s.NoRecompute = Convert.ToBoolean(row[4]);
                s.UserCreated = Convert.ToBoolean(row[5]);
                s.RowCount = Convert.ToInt32(row[6]);
                d.Statistics.Add(s);
            }
        }

        /// <summary>
        /// Appends fragmentation figures for indexes of more than 1500 pages in the given database,
        /// read in LIMITED mode and ordered from most fragmented down. QueryDatabaseIndexUsage
        /// later adds read and write counts to these same objects.
        /// </summary>
        private void QueryDatabaseIndexFragmentation(NetworkAssessment.Database d)
        {
            // Get Fragmentation information for the database (Query 56) (Fragmentation)
            foreach (IDataRecord row in Data.DbUtil.GetRows(@"use " + QuoteName(d.Name) +
@"; SELECT DB_NAME(database_id) AS [Database Name], 
OBJECT_NAME(ps.OBJECT_ID) AS [Object Name], i.name AS [Index Name], ps.index_id, index_type_desc,
avg_fragmentation_in_percent, fragment_count, page_count
FROM sys.dm_db_index_physical_stats(DB_ID(),NULL, NULL, NULL ,N'LIMITED') AS ps
INNER JOIN sys.indexes AS i WITH (NOLOCK)
ON ps.[object_id] = i.[object_id] 
AND ps.index_id = i.index_id
WHERE database_id = DB_ID()
AND page_count > 1500
ORDER BY avg_fragmentation_in_percent DESC OPTION (RECOMPILE)"))
            {
                // Each row is added as a new index with no duplicate check, so this method must
                // run before QueryDatabaseIndexUsage, which matches against the indexes created
                // here.
                NetworkAssessment.DatabaseIndex i = new NetworkAssessment.DatabaseIndex();
                i.DatabaseName = Convert.ToString(row[0]);
                i.TableName = Convert.ToString(row[1]);
                i.IndexName = Convert.ToString(row[2]);
                i.Id = Convert.ToInt32(row[3]);
                i.IndexType = Convert.ToString(row[4]);
                i.AverageFragmentationPct = Convert.ToDecimal(row[5]);
                i.FragmentCount = Convert.ToInt32(row[6]);
                i.PageCount = Convert.ToInt32(row[7]);
                d.Indexes.Add(i);
            }
        }

        /// <summary>
        /// Adds read and write counts and fill factor to the database's indexes, matching on table
        /// name and index id. Indexes not found, such as those at 1500 pages or fewer that the
        /// fragmentation query skipped, are added as new entries.
        /// </summary>
        private void QueryDatabaseIndexUsage(NetworkAssessment.Database d)
        {
            // Get Index Usage Information for the database (Query 58) (Index Usage)
            foreach (IDataRecord row in Data.DbUtil.GetRows(@"use " + QuoteName(d.Name) + 
@"; SELECT OBJECT_NAME(s.[object_id]) AS [ObjectName], i.name AS [IndexName], i.index_id,
	   user_seeks + user_scans + user_lookups AS [Reads], s.user_updates AS [Writes], 
	   i.type_desc AS [IndexType], i.fill_factor AS [FillFactor]
FROM sys.dm_db_index_usage_stats AS s WITH (NOLOCK)
INNER JOIN sys.indexes AS i WITH (NOLOCK)
ON s.[object_id] = i.[object_id]
WHERE OBJECTPROPERTY(s.[object_id],'IsUserTable') = 1
AND i.index_id = s.index_id
AND s.database_id = DB_ID()
ORDER BY user_seeks + user_scans + user_lookups DESC OPTION (RECOMPILE)"))
            {
                string tableName = Convert.ToString(row[0]);
                string indexName = Convert.ToString(row[1]);
                int id = Convert.ToInt32(row[2]);

                // The match uses table name and id, not index name.
                NetworkAssessment.DatabaseIndex i = d.GetDatabaseIndexByTableAndId(tableName, id);
                if (i == null)
                {
                    i = new NetworkAssessment.DatabaseIndex();
                    i.TableName = tableName;
                    i.Id = id;
                    i.IndexName = indexName;
                    d.Indexes.Add(i);
                }

                i.Reads = Convert.ToInt32(row[3]);
                i.Writes = Convert.ToInt32(row[4]);
                // The fill factor is read from index 6. Index type in column 5 is not stored.
                i.FillFactor = Convert.ToInt32(row[6]);
            }
        }

        /// <summary>
        /// Appends up to 30 of this database's most recent full backups with positive size and
        /// duration, newest first.
        /// </summary>
        private void QueryDatabaseRecentFullBackups(NetworkAssessment.Database d)
        {
            // Look at recent Full backups for the current database (Query 61) (Recent Full Backups)
            foreach (IDataRecord row in Data.DbUtil.GetRows(@"use " + QuoteName(d.Name) +
@"; SELECT TOP (30) bs.server_name, bs.database_name AS [Database Name], 
CONVERT (BIGINT, bs.backup_size / 1048576 ) AS [Uncompressed Backup Size (MB)],
CONVERT (BIGINT, bs.compressed_backup_size / 1048576 ) AS [Compressed Backup Size (MB)],
CONVERT (NUMERIC (20,2), (CONVERT (FLOAT, bs.backup_size) 
/ CONVERT (FLOAT, bs.compressed_backup_size))) AS [Compression Ratio],
DATEDIFF (SECOND, bs.backup_start_date, bs.backup_finish_date) AS [Backup Elapsed Time (sec)],
bs.backup_finish_date AS [Backup Finish Date]
FROM msdb.dbo.backupset AS bs WITH (NOLOCK)
WHERE DATEDIFF (SECOND, bs.backup_start_date, bs.backup_finish_date) > 0 
AND bs.backup_size > 0
AND bs.type = 'D' 
AND database_name = DB_NAME(DB_ID())
ORDER BY bs.backup_finish_date DESC OPTION (RECOMPILE)"))
            {
                NetworkAssessment.DatabaseBackup b = new NetworkAssessment.DatabaseBackup();
                b.UncompressedSizeMb = Convert.ToInt32(row[2]);
                b.CompressedSizeMb = Convert.ToInt32(row[3]);
                b.CompressionRatio = Convert.ToDecimal(row[4]);
                b.ElapsedTimeSeconds = Convert.ToInt32(row[5]);
                b.FinishDate = Convert.ToDateTime(row[6]);
                d.RecentFullBackups.Add(b);
            }
        }

        /// <summary>
        /// Appends one entry per calendar month of full backups taken in the last twelve months,
        /// holding average sizes and the average compression ratio.
        /// </summary>
        private void QueryDatabaseMonthlyFullBackups(NetworkAssessment.Database d)
        {
            // Look at monthly averages of Full backups for the current database over the last year
            foreach (IDataRecord row in Data.DbUtil.GetRows(@"use " + QuoteName(d.Name) +
@"; SELECT [database_name] AS [Database], DATEPART(month,[backup_start_date]) AS [Month],
CAST(AVG([backup_size]/1024/1024) AS DECIMAL(15,2)) AS [Backup Size (MB)],
CAST(AVG([compressed_backup_size]/1024/1024) AS DECIMAL(15,2)) AS [Compressed Backup Size (MB)],
CAST(AVG([backup_size]/[compressed_backup_size]) AS DECIMAL(15,2)) AS [Compression Ratio]
FROM msdb.dbo.backupset WITH (NOLOCK)
WHERE [database_name] = DB_NAME(DB_ID()) 
AND [type] = 'D' 
AND backup_start_date >= DATEADD(MONTH, -12, GETDATE()) 
GROUP BY [database_name],DATEPART(mm,[backup_start_date])
OPTION (RECOMPILE)"))
            {
                NetworkAssessment.DatabaseBackup b = new NetworkAssessment.DatabaseBackup();
                b.Month = Convert.ToInt32(row[1]);
                b.UncompressedSizeMb = Convert.ToInt32(row[2]);
                b.CompressedSizeMb = Convert.ToInt32(row[3]);
                b.CompressionRatio = Convert.ToDecimal(row[4]);
                d.MonthlyFullBackups.Add(b);
            }
        }

        /// <summary>
        /// Entry point. It points DbUtil at the instance, runs the instance queries and then the
        /// per-database queries, reports progress to the parent, and returns the filled model.
        /// </summary>
        public NetworkAssessment.SqlServer CollectData(string connectionString, SqlServerCollector parent)
        {
            // Setup the connection string and object synchronization
            Data.DbUtil.ConnectionString = connectionString;

            // Create the object
            NetworkAssessment.SqlServer s = new NetworkAssessment.SqlServer();
            // The host computer is created up front because QueryHardwareProperties,
            // QueryProcessor and QuerySystemMemory use it without checking for null.
            s.HostComputer = new NetworkAssessment.Computer();

            // Get status going ...
            int fixedSteps = 24;
            int stepsPerDatabase = 7;
            int step = 1;
            // Until the database count is known, progress is reported against a total of 100.
            parent.UpdateStatus("Detected SQL Server 2012", step++, 100);
            parent.UpdateStatus("Beginning Collection", step++, 100);

            
            // Large queries do not depend on the database list, so they run before it is built.
            DoQuery(s, parent, QueryLargeQueries);
            // Builds the database and file list that the later file-matching and per-database
            // queries depend on.
            DoQuery(s, parent, QueryDatabaseFiles);

            parent.UpdateStatus("Querying I/O Stalls", step++, 100);
            // Must follow QueryDatabaseFiles so stall figures attach to its files. This query also
            // adds system databases and their files.
            DoQuery(s, parent, QueryIoStalls);

            // The count covers the databases known at this point. For example, 3 databases give a
            // total of 24 + 3 × 7 = 45.
            int totalDbCount = s.Databases.Count;
            int total = fixedSteps + totalDbCount * stepsPerDatabase;
            // The database count is also published on the parent's status object.
            parent.Status.DatabaseCount = totalDbCount;

            parent.UpdateStatus("Querying Install Date", step++, total);
            DoQuery(s, parent, QueryInstallDate);

            parent.UpdateStatus("Querying Server Properties", step++, total);
            DoQuery(s, parent, QueryServerProperties);

            parent.UpdateStatus("Querying Windows Properties", step++, total);
            DoQuery(s, parent, QueryWindowsProperties);

            parent.UpdateStatus("Querying Services", step++, total);
            DoQuery(s, parent, QueryServices);

            parent.UpdateStatus("Querying Numa Nodes", step++, total);
            DoQuery(s, parent, QueryNumaNodes);

            parent.UpdateStatus("Querying Hardware Properties", step++, total);
            // QueryHardwareProperties creates the Cpu objects that QueryProcessor names next, so
            // these two must stay in this order.
            DoQuery(s, parent, QueryHardwareProperties);

            parent.UpdateStatus("Querying Processor", step++, total);
            DoQuery(s, parent, QueryProcessor);

            parent.UpdateStatus("Querying Instance Configuration Settings", step++, total);
            DoQuery(s, parent, QueryInstanceConfigurationSettings);

            parent.UpdateStatus("Querying Volumes", step++, total);
            // Runs after the file queries so volume data can attach to files matched by id.
            DoQuery(s, parent, QueryVolumes);

            
            parent.UpdateStatus("Querying Database Properties", step++, total);
            // Called directly rather than through DoQuery because it needs the parent to report
            // errors for each row.
            QueryDatabaseProperties(s, parent);
            
            parent.UpdateStatus("Querying Database CPU", step++, total);
            DoQuery(s, parent, QueryDatabaseCpu);

            parent.UpdateStatus("Querying Database I/O", step++, total);
            DoQuery(s, parent, QueryDatabaseIo);

            parent.UpdateStatus("Querying Waits", step++, total);
            DoQuery(s, parent, QueryWaits);

            parent.UpdateStatus("Querying Signal Waits", step++, total);
            DoQuery(s, parent, QuerySignalWaits);

            parent.UpdateStatus("Querying Logons", step++, total);
            DoQuery(s, parent, QueryLogons);

            parent.UpdateStatus("Querying Task Counts", step++, total);
            DoQuery(s, parent, QueryTaskCounts);

            parent.UpdateStatus("Querying CPU Utilization", step++, total);
            DoQuery(s, parent, QueryCpuUtilizations);

            parent.UpdateStatus("Querying System Memory", step++, total);
            DoQuery(s, parent, QuerySystemMemory);

            parent.UpdateStatus("Querying Process Memory", step++, total);
            DoQuery(s, parent, QueryProcessMemory);

            parent.UpdateStatus("Querying Jobs", step++, total);
            DoQuery(s, parent, QueryJobs);


            // At this point we have our database list.  Iterate through each database and
            // get some database statistics.

            // Each database will get the same status message updates.
            foreach (NetworkAssessment.Database d in s.Databases)
            {
                // The per-database methods change only d's own collections, not s.Databases, so
                // the list being enumerated does not change inside this loop.
                parent.UpdateStatus("Querying [" + d.Name + "] Tables", step++, total);
                DoQuery(d, parent, QueryDatabaseTables);
                
                parent.UpdateStatus("Querying [" + d.Name + "] Statistics", step++, total);
                DoQuery(d, parent, QueryDatabaseStatistics);

                parent.UpdateStatus("Querying [" + d.Name + "] Index Fragmentation", step++, total);
                DoQuery(d, parent, QueryDatabaseIndexFragmentation);

                parent.UpdateStatus("Querying [" + d.Name + "] Index Usage", step++, total);
                // Index usage runs after fragmentation so it merges into the index objects that
                // fragmentation created.
                DoQuery(d, parent, QueryDatabaseIndexUsage);

                parent.UpdateStatus("Querying [" + d.Name + "] Recent Full Backups", step++, total);
                DoQuery(d, parent, QueryDatabaseRecentFullBackups);

                parent.UpdateStatus("Querying [" + d.Name + "] Monthly Full Backups", step++, total);
                DoQuery(d, parent, QueryDatabaseMonthlyFullBackups);

                parent.UpdateStatus("Querying [" + d.Name + "] Missing Indexes", step++, total);
                DoQuery(d, parent, QueryMissingIndexes);

                
                parent.UpdateStatus("Querying [" + d.Name + "] Stored Procedures", step++, total);
                DoQuery(d, parent, QueryStoredProcedures);
            }
            
            // Returns the populated model. Failures inside DoQuery-wrapped steps do not stop the
            // sequence here.
            return s;
        }
    }
}
