using System;
using System.Collections.Generic;

namespace NetworkAssessment.Exchange2.Data
{
    public static class ExchangeReportLogic2
    {
        /// <summary>
        /// 
        /// You actually have to process three quotas to get the "safe value". "safe value" is what
        /// Microsoft uses to measure governance of mailboxes.
        /// 
        /// Https://technet.microsoft.com/en-us/library/bb851427(v=exchg.160).aspx
        ///  SendQuota, ProhibitSendQuota, ProhibitSendReceiveQuota
        /// 
        /// ProhibitReceiveQuota doesn't matter as that just blocks incoming mail.
        /// Make sure you read ProhibitSendQuota, and if it is "unlimited", use 
        /// issueWarningQuota instead.
        /// 
        /// This doesn't do the deleted, just used.
        /// 
        /// Important:  
        /// COMMAND EXAMPLE with Exchange 2007 or 2003  (yes, it is get mailbox, not get mailboxstatistics)
        /// Get-Mailbox | Get-MailboxFolderStatistics -FolderScope RecoverableItems | ft Name, FolderSize -AutoSize
        /// 
        /// https://msdn.microsoft.com/en-us/library/bb124349(v=exchg.160).aspx
        /// 
        /// Excerpt:
        /// The used quota value displayed in the EAC is not always an accurate representation 
        /// of the actual mailbox size. The DisplayUsedQuota PowerShell parameter value in the 
        /// EAC is based on the TotalItemSize parameter value that’s returned by the Get-MailboxStatistics 
        /// cmdlet. This value doesn't include:
        /// 
        /// Audit logs
        /// 
        /// Deleted Items folder size
        /// 
        /// Recoverable Items folder sizes, which include:
        /// 
        /// Deletions
        /// 
        /// Purges
        /// 
        /// Versions
        /// 
        /// Audit logs
        ///  
        /// Deleted Items folder size
        /// </summary>
        public static void GetMailboxSizesForUser(ExchangeUser2 user, ref long used, ref long deleted, ref long quota, ref bool isUnlimited, string exchangeVersion)
        {
            // All outputs are reset first, so an early return leaves zero sizes and a limited
            // status.
            used = 0;
            deleted = 0;
            quota = 0;
            isUnlimited = false;

            string strUsed = "";
            string strDeleted = "";

            if (user.mailboxes.Count < 1) return;

            string val = "";

            if (exchangeVersion == "exchange2003" || exchangeVersion == "2003")
            {
                // On 2003 the quota comes from the user's directory attribute in kilobytes, and a
                // missing value means no limit.
                val = ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "mdboverhardquotalimit", "");

                if (val == "") isUnlimited = true;

                strUsed = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "Size", "");
                strDeleted = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "DeletedMessageSizeExtended", "");
            }
            else
            {
                // Exchange 2007:
                // Get-mailbox
                // Exchange 2010:
                // Get-mailbox

                val = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "ProhibitSendReceiveQuota", "");

                // Only the exact lowercase "unlimited" sets the flag; any other text is parsed as
                // a byte count below.
                if (val == "unlimited") isUnlimited = true;

                // Without statistics the sizes stay zero; the quota also stays zero because it is
                // only parsed at the end.
                if (user.mailboxStats.Count < 1) return;

                // Exchange 2007:
                // Get-MailboxStatistics
                // Exchange 2010:
                // Get-MailboxStatistics

                strUsed = ExchangeAssessment2.GetDictionaryValue(user.mailboxStats[0], "TotalItemSize", "");
                strDeleted = ExchangeAssessment2.GetDictionaryValue(user.mailboxStats[0], "TotalDeletedItemSize", "");

                // 02/12/13 NOTE:  A mailbox without permissions to it had results "(0 bytes)"

                if (exchangeVersion == "exchange2007")
                {
                    // 2007 values are taken as the text before the first "B", which is then parsed
                    // as a plain number.
                    val = Utility.GetStringBefore(val, "B").Trim();
                    strUsed = Utility.GetStringBefore(strUsed, "B").Trim();
                    strDeleted = Utility.GetStringBefore(strDeleted, "B").Trim();
                }
                else
                {
                    // Later versions print "1.2 GB (1,288,490,188 bytes)"; the byte count between
                    // "(" and " byte" is taken and its commas removed, giving 1288490188.
                    val = Utility.GetStringBetween(val, "(", " byte").Trim().Replace(",", string.Empty);
                    strUsed = Utility.GetStringBetween(strUsed, "(", " byte").Trim().Replace(",", string.Empty);
                    strDeleted = Utility.GetStringBetween(strDeleted, "(", " byte").Trim().Replace(",", string.Empty);
                }
            }

            // A failed parse sets the value to zero, so text like "unlimited" becomes a quota of
            // 0, which the caller treats as unlimited.
            long.TryParse(val, out quota);
            long.TryParse(strUsed, out used);
            long.TryParse(strDeleted, out deleted);

            // Turns the 2003 kilobyte limit into bytes, e.g. 512000 KB becomes 524288000.
            if (exchangeVersion == "exchange2003" || exchangeVersion == "2003") quota = quota * 1024;

            // Now we get the "deleted" from folder stats.
            long folderDeleted = 0L;
            foreach (SortedDictionary<string, string> data in user.mailboxFolderStats)
            {
                string folderType = ExchangeAssessment2.GetDictionaryValue(data, "FolderType", "");
                // Both the RecoverableItemsDeletions and RecoverableItemsRoot folders are
                // subtracted from used, each one on its own.
                if (folderType.Equals("RecoverableItemsDeletions") || folderType.Equals("RecoverableItemsRoot"))
                {
                    string folderSizeString = ExchangeAssessment2.GetDictionaryValue(data, "FolderSize", "");

                    // 2007  850 KB (870, 400 bytes)
                    // 2007  62.13 KB (63 620 bytes)
                    if (exchangeVersion == "exchange2007")
                    {
                        // Get rid of the word BYTES after the number
                        folderSizeString = folderSizeString.Replace("B", "");
                    }
                    else folderSizeString = Utility.GetStringBetween(folderSizeString, "(", " ").Trim();

                    // Parsed as a double so that decimal values such as the 2007 "62.13 K" text
                    // still read; an unparsed size counts as zero.
                    double folderSizeDouble = 0.0;
                    double.TryParse(folderSizeString, out folderSizeDouble);
                    folderDeleted = (long)folderSizeDouble;

                    // Used can go below zero when the folder sizes are larger than the reported
                    // item size.
                    used = used - folderDeleted;
                }
            }              
        }

        /// <summary>
        /// Builds lookups keyed by mailbox display name, or SamAccountName when there is none;
        /// mailboxDatabaseDictionary must already exist because it is filled but never created
        /// here.
        /// </summary>
        public static void GetQuotaDictionaries(ExchangeAssessment2 data, ref Dictionary<string, long> mailboxSizeDictionary, ref Dictionary<string, long> mailboxQuotaDictionary, 
            ref Dictionary<string, SortedDictionary<string, string>> usersDictionary, ref Dictionary<string, string> mailboxDatabaseDictionary)
        {
            mailboxSizeDictionary = new Dictionary<string, long>();
            mailboxQuotaDictionary = new Dictionary<string, long>();
            usersDictionary = new Dictionary<string, SortedDictionary<string, string>>();

            foreach (ExchangeUser2 user in data.users2)
            {
                try
                {
                    if (user.mailboxes.Count < 1)
                    {
                        continue;
                    }

                    string displayName = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "DisplayName", "");
                    if (displayName == "") displayName = ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "SamAccountName", "");

                    // A second user with the same name throws on Add and is skipped by the outer
                    // catch; if the size Add worked but a later Add fails, the dictionaries fall
                    // out of step for that name.
                    mailboxSizeDictionary.Add(displayName, user.mailboxSizeBytesUsedTotal);
                    mailboxQuotaDictionary.Add(displayName, user.mailboxSizeBytesQuota);
                    usersDictionary.Add(displayName, user.userDictionary);

                    string mailboxDatabase = "";
                    try
                    {
                        // Indexing a missing "Database" key throws, so it is caught and the
                        // database stays empty.
                        mailboxDatabase = user.mailboxes[0]["Database"];
                    }
                    catch (Exception) { }

                    mailboxDatabaseDictionary.Add(displayName, mailboxDatabase);
                }
                catch { }
            }
        }
    }


}
