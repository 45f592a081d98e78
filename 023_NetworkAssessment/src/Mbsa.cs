/*
 * Models security scan results for computers. It covers single issues, accounts with password and
 * lock state, and an admin check holding a list of accounts. Msba is the per-computer result with
 * its issue list and admin check, and MsbaRange groups many results under a range string. Each
 * Diffable type returns the property names that act as its match keys. Two comparers order issues
 * by Issue text and results by IPv4 octets.
 */
using System;
using System.Collections.Generic;


namespace NetworkAssessment
{
    public class MbsaIssue:Diffable
    {
        public string Issue { get; set; }
        public string Score { get; set; }
        public string Result { get; set; }

        public bool IsMandatory { get; set; }
        public string Title { get; set; }
        public DateTime PublishDate { get; set; }

        /// <summary>
        /// Only Issue is a match key. Score, Result, Title and PublishDate are not.
        /// </summary>
        public override string[] GetMatchProperties()
        {
            return new string[] { "Issue" };
        }
    }

    class MbsaIssueComparerByIssue : IComparer<MbsaIssue>
    {
        public int Compare(MbsaIssue x, MbsaIssue y)
        {
            try
            {
                // Orders by Issue text only when the texts differ. Equal issues give 0, and a null
                // x or y throws, is caught, and also gives 0.
                if (x.Issue != y.Issue) return String.Compare(x.Issue, y.Issue);
            }
            catch { return 0; };

            return 0;
        }
    }

    public class MbsaAccount:Diffable
    {
        public string User { get; set; }
        public string WeakPassword { get; set; }
        public string LockedOut { get; set; }
        public string Disabled { get; set; }

        public override string[] GetMatchProperties()
        {
            return new string[] { "User" };
        }
    }

    public class MbsaAdmin:Diffable 
    {
        /// <summary>
        /// Starts as an empty list, but the AccountList setter can replace it with any list or
        /// null.
        /// </summary>
        private List<MbsaAccount> accountList = new List<MbsaAccount>();

        public string Issue { get; set; }
        public string Score {get; set; }
        public string Result {get; set; }
        public List<MbsaAccount> AccountList { get { return accountList; } set { accountList = value; } }

        public override string[] GetMatchProperties()
        {
            return new string[] { "Issue"};
        }
    }

    public class Msba : Diffable
    {
        private string computer;
        private string ip;
        private string assessment;
        private List<MbsaIssue> issueList;
        private MbsaAdmin admin;
        private string assessmentUpdates;
    
        public string ComputerId { get; set; }

        public string Computer { get { return computer; } set { computer = value; } }
      
        public string Ip { get { return ip; } set { ip = value; } }

        public string Assessment { get { return assessment; } set { assessment = value; } }

        public List<MbsaIssue> IssueList { get { return issueList; } set { issueList = value; } }

        public MbsaAdmin Admin { get { return admin; } set { admin = value; } }

        public string AssessmentUpdates { get { return assessmentUpdates; } set { assessmentUpdates = value; } }

        /// <summary>
        /// Creates an empty issue list and admin check and sets Assessment to empty. Computer, Ip,
        /// ComputerId and AssessmentUpdates stay null until assigned.
        /// </summary>
        public Msba()
        {
            issueList = new List<MbsaIssue>();
            admin = new MbsaAdmin();
            assessment = string.Empty;
        }

        /// <summary>
        /// Results match by computer name alone, not by Ip or ComputerId.
        /// </summary>
        public override string[] GetMatchProperties()
        {
            return new string[] { "Computer" };
        }
    }

    class MbsaComparerByIp : IComparer<Msba>
    {
        public int Compare(Msba x, Msba y)
        {
            try
            {
                // A null Ip throws here, and the catch makes that entry compare equal to anything.
                string[] octets1 = x.Ip.Split('.');
                string[] octets2 = y.Ip.Split('.');

                for (int i = 0; i < 4; ++i)
                {
                    int val1 = 0;
                    int val2 = 0;

                    int.TryParse(octets1[i], out val1);
                    int.TryParse(octets2[i], out val2);

                    // The first differing octet decides. Last octets 20 and 3 return 17, placing
                    // the .3 address first. Fewer than four octets throws and compares as equal.
                    if (val1 != val2) return val1 - val2;
                }
            }
            catch { };

            return 0;
        }
    }

    public class MsbaRange:Diffable
    {
        private string range;
        private List<Msba> msbas = new List<Msba>();

        public string Range { get { return range; } set { range = value; } }

        public List<Msba> Msbas { get { return msbas; } set { msbas = value; } }

        /// <summary>
        /// A range matches on its Range text alone. Msbas starts as an empty list.
        /// </summary>
        public override string[] GetMatchProperties()
        {
            return new string[] { "Range" };
        }
    }
}
