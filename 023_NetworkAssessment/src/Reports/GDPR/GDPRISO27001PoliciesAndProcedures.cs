/*
 * Builds the ISO 27001 Policies and Procedures volume of the GDPR assessment as a Word document
 * and returns it as a byte array. The method first sets up a single portrait section with margins,
 * shared styles, headers and footers, a cover table and a table of contents. It then fills the
 * body in one fixed top-to-bottom pass: first the chapter methods called with only the document,
 * then long inline runs of helper calls for the A.10 to A.18 chapters. Every visible string is
 * fetched from IL8NHelper by category and key, with its English wording passed alongside. Each
 * helper appends at the end of document.Body, so the order of calls is the order of the printed
 * text. If any body step throws, the partial document is still saved and returned after the error
 * is logged.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.TableOfContent;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPRISO27001PoliciesAndProcedures
    {
        /// <summary>
        /// ISO 27001 Policies and Procedures
        /// </summary>
        /// <param name="data"></param>
        /// <param name="surveys"></param>
        /// <param name="s3dbData">S3 SQLite data</param>
        /// <param name="securityData">old security scan data</param>
        /// <param name="internalScanList">A list of all the internal scans</param>
        /// <param name="externalScanList">A list of all the external scans</param>
        /// <returns></returns>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, NetworkAssessmentModel data, List<Survey.Model.Survey> surveys, AssessmentData s3dbData, SecurityAssessment securityData,
            List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList)
        {
            // Both the success path and the catch path save into this one stream and return
            // ToArray, which copies the buffered bytes into a new array. The caller therefore
            // always gets a plain byte array and never a stream.
            MemoryStream memoryStream = new MemoryStream();
            System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            // Stores the caller's style in the class-level static field. This must come before
            // every later use of _reportStyle in this method (orientation, page size, header
            // padding, headers and footers, report name and cover). Because the field is static,
            // it still holds this style after the method returns, until the next call assigns it
            // again.
            _reportStyle = reportStyle;
            // Forces portrait orientation for this report whatever the incoming value was. It is
            // set on the style object itself before the page size below is read from the same
            // object. Any later reader of this style object sees IsLandscape as false.
            _reportStyle.IsLandscape = false;

            // Both helper objects are built from the same theme argument the caller passed, so the
            // colours they hold match the cover and headers produced through _reportStyle.
            OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
            ChartsAndGraphs graph = new ChartsAndGraphs(theme);

            // The whole report lives in this one in-memory document. Nothing is written to disk.
            // The only output is the Save into memoryStream at the end of the try block, or the
            // Save in the catch block.
            WordDocument document = new WordDocument();

            // instantiate page margins
            PageMargins pageMargins = OfficeWordAPIUtil.Margins;

            // instantiate section
            Section section = new Section();

            // set section page margins
            section.PageMargins = pageMargins;
            // The page size comes from the style's portrait size, which agrees with IsLandscape
            // having been set to false just above. Together with the shared margins, this fixes
            // the page geometry for the whole body.
            section.PageSize = _reportStyle.GetPortraitPageSize();

            // This is the only section this method creates. The margins and page size set above
            // therefore apply to every page from the cover to the last compliance paragraph,
            // unless a helper adds a section of its own.
            document.Body.Section = section;

            // instantiate styles
            document.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
            // This runs after StyleDefinitions has been given the shared style set, so the list
            // style is registered on a document that already has its base styles in place. It
            // comes before any bullet or numbered paragraph is appended, so any list content added
            // later can use it.
            OfficeWordAPIUtil.CreateListStyle(document);

            // The title is fetched once and used twice: in the running header below and as the
            // second line of the cover's report name. Changing the text of key S1378 changes both
            // places together.
            string docTitle = IL8NHelper._getstring(category, "S1378", "ISO 27001 Policies and Procedures");

            // The padding is set on the same style object before SetHeadersAndFooters is called on
            // it. The value 80 is therefore already in place when the headers and footers are
            // built.
            _reportStyle.HeaderPadding = 80;
            // Passes the document title and the assessment label (key S1244) together, so the
            // header and footer pair this volume's title with the overall assessment name.
            _reportStyle.SetHeadersAndFooters(document, docTitle, IL8NHelper._getstring(category, "S1244", "GDPR ASSESSMENT"));

            // The cover's name is a two-entry list: the assessment name (key S1245) first, then
            // this volume's title. It is assigned before AddCoverTable runs on the same style
            // object, so the cover is built after the name is set.
            _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1245", "GDPR Assessment"), docTitle };
            // The cover table is the first body content. Everything else is appended after it.
            _reportStyle.AddCoverTable(document);
            // The break ends the cover page, so the table of contents below starts on a fresh
            // page.
            OfficeWordAPIUtil.AddPageBreak(document);

            // The table of contents is placed after the cover and before any chapter heading, and
            // it receives only the document.
            TableOfContents(document);
            OfficeWordAPIUtil.AddPageBreak(document);

            // set red colour
            redRunContentColor = new RunContentColor(OfficeWordAPIUtil.SetColor("red"));
            // Sets the colour of the shared run field periodRedBoldRun before any content is
            // written. Any helper that reads that field during this run picks up the red colour
            // created just above.
            periodRedBoldRun.Color = redRunContentColor;
            // Bold is set to the library's explicit ExtendedBoolean.False on the shared run, not
            // left unset. This happens together with the colour, before the body chapters start.
            periodRedBoldRun.Bold = ExtendedBoolean.False;

            // Only the body content is inside the try. A failure in the setup above (style,
            // section, headers, cover or table of contents) is not caught and reaches the caller
            // as an exception. A failure from here on is logged, and the partial document is
            // returned instead.
            try
            {
                // Built from the survey list, security data, SQLite data and both scan lists, with
                // false as its last argument. It is created inside the try, so a failure while
                // building it is logged and still yields a partial document.
                GDPRSurveyHelper helper = new GDPRSurveyHelper(surveys, securityData, s3dbData, internalScanList, externalScansList, false);

                // This is the main body heading. The two empty paragraphs after it give fixed
                // spacing before the executive summary.
                AddH1(document, IL8NHelper._getstring(category, "S1", "INFORMATION SECURITY POLICIES AND PROCEDURES"));
                AddEmptyPara(document);
                AddEmptyPara(document);

                // The following chapter methods take only the document and each one appends to it.
                // Their call order is therefore the chapter order in the output. The inline
                // chapters written in this method start at A.10, after AccessControl returns.
                ExecutiveSummary(document);

                Introduction(document);

                ScopeOfCoverage(document);

                RiskAnalysis(document);

                InformationSecurity(document);

                OrganisationOfInfo(document);

                HumanResource(document);

                AssetManagement(document);

                // AccessControl is the last delegated chapter. Everything from here to the end of
                // the try is written inline, in the order shown.
                AccessControl(document);

                #region A.10 - Cryptography

                // The chapters in this method use three heading levels. An H1 heading marks each
                // Annex chapter such as A.10. A bordered paragraph marks two-part clauses such as
                // [10.1]. An H2 heading marks three-part controls such as [10.1.1]. The clause
                // numbers are part of each string, not computed.
                AddH1(document, IL8NHelper._getstring(category, "S475", "A.10 - CRYPTOGRAPHY"));
                AddEmptyPara(document);

                // The two-part clause [10.1] uses AddBorderParagraph, the form without "NoReturn".
                // From chapter A.12 onward, the same kind of clause uses
                // AddBorderParagraphNoReturn.
                AddBorderParagraph(document, IL8NHelper._getstring(category, "S476", "[10.1] - CRYPTOGRAPHIC CONTROLS"));
                // The introductory sentence for the clause comes from key S477. Like every body
                // string here, the trailing spaces are part of the English text passed with the
                // key.
                AddPara(document, IL8NHelper._getstring(category, "S477", "The organisation shall evaluate the use of cryptography for use in information security.  The created policy will include a management approach to cryptography and key management. This policy will include the following "));

                AddEmptyPara(document);

                AddH2(document, IL8NHelper._getstring(category, "S478", "[10.1.1] - POLICY ON THE USE OF CRYPTOGRAPHIC CONTROLS"));

                AddEmptyPara(document);
                // AddParaBoldNormal takes the label and the body as two separate strings. Key S21
                // supplies "Policy: " and is reused for every explicitly labelled policy in this
                // chapter and in the hand-built paragraph at 16.1.2.A. Changing that one entry
                // relabels all of them.
                AddParaBoldNormal(document, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S480", "The organisation will develop and implement a policy on the use of cryptographic controls for the protection of information and information processing systems. The organisation shall protect sensitive and/or confidential \"data at rest\" by implementing encryption that meets the ISO 27001 requirements.  "));
                AddEmptyPara(document);

                // This unlabelled paragraph continues the 10.1.1 policy. It is placed between two
                // AddEmptyPara calls, as the non-Return helpers in this chapter are.
                AddPara(document, IL8NHelper._getstring(category, "S481", "The organisation will identify systems that require sensitive and/or confidential information to be encrypted for the purpose of transmission. The organisation will identify members of the workforce who require encryption capabilities for transmission purposes.  The organisation will follow guidelines published by ISO 27001 for guidance on implementing solutions, and state or federal regulatory requirements for information processing systems to protect sensitive and/or confidential information created, maintained, and exchanged.  "));
                AddEmptyPara(document);

                // In this chapter, each lettered item is a separate AddPara25 call followed by
                // AddEmptyPara. The letter and a tab character are written inside the translatable
                // string. Adding, removing or reordering items means editing the labels inside the
                // strings themselves, because nothing numbers them.
                AddPara25(document, IL8NHelper._getstring(category, "S482", "a)	The organisation's key length requirements will be reviewed annually and upgraded as technology allows. All keys generated will be securely escrowed."));
                AddEmptyPara(document);

                // Item b) follows the same single-call pattern. Its letter sequence depends
                // entirely on the hard-coded "b)" in the key S483 text.
                AddPara25(document, IL8NHelper._getstring(category, "S483", "b)	The use of proprietary encryption algorithms is not allowed for any purpose, unless reviewed by qualified experts outside of the vendor in question and approved by the Information Security Officer (ISO)."));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S484", "c)	The organisation will test encryption and decryption capabilities of products and systems to ensure proper functionality."));
                AddEmptyPara(document);

                // Key S24 supplies the "Procedure: " label. It is passed explicitly here, just as
                // S21 is for policies, so all labelled procedures in the chapter share one entry.
                AddParaBoldNormal(document, IL8NHelper._getstring(category, "S24", "Procedure: "), IL8NHelper._getstring(category, "S486", "The organisation will use automated software data collection and report analysis to verify that encryption is installed and working on all devices that contain sensitive and/or confidential information."));
                AddEmptyPara(document);

                // Key S1243 supplies the "Training Considerations: " label. Later chapters reach
                // the same kind of paragraph through
                // AddParaBoldNormalTrainingConsiderationsReturn, which takes only the body text.
                AddParaBoldNormal(document, IL8NHelper._getstring(category, "S1243", "Training Considerations: "), IL8NHelper._getstring(category, "S487", "End users should be trained to never store sensitive and/or confidential information on an unencrypted device."));

                AddEmptyPara(document);

                // This control heading has an "A" suffix ([10.1.1A]), placed inside the string.
                // The heading level comes only from the AddH2 call, not from the label format.
                AddH2(document, IL8NHelper._getstring(category, "S488", "[10.1.1A] - USE OF CRYPTOGRAPHY WHEN TRANSMITTING SENSITIVE AND/OR CONFIDENTIAL INFORMATION"));
                AddEmptyPara(document);
                AddParaBoldNormal(document, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S490", "The organisation uses strong cryptography and security protocols, including but not limited to, SSL/TLS, IPSEC, SSH, and others to protect sensitive and/or confidential information during transmission over open, public networks.  The organisation's configuration standards require that the strong cryptography implementation be used and that security protocols configurations will include the following:"));
                AddEmptyPara(document);

                // Keys S491 to S495 make up the five-item list for 10.1.1A. The same keys are
                // requested again under 10.1.2.A and 14.1.2.B, so a change to any of them shows in
                // all those places.
                AddPara25(document, IL8NHelper._getstring(category, "S491", "a)	only trusted keys and certificates are accepted"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S492", "b)	certificates are obtained from a recognised public certificate authority"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S493", "c)	the protocol in use only supports secure versions or configurations"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S494", "d)	the encryption strength is appropriate for the encryption methodology in use"));
                AddEmptyPara(document);

                // Item e) is the longest of the five. It is passed as one string to one AddPara25
                // call, so any line wrapping is left entirely to Word.
                AddPara25(document, IL8NHelper._getstring(category, "S495", "e)	for SSL/TLS implementations that SSL/TLS is enabled whenever sensitive and/or confidential information is transmitted or received - (including browser based implementations where HTTPS appears as the browser URL protocol)"));
                AddEmptyPara(document);

                AddParaBoldNormal(document, IL8NHelper._getstring(category, "S24", "Procedure: "), IL8NHelper._getstring(category, "S497", "Our organisation will use automated software data collection and report analysis to identify and review all services implemented on systems and ensure that the information processing system components' configurations adhere to the guidelines to safeguard sensitive and/or confidential information during transmission."));

                AddEmptyPara(document);

                AddH2(document, IL8NHelper._getstring(category, "S498", "[10.1.2] - KEY MANAGEMENT"));
                AddEmptyPara(document);
                // AddParaBoldNormalPolicy is given only the body text. The call at 121 passes the
                // S21 label explicitly, but from here onward the policy paragraphs use this
                // one-argument form.
                AddParaBoldNormalPolicy(document, IL8NHelper._getstring(category, "S500", "The organisation will develop and implement a policy on the use, protection, and lifetime of cryptographic keys developed and implemented for use throughout their lifecycle."));
                AddEmptyPara(document);

                AddH2(document, IL8NHelper._getstring(category, "S501", "[10.1.2.A] - CRYPTOGRAPHIC KEY MANAGEMENT STANDARDS AND PROCESSES"));
                AddEmptyPara(document);
                // This policy introduces a ten-item list that follows as separate AddPara25 calls.
                // Its closing colon belongs to the string of key S503.
                AddParaBoldNormalPolicy(document, IL8NHelper._getstring(category, "S503", "The organisation's Information Security Officer (ISO) is assigned the responsibility for defining and implementing key management standards and processes. These standards and processes include:"));
                AddEmptyPara(document);

                // Items a) and b) reuse keys S491 and S492 word for word from 10.1.1A. Items c) to
                // j) use their own keys because their wording differs.
                AddPara25(document, IL8NHelper._getstring(category, "S491", "a)	only trusted keys and certificates are accepted"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S492", "b)	certificates are obtained from a recognised public certificate authority"));
                AddEmptyPara(document);

                // Key S506 replaces S493 at position c). The lettering stays continuous only
                // because each string carries its own letter.
                AddPara25(document, IL8NHelper._getstring(category, "S506", "c)	selection of the cryptographic algorithms and key length that is appropriate for the encryption methodology in use"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S507", "d)	documentation of activation and deactivation dates to limit the use of generated keys for a set period of time"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S508", "e)	secure processes for requesting, authorising, generating, storing, and distributing cryptographic keys"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S509", "f)	secure processing for archiving, retrieving, retiring, and destroying cryptographic keys"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S510", "g)	protection of keys to prevent modification or loss"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S511", "h)	protection of secret and private keys to prevent unauthorised use and disclosure"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S512", "i)	physical protection of any system components or equipment used to generate, store, and archive keys"));
                AddEmptyPara(document);

                // Item j) is the last of the 10.1.2.A list. The AddEmptyPara after it also gives
                // the spacing before the A.11 heading.
                AddPara25(document, IL8NHelper._getstring(category, "S513", "j)	contents of contracts and service level agreements with external suppliers of cryptographic services should include terms for the provision of services, handling and delivery of keys, liability, and reliability of services"));
                AddEmptyPara(document);

                #endregion


                #region A.11 - Physical and Environmental Security

                AddH1(document, IL8NHelper._getstring(category, "S514", "A.11 - PHYSICAL AND ENVIRONMENTAL SECURITY"));
                AddEmptyPara(document);

                AddParaBoldNormalPolicy(document, IL8NHelper._getstring(category, "S516", "The organisation will maintain secure areas and security of these areas will be periodically reviewed."));
                AddEmptyPara(document);
                // Clause [11.1] is not followed by an empty paragraph. Its policy paragraph is
                // appended directly under it, and an empty paragraph comes only after that policy.
                AddBorderParagraph(document, IL8NHelper._getstring(category, "S517", "[11.1] - SECURE AREAS"));

                AddParaBoldNormalPolicy(document, IL8NHelper._getstring(category, "S519", "The organisation will implement procedures, controls, and monitoring to prevent access, damage, and interference to the organisation's information and information processing systems and facilities."));
                AddEmptyPara(document);

                AddH2(document, IL8NHelper._getstring(category, "S520", "[11.1.1] - PHYSICAL SECURITY PERIMETER"));
                AddEmptyPara(document);

                // The policy for control 11.1.1 is followed by a long unlabelled paragraph (key
                // S523) and then by a labelled procedure. This policy-text-procedure sequence
                // repeats for most controls in this chapter.
                AddParaBoldNormalPolicy(document, IL8NHelper._getstring(category, "S522", "The organisation will define and use security perimeters that are designed to protect areas that contain sensitive or critical information and information processing systems and facilities."));
                AddEmptyPara(document);

                AddPara(document, IL8NHelper._getstring(category, "S523", "The organisation will take steps to limit physical access to information processing systems  and facilities that access or store sensitive and/or confidential information.  The purpose of this policy is to limit physical access to the organisation's information processing systems and the facility or facilities in which the systems and data are housed, while ensuring that properly authorised access is allowed. All physical safeguard requirements apply to third-party suppliers and service providers in the same way they apply to the organisation's employees and contractor members of its workforce. The organisation must protect the confidentiality, integrity, and availability of our organisation's information processing systems by preventing unauthorised physical access, tampering and theft to the systems and to the facility in which they are located, while ensuring that properly authorised access is allowed."));
                AddEmptyPara(document);

                // AddParaBoldNormalProcedure is the one-argument procedure form, matching
                // AddParaBoldNormalPolicy. It is given only the body, here the lead-in to the a)
                // to g) requirement list.
                AddParaBoldNormalProcedure(document, IL8NHelper._getstring(category, "S1265", "A physical security perimeter surrounding information processing systems used to process, transmit, or store sensitive and/or confidential data will be implemented to meet the following requirements:"));
                AddEmptyPara(document);

                // Items a) to g) under 11.1.1 are single AddPara25 calls. Item b) gets two
                // sub-items in between, written with AddPara50.
                AddPara25(document, IL8NHelper._getstring(category, "S1266", "a)	the organisation's information processing systems containing sensitive and/or confidential information must be physically located in areas with a defined security perimeter where unauthorised access is minimised"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1267", "b)	the perimeter of the building or site containing the organisation's information processing systems containing sensitive and/or confidential information must be physically sound and all external doors must have appropriate protections against unauthorised access; additional safeguards include:"));
                AddEmptyPara(document);

                // The helper choice sets the nesting depth. AddPara50 holds the roman sub-items i.
                // and ii. under item b). The roman numerals are hard-coded in the strings, like
                // the letters.
                AddPara50(document, IL8NHelper._getstring(category, "S1268", "i.	doors and windows should be locked when unattended"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1269", "ii.	additional external protection should be considered for windows, particularly at ground level"));
                AddEmptyPara(document);

                // Item c) goes back to AddPara25 after the two sub-items, so the outer list
                // continues at its own depth. Its letter comes only from the "c)" in key S1270.
                AddPara25(document, IL8NHelper._getstring(category, "S1270", "c)	physical access controls are to be implemented and do not require that points of perimeter access require a security attendant to confirm or deny access"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1271", "d)	physical barriers are to be implemented to protect systems from physical access or environmental contamination"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1272", "e)	fire doors located at the security perimeter are secured, equipped with alarm systems, and monitored"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1273", "f)	physical intrusion detection systems are in place for the entire perimeter"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1274", "g)	information processing facilities managed by the organisation should be physically separated from those managed by external parties"));
                AddEmptyPara(document);

                // This closing annual-review sentence uses plain AddPara. It sits outside the
                // lettered list at the normal paragraph depth.
                AddPara(document, IL8NHelper._getstring(category, "S1275", "The organisation must perform an annual inventory and review of all physical access controls used to protect the information systems at the organisation's office."));
                AddEmptyPara(document);

                AddH2(document, IL8NHelper._getstring(category, "S526", "[11.1.2] - PHYSICAL ENTRY CONTROLS"));
                AddEmptyPara(document);
                // The 11.1.2 policy uses the same one-argument policy helper, and an empty
                // paragraph separates it from the procedure below.
                AddParaBoldNormalPolicy(document, IL8NHelper._getstring(category, "S528", "The organisation controls physical access to all computer rooms, data centres, and other physical areas with access to information processing systems."));
                AddEmptyPara(document);

                // This string contains escaped double quotes around "on-site personnel". The
                // quotes are part of the English text passed with key S530.
                AddParaBoldNormalProcedure(document, IL8NHelper._getstring(category, "S530", "Access to computer rooms, data centres, and physical areas with information processing systems can only be accessed by \"on-site personnel\" by:"));
                AddEmptyPara(document);

                // Items a) to f) of 11.1.2 follow the one-call-per-item pattern, each with its own
                // AddEmptyPara.
                AddPara25(document, IL8NHelper._getstring(category, "S1276", "a)	authorised visitors sign in and sign out when entering and leaving the system's security perimeter including a reference to the individual's name, manager or supervisor, access purpose, date, and time"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1277", "b)	using two factor authentication mechanisms such as a security card plus a PIN code to unlock door controls when accessing areas where systems that process, transmit, or store sensitive and/or confidential information are accessible"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1278", "c)	logging of access to secure information processing system areas using a log book or an electronic audit log either of which is kept in a secure location"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1279", "d)	employees, contractors, and external parties wear visible identification badges that identify the individual"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1280", "e)	external party access to secure areas containing systems with sensitive and/or confidential information will be authorised, restricted, limited to the minimum period of time necessary, and be monitored"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1281", "f)	secure area access privileges granted to individuals will be reviewed, updated, and revoked as necessary"));
                AddEmptyPara(document);

                AddH2(document, IL8NHelper._getstring(category, "S533", "[11.1.3] - SECURING OFFICES, ROOMS, AND FACILITIES"));
                AddEmptyPara(document);

                AddParaBoldNormalPolicy(document, IL8NHelper._getstring(category, "S535", "The organisation will design and implement physical security safeguards for offices, rooms, and facilities."));
                AddEmptyPara(document);

                AddParaBoldNormalProcedure(document, IL8NHelper._getstring(category, "S1282", "The following physical safeguards should include:"));
                AddEmptyPara(document);

                // Items a) to d) for 11.1.3 list physical design safeguards. Each is a separate
                // AddPara25 call, so an item can be removed without touching its neighbours, apart
                // from relettering.
                AddPara25(document, IL8NHelper._getstring(category, "S1283", "a)	facilities used to process, transmit, and/or store sensitive and/or confidential information should be sited to avoid access to the general public"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1284", "b)	buildings housing these secure facilities should be designed outside and inside in a manner where their purposes cannot be determined and with no obvious signs indicating the presence of information processing facilities"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1285", "c)	facilities are to be designed with safeguards to prevent confidential information from being able to be viewed or heard from outside of the facility; this requirement includes the positioning of computer monitors"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1286", "d)	directories, facility floor plans, and internal telephone lists will not identify locations used to process, transmit, and/or store sensitive and/or confidential information"));
                AddEmptyPara(document);

                // Key S1287 holds the inspection and reporting rule for 11.1.3. It uses plain
                // AddPara, after the lettered list.
                AddPara(document, IL8NHelper._getstring(category, "S1287", "Facilities and workspaces will undergo periodic inspections to verify that the safeguards are in place. Inspections and their findings will be logged, recorded, and submitted to the Information Security Officer (ISO)."));
                AddEmptyPara(document);

                AddH2(document, IL8NHelper._getstring(category, "S536", "[11.1.4] - PROTECTING AGAINST EXTERNAL AND ENVIRONMENTAL THREATS"));
                AddEmptyPara(document);
                // Controls 11.1.4 to 11.1.7 each have a short policy and, at most, one procedure.
                // None has a lettered list apart from 11.1.5.
                AddParaBoldNormalPolicy(document, IL8NHelper._getstring(category, "S538", "Physical protection against natural disasters, malicious attack or accidents should be designed and applied. "));
                AddEmptyPara(document);

                AddParaBoldNormalProcedure(document, IL8NHelper._getstring(category, "S540", "Specialist advice should be obtained and implemented by the organisation in order to protect information processing systems and operations damage from fire, flood, earthquake, explosion, civil unrest and other forms of natural or man-made disasters."));
                AddEmptyPara(document);

                AddH2(document, IL8NHelper._getstring(category, "S541", "[11.1.5] - WORKING IN SECURE AREAS"));
                AddEmptyPara(document);
                AddParaBoldNormalPolicy(document, IL8NHelper._getstring(category, "S543", "The organisation will implement control procedures for working in secure areas. "));
                AddEmptyPara(document);

                AddParaBoldNormalProcedure(document, IL8NHelper._getstring(category, "S545", "Secure area control procedures will include secure area working practices whereby:"));
                AddEmptyPara(document);

                // Unlike the item-by-item calls above, the 11.1.5 items are collected into one
                // list and passed to AddPara25s in a single call. The list order is the printed
                // order. No AddEmptyPara calls sit between these items in this method.
                List<string> s11152Bullets = new List<string>()
                {
                    IL8NHelper._getstring(category, "S546", "a)	personnel should only be aware of the existence of, or activities within, a secure area on a need-to-know basis"),
                    IL8NHelper._getstring(category, "S547", "b)	unsupervised work in secure areas should be avoided both for safety reasons and to prevent opportunities for malicious activities"),
                    IL8NHelper._getstring(category, "S548", "c)	vacant secure areas should be physically locked and periodically reviewed"),
                    IL8NHelper._getstring(category, "S549", "d)	photographic, video, audio or other recording equipment, such as cameras in mobile devices, should not be allowed, unless authorised ")
                };
                // A single call prints all four secure-area practices at the 25 depth. Adding a
                // practice means adding a list entry with its own hard-coded letter.
                AddPara25s(document, s11152Bullets);

                // AddParaReturn closes 11.1.5. Unlike AddPara, it has no AddEmptyPara after it
                // before the next heading.
                AddParaReturn(document, IL8NHelper._getstring(category, "S550", "The arrangements for working in secure areas include controls for the employees and external party users working in the secure area and they cover all activities taking place in the secure area."));

                AddH2(document, IL8NHelper._getstring(category, "S551", "[11.1.6] - DELIVERY AND LOADING AREAS"));
                AddEmptyPara(document);

                // The delivery-area policy for 11.1.6 stands alone, with no procedure paragraph.
                AddParaBoldNormalPolicy(document, IL8NHelper._getstring(category, "S553", "The organisation will control access points such as delivery and loading areas and other points where unauthorised persons could enter the premises. If possible, the organisation will also isolate access points from the information processing facilities."));
                AddEmptyPara(document);

                AddH2(document, IL8NHelper._getstring(category, "S554", "[11.1.7] - REPAIRS OF PHYSICAL SECURITY COMPONENTS"));
                AddEmptyPara(document);

                // The 11.1.7 policy and procedure are each followed by AddEmptyPara, keeping the
                // earlier spacing pattern.
                AddParaBoldNormalPolicy(document, IL8NHelper._getstring(category, "S556", "The organisation will document repairs and modifications to physical security components."));
                AddEmptyPara(document);

                AddParaBoldNormalProcedure(document, IL8NHelper._getstring(category, "S557", "Keep written records of repairs and modifications to the facility that are related to security."));
                AddEmptyPara(document);

                // Clause [11.2] again uses AddBorderParagraph directly followed by its policy, as
                // with [11.1].
                AddBorderParagraph(document, IL8NHelper._getstring(category, "S558", "[11.2] - EQUIPMENT"));
                AddParaBoldNormalPolicy(document, IL8NHelper._getstring(category, "S560", "The organisation will implement processes, controls, and monitoring to prevent loss, damage, theft, or compromise of assets and interruption to the organisation's operations."));
                AddEmptyPara(document);

                AddH2(document, IL8NHelper._getstring(category, "S561", "[11.2.1] - EQUIPMENT SITING AND PROTECTION"));
                AddEmptyPara(document);
                AddParaBoldNormalPolicy(document, IL8NHelper._getstring(category, "S563", "Information processing systems equipment and supporting infrastructure systems will be located in secured areas and protected from unauthorised access, environmental threats, and hazards. "));
                AddEmptyPara(document);
                // AddParaReturn carries the extra equipment rule for 11.2.1 and is followed
                // directly by the procedure, with no empty paragraph in between.
                AddParaReturn(document, IL8NHelper._getstring(category, "S564", "Any equipment or third-party systems used to operate and support the information processing systems and facilities should be maintained within a secure perimeter and locked in a manner using access methods approved by the organisation."));
                // The procedure text for 11.2.1 comes from key S1376. It ends with AddEmptyPara
                // before the 11.2.2 heading.
                AddParaBoldNormalProcedure(document, IL8NHelper._getstring(category, "S1376", "The organisation's Security Team will perform periodic visual inspections in organisation facilities and third-party supplier sites used to house organisation information processing systems and components in order to assess compliance with the security requirements detailed in this policy. Any identified deficiencies will be reported to the Information Security Officer (ISO) and addressed to ensure compliance with this security policy."));
                AddEmptyPara(document);

                AddH2(document, IL8NHelper._getstring(category, "S565", "[11.2.2] - SUPPORTING UTILITIES"));
                AddEmptyPara(document);
                // Control 11.2.2 has only a policy.
                AddParaBoldNormalPolicy(document, IL8NHelper._getstring(category, "S567", "The organisation will protect information processing systems and facilities infrastructure from power failures and other failures in supporting utilities."));
                AddEmptyPara(document);

                AddH2(document, IL8NHelper._getstring(category, "S568", "[11.2.3] - CABLING SECURITY"));
                AddEmptyPara(document);

                AddParaBoldNormalPolicy(document, IL8NHelper._getstring(category, "S570", "The organisation will protect power telecommunications cabling used to support the information processing systems and facilities from unauthorised access, service interruption, interference, interception, or damage."));
                AddEmptyPara(document);

                // The 11.2.3 procedure from key S1288 describes cabling controls. It is written as
                // one paragraph, not a list.
                AddParaBoldNormalProcedure(document, IL8NHelper._getstring(category, "S1288", "The organisation will house power telecommunications cabling installations within a securely locked area. Access to this area will be controlled, monitored, and logged. Access to the area housing cabling will only be accessible by authorised personnel. The organisation will conduct periodic inspections of the cabling installation to ensure that cabling is secure, without damage, and has not been modified without the organisation's knowledge and authorisation."));
                AddEmptyPara(document);

                // From 11.2.4 on, headings and policies use the "Return" helper forms and are
                // mostly not followed by AddEmptyPara. The earlier pattern paired each non-Return
                // call with an explicit empty paragraph.
                AddH2Return(document, IL8NHelper._getstring(category, "S571", "[11.2.4] - EQUIPMENT MAINTENANCE"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S573", "The organisation will maintain equipment to ensure its continued availability and integrity."));
                AddH2Return(document, IL8NHelper._getstring(category, "S574", "[11.2.5] - REMOVAL OF ASSETS"));

                // The 11.2.5 policy is followed by a plain AddParaReturn that adds the
                // transfer-procedure rule. Neither call is followed by an empty paragraph.
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S576", "The organisation will implement a process whereby no equipment, assets, software applications, or confidential/sensitive information will be taken off-site without securing prior authorisation from a user's supervisor or a designated representative. "));
                AddParaReturn(document, IL8NHelper._getstring(category, "S577", "Equipment, assets, software applications, or information that has been authorised for use off-site must be removed from the premises in accordance with the organisation's equipment transfer procedures."));

                AddH2Return(document, IL8NHelper._getstring(category, "S578", "[11.2.6] - SECURITY OF EQUIPMENT AND ASSETS OFF-PREMISES"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S580", "The organisation will instruct users that use equipment and assets off-premise in the execution of security controls designed to manage risks of working outside of the organisation's premises."));

                AddH2Return(document, IL8NHelper._getstring(category, "S581", "[11.2.7] - SECURE DISPOSAL OR RE-USE OF EQUIPMENT"));
                // The 11.2.7 policy is a Return-form call that is also followed by AddEmptyPara.
                // It is one of the places where both forms are used together.
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S583", "The organisation will implement processes, controls, and monitoring to sanitize all data processing equipment including storage devices in accordance with the organisation's equipment and media reuse procedures or superseding federal or state statutory requirements."));
                AddEmptyPara(document);

                AddH2Return(document, IL8NHelper._getstring(category, "S584", "[11.2.8] - UNATTENDED USER EQUIPMENT"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S586", "The organisation will ensure that users appropriately protect unattended equipment through specified measures. These measures include:"));
                // The three 11.2.8 measures are gathered into one list for AddPara25s, so they
                // print together under the policy that introduces them with "These measures
                // include:".
                List<string> unattendedUserBullets = new List<string>()
                {
                    IL8NHelper._getstring(category, "S587", "a)	password enabled screen saver is to be activated for each user account"),
                    IL8NHelper._getstring(category, "S588", "b)	users are instructed to log off applications and servers when not needed"),
                    IL8NHelper._getstring(category, "S589", "c)	all authorised Mobile devices are to be locked by key or password")
                };
                AddPara25s(document, unattendedUserBullets);
                // The 11.2.8 procedure follows the list directly and is closed with an empty
                // paragraph before 11.2.9.
                AddParaBoldNormalProcedure(document, IL8NHelper._getstring(category, "S1289", "The organisation's Security Team will perform periodic facility inspections, verify computer settings, and use Mobile Device Management practices to verify that computer endpoint configurations, information processing system users, and mobile devices comply with the above policy."));
                AddEmptyPara(document);

                AddH2Return(document, IL8NHelper._getstring(category, "S590", "[11.2.9] - CLEAR DESK AND CLEAR SCREEN POLICY"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S592", "The organisation will adopt a clear desk policy for papers and removable storage media along with a clear screen policy for information processing systems and facilities."));

                AddParaBoldNormalProcedure(document, IL8NHelper._getstring(category, "S1290", "Employees, contractors, third-party suppliers, and service providers will be trained to adhere to the following practices:"));
                AddEmptyPara(document);

                // Items a) to d) hold the clear desk and clear screen practices. Items a) to c)
                // include parenthetical examples inside the string, written in the same
                // translatable text.
                List<string> proceduresBullets = new List<string>()
                {
                    IL8NHelper._getstring(category, "S594", "a)	sensitive or critical business information, e.g. on paper or on electronic storage media, should be locked away (ideally in a safe or cabinet or other forms of security furniture) when not required, especially when the office is vacated"),
                    IL8NHelper._getstring(category, "S595", "b)	computers and terminals should be left logged off or protected with a screen and keyboard locking mechanism controlled by a password, token or similar user authentication mechanism when unattended and should be protected by key locks, passwords or other controls when not in use"),
                    IL8NHelper._getstring(category, "S596", "c)	unauthorised use of photocopiers and other reproduction technology (e.g. scanners, digital cameras) should be prevented"),
                    IL8NHelper._getstring(category, "S597", "d)	media containing sensitive or classified information should be removed from printers immediately")
                };
                AddPara25s(document, proceduresBullets);

                // The English text for key S1291 is written as two string literals joined with +.
                // They form a single argument, so the result is one paragraph, not two.
                AddPara(document, IL8NHelper._getstring(category, "S1291", "The organisation will conduct periodic inspections to identify deficiencies in the execution of this policy. Inspections will be logged. Inspection findings will be recorded and submitted to the Information Security Officer (ISO) and, when applicable, the Data Protection Officer (DPO)." +
                    "Identified deficiencies will be addressed through immediate corrective action to eliminate the immediate deficiency along with ongoing training of employees, contractors, third-party suppliers, and service providers in this policy."));
                AddEmptyPara(document);

                #endregion

                // Chapter A.12 opens with AddH1Return. Unlike AddH1 at A.10 and A.11, no
                // AddEmptyPara follows it.
                AddH1Return(document, IL8NHelper._getstring(category, "S598", "A.12 - OPERATIONS SECURITY"));

                #region A.12 - Operations Security - Section 12.1

                // AddBorderParagraphNoReturn is used for the two-part clauses from here on. Each
                // is followed directly by its policy or heading.
                AddBorderParagraphNoReturn(document, IL8NHelper._getstring(category, "S599", "[12.1] - OPERATIONAL PROCEDURES AND RESPONSIBILITIES"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S601", "The organisation will establish and implement procedures, controls, and monitoring to ensure correct and secure operations of information processing facilities."));

                // Each control heading in A.12 is an AddH2Return call followed by its policy, then
                // any text, lists and procedure, with no separating empty paragraphs.
                AddH2Return(document, IL8NHelper._getstring(category, "S602", "[12.1.1] - DOCUMENTED OPERATING PROCEDURES"));

                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S604", "The organisation will maintain an operating procedure in accordance with the instructions detailed below and make this information available to all information processing system users."));

                AddParaReturn(document, IL8NHelper._getstring(category, "S605", "Operating procedures will specify operational instructions that include:"));
                // This list is declared with var, but it is a List<string> like the others. It
                // holds nine operating-procedure topics, a) to i), printed together at the 25
                // depth.
                var operationalProceduresBullets = new List<string>()
                {
                    IL8NHelper._getstring(category, "S606", "a)	installation and configuration of information processing systems equipment and software"),
                    IL8NHelper._getstring(category, "S607", "b)	processing and handling of information"),
                    IL8NHelper._getstring(category, "S608", "c)	backup"),
                    IL8NHelper._getstring(category, "S609", "d)	scheduling requirements that take into consideration interdependencies with other systems inclusive of job start and job completion times"),
                    IL8NHelper._getstring(category, "S610", "e)	instructions for managing system errors or other conditions that might occur during job execution inclusive of the use of applicable system utilities "),
                    IL8NHelper._getstring(category, "S611", "f)	internal and external support and escalation contacts that may play a role in the management of unexpected operational or technical difficulties"),
                    IL8NHelper._getstring(category, "S612", "g)	information processing system restart and recovery procedures"),
                    IL8NHelper._getstring(category, "S613", "h)	the creation and management of audit-trail and system log information"),
                    IL8NHelper._getstring(category, "S614", "i)	information processing system access and operation monitoring")
                };
                AddPara25s(document, operationalProceduresBullets);

                // This procedure paragraph names who maintains the operating procedures. Controls
                // 12.1.2 and 12.1.3 below refer back to it.
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S616", "The operating procedures will be jointly developed and maintained by the organisation's information technology/network management team, Security Team, third-party suppliers, and service providers. The Information Security Officer (ISO) will review and approve any procedures that impact information security and data protection safeguards."));

                AddH2Return(document, IL8NHelper._getstring(category, "S617", "[12.1.2] - CHANGE MANAGEMENT"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S619", "The organisation will control and monitor changes to information processing facilities and systems to ensure security safeguards affected by changes to the organisation, business processes, information system processing facilities, and information processing systems comply with security policy."));
                // Key S621 holds the short reference back to the operating procedures. It is
                // requested for both 12.1.2 and 12.1.3, so the two procedures always read the
                // same.
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S621", "Refer to as documented in the operating procedures."));

                AddH2Return(document, IL8NHelper._getstring(category, "S622", "[12.1.3] - CAPACITY MANAGEMENT"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S624", "The organisation will monitor and tune the use of resources and formulate projections of future information processing system and facilities capacity requirements."));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S621", "Refer to as documented in the operating procedures."));

                AddH2Return(document, IL8NHelper._getstring(category, "S627", "[12.1.4] - SEPARATION OF DEVELOPMENT, TESTING, AND OPERATIONAL ENVIRONMENTS"));

                // The 12.1.4 policy is followed by an unlabelled rule on test data (S630) and then
                // a procedure (S1377). The three appear in that order.
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S629", "The organisation will segregate development and testing environments from production information processing system environments in order to reduce the risks associated with unauthorised access or changes to the production environments."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S630", "Unauthorised disclosure, use, modification, or destruction of sensitive and/or confidential data must be prevented and should not be used within development or test environments."));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S1377", "The organisation will use automated software data collection and report analysis tools to identify computer assets operating within the organisation's production information processing system and to identify computer assets used for testing and development purposes. Any identified compliance deficiencies will be addressed in compliance with this policy."));

                // Clause [12.2] on malware follows the border-then-policy pattern. Its controls
                // run from 12.2.1 to 12.2.7.
                AddBorderParagraphNoReturn(document, IL8NHelper._getstring(category, "S633", "[12.2] - PROTECTION FROM MALWARE"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S635", "The organisation will ensure that information processing systems and facilities are protected against malware. "));

                AddH2Return(document, IL8NHelper._getstring(category, "S636", "[12.2.1] - CONTROLS AGAINST MALWARE"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S638", "The organisation will implement detection, prevention, and recovery controls to protect against malware. Implemented controls will be combined with appropriate user awareness training."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S639", "Protection controls will include: "));
                // The 12.2.1 controls are split across three calls to express nesting. Items a) to
                // h) come here, sub-items 1. to 3. under h) come at the 50 depth, then items i) to
                // k) come at the 25 depth. The labels are hard-coded, so relettering means editing
                // all three lists.
                List<string> protectionControlBullets = new List<string>()
                {
                    IL8NHelper._getstring(category, "S640", "a)	a formal policy that prohibits the use of unauthorised software"),
                    IL8NHelper._getstring(category, "S641", "b)	controls that detect and/or prevent the use of unauthorised software"),
                    IL8NHelper._getstring(category, "S642", "c)	controls that detect and/or prevent the use of websites known or suspected to be malicious in nature"),
                    IL8NHelper._getstring(category, "S643", "d)	a formal policy that protects against risks associated with accessing files or software on networks external to the information processing system " ),
                    IL8NHelper._getstring(category, "S644", "e)	implementation of a vulnerability identification and remediation process aimed at reducing vulnerabilities that can be exploited by malware"),
                    IL8NHelper._getstring(category, "S645", "f)	regular reviews of critical business processes and any associated information processing systems, data content, and external networks used to access data to support a critical business process"),
                    IL8NHelper._getstring(category, "S646", "g)	Anti-virus and Anti-malware software will be deployed, kept up to date, run regularly, and monitored on all systems commonly affected by malicious software."),
                    IL8NHelper._getstring(category, "S647", "h)	users of the information processing system will be trained on how to identify and report suspicious activity created as a result of malicious software. Awareness training will include information on:")
                };
                // Items a) to h) are printed here. Item h) ends with "include information on:",
                // which introduces the numbered list that follows.
                AddPara25s(document, protectionControlBullets);

                // The awareness-training points use AddPara50s, placing them one level below item
                // h).
                List<string> awarenessTrainingBullets = new List<string>() {
                    IL8NHelper._getstring(category, "S648", "1.	potential harm that can be caused by malicious software"),
                    IL8NHelper._getstring(category, "S649", "2.	prevention of malicious software such as viruses"),
                    IL8NHelper._getstring(category, "S650", "3.	steps to take if malicious software such as a virus is detected")
                };
                AddPara50s(document, awarenessTrainingBullets);

                // Items i) to k) continue the 12.2.1 lettering after the nested numbers, back at
                // the 25 depth through AddPara25s.
                List<string> backupBullets = new List<string>()
                {
                    IL8NHelper._getstring(category, "S651", "i)	business continuity plans that enable the recovery of data affected by a malware related security incident or attack"),
                    IL8NHelper._getstring(category, "S652", "j)	secure reputable third-party information sources to provide timely bulletins concerning new malware and malware protection"),
                    IL8NHelper._getstring(category, "S653", "k)	isolating systems affected by malware in accordance with established security incident response policies and procedures")
                };
                AddPara25s(document, backupBullets);

                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S655", "Utilise automated software and reporting to validate that:"));
                // The procedure's validation list restarts at a), because it belongs to the
                // procedure paragraph above and not to the controls list.
                List<string> malwareBullets = new List<string>()
                {
                    IL8NHelper._getstring(category, "S656", "a)	network and endpoint vulnerability assessment and vulnerability patching procedures are in place"),
                    IL8NHelper._getstring(category, "S657", "b)	anti-malware protection is installed and receives current definition updates on all applicable devices, including firewalls, servers, and endpoint devices"),
                    IL8NHelper._getstring(category, "S658", "c)	information processing system backup and data recovery mechanisms are in place")
                };
                AddPara25s(document, malwareBullets);

                // This helper takes only the training text. It is the Return form of the
                // training-considerations paragraph written with AddParaBoldNormal and key S1243
                // in A.10.
                AddParaBoldNormalTrainingConsiderationsReturn(document, IL8NHelper._getstring(category, "S659", "The organisation's information processing system end users should be trained to be wary of phishing e-mails and never click on links unless they are absolutely sure they are legitimate. They should also be taught not to connect thumb drives and other portable drives unless they are sure they come from a safe source."));

                AddH2Return(document, IL8NHelper._getstring(category, "S660", "[12.2.2] - PROTECTION AGAINST MALICIOUS SOFTWARE"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S662", "The organisation will use industry best practices and anti-virus and anti-malware software or programs to protect all systems against malware and regularly update anti-virus and anti-malware software or programs.  "));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S664", "Anti-virus software will be deployed, kept up to date, run regularly, and monitored on all systems commonly affected by malicious software.  Users accessing the information processing system will also be trained on how to identify and report suspicious activity created as a result of malicious software."));

                AddH2Return(document, IL8NHelper._getstring(category, "S665", "[12.2.3] - DEPLOY ANTI-VIRUS AND ANTI-MALWARE SOFTWARE ON ALL SYSTEMS AFFECTED BY MALICIOUS SOFTWARE"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S667", "The organisation will deploy anti-virus and anti-malware software and malicious software checking programs at the perimeter (edge) of the network and on individual end-user systems.  The organisation will subscribe to receiving and deploying updates to anti-virus and anti-malware and malicious software checking programs. Our organisation will conduct security training that will include information on:"));
                // These items use _getstringBullet and have no letter label. Each string starts
                // with a tab instead. They are printed by the Bullet variant of the list helper,
                // so the bullet marking comes from that helper and not from the text.
                List<string> deployAntiVirusBullets = new List<string>()
                {
                    IL8NHelper._getstringBullet(category, "S668", "	potential harm that can be caused by malicious software"),
                    IL8NHelper._getstringBullet(category, "S669", "	prevention of malicious software such as viruses"),
                    IL8NHelper._getstringBullet(category, "S670", "	steps to take if malicious software such as a virus is detected")
                };
                // AddPara25sBullet is used for lists built with _getstringBullet. Lettered lists
                // built with _getstring go through AddPara25s instead.
                AddPara25sBullet(document, deployAntiVirusBullets);
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S672", "Utilise automated software and reporting to validate that anti-malware protection is installed and receives current definition updates on all applicable devices, including firewalls, servers, personal computers, and endpoint devices. "));
                // This training paragraph uses key S673. Its wording is close to S659 above but is
                // a separate entry, so the two can be translated independently.
                AddParaBoldNormalTrainingConsiderationsReturn(document, IL8NHelper._getstring(category, "S673", "End users should be trained to be wary of phishing e-mails and never click on links unless they are absolutely sure they are legitimate. They should also be taught not to connect thumb drives and other portable drives unless they are sure they come from a safe source. "));

                AddH2Return(document, IL8NHelper._getstring(category, "S674", "[12.2.4] - ENSURE THAT ANTI-VIRUS AND ANTI-MALWARE PROGRAMS CAN DETECT, REMOVE AND PROTECT AGAINST ALL TYPES OF MALICIOUS SOFTWARE"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S676", "Anti-virus software or programs selected for use and deployment within the organisation's information processing system and its applicable system components will be capable of detecting, removing, and protecting against all known types of malicious software.  Malicious software to be detected may include viruses, trojans, worms, spyware, adware, rootkits, and their derivatives."));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S678", "Utilise automated software and reporting to validate that anti-malware protection is capable of detecting, removing and protecting against known types of malicious software on all applicable devices, including firewalls, servers, personal computers, and endpoint devices. "));
                // The 12.2.5 heading is one long string. The heading helper receives it whole, and
                // any line wrapping is left to Word.
                AddH2Return(document, IL8NHelper._getstring(category, "S679", "[12.2.5] - REVIEW SYSTEMS NOT COMMONLY AFFECTED BY MALICIOUS SOFTWARE TO CONFIRM THAT SYSTEMS DO NOT REQUIRE ANTI-VIRUS AND ANTI-MALWARE SOFTWARE"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S681", "The organisation will perform periodic evaluations of systems within the organisation's information processing system/network that are considered to be not commonly affected by malicious software. This periodic evaluation will be used to determine if these systems can continue to operate without anti-virus and anti-malware software or programs installed and operational.  These systems may include mainframes, mid-range computers and similar systems that are within the organisation's information processing systems."));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S683", "Perform periodic evaluations to identify and evaluate evolving malware threats in order to confirm whether those systems considered to not be commonly affected by malicious software continue as such and do not require anti-virus and anti-malware software.  If threats are identified, then industry best practices and risk management measures must be taken and documented.  Such measures may include, but are not limited to, installing anti-virus and anti-malware software or programs."));

                AddH2Return(document, IL8NHelper._getstring(category, "S684", "[12.2.6] - ENSURE THAT ALL ANTI-VIRUS AND ANTI-MALWARE MECHANISMS ARE KEPT CURRENT, PERFORM SCANS AND GENERATE LOGS AS REQUIRED"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S686", "The organisation has defined and implemented industry best practices and reporting procedures to ensure that anti-virus and anti-malware mechanisms implemented within the organisation's information processing systems are maintained as follows:"));
                // The three mechanism requirements for 12.2.6 are unlettered bullets that follow
                // the policy with no procedure paragraph.
                List<string> avStatusReportsAVAMBullets = new List<string>()
                {
                    IL8NHelper._getstringBullet(category, "S687", "	Are kept current"),
                    IL8NHelper._getstringBullet(category, "S688", "	Perform periodic scans"),
                    IL8NHelper._getstringBullet(category, "S689", "	Generate audit logs where the logs are retained per information security policy")
                };
                AddPara25sBullet(document, avStatusReportsAVAMBullets);

                AddH2Return(document, IL8NHelper._getstring(category, "S690", "[12.2.7] - ENSURE THAT ANTI-VIRUS AND ANTI-MALWARE MECHANISMS ARE RUNNING AND CANNOT BE DISABLED UNLESS AUTHORISED"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S692", "The organisation's established anti-virus and anti-malware configuration and implementation guidelines and practices require that anti-virus and anti-malware mechanisms are actively running at all times and are configured to prevent the mechanisms from being disabled or altered by users."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S693", "In the case that anti-virus and/or anti-malware protection needs to be disabled for a specific purpose, it must be formally authorised.  Upon approval, additional security measures may be implemented or exercised for the period of time during which anti-virus and anti-malware protection is not active"));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S694", "The organisation will use automated software data collection and report analysis to identify and review all anti-virus and anti-malware mechanisms on systems and ensure that these mechanisms are configured to operate in a fashion that adheres to the guidelines above.  "));
                // Two literals joined with + form the English text for key S695. The helper
                // receives it as a single paragraph.
                AddParaReturn(document, IL8NHelper._getstring(category, "S695", "Note: In cases where official authorisation and approval has been given to disable anti-virus and anti-malware protection on an information processing system component, additional security measures will be implemented while the anti-virus and anti-malware mechanism is not active. " +
                    "Such measures may include, disconnecting the unprotected system from the Internet while the anti-virus and anti-malware protection is disabled, and running a full scan after the anti-virus and anti-malware mechanism is re-enabled."));

                // Clause [12.3] is followed immediately by its only control heading, 12.3.1, with
                // no clause-level policy in between.
                AddBorderParagraphNoReturn(document, IL8NHelper._getstring(category, "S696", "[12.3] - BACKUP"));
                AddH2Return(document, IL8NHelper._getstring(category, "S697", "[12.3.1] - INFORMATION BACKUP"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S699", "The organisation will implement processes and systems necessary to backup and recover all systems, applications, and data necessary to support critical business processes."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S700", "Processes and systems will include:"));

                // The six backup process items a) to f) print as one lettered list. Item c)
                // requires distance from the main site, and item f) ties backups to the encryption
                // rules in A.10.
                List<string> processesAndBackupBullets = new List<string>()
                {
                    IL8NHelper._getstring(category, "S701", "a)	documenting of procedures used for system, application, and data backup and recovery performance and monitoring"),
                    IL8NHelper._getstring(category, "S702", "b)	performance of backups should be performed at a depth and frequency that reflect the criticality of the systems, applications and data to the continued operation of the organisation"),
                    IL8NHelper._getstring(category, "S703", "c)	storage of backups in a remote location and at a distance sufficient enough to escape damage from a disaster at the main site"),
                    IL8NHelper._getstring(category, "S704", "d)	protection of backup information and media using the same level of security and environmental protection consistent with the standards implemented at the main site"),
                    IL8NHelper._getstring(category, "S705", "e)	testing of backup media on a regular basis using dedicated test systems to verify the recoverability of systems, applications and data in timeframes specified within the business continuity plan"),
                    IL8NHelper._getstring(category, "S706", "f)	encryption of backups containing sensitive and/or confidential information in compliance with security policy guidelines")
                };
                AddPara25s(document, processesAndBackupBullets);

                // Each of the three bullet lists that follow is introduced by its own
                // AddParaReturn lead-in sentence. This keeps the lead-in and the list in separate
                // calls.
                AddParaReturn(document, IL8NHelper._getstring(category, "S707", "We will develop the capability to secure the receipt, transport, and removal of:"));
                // The three bullet strings split one phrase across items ("Software and", "And
                // electronic media"). The sentence is spread across separate keys and reads
                // correctly only in this order.
                List<string> capabilitiesSecureBullets = new List<string>()
                {
                    IL8NHelper._getstringBullet(category, "S708", "	Hardware"),
                    IL8NHelper._getstringBullet(category, "S709", "	Software and"),
                    IL8NHelper._getstringBullet(category, "S710", "	And electronic media, such as portable drives, tapes, optical platters, and CD-ROMs")
                };
                AddPara25sBullet(document, capabilitiesSecureBullets);
                AddParaReturn(document, IL8NHelper._getstring(category, "S711", "The organisation will document the following:"));
                List<string> orgDocumentBullets = new List<string>()
                {
                    IL8NHelper._getstringBullet(category, "S712", "	Who has control of the hardware/software/or electronic media at all times"),
                    IL8NHelper._getstringBullet(category, "S713", "	Accountability, the ability to ensure that the actions of an entity can be traced back to that specific entity"),
                    IL8NHelper._getstringBullet(category, "S714", "	Data backup"),
                    IL8NHelper._getstringBullet(category, "S715", "	Data storage for recovery and retention requirements "),
                    IL8NHelper._getstringBullet(category, "S716", "	Disposal")
                };
                AddPara25sBullet(document, orgDocumentBullets);

                // This lead-in names the Information Security Officer as the one who sets the
                // backup schedule. The three factors follow as bullets.
                AddParaReturn(document, IL8NHelper._getstring(category, "S717", "In developing the backup schedule, the Information Security Officer (ISO) will consider factors such as:"));
                List<string> developBackupBullets = new List<string>()
                {
                    IL8NHelper._getstringBullet(category, "S718", "	What data (systems, files, directories, folders) should be backed up"),
                    IL8NHelper._getstringBullet(category, "S719", "	How frequent are backups done"),
                    IL8NHelper._getstringBullet(category, "S720", "	Who is responsible/authorised to retrieve the media")
                };
                AddPara25sBullet(document, developBackupBullets);

                // The single 12.3.1 procedure comes after all the policy lists and closes the
                // clause.
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S721", "The organisation will use automated software data collection and report analysis to identify the location of all sensitive data across the information systems processing network to ensure that it is backed up and secure."));

                AddBorderParagraphNoReturn(document, IL8NHelper._getstring(category, "S722", "[12.4] - LOGGING AND MONITORING"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S724", "The organisation will ensure that all information processing systems access and utilisation events will be recorded and monitored."));

                AddH2Return(document, IL8NHelper._getstring(category, "S725", "[12.4.1] - EVENT LOGGING"));
                // The event-logging policy (S727) states which systems must log, at a minimum. The
                // two paragraphs after it widen the scope and add audit access.
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S727", "The organisation will ensure that all system components have automated audit trail and event logging capabilities. The events to be recorded on all such systems will be specified and implemented. At a minimum, event logging capabilities will be enabled on all systems that process, transmit, and/or store sensitive or confidential information and include event logging of all access to information processing system components by system administrators and other personnel and third parties with access rights."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S728", "Events to be recorded may include, and are not limited to, logins, logouts, and file accesses, deletions and modifications, and system component configuration modifications. The organisation will ensure the protection and retention of all audit trail reports and event log files in compliance with industry best security practices or as required by federal and state statute and regulatory requirements."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S729", "We will review the usage of software and application tools to review event log and audit trail files at intervals specified by security policy.  When requested, and for the purpose of performing an audit, any access needed will be provided to authorised members of the security team.  This access may include: "));
                // Items a) to d) list the access audit staff may be given. They are printed
                // together at the 25 depth after the S729 lead-in.
                List<string> eventLogBullets = new List<string>()
                {
                    IL8NHelper._getstring(category, "S730", "a)	user level and/or system level access to any computing or communications device "),
                    IL8NHelper._getstring(category, "S731", "b)	access to sensitive and/or confidential information that may be produced, transmitted, or stored on information processing system components and equipment, hosted service, or remote location"),
                    IL8NHelper._getstring(category, "S732", "c)	access to work areas (offices, common work areas, cubicles, storage areas, and so on) where information processing system components or systems accessing sensitive and/or confidential information exist"),
                    IL8NHelper._getstring(category, "S733", "d)	access to interactively monitor and log traffic on the organisation's networks")
                };
                AddPara25s(document, eventLogBullets);
                // This procedure names a monthly review cycle in its text. No code here sets or
                // enforces that cycle; it is only printed.
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S735", "The organisation will use automated software data collection and report analysis to validate that logging is turned on, to ensure audit trail files and logs are stored, and review reports generated monthly."));

                AddH2Return(document, IL8NHelper._getstring(category, "S736", "[12.4.2] - PROTECTION OF LOG INFORMATION"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S738", "Our organisation shall secure audit trails so that they cannot be altered to ensure their integrity in support of the organisation's audit trail monitoring and review policies."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S739", "The organisation will implement a set of controls to ensure that logging facilities and log data are protected against tampering and unauthorised access."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S740", "Controls will be implemented in order to prevent:"));
                // The three protections against log tampering and log overflow are lettered a) to
                // c). The same themes come back in the unlettered safeguards list under 18.2.4.
                List<string> logInformationBullets = new List<string>()
                {
                    IL8NHelper._getstring(category, "S741", "a)	alteration of any message types that are recorded within a log"),
                    IL8NHelper._getstring(category, "S742", "b)	log files from being edited or deleted"),
                    IL8NHelper._getstring(category, "S743", "c)	storage capacity of log file storage media from being exceeded to prevent failures of event recording or to prevent events recorded in the past from being overwritten")
                };
                AddPara25s(document, logInformationBullets);
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S745", "Our organisation will use automated software data collection and report analysis to collect information from system components in order to validate that audit trails are secure and review reports generated monthly in compliance with the policy and practices outlined above."));

                AddH2Return(document, IL8NHelper._getstring(category, "S746", "[12.4.3] - ADMINISTRATOR AND OPERATOR LOGS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S748", "The organisation will ensure that system administrator and system operator activities are logged and the logs protected and regularly reviewed."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S749", "Consistent with industry best security practices to track and monitor activity within the information processing systems, the organisation has implemented event logging and audit trails for all system components to reconstruct the events specified below:"));
                // The three reconstructable event types for administrator activity are lettered a)
                // to c) and capitalised, unlike most other lettered lists in this chapter.
                List<string> adminMonitoringBullets = new List<string>()
                {
                    IL8NHelper._getstring(category, "S750", "a)	All actions taken by any individual with root or administrative privileges"),
                    IL8NHelper._getstring(category, "S751", "b)	Invalid logical access attempts"),
                    IL8NHelper._getstring(category, "S752", "c)	Use of and changes to identification and authentication mechanisms-including but not limited to creation of new accounts and elevation of privileges-and all changes, additions, or deletions to accounts with root or administrative privileges")
                };
                AddPara25s(document, adminMonitoringBullets);
                AddParaReturn(document, IL8NHelper._getstring(category, "S753", "These audit trails are used to reconstruct the above referenced events in the case of  suspicious activity or as part of a periodic review of audit trails consistent with the organisation's security readiness review practices."));
                // The 12.4.3 procedure (S755) extends the 12.4.1 procedure wording with a
                // compliance clause. They are separate keys.
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S755", "The organisation will use automated software data collection and report analysis to validate that logging is turned on, to ensure audit trail files and logs are stored, and review reports generated monthly in compliance with the policy and practices outlined above."));

                AddH2Return(document, IL8NHelper._getstring(category, "S756", "[12.4.4] - CLOCK SYNCHRONISATION"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S758", "The organisation will ensure that all clocks of a relevant information processing systems within the organisation or security domain are synchronised to a single reference time source."));
                // Key S1292 is the clock-synchronisation procedure. It comes directly after the
                // policy with no list.
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S1292", "The organisation will use automated software data collection and report analysis to verify that one or more time servers are available within the information processing system environment and are configured to enable computer clocks to synchronise to a single time source in compliance with the above policy."));

                AddBorderParagraphNoReturn(document, IL8NHelper._getstring(category, "S759", "[12.5] - CONTROL OF OPERATIONAL SOFTWARE"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S761", "The organisation will ensure the integrity of operational systems through the use of the policies and procedures defined below:"));

                AddH2Return(document, IL8NHelper._getstring(category, "S762", "[12.5.1] - INSTALLATION OF SOFTWARE ON OPERATIONAL SYSTEMS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S764", "The organisation will implement procedures to control the installation of software on operational systems."));

                AddParaReturn(document, IL8NHelper._getstring(category, "S765", "Controls will include:"));
                // The installation controls are split into three lists in the same way as 12.2.1.
                // Items a) to e) come first, then testing sub-items 1. to 3. at the 50 depth, then
                // items f) to k). The letters stay continuous only through the hard-coded labels.
                List<string> procedures1Bullets = new List<string>()
                {
                    IL8NHelper._getstring(category, "S766", "a)	users that have not been granted administrator privileges may not install software on operational information processing systems"),
                    IL8NHelper._getstring(category, "S767", "b)	the updating of operational software, applications, and program libraries must be authorised by management"),
                    IL8NHelper._getstring(category, "S768", "c)	the updates can only be performed by trained personnel that have been granted administrator privileges"),
                    IL8NHelper._getstring(category, "S769", "d)	ensuring that operational systems must only hold executable code and not development code or compilers"),
                    IL8NHelper._getstring(category, "S770", "e)	a requirement that only applications and operating systems that have been thoroughly and successfully tested can be implemented. Testing requirements include:")
                };
                // Item e) ends with "Testing requirements include:", which introduces the numbered
                // sub-list printed next.
                AddPara25s(document, procedures1Bullets);

                List<string> testingRequirementsBullets = new List<string>()
                {
                    IL8NHelper._getstring(category, "S771", "1.	pre-implementation testing should cover usability, security, and assess impact on other systems"),
                    IL8NHelper._getstring(category, "S772", "2.	testing must be carried out on systems designated and used as test systems"),
                    IL8NHelper._getstring(category, "S773", "3.	all corresponding program source libraries required for applications and operating systems to be implemented must be updated prior to the implementation")
                };
                AddPara50s(document, testingRequirementsBullets);
                // This second list resumes the lettering at f) and carries the configuration,
                // rollback, audit, versioning and archive rules.
                List<string> procedures2Bullets = new List<string>()
                {
                    IL8NHelper._getstring(category, "S774", "f)	a configuration control system that maintains control of all implemented software and documentation"),
                    IL8NHelper._getstring(category, "S775", "g)	a rollback plan put in place before changes are implemented"),
                    IL8NHelper._getstring(category, "S776", "h)	an audit log that records all updates to operational program libraries"),
                    IL8NHelper._getstring(category, "S777", "i)	retention of a previous version of the application software for use in contingency measures"),
                    IL8NHelper._getstring(category, "S778", "j)	an archive of old version of software, required information, setup and operational parameters, procedures, configuration details and supporting software"),
                    IL8NHelper._getstring(category, "S779", "k)	any archives of software must be retained as long as the corresponding data is archived")
                };
                AddPara25s(document, procedures2Bullets);

                AddBorderParagraphNoReturn(document, IL8NHelper._getstring(category, "S780", "[12.6] - TECHNICAL VULNERABILITY MANAGEMENT"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S782", "The organisation will implement management controls to prevent exploitation of technical vulnerabilities."));
                // Control 12.6.1 nests at three depths through the helper choice. Lettered items
                // are at 25, numbered items at 50, and unlabelled paragraphs such as S806 also use
                // the 25-depth Return form.
                AddH2Return(document, IL8NHelper._getstring(category, "S783", "[12.6.1] - MANAGEMENT OF TECHNICAL VULNERABILITIES"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S785", "The organisation will obtain information about technical vulnerabilities of information processing systems being used on a periodic basis and in a timely manner. Vulnerabilities that threaten the security of information processing systems will be assessed against established risk ratings and mitigated through updates and patches."));
                // Item a) is printed alone through AddPara25Return because the numbered roles list
                // below belongs under it. The later items come in separate list calls.
                AddPara25Return(document, IL8NHelper._getstring(category, "S786", "a)	The organisation will define and create roles and responsibilities within the technical vulnerability management process. These roles and responsibilities include:"));
                List<string> techVunActivitiesBullets = new List<string>()
                {
                    IL8NHelper._getstring(category, "S787", "1.	vulnerability monitoring"),
                    IL8NHelper._getstring(category, "S788", "2.	vulnerability risk assessment"),
                    IL8NHelper._getstring(category, "S789", "3.	information processing systems patching"),
                    IL8NHelper._getstring(category, "S790", "4.	information processing system asset tracking"),
                    IL8NHelper._getstring(category, "S791", "5.	coordination of activities")
                };
                AddPara50s(document, techVunActivitiesBullets);
                // Items b) to g) are passed as an inline list literal instead of a named variable.
                // Item g) ends by introducing the numbered compensating controls printed next.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S792", "b) Third-party-provided information resources, including information made available from vendors and suppliers, will be used to identify vulnerabilities within the information processing systems and to maintain awareness of vulnerabilities within software, network components, and computer systems hardware. Information sources will be updated from time to time based on changes to the information processing systems and suppliers."),
                    IL8NHelper._getstring(category, "S793", "c)	Upon the identification of a potential technical vulnerability identified as a part of ongoing security risk assessments or a security incident, a timeline to mitigate the vulnerability will be specified."),
                    IL8NHelper._getstring(category, "S794", "d)	Upon the identification of a technical vulnerability, the organisation will identify the potential risks the vulnerability poses along with actions to mitigate the vulnerability, actions will include the patching of systems affected by the vulnerability or the application of other controls in accordance with security policy."),
                    IL8NHelper._getstring(category, "S795", "e)	Depending upon the level or security risk and time constraints, any action to address technical vulnerabilities will be addressed in accordance with change management and information security incident response procedures as defined within the organisation's information security policy and procedures."),
                    IL8NHelper._getstring(category, "S796", "f)	Prior to installing vendor-provided patches an impact assessment will be performed by evaluating and testing the patches to ensure their installation does not conflict with existing security configurations."),
                    IL8NHelper._getstring(category, "S797", "g)	The organisation will ensure that prior to installing vendor-provided patches an impact assessment will be performed by evaluating and testing the patches to ensure their installation does not conflict with existing security configurations. To address vulnerabilities where no patch exists, the organisation will consider the use of other controls including but not limited to:")
                });
                // The four alternatives for when no patch exists print at the 50 depth, under item
                // g).
                AddPara50s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S798", "1.	turning off services, applications, or features related to the vulnerability"),
                    IL8NHelper._getstring(category, "S799", "2.	enhancing network access and management controls"),
                    IL8NHelper._getstring(category, "S800", "3.	enhance monitoring of information processing system activity to detect attacks"),
                    IL8NHelper._getstring(category, "S801", "4.	make users aware of the vulnerability")
                });
                // Items h) to k) close the 12.6.1 lettered sequence back at the 25 depth.
                AddPara25s(document, new List<string>()
                {
                     IL8NHelper._getstring(category, "S802", "h)	The organisation will create and maintain audit logs of all technical vulnerability management procedures."),
                     IL8NHelper._getstring(category, "S803", "i)	The organisation will regularly monitor and evaluate the effectiveness and efficiency of the technical vulnerability management process."),
                     IL8NHelper._getstring(category, "S804", "j)	The organisation will address high risk systems first."),
                     IL8NHelper._getstring(category, "S805", "k)	The organisation will align the technical vulnerability management process with members of the security incident response team in order to communicate details concerning vulnerabilities and provide recommended incident response procedures used to respond to a vulnerability related incident.")
                });
                // The compensating-control paragraph has no letter. It uses AddPara25Return, so it
                // is indented like the items instead of being printed as a plain paragraph.
                AddPara25Return(document, IL8NHelper._getstring(category, "S806", "In cases where a vulnerability has been identified and there is no vendor supplied patch or update to mitigate the security risk, a compensating control will be devised and implemented. The compensating control must include appropriate actions necessary to mitigate the identified security risk. The control will include processes to enable the organisation to detect, monitor, and review information processing system activity affected by the identified vulnerability."));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S785", "The organisation will obtain information about technical vulnerabilities of information processing systems being used on periodic basis and in a timely manner. Vulnerabilities that threaten the security of information system processing systems will be assessed against established risk ratings and mitigated through updates and patches. "));
                // The procedure's own lettered list restarts at a), separate from the policy
                // lettering above.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S809", "a)	The organisation will use automated software data collection and report analysis to identify and review all system components and applications to ensure that the appropriate vendor-provided patches are installed to protect information processing systems"),
                    IL8NHelper._getstring(category, "S810", "b)	Entities that manage the information processing system, its system components, and applications will install vendor-supplied security patches."),
                    IL8NHelper._getstring(category, "S811", "c)	Prior to installing vendor-provided patches, an impact assessment will be performed by evaluating and testing the patches to ensure their installation does not conflict with existing security configurations.")
                });
                AddParaReturn(document, IL8NHelper._getstring(category, "S812", "Installation of updates and patches will be prioritised based on vulnerability ratings devised by third-party information sources including product vendors and suppliers that include:"));
                // Items a) to e) describe how patches are prioritised. Item e) introduces the
                // three ranking criteria printed next at the 50 depth.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S813", "a)	using methods for evaluating vulnerabilities and assigning risk ratings that vary based on the organisation's environment and risk assessment strategy"),
                    IL8NHelper._getstring(category, "S814", "b)	using reputable outside sources"),
                    IL8NHelper._getstring(category, "S815", "c)	assigning a risk ranking of vulnerabilities as \"high\", \"medium\", or \"low\" to newly discovered security vulnerabilities"),
                    IL8NHelper._getstring(category, "S816", "d)	requiring that risk rankings are to be based on industry best practices as well as consideration of potential impact on the information processing systems"),
                    IL8NHelper._getstring(category, "S817", "e)	using criteria for ranking vulnerabilities that will include, but are not limited to:")
                });
                AddPara50s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S818", "1.	CVSS based scoring"),
                    IL8NHelper._getstring(category, "S819", "2.	classification of the vulnerability by the third-party provider/supplier of the system component/application"),
                    IL8NHelper._getstring(category, "S820", "3.	the type of system components and/or applications affected")
                });
                // This lettered item about "critical" ratings is printed alone with
                // AddPara25Return because the four numbered system types below belong under it.
                AddPara25Return(document, IL8NHelper._getstring(category, "S821", "e)	A risk rating of \"critical\" may be assigned to critical system components and applications that may include, but are not limited to:"));
                AddPara50s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S822", "1.	security systems"),
                    IL8NHelper._getstring(category, "S823", "2.	public-facing devices and systems"),
                    IL8NHelper._getstring(category, "S824", "3.	databases"),
                    IL8NHelper._getstring(category, "S825", "4.	and other systems that store, process, or transmit sensitive and/or confidential data")
                });
                // The closing patching sentence uses AddParaReturn and ends 12.6.1 before the
                // 12.6.2 heading.
                AddParaReturn(document, IL8NHelper._getstring(category, "S826", "Patches and updates will be applied to information processing systems in accordance with change management and audit policy procedures defined by applicable security policy."));

                AddH2Return(document, IL8NHelper._getstring(category, "S827", "[12.6.2] - RESTRICTION ON SOFTWARE INSTALLATION"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S829", "The organisation will establish and implement rules governing the installation of software by users. "));
                AddParaReturn(document, IL8NHelper._getstring(category, "S830", "These rules and associated restrictions will require that:"));
                // The 12.6.2 rules are split around the nested list. Items a) to c) come here, the
                // numbered prohibitions follow, then items d) and e) in a third call.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S831", "a)	all software installations will require formal authorisation"),
                    IL8NHelper._getstring(category, "S832", "b)	patches and security updates to existing software applications and systems are permitted and may be installed in accordance with security policies and procedures"),
                    IL8NHelper._getstring(category, "S833", "c)	at no times can software be installed on the information processing system that is:")
                });
                AddPara50s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S834", "1.	intended for personal use"),
                    IL8NHelper._getstring(category, "S835", "2.	known to be susceptible to malicious use")
                });
                // Items d) and e) finish the installation rules. No procedure paragraph follows
                // for 12.6.2.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S836", "d)	software will be installed by authorised users that have been granted the necessary privileges"),
                    IL8NHelper._getstring(category, "S837", "e)	audit logs associated with software installation must be created, monitored, and reviewed in accordance with the security policies and procedures")
                });

                AddBorderParagraphNoReturn(document, IL8NHelper._getstring(category, "S838", "[12.7] - INFORMATION SYSTEMS AUDIT CONSIDERATIONS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S840", "The organisation will ensure that the impact of audit activities has minimum impact on operational systems."));
                AddH2Return(document, IL8NHelper._getstring(category, "S841", "[12.7.1] - INFORMATION SYSTEMS AUDIT CONTROL"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S843", "The organisation will carefully plan audit requirements and activities involving the verification of operational information processing systems to minimize disruptions to business processes. Audit requirements and activities include:"));
                // The five audit-control items a) to e) close chapter A.12. Chapter A.13 starts
                // directly after them.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S844", "a)	when formulating audit requirements, any necessary access to systems and data will be defined and agreed upon with the relevant management team members"),
                    IL8NHelper._getstring(category, "S845", "b)	the scope of technical audits testing will be agreed upon and controlled"),
                    IL8NHelper._getstring(category, "S846", "c)	audit tests will be limited to read-only access to data and software"),
                    IL8NHelper._getstring(category, "S847", "d)	access other than read-only should only be authorised for isolated copies of system files"),
                    IL8NHelper._getstring(category, "S848", "e)	system files should be erased after the completion of the audit")
                });

                // Chapter A.13 starts with AddH1Return, as A.12 does. Its first clause is bordered
                // with AddBorderParagraphNoReturn.
                AddH1Return(document, IL8NHelper._getstring(category, "S849", "A.13 - COMMUNICATIONS SECURITY"));

                AddBorderParagraphNoReturn(document, IL8NHelper._getstring(category, "S850", "[13.1] - NETWORK SECURITY MANAGEMENT"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S852", "The organisation will ensure the protection of information within networks and the information processing systems and facilities."));
                AddH2Return(document, IL8NHelper._getstring(category, "S853", "[13.1.1] - NETWORK CONTROLS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S855", "The organisation will manage and control networks to protect information in information processing systems and applications."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S856", "The organisation will establish network management procedures, controls, and assign responsibilities"));
                // Item a) refers to "6.1.2" as plain text inside the string. Nothing links it to
                // the chapter that OrganisationOfInfo writes, so a renumbering there means editing
                // this text by hand.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S857", "a)	operational responsibility for networks will be separated from information processing systems responsibilities where separation is deemed appropriate and consistent with the control requirements set forth in 6.1.2"),
                    IL8NHelper._getstring(category, "S858", "b)	special controls should be designed and implemented to protect the confidentiality and integrity of data transmitted over public networks or wireless networks in conjunction with controls implemented to protect connected systems and applications")
                });

                // The firewall guidelines for 13.1.1.A use the deepest nesting in the method.
                // Lettered items are at 25, numbered items at 50, and roman items at 100, each
                // depth set only by the helper chosen.
                AddH2Return(document, IL8NHelper._getstring(category, "S859", "[13.1.1.A] - INSTALL AND MAINTAIN A FIREWALL CONFIGURATION TO PROTECT THE INFORMATION PROCESSING SYSTEM"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S861", "Our organisation will protect its network perimeter with a business-class firewall to prevent unauthorised access to sensitive and/or confidential information.  The firewall must incorporate Intrusion Prevention and Intrusion Detection services and reporting to validate that the protection is enabled and working."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S862", "Firewall implementations must adhere to the following guidelines consistent with industry security best practice:"));
                // Items a) to c) come first. Item c) is followed by its two numbered sub-items at
                // the 50 depth.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S863", "a)	requirements for a firewall at each Internet connection and between any demilitarized zone (DMZ) and the internal network zone"),
                    IL8NHelper._getstring(category, "S864", "b)	documentation and business justification for use of all services, protocols, and ports allowed, including documentation of security features implemented for those protocols considered to be insecure"),
                    IL8NHelper._getstring(category, "S865", "c)	build firewall and router configurations that restrict connections between untrusted networks and any system components in the sensitive data")
                });
                AddPara50s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S866", "1.	restrict inbound and outbound traffic to that which is necessary for the sensitive data environment, and specifically deny all other traffic"),
                    IL8NHelper._getstring(category, "S867", "2.	install perimeter firewalls between all wireless networks and the sensitive data environment, and configure these firewalls to deny or, if traffic is necessary for business purposes, permit only authorised traffic between the wireless environment and the sensitive data environment")
                });
                // Item d) is printed alone with AddPara25, with no empty paragraph after it,
                // because its four numbered sub-items follow at once.
                AddPara25(document, IL8NHelper._getstring(category, "S868", "d)	prohibit direct public access between the Internet and any system component in the sensitive data environment"));
                // Sub-item 4. ends with "may include, but are not limited to:", which introduces
                // the roman list printed next, one level deeper.
                AddPara50s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S869", "1.	implement anti-spoofing measures to detect and block forged source IP addresses from entering the network (for example, block traffic originating from the Internet with an internal source address)"),
                    IL8NHelper._getstring(category, "S870", "2.	do not allow unauthorised outbound traffic from the sensitive data environment to the Internet"),
                    IL8NHelper._getstring(category, "S871", "3.	permit only \"established\" connections into the network"),
                    IL8NHelper._getstring(category, "S872", "4.	do not disclose private IP addresses and routing information to unauthorised parties; methods to obscure IP addressing may include, but are not limited to:")
                });
                // AddPara100s appears here and nowhere else in this method. It places i. to iv.
                // under sub-item 4., the third nesting level.
                AddPara100s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S873", "i.	Network Address Translation (NAT)"),
                    IL8NHelper._getstring(category, "S874", "ii.	placing servers containing sensitive data behind proxy servers/firewalls"),
                    IL8NHelper._getstring(category, "S875", "iii.	removal or filtering of route advertisements for private networks that employ registered addressing"),
                    IL8NHelper._getstring(category, "S876", "iv.	internal use of RFC1918 address space instead of registered addresses")
                });
                // Item e) is printed alone with AddPara25Return because its three numbered
                // configuration rules follow at the 50 depth.
                AddPara25Return(document, IL8NHelper._getstring(category, "S877", "e)	install personal firewall software or equivalent functionality on any portable computing devices (including devices owned by the organisation, employees, or third parties) that connect to the Internet when outside the network (for example, laptops used by employees or third-party users), and which are also used to access the information processing system/network; firewall (or equivalent) configurations include:"));
                AddPara50s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S878", "1.	specific configuration settings are defined"),
                    IL8NHelper._getstring(category, "S879", "2.	personal firewall (or equivalent functionality) is actively running"),
                    IL8NHelper._getstring(category, "S880", "3.	personal firewall (or equivalent functionality) is not alterable by users of the portable computing devices")
                });
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S882", "The organisation will use automated software data collection and report analysis to identify the manufacturer and model of the network firewall, and determine what security features are installed and enabled. Security subscriptions will be evaluated to ensure they are current."));
                AddH2Return(document, IL8NHelper._getstring(category, "S883", "[13.1.1.B] - WIRELESS NETWORK SECURITY"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S885", "The organisation's wireless infrastructure implementation must follow these guidelines:"));
                // The wireless guidelines are split by three underlined sub-headings printed with
                // AddParaUnderlineReturn. Each is followed by its own list restarting at a).
                AddParaUnderlineReturn(document, IL8NHelper._getstring(category, "S886", "Design"));
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S887", "a)	Configure a firewall between the wireless network and the wired infrastructure."),
                    IL8NHelper._getstring(category, "S888", "b)	Ensure that 128-bit or higher encryption is used for all wireless communication."),
                    IL8NHelper._getstring(category, "S889", "c)	Fully test and deploy software patches and updates on a regular basis."),
                    IL8NHelper._getstring(category, "S890", "d)	Deploy Intrusion Detection Systems (IDS) on the wireless network to report suspected activities.")
                });
                AddParaUnderlineReturn(document, IL8NHelper._getstring(category, "S891", "Access Points (AP)"));
                // The access point list has eight items, a) to h). Item d) refers to SSIDs, and
                // item h) pairs audit logging with regular review.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S892", "a)	Maintain and update an inventory of all Access Points (AP) and wireless devices."),
                    IL8NHelper._getstring(category, "S893", "b)	Locate APs on the interior of buildings instead of near exterior walls and windows as appropriate."),
                    IL8NHelper._getstring(category, "S894", "c)	Place APs in secured areas to prevent unauthorised physical access and user manipulation."),
                    IL8NHelper._getstring(category, "S895", "d)	The default settings on APs, such as those for SSIDs, must be changed."),
                    IL8NHelper._getstring(category, "S896", "e)	APs must be restored to the latest security settings when the reset functions are used."),
                    IL8NHelper._getstring(category, "S897", "f)	Ensure that all APs have strong administrative passwords."),
                    IL8NHelper._getstring(category, "S898", "g)	Enable user authentication mechanisms for the management interfaces of the AP."),
                    IL8NHelper._getstring(category, "S899", "h)	Turn on audit capabilities on AP; review log files on a regular basis.")
                });
                AddParaUnderlineReturn(document, IL8NHelper._getstring(category, "S900", "Mobile Systems"));
                // The mobile-system list a) to c) is the last of the three wireless sub-groups.
                // The procedure paragraph after it covers all three groups.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S901", "a)	Install anti-malware software on all wireless clients."),
                    IL8NHelper._getstring(category, "S902", "b)	Install personal firewall software on all wireless clients."),
                    IL8NHelper._getstring(category, "S903", "c)	Disable file sharing between wireless clients.")
                });
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S905", "Our organisation will use automated software data collection and report analysis to identify and ensure the hardware used across the wireless network and all security settings. Mobile devices will be checked to ensure they all have anti-malware protection and local firewalls enabled."));

                AddH2Return(document, IL8NHelper._getstring(category, "S906", "[13.1.2] - SECURITY OF NETWORK SERVICES"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S908", "The organisation will ensure that security mechanisms, service levels, and management requirements for all network services should be specified and included within network service agreements for services provided by in-house entities or outsourced to third parties."));

                AddH2Return(document, IL8NHelper._getstring(category, "S909", "[13.1.3] - SEGREGATION IN NETWORKS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S911", "All network architectures used to operate the information processing systems on behalf of the organisation should be designed to support the following minimum requirements:"));
                // The three segregation requirements a) to c) lead into an AddPara paragraph about
                // penetration testing of segmented networks.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S912", "a)	separate publish, \"DMZ\" and private security zones based on organisational role, risk, and operational impact on critical and non-critical business operations"),
                    IL8NHelper._getstring(category, "S913", "b)	bridging between separate security zones is prohibited"),
                    IL8NHelper._getstring(category, "S914", "c)	access between security zones will be controlled by a security control mechanism that denies all access by default unless explicitly authorised and approved by Information Security Officer (ISO)")
                });
                // This is a plain AddPara in a run of Return-form calls. It is followed directly
                // by the procedure, with no empty paragraph.
                AddPara(document, IL8NHelper._getstring(category, "S1293", "When segmentation is used to isolate the parts of the organisation's information processing system networks used to process, transmit, or store sensitive and/or confidential information from other networks, penetration test procedures are defined and performed to identify and resolve vulnerabilities."));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S916", "Define and perform penetration test procedures that will:"));
                // The two penetration-test aims are unlettered bullets built with
                // _getstringBullet.
                AddPara25sBullet(document, new List<string>()
                {
                    IL8NHelper._getstringBullet(category, "S1294", "	confirm that the segmentation methods are operational and effective"),
                    IL8NHelper._getstringBullet(category, "S1295", "	ensure that segmentation methods isolate all out-of-scope systems from in-scope systems")
                });

                AddBorderParagraphNoReturn(document, IL8NHelper._getstring(category, "S917", "[13.2] - INFORMATION TRANSFER"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S919", "The organisation will implement processes, controls, and monitoring to ensure that the security of information transferred within an organisation and any external entity is maintained in accordance with established security policy."));
                AddH2Return(document, IL8NHelper._getstring(category, "S920", "[13.2.1] - INFORMATION TRANSFER POLICIES AND PROCEDURES"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S922", "The organisation will put into place formal transfer policies, procedures, and controls to protect the transfer of information through the use of all types of communication facilities."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S923", "The organisation will strictly control the internal and external distribution of any kind of media containing organisation data through ensuring that our organisation:"));
                // The three media-distribution rules are bullets, each beginning with a tab. They
                // complete the lead-in sentence above ("our organisation:").
                AddPara25sBullet(document, new List<string>()
                {
                    IL8NHelper._getstringBullet(category, "S924", "	will classify the media based upon the sensitivity of the data stored on the media"),
                    IL8NHelper._getstringBullet(category, "S925", "	use a secure courier or other delivery method where the media is tracked"),
                    IL8NHelper._getstringBullet(category, "S926", "	management is fully aware that the media has been requested and management approves the distribution and/or moving of the media ")
                });
                // The procedure helper is passed an empty string as its body. The content of this
                // procedure is carried by the three bullets that follow.
                AddParaBoldNormalProcedureReturn(document, "");
                AddPara25sBullet(document, new List<string>()
                {
                    IL8NHelper._getstringBullet(category, "S928", "	Only transport the media externally using a secured courier or other delivery method whereby the media is accurately tracked."),
                    IL8NHelper._getstringBullet(category, "S929", "	Request and secure authorisation from the organisation's management before the media is distributed to an individual."),
                    IL8NHelper._getstringBullet(category, "S930", "	Ensure that the use of strong cryptography is employed to encrypt data stored on all electronic media in order to prevent malicious individuals from being able to view, alter, or use the data.")
                });
                // From 13.2.2 the method goes back to single AddPara25 and AddPara50 calls, each
                // followed by AddEmptyPara, not the list helpers used just above.
                AddH2Return(document, IL8NHelper._getstring(category, "S931", "[13.2.2] - AGREEMENTS ON INFORMATION TRANSFER"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S933", "The organisation will establish agreements between the organisation and third-parties detailing the requirements associated with the secure transfer of business information between the parties."));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S932", "The organisation will ensure that all agreements executed between the organisation and third-parties pertaining to information (data) transfer between both parties contain terms that include the following responsibilities and security practices:"));
                AddPara25(document, IL8NHelper._getstring(category, "S1296", "a)	specification and assignment of the organisation's and/or third-party entity's management responsibility that is to be undertaken during and after the information transfer including controlling and notification of information transmission, dispatch, and receipt confirmation"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1297", "b)	use of information transfer and data handling traceability and non-repudiation procedures "));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1298", "c)	definition of the method to be used to ensure that the organisation's information (data) is securely packaged and transferred between both parties in accordance with organisation information security policy including"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1299", "d)	escrow requirements and agreements"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1300", "e)	use of approved couriers"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1301", "f)	security incident responsibilities and liability assignments"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1302", "g)	security safeguards to be used before, during, and after the information transfer including"));
                AddEmptyPara(document);

                // Upper-case roman I. to III. under item g) are printed with AddPara50 one by one,
                // each followed by an empty paragraph.
                AddPara50(document, IL8NHelper._getstring(category, "S1303", "I.	use of secure media"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1304", "II.	special controls such as cryptography"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1305", "III.	access control procedures"));
                AddEmptyPara(document);

                // Item h) goes back to the 25 depth after the roman sub-items and closes the
                // agreement terms list.
                AddPara25(document, IL8NHelper._getstring(category, "S1306", "h)	chain of information custody before, during, and after the information transfer"));
                AddEmptyPara(document);

                // The annual audit of the transfer agreements log is stated in plain AddPara text.
                // An empty paragraph follows before 13.2.3.
                AddPara(document, IL8NHelper._getstring(category, "S1307", "A log will be kept recording all information transfer agreements between the organisation and third-parties .The log will be audited on an annual basis by the organisation using automated assessment and report generation tools that will include a process that includes an audit of agreements pertaining to information transfers between the organisation and third parties."));
                AddEmptyPara(document);

                AddH2Return(document, IL8NHelper._getstring(category, "S934", "[13.2.3] - ELECTRONIC MESSAGING"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S936", "The organisation will protect information communicated by electronic messaging to prevent unauthorised access, modification, or denial of service using information security best practices."));
                // Keys S937, S938, S940 and S941 used here for 13.2.3 are requested again under
                // 14.1.2.C. A translation change to any of them appears in both chapters.
                AddParaReturn(document, IL8NHelper._getstring(category, "S937", "The organisation recognises that sending any data via end-user messaging technologies that do not use strong encryption to protect data represents a security risk. The sending of unprotected sensitive and/or confidential information via end-user messaging technologies that are non-strong encrypted is prohibited."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S938", "In cases where sensitive and/or confidential information are to be sent via end-user messaging applications such as e-mail, instant messaging, and chat applications, these applications will be configured with strong encryption to protect sensitive and/or confidential information during transmission and storage."));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S940", "Maintain awareness among users within the organisation's information processing system on the prohibition of sending unprotected sensitive and/or confidential information via non-encrypted end-user messaging technologies.  "));
                AddParaReturn(document, IL8NHelper._getstring(category, "S941", "For users that have an authorised business requirement to transmit sensitive and/or confidential information via end-user messaging technologies, these users will be provided with end-user messaging technologies that employ strong encryption for use in transmitting sensitive and/or confidential information as authorised."));
                // The 13.2.3 training text (S943) differs from the 14.1.2.C training text (S980),
                // so the two can diverge.
                AddParaBoldNormalTrainingConsiderationsReturn(document, IL8NHelper._getstring(category, "S943", "Train users on the policy detailed above.  Train users that are authorised to send \"protected\" sensitive and/or confidential information via end-user technologies that employ strong encryption on how to use these messaging systems."));

                AddH2Return(document, IL8NHelper._getstring(category, "S944", "[13.2.4] - CONFIDENTIALITY OR NON-DISCLOSURE AGREEMENTS"));
                // The 13.2.4 policy has no procedure. It is the last content of A.13 before the
                // A.14 heading.
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S946", "The organisation will identify, periodically review, document, and establish information confidentiality and non-disclosure agreements between the organisation and third-parties consistent with a need to protect sensitive and confidential information."));

                #endregion

                // Chapter A.14 opens with AddH1Return, followed by the bordered clause [14.1].
                AddH1Return(document, IL8NHelper._getstring(category, "S947", "A.14 - SYSTEM ACQUISITION, DEVELOPMENT AND MAINTENANCE"));

                #region A.14 - System Acquisition, Development, and Maintenance - Section 14.1

                AddBorderParagraphNoReturn(document, IL8NHelper._getstring(category, "S948", "[14.1] - SYSTEM REQUIREMENTS OF INFORMATION SYSTEMS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S950", "The organisation will ensure that information security is an integral part of information processing systems throughout their lifecycle. Information systems include application infrastructure, vendor provided applications, organisation developed applications, and user-developed applications and information systems which provide services over the organisation's internal network or over public networks."));
                AddH2Return(document, IL8NHelper._getstring(category, "S951", "[14.1.1] - INFORMATION SECURITY REQUIREMENTS ANALYSIS AND SPECIFICATION"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S953", "The organisation will evaluate information security requirements when the organisation acquires new information systems or enhances existing information systems."));
                AddH2Return(document, IL8NHelper._getstring(category, "S954", "[14.1.2] - SECURING APPLICATION SERVICES ON PUBLIC NETWORKS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S956", "Information processing using applications and services that operate over public networks should be protected from unauthorised access, fraudulent activity, contract dispute, and unauthorised disclosure or modification of sensitive and/or confidential information."));
                AddH2Return(document, IL8NHelper._getstring(category, "S957", "[14.1.2.A] - ENCRYPT TRANSMISSION OF SENSITIVE AND/OR CONFIDENTIAL INFORMATION ACROSS OPEN, PUBLIC NETWORKS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S959", "All sensitive and/or confidential information transmitted across open, public networks is encrypted during transmission."));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S961", "Use automated software and reporting to validate that all configurations of system components are correctly configured to ensure that sensitive and/or confidential information is encrypted during transmission across open, public networks in compliance with the policy above."));

                AddH2Return(document, IL8NHelper._getstring(category, "S962", "[14.1.2.B] - USE STRONG CRYPTOGRAPHY AND SECURITY PROTOCOLS TO SAFEGUARD SENSITIVE AND/OR CONFIDENTIAL DATA DURING TRANSMISSION"));

                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S964", "Our organisation uses strong cryptography and security protocols, including but not limited to, SSL/TLS, IPSEC, SSH, and others to protect sensitive and/or confidential data during transmission over open, public networks.  Our configuration standards require that the strong cryptography implementation be used and that security protocols configurations will include the following:"));
                // The five protocol rules reuse keys S491 to S495 from 10.1.1A, built inline as
                // one list. Here they print through AddPara25s without empty paragraphs, not as
                // separate AddPara25 calls.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S491", "a)	only trusted keys and certificates are accepted"),
                    IL8NHelper._getstring(category, "S492", "b)	certificates are obtained from a recognised public certificate authority"),
                    IL8NHelper._getstring(category, "S493", "c)	the protocol in use only supports secure versions or configurations"),
                    IL8NHelper._getstring(category, "S494", "d)	the encryption strength is appropriate for the encryption methodology in use"),
                    IL8NHelper._getstring(category, "S495", "e)	for SSL/TLS implementations that SSL/TLS is enabled whenever sensitive and/or confidential information is transmitted or received - (including browser based implementations where HTTPS appears as the browser URL protocol)")
                });
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S971", "Our organisation will use automated software data collection and report analysis to identify and review all services implemented on systems and ensure that information processing system components' configurations adhere to the guidelines to safeguard sensitive and/or confidential information during transmission."));

                AddH2Return(document, IL8NHelper._getstring(category, "S972", "[14.1.2.C] - NEVER SEND UNPROTECTED SENSITIVE AND/OR CONFIDENTIAL INFORMATION BY END-USER MESSAGING TECHNOLOGIES"));
                // This reuses key S937 from 13.2.3 with slightly different English passed
                // alongside.
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S937", "The organisation recognises that sending any data via end-user messaging technologies that do not use strong encryption to protect data represents is a security risk.  The sending of unprotected sensitive and/or confidential information via end-user messaging technologies that are non-strong encrypted is prohibited.  "));
                AddParaReturn(document, IL8NHelper._getstring(category, "S938", "In cases where sensitive and/or confidential information are to be sent via end-user messaging applications such as e-mail, instant messaging, and chat applications, these applications will be configured with strong encryption to protect sensitive and/or confidential information during transmission and storage."));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S940", "Maintain awareness among users within the organisation's information processing system on the prohibition of sending unprotected sensitive and/or confidential information via non-encrypted end-user messaging technologies.  "));
                AddParaReturn(document, IL8NHelper._getstring(category, "S941", "For users that have an authorised business requirement to transmit sensitive and/or confidential information via end-user messaging technologies, these users will be provided with end-user messaging technologies that employ strong encryption for use in transmitting sensitive and/or confidential information as authorised."));
                AddParaBoldNormalTrainingConsiderationsReturn(document, IL8NHelper._getstring(category, "S980", "Train users on the policy detailed above.  Train users that are authorised to send \"protected\" sensitive and/or confidential information via end-user technologies that employ strong encryption on how to use these authorised for use end-user messaging systems"));

                AddH2Return(document, IL8NHelper._getstring(category, "S981", "[14.1.2.D] - PROTECT PUBLIC-FACING WEB APPLICATIONS AGAINST KNOWN ATTACKS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S983", "For public-facing web applications, our organisation will address new threats and vulnerabilities on an ongoing basis and ensure these applications are protected against known attacks by either of the following methods:"));
                // The web application rules nest twice. Item a) and item b) are each printed alone
                // with AddPara25Return, followed by their numbered sub-items. Items c) to e) then
                // come as one list.
                AddPara25Return(document, IL8NHelper._getstring(category, "S984", "a)	the organisation ensures that public-facing web applications are protected:"));
                AddPara50s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S985", "1.	against new threats"),
                    IL8NHelper._getstring(category, "S986", "2.	from vulnerabilities on an ongoing basis by reviewing public-facing web applications via automated application vulnerability security assessment tools")
                });
                AddPara25Return(document, IL8NHelper._getstring(category, "S987", "b)	the organisation performs these reviews either:"));
                // The two review timings print at the 50 depth under item b), which says
                // "either:".
                AddPara50s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S988", "1.	at least annually "),
                    IL8NHelper._getstring(category, "S989", "2.	after any system component or application changes")
                });
                // Items c) to e) finish the 14.1.2.D requirements at the 25 depth before the
                // procedure paragraph.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S990", "c)	a third-party organisation that specialises in application security is used to perform the review"),
                    IL8NHelper._getstring(category, "S991", "d)	all identified vulnerabilities are corrected"),
                    IL8NHelper._getstring(category, "S992", "e)	system component(s) and application(s) security is re-evaluated after corrections are applied")
                });
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S994", "The organisation will use automated software data collection and report analysis to identify and review all the public facing system components and applications to ensure that the appropriate vendor-provided patches are installed to protect information processing systems."));

                AddH2Return(document, IL8NHelper._getstring(category, "S995", "[14.1.3] - PROTECTING APPLICATION SERVICES TRANSACTIONS"));
                // The 14.1.3 policy closes section 14.1 with no procedure.
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S997", "Information processing using applications and services that operate over public networks should be protected to prevent incomplete information transmission, information mis-routing, unauthorised modification of messages, unauthorised information disclosure, and unauthorised message duplication or replay."));
                #endregion

                #region A.14 - System Acquisition, Development, and Maintenance - Section 14.2

                // The [14.2] clause is printed with AddH2Return, the heading form used for
                // three-part controls elsewhere, not with the bordered clause form.
                AddH2Return(document, IL8NHelper._getstring(category, "S1308", "[14.2] - SECURITY IN DEVELOPMENT AND SUPPORT PROCESSES"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1309", "The organisation will ensure that information security is designed and implemented within the development lifecycle of information systems."));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S1310", "The organisation will implement a series of security controls to ensure software development methods, change management, and program source code control are secure in compliance with industry best practice and the organisation's information security policy. The organisation will ensure:"));
                // The 14.2 procedure list goes back to single AddPara25 and AddPara50 calls with
                // empty paragraphs. Item a) is followed by roman sub-items I. to IV.
                AddPara25(document, IL8NHelper._getstring(category, "S1311", "a)	secure software development through the organisation Security Team's involvement in the:"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1312", "I.	security planning and implementation of the software development environment"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1313", "II.	software development methodology"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1314", "III.	establishing security coding guidelines, ongoing software security design reviews"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1315", "IV.	identification and repair of vulnerabilities"));
                AddEmptyPara(document);

                // Item b) resumes the lettered list at the 25 depth after the four roman
                // sub-items. Items b) to h) follow one per call.
                AddPara25(document, IL8NHelper._getstring(category, "S1316", "b)	secure system change control procedures consistent with information security policy"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1317", "c)	ongoing technical reviews of application and operating platform changes"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1318", "d)	restrictions on changes made to software packages"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1319", "e)	the establishment, documenting, maintenance, and application of secure engineering principles "));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1320", "f)	that a secure software development environment is built and maintained"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1321", "g)	that testing of security will be ongoing throughout the software development cycle"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1322", "h)	system acceptance testing processes that require organisation security requirements are tested, validated, and met before the software is accepted for implementation within the organisation's information processing system"));
                AddEmptyPara(document);

                // Test data [14.3] is also printed with AddH2Return. Its policy and procedure come
                // before four lettered safeguards.
                AddH2Return(document, IL8NHelper._getstring(category, "S1323", "[14.3] - TEST DATA"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1324", "The organisation will ensure the protection of data used for testing."));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S1325", "The organisation will implement the following safeguards in order to ensure the secure access and protection of test data and organisation data used in the testing process:"));

                AddPara25(document, IL8NHelper._getstring(category, "S1326", "a)	the secure access procedures utilised for operational and production information processing system applications as referenced within this information security policy will be applied to test systems and data"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1327", "b)	authorisation must be secured each time that operational information is copied to a test system or environment"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1328", "c)	operational information will be erased from the test system or environment after its authorised use in testing is complete"));
                AddEmptyPara(document);

                // Item d) is the last 14.3 safeguard. The blank line before AddEmptyPara has no
                // effect on output; only the calls themselves add content.
                AddPara25(document, IL8NHelper._getstring(category, "S1329", "d)	all authorisations and use of operational information in the testing process will be logged"));

                AddEmptyPara(document);
                #endregion


                // Chapter A.15 opens the supplier sections. Its first bordered clause [15.1] comes
                // next.
                AddH1Return(document, IL8NHelper._getstring(category, "S998", "A.15 - SUPPLIERS RELATIONSHIPS"));

                #region A.15 - Supplier Relationships - Section 15.1

                AddBorderParagraphNoReturn(document, IL8NHelper._getstring(category, "S999", "[15.1] - INFORMATION SECURITY IN SUPPLIER RELATIONSHIPS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1001", "The organisation will design and implement processes, controls, and monitoring to ensure that assets that are accessed by, communicated to or managed by third-party suppliers and service providers are protected."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1002", "[15.1.1] - INFORMATION SECURITY POLICY FOR SUPPLIER RELATIONSHIPS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1004", "The organisation will define, document, and secure agreements with third - party suppliers and service providers that specify information security management requirements to be used by the third - party suppliers and service providers to mitigate risks when suppliers access the organisation's assets and equipment."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1005", "The organisation maintains and implements policies and procedures to manage third-party suppliers and service providers with whom sensitive and/or confidential information is shared, or that could affect the security of sensitive and/or confidential information by the supplier's or third party's access to the organisation's information processing system."));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S1007", "The following policies and procedures are applied to suppliers and service providers:"));
                // The first three supplier bullets come through AddPara25sBullet. The fourth is
                // built by hand below because part of its text needs separate formatting.
                AddPara25sBullet(document, new List<string>()
                {
                    IL8NHelper._getstringBullet(category, "S1008", "	document the supplier or service provider's business entity information in a master list of service providers"),
                    IL8NHelper._getstringBullet(category, "S1009", "	ensure that any written agreements executed with an organisation supplier or service provider includes an acknowledgement by the supplier or service provider that they are responsible for the security of sensitive data that service providers possess, store, process or transmit on behalf of the organisation"),
                    IL8NHelper._getstringBullet(category, "S1010", "	perform proper due diligence upon the supplier or service provider prior to engaging the service provider")
                });
                // This paragraph is built by hand because its text has three runs with different
                // formatting: the bullet text, the appendix title and a closing phrase.
                // Indentation is created before the left indent of 360 is set, because Left is set
                // on that object.
                Paragraph par3522 = new Paragraph();
                par3522.Indentation = new Indentation();
                par3522.Indentation.Left = 360;
                // The bullet glyph run from GetBulletRun is added first, so it comes before the
                // text runs added below.
                par3522.Add(OfficeWordAPIUtil.GetBulletRun());
                // The bullet text comes from _getstringBullet and starts with a tab, like the
                // strings passed to AddPara25sBullet. It ends with a space so the appendix title
                // follows without running into it.
                Run bulletstr3522_1 = new Run(IL8NHelper._getstringBullet(category, "S1011", "	monitor the supplier or service provider's compliance with this security policy and the policies in "));
                // The appendix title is built through CreateRun with three boolean flags, unlike
                // the plain Run objects on either side. Its formatting therefore comes from that
                // helper alone.
                Run text3522 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S1012", "Appendix A - GDPR Policies and Procedures"), true, false, true);
                // The closing phrase starts with a space so it reads on from the appendix title in
                // the same line.
                Run oldstr3522 = new Run(IL8NHelper._getstring(category, "S1013", " on an annual basis"));
                // Runs appear in the order they are added. Bullet, text, title and closing phrase
                // must be added in this order for the sentence to read correctly.
                par3522.Add(bulletstr3522_1);
                par3522.Add(text3522);
                par3522.Add(oldstr3522);

                // The paragraph is appended straight to document.Body at its current end, so it
                // appears after the three bullets above and before the empty paragraph below.
                document.Body.Add(par3522);

                AddEmptyPara(document);

                // The last 15.1.1 bullet is printed on its own through AddPara25BulletReturn,
                // after the hand-built paragraph.
                AddPara25BulletReturn(document, IL8NHelper._getstringBullet(category, "S1014", "	document which information processing system and sensitive data security requirements are managed by each supplier or service provider and which are managed by our organisation."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1015", "[15.1.2] - ADDRESSING SECURITY WITHIN SUPPLIER AGREEMENTS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1017", "The organisation will establish information security requirements that should be agreed upon with each third-party supplier or service provider that may be granted access, process, store, communicate, or provide IT system components for the organisation's information processing system."));
                // The 15.1.2 procedure (S1019) repeats the wording of the second 15.1.1 bullet
                // (S1009) under its own key.
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S1019", "Ensure that any written agreements executed with an organisation supplier or service provider includes an acknowledgement by the supplier or service provider that they are responsible for the security of sensitive data that service providers possess, store, process or transmit on behalf of the organisation."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1020", "[15.1.3] - INFORMATION AND COMMUNICATION TECHNOLOGY SUPPLY CHAIN"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1022", "The organisation will ensure that agreements with third-party suppliers and service providers include requirements specified to address the information security results present within the communications technology services and product supply chain."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1330", "[15.1.4] - ENGAGING NEW THIRD-PARTY SUPPLIERS AND SERVICE PROVIDERS OF IT SERVICES AND DUE DILIGENCE"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1331", "The organisation has an established process used for engaging third-party suppliers and service providers of IT services that includes proper due diligence. After due diligence is performed, the organisation completes a risk assessment prior to engaging a third party and/or service provider entity."));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S1332", "Upon identifying a third-party supplier and/or service provider to address an organisation's information processing system requirement the organisation's Security Team will:"));
                // The due-diligence steps in 15.1.4 use single AddPara25 calls. Item a) has seven
                // roman sub-items at the 50 depth, each followed by an empty paragraph.
                AddPara25(document, IL8NHelper._getstring(category, "S1333", "a)	Request access to the third-party supplier's and/or service provider's written information security program - the organisation's Security Team will ask questions that cover the following areas:"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1334", "I.	firewalls"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1335", "II.	intrusion detection systems and procedures"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1336", "III.	physical and logical access controls"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1337", "IV.	monitoring system"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1338", "V.	incident response plan"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1339", "VI.	personnel background checks"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1340", "VII.	frequency of network vulnerability scanning and penetration testing"));
                AddEmptyPara(document);

                // Items b) to g) follow the roman list back at the 25 depth. Each is written as a
                // title, a dash and an explanation inside one string.
                AddPara25(document, IL8NHelper._getstring(category, "S1341", "b)	Require a Network Architecture Survey - the third-party supplier and/or service provider must complete a questionnaire that requests specific information about its network architecture."));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1342", "c)	Investigate Service Provider Breach Response History - the Security Team will ask the third-party supplier and/or service provider to disclose past system breaches and their responses to the breaches, lessons learned, and about the breach's impact on data security and IT environment performance."));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1343", "d)	Validate the service provider's compliance with ISO 27001 "));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1344", "e)	Conduct an onsite visit - in the case where the third-party supplier and/or service provider may access or store significant amounts of organisation sensitive and/or confidential information, an on-site visit to the third-party supplier's and/or service provider's data processing centre will be performed to validate security measures that meet the ISO 27001 standard are in fact in place."));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1345", "f)	Review of the company's financial statements and business continuity plan - for critical third parties the organisation should review audited financial statements and the third-party supplier's and/or service provider's business continuity plan."));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1346", "g)	Perform a Risk Management Assessment in compliance with ISO 27001 guidance."));
                AddEmptyPara(document);

                // Key S1333 is requested a second time here. So the a) item about the written
                // security program appears again after g), with the same wording.
                AddPara25(document, IL8NHelper._getstring(category, "S1333", "a)	Request access to the third-party supplier's and/or service provider's written information security program - the organisation's Security Team will ask questions that cover the following areas:"));
                AddEmptyPara(document);

                AddH2Return(document, IL8NHelper._getstring(category, "S1347", "[15.1.5] - MAINTAIN A PROGRAM TO MONITOR THIRD-PARTY SUPPLIERS AND SERVICE PROVIDERS' INFORMATION SECURITY POLICY COMPLIANCE STATUS AT LEAST ANNUALLY"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1348", "Within Supplier Agreements, third-party suppliers and/or service providers agree that their business entity will implement the necessary safeguards outlined in the organisation's information security policy to protect organisation sensitive and/or confidential data."));

                // The 15.1.5 compliance review starts with item a) and its four roman sub-items,
                // then goes on with b) to d).
                AddPara25(document, IL8NHelper._getstring(category, "S1349", "a)	The organisation will perform an information security policy compliance review of all third-party supplier and/or services provider entities that provide services to our organisation whereby the services provided:"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1350", "I.	store sensitive and/or confidential data"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1351", "II.	transmit sensitive and/or confidential data"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1352", "III.	process sensitive and/or confidential data"));
                AddEmptyPara(document);

                AddPara50(document, IL8NHelper._getstring(category, "S1353", "IV.	perform scans and penetration testing services of our organisation's information processing system"));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1354", "b)	Enable our organisation to comply with information security policy and regulatory requirements compliance policies, standards, and guidelines associated with the requirements set forth in the appendix or appendices associated with this information security policy."));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1355", "c)	The review of third-party supplier or service provider compliance with information security policy occurs annually."));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1356", "d)	Within the Supplier and Service Provider Agreements executed with third-party and service provider entities, terms are clearly stated within the agreement whereby our organisation has access to all information security policy compliance testing documentation held by the third-party supplier or service provider that is relevant to the services provided to our organisation."));
                AddEmptyPara(document);

                // The procedure helper is again passed an empty string as its body. The lettered
                // steps a) to f) that follow carry the procedure content.
                AddParaBoldNormalProcedureReturn(document, "");
                AddPara25(document, IL8NHelper._getstring(category, "S1357", "a)	Perform an annual review of the information security policy and data protection requirements that must be met by our organisation and the business entities of our third-party supplier and/or service providers."));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1358", "b)	Develop an information security policy compliance review specific to each third-party supplier and/or service provider based on the services provided to the organisation."));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1359", "c)	Review each third-party supplier's and/or service provider's information security policy compliance audit reports, internal/external vulnerability scanning/rescanning reports, penetration testing reports, and any other reports that are relevant to the information security policy requirements compliance that must be met to comply with the organisation's specific requirements."));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1360", "d)	Review any change management documentation associated with significant changes to the system components operated by the third-party supplier and/or service provider that are used to provide information processing system, software application, network management, or communications services to our organisation."));
                AddEmptyPara(document);

                AddPara25(document, IL8NHelper._getstring(category, "S1361", "e)	Ensure that any deficiencies identified in the third-party supplier's and/or service provider's ability to comply with this information security policy are immediately brought to the attention of the organisation's Information Security Officer (ISO) for risk assessment and remediation."));
                AddEmptyPara(document);

                // Item f) names the report that goes to the Information Security Officer and the
                // Data Protection Officer, and closes 15.1.5.
                AddPara25(document, IL8NHelper._getstring(category, "S1362", "f)	Document and record the third-party supplier and/or service provider's information security policy compliance review performed by the organisation and submit a Report of Service Provider Compliance to our organisation's Information Security Officer (ISO) and Data Protection Officer (DPO)."));
                AddEmptyPara(document);

                AddBorderParagraphNoReturn(document, IL8NHelper._getstring(category, "S1023", "[15.2] - SUPPLIER SERVICE DELIVERY MANAGEMENT"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1025", "The organisation will specify and maintain an agreed level of information security and service delivery by the third-party supplier or service provider as specified within supplier agreements."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1026", "[15.2.1] - MONITORING AND REVIEW OF SUPPLIER SERVICES"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1028", "The organisation will regularly monitor and review third-party suppliers and audit these suppliers or service providers to ensure that they are adhering to the agreed upon information security requirements."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1029", "The organisation maintains a list of all suppliers and service providers used to store or process organisation data."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1030", "Upon securing a business relationship with a support and/or service provider the organisation will:"));
                // The three supplier-list duties are bullets. The last one requires the master
                // list to be updated whenever the relationship or the services change.
                AddPara25sBullet(document, new List<string>()
                {
                    IL8NHelper._getstringBullet(category, "S1031", "	document the nature of the business relationship and the services provided by the supplier or service provider"),
                    IL8NHelper._getstringBullet(category, "S1032", "	document the supplier or service provider's business details in a master list of service providers that interact with, store or transmit organisation data"),
                    IL8NHelper._getstringBullet(category, "S1033", "	update the supplier or service provider's information contained within the list when the business relationship changes or when the services provided to our organisation by the supplier or service provider change in any way")
                });
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S1035", "The organisation will use automated software data collection and report analysis to identify supplier and service providers that are linked to the organisation's information processing system."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1036", "[15.2.2] - MANAGING CHANGES TO SUPPLIER SERVICES"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1038", "The organisation will manage changes to the provisioning of third-party supplied services to take into consideration the criticality of the business information, systems, and processes impacted by the changes along with an assessment of risks associated with changes in services or services supplier."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1039", "The organisation will update the supplier or service provider's information contained within the list when the business relationship changes or when the services provided to the organisation by the supplier or service provider change in any way."));
                // Key S1035 is requested again for 15.2.2, so both supplier controls print the
                // same procedure.
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S1035", "The organisation will use automated software data collection and report analysis to identify supplier and service providers that are linked to the organisation's information processing system."));

                #endregion

                // Chapter A.16 opens with a chapter-level policy before its bordered clause. This
                // order matches the start of A.11, not A.12 to A.15.
                AddH1Return(document, IL8NHelper._getstring(category, "S1042", "A.16 - INFORMATION SECURITY INCIDENT MANAGEMENT"));

                #region A.16 - Information Security Incident Management - Section 16.1

                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1044", "The organisation will implement the necessary procedures, controls, and monitoring to effectively respond to and mitigate security incidents."));
                AddBorderParagraphNoReturn(document, IL8NHelper._getstring(category, "S1045", "[A.16.1] - MANAGEMENT OF INFORMATION SECURITY INCIDENTS AND IMPROVEMENTS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1047", "The organisation will ensure procedures associated with the management of security incidents rely upon a consistent and effective approach to the management of security incidents. These procedures will include:"));

                // Two lettered items, a) and b), list the incident communication themes. The extra
                // indentation of this literal has no effect on output.
                AddPara25s(document, new List<string>()
                        {
                        IL8NHelper._getstring(category, "S1048", "a)	Security event communication"),
                        IL8NHelper._getstring(category, "S1049", "b)	Communication on weaknesses")
                        });

                AddParaReturn(document, IL8NHelper._getstring(category, "S1050", "The organisation will maintain an Information Security Incident management system where the organisation will execute the following policy and procedures in this security policy."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1051", "[16.1.1] - RESPONSIBILITIES AND PROCEDURES"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1053", "The organisation will establish a Security Incident Response Team (SIRT). The SIRT members will be selected based on their position within business operations and their capabilities. "));
                // This paragraph is built by hand so that the appendix title can be underlined
                // inside the sentence. It has no indentation or bullet, so it prints at the normal
                // paragraph position.
                Paragraph par35471 = new Paragraph();
                // The opening run ends with "defined in " and a trailing space, so the appendix
                // title joins the sentence directly.
                Run text35472 = new Run(IL8NHelper._getstring(category, "S1054", "The organisation will designate an information security \"Incident Point of Contact\" (IPOC) to manage and report status of the organisation's response to the security incident and the incident's impact upon ongoing business operations to the Information Security Officer (ISO) and Data Protection Officer defined in "));
                Run text35473 = new Run(IL8NHelper._getstring(category, "S1055", "Appendix A - GDPR Policies and Procedures"));
                // The title run's Bold is set to ExtendedBoolean.False and a single underline is
                // added. This formatting applies only to this run, not to the runs on either side.
                text35473.Bold = ExtendedBoolean.False;
                text35473.Underline = new Underline(UnderlinePattern.Single);
                // The full stop is a literal "." and not a localised string, so it is the same in
                // every language.
                Run text35474 = new Run(".");
                par35471.Add(text35472);
                par35471.Add(text35473);
                par35471.Add(text35474);

                // The paragraph is appended to the body directly, and AddEmptyPara adds the
                // spacing that a Return-form helper would otherwise follow with.
                document.Body.Add(par35471);
                AddEmptyPara(document);

                AddParaReturn(document, IL8NHelper._getstring(category, "S1056", "The IPOC will be the central communications role within the organisation with regards to all matters pertaining to the security incident."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1057", "The IPOC will have responsibility for response escalations, actions, and authority for the administrative oversight of the organisation's information processing systems."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1058", "[16.1.1.A] -SECURITY INCIDENT RESPONSE"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1060", "The Information Security Officer (ISO) is responsible for establishing, documenting, distributing, and maintaining security incident response and escalation procedures."));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S1062", "The Information Security Officer (ISO) will inform and educate the Security Team on the policies and procedures to facilitate the timely and effective handling of all security incidents responses."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1063", "[16.1.1.B] - RESPONSE TO A SYSTEM BREACH"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1065", "The organisation has developed an incident response plan that is activated in the event of a system breach."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1066", "Our incident response plan includes:"));
                // The incident response plan contents are lettered a) to g). Item g) refers to
                // agency guidelines in the string text only.
                AddPara25s(document, new List<string>()
                {
                     IL8NHelper._getstring(category, "S1067", "a)	documented roles, responsibilities, and communication and contact strategies in the event of a compromise including notification of relevant third parties and applicable government agencies, at a minimum"),
                     IL8NHelper._getstring(category, "S1068", "b)	specific incident response procedures"),
                     IL8NHelper._getstring(category, "S1069", "c)	business recovery and continuity procedures"),
                     IL8NHelper._getstring(category, "S1070", "d)	data back-up processes"),
                     IL8NHelper._getstring(category, "S1071", "e)	analysis of legal requirements for reporting compromises"),
                     IL8NHelper._getstring(category, "S1072", "f)	coverage and responses of all critical information system processing system components"),
                     IL8NHelper._getstring(category, "S1073", "g)	reference or inclusion of incident response procedures from Federal, State, or Local agency regulatory guidelines that pertains to sensitive data and/or confidential information processed by the organisation")
                });
                AddParaReturn(document, IL8NHelper._getstring(category, "S1074", "Our incident response plan is tested annually."));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S1076", "The incident response plan is disseminated:"));

                // The three dissemination targets a) to c) belong to the procedure heading just
                // above, which ends with "disseminated:".
                AddPara25s(document, new List<string>()
                        {
                            IL8NHelper._getstring(category, "S1077", "a)	throughout the organisation to ensure that all roles, responsibilities, and communication/contact strategies are clearly communicated to information system Security Team members and understood"),
                            IL8NHelper._getstring(category, "S1078", "b)	to the business organisation's officers so that they understand their roles and responsibilities"),
                            IL8NHelper._getstring(category, "S1079", "c)	to third-party supplier and/or service provider entities with which the organisation is engaged so that they understand their roles and responsibilities")
                        });
                AddParaReturn(document, IL8NHelper._getstring(category, "S1080", "Upon execution of the plan in response to a system breach:"));

                // The five post-breach duties a) to e) are the last list of 16.1.1.B. No procedure
                // follows them.
                AddPara25s(document, new List<string>()
                        {
                        IL8NHelper._getstring(category, "S1081", "a)	all response actions are assigned to individual personnel, the Information Security Officer (ISO), the Data Protection Officer (DPO), third-party suppliers and service providers, or the organisation's management team"),
                        IL8NHelper._getstring(category, "S1082", "b)	all response procedures and actions undertaken by internal personnel are logged and the results are documented"),
                        IL8NHelper._getstring(category, "S1083", "c)	all response procedures and actions undertaken by suppliers and service providers are logged and the results are documented"),
                        IL8NHelper._getstring(category, "S1084", "d)	notifications, discussions, and any other communications with third-party suppliers and service providers are documented"),
                        IL8NHelper._getstring(category, "S1085", "e)	a written confirmation that all data backed-up either on internal system components or on systems at supplier or service provider data centres has taken place in accordance with the processes defined within the incident response plan ")
                        });

                AddH2Return(document, IL8NHelper._getstring(category, "S1086", "[16.1.2] - REPORTING INFORMATION SECURITY EVENTS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1088", "Information security events should be reported using the security incident reporting process defined within the operational procedures."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1089", "[16.1.2.A] - DATA BREACH AND DISCLOSURE"));
                // The 16.1.2.A policy is built by hand from four runs because it contains an
                // underlined appendix title. The label run uses key S21, the same "Policy: " entry
                // that AddParaBoldNormal receives.
                Paragraph par35671 = new Paragraph();
                Run text35672 = new Run(IL8NHelper._getstring(category, "S21", "Policy: "));
                // The label run's Bold is set to ExtendedBoolean.False here, so this label's
                // weight comes from this line and not from a policy helper.
                text35672.Bold = ExtendedBoolean.False;
                Run text35673 = new Run(IL8NHelper._getstring(category, "S1091", "Any employee or third-party user of the information processing system that discovers a breach of the information security controls defined through this document which results in the disclosure of unencrypted \"personal data\" about persons consistent with definition of \"personal data\" as set forth in "));
                // The appendix title here comes from key S263, while the same English title uses
                // S1055 and S1012 in the other hand-built paragraphs. Each can be translated
                // separately.
                Run text35674 = new Run(IL8NHelper._getstring(category, "S263", "Appendix A - GDPR Policies and Procedures"));
                text35674.Bold = ExtendedBoolean.False;
                text35674.Underline = new Underline(UnderlinePattern.Single);
                // The closing run starts with a space and ends with a colon, leading into the two
                // notification sections below.
                Run text35675 = new Run(IL8NHelper._getstring(category, "S1093", " to unauthorised third parties must provide notice based on the guidelines set forth below:"));
                par35671.Add(text35672);
                par35671.Add(text35673);
                par35671.Add(text35674);
                par35671.Add(text35675);
                // The four runs are added in reading order and the paragraph is appended at the
                // body's current end.
                document.Body.Add(par35671);

                AddEmptyPara(document);

                // The two notification sub-headings have no clause number and use AddH2Return, so
                // they appear at the same level as numbered controls.
                AddH2Return(document, IL8NHelper._getstring(category, "S1094", "NOTIFICATION OF SUPERVISORY AUTHORITY"));
                // The 72-hour notification rule and the reference to Article 55 are printed text
                // from key S1095. No time rule is enforced by this code.
                AddParaReturn(document, IL8NHelper._getstring(category, "S1095", "In the case of a personal data breach, the organisation will without undue delay and, where feasible, not later than 72 hours after having become aware of it, notify the personal data breach to the supervisory authority competent in accordance with General Data Protection Regulation (GDPR) Article 55, unless the personal data breach is unlikely to result in a risk to the rights and freedoms of natural persons. Where the notification to the supervisory authority is not made within 72 hours, it shall be accompanied by reasons for the delay. "));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1096", "If the organisation acts as a processor for a controller, the organisation will notify the controller without undue delay after becoming aware of a personal data breach. "));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1097", "The notification will contain information which:"));
                // The four required notification contents, a) to d), come between the lead-in at
                // 1328 and the phased-delivery sentence at 1336.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S1098", "a)	describes the nature of the personal data breach including where possible, the categories and approximate number of data subjects concerned and the categories and approximate number of personal data records concerned"),
                    IL8NHelper._getstring(category, "S1099", "b)	communicates the name and contact details of the data protection officer or other contact point where more information can be obtained"),
                    IL8NHelper._getstring(category, "S1100", "c)	describes the likely consequences of the personal data breach"),
                    IL8NHelper._getstring(category, "S1101", "d)	describes the measures taken or proposed to be taken by the controller to address the personal data breach, including, where appropriate, measures to mitigate its possible adverse effects")
                });
                AddParaReturn(document, IL8NHelper._getstring(category, "S1102", "Where, and in so far as, it is not possible to provide the information at the same time, the information may be provided in phases without undue further delay. "));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1103", "The organisation will document any personal data breaches, comprising the facts relating to the personal data breach, its effects and the remedial action taken. That documentation shall enable the supervisory authority to verify compliance with the General Data Protection Regulation (GDPR) Article 55."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1104", "NOTIFICATION OF DATA SUBJECT"));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1105", "When the personal data breach is likely to result in a high risk to the rights and freedoms of natural persons of the European Union, the organisation will communicate the personal data breach to the data subject without undue delay.  In the event the individual notification would result in disproportionate effort, the organisation will instead provide a public communication or similar measure whereby the data subjects are informed in an equally effective manner."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1106", "[16.1.3] - REPORTING INFORMATION SECURITY WEAKNESSES"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1108", "The organisation requires that employees and third parties using the information processing system and services are required to document and report any observed or suspected security weaknesses in systems and facilities. "));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S1110", "Security weaknesses identified by employees and third parties are to be reported to their immediate supervisor within the organisation and to the organisation's Information Security Officer (ISO)."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1111", "[16.1.4] - ASSESSMENT OF DECISION ON INFORMATION SECURITY EVENTS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1113", "Information security events should be assessed and a determination made on whether to classify the event as an incident per the guidelines set forth in these policies and procedures and the Incident Response plan contained within the organisation's operational procedures."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1114", "[16.1.5] - RESPONSE TO INFORMATION SECURITY INCIDENTS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1116", "The organisation will ensure that information security incidents will be managed in accordance with applicable security incident response procedures contained within the organisation's operational procedures."));
                // Key S1060 is requested again here. It was first used for the 16.1.1.A policy,
                // now as plain text under 16.1.5.
                AddParaReturn(document, IL8NHelper._getstring(category, "S1060", "The Information Security Officer (ISO) is responsible for the establishing, documenting, distributing, and maintaining security incident response and escalation procedures."));
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S1119", "The Information Security Officer (ISO) will inform and educate the organisation's Information Security Team on the policies and procedures designed to facilitate the timely and effective handling of all security incidents responses."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1120", "[16.1.6] - LEARNING FROM INFORMATION SECURITY INCIDENTS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1122", "The organisation will use knowledge gained from analysing and resolving information security related security incidents to reduce the possibility of future incidents occurring."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1123", "[16.1.7] - COLLECTION OF EVIDENCE"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1125", "The organisation will define and implement procedures for the collection of evidence. Procedures implemented will include processes used to identify, collect, acquire, and preserve evidence."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1126", "Processes take into consideration the need to:"));

                // The seven evidence considerations a) to g) are the last list of A.16 and close
                // the chapter.
                AddPara25s(document, new List<string>()
                        {
                        IL8NHelper._getstring(category, "S1127", "a)	establish a change of custody"),
                        IL8NHelper._getstring(category, "S1128", "b)	ensure the safety of the evidence"),
                        IL8NHelper._getstring(category, "S1129", "c)	ensure the safety of personnel"),
                        IL8NHelper._getstring(category, "S1130", "d)	impact of roles and responsibilities of personnel involved"),
                        IL8NHelper._getstring(category, "S1131", "e)	competency and skillset held by personnel"),
                        IL8NHelper._getstring(category, "S1132", "f)	documentation"),
                        IL8NHelper._getstring(category, "S1133", "g)	evidence briefing requirements")
                        });

                #endregion

                // Chapter A.17 opens with AddH1Return. The English text passed for key S1134 ends
                // in a space, which is part of the heading string.
                AddH1Return(document, IL8NHelper._getstring(category, "S1134", "A.17 - INFORMATION SECURITY ASPECTS OF BUSINESS CONTINUITY MANAGEMENT "));

                #region A.17 - Information Security Aspects of Business Continuity Management - Section 17.1

                AddBorderParagraphNoReturn(document, IL8NHelper._getstring(category, "S1135", "[17.1] - INFORMATION SECURITY CONTINUITY"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1137", "The organisation will embed information security continuity within the organisation's business continuity management system."));
                AddH2Return(document, IL8NHelper._getstring(category, "S1138", "[17.1.1] - PLANNING INFORMATION SECURITY CONTINUITY"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1140", "The organisation will determine the organisation's requirements for information processing systems security and security management that should be undertaken during a crisis or disaster."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1141", "During adverse conditions, the organisation's information security management practices will be consistent with practices undertaken during normal operational conditions."));
                AddH2Return(document, IL8NHelper._getstring(category, "S1142", "[17.1.2] - IDENTIFICATION OF CRITICAL INFORMATION PROCESSING SYSTEMS AND DATA"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1144", "Assess the relative criticality of specific applications and data in support of other contingency plan components. The organisation will assess the \"critical\" areas of the business, which would include: "));
                // The three critical areas are bullets completing the 17.1.2 policy lead-in, which
                // ends with "would include: ".
                AddPara25sBullet(document, new List<string>()
                {
                    IL8NHelper._getstringBullet(category, "S1145", "	Critical business functions"),
                    IL8NHelper._getstringBullet(category, "S1146", "	Critical infrastructure"),
                    IL8NHelper._getstringBullet(category, "S1147", "	Critical sensitive and/or confidential information or records")
                });
                AddParaReturn(document, IL8NHelper._getstring(category, "S1148", "The specific components of applications and data criticality analysis must include:"));
                // The seven analysis components are bullets. Each is a full sentence ending in a
                // full stop, unlike the short noun-phrase bullets just above.
                AddPara25sBullet(document, new List<string>()
                {
                    IL8NHelper._getstringBullet(category, "S1149", "	Network architecture diagrams and system flowcharts that show current structure, equipment addresses, communication providers, hosted services, and system interdependencies."),
                    IL8NHelper._getstringBullet(category, "S1150", "	Identification and analysis of critical business processes surrounding sensitive and/or confidential information."),
                    IL8NHelper._getstringBullet(category, "S1151", "	Identification and analysis of key applications and systems used to support critical business processes."),
                    IL8NHelper._getstringBullet(category, "S1152", "	A prioritised list of key applications and systems and their recovery time objectives."),
                    IL8NHelper._getstringBullet(category, "S1153", "	Documented results of an analysis of the internal and external interfaces with key applications and systems."),
                    IL8NHelper._getstringBullet(category, "S1154", "	Adequate redundancies within the network infrastructure to reduce or eliminate single points of failure."),
                    IL8NHelper._getstringBullet(category, "S1155", "	Mitigating controls or work-arounds in place and tested for single points of failure that cannot be eliminated.")
                });

                // The 17.1.2 procedure and the training paragraph after it both concern where
                // sensitive data is stored. They follow the two bullet lists.
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S1157", "The organisation will use automated software data collection and report analysis to identify all locations of sensitive and/or confidential information outside of authorised cloud-based systems, including local PC's, servers, and portable devices."));
                AddParaBoldNormalTrainingConsiderationsReturn(document, IL8NHelper._getstring(category, "S1158", "End users and third-party users of the information processing system should be trained to always store sensitive and/or confidential information on secured servers, not local workstations or unencrypted portable devices."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1159", "[17.1.3] - IMPLEMENTING INFORMATION SECURITY CONTINUITY"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1161", "The organisation will define, document, implement, and maintain processes, procedures, and controls to ensure the required level of continuity for information security during an adverse situation."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1162", "[17.1.4] - VERIFY, REVIEW AND EVALUATE INFORMATION SECURITY CONTINUITY"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1164", "The organisation will periodically review and verify that information processing system security continuity controls are valid and effective during adverse situations and events."));

                // Clause [17.2] on redundancies follows the border-then-policy pattern and has one
                // control, 17.2.1.
                AddBorderParagraphNoReturn(document, IL8NHelper._getstring(category, "S1165", "[17.2] - REDUNDANCIES"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1167", "The organisation will implement redundancies necessary to ensure availability of information processing facilities."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1168", "[17.2.1] - AVAILABILITY OF INFORMATION PROCESSING FACILITIES"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1170", "The organisation will implement information processing facilities and systems redundancy necessary to meet system availability requirements."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1171", "The implementation of redundancies necessary to ensure information processing system availability can introduce risks to security and integrity of sensitive and/or confidential information and information systems."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1172", "The organisation's management must determine the availability requirements that must be met by the information processing system. In cases where information processing system availability cannot be guaranteed, redundant components, architectures, and fail over processes must be considered."));
                // The redundancy testing procedure closes A.17 before the A.18 heading.
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S1174", "Testing of any information processing system redundancy mechanisms, processes, and components should be tested periodically to verify operation and availability when necessary."));

                #endregion

                // Chapter A.18 is the last chapter written before the document is saved.
                AddH1Return(document, IL8NHelper._getstring(category, "S1175", "A.18 - COMPLIANCE"));

                #region A.18 - Compliance - Section 18.1

                AddBorderParagraphNoReturn(document, IL8NHelper._getstring(category, "S1176", "[18.1] - COMPLIANCE WITH LEGAL AND CONTRACTUAL REQUIREMENTS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1178", "The organisation will establish, implement, and monitor procedures and controls necessary to avoid breaches of legal, statutory, regulatory, and contractual obligations related to information security and any other security requirements."));
                AddH2Return(document, IL8NHelper._getstring(category, "S1179", "[18.1.1] - APPLICABLE LEGISLATION"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1181", "The organisation will identify and list all legislative statutory, regulatory and contractual requirements that must be met by the organisation's information security safeguards."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1182", "The organisation will explicitly identify, document, and keep up to date the policies, procedures, and compliance monitoring methods used to meet legislative, statutory, regulatory, and contractual requirements for each information processing system and the organisation."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1183", "The identified associated policies and procedures used to achieve compliance with regulatory requirements are defined in the Appendix or Appendices included with this Information Security Policy."));
                // The appendix heading uses AddH2Return inside control 18.1.1. It appears at the
                // same level as the numbered controls around it, before 18.1.2.
                AddH2Return(document, IL8NHelper._getstring(category, "S1184", "APPENDIX A - EUROPEAN UNION GENERAL DATA PROTECTION REGULATION (EU GDPR)"));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1185", "European Union (EU) General Data Protection Regulation (GDPR) relates to the protection of natural persons with regards to the processing of personal data."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1186", "EU GDPR is designed to protect the fundamental rights of natural persons with regards to their right to protection of personal data."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1187", "The organisation is committed to the protection of such data and allowing for the free movement of data within the European Union."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1188", "The organisation will adhere to the principles setup in EU GDPR and establish adequate controls to ensure the protection of data. For details about controls, reference Appendix A."));
                // The Article 31 cooperation statement ends the appendix text. The next call
                // returns to numbered controls with 18.1.2.
                AddParaReturn(document, IL8NHelper._getstring(category, "S1189", "As required by Article 31 of EU GDPR, the organisation will cooperate, on request, with the supervisory authority in the performance of its tasks. "));
                AddH2Return(document, IL8NHelper._getstring(category, "S1190", "[18.1.2] - INTELLECTUAL PROPERTY RIGHTS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1192", "The organisation will establish and implement procedures designed to ensure compliance with legislative, statutory, regulatory, and contractual requirements pertaining to intellectual property rights and the use of proprietary computer software products."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1193", "[18.1.3] - PROTECTION OF RECORDS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1195", "The organisation will establish and implement procedures to protect records from loss, destruction, falsification, unauthorised access, and unauthorised release using measures that are in accordance with legislative statutory, regulatory, contractual, and business requirements."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1196", "[18.1.4] - PRIVACY AND PROTECTION OF PERSONALLY IDENTIFIABLE INFORMATION"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1198", "The organisation will establish and implement procedures and controls to ensure that the privacy and protection of \"Personal Data\" or \"Personally Identifiable Information\" as required within relevant legislation and regulation, including the European Union (EU) General Data Protection Regulation (GDPR) and EU Member state national law as referenced in the appendix or appendices attached to this security policy."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1199", "[18.1.5] - REGULATION OF CRYPTOGRAPHIC CONTROLS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1201", "The organisation will use cryptographic controls in compliance with all relevant legislative statutory, regulatory, contractual, and business requirements."));

                AddBorderParagraphNoReturn(document, IL8NHelper._getstring(category, "S1202", "[18.2] - INFORMATION SECURITY REVIEW"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1204", "The organisation will ensure that information security is implemented and operated in accordance with the organisational policies and procedures."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1205", "[18.2.1] - INDEPENDENT REVIEW OF INFORMATION SECURITY"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1207", "The organisation will secure and enable independent reviews of information and information processing system security and its implementation at regular intervals or when signification changes to information security and its implementation have occurred."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1208", "[18.2.2] - COMPLIANCE WITH SECURITY POLICIES AND STANDARDS"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1210", "The organisation will ensure that the organisation's area managers review information processing systems access and operation within their area of responsibility to ensure compliance with appropriate security policies, standards, and other security requirements."));

                AddH2Return(document, IL8NHelper._getstring(category, "S1211", "[18.2.3] - TECHNICAL COMPLIANCE REVIEW"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1213", "The organisation will regularly review the information processing system for compliance with the organisation's information security policies and standards."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1214", "The organisation will regularly test security systems and processes using:"));
                // The test methods for 18.2.3 are one list, but the letter d) appears twice (S1217
                // and S1218) because each string carries its own label.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S1215", "a)	external vulnerability scans"),
                    IL8NHelper._getstring(category, "S1216", "b)	internal vulnerability scans"),
                    IL8NHelper._getstring(category, "S1363", "c)	computer endpoint vulnerability scans"),
                    IL8NHelper._getstring(category, "S1217", "d)	penetration testing methodologies and test performance"),
                    IL8NHelper._getstring(category, "S1218", "d)	methods that enable testing of segmented networks"),
                    IL8NHelper._getstring(category, "S1219", "e)	change-detection mechanisms")
                });
                // The procedure helper is passed an empty string, and the five test schedule items
                // below carry the 18.2.3 procedure.
                AddParaBoldNormalProcedureReturn(document, "");
                // These items give the scan and test frequencies as text (quarterly, annually,
                // after significant change). The code prints them and does not schedule anything.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S1221", "a)	perform an external vulnerability scan quarterly or after a significant change to the information processing system and its system components"),
                    IL8NHelper._getstring(category, "S1222", "b)	perform an internal vulnerability scan quarterly or after a significant change to the information processing system and its system components"),
                    IL8NHelper._getstring(category, "S1223", "c)	perform penetration tests annually or after a significant change to the information processing system and its system components "),
                    IL8NHelper._getstring(category, "S1224", "d)	perform penetration tests on segmented networks to ensure they are operational and effective and that out-of-scope and in-scope operation is performing as designed and securely"),
                    IL8NHelper._getstring(category, "S1225", "e)	respond to alerts issued by the change-detection mechanism implemented within the information processing system")
                });

                AddH2Return(document, IL8NHelper._getstring(category, "S1226", "[18.2.4] - INFORMATION PROCESSING SYSTEM ACCESS REVIEW"));
                AddParaBoldNormalPolicyReturn(document, IL8NHelper._getstring(category, "S1228", "The organisation will clearly identify all critical systems that process sensitive and/or confidential information. The organisation will implement security procedures to regularly review the records of information system activity on all such critical systems that process sensitive and/or confidential information."));
                AddParaReturn(document, IL8NHelper._getstring(category, "S1229", "The information that will be maintained in audit logs and access reports including security incident tracking reports must include as much as possible of the following, as reasonable and appropriate:"));
                // The four audit log fields a) to d) come after the S1229 lead-in.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S1230", "a)	User IDs"),
                    IL8NHelper._getstring(category, "S1231", "b)	Dates and times of log-on and log-off"),
                    IL8NHelper._getstring(category, "S1232", "c)	Terminal identity, IP address and/or location, if possible"),
                    IL8NHelper._getstring(category, "S1233", "d)	Records of successful and rejected system access attempts")
                });
                AddParaReturn(document, IL8NHelper._getstring(category, "S1234", "Safeguards must be deployed to protect against unauthorised changes and operational problems including:"));
                // The four log safeguards a) to d) mirror the log protection themes of 12.4.2
                // under their own keys.
                AddPara25s(document, new List<string>()
                {
                    IL8NHelper._getstring(category, "S1235", "a)	The logging facility being deactivated"),
                    IL8NHelper._getstring(category, "S1236", "b)	Alterations to the message types that are recorded"),
                    IL8NHelper._getstring(category, "S1237", "c)	Log files being edited or deleted"),
                    IL8NHelper._getstring(category, "S1238", "d)	Log file media becoming exhausted, and either failing to record events or overwriting itself")
                });
                // The 18.2.4 procedure and the review paragraph after it are the last content
                // appended to the body.
                AddParaBoldNormalProcedureReturn(document, IL8NHelper._getstring(category, "S1240", "The organisation's Data Protection Officer (DPO) will oversee the names of current authorised users. Review reports to identify users that may still have access to sensitive and/or confidential information but are either no longer with the organisation or have a business relationship requiring access. Determine if generic accounts are used which do not support logging the individual's access to sensitive and/or confidential information."));
                // After this paragraph no more content is added, and the document is saved.
                AddParaReturn(document, IL8NHelper._getstring(category, "S1241", "Review the Active Directory User List with HR to validate that all users are still employed. Check access to other information processing systems requiring authentication, including sub-processor systems, online systems with partners, and any device or entity that stores sensitive and/or confidential information. Verify that any supplies or service providers still need access."));

                #endregion

                // The document is saved only after every chapter has been appended. Anything added
                // after this line would not be in the returned bytes.
                document.Save(memoryStream);
                // ToArray copies the stream's contents, so the returned array does not depend on
                // memoryStream being kept alive.
                byte[] generatedDocBytes = memoryStream.ToArray();
                return generatedDocBytes;
            }
            catch (Exception e)
            {
                // In the catch path, the document is saved as it stood when the exception was
                // thrown. The bytes hold every chapter appended up to the failing call and nothing
                // after it. If Save itself throws here, that exception leaves the method.
                document.Save(memoryStream);

                // The log entry joins a fixed prefix with the exception's ToString, which for a
                // .NET exception includes its type, message and stack trace.
                ReportLogger.Log("Error generating document: " + e);
                byte[] generatedDocBytes = memoryStream.ToArray();
                // The partial document is returned just as a full one is. The caller cannot tell
                // from the byte array alone whether generation completed; only the log shows the
                // failure.
                return generatedDocBytes;
            }
        }
    }
}
