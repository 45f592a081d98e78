/*
 * Writes section 12 (organisation of information security) of a Word report, covering five ISO
 * 27001 controls in subsections 12.1 to 12.5. The single method appends everything to doc.Body in
 * call order, so each subsection's bookmark, light-blue title, bordered control reference and
 * outcome text appear exactly in the order written here. For each control it reads survey answers
 * from GDPRSurveyHelper and writes either a positive statement or a red bold non-compliance
 * paragraph that points to the Risk Treatment Plan. Most non-compliance paragraphs are not added
 * right away: a lookup on surveyHelper.Compensating first decides whether to mark them with a
 * superscript star and follow them with the resolved mitigations and a footnote.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Reports.GDPR
{
	public partial class GDPREvidenceOfCompliance
	{
		/// <summary>
		/// Every piece of text goes through _getstring with the shared category, a key and English
		/// text. Headings are built by prefixing a fixed number such as "12.1 - " to the looked-up
		/// title. Blank paragraphs from AddEmptyPara and AddEmptyParagraph are the only vertical
		/// spacing between blocks.
		/// </summary>
		public static void OrganisationOfInformation(WordDocument doc, GDPRSurveyHelper surveyHelper)
		{
			//12 - ORGANISATION OF INFORMATION SECURITY
			OfficeWordAPIUtil.AddBookmark("OrganisationOfInformation", doc);
			OfficeWordAPIUtil.AddParagraphStyle(doc, "12 - " +
				_getstring(category, "S72", "ORGANISATION OF INFORMATION SECURITY"), "Heading 1");
			AddEmptyPara(doc);

			//12.1 - RELEVANT AUTHORITIES
			OfficeWordAPIUtil.AddBookmark("RelevantAuthorities", doc);
			// Each subsection follows the same layout: bookmark, light-blue numbered title, then a
			// bordered paragraph naming the ISO 27001 control.
			AddLightBlueTitle(doc, "12.1 - " + _getstring(category, "S467", "RELEVANT AUTHORITIES"));
			// CreateBorderParagraph takes a list of lines. Each subsection passes a one-item list
			// holding the control reference.
			var ISOCtrl12 = new List<string> { _getstring(category, "S73", "ISO 27001 (6.1.3):  Contact with authorities") };
			doc.Body.Add(CreateBorderParagraph(ISOCtrl12));
			// This check gates the positive statement. The attachment answer below only chooses
			// which follow-up note is written.
			if (surveyHelper.ISOComplianceQuestionnaire_6_1_3WithoutAttachmentCheck())
			{
				AddPara(doc, _getstring(category, "S75", "Our organisation has documentation that specifies "
					+ "when and which authorities should be contact and how identified information security incidents "
					+ "should be reported in a timely manner."));
				// With an attachment the note points readers to the questionnaire. Without one it
				// asks for documentation and then runs the compensating-control lookup.
				if (surveyHelper.ISOComplianceQuestionnaire_6_1_3_Attachment())
				{
					AddEmptyPara(doc);
					// The note is assembled from runs so that only the questionnaire name is
					// underlined, followed by the shared periodRun.
					var paragraph = new Paragraph();
					var run1 = new Independentsoft.Office.Word.Run(_getstring(category, "S76", "Separate documentation is available."
						+ " See the "));
					var run2 = new Independentsoft.Office.Word.Run(_getstring(category, "S77", "ISO 27001 Compliance Questionnaire"));
					run2.Underline = Independentsoft.Office.Word.UnderlineType.Single;
					paragraph.Add(run1);
					paragraph.Add(run2);
					// periodRun is a run shared by the whole class. The same object is added to
					// every paragraph here that ends with a plain period.
					paragraph.Add(periodRun);
					doc.Body.Add(paragraph);
				}
				else
				{
					AddEmptyPara(doc);
					// This paragraph is only built here. Each branch of the check below adds it to
					// the body itself, so it must not be added before the check.
					var paragraph = new Paragraph();
					var run1 = new Independentsoft.Office.Word.Run(_getstring(category, "S370", "Please add documentation to "));
					var run2 = new Independentsoft.Office.Word.Run(_getstring(category, "S77", "ISO 27001 Compliance Questionnaire"));
					run2.Underline = Independentsoft.Office.Word.UnderlineType.Single;
					paragraph.Add(run1);
					paragraph.Add(run2);
					paragraph.Add(periodRun);

					//----------CCW-----------					
					List<CCWResolved> ccw6 = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "DOCUMENTATION OF CONTACT WITH AUTHORITIES NOT PROVIDED");
					// flag6 selects between the annotated layout and adding the paragraph as it
					// was built.
					bool flag6 = GDPRCCWHelper.GDPR_Resovled(ccw6);
					// The star run is created whether or not it is used. It is bold and set to
					// superscript to act as a footnote marker.
					var star6 = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
					star6.VerticalAlignment = VerticalAlignment.Superscript;
					// Annotated layout: the starred paragraph is recoloured with the "ccw" colour,
					// then a centred bold "Compensating Control" caption, the mitigations and a
					// footnote follow.
					if (flag6)
					{
						paragraph.Add(star6);
						OfficeWordAPIUtil.SetParagraphTextColor(paragraph, "ccw");
						doc.Body.Add(paragraph);

						OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
						OfficeWordAPIUtil.AddParagraph(doc, _getstring(category, "S396", "Compensating Control"),
							HorizontalAlignmentType.Center, false, false, true, "black", true);
						OfficeWordAPIUtil.AddEmptyParagraph(doc);

						// Only entries with resolved set contribute text. For example, if the
						// lookup returns three entries and two are resolved, two centred black
						// mitigation paragraphs are written.
						foreach (var c in ccw6)
						{
							if (c.resolved)
							{
								// Each mitigation gets its own centred paragraph. The black colour
								// is applied to the run itself as well as being passed for the
								// paragraph.
								var paragraphCCW = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
								var runCCW = OfficeWordAPIUtil.CreateRun(c.mitigation, false, false, false);
								runCCW.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
								paragraphCCW.Add(runCCW);
								doc.Body.Add(paragraphCCW);
							}
						}

						OfficeWordAPIUtil.AddEmptyParagraph(doc);
						// The footnote number 1 matches the single star added to the paragraph
						// above it.
						doc.Body.Add(CCWFootNote(1, _getstring(category, "S422", "Documentation of Contact with "
							+ "Authorities Not Provided")));
						OfficeWordAPIUtil.AddEmptyParagraph(doc);
					}
					else
						doc.Body.Add(paragraph);
				}
			}
			else
			{
				// Non-compliance text: both runs are red and bold, and the Risk Treatment Plan
				// reference is also underlined.
				var paragraph = new Paragraph();
				var run1 = new Independentsoft.Office.Word.Run(_getstring(category, "S74", "Our organisation has not properly "
					+ "maintained contact with authorities. Steps to remediate the issue are available in the "));
				RedBoldOn(run1);
				var run2 = new Independentsoft.Office.Word.Run(_getstring(category, "S7400", "Risk Treatment Plan"));
				RedBoldOn(run2);
				UnderlineOn(run2);
				paragraph.Add(run1);
				paragraph.Add(run2);
				// periodRedBoldRun is the shared red bold period used to close the non-compliance
				// sentences.
				paragraph.Add(periodRedBoldRun);

				//----------CCW-----------
				List<CCWResolved> ccw6 = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "DOCUMENTATION OF CONTACT WITH AUTHORITIES NOT PROVIDED");
				bool flag6 = GDPRCCWHelper.GDPR_Resovled(ccw6);
				var star6 = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
				star6.VerticalAlignment = VerticalAlignment.Superscript;
				if (flag6)
				{
					paragraph.Add(star6);
					OfficeWordAPIUtil.SetParagraphTextColor(paragraph, "ccw");
					doc.Body.Add(paragraph);

					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
					OfficeWordAPIUtil.AddParagraph(doc, _getstring(category, "S396", "Compensating Control"),
						HorizontalAlignmentType.Center, false, false, true, "black", true);
					OfficeWordAPIUtil.AddEmptyParagraph(doc);

					foreach (var c in ccw6)
					{
						if (c.resolved)
						{
							var paragraphCCW = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
							var runCCW = OfficeWordAPIUtil.CreateRun(c.mitigation, false, false, false);
							runCCW.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
							paragraphCCW.Add(runCCW);
							doc.Body.Add(paragraphCCW);
						}
					}

					OfficeWordAPIUtil.AddEmptyParagraph(doc);
					// This footnote text is passed directly, not through _getstring.
					doc.Body.Add(CCWFootNote(1, "Documentation of Contact "
						+ "with Authorities Not Provided"));
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
				}
				else
					doc.Body.Add(paragraph);
			}

			// Two blank paragraphs separate one subsection from the next.
			AddEmptyPara(doc);
			AddEmptyPara(doc);
			//12.2 - SPECIAL INTEREST GROUPS
			OfficeWordAPIUtil.AddBookmark("SpecialInterestGroups", doc);
			AddLightBlueTitle(doc, "12.2 - " + _getstring(category, "S404", "SPECIAL INTEREST GROUPS"));
			var ISOCtrl13 = new List<string> { _getstring(category, "S78", "ISO 27001 (6.1.4):  Contact with special interest groups") };
			doc.Body.Add(CreateBorderParagraph(ISOCtrl13));
			// Control 6.1.4 has no attachment check. A positive answer writes the statement and,
			// when present, the topic details.
			if (surveyHelper.ISOComplianceQuestionnaire_6_1_4())
			{
				AddPara(doc, _getstring(category, "S81", "Our organisation maintains appropriate contacts with special "
					+ "interest groups, security forums, and professional organisation."));
				AddEmptyPara(doc);
				// The topic is fetched once for the null check and again for the call.
				// GDPRTopicDetails is only called when the first fetch returned a non-null value.
				if (surveyHelper.ISOComplianceQuestionnaire_6_1_4_Topic() != null)
				{
					SurveyResults.GDPRTopicDetails(doc, surveyHelper.ISOComplianceQuestionnaire_6_1_4_Topic(),
						false, true, "ISO 27001 Compliance Questionnaire", false);
				}
			}
			else
			{
				// Same red bold non-compliance layout as 12.1, using this control's key and issue
				// title.
				var paragraph = new Paragraph();
				var run1 = new Independentsoft.Office.Word.Run(_getstring(category, "S79", "Our organisation has not properly "
					+ "maintained contact with special interest groups. Steps to remediate the issue are available in the "));
				RedBoldOn(run1);
				var run2 = new Independentsoft.Office.Word.Run(_getstring(category, "S7400", "Risk Treatment Plan"));
				RedBoldOn(run2);
				UnderlineOn(run2);
				paragraph.Add(run1);
				paragraph.Add(run2);
				paragraph.Add(periodRedBoldRun);

				//----------CCW-----------
				List<CCWResolved> ccw6 = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "CONTACT WITH SPECIAL INTEREST GROUPS NOT PROVIDED");
				bool flag6 = GDPRCCWHelper.GDPR_Resovled(ccw6);
				var star6 = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
				star6.VerticalAlignment = VerticalAlignment.Superscript;
				if (flag6)
				{
					paragraph.Add(star6);
					OfficeWordAPIUtil.SetParagraphTextColor(paragraph, "ccw");
					doc.Body.Add(paragraph);

					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
					OfficeWordAPIUtil.AddParagraph(doc, _getstring(category, "S396", "Compensating Control"),
						HorizontalAlignmentType.Center, false, false, true, "black", true);
					OfficeWordAPIUtil.AddEmptyParagraph(doc);

					foreach (var c in ccw6)
					{
						if (c.resolved)
						{
							var paragraphCCW = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
							var runCCW = OfficeWordAPIUtil.CreateRun(c.mitigation, false, false, false);
							runCCW.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
							paragraphCCW.Add(runCCW);
							doc.Body.Add(paragraphCCW);
						}
					}

					OfficeWordAPIUtil.AddEmptyParagraph(doc);
					// This footnote text is looked up with its own key, unlike the one in the 12.1
					// non-compliant branch.
					doc.Body.Add(CCWFootNote(1, _getstring(category, "S423", "Contact with Special Interest Groups Not Provided")));
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
				}
				else
					doc.Body.Add(paragraph);
			}

			AddEmptyPara(doc);
			AddEmptyPara(doc);
			//12.3 - PROJECT MANAGEMENT
			OfficeWordAPIUtil.AddBookmark("ProjectManagement", doc);
			AddLightBlueTitle(doc, "12.3 - " + _getstring(category, "S405", "PROJECT MANAGEMENT"));
			var ISOCtrl14 = new List<string> { _getstring(category, "S82", "ISO 27001 (6.1.5):  Information security in project management") };
			doc.Body.Add(CreateBorderParagraph(ISOCtrl14));
			// Control 6.1.5 writes one positive sentence with no follow-up. The negative branch
			// uses the shared compensating-control pattern.
			if (surveyHelper.ISOComplianceQuestionnaire_6_1_5())
			{
				AddPara(doc, _getstring(category, "S85", "We have verified that our organisation has integrated information security into the "
					+ "project management process, regardless of type of project."));
			}
			else
			{
				var paragraph = new Paragraph();
				var run1 = new Independentsoft.Office.Word.Run(_getstring(category, "S83", "Our organisation does not currently integrate information "
					+ "security into the project management process, regardless of type of project. Steps to remediate the issue are available in the "));
				RedBoldOn(run1);
				// This reference text uses key S84, while the other subsections use S7400 for the
				// same English text.
				var run2 = new Independentsoft.Office.Word.Run(_getstring(category, "S84", "Risk Treatment Plan"));
				RedBoldOn(run2);
				UnderlineOn(run2);
				paragraph.Add(run1);
				paragraph.Add(run2);
				paragraph.Add(periodRedBoldRun);

				//----------CCW-----------
				List<CCWResolved> ccw6 = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "INFORMATION SECURITY NOT INTEGRATED INTO THE PROJECT MANAGEMENT PROCESS");
				bool flag6 = GDPRCCWHelper.GDPR_Resovled(ccw6);
				var star6 = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
				star6.VerticalAlignment = VerticalAlignment.Superscript;
				if (flag6)
				{
					paragraph.Add(star6);
					OfficeWordAPIUtil.SetParagraphTextColor(paragraph, "ccw");
					doc.Body.Add(paragraph);

					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
					OfficeWordAPIUtil.AddParagraph(doc, _getstring(category, "S396", "Compensating Control"),
						HorizontalAlignmentType.Center, false, false, true, "black", true);
					OfficeWordAPIUtil.AddEmptyParagraph(doc);

					foreach (var c in ccw6)
					{
						if (c.resolved)
						{
							var paragraphCCW = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
							var runCCW = OfficeWordAPIUtil.CreateRun(c.mitigation, false, false, false);
							runCCW.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
							paragraphCCW.Add(runCCW);
							doc.Body.Add(paragraphCCW);
						}
					}

					OfficeWordAPIUtil.AddEmptyParagraph(doc);
					doc.Body.Add(CCWFootNote(1, _getstring(category, "S424", "Information Security Not Integrated into the Project Management Process")));
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
				}
				else
					doc.Body.Add(paragraph);
			}

			AddEmptyPara(doc);
			AddEmptyPara(doc);
			//12.4 - MOBILE DEVICE MANAGEMENT
			OfficeWordAPIUtil.AddBookmark("MobileDeviceManagement", doc);
			AddLightBlueTitle(doc, "12.4 - " + _getstring(category, "S406", "MOBILE DEVICE MANAGEMENT"));
			var ISOCtrl15 = new List<string> { _getstring(category, "S86", "ISO 27001 (6.2.1):  Mobile device policy") };
			doc.Body.Add(CreateBorderParagraph(ISOCtrl15));
			// Mobile devices use three nested checks: whether they connect at all, whether an MDM
			// system is used, and whether its name was filled in.
			if (surveyHelper.ISOComplianceQuestionnaire_HasMobileNetwork())
			{
				AddPara(doc, _getstring(category, "S88", "Mobile devices are allowed to connect to our network."));
				AddEmptyPara(doc);

				// The MDM check decides between describing the system and the red "do not"
				// paragraph with its compensating-control lookup.
				if (surveyHelper.ISOComplianceQuestionnaire_HasMDM())
				{
					AddPara(doc, _getstring(category, "S89", "To mitigate the risks from mobile devices, we employ a "
						+ "Mobile Device Management (MDM) system."));
					AddEmptyPara(doc);

					// A null or empty name counts as not filled in, so a blank answer still leads
					// to the red request branch.
					if (!string.IsNullOrEmpty(surveyHelper.ISOComplianceQuestionnaire_MDMFilled()))
					{
						AddPara(doc, _getstring(category, "S90", "Mobile Device Management (MDM) system name: "));
						AddEmptyPara(doc);
						// The tab indents the name that comes from the survey answer.
						AddPara(doc, "\t" + surveyHelper.ISOComplianceQuestionnaire_MDMFilled());
					}
					else
					{
						// When the name is missing, a red bold notice and a centred red request to
						// fill it in are written.
						AddParaRedBold(doc, _getstring(category, "S407", "However, the manner of mobile device management system was not specified."));
						AddEmptyPara(doc);
						OfficeWordAPIUtil.AddParagraph(doc, "\t" + _getstring(category, "S371", "Please fill out the name of your Mobile Device Management system"), HorizontalAlignmentType.Center, false, false, false, "red", false);
						// A centred note is assembled here from a superscript star, " See ", an
						// underlined questionnaire name and a period, and SetFooterColor colours
						// it red.
						var parpost = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
						var star = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
						star.VerticalAlignment = VerticalAlignment.Superscript;
						var run1 = OfficeWordAPIUtil.CreateRun(_getstring(category, "S341", " See "));
						var run2 = OfficeWordAPIUtil.CreateRun(_getstring(category, "S372", "ISO 27001 Compliance Questionnaire"), false, false, true);
						var run3 = OfficeWordAPIUtil.CreateRun(".");
						parpost.Add(star);
						parpost.Add(run1);
						parpost.Add(run2);
						parpost.Add(run3);
						OfficeWordAPIUtil.SetFooterColor(parpost, "red");
					}
				}
				else
				{
					// Only "do not" is underlined. The whole paragraph is then coloured red before
					// the lookup decides whether to recolour it with "ccw".
					var para2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
					var run1 = OfficeWordAPIUtil.CreateRun(_getstring(category, "S391", "We "), true);
					var run2 = OfficeWordAPIUtil.CreateRun(_getstring(category, "S392", "do not"), true);
					run2.Underline = UnderlineType.Single;
					var run3 = OfficeWordAPIUtil.CreateRun(_getstring(category, "S393", " employ a Mobile Device Management (MDM) system."), true);
					para2.Add(run1);
					para2.Add(run2);
					para2.Add(run3);
					OfficeWordAPIUtil.SetParagraphTextColor(para2, "red");

					//----------CCW-----------
					List<CCWResolved> ccw6 = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "MOBILE DEVICE MANAGEMENT (MDM) NOT EMPLOYED");
					bool flag6 = GDPRCCWHelper.GDPR_Resovled(ccw6);
					var star6 = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
					star6.VerticalAlignment = VerticalAlignment.Superscript;
					if (flag6)
					{
						para2.Add(star6);
						OfficeWordAPIUtil.SetParagraphTextColor(para2, "ccw");
						doc.Body.Add(para2);

						OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
						OfficeWordAPIUtil.AddParagraph(doc, _getstring(category, "S396", "Compensating Control"),
							HorizontalAlignmentType.Center, false, false, true, "black", true);
						OfficeWordAPIUtil.AddEmptyParagraph(doc);

						foreach (var c in ccw6)
						{
							if (c.resolved)
							{
								var paragraphCCW = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
								var runCCW = OfficeWordAPIUtil.CreateRun(c.mitigation, false, false, false);
								runCCW.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
								paragraphCCW.Add(runCCW);
								doc.Body.Add(paragraphCCW);
							}
						}

						OfficeWordAPIUtil.AddEmptyParagraph(doc);
						doc.Body.Add(CCWFootNote(1, _getstring(category, "S425", "Mobile Device Management (MDM) Not Employed")));
						OfficeWordAPIUtil.AddEmptyParagraph(doc);
					}
					else
					{
						doc.Body.Add(para2);
					}
				}
			}
			else
			{
				// With no mobile devices connecting, a single plain sentence is written and no
				// compensating-control lookup runs.
				var paragraph = new Paragraph();
				var run1 = new Independentsoft.Office.Word.Run(_getstring(category, "S91", "We currently do not employ "
					+ "a Mobile Device Management(MDM) system."));
				paragraph.Add(run1);
				doc.Body.Add(paragraph);
			}

			AddEmptyPara(doc);
			AddEmptyPara(doc);
			//12.5 - TELEWORKING
			OfficeWordAPIUtil.AddBookmark("Teleworking", doc);
			AddLightBlueTitle(doc, "12.5 - " + _getstring(category, "S408", "TELEWORKING"));
			var ISOCtrl16 = new List<string> { _getstring(category, "S93", "ISO 27001 (6.2.2):  Teleworking") };
			doc.Body.Add(CreateBorderParagraph(ISOCtrl16));
			// Teleworking uses the same three-level check as mobile devices: teleworking allowed,
			// secure remote access used, and remote method filled in.
			if (surveyHelper.ISOComplianceQuestionnaire_HasTeleworking())
			{
				AddPara(doc, _getstring(category, "S95", "Teleworking and remote access is allowed in our networking environment."));
				AddEmptyPara(doc);

				// A negative answer here leads to the red paragraph and the compensating-control
				// lookup for secure remote access.
				if (surveyHelper.ISOComplianceQuestionnaire_HasRemoteAccess())
				{
					AddPara(doc, _getstring(category, "S96", "To mitigate the risks from teleworking and remote access, "
						+ "we employ secure methods for remote connectivity."));
					AddEmptyPara(doc);

					// As with the MDM name, an empty or null method string counts as unspecified.
					if (!string.IsNullOrEmpty(surveyHelper.ISOComplianceQuestionnaire_RemoteMethod()))
					{
						AddPara(doc, _getstring(category, "S97", "Method of remote access: "));
						AddEmptyPara(doc);
						AddPara(doc, "\t" + surveyHelper.ISOComplianceQuestionnaire_RemoteMethod());
					}
					else
					{
						AddParaRedBold(doc, _getstring(category, "S98", "However, the manner of remote access was not specified."));
						AddEmptyPara(doc);
						// The request lists example methods in its English text, and the centred
						// note below has the same layout as the one in 12.4.
						OfficeWordAPIUtil.AddParagraph(doc, "\t" + _getstring(category, "S409", "Please describe the manner of remote access (VPN, Remote Desktop, Virtualisation, etc.)"),
							HorizontalAlignmentType.Center, false, false, false, "red", false);
						var parpost = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
						var star = OfficeWordAPIUtil.CreateRun("*", false, false, false);
						star.VerticalAlignment = VerticalAlignment.Superscript;
						var run1 = OfficeWordAPIUtil.CreateRun(_getstring(category, "S341", " See "));
						var run2 = OfficeWordAPIUtil.CreateRun(_getstring(category, "S372", "ISO 27001 Compliance Questionnaire"), false, false, true);
						var run3 = OfficeWordAPIUtil.CreateRun(".");
						parpost.Add(star);
						parpost.Add(run1);
						parpost.Add(run2);
						parpost.Add(run3);
						OfficeWordAPIUtil.SetFooterColor(parpost, "red");
					}
				}
				else
				{
					// This branch reuses key S98, so the red paragraph reads the same as the
					// notice for an unspecified method.
					var parpost = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
					var run1 = OfficeWordAPIUtil.CreateRun(_getstring(category, "S98", "However, the manner of remote access was not specified."), true);
					parpost.Add(run1);
					OfficeWordAPIUtil.SetParagraphTextColor(parpost, "red");

					//----------CCW-----------
					List<CCWResolved> ccw6 = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "SECURE REMOTE ACCESS METHOD FOR TELEWORKING NOT EMPLOYED");
					bool flag6 = GDPRCCWHelper.GDPR_Resovled(ccw6);
					var star6 = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
					star6.VerticalAlignment = VerticalAlignment.Superscript;
					if (flag6)
					{
						parpost.Add(star6);
						OfficeWordAPIUtil.SetParagraphTextColor(parpost, "ccw");
						doc.Body.Add(parpost);

						OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
						OfficeWordAPIUtil.AddParagraph(doc, _getstring(category, "S396", "Compensating Control"),
							HorizontalAlignmentType.Center, false, false, true, "black", true);
						OfficeWordAPIUtil.AddEmptyParagraph(doc);

						foreach (var c in ccw6)
						{
							if (c.resolved)
							{
								var paragraphCCW = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
								var runCCW = OfficeWordAPIUtil.CreateRun(c.mitigation, false, false, false);
								runCCW.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
								paragraphCCW.Add(runCCW);
								doc.Body.Add(paragraphCCW);
							}
						}

						OfficeWordAPIUtil.AddEmptyParagraph(doc);
						doc.Body.Add(CCWFootNote(1, _getstring(category, "S426", "Secure Remote Access Method for Teleworking Not Employed")));
						OfficeWordAPIUtil.AddEmptyParagraph(doc);
					}
					else
					{
						doc.Body.Add(parpost);
					}
				}
			}
			else
			{
				// When teleworking is not allowed, only "is not allowed" is underlined and no
				// compensating-control lookup runs.
				var paragraph = new Paragraph();
				var run1 = new Independentsoft.Office.Word.Run(_getstring(category, "S94", "Teleworking and remote access "));
				var run2 = new Independentsoft.Office.Word.Run(_getstring(category, "S9400", "is not allowed"));
				run2.Underline = Independentsoft.Office.Word.UnderlineType.Single;
				var run3 = new Independentsoft.Office.Word.Run(_getstring(category, "S94000", " to our networking environment."));
				paragraph.Add(run1);
				paragraph.Add(run2);
				paragraph.Add(run3);
				doc.Body.Add(paragraph);
			}

			// The page break ends section 12, so whatever the caller appends next begins on a new
			// page.
			OfficeWordAPIUtil.AddPageBreak(doc);
		}
	}


}
