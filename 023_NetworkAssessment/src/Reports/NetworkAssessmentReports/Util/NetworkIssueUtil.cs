/*
 * Decides which network issues appear in a report by walking every NetworkIssueType value and
 * asking Issue.HasIssue whether the assessment data shows it. Two lookups are built first:
 * exception notes from the worksheet's "Network Assessment" category keyed by first topic tag, and
 * the earlier report's issues keyed by type. For each type a fresh detail is filled from those
 * lookups before HasIssue runs, so the mitigation note and prior detail are already in place for
 * the check. GetIssueDetails adds compensating-worksheet mitigation and ordering, while the
 * client-risk entry point returns the plain enum-order list.
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Util;
using static NetworkAssessment.Issue;
using System.Linq;
#pragma warning disable IDE0011 // Add braces
#pragma warning disable IDE0018 // Inline variable declaration
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS1570 // XML comment has badly formed XML
#pragma warning disable CS1572 // XML comment has a param tag, but there is no parameter by that name
#pragma warning disable CS1573 // Parameter has no matching param tag in the XML comment (but other parameters do)
#pragma warning disable CS1587 // XML comment is not placed on a valid language element
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
#pragma warning disable CS1712 // Type parameter has no matching typeparam tag in the XML comment on type
namespace NetworkAssessment.Reports.NetworkAssessmentReports.Util
{
   public class NetworkIssueUtil
   {
      /// <summary>
      /// forNIST defaults to false and reaches both HasIssue overloads; surveys is used by HasIssue
      /// and again by the compensating-worksheet step at the end.
      /// </summary>
      public static List<IssueDetail> GetIssueDetails(AssessmentData data, List<WifiScan> wifiScans, List<IssueDetail> oldIssueList, List<Survey.Model.Survey> surveys, Survey.Model.Survey issueExceptionWorksheet, OpenVasBuilder openVasScan, string[] savedServices, ReportParameterCollection reportParameterCollection, bool forNIST = false)
      {
         List<IssueDetail> issueList = new List<IssueDetail>();
         Dictionary<string, string> issuesWithExceptions = GetIssuesWithExceptionsDict(issueExceptionWorksheet);
         Dictionary<NetworkIssueType, NetworkIssueDetail> oldIssuesDictionary = GetIssueTypeIssueDetailDict(oldIssueList);
         // Enum.GetValues yields values sorted by underlying value, so the list is built in that
         // order before the final sort.
         foreach (NetworkIssueType networkIssueType in Enum.GetValues(typeof(NetworkIssueType)))
         {
            NetworkIssueDetail nid = new NetworkIssueDetail();
            NetworkIssueDetail oldIssueDetail = null;
            SetNetworkIssueDetailIssueTypeMitigationReasonSetOldIssueDetailUsingDict(ref nid, ref oldIssueDetail, networkIssueType, issuesWithExceptions, oldIssuesDictionary);
            // When the prior report had this type, the overload taking the old detail is used;
            // otherwise the one without it, which takes the same surveys and forNIST in a
            // different parameter order.
            if (oldIssueDetail != null)
            {
               bool hasIssue = Issue.HasIssue(ref nid, data, oldIssueDetail, savedServices, reportParameterCollection, surveys, forNIST);
               if (hasIssue)
               {
                  issueList.Add(nid);
               }
            }
            else
            {
               bool hasIssue = Issue.HasIssue(ref nid, data, reportParameterCollection, surveys, forNIST, savedServices);
               if (hasIssue)
               {
                  issueList.Add(nid);
               }
            }
         }

         // Runs after every type is checked, so it sees the complete list; the list is passed by
         // ref, so the method can replace the one held here.
         IssueUtil.SetMitigatedIssueDetailListUsingCcw(surveys, ref issueList, CyberLiabilityConstants.TITLE_COMPENSATINGWORKSHEET);
         // Sorting and then reversing leaves the list in the opposite order to the one
         // IssueDetailComparer defines.
         issueList.Sort(new IssueDetailComparer());
         issueList.Reverse(); //logic inside is backwards for this so just reverse it because i don't feel like breaking it further or rewriting a billion of these
         return issueList;
      }

      /// <summary>
      /// A null worksheet gives an empty dictionary. Only categories named exactly "Network
      /// Assessment" count, and in them only topics with at least one tag and a non-empty note; the
      /// first tag becomes the key and the note the value. When two topics share a first tag the
      /// earlier one wins: tags ["A","B"] with note "n" gives {"A": "n"}, and a later topic tagged
      /// "A" is ignored. Keys are later matched against NetworkIssueType names.
      /// </summary>
      public static Dictionary<string, string> GetIssuesWithExceptionsDict(Survey.Model.Survey issueExceptionWorksheet)
      {
         Dictionary<string, string> issuesWithExceptions = new Dictionary<string, string>();
         if (issueExceptionWorksheet != null)
         {
            foreach (Category category in issueExceptionWorksheet.Categories)
            {
               if (category.Name == "Network Assessment")
               {
                  foreach (Topic topic in category.Topics)
                  {
                     if (topic.Tags.Count() > 0 && !string.IsNullOrEmpty(topic.GetNote()))
                     {
                        string name = topic.Tags[0];
                        if (!issuesWithExceptions.ContainsKey(name))
                        {
                           issuesWithExceptions.Add(name, topic.GetNote());
                        }
                     }
                  }
               }
            }
         }

         return issuesWithExceptions;
      }

      /// <summary>
      /// Null input gives an empty dictionary; entries that are not NetworkIssueDetail are skipped,
      /// and for a repeated IssueType only the first detail is kept.
      /// </summary>
      public static Dictionary<NetworkIssueType, NetworkIssueDetail> GetIssueTypeIssueDetailDict(List<IssueDetail> issueList)
      {
         Dictionary<NetworkIssueType, NetworkIssueDetail> issueDetailDict = new Dictionary<NetworkIssueType, NetworkIssueDetail>();
         if (issueList != null)
         {
            foreach (IssueDetail issueDetail in issueList)
            {
               if (!(issueDetail is NetworkIssueDetail))
               {
                  continue;
               }
               NetworkIssueDetail networkIssueDetail = (NetworkIssueDetail)issueDetail;
               if (!issueDetailDict.ContainsKey(networkIssueDetail.IssueType))
               {
                  issueDetailDict.Add(networkIssueDetail.IssueType, networkIssueDetail);
               }
            }
         }
         return issueDetailDict;
      }

      /// <summary>
      /// Unlike GetIssueDetails, always calls the HasIssue overload with the old detail, even when
      /// it is null, and passes null surveys and forNIST false; the result stays in enum order with
      /// no mitigation pass or sort.
      /// </summary>
      public static List<IssueDetail> GetIssueDetailsUsingIssuesWithExceptionsDictOldIssuesDict(Dictionary<string, string> issuesWithExceptions, Dictionary<NetworkIssueType, NetworkIssueDetail> oldIssuesDictionary, AssessmentData data, string[] savedServices, ReportParameterCollection reportParameterCollection)
      {
         List<IssueDetail> issueList = new List<IssueDetail>();
         foreach (NetworkIssueType networkIssueType in Enum.GetValues(typeof(NetworkIssueType)))
         {
            NetworkIssueDetail nid = new NetworkIssueDetail();
            NetworkIssueDetail oldIssueDetail = null;
            SetNetworkIssueDetailIssueTypeMitigationReasonSetOldIssueDetailUsingDict(ref nid, ref oldIssueDetail, networkIssueType, issuesWithExceptions, oldIssuesDictionary);
            bool hasIssue = Issue.HasIssue(ref nid, data, oldIssueDetail, savedServices, reportParameterCollection, null, false);
            if (hasIssue)
            {
               issueList.Add(nid);
            }
         }
         return issueList;
      }

      public static List<IssueDetail> GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(AssessmentData data, Survey.Model.Survey issueExceptionWorksheet, List<IssueDetail> oldIssueList, string[] savedServices, ReportParameterCollection reportParameterCollection)
      {
         Dictionary<string, string> issuesWithExceptions = GetIssuesWithExceptionsDict(issueExceptionWorksheet);
         Dictionary<NetworkIssueType, NetworkIssueDetail> oldIssuesDictionary = GetIssueTypeIssueDetailDict(oldIssueList);
         List<IssueDetail> issueList = GetIssueDetailsUsingIssuesWithExceptionsDictOldIssuesDict(issuesWithExceptions, oldIssuesDictionary, data, savedServices, reportParameterCollection);
         return issueList;
      }

      /// <summary>
      /// oldIssueDetail is assigned only when the type is in oldIssuesDictionary, otherwise the
      /// caller's value stays (null in both callers here). MitigationReason is set only when a
      /// worksheet key equals nid.IssueType.ToString() exactly; otherwise it keeps whatever a new
      /// NetworkIssueDetail starts with.
      /// </summary>
      public static void SetNetworkIssueDetailIssueTypeMitigationReasonSetOldIssueDetailUsingDict(ref NetworkIssueDetail nid, ref NetworkIssueDetail oldIssueDetail, NetworkIssueType networkIssueType, Dictionary<string, string> issuesWithExceptions, Dictionary<NetworkIssueType, NetworkIssueDetail> oldIssuesDictionary)
      {
         nid.IssueType = networkIssueType;
         if (issuesWithExceptions.ContainsKey(nid.IssueType.ToString()))
         {
            nid.MitigationReason = issuesWithExceptions[nid.IssueType.ToString()];
         }
         if (oldIssuesDictionary.ContainsKey(nid.IssueType))
         {
            oldIssueDetail = oldIssuesDictionary[nid.IssueType];
         }
      }
   }
}
