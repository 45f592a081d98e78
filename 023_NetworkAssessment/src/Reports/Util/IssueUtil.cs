/*
 * Turns lists of IssueDetail records into IssueObj rows for report tables, either for one
 * assessment or as a current-versus-previous comparison, and applies compensating control
 * worksheet answers to issues before they are scored. Each issue's AdditionalInformationRuns are
 * read as groups of three Word runs whose middle run holds an affected item's text. A
 * strikethrough on a run marks an item as mitigated, and the number of three-run groups drives the
 * score multiplier. The GetIssueList family picks between the one-list and two-list builders,
 * which fill parallel issueMultiplier, issueSum and issueException lists on each row.
 * SetMitigatedIssueDetailListUsingCcw goes through GetCcwIssues and IssueConsolidation to set the
 * MitigationReason values and strikethroughs that the builders read, so it has to run before
 * scoring for those marks to count. AdjustNewIssuesToBaseline separately trims a new issue list
 * down to what also failed in a baseline list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Reports.Util
{
    /// <summary>
    /// Holds no fields; AdjustNewIssuesToBaseline and IssueConsolidation change the IssueDetail
    /// objects passed to them in place rather than working on copies.
    /// </summary>
    public static class IssueUtil
    {
        /// <summary>
        /// Wraps the single-computer builders in a one-entry SortedDictionary whose key tells the
        /// caller which shape was built: 1 for rows with only current values, 2 for a
        /// current-versus-previous comparison. A null newIssueList yields key 0 with an empty list,
        /// whatever oldIssueList is.
        /// </summary>
        public static SortedDictionary<int, List<IssueObj>> GetIssueListSingleComputer(List<IssueDetail> newIssueList,
            List<IssueDetail> oldIssueList = null)
        {
            SortedDictionary<int, List<IssueObj>> returnDict = new SortedDictionary<int, List<IssueObj>>();
            List<IssueObj> returnList = new List<IssueObj>();
            int flag = 0;
            if ((newIssueList != null) && (oldIssueList == null))
            {
                flag = 1;
                returnList = SetIssueObjSingleComputer(newIssueList);
            }
            if ((newIssueList != null) && (oldIssueList != null))
            {
                flag = 2;

                returnList = SetIssueObjSingleComputer(newIssueList, oldIssueList);
            }
            // The key is only a shape marker; the dictionary always holds exactly this one entry.
            returnDict.Add(flag, returnList);
            return returnDict;
        }

        /// <summary>
        /// Same key scheme as GetIssueListSingleComputer, but it uses the multi-computer builders,
        /// which also carry issueCodeId and subtract mitigated items. Two null lists still give key
        /// 1 with an empty list here; only a null newIssueList with a non-null oldIssueList gives
        /// key 0.
        /// </summary>
        public static SortedDictionary<int, List<IssueObj>> GetIssueList(List<IssueDetail> newIssueList, List<IssueDetail> oldIssueList = null)
        {
            SortedDictionary<int, List<IssueObj>> returnDict = new SortedDictionary<int, List<IssueObj>>();
            List<IssueObj> returnList = new List<IssueObj>();
            int flag = 0;
            if ((newIssueList != null) && (oldIssueList == null))
            {
                flag = 1;
                returnList = SetIssueObj(newIssueList);
            }
            if ((newIssueList != null) && (oldIssueList != null))
            {
                flag = 2;

                returnList = SetIssueObj(newIssueList, oldIssueList);
            }
            // Both lists are null: the one-list path runs on an empty list so the caller gets key
            // 1 rather than 0.
            if ((newIssueList == null) && (oldIssueList == null))
            {
                flag = 1;
                returnList = SetIssueObj(new List<IssueDetail>());
            }

            returnDict.Add(flag, returnList);
            return returnDict;
        }

        /// <summary>
        /// Returns the builder output without the key. A null newIssueList gives an empty list, so
        /// callers can't tell the one-list and comparison shapes apart from the result alone.
        /// </summary>
        public static List<IssueObj> IssueList(List<IssueDetail> newIssueList, List<IssueDetail> oldIssueList = null)
        {
            
            List<IssueObj> returnList = new List<IssueObj>();
            if ((newIssueList != null) && (oldIssueList == null))
            {
                returnList = SetIssueObj(newIssueList);
            }
            if ((newIssueList != null) && (oldIssueList != null))
            {
                returnList = SetIssueObj(newIssueList, oldIssueList);
            }
            return returnList;
        }

        /// <summary>
        /// Builds comparison rows in three passes: issues present in both lists, issues only in the
        /// new list, and issues only in the old list. In issueMultiplier and issueException, index
        /// 0 is the current side and index 1 the previous side on every row, and a mitigation
        /// reason zeroes that side's sum. Rows are appended in pass order, so the result is grouped
        /// by these three cases and not sorted.
        /// </summary>
        public static List<IssueObj> SetIssueObjSingleComputer(List<IssueDetail> newIssueList,
            List<IssueDetail> oldIssueList)
        {

            List<IssueObj> scoreBurnDownList = new List<IssueObj>();
            // Inner join on IssueCodeId: only code ids found in both lists produce rows, and a
            // code id repeated on either side produces one row for each matching pair.
            var joinedCollection = newIssueList.Join(oldIssueList,
                                                         newIssue => newIssue.IssueCodeId,
                                                         oldIssue => oldIssue.IssueCodeId,
                                                         (newIssue, oldIssue) => new { newIssue, oldIssue });
            foreach (var joinedItem in joinedCollection)
            {
                IssueObj newIssueObj = new IssueObj();
                newIssueObj.issueTitle = joinedItem.newIssue.Title;
                newIssueObj.issueIssue = joinedItem.newIssue.Issue;
                newIssueObj.issueRecomendation = joinedItem.newIssue.Recommendation;
                newIssueObj.issueCFR = joinedItem.newIssue.Cfr;
                newIssueObj.issueScore = joinedItem.newIssue.Score;
                // Matched issues use a multiplier of 1 on both sides in this pass, so each side's
                // sum is either the current Score or 0; affected-item counts are not used here.
                int returnsum = joinedItem.newIssue.Score;
                int multiplier = 1;
                newIssueObj.issueMultiplier.Add(1);
                if (!String.IsNullOrEmpty(joinedItem.newIssue.MitigationReason))
                {//itemized
                    newIssueObj.issueException.Add(joinedItem.newIssue.MitigationReason);
                    newIssueObj.issueSum.Add(0);
                }
                else
                {
                    // Without a mitigation reason the slot gets a fixed placeholder string in
                    // place of a reason, and the full Score counts.
                    newIssueObj.issueException.Add("Xx-No Current Issue-xX");
                    newIssueObj.issueSum.Add(returnsum * multiplier);
                }
                multiplier = 1;
                newIssueObj.issueMultiplier.Add(1);
                // The previous side is checked for its own mitigation reason but is still priced
                // with the new issue's Score, because returnsum is not reread from oldIssue.
                if (!String.IsNullOrEmpty(joinedItem.oldIssue.MitigationReason))
                {
                    newIssueObj.issueException.Add(joinedItem.oldIssue.MitigationReason);
                    newIssueObj.issueSum.Add(0);
                }
                else
                {
                    newIssueObj.issueException.Add("Xx-No Previous Issue-xX");
                    newIssueObj.issueSum.Add(returnsum * multiplier);
                }
                scoreBurnDownList.Add(newIssueObj);
            }
            // Leftovers are matched by Title, which is a different key from the join's
            // IssueCodeId.
            HashSet<string> oldVSnew = new HashSet<string>(oldIssueList.Select(i => i.Title));
            List<IssueDetail> resutl = newIssueList.Where(x => !oldVSnew.Contains(x.Title)).ToList();
            var newlyFailed = new List<IssueDetail>();
            foreach (var failedItem in resutl)
            {
                IssueObj newIssueObj = new IssueObj();
                newIssueObj.issueTitle = failedItem.Title;
                newIssueObj.issueIssue = failedItem.Issue;
                newIssueObj.issueRecomendation = failedItem.Recommendation;
                newIssueObj.issueScore = failedItem.Score;
                newIssueObj.issueCFR = failedItem.Cfr;
                int returnsum = failedItem.Score;
                int multiplier = 1;
                // Here the multiplier is the number of three-run groups, and integer division
                // drops a partial group. For example, 7 runs give 2, while 2 runs give 0 and
                // therefore an unmitigated sum of 0.
                if (failedItem.AdditionalInformationRuns.Count > 0)
                {
                    newIssueObj.issueMultiplier.Add(failedItem.AdditionalInformationRuns.Count / 3);
                    multiplier = failedItem.AdditionalInformationRuns.Count / 3;
                }
                else
                {
                    newIssueObj.issueMultiplier.Add(1);
                }
                if (!String.IsNullOrEmpty(failedItem.MitigationReason))
                {//itemized
                    newIssueObj.issueException.Add(failedItem.MitigationReason);
                    newIssueObj.issueSum.Add(0);
                }
                else
                {
                    newIssueObj.issueException.Add("Xx-No Current Issue-xX");
                    newIssueObj.issueSum.Add(returnsum * multiplier);
                }
                // For a newly seen issue the previous slot is fixed at multiplier 0, sum 0 and the
                // no-previous placeholder.
                newIssueObj.issueMultiplier.Add(0);
                newIssueObj.issueSum.Add(0);
                newIssueObj.issueException.Add("Xx-No Previous Issue-xX");
                scoreBurnDownList.Add(newIssueObj);
            }
            // Issues only in the old list, again matched by Title.
            HashSet<string> newVSold = new HashSet<string>(newIssueList.Select(i => i.Title));
            List<IssueDetail> resutl2 = oldIssueList.Where(x => !newVSold.Contains(x.Title)).ToList();
            var newlyResolved = new List<IssueDetail>();
            foreach (var failedItem in resutl2)
            {
                IssueObj newIssueObj = new IssueObj();
                newIssueObj.issueTitle = failedItem.Title;
                newIssueObj.issueIssue = failedItem.Issue;
                newIssueObj.issueRecomendation = failedItem.Recommendation;
                newIssueObj.issueScore = failedItem.Score;
                newIssueObj.issueCFR = failedItem.Cfr;
                // The current slot comes first and is empty, with sum 0, multiplier 0 and the
                // no-current placeholder; the previous values follow it.
                newIssueObj.issueSum.Add(0);
                newIssueObj.issueMultiplier.Add(0);
                newIssueObj.issueException.Add("Xx-No Current Issue-xX");

                int returnsum = failedItem.Score;
                int multiplier = 1;
                if (failedItem.AdditionalInformationRuns.Count > 0)
                {
                    newIssueObj.issueMultiplier.Add(failedItem.AdditionalInformationRuns.Count / 3);
                    multiplier = failedItem.AdditionalInformationRuns.Count / 3;
                }
                else
                {
                    newIssueObj.issueMultiplier.Add(1);
                }
                // The old issue's Score times its group count is appended before the mitigation
                // check. The check then appends one more sum: 0 when a reason exists, the same
                // product otherwise.
                newIssueObj.issueSum.Add(returnsum * multiplier);
                if (!String.IsNullOrEmpty(failedItem.MitigationReason))
                {//itemized
                    newIssueObj.issueException.Add(failedItem.MitigationReason);
                    newIssueObj.issueSum.Add(0);
                }
                else
                {
                    newIssueObj.issueException.Add("Xx-No Previous Issue-xX");
                    newIssueObj.issueSum.Add(returnsum * multiplier);
                }
                scoreBurnDownList.Add(newIssueObj);
            }

            return scoreBurnDownList;
        }

        /// <summary>
        /// Multi-computer version of the comparison builder, with the same three passes and slot
        /// layout. It also copies IssueCodeId, and it prices each side with GetRemainingUnMitigated
        /// without the reason check, which is the group count minus the struck-through runs.
        /// Example: 9 runs with 1 struck give multiplier 2, so Score 5 yields a current sum of 10,
        /// unless a mitigation reason forces the multiplier to 0.
        /// </summary>
        public static List<IssueObj> SetIssueObj(List<IssueDetail> newIssueList,
            List<IssueDetail> oldIssueList)
        {

            List<IssueObj> scoreBurnDownList = new List<IssueObj>();
            var joinedCollection = newIssueList.Join(oldIssueList,
                                                         newIssue => newIssue.IssueCodeId,
                                                         oldIssue => oldIssue.IssueCodeId,
                                                         (newIssue, oldIssue) => new { newIssue, oldIssue });
            foreach (var joinedItem in joinedCollection)
            {
                IssueObj newIssueObj = new IssueObj();
                newIssueObj.issueTitle = joinedItem.newIssue.Title;
                newIssueObj.issueIssue = joinedItem.newIssue.Issue;
                newIssueObj.issueRecomendation = joinedItem.newIssue.Recommendation;
                newIssueObj.issueCFR = joinedItem.newIssue.Cfr;
                newIssueObj.issueScore = joinedItem.newIssue.Score;
                newIssueObj.issueCodeId = joinedItem.newIssue.IssueCodeId;
                int returnsum = joinedItem.newIssue.Score;
                int multiplier = 1;
                // An issue without additional-information runs counts as one affected item.
                if (joinedItem.newIssue.AdditionalInformationRuns.Count > 0)
                {
                    int remainingUnMitigated = GetRemainingUnMitigated(joinedItem.newIssue, false);
                    newIssueObj.issueMultiplier.Add(remainingUnMitigated);
                    multiplier = remainingUnMitigated;
                }
                else
                    newIssueObj.issueMultiplier.Add(1);
                // A mitigation reason overrides the computed count: the multiplier becomes 0 for
                // the sum, while issueMultiplier keeps the count that was already recorded.
                if (!String.IsNullOrEmpty(joinedItem.newIssue.MitigationReason))
                {
                    multiplier = 0;
                    newIssueObj.issueException.Add(joinedItem.newIssue.MitigationReason);
                    newIssueObj.issueSum.Add(returnsum * multiplier);
                }
                else
                {
                    newIssueObj.issueException.Add("Xx-No Current Issue-xX");
                    newIssueObj.issueSum.Add(returnsum * multiplier);
                }
                // Reset before the previous side so the current side's count doesn't carry over
                // when the old issue has no runs.
                multiplier = 1;

                // The previous side counts the old issue's own runs and strikethroughs, but
                // returnsum still holds the new issue's Score.
                if (joinedItem.oldIssue.AdditionalInformationRuns.Count > 0)
                {
                    int remainingUnMitigated = GetRemainingUnMitigated(joinedItem.oldIssue, false);
                    newIssueObj.issueMultiplier.Add(remainingUnMitigated);
                    multiplier = remainingUnMitigated;
                }
                else
                    newIssueObj.issueMultiplier.Add(1);
                if (!String.IsNullOrEmpty(joinedItem.oldIssue.MitigationReason))
                {
                    multiplier = 0;
                    newIssueObj.issueException.Add(joinedItem.oldIssue.MitigationReason);
                    newIssueObj.issueSum.Add(returnsum * multiplier);
                }
                else
                {
                    newIssueObj.issueException.Add("Xx-No Previous Issue-xX");
                    newIssueObj.issueSum.Add(returnsum * multiplier);
                }
                scoreBurnDownList.Add(newIssueObj);
            }
            HashSet<string> oldVSnew = new HashSet<string>(oldIssueList.Select(i => i.Title));
            List<IssueDetail> resutl = newIssueList.Where(x => !oldVSnew.Contains(x.Title)).ToList();
            var newlyFailed = new List<IssueDetail>();
            foreach (var failedItem in resutl)
            {
                IssueObj newIssueObj = new IssueObj();
                newIssueObj.issueTitle = failedItem.Title;
                newIssueObj.issueIssue = failedItem.Issue;
                newIssueObj.issueRecomendation = failedItem.Recommendation;
                newIssueObj.issueScore = failedItem.Score;
                newIssueObj.issueCFR = failedItem.Cfr;
                newIssueObj.issueCodeId = failedItem.IssueCodeId;
                int returnsum = failedItem.Score;
                int multiplier = 1;
                // Newly failed issue: the current slot is priced as in the joined pass, except
                // that a mitigation reason writes a 0 sum directly.
                if (failedItem.AdditionalInformationRuns.Count > 0)
                {
                    int remainingUnMitigated = GetRemainingUnMitigated(failedItem, false);
                    newIssueObj.issueMultiplier.Add(remainingUnMitigated);
                    multiplier = remainingUnMitigated;
                }
                else
                {
                    newIssueObj.issueMultiplier.Add(1);
                }
                if (!String.IsNullOrEmpty(failedItem.MitigationReason))
                {//itemized
                    newIssueObj.issueException.Add(failedItem.MitigationReason);
                    newIssueObj.issueSum.Add(0);
                }
                else
                {
                    newIssueObj.issueException.Add("Xx-No Current Issue-xX");
                    newIssueObj.issueSum.Add(returnsum * multiplier);
                }
                newIssueObj.issueMultiplier.Add(0);
                newIssueObj.issueSum.Add(0);
                newIssueObj.issueException.Add("Xx-No Previous Issue-xX");
                scoreBurnDownList.Add(newIssueObj);
            }
            HashSet<string> newVSold = new HashSet<string>(newIssueList.Select(i => i.Title));
            List<IssueDetail> resutl2 = oldIssueList.Where(x => !newVSold.Contains(x.Title)).ToList();
            var newlyResolved = new List<IssueDetail>();
            foreach (var failedItem in resutl2)
            {
                IssueObj newIssueObj = new IssueObj();
                newIssueObj.issueTitle = failedItem.Title;
                newIssueObj.issueIssue = failedItem.Issue;
                newIssueObj.issueRecomendation = failedItem.Recommendation;
                newIssueObj.issueScore = failedItem.Score;
                newIssueObj.issueCFR = failedItem.Cfr;
                newIssueObj.issueCodeId = failedItem.IssueCodeId;
                // As in the single-computer version, the current slot is empty and the previous
                // values follow it.
                newIssueObj.issueSum.Add(0);
                newIssueObj.issueMultiplier.Add(0);
                newIssueObj.issueException.Add("Xx-No Current Issue-xX");
                int returnsum = failedItem.Score;
                int multiplier = 1;
                if (failedItem.AdditionalInformationRuns.Count > 0)
                {
                    int remainingUnMitigated = GetRemainingUnMitigated(failedItem, false);
                    newIssueObj.issueMultiplier.Add(remainingUnMitigated);
                    multiplier = remainingUnMitigated;
                }
                else
                {
                    newIssueObj.issueMultiplier.Add(1);
                }
                newIssueObj.issueSum.Add(returnsum * multiplier);
                if (!String.IsNullOrEmpty(failedItem.MitigationReason))
                {//itemized
                    newIssueObj.issueException.Add(failedItem.MitigationReason);
                    newIssueObj.issueSum.Add(0);
                }
                else
                {
                    newIssueObj.issueException.Add("Xx-No Previous Issue-xX");
                    newIssueObj.issueSum.Add(returnsum * multiplier);
                }
                scoreBurnDownList.Add(newIssueObj);
            }

            return scoreBurnDownList;
        }
        /// <summary>
        /// Counts unmitigated affected items, returning 0 outright when the issue has a mitigation
        /// reason.
        /// </summary>
        public static int GetRemainingUnMitigated(IssueDetail hasIssue)
        {
            return GetRemainingUnMitigated(hasIssue, true);
        }
        /// <summary>
        /// Every three runs stand for one affected item, and every struck-through run counts as one
        /// mitigated item. Example: 9 runs with 2 struck give 9 / 3 - 2 = 1. With
        /// checkMitigationReason false the reason is ignored, which the comparison builders need
        /// because they apply the reason themselves. The result is not clamped, so more struck runs
        /// than groups give a negative count.
        /// </summary>
        public static int GetRemainingUnMitigated(IssueDetail hasIssue, bool checkMitigationReason)
        {
            if(checkMitigationReason && !String.IsNullOrEmpty(hasIssue.MitigationReason)) return 0;
            else
            {
                int multiplier = 0;
                int mitigated = 0;
                foreach (Run run in hasIssue.AdditionalInformationRuns)
                {
                    if (run.SingleStrikethrough == ExtendedBoolean.True)
                    {
                        mitigated++;
                    }
                    multiplier++;
                }
                // Integer division: a trailing partial group of one or two runs is not counted.
                multiplier = multiplier / 3;
                multiplier = multiplier - mitigated;
                return multiplier;
            }
            
            
        }

        /// <summary>
        /// One-list single-computer rows: every issue gets multiplier 1 and the full Score as its
        /// sum, even when it is mitigated. A mitigation reason only adds an exception entry;
        /// without a reason, issueException gets no entry at all, not even a placeholder.
        /// </summary>
        public static List<IssueObj> SetIssueObjSingleComputer(List<IssueDetail> newIssueList)
        {
            List<IssueObj> scoreBurnDownList = new List<IssueObj>();

            foreach (var item in newIssueList)
            {
                IssueObj newIssueObj = new IssueObj();
                newIssueObj.issueTitle = item.Title;
                newIssueObj.issueIssue = item.Issue;
                newIssueObj.issueRecomendation = item.Recommendation;
                newIssueObj.issueScore = item.Score;
                newIssueObj.issueCFR = item.Cfr;
                int returnsum = item.Score;
                int multiplier = 1;
                newIssueObj.issueMultiplier.Add(1);
                newIssueObj.issueSum.Add(returnsum * multiplier);
                if (!String.IsNullOrEmpty(item.MitigationReason))
                {
                    newIssueObj.issueException.Add(item.MitigationReason);
                }

                scoreBurnDownList.Add(newIssueObj);
            }
            return scoreBurnDownList;
        }

        /// <summary>
        /// One-list multi-computer rows, with one slot per list. The item count is runs / 3 when
        /// OverridingAffectedItems is null and runs exist. Otherwise it is OverridingAffectedItems
        /// when that is positive, else 1, and it is always 1 when a mitigation reason is set. Each
        /// exception entry then takes one item off the count before the sum is computed, while
        /// issueMultiplier records the count from before that subtraction.
        /// </summary>
        public static List<IssueObj> SetIssueObj(List<IssueDetail> newIssueList)
        {
            List<IssueObj> scoreBurnDownList = new List<IssueObj>();

            foreach (var item in newIssueList)
            {
                IssueObj newIssueObj = new IssueObj();
                newIssueObj.issueTitle = item.Title;
                newIssueObj.issueIssue = item.Issue;
                newIssueObj.issueRecomendation = item.Recommendation;
                newIssueObj.issueScore = item.Score;
                newIssueObj.issueCFR = item.Cfr;
                newIssueObj.issueCodeId = item.IssueCodeId;
                int returnsum = item.Score;
                
                int multiplier = 1;
                
                // The runs decide the count only when no override is set; for example, 9 runs give
                // 3.
                if (item.OverridingAffectedItems == null && item.AdditionalInformationRuns.Count > 0)
                {
                    newIssueObj.issueMultiplier.Add(item.AdditionalInformationRuns.Count / 3);
                    multiplier = item.AdditionalInformationRuns.Count / 3;

                }
                else
                {
                    // With a mitigation reason the multiplier stays at 1 in this branch. With
                    // fewer than three runs, the single exception added below then brings the sum
                    // to 0.
                    if (String.IsNullOrEmpty(item.MitigationReason))
                    {
                        // Nullable override: a positive value is the item count, and null, zero or
                        // a negative value fall back to 1.
                        multiplier = item.OverridingAffectedItems != null && item.OverridingAffectedItems > 0 ? (int) item.OverridingAffectedItems : 1;
                    }

                    newIssueObj.issueMultiplier.Add(multiplier);
                }

                // A mitigated issue gets one exception per three-run group, or a single exception
                // when there are fewer than three runs. Example: 9 runs, no override and a reason
                // give a count of 3, three exceptions and a sum of 0.
                if (!String.IsNullOrEmpty(item.MitigationReason))
                {
                    if (item.AdditionalInformationRuns.Count < 3)
                    {
                        newIssueObj.issueException.Add(item.MitigationReason);
                    }
                    else
                    {
                        for (int i = 0, max = item.AdditionalInformationRuns.Count / 3; i < max; i++)
                        {
                            newIssueObj.issueException.Add(item.MitigationReason);
                        }
                    }
                }
                else
                {
                    // Without a reason, each struck-through run adds one worksheet reference:
                    // HIPAA issues point to the security exception worksheet and all others to the
                    // compensating control worksheet. Example: Score 5, 9 runs and 1 struck run
                    // give 3 - 1 = 2 and a sum of 10.
                    foreach (var mitigation in item.AdditionalInformationRuns)
                    {
                        if (mitigation.SingleStrikethrough == ExtendedBoolean.True)
                        {
                            if ((item as HipaaIssueDetail) != null)
                            {
                                newIssueObj.issueException.Add("See Security Exception Worksheet");
                            }
                            else
                            {
                                newIssueObj.issueException.Add("See Compensating Control Worksheet");
                            }
                        }
                    }
                }
                // Every exception entry, whether a reason or a worksheet reference, removes one
                // item from the count.
                multiplier -= newIssueObj.issueException.Count();
                newIssueObj.issueSum.Add(returnsum * multiplier);



                scoreBurnDownList.Add(newIssueObj);
            }
            return scoreBurnDownList;
        }

        /// <summary>
        /// Builds three rows, high, medium and low in that order, each holding only a summed count
        /// of unmitigated items in issueSum. Severity above 75 is high, above 40 up to 75 is
        /// medium, and 40 or below is low. GetRemainingUnMitigated runs with the reason check, so
        /// an issue with a mitigation reason adds 0. An issue with no runs also adds 0, since its
        /// group count is 0.
        /// </summary>
        public static List<IssueObj> SetIssueObjAggregatedBySeverity(List<IssueDetail> newIssueList)
        {
            List<IssueObj> returnList = new List<IssueObj>();

            int highSeverity = 0;
            int mediumSeverity = 0;
            int lowSeverity = 0;
            foreach (var item in newIssueList)
            {
                if (item.Severity > 75)
                {
                    highSeverity += GetRemainingUnMitigated(item);
                }
                else
                {
                    if (item.Severity > 40)
                    {
                        mediumSeverity += GetRemainingUnMitigated(item);
                    }
                    else
                    {
                        lowSeverity += GetRemainingUnMitigated(item);
                    }
                }
            }
            returnList.Add(new IssueObj() { issueSum = new List<int>() { highSeverity } });
            returnList.Add(new IssueObj() { issueSum = new List<int>() { mediumSeverity } });
            returnList.Add(new IssueObj() { issueSum = new List<int>() { lowSeverity } });
            return returnList;
        }

        /// <summary>
        /// Example: text "a / b / c" (9 characters) with word " / " (3 characters) shrinks to
        /// "abc", so (9 - 3) / 3 = 2. Matches are counted as Replace finds them, without overlaps,
        /// and an empty text or word gives 0.
        /// </summary>
        public static int CountWords(string text, string word)
        {
            // see how much smaller the string becomes when we remove all occurances of the given word
            if (text.Length > 0 && word.Length > 0)
            {
                int numWordsRemoved = (text.Length - text.Replace(word, "").Length) / word.Length;
                return numWordsRemoved;
            }
            return 0;
        }

        /// <summary>
        /// Extension used by AdjustNewIssuesToBaseline to decide whether an affected-item text from
        /// a new run also failed in the baseline. A text with exactly two " / " separators is read
        /// as three parts; any other text counts only on an exact match.
        /// </summary>
        public static bool ContainsIssueDetailNewLogic(this List<string> oldDetails, string _sValue)
        {
            bool bContains = false;

            string newDetail = _sValue;

            if (CountWords(_sValue, " / ") == 2)
            {
                if (oldDetails.Contains(_sValue))
                {
                    bContains = true;
                }
                else
                {
                    // With no exact match, a baseline entry must agree on the first and third
                    // parts, and the middle part is a comma-separated item list where one shared
                    // item is enough. Example: new "H / a,b / P" and old "H / b,c / P" share "b",
                    // so the result is true. Items are compared as split, without trimming spaces.
                    string[] newParts = newDetail.Split(new string[] { " / " }, StringSplitOptions.None);
                    if (newParts.Length > 2)
                    {
                        string[] newItems = newParts[1].Split(new string[] { "," }, StringSplitOptions.None);
                        foreach (string oldDetail in oldDetails)
                        {
                            string[] oldParts = oldDetail.Split(new string[] { " / " }, StringSplitOptions.None);
                            if (oldParts.Length > 2 && newParts[0].Equals(oldParts[0]) && newParts[2].Equals(oldParts[2]))
                            {
                                string[] oldItems = oldParts[1].Split(new string[] { "," }, StringSplitOptions.None);
                                foreach (string newItem in newItems)
                                {
                                    foreach (string oldItem in oldItems)
                                    {
                                        if (oldItem.Equals(newItem))
                                        {
                                            bContains = true;
                                            // The break only leaves the innermost loop; the outer
                                            // loops keep running but never set bContains back to
                                            // false.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                bContains = oldDetails.Contains(_sValue);
            }

            return bContains;
        }

        /// <summary>
        /// Changes newIssues in place so it keeps only what also failed in oldIssues. First it
        /// removes whole issues whose IssueType value has no match among the baseline issues, then
        /// it cuts each kept issue's runs down to the three-run groups whose middle text matches a
        /// baseline item. Both passes read IssueType by reflection, so each issue's runtime type
        /// needs a public IssueType property.
        /// </summary>
        public static void AdjustNewIssuesToBaseline(List<IssueDetail> newIssues, List<IssueDetail> oldIssues)
        {
            List<object> oldIssueTypes = new List<object>();
            Dictionary<object, List<string>> oldIssueDict = new Dictionary<object, List<string>>();

            // remove any issues from the results that did not fail in the baseline
            List<IssueDetail> issuesRemoved;
            foreach (IssueDetail oldIssue in oldIssues)
            {
                // Survey issues are left out of the baseline, so their IssueType never joins the
                // lookup.
                if (oldIssue is SurveyIssueDetail)
                {
                    continue;
                }

                object oldIssueType = oldIssue.GetType().GetProperty("IssueType").GetValue(oldIssue, null);
                oldIssueTypes.Add(oldIssueType);
                // Dictionary.Add throws if two baseline issues share an IssueType value, and that
                // exception leaves this method.
                oldIssueDict.Add(oldIssueType, new List<string>());
                // Steps by three: run j + 1 is the bolded middle run, and its first Text element
                // holds the affected-item text. A trailing group without a middle run, or a middle
                // run with no Text, throws inside the try and is logged and skipped.
                for (int j = 0; j < oldIssue.AdditionalInformationRuns.Count; j = (j + 3))
                {
                    try
                    {
                        Run bolded = oldIssue.AdditionalInformationRuns[j + 1];
                        string value = bolded.Content.OfType<Text>().ToArray()[0].Value;
                        oldIssueDict[oldIssueType].Add(value);
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error processing additional information: " + e);
                    }
                }
            }
            issuesRemoved = new List<IssueDetail>();
            foreach (IssueDetail newIssue in newIssues)
            {
                object newIssueType = newIssue.GetType().GetProperty("IssueType").GetValue(newIssue, null);
                if (!oldIssueTypes.Contains(newIssueType))
                {
                    issuesRemoved.Add(newIssue);
                }
            }
            // Removal happens in a separate loop because removing from newIssues while the foreach
            // above enumerates it would throw.
            foreach (IssueDetail newIssue in issuesRemoved)
            {
                newIssues.Remove(newIssue);
            }

            // remove any additional informations that did not fail in the baseline
            foreach (IssueDetail newIssue in newIssues)
            {
                object newIssueType = newIssue.GetType().GetProperty("IssueType").GetValue(newIssue, null);
                if (oldIssueDict.ContainsKey(newIssueType))
                {
                    List<string> oldDetails = oldIssueDict[newIssueType];
                    List<Run> pass_items = new List<Run>();

                    // Rebuilds the run list from whole groups that pass, keeping all three runs
                    // together so later code that steps by three stays aligned. A group whose text
                    // can't be read is dropped, because that exception is swallowed.
                    for (int j = 0; j < newIssue.AdditionalInformationRuns.Count; j = (j + 3))
                    {
                        try
                        {
                            Run bolded = newIssue.AdditionalInformationRuns[j + 1];
                            string value = bolded.Content.OfType<Text>().ToArray()[0].Value;

                            bool containsStuff = ContainsIssueDetailNewLogic(oldDetails, value);

                            if (containsStuff)
                            {
                                pass_items.Add(newIssue.AdditionalInformationRuns[j]);
                                pass_items.Add(newIssue.AdditionalInformationRuns[j + 1]);
                                pass_items.Add(newIssue.AdditionalInformationRuns[j + 2]);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // The run list is replaced rather than edited in place; an issue with no
                    // passing groups ends up with an empty list.
                    newIssue.AdditionalInformationRuns = pass_items;
                }
                else
                {
                    newIssue.AdditionalInformationRuns.Clear();
                }
            }
        }

        /// <summary>
        /// Applies worksheet entries to issues matched by IssueCodeId, taking the first matching
        /// Ccw. It returns every input issue in input order, as the same objects changed in place.
        /// A blanketText is checked before resolved, so an entry that has both gives a reason
        /// naming the worksheet survey rather than a fixed worksheet text.
        /// </summary>
        public static List<IssueDetail> IssueConsolidation(List<IssueDetail> issueDetails, List<Ccw> ccws, string ccwSurveyName)
        {
            var newIssueDetailsList = new List<IssueDetail>();
            foreach (var issueDetail in issueDetails)
            {
                bool ccwExists = ccws.Exists(x => x.issueCodeId == issueDetail.IssueCodeId);
                Ccw ccw = new Ccw();
                if (ccwExists) ccw = ccws.Find(x => x.issueCodeId == issueDetail.IssueCodeId);
                // Blanket mitigation: sets the reason and strikes through the middle run of each
                // group (positions 1, 4, 7 and so on). GetRemainingUnMitigated and SetIssueObj
                // then count those runs as mitigated items.
                if (ccwExists && ccw.blanketText != null)
                {
                    issueDetail.MitigationReason = string.Format("See {0}", ccwSurveyName);
                    int i = 0;
                    foreach (Run run in issueDetail.AdditionalInformationRuns)
                    {
                        if (i % 3 == 1)
                        {
                            run.SingleStrikethrough = ExtendedBoolean.True;
                            i++;
                        } else if (i == issueDetail.AdditionalInformationRuns.Count)
                            i = 0;
                        else i++;
                    }
                    newIssueDetailsList.Add(issueDetail);
                }
                else if (ccwExists && ccw.resolved)
                {
                    // Fully resolved by individual entries: same strikethrough, with the reason
                    // text chosen by whether the issue is a HIPAA issue, matching the texts
                    // SetIssueObj writes.
                    if (issueDetail is HipaaIssueDetail)
                    {
                        issueDetail.MitigationReason = "See Security Exception Worksheet";
                    }
                    else
                    {
                        issueDetail.MitigationReason = "See Compensating Control Worksheet";
                    }
                    int i = 0;
                    foreach (Run run in issueDetail.AdditionalInformationRuns)
                    {
                        if (i % 3 == 1)
                        {
                            run.SingleStrikethrough = ExtendedBoolean.True;
                            i++;
                        } else if (i == issueDetail.AdditionalInformationRuns.Count)
                            i = 0;
                        else i++;
                    }
                    newIssueDetailsList.Add(issueDetail);
                }
                else if (ccwExists && !ccw.resolved)
                {
                    // Partly resolved: x cycles through 0, 1 and 2 across each group, so only the
                    // middle run is compared with the sub-items by exact text. A match whose
                    // mitigatesText is set gets struck through, and MitigationReason stays
                    // unchanged so the issue still counts its unmitigated items.
                    int x = 0;
                    foreach (Run run in issueDetail.AdditionalInformationRuns)
                    {
                        if (x == 1)
                        {
                            string text = OfficeWordAPIUtil.TextFromRun(run);
                            bool mitigatedByCcw = ccw.subItems.Exists(m => m.subItem.Equals(text) && m.mitigatesText != null);
                            if (mitigatedByCcw) run.SingleStrikethrough = ExtendedBoolean.True;
                            x++;

                        }
                        else if (x == 2)
                            x = 0;
                        else x++;
                    }
                    newIssueDetailsList.Add(issueDetail);
                }
                else
                {
                    // No worksheet entry for this code id: the issue passes through untouched.
                    newIssueDetailsList.Add(issueDetail);
                }
            }
            return newIssueDetailsList;
        }

        /// <summary>
        /// Reads a compensating control worksheet survey where each category's first topic stands
        /// for one issue, keyed by the topic's first tag as IssueCodeId. The topic's response
        /// decides which Ccw is built, and "Valid" or any response not handled below produces none.
        /// Each category needs at least one topic and that topic at least one tag, or indexing
        /// throws.
        /// </summary>
        public static List<Ccw> GetCcwIssues(Survey.Model.Survey ccw, List<IssueDetail> issueDetails)
        {
            List<Ccw> ccwList = new List<Ccw>();

            if (ccw != null)
            {
                foreach (var category in ccw.Categories)
                {
                    if (category.Topics[0] != null)
                    {
                        var ccwIssue = category.Topics[0];
                        if (ccwIssue.Response == "Valid")
                        {
                            //nothing to do here
                            continue;
                        }
                        Ccw currentCcw = new Ccw();
                        currentCcw.issueCodeId = ccwIssue.Tags.ElementAt(0);
                        currentCcw.issueTitle = category.Name;
                        List<CcwMitigation> ccwMitigationList = new List<CcwMitigation>();
                        currentCcw.subItems = ccwMitigationList;

                        // Whole-issue mitigation: the first follow-up of the matching choice
                        // supplies blanketText. If a Review Individual Entries choice also exists,
                        // its follow-up names become sub-items with no mitigatesText, and the Ccw
                        // is kept only when there is at least one of them.
                        if (ccwIssue.Response == "Mitigated through Compensating Control")
                        {
                            Choice ccChoice = ccwIssue.Choices.Find(x => x.Label == "Mitigated through Compensating Control");
                            Topic ccFollowup = ccChoice.FollowUpTopics[0];
                            currentCcw.blanketText = ccFollowup.Response;
                            bool containsReview = ccwIssue.Choices.Exists(x => x.Label == "Review Individual Entries");
                            if (containsReview)
                            {
                                Choice ccCcwChoice = ccwIssue.Choices.Find(x => x.Label == "Review Individual Entries");
                                List<Topic> ccwSubtopics = ccCcwChoice.FollowUpTopics;
                                if (ccwSubtopics.Count > 0)
                                {
                                    foreach (Topic ccwSub in ccwSubtopics)
                                    {
                                        CcwMitigation subMitigation = new CcwMitigation();
                                        subMitigation.subItem = ccwSub.Name;
                                        ccwMitigationList.Add(subMitigation);
                                    }
                                    ccwList.Add(currentCcw);
                                }
                            }
                            else
                            {
                                // no individual review: the whole issue is mitigated and there are no sub items
                                currentCcw.resolved = true;
                                CcwMitigation noSubMitigation = new CcwMitigation();
                                noSubMitigation.subItem = "";
                                ccwMitigationList.Add(noSubMitigation);
                                ccwList.Add(currentCcw);
                            }

                        }
                        else if (ccwIssue.Response == "Review Individual Entries")
                        {
                            // Per-entry review: each follow-up topic becomes a sub-item. Its
                            // mitigatesText is the compensating control's text, a fixed
                            // false-positive text, or null when the entry is left unmitigated.
                            Choice ccwReviewChoice = ccwIssue.Choices.Find(x => x.Label == "Review Individual Entries");
                            var ccwIndividuals = ccwReviewChoice.FollowUpTopics;
                            foreach (var ccwIndividual in ccwIndividuals)
                            {
                                CcwMitigation currentCcwMitigation = new CcwMitigation();
                                currentCcwMitigation.subItem = ccwIndividual.Name;
                                if (ccwIndividual.Response == "Mitigated through Compensating Control")
                                {
                                    Topic compensatingControlTopic = SurveyHelper.GetFollowupTopics(ccwIndividual)[0];
                                    currentCcwMitigation.mitigatesText = compensatingControlTopic.Response;
                                }
                                else if (ccwIndividual.Response == "False Positive")
                                {
                                    currentCcwMitigation.mitigatesText = "This is a false positive";
                                }
                                else
                                {
                                    currentCcwMitigation.mitigatesText = null;
                                }
                                ccwMitigationList.Add(currentCcwMitigation);
                            }
                            // Resolved only when no sub-item has a null mitigatesText; an empty
                            // follow-up list also counts as resolved, since Any finds nothing.
                            currentCcw.resolved = !ccwMitigationList.Any(x => x.mitigatesText == null);
                            ccwList.Add(currentCcw);
                        }
                        else if (ccwIssue.Response == "False Positive")
                        {
                            // False positive for the whole issue: a fixed blanketText, and
                            // resolved is set whether or not a review choice exists.
                            currentCcw.blanketText = "This is a false positive";
                            Choice ccwReviewChoice = ccwIssue.Choices.Find(x => x.Label == "Review Individual Entries");
                            CcwMitigation currentCcwMitigation = new CcwMitigation();
                            if (ccwReviewChoice == null)
                            {
                                currentCcwMitigation.subItem = ccwIssue.Name;
                                currentCcwMitigation.mitigatesText = "This is a false positive";
                            }
                            else
                            {
                                var ccwIndividuals = ccwReviewChoice.FollowUpTopics;
                                foreach (var ccwIndividual in ccwIndividuals)
                                {
                                    currentCcwMitigation.subItem = ccwIndividual.Name;
                                    currentCcwMitigation.mitigatesText = "This is a false positive";
                                    ccwMitigationList.Add(currentCcwMitigation);
                                }
                            }
                            currentCcw.resolved = true;
                            ccwList.Add(currentCcw);
                        }
                    }
                }
            }

            return ccwList;
        }

        /// <summary>
        /// Finds the first survey titled with the worksheet name, builds its Ccw list and replaces
        /// issueDetailList with the consolidated list through the ref parameter. When no such
        /// survey exists, the list is left as it is. Any exception is swallowed and the ref list is
        /// then not reassigned, although IssueConsolidation may already have changed some of its
        /// IssueDetail objects.
        /// </summary>
        public static void SetMitigatedIssueDetailListUsingCcw(List<Survey.Model.Survey> surveys, ref List<IssueDetail> issueDetailList, string ccwFilenameWithoutExtension)
        {
            try
            {
                Survey.Model.Survey ccw = SurveyHelper.GetSurveysWithTitle(surveys, ccwFilenameWithoutExtension).FirstOrDefault();
                if (ccw != null)
                {
                    List<Ccw> ccwList = GetCcwIssues(ccw, issueDetailList);
                    issueDetailList = IssueConsolidation(issueDetailList, ccwList, ccwFilenameWithoutExtension);
                    
                }
            }
            catch
            {
                return;
            }
        }
    }
}
