using System;

namespace NetworkAssessment.Reports.BdrAssessmentReports
{
    /// <summary>
    /// Estimates the downtime of restoring the critical data and its cost from the BDR Needs
    /// Worksheet answers (hours, counts and money per hour as typed; text that is not a number
    /// counts as 0), and checks the answers against the recovery time and recovery point objectives.
    /// </summary>
    public class RecoveryTimeCalculator
    {
        // Assumed restore throughput: a local network versus a download from the cloud.
        public const decimal LocalRestoreGbPerHour = 300m;
        public const decimal CloudRestoreGbPerHour = 30m;

        public TimeSpan DowntimeEstimate { get; private set; }
        public bool RecoveryTimeObjectiveMet { get; private set; }
        public bool RecoveryPointObjectiveMet { get; private set; }
        public decimal TotalCostPerHour { get; private set; }
        public decimal TotalCost { get; private set; }

        public void Calculate(string recoveryTime, string recoveryPoint, decimal dataAmountGb, string backupFrequency,
            string recoveryInitiation, string dataLocation, string employeesAffected, string averageWage,
            string overheadCost, string revenueGenerated)
        {
            decimal rate = dataLocation != null && dataLocation.Trim().Equals("Cloud", StringComparison.OrdinalIgnoreCase)
                ? CloudRestoreGbPerHour : LocalRestoreGbPerHour;
            decimal downtimeHours = ToDecimal(recoveryInitiation) + Math.Max(0, dataAmountGb) / rate;
            DowntimeEstimate = TimeSpan.FromHours((double)downtimeHours);

            RecoveryTimeObjectiveMet = downtimeHours <= ToDecimal(recoveryTime);
            // At most the time between two backups is lost.
            RecoveryPointObjectiveMet = ToDecimal(backupFrequency) <= ToDecimal(recoveryPoint);

            TotalCostPerHour = ToDecimal(employeesAffected) * (ToDecimal(averageWage) + ToDecimal(overheadCost)) + ToDecimal(revenueGenerated);
            TotalCost = TotalCostPerHour * downtimeHours;
        }

        private static decimal ToDecimal(string value)
        {
            return decimal.TryParse((value ?? "").Trim(), out decimal d) ? d : 0;
        }
    }
}
