/*
 * Two lookup tables keyed by computer id record whether 7-day and 30-day login data exist; both
 * start as empty dictionaries, never null.
 */
using System.Collections.Generic;

namespace NetworkAssessment.SQLite.Data.DTOs
{
    public class LoginRetentionDataByComputerId
    {
        public Dictionary<int, bool> Has7DayDataByComputerid { get; set; } = new Dictionary<int, bool>();
        public Dictionary<int, bool> Has30DayDataByComputerId { get; set; } = new Dictionary<int, bool>();
    }
}
