/*
 * Writes the landscape full detail assessment report as a Word document, saving it in chunks
 * through PageChunkManager. GenerateAssessmentDocument first sets the thread culture, page layout,
 * styles, headers and cover, and builds the table of contents through NetworkLargeFullDetail2. It
 * then writes the network-wide summary sections, one block of subsections per domain or workgroup,
 * and the network-wide server, printer, share, patch, security and appendix sections. Most blocks
 * are gated by the custom report template and numbered by a running section counter. Every
 * bookmark goes into one shared dictionary, which is handed to PageChunkManager after the last
 * chunk is saved, and the original culture is restored at the end.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Ionic.Zip;
using MindFusion.Gauges;
using MindFusion.Gauges.WinForms;
using static NetworkAssessment.Issue;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using NLog;
using System.Diagnostics;
using System.Data.SQLite;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
	/// <summary>
	/// Builds the full detail assessment report as a Word document,
	/// broken out by domain or workgroup, followed by the network-wide sections.
	/// </summary>
	public partial class NetworkLargeFullDetail
	{
		/// <summary>
		/// Produces the whole report in one pass and returns nothing; output goes out through
		/// PageChunkManager. The variables object carries the custom template, affected text
		/// category and bookmark dictionary, and is updated while the method runs.
		/// userIdentificationWorksheet is tested for null to switch worksheet mode on or off, and
		/// is otherwise only passed on to the user tables.
		/// </summary>
		public static void GenerateAssessmentDocument(ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, PageChunkManager pcm, AssessmentData data, NetworkAssessment.Openvas.OpenVasBuilder openVasBuilder, global::NetworkAssessment.Survey.Model.Survey userIdentificationWorksheet, Stream outStream, string[] savedServices, NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetailVariables, ReportParameterCollection reportParameterCollection)
		{
			// A fresh dictionary for each run, so bookmark ids from an earlier report on the same
			// variables object are not carried into this one. Every AddBookmark call below records
			// into this instance, directly or through the second variables object.
			networkLargeFullDetailVariables.bookmarkidAndTargetDict = new Dictionary<string, string>();

			// Captured before the try block so the culture can be put back at the end, even when
			// generation throws and the catch block absorbs the error.
			System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// Both the passed style and the style attached to data get the run date, because later
			// calls use each of them. Headers, cover and the variables object use
			// data.reportStyle, while several table builders are given the reportStyle parameter.
			reportStyle.SetRunDateAd(data, false);
			data.reportStyle.SetRunDateAd(data, false);

			networkLargeFullDetailVariables._reportStyle = data.reportStyle;
			// alternateRowColor is a static member, not a local, so the colour read from the style
			// stays set after this call returns.
			alternateRowColor = networkLargeFullDetailVariables._reportStyle.GetAlternateRowColor();

			// Check if we have a user identification worksheet
			bool userIdentificationWorksheetExists = userIdentificationWorksheet != null;

			// The thread culture is switched for the whole build, so number and date formatting
			// follow data.culture, with en-US used when it is null or empty. An unknown culture
			// name makes the CultureInfo constructor throw. Control then goes to the catch block
			// and generation ends with only a log entry.
			try
			{
				//making sure decimal values are correctly working
				if (string.IsNullOrEmpty(data.culture))
					System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
				else
					System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

				// Landscape is forced on the shared style object; the page size of the document's
				// single section is then read from the same object.
				networkLargeFullDetailVariables._reportStyle.IsLandscape = true;
				networkLargeFullDetailVariables._reportStyle.HeaderPadding = 151;

				OfficeWordAPIUtil utils = new OfficeWordAPIUtil(theme);
				ChartsAndGraphs graphs = new ChartsAndGraphs(theme);

				// One document with a single section: margins come from OfficeWordAPIUtil and the
				// page size from the style's landscape size.
				WordDocument doc = new WordDocument();
				var margins = OfficeWordAPIUtil.Margins;
				Section section = new Section { PageMargins = margins,
						   PageSize = networkLargeFullDetailVariables._reportStyle.GetLandscapePageSize()
				  };

				doc.Body.Section = section;

				// Style definitions and the list style are assigned before any paragraph that
				// names "Heading 1" or "Heading 2" is added.
				doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
				OfficeWordAPIUtil.CreateListStyle(doc);

				// These four lookups give starting values only. The calls to
				// GetCustomOrOriginalSectionText just below replace all four, each with a template
				// override or a localized default.
				string docXTitle = IL8NHelper._getstring("Full Detail Report", "S1", "Full Detail Report");
				string docxAssessmentText = IL8NHelper._getstring("Full Detail Report", "S2", "NETWORK ASSESSMENT");
				string coverPageTitle = IL8NHelper._getstring("Full Detail Report", "S1", "Full Detail Report");
				string coverPageAssessmentText = IL8NHelper._getstring("Full Detail Report", "S3", "Network Assessment");

				// Section names depend on what the affected text category is

				docXTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetailVariables.customReportTemplate, "Header Title", IL8NHelper._getstring("Full Detail Report", "S1", "Full Detail Report"));
				docxAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetailVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring("Full Detail Report", "S2", "NETWORK ASSESSMENT"));
				coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetailVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring("Full Detail Report", "S1", "Full Detail Report"));
				coverPageAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetailVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring("Full Detail Report", "S3", "Network Assessment"));

				// The affected text category picks which localized defaults feed the header and
				// cover texts. For the cyber risk category only the two assessment texts change.
				// For the NIST category all four change. Any other category keeps the general full
				// detail texts, and the custom template can still override each text through its
				// named entry.
				if (networkLargeFullDetailVariables.affectedTextCategory.Equals(CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME))
				{
					docXTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetailVariables.customReportTemplate, "Header Title", IL8NHelper._getstring("Full Detail Report", "S1", "Full Detail Report"));
					docxAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetailVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME, "S2", "CYBER RISK ASSESSMENT"));
					coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetailVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring("Full Detail Report", "S1", "Full Detail Report"));
					coverPageAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetailVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME, "S3", "Cyber Risk Assessment"));
				}
				else if (networkLargeFullDetailVariables.affectedTextCategory.Equals(NIST_FULL_DETAIL_REPORT_CATEGORY_NAME))
				{
					docXTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetailVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(NIST_FULL_DETAIL_REPORT_CATEGORY_NAME, "S3", NIST_FULL_DETAIL_REPORT_CATEGORY_NAME));
					docxAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetailVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(NIST_FULL_DETAIL_REPORT_CATEGORY_NAME, "S1", "NIST CSF ASSESSMENT"));
					coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetailVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(NIST_FULL_DETAIL_REPORT_CATEGORY_NAME, "S3", NIST_FULL_DETAIL_REPORT_CATEGORY_NAME));
					coverPageAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetailVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(NIST_FULL_DETAIL_REPORT_CATEGORY_NAME, "S2", "NIST CSF Assessment"));
				}

				// The page header shows the title and the assessment text, while the cover table
				// below lists the assessment text first and the title second.
				networkLargeFullDetailVariables._reportStyle.SetHeadersAndFooters(doc,
					docXTitle,
					docxAssessmentText);

				networkLargeFullDetailVariables._reportStyle.ReportName = new List<string>
				{
					coverPageAssessmentText,
					coverPageTitle
				};
				// AddCoverTable is called after ReportName has been set, and the chunkable page
				// break that follows ends the cover page.
				networkLargeFullDetailVariables._reportStyle.AddCoverTable(doc);

				// AddChunkablePageBreak takes doc by ref, so it may hand back a different
				// WordDocument. All code after such a call must keep using doc and must not hold
				// on to an earlier reference.
				OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

				// Table of Contents
				NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables = new NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables();
				// The table of contents is built by NetworkLargeFullDetail2 with its own variables
				// type, so the style, bookmark dictionary, category and template are copied across
				// first. After the copy both objects point at the same dictionary instance.
				networkLargeFullDetail2Variables._reportStyle = networkLargeFullDetailVariables._reportStyle;
				networkLargeFullDetail2Variables.bookmarkidAndTargetDict = networkLargeFullDetailVariables.bookmarkidAndTargetDict;
				networkLargeFullDetail2Variables.affectedTextCategory = networkLargeFullDetailVariables.affectedTextCategory;
				networkLargeFullDetail2Variables.customReportTemplate = networkLargeFullDetailVariables.customReportTemplate;
				// The table of contents is written before any section exists; the bookmarks added
				// below and the final overwrite call work with the same dictionary.
				NetworkLargeFullDetail2.TableOfContentNonModernized(ref doc, data, openVasBuilder, networkLargeFullDetail2Variables);
				// Copied back in case the callee replaced the dictionary, so later bookmarks and
				// the final overwrite use whichever instance it ended with.
				networkLargeFullDetailVariables.bookmarkidAndTargetDict = networkLargeFullDetail2Variables.bookmarkidAndTargetDict;

				// Running number for Heading 1 sections; subsections are written as s.n with
				// separate counters.
				int s;

				bool isRunByNonDcAdmin = false;
				// This list drives the per-domain loop and most of the document after it. The same
				// GetRenameNoDomainToOther value is passed again to the workgroup heading, time
				// servers and major applications calls.
				List<SqlDomain> workgroupDomainsWhichHasAtLeastOneComputerAFourDigitScoreFirst = data.GetDomainsAddOtherWorkgroupIfNegativeComputers(NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables));
				// isRunByNonDcAdmin becomes true only when the list is non-null and has at least
				// one entry, and a true value suppresses the "Domain: No Domain" section below. A
				// null or empty list leaves it false.
				if (data != null && workgroupDomainsWhichHasAtLeastOneComputerAFourDigitScoreFirst != null)
				{
					if (workgroupDomainsWhichHasAtLeastOneComputerAFourDigitScoreFirst.Count > 0)
					{
						isRunByNonDcAdmin = true;
					}
				}

				// Row counts gathered up front decide later whether the password strength, patch
				// summary, internet access, speed test and internet domain sections are written at
				// all. Each count stays 0 unless GetCountFromTable sets it through ref.
				int mbsaPasswordRows = 0;
				int mbsaUpdateRows = 0;
				int linuxPackagesRows = 0;
				int macPatchRows = 0;
				int winUpdateTable = 0;
				// An empty filter string counts all rows. The count is reset to 0 when
				// WasMBSAPasswordsRunInEnglish is false, so the password strength section depends
				// on that check as well as on the row count.
				data.db.GetCountFromTable("mbsas", "", ref mbsaPasswordRows);
				if (!data.WasMBSAPasswordsRunInEnglish())
				{
					mbsaPasswordRows = 0;
				}

				// Only rows with a non-empty updatesOutput are counted here, and, as above, the
				// count is reset to 0 when the English check fails.
				data.db.GetCountFromTable("mbsas", "updatesOutput != ''", ref mbsaUpdateRows);
				if (!data.WasMBSAUpdatesRunInEnglish())
				{
					mbsaUpdateRows = 0;
				}

				// The Linux and mac counts are read only when the matching tables are reported
				// present; otherwise they stay 0 and add nothing to the patch summary test.
				if (data.HasLinuxDataTables())
				{
					data.db.GetCountFromTable("linuxPkgsPatches", "", ref linuxPackagesRows);
				}

				if (data.HasMacDataTables())
				{
					data.db.GetCountFromTable("macPatches", "", ref macPatchRows);
				}

				// Counted without a table check, unlike the Linux and mac tables above.
				data.db.GetCountFromTable("windowsUpdates", "", ref winUpdateTable);

				int internetAccessRows = 0;
				data.db.GetCountFromTable("internetAccess", "", ref internetAccessRows);
				int ndtRows = 0;
				data.db.GetCountFromTable("ndts", "", ref ndtRows);
				int externalDomainsRows = 0;
				data.db.GetCountFromTable("externalDomains", "", ref externalDomainsRows);
				// Ends the table of contents before the first numbered section.
				OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
				// Id of the last section that the template includes. A section whose id equals
				// this value skips its trailing page break. For example, if "Local Accounts" is
				// the last included section, no break is added after its table.
				string sectionBeingGenerated = CustomReportHelperNA.GetLastIncludedSectionId(networkLargeFullDetailVariables.customReportTemplate);
				// Numbering starts at 1 with the first included section, so excluded sections
				// leave no gaps: with Discovery Tasks excluded, Assessment Summary becomes section
				// 1.
				s = 1;

				// Most sections follow this pattern: a template check by section name, a bookmark,
				// a numbered heading, text, the table, and then a page break unless this is the
				// last included section.
				if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Discovery Tasks"))
				{
					OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S70", "DiscoveryTasks"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);

					// s is passed by value and advanced here after the table, so the next section
					// gets the following number.
					AddDiscoveryTasksTable(ref doc, data, pcm, networkLargeFullDetailVariables, s);
					s++;
					if (!sectionBeingGenerated.Equals("Discovery Tasks"))
						OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
				}


				if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Assessment Summary"))
				{
					OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S73", "AssessmentSummary"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);

					AddAssessmentSummaryTable(ref doc, data, openVasBuilder, userIdentificationWorksheetExists, pcm, networkLargeFullDetailVariables, s);
					s++;
					if (!sectionBeingGenerated.Equals("Assessment Summary"))
						OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
				}


				// The Azure check reads the second variables object's template, which holds the
				// same template as the first object after the copy above.
				if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Azure"))
				{
					// The fields are copied again before the call, so the second object matches
					// the first even if sections in between replaced the first object's
					// dictionary.
					networkLargeFullDetail2Variables._reportStyle = networkLargeFullDetailVariables._reportStyle;
					networkLargeFullDetail2Variables.bookmarkidAndTargetDict = networkLargeFullDetailVariables.bookmarkidAndTargetDict;
					networkLargeFullDetail2Variables.affectedTextCategory = networkLargeFullDetailVariables.affectedTextCategory;
					networkLargeFullDetail2Variables.customReportTemplate = networkLargeFullDetailVariables.customReportTemplate;
					// s goes by ref, so this call advances the counter for whatever headings it
					// writes. No page break is added here; the call receives sectionBeingGenerated
					// instead.
					NetworkLargeFullDetail2.AzureSectionModernizedNonmodernizedSupported(ref doc, reportStyle, pcm, data, savedServices, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, ref s, sectionBeingGenerated, networkLargeFullDetail2Variables.customReportTemplate, reportParameterCollection);
					networkLargeFullDetailVariables.bookmarkidAndTargetDict = networkLargeFullDetail2Variables.bookmarkidAndTargetDict;
				}


				// A single "Domain: No Domain" heading and text are written only when the domain
				// list is null or empty, and no table follows them.
				if (!isRunByNonDcAdmin)
				{
					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Domain: No Domain"))
					{
						var sectionTitle = "";
						var sectionText = "";

						// GetSectionTitleAndText fills both title and text through ref from the
						// template entry for the named section, with the localized strings given
						// here as defaults.
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Domain: No Domain", 
							IL8NHelper._getstring("Full Detail Report", "S31", "Domain: No Domain"),
							IL8NHelper._getstring("Full Detail Report", "S76", "No domain controllers were discovered."));
						
						OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S30", "NoDomain"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
						// The heading is the number, a spaced dash and the title; with s = 3 and
						// the default title it reads "3 - Domain: No Domain".
						OfficeWordAPIUtil.AddParagraphStyle(doc, s + " - " + sectionTitle, "Heading 1");
						OfficeWordAPIUtil.AddEmptyParagraph(doc);
						OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, true, false);
						OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

						s++;
					}
				}

				// Everything from here to the final save is generated only when the domain list is
				// non-null. An empty list skips the loop but still runs the network-wide sections
				// after it.
				if (workgroupDomainsWhichHasAtLeastOneComputerAFourDigitScoreFirst != null)
				{
					// i numbers domains from 0 and is used only in bookmark ids; the visible
					// heading number comes from s.
					int i = 0;
					foreach (SqlDomain domain in workgroupDomainsWhichHasAtLeastOneComputerAFourDigitScoreFirst)
					{
						// The domain bookmark is added before any template check, so each domain
						// gets one even when none of its sections are included. If the lookup
						// returns its default, the first domain's id is "Domain0".
						OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + i, doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
						if (domain.IsWorkgroup)
						{
							if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Workgroup:"))
							{
								var sectionTitle = "";
								var sectionText = "";
								var defaultText = IL8NHelper._getstring("Full Detail Report", "S77", "This section and corresponding sub-sections contain a comprehensive view of the workgroup.");

								CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Workgroup:",
									IL8NHelper._getstring("Full Detail Report", "S71", "Workgroup:"), defaultText);


								// The helper receives the default text and sectionText by ref and
								// can replace the text for this workgroup. It runs after the
								// template lookup, so any replacement it makes is what gets
								// written.
								NetworkLargeFullDetail2.SetReplacedOtherWorkgroupOrNoDomainColonSectionText(domain, defaultText, ref sectionText);

								// Workgroup headings are built by the domain object from the title
								// plus a space and the rename flag, so the title is not trimmed
								// the way domain headings are.
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + " - " + domain.GetWorkgroupColonDomainNameStringReplacedWithTranslatedOtherEndpoints(sectionTitle+" ", NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables)),  "Heading 1");
								OfficeWordAPIUtil.AddEmptyParagraph(doc);
								OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
								OfficeWordAPIUtil.AddEmptyParagraph(doc);
							}
						}
						else
						{
							if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Domain"))
							{
								var sectionTitle = "";
								var sectionText = "";
								CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Domain",
									IL8NHelper._getstring("Full Detail Report", "S7", "Domain"), 
									IL8NHelper._getstring("Full Detail Report", "S78", "This section and corresponding sub-sections contain a comprehensive view of the domain."));

								// Trailing colons are trimmed before one is added back, so
								// "Domain" and "Domain:" as titles both give "4 - Domain: CORP"
								// for a domain named corp with s = 4.
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + " - " + sectionTitle.TrimEnd(':') + ": " + domain.name.ToUpper(), "Heading 1");
								OfficeWordAPIUtil.AddEmptyParagraph(doc);
								OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
								OfficeWordAPIUtil.AddEmptyParagraph(doc);
							}
							
						}

						// The subsection counter restarts at 1 for each domain and goes up after
						// every subsection heading, giving 4.1, 4.2 and so on under domain 4.
						int domainSectionIndex = 1;



						// The domain controller, FSMO role, organizational unit and group policy
						// subsections are written only for domains, never for workgroups.
						if (!domain.IsWorkgroup)
						{
							if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Domain Controllers"))
							{
								var sectionTitle = "";
								var sectionText = "";
								CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Domain Controllers",
									IL8NHelper._getstring("Full Detail Report", "S10", "Domain Controllers"),
									IL8NHelper._getstring("Full Detail Report", "S80", "This section contains a listing of all domain controllers and their corresponding status."));
								OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

								// Subsection bookmarks add a suffix to the domain id, for example
								// "Domain0DC" when the lookups return their defaults, so ids stay
								// distinct across domains.
								OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + i + IL8NHelper._getstring("Full Detail Report", "S9", "DC"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + domainSectionIndex + " - " + sectionTitle, "Heading 2");
								domainSectionIndex++;
								OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

								OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
								OfficeWordAPIUtil.AddEmptyParagraph(doc);

								AddDomainControllersTable(ref doc, data, domain, pcm);
								if (!sectionBeingGenerated.Equals("Domain Controllers"))
									OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
							}

							if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "FSMO Roles"))
							{
								var sectionTitle = "";
								var sectionText = "";
								CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "FSMO Roles",
									IL8NHelper._getstring("Full Detail Report", "S12", "FSMO Roles"),
									IL8NHelper._getstring("Full Detail Report", "S82", "This section contains a listing of all FSMO (Flexible Single Master Operation) roles, which are needed to operate a Windows domain."));

								OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + i + IL8NHelper._getstring("Full Detail Report", "S11", "FSMO"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + domainSectionIndex + " - " + sectionTitle, "Heading 2");
								domainSectionIndex++;
								OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

								OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
								OfficeWordAPIUtil.AddEmptyParagraph(doc);

								AddFsmoRolesTable(ref doc, data, domain, pcm);
								if (!sectionBeingGenerated.Equals("FSMO Roles"))
									OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
							}

							if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Organizational Units"))
							{
								var sectionTitle = "";
								var sectionText = "";
								CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Organizational Units",
									IL8NHelper._getstring("Full Detail Report", "S14", "Organizational Units"),
									IL8NHelper._getstring("Full Detail Report", "S84", "This section contains a hierarchical view of all organizational units from within Active Directory."));

								OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + i + IL8NHelper._getstring("Full Detail Report", "S13", "OU"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + domainSectionIndex + " - " + sectionTitle, "Heading 2");
								domainSectionIndex++;
								OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

								OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
								OfficeWordAPIUtil.AddEmptyParagraph(doc);

								// Unlike the table builders, AddOuList gets doc without ref, so it
								// cannot replace the caller's document with a new chunk.
								ComplianceHelper.AddOuList(doc, data, domain, global::NetworkAssessment.Survey.Model.Survey.InFormModule.NA);

								if (!sectionBeingGenerated.Equals("Organizational Units"))
									OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
							}

							if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Group Policy Objects"))
							{
								var sectionTitle = "";
								var sectionText = "";
								CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Group Policy Objects",
									IL8NHelper._getstring("Full Detail Report", "S16", "Group Policy Objects"),
									IL8NHelper._getstring("Full Detail Report", "S86", "This section contains a hierarchical view of all group policy objects from within Active Directory. Policies highlighted in green represent enabled policies."));

								OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + i + IL8NHelper._getstring("Full Detail Report", "S15", "GP"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + domainSectionIndex + " - " + sectionTitle, "Heading 2");
								domainSectionIndex++;

								// In worksheet mode a fixed English sentence replaces the template
								// or localized text. The same switch recurs in several sections
								// below.
								if (userIdentificationWorksheetExists) {
									OfficeWordAPIUtil.AddEmptyParagraph(doc);
									OfficeWordAPIUtil.AddParagraph(doc, "This section contains a hierarchical view of all group policy objects from within Active Directory. ", (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
									OfficeWordAPIUtil.AddEmptyParagraph(doc);
								}
								else
								{
									OfficeWordAPIUtil.AddEmptyParagraph(doc);
									OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
									OfficeWordAPIUtil.AddEmptyParagraph(doc);
								}

								AddGroupPolicyList(ref doc, data, domain, userIdentificationWorksheetExists);
								if (!sectionBeingGenerated.Equals("Group Policy Objects"))
									OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
							}
						}

						/* Users */
						if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Users"))
						{
							// These Profiler.Trace calls bracket the users section so its timing
							// shows up in the trace.
							Profiler.Trace("Start Users");

							// Only the title is taken from the template here. The text is handled
							// separately below, because the default text is built from coloured
							// runs rather than a single string.
							string userSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetailVariables.customReportTemplate, "Users", IL8NHelper._getstring("Full Detail Report", "S17", "Users"));

							OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + i + IL8NHelper._getstring("Full Detail Report", "S17", "Users"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);

							if (domain.IsWorkgroup)
							{
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + domainSectionIndex + " - " + userSectionTitle, "Heading 2");
								domainSectionIndex++;

							}
							else
							{
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + domainSectionIndex + " - " + userSectionTitle, "Heading 2");
								domainSectionIndex++;

							}

							// The compromised-credential note is built here but added to the body
							// only in non-worksheet mode, and, when custom text is used, only if
							// that text is non-empty.
							Paragraph DwidOrIdAgent = new Paragraph();

							// The note gets runs only when HasDwidOrIdAgentTable is true. The same
							// check guards each place the paragraph is added, so an empty
							// paragraph is never inserted.
							if (data.HasDwidOrIdAgentTable())
							{
								Run runNA_DwidOrIdAgent_TextPartOne = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("Full Detail Report", "S589", "Accounts where compromised credentials were found using "), false, false, false);
								Run runNA_DwidOrIdAgent_Dwid = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("Full Detail Report", "S590", "Dark Web ID"), false, false, true);
								Run runNA_DwidOrIdAgent_TextPartTwo = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("Full Detail Report", "S591", " after the most recent password change have their Password Last Set dates highlighted in "), false, false, false);
								Run runNA_DwidOrIdAgent_Red = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring("Full Detail Report", "S483", "RED") + ".", false, false, false, "red");

								DwidOrIdAgent.Add(runNA_DwidOrIdAgent_TextPartOne);
								DwidOrIdAgent.Add(runNA_DwidOrIdAgent_Dwid);
								DwidOrIdAgent.Add(runNA_DwidOrIdAgent_TextPartTwo);
								DwidOrIdAgent.Add(runNA_DwidOrIdAgent_Red);

								// One more sentence is appended when
								// HasDarkWebZeroCompromiseObjectHasHundredLivesearchObjectRows
								// reports true.
								bool hasDworWinRmDarkWebCompAndLiveDomainSearch = data.HasDarkWebZeroCompromiseObjectHasHundredLivesearchObjectRows();
								if (hasDworWinRmDarkWebCompAndLiveDomainSearch)
								{
									Run runNA_DwidOrIdAgent_TextPartThree = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring("Full Detail Report", "S592", "Non-monitored domains in Dark Web ID utilize Live Search which only return the most recent 100 compromises."), false, false, false);
									DwidOrIdAgent.Add(runNA_DwidOrIdAgent_TextPartThree);
								}
							}

							if (userIdentificationWorksheetExists)
							{
								OfficeWordAPIUtil.AddEmptyParagraph(doc);
								OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Full Detail Report", "S498", "This section contains a list of accounts with information on each account."), (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
								OfficeWordAPIUtil.AddEmptyParagraph(doc);
							}
							else
							{
								// SectionTextCustomDifferent chooses between the template text and
								// the built-in coloured paragraph. When it is true, the template
								// text is used, with the section's original text as the fallback.
								bool sectionHasHeaderPlusText = CustomReportHelperNA.SectionTextCustomDifferent(networkLargeFullDetailVariables.customReportTemplate, "Users");
								if (sectionHasHeaderPlusText)
								{
									OfficeWordAPIUtil.AddEmptyParagraph(doc);
									var sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetailVariables.customReportTemplate, "Users", 
										CustomReportHelperNA.GetCustomReportSection(networkLargeFullDetailVariables.customReportTemplate, "Users").SectionOriginalText);
									OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);

									if (data.HasDwidOrIdAgentTable())
									{
										// An empty custom text also suppresses the credential
										// note.
										if (!String.IsNullOrEmpty(sectionText))
										{
											OfficeWordAPIUtil.AddEmptyParagraph(doc);
											doc.Body.Add(DwidOrIdAgent);
										}
									}
								}
								else
								{
									// Built-in text: six runs alternate plain sentences with red
									// markers. The two "RED BOLD" markers are bold and the "RED"
									// marker is not.
									OfficeWordAPIUtil.AddEmptyParagraph(doc);
									Run runNA_Users_Text1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("Full Detail Report", "S480", "This section contains a list of accounts with information on each account. Disabled accounts are highlighted in gray. Inactive users, defined as those that have not logged in 30 days, are highlighted in the Last Login column in") + " ", false, false, false);
									Run runNA_Users_Text2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring("Full Detail Report", "S481", "RED BOLD") + ". ", true, false, false, "red");
									Run runNA_Users_Text3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("Full Detail Report", "S482", "Accounts where passwords are set to never expire are highlighted in the Password Expires column in") + " ", false, false, false);
									Run runNA_Users_Text4 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring("Full Detail Report", "S483", "RED") + ". ", false, false, false, "red");
									Run runNA_Users_Text5 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("Full Detail Report", "S484", "Users with passwords that have expired are indicated in the Password Expires column in") + " ", false, false, false);
									Run runNA_Users_Text6 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring("Full Detail Report", "S481", "RED BOLD") + ". ", true, false, false, "red");
	
									Paragraph runNA_Users_ThedocBodyAdd = new Paragraph();
									runNA_Users_ThedocBodyAdd.Add(runNA_Users_Text1);
									runNA_Users_ThedocBodyAdd.Add(runNA_Users_Text2);
									runNA_Users_ThedocBodyAdd.Add(runNA_Users_Text3);
									runNA_Users_ThedocBodyAdd.Add(runNA_Users_Text4);
									runNA_Users_ThedocBodyAdd.Add(runNA_Users_Text5);
									runNA_Users_ThedocBodyAdd.Add(runNA_Users_Text6);
									doc.Body.Add(runNA_Users_ThedocBodyAdd);
									

									if (data.HasDwidOrIdAgentTable())
									{
										OfficeWordAPIUtil.AddEmptyParagraph(doc);
										doc.Body.Add(DwidOrIdAgent);
									}
								}

								// One empty paragraph closes the text in both non-worksheet
								// branches.
								OfficeWordAPIUtil.AddEmptyParagraph(doc);
							}

							// Workgroups get the workgroup users table. Domains get
							// AddUsersActiveInactiveTables with false, and the Service Accounts
							// block below calls it with true in that same argument.
							if (domain.IsWorkgroup)
							{
								AddWorkgroupUsersTable(ref doc, data, domain, pcm);
								Profiler.Trace("AddWorkgroupUsersTable Finished");
							}
							else
							{
								AddUsersActiveInactiveTables(ref doc, data, domain, false, userIdentificationWorksheet, reportStyle, pcm, networkLargeFullDetailVariables);
								Profiler.Trace("AddUsersActiveInactiveTables Finished");
							}

							if (!sectionBeingGenerated.Equals("Users"))
								OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
						}

						// Service accounts are written for workgroups as well as domains and
						// always go through AddUsersActiveInactiveTables.
						if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Service Accounts"))
						{
							/* Service Accounts */
							var sectionTitle = "";
							var sectionText = "";
							CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Service Accounts",
								IL8NHelper._getstring("Full Detail Report", "S19", "Service Accounts"),
								IL8NHelper._getstring("Full Detail Report", "S479", "This section contains a list of service accounts with information on each account."));

							OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + i + IL8NHelper._getstring("Full Detail Report", "S18", "SA"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);

							if (domain.IsWorkgroup)
							{
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + domainSectionIndex + " - " + sectionTitle, "Heading 2");
								domainSectionIndex++;
							}
							else
							{
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + domainSectionIndex + " - " + sectionTitle, "Heading 2");
								domainSectionIndex++;
							}

							if (userIdentificationWorksheetExists)
							{
								OfficeWordAPIUtil.AddEmptyParagraph(doc);
								OfficeWordAPIUtil.AddParagraph(doc, "This section contains a list of service accounts with information on each account.", (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
								OfficeWordAPIUtil.AddEmptyParagraph(doc);
							}
							else
							{
								OfficeWordAPIUtil.AddEmptyParagraph(doc);
								OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
								OfficeWordAPIUtil.AddEmptyParagraph(doc);
							}

							AddUsersActiveInactiveTables(ref doc, data, domain, true, userIdentificationWorksheet, reportStyle, pcm, networkLargeFullDetailVariables);
							if (!sectionBeingGenerated.Equals("Service Accounts"))
								OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
						}

						if (!domain.IsWorkgroup)
						{
							/* Security Groups */
							if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Security Groups"))
							{
								var sectionTitle = "";
								var sectionText = "";
								CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Security Groups", 
									IL8NHelper._getstring("Full Detail Report", "S21", "Security Groups"), IL8NHelper._getstring("Full Detail Report", "S93", "This section contains a listing of all security groups from Active Directory with detailed information on group membership by user account."));

								OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + i + IL8NHelper._getstring("Full Detail Report", "S20", "SG"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + domainSectionIndex + " - " + sectionTitle, "Heading 2");
								domainSectionIndex++;
								OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

								OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);

								// The security groups table follows the text directly, with no
								// empty paragraph between them.
								ComplianceHelper.AddSecurityGroupsTable(ref doc, data, domain, global::NetworkAssessment.Survey.Model.Survey.InFormModule.NA, pcm);
								if (!sectionBeingGenerated.Equals("Security Groups"))
									OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
							}
						}

						/* Active Directory Computers */
						bool haveInWorkgroupSection = CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Computers in Workgroup");
						// The computers block runs if either section id is included. The heading
						// is chosen by domain type, not by which id matched, so a domain gets the
						// Active Directory heading even when only "Computers in Workgroup" is
						// included.
						bool haveActiveDirectorySection = CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Active Directory Computers");
						if (haveActiveDirectorySection || haveInWorkgroupSection)
						{
							OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + i + IL8NHelper._getstring("Full Detail Report", "S22", "Computers"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
							if (domain.IsWorkgroup)
							{
								var sectionTitle = "";
								var sectionText = "";

								var defaultTitle = IL8NHelper._getstring("Full Detail Report", "S74", "Computers in Workgroup");
								var defaultText = IL8NHelper._getstring("Full Detail Report", "S75", "This section contains a listing of all computers from Workgroup. Computers which have not logged in for over 30 days are marked as Inactive Computers and highlighted in red.");

								CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Computers in Workgroup",
									defaultTitle, defaultText);

								// Title and text are passed with their defaults to helpers that
								// can replace both for this workgroup.
								NetworkLargeFullDetail2.SetReplacedOtherWorkgroupOrNoDomainComputersInWorkgroupTitle(domain, defaultTitle, ref sectionTitle);
								NetworkLargeFullDetail2.SetReplacedOtherWorkgroupOrNoDomainComputersInWorkgroupSectionText(domain, defaultText, ref sectionText);

								OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + domainSectionIndex + " - " + sectionTitle, "Heading 2");
								domainSectionIndex++;

								// In worksheet mode the fixed sentence sits between two chunkable
								// page breaks instead of empty paragraphs.
								if (userIdentificationWorksheetExists)
								{
									OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
									OfficeWordAPIUtil.AddParagraph(doc, "This section contains a listing of all computers from Workgroup. ", (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
									OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
								}
								else
								{
									OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
									OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
									OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
								}
							}
							else if (!domain.IsWorkgroup)
							{
								var sectionTitle = "";
								var sectionText = "";
								CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Active Directory Computers",
									IL8NHelper._getstring("Full Detail Report", "S494", "Active Directory Computers"), 
									IL8NHelper._getstring("Full Detail Report", "S461", "This section contains a listing of all computers from Active Directory. Computers which have not logged in for over 30 days are marked as inactive computers and highlighted in red. Disabled computers are highlighted in gray."));
								
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + domainSectionIndex + " - " + sectionTitle, "Heading 2");
								domainSectionIndex++;

								if (userIdentificationWorksheetExists)
								{
									OfficeWordAPIUtil.AddEmptyParagraph(doc);
									OfficeWordAPIUtil.AddParagraph(doc, "This section contains a listing of all computers from Active Directory. Computers which have not logged in for over 30 days are marked as inactive computers.", (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
									OfficeWordAPIUtil.AddEmptyParagraph(doc);
								}
								else
								{
									OfficeWordAPIUtil.AddEmptyParagraph(doc);
									OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
									OfficeWordAPIUtil.AddEmptyParagraph(doc);
								}
							}


							// One call covers both domain and workgroup computers; it gets the
							// worksheet flag and the reportStyle parameter.
							AddComputersActiveInactiveTables(ref doc, data, domain, userIdentificationWorksheetExists, reportStyle, pcm);

							// Both ids are tested, so no break follows this block when either one
							// is the last included section.
							if (!sectionBeingGenerated.Equals("Active Directory Computers") && !sectionBeingGenerated.Equals("Computers in Workgroup"))
								OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
						}

						// Server aging and workstation aging share the same layout. In worksheet
						// mode their fixed text leaves out the sentence about red and bold
						// highlighting.
						if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Server Aging"))
						{
							/* Server Aging */
							var sectionTitle = "";
							var sectionText = "";
							CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Server Aging",
								IL8NHelper._getstring("Full Detail Report", "S25", "Server Aging"),
								IL8NHelper._getstring("Full Detail Report", "S97", "This section is an indicator of the age of the active servers based on the date their operating system was installed. The actual age of the server may vary if the operating system was re-installed for any reason. Older systems are highlighted in red and much older systems are bolded. Excludes computers that we were unable to retrieve an OS Install Date."));

							OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + i + IL8NHelper._getstring("Full Detail Report", "S24", "ServerAging"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
							if (domain.IsWorkgroup)
							{
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + domainSectionIndex + " - " + sectionTitle, "Heading 2");
								domainSectionIndex++;
							}
							else
							{
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + domainSectionIndex + " - " + sectionTitle, "Heading 2");
								domainSectionIndex++;
							}

							if (userIdentificationWorksheetExists)
							{
								OfficeWordAPIUtil.AddEmptyParagraph(doc);
								OfficeWordAPIUtil.AddParagraph(doc, "This section is an indicator of the age of the active servers based on the date their operating system was installed. The actual age of the server may vary if the operating system was re-installed for any reason. Excludes computers that we were unable to retrieve an OS Install Date.", (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
								OfficeWordAPIUtil.AddEmptyParagraph(doc);
							}
							else
							{
								OfficeWordAPIUtil.AddEmptyParagraph(doc);
								OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
								OfficeWordAPIUtil.AddEmptyParagraph(doc);
							}
							AddServerAgingTable(ref doc, data, domain, userIdentificationWorksheetExists, reportStyle, pcm);
							if (!sectionBeingGenerated.Equals("Server Aging"))
								OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
						}
                        
						if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Workstation Aging"))
						{
							/* Workstation Aging */
							var sectionTitle = "";
							var sectionText = "";
							CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Workstation Aging",
								IL8NHelper._getstring("Full Detail Report", "S27", "Workstation Aging"), 
								IL8NHelper._getstring("Full Detail Report", "S99", "This section is an indicator of the age of the active workstations based on the date their operating system was installed. The actual age of the server may vary if the operating system was re-installed for any reason. Older systems are highlighted in red and much older systems are bolded. Excludes computers that we were unable to retrieve an OS Install Date."));
							
							OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + i + IL8NHelper._getstring("Full Detail Report", "S26", "WorkstationAging"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
							if (domain.IsWorkgroup)
							{
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + domainSectionIndex + " - " + sectionTitle, "Heading 2");
								domainSectionIndex++;
							}
							else
							{
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + domainSectionIndex + " - " + sectionTitle, "Heading 2");
								domainSectionIndex++;
							}

							OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

							// Workstation aging puts one empty paragraph before the text and one
							// after it, in both branches.
							if (userIdentificationWorksheetExists)
							{
								OfficeWordAPIUtil.AddParagraph(doc, "This section is an indicator of the age of the active workstations based on the date their operating system was installed. The actual age of the server may vary if the operating system was re-installed for any reason. Excludes computers that we were unable to retrieve an OS Install Date.", (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
							}
							else
							{
								OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
							}
							OfficeWordAPIUtil.AddEmptyParagraph(doc);
							AddWorkstationAgingTable(ref doc, data, domain, userIdentificationWorksheetExists, reportStyle, pcm);
							if (!sectionBeingGenerated.Equals("Workstation Aging"))
								OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
						}

						if (!domain.IsWorkgroup)
						{
							// Domain DNS is the last subsection and does not advance
							// domainSectionIndex. Its section text goes to AddDnsTable instead of
							// being written here.
							if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Domain DNS"))
							{
								var sectionTitle = "";
								var sectionText = "";
								CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Domain DNS",
									IL8NHelper._getstring("Full Detail Report", "S29", "Domain DNS"), 
									IL8NHelper._getstring("Full Detail Report", "S102", "This section contains a listing of all IP addresses and hostnames from DNS, with conflicting entries highlighted in red."));
								// The DNS suffix is a literal rather than a lookup, giving ids
								// such as "Domain0DNS".
								OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + i + "DNS", doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
								OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + domainSectionIndex + " - " + sectionTitle, "Heading 2");
								OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


								AddDnsTable(ref doc, data, domain, userIdentificationWorksheetExists, pcm, sectionText);
								if (!sectionBeingGenerated.Equals("Domain DNS"))
									OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
							}
						}

						// Each domain uses one Heading 1 number whether or not any of its
						// subsections were included, because s and i advance unconditionally.
						s += 1;
						i++;
					}

					// Network-wide sections after the loop continue the same s numbering. s++
					// inside the heading writes the current number and then advances it.
					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Non A/D Devices"))
					{
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Non A/D Devices",
							IL8NHelper._getstring("Full Detail Report", "S33", "Non A/D Devices"), 
							IL8NHelper._getstring("Full Detail Report", "S79", "This section contains a listing of all devices which were not joined to a domain or workgroup."));
						OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S32", "NonAdDevices"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
						OfficeWordAPIUtil.AddParagraphStyle(doc, s++ + " - " + sectionTitle, "Heading 1");
						OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

						OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
						ComplianceHelper.AddNonActiveDirectoryServersTable(ref doc, data, global::NetworkAssessment.Survey.Model.Survey.InFormModule.NA, pcm, false);
						if (!sectionBeingGenerated.Equals("Non A/D Devices"))
							OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
					}
					// shouldPageBreak records whether the Servers heading or any server role block
					// was included, so a single break follows the whole group rather than one per
					// role.
					bool shouldPageBreak = false;
					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Servers"))
					{
						shouldPageBreak = true;
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Servers",
							IL8NHelper._getstring("Full Detail Report", "S34", "Servers"), 
							IL8NHelper._getstring("Full Detail Report", "S81", "This section and corresponding sub-sections contain a comprehensive listing of servers by type, which are then categorized by domain or workgroup membership."));
						OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S34", "Servers"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
						// The Servers heading uses s without advancing it, because the role
						// subsections below are numbered s.1, s.2 and so on; s moves on after the
						// group.
						OfficeWordAPIUtil.AddParagraphStyle(doc, s + " - " + sectionTitle, "Heading 1");
						OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

						OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
					}
					// One role counter is shared by all role subsections, so excluded roles leave
					// no gaps: with MS SQL excluded, web servers become s.1.
					int serverRoleIndex = 1;
					// Role subsections have no default text, so
					// AddSectionTextAndNewlineIfNotNullEmpty writes text only when the template
					// supplies some.
					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "MS SQL Servers"))
					{
						shouldPageBreak = true;
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "MS SQL Servers",
							IL8NHelper._getstring("Full Detail Report", "S36", "MS SQL Servers"), "");

						OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
						OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S35", "MsSqlServers"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
						OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + serverRoleIndex + " - " + sectionTitle, "Heading 2");
						serverRoleIndex++;
						OfficeWordAPIUtil.AddEmptyParagraph(doc);

						OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

						// Some role builders get the second variables object and others the first;
						// at this point both hold the same template and dictionary.
						AddSqlServersSection(ref doc, data, pcm, networkLargeFullDetail2Variables);
					}

					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Web Servers"))
					{
						shouldPageBreak = true;
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Web Servers",
							IL8NHelper._getstring("Full Detail Report", "S38", "Web Servers"), "");

						OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
						OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S37", "WebServers"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
						OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + serverRoleIndex + " - " + sectionTitle, "Heading 2");
						serverRoleIndex++;
						OfficeWordAPIUtil.AddEmptyParagraph(doc);

						OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

						AddWebServersSection(ref doc, data, pcm, networkLargeFullDetailVariables);
					}

					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Time Servers"))
					{
						shouldPageBreak = true;
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Time Servers",
							IL8NHelper._getstring("Full Detail Report", "S40", "Time Servers"), "");

						OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
						OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S39", "TimeServers"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
						OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + serverRoleIndex + " - " + sectionTitle, "Heading 2");
						serverRoleIndex++;
						OfficeWordAPIUtil.AddEmptyParagraph(doc);
						OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);
						
						ComplianceHelper.AddTimeServersSection(ref doc, data, global::NetworkAssessment.Survey.Model.Survey.InFormModule.NA, pcm, false, NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables));
					}

					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Exchange Servers"))
					{
						shouldPageBreak = true;
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Exchange Servers",
							IL8NHelper._getstring("Full Detail Report", "S42", "Exchange Servers"), "");
						OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
						OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S41", "ExchangeServers"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
						OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + serverRoleIndex + " - " + sectionTitle, "Heading 2");
						serverRoleIndex++;
						OfficeWordAPIUtil.AddEmptyParagraph(doc);

						OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

						AddExchangeServersSection(ref doc, data, pcm, networkLargeFullDetail2Variables);
					}

					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "DHCP Servers"))
					{
						shouldPageBreak = true;
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "DHCP Servers",
							IL8NHelper._getstring("Full Detail Report", "S44", "DHCP Servers"), "");

						OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
						OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S43", "DHCPServers"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
						OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + serverRoleIndex + " - " + sectionTitle, "Heading 2");
						serverRoleIndex++;
						OfficeWordAPIUtil.AddEmptyParagraph(doc);
						OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

						AddDhcpServersSection(ref doc, data, pcm);
					}

					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Hyper-V Servers"))
					{
						shouldPageBreak = true;
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Hyper-V Servers",
							IL8NHelper._getstring("Full Detail Report", "S46", "Hyper-V Servers"), "");

						OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
						OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S45", "HyperVServers"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
						OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + serverRoleIndex + " - " + sectionTitle, "Heading 2");
						serverRoleIndex++;
						OfficeWordAPIUtil.AddEmptyParagraph(doc);
						OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

						AddHyperVServersSection(ref doc, data, pcm, networkLargeFullDetail2Variables);
					}

					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "VMware Servers"))
					{
						shouldPageBreak = true;
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "VMware Servers",
							IL8NHelper._getstring("Full Detail Report", "S475", "VMware Servers"), "");

						// Here the heading is written only when HaveVMwareData is true, while
						// shouldPageBreak is set by the template check alone.
						if (data.HaveVMwareData())
						{
							OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
							OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S474", "VMwareServers"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
							OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + serverRoleIndex + " - " + sectionTitle, "Heading 2");
							serverRoleIndex++;
							OfficeWordAPIUtil.AddEmptyParagraph(doc);
							OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

							AddVMwareServersSection(ref doc, data, pcm, networkLargeFullDetail2Variables);
						}
					}

					// Requires both template inclusion and the mac tables. The check and the
					// bookmark use the second variables object, which shares the template and
					// dictionary.
					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "MacOS Database Servers") && data.HasMacDataTables())
					{
						shouldPageBreak = true;
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitle, ref sectionText, "MacOS Database Servers",
							IL8NHelper._getstring("Full Detail Report", "S603", "MacOS Database Servers"), "");

						OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
						OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S602", "MacDBServers"), doc, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
						OfficeWordAPIUtil.AddParagraphStyle(doc, s + "." + serverRoleIndex + " - " + sectionTitle, "Heading 2");
						serverRoleIndex++;
						OfficeWordAPIUtil.AddEmptyParagraph(doc);
						OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

						NetworkLargeFullDetail2.AddMacDatabaseServersSection(ref doc, data, pcm, networkLargeFullDetail2Variables);
					}
					if (shouldPageBreak)
					{
						OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
					}
					// s is advanced here whether or not any server heading was written.
					s += 1;
					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Printers"))
					{
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Printers",
							IL8NHelper._getstring("Full Detail Report", "S47", "Printers"), 
							IL8NHelper._getstring("Full Detail Report", "S83", "This section contains a listing of all printers categorized by a combination of domain or workgroup membership and method of access. Alerts for SNMP-enabled printers are also displayed in red."));

						OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S47", "Printers"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
						// The printers builder gets the default body and table font sizes from
						// OfficeWordAPIUtil.
						OfficeWordAPIUtil.AddParagraphStyle(doc, s++ + " - " + sectionTitle, "Heading 1");
						OfficeWordAPIUtil.AddEmptyParagraph(doc);

						OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
						OfficeWordAPIUtil.AddEmptyParagraph(doc);

						AddPrintersSection(ref doc, data, OfficeWordAPIUtil.DefaultFontSize, OfficeWordAPIUtil.DefaultTableFontSize, pcm, networkLargeFullDetail2Variables);
						if (!sectionBeingGenerated.Equals("Printers"))
							OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
					}

					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Network Shares"))
					{
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Network Shares",
							IL8NHelper._getstring("Full Detail Report", "S49", "Network Shares"), IL8NHelper._getstring("Full Detail Report", "S85", "This section contains a listing of all network shares categorized first by domain or workgroup membership, and then by machine."));

						OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S48", "NetworkShares"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
						OfficeWordAPIUtil.AddParagraphStyle(doc, s++ + " - " + sectionTitle, "Heading 1");
						OfficeWordAPIUtil.AddEmptyParagraph(doc);

						OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
						OfficeWordAPIUtil.AddEmptyParagraph(doc);
						AddNetworkSharesSection(ref doc, data, pcm, networkLargeFullDetail2Variables);

						// When Linux tables are present, a file system section is appended inside
						// the shares section, before its page break.
						if (data.HasLinuxDataTables())
						{
						   NetworkLargeFullDetail2.AddNetworkFileSystemSectionToDocument(ref doc, data, pcm);
						}

						if (!sectionBeingGenerated.Equals("Network Shares"))
							OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
					}

					// Only the title comes from the template unconditionally. The text comes from
					// the template only when SectionTextCustomDifferent is true; otherwise a
					// three-run paragraph is built around a gray highlighted word.
					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Major Applications"))
					{
						/* Major Applications */
						var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetailVariables.customReportTemplate, "Major Applications", IL8NHelper._getstring("Full Detail Report", "S51", "Major Applications"));
						OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S50", "MajorApplications"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
						OfficeWordAPIUtil.AddParagraphStyle(doc, s++ + " - " + sectionTitle, "Heading 1");
						OfficeWordAPIUtil.AddEmptyParagraph(doc);

						if (userIdentificationWorksheetExists)
						{
							OfficeWordAPIUtil.AddParagraph(doc, "This section contains a listing of major applications with corresponding version numbers and the number of computers the application was detected on.", (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
						}
						else
						{
							bool sectionHasHeaderPlusText = CustomReportHelperNA.SectionTextCustomDifferent(networkLargeFullDetailVariables.customReportTemplate, "Major Applications");
							if (sectionHasHeaderPlusText)
							{
								var sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetailVariables.customReportTemplate, "Major Applications",
									CustomReportHelperNA.GetCustomReportSection(networkLargeFullDetailVariables.customReportTemplate, "Major Applications").SectionOriginalText);
								OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
							}
							else
							{
								var _combo1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("Full Detail Report", "S118", "This section contains a listing of major applications with corresponding version numbers and the number of computers the application was detected on.") + " "
									+ IL8NHelper._getstring("Full Detail Report", "S119", "Applications that appear on more than three computers are") + " ", false, false, false);
								var _combo2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("Full Detail Report", "S87", "highlighted"), false, false, false);
								// The highlight ends up LightGray, and spacing after the paragraph
								// is set to zero lines below.
								_combo2.HighlightColor = new Independentsoft.Office.Word.HighlightColor();
								_combo2.HighlightColor = Independentsoft.Office.Word.HighlightColor.LightGray;
								var _combo3 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring("Full Detail Report", "S120", "in gray for easy recognition."), false, false, false);
								Paragraph majorAppCombo = new Paragraph();
								majorAppCombo.Add(_combo1);
								majorAppCombo.Add(_combo2);
								majorAppCombo.Add(_combo3);
								majorAppCombo.Spacing = new Spacing { AfterLines = 0 };
								doc.Body.Add(majorAppCombo);
							}
						}

						ComplianceHelper.AddMajorAppsSection(ref doc, data, userIdentificationWorksheetExists, global::NetworkAssessment.Survey.Model.Survey.InFormModule.NA, pcm, false, NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables));

						if (!sectionBeingGenerated.Equals("Major Applications"))
							OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
					}

					// The heading is written only when password rows exist and WasMBSAPasswordsRun
					// is true. Because the count was reset for non-English runs, such runs leave
					// out the section even when the template includes it.
					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "System Password Strength Assessment"))
					{
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "System Password Strength Assessment",
							IL8NHelper._getstring("Full Detail Report", "S53", "System Password Strength Assessment"), IL8NHelper._getstring("Full Detail Report", "S122", "This section contains password strength analysis in order to determine risk. Systems with security risks are highlighted in red."));
						if (mbsaPasswordRows > 0 && data.WasMBSAPasswordsRun())
						{
							OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S52", "MBSA"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
							OfficeWordAPIUtil.AddParagraphStyle(doc, s++ + " - " + sectionTitle, "Heading 1");
							OfficeWordAPIUtil.AddEmptyParagraph(doc);

							if (userIdentificationWorksheetExists)
							{
								OfficeWordAPIUtil.AddParagraph(doc, "This section contains password strength analysis through MBSA in order to determine risk.", (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
							}
							else
							{
								OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
							}
							AddMsbaRangesTable(ref doc, data, pcm);
							if (!sectionBeingGenerated.Equals("System Password Strength Assessment"))
								OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
						}
					}

					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Patch Summary"))
					{
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Patch Summary",
							IL8NHelper._getstring("Full Detail Report", "S55", "Patch Summary"),
							IL8NHelper._getstring("Full Detail Report", "S453", "This section contains the patching status of computers determined through Windows Update. Windows Update checks the local computer for all non-hidden updates. Missing updates in both areas are highlighted in red. Security and critical updates are bolded."));
						// Patch summary is written when any of the four counts is positive, or
						// when WasMBSAUpdatesRun is true even with every count at 0.
						if ((mbsaUpdateRows > 0 || winUpdateTable > 0 || linuxPackagesRows > 0 || macPatchRows > 0) || data.WasMBSAUpdatesRun())
						{
							OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S54", "PatchSummary"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
							OfficeWordAPIUtil.AddParagraphStyle(doc, s++ + " - " + sectionTitle, "Heading 1");
							// Worksheet mode picks one of four fixed English texts by which extra
							// platforms have tables: Linux and mac, Linux only, mac only, or
							// neither.
							if (userIdentificationWorksheetExists)
							{
								OfficeWordAPIUtil.AddEmptyParagraph(doc);
								if (data.HasLinuxDataTables())
								{
									if (data.HasMacDataTables())
									{
										OfficeWordAPIUtil.AddParagraph(doc, "This section contains the patching status of computers determined through the Microsoft Baseline Security Analyzer, Windows Updates, macOS SoftwareUpdate, and Linux Package Managers. MBSA gathers data through a remote scan and looks primarily for Security Updates. Windows Update checks the local computer for all non-hidden updates. macOS SoftwareUpdate and Linux Package Managers check the remote repos for available updates, bug fixes and patches. ", (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
									}
									else
									{
										OfficeWordAPIUtil.AddParagraph(doc, "This section contains the patching status of computers determined through the Microsoft Baseline Security Analyzer, Windows Updates and Linux Package Managers. MBSA gathers data through a remote scan and looks primarily for Security Updates. Windows Update checks the local computer for all non-hidden updates. Linux Package Managers checks the remote repos for available updates, bug fixes and patches. ", (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
									}
								}
								else
								{
									if (data.HasMacDataTables())
									{
										OfficeWordAPIUtil.AddParagraph(doc, "This section contains the patching status of computers determined through the Microsoft Baseline Security Analyzer, Windows Updates and macOS SoftwareUpdate. MBSA gathers data through a remote scan and looks primarily for Security Updates. Windows Update checks the local computer for all non-hidden updates. MacOS SoftwareUpdate checks the remote repos for available updates, bug fixes and patches. ", (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
									}
									else
									{
										OfficeWordAPIUtil.AddParagraph(doc, "This section contains the patching status of computers determined through the Microsoft Baseline Security Analyzer and Windows Update. MBSA gathers data through a remote scan and looks primarily for Security Updates. Windows Update checks the local computer for all non-hidden updates. ", (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
									}
								}
							}
							else
							{
								OfficeWordAPIUtil.AddEmptyParagraph(doc);
								OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
							}
							AddPatchRangesSection(ref doc, data, userIdentificationWorksheetExists, pcm);
							if (!sectionBeingGenerated.Equals("Patch Summary"))
								OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
						}
					}

					// For endpoint security, custom template text replaces only the first
					// paragraph; the legend paragraph after it is always written.
					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Endpoint Security and Backup"))
					{
						/* Security and Backup */
						var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetailVariables.customReportTemplate, "Endpoint Security and Backup", IL8NHelper._getstring("Full Detail Report", "S57", "Endpoint Security and Backup"));
						OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S56", "SecurityAndBackup"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
						OfficeWordAPIUtil.AddParagraphStyle(doc, s++ + " - " + sectionTitle, "Heading 1");
						OfficeWordAPIUtil.AddEmptyParagraph(doc);

						bool sectionHasHeaderPlusText = CustomReportHelperNA.SectionTextCustomDifferent(networkLargeFullDetailVariables.customReportTemplate, "Endpoint Security and Backup");
						if (sectionHasHeaderPlusText)
						{
							var sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetailVariables.customReportTemplate, "Endpoint Security and Backup",
								CustomReportHelperNA.GetCustomReportSection(networkLargeFullDetailVariables.customReportTemplate, "Endpoint Security and Backup").SectionOriginalText);
							OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
						}
						else
						{
							/* combo text big strings */
							var _combo = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("Full Detail Report", "S126", "This section contains a listing of detected anti-virus, anti-spyware, firewall, and backup information as detected through") + " ", false, false, false);
							// A logo run sits before each source name inside the justified
							// paragraph.
							var _combo2 = OfficeWordAPIUtil.SecurityCenter_Logo();
							var _combo3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("Full Detail Report", "S127", "Security Center"), false, true, true);
							var _combo4 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring("Full Detail Report", "S90", "and/or") + " ", false, false, false);
							var _combo5 = OfficeWordAPIUtil.InstalledServices_Logo();
							var _combo6 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("Full Detail Report", "S128", "Installed Services"), false, true, true);
							var _combo7 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring("Full Detail Report", "S92", "for major vendors. This list is categorized by domain or workgroup membership."), false, false, false);

							Paragraph _combo8 = OfficeWordAPIUtil.CreateParagraph("", (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
							_combo8.Add(_combo);
							_combo8.Add(_combo2);
							_combo8.Add(_combo3);
							_combo8.Add(_combo4);
							_combo8.Add(_combo5);
							_combo8.Add(_combo6);
							_combo8.Add(_combo7);
							doc.Body.Add(_combo8);
						}

					// This legend explains the Name column values and the check and X marks used
					// in the tables that follow.
					OfficeWordAPIUtil.AddEmptyParagraph(doc);

						/* more combo text big strings */
						var _comboA = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("Full Detail Report", "S130", "The 'Name' column contains either the name of the product,") + " ", false, false, false);
						var _comboB = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring("Full Detail Report", "S94", "None"), false, false, false, "red");
						var _comboC = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring("Full Detail Report", "S131", "indicating the that machine returned information but no product was found, or <empty> indicating that information was not obtainable. Additionally, a status of") + " ", false, false, false);
						var _comboD = OfficeWordAPIUtil.Check_MarkRun();
						var _comboE = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring("Full Detail Report", "S132", "indicates 'yes',") + " ", false, false, false);
						var _comboF = OfficeWordAPIUtil.X_MarkRun();
						var _comboG = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring("Full Detail Report", "S134", "indicates 'no', or <empty> indicates that a status was not available."), false, false, false);

						Paragraph _comboH = new Paragraph();

						_comboH.Add(_comboA);
						_comboH.Add(_comboB);
						_comboH.Add(_comboC);
						_comboH.Add(_comboD);
						_comboH.Add(_comboE);
						_comboH.Add(_comboF);
						_comboH.Add(_comboG);

						doc.Body.Add(_comboH);

						OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

						AddSecurityAndBackupSection(ref doc, data, null, userIdentificationWorksheetExists, savedServices, pcm, networkLargeFullDetail2Variables);

						if (!sectionBeingGenerated.Equals("Endpoint Security and Backup"))
							OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
					}

					// Listening ports writes its heading after the template check alone. The
					// internet access, speed test, internet domain and external vulnerability
					// sections below also need their own data check to pass.
					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Remote Listening Ports"))
					{
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Remote Listening Ports",
							IL8NHelper._getstring("Full Detail Report", "S59", "Remote Listening Ports"), IL8NHelper._getstring("Full Detail Report", "S96", "This section contains a list of common ports/protocols assessed, and is categorized by domain or workgroup membership.  Items with a red check indicate a potential risk."));

						OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S58", "ListeningPorts"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
						OfficeWordAPIUtil.AddParagraphStyle(doc, s++ + " - " + sectionTitle, "Heading 1");
						OfficeWordAPIUtil.AddEmptyParagraph(doc);

						OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
						OfficeWordAPIUtil.AddEmptyParagraph(doc);
						AddListeningPortsSection(ref doc, data, pcm, networkLargeFullDetail2Variables);
						if (!sectionBeingGenerated.Equals("Remote Listening Ports"))
							OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
					}

					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Internet Access"))
					{
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Internet Access",
							IL8NHelper._getstring("Full Detail Report", "S61", "Internet Access"), IL8NHelper._getstring("Full Detail Report", "S138", "This section lists the latency between the computer and both Google and Yahoo, as well as a trace route to Google for further diagnostics if needed."));
						// The heading appears only if the internetAccess table had rows; the
						// template check alone is not enough.
						if (internetAccessRows > 0)
						{
							OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S60", "InternetAccess"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
							OfficeWordAPIUtil.AddParagraphStyle(doc, s++ + " - " + sectionTitle, "Heading 1");
							OfficeWordAPIUtil.AddEmptyParagraph(doc);

							OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
							OfficeWordAPIUtil.AddEmptyParagraph(doc);
							AddInternetTable(ref doc, data, pcm);
							if (!sectionBeingGenerated.Equals("Internet Access"))
								OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
						}
					}

					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "External Speed Test"))
					{
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "External Speed Test",
							IL8NHelper._getstring("Full Detail Report", "S63", "External Speed Test"), IL8NHelper._getstring("Full Detail Report", "S141", "This section displays upload and download speed."));
						if (ndtRows > 0)
						{
							OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S62", "SpeedTest"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
							OfficeWordAPIUtil.AddParagraphStyle(doc, s++ + " - " + sectionTitle, "Heading 1");
							OfficeWordAPIUtil.AddEmptyParagraph(doc);

							// errorcount is the number of ndts rows with an empty error column.
							// When there are none, only the unreachable message is written, with
							// no section text, gauges, table or page break.
							int errorcount = 0;
							data.db.GetCountFromTable("ndts", "error = ''", ref errorcount);
							if (errorcount < 1)
							{
								OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Full Detail Report", "S140", "No NDT servers were reachable. Outbound port 7123 may be blocked."), (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
							}
							else
							{
								// The server list is read before the gauges, passed to the table
								// and cleared afterwards.
								var ndts = data.GetNdtServer();
								OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);

								OfficeWordAPIUtil.AddEmptyParagraph(doc);
								AddSpeedtestGauges(ref doc, data, pcm);

								AddSpeedtestTable(ref doc, data, ndts, pcm);
								ndts.Clear();
								if (!sectionBeingGenerated.Equals("External Speed Test"))
									OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
							}
						}
					}

					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Internet Domain"))
					{
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Internet Domain",
							IL8NHelper._getstring("Full Detail Report", "S65", "Internet Domain"),
							IL8NHelper._getstring("Full Detail Report", "S143", "This section contains the WHOIS and MX records for domains added to this assessment. WHOIS information helps determine domain ownership and renewal, while MX records indicate the server responsible for handling email requests (this may redirect elsewhere if acting as a spam filtering service)."));
						// The heading appears only when externalDomains has rows.
						if (externalDomainsRows > 0)
						{
							OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S64", "InternetDomain"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
							OfficeWordAPIUtil.AddParagraphStyle(doc, s++ + " - " + sectionTitle, "Heading 1");
							OfficeWordAPIUtil.AddEmptyParagraph(doc);

							OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
							OfficeWordAPIUtil.AddEmptyParagraph(doc);
							AddExternalDomainsTable(ref doc, data, pcm);
							if (!sectionBeingGenerated.Equals("Internet Domain"))
								OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
						}
					}

					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "External Security Vulnerabilities"))
					{
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "External Security Vulnerabilities",
							IL8NHelper._getstring("Full Detail Report", "S67", "External Security Vulnerabilities"), IL8NHelper._getstring("Full Detail Report", "S145", "This section contains an overview of external vulnerabilities detected during the scan, with items in red indicating a risk."));
						// Needs a non-null openVasBuilder that has scans; otherwise the section is
						// skipped with no output, even when the template includes it.
						if (openVasBuilder != null && openVasBuilder.HasScans())
						{
							OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S66", "ExternalScan"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
							OfficeWordAPIUtil.AddParagraphStyle(doc, s++ + " - " + sectionTitle, "Heading 1");
							OfficeWordAPIUtil.AddEmptyParagraph(doc);

							OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
							OfficeWordAPIUtil.AddEmptyParagraph(doc);
							// Unlike the other builders, this one gets doc without ref and
							// receives no PageChunkManager.
							openVasBuilder.AddFullDetailTable(doc, data, userIdentificationWorksheetExists);
							if (!sectionBeingGenerated.Equals("External Security Vulnerabilities"))
								OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
						}
					}

					// The default title comes from the FullDetailExcelReport string category, and
					// the bookmark id below is a fixed literal.
					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Local Accounts"))
					{
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Local Accounts",
							IL8NHelper._getstring("FullDetailExcelReport", "S442", "Local Accounts"), IL8NHelper._getstring("Full Detail Report", "S499", "This section contains a list of local accounts with information on each account."));

						OfficeWordAPIUtil.AddBookmark("LocalAccounts", doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
						OfficeWordAPIUtil.AddParagraphStyle(doc, s++ + " - " + sectionTitle, "Heading 1");
						OfficeWordAPIUtil.AddEmptyParagraph(doc);

						OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
						OfficeWordAPIUtil.AddEmptyParagraph(doc);
						AddLocalAccountsTable(ref doc, data, pcm, reportStyle);
						if (!sectionBeingGenerated.Equals("Local Accounts"))
							OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
					}

					if (CustomReportHelperNA.IncludeSection(networkLargeFullDetailVariables.customReportTemplate, "Appendix I: Detailed Computer Analysis"))
					{
						var sectionTitle = "";
						var sectionText = "";
						CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetailVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Appendix I: Detailed Computer Analysis",
							IL8NHelper._getstring("Full Detail Report", "S69", "Appendix I: Detailed Computer Analysis"), IL8NHelper._getstring("Full Detail Report", "S147", "This section provides additional information on the servers, workstations, and devices in this report. Details are obtained via RPC, WMI or local scan."));

						OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring("Full Detail Report", "S68", "AppendixI"), doc, networkLargeFullDetailVariables.bookmarkidAndTargetDict, pcm);
						// The appendix heading carries no number, and s is not advanced.
						OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 1");
						OfficeWordAPIUtil.AddEmptyParagraph(doc);

						OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, (Independentsoft.Office.Word.HorizontalAlignmentType)ParagraphAlignment.Justified, false, false, false);
						OfficeWordAPIUtil.AddEmptyParagraph(doc);
						// The appendix builder gets savedServices and the reportStyle parameter.
						AddDetailedServerTable(ref doc, data, savedServices, pcm, reportStyle, networkLargeFullDetail2Variables);
						if (!sectionBeingGenerated.Equals("Appendix I: Detailed Computer Analysis"))
							OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
					}
				}

				// Trailing page breaks and blank paragraphs are trimmed, then the document is
				// cleaned and saved as the last chunk.
				OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

				OfficeApiUtil.CleanDoc(doc);
				pcm.SaveChunk(doc);

				// Called after the last chunk is saved, with the complete bookmark dictionary that
				// every section recorded into.
				pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(networkLargeFullDetailVariables.bookmarkidAndTargetDict);
			}
			catch (Exception ex)
			{
			    // Errors are written to the console and ReportLogger and are not rethrown, so the
			    // caller sees a normal return.
			    Console.WriteLine(ex.ToString());
				ReportLogger.Log("Error generating document: " + ex);
			}

			// Runs after success or a caught error, restoring the culture captured at the start.
			System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
			Profiler.Trace("End");
		}
	}
}
