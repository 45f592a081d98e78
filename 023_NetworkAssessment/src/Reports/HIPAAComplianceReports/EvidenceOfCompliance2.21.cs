/*
 * Builds the email and wireless parts of a HIPAA evidence-of-compliance Word report, and provides
 * the yes/no checks used to flag wireless issues. Each section method appends to the shared
 * WordDocument in call order: first a bookmark, then a heading, then a bordered rule block, then
 * findings. Findings come from site-interview notes when a site interview is given, and from the
 * onsite survey otherwise. Guest and employee network answers come only from the onsite survey.
 * AddWirelessSection turns Wi-Fi scan results into a risk table. It uses the "InsecureWifi"
 * security-exception entry to mark mitigated SSIDs and to add a footnote.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using Table = Independentsoft.Office.Word.Tables.Table;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
	public partial class EvidenceOfCompliance2
	{
		/// <summary>
		/// Writes only the bookmark and heading for section 7, then hands the body to
		/// ApplicationsAndDataCriticalityAnalysis, which writes into the same document.
		/// </summary>
		private static void Email(WordDocument doc, AssessmentData ad, Survey.Model.Survey onsiteSurvey, ExchangeAssessment2 exchangeData, Survey.Model.Survey computerIdentificationSurvey)
		{
			OfficeWordAPIUtil.AddBookmark("Email", doc, null, null);
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(_category, "S345", "7 - Email"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			ApplicationsAndDataCriticalityAnalysis(doc, ad, computerIdentificationSurvey);
		}

		/// <summary>
		/// Returns true when the OSS_WIFI1001 choice reads "yes" in any letter case, because it is
		/// upper-cased before the comparison. WirelessAccessAuthorization checks the same topic to
		/// decide whether guest wireless shares the ePHI network.
		/// </summary>
		public static bool HasWirelessAccessAuthorizationIssue(Survey.Model.Survey onsiteSurvey)
		{
			bool hasIssue = false;
			if (global::NetworkAssessment.Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_WIFI1001").ToUpper() == "YES")
			{
				hasIssue = true;
			}
			return hasIssue;
		}
		private static void WirelessAccessAuthorization(WordDocument doc, global::NetworkAssessment.Survey.Model.Survey siteInterview, Survey.Model.Survey onsiteSurvey, List<WifiScan> wifiScans, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
		{
			OfficeWordAPIUtil.AddBookmark("Wireless1", doc, null, null);
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(_category, "S346", "8.1 - Access Authorization"), "Heading 2");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			// The citation run and the description run go into one paragraph, so they render as a
			// single sentence inside the bordered block.
			Paragraph ruleParagraph = new Paragraph();
			Run rule = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstringSectional(_category, "S347", "§164.308(a)(4)(ii)(B): "), true);
			Run ruleDescription = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(_category, "S348", "Access Authorization - Implement policies and procedures for granting access to electronic protected health information, for example, through access to a workstation, transaction, program, process, or other mechanism."));
			ruleParagraph.Add(rule);
			ruleParagraph.Add(ruleDescription);
			ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph> { ruleParagraph });

			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			// The loop keeps the last non-empty note of topic SI_W1002, so a later topic's note
			// replaces an earlier one. If no note is found, section stays empty.
			String section = String.Empty;
			if (siteInterview != null)
			{
				List<Survey.Model.Topic> response2 = global::NetworkAssessment.Survey.Util.SurveyHelper.GetTopicWithId(siteInterview, "SI_W1002");
				foreach (Survey.Model.Topic topic in response2)
				{
					if (!string.IsNullOrEmpty(topic.GetNote()))
					{
						section = topic.GetNote();
					}
				}
			}
			else
			{
				List<Survey.Model.Topic> response = global::NetworkAssessment.Survey.Util.SurveyHelper.GetTopicWithId(onsiteSurvey, "SI_W1002");
				foreach (Survey.Model.Topic topic in response)
				{
					if (!string.IsNullOrEmpty(topic.GetNote()))
					{
						section = topic.GetNote();
					}
				}
			}
			List<string> userSpecifiedSsids = new List<string>();
			// Splitting on newline gives one entry per note line. An empty note still yields a
			// one-element list holding "".
			string[] ssids = section.Split('\n');
			foreach (string ssid in ssids)
			{
				userSpecifiedSsids.Add(ssid);
			}


			AddWirelessSection(doc, wifiScans, userSpecifiedSsids, ccwIssue);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S349", "Guest Wireless"), HorizontalAlignmentType.Center, isBold: true, isUnderlined: true);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			// Both flags come from the onsite survey even when a site interview was supplied. The
			// issue flag only matters when a guest network exists.
			bool hasGuestNetwork = false;
			bool guestNetworkIssue = false;
			if (global::NetworkAssessment.Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_WIFI1000").ToUpper() == "YES")
			{
				hasGuestNetwork = true;
			}
			if (global::NetworkAssessment.Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_WIFI1001").ToUpper() == "YES")
			{
				guestNetworkIssue = true;
			}
			if (!hasGuestNetwork){
				OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S350", "We do not offer guest wireless to visitors or patients."));
			}
			else {
				OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S351", "We do offer guest wireless to visitors or patients."));
			}
			

			if (hasGuestNetwork) {
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				if (!guestNetworkIssue)
				{
					// The three runs let only the word "not" be underlined while the sentence
					// stays one paragraph.
					Paragraph par = new Paragraph();
					Run r1 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(_category, "S352", "Guest wireless is "));
					Run r2 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(_category, "S353", "not"), underline: true);
					Run r3 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(_category, "S354", " on the same network as ePHI."));
					par.Add(r1);
					par.Add(r2);
					par.Add(r3);
					doc.Body.Add(par);
				} else {
					OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S355", "Guest wireless is on the same network as ePHI."), HorizontalAlignmentType.Center, isBold: true, color: "red");

				}
			}
			
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
		}

		public static void AddWirelessSection(WordDocument assessmentDoc, List<WifiScan> wifiScans, List<string> userSpecifiedSsids, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
		{
			

			// A null scan list is replaced by an empty one, so the table is still written and
			// shows the "No wireless networks detected" row.
			if (wifiScans == null)
			{
				wifiScans = new List<WifiScan>();
			}

			List<string> masterSsidList = new List<string>();

			OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring(_category, "S357", "The following wireless access points were detected.  Highlighted entries are SSID published by our company.  We discourage the use of all non-company wireless access points."), HorizontalAlignmentType.Center);

			OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

			// Deduplicates SSIDs across every scan and interface using the XML-cleaned name as
			// key. The first network seen for a name is kept, and later sightings with other
			// encryption details are dropped.
			Dictionary<string, WifiNetwork> ssidToWifiNetwork = new Dictionary<string, WifiNetwork>();
			foreach (WifiScan scan in wifiScans)
			{
				foreach (WifiInterface wifiInterface in scan.interfaceList)
				{
					foreach (WifiNetwork detectedNetwork in wifiInterface.networkList)
					{

						string cleanedSSID = OfficeApiUtil.CleanInvalidXmlChars(detectedNetwork.ssid);
						if (!ssidToWifiNetwork.ContainsKey(cleanedSSID))
						{
							ssidToWifiNetwork.Add(cleanedSSID, detectedNetwork);
						}
					}
				}

			}

			Table wifiSsidTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
			// The same 55/15/15/15 values are passed directly to the header cells below.
			int[] widths = new int[] { 55, 15, 15, 15 };

			Cell row1Cell1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(_category, "S358", "SSID"), HorizontalAlignmentType.Center, true, false, false, 55);
			Cell row1Cell2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(_category, "S359", "Secured"), HorizontalAlignmentType.Center, true, false, false, 15);
			Cell row1Cell3 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(_category, "S360", "Security"), HorizontalAlignmentType.Center, true, false, false, 15);
			Cell row1Cell4 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(_category, "S361", "Risk Level"), HorizontalAlignmentType.Center, true, false, false, 15);

			Row headerRow = new Row();
			headerRow.Add(row1Cell1);
			headerRow.Add(row1Cell2);
			headerRow.Add(row1Cell3);
			headerRow.Add(row1Cell4);

			ReportModernUtil.AddHeaderRowToTableReportModernization(wifiSsidTable, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
	
			
			// This one superscript asterisk run is appended after the SSID text of each mitigated
			// High or Medium row.
			Run run7 = OfficeWordAPIUtil.CreateRun(" *");
			run7.VerticalAlignment = VerticalAlignment.Superscript;
			// Sort the ssid's alphabetically
			List<string> ssids = new List<string>();
			foreach (string ssid in ssidToWifiNetwork.Keys)
			{
				ssids.Add(ssid);
			}
			// The sort gives alphabetical row order. It runs after deduplication, so each SSID
			// appears once.
			ssids.Sort();
			// masterSsidList is always empty here, so this starts false. The flag can only become
			// true when ccwIssue holds an entry with issueCodeId "InsecureWifi".
			bool hasCCWissue = masterSsidList.Count > 0;
			bool issueResolved = false;
			if (ccwIssue != null)
			{
				hasCCWissue = ccwIssue.Exists(
				  delegate (HIPAAIssueUtil.HIPAACCW x)
				  {
					  return x.issueCodeId == "InsecureWifi";
				  }
			  );
			}
			// With no SSIDs, one cell spanning all four columns replaces the data rows. A list
			// whose only SSID is "" does not reach this branch; it gets the header and no rows,
			// because of the skip below.
			if (ssids.Count == 0)
			{
				Row row1 = new Row();
				Cell row1Cell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(_category, "S362", "No wireless networks detected"), HorizontalAlignmentType.Center, false, true);
				row1Cell.GridSpan = 4;
				row1.Add(row1Cell);
				ReportModernUtil.AddRowToTableReportModernization(wifiSsidTable,row1, 0, OfficeWordAPIUtil.ReportModernizationTableType);

			}
			else
			{
				int count = 0;
				foreach (string ssid in ssids)
				{
					string ssidText = ssid;
					// Reset for each SSID so that one row's mitigation does not carry over to the
					// next.
					issueResolved = false;
					if (ssid == "") continue;
					if (hasCCWissue) {
						HIPAAIssueUtil.HIPAACCW issue = ccwIssue.Find(
						  delegate (HIPAAIssueUtil.HIPAACCW x)
						  {
							  return x.issueCodeId == "InsecureWifi";
						  }
					  );
						// The whole issue counts as resolved when it is marked resolved or has
						// blanket text. Otherwise only a sub-item named exactly "Insecure Wireless
						// - " plus this SSID, with mitigation text, resolves this row.
						if (issue.resolved || issue.blanketText != null)
							issueResolved = true;
						else
							issueResolved = issue.subItems.Exists(
							  delegate (HIPAAIssueUtil.HIPAAMitigates x)
							  {
								  return x.subItem == "Insecure Wireless - " + ssidText && x.mitigatesText != null;
							  }
						  );
					}
					// The check is case-insensitive through ToLower and tests "open" before "wep".
					// For example, "Open" gives High, "WEP-40" gives Medium, and "WPA2-Personal"
					// stays Low.
					string risk = "Low";
					if (ssidToWifiNetwork[ssid].encryptionType.ToLower().IndexOf("open") >= 0)
					{
						risk = "High";
					}
					else if (ssidToWifiNetwork[ssid].encryptionType.ToLower().IndexOf("wep") >= 0)
					{
						risk = "Medium";
					}
					Row row = new Row();
					Cell cell0 = new Cell();
					// A mitigated High or Medium SSID gets the asterisk and an uncentered
					// paragraph. Every other row gets a centered SSID paragraph.
					if (issueResolved && (risk == "High" || risk == "Medium"))
					{
						Paragraph par = new Paragraph();
						Run r1 = OfficeWordAPIUtil.CreateRun(ssidText, isBold: true);
						par.Add(r1);
						par.Add(run7);
						cell0.Add(par);
					}
					else
					{
						cell0.Add(OfficeWordAPIUtil.CreateParagraph(ssidText, HorizontalAlignmentType.Center, isBold: true));
					}
					Cell cell1 = new Cell();
					cell1.Add(OfficeWordAPIUtil.CreateParagraph((ssidToWifiNetwork[ssid].securityEnabled) ? "Yes" : "No", HorizontalAlignmentType.Center, isBold: true));
					Cell cell2 = new Cell();
					cell2.Add(OfficeWordAPIUtil.CreateParagraph(ssidToWifiNetwork[ssid].encryptionType, HorizontalAlignmentType.Center, isBold: true));
					Cell cell3 = new Cell();
					cell3.Add(OfficeWordAPIUtil.CreateParagraph(risk, HorizontalAlignmentType.Center, isBold: true));

					row.Add(cell0);
					row.Add(cell1);
					row.Add(cell2);
					row.Add(cell3);

					// The row is colored after it is added to the table. A mitigated High or
					// Medium row takes the "ccw" color instead of its risk color, and Low rows
					// keep the default color.
					ReportModernUtil.AddRowToTableReportModernization(wifiSsidTable, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
					if (issueResolved && (risk == "High" || risk == "Medium"))
					{
						OfficeWordAPIUtil.ColorRowText(row, "ccw");
					}
					else if (risk == "High")
					{
							OfficeWordAPIUtil.ColorRowText(row, "high");
					}
					else if (risk == "Medium")
					{
							OfficeWordAPIUtil.ColorRowText(row, "medium");
					}
					count++;
				}
			}

			OfficeWordAPIUtil.TableTextSize(wifiSsidTable);
			assessmentDoc.Body.Add(wifiSsidTable);	
			// This recomputes mitigation for the whole issue, not per row. Any sub-item with
			// mitigation text counts, whatever its SSID or risk. So the footnote can appear even
			// when no row carries an asterisk.
			bool ccwMitigated = false;
			if (ccwIssue != null)
			{
				if (hasCCWissue)
				{
					HIPAAIssueUtil.HIPAACCW issue = ccwIssue.Find(
					  delegate (HIPAAIssueUtil.HIPAACCW x)
					  {
						  return x.issueCodeId == "InsecureWifi";
					  }
				  );
					if (issue.resolved || issue.blanketText != null)
						ccwMitigated = true;
					else
						ccwMitigated = issue.subItems.Exists(
						  delegate (HIPAAIssueUtil.HIPAAMitigates x)
						  {
							  return x.mitigatesText != null;
						  }
					  );
				}
			}
			// The footnote is written after the table, in the same "ccw" color as the highlighted
			// rows.
			if (hasCCWissue && ccwMitigated) {
				OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Center, color: "ccw", italic: true);
			}	
		
		}
		
		/// <summary>
		/// Returns false on every call. Section 8.2 therefore never reports an access-establishment
		/// issue through this check.
		/// </summary>
		public static bool HasWirelessAccessEstablishmentIssue()
		{
			bool hasIssue = false;
			return hasIssue;
		}
		private static void WirelessAccessEstablishment(WordDocument doc, global::NetworkAssessment.Survey.Model.Survey siteInterview, Survey.Model.Survey onsiteSurvey)
		{
			OfficeWordAPIUtil.AddBookmark("Wireless2", doc, null, null);
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(_category, "S364", "8.2 - Access Establishment & Modification"), "Heading 2");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			Paragraph ruleParagraph = new Paragraph();
			Run rule = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstringSectional(_category, "S365", "§164.308(a)(4)(ii)(c): "), true);
			Run ruleDescription = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(_category, "S366", "Implement policies and procedures that, based upon the entity's access authorization policies, establish, document, review, and modify a user's right of access to a workstation, transaction, program, or process."));
			ruleParagraph.Add(rule);
			ruleParagraph.Add(ruleDescription);
			ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph> { ruleParagraph });

			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			// With a site interview, the last non-empty SI_W1000 note is used, and "<Not Defined>"
			// is used if there is none. Without a site interview, the last matching topic or
			// follow-up topic's Response is used, even when it is empty.
			string response = string.Empty;
			if (siteInterview != null)
			{
				
				List<Survey.Model.Topic> response2 = global::NetworkAssessment.Survey.Util.SurveyHelper.GetTopicWithId(siteInterview, "SI_W1000");
				foreach (Survey.Model.Topic topic in response2)
				{
					if (!string.IsNullOrEmpty(topic.GetNote()))
					{
						response = topic.GetNote();
					}
				}
				if (string.IsNullOrEmpty(response))
				{
					response = "<Not Defined>";
				}
			}
			else
			{
				List<Survey.Model.Topic> response2 = global::NetworkAssessment.Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(onsiteSurvey, "SI_W1000");
				foreach (Survey.Model.Topic topic in response2)
				{
			
					response = topic.Response;
				}
			}
		
			bool hasGuestNetwork = false;
			bool hasEmployeeNetwork = false;
			if (global::NetworkAssessment.Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_WIFI1000").ToUpper() == "YES")
			{
				hasGuestNetwork = true;
			}
			if (global::NetworkAssessment.Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_WIFI1002").ToUpper() == "YES")
			{
				hasEmployeeNetwork = true;
			}
			// This flag is set only when the survey answers neither guest nor employee network as
			// "yes". It selects the "no wireless networks identified" sentence below.
			bool hasEmployeeWifiNetwork = false;

			if (!hasGuestNetwork && !hasEmployeeNetwork)
			{
				hasEmployeeWifiNetwork = true;
			}

			bool wirelessChangeIssue = false;
			if (global::NetworkAssessment.Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_WIFI1001").ToUpper() == "YES")
			{
				wirelessChangeIssue = true;
			}
			// These are the key-age answers that get flagged when an employee network exists. The
			// empty string is included, so an unrecorded answer is flagged too.
			List<string> responses = new List<string>() { String.Empty, "30-44 days", "45-59 days", "60-89 days", "90+ days" };
			bool issueResponse = false;
			if (hasEmployeeNetwork)
			{
				if (responses.Contains(response))
				{
					issueResponse = true;
				}
			}

			// Flagged runs take the Stop color and have bold turned off. Without a flag, the runs
			// keep the formatting CreateRun gave them.
			RunContentColor color = new RunContentColor(OfficeWordAPIUtil.Stop);
			bool DefaultAddToList = true;
			Paragraph par = new Paragraph();
			if (hasEmployeeNetwork)
			{
				string noteResponse = response;
				// An empty response gives the "not noted" sentence. Any other value is embedded as
				// "<value> ago". For example, "45-59 days" renders "...last changed 45-59 days
				// ago." in the Stop color, while "<Not Defined>" renders in default formatting.
				switch (noteResponse)
				{
					case "":
						{
							Run r1 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(_category, "S476", "The time the employee and vendor wireless keys were last changed was not noted."));
							if (issueResponse == true)
							{
								r1.Color = color;
								r1.Bold = Independentsoft.Office.ExtendedBoolean.False;
							}
							par.Add(r1);
							// The blank paragraph is added to the body before the paragraph built
							// above, so a blank line comes before the sentence.
							OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
							doc.Body.Add(par);
							break;
						}
					default:
						{
							Run r1 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(_category, "S477", "The employee and vendor wireless keys were last changed "));
							Run r2 = OfficeWordAPIUtil.CreateRun(noteResponse + " ago", isBold: true, underline: true);
							Run r3 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(_category, "S144", "."));
							if (issueResponse == true)
							{
								r1.Color = color;
								r1.Bold = Independentsoft.Office.ExtendedBoolean.False;
								r2.Color = color;
								r2.Bold = Independentsoft.Office.ExtendedBoolean.False;
								r3.Color = color;
								r3.Bold = Independentsoft.Office.ExtendedBoolean.False;
							}
							par.Add(r1);
							par.Add(r2);
							par.Add(r3);
							OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
							doc.Body.Add(par);
							break;

						}
				}

            }
			else if (!hasEmployeeWifiNetwork)
			{
				Run r1 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(_category, "S478", "We do not employ a wireless network for employees and vendors."));
				par.Add(r1);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				doc.Body.Add(par);
			}

			// This is the case where neither network was answered "yes". Unlike the other
			// branches, no blank paragraph is added before this sentence.
			if (hasEmployeeWifiNetwork)
			{
				Paragraph par2 = new Paragraph();
				Run r2 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(_category, "S479", "No wireless networks have been identified as being accessed by computers on the network."));
				par2.Add(r2);
	
				doc.Body.Add(par2);
			}
}

		/// <summary>
		/// Reads the last non-empty note of topic SI_W1001, from the site interview if given and
		/// from the onsite survey otherwise. It reports an issue only when that note is exactly
		/// "yes", ignoring case. Any other text, or no note at all, returns false.
		/// </summary>
		public static bool HasWirelessworkforceSecurityIssue(Survey.Model.Survey siteInterview, Survey.Model.Survey onsiteSurvey)
		{
			bool hasIssue = false;
			string risk = string.Empty;
			if (siteInterview != null)
			{
				List<Survey.Model.Topic> response = global::NetworkAssessment.Survey.Util.SurveyHelper.GetTopicWithId(siteInterview, "SI_W1001");
				foreach (Survey.Model.Topic topic in response)
				{
					if (!string.IsNullOrEmpty(topic.GetNote()))
					{
						risk = topic.GetNote();
					}
				}
			}
			else
			{
				List<Survey.Model.Topic> response = global::NetworkAssessment.Survey.Util.SurveyHelper.GetTopicWithId(onsiteSurvey, "SI_W1001");
				foreach (Survey.Model.Topic topic in response)
				{
					if (!string.IsNullOrEmpty(topic.GetNote()))
					{
						risk = topic.GetNote();
					}
				}
			}


			if (risk.ToUpper() == "YES")
			{
				hasIssue = true;
			}
			return hasIssue;
		}
	}
}
