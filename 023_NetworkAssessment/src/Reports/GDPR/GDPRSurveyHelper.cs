/*
 * Reads completed questionnaire worksheets and the assessment and security scan data, and turns
 * them into dictionaries, lists and pass/fail flags for a compliance report. The constructor picks
 * eight worksheets out of the supplied survey list by title and stores the scan data. The two scan
 * data fields are static, so every instance reads whatever the most recent constructor call
 * supplied. Most survey methods fetch one category by id from a worksheet, walk its topics or
 * table rows in order, and either return the raw answers or compare them with fixed texts such as
 * Yes or True. Check methods usually call the matching extraction method first, so both read the
 * same rows in the same order. A separate group queries the assessment database and the security
 * scan for computers, users, policy settings and ports.
 */
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Policy;
using Utility;
using SurveyCategory = NetworkAssessment.Survey.Model.Category;
using SurveyTopic = NetworkAssessment.Survey.Model.Topic;

namespace NetworkAssessment.Reports.GDPR
{
    /// <summary>
    /// Most methods index into lists with [0] or read fixed positions without checking the size
    /// first. An instance built in tolerant mode over an incomplete survey set can therefore throw
    /// ArgumentOutOfRangeException from calls that succeed on a complete set.
    /// </summary>
    public class GDPRSurveyHelper
    {
        /// <summary>
        /// The complete survey list handed to the constructor. Lookups through
        /// GetSurveyCategoryTopic search this list by survey Name rather than reading the eight
        /// worksheet fields, so those lookups do not depend on which branch of the constructor ran.
        /// </summary>
        private List<Survey.Model.Survey> survey;
        /// <summary>
        /// Static, so building a second helper replaces the security scan that every existing
        /// instance reads. The password policy, listening port, audit policy, URL and screensaver
        /// methods all read through this field.
        /// </summary>
        public static SecurityAssessment securityScanData;
        /// <summary>
        /// Also static. IsWorkGroup, the user queries, the endpoint product checks and the port and
        /// default password queries all reach the database through this field, so it must be set
        /// before any of them runs.
        /// </summary>
        public static SQLite.Data.AssessmentData assessmentScanData;

        /// <summary>
        /// Replaces the caller's worksheet variable with the first survey whose title matches,
        /// passed by reference so that the constructor can target each field in turn.
        /// </summary>
        public void SafelyOverwriteGDPRSurvey(ref NetworkAssessment.Survey.Model.Survey surveyToModify, string surveyName)
        {
            // Reads the instance list, so the constructor assigns this.survey before the first
            // call.
            List<Survey.Model.Survey> templist = SurveyHelper.GetSurveysWithTitle(survey, surveyName);
            // With no match the caller's variable keeps the value it already had. With several
            // matches the first one returned wins and the rest are ignored.
            if (templist.Count > 0)
            {
                surveyToModify = templist[0];
            }
        }
        /// <summary>
        /// Each worksheet field starts as an empty survey. In tolerant mode a missing title
        /// therefore leaves an object with no categories rather than null, and only the methods
        /// that index its categories throw.
        /// </summary>
        public Survey.Model.Survey GDPRComplianceQuestionnaire = new Survey.Model.Survey();
        public Survey.Model.Survey ISO27001ComplianceQuestionnaire = new Survey.Model.Survey();
        public Survey.Model.Survey AssetInv = new Survey.Model.Survey();
        public Survey.Model.Survey UserReview = new Survey.Model.Survey();
        public Survey.Model.Survey SiteWalkthrough = new Survey.Model.Survey();
        public Survey.Model.Survey Compensating = new Survey.Model.Survey();
        public Survey.Model.Survey ExternalPort = new Survey.Model.Survey();
        public Survey.Model.Survey PersonalData = new Survey.Model.Survey();
        /// <summary>
        /// Set by IsWorkGroup during construction. When true, the generic-account check also
        /// examines local accounts as well as domain users.
        /// </summary>
        public bool isWorkGroup = false;
        /// <summary>
        /// Both scan lists stay null unless the constructor assigns them. The vulnerability list
        /// methods at the end enumerate them without a null test.
        /// </summary>
        public List<OpenVas7Scan> internalScanList = null;
        public List<OpenVas7Scan> externalScansList = null;

        /// <summary>
        /// The final flag chooses between two modes. With the flag set, missing worksheets are
        /// tolerated: each field keeps the empty survey created here, and any exception is logged
        /// and swallowed. Without it every worksheet must exist, because indexing [0] on an empty
        /// lookup result throws, and that is turned into an ArgumentException naming the missing
        /// title. In both modes the static scan data is overwritten for all instances.
        /// </summary>
        public GDPRSurveyHelper(List<Survey.Model.Survey> survey, SecurityAssessment sData, SQLite.Data.AssessmentData aData, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> externalScans, bool forBrivolorSnapshotReport = false)
        {
            if (forBrivolorSnapshotReport)
            {
                try
                {
                    this.survey = survey;
                    // Assigned before IsWorkGroup runs below, because that method reads the
                    // assessment database through this static field.
                    securityScanData = sData;
                    assessmentScanData = aData;
                    internalScanList = internalScans;
                    externalScansList = externalScans;
                    GDPRComplianceQuestionnaire = new Survey.Model.Survey();
                    ISO27001ComplianceQuestionnaire = new Survey.Model.Survey();
                    AssetInv = new Survey.Model.Survey();
                    UserReview = new Survey.Model.Survey();
                    SiteWalkthrough = new Survey.Model.Survey();
                    Compensating = new Survey.Model.Survey();
                    ExternalPort = new Survey.Model.Survey();
                    PersonalData = new Survey.Model.Survey();
                    this.isWorkGroup = IsWorkGroup();
                    // Each call leaves its field as the fresh empty survey from the lines above
                    // when the title is absent. A later report then sees an empty worksheet
                    // instead of an error.
                    SafelyOverwriteGDPRSurvey(ref GDPRComplianceQuestionnaire, GdprConstants.TITLE_COMPLIANCEWORKSHEET);
                    SafelyOverwriteGDPRSurvey(ref ISO27001ComplianceQuestionnaire, GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE);
                    SafelyOverwriteGDPRSurvey(ref AssetInv, GdprConstants.TITLE_ASSETINVENTORYWORKSHEET);
                    SafelyOverwriteGDPRSurvey(ref UserReview, GdprConstants.TITLE_USERACCESSREVIEWWORKSHEET);
                    SafelyOverwriteGDPRSurvey(ref SiteWalkthrough, GdprConstants.TITLE_SITEWALKTHROUGHCHECKLIST);
                    SafelyOverwriteGDPRSurvey(ref Compensating, GdprConstants.TITLE_COMPENSATINGWORKSHEET);
                    SafelyOverwriteGDPRSurvey(ref ExternalPort, GdprConstants.TITLE_EXTERNALPORTUSEWORKSHEET);
                    SafelyOverwriteGDPRSurvey(ref PersonalData, GdprConstants.TITLE_PERSONALDATASCANSYSTEMSELECTIONWORKSHEET);
                    this.isWorkGroup = IsWorkGroup();
                }
                catch (Exception e)
                {
                    ReportLogger.Log(e.Message);
                }
            }
            else
            {
                // Holds the title being fetched at each step, so the catch below can report which
                // worksheet was missing. For example, a failure during the asset inventory lookup
                // reports the asset inventory title.
                string sTemp = "";
                try
                {
                    this.survey = survey;
                    securityScanData = sData;
                    assessmentScanData = aData;
                    internalScanList = internalScans;
                    externalScansList = externalScans;
                    sTemp = GdprConstants.TITLE_COMPLIANCEWORKSHEET;
                    // Indexing [0] throws ArgumentOutOfRangeException when no survey carries this
                    // title, and the catch below converts it into the missing-survey error.
                    this.GDPRComplianceQuestionnaire = SurveyHelper.GetSurveysWithTitle(survey, GdprConstants.TITLE_COMPLIANCEWORKSHEET)[0];
                    sTemp = GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE;
                    ISO27001ComplianceQuestionnaire = SurveyHelper.GetSurveysWithTitle(survey, GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE)[0];
                    sTemp = GdprConstants.TITLE_ASSETINVENTORYWORKSHEET;
                    AssetInv = SurveyHelper.GetSurveysWithTitle(survey, GdprConstants.TITLE_ASSETINVENTORYWORKSHEET)[0];
                    sTemp = GdprConstants.TITLE_USERACCESSREVIEWWORKSHEET;
                    UserReview = SurveyHelper.GetSurveysWithTitle(survey, GdprConstants.TITLE_USERACCESSREVIEWWORKSHEET)[0];
                    sTemp = GdprConstants.TITLE_SITEWALKTHROUGHCHECKLIST;
                    SiteWalkthrough = SurveyHelper.GetSurveysWithTitle(survey, GdprConstants.TITLE_SITEWALKTHROUGHCHECKLIST)[0];
                    sTemp = GdprConstants.TITLE_COMPENSATINGWORKSHEET;
                    Compensating = SurveyHelper.GetSurveysWithTitle(survey, GdprConstants.TITLE_COMPENSATINGWORKSHEET)[0];
                    sTemp = GdprConstants.TITLE_EXTERNALPORTUSEWORKSHEET;
                    ExternalPort = SurveyHelper.GetSurveysWithTitle(survey, GdprConstants.TITLE_EXTERNALPORTUSEWORKSHEET)[0];
                    sTemp = GdprConstants.TITLE_PERSONALDATASCANSYSTEMSELECTIONWORKSHEET;
                    PersonalData = SurveyHelper.GetSurveysWithTitle(survey, GdprConstants.TITLE_PERSONALDATASCANSYSTEMSELECTIONWORKSHEET)[0];
                    // IsWorkGroup catches its own errors and returns false, so it cannot trigger
                    // the missing-survey message.
                    this.isWorkGroup = IsWorkGroup();
                }
                catch (Exception e)
                {
                    // The original message is only logged. The thrown ArgumentException carries
                    // just the title and no inner exception, so callers learn which worksheet was
                    // missing but not the underlying error.
                    ReportLogger.Log(e.Message);
                    throw new ArgumentException("Missing Survey: " + sTemp);
                }
            }

        }

        /// <summary>
        /// Reads the stored collection arguments from collectionDetails and reports whether they
        /// contain the text NoDomain, compared case-sensitively. Each row overwrites the flag, so
        /// with several rows only the last one decides. No rows, or any exception such as a null
        /// static database field, gives false.
        /// </summary>
        public bool IsWorkGroup()
        {
            try
            {
                bool isWG = false;
                DataTable table = new DataTable();
                assessmentScanData.db.GetDataTable("select value from collectionDetails where property='args' ", ref table);
                foreach (DataRow row in table.Rows)
                {
                    string s = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "value");
                    isWG = s.Contains("NoDomain");
                }
                return isWG;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A static search in three levels, each by exact, case-sensitive Equals: first the survey
        /// by Name, then the category by Id, then the topic by Id. It returns null as soon as any
        /// level fails. Besides a category's own topics it also searches follow-up topics, but only
        /// those under the choice currently selected in each topic. A topic hidden behind an
        /// unselected answer is not found even when it carries the wanted id.
        /// </summary>
        public static Survey.Model.Topic GetSurveyCategoryTopic(string surveyName, string categoryId, string topicId, List<Survey.Model.Survey> surveys)
        {
            Survey.Model.Survey survey = null;
            Survey.Model.Category category = null;
            Survey.Model.Topic topic = null;
            
            //find survey
            foreach (Survey.Model.Survey s in surveys)
            {
                // Every survey needs a non-null Name, since Equals is called on it. The first
                // survey with a matching name is used even if later ones also match.
                if (s.Name.Equals(surveyName))
                {
                    survey = s;
                    break;
                }
            }
            //find category
            if (survey != null)
            {
                foreach (Survey.Model.Category c in survey.Categories)
                {
                    if (c.Id.Equals(categoryId))
                    {
                        category = c;
                        break;
                    }
                }
            }
            //find topic
            if (category != null)
            {
                foreach (Survey.Model.Topic t in category.Topics)
                {
                    // A topic's own id is compared before its selected choice is explored, so a
                    // direct hit in the category wins over any follow-up with the same id.
                    if (t.Id.Equals(topicId))
                    {
                        topic = t;
                        break;
                    }
                    else //Check all choices to see if any of them have follow-up topics pertaining to the search
                    {
                        if (t.Choices != null)//Checking if the topic has any choices
                        {
                            foreach (Survey.Model.Choice c in t.Choices)
                            {
                                // Only the choice whose Label equals the recorded Response is
                                // explored. An unanswered topic has no matching choice, so its
                                // follow-ups are skipped.
                                if (t.Response == c.Label)//checking to see if this choice was selected
                                {
                                    if (c.FollowUpTopics != null)//Checking if this choice has follow-up topics
                                    {
                                        foreach (Survey.Model.Topic followUpTopic in c.FollowUpTopics)
                                        {
                                            if (followUpTopic.Id.Equals(topicId))
                                            {
                                                topic = followUpTopic;
                                                break;
                                            }
                                            else //If none of the follow up topics had the id, look for nested follow-up topics and investigate those
                                            {
                                                // Descends into deeper levels of follow-ups. A null
                                                // result only means this branch held no match, so
                                                // the loop goes on to the next follow-up. The
                                                // assignment also resets topic to null between
                                                // attempts, which keeps the check below accurate.
                                                topic = checkFollowUp(followUpTopic, topicId);
                                                if (topic != null)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    // Stops after the selected choice whether or not its branch
                                    // held the topic, so further choices with the same label are
                                    // never examined here.
                                    break;
                                }
                            }
                        }
                    }
                    // Ends the topic loop as soon as either the direct comparison or the follow-up
                    // search succeeded.
                    if (topic != null)
                    {
                        break;
                    }
                }
            }

            return topic;
        }
        /// <summary>
        /// A recursive depth-first search under the selected choice of the given topic. It returns
        /// the first follow-up at any depth whose Id equals topicId, or null. Unlike the caller it
        /// has no null guards: the topic needs a non-null Choices list and the selected choice a
        /// non-null FollowUpTopics list. Example: a topic answered Yes whose Yes choice holds F1,
        /// and F1's selected choice holds F2 with the wanted id. The loop checks F1, recurses into
        /// F1, and returns F2.
        /// </summary>
        public static Survey.Model.Topic checkFollowUp(Survey.Model.Topic topic, string topicId)
        {
            string response = topic.Response;
            Survey.Model.Topic foundTopic = null;
            foreach (NetworkAssessment.Survey.Model.Choice ch in topic.Choices)
            {
                // Every choice carrying the selected label is visited, because this loop does not
                // break after the first one. foundTopic changes only when a branch finds a match.
                if (response == ch.Label)
                {
                    if (ch.FollowUpTopics.Count > 0)
                    {
                        foreach (NetworkAssessment.Survey.Model.Topic followUpTopicLevel2 in ch.FollowUpTopics)
                        {
                            if (followUpTopicLevel2.Id.Equals(topicId))
                            {
                                foundTopic = followUpTopicLevel2;
                                break;
                            }
                            else
                            {
                                Survey.Model.Topic nestedTopic = checkFollowUp(followUpTopicLevel2, topicId);
                                if (nestedTopic != null)
                                {
                                    foundTopic = nestedTopic;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return foundTopic;
        }

        /// <summary>
        /// Turns every topic of category gdpr1 into a name → response entry. Indexing [0] throws
        /// when the category is absent, and Add throws when two topics share a name. The check
        /// methods read these entries by position with ElementAt, so they rely on the entries
        /// keeping the order in which the topics were added.
        /// </summary>
        public Dictionary<string, string> GDPRComplianceQuestionnaire_Data_Protection_Officer()
        {
            SurveyCategory category = SurveyHelper.GetCategoryWithId(GDPRComplianceQuestionnaire, "gdpr1")[0];
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (SurveyTopic topic in category.Topics)
            {
                result.Add(topic.Name, topic.Response);
            }
            return result;
        }

        /// <summary>
        /// Same name → response shape for category gdpr2. The principle checks below compare each
        /// value with Yes or No.
        /// </summary>
        public Dictionary<string, string> GDPRComplianceQuestionnaire_Principles_Relating()
        {
            SurveyCategory category = SurveyHelper.GetCategoryWithId(GDPRComplianceQuestionnaire, "gdpr2")[0];
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (SurveyTopic topic in category.Topics)
            {
                result.Add(topic.Name, topic.Response);
            }
            return result;
        }

        /// <summary>
        /// Flattens the tables of every gdpr3 topic into PersonalData items, one per row, in table
        /// order. Columns are fixed by position: description, processing purpose, minimal flag,
        /// consent flag and method. Null cells become empty strings, so the checks that follow
        /// compare strings without null tests. A row with fewer than five cells throws.
        /// </summary>
        public List<PersonalData> GDPRComplianceQuestionnaire_Personal_Data_Use()
        {
            List<PersonalData> result = new List<PersonalData>();
            SurveyCategory category = SurveyHelper.GetCategoryWithId(GDPRComplianceQuestionnaire, "gdpr3")[0];
            foreach (SurveyTopic topic in category.Topics)
            {
                List<InformTableRow> rows = topic.Table.Rows;
                foreach (InformTableRow row in rows)
                {
                    PersonalData item = new PersonalData();
                    item.Description = row.Cells[0].Value == null ? "" : row.Cells[0].Value.ToString();
                    item.ProcessingPurpose = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
                    item.IsMinimal = row.Cells[2].Value == null ? "" : row.Cells[2].Value.ToString();
                    item.IsConsent = row.Cells[3].Value == null ? "" : row.Cells[3].Value.ToString();
                    item.How = row.Cells[4].Value == null ? "" : row.Cells[4].Value.ToString();
                    result.Add(item);
                }               
            }
            return result;
        }

        public SurveyTopic GDPRComplianceQuestionnaire_Personal_Data_Use_Topic()
        {
            // Found by survey name in the full list, not through the GDPRComplianceQuestionnaire
            // field, so it follows the follow-up search rules of GetSurveyCategoryTopic.
            return GetSurveyCategoryTopic(GdprConstants.TITLE_COMPLIANCEWORKSHEET, "gdpr3", "GDPR_PERSONAL_USE", survey);
        }

        /// <summary>
        /// For each gdpr4 topic, adds its response and then, when one exists, the response of the
        /// first follow-up of its first choice. That follow-up is read whatever choice was
        /// selected. Example: a topic answered No whose first choice owns a follow-up still yields
        /// two entries, the topic followed by the follow-up.
        /// </summary>
        public Dictionary<string, string> GDPRComplianceQuestionnaire_Child_Consent()
        {
            SurveyCategory category = SurveyHelper.GetCategoryWithId(GDPRComplianceQuestionnaire, "gdpr4")[0];
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (SurveyTopic topic in category.Topics)
            {
                result.Add(topic.Name, topic.Response);
                // Choices must be non-null, since only its count is checked. The first choice's
                // FollowUpTopics must be non-null as well.
                if (topic.Choices.Count > 0)
                {
                    if (topic.Choices[0].FollowUpTopics.Count > 0)
                    {
                        NetworkAssessment.Survey.Model.Topic ft = topic.Choices[0].FollowUpTopics[0];
                        result.Add(ft.Name, ft.Response);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same layout as the child consent extraction, for category gdpr5. Its check reads the
        /// first two positions in the same way.
        /// </summary>
        public Dictionary<string, string> GDPRComplianceQuestionnaire_Special_Categories()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            SurveyCategory category = SurveyHelper.GetCategoryWithId(GDPRComplianceQuestionnaire, "gdpr5")[0];
            foreach (SurveyTopic topic in category.Topics)
            {
                result.Add(topic.Name, topic.Response);
                if (topic.Choices.Count > 0)
                {
                    if (topic.Choices[0].FollowUpTopics.Count > 0)
                    {
                        NetworkAssessment.Survey.Model.Topic ft = topic.Choices[0].FollowUpTopics[0];
                        result.Add(ft.Name, ft.Response);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a dictionary from the tables of gdpr6, with the text in the second column as the
        /// key and the first column as the value. The value is whatever ToString gives for the
        /// cell, so a boolean cell reads as True or False, which the policy checks compare against.
        /// Repeated key texts throw on Add, so item texts must be unique across all gdpr6 tables.
        /// </summary>
        public Dictionary<string, string> GDPRComplianceQuestionnaire_Privacy_Policy()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            SurveyCategory category = SurveyHelper.GetCategoryWithId(GDPRComplianceQuestionnaire, "gdpr6")[0];
            foreach (SurveyTopic topic in category.Topics)
            {
                List<InformTableRow> rows = topic.Table.Rows;
                foreach (InformTableRow row in rows)
                {
                    string answer = row.Cells[0].Value == null ? "" : row.Cells[0].Value.ToString();
                    string key = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
                    result.Add(key, answer);
                }
            }
            return result;
        }

        /// <summary>
        /// Adds each gdpr7 topic, and only topics answered exactly Yes also contribute their first
        /// follow-up. Example: a first topic answered Yes with a follow-up fills positions 0 and 1
        /// with the topic and its follow-up, while No fills only position 0 before the next topic.
        /// Responses must be non-null because Equals is called on them.
        /// </summary>
        public Dictionary<string, string> GDPRComplianceQuestionnaire_EU()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            SurveyCategory category = SurveyHelper.GetCategoryWithId(GDPRComplianceQuestionnaire, "gdpr7")[0];
            foreach (SurveyTopic topic in category.Topics)
            {
                result.Add(topic.Name, topic.Response);
                if (topic.Response.Equals("Yes"))
                {
                    if (SurveyHelper.GetFollowupTopics(topic).Count > 0)
                    {
                        SurveyTopic ft = SurveyHelper.GetFollowupTopics(topic)[0];
                        result.Add(ft.Name, ft.Response);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns one single-entry dictionary per table row of gdpr8, with the first column as key
        /// and the second as value. Keeping each row in its own dictionary means that repeated keys
        /// across rows do not collide, unlike the privacy policy dictionary.
        /// </summary>
        public List<Dictionary<string, string>> GDPRComplianceQuestionnaire_Processor()
        {
            List<Dictionary<string, string>> result = new List<Dictionary<string, string>>();
            SurveyCategory category = SurveyHelper.GetCategoryWithId(GDPRComplianceQuestionnaire, "gdpr8")[0];
            foreach (SurveyTopic topic in category.Topics)
            {
                List<InformTableRow> rows = topic.Table.Rows;
                foreach (InformTableRow row in rows)
                {
                    Dictionary<string, string> item = new Dictionary<string, string>();
                    string key = row.Cells[0].Value == null ? "" : row.Cells[0].Value.ToString();
                    string answer = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
                    item.Add(key, answer);
                    result.Add(item);
                }
            }
            return result;
        }

        public Survey.Model.Topic GDPRComplianceQuestionnaire_ProcessorTopic()
        {
            return GetSurveyCategoryTopic(GdprConstants.TITLE_COMPLIANCEWORKSHEET, "gdpr8", "GDPR_PROCESSOR", survey);
        }

        /// <summary>
        /// Complete only when the first two entries both have text. With fewer than two topics in
        /// gdpr1, ElementAt throws ArgumentOutOfRangeException.
        /// </summary>
        public bool Check_GDPRComplianceQuestionnaire_Data_Protection_Officer()
        {
            Dictionary<string, string> responses = GDPRComplianceQuestionnaire_Data_Protection_Officer();
            bool complete = true;
            

            if (String.IsNullOrEmpty(responses.ElementAt(0).Value.ToString()))
            {
                complete = false;
            }
            if (String.IsNullOrEmpty(responses.ElementAt(1).Value.ToString()))
            {
                complete = false;
            }
            return complete;
            

        }

        /// <summary>
        /// Passes only if every principle answer is exactly Yes. Letter case matters, and an empty
        /// category passes because the loop never runs.
        /// </summary>
        public bool Check_GDPRComplianceQuestionaire_Priniciples()
        {
            Dictionary<string, string> isAllYes = GDPRComplianceQuestionnaire_Principles_Relating();
            bool complete = true;
            foreach (KeyValuePair<string, string> keyValuePair in isAllYes)
            {
                if (keyValuePair.Value != "Yes")
                {
                    complete = false;
                    break;
                }

            }
            return complete;
            

        }

        /// <summary>
        /// Looks up the six compensating topics for the principles in category CCW1. It fails when
        /// none of them can be found, or when any that was found has an empty response. Example:
        /// only the second and fifth exist and the fifth is blank, so the count is two but the
        /// result is false. A topic sitting under an unselected answer counts as not found.
        /// </summary>
        public bool Check_GDPRComplianceQuestionaire_PriniciplesHasCCWAllFilled()
        {
            bool complete = true;
            // does it have any ccw filled?
            int hasCCWCount = 0;
            Survey.Model.Topic CCW_1 = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPENSATINGWORKSHEET, "CCW1", "GDPR_PPL_1_CCW", survey);
            Survey.Model.Topic CCW_2 = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPENSATINGWORKSHEET, "CCW1", "GDPR_PPL_2_CCW", survey);
            Survey.Model.Topic CCW_3 = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPENSATINGWORKSHEET, "CCW1", "GDPR_PPL_3_CCW", survey);
            Survey.Model.Topic CCW_4 = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPENSATINGWORKSHEET, "CCW1", "GDPR_PPL_4_CCW", survey);
            Survey.Model.Topic CCW_5 = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPENSATINGWORKSHEET, "CCW1", "GDPR_PPL_5_CCW", survey);
            Survey.Model.Topic CCW_6 = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPENSATINGWORKSHEET, "CCW1", "GDPR_PPL_6_CCW", survey);
            // if so is it filled out?
            if (CCW_1 != null)
            {
                hasCCWCount++;
                if (CCW_1.Response.Length == 0)
                {
                    complete = false;
                }
            }
            if (CCW_2 != null)
            {
                hasCCWCount++;
                if (CCW_2.Response.Length == 0)
                {
                    complete = false;
                }
            }
            if (CCW_3 != null)
            {
                hasCCWCount++;
                if (CCW_3.Response.Length == 0)
                {
                    complete = false;
                }
            }
            if (CCW_4 != null)
            {
                hasCCWCount++;
                if (CCW_4.Response.Length == 0)
                {
                    complete = false;
                }
            }
            if (CCW_5 != null)
            {
                hasCCWCount++;
                if (CCW_5.Response.Length == 0)
                {
                    complete = false;
                }
            }
            if (CCW_6 != null)
            {
                hasCCWCount++;
                if (CCW_6.Response.Length == 0)
                {
                    complete = false;
                }
            }
            if (hasCCWCount == 0)
            {
                complete = false;
            }
            return complete;
            

        }
        
        /// <summary>
        /// Lists the names of gdpr2 principle topics that are not answered Yes and lack a filled
        /// compensating entry. The compensating id is the principle id plus _CCW: GDPR_PPL_3
        /// answered No leads to a lookup of GDPR_PPL_3_CCW in CCW1, and if that is missing or blank
        /// the principle's name is returned. Principle topics that cannot be found are skipped, and
        /// a Yes answer needs no compensating entry.
        /// </summary>
        public List<string> Check_GDPRComplianceQuestionaire_PriniciplesAnsweredNoTopicNames()
        {
            List<string> result = new List<string>();
            Survey.Model.Topic CCW_1 = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPENSATINGWORKSHEET, "CCW1", "GDPR_PPL_1_CCW", survey);
            Survey.Model.Topic CCW_2 = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPENSATINGWORKSHEET, "CCW1", "GDPR_PPL_2_CCW", survey);
            Survey.Model.Topic CCW_3 = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPENSATINGWORKSHEET, "CCW1", "GDPR_PPL_3_CCW", survey);
            Survey.Model.Topic CCW_4 = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPENSATINGWORKSHEET, "CCW1", "GDPR_PPL_4_CCW", survey);
            Survey.Model.Topic CCW_5 = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPENSATINGWORKSHEET, "CCW1", "GDPR_PPL_5_CCW", survey);
            Survey.Model.Topic CCW_6 = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPENSATINGWORKSHEET, "CCW1", "GDPR_PPL_6_CCW", survey);

            Survey.Model.Topic partA = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPLIANCEWORKSHEET, "gdpr2", "GDPR_PPL_1", survey);
            Survey.Model.Topic partB = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPLIANCEWORKSHEET, "gdpr2", "GDPR_PPL_2", survey);
            Survey.Model.Topic partC = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPLIANCEWORKSHEET, "gdpr2", "GDPR_PPL_3", survey);
            Survey.Model.Topic partD = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPLIANCEWORKSHEET, "gdpr2", "GDPR_PPL_4", survey);
            Survey.Model.Topic partE = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPLIANCEWORKSHEET, "gdpr2", "GDPR_PPL_5", survey);
            Survey.Model.Topic partF = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPLIANCEWORKSHEET, "gdpr2", "GDPR_PPL_6", survey);
            List<Survey.Model.Topic> topics = new List<Survey.Model.Topic>();
            topics.Add(partA);
            topics.Add(partB);
            topics.Add(partC);
            topics.Add(partD);
            topics.Add(partE);
            topics.Add(partF);
            // The principles are visited in their fixed order, so the returned names appear in
            // that order as well.
            foreach (Survey.Model.Topic t in topics)
            {
                if (t != null)
                {
                    if (!t.Response.Equals("Yes"))
                    {
                        Survey.Model.Topic CCW = GetSurveyCategoryTopic(GdprConstants.TITLE_COMPENSATINGWORKSHEET, "CCW1", t.Id + "_CCW", survey);
                        if (CCW == null)
                        {
                            result.Add(t.Name);
                        }
                        else
                        {
                            if (CCW.Response.Length == 0)
                            {
                                result.Add(t.Name);
                            }
                        }
                    }
                }
            }
            return result;
        }

        public bool Check_GDPRComplianceQuestionaire_Personal_Data_Purpose()
        {
            List<NetworkAssessment.Reports.GDPR.PersonalData> PersonalDatas = GDPRComplianceQuestionnaire_Personal_Data_Use();
            bool complete = true;
            foreach (NetworkAssessment.Reports.GDPR.PersonalData PersonalData in PersonalDatas)
            {
                if (!string.IsNullOrWhiteSpace(PersonalData.ProcessingPurpose) || PersonalData.ProcessingPurpose == "")
                {
                    // A minimal flag of no in any letter case, or an empty one, fails the check
                    // and ends the loop.
                    if(PersonalData.IsMinimal.ToUpper() =="NO" || PersonalData.IsMinimal == "")
                    {
                        complete = false;
                        break;
                    }
                }
            }
            return complete;
            

        }

        /// <summary>
        /// Fails at the first row whose consent flag is not yes in any letter case, which includes
        /// empty cells. An empty table passes.
        /// </summary>
        public bool Check_GDPRComplianceQuestionaire_Personal_Data_Consent()
        {
            List<NetworkAssessment.Reports.GDPR.PersonalData> PersonalDatas = GDPRComplianceQuestionnaire_Personal_Data_Use();
            bool complete = true;
            foreach (NetworkAssessment.Reports.GDPR.PersonalData PersonalData in PersonalDatas)
            {
                if (PersonalData.IsConsent.ToUpper() != "YES")
                {
                    complete = false;
                    break;
                }
            }
            return complete;
            

        }

        /// <summary>
        /// Reads the first two dictionary positions. An empty first answer fails at once, No
        /// passes, Yes passes unless the second entry is exactly No, and any other text passes. The
        /// second position is the first topic's follow-up only when its first choice has one;
        /// otherwise it is the next topic's answer, and with a single entry ElementAt(1) throws.
        /// </summary>
        public bool Check_GDPRComplianceQuestionaire_Child_Consent()
        {
            Dictionary<string, string> childConsent = GDPRComplianceQuestionnaire_Child_Consent();
            bool result = true;
            string answer = childConsent.Values.ElementAt(0);
            if (string.IsNullOrEmpty(answer))
            {
                result = false;
                return result;
            }
            else if (answer == "No")
            {
                result = true;
            }
            else if (answer == "Yes")
            {
                string answer2 = childConsent.Values.ElementAt(1);
                if (answer2.Equals("No")) result = false;
            }
            return result;
            

        }

        /// <summary>
        /// Same decision table as the child consent check, applied to the gdpr5 entries and with
        /// the same dependence on what sits at position 1.
        /// </summary>
        public bool Check_GDPRComplianceQuestionaire_Special_Categories()
        {
            Dictionary<string, string> specialCat = GDPRComplianceQuestionnaire_Special_Categories();
            bool result = true;
            string answer = specialCat.Values.ElementAt(0);
            if (string.IsNullOrEmpty(answer))
            {
                result = false;
                return result;
            }
            else if (answer == "No")
            {
                result = true;
            }
            else if (answer == "Yes")
            {
                string answer2 = specialCat.Values.ElementAt(1);
                if (answer2.Equals("No")) result = false;
            }
            return result;
            

        }

        /// <summary>
        /// Reads positions 8 to 11 of the privacy policy dictionary, so the gdpr6 tables must yield
        /// at least twelve distinct keys in the expected order. Each value must be the string True.
        /// The first other value, including False or an empty string, returns false.
        /// </summary>
        public bool Check_GDPRComplianceQuestionaire_Privacy_Policy_1()
        {
            Dictionary<string, string> privacyPolicy = GDPRComplianceQuestionnaire_Privacy_Policy();
            bool complete = true;
            string parta = privacyPolicy.Values.ElementAt(8);
            string partb = privacyPolicy.Values.ElementAt(9);
            string partc = privacyPolicy.Values.ElementAt(10);
            string partd = privacyPolicy.Values.ElementAt(11);
            if (parta != "True")
            {
                complete = false;
                return complete;
            }
            else if (partb != "True")
            {
                complete = false;
                return complete;
            }
            else if (partc != "True")
            {
                complete = false;
                return complete;
            }
            else if (partd != "True")
            {
                complete = false;
                return complete;
            }
            return complete;
        }

        /// <summary>
        /// Position 12 alone decides, so at least thirteen entries are required or ElementAt
        /// throws.
        /// </summary>
        public bool Check_GDPRComplianceQuestionaire_Privacy_Policy_2()
        {
            Dictionary<string, string> privacyPolicy = GDPRComplianceQuestionnaire_Privacy_Policy();
            bool complete = true;
            string parta = privacyPolicy.Values.ElementAt(12);
            if (parta != "True")
            {
                complete = false;
                return complete;
            }
            return complete;
            

        }

        /// <summary>
        /// Lists the principle names whose answer is exactly No or empty, in the order the topics
        /// were added.
        /// </summary>
        public List<string> Check_GDPRComplianceQuestionaire_Principles_Relating()
        {
            List<string> result = new List<string>();
            Dictionary<string, string> prinRelating = GDPRComplianceQuestionnaire_Principles_Relating();
            foreach (KeyValuePair<string, string> keyValuePair in prinRelating)
            {
                if ((keyValuePair.Value.ToString() == "No" || keyValuePair.Value.ToString() == "")||keyValuePair.Value.ToString() ==null )
                {
                    result.Add(keyValuePair.Key);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the descriptions of rows with an empty processing purpose, in row order.
        /// </summary>
        public List<string> Check_GDPRComplianceQuestionaire_Personal_Data_Processing_Purpose()
        {
            List<string> result = new List<string>();
            List<NetworkAssessment.Reports.GDPR.PersonalData> PersonalDatas = GDPRComplianceQuestionnaire_Personal_Data_Use();
            foreach (NetworkAssessment.Reports.GDPR.PersonalData PersonalData in PersonalDatas)
            {
                if (PersonalData.ProcessingPurpose == ""|| PersonalData.ProcessingPurpose ==null)
                {
                    result.Add(PersonalData.Description);
                }
            }
            return result;
        }

        /// <summary>
        /// Uses an exact, case-sensitive comparison, so yes in lower case and an empty cell both
        /// put the row's description in the result.
        /// </summary>
        public List<string> Check_GDPRComplianceQuestionaire_Personal_Data_IsMinimal()
        {
            List<string> result = new List<string>();
            List<NetworkAssessment.Reports.GDPR.PersonalData> PersonalDatas = GDPRComplianceQuestionnaire_Personal_Data_Use();
            foreach (NetworkAssessment.Reports.GDPR.PersonalData PersonalData in PersonalDatas)
            {
                if (PersonalData.IsMinimal != "Yes")
                {
                    result.Add(PersonalData.Description);
                }
            }
            return result;
        }

        /// <summary>
        /// Same exact comparison for the consent column: any value other than Yes, blanks included,
        /// lists the description.
        /// </summary>
        public List<string> Check_GDPRComplianceQuestionaire_Personal_Data_IsConsent()
        {
            List<string> result = new List<string>();
            List<NetworkAssessment.Reports.GDPR.PersonalData> PersonalDatas = GDPRComplianceQuestionnaire_Personal_Data_Use();
            foreach (NetworkAssessment.Reports.GDPR.PersonalData PersonalData in PersonalDatas)
            {
                if (PersonalData.IsConsent != "Yes")
                {
                    result.Add(PersonalData.Description);
                }
            }
            return result;
        }

        /// <summary>
        /// Lists the descriptions of rows whose method column is empty.
        /// </summary>
        public List<string> Check_GDPRComplianceQuestionaire_Personal_Data_How()
        {
            List<string> result = new List<string>();
            List<NetworkAssessment.Reports.GDPR.PersonalData> PersonalDatas = GDPRComplianceQuestionnaire_Personal_Data_Use();
            foreach (NetworkAssessment.Reports.GDPR.PersonalData PersonalData in PersonalDatas)
            {
                if (PersonalData.How == ""||PersonalData.How ==null)
                {
                    result.Add(PersonalData.Description);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the keys whose value is exactly False. Empty values are not listed here, whereas
        /// the positional policy checks treat anything other than True as failing.
        /// </summary>
        public List<string> Check_GDPRComplianceQuestionaire_Policy_Review()
        {
            List<string> result = new List<string>();
            Dictionary<string, string> privacyPolicy = GDPRComplianceQuestionnaire_Privacy_Policy();
            foreach (KeyValuePair<string, string> keyValuePair in privacyPolicy)
            {
                if (keyValuePair.Value == "False") result.Add(keyValuePair.Key.ToString());
            }
            return result;
        }

        /// <summary>
        /// True only when the first entry is Yes and the second entry has text. Any first answer
        /// other than Yes gives false.
        /// </summary>
        public bool Check_GDPRComplianceQuestionnaire_EU()
        {
            bool result = false;
            Dictionary<string, string> eu = GDPRComplianceQuestionnaire_EU();
            if (eu.ElementAt(0).Value == "Yes")
            {
                if (string.IsNullOrEmpty(eu.ElementAt(1).Value)) return result = false;
                else return result = true;
            }
            else return result;
        }

        /// <summary>
        /// Returns true unless the first gdpr7 answer is exactly Yes, in which case it returns
        /// false.
        /// </summary>
        public bool Check_GDPRComplianceQuestionnaire_IsEU()
        {
            bool isEU = true;
            Dictionary<string, string> eu = GDPRComplianceQuestionnaire_EU();
            if (eu.ElementAt(0).Value == "Yes")
            {
                return isEU = false;
            }
            return isEU;
        }

        public SurveyTopic GDPRComplianceQuestionnaire_EURepresentativeTopic()
        {
            return GetSurveyCategoryTopic(GdprConstants.TITLE_COMPLIANCEWORKSHEET, "gdpr7", "GDPR_REP_2", survey);
        }

        /// <summary>
        /// Collects the keys of processor rows whose value is exactly No. Blank values are not
        /// reported.
        /// </summary>
        public List<string> Check_GDPRComplianceQuestionnaire_Processor()
        {
            List<string> result = new List<string>();
            List<Dictionary<string, string>> processors = GDPRComplianceQuestionnaire_Processor();
            foreach (Dictionary<string, string> processorDetails in processors)
            {
                foreach (KeyValuePair<string, string> keyValuePair in processorDetails)
                {
                    if (keyValuePair.Value.ToString() == "No")
                    {
                        result.Add(keyValuePair.Key.ToString());
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Fails at the first processor row whose value is not yes in any letter case, so a blank
        /// fails here even though the listing above ignores it. No rows means true.
        /// </summary>
        public bool Check_GDPRComplianceQuestionnaire_SubProcessor()
        {
            bool result = true;
            List<Dictionary<string, string>> processors = GDPRComplianceQuestionnaire_Processor();
            foreach (Dictionary<string, string> processorDetails in processors)
            {
                foreach (KeyValuePair<string, string> keyValuePair in processorDetails)
                {
                    if (keyValuePair.Value.ToUpper() != "YES")
                    {
                        return result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Like the completeness check above, except that whitespace-only answers also count as
        /// missing.
        /// </summary>
        public bool Check_DPO()
        {
            bool result = true;
            Dictionary<string, string> dpos = GDPRComplianceQuestionnaire_Data_Protection_Officer();
            if (string.IsNullOrWhiteSpace(dpos.ElementAt(0).Value)) return result = false;
            else if (string.IsNullOrWhiteSpace(dpos.ElementAt(1).Value)) return result = false;
            else return result;
        }

        public SurveyTopic ISOCompliancePolicyLastReviewedTopic()
        {
            return GetSurveyCategoryTopic(GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE, "ISO27001_A5", "ISO27001_A5.1.2", survey);
        }

        /// <summary>
        /// Scans every topic of ISO27001_A5 and fails if any response contains the exact text More
        /// than a year ago. Letter case matters, and an empty category passes.
        /// </summary>
        public bool ISOComplianceQuestionnaire_5_1_2()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A5")[0];
            foreach (SurveyTopic topic in category.Topics)
            {
                if (topic.Response.Contains("More than a year ago")) result = false;
            }
            return result;
        }

        /// <summary>
        /// True only when topic ISO27001_A6.1.3 is answered yes in any letter case and has at least
        /// one attachment. A yes answer without an attachment lets the loop go on to later topics
        /// with the same id.
        /// </summary>
        public bool ISOComplianceQuestionnaire_6_1_3()
        {
            bool result = false;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A6")[0];
            foreach (SurveyTopic topic in category.Topics)
            {
                if (topic.Id == "ISO27001_A6.1.3" && topic.Response.ToUpper() == "YES")
                {
                    if (topic.Attachments.Count > 0)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Differs from the previous check by stopping at the first yes answer for that id, whether
        /// or not it has attachments.
        /// </summary>
        public bool ISOComplianceQuestionnaire_6_1_3_Attachment()
        {
            bool result = false;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A6")[0];
            foreach (SurveyTopic topic in category.Topics)
            {
                if (topic.Id == "ISO27001_A6.1.3" && topic.Response.ToUpper() == "YES")
                {
                    if (topic.Attachments.Count > 0)
                    {
                        result = true;
                    }
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Accepts a yes answer for ISO27001_A6.1.3 without looking at attachments.
        /// </summary>
        public bool ISOComplianceQuestionnaire_6_1_3WithoutAttachmentCheck()
        {
            bool result = false;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A6")[0];
            foreach (SurveyTopic topic in category.Topics)
            {
                if (topic.Id == "ISO27001_A6.1.3" && topic.Response.ToUpper() == "YES")
                {
                    result = true;
                    break;
                }
            }
            return result;
        }


        /// <summary>
        /// Fails when topic ISO27001_A6.1.4 exists and is not exactly Yes. An absent topic leaves
        /// the result true.
        /// </summary>
        public bool ISOComplianceQuestionnaire_6_1_4()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A6")[0];
            List<InterestGroups> InterestGroup = new List<InterestGroups>();
            foreach (SurveyTopic topic in category.Topics)
            {
                if (topic.Id.Equals("ISO27001_A6.1.4"))
                {
                    if (topic.Response == "Yes")
                    {
                    }
                    else result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the A.6.1.4_Table topic only when the 6.1.4 check passes, otherwise null.
        /// Category ISO27001_A6 must exist because it is indexed with [0].
        /// </summary>
        public SurveyTopic ISOComplianceQuestionnaire_6_1_4_Topic()
        {
            Survey.Model.Topic topic = null;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A6")[0];

            if (ISOComplianceQuestionnaire_6_1_4())
            {
                topic = GetSurveyCategoryTopic(GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE, "ISO27001_A6", "A.6.1.4_Table", survey);
            }
            return topic;
        }

        /// <summary>
        /// Fails for any topic whose name contains Project management process and whose response is
        /// not yes in any letter case. Matching is by name text, not by id.
        /// </summary>
        public bool ISOComplianceQuestionnaire_6_1_5()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A6")[0];
            foreach (SurveyTopic topic in category.Topics)
            {
                if (topic.Name.Contains("Project management process") && topic.Response.ToUpper() != "YES") result = false;
            }
            return result;
        }

        /// <summary>
        /// Uses the first topic of ISO27001_A62 by position. An empty or No answer gives false, and
        /// any other answer requires the first follow-up to be exactly Yes. GetFollowupTopics must
        /// then return at least one topic, or indexing [0] throws.
        /// </summary>
        public bool ISOComplianceQuestionnaire_HasMDM()
        {
            bool result = false;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A62")[0];
            Survey.Model.Topic topic = category.Topics[0];
            string response = topic.Response;
            if (String.IsNullOrEmpty(response) || response == "No")
            {
                result = false;
            }
            else
            {
                Survey.Model.Topic followupTopic = SurveyHelper.GetFollowupTopics(topic)[0];
                if (followupTopic.Response == "Yes")
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// True only when that first topic is exactly Yes, without looking at its follow-ups.
        /// </summary>
        public bool ISOComplianceQuestionnaire_HasMobileNetwork()
        {
            bool result = false;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A62")[0];
            Survey.Model.Topic topic = category.Topics[0];
            if (topic.Response == "Yes")
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// When the MDM check passes, returns the response of the first follow-up of the first
        /// follow-up. Each level is counted before indexing, so a shorter chain yields an empty
        /// string.
        /// </summary>
        public string ISOComplianceQuestionnaire_MDMFilled()
        {
            string result = "";
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A62")[0];
            if (ISOComplianceQuestionnaire_HasMDM())
            {
                Survey.Model.Topic topic = category.Topics[0];
                if (SurveyHelper.GetFollowupTopics(topic).Count > 0)
                {

                    Survey.Model.Topic followupTopic = SurveyHelper.GetFollowupTopics(topic)[0];
                    if (SurveyHelper.GetFollowupTopics(followupTopic).Count > 0)
                    {
                        Survey.Model.Topic followupFollowupTopic = SurveyHelper.GetFollowupTopics(followupTopic)[0];
                        result = followupFollowupTopic.Response;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same logic as the MDM check, applied to the second topic of ISO27001_A62.
        /// </summary>
        public bool ISOComplianceQuestionnaire_HasRemoteAccess()
        {
            bool result = false;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A62")[0];
            Survey.Model.Topic topic = category.Topics[1];
            string response = topic.Response;
            if (String.IsNullOrEmpty(response) || response == "No")
            {
                result = false;
            }
            else
            {
                Survey.Model.Topic followupTopic = SurveyHelper.GetFollowupTopics(topic)[0];

                if (followupTopic.Response == "Yes")
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the same second topic as the remote access check and only tests for an exact Yes.
        /// </summary>
        public bool ISOComplianceQuestionnaire_HasTeleworking()
        {
            bool result = false;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A62")[0];
            Survey.Model.Topic topic = category.Topics[1];
            if (topic.Response == "Yes")
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Walks two follow-up levels from the second topic once the remote access check passes.
        /// The second level is indexed without a count check, so its absence throws.
        /// </summary>
        public string ISOComplianceQuestionnaire_RemoteMethod()
        {
            string result = "";
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A62")[0];
            if (ISOComplianceQuestionnaire_HasRemoteAccess())
            {
                Survey.Model.Topic topic = category.Topics[1];
                Survey.Model.Topic followupTopic = SurveyHelper.GetFollowupTopics(topic)[0];
                Survey.Model.Topic followupFollowupTopic = SurveyHelper.GetFollowupTopics(followupTopic)[0];
                result = followupFollowupTopic.Response;
            }
            return result;
        }

        /// <summary>
        /// Positional: the first topic of ISO27001_A7 must be exactly Yes.
        /// </summary>
        public bool ISOComplianceQuestionnaire_7_1_1()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A7")[0];
            Survey.Model.Topic topic = category.Topics[0];
            if (topic.Response != "Yes")
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Positional: the second topic of ISO27001_A7 must be exactly Yes.
        /// </summary>
        public bool ISOComplianceQuestionnaire_7_1_2()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A7")[0];
            Survey.Model.Topic topic = category.Topics[1];
            if (topic.Response != "Yes")
            {
                return result = false;
            }
            else return result;
        }

        /// <summary>
        /// The third topic of ISO27001_A7 must be exactly Yes and its first follow-up must have
        /// text. A Yes answer with no follow-up throws on [0]. The same two-step rule recurs for
        /// several controls below.
        /// </summary>
        public bool ISOComplianceQuestionnaire_7_2_2()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A7")[0];
            Survey.Model.Topic topic = category.Topics[2];
            if (topic.Response != "Yes")
            {
                return result = false;
            }
            else
            {
                Survey.Model.Topic followupTopic = SurveyHelper.GetFollowupTopics(topic)[0];
                if (followupTopic.Response == "" || followupTopic.Response == null)
                {
                    return result = false;
                }
                else
                {
                    return result;
                }
            }
        }

        /// <summary>
        /// Same two-step rule for the first topic of ISO27001_A73.
        /// </summary>
        public bool ISOComplianceQuestionnaire_7_3_1()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A73")[0];
            Survey.Model.Topic topic = category.Topics[0];
            if (topic.Response != "Yes")
            {
                return result = false;
            }
            else
            {
                Survey.Model.Topic followupTopic = SurveyHelper.GetFollowupTopics(topic)[0];
                if (followupTopic.Response == "" || followupTopic.Response == null)
                {
                    return result = false;
                }
                else
                {
                    return result;
                }
            }
        }

        /// <summary>
        /// Same two-step rule for the first topic of ISO27001_A8.
        /// </summary>
        public bool ISOComplianceQuestionnaire_8_2_2()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A8")[0];
            Survey.Model.Topic topic = category.Topics[0];
            if (topic.Response != "Yes")
            {
                return result = false;
            }
            else
            {
                Survey.Model.Topic followupTopic = SurveyHelper.GetFollowupTopics(topic)[0];
                if (followupTopic.Response == "" || followupTopic.Response == null)
                {
                    return result = false;
                }
                else
                {
                    return result;
                }
            }
        }

        /// <summary>
        /// Walks every row of every ISO27001_A83 table and fails at the first row whose first cell
        /// prints as False. The first cell must not be null, since ToString is called on it
        /// directly.
        /// </summary>
        public bool ISOComplianceQuestionnaire_8_3_3()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A83")[0];
            foreach (Survey.Model.Topic topic in category.Topics)
            {
                List<InformTableRow> rows = topic.Table.Rows;
                foreach (InformTableRow row in rows)
                {
                    string testSuccesful = row.Cells[0].Value.ToString();
                    if (testSuccesful == "False")
                    {
                        return result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Lists the second-column text of rows whose first cell is false. The casts need a boxed
        /// bool in the first cell and a string or null in the second; any other type throws
        /// InvalidCastException.
        /// </summary>
        public List<string> ISOComplianceQuestionnaire_8_3_3_Output()
        {
            List<string> result = new List<string>();
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A83")[0];
            foreach (Survey.Model.Topic topic in category.Topics)
            {
                foreach (InformTableRow row in topic.Table.Rows)
                {
                    if (!(bool)row.Cells[0].Value)
                    {
                        result.Add((string)row.Cells[1].Value);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Looks for topic ISO27001_A9.2. A response other than Yes fails, and so does an empty
        /// first follow-up of its first choice, which is read whatever answer was chosen.
        /// </summary>
        public bool ISOComplianceQuestionnaire_9_2()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A92")[0];
            foreach (Survey.Model.Topic topic in category.Topics)
            {
                if (topic.Id == "ISO27001_A9.2")
                {
                    if (topic.Response != "Yes")
                    {
                        return result = false;
                    }
                    Survey.Model.Topic followupTopic = topic.Choices[0].FollowUpTopics[0];
                    if (String.IsNullOrEmpty(followupTopic.Response))
                    {
                        return result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the third topic of ISO27001_A92. Exactly No passes at once, and any other answer,
        /// empty included, requires every returned follow-up to be exactly Yes. No follow-ups means
        /// a pass.
        /// </summary>
        public bool ISOComplianceQuestionnaire_9_4_5()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A92")[0];
            Survey.Model.Topic topic = category.Topics[2];
            if (topic.Response == "No")
            {
                return result;
            }
            else
            {
                List<Survey.Model.Topic> followupTopics = SurveyHelper.GetFollowupTopics(topic);
                foreach (Survey.Model.Topic followup in followupTopics)
                {
                    if (followup.Response != "Yes")
                    {
                        return result = false;
                    }
                }
                return result;
            }
        }

        public List<string> ISOComplianceQuestionnaire_9_4_5_Output()
        {
            List<string> result = new List<string>();
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A92")[0];
            Survey.Model.Topic topic = category.Topics[2];
            if (topic.Response == "No")
            {
                return result;
            }
            else
            {
                List<Survey.Model.Topic> followupTopics = SurveyHelper.GetFollowupTopics(topic);
                foreach (Survey.Model.Topic followup in followupTopics)
                {
                    if (followup.Id == "ISO27001_A9.4.5.1" || followup.Id == "ISO27001_A9.4.5.3")
                    {
                        if (followup.Response.ToLower() == "yes")
                        {
                            result.Add(followup.Name);
                        }
                    }
                    else
                    {
                        if (followup.Response != "Yes")
                        {
                            result.Add(followup.Name);
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Same two-step rule for the first topic of ISO27001_A10.
        /// </summary>
        public bool ISOComplianceQuestionnaire_10()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A10")[0];
            Survey.Model.Topic topic = category.Topics[0];
            if (topic.Response != "Yes")
            {
                return result = false;
            }
            else
            {
                Survey.Model.Topic followupTopic = SurveyHelper.GetFollowupTopics(topic)[0];
                if (followupTopic.Response == "" || followupTopic.Response == null)
                {
                    return result = false;
                }
                else
                {
                    return result;
                }
            }
        }

        /// <summary>
        /// Positional: the first topic of ISO27001_A12 must be exactly Yes.
        /// </summary>
        public bool ISOComplianceQuestionnaire_12_1_1()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A12")[0];
            Survey.Model.Topic topic = category.Topics[0];
            if (topic.Response != "Yes")
            {
                return result = false;
            }
            else return result;
        }

        /// <summary>
        /// Only when that check passes, returns the follow-ups of topic ISO27001_A12.1.1, found
        /// anywhere in the worksheet, as name → response. Repeated names throw on Add, and an empty
        /// dictionary means the check failed or no follow-ups exist.
        /// </summary>
        public Dictionary<string, string> ISOComplianceQuestionnaire_12_Output()
        {
            Dictionary<string, string> output = new Dictionary<string, string>();
            if (ISOComplianceQuestionnaire_12_1_1())
            {
                Survey.Model.Topic topic = SurveyHelper.GetTopicWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A12.1.1")[0];
                List<Survey.Model.Topic> followupTopics = SurveyHelper.GetFollowupTopics(topic);
                foreach (Survey.Model.Topic followup in followupTopics)
                {
                    output.Add(followup.Name, followup.Response);
                }
            }
            return output;
        }

        /// <summary>
        /// Finds topic ISO27001_A12.1.1 by id rather than by position. If it is absent the result
        /// stays true.
        /// </summary>
        public bool BackupSolution()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A12")[0];
            foreach (Survey.Model.Topic topic in category.Topics)
            {
                if (topic.Id != "ISO27001_A12.1.1")
                {
                    continue;
                }
                if (topic.Response != "Yes") return result = false;
            }
            return result;
        }

        /// <summary>
        /// Only topics with ids A13.3.2 and A13.2.2 are read. The check fails at the first of their
        /// rows whose second cell is exactly No.
        /// </summary>
        public bool InfoTransferMR()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A13")[0];
            foreach (SurveyTopic topic in category.Topics)
            {
                if (topic.Id != "A13.3.2" && topic.Id != "A13.2.2")
                {
                    continue;
                }

                List<InformTableRow> rows = topic.Table.Rows;
                foreach (InformTableRow row in rows)
                {
                    string mr = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
                    string p = row.Cells[2].Value == null ? "" : row.Cells[2].Value.ToString();
                    if (mr.Equals("No")) return result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first-column text of those same rows. Here the cells are converted without
        /// null checks, so a null first or second cell in a selected row throws.
        /// </summary>
        public List<string> InfoTransferMRIssueCheck()
        {
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A13")[0];
            List<string> issues = new List<string>();
            foreach (SurveyTopic topic in category.Topics)
            {
                if (topic.Id != "A13.3.2" && topic.Id != "A13.2.2")
                {
                    continue;
                }

                List<InformTableRow> rows = topic.Table.Rows;
                foreach (InformTableRow row in rows)
                {
                    string mr = row.Cells[1].Value.ToString();
                    if (mr.Equals("No"))
                    {
                        InfoTransfer item = new InfoTransfer();
                        issues.Add(row.Cells[0].Value.ToString());
                    }
                }
            }
            return issues;
        }

        /// <summary>
        /// Same as the first transfer check but tests the third cell.
        /// </summary>
        public bool InfoTransferP()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A13")[0];
            foreach (SurveyTopic topic in category.Topics)
            {
                if (topic.Id != "A13.3.2" && topic.Id != "A13.2.2")
                {
                    continue;
                }

                List<InformTableRow> rows = topic.Table.Rows;
                foreach (InformTableRow row in rows)
                {
                    string mr = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
                    string p = row.Cells[2].Value == null ? "" : row.Cells[2].Value.ToString();
                    if (p.Equals("No")) return result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Mirror of the second-cell issue list for the third cell, with the same need for non-null
        /// cells.
        /// </summary>
        public List<string> InfoTransferPIssueCheck()
        {
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A13")[0];
            List<string> issues = new List<string>();
            foreach (SurveyTopic topic in category.Topics)
            {
                if (topic.Id != "A13.3.2" && topic.Id != "A13.2.2")
                {
                    continue;
                }

                List<InformTableRow> rows = topic.Table.Rows;
                foreach (InformTableRow row in rows)
                {
                    string p = row.Cells[2].Value.ToString();
                    if (p.Equals("No"))
                    {
                        InfoTransfer item = new InfoTransfer();
                        issues.Add(row.Cells[0].Value.ToString());
                    }
                }
            }
            return issues;
        }

        /// <summary>
        /// Fails only when topic ISO27001_A14.2 is present and not exactly Yes.
        /// </summary>
        public bool Inhouse()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A14")[0];
            foreach (SurveyTopic topic in category.Topics)
            {
                if (topic.Id != "ISO27001_A14.2")
                {
                    continue;
                }
                if (topic.Response != "Yes") return result = false;
            }
            return result;
        }

        /// <summary>
        /// Reads only the table of the first ISO27001_A14 topic. Each row needs at least three
        /// cells: address, protocol, and whether access is authenticated.
        /// </summary>
        public List<SecuringApps> ISOComplianceQuestionnaire_14_Securing_Apps()
        {
            List<SecuringApps> result = new List<SecuringApps>();
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A14")[0];
            Survey.Model.Topic topic = category.Topics[0];
            List<InformTableRow> rows = topic.Table.Rows;
            foreach (InformTableRow row in rows)
            {
                SecuringApps item = new SecuringApps();
                item.URL = row.Cells[0].Value == null ? "" : row.Cells[0].Value.ToString();
                item.Protocol = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
                item.IsAuthenticated = row.Cells[2].Value == null ? "" : row.Cells[2].Value.ToString();
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Keeps the apps whose authenticated column is not exactly Yes, blanks included.
        /// </summary>
        public List<SecuringApps> SecuringAppList()
        {
            List<SecuringApps> result = new List<SecuringApps>();
            foreach (SecuringApps item in ISOComplianceQuestionnaire_14_Securing_Apps())
            {
                if (item.IsAuthenticated != "Yes")
                {
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Same two-step rule for the first topic of ISO27001_A16.
        /// </summary>
        public bool ISOComplianceQuestionnaire_16()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A16")[0];
            Survey.Model.Topic topic = category.Topics[0];
            if (topic.Response != "Yes")
            {
                return result = false;
            }
            else
            {
                Survey.Model.Topic followupTopic = SurveyHelper.GetFollowupTopics(topic)[0];
                if (followupTopic.Response == "" || followupTopic.Response == null)
                {
                    return result = false;
                }
                else
                {
                    return result;
                }
            }
        }

        /// <summary>
        /// Positional: the first topic of ISO27001_A17 must be exactly Yes.
        /// </summary>
        public bool ISOComplianceQuestionnaire_17_1()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A17")[0];
            Survey.Model.Topic topic = category.Topics[0];
            if (topic.Response != "Yes")
            {
                return result = false;
            }
            else return result;
        }

        /// <summary>
        /// Positional: the second topic of ISO27001_A17 must be exactly Yes.
        /// </summary>
        public bool ISOComplianceQuestionnaire_17_2()
        {
            bool result = true;
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.ISO27001ComplianceQuestionnaire, "ISO27001_A17")[0];
            Survey.Model.Topic topic = category.Topics[1];
            if (topic.Response != "Yes")
            {
                return result = false;
            }
            else return result;
        }

        /// <summary>
        /// Returns the free-text answer for ISO27001_A18.1.1, or an empty string when the topic
        /// cannot be found.
        /// </summary>
        public string ISOComplianceQuestionnaire_18()
        {
            SurveyTopic topic = GetSurveyCategoryTopic(GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE, "ISO27001_A18", "ISO27001_A18.1.1", survey);
            if (topic != null)
            {
                return topic.Response;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Splits the same answer into lines. The separators are tried as CRLF, then CR, then LF,
        /// so a CRLF pair counts as one break. Empty lines are kept: a, blank line, b gives three
        /// items. The topic must exist, because its Response is read directly.
        /// </summary>
        public List<string> ISOComplianceQuestionnaire_18Topic()
        {
            SurveyTopic topic = GetSurveyCategoryTopic(GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE, "ISO27001_A18", "ISO27001_A18.1.1", survey);
            List<String> result = new List<string>();
            if (String.IsNullOrWhiteSpace(topic.Response))
            {
                return result;
            }
            else
            {
                result = topic.Response.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None).ToList();
                return result;
            }

        }

        /// <summary>
        /// Uses the first category of the asset worksheet, found through its own id, and turns each
        /// table row into an asset. Rows need eleven cells in this order: name, type, IP, OS,
        /// description, owner, acceptable use, environment, backup, classification and sensitivity.
        /// An asset worksheet with no categories throws on Categories[0].
        /// </summary>
        public List<GDPRAsset> OutputAssetTable()
        {
            List<GDPRAsset> result = new List<GDPRAsset>();
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.AssetInv, this.AssetInv.Categories[0].Id)[0];
            foreach (SurveyTopic topic in category.Topics)
            {
                List<InformTableRow> rows = topic.Table.Rows;
                foreach (InformTableRow row in rows)
                {
                    GDPRAsset item = new GDPRAsset();
                    item.DeviceName = row.Cells[0].Value == null ? "" : row.Cells[0].Value.ToString();
                    item.DeviceType = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
                    item.Ip = row.Cells[2].Value == null ? "" : row.Cells[2].Value.ToString();
                    item.OperatingSystem = row.Cells[3].Value == null ? "" : row.Cells[3].Value.ToString();
                    item.Description = row.Cells[4].Value == null ? "" : row.Cells[4].Value.ToString();
                    item.Owner = row.Cells[5].Value == null ? "" : row.Cells[5].Value.ToString();
                    item.AcceptableUse = row.Cells[6].Value == null ? "" : row.Cells[6].Value.ToString();
                    item.Environment = row.Cells[7].Value == null ? "" : row.Cells[7].Value.ToString();
                    item.Backup = row.Cells[8].Value == null ? "" : row.Cells[8].Value.ToString();
                    item.DeviceClassification = row.Cells[9].Value == null ? "" : row.Cells[9].Value.ToString();
                    item.SensitiveClassification = row.Cells[10].Value == null ? "" : row.Cells[10].Value.ToString();
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Fails at the first asset classified exactly Not Authorised, with that spelling and
        /// letter case.
        /// </summary>
        public bool AssetInv_Authorized()
        {
            List<GDPRAsset> assets = OutputAssetTable();
            bool result = true;
            foreach (GDPRAsset asset in assets)
            {
                if (asset.DeviceClassification == "Not Authorised")
                {
                    return result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Lists every asset classified exactly Not Authorised, in table order.
        /// </summary>
        public List<GDPRAsset> AssetInv_Authorized_Output()
        {
            List<GDPRAsset> output = new List<GDPRAsset>();
            foreach (GDPRAsset asset in OutputAssetTable())
            {
                if (asset.DeviceClassification == "Not Authorised")
                {
                    output.Add(asset);
                }
            }
            return output;
        }

        /// <summary>
        /// Fails at the first asset with an empty owner. Whitespace counts as an owner because
        /// IsNullOrEmpty is used.
        /// </summary>
        public bool AssetInv_Not_Owned()
        {
            List<GDPRAsset> assets = OutputAssetTable();
            bool result = true;
            foreach (GDPRAsset asset in assets)
            {
                if (string.IsNullOrEmpty(asset.Owner))
                {
                    return result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Lists every asset with a null or empty owner, in table order.
        /// </summary>
        public List<GDPRAsset> AssetInv_Not_Owned_Output()
        {
            List<GDPRAsset> output = new List<GDPRAsset>();
            foreach (GDPRAsset asset in OutputAssetTable())
            {
                if (string.IsNullOrEmpty(asset.Owner))
                {
                    output.Add(asset);
                }
            }
            return output;
        }

        /// <summary>
        /// Reads only the first category of the user review worksheet; with no categories the list
        /// is empty. Under the CMMC module the authorised flag sits one column further right, in
        /// the seventh cell instead of the sixth, and the domain comes from a later part of the
        /// topic id.
        /// </summary>
        public List<UserAccess> OutputUserAccessTable()
        {
            List<UserAccess> result = new List<UserAccess>();
            List<SurveyCategory> categories = UserReview.Categories;

            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    List<InformTableRow> rows = topic.Table.Rows;
                    foreach (InformTableRow row in rows)
                    {
                        UserAccess item = new UserAccess();
                        item.UserName = row.Cells[0].Value == null ? "" : row.Cells[0].Value.ToString();
                        item.DisplayName = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
                        item.IsPrivileged = row.Cells[2].Value == null ? "" : row.Cells[2].Value.ToString();
                        item.LastLogin = row.Cells[3].Value == null ? "" : row.Cells[3].Value.ToString();
                        item.AccountType = row.Cells[4].Value == null ? "" : row.Cells[4].Value.ToString();
                        if (UserReview.Module == Survey.Model.Survey.InFormModule.CMMC)
                        {
                            item.Authorised = row.Cells[6].Value == null ? "" : row.Cells[6].Value.ToString();
                        }
                        else
                        {
                            item.Authorised = row.Cells[5].Value == null ? "" : row.Cells[5].Value.ToString();
                        }
                        // The domain name is one segment of the topic id split on underscores:
                        // index 3 normally, index 5 for CMMC. An id with parts A_B_C_D gives D. A
                        // domain containing an underscore is cut at it, and ids with too few parts
                        // throw.
                        List<string> idArray = topic.Id.Split('_').ToList();
                        if (UserReview.Module == Survey.Model.Survey.InFormModule.CMMC)
                        {
                            item.DomainName = idArray[5];
                        }
                        else
                        {
                            item.DomainName = idArray[3];
                        }

                        result.Add(item);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Skips accounts that the system-user test recognises, then keeps those whose authorised
        /// column is not exactly Yes.
        /// </summary>
        public List<UserAccess> UserReview_Unauthorized_User()
        {
            List<UserAccess> output = new List<UserAccess>();
            foreach (UserAccess item in OutputUserAccessTable())
            {
                if (NetworkDetectiveHelper.NdHelper.IsSystemUser(item.UserName, ""))
                {
                    continue;
                }
                if (item.Authorised != "Yes")
                {
                    output.Add(item);
                }
            }
            return output;
        }

        /// <summary>
        /// Returns true when the unauthorised list is empty, and false as soon as it has one entry.
        /// </summary>
        public bool Any_Unauthorized_User()
        {
            bool result = true;
            List<UserAccess> unauthorized = UserReview_Unauthorized_User();
            if (unauthorized.Count > 0) result = false;
            return result;
        }

        /// <summary>
        /// Matches the account type column exactly and case-sensitively against the given types. No
        /// system-user filtering happens here.
        /// </summary>
        public List<UserAccess> FormerUsers(List<string> formerUserTypes)
        {
            List<UserAccess> result = new List<UserAccess>();
            foreach (UserAccess item in OutputUserAccessTable())
            {
                if (formerUserTypes.Contains(item.AccountType)) result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Keeps non-system accounts whose type is neither Former User nor Former Third Party.
        /// </summary>
        public List<UserAccess> NonTerminatedUsers()
        {
            List<UserAccess> output = new List<UserAccess>();
            foreach (UserAccess item in OutputUserAccessTable())
            {
                if (NetworkDetectiveHelper.NdHelper.IsSystemUser(item.UserName, ""))
                {
                    continue;
                }
                if (item.AccountType != "Former User" && item.AccountType != "Former Third Party")
                {
                    output.Add(item);
                }
            }
            return output;
        }

        /// <summary>
        /// Queries enabled users whose pwdexpires column holds FALSE or False and skips system
        /// accounts. Any error is logged, and the users collected before it are still returned.
        /// </summary>
        public List<User> UsersPasswordNever()
        {
            List<User> userList = new List<User>();

            try
            {


                string sql = "select * from users where ( pwdexpires = 'FALSE' or pwdexpires = 'False') and access='enabled' ";
                DataTable dTable = new DataTable();
                assessmentScanData.db.GetDataTable(sql, ref dTable);

                foreach (DataRow dRow in dTable.Rows)
                {
                    User u = new User(dRow);

                    if (NetworkDetectiveHelper.NdHelper.IsSystemUser(u.UserName, ""))
                        continue;

                    userList.Add(u);

                }

            }
            catch (Exception err)
            {
                ReportLogger.Log("Error: " + err);

            }
            return userList;
        }

        /// <summary>
        /// Unlike the asset table, reads every category and topic of the personal data worksheet.
        /// Rows need twelve cells, and the twelfth marks whether the system is selected for
        /// scanning.
        /// </summary>
        public List<PersonalDataSelection> Output_PersonalDataScanSystem()
        {
            List<PersonalDataSelection> result = new List<PersonalDataSelection>();
            foreach (SurveyCategory category in this.PersonalData.Categories)
            {
                foreach (SurveyTopic topic in category.Topics)
                {
                    List<InformTableRow> rows = topic.Table.Rows;
                    foreach (InformTableRow row in rows)
                    {
                        PersonalDataSelection item = new PersonalDataSelection();
                        item.DeviceName = row.Cells[0].Value == null ? "" : row.Cells[0].Value.ToString();
                        item.DeviceType = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
                        item.IPAddress = row.Cells[2].Value == null ? "" : row.Cells[2].Value.ToString();
                        item.OperatingSystem = row.Cells[3].Value == null ? "" : row.Cells[3].Value.ToString();
                        item.SystemDes = row.Cells[4].Value == null ? "" : row.Cells[4].Value.ToString();
                        item.AssetOwner = row.Cells[5].Value == null ? "" : row.Cells[5].Value.ToString();
                        item.AcceptableUse = row.Cells[6].Value == null ? "" : row.Cells[6].Value.ToString();
                        item.Environment = row.Cells[7].Value == null ? "" : row.Cells[7].Value.ToString();
                        item.HasBackup = row.Cells[8].Value == null ? "" : row.Cells[8].Value.ToString();
                        item.DeviceClass = row.Cells[9].Value == null ? "" : row.Cells[9].Value.ToString();
                        item.SensitiveInfo = row.Cells[10].Value == null ? "" : row.Cells[10].Value.ToString();
                        item.SelectedScan = row.Cells[11].Value == null ? "" : row.Cells[11].Value.ToString();
                        result.Add(item);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Keeps the rows whose selection cell is yes in any letter case.
        /// </summary>
        public List<PersonalDataSelection> SelectionScan()
        {
            List<PersonalDataSelection> result = Output_PersonalDataScanSystem();
            List<PersonalDataSelection> personalDataSelectionScan = new List<PersonalDataSelection>();
            foreach (PersonalDataSelection item in result)
            {
                if (item.SelectedScan.ToUpper() == "YES") personalDataSelectionScan.Add(item);
            }
            return personalDataSelectionScan;
        }

        /// <summary>
        /// The category id is built from the domain name, so domain CORP gives SCAN_SELECTION_CORP.
        /// </summary>
        public Survey.Model.Topic SelectionScanTopic(string domainName)
        {
            return GetSurveyCategoryTopic(GdprConstants.TITLE_PERSONALDATASCANSYSTEMSELECTIONWORKSHEET, "SCAN_SELECTION_" + domainName, "SCAN_SELECTION_TABLE", survey);
        }

        /// <summary>
        /// Builds the walkthrough checklist from the first category's tables, with the second
        /// column as the item text key and the first column as its value. The positional
        /// walkthrough checks below all read this dictionary, so rows must keep their order, and
        /// item texts must be unique or Add throws.
        /// </summary>
        public Dictionary<string, string> Walkthrough_Checklist()
        {
            Dictionary<string, string> output = new Dictionary<string, string>();
            SurveyCategory category = SurveyHelper.GetCategoryWithId(this.SiteWalkthrough, this.SiteWalkthrough.Categories[0].Id)[0];
            foreach (SurveyTopic topic in category.Topics)
            {
                List<InformTableRow> rows = topic.Table.Rows;
                foreach (InformTableRow row in rows)
                {
                    string value = row.Cells[0].Value == null ? "" : row.Cells[0].Value.ToString();
                    string key = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
                    output.Add(key, value);
                }
            }
            return output;
        }

        /// <summary>
        /// Returns the item texts whose value is exactly True, in checklist order.
        /// </summary>
        public List<string> Walkthrough_Checklist_Output()
        {
            List<string> output = new List<string>();
            Dictionary<string, string> checklist = Walkthrough_Checklist();
            foreach (KeyValuePair<string, string> keyValuePair in checklist)
            {
                if (keyValuePair.Value.ToString() == "True")
                {
                    output.Add(keyValuePair.Key.ToString()); 
                }
            }
            return output;
        }

        /// <summary>
        /// Checks positions 2 to 7 inclusive, six items, and any True fails. If the checklist is
        /// shorter, ElementAt throws, the error is logged and the result stays true, so only the
        /// positions read before that count. With five entries, positions 2 to 4 are checked and
        /// the rest are ignored.
        /// </summary>
        public bool Walkthrough_11_1_1_A_G()
        {
            bool result = true;
            Dictionary<string, string> checklist = Walkthrough_Checklist();
            try
            {
                for (int i = 2; i <= 7; i++)
                {
                    if (checklist.ElementAt(i).Value.ToString() == "True")
                    {
                        return result = false;
                    }
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Positions 8 to 12, five items, with the same error handling.
        /// </summary>
        public bool Walkthrough_11_2_1_A_E()
        {
            bool result = true;
            Dictionary<string, string> checklist = Walkthrough_Checklist();
            try
            {
                for (int i = 8; i < 13; i++)
                {
                    if (checklist.ElementAt(i).Value.ToString() == "True")
                    {
                        return result = false;
                    }
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Positions 14 to 17, four items, with the same error handling.
        /// </summary>
        public bool Walkthrough_11_3_1_A_D()
        {
            bool result = true;
            Dictionary<string, string> checklist = Walkthrough_Checklist();
            try
            {
                for (int i = 14; i <= 17; i++)
                {
                    if (checklist.ElementAt(i).Value.ToString() == "True")
                    {
                        return result = false;
                    }
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Positions 18 and 19, with the same error handling.
        /// </summary>
        public bool Walkthrough_11_2_1_B_C()
        {
            bool result = true;
            Dictionary<string, string> checklist = Walkthrough_Checklist();
            try
            {
                for (int i = 18; i <= 19; i++)
                {
                    if (checklist.ElementAt(i).Value.ToString() == "True")
                    {
                        return result = false;
                    }
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Position 20 only, with the same error handling.
        /// </summary>
        public bool Walkthrough_11_2_3()
        {
            bool result = true;
            Dictionary<string, string> checklist = Walkthrough_Checklist();
            try
            {
                for (int i = 20; i <= 20; i++)
                {
                    if (checklist.ElementAt(i).Value.ToString() == "True")
                    {
                        return result = false;
                    }
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Position 21 only, with the same error handling.
        /// </summary>
        public bool Walkthrough_11_2_9()
        {
            bool result = true;
            Dictionary<string, string> checklist = Walkthrough_Checklist();
            try
            {
                for (int i = 21; i <= 21; i++)
                {
                    if (checklist.ElementAt(i).Value.ToString() == "True")
                    {
                        return result = false;
                    }
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Position 0 alone and no error handling, so an empty checklist throws.
        /// </summary>
        public bool Walkthrough_8_3_1()
        {
            bool result = true;
            Dictionary<string, string> checklist = Walkthrough_Checklist();
            if (checklist.ElementAt(0).Value.ToString() == "True") result = false;
            return result;
        }

        /// <summary>
        /// Position 1 alone and no error handling, so a checklist with fewer than two items throws.
        /// </summary>
        public bool Walkthrough_8_3_2()
        {
            bool result = true;
            Dictionary<string, string> checklist = Walkthrough_Checklist();
            if (checklist.ElementAt(1).Value.ToString() == "True") result = false;
            return result;
        }

        /// <summary>
        /// Each category of the external port worksheet stands for one address, whose Name is
        /// copied into Ip, and each table row is a port on it. Rows supply the port, the
        /// justification and whether the protocol is secure. The fourth cell, when it can be read,
        /// feeds the documentation flag; errors while reading it are ignored and leave it empty.
        /// </summary>
        public List<ExternalPortClass> GetExternalPort()
        {
           
            List<ExternalPortClass> result = new List<ExternalPortClass>();
           
                foreach (SurveyCategory category in ExternalPort.Categories)
                {
                    foreach (SurveyTopic topic in category.Topics)
                    {
                        List<InformTableRow> rows = topic.Table.Rows;
                        foreach (InformTableRow row in rows)
                        {
                            ExternalPortClass item = new ExternalPortClass();
                            item.Ip = category.Name;
                            item.PortNumber = row.Cells[0].Value == null ? "" : row.Cells[0].Value.ToString();
                            item.Justification = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
                            item.ProtocolSecure = row.Cells[2].Value == null ? "" : row.Cells[2].Value.ToString();
                            string documented = "";
                            try
                            {
                                if (row.Cells.Count > 2)
                                {
                                    documented = row.Cells[3].Value == null ? "" : row.Cells[3].Value.ToString();
                                }
                            }catch(Exception e)
                            {

                            }
                            // Documented is Yes when the cell says Yes, or when it does not say No
                            // and the topic has attachments. Examples: blank with an attachment
                            // gives Yes, No with an attachment gives No, and blank without one
                            // gives No.
                            bool justDoc = documented.Equals("Yes");
                            bool hasAttachments = !documented.Equals("No") && topic.Attachments.Count > 0;
                            if (justDoc || hasAttachments) item.Documented = "Yes";
                            else item.Documented = "No";
                            result.Add(item);
                        }
                    }
                }
            
            return result;
        }

        /// <summary>
        /// Compensating checks of this form pass only when the category exists and every topic in
        /// it has a non-whitespace response. A missing category fails, and a category with no
        /// topics passes.
        /// </summary>
        public bool Compensating_CCW2C()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW2C");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }

        /// <summary>
        /// Same completeness rule for category CCW2B.
        /// </summary>
        public bool Compensating_CCW2B()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW2B");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }


        /// <summary>
        /// Same completeness rule for category CCW2A.
        /// </summary>
        public bool Compensating_CCW2A()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW2A");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }


        /// <summary>
        /// Same completeness rule for category CCW1, so every principle's compensating topic must
        /// be filled.
        /// </summary>
        public bool Compensating_CCW1()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW1");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }

        public bool GDPRComplianceQuestionnaire_Principles_Relating_CCW()
        {
            bool result = true;
            Dictionary<string, string> prinRelating = GDPRComplianceQuestionnaire_Principles_Relating();
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW1");

            foreach (KeyValuePair<string, string> keyValuePair in prinRelating)
            {
                if ((keyValuePair.Value.ToString().ToUpper() == "NO") || (string.IsNullOrWhiteSpace(keyValuePair.Value.ToString())))
                {
                    foreach (SurveyTopic topic in categories[0].Topics)
                    {
                        if (topic.Name.Contains(keyValuePair.Key.ToString()))
                        {
                            if (string.IsNullOrWhiteSpace(topic.Response))
                            {
                                result = true;// true as issue not in place
                            }
                        }
                    }
                }                                              
            }
            return result;
        }

        /// <summary>
        /// Same completeness rule for category CCW3.
        /// </summary>
        public bool Compensating_CCW3()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW3");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }

        /// <summary>
        /// Same completeness rule for category CCW4.
        /// </summary>
        public bool Compensating_CCW4()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW4");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }

        /// <summary>
        /// Same rule for CCW5, except that the topic GDPR_PRIVACY_REVIEW_TABLE_CCW is not required.
        /// </summary>
        public bool Compensating_CCW5()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW5");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (topic.Id == "GDPR_PRIVACY_REVIEW_TABLE_CCW") continue;
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }

        /// <summary>
        /// Considers only the topic GDPR_PRIVACY_REVIEW_TABLE_CCW_12 inside CCW5. If that topic is
        /// absent the result is true, and only a missing category fails.
        /// </summary>
        public bool Compensating_CCW5_B()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW5");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (topic.Id != "GDPR_PRIVACY_REVIEW_TABLE_CCW_12") continue;
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }

        /// <summary>
        /// Same completeness rule for category CCW6, with every topic required.
        /// </summary>
        public bool Compensating_CCW6()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW6");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }

        /// <summary>
        /// Only topic GDPR_PRIVACY_REVIEW_TABLE_CCW_0 in CCW6 is tested, and an absent topic
        /// passes.
        /// </summary>
        public bool Compensating_CCW6_3_13()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW6");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (topic.Id != "GDPR_PRIVACY_REVIEW_TABLE_CCW_0") continue; 
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }

        /// <summary>
        /// Only topic GDPR_PRIVACY_REVIEW_TABLE_CCW_12 in CCW6 is tested, and an absent topic
        /// passes.
        /// </summary>
        public bool Compensating_CCW6_3_14()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW6");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (topic.Id != "GDPR_PRIVACY_REVIEW_TABLE_CCW_12") continue;
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }

        /// <summary>
        /// Only the topic whose id equals the category id CCW7 is required, and other topics in the
        /// category are ignored. The same pattern applies to CCW8 to CCW12 below.
        /// </summary>
        public bool Compensating_CCW7()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW7");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (topic.Id != "CCW7") continue;
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }

        public bool Compensating_CCW8()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW8");

            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (topic.Id != "CCW8") { continue; }
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }

        public bool Compensating_CCW9()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW9");

            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (topic.Id != "CCW9") { continue; }
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }

        public bool Compensating_CCW10()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW10");

            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (topic.Id != "CCW10") { continue; }
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }

        public bool Compensating_CCW11()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW11");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (topic.Id != "CCW11") { continue; }
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }

        /// <summary>
        /// Returns the response of topic CCW11, or an empty string when the category or topic is
        /// absent or blank. If several topics share the id, the last non-blank one wins.
        /// </summary>
        public string Compensating_CCW11_Output()
        {
            string result = "";
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW11");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (topic.Id != "CCW11") { continue; }
                    if (!string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = topic.Response;
                    }
                }
            }
            return result;
        }

        public bool Compensating_CCW12()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW12");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (topic.Id != "CCW12") { continue; }
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }

        /// <summary>
        /// Returns the response of topic CCW12 on the same terms as the CCW11 output.
        /// </summary>
        public string Compensating_CCW12_Output()
        {
            string result = "";
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW12");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (topic.Id != "CCW12") { continue; }
                    if (!string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = topic.Response;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same completeness rule for category CCW13, with a missing category failing.
        /// </summary>
        public bool MediaTransferBestPractices_CCW()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW13");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }

        /// <summary>
        /// Returns name → response for every CCW13 topic, blanks included. Repeated topic names
        /// throw on Add.
        /// </summary>
        public Dictionary<string, string> MediaTransferBestPractices_CCW_Output()
        {
            Dictionary<string, string> output = new Dictionary<string, string>();
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW13");
            bool result = true;
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    output.Add(topic.Name, topic.Response);
                }
            }
            return output;
        }

        /// <summary>
        /// Unlike most compensating checks, a missing CCW14 category leaves the result true. Only a
        /// blank topic fails.
        /// </summary>
        public bool ProgramSourceCode_CCW()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW14");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns name → response for every CCW14 topic, blanks included.
        /// </summary>
        public Dictionary<string, string> ProgramSourceCode_CCW_Output()
        {
            Dictionary<string, string> output = new Dictionary<string, string>();
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW14");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    output.Add(topic.Name, topic.Response);
                }
            }
            return output;
        }

        /// <summary>
        /// Same completeness rule for category CCW15, with a missing category failing.
        /// </summary>
        public bool Compensating_CCW15()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW15");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else result = false;
            return result;
        }

        /// <summary>
        /// As with CCW14, a missing CCW16 category leaves the result true.
        /// </summary>
        public bool WalkThrough_CCW()
        {
            bool result = true;
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW16");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    if (string.IsNullOrWhiteSpace(topic.Response))
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        public Dictionary<string, string> WalkThrough_CCW_Output()
        {
            Dictionary<string, string> output = new Dictionary<string, string>();
            List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW16");
            if (categories.Count > 0)
            {
                foreach (SurveyTopic topic in categories[0].Topics)
                {
                    output.Add(topic.Name, topic.Response);
                }
            }
            return output;
        }

        /// <summary>
        /// Treats each topic in the category for never-expiring passwords as a user: a non-blank
        /// response marks it, and the topic Name serves as the user name. The name is looked up in
        /// every domain, so a user found in two domains is added twice. Errors are logged, and the
        /// users found so far are returned.
        /// </summary>
        public List<User> UserPasswordExpireNever_CCW()
        {
            List<User> userList = new List<User>();
            try
            {
                List<SurveyCategory> categories = SurveyHelper.GetCategoryWithId(Compensating, "CCW_USER PASSWORD SET TO NEVER EXPIRE");
                if (categories.Count > 0)
                {
                    foreach (SurveyTopic topic in categories[0].Topics)
                    {
                        if (!string.IsNullOrWhiteSpace(topic.Response))
                        {
                            foreach(SQLite.Data.SqlDomain domain in assessmentScanData.domains)
                            {
                                User u = assessmentScanData.GetUserByDomainAndUserName(domain.id, topic.Name);
                                if(u != null)
                                {
                                    userList.Add(u);
                                }
                            }
                            
                        }
                    }
                }
            }
            catch (Exception err)
            {
                ReportLogger.Log("Error: " + err);

            }
            return userList;
        }

        /// <summary>
        /// Delegates to the compensating helper, passing the compensating worksheet and the issue
        /// title unchanged.
        /// </summary>
        public bool checkCCW(string issueTitle)
        {
            bool result = GDPRCCWHelper.CCW_InPlace(Compensating, issueTitle);
            return result;
        }
        /// <summary>
        /// Builds the privacy policy dictionary again on every call and passes it, with the
        /// compensating worksheet, to the helper.
        /// </summary>
        public bool privacyPolicyCheck1(string issueTitle)
        {
            Dictionary<string, string> privacyPolicy = GDPRComplianceQuestionnaire_Privacy_Policy();
            bool result = GDPRCCWHelper.CCW_Privacy_PolicyCheck1(Compensating, privacyPolicy, issueTitle);
            return result;
        }

        public bool privacyPolicyCheck2(string issueTitle)
        {
            Dictionary<string, string> privacyPolicy = GDPRComplianceQuestionnaire_Privacy_Policy();
            bool result = GDPRCCWHelper.CCW_Privacy_PolicyCheck2(Compensating, privacyPolicy, issueTitle);
            return result;
        }

        /// <summary>
        /// Each walkthrough delegate rebuilds the checklist on every call and hands it to the
        /// matching helper check. Nothing is cached between calls, so answers changed in the
        /// worksheet are seen at once.
        /// </summary>
        public bool walkthrough831(string issueTitle)
        {
            Dictionary<string, string> waklthroughChecklist = Walkthrough_Checklist();
            bool result = GDPRCCWHelper.CCW_WalkThrough831(Compensating, waklthroughChecklist, issueTitle);
            return result;
        }

        public bool walkthrough832(string issueTitle)
        {
            Dictionary<string, string> waklthroughChecklist = Walkthrough_Checklist();
            bool result = GDPRCCWHelper.CCW_WalkThrough832(Compensating, waklthroughChecklist, issueTitle);
            return result;
        }

        public bool walkthrough1(string issueTitle)
        {
            Dictionary<string, string> waklthroughChecklist = Walkthrough_Checklist();
            bool result = GDPRCCWHelper.CCW_WalkThrough1(Compensating, waklthroughChecklist, issueTitle);
            return result;
        }

        public bool walkthrough2(string issueTitle)
        {
            Dictionary<string, string> waklthroughChecklist = Walkthrough_Checklist();
            bool result = GDPRCCWHelper.CCW_WalkThrough2(Compensating, waklthroughChecklist, issueTitle);
            return result;
        }

        public bool walkthrough3(string issueTitle)
        {
            Dictionary<string, string> waklthroughChecklist = Walkthrough_Checklist();
            bool result = GDPRCCWHelper.CCW_WalkThrough3(Compensating, waklthroughChecklist, issueTitle);
            return result;
        }

        public bool walkthrough4(string issueTitle)
        {
            Dictionary<string, string> waklthroughChecklist = Walkthrough_Checklist();
            bool result = GDPRCCWHelper.CCW_WalkThrough4(Compensating, waklthroughChecklist, issueTitle);
            return result;
        }

        public bool walkthrough5(string issueTitle)
        {
            Dictionary<string, string> waklthroughChecklist = Walkthrough_Checklist();
            bool result = GDPRCCWHelper.CCW_WalkThrough5(Compensating, waklthroughChecklist, issueTitle);
            return result;
        }

        public bool walkthrough6(string issueTitle)
        {
            Dictionary<string, string> waklthroughChecklist = Walkthrough_Checklist();
            bool result = GDPRCCWHelper.CCW_WalkThrough6(Compensating, waklthroughChecklist, issueTitle);
            return result;
        }

        /// <summary>
        /// For each computer with id above zero that passes Include for the run date, reads whether
        /// WMI worked and which endpoint products were found. A computer is listed only when it has
        /// at least one antivirus entry and none has IsEnabled exactly True. No entries at all is
        /// not reported here. Any exception ends the scan, is logged, and the computers found so
        /// far are returned.
        /// </summary>
        public List<Computer> GDPR_PCI_AntiVirusNotEnabled(string[] savedServices)
        {
            List<Computer> result = new List<Computer>();
            try
            {
                // Runs once before the loop with the saved service names, which are also passed to
                // every GetEndpointSoftware call.
                assessmentScanData.BuildDetectByServiceList(savedServices);

                List<int> list = assessmentScanData.GetComputerIds("id > 0");
                foreach (int comId in list)
                {
                    Computer com = assessmentScanData.GetComputerDetails(comId, AssessmentData.ComputerParts.Base);
                    if (!com.Include(assessmentScanData.runDate)) continue;

                    bool wmiWorks = false;
                    string sVal = "";
                    // wmiWorks is stored as text, so true in any letter case counts.
                    assessmentScanData.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + comId.ToString(), ref sVal);
                    if (sVal.ToLower() == "true")
                    {
                        wmiWorks = true;
                    }

                    List<SecurityCenter> antiVirus = new List<SecurityCenter>();
                    List<SecurityCenter> antiSpyware = new List<SecurityCenter>();
                    List<SecurityCenter> firewall = new List<SecurityCenter>();
                    List<SecurityCenter> backup = new List<SecurityCenter>();
                    assessmentScanData.GetEndpointSoftware(comId, ref antiVirus, ref antiSpyware, ref firewall, ref backup, savedServices);

                    if (antiVirus.Count == 0 && wmiWorks)
                    {
                    }
                    else if (antiVirus.Count > 0)
                    {
                        bool fAntiVirusOnScreen = false;
                        foreach (SecurityCenter secItem in antiVirus)
                        {
                            if (secItem.IsEnabled == "True")
                            {
                                fAntiVirusOnScreen = true;
                            }
                        }
                        if (!fAntiVirusOnScreen)
                        {
                            result.Add(com);
                        }
                    }
                }

            }
            catch (Exception err)
            {
                ReportLogger.Log(err);
            }
            return result;
        }

        public List<Computer> GDPR_PCI_AntiVirusNotUpToDate(string[] savedServices)
        {
            List<Computer> result = new List<Computer>();
            try
            {
                assessmentScanData.BuildDetectByServiceList(savedServices);

                // Leaves out computers whose os, registry OS version or caption contains both win
                // and server. SQLite's LIKE ignores ASCII letter case by default, so Windows
                // Server matches.
                List<int> list = assessmentScanData.GetComputerIds("id > 0 and not ((os like '%win%' and os like '%server%' and os not null) or (osVersionFromRegistry like '%win%' and osVersionFromRegistry like '%server%' and osVersionFromRegistry not null) or (caption like '%win%' and caption like '%server%' and caption not null))");
                foreach (int comId in list)
                {
                    Computer com = assessmentScanData.GetComputerDetails(comId, AssessmentData.ComputerParts.Base);
                    if (!com.Include(assessmentScanData.runDate)) continue;

                    bool wmiWorks = false;
                    string sVal = "";
                    assessmentScanData.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + comId.ToString(), ref sVal);
                    if (sVal.ToLower() == "true")
                    {
                        wmiWorks = true;
                    }

                    List<SecurityCenter> antiVirus = new List<SecurityCenter>();
                    List<SecurityCenter> antiSpyware = new List<SecurityCenter>();
                    List<SecurityCenter> firewall = new List<SecurityCenter>();
                    List<SecurityCenter> backup = new List<SecurityCenter>();
                    assessmentScanData.GetEndpointSoftware(comId, ref antiVirus, ref antiSpyware, ref firewall, ref backup, savedServices);

                    if (antiVirus.Count == 0 && wmiWorks)
                    {
                    }
                    else if (antiVirus.Count > 0)
                    {
                        bool fAntiVirusOnScreen = false;
                        foreach (SecurityCenter secItem in antiVirus)
                        {
                            // An UpToDate of True or N/A on any antivirus entry clears the
                            // computer.
                            if (secItem.UpToDate == "True" || secItem.UpToDate == "N/A")
                            {
                                fAntiVirusOnScreen = true;
                            }
                        }

                        if (!fAntiVirusOnScreen)
                        {
                            result.Add(com);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                ReportLogger.Log(err);
            }
            return result;

        }

        /// <summary>
        /// Lists computers with no antivirus entry only when WMI worked, so a computer whose
        /// collection failed is not reported as missing antivirus.
        /// </summary>
        public List<Computer> AntiVirusNotInstalled(string[] savedServices)
        {
            List<Computer> result = new List<Computer>();
            try
            {
                assessmentScanData.BuildDetectByServiceList(savedServices);

                List<int> list = assessmentScanData.GetComputerIds("id > 0");
                foreach (int comId in list)
                {
                    Computer com = assessmentScanData.GetComputerDetails(comId, AssessmentData.ComputerParts.Base);
                    if (!com.Include(assessmentScanData.runDate)) continue;

                    bool wmiWorks = false;
                    string sVal = "";
                    assessmentScanData.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + comId.ToString(), ref sVal);
                    if (sVal.ToLower() == "true")
                    {
                        wmiWorks = true;
                    }

                    List<SecurityCenter> antiVirus = new List<SecurityCenter>();
                    List<SecurityCenter> antiSpyware = new List<SecurityCenter>();
                    List<SecurityCenter> firewall = new List<SecurityCenter>();
                    List<SecurityCenter> backup = new List<SecurityCenter>();
                    assessmentScanData.GetEndpointSoftware(comId, ref antiVirus, ref antiSpyware, ref firewall, ref backup, savedServices);

                    if (antiVirus.Count == 0 && wmiWorks)
                    {
                        result.Add(com);
                    }

                }

            }
            catch (Exception err)
            {
                ReportLogger.Log(err);
            }
            return result;
        }

        /// <summary>
        /// Unlike the antivirus enabled check, a computer with no antispyware entry and working WMI
        /// is listed too, alongside computers whose entries are all not enabled.
        /// </summary>
        public List<Computer> GDPR_PCI_AntiSpywareNotEnabled(string[] savedServices)
        {
            List<Computer> result = new List<Computer>();
            try
            {
                assessmentScanData.BuildDetectByServiceList(savedServices);

                List<int> list = assessmentScanData.GetComputerIds("id > 0");
                foreach (int comId in list)
                {
                    Computer com = assessmentScanData.GetComputerDetails(comId, AssessmentData.ComputerParts.Base);
                    if (!com.Include(assessmentScanData.runDate)) continue;

                    bool wmiWorks = false;
                    string sVal = "";
                    assessmentScanData.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + comId.ToString(), ref sVal);
                    if (sVal.ToLower() == "true")
                    {
                        wmiWorks = true;
                    }

                    List<SecurityCenter> antiVirus = new List<SecurityCenter>();
                    List<SecurityCenter> antiSpyware = new List<SecurityCenter>();
                    List<SecurityCenter> firewall = new List<SecurityCenter>();
                    List<SecurityCenter> backup = new List<SecurityCenter>();
                    assessmentScanData.GetEndpointSoftware(comId, ref antiVirus, ref antiSpyware, ref firewall, ref backup, savedServices);

                    if (antiSpyware.Count == 0 && wmiWorks)
                    {
                        result.Add(com);
                    }
                    else if (antiSpyware.Count > 0)
                    {
                        bool fAntiVirusOnScreen = false;
                        foreach (SecurityCenter secItem in antiSpyware)
                        {
                            if (secItem.IsEnabled == "True")
                            {
                                fAntiVirusOnScreen = true;
                            }
                        }

                        if (!fAntiVirusOnScreen)
                        {
                            result.Add(com);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                ReportLogger.Log(err);
            }
            return result;
        }

        /// <summary>
        /// Same server exclusion and up-to-date rule as the antivirus version, applied to
        /// antispyware entries.
        /// </summary>
        public List<Computer> GDPR_PCI_AntiSpywareNoteUpToDate(string[] savedServices)
        {
            List<Computer> result = new List<Computer>();
            try
            {
                assessmentScanData.BuildDetectByServiceList(savedServices);

                List<int> list = assessmentScanData.GetComputerIds("id > 0 and not ((os like '%win%' and os like '%server%' and os not null) or (osVersionFromRegistry like '%win%' and osVersionFromRegistry like '%server%' and osVersionFromRegistry not null) or (caption like '%win%' and caption like '%server%' and caption not null))");
                foreach (int comId in list)
                {
                    Computer com = assessmentScanData.GetComputerDetails(comId, AssessmentData.ComputerParts.Base);
                    if (!com.Include(assessmentScanData.runDate)) continue;

                    bool wmiWorks = false;
                    string sVal = "";
                    assessmentScanData.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + comId.ToString(), ref sVal);
                    if (sVal.ToLower() == "true")
                    {
                        wmiWorks = true;
                    }

                    List<SecurityCenter> antiVirus = new List<SecurityCenter>();
                    List<SecurityCenter> antiSpyware = new List<SecurityCenter>();
                    List<SecurityCenter> firewall = new List<SecurityCenter>();
                    List<SecurityCenter> backup = new List<SecurityCenter>();
                    assessmentScanData.GetEndpointSoftware(comId, ref antiVirus, ref antiSpyware, ref firewall, ref backup, savedServices);

                    if (antiSpyware.Count == 0 && wmiWorks)
                    {
                    }
                    else if (antiSpyware.Count > 0)
                    {
                        bool fAntiVirusOnScreen = false;
                        foreach (SecurityCenter secItem in antiSpyware)
                        {
                            if (secItem.UpToDate == "True" || secItem.UpToDate == "N/A")
                            {
                                fAntiVirusOnScreen = true;
                            }
                        }

                        if (!fAntiVirusOnScreen)
                        {
                            result.Add(com);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                ReportLogger.Log(err);
            }
            return result;
        }

        /// <summary>
        /// A computer with no backup entry is listed whether or not WMI worked. Otherwise it needs
        /// at least one entry whose IsEnabled is True or N/A.
        /// </summary>
        public List<Computer> GDPR_PCI_EndPointBackUp(string[] savedServices)
        {
            List<Computer> result = new List<Computer>();
            try
            {
                assessmentScanData.BuildDetectByServiceList(savedServices);

                List<int> list = assessmentScanData.GetComputerIds("id > 0");
                foreach (int comId in list)
                {
                    Computer com = assessmentScanData.GetComputerDetails(comId, AssessmentData.ComputerParts.Base);
                    if (!com.Include(assessmentScanData.runDate)) continue;

                    bool wmiWorks = false;
                    string sVal = "";
                    assessmentScanData.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + comId.ToString(), ref sVal);
                    if (sVal.ToLower() == "true")
                    {
                        wmiWorks = true;
                    }
                    List<SecurityCenter> antiVirus = new List<SecurityCenter>();
                    List<SecurityCenter> antiSpyware = new List<SecurityCenter>();
                    List<SecurityCenter> firewall = new List<SecurityCenter>();
                    List<SecurityCenter> backup = new List<SecurityCenter>();
                    assessmentScanData.GetEndpointSoftware(comId, ref antiVirus, ref antiSpyware, ref firewall, ref backup, savedServices);

                    if (backup.Count == 0)
                    {
                        result.Add(com);
                    }
                    else
                    {
                        bool isBackup = false;
                        foreach (SecurityCenter s in backup)
                        {
                            if (s.IsEnabled == "True" || s.IsEnabled == "N/A")
                            {
                                isBackup = true;
                            }
                        }
                        if (!isBackup)
                        {
                            result.Add(com);
                        }
                    }

                }
                
             
            }
            catch (Exception err)
            {
                ReportLogger.Log(err);
            }
            return result;
        }

        /// <summary>
        /// Returns the user review rows typed Former User or Former Third Party.
        /// </summary>
        public List<UserAccess> GDPR_PotentialTerminatedUsers()
        {
            List<UserAccess> userAccessesNDTerminated = new List<UserAccess>();

            List<string> FormerUserTypes = new List<string>();
            FormerUserTypes.Add("Former User");
            FormerUserTypes.Add("Former Third Party");
            userAccessesNDTerminated = FormerUsers(FormerUserTypes);

            return userAccessesNDTerminated;
        }
        /// <summary>
        /// For every scanned computer, reads the Enforce password history rows from its password
        /// policy. The first space-separated word is parsed as a number, and Disabled, Not
        /// Applicable and Not Defined count as 0. Values below 4 are collected: 3 passwords
        /// remembered is listed and 24 is not. A non-numeric first word makes Convert throw, and
        /// that row is logged and skipped.
        /// </summary>
        public List<string> GDPR_PCI_PasswordRepeatPolicy()
        {
            Dictionary<string, List<PolicySettingRow>> securitySettings = new Dictionary<string, List<PolicySettingRow>>();
            Dictionary<int, List<string>> highestRepeat = new Dictionary<int, List<string>>();
            foreach (ComputerSecurityAssessment com in securityScanData.ComputerList)
            {
                securityScanData.GetPolicySettingRows(com.computerName, com.passwordPolicy, ref securitySettings);
                string key = "Enforce password history";
                if (securitySettings.ContainsKey(key))
                {
                    List<PolicySettingRow> secList = securitySettings[key];
                    foreach (PolicySettingRow secItem in secList)
                    {
                        try
                        {
                            int repeat = 0;
                            if (secItem.setting.ToUpper() == "DISABLED" || secItem.setting.ToUpper() == "NOT APPLICABLE" || secItem.setting.ToUpper() == "NOT DEFINED")
                            {
                                repeat = 0;
                            }
                            else
                            {
                                string[] parts = secItem.setting.Split(' ');
                                if (parts.Length > 0)
                                    repeat = Convert.ToInt32(parts[0]);
                            }
                            if (repeat == 0 || repeat < 4)
                            {
                                string computerName = com.computerName;
                                if (!highestRepeat.ContainsKey(repeat))
                                {
                                    highestRepeat.Add(repeat, new List<string>());
                                }
                                highestRepeat[repeat].Add(computerName);
                            }
                        }
                        catch (Exception e)
                        {
                            ReportLogger.Log(e);
                        }
                    }
                }
            }
            // Names are grouped by value and then flattened in the order the values first
            // appeared. A computer with several qualifying rows appears several times.
            List<string> count = new List<string>();
            foreach (int ageKey in highestRepeat.Keys)
            {
                count.AddRange(highestRepeat[ageKey]);
            }
            return count;

        }
        /// <summary>
        /// Reads Maximum password age rows. Disabled and Not Applicable count as 0; otherwise the
        /// first word is parsed. A value of 0 or above 90 is listed: 42 days passes and 365 days is
        /// listed. Not Defined has no special case here, so it fails to parse and is logged.
        /// </summary>
        public List<string> GDPR_PCI_PasswordChangePolicy()
        {
            Dictionary<string, List<PolicySettingRow>> securitySettings = new Dictionary<string, List<PolicySettingRow>>();
            Dictionary<int, List<string>> highestLifetime = new Dictionary<int, List<string>>();
            foreach (ComputerSecurityAssessment com in securityScanData.ComputerList)
            {
                securityScanData.GetPolicySettingRows(com.computerName, com.passwordPolicy, ref securitySettings);
                string key = "Maximum password age";
                if (securitySettings.ContainsKey(key))
                {
                    List<PolicySettingRow> secList = securitySettings[key];
                    foreach (PolicySettingRow secItem in secList)
                    {
                        try
                        {
                            int age = 0;
                            if (secItem.setting.ToUpper() == "DISABLED" || secItem.setting.ToUpper() == "NOT APPLICABLE")
                            {
                                age = 0;
                            }
                            else
                            {
                                string[] parts = secItem.setting.Split(' ');
                                if (parts.Length > 0)
                                    age = Convert.ToInt32(parts[0]);
                            }
                            if (age == 0 || age > 90)
                            {
                                string computerName = com.computerName;
                                if (!highestLifetime.ContainsKey(age))
                                {
                                    highestLifetime.Add(age, new List<string>());
                                }
                                highestLifetime[age].Add(computerName);
                            }
                        }
                        catch (Exception e)
                        {
                            ReportLogger.Log(e);
                        }
                    }
                }
            }
            List<string> result = new List<string>();
            foreach (int ageKey in highestLifetime.Keys)
            {
                result.AddRange(highestLifetime[ageKey]);
                
            }
            return result;
        }


        public List<string> GDPR_PCI_RequiredAuthentication()
        {
            List<string> result = new List<string>();
            return result;
        }
        /// <summary>
        /// Reads Account lockout duration from the lockout policy. Disabled and Not Applicable
        /// count as 0; otherwise the first word is parsed. Values of 0 or above 30 are listed, and
        /// the Contains test keeps each computer once per value. The -1 start is replaced by either
        /// branch, unless parsing throws and the row is skipped.
        /// </summary>
        public List<string> GDPR_PCI_PasswordLockoutDuration()
        {
            Dictionary<string, List<PolicySettingRow>> securitySettings = new Dictionary<string, List<PolicySettingRow>>();
            Dictionary<int, List<string>> smallestLockout = new Dictionary<int, List<string>>();
            foreach (ComputerSecurityAssessment com in securityScanData.ComputerList)
            {
                securityScanData.GetPolicySettingRows(com.computerName, com.accountLockoutPolicy, ref securitySettings);
                string key = "Account lockout duration";
                if (securitySettings.ContainsKey(key))
                {
                    List<PolicySettingRow> secList = securitySettings[key];
                    foreach (PolicySettingRow secItem in secList)
                    {
                        try
                        {
                            int lockout = -1;
                            if (secItem.setting.ToUpper() == "DISABLED" || secItem.setting.ToUpper() == "NOT APPLICABLE")
                            {
                                lockout = 0;
                            }
                            else
                            {
                                string[] parts = secItem.setting.Split(' ');
                                if (parts.Length > 0)
                                    lockout = Convert.ToInt32(parts[0]);
                            }
                            if (lockout == 0 || lockout > 30)
                            {
                                if (!smallestLockout.ContainsKey(lockout))
                                {
                                    smallestLockout.Add(lockout, new List<string>());
                                }
                                if (!smallestLockout[lockout].Contains(com.computerName))
                                {
                                    smallestLockout[lockout].Add(com.computerName);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            ReportLogger.Log(e);
                        }
                    }
                }
            }
            List<string> result = new List<string>();
            foreach(int lockoutKey in smallestLockout.Keys)
            {
                result.AddRange(smallestLockout[lockoutKey]);
            }
            return result;
        }

        /// <summary>
        /// Reads Account lockout threshold and parses the first word with no special words handled,
        /// so text such as Disabled throws and is logged. Thresholds of 0 or above 6 are listed: 0
        /// invalid logon attempts and 10 invalid logon attempts both qualify, and 5 does not.
        /// </summary>
        public List<string> GDPR_PCI_PasswordLockout()
        {
            Dictionary<string, List<PolicySettingRow>> securitySettings = new Dictionary<string, List<PolicySettingRow>>();
            Dictionary<int, List<string>> smallestLockout = new Dictionary<int, List<string>>();
            foreach (ComputerSecurityAssessment com in securityScanData.ComputerList)
            {
                securityScanData.GetPolicySettingRows(com.computerName, com.accountLockoutPolicy, ref securitySettings);
                string key = "Account lockout threshold";
                if (securitySettings.ContainsKey(key))
                {
                    List<PolicySettingRow> secList = securitySettings[key];
                    foreach (PolicySettingRow secItem in secList)
                    {
                        try
                        {
                            string[] parts = secItem.setting.Split(' ');
                            if (parts.Length > 0)
                            {
                                int lockout = Convert.ToInt32(parts[0]);
                                if (lockout == 0 || lockout > 6)
                                {
                                    if (!smallestLockout.ContainsKey(lockout))
                                    {
                                        smallestLockout.Add(lockout, new List<string>());
                                    }
                                    smallestLockout[lockout].Add(com.computerName);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            ReportLogger.Log(e);
                        }
                    }
                }
            }

            List<string> result = new List<string>();
            foreach(int lockoutKey in smallestLockout.Keys)
            {
                result.AddRange(smallestLockout[lockoutKey]);
            }
            return result;
        }

        /// <summary>
        /// Combines the update output with the patch summary built from Windows Update data. Each
        /// IP with at least one issue whose Score contains Failed but not non-critical is picked,
        /// with case-sensitive matching and null scores skipped. Each IP is taken once and mapped
        /// to computer ids, whose base details are returned.
        /// </summary>
        public List<Computer> GDPR_PCI_SecurityPatches()
        {
            List<Msba> mbsas = assessmentScanData.GetMbsaUpdatesOutput();
            mbsas.AddRange(assessmentScanData.GetMbsaPatchSummaryFromWindowsUpdates(-1));
            List<string> ips = new List<string>();
            foreach (Msba m in mbsas)
            {
                if (m.IssueList.Count < 1) continue;
                if (ips.Contains(m.Ip)) continue;

                for (int i = 0; i < m.IssueList.Count; i++)
                {
                    MbsaIssue mi = m.IssueList[i];
                    if (mi.Score == null) continue;
                    if (mi.Score.IndexOf("Failed") < 0) continue;
                    if (mi.Score.IndexOf("non-critical") >= 0) continue;
                    if (!ips.Contains(m.Ip))
                        ips.Add(m.Ip);
                    // One qualifying issue is enough for the IP, so the rest of its issue list is
                    // skipped.
                    break;
                }

            }
            List<int> comIds = new List<int>();
            foreach (string ip in ips)
            {
                comIds.AddRange(assessmentScanData.GetComputerIdsByIp(ip));
            }
            return assessmentScanData.GetComputersDetails(comIds, AssessmentData.ComputerParts.Base);
        }

        /// <summary>
        /// Keys take the exact form port, space, slash, space, protocol in upper case, and lookups
        /// must use the same text. Add throws on a repeated key, so every entry must be unique.
        /// </summary>
        public Dictionary<string, string> GetProtocolCommonNames()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("21 / TCP", "FTP"); // File Transfer Protocol
            result.Add("25 / TCP", "SMTP"); // Simple Mail Transfer Protocol
            result.Add("53 / TCP", "DNS"); // Domain Name System
            result.Add("69 / UDP", "Trivial File Transfer Protocol (TFTP)"); // Trivial File Transfer Protocol
            result.Add("80 / TCP", "HTTP"); // Hypertext Transfer Protocol (HTTP)
            result.Add("123 / TCP", "NTP"); // Network Time Protocol
            result.Add("135 / TCP", "MS RPC"); // MS RPC
            result.Add("135 / UDP", "MS RPC"); // MS RPC
            result.Add("137 / TCP", "NetBIOS/IP"); // NetBios over TCP
            result.Add("137 / UDP", "NetBIOS/IP"); // NetBios over TCP
            result.Add("138 / TCP", "NetBIOS/IP"); // NetBios over TCP
            result.Add("138 / UDP", "NetBIOS/IP"); // NetBios over TCP
            result.Add("139 / TCP", "NetBIOS/IP"); // NetBios over TCP
            result.Add("139 / UDP", "NetBIOS/IP"); // NetBios over TCP
            result.Add("161 / UDP", "Simple Network Management Protocol (SNMP)"); // Simple Network Management Protocol
            result.Add("162 / UDP", "Simple Network Management Protocol (SNMP)"); // Simple Network Management Protocol
            result.Add("443 / TCP", "HTTPS"); // Hypertext Transfer Protocol Secure (HTTPS)
            result.Add("445 / TCP", "SMB/IP"); // Server Message Block Transport
            result.Add("514 / UDP", "Syslog"); // Syslog
            result.Add("6660 / TCP", "Internet Relay Chat (IRC)"); // Internet Relay Chat
            result.Add("6661 / TCP", "Internet Relay Chat (IRC)"); // Internet Relay Chat
            result.Add("6662 / TCP", "Internet Relay Chat (IRC)"); // Internet Relay Chat
            result.Add("6663 / TCP", "Internet Relay Chat (IRC)"); // Internet Relay Chat
            result.Add("6664 / TCP", "Internet Relay Chat (IRC)"); // Internet Relay Chat
            result.Add("6665 / TCP", "Internet Relay Chat (IRC)"); // Internet Relay Chat
            result.Add("6666 / TCP", "Internet Relay Chat (IRC)"); // Internet Relay Chat
            result.Add("6667 / TCP", "Internet Relay Chat (IRC)"); // Internet Relay Chat
            result.Add("6668 / TCP", "Internet Relay Chat (IRC)"); // Internet Relay Chat
            result.Add("6669 / TCP", "Internet Relay Chat (IRC)"); // Internet Relay Chat
            return result;
        }

        /// <summary>
        /// For each port in the list, if the scan found any computer listening on it, adds the
        /// common name followed by the port key, such as SMB/IP (445 / TCP). A port missing from
        /// the name table raises KeyNotFoundException, which is logged, and the port is left out.
        /// </summary>
        public List<string> GDPR_PCI_OutboundCommunicationAllowed()
        {
            List<string> result = new List<string>();
            Dictionary<string, string> protocolCommon = GetProtocolCommonNames();
            List<string> ProtocolList = new List<string>();
            ProtocolList.Add("135 / TCP");
            ProtocolList.Add("135 / UDP");
            ProtocolList.Add("137 / TCP");
            ProtocolList.Add("137 / UDP");
            ProtocolList.Add("138 / TCP");
            ProtocolList.Add("138 / UDP");
            ProtocolList.Add("139 / TCP");
            ProtocolList.Add("139 / UDP");
            ProtocolList.Add("445 / TCP");
            ProtocolList.Add("6660 / TCP");
            ProtocolList.Add("6661 / TCP");
            ProtocolList.Add("6662 / TCP");
            ProtocolList.Add("6663 / TCP");
            ProtocolList.Add("6664 / TCP");
            ProtocolList.Add("6665 / TCP");
            ProtocolList.Add("6666 / TCP");
            ProtocolList.Add("6667 / TCP");
            ProtocolList.Add("6668 / TCP");
            ProtocolList.Add("6669 / TCP");

            foreach (string sItem in ProtocolList)
            {
                List<ComputerSecurityAssessment> check = securityScanData.GetComputersWithListeningPort(sItem);
                if (check.Count > 0)
                {
                    string protocol = "";
                    try
                    {
                        protocol = protocolCommon[sItem];
                        result.Add(protocol + " (" + sItem + ")");
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same reporting for the listed UDP ports. Each port is reported once, however many
        /// computers listen on it.
        /// </summary>
        public List<string> GDPR_PCI_SystemControlledProtocols()
        {
            List<string> result = new List<string>();
            Dictionary<string, string> protocolCommon = GetProtocolCommonNames();
            List<string> ProtocolList = new List<string>();
            ProtocolList.Add("69 / UDP");
            ProtocolList.Add("161 / UDP");
            ProtocolList.Add("162 / UDP");
            ProtocolList.Add("514 / UDP");//syslog

            foreach (string sItem in ProtocolList)
            {
                List<ComputerSecurityAssessment> check = securityScanData.GetComputersWithListeningPort(sItem);
                if (check.Count > 0)
                {
                    string protocol = "";
                    try
                    {
                        protocol = protocolCommon[sItem];
                        result.Add(protocol + " (" + sItem + ")");
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Any error is logged and an empty list is returned.
        /// </summary>
        public List<Url> GDPR_PCI_UnrestrictedWebAccess()
        {
            List<Url> result = new List<Url>();
            try
            {
                result = securityScanData.GetAllUrlsTestedThatConnected();

            }
            catch (Exception e)
            {
                ReportLogger.Log(e);
            }
            return result;
        }

        /// <summary>
        /// Lists the computer behind each NAT test whose result appears among the computer's
        /// addresses. A computer with several such tests is listed once per test. Errors end the
        /// scan, are logged, and the computers found so far are returned.
        /// </summary>
        public List<Computer> GDPR_PCI_NatNotInUse()
        {
            List<Computer> computers = new List<Computer>();
            try
            {
                List<NatTest> ipaddresses = assessmentScanData.GetNatTests();
                foreach (NatTest ipaddress in ipaddresses)
                {
                    Computer com = assessmentScanData.GetComputerDetails(ipaddress.ComputerId, AssessmentData.ComputerParts.Base);
                    if (com.IpAddresses != null && com.IpAddresses.Contains(ipaddress.Result))
                    {
                        computers.Add(com);
                    }
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e);
            }
            return computers;
        }

        /// <summary>
        /// Checks every IPv4 address of each computer with the routability test from the utility
        /// class. The computer is added once for each address that the test does not class as
        /// non-routable.
        /// </summary>
        public List<Computer> GDPR_PCI_Rfc1918Addresses()
        {
            List<Computer> computers = new List<Computer>();
            List<int> comids = assessmentScanData.GetComputerIds("id > 0");
            foreach (int comid in comids)
            {
                Computer com = assessmentScanData.GetComputerDetails(comid, AssessmentData.ComputerParts.Base);
                List<string> ips = assessmentScanData.GetAllIpV4AddressesFromComputer(com.Id + "");
                if (ips != null)
                {
                    foreach (string str in ips)
                    {
                        if (!Utility.IsNonRoutableIpAddress(str))
                        {
                            computers.Add(com);
                        }
                    }
                }
            }
            return computers;
        }

        /// <summary>
        /// Fails when any row of any audit policy reads No auditing or Not enabled in any letter
        /// case, whatever policy it belongs to.
        /// </summary>
        public bool GDPR_PCI_AdministrativeAccountAuditing()
        {
            bool result = true;
            List<string> audit = new List<string>() { "AUDIT ACCOUNT LOGON EVENTS", "AUDIT ACCOUNT MANAGEMENT", "AUDIT DIRECTORY SERVICE ACCESS", "AUDIT POLICY CHANGE", "AUDIT PRIVILEGE USE" };
            Dictionary<string, List<PolicySettingRow>> auditPolicies = securityScanData.GetAuditPolicyRows();

            foreach (string pol in auditPolicies.Keys)
            {
                List<PolicySettingRow> audits = auditPolicies[pol];

                for (int i = 0; i < audits.Count; i++)
                {
                    PolicySettingRow psr = audits[i];
                    if (psr.setting.ToUpper() == "NO AUDITING" || psr.setting.ToUpper() == "NOT ENABLED")
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        public List<LogonEvent> GDPR_PCI_ExcessiveLoginFailures()
        {
            List<int> comIds = assessmentScanData.GetComputerIds("id > 0");
            List<LogonEvent> result = new List<LogonEvent>();
            foreach (int comid in comIds)
            {
                List<LogonEvent> loginSuccess = new List<LogonEvent>();
                List<LogonEvent> loginFailures = new List<LogonEvent>();
                List<LogonEvent> loginIntruders = new List<LogonEvent>();
                Computer com = assessmentScanData.GetComputerDetails(comid, AssessmentData.ComputerParts.Base);
                bool isDC = false;
                assessmentScanData.GetLogonEventsForComputer(false, comid, true, ref loginSuccess, ref loginFailures, ref loginIntruders, ref isDC);
                List<LogonEvent> excessiveLoginFailures = new List<LogonEvent>();
                if (loginSuccess.Count > 0)
                {
                    result.AddRange(loginSuccess);
                }
                if (loginFailures.Count > 0)
                {
                    result.AddRange(loginFailures);
                }
            }
            return result;
        }

        /// <summary>
        /// Same scan, but only rows under the five listed policies fail it. The policy key is
        /// upper-cased before the lookup, so its letter case does not matter.
        /// </summary>
        public bool GDPR_PCI_AccountChangeAuditing()
        {
            bool result = true;
            List<string> account = new List<string>() { "AUDIT ACCOUNT LOGON EVENTS", "AUDIT ACCOUNT MANAGEMENT", "AUDIT DIRECTORY SERVICE ACCESS", "AUDIT POLICY CHANGE", "AUDIT PRIVILEGE USE" };
            Dictionary<string, List<PolicySettingRow>> auditPolicies = securityScanData.GetAuditPolicyRows();

            foreach (string pol in auditPolicies.Keys)
            {
                List<PolicySettingRow> audits = auditPolicies[pol];

                for (int i = 0; i < audits.Count; i++)
                {
                    PolicySettingRow psr = audits[i];
                    if (psr.setting.ToUpper() == "NO AUDITING" || psr.setting.ToUpper() == "NOT ENABLED")
                    {
                        if (account.Contains(pol.ToUpper()))
                        {
                            result = false;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Fails when the worksheet yields no ports at all, or when any port has a blank
        /// justification.
        /// </summary>
        public bool GDPR_PCI_MissingPortJustification()
        {
            bool result = true;
            List<ExternalPortClass> ports = GetExternalPort();
            if (ports.Count == 0)
            {
                return false;
            }
            foreach(ExternalPortClass p in ports)
            {
                if (string.IsNullOrWhiteSpace(p.Justification))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the ports whose justification is null, empty or whitespace, in worksheet order.
        /// </summary>
        public List<ExternalPortClass> GDPR_PCI_MissingPortJustificationDisplay()
        {
            List<ExternalPortClass> ports = GetExternalPort();
            List<ExternalPortClass> missing = new List<ExternalPortClass>();
            foreach (ExternalPortClass p in ports)
            {
                if (string.IsNullOrWhiteSpace(p.Justification))
                {
                    missing.Add(p);
                }
            }
            return missing;
        }

        /// <summary>
        /// Returns the ports whose Documented value, worked out in GetExternalPort, is not Yes.
        /// </summary>
        public List<ExternalPortClass> GDPR_PCI_SecurityFeaturesNotDocumented()
        {
            List<ExternalPortClass> ports = GetExternalPort();
            List<ExternalPortClass> missing = new List<ExternalPortClass>();
            foreach (ExternalPortClass p in ports)
            {
                if (p.Documented != "Yes")
                {
                    missing.Add(p);
                }
            }
            return missing;
        }

        public List<string> GDPR_PCI_PotentialGenericAccounts()
        {
            List<string> result = new List<string>();
            List<SQLite.Data.SqlDomain> domains = assessmentScanData.GetDomains();
            foreach (SQLite.Data.SqlDomain domain in domains)
            {
                List<User> users = assessmentScanData.GetEnabledUsersForDomain(domain.id);
                if (users.Count > 0)
                {
                    foreach (User user in users)
                    {
                        if (IsGeneric(user.UserName, user.DisplayName, user.FirstName, user.LastName)) result.Add(domain.Name + @"\" + user.UserName);
                    }
                }
            }

            if (isWorkGroup)
            {
                List<LocalAccount> accounts = assessmentScanData.GetLocalAccountsForDomainWithComputers(-1);
                foreach (LocalAccount account in accounts)
                {
                    if (IsGeneric(account.Name, account.FullName, account.FirstName, account.LastName)) result.Add(account.ComputerName + @"\" + account.Name);
                }
            }
            return result;
        }

        /// <summary>
        /// Compares the account type case-insensitively with FORMER EMPLOYEE and formats each entry
        /// as user name, backslash, display name.
        /// </summary>
        public List<string> GDPR_PCI_FormerEmployeeWithEnabledAccount()
        {
            List<string> result = new List<string>();

            List<UserAccess> userAccessesND = OutputUserAccessTable();

            foreach (UserAccess item in userAccessesND)
            {
                if (item.AccountType.ToUpper() == "FORMER EMPLOYEE") result.Add(item.UserName + @"\" + item.DisplayName);
            }

            return result;
        }

        /// <summary>
        /// Lists enabled, non-system domain users whose best last login plus 30 days is earlier
        /// than the run date: a login 45 days before the run is listed and one 20 days before is
        /// not. If reading or formatting the login throws, the user is listed anyway, and the text
        /// shows &lt;Unknown&gt; when formatting fails again. Times use the report style date
        /// format followed by hours, minutes, seconds and AM/PM.
        /// </summary>
        public List<string> GDPR_PCI_PotentialFormerEmployeeWithEnabledAccount(IReportStyle reportStyle)
        {
            List<string> result = new List<string>();

            List<UserAccess> userAccessesND = OutputUserAccessTable();

            List<SqlDomain> domains = assessmentScanData.GetDomains();
            foreach (SqlDomain domain in domains)
            {
                string domainName = domain.name;
                foreach (User user in assessmentScanData.GetEnabledUsersForDomain(domain.id))
                {
                    if (NetworkDetectiveHelper.NdHelper.IsSystemUser(user.UserName, domainName))
                        continue;

                    if (user.Enabled == "enabled")
                    {
                        bool isSus = false;
                        string typeNDdisplay = "<None>";
                        try
                        {
                            if (user.GetBestLastLogin().AddDays(30) < assessmentScanData.runDate)
                            {

                                isSus = true;
                            }
                            typeNDdisplay = user.GetBestLastLogin().ToString(reportStyle.DateFormat + " h:mm:ss tt");

                        }
                        catch (Exception e)
                        {
                            isSus = true;
                        }
                        if (isSus)
                        {
                            try
                            {
                                result.Add("Name: " + user.DisplayName + Environment.NewLine + "Last Login: " + user.GetBestLastLogin().ToString(reportStyle.DateFormat + " h:mm:ss tt"));
                            }
                            catch (Exception err)
                            {
                                result.Add("Name: " + user.DisplayName + Environment.NewLine + "Last Login: " + "<Unknown>");
                            }
                        }
                    }
                }
            }

            return result;
        }

        public bool GDPR_PCI_InteractiveLoginByFormerEmployeeOrVendor()
        {
            bool result = true;
            List<UserAccess> userAccessesND = OutputUserAccessTable();

            return result;
        }

        /// <summary>
        /// Lists current third party accounts as user name, slash, display name.
        /// </summary>
        public List<string> GDPR_PCI_VendorNotInUse()
        {
            List<string> result = new List<string>();

            List<UserAccess> userAccessesND = OutputUserAccessTable();

            foreach (UserAccess item in userAccessesND)
            {
                if (item.AccountType.ToUpper() == "CURRENT THIRD PARTY") result.Add(item.UserName + @"/" + item.DisplayName);
            }
            return result;
        }

        /// <summary>
        /// Lists former third party accounts in the same user/display format, which the next method
        /// relies on for matching.
        /// </summary>
        public List<string> GDPR_PCI_FormerVendorWithEnabledAccount()
        {
            List<string> result = new List<string>();

            List<UserAccess> userAccessesND = OutputUserAccessTable();

            foreach (UserAccess item in userAccessesND)
            {
                if (item.AccountType.ToUpper() == "FORMER THIRD PARTY") result.Add(item.UserName + @"/" + item.DisplayName);
            }
            return result;
        }

        public List<string> GDPR_PCI_PotentialFormerVendorWithEnabledAccount()
        {
            List<string> result = GDPR_PCI_FormerVendorWithEnabledAccount();
            List<string> output = new List<string>();

            List<SqlDomain> domains = assessmentScanData.GetDomains();
            foreach (SqlDomain domain in domains)
            {
                string domainName = domain.name;
                foreach (User user in assessmentScanData.GetEnabledUsersForDomain(domain.id))
                {
                    string userString = user.UserName + @"/" + user.DisplayName;
                    if (!result.Contains(userString))
                        continue;

                    if (user.Enabled == "enabled")
                    {
                        bool isSus = false;
                        string typeNDdisplay = "<None>";
                        try
                        {
                            if (user.GetBestLastLogin().AddDays(30) < assessmentScanData.runDate)
                            {

                                isSus = true;
                            }
                            typeNDdisplay = user.GetBestLastLogin().ToLongDateString();

                        }
                        catch (Exception e)
                        {
                            isSus = true;
                        }
                        if (isSus)
                        {
                            output.Add(domainName + @"\" + user.UserName);
                        }
                    }
                }
            }
            
            return output;
        }

        /// <summary>
        /// A name of ADMINISTRATOR, ADMIN or USER in any letter case makes the account a candidate.
        /// Otherwise the display name does so when it has fewer than two space-separated words or
        /// its first two words are equal. When first and last names are both present, a candidate
        /// survives only if they are equal. Examples: display name Reception with no last name
        /// marks it, name admin with different first and last names clears it, and an empty name is
        /// never generic.
        /// </summary>
        public static bool IsGeneric(string name, string displayName, string firstName, string lastName)
        {
            bool generic = false;
            if (string.IsNullOrEmpty(name)) return generic;
            if (name.ToUpper() == "ADMINISTRATOR") { generic = true; }
            else if (name.ToUpper() == "ADMIN") { generic = true; }
            else if (name.ToUpper() == "USER") { generic = true; }
            else if (!string.IsNullOrEmpty(displayName))
            {
                string[] parts = displayName.Split(' ');
                if (parts.Length < 2) { generic = true; }
                else if (parts[0] == parts[1]) { generic = true; }
            }
            // This override applies only to candidates. Equal first and last names never make a
            // non-candidate generic.
            if (generic && !string.IsNullOrEmpty(firstName) && !string.IsNullOrEmpty(lastName))
            { generic = firstName == lastName; }

            return generic;
        }

        /// <summary>
        /// Joins scan records to failed default password tests and reports each as hostname \ ip. A
        /// record with several failed tests appears several times.
        /// </summary>
        public List<string> GDPR_PCI_VendorDefaultPassword()
        {
            List<string> result = new List<string>();
            string sql = "select scanRecords.id, scanRecords.ip, scanRecords.hostname from scanRecords join defaultPwdTests on ( scanRecords.id = defaultPwdTests.scanRecordId) where defaultPwdTests.result = 'failed' ";
            DataTable dTable = new DataTable();
            assessmentScanData.db.GetDataTable(sql, ref dTable);

            foreach (DataRow dRow in dTable.Rows)
            {
                string ip = SQLite.Data.SqliteHelper.GetStringFromDataRow(dRow, "ip");
                string hostname = SQLite.Data.SqliteHelper.GetStringFromDataRow(dRow, "hostname");
                result.Add(hostname + @" \ " + ip);
            }

            return result;
        }

        /// <summary>
        /// Sorts the scan records by IP, then reads each record's listening ports and keeps only
        /// those in the fixed list, compared as text. Each hit becomes the port description
        /// followed by the upper-cased short host name and the IP, or just the IP in brackets when
        /// the host name is empty or equals the IP.
        /// </summary>
        public List<string> GDPR_PCI_InherentlyInsecureProtocols()
        {
            List<string> result = new List<string>();
            List<SqlScanRecord> scanRecords = assessmentScanData.GetScanRecordsIpAndHostnameOnly();
            SqlScanRecordComparerByIp comparer = new SqlScanRecordComparerByIp();
            List<string> defaultList = new List<string>() { "20", "23", "80", "8080", "5900", "110", "143" };
            scanRecords.Sort(comparer);
            foreach (SqlScanRecord scanRecord in scanRecords)
            {
                DataTable dDatatable = new DataTable();
                assessmentScanData.db.GetDataTable("select port from listeningPorts where scanRecordId = " + scanRecord.id.ToString(), ref dDatatable);
                foreach (DataRow dRow in dDatatable.Rows)
                {
                    string port = SQLite.Data.SqliteHelper.GetStringFromDataRow(dRow, "port");
                    if (!defaultList.Contains(port)) continue;
                    string computerNameAndIp = scanRecord.ip + " - " + port + @"/tcp";
                    string hostname = "";
                    if (scanRecord.hostname != "" && (scanRecord.hostname != scanRecord.ip))
                    {
                        hostname = Utility.GetComputerShortName(scanRecord.hostname).ToUpper();
                    }

                    string line = SQLite.Data.AssessmentData.GetPortDescription(port) + " on ";
                    if (string.IsNullOrEmpty(hostname))
                    {
                        line += "(" + scanRecord.ip + ")";
                    }
                    else
                    {
                        line += hostname + " (" + scanRecord.ip + ")";
                    }
                    result.Add(line);
                }
            }

            return result;
        }

        public bool GDPR_PCI_AntiVirusMinimumStandards()
        {
            bool result = false;
            return result;
        }

        /// <summary>
        /// Lists computers whose screensaver is on but not secured. A computer with the screensaver
        /// off is not reported.
        /// </summary>
        public List<string> GDPR_HIPAA_ScreenLockoutTurnedOff()
        {
            List<string> result = new List<string>();
            foreach (ComputerSecurityAssessment c in securityScanData.ComputerList)
            {
                if (c.screensaver)
                {
                    if (!c.isScreenSaverSecure)
                    {
                        result.Add(c.computerName);
                    }
                }
            }
            return result;
        }
        ///We no longer know the server/computer mapping for the IP addresses, these are just going to get the critical high and medium vulnerabilities
        public List<string> ExternalVulCritical()
        {
            // Scans with no high issues are skipped. For the rest, each NVT with at least one high
            // issue gives a line with its name, highest CVSS and the scan IP. The external scan
            // list must be non-null.
            List<string> result = new List<string>();
            foreach (OpenVas7Scan scan in externalScansList)
            {
                if (scan.totalIssuesHigh > 0)
                {
                    foreach (OpenVas7Nvt nvt in scan.nvtList)
                    {
                        if (nvt.issuesHigh > 0) result.Add("Name: " + nvt.nvtName + " / CVSS: " + nvt.highestCvss + " / IP: " + scan.ip);
                    }
                }
            }
            return result;
        }

        public List<string> ExternalVulMedium()
        {
            // Same line format for medium issues, skipping scans whose medium total is zero.
            List<string> result = new List<string>();
            foreach (OpenVas7Scan scan in externalScansList)
            {
                if (scan.totalIssuesMedium > 0)
                {
                    foreach (OpenVas7Nvt nvt in scan.nvtList)
                    {
                        if (nvt.issuesMedium > 0) result.Add("Name: " + nvt.nvtName + " / CVSS: " + nvt.highestCvss + " / IP: " + scan.ip);
                    }
                }
            }
            return result;
        }

        public List<string> InternalVulCritical()
        {
            // The internal lists skip the per-scan total test and examine every NVT of every scan.
            // The internal scan list must be non-null.
            List<string> result = new List<string>();
            foreach (OpenVas7Scan scan in internalScanList)
            {
                foreach (OpenVas7Nvt nvt in scan.nvtList)
                {
                    if (nvt.issuesHigh > 0) result.Add("Name: " + nvt.nvtName + " / CVSS: " + nvt.highestCvss + " / IP: " + scan.ip);
                }
            }
            return result;
        }

        public List<string> InternalVulMedium()
        {
            // Same internal walk, selecting NVTs with at least one medium issue.
            List<string> result = new List<string>();
            foreach (OpenVas7Scan scan in internalScanList)
            {
                foreach (OpenVas7Nvt nvt in scan.nvtList)
                {
                    if (nvt.issuesMedium > 0) result.Add("Name: " + nvt.nvtName + " / CVSS: " + nvt.highestCvss + " / IP: " + scan.ip);
                }
            }
            return result;
        }
    }
}
