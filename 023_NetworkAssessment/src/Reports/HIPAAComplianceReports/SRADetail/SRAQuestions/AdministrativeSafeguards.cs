/*
 * Holds the Administrative Safeguards questions of a HIPAA security risk assessment and turns them
 * into Word paragraphs for a report. SetDictionary builds a new dictionary on every call. Each key
 * is a question identifier followed by the Security Rule section it cites and a Standard, Required
 * or Addressable label. Each value is the question text. Display calls SetDictionary and turns
 * each entry into one paragraph made of two runs, so no state is kept between calls and the
 * methods can be called in any order. Besides the §164.308 "A" questions, the same dictionary also
 * carries the §164.314 "O" and §164.316 "PO" questions.
 */
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.HIPAAComplianceReports.SRADetail.SRAQuestions
{
    /// <summary>
    /// Has only static members and keeps no fields, so every call starts from scratch and nothing
    /// is shared between report builds.
    /// </summary>
    public class AdministrativeSafeguards
    {
                        
        /// <summary>
        /// Returns a new dictionary of 73 entries on each call: A1 to A64, then O1 to O3, then PO1
        /// to PO6. The key is the heading shown in the report and the value is the question.
        /// Nothing is cached, so a caller may add or remove entries in the returned instance
        /// without affecting later calls or Display.
        /// </summary>
        public static Dictionary<string, string> SetDictionary () 
        {
            // Uses the default comparer, which is ordinal and case-sensitive, so keys that differ
            // only in spacing count as different. Add throws ArgumentException when a key is
            // already present. Reusing an exact key string would therefore make SetDictionary
            // throw before it returns, and Display would throw with it. Values are not checked, so
            // two entries may hold the same text.
            Dictionary<string, string> SRAQuestions = new Dictionary<string, string>();
            
            // Every key ends in a space because Display places the key run right before the value
            // run with no separator of its own. For example, "A1 - §164.308(a)(1)(i) Standard "
            // followed by "Does your practice develop..." reads "...Standard Does your practice
            // develop...". Dropping the trailing space would join the label to the first word of
            // the question.
            SRAQuestions.Add("A1 - §164.308(a)(1)(i) Standard ", "Does your practice develop, document, and implement policies and procedures for assessing and managing risk to its Electronic Protected Health Information (ePHI)?");                      
            SRAQuestions.Add("A2 - §164.308(a)(1)(i) Standard ", "Does your practice have a process for periodically reviewing its risk analysis policies and procedures and making updates as necessary?");                      
            // A3 to A12 cite the lettered parts of §164.308(a)(1)(ii), from (A) to (D), and are
            // all labelled Required. Several entries share a section citation, so only the leading
            // identifier keeps those keys distinct.
            SRAQuestions.Add("A3 - §164.308(a)(1)(ii)(A) Required ", "Does your practice categorize its information systems based on the potential impact to your practice should they become unavailable?");            
            SRAQuestions.Add("A4 - §164.308(a)(1)(ii)(A) Required ", "Does your practice periodically complete an accurate and thorough risk analysis, such as upon occurrence of a significant event or change in your business organization or environment?");            
            SRAQuestions.Add("A5 - §164.308(a)(1)(ii)(B) Required ", "Does your practice have a formal documented program to mitigate the threats and vulnerabilities to ePHI identified through the risk analysis?");            
            SRAQuestions.Add("A6 - §164.308(a)(1)(ii)(B) Required ", "Does your practice assure that its risk management program prevents against the impermissible use and disclosure of ePHI.");            
            SRAQuestions.Add("A7 - §164.308(a)(1)(ii)(B) Required ", "Does your practice document the results of its risk analysis and assure the results are distributed to appropriate members of the workforce who are responsible for mitigating the threats and vulnerabilities to ePHI identified through the risk analysis?");            
            SRAQuestions.Add("A8 - §164.308(a)(1)(ii)(B) Required ", "Does your practice formally document a security plan?");            
            SRAQuestions.Add("A9 - §164.308(a)(1)(ii)(C) Required ", "Does your practice have a formal and documented process or regular human resources policy to discipline workforce members who have access to your organization's ePHI if they are found to have violated the office's policies to prevent system misuse, abuse, and any harmful activities that involve your practice's ePHI?");            
            SRAQuestions.Add("A10 - §164.308(a)(1)(ii)(C) Required ", "Does your practice include its sanction policies and procedures as part of its security awareness and training program for all workforce members?");            
            SRAQuestions.Add("A11 - §164.308(a)(1)(ii)(D) Required ", "Does your practice have policies and procedures for the review of information system activity?");            
            SRAQuestions.Add("A12 - §164.308(a)(1)(ii)(D) Required ", "Does your practice regularly review information system activity? ");
            // A13 to A16 all cite §164.308(a)(2). Their keys differ only in the identifier, which
            // is why the identifier must change whenever an entry is copied to make a new one.
            SRAQuestions.Add("A13 - §164.308(a)(2) Required ", "Does your practice have a senior-level person whose job it is to develop and implement security policies and procedures or act as a security point of contact?");
            SRAQuestions.Add("A14 - §164.308(a)(2) Required ", "Is your practice's security point of contact qualified to assess its security protections as well as serve as the point of contact for security policies, procedures, monitoring, and training?");
            SRAQuestions.Add("A15 - §164.308(a)(2) Required ", "Does your practice have a job description for its security point of contact that includes that person's duties, authority, and accountability?");
            SRAQuestions.Add("A16 - §164.308(a)(2) Required ", "Does your practice make sure that its workforce members and others with authorized access to your ePHI know the name and contact information for its security point of contact and know to contact this person if there are any security problems?");
            // Keys are shown as written, so the two spaces before "Required" here, and the double
            // spaces in A28, A29, A30 and A58, appear in the report. A lookup by key must use the
            // exact string, including inner and trailing spaces.
            SRAQuestions.Add("A17 - §164.308(a)(3)(i) Required  ", "Does your practice have a list that includes all members of its workforce, the roles assigned to each, and the corresponding access that each role enables for your practice's facilities, information systems, electronic devices, and ePHI?");            
            SRAQuestions.Add("A18 - §164.308(a)(3)(i) Required ", "Does your practice know all business associates and the access that each requires for your practice's facilities, information systems, electronic devices, and ePHI?");            
            SRAQuestions.Add("A19 - §164.308(a)(3)(i) Required ", "Does your practice clearly define roles and responsibilities along logical lines and assures that no one person has too much authority for determining who can access your practice's facilities, information systems, and ePHI?");            
            SRAQuestions.Add("A20 - §164.308(a)(3)(i) Required ", "Does your practice have policies and procedures that make sure those who need access to ePHI have access and those who do not are denied such access?");            
            SRAQuestions.Add("A21 - §164.308(a)(3)(i) Required ", "Has your practice chosen someone whose job duty is to decide who can access ePHI (and under what conditions) and to create ePHI access rules that others can follow?");            
            // A22 to A33 cover §164.308(a)(3)(ii) and (a)(4). Most are labelled Addressable, and
            // A30 is the Standard entry.
            SRAQuestions.Add("A22 - §164.308(a)(3)(ii)(A) Addressable ", "Does your practice define roles and job duties for all job functions and keep written job descriptions that clearly set forth the qualifications?");            
            SRAQuestions.Add("A23 - §164.308(a)(3)(ii)(A) Addressable ", "Does your practice have policies and procedures for access authorization that support segregation of duties? ");            
            SRAQuestions.Add("A24 - §164.308(a)(3)(ii)(A) Addressable ", "Does your practice implement procedures for authorizing users and changing authorization permissions?");            
            SRAQuestions.Add("A25 - §164.308(a)(3)(ii)(A) Addressable ", "Do your practice's policies and procedures for access authorization address the needs of those who are not members of its workforce?");            
            SRAQuestions.Add("A26 - §164.308(a)(3)(ii)(B) Addressable ", "Does your organization have policies and procedures that authorize members of your workforce to have access to ePHI and describe the types of access that are permitted?");
            SRAQuestions.Add("A27 - §164.308(a)(3)(ii)(B) Addressable ", "Do your practice's policies and procedures require screening workforce members prior to enabling access to its facilities, information systems, and ePHI to verify that users are trustworthy?");
            SRAQuestions.Add("A28 - §164.308(a)(3)(ii)(C)  Addressable ", "Does your practice have policies and procedures for terminating authorized access to its facilities, information systems, and ePHI once the need for access no longer exists?");            
            SRAQuestions.Add("A29 - §164.308(a)(3)(ii)(C)  Addressable ", "Does your practice have formal policies and policies and procedures to support when a workforce member's employment is terminated and/or a relationship with a business associate is terminated?  ");
            SRAQuestions.Add("A30 - §164.308(a)(4)(i)  Standard ", "Do your practice's policies and procedures describe the methods it uses to limit access to its ePHI?");
            SRAQuestions.Add("A31 - §164.308(a)(4)(ii)(B) Addressable ", "Does your practice have policies and procedures that explain how it grants access to ePHI to its workforce members and to other entities (business associates)?");            
            SRAQuestions.Add("A32 - §164.308(a)(4)(ii)(C) Addressable ", "Do the roles and responsibilities assigned to your practice's workforce members support and enforce segregation of duties?");            
            SRAQuestions.Add("A33 - §164.308(a)(4)(ii)(C) Addressable ", "Does your practice's policies and procedures explain how your practice assigns user authorizations (privileges), including the access that are permitted?");            
            // A34 to A43 cover §164.308(a)(5). The Standard entries come first, followed by the
            // Addressable subparagraphs (A) to (D).
            SRAQuestions.Add("A34 - §164.308(a)(5)(i) Standard ", "Does your practice have a training program that makes each individual with access to ePHI aware of security measures to reduce the risk of improper access, uses, and disclosures?");            
            SRAQuestions.Add("A35 - §164.308(a)(5)(i) Standard ", "Does your practice periodically review and update its security awareness and training program in response to changes in your organization, facilities or environment?");            
            SRAQuestions.Add("A36 - §164.308(a)(5)(i) Standard ", "Does your practice provide ongoing basic security awareness to all workforce members, including physicians?");            
            SRAQuestions.Add("A37 - §164.308(a)(5)(i) Standard ", "Does your practice provide role-based training to all new workforce members?");            
            SRAQuestions.Add("A38 - §164.308(a)(5)(i) Standard ", "Does your practice keep records that detail when each workforce member satisfactorily completed periodic training?");
            SRAQuestions.Add("A39 - §164.308(a)(5)(ii)(A) Addressable ", "As part of your practice's ongoing security awareness activities, does your practice prepare and communicate periodic security reminders to communicate about new or important issues?");
            SRAQuestions.Add("A40 - §164.308(a)(5)(ii)(B) Addressable ", "Does your practice's awareness and training content include information about the importance of implementing software patches and updating antivirus software when requested?   ");
            SRAQuestions.Add("A41 - §164.308(a)(5)(ii)(B) Addressable ", "Does your practice's awareness and training content include information about how malware can get into your systems?");            
            SRAQuestions.Add("A42 - §164.308(a)(5)(ii)(C) Addressable ", "Does your practice include log-in monitoring as part of its awareness and training programs? ");            
            SRAQuestions.Add("A43 - §164.308(a)(5)(ii)(D) Addressable ", "Does your practice include password management as part of its awareness and training programs?");
            // A44 to A48 cite §164.308(a)(6): one Standard entry and then four Required entries
            // under (a)(6)(ii).
            SRAQuestions.Add("A44 - §164.308(a)(6)(i) Standard ", "Does your practice have policies and procedures designed to help prevent, detect and respond to security incidents?");
            SRAQuestions.Add("A45 - §164.308(a)(6)(ii) Required ", "Does your practice have incident response policies and procedures that assign roles and responsibilities for incident response?");            
            SRAQuestions.Add("A46 - §164.308(a)(6)(ii) Required ", "Does your practice identify members of its incident response team and assure workforce members are trained and that incident response plans are tested?");            
            SRAQuestions.Add("A47 - §164.308(a)(6)(ii) Required ", "Does your practice's incident response plan align with its emergency operations and contingency plan, especially when it comes to prioritizing system recovery actions or events to restore key processes, systems, applications, electronic device and media, and information (such as ePHI)?");
            SRAQuestions.Add("A48 - §164.308(a)(6)(ii) Required ", "Does your practice implement the information system's security protection tools to protect against malware?");            
            // A49 to A56 cite §164.308(a)(7): the Standard entries first, then the subparagraphs
            // (A) to (E), with (A) to (C) Required and (D) and (E) Addressable.
            SRAQuestions.Add("A49 - §164.308(a)(7)(i) Standard ", "Does your practice know what critical services and ePHI it must have available to support decision making about a patient's treatment during an emergency?");
            SRAQuestions.Add("A50 - §164.308(a)(7)(i) Standard ", "Does your practice consider how natural or man-made disasters could damage its information systems or prevent access to ePHI and develop policies and procedures for responding to such a situation?");
            SRAQuestions.Add("A51 - §164.308(a)(7)(i) Standard ", "Does your practice regularly review/update its contingency plan as appropriate?");
            SRAQuestions.Add("A52 - §164.308(a)(7)(ii)(A) Required ", "Does your practice have policies and procedures for the creation and secure storage of an electronic copy of ePHI that would be used in the case of system breakdown or disaster? ");
            SRAQuestions.Add("A53 - §164.308(a)(7)(ii)(B) Required ", "Does your practice have policies and procedures for contingency plans to provide access to ePHI to continue operations after a natural or human-made disaster?  ");
            SRAQuestions.Add("A54 - §164.308(a)(7)(ii)(C) Required ", "Does your practice have an emergency mode operations plan to ensure the continuation of critical business processes that must occur to protect the availability and security of ePHI immediately after a crisis situation? ");
            SRAQuestions.Add("A55 - §164.308(a)(7)(ii)(D) Addressable ", "Does your practice have policies and procedures for testing its contingency plans on a periodic basis?");
            SRAQuestions.Add("A56 - §164.308(a)(7)(ii)(E) Addressable ", "Does your practice implement procedures for identifying and assessing the criticality of its information system applications and the storage of data containing ePHI that would be accessed through the implementation of its contingency plans?");            
            // A57 to A59 cite §164.308(a)(8), and A60 to A64 cite §164.308(b). A64 is the last "A"
            // entry.
            SRAQuestions.Add("A57 - §164.308(a)(8) Standard ", "Does your practice maintain and implement policies and procedures for assessing risk to ePHI and engaging in a periodic technical and non-technical evaluation in response to environmental or operational changes affecting the security of your practice's ePHI?");
            SRAQuestions.Add("A58 - §164.308(a)(8)  Standard ", "Does your practice periodically monitor its physical environment, business operations, and information system to gauge the effectiveness of security safeguards? ");            
            SRAQuestions.Add("A59 - §164.308(a)(8) Standard ", "Does your practice identify the role responsible and accountable for assessing risk and engaging in ongoing evaluation, monitoring, and reporting?");
            SRAQuestions.Add("A60 - §164.308(b)(1) Standard ", "Does your practice identify the role responsible and accountable for making sure that business associate agreements are in place before your practice enables a service provider to begin to create, access, store or transmit ePHI on your behalf?");
            SRAQuestions.Add("A61 - §164.308(b)(1) Standard ", "Does your practice maintain a list of all of its service providers, indicating which have access to your practice's facilities, information systems and ePHI?");
            SRAQuestions.Add("A62 - §164.308(b)(1) Standard ", "Does your practice have policies and implement procedures to assure it obtains business associate agreements?");
            SRAQuestions.Add("A63 - §164.308(b)(2) Required ", "If your practice is the business associate of another covered entity and your practice has subcontractors performing activities to help carry out the activities that you have agreed to carry out for the other covered entity that involve ePHI, does your practice require these subcontractors to provide satisfactory assurances for the protection of the ePHI?");
            SRAQuestions.Add("A64 - §164.308(b)(3) Required ", "Does your practice execute business associate agreements when it has a contractor creating, transmitting or storing ePHI?");
            // The "O" entries cite §164.314 rather than §164.308. They are still added to this
            // same dictionary, so Display emits them right after A64.
            SRAQuestions.Add("O1 - §164.314(a)(1)(i) Standard ", "Does your practice assure that its business associate agreements include satisfactory assurances for safeguarding ePHI?");            
            SRAQuestions.Add("O2 - §164.314(a)(2)(i) Required ", "Do the terms and conditions of your practice's business associate agreements state that the business associate will implement appropriate security safeguards to protect the privacy, confidentiality, integrity, and availability of ePHI that it collects, creates, maintains, or transmits on behalf of the practice and timely report security incidents to your practice?");
            SRAQuestions.Add("O3 - §164.314(a)(2)(iii) Required ", "If your practice is the business associate of a covered entity do the terms and conditions of your practice's business associate agreements state that your subcontractor (business associate) will implement appropriate security safeguards to protect the privacy, confidentiality, integrity, and availability of ePHI that it collects, creates, maintains, or transmits on behalf of the covered entity?");
            // The "PO" entries cite §164.316. This key has no space after the dash, unlike the
            // other keys, and that spacing is carried into the heading as written.
            SRAQuestions.Add("PO1 -§164.316(a) Standard ", "Do your practice's processes enable the development and maintenance of policies and procedures that implement risk analysis, informed risk-based decision making for security risk mitigation, and effective mitigation and monitoring that protects the privacy, confidentiality, integrity, and availability of ePHI?");
            SRAQuestions.Add("PO2 - §164.316(b)(1)(i) Standard ", "Does your practice assure that its policies and procedures are maintained in a manner consistent with other business records?");            
            SRAQuestions.Add("PO3 - §164.316(b)(1)(ii) Standard ", "Does your practice assure that its other security program documentation is maintained in written manuals or in electronic form?");            
            SRAQuestions.Add("PO4 - §164.316(b)(2)(i) Required ", "Does your practice assure that its policies, procedures, and other security program documentation are retained for at least six (6) years from the date when it was created or last in effect, whichever is longer?");            
            SRAQuestions.Add("PO5 - §164.316(b)(2)(ii)  Required ", "Does your practice assure that its policies, procedures and other security program documentation are available to those who need it to perform the responsibilities associated with their role?");            
            SRAQuestions.Add("PO6 - §164.316(b)(2)(iii) Required ", "Does your practice assure that it periodically reviews and updates (when needed) its policies, procedures, and other security program documentation?");

            // The returned dictionary always holds exactly the 73 entries added above, so it is
            // never empty.
            return SRAQuestions;
        }
                
        /// <summary>
        /// Builds one paragraph per question. Each paragraph holds the key as the first run and the
        /// question text as the second. The result is a list the caller can insert into a Word
        /// document, and its length equals the dictionary's count.
        /// </summary>
        public static List<Paragraph> Display()
        {
            // Calls SetDictionary again rather than taking a dictionary from the caller, so
            // changes a caller made to an earlier returned dictionary do not show up here.
            Dictionary<string, string> SRAQuestions = SetDictionary();
            List<Paragraph> paragraphs = new List<Paragraph>();
            // The paragraphs follow the dictionary's enumeration order. Dictionary does not
            // document that this order matches the order of the Add calls, so the A1-first report
            // order depends on how the dictionary enumerates.
            foreach(KeyValuePair<string, string> SRASet in SRAQuestions)
            {
                // A new paragraph is created for each entry so that every question starts on its
                // own line in the document instead of running on from the previous one.
                Paragraph paragraph = new Paragraph();                
                // Both runs come from OfficeWordAPIUtil.CreateRun. The key run passes true as the
                // first flag, and the text run passes false for every flag, so the two runs differ
                // only in that one setting.
                Run question = OfficeWordAPIUtil.CreateRun(SRASet.Key, true, false, false);
                Run text = OfficeWordAPIUtil.CreateRun(SRASet.Value, false, false, false);

                // The key run is added before the text run, so the heading leads the paragraph and
                // its trailing space separates it from the question. Reversing the two calls would
                // put the heading after the question, and the trailing space would end up at the
                // close of the paragraph.
                paragraph.Add(question);
                paragraph.Add(text);

                paragraphs.Add(paragraph);
            }
            // For the current data the list holds 73 paragraphs, in the same order as the
            // dictionary's enumeration.
            return paragraphs;
        }
    }
}
