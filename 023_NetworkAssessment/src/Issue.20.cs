/*
 * Turns survey and scan results into one GDPR or ISO 27001 report finding. HasIssue switches on
 * issueDetail.IssueType and asks the GDPRSurveyHelper for the matching check. When that check
 * reports a gap, or DEMO_MODE is on, the branch fills in the title, issue text, recommendation,
 * regulation reference and fixed probability, severity and score. Each branch also fetches the
 * Compensating entries stored for that finding through GDPRCCWHelper.GDPR_Issue, then adds one
 * extra-information line per affected item, carrying the stored resolved value wherever an entry's
 * text matches. Each branch runs in its own try/catch that passes exceptions to ReportLogger, and
 * the method's bool result is simply whether Score ended up above zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Reports.GDPR;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Util;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Returns true when the chosen branch leaves issueDetail with a positive Score.
        /// issueDetail is taken by ref and acts as the output: Title, Issue, Recommendation, Cfr,
        /// Probability, Severity, Score and, for a few types, Categories are written into it, so
        /// the caller sees every assignment. helper supplies the checks and the compensating
        /// entries. savedServices is only passed to the anti-virus, anti-spyware and
        /// endpoint-backup checks. reportStyle only reaches the potential-former-employee check.
        /// forBrivolorSnapshotReport only swaps the recommendation text in the anti-virus,
        /// anti-spyware and patch branches.
        /// </summary>
        public static bool HasIssue(ref GDPRIssueDetail issueDetail, ref GDPRSurveyHelper helper, style.IReportStyle reportStyle, string[] savedServices,
            bool forBrivolorSnapshotReport = false)
        {
            // Compensating is read once and shared by every GDPR_Issue lookup below. The read sits
            // outside all the try blocks, so an exception raised here leaves the method instead of
            // being logged like the per-branch failures.
            var cs = helper.Compensating;
            // Most branches keep the same order. First they set Title from GDPRIssueTitlesEN and
            // use it, upper-cased, as the compensating lookup key. Then they replace Title with
            // the GDPRIssueTitles text for the same key. Only after that do they fill the
            // remaining fields, and only when the check finds something. An IssueType with no case
            // here falls out of the switch with issueDetail untouched.
            switch (issueDetail.IssueType)
            {
                // In the principles finding the check returns a list of strings, any entry counts
                // as a finding, and each entry becomes one extra-information line. Most
                // list-driven branches below copy this shape and differ only in the helper call,
                // the texts and the fixed numbers.
                case Issue.GDPRIssueDetailType.NoncomplianceWithPrinciples:
                    try
                    {
                        // This title is temporary. Its upper-cased form is the key for the
                        // compensating lookup two lines down, so the lookup has to run before
                        // Title is overwritten, or the key would be the display text instead.
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S1", "Non-compliance with principles relating to processing of personal data");
                        // The result is a list of strings, one per item the helper flags under
                        // this check. An empty list means no finding unless DEMO_MODE is set.
                        var primciples = helper.Check_GDPRComplianceQuestionaire_Principles_Relating();
                        // Returns the compensating entries stored for this finding; each entry has
                        // an issueText and a resolved value. The key is the upper-cased title, so
                        // a title of "Abc def" is passed as "ABC DEF".
                        var primciples_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        // From here on Title holds the GDPRIssueTitles text under the same key. It
                        // is assigned even when the condition below turns out false, so a
                        // non-finding still carries this title.
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S1", "Non-compliance with principles relating to processing of personal data");
                        // DEMO_MODE forces the finding even with an empty list. In that case the
                        // fields are filled, but the loops below have nothing to iterate and add
                        // no lines.
                        if (primciples.Count > 0 || DEMO_MODE)
                        {
                            // Issue and Recommendation are only written when the finding applies.
                            // Otherwise they keep whatever values the caller put into issueDetail.
                            issueDetail.Issue = IL8NHelper._getstring(category, "S682", "GDPR lists a set of guiding principles relating to the processing of personal data. A response of 'no' was provided in the GDPR Compliance Questionnaire to one or more of these principles.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S683", "Ensure that personal data is processed in a manner that complies with these principles related to data processing.");
                            // All three numbers are fixed at 100 here. The positive Score is what
                            // makes HasIssue return true at the end.
                            issueDetail.Probability = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Score = 100;
                            // Cfr receives the regulation reference shown with the finding, looked
                            // up from the same category table as Issue and Recommendation.
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S684", "GDPR Regulation (EU) 2016/679 Article 5 - Principles relating to processing of personal data");

                            // The compensating list belongs to the finding title, not to a single
                            // item. So as soon as it has any entry, every flagged text takes the
                            // matching path below; with no entries every text is added without a
                            // resolved value.
                            if (primciples_list.Count > 0)
                            {
                                // The loop walks the check's texts, not the stored entries, so a
                                // stored entry whose text is no longer flagged by the check adds
                                // no line.
                                foreach (var resovled in primciples)
                                {
                                    // The comparison is exact, case-sensitive string equality. The
                                    // branch expects every flagged text to have an entry with
                                    // identical issueText, because element 0 of the result is read
                                    // without a count check.
                                    var _resolved = primciples_list.Where(x => x.issueText == resovled).ToList();
                                    // When several stored entries share the same text, only the
                                    // first one's resolved value is used.
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                // No stored entries exist for this finding, so each flagged text
                                // is added as a plain line with no resolved value.
                                foreach (string str in primciples)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logging here swallows the exception. Fields assigned before the throw
                        // stay set, and the Score test at the end of the method still decides the
                        // return value.
                        ReportLogger.Log(ex);
                    }
                    // Each case has to end in break, because C# does not allow control to fall
                    // from a non-empty case into the next.
                    break;
                // The processing-purpose finding is list-driven like the principles branch and
                // scores 90 for probability, severity and score.
                case Issue.GDPRIssueDetailType.DesPersonalDataPP:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S2", "Processing purpose not provided");
                        // This returns a list of strings; each string is one item the helper flags
                        // under the purpose check and becomes one report line.
                        var processingPurpose = helper.Check_GDPRComplianceQuestionaire_Personal_Data_Processing_Purpose();
                        var processingPurpose_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S2", "Processing purpose not provided");
                        // With two strings returned and DEMO_MODE off the condition is true, and
                        // two lines are added below. With none it is false, and Issue,
                        // Recommendation, Cfr and the numbers keep their incoming values.
                        if (processingPurpose.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S686", "GDPR requires that all processing of personal data is necessary. No purpose was provided for the processing of some personal data.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S687", "Ensure that the processing of personal data has a stated purpose and is necessary.");
                            issueDetail.Probability = 90;
                            issueDetail.Severity = 90;
                            issueDetail.Score = 90;
                            // The Cfr text cites the lawfulness article here, the same text the
                            // non-minimal processing branch uses under its own key.
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S688", "GDPR Regulation (EU) 2016/679 Article 6 - Lawfulness of processing");

                            // A single stored entry for this title is enough to switch every
                            // flagged text to the match-by-text path.
                            if (processingPurpose_list.Count > 0)
                            {
                                foreach (var resovled in processingPurpose)
                                {
                                    // The lambda captures the foreach variable. Since C# 5 each
                                    // iteration has its own copy, so every comparison uses the
                                    // text of the current pass.
                                    var _resolved = processingPurpose_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in processingPurpose)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // This catch covers the whole branch, lookups included. If the helper
                        // check throws, Title still holds the GDPRIssueTitlesEN text, because the
                        // overwrite with the GDPRIssueTitles text never ran.
                        ReportLogger.Log(ex);
                    }
                    break;
                // The non-minimal processing finding is list-driven and scores 90 across the
                // board, like the purpose branch.
                case Issue.GDPRIssueDetailType.DesPersonalDataIsMin:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S3", "Non-minimal processing of personal data");

                        // Returns the flagged texts for the minimality check. Count drives the
                        // condition and each text becomes one report line.
                        var IsMinimal = helper.Check_GDPRComplianceQuestionaire_Personal_Data_IsMinimal();
                        // This must run while Title still holds the GDPRIssueTitlesEN text, since
                        // that text, upper-cased, is the lookup key.
                        var IsMinimal_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());

                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S3", "Non-minimal processing of personal data");
                        // Example: one flagged text gives Count 1, so the finding applies and
                        // exactly one line is added in one of the two loops below.
                        if (IsMinimal.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S690", "GDPR requires that all processing of personal data be minimal and be related only to the intended purpose. Some processing of personal data was indicated to be non-minimal in the GDPR Compliance Questionnaire.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S691", "Ensure that the processing of personal data is minimal and that the data collected is relevant to the intended purpose.");
                            issueDetail.Probability = 90;
                            issueDetail.Severity = 90;
                            issueDetail.Score = 90;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S692", "GDPR Regulation (EU) 2016/679 Article 6 - Lawfulness of processing");
                            // When entries exist, each flagged text is paired with its stored
                            // resolved value by exact issueText equality.
                            if (IsMinimal_list.Count > 0)
                            {
                                foreach (var resovled in IsMinimal)
                                {
                                    var _resolved = IsMinimal_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                // No stored entries exist, so the flagged texts are copied
                                // straight into the report in the order the helper returned them.
                                foreach (string str in IsMinimal)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception thrown inside either loop lands here after Score is already
                        // 90. HasIssue then still returns true, with only the lines added before
                        // the failure.
                        ReportLogger.Log(ex);
                    }
                    break;
                // The consent finding is list-driven: any text returned by the consent check is a
                // finding. It scores 90.
                case Issue.GDPRIssueDetailType.DesPersonalDataIsCon:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S4", "Consent not provided for the use of personal data");
                        // Despite the variable's name, this holds a list of strings, and the
                        // finding fires when the list has any entries, not when it is true.
                        var hasConsent = helper.Check_GDPRComplianceQuestionaire_Personal_Data_IsConsent();
                        var hasConsent_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S4", "Consent not provided for the use of personal data");
                        // Count above zero, or DEMO_MODE, fills the consent finding. An empty list
                        // leaves only Title changed in this branch.
                        if (hasConsent.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S694", "GDPR requires that all processing of personal data have explicit consent. Some processing of personal data was indicated to not have consent in the GDPR Compliance Questionnaire.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S695", "Ensure that the processing of personal data has explicit consent.");
                            issueDetail.Probability = 90;
                            issueDetail.Severity = 90;
                            issueDetail.Score = 90;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S696", "GDPR Regulation (EU) 2016/679 Article 7 - Conditions for consent");
                            // Matching uses the texts from the consent check as keys into the
                            // stored entries.
                            if (hasConsent_list.Count > 0)
                            {
                                foreach (var resovled in hasConsent)
                                {
                                    var _resolved = hasConsent_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                // Without stored entries, each consent text is added with no
                                // resolved value.
                                foreach (string str in hasConsent)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The consent-method finding has the same list-driven shape but a lower fixed
                // rating of 70 for all three numbers.
                case Issue.GDPRIssueDetailType.DesPersonalDataHow:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S5", "Method of consent not provided for the use of personal data");
                        // Returns the texts the helper flags as lacking a documented consent
                        // method; one report line per text.
                        var consentMethod = helper.Check_GDPRComplianceQuestionaire_Personal_Data_How();
                        var consentMethod_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S5", "Method of consent not provided for the use of personal data");
                        // A non-empty list, or DEMO_MODE, makes this finding apply.
                        if (consentMethod.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S698", "GDPR requires that all processing of personal data have explicit consent. A documented reason for processing of personal data was not provided in the GDPR Compliance Questionnaire.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S699", "Enter a documented reason for the processing of personal data in the GDPR Compliance Questionnaire.");
                            issueDetail.Probability = 70;
                            issueDetail.Severity = 70;
                            issueDetail.Score = 70;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S700", "GDPR Regulation (EU) 2016/679 Article 7 - Conditions for consent");
                            // When stored entries exist, each consent-method text must find its
                            // identical issueText among them.
                            if (consentMethod_list.Count > 0)
                            {
                                foreach (var resovled in consentMethod)
                                {
                                    var _resolved = consentMethod_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in consentMethod)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The first boolean-driven finding: the check returns one bool, and false means
                // the finding applies. Such branches add at most one extra-information line, since
                // there are no items to list.
                case Issue.GDPRIssueDetailType.CollectionMinorsNo:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S6", "Parental consent not provided for the collection of data from minors");
                        // A single bool answer from the questionnaire helper. True means the
                        // branch adds nothing beyond the title.
                        var hasparentalConsent = helper.Check_GDPRComplianceQuestionaire_Child_Consent();
                        var hasparentalConsent_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S6", "Parental consent not provided for the collection of data from minors");
                        // The explicit comparison with false fires only on a false answer. With
                        // DEMO_MODE on the finding is written even when the helper returns true.
                        if (hasparentalConsent == false || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S702", "GDPR requires that all processing of personal data from minors has explicit parent consent.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S703", "Ensure parental consent is provided for the processing of data from children under the age of 16.");
                            issueDetail.Probability = 70;
                            issueDetail.Severity = 70;
                            issueDetail.Score = 70;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S704", "GDPR Regulation (EU) 2016/679 Article 8 - Conditions applicable to child's consent in relation to information society services");

                            // A yes/no finding has no per-item text to match, so the first stored
                            // entry, whatever its issueText, supplies both the line and its
                            // resolved value.
                            if (hasparentalConsent_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, hasparentalConsent_list[0].issueText, hasparentalConsent_list[0].resolved);
                            }
                            else
                            {
                                // With no stored entry, the localized title itself becomes the
                                // single extra-information line, so the report always shows one
                                // line for this finding.
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S6", "Parental consent not provided for the collection of data from minors"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The special-categories consent finding is boolean-driven like the
                // parental-consent branch and scores 70.
                case Issue.GDPRIssueDetailType.SpecialPersonalDataExpCon:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S7", "Consent not provided for the collection of special categories of personal data");
                        // A bool; false means the consent the finding is about was not confirmed
                        // in the helper's data.
                        var derection = helper.Check_GDPRComplianceQuestionaire_Special_Categories();
                        var derection_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S7", "Consent not provided for the collection of special categories of personal data");
                        // False, or DEMO_MODE, fills the finding and adds exactly one line below.
                        if (derection == false || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S706", "GDPR requires that all processing of special categories of personal data has explicit consent.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S707", "Ensure consent is provided for the processing of special categories of personal data.");
                            issueDetail.Probability = 70;
                            issueDetail.Severity = 70;
                            issueDetail.Score = 70;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S708", "GDPR Regulation (EU) 2016/679 Article 9 - Processing of special categories of personal data");

                            // Only element 0 is used. Any further stored entries for this title
                            // are ignored.
                            if (derection_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, derection_list[0].issueText, derection_list[0].resolved);
                            }
                            else
                            {
                                // The fallback line repeats the GDPRIssueTitles text, so it
                                // matches the displayed Title.
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S7", "Consent not provided for the collection of special categories of personal data"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The privacy-policy finding is list-driven: each missing element the helper
                // returns is one line. It scores 80.
                case Issue.GDPRIssueDetailType.PrivacyPolicyMissing:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S8", "Privacy policy missing required elements");
                        // The result is a list of strings; each string is one policy element the
                        // helper flags.
                        var policyReview = helper.Check_GDPRComplianceQuestionaire_Policy_Review();
                        var policyReview_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S8", "Privacy policy missing required elements");
                        // Any flagged element, or DEMO_MODE, triggers the finding.
                        if (policyReview.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S710", "GDPR lists a set of requirements for information that should be presented to the data subject where personal data is collected. A response of 'no' was provided in the GDPR Compliance Questionnaire to one or more of these required elements in the Privacy Policy.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S711", "Ensure that the privacy policy has the required elements.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            // The default Cfr is one string that holds two article references
                            // separated by a semicolon, built by compile-time concatenation.
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S712", "GDPR Regulation (EU) 2016/679 Article 13 - Information to be provided where personal data are collected from the data subject;" +
                                "Article 14 - Information to be provided where personal data have not been obtained from the data subject");

                            // The stored entries are matched per flagged element by exact text.
                            if (policyReview_list.Count > 0)
                            {
                                foreach (var resovled in policyReview)
                                {
                                    var _resolved = policyReview_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                // The flagged elements are listed as plain lines when nothing is
                                // stored for this title.
                                foreach (string str in policyReview)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The EU representative finding is boolean-driven and scores 100.
                case Issue.GDPRIssueDetailType.DesignatedEURep:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S9", "Designated EU Representative not provided");
                        // A bool from the questionnaire helper; false makes the finding apply.
                        var hasDesignatedEU = helper.Check_GDPRComplianceQuestionnaire_EU();
                        var hasDesignatedEU_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S9", "Designated EU Representative not provided");
                        // Compared with false, so only an explicit false answer, or DEMO_MODE,
                        // fills the fields.
                        if (hasDesignatedEU == false || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S714", "GDPR requires that all organizations not established in the European Union have a designated representative within the European Union.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S715", "Establish a designated representative within the European Union and provide their name and contact information in the GDPR Compliance Questionnaire.");
                            issueDetail.Probability = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Score = 100;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S716", "GDPR Regulation (EU) 2016/679 Article 27 - Representatives of controllers or processors not established in the Union" +
                                " Processing of special categories of personal data");
                            // If a stored entry exists, its text and resolved value replace the
                            // title-based line.
                            if (hasDesignatedEU_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, hasDesignatedEU_list[0].issueText, hasDesignatedEU_list[0].resolved);
                            }
                            else
                            {
                                // With nothing stored, the single line is the localized title.
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S9", "Designated EU Representative not provided"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The processor obligations finding is list-driven and scores 85 across
                // probability, severity and score.
                case Issue.GDPRIssueDetailType.InfoOfProcessor:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S10", "Processors or sub-processors not contractually bound to abide by GDPR");
                        // Despite the name, this is a list of strings, and every string is one
                        // line in the report.
                        var hasObligations = helper.Check_GDPRComplianceQuestionnaire_Processor();
                        var hasObligations_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S10", "Processors or sub-processors not contractually bound to abide by GDPR");
                        // Any returned string, or DEMO_MODE, makes the finding apply.
                        if (hasObligations.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S718", "GDPR requires that all processors and sub-processors of personal data from a natural person from the European Union agree to comply with the principles and standards for data protection of GDPR. A response of 'no' was provided in the GDPR Compliance Questionnaire to one or more of the listed processors regarding contractual obligations to comply with GDPR.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S719", "Ensure that each processor or sub-processor agrees to contractually comply with the principles and standards for data protection of GDPR.");
                            issueDetail.Probability = 85;
                            issueDetail.Severity = 85;
                            issueDetail.Score = 85;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S720", "GDPR Regulation (EU) 2016/679 Article 28 - Processor");
                            // With stored entries present, each returned string is expected to
                            // have an identical issueText among them.
                            if (hasObligations_list.Count > 0)
                            {
                                foreach (var resovled in hasObligations)
                                {
                                    var _resolved = hasObligations_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                // The strings go straight into the report when there is nothing
                                // stored.
                                foreach (string str in hasObligations)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The data protection officer finding is boolean-driven and scores 100.
                case Issue.GDPRIssueDetailType.DataProtection:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S11", "Data protection officer not designated");
                        // A bool; false means the helper did not find the officer details it
                        // checks for.
                        var hasDataProtectionOfficer = helper.Check_GDPRComplianceQuestionnaire_Data_Protection_Officer();
                        var hasDataProtectionOfficer_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S11", "Data protection officer not designated");
                        // A false answer or DEMO_MODE fills the finding.
                        if (hasDataProtectionOfficer == false || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S722", "GDPR requires the designation of a data protection officer with specific requirements for duties and tasks.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S723", "Provide the name and contact information for the Data Protection Officer in the GDPR Compliance Questionnaire.");
                            issueDetail.Probability = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Score = 100;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S724", "GDPR Regulation (EU) 2016/679 Article 37 - Designation of the data protection officer");

                            // The first stored entry, if any, provides the single line together
                            // with its resolved value.
                            if (hasDataProtectionOfficer_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, hasDataProtectionOfficer_list[0].issueText, hasDataProtectionOfficer_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S11", "Data protection officer not designated"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The policy-review finding is boolean-driven and comes from an ISO questionnaire
                // check. It scores 85.
                case Issue.GDPRIssueDetailType.PolicyLastReview:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S12", "Policy Last Reviewed longer than one year ago");
                        // The name policyReview is also used in the privacy-policy case. Each try
                        // block is its own scope, so the list there and the bool here don't clash.
                        var policyReview = helper.ISOComplianceQuestionnaire_5_1_2();
                        var policyReview_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S12", "Policy Last Reviewed longer than one year ago");
                        // Negating the bool fires on false. For example, a helper result of true
                        // leaves this finding unfilled unless DEMO_MODE is set.
                        if (!policyReview || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S726", "GDPR and ISO 27001 requires Security Policies and Procedures to be reviewed at regular intervals or when significant changes occur. Although not specifically stated," +
                            " it is highly recommended that you review your policies at least once a year. The last review date was longer than one year ago.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S727", "Review the Information Security Policies and Procedures to ensure they are still suitable, adequate, and effective.");
                            issueDetail.Probability = 85;
                            issueDetail.Severity = 85;
                            issueDetail.Score = 85;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S728", "ISO 27001-2013 (5.1.2) - Review of the policies for information security");
                            // The single-line pattern again: a stored entry if there is one,
                            // otherwise the title.
                            if (policyReview_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, policyReview_list[0].issueText, policyReview_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S12", "Policy Last Reviewed longer than one year ago"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The contact-with-authorities finding combines two checks, one without the
                // attachment test and one on the attachment alone. It scores 85.
                case Issue.GDPRIssueDetailType.ContacrAuthorities:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S13", "Documentation of contact with authorities not provided");
                        // The first bool comes from the question itself, checked without looking
                        // at any attachment.
                        var containContactWitAuthorities = helper.ISOComplianceQuestionnaire_6_1_3WithoutAttachmentCheck();
                        // The second bool reports only whether the attachment part of the same
                        // question is satisfied.
                        var containContactWitAuthorities_attachment = helper.ISOComplianceQuestionnaire_6_1_3_Attachment();
                        var containContactWitAuthorities_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S13", "Documentation of contact with authorities not provided");
                        // Either check returning false triggers the finding. For example, a first
                        // check of true and an attachment check of false gives false || true, so
                        // the finding applies; only true and true leaves it unfilled.
                        if ((!containContactWitAuthorities || containContactWitAuthorities_attachment == false) || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S730", "ISO 27001 requires contacts with relevant authorities be maintained. The ISO 27001 Compliance Questionnaire indicates you either do not maintain documentation of" +
                            " contact with authorities or did not provide attached documentation.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S731", "Maintain documentation of when and which authorities to contact and how identified information security incidents should be reported in a timely manner.");
                            issueDetail.Probability = 85;
                            issueDetail.Severity = 85;
                            issueDetail.Score = 85;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S732", "ISO 27001-2013 (6.1.3) - Contact with authorities");
                            // Still one line at most, even though two checks fed the condition.
                            if (containContactWitAuthorities_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, containContactWitAuthorities_list[0].issueText, containContactWitAuthorities_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S13", "Documentation of contact with authorities not provided"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The special interest groups finding is boolean-driven and has the lowest
                // questionnaire rating in this file, 50.
                case Issue.GDPRIssueDetailType.SpecialInterestGroups:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S14", "Contact with special interest groups not provided");
                        // A bool from the questionnaire helper; false triggers the finding.
                        var contactWithInfoSecuGruops = helper.ISOComplianceQuestionnaire_6_1_4();
                        var contactWithInfoSecuGruops_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S14", "Contact with special interest groups not provided");
                        // Negated bool test; DEMO_MODE overrides it.
                        if (!contactWithInfoSecuGruops || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S734", "ISO 27001 suggests the maintenance of contacts with special interest groups and information security-related professional organisations" +
                            " to stay up to date with relevant security information.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S735", "Maintain contact with special interest groups and document which individuals participate in the organisations.");
                            issueDetail.Probability = 50;
                            issueDetail.Severity = 50;
                            issueDetail.Score = 50;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S736", "ISO 27001-2013 (6.1.4) - Contact with special interest groups");
                            // The first stored entry or the title becomes the single line.
                            if (contactWithInfoSecuGruops_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, contactWithInfoSecuGruops_list[0].issueText, contactWithInfoSecuGruops_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S14", "Contact with special interest groups not provided"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The project management finding is boolean-driven and scores 80.
                case Issue.GDPRIssueDetailType.ProjectManagement:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S15", "Information security not integrated into the project management process");
                        // True means the helper found the integration it checks for; false
                        // produces the finding.
                        var hasIntegrationWithProjectMngt = helper.ISOComplianceQuestionnaire_6_1_5();
                        var hasIntegrationWithProjectMngt_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S15", "Information security not integrated into the project management process");
                        // Only a false answer or DEMO_MODE writes the fields below.
                        if (!hasIntegrationWithProjectMngt || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S738", "ISO 27001 requires that information security be integrated with project management methods to ensure risks are identified and addressed." +
                            " The ISO 27001 Compliance Questionnaire indicates information security is not integrated into the project management process, regardless of type of project.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S739", "Integrate information security into the project management methodology to ensure risks are identified and addressed.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S740", "ISO 27001-2013 (6.1.5) - Information security in project management");
                            // As in the other yes/no branches, only element 0 of the stored
                            // entries is used.
                            if (hasIntegrationWithProjectMngt_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, hasIntegrationWithProjectMngt_list[0].issueText, hasIntegrationWithProjectMngt_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S15", "Information security not integrated into the project management process"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The mobile device management finding is boolean-driven and scores 92.
                case Issue.GDPRIssueDetailType.MDM:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S16", "Mobile Device Management (MDM) not employed");
                        // A bool; false means the helper reports no such management in place.
                        var HasMDM = helper.ISOComplianceQuestionnaire_HasMDM();
                        var HasMDM_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S16", "Mobile Device Management (MDM) not employed");
                        // The finding is written when the check returns false or DEMO_MODE is on.
                        if (!HasMDM || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S742", "ISO 27001 requires Mobile Device Management (MDM) be employed to manage the risks introduced by using mobile devices. " +
                            "The ISO 27001 Compliance Questionnaire indicates an MDM system is not employed in your environment.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S743", "Implement a Mobile Device Management (MDM) system to manage the risks introduced by using mobile devices.");
                            issueDetail.Probability = 92;
                            issueDetail.Severity = 92;
                            issueDetail.Score = 92;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S744", "ISO 27001-2013 (6.2.1) - Mobile device policy");
                            // One line: the stored entry's text and resolved value, or the title.
                            if (HasMDM_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, HasMDM_list[0].issueText, HasMDM_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S16", "Mobile Device Management (MDM) not employed"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The teleworking finding is boolean-driven and also scores 92.
                case Issue.GDPRIssueDetailType.Teleworking:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S17", "Secure remote access method for teleworking not employed");
                        // A bool from the questionnaire helper about remote access; false triggers
                        // the finding.
                        var hasteleworking = helper.ISOComplianceQuestionnaire_HasRemoteAccess();
                        var hasteleworking_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S17", "Secure remote access method for teleworking not employed");
                        // Negated test with the usual DEMO_MODE override.
                        if (!hasteleworking || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S746", "ISO 27001 requires remote connectivity for teleworking to be secured. The ISO 27001 Compliance Questionnaire indicates that remote connectivity is not secured.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S747", "Implement a secure method of remote connectivity for teleworking.");
                            issueDetail.Probability = 92;
                            issueDetail.Severity = 92;
                            issueDetail.Score = 92;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S748", "ISO 27001-2013 (6.2.2) - Teleworking");
                            // The single-line pattern with the stored entry preferred.
                            if (hasteleworking_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, hasteleworking_list[0].issueText, hasteleworking_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S17", "Secure remote access method for teleworking not employed"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The background check finding is boolean-driven and scores 85.
                case Issue.GDPRIssueDetailType.BackgroundCheck:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S18", "Background checks not performed");
                        // A bool from the questionnaire helper; false means the check was not
                        // satisfied.
                        var bcp = helper.ISOComplianceQuestionnaire_7_1_1();
                        var bcp_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S18", "Background checks not performed");
                        // Fires on false or in DEMO_MODE.
                        if (!bcp || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S750", "ISO 27001 requires that background checks be performed on all employees prior to employment. The ISO 27001 Compliance Questionnaire indicates that background checks are not performed on all employees.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S751", "Perform background checks on all employees prior to employment.");
                            issueDetail.Probability = 85;
                            issueDetail.Severity = 85;
                            issueDetail.Score = 85;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S752", "ISO 27001-2013 (7.1.1) - Screening");
                            // The first stored entry, or the title, fills the one line.
                            if (bcp_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, bcp_list[0].issueText, bcp_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S18", "Background checks not performed"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The employment-terms finding is boolean-driven and scores 85.
                case Issue.GDPRIssueDetailType.InadequateTerm:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S19", "Inadequate terms and conditions of employment");
                        // A bool; false is the finding.
                        var tace = helper.ISOComplianceQuestionnaire_7_1_2();
                        var tace_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S19", "Inadequate terms and conditions of employment");
                        // Negated check; DEMO_MODE forces it.
                        if (!tace || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S754", "ISO 27001 requires the contractual agreements with employees and contractors reflect the organisation's policies for information security, confidentiality, legal responsibilities," +
                            " classification and management of information, responsibilities for handling information, and punitive action if the employee or contractor disregards these requirements. The ISO 27001 Compliance Questionnaire" +
                            " indicates that requirements for the terms and conditions of employment are not reflected in contractual agreements with employees and contractors.");
                            // The default recommendation is built from two literals joined at
                            // compile time into one string.
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S755", "Ensure the contractual agreements with employees and contractors reflect the organisation's policies for information security, confidentiality, legal responsibilities," +
                            " classification and management of information, responsibilities for handling information, and punitive action if the employee or contractor disregards these requirements.");
                            issueDetail.Probability = 85;
                            issueDetail.Severity = 85;
                            issueDetail.Score = 85;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S756", "ISO 27001-2013 (7.1.2) - Terms and conditions of employment");
                            // The single stored entry or title line follows.
                            if (tace_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, tace_list[0].issueText, tace_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S19", "Inadequate terms and conditions of employment"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The awareness-training finding is boolean-driven and scores 85.
                case Issue.GDPRIssueDetailType.LackSecurityTranining:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S20", "Lack of information security awareness training");
                        // A bool from the questionnaire helper; false produces the finding.
                        var lsat = helper.ISOComplianceQuestionnaire_7_2_2();
                        var lsat_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S20", "Lack of information security awareness training");
                        // The usual negated test with the DEMO_MODE override.
                        if (!lsat || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S758", "ISO 27001 requires that all employees and contractors, if relevant, receive awareness education and training and regular updates of security policies and procedures. " +
                            "The ISO 27001 Compliance Questionnaire indicates that documentation that all employees have received information security awareness training is not available.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S759", "Provide security awareness and training for employees and contractors, if relevant, and provide appropriate records and documentation.");
                            issueDetail.Probability = 85;
                            issueDetail.Severity = 85;
                            issueDetail.Score = 85;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S760", "ISO 27001-2013 (7.2.2) - Information security awareness training");
                            // One line, taken from the first stored entry when there is one.
                            if (lsat_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, lsat_list[0].issueText, lsat_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S20", "Lack of information security awareness training"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The off-boarding finding is boolean-driven and scores 85. The extra braces
                // around the case body only add a scope and don't change behaviour.
                case Issue.GDPRIssueDetailType.LackOffBoarding:
                    {
                        try
                        {
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S21", "Lack of documented off-boarding for employees security responsibilities");
                            // A bool; false means the helper found no documented off-boarding.
                            var lob = helper.ISOComplianceQuestionnaire_7_3_1();
                            var lob_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S21", "Lack of documented off-boarding for employees security responsibilities");
                            // Fires on false or in DEMO_MODE.
                            if (!lob || DEMO_MODE)
                            {
                                issueDetail.Issue = IL8NHelper._getstring(category, "S762", "ISO 27001 requires a terminated employee's on-going information security requirements and legal responsibilities, including maintenance of confidentiality agreements," +
                                " be communicated as part of a formal termination process. The ISO 27001 Compliance Questionnaire indicates that a documented off-boarding process is not available.");
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S763", "Implement a documented off-boarding process that communicates to terminated employees their on-going information security requirements and legal responsibilities, including maintenance of confidentiality agreements.");
                                issueDetail.Probability = 85;
                                issueDetail.Severity = 85;
                                issueDetail.Score = 85;
                                issueDetail.Cfr = IL8NHelper._getstring(category, "S764", "ISO 27001-2013 (7.3.1) - Termination or change of employment responsibilities");
                                // One line, the first stored entry preferred.
                                if (lob_list.Count > 0)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, lob_list[0].issueText, lob_list[0].resolved);
                                }
                                else
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S21", "Lack of documented off-boarding for employees security responsibilities"));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Same logging as the other branches; the surrounding braces don't
                            // affect what is caught.
                            ReportLogger.Log(ex);
                        }
                    }
                    break;
                // The unauthorised asset finding works on objects rather than strings. Each
                // flagged asset is turned into a "DeviceName : Ip" text before matching. It scores
                // 100.
                case Issue.GDPRIssueDetailType.UnauthorizedAsset:
                    {
                        try
                        {
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S22", "Unauthorised asset");
                            // The result is a collection of asset objects with DeviceName and Ip
                            // members. Count drives the condition.
                            var uAsset = helper.AssetInv_Authorized_Output();
                            var uAsset_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S22", "Unauthorised asset");
                            // One flagged asset, or DEMO_MODE, is enough for the finding.
                            if (uAsset.Count > 0 || DEMO_MODE)
                            {
                                issueDetail.Issue = IL8NHelper._getstring(category, "S767", "As part of reviewing the asset inventory, some assets were identified as unauthorised.");
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S768", "Investigate and remove all assets that are not authorised.");
                                issueDetail.Probability = 100;
                                issueDetail.Severity = 100;
                                issueDetail.Score = 100;
                                issueDetail.Cfr = IL8NHelper._getstring(category, "S769", "ISO 27001-2013 (8.1.1) - Inventory of assets");

                                // The texts built here serve both as report lines and as keys
                                // compared against issueText.
                                var currentAssets = new List<string>();
                                foreach (var item in uAsset)
                                {
                                    // For example, DeviceName "PC1" and Ip "X" give "PC1 : X".
                                    // Changing this format changes the keys, so entries stored
                                    // under the old format would no longer match.
                                    currentAssets.Add(item.DeviceName + " : " + item.Ip);

                                }

                                // Matching only happens when this finding has stored entries; the
                                // built texts are the keys.
                                if (uAsset_list.Count > 0)
                                {
                                    foreach (var resovled in currentAssets)
                                    {
                                        // Each built "name : ip" text is expected to have an
                                        // identical issueText among the stored entries, since
                                        // element 0 is read directly.
                                        var _resolved = uAsset_list.Where(x => x.issueText == resovled).ToList();
                                        AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                    }
                                }
                                else
                                {
                                    // Without stored entries, the built texts are added as they
                                    // are.
                                    foreach (string str in currentAssets)
                                    {
                                        AddExtraInformation((IssueDetail)issueDetail, str);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.Log(ex);
                        }
                    }
                    break;
                // The unowned asset finding uses the same "DeviceName : Ip" text as the
                // unauthorised branch, from a different helper check. It scores 100.
                case Issue.GDPRIssueDetailType.UnownedAsset:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S23", "Unowned asset");
                        // Returns the asset objects the helper reports without an owner.
                        var unowned = helper.AssetInv_Not_Owned_Output();
                        var unowned_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S23", "Unowned asset");
                        // Any unowned asset, or DEMO_MODE, triggers the finding.
                        if (unowned.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S771", "As part of reviewing the asset inventory, some assets were identified as not having an owner.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S772", "Assign an owner to all authorised assets.");
                            issueDetail.Probability = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Score = 100;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S773", "ISO 27001-2013 (8.1.2) - Ownership of assets");

                            // The built texts are local to this branch, so the same device can
                            // appear in both asset findings with separate resolved values.
                            var currentAssets = new List<string>();
                            foreach (var item in unowned)
                            {
                                // This uses the same "DeviceName : Ip" format as the unauthorised
                                // branch, so stored entries are keyed the same way there and here.
                                currentAssets.Add(item.DeviceName + " : " + item.Ip);

                            }

                            // Matching by built text only when stored entries exist.
                            if (unowned_list.Count > 0)
                            {
                                foreach (var resovled in currentAssets)
                                {
                                    var _resolved = unowned_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in currentAssets)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The labelling-process finding is boolean-driven and scores 65. Inside the branch
                // its title is replaced a third time.
                case Issue.GDPRIssueDetailType.LackLabelingProcess:
                    {
                        try
                        {
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S24", "Lack of documented information labelling process");
                            // A bool; false means the helper found no documented labelling
                            // process.
                            var labelingProcess = helper.ISOComplianceQuestionnaire_8_2_2();
                            var labelingProcess_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S24", "Lack of documented information labelling process");
                            // Negated check with the DEMO_MODE override.
                            if (!labelingProcess || DEMO_MODE)
                            {
                                // When the finding applies, Title is overwritten again from the
                                // category table, so the displayed title is this text rather than
                                // the GDPRIssueTitles one. The fallback line below still uses
                                // GDPRIssueTitles.
                                issueDetail.Title = IL8NHelper._getstring(category, "S774", "Lack of documented information labelling process");
                                issueDetail.Issue = IL8NHelper._getstring(category, "S775", "ISO 27001 requires a documented information labelling process. " +
                                "The ISO 27001 Compliance Questionnaire indicates that a documented information labelling process is not available.");
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S776", "Implement a documented information labelling process.");
                                issueDetail.Probability = 65;
                                issueDetail.Severity = 65;
                                issueDetail.Score = 65;
                                issueDetail.Cfr = IL8NHelper._getstring(category, "S778", "ISO 27001-2013 (8.2.2) - Labelling of information");
                                // The single line comes from the first stored entry when one
                                // exists.
                                if (labelingProcess_list.Count > 0)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, labelingProcess_list[0].issueText, labelingProcess_list[0].resolved);
                                }
                                else
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S24", "Lack of documented information labelling process"));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.Log(ex);
                        }
                    }
                    break;
                // The physical media transfer finding is list-driven and scores 75. Each returned
                // practice text is one line.
                case Issue.GDPRIssueDetailType.LackBestPractices:
                    {
                        try
                        {
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S25", "Best practices not adhered to during physical media transfer");
                            // The result is a list of strings, one per practice the helper reports
                            // as not followed.
                            var insufficientPractices = helper.ISOComplianceQuestionnaire_8_3_3_Output();
                            var insufficientPractices_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S25", "Best practices not adhered to during physical media transfer");
                            // Any returned practice, or DEMO_MODE, triggers the finding.
                            if (insufficientPractices.Count > 0 || DEMO_MODE)
                            {
                                issueDetail.Issue = IL8NHelper._getstring(category, "S780", "ISO 27001 requires that media containing sensitive information be protected during transport." +
                                " The ISO 27001 Compliance Questionnaire indicates that some best practices are not adhered to.");
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S781", "Adhere to the following best practices for physical media transfer.");
                                issueDetail.Probability = 75;
                                issueDetail.Severity = 75;
                                issueDetail.Score = 75;
                                issueDetail.Cfr = IL8NHelper._getstring(category, "S782", "ISO 27001-2013 (8.3.3) - Physical media transfer");

                                // Stored entries, if present, are matched per practice text.
                                if (insufficientPractices_list.Count > 0)
                                {
                                    foreach (var resovled in insufficientPractices)
                                    {
                                        var _resolved = insufficientPractices_list.Where(x => x.issueText == resovled).ToList();
                                        AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                    }
                                }
                                else
                                {
                                    // Otherwise each practice text is added plainly.
                                    foreach (string str in insufficientPractices)
                                    {
                                        AddExtraInformation((IssueDetail)issueDetail, str);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.Log(ex);
                        }
                    }
                    break;
                // The unauthorised user finding builds "UserName : DisplayName" texts from user
                // objects and looks each one up with List.Find instead of Where. It scores 100.
                case Issue.GDPRIssueDetailType.UnauthorizedUser:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S26", "Unauthorised user");
                        // Returns user objects with UserName and DisplayName. The variable name is
                        // shared with the asset branch, but each try block is its own scope.
                        var uAsset = helper.UserReview_Unauthorized_User();
                        var uAsset_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S26", "Unauthorised user");
                        // One flagged user, or DEMO_MODE, triggers the finding.
                        if (uAsset.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S784", "As part of reviewing the user access, some users were identified as unauthorised.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S785", "Investigate and remove all users that are not authorised.");
                            issueDetail.Probability = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Score = 100;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S786", "ISO 27001-2013 (9.2.5) - Inventory of assets");

                            // The built texts double as report lines and lookup keys.
                            var currentUser = new List<string>();
                            foreach (var item in uAsset)
                            {
                                // For example, UserName "u1" and DisplayName "User One" give "u1 :
                                // User One".
                                currentUser.Add(item.UserName + " : " + item.DisplayName);

                            }

                            if (uAsset_list.Count > 0)
                            {
                                foreach (var resovled in currentUser)
                                {
                                    // List.Find returns the first element that satisfies the
                                    // predicate, or the type's default value when none does. This
                                    // branch expects a match for every built text.
                                    var _resolved = uAsset_list.Find(x => x.issueText == resovled);
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved.issueText, _resolved.resolved);
                                }
                            }
                            else
                            {
                                // Without stored entries, each built user text is a plain line.
                                foreach (string str in currentUser)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The source-code access finding is list-driven and scores 85.
                case Issue.GDPRIssueDetailType.LackBestPracticesSourceCode:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S27", "Best practices not adhered to regarding access to program source code");
                        // A list of strings, one per control the helper reports as not followed.
                        var sourcePractices = helper.ISOComplianceQuestionnaire_9_4_5_Output();
                        var sourcePractices_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S27", "Best practices not adhered to regarding access to program source code");
                        // Any entry, or DEMO_MODE, fills the finding.
                        if (sourcePractices.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S788", "ISO 27001 requires controls regarding access to program source code. The ISO 27001 Compliance Questionnaire indicates that some controls are not adhered to.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S789", "Adhere to the best practices regarding access control to program source code.");
                            issueDetail.Probability = 85;
                            issueDetail.Severity = 85;
                            issueDetail.Score = 85;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S790", "ISO 27001-2013 (9.4.5) - Access control to program source code");

                            // Each returned text is paired with its stored entry when entries
                            // exist.
                            if (sourcePractices_list.Count > 0)
                            {
                                foreach (var resovled in sourcePractices)
                                {
                                    var _resolved = sourcePractices_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in sourcePractices)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The cryptographic controls finding is boolean-driven and scores 80.
                case Issue.GDPRIssueDetailType.Cryptographic:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S28", "Documentation of cryptographic controls procedures not provided");
                        // A bool; false means the helper found no documented cryptographic control
                        // procedure.
                        var hasCryptographicControl = helper.ISOComplianceQuestionnaire_10();
                        var hasCryptographicControl_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S28", "Documentation of cryptographic controls procedures not provided");
                        // Negated test; DEMO_MODE forces the finding.
                        if (!hasCryptographicControl || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S792", "ISO 27001 requires a documented cryptographic control procedure which includes key management." +
                            " The ISO 27001 Compliance Questionnaire indicates lack of a documented cryptographic control procedure.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S793", "Document cryptographic control procedures, including key management.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S794", "ISO 27001-2013 (10.1) - Cryptographic controls");
                            // A stored entry supplies the single line when there is one; otherwise
                            // the title does.
                            if (hasCryptographicControl_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, hasCryptographicControl_list[0].issueText, hasCryptographicControl_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S28", "Documentation of cryptographic controls procedures not provided"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The walk-through finding is list-driven and scores 95. Unlike most list
                // branches, it tolerates flagged texts that have no stored entry.
                case Issue.GDPRIssueDetailType.WalkThrought:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S29", "Issues found during walk-through of physical environment");
                        // A list of strings from the walkthrough checklist, one per reported item.
                        var walkthrough = helper.Walkthrough_Checklist_Output();
                        var walkthrough_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S29", "Issues found during walk-through of physical environment");
                        // Any reported item, or DEMO_MODE, triggers the finding.
                        if (walkthrough.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S796", "ISO 27001 defines several controls to protect the physical environment, media, and computing facilities from unauthorised physical access. Issues were found during the walk-through of the physical" +
                            " environment and documented in the Site Walkthrough Checklist.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S797", "Address the issues found during the walk-through of the physical environment.");
                            issueDetail.Probability = 95;
                            issueDetail.Severity = 95;
                            issueDetail.Score = 95;
                            // The default Cfr holds three references separated by semicolons, all
                            // in one string.
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S798", "ISO 27001 - 2013 (8.3.1) - Management of removable media;ISO 27001-2013 (8.3.2) - Disposal of media;ISO 27001-2013 (11) - Physical and environmental security");

                            if (walkthrough_list.Count > 0)
                            {
                                foreach (var resovled in walkthrough)
                                {
                                    var _resolved = walkthrough_list.Where(x => x.issueText == resovled).ToList();
                                    // The count check means a text with no identical stored entry
                                    // is still reported, just without a resolved value. Once a
                                    // single entry exists for this title, the other branches
                                    // expect a match for every text.
                                    if (_resolved.Count > 0)
                                        AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                    else
                                        AddExtraInformation((IssueDetail)issueDetail, resovled);
                                }
                            }
                            else
                            {
                                // With no stored entries, every checklist text is added plainly.
                                foreach (string str in walkthrough)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The operating procedures finding is boolean-driven and scores 90. Its case body
                // sits in an extra brace block that only adds a scope.
                case Issue.GDPRIssueDetailType.LackOperatingProcedures:
                    {
                        try
                        {
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S30", "Lack of documented operating procedures");
                            // A bool; false triggers the finding.
                            var operatingProcedures = helper.ISOComplianceQuestionnaire_12_1_1();
                            var operatingProcedures_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S30", "Lack of documented operating procedures");
                            // False, or DEMO_MODE, fills the fields.
                            if (operatingProcedures == false || DEMO_MODE)
                            {
                                issueDetail.Issue = IL8NHelper._getstring(category, "S800", "ISO 27001 that requires operating procedures for information processing be documented and made available to all users who need them. The ISO 27001" +
                                " Compliance Questionnaire indicates that documented operating procedures are not available.");
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S801", "Document operating procedures and make them available to all users who need them. See ISO 27001-2013 (12.1.1) for additional guidance.");
                                issueDetail.Probability = 90;
                                issueDetail.Severity = 90;
                                issueDetail.Score = 90;
                                issueDetail.Cfr = IL8NHelper._getstring(category, "S802", "ISO 27001-2013 (12.1.1) - Documented operating procedures");

                                // The usual one-line result: the first stored entry or the title.
                                if (operatingProcedures_list.Count > 0)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, operatingProcedures_list[0].issueText, operatingProcedures_list[0].resolved);
                                }
                                else
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S30", "Lack of documented operating procedures"));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.Log(ex);
                        }
                    }
                    break;
                // The incident management finding is boolean-driven and scores 83.
                case Issue.GDPRIssueDetailType.LackIncidentManagement:
                    {
                        try
                        {
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S31", "Lack of documented information security incident management");
                            // A bool from the questionnaire helper; false means the checked
                            // procedures were not found.
                            var isim = helper.ISOComplianceQuestionnaire_16();
                            var isim_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S31", "Lack of documented information security incident management");
                            // Explicit comparison with false, with the DEMO_MODE override.
                            if (isim == false || DEMO_MODE)
                            {
                                issueDetail.Issue = IL8NHelper._getstring(category, "S804", "ISO 27001 requires documented procedures for information security incident management, including procedures" +
                                " for incident response, escalation and reporting. The ISO 27001 Compliance Questionnaire indicates that documented procedures for information security incident management are not available.");
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S805", "Document information security incident management procedures. See ISO 27001-2013 (16) for additional guidance.");
                                issueDetail.Probability = 83;
                                issueDetail.Severity = 83;
                                issueDetail.Score = 83;
                                issueDetail.Cfr = IL8NHelper._getstring(category, "S806", "ISO 27001-2013 (16) - Information security incident management");
                                // One line, from the first stored entry when available.
                                if (isim_list.Count > 0)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, isim_list[0].issueText, isim_list[0].resolved);
                                }
                                else
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S31", "Lack of documented information security incident management"));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.Log(ex);
                        }
                    }
                    break;
                // The continuity plan finding is boolean-driven and scores 75.
                case Issue.GDPRIssueDetailType.LaskContinuityPlan:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S32", "Lack of documented information security continuity plan");
                        // A bool; false is the finding.
                        var hasInfoSecurityContinuity = helper.ISOComplianceQuestionnaire_17_1();
                        var hasInfoSecurityContinuity_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S32", "Lack of documented information security continuity plan");
                        // Negated check; DEMO_MODE forces it.
                        if (!hasInfoSecurityContinuity || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S812", "ISO 27001 requires documented procedures for information security continuity be part of a documented business continuity process. A" +
                            " documented business continuity plan that includes information security continuity is not available.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S813", "Document information security continuity as part of the business continuity plan.");
                            issueDetail.Probability = 75;
                            issueDetail.Severity = 75;
                            issueDetail.Score = 75;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S814", "ISO 27001-2013 (17.1) - Information security continuity");

                            // Single line, stored entry first, then title.
                            if (hasInfoSecurityContinuity_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, hasInfoSecurityContinuity_list[0].issueText, hasInfoSecurityContinuity_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S32", "Lack of documented information security continuity plan"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The redundancy finding is boolean-driven and scores 30, the second lowest rating
                // in this file after the extended-support finding.
                case Issue.GDPRIssueDetailType.InformationProcessingFacilities:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S33", "Inadequate redundancy in information processing facilities");
                        // A bool; false means the helper reports inadequate redundancy.
                        var infoWithRedundancy = helper.ISOComplianceQuestionnaire_17_2();
                        var infoWithRedundancy_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S33", "Inadequate redundancy in information processing facilities");
                        // Fires on false or in DEMO_MODE.
                        if (!infoWithRedundancy || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S816", "ISO 27001 requires adequate redundancies in information processing facilities to meet availability requirements. The" +
                            " ISO 27001 Compliance Questionnaire indicates inadequate redundancies in information processing facilities.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S817", "Implement adequate redundancies in information processing facilities to meet availability requirements.");
                            issueDetail.Probability = 30;
                            issueDetail.Severity = 30;
                            issueDetail.Score = 30;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S818", "ISO 27001-2013 (17.2.1) - Availability of information processing facilities");

                            // One line, the stored entry preferred.
                            if (infoWithRedundancy_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, infoWithRedundancy_list[0].issueText, infoWithRedundancy_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S33", "Inadequate redundancy in information processing facilities"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The first of the password-policy findings. They are list-driven, and their Score
                // is set separately from probability and severity.
                case Issue.GDPRIssueDetailType.PasswordLockout:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S34", "Password attempt lockout not enforced");
                        // Returns the texts the helper flags for lockout; each becomes one line.
                        var issuesList = helper.GDPR_PCI_PasswordLockout();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S34", "Password attempt lockout not enforced");

                        // Any flagged text, or DEMO_MODE, triggers the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S602", "Limit repeated access attempts by locking out the user ID after not more than six attempts.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S603", "Ensure password lockout is enforced after more than six attempts.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 60;
                            // Score is 77 here while probability is 80 and severity 60. The three
                            // values are independent constants, and only Score takes part in the
                            // return test.
                            issueDetail.Score = 77;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S819", "ISO 27001-2013 (9.4.3) - Password management system.");

                            // Stored entries, if any, are matched per flagged text.
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The lockout-duration finding is list-driven with probability 80, severity 60 and
                // Score 74.
                case Issue.GDPRIssueDetailType.PasswordLockoutDuration:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S35", "Inadequate password lockout duration");
                        // A list of strings for the duration check.
                        var issuesList = helper.GDPR_PCI_PasswordLockoutDuration();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S35", "Inadequate password lockout duration");

                        // Any entry, or DEMO_MODE, fills the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S606", "Account lockout duration not set to a minimum of 30 minutes or until an administrator enables the user ID.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S607", "Set the lockout duration to a minimum of 30 minutes or until an administrator enables the user ID.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 74;
                            // This cites the same Cfr key as the lockout branch, so both findings
                            // show the same reference when it resolves.
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S819", "ISO 27001-2013 (9.4.3) - Password management system");

                            // Per-text matching against stored entries.
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The missing-authentication finding is list-driven with Score 85, above its
                // probability of 80 and severity of 60.
                case Issue.GDPRIssueDetailType.RequiredAuthentication:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S36", "Systems without required authentication");
                        // Returns the texts for systems the helper reports as not requiring
                        // authentication.
                        var issuesList = helper.GDPR_PCI_RequiredAuthentication();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S36", "Systems without required authentication");

                        // Any entry, or DEMO_MODE, triggers the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S832", "Some systems are present that do not require authentication. These systems may pose a risk.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S611", "Implement authentication mechanisms for systems not requiring authentication or implement additional compensating controls.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 85;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S819", "ISO 27001-2013 (9.4.3) - Password management system");

                            // Each system text is expected to have its identical stored entry when
                            // the list is non-empty.
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The password change finding is list-driven with Score 82.
                case Issue.GDPRIssueDetailType.PasswordChangePolicy:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S37", "Password change policy not enforced");
                        // The texts flagged by the change-policy check.
                        var issuesList = helper.GDPR_PCI_PasswordChangePolicy();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S37", "Password change policy not enforced");

                        // Any entry, or DEMO_MODE, applies the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S618", "Passwords/phrases must be required to be changed at least every 90 days.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S619", "Enforce password changes at least every 90 days.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 82;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S819", "ISO 27001-2013 (9.4.3) - Password management system");

                            // Per-text matching against the stored entries.
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The password repeat finding is list-driven with Score 81.
                case Issue.GDPRIssueDetailType.PasswordRepeatPolicy:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S38", "Password repeat policy not enforced");
                        // The texts flagged by the repeat-policy check.
                        var issuesList = helper.GDPR_PCI_PasswordRepeatPolicy();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S38", "Password repeat policy not enforced");

                        // Any entry, or DEMO_MODE, fills the fields.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S622", "Passwords/phrases must not be the same as the last four passwords/phrases.");
                            // The recommendation's default text is two literals joined at compile
                            // time.
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S623", "Do not allow an individual to submit a new password/phrase that is the same" +
                                " as any of the last four passwords/phrases he or she has used.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 81;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S819", "ISO 27001-2013 (9.4.3) - Password management system");

                            // Matching by text when stored entries exist.
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The anti-virus disabled finding. It passes savedServices to the check, turns
                // each flagged computer into text with GetExtraInformationNoOsVersion, and picks a
                // recommendation based on forBrivolorSnapshotReport. It scores 92.
                case Issue.GDPRIssueDetailType.AntiVirusNotEnabled:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S39", "Anti-virus not turned on");
                        // savedServices is forwarded to this check. The result is a collection of
                        // items that GetExtraInformationNoOsVersion can turn into text.
                        var issuesList = helper.GDPR_PCI_AntiVirusNotEnabled(savedServices);
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S39", "Anti-virus not turned on");
                        // Categories is assigned before the condition, so it is set even when no
                        // computer is flagged.
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);

                        // Any flagged computer, or DEMO_MODE, triggers the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S162", "Malware protection is required but not identified as being enabled on computers in the network.");
                            // The flag only chooses between two recommendation texts; the rest of
                            // the finding is the same for both report kinds.
                            if (forBrivolorSnapshotReport)
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S1007", "Ensure anti-virus programs on the specified computers are up-to-date.");
                            }
                            else
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S827", "Ensure anti-virus programs on the computers indicated" +
                                    " in the Endpoint Security section of the Evidence of GDPR Compliance report are up-to-date.");
                            }

                            // Probability 100, severity 99 and Score 92 are fixed; the Score is
                            // what makes the method return true.
                            issueDetail.Probability = 100;
                            issueDetail.Severity = 99;
                            issueDetail.Score = 92;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");

                            // Texts built here are both the report lines and the keys compared
                            // against issueText.
                            var issues = new List<string>();
                            foreach (var item in issuesList)
                            {
                                // Stored entries for this finding have to hold text in the same
                                // form GetExtraInformationNoOsVersion produces, or the lookup
                                // below finds nothing.
                                issues.Add(GetExtraInformationNoOsVersion(item));
                            }
                            // With stored entries present, every built computer text is looked up.
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var computer in issues)
                                {
                                    // This expects an identical stored entry for each computer
                                    // text, since element 0 is read directly.
                                    var _resolved = issuesList_list.Where(x => x.issueText == computer).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                // With no stored entries, each computer text is added plainly.
                                foreach (var s in issues)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, s);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The anti-virus out-of-date finding has the same shape as the disabled branch but
                // Score 90.
                case Issue.GDPRIssueDetailType.AntiVirusNotUpToDate:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S40", "Anti-virus not up to date");
                        // savedServices is forwarded here too; the items are converted to text
                        // below.
                        var issuesList = helper.GDPR_PCI_AntiVirusNotUpToDate(savedServices);
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S40", "Anti-virus not up to date");
                        // Categories is set before the condition, as in the disabled branch.
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);

                        // Any flagged computer, or DEMO_MODE, triggers the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S164", "Out-of-date definitions may not properly protect a computer from attacks by malicious software.");
                            // It uses the same two recommendation keys as the disabled branch,
                            // chosen by the same flag.
                            if (forBrivolorSnapshotReport)
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S1007", "Ensure anti-virus programs on the specified computers are up-to-date.");
                            }
                            else
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S827", "Ensure anti-virus programs on the computers indicated in the Endpoint Security section of the Evidence of GDPR Compliance report are up-to-date.");
                            }

                            issueDetail.Probability = 100;
                            issueDetail.Severity = 99;
                            // Score 90 is the only number that differs from the disabled branch.
                            issueDetail.Score = 90;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");

                            var issues = new List<string>();
                            foreach (var item in issuesList)
                            {
                                // The same text conversion, so stored entries share the format
                                // used in the other endpoint branches.
                                issues.Add(GetExtraInformationNoOsVersion(item));
                            }
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var computer in issues)
                                {
                                    // Per-computer lookup by exact text.
                                    var _resolved = issuesList_list.Where(x => x.issueText == computer).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (var s in issues)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, s);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The anti-spyware disabled finding mirrors the anti-virus disabled branch, with
                // its own check and recommendation keys. It scores 92.
                case Issue.GDPRIssueDetailType.AntiSpywareNotEnabled:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S41", "Anti-spyware not turned on");
                        // savedServices is forwarded to the anti-spyware check.
                        var issuesList = helper.GDPR_PCI_AntiSpywareNotEnabled(savedServices);
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S41", "Anti-spyware not turned on");
                        // Categories is assigned before the condition.
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);

                        if (issuesList.Count > 0 || DEMO_MODE)
                        {

                            // The Issue key and default text are the same as in the anti-virus
                            // disabled branch, so both findings show the same issue text.
                            issueDetail.Issue = IL8NHelper._getstring(category, "S162", "Malware protection is required but not identified as being enabled on computers in the network.");
                            // The flag picks the short or the long recommendation.
                            if (forBrivolorSnapshotReport)
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S1006", "Enable anti-spyware programs on the specified computers.");
                            }
                            else
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S826", "Enable anti-spyware programs on the computers indicated in the Endpoint Security section of the Evidence of GDPR Compliance report.");
                            }
                            issueDetail.Probability = 100;
                            issueDetail.Severity = 99;
                            issueDetail.Score = 92;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");

                            var issues = new List<string>();
                            foreach (var item in issuesList)
                            {
                                // Items become computer text through the same conversion as the
                                // anti-virus branches.
                                issues.Add(GetExtraInformationNoOsVersion(item));
                            }
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var computer in issues)
                                {
                                    // Exact-text lookup per computer.
                                    var _resolved = issuesList_list.Where(x => x.issueText == computer).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (var s in issues)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, s);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The anti-spyware definitions finding has no Categories assignment and no
                // recommendation switch. It scores 80/80/92.
                case Issue.GDPRIssueDetailType.AntiSpywareNoteUpToDate:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S42", "Anti-spyware definitions not current");
                        // savedServices is forwarded to this check.
                        var issuesList = helper.GDPR_PCI_AntiSpywareNoteUpToDate(savedServices);
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S42", "Anti-spyware definitions not current");

                        // Any flagged computer, or DEMO_MODE, triggers the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S538", "Anti-spyware definitions are not up to date and may not protect against the latest threats.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S539", "Update anti-spyware definitions to ensure protection against the latest threats.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            // Score 92 sits above the probability and severity of 80; each is an
                            // independent constant.
                            issueDetail.Score = 92;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");

                            var issues = new List<string>();
                            foreach (var item in issuesList)
                            {
                                // The same computer text format as the other endpoint branches.
                                issues.Add(GetExtraInformationNoOsVersion(item));
                            }
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var computer in issues)
                                {
                                    // Each computer text is looked up among the stored entries.
                                    var _resolved = issuesList_list.Where(x => x.issueText == computer).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (var s in issues)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, s);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The few-patches finding shares its check with the many-patches branch. The two
                // are split by the number of entries the check returns.
                case Issue.GDPRIssueDetailType.FewSecurityPatches:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S43", "Few Security patches missing on computers");
                        // The same helper call as the many-patches case. Each entry is converted
                        // to computer text below.
                        var issuesList = helper.GDPR_PCI_SecurityPatches();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S43", "Few Security patches missing on computers");
                        // Categories is set before the range test, so it is assigned even outside
                        // the 1 to 3 range.
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);

                        // The range is 1 to 3 entries inclusive. For example, a Count of 3 passes,
                        // a Count of 4 fails here and passes the many-patches test, and 0 fails
                        // both unless DEMO_MODE is set, which makes both fire.
                        if ((issuesList.Count > 0 && issuesList.Count <= 3) || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S559", "Security patches are missing on computers. Maintaining proper security patch levels helps prevent unauthorized access and the spread of malicious software. Few is defined as missing 3 or less patches.");
                            // The flag only swaps the recommendation text.
                            if (forBrivolorSnapshotReport)
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S1008", "Address patching on computers missing 1-3 security patches. Refer to the Network Change Summary Update report for more details about patching.");
                            }
                            else
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S558", "Address patching on computers missing 1-3 security patches.");

                            }
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 60;
                            // The Score of 75 is lower than the many-patches Score of 90.
                            issueDetail.Score = 75;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");

                            var issues = new List<string>();
                            foreach (var item in issuesList)
                            {
                                // The entries are turned into the same computer text used as
                                // lookup keys by the other endpoint branches.
                                issues.Add(GetExtraInformationNoOsVersion(item));
                            }
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var resovled in issues)
                                {
                                    // An exact-text lookup per computer against this finding's
                                    // stored entries.
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (var s in issues)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, s);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The many-patches finding reads the same check as the few-patches branch but
                // needs more than 3 entries.
                case Issue.GDPRIssueDetailType.LotsSecurityPatches:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S44", "Many security patches missing on computers");
                        // This calls the same helper method as the few-patches case, so both
                        // branches see the same list when run on the same data.
                        var issuesList = helper.GDPR_PCI_SecurityPatches();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S44", "Many security patches missing on computers");

                        // Strictly greater than 3, so the two branches never both fire outside
                        // DEMO_MODE. For example, Count 4 fires here only and Count 3 fires only
                        // in the few-patches branch.
                        if (issuesList.Count > 3 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S563", "Address patching on computers missing 4+ security patches.");
                            // The flag selects between two long recommendation texts.
                            if (forBrivolorSnapshotReport)
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S1009", "Security patches are missing on computers.\u00A0Maintaining proper security patch levels helps prevent unauthorised access and the spread of malicious software. Many is defined as missing three or more patches. Refer to the Network Change Summary Update report for more details about patching.");
                            }
                            else
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S835", "Security patches are missing on computers.\u00A0Maintaining proper security patch levels helps prevent unauthorised access and the spread of malicious software. Many is defined as missing three or more patches.");
                            }
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            // Score 90 with probability and severity of 80.
                            issueDetail.Score = 90;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");

                            var issues = new List<string>();
                            foreach (var item in issuesList)
                            {
                                // The same computer text conversion as in the few-patches branch.
                                issues.Add(GetExtraInformationNoOsVersion(item));
                            }
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var resovled in issues)
                                {
                                    // Each computer text needs an identical stored entry for this
                                    // finding's title.
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (var s in issues)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, s);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The outbound communication finding is list-driven and scores 60/60/65.
                case Issue.GDPRIssueDetailType.OutboundCommunicationAllowed:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S45", "Outbound communication allowed to unknown source");
                        // Returns the texts the helper reports for outbound traffic to unknown
                        // sources.
                        var issuesList = helper.GDPR_PCI_OutboundCommunicationAllowed();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S45", "Outbound communication allowed to unknown source");

                        // Any entry, or DEMO_MODE, triggers the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S836", "Traffic from some end-points was allowed to unknown sources using system protocols typically not allowed for outbound communication.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S443", "Block all outbound system protocol traffic from all end points to unknown sources.");
                            issueDetail.Probability = 60;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 65;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S823", "ISO 27001-2013 (13.1.1) - Network controls");

                            // Per-text matching when stored entries exist.
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The controlled protocols finding is list-driven and scores 40/40/55.
                case Issue.GDPRIssueDetailType.SystemControlledProtocols:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S46", "System controlled protocols not limited");
                        // The texts flagged by the protocol check, one per line.
                        var issuesList = helper.GDPR_PCI_SystemControlledProtocols();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S46", "System controlled protocols not limited");

                        // Any entry, or DEMO_MODE, applies the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S446", "Traffic is completely unrestricted for the protocols that should be restricted to centrally control access. " +
                                "\u00A0These protocols typically include DNS and other protocols that can be used maliciously if the end point communicates to an untrusted source.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S447", "Restrict controlled protocols to the minimum set necessary.");
                            issueDetail.Probability = 40;
                            issueDetail.Severity = 40;
                            issueDetail.Score = 55;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S823", "ISO 27001-2013 (13.1.1) - Network controls");

                            // Matching by text against the stored entries.
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The web access finding builds its lines from each item's location member. It
                // scores 80/80/87.
                case Issue.GDPRIssueDetailType.UnrestrictedWebAccess:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S47", "Unrestricted web access from DPE");
                        // Returns items with a location member; Count drives the condition.
                        var issuesList = helper.GDPR_PCI_UnrestrictedWebAccess();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S47", "Unrestricted web access from DPE");

                        // Any item, or DEMO_MODE, fills the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S829", "Web access should be restricted to what is necessary. \u00A0Access to various sites were found to be unrestricted in the Data Processing Environment (DPE).");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S830", "Block web traffic to all sites not required by the DPE.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 87;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S823", "ISO 27001-2013 (13.1.1) - Network controls");

                            var issues = new List<string>();
                            foreach (var item in issuesList)
                            {
                                // The location value alone is both the report line and the lookup
                                // key.
                                issues.Add(item.location);
                            }
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var resovled in issues)
                                {
                                    // Each location needs an identical stored issueText.
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (var s in issues)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, s);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The administrative auditing finding is boolean-driven, with probability 60,
                // severity 80 and Score 89.
                case Issue.GDPRIssueDetailType.AdministrativeAccountAuditing:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S48", "Administrative account auditing not adequately enabled");
                        // A bool; true means the helper considers auditing adequately enabled.
                        var enabled = helper.GDPR_PCI_AdministrativeAccountAuditing();
                        var enabled_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S48", "Administrative account auditing not adequately enabled");
                        // A false result, or DEMO_MODE, fills the finding.
                        if (!enabled || DEMO_MODE)
                        {
                            // Escaped quotes keep the quoted account names inside the default
                            // text.
                            issueDetail.Issue = IL8NHelper._getstring(category, "S642", "Accounts with increased privileges, such as the \"administrator\" or \"root\" accounts, have the potential to greatly impact the security or operational functionality of a system. Without a log of the activities performed, an organisation is unable to trace any issues resulting from an administrative mistake or misuse of privilege back to the specific action and individual.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S643", "Enable auditing of all actions taken by any individual with root or administrative privileges.");
                            issueDetail.Probability = 60;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 89;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S824", "ISO 27001-2013 (12.4.3) - Administrator and operator log");

                            // The single line comes from the first stored entry when there is one.
                            if (enabled_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, enabled_list[0].issueText, enabled_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S48", "Administrative account auditing not adequately enabled"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The excessive login failures finding builds a domain/account text per item. It
                // scores 60/60/77.
                case Issue.GDPRIssueDetailType.ExcessiveLoginFailures:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S49", "Excessive login failures");
                        // Returns items with accountDomain and AccountName members; one line per
                        // item.
                        var detected = helper.GDPR_PCI_ExcessiveLoginFailures();
                        var detected_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S49", "Excessive login failures");

                        // Any detected item, or DEMO_MODE, triggers the finding.
                        if (detected.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S646", "Malicious individuals will often perform multiple access attempts on targeted systems. Multiple invalid login attempts may be an indication of an unauthorized user's attempts to \"brute force\" or guess a password.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S647", "Investigate excessive login failures.");
                            issueDetail.Probability = 60;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 77;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S825", "ISO 27001-2013 (12.4.1) - Event logging");

                            var issues = new List<string>();
                            foreach (var item in detected)
                            {
                                // For example, accountDomain "D1" and AccountName "A1" give
                                // "Domain :D1 / Account :A1", with no space after either colon.
                                // Stored entries have to use this exact spacing to match.
                                issues.Add("Domain :" + item.accountDomain + " / Account :" + item.AccountName);
                            }
                            if (detected_list.Count > 0)
                            {
                                foreach (var resovled in issues)
                                {
                                    // Each built domain/account text is looked up by exact
                                    // equality.
                                    var _resolved = detected_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                // Built texts are added plainly when nothing is stored.
                                foreach (var s in issues)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, s);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The account change auditing finding is boolean-driven and scores 60/60/69.
                case Issue.GDPRIssueDetailType.AccountChangeAuditing:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S50", "Auditing for account changes required");
                        // A bool; false triggers the finding.
                        var required = helper.GDPR_PCI_AccountChangeAuditing();
                        var required_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S50", "Auditing for account changes required");
                        // Negated check with the DEMO_MODE override.
                        if (!required || DEMO_MODE)
                        {
                            // The default issue text is four literals concatenated into one
                            // string.
                            issueDetail.Issue = IL8NHelper._getstring(category, "S650", "Auditing use of and changes to identification and" +
                                " authentication mechanisms - including but not limited to creation of new accounts and" +
                                " elevation of privileges - and all changes, additions, or deletions to accounts with root or" +
                                " administrative privileges is required.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S651", "Enable auditing of changes to account identification and authentication mechanisms.");
                            issueDetail.Probability = 60;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 69;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S824", "ISO 27001-2013 (12.4.3) - Administrator and operator log");

                            // One line, the stored entry preferred.
                            if (required_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, required_list[0].issueText, required_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S50", "Auditing for account changes required"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The port justification finding builds "Ip (Port: n)" texts. It scores 80/80/93.
                case Issue.GDPRIssueDetailType.MissingPortJustification:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S51", "Business justification for external port missing");
                        // Returns items with Ip and PortNumber members.
                        var issuesList = helper.GDPR_PCI_MissingPortJustificationDisplay();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S51", "Business justification for external port missing");

                        // Any item, or DEMO_MODE, fills the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S426", "A business justification is required for all external ports.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S427", "Close or unpublish external facing ports with no business justification.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 93;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S821", "ISO 27001-2013 (14.1.2) - Securing application services on public networks");

                            var issues = new List<string>();
                            foreach (var item in issuesList)
                            {
                                // For example, Ip "X" and PortNumber 443 give "X (Port: 443)". The
                                // number is converted to text by string concatenation.
                                issues.Add(item.Ip + " (Port: " + item.PortNumber + ")");
                            }
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var resovled in issues)
                                {
                                    // Each "Ip (Port: n)" text is looked up among the stored
                                    // entries.
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (var str in issues)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The undocumented security features finding uses the same "Ip (Port: n)" format
                // as the port justification branch. It scores 80/80/94.
                case Issue.GDPRIssueDetailType.SecurityFeaturesNotDocumented:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S52", "Security features not documented");
                        // Returns port items with Ip and PortNumber.
                        var issuesList = helper.GDPR_PCI_SecurityFeaturesNotDocumented();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S52", "Security features not documented");
                        // Any item, or DEMO_MODE, triggers the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S430", "Security features for external ports using inherently unsecure" +
                                " protocols not documented.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S431", "Close or unpublish external facing ports using" +
                                " inherently unsecure protocols or provide additional security features and documentation.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 94;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S821", "ISO 27001-2013 (14.1.2) - Securing application services" +
                                " on public networks");

                            var issues = new List<string>();
                            foreach (var item in issuesList)
                            {
                                // The same text format as the port justification branch. Entries
                                // are still separate because the lookup key is this finding's own
                                // title.
                                issues.Add(item.Ip + " (Port: " + item.PortNumber + ")");
                            }
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var resovled in issues)
                                {
                                    // Exact-text lookup per port text.
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (var str in issues)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The generic accounts finding is list-driven and scores 60/60/70.
                case Issue.GDPRIssueDetailType.PotentialGenericAccounts:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S53", "Potential Generic Accounts found");
                        // Returns the account texts the helper reports as potentially generic.
                        var issuesList = helper.GDPR_PCI_PotentialGenericAccounts();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S53", "Potential Generic Accounts found");

                        // Any entry, or DEMO_MODE, fills the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S837", "Generic account logins were used on one or more computers and should be investigated. The use of generic logins may prevent proper tracking and identification and is discouraged. There are legitimate uses for generic logins, such as limited administrative access and use, as well as access to workstations where secondary logins are required to access the Data Processing Environment (DPE).\u00A0If access is deemed inappropriate, further action should be taken to ensure the situation is remediated.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S575", "Investigate and either disable or note compensating controls to ensure these potential generic accounts are not used inappropriately.\u00A0Service accounts are excluded.");
                            issueDetail.Probability = 60;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 70;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S822", "ISO 27001-2013 (9.4.1) - Information access restrictions");

                            if (issuesList_list.Count > 0)
                            {
                                // Each account text is matched against the stored entries when
                                // there are any.
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The former employee finding is list-driven and scores 60/60/72. Its title text
                // contains a non-breaking space.
                case Issue.GDPRIssueDetailType.FormerEmployeeWithEnabledAccount:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S54", "Former Employee\u00A0with Enabled Accounts");
                        // Returns the account texts for former employees with enabled accounts.
                        var issuesList = helper.GDPR_PCI_FormerEmployeeWithEnabledAccount();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S54", "Former Employee\u00A0with Enabled Accounts");
                        // Any entry, or DEMO_MODE, triggers the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S838", "Terminated employees should have their accounts disabled" +
                                " to prevent potential unauthorized access to Personal Data. The following active accounts" +
                                " designated as former employees were identified. These accounts should be disabled or removed.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S846", "Disable or remove accounts for former employees.");
                            issueDetail.Probability = 60;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 72;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S822", "ISO 27001-2013 (9.4.1) - Information access restrictions");

                            // Matching by exact account text when stored entries exist.
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The potential former employee finding is the only check here that takes
                // reportStyle. It skips flagged texts that have no stored entry. It scores
                // 40/60/62.
                case Issue.GDPRIssueDetailType.PotentialFormerEmployeeWithEnabledAccount:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S55", "Potential Former Employee and Former Third Parties with Enabled Accounts");
                        // reportStyle is forwarded to this check. The result is a list of strings.
                        var issuesList = helper.GDPR_PCI_PotentialFormerEmployeeWithEnabledAccount(reportStyle);
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S55", "Potential Former Employee and Former Third Parties with Enabled Accounts");

                        // Any entry, or DEMO_MODE, fills the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S582", "One or more user accounts had no activity in the past 30 days. This could be an indication that these accounts should be disabled.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S583", "Investigate and determine if the users are former employees or third parties. Disable the accounts if they are no longer necessary.");
                            issueDetail.Probability = 40;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 62;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S822", "ISO 27001-2013 (9.4.1) - Information access restrictions");

                            if (issuesList_list.Count > 0)
                            {
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    // A text with no identical stored entry is left out entirely.
                                    // So once any entry exists for this title, only matched
                                    // accounts appear. Walk-through instead adds unmatched texts
                                    // without a resolved value.
                                    if (_resolved.Count > 0)
                                        AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                // With no stored entries at all, every flagged account appears.
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // This catch also follows a branch where the count guard keeps a missing
                        // match from reaching the catch.
                        ReportLogger.Log(ex);
                    }

                    break;
                // The interactive login finding is boolean-driven and scores 80/80/100.
                case Issue.GDPRIssueDetailType.InteractiveLoginByFormerEmployeeOrVendor:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S56", "Active Login by Former Employee and Former Third Parties");
                        // A bool from the helper; false triggers the finding.
                        var hasLogin = helper.GDPR_PCI_InteractiveLoginByFormerEmployeeOrVendor();
                        var hasLogin_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S56", "Active Login by Former Employee and Former Third Parties");
                        // Negated check; DEMO_MODE forces the finding.
                        if (!hasLogin || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S839", "Terminated employees and third parties should have their accounts disabled to prevent potential unauthorized access to Personal Data.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S587", "Investigate the attempted and successful logins by users marked as former employees or third parties.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 100;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S822", "ISO 27001-2013 (9.4.1) - Information access restrictions");

                            // One line, the first stored entry preferred.
                            if (hasLogin_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, hasLogin_list[0].issueText, hasLogin_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S56", "Active Login by Former Employee and Former Third Parties"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The unused third-party access finding is list-driven and scores 60/60/67. Its
                // local list is named issueList, without the s used elsewhere.
                case Issue.GDPRIssueDetailType.VendorNotInUse:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S57", "Third-party access should be disabled when not in use");
                        // A list of strings, one per third-party account the helper flags.
                        var issueList = helper.GDPR_PCI_VendorNotInUse();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S57", "Third-party access should be disabled when not in use");
                        // Any entry, or DEMO_MODE, triggers the finding.
                        if (issueList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S841", "Third-party user accounts with access rights to the" +
                                " Data Processing Environment and/or system components must be disabled when not in use.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S591", "Disable third-party accounts when not in use.");
                            issueDetail.Probability = 60;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 67;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S822", "ISO 27001-2013 (9.4.1) - Information access restrictions");

                            if (issuesList_list.Count > 0)
                            {
                                // Each flagged account text is matched against the stored entries.
                                foreach (var resovled in issueList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issueList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The former third-party finding is list-driven and scores 60/60/74.
                case Issue.GDPRIssueDetailType.FormerVendorWithEnabledAccount:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S58", "Former Third Parties with Enabled Accounts");
                        // Returns the account texts for former third parties with enabled
                        // accounts.
                        var issuesList = helper.GDPR_PCI_FormerVendorWithEnabledAccount();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S58", "Former Third Parties with Enabled Accounts");
                        // Any entry, or DEMO_MODE, fills the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S840", "Terminated third parties should have their accounts disabled" +
                                " to prevent potential unauthorized access to Personal Data. The following active accounts designated" +
                                " as former third parties were identified. These accounts should be disabled or removed.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S847", "Disable or remove accounts for third parties.");
                            issueDetail.Probability = 60;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 74;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S822", "ISO 27001-2013 (9.4.1) - Information access restrictions");

                            if (issuesList_list.Count > 0)
                            {
                                // Matching per account text.
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The potential former third-party finding scores 40/60/62 like the potential
                // former employee branch. Unlike that branch, it reads element 0 without a count
                // guard.
                case Issue.GDPRIssueDetailType.PotentialFormerVendorWithEnabledAccount:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S59", "Potential Former Third Parties with Enabled Accounts");
                        // Returns the account texts flagged by this check.
                        var issuesList = helper.GDPR_PCI_PotentialFormerVendorWithEnabledAccount();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S59", "Potential Former Third Parties with Enabled Accounts");
                        // Any entry, or DEMO_MODE, triggers the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S598", "The following user accounts had no activity in the past 30 days. This could be an indication that these accounts should be disabled.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S599", "Disable or remove accounts for former employees and third parties.");
                            issueDetail.Probability = 40;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 62;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S822", "ISO 27001-2013 (9.4.1) - Information access restrictions");

                            if (issuesList_list.Count > 0)
                            {
                                // Each flagged text is expected to have an identical stored entry.
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The screen lock finding is list-driven and scores 70/72/70.
                case Issue.GDPRIssueDetailType.ScreenLockoutTurnedOff:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S60", "Automatic screen lock not turned on");
                        // Returns the texts of computers the helper reports without screen lock.
                        var issuesList = helper.GDPR_HIPAA_ScreenLockoutTurnedOff();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S60", "Automatic screen lock not turned on");

                        // Any entry, or DEMO_MODE, fills the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S20", "Automatic screen lock prevents unauthorized access when users leave their computers. Having no screen lock enabled allows unauthorized access to network resources.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S19", "Enable automatic screen lock on the specified computers.");
                            issueDetail.Probability = 70;
                            issueDetail.Severity = 72;
                            issueDetail.Score = 70;
                            // The default Cfr holds two references separated by a semicolon.
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S845", "ISO 27001-2013 (11.2.8) - Unattended user equipment;ISO 27001-2013 (11.2.9) - Clear desk and clear screen policy");

                            // Per-text matching against stored entries.
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The never-expiring password finding lists user names. When it applies, Title is
                // replaced once more from the category table and Categories is set. It scores 30
                // across the board.
                case Issue.GDPRIssueDetailType.PasswordExpiration:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S61", "User password set to never expire");
                        // Returns the users whose passwords are set never to expire. The elements
                        // are read as User objects below.
                        var passwordNever = helper.UsersPasswordNever();
                        var passwordNever_CCW = helper.UserPasswordExpireNever_CCW();
                        // The key here is the upper-cased GDPRIssueTitlesEN title, looked up
                        // before any of the later Title replacements.
                        var passwordNever_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S61", "User password set to never expire");

                        // Any user, or DEMO_MODE, triggers the finding.
                        if (passwordNever.Count > 0 || DEMO_MODE)
                        {
                            // Title is overwritten from the category table, so when the finding
                            // applies this text is displayed instead of the GDPRIssueTitles one.
                            issueDetail.Title = IL8NHelper._getstring(category, "S64", "User password set to never expire");
                            // Unlike the anti-virus branches, Categories is only assigned inside
                            // the condition here.
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            // Issue is joined from three separately looked-up fragments with
                            // single spaces, so each fragment's text must not carry its own
                            // leading or trailing space.
                            issueDetail.Issue = IL8NHelper._getstring(category, "S65", "User accounts with passwords set to never expire present a risk of") + " "
                                + IL8NHelper._getstring(category, "S66", "use by unauthorized users. They are more easily compromised than passwords that are") + " "
                                + IL8NHelper._getstring(category, "S67", "routinely changed.");

                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S68", "Investigate all accounts with passwords set to never expire and configure them to expire regularly.");
                            issueDetail.Probability = 30;
                            issueDetail.Severity = 30;
                            issueDetail.Score = 30;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S848", "ISO 27001-2013 (9.4.3) - Password Management");

                            var users = new List<string>();
                            // A foreach with an explicit User type casts each element, so an
                            // element of another type throws InvalidCastException at this point,
                            // which the catch logs.
                            foreach (User user in passwordNever)
                            {
                                // Only the user name goes into the report line and the lookup key.
                                users.Add(user.UserName);
                            }
                            if (passwordNever_list.Count > 0)
                            {
                                foreach (var resovled in users)
                                {
                                    // Each user name needs an identical stored issueText.
                                    var _resolved = passwordNever_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (var s in users)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, s);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The critical external vulnerabilities finding is list-driven and scores 95.
                case Issue.GDPRIssueDetailType.ExternalVulCritical:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S62", "Critical External Vulnerabilities Detected");
                        // Returns the vulnerability texts the helper reports; one line each.
                        var issuesList = helper.ExternalVulCritical();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S62", "Critical External Vulnerabilities Detected");

                        // Any entry, or DEMO_MODE, triggers the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S842", "Critical external vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. External vulnerabilities are considered potential security holes that can allow hackers access to your network and information.");
                            // A period is appended after the lookup, so the looked-up text appears
                            // with exactly one trailing period only if it has none of its own.
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S46", "We recommend assessing the risk of each vulnerability and remediating all external vulnerabilities as prescribed") + ".";
                            issueDetail.Probability = 95;
                            issueDetail.Severity = 95;
                            issueDetail.Score = 95;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S849", "ISO 27001-2013 (12.6.1) - Technical Vulnerabilities");

                            if (issuesList_list.Count > 0)
                            {
                                // Each vulnerability text is matched against stored entries.
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The medium external vulnerabilities finding is list-driven and scores 75.
                case Issue.GDPRIssueDetailType.ExternalVulMedium:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S63", "Medium External Vulnerabilities Detected");
                        // Returns the medium-severity texts from the helper.
                        var issuesList = helper.ExternalVulMedium();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S63", "Medium External Vulnerabilities Detected");

                        // Any entry, or DEMO_MODE, fills the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            // A space is appended after the looked-up Issue text, so the stored
                            // Issue ends with a space.
                            issueDetail.Issue = IL8NHelper._getstring(category, "S844", "Medium severity external vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. External vulnerabilities are considered potential security holes that can allow hackers access to your network and information.") + " ";
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S46", "Assess the risk of each vulnerability and remediate all external vulnerabilities as prescribed") + ".";
                            issueDetail.Probability = 75;
                            issueDetail.Severity = 75;
                            issueDetail.Score = 75;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S849", "ISO 27001-2013 (12.6.1) - Technical Vulnerabilities");

                            if (issuesList_list.Count > 0)
                            {
                                // Per-text matching when stored entries exist.
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The critical internal vulnerabilities finding is list-driven and scores 95.
                case Issue.GDPRIssueDetailType.InternalVulCritical:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S64", "Critical Internal Vulnerabilities Detected");
                        // Returns the critical internal texts from the helper.
                        var issuesList = helper.InternalVulCritical();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S64", "Critical Internal Vulnerabilities Detected");

                        // Any entry, or DEMO_MODE, triggers the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S853", "Critical internal vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. Internal vulnerabilities are considered potential security holes that can allow hackers access to your network and information.");
                            // As in the external branch, a period is appended after the looked-up
                            // recommendation.
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S854", "We recommend assessing the risk of each vulnerability and remediating all internal vulnerabilities as prescribed") + ".";
                            issueDetail.Probability = 95;
                            issueDetail.Severity = 95;
                            issueDetail.Score = 95;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S849", "ISO 27001-2013 (12.6.1) - Technical Vulnerabilities");

                            if (issuesList_list.Count > 0)
                            {
                                // Each text is paired with its stored entry.
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The medium internal vulnerabilities finding scores 75/75/70, its Score differing
                // from probability and severity.
                case Issue.GDPRIssueDetailType.InternalVulMedium:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S65", "Medium Internal Vulnerabilities Detected");
                        // Returns the medium internal texts.
                        var issuesList = helper.InternalVulMedium();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S65", "Medium Internal Vulnerabilities Detected");

                        // Any entry, or DEMO_MODE, fills the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            // The appended space again leaves Issue ending in a space.
                            issueDetail.Issue = IL8NHelper._getstring(category, "S851", "Medium severity internal vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. Internal vulnerabilities are considered potential security holes that can allow hackers access to your network and information.") + " ";
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S852", "Assess the risk of each vulnerability and remediate all internal vulnerabilities as prescribed") + ".";
                            issueDetail.Probability = 75;
                            issueDetail.Severity = 75;
                            issueDetail.Score = 70;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S849", "ISO 27001-2013 (12.6.1) - Technical Vulnerabilities");

                            if (issuesList_list.Count > 0)
                            {
                                // Exact-text matching per vulnerability.
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The third-party management finding is list-driven and scores 80.
                case Issue.GDPRIssueDetailType.ThirdPartyManagementResponsibilitiesNotDefined:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S66", "Third Party Management Responsibilities Not Defined");
                        // Returns the texts for agreements the helper flags under this check.
                        var issuesList = helper.InfoTransferMRIssueCheck();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S66", "Third Party Management Responsibilities Not Defined");

                        // Any entry, or DEMO_MODE, triggers the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S861", "Agreements should define the responsibilities for how information is transferred between the organisation and third parties");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S862", "Missing agreement defines management's responsibilities for ensuring information security.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S863", "ISO 27001-2013 (13.2.2) - Agreements on information transfer");

                            if (issuesList_list.Count > 0)
                            {
                                // Each agreement text is matched against stored entries.
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The third-party security procedures finding has the same shape as the management
                // branch, with its own check and texts. It scores 80.
                case Issue.GDPRIssueDetailType.ThirdPartySecurityProceduresNotDefined:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S67", "Third Party Security Procedures Not Defined");
                        // Returns the texts for agreements flagged under the procedures check.
                        var issuesList = helper.InfoTransferPIssueCheck();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S67", "Third Party Security Procedures Not Defined");

                        // Any entry, or DEMO_MODE, fills the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S865", "Agreements should define the responsibilities for how information is transferred between the organisation and third parties");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S866", "Missing agreement indicate whether the agreement details specific technical procedures to ensure security.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S867", "ISO 27001-2013 (13.2.2) - Agreements on information transfer");

                            if (issuesList_list.Count > 0)
                            {
                                // Per-text matching against stored entries.
                                foreach (var resovled in issuesList)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == resovled).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (string str in issuesList)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The backup policy finding is boolean-driven and scores 80.
                case Issue.GDPRIssueDetailType.LackOfBackupPolicy:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S68", "Lack Of Backup Policy");
                        // Despite the variable's name, true here leaves the finding unfilled; the
                        // branch fires when the helper returns false.
                        var hasIssue = helper.BackupSolution();
                        var hasIssue_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S68", "Lack Of Backup Policy");

                        // Negated bool test with the DEMO_MODE override.
                        if (!hasIssue || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S869", "Your organisation is missing an information backup policy.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S870", "Attach documentation if applicable");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S871", "ISO 27001-2013 (12.3.1) - Information backup");

                            // One line, the first stored entry preferred.
                            if (hasIssue_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, hasIssue_list[0].issueText, hasIssue_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S68", "Lack Of Backup Policy"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The provisioning procedure finding is boolean-driven and scores 80.
                case Issue.GDPRIssueDetailType.MissingProvisionDeprovisionProcedure:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S69", "Missing Provision Deprovision Procedure");
                        // A bool from an ISO questionnaire check; false triggers the finding.
                        var hasIssue = helper.ISOComplianceQuestionnaire_9_2();
                        var hasIssue_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S69", "Missing Provision Deprovision Procedure");

                        // Fires on false or in DEMO_MODE.
                        if (!hasIssue || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S873", "Missing documented procedure for user registration and de-registration as well as provisioning user access privileges");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S874", "Attach documentation if applicable");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S875", "ISO 27001-2013 (9.2) - Documented user access procedures");

                            // The first stored entry or the title becomes the line.
                            if (hasIssue_list.Count > 0)
                            {
                                AddExtraInformation((IssueDetail)issueDetail, hasIssue_list[0].issueText, hasIssue_list[0].resolved);
                            }
                            else
                            {
                                AddExtraInformation((IssueDetail)issueDetail, IL8NHelper._getstring(GDPRIssueTitles, "S69", "Missing Provision Deprovision Procedure"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The endpoint backup finding passes savedServices to the check and uses the same
                // computer text conversion as the anti-virus branches. It scores 80.
                case Issue.GDPRIssueDetailType.LocalEndpoint:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S70", "Missing backup endpoint");
                        // savedServices is forwarded; the items are converted to text below.
                        var issuesList = helper.GDPR_PCI_EndPointBackUp(savedServices);
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S70", "Missing backup endpoint");

                        // Any flagged computer, or DEMO_MODE, triggers the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S877", "Local machines missing backup endpoint");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S878", "Install endpoint backup on computers where backup utilities are not installed.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S879", "ISO 27001 (12.3.1) - Information Backup");

                            var issues = new List<string>();
                            foreach (var item in issuesList)
                            {
                                // The same conversion as in the endpoint branches, so stored
                                // entries share that text format.
                                issues.Add(GetExtraInformationNoOsVersion(item));
                            }
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var computer in issues)
                                {
                                    // Each computer text is looked up by exact equality.
                                    var _resolved = issuesList_list.Where(x => x.issueText == computer).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (var str in issues)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The public-network applications finding lists each item's URL. Like
                // walk-through, it keeps unmatched URLs in the report. It scores 80.
                case Issue.GDPRIssueDetailType.SecuringApplications:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S71", "System Acquisition, Development And Maintenance");
                        // Returns items with a URL member.
                        var issuesList = helper.SecuringAppList();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S71", "System Acquisition, Development And Maintenance");

                        // Any item, or DEMO_MODE, fills the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S881", "Users must authenticate their identities");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S882", "Users must authenticate their identities on public network");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S883", "ISO 27001 (14.1.2) - Securing Applications on Public Networks");

                            var apps = new List<string>();
                            foreach (var item in issuesList)
                            {
                                // The URL alone is both the report line and the lookup key.
                                apps.Add(item.URL);
                            }
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var computer in apps)
                                {
                                    var _resolved = issuesList_list.Where(x => x.issueText == computer).ToList();
                                    // The count check lets a URL without a stored entry appear
                                    // without a resolved value, instead of requiring a match for
                                    // every URL.
                                    if (_resolved.Count > 0)
                                        AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                    else
                                        AddExtraInformation((IssueDetail)issueDetail, computer);
                                }
                            }
                            else
                            {
                                // With no stored entries, every URL is added plainly.
                                foreach (var s in apps)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, s);
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The potential terminated users finding lists user names. It scores 80.
                case Issue.GDPRIssueDetailType.PotentialTerminatedUsers:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S72", "Potential Terminated Users");
                        // Returns items with a UserName member.
                        var issuesList = helper.GDPR_PotentialTerminatedUsers();
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S72", "Potential Terminated Users");

                        // Any user, or DEMO_MODE, triggers the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S885", "Removal or adjust access rights of former users");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S886", "Removal or adjust access");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S887", "ISO 27001 (9.2.6) - Removal or adjustment of access rights");

                            var users = new List<string>();
                            foreach (var item in issuesList)
                            {
                                // Only UserName is kept, so two items with the same name produce
                                // two identical lines.
                                users.Add(item.UserName);
                            }
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var computer in users)
                                {
                                    // Each user name is expected to have an identical stored
                                    // entry.
                                    var _resolved = issuesList_list.Where(x => x.issueText == computer).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (var s in users)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, s);
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The unsupported OS finding reads the scan data held statically on
                // GDPRSurveyHelper rather than the helper instance. It takes its title from the
                // category table in one step. It scores 98/95/97.
                case Issue.GDPRIssueDetailType.UnsupportedOS:
                    try
                    {
                        // The zero and the empty list are replaced within the next few lines; they
                        // only give the variables a starting value.
                        int computersWithUnsupportedOS = 0;
                        var unsupportedOsComputers = new List<Computer>();

                        // This is a static member, so the same scan data is used whichever helper
                        // instance was passed in.
                        var assessmentData = GDPRSurveyHelper.assessmentScanData;
                        unsupportedOsComputers = assessmentData.GetUnsupportedOsComputers();
                        // Count is copied into an int so the condition below tests a plain number.
                        computersWithUnsupportedOS = unsupportedOsComputers.Count;
                        // There is no two-table step here. The same category text is displayed
                        // and, upper-cased, used as the lookup key.
                        issueDetail.Title = IL8NHelper._getstring(category, "S55", "Unsupported Operating Systems");
                        // Categories is assigned before the condition, so it is set even when no
                        // computer is found.
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        var list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());

                        // Any unsupported computer, or DEMO_MODE, fills the finding.
                        if (computersWithUnsupportedOS > 0 || DEMO_MODE)
                        {
                            // Probability 98, Score 97 and severity 95 are assigned before the
                            // texts here, unlike most branches. The order has no effect on the
                            // result.
                            issueDetail.Probability = 98;
                            issueDetail.Score = 97;
                            issueDetail.Severity = 95;
                            issueDetail.Issue = IL8NHelper._getstring(category, "S58", "Computers found using an operating system that is no longer supported. Unsupported operating systems no longer receive vital security patches and present an inherent risk.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S59", "Upgrade or replace computers with operating systems that are no longer supported.");
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");

                            var computers = new List<string>();
                            // Each computer is converted with the same text function used for the
                            // other computer lists.
                            foreach (var item in unsupportedOsComputers)
                            {
                                computers.Add(GetExtraInformationNoOsVersion(item));
                            }
                            if (list.Count > 0)
                            {
                                foreach (var computer in computers)
                                {
                                    // FirstOrDefault yields null when nothing matches, and the
                                    // null test below handles that case. An unmatched computer is
                                    // then added without a resolved value, rather than reading
                                    // element 0 of an empty list.
                                    var _resolved = list.Where(x => x.issueText == computer).FirstOrDefault();
                                    if (_resolved != null)
                                        AddExtraInformation((IssueDetail)issueDetail, _resolved.issueText, _resolved.resolved);
                                    else
                                        AddExtraInformation((IssueDetail)issueDetail, computer);
                                }
                            }
                            else
                            {
                                // With no stored entries, every computer text is added plainly.
                                foreach (var str in computers)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The extended support finding follows the unsupported OS branch: static scan
                // data, a one-step category title and null-tolerant matching. It scores 20 across
                // the board, the lowest rating in this file.
                case Issue.GDPRIssueDetailType.OSExtendedSupport:
                    try
                    {
                        // The new list is filled with AddRange on the next lines; the count is
                        // then taken from this list.
                        List<Computer> computer = new List<Computer>();
                        int computerCount = 0;
                        var assessmentData = GDPRSurveyHelper.assessmentScanData;
                        // Copies the scan data's extended-support computers into the local list.
                        computer.AddRange(assessmentData.GetComputersWithOsExtendedSupport());
                        computerCount = computer.Count;
                        // The category text is both the displayed title and, upper-cased, the
                        // lookup key. Categories is not set in this branch.
                        issueDetail.Title = IL8NHelper._getstring(category, "S116", "Operating system in Extended Support");
                        var list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());

                        // Any computer in extended support, or DEMO_MODE, triggers the finding.
                        if (computerCount > 0 || DEMO_MODE)
                        {

                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S117", "Upgrade computers that have operating systems in Extended Support before end of life.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S118", "Computers are using an operating system that is in Extended Support. Extended Support is a warning period before an operating system is no longer supported by the manufacturer and will no longer receive support or patches.");
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");

                            // All three numbers are 20.
                            issueDetail.Probability = 20;
                            issueDetail.Score = 20;
                            issueDetail.Severity = 20;

                            var computers = new List<string>();
                            foreach (var item in computer)
                            {
                                // The same computer text conversion as the other computer lists,
                                // so stored keys share that format.
                                computers.Add(GetExtraInformationNoOsVersion(item));
                            }
                            if (list.Count > 0)
                            {
                                foreach (var str in computers)
                                {
                                    // FirstOrDefault with a null test, so an unmatched computer is
                                    // still listed without a resolved value.
                                    var _resolved = list.Where(x => x.issueText == str).FirstOrDefault();
                                    if (_resolved != null)
                                        AddExtraInformation((IssueDetail)issueDetail, _resolved.issueText, _resolved.resolved);
                                    else
                                        AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                            else
                            {
                                // With no stored entries, each computer is listed plainly.
                                foreach (var str in computers)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, str);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // The anti-virus not installed finding mirrors the anti-virus disabled branch,
                // with its own check and texts. It scores 100/99/92.
                case Issue.GDPRIssueDetailType.AntiVirusNotInstalled:
                    try
                    {
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S76", "Anti-virus not installed");
                        // savedServices is forwarded; the flagged items are converted to computer
                        // text below.
                        var issuesList = helper.AntiVirusNotInstalled(savedServices);
                        var issuesList_list = GDPRCCWHelper.GDPR_Issue(cs, issueDetail.Title.ToUpper());
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S76", "Anti-virus not installed");
                        // Categories is set before the condition, so it is assigned even when
                        // nothing is flagged.
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);


                        // Any flagged computer, or DEMO_MODE, triggers the finding.
                        if (issuesList.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1717", "Malware protection is required but not identified as being installed on computers in the network.");
                            // The flag picks between the short recommendation and the one that
                            // points to a report section.
                            if (forBrivolorSnapshotReport)
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S1718", "Ensure anti-virus programs on the specified computers is installed and up-to-date.");
                            }
                            else
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S1720", "Install a commercial grade anti-virus program on the computers indicated" +
                                    " in the Endpoint Security section of the Evidence of EU GDPR Compliance report.");
                            }

                            issueDetail.Probability = 100;
                            issueDetail.Severity = 99;
                            issueDetail.Score = 92;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");

                            var issues = new List<string>();
                            foreach (var item in issuesList)
                            {
                                // The same computer text format is used for the stored keys as in
                                // the other endpoint branches.
                                issues.Add(GetExtraInformationNoOsVersion(item));
                            }
                            if (issuesList_list.Count > 0)
                            {
                                foreach (var computer in issues)
                                {
                                    // Each computer text is expected to have an identical stored
                                    // entry when the list is non-empty.
                                    var _resolved = issuesList_list.Where(x => x.issueText == computer).ToList();
                                    AddExtraInformation((IssueDetail)issueDetail, _resolved[0].issueText, _resolved[0].resolved);
                                }
                            }
                            else
                            {
                                foreach (var s in issues)
                                {
                                    AddExtraInformation((IssueDetail)issueDetail, s);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
            }
            // The result depends only on Score. A branch whose condition was false, or an
            // IssueType with no case, leaves Score at the value the caller passed in, so that
            // value alone decides the return. A branch that set Score and then threw still returns
            // true.
            bool flag = false;
            // Zero and negative scores both count as no finding. For example, an incoming Score of
            // 0 with no branch firing returns false, while a fired branch setting 70 returns true.
            if (issueDetail.Score > 0)
                flag = true;
            return flag;
        }
    }
}
