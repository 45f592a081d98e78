/*
 * Holds the Physical Safeguards questions of a HIPAA security risk assessment, which cite
 * §164.310. SetDictionary builds a new dictionary of 38 entries, PH1 to PH38, on every call. Each
 * key is the identifier, section and label, ending in a space, and each value is the question
 * text. The class only supplies the data and builds no Word paragraphs, so any caller formats the
 * entries itself.
 */
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.HIPAAComplianceReports.SRADetail.SRAQuestions
{
    /// <summary>
    /// Has one static method and no fields, so nothing carries over from one call to the next.
    /// </summary>
    public class PhysicalSafeguards
    {

        /// <summary>
        /// Returns a new instance on each call, so a caller that changes the returned dictionary
        /// affects only its own copy. The key is the heading and the value is the question.
        /// </summary>
        public static Dictionary<string, string> SetDictionary()
        {
            // Dictionary.Add throws ArgumentException on a key that is already present. Because
            // the default comparer is ordinal, even a one-space difference makes two keys
            // distinct. Values are never compared, so identical question texts under different
            // keys are accepted.
            Dictionary<string, string> SRAQuestions = new Dictionary<string, string>();

            // PH1 to PH4 cite §164.310(a)(1) and share the same section text, so only the
            // identifier keeps their keys unique. The trailing space matches the key layout of the
            // other safeguard classes, where the key is placed directly before the question text.
            SRAQuestions.Add("PH1 - §164.310(a)(1) Standard ", "Do you have an inventory of the physical systems, devices, and media in your office space that are used to store or contain ePHI?");
            SRAQuestions.Add("PH2 - §164.310(a)(1) Standard ", "Do you have policies and procedures for the physical protection of your facilities and equipment? This includes controlling the environment inside the facility.");
            SRAQuestions.Add("PH3 - §164.310(a)(1) Standard ", "Do you have policies and procedures for the physical protection of your facilities and equipment? This includes controlling the environment inside the facility.");
            SRAQuestions.Add("PH4 - §164.310(a)(1) Standard ", "Do you have physical protections in place to manage physical security risks, such as a) locks on doors and windows and b) cameras in nonpublic areas to monitor all entrances and exits?");
            // PH5 to PH18 cover the four Addressable subparagraphs of §164.310(a)(2), from (i) to
            // (iv), in ascending order.
            SRAQuestions.Add("PH5 - §164.310(a)(2)(i) Addressable ", "Do you plan and coordinate physical (facilities) and technical (information systems, mobile devices, or workstations) security-related activities (such as testing) before doing such activities to reduce the impact on your practice assets and individuals?");
            SRAQuestions.Add("PH6 - §164.310(a)(2)(i) Addressable ", "Have you developed policies and procedures that plan for your workforce (and your information technology service provider or contracted information technology support) to gain access to your facility and its ePHI during a disaster?");
            SRAQuestions.Add("PH7 - §164.310(a)(2)(i) Addressable ", "If a disaster happens, does your practice have another way to get into your facility or offsite storage location to get your ePHI?");
            SRAQuestions.Add("PH8 - §164.310(a)(2)(ii) Addressable ", "Do you have policies and procedures for the protection of keys, combinations, and similar physical access controls?");
            SRAQuestions.Add("PH9 - §164.310(a)(2)(ii) Addressable ", "Do you have policies and procedures governing when to re-key locks or change combinations when, for example, a key is lost, a combination is compromised, or a workforce member is transferred or terminated?");
            SRAQuestions.Add("PH10 - §164.310(a)(2)(ii) Addressable ", "Do you have a written facility security plan?");
            SRAQuestions.Add("PH11 - §164.310(a)(2)(ii) Addressable ", "Do you take the steps necessary to implement your facility security plan?");
            SRAQuestions.Add("PH12 - §164.310(a)(2)(iii) Addressable ", "Do you have a Facility User Access List of workforce members, business associates, and others who are authorized to access your facilities where ePHI and related information systems are located?");
            SRAQuestions.Add("PH13 - §164.310(a)(2)(iii) Addressable ", "Do you periodically review and approve a Facility User Access List and authorization privileges, removing from the Access List personnel no longer requiring access?");
            SRAQuestions.Add("PH14 - §164.310(a)(2)(iii) Addressable ", "Does your practice have procedures to control and validate someone's access to your facilities based on that person's role or job duties?");
            SRAQuestions.Add("PH15 - §164.310(a)(2)(iii) Addressable ", "Do you have procedures to create, maintain, and keep a log of who accesses your facilities (including visitors), when the access occurred, and the reason for the access?");
            SRAQuestions.Add("PH16 - §164.310(a)(2)(iii) Addressable ", "Has your practice determined whether monitoring equipment is needed to enforce your facility access control policies and procedures?");
            SRAQuestions.Add("PH17 - §164.310(a)(2)(iv) Addressable ", "Do you have maintenance records that include the history of physical changes, upgrades, and other modifications for your facilities and the rooms where information systems and ePHI are kept?");
            SRAQuestions.Add("PH18 - §164.310(a)(2)(iv) Addressable ", "Do you have a process to document the repairs and modifications made to the physical security features that protect the facility, administrative offices, and treatment areas?");
            // PH19 to PH21 cite §164.310(b), and PH22 to PH29 cite §164.310(c). Within each group
            // the keys differ only in the identifier.
            SRAQuestions.Add("PH19 - §164.310(b) Standard ", "Does your practice keep an inventory and a location record of all of its workstation devices?");
            SRAQuestions.Add("PH20 - §164.310(b) Standard ", "Has your practice developed and implemented workstation use policies and procedures?");
            SRAQuestions.Add("PH21 - §164.310(b) Standard ", "Has your practice documented how staff, employees, workforce members, and non-employees access your workstations?");
            SRAQuestions.Add("PH22 - §164.310(c) Standard ", "Does your practice have policies and procedures that describe how to prevent unauthorized access of unattended workstations?");
            SRAQuestions.Add("PH23 - §164.310(c) Standard ", "Does your practice have policies and procedures that describe how to position workstations to limit the ability of unauthorized individuals to view ePHI?");
            SRAQuestions.Add("PH24 - §164.310(c) Standard ", "Have you put any of your practice's workstations in public areas?");
            SRAQuestions.Add("PH25 - §164.310(c) Standard ", "Does your practice use laptops and tablets as workstations? If so, does your practice have specific policies and procedures to safeguard these workstations?");
            SRAQuestions.Add("PH26 - §164.310(c) Standard ", "Does your practice have physical protections in place to secure your workstations?");
            SRAQuestions.Add("PH27 - §164.310(c) Standard ", "Do you regularly review your workstations' locations to see which areas are more vulnerable to unauthorized use, theft, or viewing of the data?");
            SRAQuestions.Add("PH28 - §164.310(c) Standard ", "Does your practice have physical protections and other security measures to reduce the chance for inappropriate access of ePHI through workstations? This could include using locked doors, screen barriers, cameras, and guards.");
            SRAQuestions.Add("PH29 - §164.310(c) Standard ", "Do your policies and procedures set standards for workstations that are allowed to be used outside of your facility?");
            // PH30 to PH38 cite §164.310(d): four Standard entries under (d)(1), then Required
            // entries for (d)(2)(i) and (ii), then Addressable entries for (iii) and (iv).
            SRAQuestions.Add("PH30 - §164.310(d)(1) Standard ", "Does your practice have security policies and procedures to physically protect and securely store electronic devices and media inside your facility(ies) until they can be securely disposed of or destroyed?");
            SRAQuestions.Add("PH31 - §164.310(d)(1) Standard ", "Do you remove or destroy ePHI from information technology devices and media prior to disposal of the device?");
            SRAQuestions.Add("PH32 - §164.310(d)(1) Standard ", "Do you maintain records of the movement of electronic devices and media inside your facility?");
            SRAQuestions.Add("PH33 - §164.310(d)(1) Standard ", "Have you developed and implemented policies and procedures that specify how your practice should dispose of electronic devices and media containing ePHI?");
            SRAQuestions.Add("PH34 - §164.310(d)(2)(i) Required ", "Do you require that all ePHI is removed from equipment and media before you remove the equipment or media from your facilities for offsite maintenance or disposal?");
            SRAQuestions.Add("PH35 - §164.310(d)(2)(ii) Required ", "Do you have procedures that describe how your practice should remove ePHI from its storage media/ electronic devices before the media is re-used?");
            SRAQuestions.Add("PH36 - §164.310(d)(2)(iii) Addressable ", "Does your practice maintain a record of movements of hardware and media and the person responsible for the use and security of the devices or media containing ePHI outside the facility?");
            SRAQuestions.Add("PH37 - §164.310(d)(2)(iii) Addressable ", "Do you maintain records of employees removing electronic devices and media from your facility that has or can be used to access ePHI?");
            SRAQuestions.Add("PH38 - §164.310(d)(2)(iv) Addressable ", "Does your organization create backup files prior to the movement of equipment or media to ensure that data is available when it is needed?");

            // The dictionary always holds exactly the 38 entries added above and is never empty.
            return SRAQuestions;
        }
    }
}
