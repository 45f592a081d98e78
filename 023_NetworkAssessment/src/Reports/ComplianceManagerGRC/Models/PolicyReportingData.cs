/*
 * Plain data rows for compliance reports: one row per employee and policy pairing, and one per
 * employee and training pairing. Each class keeps the lower-case strings its Status property can
 * be compared against next to the row fields.
 */
using System;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Models
{
    /// <summary>
    /// Employee policy acceptance report data item
    /// </summary>
    public class EmployeePolicyAcceptanceReportData
    {
        /// <summary>
        /// Pending acceptance value
        /// </summary>
        public const string AssignedStatus = "assigned";

        /// <summary>
        /// Pending and past the acceptance period
        /// </summary>
        public const string ExpiredStatus = "expired";

        /// <summary>
        /// Accepted status value; AcceptedDate is nullable, so a row in any status can carry no
        /// acceptance date.
        /// </summary>
        public const string AcceptedStatus = "accepted";

        public const string RejectedStatus = "rejected";

        public long EmployeeId { get; set; }

        public string Email { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public long PolicyId { get; set; }

        public string PolicyName { get; set; }

        public string Status { get; set; }

        public DateTime? AcceptedDate { get; set; }

        public DateTime EffectiveDate { get; set; }

        /// <summary>
        /// EffectiveDate always holds a value, while ExpirationDate may be null.
        /// </summary>
        public DateTime? ExpirationDate { get; set; }
    }

    /// <summary>
    /// Employee training status report data item
    /// </summary>
    public class EmployeeTrainingStatusReportData
    {
        /// <summary>
        /// Training status values are lower-case with no separators, as in "notstarted";
        /// comparisons against Status must match that exact spelling.
        /// </summary>
        public const string NotStartedStatus = "notstarted";

        public const string ExpiredStatus = "expired";

        public const string CompleteStatus = "complete";

        public const string IncompleteStatus = "incomplete";

        public long EmployeeId { get; set; }

        public string Email { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public long TrainingId { get; set; }

        public string TrainingName { get; set; }

        public string Status { get; set; }

        public DateTime? AnswerDate { get; set; }

        public DateTime EffectiveDate { get; set; }

        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Score is a non-nullable int, so a row with no AnswerDate still holds a score, 0 unless
        /// set.
        /// </summary>
        public int Score { get; set; }
    }
}
