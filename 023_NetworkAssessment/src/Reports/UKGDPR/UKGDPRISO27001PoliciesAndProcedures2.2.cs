/*
 * Builds sections A.1 to A.6 of an information security policy document by appending headings and
 * paragraphs to an Independentsoft WordDocument. Each top-level section method (ExecutiveSummary,
 * Introduction, ScopeOfCoverage, RiskAnalysis, InformationSecurity, OrganisationOfInfo) writes an
 * H1 heading and then calls its numbered sub-methods in a fixed order, so the call order inside a
 * method sets the order of the blocks it emits. The section methods never call one another, so
 * whoever invokes them sets the order of the sections. Every piece of text comes from
 * IL8NHelper._getstring or _getstringBullet, called with the shared static category, a key such as
 * "S2", and English text. The only state shared between methods is that category field and the
 * document passed to each method.
 */
using System;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Borders;
using Independentsoft.Office.Word.Tables.Borders;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.UKGDPR
{
    public partial class UKGDPRISO27001PoliciesAndProcedures2
    {
        /// <summary>
        /// Shared first argument of every _getstring and _getstringBullet call in this file, so
        /// keys S2 to S101 and S263 are all looked up under this one category. Reassigning it would
        /// change the category for every later lookup in the class, because it is static and not
        /// readonly.
        /// </summary>
        private static string category = "UKGDPRISO27001PoliciesAndProcedures2";
        #region Executive Summary

        /// <summary>
        /// Writes section A.1: a heading, then two body paragraphs, with an empty paragraph after
        /// the heading and after each body paragraph. The empty paragraphs are the only spacing
        /// between blocks, so removing one merges the visual gap between neighbouring blocks.
        /// </summary>
        static void ExecutiveSummary(WordDocument doc)
        {
            // The section number "A.1 -" is part of the looked-up text rather than computed, so
            // moving a section to another position does not renumber its heading; the key's text
            // has to change as well.
            AddH1(doc, IL8NHelper._getstring(category, "S2", "A.1 - EXECUTIVE SUMMARY"));
            AddEmptyPara(doc);

            // Keys within a section are numbered in emission order here (S2, S3, S4), and that
            // numbering has to be kept in mind when a paragraph is inserted, because a new
            // paragraph needs a key not already used in this category.
            AddPara(doc, IL8NHelper._getstring(category, "S3", "The purpose of this document is to detail the information security policies of the organisation."));

            AddEmptyPara(doc);


            AddPara(doc, IL8NHelper._getstring(category, "S4", "This document details the policies, procedures, controls, and monitoring requirements defined to protect information confidentiality and integrity."));
            
            AddEmptyPara(doc);
        }
        #endregion

        #region Introduction

        /// <summary>
        /// Writes section A.2: a heading and two long body paragraphs, each followed by an empty
        /// paragraph, with no sub-methods.
        /// </summary>
        static void Introduction(WordDocument doc)
        {
            AddH1(doc, IL8NHelper._getstring(category, "S5", "A.2 - INTRODUCTION"));
            AddEmptyPara(doc);

            // One key carries three sentences separated by double spaces inside the string, so the
            // whole paragraph is a single lookup and a single block in the document.
            AddPara(doc, IL8NHelper._getstring(category, "S6", "This document enumerates the information security policies and procedures adopted by our organisation to secure the organisation's information processing system and protect sensitive and/or confidential information.  The policies are intended to ensure the confidentiality, integrity and availability of data residing on the organisation's information processing system networks and computers and the transmission of data outside of the organisation's information processing system when appropriate.  These policies and procedures do not cover every condition, requirement, stipulation, or facet of the ISO 27001 security standard or the United Kingdom regulatory requirements defined in the appendix or appendices attached to this information security policy nor were they intended to do so."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8NHelper._getstring(category, "S7", "The processes adopted by our organisation herein are designed to automate the documentation and reporting of technological requirements and not, for example, tasks that involve administrative attention such as employee background checks, disciplinary and sanction warnings, or third-party supplier contract management.  The following policies and procedures support the administrative, physical, and technical safeguards of ISO 27001 whether required or addressable, to the extent described below and identified by the ISO 27001 Appendix A section as follows:"));

            AddEmptyPara(doc);

        }
        #endregion

        #region Scope of Coverage by Policies and Authority

        /// <summary>
        /// Writes section A.3 by emitting its H1 heading and a blank paragraph, then calling
        /// ScopeOfCoverage_1 before ScopeOfCoverage_2, which puts subsection 3.1 ahead of 3.2. Both
        /// subsections use AddBorderParagraph for their titles rather than AddH2.
        /// </summary>
        static void ScopeOfCoverage(WordDocument doc)
        {
            AddH1(doc, IL8NHelper._getstring(category, "S8", "A.3 - SCOPE OF COVERAGE BY POLICIES AND AUTHORITY"));
            AddEmptyPara(doc);
            ScopeOfCoverage_1(doc);
            ScopeOfCoverage_2(doc);
        }


        /// <summary>
        /// Writes subsection 3.1: a bordered title, an opening paragraph, an introductory sentence,
        /// three lettered items a) to c) written with AddPara25, and a closing paragraph about who
        /// the policies apply to.
        /// </summary>
        static void ScopeOfCoverage_1(WordDocument doc)
        {
            // Scope of Coverage By Security Policies
            AddBorderParagraph(doc, IL8NHelper._getstring(category, "S9", "[3.1] - SCOPE OF COVERAGE BY SECURITY POLICIES"));

            AddPara(doc, IL8NHelper._getstring(category, "S10", "The scope of coverage by the security policies and procedures is intended to include assets owned, leased, managed by, or operated on behalf of the organisation by employees and third parties."));
            AddEmptyPara(doc);
            
            // Create new paragraph add text and its formatting
            AddPara(doc, IL8NHelper._getstring(category, "S11", "The security policies and procedures are intended to protect:"));
            AddEmptyPara(doc);
            
            
            // The "a)" label and the tab after it are literal text inside the looked-up string;
            // letters are not generated, so inserting or removing an item means editing the labels
            // in the text of every following key.
            AddPara25(doc, IL8NHelper._getstring(category, "S12", "a)\tAll information, data, documents, databases, or other information stored on the organisation's information processing systems and network."));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8NHelper._getstring(category, "S13", "b)\tAll desktop computers, server computers, data storage systems and devices, communications networks, firewalls, hubs, switches, routers, mobile devices, and any other devices used to transmit, store, or process information operating within the organisation's information processing system and network infrastructure."));
            AddEmptyPara(doc);
            
            // After item c) the empty paragraph is emitted once, before the closing paragraph,
            // keeping the same one-blank spacing used between the earlier items.
            AddPara25(doc, IL8NHelper._getstring(category, "S14", "c)\tAll computing platforms, operating system software, middleware, and/or application software under the control of third parties that connect in any way to the organisation's information processing system."));
            
            AddEmptyPara(doc);
            
            AddPara(doc, IL8NHelper._getstring(category, "S15", "Security policies and procedures apply to all users of the information processing system including employees, third parties, contractors, and vendors that access the system on site or through remote computing connections. Vendors include, but are not limited to, information technology (IT) and cloud service providers that store, process, or transmit the organisation's information."));
            AddEmptyPara(doc);

        }

        /// <summary>
        /// Writes subsection 3.2: a bordered title and a single paragraph naming the two officer
        /// roles, followed by an empty paragraph.
        /// </summary>
        static void ScopeOfCoverage_2(WordDocument doc)
        {
            // Authority to Enforce Security Policies
            AddBorderParagraph(doc, IL8NHelper._getstring(category, "S16", "[3.2] - AUTHORITY TO ENFORCE SECURITY POLICIES"));

            // Create new paragraph add text and its formatting
            AddPara(doc,
                IL8NHelper._getstring(category, "S17", "The organisation's Information Security Officer (ISO) and Data Protection Officer (DPO) are authorised to implement and enforce the information security policies and procedures detailed throughout this document pertaining to their respective roles in information security and data protection."
            ));
            
            AddEmptyPara(doc);
        }

        #endregion

        #region Risk Analysis and Management

        /// <summary>
        /// Writes section A.4 by emitting its H1 heading and a blank paragraph, then calling
        /// RiskAnalysis_1 (subsection 4.1) before RiskAnalysis_2 (subsection 4.2).
        /// </summary>
        static void RiskAnalysis(WordDocument doc)
        {

            AddH1(doc, IL8NHelper._getstring(category, "S18", "A.4 - RISK ANALYSIS AND MANAGEMENT"));
            AddEmptyPara(doc);
            RiskAnalysis_1(doc);
            RiskAnalysis_2(doc);
        }


        /// <summary>
        /// Writes subsection 4.1 as a bordered title, an opening paragraph, a labelled Policy block
        /// with a follow-up paragraph, and a labelled Procedure block with a follow-up paragraph,
        /// each block followed by an empty paragraph.
        /// </summary>
        static void RiskAnalysis_1(WordDocument doc)
        {
            // Risk Analysis
            AddBorderParagraph(doc, IL8NHelper._getstring(category, "S19", "[4.1] RISK ANALYSIS"));

            AddPara(doc, IL8NHelper._getstring(category, "S20", "Implement a Generic reference to Regulatory requirements as referenced in the Appendices to this policy."));
            
            
            AddEmptyPara(doc);

            // Create new paragraph add text and its formatting
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S22", "A comprehensive risk analysis process, known as a Data Protection Impact Assessment, will be performed upon all of the organisation's assets including Information Processing Systems. This assessment will be conducted periodically and involves identifying risk and vulnerabilities in the organisation's information processing systems. "));
            
            
            AddEmptyPara(doc);

            AddPara(doc, IL8NHelper._getstring(category, "S23", "To do this, the organisation will conduct an accurate and thorough assessment of the potential threats and vulnerabilities to the confidentiality, integrity and availability of confidential, sensitive, or personally identifiable information at the organisation's sites.  Then the organisation will reduce the risks and vulnerabilities to an appropriate and reasonable level or to the greatest extent possible though ongoing management. The risk analysis will be performed following industry best practice standards. A Data Protection Impact Assessment will be completed no less than one time a year or after successful implementation of any major system change. Major system change would include an office relocation, replacement of system components containing confidential, sensitive, and personally identifiable information, etc.  "));
            AddEmptyPara(doc);
            
            
            // The quotes around "map" are escaped inside the C# literal, so the emitted text
            // contains plain double quotes. The label reuses key S24, the same key and text passed
            // for every Procedure label in this file.
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S24", "Procedure: "), IL8NHelper._getstring(category, "S25", "The objective of the Data Protection Impact Assessment is to complete a comprehensive, periodic and independent review of the organisation's security vulnerabilities. The organisation will start a risk assessment with a current inventory of all known devices and applications on the network and the organisation will \"map\" or diagram their interdependencies so the organisation can better understand the complex relationships between applications and devices.  The organisation will also identify frequency and format of the assessment process (self-risk assessment versus third-party, independent data protection impact assessment), and document it. The Data Protection Impact Assessment process will include review of administrative, physical and technical safeguards, and also take into consideration criticality, impact and creation of recommendations identifying mitigation strategies."));
            
            AddEmptyPara(doc);
            
            AddPara(doc, IL8NHelper._getstring(category, "S26", "The Risk Assessment will include a risk score for measurement and ongoing change analysis and an executive level summary report in narrative form. A more comprehensive Data Protection Impact Assessment involving more manual input through on-site surveys as well as using automated data collection routines will be performed, at least, annually or in the event of a significant change (office move, changing the organisation's information processing system, moving servers to the cloud, etc.) or conducted at the direction and authorisation of the Information Security Officer (ISO) and the Data Protection Officer (DPO). "));
            AddEmptyPara(doc);

        }

        /// <summary>
        /// Writes subsection 4.2: a bordered title, a labelled Policy block, explanatory
        /// paragraphs, a three-item bulleted list, a labelled Procedure block with a lettered list
        /// a) to c), and two closing paragraphs, each separated by an empty paragraph.
        /// </summary>
        static void RiskAnalysis_2(WordDocument doc)
        {
            // Risk Management
            AddBorderParagraph(doc, IL8NHelper._getstring(category, "S27", "[4.2] RISK MANAGEMENT"));

            // Create new paragraph add text and its formatting
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S29", "Once the organisation has completed the risk analysis process, the next step is risk management. Risk management, required by ISO 27001 and the United Kingdom General Data Protection Regulation (UK GDPR), includes the implementation of security measures to reduce risk to reasonable and appropriate levels to, among other things, ensure the confidentiality, availability and integrity of confidential, sensitive, and personally identifiable information and protect against any reasonably anticipated threats, hazards, or disclosures of sensitive data or personally identifiable information not permitted by local, state, and federal statutory guidelines or regulations including UK GDPR."));


            AddEmptyPara(doc);

            AddPara(doc, IL8NHelper._getstring(category, "S30", "The first step in the risk management process should be to develop and implement a Risk Treatment Plan. The purpose of a Risk Treatment Plan is to provide structure for the evaluation, prioritisation, and implementation of risk-reducing measures and controls. The risk prioritisation and mitigation decisions will be determined by answering which controls and measures should be implemented and the priority in which they should be addressed based upon their risk score."));
            AddEmptyPara(doc);


            AddPara(doc, IL8NHelper._getstring(category, "S31", "An important component of the Risk Treatment Plan is the plan for implementation of the selected security measures and controls. The implementation component of the plan should address:"));
            AddEmptyPara(doc);


            // Bulleted items use AddPara25Bullet together with IL8NHelper._getstringBullet rather
            // than _getstring; their text starts with a tab instead of a letter label, so these
            // items carry no lettering of their own.
            AddPara25Bullet(doc, IL8NHelper._getstringBullet(category, "S32", "\tRisk score (threat and vulnerability combinations) assigned to a particular issue being addressed;"));
            AddEmptyPara(doc);

            AddPara25Bullet(doc, IL8NHelper._getstringBullet(category, "S33", "\tRecommendation of measures and controls selected to reduce the risk of an issue;"));
            AddEmptyPara(doc);

            AddPara25Bullet(doc, IL8NHelper._getstringBullet(category, "S34", "\tImplementation project priorities, such as required resources; assigned responsibilities; start and completion dates; and maintenance requirements."));
            AddEmptyPara(doc);


            // One key carries the whole paragraph, including the statement that cost alone does
            // not justify skipping measures, so it is emitted as one block.
            AddPara(doc, IL8NHelper._getstring(category, "S35", "The implementation component of the risk management plan may vary based on the circumstance. Compliance with the UK GDPR requires financial resources, management commitment, and the workforce involvement. Cost is one of the factors the organisation must consider when determining measures and controls to fix an issue. However, cost alone is not a valid reason for choosing not to implement security measures that are reasonable and appropriate. The output of this step is a Risk Treatment Plan that contains prioritised risks, options for mitigation of those risks, and a plan for implementation. The plan will guide the organisation's actual implementation of security measures to reduce risks to confidential, sensitive, and personally identifiable information to reasonable and appropriate levels."));
            AddEmptyPara(doc);

            AddPara(doc, IL8NHelper._getstring(category, "S36", "The final step in the risk management process is to continue evaluating and monitoring the risk mitigation measures implemented. Risk analysis and risk management are not one-time activities. Risk analysis and risk management are ongoing, dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management processes to reduce newly identified or updated risk levels to reasonable and appropriate levels."));
            AddEmptyPara(doc);

            // The Procedure label reuses key S24, as every Procedure label in this file does,
            // while the body text has its own key S38.
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S24", "Procedure: "), IL8NHelper._getstring(category, "S38", "The objective of risk management is to create and document a planned risk management approach as follows:"));
            AddEmptyPara(doc);


            // The lettered items a) to c) that follow are separate lookups with literal labels;
            // each is followed by an empty paragraph except the last, whose spacing comes from the
            // blank emitted just before the next paragraph.
            AddPara25(doc, IL8NHelper._getstring(category, "S39", "a)\tThe most recent Data Protection Impact Assessment shall be used to develop or modify the Risk Treatment Plan. "));
            AddEmptyPara(doc);

            AddPara25(doc, IL8NHelper._getstring(category, "S40", "b)\tThe Risk Treatment Plan shall include implementation specifics and prioritised timelines for selected risk mitigation strategies identified in ongoing Data Protection Impact Assessments, or the Data Protection Impact Assessment report."));
            AddEmptyPara(doc);

            AddPara25(doc, IL8NHelper._getstring(category, "S41", "c)\tThe Information Security Officer (ISO), the Data Protection Officer (DPO), or designated third party will execute the Risk Treatment Plan by reviewing and addressing issues identified therein and will be responsible for implementation of the IT security, network and system recommendations. "));

            AddEmptyPara(doc);

            // Each of the last two paragraphs is a single lookup holding several sentences
            // separated by double spaces, emitted as one block followed by an empty paragraph.
            AddPara(doc, IL8NHelper._getstring(category, "S42", "The organisation will implement automated tools and use other means to continually review and evaluate systems and devices that might store or have access to confidential, sensitive, or personally identifiable information.  The organisation will conduct a regular inventory of the information processing systems containing confidential, sensitive, or personally identifiable information and the security measures used to protect those systems.  The organisation will give highest priority to fixing issues associated with unacceptably high-risk rankings and will then work to minimize or eliminate the risk based upon the feasibility and effectiveness of available methods.  The organisation's Information Security Officer (ISO), the Data Protection Officer (DPO), or designated third party will oversee the implementation of solutions to better secure systems that store, process or transmit confidential, sensitive, or personally identifiable information. "));
            
            AddEmptyPara(doc);
                
            AddPara(doc, IL8NHelper._getstring(category, "S43", "Automated tools will be used to validate that remediation has occurred and reports will be archived for at least TBD years. The tool activities will focus on collecting data through open protocols across the network or operating systems and producing reports and analysis on antivirus, patch and reliability, for example.  The organisation will complement the automated reporting with walk through audits, device inspections and user list reviews."));
            AddEmptyPara(doc);

        }
        #endregion


        #region Information Security Policies

        /// <summary>
        /// Writes section A.5: its H1 heading and a blank paragraph, then only
        /// InformationSecurity_1, which holds all of subsection 5.1 and its nested parts.
        /// </summary>
        static void InformationSecurity(WordDocument doc)
        {
            AddH1(doc, IL8NHelper._getstring(category, "S44", "A.5 - INFORMATION SECURITY POLICIES OVERVIEW"));
            AddEmptyPara(doc);
            InformationSecurity_1(doc);
        }


        /// <summary>
        /// Writes subsection 5.1 as a bordered title and two paragraphs, then calls
        /// InformationSecurity_1Sub1 (5.1.1) before InformationSecurity_1Sub2 (5.1.2). Unlike
        /// sections A.3 and A.4, the nested parts under this bordered title use AddH2 headings.
        /// </summary>
        static void InformationSecurity_1(WordDocument doc)
        {
            AddBorderParagraph(doc, IL8NHelper._getstring(category, "S45", "[5.1] - MANAGEMENT DIRECTION FOR INFORMATION SECURITY"));
            // The quoted requirement text has its quotes escaped inside the C# literal, and the
            // requirement reference is plain text inside the looked-up string.
            AddPara(doc, IL8NHelper._getstring(category, "S46", "The main purpose of this document is \"to provide management direction and support for information security in accordance with the business requirements and relevant laws and regulations\" (ISO 27002-2013 Requirement 5.1)."));
            AddEmptyPara(doc);


            AddPara(doc, IL8NHelper._getstring(category, "S47", "The organisation's policies reflect its commitment to address concerns around information security.  Information security relates to the protection and treatment of all data stored or transmitted by the organisation, especially personal data."));
            AddEmptyPara(doc);
            InformationSecurity_1Sub1(doc);
            InformationSecurity_1Sub2(doc);
        }


        #region 5.1.1

        /// <summary>
        /// Writes part 5.1.1: an H2 heading, an introductory sentence, and three lettered items a)
        /// to c), each block followed by an empty paragraph.
        /// </summary>
        static void InformationSecurity_1Sub1(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S48", "[5.1.1] - POLICIES FOR INFORMATION SECURITY"));

            AddEmptyPara(doc);
            AddPara(doc, IL8NHelper._getstring(category, "S49", "The organisation will define a set of information security policies that will be:"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S50", "a)\tapproved by management"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S51", "b)\tpublished for use by employees and relevant third parties that have access to or provide services for the processing of information within the organisation"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8NHelper._getstring(category, "S52", "c)\tcommunicated to employees and relevant third parties "));
            AddEmptyPara(doc);

        }
        #endregion


        #region 5.1.2

        /// <summary>
        /// Writes part 5.1.2: an H2 heading and a single paragraph stating the review frequency,
        /// followed by an empty paragraph.
        /// </summary>
        static void InformationSecurity_1Sub2(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S53", "[5.1.2] - REVIEW OF POLICIES FOR INFORMATION SECURITY"));
            AddEmptyPara(doc);

            AddPara(doc, IL8NHelper._getstring(category, "S54", "This document will be reviewed on an annual basis, or more frequently if significant changes occur to ensure its continuing suitability, adequacy, and effectiveness."));

            AddEmptyPara(doc);

        }
        #endregion
        #endregion



        #region Organisation of Information Security

        /// <summary>
        /// Writes section A.6 by emitting its H1 heading and a blank paragraph, then calling
        /// OrganisationOfInfo_1 before OrganisationOfInfo_2.
        /// </summary>
        static void OrganisationOfInfo(WordDocument doc)
        {
            AddH1(doc, IL8NHelper._getstring(category, "S55", "A.6 - ORGANISATION OF INFORMATION SECURITY"));
            AddEmptyPara(doc);

            OrganisationOfInfo_1(doc);
            OrganisationOfInfo_2(doc);
        }


        /// <summary>
        /// Writes subsection 6.1 as a bordered title, a labelled Policy block and a labelled
        /// Procedure block, then calls nine sub-methods in order. The numeric suffix of each
        /// sub-method does not match its section number: as their headings show, Sub1 writes 6.1.1,
        /// Sub2 to Sub5 write 6.1.1.A to 6.1.1.D, and Sub6 to Sub8 write 6.1.2 to 6.1.4.
        /// </summary>
        static void OrganisationOfInfo_1(WordDocument doc)
        {
            // Internal Organisation of Information Security Policies and Procedures
            AddBorderParagraph(doc, IL8NHelper._getstring(category, "S56", "[6.1] - INTERNAL ORGANISATION OF INFORMATION SECURITY POLICIES AND PROCEDURES"));
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S58", "The organisation will formulate and implement a framework to manage, initiate, and control the implementation of information security within the organisation."));
            AddEmptyPara(doc);


            // The Procedure body ends with "as follows:", and the parts emitted by the sub-method
            // calls below are what follow it in the document, so those calls must stay directly
            // after this block.
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S24", "Procedure: "), IL8NHelper._getstring(category, "S60", "The organisation will assign employees or third parties roles and responsibilities and oversee the implementation and compliance with the Security Policy and any data protection requirements referenced in the attached appendix or appendences. These roles and responsibilities are as follows:"));
            AddEmptyPara(doc);
            // The order of these calls is the order of the parts in the document; since section
            // numbers are literal heading text, reordering the calls moves parts without
            // renumbering them.
            OrganisationOfInfo_1Sub1(doc);
            OrganisationOfInfo_1Sub2(doc);
            OrganisationOfInfo_1Sub3(doc);
            OrganisationOfInfo_1Sub4(doc);
            OrganisationOfInfo_1Sub5(doc);
            OrganisationOfInfo_1Sub6(doc);
            OrganisationOfInfo_1Sub7(doc);
            OrganisationOfInfo_1Sub8(doc);
            OrganisationOfInfo_1Sub9(doc);
        }


        #region 6.1.1

        /// <summary>
        /// Writes part 6.1.1: an H2 heading, an empty paragraph, and a single labelled Policy block
        /// about segregating roles.
        /// </summary>
        static void OrganisationOfInfo_1Sub1(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S61", "[6.1.1] - SECURITY ROLES AND RESPONSIBILITIES"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S63", "Information security roles are allocated between various individuals in the organisation.  To the maximum extent possible the various roles are segregated to reduce the opportunities for unauthorised or unintentional modification or misuse of assets."));

            AddEmptyPara(doc);
        }


        #region 6.1.1.A

        /// <summary>
        /// Writes part 6.1.1.A: an H2 heading and a labelled Policy block listing the officer's
        /// duties as lettered items a) to c), each block followed by an empty paragraph.
        /// </summary>
        static void OrganisationOfInfo_1Sub2(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S64", "[6.1.1.A] - INFORMATION SECURITY OFFICER ROLE"));
            AddEmptyPara(doc);
            
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S66", "The Information Security Officer will be responsible for the implementation of this Security Policy including:"));


            AddEmptyPara(doc);

            AddPara25(doc, IL8NHelper._getstring(category, "S67", "a)\tOverseeing the execution of actions and responsibilities to ensure that information processing systems and data assets are secure"));

            AddEmptyPara(doc);
            
            AddPara25(doc, IL8NHelper._getstring(category, "S68", "b)\tPerforming security risk assessments and risk management plans on a periodic basis to identify and mitigate risks"));
            AddEmptyPara(doc);
            
            
            AddPara25(doc, IL8NHelper._getstring(category, "S69", "c)\tTraining of employees and third parties in the execution of the policy"));

            AddEmptyPara(doc);

        }
        #endregion

        #region 6.1.1.B

        /// <summary>
        /// Writes part 6.1.1.B. Instead of a helper it builds one paragraph directly from four Run
        /// objects, so the appendix title can carry its own underline between two plain runs inside
        /// the same sentence.
        /// </summary>
        static void OrganisationOfInfo_1Sub3(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S70", "[6.1.1.B] - DATA PROTECTION OFFICER ROLE"));
            AddEmptyPara(doc);
            // A single Paragraph holds all four runs, so the label, sentence, underlined title and
            // full stop appear on one line of text rather than as separate blocks.
            Paragraph par = new Paragraph();
            // The label reuses key S21, the same key and text passed for every Policy label in
            // this file.
            Run run = new Run(IL8NHelper._getstring(category, "S21", "Policy: "));
            // Bold is set explicitly to False on the label run; runs whose Bold is left unset get
            // no explicit value here.
            run.Bold = ExtendedBoolean.False;

            // The S72 text ends with "specified in " including a trailing space, which is the only
            // separator between this run and the appendix title that follows it.
            Run run1 = new Run(IL8NHelper._getstring(category, "S72", "The organisation will assign a member of management to be the Data Protection Officer (DPO) as required under United Kingdom General Data Protection Regulation (UK GDPR) Article 37. The role and responsibilities of the Data Protection Officer (DPO) are specified in "));

            // Key S263 lies outside the S2 to S101 range used elsewhere in this file but is still
            // looked up under the same category.
            Run run2 = new Run(IL8NHelper._getstring(category, "S263", "Appendix A - GDPR Policies and Procedures"));
            run2.Bold = ExtendedBoolean.False;
            // Only this run receives an underline, with the single-line pattern, so the appendix
            // title is the only underlined text in the paragraph.
            run2.Underline = new Underline(UnderlinePattern.Single);
            

            // The full stop is a literal rather than a lookup, so it stays the same whatever text
            // the lookups return.
            Run run3 = new Run(".");


            // Runs are added in reading order; adding them in a different order would rearrange
            // the sentence, because a paragraph keeps its runs in the order they are added.
            par.Add(run);
            par.Add(run1);
            par.Add(run2);
            par.Add(run3);

            // The paragraph only enters the document once it is added to the body; the empty
            // paragraph after it is emitted afterwards, so this add must come before that call to
            // keep the spacing order.
            doc.Body.Add(par);

            AddEmptyPara(doc);
        }
        #endregion

        #region 6.1.1.C

        /// <summary>
        /// Writes part 6.1.1.C: an H2 heading and a single labelled Policy block stating that
        /// managers request minimum access and need both officers' authorisation before it is
        /// granted.
        /// </summary>
        static void OrganisationOfInfo_1Sub4(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S74", "[6.1.1.C] - MANAGER"));
            AddEmptyPara(doc);

            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S76", "Each employee and vendor shall be assigned a manager who is responsible for stating the level of access required and limit it to the minimum necessary to perform their duties.  The manager will obtain authorisation from the Information Security Officer (ISO) and the Data Protection Officer (DPO) before any access can be granted."));

            AddEmptyPara(doc);
        }
        #endregion

        #region 6.1.1.D

        /// <summary>
        /// Writes part 6.1.1.D: an H2 heading, then a labelled Policy block and a labelled
        /// Procedure block, each followed by an empty paragraph.
        /// </summary>
        static void OrganisationOfInfo_1Sub5(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S77", "[6.1.1.D] - INFORMATION SECURITY TEAM"));
            AddEmptyPara(doc);
            // The S79 text ends with several trailing spaces inside the string, and those are
            // emitted as part of the paragraph.
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S79", "The organisation has created a dedicated team to establish, implement and maintain all information security and information processing system related security management responsibilities.  This team will report to the Information Security Officer (ISO).   "));
            AddEmptyPara(doc);

            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S24", "Procedure: "), IL8NHelper._getstring(category, "S81", "Each member of the team will be assigned specific responsibilities and duties pertaining to the protection of critical information processing system components and sensitive and/or confidential data.  Team members will be made clearly aware of their responsibilities and duties through specific policy implementation and training."));
            AddEmptyPara(doc);
        }
        #endregion
        #endregion

        #region 6.1.2

        /// <summary>
        /// Writes part 6.1.2: an H2 heading and a single labelled Policy block about segregating
        /// conflicting duties.
        /// </summary>
        static void OrganisationOfInfo_1Sub6(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S82", "[6.1.2] - SEGREGATION OF DUTIES"));
            AddEmptyPara(doc);

            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S84", "The organisation will identify conflicting areas of responsibility and duties. Conflicting areas of responsibility and duties will be segregated by the organisation and assigned to different persons to reduce the opportunity and risk for unauthorised access, unintentional modification, and misuse of information."));

            AddEmptyPara(doc);
        }
        #endregion

        #region 6.1.3

        /// <summary>
        /// Writes part 6.1.3: an H2 heading, a labelled Policy block, and a labelled Procedure
        /// block whose body ends with "by:" and is completed by the two lettered items a) and b)
        /// emitted after it.
        /// </summary>
        static void OrganisationOfInfo_1Sub7(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S85", "[6.1.3] - CONTACT WITH AUTHORITIES"));
            AddEmptyPara(doc);

            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S87", "The organisation will maintain appropriate contacts with relevant authorities."));
            AddEmptyPara(doc);


            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S24", "Procedure: "), IL8NHelper._getstring(category, "S89", "The organisation will ensure that outside authorities and emergency support personnel can be contacted by:"));

            AddEmptyPara(doc);


            // These items must stay directly after the Procedure block, since that block's text
            // ends with a colon that introduces them.
            AddPara25(doc, IL8NHelper._getstring(category, "S90", "a)\tdocumenting procedures to be used in emergency and non-emergency situations to be executed in response to security incidents and incident investigations including processes used to report incidents to outside authorities"));

            AddEmptyPara(doc);

            AddPara25(doc, IL8NHelper._getstring(category, "S91", "b)\tmaintaining and distributing a list of external organisations, third-party suppliers, and service providers"));

            AddEmptyPara(doc);
        }
        #endregion

        #region 6.1.4

        /// <summary>
        /// Writes part 6.1.4: an H2 heading, a labelled Policy block, an unlabelled paragraph
        /// introducing three lettered items a) to c), a further unlabelled paragraph, and a closing
        /// labelled Procedure block, each block followed by an empty paragraph.
        /// </summary>
        static void OrganisationOfInfo_1Sub8(WordDocument doc)
        {
            AddH2(doc, IL8NHelper._getstring(category, "S92", "[6.1.4] - CONTACT WITH SPECIAL INTEREST GROUPS"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S21", "Policy: "), IL8NHelper._getstring(category, "S94", "The organisation will maintain appropriate contacts with special interest groups, security forums, and professional organisations."));

            AddEmptyPara(doc);

            // This paragraph is emitted with AddPara, not AddParaBoldNormal, so it carries no
            // Policy or Procedure label even though it sits between two labelled blocks.
            AddPara(doc, IL8NHelper._getstring(category, "S95", "Members of the Security Team will continuously maintain the knowledge base necessary to perform their role in implementing security policy and security best practice by:"));

            AddEmptyPara(doc);

            AddPara25(doc, IL8NHelper._getstring(category, "S96", "a)\tparticipating in special interest groups, security forums, and professional organisations that provide and exchange information on security best practices, industry standards, information technology security vulnerabilities, advisories on patches, methods of cyber attacks, threats to security advisories, and new technologies"));

            AddEmptyPara(doc);

            AddPara25(doc, IL8NHelper._getstring(category, "S97", "b)\tparticipating in events, forums, and continuing education to maintain up to date knowledge on security best practices"));

            AddEmptyPara(doc);

            AddPara25(doc, IL8NHelper._getstring(category, "S98", "c)\testablishing a network of contacts with other security specialists"));

            AddEmptyPara(doc);

            AddPara(doc, IL8NHelper._getstring(category, "S99", "The Information Security Officer (ISO) must encourage members of the Security Team to secure professional certifications and memberships in information technology industry associations."));

            AddEmptyPara(doc);

            // The closing Procedure block reuses key S24 for its label and key S101 for its body,
            // and its empty paragraph is the last block this method emits.
            AddParaBoldNormal(doc, IL8NHelper._getstring(category, "S24", "Procedure: "), IL8NHelper._getstring(category, "S101", "The organisation will maintain a list of appropriate contacts with special interest groups, security forums, and professional organisations."));

            AddEmptyPara(doc);

        }
        #endregion

        #endregion
    }
}
