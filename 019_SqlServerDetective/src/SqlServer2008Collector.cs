/*
 * Gathers a SQL Server instance's configuration, host, performance and per-database details into
 * one SqlServer object. It runs a fixed series of T-SQL queries and copies each result row into
 * model fields. CollectData points DbUtil at the connection string and runs the server-wide
 * queries through DoQuery. It then loops over the databases found and runs the per-database
 * queries against each one. Database-level queries find or create a Database by name, and file,
 * index and CPU queries update objects an earlier query created, so the call order in CollectData
 * decides which rows merge and which become new entries. Progress goes to parent.UpdateStatus with
 * a running step number.
 */
using System;
using System.Data;
using SqlServerDetective.Data;
using NetworkAssessment;

namespace SqlServerDetective
{
	/// <summary>
	/// Each private Query method takes the model to fill, either the whole SqlServer or one
	/// Database. It reads rows from DbUtil.GetRows and writes them into that model. None returns a
	/// value, so CollectData sees their work only through the shared objects they change.
	/// </summary>
	class SqlServer2008Collector : SqlServerCollector
	{
        #region QueryInstallDate
        private void QueryInstallDate(SqlServer s)
        {
            // Reads @@SERVERNAME together with the creation date of the sys.syslogins entry whose
            // sid equals the fixed value in the WHERE clause.
            string queryInstallDate = @"SELECT @@SERVERNAME AS [Server Name], createdate AS [SQL Server Install Date]
FROM sys.syslogins WITH (NOLOCK)
WHERE [sid] = 0x010100000000000512000000;";
            // Every row overwrites the same two fields, so with several rows the last one wins.
            // With no rows, both fields keep whatever they already held.
            foreach (IDataRecord row in DbUtil.GetRows(queryInstallDate))
            {
                s.Server = Convert.ToString(row[0]);
                // The date goes through its string form and back with DateTime.Parse, using the
                // current culture both ways.
                s.InstallDate = DateTime.Parse(Convert.ToString(row[1]));
            }
        }
        #endregion

        #region QueryServerProperties
        private void QueryServerProperties(SqlServer s)
        {
            // SERVERPROPERTY returns sql_variant values and the loop converts them by column
            // position, so the order of the columns here must stay in step with the indexes read
            // below.
            string queryServerProperties = @"SELECT SERVERPROPERTY('MachineName') AS [MachineName], SERVERPROPERTY('ServerName') AS [ServerName],
SERVERPROPERTY('InstanceName') AS [Instance], SERVERPROPERTY('IsClustered') AS [IsClustered],
SERVERPROPERTY('ComputerNamePhysicalNetBIOS') AS [ComputerNamePhysicalNetBIOS],
SERVERPROPERTY('Edition') AS [Edition], SERVERPROPERTY('ProductLevel') AS [ProductLevel],
SERVERPROPERTY('ProductVersion') AS [ProductVersion], SERVERPROPERTY('ProcessID') AS [ProcessID],
SERVERPROPERTY('Collation') AS [Collation], SERVERPROPERTY('IsFullTextInstalled') AS [IsFullTextInstalled],
SERVERPROPERTY('IsIntegratedSecurityOnly') AS [IsIntegratedSecurityOnly];";
            foreach (IDataRecord row in DbUtil.GetRows(queryServerProperties))
            {
                s.MachineName = Convert.ToString(row[0]);
                s.Instance = Convert.ToString(row[2]);
                // IsClustered is kept as a string, while the two Is... flags further down go
                // through Convert.ToBoolean on the 0 or 1 the server returns.
                s.IsClustered = Convert.ToString(row[3]);
                s.NetBiosName = Convert.ToString(row[4]);
                s.Edition = Convert.ToString(row[5]);
                s.ProductLevel = Convert.ToString(row[6]);
                s.Version = Convert.ToString(row[7]);
                // ProcessID arrives as a number inside a sql_variant and Convert.ToInt32 unwraps
                // it.
                s.ProcessId = Convert.ToInt32(row[8]);
                s.Collation = Convert.ToString(row[9]);
                s.IsFullTextInstalled = Convert.ToBoolean(row[10]);
                s.IsIntegratedSecurityOnly = Convert.ToBoolean(row[11]);
            }
		}
        #endregion

        #region QueryWindowsProperties
        private void QueryWindowsProperties(SqlServer s)
        {
            // xp_regread reads one registry value on the server's machine, and the code takes the
            // second column of its result row as the value. The four lookups below follow the same
            // pattern. A lookup that returns no rows leaves its field unchanged.
            string queryCurrentVersion = @"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'CurrentVersion'";
            foreach(IDataRecord row in DbUtil.GetRows(queryCurrentVersion))
            {
                s.WindowsRelease = Convert.ToString(row[1]);
            }

            string queryServicePack = @"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'CSDVersion'";
            foreach(IDataRecord row in DbUtil.GetRows(queryServicePack))
            {
                s.ServicePack = Convert.ToString(row[1]);
            }

            string queryProductName = @"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'ProductName'";
            foreach(IDataRecord row in DbUtil.GetRows(queryProductName))
            {
                s.WindowsSku = Convert.ToString(row[1]);
            }

            string queryLanguageVersion = @"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SYSTEM\CurrentControlSet\Control\Nls\Language',N'InstallLanguage'";
            foreach (IDataRecord row in DbUtil.GetRows(queryLanguageVersion))
            {
                s.OsLanguageVersion = Convert.ToString(row[1]);
            }

            // Makes sure HostComputer exists before the domain and OS fields are written.
            // CollectData already creates one, so this only matters when the method runs on a
            // SqlServer built elsewhere.
            if (s.HostComputer == null)
            {
                s.HostComputer = new Computer();
            }

            string queryDefaultDomain = @"select DEFAULT_DOMAIN()";
            // A new Domain is built for each row, so if DEFAULT_DOMAIN() yielded more than one row
            // the last would decide HostComputer.Domain.
            foreach (IDataRecord row in DbUtil.GetRows(queryDefaultDomain))
            {
                Domain d = new Domain();
                d.Name = Convert.ToString(row[0]);
                s.HostComputer.Domain = d;
            }

            // Same guard for Os, which has to exist before SystemDir is written into it.
            if (s.HostComputer.Os == null)
            {
                s.HostComputer.Os = new NetworkAssessment.OperatingSystem();
            }

            // SystemRoot comes from the same CurrentVersion key as the release, service pack and
            // product name read above.
            string querySystemRoot = @"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'SystemRoot'";
            foreach (IDataRecord row in DbUtil.GetRows(querySystemRoot))
            {
                s.HostComputer.Os.SystemDir = Convert.ToString(row[1]);
            }
		}
        #endregion

        #region QueryServices
        private void QueryServices(SqlServer s)
        {
            // Guards HostComputer the same way QueryWindowsProperties does, so this method does
            // not depend on running after it.
            if (s.HostComputer == null)
            {
                s.HostComputer = new Computer();
            }

            string queryServices = @"SELECT servicename, startup_type_desc, status_desc, last_startup_time, service_account, is_clustered, cluster_nodename
                                    FROM sys.dm_server_services WITH (NOLOCK) OPTION (RECOMPILE);";

            // The list is built locally and assigned at the end, so each call replaces
            // HostComputer.WindowsServices rather than adding to it. A query with no rows leaves
            // an empty list.
            System.Collections.Generic.List<WindowsService> l = new System.Collections.Generic.List<WindowsService>();
            foreach (IDataRecord row in DbUtil.GetRows(queryServices))
            {
                WindowsService ws = new WindowsService();
                ws.Name = Convert.ToString(row[0]);
                ws.StartMode = Convert.ToString(row[1]);
                ws.Status = Convert.ToString(row[2]);
                // last_startup_time is turned into a DateTime through its string form, like the
                // other dates in this class.
                ws.LastStartupTime = DateTime.Parse(Convert.ToString(row[3]));
                ws.ServiceAccount = Convert.ToString(row[4]);
                l.Add(ws);
            }
            s.HostComputer.WindowsServices = l;
		}
        #endregion

        #region QueryNumaNodes
        private void QueryNumaNodes(SqlServer s)
        {
            // The filter drops the node whose state is ONLINE DAC, so only the remaining nodes are
            // stored.
            string queryNumaNodes = @"SELECT node_id, node_state_desc, memory_node_id, online_scheduler_count,
       active_worker_count, avg_load_balance FROM sys.dm_os_nodes WITH (NOLOCK) WHERE node_state_desc <> N'ONLINE DAC' OPTION (RECOMPILE);";

            // As with services, the list is built here and assigned whole, replacing s.NumaNodes
            // on each call.
            System.Collections.Generic.List<NumaNode> l = new System.Collections.Generic.List<NumaNode>();
            foreach (IDataRecord row in DbUtil.GetRows(queryNumaNodes))
            {
                NumaNode n = new NumaNode();
                n.Id = Convert.ToInt32(row[0]);
                n.NodeState = Convert.ToString(row[1]);
                n.MemoryNodeId = Convert.ToInt32(row[2]);
                n.OnlineScheduleCount = Convert.ToInt32(row[3]);
                n.ActiveWorkerCount = Convert.ToInt32(row[4]);
                n.AverageLoadBalance = Convert.ToInt32(row[5]);
                l.Add(n);
            }
            s.NumaNodes = l;
		}
        #endregion

        #region QueryHardwareProperties
        private void QueryHardwareProperties(SqlServer s)
        {
            // cpu_count/hyperthread_ratio is integer division in T-SQL: 16 logical CPUs with a
            // ratio of 8 give 2. physical_memory_in_bytes/1048576 turns bytes into MB, so
            // 17,179,869,184 bytes give 16,384.
            string queryHardwareProperties = @"SELECT cpu_count AS [Logical CPU Count], hyperthread_ratio AS [Hyperthread Ratio],
       cpu_count/hyperthread_ratio AS [Physical CPU Count],
       physical_memory_in_bytes/1048576 AS [Physical Memory (MB)], sqlserver_start_time, affinity_type_desc
FROM sys.dm_os_sys_info WITH (NOLOCK) OPTION (RECOMPILE);";
            foreach (IDataRecord row in DbUtil.GetRows(queryHardwareProperties))
            {
                // Default attibutes
                Cpu default_cpu = new Cpu();
                // One Cpu entry is appended for each result row. It holds the hyperthread ratio
                // and, as a string, the physical count from column 2. QueryProcessor later names
                // every Cpu in this list, so it has to run after this method.
                default_cpu.HyperthreadRatio = Convert.ToInt32(row[1]);
                default_cpu.Cores = Convert.ToString(row[2]) ?? "";
                // Add appends, so calling this method twice on the same SqlServer leaves two Cpu
                // entries.
                s.HostComputer.Cpus.Add(default_cpu);

                // Computer Attributes
                s.HostComputer.Ram = Convert.ToString(row[3]);
                // sqlserver_start_time becomes s.StartTime, and Ram above takes the MB figure as a
                // string.
                s.StartTime = DateTime.Parse(Convert.ToString(row[4]));
            }
		}
        #endregion

        #region QueryProcessor
        private void QueryProcessor(SqlServer s)
        {
            // Reads ProcessorNameString for processor 0 only.
            string queryProcessor = @"EXEC xp_instance_regread 'HKEY_LOCAL_MACHINE', 'HARDWARE\DESCRIPTION\System\CentralProcessor\0','ProcessorNameString'";
            foreach (IDataRecord row in DbUtil.GetRows(queryProcessor))
            {
                // That single name is written to every Cpu already on HostComputer. If
                // QueryHardwareProperties added none, nothing is stored.
                string result = Convert.ToString(row[1]);
                foreach (Cpu cpu in s.HostComputer.Cpus)
                {
                    cpu.Name = result;
                }
            }
		}
        #endregion

        #region QueryInstanceConfigurationSettings
        private void QueryInstanceConfigurationSettings(SqlServer s)
        {
            // sys.configurations has one row per server option, sorted by name. value is the
            // configured setting and value_in_use the running one, and the two can differ until a
            // reconfigure takes effect.
            string queryInstanceConfigurationSettings = @"SELECT name, value, value_in_use, [description] FROM sys.configurations WITH (NOLOCK) ORDER BY name OPTION (RECOMPILE)";
            foreach (IDataRecord row in DbUtil.GetRows(queryInstanceConfigurationSettings))
            {
                ConfigurationValue v = new ConfigurationValue();
                v.Name = Convert.ToString(row[0]);
                v.Value = Convert.ToInt32(row[1]);
                v.ValueInUse = Convert.ToInt32(row[2]);
                v.Description = Convert.ToString(row[3]);
                // Each row is appended, so a second call would add every option again.
                s.InstanceConfigurationValues.Add(v);
            }
		}
        #endregion

        #region QueryDatabaseFiles
        private void QueryDatabaseFiles(SqlServer s)
        {
            // size in sys.master_files counts 8 KB pages, so size/128.0 gives MB: 2,560 pages give
            // 20. The WHERE reads as (database_id > 4 AND database_id <> 32767) OR database_id =
            // 2, because AND binds tighter than OR.
            string queryDatabaseFiles = @"SELECT DB_NAME([database_id])AS [Database Name], [file_id], name, physical_name, type_desc, state_desc,
CONVERT( bigint, size/128.0) AS [Total Size in MB]
FROM sys.master_files WITH (NOLOCK)
WHERE [database_id] > 4 AND [database_id] <> 32767
OR [database_id] = 2
ORDER BY DB_NAME([database_id]) OPTION (RECOMPILE)";
            foreach (IDataRecord row in DbUtil.GetRows(queryDatabaseFiles))
            {
                string current_db_name = Convert.ToString(row[0]);
                // Each name is looked up before a Database is created, so all the files of one
                // database end up in the same Database.Files list.
                Database d = s.GetDatabaseByName(current_db_name);
                if (d == null)
                {
                    d = new Database();
                    d.Name = current_db_name;
                    s.Databases.Add(d);
                }

                // Every row adds a new DatabaseFile. QueryVolumes later matches these entries by
                // Id and QueryIoStalls by PhysicalName, so both fields are set here.
                DatabaseFile f = new DatabaseFile();
                f.Id = Convert.ToInt32(row[1]);
                f.Name = Convert.ToString(row[2]);
                f.PhysicalName = Convert.ToString(row[3]);
                f.Type = Convert.ToString(row[4]);
                f.State = Convert.ToString(row[5]);
                // The MB value was already converted to bigint in the query, and Convert.ToInt32
                // narrows it to int.
                f.TotalSizeMb = Convert.ToInt32(row[6]);
                d.Files.Add(f);
            }
		}
        #endregion

        #region QueryVolumes
        private void QueryVolumes(SqlServer s)
        {
            // CROSS APPLY calls sys.dm_os_volume_stats once per database file to get the volume
            // holding it. Space Free % is available over total as a float, rounded to three places
            // and then multiplied by 100: 250 GB free of 1,000 GB gives 0.250 and then 25.000.
            string queryVolumeInfo = @"SELECT DB_NAME(f.database_id) AS [DatabaseName], f.file_id, vs.volume_mount_point,
       vs.total_bytes, vs.available_bytes,
       CAST(CAST(vs.available_bytes AS FLOAT)/
       CAST(vs.total_bytes AS FLOAT) AS DECIMAL(18,3)) * 100 AS [Space Free %]
FROM sys.master_files AS f WITH (NOLOCK)
CROSS APPLY sys.dm_os_volume_stats(f.database_id, f.file_id) AS vs
ORDER BY f.database_id OPTION (RECOMPILE)";
            foreach (IDataRecord row in DbUtil.GetRows(queryVolumeInfo))
            {
                string current_db_name = Convert.ToString(row[0]);
                // Same find-or-create by name as QueryDatabaseFiles, so volume rows attach to the
                // databases already collected.
                Database d = s.GetDatabaseByName(current_db_name);
                if (d == null)
                {
                    d = new Database();
                    d.Name = current_db_name;
                    s.Databases.Add(d);
                }

                // The file is matched by Id within its database. A file not found gets a new
                // DatabaseFile that carries only the four volume fields set below.
                DatabaseFile f = d.GetDatabaseFileById(Convert.ToInt32(row[1]));
                if (f == null)
                {
                    f = new DatabaseFile();
                    d.Files.Add(f);
                }

                f.VolumeMountPoint = Convert.ToString(row[2]);
                f.VolumeTotalBytes = Convert.ToInt64(row[3]);
                f.VolumeAvailableBytes = Convert.ToInt64(row[4]);
                f.VolumeSpaceFreePct = Convert.ToDecimal(row[5]);
            }
		}
        #endregion

        #region QueryDatabaseProperties
        private void QueryDatabaseProperties(SqlServer s)
        {
            // Each database is joined twice to sys.dm_os_performance_counters on instance_name =
            // database name: as lu for the log used counter and as ls for the log size counter.
            // Databases with no matching counters drop out of the inner joins. ls.cntr_value > 0
            // keeps the division defined. For example, 512 KB used of 1,024 gives 0.50 and then
            // 50.00.
            string queryDatabaseProperties = @"SELECT
db.database_id,
db.[name] AS [Database Name], db.recovery_model_desc AS [Recovery Model],
db.log_reuse_wait_desc AS [Log Reuse Wait Description],
ls.cntr_value AS [Log Size (KB)], lu.cntr_value AS [Log Used (KB)],
CAST(CAST(lu.cntr_value AS FLOAT) / CAST(ls.cntr_value AS FLOAT)AS DECIMAL(18,2)) * 100 AS [Log Used %],
db.[compatibility_level] AS [DB Compatibility Level], db.page_verify_option_desc AS [Page Verify Option],
db.is_auto_create_stats_on, db.is_auto_update_stats_on,db.is_auto_update_stats_async_on, db.is_parameterization_forced,
db.snapshot_isolation_state_desc, db.is_read_committed_snapshot_on,db.is_auto_close_on, db.is_auto_shrink_on, db.is_cdc_enabled
FROM sys.databases AS db WITH (NOLOCK)
INNER JOIN sys.dm_os_performance_counters AS lu WITH (NOLOCK)
ON db.name = lu.instance_name
INNER JOIN sys.dm_os_performance_counters AS ls WITH (NOLOCK)
ON db.name = ls.instance_name
WHERE lu.counter_name LIKE N'Log File(s) Used Size (KB)%'
AND ls.counter_name LIKE N'Log File(s) Size (KB)%'
AND ls.cntr_value > 0 OPTION (RECOMPILE);";
            foreach (IDataRecord row in DbUtil.GetRows(queryDatabaseProperties))
            {
                // Database.Id is set here, on the Database found or created by name, so it is only
                // filled for databases this query returns.
                int current_db_id = Convert.ToInt32(row[0]);
                string current_db_name = row.GetString(1);
                Database d = s.GetDatabaseByName(current_db_name);
                if (d == null)
                {
                    d = new Database();
                    d.Name = current_db_name;
                    s.Databases.Add(d);
                }

                // All the fields below overwrite what the Database held, so the latest run of this
                // query decides them.
                d.Id = current_db_id;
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
        }
        #endregion

        #region QueryMissingIndexes
        private void QueryMissingIndexes(Database d)
        {
            // Starting the batch with use [name] switches the connection to that database, so the
            // catalog views and DB_ID() later in the same batch refer to it. Any ] in the name is
            // doubled so the name stays one bracketed identifier: a]b becomes [a]]b]. The
            // per-database queries below build their prefix the same way.
            string queryMissingIndexes = @"use [" + (d.Name ?? "").Replace("]", "]]") + @"]; SELECT DISTINCT CONVERT(decimal(18,2),
user_seeks * avg_total_user_cost * (avg_user_impact * 0.01)) AS [index_advantage],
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
            foreach (IDataRecord row in DbUtil.GetRows(queryMissingIndexes))
            {
                MissingIndex m = new MissingIndex();
                // index_advantage is user_seeks × avg_total_user_cost × avg_user_impact × 0.01, so
                // 100 seeks at a cost of 2.5 with a 40% impact give 100.00. Rows arrive largest
                // advantage first and are appended in that order.
                m.IndexAdvantage = Convert.ToDecimal(row[0]);
                // last_user_seek goes through the same string round trip used for dates elsewhere.
                m.LastUserSeek = DateTime.Parse(Convert.ToString(row[1]));
                m.DatabaseSchemaTable = Convert.ToString(row[2]);
                m.EqualityColumns = Convert.ToString(row[3]);
                m.InequalityColumns = Convert.ToString(row[4]);
                m.IncludedColumns = Convert.ToString(row[5]);
                m.UniqueCompiles = Convert.ToInt32(row[6]);
                m.UserSeeks = Convert.ToInt32(row[7]);
                m.AverageTotalUserCost = Convert.ToDecimal(row[8]);
                m.AverageUserImpact = Convert.ToDecimal(row[9]);
                m.TableName = Convert.ToString(row[10]);
                // p.rows comes from the sys.partitions join, and DISTINCT removes only rows that
                // are identical in every selected column.
                m.TableRows = Convert.ToInt32(row[11]);
                d.MissingIndexes.Add(m);
            }
        }
        #endregion

        #region QueryIoStalls
        private void QueryIoStalls(SqlServer s)
        {
            // Each average divides by 1.0 plus the count, so a file with no reads gives 0.0
            // instead of a division error, and 1,000 ms over 9 reads gives 1,000/10 = 100.0. The
            // join to sys.master_files on database and file id supplies the physical file name.
            string io_stalls_query = @"SELECT DB_NAME(fs.database_id) AS [Database Name], mf.physical_name, io_stall_read_ms, num_of_reads,
CAST(io_stall_read_ms/(1.0 + num_of_reads) AS NUMERIC(10,1)) AS [avg_read_stall_ms],io_stall_write_ms,
num_of_writes,CAST(io_stall_write_ms/(1.0+num_of_writes) AS NUMERIC(10,1)) AS [avg_write_stall_ms],
io_stall_read_ms + io_stall_write_ms AS [io_stalls], num_of_reads + num_of_writes AS [total_io],
CAST((io_stall_read_ms + io_stall_write_ms)/(1.0 + num_of_reads + num_of_writes) AS NUMERIC(10,1)) AS [avg_io_stall_ms]
FROM sys.dm_io_virtual_file_stats(null,null) AS fs
INNER JOIN sys.master_files AS mf WITH (NOLOCK)
ON fs.database_id = mf.database_id
AND fs.[file_id] = mf.[file_id]
ORDER BY avg_io_stall_ms DESC OPTION (RECOMPILE);";
            foreach (IDataRecord row in DbUtil.GetRows(io_stalls_query))
            {
                // This query has no database filter, so databases that QueryDatabaseFiles left out
                // are created here, before CollectData counts s.Databases.
                string current_db_name = Convert.ToString(row[0]);
                Database d = s.GetDatabaseByName(current_db_name);
                if (d == null)
                {
                    d = new Database();
                    d.Name = current_db_name;
                    s.Databases.Add(d);
                }

                // Files are matched by physical name. A file not found is added, and its
                // PhysicalName is set just below so that later lookups by that name find it.
                DatabaseFile f = d.GetDatabaseFileByPhysicalName(Convert.ToString(row[1]));
                if (f == null)
                {
                    f = new DatabaseFile();
                    d.Files.Add(f);
                }

                f.PhysicalName = Convert.ToString(row[1]);
                f.IoStallReadMs = Convert.ToInt32(row[2]);
                f.NumReads = Convert.ToInt32(row[3]);
                f.AvgReadStallMs = Convert.ToDecimal(row[4]);
                f.IoStallWriteMs = Convert.ToInt32(row[5]);
                f.NumWrites = Convert.ToInt32(row[6]);
                f.AvgWriteStallMs = Convert.ToDecimal(row[7]);
                // io_stalls and total_io are the sums of the read and write figures, and the
                // averages were rounded to one decimal place in the query.
                f.IoStallMs = Convert.ToInt32(row[8]);
                f.TotalIo = Convert.ToInt32(row[9]);
                f.AvgIoStallMs = Convert.ToDecimal(row[10]);
            }
        }
        #endregion

        #region QueryDatabaseCpu
        private void QueryDatabaseCpu(SqlServer s)
        {
            // The CTE attributes each cached plan's total_worker_time to the database id in its
            // dbid plan attribute and sums per database. The windowed SUM() OVER() runs after the
            // WHERE, so CPUPercent is a share among the databases that pass the filter: 300 and
            // 100 give 75.00 and 25.00.
            string queryDatabaseCpu = @"WITH DB_CPU_Stats AS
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
AND DatabaseID <> 32767 ORDER BY row_num OPTION (RECOMPILE);";
            foreach (IDataRecord row in DbUtil.GetRows(queryDatabaseCpu))
            {
                // The database name is column 1 because column 0 is the row number.
                string current_db_name = Convert.ToString(row[1]);
                Database d = s.GetDatabaseByName(current_db_name);
                if (d == null)
                {
                    d = new Database();
                    d.Name = current_db_name;
                    s.Databases.Add(d);
                }

                d.CpuTimeMs = Convert.ToInt64(row[2]);
                d.CpuPercent = Convert.ToDecimal(row[3]);
            }
        }
        #endregion

        #region QueryDatabaseIo
        private void QueryDatabaseIo(SqlServer s)
        {
            // Sums bytes read and written over all the files of each database and ranks the
            // totals. I/O Percent is each database's share of the sum over every row: 30 MB and 10
            // MB give 75.00 and 25.00.
            string queryDatabaseIo = @"WITH Aggregate_IO_Statistics
AS (SELECT DB_NAME(database_id) AS [Database Name],
                    CAST(SUM(num_of_bytes_read + num_of_bytes_written)/1048576 AS DECIMAL(12, 2)) AS io_in_mb
    FROM sys.dm_io_virtual_file_stats(NULL, NULL) AS [DM_IO_STATS]
    GROUP BY database_id)
SELECT ROW_NUMBER() OVER(ORDER BY io_in_mb DESC) AS [I/O Rank], [Database Name], io_in_mb AS [Total I/O (MB)],
       CAST(io_in_mb/ SUM(io_in_mb) OVER() * 100.0 AS DECIMAL(5,2)) AS [I/O Percent]
FROM Aggregate_IO_Statistics
ORDER BY [I/O Rank] OPTION (RECOMPILE);";
            foreach (IDataRecord row in DbUtil.GetRows(queryDatabaseIo))
            {
                // Database names here come from every database in the I/O stats, so a name not yet
                // collected gets a new Database carrying only the two I/O fields.
                string current_db_name = Convert.ToString(row[1]);
                Database d = s.GetDatabaseByName(current_db_name);
                if (d == null)
                {
                    d = new Database();
                    d.Name = current_db_name;
                    s.Databases.Add(d);
                }

                d.TotalIoMb = Convert.ToDecimal(row[2]);
                d.IoPct = Convert.ToDecimal(row[3]);
            }
        }
        #endregion

        #region QueryWaits
        private void QueryWaits(SqlServer s)
        {
            // The listed wait types are left out before percentages are taken, so pct is a share
            // of the remaining wait time. The self-join on W2.rn <= W1.rn sums pct over a row and
            // every row ranked above it, giving a running total. HAVING keeps a row while the
            // total before it is under 99. For shares of 60, 30, 8, 1.5 and 0.5, the totals before
            // each row are 0, 60, 90, 98 and 99.5, so the first four are kept.
            string queryWaits = @"WITH Waits AS
(SELECT wait_type, wait_time_ms / 1000. AS wait_time_s,100. * wait_time_ms / SUM(wait_time_ms) OVER() AS pct,
        ROW_NUMBER() OVER(ORDER BY wait_time_ms DESC) AS rn
 FROM sys.dm_os_wait_stats WITH (NOLOCK)
 WHERE wait_type NOT IN (N'CLR_SEMAPHORE',N'LAZYWRITER_SLEEP',N'RESOURCE_QUEUE',N'SLEEP_TASK',
                         N'SLEEP_SYSTEMTASK',N'SQLTRACE_BUFFER_FLUSH',N'WAITFOR', N'LOGMGR_QUEUE',N'CHECKPOINT_QUEUE',
                         N'REQUEST_FOR_DEADLOCK_SEARCH',N'XE_TIMER_EVENT',N'BROKER_TO_FLUSH',N'BROKER_TASK_STOP',N'CLR_MANUAL_EVENT',
                         N'CLR_AUTO_EVENT',N'DISPATCHER_QUEUE_SEMAPHORE', N'FT_IFTS_SCHEDULER_IDLE_WAIT', N'XE_DISPATCHER_WAIT',
                         N'XE_DISPATCHER_JOIN', N'SQLTRACE_INCREMENTAL_FLUSH_SLEEP', N'ONDEMAND_TASK_QUEUE',
                         N'BROKER_EVENTHANDLER', N'SLEEP_BPOOL_FLUSH')
 )
SELECT W1.wait_type,
       CAST(W1.wait_time_s AS DECIMAL(12, 2)) AS wait_time_s,
	   CAST(W1.pct AS DECIMAL(12, 2)) AS pct,
       CAST(SUM(W2.pct) AS DECIMAL(12, 2)) AS running_pct
FROM Waits AS W1
INNER JOIN Waits AS W2
ON W2.rn <= W1.rn
GROUP BY W1.rn, W1.wait_type, W1.wait_time_s, W1.pct
HAVING SUM(W2.pct) - W1.pct < 99 OPTION (RECOMPILE);";
            foreach (IDataRecord row in DbUtil.GetRows(queryWaits))
            {
                // Each kept wait type becomes one Wait, appended in the query's output order.
                Wait w = new Wait();
                w.Type = Convert.ToString(row[0]);
                w.TimeSeconds = Convert.ToDecimal(row[1]);
                w.Percentage = Convert.ToDecimal(row[2]);
                s.Waits.Add(w);
            }
        }
        #endregion

        #region QuerySignalWaits
        private void QuerySignalWaits(SqlServer s)
        {
            // Both percentages are ratios of sums over all wait types, so they add up to 100: 200
            // ms of signal wait out of 1,000 ms gives 20.00 and 80.00.
            string querySignalWaits = @"SELECT CAST(100.0 * SUM(signal_wait_time_ms) / SUM (wait_time_ms) AS NUMERIC(20,2)) AS [%signal (cpu) waits],
CAST(100.0 * SUM(wait_time_ms - signal_wait_time_ms) / SUM (wait_time_ms) AS NUMERIC(20,2)) AS [%resource waits]
FROM sys.dm_os_wait_stats WITH (NOLOCK) OPTION (RECOMPILE)";
            foreach (IDataRecord row in DbUtil.GetRows(querySignalWaits))
            {
                // The query aggregates without GROUP BY, so the loop sees a single row.
                s.SignalWaitsPct = Convert.ToDecimal(row[0]);
                s.ResourceWaitsPct = Convert.ToDecimal(row[1]);
            }
        }
        #endregion

        #region QueryLogons
        private void QueryLogons(SqlServer s)
        {
            // Counts sessions per login name for session ids above 50, largest count first. Each
            // login becomes one LogonEvent appended to s.Logons.
            string queryLogons = @"SELECT login_name, COUNT(session_id) AS [session_count] FROM sys.dm_exec_sessions WITH (NOLOCK)
WHERE session_id > 50
GROUP BY login_name ORDER BY COUNT(session_id) DESC OPTION (RECOMPILE);";
            foreach (IDataRecord row in DbUtil.GetRows(queryLogons))
            {
                LogonEvent le = new LogonEvent();
                le.AccountName = Convert.ToString(row[0]);
                le.Count = Convert.ToInt32(row[1]);
                s.Logons.Add(le);
            }
		}
        #endregion

        #region QueryTaskCounts
        private void QueryTaskCounts(SqlServer s)
        {
            // AVG over integer columns returns an integer in T-SQL, so averages are truncated:
            // task counts of 3 and 4 give 3. Schedulers with ids of 255 or more are left out.
            string queryTaskCounts = @"SELECT AVG(current_tasks_count) AS [Avg Task Count], AVG(runnable_tasks_count) AS [Avg Runnable Task Count],
AVG(pending_disk_io_count) AS [AvgPendingDiskIOCount]
FROM sys.dm_os_schedulers WITH (NOLOCK)
WHERE scheduler_id < 255 OPTION (RECOMPILE);";
            foreach (IDataRecord row in DbUtil.GetRows(queryTaskCounts))
            {
                s.TaskAvgCount = Convert.ToInt32(row[0]);
                s.TaskAvgRunnableTaskCount = Convert.ToInt32(row[1]);
                s.TaskAvgPendingDiskIoCount = Convert.ToInt32(row[2]);
            }
        }
        #endregion

        #region QueryCpuUtilizations
        private void QueryCpuUtilizations(SqlServer s)
        {
            // @ts_now is a millisecond tick count, and Event Time subtracts each record's distance
            // from it from GETDATE(): with @ts_now at 5,000,000 and a timestamp of 4,940,000, the
            // event is 60,000 ms, or one minute, before now. The inner queries parse scheduler
            // monitor XML records that contain SystemHealth. TOP(256) by record_id descending
            // keeps the most recent ones. Other Process is 100 minus idle minus the SQL Server
            // share.
            string query = @"DECLARE @ts_now bigint = (SELECT cpu_ticks/(cpu_ticks/ms_ticks)FROM sys.dm_os_sys_info);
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
            foreach (IDataRecord row in DbUtil.GetRows(query))
            {
                // Each Utilization holds the SQL Server process figure and its event time,
                // appended newest first.
                Utilization u = new Utilization();
                u.UtilizationPct = Convert.ToInt32(row[0]);
                u.EventTime = DateTime.Parse(Convert.ToString(row[3]));
                s.CpuUtilizationHistory.Add(u);
            }
        }
        #endregion

        #region QuerySystemMemory
        private void QuerySystemMemory(SqlServer s)
        {
            // Each KB figure is divided by 1024 in integer arithmetic, so 8,389,632 KB gives 8,193
            // MB.
            string queryOsMemory = @"SELECT total_physical_memory_kb/1024 AS [Physical Memory (MB)],
       available_physical_memory_kb/1024 AS [Available Memory (MB)],
       total_page_file_kb/1024 AS [Total Page File (MB)], 
	   available_page_file_kb/1024 AS [Available Page File (MB)], 
	   system_cache_kb/1024 AS [System Cache (MB)],
       system_memory_state_desc AS [System Memory State]
FROM sys.dm_os_sys_memory WITH (NOLOCK) OPTION (RECOMPILE)";
            foreach (IDataRecord row in DbUtil.GetRows(queryOsMemory))
            {
                // HostComputer was created in CollectData, so these writes reach the same Computer
                // the other host queries fill.
                s.HostComputer.RamAvailableMb = Convert.ToInt32(row[1]);
                s.HostComputer.PageFileMb = Convert.ToInt32(row[2]);
                s.HostComputer.PageFileAvailableMb = Convert.ToInt32(row[3]);
                s.HostComputer.SystemCacheMb = Convert.ToInt32(row[4]);
                s.HostComputer.SystemMemoryState = Convert.ToString(row[5]);
            }
        }
        #endregion

        #region QueryProcessMemory
        private void QueryProcessMemory(SqlServer s)
        {
            // Only physical memory in use is converted to MB, and the other columns are stored as
            // the view reports them.
            string query = @"SELECT physical_memory_in_use_kb/1024 AS [SQL Server Memory Usage (MB)],
      large_page_allocations_kb, locked_page_allocations_kb, page_fault_count, 
	   memory_utilization_percentage, available_commit_limit_kb, 
	   process_physical_memory_low, process_virtual_memory_low
FROM sys.dm_os_process_memory WITH (NOLOCK) OPTION (RECOMPILE)";
            foreach (IDataRecord row in DbUtil.GetRows(query))
            {
                s.MemoryUsageMb = Convert.ToInt32(row[0]);
                s.LargePageAllocationsKb = Convert.ToInt32(row[1]);
                s.LockedPageAllocationsKb = Convert.ToInt32(row[2]);
                s.PageFaultCount = Convert.ToInt32(row[3]);
                s.MemoryUtilizationPercentage = Convert.ToInt32(row[4]);
                s.AvailableCommitLimitKb = Convert.ToInt32(row[5]);
                // The two low-memory flags are 0 or 1 bits that Convert.ToBoolean turns into bool.
                s.ProcessPhysicalMemoryLow = Convert.ToBoolean(row[6]);
                s.ProcessVirtualMemoryLow = Convert.ToBoolean(row[7]);
            }
        }
        #endregion

        #region QueryLargeQueries
        private void QueryLargeQueries(SqlServer s)
        {
            // Keeps the 50 largest compiled ad hoc or prepared plans that were used exactly once,
            // with their text from sys.dm_exec_sql_text. Each becomes one Query appended to
            // s.LargeQueries.
            string query = @"SELECT TOP(50) [text] AS [QueryText], cp.objtype, cp.size_in_bytes
FROM sys.dm_exec_cached_plans AS cp WITH (NOLOCK)
CROSS APPLY sys.dm_exec_sql_text(plan_handle)
WHERE cp.cacheobjtype = N'Compiled Plan' AND cp.objtype IN (N'Adhoc', N'Prepared')
AND cp.usecounts = 1 ORDER BY cp.size_in_bytes DESC OPTION (RECOMPILE);";

            foreach (IDataRecord row in DbUtil.GetRows(query))
            {
                Query q = new Query();
                q.Text = Convert.ToString(row[0]);
                q.Type = Convert.ToString(row[1]);
                q.SizeBytes = Convert.ToInt32(row[2]);
                s.LargeQueries.Add(q);
            }
        }
        #endregion

        #region QueryDatabaseTables
        private void QueryDatabaseTables(Database d)
        {
            // The use prefix makes sys.tables list this database's tables, sorted by name.
            string query = @"use [" + (d.Name ?? "").Replace("]", "]]") + @"]; SELECT [name], create_date, lock_on_bulk_load, is_replicated, has_replication_filter,
       is_tracked_by_cdc, lock_escalation_desc
FROM sys.tables WITH (NOLOCK) ORDER BY [name] OPTION (RECOMPILE);";
            foreach(IDataRecord row in DbUtil.GetRows(query))
            {
                DatabaseTable t = new DatabaseTable();
                t.Name = Convert.ToString(row[0]);
                // create_date is turned into a DateTime through its string form.
                t.CreationDate = DateTime.Parse(Convert.ToString(row[1]));
                t.LockOnBulkLoad = Convert.ToBoolean(row[2]);
                t.IsReplicated = Convert.ToBoolean(row[3]);
                t.HasReplicationFilter = Convert.ToBoolean(row[4]);
                t.IsTrackedByCdc = Convert.ToBoolean(row[5]);
                t.LockEscalation = Convert.ToString(row[6]);
                d.Tables.Add(t);
            }
        }
        #endregion
        
        #region QueryDatabaseStatistics
        private void QueryDatabaseStatistics(Database d)
        {
            // Joins each user table's indexes to their statistics and partition row counts, oldest
            // statistics first.
            string queryStatistics = @"use [" + (d.Name ?? "").Replace("]", "]]") + @"]; SELECT o.name, i.name AS [Index Name],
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
            foreach(IDataRecord row in DbUtil.GetRows(queryStatistics))
            {
                // The local s here is a DatabaseStatistic, not the SqlServer named s in the other
                // methods.
                DatabaseStatistic s = new DatabaseStatistic();
                s.Name = Convert.ToString(row[0]);
                s.IndexName = Convert.ToString(row[1]);
                // A NULL statistics date is stored as DateTime.MinValue rather than parsed.
                s.StatisticDate = row.IsDBNull(2) ? DateTime.MinValue : DateTime.Parse(Convert.ToString(row[2]));
                s.AutoCreated = Convert.ToBoolean(row[3]);
                s.NoRecompute = Convert.ToBoolean(row[4]);
                s.UserCreated = Convert.ToBoolean(row[5]);
                // row_count comes from sys.dm_db_partition_stats, so an index with several
                // partitions gives one row per partition.
                s.RowCount = Convert.ToInt32(row[6]);
                d.Statistics.Add(s);
            }
        }
        #endregion

        #region QueryDatabaseIndexFragmentation
        private void QueryDatabaseIndexFragmentation(Database d)
        {
            // DB_ID() refers to the database chosen by the use prefix. LIMITED mode is the
            // cheapest scan of sys.dm_db_index_physical_stats, and only indexes over 1,500 pages
            // are returned, most fragmented first.
            string queryIndexFragmentation = @"use [" + (d.Name ?? "").Replace("]", "]]") + @"]; SELECT DB_NAME(database_id) AS [Database Name],
OBJECT_NAME(ps.OBJECT_ID) AS [Object Name], i.name AS [Index Name], ps.index_id, index_type_desc,
avg_fragmentation_in_percent, fragment_count, page_count
FROM sys.dm_db_index_physical_stats(DB_ID(),NULL, NULL, NULL ,N'LIMITED') AS ps
INNER JOIN sys.indexes AS i WITH (NOLOCK)
ON ps.[object_id] = i.[object_id]
AND ps.index_id = i.index_id
WHERE database_id = DB_ID()
AND page_count > 1500
ORDER BY avg_fragmentation_in_percent DESC OPTION (RECOMPILE)";
            foreach(IDataRecord row in DbUtil.GetRows(queryIndexFragmentation))
            {
                // The whole row is converted inside this try, so a row whose conversion throws is
                // dropped and the loop goes on with the next row.
                try {
                    DatabaseIndex i = new DatabaseIndex();
                    i.DatabaseName = Convert.ToString(row[0]);
                    i.TableName = Convert.ToString(row[1]);
                    i.IndexName = Convert.ToString(row[2]);
                    i.Id = Convert.ToInt32(row[3]);
                    i.IndexType = Convert.ToString(row[4]);
                    i.AverageFragmentationPct = Convert.ToDecimal(row[5]);
                    i.FragmentCount = Convert.ToInt32(row[6]);
                    try
                    {
                        i.FragmentCount = Convert.ToInt32(row[6]);
                    }
                    catch (Exception)
                    {
                        // Ignored
                    }
                    i.PageCount = Convert.ToInt32(row[7]);
                    d.Indexes.Add(i);
                } catch (Exception)
                {
                    // Ignored
                }
            }
        }
        #endregion

        #region QueryDatabaseIndexUsage
        private void QueryDatabaseIndexUsage(Database d)
        {
            // Reads are seeks plus scans plus lookups and writes are user_updates. Only user
            // tables in the current database are included, with the most-read indexes first.
            string queryIndexUsage = @"use [" + (d.Name ?? "").Replace("]", "]]") + @"]; SELECT OBJECT_NAME(s.[object_id]) AS [ObjectName], i.name AS [IndexName], i.index_id,
	   user_seeks + user_scans + user_lookups AS [Reads], s.user_updates AS [Writes], 
	   i.type_desc AS [IndexType], i.fill_factor AS [FillFactor]
FROM sys.dm_db_index_usage_stats AS s WITH (NOLOCK)
INNER JOIN sys.indexes AS i WITH (NOLOCK)
ON s.[object_id] = i.[object_id]
WHERE OBJECTPROPERTY(s.[object_id],'IsUserTable') = 1
AND i.index_id = s.index_id
AND s.database_id = DB_ID() 
ORDER BY user_seeks + user_scans + user_lookups DESC OPTION (RECOMPILE)";
            foreach(IDataRecord row in DbUtil.GetRows(queryIndexUsage))
            {
                string tableName = Convert.ToString(row[0]);
                string indexName = Convert.ToString(row[1]);
                int indexId = Convert.ToInt32(row[2]);

                // CollectData runs this after QueryDatabaseIndexFragmentation, so usage figures
                // merge into the index objects it created when table name and index id match.
                // Indexes it did not return, such as those under 1,500 pages, are added here with
                // their name and id.
                DatabaseIndex i = d.GetDatabaseIndexByTableAndId(tableName, indexId);
                if (i == null)
                {
                    i = new DatabaseIndex();
                    i.TableName = tableName;
                    i.Id = indexId;
                    i.IndexName = indexName;
                    d.Indexes.Add(i);
                }

                i.Reads = Convert.ToInt32(row[3]);
                i.Writes = Convert.ToInt32(row[4]);
                i.FillFactor = Convert.ToInt32(row[6]);
            }
        }
        #endregion

        #region QueryDatabaseRecentFullBackups
        private void QueryDatabaseRecentFullBackups(Database d)
        {
            // msdb is named in full, so the use prefix only serves to make DB_NAME(DB_ID()) the
            // current database. The query keeps the 30 most recent full ('D') backups with a
            // positive duration and size. Compression Ratio is backup size over compressed size,
            // so 1,000 MB over 250 gives 4.00.
            string queryRecentFullBackups = @"use [" + (d.Name ?? "").Replace("]", "]]") + @"]; SELECT TOP (30) bs.server_name, bs.database_name AS [Database Name],
CONVERT (BIGINT, bs.backup_size / 1048576 ) AS [Uncompressed Backup Size (MB)],CONVERT (BIGINT, bs.compressed_backup_size
/ 1048576 ) AS [Compressed Backup Size (MB)],CONVERT (NUMERIC (20,2), (CONVERT (FLOAT,
bs.backup_size) / CONVERT (FLOAT, bs.compressed_backup_size))) AS [Compression Ratio],
DATEDIFF (SECOND, bs.backup_start_date, bs.backup_finish_date) AS [Backup Elapsed Time (sec)],bs.backup_finish_date AS [Backup Finish Date]
FROM msdb.dbo.backupset AS bs WITH (NOLOCK)
WHERE DATEDIFF (SECOND, bs.backup_start_date, bs.backup_finish_date) > 0 
AND bs.backup_size > 0
AND bs.type = 'D' 
AND database_name = DB_NAME(DB_ID())
ORDER BY bs.backup_finish_date DESC OPTION (RECOMPILE)";
            foreach (IDataRecord row in DbUtil.GetRows(queryRecentFullBackups))
            {
                DatabaseBackup b = new DatabaseBackup();
                b.UncompressedSizeMb = Convert.ToInt32(row[2]);
                b.CompressedSizeMb = Convert.ToInt32(row[3]);
                b.CompressionRatio = Convert.ToDecimal(row[4]);
                b.ElapsedTimeSeconds = Convert.ToInt32(row[5]);
                // Convert.ToDateTime takes the finish date from the column directly rather than
                // through a string.
                b.FinishDate = Convert.ToDateTime(row[6]);
                d.RecentFullBackups.Add(b);
            }
        }
        #endregion

        #region QueryDatabaseMonthlyFullBackups
        private void QueryDatabaseMonthlyFullBackups(Database d)
        {
            // Groups this database's full backups from the last 12 months by month number and
            // averages them. Compression Ratio here averages each backup's own ratio, and the
            // month number in column 1 goes to Month.
            string queryMonthlyFullBackups = @"use [" + (d.Name ?? "").Replace("]", "]]") + @"]; SELECT [database_name] AS [Database],
DATEPART(month,[backup_start_date]) AS [Month],
CAST(AVG([backup_size]/1024/1024) AS DECIMAL(15,2)) AS [Backup Size (MB)],
CAST(AVG([compressed_backup_size]/1024/1024) AS DECIMAL(15,2)) AS [Compressed Backup Size (MB)],
CAST(AVG([backup_size]/[compressed_backup_size]) AS DECIMAL(15,2)) AS [Compression Ratio]
FROM msdb.dbo.backupset WITH (NOLOCK)
WHERE [database_name] = DB_NAME(DB_ID())
AND [type] = 'D'
AND backup_start_date >= DATEADD(MONTH, -12, GETDATE())
GROUP BY [database_name],DATEPART(mm,[backup_start_date])
OPTION (RECOMPILE)";
            foreach (IDataRecord row in DbUtil.GetRows(queryMonthlyFullBackups))
            {
                DatabaseBackup b = new DatabaseBackup();
                b.Month = Convert.ToInt32(row[1]);
                b.UncompressedSizeMb = Convert.ToInt32(row[2]);
                b.CompressedSizeMb = Convert.ToInt32(row[3]);
                b.CompressionRatio = Convert.ToDecimal(row[4]);
                d.MonthlyFullBackups.Add(b);
            }
        }
        #endregion

        /// <summary>
        /// Fills and returns a new SqlServer, and reports progress through parent.
        /// </summary>
        public SqlServer CollectData(string connectionString, SqlServerCollector parent)
        {
            // Every query method reads through DbUtil.GetRows, so the connection string has to be
            // set before any of them runs.
            DbUtil.ConnectionString = connectionString;
            Status = parent.Status; // the shared queries (QueryJobs) report to the caller
            SqlServer s = new SqlServer();
            // HostComputer is created up front so the hardware, processor and memory queries can
            // write to it without their own null checks.
            s.HostComputer = new NetworkAssessment.Computer();

            // Set up available status
            int phase1_count = 24;
            int phase2_count_per_db = 7;
            // phase_status starts at 1 and goes up by one after each report.
            int phase_status = 1;
            
            // The first three reports use 100 as their total because the database count is not
            // known until QueryDatabaseFiles and QueryIoStalls have filled s.Databases.
            parent.UpdateStatus("Detected SQL Server 2008 ", phase_status++, 100);
            parent.UpdateStatus("Beginning Collection", phase_status++, 100);

            // Phase 1
            DoQuery(s, parent, this.QueryLargeQueries);
            // QueryDatabaseFiles must come before QueryVolumes and QueryIoStalls, which match
            // their rows against the files it adds.
            DoQuery(s, parent, this.QueryDatabaseFiles);
            
            // Update status count
            parent.UpdateStatus("Querying I/O Stalls", phase_status++, 100);
            DoQuery(s, parent, this.QueryIoStalls);

            // Rest of phase 1
            int num_databases = s.Databases.Count;
            // The count is taken here, after the file and I/O stall queries. With 3 databases,
            // total_status is 24 + 3 × 7 = 45.
            int total_status = (phase1_count) + (num_databases * phase2_count_per_db);
            // The same count is also recorded on parent.Status.
            parent.Status.DatabaseCount = num_databases;

            parent.UpdateStatus("Querying Install Date", phase_status++, total_status);
            DoQuery(s, parent, this.QueryInstallDate);

            parent.UpdateStatus("Querying Server Properties", phase_status++, total_status);
            DoQuery(s, parent, this.QueryServerProperties);

            parent.UpdateStatus("Querying Windows Properties", phase_status++, total_status);
            DoQuery(s, parent, this.QueryWindowsProperties);

            parent.UpdateStatus("Querying Services", phase_status++, total_status);
            DoQuery(s, parent, this.QueryServices);

            parent.UpdateStatus("Querying Numa Nodes", phase_status++, total_status);
            DoQuery(s, parent, this.QueryNumaNodes);

            parent.UpdateStatus("Querying Hardware Properties", phase_status++, total_status);
            // QueryHardwareProperties adds the Cpu entries that QueryProcessor names next, so the
            // two must stay in this order.
            DoQuery(s, parent, this.QueryHardwareProperties);

            parent.UpdateStatus("Querying Processor", phase_status++, total_status);
            DoQuery(s, parent, this.QueryProcessor);

            parent.UpdateStatus("Querying Instance Configuration Settings", phase_status++, total_status);
            DoQuery(s, parent, this.QueryInstanceConfigurationSettings);

            parent.UpdateStatus("Querying Volumes", phase_status++, total_status);
            DoQuery(s, parent, this.QueryVolumes);

            parent.UpdateStatus("Querying Database Properties", phase_status++, total_status);
            // QueryDatabaseProperties runs after the file queries, so it fills Id and log details
            // on Database objects that mostly already exist.
            DoQuery(s, parent, this.QueryDatabaseProperties);

            parent.UpdateStatus("Querying Database CPU", phase_status++, total_status);
            DoQuery(s, parent, this.QueryDatabaseCpu);

            parent.UpdateStatus("Querying Database I/O", phase_status++, total_status);
            DoQuery(s, parent, this.QueryDatabaseIo);

            parent.UpdateStatus("Querying Waits", phase_status++, total_status);
            DoQuery(s, parent, this.QueryWaits);

            parent.UpdateStatus("Querying Signal Waits", phase_status++, total_status);
            DoQuery(s, parent, this.QuerySignalWaits);

            parent.UpdateStatus("Querying Logons", phase_status++, total_status);
            DoQuery(s, parent, this.QueryLogons);

            parent.UpdateStatus("Querying Task Counts", phase_status++, total_status);
            DoQuery(s, parent, this.QueryTaskCounts);

            parent.UpdateStatus("Querying CPU Utilization", phase_status++, total_status);
            DoQuery(s, parent, this.QueryCpuUtilizations);

            parent.UpdateStatus("Querying System Memory", phase_status++, total_status);
            DoQuery(s, parent, this.QuerySystemMemory);
                
            parent.UpdateStatus("Querying Process Memory", phase_status++, total_status);
            DoQuery(s, parent, this.QueryProcessMemory);

            parent.UpdateStatus("Querying Jobs", phase_status++, total_status);
            DoQuery(s, parent, this.QueryJobs);

            // Phase 2
            foreach(Database d in s.Databases)
            {
                // Each database then gets the same series of queries, passing d instead of s.
                // Index fragmentation runs before index usage so that usage merges into the
                // fragmentation entries.
                parent.UpdateStatus("Querying [" + d.Name + "] Tables", phase_status++, total_status);
                DoQuery(d, parent, this.QueryDatabaseTables);
                
                parent.UpdateStatus("Querying [" + d.Name + "] Statistics", phase_status++, total_status);
                DoQuery(d, parent, this.QueryDatabaseStatistics);
                
                parent.UpdateStatus("Querying [" + d.Name + "] Index Fragmentation", phase_status++, total_status);
                DoQuery(d, parent, this.QueryDatabaseIndexFragmentation);
                
                parent.UpdateStatus("Querying [" + d.Name + "] Index Usage", phase_status++, total_status);
                DoQuery(d, parent, this.QueryDatabaseIndexUsage);
                
                parent.UpdateStatus("Querying [" + d.Name + "] Recent Full Backups", phase_status++, total_status);
                DoQuery(d, parent, this.QueryDatabaseRecentFullBackups);
                
                parent.UpdateStatus("Querying [" + d.Name + "] Monthly Full Backups", phase_status++, total_status);
                DoQuery(d, parent, this.QueryDatabaseMonthlyFullBackups);
                
                parent.UpdateStatus("Querying [" + d.Name + "] Missing Indexes", phase_status++, total_status);
                DoQuery(d, parent, this.QueryMissingIndexes);
                
                parent.UpdateStatus("Querying [" + d.Name + "] Stored Procedures", phase_status++, total_status);
                DoQuery(d, parent, this.QueryStoredProcedures);
            }

            // The returned SqlServer holds everything the queries above wrote into it.
            return s;
        }
	}
}
