/*
 * Connects to a SQL Server instance, detects its version, runs a version-specific collector on a
 * background thread, and serializes the collected SqlServer object into an in-memory stream.
 * TestConnection and CollectData build a connection string and store it on the shared
 * DbUtil.ConnectionString, which the static DbUtil queries in this class then use. ThreadRun picks
 * a collector subclass by matching text in the version description and passes it this instance as
 * parent. It reports progress into Status and sets IsComplete when it ends, including after
 * failure. The protected query helpers and the XML subplan parser are available to subclasses, and
 * they catch many failures and record them as error events.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using NetworkAssessment;
using SqlServerDetective.Data;
using System.IO;
using System.Threading;

namespace SqlServerDetective
{
    public class SqlServerCollector : IDisposable
    {
        /// <summary>
        /// Instance helper used only to read version rows. Every other query in this class goes
        /// through the static DbUtil members instead.
        /// </summary>
        private SqlServerDetective.Data.DbUtil dbUtil;
        /// <summary>
        /// Backing field for ResultStream. ThreadRun passes it by ref to the serializer, which can
        /// therefore write or replace it without going through the setter.
        /// </summary>
        private MemoryStream _resultStream;

        /// <summary>
        /// Receives the progress events from UpdateStatus and the error events from AddError and
        /// the Agent probes in QueryJobs.
        /// </summary>
        public SqlServerCollectorStatus Status { get; set; }

        /// <summary>
        /// Set to false when ThreadRun starts, and to true in its finally block or after
        /// CancelCollection aborts the thread. It marks when ResultStream holds its final contents.
        /// </summary>
        public bool IsComplete { get; set; }

        public MemoryStream ResultStream
        {
            get
            {
                return _resultStream;
            }
            // Assigning a new stream disposes the previous one first, so any reference to the old
            // stream becomes unusable.
            set
            {
                if (_resultStream != null)
                {
                    _resultStream.Dispose();
                }
                _resultStream = value;
            }
        }

        /// <summary>
        /// Empty in the base class. SqlServer2019Collector overrides it with its own label.
        /// </summary>
        public virtual string DetectedVersion
        {
            get
            {
                return "";
            }
        }



        /// <summary>
        /// Worker thread started by CollectData(string). It is replaced on each call, and
        /// CancelCollection aborts it.
        /// </summary>
        private Thread collector = null;
        /// <summary>
        /// Creates the version-query helper and an empty status holder. No connection is opened
        /// until TestConnection or CollectData runs.
        /// </summary>
        public SqlServerCollector()
        {
            dbUtil = new DbUtil();
            Status = new SqlServerCollectorStatus();
        }

        /// <summary>
        /// Returns the description from the last row yielded by GetVersionRows, or an empty string
        /// when there are no rows. Connection failures propagate, and TestConnection relies on that
        /// to report failure.
        /// </summary>
        private string QueryVersionDescription()
        {
            string description = string.Empty;
            foreach (VersionRow row in dbUtil.GetVersionRows())
            {
                description = row.VersionDescription;
            }

            return description;
        }

        #region SubPlans

        /// <summary>
        /// Parses an SSIS package in which names and ids are DTS:Property child elements. Each
        /// DTS:Executable of type STOCK:SEQUENCE becomes a subplan, and its direct DTS:Executable
        /// children become tasks. The subplan's own direct ObjectName and DTSID properties set its
        /// name and id. GetElementsByTagName matches by qualified name, so elements must use the
        /// DTS prefix. A node without DTS:ExecutableType throws inside the try and is skipped.
        /// </summary>
        public virtual List<DatabaseMaintenanceSubPlan> GetSubPlans(string xml)
        {
            List<DatabaseMaintenanceSubPlan> subplans = new List<DatabaseMaintenanceSubPlan>();
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(xml);

            // The list also contains nested executables, such as the tasks themselves, so each
            // node is checked for the sequence type rather than assumed to be a container.
            XmlNodeList rows = xmldoc.GetElementsByTagName("DTS:Executable");

            foreach (XmlNode node in rows)
            {
                try
                {
                    // Task Root
                    if (node.Attributes["DTS:ExecutableType"].Value == "STOCK:SEQUENCE")
                    {
                        DatabaseMaintenanceSubPlan subplan = new DatabaseMaintenanceSubPlan();
                        foreach (XmlNode childnode in node.ChildNodes)
                        {
                            // Each direct DTS:Executable child is one task. A task missing its
                            // ObjectName or DTSID property keeps an empty string for that field
                            // instead of being dropped.
                            if (childnode.Name == "DTS:Executable")
                            {
                                string taskName = string.Empty;
                                string taskId = string.Empty;


                                // There's subItems within ChildNode, find them.

                                foreach (XmlNode childchildnode in childnode.ChildNodes)
                                {
                                    // Properties are matched by their DTS:Name attribute. A
                                    // property without that attribute throws into the inner catch,
                                    // which skips only that property and not the whole task.
                                    if (childchildnode.Name == "DTS:Property")
                                    {
                                        try
                                        {
                                            string propertyName = childchildnode.Attributes["DTS:Name"].Value;
                                            if (propertyName == "ObjectName")
                                            {
                                                taskName = childchildnode.InnerText;
                                            }
                                            else if (propertyName == "DTSID")
                                            {
                                                taskId = childchildnode.InnerText;
                                            }
                                        }
                                        catch (Exception) { }
                                    }
                                }
                                DatabaseMaintenanceTask task = new DatabaseMaintenanceTask()
                                {
                                    Id = taskId,
                                    Name = taskName
                                };

                                subplan.Tasks.Add(task);
                            }
                            else if (childnode.Name == "DTS:Property")
                            {
                                try
                                {
                                    string propertyName = childnode.Attributes["DTS:Name"].Value;
                                    if (propertyName == "ObjectName")
                                    {
                                        subplan.Name = childnode.InnerText;
                                    }
                                    else if (propertyName == "DTSID")
                                    {
                                        subplan.Id = childnode.InnerText;
                                    }
                                }
                                catch (Exception) { }
                            }
                        }

                        // Added even when no ObjectName or DTSID property was found, in which case
                        // those fields keep their defaults.
                        subplans.Add(subplan);
                    }
                }
                catch (Exception) { }
            }

            return subplans;
        }
        #endregion


        #region Stored Procedurtes
        /// <summary>
        /// Signature of a per-database query step run through DoQuery.
        /// </summary>
        protected delegate void DatabaseQueryDelegate(Database d);

        /// <summary>
        /// Switches to database d and appends a StoredProcedure to d.StoredProcedures for each
        /// stored procedure row returned. Objects shipped with the server and objects carrying the
        /// microsoft_database_tools_support extended property are excluded. Execution statistics
        /// come from a left join on sys.dm_exec_procedure_stats, so procedures with no cached
        /// statistics still appear.
        /// </summary>
        protected void QueryStoredProcedures(Database d)
        {
            // Closing brackets in the name are doubled so the name stays inside the bracketed
            // identifier. For example, a database named a]b becomes use [a]]b].
            string sQuery = @"use [" + (d.Name ?? "").Replace("]", "]]") + @"];select 
O.name, 
O.type_desc, 
O.create_date,
O.modify_date,
D.cached_time,
D.last_execution_time,
D.execution_count
from 
sys.objects O 
LEFT OUTER JOIN sys.extended_properties E ON O.object_id = E.major_id 
LEFT OUTER JOIN sys.dm_exec_procedure_stats D on O.object_id = D.object_id
WHERE 
O.name IS NOT NULL 
AND ISNULL(O.is_ms_shipped, 0) = 0 
AND ISNULL(E.name, '') <> 'microsoft_database_tools_support'
AND O.type_desc = 'SQL_STORED_PROCEDURE'
ORDER BY O.name";

            // Enumeration happens outside the try, so a query failure leaves the method. A row
            // that fails to convert is skipped silently, and the remaining rows are still read.
            foreach (IDataRecord row in DbUtil.GetRows(sQuery))
            {
            
                try
                {
                    // Columns are read by position from the select list above. A NULL date becomes
                    // DateTime.MinValue and a NULL execution count becomes 0, which is how
                    // procedures without cached statistics show up.
                    StoredProcedure storedProcedure = new StoredProcedure()
                {
                    Name = Convert.ToString(row[0]),
                    TypeDescription = Convert.ToString(row[1]),
                    CreationDate = (row.IsDBNull(2))?DateTime.MinValue : DateTime.Parse(row[2]?.ToString() ?? ""),
                    ModifiedDate = (row.IsDBNull(3)) ? DateTime.MinValue : DateTime.Parse(row[3]?.ToString() ?? ""),
                    CachedTime = (row.IsDBNull(4)) ? DateTime.MinValue : DateTime.Parse(row[4]?.ToString() ?? ""),
                    LastExecutionTime = (row.IsDBNull(5)) ? DateTime.MinValue : DateTime.Parse(row[5]?.ToString() ?? ""),
                    ExecutionCount = (row.IsDBNull(6)) ? 0 : Convert.ToInt32(row[6])
                };
                d.StoredProcedures.Add(storedProcedure);
                }
                catch(Exception)
                { }


             
            }
        }


        #endregion
        #region Jobs and Maintenance
        /// <summary>
        /// Signature of a server-wide query step run through DoQuery.
        /// </summary>
        protected delegate void SqlServerQueryDelegate(SqlServer s);
        /// <summary>
        /// Fills s with SQL Agent state, then jobs, steps, schedules, history and maintenance
        /// plans, in that order. Each later stage attaches its rows to jobs already in s.Jobs
        /// through GetDatabaseJobById, and rows that match no loaded job are dropped. Failures in
        /// the job, step, history and package queries are recorded through AddError, and the two
        /// Agent probes record their own messages. The schedule, job-schedule and subplan row
        /// queries are enumerated outside any try, so a failure to run them propagates out of this
        /// method.
        /// </summary>
        protected void QueryJobs(SqlServer s)
        {

            // A) Determine if is Agent is running. If not then there's no point in continueing

            try
            {

                // Any session whose program_name is the Agent refresher marks the Agent as
                // running. This method only ever sets the flag to true and never clears it.
                string sRunning = @"select * from MASTER.dbo.sysprocesses where program_name = 'SQLAgent - Generic Refresher'";
                foreach (IDataRecord row in DbUtil.GetRows(sRunning))
                {
                    s.IsAgentRunning = true;
                }
            }
            catch (Exception ex)
            {
                StatusEvent stat = new StatusEvent()
                {
                    Message = "Exception querying MASTER.dbo.sysprocesses : " + ex.Message + " : " + ex.StackTrace,
                    Id = 0,
                    Percentage = 0,
                    EventDate = DateTime.Now
                };

                Status.ErrorEvents.Add(stat);
            }

            try
            {
                // Any row returned here also sets the flag. No column of the row is inspected, so
                // the presence of a service whose name contains Agent is enough.
                string sStatus = @"select * from sys.dm_server_services where servicename like '%Agent%'";
                foreach (IDataRecord row in DbUtil.GetRows(sStatus))
                {
                    s.IsAgentRunning = true;
                }
            }
            catch (Exception ex)
            {
                StatusEvent stat = new StatusEvent()
                {
                    Message = "Exception querying dm_server_services : " + ex.Message + " : " + ex.StackTrace,
                    Id = 0,
                    Percentage = 0,
                    EventDate = DateTime.Now
                };

                Status.ErrorEvents.Add(stat);
            }

            // B) Querying jobs


            try
            {
                // https://learn.microsoft.com/en-us/sql/relational-databases/system-stored-procedures/sp-help-job-transact-sql?view=sql-server-ver16
                string sJobs = @"exec msdb.dbo.sp_help_job";

                // Columns are mapped by position from the sp_help_job result set, so the mapping
                // depends on its column order. A conversion failure on any row ends the whole job
                // loop; jobs added before it stay, and the error is recorded once.
                foreach (IDataRecord row in DbUtil.GetRows(sJobs))
                {

                    DatabaseJob job = new DatabaseJob()
                    {
                        Id = Convert.ToString(row[0]),
                        OriginatingServer = Convert.ToString(row[1]),
                        Name = Convert.ToString(row[2]),
                        Enabled = Convert.ToBoolean(row[3]),
                        Description = Convert.ToString(row[4]),
                        StartStepId = Convert.ToInt32(row[5]),
                        Category = Convert.ToString(row[6]),
                        Owner = Convert.ToString(row[7]),
                        NotifyLevelEventLog = Convert.ToInt32(row[8]),
                        NotifyLevelEmail = Convert.ToInt32(row[9]),
                        NotifyLevelNetsend = Convert.ToInt32(row[10]),
                        NotifyLevelPage = Convert.ToInt32(row[11]),
                        NotifyEmailOperator = Convert.ToString(row[12]),
                        NotifyNetsendOperator = Convert.ToString(row[13]),
                        NotifyPageOperator = Convert.ToString(row[14]),
                        DeleteLevel = Convert.ToInt32(row[15]),
                        Created = DateTime.Parse(row[16]?.ToString() ?? ""),
                        Modified = DateTime.Parse(row[17]?.ToString() ?? ""),
                        VersionNumber = Convert.ToInt32(row[18]),
                        LastRunOutcome = Convert.ToInt32(row[21]),
                        NextRunScheduleId = Convert.ToInt32(row[24]),
                        CurrentExecutionStatus = Convert.ToInt32(row[25]),
                        CurrentExecutionStep = Convert.ToString(row[26]),
                        CurrentRetryAttempt = Convert.ToInt32(row[27]),
                        HasStep = Convert.ToBoolean(row[28]),
                        HasSchedule = Convert.ToBoolean(row[29]),
                        HasTarget = Convert.ToBoolean(row[30]),
                        Type = Convert.ToInt32(row[31])

                    };

                    // 19, last run date
                    // 20 last run time
                    try
                    {
                        // The run date is an eight-digit integer and the run time an integer of up
                        // to six digits. A time of 93005 is padded to 093005, and the two are
                        // concatenated for the yyyyMMddHHmmss format. A value such as 0 does not
                        // match the format, so the parse throws and LastRun keeps its default.
                        string strDate = Convert.ToString(row[19]);
                        string strTime = Convert.ToString(row[20]).PadLeft(6, '0');

                        job.LastRun = DateTime.ParseExact(strDate + strTime, "yyyyMMddHHmmss", null);
                    }
                    catch (Exception) { }

                    // 22 next run date
                    // 23 next run time
                    try
                    {
                        // Same conversion for the next scheduled run. If parsing fails, NextRun
                        // stays unset.
                        string strNextDate = Convert.ToString(row[22]);
                        string strNextTime = Convert.ToString(row[23]).PadLeft(6, '0');

                        job.NextRun = DateTime.ParseExact(strNextDate + strNextTime, "yyyyMMddHHmmss", null);
                    }
                    catch (Exception) { }

                    s.Jobs.Add(job);
                }
            }
            catch (Exception ex)
            {
                AddError(ex);
            }

            // Job Steps
            try
            {
                // Ordered by job and step, so each job receives its steps in step order.
                string sJobSteps = @"select * from msdb.dbo.sysjobsteps order by job_id, step_id";

                foreach (IDataRecord row in DbUtil.GetRows(sJobSteps))
                {

                    // Columns are positional, following the sysjobsteps column order. Nullable
                    // text columns become empty strings. A failure on any row ends the step loop
                    // and is recorded once.
                    DatabaseJobStep jobStep = new DatabaseJobStep()
                    {
                        JobId = Convert.ToString(row[0]),
                        StepId = Convert.ToInt32(row[1]),
                        StepName = Convert.ToString(row[2]),
                        Subsystem = Convert.ToString(row[3]),
                        Command = Convert.ToString(row[4]),
                        Flags = Convert.ToInt32(row[5]),
                        AdditionalParameters = row[6]?.ToString() ?? "",
                        CmdExecSuccessCode = Convert.ToInt32(row[7]),
                        OnSuccessAction = Convert.ToInt32(row[8]),
                        OnSuccessStepId = Convert.ToInt32(row[9]),
                        OnFailAction = Convert.ToInt32(row[10]),
                        OnFailStepId = Convert.ToInt32(row[11]),
                        Server = row[12]?.ToString() ?? "",
                        DatabaseName = row[13]?.ToString() ?? "",
                        DatabaseUsername = row[14]?.ToString() ?? "",
                        RetryAttempts = Convert.ToInt32(row[15]),
                        RetryInterval = Convert.ToInt32(row[16]),
                        OsRunPriority = Convert.ToInt32(row[17]),
                        OutputFileName = row[18]?.ToString() ?? "",
                        LastRunOutcome = Convert.ToInt32(row[19]),
                        LastRunDuration = Convert.ToInt32(row[20]),
                        LastRunRetries = Convert.ToInt32(row[21]),
                        ProxyId = row[24]?.ToString() ?? "",
                        Uid = Convert.ToString(row[25])
                    };

                    // 22 last run date
                    // 23 last run time
                    try
                    {
                        // The date at position 22 and the time at position 23 combine as for jobs.
                        // A value that does not parse leaves LastRunDate at its default.
                        string strDate = Convert.ToString(row[22]);
                        string strTime = Convert.ToString(row[23]).PadLeft(6, '0');

                        jobStep.LastRunDate = DateTime.ParseExact(strDate + strTime, "yyyyMMddHHmmss", null);
                    }
                    catch (Exception) { }

                    // When no loaded job has this id, the step is discarded.
                    DatabaseJob tmpJob = s.GetDatabaseJobById(jobStep.JobId);
                    if(tmpJob != null)
                    {
                        tmpJob.Steps.Add(jobStep);
                    }
                }
            }
            catch (Exception ex)
            {
                AddError(ex);
            }

            // Job Schedules
            Dictionary<int, DatabaseJobSchedule> dicDatbaseJobSchedulesById = new Dictionary<int, DatabaseJobSchedule>();
            // The list keeps every schedule row for linking to jobs below. The dictionary, keyed
            // by schedule id with the first row winning, serves the lookups from maintenance
            // subplans later.
            List<DatabaseJobSchedule> lstDatabaseJobSchedules = new List<DatabaseJobSchedule>();

            // The per-row try guards only conversion, so a bad row is recorded and skipped while
            // the remaining schedules are still read.
            foreach (IDataRecord row in DbUtil.GetRows("select * from msdb.dbo.sysschedules"))
            {
                try
                {
                   
                    // Positions 12 to 15 (start date, end date, start time, end time) are left out
                    // of the initializer and combined below into ActiveStartDate and
                    // ActiveEndDate.
                    DatabaseJobSchedule jobSchedule = new DatabaseJobSchedule()
                    {
                        Id = Convert.ToInt32(row[0]),
                        Uid = Convert.ToString(row[1]),
                        OriginatingServer = Convert.ToInt32(row[2]),
                        Name = Convert.ToString(row[3]),
                        OwnerSid = Convert.ToString(row[4]),
                        Enabled = Convert.ToBoolean(row[5]),
                        FrequencyType = Convert.ToInt32(row[6]),
                        FrequencyInterval = Convert.ToInt32(row[7]),
                        FrequencySubdayType = Convert.ToInt32(row[8]),
                        FrequencySubdayInterval = Convert.ToInt32(row[9]),
                        FrequencyRelativeInterval = Convert.ToInt32(row[10]),
                        FrequencyRecurrenceFactor = Convert.ToInt32(row[11]),
                        // skip start_date
                        // skip end_date
                        // skip start time
                        // skip end time
                        DateCreated = Convert.ToDateTime(row[16]),
                        DateModified = Convert.ToDateTime(row[17]),
                        Version = Convert.ToInt32(row[18])
                    };

                    try
                    {
                        // The start date at position 12 pairs with the start time at position 14.
                        // The time is padded to six digits, so a time of 0 becomes 000000, which
                        // is midnight.
                        string strDate = Convert.ToString(row[12]);
                        string strTime = Convert.ToString(row[14]).PadLeft(6, '0');

                        jobSchedule.ActiveStartDate = DateTime.ParseExact(strDate + strTime, "yyyyMMddHHmmss", null);
                    }
                    catch (Exception) { }

                    try
                    {
                        // The end date at position 13 pairs with the end time at position 15 in
                        // the same way. If parsing fails, ActiveEndDate stays unset.
                        string strDate = Convert.ToString(row[13]);
                        string strTime = Convert.ToString(row[15]).PadLeft(6, '0');

                        jobSchedule.ActiveEndDate = DateTime.ParseExact(strDate + strTime, "yyyyMMddHHmmss", null);
                    }
                    catch (Exception) { }

                    lstDatabaseJobSchedules.Add(jobSchedule);
                    
                    if (!dicDatbaseJobSchedulesById.ContainsKey(jobSchedule.Id))
                    {
                        dicDatbaseJobSchedulesById.Add(jobSchedule.Id, jobSchedule); 
                    }
                }
                catch (Exception ex )
                {
                    AddError(ex);
                }
            }

            // These are related to Jobs
            Dictionary<int, string> dicDatabaseJobIdsByScheduleId = new Dictionary<int, string>();
            // Maps each schedule id to a single job id. When several jobs share one schedule, only
            // the first row is kept, so the schedule is attached to that job alone.
            foreach (IDataRecord row in DbUtil.GetRows("select * from msdb.dbo.sysjobschedules"))
            {
                try
                {
                  int jobScheduleId = Convert.ToInt32(row[0]);
                  string jobId = Convert.ToString(row[1]);

                    if(!dicDatabaseJobIdsByScheduleId.ContainsKey(jobScheduleId))
                    {
                        dicDatabaseJobIdsByScheduleId.Add(jobScheduleId, jobId);
                    }

                }
                catch (Exception ex)
                {
                    AddError(ex);
                }
            }

            // now we need to associate the job schedule id to the job id.
            foreach (DatabaseJobSchedule schedule in lstDatabaseJobSchedules)
            {
                try
                {
                    int scheduleId = schedule.Id;
                    // A schedule with no job link, or linked to a job not loaded above, is left
                    // unattached.
                    if(dicDatabaseJobIdsByScheduleId.ContainsKey(scheduleId))
                    {
                        string jobId = dicDatabaseJobIdsByScheduleId[scheduleId];
                        DatabaseJob tmpJob = s.GetDatabaseJobById(jobId);
                        if(tmpJob != null )
                        {
                            tmpJob.Schedules.Add(schedule);
                        }
                    }
                }
                catch (Exception ex)
                {
                    AddError(ex);
                }
            }

            // Job History
            try
            {
                // Ordered by job, step, date and time, so each step's history is appended oldest
                // first.
                string sJobHistory = @"select * from msdb.dbo.sysjobhistory order by job_id, step_id, run_date, run_time";

                foreach (IDataRecord row in DbUtil.GetRows(sJobHistory))
                {
                    // Positions 8 and 9 (run date and run time) are combined into RunDate below. A
                    // conversion failure on any row ends the whole history loop and is recorded
                    // once.
                    DatabaseJobStepHistory history = new DatabaseJobStepHistory()
                    {
                        InstanceId = Convert.ToInt32(row[0]),
                        Id = Convert.ToString(row[1]),
                        StepId = Convert.ToInt32(row[2]),
                        StepName = Convert.ToString(row[3]),
                        SqlMessageId = Convert.ToInt32(row[4]),
                        SqlSeverity = Convert.ToInt32(row[5]),
                        Message = Convert.ToString(row[6]),
                        RunStatus = Convert.ToInt32(row[7]),
                        // skip run_date
                        // skip run_time
                        RunDuration = Convert.ToInt32(row[10]),
                        OperatorIdEmailed = Convert.ToInt32(row[11]),
                        OperatorIdNetSet = Convert.ToInt32(row[12]),
                        OperatorIdPaged = Convert.ToInt32(row[13]),
                        RetriesAttempted = Convert.ToInt32(row[14]),
                        Server = Convert.ToString(row[15]),
                    };


                    try
                    {
                        string strDate = Convert.ToString(row[8]);
                        string strTime = Convert.ToString(row[9]).PadLeft(6, '0');

                        history.RunDate = DateTime.ParseExact(strDate + strTime, "yyyyMMddHHmmss", null);
                    }
                    catch (Exception) { }

                    // History is kept only when the job is loaded and GetDatabseJobStepById
                    // returns a step for this StepId. Any other row is discarded.
                    DatabaseJob tmpJob = s.GetDatabaseJobById(history.Id);
                    if (tmpJob != null)
                    {
                        DatabaseJobStep step = tmpJob.GetDatabseJobStepById(history.StepId);
                        if(step != null)
                        {
                            step.History.Add(history);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                AddError(ex);
            }


            // Also there is a dic for subplan ids
            Dictionary<string, DatabaseMaintenanceSubPlan> dicSubPlansById = new Dictionary<string, DatabaseMaintenanceSubPlan>();
            // These need to be read after the jobs are loaded.
            foreach (IDataRecord row in DbUtil.GetRows("select * from msdb.dbo.sysmaintplan_subplans"))
            {
                try
                {
                     // Job is a placeholder holding only the upper-cased job id. It is replaced
                     // with the loaded job when the package subplans are enriched below.
                     DatabaseMaintenanceSubPlan subplan = new DatabaseMaintenanceSubPlan()
                     {
                         Id = "{" + Convert.ToString(row[0]).ToUpper() + "}",// Subplan_id
                        Name = row[1]?.ToString() ?? "", //subplan_name
                         Description = row[2]?.ToString() ?? "", // description
                         Job = new DatabaseJob()
                         {
                             Id = (row[4]?.ToString() ?? "").ToUpper()//job_id  
                        }
                    };

                    // When schedule_id at position 6 is NULL, Schedule stays null and no schedule
                    // lookup happens later. Otherwise Schedule holds only the id until it is
                    // swapped for the full schedule.
                    if(!(row[6] is DBNull))
                    {
                        subplan.Schedule = new DatabaseJobSchedule()
                       
                        {
                            Id = Convert.ToInt32(row[6]) // schedule_id
                        };
                    }

                    // Duplicate subplan ids keep the first row read.
                    if(!dicSubPlansById.ContainsKey(subplan.Id))
                    {
                        dicSubPlansById.Add(subplan.Id, subplan);
                    }
                }
                catch (Exception ex)
                {
                    AddError(ex);
                }
            }


            
            // SSDT Maintenance Plans
            string sMaintenance = @"WITH XMLNAMESPACES ('www.microsoft.com/SqlServer/Dts' AS DTS
                                    , 'www.microsoft.com/sqlserver/dts/tasks/sqltask' AS SQLTask)
                                    ,ssis AS (
                                        SELECT name, CAST(CAST(packagedata AS varbinary(MAX)) AS XML) AS package 
                                        FROM [msdb].[dbo].[sysssispackages] 
                                        WHERE packagetype = 6
                                        )
                                    SELECT * FROM ssis s";


            // Each row carries a package name in column 0 and, in column 1, the package data cast
            // to XML, filtered on packagetype 6.
            foreach (IDataRecord row in DbUtil.GetRows(sMaintenance))
            {
                try
                {
                    string planName = Convert.ToString(row[0]);
                    // Convert.ToString turns the XML value into text for GetSubPlans. Malformed
                    // XML throws there, so that plan is skipped and the error recorded.
                    string planXml = Convert.ToString(row[1]);

                    DatabaseMaintenancePlan maintenancePlan = new DatabaseMaintenancePlan()
                    {
                        Name = planName,
                    };

                    // Xml needs to be read before we get the schedule.
                    maintenancePlan.SubPlans = GetSubPlans(planXml);

                    // Each parsed subplan whose id matches a msdb row has its name, description,
                    // schedule placeholder and job placeholder overwritten from that row. Subplans
                    // with no matching row keep what the XML gave them.
                    foreach(DatabaseMaintenanceSubPlan subPlan in maintenancePlan.SubPlans)
                    {
                        if(dicSubPlansById.ContainsKey(subPlan.Id))
                        {
                            // copy properties into new subplan, so it doesn't get deleted.
                            DatabaseMaintenanceSubPlan savedSubPlan = dicSubPlansById[subPlan.Id];
                            subPlan.Name = savedSubPlan.Name;
                            subPlan.Description = savedSubPlan.Description;
                            subPlan.Schedule = savedSubPlan.Schedule;
                            subPlan.Job = savedSubPlan.Job;
                        }

                        // The placeholder schedule, which carries only an id, is swapped for the
                        // full schedule when one exists. On a miss TryGetValue yields null, and
                        // the placeholder stays.
                        if(subPlan.Schedule != null)
                        {
                            DatabaseJobSchedule schedule;
                            dicDatbaseJobSchedulesById.TryGetValue(subPlan.Schedule.Id, out schedule);
                            if(schedule != null)
                            {
                                subPlan.Schedule = schedule;
                            }
                        }

                        // The job is replaced by whatever the lookup returns, so, unlike the
                        // schedule above, a failed lookup does not keep the placeholder.
                        if(subPlan.Job != null)
                        {
                            DatabaseJob job = s.GetDatabaseJobById(subPlan.Job.Id);
                            subPlan.Job = job;
                        }
                    }

                    // A plan is added only if parsing and enrichment of all its subplans finished
                    // without throwing.
                    s.MaintenancePlans.Add(maintenancePlan);
                }
                catch (Exception ex)
                {
                    AddError(ex);
                }

            }
        }
        #endregion
        /// <summary>
        /// Records a progress event whose percentage is counter divided by totalQueries, times 100,
        /// rounded. For example, 3 of 100 gives 3, and 2 of 3 gives 66.67, which rounds to 67. A
        /// totalQueries of 0 throws DivideByZeroException, and a counter above totalQueries gives a
        /// percentage above 100.
        /// </summary>
        public void UpdateStatus(string message, int counter, int totalQueries)
        {
            decimal pct = ((decimal)counter / (decimal)totalQueries) * (decimal)100;
            StatusEvent stat = new StatusEvent()
            {
                Message = message,
                Id = counter,
                Percentage = (int)Math.Round(pct, 0),
                EventDate = DateTime.Now
            };

            Status.StatusEvents.Add(stat);
        }

        /// <summary>
        /// Stores the exception message and stack trace as an error event with id and percentage 0.
        /// Inner exceptions are not included.
        /// </summary>
        public void AddError(Exception ex)
        {
            StatusEvent stat = new StatusEvent()
            {
                Message = "Exception : " + ex.Message + " : " + ex.StackTrace,
                Id = 0,
                Percentage = 0,
                EventDate = DateTime.Now
            };

            Status.ErrorEvents.Add(stat);
        }

        /// <summary>
        /// Runs one per-database query step and routes any exception to parent.AddError, so the
        /// error lands in the parent's Status rather than this instance's. A failing step does not
        /// prevent the caller from running further steps.
        /// </summary>
        protected void DoQuery(Database d, SqlServerCollector parent, DatabaseQueryDelegate qd)
        {
            try
            {
                qd(d);
            }
            catch (Exception ex)
            {
                parent.AddError(ex);
            }
        }

        /// <summary>
        /// Server-wide counterpart of the overload above, with the same error routing.
        /// </summary>
        protected void DoQuery(SqlServer s, SqlServerCollector parent, SqlServerQueryDelegate qd)
        {
            try
            {
                qd(s);
            }
            catch (Exception ex)
            {
                parent.AddError(ex);
            }
        }

        /// <summary>
        /// Defaults to SQL authentication.
        /// </summary>
        private string GetConnectionString(string hostname, string username, string password, int port)
        {
            return GetConnectionString(hostname, username, password, port, "sql");
        }

        /// <summary>
        /// Builds the connection string by concatenation. The port is appended as ,port unless the
        /// hostname contains a backslash, which marks a named instance and leaves the port off. An
        /// authMode of windows in any letter case selects integrated security, and any other value
        /// adds User ID and Password. For example, host db01, port 1433, user sa and password pw
        /// give Data Source=db01,1433;User ID=sa;Password=pw;.
        /// </summary>
        private string GetConnectionString(string hostname, string username, string password, int port, string authMode)
        {
            string connectionString = "Data Source=" + hostname;

            bool useCorrectPort = true;
            if (hostname.Contains(@"\"))
            {
                // Handle name instances.
                useCorrectPort = false;
            }

            if (useCorrectPort)
            {
                connectionString = connectionString + "," + port.ToString();
            }

            if (authMode.ToLower() == "windows")
            {
                connectionString += ";Integrated Security=True";
            }
            else
            {
                connectionString = connectionString + ";User ID=" + username + ";Password=" + password + ";";
            }

            return connectionString;
        }

        /// <summary>
        /// SQL-authentication shortcut for the overload below.
        /// </summary>
        public ConnectionTestResult TestConnection(string hostname, string username, string password, int port)
        {
            return TestConnection(hostname, username, password, port, "sql");
        }

        /// <summary>
        /// Stores the connection string on the shared DbUtil, where it stays until a later call
        /// replaces it, and then tries to read the version description. On success the result
        /// carries that description. On failure it carries the error message plus the connection
        /// string with its password masked.
        /// </summary>
        public ConnectionTestResult TestConnection(string hostname, string username, string password, int port, string authMode)
        {
            
            string connectionString = GetConnectionString(hostname, username, password, port, authMode);
            DbUtil.ConnectionString = connectionString;

            ConnectionTestResult result = new ConnectionTestResult();
            try
            {
                string version = QueryVersionDescription();
                result.Success = true;
                result.Version = version;
            }
            catch (Exception ex)
            {
                // Don't save the password, and don't expose it.
                result.Success = false;
                string sanitizedConnectionString = connectionString;
                if (connectionString.Contains("Password="))
                {
                    // Everything before Password= is kept, so the data source and user id still
                    // appear, while the password and any settings after it are replaced by a fixed
                    // mask.
                    int end = connectionString.IndexOf("Password=");
                    sanitizedConnectionString = connectionString.Substring(0, end);
                    sanitizedConnectionString += "Password=xxxxxxxx;";
                }
                result.ConnectionException = new Exception(ex.Message + Environment.NewLine + sanitizedConnectionString);
            }

            return result;
        }


        /// <summary>
        /// Uses port 1433 with SQL authentication.
        /// </summary>
        public void CollectData(string hostname, string username, string password)
        {
            CollectData(hostname, username, password, 1433);
        }

        public void CollectData(string hostname, string username, string password, int port)
        {
            CollectData(hostname, username, password, port, "sql");
        }

        /// <summary>
        /// Aborts the worker thread, waits one second, then marks collection complete. Exceptions
        /// from the abort are swallowed. If no collection was started, nothing happens and
        /// IsComplete is unchanged.
        /// </summary>
        public void CancelCollection()
        {
            try
            {
                if (collector != null)
                {
                    collector.Abort();
                    Thread.Sleep(1000);
                    IsComplete = true;
                }
            }
            catch
            {
                // potential state error, not important.
            }
        }

        /// <summary>
        /// Builds the connection string and delegates to the string overload.
        /// </summary>
        public void CollectData(string hostname, string username, string password, int port, string authMode)
        {
            string connectionString = GetConnectionString(hostname, username, password, port, authMode);
            CollectData(connectionString);
        }

        /// <summary>
        /// Stores the connection string on the shared DbUtil and starts ThreadRun on a new thread,
        /// returning at once. Results appear in ResultStream and completion in IsComplete. Each
        /// call replaces the collector field, so CancelCollection reaches only the most recent
        /// thread.
        /// </summary>
        public void CollectData(string connectionString)
        {
            DbUtil.ConnectionString = connectionString;
            collector = new Thread(new ThreadStart(ThreadRun));
            try
            {
                collector.Start();
            }
            catch (ThreadStateException) { }
        }

        /// <summary>
        /// Chooses a collector by substring match on the version description, in this order: 2008
        /// R2 before plain 2008, since an R2 description also contains 2008. Then come 2005, then
        /// 2012, 2014, 2016 and 2017, which all use the 2012 collector. Finally 2019 and anything
        /// else, including an empty description, use the 2019 collector. Afterwards the result is
        /// given non-null host and domain objects, timestamped, reported through UpdateStatus and
        /// serialized into ResultStream.
        /// </summary>
        public void ThreadRun()
        {
            IsComplete = false;
            try
            {
                NetworkAssessment.SqlServer totals = null;

                string versionDescription = QueryVersionDescription();
                if (versionDescription.Contains("2008 R2"))
                {
                    SqlServer2008R2Collector collector = new SqlServer2008R2Collector();
                    totals = collector.CollectData(DbUtil.ConnectionString, this);
                }
                else if (versionDescription.Contains("2008"))
                {
                    SqlServer2008Collector collector = new SqlServer2008Collector();
                    totals = collector.CollectData(DbUtil.ConnectionString, this);
                }
                else if (versionDescription.Contains("2005"))
                {
                    SqlServer2005Collector collector = new SqlServer2005Collector();
                    totals = collector.CollectData(DbUtil.ConnectionString, this);
                }
                else if (versionDescription.Contains("2012"))
                {
                    SqlServer2012Collector collector = new SqlServer2012Collector();
                    totals = collector.CollectData(DbUtil.ConnectionString, this);
                }
                else if (versionDescription.Contains("2014"))
                {
                    SqlServer2012Collector collector = new SqlServer2012Collector();
                    totals = collector.CollectData(DbUtil.ConnectionString, this);
                }
                else if (versionDescription.Contains("2016") || versionDescription.Contains("2017"))
                {
                    SqlServer2012Collector collector = new SqlServer2012Collector();
                    totals = collector.CollectData(DbUtil.ConnectionString, this);
                }
                else if (versionDescription.Contains("2019"))
                {
                    SqlServer2019Collector collector = new SqlServer2019Collector();
                    totals = collector.CollectData(DbUtil.ConnectionString, this);
                }
                else // newer server version
                {
                    SqlServer2019Collector collector = new SqlServer2019Collector();
                    totals = collector.CollectData(DbUtil.ConnectionString, this);
                }

                // A null result from the chosen collector becomes an empty SqlServer, so the
                // saving steps below still run.
                if(totals == null)
                {
                    totals = new SqlServer();
                }

                // Ensure parent/caller doesn't read a null computer or domain.
                if (totals.HostComputer == null)
                {
                    totals.HostComputer = new Computer();
                }

                // An empty domain name is set, so callers reading HostComputer.Domain.Name get a
                // string instead of null.
                if (totals.HostComputer.Domain == null)
                {
                    totals.HostComputer.Domain = new Domain();
                    totals.HostComputer.Domain.Name = string.Empty;
                }

                totals.RunDate = DateTime.Now;
                // The counter rises by one per status event against a fixed total of 100. That is
                // eight summary events, eight per database, and one final event. With 12 databases
                // the last event has counter 8 + 96 + 1 = 105 and reports 105 percent.
                int counter = 1;

                // The assignment goes through the setter, which disposes any stream from an
                // earlier run before the serializer writes into the backing field.
                ResultStream = new MemoryStream();
                UpdateStatus("Saving Results", counter++, 100);

                UpdateStatus($"Saving {totals.InstanceConfigurationValues?.Count} Instance Configuration Values", counter++, 100);

                UpdateStatus($"Saving {totals.Waits?.Count} Waits", counter++, 100);

                UpdateStatus($"Saving {totals.Logons?.Count} Logons", counter++, 100);

                UpdateStatus($"Saving {totals.CpuUtilizationHistory?.Count} Cpu Utilizations", counter++, 100);

                UpdateStatus($"Saving {totals.LargeQueries?.Count} Large Queries", counter++, 100);

                UpdateStatus($"Saving {totals.MaintenancePlans?.Count} Maintenance Plans", counter++, 100);

                UpdateStatus($"Saving {totals.Databases?.Count} Databases", counter++, 100);

                // The lambda captures counter, so the increments made inside it carry over to the
                // final status event.
                totals.Databases?.ForEach(d =>
                {
                    UpdateStatus($"Saving {d.Files?.Count} [{d.Name}] Databases Files", counter++, 100);

                    UpdateStatus($"Saving {d.MissingIndexes?.Count} [{d.Name}] Databases Missing Indexes", counter++, 100);

                    UpdateStatus($"Saving {d.Tables?.Count} [{d.Name}] Databases Tables", counter++, 100);

                    UpdateStatus($"Saving {d.Statistics?.Count} [{d.Name}] Statistics", counter++, 100);

                    UpdateStatus($"Saving {d.Indexes?.Count} [{d.Name}] Indexes", counter++, 100);

                    UpdateStatus($"Saving {d.RecentFullBackups?.Count} [{d.Name}] Recent Full Backups", counter++, 100);

                    UpdateStatus($"Saving {d.MonthlyFullBackups?.Count} [{d.Name}] Monthly Full Backups", counter++, 100);

                    UpdateStatus($"Saving {d.StoredProcedures?.Count} [{d.Name}] Stored Procedures", counter++, 100);
                });

                // Passed by ref to the backing field, bypassing the setter, so whatever stream the
                // serializer leaves there is what ResultStream returns afterwards.
                Util.SaveSerializableObject(ref _resultStream, totals, typeof(NetworkAssessment.SqlServer));
                UpdateStatus("Returning " + ResultStream.Length + " bytes to collector ", counter++, 100);
                
            }
            catch (Exception ex)
            {
                // Both failure status events use counter 1, showing 1 percent, while the error
                // event carries the detail. ResultStream is then replaced by an empty stream,
                // disposing any partial output.
                UpdateStatus("An unrecoverable error occured.  Please contact support.", 1, 100);
                AddError(ex);
                UpdateStatus($"Stream failure with length {ResultStream?.Length}.", 1, 100);
                ResultStream = new MemoryStream();
            }
            finally
            {
                // Runs after success and after failure alike, so IsComplete is set in both cases.
                IsComplete = true;
            }
        }

        /// <summary>
        /// Disposes only the current result stream and does not touch the worker thread.
        /// </summary>
        public void Dispose()
        {
            if (ResultStream != null)
            {
                ResultStream.Dispose();
            }
        }

    }
}
