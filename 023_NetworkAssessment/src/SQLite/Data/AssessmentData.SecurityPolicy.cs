/*
 * Collects host names for a computer from its own DNS entry list and from dnsArecords matched by
 * IP. It also builds per-domain lookups from name to access text for users and for computers. Both
 * lookups follow one pattern: query a domain's rows and keep the first access value seen for each
 * name.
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
        /// Both inputs are comma-separated. Example: dnsEntries "PC1,pc1.local" yields "pc1" and
        /// "pc1.local", and then each IP is looked up. Names from dnsEntries are added without a
        /// duplicate check. Names from dnsArecords are lowercased and trimmed, and added only when
        /// non-empty and not already present.
        /// </summary>
        public List<string> GetAllDnsEntries(string ipAddresses, string dnsEntries)
        {
            var rValue = new List<string>();
            var ipArray = ipAddresses.Split(',');
            var dnsEntriesArray = dnsEntries.Split(',');
            foreach (var item in dnsEntriesArray)
            {
                if (item != "") rValue.Add(item.ToLower().Trim());
            }
            foreach (var ip in ipArray)
            {
                var dt = new DataTable();
                // The IP is trimmed and its single quotes are doubled before it goes into the LIKE
                // literal. Without % or _ in it, the pattern matches that exact text.
                db.GetDataTable("select hostname from dnsArecords where ip like '" + ip.Trim().Replace("'", "''") + "';", ref dt);
                foreach (DataRow dr in dt.Rows)
                {
                    var newName = SQLiteDatabase.GetStringFromDataRow(dr, 0).ToLower().Trim();
                    if (newName != "" && !rValue.Contains(newName)) rValue.Add(newName);
                }
            }
            
            return rValue;
        }

        public Dictionary<string, string> GetUserDisplayNamesAccessDictForDomain(int domainId)
        {
            var rValue = new Dictionary<string, string>();
            var dt = new DataTable();

            db.GetDataTable("select displayname, access from users where domainId = " + domainId.ToString(), ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                var name = SQLiteDatabase.GetStringFromDataRow(dr, "displayname");
                var access = SQLiteDatabase.GetStringFromDataRow(dr, "access");
                // When several users share a display name, only the first row's access value is
                // kept; later rows are passed over instead of making Add throw on the duplicate
                // key.
                if (!rValue.ContainsKey(name))
                {
                    rValue.Add(name, access);
                }
            }
            return rValue;
        }


        public Dictionary<string, string> GetComputerNamesAccessDictForDomain(int domainId)
        {
            var rValue = new Dictionary<string, string>();
            var dt = new DataTable();

            db.GetDataTable("select name, access from computers where domainId = " + domainId.ToString(), ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                var name = SQLiteDatabase.GetStringFromDataRow(dr, "name");
                var access = SQLiteDatabase.GetStringFromDataRow(dr, "access");
                // Same first-wins rule for computers that share a name.
                if (!rValue.ContainsKey(name))
                {
                    rValue.Add(name, access);
                }
            }
            return rValue;
        }


    }
}
