/*
 * Checks whether network shares that survey answers mark as holding ePHI are open to Everyone or
 * to users and groups marked as having no ePHI, and writes the matching report sections into a
 * Word document. The public Has...Issue checks return only a flag. The private section writers
 * rebuild the same share and user lists and pass them to AddSharePermissionsTable and
 * AddShareFileSystemPermissionsTable, so both sides must read the surveys the same way. Headings
 * and text come through IL8NHelper with the shared _category, with the English text given inline.
 * AddMsbaRangesTable writes one table of password findings for each scanned IP range.
 */
#define RES_AS_STRING

#region Namespace directives

using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Document = Independentsoft.Office.Word.Document;
using Image = System.Drawing.Image;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Table = Independentsoft.Office.Word.Tables.Table;
using Cell = Independentsoft.Office.Word.Tables.Cell;
using Row = Independentsoft.Office.Word.Tables.Row;
using Timer = System.Timers.Timer;
using NetworkDetectiveHelper;
using NetworkAssessment.SQLite;

#endregion


namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
	public partial class EvidenceOfCompliance2
	{
		/// <summary>
		/// Returns true when any ePHI share grants access to Everyone, to a user marked as having
		/// no ePHI, or to one of that user's groups. It also returns true when any ePHI share has a
		/// folder security entry whose type starts with "d". Both lists come from surveys that are
		/// read in either their tabular or their topic form, then compared against the share data
		/// in ad. Example: a share "Billing" answered "Has ePHI" with a trustee named "Everyone"
		/// gives true.
		/// </summary>
		public static bool HasUserAccessAuthorizationIssue( AssessmentData ad, Survey.Model.Survey networkShareSurvey, Survey.Model.Survey userIdentificationWorksheet )
		{
			// Any finding sets this and nothing clears it; every share is still scanned after the
			// first hit.
			bool igap = false;

			// **************************
			// GET THE SHARES
			// **************************

			// Find the shares marked by the client as having ePHI
			List<string> sharesWithePHI = new List<string>();

			// Tabular surveys hold one row per share, with the share name in the first cell; the
			// topic form holds one SHARE topic per share, named after it. Only the exact answer
			// "Has ePHI" counts.
			bool assessmentSupportsTabular = SurveyHelper.IsSurveyTabular( networkShareSurvey );
			if( assessmentSupportsTabular )
			{
				foreach( Topic topic in SurveyHelper.GetTopicsWithStyle( networkShareSurvey, SurveyHelper.TopicStyle.Table ) )
				{
					// The user worksheet below calls GetRowsWithResponse with 4 instead of 2.
					List<RowResponse> rowsAndResponses = SurveyHelper.GetRowsWithResponse( topic, 2 );
					foreach( RowResponse rowAndResponse in rowsAndResponses )
					{
						if( rowAndResponse.Response == "Has ePHI" )
						{
							sharesWithePHI.Add( rowAndResponse.Row.Cells[ 0 ].Value.ToString() );
						}
					}
				}
			}
			else
			{
				foreach( Topic topic in SurveyHelper.GetTopicWithId( networkShareSurvey, "SHARE" ) )
				{
					if( topic.GetSelectedChoice() == "Has ePHI" )
					{
						sharesWithePHI.Add( topic.Name );
					}
				}
			}


			// **************************
			// GET THE  USERS
			// **************************

			// Find the user group or user marked by the client as not having ePHI
			List<string> responsibilties = new List<string>();
			// users holds user names. responsibilties holds each of their groups as "OU / Name"
			// with the OU upper-cased, which is the form later matched against trustee names.
			List<string> users = new List<string>();

			// Caches the group list per domain id, so GetGroupsForDomain runs once per domain
			// rather than once per user.
			Dictionary<int, List<Group>> domainGroupMap = new Dictionary<int, List<Group>>();

			bool assessmentSupportsTabularUI = SurveyHelper.IsSurveyTabular( userIdentificationWorksheet );
			if( assessmentSupportsTabularUI )
			{
				foreach( Topic topic in SurveyHelper.GetTopicsWithStyle( userIdentificationWorksheet, SurveyHelper.TopicStyle.Table ) )
				{
					List<RowResponse> rowsAndResponses = SurveyHelper.GetRowsWithResponse( topic, 4 );
					foreach( RowResponse rowAndResponse in rowsAndResponses )
					{
						// Unlike the share answer, this is a case-insensitive substring test, so
						// any answer containing "no ephi" qualifies.
						if( rowAndResponse.Response.ToUpper().Contains( "NO EPHI" ) )
						{
							// The first tag is read as the user id; rows with no tags cannot be
							// tied to a user and are skipped.
							if( rowAndResponse.Row.Tags.Count > 0 )
							{
								// Any exception in this block, such as a tag Convert.ToInt32
								// cannot parse, is swallowed and skips only this row.
								try
								{
									int userId = Convert.ToInt32( rowAndResponse.Row.Tags[ 0 ] );
									User user = ad.GetUserById( userId );
									// System accounts are kept out of both lists.
									if( NdHelper.IsSystemUser( user.UserName, "" ) ) continue;

									if( user == null ) continue;
									users.Add( user.UserName );

									// check which groups this user is in
									if( !domainGroupMap.ContainsKey( user.DomainId ) )
									{
										domainGroupMap.Add( user.DomainId, ad.GetGroupsForDomain( user.DomainId ) );
									}

									List<Group> groups = domainGroupMap[ user.DomainId ];
									// Scans every group in the user's domain for a member with the
									// same id; each matching group is recorded once.
									foreach( Group g in groups )
									{
										foreach( User u in g.Members )
										{
											if( u.Id == userId )
											{
												// add the group
												string responsibility = g.Ou.ToUpper() + " / " + g.Name;
												// The OU is upper-cased but the group name keeps its
												// case, so a trustee name has to equal this exact
												// string to match.
												if( !responsibilties.Contains( responsibility ) )
												{
													responsibilties.Add( responsibility );
												}
											}
										}
									}
								}
								catch( Exception )
								{
								}
							}
						}
					}
				}
			}
			else
			{
				// Topic form of the same worksheet: each USERIDENTIFICATION topic stands for one
				// user, with the id in its first tag, and the steps mirror the tabular branch.
				foreach( Topic topic in SurveyHelper.GetTopicWithId( userIdentificationWorksheet, "USERIDENTIFICATION" ) )
				{
					if( topic.GetSelectedChoice().ToUpper().Contains( "NO EPHI" ) )
					{
						if( topic.Tags.Count > 0 )
						{
							try
							{
								int userId = Convert.ToInt32( topic.Tags[ 0 ] );
								User user = ad.GetUserById( userId );
								if( NdHelper.IsSystemUser( user.UserName, "" ) ) continue;

								if( user == null ) continue;
								users.Add( user.UserName );

								// check which groups this user is in
								if( !domainGroupMap.ContainsKey( user.DomainId ) )
								{
									domainGroupMap.Add( user.DomainId, ad.GetGroupsForDomain( user.DomainId ) );
								}

								List<Group> groups = domainGroupMap[ user.DomainId ];
								foreach( Group g in groups )
								{
									foreach( User u in g.Members )
									{
										if( u.Id == userId )
										{
											// add the group
											string responsibility = g.Ou.ToUpper() + " / " + g.Name;
											if( !responsibilties.Contains( responsibility ) )
											{
												responsibilties.Add( responsibility );
											}
										}
									}
								}
							}
							catch( Exception )
							{
							}
						}
					}
				}
			}

			int shareCount = 0;
			foreach( string sharename in sharesWithePHI )
			{
				// Shares are looked up by the name taken from the survey; names with no matching
				// share, or shares with no type, are ignored.
				Share share = ad.GetShareForSharename( sharename );
				if( share == null || share.Type == null )
				{
					continue;
				}

                // We don't do AGP checks on special shares.
                if (share.Type.ToLower().Contains("special")) continue;

                shareCount++;

				// A trustee flags the share if its name is EVERYONE in any case, or if it exactly
				// equals a collected user name or "OU / Name" group string; those last two
				// comparisons are case-sensitive.
				foreach( Trustee t in share.TrusteeList )
				{
					if( t.Name.ToUpper() == "EVERYONE" )
					{
						igap = true;
					}
					if( responsibilties.Contains( t.Name ) )
					{
						igap = true;
					}
					if( users.Contains( t.Name ) )
					{
						igap = true;
					}
				}
			}

			// Second pass over the same names for folder-level security. Special shares are not
			// skipped here; only shares without a folder security list are.
			foreach( string sharename in sharesWithePHI )
			{
				Share share = ad.GetShareForSharename( sharename );
				if( share == null || share.FolderSecurityList == null )
				{
					continue;
				}

				shareCount++;

				foreach( FolderSecurity t in share.FolderSecurityList )
				{
					// Any entry whose type starts with "d", in any case, is enough to set the
					// flag.
					if( t.Type.ToLower().StartsWith( "d" ) )
					{
						igap = true;
					}
				}
			}
			return igap;
		}

		/// <summary>
		/// Writes section 4.3 under the bookmark "Users3": two regulation citations in one bordered
		/// block, an introduction, and then the share permission and file system permission tables
		/// for the ePHI shares. The share and user lists are rebuilt with the same rules as
		/// HasUserAccessAuthorizationIssue, except that group members who are system users are
		/// skipped before the id check. ccwIssue is passed on to AddSharePermissionsTable.
		/// </summary>
		private static void AccessAuthorization(
			WordDocument doc, 
			AssessmentData ad, 
			Survey.Model.Survey networkShareSurvey, 
			Survey.Model.Survey userIdentificationWorksheet,
			List<HIPAAIssueUtil.HIPAACCW> ccwIssue )
		{
			OfficeWordAPIUtil.AddBookmark( "Users3", doc );
			OfficeWordAPIUtil.AddParagraphStyle( doc, IL8N.IL8NHelper._getstring(_category, "S172", "4.3 - Establish Clear Job Description and Responsibilities / Access Authorization" ), "Heading 2" );
			OfficeWordAPIUtil.AddEmptyParagraph( doc );

			Paragraph citation = new Paragraph();
			// Section numbers go through _getstringSectional and the wording through _getstring.
			// The number run is created with the first formatting flag set, the same flag that the
			// "RED BOLD" legend run uses.
			Run citation1 = OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstringSectional(_category, "S173", "§164.308(a)(3): "), true, false, false );
			Run citation2 = OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstring(_category, "S174", "Workforce Security - Implement policies and procedures to ensure that all members of its workforce have appropriate access to electronic protected health information, as provided under paragraph (a)(4) of this section, and to prevent those workforce members who do not have access under paragraph (a)(4) of this section from obtaining access to electronic protected health information." ), false, false, false );
			citation.Add(citation1);
			citation.Add(citation2);

			Paragraph citation2_1 = new Paragraph();
			Run citation2_1_1 = OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstringSectional(_category, "S175", "§164.308(a)(4)(ii)(B): "), true, false, false );
			Run citation2_1_2 = OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstring(_category, "S176", "Implement policies and procedures for granting access to electronic protected health information, for example, through access to a workstation, transaction, program, process, or other mechanism." ), false, false, false );
			citation2_1.Add(citation2_1_1);
			citation2_1.Add(citation2_1_2);

			ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph>() { citation, citation2_1 } );

			OfficeWordAPIUtil.AddEmptyParagraph( doc );


			// The introduction is built from nine runs so that the worksheet and report names and
			// the two colour words can each carry their own formatting; the order of the Add calls
			// is the reading order.
			Paragraph intro = new Paragraph();
			Run intro1 = OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstring(_category, "S177", "The following are Network Shares that have been identified as having ePHI (see " ), false, false, false );
			Run intro2 = OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstring(_category, "S178", "Network Share Identification Worksheet" ), false, false, true );
			Run intro3 = OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstring(_category, "S179", "). They are listed below with their current security settings.  Unrestricted shares, allowing access to everyone, are marked in " ), false, false, false );
			// Each colour word is written in the style it names, so the legend looks like the
			// marking used in the tables.
			Run intro4 = OfficeWordAPIUtil.CreateRunColor( IL8N.IL8NHelper._getstring(_category, "S180", "RED BOLD" ), true, false, false, "red" );
			Run intro5 = OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstring(_category, "S181", ".  Shares that allow access by a User identified as not having access to ePHI are flagged in " ), false, false, false );
			Run intro6 = OfficeWordAPIUtil.CreateRunColor( IL8N.IL8NHelper._getstring(_category, "S182", "RED" ), false, false, false, "red" );
			Run intro7 = OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstring(_category, "S183", ".  See the " ), false, false, false );
			Run intro8 = OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstring(_category, "S184", "Share Permission Report" ), false, false, true );
			Run intro9 = OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstring(_category, "S185", " for a detailed listing of network shares and their settings." ), false, false, false );
			intro.Add(intro1);
			intro.Add(intro2);
			intro.Add(intro3);
			intro.Add(intro4);
			intro.Add(intro5);
			intro.Add(intro6);
			intro.Add(intro7);
			intro.Add(intro8);
			intro.Add(intro9);
			doc.Body.Add( intro );

			OfficeWordAPIUtil.AddEmptyParagraph( doc );

			OfficeWordAPIUtil.AddParagraphStyle( doc, IL8N.IL8NHelper._getstring(_category, "S186", "Permissions for Share with ePHI" ), "Heading 3" );
			OfficeWordAPIUtil.AddEmptyParagraph( doc );


			// Find the shares marked by the client as having ePHI
			List<string> sharesWithePHI = new List<string>();
			// Same share selection as HasUserAccessAuthorizationIssue; changing only one of them
			// would let the report text disagree with the issue flag.
			bool assessmentSupportsTabular = SurveyHelper.IsSurveyTabular( networkShareSurvey );
			if( assessmentSupportsTabular )
			{
				foreach( Topic topic in SurveyHelper.GetTopicsWithStyle( networkShareSurvey, SurveyHelper.TopicStyle.Table ) )
				{
					List<RowResponse> rowsAndResponses = SurveyHelper.GetRowsWithResponse( topic, 2 );
					foreach( RowResponse rowAndResponse in rowsAndResponses )
					{
						if( rowAndResponse.Response == "Has ePHI" )
						{
							sharesWithePHI.Add( rowAndResponse.Row.Cells[ 0 ].Value.ToString() );
						}
					}
				}
			}
			else
			{
				foreach( Topic topic in SurveyHelper.GetTopicWithId( networkShareSurvey, "SHARE" ) )
				{
					if( topic.GetSelectedChoice() == "Has ePHI" )
					{
						sharesWithePHI.Add( topic.Name );
					}
				}
			}

			// Find the user group or user marked by the client as not having ePHI
			List<string> responsibilties = new List<string>();
			List<string> users = new List<string>();

			Dictionary<int, List<Group>> domainGroupMap = new Dictionary<int, List<Group>>();

			bool assessmentSupportsTabularUI = SurveyHelper.IsSurveyTabular( userIdentificationWorksheet );
			if( assessmentSupportsTabularUI )
			{
				foreach( Topic topic in SurveyHelper.GetTopicsWithStyle( userIdentificationWorksheet, SurveyHelper.TopicStyle.Table ) )
				{
					List<RowResponse> rowsAndResponses = SurveyHelper.GetRowsWithResponse( topic, 4 );
					foreach( RowResponse rowAndResponse in rowsAndResponses )
					{
						if( rowAndResponse.Response.ToUpper().Contains( "NO EPHI" ) )
						{
							if( rowAndResponse.Row.Tags.Count > 0 )
							{
								try
								{
									int userId = Convert.ToInt32( rowAndResponse.Row.Tags[ 0 ] );
									User user = ad.GetUserById( userId );
									if( NdHelper.IsSystemUser( user.UserName, "" ) ) continue;

									if( user == null ) continue;
									users.Add( user.UserName );

									// check which groups this user is in
									if( !domainGroupMap.ContainsKey( user.DomainId ) )
									{
										domainGroupMap.Add( user.DomainId, ad.GetGroupsForDomain( user.DomainId ) );
									}

									List<Group> groups = domainGroupMap[ user.DomainId ];
									foreach( Group g in groups )
									{
										foreach( User u in g.Members )
										{
											if( NdHelper.IsSystemUser( u.UserName, "" ) ) continue;

											if( u.Id == userId )
											{
												// add the group
												string responsibility = g.Ou.ToUpper() + " / " + g.Name;
												if( !responsibilties.Contains( responsibility ) )
												{
													responsibilties.Add( responsibility );
												}
											}
										}
									}
								}
								catch( Exception )
								{
								}
							}
						}
					}
				}
			}
			else
			{
				foreach( Topic topic in SurveyHelper.GetTopicWithId( userIdentificationWorksheet, "USERIDENTIFICATION" ) )
				{
					if( topic.GetSelectedChoice().ToUpper().Contains( "NO EPHI" ) )
					{
						if( topic.Tags.Count > 0 )
						{
							try
							{
								int userId = Convert.ToInt32( topic.Tags[ 0 ] );
								User user = ad.GetUserById( userId );
								if( NdHelper.IsSystemUser( user.UserName, "" ) ) continue;

								if( user == null ) continue;
								users.Add( user.UserName );

								// check which groups this user is in
								if( !domainGroupMap.ContainsKey( user.DomainId ) )
								{
									domainGroupMap.Add( user.DomainId, ad.GetGroupsForDomain( user.DomainId ) );
								}

								List<Group> groups = domainGroupMap[ user.DomainId ];
								foreach( Group g in groups )
								{
									foreach( User u in g.Members )
									{
										if( NdHelper.IsSystemUser(u.UserName, "") ) continue;

										if( u.Id == userId )
										{
											// add the group
											string responsibility = g.Ou.ToUpper() + " / " + g.Name;
											if( !responsibilties.Contains( responsibility ) )
											{
												responsibilties.Add( responsibility );
											}
										}
									}
								}
							}
							catch( Exception )
							{
							}
						}
					}
				}
			}

			// The permissions table gets the share names plus the collected user names and group
			// strings; the file system table below takes only the share names.
			AddSharePermissionsTable( doc, ad, sharesWithePHI, users, responsibilties, ccwIssue );

			OfficeWordAPIUtil.AddEmptyParagraph( doc, 2 );

			OfficeWordAPIUtil.AddParagraphStyle( doc, IL8N.IL8NHelper._getstring(_category, "S187", "File System Permissions for Share with ePHI" ), "Heading 3" );
			OfficeWordAPIUtil.AddEmptyParagraph( doc );

			AddShareFileSystemPermissionsTable( doc, ad, sharesWithePHI );
		}

		/// <summary>
		/// Returns true unless both OSS_AC1000 and OSS_AC1001 are answered "yes", compared without
		/// regard to case.
		/// </summary>
		public static bool HasExistingSecurityMeasuresIssue( Survey.Model.Survey onsiteSecuritySurvey )
		{
			bool igap = false;

			if( SurveyHelper.GetSelectedChoiceForTopicWithId( onsiteSecuritySurvey, "OSS_AC1000" ).ToUpper() != "YES" )
			{
				igap = true;
			}
			if( SurveyHelper.GetSelectedChoiceForTopicWithId( onsiteSecuritySurvey, "OSS_AC1001" ).ToUpper() != "YES" )
			{
				igap = true;
			}

			return igap;
		}

		/// <summary>
		/// Writes section 4.4 under the bookmark "Users4": a citation with the policy answer from
		/// OSS_AC1000, then a second citation with the training answer from OSS_AC1001. If a topic
		/// is absent, its citation is still written but no answer text follows it.
		/// </summary>
		private static void ExistingSecurityMeasures(WordDocument doc, AssessmentData ad, Survey.Model.Survey onsiteSecuritySurvey )
		{
			OfficeWordAPIUtil.AddBookmark( "Users4", doc );
			OfficeWordAPIUtil.AddParagraphStyle( doc, IL8N.IL8NHelper._getstring(_category, "S188", "4.4 - Evaluate Existing Security Measures Related to Access Controls" ), "Heading 2" );
			OfficeWordAPIUtil.AddEmptyParagraph( doc );

			Paragraph citation = new Paragraph();
			Run citation1 = OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstringSectional(_category, "S189", "§164.308(a)(4): " ), true, false, false );
			Run citation2 = OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstring(_category, "S190", "Information Access Management - Implement policies and procedures for authorizing access to electronic protected health information that are consistent with the applicable requirements of subpart E of this part." ), false, false, false );
			citation.Add(citation1);
			citation.Add(citation2);

			ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph>() { citation } );

			OfficeWordAPIUtil.AddEmptyParagraph( doc );

			// Only the first topic with this id is used, because the break ends the loop after it.
			// Any answer other than exactly "Yes", including an empty one, produces the red "not
			// available" sentence.
			foreach( Topic topic in SurveyHelper.GetTopicWithId( onsiteSecuritySurvey, "OSS_AC1000" ) )
			{
				string answer = topic.GetSelectedChoice();

				// [toggle granting authorization to access ePHI]
				// If policy and procedures are available, include them as reference
				// If not available, state it is not available, and recommend one is established
				if( answer == "Yes" )
				{
					OfficeWordAPIUtil.AddParagraph( doc, IL8N.IL8NHelper._getstring(_category, "S191", "The policy and procedure related to authorizing access to ePHI is included with this assessment for reference." ), HorizontalAlignmentType.Left, false, false, false );
				}
				else
				{
					OfficeWordAPIUtil.AddParagraph( doc, IL8N.IL8NHelper._getstring(_category, "S192", "A policy and procedure for authorizing access to ePHI is currently not available." ), HorizontalAlignmentType.Left, true, false, false, "red", false );
				}
				OfficeWordAPIUtil.AddEmptyParagraph( doc );
				break;
			}

			Paragraph citation2Para = new Paragraph();
			Run citation21 = OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstringSectional(_category, "S193", "§164.308(a)(5)(i): " ), true, false, false );
			Run citation22 = OfficeWordAPIUtil.CreateRun( IL8N.IL8NHelper._getstring(_category, "S194", "Security awareness and training - Implement a security awareness and training program for all members of its workforce (including management)." ), false, false, false );
			citation2Para.Add(citation21);
			citation2Para.Add(citation22);

			ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph>() { citation2Para } );

			// Same pattern for the training question, except that no empty paragraph follows the
			// answer.
			foreach( Topic topic in SurveyHelper.GetTopicWithId( onsiteSecuritySurvey, "OSS_AC1001" ) )
			{
				string answer = topic.GetSelectedChoice();

				// [toggle does staff receive training on how to avoid technology threats]
				// If they receive training, say they do receive training
				// If not, say they do not receive training
				if( answer == "Yes" )
				{
					OfficeWordAPIUtil.AddParagraph( doc, IL8N.IL8NHelper._getstring(_category, "S195", "Our employees receive training on how to avoid becoming a victim of technology threat." ), HorizontalAlignmentType.Left, false, false, false );
				}
				else
				{
					OfficeWordAPIUtil.AddParagraph( doc, IL8N.IL8NHelper._getstring(_category, "S196", "Our employees have not yet received training on how to avoid becoming a victim of technology threats." ), HorizontalAlignmentType.Left, true, false, false, "red", false );
				}
				break;
			}
		}


		/// <summary>
		/// For each range from GetMbsaRanges, writes a heading and a three-column table of the
		/// computers scanned in that range: IP address, computer name, and the assessment text
		/// followed by one line per account finding. A row turns red when its assessment mentions
		/// SEVERE or POTENTIAL, or when it lists an account finding that does not contain
		/// "Disabled". An empty range list writes nothing.
		/// </summary>
		public static void AddMsbaRangesTable( WordDocument assessmentDoc, AssessmentData data )
		{
			List<string> rangeItems = data.GetMbsaRanges();
			int tCount = 0;
			foreach( string range in rangeItems )
			{
				// Puts a blank paragraph between range sections but not before the first one,
				// since tCount is 0 only on the first pass.
				if( tCount++ != 0 ) OfficeWordAPIUtil.AddEmptyParagraph( assessmentDoc );

				OfficeWordAPIUtil.AddParagraphStyle( assessmentDoc, IL8N.IL8NHelper._getstring(_category, "S197", "IP Range for MBSA scan: " ) + range, "Heading 3" );
				OfficeWordAPIUtil.AddEmptyParagraph( assessmentDoc );

				int[] colWidths = new int[]{ 19, 30, 51 };
				List<Msba> computerEntries = data.GetMbsaPasswordOutputForRange( range );

				Independentsoft.Office.Word.Tables.Table t = ReportModernUtil.BasicTableReportModernization( OfficeWordAPIUtil.ReportModernizationTableType, -1, -1 );

				// The header widths 19, 30 and 51 add up to 100.
				Cell cell1 = OfficeWordAPIUtil.CreateCell( IL8N.IL8NHelper._getstring(_category, "S198", "IP Address" ), HorizontalAlignmentType.Left, true, false, false, 19, "");
				Cell cell2 = OfficeWordAPIUtil.CreateCell( IL8N.IL8NHelper._getstring(_category, "S199", "Computer Name" ), HorizontalAlignmentType.Left, true, false, false, 30, "");
				Cell cell3 = OfficeWordAPIUtil.CreateCell( IL8N.IL8NHelper._getstring(_category, "S240", "Assessment" ), HorizontalAlignmentType.Left, true, false, false, 51, "");

				Row headerRow = new Row();
				headerRow.Add(cell1);
				headerRow.Add(cell2);
				headerRow.Add(cell3);

				ReportModernUtil.AddHeaderRowToTableReportModernization(t, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, -1, -1, false);

				int itemCount = computerEntries.Count;
				int flagCount = 0;
				int cIndex = 0;
				foreach( Msba ce in computerEntries )
				{
					string sev = ce.Assessment;
					List<string> adminData = new List<string>();
					// Each account contributes only the WeakPassword, LockedOut and Disabled
					// values that are non-empty and are not just "-", joined by ", ".
					foreach( MbsaAccount mbsaAo in ce.Admin.AccountList )
					{
						StringBuilder sb = new StringBuilder();
						if( !String.IsNullOrEmpty( mbsaAo.WeakPassword ) && mbsaAo.WeakPassword.Trim() != "-" )
						{
							sb.Append( mbsaAo.WeakPassword ).Append( ", " );
						}
						if( !String.IsNullOrEmpty( mbsaAo.LockedOut ) && mbsaAo.LockedOut.Trim() != "-" )
						{
							sb.Append( mbsaAo.LockedOut ).Append( ", " );
						}
						if( !String.IsNullOrEmpty( mbsaAo.Disabled ) && mbsaAo.Disabled.Trim() != "-" )
						{
							sb.Append( mbsaAo.Disabled ).Append( ", " );
						}
						if( sb.Length > 0 )
						{
							// Drops the trailing ", ". Example: WeakPassword "Weak", LockedOut "-"
							// and Disabled "Disabled" build "Weak, Disabled, ", which is trimmed
							// to "Weak, Disabled" and stored as "<user> - Weak, Disabled". An
							// account with no values left is not listed.
							sb.Length -= 2;
							adminData.Add( mbsaAo.User + " - " + sb );
						}
					}
					Cell cell_1 = new Cell();
					Cell cell_2 = new Cell();
					Cell cell_3 = new Cell();

					Paragraph paragraph_1 = new Paragraph();
					Paragraph paragraph_2 = new Paragraph();
					Paragraph paragraph_3 = new Paragraph();

					bool hasAHitInArow = false;
					// IndexOf on the upper-cased text acts as a case-insensitive contains test.
					// SEVERE is checked first and uses the bold flag in red; POTENTIAL is red
					// without bold; anything else gets plain text.
					if( !( ce.Assessment.ToUpper().IndexOf( "SEVERE" ) < 0 ) )
					{
						paragraph_1 = OfficeWordAPIUtil.CreateParagraph( ce.Computer, HorizontalAlignmentType.Left, true, false, false, "red" );
						paragraph_2 = OfficeWordAPIUtil.CreateParagraph( ce.Ip, HorizontalAlignmentType.Left, true, false, false, "red" );
						paragraph_3 = OfficeWordAPIUtil.CreateParagraph( ce.Assessment, HorizontalAlignmentType.Left, true, false, false, "red" );
						hasAHitInArow = true;
						flagCount++;
					}
					else if( !( ce.Assessment.ToUpper().IndexOf( "POTENTIAL" ) < 0 ) )
					{
						paragraph_1 = OfficeWordAPIUtil.CreateParagraph( ce.Computer, HorizontalAlignmentType.Left, false, false, false, "red" );
						paragraph_2 = OfficeWordAPIUtil.CreateParagraph( ce.Ip, HorizontalAlignmentType.Left, false, false, false, "red" );
						paragraph_3 = OfficeWordAPIUtil.CreateParagraph( ce.Assessment, HorizontalAlignmentType.Left, false, false, false, "red" );
						hasAHitInArow = true;
						flagCount++;
					}
					else
					{
						paragraph_1 = OfficeWordAPIUtil.CreateParagraph( ce.Computer, HorizontalAlignmentType.Left, false, false, false );
						paragraph_2 = OfficeWordAPIUtil.CreateParagraph( ce.Ip, HorizontalAlignmentType.Left, false, false, false );
						paragraph_3 = OfficeWordAPIUtil.CreateParagraph( ce.Assessment, HorizontalAlignmentType.Left, false, false, false );
					}
					// cell_2 holds the IP and cell_1 the computer name; the row adds cell_2 first,
					// so the columns follow the header order.
					cell_2.Add( paragraph_2 );
					cell_1.Add( paragraph_1 );
					cell_3.Add( paragraph_3 );

					foreach( string ad in adminData )
					{
						Paragraph paragraph_4 = new Paragraph();
						// An entry whose text contains "Disabled" is written plain and leaves the
						// row unmarked, even if it also lists other values. Any other entry is
						// written in red and marks the row.
						if( ad.Contains( "Disabled" ) )
						{
							paragraph_4.Add( new Run( ad ) );
							cell_3.Add( paragraph_4 );
						}
						else
						{
							paragraph_4.Add( OfficeWordAPIUtil.CreateRunColor( ad, false, false, false, "red" ) );
							cell_3.Add( paragraph_4 );
							hasAHitInArow = true;
						}
					}
					cIndex++;

					if( cIndex > itemCount )
					{ }
					else
					{
						Row row = new Row();
						row.Add(cell_2);
						row.Add(cell_1);
						row.Add(cell_3);

						ReportModernUtil.AddRowToTableReportModernization(t, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

						// ColorRowText runs on the same Row object after it has been added, so the
						// whole row turns red, including rows marked only by account findings.
						if( hasAHitInArow )
						{
							OfficeWordAPIUtil.ColorRowText( row, "red" );
						}
					}
				}
				// Text size is applied once per table after all rows are added, and then the table
				// is appended below its heading.
				OfficeWordAPIUtil.TableTextSize( t );
				assessmentDoc.Body.Add( t );
			}
		}
	}
}
