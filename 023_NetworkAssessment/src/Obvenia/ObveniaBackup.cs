/*
 * Builds one backup record from JSON. The timestamp sits at the top level, while status and error
 * come from an optional backup object and status plus an error list from localVerification.
 * Screenshot status and image come from advancedVerification.screenshotVerification. ObveniaAsset
 * later compares BackupStatus with "success" and ScreenshotVerificationStatus with "1".
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;
using NetworkAssessment.Util;

namespace NetworkAssessment.Obvenia
{
    public class ObveniaBackup
    {
        public DateTime Timestamp { get; set; }
        public string BackupStatus { get; set; }
        public string BackupError { get; set; }
        public string LocalVerificationStatus { get; set; }
        public List<ObveniaError> LocalVerificationErrors { get; set; }
        public string ScreenshotVerificationStatus { get; set; }
        public string ScreenshotVerificationImageUrl { get; set; }

        public ObveniaBackup() { }
        public ObveniaBackup(JToken jt)
        {
            Timestamp = JsonHelper.GetDateTime(jt, "timestamp");

            var jtBackup = jt["backup"];
            if (!JsonHelper.IsNullOrEmptyObject(jtBackup))
            {
                BackupStatus = JsonHelper.GetString(jtBackup, "status");
                BackupError = JsonHelper.GetString(jtBackup, "errorMessage");
            }

            // The list is created before the localVerification check, so it exists even when that
            // section is null or empty.
            LocalVerificationErrors = new List<ObveniaError>();
            var jtLocalVerification = jt["localVerification"];
            if (!JsonHelper.IsNullOrEmptyObject(jtLocalVerification))
            {
                LocalVerificationStatus = JsonHelper.GetString(jtLocalVerification, "status");
                LocalVerificationErrors.AddRange(JsonHelper.GetObjectsFromArray(jtLocalVerification, "errors", jtError => new ObveniaError(jtError)));
            }

            var jtAdvancedVerification = jt["advancedVerification"];
            if (!JsonHelper.IsNullOrEmptyObject(jtAdvancedVerification))
            {
                // The screenshot data sits two levels deep, and both levels must pass
                // IsNullOrEmptyObject for the two screenshot properties to be set.
                var jtScreenshot = jtAdvancedVerification["screenshotVerification"];
                if (!JsonHelper.IsNullOrEmptyObject(jtScreenshot))
                {
                    ScreenshotVerificationStatus = JsonHelper.GetString(jtScreenshot, "status");
                    ScreenshotVerificationImageUrl = JsonHelper.GetString(jtScreenshot, "image");
                }
            }
        }
    }
}
