/*
 * Gathers a diagnostic snapshot of a SQL Server 2008 instance into one NetworkAssessment.SqlServer
 * object by running a fixed series of catalog, DMV and registry queries. CollectData stores the
 * connection string on the shared DbUtil, then calls each private Query method through DoQuery,
 * handing it either the server object or, in the per-database pass, one Database, so each method
 * fills only its own part. Many methods find a Database or DatabaseFile by name, id or physical
 * path and create it when absent, so later queries merge into entries made by earlier ones. Call
 * order matters: file and I/O queries discover the databases, hardware runs before processor
 * naming, and fragmentation runs before index usage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using NetworkAssessment;
using SqlServerCollectorDll.Data;

namespace SqlServerCollectorDll
{
        /// <summary>
        /// Version-specific collector: every query below is written against the SQL Server 2008
        /// catalog views and DMVs, and the results are mapped by column position, so the SELECT
        /// lists and the r[n] indexes must change together.
        /// </summary>
        internal class SqlServer2008Collector : SqlServerCollector
    {
        /// <summary>
        /// Makes a database name fit inside the square brackets of "use [{0}]" by doubling each
        /// closing bracket, so "a]b" becomes "a]]b" and stays one identifier. A null name becomes
        /// an empty string rather than throwing.
        /// </summary>
        private static string EscapeName(string name)
        {
            return (name ?? string.Empty).Replace("]", "]]");
        }

        /// <summary>
        /// Sets the server name and install date from the row of one fixed login sid, taking that
        /// login's createdate as the install date.
        /// </summary>
        private void QueryInstallDate(SqlServer s)
        {
            const string sql = @"SELECT @@SERVERNAME AS [Server Name], createdate AS [SQL Server Install Date] FROM sys.syslogins WITH (NOLOCK)
WHERE [sid] = 0x010100000000000512000000;";
            // Expects one row; if more came back, the last row's values would be the ones kept.
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                s.Server = Convert.ToString(r[0]);
                // The value is turned into text and parsed back, so it must be a non-null date;
                // DateTime.Parse needs the text in the current culture's format, which is the
                // format the concatenation produces.
                s.InstallDate = DateTime.Parse("" + r[1]);
            }
        }

        /// <summary>
        /// Copies SERVERPROPERTY values onto the server object in one pass; each r[n] index matches
        /// the position of that column in the SELECT list.
        /// </summary>
        private void QueryServerProperties(SqlServer s)
        {
            const string sql = @"SELECT SERVERPROPERTY('MachineName') AS [MachineName], SERVERPROPERTY('ServerName') AS [ServerName],SERVERPROPERTY('InstanceName') AS [Instance], 
SERVERPROPERTY('IsClustered') AS [IsClustered], SERVERPROPERTY('ComputerNamePhysicalNetBIOS') AS [ComputerNamePhysicalNetBIOS], SERVERPROPERTY('Edition') AS [Edition], SERVERPROPERTY('ProductLevel') AS [ProductLevel], SERVERPROPERTY('ProductVersion') AS [ProductVersion], SERVERPROPERTY('ProcessID') AS [ProcessID],
SERVERPROPERTY('Collation') AS [Collation], SERVERPROPERTY('IsFullTextInstalled') AS [IsFullTextInstalled], SERVERPROPERTY('IsIntegratedSecurityOnly') AS [IsIntegratedSecurityOnly];";
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                s.MachineName = Convert.ToString(r[0]);
                // SERVERPROPERTY('InstanceName') is NULL on a default instance, and
                // Convert.ToString turns that NULL into an empty string here.
                s.Instance = Convert.ToString(r[2]);
                s.IsClustered = Convert.ToString(r[3]);
                s.NetBiosName = Convert.ToString(r[4]);
                s.Edition = Convert.ToString(r[5]);
                s.ProductLevel = Convert.ToString(r[6]);
                s.Version = Convert.ToString(r[7]);
                // Convert.ToInt32 and Convert.ToBoolean need non-null values; a NULL column makes
                // these conversions throw instead of yielding a default.
                s.ProcessId = Convert.ToInt32(r[8]);
                s.Collation = Convert.ToString(r[9]);
                s.IsFullTextInstalled = Convert.ToBoolean(r[10]);
                s.IsIntegratedSecurityOnly = Convert.ToBoolean(r[11]);
            }
        }

        /// <summary>
        /// Reads Windows version details from the host registry through xp_regread, one value per
        /// query, then the default domain and the system root. Each query is independent, so a
        /// value with no row simply leaves its property unchanged.
        /// </summary>
        private void QueryWindowsProperties(SqlServer s)
        {
            const string sql1 =
                @"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'CurrentVersion'";
            // xp_regread returns the value name in column 0 and its data in column 1, which is why
            // each loop reads r[1].
            foreach (IDataRecord r in DbUtil.GetRows(sql1))
            {
                s.WindowsRelease = Convert.ToString(r[1]);
            }

            const string sql2 =
                @"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'CSDVersion'";
            foreach (IDataRecord r in DbUtil.GetRows(sql2))
            {
                s.ServicePack = Convert.ToString(r[1]);
            }

            const string sql3 =
                @"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'ProductName'";
            foreach (IDataRecord r in DbUtil.GetRows(sql3))
            {
                s.WindowsSku = Convert.ToString(r[1]);
            }

            const string sql4 =
                @"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SYSTEM\CurrentControlSet\Control\Nls\Language',N'InstallLanguage'";
            foreach (IDataRecord r in DbUtil.GetRows(sql4))
            {
                s.OsLanguageVersion = Convert.ToString(r[1]);
            }

            // Makes sure the host computer exists before the domain and OS details are hung on it;
            // CollectData already creates one, so this covers direct calls.
            if (s.HostComputer == null)
            {
                s.HostComputer = new Computer();
            }
            const string sql5 = "select DEFAULT_DOMAIN()";
            foreach (IDataRecord r in DbUtil.GetRows(sql5))
            {
                // A fresh Domain object is built for each row and replaces any earlier one on the
                // host computer.
                Domain d = new Domain();
                d.Name = Convert.ToString(r[0]);
                s.HostComputer.Domain = d;
            }

            // Created only when absent, so an OS object already attached by earlier code keeps its
            // other fields and only SystemDir is set.
            if (s.HostComputer.Os == null)
            {
                s.HostComputer.Os = new NetworkAssessment.OperatingSystem();
            }
            const string sqlOsDir = @"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'SystemRoot'";

            foreach (IDataRecord r in DbUtil.GetRows(sqlOsDir))
            {
                s.HostComputer.Os.SystemDir = Convert.ToString(r[1]);
            }
        }

        /// <summary>
        /// Lists the SQL Server related Windows services from sys.dm_server_services and replaces
        /// the host computer's whole service list with the result.
        /// </summary>
        private void QueryServices(SqlServer s)
        {
            if (s.HostComputer == null)
            {
                s.HostComputer = new Computer();
            }
            const string sql =
                @"SELECT servicename, startup_type_desc, status_desc, last_startup_time, service_account, is_clustered, cluster_nodename FROM sys.dm_server_services WITH (NOLOCK) OPTION (RECOMPILE);";
            List<WindowsService> services = new List<WindowsService>();
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                // Only the first five columns are mapped; the start time is parsed from text, so
                // it needs a non-null value that DateTime.Parse accepts.
                WindowsService ws = new WindowsService()
                                        {
                                            Name = Convert.ToString(r[0]),
                                            StartMode = Convert.ToString(r[1]),
                                            Status = Convert.ToString(r[2]),
                                            LastStartupTime = DateTime.Parse(""+r[3]),
                                            ServiceAccount = Convert.ToString(r[4])
                                        };


                services.Add(ws);
            }
            // The list is assigned whole rather than merged, so calling this twice keeps only the
            // second result.
            s.HostComputer.WindowsServices = services;
        }
        
        

        /// <summary>
        /// Reads one NumaNode per row of sys.dm_os_nodes; the node reserved for the dedicated admin
        /// connection is filtered out in the WHERE clause, so only regular nodes are listed.
        /// </summary>
        private void QueryNumaNodes(SqlServer s)
        {
            List<NumaNode> numaNodes = new List<NumaNode>();
            const string sql =
                @"SELECT node_id, node_state_desc, memory_node_id, online_scheduler_count,
        active_worker_count, avg_load_balance FROM sys.dm_os_nodes WITH (NOLOCK) WHERE node_state_desc <> N'ONLINE DAC' OPTION (RECOMPILE);";
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                NumaNode n = new NumaNode()
                                 {
                                     Id = Convert.ToInt32(r[0]),
                                     NodeState = Convert.ToString(r[1]),
                                     MemoryNodeId = Convert.ToInt32(r[2]),
                                     OnlineScheduleCount = Convert.ToInt32(r[3]),
                                     ActiveWorkerCount = Convert.ToInt32(r[4]),
                                     AverageLoadBalance = Convert.ToInt32(r[5])
                                 };
                numaNodes.Add(n);
            }

            // Replaces any earlier node list on the server rather than adding to it.
            s.NumaNodes = numaNodes;
        }

        /// <summary>
        /// Adds CPU, RAM and start-time details from sys.dm_os_sys_info. Physical CPU count is
        /// integer division of logical CPUs by the hyperthread ratio, so 16 logical CPUs at ratio 8
        /// give 2; memory is bytes divided by 1048576, so 17179869184 bytes give 16384 MB.
        /// </summary>
        private void QueryHardwareProperties(SqlServer s)
        {
            const string sql =
                @"SELECT cpu_count AS [Logical CPU Count], hyperthread_ratio AS [Hyperthread Ratio],
cpu_count/hyperthread_ratio AS [Physical CPU Count], physical_memory_in_bytes/1048576 AS [Physical Memory (MB)], sqlserver_start_time, affinity_type_desc
FROM sys.dm_os_sys_info WITH (NOLOCK) OPTION (RECOMPILE);";
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                // One Cpu entry is added per returned row, with the physical count stored as text
                // in Cores; running this method again would append another entry.
                Cpu cpu = new Cpu()
                              {
                                  HyperthreadRatio = Convert.ToInt32(r[1]),
                                  Cores = Convert.ToString(r[2])??""
                              };
                // Needs HostComputer set beforehand, which CollectData does when it builds the
                // server object.
                s.HostComputer.Cpus.Add(cpu);
                s.HostComputer.Ram = Convert.ToString(r[3]);
                s.StartTime = DateTime.Parse(""+r[4]);
            }
        }

        /// <summary>
        /// Reads the model name of processor 0 from the registry and writes it onto every Cpu
        /// already in the list. It must run after QueryHardwareProperties; on an empty list the
        /// name is read but stored nowhere.
        /// </summary>
        private void QueryProcessor(SqlServer s)
        {
            const string sql =
                @"EXEC xp_instance_regread 'HKEY_LOCAL_MACHINE', 'HARDWARE\DESCRIPTION\System\CentralProcessor\0','ProcessorNameString'";
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                string model = Convert.ToString(r[1]);

                foreach (Cpu cpu in s.HostComputer.Cpus)
                {
                    cpu.Name = model;
                }
            }
        }

        /// <summary>
        /// Appends every sys.configurations row, ordered by name; value and value_in_use come back
        /// as sql_variant and are converted to int here.
        /// </summary>
        private void QueryInstanceConfigurationSettings(SqlServer s)
        {
            const string sql =
                @"SELECT name, value, value_in_use, [description]
FROM sys.configurations WITH (NOLOCK) ORDER BY name OPTION (RECOMPILE)";
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                ConfigurationValue configurationValue = new ConfigurationValue()
                                                            {
                                                                Name = Convert.ToString(r[0]),
                                                                Value = Convert.ToInt32(r[1]),
                                                                ValueInUse = Convert.ToInt32(r[2]),
                                                                Description = Convert.ToString(r[3])
                                                            };
                s.InstanceConfigurationValues.Add(configurationValue);
            }
        }

        /// <summary>
        /// Builds the first view of databases and their files from sys.master_files. AND binds
        /// tighter than OR, so the filter reads (id &gt; 4 and id not 32767) or id = 2: user
        /// databases plus tempdb. Size is in 8 KB pages, so dividing by 128 gives MB; 1280 pages
        /// become 10 MB.
        /// </summary>
        private void QueryDatabaseFiles(SqlServer s)
        {
            const string sql = @"SELECT DB_NAME([database_id])AS [Database Name], [file_id], name, physical_name, 
        type_desc, state_desc, CONVERT( bigint, size/128.0) AS [Total Size in MB]
FROM sys.master_files WITH (NOLOCK)
WHERE [database_id] > 4 AND [database_id] <> 32767 OR [database_id] = 2
ORDER BY DB_NAME([database_id]) OPTION (RECOMPILE)";
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                string dbName = Convert.ToString(r[0]);
                // Find-or-create by name: the first row for a database creates its entry, and
                // later rows for that database add files to the same entry.
                Database sqlDb = s.GetDatabaseByName(dbName);
                if (sqlDb == null)
                {
                    sqlDb = new Database() { Name = dbName };
                    s.Databases.Add(sqlDb);
                }
                DatabaseFile file = new DatabaseFile()
                                        {
                                            Id = Convert.ToInt32(r[1]),
                                            Name = Convert.ToString(r[2]),
                                            PhysicalName = Convert.ToString(r[3]),
                                            Type = Convert.ToString(r[4]),
                                            State = Convert.ToString(r[5]),
                                            TotalSizeMb = Convert.ToInt32(r[6])
                                        };
                sqlDb.Files.Add(file);
            }
        }

        /// <summary>
        /// Adds volume details to each data file via sys.dm_os_volume_stats. This query has no
        /// database filter, so it can add entries for databases the file query skipped. Free space
        /// is rounded to three decimals before multiplying, so 250 of 1000 bytes gives 0.250 and
        /// then 25.000.
        /// </summary>
        private void QueryVolumes(SqlServer s)
        {
            const string sql =
                @"SELECT DB_NAME(f.database_id) AS [DatabaseName], f.file_id, vs.volume_mount_point, vs.total_bytes, vs.available_bytes, CAST(CAST(vs.available_bytes AS FLOAT)/
        CAST(vs.total_bytes AS FLOAT) AS DECIMAL(18,3)) * 100 AS [Space Free %]
        FROM sys.master_files AS f WITH (NOLOCK)
        CROSS APPLY sys.dm_os_volume_stats(f.database_id, f.file_id) AS vs
        ORDER BY f.database_id OPTION (RECOMPILE)";
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                string dbName = Convert.ToString(r[0]);
                Database sqlDb = s.GetDatabaseByName(dbName);
                if (sqlDb == null)
                {
                    sqlDb = new Database() { Name = dbName };
                    s.Databases.Add(sqlDb);
                }

                // Files are matched by file_id within the database; an unmatched file is added as
                // an otherwise blank entry that carries only volume fields.
                DatabaseFile file = sqlDb.GetDatabaseFileById(Convert.ToInt32(r[1]));
                if (file == null)
                {
                    file = new DatabaseFile();
                    sqlDb.Files.Add(file);
                }

                file.VolumeMountPoint = Convert.ToString(r[2]);
                file.VolumeTotalBytes = Convert.ToInt64(r[3]);
                file.VolumeAvailableBytes = Convert.ToInt64(r[4]);
                file.VolumeSpaceFreePct = Convert.ToDecimal(r[5]);
            }
        }

        /// <summary>
        /// Fills per-database settings and log usage by joining sys.databases to two performance
        /// counters whose instance_name equals the database name. Databases with a zero log size
        /// are filtered out. Log used % is used over size rounded to two places then times 100, so
        /// 512 of 2048 KB gives 25.00.
        /// </summary>
        private void QueryDatabaseProperties(SqlServer s)
        {
            const string sql = @"SELECT db.database_id,db.[name] AS [Database Name], db.recovery_model_desc AS [Recovery Model], db.log_reuse_wait_desc AS [Log Reuse Wait Description], 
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
AND ls.cntr_value > 0 OPTION (RECOMPILE);";
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                int id = Convert.ToInt32(r[0]);
                // GetString needs a non-null string column; database names from sys.databases
                // satisfy that.
                string dbName = r.GetString(1);
                Database sqlDb = s.GetDatabaseByName(dbName);
                if (sqlDb == null)
                {
                    sqlDb = new Database() { Name = dbName };
                    s.Databases.Add(sqlDb);
                }
                // This is the step that records the database id on an entry the file queries
                // created only by name.
                sqlDb.Id = id;
                sqlDb.RecoveryModel = Convert.ToString(r[2]);
                sqlDb.LogReuseWaitDescription = Convert.ToString(r[3]);
                sqlDb.LogSizeKb = Convert.ToInt64(r[4]);
                sqlDb.LogUsedKb = Convert.ToInt64(r[5]);
                sqlDb.LogUsedPct = Convert.ToDecimal(r[6]);
                sqlDb.CompatibilityLevel = Convert.ToInt32(r[7]);
                sqlDb.PageVerifyOption = Convert.ToString(r[8]);
                sqlDb.IsAutoCreateStatsOn = Convert.ToBoolean(r[9]);
                sqlDb.IsAutoUpdateStatsOn = Convert.ToBoolean(r[10]);
                sqlDb.IsAutoUpdateStatsAsyncOn = Convert.ToBoolean(r[11]);
                sqlDb.IsParameterizationForced = Convert.ToBoolean(r[12]);
                sqlDb.SnapshotIsolationStateDesc = Convert.ToString(r[13]);
                sqlDb.IsReadCommittedSnapshotOn = Convert.ToBoolean(r[14]);
                sqlDb.IsAutoCloseOn = Convert.ToBoolean(r[15]);
                sqlDb.IsAutoShrinkOn = Convert.ToBoolean(r[16]);
                sqlDb.IsCdcEnabled = Convert.ToBoolean(r[17]);
            }
        }

        /// <summary>
        /// Lists missing-index suggestions after switching to the database with "use". The
        /// advantage score is seeks times average cost times impact as a fraction, so 100 seeks at
        /// cost 2.5 with 40 impact give 100.00. The join to sys.partitions yields a row per
        /// partition, which DISTINCT collapses.
        /// </summary>
        private void QueryMissingIndexes(Database d)
        {
            const string sql = @"use [{0}]; SELECT DISTINCT CONVERT(decimal(18,2), user_seeks * avg_total_user_cost * (avg_user_impact * 0.01)) AS [index_advantage], migs.last_user_seek, mid.[statement] AS [Database.Schema.Table],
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
            // The database name is escaped before it goes into the bracketed "use" so a name
            // containing "]" still selects that one database.
            foreach (IDataRecord r in DbUtil.GetRows(string.Format(sql, EscapeName(d.Name))))
            {
                MissingIndex mi = new MissingIndex()
                                      {
                                          IndexAdvantage = Convert.ToDecimal(r[0]),
                                          LastUserSeek = DateTime.Parse(""+r[1]),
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
                d.MissingIndexes.Add(mi);
            }
        }

        /// <summary>
        /// Adds I/O stall figures to each file from sys.dm_io_virtual_file_stats. Averages divide
        /// by 1.0 plus the operation count so a file with no reads gives 0 instead of a
        /// divide-by-zero; 500 ms over 99 reads gives 500 / 100 = 5.0.
        /// </summary>
        private void QueryIoStalls(SqlServer s)
        {
            const string sql = @"SELECT DB_NAME(fs.database_id) AS [Database Name], mf.physical_name, io_stall_read_ms, num_of_reads, 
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
                string dbName = Convert.ToString(r[0]);
                Database sqlDb = s.GetDatabaseByName(dbName);
                if (sqlDb == null)
                {
                    sqlDb = new Database() { Name = dbName };
                    s.Databases.Add(sqlDb);
                }
                // Files are matched here by physical path rather than by id, so this merges into
                // entries from QueryDatabaseFiles, and creates one when the path is new.
                DatabaseFile sqlDbFile = sqlDb.GetDatabaseFileByPhysicalName(Convert.ToString(r[1]));
                if (sqlDbFile == null)
                {
                    sqlDbFile = new DatabaseFile();
                    sqlDb.Files.Add(sqlDbFile);
                }
                sqlDbFile.PhysicalName = Convert.ToString(r[1]);

                sqlDbFile.IoStallReadMs = Convert.ToInt32(r[2]);
                sqlDbFile.NumReads = Convert.ToInt32(r[3]);
                sqlDbFile.AvgReadStallMs = Convert.ToDecimal(r[4]);
                sqlDbFile.IoStallWriteMs = Convert.ToInt32(r[5]);
                sqlDbFile.NumWrites = Convert.ToInt32(r[6]);
                sqlDbFile.AvgWriteStallMs = Convert.ToDecimal(r[7]);
                sqlDbFile.IoStallMs = Convert.ToInt32(r[8]);
                sqlDbFile.TotalIo = Convert.ToInt32(r[9]);
                sqlDbFile.AvgIoStallMs = Convert.ToDecimal(r[10]);
            }
        }

        /// <summary>
        /// Adds total CPU time and share per database. Each cached plan's dbid attribute assigns
        /// its worker time to a database; ids 4 and below and 32767 are excluded, so the share is
        /// among user databases only. A database with 300 of 1200 total gets 25.00 percent.
        /// </summary>
        private void QueryDatabaseCpu(SqlServer s)
        {
            const string sql = @"WITH DB_CPU_Stats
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

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                // Column 0 is only the rank; the name is in column 1, so the mapping starts there.
                string dbName = Convert.ToString(r[1]);
                Database sqlDb = s.GetDatabaseByName(dbName);
                if (sqlDb == null)
                {
                    sqlDb = new Database() { Name = dbName };
                    s.Databases.Add(sqlDb);
                }
                sqlDb.CpuTimeMs = Convert.ToInt64(r[2]);
                sqlDb.CpuPercent = Convert.ToDecimal(r[3]);
            }
        }

        /// <summary>
        /// Adds total I/O and share per database. The byte sum is integer-divided by 1048576 before
        /// the cast to decimal, so 3,000,000 bytes become 2 and then 2.00; the percent is each
        /// database's share of the summed MB.
        /// </summary>
        private void QueryDatabaseIo(SqlServer s)
        {
            const string sql = @"WITH Aggregate_IO_Statistics
AS
(SELECT DB_NAME(database_id) AS [Database Name], 
 CAST(SUM(num_of_bytes_read + num_of_bytes_written)/1048576 AS DECIMAL(12, 2)) AS io_in_mb
 FROM sys.dm_io_virtual_file_stats(NULL, NULL) AS [DM_IO_STATS]
 GROUP BY database_id)
SELECT 
ROW_NUMBER() OVER(ORDER BY io_in_mb DESC) AS [I/O Rank], [Database Name], io_in_mb AS [Total I/O (MB)],
       CAST(io_in_mb/ SUM(io_in_mb) OVER() * 100.0 AS DECIMAL(5,2)) AS [I/O Percent]
FROM Aggregate_IO_Statistics
ORDER BY [I/O Rank] OPTION (RECOMPILE);";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                string dbName = Convert.ToString(r[1]);
                Database sqlDb = s.GetDatabaseByName(dbName);
                if (sqlDb == null)
                {
                    sqlDb = new Database() { Name = dbName };
                    s.Databases.Add(sqlDb);
                }
                sqlDb.TotalIoMb = Convert.ToDecimal(r[2]);
                sqlDb.IoPct = Convert.ToDecimal(r[3]);

            }
        }

        /// <summary>
        /// Collects the top wait types after dropping the listed idle and background waits. The
        /// self-join gives a running total in rank order, and HAVING keeps a row while the total
        /// before it is under 99: with shares 60, 30, 8, 1.5, 0.5 the first four stay (98 before
        /// the fourth) and the fifth goes (99.5 before it).
        /// </summary>
        private void QueryWaits(SqlServer s)
        {
            const string sql =
                @"WITH Waits
AS (SELECT wait_type, wait_time_ms / 1000. AS wait_time_s,
100. * wait_time_ms / SUM(wait_time_ms) OVER() AS pct,
ROW_NUMBER() OVER(ORDER BY wait_time_ms DESC) AS rn
FROM sys.dm_os_wait_stats WITH (NOLOCK)
WHERE wait_type NOT IN (N'CLR_SEMAPHORE',N'LAZYWRITER_SLEEP',N'RESOURCE_QUEUE',N'SLEEP_TASK',
                        N'SLEEP_SYSTEMTASK',N'SQLTRACE_BUFFER_FLUSH',N'WAITFOR', N'LOGMGR_QUEUE',N'CHECKPOINT_QUEUE', 
                        N'REQUEST_FOR_DEADLOCK_SEARCH',N'XE_TIMER_EVENT',N'BROKER_TO_FLUSH',N'BROKER_TASK_STOP',N'CLR_MANUAL_EVENT',
                        N'CLR_AUTO_EVENT',N'DISPATCHER_QUEUE_SEMAPHORE', N'FT_IFTS_SCHEDULER_IDLE_WAIT', 
                        N'XE_DISPATCHER_WAIT', N'XE_DISPATCHER_JOIN', N'SQLTRACE_INCREMENTAL_FLUSH_SLEEP',
                        N'ONDEMAND_TASK_QUEUE', N'BROKER_EVENTHANDLER', N'SLEEP_BPOOL_FLUSH')) 
SELECT W1.wait_type, 
CAST(W1.wait_time_s AS DECIMAL(12, 2)) AS wait_time_s, 
CAST(W1.pct AS DECIMAL(12, 2)) AS pct,
CAST(SUM(W2.pct) AS DECIMAL(12, 2)) AS running_pct
FROM Waits AS W1
INNER JOIN Waits AS W2
ON W2.rn <= W1.rn
GROUP BY W1.rn, W1.wait_type, W1.wait_time_s, W1.pct
HAVING SUM(W2.pct) - W1.pct < 99 OPTION (RECOMPILE);";
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                // Only the type, seconds and percentage are kept; the running percentage in column
                // 3 is used by the query's own filter.
                Wait w = new Wait()
                             {
                                 Type = Convert.ToString(r[0]),
                                 TimeSeconds = Convert.ToDecimal(r[1]),
                                 Percentage = Convert.ToDecimal(r[2])
                             };
                s.Waits.Add(w);
            }
        }

        /// <summary>
        /// Splits all recorded wait time into signal and resource parts; the two add up to 100, so
        /// 2000 ms of signal wait in 10000 ms total gives 20.00 and 80.00.
        /// </summary>
        private void QuerySignalWaits(SqlServer s)
        {
            const string sql =
                @"SELECT CAST(100.0 * SUM(signal_wait_time_ms) / SUM (wait_time_ms) AS NUMERIC(20,2)) AS [%signal (cpu) waits],
CAST(100.0 * SUM(wait_time_ms - signal_wait_time_ms) / SUM (wait_time_ms) AS NUMERIC(20,2)) AS [%resource waits]
FROM sys.dm_os_wait_stats WITH (NOLOCK) OPTION (RECOMPILE)";
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                s.SignalWaitsPct = Convert.ToDecimal(r[0]);
                s.ResourceWaitsPct = Convert.ToDecimal(r[1]);
            }
        }

        /// <summary>
        /// Counts sessions per login; session ids above 50 are taken as user sessions, ordered from
        /// the busiest login down.
        /// </summary>
        private void QueryLogons(SqlServer s)
        {
            const string sql =
                @"SELECT login_name, COUNT(session_id) AS [session_count] 
FROM sys.dm_exec_sessions WITH (NOLOCK)
WHERE session_id > 50
	GROUP BY login_name ORDER BY COUNT(session_id) DESC OPTION (RECOMPILE);";
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                LogonEvent l = new LogonEvent()
                                   {
                                       AccountName = Convert.ToString(r[0]),
                                       Count = Convert.ToInt32(r[1])
                                   };
                s.Logons.Add(l);
            }
        }

        /// <summary>
        /// Averages task, runnable task and pending disk I/O counts over the schedulers with ids
        /// below 255. AVG over integer columns returns an integer, so the averages arrive already
        /// rounded down.
        /// </summary>
        private void QueryTaskCounts(SqlServer s)
        {
            const string sql =
                @"SELECT AVG(current_tasks_count) AS [Avg Task Count], AVG(runnable_tasks_count) AS [Avg Runnable Task Count],
AVG(pending_disk_io_count) AS [AvgPendingDiskIOCount]
FROM sys.dm_os_schedulers WITH (NOLOCK)
WHERE scheduler_id < 255 OPTION (RECOMPILE);";
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                s.TaskAvgCount = Convert.ToInt32(r[0]);
                s.TaskAvgRunnableTaskCount = Convert.ToInt32(r[1]);
                s.TaskAvgRunnableTaskCount = Convert.ToInt32(r[2]);
            }
        }

        private void QueryCpuUtilizations(SqlServer s)
        {
            const string sql =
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
                // Only the SQL Server process share and the event time are kept from each record.
                Utilization util = new Utilization()
                                       {
                                           UtilizationPct = Convert.ToInt32(r[0]),
                                           EventTime = DateTime.Parse(""+r[3])
                                       };
                s.CpuUtilizationHistory.Add(util);
            }
        }

        /// <summary>
        /// Adds available memory, page file, cache and memory state to the host computer; kilobytes
        /// are integer-divided by 1024, so 1,500 KB shows as 1 MB.
        /// </summary>
        private void QuerySystemMemory(SqlServer s)
        {
            const string sql =
                @"SELECT total_physical_memory_kb/1024 AS [Physical Memory (MB)],
       available_physical_memory_kb/1024 AS [Available Memory (MB)],
       total_page_file_kb/1024 AS [Total Page File (MB)], 
	   available_page_file_kb/1024 AS [Available Page File (MB)], 
	   system_cache_kb/1024 AS [System Cache (MB)],
       system_memory_state_desc AS [System Memory State]
FROM sys.dm_os_sys_memory WITH (NOLOCK) OPTION (RECOMPILE)";
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                // Total RAM is left as set by QueryHardwareProperties; this method writes only the
                // other memory fields.
                s.HostComputer.RamAvailableMb = Convert.ToInt32(r[1]);
                s.HostComputer.PageFileMb = Convert.ToInt32(r[2]);
                s.HostComputer.PageFileAvailableMb = Convert.ToInt32(r[3]);
                s.HostComputer.SystemCacheMb = Convert.ToInt32(r[4]);
                s.HostComputer.SystemMemoryState = Convert.ToString(r[5]);
            }
        }

        /// <summary>
        /// Copies the SQL Server process memory view onto the server; kilobyte counts are narrowed
        /// to int and the two low-memory bit flags become booleans.
        /// </summary>
        private void QueryProcessMemory(SqlServer s)
        {
            const string sql =
                @"SELECT physical_memory_in_use_kb/1024 AS [SQL Server Memory Usage (MB)], 
      large_page_allocations_kb, locked_page_allocations_kb, page_fault_count, 
	   memory_utilization_percentage, available_commit_limit_kb, 
	   process_physical_memory_low, process_virtual_memory_low
FROM sys.dm_os_process_memory WITH (NOLOCK) OPTION (RECOMPILE)";
            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                s.MemoryUsageMb = Convert.ToInt32(r[0]);
                s.LargePageAllocationsKb = Convert.ToInt32(r[1]);
                s.LockedPageAllocationsKb = Convert.ToInt32(r[2]);
                s.PageFaultCount = Convert.ToInt32(r[3]);
                s.MemoryUtilizationPercentage = Convert.ToInt32(r[4]);
                s.AvailableCommitLimitKb = Convert.ToInt32(r[5]);
                s.ProcessPhysicalMemoryLow = Convert.ToBoolean(r[6]);
                s.ProcessVirtualMemoryLow = Convert.ToBoolean(r[7]);
            }
        }

        /// <summary>
        /// Keeps the 50 largest single-use ad hoc or prepared plans by size, with their text, type
        /// and byte size.
        /// </summary>
        private void QueryLargeQueries(SqlServer s)
        {
            const string sql =
               @"SELECT TOP(50) [text] AS [QueryText], cp.objtype, cp.size_in_bytes 
FROM sys.dm_exec_cached_plans AS cp WITH (NOLOCK)
CROSS APPLY sys.dm_exec_sql_text(plan_handle)
WHERE cp.cacheobjtype = N'Compiled Plan' 
AND cp.objtype IN (N'Adhoc', N'Prepared') 
AND cp.usecounts = 1
ORDER BY cp.size_in_bytes DESC OPTION (RECOMPILE);";

            foreach (IDataRecord r in DbUtil.GetRows(sql))
            {
                Query q = new Query()
                              {
                                  Text = Convert.ToString(r[0]),
                                  Type = Convert.ToString(r[1]),
                                  SizeBytes = Convert.ToInt32(r[2])
                              };
                s.LargeQueries.Add(q);
            }
        }

        /// <summary>
        /// Lists every user table of one database after switching to it with "use", in name order.
        /// </summary>
        private void QueryDatabaseTables(Database d)
        {
            const string sql = @"use [{0}]; SELECT [name], create_date, lock_on_bulk_load, is_replicated, has_replication_filter,
       is_tracked_by_cdc, lock_escalation_desc
 FROM sys.tables WITH (NOLOCK) ORDER BY [name] OPTION (RECOMPILE);";

            foreach (IDataRecord r in DbUtil.GetRows(string.Format(sql, EscapeName(d.Name))))
            {
                DatabaseTable table = new DatabaseTable()
                                          {
                                              Name = Convert.ToString(r[0]),
                                              CreationDate = DateTime.Parse(""+r[1]),
                                              LockOnBulkLoad = Convert.ToBoolean(r[2]),
                                              IsReplicated = Convert.ToBoolean(r[3]),
                                              HasReplicationFilter = Convert.ToBoolean(r[4]),
                                              IsTrackedByCdc = Convert.ToBoolean(r[5]),
                                              LockEscalation = Convert.ToString(r[6])
                                          };
                d.Tables.Add(table);
            }
        }

        /// <summary>
        /// Lists statistics on user tables with their last update and row counts. STATS_DATE can be
        /// NULL, which is stored as DateTime.MinValue; ascending order puts those NULLs first, then
        /// the oldest dates.
        /// </summary>
        private void QueryDatabaseStatistics(Database d)
        {
            const string sql = @"use [{0}]; SELECT o.name, i.name AS [Index Name],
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
ORDER BY STATS_DATE(i.[object_id], i.index_id) ASC OPTION (RECOMPILE)";
            foreach (IDataRecord r in DbUtil.GetRows(string.Format(sql, EscapeName(d.Name))))
            {
                // The local s here is a DatabaseStatistic, not the server; the database being
                // filled is d.
                DatabaseStatistic s = new DatabaseStatistic()
                                          {
                                              Name = Convert.ToString(r[0]),
                                              IndexName = Convert.ToString(r[1]),
                                              StatisticDate = r.IsDBNull(2)? DateTime.MinValue: DateTime.Parse(""+r[2]),
                                              AutoCreated = Convert.ToBoolean(r[3]),
                                              NoRecompute = Convert.ToBoolean(r[4]),
                                              UserCreated = Convert.ToBoolean(r[5]),
                                              RowCount = Convert.ToInt32(r[6])
                                          };
                d.Statistics.Add(s);
            }
        }

        /// <summary>
        /// Lists indexes of the current database holding more than 1500 pages, most fragmented
        /// first, using the LIMITED scan mode of sys.dm_db_index_physical_stats. These entries are
        /// the ones QueryDatabaseIndexUsage later merges read and write counts into.
        /// </summary>
        private void QueryDatabaseIndexFragmentation(Database d)
        {
            const string sql = @"use [{0}]; SELECT DB_NAME(database_id) AS [Database Name], OBJECT_NAME(ps.OBJECT_ID) AS [Object Name], 
i.name AS [Index Name], ps.index_id, index_type_desc,
avg_fragmentation_in_percent, fragment_count, page_count
FROM sys.dm_db_index_physical_stats(DB_ID(),NULL, NULL, NULL ,N'LIMITED') AS ps
INNER JOIN sys.indexes AS i WITH (NOLOCK)
ON ps.[object_id] = i.[object_id] 
AND ps.index_id = i.index_id
WHERE database_id = DB_ID()
AND page_count > 1500
ORDER BY avg_fragmentation_in_percent DESC OPTION (RECOMPILE)";
            foreach (IDataRecord r in DbUtil.GetRows(string.Format(sql, EscapeName(d.Name))))
            {
                DatabaseIndex index = new DatabaseIndex()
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
                d.Indexes.Add(index);
            }
        }

        /// <summary>
        /// Merges usage counts into the index list by table name and index id, creating an entry
        /// when fragmentation did not list the index (for example one under 1500 pages). Reads are
        /// seeks plus scans plus lookups, so 10, 5 and 2 give 17.
        /// </summary>
        private void QueryDatabaseIndexUsage(Database d)
        {
            const string sql = @"use [{0}]; SELECT OBJECT_NAME(s.[object_id]) AS [ObjectName], i.name AS [IndexName], i.index_id,	
	   user_seeks + user_scans + user_lookups AS [Reads],   
	   s.user_updates AS [Writes],  
	   i.type_desc AS [IndexType], i.fill_factor AS [FillFactor]
FROM sys.dm_db_index_usage_stats AS s WITH (NOLOCK)
INNER JOIN sys.indexes AS i WITH (NOLOCK)
ON s.[object_id] = i.[object_id]
WHERE OBJECTPROPERTY(s.[object_id],'IsUserTable') = 1
AND i.index_id = s.index_id
AND s.database_id = DB_ID()
ORDER BY user_seeks + user_scans + user_lookups DESC OPTION (RECOMPILE)";
            foreach (IDataRecord r in DbUtil.GetRows(string.Format(sql, EscapeName(d.Name))))
            {
                string tableName = Convert.ToString(r[0]);
                string indexName = Convert.ToString(r[1]);
                int indexId = Convert.ToInt32(r[2]);
                DatabaseIndex index = d.GetDatabaseIndexByTableAndId(tableName, indexId);
                if (index == null)
                {
                    index = new DatabaseIndex()
                                {
                                    TableName = tableName,
                                    Id = indexId,
                                    IndexName = indexName
                                };
                    d.Indexes.Add(index);
                }

                // Counts and fill factor are written whether the entry was found or just created,
                // so a second call overwrites rather than adds.
                index.Reads = Convert.ToInt32(r[3]);
                index.Writes = Convert.ToInt32(r[4]);
                index.FillFactor = Convert.ToInt32(r[6]);
            }
        }

        /// <summary>
        /// Reads the 30 latest full backups ('D') of this database from msdb. The "use" matters
        /// because DB_NAME(DB_ID()) names the current database. Only backups with positive size and
        /// duration count; the ratio is size over compressed size, so 1000 MB compressed to 250 MB
        /// gives 4.00.
        /// </summary>
        private void QueryDatabaseRecentFullBackups(Database d)
        {
            const string sql = @"use [{0}]; SELECT TOP (30) bs.server_name, bs.database_name AS [Database Name], 
CONVERT (BIGINT, bs.backup_size / 1048576 ) AS [Uncompressed Backup Size (MB)],CONVERT (BIGINT, bs.compressed_backup_size / 1048576 ) AS [Compressed Backup Size (MB)],CONVERT (NUMERIC (20,2), (CONVERT (FLOAT, bs.backup_size) / CONVERT (FLOAT, bs.compressed_backup_size))) AS [Compression Ratio], DATEDIFF (SECOND, bs.backup_start_date, bs.backup_finish_date) AS [Backup Elapsed Time (sec)],bs.backup_finish_date AS [Backup Finish Date]
FROM msdb.dbo.backupset AS bs WITH (NOLOCK)
WHERE DATEDIFF (SECOND, bs.backup_start_date, bs.backup_finish_date) > 0 
AND bs.backup_size > 0
AND bs.type = 'D' 
AND database_name = DB_NAME(DB_ID())
ORDER BY bs.backup_finish_date DESC OPTION (RECOMPILE)";

            foreach (IDataRecord r in DbUtil.GetRows(string.Format(sql, EscapeName(d.Name))))
            {
                DatabaseBackup backup = new DatabaseBackup()
                                            {
                                                UncompressedSizeMb = Convert.ToInt32(r[2]),
                                                CompressedSizeMb = Convert.ToInt32(r[3]),
                                                CompressionRatio = Convert.ToDecimal(r[4]),
                                                ElapsedTimeSeconds = Convert.ToInt32(r[5]),
                                                FinishDate = Convert.ToDateTime(r[6])
                                            };
                d.RecentFullBackups.Add(backup);
            }
        }

        /// <summary>
        /// Averages full backups of the last twelve months per month number; sizes are divided down
        /// to MB before averaging, and each result row becomes one entry with its month.
        /// </summary>
        private void QueryDatabaseMonthlyFullBackups(Database d)
        {
            const string sql = @"use [{0}]; SELECT [database_name] AS [Database], DATEPART(month,[backup_start_date]) AS [Month],
CAST(AVG([backup_size]/1024/1024) AS DECIMAL(15,2)) AS [Backup Size (MB)],
CAST(AVG([compressed_backup_size]/1024/1024) AS DECIMAL(15,2)) AS [Compressed Backup Size (MB)],
CAST(AVG([backup_size]/[compressed_backup_size]) AS DECIMAL(15,2)) AS [Compression Ratio]
FROM msdb.dbo.backupset WITH (NOLOCK)
WHERE [database_name] = DB_NAME(DB_ID()) 
AND [type] = 'D' 
AND backup_start_date >= DATEADD(MONTH, -12, GETDATE())
GROUP BY [database_name],DATEPART(mm,[backup_start_date]) OPTION (RECOMPILE)";

            foreach (IDataRecord r in DbUtil.GetRows(string.Format(sql, EscapeName(d.Name))))
            {
                DatabaseBackup backup = new DatabaseBackup()
                                            {
                                                Month = Convert.ToInt32(r[1]),
                                                UncompressedSizeMb = Convert.ToInt32(r[2]),
                                                CompressedSizeMb = Convert.ToInt32(r[3]),
                                                CompressionRatio = Convert.ToDecimal(r[4])
                                            };
                d.MonthlyFullBackups.Add(backup);
            }
        }

        /// <summary>
        /// Runs the whole collection against one connection string and returns the filled server
        /// object. The connection string is stored on DbUtil as shared state, so it must be set
        /// before any query runs; the host computer is created up front for the methods that write
        /// to it without checking.
        /// </summary>
        public NetworkAssessment.SqlServer CollectData(string connectionString, SqlServerCollector parent)
        {
            DbUtil.ConnectionString = connectionString;
            NetworkAssessment.SqlServer s = new NetworkAssessment.SqlServer
                                                {
                                                    HostComputer = new Computer()
                                                };
            /*
             * Base is 24 queries. 
             * Each DB is 7 more queries.
             */
            int adjustQueryCount = 24;
            int perDbAdjustCount = 7;
            int i = 1;
            // The total stays 100 until the database count is known after the file and I/O stall
            // queries.
            parent.UpdateStatus("Detected SQL Server 2008 ", i++, 100);
            parent.UpdateStatus("Beginning Collection", i++, 100);
            DoQuery(s, parent, QueryLargeQueries);
            DoQuery(s, parent, QueryDatabaseFiles);
            parent.UpdateStatus("Querying I/O Stalls", i++, 100);
            DoQuery(s, parent, QueryIoStalls);
            // Databases are counted after the two discovery queries; with 5 databases the total is
            // 24 + 5 × 7 = 59. Databases added by later queries still get the per-database pass
            // but are not part of this total.
            int dbCount = s.Databases.Count;
            int totalCount = adjustQueryCount + (dbCount * perDbAdjustCount);

            parent.Status.DatabaseCount = dbCount;
            parent.UpdateStatus("Querying Install Date", i++, totalCount);
            DoQuery(s, parent, QueryInstallDate);
            parent.UpdateStatus("Querying Server Properties", i++, totalCount);
            DoQuery(s, parent, QueryServerProperties);
            parent.UpdateStatus("Querying Windows Properties", i++, totalCount);
            DoQuery(s, parent, QueryWindowsProperties);
            parent.UpdateStatus("Querying Services", i++, totalCount);
            DoQuery(s, parent, QueryServices);
            parent.UpdateStatus("Querying Numa Nodes", i++, totalCount);
            DoQuery(s, parent, QueryNumaNodes);
            parent.UpdateStatus("Querying Hardware Properties", i++, totalCount);
            DoQuery(s, parent, QueryHardwareProperties);
            parent.UpdateStatus("Querying Processor", i++, totalCount);
            // Processor naming has to follow the hardware query, which is where the Cpu entries
            // are added.
            DoQuery(s, parent, QueryProcessor);
            parent.UpdateStatus("Querying Instance Configuration Settings", i++, totalCount);
            DoQuery(s, parent, QueryInstanceConfigurationSettings);
            parent.UpdateStatus("Querying Volumes", i++, totalCount);
            DoQuery(s, parent, QueryVolumes);
            parent.UpdateStatus("Querying Database Properties", i++, totalCount);
            DoQuery(s, parent, QueryDatabaseProperties);
            parent.UpdateStatus("Querying Database CPU", i++, totalCount);
            DoQuery(s, parent, QueryDatabaseCpu);
            parent.UpdateStatus("Querying Database I/O", i++, totalCount);
            DoQuery(s, parent, QueryDatabaseIo);
            parent.UpdateStatus("Querying Waits", i++, totalCount);
            DoQuery(s, parent, QueryWaits);
            parent.UpdateStatus("Querying Signal Waits", i++, totalCount);
            DoQuery(s, parent, QuerySignalWaits);
            parent.UpdateStatus("Querying Logons", i++, totalCount);
            DoQuery(s, parent, QueryLogons);
            parent.UpdateStatus("Querying Task Counts", i++, totalCount);
            DoQuery(s, parent, QueryTaskCounts);
            parent.UpdateStatus("Querying CPU Utilization", i++, totalCount);
            DoQuery(s, parent, QueryCpuUtilizations);
            parent.UpdateStatus("Querying System Memory", i++, totalCount);
            DoQuery(s, parent, QuerySystemMemory);
            parent.UpdateStatus("Querying Process Memory", i++, totalCount);
            DoQuery(s, parent, QueryProcessMemory);
            parent.UpdateStatus("Querying Jobs", i++, totalCount);
            DoQuery(s, parent, QueryJobs);
            // The per-database methods add only to d's own collections, not to s.Databases, so the
            // list is not changed while this loop walks it.
            foreach (Database d in s.Databases)
            {
                parent.UpdateStatus(string.Format("Querying [{0}] Tables", d.Name), i++, totalCount);
                DoQuery(d, parent, QueryDatabaseTables);
                parent.UpdateStatus(string.Format("Querying [{0}] Statistics", d.Name), i++, totalCount);
                DoQuery(d, parent, QueryDatabaseStatistics);
                parent.UpdateStatus(string.Format("Querying [{0}] Index Fragmentation", d.Name), i++, totalCount);
                // Fragmentation runs before index usage so usage can merge into the index entries
                // it created.
                DoQuery(d, parent, QueryDatabaseIndexFragmentation);
                parent.UpdateStatus(string.Format("Querying [{0}] Index Usage", d.Name), i++, totalCount);
                DoQuery(d, parent, QueryDatabaseIndexUsage);
                parent.UpdateStatus(string.Format("Querying [{0}] Recent Full Backups", d.Name), i++, totalCount);
                DoQuery(d, parent, QueryDatabaseRecentFullBackups);
                parent.UpdateStatus(string.Format("Querying [{0}] Monthly Full Backups", d.Name), i++, totalCount);
                DoQuery(d, parent, QueryDatabaseMonthlyFullBackups);
                parent.UpdateStatus(string.Format("Querying [{0}] Missing Indexes", d.Name), i++, totalCount);
                DoQuery(d, parent, QueryMissingIndexes);
                parent.UpdateStatus(string.Format("Querying [{0}] Stored Procedures", d.Name), i++, totalCount);
                DoQuery(d, parent, QueryStoredProcedures);

            }

            return s;
        }
    }
}
