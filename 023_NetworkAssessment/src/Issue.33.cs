/*
 * Gathers report content for the partial Issue class from survey answers, Word runs and OpenVAS
 * scan results, and returns it as lists or sets of strings and runs. The run helpers all treat
 * single strikethrough as the sign of a resolved item. AdditionalInformationRunsFromTextRuns turns
 * plain runs into marked lines. SetResolvedRunsBadRuns splits an issue's runs into struck and
 * unstruck items, and SetAVASResolvedRunsBadRuns merges two such splits by text. The only shared
 * state is the class-level category passed to every localized string lookup; each method otherwise
 * works only on its arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using LumenWorks.Framework.IO.Csv;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using Utility;

using Independentsoft.Office;
namespace NetworkAssessment
{
    public partial class Issue
    {
        #region Issue Helpers

        /// <summary>
        /// Collects the upper-cased names of computers whose survey answer is "Has ePHI", with no
        /// duplicates. The survey is read either as table rows or as CI_1000 topics, depending on
        /// its layout. The first tag of each row or topic is the database id passed to
        /// GetComputers, and every key of the returned dictionary is added. Any exception yields
        /// whatever was gathered so far, never an error.
        /// </summary>
        public static List<String> GetComputersWithEphi(NetworkAssessment.SQLite.Data.AssessmentData data,
            Survey.Model.Survey computerIdentificationWorksheet)
        {
            List<String> list = new List<string>();
            try
            {
                // The layout decides where the answer lives: the sixth cell of each table row, or
                // the selected choice of each CI_1000 topic.
                bool byTable = SurveyHelper.IsSurveyTabular(computerIdentificationWorksheet);
                if (byTable)
                    foreach (Topic topic in SurveyHelper.GetTopicsWithStyle(computerIdentificationWorksheet,
                                 SurveyHelper.TopicStyle.Table))
                    {
                        if (topic.Table == null ||
                            topic.Table.Rows == null)
                            continue;
                        foreach (InformTableRow row in topic.Table.Rows)
                        {
                            // Index 5 is read below, so rows with five or fewer cells are skipped.
                            if (row.Cells == null ||
                                row.Cells.Count <= 5)
                                continue;

                            // This read is outside the inner try, so an exception here reaches the
                            // outer catch and ends the whole scan, not just this row.
                            string selection = row.Cells[5].Value.ToString();
                            if (row.Tags.Count == 0)
                                continue;
                            // A non-numeric tag or a failing lookup drops only this row; the loop
                            // goes on with the next one.
                            try
                            {
                                if ( selection != "Has ePHI" )
                                    continue;
                                // The tag is joined into the filter text, so for a tag of 42 the
                                // filter is " id = 42".
                                int tag = Convert.ToInt32(row.Tags[0]);
                                Dictionary<string, int>
                                    thisComputer = data.GetComputers(" id = " + tag);
                                // Names are compared after ToUpper, so "pc01" and "PC01" are kept
                                // once, as "PC01".
                                foreach (string value in thisComputer.Keys)
                                    if (!list.Contains(value.ToUpper()))
                                        list.Add(value.ToUpper());
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                else
                    foreach (Topic topic in SurveyHelper.GetTopicWithId(computerIdentificationWorksheet, "CI_1000"))
                    {
                        // Topics without a tag have no computer id to look up and are skipped.
                        if (topic.Tags.Count == 0)
                            continue;
                        try
                        {
                            if ( topic.GetSelectedChoice() != "Has ePHI" )
                                continue;
                            int tag = Convert.ToInt32(topic.Tags[0]);
                            Dictionary<string, int>
                                thisComputer = data.GetComputers(" id = " + tag);
                            foreach (string value in thisComputer.Keys)
                                if (!list.Contains(value.ToUpper()))
                                    list.Add(value.ToUpper());
                        }
                        catch (Exception)
                        {
                        }
                    }
            }
            catch (Exception)
            {
            }

            return list;
        }

        /// <summary>
        /// Turns each input run into one bulleted line of five runs: tab, marker symbol, two
        /// spaces, text and line break. A struck-through input gets the "52" Wingdings 2 symbol and
        /// struck text. Any other run gets the "2A" symbol and plain text. Three inputs give
        /// fifteen output runs, and an empty input gives an empty list.
        /// </summary>
        public static List<Run> AdditionalInformationRunsFromTextRuns(List<Run> additionalInfo,
            ref bool strikethrough)
        {
            // These tab, marker, space and break runs are built once, and the same instances are
            // added for every line.
            Run tab1 = new Run();
            tab1.AddTab();
            Run redAssessmentMarker = new Run();
            redAssessmentMarker.AddSymbol("2A", "Wingdings 2");
            Run greenMitigationMarker = new Run();
            greenMitigationMarker.AddSymbol("52", "Wingdings 2");
            Run lineBreak = new Run();
            lineBreak.Add(new Break());
            Run space = new Run();
            space.AddText("  ");

            List<Run> runList = new List<Run>();
            foreach (Run run in additionalInfo)
            {
                // Only the text is carried over; the new run is rebuilt from it, so strikethrough
                // is the only formatting that survives.
                string text = OfficeWordAPIUtil.TextFromRun(run);
                if (run.SingleStrikethrough == ExtendedBoolean.True)
                {
                    runList.Add(tab1);
                    runList.Add(greenMitigationMarker);
                    runList.Add(space);
                    Run strike_run = OfficeWordAPIUtil.CreateRun(text, false, false, false, true);
                    runList.Add(strike_run);
                    runList.Add(lineBreak);
                }
                else
                {
                    runList.Add(tab1);
                    runList.Add(redAssessmentMarker);
                    runList.Add(space);
                    Run run2 = OfficeWordAPIUtil.CreateRun(text, false, false, false, false);
                    runList.Add(run2);
                    runList.Add(lineBreak);
                }
            }

            return runList;
        }

        /// <summary>
        /// For each non-null issue whose code id matches exactly, replaces both ref lists with
        /// fresh lists built from that issue's runs. If no issue matches, the caller's lists are
        /// left as they were. If several match, the last one wins.
        /// </summary>
        public static void SetResolvedRunsBadRuns(List<IssueDetail> issueList, string issueCodeId,
            ref List<Run> rValueResolvedItemRuns,
            ref List<Run> rValueBadItemRuns)
        {


            foreach (IssueDetail anIssue in issueList)
                if (anIssue != null)
                    if (!String.IsNullOrEmpty(anIssue.IssueCodeId))
                        if (anIssue.IssueCodeId.Equals(issueCodeId))
                        {
                            List<Run> resolvedItemRuns = new List<Run>();
                            List<Run> badItemRuns = new List<Run>();

                            // Only indices 1, 4, 7 and so on (i % 3 == 1) are taken; a list of
                            // seven runs yields indices 1 and 4. Struck runs go to the resolved
                            // list and all others to the bad list.
                            if (anIssue.AdditionalInformationRuns != null)
                                if (anIssue.AdditionalInformationRuns.Count > 0)
                                    for (int i = 0; i < anIssue.AdditionalInformationRuns.Count; i++)
                                        if (i > 0 && i % 3 == 1)
                                            if (anIssue.AdditionalInformationRuns[i].SingleStrikethrough ==
                                                ExtendedBoolean.True)
                                                resolvedItemRuns.Add(anIssue.AdditionalInformationRuns[i]);
                                            else
                                                badItemRuns.Add(anIssue.AdditionalInformationRuns[i]);

                            rValueResolvedItemRuns = resolvedItemRuns;
                            rValueBadItemRuns = badItemRuns;
                        }
        }

        /// <summary>
        /// Checks membership by the run's text, with a case-sensitive ordinal Equals, not by object
        /// identity. An empty list gives false.
        /// </summary>
        public static bool RunListContainsRun(List<Run> list, Run doesithaverun)
        {
            foreach (Run run in list)
            {
                string l1text = OfficeWordAPIUtil.TextFromRun(run);
                string r1text = OfficeWordAPIUtil.TextFromRun(doesithaverun);
                if (l1text.Equals(r1text))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Merges the AV and AS resolved lists, and separately the bad lists, then sorts each by
        /// text. All AV runs are kept as they are, even repeated texts. An AS run is added only if
        /// no run already in the list has the same text.
        /// </summary>
        public static void SetAVASResolvedRunsBadRuns(List<Run> resolvedRunsAV,
            List<Run> badRunsAV,
            List<Run> resolvedRunsAS,
            List<Run> badRunsAS,
            ref List<Run> resolvedRunsBoth,
            ref List<Run> badRunsBoth)
        {
            List<Run> combinedResolved = new List<Run>();
            List<Run> combinedBad = new List<Run>();

            combinedResolved.AddRange(resolvedRunsAV);
            foreach (Run run1 in resolvedRunsAS)
                if (!RunListContainsRun(combinedResolved, run1))
                    combinedResolved.Add(run1);

            // OrderBy is stable, so runs with equal text keep their merged order.
            combinedResolved = combinedResolved.OrderBy(o => OfficeWordAPIUtil.TextFromRun(o)).ToList();

            combinedBad.AddRange(badRunsAV);
            foreach (Run run in badRunsAS)
                if (!RunListContainsRun(combinedBad, run))
                    combinedBad.Add(run);

            combinedBad = combinedBad.OrderBy(o => OfficeWordAPIUtil.TextFromRun(o)).ToList();

            resolvedRunsBoth = combinedResolved;
            badRunsBoth = combinedBad;
        }

        /// <summary>
        /// Adds an issue's unmitigated line items to the slide paragraphs, capped both by count and
        /// by total text length. When there are none, nothing is changed, not even the font sizes.
        /// The two ref paragraphs are only resized; new paragraphs are appended to paragraphList.
        /// </summary>
        public static void AddIssueLineItemsToIssueReviewSlide(IssueDetail issueDetail,
            ref TextParagraph issueDescriptionParagraph,
            ref TextParagraph recommendationParagraph,
            ref List<TextParagraph> paragraphList,
            int maxItems = 15)
        {
            List<string> unmitigatedAdditionStrings = IssueDetail.GetUnmitigatedAdditionalInformationStrings(issueDetail);
            if (unmitigatedAdditionStrings.Count > 0)
            {
                foreach (TextRun run in issueDescriptionParagraph.Content) run.FontSize = 20;
                foreach (TextRun run in recommendationParagraph.Content) run.FontSize = 16;
                TextParagraph blankRow =
                    OfficeWordAPIUtil.GetTextParagraph(" ", TextAlignmentType.Left, 10, false, false, false);
                paragraphList.Add(blankRow);

                int unmitigatedAdditionRunCount = unmitigatedAdditionStrings.Count;
                List<string> unmitigatedAdditionStrings2 = new List<string>();
                unmitigatedAdditionStrings2.AddRange(unmitigatedAdditionStrings);

                int rawCount = 0;
                int itemCount = 0;

                // Shrinks maxItems to the item that pushes the running length past 1000
                // characters. For lengths 400, 400 and 300 the total reaches 1100 at the third
                // item, so maxItems becomes 3. The loop also stops at the original maxItems.
                foreach (string s in unmitigatedAdditionStrings2)
                {
                    rawCount += s.Length;
                    itemCount++;
                    if (rawCount > 1000)
                    {
                        maxItems = itemCount;
                        break;
                    }
                    if (itemCount == maxItems) break;
                }

                if (unmitigatedAdditionStrings2.Count > maxItems)
                    unmitigatedAdditionStrings2 =
                        unmitigatedAdditionStrings2.Take(maxItems).ToList();


                foreach (string s in unmitigatedAdditionStrings2)
                {
                    TextParagraph textParagraph =
                        OfficeWordAPIUtil.GetTextParagraph(s, TextAlignmentType.Left, 10, false, false, false);
                    textParagraph.Level = TextIndentLevelType.IndentLevel4;
                    paragraphList.Add(textParagraph);
                }

                // A note and a blank row are added only when items were cut. The same blankRow
                // instance is added twice.
                if (unmitigatedAdditionRunCount > maxItems)
                {
                    paragraphList.Add(blankRow);
                    string moreLabel;
                    // At exactly 15 a fixed "First 15 of" string is used. Any other cap is built
                    // from separate "First" and "of" strings around the number.
                    if (maxItems == 15)
                        moreLabel = IL8NHelper._getstring(category, "S1363", "First 15 of ") + unmitigatedAdditionRunCount +
                                    IL8NHelper._getstring(category, "S1364", " displayed. See Management Plan for full list.");
                    else
                        moreLabel = IL8NHelper._getstring(category, "S1366", "First") + " " + maxItems + " " + IL8NHelper._getstring(category, "S1367", "of") + " " +
                                    unmitigatedAdditionRunCount +
                                    IL8NHelper._getstring(category, "S1364", " displayed. See Management Plan for full list.");
                    TextParagraph moreParagraph =
                        OfficeWordAPIUtil.GetTextParagraph(moreLabel, TextAlignmentType.Left, 10, false, false, false);
                    paragraphList.Add(moreParagraph);
                }
            }
        }

        #endregion


        #region VulnerabilityScanSlide

        /// <summary>
        /// Returns one "Name / CVSS / IP" string per external NVT that has at least one high issue,
        /// across all scans. A null builder or one with no scans gives an empty set. The cast
        /// throws InvalidCastException if the builder is not an OpenVas7Builder.
        /// </summary>
        public static HashSet<String> ExternalVulCritical(OpenVasBuilder openVasBuilder)
        {
            HashSet<String> externalVulCriticalHashSet = new HashSet<string>();
            if (openVasBuilder != null)
                if (openVasBuilder.HasScans())
                    foreach (OpenVas7Scan scan in ((OpenVas7Builder) openVasBuilder).GetScans())
                        foreach (OpenVas7Nvt nvtListItem in scan.nvtList)
                            if (nvtListItem.issuesHigh > 0)
                                IfNotInHashSetAddNvtNameCvssIp(ref externalVulCriticalHashSet, nvtListItem, scan);
            return externalVulCriticalHashSet;
        }

        /// <summary>
        /// Same as ExternalVulCritical but keyed on medium issues. An NVT with both high and medium
        /// issues appears in both sets.
        /// </summary>
        public static HashSet<String> ExternalVulMedium(OpenVasBuilder openVasBuilder)
        {
            HashSet<String> externalVulMediumHashSet = new HashSet<string>();
            if (openVasBuilder != null)
                if (openVasBuilder.HasScans())
                    foreach (OpenVas7Scan scan in ((OpenVas7Builder) openVasBuilder).GetScans())
                        foreach (OpenVas7Nvt nvtListItem in scan.nvtList)
                            if (nvtListItem.issuesMedium > 0)
                                IfNotInHashSetAddNvtNameCvssIp(ref externalVulMediumHashSet, nvtListItem, scan);
            return externalVulMediumHashSet;
        }

        /// <summary>
        /// Internal counterpart of ExternalVulCritical, taking the scan list directly. A null list
        /// gives an empty set.
        /// </summary>
        public static HashSet<String> InternalVulCritical(List<OpenVas7Scan> internalScans)
        {
            HashSet<String> internalVulCriticalHashSet = new HashSet<string>();
            if (internalScans != null)
                foreach (OpenVas7Scan scan in internalScans)
                    foreach (OpenVas7Nvt nvtListItem in scan.nvtList)
                        if (nvtListItem.issuesHigh > 0)
                            IfNotInHashSetAddNvtNameCvssIp(ref internalVulCriticalHashSet, nvtListItem, scan);
            return internalVulCriticalHashSet;
        }

        /// <summary>
        /// Internal counterpart of ExternalVulMedium. A null list gives an empty set.
        /// </summary>
        public static HashSet<String> InternalVulMedium(List<OpenVas7Scan> internalScans)
        {
            HashSet<String> internalVulMediumHashSet = new HashSet<string>();
            if (internalScans != null)
                foreach (OpenVas7Scan scan in internalScans)
                    foreach (OpenVas7Nvt nvtListItem in scan.nvtList)
                        if (nvtListItem.issuesMedium > 0)
                            IfNotInHashSetAddNvtNameCvssIp(ref internalVulMediumHashSet, nvtListItem, scan);
            return internalVulMediumHashSet;
        }

        #endregion

        #region Utility

        /// <summary>
        /// False for both a null array and an empty one.
        /// </summary>
        public static bool HasInternalScans(OpenVas7Scan[] scans)
        {
            return scans != null && scans.Length != 0;
        }

        /// <summary>
        /// Adds the entry only if no equal string is present, and ignores a null list.
        /// </summary>
        public static void IfNotInListAdd(ref List<string> list, string entryToAdd)
        {
            if (list != null)
                if (!list.Contains(entryToAdd))
                    list.Add(entryToAdd);
        }

        /// <summary>
        /// Builds the line as "Name: {nvtName} / CVSS: {highestCvss} / IP: {ip}". The HashSet
        /// discards an identical line, so the same NVT on the same IP is kept once. A null set is
        /// ignored.
        /// </summary>
        public static void IfNotInHashSetAddNvtNameCvssIp(ref HashSet<String> hashSet, OpenVas7Nvt nvtItem,
            OpenVas7Scan openVas)
        {
            if (hashSet != null) hashSet.Add("Name: " + nvtItem.nvtName + " / CVSS: " + nvtItem.highestCvss +
                                             " / IP: " + openVas.ip);
        }

        #endregion
        
        #region ProjectPlanSlides


        /// <summary>
        /// This and the two methods below look up localized text under the class-level category,
        /// passing the English text as the third argument.
        /// </summary>
        public static string GetTitleComputerNotLoggedIn30Days()
        {
            return IL8NHelper._getstring(category, "S95", "Inactive Enabled Computers" );
        }

        public static string GetRecommendationComputerNotLoggedIn30Days()
        {
            return IL8NHelper._getstring(category, "S96", "Investigate the list of inactive enabled computers and determine if they should be removed from Active Directory, rejoined to the network, logged into by authorized users, or powered on.");
        }

        public static string GetIssueComputerNotLoggedIn30Days()
        {
            return IL8NHelper._getstring(category, "S97", "Enabled Computers managed by Active Directory have not checked in during the past 30 days.");
        }
        #endregion
    }
}
