/*
 * Loads the Ou rows of one domain and attaches to each Ou the group policies its gplink text
 * refers to. Ous come from the ous table. Policies come from groupPolicies with only display name
 * and guid, sorted by display name. Linking is a case-insensitive substring test for every Ou and
 * policy pair.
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
        public List<Ou> GetOusForDomain(int domainId)
        {
            var rValue = new List<Ou>();
            var dt = new DataTable();


            string error = db.GetDataTable("select id,domainId, name, gplink, numComputer,numContact,numGroup, numInetOrgPerson, numMsExchDynamicDistributionList,numMsmqQueueAlias ,numPrinter ,numUser ,numSharedFolder , isOU, showinadvancedviewonly ,distinguishedname from ous where domainId = " + domainId.ToString(), ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                // Each DataRow is passed whole to new Ou(dr), which builds the object from the
                // selected columns.
                var s = new Ou(dr);
                rValue.Add(s);
            }
            dt.Clear();


            var dt2 = new DataTable();
            // Policies are read in displayName order, so every Ou's GroupPolicies list receives
            // them in that order.
            db.GetDataTable("select displayName, guid from groupPolicies where domainId = " + domainId.ToString() + " order by displayName", ref dt2);
            var groupPolicies = new List<GroupPolicy>();
            foreach (DataRow dr in dt2.Rows)
            {
                var item = new GroupPolicy();
                item.DisplayName = SQLiteDatabase.GetStringFromDataRow(dr, 0);
                item.Guid = SQLiteDatabase.GetStringFromDataRow(dr, 1);
                groupPolicies.Add(item);
            }
            dt2.Clear();

            foreach (var ou in rValue)
            {
                // An Ou with an empty GpLink cannot match any policy and is skipped.
                if (ou.GpLink == "")
                {
                    continue;
                }
                foreach (var gp in groupPolicies)
                {
                    var gpLinkStart = "[LDAP://cn=" + gp.Guid;
                    if (ou.GpLink.ToLower().IndexOf(gpLinkStart.ToLower()) > -1)
                    {
                        ou.GroupPolicies.Add(gp);
                        gp.foundOu = true;
                    }

                }
            }
            return rValue;
        }
    }
}
