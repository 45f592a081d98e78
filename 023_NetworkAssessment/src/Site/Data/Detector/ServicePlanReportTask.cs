/*
 * Holds a scheduled report job: a cron schedule, a reports string and a time zone id, plus a
 * derived Repeats label. Setting CronSchedule recalculates Repeats from which cron fields are
 * fixed. Instances are turned into XML bytes and back with XmlSerializer, and Equals compares the
 * four values.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using System.IO;

namespace NetworkAssessment.Site.Data.Detector
{
    [Serializable]
    public class ServicePlanReportTask : object
    {
        #region Vars

        private string _cronSchedule = "";
        private string _repeats = "";
        
        readonly List<string> _months = new List<string>
            {
                "", "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December"
            };

        #endregion


        #region Constructors

        public ServicePlanReportTask() : base() { }

        /// <summary>
        /// Copies straight into the backing fields, so Repeats is taken as it is rather than
        /// recalculated; a null source leaves the defaults.
        /// </summary>
        public ServicePlanReportTask(ServicePlanReportTask reportTask) : base()
        {
            if (reportTask == null) return;
            _cronSchedule = reportTask.CronSchedule;
            _repeats = reportTask.Repeats;
            Reports = reportTask.Reports;
        }

        #endregion



        #region Properties

        public string Reports { get; set; }
        public string CronSchedule
        {
            get => _cronSchedule;
            // Every assignment, including the one XmlSerializer makes while deserializing,
            // refreshes Repeats.
            set
            {
                _cronSchedule = value;
                CalculateRepeats();
            }
        }

        /// <summary>
        /// Read-only, so XmlSerializer does not write it; it is rebuilt from CronSchedule when
        /// deserializing.
        /// </summary>
        public string Repeats => _repeats;

        public string TimeZoneId { get; set; }

        #endregion


        #region Methods

        /// <summary>
        /// Returns null for null or empty input and for any deserialization error, after printing
        /// the message.
        /// </summary>
        public static ServicePlanReportTask DeserializeBytes(byte[] bytes)
        {
            try
            {
                if (bytes == null || bytes.Length == 0) return null;
                var xmlSerializer = new XmlSerializer(typeof(ServicePlanReportTask));
                using (var ms = new MemoryStream(bytes))
                    return xmlSerializer.Deserialize(ms) as ServicePlanReportTask;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }


        /// <summary>
        /// Returns an empty array on error instead of throwing. ToArray still returns the contents
        /// after the stream is closed.
        /// </summary>
        public byte[] Serialize()
        {
            try
            {
                var xmlSerializer = new XmlSerializer(typeof(ServicePlanReportTask));
                var memoryStream = new MemoryStream();
                xmlSerializer.Serialize(memoryStream, this);
                memoryStream.Flush();
                memoryStream.Close();
                return memoryStream.ToArray();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return new byte[0];
            }
        }

        public override bool Equals(object obj)
        {
            try
            {
                // The same reference returns true at once; otherwise all four values must match.
                if (base.Equals(obj)) return true;
                if (!(obj is ServicePlanReportTask srt)) return false;
                return srt.CronSchedule == CronSchedule && srt.TimeZoneId == TimeZoneId && srt.Reports == Reports && srt.Repeats == Repeats;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
        }

        public override int GetHashCode() { return base.GetHashCode(); }


        /// <summary>
        /// Splits the cron text on single spaces and needs at least five fields. The first matching
        /// rule wins, checked from most to least specific. Fixed minute, hour, day and month gives
        /// Yearly ('0 9 1 6 *'). Fixed minute, hour and day gives Monthly ('0 9 15 * *'). Fixed
        /// minute, hour and weekday gives Weekly ('30 8 * * 1'). Fixed minute and hour alone gives
        /// Daily. When nothing matches, or the schedule is blank or short, Repeats keeps its
        /// previous value.
        /// </summary>
        private void CalculateRepeats()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(CronSchedule)) return;
                var parts = CronSchedule.Split(' ');
                if (parts.Length < 5) return;
                if (parts[0] != "*" && parts[1] != "*" && parts[2] != "*" && parts[3] != "*")
                    _repeats = "Yearly";
                else if (parts[0] != "*" && parts[1] != "*" && parts[2] != "*")
                    _repeats = "Monthly";
                else if (parts[0] != "*" && parts[1] != "*" && parts[4] != "*")
                    _repeats = "Weekly";
                else if (parts[0] != "*" && parts[1] != "*")
                    _repeats = "Daily";

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Picks an ordinal suffix from the last character only, so 22 gives nd and 3 gives rd.
        /// Blank, 0, or a non-digit last character gives an empty string.
        /// </summary>
        private static string GetDaySuffix(string day)
        {
            if (string.IsNullOrWhiteSpace(day) || day == "0") return "";
            switch (day[day.Length - 1])
            {
                case '0': return "th";
                case '1': return "st";
                case '2': return "nd";
                case '3': return "rd";
                case '4': return "th";
                case '5': return "th";
                case '6': return "th";
                case '7': return "th";
                case '8': return "th";
                case '9': return "th";
                default: return "";
            }
        }
        #endregion
    }
}
