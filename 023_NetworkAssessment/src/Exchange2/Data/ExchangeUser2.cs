/*
 * Collects everything gathered for one Exchange user as string dictionaries (directory attributes
 * and mailbox, statistics, folder, permission, ActiveSync, logon and msolUser records) and derives
 * mailbox size figures from them. Once the lists are filled, DoCommonTasks is called: it sets a
 * missing primary address, copies a license name from a single msolUser record, unwraps "EDC-"
 * entries, and then, for users with a mailbox, has ExchangeReportLogic2.GetMailboxSizesForUser
 * fill the size fields by reference and computes free space. Exchange2007UserComparer orders users
 * by DisplayName.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;

namespace NetworkAssessment.Exchange2.Data
{
    public class ExchangeUser2
    {
        public SortedDictionary<string, string> userDictionary = new SortedDictionary<string, string>();
        public List<SortedDictionary<string, string>> casMailboxes = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> mailboxes = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> activeSyncDeviceStats = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> activeSyncMailboxPolicies = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> logonStats = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> mailboxFolderStats = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> mailboxPerms = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> mailboxStats = new List<SortedDictionary<string, string>>();
        public List<SortedDictionary<string, string>> msolUser = new List<SortedDictionary<string, string>>();
        public string userIndex = "";
        /// <summary>
        /// Filled only by SetMailboxSizeBytesUsedTotal; GetQuotaDictionaries reads this field, not
        /// mailboxSizeBytesUsed.
        /// </summary>
        public long mailboxSizeBytesUsedTotal = 0;
        public long mailboxSizeBytesUsed = 0;
        public long mailboxSizeBytesDeleted = 0;
        public long mailboxSizeBytesQuota = 0;
        /// <summary>
        /// Stays 0 unless the quota is nonzero and not unlimited, and can go negative when usage
        /// exceeds the quota.
        /// </summary>
        public long mailboxSizeBytesFree = 0;
        public bool mailboxSizeIsUnlimited = false;
        public bool hasMailbox = false;
        public bool hasMailboxWithStats = false;
        public bool mailboxEnabled = false;

        /// <summary>
        /// Does fix arrays, and perhaps others in the future. So you don't have to remember 
        /// to call both, etc.
        /// </summary>
        public void DoCommonTasks(string exchangeVersion)
        {
            FixPrimarySmtpAddresses();

            // The license is taken only when exactly one msolUser record exists; none or several
            // leave userDictionary without it.
            if (msolUser.Count == 1)
            {
                if (msolUser[0].ContainsKey("AssignedLicenses"))
                {
                    try
                    {
                        // Use the AssignedLicenses and put in AccountSkuID into the userDictionary.
                        string license = ExchangeAssessment2.GetLicense(msolUser[0]["AssignedLicenses"]);
                        // Add throws if the key is already there, and the catch then keeps the
                        // existing license entry unchanged.
                        userDictionary.Add("Office 365 License", license);
                    }
                    catch
                    {
                    }                    
                }
            }

            // Unwrapping happens here so that keys read from mailboxes[0] below and in
            // GetMailboxSizesForUser see the unwrapped form of any "EDC-" entries.
            FixArrayValues();

            if (mailboxes.Count > 0)
            {
                hasMailbox = true;

                string isenabled = ExchangeAssessment2.GetDictionaryValue(mailboxes[0], "IsMailboxEnabled", "");
                // Only the text "true" in any letter case marks the mailbox enabled; an empty or
                // other value leaves it false.
                if (isenabled.ToLower() == "true") mailboxEnabled = true;

                // Exchange 2003 data needs no statistics records because GetMailboxSizesForUser
                // reads that version's sizes from mailboxes[0] instead.
                if (mailboxStats.Count > 0 || exchangeVersion == "exchange2003" || exchangeVersion == "2003")
                {
                    hasMailboxWithStats = true;
                    // Fills used, deleted and quota bytes and the unlimited flag; used already has
                    // recoverable-items folder sizes subtracted, and for 2003 the quota value is
                    // multiplied by 1024.
                    ExchangeReportLogic2.GetMailboxSizesForUser(this, ref mailboxSizeBytesUsed, ref mailboxSizeBytesDeleted, ref mailboxSizeBytesQuota, ref mailboxSizeIsUnlimited, exchangeVersion);
                    // The total must be copied before the free-space step below, which subtracts
                    // it from the quota: quota 1000 and used 400 give free 600, while a zero or
                    // unlimited quota sets the unlimited flag and leaves free as it was.
                    SetMailboxSizeBytesUsedTotal();

                    // 10/24/13  - This is important, if you set the value... it overwrites something else, and totals don't work.  So, we keep it as a latent variable.
                    //   You have to call SetMailboxSizeBytesUsedTotal() to fill it.
                    if (mailboxSizeBytesQuota != 0 && !mailboxSizeIsUnlimited) mailboxSizeBytesFree = mailboxSizeBytesQuota - mailboxSizeBytesUsedTotal;
                    else mailboxSizeIsUnlimited = true;
                }
            }
        }

        public void SetMailboxSizeBytesUsedTotal()
        {
            mailboxSizeBytesUsedTotal = mailboxSizeBytesUsed;
        }

        /// <summary>
        /// Values set as...
        /// EDC-FolderType          @{FolderType=Root}
        /// EDC-QuotaBytes          @{QuotaBytes=0}
        /// 
        /// To look like...
        /// FolderType          Root
        /// QuotaBytes          0
        /// </summary>
        private void FixArrayValues()
        {
            FixArrayValues(userDictionary);
            // Only the first mailbox record is unwrapped; other mailbox records and the remaining
            // lists keep their "EDC-" entries.
            if (mailboxes.Count > 0) FixArrayValues(mailboxes[0]);
        }

        private void FixArrayValues(SortedDictionary<string, string> sd)
        {
            // Rewrites are gathered here and applied after the scan, since changing sd while its
            // enumerator runs makes MoveNext throw.
            Dictionary<string, string> addDictionary = new Dictionary<string, string>();

            System.Collections.IDictionaryEnumerator er = (System.Collections.IDictionaryEnumerator)sd.GetEnumerator();
            while (er.MoveNext())
            {
                string strKey = (string)er.Key;

                if (!strKey.StartsWith("EDC-")) continue;

                strKey = strKey.Substring(4);

                string val = (string)er.Value;
                val = val.Replace("@{" + strKey + "=", "");

                // Removes the last character, expected to be the closing brace:
                // "@{FolderType=Root}" under "EDC-FolderType" becomes "Root}" after the replace
                // and then "Root".
                if (val.Length > 0) val = val.Substring(0, val.Length - 1).Trim();

                addDictionary.Add(strKey, val);
            }

            er = (System.Collections.IDictionaryEnumerator)addDictionary.GetEnumerator();
            while (er.MoveNext())
            {
                string strKey = (string)er.Key;
                string val = (string)er.Value;

                ExchangeAssessment2.SortedDictionaryAddOrUpdate(sd, strKey, val);
                ExchangeAssessment2.UpdateSortedDictionaryRemove(sd, "EDC-" + strKey);
            }
        }

        public void FixPrimarySmtpAddresses()
        {
            try
            {
                string strId = ExchangeAssessment2.GetDictionaryValue(userDictionary, "PrimarySmtpAddress", "");
                // 02/22/18  Found a lot of mailboxes that are basically just shared exchange mailboxes.  I didn't want to set all their email
                // addresses equal to their windows user names, so just going to set them both if that is missing.
                string strMail = ExchangeAssessment2.GetDictionaryValue(userDictionary, "WindowsEmailAddress", "");
                // This branch runs only when the primary address is empty and WindowsEmailAddress
                // has a value, so that address is used for both.
                if (strId == "" && strMail != "")
                {
                    ExchangeAssessment2.SortedDictionaryAddOrUpdate(userDictionary, "PrimarySmtpAddress", strMail);
                    return;
                }

                if (mailboxes.Count > 0)
                {
                    string x = ExchangeAssessment2.GetDictionaryValue(userDictionary, "PrimarySmtpAddress", "");
                    if (x != "")
                    {
                        ExchangeAssessment2.SortedDictionaryAddOrUpdate(userDictionary, "PrimarySmtpAddress", x);
                        return;
                    }
 
                    x = ExchangeAssessment2.GetDictionaryValue(userDictionary, "PrimarySmtpAddress", "");
                    if (x != "")
                    {
                        ExchangeAssessment2.SortedDictionaryAddOrUpdate(userDictionary, "PrimarySmtpAddress", x);
                        return;
                    }

                }
            }
            catch
            {
            }
        }
    }

    class Exchange2007UserComparer : IComparer<ExchangeUser2>
    {
        #region IComparer<ExchangeUser2> Members

        public int Compare(ExchangeUser2 x, ExchangeUser2 y)
        {
            try
            {
                // Users are ordered by their DisplayName attribute alone, using culture-sensitive
                // String.Compare; a lookup that fails leaves the name empty, which sorts before
                // any non-empty name.
                string attributeToSort = "DisplayName";

                string xx = "";
                string yy = "";

                try
                {
                    xx = ExchangeAssessment2.GetDictionaryValue(x.userDictionary, attributeToSort, "");
                }
                catch
                {
                }

                try
                {
                    yy = ExchangeAssessment2.GetDictionaryValue(y.userDictionary, attributeToSort, "");
                }
                catch
                {
                }

                // Equal names, including two empty ones, return 0, as does any exception caught by
                // the outer try.
                if (xx != yy) return String.Compare(xx, yy);
            }
            catch
            {
            }

            return 0;
        }

        #endregion
    }
}
