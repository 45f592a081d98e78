/*
 * Adds the table-of-contents entries for the ISO 27001 policies and procedures report by calling
 * AddBookmarkHyperlink once per heading on the WordDocument passed in. Each heading's text comes
 * from IL8NHelper._getstring, which receives the class-level category value, a key made of S plus
 * a number, and the English heading written next to it. The last argument of each call sets the
 * entry's depth: 0 for A.n chapters, 1 for [n.n] sections and 2 for [n.n.n] controls. The list is
 * fixed in code and takes no input besides the document, so the same sequence of entries is
 * produced on every call.
 */
using Independentsoft.Office;
using Independentsoft.Office.Diagram;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Drawing.Charts;
using Independentsoft.Office.Powerpoint;
using Independentsoft.Office.Word;
using MindFusion.Diagramming;
using NetworkAssessment.IL8N;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using DiagramObject = MindFusion.Diagramming.DiagramObject;

using Image = System.Drawing.Image;
using Point = Independentsoft.Office.Point;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPRISO27001PoliciesAndProcedures
    {
        /// <summary>
        /// Static, with nothing shared except the doc it writes into and the category value.
        /// Calling it twice on one document passes every entry to AddBookmarkHyperlink twice.
        /// Entries are handed over in statement order. Depth is a literal in each call and is not
        /// worked out from the heading text, so adding or moving a heading means choosing its
        /// position and level by hand.
        /// </summary>
        public static void TableOfContents(WordDocument doc)
        {
            // Every call follows this pattern: the same empty first argument, then the title
            // looked up by key (here S2, with its English text alongside), then the depth. Depth 0
            // marks a top-level A.n chapter.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S2", "A.1 - EXECUTIVE SUMMARY"), 0);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S5", "A.2 - INTRODUCTION"), 0);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S8", "A.3 - SCOPE OF COVERAGE BY POLICIES AND AUTHORITY"), 0);
            // Depth 1 appears for the first time here. No argument names A.3, so [3.1] and [3.2]
            // are linked to that chapter only by coming after it in call order.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S9", "[3.1] - SCOPE OF COVERAGE BY SECURITY POLICIES"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S16", "[3.2] - AUTHORITY TO ENFORCE SECURITY POLICIES"), 1);
            // A.4 has two depth-1 entries and no depth-2 entries, so a chapter need not reach the
            // third level. The next depth-0 call, A.5 at key S44, starts the following chapter.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S18", "A.4 - RISK ANALYSIS AND MANAGEMENT"), 0);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S19", "[4.1] RISK ANALYSIS"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S27", "[4.2] RISK MANAGEMENT"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S44", "A.5 - INFORMATION SECURITY POLICIES OVERVIEW"), 0);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S45", "[5.1] - MANAGEMENT DIRECTION FOR INFORMATION SECURITY"), 1);
            // Depth 2 first appears under [5.1]. Across the whole method the only levels passed
            // are 0, 1 and 2. The key numbers skip values (S44, S45, S48, S53), so a key cannot be
            // computed from an entry's position in this list.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S48", "[5.1.1] - POLICIES FOR INFORMATION SECURITY"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S53", "[5.1.2] - REVIEW OF POLICIES FOR INFORMATION SECURITY"), 2);
            // A.6 shows the full three-level shape: the chapter at 0, [6.1] and [6.2] at 1, and
            // five and then two controls at 2 beneath them.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S55", "A.6 - ORGANISATION OF INFORMATION SECURITY"), 0);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S56", "[6.1] - INTERNAL ORGANISATION OF INFORMATION SECURITY POLICIES AND PROCEDURES"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S61", "[6.1.1] - SECURITY ROLES AND RESPONSIBILITIES"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S82", "[6.1.2] - SEGREGATION OF DUTIES"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S85", "[6.1.3] - CONTACT WITH AUTHORITIES"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S92", "[6.1.4] - CONTACT WITH SPECIAL INTEREST GROUPS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S102", "[6.1.5] - INFORMATION SECURITY IN PROJECT MANAGEMENT"), 2);
            // Calling [6.2] before the [6.1.5] line would hand [6.1.5] over after [6.2]. Nothing
            // in the arguments would restore the intended order, since position alone decides it.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S113", "[6.2] - MOBILE DEVICES AND TELEWORKING"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S116", "[6.2.1] - MOBILE DEVICE POLICY"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S136", "[6.2.2] - TELEWORKING"), 2);
            // Under A.7 the three sections hold two, three and one control entries. Even [7.3],
            // which has a single child, gets its own depth-1 call before [7.3.1].
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S164", "A.7 - HUMAN RESOURCE SECURITY"), 0);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S165", "[7.1] - PRIOR TO EMPLOYMENT"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S168", "[7.1.1] - SCREENING AND BACKGROUND CHECKS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S172", "[7.1.2] - TERMS OF EMPLOYMENT"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S175", "[7.2] - INFORMATION SECURITY RESPONSIBILITIES DURING EMPLOYMENT"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S178", "[7.2.1] - MANAGEMENT RESPONSIBILITIES"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S181", "[7.2.2] - INFORMATION SECURITY AWARENESS, EDUCATION, AND TRAINING."), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S196", "[7.2.3] - DISCIPLINARY ACTIONS AND SANCTIONS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S199", "[7.3] - TERMINATION AND CHANGE OF EMPLOYMENT RESPONSIBILITIES"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S202", "[7.3.1] - TERMINATION OR CHANGE OF EMPLOYMENT RESPONSIBILITIES"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S226", "A.8 - ASSET MANAGEMENT"), 0);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S227", "[8.1] - RESPONSIBILITY FOR ASSETS"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S230", "[8.1.1] - INVENTORY OF ASSETS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S233", "[8.1.2] - OWNERSHIP OF ASSETS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S236", "[8.1.3] - ACCEPTABLE USE OF ASSETS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S239", "[8.1.4] - RETURN OF ASSETS"), 2);
            // [8.2] opens a second depth-1 block inside A.8. Its three children follow at depth 2
            // until the next depth-1 call at S268.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S242", "[8.2] - INFORMATION CLASSIFICATION AND LABELLING"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S245", "[8.2.1] - CLASSIFICATION OF INFORMATION"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S255", "[8.2.2] - LABELLING OF DATA"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S265", "[8.2.3] - HANDLING OF ASSETS"), 2);
            // Depth comes from the argument, not from the heading text. This entry passes 1 like
            // [8.1] and [8.2], however its number is written in the string.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S268", "8.3 - MEDIA HANDLING"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S271", "[8.3.1] - MANAGEMENT OF REMOVABLE MEDIA"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S285", "[8.3.2] - DISPOSAL OF MEDIA"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S296", "[8.3.3] - PHYSICAL MEDIA TRANSFER"), 2);
            // A.9 holds four sections and fifteen depth-2 entries, counting the unnumbered one at
            // S351.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S306", "A.9 - ACCESS CONTROL POLICY"), 0);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S307", "[9.1] - BUSINESS REQUIREMENTS OF ACCESS CONTROL"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S310", "[9.1.1] - ACCESS CONTROL POLICY"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S325", "[9.1.2] - GRANTING OF ACCESS TO NETWORKS AND NETWORK SERVICES"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S334", "[9.2] - USER ACCESS MANAGEMENT"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S342", "[9.2.1] - USER REGISTRATION AND DE-REGISTRATION"), 2);
            // This heading carries no clause number, yet it passes level 2. That puts it at the
            // same depth as [9.2.1] before it and [9.2.2] after it.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S351", "USE OF UNIQUE USER IDS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S360", "[9.2.2] - USER ACCESS PROVISIONING "), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S371", "[9.2.3] - MANAGEMENT OF PRIVILEGED ACCESS RIGHTS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S383", "[9.2.4] - MANAGEMENT OF SECRET AUTHENTICATION INFORMATION OF USERS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S386", "[9.2.5] - REVIEW OF USER ACCESS RIGHTS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S389", "[9.2.6] - REMOVAL OR ADJUSTMENT OF ACCESS RIGHTS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S412", "[9.3] - USER RESPONSIBILITIES"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S414", "[9.3.1] - USE OF SECRET AUTHENTICATION INFORMATION"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S428", "[9.4] - SYSTEM AND APPLICATION ACCESS CONTROL"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S431", "[9.4.1] - INFORMATION ACCESS RESTRICTION"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S434", "[9.4.2] - SECURE LOG-ON PROCEDURES"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S451", "[9.4.3] - PASSWORD MANAGEMENT SYSTEM"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S462", "[9.4.4] - USE OF PRIVILEGED UTILITY PROGRAMS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S472", "[9.4.5] - ACCESS CONTROL TO PROGRAM SOURCE CODE"), 2);
            // A.10 has a single depth-1 section, [10.1], which holds three depth-2 controls keyed
            // S478, S488 and S498.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S475", "A.10 - CRYPTOGRAPHY"), 0);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S476", "[10.1] - CRYPTOGRAPHIC CONTROLS"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S478", "[10.1.1] - POLICY ON THE USE OF CRYPTOGRAPHIC CONTROLS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S488", "[10.1.2] - USE OF CRYPTOGRAPHY WHEN TRANSMITTING SENSITIVE AND/OR CONFIDENTIAL INFORMATION"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S498", "[10.1.2] - KEY MANAGEMENT"), 2);
            // A.11 splits into [11.1] with seven controls and [11.2] with nine. Both depth-1 calls
            // come before their own runs of depth-2 calls.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S514", "A.11 - PHYSICAL AND ENVIRONMENTAL SECURITY"), 0);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S517", "[11.1] - SECURE AREAS"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S520", "[11.1.1] - PHYSICAL SECURITY PERIMETER"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S526", "[11.1.2] - PHYSICAL ENTRY CONTROLS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S533", "[11.1.3] - SECURING OFFICES, ROOMS, AND FACILITIES"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S536", "[11.1.4] - PROTECTING AGAINST EXTERNAL AND ENVIRONMENTAL THREATS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S541", "[11.1.5] - WORKING IN SECURE AREAS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S551", "[11.1.6] - DELIVERY AND LOADING AREAS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S554", "[11.1.7] - REPAIRS OF PHYSICAL SECURITY COMPONENTS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S558", "[11.2] - EQUIPMENT"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S561", "[11.2.1] - EQUIPMENT SITING AND PROTECTION"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S565", "[11.2.2] - SUPPORTING UTILITIES"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S568", "[11.2.3] - CABLING SECURITY"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S571", "[11.2.4] - EQUIPMENT MAINTENANCE"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S574", "[11.2.5] - REMOVAL OF ASSETS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S578", "[11.2.6] - SECURITY OF EQUIPMENT AND ASSETS OFF-PREMISES"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S581", "[11.2.7] - SECURE DISPOSAL OR RE-USE OF EQUIPMENT"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S584", "[11.2.8] - UNATTENDED USER EQUIPMENT"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S590", "[11.2.9] - CLEAR DESK AND CLEAR SCREEN POLICY"), 2);
            // A.12 holds seven sections and twenty controls, more than any other chapter in this
            // list. Inserting or removing a line here moves the largest block of entries.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S598", "A.12 - OPERATIONS SECURITY"), 0);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S599", "[12.1] - OPERATIONAL PROCEDURES AND RESPONSIBILITIES"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S602", "[12.1.1] - DOCUMENTED OPERATING PROCEDURES"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S617", "[12.1.2] - CHANGE MANAGEMENT"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S622", "[12.1.3] - CAPACITY MANAGEMENT"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S627", "[12.1.4] - SEPARATION OF DEVELOPMENT, TESTING, AND OPERATIONAL ENVIRONMENTS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S633", "[12.2] - PROTECTION FROM MALWARE"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S636", "[12.2.1] - CONTROLS AGAINST MALWARE"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S660", "[12.2.2] - PROTECTION AGAINST MALICIOUS SOFTWARE"), 2);
            // Titles like this pass a whole sentence as the heading text. The method neither
            // shortens nor wraps it, and the same holds for the localized string that _getstring
            // returns.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S665", "[12.2.3] - DEPLOY ANTI-VIRUS AND ANTI-MALWARE SOFTWARE ON ALL SYSTEMS AFFECTED BY MALICIOUS SOFTWARE"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S674", "[12.2.4] - ENSURE THAT ANTI-VIRUS AND ANTI-MALWARE PROGRAMS CAN DETECT, REMOVE AND PROTECT AGAINST ALL TYPES OF MALICIOUS SOFTWARE"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S679", "[12.2.5] - REVIEW SYSTEMS NOT COMMONLY AFFECTED BY MALICIOUS SOFTWARE TO CONFIRM THAT SYSTEMS DO NOT REQUIRE ANTI-VIRUS AND ANTI-MALWARE SOFTWARE"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S684", "[12.2.6] - ENSURE THAT ALL ANTI-VIRUS AND ANTI-MALWARE MECHANISMS ARE KEPT CURRENT, PERFORM SCANS AND GENERATE LOGS AS REQUIRED"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S690", "[12.2.7] - ENSURE THAT ANTI-VIRUS AND ANTI-MALWARE MECHANISMS ARE RUNNING AND CANNOT BE DISABLED UNLESS AUTHORISED"), 2);
            // [12.3] and [12.5] each have exactly one depth-2 child, the same single-child shape
            // as [7.3].
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S696", "[12.3] - BACKUP"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S697", "[12.3.1] - INFORMATION BACKUP"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S722", "[12.4] - LOGGING AND MONITORING"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S725", "[12.4.1] - EVENT LOGGING"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S736", "[12.4.2] - PROTECTION OF LOG INFORMATION"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S746", "[12.4.3] - ADMINISTRATOR AND OPERATOR LOGS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S756", "[12.4.4] - CLOCK SYNCHRONISATION"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S759", "[12.5] - CONTROL OF OPERATIONAL SOFTWARE"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S762", "[12.5.1] - INSTALLATION OF SOFTWARE ON OPERATIONAL SYSTEMS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S780", "[12.6] - TECHNICAL VULNERABILITY MANAGEMENT"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S783", "[12.6.1] - MANAGEMENT OF TECHNICAL VULNERABILITIES"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S827", "[12.6.2] - RESTRICTION ON SOFTWARE INSTALLATION"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S838", "[12.7] - INFORMATION SYSTEMS AUDIT CONSIDERATIONS"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S841", "[12.7.1] - INFORMATION SYSTEMS AUDIT CONTROL"), 2);
            // At A.13, as at every chapter start, the call drops from depth 2 straight to depth 0.
            // No call is needed to close the previous section.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S849", "A.13 - COMMUNICATIONS SECURITY"), 0);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S850", "[13.1] - NETWORK SECURITY MANAGEMENT"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S853", "[13.1.1] - NETWORK CONTROLS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S906", "[13.1.2] - SECURITY OF NETWORK SERVICES"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S909", "[13.1.3] - SEGREGATION IN NETWORKS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S917", "[13.2] - INFORMATION TRANSFER"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S920", "[13.2.1] - INFORMATION TRANSFER POLICIES AND PROCEDURES"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S931", "[13.2.2] - AGREEMENTS ON INFORMATION TRANSFER"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S934", "[13.2.3] - ELECTRONIC MESSAGING"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S944", "[13.2.4] - CONFIDENTIALITY OR NON-DISCLOSURE AGREEMENTS"), 2);
            // A.14 has one section, [14.1], with three controls. The jump in key from S954 to S995
            // does not change anything, because keys only select text.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S947", "A.14 - SYSTEM ACQUISITION, DEVELOPMENT AND MAINTENANCE"), 0);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S948", "[14.1] - SYSTEM REQUIREMENTS OF INFORMATION SYSTEMS"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S951", "[14.1.1] - INFORMATION SECURITY REQUIREMENTS ANALYSIS AND SPECIFICATION"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S954", "[14.1.2] - SECURING APPLICATION SERVICES ON PUBLIC NETWORKS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S995", "[14.1.3] - PROTECTING APPLICATION SERVICES TRANSACTIONS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S998", "A.15 - SUPPLIERS RELATIONSHIPS"), 0);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S999", "[15.1] - INFORMATION SECURITY IN SUPPLIER RELATIONSHIPS"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1002", "[15.1.1] - INFORMATION SECURITY POLICY FOR SUPPLIER RELATIONSHIPS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1015", "[15.1.2] - ADDRESSING SECURITY WITHIN SUPPLIER AGREEMENTS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1020", "[15.1.3] - INFORMATION AND COMMUNICATION TECHNOLOGY SUPPLY CHAIN"), 2);
            // Keys S1330 and S1347 are passed here, before S1023, so call order rather than key
            // order decides where these two controls fall. They sit in the [15.1] run because they
            // come before the [15.2] call.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1330", "[15.1.4] - ENGAGING NEW THIRD-PARTY SUPPLIERS AND SERVICE PROVIDERS OF IT SERVICES AND DUE DILIGENCE"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1347", "[15.1.5] - MAINTAIN A PROGRAM TO MONITOR THIRD-PARTY SUPPLIERS AND SERVICE PROVIDERS' INFORMATION SECURITY POLICY COMPLIANCE STATUS AT LEAST ANNUALLY"), 2);
            // [15.2] starts the second depth-1 block of A.15 with two controls, so this chapter
            // has five controls under its first section and two under its second.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1023", "[15.2] - SUPPLIER SERVICE DELIVERY MANAGEMENT"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1026", "[15.2.1] - MONITORING AND REVIEW OF SUPPLIER SERVICES"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1036", "[15.2.2] - MANAGING CHANGES TO SUPPLIER SERVICES"), 2);
            // A.16 has a single depth-1 section followed by seven depth-2 controls, keyed S1051
            // through S1123.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1042", "A.16 - INFORMATION SECURITY INCIDENT MANAGEMENT"), 0);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1045", "[A.16.1] - MANAGEMENT OF INFORMATION SECURITY INCIDENTS AND IMPROVEMENTS"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1051", "[16.1.1] - RESPONSIBILITIES AND PROCEDURES"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1086", "[16.1.2] - REPORTING INFORMATION SECURITY EVENTS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1106", "[16.1.3] - REPORTING INFORMATION SECURITY WEAKNESSES"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1111", "[16.1.4] - ASSESSMENT OF DECISION ON INFORMATION SECURITY EVENTS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1114", "[16.1.5] - RESPONSE TO INFORMATION SECURITY INCIDENTS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1120", "[16.1.6] - LEARNING FROM INFORMATION SECURITY INCIDENTS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1123", "[16.1.7] - COLLECTION OF EVIDENCE"), 2);
            // A.17 splits into [17.1] with four controls and [17.2] with one.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1134", "A.17 - INFORMATION SECURITY ASPECTS OF BUSINESS CONTINUITY MANAGEMENT"), 0);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1135", "[17.1] - INFORMATION SECURITY CONTINUITY"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1138", "[17.1.1] - PLANNING INFORMATION SECURITY CONTINUITY"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1142", "[17.1.2] - IDENTIFICATION OF CRITICAL INFORMATION PROCESSING SYSTEMS AND DATA"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1159", "[17.1.3] - IMPLEMENTING INFORMATION SECURITY CONTINUITY"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1162", "[17.1.4] - VERIFY, REVIEW AND EVALUATE INFORMATION SECURITY CONTINUITY"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1165", "[17.2] - REDUNDANCIES"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1168", "[17.2.1] - AVAILABILITY OF INFORMATION PROCESSING FACILITIES"), 2);
            // A.18 is the last chapter, with two sections of five and four controls.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1175", "A.18 - COMPLIANCE"), 0);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1176", "[18.1] - COMPLIANCE WITH LEGAL AND CONTRACTUAL REQUIREMENTS"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1179", "[18.1.1] - APPLICABLE LEGISLATION"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1190", "[18.1.2] - INTELLECTUAL PROPERTY RIGHTS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1193", "[18.1.3] - PROTECTION OF RECORDS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1196", "[18.1.4] - PRIVACY AND PROTECTION OF PERSONALLY IDENTIFIABLE INFORMATION"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1199", "[18.1.5] - REGULATION OF CRYPTOGRAPHIC CONTROLS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1202", "[18.2] - INFORMATION SECURITY REVIEW"), 1);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1205", "[18.2.1] - INDEPENDENT REVIEW OF INFORMATION SECURITY"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1208", "[18.2.2] - COMPLIANCE WITH SECURITY POLICIES AND STANDARDS"), 2);
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1211", "[18.2.3] - TECHNICAL COMPLIANCE REVIEW"), 2);
            // Final call. A heading added after this line would be handed to AddBookmarkHyperlink
            // after [18.2.4], at whatever depth its own argument gives.
            AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S1226", "[18.2.4] - INFORMATION PROCESSING SYSTEM ACCESS REVIEW"), 2);
        }
    }
}
