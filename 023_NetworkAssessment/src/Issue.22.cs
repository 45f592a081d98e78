/*
 * Sorts an issue's affected items into open and mitigated entries on an issue detail, using
 * answers from a compensating-control worksheet. SetIssueDetectedAndMitigatedEntries reads the
 * worksheet topic for an issue code: it either clears issueDetected for the whole issue or
 * collects the names of individually mitigated entries into mitigatedItemsDetails. The
 * AddExtraInformation overloads compare each item's string against that list. They add unmitigated
 * items as open extra information, record their strings in badItemsDetailsWithoutMitigated, add
 * mitigated items as resolved, and then add any earlier additional information that matches
 * neither list as resolved.
 */
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Overload for CyberInsuranceIssueDetail, keyed by plain strings that serve as both the
        /// displayed detail and the match key against mitigated names.
        /// </summary>
        public static void AddExtraInformationByStringsAndMitigatedIssueDetails(
            CyberInsuranceIssueDetail issueDetail,
            List<string> badStrings,
            AssessmentData ad,
            List<string> badItemsDetailsWithoutMitigated,
            List<string> mitigatedIssueDetails,
            List<string> oldAdditionalInformation)
        {
            // The first pass handles only open items; List.Contains is an exact, case-sensitive
            // match, so a mitigated name must equal the string character for character.
            foreach (string str in badStrings)
            {
                // An exception for one string is swallowed, so that entry is skipped and the loop
                // continues with the rest.
                try
                {
                    if (!mitigatedIssueDetails.Contains(str))
                    {
                        AddExtraInformation(issueDetail, str);
                        badItemsDetailsWithoutMitigated.Add(str);
                    }
                }
                catch (Exception)
                {
                }
            }
            // This pass runs only after the whole first pass, so every open entry is added before
            // any resolved one.
            foreach (string str in badStrings)
            {
                try
                {
                    if (mitigatedIssueDetails.Contains(str))
                    {
                        AddExtraInformation(issueDetail, str, resolved: true);
                    }
                }
                catch (Exception)
                {
                }
            }
            // Anything reported earlier that is no longer open or mitigated counts as fixed. For
            // example, old ["A","B"], bad ["A"] and mitigated [] add "B" as resolved. This loop
            // has no try, so exceptions here reach the caller.
            foreach (string str in oldAdditionalInformation)
            {
                // badItemsDetailsWithoutMitigated now holds the caller's entries plus the strings
                // added above, so a string found in either list is not re-added.
                if (!IssueUtil.ContainsIssueDetailNewLogic(badItemsDetailsWithoutMitigated, str) && !IssueUtil.ContainsIssueDetailNewLogic(mitigatedIssueDetails, str))
                {
                    AddExtraInformation(issueDetail, str, resolved: true);
                }
            }
        }

		/// <summary>
		/// Same three-pass logic as the CyberInsuranceIssueDetail overload, for a plain
		/// IssueDetail.
		/// </summary>
		public static void AddExtraInformationByStringsAndMitigatedIssueDetails(
					IssueDetail issueDetail,
					List<string> badStrings,
					AssessmentData ad,
					List<string> badItemsDetailsWithoutMitigated,
					List<string> mitigatedIssueDetails,
					List<string> oldAdditionalInformation)
				{
					foreach (string str in badStrings)
					{
						try
						{
							if (!mitigatedIssueDetails.Contains(str))
							{
								AddExtraInformation(issueDetail, str);
								badItemsDetailsWithoutMitigated.Add(str);
							}
						}
						catch (Exception)
						{
						}
					}
					foreach (string str in badStrings)
					{
						try
						{
							if (mitigatedIssueDetails.Contains(str))
							{
								AddExtraInformation(issueDetail, str, resolved: true);
							}
						}
						catch (Exception)
						{
						}
					}
					foreach (string str in oldAdditionalInformation)
					{
						if (!IssueUtil.ContainsIssueDetailNewLogic(badItemsDetailsWithoutMitigated, str) && !IssueUtil.ContainsIssueDetailNewLogic(mitigatedIssueDetails, str))
						{
							AddExtraInformation(issueDetail, str, resolved: true);
						}
					}
				}

        /// <summary>
        /// Computer version: each id is turned into a detail string without the OS version, and
        /// that string is the key matched against mitigatedItemsDetails.
        /// </summary>
        public static void AddExtraInformationByComputerIdsAndMitigatedIssueDetails(
            CyberInsuranceIssueDetail issueDetail,
            List<int> computerIds,
            AssessmentData ad,
            List<string> badItemsDetailsWithoutMitigated,
            List<string> mitigatedItemsDetails,
            List<string> oldAdditionalInformation)
        {
            foreach (int computerId in computerIds)
            {
                try
                {
                    // If the lookup or the string building throws, this computer is silently
                    // skipped in this pass.
                    Computer computerDetails = ad.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                    string computerExtraInformationString = GetComputerExtraInformationStringNoOsVersion(ad, computerId);
                    if (!mitigatedItemsDetails.Contains(computerExtraInformationString))
                    {
                        // The Computer object is what gets displayed, but its string form is what
                        // is recorded for the final pass over the old entries.
                        AddExtraInformation(issueDetail, computerDetails);
                        badItemsDetailsWithoutMitigated.Add(computerExtraInformationString);
                    }
                }
                catch (Exception)
                {
                }
            }
            // The details are looked up again here, so a computer that failed in the first pass
            // gets a second attempt.
            foreach (int computerId in computerIds)
            {
                try
                {
                    Computer computerDetails = ad.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                    string computerExtraInformationString = GetComputerExtraInformationStringNoOsVersion(ad, computerId);
                    if (mitigatedItemsDetails.Contains(computerExtraInformationString))
                    {
                        AddExtraInformation(issueDetail, computerDetails, resolved: true);
                    }
                }
                catch (Exception)
                {
                }
            }
            foreach (string str in oldAdditionalInformation)
            {
                if (!IssueUtil.ContainsIssueDetailNewLogic(badItemsDetailsWithoutMitigated, str) && !IssueUtil.ContainsIssueDetailNewLogic(mitigatedItemsDetails, str))
                {
                    AddExtraInformation(issueDetail, str, resolved: true);
                }
            }
        }

		/// <summary>
		/// The flag selects which string format is used as the key. It has to match the format in
		/// which mitigated names and old entries were stored, or nothing matches and every computer
		/// shows as open.
		/// </summary>
		public static void AddExtraInformationByComputerIdsAndMitigatedIssueDetails(
			IssueDetail issueDetail,
			List<int> computerIds,
			AssessmentData ad,
			List<string> badItemsDetailsWithoutMitigated,
			List<string> mitigatedItemsDetails,
			List<string> oldAdditionalInformation,			
			bool compDetailStringNewFormatIncludingWin10Version)
		{
			foreach (int computerId in computerIds)
			{
				try
				{
					Computer computerDetails = ad.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
					string computerExtraInformationString = GetComputerExtraInformationStringNoOsVersion(ad, computerId);

					// The version-free string is built first and then replaced, so both formats
					// are computed when the flag is set.
					if (compDetailStringNewFormatIncludingWin10Version)
					{
						computerExtraInformationString = GetComputerExtraInformationStringWithOsVersion(ad, computerId);
					}

					if (!mitigatedItemsDetails.Contains(computerExtraInformationString))
					{
						AddExtraInformation(issueDetail, computerDetails);
						badItemsDetailsWithoutMitigated.Add(computerExtraInformationString);
					}
				}
				catch (Exception)
				{
				}
			}
			foreach (int computerId in computerIds)
			{
				try
				{
					Computer computerDetails = ad.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
					// The key must be built the same way as in the first pass so that each
					// computer falls into exactly one of the two passes.
					string computerExtraInformationString = GetComputerExtraInformationStringNoOsVersion(ad, computerId);

					if (compDetailStringNewFormatIncludingWin10Version)
					{
						computerExtraInformationString = GetComputerExtraInformationStringWithOsVersion(ad, computerId);
					}

					if (mitigatedItemsDetails.Contains(computerExtraInformationString))
					{
						AddExtraInformation(issueDetail, computerDetails, resolved: true);
					}
				}
				catch (Exception)
				{
				}
			}
			foreach (string str in oldAdditionalInformation)
			{
				if (!IssueUtil.ContainsIssueDetailNewLogic(badItemsDetailsWithoutMitigated, str) && !IssueUtil.ContainsIssueDetailNewLogic(mitigatedItemsDetails, str))
				{
					AddExtraInformation(issueDetail, str, resolved: true);
				}
			}
		}

		/// <summary>
		/// Reads the worksheet answer for issueCodeId. It may set issueDetected to false, and it
		/// appends mitigated entry names to the caller's list, which the AddExtraInformation
		/// methods later consult.
		/// </summary>
		public static void SetIssueDetectedAndMitigatedEntries(
			Survey.Model.Survey compensatingWorksheet,
            string issueCodeId,
            ref bool issueDetected,
            List<string> mitigatedItemsDetails,
            bool dontMitigate = false)
		{
            // With no worksheet or no matching topic, both issueDetected and the list are left
            // unchanged.
            if (compensatingWorksheet == null)
				return;

            // Only the first topic with this id is used.
            var topic = SurveyHelper.GetTopicWithId(compensatingWorksheet, issueCodeId)
                              .FirstOrDefault(); 

            if (topic == null)
                return;

            // Whole-issue answers clear detection outright unless dontMitigate is set, and no
            // individual names are added.
            if (topic.Response == "False Positive")
            {
                if (!dontMitigate)
                    issueDetected = false;

            }
            else if (topic.Response == "Mitigated through Compensating Control")
            {
                if (!dontMitigate)
                    issueDetected = false;
            }
            else if (topic.Response == "Review Individual Entries")
            {                
                // Per-entry review: each follow-up topic's Name is the item string that the
                // AddExtraInformation methods compare against.
                var followUpTopic = topic.Choices.Find(x => x.Label == "Review Individual Entries");
                List<Survey.Model.Topic> list = followUpTopic.FollowUpTopics;
                foreach (Survey.Model.Topic topicFollowup in list)
                {
                    if (topicFollowup.Response == "Mitigated through Compensating Control")
                    {
                        // The Contains check keeps names unique, so repeated follow-ups or names
                        // already present are not added twice.
                        if (!mitigatedItemsDetails.Contains(topicFollowup.Name))
                            mitigatedItemsDetails.Add(topicFollowup.Name);
                    }
                    else if (topicFollowup.Response == "False Positive")
                    {
                        if (!mitigatedItemsDetails.Contains(topicFollowup.Name))
                            mitigatedItemsDetails.Add(topicFollowup.Name);
                    }
                }
                // Detection is cleared only when the follow-up count equals the list size. For
                // example, 3 follow-ups, all mitigated, into an empty list give 3 = 3. If one is
                // left unanswered, the result is 3 ≠ 2. Entries already in the caller's list or
                // duplicate names shift this count.
                if (list.Count == mitigatedItemsDetails.Count)
                {
                    if (!dontMitigate)
                        issueDetected = false;
                }
            }
        }
	}
}
