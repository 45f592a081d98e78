/*
 * Builds parts of a detailed Excel assessment workbook: group membership text split by account
 * status, enabled or disabled member lists in domain\logon form for an export, a drive detail
 * sheet and a per-domain computer sheet. Group members are matched to the users or computers
 * tables by display name, or read from preloaded member data. They are then bucketed into enabled,
 * disabled and unknown, sorted, and trimmed so a cell stays under Excel's 32767-character limit.
 * Each sheet builder writes a header row, then one row per item through AddToSheet with a running
 * row counter, sets column widths and adds the sheet to the workbook. The computer sheet builds
 * MAC lookups once, shades rows by enabled state and last-login age, and queues a last-login pie
 * chart in computerCharts.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Drawing;
using Independentsoft.Office.Spreadsheet.Styles;
using MindFusion.Drawing;
using Newtonsoft.Json;
using NetworkAssessment.IL8N;
using NetworkAssessment.linux;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Data.DTOs;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace NetworkAssessment.SQLite.Reports
{
    public partial class FullDetailExcelReport
    {
        /// <summary>
        /// Returns the display lines for one group: an "Enabled:" line, then " Disabled:" and "
        /// Status Unknown:" lines, each present only if that bucket has members, plus a notice line
        /// when the member walk was cut short. The out parameter val gets the group heading and a
        /// count summary, for example "Admins (corp/OU/Admins) 5 Total: 3 Enabled, 2 Disabled".
        /// Access status for each member comes from a database lookup by display name.
        /// </summary>
        public static List<string> GetSecurityGroupMembers(AssessmentData data, SqlDomain domain, CachedGroup cg, out string val)
        {
            List<string> listColouredByEnabledStatus = new List<string>();

            // Members are sorted into three buckets by the access value found for them; any value
            // other than "enabled" or "disabled", including empty, lands in unknownAccessStatus.
            List<string> enabled = new List<string>();
            List<string> disabled = new List<string>();
            List<string> unknownAccessStatus = new List<string>();


            // Start and end log lines bracket the per-member database lookups, which are the slow
            // part of this method.
            LogExcelExport(DateTime.Now.ToString() + " GetSecurityGroupMembers start " + cg.name);
            int toth = 0;
            // toth counts the characters the joined list would take, at name length plus two for
            // the ", " separator, so the walk can stop before one cell grows too large.
            foreach (string memberName in cg.memberList)
            {
                string ou = memberName.Trim();
                // Blank or whitespace-only entries in memberList are skipped and do not count
                // toward toth.
                if (ou == "")
                {
                    continue;
                }

                string whereName = ou;
                // Single quotes are doubled so the name can sit inside a quoted SQL string
                // literal; the unescaped name ou is the one stored in the buckets.
                if (whereName.Contains("'"))
                {
                    whereName = ou.Replace("'", "''");
                }

                string access = "";
                // GetStringFromDatabase fills access by reference and returns a string of its own;
                // the users table is searched first by exact display name within this domain.
                string val2 = data.db.GetStringFromDatabase("users", "access", "domainId = " + domain.id + " AND displayname = '" + whereName + "'", ref access);
                // The computers table is tried when the users lookup left access empty or returned
                // a non-empty string, and it matches with LIKE on the computer name rather than
                // display name.
                if (access == "" || val2 != "")
                {
                    //not found in users, check computers
                    val2 = data.db.GetStringFromDatabase("computers", "access", "domainId = " + domain.id + " AND name like '" + whereName + "'", ref access);
                }

                // The comparison is case-insensitive, so "Enabled", "ENABLED" and "enabled" all
                // land in the enabled bucket.
                if (access.ToLower() == "disabled")
                    disabled.Add(ou);
                else if (access.ToLower() == "enabled")
                    enabled.Add(ou);
                else
                    unknownAccessStatus.Add(ou);

                // The member is already added to a bucket before this check, so the name that
                // pushes the total past 32000 is still shown. For example, with 1000 names of 30
                // characters each, every name adds 32, and the break happens after the 1001st name
                // (32032).
                toth += ou.Length + 2;
                if (toth > 32000)
                { //cell can only display 32767
                    break;
                }
            }

            // Each bucket is sorted on its own, so the display is alphabetical within a status,
            // and the last element of each list is its greatest name, which the trimming below
            // relies on.
            enabled.Sort(); disabled.Sort(); unknownAccessStatus.Sort();

            LogExcelExport(DateTime.Now.ToString() + " GetSecurityGroupMembers end " + cg.name);

            // The heading combines the group name with its path as domain/OU/group; the summary
            // counts are appended further down.
            val = cg.name + " (" + domain.name + "/" + cg.ou + "/" + cg.name + ")";

            int allMembersCount = (enabled.Count + disabled.Count + unknownAccessStatus.Count);
            // Counts are taken after any early break, so they cover only the members processed,
            // not necessarily the whole memberList.
            string summaryLine = allMembersCount + " " + IL8NHelper._getstring(category, "S123", "Total")
                                            + ": " + enabled.Count + " " + IL8NHelper._getstring(category, "S13", "Enabled")
                                            + ", " + disabled.Count + " " + IL8NHelper._getstring(category, "S16", "Disabled");

            // When the walk stopped early, the label "Displayed" replaces "Total" so the count is
            // not read as the full membership.
            if (toth > 32000)
            {
                summaryLine = allMembersCount + " " + IL8NHelper._getstring(category, "S567", "Displayed") + ": "
                    + enabled.Count + " " + IL8NHelper._getstring(category, "S13", "Enabled")
                    + ", " + disabled.Count + " " + IL8NHelper._getstring(category, "S16", "Disabled");
            }


            // The unknown count is added only when non-zero, which keeps the summary to two
            // figures for groups where every member resolved.
            if (unknownAccessStatus.Count > 0)
            {
                summaryLine = summaryLine + ", " + unknownAccessStatus.Count + " " + IL8NHelper._getstring(category, "S430", "Status Unknown (due to OU filtering)");
            }

            val = val + " " + summaryLine;

            // The headings use the same text keys as the summary, so translated labels match
            // between val and the returned lines.
            string enabledHeading = IL8NHelper._getstring(category, "S13", "Enabled") + ": ";
            string disabledHeading = IL8NHelper._getstring(category, "S16", "Disabled") + ": ";
            string unknownAccessHeading = IL8NHelper._getstring(category, "S430", "Status Unknown (due to OU filtering)") + ": ";

            // Each bucket becomes one comma-separated string; an empty bucket joins to "".
            string combinedEnabledMembersToString = string.Join(", ", enabled.ToArray());
            string combinedDisabledMembersToString = string.Join(", ", disabled.ToArray());
            string allOtherStatusMembersToString = string.Join(", ", unknownAccessStatus.ToArray());
            // The combined length of the three strings decides whether trimming is needed;
            // headings and separators between lines are not counted.
            long totalBytesInMemberListLines = combinedEnabledMembersToString.Length + combinedDisabledMembersToString.Length + allOtherStatusMembersToString.Length;

            // Trimming shares a budget of 32000 characters across the buckets in proportion to
            // their current lengths.
            if (totalBytesInMemberListLines > 32000L)
            {
                decimal portionEnabled = (decimal)(combinedEnabledMembersToString.Length / totalBytesInMemberListLines);
                decimal portionDisabled = (decimal)(combinedDisabledMembersToString.Length / totalBytesInMemberListLines);
                decimal portionUnknownAccess = (decimal)(allOtherStatusMembersToString.Length / totalBytesInMemberListLines);

                // These decimal divisions give the real share of the total for each bucket; the
                // values from the lines above are overwritten here.
                portionEnabled = (decimal)combinedEnabledMembersToString.Length / (decimal)totalBytesInMemberListLines;
                portionDisabled = (decimal)combinedDisabledMembersToString.Length / (decimal)totalBytesInMemberListLines;
                portionUnknownAccess = (decimal)allOtherStatusMembersToString.Length / (decimal)totalBytesInMemberListLines;

                // Example: enabled text 24000 characters, disabled 12000, unknown 0, so total
                // 36000. The shares are 0.6667 and 0.3333, giving limits of 21333 and 10666, and
                // (int) truncates toward zero.
                int charLimitEnabled = (int)(new decimal(32000) * portionEnabled);
                int charLimitDisabled = (int)(new decimal(32000) * portionDisabled);
                int charLimitUnknownAccess = (int)(new decimal(32000) * portionUnknownAccess);

                // In the example, 24000 exceeds 21333 by 2667. That excess is larger than the last
                // name, so the text is cut to its first 21333 characters and "..." is appended;
                // the cut can fall in the middle of a name.
                if (combinedEnabledMembersToString.Length > charLimitEnabled)
                {
                    //cell can only display 32767 - text can split on ", " and find last one
                    if (enabled.Count > 0)
                    {
                        int lastMemberLength = enabled[enabled.Count - 1].Length;
                        // If the excess is no longer than the last name, the text is left whole
                        // even though it passes its share of the budget.
                        if ((combinedEnabledMembersToString.Length - charLimitEnabled) > lastMemberLength)
                        { //some members would be missing - hmm, could be a long value
                            //bit more complicated than I thought to make sure we get a whole name
                            combinedEnabledMembersToString = combinedEnabledMembersToString.Substring(0, charLimitEnabled) + "...";
                        }
                    }
                }

                // Same proportional trim for disabled members; in the example, 12000 exceeds 10666
                // by 1334 and is cut to 10666 characters plus "..." when that excess is longer
                // than the last disabled name.
                if (combinedDisabledMembersToString.Length > charLimitDisabled)
                {
                    //cell can only display 32767 - text can not split on ", " and find last one
                    if (disabled.Count > 0)
                    {
                        int lastMemberLength = disabled[disabled.Count - 1].Length;
                        if ((combinedDisabledMembersToString.Length - charLimitDisabled) > lastMemberLength)
                        { //some members would be missing - hmm, could be a long value
                            //bit more complicated than I thought to make sure we get a whole name
                            combinedDisabledMembersToString = combinedDisabledMembersToString.Substring(0, charLimitDisabled) + "...";
                        }
                    }
                }

                // Same proportional trim for members with unknown status; with an empty bucket its
                // limit is 0, and its length 0 does not exceed it, so nothing happens.
                if (allOtherStatusMembersToString.Length > charLimitUnknownAccess)
                {
                    //cell can only display 32767 - text can not split on ", " and find last one
                    if (unknownAccessStatus.Count > 0)
                    {
                        int lastMemberLength = unknownAccessStatus[unknownAccessStatus.Count - 1].Length;
                        if ((allOtherStatusMembersToString.Length - charLimitUnknownAccess) > lastMemberLength)
                        { //some members would be missing - hmm, could be a long value
                            //bit more complicated than I thought to make sure we get a whole name
                            allOtherStatusMembersToString = allOtherStatusMembersToString.Substring(0, charLimitUnknownAccess) + "...";
                        }
                    }
                }
            }


            // The enabled line has no leading space; the later lines start with a space, which
            // keeps them apart if a caller concatenates the list.
            if (enabled.Count > 0)
                listColouredByEnabledStatus.Add(enabledHeading + combinedEnabledMembersToString);

            bool fadeLine = false;

            if (disabled.Count > 0 && !fadeLine)
            {
                // Each heading is joined to its member string, which may end with "..." after
                // trimming.
                listColouredByEnabledStatus.Add(" " + disabledHeading + combinedDisabledMembersToString);
            }
            if (unknownAccessStatus.Count > 0 && !fadeLine)
            {
                listColouredByEnabledStatus.Add(" " + unknownAccessHeading + allOtherStatusMembersToString);
            }

            // The notice line is added whenever the member walk broke early, whether or not later
            // trimming changed anything.
            if (toth > 32000)
            {
                listColouredByEnabledStatus.Add(" " + IL8NHelper._getstring(category, "S568", "(Cell can only display 32767 characters. Only first results processed are shown.)"));
            }


            // Lines come back in a fixed order: enabled, disabled, unknown, then the notice.
            return listColouredByEnabledStatus;
        }

        /// <summary>
        /// Returns "SHORTNAME\logon" strings for members whose users-table access is "enabled",
        /// sorted with the default string order. Members not found in users, or found with another
        /// status, are left out. Computers are never matched, because only the users table is
        /// queried.
        /// </summary>
        public static List<string> GetSecurityGroupEnabledMembersShortDomainNameSlashUserNameStringListForItgExport(AssessmentData data, SqlDomain domain, CachedGroup cg)
        {
            List<string> memberStringList = new List<string>();

            LogExcelExport(DateTime.Now.ToString() + " GetSecurityGroupEnabledMembersShortDomainNameSlashUserNameStringListForItgExport start " + cg.name);
            int toth = 0;
            bool breakIfExceedsMaxChars = false;
            foreach (string memberName in cg.memberList)
            {
                string trimmedNamed = memberName.Trim();
                if (trimmedNamed == "")
                {
                    continue;
                }

                // Doubling quotes here lets the display name go into the SQL string literal built
                // by the lookup helper.
                string whereName = GetSingleQuoteHandledTextForSqlQuery(trimmedNamed);

                string accessValue = "";
                string logonName = "";

                // accessValue and logonName start as "" and stay "" if no users row matches, so an
                // unmatched member fails the enabled test below and is dropped.
                SetAccessDisplayNameForGetSecurityGroupMemberForItgExport(data, domain, whereName, ref accessValue, ref logonName);

                // The test ignores case; the logon name, not the display name, goes into the
                // output so the result reads as domain\account.
                if (accessValue.ToLower() == "enabled")
                {
                    memberStringList.Add(string.Format("{0}\\{1}", domain.ShortName, logonName));
                }
                

                if (breakIfExceedsMaxChars)
                {
                    toth += trimmedNamed.Length + 2;
                    if (toth > 32000)
                    { //cell can only display 32767
                        break;
                    }
                }
            }

            // The list is sorted after formatting, so the order follows the full "SHORTNAME\logon"
            // text; within one domain that is the logon name order.
            memberStringList.Sort();

            LogExcelExport(DateTime.Now.ToString() + " GetSecurityGroupEnabledMembersShortDomainNameSlashUserNameStringListForItgExport end " + cg.name);

            return memberStringList;
        }


        /// <summary>
        /// Overload for groups whose members already carry a display name and access value, so no
        /// database lookups are made per member. Bucketing, the 32000-character walk limit,
        /// proportional trimming and the returned line layout follow the other
        /// GetSecurityGroupMembers overload step by step.
        /// </summary>
        public static List<string> GetSecurityGroupMembers(AssessmentData data, SqlDomain domain, CachedGroupWithData cg, out string val)
        {
            List<string> listColouredByEnabledStatus = new List<string>();

            List<string> enabled = new List<string>();
            List<string> disabled = new List<string>();
            List<string> unknownAccessStatus = new List<string>();


            LogExcelExport(DateTime.Now.ToString() + " GetSecurityGroupMembers start " + cg.name);
            int toth = 0;
            // Members are walked in memberWithDataList order; because of the break below, the
            // members kept on overflow depend on that order, not on name.
            foreach (MemberWithData memberData in cg.memberWithDataList)
            {
                // DisplayName is used as given, without trimming, so a name of only spaces is kept
                // rather than skipped.
                string ou = memberData.DisplayName;
                if (ou == "")
                {
                    continue;
                }

                string whereName = ou;
                if (whereName.Contains("'"))
                {
                    whereName = ou.Replace("'", "''");
                }

                // Access comes from the preloaded member record; the same case-insensitive rule
                // puts anything other than enabled or disabled in the unknown bucket.
                string access = memberData.Access;

                if (access.ToLower() == "disabled")
                    disabled.Add(ou);
                else if (access.ToLower() == "enabled")
                    enabled.Add(ou);
                else
                    unknownAccessStatus.Add(ou);

                // Same running count as the other overload: each name costs its length plus two,
                // and the name that crosses 32000 is still kept.
                toth += ou.Length + 2;
                if (toth > 32000)
                { //cell can only display 32767
                    break;
                }
            }

            enabled.Sort(); disabled.Sort(); unknownAccessStatus.Sort();

            LogExcelExport(DateTime.Now.ToString() + " GetSecurityGroupMembers end " + cg.name);

            val = cg.name + " (" + domain.name + "/" + cg.ou + "/" + cg.name + ")";

            int allMembersCount = (enabled.Count + disabled.Count + unknownAccessStatus.Count);
            string summaryLine = allMembersCount + " " + IL8NHelper._getstring(category, "S123", "Total")
                                            + ": " + enabled.Count + " " + IL8NHelper._getstring(category, "S13", "Enabled")
                                            + ", " + disabled.Count + " " + IL8NHelper._getstring(category, "S16", "Disabled");

            if (toth > 32000)
            {
                summaryLine = allMembersCount + " " + IL8NHelper._getstring(category, "S567", "Displayed") + ": "
                    + enabled.Count + " " + IL8NHelper._getstring(category, "S13", "Enabled")
                    + ", " + disabled.Count + " " + IL8NHelper._getstring(category, "S16", "Disabled");
            }


            if (unknownAccessStatus.Count > 0)
            {
                summaryLine = summaryLine + ", " + unknownAccessStatus.Count + " " + IL8NHelper._getstring(category, "S430", "Status Unknown (due to OU filtering)");
            }

            val = val + " " + summaryLine;

            string enabledHeading = IL8NHelper._getstring(category, "S13", "Enabled") + ": ";
            string disabledHeading = IL8NHelper._getstring(category, "S16", "Disabled") + ": ";
            string unknownAccessHeading = IL8NHelper._getstring(category, "S430", "Status Unknown (due to OU filtering)") + ": ";

            string combinedEnabledMembersToString = string.Join(", ", enabled.ToArray());
            string combinedDisabledMembersToString = string.Join(", ", disabled.ToArray());
            string allOtherStatusMembersToString = string.Join(", ", unknownAccessStatus.ToArray());
            long totalBytesInMemberListLines = combinedEnabledMembersToString.Length + combinedDisabledMembersToString.Length + allOtherStatusMembersToString.Length;

            if (totalBytesInMemberListLines > 32000L)
            {
                decimal portionEnabled = (decimal)(combinedEnabledMembersToString.Length / totalBytesInMemberListLines);
                decimal portionDisabled = (decimal)(combinedDisabledMembersToString.Length / totalBytesInMemberListLines);
                decimal portionUnknownAccess = (decimal)(allOtherStatusMembersToString.Length / totalBytesInMemberListLines);

                portionEnabled = (decimal)combinedEnabledMembersToString.Length / (decimal)totalBytesInMemberListLines;
                portionDisabled = (decimal)combinedDisabledMembersToString.Length / (decimal)totalBytesInMemberListLines;
                portionUnknownAccess = (decimal)allOtherStatusMembersToString.Length / (decimal)totalBytesInMemberListLines;

                int charLimitEnabled = (int)(new decimal(32000) * portionEnabled);
                int charLimitDisabled = (int)(new decimal(32000) * portionDisabled);
                int charLimitUnknownAccess = (int)(new decimal(32000) * portionUnknownAccess);

                if (combinedEnabledMembersToString.Length > charLimitEnabled)
                {
                    //cell can only display 32767 - text can split on ", " and find last one
                    if (enabled.Count > 0)
                    {
                        int lastMemberLength = enabled[enabled.Count - 1].Length;
                        if ((combinedEnabledMembersToString.Length - charLimitEnabled) > lastMemberLength)
                        { //some members would be missing - hmm, could be a long value
                            //bit more complicated than I thought to make sure we get a whole name
                            combinedEnabledMembersToString = combinedEnabledMembersToString.Substring(0, charLimitEnabled) + "...";
                        }
                    }
                }

                if (combinedDisabledMembersToString.Length > charLimitDisabled)
                {
                    //cell can only display 32767 - text can not split on ", " and find last one
                    if (disabled.Count > 0)
                    {
                        int lastMemberLength = disabled[disabled.Count - 1].Length;
                        if ((combinedDisabledMembersToString.Length - charLimitDisabled) > lastMemberLength)
                        { //some members would be missing - hmm, could be a long value
                            //bit more complicated than I thought to make sure we get a whole name
                            combinedDisabledMembersToString = combinedDisabledMembersToString.Substring(0, charLimitDisabled) + "...";
                        }
                    }
                }

                if (allOtherStatusMembersToString.Length > charLimitUnknownAccess)
                {
                    //cell can only display 32767 - text can not split on ", " and find last one
                    if (unknownAccessStatus.Count > 0)
                    {
                        int lastMemberLength = unknownAccessStatus[unknownAccessStatus.Count - 1].Length;
                        if ((allOtherStatusMembersToString.Length - charLimitUnknownAccess) > lastMemberLength)
                        { //some members would be missing - hmm, could be a long value
                            //bit more complicated than I thought to make sure we get a whole name
                            allOtherStatusMembersToString = allOtherStatusMembersToString.Substring(0, charLimitUnknownAccess) + "...";
                        }
                    }
                }
            }


            if (enabled.Count > 0)
                listColouredByEnabledStatus.Add(enabledHeading + combinedEnabledMembersToString);

            bool fadeLine = false;

            if (disabled.Count > 0 && !fadeLine)
            {
                listColouredByEnabledStatus.Add(" " + disabledHeading + combinedDisabledMembersToString);
            }
            if (unknownAccessStatus.Count > 0 && !fadeLine)
            {
                listColouredByEnabledStatus.Add(" " + unknownAccessHeading + allOtherStatusMembersToString);
            }

            if (toth > 32000)
            {
                listColouredByEnabledStatus.Add(" " + IL8NHelper._getstring(category, "S568", "(Cell can only display 32767 characters. Only first results processed are shown.)"));
            }


            return listColouredByEnabledStatus;
        }

        /// <summary>
        /// Mirror of the enabled export: same users-table lookup and "SHORTNAME\logon" format,
        /// keeping only members whose access is "disabled" in any letter case.
        /// </summary>
        public static List<string> GetSecurityGroupDisabledMembersShortDomainNameSlashUserNameStringListForItgExport(AssessmentData data, SqlDomain domain, CachedGroup cg)
        {
            List<string> memberStringList = new List<string>();

            LogExcelExport(DateTime.Now.ToString() + " GetSecurityGroupDisabledMembersShortDomainNameSlashUserNameStringListForItgExport start " + cg.name);
            int toth = 0;
            bool breakIfExceedsMaxChars = false;
            foreach (string memberName in cg.memberList)
            {
                string trimmedNamed = memberName.Trim();
                if (trimmedNamed == "")
                {
                    continue;
                }


                string whereName = GetSingleQuoteHandledTextForSqlQuery(trimmedNamed);

                string accessValue = "";
                string logonName = "";

                SetAccessDisplayNameForGetSecurityGroupMemberForItgExport(data, domain, whereName, ref accessValue, ref logonName);

                // A member with no users row, or with an empty access value, is neither enabled
                // nor disabled and so appears in neither export list.
                if (accessValue.ToLower() == "disabled")
                {
                    memberStringList.Add(string.Format("{0}\\{1}", domain.ShortName, logonName));
                }


                if (breakIfExceedsMaxChars)
                {
                    toth += trimmedNamed.Length + 2;
                    if (toth > 32000)
                    { //cell can only display 32767
                        break;
                    }
                }
            }

            memberStringList.Sort();

            LogExcelExport(DateTime.Now.ToString() + " GetSecurityGroupDisabledMembersShortDomainNameSlashUserNameStringListForItgExport end " + cg.name);

            return memberStringList;
        }

        /// <summary>
        /// Doubles each single quote so text can be placed between quotes in a SQL statement; for
        /// example a'b becomes a''b. Text without quotes is returned unchanged.
        /// </summary>
        private static string GetSingleQuoteHandledTextForSqlQuery(string origText)
        {
            string result = origText;

            if (result.Contains("'"))
            {
                // Replace is applied to origText, which equals result at this point, so the
                // outcome is the same.
                result = origText.Replace("'", "''");
            }

            return result;
        }

        /// <summary>
        /// Looks up one users row by domain id and exact display name and writes its access and
        /// name into the ref parameters. whereName must already have its quotes doubled. With no
        /// match the ref values are not touched, so callers pass in "" and read "" back.
        /// </summary>
        private static void SetAccessDisplayNameForGetSecurityGroupMemberForItgExport(AssessmentData data, 
            SqlDomain domain, string whereName, ref string access, ref string userName)
        {
            DataTable dt = new DataTable();

            // domain.id is inserted as a number, unquoted; the display name is the only quoted
            // part.
            string query = "select access, name from users where domainID = " + domain.id;
            query += " AND displayname = '" + whereName + "'";

            string errorMsg = data.db.GetDataTable(query, ref dt);
            // Only the first returned row is read; if several users share a display name in one
            // domain, the rest are ignored.
            foreach (DataRow dr in dt.Rows)
            {
                access = SQLiteDatabase.GetStringFromDataRow(dr, "access");
                userName = SQLiteDatabase.GetStringFromDataRow(dr, "name");
                break;
            }
        }

        /// <summary>
        /// Adds one "Drive Detail" sheet covering every domain returned by the domain query: a row
        /// per Windows disk, then a row per Linux mount point when Linux tables exist. When only
        /// the header was written, a one-line "No drives detected." sheet is added instead.
        /// </summary>
        public static void DriveDetails(Workbook book, AssessmentData data, int reportType)
        {
            // The sheet is built in memory and only attached to the book at the end, once it is
            // known whether any data rows were written.
            Worksheet driveSheet = CreateWorksheet(IL8NHelper._getstring(category, "S408", "Drive Detail"));
            CellFormat formatBody = _formatLeft;
            // Row 1 holds the header, so data rows start at 2, and the counter ends one past the
            // last row written.
            int driveRowCounter = 1;

            AddToSheet(ref driveSheet, driveRowCounter++, new string[]{IL8NHelper._getstring(category, "S7", "Domain"), IL8NHelper._getstring(category, "S146", "Computer"),
                IL8NHelper._getstring(driveCategory, "S19", "Drive"), IL8NHelper._getstring(driveCategory, "S157", "Model"), IL8NHelper._getstring(driveCategory, "S158", "Serial Number"),
                IL8NHelper._getstring(driveCategory, "S20", "Capacity") + " (GB)", IL8NHelper._getstring(driveCategory, "S21", "Used") + " (GB)", "% " + IL8NHelper._getstring(driveCategory, "S21", "Used"),
                IL8NHelper._getstring(driveCategory, "S23", "Available") + " (GB)", "% " + IL8NHelper._getstring(driveCategory, "S23", "Available")}, _formatHeader);


            // reportType decides, through GetRenameNoDomainToOther, how computers without a domain
            // are grouped; each returned domain contributes its rows under its own name in the
            // first column.
            foreach (SqlDomain domain in data.GetDomainsAddOtherWorkgroupIfNegativeComputers(GetRenameNoDomainToOther(reportType)))
            {
                SortedDictionary<string, Computer> computers = data.GetSortedComputersDataForDomainWithCache(domain.id);
                // Computers come from a dictionary sorted by key but are reordered by Id, so rows
                // follow database id order.
                foreach (Computer comp in computers.Values.OrderBy(c => c.Id))
                {
                    foreach (Disk d in comp.Disks)
                    {
                        string manufacturer = "";
                        string physicalDriveSize = "";
                        string model = string.Empty;
                        string serialNumber = string.Empty;

                        // Model and serial number come from the physical disk that backs this
                        // drive letter; the DataTable is disposed when the block ends, and a null
                        // table leaves both fields empty.
                        using (DataTable pdTable = data.GetPhysicalDiskRowFromDriveLetter(comp.Id, d.Drive.Trim(), ref manufacturer, ref physicalDriveSize))
                        {
                            if (pdTable != null)
                            {
                                // Only the first matching physical disk row is read.
                                foreach (DataRow drow in pdTable.Rows)
                                {
                                    model = SQLiteDatabase.GetStringFromDataRow(drow, "model");
                                    serialNumber = SQLiteDatabase.GetStringFromDataRow(drow, "serialNumber");
                                    break;
                                }
                            }
                        }

                        // On a failed parse TryParse leaves the value at 0, so the used figure
                        // becomes total minus 0 and both percentages are computed from that 0.
                        double availableDiskSpaceGb;

                        // A value that cannot be parsed is logged with computer and drive, and the
                        // row is still written.
                        if (!double.TryParse(d.Avail, out availableDiskSpaceGb))
                        {
                            ReportLogger.Log("DriveDetails: Could not parse available disk space value: " + d.Avail + " for computer: " + comp.Name + " drive: " + d.Drive);
                        }

                        double rawTotalDiskSizeGb;
                        if (!double.TryParse(d.Total, out rawTotalDiskSizeGb))
                        {
                            ReportLogger.Log("DriveDetails: Could not parse total disk space value: " + d.Total + " for computer: " + comp.Name + " drive: " + d.Drive);
                        }

                        // Total and available are shown as the raw strings from the disk record;
                        // used is derived. Example: Total "100", Avail "25.5" gives used "74.50 "
                        // (two decimals and a trailing space), then percent used from 74.5 of 100
                        // and percent available from 25.5 of 100.
                        AddToSheet(ref driveSheet, driveRowCounter++,
                                new string[] { 
                                    domain.name, 
                                    comp.Name, 
                                    d.Drive.Trim(), 
                                    model, 
                                    serialNumber, 
                                    d.Total, 
                                    string.Format("{0:0.00} ", rawTotalDiskSizeGb - availableDiskSpaceGb),
                                    Utility.GetPercentString(rawTotalDiskSizeGb - availableDiskSpaceGb, rawTotalDiskSizeGb),
                                    d.Avail,
                                    Utility.GetPercentString(availableDiskSpaceGb , rawTotalDiskSizeGb)
                                }, 
                                new CellFormat[] { formatBody, formatBody, formatBody, formatBody, formatBody, formatBody, formatBody, formatBody, formatBody, formatBody });
                    }

                    //linux message
                    if (comp.linuxComputer != null && data.HasLinuxDataTables())
                    {
                        // Mount points are written only for computers with Linux data and only
                        // when the database has the Linux tables; model and serial number stay
                        // blank for them.
                        foreach (LinuxMountPoint lmp in comp.linuxComputer.mountPoints)
                        {
                            string availPercent = "";

                            try
                            {
                                // capacity holds the used percentage with a "%" sign; for example
                                // "75%" gives 75, and available becomes "25%".
                                int used = int.Parse(lmp.capacity.Replace("%", ""));
                                availPercent = (100 - used).ToString() + "%";
                            }
                            catch (Exception)
                            {

                            }

                            // Linux sizes and the used percentage are copied as stored; only the
                            // available percentage is derived.
                            AddToSheet(ref driveSheet, driveRowCounter++,
                                new string[] { domain.name, comp.Name, lmp.mountedOn, "", "", lmp.totalGb, lmp.usedGb, lmp.capacity, lmp.availGb, availPercent }, 
                                new CellFormat[] { formatBody, formatBody, formatBody, formatBody, formatBody, formatBody, formatBody, formatBody, formatBody, formatBody  });
                        }
                    }
                }
            }
            // Widths go by column index 1 to 10, matching the ten header columns.
            SetColumnWidths(ref driveSheet, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, new int[] { 30, 30, 30, 40, 45, 18, 18, 18, 18, 18 });
            // A value above 2 means at least one data row follows the header at row 1.
            if (driveRowCounter > 2)
            {
                book.Sheets.Add(driveSheet);
            }
            else
            {
                // The fallback sheet uses the same title, so the workbook always gets a "Drive
                // Detail" sheet.
                Worksheet ws = CreateWorksheet(IL8NHelper._getstring(category, "S408", "Drive Detail"));
                AddToSheet(ref ws, 1, new string[] { IL8NHelper._getstring(category, "S335001", "No drives detected.") }, _formatLeft);
                SetColumnWidths(ref ws, new int[] { 1 }, new int[] { 41 });
                book.Sheets.Add(ws);
            }
        }



        /// <summary>
        /// Adds one computer sheet for a domain, or nothing if the domain has no computers. Each
        /// computer row holds name, IPs, netmask, CIDR, DNS entries, optional Enabled and
        /// Description columns, OS, last login, service tag and MAC addresses. A last-login pie
        /// chart is queued when enough computers were counted.
        /// </summary>
        public static void Computers(Workbook book, AssessmentData data, SqlDomain domain, IReportStyle reportStyle)
        {
            SortedDictionary<string, Computer> computers = data.GetSortedComputersDataForDomainWithCache(domain.id);
            // Returning here means a domain with no computers gets neither a sheet nor a chart.
            if (computers.Count == 0)
                return;

            // The sheet title carries the domain's short name, so each domain has its own sheet.
            Worksheet computerSheet = CreateWorksheet(IL8NHelper._getstring(category, "S9", "Computers") + "-" + Utility.GetComputerShortName(domain.name));
            bool computerIsDisabled = false;

            // The column layout depends on which columns the computers table really has, so the
            // header and data rows below must agree on the same two flags.
            List<string> columnNames = data.db.GetColumnNamesForTable("computers");

            if (!columnNames.Contains("access"))
                computerIsDisabled = true; //race condition providing data where database is regenerated while still being updated
                                           //dont set report to crash in future as it could be hiding other legitimate problems


            int computerRowCounter = 1;
            // Despite its name, this flag is true when a description column exists, and true means
            // the Description column is written.
            bool hideDescriptionColumnIfFalse = false;
            if (columnNames.Contains("description"))
            {
                hideDescriptionColumnIfFalse = true;
            } 





            // The two flags give four layouts of 9, 10 or 11 columns; header and row branches must
            // pick the same columns in the same order.
            if (computerIsDisabled)
            {
                if (hideDescriptionColumnIfFalse)
                {
                    // 10 cols here
                    AddToSheet(ref computerSheet, computerRowCounter++,
                        new string[] { IL8NHelper._getstring(category, "S162", "Computer Name"),
                            IL8NHelper._getstring(category, "S163", "IP Address(es)"),
                            IL8NHelper._getstring(category, "S460", "Netmask"), 
                            IL8NHelper._getstring(category, "S461", "CIDR"),
                            IL8NHelper._getstring(category, "S164", "DNS Entry"),
                            IL8NHelper._getstring(category, "S165", "Operating System"),
                            IL8NHelper._getstring(category, "S166", "Last Login"),
                            IL8NHelper._getstring(category, "S161", "Service Tag"), 
                            IL8NHelper._getstring(category, "S3", "Description"),
                             IL8NHelper._getstring(category, "S454", "MAC Address") }, _formatHeader);
                }
                else
                {
                    // 9 cols here
                    AddToSheet(ref computerSheet, computerRowCounter++,
                        new string[] { IL8NHelper._getstring(category, "S162", "Computer Name"), IL8NHelper._getstring(category, "S163", "IP Address(es)"), 
                            IL8NHelper._getstring(category, "S460", "Netmask"), 
                            IL8NHelper._getstring(category, "S461", "CIDR"),
                            IL8NHelper._getstring(category, "S164", "DNS Entry"),
                            IL8NHelper._getstring(category, "S165", "Operating System"), IL8NHelper._getstring(category, "S166", "Last Login"),
                            IL8NHelper._getstring(category, "S161", "Service Tag"), 
                            IL8NHelper._getstring(category, "S454", "MAC Address") }, _formatHeader);
                }
                
            }
            else
            {
                if (hideDescriptionColumnIfFalse)
                {
                    // 11 cols here
                    AddToSheet(ref computerSheet, computerRowCounter++, 
                        new string[] { IL8NHelper._getstring(category, "S162", "Computer Name"), 
                            IL8NHelper._getstring(category, "S163", "IP Address(es)"), 
                            IL8NHelper._getstring(category, "S460", "Netmask"),
                            IL8NHelper._getstring(category, "S461", "CIDR"),
                            IL8NHelper._getstring(category, "S164", "DNS Entry"),
                            IL8NHelper._getstring(category, "S13", "Enabled"),
                            IL8NHelper._getstring(category, "S165", "Operating System"), 
                            IL8NHelper._getstring(category, "S166", "Last Login"), 
                            IL8NHelper._getstring(category, "S161", "Service Tag"), 
                            IL8NHelper._getstring(category, "S3", "Description"),
                            IL8NHelper._getstring(category, "S454", "MAC Address") }, _formatHeader);
                }
                else
                {
                    // 10 cols here
                    AddToSheet(ref computerSheet, computerRowCounter++,
                        new string[] { IL8NHelper._getstring(category, "S162", "Computer Name"), 
                            IL8NHelper._getstring(category, "S163", "IP Address(es)"), 
                            IL8NHelper._getstring(category, "S460", "Netmask"), 
                            IL8NHelper._getstring(category, "S461", "CIDR"),
                            IL8NHelper._getstring(category, "S164", "DNS Entry"),
                            IL8NHelper._getstring(category, "S13", "Enabled"), 
                            IL8NHelper._getstring(category, "S165", "Operating System"), IL8NHelper._getstring(category, "S166", "Last Login"), 
                            IL8NHelper._getstring(category, "S161", "Service Tag"),
                            IL8NHelper._getstring(category, "S454", "MAC Address") }, _formatHeader);
                }
            }

            // GetMaxRows sets the cap on computer rows, based on the total count; the loop below
            // stops once logoncounter passes it.
            int maxRows = GetMaxRows(computers.Count);
            int last30days = 0;
            int over30 = 0;
            int never = 0;

            int logoncounter = 0;

            // GetStringFromDatabase should not be used - way too slow for reports with lots of computers.
            // Build complete dictionary before hand.
            Dictionary<string, MacAddressMap> mapping = data.GetMacAddressMapping();
            
            // Both lookups map to comma-joined MAC lists, so a host or IP with several adapters
            // gets every MAC in one cell.
            Dictionary<string, string> hostnameMacAddress = new Dictionary<string, string>();
            Dictionary<string, string> ipMacAddress = new Dictionary<string, string>();
            foreach (KeyValuePair<string, MacAddressMap> keyvalue in mapping)
            {
                // The same hostname can appear under several mapping keys; each extra MAC is
                // appended after a comma.
                if (hostnameMacAddress.ContainsKey(keyvalue.Value.hostname))
                    hostnameMacAddress[keyvalue.Value.hostname] = hostnameMacAddress[keyvalue.Value.hostname] + "," + keyvalue.Value.mac;
                else
                    hostnameMacAddress[keyvalue.Value.hostname] = keyvalue.Value.mac;

                // The ip field of a mapping holds several addresses separated by semicolons, and
                // each one is indexed on its own.
                foreach (string ip in keyvalue.Value.ip.Split(';'))
                    if (ipMacAddress.ContainsKey(ip))
                        ipMacAddress[ip] = ipMacAddress[ip] + "," + keyvalue.Value.mac;
                    else
                        ipMacAddress[ip] = keyvalue.Value.mac;
            }

            // Read once here so the per-computer loop does not repeat the check.
            bool hasLinuxDataTables = data.HasLinuxDataTables();

            Dictionary<int, string> computerIdToNetmask;
            Dictionary<int, string> computerIdToCidr;

            // Netmask and CIDR are loaded for all computers at once and keyed by computer id; a
            // computer missing from a map gets an empty cell.
            data.GetNetMaskAndCIDRByComputerId(out computerIdToNetmask, out computerIdToCidr);



            // Computers are written in the dictionary's sorted key order, unlike DriveDetails,
            // which orders by Id.
            foreach (var compPair in computers)
            {
                // The check comes before writing, so the cap is applied by the number of rows
                // already written.
                if (logoncounter > maxRows)
                {
                    break;
                }
                Computer comp = compPair.Value;

                // A hostname match in the mapping replaces the computer's own MacAddress rather
                // than adding to it.
                string macaddresses = comp.MacAddress;
                if (hostnameMacAddress.ContainsKey(comp.Name))
                    macaddresses = hostnameMacAddress[comp.Name];

                // The IP fallback runs only when no MAC is known yet. Example: IPs "first,second"
                // with mapping hits "A" and "B" build "A,B,", and the trailing comma is removed
                // below.
                if (macaddresses.Length == 0 && comp.IpAddresses.Length > 0)
                {
                    foreach (string ip in comp.IpAddresses.Split(','))
                        if (ipMacAddress.ContainsKey(ip))
                        {
                            macaddresses = macaddresses + ipMacAddress[ip] + ",";
                        }
                }

                // Only one trailing comma is removed, the one left by the IP fallback loop.
                if (macaddresses.EndsWith(","))
                    macaddresses = macaddresses.Substring(0, macaddresses.Length - 1);

                //for converting false to disabled
                bool enabled = true;
                // Any access value other than "disabled" in some letter case, including empty,
                // counts as enabled for shading.
                if (comp.Access.ToLower() == "disabled")
                {
                    enabled = false;
                }

                // DNS names are gathered from the computer's IPs and stored DNS entries and shown
                // comma-separated in one cell.
                List<string> dnsEntryResults = data.GetAllDnsEntries(comp.IpAddresses, comp.DnsEntries);

                string dnsentries = string.Join(", ", dnsEntryResults.ToArray());

                string lastip = "";

                // GetBestDateTime picks between the two login fields, returns the chosen time and
                // writes its display text into lastip; despite the name, lastip holds the
                // last-login text.
                DateTime lastLogin = AssessmentData.GetBestDateTime(comp.LastLogin, comp.LastLoginTimestamp, ref lastip);
                // The display text is reformatted with time and converted to the report's time
                // zone; an empty result means no login was found.
                lastip = reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(lastip);

                string netmaskForComputer = computerIdToNetmask.ContainsKey(comp.Id) ? computerIdToNetmask[comp.Id] : "";

                string cidrForComputer = computerIdToCidr.ContainsKey(comp.Id) ? computerIdToCidr[comp.Id] : "";

                CellFormat computerFormat = _formatLeft;
                CellFormat computerFormat2 = _formatLeft;

                Color fill = Color.Black;
                Color text = Color.White;
                Color border = Color.Black;
                bool redCustom = false;
                // No login text counts as "never" and gets red bold on the last-login cell.
                if (lastip == "")
                {
                    never++;
                    redCustom = true;
                    lastip = IL8NHelper._getstring(category, "S178", "<never>"); //make never instead of empty
                }
                else
                {
                    try
                    {
                        // A run date with a year before 2000 is treated as unset, and the current
                        // time is used for the age test instead.
                        DateTime logDate = data.runDate;
                        if (logDate.Year < 2000)
                        {
                            logDate = DateTime.Now;
                        }
                        // A login older than 30 days before the run date counts as stale. Example:
                        // a login 45 days before the run gives login + 30 days still before the
                        // run date, so the row goes into over30 and is marked red.
                        if (logDate > lastLogin.AddDays(30))
                        {
                            redCustom = true;
                            over30++;
                        }
                        else
                            last30days++;
                    }
                    catch (Exception)
                    {
                        never++;
                        redCustom = true;
                    }
                }

                // Odd rows use the alternate fill for banding. A disabled computer fades the whole
                // row, which takes priority over red; computerFormat2 applies only to the
                // last-login cell.
                if (logoncounter % 2 == 1)
                {
                    computerFormat = _formatAlt;
                    if (!enabled) 
                    { 
                        computerFormat2 = _formatAltFade; 
                        computerFormat = _formatAltFade; 
                    }
                    else if (redCustom)
                        computerFormat2 = _formatAltRedBold;
                    else
                        computerFormat2 = _formatAlt;
                }
                else
                {
                    // Even rows keep _formatLeft unless the computer is disabled (faded row) or
                    // its login is stale or missing (red bold last-login cell).
                    if (!enabled) 
                    { 
                        computerFormat2 = _formatFade; 
                        computerFormat = _formatFade; 
                    }
                    else if (redCustom)
                        computerFormat2 = _formatLeftRedBold;
                }

                // The values and formats must stay in step with the header chosen above: Access is
                // written only when the table has an access column, Description only when the
                // table has a description column.
                if (hideDescriptionColumnIfFalse)
                {
                    if (computerIsDisabled)
                    {
                        // 10 cols here (formatting)
                        AddToSheet(ref computerSheet, computerRowCounter++, new string[] { comp.Name, comp.IpAddresses, netmaskForComputer, cidrForComputer, 
                        dnsentries, comp.osBestValue, lastip, comp.ServiceTag, comp.Description, macaddresses },
                        new CellFormat[] { computerFormat, computerFormat, computerFormat, computerFormat, computerFormat, computerFormat, computerFormat2, computerFormat, computerFormat, computerFormat });
                    }
                    else
                    {
                        // 11 cols here (formatting)
                        AddToSheet(ref computerSheet, computerRowCounter++, new string[] { comp.Name, comp.IpAddresses, netmaskForComputer, cidrForComputer, 
                        dnsentries, comp.Access, comp.osBestValue, lastip, comp.ServiceTag, comp.Description, macaddresses }, 
                          new CellFormat[] { computerFormat,computerFormat, computerFormat, computerFormat, computerFormat, computerFormat, computerFormat, computerFormat2, computerFormat, computerFormat, computerFormat});
                    }
                }
                else
                {
                    if (computerIsDisabled)
                    {
                        // 9 cols here (formatting)
                        AddToSheet(ref computerSheet, computerRowCounter++, new string[] { comp.Name, comp.IpAddresses, netmaskForComputer, cidrForComputer, 
                        dnsentries, comp.osBestValue, lastip, comp.ServiceTag, macaddresses },
                        new CellFormat[] { computerFormat, computerFormat, computerFormat, computerFormat, computerFormat, computerFormat, computerFormat2, computerFormat, computerFormat });
                    }
                    else
                    {
                        // 10 cols here (formatting)
                        AddToSheet(ref computerSheet, computerRowCounter++, new string[] { comp.Name, comp.IpAddresses, netmaskForComputer, cidrForComputer, 
                        dnsentries, comp.Access, comp.osBestValue, lastip, comp.ServiceTag, macaddresses },
                          new CellFormat[] { computerFormat, computerFormat, computerFormat, computerFormat, computerFormat, computerFormat, computerFormat, computerFormat2, computerFormat, computerFormat });
                    }
                }

                bool quickDone = false;
                logoncounter++;
            }

            // Widths cover column indexes 1 to 9 at 30 each.
            SetColumnWidths(ref computerSheet, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, new int[] { 30, 30, 30, 30, 30, 30, 30, 30, 30 });

            // The chart needs at least two counted computers; with one or none it is not added.
            if (last30days + over30 + never > 1)
            {
                TwoCellAnchor temppic = Graphics.AddPieChart3D(IL8NHelper._getstring(category, "S5", "Computers Last Login") + " - " + Utility.GetComputerShortName(domain.name),
                    new string[] { IL8NHelper._getstring(category, "S39", "Within 30 Days"), IL8NHelper._getstring(category, "S40", "Over 30 Days"),
                        IL8NHelper._getstring(category, "S41", "Never") }, new double[] { last30days, over30, never });
                computerCharts.Add(temppic);
            }


            // The sheet is added after all rows, so its position in the book depends on when the
            // caller runs this for each domain.
            book.Sheets.Add(computerSheet);
        }

    }
}
