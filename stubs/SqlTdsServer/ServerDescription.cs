// The server the SQL Server stand-in describes, read from a JSON description (see sample-server.json), and the
// answers to the queries the SQL Server collector sends, computed from it. A query is known by the catalog views
// it reads; "use [db];" before it sets the database that per-database views (tables, indexes, procedures, backups)
// read. What the description leaves out is answered as a server with none of it would: no rows, zero counts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace SqlTdsServer
{
    public class ServerDescription
    {
        public class Result
        {
            public string[] Columns = new string[0];
            public List<object[]> Rows = new List<object[]>();
            public int ErrorNumber;
            public string Error;

            /// <summary>Each column's type: that of its first value that isn't null, else string.</summary>
            public Type[] ColumnTypes()
            {
                return Columns.Select((c, i) =>
                {
                    object v = Rows.Select(r => r[i]).FirstOrDefault(x => x != null);
                    return v is bool ? typeof(bool) : v is int || v is long ? typeof(long) : v is double || v is decimal ? typeof(double)
                        : v is DateTime ? typeof(DateTime) : typeof(string);
                }).ToArray();
            }
        }

        private static readonly string[] SystemDatabases = { "master", "tempdb", "model", "msdb" };
        private readonly JsonObject _s;
        private readonly JsonObject _host;
        private readonly List<KeyValuePair<string, Func<JsonObject, Result>>> _queries;

        public string Name => Str(_s, "name", "SQL01");

        /// <summary>Major, minor, build (big-endian) and sub-build of ProductVersion, as PRELOGIN and LOGINACK give it.</summary>
        public byte[] VersionBytes
        {
            get
            {
                Version v = Version.Parse(Str(_s, "productVersion", "15.0.2000.5"));
                return new[] { (byte)v.Major, (byte)v.Minor, (byte)(v.Build >> 8), (byte)v.Build, (byte)0, (byte)0 };
            }
        }

        public ServerDescription(string json)
        {
            _s = JsonNode.Parse(json).AsObject();
            _host = _s["host"] as JsonObject ?? new JsonObject();
            int dbIndex = 0;
            foreach (JsonObject db in Databases)
            {
                if (db["id"] == null) db["id"] = 5 + dbIndex;
                dbIndex++;
                int fileIndex = 0;
                foreach (JsonObject f in List(db, "files")) if (f["id"] == null) f["id"] = ++fileIndex; else fileIndex++;
            }
            _queries = new List<KeyValuePair<string, Func<JsonObject, Result>>>
            {
                Q("@@version", db => Rows("Server Name,SQL Server and OS Version Info", new[] { new object[] { Name, Str(_s, "version") } })),
                Q("from sys.syslogins", db => Rows("Server Name,SQL Server Install Date", new[] { new object[] { Name, Date(_s, "installDate") } })),
                Q("serverproperty('machinename')", db => Rows("MachineName,ServerName,Instance,IsClustered,ComputerNamePhysicalNetBIOS,Edition,ProductLevel,ProductVersion,ProcessID,Collation,IsFullTextInstalled,IsIntegratedSecurityOnly",
                    new[] { new object[] { Machine, Name, Str(_s, "instance", null), 0L, Machine, Str(_s, "edition"), Str(_s, "productLevel", "RTM"), Str(_s, "productVersion", "15.0.2000.5"),
                        Num(_s, "processId", 1000), Str(_s, "collation", "SQL_Latin1_General_CP1_CI_AS"), Flag(_s, "fullTextInstalled") ? 1L : 0L, Flag(_s, "integratedSecurityOnly") ? 1L : 0L } })),
                Q("sys.dm_os_windows_info", db => Rows("windows_release,windows_service_pack_level,windows_sku,os_language_version,DEFAULT_DOMAIN()",
                    new[] { new object[] { Str(_host, "windowsRelease", "10.0"), Str(_host, "servicePack"), Num(_host, "sku", 7), Num(_host, "language", 1033), Str(_host, "domain", "WORKGROUP") } })),
                Q("select default_domain()", db => Rows("DEFAULT_DOMAIN()", new[] { new object[] { Str(_host, "domain", "WORKGROUP") } })),
                Q("from sys.dm_server_services where servicename like", db => Rows("servicename,startup_type,startup_type_desc,status,status_desc,process_id,last_startup_time,service_account,filename,is_clustered,cluster_nodename",
                    Services.Where(v => Str(v, "name").IndexOf("Agent", StringComparison.OrdinalIgnoreCase) >= 0).Select(v => new object[] { Str(v, "name"), 2L, Str(v, "startup", "Automatic"), Running(v) ? 4L : 1L,
                        Str(v, "status", "Running"), Num(v, "processId", 0), Date(v, "started") ?? Date(_s, "startTime"), Str(v, "account"), Str(v, "path"), "N", null }))),
                Q("from sys.dm_server_services", db => Rows("servicename,startup_type_desc,status_desc,last_startup_time,service_account,is_clustered,cluster_nodename",
                    Services.Select(v => new object[] { Str(v, "name"), Str(v, "startup", "Automatic"), Str(v, "status", "Running"), Date(v, "started") ?? Date(_s, "startTime"), Str(v, "account"), "N", null }))),
                Q("'sqlagent - generic refresher'", db => Rows("spid,program_name,loginame",
                    Services.Where(v => Str(v, "name").IndexOf("Agent", StringComparison.OrdinalIgnoreCase) >= 0 && Running(v)).Select(v => new object[] { 52L, "SQLAgent - Generic Refresher", Str(v, "account") }))),
                Q("sys.dm_os_nodes", db => Rows("node_id,node_state_desc,memory_node_id,online_scheduler_count,active_worker_count,avg_load_balance",
                    new[] { new object[] { 0L, "ONLINE", 0L, Num(_host, "cpus", 4), List(_s, "logins").Sum(l => Num(l, "sessions", 1)), 0L } })),
                Q("dm_os_ring_buffers", db => Rows("SQL Server Process CPU Utilization,System Idle Process,Other Process CPU Utilization,Event Time", new object[0][])),
                Q("from sys.dm_os_sys_info", db => Rows("Logical CPU Count,Hyperthread Ratio,Physical CPU Count,Physical Memory (MB),sqlserver_start_time,affinity_type_desc",
                    new[] { new object[] { Num(_host, "cpus", 4), Num(_host, "hyperthreadRatio", 1), Num(_host, "cpus", 4) / Num(_host, "hyperthreadRatio", 1), Num(_host, "memoryMb", 8192), Date(_s, "startTime"), "AUTO" } })),
                Q("from sys.configurations", db => Rows("name,value,value_in_use,description",
                    List(_s, "configurations").OrderBy(c => Str(c, "name"), StringComparer.OrdinalIgnoreCase)
                        .Select(c => new object[] { Str(c, "name"), Num(c, "value"), Num(c, "valueInUse", Num(c, "value")), Str(c, "description") }))),
                Q("sys.dm_os_volume_stats", db => Rows("DatabaseName,file_id,volume_mount_point,total_bytes,available_bytes,Space Free %",
                    AllFiles.Select(f => new { f, v = Volume(f.File) }).Select(x => new object[] { Str(x.f.Db, "name"), Num(x.f.File, "id"), x.v.Key,
                        Num(x.v.Value, "totalMb") << 20, Num(x.v.Value, "freeMb") << 20, Num(x.v.Value, "totalMb") == 0 ? 0 : Math.Round(100.0 * Num(x.v.Value, "freeMb") / Num(x.v.Value, "totalMb"), 1) }))),
                Q("inner join sys.master_files", db => Rows("Database Name,physical_name,io_stall_read_ms,num_of_reads,avg_read_stall_ms,io_stall_write_ms,num_of_writes,avg_write_stall_ms,io_stalls,total_io,avg_io_stall_ms",
                    AllFiles.Select(x => IoStall(x.Db, x.File)).OrderByDescending(r => (double)r[10]))),
                Q("aggregate_io_statistics", db => Share("I/O Rank,Database Name,Total I/O (MB),I/O Percent",
                    Databases.Select(d => new KeyValuePair<string, double>(Str(d, "name"), List(d, "files").Sum(f => Dbl(f, "mbRead") + Dbl(f, "mbWritten")))))),
                Q("from sys.master_files", db => Rows("Database Name,file_id,name,physical_name,type_desc,state_desc,Total Size in MB",
                    AllFiles.Where(x => Num(x.Db, "id") > 4 && Num(x.Db, "id") != 32767 || Num(x.Db, "id") == 2).OrderBy(x => Str(x.Db, "name"), StringComparer.OrdinalIgnoreCase)
                        .Select(x => new object[] { Str(x.Db, "name"), Num(x.File, "id"), Str(x.File, "name"), Str(x.File, "physicalName"), Str(x.File, "type", "ROWS"), Str(x.File, "state", "ONLINE"), Num(x.File, "sizeMb") }))),
                Q("from sys.databases as db", db => Rows("database_id,Database Name,Recovery Model,Log Reuse Wait Description,Log Size (KB),Log Used (KB),Log Used %,DB Compatibility Level,Page Verify Option,is_auto_create_stats_on,is_auto_update_stats_on,is_auto_update_stats_async_on,is_parameterization_forced,snapshot_isolation_state_desc,is_read_committed_snapshot_on,is_auto_close_on,is_auto_shrink_on,is_cdc_enabled",
                    Databases.Select(d => new { d, log = List(d, "files").Where(f => Str(f, "type") == "LOG").Sum(f => Num(f, "sizeMb")) * 1024 }).Where(x => x.log > 0)
                        .Select(x => new object[] { Num(x.d, "id"), Str(x.d, "name"), Str(x.d, "recoveryModel", "FULL"), Str(x.d, "logReuseWait", "NOTHING"), x.log, (long)(x.log * Dbl(x.d, "logUsedPct") / 100),
                            Math.Round(Dbl(x.d, "logUsedPct"), 2), Num(x.d, "compatibilityLevel", 150), Str(x.d, "pageVerify", "CHECKSUM"), true, true, false, false, "OFF", false, Flag(x.d, "autoClose"), Flag(x.d, "autoShrink"), false }))),
                Q("db_cpu_stats", db => Share("row_num,DatabaseName,CPU_Time_Ms,CPUPercent",
                    Databases.Where(d => Num(d, "cpuTimeMs") > 0).Select(d => new KeyValuePair<string, double>(Str(d, "name"), Num(d, "cpuTimeMs"))))),
                Q("with waits as", db => Waits()),
                Q("signal_wait_time_ms", db => List(_s, "waits").Sum(w => Dbl(w, "waitMs")) == 0 ? Fail(8134, "Divide by zero error encountered.")
                    : Rows("%signal (cpu) waits,%resource waits", new[] { new object[] {
                        Math.Round(100 * List(_s, "waits").Sum(w => Dbl(w, "signalMs")) / List(_s, "waits").Sum(w => Dbl(w, "waitMs")), 2),
                        Math.Round(100 * List(_s, "waits").Sum(w => Dbl(w, "waitMs") - Dbl(w, "signalMs")) / List(_s, "waits").Sum(w => Dbl(w, "waitMs")), 2) } })),
                Q("sys.dm_exec_sessions", db => Rows("login_name,session_count",
                    List(_s, "logins").Where(l => Num(l, "sessions", 1) > 0).OrderByDescending(l => Num(l, "sessions", 1)).Select(l => new object[] { Str(l, "name"), Num(l, "sessions", 1) }))),
                Q("sys.dm_os_schedulers", db => Rows("Avg Task Count,Avg Runnable Task Count,AvgPendingDiskIOCount", new[] { new object[] { 0L, 0L, 0L } })),
                Q("sys.dm_os_sys_memory", db => Rows("Physical Memory (MB),Available Memory (MB),Total Page File (MB),Available Page File (MB),System Cache (MB),System Memory State",
                    new[] { new object[] { Num(_host, "memoryMb", 8192), Num(_host, "availableMemoryMb", 4096), Num(_host, "pageFileMb", Num(_host, "memoryMb", 8192)),
                        Num(_host, "availablePageFileMb", Num(_host, "availableMemoryMb", 4096)), Num(_host, "systemCacheMb", 0), MemoryState } })),
                Q("sys.dm_os_process_memory", db => Rows("SQL Server Memory Usage (MB),large_page_allocations_kb,locked_page_allocations_kb,page_fault_count,memory_utilization_percentage,available_commit_limit_kb,process_physical_memory_low,process_virtual_memory_low",
                    new[] { new object[] { Num(_s, "memoryUsedMb", 1024), 0L, 0L, 0L, 100L, Num(_host, "availableMemoryMb", 4096) * 1024, MemoryState.EndsWith("low"), false } })),
                Q("dm_exec_cached_plans", db => Rows("QueryText,objtype,size_in_bytes", new object[0][])),
                Q("msdb.dbo.sp_help_job", db => Rows("job_id,originating_server,name,enabled,description,start_step_id,category,owner,notify_level_eventlog,notify_level_email,notify_level_netsend,notify_level_page,notify_email_operator,notify_netsend_operator,notify_page_operator,delete_level,date_created,date_modified,version_number,last_run_date,last_run_time,last_run_outcome,next_run_date,next_run_time,next_run_schedule_id,current_execution_status,current_execution_step,current_retry_attempt,has_step,has_schedule,has_target,type",
                    List(_s, "jobs").Select(j => new object[] { Str(j, "id"), Name, Str(j, "name"), Flag(j, "enabled", true) ? 1L : 0L, Str(j, "description"), 1L, Str(j, "category", "[Uncategorized (Local)]"), Str(j, "owner", "sa"),
                        2L, 0L, 0L, 0L, "", "", "", 0L, Date(j, "created"), Date(j, "modified") ?? Date(j, "created"), 1L, DayNumber(Date(j, "lastRun")), TimeNumber(Date(j, "lastRun")), Num(j, "lastOutcome", 5),
                        DayNumber(Date(j, "nextRun")), TimeNumber(Date(j, "nextRun")), List(j, "schedules").Select(s => Num(s, "id")).FirstOrDefault(), 4L, "0 (unknown)", 0L,
                        List(j, "steps").Count() > 0 ? 1L : 0L, List(j, "schedules").Count() > 0 ? 1L : 0L, 1L, 1L }))),
                Q("msdb.dbo.sysjobsteps", db => Rows("job_id,step_id,step_name,subsystem,command,flags,additional_parameters,cmdexec_success_code,on_success_action,on_success_step_id,on_fail_action,on_fail_step_id,server,database_name,database_user_name,retry_attempts,retry_interval,os_run_priority,output_file_name,last_run_outcome,last_run_duration,last_run_retries,last_run_date,last_run_time,proxy_id,step_uid",
                    Steps.OrderBy(x => Str(x.Job, "id")).ThenBy(x => x.Id).Select(x => new object[] { Str(x.Job, "id"), (long)x.Id, Str(x.Step, "name"), Str(x.Step, "subsystem", "TSQL"), Str(x.Step, "command"), 0L, null, 0L,
                        x.Id < List(x.Job, "steps").Count() ? 3L : 1L, 0L, 2L, 0L, null, Str(x.Step, "database", "master"), null, 0L, 0L, 0L, null, Num(x.Step, "lastOutcome", 1),
                        Num(x.Step, "lastDurationS", 0), 0L, DayNumber(Date(x.Step, "lastRun")), TimeNumber(Date(x.Step, "lastRun")), null, Guid.NewGuid().ToString() }))),
                Q("msdb.dbo.sysschedules", db => Rows("schedule_id,schedule_uid,originating_server_id,name,owner_sid,enabled,freq_type,freq_interval,freq_subday_type,freq_subday_interval,freq_relative_interval,freq_recurrence_factor,active_start_date,active_end_date,active_start_time,active_end_time,date_created,date_modified,version_number",
                    List(_s, "jobs").SelectMany(j => List(j, "schedules").Select(s => new object[] { Num(s, "id"), Guid.NewGuid().ToString(), 0L, Str(s, "name"), "0x01", Flag(s, "enabled", true) ? 1L : 0L,
                        Num(s, "freqType", 4), Num(s, "freqInterval", 1), Num(s, "freqSubdayType", 1), Num(s, "freqSubdayInterval", 0), 0L, Num(s, "freqRecurrenceFactor", 0),
                        DayNumber(Date(s, "start") ?? Date(j, "created")), 99991231L, TimeNumber(Date(s, "start") ?? Date(j, "created")), 235959L, Date(j, "created"), Date(j, "modified") ?? Date(j, "created"), 1L })))),
                Q("msdb.dbo.sysjobschedules", db => Rows("schedule_id,job_id,next_run_date,next_run_time",
                    List(_s, "jobs").SelectMany(j => List(j, "schedules").Select(s => new object[] { Num(s, "id"), Str(j, "id"), DayNumber(Date(j, "nextRun")), TimeNumber(Date(j, "nextRun")) })))),
                Q("msdb.dbo.sysjobhistory", db => Rows("instance_id,job_id,step_id,step_name,sql_message_id,sql_severity,message,run_status,run_date,run_time,run_duration,operator_id_emailed,operator_id_netsent,operator_id_paged,retries_attempted,server",
                    Steps.Where(x => Date(x.Step, "lastRun") != null).OrderBy(x => Str(x.Job, "id")).ThenBy(x => x.Id).Select((x, i) => new object[] { (long)i + 1, Str(x.Job, "id"), (long)x.Id, Str(x.Step, "name"), 0L, 0L,
                        Num(x.Step, "lastOutcome", 1) == 1 ? "The step succeeded." : "The step failed.", Num(x.Step, "lastOutcome", 1), DayNumber(Date(x.Step, "lastRun")), TimeNumber(Date(x.Step, "lastRun")),
                        Num(x.Step, "lastDurationS", 0), 0L, 0L, 0L, 0L, Name }))),
                Q("msdb.dbo.sysmaintplan_subplans", db => Rows("subplan_id,subplan_name,subplan_description,plan_id,job_id,msx_job_id,schedule_id,msx_plan",
                    List(_s, "maintenancePlans").SelectMany(p => List(p, "subplans").Select(s => new object[] { Str(s, "id").Trim('{', '}'), Str(s, "name"), Str(s, "description"), Str(p, "id", Guid.Empty.ToString()),
                        Str(s, "job"), null, s["schedule"] == null ? null : (object)Num(s, "schedule"), false })))),
                Q("sysssispackages", db => Rows("name,package", List(_s, "maintenancePlans").Select(p => new object[] { Str(p, "name"), Package(p) }))),
                Q("from sys.tables", db => Rows("name,create_date,lock_on_bulk_load,is_replicated,has_replication_filter,is_tracked_by_cdc,lock_escalation_desc",
                    Tables(db).OrderBy(t => Str(t, "name"), StringComparer.OrdinalIgnoreCase).Select(t => new object[] { Str(t, "name"), Date(t, "created"), false, false, false, false, "TABLE" }))),
                Q("inner join sys.stats", db => Rows("name,Index Name,Statistics Date,auto_created,no_recompute,user_created,row_count",
                    Tables(db).OrderBy(t => Date(t, "statsDate") ?? Date(t, "created")).Select(t => new object[] { Str(t, "name"), Index(t), Date(t, "statsDate") ?? Date(t, "created"), false, false, false, Num(t, "rows") }))),
                Q("dm_db_index_physical_stats", db => Rows("Database Name,Object Name,Index Name,index_id,index_type_desc,avg_fragmentation_in_percent,fragment_count,page_count",
                    Tables(db).Where(t => Num(t, "pages") > 1500).OrderByDescending(t => Dbl(t, "fragmentationPct"))
                        .Select(t => new object[] { Str(db, "name"), Str(t, "name"), Index(t), 1L, "CLUSTERED INDEX", Dbl(t, "fragmentationPct"), Math.Max(1, (long)(Num(t, "pages") * Dbl(t, "fragmentationPct") / 100)), Num(t, "pages") }))),
                Q("dm_db_index_usage_stats", db => Rows("ObjectName,IndexName,index_id,Reads,Writes,IndexType,FillFactor",
                    Tables(db).Where(t => Num(t, "reads") + Num(t, "writes") > 0).OrderByDescending(t => Num(t, "reads"))
                        .Select(t => new object[] { Str(t, "name"), Index(t), 1L, Num(t, "reads"), Num(t, "writes"), "CLUSTERED", Num(t, "fillFactor", 0) }))),
                Q("dm_db_missing_index", db => Rows("index_advantage,last_user_seek,Database.Schema.Table,equality_columns,inequality_columns,included_columns,unique_compiles,user_seeks,avg_total_user_cost,avg_user_impact,Table Name,Table Rows", new object[0][])),
                Q("top (30) bs.server_name", db => Rows("server_name,Database Name,Uncompressed Backup Size (MB),Compressed Backup Size (MB),Compression Ratio,Backup Elapsed Time (sec),Backup Finish Date",
                    FullBackups(db).Where(b => Num(b, "seconds") > 0).OrderByDescending(b => Date(b, "finish")).Take(30).Select(b => new object[] { Name, Str(db, "name"), Num(b, "sizeMb"),
                        Num(b, "compressedSizeMb", Num(b, "sizeMb")), Math.Round(Dbl(b, "sizeMb") / Num(b, "compressedSizeMb", Num(b, "sizeMb")), 2), Num(b, "seconds"), Date(b, "finish") }))),
                Q("from msdb.dbo.backupset", db => Rows("Database,Month,Backup Size (MB),Compressed Backup Size (MB),Compression Ratio",
                    FullBackups(db).Where(b => Date(b, "finish").Value.AddSeconds(-Num(b, "seconds")) >= DateTime.Now.AddMonths(-12)).GroupBy(b => Date(b, "finish").Value.AddSeconds(-Num(b, "seconds")).Month)
                        .Select(g => new object[] { Str(db, "name"), (long)g.Key, Math.Round(g.Average(b => Dbl(b, "sizeMb")), 2), Math.Round(g.Average(b => Num(b, "compressedSizeMb", Num(b, "sizeMb"))), 2),
                            Math.Round(g.Average(b => Dbl(b, "sizeMb") / Num(b, "compressedSizeMb", Num(b, "sizeMb"))), 2) }))),
                Q("'sql_stored_procedure'", db => Rows("name,type_desc,create_date,modify_date,cached_time,last_execution_time,execution_count",
                    List(db, "procedures").OrderBy(p => Str(p, "name"), StringComparer.OrdinalIgnoreCase).Select(p => new object[] { Str(p, "name"), "SQL_STORED_PROCEDURE", Date(p, "created"),
                        Date(p, "modified") ?? Date(p, "created"), Num(p, "executions") > 0 ? Date(p, "lastExecution") : null, Num(p, "executions") > 0 ? Date(p, "lastExecution") : null, Num(p, "executions") > 0 ? (object)Num(p, "executions") : null }))),
            };
        }

        /// <summary>Answers one SQL batch; a leading "use [db];" switches the connection's database first.</summary>
        public Result Answer(string sql, ref string database)
        {
            string text = sql.Trim();
            Match use = Regex.Match(text, @"^use\s+\[((?:[^\]]|\]\])*)\]\s*;", RegexOptions.IgnoreCase);
            if (use.Success)
            {
                string name = use.Groups[1].Value.Replace("]]", "]");
                if (Database(name) == null && !SystemDatabases.Contains(name, StringComparer.OrdinalIgnoreCase))
                {
                    return Fail(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
                }
                database = name;
                text = text.Substring(use.Length);
            }
            string query = Regex.Replace(text, @"\s+", " ").ToLowerInvariant();
            if (query.Contains("regread ")) return Registry(query);
            foreach (KeyValuePair<string, Func<JsonObject, Result>> q in _queries)
            {
                if (query.Contains(q.Key)) return Project(q.Value(Database(database)), query);
            }
            return Fail(50000, "The SQL Server stand-in does not know this query.");
        }

        private static KeyValuePair<string, Func<JsonObject, Result>> Q(string key, Func<JsonObject, Result> answer)
        {
            return new KeyValuePair<string, Func<JsonObject, Result>>(key, answer);
        }

        private static Result Rows(string columns, IEnumerable<object[]> rows)
        {
            return new Result { Columns = columns.Split(','), Rows = rows.ToList() };
        }

        /// <summary>Only the columns the query names, where it names some but not all: older versions' queries read fewer.</summary>
        private static Result Project(Result result, string query)
        {
            int[] named = Enumerable.Range(0, result.Columns.Length)
                .Where(i => Regex.IsMatch(query, @"(?<!\w)\[?" + Regex.Escape(result.Columns[i].ToLowerInvariant()) + @"\]?(?!\w)")).ToArray();
            if (result.Error != null || query.Contains("select *") || named.Length == 0 || named.Length == result.Columns.Length) return result;
            return new Result { Columns = named.Select(i => result.Columns[i]).ToArray(), Rows = result.Rows.Select(r => named.Select(i => r[i]).ToArray()).ToList() };
        }

        private static Result Fail(int number, string message)
        {
            return new Result { ErrorNumber = number, Error = message };
        }

        /// <summary>A ranked share of a total (CPU or I/O by database): rank, name, amount, percent; SQL's divide by zero on a zero total.</summary>
        private static Result Share(string columns, IEnumerable<KeyValuePair<string, double>> amounts)
        {
            List<KeyValuePair<string, double>> list = amounts.OrderByDescending(a => a.Value).ToList();
            double total = list.Sum(a => a.Value);
            if (list.Count > 0 && total == 0) return Fail(8134, "Divide by zero error encountered.");
            return Rows(columns, list.Select((a, i) => new object[] { (long)i + 1, a.Key, Math.Round(a.Value, 2), Math.Round(100 * a.Value / total, 2) }));
        }

        private Result Waits()
        {
            List<JsonObject> waits = List(_s, "waits").OrderByDescending(w => Dbl(w, "waitMs")).ToList();
            double total = waits.Sum(w => Dbl(w, "waitMs")), running = 0;
            List<object[]> rows = new List<object[]>();
            foreach (JsonObject w in waits)
            {
                double pct = 100 * Dbl(w, "waitMs") / total;
                running += pct;
                if (running - pct < 99) rows.Add(new object[] { Str(w, "type"), Math.Round(Dbl(w, "waitMs") / 1000, 2), Math.Round(pct, 2), Math.Round(running, 2) });
            }
            return Rows("wait_type,wait_time_s,pct,running_pct", rows);
        }

        /// <summary>xp_regread / xp_instance_regread of the host's registry values the collector reads.</summary>
        private Result Registry(string query)
        {
            string name = Regex.Match(query, @"'([^']*)'\s*;?$").Groups[1].Value;
            string[,] values = { { "systemroot", Str(_host, "systemRoot", @"C:\Windows") }, { "processornamestring", Str(_host, "cpu") },
                { "currentversion", Str(_host, "windowsRelease", "10.0") }, { "csdversion", Str(_host, "servicePack") }, { "productname", Str(_host, "os") },
                { "installlanguage", Num(_host, "language", 1033).ToString("X4") } };
            List<object[]> rows = new List<object[]>();
            for (int i = 0; i < values.GetLength(0); i++)
            {
                if (values[i, 0] == name) rows.Add(new object[] { name, values[i, 1] });
            }
            return Rows("Value,Data", rows);
        }

        private string Machine => Str(_s, "machineName", Name);

        /// <summary>The host's memory state as SQL Server names it: low below a tenth of the memory free, high from a fifth, steady between.</summary>
        private string MemoryState
        {
            get
            {
                long total = Num(_host, "memoryMb", 8192), available = Num(_host, "availableMemoryMb", 4096);
                return available * 10 < total ? "Available physical memory is low" : available * 5 >= total ? "Available physical memory is high" : "Physical memory usage is steady";
            }
        }

        private IEnumerable<JsonObject> Databases => List(_s, "databases");
        private IEnumerable<JsonObject> Services => List(_s, "services");
        private static bool Running(JsonObject service) => Str(service, "status", "Running") == "Running";
        private static string Index(JsonObject table) => Str(table, "index", "PK_" + Str(table, "name"));
        private static IEnumerable<JsonObject> Tables(JsonObject db) => List(db, "tables");

        private JsonObject Database(string name)
        {
            return Databases.FirstOrDefault(d => string.Equals(Str(d, "name"), name, StringComparison.OrdinalIgnoreCase));
        }

        private IEnumerable<(JsonObject Db, JsonObject File)> AllFiles => Databases.SelectMany(d => List(d, "files").Select(f => (d, f)));

        private IEnumerable<(JsonObject Job, JsonObject Step, int Id)> Steps => List(_s, "jobs").SelectMany(j => List(j, "steps").Select((s, i) => (j, s, i + 1)));

        private static IEnumerable<JsonObject> FullBackups(JsonObject db)
        {
            return List(db, "backups").Where(b => Str(b, "type", "D") == "D" && Num(b, "sizeMb") > 0 && Date(b, "finish") != null);
        }

        private KeyValuePair<string, JsonObject> Volume(JsonObject file)
        {
            string path = Str(file, "physicalName");
            string root = path.Length >= 3 ? path.Substring(0, 3) : path;
            JsonObject volume = (_s["volumes"] as JsonObject)?[root] as JsonObject;
            return new KeyValuePair<string, JsonObject>(root, volume ?? new JsonObject());
        }

        private static object[] IoStall(JsonObject db, JsonObject f)
        {
            long reads = Num(f, "reads"), writes = Num(f, "writes"), readStall = Num(f, "readStallMs"), writeStall = Num(f, "writeStallMs");
            return new object[] { Str(db, "name"), Str(f, "physicalName"), readStall, reads, Math.Round(readStall / (1.0 + reads), 1), writeStall, writes,
                Math.Round(writeStall / (1.0 + writes), 1), readStall + writeStall, reads + writes, Math.Round((readStall + writeStall) / (1.0 + reads + writes), 1) };
        }

        /// <summary>The maintenance plan's SSIS package: SQL Server 2019's format (names as attributes) from version 15, the older one before.</summary>
        private string Package(JsonObject plan)
        {
            bool attributes = VersionBytes[0] >= 15;
            Func<string, string, string> named = (name, id) => attributes
                ? " DTS:ObjectName=\"" + SecurityElement.Escape(name) + "\" DTS:DTSID=\"" + id + "\">"
                : "><DTS:Property DTS:Name=\"ObjectName\">" + SecurityElement.Escape(name) + "</DTS:Property><DTS:Property DTS:Name=\"DTSID\">" + id + "</DTS:Property>";
            string xml = "<DTS:Executable xmlns:DTS=\"www.microsoft.com/SqlServer/Dts\" DTS:ExecutableType=\"Microsoft.Package\">" + (attributes ? "<DTS:Executables>" : "");
            foreach (JsonObject sub in List(plan, "subplans"))
            {
                xml += "<DTS:Executable DTS:ExecutableType=\"STOCK:SEQUENCE\"" + named(Str(sub, "name"), "{" + Str(sub, "id").Trim('{', '}').ToUpper() + "}") + (attributes ? "<DTS:Executables>" : "");
                foreach (JsonNode task in (sub["tasks"] as JsonArray) ?? new JsonArray())
                {
                    xml += "<DTS:Executable DTS:ExecutableType=\"STOCK:Task\"" + named(task.ToString(), "{" + Guid.NewGuid().ToString().ToUpper() + "}") + "</DTS:Executable>";
                }
                xml += (attributes ? "</DTS:Executables>" : "") + "</DTS:Executable>";
            }
            return xml + (attributes ? "</DTS:Executables>" : "") + "</DTS:Executable>";
        }

        private static object DayNumber(DateTime? d) => d == null ? 0L : (long)(d.Value.Year * 10000 + d.Value.Month * 100 + d.Value.Day);
        private static object TimeNumber(DateTime? d) => d == null ? 0L : (long)(d.Value.Hour * 10000 + d.Value.Minute * 100 + d.Value.Second);

        private static IEnumerable<JsonObject> List(JsonNode n, string key)
        {
            return (n?[key] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>();
        }

        private static string Str(JsonNode n, string key, string fallback = "")
        {
            return n?[key] == null ? fallback : n[key].ToString();
        }

        private static long Num(JsonNode n, string key, long fallback = 0)
        {
            return n?[key] == null ? fallback : (long)Dbl(n, key);
        }

        private static double Dbl(JsonNode n, string key)
        {
            return n?[key] == null ? 0 : double.Parse(n[key].ToString(), CultureInfo.InvariantCulture);
        }

        private static bool Flag(JsonNode n, string key, bool fallback = false)
        {
            return n?[key] == null ? fallback : n[key].GetValue<bool>();
        }

        private static DateTime? Date(JsonNode n, string key)
        {
            return n?[key] == null ? (DateTime?)null : DateTime.Parse(n[key].ToString(), CultureInfo.InvariantCulture);
        }
    }
}
