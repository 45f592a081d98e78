/*
 * Turns a list of issues into compensating-control worksheet categories, one per issue whose code
 * id does not contain "NoCCW". Each category holds a single topic for marking the issue Valid
 * (preselected), False Positive, or Mitigated through Compensating Control. When the issue has
 * additional information runs, the topic also offers Review Individual Entries. Category
 * instructions are built from the issue's Cfr by the first of the UKGDPR, CMMC or NIST flags that
 * is set, or from the issue text alone. The mitigation choice carries a free-form follow-up topic.
 * The review choice carries one follow-up topic per vulnerability name read from the runs, each
 * with its own mitigation follow-up. Section numbers nest as n, n.1, n.1.1, and follow-up Ids join
 * issue code id, name and role with "~~".
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using static NetworkAssessment.Survey.Util.SurveyHelper;

namespace NetworkAssessment.Survey.Builders.Shared
{
    /// <summary>
    /// The method is virtual so a derived builder can replace how categories are produced.
    /// </summary>
    public class CompensatingControlWorksheetBuilder
    {
        /// <param name="isTenantWorksheet">The worksheet of a Microsoft cloud tenant, whose issues come from its cloud
        /// data; its categories are built as those of the other worksheets.</param>
        public virtual List<Category> GetCompensatingCategories(List<IssueDetail> AllIssues, bool OmitCategoryInstructions = false, bool UKGDPR = false, bool CMMC=false, bool NIST = false, bool populateTopicRecommendation = false, bool isTenantWorksheet = false)
        {
            List<Category> categories = new List<Category>();
            int categoryNum = 1;
            // categoryNum advances only for issues that are kept, so section numbers stay
            // consecutive.
            foreach (IssueDetail z in AllIssues)
            {
                if (z!=null)
                {
                    if(!string.IsNullOrEmpty(z.IssueCodeId))
                    {
                        // Skipped issues never reach the increment below, so they use no section
                        // number.
                        if(z.IssueCodeId.Contains("NoCCW"))
                        {
                            continue;
                        }
                    }
                }
                Category c = new Category() { Name = z.Title, Id = z.IssueCodeId, Enabled = true};
                if(!OmitCategoryInstructions)
                {
                    if (UKGDPR)
                    {
                        // The Cfr is split on '-'; for an ISO 27001 reference the first two pieces
                        // are rejoined. For example, "ISO 27001-A.9-Access" gives "ISO 27001-A.9-
                        // " plus the issue, while "Article 5-Principles" gives "ARTICLE 5- " plus
                        // the issue.
                        List<string> cfrSplit = z.Cfr.Split('-').ToList<string>();
                        string cfrName = "";
                        if (cfrSplit[0].Contains("ISO 27001"))
                        {
                            cfrName = cfrSplit[0] + "-"+cfrSplit[1];
                        }
                        else
                        {
                            cfrName = cfrSplit[0];
                        }
                        if (cfrName.Contains("ISO 27001") && !cfrName.Contains("-"))
                            c.Instructions = cfrName.ToUpper() + " - " + z.Issue;
                        else
                            c.Instructions = cfrName.ToUpper() + "- " + z.Issue;
                    }
                    else if (CMMC)
                    {
                        // Only the text before the first ':' is kept, e.g. "AC.1.001:Limit access"
                        // gives "CMMC Control AC.1.001 - " plus the issue; a Cfr without ':' is
                        // used whole.
                        string[] cmmcNum = z.Cfr.Split(':');
                        String numFirstPart = cmmcNum[0];
                        c.Instructions = "CMMC Control "+ numFirstPart + " - " + z.Issue;
                    }
                    else if (NIST)
                    {
                        // For NIST issue-type ids, a control prefix is added only when the Cfr
                        // contains ':'. Other issues use the whole Cfr as the control, and fall
                        // back to the bare issue text when Cfr is empty.
                        if (z.IssueCodeId.Contains("NistIssueType"))
                        {
                            if (!string.IsNullOrEmpty(z.Cfr) && z.Cfr.Contains(":"))
                            {
                                string[] nistNum = z.Cfr.Split(':');
                                String numFirstPart = nistNum[0];
                                c.Instructions = "Control: " + numFirstPart + " - " + z.Issue;
                            }
                            else
                            {
                                c.Instructions = z.Issue;
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(z.Cfr))
                            {
                                c.Instructions = "Control: " + z.Cfr + " - " + z.Issue;
                            }
                            else
                            {
                                c.Instructions = z.Issue;
                            }
                        }
                    }
                    else
                        c.Instructions = z.Issue;
                }
                // The section number is set even when instructions are omitted, because the topic
                // and follow-up numbers below are derived from it.
                c.SectionNumber = categoryNum.ToString();

                Topic topic = new Topic();
                topic.Name = z.Title;
                if (populateTopicRecommendation)
                {
                    topic.Recommendation = z.Recommendation;
                }

                topic.Instructions = "Please confirm that the issue is either valid(default), a false positive, or mitigated through a compensating control.";
                topic.IsMandatory = false;
                topic.Style = SurveyHelper.TopicStyle.MultipleChoice;
                // The issue code id is both the topic's tag and its Id, which links the answer to
                // its issue.
                topic.Tags.Add(z.IssueCodeId);
                topic.SectionNumber = c.SectionNumber + ".1";
                topic.Id = z.IssueCodeId;

                Choice valid = new Choice();
                valid.Label = "Valid";
                valid.Selected = true;

                Choice falsePositive = new Choice();
                falsePositive.Label = "False Positive";

                Choice compensatingControl = new Choice();
                compensatingControl.Label = "Mitigated through Compensating Control";

                Choice reviewEntries = new Choice();
                reviewEntries.Label = "Review Individual Entries";

                // create the free form response to it, if they choose the multiple choice "CompensatingControl"
                Topic compensatingControlFollowUpTopic = new Topic();
                compensatingControlFollowUpTopic.Name = "Enter Compensating Control";
                compensatingControlFollowUpTopic.IsMandatory = false;
                compensatingControlFollowUpTopic.Style = SurveyHelper.TopicStyle.FreeForm;
                compensatingControlFollowUpTopic.Id = z.IssueCodeId + "~~" + z.Title + "~~mitigateFollowUpTopic"; //format this way so it automatically is able 
                                                                                                                  //to transfer into the correct controlMitigations object as it is populated
                compensatingControlFollowUpTopic.Instructions = "";
                // The mitigation follow-up is numbered beneath the main topic, e.g. "3.1.1" for
                // the third category.
                compensatingControlFollowUpTopic.SectionNumber = topic.SectionNumber + ".1";
                
                compensatingControl.FollowUpTopics.Add(compensatingControlFollowUpTopic);

                // The counter x cycles 0, 1, 2 over the runs, so only runs at positions 1, 4, 7
                // and so on are read for vulnerability names. Tracing it: run 0 takes x to 1, run
                // 1 is read and takes x to 2, run 2 resets x to 0, and run 4 is the next one read.
                int x = 0;
                int topicNum = 1;
                if (z.AdditionalInformationRuns != null && z.AdditionalInformationRuns.Count> 0)
                {
                    foreach (Independentsoft.Office.Word.Run r in z.AdditionalInformationRuns)
                    {
                        if (x == 1) //modifies this code to get the vulnerability names for individual vulnerabilities
                        {
                            Run run = r;
                            string vulName ="";
                            foreach (var item in run.GetContentElements())
                            {
                                Type t = item.GetType();
                                string typename = t.ToString();
                                // Every Text element with a value in a read run becomes its own
                                // review topic; elements of other types and null values are passed
                                // over.
                                if (item is Independentsoft.Office.Word.Text)
                                {
                                    Text text = (Text)item;
                                    if (text.Value == null)
                                    {
                                        continue;
                                    }
                                    vulName = text.Value;

                                    Topic t1 = new Topic();
                                    t1.Name = vulName;
                                    t1.IsMandatory = false;
                                    t1.Style = SurveyHelper.TopicStyle.MultipleChoice;
                                    // The Id carries the issue code id and the vulnerability name,
                                    // so each entry's answer can be matched to its issue and
                                    // vulnerability.
                                    t1.Id = z.IssueCodeId + "~~" + vulName + "~~reviewFollowUpTopic";
                                    t1.Instructions = "";
                                    // topicNum restarts at 1 for each issue, so review topics are
                                    // numbered n.1.1, n.1.2 and so on under the main topic.
                                    t1.SectionNumber = topic.SectionNumber + "." + topicNum.ToString();
                                    topicNum++;

                                    Choice c1 = new Choice();
                                    c1.Label = "Valid";
                                    c1.Selected = true;

                                    Choice c3 = new Choice();
                                    c3.Label = "Mitigated through Compensating Control";

                                    Choice c2 = new Choice();
                                    c2.Label = "False Positive";

                                    Topic followUpCompensatingControlTopic = new Topic();
                                    followUpCompensatingControlTopic.Name = "Enter Compensating Control";
                                    followUpCompensatingControlTopic.IsMandatory = false;
                                    followUpCompensatingControlTopic.Style = SurveyHelper.TopicStyle.FreeForm;
                                    followUpCompensatingControlTopic.Id = z.IssueCodeId + "~~" + vulName + "~~reviewMitigateFollowUpTopic";
                                    followUpCompensatingControlTopic.Instructions = "";
                                    followUpCompensatingControlTopic.SectionNumber = t1.SectionNumber + ".1";

                                    c3.FollowUpTopics.Add(followUpCompensatingControlTopic);

                                    // Each review topic offers Valid, False Positive and Mitigated
                                    // in that order, with Valid preselected and its label stored
                                    // as the response.
                                    t1.Choices.Add(c1);
                                    t1.Choices.Add(c2);
                                    t1.Choices.Add(c3);
                                    t1.SelectedChoice = c1;
                                    t1.Response = t1.SelectedChoice.Label;
                                    reviewEntries.FollowUpTopics.Add(t1);
                                }
                            }
                            x++;
                        }
                        else if (x == 2)
                        {
                            x = 0; //resests us for the next potentially desired vulnerability name to review
                        }
                        else
                            x++;
                    }

                    // With runs present, the review choice is offered even if no names were read
                    // from them, in which case it has no follow-ups. The final choice order is
                    // Mitigated, Review, Valid, False Positive.
                    topic.Choices.Add(compensatingControl);
                    topic.Choices.Add(reviewEntries);
                }
                else //there were no additional information runs to check
                {
                    // Without runs, the choice order becomes Mitigated, Valid, False Positive.
                    topic.Choices.Add(compensatingControl);
                }

                topic.Choices.Add(valid);
                // Valid is the default selection, and its label is copied into Response so the
                // stored answer matches it.
                topic.SelectedChoice = valid;
                topic.Response = topic.SelectedChoice.Label;
                topic.Choices.Add(falsePositive);
                c.Topics.Add(topic);
                
                categoryNum++;

                if (c.Topics != null && c.Topics.Count > 0)
                {
                    categories.Add(c);
                }
            }

            return categories;
        }
    }
}
