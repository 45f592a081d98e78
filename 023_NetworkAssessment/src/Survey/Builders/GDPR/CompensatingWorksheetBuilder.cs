/*
 * Builds the GDPR compensating control worksheet, a survey whose categories list findings that the
 * respondent answers in free form with any compensating controls. The public Generate overloads
 * gather the assessment surveys and put a fresh worksheet in place of any existing one with the
 * same title. They then run every GDPR issue type through Issue.HasIssue, using a GDPRSurveyHelper
 * built over that survey list, and turn each reported issue into a numbered category.
 * AddGDPRIssuesToCCW runs the same issue pass into a worksheet that is already in a survey list.
 * The private AddCCW* methods and GetPotentialFormerEnabledUserCategory each derive one category
 * from questionnaire answers, scan results or the assessment database. Most of those methods add
 * their category only when at least one finding was produced.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;

namespace NetworkAssessment.Survey.Builders.GDPR
{
    /// <summary>
    /// Holds no instance state; every method is static and works only on the surveys, scans and
    /// data passed in, so separate calls share nothing beyond the two constants below.
    /// </summary>
    public class CompensatingWorksheetBuilder
    {
        /// <summary>
        /// First argument to NationalizationString for the worksheet title, the category
        /// instructions and every topic's name and instructions.
        /// </summary>
        private const String categorySurvey1 = "GDPR Compensating Control Worksheet";
        /// <summary>
        /// Used as the NationalizationString first argument only for the category names built from
        /// issue titles.
        /// </summary>
        private const String categorySurvey2 = "Issue";

        /// <summary>
        /// Convenience entry point: gathers every survey the issue checks may read and hands them
        /// to the list-based overload with a default report style and an empty SecurityAssessment.
        /// The scans, data, isActiveDirectory and savedServices are passed straight through.
        /// </summary>
        public static Model.Survey Generate(Model.Survey gdprComplianceQuestionnaire, Model.Survey iso27001ComplianceQuestionnaire, Model.Survey siteWalkthroughChecklist, Model.Survey userAccessReviewWorksheet, List<Openvas.OpenVas7.OpenVas7Scan> externalScanList, List<Openvas.OpenVas7.OpenVas7Scan> internalScanList, SQLite.Data.AssessmentData data, bool isActiveDirectory, string[] savedServices)
        {

            // Placeholder carrying the worksheet title; the list-based overload finds it by that
            // title and removes it, so this object never appears in the returned result.
            var compensatingWorksheet = new Model.Survey
            {
                Name = GdprConstants.TITLE_COMPENSATINGWORKSHEET,
                Instructions = "",
                FormType = Model.Survey.InFormType.Mixed,
                Module = Model.Survey.InFormModule.GDPR,
            };
            // These four worksheets are rebuilt here from the database and the external scans
            // rather than taken as arguments. The personal-data system selection worksheet takes
            // the asset inventory as input, so the inventory must be built first.
            var assetInventoryWorksheet = AssetInventoryWorksheetBuilder.Generate(data);
            // Built from the external scans only; the internal scans are not used for any
            // worksheet here.
            var externalPortUseWorksheet = ExternalPortUseWorksheetBuilder.Generate(externalScanList);
            var personalDataScanSystemSelectionWorksheet = PersonalDataScanSystemSelectionWorksheetBuilder.Generate(data, assetInventoryWorksheet);
            // Built from the database alone, like the asset inventory.
            var pdValidationWorksheet = PdValidationWorksheetBuilder.Generate(data);

            // The list is created locally, so the removal and append done by the other overload
            // change only this list, never a caller's collection.
            List<Model.Survey> surveys = new List<Model.Survey>();
            surveys.Add(gdprComplianceQuestionnaire);
            surveys.Add(iso27001ComplianceQuestionnaire);
            surveys.Add(siteWalkthroughChecklist);
            surveys.Add(userAccessReviewWorksheet);
            surveys.Add(assetInventoryWorksheet);
            surveys.Add(externalPortUseWorksheet);
            surveys.Add(personalDataScanSystemSelectionWorksheet);
            surveys.Add(pdValidationWorksheet);
            surveys.Add(compensatingWorksheet);

            // Fixed defaults for this path: the style is DefaultIndependentSoftStyle and the
            // SecurityAssessment starts empty. Callers that need other values call the list-based
            // overload directly.
            IReportStyle reportStyle = new DefaultIndependentSoftStyle();
            SecurityAssessment securityData = new SecurityAssessment();
            Model.Survey result = Generate(surveys, securityData, reportStyle, externalScanList, internalScanList, data, isActiveDirectory, savedServices);

            return result;
        }

        /// <summary>
        /// Builds the worksheet inside the given list, which is changed in place. The first survey
        /// titled as the worksheet is removed and the new worksheet appended before the helper is
        /// constructed, so the helper sees the new empty worksheet rather than an older one. The
        /// same worksheet is also returned.
        /// </summary>
        public static Model.Survey Generate(List<Model.Survey> surveys, SecurityAssessment securityData, IReportStyle reportStyle, List<Openvas.OpenVas7.OpenVas7Scan> externalScanList, List<Openvas.OpenVas7.OpenVas7Scan> internalScanList, SQLite.Data.AssessmentData data, bool isActiveDirectory, string[] savedServices)
        {
            // Only the first match is removed; with no match nothing is removed and the new
            // worksheet is simply appended.
            var existingCcw = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_COMPENSATINGWORKSHEET);
            if (existingCcw.Count > 0)
            {
                surveys.Remove(existingCcw[0]);
            }

            // Name stays the untranslated title so title lookups, such as the one above and the
            // one in AddGDPRIssuesToCCW, keep matching; the translated title goes in
            // NameLocalized.
            var worksheet = new Model.Survey
            {
                Name = GdprConstants.TITLE_COMPENSATINGWORKSHEET,
                     NameLocalized = InformInternationalization.NationalizationString(categorySurvey1, GdprConstants.TITLE_COMPENSATINGWORKSHEET),
                Instructions = "",
                FormType = Model.Survey.InFormType.Mixed,
                Module = Model.Survey.InFormModule.GDPR                    
            };
            // Appended before GDPRSurveyHelper is built so the helper is created over the final
            // survey list.
            surveys.Add(worksheet);

            // One helper wraps every survey, the scans and the database; the same instance is
            // passed by ref to each HasIssue call below.
            var helper = new GDPRSurveyHelper(surveys, securityData, data, internalScanList, externalScanList, false);

            // Section counter for emitted categories. It starts at 1 and advances only after a
            // category is fully built, so section numbers stay consecutive when issue types are
            // skipped or fail. Example: if only the second and fifth enum values report issues,
            // they become sections 1 and 2.
            var count = 1;

            // Every value of GDPRIssueDetailType is tried, in the order Enum.GetValues returns
            // them (ascending by underlying value), so category order on the worksheet follows the
            // enum.
            foreach (Issue.GDPRIssueDetailType issue in Enum.GetValues(typeof(Issue.GDPRIssueDetailType)))
            {
                // A fresh detail for each issue type. Only IssueType is set before HasIssue; the
                // Cfr, Title, Issue, Recommendation and AdditionalInformationRuns read below are
                // taken from it after the call.
                var detail = new GDPRIssueDetail();
                detail.IssueType = issue;
                // Run-position counter for the three-run cycle below; declared per issue type so
                // one issue's leftover position does not shift the next.
                var iCount = 0;
                // When HasIssue returns false, no category is produced and count is left
                // unchanged.
                if (Issue.HasIssue(ref detail,ref helper, reportStyle, savedServices, false))
                {
                    // Any exception while building this category, such as a Cfr too short to index
                    // or a run with no text, is logged and drops only this issue's category. The
                    // loop goes on with the next type, and count is not advanced because the
                    // increment and the Add come last.
                    try
                    {
                        var recCount = 1;
                        // Split on '-' to find the regulation prefix. For a Cfr of P-Q-R, CFRName
                        // is P, unless P contains ISO 27001, in which case it is P-Q. An ISO 27001
                        // Cfr with no dash has no cfr[1] and throws into the catch below, as does
                        // a null Cfr.
                        var cfr = detail.Cfr.Split(Convert.ToChar("-")).ToList();
                        var CFRName = "";
                        if (cfr[0].Contains("ISO 27001"))
                            CFRName = cfr[0] + "-" + cfr[1];
                        else
                            CFRName = cfr[0];
                        // Name and Id both come from the upper-cased issue title, so the Id is
                        // CCW_ followed by that title.
                        var cat = new Model.Category()
                        {
                            Name = detail.Title.ToUpper(),
                            Id = "CCW_" + detail.Title.ToUpper(),
                            Enabled = true
                        };
                        // Instructions read as the upper-cased regulation prefix, a spaced dash,
                        // then the issue text.
                        cat.Instructions = CFRName.ToUpper() + " - " + detail.Issue;
                        // Section number is the running count as text, for example 3 for the third
                        // category emitted.
                        cat.SectionNumber = count + "" ?? "";
                        // The localization key trims the prefix before joining, so it can differ
                        // from Instructions when CFRName has leading or trailing spaces.
                        var tempInstruction = CFRName.ToUpper().Trim() + " - " + detail.Issue;
                        cat.InstructionsLocalized = InformInternationalization.NationalizationString(categorySurvey1, tempInstruction);
                        // Category names are localized under the second key, not the one used for
                        // instructions.
                        cat.NameLocalized = InformInternationalization.NationalizationString(categorySurvey2, cat.Name);

                        // When additional-information runs exist, topics are taken from them;
                        // otherwise a single topic is built from the recommendation.
                        if (detail.AdditionalInformationRuns != null && detail.AdditionalInformationRuns.Count > 0)
                        {
                            // Runs are read in cycles of three: the first only advances iCount,
                            // the second becomes a topic, and the third resets iCount without
                            // incrementing. Example with six runs: iCount goes 0, 1, 2, then 0, 1,
                            // 2, so the runs at positions 1 and 4 become topics numbered 1 and 2.
                            foreach (var run in detail.AdditionalInformationRuns)
                            {

                                if (iCount == 1)
                                {
                                    // Only the first Text element of the run is used; a run with
                                    // no Text element throws at text[0] and sends the whole issue
                                    // to the catch.
                                    var text = run.Content.OfType<Independentsoft.Office.Word.Text>().ToArray();
                                    string textString = text[0].Value;
                                    // Each topic Id appends the 1-based recCount to the category
                                    // Id, and SectionNumber joins the category and topic numbers,
                                    // for example 3.2 for the second topic of section 3.
                                    var topic = new Model.Topic
                                    {
                                        Style = Survey.Util.SurveyHelper.TopicStyle.FreeForm,
                                        Name = textString,
                                        Id = "CCW_" + detail.Title.ToUpper() + "_" + recCount,
                                        SectionNumber = (count + "." + recCount) ?? "",
                                        Instructions = "If applicable, please note any compensating controls. "
                                    };
                                    // The fixed instruction text and the run text are both
                                    // localized under the first key.
                                    topic.InstructionsLocalized = InformInternationalization.NationalizationString(categorySurvey1, topic.Instructions);
                                    topic.NameLocalized = InformInternationalization.NationalizationString(categorySurvey1, topic.Name);
                                    cat.Topics.Add(topic);
                                    // recCount advances only for emitted topics, so the skipped
                                    // runs leave no gaps in topic numbers.
                                    recCount++;
                                }

                                else if (iCount == 2)
                                {
                                    // Third run of a cycle: iCount resets and continue skips the
                                    // increment below, so the next run starts a new cycle at 0.
                                    iCount = 0;
                                    continue;
                                }
                                // Reached for the first and second runs of each cycle, moving
                                // iCount from 0 to 1 or from 1 to 2.
                                iCount++;
                            }
                        }
                        else
                        {
                            // Fallback single topic, numbered 1 and named with the recommendation
                            // text; its section number is the category number followed by .1.
                            var topic = new Model.Topic
                            {
                                Style = Survey.Util.SurveyHelper.TopicStyle.FreeForm,
                                Name = detail.Recommendation,
                                Id = "CCW_" + detail.Title.ToUpper() + "_" + recCount,
                                SectionNumber = (count + "." + recCount) ?? "",
                                Instructions = "If applicable, please note any compensating controls. "
                            };
                            // Localized the same way as the run-based topics, so both branches
                            // produce the same shape of topic.
                            topic.InstructionsLocalized = InformInternationalization.NationalizationString(categorySurvey1, topic.Instructions);
                            topic.NameLocalized = InformInternationalization.NationalizationString(categorySurvey1, topic.Name);
                            cat.Topics.Add(topic);
                        }
                        count++;
                        // The category reaches the worksheet only after all its topics exist; a
                        // throw anywhere above leaves the worksheet without it.
                        worksheet.Categories.Add(cat);
                    }

                    catch (Exception e)
                    {
                        // The log entry carries the full exception text; no partial category is
                        // added for this issue.
                        ReportLogger.Log("Error generating work sheet: "+e);
                    }
                }
            }

            // The same object was appended to surveys above, so callers can also find it there by
            // title.
            return worksheet;
        }

        /// <summary>
        /// Lists rows of the GDPR_PERSONAL_USE table whose fourth column (index 3) is blank or
        /// answered no in any case, naming each topic from the first column. Only the first topic
        /// with that Id is read, and it must be table-styled with rows; rows with fewer than four
        /// cells are skipped.
        /// </summary>
        private static void AddCCW2CCategory(Model.Survey survey, Model.Survey gdprComplianceQuestionnaire)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "CONSENT NOT PROVIDED FOR THE USE OF PERSONAL DATA USE",
                Id = "CCW2C",
                Enabled = true,
                Instructions = "GDPR requires that all processing of personal data have explicit consent. In the GDPR Compliance Questionnaire, a response of \"no\" was provided in regards to the processing of the following.  If applicable, please note any compensating controls."
            };

            // A null or empty lookup result leaves the category out.
            var topics = SurveyHelper.GetTopicWithId(gdprComplianceQuestionnaire, "GDPR_PERSONAL_USE");

            if (topics != null && topics.Count > 0)
            {
                var topic = topics[0];
                if (topic.Style == Util.SurveyHelper.TopicStyle.Table && topic.Table != null && topic.Table.Rows != null)
                {
                    foreach (var row in topics[0].Table.Rows)
                    {
                        if (row.Cells != null && row.Cells.Count > 3)
                        {
                            // Null cells become empty strings, so an unanswered cell counts the
                            // same as no.
                            var response = row.Cells[3].Value?.ToString() ?? "";
                            var name = row.Cells[0].Value?.ToString() ?? "";
                            if (string.IsNullOrWhiteSpace(response) || response.ToLower() == "no")
                            {
                                // Every topic created here gets the same Id, the source topic's Id
                                // plus _CCW, and is tagged with the source Id to link it back to
                                // the questionnaire.
                                var newTopic = new Model.Topic()
                                {
                                    Name = name,
                                    Instructions = "Consent not provided for the processing of personal data",
                                    Style =  Util.SurveyHelper.TopicStyle.FreeForm,
                                    Id = topic.Id + "_CCW",
                                    Tags = new List<string>() { topic.Id }
                                };
                                category.Topics.Add(newTopic);
                                hasPopulatedCategory = true;
                            }

                        }
                    }
                }
                
            }
            // Added only when at least one row produced a topic; otherwise the survey is left
            // unchanged.
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Same scan of GDPR_PERSONAL_USE as the consent check, but reading the third column (index
        /// 2); rows where it is blank or no, in any case, become topics. Rows need at least three
        /// cells.
        /// </summary>
        private static void AddCCW2BCategory(Model.Survey survey, Model.Survey gdprComplianceQuestionnaire)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "PROCESSING PURPOSE NOT PROVIDED FOR PERSONAL DATA USE",
                Id = "CCW2B",
                Enabled = true,
                Instructions = "GDPR requires that all processing of personal data be minimal. In the GDPR Compliance Questionnaire, a response of \"no\" was provided in regards to the processing of the following.  If applicable, please note any compensating controls."
            };

            var topics = SurveyHelper.GetTopicWithId(gdprComplianceQuestionnaire, "GDPR_PERSONAL_USE");

            if (topics != null && topics.Count > 0)
            {
                var topic = topics[0];
                if (topic.Style == Util.SurveyHelper.TopicStyle.Table && topic.Table != null && topic.Table.Rows != null)
                {
                    foreach (var row in topics[0].Table.Rows)
                    {
                        if (row.Cells != null && row.Cells.Count > 2)
                        {
                            var response = row.Cells[2].Value?.ToString() ?? "";
                            var name = row.Cells[0].Value?.ToString() ?? "";
                            // Example: a row whose third cell is No or null is listed; Yes or any
                            // other text is not.
                            if (string.IsNullOrWhiteSpace(response) || response.ToLower() == "no")
                            {
                                var newTopic = new Model.Topic()
                                {
                                    Name = name,
                                    Instructions = "Non-minimal processing of personal data",
                                    Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                    Id = topic.Id + "_CCW",
                                    Tags = new List<string>() { topic.Id }
                                };
                                category.Topics.Add(newTopic);
                                hasPopulatedCategory = true;
                            }

                        }
                    }
                }

            }
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Reads the second column (index 1) of the same table. Unlike the other two checks, only a
        /// blank or whitespace value is flagged, so any text at all, even no, counts as a purpose
        /// provided. Rows need at least two cells.
        /// </summary>
        private static void AddCCW2ACategory(Model.Survey survey, Model.Survey gdprComplianceQuestionnaire)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "PROCESSING PURPOSE NOT PROVIDED FOR PERSONAL DATA USE",
                Id = "CCW2A",
                Enabled = true,
                Instructions = "GDPR requires that all processing of personal data be necessary. In the GDPR Compliance Questionnaire, no purpose was provided for the following.  If applicable, please note any compensating controls."
            };

            var topics = SurveyHelper.GetTopicWithId(gdprComplianceQuestionnaire, "GDPR_PERSONAL_USE");

            if (topics != null && topics.Count > 0)
            {
                var topic = topics[0];
                if (topic.Style == Util.SurveyHelper.TopicStyle.Table && topic.Table != null && topic.Table.Rows != null)
                {
                    foreach (var row in topics[0].Table.Rows)
                    {
                        if (row.Cells != null && row.Cells.Count > 1)
                        {
                            var response = row.Cells[1].Value?.ToString() ?? "";
                            var name = row.Cells[0].Value?.ToString() ?? "";
                            if (string.IsNullOrWhiteSpace(response))
                            {
                                var newTopic = new Model.Topic()
                                {
                                    Name = name,
                                    Instructions = "No processing purpose provided",
                                    Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                    Id = topic.Id + "_CCW",
                                    Tags = new List<string>() { topic.Id }
                                };
                                category.Topics.Add(newTopic);
                                hasPopulatedCategory = true;
                            }

                        }
                    }
                }

            }
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Copies each multiple-choice topic in the gdpr2 category whose Response is exactly No
        /// into a free-form topic. The comparison is case-sensitive, so no or NO are not listed.
        /// Any exception ends the scan silently; topics added before it are kept and still cause
        /// the category to be added.
        /// </summary>
        private static void AddCCW1Category(Model.Survey survey, Model.Survey gdprComplianceQuestionnaire)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA",
                Id = "CCW1",
                Enabled = true,
                Instructions = "GDPR lays out a particular set of principles to related to the processing of personal data.  In the GDPR Compliance Questionnaire, a response of \"no\" was provided for the following principles"
            };

            try
            {
                // Every category with Id gdpr2 is scanned, not just the first one found.
                foreach (var gdprCategory in gdprComplianceQuestionnaire.Categories)
                {
                    if (gdprCategory.Id != "gdpr2")
                    {
                        continue;
                    }
                    foreach (var topic in gdprCategory.Topics)
                    {
                        // Topics of other styles are passed over even if their response reads No.
                        if (topic.Style == Util.SurveyHelper.TopicStyle.MultipleChoice)
                        {
                            if (topic.Response == "No")
                            {
                                var newTopic = new Model.Topic()
                                {
                                    Name = topic.Name,
                                    Instructions = "If applicable, please note any compensating controls.",
                                    Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                    Id = topic.Id + "_CCW",
                                    Tags = new List<string>() { topic.Id }
                                };
                                category.Topics.Add(newTopic);
                                hasPopulatedCategory = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Adds one topic when GDPR_CHILD_CONSENT in category gdpr4 is answered yes and its
        /// GDPR_PARENT_CONSENT follow-up has Respondent no, both compared case-insensitively. A
        /// missing topic or follow-up, or a null Response or Respondent, throws and is swallowed,
        /// leaving the category out.
        /// </summary>
        private static void AddCCW3Category(Model.Survey survey, Model.Survey gdprComplianceQuestionnaire)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "PARENTAL CONSENT NOT PROVIDED FOR THE COLLECTION OF DATA FROM MINORS",
                Id = "CCW3",
                Enabled = true,
                Instructions = "GDPR requires that all processing of personal data from minors has explicit parent consent. In the GDPR Compliance Questionnaire, a response of \"no\" was provided in regards to acquiring parental consent."
            };

            try
            {
                foreach (var gdprCategory in gdprComplianceQuestionnaire.Categories)
                {
                    if (gdprCategory.Id != "gdpr4")
                    {
                        continue;
                    }
                    // Indexing [0] needs the lookup to return at least one topic; an empty result
                    // throws into the catch below.
                    var topic = SurveyHelper.GetTopicWithId(gdprCategory, "GDPR_CHILD_CONSENT")[0];
                    if (topic.Response.ToLower() == "yes")
                    {
                        var followUp = SurveyHelper.GetFollowupsWithId(topic, "GDPR_PARENT_CONSENT")
                            [0];
                        // This test reads the follow-up's Respondent property, not its Response.
                        if (followUp.Respondent.ToLower() == "no")
                        {
                            var newTopic = new Model.Topic()
                            {
                                Name = "Processing of data from minors",
                                Instructions = "Parental consent not provided",
                                Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                Id = topic.Id + "_CCW",
                                Tags = new List<string>() { topic.Id }

                            };
                            category.Topics.Add(newTopic);
                            hasPopulatedCategory = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Same pattern as the minors check, applied to GDPR_SPECIAL_PPL in category gdpr5 and its
        /// GDPR_SPECIAL_PPL_CONSENT follow-up: a yes with a Respondent of no adds one topic.
        /// </summary>
        private static void AddCCW4Category(Model.Survey survey, Model.Survey gdprComplianceQuestionnaire)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "CONSENT NOT PROVIDED FOR THE COLLECTION OF SPECIAL CATEGORIES OF PERSONAL DATA",
                Id = "CCW4",
                Enabled = true,
                Instructions = "GDPR requires that all processing of special categories of personal data has explicit consent. In the GDPR Compliance Questionnaire, a response of \"no\" was provided in regards to acquiring explicit consent."
            };
            try
            {
                foreach (var gdprCategory in gdprComplianceQuestionnaire.Categories)
                {
                    if (gdprCategory.Id != "gdpr5")
                    {
                        continue;
                    }
                    var topic = SurveyHelper.GetTopicWithId(gdprCategory, "GDPR_SPECIAL_PPL")[0];
                    if (topic.Response.ToLower() == "yes")
                    {
                        var followUp = SurveyHelper.GetFollowupsWithId(topic, "GDPR_SPECIAL_PPL_CONSENT")
                            [0];
                        if (followUp.Respondent.ToLower() == "no")
                        {
                            var newTopic = new Model.Topic()
                            {
                                Name = "Processing of special categories of data",
                                Instructions = "Explicit consent not provided",
                                Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                Id = topic.Id + "_CCW",
                                Tags = new List<string>() { topic.Id }

                            };
                            category.Topics.Add(newTopic);
                            hasPopulatedCategory = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Lists each row of GDPR_PRIVACY_REVIEW_TABLE in category gdpr6 whose first cell converts
        /// to false, naming the topic from the second cell. Each row has its own try, so one bad
        /// row is skipped without stopping the rest.
        /// </summary>
        private static void AddCCW5Category(Model.Survey survey, Model.Survey gdprComplianceQuestionnaire)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "PRIVACY POLICY MISSING REQUIRED ELEMENTS",
                Id = "CCW5",
                Enabled = true,
                Instructions = "GDPR lists a set of requirements that should be presented to the data subject where personal data is collected. A response of \"no\" was provided in the GDPR Compliance Questionnaire to one or more of these required elements in the Privacy Policy. If applicable, please note any compensating controls."
            };
            try
            {
                foreach (var gdprCategory in gdprComplianceQuestionnaire.Categories)
                {
                    if (gdprCategory.Id != "gdpr6")
                    {
                        continue;
                    }

                    foreach (var topic in gdprCategory.Topics)
                    {
                        // Both the table style and the exact Id must match; other topics in gdpr6
                        // are ignored.
                        if (topic.Style == Util.SurveyHelper.TopicStyle.Table && topic.Id == "GDPR_PRIVACY_REVIEW_TABLE")
                        {
                            if (topic.Table != null && topic.Table.Rows != null)
                            {
                                {
                                    // Row index, advanced for every row whether it is listed,
                                    // skipped or throws, so topic Ids keep the row's position.
                                    // Example: with rows 0 and 2 unchecked, the Ids end in _0 and
                                    // _2.
                                    var count = 0;
                                    foreach (var row in topic.Table.Rows)
                                    {
                                        try
                                        {
                                            if (row.Cells != null && row.Cells.Count > 1)
                                            {
                                                // Convert.ToBoolean returns false for null, so an
                                                // empty checkbox counts as a missing element; text
                                                // other than true or false throws FormatException
                                                // and that row is skipped.
                                                var response = Convert.ToBoolean(row.Cells[0].Value);
                                                var name = row.Cells[1].Value?.ToString() ?? "";
                                                if (!response)
                                                {
                                                    // These topics carry no tags and empty instructions,
                                                    // unlike the personal-use checks.
                                                    var newTopic = new Model.Topic()
                                                    {
                                                        Name = name,
                                                        Instructions = "",
                                                        Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                                        Id = "GDPR_PRIVACY_REVIEW_TABLE_CCW_" + count
                                                    };
                                                    category.Topics.Add(newTopic);
                                                    hasPopulatedCategory = true;
                                                }
                                            }
                                        }
                                        catch (Exception e)
                                        {

                                        }
                                        count++;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {

            }
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Lists processors from GDPR_PROCESSOR in category gdpr8 whose second cell is no in any
        /// case, naming each from the first cell; Ids carry the row index as in the privacy-policy
        /// check. A blank answer is not listed.
        /// </summary>
        private static void AddCCW6Category(Model.Survey survey, Model.Survey gdprComplianceQuestionnaire)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "PROCESSORS OR SUB-PROCESSORS NOT CONTRACTUALLY BOUND TO ABIDE BY GDPR",
                Id = "CCW6",
                Enabled = true,
                Instructions = "GDPR requires that all processors and sub-processors of personal data from a natural person from the European Union agrees to comply with the principles and standards for data protection of GDPR. A response of \"no\" was provided in the GDPR Compliance Questionnaire to one or more of the listed processors in regard to contractual obligations to comply with GDPR. If applicable, please note any compensating controls."
            };
            try
            {
                foreach (var gdprCategory in gdprComplianceQuestionnaire.Categories)
                {
                    if (gdprCategory.Id != "gdpr8")
                    {
                        continue;
                    }

                    foreach (var topic in gdprCategory.Topics)
                    {
                        if (topic.Style == Util.SurveyHelper.TopicStyle.Table && topic.Id == "GDPR_PROCESSOR")
                        {
                            if (topic.Table != null && topic.Table.Rows != null)
                            {
                                {
                                    var count = 0;
                                    foreach (var row in topic.Table.Rows)
                                    {
                                        try
                                        {
                                            if (row.Cells != null && row.Cells.Count > 1)
                                            {
                                                var name = row.Cells[0].Value?.ToString() ?? "";
                                                var response = row.Cells[1].Value?.ToString() ?? "";
                                                if (response.ToLower() == "no")
                                                {
                                                    var newTopic = new Model.Topic()
                                                    {
                                                        Name = name,
                                                        Instructions = "Does not contractually agree to abide by GDPR",
                                                        Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                                        Id = "GDPR_PROCESSOR_CCW_" + count
                                                    };
                                                    category.Topics.Add(newTopic);
                                                    hasPopulatedCategory = true;
                                                }
                                            }
                                        }
                                        catch (Exception e)
                                        {

                                        }
                                        // Advanced for every row, including rows that fail, so Ids
                                        // follow table positions.
                                        count++;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {

            }
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Adds a single fixed topic when ISO27001_A5.1.2 in category ISO27001_A5 has Response
        /// exactly More than a year ago; any other text, including a different casing, adds
        /// nothing.
        /// </summary>
        private static void AddCCW7Category(Model.Survey survey, Model.Survey iso27001ComplianceQuestionnaire)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "POLICY LAST REVIEWED LONGER THAN ONE YEAR AGO",
                Id = "CCW7",
                Enabled = true,
                Instructions = "GDPR and ISO 27001 requires Security Policies and Procedures to be reviewed at regular intervals or when significant changes occur. Although not specifically stated, it is highly recommended to review your policies at least once at year. The last review date was longer than one year ago."
            };

            try
            {
                foreach (var iso27001Category in iso27001ComplianceQuestionnaire.Categories)
                {
                    if (iso27001Category.Id != "ISO27001_A5")
                    {
                        continue;
                    }
                    // A missing topic throws at [0] into the outer catch, which ends the category
                    // scan.
                    var topic = SurveyHelper.GetTopicWithId(iso27001Category, "ISO27001_A5.1.2")
                        [0];
                    try
                    {
                        if (topic.Response == "More than a year ago")
                        {
                            var newTopic = new Model.Topic()
                            {
                                Name = "Security Policies not reviewed in timely manner",
                                Instructions = "If applicable, please note any compensating controls.",
                                Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                Id = "CCW7"
                            };
                            category.Topics.Add(newTopic);
                            hasPopulatedCategory = true;
                        }
                    }
                    catch (Exception e)
                    {

                    }
                }
            }
            catch (Exception e)
            {

            }
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Flags ISO27001_A6.1.3 when its Response is no or it has no attachments. The Response
        /// test runs first, so a null Response throws into the inner catch before attachments are
        /// checked and nothing is added. A yes with no attachments is still flagged.
        /// </summary>
        private static void AddCCW8Category(Model.Survey survey, Model.Survey iso27001ComplianceQuestionnaire)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "DOCUMENTATION OF CONTACT WITH AUTHORITIES NOT PROVIDED",
                Id = "CCW8",
                Enabled = true,
                Instructions = "ISO 27001 requires contacts with relevant authorities be maintained. The ISO 27001 Compliance Questionnaire indicates you either do not maintain documentation of contact with authorities or did not provided attached documentation. "
            };

            try
            {
                foreach (var iso27001Category in iso27001ComplianceQuestionnaire.Categories)
                {
                    if (iso27001Category.Id != "ISO27001_A6")
                    {
                        continue;
                    }
                    var topic = SurveyHelper.GetTopicWithId(iso27001Category, "ISO27001_A6.1.3")
                        [0];
                    try
                    {
                        if (topic.Response.ToLower() == "no" || topic.Attachments == null || topic.Attachments.Count == 0)
                        {
                            var newTopic = new Model.Topic()
                            {
                                Name = "Documentation of Contact with Authorities not provided",
                                Instructions = "If applicable, please note any compensating controls.",
                                Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                Id = "CCW8"
                            };
                            category.Topics.Add(newTopic);
                            hasPopulatedCategory = true;
                        }
                    }
                    catch (Exception e)
                    {

                    }
                }
            }
            catch (Exception e)
            {

            }
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// For ISO27001_A6.1.4 answered yes, inspects the A.6.1.4_Table follow-up and adds one
        /// topic when the listing is incomplete. A no answer adds nothing.
        /// </summary>
        private static void AddCCW9Category(Model.Survey survey, Model.Survey iso27001ComplianceQuestionnaire)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "CONTACT WITH SPECIAL INTEREST GROUPS NOT PROVIDED",
                Id = "CCW9",
                Enabled = true,
                Instructions = "ISO 27001 suggestions maintenance of contacts with special interest groups to stay up to date with relevant security information. The ISO 27001 Compliance Questionnaire indicates you either do not maintain documentation of contact with special interest groups or did not provided a listing of which groups and by whom.  "
            };

            try
            {
                foreach (var iso27001Category in iso27001ComplianceQuestionnaire.Categories)
                {
                    if (iso27001Category.Id != "ISO27001_A6")
                    {
                        continue;
                    }
                    var topic = SurveyHelper.GetTopicWithId(iso27001Category, "ISO27001_A6.1.4")
                        [0];
                    try
                    {
                        if (topic.Response.ToLower() == "yes")
                        {
                            // isValid starts true. It is cleared by a table-styled follow-up with
                            // no table or rows, by a row with fewer than two cells, or by a row
                            // whose second cell is blank. A follow-up that is not table-styled, or
                            // a table with zero rows, leaves it true.
                            var isValid = true;
                            
                            // A missing follow-up throws at [0] into the inner catch and nothing
                            // is added.
                            var followup = SurveyHelper.GetFollowupsWithId(topic, "A.6.1.4_Table")[0];
                            if (followup.Style == Util.SurveyHelper.TopicStyle.Table)
                            {
                                if (followup.Table != null && followup.Table.Rows != null)
                                {
                                    foreach (var row in followup.Table.Rows)
                                    {
                                        if (row.Cells != null && row.Cells.Count > 1)
                                        {
                                            var response = row.Cells[1].Value?.ToString() ?? "";
                                            if (string.IsNullOrWhiteSpace(response))
                                            {
                                                isValid = false;
                                            }
                                        }
                                        else
                                        {
                                            isValid = false;
                                        }
                                    }
                                }
                                else
                                {
                                    isValid = false;
                                }
                            }
                            if (!isValid)
                            {
                                var newTopic = new Model.Topic()
                                {
                                    Name = "Documentation of contact with special interest groups not provided",
                                    Instructions = "If applicable, please note any compensating controls.",
                                    Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                    Id = "CCW9"
                                };
                                category.Topics.Add(newTopic);
                                hasPopulatedCategory = true;
                            }
                        }
                    }
                    catch (Exception e)
                    {

                    }
                }
            }
            catch (Exception e)
            {

            }
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Adds one topic when ISO27001_A6.1.5 in category ISO27001_A6 is answered no in any case;
        /// a null Response throws into the inner catch.
        /// </summary>
        private static void AddCCW10Category(Model.Survey survey, Model.Survey iso27001ComplianceQuestionnaire)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "INFORMATION SECURITY NOT INTEGRATED INTO THE PROJECT MANAGEMENT PROCESS",
                Id = "CCW10",
                Enabled = true,
                Instructions = "ISO 27001 requires information security should be integrated with project management methods to ensure risks are identified and addressed.  The ISO 27001 Compliance Questionnaire indicates information security is not integrated into the project management process, regardless of type of project. "
            };

            try
            {
                foreach (var iso27001Category in iso27001ComplianceQuestionnaire.Categories)
                {
                    if (iso27001Category.Id != "ISO27001_A6")
                    {
                        continue;
                    }
                    var topic = SurveyHelper.GetTopicWithId(iso27001Category, "ISO27001_A6.1.5")
                        [0];
                    try
                    {
                        if (topic.Response.ToLower() == "no")
                        {
                            var newTopic = new Model.Topic()
                            {
                                Name = "Information security in project management process",
                                Instructions = "If applicable, please note any compensating controls.",
                                Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                Id = "CCW10"
                            };
                            category.Topics.Add(newTopic);
                            hasPopulatedCategory = true;
                        }
                    }
                    catch (Exception e)
                    {

                    }
                }
            }
            catch (Exception e)
            {

            }
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Looks in category ISO27001_A62: when ISO27001_A6.2 is yes and its ISO27001_A6.2.1
        /// follow-up is no, one topic is added. Both answers compare case-insensitively; a missing
        /// follow-up or a null answer throws into the inner catch.
        /// </summary>
        private static void AddCCW11Category(Model.Survey survey, Model.Survey iso27001ComplianceQuestionnaire)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "MOBILE DEVICE MANAGEMENT (MDM) NOT EMPLOYED",
                Id = "CCW11",
                Enabled = true,
                Instructions = "ISO 27001 requires Mobile Device Management (MDM) be employed to manage the risks introduced by using mobile devices. The ISO 27001 Compliance Questionnaire indicates an MDM system is not employed in your environment."
            };

            try
            {
                foreach (var iso27001Category in iso27001ComplianceQuestionnaire.Categories)
                {
                    if (iso27001Category.Id != "ISO27001_A62")
                    {
                        continue;
                    }
                    var topic = SurveyHelper.GetTopicWithId(iso27001Category, "ISO27001_A6.2")
                        [0];
                    try
                    {
                        if (topic.Response.ToLower() == "yes")
                        {
                            var mdmtopic = SurveyHelper.GetFollowupsWithId(topic, "ISO27001_A6.2.1")[0];
                            if (mdmtopic.Response.ToLower() == "no")
                            {

                                var newTopic = new Model.Topic()
                                {
                                    Name = "Mobile Device Management (MDM) not employed",
                                    Instructions = "If applicable, please note any compensating controls.",
                                    Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                    Id = "CCW11"
                                };
                                category.Topics.Add(newTopic);
                                hasPopulatedCategory = true;
                            }
                        }
                    }
                    catch (Exception e)
                    {

                    }
                }
            }
            catch (Exception e)
            {

            }
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        private static void AddCCW12Category(Model.Survey survey, Model.Survey iso27001ComplianceQuestionnaire)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "SECURE REMOTE ACCESS METHOD FOR TELEWORKING NOT EMPLOYED",
                Id = "CCW12",
                Enabled = true,
                Instructions = "ISO 27001 requires remote connectivity for teleworking to be secured. The ISO 27001 Compliance Questionnaire indicates that remote connectivity is not secured."
            };

            try
            {
                foreach (var iso27001Category in iso27001ComplianceQuestionnaire.Categories)
                {
                    if (iso27001Category.Id != "ISO27001_A62")
                    {
                        continue;
                    }
                    var topic = SurveyHelper.GetTopicWithId(iso27001Category, "ISO27001_A6.2.2")
                        [0];
                    try
                    {
                        if (topic.Response.ToLower() == "yes")
                        {
                            var vpntopic = SurveyHelper.GetFollowupsWithId(topic, "ISO27001_A6.2.2.1")[0];
                            if (vpntopic.Response.ToLower() == "no")
                            {

                                var newTopic = new Model.Topic()
                                {
                                    Name = "Secure remote access method not employed",
                                    Instructions = "If applicable, please note any compensating controls.",
                                    Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                    Id = "CCW12"
                                };
                                category.Topics.Add(newTopic);
                                hasPopulatedCategory = true;
                            }
                        }
                    }
                    catch (Exception e)
                    {

                    }
                }
            }
            catch (Exception e)
            {

            }
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Lists rows of ISO27001_A83_TABLE in category ISO27001_A83 whose first cell converts to
        /// false, with Ids CCW13_ plus the row index.
        /// </summary>
        private static void AddCCW13Category(Model.Survey survey, Model.Survey iso27001ComplianceQuestionnaire)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "BEST PRACTICES NOT ADHERED TO DURING PHYSICAL MEDIA TRANSFER",
                Id = "CCW13",
                Enabled = true,
                Instructions = "ISO 27001 requires media containing sensitive information be protected during transport. The ISO 27001 Compliance Questionnaire indicates that some best practices are not adhered to."
            };

            try
            {
                foreach (var iso27001Category in iso27001ComplianceQuestionnaire.Categories)
                {
                    if (iso27001Category.Id != "ISO27001_A83")
                    {
                        continue;
                    }
                    var topic = SurveyHelper.GetTopicWithId(iso27001Category, "ISO27001_A83_TABLE")[0];
                    try
                    {

                        if (topic.Style == Util.SurveyHelper.TopicStyle.Table && topic.Table != null &&
                            topic.Table.Rows != null)
                        {
                            // Advanced for every row, including short rows and rows that fail to
                            // convert, so Ids match table positions.
                            int count = 0;
                            foreach (var row in topic.Table.Rows)
                            {
                                if (row.Cells != null && row.Cells.Count > 1)
                                {
                                    try
                                    {
                                        // As in the privacy table, a null cell reads as false and
                                        // so is listed, while unparseable text skips the row.
                                        var response = Convert.ToBoolean(row.Cells[0].Value);
                                        var name = row.Cells[1].Value?.ToString() ?? "";
                                        if (!response)
                                        {
                                            var newTopic = new Model.Topic()
                                            {
                                                Name = name,
                                                Instructions = "If applicable, please note any compensating controls.",
                                                Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                                Id = "CCW13_" + count
                                            };
                                            category.Topics.Add(newTopic);
                                            hasPopulatedCategory = true;
                                        }
                                    }
                                    catch (Exception e)
                                    {

                                    }
                                }
                                count++;
                            }
                        }
                    }
                    catch (Exception e)
                    {

                    }
                }
            }
            catch (Exception e)
            {

            }
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        private static void AddCCW14Category(Model.Survey survey, Model.Survey iso27001ComplianceQuestionnaire)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "BEST PRACTICES NOT ADHERED TO REGARDING ACCESS TO PROGRAM SOURCE CODE",
                Id = "CCW14",
                Enabled = true,
                Instructions = "ISO 27001 requires controls regarding access to program source code. The ISO 27001 Compliance Questionnaire indicates that some controls are not adhered to."
            };

            try
            {
                foreach (var iso27001Category in iso27001ComplianceQuestionnaire.Categories)
                {
                    if (iso27001Category.Id != "ISO27001_A92")
                    {
                        continue;
                    }
                    var topic = SurveyHelper.GetTopicWithId(iso27001Category, "ISO27001_A9.4.5")
                        [0];

                    // Only the follow-ups of the first choice are read.
                    if (topic.Response.ToLower() == "yes" && topic.Choices != null && topic.Choices.Count > 0 && topic.Choices[0].FollowUpTopics != null)
                    {
                        foreach (var followup in topic.Choices[0].FollowUpTopics)
                        {
                            // Topic Ids are the follow-up Id plus _CCW14, and names come from the
                            // follow-up.
                            if (followup.Id == "ISO27001_A9.4.5.1" || followup.Id == "ISO27001_A9.4.5.3")
                            {
                                // A null follow-up Response throws into the only catch, so the
                                // remaining follow-ups are not checked, while topics already added
                                // still make the category appear.
                                if (followup.Response.ToLower() == "yes")
                                {
                                    var newTopic = new Model.Topic()
                                    {
                                        Name = followup.Name,
                                        Instructions = "If applicable, please note any compensating controls.",
                                        Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                        Id = followup.Id + "_CCW14"
                                    };
                                    category.Topics.Add(newTopic);
                                    hasPopulatedCategory = true;
                                }
                            }
                            else
                            {
                                if (followup.Response.ToLower() == "no")
                                {

                                    var newTopic = new Model.Topic()
                                    {
                                        Name = followup.Name,
                                        Instructions = "If applicable, please note any compensating controls.",
                                        Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                        Id = followup.Id + "_CCW14"
                                    };
                                    category.Topics.Add(newTopic);
                                    hasPopulatedCategory = true;
                                }
                            }
                        }
                    }


                }
            }
            catch (Exception e)
            {

            }
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Adds one fixed topic unless some follow-up of ISO27001_A10.1, answered yes, has a
        /// non-blank response.
        /// </summary>
        private static void AddCCW15Category(Model.Survey survey, Model.Survey iso27001ComplianceQuestionnaire)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "DOCUMENTATION OF CRYPTOGRAPHIC CONTROLS PROCEDURES NOT PROVIDED",
                Id = "CCW15",
                Enabled = true,
                Instructions = "ISO 27001 requires a documented cryptographic control procedure which includes key management. The ISO 27001 Compliance Questionnaire indicates lack of a documented cryptographic control procedure."
            };

            try
            {
                // hasCCP stays false, and the topic is added, when no ISO27001_A10 category
                // exists, when A10.1 is not yes, or when every follow-up is blank. If A10.1 itself
                // is missing, the lookup throws and nothing is added.
                var hasCCP = false;
                foreach (var iso27001Category in iso27001ComplianceQuestionnaire.Categories)
                {
                    if (iso27001Category.Id != "ISO27001_A10")
                    {
                        continue;
                    }
                    var topic = SurveyHelper.GetTopicWithId(iso27001Category, "ISO27001_A10.1")[0];

                    if (topic.Response.ToLower() == "yes" && topic.Choices != null && topic.Choices.Count > 0 && topic.Choices[0].FollowUpTopics != null)
                    {
                        foreach (var followup in topic.Choices[0].FollowUpTopics)
                        {
                            if (!string.IsNullOrWhiteSpace(followup.Response))
                            {
                                hasCCP = true;
                            }
                        }
                    }
                }

                if (!hasCCP)
                {
                    var newTopic = new Model.Topic()
                    {
                        Name = "Documentation of cryptographic controls procedures not provided",
                        Instructions = "If applicable, please note any compensating controls.",
                        Style = Util.SurveyHelper.TopicStyle.FreeForm,
                        Id = "CCW15"
                    };
                    category.Topics.Add(newTopic);
                    hasPopulatedCategory = true;
                }
            }
            catch (Exception e)
            {

            }
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Lists rows of SITE_WALKTHROUGH_ISSUES_TABLE in category SITE_WALKTHROUGH_ISSUES whose
        /// first cell converts to true. Here a checked row marks an issue found, the opposite sense
        /// to the privacy and media tables.
        /// </summary>
        private static void AddCCW16Category(Model.Survey survey, Model.Survey siteWalkthroughChecklist)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Name = "ISSUES FOUND DURING WALK-THROUGH OF PHYSICAL ENVIRONMENT",
                Id = "CCW16",
                Enabled = true,
                Instructions = "ISO 27001 defines several controls to protect the physical environment, media, and computing facilities from unauthorised physical access. Issues were found during the walk-through of the physical environment and documented in the Site Walkthrough Checklist."
            };

            try
            {
                foreach (var siteCategory in siteWalkthroughChecklist.Categories)
                {
                    if (siteCategory.Id != "SITE_WALKTHROUGH_ISSUES")
                    {
                        continue;
                    }
                    var topic = SurveyHelper.GetTopicWithId(siteCategory, "SITE_WALKTHROUGH_ISSUES_TABLE")[0];
                    if (topic.Style == Util.SurveyHelper.TopicStyle.Table && topic.Table != null && topic.Table.Rows != null)
                    {
                        // Row index for Ids CCW16_n; advanced for every row so Ids follow table
                        // positions.
                        int count = 0;
                        foreach (var row in topic.Table.Rows)
                        {
                            if (row.Cells != null && row.Cells.Count > 1)
                            {
                                try
                                {
                                    var checkValue = Convert.ToBoolean(row.Cells[0].Value);
                                    var name = row.Cells[1].Value?.ToString() ?? "";
                                    // A null cell converts to false, so unmarked rows are never
                                    // listed.
                                    if (checkValue)
                                    {

                                        var newTopic = new Model.Topic()
                                        {
                                            Name = name,
                                            Instructions = "If applicable, please note any compensating controls.",
                                            Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                            Id = "CCW16_" + count
                                        };
                                        category.Topics.Add(newTopic);
                                        hasPopulatedCategory = true;
                                    }
                                }
                                catch (Exception e)
                                {

                                }
                            }
                            count++;
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Groups the High and Medium results from the given scans by NVT and adds one topic per
        /// NVT, listing the scanned hosts it was found on. Category Id is CCW17 and topic Ids are
        /// CCW17_EXT_n.
        /// </summary>
        private static void AddCCW17Category(Model.Survey survey, List<OpenVas7Scan> scans)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Enabled = true,
                Name = "GDPR EXTERNAL VULNERABILITIES",
                Instructions = "Perform internal and external scans, and rescans as needed, after any significant change. Scans must be performed by qualified personnel.",
                Id = "CCW17"
            };

            // hosts maps each NVT key to its distinct scan IPs; nvts keeps the first NVT object
            // seen for each key and is used later only for its name tag.
            var hosts = new Dictionary<string, List<string>>();
            var nvts = new Dictionary<string, OpenVas7Nvt>();

            try
            {
                foreach (var scan in scans)
                {
                    foreach (var foundNvt in scan.nvtList)
                    {
                        foreach (var result in foundNvt.resultList)
                        {
                            // Severity must equal High or Medium exactly; other values, such as
                            // Low, are ignored.
                            if (result.severity == "High" || result.severity == "Medium")
                            {
                                // Set as soon as one qualifying result is seen, so if topic
                                // building later throws, the category is still added with the
                                // topics made before the failure.
                                hasPopulatedCategory = true;

                                // The key joins name and OID, so two NVTs share a topic only when
                                // both match.
                                var key = "NVT: " + foundNvt.nvtName + " (OID: " + foundNvt.nvtOid + ")";

                                if (!hosts.ContainsKey(key))
                                {
                                    hosts.Add(key, new List<string>());
                                }
                                if (!nvts.ContainsKey(key))
                                {
                                    nvts.Add(key, foundNvt);
                                }

                                // Each IP appears once per NVT even when scans hold several
                                // results for it. Example: one NVT with Medium results in two
                                // scans of host A and one of host B yields the list A, B.
                                if (!hosts[key].Contains(scan.ip))
                                {
                                    hosts[key].Add(scan.ip);
                                }
                            }
                        }
                    }
                }

                var count = 0;
                foreach (var nvt in hosts.Keys)
                {
                    var topic = new Model.Topic()
                    {
                        Enabled = true,
                        Id = "CCW17_EXT_" + count,
                        Name = nvt,
                        Instructions = "Describe any compensating controls to mitigate this issue.",
                        Style = Util.SurveyHelper.TopicStyle.FreeForm
                    };
                    // The Note holds each host on its own line, each followed by a newline.
                    var hostString = new System.Text.StringBuilder();
                    foreach (var host in hosts[nvt])
                    {
                        hostString.Append(host).Append(Environment.NewLine);
                    }

                    topic.Note = hostString.ToString();
                    // Tags list the NVT name first, then every host.
                    topic.Tags = new List<string>() { nvts[nvt].nvtName };
                    topic.Tags.AddRange(hosts[nvt]);
                    category.Topics.Add(topic);
                    count++;
                }

            }

            catch (Exception e)
            {
                ReportLogger.Log("Error generating work sheet: " + e);
            }


            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Same grouping as the external version, applied to the scans passed in; only the category
        /// name, Id CCW18 and the topic Id prefix CCW18_INT_ differ.
        /// </summary>
        private static void AddCCW18Category(Model.Survey survey, List<OpenVas7Scan> scans)
        {
            var hasPopulatedCategory = false;
            var category = new Model.Category()
            {
                Enabled = true,
                Name = "GDPR INTERNAL VULNERABILITIES",
                Instructions = "Perform internal and external scans, and rescans as needed, after any significant change. Scans must be performed by qualified personnel.",
                Id = "CCW18"
            };

            var hosts = new Dictionary<string, List<string>>();
            var nvts = new Dictionary<string, OpenVas7Nvt>();

            try
            {
                foreach (var scan in scans)
                {
                    foreach (var foundNvt in scan.nvtList)
                    {
                        foreach (var result in foundNvt.resultList)
                        {
                            if (result.severity == "High" || result.severity == "Medium")
                            {
                                hasPopulatedCategory = true;

                                var key = "NVT: " + foundNvt.nvtName + " (OID: " + foundNvt.nvtOid + ")";

                                if (!hosts.ContainsKey(key))
                                {
                                    hosts.Add(key, new List<string>());
                                }
                                if (!nvts.ContainsKey(key))
                                {
                                    nvts.Add(key, foundNvt);
                                }

                                if (!hosts[key].Contains(scan.ip))
                                {
                                    hosts[key].Add(scan.ip);
                                }
                            }
                        }
                    }
                }

                var count = 0;
                foreach (var nvt in hosts.Keys)
                {
                    var topic = new Model.Topic()
                    {
                        Enabled = true,
                        Id = "CCW18_INT_" + count,
                        Name = nvt,
                        Instructions = "Describe any compensating controls to mitigate this issue.",
                        Style = Util.SurveyHelper.TopicStyle.FreeForm
                    };
                    var hostString = new System.Text.StringBuilder();
                    foreach (var host in hosts[nvt])
                    {
                        hostString.Append(host).Append(Environment.NewLine);
                    }

                    topic.Note = hostString.ToString();
                    topic.Tags = new List<string>() { nvts[nvt].nvtName };
                    topic.Tags.AddRange(hosts[nvt]);
                    category.Topics.Add(topic);
                    count++;
                }

            }

            catch (Exception e)
            {
                ReportLogger.Log("Error generating work sheet: " + e);
            }


            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Queries the users table for enabled accounts whose pwdexpires is FALSE or False and adds
        /// one topic per row, named by display name and tagged with the user id.
        /// </summary>
        private static void AddCCW19Category(Model.Survey survey, SQLite.Data.AssessmentData data)
        {
            var category = new Model.Category()
            {
                Name = "USER PASSWORD SET TO NEVER EXPIRE",
                Id = "CCW19",
                Enabled = true,
                Instructions = "User accounts with passwords set to never expire present a risk of use by unauthorised users. They are more easily compromised than passwords that are routinely changed."
            };

            var potentialCount = 0;
            var hasPopulatedCategory = false;

            try
            {
                // The match covers only those two spellings of pwdexpires and the exact value
                // enabled for access; other casings are not selected.
                var neverExpireUsersQuery =
                    "select * from users where ( pwdexpires = 'FALSE' or pwdexpires = 'False') and access='enabled' ";
                var dataTable = new DataTable();
                data.db.GetDataTable(neverExpireUsersQuery, ref dataTable);
                // With zero rows the flag stays false and the category is left out.
                potentialCount = dataTable.Rows.Count;

                if (potentialCount > 0)
                {

                    // Topic Ids are CCW19_ plus the row position, starting at 0.
                    var count = 0;
                    hasPopulatedCategory = true;
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        // Fields are read through the SQLiteDatabase helpers by the column names
                        // displayname and id.
                        var display_name = global::NetworkAssessment.SQLite.Data.SQLiteDatabase.GetStringFromDataRow(dataRow,
                            "displayname");
                        var user_id = global::NetworkAssessment.SQLite.Data.SQLiteDatabase.GetIntFromDataRow(dataRow, "id");

                        var topic = new Model.Topic()
                        {
                            Name = display_name,
                            Instructions = "Describe any compensating controls to mitigate this issue.",
                            Style = Util.SurveyHelper.TopicStyle.FreeForm,
                            Id = "CCW19_" + count
                        };
                        topic.Tags.Add("User Id: " + user_id);
                        category.Topics.Add(topic);
                        count++;
                    }
                }
            }
            catch (Exception e)
            {
                // A query or read failure is logged; topics added before it still go in because
                // the flag was set before the loop.
                ReportLogger.Log("Error generating work sheet: "+e);
            }


            if (hasPopulatedCategory)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Builds and returns, without adding to any survey, a category of enabled accounts whose
        /// best last login is more than 30 days before the run date. Names already classified in
        /// the user access review tables are excluded. The category carries Id CCW20.
        /// </summary>
        private static Model.Category GetPotentialFormerEnabledUserCategory(SQLite.Data.AssessmentData ad, Model.Survey userAccessReviewWorksheet)
        {
            var category = new Model.Category()
            {
                Enabled = true,
                Name = "POTENTIAL FORMER EMPLOYEE OR FORMER THIRD PARTY WITH ENABLED ACCOUNT",
                Id = "CCW20"
            };




            // For each domain in ad.domains, the exclusion list comes from the review table
            // USER_ACCESS_TABLE_ followed by that domain's name.
            foreach (var domain in ad.domains)
            {
                var existingTopics = new List<string>();
                var topics = SurveyHelper.GetTopicWithId(userAccessReviewWorksheet, "USER_ACCESS_TABLE_" + domain.name);
                foreach (var t in topics)
                {


                    foreach (var row in t.Table.Rows)
                    {
                        if (row.Cells != null && row.Cells.Count > 4)
                        {
                            // The fifth cell (index 4) holds the classification; rows marked
                            // Service Account, Former User or Former Third Party exclude the name
                            // in their first cell.
                            var attribute = row.Cells[4].Value?.ToString() ?? "";
                            if (attribute == "Service Account" || attribute == "Former User" || attribute == "Former Third Party")
                            {
                                var name = row.Cells[0].Value?.ToString() ?? "";
                                if (!existingTopics.Contains(name))
                                {
                                    existingTopics.Add(name);
                                }
                            }
                        }
                    }
                }

                // This loop sits inside the outer domain loop, so the users of every domain from
                // GetDomains are checked once per entry in ad.domains, each time against that
                // entry's exclusion list.
                foreach (var domain2 in ad.GetDomains())
                {
                    var domainName = domain2.name;

                    foreach (var user in ad.GetEnabledUsersForDomain(domain2.id))
                    {
                        // Exclusion compares the bare UserName with the first-column text of the
                        // review table, exactly and case-sensitively.
                        if (existingTopics.Contains(user.UserName))
                        {
                            continue;
                        }
                        // Only the lowercase value enabled passes; any other value skips the user.
                        if (user.Enabled == "enabled")
                        {
                            bool shouldAdd = false;
                            try
                            {
                                // A user qualifies when the best last login plus 30 days is still
                                // before the run date. Example: a login 40 days before the run
                                // date qualifies; one 20 days before does not.
                                if (user.GetBestLastLogin().AddDays(30) < ad.runDate)
                                {
                                    shouldAdd = true;
                                }
                            }
                            catch (Exception e)
                            {
                                // If GetBestLastLogin throws, the account is treated as stale and
                                // included.
                                shouldAdd = true;
                            }
                            if(shouldAdd)
                            {
                                var name = domainName + "\\" + user.UserName;
                                var topic = new Model.Topic()
                                {
                                    Name = name,
                                    Instructions = "This account was found to be a former employee or former third party with an enabled account. Enter reason why this account is enabled and is not a security risk.",
                                    Id = "FORMERUSERS",
                                    Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                    Tags = new List<string>() { "" + user.Id}
                                };
                                category.Topics.Add(topic);
                            }
                        }
                    }
                }
            }
            // When nobody qualifies, a category with no topics is returned; adding it to a survey
            // is left to the caller.
            return category;

        }

        /// <summary>
        /// Always adds a category with one free-form topic carrying the lockout-threshold
        /// instruction; no input is inspected.
        /// </summary>
        private static void AddCCW20Category(Model.Survey survey)
        {
            var newTopic = new Model.Topic()
            {
                Instructions = "Limit repeated access attempts by locking out the user ID after not more than six attempts.",
                Style = Util.SurveyHelper.TopicStyle.FreeForm
            };
            var category = new Model.Category()
            {
                Name = "PASSWORD LOCKOUT POLICY",
                Id = "CCW20",
                Enabled = true
            };

            try
            {
                category.Topics.Add(newTopic);
                survey.Categories.Add(category);
            }

            catch (Exception e)
            {
                ReportLogger.Log("Error generating work sheet: "+e);
            }


        }

        /// <summary>
        /// Always adds a fixed category with a single free-form topic that has no name or
        /// instructions; the methods up to AddCCW28Category follow the same pattern with other
        /// names and Ids.
        /// </summary>
        private static void AddCCW21Category(Model.Survey survey)
        {
            var newTopic = new Model.Topic()
            {
                Style = Util.SurveyHelper.TopicStyle.FreeForm
            };
            var category = new Model.Category()
            {
                Name = "PASSWORD LOCKOUT DURATION POLICY",
                Id = "CCW21",
                Enabled = true
            };
            try
            {
                category.Topics.Add(newTopic);
                survey.Categories.Add(category);
            }

            catch (Exception e)
            {
                ReportLogger.Log("Error generating work sheet: "+e);
            }


        }

        /// <summary>
        /// Unconditional, like the other fixed categories: one empty free-form topic under Id
        /// CCW22.
        /// </summary>
        private static void AddCCW22Category(Model.Survey survey)
        {
            var newTopic = new Model.Topic()
            {
                Style = Util.SurveyHelper.TopicStyle.FreeForm
            };
            var category = new Model.Category()
            {
                Name = "REQUIRED AUTHENTICATION",
                Id = "CCW22",
                Enabled = true
            };
            try
            {
                category.Topics.Add(newTopic);
                survey.Categories.Add(category);
            }

            catch (Exception e)
            {
                ReportLogger.Log("Error generating work sheet: "+e);
            }


        }

        private static void AddCCW23Category(Model.Survey survey)
        {
            var newTopic = new Model.Topic()
            {
                Style = Util.SurveyHelper.TopicStyle.FreeForm
            };
            var category = new Model.Category()
            {
                Name = "PASSWORD CHANGE POLICY",
                Id = "CCW23",
                Enabled = true
            };
            try
            {
                category.Topics.Add(newTopic);
                survey.Categories.Add(category);
            }

            catch (Exception e)
            {
                ReportLogger.Log("Error generating work sheet: "+e);
            }


        }

        /// <summary>
        /// Unconditional: one empty free-form topic under Id CCW24.
        /// </summary>
        private static void AddCCW24Category(Model.Survey survey)
        {
            var newTopic = new Model.Topic()
            {
                Style = Util.SurveyHelper.TopicStyle.FreeForm
            };
            var category = new Model.Category()
            {
                Name = "PASSWORD REPEAT POLICY",
                Id = "CCW24",
                Enabled = true
            };
            try
            {
                category.Topics.Add(newTopic);
                survey.Categories.Add(category);
            }

            catch (Exception e)
            {
                ReportLogger.Log("Error generating work sheet: "+e);
            }


        }

        private static void AddCCW25Category(Model.Survey survey)
        {
            var newTopic = new Model.Topic()
            {
                Style = Util.SurveyHelper.TopicStyle.FreeForm
            };
            var category = new Model.Category()
            {
                Name = "ADMINISTRATIVE ACCOUNT AUDITING",
                Id = "CCW25",
                Enabled = true
            };
            try
            {
                category.Topics.Add(newTopic);
                survey.Categories.Add(category);
            }

            catch (Exception e)
            {
                ReportLogger.Log("Error generating work sheet: "+e);
            }


        }

        /// <summary>
        /// Unconditional: one empty free-form topic under Id CCW26.
        /// </summary>
        private static void AddCCW26Category(Model.Survey survey)
        {
            var newTopic = new Model.Topic()
            {
                Style = Util.SurveyHelper.TopicStyle.FreeForm
            };
            var category = new Model.Category()
            {
                Name = "EXCESSIVE Login FAILURES",
                Id = "CCW26",
                Enabled = true
            };
            try
            {
                category.Topics.Add(newTopic);
                survey.Categories.Add(category);
            }

            catch (Exception e)
            {
                ReportLogger.Log("Error generating work sheet: "+e);
            }


        }


        private static void AddCCW27Category(Model.Survey survey)
        {
            var newTopic = new Model.Topic()
            {
                Style = Util.SurveyHelper.TopicStyle.FreeForm
            };
            var category = new Model.Category()
            {
                Name = "ACCOUNT CHANGE AUDITING",
                Id = "CCW27",
                Enabled = true
            };
            try
            {
                category.Topics.Add(newTopic);
                survey.Categories.Add(category);
            }

            catch (Exception e)
            {
                ReportLogger.Log("Error generating work sheet: "+e);
            }


        }

        /// <summary>
        /// Unconditional: one empty free-form topic under Id CCW28.
        /// </summary>
        private static void AddCCW28Category(Model.Survey survey)
        {
            var newTopic = new Model.Topic()
            {
                Style = Util.SurveyHelper.TopicStyle.FreeForm
            };
            var category = new Model.Category()
            {
                Name = "PASSWORD EXPIRATION",
                Id = "CCW28",
                Enabled = true
            };
            try
            {
                category.Topics.Add(newTopic);
                survey.Categories.Add(category);
            }

            catch (Exception e)
            {
                ReportLogger.Log("Error generating work sheet: "+e);
            }


        }


        /// <summary>
        /// Runs the same issue pass as the list-based Generate, but appends categories to the
        /// worksheet already in the list instead of replacing it. The list must hold a survey with
        /// the worksheet title, or the [0] lookup fails before any work. Existing categories are
        /// kept, so a second call adds the issue categories again.
        /// </summary>
        public static Model.Survey AddGDPRIssuesToCCW(List<Model.Survey> surveys, bool isActiveDirectory, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, SQLite.Data.AssessmentData data, SecurityAssessment securityData, IReportStyle reportStyle, string[] savedServices)
        {
            var worksheet = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_COMPENSATINGWORKSHEET)[0];
            // The helper is built over the list as given, including the existing worksheet and
            // whatever it already holds.
            var helper = new GDPRSurveyHelper(surveys, securityData, data, internalScanList, externalScanList, false);
            foreach (Issue.GDPRIssueDetailType issue in Enum.GetValues(typeof(Issue.GDPRIssueDetailType)))
            {
                var detail = new GDPRIssueDetail();
                detail.IssueType = issue;
                var iCount = 0;
                if (Issue.HasIssue(ref detail, ref helper, reportStyle, savedServices, false))
                {
                    try
                    {
                        // Topic numbering here starts at 0, so the first topic Id ends in _0,
                        // unlike Generate, which starts at 1.
                        var recCount = 0;
                        var cfr = detail.Cfr.Split(Convert.ToChar("-")).ToList();
                        var CFRName = "";
                        if (cfr[0].Contains("ISO 27001"))
                            CFRName = cfr[0] + "-" + cfr[1];
                        else
                            CFRName = cfr[0];
                        var cat = new Model.Category()
                        {
                            Name = detail.Title.ToUpper(),
                            Id = "CCW_" + detail.Title.ToUpper(),
                            Enabled = true
                        };
                        // Instructions put the issue text first and the upper-cased prefix last,
                        // separated by fixed spaces. Nothing is localized and no section numbers
                        // are set on this path.
                        cat.Instructions = detail.Issue + "           " + CFRName.ToUpper();

                        if (detail.AdditionalInformationRuns != null && detail.AdditionalInformationRuns.Count > 0)
                        {
                            // Same three-run cycle as in Generate: the runs at positions 1, 4, 7
                            // and so on become topics.
                            foreach (var run in detail.AdditionalInformationRuns)
                            {

                                if (iCount == 1)
                                {
                                    var text = run.Content.OfType<Independentsoft.Office.Word.Text>().ToArray();
                                    string textString = text[0].Value;
                                    var topic = new Model.Topic
                                    {
                                        Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                        Name = textString,
                                        Id = "CCW_" + detail.Title.ToUpper() + "_" + recCount,
                                        Instructions = "If applicable, please note any compensating controls. "
                                    };
                                    cat.Topics.Add(topic);
                                    recCount++;
                                }

                                else if (iCount == 2)
                                {
                                    iCount = 0;
                                    continue;
                                }
                                iCount++;
                            }
                        }
                        else
                        {
                            // Fallback topic from the recommendation, with an Id ending in _0.
                            var topic = new Model.Topic
                            {
                                Style = Util.SurveyHelper.TopicStyle.FreeForm,
                                Name = detail.Recommendation,
                                Id = "CCW_" + detail.Title.ToUpper() + "_" + recCount,
                                Instructions = "If applicable, please note any compensating controls. "
                            };
                            cat.Topics.Add(topic);
                        }
                        // Added only after all its topics exist; a throw above drops this issue's
                        // category and logs it.
                        worksheet.Categories.Add(cat);
                    }

                    catch (Exception e)
                    {
                        ReportLogger.Log("Error generating work sheet: " + e);
                    }
                }
            }

            // The returned survey is the same object found in the list, so the caller's list
            // already reflects the additions.
            return worksheet;
        }
    }
}
