/*
 * Decides whether a CMMC level 2 or level 3 compliance finding applies to one issue type, and
 * fills the ref CmmcIssueDetail with title, issue text, recommendation, reference, categories and
 * probability, score and severity. Most findings come from answers on the CMMC family worksheets,
 * the scoring supplement or the compensating control worksheet; a few come from WiFi scans,
 * protocol-leakage ports, or a network or security issue of the same name. The level 2 method
 * derives its rule, worksheet and topic from the enum member name with a regular expression and
 * reads its texts from the worksheet topic. The level 3 method uses one switch case per type with
 * its texts written out. Both stop early for snapshot types outside a whitelist and when the
 * surveys' maximum level is too low, and both answer true only when issueDetail.Score ends above
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.CMMC;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;

namespace NetworkAssessment
{
    public partial class Issue
    {
		/// <summary>
		/// Decides whether one level 2 compliance requirement is an issue. Instead of one case per
		/// control, the enum name gives the rule: "ResponseIsNo" and "NoCCWResponseIsPlanned" with a
		/// level 2 code read the family worksheet; the level 3 codes ("NoCCWResponseIsNo",
		/// "NoCCWResponseIsPlanned" without a "ResponseIsNo" twin, "NoCCWResponseIsYes...D...") read
		/// the scoring supplement; names without a code mirror the network or security issue of the
		/// same name. Title, question, practice and reference come from the worksheet topic. Like
		/// the siblings, it is an issue exactly when issueDetail.Score ends above zero.
		/// </summary>
		public static bool HasIssueLevel2(ref CmmcIssueDetail issueDetail, AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<IssueDetail> networkIssues, List<IssueDetail> securityIssues, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, CmmcIssueDetail oldIssueDetail = null, bool dontMitigate = false, string[] savedServices = null, bool forNIST = false, bool forCmmcSnapshot = false, bool hasModifiedLogic = false)
		{
			// The modified logic detects the issue unmitigated; the caller applies the worksheet.
			dontMitigate |= hasModifiedLogic;
			// Snapshot runs stop here before any survey is read when the type is outside
			// cmmcLevel2SnapshotReportWhitelist. issueDetail is left untouched, and the answer is
			// false even if the caller passed in a detail that already carries a score.
			if (forCmmcSnapshot && !cmmcLevel2SnapshotReportWhitelist.Contains(issueDetail.IssueLevel2Type)) return false;

			// A null list is swapped for a fresh local list so the helpers below can add to it
			// without a null check. The parameter is not ref, so the caller's variable stays null
			// and anything added to the replacement is lost when the method returns.
			if (badItemsDetailsWithoutMitigated == null) badItemsDetailsWithoutMitigated = new List<string>();
			if (mitigatedItemsDetails == null) mitigatedItemsDetails = new List<string>();

			// CalculateMaxLevel derives the highest CMMC level from the loaded surveys. Below 2
			// the method returns false before touching issueDetail, so an assessment that only
			// reaches level 1 yields no level 2 issues at all.
			int maxLevel = CMMCAssessorChecklist.CalculateMaxLevel(surveys);
			if (maxLevel < 2) return false;

			// The enum member name is both the source of the rule and the IssueCodeId handed to
			// the helpers. Renaming a member therefore changes which worksheet, which topic and
			// which helper apply, and also changes the code stored on the issue.
			string issueId = issueDetail.IssueLevel2Type.ToString();
			// Each lookup keeps only the first survey with exactly this title and is null when no
			// such survey is loaded. compSurvey goes only to the ResponseIsNo helper and the
			// mitigation step of the else branch; supplementSurvey is read only by codes without a
			// ResponseIsNo twin.
			Survey.Model.Survey compSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();
			Survey.Model.Survey supplementSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "NIST 800 171 Scoring Supplement").FirstOrDefault();
			// Group 1 is the rule kind, group 2 the topic id, group 3 its two-letter family and
			// group 4 the optional text after D. For
			// CMMCLevel2IssueTypeNoCCWResponseIsYesSC003DPartial this gives NoCCWResponseIsYes,
			// SC003, SC and Partial. A name ending in a plain code such as ResponseIsNoAC005
			// leaves group 4 empty. The pattern is anchored at both ends, so any other trailing
			// text fails the match and the name falls to the else branch.
			System.Text.RegularExpressions.Match rule = System.Text.RegularExpressions.Regex.Match(issueId,
				@"^CMMCLevel2IssueType(ResponseIsNo|NoCCWResponseIsPlanned|NoCCWResponseIsNo|NoCCWResponseIsYes)(([A-Z]{2})\d{3})(?:D(\w+))?$");

			// None and NoControlRequirements match no rule and leave issueDetail as passed in.
			if (rule.Success)
			{
				// topicId keeps the family letters with the three digits, e.g. SC003, because that
				// is the id the topic lookups use and the prefix of every follow-up key. followup
				// is an empty string when the name has no D part.
				string kind = rule.Groups[1].Value, topicId = rule.Groups[2].Value, followup = rule.Groups[4].Value;
				// A code with a "ResponseIsNo" member is a level 2 control on its family worksheet.
				bool onFamilyWorksheet = Enum.IsDefined(typeof(CMMCLevel2IssueType), "CMMCLevel2IssueTypeResponseIsNo" + topicId);
				// A code with a twin reads the worksheet titled "CMMC " + family name + "
				// Worksheet", so AC gives "CMMC Access Control Worksheet"; a code without a twin
				// reads the scoring supplement instead. The family letters must be a key of
				// cmmcLevel2FamilyWorksheets, or the dictionary indexer throws
				// KeyNotFoundException, which nothing in this method catches.
				Survey.Model.Survey worksheet = onFamilyWorksheet
					? SurveyHelper.GetSurveysWithTitle(surveys, "CMMC " + cmmcLevel2FamilyWorksheets[rule.Groups[3].Value] + " Worksheet").FirstOrDefault()
					: supplementSurvey;
				// The array holds title, question, practice and reference, in that order. Any slot
				// may be null when the topic or its CMMC marker is missing, and the helpers
				// receive these values exactly as returned.
				string[] text = CmmcLevel2TopicText(worksheet, topicId);
				// badFollowup is filled only in the last branch below. There the key is topicId +
				// followup, e.g. "IA008" + "Neither" gives "Neither of the above". When the key is
				// absent from cmmcLevel2BadFollowups, no helper runs and issueDetail keeps
				// whatever it had when passed in.
				string badFollowup;

				// The branches are tried in order. Only ResponseIsNo gets compSurvey and the "No"
				// answer string. Every other kind on a family worksheet goes to the planned check,
				// with a fixed lead-in as the recommendation. NoCCWResponseIsNo and twinless
				// NoCCWResponseIsPlanned read the supplement. NoCCWResponseIsYes goes to the
				// follow-up check. The practice text fills the third text slot, the one the level
				// 3 calls use for the recommendation.
				if (kind == "ResponseIsNo")
					CmmcDetailSetRiskIfBadAnswer(compSurvey, ref issueDetail, issueId, worksheet, topicId, GetCMMCNoString(), 80, 80, 80,
						text[0], text[1], text[2], text[3], mitigatedItemsDetails, dontMitigate);
				else if (onFamilyWorksheet)
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail, issueId, worksheet, topicId, 80, 80, 80, text[0], text[1],
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						text[3], mitigatedItemsDetails, dontMitigate);
				else if (kind != "NoCCWResponseIsYes")
					CmmcDetailSetSupplementRiskIfBadAnswer(maxLevel, ref issueDetail, issueId, supplementSurvey, topicId, 80, 80, 80,
						text[0], text[1], text[2], text[3], mitigatedItemsDetails, dontMitigate);
				else if (cmmcLevel2BadFollowups.TryGetValue(topicId + followup, out badFollowup))
					// A partial follow-up carries 60 against 80, as in level 3.
					CmmcDetailSetSupplementRiskIfYesAnswerBadFollowup(maxLevel, ref issueDetail, issueId, supplementSurvey, topicId, badFollowup,
						followup == "Partial" ? 60 : 80, followup == "Partial" ? 60 : 80, followup == "Partial" ? 60 : 80,
						text[0], text[1], text[2], text[3], mitigatedItemsDetails, dontMitigate);
			}
			else if (issueId.StartsWith("CMMCLevel2IssueType"))
			{
				// The caller's network/security issue lists are used when given; otherwise the
				// issue of the same name is detected here.
				string baseType = issueId.Substring("CMMCLevel2IssueType".Length);
				// The remainder after the prefix names the underlying issue; a name such as
				// CMMCLevel2IssueTypeInsecureWifi would give InsecureWifi. found ends up as the
				// caller's listed detail or the freshly detected one, and stays null when neither
				// applies. Only found decides detection below.
				IssueDetail found = null;
				// Any exception from enum parsing or from HasIssue is logged and swallowed. found
				// keeps its value at that point, so the method still goes on to the mitigation
				// step and returns on the score.
				try
				{
					// Network issue names are tried first, so a base name that exists in both
					// enums always resolves to the network issue and the security enum is never
					// consulted for it.
					NetworkIssueType networkType;
					SecurityIssueType securityType;
					if (Enum.TryParse(baseType, out networkType))
					{
						// nid starts with only its type set. When networkIssues is given, the
						// match is by IssueCodeId "NetworkIssueType." + baseType. A given list
						// without that entry leaves found null, and detection is not retried, so
						// passing an empty list turns this path off.
						NetworkIssueDetail nid = new NetworkIssueDetail { IssueType = networkType };
						if (networkIssues != null) found = networkIssues.FirstOrDefault(i => i.IssueCodeId == "NetworkIssueType." + baseType);
						else if (HasIssue(ref nid, ad, null, false, null, savedServices, null, surveys, forNIST)) found = nid;
					}
					else if (Enum.TryParse(baseType, out securityType))
					{
						// Same as the network path, but the listed detail is matched by
						// "SecurityIssueType." + baseType, and detection runs on the security
						// assessment, the OpenVAS builder and the WiFi scans. The survey data and
						// savedServices do not reach this path.
						SecurityIssueDetail sid = new SecurityIssueDetail { IssueType = securityType };
						if (securityIssues != null) found = securityIssues.FirstOrDefault(i => i.IssueCodeId == "SecurityIssueType." + baseType);
						else if (HasIssue(ref sid, sa, null, ovb, null, wifiScans, null, forNIST)) found = sid;
					}
				}
				catch (Exception exception)
				{
					// The logged exception is the only trace of a failed lookup; the caller sees a
					// normal false or the previous score.
					ReportLogger.Log(exception);
				}

				// A listed detail with Score 0 counts as absent. An unscored network or security
				// issue therefore does not raise the CMMC issue on its own.
				bool issueDetected = found != null && found.Score > 0;
				// issueDetected is passed by ref, so the compensating control handling for this
				// issueId can change the verdict before anything is written. dontMitigate, which
				// hasModifiedLogic forces on, is handed along unchanged.
				SetIssueDetectedAndMitigatedEntries(compSurvey, issueId, ref issueDetected, mitigatedItemsDetails, dontMitigate);
				if (issueDetected)
				{
					// IssueCodeId is the CMMC name, not the code of the source issue. Title,
					// texts, categories and all three scores are copied from found, so a level 2
					// wrapper scores exactly like the issue it mirrors.
					issueDetail.IssueCodeId = issueId;
					issueDetail.Title = found.Title;
					issueDetail.Issue = found.Issue;
					issueDetail.Recommendation = found.Recommendation;
					issueDetail.Cfr = found.Cfr ?? "";
					issueDetail.Categories = found.Categories;
					issueDetail.Probability = found.Probability;
					// Copying the score is what makes the final check return true for this path.
					issueDetail.Score = found.Score;
					issueDetail.Severity = found.Severity;
					// Entries of a previous detail that are not reported again are carried forward.
					List<string> oldIssues = oldIssueDetail == null ? new List<string>()
						: oldIssueDetail.AdditionalInformationRuns.SelectMany(r => r.Content.OfType<Independentsoft.Office.Word.Text>()).Select(t => t.Value).ToList();
					// The unresolved line items of the source issue are the entries listed on the
					// CMMC issue. The bad and mitigated lists and oldIssues go to the same helper
					// that the level 3 leakage case uses.
					AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, found.LineItemsUnresolved, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssues);
				}
			}

			// The result rests only on Score. A detail passed in already scored still reports true
			// when no branch wrote to it, and one with Score 0 that no branch filled reports
			// false.
			return issueDetail.Score > 0;
		}

		/// <summary>
		/// Maps the two-letter family in a level 2 code to the worksheet name that goes between
		/// "CMMC " and " Worksheet". The codes are not initials of the names: CA is Security
		/// Assessment, SA is Situational Awareness and RE is Recovery. Any family missing here
		/// makes the lookup in HasIssueLevel2 throw.
		/// </summary>
		private static readonly Dictionary<string, string> cmmcLevel2FamilyWorksheets = new Dictionary<string, string>
		{
			{ "AC", "Access Control" }, { "AM", "Asset Management" }, { "AU", "Audit and Accountability" }, { "AT", "Awareness and Training" },
			{ "CM", "Configuration Management" }, { "IA", "Identification and Authentication" }, { "IR", "Incident Response" },
			{ "MA", "Maintenance" }, { "MP", "Media Protection" }, { "PS", "Personnel Security" }, { "PE", "Physical Protection" },
			{ "RE", "Recovery" }, { "RM", "Risk Management" }, { "CA", "Security Assessment" }, { "SA", "Situational Awareness" },
			{ "SC", "System and Communications Protection" }, { "SI", "System and Information Integrity" }
		};

		// The ".D" follow-up answers each "D" suffix stands for, as the CMMC reports compare them.
		private static readonly Dictionary<string, string> cmmcLevel2BadFollowups = new Dictionary<string, string>
		{
			{ "IA008Partial", "Remote and privileged users only" }, { "IA008Neither", "Neither of the above" },
			{ "SC003Partial", "Partially FIPS validated" }, { "SC003NotFipsValidated", "Not FIPS validated" },
			{ "SC003NoCrypto", "CUI not protected by cryptography" }, { "SC003None", "None of the above" }
		};

		/// <summary>
		/// Title, question, practice and reference of a CMMC worksheet topic. The builders name a
		/// topic "title - CMMC Ctrl: AC.2.005 - practice. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.9)"
		/// and hold the question in its instructions; the reference becomes "AC.2.005: practice.
		/// (NIST ...)". A missing topic gives nulls.
		/// </summary>
		private static string[] CmmcLevel2TopicText(Survey.Model.Survey worksheet, string topicId)
		{
			// Only the first topic or follow-up topic with this id is used, and any later
			// duplicates are ignored.
			Survey.Model.Topic topic = SurveyHelper.GetTopicOrFollowupTopicWithId(worksheet, topicId).FirstOrDefault();
			// A missing topic gives an array of four nulls rather than null. Callers can index it
			// without a check, but they then pass null texts on to the helpers.
			if (topic == null) return new string[4];
			// A null name is treated as empty, so the marker search below simply fails instead of
			// throwing.
			string name = topic.Name ?? "";
			// For the name "Title - CMMC Ctrl: AC.2.005 - Practice. (NIST 800-171 Rev. 2 Ctrl Ref:
			// 3.1.9)", ctrl is the index of the marker that follows "Title".
			int ctrl = name.IndexOf(" - CMMC Ctrl: ");
			// Without the marker the whole name becomes the title, the instructions are still
			// returned as the question, and practice and reference are null.
			if (ctrl < 0) return new[] { name, topic.Instructions, null, null };
			// In the example, reference becomes "AC.2.005 - Practice. (NIST 800-171 Rev. 2 Ctrl
			// Ref: 3.1.9)".
			string reference = name.Substring(ctrl + " - CMMC Ctrl: ".Length);
			// dash finds the first " - " after the control code, so a practice text that itself
			// contains " - " keeps that part.
			int dash = reference.IndexOf(" - ");
			// In the example, practice becomes "Practice. (NIST ...)". Without a dash, the whole
			// reference is treated as the practice.
			string practice = dash < 0 ? reference : reference.Substring(dash + 3);
			// The NIST note is cut only from the practice slot, so the example returns "Practice."
			// there.
			int nist = practice.IndexOf(" (NIST");
			// The reference joins the code with the uncut practice, giving "AC.2.005: Practice.
			// (NIST ...)". Without a dash, the reference is returned unchanged.
			return new[] { name.Substring(0, ctrl), topic.Instructions, nist < 0 ? practice : practice.Substring(0, nist),
				dash < 0 ? reference : reference.Substring(0, dash) + ": " + practice };
		}

		/// <summary>
		/// Level 3 counterpart of HasIssueLevel2. Here every type is a switch case that names its
		/// family worksheet, topic id, helper, three scores and the texts it writes. Unlike level
		/// 2, the follow-up cases read the family worksheet and receive no compensating control
		/// survey. Types without a case leave issueDetail as passed in. The result is true only
		/// when issueDetail.Score ends above zero.
		/// </summary>
		public static bool HasIssueLevel3(ref CmmcIssueDetail issueDetail, AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<IssueDetail> networkIssues, List<IssueDetail> securityIssues, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, CmmcIssueDetail oldIssueDetail = null, bool dontMitigate = false, bool forCmmcSnapshot = false, bool hasModifiedLogic = false)
		{
			// The modified logic detects the issue unmitigated; the caller applies the worksheet.
			dontMitigate |= hasModifiedLogic;
			// Snapshot runs skip detection for types outside cmmcLevel3SnapshotReportWhitelist.
			// issueDetail is untouched and the answer is false, whatever score the detail already
			// holds.
			if (forCmmcSnapshot)
			{
				// Don't even bother with issue detection if it's not one of the
				// ones that we're going to show in the snapshot
				if (!cmmcLevel3SnapshotReportWhitelist.Contains(issueDetail.IssueLevel3Type)) return false;
            }

            // oldIssues is gathered before the level check and before the switch. It matters only
            // to the InsecureWifi and LeakedProtocols cases, which keep earlier entries that are
            // not reported again.
            List<string> oldIssues = new List<string>();
            
            // Without an old detail the list stays empty and nothing is carried forward.
            if (oldIssueDetail != null)
            {
                // Runs are walked in document order, and every Text piece becomes one entry. One
                // run holding several text pieces therefore gives several entries.
                foreach (Run r in oldIssueDetail.AdditionalInformationRuns)
                {
                    RunContentCollection textContents = r.Content;
                    foreach (IRunContent content in textContents)
                    {
                        // Only Word Text content is taken; every other kind of run content is
                        // skipped.
                        if (content is Independentsoft.Office.Word.Text)
                        {
                            Independentsoft.Office.Word.Text text = (Independentsoft.Office.Word.Text)content;
                            oldIssues.Add(text.Value);
                        }
                    }
                }
            }
            
			// Every lookup keeps the first survey with exactly that title and is null when it is
			// not loaded. A case whose worksheet is null passes the null on to its helper.
			Survey.Model.Survey externalServicesMigrationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "External Port Use Worksheet").FirstOrDefault();
            Survey.Model.Survey antivirusVerificationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "Antivirus Verification Worksheet").FirstOrDefault();
            Survey.Model.Survey userAccessReviewSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "User Access Review Worksheet").FirstOrDefault();
            Survey.Model.Survey assetInventorySurvey = SurveyHelper.GetSurveysWithTitle(surveys, "Asset Inventory Worksheet").FirstOrDefault();
            Survey.Model.Survey applicationInventorySurvey = SurveyHelper.GetSurveysWithTitle(surveys, "Application Inventory Worksheet").FirstOrDefault();
            Survey.Model.Survey externalInformationSystemSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "External Information System Worksheet").FirstOrDefault();
            // The CMMC family worksheets feed the switch. Each case must pass the worksheet whose
            // family matches the prefix of its topic id, e.g. AC010 uses the Access Control
            // worksheet and SC003 the System and Communications Protection worksheet.
            Survey.Model.Survey assessmentSurveyCmmcAccessControl = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Access Control Worksheet").FirstOrDefault();
            Survey.Model.Survey assessmentSurveyCmmcAssetManagement = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Asset Management Worksheet").FirstOrDefault();
            Survey.Model.Survey assessmentSurveyCmmcAuditAndAccountability = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Audit and Accountability Worksheet").FirstOrDefault();
            Survey.Model.Survey assessmentSurveyCmmcAwarenessAndTraining = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Awareness and Training Worksheet").FirstOrDefault();
            Survey.Model.Survey assessmentSurveyCmmcConfigurationManagement = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Configuration Management Worksheet").FirstOrDefault();
            Survey.Model.Survey assessmentSurveyCmmcIdentificationAndAuthentication = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Identification and Authentication Worksheet").FirstOrDefault();
            Survey.Model.Survey assessmentSurveyCmmcIncidentResponse = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Incident Response Worksheet").FirstOrDefault();
            Survey.Model.Survey assessmentSurveyCmmcMaintenance = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Maintenance Worksheet").FirstOrDefault();
            Survey.Model.Survey assessmentSurveyCmmcMediaProtection = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Media Protection Worksheet").FirstOrDefault();
            Survey.Model.Survey assessmentSurveyCmmcPersonnelSecurity = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Personnel Security Worksheet").FirstOrDefault();
            Survey.Model.Survey assessmentSurveyCmmcPhysicalProtection = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Physical Protection Worksheet").FirstOrDefault();
            Survey.Model.Survey assessmentSurveyCmmcRecovery = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Recovery Worksheet").FirstOrDefault();
            Survey.Model.Survey assessmentSurveyCmmcRiskManagement = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Risk Management Worksheet").FirstOrDefault();
            Survey.Model.Survey assessmentSurveyCmmcSecurityAssessment = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Security Assessment Worksheet").FirstOrDefault();
            Survey.Model.Survey assessmentSurveyCmmcSituationalAwareness = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Situational Awareness Worksheet").FirstOrDefault();
            Survey.Model.Survey assessmentSurveyCmmcSystemAndCommunications =
                SurveyHelper.GetSurveysWithTitle(surveys, "CMMC System and Communications Protection Worksheet").FirstOrDefault();
            Survey.Model.Survey assessmentSurveyCmmcSystemAndInformation = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC System and Information Integrity Worksheet").FirstOrDefault();
            // compSurvey reaches only the ResponseIsNo cases and the protocol leakage case; the
            // planned and follow-up cases never see it.
            Survey.Model.Survey compSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();

            // If the audit failure and warning items weren't passed in, just set them to empty (for instance if Post Assessment Interview Report is being generated.)
            if (badItemsDetailsWithoutMitigated == null) badItemsDetailsWithoutMitigated = new List<string>();
            // As in level 2, the replacement lists are local. Entries the helpers add to them
            // never reach a caller that passed null.
            if (mitigatedItemsDetails == null) mitigatedItemsDetails = new List<string>();

            // The level gate comes after the survey lookups and the gathering of oldIssues. Below
            // level 3 that work is done but issueDetail stays untouched and the answer is false.
            int maxLevel = CMMCAssessorChecklist.CalculateMaxLevel(surveys);
            if (maxLevel < 3) return false;

            // The switch has no default. A type without a case, including the ones an enum change
            // adds, falls through with issueDetail unchanged, and the result then depends on the
            // score it already had.
            switch (issueDetail.IssueLevel3Type)
            {
                // Topic AC010 on the Access Control worksheet, checked against the answer string
                // from GetCMMCNoString(). compSurvey is passed, unlike in the planned cases. The
                // code string equals the member name, and the planned AC010 case below repeats the
                // same title, issue and reference word for word.
                case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC010:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoAC010",
						assessmentSurveyCmmcAccessControl, "AC010", GetCMMCNoString(),
						80, 80, 80,
						"Separation of duties principle not implemented",
						"The Separation of Duties Principle is not employed by the company.",
						"Implement the controls necessary to limit access to specific functions and privileged accounts in accordance with this control requirement.",
						"AC.3.017: Separate the duties of individuals to reduce the risk of malevolent activity without collusion. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.4)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Topic AC011 carries practice AC.3.018. Topic numbers and practice numbers do not
				// run together, so neither can be derived from the other and both are written out
				// in each case.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC011:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoAC011",
						assessmentSurveyCmmcAccessControl, "AC011", GetCMMCNoString(),
						80, 80, 80,
						"Unrestricted or unrecorded access to privileged functions",
						"The company does not have a mechanism in place to limit privileged function execution to privileged users or capture execution of privileged functions in audit logs.",
						"Implement a mechanism to limit privileged function execution to privileged users and record the access and execution of privileged functions in audit logs.",
						"AC.3.018: Prevent non-privileged users from executing privileged functions and capture the execution of such functions in audit logs. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.7)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// AC012 maps to AC.3.019 and NIST 3.1.11. The planned AC012 case repeats this
				// title, issue and reference verbatim, so a change to the wording here should also
				// be made there.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC012:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoAC012",
						assessmentSurveyCmmcAccessControl, "AC012", GetCMMCNoString(),
						80, 80, 80,
						"Automatic session termination not implemented",
						"The company does not enable termination of information system users sessions after a defined condition.",
						"Implement a mechanism to terminate (automatically) a user session after a defined condition in accordance with this control requirement.",
						"AC.3.019: Terminate (automatically) user sessions after a defined condition. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.11)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// AC013 maps to AC.3.020, the control of mobile device connections. It is scored
				// 80, 80, 80 as in the neighbouring ResponseIsNo cases.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC013:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoAC013",
						assessmentSurveyCmmcAccessControl, "AC013", GetCMMCNoString(),
						80, 80, 80,
						"Access control for mobile devices not implemented",
						"The company does not control connections of mobile devices.",
						"Implement a mechanism to control mobile device access to the information system in accordance with this control requirement.",
						"AC.3.020: Control connection of mobile devices. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.18)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// AC016 carries AC.3.014, a lower practice number than AC010's AC.3.017. Practice
				// order on this worksheet does not follow topic order.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC016:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoAC016",
						assessmentSurveyCmmcAccessControl, "AC016", GetCMMCNoString(),
						80, 80, 80,
						"Protection of confidentiality and integrity using encryption during remote access not implemented",
						"The company has not implemented an encryption mechanism to protect confidentiality and integrity during remote access.",
						"Implement an encryption mechanism to protect confidentiality and integrity during remote access use in accordance with this control requirement.",
						"AC.3.014: Employ cryptographic mechanisms to protect the confidentiality of remote access sessions. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.13)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// AC017 maps to AC.3.021 and NIST 3.1.15, covering remote execution of privileged
				// commands and remote access to security-relevant information.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC017:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoAC017",
						assessmentSurveyCmmcAccessControl, "AC017", GetCMMCNoString(),
						80, 80, 80,
						"Mechanisms to authorize remote execution of privileged commands not implemented",
						"The company has not implemented a mechanism to control the authorization remote execution of privileged commands and remote access to security-relevant information.",
						"Implement a mechanism to control the authorization remote execution of privileged commands and remote access to security-relevant information in accordance with this control requirement.",
						"AC.3.021: Authorize remote execution of privileged commands and remote access to security-relevant information. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.15)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// AC021 maps to AC.3.022 and NIST 3.1.19, the encryption of CUI on mobile devices.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC021:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoAC021",
						assessmentSurveyCmmcAccessControl, "AC021", GetCMMCNoString(),
						80, 80, 80,
						"Encryption of CUI on mobile devices not implemented",
						"The company does not have a mechanism to encrypt CUI on mobile devices.",
						"Implement a mechanism to encrypt CUI on mobile devices in accordance with this control requirement.",
						"AC.3.022: Encrypt CUI on mobile devices and mobile computing platforms. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.19)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// AC022 carries AC.3.012, the same reference the InsecureWifi case sets. A
				// wireless finding can therefore come both from this worksheet answer and from the
				// scans.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC022:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoAC022",
						assessmentSurveyCmmcAccessControl, "AC022", GetCMMCNoString(),
						80, 80, 80,
						"Wireless access not protected with authentication and encryption",
						"The company has not implemented the mechanisms necessary to protect wireless access with authentication and encryption.",
						"Implement the necessary mechanisms to protect wireless access with authentication and encryption.",
						"AC.3.012: Protect wireless access using authentication and encryption. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.17)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// Planned twin of AC010: same worksheet and topic, but no compSurvey and no answer
				// string. The recommendation slot gets the fixed lead-in ending "Plan to Meet
				// Requirement: " instead of a remedy sentence.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC010:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC010",
						assessmentSurveyCmmcAccessControl, "AC010",
						80, 80, 80,
						"Separation of duties principle not implemented",
						"The Separation of Duties Principle is not employed by the company.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"AC.3.017: Separate the duties of individuals to reduce the risk of malevolent activity without collusion. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.4)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of AC011. Title, issue and reference match the ResponseIsNo AC011
				// case; only the recommendation slot differs.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC011:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC011",
						assessmentSurveyCmmcAccessControl, "AC011",
						80, 80, 80,
						"Unrestricted or unrecorded access to privileged functions",
						"The company does not have a mechanism in place to limit privileged function execution to privileged users or capture execution of privileged functions in audit logs.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"AC.3.018: Prevent non-privileged users from executing privileged functions and capture the execution of such functions in audit logs. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.7)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of AC012. The helper reads the same AC012 topic that the
				// ResponseIsNo case reads.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC012:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC012",
						assessmentSurveyCmmcAccessControl, "AC012",
						80, 80, 80,
						"Automatic session termination not implemented",
						"The company does not enable termination of information system users sessions after a defined condition.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"AC.3.019: Terminate (automatically) user sessions after a defined condition. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.11)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of AC013, with practice AC.3.020 and the shared lead-in text as
				// recommendation.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC013:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC013",
						assessmentSurveyCmmcAccessControl, "AC013",
						80, 80, 80,
						"Access control for mobile devices not implemented",
						"The company does not control connections of mobile devices.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"AC.3.020: Control connection of mobile devices. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.18)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of AC016. The reference stays AC.3.014 even though the topic is
				// AC016.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC016:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC016",
						assessmentSurveyCmmcAccessControl, "AC016",
						80, 80, 80,
						"Protection of confidentiality and integrity using encryption during remote access not implemented",
						"The company has not implemented an encryption mechanism to protect confidentiality and integrity during remote access.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"AC.3.014: Employ cryptographic mechanisms to protect the confidentiality of remote access sessions. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.13)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of AC017. The issue text repeats the ResponseIsNo wording exactly.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC017:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC017",
						assessmentSurveyCmmcAccessControl, "AC017",
						80, 80, 80,
						"Mechanisms to authorize remote execution of privileged commands not implemented",
						"The company has not implemented a mechanism to control the authorization remote execution of privileged commands and remote access to security-relevant information.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"AC.3.021: Authorize remote execution of privileged commands and remote access to security-relevant information. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.15)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of AC021, for CUI encryption on mobile devices under AC.3.022.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC021:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC021",
						assessmentSurveyCmmcAccessControl, "AC021",
						80, 80, 80,
						"Encryption of CUI on mobile devices not implemented",
						"The company does not have a mechanism to encrypt CUI on mobile devices.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"AC.3.022: Encrypt CUI on mobile devices and mobile computing platforms. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.19)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// Planned twin of AC022. It shares AC.3.012 with both the ResponseIsNo case and
				// the InsecureWifi case.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC022:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC022",
						assessmentSurveyCmmcAccessControl, "AC022",
						80, 80, 80,
						"Wireless access not protected with authentication and encryption",
						"The company has not implemented the mechanisms necessary to protect wireless access with authentication and encryption.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"AC.3.012: Protect wireless access using authentication and encryption. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.17)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// AM001 is the only Asset Management topic handled here. Its reference AM.3.036
				// has no NIST clause, unlike most Access Control references.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAM001:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoAM001",
						assessmentSurveyCmmcAssetManagement, "AM001", GetCMMCNoString(),
						80, 80, 80,
						"CUI handling procedures do not conform with DoD CUI handling instructions",
						"The company has not established CUI handling procedures as specified by DoD CUI handling instructions.",
						"Establish CUI handling procedures as specified by DoD CUI handling instructions in accordance with the control requirement.",
						"AM.3.036: Define procedures for the handling of CUI data.",
						mitigatedItemsDetails, dontMitigate);
					break;
				// Planned twin of AM001, on the Asset Management worksheet and with the same
				// reference without a NIST clause.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAM001:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedAM001",
						assessmentSurveyCmmcAssetManagement, "AM001",
						80, 80, 80,
						"CUI handling procedures do not conform with DoD CUI handling instructions",
						"The company has not established CUI handling procedures as specified by DoD CUI handling instructions.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"AM.3.036: Define procedures for the handling of CUI data.",
						mitigatedItemsDetails, dontMitigate);
					break;
				// AU002 on the Audit and Accountability worksheet maps to AU.3.045 and NIST 3.3.3,
				// the review and update of logged events.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU002:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoAU002",
						assessmentSurveyCmmcAuditAndAccountability, "AU002", GetCMMCNoString(),
						80, 80, 80,
						"Audit log reviews and updates not performed",
						"The company does not review and update logged events to ensure logged events are relevant to ongoing security requirements.",
						"Implement practices necessary to review and update logged events to ensure logged event types meets ongoing security requirements.",
						"AU.3.045: Review and update logged events. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.3.3)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// AU003 maps to AU.3.046, alerting on audit logging failure, and is scored 80 on
				// all three values.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU003:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoAU003",
						assessmentSurveyCmmcAuditAndAccountability, "AU003", GetCMMCNoString(),
						80, 80, 80,
						"Audit log failure alerting not implemented",
						"The company has not implemented the necessary mechanism to alert upon audit log failure.",
						"Implement the necessary mechanism to alert upon audit log failure in accordance with this requirement.",
						"AU.3.046: Alert in the event of an audit logging process failure. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.3.4)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// AU006 maps to AU.3.048. Its reference has no NIST clause, while the AU topics
				// around it carry one.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU006:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoAU006",
						assessmentSurveyCmmcAuditAndAccountability, "AU006", GetCMMCNoString(),
						80, 80, 80,
						"Audit logs not collected and stored in central repositories",
						"The company has not implemented practices or mechanisms that collect and store audit information into central repositories.",
						"Implement the necessary practices and mechanisms to collect and store audit information into central repositories in accordance with this control requirement.",
						"AU.3.048: Collect audit information (e.g., logs) into one or more central repositories.",
						mitigatedItemsDetails, dontMitigate);
					break;

				// AU007 maps to AU.3.049 and NIST 3.3.8, the protection of audit information and
				// audit tools.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU007:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoAU007",
						assessmentSurveyCmmcAuditAndAccountability, "AU007", GetCMMCNoString(),
						80, 80, 80,
						"Audit information and audit tools not protected",
						"The company has not implemented the necessary mechanism to audit information and audit tools from unauthorized access, modification, or deletion.",
						"Implement the controls necessary to protect audit information and audit tools from unauthorized access, modification, or deletion in accordance with this control requirement.",
						"AU.3.049: Protect audit information and audit logging tools from unauthorized access, modification, and deletion. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.3.8)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// AU008 maps to AU.3.050 and NIST 3.3.9, limiting audit management to a subset of
				// privileged users.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU008:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoAU008",
						assessmentSurveyCmmcAuditAndAccountability, "AU008", GetCMMCNoString(),
						80, 80, 80,
						"Access to the management of audit log functionality not limited",
						"The company has not implemented practices or mechanisms that limit access to audit functionality to a subset of privileged users.",
						"Implement practices or mechanisms that limit access to audit functionality to a subset of privileged users in accordance with this control requirement.",
						"AU.3.050: Limit management of audit logging functionality to a subset of privileged users. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.3.9)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// AU010 maps to AU.3.051 and NIST 3.3.5. AU009 has no case here, so the topic
				// numbers have a gap.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU010:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoAU010",
						assessmentSurveyCmmcAuditAndAccountability, "AU010", GetCMMCNoString(),
						80, 80, 80,
						"Mechanisms to automate unusual behavior investigation and response not implemented",
						"The company has not implemented the necessary mechanisms to integrate and automate audit review, analysis, and reporting of unusual activity.",
						"Implement the necessary mechanisms to integrate and automate audit review, analysis, and reporting of unusual activity in accordance with this control requirement.",
						"AU.3.051: Correlate audit record review, analysis, and reporting processes for investigation and response to indications of unlawful, unauthorized, suspicious, or unusual activity. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.3.5)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// AU011 maps to AU.3.052 and NIST 3.3.6, audit reduction and on-demand reporting.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU011:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoAU011",
						assessmentSurveyCmmcAuditAndAccountability, "AU011", GetCMMCNoString(),
						80, 80, 80,
						"Mechanisms to support on demand analysis and audit reporting not implemented",
						"The company does not have the necessary mechanisms in place to provide audit reduction and report generation to support on-demand analysis and reporting.",
						"Implement mechanisms to provide audit reduction and report generation to support on-demand analysis and reporting in accordance with this control requirement.",
						"AU.3.052: Provide audit record reduction and report generation to support on-demand analysis and reporting. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.3.6)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// Planned twin of AU002. Like every planned case it passes the family worksheet
				// but no compensating control survey.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU002:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU002",
						assessmentSurveyCmmcAuditAndAccountability, "AU002",
						80, 80, 80,
						"Audit log reviews and updates not performed",
						"The company does not review and update logged events to ensure logged events are relevant to ongoing security requirements.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"AU.3.045: Review and update logged events. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.3.3)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of AU003, with the shared lead-in text as recommendation.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU003:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU003",
						assessmentSurveyCmmcAuditAndAccountability, "AU003",
						80, 80, 80,
						"Audit log failure alerting not implemented",
						"The company has not implemented the necessary mechanism to alert upon audit log failure.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"AU.3.046: Alert in the event of an audit logging process failure. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.3.4)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of AU006, which keeps the reference without a NIST clause.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU006:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU006",
						assessmentSurveyCmmcAuditAndAccountability, "AU006",
						80, 80, 80,
						"Audit logs not collected and stored in central repositories",
						"The company has not implemented practices or mechanisms that collect and store audit information into central repositories.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"AU.3.048: Collect audit information (e.g., logs) into one or more central repositories.",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of AU007. Title and issue text match the ResponseIsNo AU007 case
				// exactly.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU007:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU007",
						assessmentSurveyCmmcAuditAndAccountability, "AU007",
						80, 80, 80,
						"Audit information and audit tools not protected",
						"The company has not implemented the necessary mechanism to audit information and audit tools from unauthorized access, modification, or deletion.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"AU.3.049: Protect audit information and audit logging tools from unauthorized access, modification, and deletion. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.3.8)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of AU008, for the limit on audit management to privileged users.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU008:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU008",
						assessmentSurveyCmmcAuditAndAccountability, "AU008",
						80, 80, 80,
						"Access to the management of audit log functionality not limited",
						"The company has not implemented practices or mechanisms that limit access to audit functionality to a subset of privileged users.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"AU.3.050: Limit management of audit logging functionality to a subset of privileged users. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.3.9)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of AU010, with reference AU.3.051.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU010:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU010",
						assessmentSurveyCmmcAuditAndAccountability, "AU010",
						80, 80, 80,
						"Mechanisms to automate unusual behavior investigation and response not implemented",
						"The company has not implemented the necessary mechanisms to integrate and automate audit review, analysis, and reporting of unusual activity.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"AU.3.051: Correlate audit record review, analysis, and reporting processes for investigation and response to indications of unlawful, unauthorized, suspicious, or unusual activity. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.3.5)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of AU011, the last Audit and Accountability case.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU011:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU011",
						assessmentSurveyCmmcAuditAndAccountability, "AU011",
						80, 80, 80,
						"Mechanisms to support on demand analysis and audit reporting not implemented",
						"The company does not have the necessary mechanisms in place to provide audit reduction and report generation to support on-demand analysis and reporting.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"AU.3.052: Provide audit record reduction and report generation to support on-demand analysis and reporting. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.3.6)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// AT002 is the only Awareness and Training topic here, mapping to AT.3.058 and
				// NIST 3.2.3 for insider threat awareness.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAT002:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoAT002",
						assessmentSurveyCmmcAwarenessAndTraining, "AT002", GetCMMCNoString(),
						80, 80, 80, "Insider threat detection awareness training not implemented",
						"The company has not implemented insider threat detection and awareness training for managers, system administrators, and system users.",
						"Implement insider threat detection awareness training for managers, system administrators, and system users.",
						"AT.3.058: Provide security awareness training on recognizing and reporting potential indicators of insider threat. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.2.3)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// Planned twin of AT002. Its title and issue text match the ResponseIsNo case word
				// for word.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAT002:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedAT002",
						assessmentSurveyCmmcAwarenessAndTraining, "AT002",
						80, 80, 80, "Insider threat detection awareness training not implemented",
						"The company has not implemented insider threat detection and awareness training for managers, system administrators, and system users.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"AT.3.058: Provide security awareness training on recognizing and reporting potential indicators of insider threat. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.2.3)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// CM007 on the Configuration Management worksheet maps to CM.3.067 and NIST 3.4.5.
				// The issue sentence here has no closing full stop, and the planned twin repeats
				// it.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM007:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoCM007",
						assessmentSurveyCmmcConfigurationManagement, "CM007", GetCMMCNoString(),
						80, 80, 80,
						"Physical and logical access restrictions not enforced during changes to organizational systems",
						"The company has not implemented the practices necessary to define, document, approve, and enforce physical and logical access restrictions associated with changes to organizational systems",
						"Implement practices to define, document, approve, and enforce physical and logical access restrictions associated with changes to organizational systems in accordance with this control requirement.",
						"CM.3.067: Define, document, approve, and enforce physical and logical access restrictions associated with changes to organizational systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.4.5)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// CM008 maps to CM.3.068 and NIST 3.4.7, the restriction of nonessential programs,
				// ports, protocols and services.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM008:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoCM008",
						assessmentSurveyCmmcConfigurationManagement, "CM008", GetCMMCNoString(),
						80, 80, 80,
						"Use of nonessential programs, functions, ports, protocols, and services not controlled or restricted",
						"The company has not implemented the necessary mechanisms to restrict, disable, and prevent the use of nonessential programs, functions, ports, protocols, and services.",
						"Implement the necessary mechanisms to restrict, disable, and prevent the use of nonessential programs, functions, ports, protocols, and services in accordance with this control requirement.",
						"CM.3.068: Restrict, disable, or prevent the use of nonessential programs, functions, ports, protocols, and services. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.4.7)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// CM009 maps to CM.3.069 and NIST 3.4.8, deny-by-exception or permit-by-exception
				// software execution.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM009:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoCM009",
						assessmentSurveyCmmcConfigurationManagement, "CM009", GetCMMCNoString(),
						80, 80, 80,
						"Policies to deny and allow software application execution not implemented",
						"The company has not implemented policies to prevent unauthorized software execution and to allow execution of authorized software in accordance with this control requirement.",
						"Implement policies to deny unauthorized software execution and to permit execution of authorized software.",
						"CM.3.069: Apply deny-by-exception (blacklisting) policy to prevent the use of unauthorized software or deny-all, permit-by-exception (whitelisting) policy to allow the execution of authorized software. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.4.8)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// Planned twin of CM007. It reads the same Configuration Management topic, without
				// the compensating control survey.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedCM007:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedCM007",
						assessmentSurveyCmmcConfigurationManagement, "CM007",
						0, 80, 80,
						"Physical and logical access restrictions not enforced during changes to organizational systems",
						"The company has not implemented the practices necessary to define, document, approve, and enforce physical and logical access restrictions associated with changes to organizational systems",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"CM.3.067: Define, document, approve, and enforce physical and logical access restrictions associated with changes to organizational systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.4.5)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of CM008, with the shared lead-in text as recommendation.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedCM008:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedCM008",
						assessmentSurveyCmmcConfigurationManagement, "CM008",
						80, 80, 80,
						"Use of nonessential programs, functions, ports, protocols, and services not controlled or restricted",
						"The company has not implemented the necessary mechanisms to restrict, disable, and prevent the use of nonessential programs, functions, ports, protocols, and services.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"CM.3.068: Restrict, disable, or prevent the use of nonessential programs, functions, ports, protocols, and services. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.4.7)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of CM009, with the same reference CM.3.069.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedCM009:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedCM009",
						assessmentSurveyCmmcConfigurationManagement, "CM009",
						80, 80, 80,
						"Policies to deny and allow software application execution not implemented",
						"The company has not implemented policies to prevent unauthorized software execution and to allow execution of authorized software in accordance with this control requirement.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"CM.3.069: Apply deny-by-exception (blacklisting) policy to prevent the use of unauthorized software or deny-all, permit-by-exception (whitelisting) policy to allow the execution of authorized software. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.4.8)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// IA008 on the Identification and Authentication worksheet maps to IA.3.083. The
				// same topic is also read by the two IA008 follow-up cases near the end of the
				// switch.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA008:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoIA008",
						assessmentSurveyCmmcIdentificationAndAuthentication, "IA008", GetCMMCNoString(),
						80, 80, 80,
						"Multifactor authentication for local and network access not implemented",
						"The company has not implemented multifactor authentication for local and network access to privileged accounts and network access to non-privileged accounts.",
						"Implement multifactor authentication for local and network access to privileged accounts and network access to non-privileged accounts in accordance with this control requirement.",
						"IA.3.083: Use multifactor authentication for local and network access to privileged accounts and for network access to non-privileged accounts. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.5.3)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// IA009 maps to IA.3.084 and NIST 3.5.4, replay-resistant authentication.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA009:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoIA009",
						assessmentSurveyCmmcIdentificationAndAuthentication, "IA009", GetCMMCNoString(),
						80, 80, 80,
						"Replay-resistant authentication for local and network access not implemented",
						"The company has not implemented replay-resistant authentication for local and network access to privileged accounts and network access to non-privileged accounts.",
						"Implement replay-resistant authentication for local and network access to privileged accounts and network access to non-privileged accounts in accordance with this control requirement.",
						"IA.3.084: Employ replay-resistant authentication mechanisms for network access to privileged and non-privileged accounts. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.5.4)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// IA010 maps to IA.3.085 and NIST 3.5.5, preventing the reuse of identifiers for a
				// defined period.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA010:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoIA010",
						assessmentSurveyCmmcIdentificationAndAuthentication, "IA010", GetCMMCNoString(),
						80, 80, 80,
						"Reuse of user and device identifiers not prevented for a defined period",
						"The company has not implemented practices or mechanisms to prevent the reuse of user and device identifiers for a defined period.",
						"Implement practices or mechanisms to prevent the reuse of user and device identifiers for a defined period in accordance with this control requirement.",
						"IA.3.085: Prevent the reuse of identifiers for a defined period. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.5.5)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// IA011 maps to IA.3.086 and NIST 3.5.6, disabling identifiers after a period of
				// inactivity.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA011:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoIA011",
						assessmentSurveyCmmcIdentificationAndAuthentication, "IA011", GetCMMCNoString(),
						80, 80, 80,
						"Inactive user and device identifiers are not disabled after a period of inactivity",
						"The company has not implemented practices or mechanisms to disable inactive user and device identifiers after a defined period of inactivity.",
						"Implement practices or mechanisms to disable inactive user and device identifiers after a defined period of inactivity in accordance with this control requirement.",
						"IA.3.086: Disable identifiers after a defined period of inactivity. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.5.6)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// Planned twin of IA008. It shares IA.3.083 with the ResponseIsNo case and with
				// both IA008 follow-up cases.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedIA008:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedIA008",
						assessmentSurveyCmmcIdentificationAndAuthentication, "IA008",
						80, 80, 80,
						"Multifactor authentication for local and network access not implemented",
						"The company has not implemented multifactor authentication for local and network access to privileged accounts and network access to non-privileged accounts.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"IA.3.083: Use multifactor authentication for local and network access to privileged accounts and for network access to non-privileged accounts. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.5.3)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of IA009, for replay-resistant authentication.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedIA009:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedIA009",
						assessmentSurveyCmmcIdentificationAndAuthentication, "IA009",
						80, 80, 80,
						"Replay-resistant authentication for local and network access not implemented",
						"The company has not implemented replay-resistant authentication for local and network access to privileged accounts and network access to non-privileged accounts.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"IA.3.084: Employ replay-resistant authentication mechanisms for network access to privileged and non-privileged accounts. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.5.4)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of IA010, with the same reference IA.3.085.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedIA010:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedIA010",
						assessmentSurveyCmmcIdentificationAndAuthentication, "IA010",
						80, 80, 80,
						"Reuse of user and device identifiers not prevented for a defined period",
						"The company has not implemented practices or mechanisms to prevent the reuse of user and device identifiers for a defined period.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"IA.3.085: Prevent the reuse of identifiers for a defined period. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.5.5)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of IA011, the last Identification and Authentication case.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedIA011:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedIA011",
						assessmentSurveyCmmcIdentificationAndAuthentication, "IA011",
						80, 80, 80,
						"Inactive user and device identifiers are not disabled after a period of inactivity",
						"The company has not implemented practices or mechanisms to disable inactive user and device identifiers after a defined period of inactivity.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"IA.3.086: Disable identifiers after a defined period of inactivity. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.5.6)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// IR005 on the Incident Response worksheet maps to IR.3.098 and NIST 3.6.2,
				// tracking and reporting incidents.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIR005:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoIR005",
						assessmentSurveyCmmcIncidentResponse, "IR005", GetCMMCNoString(),
						80, 80, 80,
						"Incidents are not tracked, documented, and reported",
						"The company has not implemented the necessary practices to track, document, and report incidents to officials and/or authorities internal or external to the organization.",
						"Implement the necessary practices to track, document, and report incidents to officials and/or authorities internal or external to the organization in accordance with this control requirement.",
						"IR.3.098: Track, document, and report incidents to designated officials and/or authorities both internal and external to the organization. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.6.2)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// IR007 maps to IR.3.099 and NIST 3.6.3. IR006 has no case here.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIR007:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoIR007",
						assessmentSurveyCmmcIncidentResponse, "IR007", GetCMMCNoString(),
						80, 80, 80,
						"Testing of the organizational incident response capability is not implemented",
						"The company has not implemented the necessary practices to test organizational incident response capability.",
						"Implement the necessary practices to test organizational incident response capability in accordance with this control requirement.",
						"IR.3.099: Test the organizational incident response capability. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.6.3)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// Planned twin of IR005, with the shared lead-in text in place of a
				// recommendation.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedIR005:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedIR005",
						assessmentSurveyCmmcIncidentResponse, "IR005",
						80, 80, 80,
						"Incidents are not tracked, documented, and reported",
						"The company has not implemented the necessary practices to track, document, and report incidents to officials and/or authorities internal or external to the organization.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"IR.3.098: Track, document, and report incidents to designated officials and/or authorities both internal and external to the organization. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.6.2)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of IR007, for the testing of incident response capability.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedIR007:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedIR007",
						assessmentSurveyCmmcIncidentResponse, "IR007",
						80, 80, 80,
						"Testing of the organizational incident response capability is not implemented",
						"The company has not implemented the necessary practices to test organizational incident response capability.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"IR.3.099: Test the organizational incident response capability. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.6.3)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// MA005 on the Maintenance worksheet maps to MA.3.115 and NIST 3.7.3, sanitizing
				// equipment before off-site maintenance.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMA005:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoMA005",
						assessmentSurveyCmmcMaintenance, "MA005", GetCMMCNoString(),
						80, 80, 80,
						"Equipment to be moved off-site not checked for any CUI prior to removal",
						"The company has not implemented the necessary practices to ensure that equipment that is to be moved off-site for maintenance is checked for CUI and sanitized before removal.",
						"Implement the necessary practices and controls necessary to ensure that equipment that is to be moved off-site for maintenance is checked for CUI and sanitized before removal in accordance with this control requirement.",
						"MA.3.115: Ensure equipment removed for off-site maintenance is sanitized of any CUI. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.7.3)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// MA006 maps to MA.3.116 and NIST 3.7.4, checking diagnostic media for malicious
				// code.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMA006:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoMA006",
						assessmentSurveyCmmcMaintenance, "MA006", GetCMMCNoString(),
						80, 80, 80,
						"Media containing diagnostic and test programs is not checked for malicious code before use",
						"The company has not implemented practices or mechanisms to check media containing diagnostic and test programs for malicious code before the media are used in the information system.",
						"Implement practices or mechanisms to check media containing diagnostic and test programs for malicious code before the media are used in the information system in accordance with this control requirement.",
						"MA.3.116: Check media containing diagnostic and test programs for malicious code before the media are used in organizational systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.7.4)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// Planned twin of MA005. Title, issue and reference match the ResponseIsNo case.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedMA005:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedMA005",
						assessmentSurveyCmmcMaintenance, "MA005",
						80, 80, 80,
						"Equipment to be moved off-site not checked for any CUI prior to removal",
						"The company has not implemented the necessary practices to ensure that equipment that is to be moved off-site for maintenance is checked for CUI and sanitized before removal.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"MA.3.115: Ensure equipment removed for off-site maintenance is sanitized of any CUI. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.7.3)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of MA006, the last Maintenance case.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedMA006:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedMA006",
						assessmentSurveyCmmcMaintenance, "MA006",
						80, 80, 80,
						"Media containing diagnostic and test programs is not checked for malicious code before use",
						"The company has not implemented practices or mechanisms to check media containing diagnostic and test programs for malicious code before the media are used in the information system.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"MA.3.116: Check media containing diagnostic and test programs for malicious code before the media are used in organizational systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.7.4)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// MP004 on the Media Protection worksheet maps to MP.3.122 and NIST 3.8.4, marking
				// media containing CUI.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP004:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoMP004",
						assessmentSurveyCmmcMediaProtection, "MP004", GetCMMCNoString(),
						80, 80, 80,
						"Media containing CUI not marked with necessary markings or distribution limitations",
						"The company has not implemented practices required to mark media with the necessary CUI markings and distribution limitations.",
						"Implement the necessary practices required to mark media with the necessary CUI markings and distribution limitations in accordance with this control requirement.",
						"MP.3.122: Mark media with necessary CUI markings and distribution limitations. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.8.4)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// MP005 maps to MP.3.123 and NIST 3.8.8. The NIST number is higher than the one
				// for MP007, because practice order differs from NIST order.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP005:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoMP005",
						assessmentSurveyCmmcMediaProtection, "MP005", GetCMMCNoString(),
						80, 80, 80,
						"Use of portable storage devices without an identifiable owner not prohibited",
						"The company has not implemented controls or practices to prohibit the use of portable storage devices that do not have an identifiable owner.",
						"Implement the necessary controls or practices to prohibit the use of portable storage devices that do not have an identifiable owner in accordance with this control requirement.",
						"MP.3.123: Prohibit the use of portable storage devices when such devices have no identifiable owner. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.8.8)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// MP007 maps to MP.3.124 and NIST 3.8.5, access to and accountability of media
				// during transport.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP007:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoMP007",
						assessmentSurveyCmmcMediaProtection, "MP007", GetCMMCNoString(),
						80, 80, 80,
						"Access to and accountability of media containing CUI not controlled during transport",
						"The company has not implemented controls to prevent access and account for access to digital media containing CUI when the media is transported outside of controlled areas.",
						"Implement the controls necessary to prevent and account for access to digital media containing CUI when the media is transported outside of controlled areas in accordance with this control requirement.",
						"MP.3.124: Control access to media containing CUI and maintain accountability for media during transport outside of controlled areas. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.8.5)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// MP008 maps to MP.3.125 and NIST 3.8.6, cryptographic protection of CUI on
				// digital media in transport.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP008:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoMP008",
						assessmentSurveyCmmcMediaProtection, "MP008", GetCMMCNoString(),
						80, 80, 80,
						"CUI not protected during transport of digital media when media is not protected by physical safeguards",
						"The company has not implemented cryptographic mechanisms to protect digital media containing CUI when the media is transported outside of locations protected by physical safeguards.",
						"Implement cryptographic mechanisms to protect digital media containing CUI when the media is transported outside of locations protected by physical safeguards in accordance with this control requirement.",
						"MP.3.125: Implement cryptographic mechanisms to protect the confidentiality of CUI stored on digital media during transport unless otherwise protected by alternative physical safeguards. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.8.6)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// Planned twin of MP004. Like the other planned cases it gets no compensating
				// control survey.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedMP004:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedMP004",
						assessmentSurveyCmmcMediaProtection, "MP004",
						80, 80, 80,
						"Media containing CUI not marked with necessary markings or distribution limitations",
						"The company has not implemented practices required to mark media with the necessary CUI markings and distribution limitations.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"MP.3.122: Mark media with necessary CUI markings and distribution limitations. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.8.4)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of MP005, for portable storage without an identifiable owner.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedMP005:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedMP005",
						assessmentSurveyCmmcMediaProtection, "MP005",
						80, 80, 80,
						"Use of portable storage devices without an identifiable owner not prohibited",
						"The company has not implemented controls or practices to prohibit the use of portable storage devices that do not have an identifiable owner.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"MP.3.123: Prohibit the use of portable storage devices when such devices have no identifiable owner. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.8.8)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of MP007, with the same reference MP.3.124.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedMP007:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedMP007",
						assessmentSurveyCmmcMediaProtection, "MP007",
						80, 80, 80,
						"Access to and accountability of media containing CUI not controlled during transport",
						"The company has not implemented controls to prevent access and account for access to digital media containing CUI when the media is transported outside of controlled areas.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"MP.3.124: Control access to media containing CUI and maintain accountability for media during transport outside of controlled areas. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.8.5)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of MP008, the last Media Protection case.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedMP008:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedMP008",
						assessmentSurveyCmmcMediaProtection, "MP008",
						80, 80, 80,
						"CUI not protected during transport of digital media when media is not protected by physical safeguards",
						"The company has not implemented cryptographic mechanisms to protect digital media containing CUI when the media is transported outside of locations protected by physical safeguards.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"MP.3.125: Implement cryptographic mechanisms to protect the confidentiality of CUI stored on digital media during transport unless otherwise protected by alternative physical safeguards. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.8.6)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// PE006 is the only Physical Protection topic here, mapping to PE.3.136 and NIST
				// 3.10.6 for alternate work sites.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoPE006:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoPE006",
						assessmentSurveyCmmcPhysicalProtection, "PE006", GetCMMCNoString(),
						80, 80, 80,
						"Safeguarding measures for CUI are not enforced at alternate work sites",
						"The company has not implemented practices and controls required to enforce safeguarding measures for CUI at alternative work sites.",
						"Implement the practices and controls necessary to enforce safeguarding measures for CUI at alternative work sites in accordance with this control requirement.",
						"PE.3.136: Enforce safeguarding measures for CUI at alternate work sites. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.10.6)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// Planned twin of PE006. It reads the same Physical Protection topic.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedPE006:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedPE006",
						assessmentSurveyCmmcPhysicalProtection, "PE006",
						80, 80, 80,
						"Safeguarding measures for CUI are not enforced at alternate work sites",
						"The company has not implemented practices and controls required to enforce safeguarding measures for CUI at alternative work sites.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"PE.3.136: Enforce safeguarding measures for CUI at alternate work sites. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.10.6)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// RE003 is the only Recovery topic here. Its reference RE.3.139 has no NIST
				// clause.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoRE003:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoRE003",
						assessmentSurveyCmmcRecovery, "RE003", GetCMMCNoString(),
						80, 80, 80,
						"Complete and Resilient Backups are not performed regularly",
						"The company has not implemented the practices and mechanisms necessary to regularly perform complete, comprehensive, and resilient backups.",
						"Establish and implement the necessary practices and mechanisms to regularly perform complete, comprehensive, and resilient backups in accordance with this control requirement.",
						"RE.3.139: Regularly perform complete, comprehensive, and resilient data backups as organizationally defined.",
						mitigatedItemsDetails, dontMitigate);
					break;
				// Planned twin of RE003, which keeps the reference without a NIST clause.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedRE003:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedRE003",
						assessmentSurveyCmmcRecovery, "RE003",
						80, 80, 80,
						"Complete and Resilient Backups are not performed regularly",
						"The company has not implemented the practices and mechanisms necessary to regularly perform complete, comprehensive, and resilient backups.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"RE.3.139: Regularly perform complete, comprehensive, and resilient data backups as organizationally defined.",
						mitigatedItemsDetails, dontMitigate);
					break;
				// RM003 on the Risk Management worksheet maps to RM.3.144, with no NIST clause.
				// The recommendation string contains a doubled space after "Implement", which
				// shows up in the report as written.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoRM003:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoRM003",
						assessmentSurveyCmmcRiskManagement, "RM003", GetCMMCNoString(),
						80, 80, 80,
						"Risks identified during periodic risk assessments are not prioritized",
						"The company does not utilize defined risk categories, risk sources, and risk measurement criteria to identify and prioritize risks during periodic risk assessments.",
						"Implement  the necessary policies and practices to utilize defined risk categories, risk sources, and risk measurement criteria in order to identify and prioritize risks during periodic risk assessments in accordance with the control requirement.",
						"RM.3.144: Periodically perform risk assessments to identify and prioritize risks according to the defined risk categories, risk sources, and risk measurement criteria.",
						mitigatedItemsDetails, dontMitigate);
					break;

				// RM005 maps to RM.3.146, risk mitigation plans, again without a NIST clause.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoRM005:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoRM005",
						assessmentSurveyCmmcRiskManagement, "RM005", GetCMMCNoString(),
						80, 80, 80,
						"Risk mitigation plans not developed and implemented",
						"The company has not developed and implemented risk mitigation plans.",
						"Develop and implement risk mitigation plans in accordance with this control requirement.",
						"RM.3.146: Develop and implement risk mitigation plans.",
						mitigatedItemsDetails, dontMitigate);
					break;

				// RM006 maps to RM.3.147, the management of non-vendor-supported products.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoRM006:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoRM006",
						assessmentSurveyCmmcRiskManagement, "RM006", GetCMMCNoString(),
						80, 80, 80,
						"Non-vendor supported products use not restricted or separately managed to reduce risk",
						"The company has not implemented practices and controls to separately manage non-vendor supported products and restrict non-supported product use to reduce risk.",
						"Implement the necessary practices and controls separately manage non-vendor support products to reduce risk in accordance with this control requirement.",
						"RM.3.147: Manage non-vendor-supported products (e.g., end of life) separately and restrict as necessary to reduce risk.",
						mitigatedItemsDetails, dontMitigate);
					break;
				// Planned twin of RM003. Only the recommendation slot differs from the
				// ResponseIsNo case.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedRM003:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedRM003",
						assessmentSurveyCmmcRiskManagement, "RM003",
						80, 80, 80,
						"Risks identified during periodic risk assessments are not prioritized",
						"The company does not utilize defined risk categories, risk sources, and risk measurement criteria to identify and prioritize risks during periodic risk assessments.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"RM.3.144: Periodically perform risk assessments to identify and prioritize risks according to the defined risk categories, risk sources, and risk measurement criteria.",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of RM005, with the same short issue sentence.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedRM005:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedRM005",
						assessmentSurveyCmmcRiskManagement, "RM005",
						80, 80, 80,
						"Risk mitigation plans not developed and implemented",
						"The company has not developed and implemented risk mitigation plans.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"RM.3.146: Develop and implement risk mitigation plans.",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of RM006, the last Risk Management case.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedRM006:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedRM006",
						assessmentSurveyCmmcRiskManagement, "RM006",
						80, 80, 80,
						"Non-vendor supported products use not restricted or separately managed to reduce risk",
						"The company has not implemented practices and controls to separately manage non-vendor supported products and restrict non-supported product use to reduce risk.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"RM.3.147: Manage non-vendor-supported products (e.g., end of life) separately and restrict as necessary to reduce risk.",
						mitigatedItemsDetails, dontMitigate);
					break;
				// CA004 on the Security Assessment worksheet maps to CA.3.161 and NIST 3.12.3, the
				// ongoing monitoring of security controls.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCA004:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoCA004",
						assessmentSurveyCmmcSecurityAssessment, "CA004", GetCMMCNoString(),
						80, 80, 80,
						"Security controls effectiveness not monitored on an ongoing basis",
						"The company does not monitor security controls on an ongoing basis to ensure the continued effectiveness of the controls.",
						"Implement the necessary practices and mechanisms to monitor security controls on an ongoing basis to ensure the continued effectiveness of the controls in accordance with this control requirement.",
						"CA.3.161: Monitor security controls on an ongoing basis to ensure the continued effectiveness of the controls. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.12.3)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// CA005 maps to CA.3.162, which has no NIST clause, for reviews of internally
				// developed software.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCA005:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoCA005",
						assessmentSurveyCmmcSecurityAssessment, "CA005", GetCMMCNoString(),
						80, 80, 80,
						"Reviews of internally developed software for risks are not performed",
						"The company has not implemented practices necessary to perform reviews of internally developed software to identify risks.",
						"Implement the practices and controls necessary to perform periodic security assessments of internally developed software to identify risks in accordance with this control requirement.",
						"CA.3.162: Employ a security assessment of enterprise software that has been developed internally, for internal use, and that has been organizationally defined as an area of risk.",
						mitigatedItemsDetails, dontMitigate);
					break;
				// Planned twin of CA004, with the shared lead-in text as recommendation.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedCA004:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedCA004",
						assessmentSurveyCmmcSecurityAssessment, "CA004",
						80, 80, 80,
						"Security controls effectiveness not monitored on an ongoing basis",
						"The company does not monitor security controls on an ongoing basis to ensure the continued effectiveness of the controls.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"CA.3.161: Monitor security controls on an ongoing basis to ensure the continued effectiveness of the controls. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.12.3)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of CA005, which keeps the reference without a NIST clause.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedCA005:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedCA005",
						assessmentSurveyCmmcSecurityAssessment, "CA005",
						80, 80, 80,
						"Reviews of internally developed software for risks are not performed",
						"The company has not implemented practices necessary to perform reviews of internally developed software to identify risks.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"CA.3.162: Employ a security assessment of enterprise software that has been developed internally, for internal use, and that has been organizationally defined as an area of risk.",
						mitigatedItemsDetails, dontMitigate);
					break;
				// SA001 is the only Situational Awareness topic here, mapping to SA.3.169 for
				// cyber threat intelligence, with no NIST clause.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSA001:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSA001",
						assessmentSurveyCmmcSituationalAwareness, "SA001", GetCMMCNoString(),
						80, 80, 80,
						"Cyber threat intelligence not obtained and utilized to reduce risk",
						"The company does not receive and respond to cyber threat intelligence from information sharing forums and sources and communicate to stakeholders.",
						"Implement policies and practices to periodically receive and respond to cyber threat intelligence from information sharing forums and sources and communicate to stakeholders in accordance with this control requirement.",
						"SA.3.169: Receive and respond to cyber threat intelligence from information sharing forums and sources and communicate to stakeholders.",
						mitigatedItemsDetails, dontMitigate);
					break;
				// Planned twin of SA001, reading the same Situational Awareness topic.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSA001:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSA001",
						assessmentSurveyCmmcSituationalAwareness, "SA001",
						80, 80, 80,
						"Cyber threat intelligence not obtained and utilized to reduce risk",
						"The company does not receive and respond to cyber threat intelligence from information sharing forums and sources and communicate to stakeholders.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SA.3.169: Receive and respond to cyber threat intelligence from information sharing forums and sources and communicate to stakeholders.",
						mitigatedItemsDetails, dontMitigate);
					break;
				// SC003 on the System and Communications Protection worksheet maps to SC.3.177 and
				// NIST 3.13.11. The same topic is also read by the SC003 partial follow-up case.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC003:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSC003",
						assessmentSurveyCmmcSystemAndCommunications, "SC003", GetCMMCNoString(),
						80, 80, 80,
						"Cryptography used to protect CUI not FIPS-validated cryptography",
						"The company does not employ FIPS-validated cryptography when used to protect the confidentiality of CUI.",
						"Implement the necessary practices and mechanisms to employ FIPS-validated cryptography when used to protect the confidentiality of CUI in accordance with the control requirement.",
						"SC.3.177: Employ FIPS-validated cryptography when used to protect the confidentiality of CUI. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.11)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// SC004 maps to SC.3.180 and NIST 3.13.2, security-minded architecture and
				// engineering principles.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC004:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSC004",
						assessmentSurveyCmmcSystemAndCommunications, "SC004", GetCMMCNoString(),
						80, 80, 80,
						"Architectural designs, software development, and systems engineering principles do not promote information security",
						"The company does not employ architectural designs, software development techniques, and systems engineering principles that promote effective information security within organizational information systems.",
						"Implement the necessary practices to employ architectural designs, software development techniques, and systems engineering principles that promote effective information security within organizational information systems in accordance with this control requirement.",
						"SC.3.180: Employ architectural designs, software development techniques, and systems engineering principles that promote effective information security within organizational systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.2)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// SC005 maps to SC.3.181 and NIST 3.13.3, separating user functionality from
				// system management.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC005:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSC005",
						assessmentSurveyCmmcSystemAndCommunications, "SC005", GetCMMCNoString(),
						80, 80, 80,
						"User functionality is not separated from system management functionality",
						"The company has not implemented the necessary practices and controls to separate user functionality from system management functionality.",
						"Implement practices and controls necessary to separate user functionality from system management functionality in accordance with this control requirement.",
						"SC.3.181: Separate user functionality from system management functionality. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.3)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// SC006 carries SC.3.182, the reference the LeakedProtocols case also sets, so
				// both can report under the same control.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC006:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSC006",
						assessmentSurveyCmmcSystemAndCommunications, "SC006", GetCMMCNoString(),
						80, 80, 80,
						"Unauthorized and unintended information transfer not prevented",
						"The company has not implemented the necessary controls to prevent unauthorized and unintended information transfer via shared system resources.",
						"Implement the controls necessary to prevent unauthorized and unintended information transfer via shared system resources in accordance with this control requirement.",
						"SC.3.182: Prevent unauthorized and unintended information transfer via shared system resources. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.4)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// SC007 maps to SC.3.183 and NIST 3.13.6, deny-all and permit-by-exception network
				// traffic.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC007:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSC007",
						assessmentSurveyCmmcSystemAndCommunications, "SC007", GetCMMCNoString(),
						80, 80, 80,
						"Deny all, permit by exception, network communications traffic controls not implemented",
						"The company has not implemented the necessary controls to deny network communications traffic by default and allow network communications traffic by exception (i.e., deny all, permit by exception).",
						"Implement the controls necessary to deny network communications traffic by default and allow network communications traffic by exception (i.e., deny all, permit by exception) in accordance with this control requirement.",
						"SC.3.183: Deny network communications traffic by default and allow network communications traffic by exception (i.e., deny all, permit by exception). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.6)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// SC008 maps to SC.3.184 and NIST 3.13.7, the prevention of split tunneling by
				// remote devices.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC008:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSC008",
						assessmentSurveyCmmcSystemAndCommunications, "SC008", GetCMMCNoString(),
						80, 80, 80,
						"Remote device connection split tunneling not prevented",
						"The company has not implemented the necessary controls to prevent remote devices from simultaneously establishing non-remote connections with the information system and communicating via some other connection to resources in external networks.",
						"Implement the controls necessary to prevent remote devices from simultaneously establishing non-remote connections with the information system and communicating via some other connection to resources in external networks in accordance with this control requirement.",
						"SC.3.184: Prevent remote devices from simultaneously establishing non-remote connections with organizational systems and communicating via some other connection to resources in external networks (i.e., split tunneling). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.7)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// SC009 maps to SC.3.185 and NIST 3.13.8, encryption of CUI in transmission
				// without physical safeguards.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC009:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSC009",
						assessmentSurveyCmmcSystemAndCommunications, "SC009", GetCMMCNoString(),
						80, 80, 80,
						"CUI not encrypted during transmission when physical safeguards are not present",
						"The company has not implemented cryptographic mechanisms to prevent unauthorized disclosure of CUI during transmission unless otherwise protected by alternative physical safeguards.",
						"Implement cryptographic mechanisms to prevent unauthorized disclosure of CUI during transmission unless otherwise protected by alternative physical safeguards in accordance with this control requirement.",
						"SC.3.185: Implement cryptographic mechanisms to prevent unauthorized disclosure of CUI during transmission unless otherwise protected by alternative physical safeguards. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.8)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// SC010 maps to SC.3.186 and NIST 3.13.9, terminating inactive network
				// connections.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC010:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSC010",
						assessmentSurveyCmmcSystemAndCommunications, "SC010", GetCMMCNoString(),
						80, 80, 80,
						"Network connections associated with inactive communications sessions not terminated",
						"The company has not implemented the necessary mechanisms to terminate network connections associated with communications sessions at the end of the sessions or after a defined period of inactivity.",
						"Implement the necessary mechanisms terminate network connections associated with communications sessions at the end of the sessions or after a defined period of inactivity in accordance with this control requirement.",
						"SC.3.186: Terminate network connections associated with communications sessions at the end of the sessions or after a defined period of inactivity. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.9)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// SC011 maps to SC.3.187 and NIST 3.13.10, establishing and managing cryptographic
				// keys.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC011:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSC011",
						assessmentSurveyCmmcSystemAndCommunications, "SC011", GetCMMCNoString(),
						80, 80, 80,
						"Cryptographic keys are not established and managed",
						"The company has not implemented the necessary practices and mechanisms to establish and manage cryptographic keys for cryptography employed in the information system.",
						"Implement the practices and mechanisms necessary to establish and manage cryptographic keys for cryptography employed in the information system in accordance with this control requirement.",
						"SC.3.187: Establish and manage cryptographic keys for cryptography employed in organizational systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.10)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// SC012 maps to SC.3.188 and NIST 3.13.13, control and monitoring of mobile code.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC012:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSC012",
						assessmentSurveyCmmcSystemAndCommunications, "SC012", GetCMMCNoString(),
						80, 80, 80,
						"Use of mobile code not controlled and monitored",
						"The company has not implemented the necessary practices and mechanisms to control and monitor the use of mobile code.",
						"Implement the practices and mechanisms necessary to control and monitor the use of mobile code in accordance with this control requirement.",
						"SC.3.188: Control and monitor the use of mobile code. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.13)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// SC013 maps to SC.3.189 and NIST 3.13.14, control and monitoring of VoIP.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC013:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSC013",
						assessmentSurveyCmmcSystemAndCommunications, "SC013", GetCMMCNoString(),
						80, 80, 80,
						"Use of VoIP technologies not controlled or monitored",
						"The company has not implemented the necessary controls and mechanisms to control and monitor the use of Voice over Internet Protocol (VoIP) technologies.",
						"Implement the controls and mechanisms necessary to control and monitor the use of Voice over Internet Protocol (VoIP) technologies in accordance with this control requirement.",
						"SC.3.189: Control and monitor the use of Voice over Internet Protocol (VoIP) technologies. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.14)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// SC014 maps to SC.3.190 and NIST 3.13.15, the authenticity of communications
				// sessions.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC014:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSC014",
						assessmentSurveyCmmcSystemAndCommunications, "SC014", GetCMMCNoString(),
						80, 80, 80,
						"Authenticity of communications sessions not protected",
						"The company has not implemented the mechanisms necessary to protect the authenticity of communications sessions.",
						"Implement the mechanisms necessary to protect the authenticity of communications sessions in accordance with this control requirement.",
						"SC.3.190: Protect the authenticity of communications sessions. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.15)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// SC015 maps to SC.3.191 and NIST 3.13.16, CUI confidentiality at rest.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC015:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSC015",
						assessmentSurveyCmmcSystemAndCommunications, "SC015", GetCMMCNoString(),
						80, 80, 80,
						"Confidentiality of CUI at rest is not protected",
						"The company has not implemented mechanisms necessary to protect CUI confidentiality at rest.",
						"Implement the necessary mechanisms to protect the confidentiality of CUI at rest in accordance with this control requirement.",
						"SC.3.191: Protect the confidentiality of CUI at rest. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.16)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// SC018 maps to SC.3.192, DNS filtering, with no NIST clause. SC016 and SC017 have
				// no case here.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC018:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSC018",
						assessmentSurveyCmmcSystemAndCommunications, "SC018", GetCMMCNoString(),
						80, 80, 80,
						"DNS filtering services not implemented",
						"The company has not implemented DNS filtering services.",
						"Implement a DNS filtering services in accordance with this control requirement.",
						"SC.3.192: Implement Domain Name System (DNS) filtering services.",
						mitigatedItemsDetails, dontMitigate);
					break;

				// SC019 maps to SC.3.193, which has no NIST clause, and is the last ResponseIsNo
				// case for this worksheet.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC019:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSC019",
						assessmentSurveyCmmcSystemAndCommunications, "SC019", GetCMMCNoString(),
						80, 80, 80,
						"Policy restricting publication of CUI not implemented",
						"The company does not have a policy restricting of CUI on externally owned, publicly accessible websites.",
						"Implement a policy restricting of CUI on externally owned, publicly accessible websites in accordance with this control requirement.",
						"SC.3.193: Implement a policy restricting the publication of CUI on externally owned, publicly accessible websites (e.g., forums, LinkedIn, Facebook, Twitter).",
						mitigatedItemsDetails, dontMitigate);
					break;
				// Planned twin of SC003. It shares SC.3.177 with the ResponseIsNo case and the
				// partial follow-up case.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC003:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC003",
						assessmentSurveyCmmcSystemAndCommunications, "SC003",
						80, 80, 80,
						"Cryptography used to protect CUI not FIPS-validated cryptography",
						"The company does not employ FIPS-validated cryptography when used to protect the confidentiality of CUI.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SC.3.177: Employ FIPS-validated cryptography when used to protect the confidentiality of CUI. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.11)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of SC004, with the shared lead-in text as recommendation.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC004:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC004",
						assessmentSurveyCmmcSystemAndCommunications, "SC004",
						80, 80, 80,
						"Architectural designs, software development, and systems engineering principles do not promote information security",
						"The company does not employ architectural designs, software development techniques, and systems engineering principles that promote effective information security within organizational information systems.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SC.3.180: Employ architectural designs, software development techniques, and systems engineering principles that promote effective information security within organizational systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.2)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of SC005, reading the same System and Communications Protection
				// topic.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC005:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC005",
						assessmentSurveyCmmcSystemAndCommunications, "SC005",
						80, 80, 80,
						"User functionality is not separated from system management functionality",
						"The company has not implemented the necessary practices and controls to separate user functionality from system management functionality.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SC.3.181: Separate user functionality from system management functionality. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.3)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of SC006, with reference SC.3.182.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC006:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC006",
						assessmentSurveyCmmcSystemAndCommunications, "SC006",
						80, 80, 80,
						"Unauthorized and unintended information transfer not prevented",
						"The company has not implemented the necessary controls to prevent unauthorized and unintended information transfer via shared system resources.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SC.3.182: Prevent unauthorized and unintended information transfer via shared system resources. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.4)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of SC007, which reads topic SC007 and keeps the reference SC.3.183.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC007:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC007,",
						assessmentSurveyCmmcSystemAndCommunications, "SC007",
						80, 80, 80,
						"Deny all, permit by exception, network communications traffic controls not implemented",
						"The company has not implemented the necessary controls to deny network communications traffic by default and allow network communications traffic by exception (i.e., deny all, permit by exception).",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SC.3.183: Deny network communications traffic by default and allow network communications traffic by exception (i.e., deny all, permit by exception). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.6)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of SC008, for split tunneling.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC008:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC008",
						assessmentSurveyCmmcSystemAndCommunications, "SC008",
						80, 80, 80,
						"Remote device connection split tunneling not prevented",
						"The company has not implemented the necessary controls to prevent remote devices from simultaneously establishing non-remote connections with the information system and communicating via some other connection to resources in external networks.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SC.3.184: Prevent remote devices from simultaneously establishing non-remote connections with organizational systems and communicating via some other connection to resources in external networks (i.e., split tunneling). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.7)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of SC009, for CUI in transmission.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC009:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC009",
						assessmentSurveyCmmcSystemAndCommunications, "SC009",
						80, 80, 80,
						"CUI not encrypted during transmission when physical safeguards are not present",
						"The company has not implemented cryptographic mechanisms to prevent unauthorized disclosure of CUI during transmission unless otherwise protected by alternative physical safeguards.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SC.3.185: Implement cryptographic mechanisms to prevent unauthorized disclosure of CUI during transmission unless otherwise protected by alternative physical safeguards. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.8)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of SC010, with the same long issue sentence.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC010:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC010",
						assessmentSurveyCmmcSystemAndCommunications, "SC010",
						80, 80, 80,
						"Network connections associated with inactive communications sessions not terminated",
						"The company has not implemented the necessary mechanisms to terminate network connections associated with communications sessions at the end of the sessions or after a defined period of inactivity.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SC.3.186: Terminate network connections associated with communications sessions at the end of the sessions or after a defined period of inactivity. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.9)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of SC011, for cryptographic key management.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC011:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC011",
						assessmentSurveyCmmcSystemAndCommunications, "SC011",
						80, 80, 80,
						"Cryptographic keys are not established and managed",
						"The company has not implemented the necessary practices and mechanisms to establish and manage cryptographic keys for cryptography employed in the information system.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SC.3.187: Establish and manage cryptographic keys for cryptography employed in organizational systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.10)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of SC012, for mobile code.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC012:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC012",
						assessmentSurveyCmmcSystemAndCommunications, "SC012",
						80, 80, 80,
						"Use of mobile code not controlled and monitored",
						"The company has not implemented the necessary practices and mechanisms to control and monitor the use of mobile code.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SC.3.188: Control and monitor the use of mobile code. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.13)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of SC013, for VoIP.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC013:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC013",
						assessmentSurveyCmmcSystemAndCommunications, "SC013",
						80, 80, 80,
						"Use of VoIP technologies not controlled or monitored",
						"The company has not implemented the necessary controls and mechanisms to control and monitor the use of Voice over Internet Protocol (VoIP) technologies.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SC.3.189: Control and monitor the use of Voice over Internet Protocol (VoIP) technologies. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.14)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of SC014, for session authenticity.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC014:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC014",
						assessmentSurveyCmmcSystemAndCommunications, "SC014",
						80, 80, 80,
						"Authenticity of communications sessions not protected",
						"The company has not implemented the mechanisms necessary to protect the authenticity of communications sessions.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SC.3.190: Protect the authenticity of communications sessions. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.15)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of SC015, for CUI at rest.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC015:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC015",
						assessmentSurveyCmmcSystemAndCommunications, "SC015",
						80, 80, 80,
						"Confidentiality of CUI at rest is not protected",
						"The company has not implemented mechanisms necessary to protect CUI confidentiality at rest.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SC.3.191: Protect the confidentiality of CUI at rest. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.16)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of SC018, which keeps the reference without a NIST clause.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC018:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC018",
						assessmentSurveyCmmcSystemAndCommunications, "SC018",
						80, 80, 80,
						"DNS filtering services not implemented",
						"The company has not implemented DNS filtering services.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SC.3.192: Implement Domain Name System (DNS) filtering services.",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of SC019, the last System and Communications Protection case.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC019:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC019",
						assessmentSurveyCmmcSystemAndCommunications, "SC019",
						80, 80, 80,
						"Policy restricting publication of CUI not implemented",
						"The company does not have a policy restricting of CUI on externally owned, publicly accessible websites.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SC.3.193: Implement a policy restricting the publication of CUI on externally owned, publicly accessible websites (e.g., forums, LinkedIn, Facebook, Twitter).",
						mitigatedItemsDetails, dontMitigate);
					break;
				// SI014 on the System and Information Integrity worksheet maps to SI.3.218, spam
				// protection, with no NIST clause.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSI014:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSI014",
						assessmentSurveyCmmcSystemAndInformation, "SI014", GetCMMCNoString(),
						80, 80, 80,
						"Spam protection not implemented",
						"The company has not implemented spam protection mechanisms employed at information system access entry and exit points.",
						"Implement spam protection mechanisms employed at information system access entry and exit points in accordance with this control requirement.",
						"SI.3.218: Employ spam protection mechanisms at information system access entry and exit points.",
						mitigatedItemsDetails, dontMitigate);
					break;
				// SI015 maps to SI.3.219, email forgery protection.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSI015:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSI015",
						assessmentSurveyCmmcSystemAndInformation, "SI015", GetCMMCNoString(),
						80, 80, 80,
						"Email forgery protections not implemented",
						"The company has not implemented email forgery protection mechanisms.",
						"Implement email forgery protection mechanisms employed in accordance with this control requirement.",
						"SI.3.219: Implement email forgery protections.",
						mitigatedItemsDetails, dontMitigate);
					break;
				// SI016 maps to SI.3.220, sandboxing of potentially malicious email.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSI016:
					CmmcDetailSetRiskIfBadAnswer(compSurvey,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsNoSI016",
						assessmentSurveyCmmcSystemAndInformation, "SI016", GetCMMCNoString(),
						80, 80, 80,
						"Email sandboxing not implemented",
						"The company does not utilize sandboxing to detect or block potentially malicious email.",
						"Implement a sandboxing mechanism to detect and block potentially malicious email in accordance with this control requirement.",
						"SI.3.220: Utilize sandboxing to detect or block potentially malicious email.",
						mitigatedItemsDetails, dontMitigate);
					break;
				// Planned twin of SI014, with the same title, issue and reference.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSI014:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSI014",
						assessmentSurveyCmmcSystemAndInformation, "SI014",
						80, 80, 80,
						"Spam protection not implemented",
						"The company has not implemented spam protection mechanisms employed at information system access entry and exit points.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SI.3.218: Employ spam protection mechanisms at information system access entry and exit points.",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of SI015, for email forgery protection.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSI015:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSI015",
						assessmentSurveyCmmcSystemAndInformation, "SI015",
						80, 80, 80,
						"Email forgery protections not implemented",
						"The company has not implemented email forgery protection mechanisms.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SI.3.219: Implement email forgery protections.",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Planned twin of SI016, the last planned case in the switch.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSI016:
					CmmcDetailSetRiskIfPlannedNoCCW(ref issueDetail,
						"CMMCLevel3IssueTypeNoCCWResponseIsPlannedSI016",
						assessmentSurveyCmmcSystemAndInformation, "SI016",
						80, 80, 80,
						"Email sandboxing not implemented",
						"The company does not utilize sandboxing to detect or block potentially malicious email.",
						"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
						"SI.3.220: Utilize sandboxing to detect or block potentially malicious email.",
						mitigatedItemsDetails, dontMitigate);
					break;
				// This case is decided by WiFi scan data, not survey answers. No compensating
				// control check runs, so compSurvey and dontMitigate play no part in it.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeInsecureWifi:

                    bool hasOpenwifi = false;
                    List<string> openWifiList = new List<string>();

                    // With null wifiScans the list stays empty, so only DEBUG can raise the issue.
                    if (wifiScans != null)
                    {
                        foreach (WifiScan wifiScan in wifiScans)
                        {
                            foreach (WifiInterface wifiInterface in wifiScan.interfaceList)
                            {
                                foreach (WifiNetwork wifiNetwork in wifiInterface.networkList)
                                {
                                    // The match is a lower-cased substring test, so "Open", "WEP"
                                    // or any encryption text containing those letters counts,
                                    // while a value such as "WPA2-Personal" does not.
                                    if (wifiNetwork.encryptionType.ToLower().IndexOf("open") >= 0 ||
                                        wifiNetwork.encryptionType.ToLower().IndexOf("wep") >= 0)
                                    {
                                        // A blank SSID is rewritten to "<blank>" on the scan
                                        // object itself. The caller's scan data is therefore
                                        // changed, and all unnamed networks collapse into one
                                        // entry.
                                        if (String.IsNullOrEmpty(wifiNetwork.ssid)) wifiNetwork.ssid = "<blank>";
                                        // A network seen on several interfaces or in several scans
                                        // is listed once, in the order it was first found.
                                        if (openWifiList.Contains(wifiNetwork.ssid)) continue;
                                        openWifiList.Add(wifiNetwork.ssid);
                                    }
                                }
                            }
                        }
                    }

                    // DEBUG forces the issue even when no open network was found; the entry list
                    // is then empty.
                    if (openWifiList.Count > 0 || DEBUG)
                    {
                        issueDetail.IssueCodeId = "CMMCLevel3IssueTypeInsecureWifi";
                        issueDetail.Title =
                            IL8NHelper._getstring(category, "S42", "Open or insecure WiFi protocols available");
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S43",
                            "Ensure company's WiFi is secure and discourage the use of any open WiFi connections.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S44",
                                                "Open or insecure WiFi protocols may allow an attacker access to the company's network and resources.");
                        // This case uses fixed scores of 50, below the 80 used by the worksheet
                        // cases, and it does not depend on survey answers.
                        issueDetail.Probability = 50;
                        issueDetail.Score = 50;
                        issueDetail.Severity = 50;
                        // The reference is AC.3.012, the same one the AC022 worksheet cases set.
                        issueDetail.Cfr = "AC.3.012: Protect wireless access using authentication and encryption. " +
                                          "(Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.17)";

                        // newOpenWifis holds the formatted entries so that old entries can be
                        // compared with them in the same form.
                        List<string> newOpenWifis = new List<string>();

                        foreach (string wifiNetwork in openWifiList)
                        {
                            // A network named GuestNet becomes the entry "Insecure Wireless -
                            // GuestNet".
                            string wifiString = "Insecure Wireless - " + wifiNetwork;
                            AddExtraInformation(issueDetail, wifiString);
                            newOpenWifis.Add(wifiString);
                        }

                        // Add old exceptions
                        foreach (string old in oldIssues)
                        {
                            // An old entry is kept, with the true flag, only when
                            // ContainsIssueDetailNewLogic finds no matching new entry. A network
                            // reported again therefore appears once, in its new form.
                            if(!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(newOpenWifis, old))
                                AddExtraInformation(issueDetail, old, true);
                        }
                    }

					break;


				case CMMCLevel3IssueType.CMMCLevel3IssueTypeLeakedProtocols:

					// The protocol names come from the security assessment's protocol-leakage port
					// list, and each one becomes an entry on the issue.
					List<string> protocolLeakageList = sa.GetProtocolsFromProtocolLeakagePortList();
					bool hasProtocolLeakage = (protocolLeakageList.Count > 0);
					// The verdict starts as whether any protocol leaked. The helper below receives
					// it by ref and may change it using the compensating control worksheet, unless
					// dontMitigate is set.
					bool issueDetected = hasProtocolLeakage;
					string issueEntry = "CMMCLevel3IssueTypeLeakedProtocols";
					// exceptions is the same list object as protocolLeakageList, not a copy.
					List<string> exceptions = protocolLeakageList;

					SetIssueDetectedAndMitigatedEntries(compSurvey, issueEntry, ref issueDetected, mitigatedItemsDetails, dontMitigate);

					// DEBUG forces the issue even when no protocol leaked or when the leakage was
					// mitigated.
					if (issueDetected || DEBUG)
					{
						issueDetail.IssueCodeId = issueEntry;
						issueDetail.Title = IL8NHelper._getstring(category, "S49", "System Protocol Leakage");
						issueDetail.Recommendation = IL8NHelper._getstring(category, "S50",
							"We suggest ensuring adequate access controls in place to block these protocols or note them as acceptable risks") + ".";
						issueDetail.Issue =
							IL8NHelper._getstring(category, "S51",
								"System protocols could be sent outbound. To prevent potential loss of data and reduce the risk of malicious behavior by malware, these protocols should be restricted or blocked by external access controls. There are very few instances where system protocols are needed outside of the internal network. Allowing these protocols to \"leak\" does not mean that they are currently posing a threat, but is an indication of a lack of a managed firewall or proper policies to block these protocols.") +
							" ";

						// Fixed scores of 45, the lowest in this switch.
						issueDetail.Probability = 45;
						issueDetail.Score = 45;
						issueDetail.Severity = 45;
						// The reference is SC.3.182, the same one the SC006 worksheet cases set.
						issueDetail.Cfr = "SC.3.182: Prevent unauthorized and unintended information transfer via shared system resources. " +
										  "(Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.4)";
						// The same helper as in the level 2 else branch sorts the protocols
						// together with the bad and mitigated lists and carries forward old
						// entries.
						AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, exceptions, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssues);
					}
					break;
				// Reads topic IA008 on the family worksheet, not the scoring supplement, and
				// passes "Remote and privileged users only" as the follow-up answer along with
				// maxLevel. The partial answer scores 60 against 80 for "Neither of the above",
				// matching the level 2 follow-up table.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesIA008DPartial:
					CmmcDetailSetSupplementRiskIfYesAnswerBadFollowupLevel3(maxLevel,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsYesIA008DPartial",
						assessmentSurveyCmmcIdentificationAndAuthentication, "IA008",
						"Remote and privileged users only",
						60, 60, 60,
						"Multifactor authentication for local and network access not fully implemented",
						"The company has only implemented multifactor authentication for remote and privileged users accounts only.",
						"Fully implement multifactor authentication in accordance with this security requirement.",
						"IA.3.083: Use multifactor authentication for local and network access to privileged accounts and for network access to non-privileged accounts. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.5.3)",
						mitigatedItemsDetails, dontMitigate);
					break;

				// Same topic and helper as the partial case, but the answer "Neither of the above"
				// scores 80 on all three values and uses the unqualified title.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesIA008DNeither:
					CmmcDetailSetSupplementRiskIfYesAnswerBadFollowupLevel3(maxLevel,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsYesIA008DNeither",
						assessmentSurveyCmmcIdentificationAndAuthentication, "IA008",
						"Neither of the above",
						80, 80, 80,
						"Multifactor authentication for local and network access not implemented",
						"The company has not implemented multifactor authentication for local and network access to privileged accounts and network access to non-privileged accounts.",
						"Implement multifactor authentication in accordance with this security requirement.",
						"IA.3.083: Use multifactor authentication for local and network access to privileged accounts and for network access to non-privileged accounts. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.5.3)",
						mitigatedItemsDetails, dontMitigate);
					break;
				// The SC003 partial follow-up with "Partially FIPS validated" scores 60. The level
				// 2 table also lists NotFipsValidated, NoCrypto and None for SC003, but none of
				// them has a case here.
				case CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesSC003DPartial:
					CmmcDetailSetSupplementRiskIfYesAnswerBadFollowupLevel3(maxLevel,
						ref issueDetail, "CMMCLevel3IssueTypeResponseIsYesSC003DPartial",
						assessmentSurveyCmmcSystemAndCommunications, "SC003",
						"Partially FIPS validated",
						60, 60, 60,
						"Cryptography used to protect CUI is only partially FIPS-validated cryptography",
						"The company does not employ fully FIPS-validated cryptography when used to protect the confidentiality of CUI.",
						"Implement fully FIPS-validated authentication in accordance with this security requirement.",
						"SC.3.177: Employ FIPS-validated cryptography when used to protect the confidentiality of CUI. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.11)",
						mitigatedItemsDetails, dontMitigate);
					break;
			}

			// The result is taken from the score alone. A case whose helper left Score at 0, or a
			// type with no case, reports false unless the caller passed in a detail that was
			// already scored.
			bool hasIssue = false;
			if (issueDetail.Score > 0)
			{
				hasIssue = true;
			}
			return hasIssue;
		}
	}

}
