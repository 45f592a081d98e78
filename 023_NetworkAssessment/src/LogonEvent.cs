/*
 * Holds aggregated logon records per account read from a database row, with data-contract members
 * for serialization and plain fields for the rest. The row constructor fills identifiers and
 * counts. It rewrites or rejects rows whose logon type is "empty", signalling rejection through a
 * ref flag, and marks some rows failed by event ID and logon type. Two comparers order events by
 * logon type then domain-qualified user, or by domain then user. LogonEventUser groups one user's
 * events in lists under ascending integer keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using NetworkAssessment.SQLite.Data;
using System.Linq;

namespace NetworkAssessment
{
    /// <summary>
    /// Only AccountName and Count are data members, so data-contract serialization writes just
    /// those two values.
    /// </summary>
    [DataContract(Name = "LogonEvent", Namespace = "http://www.reportvendor.example")]
    [Serializable]
    public class LogonEvent
    {

        [DataMember]
        public string AccountName { get; set; }

        [DataMember]
        public int Count { get; set; }

        public int ComputerId { get; set; }

        public int Id { get; set; }

        public string accountDomain = "";
        public string logonType = "";
        public string sourceAddress = "";
        public string logonProcess = "";
        public string authPackage = "";
        public string processName = "";
        public string oldestTime = "";
        public string newestTime = "";
        public string message = "";
        public string computer = "";
        public int countLastDay = 0;
        public int countLastWeek = 0;
        public int eventId = 0;
        public bool failed = false;

        public LogonEvent( )
        { //default constructor
            AccountName = string.Empty;
            Count = 0;
 
        } 
        /// <summary>
        /// Runs the default constructor first, so AccountName and Count start as empty and 0 before
        /// the row overwrites them.
        /// </summary>
        public LogonEvent( DataRow row, ref bool skip )
            :this()
        {
            Id = SQLiteDatabase.GetIntFromDataRow(row, "id");
            ComputerId = SQLiteDatabase.GetIntFromDataRow(row, "computerId");
            AccountName = SQLiteDatabase.GetStringFromDataRow(row, "accountName");
            accountDomain = SQLiteDatabase.GetStringFromDataRow(row, "accountDomain");
            logonType = SQLiteDatabase.GetStringFromDataRow(row, "logonType");
            Count = SQLiteDatabase.GetIntFromDataRow(row, "count");
            countLastDay = SQLiteDatabase.GetIntFromDataRow(row, "countLastDay");
            countLastWeek = SQLiteDatabase.GetIntFromDataRow(row, "countLastWeek");
            eventId = SQLiteDatabase.GetIntFromDataRow( row, "eventId" );

            // A logon type of "empty" is either rewritten to "10" or rejects the row. On
            // rejection, skip is set and construction returns before the failed check. skip is
            // only ever set to true, so the caller must pass it in as false.
            if (logonType == "empty")
            {
                if (processName.ToLower().Contains("%winlogon.exe") )
                {
                    logonType = "10";
                }
                else
                {
                    skip = true;
                    return;
                }
            }

            // A row is failed when its event ID is none of 528, 540 or 4624 and its logon type is
            // one of 2, 3, 7, 8, 9, 10 or 11. For example, event 4625 with type "3" is failed,
            // while event 4624 with type "3", or any event with type "5", is not.
            if ( eventId != 528 && eventId != 540 && eventId != 4624 && ((logonType == "2") || (logonType == "3") || (logonType == "10") || (logonType == "7") || (logonType == "8") || (logonType == "9")|| (logonType == "11")) )
            {
                failed = true;
            }

        }

    }

    class LogonEventComparerByTypeThenUser : IComparer<LogonEvent>
    {
        public int Compare(LogonEvent x, LogonEvent y)
        {
            try
            {
                if (x.logonType != y.logonType)
                {
                    int lt1 = 0;
                    int lt2 = 0;

                    // TryParse leaves 0 for a non-numeric type such as "empty".
                    int.TryParse(x.logonType, out lt1);
                    int.TryParse(y.logonType, out lt2);

                    return ( lt1 > lt2 ) ? 0 : 1; 
                }
                else
                {
                    string s1 = x.accountDomain + "\\" + x.AccountName;
                    string s2 = y.accountDomain + "\\" + y.AccountName;
                    return String.Compare(s1, s2);
                }
            }
            catch { };

            // A null x or y throws inside the try and ends up here, comparing as equal.
            return 0;
        }
    }

    class LogonEventComparerDomainThenUser : IComparer<LogonEvent>
    {
        public int Compare(LogonEvent x, LogonEvent y)
        {
            try
            {
                // Domain decides first and the account name only breaks ties. String.Compare
                // orders null before any string, so null fields do not throw.
                if (x.accountDomain != y.accountDomain) return String.Compare(x.accountDomain, y.accountDomain);

                return String.Compare(x.AccountName, y.AccountName);
            }
            catch { };

            // Reached only when x or y itself is null, which then compares as equal.
            return 0;
        }
    }

    public class LogonEventUser
    {
        public string username = "";
        /// <summary>
        /// Buckets a user's events under integer keys kept in ascending order, with a list of
        /// events per key.
        /// </summary>
        public SortedDictionary<int, List<LogonEvent>> logonEvents = new SortedDictionary<int, List<LogonEvent>>();
    }

}
