/*
 * Writes the ISO 27001 access-control clauses 9.2 to 9.4 (user access management, user
 * responsibilities, and system and application access control) into a WordDocument as fixed policy
 * and procedure text. Three entry methods, AccessControl_2, AccessControl_3 and AccessControl_4,
 * each write a bordered clause heading and an introduction, then call their Sub methods in clause
 * order. Each Sub method writes an H2 heading followed by that clause's paragraphs. Every text
 * goes through _getstring or _getstringBullet with the shared category field, a key and an English
 * text, and the result goes to a paragraph helper with the same doc. The methods only read
 * category, so the document's content order is set entirely by the order of the calls.
 */
using Independentsoft.Office.Document;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using static NetworkAssessment.IL8N.IL8NHelper;
namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPRISO27001PoliciesAndProcedures2
    {
        /// <summary>
        /// Writes clause 9.2 and all its subclauses. The intro paragraphs come first, then the nine
        /// Sub methods in a fixed sequence that mirrors the clause numbering (9.2.1, the unnumbered
        /// unique-ID section, 9.2.2 to 9.2.6, then 9.2.6.A and 9.2.6.B).
        /// </summary>
        private static void AccessControl_2(WordDocument doc)
        {
            // The top-level clause heading uses AddBorderParagraph rather than AddH2, which sets
            // it apart from the subclause headings. No empty paragraph is added directly after it,
            // and AccessControl_3 and AccessControl_4 follow the same pattern.
            AddBorderParagraph(doc, _getstring(category, "S334", "[9.2] - USER ACCESS MANAGEMENT"));
            // AddParaBoldNormal takes two texts, a label and a body. The label key S21 ("Policy:
            // ") is shared by every policy paragraph in these methods, so changing that one entry
            // changes every such label at once.
            AddParaBoldNormal(doc, _getstring(category, "S21", "Policy: "), _getstring(category, "S336", "The organisation will implement procedures, controls, and monitoring to ensure authorised user access and to prevent unauthorised access to information processing systems and services."));
            // Each content paragraph is followed by one AddEmptyPara call, which puts a blank line
            // between items. Adding a paragraph without the matching empty call would run it into
            // the next one.
            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S337", "The information processing system environment and system component access rights and privileges are granted to employee and third-party users upon the user's role and job function within the organisation."));
            AddEmptyPara(doc);
            // Key S24 supplies the shared "Procedure: " label, used the same way as S21 for
            // policies.
            AddParaBoldNormal(doc, _getstring(category, "S24", "Procedure: "), _getstring(category, "S339", "To validate that access policies are being followed, the organisation will generate regular monthly reports to determine if generic accounts are used which do not support logging the individual's access to information processing systems or system components.  "));
            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S340", "As a part of this process, periodic reviews of users' job functions versus their assigned access rights and privileges to the information processing system environment and system components will be examined to ensure that the \"least privileges\" have been assigned to the user based on their current job function."));
            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S341", "The organisation will also review and determine what employee users, third-party users, and administrator users have not logged into the information processing system as an indicator that their work is being delegated to others or that they are 'piggy-backing' on another user's login."));
            AddEmptyPara(doc);
            // These calls must run in this order. AccessControl_2Sub7 ends with "based upon the
            // following policies and procedures:", and that sentence is completed by the 9.2.6.A
            // and 9.2.6.B sections written by Sub8 and Sub9 right after it.
            AccessControl_2Sub1(doc);
            AccessControl_2Sub2(doc);
            AccessControl_2Sub3(doc);
            AccessControl_2Sub4(doc);
            AccessControl_2Sub5(doc);
            AccessControl_2Sub6(doc);
            AccessControl_2Sub7(doc);
            AccessControl_2Sub8(doc);
            AccessControl_2Sub9(doc);
        }
        /// <summary>
        /// Writes 9.2.1. A policy paragraph and two plain paragraphs are followed by a lettered
        /// list a) to d) introduced by the S346 sentence.
        /// </summary>
        private static void AccessControl_2Sub1(WordDocument doc)
        {
            AddH2(doc, _getstring(category, "S342", "[9.2.1] - USER REGISTRATION AND DE-REGISTRATION"));
            AddEmptyPara(doc);
            // The English text ends with a trailing space, as several other texts in this class
            // do. It is passed through unchanged, along with the key.
            AddParaBoldNormal(doc, _getstring(category, "S21", "Policy: "), _getstring(category, "S344", "The organisation will implement a formalised user registration and de-registration process to enable the assignment of system access rights to user identifiers (user IDs) used to access the information processing system. "));
            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S345", "Rights associated with a user's ID will be modified as required when the user's role changes within the organisation. "));
            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S346", "The process for managing user IDs should include: "));
            AddEmptyPara(doc);
            // AddPara25 carries the lettered list items. The letter, the tab and the item text are
            // all part of the one string, so the letter belongs to the localisable text and is not
            // generated in code.
            AddPara25(doc, _getstring(category, "S347", "a)\tusing unique user IDs to enable users to be linked to and held responsible for their actions; the use of shared IDs should only be permitted where they are necessary for business or operational reasons and should be approved and documented"));
            AddEmptyPara(doc);
            // The cross-reference "see 9.2.6" points at the section that AccessControl_2Sub7
            // writes later in the same run.
            AddPara25(doc, _getstring(category, "S348", "b)\timmediately disabling or removing user IDs of users who have left the organisation (see 9.2.6)"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S349", "c)\tperiodically identifying and removing or disabling redundant user IDs"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S350", "d)\tensuring that redundant user IDs are not issued to other users"));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Writes the unique-user-ID section. Its heading carries no bracketed clause number,
        /// unlike the other H2 headings here. It is the only method in this class that uses the
        /// bullet helpers, and it adds a training paragraph as well as the policy and procedure.
        /// </summary>
        private static void AccessControl_2Sub2(WordDocument doc)
        {
            AddH2(doc, _getstring(category, "S351", "USE OF UNIQUE USER IDS"));
            AddEmptyPara(doc);
            // The policy body ends with "Our organisation will:", which introduces the three
            // bullet items written next, so those calls must stay directly after it.
            AddParaBoldNormal(doc, _getstring(category, "S21", "Policy: "), _getstring(category, "S353", "Each individual that accesses sensitive information, such as the information processing system, its system components and/or organisation data via a computer at work will be granted some form of unique user identification such as a login ID.  At no time will any information processing system user allow anyone else to use their unique ID.  Likewise, at no time will any employee or third-party information processing system user use anyone else's ID. Our organisation will:"));
            AddEmptyPara(doc);
            // Bullet items go through _getstringBullet and AddPara25Bullet instead of the
            // _getstring and AddPara25 pair. Each text starts with a tab, and unlike the lettered
            // items there is no letter before it.
            AddPara25Bullet(doc, _getstringBullet(category, "S354", "\tdevelop a standard convention for assigning unique user identifiers."));
            AddEmptyPara(doc);
            AddPara25Bullet(doc, _getstringBullet(category, "S355", "\tmaintain a secure record of unique user identifiers assigned."));
            AddEmptyPara(doc);
            AddPara25Bullet(doc, _getstringBullet(category, "S356", "\ttrack individual activities and record events as required by policies such as Audit and Information System Activity Review. "));
            AddEmptyPara(doc);
            // The procedure text describes the same generic-account and unused-login reviews as
            // the 9.2 introduction and the 9.2.3 procedure, under its own key S358. Editing one of
            // these texts does not update the others.
            AddParaBoldNormal(doc, _getstring(category, "S24", "Procedure: "), _getstring(category, "S358", "To validate that access policies are being followed, regularly review user login reports to determine if generic accounts are used which do not support logging the individual's access to system components and sensitive data.  Also determine which users have not logged into the system as an indicator that their work is being delegated to others or that they are 'piggy-backing' on another user's login."));
            AddEmptyPara(doc);
            // Key S1243 supplies the "Training Considerations: " label. It appears only in this
            // method in this class.
            AddParaBoldNormal(doc, _getstring(category, "S1243", "Training Considerations: "), _getstring(category, "S359", "Work staff should be trained to never access organisation data using generic passwords; logging in as someone else; or accessing a system left logged in by someone else. Staff should be familiar with the Sanction Policy and know what to expect if the rules are violated."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Writes 9.2.2 user access provisioning: one policy paragraph, then a procedure label
        /// whose body introduces the lettered controls a) to f).
        /// </summary>
        private static void AccessControl_2Sub3(WordDocument doc)
        {
            AddH2(doc, _getstring(category, "S360", "[9.2.2] - USER ACCESS PROVISIONING "));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, _getstring(category, "S21", "Policy: "), _getstring(category, "S362", "The organisation will implement a user access provisioning process to assign or revoke access rights for all user types to all information processing systems, services, and system components."));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, _getstring(category, "S24", "Procedure: "), _getstring(category, "S364", "The user access rights provisioning process and controls include:"));
            AddEmptyPara(doc);
            // Each lettered item has its own key, S365 to S370 in sequence, so reordering the
            // calls reorders the printed letters only if the texts are changed to match, because
            // the letters are fixed inside each string.
            AddPara25(doc, _getstring(category, "S365", "a)\taccess rights will only be provisioned for an User Identifier (User ID) after authorisation granting access to the information processing system and/or its components from the Information Security Officer (ISO), or the ISO's designated representative"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S366", "b)\tverification that the level of access granted to the user is consistent with organisation's access policies and is consistent with the segregation of duties requirements set forth in the security policy"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S367", "c)\tverifying that access rights are not granted by network administrators or a third-party IT service provider until the official authorisation granting the employee or third-party network access rights is complete"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S368", "d)\testablishing and maintaining a written log of the granting of information processing system and facilities access rights to employees and third parties"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S369", "e)\tchanging or revoking access rights to be consistent with user's job role or employment status with the organisation"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S370", "f)\tperforming access rights reviews with the information processing system's owners"));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Writes 9.2.3 privileged access rights. The policy paragraph is followed by a plain
        /// paragraph whose closing "determine their:" introduces the a) to f) review criteria, and
        /// then a procedure paragraph.
        /// </summary>
        private static void AccessControl_2Sub4(WordDocument doc)
        {
            AddH2(doc, _getstring(category, "S371", "[9.2.3] - MANAGEMENT OF PRIVILEGED ACCESS RIGHTS"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, _getstring(category, "S21", "Policy: "), _getstring(category, "S373", "The organisation will restrict and control the allocation and use of privileged access rights to users of the information processing system."));
            AddEmptyPara(doc);
            // This paragraph ends with a colon and must stay directly before the lettered items it
            // introduces.
            AddPara(doc, _getstring(category, "S374", "This policy is about employee users', third-party users' and/or system administrator users' right of access to sensitive or confidential data and information system components. The individual's job description must be reviewed to determine their:"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S375", "a)\tworkforce personnel's job role and responsibilities"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S376", "b)\tindividual rights"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S377", "c)\tthe group that this individual belongs to"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S378", "d)\tthe principle of least privilege that influences the sensitive or confidential data and/or information system component access rights granted to an individual or a third party"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S379", "e)\tbusiness need"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S380", "f)\taccess must be granted only to roles based that specifically require privileged access"));
            AddEmptyPara(doc);
            // The procedure repeats the monthly generic-account report from the 9.2 introduction,
            // narrowed here to privileged or administrator users.
            AddParaBoldNormal(doc, _getstring(category, "S24", "Procedure: "), _getstring(category, "S382", "To validate that access policies are being followed, the organisation will generate regular monthly reports to determine if generic accounts are used which do not support logging the individual's access to sensitive or confidential data and/or information system components. The organisation will also review and determine what privileged/administrator users have not logged into the information system as an indicator that their work is being delegated to others or that they are 'piggy-backing' on another user's login."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Writes 9.2.4 as a heading and a single policy paragraph, with no procedure or list.
        /// </summary>
        private static void AccessControl_2Sub5(WordDocument doc)
        {
            AddH2(doc, _getstring(category, "S383", "[9.2.4] - MANAGEMENT OF SECRET AUTHENTICATION INFORMATION OF USERS"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, _getstring(category, "S21", "Policy: "), _getstring(category, "S385", "The organisation will use a formal management process to control the allocation of secret authentication information issued for use by information processing system users."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Writes 9.2.5 as a heading and a single policy paragraph, in the same shape as
        /// AccessControl_2Sub5.
        /// </summary>
        private static void AccessControl_2Sub6(WordDocument doc)
        {
            AddH2(doc, _getstring(category, "S386", "[9.2.5] - REVIEW OF USER ACCESS RIGHTS"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, _getstring(category, "S21", "Policy: "), _getstring(category, "S388", "The organisation will review a user's access rights on a periodic basis. Whenever a user's role or job changes, the organisation will validate and update appropriate access to information and information processing systems as necessary."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Writes the 9.2.6 introduction. Unlike its neighbours it has no "Policy: " label and uses
        /// plain AddPara calls, and it ends on a lead-in sentence that the next two Sub methods
        /// complete.
        /// </summary>
        private static void AccessControl_2Sub7(WordDocument doc)
        {
            AddH2(doc, _getstring(category, "S389", "[9.2.6] - REMOVAL OR ADJUSTMENT OF ACCESS RIGHTS"));
            AddEmptyPara(doc);
            // The text states that access is revoked no later than the user's last working day.
            // AccessControl_2Sub8 repeats this rule in more detail.
            AddPara(doc, _getstring(category, "S390", "The organisation will revoke access rights for users of information and information processing systems upon termination of their employment or contract at a time determined by the user's supervisor.  Access rights associated with terminated users will be revoked no later than the user's last working day. "));
            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S391", "Access rights will be removed or adjusted based upon the following policies and procedures:"));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Writes 9.2.6.A, the longest list in this class. A labelled policy is followed by items
        /// a) to h), then a labelled procedure followed by its own items a) to d). Both lists
        /// restart at a), so each list is tied to the label paragraph just before it.
        /// </summary>
        private static void AccessControl_2Sub8(WordDocument doc)
        {
            AddH2(doc, _getstring(category, "S392", "[9.2.6.A] - REMOVAL OF ACCESS RIGHTS"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, _getstring(category, "S21", "Policy: "), _getstring(category, "S394", "People are the greatest threat to the security of any organisation. It is thus important that any termination of an employee or contractor immediately results in both the Human Resources (HR) and the Information Technology (IT) departments quickly coordinating their activities to ensure:"));
            AddEmptyPara(doc);
            // This item uses key S209, which falls outside the S39x to S40x run used by the items
            // around it. The key and its English text are passed together, so the printed item is
            // the one this call names.
            AddPara25(doc, _getstring(category, "S209", "a)\tpassword access is immediately revoked"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S396", "b)\taccess to all systems and applications is revoked"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S397", "c)\tthe workforce member is removed from any systems or applications that process sensitive and/or confidential data and/or system component administration permissions"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S398", "d)\tall digital certificates are revoked"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S399", "e)\tany tokens or smart cards issued to the employee or third-party user are returned"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S400", "f)\tany keys and IDs provided to the employee or third-party users during their employment are returned"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S401", "g)\tthe employee or third-party user is not provided any access to their desk or office - any such access, if provided, must be limited and carefully supervised; if the employee or third party might know other worker's passwords, they should be changed immediately"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S402", "h)\tHR must conduct an exit interview and document any issues or concerns related to the employee or third-party user"));
            AddEmptyPara(doc);
            // The procedure's lettered list restarts at a) under the "Procedure: " label. It has
            // its own keys, S405 to S408, separate from the policy list above.
            AddParaBoldNormal(doc, _getstring(category, "S24", "Procedure: "), _getstring(category, "S404", "When an employee or third-party user that has performed job duties within the information processing system environment is terminated:"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S405", "a)\tvalidate that terminated employees or third-party users are no longer on the active user list"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S406", "b)\treview the Security Assessment report with HR to identify users that may still have access to sensitive or confidential information but are either no longer with the organisation or have a business relationship requiring access. "));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S407", "c)\tdetermine if generic accounts are used which do not support logging the individual user's access to sensitive or confidential information. "));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S408", "d)\tremember to check all systems and online services that contain sensitive or confidential information."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Writes 9.2.6.B as a heading and a single policy paragraph. It is the last section in the
        /// AccessControl_2 sequence.
        /// </summary>
        private static void AccessControl_2Sub9(WordDocument doc)
        {
            AddH2(doc, _getstring(category, "S409", "[9.2.6.B] - ADJUSTMENT OF ACCESS RIGHTS"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, _getstring(category, "S21", "Policy: "), _getstring(category, "S411", "In cases where an employee or third-party user's role has changed within the organisation, the user's access rights will be modified in accordance with the granting of least privileged access to the information processing system as defined within the organisation's information security policy."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Writes clause 9.3. A bordered heading and a one-sentence intro are followed by its
        /// single subclause.
        /// </summary>
        private static void AccessControl_3(WordDocument doc)
        {
            // As in AccessControl_2, no empty paragraph follows the bordered heading, so the intro
            // paragraph comes straight after it.
            AddBorderParagraph(doc, _getstring(category, "S412", "[9.3] - USER RESPONSIBILITIES"));
            AddPara(doc, _getstring(category, "S413", "The organisation will make users responsible for safeguarding their authentication information."));
            AddEmptyPara(doc);
            // 9.3 has only one subclause, so this is the only Sub call. Any new 9.3.x method would
            // need its own call added here, after this one, to keep clause order.
            AccessControl_3Sub1(doc);
        }
        /// <summary>
        /// Writes 9.3.1. An intro paragraph is followed by lettered practices a) to g), and a
        /// nested numbered list 1. to 5. sits under item d).
        /// </summary>
        private static void AccessControl_3Sub1(WordDocument doc)
        {
            AddH2(doc, _getstring(category, "S414", "[9.3.1] - USE OF SECRET AUTHENTICATION INFORMATION"));
            AddEmptyPara(doc);
            // Plain AddPara is used instead of the "Policy: " label pair, so this clause has no
            // bold label.
            AddPara(doc, _getstring(category, "S415", "The organisation will require users to adhere to the following practices in the use of secret authentication information:"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S416", "a)\tprotect and keep secret authentication information confidential, do not divulge this information to other employees, third-parties, or managers, including other  people with authority"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S417", "b)\tavoid keeping a record of the authentication information unless the information can be stored securely using approved storage methods"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S418", "c)\tchange secret authentication information when a compromise of the information is suspected"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S419", "d)\twhen passwords are employed as secret authentication information, follow best security practices for password creation and use, including:"));
            AddEmptyPara(doc);
            // AddPara50 writes the numbered sub-items that belong under the lettered item d)
            // above. Moving these calls away from d) would separate them from the item that
            // introduces them.
            AddPara50(doc, _getstring(category, "S420", "1.\tmemorable"));
            AddEmptyPara(doc);
            AddPara50(doc, _getstring(category, "S421", "2.\tnot based on a user's personally identifiable information (name, telephone number, date of birth)"));
            AddEmptyPara(doc);
            AddPara50(doc, _getstring(category, "S422", "3.\tsafe from dictionary attacks"));
            AddEmptyPara(doc);
            AddPara50(doc, _getstring(category, "S423", "4.\tno consecutive numbers (all-numeric) or letters (all-alphabetic)"));
            AddEmptyPara(doc);
            AddPara50(doc, _getstring(category, "S424", "5.\tif secret authentication information is temporary, change upon first use "));
            AddEmptyPara(doc);
            // The lettered list resumes at e) after the numbered sub-items. Items e) to g) use
            // AddPara25 again, at the same level as a) to d).
            AddPara25(doc, _getstring(category, "S425", "e)\tdo not share secret authentication information with other information processing system users or individuals"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S426", "f)\tensure passwords used in automated log-on processes are stored using proper protection methods"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S427", "g)\tnever use the same secret authentication information for both business and personal use"));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Writes clause 9.4. A bordered heading and a labelled policy paragraph are followed by
        /// its subclause methods in order. The calls shown here run AccessControl_4Sub1 to Sub5.
        /// </summary>
        private static void AccessControl_4(WordDocument doc)
        {
            AddBorderParagraph(doc, _getstring(category, "S428", "[9.4] - SYSTEM AND APPLICATION ACCESS CONTROL"));
            // The policy text ends with "include the following:", and the subclause sections
            // written by the calls below follow it.
            AddParaBoldNormal(doc, _getstring(category, "S21", "Policy: "), _getstring(category, "S430", "The organisation will implement controls to prevent unauthorised access to systems and applications. These controls will include the following:"));
            AddEmptyPara(doc);
            // The order of these calls sets the order of the 9.4.x sections in the document, and
            // it must match their clause numbers.
            AccessControl_4Sub1(doc);
            AccessControl_4Sub2(doc);
            AccessControl_4Sub3(doc);
            AccessControl_4Sub4(doc);
            AccessControl_4Sub5(doc);
        }
        /// <summary>
        /// Writes 9.4.1 as a heading and two plain paragraphs. It has no label and no list.
        /// </summary>
        private static void AccessControl_4Sub1(WordDocument doc)
        {
            AddH2(doc, _getstring(category, "S431", "[9.4.1] - INFORMATION ACCESS RESTRICTION"));
            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S432", "Access to information processing systems, applications, and sensitive information are restricted in accordance with access control policies and procedures. "));
            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S433", "Access controls to sensitive and/or confidential information, applications, and systems may rely upon both logical and physical access controls."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Writes 9.4.2 secure log-on procedures. Lettered items a) to l) are interrupted by a
        /// nested numbered pair under h).
        /// </summary>
        private static void AccessControl_4Sub2(WordDocument doc)
        {
            AddH2(doc, _getstring(category, "S434", "[9.4.2] - SECURE LOG-ON PROCEDURES"));
            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S435", "Access to information processing systems and applications should be controlled by secure log-on procedures as specified by access control policy."));
            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S436", "Secure log-on procedures will be implemented to:"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S437", "a)\tlimit the display of identifiers of system or application until after a successful log-on has been completed"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S438", "b)\tdisplay of a warning notice stating that the system may only be accessed by authorised users "));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S439", "c)\temploy a log-on procedure that does not display any help messages that could assist an unauthorised user to access the system"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S440", "d)\tvalidate all log-on information after all necessary credentials and required information are entered into the system; during a failed log-on attempt, the system should not indicate which information is correct or incorrect"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S441", "e)\tterminate brute force log-on attempts"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S442", "f)\tlog all successful and unsuccessful log-on attempts"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S443", "g)\treport a security incident in cases where a suspected or successful breach of system log-on controls is detected"));
            AddEmptyPara(doc);
            // Item h) ends with "display the following:", so the two AddPara50 calls that come
            // next must stay directly after it.
            AddPara25(doc, _getstring(category, "S444", "h)\tconfirm a successful log-on and display the following:"));
            AddEmptyPara(doc);
            // The numbered sub-items 1. and 2. use AddPara50 in the same way as the nested list in
            // AccessControl_3Sub1. Keys S445 and S446 carry on the same key run as the lettered
            // items.
            AddPara50(doc, _getstring(category, "S445", "1.\tdate and time of the previous successful log-on"));
            AddEmptyPara(doc);
            AddPara50(doc, _getstring(category, "S446", "2.\tdetails associated with past failed log-on attempts since the previous successful log-on to the system"));
            AddEmptyPara(doc);
            // The lettered list resumes at i) at the AddPara25 level and continues to l).
            AddPara25(doc, _getstring(category, "S447", "i)\tprevent the password from being displayed upon entry"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S448", "j)\tprevent passwords from being transmitted over a network in clear text"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S449", "k)\tterminate inactive system access sessions after a period of inactivity"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S450", "l)\trestrict the period of time a system can be accessed after log-on to minimize the period of time that unauthorised access to a system can be maintained in the event that highly sensitive systems and applications are accessed by an unauthorised user"));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Writes 9.4.3 password management: a plain intro paragraph and lettered practices a) to
        /// i), each followed by an empty paragraph.
        /// </summary>
        private static void AccessControl_4Sub3(WordDocument doc)
        {
            AddH2(doc, _getstring(category, "S451", "[9.4.3] - PASSWORD MANAGEMENT SYSTEM"));
            AddEmptyPara(doc);
            // The intro ends with "These practices include:", which introduces the lettered items
            // below.
            AddPara(doc, _getstring(category, "S452", "The organisation will institute an interactive password management system and security practices to ensure quality passwords. These practices include:"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S453", "a)\tno generic accounts"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S454", "b)\tusers can change their own password"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S455", "c)\tenforce password complexity"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S456", "d)\tpassword change on first log-on"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S457", "e)\tregular password changes"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S458", "f)\tprevent password history re-use"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S459", "g)\tprevent the display of passwords on system screens"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S460", "h)\tstore password files separately from application system data"));
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S461", "i)\tstore and transmit passwords in protected form"));
            AddEmptyPara(doc);
        }
    }
}
