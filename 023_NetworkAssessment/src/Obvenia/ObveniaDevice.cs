/*
 * Builds a device record from one JSON object: scalar fields, nullable dates, three optional
 * storage sub-objects, and arrays of assets and alerts. Each asset is parsed into ObveniaAsset,
 * which in turn parses its own backups, so one call here builds the whole nested tree. The byte
 * methods add up the storage objects and count a missing one as zero.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;
using NetworkAssessment.Util;

namespace NetworkAssessment.Obvenia
{
    public class ObveniaDevice
    {
        public string SerialNumber { get; set; }
        public string Name { get; set; }
        public string Model { get; set; }
        public DateTime? LastSeen { get; set; }
        public bool Hidden { get; set; }
        public int ActiveTickets { get; set; }
        public string ServicePlan { get; set; }
        public DateTime? RegistrationDate { get; set; }
        public DateTime? ServicePeriod { get; set; }
        public DateTime? WarrantyExpiration { get; set; }
        public ObveniaStorage LocalStorageUsed { get; set; }
        public ObveniaStorage LocalStorageAvailable { get; set; }
        public ObveniaStorage OffsiteStorageUsed { get; set; }
        public string InternalIp { get; set; }
        public string Reseller { get; set; }
        public string Client { get; set; }
        public int AgentCount { get; set; }
        public int ShareCount { get; set; }
        public int AlertCount { get; set; }
        public int Uptime { get; set; }
        public string RemoteWebUrl { get; set; }
        public List<ObveniaAlert> Alerts { get; set; }
        public List<ObveniaAsset> Assets { get; set; }

        public ObveniaDevice() { }
        public ObveniaDevice(JToken jt)
        {
            SerialNumber = JsonHelper.GetString(jt, "serialNumber");
            Name = JsonHelper.GetString(jt, "name");
            Model = JsonHelper.GetString(jt, "model");
            // Device dates use JsonHelper.GetDateTimeNullable directly, not the Unix-second
            // conversion that assets use.
            LastSeen = JsonHelper.GetDateTimeNullable(jt, "lastSeenDate");
            Hidden = JsonHelper.GetBool(jt, "hidden");
            ActiveTickets = JsonHelper.GetInt(jt, "activeTickets");
            ServicePlan = JsonHelper.GetString(jt, "servicePlan");
            RegistrationDate = JsonHelper.GetDateTimeNullable(jt, "registrationDate");
            ServicePeriod = JsonHelper.GetDateTimeNullable(jt, "servicePeriod");
            WarrantyExpiration = JsonHelper.GetDateTimeNullable(jt, "warrantyExpire");
            // Each storage entry is built with the ObveniaStorage factory, and the Get...Bytes
            // methods below treat a null storage object as zero bytes.
            LocalStorageUsed = JsonHelper.GetObject<ObveniaStorage>(jt, "localStorageUsed", jtStorage => new ObveniaStorage(jtStorage));
            LocalStorageAvailable = JsonHelper.GetObject<ObveniaStorage>(jt, "localStorageAvailable", jtStorage => new ObveniaStorage(jtStorage));
            OffsiteStorageUsed = JsonHelper.GetObject<ObveniaStorage>(jt, "offsiteStorageUsed", jtStorage => new ObveniaStorage(jtStorage));
            InternalIp = JsonHelper.GetString(jt, "internalIP");
            Reseller = JsonHelper.GetString(jt, "resellerCompanyName");
            Client = JsonHelper.GetString(jt, "clientCompanyName");
            Uptime = JsonHelper.GetInt(jt, "uptime");
            RemoteWebUrl = JsonHelper.GetString(jt, "remoteWebUrl");
            

            Assets = new List<ObveniaAsset>();
            Assets.AddRange(JsonHelper.GetObjectsFromArray(jt, "assets", jtAsset => new ObveniaAsset(jtAsset)));

            Alerts = new List<ObveniaAlert>();
            Alerts.AddRange(JsonHelper.GetObjectsFromArray(jt, "alerts", jtAlert => new ObveniaAlert(jtAlert)));

            // These counts come from their own JSON fields, not from Alerts or Assets, so
            // AlertCount can differ from Alerts.Count.
            AgentCount = JsonHelper.GetInt(jt, "agentCount");
            ShareCount = JsonHelper.GetInt(jt, "shareCount");
            AlertCount = JsonHelper.GetInt(jt, "alertCount");
        }

        public long GetTotalStorageBytes()
        {
            // Adds local used, local available and offsite used. For example, 100 + 400 + 50 gives
            // 550, and a missing storage object adds 0.
            return GetLocalStorageUsedBytes() + GetLocalStorageAvailableBytes() + GetOffsiteStorageUsedBytes();
        }
        public long GetLocalStorageUsedBytes()
        {
            if (LocalStorageUsed != null) return LocalStorageUsed.GetTotalBytes();
            return 0;
        }
        public long GetLocalStorageAvailableBytes()
        {
            if (LocalStorageAvailable != null) return LocalStorageAvailable.GetTotalBytes();
            return 0;
        }
        public long GetOffsiteStorageUsedBytes()
        {
            if (OffsiteStorageUsed != null) return OffsiteStorageUsed.GetTotalBytes();
            return 0;
        }
    }
}
