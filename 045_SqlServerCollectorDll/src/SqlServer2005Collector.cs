/*
 * Builds an inventory and health snapshot of one SQL Server instance by running fixed T-SQL
 * queries through DbUtil and copying each result row into a SqlServer object graph. CollectData
 * sets the connection string and runs the server-level queries first. It then loops over every
 * database found and runs per-database queries, each of which switches context with a USE prefix.
 * Several queries merge into objects that earlier queries created, looking databases up by name,
 * files by physical name and indexes by table and id, so the call order in CollectData decides
 * which query creates an object and which one fills it in. Progress goes to the parent collector
 * between steps.
 */
using System;
using System.Data;
using System.IO;
using NetworkAssessment;
using SqlServerCollectorDll.Data;

namespace SqlServerCollectorDll
{
    /// <summary>
    /// Subclass of SqlServerCollector holding the query set used after a 2005 server is detected;
    /// CollectData is its public entry point, and each private Query method reads rows and writes
    /// into the SqlServer or Database it is given.
    /// </summary>
    class SqlServer2005Collector : SqlServerCollector
    {

        /// <summary>
        /// Wraps a name in square brackets for a USE statement and doubles any closing bracket so
        /// the identifier cannot end early: "Sales]Q1" becomes "[Sales]]Q1]", and null becomes
        /// "[]".
        /// </summary>
        private static string QuoteName(string name)
        {
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Reads the server name and the creation date of the login row with one fixed sid; if
        /// several rows came back the last would win, and with no row both fields keep their
        /// previous values.
        /// </summary>
        private void QueryInstallDate(SqlServer s)
        {
            foreach (IDataRecord r in DbUtil.GetRows(@"SELECT @@SERVERNAME AS [Server Name], createdate AS [SQL Server Install Date] FROM sys.syslogins WITH (NOLOCK) WHERE [sid] = 0x010100000000000512000000;"))
            {
                s.Server = Convert.ToString(r[0]);
                // The value is turned into text with "" + r[1] and parsed back with
                // DateTime.Parse, so it passes through the current culture's date format; a NULL
                // becomes an empty string and Parse throws FormatException.
                s.InstallDate = DateTime.Parse("" + r[1]);
            }
        }

        /// <summary>
        /// Reads all SERVERPROPERTY values as one row; the index in each assignment below must
        /// match the column order in the SELECT, so adding or reordering columns means renumbering
        /// the reads.
        /// </summary>
        private void QueryServerProperties(SqlServer s)
        {
            foreach (IDataRecord r in DbUtil.GetRows(@"SELECT SERVERPROPERTY('MachineName') AS [MachineName], SERVERPROPERTY('ServerName') AS [ServerName],SERVERPROPERTY('InstanceName') AS [Instance], SERVERPROPERTY('IsClustered') AS [IsClustered], SERVERPROPERTY('ComputerNamePhysicalNetBIOS') AS [ComputerNamePhysicalNetBIOS], SERVERPROPERTY('Edition') AS [Edition], SERVERPROPERTY('ProductLevel') AS [ProductLevel], SERVERPROPERTY('ProductVersion') AS [ProductVersion], SERVERPROPERTY('ProcessID') AS [ProcessID],SERVERPROPERTY('Collation') AS [Collation], SERVERPROPERTY('IsFullTextInstalled') AS [IsFullTextInstalled], SERVERPROPERTY('IsIntegratedSecurityOnly') AS [IsIntegratedSecurityOnly];"))
            {
                s.MachineName = Convert.ToString(r[0]);
                s.Instance = Convert.ToString(r[2]);
                s.IsClustered = Convert.ToString(r[3]);
                s.NetBiosName = Convert.ToString(r[4]);
                s.Edition = Convert.ToString(r[5]);
                s.ProductLevel = Convert.ToString(r[6]);
                s.Version = Convert.ToString(r[7]);
                // Convert.ToInt32 and Convert.ToBoolean throw InvalidCastException on a DBNull
                // value, while the Convert.ToString calls above turn DBNull into an empty string.
                s.ProcessId = Convert.ToInt32(r[8]);
                s.Collation = Convert.ToString(r[9]);
                s.IsFullTextInstalled = Convert.ToBoolean(r[10]);
                s.IsIntegratedSecurityOnly = Convert.ToBoolean(r[11]);
            }
        }

        /// <summary>
        /// Reads Windows version details from the registry with xp_regread, one call per value;
        /// column 1 of each result row carries the registry data, and a value that returns no row
        /// leaves its field unchanged.
        /// </summary>
        private void QueryWindowsProperties(SqlServer s)
        {

            foreach (IDataRecord r in DbUtil.GetRows(@"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'CurrentVersion'"))
            {
                s.WindowsRelease = Convert.ToString(r[1]);
            }

            foreach (IDataRecord r in DbUtil.GetRows(@"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'CSDVersion'"))
            {
                s.ServicePack = Convert.ToString(r[1]);
            }

            foreach (IDataRecord r in DbUtil.GetRows(@"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'ProductName'"))
            {
                s.WindowsSku = Convert.ToString(r[1]);
            }

            foreach (IDataRecord r in DbUtil.GetRows(@"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SYSTEM\CurrentControlSet\Control\Nls\Language',N'InstallLanguage'"))
            {
                s.OsLanguageVersion = Convert.ToString(r[1]);
            }

            // Guards against a caller that did not create HostComputer; CollectData always creates
            // it, but this check lets the method run on its own without a null reference.
            if (s.HostComputer == null)
            {
                s.HostComputer = new Computer();
            }
            // Each row replaces HostComputer.Domain with a fresh Domain holding only the name, so
            // any Domain set earlier is dropped.
            foreach (IDataRecord r in DbUtil.GetRows("select DEFAULT_DOMAIN()"))
            {
                Domain domain = new Domain();
                domain.Name = Convert.ToString(r[0]);
                s.HostComputer.Domain = domain;
            }

            // Os is created lazily for the same reason; SystemDir is the only Os field written
            // here.
            if (s.HostComputer.Os == null)
            {
                s.HostComputer.Os = new OperatingSystem();
            }
            foreach (IDataRecord r in DbUtil.GetRows(@"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'SystemRoot'"))
            {
                s.HostComputer.Os.SystemDir = Convert.ToString(r[1]);
            }
        }

        /// <summary>
        /// Reads processor and memory figures from sys.dm_os_sys_info and adds one Cpu per returned
        /// row, so running it a second time would add another Cpu with the same values.
        /// </summary>
        private void QueryHardwareProperties(SqlServer s)
        {
            if (s.HostComputer == null)
            {
                s.HostComputer = new Computer();
            }
            // Physical CPU count is cpu_count divided by hyperthread_ratio in integer arithmetic,
            // so 16 logical CPUs with a ratio of 8 give 2; memory is bytes divided by 1048576, so
            // 8589934592 bytes become 8192 MB, stored as text in Ram.
            foreach (IDataRecord r in DbUtil.GetRows(@"SELECT cpu_count AS [Logical CPU Count], hyperthread_ratio AS [Hyperthread Ratio],cpu_count/hyperthread_ratio AS [Physical CPU Count], physical_memory_in_bytes/1048576 AS [Physical Memory (MB)]  FROM sys.dm_os_sys_info WITH (NOLOCK) OPTION (RECOMPILE);"))
            {
                // Cores takes the physical count from column 2 as text and HyperthreadRatio the
                // ratio from column 1.
                Cpu cpu = new Cpu {HyperthreadRatio = Convert.ToInt32(r[1]), Cores = Convert.ToString(r[2]) ?? ""};
                s.HostComputer.Cpus.Add(cpu);

                s.HostComputer.Ram = Convert.ToString(r[3]);
            }
        }

        /// <summary>
        /// Names every Cpu already on HostComputer after the first processor's registry entry, so
        /// it must run after QueryHardwareProperties; with an empty Cpus list nothing is recorded,
        /// and HostComputer must already be non-null because it is not checked here.
        /// </summary>
        private void QueryProcessor(SqlServer s)
        {
            foreach (IDataRecord r in DbUtil.GetRows(@"EXEC xp_instance_regread 'HKEY_LOCAL_MACHINE', 'HARDWARE\DESCRIPTION\System\CentralProcessor\0','ProcessorNameString'"))
            {
                string processorName = Convert.ToString(r[1]);
                foreach (Cpu cpu in s.HostComputer.Cpus)
                {
                    cpu.Name = processorName;
                }
            }
        }

        /// <summary>
        /// Copies every sys.configurations row, sorted by name, into InstanceConfigurationValues;
        /// the list is appended to and never cleared.
        /// </summary>
        private void QueryInstanceConfigurationSettings(SqlServer s)
        {
            foreach (IDataRecord r in DbUtil.GetRows("SELECT name, value, value_in_use, [description] FROM sys.configurations WITH (NOLOCK) ORDER BY name OPTION (RECOMPILE)"))
            {

                ConfigurationValue cv = new ConfigurationValue
                {
                    Name = Convert.ToString(r[0]),
                    Value = Convert.ToInt32(r[1]), 
                    ValueInUse = Convert.ToInt32(r[2]),
                    Description = Convert.ToString(r[3])
                };

                s.InstanceConfigurationValues.Add(cv);
            }
        }

        /// <summary>
        /// Builds the Database list from sys.master_files, creating a Database the first time its
        /// name appears and appending one DatabaseFile per row; it runs early in CollectData so
        /// later queries can attach data to these objects.
        /// </summary>
        private void QueryDatabaseFiles(SqlServer s)
        {
            // AND binds tighter than OR, so the filter reads (id > 4 AND id <> 32767) OR id = 2,
            // letting the id 2 rows through alongside the higher ids. size counts 8 KB pages, so
            // dividing by 128.0 gives MB: 12800 pages become 100.
            foreach (IDataRecord r in DbUtil.GetRows(@"SELECT DB_NAME([database_id])AS [Database Name], [file_id], name, physical_name, type_desc, state_desc, CONVERT( bigint, size/128.0) AS [Total Size in MB] FROM sys.master_files WITH (NOLOCK) WHERE [database_id] > 4 AND [database_id] <> 32767 OR [database_id] = 2 ORDER BY DB_NAME([database_id]) OPTION (RECOMPILE)"))
            {
                string dbName = Convert.ToString(r[0]);
                // Lookup-or-add keeps one Database per name even though a database has several
                // file rows.
                Database d = s.GetDatabaseByName(dbName);
                if (d == null)
                {
                    d = new Database {Name = dbName};
                    s.Databases.Add(d);
                }
                DatabaseFile df = new DatabaseFile
                {
                    Id = Convert.ToInt32(r[1]),
                    Name = Convert.ToString(r[2]),
                    PhysicalName = Convert.ToString(r[3]),
                    Type = Convert.ToString(r[4]),
                    State = Convert.ToString(r[5]),
                    TotalSizeMb = Convert.ToInt32(r[6])
                };
                d.Files.Add(df);
            }
        }

        /// <summary>
        /// Fills recovery, log usage and option flags per database by joining sys.databases with
        /// two performance-counter rows whose instance_name equals the database name; a database
        /// without both counters returns no row here.
        /// </summary>
        private void QueryDatabaseProperties(SqlServer s)
        {
            // ls.cntr_value > 0 keeps the Log Used % division from dividing by zero; with 512 KB
            // used of a 2048 KB log the ratio 0.25 is cast to DECIMAL(18,2) and multiplied by 100,
            // giving 25.00.
            foreach (IDataRecord r in DbUtil.GetRows(@"SELECT db.database_id,db.[name] AS [Database Name], db.recovery_model_desc AS [Recovery Model], db.log_reuse_wait_desc AS [Log Reuse Wait Description], ls.cntr_value AS [Log Size (KB)], lu.cntr_value AS [Log Used (KB)],CAST(CAST(lu.cntr_value AS FLOAT) / CAST(ls.cntr_value AS FLOAT)AS DECIMAL(18,2)) * 100 AS [Log Used %], db.[compatibility_level] AS [DB Compatibility Level], db.page_verify_option_desc AS [Page Verify Option], db.is_auto_create_stats_on, db.is_auto_update_stats_on,db.is_auto_update_stats_async_on, db.is_parameterization_forced, db.snapshot_isolation_state_desc, db.is_read_committed_snapshot_on,db.is_auto_close_on, db.is_auto_shrink_on FROM sys.databases AS db WITH (NOLOCK) INNER JOIN sys.dm_os_performance_counters AS lu WITH (NOLOCK) ON db.name = lu.instance_name INNER JOIN sys.dm_os_performance_counters AS ls WITH (NOLOCK) ON db.name = ls.instance_name WHERE lu.counter_name LIKE N'Log File(s) Used Size (KB)%' AND ls.counter_name LIKE N'Log File(s) Size (KB)%' AND ls.cntr_value > 0 OPTION (RECOMPILE);"))
            {

                // Any exception while reading a row, such as GetString on a NULL name or a failed
                // conversion, is caught and ignored; a Database added and fields assigned before
                // the failure keep their new values, and the loop moves to the next row.
                try
                {
					string dbName = r.GetString(1);
                    Database d = s.GetDatabaseByName(dbName);
                    if (d == null)
                    {
                        d = new Database{Name = dbName};
                        s.Databases.Add(d);
                    }
                    // Id is assigned only in this method, so Database objects created by the other
                    // queries get no Id from their own rows.
                    d.Id = Convert.ToInt32(r[0]);
                    d.RecoveryModel = Convert.ToString(r[2]);
                    d.LogReuseWaitDescription = Convert.ToString(r[3]);
                    d.LogSizeKb = Convert.ToInt64(r[4]);
                    d.LogUsedKb = Convert.ToInt64(r[5]);
                    d.LogUsedPct = Convert.ToDecimal(r[6]);
                    d.CompatibilityLevel = Convert.ToInt32(r[7]);
                    d.PageVerifyOption = Convert.ToString(r[8]);
                    d.IsAutoCreateStatsOn = Convert.ToBoolean(r[9]);
                    d.IsAutoUpdateStatsOn = Convert.ToBoolean(r[10]);
                    d.IsAutoUpdateStatsAsyncOn = Convert.ToBoolean(r[11]);
                    d.IsParameterizationForced = Convert.ToBoolean(r[12]);
                    d.SnapshotIsolationStateDesc = Convert.ToString(r[13]);
                    d.IsReadCommittedSnapshotOn = Convert.ToBoolean(r[14]);
                    d.IsAutoCloseOn = Convert.ToBoolean(r[15]);
                    d.IsAutoShrinkOn = Convert.ToBoolean(r[16]);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Runs inside the given database by prefixing USE with the bracket-quoted name, then lists
        /// missing-index suggestions ordered by estimated advantage; each row becomes a
        /// MissingIndex on that database.
        /// </summary>
        private void QueryMissingIndexes(Database d)
        {
            // index_advantage is user_seeks times avg_total_user_cost times avg_user_impact as a
            // fraction: 200 seeks at cost 2.5 with 40 percent impact give 200 * 2.5 * 0.4 =
            // 200.00. The join to sys.partitions yields a row for each matching partition, and
            // DISTINCT removes rows that are fully identical.
            foreach (IDataRecord r in DbUtil.GetRows("use " + QuoteName(d.Name) + "; " + @"SELECT DISTINCT CONVERT(decimal(18,2), user_seeks * avg_total_user_cost * (avg_user_impact * 0.01)) AS [index_advantage], migs.last_user_seek, mid.[statement] AS [Database.Schema.Table],mid.equality_columns, mid.inequality_columns, mid.included_columns,migs.unique_compiles, migs.user_seeks, migs.avg_total_user_cost, migs.avg_user_impact,OBJECT_NAME(mid.object_id) AS [Table Name], p.rows AS [Table Rows] FROM sys.dm_db_missing_index_group_stats AS migs WITH (NOLOCK) INNER JOIN sys.dm_db_missing_index_groups AS mig WITH (NOLOCK) ON migs.group_handle = mig.index_group_handle INNER JOIN sys.dm_db_missing_index_details AS mid WITH (NOLOCK) ON mig.index_handle = mid.index_handle INNER JOIN sys.partitions AS p WITH (NOLOCK) ON p.object_id = mid.object_id ORDER BY index_advantage DESC OPTION (RECOMPILE);"))
            {

                MissingIndex indx = new MissingIndex
                {
                    IndexAdvantage = Convert.ToDecimal(r[0]),
                    LastUserSeek = DateTime.Parse("" + r[1]), 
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

                d.MissingIndexes.Add(indx);
            }
        }

        /// <summary>
        /// Merges per-file I/O stall figures from sys.dm_io_virtual_file_stats; there is no
        /// database filter, so every database with file stats, including ones QueryDatabaseFiles
        /// filtered out, is added to s.Databases.
        /// </summary>
        private void QueryIoStalls(SqlServer s)
        {
            // Each average divides by 1.0 plus the count, so a file with no reads or writes yields
            // 0 instead of a division by zero: 500 ms over 99 reads gives 500 / 100 = 5.0.
            foreach (IDataRecord r in DbUtil.GetRows(@"SELECT DB_NAME(fs.database_id) AS [Database Name], mf.physical_name, io_stall_read_ms, num_of_reads,CAST(io_stall_read_ms/(1.0 + num_of_reads) AS NUMERIC(10,1)) AS [avg_read_stall_ms],io_stall_write_ms, num_of_writes,CAST(io_stall_write_ms/(1.0+num_of_writes) AS NUMERIC(10,1)) AS [avg_write_stall_ms],io_stall_read_ms + io_stall_write_ms AS [io_stalls], num_of_reads + num_of_writes AS [total_io],CAST((io_stall_read_ms + io_stall_write_ms)/(1.0 + num_of_reads + num_of_writes) AS NUMERIC(10,1)) AS [avg_io_stall_ms] FROM sys.dm_io_virtual_file_stats(null,null) AS fs INNER JOIN sys.master_files AS mf WITH (NOLOCK) ON fs.database_id = mf.database_id AND fs.[file_id] = mf.[file_id] ORDER BY avg_io_stall_ms DESC OPTION (RECOMPILE);"))
            {

                string dbName = Convert.ToString(r[0]);
                Database d = s.GetDatabaseByName(dbName);
                if (d == null)
                {
                    d = new Database {Name = dbName};
                    s.Databases.Add(d);
                }

                // Files are matched by physical name to the entries QueryDatabaseFiles created; a
                // file not found gets a new DatabaseFile holding only the path and the stall
                // fields.
                DatabaseFile f = d.GetDatabaseFileByPhysicalName(Convert.ToString(r[1]));
                if (f == null)
                {
                    f = new DatabaseFile();
                    d.Files.Add(f);
                }
                f.PhysicalName = Convert.ToString(r[1]);
                // The stall and count columns are bigint in SQL but go through Convert.ToInt32,
                // which throws OverflowException once a value passes 2147483647.
                f.IoStallReadMs = Convert.ToInt32(r[2]);
                f.NumReads = Convert.ToInt32(r[3]);
                f.AvgReadStallMs = Convert.ToDecimal(r[4]);
                f.IoStallWriteMs = Convert.ToInt32(r[5]);
                f.NumWrites = Convert.ToInt32(r[6]);
                f.AvgWriteStallMs = Convert.ToDecimal(r[7]);
                f.IoStallMs = Convert.ToInt32(r[8]);
                f.TotalIo = Convert.ToInt32(r[9]);
                f.AvgIoStallMs = Convert.ToDecimal(r[10]);
            }
        }

        /// <summary>
        /// Attributes cached-plan worker time to databases through the dbid plan attribute and
        /// records each database's total and share; databases are looked up by name or added.
        /// </summary>
        private void QueryDatabaseCpu(SqlServer s)
        {
            // The WHERE on DatabaseID is applied before the windowed SUM, so CPUPercent is a share
            // of the remaining databases only: totals of 300 and 100 give 75.00 and 25.00.
            foreach (IDataRecord r in DbUtil.GetRows(@"WITH DB_CPU_Stats AS (SELECT DatabaseID, DB_Name(DatabaseID) AS [DatabaseName], SUM(total_worker_time) AS [CPU_Time_Ms]  FROM sys.dm_exec_query_stats AS qs  CROSS APPLY (SELECT CONVERT(int, value) AS [DatabaseID]               FROM sys.dm_exec_plan_attributes(qs.plan_handle)               WHERE attribute = N'dbid') AS F_DB  GROUP BY DatabaseID) SELECT ROW_NUMBER() OVER(ORDER BY [CPU_Time_Ms] DESC) AS [row_num],        DatabaseName, [CPU_Time_Ms],        CAST([CPU_Time_Ms] * 1.0 / SUM([CPU_Time_Ms]) OVER() * 100.0 AS DECIMAL(5, 2)) AS [CPUPercent] FROM DB_CPU_Stats WHERE DatabaseID > 4 AND DatabaseID <> 32767 ORDER BY row_num OPTION (RECOMPILE);"))
            {

                string dbName = Convert.ToString(r[1]);
                Database d = s.GetDatabaseByName(dbName);
                if (d == null)
                {
                    d = new Database {Name = dbName};
                    s.Databases.Add(d);
                }
                d.CpuTimeMs = Convert.ToInt64(r[2]);
                d.CpuPercent = Convert.ToDecimal(r[3]); 
            }
        }

        /// <summary>
        /// Records bytes read plus written per database in MB and its share of the total; with no
        /// filter, system databases are added too when missing.
        /// </summary>
        private void QueryDatabaseIo(SqlServer s)
        {
            // SUM of bytes divided by the integer 1048576 is integer division before the DECIMAL
            // cast, so 3670016 bytes give 3.00, not 3.50; I/O Percent divides by the sum over all
            // rows.
            foreach (IDataRecord r in DbUtil.GetRows(@"WITH Aggregate_IO_Statistics AS (SELECT DB_NAME(database_id) AS [Database Name], CAST(SUM(num_of_bytes_read + num_of_bytes_written)/1048576 AS DECIMAL(12, 2)) AS io_in_mb FROM sys.dm_io_virtual_file_stats(NULL, NULL) AS [DM_IO_STATS] GROUP BY database_id) SELECT ROW_NUMBER() OVER(ORDER BY io_in_mb DESC) AS [I/O Rank], [Database Name], io_in_mb AS [Total I/O (MB)],        CAST(io_in_mb/ SUM(io_in_mb) OVER() * 100.0 AS DECIMAL(5,2)) AS [I/O Percent] FROM Aggregate_IO_Statistics ORDER BY [I/O Rank] OPTION (RECOMPILE);"))
            {

                string dbName = Convert.ToString(r[1]);
                Database d = s.GetDatabaseByName(dbName);
                if (d == null)
                {
                    d = new Database {Name = dbName};
                    s.Databases.Add(d);
                }
                d.TotalIoMb = Convert.ToDecimal(r[2]);
                d.IoPct = Convert.ToDecimal(r[3]); 
            }
        }

        /// <summary>
        /// Lists wait types from sys.dm_os_wait_stats after excluding a fixed set of types, keeping
        /// the largest ones until they cover about 99 percent of the remaining wait time.
        /// </summary>
        private void QueryWaits(SqlServer s)
        {
            // The self-join on W2.rn <= W1.rn gives each row its running total; HAVING keeps a row
            // while the total before it is under 99, so with shares 60, 30, 9.5 and 0.5 the fourth
            // row, whose prior total is 99.5, is dropped.
            foreach (IDataRecord r in DbUtil.GetRows(@"WITH Waits AS (SELECT wait_type, wait_time_ms / 1000. AS wait_time_s,100. * wait_time_ms / SUM(wait_time_ms) OVER() AS pct,ROW_NUMBER() OVER(ORDER BY wait_time_ms DESC) AS rn FROM sys.dm_os_wait_stats WITH (NOLOCK) WHERE wait_type NOT IN (N'CLR_SEMAPHORE',N'LAZYWRITER_SLEEP',N'RESOURCE_QUEUE',N'SLEEP_TASK', N'SLEEP_SYSTEMTASK',N'SQLTRACE_BUFFER_FLUSH',N'WAITFOR', N'LOGMGR_QUEUE',N'CHECKPOINT_QUEUE', N'REQUEST_FOR_DEADLOCK_SEARCH',N'XE_TIMER_EVENT',N'BROKER_TO_FLUSH',N'BROKER_TASK_STOP',N'CLR_MANUAL_EVENT', N'CLR_AUTO_EVENT',N'DISPATCHER_QUEUE_SEMAPHORE', N'FT_IFTS_SCHEDULER_IDLE_WAIT', N'XE_DISPATCHER_WAIT', N'XE_DISPATCHER_JOIN', N'SQLTRACE_INCREMENTAL_FLUSH_SLEEP', N'ONDEMAND_TASK_QUEUE', N'BROKER_EVENTHANDLER', N'SLEEP_BPOOL_FLUSH')) SELECT W1.wait_type, CAST(W1.wait_time_s AS DECIMAL(12, 2)) AS wait_time_s, CAST(W1.pct AS DECIMAL(12, 2)) AS pct,CAST(SUM(W2.pct) AS DECIMAL(12, 2)) AS running_pct FROM Waits AS W1 INNER JOIN Waits AS W2 ON W2.rn <= W1.rn GROUP BY W1.rn, W1.wait_type, W1.wait_time_s, W1.pct HAVING SUM(W2.pct) - W1.pct < 99 OPTION (RECOMPILE);"))
            {
                // TimeSeconds is wait_time_ms divided by 1000. and cast to DECIMAL(12,2), so 12345
                // ms becomes 12.35.
                Wait w = new Wait
                {
                    Type = Convert.ToString(r[0]),
                    TimeSeconds = Convert.ToDecimal(r[1]),
                    Percentage = Convert.ToDecimal(r[2])
                };
                s.Waits.Add(w);
            }
        }

        /// <summary>
        /// Splits total wait time into signal and resource parts as percentages: 1000 ms of waits
        /// with 200 ms of signal wait give 20.00 and 80.00; a total of zero makes SQL Server raise
        /// a divide-by-zero error.
        /// </summary>
        private void QuerySignalWaits(SqlServer s)
        {
            foreach (IDataRecord r in DbUtil.GetRows(@"SELECT CAST(100.0 * SUM(signal_wait_time_ms) / SUM (wait_time_ms) AS NUMERIC(20,2)) AS [%signal (cpu) waits],CAST(100.0 * SUM(wait_time_ms - signal_wait_time_ms) / SUM (wait_time_ms) AS NUMERIC(20,2)) AS [%resource waits] FROM sys.dm_os_wait_stats WITH (NOLOCK) OPTION (RECOMPILE)"))
            {

                s.SignalWaitsPct = Convert.ToDecimal(r[0]);
                s.ResourceWaitsPct = Convert.ToDecimal(r[1]);
            }
        }

        /// <summary>
        /// Counts sessions per login for session ids above 50, largest count first, adding one
        /// LogonEvent per login.
        /// </summary>
        private void QueryLogons(SqlServer s)
        {
            foreach (IDataRecord r in DbUtil.GetRows(@"SELECT login_name, COUNT(session_id) AS [session_count] FROM sys.dm_exec_sessions WITH (NOLOCK) WHERE session_id > 50	GROUP BY login_name ORDER BY COUNT(session_id) DESC OPTION (RECOMPILE);"))
            {
                LogonEvent le = new LogonEvent
                {
                    AccountName = Convert.ToString(r[0]),
                    Count = Convert.ToInt32(r[1])
                };
                s.Logons.Add(le);
            }
        }

        /// <summary>
        /// Averages task counters over schedulers with id under 255; AVG over integer columns
        /// returns an integer in SQL, so 3 and 4 average to 3.
        /// </summary>
        private void QueryTaskCounts(SqlServer s)
        {
            foreach (IDataRecord r in DbUtil.GetRows(@"SELECT AVG(current_tasks_count) AS [Avg Task Count], AVG(runnable_tasks_count) AS [Avg Runnable Task Count],AVG(pending_disk_io_count) AS [AvgPendingDiskIOCount] FROM sys.dm_os_schedulers WITH (NOLOCK) WHERE scheduler_id < 255 OPTION (RECOMPILE);"))
            {
                s.TaskAvgCount = Convert.ToInt32(r[0]);
                s.TaskAvgRunnableTaskCount = Convert.ToInt32(r[1]);
                s.TaskAvgRunnableTaskCount = Convert.ToInt32(r[2]);
            }
        }

        /// <summary>
        /// Reads up to 256 scheduler-monitor records from the ring buffer, newest record id first,
        /// and adds one Utilization per record holding the SQL Server process percentage and an
        /// event time.
        /// </summary>
        private void QueryCpuUtilizations(SqlServer s)
        {
            // @ts_now is the current tick count in milliseconds, and each event time is GETDATE
            // minus the gap to it: with @ts_now 1000000 and a record timestamp of 940000, the
            // event lies 60000 ms, one minute, before now.
            foreach (IDataRecord r in DbUtil.GetRows(@"DECLARE @ts_now bigint; SET @ts_now = (SELECT cpu_ticks / CONVERT(float, cpu_ticks_in_ms) FROM sys.dm_os_sys_info WITH (NOLOCK)); SELECT TOP(256) SQLProcessUtilization AS [SQL Server Process CPU Utilization], SystemIdle AS [System Idle Process],                100 - SystemIdle - SQLProcessUtilization AS [Other Process CPU Utilization],                DATEADD(ms, -1 * (@ts_now - [timestamp]), GETDATE()) AS [Event Time] FROM ( 	  SELECT record.value('(./Record/@id)[1]', 'int') AS record_id, 			record.value('(./Record/SchedulerMonitorEvent/SystemHealth/SystemIdle)[1]', 'int') 			AS [SystemIdle], 			record.value('(./Record/SchedulerMonitorEvent/SystemHealth/ProcessUtilization)[1]', 			'int') 			AS [SQLProcessUtilization], [timestamp] 	  FROM ( 			SELECT [timestamp], CONVERT(xml, record) AS [record] 			FROM sys.dm_os_ring_buffers WITH (NOLOCK)			WHERE ring_buffer_type = N'RING_BUFFER_SCHEDULER_MONITOR' 			AND record LIKE '%<SystemHealth>%') AS x 	  ) AS y ORDER BY record_id DESC OPTION (RECOMPILE);"))
            {
                object x1 = r[0];
                object x2 = r[1];
                object x3 = r[2];
                object x4 = r[3];

                // Only the SQL process percentage from column 0 and the event time from column 3
                // go into the Utilization.
                Utilization u = new Utilization
                {
                    UtilizationPct = Convert.ToInt32(r[0]),
                    EventTime = DateTime.Parse("" + r[3])
                };
                s.CpuUtilizationHistory.Add(u);
            }
        }

        /// <summary>
        /// Collects the 50 largest single-use ad hoc or prepared compiled plans, ordered by plan
        /// size, with their statement text.
        /// </summary>
        private void QueryLargeQueries(SqlServer s)
        {
            
            foreach (IDataRecord r in DbUtil.GetRows(@"SELECT TOP(50) [text] AS [QueryText], cp.objtype, cp.size_in_bytes FROM sys.dm_exec_cached_plans AS cp WITH (NOLOCK) CROSS APPLY sys.dm_exec_sql_text(plan_handle) WHERE cp.cacheobjtype = N'Compiled Plan' AND cp.objtype IN (N'Adhoc', N'Prepared') AND cp.usecounts = 1 ORDER BY cp.size_in_bytes DESC OPTION (RECOMPILE);"))
            {

                Query q = new Query {Text = Convert.ToString(r[0]), Type = Convert.ToString(r[1]), SizeBytes = Convert.ToInt32(r[2])};
                s.LargeQueries.Add(q);
            }
        }

        /// <summary>
        /// Lists the tables of one database by name after switching to it with USE; creation dates
        /// are parsed from their text form.
        /// </summary>
        private void QueryDatabaseTables(Database d)
        {
            foreach (IDataRecord r in DbUtil.GetRows("use " + QuoteName(d.Name) + "; " + @"SELECT [name], create_date, lock_on_bulk_load, is_replicated, has_replication_filter FROM sys.tables WITH (NOLOCK) ORDER BY [name] OPTION (RECOMPILE);"))
            {
                DatabaseTable dt = new DatabaseTable
                {
                    Name = Convert.ToString(r[0]),
                    CreationDate = DateTime.Parse("" + r[1]),
                    LockOnBulkLoad = Convert.ToBoolean(r[2]),
                    IsReplicated = Convert.ToBoolean(r[3]), 
                    HasReplicationFilter = Convert.ToBoolean(r[4])
                };
                d.Tables.Add(dt);
            }
        }

        /// <summary>
        /// Lists statistics tied to indexes on user tables, with row counts from partition stats,
        /// oldest statistics date first.
        /// </summary>
        private void QueryDatabaseStatistics(Database d)
        {
            // The join to sys.dm_db_partition_stats on object and index id gives one row per
            // partition of each index.
            foreach (IDataRecord r in DbUtil.GetRows("use " + QuoteName(d.Name) + "; " + @"SELECT o.name, i.name AS [Index Name],        STATS_DATE(i.[object_id], i.index_id) AS [Statistics Date],       s.auto_created, s.no_recompute, s.user_created, st.row_count FROM sys.objects AS o WITH (NOLOCK) INNER JOIN sys.indexes AS i WITH (NOLOCK) ON o.[object_id] = i.[object_id] INNER JOIN sys.stats AS s WITH (NOLOCK) ON i.[object_id] = s.[object_id] AND i.index_id = s.stats_id INNER JOIN sys.dm_db_partition_stats AS st WITH (NOLOCK) ON o.[object_id] = st.[object_id] AND i.[index_id] = st.[index_id] WHERE o.[type] = 'U' ORDER BY STATS_DATE(i.[object_id], i.index_id) ASC OPTION (RECOMPILE)"))
            {
                DatabaseStatistic ds = new DatabaseStatistic
                {
                    Name = Convert.ToString(r[0]),
                    IndexName = Convert.ToString(r[1]),
                    StatisticDate = r.IsDBNull(2) ? DateTime.MinValue : DateTime.Parse("" + r[2]),
                    AutoCreated = Convert.ToBoolean(r[3]),
                    NoRecompute = Convert.ToBoolean(r[4]),
                    UserCreated = Convert.ToBoolean(r[5]),
                    RowCount = Convert.ToInt32(r[6])
                };
                d.Statistics.Add(ds);
            }
        }

        /// <summary>
        /// Reads fragmentation for indexes of the current database with more than 1500 pages,
        /// scanned in LIMITED mode, most fragmented first; each row becomes a new DatabaseIndex.
        /// </summary>
        private void QueryDatabaseIndexFragmentation(Database d)
        {
            foreach (IDataRecord r in DbUtil.GetRows("use " + QuoteName(d.Name) + "; " + @"SELECT DB_NAME(database_id) AS [Database Name], OBJECT_NAME(ps.OBJECT_ID) AS [Object Name], i.name AS [Index Name], ps.index_id, index_type_desc,avg_fragmentation_in_percent, fragment_count, page_count FROM sys.dm_db_index_physical_stats(DB_ID(),NULL, NULL, NULL ,N'LIMITED') AS ps INNER JOIN sys.indexes AS i WITH (NOLOCK) ON ps.[object_id] = i.[object_id] AND ps.index_id = i.index_id WHERE database_id = DB_ID() AND page_count > 1500 ORDER BY avg_fragmentation_in_percent DESC OPTION (RECOMPILE)"))
            {

                DatabaseIndex di = new DatabaseIndex
                {
                    DatabaseName = Convert.ToString(r[0]),
                    TableName = Convert.ToString(r[1]),
                    IndexName = Convert.ToString(r[2]),
                    Id = Convert.ToInt32(r[3]),
                    IndexType = Convert.ToString(r[4]),
                    AverageFragmentationPct = Convert.ToDecimal(r[5]),
                    FragmentCount = Convert.ToInt32(r[6]),
                    PageCount = Convert.ToInt32(r[7])
                };
                d.Indexes.Add(di);
            }
        }

        /// <summary>
        /// Merges read and write counts into DatabaseIndex entries matched by table name and index
        /// id, so it must run after QueryDatabaseIndexFragmentation to update those entries;
        /// indexes not found, such as those with 1500 pages or fewer, are added with only name, id
        /// and usage figures.
        /// </summary>
        private void QueryDatabaseIndexUsage(Database d)
        {
            // Reads is user_seeks plus user_scans plus user_lookups: 10 seeks, 5 scans and 2
            // lookups give 17; Writes is user_updates.
            foreach (IDataRecord r in DbUtil.GetRows("use " + QuoteName(d.Name) + "; " + @"SELECT OBJECT_NAME(s.[object_id]) AS [ObjectName], i.name AS [IndexName], i.index_id,	   user_seeks + user_scans + user_lookups AS [Reads], s.user_updates AS [Writes],  	   i.type_desc AS [IndexType], i.fill_factor AS [FillFactor] FROM sys.dm_db_index_usage_stats AS s WITH (NOLOCK) INNER JOIN sys.indexes AS i WITH (NOLOCK) ON s.[object_id] = i.[object_id] WHERE OBJECTPROPERTY(s.[object_id],'IsUserTable') = 1 AND i.index_id = s.index_id AND s.database_id = DB_ID() ORDER BY user_seeks + user_scans + user_lookups DESC OPTION (RECOMPILE)"))
            {

                var tableName = Convert.ToString(r[0]);
                var indexName = Convert.ToString(r[1]);
                var id = Convert.ToInt32(r[2]);
                DatabaseIndex idx = d.GetDatabaseIndexByTableAndId(tableName, id);
                if (idx == null)
                {
                    idx = new DatabaseIndex {TableName = tableName, Id = id, IndexName = indexName};
                    d.Indexes.Add(idx);
                }
                idx.Reads = Convert.ToInt32(r[3]);
                idx.Writes = Convert.ToInt32(r[4]);
                idx.FillFactor = Convert.ToInt32(r[6]);
            }
        }

        /// <summary>
        /// Takes up to 30 of the latest full backups (type 'D') recorded in msdb for the database
        /// the USE prefix selected, skipping entries with zero duration or zero size.
        /// </summary>
        private void QueryDatabaseRecentFullBackups(Database d)
        {
            // DB_NAME(DB_ID()) resolves to the database chosen by USE, which ties these msdb rows
            // to d; backup_size divided by 1048576 and converted to BIGINT turns 157286400 bytes
            // into 150 MB.
            foreach (IDataRecord r in DbUtil.GetRows("use " + QuoteName(d.Name) + "; " + @"SELECT TOP (30) bs.server_name, bs.database_name AS [Database Name], CONVERT (BIGINT, bs.backup_size / 1048576 ) AS [Uncompressed Backup Size (MB)], DATEDIFF (SECOND, bs.backup_start_date, bs.backup_finish_date) AS [Backup Elapsed Time (sec)],bs.backup_finish_date AS [Backup Finish Date] FROM msdb.dbo.backupset AS bs WITH (NOLOCK) WHERE DATEDIFF (SECOND, bs.backup_start_date, bs.backup_finish_date) > 0 AND bs.backup_size > 0 AND bs.type = 'D'  AND database_name = DB_NAME(DB_ID()) ORDER BY bs.backup_finish_date DESC OPTION (RECOMPILE)"))
            {
                DatabaseBackup db = new DatabaseBackup
                {
                    UncompressedSizeMb = Convert.ToInt32(r[2]),
                    ElapsedTimeSeconds = Convert.ToInt32(r[3]), 
                    FinishDate = Convert.ToDateTime(r[4])
                };
                d.RecentFullBackups.Add(db);
            }
        }

        /// <summary>
        /// Averages full-backup sizes per month over the last 12 months for the database selected
        /// by USE.
        /// </summary>
        private void QueryDatabaseMonthlyFullBackups(Database d)
        {
            // Grouping is by month number only, so backups from the same calendar month a year
            // apart that both fall inside the window share one group.
            foreach (IDataRecord r in DbUtil.GetRows("use " + QuoteName(d.Name) + "; " + @"SELECT [database_name] AS [Database], DATEPART(month,[backup_start_date]) AS [Month], CAST(AVG([backup_size]/1024/1024) AS DECIMAL(15,2)) AS [Backup Size (MB)]  FROM msdb.dbo.backupset WITH (NOLOCK) WHERE [database_name] = DB_NAME(DB_ID()) AND [type] = 'D' AND backup_start_date >= DATEADD(MONTH, -12, GETDATE()) GROUP BY [database_name],DATEPART(mm,[backup_start_date]) OPTION (RECOMPILE)"))
            {

                // The average arrives as DECIMAL(15,2), and Convert.ToInt32 rounds it to the
                // nearest integer with ties to even, so 12.50 becomes 12 and 13.50 becomes 14.
                DatabaseBackup db = new DatabaseBackup {Month = Convert.ToInt32(r[1]), UncompressedSizeMb = Convert.ToInt32(r[2])};
                d.MonthlyFullBackups.Add(db);
            }
        }


        /// <summary>
        /// Runs the whole collection against the given connection and returns the filled SqlServer;
        /// progress reaches parent through UpdateStatus as message, step and total.
        /// </summary>
        public SqlServer CollectData(string connectionString, SqlServerCollector parent)
        {
            // Every query method reads through DbUtil, so this must be set before the first
            // DoQuery.
            DbUtil.ConnectionString = connectionString;

            // HostComputer is created up front so the Windows and hardware queries find it in
            // place.
            SqlServer s = new SqlServer {HostComputer = new Computer()};

            // runTotal is 18 plus 7 per database; the first status updates use a total of 100
            // because the database count is known only after files and I/O stalls are read.
            int listLength = 18;
            int numServerQueries = 7;
            int step = 0;

            parent.UpdateStatus("Detected SQL Server 2005 ", step, 100);
            // step++ passes 0 and then increments, so both opening messages report step 0 and the
            // I/O stall message reports 1.
            parent.UpdateStatus("Beginning Collection", step++, 100);
            
            DoQuery(s, parent, QueryLargeQueries);
            // QueryDatabaseFiles runs before QueryIoStalls so stall figures merge into the file
            // entries it creates.
            DoQuery(s, parent, QueryDatabaseFiles);
            
            parent.UpdateStatus("Querying I/O Stalls", step++, 100);
            
            DoQuery(s, parent, QueryIoStalls);

            // The count covers databases created by the file and I/O stall queries; with 3 of them
            // runTotal is 18 + 3 * 7 = 39. Databases added by the later property, CPU or I/O
            // queries are not in this count but are still visited by the loop below, which starts
            // after those queries.
            int numDatabases = s.Databases.Count;
            int runTotal = listLength + (numDatabases*numServerQueries);
            parent.Status.DatabaseCount = numDatabases; 

            parent.UpdateStatus("Querying Install Date", step++, runTotal);
            DoQuery(s, parent, QueryInstallDate);

            parent.UpdateStatus("Querying Server Properties", step++, runTotal);
            DoQuery(s, parent, QueryServerProperties);

            parent.UpdateStatus("Querying Windows Properties", step++, runTotal);
            DoQuery(s, parent, QueryWindowsProperties);

            parent.UpdateStatus("Querying Hardware Properties", step++, runTotal);
            DoQuery(s, parent, QueryHardwareProperties);

            parent.UpdateStatus("Querying Processor", step++, runTotal);
            // Comes after QueryHardwareProperties because it only names Cpu entries that query
            // added.
            DoQuery(s, parent, QueryProcessor);

            parent.UpdateStatus("Querying Instance Configuration Settings", step++, runTotal);
            DoQuery(s, parent, QueryInstanceConfigurationSettings);

            parent.UpdateStatus("Querying Database Properties", step++, runTotal);
            DoQuery(s, parent, QueryDatabaseProperties);

            parent.UpdateStatus("Querying Database CPU", step++, runTotal);
            DoQuery(s, parent, QueryDatabaseCpu);

            parent.UpdateStatus("Querying Database I/O", step++, runTotal);
            DoQuery(s, parent, QueryDatabaseIo);

            parent.UpdateStatus("Querying Waits", step++, runTotal);
            DoQuery(s, parent, QueryWaits);

            parent.UpdateStatus("Querying Signal Waits", step++, runTotal);
            DoQuery(s, parent, QuerySignalWaits);

            parent.UpdateStatus("Querying Logons", step++, runTotal);
            DoQuery(s, parent, QueryLogons);

            parent.UpdateStatus("Querying Task Counts", step++, runTotal);
            DoQuery(s, parent, QueryTaskCounts);

            parent.UpdateStatus("Querying CPU Utilization", step++, runTotal);
            DoQuery(s, parent, QueryCpuUtilizations);

            parent.UpdateStatus("Querying Jobs", step++, runTotal);
            DoQuery(s, parent, QueryJobs);

            // Each database gets its queries in sequence; QueryDatabaseIndexFragmentation runs
            // before QueryDatabaseIndexUsage so usage figures land on the entries fragmentation
            // created.
            foreach (Database d in s.Databases)
            {
                // The status text puts the raw name in brackets without the escaping QuoteName
                // applies, so it is for display only.
                parent.UpdateStatus("Querying [" + d.Name + "] Tables", step++, runTotal);
                DoQuery(d, parent, QueryDatabaseTables);
                
                parent.UpdateStatus("Querying [" + d.Name + "] Statistics", step++, runTotal);
                DoQuery(d, parent, QueryDatabaseStatistics);

                parent.UpdateStatus("Querying [" + d.Name + "] Index Fragmentation", step++, runTotal);
                DoQuery(d, parent, QueryDatabaseIndexFragmentation);

                parent.UpdateStatus("Querying [" + d.Name + "] Index Usage", step++, runTotal);
                DoQuery(d, parent, QueryDatabaseIndexUsage);

                parent.UpdateStatus("Querying [" + d.Name + "] Recent Full Backups", step++, runTotal);
                DoQuery(d, parent, QueryDatabaseRecentFullBackups);

                parent.UpdateStatus("Querying [" + d.Name + "] Monthly Full Backups", step++, runTotal);
                DoQuery(d, parent, QueryDatabaseMonthlyFullBackups);

                parent.UpdateStatus("Querying [" + d.Name + "] Missing Indexes", step++, runTotal);
                DoQuery(d, parent, QueryMissingIndexes);

                parent.UpdateStatus("Querying [" + d.Name + "] Stored Procedures", step++, runTotal);
                DoQuery(d, parent, QueryStoredProcedures);
            }

            return s;
        }
    }
}
