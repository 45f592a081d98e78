/*
 * Builds the "Evidence of PCI Policy Compliance" Word report with the Independentsoft Office Word
 * library, writing it to a file, a byte array or any stream. GenerateAssessmentDocument switches
 * the thread culture and stores the report style in static state. It then sets up a portrait
 * section, paragraph styles, the bullet numbering and the header, footer and cover, and writes a
 * table of contents of links to bookmarks. Next it checks that six titled surveys exist and hands
 * the document to EvidenceSection1 and EvidenceSection2 before saving. The remaining public static
 * helpers (links, list paragraphs, blue table styling) depend on the styles and numbering ID 1
 * created earlier in the same run. Errors are logged rather than rethrown, and the culture is
 * restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Openvas;
using OpenVas7 = NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using Color = System.Drawing.Color;
using Section = Independentsoft.Office.Word.Sections.Section;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{

    /// <summary>
    /// Static holder for the report generator and its shared formatting helpers; all state lives in
    /// static fields, so two reports built at once on different threads share the same style and
    /// counters.
    /// </summary>
    public class PciEvidence
    {

        /// <summary>
        /// Public static lookup from a string key to a drawing colour; it starts empty and nothing
        /// in this class fills it.
        /// </summary>
        public static Dictionary<string, Color> osColors = new Dictionary<string, Color>();

        public static int id = 1;

        /// <summary>
        /// Text colours as Word colour objects; _gray65 (RGB 89,89,89) is also the default run
        /// colour that CreateStyles installs for the whole document.
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        public static Independentsoft.Office.Word.Color _disabled = new Independentsoft.Office.Word.Color(Color.FromArgb(153, 153, 153));
        /// <summary>
        /// Bitmaps are read from the project resources when the class is first initialised.
        /// </summary>
        public static Bitmap imageSc = Resources.seccenter;
        public static Bitmap imageSv = Resources.wservices2;
        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 3;
        /// <summary>
        /// Word font sizes are in half-points, so 22 is 11 pt and 20 is 10 pt.
        /// </summary>
        public static int _reportDataFontSize = 22;
        public const int BULLET_TEXT_SIZE = 22;
        public const int LIST_VALUE_TEXT_SIZE = 20;

        /// <summary>
        /// Public static values that every caller of this class can read or write; none of them is
        /// read or changed by the code in this class.
        /// </summary>
        public static double _pwdPolicyPct = -1;
        public static int _pwdPolicyCount = 0;

        public static bool _endpointSecurityMissingAll = false;
        public static bool _endpointSecurityMissingSome = false;
        public static int _endpointSecurityMissingCount = 0;

        public static int _inactiveUsers;
        public static int _inactiveComputers;
        public static int _populatedOuCount;

        public static int _offlineDcCount;
        public static int _onlineDcCount;

        public static int _adminCount;
        public static int _domainAdminCount;

        public static int _potentialRiskCount;
        public static int _severeRiskCount;

        /// <summary>
        /// Drawing colours held in public static fields; the code in this class never reads them.
        /// </summary>
        public static Color _customRed = Color.FromArgb(226, 41, 38);
        public static Color _customGreen = Color.FromArgb(8, 117, 67);
        public static Color _customYellow = Color.FromArgb(232, 223, 94);

        public static int _insecurePorts;

        /// <summary>
        /// Set at the start of each GenerateAssessmentDocument call and used for the page size,
        /// headers, footers and cover; it stays set after the call returns.
        /// </summary>
        private static IReportStyle _reportStyle;

        public static int _osSupportedCount;
        public static int _osExtendedSupportCount;
        public static int _osNotSupportedCount;

        public static int _dhcpErrorCount;

        public static int _computersMissingCriticalPatchCount;

        /// <summary>
        /// Gray header and pale yellow alternate-row colours; ApplyBlueTableStyle uses its own blue
        /// colours instead of these.
        /// </summary>
        public static Color _colorHeaderRowColor = Color.FromArgb(217, 217, 217);
        public static Color _colorAlternateRowColor = Color.FromArgb(255, 255, 220);

        /// <summary>
        /// Writes the report to a file path by passing a FileStream to GenerateAssessmentDocument;
        /// coverImagePath and the surveys are passed or ignored exactly as shown.
        /// </summary>
        public static void GenerateAssessmentFile(string fileName,
                                                  IReportStyle reportStyle,
                                                  AssessmentData data,
                                                  SecurityAssessment sa,
                                                  Exchange2.Data.ExchangeAssessment2 exchangeData,
                                                  bool makeReadOnly,
                                                  string coverImagePath,
                                                  OpenVasBuilder ovb,
                                                  List<Survey.Model.Survey> survey,
                                                  List<WifiScan> wifiScans,
                                                  List<OpenVas7.OpenVas7Scan> internalScans,
                                                  string[] savedServices

        )
        {

            // FileMode.Create truncates an existing file, and the using block closes the stream
            // even when generation throws. Because generation errors are caught inside, a failed
            // run can leave an empty or partial file.
            using (FileStream output = new FileStream(fileName, FileMode.Create)) {
                GenerateAssessmentDocument(reportStyle, output, data, sa, exchangeData, makeReadOnly, ovb, survey, wifiScans, internalScans, savedServices);
            }

        }

        /// <summary>
        /// In-memory variant of GenerateAssessmentFile that returns the finished .docx bytes.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle,
                                                             AssessmentData data,
                                                             SecurityAssessment sa,
                                                             Exchange2.Data.ExchangeAssessment2 exchangeData,
                                                             bool makeReadOnly,
                                                             OpenVasBuilder ovb,
                                                             List<Survey.Model.Survey> survey,
                                                             List<WifiScan> wifiScans,
                                                             List<OpenVas7.OpenVas7Scan> internalScans,
                                                             string[] savedServices
        )
        {

            MemoryStream output = new MemoryStream();
            // Errors inside GenerateAssessmentDocument are only logged, so after a failure the
            // array holds whatever was written, often nothing.
            GenerateAssessmentDocument(reportStyle, output, data, sa, exchangeData, makeReadOnly, ovb, survey, wifiScans, internalScans, savedServices);

            // ToArray copies every byte written so far, whatever the current stream position.
            return output.ToArray();
        }

        /// <summary>
        /// Builds the whole report into outStream. Changes the current thread's culture for the
        /// duration of the build. The six surveys must be present, and ovb must be an
        /// OpenVas7Builder.
        /// </summary>
        public static void GenerateAssessmentDocument(IReportStyle reportStyle,
                                                      Stream outStream,
                                                      AssessmentData data,
                                                      SecurityAssessment sa,
                                                      Exchange2.Data.ExchangeAssessment2 exchangeData,
                                                      bool makeReadOnly,
                                                      OpenVasBuilder ovb,
                                                      List<Survey.Model.Survey> surveys,
                                                      List<WifiScan> wifiScans,
                                                      List<OpenVas7.OpenVas7Scan> internalScans,
                                                      string[] savedServices
        )
        {
            // Captured so the caller's culture can be put back at the end, whether or not the
            // report succeeded.
            CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;

            // Runs before the try block, so an exception here reaches the caller, and it happens
            // before the culture has been changed.
            data.BuildDetectByServiceList(savedServices);

            try {
                // The report is formatted with the assessment's culture name, or en-US when none
                // is recorded; an unknown culture name throws and lands in the catch below.
                if (string.IsNullOrEmpty(data.culture)) Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);
                // Orientation and padding are set on the shared style before the portrait page
                // size and headers are taken from it.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                var document = new WordDocument();
                // One section holds the whole body; its margins and page size apply to every page.
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section1 = new Section();
                section1.PageMargins = margins;
                section1.PageSize = _reportStyle.GetPortraitPageSize();
                document.Body.Section = section1;

                // Styles and numbering must exist before any content refers to them. "Heading11"
                // is used just below, and AddListParagraph refers to numbering ID 1.
                CreateStyles(document);
                CreateListStyle(document);
                _reportStyle.SetHeadersAndFooters(document, "Evidence of PCI Policy Compliance", "PCI ASSESSMENT");
                // ReportName lists two lines of the report title on the shared style; it is set
                // after the headers and footers and before the cover table.
                _reportStyle.ReportName = new List<string>() {"PCI Assessment", "Evidence of PCI Policy Compliance"};
                _reportStyle.AddCoverTable(document);
                OfficeApiUtil.AddPageBreak(document);
                OfficeApiUtil.AddEmptyParagraph(document);

                #region TABLE OF CONTENTS

                // Table of contents: each entry is a paragraph with a plain number prefix and a
                // link whose anchor must match a bookmark name written by the section builders, or
                // the link will not jump anywhere.
                OfficeApiUtil.AddParagraph(document, "Table of Contents", "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(document);
                // Leading tab characters in the prefix give the visual nesting;
                // AddHyperlinkToBookmark preserves them.
                AddHyperlinkToBookmark("Section1", "Overview", "1 - ", document);
                AddHyperlinkToBookmark("Section1.1", "Security Officer", "\t1.1 - ", document);
                AddHyperlinkToBookmark("Section1.2", "Overall Risk", "\t1.2 - ", document);

                AddHyperlinkToBookmark("Section2", "PCI DSS Evidence of Compliance", "2 - ", document);
                AddHyperlinkToBookmark("Section2.1", "Install and maintain firewall to protect cardholder data", "\t2.1 - ", document);
                AddHyperlinkToBookmark("Section2.1.1.1", "Requirements for firewall at each Internet connections and between DMZ and internal network zone", "\t\t2.1.1.1 - ", document);
                AddHyperlinkToBookmark("Section2.1.1.2", "Business justification for use of all services, protocols and ports allowed", "\t\t2.1.1.2 - ", document);
                AddHyperlinkToBookmark("Section2.1.2", "Build firewall and router configurations that restrict connections between untrusted networks and the cardholder data environment", "\t\t2.1.2 - ", document);
                AddHyperlinkToBookmark("Section2.1.2.1", "Restrict inbound and outbound to that which is necessary for the cardholder data environment", "\t\t2.1.2.1 - ", document);
                AddHyperlinkToBookmark("Section2.1.2.3", "Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet", "\t\t2.1.2.3 - ", document);
                AddHyperlinkToBookmark("Section2.1.2.4", "Permit only \"established\" connections into the network", "\t\t2.1.2.4 - ", document);
                AddHyperlinkToBookmark("Section2.1.2.5", "Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet", "\t\t2.1.2.5 - ", document);

                AddHyperlinkToBookmark("Section2.2", "Prohibition of vendor-supplied default password for systems and security parameters", "\t2.2 - ", document);
                AddHyperlinkToBookmark("Section2.2.1", "Always change vendor-supplied defaults and remove or disable unnecessary default accounts", "\t\t2.2.1 - ", document);
                AddHyperlinkToBookmark("Section2.2.2", "Encrypt all non-console administrative access using strong cryptography", "\t\t2.2.2 - ", document);

                AddHyperlinkToBookmark("Section2.3", "Protection of stored cardholder data", "\t2.3 - ", document);
                AddHyperlinkToBookmark("Section2.3.1", "Do not store sensitive authentication data after authorization", "\t\t2.3.1 - ", document);

                AddHyperlinkToBookmark("Section2.4", "Encrypt transmission of cardholder data across open, public networks", "\t2.4 - ", document);
                AddHyperlinkToBookmark("Section2.4.1", "Never send unprotected Primary Account Numbers (PANs) by end-user messaging technologies", "\t\t2.4.1 - ", document);

                AddHyperlinkToBookmark("Section2.5", "Protection against Malicious Software", "\t2.5 - ", document);
                AddHyperlinkToBookmark("Section2.5.1", "Deploy anti-virus software on all systems affected by malicious software", "\t\t2.5.1 - ", document);
                AddHyperlinkToBookmark("Section2.5.1.1", "Ensure that anti-virus programs can detect, remove and protect against all types of malicious software", "\t\t2.5.1.1 - ", document);
                AddHyperlinkToBookmark("Section2.5.1.2", "Review systems not commonly affected by malicious software to confirm that systems do not require anti-virus software", "\t\t2.5.1.2 - ", document);
                AddHyperlinkToBookmark("Section2.5.2", "Ensure that all anti-virus mechanisms are kept current, perform scans and generate logs as required", "\t\t2.5.2 - ", document);
                AddHyperlinkToBookmark("Section2.5.3", "Ensure that anti-virus mechanisms are running and cannot be disabled unless authorized", "\t\t2.5.3 - ", document);

                AddHyperlinkToBookmark("Section2.6", "Develop and maintain secure systems and applications", "\t2.6 - ", document);
                AddHyperlinkToBookmark("Section2.6.1", "Establish process to identify security vulnerabilities using reputable outside sources", "\t\t2.6.1 - ", document);
                AddHyperlinkToBookmark("Section2.6.2", "Ensure that all system components and software are protected from known vulnerabilities by installing applicable vendor-supplied security patches", "\t\t2.6.2 - ", document);
                AddHyperlinkToBookmark("Section2.6.3", "Patch Installation Procedure", "\t\t2.6.3 - ", document);
                AddHyperlinkToBookmark("Section2.6.4", "Address common code vulnerabilities", "\t\t2.6.4 - ", document);

                AddHyperlinkToBookmark("Section2.7", "Restricted access to cardholder data", "\t2.7 - ", document);
                AddHyperlinkToBookmark("Section2.7.1", "Limit access to system components and cardholder data", "\t\t2.7.1 - ", document);

                AddHyperlinkToBookmark("Section2.8", "Access to Cardholder Data Environment (CDE) system components", "\t2.8 - ", document);
                AddHyperlinkToBookmark("Section2.8.1", "Proper User Identification Management for Non-Consumer Users and Administrators", "\t\t2.8.1 - ", document);
                AddHyperlinkToBookmark("Section2.8.1.1", "Unique User Identification", "\t\t2.8.1.1 - ", document);
                AddHyperlinkToBookmark("Section2.8.1.2", "Termination Procedures", "\t\t2.8.1.2 - ", document);
                AddHyperlinkToBookmark("Section2.8.1.3", "Third-Party User ID Management, System Component Access, and Monitoring", "\t\t2.8.1.3 - ", document);
                AddHyperlinkToBookmark("Section2.8.1.4", "Repeated login access attempts", "\t\t2.8.1.4 - ", document);
                AddHyperlinkToBookmark("Section2.8.1.5", "User ID lockout duration", "\t\t2.8.1.5 - ", document);
                AddHyperlinkToBookmark("Section2.8.2", "Ensuring proper user-authentication management", "\t\t2.8.2 - ", document);
                AddHyperlinkToBookmark("Section2.8.2.1", "Password strength and complexity", "\t\t2.8.2.1 - ", document);
                AddHyperlinkToBookmark("Section2.8.2.2", "Password expiration policy", "\t\t2.8.2.2 - ", document);
                AddHyperlinkToBookmark("Section2.8.2.3", "New password/phrase requirements", "\t\t2.8.2.3 - ", document);
                AddHyperlinkToBookmark("Section2.8.3", "Multi-Factor authentication requirement for remote network access by users", "\t\t2.8.3 - ", document);
                AddHyperlinkToBookmark("Section2.8.4", "Group, shared, and Generic IDs prohibition policy", "\t\t2.8.4 - ", document);

                AddHyperlinkToBookmark("Section2.9", "Controlling physical access to cardholder data", "\t2.9 - ", document);
                AddHyperlinkToBookmark("Section2.9.1", "Facility entry controls and monitoring physical access to systems in the cardholder data environment", "\t\t2.9.1 - ", document);

                AddHyperlinkToBookmark("Section2.10", "Track and monitor access to network resources and cardholder data", "\t2.10 - ", document);
                AddHyperlinkToBookmark("Section2.10.1", "Automated audit trails for all system components", "\t\t2.10.1 - ", document);
                AddHyperlinkToBookmark("Section2.10.1.1", "Generate audit trail of all actions taken by any individual with root or administrative privileges", "\t\t2.10.1.1 - ", document);
                AddHyperlinkToBookmark("Section2.10.1.2", "Generate audit trails of invalid logical access attempts", "\t\t2.10.1.2 - ", document);
                AddHyperlinkToBookmark("Section2.10.1.3", "Generate audit trails of the use of and changes to identification and authentication mechanisms", "\t\t2.10.1.3 - ", document);
                AddHyperlinkToBookmark("Section2.10.2", "Review logs and security events for all system components", "\t\t2.10.2 - ", document);
                AddHyperlinkToBookmark("Section2.10.2.1", "Daily review of security events including logs of system components, critical system components, and servers that perform security functions", "\t\t2.10.2.1 - ", document);
                AddHyperlinkToBookmark("Section2.10.2.2", "Review logs of all other system components periodically based on risk management strategy and annual risk assessment", "\t\t2.10.2.2 - ", document);

                AddHyperlinkToBookmark("Section2.11", "Regular testing of security systems and processes", "\t2.11 - ", document);
                AddHyperlinkToBookmark("Section2.11.2.1", "Perform internal and external scans, and rescans as needed, after any significant change", "\t\t2.11.1.1 - ", document);
                AddHyperlinkToBookmark("Section2.11.2", "Deploy a change-detection mechanism to alert personnel to unauthorized modification of critical system files, configuration files, or content files", "\t\t2.11.2 - ", document);
                AddHyperlinkToBookmark("Section2.11.2.1", "Implement a process to respond to any alerts generated by the change-detection solution", "\t\t2.11.2.1 - ", document);


                #endregion TABLE OF CONTENTS

                OfficeApiUtil.AddPageBreak(document);
                // Each required survey is looked up by title. Indexing [0] throws when no survey
                // carries that title, so any missing survey stops generation here.
                Survey.Model.Survey av = null;
                Survey.Model.Survey cd = null;
                Survey.Model.Survey ns = null;
                Survey.Model.Survey es = null;
                Survey.Model.Survey post = null;
                Survey.Model.Survey pre = null;
                try {
                    av = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_ANTIVIRUSCAPABILITYWORKSHEET)[0];
                    cd = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENT)[0];
                    ns = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENTNECESSARYSERVICES)[0];
                    es = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_EXTERNALPORTSECURITYWORKSHEET)[0];
                    post = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_POSTQ)[0];
                    pre = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_PRESQ)[0];
                } catch (Exception e) {
                    // The full exception is logged, and a plainer exception is then thrown. The
                    // outer catch logs that as well, so nothing is saved and the caller is not
                    // told.
                    ReportLogger.Log("Not all necessary surveys are available: " + e);
                    throw new Exception("Not all necessary surveys are available.");
                }
                // Section 1 goes first, then a page break, then section 2; both append to the end
                // of the body, so this order is the order on the page.
                EvidenceSection1.AddReportSection(document, surveys);
                OfficeApiUtil.AddPageBreak(document);

                // The cast throws InvalidCastException when ovb is some other OpenVasBuilder type,
                // and a null ovb fails when GetScans is called. Both land in the outer catch
                // before anything is saved.
                EvidenceSection2.AddReportSection(document, surveys, sa, data, ((OpenVas7Builder)ovb).GetScans(), internalScans, savedServices);

                // Saving is the last step and only runs when every section was built without an
                // exception.
                document.Save(outStream);

            } catch (Exception ex) {
                // Every failure in the build, including the survey check, ends here: it is logged
                // and not rethrown.
                ReportLogger.Log("Error generating document: " + ex);
            }

            // Reached after both success and a caught failure, so the thread's culture is put back
            // either way.
            Thread.CurrentThread.CurrentCulture = oldCulture;

        }

        /// <summary>
        /// Replaces any numbering definitions with a single bullet list. The instance has ID 1 and
        /// points to abstract numbering 1, which holds six levels (0 to 5); AddListParagraph relies
        /// on this ID.
        /// </summary>
        public static void CreateListStyle(WordDocument doc) {
            doc.NumberingDefinitions = new NumberingDefinitions();
            NumberingDefinitionInstanceCollection numberings = doc.NumberingDefinitions.Numberings;
            var numbering1 = new NumberingDefinitionInstance() {AbstractNumberingID = 1, ID = 1};
            // Indents are in twentieths of a point, so 720 is half an inch. Each deeper level adds
            // another 720: level 0 sits at 720, level 1 at 1440, and so on up to level 5 at 4320.
            // Each level has a 360 hanging indent for the bullet.
            int indentation = 720;
            var indentationLevel = 720;

            #region Level 0

            var numberingLevel = new NumberingLevel() {Format = NumberingFormat.Bullet, Level = 0};
            // Level 0 uses a filled dot; levels 1 to 5 all use a lowercase "o".
            numberingLevel.Text = new NumberingLevelText("●");
            numberingLevel.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation() {Left = indentation, Hanging = 360};

            #endregion
            indentation = indentation + indentationLevel;

            #region Level 1

            var numberingLevel2 = new NumberingLevel() {Format = NumberingFormat.Bullet, Level = 1};
            numberingLevel2.Text = new NumberingLevelText("o");
            numberingLevel2.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation() {Left = indentation, Hanging = 360};

            #endregion
            indentation = indentation + indentationLevel;

            #region Level 2

            var numberingLevel3 = new NumberingLevel() {Format = NumberingFormat.Bullet, Level = 2};
            numberingLevel3.Text = new NumberingLevelText("o");
            numberingLevel3.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation() {Left = indentation, Hanging = 360};

            #endregion
            indentation = indentation + indentationLevel;

            #region Level 3

            var numberingLevel4 = new NumberingLevel() {Format = NumberingFormat.Bullet, Level = 3};
            numberingLevel4.Text = new NumberingLevelText("o");
            numberingLevel4.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation() {Left = indentation, Hanging = 360};

            #endregion
            indentation = indentation + indentationLevel;

            #region Level 4

            var numberingLevel5 = new NumberingLevel() {Format = NumberingFormat.Bullet, Level = 4};
            numberingLevel5.Text = new NumberingLevelText("o");
            numberingLevel5.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation() {Left = indentation, Hanging = 360};

            #endregion
            indentation = indentation + indentationLevel;

            #region Level 5

            var numberingLevel6 = new NumberingLevel() {Format = NumberingFormat.Bullet, Level = 5};
            numberingLevel6.Text = new NumberingLevelText("o");
            numberingLevel6.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation() {Left = indentation, Hanging = 360};

            #endregion

            // Levels are added in order 0 to 5. The abstract ID of 1 must equal
            // AbstractNumberingID on the instance above, or the list paragraphs lose their
            // bullets.
            var abstractJumbering1 = new AbstractNumbering();
            abstractJumbering1.Levels.Add(numberingLevel);
            abstractJumbering1.Levels.Add(numberingLevel2);
            abstractJumbering1.Levels.Add(numberingLevel3);
            abstractJumbering1.Levels.Add(numberingLevel4);
            abstractJumbering1.Levels.Add(numberingLevel5);
            abstractJumbering1.Levels.Add(numberingLevel6);
            abstractJumbering1.ID = 1;
            doc.NumberingDefinitions.Numberings.Add(numbering1);
            doc.NumberingDefinitions.AbstractNumberings.Add(abstractJumbering1);
        }

        /// <summary>
        /// Replaces the document's style definitions with four heading styles and document-wide
        /// defaults. Any style defined before this call is lost, so it must run before content
        /// refers to styles.
        /// </summary>
        public static void CreateStyles(WordDocument doc) {
            StyleDefinitions styles = new StyleDefinitions();

            // RGB 54,95,145 is a dark blue; the 28 half-point size gives 14 pt for "Heading11".
            Independentsoft.Office.Word.Color gray36 = new Independentsoft.Office.Word.Color(Color.FromArgb(54, 95, 145));
            Style style11 = CreateStyle("Heading11", 28, gray36, false);
            styles.Styles.Add(style11);

            // RGB 79,129,189 is a lighter blue, shared by "Heading21" (13 pt), "Heading31" (11 pt)
            // and the italic "Heading41" (11 pt).
            Independentsoft.Office.Word.Color gray28 = new Independentsoft.Office.Word.Color(Color.FromArgb(79, 129, 189));
            Style style21 = CreateStyle("Heading21", 26, gray28, false);
            // BeforeLines is in hundredths of a line, so 300 asks for three lines of space before
            // the heading and 100 for one line.
            style21.ParagraphProperties.Spacing.BeforeLines = 300;
            style21.ParagraphProperties.Spacing.BeforeAutospacing = Independentsoft.Office.ExtendedBoolean.True;
            styles.Styles.Add(style21);

            Style style31 = CreateStyle("Heading31", 22, gray28, false);
            style31.ParagraphProperties.Spacing.BeforeLines = 100;
            style31.ParagraphProperties.Spacing.BeforeAutospacing = Independentsoft.Office.ExtendedBoolean.True;
            styles.Styles.Add(style31);

            Style style41 = CreateStyle("Heading41", 22, gray28, true);
            style41.ParagraphProperties.Spacing.BeforeLines = 100;
            style41.ParagraphProperties.Spacing.BeforeAutospacing = Independentsoft.Office.ExtendedBoolean.True;
            styles.Styles.Add(style41);

            #region DefaultStyle

            // Defaults for every run and paragraph without its own settings: gray 10 pt text in
            // the default font, and no space after paragraphs.
            styles.DefaultProperties.RunProperties.Color = new RunContentColor(_gray65);
            styles.DefaultProperties.RunProperties.FontSize = 20;
            styles.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
            styles.DefaultProperties.ParagraphProperties.Spacing = new Spacing() {After = 0};

            #endregion DefaultStyle

            doc.StyleDefinitions = styles;
        }

        /// <summary>
        /// Builds, but does not add to the document, a paragraph style with a shaded background;
        /// the caller must add it to StyleDefinitions itself. Unlike CreateStyle, it sets no
        /// explicit ASCII or HighAnsi font and relies on the theme fonts.
        /// </summary>
        public static Style CreateStyleWithBackground(string name, int fontSize, string fontName, Independentsoft.Office.Word.Color runColor, System.Drawing.Color backgroundColor) {

            var style = new Style();
            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = Independentsoft.Office.ExtendedBoolean.False;
            style.UserInterfacePriority = 9;
            // A clear shading pattern shows only the background colour, which fills the paragraph
            // behind the text.
            style.ParagraphProperties.Shading = new Shading(ShadingPattern.Clear) {BackgroundColor = new Independentsoft.Office.Word.Color(backgroundColor)};
            var spacing = new Spacing();
            // Spacing after is 200 twentieths of a point (10 pt). A Line value of 240 with the
            // Auto rule means single line spacing, since auto lines are counted in 240ths.
            spacing.After = 200;
            spacing.Line = 240;
            spacing.LineRule = LineSpacingRule.Auto;
            style.ParagraphProperties.Spacing = spacing;
            style.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.None;
            style.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MajorComplexScript;
            // Character spacing of 5 twentieths of a point widens the letters slightly; FontKern
            // 28 turns on kerning for text of 14 pt and above.
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = fontSize;
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.False;
            style.RunProperties.Color = new RunContentColor(runColor);
            return style;
        }

        /// <summary>
        /// Builds, but does not add to the document, a paragraph style whose ID and name are both
        /// the given name. It uses the same 10 pt after-spacing and single line spacing as
        /// CreateStyleWithBackground, and turns italic on only when asked.
        /// </summary>
        public static Style CreateStyle(string name, int fontSize, Independentsoft.Office.Word.Color runColor, bool italic) {
            var style = new Style();
            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = Independentsoft.Office.ExtendedBoolean.False;
            style.UserInterfacePriority = 9;

            style.ParagraphProperties.IgnoreSpace = Independentsoft.Office.ExtendedBoolean.False;
            var spacing = new Spacing();
            spacing.After = 200;
            spacing.Line = 240;
            spacing.LineRule = LineSpacingRule.Auto;
            style.ParagraphProperties.Spacing = spacing;
            style.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.None;
            style.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MajorComplexScript;
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = fontSize;
            // Explicit Cambria fonts are set alongside the theme fonts for ASCII and HighAnsi
            // text.
            style.RunProperties.Fonts.AsciiFont = "Cambria";
            style.RunProperties.Fonts.HighAnsiFont = "Cambria";
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.False;
            style.RunProperties.Color = new RunContentColor(runColor);
            if (italic) {
                style.RunProperties.Italic = Independentsoft.Office.ExtendedBoolean.True;
            }

            return style;
        }

        #region Other

        /// <summary>
        /// Appends one table-of-contents line to the end of the body: the plain prefix in one run,
        /// then a blue link that jumps to bookmarkId inside the document. Calls appear in the
        /// document in the order they are made.
        /// </summary>
        public static void AddHyperlinkToBookmark(string bookmarkId, string hyperlinkText, string nonHyperlinkText, WordDocument document) {
            var bookmarkParagraph = new Independentsoft.Office.Word.Paragraph();
            bookmarkParagraph.Spacing = new Spacing() {After = 0};
            var run = new Run();
            // PreserveSpace keeps the leading tabs and the trailing space of prefixes such as
            // "\t\t2.1.2 - ", which would otherwise be collapsed.
            var text = new Text(nonHyperlinkText) {PreserveSpace = true};
            run.Add(text);
            run.AsciiFont = _defaultFontName;
            run.FontSize = 22;

            bookmarkParagraph.Add(run);

            var run2 = new Run();

            // Anchor links to a bookmark name instead of a URL; History false keeps the jump out
            // of the viewed-link history, and the tooltip repeats the entry text.
            var hyperlink = new Hyperlink() {History = Independentsoft.Office.ExtendedBoolean.False, Anchor = bookmarkId, ToolTip = "Jump to " + hyperlinkText};
            var runProperties = new RunProperties();
            var text2 = new Text(hyperlinkText);
            run2.Color = new RunContentColor(hyperLinkColor);
            run2.Add(text2);
            run2.AsciiFont = _defaultFontName;
            run2.FontSize = 22;

            hyperlink.Add(run2);

            bookmarkParagraph.Add(hyperlink);
            document.Body.Add(bookmarkParagraph);
        }

        /// <summary>
        /// Shortcut that treats only the first row as the header.
        /// </summary>
        public static void ApplyBlueTableStyle(Table table) {
            ApplyBlueTableStyle(table, 1);
        }

        /// <summary>
        /// Colours the first headerRows rows blue with white bold text, and bands the remaining
        /// rows light blue and white. A null table or null content is left untouched. With a
        /// headerRows of 0, every row is banded.
        /// </summary>
        public static void ApplyBlueTableStyle(Table table, int headerRows) {
            if (table == null || table.Content == null) {
            } else {
                Color headerColor = Color.FromArgb(68, 114, 196);
                Color alternateRowColor = Color.FromArgb(217, 226, 243);
                int rowCount = 0;
                int altCount = 0;

                foreach (Row row in table.Content) {
                    // Color the header rows (usually the first row)
                    if (rowCount < headerRows) {
                        OfficeApiUtil.SetRowColor(row, headerColor);
                        OfficeApiUtil.SetRowTextColor(row, Color.White, true);
                    } else {
                        // Only the first cell of each row is examined; a row with no cells does
                        // not change the count and takes the colour of the row before it.
                        foreach (Cell cell in row.Content) {
                            // Count the row unless its first cell continues a vertical merge
                            if (cell.VerticallyMergedCell == null || cell.VerticallyMergedCell.Type == MergeCellType.First) {
                                altCount++;
                            }

                            break; // Only check the first cell
                        }

                        // Alternate the color per counted row, so merged rows keep the color of their first row
                        if (altCount % 2 == 1) {
                            OfficeApiUtil.SetRowColor(row, alternateRowColor);
                        } else {
                            OfficeApiUtil.SetRowColor(row, Color.White);
                        }
                    }

                    rowCount++;
                }
            }
        }

        /// <summary>
        /// Colours only the first row as a blue header with white bold text. It also recolours the
        /// inside borders and every cell border that is already set, using the same blue. Unlike
        /// ApplyBlueTableStyle, there is no null check and no banding.
        /// </summary>
        public static void ApplyBlueTableStyleWithoutBanding(Table table) {
            Color headerColor = Color.FromArgb(68, 114, 196);
            Color alternateRowColor = Color.FromArgb(217, 226, 243);
            int rowCount = 0;

            table.HorizontalInsideBorder.Color = new Independentsoft.Office.Word.Color(headerColor);
            table.VerticalInsideBorder.Color = new Independentsoft.Office.Word.Color(headerColor);

            foreach (Row row in table.Content) {
                // Color the header row
                if (rowCount == 0) {
                    // This overload takes the table and a row index, unlike the row overload used
                    // in ApplyBlueTableStyle.
                    OfficeApiUtil.SetRowColor(table, rowCount, headerColor);
                    OfficeApiUtil.SetRowTextColor(row, Color.White, true);
                }

                // Color cell borders
                foreach (Cell cell in row.Content) {
                    // Only borders that a cell already has are recoloured; no border is created
                    // here.
                    if (cell.BottomBorder != null) {
                        cell.BottomBorder.Color = new Independentsoft.Office.Word.Color(headerColor);
                    }

                    if (cell.TopBorder != null) {
                        cell.TopBorder.Color = new Independentsoft.Office.Word.Color(headerColor);
                    }

                    if (cell.LeftBorder != null) {
                        cell.LeftBorder.Color = new Independentsoft.Office.Word.Color(headerColor);
                    }

                    if (cell.RightBorder != null) {
                        cell.RightBorder.Color = new Independentsoft.Office.Word.Color(headerColor);
                    }
                }

                rowCount++;
            }
        }

        /// <summary>
        /// Appends a justified 11 pt bullet paragraph at paragraphLevel, which should be 0 to 5 to
        /// match the levels built in CreateListStyle. A null or empty color keeps the default text
        /// colour; otherwise the string is passed to the Word colour constructor.
        /// </summary>
        public static void AddListParagraph(string text, int paragraphLevel, bool bold, string color, WordDocument document) {
            Paragraph bookmarkParagraph = null;

            if (string.IsNullOrEmpty(color)) bookmarkParagraph = OfficeApiUtil.CreateParagraph(text, HorizontalAlignmentType.Justified, _defaultFontName, 22, bold, false);
            else bookmarkParagraph = OfficeApiUtil.CreateParagraph(text, HorizontalAlignmentType.Justified, _defaultFontName, 22, bold, false, new Independentsoft.Office.Word.Color(color));

            // No space after, so consecutive bullets sit tight together.
            bookmarkParagraph.Spacing = new Spacing() {After = 0};
            var listReference3 = new Independentsoft.Office.Word.Numbering.NumberingReference();
            listReference3.NumberingLevelID = paragraphLevel;
            // Numbering ID 1 is the only list instance CreateListStyle defines; without that call
            // the reference points at nothing and no bullet is drawn.
            listReference3.NumberingID = 1;
            bookmarkParagraph.NumberingReference = listReference3;

            document.Body.Add(bookmarkParagraph);
        }
        #endregion Other
    }

}
