/*
 * Builds a cyberattack risk assessment as a Word document from scan data and writes it to a
 * stream. GenerateAssessmentDocument sets the thread culture and page layout (Init), then works
 * out a severity and a recoloured icon for each issue category (GetIssues). It then adds the cover
 * page, intro and table of contents, and prints each report section and its subsections in turn.
 * All of this state lives in one ReportParameters object that every section reads. The bitmaps
 * come from TELBEVANResources through a ResourceManager that is created on first use. Failures are
 * logged rather than thrown, and the caller's culture is restored afterwards.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.HeaderFooter;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessmentReportSections;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.Infographics;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Util.Issues.TELBEVAN;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using static NetworkAssessment.Util.Issues.TELBEVAN.TELBEVANIssueUtil;
using Color = Independentsoft.Office.Word.Color;
using Section = Independentsoft.Office.Word.Sections.Section;

namespace NetworkAssessment.Reports.CyberattackRiskAssessmentReports
{
	/// <summary>
	/// Exposes the bitmaps embedded under this resource name as typed static properties, all read
	/// through one shared ResourceManager and an optional culture override.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class TELBEVANResources
	{
		/// <summary>
		/// Cached manager; it stays null until the ResourceManager getter first runs.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;

		/// <summary>
		/// When this is null, ResourceManager.GetObject looks resources up using the current UI
		/// culture.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal TELBEVANResources()
		{
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				// Creates the manager on first access without locking. Two threads reading it at
				// the same time may each build one, and the last assignment is the one kept.
				if ((resourceMan == null))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NetworkAssessment.Reports.CyberattackRiskAssessmentReports.TELBEVANResources", typeof(TELBEVANResources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		/// <summary>
		/// Like every image property below, this returns null if the named resource is absent, and
		/// the cast throws if the resource is not a Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap es_block_gray
		{
			get
			{
				object obj = ResourceManager.GetObject("es_block_gray", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap es_block_green
		{
			get
			{
				object obj = ResourceManager.GetObject("es_block_green", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap es_block_red
		{
			get
			{
				object obj = ResourceManager.GetObject("es_block_red", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap es_block_yellow
		{
			get
			{
				object obj = ResourceManager.GetObject("es_block_yellow", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap es_riskMeterBlock
		{
			get
			{
				object obj = ResourceManager.GetObject("es_riskMeterBlock", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap folderIcon
		{
			get
			{
				object obj = ResourceManager.GetObject("folderIcon", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap icon_applications
		{
			get
			{
				object obj = ResourceManager.GetObject("icon_applications", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap icon_encryption
		{
			get
			{
				object obj = ResourceManager.GetObject("icon_encryption", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap icon_endpointProtection
		{
			get
			{
				object obj = ResourceManager.GetObject("icon_endpointProtection", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap icon_externalThreats
		{
			get
			{
				object obj = ResourceManager.GetObject("icon_externalThreats", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap icon_network
		{
			get
			{
				object obj = ResourceManager.GetObject("icon_network", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap icon_patching
		{
			get
			{
				object obj = ResourceManager.GetObject("icon_patching", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap icon_sensitiveData
		{
			get
			{
				object obj = ResourceManager.GetObject("icon_sensitiveData", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap icon_systemConfigurations
		{
			get
			{
				object obj = ResourceManager.GetObject("icon_systemConfigurations", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap icon_userBehavior
		{
			get
			{
				object obj = ResourceManager.GetObject("icon_userBehavior", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap introductionGraphic
		{
			get
			{
				object obj = ResourceManager.GetObject("introductionGraphic", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap riskmeter_gauge
		{
			get
			{
				object obj = ResourceManager.GetObject("riskmeter_gauge", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap riskmeter_pointer
		{
			get
			{
				object obj = ResourceManager.GetObject("riskmeter_pointer", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
	}
}


namespace NetworkAssessment.Reports.CyberattackRiskAssessmentReports
{
	/// <summary>
	/// Drives generation of the whole report. It holds per-call state in Parameters, so one
	/// instance should not run two reports at once.
	/// </summary>
	public class CyberattackRiskAssessment
	{
		/// <summary>
		/// Used both as the IL8N lookup group and as the fallback text for the report title.
		/// </summary>
		public const string category = "Cyberattack Risk Assessment";

		/// <summary>
		/// Replaced on every GenerateAssessmentDocument call and handed to each section object.
		/// </summary>
		private ReportParameters Parameters;

		/// <summary>
		/// Returns whatever was written to the stream. Because errors are swallowed, a failure
		/// before Save yields an empty array.
		/// </summary>
		public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle style, AssessmentData ad, SecurityAssessment sa, string[] savedServices, OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, Issue.ReportParameterCollection reportParameterCollection, bool includeInfographics = true)
		{
			MemoryStream stream = new MemoryStream();
			GenerateAssessmentDocument(stream, theme, style, ad, sa, savedServices, openVasBuilder, wifiScans, reportParameterCollection, includeInfographics);
			return stream.ToArray();
		}

		public void GenerateAssessmentDocument(MemoryStream outStream, ReportTheme theme, IReportStyle style, AssessmentData ad, SecurityAssessment sa, string[] savedServices, OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, Issue.ReportParameterCollection reportParameterCollection, bool includeInfographics)
		{
			// Init overwrites the thread culture, so the caller's culture is saved here and put
			// back after the try/catch, on both success and failure.
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			try
			{
				DataCollection scanData = new DataCollection(ad, sa, savedServices, openVasBuilder, wifiScans, reportParameterCollection);
				Parameters = new ReportParameters
				{
					ReportTheme = theme,
					ReportStyle = style,
					IncludeInfographics = includeInfographics,
					ScanData = scanData
				};

				// The order matters. Init fills MainSection and isA4, which CreateDocument and the
				// header and footer need. GetIssues must run before any section reads Issues,
				// CategorySeverities or CategoryIcons.
				Init();
				GetIssues();

				WordDocument document = CreateDocument();
				AddCoverPage(document);

				// These defaults are set after the cover page, so the cover is built with
				// whichever OfficeWordAPIUtil defaults were already in place. They are static and
				// stay set after this report finishes.
				SetUtilDefaults();
				IntroSection introSection = new IntroSection(Parameters);
				introSection.AddSection(document);

				// The section list is built before the table of contents, so the contents can list
				// the same sections that are printed below.
				List<CyberattackRiskSection> sections = GetReportSections(includeInfographics);
				ToCSection tocSection = new ToCSection(Parameters, sections);
				tocSection.AddSection(document);

				foreach (CyberattackRiskSection section in sections)
				{
					PrintSection(document, section);
				}

				// Fix Blank page created when using EoD with 2 or more sections
				Util.OfficeWordAPIUtil.FixMultiSectionEoDBlankPage(document);

				// The shared category icons are disposed only after every section has run.
				// Sections that need an image should take one through GetIconCopy.
				foreach (Bitmap bmp in Parameters.CategoryIcons.Values)
				{
					bmp.Dispose();
				}

				document.Save(outStream);
			}
			catch (Exception e)
			{
				// Any exception, including a bad culture name from Init, is logged and not
				// rethrown. The caller only sees that the stream is empty or incomplete.
				ReportLogger.Log(e);
			}

			Thread.CurrentThread.CurrentCulture = culture;
		}

		private void Init()
		{
			// Culture precedence is the SecurityAssessment culture, then the AssessmentData
			// culture, then en-US. An unknown name makes the CultureInfo constructor throw, which
			// ends generation.
			if (!string.IsNullOrEmpty(Parameters.ScanData.SA?.Culture))
				Thread.CurrentThread.CurrentCulture = new CultureInfo(Parameters.ScanData.SA.Culture);
			else if (!string.IsNullOrEmpty(Parameters.ScanData.AD?.culture))
				Thread.CurrentThread.CurrentCulture = new CultureInfo(Parameters.ScanData.AD.culture);
			else
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

			OfficeWordAPIUtil util = new OfficeWordAPIUtil(Parameters.ReportTheme);

			// Forces portrait orientation regardless of the incoming style, matching the portrait
			// page size used below.
			Parameters.ReportStyle.IsLandscape = false;
			Parameters.ReportStyle.HeaderPadding = 151;

			// Localized report title, looked up under this class's category key with the category
			// text itself as the fallback.
			string carType = IL8N.IL8NHelper._getstring(CyberattackRiskAssessment.category, "S1", CyberattackRiskAssessment.category);

			Parameters.ReportStyle.ReportName = new List<string> { carType, carType };
			Parameters.ReportStyle.SetRunDateTELBEVAN(Parameters.ScanData);
			
			// isA4 drives PageWidthInches, which the footer and header tables use, so it must be
			// set before GetFooter and GetHeader are called below.
			Parameters.isA4 = Parameters.ReportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4;

			// Half-inch margins on every side. Header = 0 places the header band at the top edge
			// of the page.
			int margin = OfficeWordAPIUtil.InchesToPoints(0.5f);
			Parameters.MainSection = new Section();
			Parameters.MainSection.PageSize = Parameters.ReportStyle.GetPortraitPageSize();
			Parameters.MainSection.PageMargins = new PageMargins
			{
				Bottom = margin,
				Top = margin,
				Left = margin,
				Right = margin,
				Header = 0
			};

			Parameters.MainSection.Footer = GetFooter();
			Parameters.MainSection.Header = GetHeader();
		}

		/// <summary>
		/// Uses the same font, size 20 and black colour as the document-wide defaults in
		/// CreateStyleOverrides, so text built through OfficeWordAPIUtil matches the style
		/// definitions.
		/// </summary>
		private void SetUtilDefaults()
		{
			OfficeWordAPIUtil.DefaultFontName = "Open Sans";
			OfficeWordAPIUtil.DefaultFontSize = 20;
			OfficeWordAPIUtil.DefaultTextColor = new Color(System.Drawing.Color.Black);
		}

		/// <summary>
		/// Loads issues grouped by category, then fills a severity and a coloured icon for each of
		/// the nine categories listed below.
		/// </summary>
		private void GetIssues()
		{
			Parameters.Issues = TELBEVANIssueUtil.GetAllTelbevanIssuesByCategory(Parameters.ScanData);

			Parameters.CategorySeverities = new Dictionary<TELBEVANIssueUtil.Category, CyberattackRiskSection.Severity>();
			Parameters.CategoryIcons = new Dictionary<TELBEVANIssueUtil.Category, Bitmap>();

			SetCategorySeverityAndIcon(TELBEVANIssueUtil.Category.SystemConfiguration, TELBEVANResources.icon_systemConfigurations);
			SetCategorySeverityAndIcon(TELBEVANIssueUtil.Category.Application, TELBEVANResources.icon_applications);
			SetCategorySeverityAndIcon(TELBEVANIssueUtil.Category.EndpointProtection, TELBEVANResources.icon_endpointProtection);
			SetCategorySeverityAndIcon(TELBEVANIssueUtil.Category.Patching, TELBEVANResources.icon_patching);
			SetCategorySeverityAndIcon(TELBEVANIssueUtil.Category.Encryption, TELBEVANResources.icon_encryption);
			SetCategorySeverityAndIcon(TELBEVANIssueUtil.Category.SensitiveData, TELBEVANResources.icon_sensitiveData);
			SetCategorySeverityAndIcon(TELBEVANIssueUtil.Category.NetworkVulnerability, TELBEVANResources.icon_network);
			SetCategorySeverityAndIcon(TELBEVANIssueUtil.Category.UserBehavior, TELBEVANResources.icon_userBehavior);
			SetCategorySeverityAndIcon(TELBEVANIssueUtil.Category.ExternalThreat, TELBEVANResources.icon_externalThreats);
		}

		private void SetCategorySeverityAndIcon(TELBEVANIssueUtil.Category category, Bitmap categoryIcon)
		{
			SetCategorySeverity(category);
			SetColoredCategoryIcon(category, categoryIcon);
		}

		/// <summary>
		/// A category that does not apply to this scan data gets score -1 before it is mapped to a
		/// severity. Otherwise the highest risk score among its issues is used.
		/// </summary>
		private void SetCategorySeverity(TELBEVANIssueUtil.Category category)
		{
			int maxScore;
			if (!CategoryApplicable(category, Parameters.ScanData))
			{
				maxScore = -1;
			}
			else
			{
				maxScore = GetHighestRiskScore(Parameters.Issues[category]);
			}

			Parameters.CategorySeverities[category] = (CyberattackRiskSection.GetSeverityByScore(maxScore));
		}

		/// <summary>
		/// Recolours the resource bitmap in place with its severity colour. This depends on
		/// SetCategorySeverity having already stored that category's severity.
		/// </summary>
		private void SetColoredCategoryIcon(TELBEVANIssueUtil.Category category, Bitmap icon)
		{
			System.Drawing.Color color = CyberattackRiskSection.GetSeverityColor(Parameters.CategorySeverities[category]);
			InfographicUtil.SetSingleColorImageColor(icon, color);

			Parameters.CategoryIcons[category] = icon;
		}

		/// <summary>
		/// MainSection becomes the body's own section, and its page size, margins, header and
		/// footer govern the content after the last explicit section break.
		/// </summary>
		private WordDocument CreateDocument()
		{
			WordDocument doc = new WordDocument();
			doc.Body.Section = Parameters.MainSection;

			doc.StyleDefinitions = CreateStyleOverrides();

			return doc;
		}

		/// <summary>
		/// If the cover table did not already end a section, a section break is added here. It
		/// copies the main page size so the cover page is the same width as the rest of the report.
		/// </summary>
		private void AddCoverPage(WordDocument doc)
		{
			Parameters.ReportStyle.AddCoverTable(doc);

			// Clone main section into the cover page section to ensure page width match.
			if (!OfficeWordAPIUtil.LastElementIsEndOfSection(doc))
			{
				Section coverPageSection = new Section();
				coverPageSection.PageMargins = OfficeWordAPIUtil.Margins;
				coverPageSection.PageSize = Parameters.MainSection.PageSize;
				OfficeWordAPIUtil.EndSection(doc, coverPageSection);
			}
		}

		/// <summary>
		/// Document-wide defaults: black size-20 Open Sans runs and no spacing after paragraphs.
		/// </summary>
		private StyleDefinitions CreateStyleOverrides()
		{
			StyleDefinitions styles = new StyleDefinitions();

			styles.DefaultProperties.RunProperties.Color = new RunContentColor(new Color(System.Drawing.Color.Black));
			styles.DefaultProperties.RunProperties.FontSize = 20;
			styles.DefaultProperties.RunProperties.Fonts.AsciiFont = "Open Sans";

			styles.DefaultProperties.ParagraphProperties.Spacing = new Spacing
			{
				After = 0
			};

			return styles;
		}

		/// <summary>
		/// Builds the footer as one layout table. It holds a "Prepared for:" prefix with the
		/// prepared-for text, the website and date, the header logo, and a page number field.
		/// </summary>
		private Footer GetFooter()
		{
			Footer footer = new Footer();
			LayoutTableHelper table = new LayoutTableHelper(2, 4);

			RightBorder businessBlueBorder = new RightBorder();
			businessBlueBorder.Style = StandardBorderStyle.SINGLE;
			businessBlueBorder.Color = new Color(CyberattackRiskSection.COLOR_LIGHT_BLUE);

			int plusMarkMargin = OfficeWordAPIUtil.InchesToPoints(0.25f);

			Cell plusMarkCell = new Cell();
			table.AddCell(plusMarkCell, 1, 0, 1, 1);

			Cell preparedForCell = new Cell();
			preparedForCell.RightBorder = businessBlueBorder;
			table.AddCell(preparedForCell, 2, 0, 1, 1);
			bool footerTextTooLong = false;
			using (TextMeasurer measurer = new TextMeasurer("Open Sans", 20, false, false))
			{
				string preparedForPrefix = IL8N.IL8NHelper._getstring("Defaults", "S2", "Prepared for: ");
				Paragraph prefix = InfographicUtil.GetPara(preparedForPrefix, 20, "Open Sans", System.Drawing.Color.Black);
				// Width of the localized prefix, measured with a 2-inch limit. It is subtracted
				// from the 3-inch line allowed for the prepared-for text.
				int prefixLength = measurer.MeasureTextPtWidth(preparedForPrefix, Util.OfficeWordAPIUtil.InchesToPoints(2f));
				plusMarkCell.Add(prefix);
				plusMarkCell.VerticalAlignment = VerticalAlignmentType.CENTER;

				string wrapUrl = Parameters.ReportStyle.PreparedFor;
				int lineLengthPt = Util.OfficeWordAPIUtil.InchesToPoints(3f) - prefixLength;


				// The prepared-for text is measured against the space left after the prefix and
				// cut to fit at most two lines. If it still needs more than one line at a slightly
				// wider width, footerTextTooLong later widens the first column.
				int truncationWidthPt = measurer.MeasureTextPtWidth(wrapUrl, lineLengthPt);
				wrapUrl = measurer.TruncateStringToFitLines(wrapUrl, truncationWidthPt, 2);
				footerTextTooLong = measurer.MeasureTextLines(wrapUrl, (truncationWidthPt + 100)) > 1;
				Paragraph wrapEmbeddedUrlPara = InfographicUtil.GetPara(wrapUrl, 20, "Open Sans", CyberattackRiskSection.COLOR_LIGHT_BLUE);

				preparedForCell.Width = new Width(TableWidthUnit.PCT, truncationWidthPt + plusMarkMargin);
				preparedForCell.Add(wrapEmbeddedUrlPara);
				preparedForCell.RightMarginException = new Width(TableWidthUnit.PCT, plusMarkMargin);
				preparedForCell.VerticalAlignment = VerticalAlignmentType.CENTER;

				// The prefix cell takes whatever remains of 3.25 inches after the prepared-for
				// cell, so the two cells together always span 3.25 inches.
				plusMarkCell.Width = new Width(TableWidthUnit.PCT, OfficeWordAPIUtil.InchesToPoints(3.25f) - (truncationWidthPt + plusMarkMargin));
			}

			Cell urlCell = new Cell();
			urlCell.RightBorder = businessBlueBorder;
			table.AddCell(urlCell, 1, 1, 2, 1);

			// DateTime.ToString with a format string uses the current thread culture, which Init
			// has already switched to the report culture.
			string url = Parameters.ReportStyle.WebsiteUrl + " | " + DateTime.Now.ToString(Parameters.ReportStyle.DateFormat);

			Paragraph urlPara = InfographicUtil.GetPara(url, 20, "Open Sans", System.Drawing.Color.Black);
			urlCell.Add(urlPara);
			urlCell.RightMarginException = new Width(TableWidthUnit.PCT, plusMarkMargin);
			urlCell.VerticalAlignment = VerticalAlignmentType.BOTTOM;

			Cell logoCell = new Cell();
			table.AddCell(logoCell, 3, 0, 1, 2);
			logoCell.Width = new Width(TableWidthUnit.PCT, OfficeWordAPIUtil.InchesToPoints(2.25f));

			// Logo is the style's HeaderImage, scaled to 2 by 0.5 inches.
			Paragraph logo = InfographicUtil.GetImagePara(Graphics.InchesToPx(2f), Graphics.InchesToPx(0.5f), Parameters.ReportStyle.HeaderImage);
			logoCell.Add(logo);
			logoCell.LeftMarginException = new Width(TableWidthUnit.PCT, plusMarkMargin);
			logoCell.VerticalAlignment = VerticalAlignmentType.BOTH;

			int tableMargin = OfficeWordAPIUtil.InchesToPoints(0.25f);
			int[] columnWidths = { tableMargin, tableMargin };
			// Long prepared-for text widens the first column by half of the quarter-inch table
			// margin.
			if (footerTextTooLong)
			{
				columnWidths[0] += tableMargin / 2;
			}

			Cell plusCell = new Cell();
			table.AddCell(plusCell, 0, 1, 1, 1);
			Paragraph plusMark = new Paragraph();
			// Page number field, which Word fills in on each page of the footer.
			SimpleField plusField = new SimpleField(new Page());
			plusMark.Add(plusField);
			plusCell.Add(plusMark);

			Table crossTable = table.Build(0, false, columnWidths);
			crossTable.Alignment = HorizontalAlignmentType.LEFT;
			// The table spans the page width minus one inch, which equals the two half-inch page
			// margins set in Init.
			crossTable.Width = new Width(TableWidthUnit.PCT, OfficeWordAPIUtil.InchesToPoints(Parameters.PageWidthInches - 1f));
			footer.Add(crossTable);
			
			return footer;
		}

		/// <summary>
		/// Header is a single light-blue shaded cell stretched to the full page width and centered.
		/// </summary>
		private Header GetHeader()
		{
			Header header = new Header();

			Table headerTable = new Table();
			Row headerRow = new Row();

			Cell blueHeader = InfographicUtil.GetPlainShadedCell(CyberattackRiskSection.COLOR_LIGHT_BLUE);

			headerRow.Add(blueHeader);
			headerTable.Add(headerRow);

			headerTable.Width = new Width(TableWidthUnit.PCT, OfficeWordAPIUtil.InchesToPoints(Parameters.PageWidthInches));
			headerTable.Alignment = HorizontalAlignmentType.CENTER;

			header.Add(headerTable);
			return header;
		}

		/// <summary>
		/// Printed order is executive summary, findings, then detailed findings.
		/// </summary>
		private List<CyberattackRiskSection> GetReportSections(bool includeInfographics)
		{
			List<CyberattackRiskSection> sections = new List<CyberattackRiskSection>();

			sections.Add(new ExecutiveSummarySection(Parameters));
			sections.Add(new FindingsSection(Parameters));
			sections.Add(new DetailedFindingsSection(Parameters));
			return sections;
		}

		/// <summary>
		/// Depth-first: a section's content comes first, then its own section break if it supplies
		/// one, then each subsection handled the same way. Subsection content therefore follows its
		/// parent's break.
		/// </summary>
		private void PrintSection(WordDocument doc, CyberattackRiskSection section)
		{
			section.AddSection(doc);
			
			Section officeSection = section.GetOfficeSection();
			if (officeSection != null)
			{
				OfficeWordAPIUtil.EndSection(doc, officeSection);
			}

			if (section.HasSubsections)
			{
				foreach (CyberattackRiskSection subsection in section.Subsections)
				{
					PrintSection(doc, subsection);
				}
			}
		}

		/// <summary>
		/// Shared state handed to every report section. It is filled by Init and GetIssues before
		/// any section runs.
		/// </summary>
		public class ReportParameters
		{
			public ReportTheme ReportTheme;
			public IReportStyle ReportStyle;

			public bool isA4;
			public bool IncludeInfographics;

			public DataCollection ScanData;
			public Dictionary<TELBEVANIssueUtil.Category, List<TELBEVANIssueDetail>> Issues;
			public Dictionary<TELBEVANIssueUtil.Category, CyberattackRiskSection.Severity> CategorySeverities;
			public Dictionary<TELBEVANIssueUtil.Category, Bitmap> CategoryIcons;
			public Section MainSection;

			public float PageWidthInches
			{
				get
				{
					// A4 is 8.27 by 11.68 inches here, and any other size is treated as Letter at
					// 8.5 by 11 inches.
					return isA4 ? 8.27f : 8.5f;
				}
			}
			public float PageHeightInches
			{
				get
				{
					return isA4 ? 11.68f : 11f;
				}
			}

			/// <summary>
			/// Yields issues lazily, category by category, in the dictionary's enumeration order.
			/// </summary>
			public IEnumerable<TELBEVANIssueDetail> GetAllIssues()
			{
				foreach (TELBEVANIssueUtil.Category category in Issues.Keys)
				{
					foreach (TELBEVANIssueDetail issue in Issues[category])
					{
						yield return issue;
					}
				}
			}

			/// <summary>
			/// Returns null when the category has no issue of that type. A category missing from
			/// Issues makes the dictionary indexer throw.
			/// </summary>
			public TELBEVANIssueDetail GetIssueIfPresent(TELBEVANIssueUtil.Category category, Issue.TELBEVANIssueType issue)
			{
				return Issues[category].FirstOrDefault(iss => iss.IssueType == issue);
			}

			/// <summary>
			/// Bitmap.Clone gives the caller its own image, so it can be changed or disposed
			/// without touching the shared icon, which is disposed at the end of generation.
			/// </summary>
			public Bitmap GetIconCopy(TELBEVANIssueUtil.Category category)
			{
				Bitmap icon = CategoryIcons[category];
				return icon.Clone() as Bitmap;
			}

			/// <summary>
			/// Hands out MainSection.Clone() rather than the shared MainSection instance.
			/// </summary>
			public Section GetSectionCopy()
			{
				return MainSection.Clone();
			}
		}
	}
}
