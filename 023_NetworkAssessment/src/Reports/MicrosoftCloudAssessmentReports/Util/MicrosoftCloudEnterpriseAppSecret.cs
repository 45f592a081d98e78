/*
 * Holds one secret's id and display name, plus start and expiration dates that may each be null.
 */
using System;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util {
    public class MicrosoftCloudEnterpriseAppSecret {
        public string SecretId {get;set;}
        public string DisplayName {get;set;}
        public DateTime? StartDate {get;set;}
        public DateTime? ExpirationDate {get;set;}
    }
}
