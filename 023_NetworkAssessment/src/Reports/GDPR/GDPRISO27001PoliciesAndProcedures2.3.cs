/*
 * Builds part of a GDPR and ISO 27001 policies-and-procedures Word report, writing the policy text
 * for clauses 6.1.5 through 7.3.1 into the WordDocument it is handed. Each method appends a
 * heading, labelled Policy and Procedure paragraphs, plain paragraphs and lettered lists. Every
 * visible string comes from _getstring, called with the shared category, a resource key and
 * English text. The section writers HumanResource, HumanResource_1 to _3 and OrganisationOfInfo_2
 * write their own heading and then call their subsection writers one after another on the same
 * doc. Because of this, the order of the calls is the order of the clauses in the finished report.
 */
using Independentsoft.Office.Word;
using IL8N = NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Reports.GDPR;

public partial class GDPRISO27001PoliciesAndProcedures2
{
    /// <summary>
    /// Writes clause 6.1.5: an H2 heading, a labelled Policy and a labelled Procedure, then six
    /// plain paragraphs. An empty paragraph follows each block for spacing. It only adds content to
    /// doc, so where the clause lands in the report depends on when its caller invokes it.
    /// </summary>
    private static void OrganisationOfInfo_1Sub9(WordDocument doc)
    {
        // The bracketed clause number is part of the localised string, not generated. Renumbering
        // a clause means editing this English text and whatever text is stored for key S102.
        AddH2(doc,
            IL8N.IL8NHelper._getstring(category, "S102", "[6.1.5] - INFORMATION SECURITY IN PROJECT MANAGEMENT"));
        AddEmptyPara(doc);

        // S21 ("Policy: ") and S24 ("Procedure: ") are shared label keys reused by every
        // subsection in this file. Changing the text stored for either key changes that label
        // everywhere. The first argument is the label and the second is the body text.
        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S21", "Policy: "),
            IL8N.IL8NHelper._getstring(category, "S104",
                "The organisation integrates information security into the project management process, regardless of type of project."));
        AddEmptyPara(doc);
        // The Procedure pair follows the same label-then-body pattern, with S24 as the label and
        // S106 as the body.
        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S24", "Procedure: "),
            IL8N.IL8NHelper._getstring(category, "S106",
                "The organisation's acquisition of systems, components, or software to be used within its information processing system must incorporate the relevant information security controls designed to protect confidentiality, integrity, and availability of the organisation's information processing system and data. Managers of projects undertaken within the organisation are required to consult the organisation's Security Team to secure the necessary oversight to ensure that acquired systems, components, or software comply with information security policy by design and implementation."));
        AddEmptyPara(doc);

        // Plain AddPara paragraphs carry no label. They read as a continuation of the Procedure
        // text above them.
        AddPara(doc, IL8N.IL8NHelper._getstring(category, "S107",
            "Security requirements for systems being developed for use within the organisation's information processing system used to perform business critical functions or process sensitive or confidential information will include the need for a risk assessment process to be applied to the system design phase to ensure that the organisation's information security and data protection requirements are incorporated into the design."));

        AddEmptyPara(doc);

        AddPara(doc, IL8N.IL8NHelper._getstring(category, "S108",
            "All employees that create custom reports using spreadsheets or other methods and/or other software tools used to obtain or manipulate organisation data will be required to have the Security Team perform a security assessment to ensure that spreadsheets, custom reports, and software tools and their use complies with information security policy."));

        AddEmptyPara(doc);

        AddPara(doc, IL8N.IL8NHelper._getstring(category, "S109",
            "For projects undertaken by the organisation that involve access to the information processing systems or system facilities, members of the Security Team will be invited to participate in the project's planning and design phases.  The Security Team will review the project security architecture, design and/or review system or facility security controls, and test the controls prior to the acceptance and implementation of the project's final work product."));
        AddEmptyPara(doc);

        AddPara(doc, IL8N.IL8NHelper._getstring(category, "S110",
            "The organisation's information security requirements for systems, components, and/or software being acquired from third-party suppliers will be explicitly communicated to suppliers. Suppliers will understand that these requirements are integral to the organisation's acceptance of the systems, components, and/or software for acquisition and use within the organisation's information processing system."));

        AddEmptyPara(doc);

        // S111 and S112 both cover the Information Security Officer's acceptance of new systems.
        // The empty paragraph between them keeps them as two separate paragraphs.
        AddPara(doc, IL8N.IL8NHelper._getstring(category, "S111",
            "New information processing systems, components, and/or software applications that fail to meet the organisation's security requirements cannot be placed into production without acceptable compensating controls. Such controls must be authorised by the Information Security Officer (ISO) prior to placing such systems, components, or applications into production."));
        AddEmptyPara(doc);
        AddPara(doc, IL8N.IL8NHelper._getstring(category, "S112",
            "The Information Security Officer (ISO) reserves the right to refuse acceptance of new information processing systems, components, and/or software applications for incorporation into production on the basis that the new systems, components, or applications would increase information security risks."));

        // The trailing empty paragraph separates this clause from the next heading the caller
        // writes. Every subsection writer in this file ends this way.
        AddEmptyPara(doc);
    }

    /// <summary>
    /// Writes section 6.2, then its subsections 6.2.1, 6.2.2 and the 6.2.2.A remote-connectivity
    /// addendum, in that order. The section heading uses AddBorderParagraph, which marks it apart
    /// from the AddH2 subsection headings.
    /// </summary>
    private static void OrganisationOfInfo_2(WordDocument doc)
    {
        // Unlike the AddH2 headings, the border heading is not followed by an empty paragraph. The
        // Policy line comes straight after it, as in HumanResource_1, _2 and _3.
        AddBorderParagraph(doc,
            IL8N.IL8NHelper._getstring(category, "S113", "[6.2] - MOBILE DEVICES AND TELEWORKING"));

        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S21", "Policy: "),
            IL8N.IL8NHelper._getstring(category, "S115",
                "The organisation will ensure the security during the use of mobile devices and teleworking systems that access information processing systems and networks operated by the organisation and third-party service providers."));
        AddEmptyPara(doc);

        // The three calls run in sequence on the same doc. Swapping them reorders the subsections,
        // and the 6.2.2.A addendum would then no longer follow 6.2.2.
        OrganisationOfInfo_2Sub1(doc);

        OrganisationOfInfo_2Sub2(doc);

        OrganisationOfInfo_2Sub3(doc);
    }

    /// <summary>
    /// Writes clause 6.2.1. It adds the heading and Policy, then an introductory sentence and a
    /// fourteen-item list lettered a) to n) (keys S120 to S133). A Procedure paragraph closes the
    /// clause.
    /// </summary>
    private static void OrganisationOfInfo_2Sub1(WordDocument doc)
    {
        AddH2(doc,
            IL8N.IL8NHelper._getstring(category, "S116", "[6.2.1] - MOBILE DEVICE POLICY"));

        AddEmptyPara(doc);
        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S21", "Policy: "),
            IL8N.IL8NHelper._getstring(category, "S118",
                "The organisation will implement policies, controls, and monitoring to manage risks associated with the use of mobile devices to access information processing systems and networks operated by the organisation."));

        AddEmptyPara(doc);

        // The sentence ends with a colon because it introduces the lettered list that follows.
        AddPara(doc, IL8N.IL8NHelper._getstring(category, "S119",
            "Mobile devices used within the organisation's networks must adhere to the following policies and safeguards requirements:"));
        AddEmptyPara(doc);
        // Each item's letter and tab character are inside the string itself, so the lettering is
        // literal text. Inserting an item means relettering every later string and its stored
        // translations. AddPara25 is used for all list items in this file, and each item is
        // followed by an empty paragraph.
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S120", "a)\tMobile device registration"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S121", "b)\tPhysical protection of mobile devices"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S122", "c)\tRestriction of software installation"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S123",
            "d)\tApproved mobile device software versions and patching requirements"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S124",
            "e)\tRestrictions in the mobile device's connection to information processing systems"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S125",
            "f)\tAccess controls consistent with the organisation's access control policy"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S126",
            "g)\tMobile devices are required to use cryptography and implementation techniques consistent with the organisation's cryptography requirements"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S127", "h)\tInstall anti-malware software on all mobile devices"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S128", "i)\tRemote disabling, erasure, and lockout"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S129",
            "j)\tBackups consistent with the organisation's backup and recovery requirements"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S130", "k)\tInstall personal firewall software on all mobile devices"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S131", "l)\tDisable file sharing between mobile devices"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S132",
            "m)\tMonitoring and enforcement of the organisation's policies regarding access to information processing systems from public places"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S133",
            "n)\tEnforcement of secret authentication information protection policy"));
        AddEmptyPara(doc);


        // Resource keys need not run in sequence. This Procedure body uses S1364, while the list
        // above runs from S120 to S133.
        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S24", "Procedure: "),
            IL8N.IL8NHelper._getstring(category, "S1364",
                "The organisation's Security Team will periodically review the Mobile Device Management system to identify and review all authorised Mobile Device configurations to ensure that these devices are configured to adhere to the guidelines detailed above and in this information security policy."));
        AddEmptyPara(doc);
    }

    /// <summary>
    /// Writes clause 6.2.2 (teleworking). The order is: heading, Policy, two plain paragraphs, a
    /// seven-item list a) to g) of equipment requirements, a closing paragraph on assessing remote
    /// workstations, then the Procedure.
    /// </summary>
    private static void OrganisationOfInfo_2Sub2(WordDocument doc)
    {
        AddH2(doc,
            IL8N.IL8NHelper._getstring(category, "S136", "[6.2.2] - TELEWORKING"));
        AddEmptyPara(doc);

        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S21", "Policy: "),
            IL8N.IL8NHelper._getstring(category, "S138",
                "The organisation will implement policies, controls, and monitoring to protect information accessed, processed, or stored at teleworking sites authorised by the organisation."));
        AddEmptyPara(doc);

        AddPara(doc, IL8N.IL8NHelper._getstring(category, "S139",
            "Teleworking systems used to access the information will only be authorised and allowed to connect to information processing systems via VPN or other approved secure connectivity means."));
        AddEmptyPara(doc);

        // This paragraph ends with a colon and introduces the equipment list that follows.
        AddPara(doc, IL8N.IL8NHelper._getstring(category, "S140",
            "Remote workstations used for teleworking purposes should be treated the same for security purposes as systems in the primary information processing systems network. The following security requirements must be met by equipment used for teleworking:"));

        AddEmptyPara(doc);
        // Seven items, keys S141 to S147, lettered a) to g) inside their strings.
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S141",
            "a)\tan organisation approved anti-virus and anti-malware software should be installed, operating, and up to date with the latest patches and signatures"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S142",
            "b)\tan organisation approved personal firewall must be installed on the remote workstation and configured according to applicable security policy"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S143",
            "c)\tfile and print sharing must be disabled on the remote workstation"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S144",
            "d)\tthe use of multi-factor authentication to authenticate users when accessing sensitive and/or confidential information"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S145",
            "e)\tencryption of information during transmission in accordance with the organisation's security policy"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S146",
            "f)\tencryption of any sensitive and/or confidential information stored on remote workstations"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S147",
            "g)\tequipment must be located in a physical location that meets the organisation's physical security policy"));

        AddEmptyPara(doc);
        // Follows the list and comes before the Procedure. It stays a plain paragraph, indented
        // like the text above the list rather than like the items.
        AddPara(doc, IL8N.IL8NHelper._getstring(category, "S148",
            "Remote workstations used for teleworking should be and are assessed using the same means as utilised upon the primary information processing system's network and its system components to identify security risks, vulnerabilities, and patching requirements and status to ensure compliance with applicable security policies."));

        AddEmptyPara(doc);
        // The teleworking Procedure uses key S1365, next to the S1364 used by 6.2.1.
        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S24", "Procedure: "),
            IL8N.IL8NHelper._getstring(category, "S1365",
                "The organisation will use automated software data collection and report analysis to identify and review all computers used for teleworking purposes and ensure that all computers accessed or connected to the organisation's network adhere to the guidelines detailed above and in this information security policy."));
        AddEmptyPara(doc);
    }

    /// <summary>
    /// Writes the 6.2.2.A remote-connectivity addendum. Although it is lettered under 6.2.2, it
    /// gets its own AddH2 heading, the same as a numbered clause. Its Policy body ends with a colon
    /// and leads straight into a seven-item VPN list, followed by a paragraph on personal equipment
    /// and a Procedure.
    /// </summary>
    private static void OrganisationOfInfo_2Sub3(WordDocument doc)
    {
        // The clause label is part of the localised string under S151, like every other heading
        // here.
        AddH2(doc,
            IL8N.IL8NHelper._getstring(category, "S151",
                "{6.2.2.A] - REMOTE CONNECTIVITY SECURITY USING PUBLIC ELECTRONIC COMMUNICATIONS NETWORKS"));

        AddEmptyPara(doc);

        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S21", "Policy: "),
            IL8N.IL8NHelper._getstring(category, "S153",
                "The purpose of the Remote Connectivity Security Policy and Procedures is to guard against unauthorised access to sensitive and/or confidential information that is being transmitted over a public electronic communications network. The establishment and implementation of effective Remote Connectivity Security Procedures is a crucial element in the organisation's overall objective of providing reasonable protections for sensitive and/or confidential information.  Any remote access to the organisation's networks must be done securely via VPN infrastructure or equivalent and must follow these guidelines:"));

        AddEmptyPara(doc);

        // Several of these item strings end with a trailing space. It is part of the text passed
        // to AddPara25.
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S154",
            "a)\tEmployees and third parties with VPN privileges must ensure that unauthorised users are not allowed access to the organisation's internal networks. "));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S155",
            "b)\tWhen actively connected to the corporate network, VPNs will force all traffic to and from the PC over the VPN tunnel; all other traffic must be dropped. "));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S156",
            "c)\tDual (split) tunnelling is NOT permitted; only one network connection is allowed. "));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S157",
            "d)\tVPN gateways will be set up and managed by the organisation's network operational groups. "));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S158",
            "e)\tAll computers connected to the organisation's internal networks via VPN or any other technology must use the most up-to-date anti-virus software that is the corporate standard (provide URL to this software); this includes personal computers. "));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S159",
            "f)\tUsers of computers that are not organisation-owned equipment must configure the equipment to comply with the organisation's VPN and other security policies. "));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S160", "g)\tOnly approved VPN clients may be used. "));

        AddEmptyPara(doc);
        // This plain paragraph after the list applies the list's rules to personal equipment that
        // connects over VPN.
        AddPara(doc, IL8N.IL8NHelper._getstring(category, "S161",
            "By using VPN technology with personal equipment, users must understand that their machines are a de facto extension of the organisation's network, and as such are subject to the same rules and regulations that apply to Organisation-owned equipment; in other words, their machines must be configured to comply with the organisation's Security Policies."));
        AddEmptyPara(doc);

        // The Procedure label reuses the shared S24 key, and the body comes from S163.
        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S24", "Procedure: "),
            IL8N.IL8NHelper._getstring(category, "S163",
                "The organisation will use automated software data collection and report analysis to identify and review all VPN's and ensure that all computers accessed or connected to the organisation's network adhere to the guidelines followed above. "));

        // The blank paragraph closes section 6.2, because this is the last subsection
        // OrganisationOfInfo_2 calls.
        AddEmptyPara(doc);
    }

    /// <summary>
    /// Writes the A.7 Human Resource Security chapter. It adds an AddH1 heading and an empty
    /// paragraph, then calls 7.1, 7.2 and 7.3 in order.
    /// </summary>
    private static void HumanResource(WordDocument doc)
    {
        // A.7 is the only AddH1 heading in this file. The sections below it use border paragraphs,
        // and the clauses use AddH2.
        AddH1(doc, IL8N.IL8NHelper._getstring(category, "S164", "A.7 - HUMAN RESOURCE SECURITY"));

        AddEmptyPara(doc);

        // Sections are written strictly in call order on the same doc. Each section writer adds
        // its own subsections before control returns here.
        HumanResource_1(doc);

        HumanResource_2(doc);

        HumanResource_3(doc);
    }

    /// <summary>
    /// Writes section 7.1 with a border heading and its Policy, then clauses 7.1.1 and 7.1.2 in
    /// that order.
    /// </summary>
    private static void HumanResource_1(WordDocument doc)
    {
        AddBorderParagraph(doc,
            IL8N.IL8NHelper._getstring(category, "S165", "[7.1] - PRIOR TO EMPLOYMENT"));

        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S21", "Policy: "),
            IL8N.IL8NHelper._getstring(category, "S167",
                "The organisation will take the necessary steps to ensure that employees and contractors understand the responsibilities associated with their role in the organisation and that they are qualified for the role."));
        AddEmptyPara(doc);

        // 7.1.1 must be called before 7.1.2 for the clauses to appear in numbering order.
        HumanResource_1Sub1(doc);

        HumanResource_1Sub2(doc);
    }

    /// <summary>
    /// Writes clause 7.1.1. It adds the heading and Policy, a paragraph on management requirements,
    /// a Procedure introducing a five-item list a) to e) of background checks, and a second
    /// introduction with a two-item list. The second list starts again at a), because each list's
    /// letters are part of its own strings.
    /// </summary>
    private static void HumanResource_1Sub1(WordDocument doc)
    {
        AddH2(doc, IL8N.IL8NHelper._getstring(category, "S168", "[7.1.1] - SCREENING AND BACKGROUND CHECKS"));
        AddEmptyPara(doc);

        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S21", "Policy: "),
            IL8N.IL8NHelper._getstring(category, "S170",
                "Employees will have background checks. The organisation's contracts with its employees and contractors reflect the organisation's policies for information security, confidentiality, legal responsibilities, classification and management of information, responsibilities for handling information, and punitive action if the employee or contractor disregards these requirements."));

        AddEmptyPara(doc);

        AddPara(doc, IL8N.IL8NHelper._getstring(category, "S171",
            "Management requires that all employees and contractors apply information security in accordance with the established policies and procedures of the organisation."));
        AddEmptyPara(doc);

        // The Procedure body ends with a colon because it introduces the five background checks
        // listed below.
        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S24", "Procedure: "),
            IL8N.IL8NHelper._getstring(category, "S1246",
                "The organisation will conduct background checks in accordance with relevant European Union (EU) law, EU Member State national law, and local applicable law. Background verification checks for organisation applicants may include, but are not limited to the following:"));

        AddEmptyPara(doc);

        // Items a) to e) use keys S1247 to S1251.
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S1247",
            "a)\tavailability of satisfactory character references that are consistent with the position requirements and organisation business requirements"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S1248",
            "b)\tverification of the applicant's curriculum vitae or resume for completeness and accuracy"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S1249",
            "c)\tverification of the applicant's claimed academic and professional qualifications"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S1250", "d)\tindependent identity verification"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S1251", "e)\tpersonal credit review and criminal record check"));

        AddEmptyPara(doc);

        // This second introduction applies only to roles tied to the Information Security Policy.
        // Its two items follow, lettered a) and b).
        AddPara(doc, IL8N.IL8NHelper._getstring(category, "S1252",
            "The organisation considering applicants applying for roles that are related to the performance, management, or execution of the organisation's Information Security Policy must:"));

        AddEmptyPara(doc);

        // The letters restart here; S1253 and S1254 are a separate list from the background checks
        // above.
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S1253",
            "a)\tensure that the applicant possesses the necessary knowledge to perform the role"));
        AddEmptyPara(doc);

        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S1254",
            "b)\testablish that the applicant is trustworthy enough to perform any role that is deemed to be critical to the organisation"));
        AddEmptyPara(doc);
    }

    /// <summary>
    /// Writes clause 7.1.2. It adds the heading and Policy, then a Procedure whose body introduces
    /// a six-item list a) to f) of topics included in employee and contractor agreements.
    /// </summary>
    private static void HumanResource_1Sub2(WordDocument doc)
    {
        AddH2(doc,
            IL8N.IL8NHelper._getstring(category, "S172", "[7.1.2] - TERMS OF EMPLOYMENT"));
        AddEmptyPara(doc);

        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S21", "Policy: "),
            IL8N.IL8NHelper._getstring(category, "S174",
                "S174=The organisation will ensure that contractual agreements with employees and contractors clearly specify the roles and responsibilities for information security. The organisation's information security responsibilities will also be specified."));
        AddEmptyPara(doc);

        // The Procedure body ends with a colon and leads straight into the list.
        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S24", "Procedure: "),
            IL8N.IL8NHelper._getstring(category, "S1255",
                "Within contractual agreements executed between the organisation's employees and contractors, the following policies and requirements are included in all agreements:"));

        AddEmptyPara(doc);

        // Six items, keys S1256 to S1261. Each is followed by an empty paragraph, and the last one
        // also closes the clause.
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S1256", "a)\tinformation security policy and awareness"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S1257", "b)\tconfidentiality"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S1258", "c)\tlegal responsibilities"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S1259", "d)\tclassification and management of information"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S1260", "e)\tresponsibilities for handling information"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S1261",
            "f)\tdisciplinary actions and sanctions undertaken by the organisation if the employee or contractor disregards organisation policies and requirements"));

        AddEmptyPara(doc);
    }

    /// <summary>
    /// Writes section 7.2 with a border heading and its Policy, then clauses 7.2.1, 7.2.2 and 7.2.3
    /// in that order.
    /// </summary>
    private static void HumanResource_2(WordDocument doc)
    {
        AddBorderParagraph(doc,
            IL8N.IL8NHelper._getstring(category, "S175", "[7.2] - INFORMATION SECURITY RESPONSIBILITIES DURING EMPLOYMENT"));

        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S21", "Policy: "),
            IL8N.IL8NHelper._getstring(category, "S177",
                "The organisation will ensure that information security responsibilities are clearly communicated to employees and contractors and that employees and contractors confirm awareness of their responsibilities."));
        AddEmptyPara(doc);

        // The three subsection calls run in numbering order on the shared doc.
        HumanResource_2Sub1(doc);

        HumanResource_2Sub2(doc);

        HumanResource_2Sub3(doc);
    }

    /// <summary>
    /// Writes clause 7.2.1. It contains only a heading and a Policy paragraph, with no Procedure
    /// and no list.
    /// </summary>
    private static void HumanResource_2Sub1(WordDocument doc)
    {
        AddH2(doc,
            IL8N.IL8NHelper._getstring(category, "S178", "[7.2.1] - MANAGEMENT RESPONSIBILITIES"));

        AddEmptyPara(doc);
        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S21", "Policy: "),
            IL8N.IL8NHelper._getstring(category, "S180",
                "The organisation will ensure that its management requires employees, contractors, and third-party users to apply the procedures and controls as specified within the organisation's established policies and procedures."));

        AddEmptyPara(doc);
    }

    /// <summary>
    /// Writes clause 7.2.2. It adds the heading and Policy, an introduction, a nine-item list a) to
    /// i) of awareness-program topics (keys S185 to S193), and a closing Procedure.
    /// </summary>
    private static void HumanResource_2Sub2(WordDocument doc)
    {
        AddH2(doc,
            IL8N.IL8NHelper._getstring(category, "S181",
                "[7.2.2] - INFORMATION SECURITY AWARENESS, EDUCATION, AND TRAINING."));
        AddEmptyPara(doc);

        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S21", "Policy: "),
            IL8N.IL8NHelper._getstring(category, "S183",
                "The organisation has implemented a formal security awareness program to inform and educate personnel about the importance of sensitive and/or confidential information security. All employees and third-party users of the information processing system will receive information security awareness training."));

        AddEmptyPara(doc);

        // Introduces the lettered list below, ending with a colon like the other list
        // introductions.
        AddPara(doc, IL8N.IL8NHelper._getstring(category, "S184",
            "Based on industry practices, the basis of the organisation's awareness program educates personnel on:"));

        AddEmptyPara(doc);

        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S185",
            "a)\tapplicable policies and laws associated with security awareness and the importance of compliance and the impact on information processing system security"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S186",
            "b)\tthe relevant security terms such as vulnerabilities, threats, risk, asset (i.e. information processing system's system component), and impact"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S187",
            "c)\tdiscuss the system component assets and types of sensitive and/or confidential information to be protected and the reasons for safeguarding the information processing system's system components and sensitive and/or confidential information"));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S188",
            "d)\tstate the organisation's position and requirements for maintaining the confidentiality, integrity, and availability of sensitive and/or confidential information either when the sensitive and/or confidential information is stored or in transmission."));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S189",
            "e)\tdescribe various types of threats (malicious software including Trojans, viruses, and other types of malware) and vulnerabilities and how to recognise when and where security problems exist."));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S190",
            "f)\taddress the rules of user behaviour as well as describe the roles and responsibilities for complying with policies and procedures.  Rules of behaviour should include rules and policies associated with the use of email, web browsing, passwords, other technologies, and practices."));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S191",
            "g)\troles and responsibilities of individuals either as employee and/or third-party users, system component administrators, or security compliance administrators."));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S192",
            "h)\tcontinuing awareness and education can occur through the use of posters, letters, mailers, periodic training, internal email newsletters, and signage in common areas."));
        AddEmptyPara(doc);
        AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S193",
            "i)\tall information processing system users and system component administrators must sign an acknowledgement of the organisation's security policy and acknowledge that they have participated in the awareness program and have been made aware of the organisation's security policies and practices."));

        AddEmptyPara(doc);
        // The Procedure comes after the whole list, which differs from clauses where the Procedure
        // body itself introduces the list.
        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S24", "Procedure: "),
            IL8N.IL8NHelper._getstring(category, "S195",
                "Put a security awareness program in place to educated personnel on the above policies as well as inform information processing system users and system component administrators on new threats and security practices."));

        AddEmptyPara(doc);
    }

    /// <summary>
    /// Writes clause 7.2.3. Like 7.2.1, it contains only a heading and a Policy paragraph.
    /// </summary>
    private static void HumanResource_2Sub3(WordDocument doc)
    {
        AddH2(doc,
            IL8N.IL8NHelper._getstring(category, "S196", "[7.2.3] - DISCIPLINARY ACTIONS AND SANCTIONS"));

        AddEmptyPara(doc);
        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S21", "Policy: "),
            IL8N.IL8NHelper._getstring(category, "S198",
                "The organisation will formalise and communicate the disciplinary process that will be used to Sanction employees or third parties that fail to comply with policies with regard to the handling of sensitive data and/or commit an information security breach."));

        AddEmptyPara(doc);
    }

    /// <summary>
    /// Writes section 7.3 with a border heading and its Policy, then its two subsection writers.
    /// </summary>
    private static void HumanResource_3(WordDocument doc)
    {
        AddBorderParagraph(doc,
            IL8N.IL8NHelper._getstring(category, "S199", "[7.3] - TERMINATION AND CHANGE OF EMPLOYMENT RESPONSIBILITIES"));

        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S21", "Policy: "),
            IL8N.IL8NHelper._getstring(category, "S201",
                "The organisation will protect its interests when changing employee roles or terminating employment."));

        AddEmptyPara(doc);

        // The calls run in order, so 7.3.1 comes before whatever HumanResource_3Sub2 writes.
        HumanResource_3Sub1(doc);

        HumanResource_3Sub2(doc);
    }

    /// <summary>
    /// Writes clause 7.3.1: a heading, a Policy on duties that continue after employment ends, and
    /// one paragraph on the offboarding process.
    /// </summary>
    private static void HumanResource_3Sub1(WordDocument doc)
    {
        AddH2(doc,
            IL8N.IL8NHelper._getstring(category, "S202", "[7.3.1] - TERMINATION OR CHANGE OF EMPLOYMENT RESPONSIBILITIES"));
        AddEmptyPara(doc);

        AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S21", "Policy: "),
            IL8N.IL8NHelper._getstring(category, "S204",
                "Information security responsibilities and duties that remain valid after termination or change of employment should be defined and communicated."));
        AddEmptyPara(doc);

        // This is a plain paragraph with no Procedure label, and it is the clause's last content
        // before the closing blank.
        AddPara(doc, IL8N.IL8NHelper._getstring(category, "S205",
            "The organisation's employee offboarding process should be documented and followed and should include all procedures that terminate the employee or third-party user's access to the information processing system and facilities and protect information previously handled by the employee or third party (i.e. workforce member)."));

        // The closing empty paragraph keeps the gap before the next heading the caller writes.
        AddEmptyPara(doc);
    }
}
