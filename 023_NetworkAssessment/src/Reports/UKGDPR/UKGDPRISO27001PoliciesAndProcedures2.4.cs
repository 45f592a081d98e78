/*
 * Writes part of a UK GDPR and ISO 27001 policies-and-procedures report into an Independentsoft
 * WordDocument. It covers the end of the human-resources termination control, all of A.8 Asset
 * Management and the start of A.9 Access Control. Every method receives the same document and
 * appends paragraphs to its body in call order, so the order in which a section method calls its
 * sub-methods is the order the headings appear in the output. Each visible string comes from
 * IL8NHelper._getstring or _getstringBullet, called with the class's shared category value, a key
 * such as "S230" and an English text, and is then passed to the class's paragraph helpers. Only
 * AssetManagement_2Sub2 builds a paragraph directly from Runs, so that underlined and plain text
 * can share one line.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using WordUnderline = Independentsoft.Office.Word.Underline;
using WordUnderlinePattern = Independentsoft.Office.Word.UnderlinePattern;

namespace NetworkAssessment.Reports.UKGDPR
{
    public partial class UKGDPRISO27001PoliciesAndProcedures2
    {

        /// <summary>
        /// Appends the 7.3.1.A subsection on revoking access after termination. It writes an H2
        /// heading, a Policy paragraph followed by items a) to j), and then a Procedure paragraph
        /// followed by items a) to e). Each item is a separate AddPara25 paragraph followed by
        /// AddEmptyPara, not an entry in a Word numbered list. The letter and the tab after it are
        /// part of each string.
        /// </summary>
        static void HumanResource_3Sub2(WordDocument doc)
        {
            // The H2 heading and the blank paragraph after it follow the same pattern as every
            // other subsection in this file. Because all paragraphs are appended to doc.Body in
            // order, this heading lands directly after whatever the previous caller wrote.
            AddH2(doc, IL8NHelper._getstring(category, "S206", "[7.3.1.A] - REVOKING INFORMATION PROCESSING SYSTEM ACCESS AFTER TERMINATION"));
            AddEmptyPara(doc);
            // Keys S21 and S24 supply the "Policy: " and "Procedure: " labels throughout this
            // file, so a change to either text changes every label. AddParaBoldNormal receives the
            // label and the body as two separate strings, which keeps the label's key independent
            // of the body's key.
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S208", "People are the greatest threat to the security of any organisation. It is thus important that any termination of an organisation workforce member (i.e. employees, contractors, or other third-party users of the information processing system) immediately results in both the Human Resources (HR) and the Information Technology (IT) departments quickly coordinating their activities to ensure:"));
            AddEmptyPara(doc);
            // The lettered items use AddPara25, while unlettered follow-on text elsewhere uses
            // AddPara. Each item is followed by its own blank paragraph, so to add an item you
            // insert both calls and then re-letter every later string by hand.
            AddPara25(doc, IL8NHelper._getstring(category, "S209", "a)	password access is immediately revoked"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S210", "b)	access to all information processing systems and applications is revoked"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S211", "c)	the workforce member is removed from any systems or applications that process sensitive and/or confidential information "));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S212", "d)	the workforce member's permissions to use administrator privileges are revoked"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S213", "e)	all digital certificates are revoked"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S214", "f)	any tokens or smart cards issued to the workforce member are returned"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S215", "g)	any keys and IDs provided to the workforce member during their employment are returned"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S216", "h)	the workforce member is not provided any access to their desk or office - any such access, if provided, must be limited and carefully supervised; if the workforce member might know other worker's passwords, they should be changed immediately"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S217", "i)	HR must conduct an exit interview and document any issues or concerns related to the workforce member"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S218", "j)	record that the above actions have been performed after the terminated workforce member's off-boarding in accordance with security policy"));
            AddEmptyPara(doc);
            // The Procedure list starts its lettering again at a). The letters exist only inside
            // the translated strings, so each list is consistent only as long as its keys are
            // edited together.
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S24", "Procedure: "), IL8NHelper._getstring(category, "S220", "When an employee, contractor, or third-party user that has performed job duties within the information processing system is terminated:"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S221", "a)	validate that terminated employees, contractors, or third-party users are no longer on the active user list"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S222", "b)	review the Security Assessment report with HR to identify users that may still have access to the information processing system but are either no longer with the organisation or have a business relationship requiring access"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S223", "c)	determine if generic accounts are used which do not support logging the individual's access to sensitive and/or confidential information"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S224", "d)	remember to check all systems and online services that contain or access sensitive and/or confidential information"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S225", "e)	the employee, contractor, or third-party user will be reminded of their on-going information security and confidentiality responsibilities that remain legally in force after termination"));
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Appends the A.8 top-level heading through AddH1, then writes subsections 8.1, 8.2 and
        /// 8.3 by calling AssetManagement_1 to _3 in that order. Reordering these calls reorders
        /// the sections in the report.
        /// </summary>
        static void AssetManagement(WordDocument doc)
        {
            AddH1(doc, IL8NHelper._getstring(category, "S226", "A.8 - ASSET MANAGEMENT"));
            AddEmptyPara(doc);
            AssetManagement_1(doc);
            AssetManagement_2(doc);
            AssetManagement_3(doc);
        }

        /// <summary>
        /// Builds section 8.1. It writes a bordered section heading, a one-sentence Policy
        /// paragraph, and then controls 8.1.1 to 8.1.4, each produced by its own method.
        /// </summary>
        static void AssetManagement_1(WordDocument doc)
        {
            // No AddEmptyPara follows the bordered heading, unlike the AddH2 headings, so the
            // Policy paragraph comes straight after it. The 8.2, 8.3 and 9.1 section methods
            // follow the same pattern.
            AddBorderParagraph(doc, IL8NHelper._getstring(category, "S227", "[8.1] - RESPONSIBILITY FOR ASSETS"));
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S229", "The organisation will identify and keep an accurate inventory of assets and define appropriate protection responsibilities."));
            AddEmptyPara(doc);
            AssetManagement_1Sub1(doc);
            AssetManagement_1Sub2(doc);
            AssetManagement_1Sub3(doc);
            AssetManagement_1Sub4(doc);
        }

        /// <summary>
        /// Writes 8.1.1 as a heading, a Policy paragraph and a Procedure paragraph, with a blank
        /// paragraph after each one.
        /// </summary>
        static void AssetManagement_1Sub1(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S230", "[8.1.1] - INVENTORY OF ASSETS"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S231", "The organisation will create and maintain an asset inventory of information processing systems or information processing facilities."));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S24", "Procedure: "), IL8NHelper._getstring(category, "S232", "The Security Team will implement automated tools and other means to continually review and evaluate systems and devices that are used to access the information processing system. Our organisation will conduct a regular inventory of the organisation's information processing systems containing sensitive and/or confidential information and security measures used to protect those systems."));
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Writes 8.1.2, a Policy-only control: a heading, a blank paragraph, the Policy paragraph
        /// and another blank paragraph. The methods for 8.1.3, 8.1.4 and 8.2.3 have the same shape.
        /// </summary>
        static void AssetManagement_1Sub2(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S233", "[8.1.2] - OWNERSHIP OF ASSETS"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S235", "Assets maintained in the inventory will be owned by the organisation."));
            AddEmptyPara(doc);
        }

        static void AssetManagement_1Sub3(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S236", "[8.1.3] - ACCEPTABLE USE OF ASSETS"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S238", "The organisation will identify, document, and implement rules for acceptable use of information and information processing system assets and facilities."));
            AddEmptyPara(doc);
        }

        static void AssetManagement_1Sub4(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S239", "[8.1.4] - RETURN OF ASSETS"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S241", "The organisation will ensure that assets are returned by employees and external third-party users to the organisation upon termination of employment, contract, or agreement."));
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Builds section 8.2. It writes a bordered heading and a Policy paragraph, then 8.2.1 to
        /// 8.2.3 in order. 8.2.3 refers to "the classification scheme detailed above", which holds
        /// only while the two earlier sub-methods are called before it.
        /// </summary>
        static void AssetManagement_2(WordDocument doc)
        {
            AddBorderParagraph(doc, IL8NHelper._getstring(category, "S242", "[8.2] - INFORMATION CLASSIFICATION AND LABELLING"));
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S244", "The organisation will ensure that information will be protected at an appropriate level according to its importance to the organisation."));
            AddEmptyPara(doc);
            AssetManagement_2Sub1(doc);
            AssetManagement_2Sub2(doc);
            AssetManagement_2Sub3(doc);
        }

        /// <summary>
        /// Writes 8.2.1, which defines the four classification levels as bullets, followed by a
        /// Procedure paragraph.
        /// </summary>
        static void AssetManagement_2Sub1(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S245", "[8.2.1] - CLASSIFICATION OF INFORMATION"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S247", "The organisation will classify information taking into consideration the legal requirements, value, criticality, and sensitivity to unauthorised disclosure or modification of the information."));
            AddEmptyPara(doc);
            // The count of four levels is written into the text of S248. Adding or removing a
            // level therefore means updating that string as well as the bullet calls below it.
            AddPara(doc, IL8NHelper._getstring(category, "S248", "Information assets shall be classified into 4 primary levels:"));
            AddEmptyPara(doc);
            // The level lines use AddPara25Bullet with IL8NHelper._getstringBullet, not the
            // lettered AddPara25 style. Each English text begins with a tab and carries no bullet
            // character of its own.
            AddPara25Bullet(doc, IL8NHelper._getstringBullet(category, "S249", "	Level 1 - Disclosure causes no harm"));
            AddEmptyPara(doc);
            AddPara25Bullet(doc, IL8NHelper._getstringBullet(category, "S250", "	Level 2 - Disclosure causes minor embarrassment or minor operational inconvenience"));
            AddEmptyPara(doc);
            AddPara25Bullet(doc, IL8NHelper._getstringBullet(category, "S251", "	Level 3 - Disclosure has a significant short term impact on operations or tactical objectives"));
            AddEmptyPara(doc);
            AddPara25Bullet(doc, IL8NHelper._getstringBullet(category, "S252", "	Level 4 - Disclosure has a serious impact on long term strategic objectives or puts the survival of the organisation at risk"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S24", "Procedure: "), IL8NHelper._getstring(category, "S254", "Automated tools will be used to identify information processing assets and assign and/or determine the class to be assigned to the asset based on the asset's intended or current use."));
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Writes 8.2.2. It ends with a paragraph assembled by hand from three runs, because only
        /// the middle part, the appendix title, needs different formatting.
        /// </summary>
        static void AssetManagement_2Sub2(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S255", "[8.2.2] - LABELLING OF DATA"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S257", "The organisation will develop an information labelling scheme for both physical and electronic assets.  This scheme will be separately maintained and reviewed."));
            AddEmptyPara(doc);
            // The three labels named here (SENSITIVE, CONFIDENTIAL, NOT SENSITIVE OR CONFIDENTIAL)
            // appear only inside the translated strings S259 and S260. They are not shared
            // constants, so the wording must be kept in step by hand.
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S24", "Procedure: "), IL8NHelper._getstring(category, "S259", "The organisation's employees, contractors, or third-party users of the information processing system and organisation data must clearly label electronic records, reports, and paper documents using the appropriate data classifications of SENSITIVE, CONFIDENTIAL, or NOT SENSITIVE OR CONFIDENTIAL."));
            AddEmptyPara(doc);
            // This sentence sets the default for unlabelled items, namely NOT SENSITIVE OR
            // CONFIDENTIAL. The next paragraph overrides that default for storage media, which are
            // always treated as confidential.
            AddPara(doc, IL8NHelper._getstring(category, "S260", "Any electronic records, files, reports, and paper documents that are not labelled will be classified as NOT SENSITIVE OR CONFIDENTIAL."));
            AddEmptyPara(doc);
            // The word CONFIDENTIAL is wrapped in escaped double quotes inside the C# literal, so
            // the quote marks appear in the document.
            AddPara(doc, IL8NHelper._getstring(category, "S261", "Any media used to store organisation data will be classified as confidential and should be clearly labelled \"CONFIDENTIAL\" on the outside of the physical media and its enclosure."));
            AddEmptyPara(doc);
            // The sentence is split into three runs so that formatting can be applied to the
            // middle run alone. The runs are added in the order 4_1, 4_2, 4_3. The trailing space
            // in S262 and the leading space in S264 are the only separators between the runs, so
            // translations must keep them.
            Paragraph paragraph = new Paragraph();
            Run run4_1 = new Run(IL8NHelper._getstring(category, "S262", "\"Personal Data\" as defined within the "));
            Run run4_2 = new Run(IL8NHelper._getstring(category, "S263", "Appendix A - GDPR Policies and Procedures"));
            // Bold is set explicitly to ExtendedBoolean.False and a single underline is applied,
            // so the appendix title appears underlined and not bold.
            run4_2.Bold = Independentsoft.Office.ExtendedBoolean.False;
            run4_2.Underline = new WordUnderline(WordUnderlinePattern.Single);
            Run run4_3 = new Run(IL8NHelper._getstring(category, "S264", " will be labelled as \"Sensitive\" information."));
            paragraph.Add(run4_1);
            paragraph.Add(run4_2);
            paragraph.Add(run4_3);
            // The paragraph is attached to doc.Body only after all three runs are added. It is
            // then followed by a blank paragraph, matching the spacing of the paragraphs built by
            // the helpers.
            doc.Body.Add(paragraph);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Writes 8.2.3, a Policy-only control whose text depends on the classification scheme
        /// written by 8.2.1 and 8.2.2 just before it.
        /// </summary>
        static void AssetManagement_2Sub3(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S265", "[8.2.3] - HANDLING OF ASSETS"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S267", "The organisation will develop and implement a procedure for appropriate asset handling based on the classification scheme detailed above."));
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Builds section 8.3. It writes a bordered heading and a Policy paragraph, then controls
        /// 8.3.1 to 8.3.3 in order.
        /// </summary>
        static void AssetManagement_3(WordDocument doc)
        {
            AddBorderParagraph(doc, IL8NHelper._getstring(category, "S268", "8.3 - MEDIA HANDLING"));
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S270", "The organisation will implement procedures, controls, and monitoring to prevent unauthorised access, disclosure, modification, removal, or destruction of information stored on media."));
            AddEmptyPara(doc);
            AssetManagement_3Sub1(doc);
            AssetManagement_3Sub2(doc);
            AssetManagement_3Sub3(doc);
        }

        /// <summary>
        /// Writes 8.3.1. The Policy paragraph (S275) ends with a colon, and the Procedure paragraph
        /// is written before the lettered controls a) to i). As a result, the list follows the
        /// Procedure text in the output.
        /// </summary>
        static void AssetManagement_3Sub1(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S271", "[8.3.1] - MANAGEMENT OF REMOVABLE MEDIA"));
            AddEmptyPara(doc);
            // The English text of S275 ends in a colon followed by trailing spaces, and these
            // characters are passed to the helper unchanged.
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S275", "Removable media will be managed using the following controls when applicable:   "));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S24", "Procedure: "), IL8NHelper._getstring(category, "S273", "The organisation will establish and implement procedures to manage removable media in accordance with the media classification scheme used by the organisation."));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S276", "a)	the information contents on any re-usable media that is to be removed from the organisation will be made unrecoverable"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S277", "b)	authorisation will be required to enable media to be removed from the organisation and removals of media will be logged"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S278", "c)	media will be stored in a safe, secure environment in accordance with media manufacturers' specifications and applicable security policy"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S279", "d)	removable media will be encrypted when used to store sensitive or confidential information"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S280", "e)	when media is used to store information that is still needed by the organisation, the information should be transferred to fresh media to prevent the information from becoming unreadable"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S281", "f)	separate media should be used to store multiple copies of valuable data to prevent coincidental damage or loss"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S282", "g)	registration and tracking of removable media will be implemented to prevent opportunity for data loss"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S283", "h)	the enabling of removable media drives must be authorised and based on a valid business reason"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S284", "i)	the transfer of information from removable media should be monitored"));
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Writes 8.3.2 as two lettered lists: a Policy list a) to d) and a Procedure list a) to
        /// b). Each list is introduced by a paragraph ending in a colon.
        /// </summary>
        static void AssetManagement_3Sub2(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S285", "[8.3.2] - DISPOSAL OF MEDIA"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S287", "It is the organisation's policy to ensure that information, including sensitive and/or confidential information, stored on media is held in secure locations at all times.  Once this media is no longer needed for business or legal reasons the media is:"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S288", "a)	retrieved from its secure location"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S289", "b)	stored in containers that are secured at all times"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S290", "c)	in the case of hard copy media, destroyed using techniques that ensure that malicious individuals cannot reconstruct sensitive and/or confidential information from the destroyed media fragments"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S291", "d)	in the case of electronic media, sensitive and/or confidential information on the media must be rendered unrecoverable in accordance with industry- accepted standards for secure deletion or physical destruction"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S24", "Procedure: "), IL8NHelper._getstring(category, "S293", "Once media is no longer needed for business or legal reasons, the media is:"));
            AddEmptyPara(doc);
            // The container name is quoted with escaped double quotes, and the spaces around its
            // hyphens are part of the English text itself.
            AddPara25(doc, IL8NHelper._getstring(category, "S294", "a)	stored in a secure location until it is retrieved for destruction by internal personnel or an authorised third party; such locations may include a \"to - be - shredded\" container that is locked and secure"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S295", "b)	destroyed using techniques that ensure that sensitive and/or confidential information cannot be reconstructed; destruction techniques may include crosscut shredding, incineration, or pulping (for hard-copy paper media) and in the case of electronic media secure wiping, degaussing, or physical destruction using grinding or hard disk shredding"));
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Writes 8.3.3: a Policy paragraph, then a Procedure paragraph introducing transport
        /// safeguards a) to e), each item followed by a blank paragraph.
        /// </summary>
        static void AssetManagement_3Sub3(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S296", "[8.3.3] - PHYSICAL MEDIA TRANSFER"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S298", "The organisation will protect media containing information during transport to prevent unauthorised access, use, or destruction. "));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S24", "Procedure: "), IL8NHelper._getstring(category, "S300", "The organisation will implement protection safeguards that will include:"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S301", "a)	reliable transport or couriers should be used"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S302", "b)	a list of authorised couriers should be agreed with management"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S303", "c)	procedures to verify the identification of couriers should be developed"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S304", "d)	packaging should be sufficient to protect the contents from any physical damage likely to arise during transit and in accordance with any manufacturers' specifications, for example protecting against any environmental factors that may reduce the media's restoration effectiveness such as exposure to heat, moisture or electromagnetic fields"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S305", "e)	logs should be kept, identifying the content of the media, the protection applied as well as recording the times of transfer to the transit custodians and receipt at the destination"));
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Appends the A.9 top-level heading through AddH1, then calls AccessControl_1 to
        /// AccessControl_4 in that order. Each of these appends its own section, so their call
        /// order is their order in the report.
        /// </summary>
        static void AccessControl(WordDocument doc)
        {
            AddH1(doc, IL8NHelper._getstring(category, "S306", "A.9 - ACCESS CONTROL POLICY"));
            AddEmptyPara(doc);
            AccessControl_1(doc);
            AccessControl_2(doc);
            AccessControl_3(doc);
            AccessControl_4(doc);
        }

        /// <summary>
        /// Builds section 9.1. It writes a bordered heading, a Policy paragraph, and then controls
        /// 9.1.1 and 9.1.2.
        /// </summary>
        static void AccessControl_1(WordDocument doc)
        {
            AddBorderParagraph(doc, IL8NHelper._getstring(category, "S307", "[9.1] - BUSINESS REQUIREMENTS OF ACCESS CONTROL"));
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S309", "The organisation will limit access to information, information processing systems, and facilities"));
            AddEmptyPara(doc);
            AccessControl_1Sub1(doc);
            AccessControl_1Sub2(doc);
        }

        /// <summary>
        /// Writes 9.1.1, the longest control here. It contains a Policy paragraph with three plain
        /// follow-on paragraphs, a Procedure paragraph with two lettered principles, a second
        /// lettered list about reviewing logins, and a closing Training Considerations paragraph.
        /// </summary>
        static void AccessControl_1Sub1(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S310", "[9.1.1] - ACCESS CONTROL POLICY"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S312", "Members of the workforce (information processing system users and administrators) are to be granted access only to the information processing system and system components to which they are authorised in order to perform their job role or associated job function. "));
            AddEmptyPara(doc);
            // AddPara writes these unlettered sentences as continuation text under the Policy
            // label, without the indented style that AddPara25 gives to list items.
            AddPara(doc, IL8NHelper._getstring(category, "S313", "All members of the workforce will be trained regarding appropriate access to the information processing system, sensitive and/or confidential information, and system components, including the awareness of information access controls. "));
            AddEmptyPara(doc);
            AddPara(doc, IL8NHelper._getstring(category, "S314", "Safeguards such as role-based access control or context-based access control or mandatory access control or discretionary access control will be used as appropriate to control access to sensitive and/or confidential information and system components. "));
            AddEmptyPara(doc);
            AddPara(doc, IL8NHelper._getstring(category, "S315", "We will develop security policies to identify core activities in the areas of information processing system and system component access authorisation, access establishment and modification."));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S24", "Procedure: "), IL8NHelper._getstring(category, "S317", "Access to the information processing system, its system components and sensitive and/or confidential information is limited to only those individuals whose jobs require such access, in accordance with the following principles:"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S318", "a)	least privileges necessary to perform job responsibilities"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S319", "b)	based on individual personnel's job classification and function"));
            AddEmptyPara(doc);
            // This paragraph starts a second list under the same Procedure, again lettered from
            // a). The letters are literal text, so the two sequences are separate lists in the
            // document.
            AddPara(doc, IL8NHelper._getstring(category, "S320", "We will use automated software data collection and report analysis to identify and review all logins to system components and applications to ensure that:"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S321", "a)	users are accessing applications and system components using IDs that have been authorised to do so"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S322", "b)	to ensure that generic IDs have not been issued to enable access to sensitive and/or confidential information or the information processing system and its system components"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S323", "c)	to verify that user access mechanisms are configured to operate in a fashion that adheres to the guidelines above"));
            AddEmptyPara(doc);
            // This label comes from key S1243 rather than S21 or S24. It is still passed to
            // AddParaBoldNormal as a separate first argument, in the same way as the Policy and
            // Procedure labels.
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S1243", "Training Considerations: "), IL8NHelper._getstring(category, "S324", "Workforce should be trained to never access sensitive and/or confidential information, the information processing system, or system components using another person's credentials, including on a system left logged in by someone else. End users should be familiar with the Sanction Policy and know what to expect if they violate rules."));
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Writes 9.1.2: a Policy paragraph, a Procedure paragraph on least privilege, and a plain
        /// paragraph that introduces three lettered connection types, physical, wireless and
        /// remote, each followed by a blank paragraph.
        /// </summary>
        static void AccessControl_1Sub2(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S325", "[9.1.2] - GRANTING OF ACCESS TO NETWORKS AND NETWORK SERVICES"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S327", "The organisation will implement procedures, controls, and monitoring to ensure that employees and third-party users of information processing systems are only provided with access to the network and network services for which the users are specifically authorised to use."));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S24", "Procedure: "), IL8NHelper._getstring(category, "S329", "Access to the information processing system's network(s) will be granted based on the principle of least privilege."));
            AddEmptyPara(doc);
            AddPara(doc, IL8NHelper._getstring(category, "S330", "Connections to the information processing system's network(s) will be controlled by the Security Team and authorised by management based upon valid business need. These connections include:"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S331", "a)	physical network access"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S332", "b)	wireless network access"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S333", "c)	remote network access via VPN or other secure method authorised by the organisation"));
            AddEmptyPara(doc);
        }
    }
}
