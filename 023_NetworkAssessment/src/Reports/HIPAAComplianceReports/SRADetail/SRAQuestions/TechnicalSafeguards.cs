/*
 * Holds the Technical Safeguards questions of a HIPAA security risk assessment, which cite
 * §164.312, and turns them into Word paragraphs. SetDictionary builds a new dictionary of 44
 * entries on every call. Each key is the identifier, section and Standard, Required or Addressable
 * label, ending in a space, and each value is the question text. Display calls SetDictionary
 * itself and returns one two-run paragraph per entry, in the same way as
 * AdministrativeSafeguards.Display. No state is shared, so the methods can be called in any order.
 */
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.HIPAAComplianceReports.SRADetail.SRAQuestions
{
    /// <summary>
    /// Has only static members and no fields, so every call rebuilds its data from scratch.
    /// </summary>
    public class TechnicalSafeguards
    {

        /// <summary>
        /// Returns a new dictionary on each call, so a caller can change it without affecting later
        /// calls or Display. The key is the heading and the value is the question.
        /// </summary>
        public static Dictionary<string, string> SetDictionary()
        {
            // Uses the default ordinal comparer, and Add throws ArgumentException on a key that is
            // already present. Any repeated key string would therefore stop both SetDictionary and
            // Display. Keys that differ only in spacing are treated as different.
            Dictionary<string, string> SRAQuestions = new Dictionary<string, string>();

            // T1 to T4 cite §164.312(a)(1). The T2 key has a space after "§" and the T3 key has
            // two spaces before "Standard". Keys are used as written, so these spacings appear in
            // the headings, and a lookup by key must match them exactly, including the trailing
            // space.
            SRAQuestions.Add("T1 - §164.312(a)(1) Standard ", "Does your practice have policies and procedures requiring safeguards to limit access to ePHI to those persons and software programs appropriate for their role?");
            SRAQuestions.Add("T2 - § 164.312(a)(1) Standard ", "Does your practice have policies and procedures to grant access to ePHI based on the person or software programs appropriate for their role?");
            SRAQuestions.Add("T3 - §164.312(a)(1)  Standard ", "Does your practice analyze the activities performed by all of its workforce and service providers to identify the extent to which each needs access to ePHI?");
            SRAQuestions.Add("T4 - §164.312(a)(1) Standard ", "Does your practice identify the security settings for each of its information systems and electronic devices that control access?");
            // T5 to T22 cite §164.312(a)(2). T5 to T16 are Required and T17 to T22 are
            // Addressable. The section strings repeat across many entries, so the identifier alone
            // keeps each key unique.
            SRAQuestions.Add("T5 - §164.312(a)(2)(i) Required ", "Does your practice have policies and procedures for the assignment of a unique identifier for each authorized user?");
            SRAQuestions.Add("T6 - §164.312(a)(2)(i) Required ", "Does your practice require that each user enter a unique user identifier prior to obtaining access to ePHI?");
            SRAQuestions.Add("T7 - §164.312(a)(2)(ii) Required ", "Does your practice have policies and procedures to enable access to ePHI in the event of an emergency?");
            SRAQuestions.Add("T8 - §164.312(a)(2)(ii) Required ", "Does your practice define what constitutes an emergency and identify the various types of emergencies that are likely to occur?");
            SRAQuestions.Add("T9 - §164.312(a)(2)(ii) Required ", "Does your practice have policies and procedures for creating an exact copy of ePHI as a backup?");
            SRAQuestions.Add("T10 - §164.312(a)(2)(ii) Required ", "Does your practice back up ePHI by saving an exact copy to a magnetic disk/tape or a virtual storage, such as a cloud environment?");
            SRAQuestions.Add("T11 - §164.312(a)(2)(ii) Required ", "Does your practice have back up information systems so that it can access ePHI in the event of an emergency or when your practice's primary systems become unavailable?");
            SRAQuestions.Add("T12 - §164.312(a)(2)(ii) Required ", "Does your practice have the capability to activate emergency access to its information systems in the event of a disaster?");
            SRAQuestions.Add("T13 - §164.312(a)(2)(ii) Required ", "Does your practice have policies and procedures to identify the role of the individual accountable for activating emergency access settings when necessary?");
            SRAQuestions.Add("T14 - §164.312(a)(2)(ii) Required ", "Does your practice designate a workforce member who can activate the emergency access settings for your information systems?");
            SRAQuestions.Add("T15 - §164.312(a)(2)(ii) Required ", "Does your practice test access when evaluating its ability to continue accessing ePHI and other health records during an emergency?");
            SRAQuestions.Add("T16 - §164.312(a)(2)(ii) Required ", "Does your practice effectively recover from an emergency and resume normal operations and access to ePHI?");
            SRAQuestions.Add("T17 - §164.312(a)(2)(ii) Addressable ", "Does your practice have policies and procedures that require an authorized user's session to be automatically logged-off after a predetermined period of inactivity?");
            SRAQuestions.Add("T18 - §164.312(a)(2)(ii) Addressable ", "Does a responsible person in your practice know the automatic logoff settings for its information systems and electronic devices?");
            SRAQuestions.Add("T19 - §164.312(a)(2)(ii) Addressable ", "Does your practice activate an automatic logoff that terminates an electronic session after a predetermined period of user inactivity?");
            SRAQuestions.Add("T20 - §164.312(a)(2)(iv) Addressable ", "Does your practice have policies and procedures for implementing mechanisms that can encrypt and decrypt ePHI?");
            SRAQuestions.Add("T21 - §164.312(a)(2)(iv) Addressable ", "Does your practice know the encryption capabilities of its information systems and electronic devices?");
            SRAQuestions.Add("T22 - §164.312(a)(2)(iv) Addressable ", "Does your practice control access to ePHI and other health information by using encryption/decryption methods to deny access to unauthorized users?");
            // T23 to T31 all cite §164.312(b) as Standard, so these nine keys differ only in their
            // identifier.
            SRAQuestions.Add("T23 - §164.312(b) Standard ", "Does your practice have policies and procedures identifying hardware, software, or procedural mechanisms that record or examine information systems activities?");
            SRAQuestions.Add("T24 - §164.312(b) Standard ", "Does your practice identify its activities that create, store, and transmit ePHI and the information systems that support these business processes?");
            SRAQuestions.Add("T25 - §164.312(b) Standard ", "Does your practice categorize its activities and information systems that create, transmit or store ePHI as high, moderate or low risk based on its risk analyses?");
            SRAQuestions.Add("T26 - §164.312(b) Standard ", "Does your practice use the evaluation from its risk analysis to help determine the frequency and scope of its audits, when identifying the activities that will be tracked?");
            SRAQuestions.Add("T27 - §164.312(b) Standard ", "Does your practice have audit control mechanisms that can monitor, record and/or examine information system activity?");
            SRAQuestions.Add("T28 - §164.312(b) Standard ", "Does your practice have policies and procedures for creating, retaining, and distributing audit reports to appropriate workforce members for review?");
            SRAQuestions.Add("T29 - §164.312(b) Standard ", "Does your practice generate the audit reports and distribute them to the appropriate people for review?");
            SRAQuestions.Add("T30 - §164.312(b) Standard ", "Does your practice have policies and procedures establishing retention requirements for audit purposes?");
            SRAQuestions.Add("T31 - §164.312(b) Standard ", "Does your practice retain copies of its audit/access records?");
            // T32 and T33 cite §164.312(c), and T34 to T37 cite §164.312(d) as Required.
            SRAQuestions.Add("T32 - §164.312(c)(1) Standard ", "Does your practice have policies and procedures for protecting ePHI from unauthorized modification or destruction?");
            SRAQuestions.Add("T33 - §164.312(c)(2) Addressable ", "Does your practice have mechanisms to corroborate that ePHI has not been altered, modified or destroyed in an unauthorized manner?");
            SRAQuestions.Add("T34 - §164.312(d) Required ", "Does your practice have policies and procedures for verification of a person or entity seeking access to ePHI is the one claimed?");
            SRAQuestions.Add("T35 - §164.312(d) Required ", "Does your practice know the authentication capabilities of its information systems and electronic devices to assure that a uniquely identified user is the one claimed?");
            SRAQuestions.Add("T36 - §164.312(d) Required ", "Does your practice use the evaluation from its risk analysis to select the appropriate authentication mechanism?");
            SRAQuestions.Add("T37 - §164.312(d) Required ", "Does your practice protect the confidentiality of the documentation containing access control records (list of authorized users and passwords)?");
            // T38 onward cite §164.312(e), first (e)(1) as Standard and then the Addressable
            // subparagraphs of (e)(2). The entry added last becomes the last paragraph when
            // enumeration follows insertion order.
            SRAQuestions.Add("T38 - §164.312(e)(1) Standard ", "Does your practice have policies and procedures for guarding against unauthorized access of ePHI when it is transmitted on an electronic network?");
            SRAQuestions.Add("T39 - §164.312(e)(1) Standard ", "Do your practice implement safeguards, to assure that ePHI is not accessed while en-route to its intended recipient? ");
            SRAQuestions.Add("T40 - §164.312(e)(2)(i) Addressable ", "Does your practice know what encryption capabilities are available to it for encrypting ePHI being transmitted from one point to another?");
            SRAQuestions.Add("T41 - §164.312(e)(2)(i) Addressable ", "Does your practice take steps to reduce the risk that ePHI can be intercepted or modified when it is being sent electronically?");
            SRAQuestions.Add("T42 - §164.312(e)(2)(i) Addressable ", "Does your practice implement encryption as the safeguard to assure that ePHI is not compromised when being transmitted from one point to another?");
            SRAQuestions.Add("T44 - §164.312(e)(2)(ii) Addressable ", "Does your practice have policies and procedures for encrypting ePHI when deemed reasonable and appropriate?");
            SRAQuestions.Add("T45 - §164.312(e)(2)(ii) Addressable ", "When analyzing risk, does your practice consider the value of encryption for assuring the integrity of ePHI is not accessed or modified when it is stored or transmitted?");

            // The returned dictionary holds exactly the 44 entries added above and is never empty.
            return SRAQuestions;
        }

        /// <summary>
        /// Produces one paragraph per question. The list has as many items as the dictionary has
        /// entries, which is 44 for the current data.
        /// </summary>
        public static List<Paragraph> Display()
        {
            // Builds its own dictionary instead of taking one from a caller, so edits a caller
            // made to an earlier returned dictionary are not reflected here.
            Dictionary<string, string> SRAQuestions = SetDictionary();
            List<Paragraph> paragraphs = new List<Paragraph>();
            // The output order is the dictionary's enumeration order. Dictionary does not document
            // that this order equals the order of the Add calls, so the report order depends on
            // how the dictionary enumerates.
            foreach (KeyValuePair<string, string> SRASet in SRAQuestions)
            {
                // A separate paragraph for each entry keeps every question on its own line.
                Paragraph paragraph = new Paragraph();
                // The key run passes true as the first flag of OfficeWordAPIUtil.CreateRun, and
                // the text run passes false for every flag. The two runs therefore differ only in
                // that one setting.
                Run question = OfficeWordAPIUtil.CreateRun(SRASet.Key, true, false, false);
                Run text = OfficeWordAPIUtil.CreateRun(SRASet.Value, false, false, false);

                // The key run goes first so its trailing space separates it from the question. For
                // example, "T1 - §164.312(a)(1) Standard " followed by "Does your practice..."
                // reads "...Standard Does your practice...".
                paragraph.Add(question);
                paragraph.Add(text);

                paragraphs.Add(paragraph);
            }
            // The caller receives a new list on each call. The list is never empty for the current
            // data, since the dictionary always has 44 entries.
            return paragraphs;
        }
    }
}
