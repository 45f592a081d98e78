/*
 * Turns one agent JSON object into a flat record. It copies hostname, uuid, type, shortCode and
 * screenshotSuccess directly, passes the two timestamps through the asset's Unix-time conversion,
 * and takes the serial and mac from a nested protectedMachine object.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using NetworkAssessment.Util;

namespace NetworkAssessment.Obvenia
{
    public class ObveniaAgent
    {
        public string Hostname { get; set; }
        public string UUID { get; set; }
        public string Type { get; set; }
        public string ShortCode { get; set; }
        public DateTime? LastSnapshot { get; set; }
        public DateTime? LastScreenshot { get; set; }
        public bool ScreenshotSuccess { get; set; }
        public string ProtectedMachineSerial { get; set; }
        public string ProtectedMachineMac { get; set; }

        /// <summary>
        /// Unix-second timestamps go through ObveniaAsset.FromUnixTime, so missing values and values
        /// before 2000 become null.
        /// </summary>
        public ObveniaAgent(JToken jt)
        {
            Hostname = JsonHelper.GetString(jt, "hostname");
            UUID = JsonHelper.GetString(jt, "uuid");
            Type = JsonHelper.GetString(jt, "type");
            ShortCode = JsonHelper.GetString(jt, "shortCode");
            LastSnapshot = ObveniaAsset.FromUnixTime(JsonHelper.GetIntNullable(jt, "lastSnapshot"));
            LastScreenshot = ObveniaAsset.FromUnixTime(JsonHelper.GetIntNullable(jt, "lastScreenshot"));
            ScreenshotSuccess = JsonHelper.GetBool(jt, "screenshotSuccess");

            // When JsonHelper.IsNullOrEmptyObject reports protectedMachine as null or empty, both
            // ProtectedMachine properties keep their default null.
            var jtProtectedMachine = jt["protectedMachine"];
            if (!JsonHelper.IsNullOrEmptyObject(jtProtectedMachine))
            {
                ProtectedMachineSerial = JsonHelper.GetString(jtProtectedMachine, "serial");
                ProtectedMachineMac = JsonHelper.GetString(jtProtectedMachine, "mac");
            }
        }
    }
}
