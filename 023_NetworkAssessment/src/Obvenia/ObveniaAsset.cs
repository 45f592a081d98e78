/*
 * Builds an asset record from one JSON object, including its volume name lists, a Backups list of
 * ObveniaBackup objects and an optional protectedMachine serial and mac. The static FromUnixTime
 * turns optional Unix-second values into nullable dates, and ObveniaAgent reuses it as well. The
 * two query methods read Backups to find the latest successful screenshot time and the latest
 * successful backup. The parameterless constructor leaves Backups null, so the query methods need
 * the JSON constructor or a list assigned by hand.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NetworkAssessment.Util;

namespace NetworkAssessment.Obvenia
{
    public class ObveniaAsset
    {
        public string Name { get; set; }
        public string Volume { get; set; }
        public string LocalIp { get; set; }
        public string OS { get; set; }
        public List<string> ProtectedVolumes { get; set; }
        public List<string> UnprotectedVolumes { get; set; }
        public string AgentVersion { get; set; }
        public bool IsPaused { get; set; }
        public bool IsArchived { get; set; }
        public DateTime? LatestOffsite { get; set; }
        public int LocalSnapshots { get; set; }
        public DateTime? LastSnapshot { get; set; }
        public DateTime? LastScreenshotAttempt { get; set; }
        public bool LastScreenshotAttemptStatus { get; set; }
        public string LastScreenshotUrl { get; set; }
        public string FullDomainName { get; set; }
        public string Type { get; set; }
        public string ProtectedMachineSerial { get; set; }
        public string ProtectedMachineMac { get; set; }
        public List<ObveniaBackup> Backups { get; set; }

        public ObveniaAsset() { }
        public ObveniaAsset(JToken jt)
        {
            Name = JsonHelper.GetString(jt, "name");
            Volume = JsonHelper.GetString(jt, "volume");
            LocalIp = JsonHelper.GetString(jt, "localIp");
            OS = JsonHelper.GetString(jt, "os");

            ProtectedVolumes = new List<string>();
            // Each array element is stored as its ToString() text.
            ProtectedVolumes.AddRange(JsonHelper.GetObjectsFromArray(jt, "protectedVolumeNames", jtVal => jtVal.ToString()));

            UnprotectedVolumes = new List<string>();
            UnprotectedVolumes.AddRange(JsonHelper.GetObjectsFromArray(jt, "unprotectedVolumeNames", jtVal => jtVal.ToString()));

            AgentVersion = JsonHelper.GetString(jt, "agentVersion");
            IsPaused = JsonHelper.GetBool(jt, "isPaused");
            IsArchived = JsonHelper.GetBool(jt, "isArchived");
            LatestOffsite = FromUnixTime(JsonHelper.GetIntNullable(jt, "latestOffsite"));
            LocalSnapshots = JsonHelper.GetInt(jt, "localSnapshots");
            LastSnapshot = FromUnixTime(JsonHelper.GetIntNullable(jt, "lastSnapshot"));
            LastScreenshotAttempt = FromUnixTime(JsonHelper.GetIntNullable(jt, "lastScreenshotAttempt"));
            LastScreenshotAttemptStatus = JsonHelper.GetBool(jt, "lastScreenshotAttemptStatus");
            LastScreenshotUrl = JsonHelper.GetString(jt, "lastScreenshotUrl");
            FullDomainName = JsonHelper.GetString(jt, "fqdn");
            Type = JsonHelper.GetString(jt, "type");

            Backups = new List<ObveniaBackup>();
            // Each element of backups becomes an ObveniaBackup, and both query methods below
            // search only this list.
            Backups.AddRange(JsonHelper.GetObjectsFromArray(jt, "backups", jtBackup => new ObveniaBackup(jtBackup)));

            var jtProtectedMachine = jt["protectedMachine"];
            if (!JsonHelper.IsNullOrEmptyObject(jtProtectedMachine))
            {
                ProtectedMachineSerial = JsonHelper.GetString(jtProtectedMachine, "serial");
                ProtectedMachineMac = JsonHelper.GetString(jtProtectedMachine, "mac");
            }
        }
        /// <summary>
        /// Null stays null. Utility.GetUnixDate converts the seconds, and any result before the
        /// year 2000 is also treated as absent.
        /// </summary>
        public static DateTime? FromUnixTime(int? time)
        {
            if (!time.HasValue) return null;
            var date = Utility.GetUnixDate(time.Value);
            if (date.Year < 2000) return null;
            return date;
        }
        /// <summary>
        /// The asset's own last attempt wins when its status flag is true and its time is set.
        /// Otherwise the newest backup whose ScreenshotVerificationStatus is exactly "1" supplies
        /// the time, and null means neither exists. Example: a false flag and backups at 10:00
        /// ("1") and 11:00 ("0") return 10:00.
        /// </summary>
        public DateTime? GetLatestSuccessfulScreenshotTime()
        {
            if (LastScreenshotAttemptStatus && LastScreenshotAttempt.HasValue) return LastScreenshotAttempt.Value;

            var successfulBackup = Backups.Where(backup => backup.ScreenshotVerificationStatus == "1").OrderByDescending(backup => backup.Timestamp).FirstOrDefault();
            if (successfulBackup != null) return successfulBackup.Timestamp;

            return null;
        }
        /// <summary>
        /// Picks the newest backup whose BackupStatus is exactly "success" (case-sensitive), or
        /// null when none matches.
        /// </summary>
        public ObveniaBackup GetLatestSuccessfulBackup()
        {
            return Backups.Where(backup => backup.BackupStatus == "success").OrderByDescending(backup => backup.Timestamp).FirstOrDefault();
        }
    }
}
