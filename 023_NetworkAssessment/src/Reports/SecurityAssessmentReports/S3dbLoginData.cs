using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>One successful interactive login and how unusual it is (0 to 1).</summary>
    public class AnomalyRow
    {
        public string Computer { get; set; }
        public string User { get; set; }
        public string LoginTime { get; set; }
        public float Probability { get; set; }
    }

    /// <summary>
    /// Successful interactive, remote interactive and cached logins read from one or more scan
    /// databases. A login is unusual in the measure that it falls outside the habits seen across
    /// all the scans: the share of a user's logins on that computer, day of week and hour, and the
    /// share of a computer's logins by that user, day of week and hour. Each list is ranked from
    /// the most to the least unusual; the overall ranking averages the six measures.
    /// </summary>
    public class S3dbLoginData
    {
        private class Login
        {
            public string Computer, User, Time;
            public DateTime? When;
            public int Count;
        }

        private readonly List<Login> logins = new List<Login>();

        public S3dbLoginData(List<string> filenames)
        {
            const string query = "select b.name, a.accountName, a.newestTime, a.count from logonEvents as a join computers as b on (a.computerId = b.id) where a.eventId in (528, 540, 4624) and a.logonType in (2, 10, 11)";
            foreach (string file in filenames ?? new List<string>())
            {
                AssessmentData data = null;
                try
                {
                    data = new AssessmentData(file);
                    DataTable table = new DataTable();
                    data.db.GetDataTable(query, ref table);
                    foreach (DataRow row in table.Rows)
                    {
                        var login = new Login
                        {
                            Computer = SQLiteDatabase.GetStringFromDataRow(row, 0),
                            User = SQLiteDatabase.GetStringFromDataRow(row, 1),
                            Time = SQLiteDatabase.GetStringFromDataRow(row, 2),
                            Count = Math.Max(1, SQLiteDatabase.GetIntFromDataRow(row, 3))
                        };
                        if (DateTime.TryParse(login.Time, out DateTime when)) login.When = when;
                        if (!string.IsNullOrEmpty(login.Computer) && !string.IsNullOrEmpty(login.User)) logins.Add(login);
                    }
                }
                catch (Exception e)
                {
                    global::NetworkAssessment.Util.ReportLogger.Log(e);
                }
                finally
                {
                    data?.Dispose();
                }
            }
        }

        public void GetTopUnusualLogins(ref List<AnomalyRow> topLogin_byProb,
                                        ref List<AnomalyRow> unusualLogins_byComp,
                                        ref List<AnomalyRow> unusualLogins_byDOW,
                                        ref List<AnomalyRow> unusualLogins_byTOD,
                                        ref List<AnomalyRow> unusualLogins_byUser,
                                        ref List<AnomalyRow> unusualLogin_byComp_TimeOfDay,
                                        ref List<AnomalyRow> unusualLogin_byComp_DOW)
        {
            Func<Login, string> user = l => l.User.ToUpper(), comp = l => l.Computer.ToUpper();
            Func<Login, string> dow = l => l.When?.DayOfWeek.ToString(), hour = l => l.When?.Hour.ToString();

            var byComp = Unusual(user, comp);
            var byDow = Unusual(user, dow);
            var byHour = Unusual(user, hour);
            var byUser = Unusual(comp, user);
            var compHour = Unusual(comp, hour);
            var compDow = Unusual(comp, dow);

            topLogin_byProb = Rank(l => (byComp(l) + byDow(l) + byHour(l) + byUser(l) + compHour(l) + compDow(l)) / 6);
            unusualLogins_byComp = Rank(byComp);
            unusualLogins_byDOW = Rank(byDow);
            unusualLogins_byTOD = Rank(byHour);
            unusualLogins_byUser = Rank(byUser);
            unusualLogin_byComp_TimeOfDay = Rank(compHour);
            unusualLogin_byComp_DOW = Rank(compDow);
        }

        // 1 minus the share of the group's logins (same user or computer) that have the login's
        // value (computer, user, day or hour), counting each login row by its count. A login
        // without a value scores 0.
        private Func<Login, float> Unusual(Func<Login, string> group, Func<Login, string> value)
        {
            var totals = new Dictionary<string, int>();
            var same = new Dictionary<string, int>();
            foreach (Login l in logins.Where(l => value(l) != null))
            {
                string g = group(l), gv = g + "\n" + value(l);
                totals[g] = (totals.TryGetValue(g, out int t) ? t : 0) + l.Count;
                same[gv] = (same.TryGetValue(gv, out int n) ? n : 0) + l.Count;
            }
            return l => value(l) == null ? 0 : 1 - (float)same[group(l) + "\n" + value(l)] / totals[group(l)];
        }

        private List<AnomalyRow> Rank(Func<Login, float> probability)
        {
            return logins.Select(l => new AnomalyRow { Computer = l.Computer, User = l.User, LoginTime = l.Time, Probability = probability(l) })
                .OrderByDescending(r => r.Probability).ToList();
        }
    }

    /// <summary>Short names of time zones for report text.</summary>
    public static class TimeZoneControl
    {
        /// <summary>
        /// The initials of the zone's standard or daylight name in effect at the given time, for
        /// example "EST" or "EDT"; a one-word name such as "UTC" is returned as it is.
        /// </summary>
        public static string GetAbbreviation(TimeZoneInfo timeZone, DateTime time)
        {
            string name = timeZone.IsDaylightSavingTime(time) ? timeZone.DaylightName : timeZone.StandardName;
            string[] words = name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return words.Length < 2 ? name : string.Concat(words.Where(w => char.IsLetter(w[0])).Select(w => char.ToUpper(w[0])));
        }
    }
}
