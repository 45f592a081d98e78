/*
 * Represents an Ou entry loaded from a SQLite row: its name, GP link, group policies, and counts
 * of computers, groups, users and contacts. GetCountDescription turns the counts into a bracketed
 * summary. CompareTo orders entries by name, and GetMatchProperties makes Name the matching key as
 * a Diffable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using NetworkAssessment.SQLite.Data;
using ProtoBuf;

namespace NetworkAssessment
{
    public class Ou : Diffable, IComparable
    {
        private string gpLink;
        public string GpLink
        {
            get => gpLink;
            set => gpLink = value;
        }

        private string name;
        public string Name
        {
            get => name;
            set => name = value;
        }

        private List<GroupPolicy> groupPolicies = new List<GroupPolicy>();
        public List<GroupPolicy> GroupPolicies
        {
            get => groupPolicies;
            set => groupPolicies = value;
        }

        private int numComputers;
        public int NumComputers
        {
            get => numComputers;
            set => numComputers = value;
        }

        private int numGroups;
        public int NumGroups
        {
            get => numGroups;
            set => numGroups = value;
        }

        private int numUsers;
        public int NumUsers
        {
            get => numUsers;
            set => numUsers = value;
        }

        private int numContacts;
        public int NumContacts
        {
            get => numContacts;
            set => numContacts = value;
        }

        public string distinguishedname = "";
        public bool showinadvancedviewonly = false;
        public bool isou = false;

        public Ou() { }

        /// <summary>
        /// Column names differ from property names, for example numComputer and numUser. isOU and
        /// showinadvancedviewonly are read as strings and passed to Convert.ToBoolean. That accepts
        /// 'True' or 'False' in any case, returns false for null, and throws FormatException for
        /// other text such as '1'.
        /// </summary>
        public Ou(DataRow row)
        {
            this.Name = SQLiteDatabase.GetStringFromDataRow(row, "name");
            this.GpLink = SQLiteDatabase.GetStringFromDataRow(row, "gplink");
            this.NumComputers = SQLiteDatabase.GetIntFromDataRow(row, "numComputer");
            this.NumContacts = SQLiteDatabase.GetIntFromDataRow(row, "numContact");
            this.NumGroups = SQLiteDatabase.GetIntFromDataRow(row, "numGroup");
            this.NumUsers = SQLiteDatabase.GetIntFromDataRow(row, "numUser");

            var isOu = SQLiteDatabase.GetStringFromDataRow(row, "isOU");
            this.isou = System.Convert.ToBoolean(isOu);

            var showInAdvancedViewOnly = SQLiteDatabase.GetStringFromDataRow(row, "showinadvancedviewonly");
            this.showinadvancedviewonly = Convert.ToBoolean(showInAdvancedViewOnly);

            this.distinguishedname = SQLiteDatabase.GetStringFromDataRow(row, "distinguishedname");
        }

        /// <summary>
        /// Lists only non-zero counts, with a leading space, in the fixed order contacts, groups,
        /// users, computers. For example, 2 groups and 5 users give ' (2 Security Groups, 5
        /// Users)', and all zeros give an empty string. hasCount decides whether a comma is needed
        /// before the next part.
        /// </summary>
        public string GetCountDescription()
        {
            var desc = string.Empty;
            bool hasCount = false;
            if (NumComputers > 0 || numUsers > 0 || numGroups > 0 || numContacts > 0)
            {
                desc += " (";

                if (numContacts > 0)
                {
                    desc += numContacts + " Contacts";
                    hasCount = true;
                }

                if (numGroups > 0)
                {
                    if (hasCount)
                    {
                        desc += ", ";
                    }
                        
                    desc += numGroups + " Security Groups";
                    hasCount = true;
                }

                if (numUsers > 0)
                {
                    if (hasCount)
                    {
                        desc += ", ";
                    }
                        
                    desc += numUsers + " Users";
                    hasCount = true;
                }

                if (NumComputers > 0)
                {
                    if (hasCount)
                    {
                        desc += ", ";
                    }
                        
                    desc += NumComputers + " Computers";
                }
                desc += ")";
            }
            return desc;
        }

        /// <summary>
        /// Throws InvalidCastException for a non-Ou argument and NullReferenceException when this
        /// entry's name is null. The string comparison is culture-sensitive.
        /// </summary>
        public int CompareTo(object obj)
        {
            Ou otherOu = (Ou) obj;
            int comp = this.name.CompareTo(otherOu.name);
            return comp;
        }

        public override string[] GetMatchProperties() { return new[] {"Name"}; }
    }
}
