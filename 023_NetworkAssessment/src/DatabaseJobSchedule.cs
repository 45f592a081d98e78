using System;
using System.Runtime.Serialization;

namespace NetworkAssessment
{
    /// <summary>A SQL Server Agent schedule (msdb.dbo.sysschedules).</summary>
    [Serializable]
    [DataContract(Name = "DatabaseJobSchedule", Namespace = "http://www.evlatro.com")]
    public class DatabaseJobSchedule
    {
        [DataMember] public int Id { get; set; }
        [DataMember] public string Uid { get; set; }
        [DataMember] public int OriginatingServer { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string OwnerSid { get; set; }
        [DataMember] public bool Enabled { get; set; }
        [DataMember] public int FrequencyType { get; set; }
        [DataMember] public int FrequencyInterval { get; set; }
        [DataMember] public int FrequencySubdayType { get; set; }
        [DataMember] public int FrequencySubdayInterval { get; set; }
        [DataMember] public int FrequencyRelativeInterval { get; set; }
        [DataMember] public int FrequencyRecurrenceFactor { get; set; }
        [DataMember] public DateTime ActiveStartDate { get; set; }
        [DataMember] public DateTime ActiveEndDate { get; set; }
        [DataMember] public DateTime DateCreated { get; set; }
        [DataMember] public DateTime DateModified { get; set; }
        [DataMember] public int Version { get; set; }

        /// <summary>When the schedule runs, in words, from the freq_* columns of sysschedules.</summary>
        public string GetDescription()
        {
            string when;
            switch (FrequencyType)
            {
                case 1: when = "Once on " + ActiveStartDate.ToString("d"); break;
                case 4: when = FrequencyInterval > 1 ? "Every " + FrequencyInterval + " days" : "Daily"; break;
                case 8: when = (FrequencyRecurrenceFactor > 1 ? "Every " + FrequencyRecurrenceFactor + " weeks" : "Weekly") + " on " + WeekDays(FrequencyInterval); break;
                case 16: when = "Monthly on day " + FrequencyInterval; break;
                case 32: when = "Monthly, relative to day " + FrequencyInterval; break;
                case 64: when = "When SQL Server Agent starts"; break;
                case 128: when = "When the computer is idle"; break;
                default: return "";
            }
            if (FrequencyType >= 4 && FrequencyType <= 32)
            {
                string unit = FrequencySubdayType == 2 ? "seconds" : FrequencySubdayType == 4 ? "minutes" : FrequencySubdayType == 8 ? "hours" : null;
                when += unit == null ? " at " + ActiveStartDate.ToString("t") : ", every " + FrequencySubdayInterval + " " + unit;
            }
            return when;
        }

        private static string WeekDays(int mask)
        {
            string[] names = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };
            var days = new System.Collections.Generic.List<string>();
            for (int i = 0; i < 7; i++)
                if ((mask & (1 << i)) != 0) days.Add(names[i]);
            return string.Join(", ", days);
        }
    }
}
