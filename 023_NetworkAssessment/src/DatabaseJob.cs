using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace NetworkAssessment
{
    /// <summary>A SQL Server Agent job (msdb sp_help_job), with its steps and schedules.</summary>
    [Serializable]
    [DataContract(Name = "DatabaseJob", Namespace = "http://www.evlatro.com")]
    public class DatabaseJob
    {
        /// <summary>The values of LastRunOutcome (sysjobservers.last_run_outcome).</summary>
        public static class JobRunOutcome
        {
            public const int FAILED = 0;
            public const int SUCCEEDED = 1;
            public const int CANCELED = 3;
            public const int UNKNOWN = 5;
        }

        [DataMember] public string Id { get; set; }
        [DataMember] public string OriginatingServer { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public bool Enabled { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public int StartStepId { get; set; }
        [DataMember] public string Category { get; set; }
        [DataMember] public string Owner { get; set; }
        [DataMember] public int NotifyLevelEventLog { get; set; }
        [DataMember] public int NotifyLevelEmail { get; set; }
        [DataMember] public int NotifyLevelNetsend { get; set; }
        [DataMember] public int NotifyLevelPage { get; set; }
        [DataMember] public string NotifyEmailOperator { get; set; }
        [DataMember] public string NotifyNetsendOperator { get; set; }
        [DataMember] public string NotifyPageOperator { get; set; }
        [DataMember] public int DeleteLevel { get; set; }
        [DataMember] public DateTime Created { get; set; }
        [DataMember] public DateTime Modified { get; set; }
        [DataMember] public int VersionNumber { get; set; }
        [DataMember] public DateTime LastRun { get; set; }
        [DataMember] public int LastRunOutcome { get; set; }
        [DataMember] public DateTime NextRun { get; set; }
        [DataMember] public int NextRunScheduleId { get; set; }
        [DataMember] public int CurrentExecutionStatus { get; set; }
        [DataMember] public string CurrentExecutionStep { get; set; }
        [DataMember] public int CurrentRetryAttempt { get; set; }
        [DataMember] public bool HasStep { get; set; }
        [DataMember] public bool HasSchedule { get; set; }
        [DataMember] public bool HasTarget { get; set; }
        [DataMember] public int Type { get; set; }
        [DataMember] public List<DatabaseJobStep> Steps { get; set; }
        [DataMember] public List<DatabaseJobSchedule> Schedules { get; set; }

        public DatabaseJob()
        {
            Steps = new List<DatabaseJobStep>();
            Schedules = new List<DatabaseJobSchedule>();
        }

        public DatabaseJobStep GetDatabseJobStepById(int stepId)
        {
            return Steps.FirstOrDefault(s => s.StepId == stepId);
        }
    }
}
