/*
 * Registers the English text for every string key of the client progress report, writes a
 * diagnostic dump of each assessment into a Word document, and prepares assessment lists for trend
 * charts. The list helpers are meant to be chained: GetClientProgressAssessmentsWithMinCprFiles
 * drops assessments lacking network or security data, GetSortedClientProgressAssessments orders
 * the rest by creation date, and the two coverage methods turn that list into one date/percentage
 * pair per assessment. The coverage methods read CurrentNetworkScanData without a null check, so
 * they depend on that filtering step. TestOutputAll also sets DomainComputersList on each
 * assessment it receives, so the objects passed in are changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.ClientProgressReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Util.Issues;
using NetworkAssessment.IL8N;
using Y = NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Reports.ClientProgressReports
{
    public partial class ClientProgressReport
    {
        /// <summary>
        /// Calls Y._getstring once for each key from S1 to S150, each time passing the same
        /// category, the key and its English text. Other parts of the report refer to these keys,
        /// so the keys must stay stable. Renumbering a key or dropping a call changes what text is
        /// linked to that key. Some texts repeat under different keys, for example "Low" under S66
        /// and S70 and "# Computers" under S35 and S47. Each of these keys keeps its own entry.
        /// </summary>
        public static void enUSStrings()
        {
            // Every call in this method uses this one category. Changing it moves all 150 keys
            // together under the new name.
            string category = "ClientProgressReport";

            // S1 to S13 are section titles and body paragraphs for the report's main sections. The
            // long texts are single strings, so each becomes one entry rather than a set of
            // pieces.
            Y._getstring(category, "S1", "Executive Summary");
            Y._getstring(category, "S2", "As part of our ongoing services to ensure the health of your business IT, we regularly scan the environment collecting large amounts of data. We use the data to perform network and security assessments to evaluate both overall health of the network as well as individual computers. ");
            Y._getstring(category, "S3", "Computers are given a letter grade ('A' through 'F'). Below is the current and previous computer security score breakdown of the IT environment.");
            Y._getstring(category, "S4", "Our goal is \"peak performance\" of all your computers. To objectively measure how well we are doing, we try to increase the number of computers receiving an 'A' grade over time. Certain factors, like the introduction of new systems, failed updates, or misconfigurations can cause issues and lower scores.");
            Y._getstring(category, "S5", "Improvements over the Last Reporting Period");
            Y._getstring(category, "S6", "On an ongoing basis we proactively identify potential IT issues before they can impact the performance and availability of your computer network and, consequently, your business as well. Since the last assessment, several security issues were found and remediated. Below is a summary of the addressed issues.");
            Y._getstring(category, "S7", "Report Card");
            // The embedded quotes around N/A are escaped so the text keeps them, and the note
            // about composite grades is part of the same entry as the rubric text.
            Y._getstring(category, "S8", "Devices discovered on the network are assigned an overall score, as well as a specific score for each of the assessment categories detailed below. The scores are represented as color-coded letter grades ('A' through 'F'). Where there is not enough information to determine a grade, a gray box with \"N/A\" is displayed. The rubric at the end of this report lists the criteria used to determine the grade for each category. * Note that because the overall grade is a composite of available grades, it may be skewed in cases where all security data could not be gathered.");
            Y._getstring(category, "S9", "Top 10 High Risk Computers");
            Y._getstring(category, "S10", "Changes and Trends");
            Y._getstring(category, "S11", "Coverage Metrics");
            Y._getstring(category, "S12", "Technical Findings");
            Y._getstring(category, "S13", "Score Card Improvement Detail");
            // S14 to S17 are column headers for the score card improvement table. S18 to S27 name
            // the ten graded categories, in the same order as the per-category grades that
            // TestOutputAll prints.
            Y._getstring(category, "S14", "Computer");
            Y._getstring(category, "S15", "Previous Grade");
            Y._getstring(category, "S16", "Current Grade");
            Y._getstring(category, "S17", "Improved Factors");
            Y._getstring(category, "S18", "Anti-virus");
            Y._getstring(category, "S19", "Anti-spyware");
            Y._getstring(category, "S20", "Local Firewall");
            Y._getstring(category, "S21", "Missing Critical Patches");
            Y._getstring(category, "S22", "Insecure Listening Ports");
            Y._getstring(category, "S23", "Failed Logins");
            Y._getstring(category, "S24", "Network Vulnerabilities");
            Y._getstring(category, "S25", "Screen Lock with Timeout");
            Y._getstring(category, "S26", "System Aging");
            Y._getstring(category, "S27", "Supported OS");
            Y._getstring(category, "S28", "Added and Removed Computers");
            Y._getstring(category, "S29", "Application Changes");
            // S30, S31 and S32 begin with a space and have no number. They are tails meant to
            // follow a count, as in "12 applications were installed since the previous
            // assessment."
            Y._getstring(category, "S30", " applications were installed since the previous assessment.");
            Y._getstring(category, "S31", " applications were updated since the previous assessment.");
            Y._getstring(category, "S32", " applications were removed since the previous assessment.");
            Y._getstring(category, "S33", "Major Application");
            Y._getstring(category, "S34", "Action");
            Y._getstring(category, "S35", "# Computers");
            Y._getstring(category, "S36", "% Computers");
            Y._getstring(category, "S37", "Installed");
            Y._getstring(category, "S38", "Updated");
            Y._getstring(category, "S39", "Removed");
            Y._getstring(category, "S40", "Top 5 Applications Changes (# Computers Affected)");
            Y._getstring(category, "S41", "External Vulnerabilities Details");
            Y._getstring(category, "S42", "Security threats to your computer network are an ongoing problem that get worse (not better) over time. Hackers invent new ways to try to exploit your business daily. That's why we take a proactive approach to security and perform continuing vulnerability scans using Common Vulnerability Scoring System (CVSS) which is a recognized industry standard for assessing the severity of computer system security vulnerabilities. CVSS assigns severity scores to vulnerabilities, allowing us to prioritize responses and resources according to threat. Scores range from 0 to 10, with 10 being the most severe. Here's what we uncovered since the last report and what we've done to defeat the bad guys from destroying your business.");
            Y._getstring(category, "S43", "Current Security Grade Distribution");
            Y._getstring(category, "S44", "# of Computers");
            Y._getstring(category, "S45", "Grade");
            Y._getstring(category, "S46", "Security Grade Trend");
            Y._getstring(category, "S47", "# Computers");
            Y._getstring(category, "S48", "Addressed Security Issues");
            Y._getstring(category, "S49", "High vs. Low Risk Computers");
            Y._getstring(category, "S50", "Low Risk - A or B");
            // S76 and S77 also start with a space, so a computer count placed in front of them
            // reads as one sentence.
            Y._getstring(category, "S51", "High Risk - C or worse");
            Y._getstring(category, "S52", "User and Computer Growth");
            Y._getstring(category, "S53", "Total Active Computers");
            // The leading spaces in S79 are part of the stored text and go into the output along
            // with it.
            Y._getstring(category, "S54", "Total Active Users");
            Y._getstring(category, "S55", "Anti-virus Coverage");
            Y._getstring(category, "S56", "Anti-virus & Anti-spyware Coverage");
            Y._getstring(category, "S57", "Covered");
            Y._getstring(category, "S58", "Not Covered");
            Y._getstring(category, "S59", "Backup Coverage");
            Y._getstring(category, "S60", "Patch Coverage");
            Y._getstring(category, "S61", "Security Patch & Service Pack Coverage");
            Y._getstring(category, "S62", "Host");
            Y._getstring(category, "S63", "Open Ports");
            Y._getstring(category, "S64", "High");
            Y._getstring(category, "S65", "Med");
            Y._getstring(category, "S66", "Low");
            Y._getstring(category, "S67", "False");
            Y._getstring(category, "S68", "Highest CVSS");
            Y._getstring(category, "S69", "Medium");
            Y._getstring(category, "S70", "Low");
            Y._getstring(category, "S71", "Top 5 External Vulnerabilities Found");
            Y._getstring(category, "S72", "Type");
            // S98 to S107 repeat the ten categories of S18 to S27, in the same order, as
            // past-tense improvement labels.
            Y._getstring(category, "S73", "OS");
            Y._getstring(category, "S74", "Count");
            Y._getstring(category, "S75", "Computer Name");
            Y._getstring(category, "S76", " computers were added since the last assessment.");
            Y._getstring(category, "S77", " computers were removed since the last assessment.");
            Y._getstring(category, "S78", "Computers");
            Y._getstring(category, "S79", "    VERSION: ");
            Y._getstring(category, "S80", "IP/Run Date");
            Y._getstring(category, "S81", "Port");
            Y._getstring(category, "S82", "External Vulnerability Description");
            // S108 to S143 form four sentences split into fragments, nine keys each, in reading
            // order. The split lets a word such as "significant increase" or "low risk" get its
            // own entry apart from the text around it.
            Y._getstring(category, "S83", "CVSS Score");
            Y._getstring(category, "S84", "Risk Factor");
            Y._getstring(category, "S85", "Count");
            Y._getstring(category, "S86", "Critical");
            Y._getstring(category, "S87", "Host/Port");
            // S113, S115, S122, S124, S131, S133, S140 and S142 hold upper-case token text rather
            // than words. A sentence joined from these fragments shows the token itself unless the
            // joining code puts values in its place.
            Y._getstring(category, "S88", "IP Address");
            Y._getstring(category, "S89", "Client Progress Report");
            Y._getstring(category, "S90", "PROGRESS REPORTING");
            Y._getstring(category, "S91", "Progress Reporting");
            // S117 to S125 repeat the first sentence with the plain "increase" wording. Fragments
            // that match the first set, such as " in the number of ", still get their own keys.
            Y._getstring(category, "S92", "Overall Grade");
            Y._getstring(category, "S93", "External Vulnerabilities by Severity");
            Y._getstring(category, "S94", "External Vulnerabilities Scan Data not available in most recent selected assessment.");
            Y._getstring(category, "S95", "Previous Security Grade Distribution");
            Y._getstring(category, "S96", "Security Grade Trend - Low Risk Computers");
            Y._getstring(category, "S97", "Security Grade Trend - High Risk Computers");
            Y._getstring(category, "S98", "Added Anti-virus");
            Y._getstring(category, "S99", "Added Anti-spyware");
            Y._getstring(category, "S100", "Enabled Local Firewall");
            // S126 to S143 are the high-risk versions. S126 to S134 use "increased significantly"
            // and S135 to S143 use "increased".
            Y._getstring(category, "S101", "Installed Critical Patches");
            Y._getstring(category, "S102", "Secured Listening Ports");
            Y._getstring(category, "S103", "Addressed Failed Logins");
            Y._getstring(category, "S104", "Corrected Network Vulnerabilities");
            Y._getstring(category, "S105", "Added Screen Lock w/Timeout");
            Y._getstring(category, "S106", "Mitigated System Aging");
            Y._getstring(category, "S107", "Updated to Supported OS");
            Y._getstring(category, "S108", "There has been a ");
            Y._getstring(category, "S109", "significant increase");
            Y._getstring(category, "S110", " in the number of ");
            Y._getstring(category, "S111", "low risk");
            Y._getstring(category, "S112", " computers from ");
            Y._getstring(category, "S113", "PREVIOUS_TOTAL_LOWRISK");
            Y._getstring(category, "S114", " to ");
            Y._getstring(category, "S115", "CURRENT_TOTAL_LOWRISK");
            Y._getstring(category, "S116", ".");
            Y._getstring(category, "S117", "There has been an ");
            Y._getstring(category, "S118", "increase");
            // S144 to S149 pair a coverage heading with its explanatory paragraph, for anti-virus,
            // backup and patch coverage in turn.
            Y._getstring(category, "S119", " in the number of ");
            Y._getstring(category, "S120", "low risk");
            Y._getstring(category, "S121", " computers from ");
            Y._getstring(category, "S122", "PREVIOUS_TOTAL_LOWRISK");
            Y._getstring(category, "S123", " to ");
            Y._getstring(category, "S124", "CURRENT_TOTAL_LOWRISK");
            // S150 is the text for a section where no changes were found.
            Y._getstring(category, "S125", ".");
            Y._getstring(category, "S126", "The number of ");
            Y._getstring(category, "S127", "high-risk");
            Y._getstring(category, "S128", " computers has also ");
            Y._getstring(category, "S129", "increased significantly");
            Y._getstring(category, "S130", " from ");
            Y._getstring(category, "S131", "PREVIOUS_TOTAL_HIGHRISK");
            Y._getstring(category, "S132", " to ");
            Y._getstring(category, "S133", "CURRENT_TOTAL_HIGHRISK");
            Y._getstring(category, "S134", ".");
            Y._getstring(category, "S135", "The number of ");
            Y._getstring(category, "S136", "high-risk");
            Y._getstring(category, "S137", " computers has also ");
            Y._getstring(category, "S138", "increased");
            Y._getstring(category, "S139", " from ");
            Y._getstring(category, "S140", "PREVIOUS_TOTAL_HIGHRISK");
            Y._getstring(category, "S141", " to ");
            Y._getstring(category, "S142", "CURRENT_TOTAL_HIGHRISK");
            Y._getstring(category, "S143", ".");
            Y._getstring(category, "S144", "Anti-virus & Anti-spyware");
            Y._getstring(category, "S145", "Maintaining maximum anti-virus and anti-spyware coverage is one of the best practices for ensuring a secure and available IT infrastructure. Over time, we track coverage based on which systems have anti-virus and anti-spyware to ensure maximum coverage and minimize risk through coverage gaps.");
            Y._getstring(category, "S146", "Backup");
            Y._getstring(category, "S147", "In the event of an irreparable issue on any computer, the ability to recover is dependent on having proper backups. Some systems should be backed up regularly due to criticality. It is not always necessary to backup all systems but ensuring maximum coverage of local backup agents is one way to mitigate recovery risks.");
            Y._getstring(category, "S148", "Security Patch & Service Packs");
            Y._getstring(category, "S149", "Proper patch management is a critical component of ensuring the security and availability of your servers and workstations. The chart below tracks the percentage of systems that have had all critical security patches and service packs installed.");
            Y._getstring(category, "S150", "No Changes Detected.");
        }



        /// <summary>
        /// Writes debug output for a list of assessments into doc. For each assessment it adds
        /// headings and a per-computer grade paragraph straight away. All other details are
        /// collected in one string and added as a single paragraph after the loop, so that block
        /// comes after every assessment's grades. The method also computes and stores each
        /// assessment's DomainComputersList using savedServices. For each assessment,
        /// row.Assessment and its CurrentCheckList and PreviousCheckList must be non-null, because
        /// they are dereferenced without checks. With an empty list, no headings are added, and a
        /// single paragraph built from an empty string is still added.
        /// </summary>
        public static void TestOutputAll(Independentsoft.Office.Word.WordDocument doc, List<ClientProgressAssessment> clientProgressAssessments, string[] savedServices)
        {



            // Collects the text details for every assessment in turn. It is only written to doc
            // once the loop has finished.
            string s = "";

            foreach (ClientProgressAssessment clientProgressAssessment in clientProgressAssessments)
            {

                NANetworkDetectiveArchivedProjectRow row = clientProgressAssessment.ArchivedProjectRow;

                // The label becomes a Heading 1 and the network scan run date a Heading 2,
                // followed by an empty paragraph. This group is repeated for each assessment in
                // input order.
                OfficeWordAPIUtil.AddParagraphStyle(doc, row.Label, "Heading 1");
                OfficeWordAPIUtil.AddParagraphStyle(doc, "Network Scan Run Date: " + clientProgressAssessment.CurrentNetworkScanDataRunDate, "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);


                // Two newlines go before each assessment's block, so the combined text has a blank
                // gap between assessments. The upper-cased label then acts as that block's title.
                s += Environment.NewLine + Environment.NewLine;

                s += row.Label.ToUpper() + Environment.NewLine;

                s += "Assessment Label: " + clientProgressAssessment.ArchivedProjectRow.Assessment.Label + Environment.NewLine;
                s += "Assessment Date Created: " + row.DateCreated + Environment.NewLine;
                s += "Project Last Import: " + row.LastImport + Environment.NewLine;
                s += "Project Date Modified: " + row.DateModified + Environment.NewLine;
                s += "Project Checklist Count: " + row.Checklist + Environment.NewLine;
                s += "Project Comment: " + row.Comment + Environment.NewLine;


                // Three run dates are shown: network scan, security scan and the newest external
                // vulnerability scan. They make it easy to check which data sets each assessment
                // is based on.
                s += "Network Scan Run Date: " + clientProgressAssessment.CurrentNetworkScanDataRunDate + Environment.NewLine;
                s += "Security Scan Run Date: " + clientProgressAssessment.CurrentSecurityDataSetRunDate + Environment.NewLine;
                s += "External Vulnerability Scan Newest Run Date: " + clientProgressAssessment.CurrentOpenVasBuilderNewestScanDate + Environment.NewLine;



                s += Environment.NewLine;

                // Computes the report card grades and stores the result on the assessment. The
                // loop below depends on this step, and any later reader of DomainComputersList
                // sees the list built here.
                clientProgressAssessment.DomainComputersList = clientProgressAssessment.GetReportCardGradesForAllComputersDomainComputersList(savedServices);

                // Built again for each assessment and written into doc before the next assessment
                // starts, unlike s.
                string gradessssss = "";

                // Writes eleven lines per computer, one per grade, each in the form "DOMAIN\NAME
                // GradeName value", then a blank line. For example, a computer PC1 in domain CORP
                // gives "CORP\PC1 GradeAntivirus " followed by that grade's value. The grade names
                // are fixed text that matches the property read on the same line.
                foreach (ClientProgressDomainComputer domainComputer in clientProgressAssessment.DomainComputersList)
                {
                    gradessssss += domainComputer.ClientProgressDomain.ShortName + @"\" + domainComputer.ClientProgressComputer.Name + " " + "GradeAntivirus" + " " + domainComputer.ClientProgressComputer.GradeAntivirus + System.Environment.NewLine;
                    gradessssss += domainComputer.ClientProgressDomain.ShortName + @"\" + domainComputer.ClientProgressComputer.Name + " " + "GradeAntispyware" + " " + domainComputer.ClientProgressComputer.GradeAntispyware + System.Environment.NewLine;
                    gradessssss += domainComputer.ClientProgressDomain.ShortName + @"\" + domainComputer.ClientProgressComputer.Name + " " + "GradeLocalFirewall" + " " + domainComputer.ClientProgressComputer.GradeLocalFirewall + System.Environment.NewLine;
                    gradessssss += domainComputer.ClientProgressDomain.ShortName + @"\" + domainComputer.ClientProgressComputer.Name + " " + "GradeMissingCriticalPatches" + " " + domainComputer.ClientProgressComputer.GradeMissingCriticalPatches + System.Environment.NewLine;
                    gradessssss += domainComputer.ClientProgressDomain.ShortName + @"\" + domainComputer.ClientProgressComputer.Name + " " + "GradeInsecureListeningPorts" + " " + domainComputer.ClientProgressComputer.GradeInsecureListeningPorts + System.Environment.NewLine;
                    gradessssss += domainComputer.ClientProgressDomain.ShortName + @"\" + domainComputer.ClientProgressComputer.Name + " " + "GradeFailedLogins" + " " + domainComputer.ClientProgressComputer.GradeFailedLogins + System.Environment.NewLine;
                    gradessssss += domainComputer.ClientProgressDomain.ShortName + @"\" + domainComputer.ClientProgressComputer.Name + " " + "GradeNetworkVulnerabilities" + " " + domainComputer.ClientProgressComputer.GradeNetworkVulnerabilities + System.Environment.NewLine;
                    gradessssss += domainComputer.ClientProgressDomain.ShortName + @"\" + domainComputer.ClientProgressComputer.Name + " " + "GradeScreenLockTimeout" + " " + domainComputer.ClientProgressComputer.GradeScreenLockTimeout + System.Environment.NewLine;
                    gradessssss += domainComputer.ClientProgressDomain.ShortName + @"\" + domainComputer.ClientProgressComputer.Name + " " + "GradeSystemAging" + " " + domainComputer.ClientProgressComputer.GradeSystemAging + System.Environment.NewLine;
                    gradessssss += domainComputer.ClientProgressDomain.ShortName + @"\" + domainComputer.ClientProgressComputer.Name + " " + "GradeSupportOs" + " " + domainComputer.ClientProgressComputer.GradeSupportOs + System.Environment.NewLine;
                    gradessssss += domainComputer.ClientProgressDomain.ShortName + @"\" + domainComputer.ClientProgressComputer.Name + " " + "GradeOverall" + " " + domainComputer.ClientProgressComputer.GradeOverall + System.Environment.NewLine;
                    gradessssss += System.Environment.NewLine;
                }

                // Adds the grade text as one left-aligned paragraph that keeps its line breaks,
                // placed right after this assessment's headings. The three false arguments are
                // passed the same way in the final call below.
                OfficeWordAPIUtil.AddParagraphPreserveNewlines
                (
                    doc,
                    gradessssss,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    false,
                    false,
                    false
                );

                // The remaining fields come from row.Assessment, so this part of the text needs
                // the assessment object as well as the archived row.
                s += "Active Assessment Type: " + row.Assessment._activeAssessmentTypeString + Environment.NewLine;

                s += "Project CheckList Count: " + row.Assessment._projectCheckList.Count + Environment.NewLine;

                // Each checklist is summed up as three values (created, viewed, updated) plus a
                // trailing word saying whether it is the current or previous one. The checklist
                // items themselves are left out, as the text states.
                string currentCheckList = row.Assessment.CurrentCheckList.Created + " created "
                + row.Assessment.CurrentCheckList.Viewed.ToString() + " viewed "
                + row.Assessment.CurrentCheckList.Updated + " updated (checklistitems not shown in output) Current";

                string previousCheckList = row.Assessment.PreviousCheckList.Created + " created "
                + row.Assessment.PreviousCheckList.Viewed.ToString() + " viewed "
                + row.Assessment.PreviousCheckList.Updated + " updated (checklistitems not shown in output) Previous";


                s += currentCheckList + Environment.NewLine;
                s += previousCheckList + Environment.NewLine;

                s += "Assessment Label: " + row.Assessment.Label + Environment.NewLine;
                s += "Assessment Comment: " + row.Assessment.Comment + Environment.NewLine;
                s += "Assessment Created: " + row.Assessment.Created + Environment.NewLine;
                s += "Assessment LastImport: " + row.Assessment.LastImport + Environment.NewLine;
                s += "Assessment Modified: " + row.Assessment.Modified + Environment.NewLine;
                // The assessment type names are joined with commas and no spaces. An empty
                // collection gives an empty string after the label.
                s += "assessmentTypeNames " + string.Join(",", row.Assessment.AssessmentTypes.ToArray()) + Environment.NewLine;
                s += "Assessment Started: " + row.Assessment.IsStarted.ToString() + Environment.NewLine;
                s += "Assessment Active: " + row.Assessment.IsActive.ToString() + Environment.NewLine;
                s += "Assessment SiteName: " + row.Assessment.SiteName + Environment.NewLine;

                // The archive path and the prior archive path are shown together, so it is easy to
                // see which earlier archive an assessment is compared against.
                s += "Assessment Archive Path: " + row.Assessment.AssessmentArchivePath + Environment.NewLine;
                s += "Prior Assessment Archive Path: " + row.Assessment.PriorAssessmentArchivePath + Environment.NewLine;


            }

            // Writes every assessment's collected details as one paragraph at the end of doc,
            // after all the headings and grade paragraphs.
            OfficeWordAPIUtil.AddParagraphPreserveNewlines
            (
                doc,
                s,
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                false,
                false,
                false
            );
        }

        /// <summary>
        /// Returns a new list ordered by AssessmentDateCreated, earliest first. The input list is
        /// left unchanged. LINQ orderby is a stable sort, so assessments with the same creation
        /// date keep their input order. For example, dates March, January, March come back as
        /// January, then the two March entries in their original order.
        /// </summary>
        public static List<ClientProgressAssessment> GetSortedClientProgressAssessments(List<ClientProgressAssessment> clientProgressAssessments)
        {
            List<ClientProgressAssessment> sortedClientProgressAssessments = (
                   from o in clientProgressAssessments
                   orderby o.AssessmentDateCreated ascending
                   select o
               ).ToList();

            return sortedClientProgressAssessments;
        }

        /// <summary>
        /// Keeps only assessments whose CurrentNetworkScanData and CurrentSecurityDataSet are both
        /// non-null, in input order, in a new list. The coverage methods below read
        /// CurrentNetworkScanData without a null check, so their input should pass through this
        /// filter first. An empty input gives an empty list.
        /// </summary>
        public static List<ClientProgressAssessment> GetClientProgressAssessmentsWithMinCprFiles(List<ClientProgressAssessment> clientProgressAssessments)
        {
            List<ClientProgressAssessment> withMinFiles = new List<ClientProgressAssessment>();
            foreach (ClientProgressAssessment clientProgressAssessment in clientProgressAssessments)
            {
                if (clientProgressAssessment.CurrentNetworkScanData != null && clientProgressAssessment.CurrentSecurityDataSet != null)
                {
                    withMinFiles.Add(clientProgressAssessment);
                }
            }
            return withMinFiles;
        }

        /// <summary>
        /// Returns, for each assessment in input order, its creation date paired with the
        /// percentage of included computers that have no anti-virus issue. A computer counts as
        /// having an issue if it is in any of the not-installed, not-enabled or not-up-to-date
        /// lists. It is counted only once even if it appears in all three. For example, 20 included
        /// computers with 3 flagged gives (20 - 3) / 20 * 100 = 85. The result is an unrounded
        /// decimal, so 2 of 3 gives 66.666… If no computer passes Include, the divisor is zero and
        /// the decimal division throws DivideByZeroException.
        /// </summary>
        public static List<KeyValuePair<DateTime, decimal>> GetAntivirusCoveragePercentagesOld(List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, string[] savedServices)
        {
            List<KeyValuePair<DateTime, decimal>> keyValuePairs = new List<KeyValuePair<DateTime, decimal>>();
            foreach (ClientProgressAssessment clientProgressAssessment in clientProgressAssessmentsFilteredSorted)
            {
                // Takes ids through the filter text "id > 0". These ids only limit what the
                // General checks look at. The percentage itself is based on the computers list
                // below.
                List<int> computerIds = clientProgressAssessment.CurrentNetworkScanData.GetComputerIds("id > 0");
                List<Computer> computers = clientProgressAssessment.CurrentNetworkScanData.GetAllComputerDetails(AssessmentData.ComputerParts.Base);
                List<int> antivirusNotInstalled = new List<int>();
                List<int> antivirusNotEnabled = new List<int>();
                List<int> antivirusNotUpToDate = new List<int>();

                // Each General check fills its own list with the ids of computers that have that
                // condition. The lists start empty here, so they only hold what this assessment's
                // scan reports.
                General.AntiVirusNotInstalled(clientProgressAssessment.CurrentNetworkScanData, computerIds, savedServices, ref antivirusNotInstalled);
                General.AntiVirusNotEnabled(clientProgressAssessment.CurrentNetworkScanData, computerIds, savedServices, ref antivirusNotEnabled);
                General.AntiVirusNotUpToDate(clientProgressAssessment.CurrentNetworkScanData, computerIds, savedServices, ref antivirusNotUpToDate);

                // Keeps only the computers whose Include check passes for the scan's run date.
                // This count is the denominator, so computers that are left out affect neither the
                // issue count nor the total.
                List<Computer> targetComputerList = new List<Computer>();
                foreach (Computer computer in computers)
                {
                    if (!computer.Include(clientProgressAssessment.CurrentNetworkScanData.runDate))
                    {
                        continue;
                    }

                    targetComputerList.Add(computer);
                }

                List<Computer> antivirusIssueComputers = new List<Computer>();
                decimal numOfComputers = targetComputerList.Count;
                foreach (Computer computer in targetComputerList)
                {
                    // The issue lists may hold ids of computers that were left out above. Only
                    // computers in the target list are checked, so those ids are ignored. Contains
                    // on a List is a linear search, so the cost grows with list sizes multiplied
                    // together.
                    if (antivirusNotInstalled.Contains(computer.Id) || antivirusNotEnabled.Contains(computer.Id) || antivirusNotUpToDate.Contains(computer.Id))
                    {
                        antivirusIssueComputers.Add(computer);
                    }
                }
                decimal numberOfIssues = antivirusIssueComputers.Count;
                decimal insured = numOfComputers - numberOfIssues;
                decimal percentageInsured = (insured / numOfComputers * 100);
                // Each result is keyed by AssessmentDateCreated, not by the scan run date. Two
                // assessments created at the same time give two entries with the same key.
                keyValuePairs.Add(new KeyValuePair<DateTime, decimal>(clientProgressAssessment.AssessmentDateCreated, percentageInsured));

            }
            return keyValuePairs;
        }


        /// <summary>
        /// Works the same way as the anti-virus version, using the backup not-installed,
        /// not-enabled and not-up-to-date checks in place of the anti-virus ones. Each assessment
        /// gives one date/percentage pair, and a computer in any of the three lists counts once.
        /// For example, 8 included computers with 2 flagged gives 75. The same zero-divisor case
        /// applies when no computer passes Include.
        /// </summary>
        public static List<KeyValuePair<DateTime, decimal>> GetBackupCoveragePercentagesOld(List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, string[] savedServices)
        {
            List<KeyValuePair<DateTime, decimal>> keyValuePairs = new List<KeyValuePair<DateTime, decimal>>();
            foreach (ClientProgressAssessment clientProgressAssessment in clientProgressAssessmentsFilteredSorted)
            {
                List<int> computerIds = clientProgressAssessment.CurrentNetworkScanData.GetComputerIds("id > 0");
                List<Computer> computers = clientProgressAssessment.CurrentNetworkScanData.GetAllComputerDetails(AssessmentData.ComputerParts.Base);
                List<int> backupNotInstalled = new List<int>();
                List<int> backupNotEnabled = new List<int>();
                List<int> backupNotUpToDate = new List<int>();

                // Here the lists are passed without ref. List is a reference type, so the called
                // methods can still add ids to the same list objects that are read below.
                General.BackupNotInstalled(clientProgressAssessment.CurrentNetworkScanData, computerIds, savedServices, backupNotInstalled);
                General.BackupNotEnabled(clientProgressAssessment.CurrentNetworkScanData, computerIds, savedServices, backupNotEnabled);
                General.BackupNotUpToDate(clientProgressAssessment.CurrentNetworkScanData, computerIds, savedServices, backupNotUpToDate);

                // This uses the same inclusion rule as the anti-virus method, so both coverage
                // series count the same set of computers for a given scan.
                List<Computer> targetComputerList = new List<Computer>();
                foreach (Computer computer in computers)
                {
                    if (!computer.Include(clientProgressAssessment.CurrentNetworkScanData.runDate))
                    {
                        continue;
                    }

                    targetComputerList.Add(computer);
                }

                List<Computer> backupIssueComputers = new List<Computer>();
                decimal numOfComputers = targetComputerList.Count;
                foreach (Computer computer in targetComputerList)
                {
                    if (backupNotInstalled.Contains(computer.Id) || backupNotEnabled.Contains(computer.Id) || backupNotUpToDate.Contains(computer.Id))
                    {
                        backupIssueComputers.Add(computer);
                    }
                }
                decimal numberOfIssues = backupIssueComputers.Count;
                decimal insured = numOfComputers - numberOfIssues;
                // The share of included computers with no backup issue, times 100. It is not
                // rounded and could reach 100 only if no included computer is flagged.
                decimal percentageInsured = (insured / numOfComputers * 100);
                keyValuePairs.Add(new KeyValuePair<DateTime, decimal>(clientProgressAssessment.AssessmentDateCreated, percentageInsured));
            }
            return keyValuePairs;
        }

    }
}
