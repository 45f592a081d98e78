/*
 * Builds a Word report that compares a current AWS assessment with an older one, using the
 * Independentsoft Word API. GenerateAssessmentDocument stores both data sets and the style in
 * fields and sets the thread culture from the current data. It then adds landscape page setup,
 * headers, footers and a cover, and builds the section list. It writes a table of contents that
 * gives each section its number and bookmark, then renders every section in list order. The steps
 * must run in that order, because the headings read the numbers and bookmarks set by the table of
 * contents. Contact sections pair current and old contacts by contact type and are sorted before
 * rendering. Small helpers turn booleans and date strings into localized text.
 */
using System.Linq;
using System.IO;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using System;
using System.Collections.Generic;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word.Drawing;
using System.Globalization;
using System.Threading;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.aws;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using NetworkAssessment;
using Independentsoft.Office;

namespace NetworkAssessment.Reports.AWSAssessmentReports
{
	public partial class AWSAssessmentChangeReport
	{
		/// <summary>
		/// Used as the category for every IL8NHelper lookup, and also as the fallback text for key
		/// S1.
		/// </summary>
		public const string category = "AWS Assessment Change Report";

		/// <summary>
		/// These three fields are overwritten at the start of each GenerateAssessmentDocument call,
		/// and every section renderer reads them from here.
		/// </summary>
		IReportStyle _reportStyle;
		AwsData _aws;
		AwsData _awsOld;

		/// <summary>
		/// Each key is a top-level section. Its value is the list of subsections, or null when the
		/// section has none. PrintReportSections renders them in list order.
		/// </summary>
		List<KeyValuePair<ReportSection, List<ReportSection>>> _sections;
		/// <summary>
		/// Pairs a localized row label with a getter for one AccountInfo property. The getters also
		/// decide whether a current and old contact differ when the contact sections are sorted.
		/// </summary>
		KeyValuePair<string, Func<AccountInfo, string>>[] _contactTableRowSelectors;

		/// <summary>
		/// The exception is logged and not rethrown. So if generation throws before doc.Save, this
		/// returns an empty array instead of failing.
		/// </summary>
		public byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AwsData currentData, AwsData oldData)
		{
			var ms = new MemoryStream();
			GenerateAssessmentDocument(theme, reportStyle, ms, currentData, oldData);
			return ms.ToArray();
		}

		public void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, MemoryStream ms, AwsData currentData, AwsData oldData)
		{
			// Saved so the caller's culture is restored after the try/catch. The catch takes every
			// exception, so the restore also runs when generation fails.
			CultureInfo oldCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			_reportStyle = reportStyle;
			_aws = currentData;
			_awsOld = oldData;

			try
			{
				// The culture affects date and number formatting and the alphabetical contact
				// sort. A null or empty culture falls back to en-US. An unknown culture name
				// throws CultureNotFoundException, which is logged, and no document is saved.
				if (String.IsNullOrEmpty(currentData.culture))
					Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
				else
					Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(currentData.culture);

				_reportStyle.IsLandscape = true;
				_reportStyle.HeaderPadding = 80;
				_reportStyle.SetRunDateAWS(currentData);

				var oux = new OfficeWordAPIUtil(theme);
				var charts = new ChartsAndGraphs(theme);

				WordDocument doc = new WordDocument();

				// Set the margins and landscape page size.
				PageMargins myMargins = OfficeWordAPIUtil.Margins;

				// Define the default section.
				Section sect1 = new Section();
				sect1.PageMargins = myMargins; // set section margins
				// The landscape page size matches IsLandscape being set to true above.
				sect1.PageSize = _reportStyle.GetLandscapePageSize();

				doc.Body.Section = sect1;
				doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
				// subTitle and reportName share key S1, while reportTitle and shortTitle share key
				// S2. The cover receives shortTitle followed by reportName.
				string subTitle = IL8NHelper._getstring(category, "S1", category);
				string reportTitle = IL8NHelper._getstring(category, "S2", "AWS ASSESSMENT");
				string reportName = IL8NHelper._getstring(category, "S1", category);
				string shortTitle = IL8NHelper._getstring(category, "S2", "AWS ASSESSMENT");

				// The same flag also chooses which table-of-contents layout TableOfContents
				// writes.
				if (OfficeWordAPIUtil.ReportModernizationEnabled)
					_reportStyle.SetHeadersAndFootersReportModernization(doc, subTitle, reportTitle, reportStyle, theme, "");
				else
					_reportStyle.SetHeadersAndFooters(doc, subTitle, reportTitle);
				//add report cover
				_reportStyle.ReportName = new List<string> { shortTitle, reportName };
				_reportStyle.AddCoverTable(doc);
				OfficeWordAPIUtil.AddPageBreak(doc);

				GetReportSections();

				// TableOfContents assigns the SectionNumber and BookmarkId that AddSectionTitle
				// and AddSubSectionTitle later print. So it must run after GetReportSections and
				// before PrintReportSections.
				TableOfContents(doc);
				PrintReportSections(doc);
				doc.Save(ms);
			}
			catch (Exception ex)
			{
				ReportLogger.Log(ex);
			}

			Thread.CurrentThread.CurrentCulture = oldCulture;
		}

		/// <summary>
		/// Top-level sections created with a null render delegate only print a heading, and their
		/// content comes from their subsections. The account and contact section is built first, so
		/// it becomes section 1.
		/// </summary>
		void GetReportSections()
		{
			_sections = new List<KeyValuePair<ReportSection, List<ReportSection>>>();

			AddAccountAndContactSections();

			// Regions and Services have no subsections, so their own delegates render the content.
			// They become sections 2 and 3.
			AddSection(_sections, new ReportSection(IL8NHelper._getstring(category, "S5", "AWS Regions"), AWSRegionsSection));
			AddSection(_sections, new ReportSection(IL8NHelper._getstring(category, "S6", "Enabled AWS Services List"), AWSServicesSection));

			AddSection(_sections, new ReportSection(IL8NHelper._getstring(category, "S7", "IAM"), null), new List<ReportSection>
			{
				new ReportSection(IL8NHelper._getstring(category, "S8", "User Groups"), IAMUserGroupsSection),
				new ReportSection(IL8NHelper._getstring(category, "S9", "Users"), IAMUsersSection),
				new ReportSection(IL8NHelper._getstring(category, "S10", "Roles"), IAMRolesSection),
				new ReportSection(IL8NHelper._getstring(category, "S11", "Policies"), IAMPoliciesSection),
				new ReportSection(IL8NHelper._getstring(category, "S12", "Identity Providers"), IAMIdentityProvidersSection),
			});

			AddSection(_sections, new ReportSection(IL8NHelper._getstring(category, "S13", "VPC"), null), new List<ReportSection>
			{
				new ReportSection(IL8NHelper._getstring(category, "S14", "VPCs"), VPCsSection),
				new ReportSection(IL8NHelper._getstring(category, "S15", "NAT Gateways"), VPCNATGatewaysSection),
				new ReportSection(IL8NHelper._getstring(category, "S16", "Subnets"), VPCSubnetsSection),
				new ReportSection(IL8NHelper._getstring(category, "S17", "Internet Gateways"), VPCInternetGatewaysSection),
				new ReportSection(IL8NHelper._getstring(category, "S18", "VPN Connections"), VPCVPNConnectionsSection),
				new ReportSection(IL8NHelper._getstring(category, "S19", "Peering Connections"), VPCPeeringConnectionsSection),
			});

			AddSection(_sections, new ReportSection(IL8NHelper._getstring(category, "S20", "EC2"), null), new List<ReportSection>
			{
				new ReportSection(IL8NHelper._getstring(category, "S21", "Instances"), EC2InstancesSection),
				new ReportSection(IL8NHelper._getstring(category, "S22", "Elastic IPs"), EC2ElasticIPsSection),
				new ReportSection(IL8NHelper._getstring(category, "S23", "Keypairs"), EC2KeypairsSection),
				new ReportSection(IL8NHelper._getstring(category, "S24", "Placement Groups"), EC2PlacementGroupsSection),
				new ReportSection(IL8NHelper._getstring(category, "S25", "Snapshots"), EC2SnapshotsSection),
				new ReportSection(IL8NHelper._getstring(category, "S26", "Dedicated Hosts"), EC2DedicatedHostsSection),
				new ReportSection(IL8NHelper._getstring(category, "S27", "Load Balancers"), EC2LoadBalancersSection),
				new ReportSection(IL8NHelper._getstring(category, "S28", "Security Groups"), EC2SecurityGroupsSection),
				new ReportSection(IL8NHelper._getstring(category, "S29", "Volumes"), EC2VolumesSection),
			});

			AddSection(_sections, new ReportSection(IL8NHelper._getstring(category, "S30", "RDS"), null), new List<ReportSection>
			{
				new ReportSection(IL8NHelper._getstring(category, "S31", "DB Instances"), RDSDBInstancesSection),
				new ReportSection(IL8NHelper._getstring(category, "S32", "Reserved Instances"), RDSReservedInstancesSection),
				new ReportSection(IL8NHelper._getstring(category, "S33", "Snapshots"), RDSSnapshotsSection),
			});

			AddSection(_sections, new ReportSection(IL8NHelper._getstring(category, "S34", "S3"), null), new List<ReportSection>
			{
				new ReportSection(IL8NHelper._getstring(category, "S35", "Summary"), S3SummarySection),
				new ReportSection(IL8NHelper._getstring(category, "S36", "Buckets"), S3BucketsSection)
			});
		}

		/// <summary>
		/// When subsections is left null, PrintReportSections skips the subsection loop for that
		/// entry.
		/// </summary>
		void AddSection(List<KeyValuePair<ReportSection, List<ReportSection>>> sections, ReportSection section, List<ReportSection> subsections = null)
		{
			sections.Add(new KeyValuePair<ReportSection, List<ReportSection>>(section, subsections));
		}

		/// <summary>
		/// Builds section 1. It starts with the Account Settings subsection and then adds one
		/// subsection per contact type found in either assessment.
		/// </summary>
		void AddAccountAndContactSections()
		{
			var subsections = new List<ReportSection>();

			subsections.Add(new ReportSection(IL8NHelper._getstring(category, "S3", "Account Settings"), AccountSettingsSection));

			_contactTableRowSelectors = new KeyValuePair<string, Func<AccountInfo, string>>[]
			{
				new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S42", "Full Name"), x=>x.FullName),
				new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S43", "Address"), x=>x.Address),
				new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S44", "City"), x=>x.City),
				new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S45", "State"), x=>x.State),
				new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S46", "Postal Code"), x=>x.PostalCode),
				new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S47", "Country"), x=>x.CountryCode),
				new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S48", "Phone"), x=>x.PhoneNumber),
				new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S49", "Company Name"), x=>x.CompanyName),
				new KeyValuePair<string, Func<AccountInfo, string>>(IL8NHelper._getstring(category, "S50", "Website URL"), x=>x.Website),
			};

			// load a list of contacts to create a contact section for each
			var contactPairs = new List<Tuple<AccountInfo, AccountInfo>>();
			IEnumerable<AccountInfo> currentContacts = _aws.GetContactInformation(true).Values;
			// The old assessment is optional. When it is missing, the empty list makes every
			// current contact pair with a null old contact.
			IEnumerable<AccountInfo> oldContacts = _awsOld?.GetContactInformation(true).Values;
			if (oldContacts == null)
				oldContacts = new List<AccountInfo>();

			// first, we'll check if the contact with the same type exist in the old assessment
			// if exist, we will create a report section for comparison, if not, we will only whow the current contact status
			foreach (var contact in currentContacts)
			{
				// Takes the first old contact of the same type. The pair's second item is null
				// when the old data has no contact of that type.
				var old = oldContacts.Where(c => c.ContactType == contact.ContactType).FirstOrDefault();
				contactPairs.Add(new Tuple<AccountInfo, AccountInfo>(contact, old));
			}

			// next, we'll check the old assessment for any contacts that the current document does not have
			// if found, we will generate a report section for the old contact info
			foreach (var oldContact in oldContacts.Where(x => !currentContacts.Any(c => c.ContactType == x.ContactType)))
			{
				contactPairs.Add(new Tuple<AccountInfo, AccountInfo>(null, oldContact));
			}

			if (contactPairs.Any())
			{
				//we want to sort the contact sections in a specific order, so we'll do a custom sort
				//the order is: primary contact, then by pairing and differences, then alphabetical
				var contactPropertySelectors = _contactTableRowSelectors.Select(x => x.Value).ToList();
				// Example of the resulting order for the pairs (Primary, Primary), (Operations,
				// Operations) differing only in phone, (null, Security) and (Billing, null).
				// Primary comes first. Billing comes next, because it has a current contact but no
				// old one. Operations follows. Security is last, because it has no current
				// contact.
				contactPairs.Sort((a, b) =>
				{
					string aType = a.Item1 == null ? a.Item2.ContactType : a.Item1.ContactType;
					string bType = b.Item1 == null ? b.Item2.ContactType : b.Item1.ContactType;

					// if the given contact type is "Primary", it should be ranked higher
					if (aType == "Primary" && bType != "Primary")
						return -1;
					else if (aType != "Primary" && bType == "Primary")
						return 1;

					// sections without a current contact come after those with one; sections without an old contact come first
					else if (a.Item1 == null && b.Item1 != null)
						return 1;
					else if (a.Item1 != null && b.Item1 == null)
						return -1;
					else if (a.Item2 == null && b.Item2 != null)
						return -1;
					else if (a.Item2 != null && b.Item2 == null)
						return 1;

					//If a particular contact section has differences between its pair sections, it will be shown first
					var aPairDifferences = contactPropertySelectors.Where(s => a.Item1 != null && a.Item2 != null && s(a.Item1) != s(a.Item2));
					var bPairDifferences = contactPropertySelectors.Where(s => b.Item1 != null && b.Item2 != null && s(b.Item1) != s(b.Item2));

					if (aPairDifferences.Any() && !bPairDifferences.Any())
						return -1;
					else if (bPairDifferences.Any() && !aPairDifferences.Any())
						return 1;

					// otherwise, we will rank them alphabetically by contact type
					return aType.CompareTo(bType);
				});

				// Each delegate captures its own pair, and the section is only rendered later in
				// PrintReportSections. AddRange enumerates the Select once, so each ReportSection
				// object is created a single time.
				var contactSections = contactPairs.Select(pair => new ReportSection((pair.Item1 == null ? pair.Item2.ContactType : pair.Item1.ContactType) + " " + IL8NHelper._getstring(category, "S270", "Contact Information"), (doc) => ContactInformationSection(doc, pair)));
				subsections.AddRange(contactSections);
			}

			// Added even when there are no contacts, because Account Settings is always present.
			AddSection(_sections, new ReportSection(IL8NHelper._getstring(category, "S4", "Account and Contact Information"), null), subsections);
		}

		/// <summary>
		/// Numbers top-level sections from 1 and subsections as n.m, storing the results on the
		/// shared ReportSection objects. For example, Users under IAM (section 4) gets the number
		/// "4.2" in both layouts. The bookmark text is "4.2 - Users" in the classic layout and
		/// "4.2Users" in the modern one.
		/// </summary>
		void TableOfContents(WordDocument doc)
		{
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S239", "Table of Contents"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, size: 1);

			if (OfficeWordAPIUtil.ReportModernizationEnabled)
			{
				int sectionNum = 1;
				foreach (var section in _sections)
				{
					int subsectionNum = 1;
                    // The modern layout collects every subsection's bookmark and label first,
                    // because the entries are written in a single call together with their parent
                    // section.
                    List<KeyValuePair<string, string>> subsections = new List<KeyValuePair<string, string>>();
                    if (section.Value != null)
					{
						foreach (var subsection in section.Value)
						{
							subsection.BookmarkId = SurveyResults.GetBookmarkId(sectionNum.ToString() + "." + subsectionNum.ToString() + subsection.Title);
                            subsections.Add(new KeyValuePair<string, string>(subsection.BookmarkId, sectionNum.ToString() + "." + subsectionNum.ToString() + " " + subsection.Title));
                            subsection.SectionNumber = string.Format("{0}.{1}", sectionNum, subsectionNum);
							subsectionNum++;
						}
					}

					var item = section.Key;
					item.BookmarkId = SurveyResults.GetBookmarkId(sectionNum.ToString() + " - " + item.Title);
					item.SectionNumber = sectionNum.ToString();
					ReportModernUtil.AddHyperlinkToBookmarkReportModernization(item.BookmarkId, item.Title, sectionNum, doc, subsections);
					sectionNum++;
				}
			}
			else
			{
				int sectionNum = 1;
				foreach (var section in _sections)
				{
					int subsectionNum = 1;

					// add the main section's heading
					var item = section.Key;
					var sectionTitle = sectionNum.ToString() + " - " + item.Title;
					item.BookmarkId = SurveyResults.GetBookmarkId(sectionTitle);
					item.SectionNumber = sectionNum.ToString();
					// The last argument is 0 for section entries and 1 for subsection entries.
					OfficeWordAPIUtil.AddHyperlinkToBookmark(item.BookmarkId, sectionTitle, "", doc, 0);

					// add subsection headings
					if (section.Value != null)
					{
						foreach (var subsection in section.Value)
						{
							var subSectionTitle = sectionNum.ToString() + "." + subsectionNum.ToString() + " - " + subsection.Title;
							subsection.BookmarkId = SurveyResults.GetBookmarkId(subSectionTitle);
							OfficeWordAPIUtil.AddHyperlinkToBookmark(subsection.BookmarkId, subSectionTitle, "", doc, 1);
							subsection.SectionNumber = string.Format("{0}.{1}", sectionNum, subsectionNum);
							subsectionNum++;
						}
					}
					sectionNum++;
				}
			}
			OfficeWordAPIUtil.AddPageBreak(doc);
		}

		/// <summary>
		/// Each top-level section starts with a page-break heading. Subsections are separated by an
		/// empty paragraph. Subsection Render is called without the null check that top-level
		/// sections get, so every subsection needs a delegate.
		/// </summary>
		void PrintReportSections(WordDocument doc)
		{
			foreach (var section in _sections)
			{
				var sectionInfo = section.Key;
				AddSectionTitle(doc, sectionInfo);

				if (sectionInfo.Render != null)
				{
					sectionInfo.Render(doc);
				}

				if (section.Value != null)
				{
					foreach (var subsection in section.Value)
					{
						OfficeWordAPIUtil.AddEmptyPara(doc);
						AddSubSectionTitle(doc, subsection);
						subsection.Render(doc);
					}
				}
			}
		}

		void AddSectionTitle(WordDocument doc, ReportSection sectionInfo)
		{
			OfficeWordAPIUtil.AddPageBreakH1(doc, sectionInfo.SectionNumber + " - " + sectionInfo.Title);
			// The bookmark follows its heading so the table-of-contents hyperlinks land on it.
			OfficeWordAPIUtil.AddBookmark(sectionInfo.BookmarkId, doc);
			OfficeWordAPIUtil.AddEmptyPara(doc);
		}

		void AddSubSectionTitle(WordDocument doc, ReportSection sectionInfo)
		{
			OfficeWordAPIUtil.AddH2(doc, sectionInfo.SectionNumber + " - " + sectionInfo.Title);
			OfficeWordAPIUtil.AddBookmark(sectionInfo.BookmarkId, doc);
		}

		string GetEnabledDisabledFromBool(bool enabled)
		{
			if (enabled)
			{
				return IL8NHelper._getstring(category, "S268", "Enabled");
			}
			else
			{
				return IL8NHelper._getstring(category, "S269", "Disabled");
			}
		}

		string GetYesNoFromBool(bool yes)
		{
			if (yes)
			{
				return IL8NHelper._getstring(category, "S37", "Yes");
			}
			else
			{
				return IL8NHelper._getstring(category, "S38", "No");
			}
		}

		string ReplaceDateMinValueWithNever(string date)
		{
			// Matches only this exact text of DateTime.MinValue. A value with fractional seconds
			// or a different format is returned unchanged.
			return date == "0001-01-01 00:00:00" ? IL8NHelper._getstring(category, "S198","<never>") : date;
		}

		string ReplaceDateMinValueWithEmpty(string date)
		{
			return date == "0001-01-01 00:00:00" ? "" : date;
		}

		bool IsDateMoreThan30DaysOld(string date)
		{
			// Removes everything from the first '.' on, so fractional seconds such as ".123" do
			// not break the exact-format parse below.
			if (date.Contains('.'))
			{
				date = date.Split('.')[0];
			}
			// Throws FormatException for an empty string or any layout other than yyyy-MM-dd
			// HH:mm:ss. A null date already throws at the Contains call.
			DateTime parsedDate = DateTime.ParseExact(date.ToString().Trim(), "yyyy-MM-dd HH:mm:ss", System.Threading.Thread.CurrentThread.CurrentCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
			// Measured against the current assessment's run date, not the clock. TimeSpan.Days
			// drops the partial day, so 30 days and 23 hours gives 30 and returns false, while 31
			// days returns true. Dates after the run date give a negative value and return false.
			return (_aws.runDate - parsedDate).Days > 30;
		}
	}
}
