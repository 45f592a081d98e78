/*
 * Reads one domain's group policy rows from the SQLite assessment database and turns each into a
 * GroupPolicy. Its dates are formatted for the report, and its Enabled value is derived from the
 * integer flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Utility;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Data.Interfaces;


namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData
    {
        /// <summary>
        /// Returns one GroupPolicy per groupPolicies row whose domainId matches, or an empty list
        /// when none match. domainId is an int, so it enters the SQL text as a plain number.
        /// </summary>
        public List<GroupPolicy> GetGroupPolicies(int domainId)
        {
            var returnList = new List<GroupPolicy>();
            var dt = new DataTable();
           
            db.GetDataTable("select displayName, distinguishedname, whenCreated, whenChanged, flags from groupPolicies where domainId = " + domainId.ToString(), ref dt);
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                // A row that throws anywhere while being read or converted is left out and the
                // loop moves on to the next row, so the result can hold fewer entries than the
                // table.
                try
                {
                    var dr = dt.Rows[i];

                    var displayName = SqliteHelper.GetStringFromDataRow(dr, "displayName");
                    var distinguishedName = SqliteHelper.GetStringFromDataRow(dr, "distinguishedname");
                    
                    var whenCreated = SqliteHelper.GetStringFromDataRow(dr, "whenCreated");
                    // Both timestamps are read as strings and passed through reportStyle, so
                    // WhenCreated and WhenChanged hold display text, not DateTime values.
                    whenCreated = reportStyle.GetDateFormattedWithTime(whenCreated);
                    var whenChanged = SqliteHelper.GetStringFromDataRow(dr, "whenChanged");
                    whenChanged = reportStyle.GetDateFormattedWithTime(whenChanged);

                    var flags = SqliteHelper.GetIntFromDataRow(dr, "flags");
                    // Enabled comes from GetGroupPolicySettingFromFlags applied to the integer
                    // flags, and the raw flags are kept on the object as well.
                    var enabled = GetGroupPolicySettingFromFlags(flags);


                    var gp = new GroupPolicy()
                    {
                        DisplayName = displayName,
                        DistinguishedName = distinguishedName,
                        WhenCreated = whenCreated,
                        WhenChanged = whenChanged,
                        Flags = flags,
                        Enabled = enabled
                    };
                    returnList.Add(gp);
                }
                catch (Exception)
                {
                }
                 
            }
            return returnList;
        }
    }
}
