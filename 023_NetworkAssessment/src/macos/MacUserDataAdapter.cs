/*
 * Converts macOS users into LocalAccount records, one per user in list order, and looks up each
 * computer name through AssessmentData by ComputerId.
 */
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.macos
{
    public class MacUserDataAdapter
    {
        public static List<LocalAccount> ToLocalAccountCollection(List<MacUser> macUsers, AssessmentData data)
        {
            List<LocalAccount> ecmRecords = new List<LocalAccount>();

            foreach (MacUser macUser in macUsers)
            {
                LocalAccount ecmRecord = new LocalAccount();
                ecmRecord.Name = macUser.UserName;
                ecmRecord.ComputerName = data.GetComputerName(macUser.ComputerId);
                ecmRecord.FullName = macUser.RealName;
                ecmRecord.Disabled = !macUser.Enabled;
                // LastLogon is always DateTime.MinValue; the user's LastLogin text is not carried
                // over, and Disabled is the inverse of Enabled.
                ecmRecord.LastLogon = DateTime.MinValue;
                ecmRecords.Add(ecmRecord);
            }
            return ecmRecords;
        }
    }
}
