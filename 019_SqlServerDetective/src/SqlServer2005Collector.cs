/*
 * Takes an inventory and health snapshot of a SQL Server 2005 instance by running catalog,
 * registry and dynamic-management queries and copying each result row into a SqlServer object
 * graph. CollectData is the entry point: it sets the connection string, builds the root SqlServer
 * and its HostComputer, runs the server-level queries, then loops over the collected databases and
 * runs the per-database queries. Several queries look a database up by name and create it when
 * absent, so whichever query first names a database creates its entry and later ones fill in more
 * fields. Per-database queries prefix their batch with a USE of the bracket-quoted name so they
 * run in that database. Progress is reported through parent.UpdateStatus with a running step
 * counter.
 */
namespace SqlServerDetective
{
  using System;
  using System.Text;
  using NetworkAssessment;

  using SqlServerDetective.Data;

  /// <summary>
  /// Version-specific collector whose queries use SQL Server 2005 catalog views and DMVs; each
  /// private Query method takes the object it fills and is run through DoQuery from CollectData.
  /// </summary>
  class SqlServer2005Collector : SqlServerCollector
  {

    #region "Querying"

    /// <summary>
    /// Reads the server name and install date from a single login row; if several rows came back
    /// the last one would win, and with no rows both fields keep their previous values.
    /// </summary>
    private void QueryInstallDate(SqlServer s)
    {
      // The WHERE clause keeps only the login whose sid equals the binary literal, so the result
      // is expected to be a single row.
      var rows = DbUtil.GetRows(@"SELECT @@SERVERNAME AS [Server Name], createdate AS [SQL Server Install Date] FROM sys.syslogins WITH (NOLOCK) WHERE [sid] = 0x010100000000000512000000;");


      foreach (var r in rows)
      {
        s.Server = Convert.ToString(r[0]);
        // The datetime is turned into text and parsed back, so it relies on Convert.ToString and
        // DateTime.Parse using the same current culture.
        s.InstallDate = DateTime.Parse(Convert.ToString(r[1]));
      }

    }

    /// <summary>
    /// Copies one row of SERVERPROPERTY values onto the server; the second column (ServerName) is
    /// selected but not stored, which is why the indices jump from 0 to 2.
    /// </summary>
    private void QueryServerProperties(SqlServer s)
    {
      var rows = DbUtil.GetRows(@"SELECT SERVERPROPERTY('MachineName') AS [MachineName], SERVERPROPERTY('ServerName') AS [ServerName],SERVERPROPERTY('InstanceName') AS [Instance], SERVERPROPERTY('IsClustered') AS [IsClustered], SERVERPROPERTY('ComputerNamePhysicalNetBIOS') AS [ComputerNamePhysicalNetBIOS], SERVERPROPERTY('Edition') AS [Edition], SERVERPROPERTY('ProductLevel') AS [ProductLevel], SERVERPROPERTY('ProductVersion') AS [ProductVersion], SERVERPROPERTY('ProcessID') AS [ProcessID],SERVERPROPERTY('Collation') AS [Collation], SERVERPROPERTY('IsFullTextInstalled') AS [IsFullTextInstalled], SERVERPROPERTY('IsIntegratedSecurityOnly') AS [IsIntegratedSecurityOnly];");

      foreach (var r in rows)
      {
        s.MachineName = Convert.ToString(r[0]);
        // SERVERPROPERTY('InstanceName') is NULL for a default instance, and Convert.ToString on
        // DBNull yields an empty string, so Instance is empty rather than null in that case.
        s.Instance = Convert.ToString(r[2]);
        s.IsClustered = Convert.ToString(r[3]);
        s.NetBiosName = Convert.ToString(r[4]);
        s.Edition = Convert.ToString(r[5]);
        s.ProductLevel = Convert.ToString(r[6]);
        s.Version = Convert.ToString(r[7]);
        s.ProcessId = Convert.ToInt32(r[8]);
        s.Collation = Convert.ToString(r[9]);
        // The flag properties arrive as integers; Convert.ToBoolean maps any nonzero value to true
        // and 0 to false.
        s.IsFullTextInstalled = Convert.ToBoolean(r[10]);
        s.IsIntegratedSecurityOnly = Convert.ToBoolean(r[11]);
      }
    }

    /// <summary>
    /// Pulls Windows version details by reading registry values through xp_regread, one value per
    /// call; each call returns a row whose second column holds the registry data, hence r[1]
    /// throughout.
    /// </summary>
    private void QueryWindowsProperties(SqlServer s)
    {
      var rows = DbUtil.GetRows(@"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'CurrentVersion'");

      foreach (var r in rows)
      {
        s.WindowsRelease = Convert.ToString(r[1]);
      }

      rows = DbUtil.GetRows(@"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'CSDVersion'");

      foreach (var r in rows)
      {
        s.ServicePack = Convert.ToString(r[1]);
      }

      rows = DbUtil.GetRows(@"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'ProductName'");

      foreach (var r in rows)
      {
        s.WindowsSku = Convert.ToString(r[1]);
      }

      rows = DbUtil.GetRows(@"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SYSTEM\CurrentControlSet\Control\Nls\Language',N'InstallLanguage'");

      foreach (var r in rows)
      {
        s.OsLanguageVersion = Convert.ToString(r[1]);
      }

      // CollectData already creates HostComputer, but this guard lets the method run on a server
      // whose HostComputer was never set.
      if (s.HostComputer == null)
      {
        s.HostComputer = new Computer();
      }

      // DEFAULT_DOMAIN() returns one row; a new Domain replaces any domain already on the host
      // computer.
      rows = DbUtil.GetRows(@"select DEFAULT_DOMAIN()");

      foreach (var r in rows)
      {
        var d = new Domain();
        d.Name = Convert.ToString(r[0]);
        s.HostComputer.Domain = d;
      }

      // Os must exist before SystemDir can be written below, so it is created on demand.
      if (s.HostComputer.Os == null)
      {
        s.HostComputer.Os = new NetworkAssessment.OperatingSystem();
      }

      rows = DbUtil.GetRows(@"EXEC xp_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\Microsoft\Windows NT\CurrentVersion',N'SystemRoot'");

      foreach (var r in rows)
      {
        s.HostComputer.Os.SystemDir = Convert.ToString(r[1]);
      }

    }

    /// <summary>
    /// Records CPU and memory figures from sys.dm_os_sys_info; each call appends another Cpu entry,
    /// so running it twice would list the processors twice.
    /// </summary>
    private void QueryHardwareProperties(SqlServer s)
    {
      if (s.HostComputer == null)
      {
        s.HostComputer = new Computer();
      }


      // The physical count is integer division in SQL, e.g. 16 logical CPUs with a ratio of 2
      // gives 8; memory is bytes divided by 1048576, e.g. 8589934592 bytes becomes 8192 MB.
      var rows = DbUtil.GetRows(@"SELECT cpu_count AS [Logical CPU Count], hyperthread_ratio AS [Hyperthread Ratio],cpu_count/hyperthread_ratio AS [Physical CPU Count], physical_memory_in_bytes/1048576 AS [Physical Memory (MB)]  FROM sys.dm_os_sys_info WITH (NOLOCK) OPTION (RECOMPILE);");

      foreach (var r in rows)
      {
        var cpu = new Cpu()
        {
          HyperthreadRatio = Convert.ToInt32(r[1]),
          Cores = Convert.ToString(r[2])
        };

        s.HostComputer.Cpus.Add(cpu);

        // Ram is stored as the MB figure in string form.
        s.HostComputer.Ram = Convert.ToString(r[3]);
      }


    }

    /// <summary>
    /// Reads the name of processor 0 only and copies it onto every Cpu already in the list; it must
    /// run after QueryHardwareProperties, because with an empty list the name is read and then
    /// discarded.
    /// </summary>
    private void QueryProcessor(SqlServer s)
    {
      var rows = DbUtil.GetRows(@"EXEC xp_instance_regread 'HKEY_LOCAL_MACHINE', 'HARDWARE\DESCRIPTION\System\CentralProcessor\0','ProcessorNameString'");

      foreach (var r in rows)
      {
        var cpuName = Convert.ToString(r[1]);

        foreach (var cpu in s.HostComputer.Cpus)
        {
          cpu.Name = cpuName;
        }
      }
    }

    /// <summary>
    /// Copies every sp_configure setting, ordered by name, into InstanceConfigurationValues,
    /// appending on each call.
    /// </summary>
    private void QueryInstanceConfigurationSettings(SqlServer s)
    {
      var rows = DbUtil.GetRows(@"SELECT name, value, value_in_use, [description] FROM sys.configurations WITH (NOLOCK) ORDER BY name OPTION (RECOMPILE)");

      foreach (var r in rows)
      {
        var c = new ConfigurationValue()
        {
          Name = Convert.ToString(r[0]),
          Value = Convert.ToInt32(r[1]),
          ValueInUse = Convert.ToInt32(r[2]),
          Description = Convert.ToString(r[3])
        };
        s.InstanceConfigurationValues.Add(c);
      }
    }

    /// <summary>
    /// Lists data and log files per database, grouping them under Database objects that are looked
    /// up by name and created on first sight.
    /// </summary>
    private void QueryDatabaseFiles(SqlServer s)
    {
      // size is counted in 8 KB pages, so size/128.0 gives MB, e.g. 12800 pages becomes 100 MB.
      var rows = DbUtil.GetRows(@"SELECT DB_NAME([database_id])AS [Database Name], [file_id], name, physical_name, type_desc, state_desc, CONVERT( bigint, size/128.0) AS [Total Size in MB] FROM sys.master_files WITH (NOLOCK) WHERE [database_id] > 4 AND [database_id] <> 32767 OR [database_id] = 2 ORDER BY DB_NAME([database_id]) OPTION (RECOMPILE)");

      foreach (var r in rows)
      {
        var dbName = Convert.ToString(r[0]);

        var db = s.GetDatabaseByName(dbName);

        if (db == null)
        {
          db = new Database() { Name = dbName };
          s.Databases.Add(db);
        }

        // Each row adds a new file entry; QueryIoStalls later finds these same entries by physical
        // name.
        var f = new DatabaseFile()
        {
          Id = Convert.ToInt32(r[1]),
          Name = Convert.ToString(r[2]),
          PhysicalName = Convert.ToString(r[3]),
          Type = Convert.ToString(r[4]),
          State = Convert.ToString(r[5]),
          TotalSizeMb = Convert.ToInt32(r[6])
        };

        db.Files.Add(f);
      }
    }

    /// <summary>
    /// Fills recovery, log and option settings for each database; log sizes come from performance
    /// counters joined on the database name as the counter instance.
    /// </summary>
    private void QueryDatabaseProperties(SqlServer s)
    {
      // Log Used % is used/size rounded to DECIMAL(18,2) before multiplying by 100, e.g. 512 KB
      // used of 2048 KB gives 0.25 then 25.00; the ls.cntr_value > 0 filter keeps the division
      // away from zero.
      var rows = DbUtil.GetRows(@"SELECT db.database_id,db.[name] AS [Database Name], db.recovery_model_desc AS [Recovery Model], db.log_reuse_wait_desc AS [Log Reuse Wait Description], ls.cntr_value AS [Log Size (KB)], lu.cntr_value AS [Log Used (KB)],CAST(CAST(lu.cntr_value AS FLOAT) / CAST(ls.cntr_value AS FLOAT)AS DECIMAL(18,2)) * 100 AS [Log Used %], db.[compatibility_level] AS [DB Compatibility Level], db.page_verify_option_desc AS [Page Verify Option], db.is_auto_create_stats_on, db.is_auto_update_stats_on,db.is_auto_update_stats_async_on, db.is_parameterization_forced, db.snapshot_isolation_state_desc, db.is_read_committed_snapshot_on,db.is_auto_close_on, db.is_auto_shrink_on FROM sys.databases AS db WITH (NOLOCK) INNER JOIN sys.dm_os_performance_counters AS lu WITH (NOLOCK) ON db.name = lu.instance_name INNER JOIN sys.dm_os_performance_counters AS ls WITH (NOLOCK) ON db.name = ls.instance_name WHERE lu.counter_name LIKE N'Log File(s) Used Size (KB)%' AND ls.counter_name LIKE N'Log File(s) Size (KB)%' AND ls.cntr_value > 0 OPTION (RECOMPILE);");

      foreach (var row in rows)
      {
        // A row whose conversion throws is dropped by the catch below, though fields assigned
        // before the failing line stay set on the Database.
        try
        {
          // Unlike the other methods, the name is read with GetString, which expects the column to
          // be a non-null string.
          var dbName = row.GetString(1);

          var db = s.GetDatabaseByName(dbName);

          if (db == null)
          {
            db = new Database() { Name = dbName };
            s.Databases.Add(db);
          }

          db.Id = Convert.ToInt32(row[0]);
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
        }
        catch (Exception e)
        {
        }
      }
    }

    #region "Per Database"

    /// <summary>
    /// Builds a bracket-delimited T-SQL identifier by doubling any closing bracket, e.g. a]b
    /// becomes [a]]b]; null becomes [], so a database name is always embedded as one identifier in
    /// the USE statements.
    /// </summary>
    private static string QuoteName(string name)
    {
      return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
    }

    /// <summary>
    /// Collects missing-index suggestions after switching the batch to database d, so OBJECT_NAME
    /// and sys.partitions resolve against that database.
    /// </summary>
    private void QueryMissingIndexes(Database d)
    {
      // index_advantage is user_seeks * avg_total_user_cost * avg_user_impact/100, e.g. 1000 seeks
      // at cost 2.5 with 40 percent impact gives 1000.00; rows come sorted with the highest
      // advantage first, and DISTINCT removes duplicates from the join.
      var rows = DbUtil.GetRows($"use {QuoteName(d.Name)}; SELECT DISTINCT CONVERT(decimal(18,2), user_seeks * avg_total_user_cost * (avg_user_impact * 0.01)) AS [index_advantage], migs.last_user_seek, mid.[statement] AS [Database.Schema.Table],mid.equality_columns, mid.inequality_columns, mid.included_columns,migs.unique_compiles, migs.user_seeks, migs.avg_total_user_cost, migs.avg_user_impact,OBJECT_NAME(mid.object_id) AS [Table Name], p.rows AS [Table Rows] FROM sys.dm_db_missing_index_group_stats AS migs WITH (NOLOCK) INNER JOIN sys.dm_db_missing_index_groups AS mig WITH (NOLOCK) ON migs.group_handle = mig.index_group_handle INNER JOIN sys.dm_db_missing_index_details AS mid WITH (NOLOCK) ON mig.index_handle = mid.index_handle INNER JOIN sys.partitions AS p WITH (NOLOCK) ON p.object_id = mid.object_id ORDER BY index_advantage DESC OPTION (RECOMPILE);");


      foreach (var r in rows)
      {
        var mi = new MissingIndex()
        {
          IndexAdvantage = Convert.ToDecimal(r[0]),
          LastUserSeek = DateTime.Parse(Convert.ToString(r[1])),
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
    
    #endregion


    /// <summary>
    /// Adds per-file I/O stall figures, matching each row to an existing file by database name and
    /// physical path and creating the database or file when no match exists.
    /// </summary>
    private void QueryIoStalls(SqlServer s)
    {
      // Each average adds 1.0 to the divisor so a file with no reads or writes does not divide by
      // zero, e.g. 500 ms of read stall over 99 reads gives 500/100 = 5.0.
      var rows = DbUtil.GetRows(@"SELECT DB_NAME(fs.database_id) AS [Database Name], mf.physical_name, io_stall_read_ms, num_of_reads,CAST(io_stall_read_ms/(1.0 + num_of_reads) AS NUMERIC(10,1)) AS [avg_read_stall_ms],io_stall_write_ms, num_of_writes,CAST(io_stall_write_ms/(1.0+num_of_writes) AS NUMERIC(10,1)) AS [avg_write_stall_ms],io_stall_read_ms + io_stall_write_ms AS [io_stalls], num_of_reads + num_of_writes AS [total_io],CAST((io_stall_read_ms + io_stall_write_ms)/(1.0 + num_of_reads + num_of_writes) AS NUMERIC(10,1)) AS [avg_io_stall_ms] FROM sys.dm_io_virtual_file_stats(null,null) AS fs INNER JOIN sys.master_files AS mf WITH (NOLOCK) ON fs.database_id = mf.database_id AND fs.[file_id] = mf.[file_id] ORDER BY avg_io_stall_ms DESC OPTION (RECOMPILE);");

      foreach (var r in rows)
      {

        var dbName = Convert.ToString(r[0]);

        var db = s.GetDatabaseByName(dbName);

        if (db == null)
        {
          db = new Database() { Name = dbName };
          s.Databases.Add(db);
        }

        var physicalName = Convert.ToString(r[1]);
        // Running after QueryDatabaseFiles lets these stats land on the file entries that query
        // created instead of on duplicates.
        var dbFile = db.GetDatabaseFileByPhysicalName(physicalName);

        if (dbFile == null)
        {
          dbFile = new DatabaseFile();
          db.Files.Add(dbFile);
        }


        dbFile.PhysicalName = Convert.ToString(r[1]);
        dbFile.IoStallReadMs = Convert.ToInt32(r[2]);
        dbFile.NumReads = Convert.ToInt32(r[3]);
        dbFile.AvgReadStallMs = Convert.ToDecimal(r[4]);
        dbFile.IoStallWriteMs = Convert.ToInt32(r[5]);
        dbFile.NumWrites = Convert.ToInt32(r[6]);
        dbFile.AvgWriteStallMs = Convert.ToDecimal(r[7]);
        dbFile.IoStallMs = Convert.ToInt32(r[8]);
        dbFile.TotalIo = Convert.ToInt32(r[9]);
        dbFile.AvgIoStallMs = Convert.ToDecimal(r[10]);



      }
    }

    /// <summary>
    /// Sums cached-plan worker time per database and records each database's total and share.
    /// </summary>
    private void QueryDatabaseCpu(SqlServer s)
    {
      // The window SUM in CPUPercent is evaluated after the WHERE filter, so percentages are
      // shares of the included databases only, e.g. 300 of a 1200 total gives 25.00.
      var rows = DbUtil.GetRows(@"WITH DB_CPU_Stats AS (SELECT DatabaseID, DB_Name(DatabaseID) AS [DatabaseName], SUM(total_worker_time) AS [CPU_Time_Ms]  FROM sys.dm_exec_query_stats AS qs  CROSS APPLY (SELECT CONVERT(int, value) AS [DatabaseID]               FROM sys.dm_exec_plan_attributes(qs.plan_handle)               WHERE attribute = N'dbid') AS F_DB  GROUP BY DatabaseID) SELECT ROW_NUMBER() OVER(ORDER BY [CPU_Time_Ms] DESC) AS [row_num],        DatabaseName, [CPU_Time_Ms],        CAST([CPU_Time_Ms] * 1.0 / SUM([CPU_Time_Ms]) OVER() * 100.0 AS DECIMAL(5, 2)) AS [CPUPercent] FROM DB_CPU_Stats WHERE DatabaseID > 4 AND DatabaseID <> 32767 ORDER BY row_num OPTION (RECOMPILE);");

      foreach (var r in rows)
      {
        var dbName = Convert.ToString(r[1]);

        var db = s.GetDatabaseByName(dbName);

        if (db == null)
        {
          db = new Database() { Name = dbName };
          s.Databases.Add(db);
        }


        db.CpuTimeMs = Convert.ToInt64(r[2]);
        db.CpuPercent = Convert.ToDecimal(r[3]);
      }
    }

    /// <summary>
    /// Records total bytes read and written per database in MB and each database's share of the
    /// instance total.
    /// </summary>
    private void QueryDatabaseIo(SqlServer s)
    {
      // io_in_mb divides summed bytes by 1048576, e.g. 5242880 bytes gives 5.00 MB, and I/O
      // Percent divides by the sum over all rows.
      var rows = DbUtil.GetRows(@"WITH Aggregate_IO_Statistics AS (SELECT DB_NAME(database_id) AS [Database Name], CAST(SUM(num_of_bytes_read + num_of_bytes_written)/1048576 AS DECIMAL(12, 2)) AS io_in_mb FROM sys.dm_io_virtual_file_stats(NULL, NULL) AS [DM_IO_STATS] GROUP BY database_id) SELECT ROW_NUMBER() OVER(ORDER BY io_in_mb DESC) AS [I/O Rank], [Database Name], io_in_mb AS [Total I/O (MB)],        CAST(io_in_mb/ SUM(io_in_mb) OVER() * 100.0 AS DECIMAL(5,2)) AS [I/O Percent] FROM Aggregate_IO_Statistics ORDER BY [I/O Rank] OPTION (RECOMPILE);");

      foreach (var r in rows)
      {
        var dbName = Convert.ToString(r[1]);

        var db = s.GetDatabaseByName(dbName);

        if (db == null)
        {
          db = new Database() { Name = dbName };
          s.Databases.Add(db);
        }

        db.TotalIoMb = Convert.ToDecimal(r[2]);
        db.IoPct = Convert.ToDecimal(r[3]);
      }
    }

    /// <summary>
    /// Stores the wait types that make up the first 99 percent of wait time, after excluding the
    /// listed wait types.
    /// </summary>
    private void QueryWaits(SqlServer s)
    {
      // The self-join sums percentages of every wait ranked at or above W1, and the HAVING keeps
      // W1 while the total before it is under 99, e.g. shares 60, 30, 8, 2 have prior totals 0,
      // 60, 90, 98 and are all kept; running_pct is selected but not stored.
      var rows = DbUtil.GetRows(@"WITH Waits AS (SELECT wait_type, wait_time_ms / 1000. AS wait_time_s,100. * wait_time_ms / SUM(wait_time_ms) OVER() AS pct,ROW_NUMBER() OVER(ORDER BY wait_time_ms DESC) AS rn FROM sys.dm_os_wait_stats WITH (NOLOCK) WHERE wait_type NOT IN (N'CLR_SEMAPHORE',N'LAZYWRITER_SLEEP',N'RESOURCE_QUEUE',N'SLEEP_TASK', N'SLEEP_SYSTEMTASK',N'SQLTRACE_BUFFER_FLUSH',N'WAITFOR', N'LOGMGR_QUEUE',N'CHECKPOINT_QUEUE', N'REQUEST_FOR_DEADLOCK_SEARCH',N'XE_TIMER_EVENT',N'BROKER_TO_FLUSH',N'BROKER_TASK_STOP',N'CLR_MANUAL_EVENT', N'CLR_AUTO_EVENT',N'DISPATCHER_QUEUE_SEMAPHORE', N'FT_IFTS_SCHEDULER_IDLE_WAIT', N'XE_DISPATCHER_WAIT', N'XE_DISPATCHER_JOIN', N'SQLTRACE_INCREMENTAL_FLUSH_SLEEP', N'ONDEMAND_TASK_QUEUE', N'BROKER_EVENTHANDLER', N'SLEEP_BPOOL_FLUSH')) SELECT W1.wait_type, CAST(W1.wait_time_s AS DECIMAL(12, 2)) AS wait_time_s, CAST(W1.pct AS DECIMAL(12, 2)) AS pct,CAST(SUM(W2.pct) AS DECIMAL(12, 2)) AS running_pct FROM Waits AS W1 INNER JOIN Waits AS W2 ON W2.rn <= W1.rn GROUP BY W1.rn, W1.wait_type, W1.wait_time_s, W1.pct HAVING SUM(W2.pct) - W1.pct < 99 OPTION (RECOMPILE);");

      foreach (var r in rows)
      {
        var w = new Wait()
        {
          Type = Convert.ToString(r[0]),
          TimeSeconds = Convert.ToDecimal(r[1]),
          Percentage = Convert.ToDecimal(r[2])
        };

        s.Waits.Add(w);
      }
    }

    /// <summary>
    /// Splits total wait time into signal and resource shares, which add up to 100, e.g. 200 ms of
    /// signal wait in 1000 ms total gives 20.00 and 80.00.
    /// </summary>
    private void QuerySignalWaits(SqlServer s)
    {
      var rows = DbUtil.GetRows(@"SELECT CAST(100.0 * SUM(signal_wait_time_ms) / SUM (wait_time_ms) AS NUMERIC(20,2)) AS [%signal (cpu) waits],CAST(100.0 * SUM(wait_time_ms - signal_wait_time_ms) / SUM (wait_time_ms) AS NUMERIC(20,2)) AS [%resource waits] FROM sys.dm_os_wait_stats WITH (NOLOCK) OPTION (RECOMPILE)");

      foreach (var r in rows)
      {
        s.SignalWaitsPct = Convert.ToDecimal(r[0]);
        s.ResourceWaitsPct = Convert.ToDecimal(r[1]);
      }
    }

    /// <summary>
    /// Adds one LogonEvent per login name with its current session count, largest first.
    /// </summary>
    private void QueryLogons(SqlServer s)
    {
      var rows = DbUtil.GetRows(@"SELECT login_name, COUNT(session_id) AS [session_count] FROM sys.dm_exec_sessions WITH (NOLOCK) WHERE session_id > 50	GROUP BY login_name ORDER BY COUNT(session_id) DESC OPTION (RECOMPILE);");

      foreach (var r in rows)
      {

        var l = new LogonEvent
        {
          AccountName = Convert.ToString(r[0]),
          Count = Convert.ToInt32(r[1])
        };
        s.Logons.Add(l);
      }
    }

    /// <summary>
    /// Stores scheduler averages; AVG over integer columns returns an integer, so fractions are
    /// truncated by SQL Server before they reach Convert.ToInt32.
    /// </summary>
    private void QueryTaskCounts(SqlServer s)
    {
      var rows = DbUtil.GetRows(@"SELECT AVG(current_tasks_count) AS [Avg Task Count], AVG(runnable_tasks_count) AS [Avg Runnable Task Count],AVG(pending_disk_io_count) AS [AvgPendingDiskIOCount] FROM sys.dm_os_schedulers WITH (NOLOCK) WHERE scheduler_id < 255 OPTION (RECOMPILE);");

      foreach (var r in rows)
      {
        s.TaskAvgCount = Convert.ToInt32(r[0]);
        s.TaskAvgRunnableTaskCount = Convert.ToInt32(r[1]);
        s.TaskAvgPendingDiskIoCount = Convert.ToInt32(r[2]);
      }
    }

    /// <summary>
    /// Builds a CPU history from scheduler-monitor ring buffer records, newest first, up to 256
    /// entries.
    /// </summary>
    private void QueryCpuUtilizations(SqlServer s)
    {
      // @ts_now is the current tick in ms, so each event time is GETDATE minus the record's age,
      // e.g. a record 60000 ms older than @ts_now is placed 60 seconds ago.
      var rows = DbUtil.GetRows(@"DECLARE @ts_now bigint; SET @ts_now = (SELECT cpu_ticks / CONVERT(float, cpu_ticks_in_ms) FROM sys.dm_os_sys_info WITH (NOLOCK)); SELECT TOP(256) SQLProcessUtilization AS [SQL Server Process CPU Utilization], SystemIdle AS [System Idle Process],                100 - SystemIdle - SQLProcessUtilization AS [Other Process CPU Utilization],                DATEADD(ms, -1 * (@ts_now - [timestamp]), GETDATE()) AS [Event Time] FROM ( 	  SELECT record.value('(./Record/@id)[1]', 'int') AS record_id, 			record.value('(./Record/SchedulerMonitorEvent/SystemHealth/SystemIdle)[1]', 'int') 			AS [SystemIdle], 			record.value('(./Record/SchedulerMonitorEvent/SystemHealth/ProcessUtilization)[1]', 			'int') 			AS [SQLProcessUtilization], [timestamp] 	  FROM ( 			SELECT [timestamp], CONVERT(xml, record) AS [record] 			FROM sys.dm_os_ring_buffers WITH (NOLOCK)			WHERE ring_buffer_type = N'RING_BUFFER_SCHEDULER_MONITOR' 			AND record LIKE '%<SystemHealth>%') AS x 	  ) AS y ORDER BY record_id DESC OPTION (RECOMPILE);");

      foreach (var r in rows)
      {

        var u = new Utilization()
        {
          UtilizationPct = Convert.ToInt32(r[0]),
          EventTime = DateTime.Parse(Convert.ToString(r[3]))
        };
        s.CpuUtilizationHistory.Add(u);
      }
    }

    /// <summary>
    /// Records up to 50 ad hoc or prepared plans used only once, largest cached size first.
    /// </summary>
    private void QueryLargeQueries(SqlServer s)
    {
      var rows = DbUtil.GetRows(@"SELECT TOP(50) [text] AS [QueryText], cp.objtype, cp.size_in_bytes FROM sys.dm_exec_cached_plans AS cp WITH (NOLOCK) CROSS APPLY sys.dm_exec_sql_text(plan_handle) WHERE cp.cacheobjtype = N'Compiled Plan' AND cp.objtype IN (N'Adhoc', N'Prepared') AND cp.usecounts = 1 ORDER BY cp.size_in_bytes DESC OPTION (RECOMPILE);");

      foreach (var r in rows)
      {
        var q = new Query()
        {
          Text = Convert.ToString(r[0]),
          Type = Convert.ToString(r[1]),
          SizeBytes = Convert.ToInt32(r[2])
        };
        s.LargeQueries.Add(q);
      }
    }

    #region "Per Database"

    /// <summary>
    /// Lists the user tables of database d, ordered by name, with their creation date and
    /// replication flags.
    /// </summary>
    private void QueryDatabaseTables(Database d)
    {
      var rows = DbUtil.GetRows($"use {QuoteName(d.Name)}; SELECT [name], create_date, lock_on_bulk_load, is_replicated, has_replication_filter FROM sys.tables WITH (NOLOCK) ORDER BY [name] OPTION (RECOMPILE);");

      foreach (var r in rows)
      {
        var t = new DatabaseTable()
        {
          Name = Convert.ToString(r[0]),
          CreationDate = DateTime.Parse(Convert.ToString(r[1])),
          LockOnBulkLoad = Convert.ToBoolean(r[2]),
          IsReplicated = Convert.ToBoolean(r[3]),
          HasReplicationFilter = Convert.ToBoolean(r[4])
        };

        d.Tables.Add(t);
      }
    }

    /// <summary>
    /// Reads statistics for every index on user tables in d, oldest statistics date first, with the
    /// partition row count.
    /// </summary>
    private void QueryDatabaseStatistics(Database d)
    {
      var rows = DbUtil.GetRows($"use {QuoteName(d.Name)}; SELECT o.name, i.name AS [Index Name],        STATS_DATE(i.[object_id], i.index_id) AS [Statistics Date],       s.auto_created, s.no_recompute, s.user_created, st.row_count FROM sys.objects AS o WITH (NOLOCK) INNER JOIN sys.indexes AS i WITH (NOLOCK) ON o.[object_id] = i.[object_id] INNER JOIN sys.stats AS s WITH (NOLOCK) ON i.[object_id] = s.[object_id] AND i.index_id = s.stats_id INNER JOIN sys.dm_db_partition_stats AS st WITH (NOLOCK) ON o.[object_id] = st.[object_id] AND i.[index_id] = st.[index_id] WHERE o.[type] = 'U' ORDER BY STATS_DATE(i.[object_id], i.index_id) ASC OPTION (RECOMPILE)");

      foreach (var r in rows)
      {
        var t = new DatabaseStatistic()
        {
          Name = Convert.ToString(r[0]),
          IndexName = Convert.ToString(r[1]),
          StatisticDate = r.IsDBNull(2) ? DateTime.MinValue : DateTime.Parse(Convert.ToString(r[2])),
          AutoCreated = Convert.ToBoolean(r[3]),
          NoRecompute = Convert.ToBoolean(r[4]),
          UserCreated = Convert.ToBoolean(r[5]),
          RowCount = Convert.ToInt32(r[6])
        };

        d.Statistics.Add(t);
      }
    }

    /// <summary>
    /// Records fragmentation for larger indexes in d using the LIMITED scan mode, most fragmented
    /// first; these entries are what QueryDatabaseIndexUsage later updates.
    /// </summary>
    private void QueryDatabaseIndexFragmentation(Database d)
    {
      var rows = DbUtil.GetRows($"use {QuoteName(d.Name)}; SELECT DB_NAME(database_id) AS [Database Name], OBJECT_NAME(ps.OBJECT_ID) AS [Object Name], i.name AS [Index Name], ps.index_id, index_type_desc,avg_fragmentation_in_percent, fragment_count, page_count FROM sys.dm_db_index_physical_stats(DB_ID(),NULL, NULL, NULL ,N'LIMITED') AS ps INNER JOIN sys.indexes AS i WITH (NOLOCK) ON ps.[object_id] = i.[object_id] AND ps.index_id = i.index_id WHERE database_id = DB_ID() AND page_count > 1500 ORDER BY avg_fragmentation_in_percent DESC OPTION (RECOMPILE)");

      foreach (var r in rows)
      {
        // Any row that fails conversion is skipped rather than ending the method.
        try
        {
          var i = new DatabaseIndex()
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

          try
          {
            i.FragmentCount = Convert.ToInt32(r[6]);
          }
          catch (Exception e)
          {
          }

          d.Indexes.Add(i);
        }
        catch (Exception e)
        {
        }

      }
    }

    /// <summary>
    /// Adds read and write counts to indexes in d, matching on table name and index id so rows
    /// merge with entries created by the fragmentation query.
    /// </summary>
    private void QueryDatabaseIndexUsage(Database d)
    {
      // Reads is user_seeks + user_scans + user_lookups, e.g. 100 + 20 + 5 gives 125; updates
      // count as writes.
      var rows = DbUtil.GetRows($"use {QuoteName(d.Name)}; SELECT OBJECT_NAME(s.[object_id]) AS [ObjectName], i.name AS [IndexName], i.index_id,	   user_seeks + user_scans + user_lookups AS [Reads], s.user_updates AS [Writes],  	   i.type_desc AS [IndexType], i.fill_factor AS [FillFactor] FROM sys.dm_db_index_usage_stats AS s WITH (NOLOCK) INNER JOIN sys.indexes AS i WITH (NOLOCK) ON s.[object_id] = i.[object_id] WHERE OBJECTPROPERTY(s.[object_id],'IsUserTable') = 1 AND i.index_id = s.index_id AND s.database_id = DB_ID() ORDER BY user_seeks + user_scans + user_lookups DESC OPTION (RECOMPILE)");

      foreach (var r in rows)
      {
        var tbl = Convert.ToString(r[0]);
        var index = Convert.ToString(r[1]);
        var id = Convert.ToInt32(r[2]);

        // The match ignores index name, so an index id is unique only within its table.
        var i = d.GetDatabaseIndexByTableAndId(tbl, id);

        if (i == null)
        {
          i = new DatabaseIndex()
          {
            TableName = tbl,
            Id = id,
            IndexName = index
          };
          d.Indexes.Add(i);
        }

        i.Reads = Convert.ToInt32(r[3]);
        i.Writes = Convert.ToInt32(r[4]);
        i.FillFactor = Convert.ToInt32(r[6]);
      }
    }

    /// <summary>
    /// Adds up to 30 of d's most recent full backups from msdb, keeping only those with a positive
    /// duration and size.
    /// </summary>
    private void QueryDatabaseRecentFullBackups(Database d)
    {
      // After USE, DB_NAME(DB_ID()) yields d's own name, which filters the msdb history; size
      // becomes MB, e.g. 5368709120 bytes gives 5120.
      var rows = DbUtil.GetRows($"use {QuoteName(d.Name)}; SELECT TOP (30) bs.server_name, bs.database_name AS [Database Name], CONVERT (BIGINT, bs.backup_size / 1048576 ) AS [Uncompressed Backup Size (MB)], DATEDIFF (SECOND, bs.backup_start_date, bs.backup_finish_date) AS [Backup Elapsed Time (sec)],bs.backup_finish_date AS [Backup Finish Date] FROM msdb.dbo.backupset AS bs WITH (NOLOCK) WHERE DATEDIFF (SECOND, bs.backup_start_date, bs.backup_finish_date) > 0 AND bs.backup_size > 0 AND bs.type = 'D'  AND database_name = DB_NAME(DB_ID()) ORDER BY bs.backup_finish_date DESC OPTION (RECOMPILE)");

      foreach (var r in rows)
      {
        var b = new DatabaseBackup()
        {
          UncompressedSizeMb = Convert.ToInt32(r[2]),
          ElapsedTimeSeconds = Convert.ToInt32(r[3]),
          FinishDate = Convert.ToDateTime(r[4])
        };

        d.RecentFullBackups.Add(b);
      }
    }

    /// <summary>
    /// Adds one entry per calendar month number (1 to 12) of the last 12 months, holding the
    /// average full-backup size for d.
    /// </summary>
    private void QueryDatabaseMonthlyFullBackups(Database d)
    {
      var rows = DbUtil.GetRows($"use {QuoteName(d.Name)}; SELECT [database_name] AS [Database], DATEPART(month,[backup_start_date]) AS [Month], CAST(AVG([backup_size]/1024/1024) AS DECIMAL(15,2)) AS [Backup Size (MB)]  FROM msdb.dbo.backupset WITH (NOLOCK) WHERE [database_name] = DB_NAME(DB_ID()) AND [type] = 'D' AND backup_start_date >= DATEADD(MONTH, -12, GETDATE()) GROUP BY [database_name],DATEPART(mm,[backup_start_date]) OPTION (RECOMPILE)");

      foreach (var r in rows)
      {
        var b = new DatabaseBackup()
        {
          Month = Convert.ToInt32(r[1]),
          UncompressedSizeMb = Convert.ToInt32(r[2])
        };

        d.MonthlyFullBackups.Add(b);
      }
    }

    #endregion

    #endregion

    #region "Public Methods"

    /// <summary>
    /// Runs every query against the instance at connectionString and returns the filled SqlServer;
    /// parent receives all progress updates and supplies the shared Status.
    /// </summary>
    public SqlServer CollectData(string connectionString, SqlServerCollector parent)
    {
      // Must precede every query, since each Query method reads through DbUtil.GetRows.
      DbUtil.ConnectionString = connectionString;
      Status = parent.Status; // the shared queries (QueryJobs) report to the caller
      var s = new SqlServer();
      // Created up front so the Windows and hardware queries always have a host computer to write
      // to.
      s.HostComputer = new Computer();

      // Step counts feed the progress total, e.g. 3 databases give 18 + 3 * 7 = 39.
      var queryCount = 18; //Number of queries required to collect data
      var queryCountPerDb = 7; //Number of queries required to collect data, per each database

      int i = 0;

      // The database count is still unknown, so these first updates report against a fixed total
      // of 100.
      parent.UpdateStatus("Detected SQL Server 2005 ", i, 100);
      parent.UpdateStatus("Beginning Collection", i++, 100);

      // The file and I/O stall queries run before the total is computed because they create the
      // Database entries that set databaseCount.
      DoQuery(s, parent, QueryLargeQueries);
      DoQuery(s, parent, QueryDatabaseFiles);
      parent.UpdateStatus("Querying I/O Stalls", i++, 100);
      DoQuery(s, parent, QueryIoStalls);

      // Databases that later server-level queries add also get the per-database pass but are not
      // included in this count.
      var databaseCount = s.Databases.Count;
      var total = queryCount + (databaseCount * queryCountPerDb);
      parent.Status.DatabaseCount = databaseCount;

      parent.UpdateStatus("Querying Install Date", i++, total);
      DoQuery(s, parent, QueryInstallDate);
      parent.UpdateStatus("Querying Server Properties", i++, total);
      DoQuery(s, parent, QueryServerProperties);

      parent.UpdateStatus("Querying Windows Properties", i++, total);
      DoQuery(s, parent, QueryWindowsProperties);

      parent.UpdateStatus("Querying Hardware Properties", i++, total);
      DoQuery(s, parent, QueryHardwareProperties);

      parent.UpdateStatus("Querying Processor", i++, total);
      DoQuery(s, parent, QueryProcessor);

      parent.UpdateStatus("Querying Instance Configuration Settings", i++, total);
      DoQuery(s, parent, QueryInstanceConfigurationSettings);

      parent.UpdateStatus("Querying Database Properties", i++, total);
      DoQuery(s, parent, QueryDatabaseProperties);

      parent.UpdateStatus("Querying Database CPU", i++, total);
      DoQuery(s, parent, QueryDatabaseCpu);

      parent.UpdateStatus("Querying Database I/O", i++, total);
      DoQuery(s, parent, QueryDatabaseIo);

      parent.UpdateStatus("Querying Waits", i++, total);
      DoQuery(s, parent, QueryWaits);

      parent.UpdateStatus("Querying Signal Waits", i++, total);
      DoQuery(s, parent, QuerySignalWaits);

      parent.UpdateStatus("Querying Logons", i++, total);
      DoQuery(s, parent, QueryLogons);

      parent.UpdateStatus("Querying Task Counts", i++, total);
      DoQuery(s, parent, QueryTaskCounts);

      parent.UpdateStatus("Querying CPU Utilization", i++, total);
      DoQuery(s, parent, QueryCpuUtilizations);


      parent.UpdateStatus("Querying Jobs", i++, total);
      DoQuery(s, parent, QueryJobs);


      // Per-database queries run after all server-level ones; they add only to the Database they
      // receive, not to s.Databases, which this loop enumerates.
      foreach (var d in s.Databases)
      {
        parent.UpdateStatus($"Querying [{d.Name}] Tables", i++, total);
        DoQuery(d, parent, QueryDatabaseTables);

        parent.UpdateStatus($"Querying [{d.Name}] Statistics", i++, total);
        DoQuery(d, parent, QueryDatabaseStatistics);

        parent.UpdateStatus($"Querying [{d.Name}] Index Fragmentation", i++, total);
        // Fragmentation must run before index usage so usage rows merge into the index entries
        // created here.
        DoQuery(d, parent, QueryDatabaseIndexFragmentation);

        parent.UpdateStatus($"Querying [{d.Name}] Index Usage", i++, total);
        DoQuery(d, parent, QueryDatabaseIndexUsage);

        parent.UpdateStatus($"Querying [{d.Name}] Recent Full Backups", i++, total);
        DoQuery(d, parent, QueryDatabaseRecentFullBackups);

        parent.UpdateStatus($"Querying [{d.Name}] Monthly Full Backups", i++, total);
        DoQuery(d, parent, QueryDatabaseMonthlyFullBackups);

        parent.UpdateStatus($"Querying [{d.Name}] Missing Indexes", i++, total);
        DoQuery(d, parent, QueryMissingIndexes);

        parent.UpdateStatus($"Querying [{d.Name}] Stored Procedures", i++, total);
        DoQuery(d, parent, QueryStoredProcedures);
      }

      // Returned after every query has run through DoQuery.
      return s;
    }
    #endregion

  }
}
