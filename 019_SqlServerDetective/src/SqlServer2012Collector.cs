/*
 * Builds an inventory and health snapshot of one SQL Server instance. It runs a fixed series of
 * T-SQL queries through DbUtil.GetRows and copies each result row into a
 * NetworkAssessment.SqlServer object graph. CollectData is the public entry point: it sets the
 * connection string, creates the root object and its host computer, then runs each private Query
 * method through DoQuery while reporting progress to the parent collector. Server-wide queries run
 * first, and the databases they discover drive a second pass of per-database queries that switch
 * context with a use prefix. Several queries find or create databases, files and indexes by key,
 * so later queries fill in entries that earlier ones created, and the call order matters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SqlServerDetective.Data;

namespace SqlServerDetective
{
    /// <summary>
    /// Collector for one server version whose queries are written against the catalog views and
    /// dynamic management views it reads. It relies on members inherited from SqlServerCollector,
    /// such as DoQuery, UpdateStatus, Status and the shared QueryJobs and QueryStoredProcedures
    /// steps.
    /// </summary>
    class SqlServer2012Collector : SqlServerCollector
    {
        /// <summary>
        /// Echoed in the first progress message of CollectData, so the caller sees which collector
        /// handled the connection.
        /// </summary>
        public override string DetectedVersion { get { return "SQL Server 2012"; } }

        /// <summary>
        /// Doubles every closing bracket so a database name can sit inside [ ] delimiters in the
        /// per-database use statements. For example, a]b becomes a]]b and is emitted as [a]]b],
        /// which the server reads back as the single name a]b. A null name stays null through the
        /// ?. operator.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return name?.Replace("]", "]]");
        }

        private void QueryInstallDate(NetworkAssessment.SqlServer s)
        {
            // Filters sys.syslogins to one fixed sid and takes that login's createdate as the
            // install date, alongside @@SERVERNAME. If the query returns no row, Server and
            // InstallDate keep whatever they held before.
            foreach (var row in DbUtil.GetRows("SELECT @@SERVERNAME AS [Server Name], createdate AS [SQL Server Install Date] FROM sys.syslogins WITH (NOLOCK) WHERE [sid] = 0x010100000000000512000000;"))
            {
                s.Server = Convert.ToString(row[0]);
                // The value is formatted to text with the current culture and parsed back with the
                // same culture, so the round trip keeps the date. A NULL would format as empty
                // text and make Parse throw, which ends this step.
                s.InstallDate = DateTime.Parse($@"{row[1]}");
            }
        }
        private void QueryServerProperties(NetworkAssessment.SqlServer s)
        {
            // Every SERVERPROPERTY call yields one row. Column 1 (ServerName) is selected but not
            // copied, so the column positions used below must be kept in step with this select
            // list.
            foreach (var row in DbUtil.GetRows("SELECT SERVERPROPERTY('MachineName') AS [MachineName], SERVERPROPERTY('ServerName') AS [ServerName],SERVERPROPERTY('InstanceName') AS [Instance], SERVERPROPERTY('IsClustered') AS [IsClustered], SERVERPROPERTY('ComputerNamePhysicalNetBIOS') AS [ComputerNamePhysicalNetBIOS], SERVERPROPERTY('Edition') AS [Edition], SERVERPROPERTY('ProductLevel') AS [ProductLevel], SERVERPROPERTY('ProductVersion') AS [ProductVersion], SERVERPROPERTY('ProcessID') AS [ProcessID],SERVERPROPERTY('Collation') AS [Collation], SERVERPROPERTY('IsFullTextInstalled') AS [IsFullTextInstalled], SERVERPROPERTY('IsIntegratedSecurityOnly') AS [IsIntegratedSecurityOnly];"))
            {
                s.MachineName = Convert.ToString(row[0]);
                s.Instance = Convert.ToString(row[2]);
                s.IsClustered = Convert.ToString(row[3]);
                s.NetBiosName = Convert.ToString(row[4]);
                s.Edition = Convert.ToString(row[5]);
                s.ProductLevel = Convert.ToString(row[6]);
                s.Version = Convert.ToString(row[7]);
                // The conversions here throw on NULL, because Convert.ToInt32 and
                // Convert.ToBoolean reject DBNull. Convert.ToString returns an empty string
                // instead.
                s.ProcessId = Convert.ToInt32(row[8]);
                s.Collation = Convert.ToString(row[9]);
                s.IsFullTextInstalled = Convert.ToBoolean(row[10]);
                s.IsIntegratedSecurityOnly = Convert.ToBoolean(row[11]);
            }
        }
        private void QueryWindowsProperties(NetworkAssessment.SqlServer s)
        {
            // Creates the host computer on demand so this step also works on a SqlServer object
            // that did not come through CollectData.
            if (s.HostComputer == null) { s.HostComputer = new NetworkAssessment.Computer(); }
            foreach (var row in DbUtil.GetRows("SELECT windows_release, windows_service_pack_level, windows_sku, os_language_version, DEFAULT_DOMAIN() FROM sys.dm_os_windows_info WITH (NOLOCK) OPTION (RECOMPILE);"))
            {
                s.WindowsRelease = Convert.ToString(row[0]);
                s.ServicePack = Convert.ToString(row[1]);
                s.WindowsSku = Convert.ToString(row[2]);
                s.OsLanguageVersion = Convert.ToString(row[3]);
                // A new Domain object replaces any previous one on each row, so if several rows
                // came back only the last row's DEFAULT_DOMAIN() would be kept.
                NetworkAssessment.Domain d = new NetworkAssessment.Domain();
                d.Name = Convert.ToString(row[4]);
                s.HostComputer.Domain = d;
            }
            // Os is created before the registry read because the loop below writes straight into
            // HostComputer.Os.SystemDir.
            if (s.HostComputer.Os == null) { s.HostComputer.Os = new NetworkAssessment.OperatingSystem(); }
            // xp_regread returns the value name in column 0 and the value data in column 1, which
            // is why the system root path is taken from row[1].
            foreach (var row in DbUtil.GetRows("EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion',N'SystemRoot'"))
            {
                s.HostComputer.Os.SystemDir = Convert.ToString(row[1]);
            }
        }
        private void QueryServices(NetworkAssessment.SqlServer s)
        {
            // Same on-demand host computer guard as in QueryWindowsProperties; this step replaces
            // WindowsServices wholesale, so it must not run against a computer whose service list
            // should be kept.
            if (s.HostComputer == null) { s.HostComputer = new NetworkAssessment.Computer(); }
            List<NetworkAssessment.WindowsService> ss = new List<NetworkAssessment.WindowsService>();
            // The list is rebuilt from scratch on every call, so calling this step twice leaves
            // the services from the second call rather than a duplicated list.
            foreach (var row in DbUtil.GetRows("SELECT servicename, startup_type_desc, status_desc, last_startup_time, service_account, is_clustered, cluster_nodename FROM sys.dm_server_services WITH (NOLOCK) OPTION (RECOMPILE);"))
            {
                NetworkAssessment.WindowsService svc = new NetworkAssessment.WindowsService()
                {
                    Name = Convert.ToString(row[0]),
                    StartMode = Convert.ToString(row[1]),
                    Status = Convert.ToString(row[2]),
                    LastStartupTime = !row.IsDBNull(3) ? DateTime.Parse($@"{row[3]}") : DateTime.MinValue,
                    ServiceAccount = Convert.ToString(row[4])
                };
                ss.Add(svc);
            }
            s.HostComputer.WindowsServices = ss;
        }
        private void QueryNumaNodes(NetworkAssessment.SqlServer s)
        {
            List<NetworkAssessment.NumaNode> nns = new List<NetworkAssessment.NumaNode>();
            // Excludes the node whose state is ONLINE DAC, so only the regular scheduler nodes are
            // recorded.
            foreach (var row in DbUtil.GetRows("SELECT node_id, node_state_desc, memory_node_id, online_scheduler_count,        active_worker_count, avg_load_balance FROM sys.dm_os_nodes WITH (NOLOCK) WHERE node_state_desc <> N'ONLINE DAC' OPTION (RECOMPILE);"))
            {
                NetworkAssessment.NumaNode nn = new NetworkAssessment.NumaNode()
                {
                    Id = Convert.ToInt32(row[0]),
                    NodeState = Convert.ToString(row[1]),
                    MemoryNodeId = Convert.ToInt32(row[2]),
                    OnlineScheduleCount = Convert.ToInt32(row[3]),
                    ActiveWorkerCount = Convert.ToInt32(row[4]),
                    AverageLoadBalance = Convert.ToInt32(row[5])
                };
                nns.Add(nn);
            }
            // Replaces any earlier NUMA list instead of appending, so the result always reflects
            // only the latest call.
            s.NumaNodes = nns;
        }
        private void QueryHardwareProperties(NetworkAssessment.SqlServer s)
        {
            // Physical CPU Count is cpu_count divided by hyperthread_ratio. For example, 16
            // logical CPUs with a ratio of 8 give 2. Memory is converted from KB to MB by integer
            // division, so 16,777,216 KB becomes 16384.
            foreach (var row in DbUtil.GetRows("SELECT cpu_count AS [Logical CPU Count], hyperthread_ratio AS [Hyperthread Ratio],cpu_count/hyperthread_ratio AS [Physical CPU Count], physical_memory_kb/1024 AS [Physical Memory (MB)], sqlserver_start_time, affinity_type_desc FROM sys.dm_os_sys_info WITH (NOLOCK) OPTION (RECOMPILE);"))
            {
                // Column 0, the logical CPU count, is not stored. One Cpu entry is added per
                // returned row, carrying the ratio and the divided count as Cores.
                NetworkAssessment.Cpu cpu = new NetworkAssessment.Cpu()
                {
                    HyperthreadRatio = Convert.ToInt32(row[1]),
                    Cores = Convert.ToString(row[2])
                };
                // Assumes HostComputer is already set, which CollectData does before any query
                // runs. Unlike the Windows and service steps, this method has no null guard of its
                // own.
                s.HostComputer.Cpus.Add(cpu);
                s.HostComputer.Ram = Convert.ToString(row[3]);
                s.StartTime = DateTime.Parse($@"{row[4]}");
            }
        }
        private void QueryProcessor(NetworkAssessment.SqlServer s)
        {
            // Reads the processor name of CPU 0 from the registry (column 1 holds the value data)
            // and stamps it on every Cpu already in the list.
            foreach (var row in DbUtil.GetRows("EXEC xp_instance_regread 'HKEY_LOCAL_MACHINE', 'HARDWARE\\DESCRIPTION\\System\\CentralProcessor\\0','ProcessorNameString'"))
            {
                string name = Convert.ToString(row[1]);
                // Depends on QueryHardwareProperties having run first. With an empty Cpus list the
                // name read here is discarded.
                foreach (NetworkAssessment.Cpu cpu in s.HostComputer.Cpus)
                {
                    cpu.Name = name;
                }
            }
        }

        private void QueryInstanceConfigurationSettings(NetworkAssessment.SqlServer s)
        {
            // Appends one ConfigurationValue per sys.configurations row in name order. The list is
            // not cleared first, so a second call would duplicate every setting.
            foreach (var row in DbUtil.GetRows("SELECT name, value, value_in_use, [description] FROM sys.configurations WITH (NOLOCK) ORDER BY name OPTION (RECOMPILE)"))
            {
                NetworkAssessment.ConfigurationValue cv = new NetworkAssessment.ConfigurationValue()
                {
                    Name = Convert.ToString(row[0]),
                    Value = Convert.ToInt32(row[1]),
                    ValueInUse = Convert.ToInt32(row[2]),
                    Description = Convert.ToString(row[3])
                };
                s.InstanceConfigurationValues.Add(cv);
            }
        }

        private void QueryDatabaseFiles(NetworkAssessment.SqlServer s)
        {
            // AND binds tighter than OR, so the filter is (id > 4 and id <> 32767) or id = 2. That
            // keeps user databases plus tempdb and skips the other system databases and the
            // resource database. Size is in 8 KB pages, so dividing by 128 gives MB: 1280 pages
            // become 10.
            foreach (var row in DbUtil.GetRows("SELECT DB_NAME([database_id])AS [Database Name], [file_id], name, physical_name, type_desc, state_desc, CONVERT( bigint, size/128.0) AS [Total Size in MB] FROM sys.master_files WITH (NOLOCK) WHERE [database_id] > 4 AND [database_id] <> 32767 OR [database_id] = 2 ORDER BY DB_NAME([database_id]) OPTION (RECOMPILE)"))
            {
                string dbName = Convert.ToString(row[0]);
                // Finds or creates the Database by name. This step runs before QueryVolumes and
                // QueryIoStalls so that those later steps find the file entries it creates instead
                // of making bare ones.
                NetworkAssessment.Database db = s.GetDatabaseByName(dbName);
                if (db == null) { db = new NetworkAssessment.Database() {Name = dbName}; s.Databases.Add(db); }

                NetworkAssessment.DatabaseFile dbFile = new NetworkAssessment.DatabaseFile() 
                { 
                    Id = Convert.ToInt32(row[1]), 
                    Name = Convert.ToString(row[2]),
                    PhysicalName = Convert.ToString(row[3]),
                    Type = Convert.ToString(row[4]),
                    State = Convert.ToString(row[5]),
                    TotalSizeMb = Convert.ToInt32(row[6]) 
                };
                // Files are appended without checking for an existing entry with the same id, so
                // each call adds another full set of file rows.
                db.Files.Add(dbFile);
            }
        }
        private void QueryVolumes(NetworkAssessment.SqlServer s)
        {
            // Joins every master file to its volume statistics. Free space is available over
            // total, rounded to three decimals and multiplied by 100. For example, 25 GB free of
            // 100 GB gives 0.250 × 100 = 25.000.
            foreach (var row in DbUtil.GetRows("SELECT DB_NAME(f.database_id) AS [DatabaseName], f.file_id, vs.volume_mount_point, vs.total_bytes, vs.available_bytes, CAST(CAST(vs.available_bytes AS FLOAT)/ CAST(vs.total_bytes AS FLOAT) AS DECIMAL(18,3)) * 100 AS [Space Free %] FROM sys.master_files AS f WITH (NOLOCK) CROSS APPLY sys.dm_os_volume_stats(f.database_id, f.file_id) AS vs ORDER BY f.database_id OPTION (RECOMPILE)"))
            {
                string dbName = Convert.ToString(row[0]);
                NetworkAssessment.Database db = s.GetDatabaseByName(dbName);
                if (db == null) { db = new NetworkAssessment.Database() { Name = dbName }; s.Databases.Add(db); }

                // Matches the file by file_id within the database found above. When
                // QueryDatabaseFiles did not record that file, for example a system database file
                // it filters out, an empty DatabaseFile is created that carries only the volume
                // fields.
                NetworkAssessment.DatabaseFile dbFile = db.GetDatabaseFileById(Convert.ToInt32(row[1]));
                if (dbFile == null) { dbFile = new NetworkAssessment.DatabaseFile(); db.Files.Add(dbFile); }

                dbFile.VolumeMountPoint = Convert.ToString(row[2]);
                dbFile.VolumeTotalBytes = Convert.ToInt64(row[3]);
                dbFile.VolumeAvailableBytes = Convert.ToInt64(row[4]);
                dbFile.VolumeSpaceFreePct = Convert.ToDecimal(row[5]);
            }
        }
        /// <summary>
        /// parent is passed in so that per-row failures can be recorded with AddError; CollectData
        /// supplies it through a lambda.
        /// </summary>
        private void QueryDatabaseProperties(NetworkAssessment.SqlServer s, SqlServerCollector parent)
        {
            // Joins each database to its log size and log used performance counters by instance
            // name. The ls.cntr_value > 0 condition keeps the Log Used % division from dividing by
            // zero. For example, 512 KB used of 2048 KB gives 0.25 × 100 = 25.00.
            foreach (var row in DbUtil.GetRows("SELECT db.database_id,db.[name] AS [Database Name], db.recovery_model_desc AS [Recovery Model], db.log_reuse_wait_desc AS [Log Reuse Wait Description], ls.cntr_value AS [Log Size (KB)], lu.cntr_value AS [Log Used (KB)],CAST(CAST(lu.cntr_value AS FLOAT) / CAST(ls.cntr_value AS FLOAT)AS DECIMAL(18,2)) * 100 AS [Log Used %], db.[compatibility_level] AS [DB Compatibility Level], db.page_verify_option_desc AS [Page Verify Option], db.is_auto_create_stats_on, db.is_auto_update_stats_on,db.is_auto_update_stats_async_on, db.is_parameterization_forced, db.snapshot_isolation_state_desc, db.is_read_committed_snapshot_on,db.is_auto_close_on, db.is_auto_shrink_on, db.is_cdc_enabled FROM sys.databases AS db WITH (NOLOCK) INNER JOIN sys.dm_os_performance_counters AS lu WITH (NOLOCK) ON db.name = lu.instance_name INNER JOIN sys.dm_os_performance_counters AS ls WITH (NOLOCK) ON db.name = ls.instance_name WHERE lu.counter_name LIKE N'Log File(s) Used Size (KB)%' AND ls.counter_name LIKE N'Log File(s) Size (KB)%' AND ls.cntr_value > 0 OPTION (RECOMPILE);"))
            {
                // The try is inside the loop, so a row whose values fail to convert is reported to
                // the parent and the remaining databases are still processed.
                try
                {
                    long id = Convert.ToInt64(row[0]);
                    string name = row.GetString(1);
                    NetworkAssessment.Database db = s.GetDatabaseByName(name);
                    if (db == null) { db = new NetworkAssessment.Database() { Name = name }; s.Databases.Add(db); }
                    // Id is only set here, so databases that do not survive this join keep their
                    // default Id.
                    db.Id = id;
                    db.RecoveryModel = Convert.ToString(row[2]);
                    db.LogReuseWaitDescription = Convert.ToString(row[3]);
                    db.LogSizeKb = Convert.ToInt64(row[4]);
                    db.LogUsedKb = Convert.ToInt64(row[5]);
                    db.LogUsedPct = Convert.ToDecimal(row[6]);
                    db.CompatibilityLevel = Convert.ToInt32(row[7]);
                    db.PageVerifyOption = Convert.ToString(row[8]);
                    db.IsAutoCreateStatsOn = Convert.ToBoolean(row[9]);
                    db.IsAutoUpdateStatsOn = Convert.ToBoolean(row[10]);
                    db.IsAutoUpdateStatsAsyncOn = Convert.ToBoolean(row[11]);
                    db.IsParameterizationForced = Convert.ToBoolean(row[12]);
                    db.SnapshotIsolationStateDesc = Convert.ToString(row[13]);
                    db.IsReadCommittedSnapshotOn = Convert.ToBoolean(row[14]);
                    db.IsAutoCloseOn = Convert.ToBoolean(row[15]);
                    db.IsAutoShrinkOn = Convert.ToBoolean(row[16]);
                    db.IsCdcEnabled = Convert.ToBoolean(row[17]);
                }
                catch (Exception ex)
                {
                    parent.AddError(ex);
                }
            }
        }

        private void QueryMissingIndexes(NetworkAssessment.Database d)
        {
            // The use prefix switches the batch to database d before the query runs.
            // index_advantage is user_seeks × avg_total_user_cost × avg_user_impact%. For example,
            // 100 seeks at cost 2.5 with 40 impact give 100 × 2.5 × 0.4 = 100.00, and rows arrive
            // highest advantage first.
            foreach (var row in DbUtil.GetRows($@"use [{QuoteIdentifier(d.Name)}]; SELECT DISTINCT CONVERT(decimal(18,2), user_seeks * avg_total_user_cost * (avg_user_impact * 0.01)) AS [index_advantage], migs.last_user_seek, mid.[statement] AS [Database.Schema.Table],mid.equality_columns, mid.inequality_columns, mid.included_columns,migs.unique_compiles, migs.user_seeks, migs.avg_total_user_cost, migs.avg_user_impact,OBJECT_NAME(mid.object_id) AS [Table Name], p.rows AS [Table Rows] FROM sys.dm_db_missing_index_group_stats AS migs WITH (NOLOCK) INNER JOIN sys.dm_db_missing_index_groups AS mig WITH (NOLOCK) ON migs.group_handle = mig.index_group_handle INNER JOIN sys.dm_db_missing_index_details AS mid WITH (NOLOCK) ON mig.index_handle = mid.index_handle INNER JOIN sys.partitions AS p WITH (NOLOCK) ON p.object_id = mid.object_id ORDER BY index_advantage DESC OPTION (RECOMPILE);"))
            {
                NetworkAssessment.MissingIndex mi = new NetworkAssessment.MissingIndex()
                {
                    IndexAdvantage = Convert.ToDecimal(row[0]),
                    LastUserSeek = DateTime.Parse($@"{row[1]}"),
                    DatabaseSchemaTable = Convert.ToString(row[2]),
                    EqualityColumns = Convert.ToString(row[3]),
                    InequalityColumns = Convert.ToString(row[4]),
                    IncludedColumns = Convert.ToString(row[5]),
                    UniqueCompiles = Convert.ToInt64(row[6]),
                    UserSeeks = Convert.ToInt64(row[7]),
                    AverageTotalUserCost = Convert.ToDecimal(row[8]),
                    AverageUserImpact = Convert.ToDecimal(row[9]),
                    TableName = Convert.ToString(row[10]),
                    TableRows = Convert.ToInt64(row[11])
                };
                // Entries keep the descending advantage order of the query, so the first element
                // is the strongest candidate.
                d.MissingIndexes.Add(mi);
            }
        }
        private void QueryIoStalls(NetworkAssessment.SqlServer s)
        {
            // This query has no database filter, so system databases get Database entries too.
            // Each average divides by 1 + the count to avoid dividing by zero. For example, 500 ms
            // of read stall over 9 reads gives 500 / 10 = 50.0. Rows come back ordered by overall
            // average stall, worst first.
            foreach (var row in DbUtil.GetRows("SELECT DB_NAME(fs.database_id) AS [Database Name], mf.physical_name, io_stall_read_ms, num_of_reads,CAST(io_stall_read_ms/(1.0 + num_of_reads) AS NUMERIC(10,1)) AS [avg_read_stall_ms],io_stall_write_ms, num_of_writes,CAST(io_stall_write_ms/(1.0+num_of_writes) AS NUMERIC(10,1)) AS [avg_write_stall_ms],io_stall_read_ms + io_stall_write_ms AS [io_stalls], num_of_reads + num_of_writes AS [total_io],CAST((io_stall_read_ms + io_stall_write_ms)/(1.0 + num_of_reads + num_of_writes) AS NUMERIC(10,1)) AS [avg_io_stall_ms] FROM sys.dm_io_virtual_file_stats(null,null) AS fs INNER JOIN sys.master_files AS mf WITH (NOLOCK) ON fs.database_id = mf.database_id AND fs.[file_id] = mf.[file_id] ORDER BY avg_io_stall_ms DESC OPTION (RECOMPILE);"))
            {
                string dbName = Convert.ToString(row[0]);
                NetworkAssessment.Database db = s.GetDatabaseByName(dbName);
                if (db == null) { db = new NetworkAssessment.Database() {Name = dbName}; s.Databases.Add(db); }

                // Files are matched by physical path here rather than by file id. A file
                // QueryDatabaseFiles did not record is created on the spot.
                NetworkAssessment.DatabaseFile dbFile = db.GetDatabaseFileByPhysicalName(Convert.ToString(row[1]));
                if (dbFile == null ) { dbFile = new NetworkAssessment.DatabaseFile(); db.Files.Add(dbFile); }

                // PhysicalName is written back so that a file created just above can be matched by
                // path on a later call.
                dbFile.PhysicalName = Convert.ToString(row[1]);
                dbFile.IoStallReadMs = Convert.ToInt64(row[2]);
                dbFile.NumReads = Convert.ToInt64(row[3]);
                dbFile.AvgReadStallMs = Convert.ToDecimal(row[4]);
                dbFile.IoStallWriteMs = Convert.ToInt64(row[5]);
                dbFile.NumWrites = Convert.ToInt64(row[6]);
                dbFile.AvgWriteStallMs = Convert.ToDecimal(row[7]);
                dbFile.IoStallMs = Convert.ToInt64(row[8]);
                dbFile.TotalIo = Convert.ToInt64(row[9]);
                dbFile.AvgIoStallMs = Convert.ToDecimal(row[10]);
            }
        }
        private void QueryDatabaseCpu(NetworkAssessment.SqlServer s)
        {
            // Sums worker time per database id taken from each cached plan's dbid attribute, ranks
            // the totals, and gives each its share of the sum. SUM() OVER() is evaluated after the
            // WHERE filter, so shares are relative to user databases only. For example, 300 and
            // 100 become 75.00 and 25.00.
            foreach (var row in DbUtil.GetRows("WITH DB_CPU_Stats AS (SELECT DatabaseID, DB_Name(DatabaseID) AS [DatabaseName], SUM(total_worker_time) AS [CPU_Time_Ms]  FROM sys.dm_exec_query_stats AS qs  CROSS APPLY (SELECT CONVERT(int, value) AS [DatabaseID]               FROM sys.dm_exec_plan_attributes(qs.plan_handle)               WHERE attribute = N'dbid') AS F_DB  GROUP BY DatabaseID) SELECT ROW_NUMBER() OVER(ORDER BY [CPU_Time_Ms] DESC) AS [row_num],        DatabaseName, [CPU_Time_Ms],        CAST([CPU_Time_Ms] * 1.0 / SUM([CPU_Time_Ms]) OVER() * 100.0 AS DECIMAL(5, 2)) AS [CPUPercent] FROM DB_CPU_Stats WHERE DatabaseID > 4 AND DatabaseID <> 32767 ORDER BY row_num OPTION (RECOMPILE);"))
            {
                string dbName = Convert.ToString(row[1]);
                NetworkAssessment.Database db = s.GetDatabaseByName(dbName);
                if (db == null) { db = new NetworkAssessment.Database() { Name = dbName }; s.Databases.Add(db); }

                // Only the total and the share are kept. The row number in column 0 just orders
                // the rows.
                db.CpuTimeMs = Convert.ToInt64(row[2]);
                db.CpuPercent = Convert.ToDecimal(row[3]);
            }
        }
        private void QueryDatabaseIo(NetworkAssessment.SqlServer s)
        {
            // Bytes read plus written per database are divided by 1048576 to give MB. Each
            // database's percent is its MB over the MB of all databases, with no system database
            // filter. For example, 300 MB and 100 MB give 75.00 and 25.00.
            foreach (var row in DbUtil.GetRows("WITH Aggregate_IO_Statistics AS (SELECT DB_NAME(database_id) AS [Database Name], CAST(SUM(num_of_bytes_read + num_of_bytes_written)/1048576 AS DECIMAL(12, 2)) AS io_in_mb FROM sys.dm_io_virtual_file_stats(NULL, NULL) AS [DM_IO_STATS] GROUP BY database_id) SELECT ROW_NUMBER() OVER(ORDER BY io_in_mb DESC) AS [I/O Rank], [Database Name], io_in_mb AS [Total I/O (MB)],        CAST(io_in_mb/ SUM(io_in_mb) OVER() * 100.0 AS DECIMAL(5,2)) AS [I/O Percent] FROM Aggregate_IO_Statistics ORDER BY [I/O Rank] OPTION (RECOMPILE);"))
            {
                string dbName = Convert.ToString(row[1]);
                NetworkAssessment.Database db = s.GetDatabaseByName(dbName);
                if (db == null) { db = new NetworkAssessment.Database() { Name = dbName }; s.Databases.Add(db); }

                db.TotalIoMb = Convert.ToDecimal(row[2]);
                db.IoPct = Convert.ToDecimal(row[3]);
            }
        }
        private void QueryWaits(NetworkAssessment.SqlServer s)
        {
            // Drops the wait types in the NOT IN list, ranks the rest by wait time, and self-joins
            // so each row sees the percent of all waits ranked at or above it. HAVING keeps a row
            // while the total before it is under 99. With 60, 30, 9.5 and 0.5, the third row (90
            // before it) is kept and the fourth (99.5 before it) is dropped.
            foreach (var row in DbUtil.GetRows("WITH Waits AS (SELECT wait_type, wait_time_ms / 1000. AS wait_time_s,100. * wait_time_ms / SUM(wait_time_ms) OVER() AS pct,ROW_NUMBER() OVER(ORDER BY wait_time_ms DESC) AS rn FROM sys.dm_os_wait_stats WITH (NOLOCK) WHERE wait_type NOT IN (N'CLR_SEMAPHORE',N'LAZYWRITER_SLEEP',N'RESOURCE_QUEUE',N'SLEEP_TASK', N'SLEEP_SYSTEMTASK',N'SQLTRACE_BUFFER_FLUSH',N'WAITFOR', N'LOGMGR_QUEUE',N'CHECKPOINT_QUEUE', N'REQUEST_FOR_DEADLOCK_SEARCH',N'XE_TIMER_EVENT',N'BROKER_TO_FLUSH',N'BROKER_TASK_STOP',N'CLR_MANUAL_EVENT', N'CLR_AUTO_EVENT',N'DISPATCHER_QUEUE_SEMAPHORE', N'FT_IFTS_SCHEDULER_IDLE_WAIT', N'XE_DISPATCHER_WAIT', N'XE_DISPATCHER_JOIN', N'SQLTRACE_INCREMENTAL_FLUSH_SLEEP', N'ONDEMAND_TASK_QUEUE', N'BROKER_EVENTHANDLER', N'SLEEP_BPOOL_FLUSH')) SELECT W1.wait_type, CAST(W1.wait_time_s AS DECIMAL(12, 2)) AS wait_time_s, CAST(W1.pct AS DECIMAL(12, 2)) AS pct,CAST(SUM(W2.pct) AS DECIMAL(12, 2)) AS running_pct FROM Waits AS W1 INNER JOIN Waits AS W2 ON W2.rn <= W1.rn GROUP BY W1.rn, W1.wait_type, W1.wait_time_s, W1.pct HAVING SUM(W2.pct) - W1.pct < 99 OPTION (RECOMPILE);"))
            {
                // running_pct in column 3 is only used by the HAVING clause and is not stored.
                NetworkAssessment.Wait w = new NetworkAssessment.Wait()
                {
                    Type = Convert.ToString(row[0]),
                    TimeSeconds = Convert.ToDecimal(row[1]),
                    Percentage = Convert.ToDecimal(row[2])
                };
                s.Waits.Add(w);
            }
        }
        private void QuerySignalWaits(NetworkAssessment.SqlServer s)
        {
            // Splits all wait time into signal and resource parts as percents of the total. For
            // example, 2,000 ms of signal wait out of 10,000 ms gives 20.00 and 80.00. The two
            // values always add to 100 up to rounding.
            foreach (var row in DbUtil.GetRows("SELECT CAST(100.0 * SUM(signal_wait_time_ms) / SUM (wait_time_ms) AS NUMERIC(20,2)) AS [%signal (cpu) waits],CAST(100.0 * SUM(wait_time_ms - signal_wait_time_ms) / SUM (wait_time_ms) AS NUMERIC(20,2)) AS [%resource waits] FROM sys.dm_os_wait_stats WITH (NOLOCK) OPTION (RECOMPILE)"))
            {
                s.SignalWaitsPct = Convert.ToDecimal(row[0]);
                s.ResourceWaitsPct = Convert.ToDecimal(row[1]);
            }
        }
        private void QueryLogons(NetworkAssessment.SqlServer s)
        {
            // Counts sessions per login, only for session ids above 50, with the busiest login
            // first. A tab character separates the WHERE and GROUP BY clauses inside the string.
            foreach (var row in DbUtil.GetRows("SELECT login_name, COUNT(session_id) AS [session_count] FROM sys.dm_exec_sessions WITH (NOLOCK) WHERE session_id > 50\tGROUP BY login_name ORDER BY COUNT(session_id) DESC OPTION (RECOMPILE);"))
            {
                NetworkAssessment.LogonEvent w = new NetworkAssessment.LogonEvent()
                {
                    AccountName = Convert.ToString(row[0]),
                    Count = Convert.ToInt32(row[1])
                };
                s.Logons.Add(w);
            }
        }
        private void QueryTaskCounts(NetworkAssessment.SqlServer s)
        {
            // Averages the task, runnable and pending I/O counts over schedulers with id under 255
            // only. AVG over integer columns gives an integer result, so Convert.ToInt32 gets
            // whole numbers.
            foreach (var row in DbUtil.GetRows("SELECT AVG(current_tasks_count) AS [Avg Task Count], AVG(runnable_tasks_count) AS [Avg Runnable Task Count],AVG(pending_disk_io_count) AS [AvgPendingDiskIOCount] FROM sys.dm_os_schedulers WITH (NOLOCK) WHERE scheduler_id < 255 OPTION (RECOMPILE);"))
            {
                s.TaskAvgCount = Convert.ToInt32(row[0]);
                s.TaskAvgRunnableTaskCount = Convert.ToInt32(row[1]);
                s.TaskAvgPendingDiskIoCount = Convert.ToInt32(row[2]);
            }
        }
        private void QueryCpuUtilizations(NetworkAssessment.SqlServer s)
        {
            // @ts_now is cpu_ticks / (cpu_ticks / ms_ticks), the current time on the ring buffer's
            // millisecond clock. Each record's time is GETDATE() minus (@ts_now − timestamp). For
            // example, a timestamp 60,000 lower than @ts_now lands one minute ago. TOP(256) keeps
            // the newest records by record id.
            foreach (var row in DbUtil.GetRows("DECLARE @ts_now bigint = (SELECT cpu_ticks/(cpu_ticks/ms_ticks)FROM sys.dm_os_sys_info); SELECT TOP(256) SQLProcessUtilization AS [SQL Server Process CPU Utilization],                SystemIdle AS [System Idle Process],                100 - SystemIdle - SQLProcessUtilization AS [Other Process CPU Utilization],                DATEADD(ms, -1 * (@ts_now - [timestamp]), GETDATE()) AS [Event Time] FROM ( \t  SELECT record.value('(./Record/@id)[1]', 'int') AS record_id, \t\t\trecord.value('(./Record/SchedulerMonitorEvent/SystemHealth/SystemIdle)[1]', 'int') \t\t\tAS [SystemIdle], \t\t\trecord.value('(./Record/SchedulerMonitorEvent/SystemHealth/ProcessUtilization)[1]', \t\t\t'int') \t\t\tAS [SQLProcessUtilization], [timestamp] \t  FROM ( \t\t\tSELECT [timestamp], CONVERT(xml, record) AS [record] \t\t\tFROM sys.dm_os_ring_buffers WITH (NOLOCK)\t\t\tWHERE ring_buffer_type = N'RING_BUFFER_SCHEDULER_MONITOR' \t\t\tAND record LIKE N'%<SystemHealth>%') AS x \t  ) AS y ORDER BY record_id DESC OPTION (RECOMPILE)"))
            {
                // Only the SQL Server process utilization and the event time are stored; the idle
                // and other-process columns (1 and 2) are computed but not read.
                NetworkAssessment.Utilization u = new NetworkAssessment.Utilization()
                {
                    UtilizationPct = Convert.ToInt32(row[0]),
                    EventTime = DateTime.Parse($@"{row[3]}")
                };
                // History is appended newest first, in the query's descending record id order, and
                // is never cleared.
                s.CpuUtilizationHistory.Add(u);
            }
        }
        private void QuerySystemMemory(NetworkAssessment.SqlServer s)
        {
            // Column 0, total physical memory, is not read here; the host's total RAM comes from
            // QueryHardwareProperties instead.
            foreach (var row in DbUtil.GetRows("SELECT total_physical_memory_kb/1024 AS [Physical Memory (MB)],        available_physical_memory_kb/1024 AS [Available Memory (MB)],        total_page_file_kb/1024 AS [Total Page File (MB)], \t   available_page_file_kb/1024 AS [Available Page File (MB)], \t   system_cache_kb/1024 AS [System Cache (MB)],       system_memory_state_desc AS [System Memory State] FROM sys.dm_os_sys_memory WITH (NOLOCK) OPTION (RECOMPILE)"))
            {
                // Like QueryHardwareProperties, this assumes HostComputer was already created by
                // CollectData.
                s.HostComputer.RamAvailableMb = Convert.ToInt32(row[1]);
                s.HostComputer.PageFileMb = Convert.ToInt32(row[2]);
                s.HostComputer.PageFileAvailableMb = Convert.ToInt32(row[3]);
                s.HostComputer.SystemCacheMb = Convert.ToInt32(row[4]);
                s.HostComputer.SystemMemoryState = Convert.ToString(row[5]);
            }
        }
        private void QueryProcessMemory(NetworkAssessment.SqlServer s)
        {
            // Only the first column is converted to MB; the allocation and commit limit columns
            // stay in KB, and the two low-memory flags arrive as bits that Convert.ToBoolean maps
            // to true or false.
            foreach (var row in DbUtil.GetRows("SELECT physical_memory_in_use_kb/1024 AS [SQL Server Memory Usage (MB)],       large_page_allocations_kb, locked_page_allocations_kb, page_fault_count, \t   memory_utilization_percentage, available_commit_limit_kb, \t   process_physical_memory_low, process_virtual_memory_low FROM sys.dm_os_process_memory WITH (NOLOCK) OPTION (RECOMPILE)"))
            {
                s.MemoryUsageMb = Convert.ToInt32(row[0]);
                s.LargePageAllocationsKb = Convert.ToInt64(row[1]);
                s.LockedPageAllocationsKb = Convert.ToInt64(row[2]);
                s.PageFaultCount = Convert.ToInt64(row[3]);
                s.MemoryUtilizationPercentage = Convert.ToInt64(row[4]);
                s.AvailableCommitLimitKb = Convert.ToInt64(row[5]);
                s.ProcessPhysicalMemoryLow = Convert.ToBoolean(row[6]);
                s.ProcessVirtualMemoryLow = Convert.ToBoolean(row[7]);
            }
        }
        private void QueryLargeQueries(NetworkAssessment.SqlServer s)
        {
            // Picks the 50 largest compiled ad hoc or prepared plans that were used exactly once,
            // biggest first, together with their SQL text.
            foreach (var row in DbUtil.GetRows("SELECT TOP(50) [text] AS [QueryText], cp.objtype, cp.size_in_bytes FROM sys.dm_exec_cached_plans AS cp WITH (NOLOCK) CROSS APPLY sys.dm_exec_sql_text(plan_handle) WHERE cp.cacheobjtype = N'Compiled Plan' AND cp.objtype IN (N'Adhoc', N'Prepared') AND cp.usecounts = 1 ORDER BY cp.size_in_bytes DESC OPTION (RECOMPILE);"))
            {
                NetworkAssessment.Query q = new NetworkAssessment.Query()
                {
                    Text = Convert.ToString(row[0]),
                    Type = Convert.ToString(row[1]),
                    SizeBytes = Convert.ToInt32(row[2])
                };
                s.LargeQueries.Add(q);
            }
        }
        private void QueryDatabaseTables(NetworkAssessment.Database d)
        {
            // The use prefix makes sys.tables resolve inside database d. QuoteIdentifier keeps a ]
            // in the name from closing the bracketed identifier early.
            foreach (var row in DbUtil.GetRows($@"use [{QuoteIdentifier(d.Name)}]; SELECT [name], create_date, lock_on_bulk_load, is_replicated, has_replication_filter,        is_tracked_by_cdc, lock_escalation_desc FROM sys.tables WITH (NOLOCK) ORDER BY [name] OPTION (RECOMPILE);"))
            {
                NetworkAssessment.DatabaseTable dt = new NetworkAssessment.DatabaseTable()
                {
                    Name = Convert.ToString(row[0]),
                    CreationDate = DateTime.Parse($@"{row[1]}"),
                    LockOnBulkLoad = Convert.ToBoolean(row[2]),
                    IsReplicated = Convert.ToBoolean(row[3]),
                    HasReplicationFilter = Convert.ToBoolean(row[4]),
                    IsTrackedByCdc = Convert.ToBoolean(row[5]),
                    LockEscalation = Convert.ToString(row[6])
                };
                d.Tables.Add(dt);
            }
        }
        private void QueryDatabaseStatistics(NetworkAssessment.Database d)
        {
            // Lists user tables only (type U), with the statistics date of each index and its row
            // count from partition stats, oldest statistics first. A table with several partitions
            // yields one row per partition.
            foreach (var row in DbUtil.GetRows($@"use [{QuoteIdentifier(d.Name)}]; SELECT o.name, i.name AS [Index Name],        STATS_DATE(i.[object_id], i.index_id) AS [Statistics Date],       s.auto_created, s.no_recompute, s.user_created, st.row_count FROM sys.objects AS o WITH (NOLOCK) INNER JOIN sys.indexes AS i WITH (NOLOCK) ON o.[object_id] = i.[object_id] INNER JOIN sys.stats AS s WITH (NOLOCK) ON i.[object_id] = s.[object_id] AND i.index_id = s.stats_id INNER JOIN sys.dm_db_partition_stats AS st WITH (NOLOCK) ON o.[object_id] = st.[object_id] AND i.[index_id] = st.[index_id] WHERE o.[type] = 'U' ORDER BY STATS_DATE(i.[object_id], i.index_id) ASC OPTION (RECOMPILE)"))
            {
                NetworkAssessment.DatabaseStatistic ds = new NetworkAssessment.DatabaseStatistic()
                {
                    Name = Convert.ToString(row[0]),
                    IndexName = Convert.ToString(row[1]),
                    StatisticDate = !row.IsDBNull(2) ? DateTime.Parse($@"{row[2]}") : DateTime.MinValue,
                    AutoCreated = Convert.ToBoolean(row[3]),
                    NoRecompute = Convert.ToBoolean(row[4]),
                    UserCreated = Convert.ToBoolean(row[5]),
                    RowCount = Convert.ToInt64(row[6])
                };
                d.Statistics.Add(ds);
            }
        }
        private void QueryDatabaseIndexFragmentation(NetworkAssessment.Database d)
        {
            // Uses the LIMITED scan mode of dm_db_index_physical_stats and keeps only indexes over
            // 1500 pages, most fragmented first. DB_ID() refers to the database selected by the
            // use prefix.
            foreach (var row in DbUtil.GetRows($@"use [{QuoteIdentifier(d.Name)}]; SELECT DB_NAME(database_id) AS [Database Name], OBJECT_NAME(ps.OBJECT_ID) AS [Object Name], i.name AS [Index Name], ps.index_id, index_type_desc,avg_fragmentation_in_percent, fragment_count, page_count FROM sys.dm_db_index_physical_stats(DB_ID(),NULL, NULL, NULL ,N'LIMITED') AS ps INNER JOIN sys.indexes AS i WITH (NOLOCK) ON ps.[object_id] = i.[object_id] AND ps.index_id = i.index_id WHERE database_id = DB_ID() AND page_count > 1500 ORDER BY avg_fragmentation_in_percent DESC OPTION (RECOMPILE)"))
            {
                // A row that fails any conversion is dropped without being reported, and the loop
                // moves on to the next index.
                try
                {
                    NetworkAssessment.DatabaseIndex di = new NetworkAssessment.DatabaseIndex()
                    {
                        DatabaseName = Convert.ToString(row[0]),
                        TableName = Convert.ToString(row[1]),
                        IndexName = Convert.ToString(row[2]),
                        Id = Convert.ToInt64(row[3]),
                        IndexType = Convert.ToString(row[4]),
                        AverageFragmentationPct = Convert.ToDecimal(row[5]),
                        FragmentCount = Convert.ToInt64(row[6]),
                        PageCount = Convert.ToInt64(row[7])
                    };
                    try { 
                        di.FragmentCount = Convert.ToInt64(row[6]);
                    }
                    catch (Exception) { }
                    // Fragmentation entries are always appended. This step runs before
                    // QueryDatabaseIndexUsage so the usage step can merge into them instead of
                    // adding a second entry for the same index.
                    d.Indexes.Add(di);
                }
                catch(Exception) { }
            }
        }
        private void QueryDatabaseIndexUsage(NetworkAssessment.Database d)
        {
            // Reads are user seeks + scans + lookups and writes are user updates, for user tables
            // in the current database, busiest index first. Indexes with no recorded usage produce
            // no row.
            foreach (var row in DbUtil.GetRows($"use [{QuoteIdentifier(d.Name)}]; SELECT OBJECT_NAME(s.[object_id]) AS [ObjectName], i.name AS [IndexName], i.index_id,\t   user_seeks + user_scans + user_lookups AS [Reads], s.user_updates AS [Writes],  \t   i.type_desc AS [IndexType], i.fill_factor AS [FillFactor] FROM sys.dm_db_index_usage_stats AS s WITH (NOLOCK) INNER JOIN sys.indexes AS i WITH (NOLOCK) ON s.[object_id] = i.[object_id] WHERE OBJECTPROPERTY(s.[object_id],'IsUserTable') = 1 AND i.index_id = s.index_id AND s.database_id = DB_ID() ORDER BY user_seeks + user_scans + user_lookups DESC OPTION (RECOMPILE)"))
            {
                string objName = Convert.ToString(row[0]);
                string idxName = Convert.ToString(row[1]);
                long idx = Convert.ToInt64(row[2]);
                // Merges by table name and index id with any entry from the fragmentation step. A
                // smaller index, filtered out there by the 1500 page limit, gets a new entry
                // carrying only its names and id.
                NetworkAssessment.DatabaseIndex di = d.GetDatabaseIndexByTableAndId(objName, idx);
                if (di == null)
                {
                    di = new NetworkAssessment.DatabaseIndex() { TableName = objName, Id = idx, IndexName = idxName };
                    d.Indexes.Add(di);
                }
                di.Reads = Convert.ToInt64(row[3]);
                di.Writes = Convert.ToInt64(row[4]);
                // Column 5 (the index type) is not read, so an entry created here keeps an empty
                // IndexType.
                di.FillFactor = Convert.ToInt64(row[6]);
            }

        }
        private void QueryDatabaseRecentFullBackups(NetworkAssessment.Database d)
        {
            // Takes up to 30 of the newest full backups (type D) of the current database from
            // msdb, skipping zero-length and zero-size ones. Sizes are bytes / 1048576, and the
            // ratio is uncompressed over compressed: 1000 MB over 250 MB gives 4.00.
            foreach (var row in DbUtil.GetRows($@"use [{QuoteIdentifier(d.Name)}]; SELECT TOP (30) bs.server_name, bs.database_name AS [Database Name], CONVERT (BIGINT, bs.backup_size / 1048576 ) AS [Uncompressed Backup Size (MB)],CONVERT (BIGINT, bs.compressed_backup_size / 1048576 ) AS [Compressed Backup Size (MB)],CONVERT (NUMERIC (20,2), (CONVERT (FLOAT, bs.backup_size) / CONVERT (FLOAT, bs.compressed_backup_size))) AS [Compression Ratio], DATEDIFF (SECOND, bs.backup_start_date, bs.backup_finish_date) AS [Backup Elapsed Time (sec)],bs.backup_finish_date AS [Backup Finish Date] FROM msdb.dbo.backupset AS bs WITH (NOLOCK) WHERE DATEDIFF (SECOND, bs.backup_start_date, bs.backup_finish_date) > 0 AND bs.backup_size > 0 AND bs.type = 'D'  AND database_name = DB_NAME(DB_ID()) ORDER BY bs.backup_finish_date DESC OPTION (RECOMPILE)"))
            {
                // The server and database name columns (0 and 1) are not stored; the backup
                // belongs to d by being added to its list.
                NetworkAssessment.DatabaseBackup db = new NetworkAssessment.DatabaseBackup()
                {
                    UncompressedSizeMb = Convert.ToInt32(row[2]),
                    CompressedSizeMb = Convert.ToInt32(row[3]),
                    CompressionRatio = Convert.ToDecimal(row[4]),
                    ElapsedTimeSeconds = Convert.ToInt32(row[5]),
                    FinishDate = Convert.ToDateTime(row[6])
                };
                d.RecentFullBackups.Add(db);
            }
        }
        private void QueryDatabaseMonthlyFullBackups(NetworkAssessment.Database d)
        {
            // Averages full backups of the current database from the last 12 months, grouped by
            // month number. Month is 1 to 12 with no year, and the average ratio is the mean of
            // each backup's size over its compressed size.
            foreach (var row in DbUtil.GetRows($@"use [{QuoteIdentifier(d.Name)}]; SELECT [database_name] AS [Database], DATEPART(month,[backup_start_date]) AS [Month], CAST(AVG([backup_size]/1024/1024) AS DECIMAL(15,2)) AS [Backup Size (MB)], CAST(AVG([compressed_backup_size]/1024/1024) AS DECIMAL(15,2)) AS [Compressed Backup Size (MB)], CAST(AVG([backup_size]/[compressed_backup_size]) AS DECIMAL(15,2)) AS [Compression Ratio] FROM msdb.dbo.backupset WITH (NOLOCK) WHERE [database_name] = DB_NAME(DB_ID()) AND [type] = 'D' AND backup_start_date >= DATEADD(MONTH, -12, GETDATE()) GROUP BY [database_name],DATEPART(mm,[backup_start_date]) OPTION (RECOMPILE)"))
            {
                // There is no ORDER BY in the query, so the months arrive in whatever order the
                // server returns them.
                NetworkAssessment.DatabaseBackup db = new NetworkAssessment.DatabaseBackup()
                {
                    Month = Convert.ToInt32(row[1]),
                    UncompressedSizeMb = Convert.ToInt32(row[2]),
                    CompressedSizeMb = Convert.ToInt32(row[3]),
                    CompressionRatio = Convert.ToDecimal(row[4])
                };
                d.MonthlyFullBackups.Add(db);
            }
        }

        public NetworkAssessment.SqlServer CollectData(string connectionString, SqlServerCollector parent)
        {
            // Every query in this class goes through DbUtil, so the connection string has to be
            // set before the first GetRows call.
            DbUtil.ConnectionString = connectionString;
            Status = parent.Status; // the shared queries (QueryJobs) report to the caller
            NetworkAssessment.SqlServer s = new NetworkAssessment.SqlServer();
            // The host computer is created here because QueryHardwareProperties, QueryProcessor
            // and QuerySystemMemory write into it without a null check.
            s.HostComputer = new NetworkAssessment.Computer();

            // additionalQueriesCount and queriesPerDatabase size the progress total once the
            // database count is known; step counts the status updates sent so far.
            int additionalQueriesCount = 24; int queriesPerDatabase = 7; int step = 1;
            // The first three status updates use 100 as the total because the number of databases
            // is not known until the file and I/O stall queries have filled s.Databases.
            parent.UpdateStatus($@"Detected {this.DetectedVersion}", step++, 100);
            parent.UpdateStatus("Beginning Collection", step++, 100);
            DoQuery(s, parent, QueryLargeQueries);
            // Runs before the I/O stall, volume and per-database steps: it seeds the database list
            // and file entries those steps later look up by name, id or path.
            DoQuery(s, parent, QueryDatabaseFiles);
            parent.UpdateStatus("Querying I/O Stalls", step++, 100);
            DoQuery(s, parent, QueryIoStalls);
            int dbCount = s.Databases.Count;
            // For example, 5 databases give 24 + 5 × 7 = 59 as the total passed with each later
            // update.
            int tasks = additionalQueriesCount + (dbCount * queriesPerDatabase);
            // The database count is published on the parent's status object, which this collector
            // shares after the assignment above.
            parent.Status.DatabaseCount = dbCount;
            parent.UpdateStatus("Querying Install Date", step++, tasks);

            DoQuery(s, parent, QueryInstallDate);
            parent.UpdateStatus("Querying Server Properties", step++, tasks);
            DoQuery(s, parent, QueryServerProperties);
            parent.UpdateStatus("Querying Windows Properties", step++, tasks);
            DoQuery(s, parent, QueryWindowsProperties);
            parent.UpdateStatus("Querying Services", step++, tasks);
            DoQuery(s, parent, QueryServices);
            parent.UpdateStatus("Querying Numa Nodes", step++, tasks);
            DoQuery(s, parent, QueryNumaNodes);
            parent.UpdateStatus("Querying Hardware Properties", step++, tasks);
            // Must run before QueryProcessor, which only names CPUs that this step has already
            // added.
            DoQuery(s, parent, QueryHardwareProperties);
            parent.UpdateStatus("Querying Processor", step++, tasks);
            DoQuery(s, parent, QueryProcessor);
            parent.UpdateStatus("Querying Instance Configuration Settings", step++, tasks);
            DoQuery(s, parent, QueryInstanceConfigurationSettings);
            parent.UpdateStatus("Querying Volumes", step++, tasks);
            DoQuery(s, parent, QueryVolumes);
            parent.UpdateStatus("Querying Database Properties", step++, tasks);
            // A lambda is needed because DoQuery passes just the SqlServer object, while this step
            // also takes parent for per-row error reporting.
            DoQuery(s, parent, x => QueryDatabaseProperties(x, parent));
            parent.UpdateStatus("Querying Database CPU", step++, tasks);
            DoQuery(s, parent, QueryDatabaseCpu);
            parent.UpdateStatus($@"Querying Database I/O", step++, tasks);
            DoQuery(s, parent, QueryDatabaseIo);
            parent.UpdateStatus($@"Querying Waits", step++, tasks);
            DoQuery(s, parent, QueryWaits);
            parent.UpdateStatus($@"Querying Signal Waits", step++, tasks);
            DoQuery(s, parent, QuerySignalWaits);
            parent.UpdateStatus($@"Querying Logons", step++, tasks);
            DoQuery(s, parent, QueryLogons);
            parent.UpdateStatus($@"Querying Task Counts", step++, tasks);
            DoQuery(s, parent, QueryTaskCounts);
            parent.UpdateStatus($@"Querying CPU Utilization", step++, tasks);
            DoQuery(s, parent, QueryCpuUtilizations);
            parent.UpdateStatus($@"Querying System Memory", step++, tasks);
            DoQuery(s, parent, QuerySystemMemory);
            parent.UpdateStatus($@"Querying Process Memory", step++, tasks);
            DoQuery(s, parent, QueryProcessMemory);
            parent.UpdateStatus($@"Querying Jobs", step++, tasks);
            DoQuery(s, parent, QueryJobs);

            // Iterates s.Databases as it stands after all server-wide steps, so databases first
            // seen by later steps such as QueryDatabaseProperties or QueryDatabaseIo also get the
            // per-database queries.
            foreach (var db in s.Databases)
            {
                parent.UpdateStatus($@"Querying [{db.Name}] Tables", step++, tasks);
                DoQuery(db, parent, QueryDatabaseTables);
                parent.UpdateStatus($@"Querying [{db.Name}] Statistics", step++, tasks);
                DoQuery(db, parent, QueryDatabaseStatistics);
                parent.UpdateStatus($@"Querying [{db.Name}] Index Fragmentation", step++, tasks);
                // Fragmentation is collected before index usage so that QueryDatabaseIndexUsage
                // can merge into the index entries created here.
                DoQuery(db, parent, QueryDatabaseIndexFragmentation);
                parent.UpdateStatus($@"Querying [{db.Name}] Index Usage", step++, tasks);
                DoQuery(db, parent, QueryDatabaseIndexUsage);
                parent.UpdateStatus($@"Querying [{db.Name}] Recent Full Backups", step++, tasks);
                DoQuery(db, parent, QueryDatabaseRecentFullBackups);
                parent.UpdateStatus($@"Querying [{db.Name}] Monthly Full Backups", step++, tasks);
                DoQuery(db, parent, QueryDatabaseMonthlyFullBackups);
                parent.UpdateStatus($@"Querying [{db.Name}] Missing Indexes", step++, tasks);
                DoQuery(db, parent, QueryMissingIndexes);
                parent.UpdateStatus($@"Querying [{db.Name}] Stored Procedures", step++, tasks);
                DoQuery(db, parent, QueryStoredProcedures);
            }            

            // The returned object holds everything collected. Steps whose query failed, or whose
            // rows did not convert, leave their fields at default values, because each step writes
            // straight into the graph.
            return s;
        }
    }
}
