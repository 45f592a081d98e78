/*
 * One vendor assessment report row: the vendor, its status and dates, and control counts per
 * answer. The Asw constants name answer values and the Status constants name status values.
 */
namespace NetworkAssessment.Reports.ComplianceManagerGRC.Models
{
    public class VendorAssessmentData
    {
        public const string CoveredAswType = "yes";

        public const string PartiallyCoveredAswType = "partially";

        public const string NotCoveredAswType = "no";

        public const string UnsureAswType = "unsure";

        public const string NotAssessedAswType = "not assessed";

        public const string CompletedStatus = "complete";

        /// <summary>
        /// Partially completed maps to "incomplete", the same string as the training row's
        /// IncompleteStatus.
        /// </summary>
        public const string PartiallyCompletedStatus = "incomplete";

        public const string NotStartedStatus = "notstarted";

        public const string ExpiredStatus = "expired";

        public string VendorName { get; set; }

        public System.DateTime? ExpirationDate { get; set; }

        public System.DateTime? CompletionDate { get; set; }

        public string Status { get; set; }

        /// <summary>
        /// TotalControls is set on its own; nothing here keeps it equal to the sum of the five
        /// answer counts.
        /// </summary>
        public int TotalControls { get; set; }

        public int Covered { get; set; }

        public int NotCovered { get; set; }

        public int PartiallyCovered { get; set; }

        public int Unsure { get; set; }

        public int NotAssessed { get; set; }
    }
}
