using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NetworkAssessment
{
    /// <summary>A step of a SQL Server Agent job (msdb.dbo.sysjobsteps), with its run history.</summary>
    [Serializable]
    [DataContract(Name = "DatabaseJobStep", Namespace = "http://www.evlatro.com")]
    public class DatabaseJobStep
    {
        [DataMember] public string JobId { get; set; }
        [DataMember] public int StepId { get; set; }
        [DataMember] public string StepName { get; set; }
        [DataMember] public string Subsystem { get; set; }
        [DataMember] public string Command { get; set; }
        [DataMember] public int Flags { get; set; }
        [DataMember] public string AdditionalParameters { get; set; }
        [DataMember] public int CmdExecSuccessCode { get; set; }
        [DataMember] public int OnSuccessAction { get; set; }
        [DataMember] public int OnSuccessStepId { get; set; }
        [DataMember] public int OnFailAction { get; set; }
        [DataMember] public int OnFailStepId { get; set; }
        [DataMember] public string Server { get; set; }
        [DataMember] public string DatabaseName { get; set; }
        [DataMember] public string DatabaseUsername { get; set; }
        [DataMember] public int RetryAttempts { get; set; }
        [DataMember] public int RetryInterval { get; set; }
        [DataMember] public int OsRunPriority { get; set; }
        [DataMember] public string OutputFileName { get; set; }
        [DataMember] public int LastRunOutcome { get; set; }
        [DataMember] public int LastRunDuration { get; set; }
        [DataMember] public int LastRunRetries { get; set; }
        [DataMember] public DateTime LastRunDate { get; set; }
        [DataMember] public string ProxyId { get; set; }
        [DataMember] public string Uid { get; set; }
        [DataMember] public List<DatabaseJobStepHistory> History { get; set; }

        public DatabaseJobStep()
        {
            History = new List<DatabaseJobStepHistory>();
        }

        /// <summary>The text of an on-success/on-failure action code of sysjobsteps.</summary>
        public string GetActionCodeDescription(int actionCode)
        {
            switch (actionCode)
            {
                case 1: return "Quit the job reporting success";
                case 2: return "Quit the job reporting failure";
                case 3: return "Go to the next step";
                case 4: return "Go to step " + (actionCode == OnSuccessAction ? OnSuccessStepId : OnFailStepId);
                default: return "Unknown";
            }
        }
    }
}
