/*
 * Builds a PCI compliance evidence report as a Word document and writes it to a stream or returns
 * it as a byte array. GenerateAssessmentDocumentBytes runs GenerateAssessmentDocument over an
 * in-memory stream. GenerateAssessmentDocument sets the thread culture, configures the shared
 * static report style, and adds the cover, the table of contents and the two evidence sections. It
 * then saves the document. Most fields are public statics shared by every report built in the
 * process, and _reportStyle is replaced on each call. Failures inside generation are logged rather
 * than rethrown, and the caller's culture is restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using Independentsoft.Office.Word;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;



namespace NetworkAssessment.Reports.PCIComplianceReports
{

    /// <summary>
    /// Represents a report generator for PCI compliance evidence, combining data from various sources and generating a 
    /// comprehensive document.
    /// </summary>
    public class EvidenceReport
    {
        /// <summary>
        /// Category key for every IL8NHelper lookup in this class; each lookup pairs it with an id
        /// from S1 to S123 and gives English fallback text for when no translation is found.
        /// </summary>
        private static string category = "Evidence Report";

        /// <summary>
        /// Starts empty and is static, so any entries added to it persist across reports generated
        /// in the same process.
        /// </summary>
        public static Dictionary<string, System.Drawing.Color> osColors = new Dictionary<string, System.Drawing.Color>();
        public static int id = 1;

        /// <summary>
        /// Word-side colors built from System.Drawing values; the gray is RGB 89,89,89 and the
        /// disabled shade is RGB 153,153,153.
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        public static Independentsoft.Office.Word.Color _disabled = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153));
        /// <summary>
        /// Bitmaps are loaded from the project resources once, when the class is first initialized,
        /// and are then shared by all reports.
        /// </summary>
        public static System.Drawing.Bitmap imageSc = Properties.Resources.seccenter;
        public static System.Drawing.Bitmap imageSv = Properties.Resources.wservices2;

        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 3;

        /// <summary>
        /// Starts at -1 rather than 0, unlike the count beside it.
        /// </summary>
        public static double _pwdPolicyPct = -1;
        public static int _pwdPolicyCount = 0;

        /// <summary>
        /// Endpoint-security flags and count begin false and zero; nothing in this class changes or
        /// resets them between reports.
        /// </summary>
        public static bool _endpointSecurityMissingAll = false;
        public static bool _endpointSecurityMissingSome = false;
        public static int _endpointSecurityMissingCount = 0;

        /// <summary>
        /// These counters are static with default value zero and are never reset here, so a value
        /// set during one report is still present when the next report is generated.
        /// </summary>
        public static int _inactiveUsers;
        public static int _inactiveComputers;
        public static int _populatedOuCount;
        public static int _offlineDcCount;
        public static int _onlineDcCount;
        public static int _adminCount;
        public static int _domainAdminCount;
        public static int _potentialRiskCount;
        public static int _severeRiskCount;
        public static int _insecurePorts;
        public static int _osSupportedCount;
        public static int _osExtendedSupportCount;
        public static int _osNotSupportedCount;
        public static int _dhcpErrorCount;
        public static int _computersMissingCriticalPatchCount;

        /// <summary>
        /// Custom RGB colors for status and table shading: red 226,41,38, green 8,117,67, yellow
        /// 232,223,94, header gray 217,217,217 and a pale alternate-row tint 255,255,220.
        /// </summary>
        public static System.Drawing.Color _customRed = System.Drawing.Color.FromArgb(226, 41, 38);
        public static System.Drawing.Color _customGreen = System.Drawing.Color.FromArgb(8, 117, 67);
        public static System.Drawing.Color _customYellow = System.Drawing.Color.FromArgb(232, 223, 94);
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(255, 255, 220);

        /// <summary>
        /// Assigned from the reportStyle argument at the start of each GenerateAssessmentDocument
        /// call and then changed in place (orientation, header padding, report name), so it holds
        /// the style of the most recent call.
        /// </summary>
        private static style.IReportStyle _reportStyle;

        /// <summary>
        /// Returns the finished report as bytes by generating into a fresh MemoryStream; the
        /// parameters are passed through unchanged to GenerateAssessmentDocument.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(Reports.Customization.ReportTheme theme
                                                           , style.IReportStyle reportStyle
                                                           , AssessmentData data
                                                           , SecurityAssessment sa
                                                           , ExchangeAssessment2 exchangeData
                                                           , Boolean makeReadOnly
                                                           , Openvas.OpenVasBuilder ovb
                                                           , List<Survey.Model.Survey> survey
                                                           , List<WifiScan> wifiScans
                                                           , List<Openvas.OpenVas7.OpenVas7Scan> internalScans
                                                           , string[] savedServices)
        {
            // A MemoryStream grows as needed, so no size has to be known before the document is
            // saved.
            MemoryStream ms = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, ms, data, sa, exchangeData, makeReadOnly, ovb, survey, wifiScans, internalScans, savedServices);

            // ToArray copies everything written, whatever the stream position; because generation
            // errors are logged and not rethrown, a failure before Save yields an empty array
            // instead of an exception.
            return ms.ToArray();
        }

        /// <summary>
        /// Builds the whole report and saves it to outStream. The thread culture is switched to the
        /// assessment's culture for the duration of the call and restored at the end. Any exception
        /// raised inside the try block, including a missing survey or a failed section, is logged
        /// and swallowed, so nothing is written to outStream in that case.
        /// </summary>
        public static void GenerateAssessmentDocument(Reports.Customization.ReportTheme theme
                                                    , style.IReportStyle reportStyle
                                                    , Stream outStream
                                                    , AssessmentData data
                                                    , SecurityAssessment sa
                                                    , ExchangeAssessment2 exchangeData
                                                    , Boolean makeReadOnly
                                                    , Openvas.OpenVasBuilder ovb
                                                    , List<Survey.Model.Survey> surveys
                                                    , List<WifiScan> wifiScans
                                                    , List<Openvas.OpenVas7.OpenVas7Scan> internalScans
                                                    , string[] savedServices)
        {
            // Captured before anything changes so the caller's culture can be put back at the end.
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // Runs before the try block, so an exception here goes straight to the caller, and the
            // culture has not yet been changed at that point.
            data.BuildDetectByServiceList(savedServices);
            try
            {
                // A null or empty culture falls back to en-US; an unrecognized culture name makes
                // the CultureInfo constructor throw, which the outer catch logs, so no document is
                // saved.
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);


                // Forced to portrait so the style agrees with the portrait page size given to the
                // section below.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);
                WordDocument document;
                document = new WordDocument();
                // Margins come from a shared static on OfficeWordAPIUtil, so every report built
                // through it uses the same margin object.
                Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section1 = new Independentsoft.Office.Word.Sections.Section();
                section1.PageMargins = margins;
                section1.PageSize = _reportStyle.GetPortraitPageSize();
                document.Body.Section = section1;
                // Style definitions and the list style are installed before headers, cover and
                // content are added, so later paragraphs referring to styles such as Heading 1 can
                // find them.
                document.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(document);
                // Header and footer text are both localized through the same category, with
                // English fallbacks.
                _reportStyle.SetHeadersAndFooters(document, IL8NHelper._getstring(category, "S1", "Evidence of PCI Policy Compliance"), IL8NHelper._getstring(category, "S2", "PCI ASSESSMENT"));

                // ReportName is given two localized lines and is set before AddCoverTable is
                // called on the same style object.
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S122", "PCI Assessment"), IL8NHelper._getstring(category, "S123", "Evidence of PCI Policy Compliance") };

                _reportStyle.AddCoverTable(document);

                // A page break after the cover and one empty paragraph mean the table of contents
                // starts at the top of a new page.
                OfficeWordAPIUtil.AddPageBreak(document);
                OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                TableOfContents(document);

                // These six surveys are looked up only to confirm they exist; the sections below
                // receive the whole surveys list, not these variables.
                Survey.Model.Survey securityCenter = null;
                Survey.Model.Survey tablecde = null;
                Survey.Model.Survey necessaryservices = null;
                Survey.Model.Survey externalports = null;
                Survey.Model.Survey postquestions = null;
                Survey.Model.Survey prequestions = null;
                try
                {
                    // Each lookup takes the first survey with the given title; if the helper finds
                    // none, indexing the first element throws, and any exception in this block is
                    // caught below.
                    securityCenter = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, Survey.Builders.PCI.PciConstants.TITLE_ANTIVIRUSCAPABILITYWORKSHEET)[0];
                    tablecde = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, Survey.Builders.PCI.PciConstants.TITLE_CARDHOLDERDATAENVIRONMENT)[0];
                    necessaryservices = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, Survey.Builders.PCI.PciConstants.TITLE_CARDHOLDERDATAENVIRONMENTNECESSARYSERVICES)[0];
                    externalports = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, Survey.Builders.PCI.PciConstants.TITLE_EXTERNALPORTSECURITYWORKSHEET)[0];
                    postquestions = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, Survey.Builders.PCI.PciConstants.TITLE_POSTQ)[0];
                    prequestions = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, Survey.Builders.PCI.PciConstants.TITLE_PRESQ)[0];
                }
                catch(Exception exc)
                {
                    // The detailed cause goes to the log, and a generic exception is thrown in its
                    // place; the outer catch then logs that exception too, so generation stops
                    // before any section is added.
                    ReportLogger.Log("Not all surveys were avilable: " + exc);
                    throw new Exception("Not all necessary surveys are available.");
                }

                // Section 1 is built from the survey answers alone.
                EvidenceReportFolder.EvidenceSection1.EvidenceSection1.AddReportSection(document, surveys);
                OfficeWordAPIUtil.AddPageBreak(document);
                // ovb is cast to OpenVas7Builder to get its external scans; any other builder type
                // makes the cast throw, which the outer catch logs. The original reportStyle
                // argument is passed here, the same object held in _reportStyle.
                EvidenceReportFolder.EvidenceSection2.EvidenceSection2.AddReportSection(document, surveys, sa, data, ((Openvas.OpenVas7Builder)ovb).GetScans(), internalScans, reportStyle, savedServices);
                // The document is saved only after every part has been built, so an earlier
                // failure leaves outStream untouched.
                document.Save(outStream);

            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so callers cannot tell from the return
                // whether a report was produced.
                ReportLogger.Log("Error generating document: " + e);
            }

            // Placed after the try/catch so the original culture is restored whether generation
            // succeeded or was logged as failed.
            Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Writes a localized heading followed by one hyperlink per report heading. Each link
        /// points to a bookmark name such as Section2.1, which the section content must define for
        /// the link to resolve. Each call passes the localized title, then the localized number
        /// prefix shown before it, and then the document. The number prefixes are localized strings
        /// as well, so translators can change them.
        /// </summary>
        public static void TableOfContents(WordDocument doc)
        {

            // The heading uses the Heading 1 paragraph style, which depends on CreateStyles having
            // run on the document first.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");
            // Two empty paragraphs separate the heading from the first entry.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            //Section 1
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section1", IL8NHelper._getstring(category, "S4", "Overview"), IL8NHelper._getstring(category, "S5", "1 - "), doc);
            // The trailing argument follows the depth of the printed number: it is omitted for
            // top-level entries such as 1 and 2, is 1 for entries such as 1.1, and is 2 for
            // entries such as 2.1.3.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section1.1", IL8NHelper._getstring(category, "S6", "Security Officer"), IL8NHelper._getstring(category, "S7", "1.1 - "), doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section1.2", IL8NHelper._getstring(category, "S8", "Overall Risk"), IL8NHelper._getstring(category, "S9", "1.2 - "), doc, 1);

            //Section 2
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2", IL8NHelper._getstring(category, "S10", "PCI DSS Evidence of Compliance"), IL8NHelper._getstring(category, "S11", "2 - "), doc);

            //Subsection 2.1
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1", IL8NHelper._getstring(category, "S12", "Install and maintain firewall to protect cardholder data"), IL8NHelper._getstring(category, "S13", "2.1 - "), doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.1.1", IL8NHelper._getstring(category, "S14", "Requirements for firewall at each Internet connections and between DMZ and internal network zone"), IL8NHelper._getstring(category, "S15", "2.1.1 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.1.2", IL8NHelper._getstring(category, "S16", "Business justification for use of all services, protocols and ports allowed"), IL8NHelper._getstring(category, "S17", "2.1.2 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.2", IL8NHelper._getstring(category, "S18", "Build firewall and router configurations that restrict connections between untrusted networks and the cardholder data environment"), IL8NHelper._getstring(category, "S19", "2.1.3 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.2.1", IL8NHelper._getstring(category, "S20", "Restrict inbound and outbound to that which is necessary for the cardholder data environment"), IL8NHelper._getstring(category, "S21", "2.1.4 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.2.3", IL8NHelper._getstring(category, "S22", "Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet"), IL8NHelper._getstring(category, "S23", "2.1.5 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.2.4", IL8NHelper._getstring(category, "S24", "Permit only \"established\" connections into the network"), IL8NHelper._getstring(category, "S25", "2.1.6 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.2.5", IL8NHelper._getstring(category, "S26", "Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet"), IL8NHelper._getstring(category, "S27", "2.1.7 - "), doc, 2);

            //Subsection 2.2
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.2", IL8NHelper._getstring(category, "S28", "Prohibition of vendor-supplied default password for systems and security parameters"), IL8NHelper._getstring(category, "S29", "2.2 - "), doc, 1);
            // Each lookup id is used once, with odd ids for the titles and even ids for the number
            // prefixes within each entry.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.2.1", IL8NHelper._getstring(category, "S30", "Always change vendor-supplied defaults and remove or disable unnecessary default accounts"), IL8NHelper._getstring(category, "S31", "2.2.1 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.2.2", IL8NHelper._getstring(category, "S32", "Encrypt all non-console administrative access using strong cryptography"), IL8NHelper._getstring(category, "S33", "2.2.2 - "), doc, 2);

            //Subsection 2.3
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.3", IL8NHelper._getstring(category, "S34", "Protection of stored cardholder data"), IL8NHelper._getstring(category, "S35", "2.3 - "), doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.3.1", IL8NHelper._getstring(category, "S36", "Do not store sensitive authentication data after authorization"), IL8NHelper._getstring(category, "S37", "2.3.1 - "), doc, 2);

            //Subsection 2.4
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.4", IL8NHelper._getstring(category, "S38", "Encrypt transmission of cardholder data across open, public networks"), IL8NHelper._getstring(category, "S39", "2.4 - "), doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.4.1", IL8NHelper._getstring(category, "S40", "Never send unprotected Primary Account Numbers (PANs) by end-user messaging technologies"), IL8NHelper._getstring(category, "S41", "2.4.1 - "), doc, 2);

            //Subsection 2.5
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5", IL8NHelper._getstring(category, "S42", "Protection against Malicious Software"), IL8NHelper._getstring(category, "S43", "2.5 - "), doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5.1", IL8NHelper._getstring(category, "S44", "Deploy anti-virus software on all systems affected by malicious software"), IL8NHelper._getstring(category, "S45", "2.5.1 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5.1.1", IL8NHelper._getstring(category, "S46", "Ensure that anti-virus programs can detect, remove and protect against all types of malicious software"), IL8NHelper._getstring(category, "S47", "2.5.1.1 - "), doc, 3);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5.1.2", IL8NHelper._getstring(category, "S48", "Review systems not commonly affected by malicious software to confirm that systems do not require anti-virus software"), IL8NHelper._getstring(category, "S49", "2.5.1.2 - "), doc, 3);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5.2", IL8NHelper._getstring(category, "S50", "Ensure that all anti-virus mechanisms are kept current, perform scans and generate logs as required"), IL8NHelper._getstring(category, "S51", "2.5.2 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5.3", IL8NHelper._getstring(category, "S52", "Ensure that anti-virus mechanisms are running and cannot be disabled unless authorized"), IL8NHelper._getstring(category, "S53", "2.5.3 - "), doc, 2);

            //Subsection 2.6
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.6", IL8NHelper._getstring(category, "S54", "Develop and maintain secure systems and applications"), IL8NHelper._getstring(category, "S55", "2.6 - "), doc, 1);
            // Subsection 2.6 has four second-level entries and nothing deeper, so each passes 2.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.6.1", IL8NHelper._getstring(category, "S56", "Establish process to identify security vulnerabilities using reputable outside sources"), IL8NHelper._getstring(category, "S57", "2.6.1 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.6.2", IL8NHelper._getstring(category, "S58", "Ensure that all system components and software are protected from known vulnerabilities by installing applicable vendor-supplied security patches"), IL8NHelper._getstring(category, "S59", "2.6.2 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.6.3", IL8NHelper._getstring(category, "S60", "Patch Installation Procedure"), IL8NHelper._getstring(category, "S61", "2.6.3 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.6.4", IL8NHelper._getstring(category, "S62", "Address common code vulnerabilities"), IL8NHelper._getstring(category, "S63", "2.6.4 - "), doc, 2);

            //Subsection 2.7
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.7", IL8NHelper._getstring(category, "S64", "Restricted access to cardholder data"), IL8NHelper._getstring(category, "S65", "2.7 - "), doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.7.1", IL8NHelper._getstring(category, "S66", "Limit access to system components and cardholder data"), IL8NHelper._getstring(category, "S67", "2.7.1 - "), doc, 2);

            //Subsection 2.8
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8", IL8NHelper._getstring(category, "S68", "Access to Cardholder Data Environment (CDE) system components"), IL8NHelper._getstring(category, "S69", "2.8 - "), doc, 1);
            // Section 2.8 is the deepest block, with five third-level entries under 2.8.1 and
            // three under 2.8.2.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1", IL8NHelper._getstring(category, "S70", "Proper User Identification Management for Non-Consumer Users and Administrators"), IL8NHelper._getstring(category, "S71", "2.8.1 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1.1", IL8NHelper._getstring(category, "S72", "Unique User Identification"), IL8NHelper._getstring(category, "S73", "2.8.1.1 - "), doc, 3);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1.2", IL8NHelper._getstring(category, "S74", "Termination Procedures"), IL8NHelper._getstring(category, "S75", "2.8.1.2 - "), doc, 3);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1.3", IL8NHelper._getstring(category, "S76", "Third-Party User ID Management, System Component Access, and Monitoring"), IL8NHelper._getstring(category, "S77", "2.8.1.3 - "), doc, 3);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1.4", IL8NHelper._getstring(category, "S78", "Repeated login access attempts"), IL8NHelper._getstring(category, "S79", "2.8.1.4 - "), doc, 3);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1.5", IL8NHelper._getstring(category, "S80", "User ID lockout duration"), IL8NHelper._getstring(category, "S81", "2.8.1.5 - "), doc, 3);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.2", IL8NHelper._getstring(category, "S82", "Ensuring proper user-authentication management"), IL8NHelper._getstring(category, "S83", "2.8.2 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.2.1", IL8NHelper._getstring(category, "S84", "Password strength and complexity"), IL8NHelper._getstring(category, "S85", "2.8.2.1 - "), doc, 3);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.2.2", IL8NHelper._getstring(category, "S86", "Password expiration policy"), IL8NHelper._getstring(category, "S87", "2.8.2.2 - "), doc, 3);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.2.3", IL8NHelper._getstring(category, "S88", "New password/phrase requirements"), IL8NHelper._getstring(category, "S89", "2.8.2.3 - "), doc, 3);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.3", IL8NHelper._getstring(category, "S90", "Multi-Factor authentication requirement for remote network access by users"), IL8NHelper._getstring(category, "S91", "2.8.3 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.4", IL8NHelper._getstring(category, "S92", "Group, shared, and Generic IDs prohibition policy"), IL8NHelper._getstring(category, "S93", "2.8.4 - "), doc, 2);

            //Subsection 2.9
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.9", IL8NHelper._getstring(category, "S94", "Controlling physical access to cardholder data"), IL8NHelper._getstring(category, "S95", "2.9 - "), doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.9.1", IL8NHelper._getstring(category, "S96", "Facility entry controls and monitoring physical access to systems in the cardholder data environment"), IL8NHelper._getstring(category, "S97", "2.9.1 - "), doc, 2);

            //Subsection 2.10
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10", IL8NHelper._getstring(category, "S98", "Track and monitor access to network resources and cardholder data"), IL8NHelper._getstring(category, "S99", "2.10 - "), doc, 1);
            // From 2.10 onward each id pair continues the same pattern, ending with S121.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.1", IL8NHelper._getstring(category, "S100", "Automated audit trails for all system components"), IL8NHelper._getstring(category, "S101", "2.10.1 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.1.1", IL8NHelper._getstring(category, "S102", "Generate audit trail of all actions taken by any individual with root or administrative privileges"), IL8NHelper._getstring(category, "S103", "2.10.1.1 - "), doc, 3);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.1.2", IL8NHelper._getstring(category, "S104", "Generate audit trails of invalid logical access attempts"), IL8NHelper._getstring(category, "S105", "2.10.1.2 - "), doc, 3);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.1.3", IL8NHelper._getstring(category, "S106", "Generate audit trails of the use of and changes to identification and authentication mechanisms"), IL8NHelper._getstring(category, "S107", "2.10.1.3 - "), doc, 3);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.2", IL8NHelper._getstring(category, "S108", "Review logs and security events for all system components"), IL8NHelper._getstring(category, "S109", "2.10.2 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.2.1", IL8NHelper._getstring(category, "S110", "Daily review of security events including logs of system components, critical system components, and servers that perform security functions"), IL8NHelper._getstring(category, "S111", "2.10.2.1 - "), doc, 3);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.2.2", IL8NHelper._getstring(category, "S112", "Review logs of all other system components periodically based on risk management strategy and annual risk assessment"), IL8NHelper._getstring(category, "S113", "2.10.2.2 - "), doc, 3);

            //Subsection 2.11
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.11", IL8NHelper._getstring(category, "S114", "Regular testing of security systems and processes"), IL8NHelper._getstring(category, "S115", "2.11 - "), doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.11.2.1", IL8NHelper._getstring(category, "S116", "Perform internal and external scans, and rescans as needed, after any significant change"), IL8NHelper._getstring(category, "S117", "2.11.1 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.11.2", IL8NHelper._getstring(category, "S118", "Deploy a change-detection mechanism to alert personnel to unauthorized modification of critical system files, configuration files, or content files"), IL8NHelper._getstring(category, "S119", "2.11.2 - "), doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.11.2.1", IL8NHelper._getstring(category, "S120", "Implement a process to respond to any alerts generated by the change-detection solution"), IL8NHelper._getstring(category, "S121", "2.11.2.1 - "), doc, 3);

            // Ends with a page break so the first report section begins on a new page after the
            // contents.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
