/*
 * Builds one local user account from a database row, turning text flags and a stored logon date
 * into typed properties. The row constructor reads the core columns first, then parses lastLogon
 * using a culture looked up for the account's computer, then reads extra columns in a guarded
 * block. GetMatchProperties gives the Diffable base the property names that serve as this
 * account's match keys.
 */
using Microsoft.Win32;
using System;
using System.Data;
using System.Linq;
using NetworkAssessment.Properties;
using NetworkAssessment.SQLite.Data;
using System.Globalization;
using Independentsoft.Office.Word;

namespace NetworkAssessment
{
    public class LocalAccount : Diffable
    {
        /// <summary>
        /// These start empty and stay empty if reading the extra columns below fails before
        /// reaching them.
        /// </summary>
        public string FirstName = "";
        public string LastName = "";

        public int Id { get; set; }

        public int ComputerId { get; set; }

        public string ComputerName { get; set; }

        public string Name { get; set; }

        public string FullName { get; set; }

        public bool Disabled { get; set; }

        public bool Lockout { get; set; }

        public string AccountType { get; set; }

        public bool PasswordChangeable { get; set; }

        public bool PasswordExpires { get; set; }

        public bool PasswordRequired { get; set; }

        public DateTime LastLogon { get; set; }

        public string Groups { get; set; }

        public string IpAddress { get; set; }

        public string Source { get; set; }

        /* Default constructor */
        public LocalAccount() { }

        /* Construct LocalAccount object from data row */
        public LocalAccount(DataRow row, AssessmentData ad)
        {
            Id = SQLiteDatabase.GetIntFromDataRow(row, "id");
            ComputerId = SQLiteDatabase.GetIntFromDataRow(row, "computerId");
            Name = SQLiteDatabase.GetStringFromDataRow(row, "name");
            FullName = SQLiteDatabase.GetStringFromDataRow(row, "fullName");
            // Flags are stored as text, and only the exact string "True" gives true, so "true",
            // "1" or null all give false.
            Disabled = SQLiteDatabase.GetStringFromDataRow(row, "disabled") == "True";
            Lockout = SQLiteDatabase.GetStringFromDataRow(row, "lockout") == "True";
            AccountType = SQLiteDatabase.GetStringFromDataRow(row, "accountType");
            PasswordChangeable = SQLiteDatabase.GetStringFromDataRow(row, "passwordChangeable") == "True";
            PasswordExpires = SQLiteDatabase.GetStringFromDataRow(row, "passwordExpires") == "True";
            PasswordRequired = SQLiteDatabase.GetStringFromDataRow(row, "passwordRequired") == "True";

            try
            {
                // Looks up a culture name for this account's computer so that date text with a
                // culture-specific day and month order is read the way it was written.
                string cdf = ad.GetCdfCultureForComputerId(ComputerId.ToString() ?? "");

                string dateString = SQLiteDatabase.GetStringFromDataRow(row, "lastLogon");

                if (!string.IsNullOrEmpty(cdf))
                {
                    LastLogon = DateTime.Parse(dateString, new CultureInfo(cdf));
                }
                else
                {
                    // With no culture name, DateTime.Parse uses the current thread culture.
                    LastLogon = DateTime.Parse(dateString);
                }
            }
            catch (Exception e)
            {
                // Any failure here falls back to DateTime.MinValue: an unknown culture name, null
                // or unparsable date text, or an exception from the lookup.
                LastLogon = DateTime.MinValue;
            }

            // If any read in this block throws, that read and every later one is skipped. The
            // affected properties stay null, and FirstName and LastName stay empty.
            try
            {
                ComputerName = SQLiteDatabase.GetStringFromDataRow(row, "computerName");
                Groups = SQLiteDatabase.GetStringFromDataRow(row, "groups");
                IpAddress = SQLiteDatabase.GetStringFromDataRow(row, "computerIp");
                FirstName = SQLiteDatabase.GetStringFromDataRow(row, "firstName");
                LastName = SQLiteDatabase.GetStringFromDataRow(row, "lastName");
            }
            catch (Exception e) { }

        }
        
        /// <summary>
        /// Only FullName, Name, Disabled and ComputerName are match keys. Id, LastLogon, Groups and
        /// the password flags are not among them.
        /// </summary>
        public override string[] GetMatchProperties()
        {
            return new string[] { "FullName", "Name", "Disabled", "ComputerName" };
        }
       
    }
}
